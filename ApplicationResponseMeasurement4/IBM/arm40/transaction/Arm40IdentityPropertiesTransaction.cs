/*
 * Extends identity properties with a URI string and its native encoding. getURIValue returns null
 * after ProcessSevereError when the object is in severe error.
 */
using System;
using IxvoVik.Arm40.Provisional.transaction;
namespace IBM.arm40.transaction
{
	
	// Implements the IArmIdentityPropertiesTransaction interface.
	
	public class Arm40IdentityPropertiesTransaction:Arm40IdentityProperties, IArmIdentityPropertiesTransaction
	{
		private System.String uri = null;
		private byte[] uriNative = null;
		
		virtual public byte[] URINative
		{
			get
			{
				return uriNative;
			}
			
		}
		public Arm40IdentityPropertiesTransaction(System.String[] identityNames, System.String[] identityValues, System.String[] contextNames, System.String uriValue):base(identityNames, identityValues, contextNames)
		{
			// When the base constructor rejected the arrays, the URI is not stored, so uri and
			// uriNative stay null.
			if (IsSevereError())
				return ;
			
			uri = uriValue;
			
			// The native form is made once here and exposed through URINative.
			uriNative = Arm40Control.convertToNative(uri);
		} // end of constructor
		
	
	public virtual System.String getURIValue()
	{
		System.String methodName = "getURIValue";
		
		ResetErrorCode();
		
		if (IsSevereError() == true)
		{
			ProcessSevereError(methodName);
			return null;
		}
		
		return uri;
	}
}
}
