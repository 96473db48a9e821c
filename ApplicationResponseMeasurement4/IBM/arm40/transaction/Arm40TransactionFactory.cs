/*
 * Creates the objects of the transaction API: applications, application and transaction
 * definitions, correlators, IDs, identity properties, transactions and users. Every creating
 * method follows one sequence: reset the factory's error code, construct the object and register
 * it with AddCallbackableObject. It then copies the object's error code under the method's name
 * with SetErrorCodeInternal. Objects are returned even when construction failed, so callers must
 * check an error code. Byte-array overloads that take no offset start at 0.
 */
using System;
using IxvoVik.Arm40.Provisional.transaction;
namespace IBM.arm40.transaction
{
	
	// Implements the IArmTransactionFactory interface.
	
	public class Arm40TransactionFactory:Arm40CommonFactory, IArmTransactionFactory
	{
		public virtual IArmApplication newArmApplication(IArmApplicationDefinition definition, System.String group, System.String instance, System.String[] contextValues)
		{
			System.String methodName = "newArmApplication";
			
			ResetErrorCode();
			
			// Passes true as the last constructor argument.
			Arm40Application app = new Arm40Application(definition, group, instance, contextValues, true);
			
			AddCallbackableObject(app);
			
			SetErrorCodeInternal(methodName, app.GetErrorCode());
			
			return app;
		}
		
		public virtual IArmApplicationDefinition newArmApplicationDefinition(System.String name, IArmIdentityProperties identityProperties, IArmID id)
		{
			System.String methodName = "newArmApplicationDefinition";
			
			ResetErrorCode();
			
			// Application definitions are built with Arm40Control.UTF16Variant as their encoding.
			// true makes the constructor register with the native layer straight away.
			int utf16Variant = Arm40Control.UTF16Variant;
			
			Arm40ApplicationDefinition def = new Arm40ApplicationDefinition(utf16Variant, name, identityProperties, id, true);
			
			AddCallbackableObject(def);
			
			SetErrorCodeInternal(methodName, def.GetErrorCode());
			
			return def;
		}
		
		public virtual IArmCorrelator newArmCorrelator(byte[] corrBytes)
		{
			return newArmCorrelator(corrBytes, 0);
		}
		
		public virtual IArmCorrelator newArmCorrelator(byte[] corrBytes, int offset)
		{
			System.String methodName = "newArmCorrelator";
			
			ResetErrorCode();
			
			// The correlator's length comes from its first two bytes; a declared length beyond the
			// array shows up as error code 127.
			Arm40Correlator corr = new Arm40Correlator(corrBytes, offset);
			
			AddCallbackableObject(corr);
			
			SetErrorCodeInternal(methodName, corr.GetErrorCode());
			
			return corr;
		}
		
		public virtual IArmID newArmID(byte[] idBytes)
		{
			return newArmID(idBytes, 0);
		}
		
		public virtual IArmID newArmID(byte[] idBytes, int offset)
		{
			System.String methodName = "newArmID";
			
			ResetErrorCode();
			
			// The ID spans from offset to the end of the array.
			Arm40ID id = new Arm40ID(idBytes, offset);
			
			AddCallbackableObject(id);
			
			SetErrorCodeInternal(methodName, id.GetErrorCode());
			
			return id;
		}
		
		public virtual IArmIdentityProperties newArmIdentityProperties(System.String[] identityNames, System.String[] identityValues, System.String[] contextNames)
		{
			System.String methodName = "newArmIdentityProperties";
			
			ResetErrorCode();
			
			// Mismatched names and values leave these properties in severe error. Passing them to
			// newArmApplicationDefinition then yields a definition in severe error too.
			Arm40IdentityProperties properties = new Arm40IdentityProperties(identityNames, identityValues, contextNames);
			
			AddCallbackableObject(properties);
			
			SetErrorCodeInternal(methodName, properties.GetErrorCode());
			
			return properties;
		}
		
		public virtual IArmIdentityPropertiesTransaction newArmIdentityPropertiesTransaction(System.String[] identityNames, System.String[] identityValues, System.String[] contextNames, System.String uriValue)
		{
			System.String methodName = "newArmIdentityPropertiesTransaction";
			
			ResetErrorCode();
			
			// The URI is stored only if the identity arrays passed the base checks.
			Arm40IdentityPropertiesTransaction properties = new Arm40IdentityPropertiesTransaction(identityNames, identityValues, contextNames, uriValue);
			
			AddCallbackableObject(properties);
			
			SetErrorCodeInternal(methodName, properties.GetErrorCode());
			
			return properties;
		}
		
		public virtual IArmTransaction newArmTransaction(IArmApplication app, IArmTransactionDefinition definition)
		{
			System.String methodName = "newArmTransaction";
			
			ResetErrorCode();
			
			// Passes true as the last constructor argument, as newArmApplication does.
			Arm40Transaction trans = new Arm40Transaction(app, definition, true);
			
			AddCallbackableObject(trans);
			
			SetErrorCodeInternal(methodName, trans.GetErrorCode());
			
			return trans;
		}
		
		public virtual IArmTransactionDefinition newArmTransactionDefinition(IArmApplicationDefinition app, System.String name, IArmIdentityPropertiesTransaction identityProperties, IArmID id)
		{
			System.String methodName = "newArmTransactionDefinition";
			
			ResetErrorCode();
			
			Arm40TransactionDefinition def = new Arm40TransactionDefinition(app, name, identityProperties, id, true);
			
			AddCallbackableObject(def);
			
			SetErrorCodeInternal(methodName, def.GetErrorCode());
			
			return def;
		}

		public virtual IArmUser newArmUser(System.String name, IArmID id)
		{
			System.String methodName = "newArmUser";
			
			ResetErrorCode();
			
			// The user constructor casts id to Arm40ID, so any other IArmID implementation throws
			// InvalidCastException.
			Arm40User user = new Arm40User(name, id);
			
			AddCallbackableObject(user);
			
			SetErrorCodeInternal(methodName, user.GetErrorCode());
			
			return user;
		}
	}
}
