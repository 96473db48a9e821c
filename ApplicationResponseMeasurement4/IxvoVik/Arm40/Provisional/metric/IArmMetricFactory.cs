using System;
using IxvoVik.Arm40.Provisional.transaction;

namespace IxvoVik.Arm40.Provisional.metric
{
	
/// <summary>
/// Build order follows the parameter types. Metric definitions need an application definition, and
/// a group definition collects metric definitions. A transaction-with-metrics definition needs that
/// group definition. Each metric instance needs a definition of its own matching type. A metric
/// group needs the group definition plus metric instances. Report and transaction instances then
/// need an application, the transaction definition and the metric group. Only the definition
/// methods take an ID, and each allows null there.
/// </summary>
public interface IArmMetricFactory:IArmInterface
{
	
	/* *
	* This factory method creates instances of the IArmMetricCounter32Definition
	* class. These instances wrap ARM 4.0 metric definitions for 32 bit counter
	* metrics.
	*
	* @param app        application definition
	* @param name       name of the metric to be created
	* @param units      units of this metric
	* @param usage      usage of this metric
	* @param id         metrics definition ID of this metric or null
	* @return           IArmMetricCounter32Definition object
	*/
	IArmMetricCounter32Definition newArmMetricCounter32Definition(IArmApplicationDefinition app, String name, String units, short usage, IArmID id);
	
	/* *
	* This factory method creates instances of the IArmMetricCounter64Definition
	* class. These instances wrap ARM 4.0 metric definitions for 64 bit counter
	* metrics.
	*
	* @param app        application definition
	* @param name       name of the metric to be created
	* @param units      units of this metric
	* @param usage      usage of this metric
	* @param id         metrics definition ID of this metric or null
	* @return           IArmMetricCounter64Definition object
	*/
	IArmMetricCounter64Definition newArmMetricCounter64Definition(IArmApplicationDefinition app, String name, String units, short usage, IArmID id);
	
	/* *
	* This factory method creates instances of the IArmMetricCounterFloat32Definition
	* class. These instances wrap ARM 4.0 metric definitions for float based
	* 32 bit counter metrics.
	*
	* @param app        application definition
	* @param name       name of the metric to be created
	* @param units      units of this metric
	* @param usage      usage of this metric
	* @param id         metrics definition ID of this metric or null
	* @return           IArmMetricCounterFloat32Definition object
	*/
	IArmMetricCounterFloat32Definition newArmMetricCounterFloat32Definition(IArmApplicationDefinition app, String name, String units, short usage, IArmID id);
	
	/* *
	* This factory method creates instances of the IArmMetricGauge32Definition
	* class. These instances wrap ARM 4.0 metric definitions for 32 bit gauge
	* metrics.
	*
	* @param appDef     application definition
	* @param name       name of the metric to be created
	* @param units      units of this metric
	* @param usage      usage of this metric
	* @param id         metrics definition ID of this metric or null
	* @return           IArmMetricGauge32Definition object
	*/
	IArmMetricGauge32Definition newArmMetricGauge32Definition(IArmApplicationDefinition appDef, String name, String units, short usage, IArmID id);
	
	/* *
	* This factory method creates instances of the IArmMetricGauge64Definition
	* class. These instances wrap ARM 4.0 metric definitions for 64 bit gauge
	* metrics.
	*
	* @param app        application definition
	* @param name       name of the metric to be created
	* @param units      units of this metric
	* @param usage      usage of this metric
	* @param id         metrics definition ID of this metric or null
	* @return           IArmMetricGauge64Definition object
	*/
	IArmMetricGauge64Definition newArmMetricGauge64Definition(IArmApplicationDefinition app, String name, String units, short usage, IArmID id);
	
