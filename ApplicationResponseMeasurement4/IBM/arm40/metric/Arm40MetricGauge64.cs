/*
 * 64-bit gauge metric: it hands its definition and the gauge-64 format code to the shared long
 * value base.
 */
namespace IBM.arm40.metric
{
	using IxvoVik.Arm40.Provisional.metric;
    using IBM.arm40.metric.helper;
	
	/// <version>  1.0
	/// </version>
	/// <seealso cref="">IxvoVik Myriad</seealso>
	public class Arm40MetricGauge64:Arm40Metric64Bits, IArmMetricGauge64
	{
		
		public Arm40MetricGauge64(IArmMetricGauge64Definition definition):base(definition, Arm40MetricTypeGauge64.FORMAT)
		{
		}
	}
}
