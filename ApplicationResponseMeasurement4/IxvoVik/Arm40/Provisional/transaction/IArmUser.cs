/*
 * A user with a name and an ID, as set on transactions and reports.
 */
using System;

namespace IxvoVik.Arm40.Provisional.transaction
{
	
public interface IArmUser:IArmInterface
{
	IArmID getID();
	
	String getName();
}
}
