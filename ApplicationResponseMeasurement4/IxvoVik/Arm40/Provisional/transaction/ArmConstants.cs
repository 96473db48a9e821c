namespace IxvoVik.Arm40.Provisional.transaction
{
	///
	// Define some ARM-related constants from ARM and ARMOS API specifications.
	///
	public struct ArmConstants
	{
		// --- ARM 4.0 API specification related constants ----
		///
		// Status of the transaction - SUCCESS.
		///
		public static readonly int STATUS_GOOD = 0;
		///
		// Status of the transaction - FAILED.
		///
		public static readonly int STATUS_FAILED = 2;
		///
		// Status of the transaction - ABORT.
		///
		public static readonly int STATUS_ABORT = 1;
		///
		// Status of the transaction - UNKNOWN.
		///
		public static readonly int STATUS_UNKNOWN = 3;
		///
		// Status of the transaction - INVALID (must not be used in API calls).
		///
		public static readonly int STATUS_INVALID = -1;
		// __ARMOS_EXTENSION__
		///
		// Use current time for arm_start_transaction call.
		///
		public static readonly int USE_CURRENT_TIME = -1;
		///
		// Max length limitation on metric count.
		///
		public static readonly int METRIC_MAX_COUNT = 7;
		///
		// Min index of metric array.
		///
		public static readonly int METRIC_MIN_INDEX = 0;
		///
		// Max index of metric array.
		///
		public static readonly int METRIC_MAX_INDEX = METRIC_MAX_COUNT - 1;
		///
		// Max length limitation on correlator length.
		///
		public static readonly int CORR_MAX_LENGTH = 512;
		///
		// Min length limitation on correlator length.
		///
		public static readonly int CORR_MIN_LENGTH = 4;
		///
		// Max length limitation on names ( appName, tranName, propertyName, metricName ).
		///
		public static readonly int NAME_MAX_LENGTH = 127;
		///
		// Max length limitation on URI.
		///
		public static readonly int PROPERTY_URI_MAX_LENGTH = 4095;
		///
		// Max length limitation on diagnostic details.
		///
		public static readonly int DIAG_DETAILS_MAX_LENGTH = 4095;
		///
		// Max length limitation on single property value.
		///
		public static readonly int PROPERTY_VALUE_MAX_LENGTH = 255;
		///
		// Max length limitation on properties count.
		///
		public static readonly int PROPERTY_MAX_COUNT = 20;
		///
		// Min index of properties array.
		///
		public static readonly int PROPERTY_MIN_INDEX = 0;
		///
		// Max index of properties array.
		///
		public static readonly int PROPERTY_MAX_INDEX = PROPERTY_MAX_COUNT - 1;
		///
		// Max length limitation on name of the single property (property key).
		///
		public static readonly int PROPERTY_NAME_MAX_LENGTH = 127;
		// --- ARM factory extensions to ARM 4.0 API specification related constants ----
		///
		// size of ARM identifiers.
		///
		public static readonly int ID_LENGTH = 16;
	}
}
