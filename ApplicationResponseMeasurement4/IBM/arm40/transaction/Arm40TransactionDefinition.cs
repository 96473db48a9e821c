/*
 * Holds a transaction definition and, when asked, registers it with the native layer, which writes
 * the assigned identifier into transactionID. The constructor checks its inputs in order:
 * application definition null, then application definition in severe error, then identity
 * properties in severe error. It returns at the first failure and leaves the fields unset.
 * Registration builds the subbuffer array just before the native call and drops it afterwards, so
 * the array exists only during that call. Transactions read InternalID to name this definition in
 * their native calls.
 */
using System;

using IxvoVik.Arm40.Provisional.transaction;

using IBM.arm40;

using IBM.arm40.transaction;


namespace IBM.arm40.transaction

{


	public class Arm40TransactionDefinition : Arm40Common, IArmTransactionDefinition

	{


		/// <summary>
		/// Buffer of ID_SIZE bytes that the native registration fills; InternalID returns this same
		/// array. It is not filled when callNative is false.
		/// </summary>
		private byte[] transactionID = new byte[Arm40Control.ID_SIZE];

		private Arm40IdentityPropertiesTransaction identityPropertiesTransaction;

		private String transactionName;

		private Arm40ApplicationDefinition applicationDefinition;



		internal Arm40ID armID;



		protected internal Object[] registerTranSubbuffers;

		public virtual IArmApplicationDefinition getApplicationDefinition()

		{

			String functionName = "getApplicationDefinition";

			ResetErrorCode();

			if (IsSevereError())

			{

				ProcessSevereError(functionName);

				return null;

			}

			return this.applicationDefinition;

		}



		public virtual IArmID getID()

		{

			String functionName = "getID";

			ResetErrorCode();

			if (IsSevereError())

			{

				ProcessSevereError(functionName);

				return null;

			}



			return this.armID;

		}

		public virtual IArmIdentityPropertiesTransaction getIdentityProperties()

		{

			String functionName = "getIdentityProperties";

			ResetErrorCode();

			if (IsSevereError())

			{

				ProcessSevereError(functionName);

				return null;

			}

			return this.identityPropertiesTransaction;

		}

		public virtual String getName()

		{

			String functionName = "getName";

			ResetErrorCode();

			if (IsSevereError())

			{

				ProcessSevereError(functionName);

				return null;

			}



			return transactionName;

		}

		public virtual byte[] InternalID

		{

			get

			{

				return transactionID;

			}

		}

		/// <summary>
		/// A null id or null identity properties is allowed. A failed native registration is kept
		/// as the error code but not marked severe, so the getters keep working.
		/// </summary>
		public Arm40TransactionDefinition(IArmApplicationDefinition appDef, String name, IArmIdentityPropertiesTransaction identityProperties, IArmID id, bool callNative)

		{

			String functionName = "Arm40TransactionDefinition";

			ResetErrorCode();



			int rc = 0;



			if (appDef == null)

			{

				rc = Arm40ErrorCodes.ARM40_Arm40TransactionDefinition_ApplicationDefinition_is_null;

				SetSevereError(rc);

				SetErrorCode(rc);

				return;

			}

			else if (((Arm40ApplicationDefinition) appDef).IsSevereError())

			{

				rc = Arm40ErrorCodes.ARM40_Arm40TransactionDefinition_ApplicationDefinition_is_invalid;

				SetSevereError(rc);

				SetErrorCode(rc);

				return;

			}

			else if (identityProperties != null && ((Arm40IdentityProperties) identityProperties).IsSevereError())

			{

				rc = Arm40ErrorCodes.ARM40_Arm40TransactionDefinition_IdentityProperties_is_invalid;

				SetSevereError(rc);

				SetErrorCode(rc);

				return;

			}



			transactionName = name;

			applicationDefinition = (Arm40ApplicationDefinition) appDef;

			identityPropertiesTransaction = (Arm40IdentityPropertiesTransaction) identityProperties;

			armID = (Arm40ID) id;



			if (callNative)

			{

				rc = callArmRegisterTransaction();

			}



			SetErrorCode(rc);

		}

		protected internal virtual void initSubbuffers()

		{

			registerTranSubbuffers = new Object[2];

			registerTranSubbuffers[0] = identityPropertiesTransaction;

		}

		protected internal virtual int callArmRegisterTransaction()

		{

			int functionRC = 0;



			// No identifier is sent when none was given.
			byte[] idBytes = armID == null ? null : armID.BytesInternal;



			initSubbuffers();



			functionRC = IBM.arm40.Arm40Common.nativeMethod.armRegisterTransaction(applicationDefinition.InternalID, transactionName, idBytes, 0, registerTranSubbuffers, transactionID);



			// zeroize register sub-buffers

			registerTranSubbuffers = null;

			return functionRC;

		}

	}

}
