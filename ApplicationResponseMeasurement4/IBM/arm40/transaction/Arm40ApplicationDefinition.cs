/*
 * Holds an application definition (name, identity properties, ID and string encoding) and
 * registers it with the native layer, which writes an internal ID into applicationID. The
 * constructor rejects identity properties that are already in severe error, and then marks this
 * object severe as well. Otherwise it stores the fields and, when callNative is true, registers at
 * once; the registration result becomes the error code. Each getter returns null after
 * ProcessSevereError when the object is in severe error. destroy hands applicationID to the native
 * destroy call, and the finalizer calls destroy only if it has not run yet.
 */
using System;
using IxvoVik.Arm40.Provisional.transaction;
namespace IBM.arm40.transaction
{
	
	// Implements the IArmApplicationDefinition interface.
	
	public class Arm40ApplicationDefinition:Arm40Common, IArmApplicationDefinition
	{
		/// <summary>
		/// Returns the live array that native registration filled, not a copy.
		/// </summary>
		virtual public byte[] InternalID
		{
			get
			{
				return applicationID;
			}
			
		}
		private System.String applicationName = null;
		private Arm40IdentityProperties applicationProperties = null;
		private Arm40ID armID = null;
		private byte[] applicationID;
		private int applicationEncoding;
		/// <summary>
		/// Filled only while callArmRegisterApplication runs and set back to null right after it.
		/// </summary>
		internal System.Object[] registerApplicationSubbuffers;
		/// <summary>
		/// Set after the native destroy call so the finalizer does not destroy a second time.
		/// </summary>
		private bool calledDestroy = false;
		
		private void  InitBlock()
		{
			// The ID buffer must exist with ID_SIZE bytes before registration writes into it, so
			// InitBlock runs first in the constructor.
			applicationID = new byte[Arm40Control.ID_SIZE];
		}
		public virtual System.String getName()
		{
			System.String methodName = "getName";
			
			ResetErrorCode();
			
			if (IsSevereError())
			{
				ProcessSevereError(methodName);
				return null;
			}
			
			return applicationName;
		}
		
		public virtual IArmIdentityProperties getIdentityProperties()
		{
			System.String methodName = "getIdentityProperties";
			
			ResetErrorCode();
			
			if (IsSevereError())
			{
				ProcessSevereError(methodName);
				return null;
			}
			
			return applicationProperties;
		}
		
		public virtual IArmID getID()
		{
			System.String methodName = "getID";
			
			ResetErrorCode();
			
			if (IsSevereError())
			{
				ProcessSevereError(methodName);
				return null;
			}
			
			return armID;
		}
		public Arm40ApplicationDefinition(int encoding, System.String name, IArmIdentityProperties identityProperties, IArmID id, bool callNative)
		{
			InitBlock();
			System.String methodName = "Arm40ApplicationDefinition";
			
			ResetErrorCode();
			
			int tmpErrorCode = 0;
			
			// The cast needs an Arm40IdentityProperties; any other implementation throws
			// InvalidCastException here.
			if (identityProperties != null && ((Arm40IdentityProperties) identityProperties).IsSevereError())
			{
				tmpErrorCode = Arm40ErrorCodes.ARM40_Arm40ApplicationDefinition_IdentityProperties_is_invalid;
				
				SetSevereError(tmpErrorCode);
				
				SetErrorCode(tmpErrorCode);
			}
			else
			{
				applicationName = name;
				
				applicationProperties = (Arm40IdentityProperties) identityProperties;
				
				armID = (Arm40ID) id;
				
				applicationEncoding = encoding;
				
				if (callNative)
				{
					tmpErrorCode = callArmRegisterApplication();
				}
				
		// Stays 0 when callNative is false, because no registration happened.
		SetErrorCode(tmpErrorCode);
	}
	}
	public virtual void  destroy()
	{
		System.String methodName = "destroy";
		
		ResetErrorCode();
		
		if (IsSevereError())
		{
			ProcessSevereError(methodName);
		}
		else
		{
			
			int tmpErrorCode = nativeMethod.armDestroyApplication(applicationID, 0, null);
			
			// Marked even when the native call returned a nonzero code.
			calledDestroy = true;
			
			SetErrorCodeInternal(methodName, tmpErrorCode);
		}
	}
		~Arm40ApplicationDefinition()
		{
			// If the object is in severe error, destroy takes the ProcessSevereError path and
			// calledDestroy stays false.
			if (!calledDestroy)
			{
				destroy();
			}
		}
	
	

	protected internal virtual void  initSubbuffers()
	{
		// The native register call reads slot 0 as the identity properties (possibly null) and
		// slot 1 as the boxed encoding.
		registerApplicationSubbuffers = new System.Object[2];
		registerApplicationSubbuffers[0] = applicationProperties;
		registerApplicationSubbuffers[1] = applicationEncoding;
	}
	// end of initsubbuffers
	
		     

	protected internal virtual int callArmRegisterApplication()
	{
		int tmpResultCode = 0;
		
		// With no ID, null is passed in place of the ID bytes.
		byte[] tmpApplicationId = (armID == null)?null:armID.BytesInternal;
		
		initSubbuffers();
		
		tmpResultCode = nativeMethod.armRegisterApplication(applicationName, tmpApplicationId, 0, registerApplicationSubbuffers, applicationID);
		
		registerApplicationSubbuffers = null;
		return tmpResultCode;
	} // end of callArmRegisterApplication
	} // end of Arm40ApplicationDefinition
}
