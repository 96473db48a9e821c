/*
 * Keeps a string metric value together with its native byte form, held in a one-element array of
 * byte arrays that getInternalMetricValue returns. maxLength comes from the subclass's constructor
 * argument.
 */
namespace IBM.arm40.metric.helper
{
	using System;
	using IxvoVik.Arm40.Provisional.metric;
	
	/// <version>  1.0
	/// </version>
	/// <seealso cref="">IxvoVik Myriad</seealso>
	public class Arm40MetricString:Arm40Metric
	{
		
		public Arm40MetricString(IArmMetricDefinition definition, sbyte subbufferFormat, int stringLength):base(definition, subbufferFormat)
		{
			maxLength = stringLength;
			metricValueNative = new byte[1][];
		}
		public override System.Object getInternalMetricValue()
		{
			return metricValueNative;
		}
		public virtual System.String get()
		{
			System.String method = "get";
			ResetErrorCode();
			if (IsSevereError())
			{
				ProcessSevereError(method);
				return null;
			}
			return metricValue;
		}
		public virtual int set(System.String value)
		{
			System.String method = "set";
			ResetErrorCode();
			if (IsSevereError())
				return ProcessSevereError(method);
			
			int retVal = 0;
			// A longer value is refused with ARM40_Arm40MetricString_string_too_long, which is
			// returned but not stored as the error code, and the previous value stays; a null
			// value throws NullReferenceException.
			if (value.Length > maxLength)
			{
				retVal = Arm40ErrorCodes.ARM40_Arm40MetricString_string_too_long;
			}
			else
			{
				metricValue = value;
				metricValueNative[0] = Arm40Control.convertToNative(metricValue);
			}
			return retVal;
		}
		
		internal System.String metricValue;
		internal byte[][] metricValueNative;
		internal int maxLength;
	}
}
