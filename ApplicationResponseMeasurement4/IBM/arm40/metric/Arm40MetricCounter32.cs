/*
 * 32-bit integer counter metric: it hands its definition and the counter-32 format code to the
 * shared 32-bit value base.
 */
namespace IBM.arm40.metric
{
	using IxvoVik.Arm40.Provisional.metric;
    using IBM.arm40.metric.helper;
	
	/// <version>  1.0
	/// </version>
	/// <seealso cref="">IxvoVik Myriad</seealso>
	public class Arm40MetricCounter32:Arm40Metric32Bits, IArmMetricCounter32
	{
		
		public Arm40MetricCounter32(IArmMetricCounter32Definition definition):base(definition, Arm40MetricTypeCounter32.FORMAT)
		{
		}
	}
}
