/*
 * Starts an application instance that runs on another system. The base constructor runs with
 * callNative false. Then, unless the base flagged a severe error, the address is stored and the
 * instance is started, so the initSubbuffers override can put the address into slot 1 of the start
 * sub-buffers. getSystemAddress returns null once the object has a severe error.
 */
using System;
using IxvoVik.Arm40.Provisional.transaction;
using IxvoVik.Arm40.Provisional.tranreport;
using IBM.arm40.transaction;
namespace IBM.arm40.tranreport
{
	
	// Implements the IArmApplicationRemote interface: an application instance
	// running on another system, whose transactions are reported from here.
	
	public class Arm40ApplicationRemote:Arm40Application, IArmApplicationRemote
	{
		private Arm40SystemAddress systemAddress;
		
		public Arm40ApplicationRemote(IArmApplicationDefinition definition, System.String group, System.String instance, System.String[] contextValues, IArmSystemAddress address):base(definition, group, instance, contextValues, false)
		{
			if (IsSevereError())
				return ;
			
			systemAddress = (Arm40SystemAddress) address;
			
			SetErrorCode(callArmStartApplication());
		}
		
		public virtual IArmSystemAddress getSystemAddress()
		{
			System.String methodName = "getSystemAddress";
			
			ResetErrorCode();
			
			if (IsSevereError())
			{
				ProcessSevereError(methodName);
				return null;
			}
			
			return systemAddress;
		}
		
		protected internal override void  initSubbuffers()
		{
			base.initSubbuffers();
			startApplicationSubbuffers[1] = systemAddress;
		}
	}
}
