/*
 * A float gauge metric; set takes a float but returns int.
 */
using IxvoVik.Arm40.Provisional.transaction;

namespace IxvoVik.Arm40.Provisional.metric
{
	
public interface IArmMetricGaugeFloat32:IArmMetric
{
	float get();
	int set(float value);
}
}
