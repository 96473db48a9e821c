/*
 * 32-bit integer gauge metric: it hands its definition and the gauge-32 format code to the shared
 * 32-bit value base.
 */
namespace IBM.arm40.metric
{
	using IxvoVik.Arm40.Provisional.metric;
    using IBM.arm40.metric.helper;
	
	/// <version>  1.0
	/// </version>
	/// <seealso cref="">IxvoVik Myriad</seealso>
	public class Arm40MetricGauge32:Arm40Metric32Bits, IArmMetricGauge32
	{
		
		public Arm40MetricGauge32(IArmMetricGauge32Definition definition):base(definition, Arm40MetricTypeGauge32.FORMAT)
		{
		}
	}
}
