/*
 * Wraps one native measured transaction. Most public methods first clear the error code and return
 * early through ProcessSevereError if construction failed; otherwise they call the native layer
 * through Arm40Common.nativeMethod or read cached state. Optional data for the native calls
 * travels in positional object arrays (subbuffers). initSubbuffers builds them once, and the
 * setters and the update hooks refresh them just before start, stop and update. A transaction must
 * be started before stop or update. start records the handle that later native calls need, and
 * stop or reset makes the object inactive so it can be started again.
 */
using System;

using IxvoVik.Arm40.Provisional.transaction;

using IBM.arm40.transaction;


namespace IBM.arm40

{


	public class Arm40Transaction : IBM.arm40.Arm40Common, IArmTransaction

	{


		/// <summary>
		/// Context strings set by the caller, one slot per context name of the definition's
		/// identity properties; null when there are no context names. The array itself sits in
		/// startSubbuffers[0], so later writes to its elements reach the next start without storing
		/// it again.
		/// </summary>
		protected String[] transactionContextValues;

		/// <summary>
		/// A string, so each change must be stored into the start subbuffer again (see
		/// updateTranContextURISubbuffer).
		/// </summary>
		private String transactionContextURI;

		private long transactionHandle;

		/// <summary>
		/// True from a successful native start until the next stop or reset; start, stop and update
		/// check it.
		/// </summary>
		private bool transactionActive = false;

		/// <summary>
		/// Buffer of the maximum correlator length that the native start fills with this
		/// transaction's correlator; it is reused by every start rather than allocated again.
		/// </summary>
		private byte[] reusableCurrentCorrelatorByteArray = new byte[ArmConstants.CORR_MAX_LENGTH];

		/// <summary>
		/// Points at the reusable buffer while the transaction is started, null otherwise;
		/// getCorrelator returns InvalidCorrelator when it is null.
		/// </summary>
		private byte[] currentCorrelatorByteArray = null;

		/// <summary>
		/// Parent bytes passed to the last successful byte-array start, used with the offset below;
		/// cleared when the transaction stops.
		/// </summary>
		private byte[] parentCorrelatorByteArray = null;

		private int parentCorrelatorByteArrayOffset = 0;

		/// <summary>
		/// Parent given as a correlator object; when it is set, getParentCorrelator returns it
		/// ahead of the byte array.
		/// </summary>
		protected internal Arm40Correlator parentCorrelator = null;

		/// <summary>
		/// Arrival time from setArrivalTime, sent in the start subbuffer; set back to zero by each
		/// start and reset, so it applies to one start only.
		/// </summary>
		private long arrivalTime = 0L;

		/// <summary>
		/// Status from the last stop or report; STATUS_INVALID before any start and STATUS_UNKNOWN
		/// after a start that has not yet been stopped.
		/// </summary>
		protected internal int transactionStoppingStatus = ArmConstants.STATUS_INVALID;

		protected internal bool transactionTraceState = false;

		/// <summary>
		/// Native byte forms of the context values, kept parallel to transactionContextValues by
		/// setContextValue.
		/// </summary>
		protected internal byte[][] transactionContextValuesNative;

		/// <summary>
		/// Positional start data: 0 context values, 1 context URI, 2 arrival time, 3 user, 4 metric
		/// group (filled only by the metrics subclass). Null until initSubbuffers runs.
		/// </summary>
		protected internal Object[] startSubbuffers;

		/// <summary>
		/// Stop data; slot 0 holds the native diagnostic text only while stop(status,
		/// diagnosticDetail) runs.
		/// </summary>
		protected internal Object[] stopSubbuffers;

		protected internal Object[] updateSubbuffers;

		protected internal long[] arrivalTimeSubbuffer;

		protected internal Object[] armUserSubbuffer;

		protected internal Object[] diagDetailSubbuffer;

		protected internal Object[] contextSubbuffer;

		/// <summary>
		/// Handle returned by the native start; reset, stop and update pass it back to name this
		/// transaction.
		/// </summary>
		private long startHandle;

		protected internal Arm40Application application;

		/// <summary>
		/// True only when the definition declares context names; without them the context setters
		/// return an error instead of storing the value.
		/// </summary>
		private bool createContextSubbuffer = false;

