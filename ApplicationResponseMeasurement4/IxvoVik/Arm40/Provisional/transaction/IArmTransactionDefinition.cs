/*
 * A named transaction definition under an application definition, with an ID and transaction
 * identity properties.
 */
using System;

namespace IxvoVik.Arm40.Provisional.transaction
{
	
public interface IArmTransactionDefinition:IArmInterface
{
	IArmApplicationDefinition getApplicationDefinition();
	
	IArmID getID();
	
	IArmIdentityPropertiesTransaction getIdentityProperties();
	
	String getName();
}
}
