/*
 * Base of the metric value objects. The constructor rejects a null or severely broken definition
 * by marking this metric severely broken with the matching error code, which leaves the definition
 * null and the format zero; otherwise it keeps both. On a broken metric, getDefinition reports the
 * stored severe code and returns null, and subclasses supply the value through
 * getInternalMetricValue.
 */
namespace IBM.arm40.metric
{
	using System;
	using IxvoVik.Arm40.Provisional.metric;
	
	/// <version>  1.0
	/// </version>
	/// <seealso cref="">IxvoVik Myriad</seealso>
	public abstract class Arm40Metric:Arm40Common, IArmMetric
	{
		
		virtual public IArmMetricDefinition getDefinition()
		{
			System.String method = "getDefinition";
			ResetErrorCode();
			if (IsSevereError())
			{
				ProcessSevereError(method);
				return null;
			}
			return metricDefinition;
		}
		virtual public sbyte Format
		{
			get
			{
				return metricFormat;
			}
			
		}
		/// <seealso cref="">com.ixvovik.arm40.implementationPackage.Arm40Metric</seealso>
		public Arm40Metric(IArmMetricDefinition definition, sbyte format):base()
		{
			System.String method = "Arm40Metric";
			ResetErrorCode();
			int errorCode = 0;
			if (definition == null)
			{
				errorCode = Arm40ErrorCodes.ARM40_Arm40Metric_ArmMetricDefinition_is_null;
				SetSevereError(errorCode);
				SetErrorCode(errorCode);
			}
			else
			{
				// The cast requires an Arm40MetricDefinition; any other IArmMetricDefinition
				// implementation throws InvalidCastException here.
				if (((Arm40MetricDefinition) definition).IsSevereError())
				{
					errorCode = Arm40ErrorCodes.ARM40_Arm40Metric_ArmMetricDefinition_is_invalid;
					SetSevereError(errorCode);
					SetErrorCode(errorCode);
				}
				else
				{
					metricFormat = format;
					metricDefinition = (Arm40MetricDefinition) definition;
				}
			}
		}
		
		public abstract System.Object getInternalMetricValue();
		
		private Arm40MetricDefinition metricDefinition;
		private sbyte metricFormat;
	}
}