		protected internal Arm40TransactionDefinition transactionDefinition;

		protected internal Arm40User armUser;


		public virtual IArmApplication getApplication()

		{

			String functionName = "getApplication";

			ResetErrorCode();

			if (IsSevereError())

			{

				ProcessSevereError(functionName);

			}

			return this.application;

		}

		/// <summary>
		/// While the transaction is started, builds a new correlator over the reusable buffer on
		/// each call. After a failed start, a stop or a reset, and on a severe error, it returns
		/// InvalidCorrelator.
		/// </summary>
		public virtual IArmCorrelator getCorrelator()

		{

			String functionName = "getCorrelator";

			ResetErrorCode();

			if (IsSevereError())

			{

				ProcessSevereError(functionName);

				return Arm40Correlator.InvalidCorrelator;

			}

			Arm40Correlator corr;



			if (currentCorrelatorByteArray == null)

			{

				corr = Arm40Correlator.InvalidCorrelator;

			}

			else

			{

				corr = new Arm40Correlator(currentCorrelatorByteArray, 0);

			}

			return corr;

		}

		/// <summary>
		/// While the transaction is active its final status is not known yet, so STATUS_INVALID is
		/// returned. Otherwise it returns the stored status: after start then stop(s) it is s, and
		/// after start then reset it is STATUS_UNKNOWN, because reset leaves the value that start
		/// set.
		/// </summary>
		public virtual int getStatus()

		{

			String functionName = "getStatus";

			ResetErrorCode();

			if (IsSevereError())

			{

				ProcessSevereError(functionName);

				return ArmConstants.STATUS_UNKNOWN;

			}



			if (TransactionActive)

			{

				return ArmConstants.STATUS_INVALID;

			}

			else

			{

				return transactionStoppingStatus;

			}

		}

		public virtual IArmTransactionDefinition getDefinition()

		{

			String functionName = "getDefinition";

			ResetErrorCode();

			if (IsSevereError())

			{

				ProcessSevereError(functionName);

				return null;

			}

			return this.transactionDefinition;

		}

		protected internal virtual bool TransactionActive

		{

			get

			{

				return transactionActive;

			}

		}

		/// <summary>
		/// Checks the application and the definition, then sizes the context arrays from the
		/// definition's context names; for example, three names give arrays with indices 0 to 2. A
		/// definition of another type becomes null through the as-cast and is recorded as a severe
		/// error. Subclasses pass initSubbuffer false and call initSubbuffers themselves once their
		/// own fields are set, because the virtual override would otherwise run before those fields
		/// exist.
		/// </summary>
		public Arm40Transaction(IArmApplication app, IArmTransactionDefinition definition, bool initSubbuffer)

		{



			String functionName = "Arm40Transaction";

			ResetErrorCode();



			application = (Arm40Application) app;

			transactionDefinition = definition as Arm40TransactionDefinition;



			int errorCode = 0;



			if (application == null)

			{

				errorCode = Arm40ErrorCodes.ARM40_Arm40Transaction_Application_is_null;

				SetSevereError(errorCode);

				SetErrorCode(errorCode);

			}

			else if (transactionDefinition == null)

			{

				errorCode = Arm40ErrorCodes.ARM40_Arm40Transaction_TransactionDefinition_is_null;

				SetSevereError(errorCode);

				SetErrorCode(errorCode);

			}

			else

			{



				Arm40IdentityPropertiesTransaction identityPropertiesTransaction = transactionDefinition.getIdentityProperties() as Arm40IdentityPropertiesTransaction;



				if (identityPropertiesTransaction == null)

				{

					createContextSubbuffer = false;

					this.transactionContextValues = null;



				}

				else if (identityPropertiesTransaction.ContextNames == null)

				{

					createContextSubbuffer = false;

					this.transactionContextValues = null;

					this.transactionContextValuesNative = null;



				}

				else

				{

					createContextSubbuffer = true;

					this.transactionContextValues = new String[identityPropertiesTransaction.ContextNames.Length];

					this.transactionContextValuesNative = new byte[identityPropertiesTransaction.ContextNames.Length][];

				}





				if (initSubbuffer)

				{

					initSubbuffers();

				}

				SetErrorCode(errorCode);



			}



		}

