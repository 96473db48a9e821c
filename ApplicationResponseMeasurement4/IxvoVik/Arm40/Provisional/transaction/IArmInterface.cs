/*
 * Error state shared by the ARM objects: read the code, get the message for a code, reset it.
 */
using System;

namespace IxvoVik.Arm40.Provisional.transaction
{
	
public interface IArmInterface
{
	int GetErrorCode();
	
	String GetErrorMessage(int errorCode);
	
	void ResetErrorCode();
}
}
