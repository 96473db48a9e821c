/*
 * 64-bit counter metric: it hands its definition and the counter-64 format code to the shared long
 * value base.
 */
namespace IBM.arm40.metric
{
	using IxvoVik.Arm40.Provisional.metric;
    using IBM.arm40.metric.helper;
	
	/// <version>  1.0
	/// </version>
	/// <seealso cref="">IxvoVik Myriad</seealso>
	public class Arm40MetricCounter64:Arm40Metric64Bits, IArmMetricCounter64
	{
		
		public Arm40MetricCounter64(IArmMetricCounter64Definition definition):base(definition, Arm40MetricTypeCounter64.FORMAT)
		{
		}
	}
}
