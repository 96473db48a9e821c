/*
 * Models a transaction whose timing the caller measures and then sends in one native report call.
 * A caller may set a parent with setParentCorrelator and obtain a correlator with
 * generateCorrelator before calling report. report sends both, and transactionReported then clears
 * them, so each report starts with neither. The base start, stop and update subbuffers are
 * replaced by two arrays built in initSubbuffers and kept current by the user and URI overrides.
 */
using System;

using IxvoVik.Arm40.Provisional.transaction;



using IxvoVik.Arm40.Provisional.tranreport;



using IBM.arm40.transaction;





namespace IBM.arm40.tranreport

{





	public class Arm40TranReport : Arm40Transaction, IArmTranReport

	{





		/// <summary>
		/// Correlator from the last successful generateCorrelator; null after a report or a failed
		/// generate.
		/// </summary>
		private Arm40Correlator currentCorrelator;

		/// <summary>
		/// Generate data: 0 context strings, 1 user, 2 context URI.
		/// </summary>
		private Object[] generateCorrelatorSubbuffers;

		/// <summary>
		/// Report data: 0 native context values, 1 metric group (metrics subclass), 2 user, 3
		/// diagnostic text for the length of one report, 4 context URI.
		/// </summary>
		protected internal Object[] reportTransactionSubbuffers;



		private long responseTime;



		/// <summary>
		/// Returns the generated correlator rather than the base start buffer, and returns null
		/// rather than InvalidCorrelator on a severe error.
		/// </summary>
		public override IArmCorrelator getCorrelator()

		{

			String functionName = "getCorrelator";

			ResetErrorCode();



			if (IsSevereError())

			{

				ProcessSevereError(functionName);

				return null;

			}

			return currentCorrelator;

		}

		public virtual long getResponseTime()

		{



			String functionName = "getResponseTime";

			ResetErrorCode();

			if (IsSevereError())

			{

				ProcessSevereError(functionName);

				return 0;

			}

			return this.responseTime;

		}

		public Arm40TranReport(IArmApplication app, IArmTransactionDefinition definition, bool initSubbuffers) : base(app, definition, initSubbuffers)

		{

		}

		/// <summary>
		/// Asks the native layer for a correlator for this definition, chained to the parent set by
		/// setParentCorrelator at offset 0 and flagged for trace when trace is requested; each call
		/// uses a new buffer of maximum length.
		/// </summary>
		public virtual IArmCorrelator generateCorrelator()

		{

			String functionName = "generateCorrelator";

			ResetErrorCode();

			if (IsSevereError())

			{

				ProcessSevereError(functionName);

				return null;

			}



			int functionRC = 0;



			byte[] parentCorrelatorBytes = null;



			int offset = 0;

			int flags = 0;



			byte[] newCorr = new byte[ArmConstants.CORR_MAX_LENGTH];



			if (parentCorrelator != null)

			{

				parentCorrelatorBytes = parentCorrelator.BytesInternal;

			}

			if (transactionTraceState)

			{

				flags = flags | Arm40Control.FLAG_TRACE_REQUEST;

			}

			functionRC = IBM.arm40.Arm40Common.nativeMethod.armGenerateCorrelator(application.InternalHandle, transactionDefinition.InternalID, parentCorrelatorBytes, offset, flags, generateCorrelatorSubbuffers, newCorr);



			SetErrorCodeInternal(functionName, functionRC);

			// Creating new local copy of Arm40Correlator, none when the agent made none

			currentCorrelator = (functionRC == 0) ? new Arm40Correlator(newCorr, 0) : null;



			return currentCorrelator;

		}



		/// <summary>
		/// Passes USE_CURRENT_TIME as the stop time.
		/// </summary>
		public virtual int report(int status, long respTime)

		{

			return report(status, respTime, ArmConstants.USE_CURRENT_TIME);

		}

		public virtual int report(int status, long respTime, String diagnosticDetail)

		{

			return report(status, respTime, ArmConstants.USE_CURRENT_TIME, diagnosticDetail);

		}

		/// <summary>
		/// Stores the response time and the status for getResponseTime and getStatus, then sends
		/// both correlators' bytes at offset 0. The correlators are cleared after the call whatever
		/// the native result is.
		/// </summary>
		public virtual int report(int status, long respTime, long stopTime)

		{



			String functionName = "report";

			ResetErrorCode();

			int functionRC;

			int flags = 0;



			if (IsSevereError())

			{

				return ProcessSevereError(functionName);

			}



			functionRC = 0;

			this.responseTime = respTime;

			transactionStoppingStatus = status;



			if (transactionTraceState)

			{

				flags = flags | Arm40Control.FLAG_TRACE_REQUEST;

			}



			byte[] parentCorrArray = null;

			byte[] currentCorrArray = null;

			int parentCorrOffset = 0;

			int currentCorrOffset = 0;



			if (parentCorrelator != null)

				parentCorrArray = parentCorrelator.BytesInternal;



			if (currentCorrelator != null)

				currentCorrArray = currentCorrelator.BytesInternal;



			functionRC = IBM.arm40.Arm40Common.nativeMethod.armReportTransaction(application.InternalHandle, transactionDefinition.InternalID, status, respTime, stopTime, parentCorrArray, parentCorrOffset, currentCorrArray, currentCorrOffset, flags, this.reportTransactionSubbuffers);



			transactionReported();

			SetErrorCodeInternal(functionName, functionRC);

			return functionRC;



		}

		/// <summary>
		/// The diagnostic text fills report slot 3 only for this call and is cleared afterwards.
		/// </summary>
		public virtual int report(int status, long respTime, long stopTime, String diagnosticDetail)

		{

			String functionName = "report";

			ResetErrorCode();

			if (IsSevereError())

				return ProcessSevereError(functionName);



			int functionRC = 0;

			updateReportTransactionSubbufferDiagText(diagnosticDetail);

			functionRC = report(status, respTime, stopTime);

			resetReportTransactionSubbufferDiagText();



			return functionRC;



		}

		public virtual int setParentCorrelator(IArmCorrelator parent)

		{



			String functionName = "setParentCorrelator";

			ResetErrorCode();



			if (IsSevereError())

				return ProcessSevereError(functionName);

			parentCorrelator = (Arm40Correlator) parent;

			return 0;

		}



		public virtual void transactionReported()

		{

			parentCorrelator = null;

			currentCorrelator = null;

		}



		/// <summary>
		/// Replaces the base setup without calling it, so the base start, stop and update arrays
		/// are not allocated for this type.
		/// </summary>
		protected internal override void initSubbuffers()

		{

			generateCorrelatorSubbuffers = new Object[3];

			reportTransactionSubbuffers = new Object[5];



			generateCorrelatorSubbuffers[0] = transactionContextValues;



			reportTransactionSubbuffers[0] = transactionContextValuesNative;

		}



		protected internal override void updateUserSubbuffer()

		{

			generateCorrelatorSubbuffers[1] = armUser;

			reportTransactionSubbuffers[2] = armUser;

		}



		protected internal override void updateTranContextURISubbuffer()

		{

			// Reads the URI back and stores it in both arrays, because each slot still holds the
			// previous string reference.
			generateCorrelatorSubbuffers[2] = reportTransactionSubbuffers[4] = getContextURIValue();

		}



		protected internal void updateReportTransactionSubbufferDiagText(String diagText)

		{

			reportTransactionSubbuffers[3] = diagText;

		}



		protected internal void resetReportTransactionSubbufferDiagText()

		{

			reportTransactionSubbuffers[3] = null;

		}





	}

}
