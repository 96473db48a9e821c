/*
 * A transaction report that also carries its metrics definition and the metric group reported with
 * it.
 */
using IxvoVik.Arm40.Provisional.tranreport;
using IxvoVik.Arm40.Provisional.transaction;

namespace IxvoVik.Arm40.Provisional.metric
{

public interface IArmTranReportWithMetrics:IArmTranReport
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
