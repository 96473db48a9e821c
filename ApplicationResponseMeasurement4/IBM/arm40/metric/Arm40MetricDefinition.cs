/*
 * Describes one metric and registers it with the native layer. The constructor validates the
 * application definition, stores name, units, usage, ID and format, and calls armRegisterMetric
 * with the application's InternalID and the preallocated outputMetricID buffer that InternalID
 * later returns. The getters reset the error code and, once the object is severely broken, report
 * the stored severe code and return null or -1.
 */
namespace IBM.arm40.metric
{
	using System;
	using IxvoVik.Arm40.Provisional.metric;
	using IxvoVik.Arm40.Provisional.transaction;
	using IBM.arm40.transaction;
	
	/// <version>  1.0
	/// </version>
	/// <seealso cref="">IxvoVik Myriad</seealso>
	public class Arm40MetricDefinition:Arm40Common, IArmMetricDefinition
	{
		virtual public byte[] InternalID
		{
			get
			{
				return outputMetricID;
			}
			
		}
		
		virtual public System.String getName()
		{
			System.String method = "getName";
			ResetErrorCode();
			if (IsSevereError())
			{
				ProcessSevereError(method);
				return null;
			}
			return metricName;
		}
		/// <seealso cref="com.ixvovik.arm40.provisional.metric.IArmMetricDefinition#getUnits">
		/// </seealso>
		virtual public System.String getUnits()
		{
			System.String method = "getUnits";
			ResetErrorCode();
			if (IsSevereError())
			{
				ProcessSevereError(method);
				return null;
			}
			return metricUnits;
		}
		/// <seealso cref="IArmMetricDefinition.getUsage()">
		/// </seealso>
		virtual public short getUsage()
		{
			System.String method = "getUsage";
			ResetErrorCode();
			if (IsSevereError())
			{
				ProcessSevereError(method);
				// Usage is a short with no null value, so -1 stands for the failure.
				return - 1;
			}
			return metricUsage;
		}
		/// <seealso cref="IArmMetricDefinition.getID()">
		/// </seealso>
		virtual public IArmID getID()
		{
			System.String method = "getID";
			ResetErrorCode();
			if (IsSevereError())
			{
				ProcessSevereError(method);
				return null;
			}
			return metricArmID;
		}
		virtual public sbyte Format
		{
			get
			{
				return metricFormat;
			}
			
		}
		public Arm40MetricDefinition(IArmApplicationDefinition appDef, System.String name, System.String units, sbyte format, short usage, IArmID id):base()
		{
			System.String method = "Arm40MetricDefinition";
			ResetErrorCode();
			int errorCode = 0;
			// A null or broken application definition makes this definition severely broken;
			// getName, getUnits, getUsage and getID then report that code instead of returning
			// data.
			if (appDef == null)
			{
				errorCode = Arm40ErrorCodes.ARM40_Arm40MetricDefinition_ApplicationDefinition_is_null;
				SetSevereError(errorCode);
				SetErrorCode(errorCode);
			}
			else
			{
				// A definition of any other IArmApplicationDefinition type throws
				// InvalidCastException at this cast.
				if (((Arm40ApplicationDefinition) appDef).IsSevereError())
				{
					errorCode = Arm40ErrorCodes.ARM40_Arm40MetricDefinition_ApplicationDefinition_is_invalid;
					SetSevereError(errorCode);
					SetErrorCode(errorCode);
				}
				else
				{
					applicationDefinition = (Arm40ApplicationDefinition) appDef;
					metricName = name;
					metricUnits = units;
					metricUsage = usage;
					metricArmID = (Arm40ID) id;
					metricFormat = format;
	  
					byte[] metricNameNative = Arm40Control.convertToNative(metricName);
					byte[] metricUnitsNative = Arm40Control.convertToNative(metricUnits);
					byte[] idBytes = null;
					// Without an ID, null is passed as the ID bytes.
					if (metricArmID != null)
					{
						idBytes = metricArmID.BytesInternal;
					}
					errorCode = nativeMethod.armRegisterMetric(applicationDefinition.InternalID, 
						metricName, format, usage, metricUnits, idBytes, 0, null, outputMetricID);
					// A failed registration is only stored here: it does not set the severe flag
					// and calls no error callback, which happens when the factory copies the code
					// through SetErrorCodeInternal.
					SetErrorCode(errorCode);
				}
			}
		}
		
		internal Arm40ApplicationDefinition applicationDefinition;
		internal System.String metricName;
		internal System.String metricUnits;
		internal short metricUsage;
		internal Arm40ID metricArmID;
		internal byte[] outputMetricID = new byte[Arm40Control.ID_SIZE];
		private sbyte metricFormat;
	}
}
