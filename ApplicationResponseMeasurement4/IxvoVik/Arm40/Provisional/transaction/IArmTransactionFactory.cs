/*
 * Entry point for building ARM objects: definitions, applications, transactions, tokens and users.
 * Tokens are read from byte arrays, with an optional offset where the token starts. A failed build
 * comes back as an object whose GetErrorCode holds the cause, not as null. A correlator's own
 * leading length decides how many bytes it takes.
 */
using System;

namespace IxvoVik.Arm40.Provisional.transaction
{
	
public interface IArmTransactionFactory:IArmInterface
{
	IArmApplication newArmApplication(IArmApplicationDefinition definition, String group, String instance, String[] contextValues);
	
	IArmApplicationDefinition newArmApplicationDefinition(String name, IArmIdentityProperties identityProperties, IArmID id);
	
	IArmCorrelator newArmCorrelator(byte[] corrBytes);
	
	IArmCorrelator newArmCorrelator(byte[] corrBytes, int offset);
	
	IArmID newArmID(byte[] idBytes);
	
	IArmID newArmID(byte[] idBytes, int offset);
	
	IArmIdentityProperties newArmIdentityProperties(String[] identityNames, String[] identityValues, String[] contextNames);
	
	IArmIdentityPropertiesTransaction newArmIdentityPropertiesTransaction(String[] identityNames, String[] identityValues, String[] contextNames, String uriValue);
	
	IArmTransaction newArmTransaction(IArmApplication app, IArmTransactionDefinition definition);
	
	IArmTransactionDefinition newArmTransactionDefinition(IArmApplicationDefinition app, String name, IArmIdentityPropertiesTransaction identityProperties, IArmID id);
	
	IArmUser newArmUser(String name, IArmID id);
	
	bool SetErrorCallback(IArmErrorCallback errorCallback);
}
}
