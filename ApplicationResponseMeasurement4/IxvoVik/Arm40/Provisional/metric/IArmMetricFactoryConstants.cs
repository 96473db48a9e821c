namespace IxvoVik.Arm40.Provisional.metric
{
	///
	// Here we define some constants that are necessary to load and intialize ArmMetricFactory.
	public struct IArmMetricFactoryConstants
	{
		///
		// Unique identifier of the metric factory.
		///
		public static readonly string propertyKey = "Arm40.ArmMetricFactory";
	}
}
