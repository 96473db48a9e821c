namespace IxvoVik.Arm40.Provisional.metric
{
	///
	// Please keep changes in sync with corresponding ARM_* constants.
	// Not to break binary compatibility, in future new metricUsages may be
	// appended to the end of the list.
	///
	public struct IArmMetricDefinitionConstants
	{
		///
		// Metric cannot be mapped to a known usage type.
		///
		public static readonly short METRIC_USE_GENERAL = 0;
		///
		// Metric is a measure of transaction activity. Specifically the number of bytes
		// of data transmitted/received by this transaction.
		///
		public static readonly short METRIC_USE_TRAN_SIZE = 1;
		///
		// Metric reflects the internal grading of the transaction's SUCCESSFUL or FAILED
		// metric activity.
		///
		public static readonly short METRIC_USE_TRAN_STATUS = 2;
	}
}
