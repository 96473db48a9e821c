/*
 * A live transaction that also exposes its metrics definition and metric group.
 */
using IxvoVik.Arm40.Provisional.transaction;

namespace IxvoVik.Arm40.Provisional.metric
{

public interface IArmTransactionWithMetrics:IArmTransaction
{
	IArmTransactionWithMetricsDefinition TransactionWithMetricsDefinition
	{
		get;
		
	}
	IArmMetricGroup MetricGroup
	{
		get;
		
	}
}
}
