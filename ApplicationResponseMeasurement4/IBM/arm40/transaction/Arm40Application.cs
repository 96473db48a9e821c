/*
 * Represents a started application instance. The constructor checks the definition and keeps a
 * copy of the context values. When callNative is true, it starts the instance through the native
 * layer and stores the returned handle. A subclass can pass false, set its own fields and call
 * callArmStartApplication itself, so that the overridable initSubbuffers sees those fields. end
 * stops the instance by its handle, and every getter returns null once the object is in a severe
 * error state.
 */
using System;
using IxvoVik.Arm40.Provisional.transaction;
namespace IBM.arm40.transaction
{
	
	// Implements the IArmApplication interface.
	
	public class Arm40Application:Arm40Common, IArmApplication
	{
		/// <summary>
		/// The handle is 0 until callArmStartApplication has run; the native start writes it
		/// through a ref argument.
		/// </summary>
		virtual public long InternalHandle
		{
			get
			{
				return applicationHandle;
			}
			
		}
		private Arm40ApplicationDefinition applicationDefinition = null;
		private System.String applicationGroup = null;
		private System.String applicationInstance = null;
		private System.String[] applicationContextValues = null;
		private long applicationHandle = 0;
		/// <summary>
		/// Lives only while callArmStartApplication runs: slot 0 holds the context values, slot 1
		/// is left for a subclass, and the array is reset to null afterwards.
		/// </summary>
		protected internal System.Object[] startApplicationSubbuffers;
		
		public Arm40Application(IArmApplicationDefinition definition, System.String group, System.String instance, System.String[] contextValues, bool callNative)
		{
			System.String methodName = "Arm40Application";
			
			ResetErrorCode();
			
			int tmpErrorCode = 0;
			
			// A null or severely failed definition marks this object as severely failed, so later
			// calls return early without reaching the agent.
			if (definition == null)
			{
				tmpErrorCode = Arm40ErrorCodes.ARM40_Arm40Application_ApplicationDefinition_is_null;
				
				SetSevereError(tmpErrorCode);
			}
			else if (((Arm40ApplicationDefinition) definition).IsSevereError())
			{
				tmpErrorCode = Arm40ErrorCodes.ARM40_Arm40Application_ApplicationDefinition_is_invalid;
				
				SetSevereError(tmpErrorCode);
			}
			else
			{
				applicationDefinition = (Arm40ApplicationDefinition) definition;
				
				applicationGroup = group;
				
				applicationInstance = instance;
				
				if (contextValues != null)
				{
					// The values are copied so that later changes to the caller's array do not
					// reach this object.
					applicationContextValues = new System.String[contextValues.Length];
					Array.Copy(contextValues, 0, applicationContextValues, 0, contextValues.Length);
				}
				
				if (callNative)
				{
					tmpErrorCode = callArmStartApplication();
				}
			}
			
			// The error code ends as 0, as the definition error or as the native start result.
			SetErrorCode(tmpErrorCode);
		}
		
		public virtual int end()
		{
			System.String methodName = "end";
			
			ResetErrorCode();
			
			if (IsSevereError())
			{
				return ProcessSevereError(methodName);
			}
			
			// Stops by handle with flags 0 and no buffer; the result becomes this object's error
			// code.
			int tmpErrorCode = nativeMethod.armStopApplication(applicationHandle, 0, null);
			
			SetErrorCodeInternal(methodName, tmpErrorCode);
			
			return GetErrorCode();
		}
		
		public virtual System.String getContextValue(int index)
		{
			System.String methodName = "getContextValue";
			
			ResetErrorCode();
			
			if (IsSevereError())
			{
				ProcessSevereError(methodName);
				return null;
			}
			
			System.String value = null;
			
			int tmpErrorCode = 0;
			
			if (applicationContextValues == null)
			{
				tmpErrorCode = Arm40ErrorCodes.ARM40_Arm40Application_context_value_array_is_null;
			}
			else if (index < 0 || index >= applicationContextValues.Length)
			{
				tmpErrorCode = Arm40ErrorCodes.ARM40_Arm40Application_context_value_index_out_of_bound;
			}
			else
			{
				value = applicationContextValues[index];
			}
			
			SetErrorCodeInternal(methodName, tmpErrorCode);
			
			return value;
		}
		
		public virtual IArmApplicationDefinition getDefinition()
		{
			System.String methodName = "getDefinition";
			
			ResetErrorCode();
			
			if (IsSevereError())
			{
				ProcessSevereError(methodName);
				return null;
			}
			
			return applicationDefinition;
		}
		
		public virtual System.String getGroup()
		{
			System.String methodName = "getGroup";
			
			ResetErrorCode();
			
			if (IsSevereError())
			{
				ProcessSevereError(methodName);
				return null;
			}
			
			return applicationGroup;
		}
		
		public virtual System.String getInstance()
		{
			System.String methodName = "getInstance";
			
			ResetErrorCode();
			
			if (IsSevereError())
			{
				ProcessSevereError(methodName);
				return null;
			}
			
			return applicationInstance;
		}
		
		protected internal virtual void  initSubbuffers()
		{
			// Slot 1 stays null here; the remote subclass fills it with the system address,
			// matching the positions that convertAppContextSubbuffer reads.
			startApplicationSubbuffers = new System.Object[2];
			startApplicationSubbuffers[0] = applicationContextValues;
		}
		
		protected internal virtual int callArmStartApplication()
		{
			// initSubbuffers must run first because it builds the array the native call reads;
			// being virtual, it lets a subclass add entries.
			initSubbuffers();
			
			int tmpResultCode = nativeMethod.armStartApplication(applicationDefinition.InternalID, applicationGroup, applicationInstance, 0, startApplicationSubbuffers, ref applicationHandle);
			
			// The sub-buffer array is cleared after the call and is not kept with the object.
			startApplicationSubbuffers = null;
			return tmpResultCode;
		}
	}
}
