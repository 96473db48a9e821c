/*
 * Builds the metric definitions, metric values, metric groups and metric-carrying transactions,
 * every method following one sequence. It clears the factory's error code, runs the object's
 * constructor, which does its own validation and any native registration, copies the factory's
 * current error callback onto the new object, then copies the object's error code onto the factory
 * through SetErrorCodeInternal, so a registered callback hears of a failure. The object is
 * returned even when that code is a failure, so callers check GetErrorCode on the factory or on
 * the object.
 */
namespace IBM.arm40.metric
{
	using System;
	using IxvoVik.Arm40.Provisional.metric;
    using IxvoVik.Arm40.Provisional.transaction;
	
	/// <version>  1.0
	/// </version>
	/// <seealso cref="">IxvoVik Myriad</seealso>
	public class Arm40MetricFactory:Arm40CommonFactory, IArmMetricFactory
	{
		
		/// <seealso cref="">com.ixvovik.arm40.provisional.metric.IArmMetricFactory</seealso>
		public virtual IArmMetricCounter32Definition newArmMetricCounter32Definition(IArmApplicationDefinition appDef, System.String name, System.String units, short usage, IArmID id)
		{
			System.String method = "newArmMetricCounter32Definition";
			ResetErrorCode();
			// A null or severely broken appDef does not throw here; it leaves the returned
			// definition severely broken with a matching error code.
			Arm40MetricCounter32Definition def = new Arm40MetricCounter32Definition(appDef, name, units, usage, id);
			// The callback reference is copied at this moment, so a later SetErrorCallback on the
			// factory does not reach definitions already created; with no callback registered the
			// object gets null.
			AddCallbackableObject(def);
			// The constructor stored its code with SetErrorCode, which calls no callback; this
			// call is where a failure reaches it. The class name passed along comes from the
			// factory's type: IBM.arm40.metric.Arm40MetricFactory keeps the package
			// IBM.arm40.metric., drops the first five characters of Arm40MetricFactory and
			// prefixes Arm, giving IBM.arm40.metric.ArmMetricFactory.
			SetErrorCodeInternal(method, def.GetErrorCode());
			return def;
		}
		/// <seealso cref="">com.ixvovik.arm40.provisional.metric.IArmMetricFactory</seealso>
		public virtual IArmMetricCounter64Definition newArmMetricCounter64Definition(IArmApplicationDefinition appDef, System.String name, System.String units, short usage, IArmID id)
		{
			System.String method = "newArmMetricCounter64Definition";
			ResetErrorCode();
			// Same sequence as the 32-bit case; only the format code given by the definition's
			// constructor differs.
			Arm40MetricCounter64Definition def = new Arm40MetricCounter64Definition(appDef, name, units, usage, id);
			AddCallbackableObject(def);
			SetErrorCodeInternal(method, def.GetErrorCode());
			return def;
		}
		/// <seealso cref="">com.ixvovik.arm40.provisional.metric.IArmMetricFactory
		/// 
		/// </seealso>
		public virtual IArmMetricCounterFloat32Definition newArmMetricCounterFloat32Definition(IArmApplicationDefinition appDef, System.String name, System.String units, short usage, IArmID id)
		{
			System.String method = "newArmMetricCounterFloat32Definition";
			ResetErrorCode();
			// Builds a float counter definition whose format is Arm40Control's CNTRDIVR32 code.
			Arm40MetricCounterFloat32Definition def = 
				new Arm40MetricCounterFloat32Definition(appDef, name, units, usage, id);
			AddCallbackableObject(def);
			SetErrorCodeInternal(method, def.GetErrorCode());
			return def;
		}
		/// <seealso cref="">com.ixvovik.arm40.provisional.metric.IArmMetricFactory</seealso>
		public virtual IArmMetricGauge32Definition newArmMetricGauge32Definition
			(IArmApplicationDefinition appDef, System.String name, System.String units, short usage, IArmID id)
		{
			System.String method = "newArmMetricGauge32Definition";
			ResetErrorCode();
			// Gauge definition for 32-bit integers; an unusable appDef is reported through the
			// returned object's error code, not by an exception or a null result.
			Arm40MetricGauge32Definition def = new Arm40MetricGauge32Definition(appDef, name, units, usage, id);
			AddCallbackableObject(def);
			SetErrorCodeInternal(method, def.GetErrorCode());
			return def;
		}
		/// <seealso cref="">com.ixvovik.arm40.provisional.metric.IArmMetricFactory</seealso>
		public virtual IArmMetricGauge64Definition newArmMetricGauge64Definition(IArmApplicationDefinition appDef, System.String name, System.String units, short usage, IArmID id)
		{
			System.String method = "newArmMetricGauge64Definition";
			ResetErrorCode();
			// 64-bit gauge definition, created and reported exactly like the counter definitions
			// above.
			Arm40MetricGauge64Definition def = new Arm40MetricGauge64Definition(appDef, name, units, usage, id);
			AddCallbackableObject(def);
			SetErrorCodeInternal(method, def.GetErrorCode());
			return def;
		}
		/// <seealso cref="">com.ixvovik.arm40.provisional.metric.IArmMetricFactory</seealso>
		public virtual IArmMetricGaugeFloat32Definition newArmMetricGaugeFloat32Definition(IArmApplicationDefinition appDef, System.String name, System.String units, short usage, IArmID id)
		{
			System.String method = "newArmMetricGaugeFloat32Definition";
			ResetErrorCode();
			// Float gauge definition; its error code, success or failure, ends up on the factory
			// as well.
			Arm40MetricGaugeFloat32Definition def = 
				new Arm40MetricGaugeFloat32Definition(appDef, name, units, usage, id);
			AddCallbackableObject(def);
			SetErrorCodeInternal(method, def.GetErrorCode());
			return def;
		}
		/// <seealso cref="">com.ixvovik.arm40.provisional.metric.IArmMetricFactory</seealso>
		public virtual IArmMetricNumericId32Definition newArmMetricNumericId32Definition(IArmApplicationDefinition appDef, System.String name, System.String units, short usage, IArmID id)
		{
			System.String method = "newArmMetricNumericId32Definition";
			ResetErrorCode();
			// Numeric-ID definitions go through the same sequence; the factory's error code always
			// mirrors the code of the object created most recently.
			Arm40MetricNumericId32Definition def = 
				new Arm40MetricNumericId32Definition(appDef, name, units, usage, id);
			AddCallbackableObject(def);
			SetErrorCodeInternal(method, def.GetErrorCode());
			return def;
		}
		/// <seealso cref="">com.ixvovik.arm40.provisional.metric.IArmMetricFactory</seealso>
		public virtual IArmMetricNumericId64Definition newArmMetricNumericId64Definition(IArmApplicationDefinition appDef, System.String name, System.String units, short usage, IArmID id)
		{
			System.String method = "newArmMetricNumericId64Definition";
			ResetErrorCode();
			// 64-bit numeric-ID definition, built and reported like the 32-bit one.
			Arm40MetricNumericId64Definition def = 
				new Arm40MetricNumericId64Definition(appDef, name, units, usage, id);
			AddCallbackableObject(def);
			SetErrorCodeInternal(method, def.GetErrorCode());
			return def;
		}
		/// <seealso cref="">com.ixvovik.arm40.provisional.metric.IArmMetricFactory</seealso>
		public virtual IArmMetricString32Definition newArmMetricString32Definition(IArmApplicationDefinition appDef, System.String name, System.String units, short usage, IArmID id)
		{
			System.String method = "newArmMetricString32Definition";
			ResetErrorCode();
			// String metric definition, built and reported like the numeric definitions.
			Arm40MetricString32Definition def = new Arm40MetricString32Definition(appDef, name, units, usage, id);
			AddCallbackableObject(def);
			SetErrorCodeInternal(method, def.GetErrorCode());
			return def;
		}
		/// <seealso cref="">com.ixvovik.arm40.provisional.metric.IArmMetricFactory</seealso>
		public virtual IArmMetricGroupDefinition newArmMetricGroupDefinition(IArmMetricDefinition[] definitions)
		{
			System.String method = "newArmMetricGroupDefinition";
			ResetErrorCode();
			// The group definition receives the array of member definitions as given, null array
			// or null entries included, since the factory checks nothing; whatever code its
			// constructor leaves is copied onto the factory.
			Arm40MetricGroupDefinition def = new Arm40MetricGroupDefinition(definitions);
			AddCallbackableObject(def);
			SetErrorCodeInternal(method, def.GetErrorCode());
			return def;
		}
		/// <seealso cref="">com.ixvovik.arm40.provisional.metric.IArmMetricFactory</seealso>
		public virtual IArmTransactionWithMetricsDefinition newArmTransactionWithMetricsDefinition(IArmApplicationDefinition app, 
			System.String name, 
			IArmIdentityPropertiesTransaction identityProperties, 
			IArmMetricGroupDefinition definition, IArmID id)
		{
			System.String method = "newArmTransactionWithMetricsDefinition";
			ResetErrorCode();
			// A transaction definition that carries a metric group definition; all four inputs go
			// straight to its constructor without checks in this factory.
			Arm40TransactionWithMetricsDefinition def = 
				new Arm40TransactionWithMetricsDefinition(app, name, identityProperties, definition, id);
			AddCallbackableObject(def);
			SetErrorCodeInternal(method, def.GetErrorCode());
			return def;
		}
		/// <seealso cref="">com.ixvovik.arm40.provisional.metric.IArmMetricFactory</seealso>
		public virtual IArmMetricCounter32 newArmMetricCounter32(IArmMetricCounter32Definition definition)
		{
			System.String method = "newArmMetricCounter32";
			ResetErrorCode();
			// A null definition leaves the counter severely broken with
			// ARM40_Arm40Metric_ArmMetricDefinition_is_null, and a broken definition with the
			// is_invalid code; the counter is still returned.
			Arm40MetricCounter32 counter = new Arm40MetricCounter32(definition);
			AddCallbackableObject(counter);
			SetErrorCodeInternal(method, counter.GetErrorCode());
			return counter;
		}
		/// <seealso cref="">com.ixvovik.arm40.provisional.metric.IArmMetricFactory</seealso>
		public virtual IArmMetricCounter64 newArmMetricCounter64(IArmMetricCounter64Definition definition)
		{
			System.String method = "newArmMetricCounter64";
			ResetErrorCode();
			// 64-bit counter metric; its value starts at zero because the backing long array is
			// freshly allocated.
			Arm40MetricCounter64 counter = new Arm40MetricCounter64(definition);
			AddCallbackableObject(counter);
			SetErrorCodeInternal(method, counter.GetErrorCode());
			return counter;
		}
		/// <seealso cref="">com.ixvovik.arm40.provisional.metric.IArmMetricFactory</seealso>
		public virtual IArmMetricCounterFloat32 newArmMetricCounterFloat32(IArmMetricCounterFloat32Definition definition)
		{
			System.String method = "newArmMetricCounterFloat32";
			ResetErrorCode();
			// Float counter metric, built over the single-float value base.
			Arm40MetricCounterFloat32 counter = new Arm40MetricCounterFloat32(definition);
			AddCallbackableObject(counter);
			SetErrorCodeInternal(method, counter.GetErrorCode());
			return counter;
		}
		/// <seealso cref="">com.ixvovik.arm40.provisional.metric.IArmMetricFactory</seealso>
		public virtual IArmMetricGauge32 newArmMetricGauge32(IArmMetricGauge32Definition definition)
		{
			System.String method = "newArmMetricGauge32";
			ResetErrorCode();
			// 32-bit gauge metric over the integer value base; set on a severely broken gauge
			// returns the stored severe code instead of storing the value.
			Arm40MetricGauge32 gauge = new Arm40MetricGauge32(definition);
			AddCallbackableObject(gauge);
			SetErrorCodeInternal(method, gauge.GetErrorCode());
			return gauge;
		}
		/// <seealso cref="">com.ixvovik.arm40.provisional.metric.IArmMetricFactory</seealso>
		public virtual IArmMetricGauge64 newArmMetricGauge64(IArmMetricGauge64Definition definition)
		{
			System.String method = "newArmMetricGauge64";
			ResetErrorCode();
			// 64-bit gauge metric over the long value base.
			Arm40MetricGauge64 gauge = new Arm40MetricGauge64(definition);
			AddCallbackableObject(gauge);
			SetErrorCodeInternal(method, gauge.GetErrorCode());
			return gauge;
		}
		/// <seealso cref="">com.ixvovik.arm40.provisional.metric.IArmMetricFactory</seealso>
		public virtual IArmMetricGaugeFloat32 newArmMetricGaugeFloat32(IArmMetricGaugeFloat32Definition definition)
		{
			System.String method = "newArmMetricGaugeFloat32";
			ResetErrorCode();
			// Float gauge metric; its value object is created and reported like the float counter.
			Arm40MetricGaugeFloat32 gauge = new Arm40MetricGaugeFloat32(definition);
			AddCallbackableObject(gauge);
			SetErrorCodeInternal(method, gauge.GetErrorCode());
			return gauge;
		}
		/// <seealso cref="">com.ixvovik.arm40.provisional.metric.IArmMetricFactory</seealso>
		public virtual IArmMetricNumericId32 newArmMetricNumericId32(IArmMetricNumericId32Definition definition)
		{
			System.String method = "newArmMetricNumericId32";
			ResetErrorCode();
			// Numeric-ID metric objects follow the same creation and error reporting as the
			// counters and gauges.
			Arm40MetricNumericId32 numericId = new Arm40MetricNumericId32(definition);
			AddCallbackableObject(numericId);
			SetErrorCodeInternal(method, numericId.GetErrorCode());
			return numericId;
		}
		/// <seealso cref="">com.ixvovik.arm40.provisional.metric.IArmMetricFactory</seealso>
		public virtual IArmMetricNumericId64 newArmMetricNumericId64(IArmMetricNumericId64Definition definition)
		{
			System.String method = "newArmMetricNumericId64";
			ResetErrorCode();
			// 64-bit numeric-ID metric, reported the same way.
			Arm40MetricNumericId64 numericId = new Arm40MetricNumericId64(definition);
			AddCallbackableObject(numericId);
			SetErrorCodeInternal(method, numericId.GetErrorCode());
			return numericId;
		}
		/// <seealso cref="">com.ixvovik.arm40.provisional.metric.IArmMetricFactory</seealso>
		public virtual IArmMetricString32 newArmMetricString32(IArmMetricString32Definition definition)
		{
			System.String method = "newArmMetricString32";
			ResetErrorCode();
			// String metric; construction errors reach the factory as for the other metrics.
			Arm40MetricString32 stringMetric = new Arm40MetricString32(definition);
			AddCallbackableObject(stringMetric);
			SetErrorCodeInternal(method, stringMetric.GetErrorCode());
			return stringMetric;
		}
		/// <seealso cref="">com.ixvovik.arm40.provisional.metric.IArmMetricFactory</seealso>
		public virtual IArmMetricGroup newArmMetricGroup(IArmMetricGroupDefinition groupDefinition, IArmMetric[] metrics)
		{
			System.String method = "newArmMetricGroup";
			ResetErrorCode();
			// Group of metric values tied to a group definition; both arguments go to its
			// constructor unchanged, and its resulting code is copied to the factory.
			Arm40MetricGroup group = new Arm40MetricGroup(groupDefinition, metrics);
			AddCallbackableObject(group);
			SetErrorCodeInternal(method, group.GetErrorCode());
			return group;
		}
		/// <seealso cref="">com.ixvovik.arm40.provisional.metric.IArmMetricFactory</seealso>
		public virtual IArmTranReportWithMetrics newArmTranReportWithMetrics(IArmApplication app, IArmTransactionWithMetricsDefinition definition, IArmMetricGroup group)
		{
			System.String method = "newArmTranReportWithMetrics";
			ResetErrorCode();
			// Transaction report object built from an application, a metrics transaction
			// definition and a metric group.
			Arm40TranReportWithMetrics tran = new Arm40TranReportWithMetrics(app, definition, group);
			AddCallbackableObject(tran);
			SetErrorCodeInternal(method, tran.GetErrorCode());
			return tran;
		}
		/// <seealso cref="">com.ixvovik.arm40.provisional.metric.IArmMetricFactory</seealso>
		public virtual IArmTransactionWithMetrics newArmTransactionWithMetrics(IArmApplication app, IArmTransactionWithMetricsDefinition definition, IArmMetricGroup group)
		{
			System.String method = "newArmTransactionWithMetrics";
			ResetErrorCode();
			// Transaction object carrying metrics; like every object made here, it holds the
			// factory's callback as it stood at this call.
			Arm40TransactionWithMetrics tran = new Arm40TransactionWithMetrics(app, definition, group);
			AddCallbackableObject(tran);
			SetErrorCodeInternal(method, tran.GetErrorCode());
			return tran;
		}
	}
}