		public virtual int bindThread()

		{

			String functionName = "bindThread";

			ResetErrorCode();



			if (IsSevereError())

			{

				return ProcessSevereError(functionName);

			}

			return 0;

		}



		/// <summary>
		/// Makes no native call; once the severe-error check passes it returns -1 as the block
		/// handle.
		/// </summary>
		public virtual long blocked()

		{

			String functionName = "blocked";

			ResetErrorCode();



			if (IsSevereError())

			{

				return ProcessSevereError(functionName);

			}

			return -1;

		}



		public virtual String getContextURIValue()

		{

			String functionName = "getContextURIValue";

			ResetErrorCode();



			if (IsSevereError())

			{

				ProcessSevereError(functionName);

				return null;

			}

			return this.transactionContextURI;

		}

		/// <summary>
		/// Returns null both for a definition without context names and for an index out of range,
		/// and records a separate error code for each case.
		/// </summary>
		public virtual String getContextValue(int index)

		{

			String functionName = "getContextValue";

			ResetErrorCode();



			if (IsSevereError())

			{

				ProcessSevereError(functionName);

				return null;

			}



			String value;



			if (this.transactionContextValues == null)

			{

				value = null;

				SetErrorCodeInternal(functionName, Arm40ErrorCodes.ARM40_Arm40Transaction_context_values_array_is_null);

			}

			else if (index < 0 || index >= this.transactionContextValues.Length)

			{

				value = null;

				SetErrorCodeInternal(functionName, Arm40ErrorCodes.ARM40_Arm40Transaction_context_value_index_out_of_bound);

			}

			else

			{

				value = this.transactionContextValues[index];

			}



			return value;

		}

		/// <summary>
		/// Returns null, not InvalidCorrelator, when no parent was given. The object form is chosen
		/// ahead of the byte form, and the byte form is wrapped in a new correlator at the stored
		/// offset.
		/// </summary>
		public virtual IArmCorrelator getParentCorrelator()

		{



			String functionName = "getParentCorrelator";

			ResetErrorCode();



			if (IsSevereError())

			{

				ProcessSevereError(functionName);

				return Arm40Correlator.InvalidCorrelator;

			}



			Arm40Correlator corr;



			if ((parentCorrelator == null) && (parentCorrelatorByteArray == null))

			{

				corr = null;

			}

			else if (parentCorrelator != null)

			{

				corr = parentCorrelator;

			}

			else

			{

				corr = new Arm40Correlator(parentCorrelatorByteArray, parentCorrelatorByteArrayOffset);

			}

			return corr;

		}

		public virtual IArmUser getUser()

		{

			String functionName = "getUser";

			ResetErrorCode();



			if (IsSevereError())

			{

				ProcessSevereError(functionName);

				return null;

			}



			return this.armUser;

		}

		public virtual bool isTraceRequested()

		{

			String functionName = "isTraceRequested";

			ResetErrorCode();



			if (IsSevereError())

			{

				ProcessSevereError(functionName);

				return false;

			}

			return this.transactionTraceState;

		}

		/// <summary>
		/// Discards the native transaction for the current handle and marks the object inactive
		/// whatever the native result is; the parent fields and the stopping status are left
		/// unchanged.
		/// </summary>
		public virtual int reset()

		{

			String functionName = "reset";

			ResetErrorCode();



			if (IsSevereError())

			{

				return ProcessSevereError(functionName);

			}



			int functionRC = IBM.arm40.Arm40Common.nativeMethod.armDiscardTransaction(startHandle, 0, null);

			transactionResetted();



			SetErrorCodeInternal(functionName, functionRC);

			return functionRC;

		}

		public virtual int setArrivalTime()

		{

			String functionName = "setArrivalTime";

			ResetErrorCode();



			if (IsSevereError())

			{

				return ProcessSevereError(functionName);

			}



			// The native call writes the time into this one-element array, and the field is
			// updated only when the call succeeds.
			long[] smArrTime = new long[1];

			int functionRC = IBM.arm40.Arm40Common.nativeMethod.armGetArrivalTime(smArrTime);

			if (functionRC == 0)
				this.arrivalTime = smArrTime[0];



			SetErrorCodeInternal(functionName, functionRC);

			return GetErrorCode();

		}

