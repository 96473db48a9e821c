/*
 * Float counter metric: it hands its definition and Arm40Control's CNTRDIVR32 format code to the
 * shared single-float value base.
 */
namespace IBM.arm40.metric
{
	using IxvoVik.Arm40.Provisional.metric;
    using IBM.arm40.metric.helper;
	
	/// <version>  1.0
	/// </version>
	/// <seealso cref="">IxvoVik Myriad</seealso>
	public class Arm40MetricCounterFloat32:Arm40Metric32BitsFloat, IArmMetricCounterFloat32
	{
		
		public Arm40MetricCounterFloat32(IArmMetricCounterFloat32Definition definition):
			base(definition, Arm40MetricTypeCounterFloat32.FORMAT)
		{}
	}
}
