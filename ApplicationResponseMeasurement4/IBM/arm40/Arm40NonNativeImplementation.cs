/*
 * Implements the native interface without any native code. Every ARM call returns the single error
 * code fixed at construction and leaves its output arguments untouched. The string helpers return
 * empty results, and isLittleEndian reports false. The loader creates one with
 * ARM40_MISC_PACKAGING_ERROR when no implementation object was created.
 */
namespace IBM.arm40
{
    // a non-native implementation of the Arm40NativeInterface that returns 
    // some constant value since this class will be used either if the
    // native library is not found, or if the library is found, but fails
    // to load.
    public class Arm40NonNativeImplementation : Arm40NativeInterface
    {
        /// <summary>
        /// Set once by a constructor and returned unchanged by every ARM method below.
        /// </summary>
        private int errorCode;

        /// <summary>
        /// Without an argument, the stored code is ARM40_MISC_Native_library_loading_failed.
        /// </summary>
        public Arm40NonNativeImplementation()
        {
            errorCode = Arm40ErrorCodes.ARM40_MISC_Native_library_loading_failed;
        }

        /// <summary>
        /// Any code may be supplied; it is stored without a range check.
        /// </summary>
        public Arm40NonNativeImplementation(int errCode)
        {
            errorCode = errCode;
        }

        public virtual int armRegisterApplication(string applicationName, byte[] inputApplicationID, int flags, object[] objs, byte[] outputApplicationID)
        {
            return errorCode;
        }

        public virtual int armDestroyApplication(byte[] applicationID, int flags, object[] objectArray)
        {
            return errorCode;
        }

        public virtual int armRegisterTransaction(byte[] applicationID, string transactionName, byte[] inputTransactionID, int flags, object[] objectArray, byte[] outputTransactionID)
        {
            return errorCode;
        }

        public virtual int armRegisterMetric(byte[] applicationID, string metricName, sbyte format, short usage, string unit, byte[] inputMetricID, int flags, object[] objectArray, byte[] outputMetricID)
        {
            return errorCode;
        }

        /// <summary>
        /// appHandle keeps whatever value the caller passed in, so callers must check the return
        /// code before using it.
        /// </summary>
        public virtual int armStartApplication(byte[] applicationID, string groupName, string instanceName, int flags, object[] objectArray, ref long appHandle)
        {
            return errorCode;
        }

        public virtual int armStopApplication(long applicationHandle, int flags, object[] objectArray)
        {
            return errorCode;
        }

        public virtual int armStopTransaction(long startHandle, int tranStatus, int flags, object[] objectArray)
        {
            return errorCode;
        }

        public virtual int armUpdateTransaction(long startHandle, int flags, object[] objectArray)
        {
            return errorCode;
        }

        public virtual int armDiscardTransaction(long startHandle, int flags, object[] objectArray)
        {
            return errorCode;
        }

        public virtual int armBlockTransaction(long startHandle, int flags, object[] objectArray, long[] blockHandle)
        {
            return errorCode;
        }

        public virtual int armUnblockTransaction(long startHandle, long blockHandle, int flags, object[] objectArray)
        {
            return errorCode;
        }

        public virtual int armBindThread(long startHandle, int flags, object[] objectArray)
        {
            return errorCode;
        }

        public virtual int armUnbindThread(long startHandle, int flags, object[] objectArray)
        {
            return errorCode;
        }

        public virtual int armReportTransaction(long applicationHandle, byte[] transactionID, int tranStatus, long responseTime, long stopTime, byte[] parentCorrelator, int parentCorrOffset, byte[] currentCorrelator, int currentCorrOffset, int flags, object[] objectArray)
        {
            return errorCode;
        }

        public virtual int armGenerateCorrelator(long applicationHandle, byte[] transactionID, byte[] parentCorrelator, int parentCorrOffset, int flags, object[] objectArray, byte[] currentCorrelator)
        {
            return errorCode;
        }

        public virtual int armGetCorrelatorLength(byte[] correlator, int offset, int[] intOutput)
        {
            return errorCode;
        }

        public virtual int armGetCorrelatorFlags(byte[] correlator, int offset, int corrFlagNum, bool[] flag)
        {
            return errorCode;
        }

        /// <summary>
        /// The errorCode parameter shadows the field, so this.errorCode is needed to return the
        /// stored code rather than the caller's argument.
        /// </summary>
        public virtual int armGetErrorMessage(int charset, int errorCode, sbyte[] message)
        {
            return this.errorCode;
        }

        public virtual int armGetArrivalTime(long[] arrivalTime)
        {
            return errorCode;
        }

        /// <summary>
        /// transHandle and currentCorrelator are left exactly as the caller supplied them.
        /// </summary>
        public virtual int armStartTransaction(long applicationHandle, byte[] transactionID, byte[] parentCorrelator, int parentCorrOffset, int flags, object[] objectArray, byte[] currentCorrelator, ref long transHandle)
        {
            return errorCode;
        }

        /// <summary>
        /// Returns an empty string instead of decoding message, for any charset.
        /// </summary>
        public virtual string nativeToString(int charset, byte[] message)
        {
            return "";
        }

        /// <summary>
        /// Returns a zero-length array for any input, so callers receive no encoded bytes.
        /// </summary>
        public virtual byte[] stringToNative(int charset, string @string)
        {
            return new byte[0];
        }

        public virtual bool isLittleEndian()
        {
            return false;
        }
    }
}
