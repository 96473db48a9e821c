namespace IBM.arm40.metric.helper
{
	public struct Arm40MetricTypeGauge64
	{
		static Arm40MetricTypeGauge64()
		{
			FORMAT = 5;
		}
		public static readonly sbyte FORMAT;
	}
}
