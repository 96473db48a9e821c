/*
 * Exposes Arm40Control's gauge-32 metric format code as a static read-only value.
 */
namespace IBM.arm40.metric.helper
{
	public struct Arm40MetricTypeGauge32
	{
		static Arm40MetricTypeGauge32()
		{
			FORMAT = Arm40Control.ARM_METRIC_FORMAT_GAUGE32;
		}
		public static readonly sbyte FORMAT;
	}
}
