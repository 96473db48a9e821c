/*
 * Holds an address format, a private copy of length bytes taken from offset in the given array,
 * and an optional ID. getAddress returns a fresh copy each time, so callers cannot change the
 * stored bytes. The getters only reset the error code and never report a severe error.
 */
using System;
using IxvoVik.Arm40.Provisional.transaction;
using IxvoVik.Arm40.Provisional.tranreport;
using IBM.arm40.transaction;
namespace IBM.arm40.tranreport
{
	
	// Implements the IArmSystemAddress interface: the address of the system a
	// remote application instance runs on, in one of the IArmSystemAddressConstans formats.
	
	public class Arm40SystemAddress:Arm40Common, IArmSystemAddress
	{
		private short addressFormat;
		private byte[] addressBytes;
		private Arm40ID armID;
		
		public Arm40SystemAddress(short format, byte[] bytes, int offset, int length, IArmID id)
		{
			System.String methodName = "Arm40SystemAddress";
			
			ResetErrorCode();
			
			addressFormat = format;
			
			addressBytes = new byte[length];
			
			// bytes must be non-null, and offset plus length must fall within it, or the copy
			// throws.
			Array.Copy(bytes, offset, addressBytes, 0, length);
			
			armID = (Arm40ID) id;
		}
		
		public virtual byte[] getAddress()
		{
			System.String methodName = "getAddress";
			
			ResetErrorCode();
			
			return (byte[]) addressBytes.Clone();
		}
		
		public virtual short getFormat()
		{
			System.String methodName = "getFormat";
			
			ResetErrorCode();
			
			return addressFormat;
		}
		
		public virtual IArmID getID()
		{
			System.String methodName = "getID";
			
			ResetErrorCode();
			
			return armID;
		}
	}
}
