/*
 * Declares the native calls behind an ARM 4.0 binding: registering applications, transactions and
 * metrics, starting, stopping and reporting them, and handling correlators, error text, arrival
 * times and charset conversion. The register calls take caller-supplied output byte arrays for
 * IDs, and those byte-array IDs are the inputs of later calls. armStartApplication and
 * armStartTransaction return long handles through ref parameters, and the stop, update, discard,
 * block and bind calls take those handles. Parameters such as intOutput, flag, message and
 * arrivalTime are arrays, the form a caller passes to receive values back.
 */
using System;

namespace IBM.arm40
{
	
public interface Arm40NativeInterface
{
	
	int armRegisterApplication(String applicationName, byte[] inputApplicationID, int flags, Object[] objectArray, byte[] outputApplicationID);
	
	int armDestroyApplication(byte[] applicationID, int flags, Object[] objectArray);
	
	int armRegisterTransaction(byte[] applicationID, String transactionName, byte[] inputTransactionID, int flags, Object[] objectArray, byte[] outputTransactionID);
	
	int armRegisterMetric(byte[] applicationID, String metricName, sbyte format, short usage, String unit, byte[] inputMetricID, int flags, Object[] objectArray, byte[] outputMetricID);
	
	/// <summary>
	/// The handle written to appHandle is the long that armStopApplication, armStartTransaction,
	/// armReportTransaction and armGenerateCorrelator take as applicationHandle.
	/// </summary>
	int armStartApplication(byte[] applicationID, String groupName, String instanceName, int flags, Object[] objectArray, ref long appHandle);
	
	int armStopApplication(long applicationHandle, int flags, Object[] objectArray);
	
	/// <summary>
	/// transHandle receives the start handle used by the stop, update, discard, block and bind
	/// calls.
	/// </summary>
	int armStartTransaction(long applicationHandle, byte[] transactionID, byte[] parentCorrelator, int parentCorrOffset, int flags, Object[] objectArray, byte[] currentCorrelator, ref long transHandle);
	
	int armStopTransaction(long startHandle, int tranStatus, int flags, Object[] objectArray);
	
	int armUpdateTransaction(long startHandle, int flags, Object[] objectArray);
	
	int armDiscardTransaction(long startHandle, int flags, Object[] objectArray);
	
	int armBlockTransaction(long startHandle, int flags, Object[] objectArray, long[] blockHandle);
	
	/// <summary>
	/// Takes both the start handle and the block handle, so it pairs with an earlier
	/// armBlockTransaction on the same start handle.
	/// </summary>
	int armUnblockTransaction(long startHandle, long blockHandle, int flags, Object[] objectArray);
	
	int armBindThread(long startHandle, int flags, Object[] objectArray);
	
	int armUnbindThread(long startHandle, int flags, Object[] objectArray);
	
	int armReportTransaction(long applicationHandle, byte[] transactionID, int tranStatus, long responseTime, long stopTime, byte[] parentCorrelator, int parentCorrOffset, byte[] currentCorrelator, int currentCorrOffset, int flags, Object[] objectArray);
	
	int armGenerateCorrelator(long applicationHandle, byte[] transactionID, byte[] parentCorrelator, int parentCorrOffset, int flags, Object[] objectArray, byte[] currentCorrelator);
	
	int armGetCorrelatorLength(byte[] correlator, int offset, int[] intOutput);
	
	int armGetCorrelatorFlags(byte[] correlator, int offset, int corrFlagNum, bool[] flag);
	
	int armGetErrorMessage(int charset, int errorCode, sbyte[] message);
	
	int armGetArrivalTime(long[] arrivalTime);
	
	String nativeToString(int charset, byte[] message);
	
	byte[] stringToNative(int charset, String value);
	
	bool isLittleEndian();
}
}
