/*
 * Exposes Arm40Control's counter-64 metric format code as a static read-only value.
 */
namespace IBM.arm40.metric.helper
{
	public struct Arm40MetricTypeCounter64
	{
		static Arm40MetricTypeCounter64()
		{
			FORMAT = Arm40Control.ARM_METRIC_FORMAT_COUNTER64;
		}
		public static readonly sbyte FORMAT;
	}
}