	/* *
	* This factory method creates instances of the IArmMetricGaugeFloat32Definition
	* class. These instances wrap ARM 4.0 metric definitions for float based
	* 32 bit gauge metrics.
	*
	* @param app        application definition
	* @param name       name of the metric to be created
	* @param units      units of this metric
	* @param usage      usage of this metric
	* @param id         metrics definition ID of this metric or null
	* @return           IArmMetricGaugeFloat32Definition object
	*/
	IArmMetricGaugeFloat32Definition newArmMetricGaugeFloat32Definition(IArmApplicationDefinition app, String name, String units, short usage, IArmID id);
	
	/* *
	* This factory method creates instances of the
	* IArmMetricNumericId32Definition class. These instances wrap ARM 4.0
	* metric definitions for 32 bit numeric based ID metrics.
	*
	* @param app        application definition
	* @param name       name of the metric to be created
	* @param units      units of this metric
	* @param usage      usage of this metric
	* @param id         metrics definition ID of this metric or null
	* @return           IArmMetricNumericId32Definition object
	*/
	IArmMetricNumericId32Definition newArmMetricNumericId32Definition(IArmApplicationDefinition app, String name, String units, short usage, IArmID id);
	
	/* *
	* This factory method creates instances of the
	* IArmMetricNumericId64Definition class. These instances wrap ARM 4.0
	* metric definitions for 64 bit numeric based ID metrics.
	*
	* @param app        application definition
	* @param name       name of the metric to be created
	* @param units      units of this metric
	* @param usage      usage of this metric
	* @param id         metrics definition ID of this metric or null
	* @return           IArmMetricNumericId64Definition object
	*/
	IArmMetricNumericId64Definition newArmMetricNumericId64Definition(IArmApplicationDefinition app, String name, String units, short usage, IArmID id);
	
	/* *
	* This factory method creates instances of the
	* IArmMetricString32Definition class. These instances wrap ARM 4.0 metric
	* definitions for 32 length string metrics.
	*
	* @param app        application definition
	* @param name       name of the metric to be created
	* @param units      units of this metric
	* @param usage      usage of this metric
	* @param id         metrics definition ID of this metric or null
	* @return           IArmMetricString32Definition object
	*/
	IArmMetricString32Definition newArmMetricString32Definition(IArmApplicationDefinition app, String name, String units, short usage, IArmID id);
	
	/* *
	* This factory method creates instances of the IArmMetricGroupDefinition
	* class. These instances wrap a group of ARM 4.0 metric definitions.
	*
	* @param definitions    array of metric definitions
	* @return               IArmMetricGroupDefinition object
	*/
	IArmMetricGroupDefinition newArmMetricGroupDefinition(IArmMetricDefinition[] definitions);
	
	/* *
	* This factory method creates instances of the
	* IArmTransactionWithMetricsDefinition class. These instances wrap ARM 4.0
	* transaction definitions for transactions with metrics.
	*
	* @param app        application definition
	* @param name       name of the transaction definition to be created
	* @param identityProperties    identity properties of this transaction
	* @param definition group of metric definitions for this transaction
	* @param id         transaction definition ID or null
	* @return           IArmTransactionWithMetricsDefinition object
	*/
	IArmTransactionWithMetricsDefinition newArmTransactionWithMetricsDefinition(IArmApplicationDefinition app, String name, IArmIdentityPropertiesTransaction identityProperties, IArmMetricGroupDefinition definition, IArmID id);
	
	/* *
	* This factory method creates an IArmMetricCounter32 instance.
	*
	* @param definition    the definition from which this instance is constructed for
	* @return                   IArmMetricCounter32 instance
	*/
	IArmMetricCounter32 newArmMetricCounter32(IArmMetricCounter32Definition definition);
	
	/* *
	* This factory method creates an IArmMetricCounter64 instance.
	*
	* @param definition    the definition from which this instance is constructed for
	* @return                   IArmMetricCounter64 instance
	*/
	IArmMetricCounter64 newArmMetricCounter64(IArmMetricCounter64Definition definition);
	
