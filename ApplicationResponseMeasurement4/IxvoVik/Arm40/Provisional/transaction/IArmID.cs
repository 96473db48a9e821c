/*
 * An identifier token exposed as its bytes and their length.
 */
using System;

namespace IxvoVik.Arm40.Provisional.transaction
{
	
public interface IArmID:IArmInterface
{
	byte[] getBytes();
	
	int getLength();
}
}
