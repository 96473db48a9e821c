/*
 * Holds identity name/value pairs and context names. It copies the caller's string arrays and
 * keeps a native byte encoding of each, made once by Arm40Control.convertToNative. The constructor
 * requires names and values to be both null, or both present with equal lengths; otherwise it sets
 * a severe error and stores nothing. Each getter checks for a severe error, then a null array,
 * then the index range. It records the outcome with SetErrorCodeInternal and returns null on
 * failure.
 */
using System;
using IxvoVik.Arm40.Provisional.transaction;
namespace IBM.arm40.transaction
{
	
	// Implements the IArmIdentityProperties interface.
	
	public class Arm40IdentityProperties:Arm40Common, IArmIdentityProperties
	{
		/// <summary>
		/// Returns the stored native array itself, not a copy.
		/// </summary>
		virtual public byte[][] IdentityNamesNative
		{
			get
			{
				return propIdentityNamesNative;
			}
			
		}
		virtual public byte[][] IdentityValuesNative
		{
			get
			{
				return propIdentityValuesNative;
			}
			
		}
		virtual public byte[][] ContextNamesNative
		{
			get
			{
				return propContextNamesNative;
			}
			
		}
		/// <summary>
		/// These stay null when construction failed or when the caller passed null.
		/// </summary>
		private System.String[] propIdentityNames;
		private System.String[] propIdentityValues;
		private System.String[] propContextNames;
		private byte[][] propIdentityNamesNative;
		private byte[][] propIdentityValuesNative;
		private byte[][] propContextNamesNative;
		virtual public System.String[] ContextNames
		{
			get
			{
				return propContextNames;
			}
			
		}
        public Arm40IdentityProperties(System.String[] identityNames, System.String[] identityValues, System.String[] contextNames)
		{
			System.String methodName = "Arm40IdentityProperties";
			
			ResetErrorCode();
			
			int tmpErrorCode = 0;
			
			// Rejected cases: names without values, values without names, or lengths such as 3 and
			// 2. Two nulls pass.
			if ((identityNames == null && identityValues != null) || (identityNames != null && identityValues == null) || ((identityNames != null && identityValues != null) && (identityNames.Length != identityValues.Length)))
			{
				
				tmpErrorCode = Arm40ErrorCodes.ARM40_Arm40IdentityProperties_name_and_value_array_mismatch;
				
				SetSevereError(tmpErrorCode);
				
				SetErrorCode(tmpErrorCode);
			}
			else
			{
				if (identityNames != null)
				{
					propIdentityNames = new System.String[identityNames.Length];
					
					// Copying into a new array means later changes to the caller's array do not
					// reach the stored entries.
					Array.Copy(identityNames, 0, propIdentityNames, 0, identityNames.Length);
					
					propIdentityNamesNative = Arm40Control.convertToNative(propIdentityNames);
				}
				else
				{
					propIdentityNames = null;
					
					propIdentityNamesNative = null;
				}
				
				if (identityValues != null)
				{
					propIdentityValues = new System.String[identityValues.Length];
					
					Array.Copy(identityValues, 0, propIdentityValues, 0, identityValues.Length);
					
					propIdentityValuesNative = Arm40Control.convertToNative(propIdentityValues);
				}
				else
				{
					propIdentityValues = null;
					
					propIdentityValuesNative = null;
				}
				
				// Context names are checked against nothing, so their count is independent of the
				// identity pairs.
				if (contextNames != null)
				{
					propContextNames = new System.String[contextNames.Length];
					
					Array.Copy(contextNames, 0, propContextNames, 0, contextNames.Length);
					
					propContextNamesNative = Arm40Control.convertToNative(propContextNames);
				}
				else
				{
					propContextNames = null;
					
					propContextNamesNative = null;
				}
				
				// Reached only on success, where tmpErrorCode is still 0.
				SetErrorCode(tmpErrorCode);
			}
		} // end constructor
		
	// Access methods
	
	public virtual System.String getIdentityName(int index)
	{
		System.String methodName = "getIdentityName";
		
		ResetErrorCode();
		
		System.String name;
		
		int tmpErrorCode;
		
		if (IsSevereError())
		{
			ProcessSevereError(methodName);
			return null;
		}
		
		if (propIdentityNames == null)
		{
			name = null;
			
			tmpErrorCode = Arm40ErrorCodes.ARM40_Arm40IdentityProperties_identity_name_array_is_null;
		}
		else
		{
			// With 3 names, indexes 0 to 2 are valid; -1 or 3 gives the out-of-bound code and
			// null.
			if (index < 0 || index >= propIdentityNames.Length)
			{
				name = null;
				
				tmpErrorCode = Arm40ErrorCodes.ARM40_Arm40IdentityProperties_identity_name_index_out_of_bound;
			}
			else
			{
				name = propIdentityNames[index];
				
				tmpErrorCode = 0;
			}
		}
		
		SetErrorCodeInternal(methodName, tmpErrorCode);
		
		return name;
	}
	
	public virtual System.String getIdentityValue(int index)
	{
		System.String methodName = "getIdentityValue";
		
		ResetErrorCode();
		
		System.String value;
		
		int tmpErrorCode;
		
		if (IsSevereError())
		{
			ProcessSevereError(methodName);
			return null;
		}
		
		if (propIdentityValues == null)
		{
			value = null;
			
			tmpErrorCode = Arm40ErrorCodes.ARM40_Arm40IdentityProperties_identity_value_array_is_null;
		}
		else
		{
			if (index < 0 || index >= propIdentityValues.Length)
			{
				value = null;
				
				tmpErrorCode = Arm40ErrorCodes.ARM40_Arm40IdentityProperties_identity_value_index_out_of_bound;
			}
			else
			{
				// check the data length issue.
				if (propIdentityValues[index].Length > ArmConstants.PROPERTY_VALUE_MAX_LENGTH)
				{
					value = propIdentityValues[index].Substring(0, ArmConstants.PROPERTY_VALUE_MAX_LENGTH);
					
					tmpErrorCode = Arm40ErrorCodes.ARM40_Arm40IdentityProperties_identity_value_index_out_of_bound;
				} // end of if
				else
				{
					value = propIdentityValues[index];
					
					tmpErrorCode = 0;
				}
			}
		}
		
		SetErrorCodeInternal(methodName, tmpErrorCode);
		
		return value;
	}
	
	public virtual System.String getContextName(int index)
	{
		System.String methodName = "getContextName";
		
		ResetErrorCode();
		
		System.String name;
		
		int tmpErrorCode;
		
		if (IsSevereError())
		{
			ProcessSevereError(methodName);
			return null;
		}
		
		if (propContextNames == null)
		{
			name = null;
			
			tmpErrorCode = Arm40ErrorCodes.ARM40_Arm40IdentityProperties_context_name_array_is_null;
		}
		else
		{
			// The range check runs against the context-name count, which can differ from the
			// identity count.
			if (index < 0 || index >= propContextNames.Length)
			{
				name = null;

				tmpErrorCode = Arm40ErrorCodes.ARM40_Arm40IdentityProperties_context_name_index_out_of_bound;
			}
			else
			{
				name = propContextNames[index];
				
				tmpErrorCode = 0;
			}
		}
		
		SetErrorCodeInternal(methodName, tmpErrorCode);
		
		return name;
	}

		} // end of Arm40IdentityProperties
}
