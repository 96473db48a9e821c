/*
 * Gives the metric definition at a given index of a group.
 */
using IxvoVik.Arm40.Provisional.transaction;

namespace IxvoVik.Arm40.Provisional.metric
{
public interface IArmMetricGroupDefinition:IArmInterface
{
 
  IArmMetricDefinition getMetricDefinition(int index);
}
}
