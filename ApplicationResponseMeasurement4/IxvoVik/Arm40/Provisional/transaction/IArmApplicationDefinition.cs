/*
 * A named application definition with an ID, identity properties and destroy.
 */
using System;

namespace IxvoVik.Arm40.Provisional.transaction
{
	
public interface IArmApplicationDefinition:IArmInterface
{
	void destroy();
	
	IArmID getID();
	
	IArmIdentityProperties getIdentityProperties();
	
	String getName();
}
}
