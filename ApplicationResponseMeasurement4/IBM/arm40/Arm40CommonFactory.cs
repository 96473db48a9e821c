namespace IBM.arm40
{
	using System;
	using IxvoVik.Arm40.Provisional.transaction;
	
	/// <version>  1.0
	/// </version>
	/// <seealso cref="">IxvoVik Myriad</seealso>
	public class Arm40CommonFactory:Arm40Common
	{
		
		/// <summary> This method is used to register a specific IArmErrorCallback instance.
		/// Only one callback is kept; registering a new one replaces the previous one.
		/// 
		/// </summary>
		/// <param name="errorCallback">
		/// - instance that implements an ArmErrorCallback
		/// </param>
		/// <seealso cref="ArmErrorCallback#errorCodeSet">
		/// </seealso>
		/// <seealso cref="ArmErrorCallback">
		/// 
		/// </seealso>
		public virtual bool SetErrorCallback(IArmErrorCallback errorCallback)
		{
			System.String method = "SetErrorCallback";
			// The error code is reset before the callback is replaced, and the method always
			// returns true, so the result says nothing about the registration.
			ResetErrorCode();
			SetErrorCallbackInternal(errorCallback);
			return true;
		}
	}
}
