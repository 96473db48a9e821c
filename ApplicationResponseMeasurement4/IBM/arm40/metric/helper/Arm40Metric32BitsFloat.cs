/*
 * Keeps a float metric value in a one-element array. getInternalMetricValue returns that array
 * itself, so later set calls show through it; on a severely broken metric get returns 0 and set
 * returns the stored severe code without storing the value.
 */
namespace IBM.arm40.metric.helper
{
	using System;
	using IxvoVik.Arm40.Provisional.metric;
	
	/// <version>  1.0
	/// </version>
	/// <seealso cref="">IxvoVik Myriad</seealso>
	public class Arm40Metric32BitsFloat:Arm40Metric
	{
		
		public Arm40Metric32BitsFloat(IArmMetricDefinition definition, sbyte subbufferFormat):base(definition, subbufferFormat)
		{
		}
		
		public override System.Object getInternalMetricValue()
		{
			return metricValue;
		}
		
		public float get()
		{
			System.String method = "get";
			ResetErrorCode();
			if (IsSevereError())
			{
				ProcessSevereError(method);
				return 0;
			}
			return metricValue[0];
		}
		public virtual int set(float value)
		{
			System.String method = "set";
			ResetErrorCode();
			if (IsSevereError())
				return ProcessSevereError(method);
			metricValue[0] = value;
			return (0);
		}
		internal float[] metricValue = new float[1];
	}
}
