/*
 * Creates the objects of the transaction-report API: remote application instances, system
 * addresses and transaction reports. Each creating method resets the factory's error code and
 * builds the object. It then registers the object through AddCallbackableObject and copies the
 * object's error code into the factory under the method's name. The object is returned even when
 * its construction reported an error, so callers must check the error code. The two shorter
 * newArmSystemAddress overloads fill in defaults and pass down to the five-argument one.
 */
using System;
using IxvoVik.Arm40.Provisional.transaction;
using IxvoVik.Arm40.Provisional.tranreport;
namespace IBM.arm40.tranreport
{
	
	// Implements the IArmTranReportFactory interface.
    
	public class Arm40TranReportFactory:Arm40CommonFactory, IArmTranReportFactory
	{
		public virtual IArmApplicationRemote newArmApplicationRemote(IArmApplicationDefinition definition, System.String group, System.String instance, System.String[] contextValues, IArmSystemAddress systemAddress)
		{
			System.String methodName = "newArmApplicationRemote";
			
			ResetErrorCode();
			
			Arm40ApplicationRemote appRemote = new Arm40ApplicationRemote(definition, group, instance, contextValues, systemAddress);
			
			AddCallbackableObject(appRemote);
			
			SetErrorCodeInternal(methodName, appRemote.GetErrorCode());
			
			return appRemote;
		}
		
		public virtual IArmSystemAddress newArmSystemAddress(System.Int16 format, byte[] addressBytes, IArmID id)
		{
			// Treats the whole array as the address by starting at offset 0.
			return newArmSystemAddress(format, addressBytes, 0, id);
		}
		
		public virtual IArmSystemAddress newArmSystemAddress(System.Int16 format, byte[] addressBytes, int offset, IArmID id)
		{
			// A null array becomes an empty one, so the length computed below is 0 - offset; with
			// offset 0 that is 0.
			if (addressBytes == null)
				addressBytes = new byte[0];
			
			// The length defaults to the bytes after offset: a 16-byte array with offset 4 gives
			// length 12.
			return newArmSystemAddress(format, addressBytes, offset, addressBytes.Length - offset, id);
		}
		
		public virtual IArmSystemAddress newArmSystemAddress(System.Int16 format, byte[] addressBytes, int offset, int length, IArmID id)
		{
			System.String methodName = "newArmSystemAddress";
			
			ResetErrorCode();
			
			Arm40SystemAddress systemAddr = new Arm40SystemAddress(format, addressBytes, offset, length, id);
			
			AddCallbackableObject(systemAddr);
			
			SetErrorCodeInternal(methodName, systemAddr.GetErrorCode());
			
			return systemAddr;
		}
		
		
		public virtual IArmTranReport newArmTranReport(IArmApplication app, IArmTransactionDefinition definition)
		{
			System.String methodName = "newArmTranReport";
			
			ResetErrorCode();
			
			Arm40TranReport tranReport = new Arm40TranReport(app, definition, true);
			
			AddCallbackableObject(tranReport);
			
			SetErrorCodeInternal(methodName, tranReport.GetErrorCode());
			
			return tranReport;
		}
	}
}
