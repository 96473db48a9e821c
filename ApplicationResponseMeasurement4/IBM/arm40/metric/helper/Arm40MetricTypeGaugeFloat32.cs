/*
 * Exposes Arm40Control's GAUGEDIVR32 metric format code as a static read-only value.
 */
namespace IBM.arm40.metric.helper
{
	public struct Arm40MetricTypeGaugeFloat32
	{
		static Arm40MetricTypeGaugeFloat32()
		{
			FORMAT = Arm40Control.ARM_METRIC_FORMAT_GAUGEDIVR32;
		}
		public static readonly sbyte FORMAT;
	}
}