		public virtual int setContextURIValue(String value)

		{

			String functionName = "setContextURIValue";

			ResetErrorCode();



			if (IsSevereError())

			{

				return ProcessSevereError(functionName);

			}



			// With no context names declared there is no context subbuffer, so the URI is rejected
			// instead of stored.
			if (!createContextSubbuffer)

			{

				SetErrorCodeInternal(functionName, Arm40ErrorCodes.ARM40_Arm40Transaction_tran_context_subbuffer_will_not_be_created);

				return GetErrorCode();

			}

			transactionContextURI = value;



			this.updateTranContextURISubbuffer();



			return GetErrorCode();

		}

		public virtual int setContextValue(int index, String value)

		{

			String functionName = "setContextValue";

			ResetErrorCode();



			if (IsSevereError())

			{

				return ProcessSevereError(functionName);

			}



			if (!createContextSubbuffer)

			{

				SetErrorCodeInternal(functionName, Arm40ErrorCodes.ARM40_Arm40Transaction_tran_context_subbuffer_will_not_be_created);

				return GetErrorCode();

			}



			// createContextSubbuffer being true means both arrays exist, so only the index needs
			// checking.
			if (index < 0 || index >= this.transactionContextValues.Length)

			{

				SetErrorCodeInternal(functionName, Arm40ErrorCodes.ARM40_Arm40Transaction_context_value_index_out_of_bound);

			}

			else

			{

				this.transactionContextValues[index] = value;

				// Keeps the native byte form in step with the string, so the report paths that
				// send native bytes see the same value.
				this.transactionContextValuesNative[index] = IBM.arm40.Arm40Control.convertToNative(value);

			}



			return GetErrorCode();

		}



		public virtual int setTraceRequested(bool traceState)

		{

			String functionName = "setTraceRequested";

			ResetErrorCode();



			if (IsSevereError())

			{

				return ProcessSevereError(functionName);

			}



			this.transactionTraceState = traceState;

			return GetErrorCode();

		}



		public virtual int setUser(IArmUser user)

		{

			String functionName = "setUser";

			ResetErrorCode();



			if (IsSevereError())

			{

				return ProcessSevereError(functionName);

			}



			this.armUser = (Arm40User) user;

			updateUserSubbuffer();



			return GetErrorCode();

		}

		/// <summary>
		/// Shared by the public start overloads. It rejects a second start while active and points
		/// the current correlator at the reusable buffer for the native call to fill. It refreshes
		/// the arrival-time slot and, on success, marks the transaction active. On failure it
		/// clears the correlator reference so that getCorrelator reports InvalidCorrelator. Callers
		/// handle the parent fields, so those change only after a successful start.
		/// </summary>
		private int startInternal(byte[] parentCorr, int offset)

		{



			int functionRC;



			if (TransactionActive)

			{

				functionRC = Arm40ErrorCodes.ARM40_Arm40Transaction_transaction_is_active;

			}

			else

			{

				long appHandle = application.InternalHandle;

				byte[] tranID = transactionDefinition.InternalID;

				int flags = 0;



				if (this.transactionTraceState)

				{

					flags = flags | Arm40Control.FLAG_TRACE_REQUEST;

				}



				currentCorrelatorByteArray = reusableCurrentCorrelatorByteArray;



				updateStartSubbuffers();



				functionRC = IBM.arm40.Arm40Common.nativeMethod.armStartTransaction(appHandle, tranID, parentCorr, offset, flags, startSubbuffers, currentCorrelatorByteArray, ref this.startHandle);



				if (functionRC == 0)
					transactionStarted();
				else
					currentCorrelatorByteArray = null;

			}

			return functionRC;

		}

		public virtual int start()

		{

			String functionName = "start";

			ResetErrorCode();



			if (IsSevereError())

			{

				return ProcessSevereError(functionName);

			}

			// On success, any parent left by an earlier start that was reset is forgotten.
			int functionRC = startInternal(null, 0);



			if (functionRC == 0)

			{

				parentCorrelatorByteArrayOffset = 0;

				parentCorrelator = null;

				parentCorrelatorByteArray = null;

			}



			SetErrorCodeInternal(functionName, functionRC);

			return GetErrorCode();

		}

