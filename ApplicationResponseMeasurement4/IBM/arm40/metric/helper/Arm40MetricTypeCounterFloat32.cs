namespace IBM.arm40.metric.helper
{
	public struct Arm40MetricTypeCounterFloat32
	{
		static Arm40MetricTypeCounterFloat32()
		{
			FORMAT = 3;
		}
		public static readonly sbyte FORMAT;
	}
}
