namespace IBM.arm40.metric.helper
{
	public struct Arm40MetricTypeCounter64
	{
		static Arm40MetricTypeCounter64()
		{
			FORMAT = 2;
		}
		public static readonly sbyte FORMAT;
	}
}
