/*
 * Identity names, identity values and context names, each read by its index.
 */
using System;

namespace IxvoVik.Arm40.Provisional.transaction
{
	
public interface IArmIdentityProperties:IArmInterface
{
	String getIdentityName(int index);
	
	String getIdentityValue(int index);
	
	String getContextName(int index);
}
}
