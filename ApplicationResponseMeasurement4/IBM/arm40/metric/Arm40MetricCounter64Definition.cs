/*
 * Definition of a 64-bit counter metric; it fixes the format to the counter-64 code and leaves
 * validation and native registration to the Arm40MetricDefinition constructor.
 */
namespace IBM.arm40.metric
{
	using System;
	using IxvoVik.Arm40.Provisional.metric;
	using IxvoVik.Arm40.Provisional.transaction;
    using IBM.arm40.metric.helper;
	
	/// <version>  1.0
	/// </version>
	/// <seealso cref="">IxvoVik Myriad</seealso>
	public class Arm40MetricCounter64Definition:Arm40MetricDefinition, IArmMetricCounter64Definition
	{
		
		public Arm40MetricCounter64Definition(IArmApplicationDefinition appDef, System.String name, System.String units, short usage, IArmID id)
			: base(appDef, name, units, Arm40MetricTypeCounter64.FORMAT, usage, id)
		{
		}
	}
}
