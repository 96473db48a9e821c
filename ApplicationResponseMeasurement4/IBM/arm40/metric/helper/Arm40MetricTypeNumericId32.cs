/*
 * Exposes Arm40Control's NUMERICID32 metric format code as a static read-only value.
 */
namespace IBM.arm40.metric.helper
{
	public struct Arm40MetricTypeNumericId32
	{
		static Arm40MetricTypeNumericId32()
		{
			FORMAT = Arm40Control.ARM_METRIC_FORMAT_NUMERICID32;
		}
		public static readonly sbyte FORMAT;
	}
}
