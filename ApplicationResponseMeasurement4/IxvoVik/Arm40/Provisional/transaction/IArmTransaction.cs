/*
 * A live transaction that is measured between start and stop. start can take a parent correlator,
 * update sends interim values, and reset discards the transaction, after which update reports it
 * inactive. blocked returns a handle for unblocked, and bindThread and unbindThread pair the same
 * way; most calls return an int code.
 */
using System;

namespace IxvoVik.Arm40.Provisional.transaction
{
	
public interface IArmTransaction:IArmInterface
{
	int bindThread();
	
	long blocked();
	
	IArmApplication getApplication();
	
	String getContextURIValue();
	
	String getContextValue(int index);
	
	IArmCorrelator getCorrelator();
	
	IArmTransactionDefinition getDefinition();
	
	IArmCorrelator getParentCorrelator();
	
	int getStatus();
	
	IArmUser getUser();
	
	bool isTraceRequested();
	
	int reset();
	
	int setArrivalTime();
	
	int setContextURIValue(String value);
	
	int setContextValue(int index, String value);
	
	int setTraceRequested(bool traceState);
	
	int setUser(IArmUser user);
	
	int start();
	
	int start(byte[] parentCorr);
	
	int start(byte[] parentCorr, int offset);
	
	int start(IArmCorrelator parentCorr);
	
	int stop(int status);
	
	int stop(int status, String diagnosticDetail);
	
	int unbindThread();
	
	int unblocked(long blockHandle);
	
	int update();
}
}
