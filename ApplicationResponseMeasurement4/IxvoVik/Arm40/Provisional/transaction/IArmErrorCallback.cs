/*
 * A callback told the source object, interface name and method name whenever an error code is set.
 */
using System;

namespace IxvoVik.Arm40.Provisional.transaction
{
	
public interface IArmErrorCallback
{
	void errorCodeSet(IArmInterface source, String interfaceName, String methodName);
}
}
