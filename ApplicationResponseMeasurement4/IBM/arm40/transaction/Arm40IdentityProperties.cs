using System;
using IxvoVik.Arm40.Provisional.transaction;
namespace IBM.arm40.transaction
{
	
	// Implements the IArmIdentityProperties interface.
	
	public class Arm40IdentityProperties:Arm40Common, IArmIdentityProperties
	{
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
			
			bool conditionResult = (!((identityNames == null && identityValues != null) || (identityNames != null && identityValues == null) || ((identityNames != null && identityValues != null) && (identityNames.Length != identityValues.Length))));
			
			if (conditionResult == false)
			{
				
				tmpErrorCode = Arm40ErrorCodes.ARM40_Arm40IdentityProperties_name_and_value_array_mismatch;
				
				SetSevereError(tmpErrorCode);
				
				SetErrorCode(tmpErrorCode);
			}
			else
			{
				conditionResult = (identityNames != null);
				
				if (conditionResult)
				{
					propIdentityNames = new System.String[identityNames.Length];
					
					Array.Copy((System.Array) identityNames, 0, (System.Array) propIdentityNames, 0, identityNames.Length);
					
					propIdentityNamesNative = Arm40Control.convertToNative(propIdentityNames);
				}
				else
				{
					propIdentityNames = null;
					
					propIdentityNamesNative = null;
				}
				
				conditionResult = (identityValues != null);
				
				if (conditionResult)
				{
					propIdentityValues = new System.String[identityValues.Length];
					
					Array.Copy((System.Array) identityValues, 0, (System.Array) propIdentityValues, 0, identityValues.Length);
					
					propIdentityValuesNative = Arm40Control.convertToNative(propIdentityValues);
				}
				else
				{
					propIdentityValues = null;
					
					propIdentityValuesNative = null;
				}
				
				conditionResult = (contextNames != null);
				
				if (conditionResult)
				{
					propContextNames = new System.String[contextNames.Length];
					
					Array.Copy((System.Array) contextNames, 0, (System.Array) propContextNames, 0, contextNames.Length);
					
					propContextNamesNative = Arm40Control.convertToNative(propContextNames);
				}
				else
				{
					propContextNames = null;
					
					propContextNamesNative = null;
				}
				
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
		
		bool conditionResult = IsSevereError();
		
		if (conditionResult == true)
		{
			ProcessSevereError(methodName);
			return null;
		}
		
		conditionResult = (propIdentityNames == null);
		
		if (conditionResult)
		{
			name = null;
			
			tmpErrorCode = Arm40ErrorCodes.ARM40_Arm40IdentityProperties_identity_name_array_is_null;
		}
		else
		{
			conditionResult = (index < propIdentityNames.Length && !(index < 0));
			
			if (conditionResult == false)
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
		
		bool conditionResult = IsSevereError();
		
		if (conditionResult == true)
		{
			ProcessSevereError(methodName);
			return null;
		}
		
		conditionResult = (propIdentityValues == null);
		
		if (conditionResult)
		{
			value = null;
			
			tmpErrorCode = Arm40ErrorCodes.ARM40_Arm40IdentityProperties_identity_value_array_is_null;
		}
		else
		{
			conditionResult = (index < propIdentityValues.Length && !(index < 0));
			
			if (conditionResult == false)
			{
				value = null;
				
				tmpErrorCode = Arm40ErrorCodes.ARM40_Arm40IdentityProperties_identity_value_index_out_of_bound;
			}
			else
			{
				// check the data length issue.
				conditionResult = (propIdentityValues[index].Length > 256);
				
				if (conditionResult == true)
				{
					value = propIdentityValues[index].Substring(0, 250);
					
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
		
		bool conditionResult = IsSevereError();
		
		if (conditionResult == true)
		{
			ProcessSevereError(methodName);
			return null;
		}
		
		conditionResult = (propContextNames == null);
		
		if (conditionResult)
		{
			name = null;
			
			tmpErrorCode = Arm40ErrorCodes.ARM40_Arm40IdentityProperties_context_name_array_is_null;
		}
		else
		{
			conditionResult = (index < propContextNames.Length && !(index < 0));
			
			if (conditionResult == false)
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
