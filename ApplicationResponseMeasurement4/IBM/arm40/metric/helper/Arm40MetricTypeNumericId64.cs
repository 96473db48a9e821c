/*
 * Exposes Arm40Control's NUMERICID64 metric format code as a static read-only value.
 */
namespace IBM.arm40.metric.helper
{
	public struct Arm40MetricTypeNumericId64
	{
		static Arm40MetricTypeNumericId64()
		{
			FORMAT = Arm40Control.ARM_METRIC_FORMAT_NUMERICID64;
		}
		public static readonly sbyte FORMAT;
	}
}