		public virtual int start(byte[] parentCorr)

		{

			String functionName = "start";

			ResetErrorCode();



			if (IsSevereError())

			{

				return ProcessSevereError(functionName);

			}



			int functionRC = startInternal(parentCorr, 0);



			if (functionRC == 0)

			{

				parentCorrelatorByteArrayOffset = 0;

				parentCorrelator = null;

				parentCorrelatorByteArray = parentCorr;

			}



			SetErrorCodeInternal(functionName, functionRC);

			return GetErrorCode();

		}

		public virtual int start(byte[] parentCorr, int offset)

		{

			String functionName = "start";

			ResetErrorCode();



			if (IsSevereError())

			{

				return ProcessSevereError(functionName);

			}



			int functionRC = startInternal(parentCorr, offset);



			if (functionRC == 0)

			{

				parentCorrelatorByteArrayOffset = offset;

				parentCorrelator = null;

				parentCorrelatorByteArray = parentCorr;

			}



			SetErrorCodeInternal(functionName, functionRC);

			return GetErrorCode();

		}

		public virtual int start(IArmCorrelator parentCorr)

		{

			String functionName = "start";

			ResetErrorCode();



			if (IsSevereError())

			{

				return ProcessSevereError(functionName);

			}



			// Delegates to the byte overload, which stores the bytes as the parent; the
			// assignments below replace that with the object form, so getParentCorrelator returns
			// the caller's correlator.
			int functionRC = start(((Arm40Correlator)parentCorr).BytesInternal);



			if (functionRC == 0)

			{

				parentCorrelatorByteArrayOffset = 0;

				parentCorrelator = (Arm40Correlator) parentCorr;

				parentCorrelatorByteArray = null;

			}



			SetErrorCodeInternal(functionName, functionRC);

			return GetErrorCode();

		}

		protected internal virtual int stopInternal(int status)

		{



			int functionRC = 0;



			updateStopSubbuffers();



			functionRC = IBM.arm40.Arm40Common.nativeMethod.armStopTransaction(startHandle, status, 0, stopSubbuffers);



			return (functionRC);

		}

		/// <summary>
		/// Calls the native stop with the start handle. It then marks the transaction inactive and
		/// clears its correlators whatever the native result is, so a new start is possible even
		/// after a failed native stop. Stopping an inactive transaction returns an error code
		/// without a native call.
		/// </summary>
		public virtual int stop(int status)

		{



			String functionName = "stop";

			ResetErrorCode();



			if (IsSevereError())

			{

				return ProcessSevereError(functionName);

			}



			int functionRC = 0;



			if (TransactionActive)

			{

				functionRC = stopInternal(status);

				transactionStopped();

				transactionStoppingStatus = status;

			}

			else

			{

				functionRC = Arm40ErrorCodes.ARM40_Arm40Transaction_transaction_is_inactive;

			}

			SetErrorCodeInternal(functionName, functionRC);

			return GetErrorCode();

		}

		public virtual int stop(int status, String diagnosticDetail)

		{

			String functionName = "stop";



			ResetErrorCode();



			if (IsSevereError())

			{

				return ProcessSevereError(functionName);

			}



			int functionRC = 0;



			if (TransactionActive)

			{

				// The diagnostic text sits in stop slot 0 only around the native call and is
				// cleared afterwards, so a later stop without text does not send it again.
				updateStopSubbuffersDiagText(diagnosticDetail);

				functionRC = stopInternal(status);

				resetStopSubbuffersDiagText();

				transactionStopped();

				transactionStoppingStatus = status;

			}

			else

			{

				functionRC = Arm40ErrorCodes.ARM40_Arm40Transaction_transaction_is_inactive;

			}

			SetErrorCodeInternal(functionName, functionRC);

			return GetErrorCode();

		}

		public virtual int unbindThread()

		{

			String functionName = "unbindThread";

			ResetErrorCode();



			if (IsSevereError())

			{

				return ProcessSevereError(functionName);

			}

			return 0;

		}



