/*
 * Supplies Arm40Control's STRING32 format code and a fixed string length of 32.
 */
namespace IBM.arm40.metric.helper
{
	public struct Arm40MetricTypeString32
	{
		static Arm40MetricTypeString32()
		{
			STRING_LENGTH = 32;
			FORMAT = Arm40Control.ARM_METRIC_FORMAT_STRING32;
		}
		public static readonly sbyte FORMAT;
		public static readonly int STRING_LENGTH;
	}
}