	/* *
	* This factory method creates an IArmMetricCounterFloat32 instance.
	*
	* @param definition    the definition from which this instance is constructed for
	* @return                   IArmMetricCounterFloat32 instance
	*/
	IArmMetricCounterFloat32 newArmMetricCounterFloat32(IArmMetricCounterFloat32Definition definition);
	
	/* *
	* This factory method creates an IArmMetricGauge32 instance.
	*
	* @param definition    the definition from which this instance is constructed for
	* @return                   IArmMetricGauge32 instance
	*/
	IArmMetricGauge32 newArmMetricGauge32(IArmMetricGauge32Definition definition);
	
	/* *
	* This factory method creates an IArmMetricGauge64 instance.
	*
	* @param definition    the definition from which this instance is constructed for
	* @return                   IArmMetricGauge64 instance
	*/
	IArmMetricGauge64 newArmMetricGauge64(IArmMetricGauge64Definition definition);
	
	/* *
	* This factory method creates an IArmMetricGaugeFloat32 instance.
	*
	* @param definition    the definition from which this instance is constructed for
	* @return                   IArmMetricGaugeFloat32 instance
	*/
	IArmMetricGaugeFloat32 newArmMetricGaugeFloat32(IArmMetricGaugeFloat32Definition definition);
	
	/* *
	* This factory method creates an IArmMetricNumericId32 instance.
	*
	* @param definition    the definition from which this instance is constructed for
	* @return                   IArmMetricNumericId32 instance
	*/
	IArmMetricNumericId32 newArmMetricNumericId32(IArmMetricNumericId32Definition definition);
	
	/* *
	* This factory method creates an IArmMetricNumericId64 instance.
	*
	* @param definition    the definition from which this instance is constructed for
	* @return                   IArmMetricNumericId64 instance
	*/
	IArmMetricNumericId64 newArmMetricNumericId64(IArmMetricNumericId64Definition definition);
	
	/* *
	* This factory method creates an IArmMetricString32 instance.
	*
	* @param definition    the definition from which this instance is constructed for
	* @return                   IArmMetricString32 instance
	*/
	IArmMetricString32 newArmMetricString32(IArmMetricString32Definition definition);
	
	/* *
	* This factory method sets the metric values for one instance of a group
	* of metric definitions.
	*
	* @param groupDefinition    metric definitions this group is built by
	* @param metrics            values of the metrics to be wrapped in this instance
	* @return                   IArmMetricGroup object
	*/
	IArmMetricGroup newArmMetricGroup(IArmMetricGroupDefinition groupDefinition, IArmMetric[] metrics);
	
	/* *
	* This factory method creates instances of the IArmTranReportWithMetrics class.
	* These instances wrap ARM 4.0 transaction report instances with metrics.
	*
	* @param app            transaction report instances parent
	* @param definition     definition this transaction report instance is based on
	* @param group          this class defines the valid metrics
	* @return               IArmTranReportWithMetrics object
	*/
	IArmTranReportWithMetrics newArmTranReportWithMetrics(IArmApplication app, IArmTransactionWithMetricsDefinition definition, IArmMetricGroup group);
	
	/* *
	* This factory method creates instances of the IArmTransactionWithMetrics class.
	* These instances wrap ARM 4.0 transaction instances with metrics.
	*
	* @param app            transaction instances parent
	* @param definition     definition this transaction instance is based on
	* @param group          this class defines the valid metrics
	* @return               IArmTransactionWithMetrics object
	*/
	IArmTransactionWithMetrics newArmTransactionWithMetrics(IArmApplication app, IArmTransactionWithMetricsDefinition definition, IArmMetricGroup group);
	
	/* *
	* Sets ARM 4.0 error callback object.
	*
	* @param errorCallback  Error callback object to set
	* @return      true if successful, otherwise false is returned
	*/
	bool SetErrorCallback(IArmErrorCallback errorCallback);
}
}
