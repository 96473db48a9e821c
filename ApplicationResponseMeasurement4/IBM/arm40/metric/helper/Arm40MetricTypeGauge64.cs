/*
 * Exposes Arm40Control's gauge-64 metric format code as a static read-only value.
 */
namespace IBM.arm40.metric.helper
{
	public struct Arm40MetricTypeGauge64
	{
		static Arm40MetricTypeGauge64()
		{
			FORMAT = Arm40Control.ARM_METRIC_FORMAT_GAUGE64;
		}
		public static readonly sbyte FORMAT;
	}
}
