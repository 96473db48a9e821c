namespace IBM.arm40.metric.helper
{
	public struct Arm40MetricTypeNumericId32
	{
		static Arm40MetricTypeNumericId32()
		{
			FORMAT = 7;
		}
		public static readonly sbyte FORMAT;
	}
}
