/*
 * A 32-bit numeric ID metric read with get, written with set.
 */
using IxvoVik.Arm40.Provisional.transaction;

namespace IxvoVik.Arm40.Provisional.metric
{
public interface IArmMetricNumericId32:IArmMetric
{
	int get();
	int set(int value);
}
}
