/*
 * Builds the objects used for one-shot reporting: remote applications tied to a system address,
 * system addresses made from bytes, and transaction reports.
 */
using System;
using IxvoVik.Arm40.Provisional.transaction;

namespace IxvoVik.Arm40.Provisional.tranreport
{
	
public interface IArmTranReportFactory:IArmInterface
{
	IArmApplicationRemote newArmApplicationRemote(IArmApplicationDefinition definition, String group, String instance, String[] contextValues, IArmSystemAddress systemAddress);
	
	IArmSystemAddress newArmSystemAddress(short format, byte[] addressBytes, IArmID id);
	
	/// <summary>
	/// The overloads for a system address add, in turn, an offset and then a length into
	/// addressBytes.
	/// </summary>
	IArmSystemAddress newArmSystemAddress(short format, byte[] addressBytes, int offset, IArmID id);
	
	IArmSystemAddress newArmSystemAddress(short format, byte[] addressBytes, int offset, int length, IArmID id);
	
	IArmTranReport newArmTranReport(IArmApplication app, IArmTransactionDefinition definition);
	
	bool SetErrorCallback(IArmErrorCallback errorCallback);
}
}
