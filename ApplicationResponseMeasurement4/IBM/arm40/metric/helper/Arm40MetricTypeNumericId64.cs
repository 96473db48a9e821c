namespace IBM.arm40.metric.helper
{
	public struct Arm40MetricTypeNumericId64
	{
		static Arm40MetricTypeNumericId64()
		{
			FORMAT = 8;
		}
		public static readonly sbyte FORMAT;
	}
}
