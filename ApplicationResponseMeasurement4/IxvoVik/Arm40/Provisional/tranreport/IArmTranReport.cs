/*
 * A transaction that is reported once rather than started and stopped. It holds context values, a
 * user, a parent correlator and a trace flag, and report sends its status with a response time.
 */
using System;
using IxvoVik.Arm40.Provisional.transaction;

namespace IxvoVik.Arm40.Provisional.tranreport
{
	
public interface IArmTranReport:IArmInterface
{
	IArmCorrelator generateCorrelator();
	
	IArmApplication getApplication();
	
	String getContextURIValue();
	
	String getContextValue(int index);
	
	IArmCorrelator getCorrelator();
	
	IArmTransactionDefinition getDefinition();
	
	IArmCorrelator getParentCorrelator();
	
	long getResponseTime();
	
	int getStatus();
	
	IArmUser getUser();
	
	bool isTraceRequested();
	
	/// <summary>
	/// The four report overloads differ only by an optional stop time and an optional diagnostic
	/// detail, and each returns an int code, as the setters do.
	/// </summary>
	int report(int status, long respTime);
	
	int report(int status, long respTime, String diagnosticDetail);
	
	int report(int status, long respTime, long stopTime);
	
	int report(int status, long respTime, long stopTime, String diagnosticDetail);
	
	int setContextURIValue(String value);
	
	int setContextValue(int index, String value);
	
	int setParentCorrelator(IArmCorrelator parent);
	
	int setTraceRequested(bool traceState);
	
	int setUser(IArmUser user);
}
}
