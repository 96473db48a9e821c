namespace IxvoVik.Arm40.Provisional.tranreport
{
	///
	// Here we define some constants that are necessary to load and intialize ArmTranReportFactory.
	public struct IArmTranReportFactoryConstants
	{
		///
		// Name of "ARM factory".
		///
		// It is a unique identifier of the factory - it will be used to look up for the factory.
		///
		public static readonly string propertyKey = "Arm40.ArmTranReportFactory";
	}
}
