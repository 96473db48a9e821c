namespace IBM.arm40
{
	using System;
	using IxvoVik.Arm40.Provisional.transaction;

	/// <summary> Class that implements the functionality provided in the Provisional
	/// package ArmInterface. The classes all inherit from this class, so a number of
	/// behaviors need to be implemented and available to them. This class thus provides the default behavior
	/// for the classes.
	/// </summary>
	
	public class Arm40Common:IArmInterface
	{
		/// <summary>
		/// Shared by every instance and assigned once by the static constructor. All native calls
		/// made through this class go through this one object.
		/// </summary>
		public static Arm40NativeInterface nativeMethod;
		
		/// <summary> Returns the error code associated with each specific method call.
		/// Default is zero. Extenders can also invoke SetErrorCodeInternal() to write
		/// to registered IArmErrorCallbacks.
		/// 
		/// </summary>
		/// <returns> error code
		/// </returns>
		/// <seealso cref="com.ixvovik.arm40.implementation.Arm40Common#SetErrorCode
		/// ">
		/// </seealso>
		virtual public int GetErrorCode()
		{
			// Returns the last code stored by SetErrorCode or SetErrorCodeInternal. It is zero
			// after construction and after ResetErrorCode.
			return errorCode;
		}
		/// <summary> Set the error code associated with this Arm40Common object. This is
		/// provided for inter-object communications, and does not invoke any of the
		/// IArmErrorCallbacks. Extenders should consider both Arm40Common.SetErrorCode()
		/// and Arm40Common.SetErrorCodeInternal() which does invoke any registered
		/// callbacks.
		/// 
		/// </summary>
		/// <seealso cref=
		/// "com.ixvovik.arm40.implementation.Arm40Common#SetErrorCodeInternal">
		/// </seealso>
		virtual public int SetErrorCode(int errorCode)
		{
			// Stores the code without consulting the callback, even when the code is non-zero. The
			// return value is always 0.
			this.errorCode = errorCode;
			return (0);
		}
		/// <summary> Set the error code associated with when invoking a specific method.
		/// Extenders should export both Arm40Common.SetErrorCode() and
		/// Arm40Common.SetErrorCodeInternal(). The latter will write to the
		/// IArmErrorCallback that has been registered.
		/// 
		/// </summary>
		/// <param name="methodName">
		/// - name of the method that encountered the error
		/// </param>
		/// <param name="errorCode">
		/// - error code encountered
		/// </param>
		/// <seealso cref="com.ixvovik.arm40.implementation.Arm40Common#SetErrorCode
		/// ">
		/// </seealso>
		/// <seealso cref="ArmErrorCallback">
		/// </seealso>
		/// <seealso cref=
		/// "com.ixvovik.arm40.implementation.Arm40Common#SetErrorCodeInternal">
		/// </seealso>
		virtual protected internal int SetErrorCodeInternal(System.String methodName, int errorCode)
		{
			// The code is stored first, whether or not a callback is registered, so GetErrorCode
			// reflects it either way.
			this.errorCode = errorCode;
			// Builds the callback's class name from the runtime type. For
			// "IBM.arm40.Arm40Transaction", split points at the last dot and pack is "IBM.arm40.".
			// className is "Arm40Transaction", and the result is "IBM.arm40.ArmTransaction".
			System.String fullClassName = GetType().FullName;
			// With no dot in the name, split is -1, pack becomes empty and className is the whole
			// name.
			int split = fullClassName.LastIndexOf(".");
			System.String pack = fullClassName.Substring(0, (split) + 1);
			System.String className = fullClassName.Substring(split + 1);
			// Substring(5) drops the first five characters, "Arm40" in the example. A simple class
			// name shorter than five characters makes Substring throw ArgumentOutOfRangeException.
			System.String callbackClassName = pack + "Arm" + className.Substring(5);
			// Only a non-zero code reaches the callback, and only when one is registered. Zero,
			// and the positive severe codes, are judged by isSuccessful alone.
			if (!Arm40ErrorCodes.isSuccessful(errorCode) && errorCallback != null)
				errorCallback.errorCodeSet(this, callbackClassName, methodName);
			// Always returns 0, whatever code was stored.
			return 0;
		}
		/// <summary> Resets the error code (errorCode) to zero. Many of the methods defined in
		/// each of the interfaces rely on reporting errors to the caller should the
		/// method fail. Previous error codes are over-written upon each call. This
		/// method can be used by the user at any time to reset the error code to
		/// zero.
		/// 
		/// </summary>
		/// <seealso cref="com.ixvovik.arm40.implementation.Arm40Common#SetErrorCode
		/// ">
		/// 
		/// </seealso>
		virtual public void  ResetErrorCode()
		{
			errorCode = 0;
		}
		/// <summary> Retrieves more detailed information about the specified error code. </summary>
		/// <param name="errorCode">
		/// - the error code to convert into an error message
		/// </param>
		/// <returns> details describing the error code
		/// 
		/// </returns>
		/// <seealso cref="com.ixvovik.arm40.implementation.Arm40Common#SetErrorCode
		/// ">
		/// </seealso>
		virtual public System.String GetErrorMessage(int errorCode)
		{
			// getErrorMessage writes its result into element 0, so a one-element array is enough.
			System.String[] temp = new System.String[1];
			Arm40ErrorCodes.getErrorMessage(errorCode, temp);
			return temp[0];
		}
		/// <summary> This method is used to register a specific IArmErrorCallback instance.
		/// Only one callback is kept; registering a new one replaces the previous one.
		/// 
		/// </summary>
		/// <param name="callback">
		/// - instance that implements interface ArmErrorCallback
		/// </param>
		/// <returns> always <b>true</b>.
		/// 
		/// </returns>
		/// <seealso cref="com.ixvovik.arm40.transaction.ArmApplicationFactory#SetErrorCallback
		/// ">
		/// </seealso>
		/// <seealso cref="com.ixvovik.arm40.transaction.ArmApplicationDefinitionFactory#SetErrorCallback
		/// ">
		/// </seealso>
		/// <seealso cref="com.ixvovik.arm40.transaction.ArmTransactionWithBasicDefinitionFactory#SetErrorCallback
		/// ">
		/// </seealso>
		/// <seealso cref="com.ixvovik.arm40.transaction.ArmTransactionWithIDPropertiesDefinitionFactory#SetErrorCallback
		/// ">
		/// </seealso>
		/// <seealso cref="com.ixvovik.arm40.transaction.ArmTransactionWithLocationIDPropertiesDefinitionFactory#SetErrorCallback
		/// ">
		/// </seealso>
		/// <seealso cref="com.ixvovik.arm40.transaction.ArmTransactionWithCorrelatorIDDefinitionFactory#SetErrorCallback
		/// ">
		/// </seealso>
		/// <seealso cref="com.ixvovik.arm40.transaction.ArmTransactionWithApplicationIDDefinitionFactory#SetErrorCallback
		/// ">
		/// </seealso>
		/// <seealso cref="com.ixvovik.arm40.transaction.ArmTransactionWithMetricsDefinitionFactory#SetErrorCallback
		/// ">
		/// </seealso>
		/// <seealso cref="com.ixvovik.arm40.transaction.ArmTransactionWithBasicDefinition#SetErrorCallback
		/// ">
		/// </seealso>
		/// <seealso cref="com.ixvovik.arm40.transaction.ArmTransactionWithIdentityPropertyDefinition#SetErrorCallback
		/// ">
		/// </seealso>
		/// <seealso cref="com.ixvovik.arm40.transaction.ArmTransactionWithIdentityPropertiesDefinition#SetErrorCallback
		/// ">
		/// </seealso>
		/// <seealso cref="com.ixvovik.arm40.transaction.ArmTransactionWithMetricsDefinition#SetErrorCallback
		/// ">
		/// </seealso>
		/// <seealso cref="com.ixvovik.arm40.transaction.ArmTranRef#SetErrorCallback
		/// ">
		/// </seealso>
		/// <seealso cref="com.ixvovik.arm40.transaction.ArmTransactionWithBasicImpl#SetErrorCallback
		/// ">
		/// </seealso>
		/// <seealso cref="com.ixvovik.arm40.transaction.ArmTransactionWithIDPropertiesImpl#SetErrorCallback
		/// ">
		/// </seealso>
		/// <seealso cref="com.ixvovik.arm40.transaction.ArmTransactionWithLocationIDPropertiesImpl#SetErrorCallback
		/// ">
		/// </seealso>
		/// <seealso cref="com.ixvovik.arm40.transaction.ArmTransactionWithCorrelatorIDImpl#SetErrorCallback
		/// ">
		/// </seealso>
		/// <seealso cref="com.ixvovik.arm40.transaction.ArmTransactionWithApplicationIDImpl#SetErrorCallback
		/// ">
		/// 
		/// </seealso>
		virtual public bool SetErrorCallbackInternal(IArmErrorCallback callback)
		{
			// A null callback is accepted and turns callback reporting off for this instance.
			errorCallback = callback;
			return true;
		}
		/// <summary>
		/// Hands this object's current callback to obj. The reference is copied at call time, so
		/// registering a different callback here later does not reach obj.
		/// </summary>
		protected internal void  AddCallbackableObject(Arm40Common obj)
		{
			obj.SetErrorCallbackInternal(errorCallback);
		}
		
		/// <summary> Marks this instance as severely broken and stores the error code
		/// that is reported whenever the instance is used afterwards.
		/// </summary>
		/// <param name="errorCode">
		/// - error code of the severe error
		/// </param>
		protected internal void  SetSevereError(int errorCode)
		{
			// No method in this class clears the flag, so once set it stays set for the life of
			// the instance.
			severeError = true;
			severeErrorCode = errorCode;
		}
		
		/// <summary> Returns true if severeError is true. severeError is set to true when
		/// severely bad things happen to this instance. It basically makes the
		/// instance useless until the problem is fixed. This is used internally
		/// within the code at the various points where certain actions must be
		/// taken (or avoided). The errorCode for these serious errors is positive
		/// instead of negative (as are all of the other error codes).
		/// 
		/// </summary>
		/// <seealso cref="com.ixvovik.arm40.implementation.Arm40Common#SetSevereError
		/// ">
		/// </seealso>
		public bool IsSevereError()
		{
			return (severeError);
		}
		
		
		/// <summary> Process the severe error that makes this instance useless. This is used
		/// internally within the code at the various points where certain actions
		/// must be taken (or avoided). The errorCode for these serious errors is
		/// positive instead of negative (as are all of the other error codes).
		/// 
		/// </summary>
		/// <seealso cref="com.ixvovik.arm40.implementation.Arm40Common#SetSevereError
		/// ">
		/// 
		/// </seealso>
		protected internal int ProcessSevereError(System.String method)
		{
			//	    This just puts the stored severeErrorCode into errorCode...
			SetErrorCodeInternal(method, severeErrorCode);
			// The stored code also goes through SetErrorCodeInternal, so the callback fires for
			// it. If SetSevereError was never called, the code is 0 and no callback fires.
			return severeErrorCode;
		}
		
		
		private void  InitBlock()
		{
			// Explicit resets, even though int fields already default to zero.
			errorCode = 0;
			severeErrorCode = 0;
		}
		
		/// <summary> Default constructor used in derived classes. It initializes the
		/// errorCode and severeErrorCode to be zero.
		/// 
		/// </summary>
		/// <seealso cref="com.ixvovik.arm40.implementation.Arm40Common#errorCode">
		/// 
		/// </seealso>
		public Arm40Common()
		{
			InitBlock();
		}
		
		/// <summary>
		/// Runs once per process before the first use of the class. If the loader throws, the
		/// exception surfaces as a TypeInitializationException on that first use.
		/// </summary>
		static Arm40Common()
		{
			nativeMethod = Arm40NativeLibraryLoader.Implementation;
		}
		
		/// <summary> Store the error code in an instance variable.</summary>
		private int errorCode;
		
		/// <summary> Store the error code in an instance variable that is
		/// used to properly propogate severe errors.
		/// </summary>
		private int severeErrorCode;
		
		/// <summary> Points to a callback method that will be invoked whenever
		/// an error occurs.
		/// </summary>
		private IArmErrorCallback errorCallback = null;
		
		/// <summary> Keeps track of whether this instance is severly broken. Once set
		/// to true, it stays at true and the instance is useless.
		/// </summary>
		private bool severeError = false;
	}
}
