/*
 * A correlator token exposed as bytes and a length, with two trace flags.
 */
using System;

namespace IxvoVik.Arm40.Provisional.transaction
{
	
public interface IArmCorrelator:IArmInterface
{
	byte[] getBytes();
	
	int getLength();
	
	bool isAgentTrace();
	
	bool isApplicationTrace();
}
}
