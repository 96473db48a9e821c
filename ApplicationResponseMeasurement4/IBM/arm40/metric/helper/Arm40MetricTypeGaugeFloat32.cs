namespace IBM.arm40.metric.helper
{
	public struct Arm40MetricTypeGaugeFloat32
	{
		static Arm40MetricTypeGaugeFloat32()
		{
			FORMAT = 6;
		}
		public static readonly sbyte FORMAT;
	}
}
