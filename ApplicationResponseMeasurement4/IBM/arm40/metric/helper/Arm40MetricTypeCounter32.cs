/*
 * Exposes Arm40Control's counter-32 metric format code as a static read-only value.
 */
namespace IBM.arm40.metric.helper
{
	public struct Arm40MetricTypeCounter32
	{
		static Arm40MetricTypeCounter32()
		{
			FORMAT = Arm40Control.ARM_METRIC_FORMAT_COUNTER32;
		}
		public static readonly sbyte FORMAT;
	}
}
