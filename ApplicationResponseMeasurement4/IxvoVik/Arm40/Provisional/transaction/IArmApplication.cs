/*
 * An application instance that exposes its definition, its group, its instance and its context
 * values, plus end.
 */
using System;

namespace IxvoVik.Arm40.Provisional.transaction
{
	
public interface IArmApplication:IArmInterface
{
	int end();
	
	String getContextValue(int index);
	
	IArmApplicationDefinition getDefinition();
	
	String getGroup();
	
	String getInstance();
}
}
