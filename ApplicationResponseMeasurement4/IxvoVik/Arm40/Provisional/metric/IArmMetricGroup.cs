/*
 * Indexed metric values of one group definition, each with its own validity flag.
 */
using IxvoVik.Arm40.Provisional.transaction;

namespace IxvoVik.Arm40.Provisional.metric
{
	
public interface IArmMetricGroup:IArmInterface
{
	
	IArmMetricGroupDefinition Definition
	{
		get;
		
	}
	
	IArmMetric getMetric(int index);
	
	bool isMetricValid(int index);
	
	int setMetricValid(int index, bool value);
}
}
