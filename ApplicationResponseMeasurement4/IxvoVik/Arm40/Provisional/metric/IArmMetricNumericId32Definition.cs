/*
 * Marker interface that adds no members to IArmMetricDefinition; its type alone marks a 32-bit
 * numeric ID definition.
 */
using IxvoVik.Arm40.Provisional.transaction;

namespace IxvoVik.Arm40.Provisional.metric
{
public interface IArmMetricNumericId32Definition:IArmMetricDefinition
{
}
}
