/*
 * Identity properties with a URI value added, as transaction definitions use them.
 */
using System;

namespace IxvoVik.Arm40.Provisional.transaction
{
	
public interface IArmIdentityPropertiesTransaction:IArmIdentityProperties
{
	String getURIValue();
}
}
