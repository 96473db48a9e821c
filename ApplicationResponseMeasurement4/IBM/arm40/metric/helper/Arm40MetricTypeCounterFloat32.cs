/*
 * Exposes Arm40Control's CNTRDIVR32 format code, used by float counters, as a static value.
 */
namespace IBM.arm40.metric.helper
{
	public struct Arm40MetricTypeCounterFloat32
	{
		static Arm40MetricTypeCounterFloat32()
		{
			FORMAT = Arm40Control.ARM_METRIC_FORMAT_CNTRDIVR32;
		}
		public static readonly sbyte FORMAT;
	}
}
