namespace IBM.arm40.metric.helper
{
	public struct Arm40MetricTypeGauge32
	{
		static Arm40MetricTypeGauge32()
		{
			FORMAT = 4;
		}
		public static readonly sbyte FORMAT;
	}
}
