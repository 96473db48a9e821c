namespace IBM.arm40.metric.helper
{
	public struct Arm40MetricTypeCounter32
	{
		static Arm40MetricTypeCounter32()
		{
			FORMAT = 1;
		}
		public static readonly sbyte FORMAT;
	}
}
