/*
 * An application that also carries a system address, which getSystemAddress returns.
 */
using System;
using IxvoVik.Arm40.Provisional.transaction;

namespace IxvoVik.Arm40.Provisional.tranreport
{
	
public interface IArmApplicationRemote:IArmApplication
{
	IArmSystemAddress getSystemAddress();
}
}