		public virtual int unblocked(long blockHandle)

		{

			String functionName = "unblocked";

			ResetErrorCode();



			if (IsSevereError())

			{

				return ProcessSevereError(functionName);

			}

			return 0;

		}



		/// <summary>
		/// Refreshes the update subbuffers and sends them for the active transaction; returns an
		/// inactive error otherwise.
		/// </summary>
		public virtual int update()

		{

			String functionName = "update";



			ResetErrorCode();



			if (IsSevereError())

			{

				return ProcessSevereError(functionName);

			}



			int functionRC = 0;



			if (TransactionActive)

			{

				updateUpdateSubbuffers();

				functionRC = IBM.arm40.Arm40Common.nativeMethod.armUpdateTransaction(startHandle, 0, updateSubbuffers);

			}

			else

			{

				functionRC = Arm40ErrorCodes.ARM40_Arm40Transaction_transaction_is_inactive;

			}

			SetErrorCodeInternal(functionName, functionRC);

			return GetErrorCode();

		}

		/// <summary>
		/// A transaction that is still active when the object is collected is discarded through
		/// reset.
		/// </summary>
		~Arm40Transaction()

		{

			if (TransactionActive)

			{

				reset();

			}

		}

		/// <summary>
		/// This start uses up the arrival time, and the stopping status stays STATUS_UNKNOWN until
		/// stop sets it.
		/// </summary>
		private void transactionStarted()

		{

			transactionActive = true;

			arrivalTime = 0;

			transactionStoppingStatus = ArmConstants.STATUS_UNKNOWN;

		}



		private void transactionStopped()

		{

			transactionActive = false;

			currentCorrelatorByteArray = null;

			parentCorrelatorByteArray = null;

			parentCorrelator = null;

		}



		/// <summary>
		/// Unlike transactionStopped, leaves the parent correlator fields and the stopping status
		/// as they were.
		/// </summary>
		private void transactionResetted()

		{

			transactionActive = false;

			currentCorrelatorByteArray = null;

			arrivalTime = 0;

		}



		/// <summary>
		/// Allocates the positional arrays. Slot 2 is filled later by updateStartSubbuffers, slot 3
		/// by setUser and slot 4 by the metrics subclass. Slot 0 holds the context array by
		/// reference, while slot 1 captures the URI string as it is at this moment.
		/// </summary>
		protected internal virtual void initSubbuffers()

		{

			startSubbuffers = new Object[5];

			stopSubbuffers = new Object[2];

			updateSubbuffers = new Object[1];



			startSubbuffers[0] = this.transactionContextValues;

			startSubbuffers[1] = this.transactionContextURI;

		}



		/// <summary>
		/// Called by startInternal just before the native start, so the latest arrival time, or
		/// zero, is sent.
		/// </summary>
		protected internal virtual void updateStartSubbuffers()

		{

			startSubbuffers[2] = arrivalTime;

		}



		protected internal virtual void updateStopSubbuffersDiagText(String diagText)

		{

			byte[] str = IBM.arm40.Arm40Control.convertToNative(diagText);

			stopSubbuffers[0] = str;

		}



		/// <summary>
		/// Empty hook run before the native stop; overrides can fill the stop subbuffers.
		/// </summary>
		protected internal virtual void updateStopSubbuffers()

		{

		}





		/// <summary>
		/// Empty hook run before the native update; overrides can fill the update subbuffers.
		/// </summary>
		protected internal virtual void updateUpdateSubbuffers()

		{

		}



		protected internal virtual void resetStopSubbuffersDiagText()

		{

			stopSubbuffers[0] = null;

		}



		protected internal virtual void updateUserSubbuffer()

		{

			startSubbuffers[3] = armUser;

		}



		protected internal virtual void updateTranContextSubbuffer()

		{

			startSubbuffers[0] = this.transactionContextValues;

			startSubbuffers[1] = this.transactionContextURI;

		}



		/// <summary>
		/// Needed after each URI change, because slot 1 still holds the previous string reference.
		/// </summary>
		protected internal virtual void updateTranContextURISubbuffer()

		{

			startSubbuffers[1] = this.transactionContextURI;

		}

	}

}
