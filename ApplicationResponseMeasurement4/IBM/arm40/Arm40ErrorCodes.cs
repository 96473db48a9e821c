/*
 * Maps ARM integer return codes to readable names and messages by reflecting over this class's own
 * public static int fields. Codes start at -15000 and are grouped in blocks of 50, one per area
 * such as misc, identity properties, transaction or token. Each block has a RANGE_BEGIN field, and
 * its errors count down from it as begin minus 1, minus 2 and so on. convert searches the fields
 * for one whose value equals the code and returns that field's name. getErrorMessage turns that
 * name into a message with spaces in place of underscores.
 */
using System;

namespace IBM.arm40
{
	/// <summary>
	/// Adding a public static int field here also adds a name that convert can return, so each new
	/// error code needs a unique value and a readable name.
	/// </summary>
	public sealed class Arm40ErrorCodes
	{
		
		/// <summary>*********************************************************************
		/// Successful call return code
		/// *********************************************************************
		/// </summary>
		public const int ARM40_SUCCESSFUL = 0;

		public const int ARM40_RANGE_BEGIN = - 15000;
		
		/// <summary>
		/// Only 0 counts as success; every negative range code, and any other value, counts as
		/// failure.
		/// </summary>
		public static bool isSuccessful(int errorCode)
		{
			return errorCode == ARM40_SUCCESSFUL;
		}
		/// <summary>
		/// The caller must pass an array with at least one element, because the message is written
		/// to errorMessage[0]. The int result carries no error state.
		/// </summary>
		public static int getErrorMessage(int errorCode, String[] errorMessage)
		{
			int rc = ARM40_SUCCESSFUL;
			// For example, -15003 matches ARM40_MISC_Native_call_failed, which becomes "ARM40 MISC
			// Native call failed" after the replace below.
			System.String message = convert(errorCode);

			// Make a copy of the desired message with the '_' replaced by spaces to make it more reader friendly.
			System.String processedMessage = message.Replace('_', ' ');
			
			// This is now returned as a parameter so that transactions can create additional objects
			// to store the resulting string in repeated calls to this method
			errorMessage[0] = processedMessage;
			// rc is never reassigned, so this always returns ARM40_SUCCESSFUL, even when the code
			// was not found.
			return rc;
		}
		/// <summary>
		/// Returns the name of the public static int field whose value equals the return code,
		/// or returnCodeNotFound if there is none.
		/// </summary>
		public static String convert(int rc)
		{
			// If the class or namespace is renamed, GetType returns null and ia.GetFields throws.
			// The catch below then prints the error and the method falls through to
			// returnCodeNotFound.
			Type ia;
			try
			{
				ia = System.Type.GetType("IBM.arm40.Arm40ErrorCodes");
				// GetFields returns public static and instance fields in no guaranteed order, and
				// the first match wins. -15000 is held by both ARM40_RANGE_BEGIN and
				// ARM40_MISC_RANGE_BEGIN, so either name may come back for it.
				System.Reflection.FieldInfo[] aa = ia.GetFields();
				
				for (int i = 0; i < aa.Length; i++)
				{
					// Both const and static readonly int fields pass this filter, so RANGE_BEGIN
					// and RANGE_END values also resolve to names. The string constant
					// returnCodeNotFound is skipped by the type check.
					if (aa[i].FieldType.Equals(System.Type.GetType("System.Int32")) && aa[i].IsStatic && aa[i].IsPublic)
					{
						// For a static field the argument to GetValue is ignored. The boxed Int32
						// is unboxed before it is compared with rc.
						if ((System.Int32) aa[i].GetValue(ia) == rc)
							return aa[i].Name;
					}
				}
			}
			catch (System.Exception ex)
			{
				// Reflection errors are only written to the console. The caller still gets
				// returnCodeNotFound and cannot tell this case apart from an unknown code.
				System.Console.WriteLine(ex.Message);
			}
			return returnCodeNotFound;
			
		}
		
		/// <summary>
		/// This text has no underscores, so getErrorMessage returns it unchanged. For an unknown
		/// code, the message is this prefix on its own.
		/// </summary>
		public const System.String returnCodeNotFound = "Platform specific return code: ";
		
		/* Global errors should be between ARM40_MISC_RANGE_BEGIN and ARM40_RANGE_END. */
		public static readonly int ARM40_RANGE_END = - 15999;
		/// <summary>
		/// Static readonly initializers run in textual order, so each RANGE_BEGIN must stay above
		/// the fields derived from it. A derived field placed before its begin field would read 0,
		/// giving values like -1.
		/// </summary>
		public static readonly int ARM40_MISC_RANGE_BEGIN = - 15000;
		/// <summary>
		/// Resolves to -15001. The next two lines give -15002 and -15003.
		/// </summary>
		public static readonly int ARM40_MISC_Native_library_loading_failed = ARM40_MISC_RANGE_BEGIN - 1;
		public static readonly int ARM40_MISC_PACKAGING_ERROR = ARM40_MISC_RANGE_BEGIN - 2;
		public static readonly int ARM40_MISC_Native_call_failed = ARM40_MISC_RANGE_BEGIN - 3;
		
		
		/// <summary>
		/// Identity property errors run from -15051 to -15057.
		/// </summary>
		public static readonly int ARM40_Arm40IdentityProperties_RANGE_BEGIN = - 15050;
		public static readonly int ARM40_Arm40IdentityProperties_name_and_value_array_mismatch = ARM40_Arm40IdentityProperties_RANGE_BEGIN - 1;
		public static readonly int ARM40_Arm40IdentityProperties_identity_name_index_out_of_bound = ARM40_Arm40IdentityProperties_RANGE_BEGIN - 2;
		public static readonly int ARM40_Arm40IdentityProperties_identity_name_array_is_null = ARM40_Arm40IdentityProperties_RANGE_BEGIN - 3;
		public static readonly int ARM40_Arm40IdentityProperties_identity_value_index_out_of_bound = ARM40_Arm40IdentityProperties_RANGE_BEGIN - 4;
		public static readonly int ARM40_Arm40IdentityProperties_identity_value_array_is_null = ARM40_Arm40IdentityProperties_RANGE_BEGIN - 5;
		public static readonly int ARM40_Arm40IdentityProperties_context_name_index_out_of_bound = ARM40_Arm40IdentityProperties_RANGE_BEGIN - 6;
		public static readonly int ARM40_Arm40IdentityProperties_context_name_array_is_null = ARM40_Arm40IdentityProperties_RANGE_BEGIN - 7;
		
		/// <summary>
		/// Each class-specific block starts 50 below the previous one. That limits a block to 49
		/// error codes before it would collide with the next begin value.
		/// </summary>
		public static readonly int ARM40_Arm40ApplicationDefinition_RANGE_BEGIN = - 15100;
		public static readonly int ARM40_Arm40ApplicationDefinition_IdentityProperties_is_invalid = ARM40_Arm40ApplicationDefinition_RANGE_BEGIN - 1;
		
		public static readonly int ARM40_Arm40Application_RANGE_BEGIN = - 15150;
		public static readonly int ARM40_Arm40Application_ApplicationDefinition_is_null = ARM40_Arm40Application_RANGE_BEGIN - 1;
		public static readonly int ARM40_Arm40Application_ApplicationDefinition_is_invalid = ARM40_Arm40Application_RANGE_BEGIN - 2;
		public static readonly int ARM40_Arm40Application_context_value_index_out_of_bound = ARM40_Arm40Application_RANGE_BEGIN - 3;
		public static readonly int ARM40_Arm40Application_context_value_array_is_null = ARM40_Arm40Application_RANGE_BEGIN - 4;
		
		/// <summary>
		/// The largest block, from -15201 to -15209, covers null inputs, bad context values and
		/// state errors such as calling unblock without block.
		/// </summary>
		public static readonly int ARM40_Arm40Transaction_RANGE_BEGIN = - 15200;
		public static readonly int ARM40_Arm40Transaction_Application_is_null = ARM40_Arm40Transaction_RANGE_BEGIN - 1;
		public static readonly int ARM40_Arm40Transaction_TransactionDefinition_is_null = ARM40_Arm40Transaction_RANGE_BEGIN - 2;
		public static readonly int ARM40_Arm40Transaction_context_value_index_out_of_bound = ARM40_Arm40Transaction_RANGE_BEGIN - 3;
		public static readonly int ARM40_Arm40Transaction_context_values_array_is_null = ARM40_Arm40Transaction_RANGE_BEGIN - 4;
		public static readonly int ARM40_Arm40Transaction_tran_context_subbuffer_will_not_be_created = ARM40_Arm40Transaction_RANGE_BEGIN - 5;
		public static readonly int ARM40_Arm40Transaction_transaction_is_inactive = ARM40_Arm40Transaction_RANGE_BEGIN - 6;
		public static readonly int ARM40_Arm40Transaction_transaction_is_active = ARM40_Arm40Transaction_RANGE_BEGIN - 7;
		public static readonly int ARM40_Arm40Transaction_unblock_without_block = ARM40_Arm40Transaction_RANGE_BEGIN - 8;
		public static readonly int ARM40_Arm40Transaction_unbind_without_bind = ARM40_Arm40Transaction_RANGE_BEGIN - 9;

		public static readonly int ARM40_Arm40TransactionDefinition_RANGE_BEGIN = - 15250;
		public static readonly int ARM40_Arm40TransactionDefinition_ApplicationDefinition_is_null = ARM40_Arm40TransactionDefinition_RANGE_BEGIN - 1;
		public static readonly int ARM40_Arm40TransactionDefinition_ApplicationDefinition_is_invalid = ARM40_Arm40TransactionDefinition_RANGE_BEGIN - 2;
		public static readonly int ARM40_Arm40TransactionDefinition_IdentityProperties_is_invalid = ARM40_Arm40TransactionDefinition_RANGE_BEGIN - 3;

		/// <summary>
		/// Metric group definition errors are -15301 and -15302.
		/// </summary>
		public static readonly int ARM40_Arm40MetricGroupDefinition_RANGE_BEGIN = - 15300;
		public static readonly int ARM40_Arm40MetricGroupDefinition_definition_index_out_of_bound = ARM40_Arm40MetricGroupDefinition_RANGE_BEGIN - 1;
		public static readonly int ARM40_Arm40MetricGroupDefinition_definition_array_is_null = ARM40_Arm40MetricGroupDefinition_RANGE_BEGIN - 2;
		
		/// <summary>
		/// Metric group errors run from -15351 to -15357.
		/// </summary>
		public static readonly int ARM40_Arm40MetricGroup_RANGE_BEGIN = - 15350;
		public static readonly int ARM40_Arm40MetricGroup_metric_index_out_of_bound = ARM40_Arm40MetricGroup_RANGE_BEGIN - 1;
		public static readonly int ARM40_Arm40MetricGroup_metric_array_is_null = ARM40_Arm40MetricGroup_RANGE_BEGIN - 2;
		public static readonly int ARM40_Arm40MetricGroup_metric_array_entry_is_null = ARM40_Arm40MetricGroup_RANGE_BEGIN - 3;
		public static readonly int ARM40_Arm40MetricGroup_metric_array_is_invalid = ARM40_Arm40MetricGroup_RANGE_BEGIN - 4;
		public static readonly int ARM40_Arm40MetricGroup_metric_array_and_ArmMetricGroupDefinition_mismatch = ARM40_Arm40MetricGroup_RANGE_BEGIN - 5;
		public static readonly int ARM40_Arm40MetricGroup_MetricGroupDefinition_is_null = ARM40_Arm40MetricGroup_RANGE_BEGIN - 6;
		public static readonly int ARM40_Arm40MetricGroup_MetricGroupDefinition_is_invalid = ARM40_Arm40MetricGroup_RANGE_BEGIN - 7;

		/// <summary>
		/// Metric definition errors are -15401 and -15402.
		/// </summary>
		public static readonly int ARM40_Arm40MetricDefinition_RANGE_BEGIN = - 15400;
		public static readonly int ARM40_Arm40MetricDefinition_ApplicationDefinition_is_null = ARM40_Arm40MetricDefinition_RANGE_BEGIN - 1;
		public static readonly int ARM40_Arm40MetricDefinition_ApplicationDefinition_is_invalid = ARM40_Arm40MetricDefinition_RANGE_BEGIN - 2;
		
		public static readonly int ARM40_Arm40Metric_RANGE_BEGIN = - 15450;
		public static readonly int ARM40_Arm40Metric_ArmMetricDefinition_is_null = ARM40_Arm40Metric_RANGE_BEGIN - 1;
		public static readonly int ARM40_Arm40Metric_ArmMetricDefinition_is_invalid = ARM40_Arm40Metric_RANGE_BEGIN - 2;
		
		/// <summary>
		/// From here on, each block defines one or a few codes, such as -15501, -15551, -15601 and
		/// -15651.
		/// </summary>
		public static readonly int ARM40_Arm40TransactionWithMetricsDefinition_RANGE_BEGIN = - 15500;
		public static readonly int ARM40_Arm40TransactionWithMetricsDefinition_ArmMetricDefinitionGroup_is_invalid = ARM40_Arm40TransactionWithMetricsDefinition_RANGE_BEGIN - 1;

		public static readonly int ARM40_Arm40TranReportWithMetrics_RANGE_BEGIN = - 15550;
		public static readonly int ARM40_Arm40TranReportWithMetrics_ArmTransactionWithMetricsDefinition_is_invalid = ARM40_Arm40TranReportWithMetrics_RANGE_BEGIN - 1;

		public static readonly int ARM40_Arm40TransactionWithMetrics_RANGE_BEGIN = - 15600;
		public static readonly int ARM40_Arm40TransactionWithMetrics_ArmTransactionWithMetricsDefinition_is_invalid = ARM40_Arm40TransactionWithMetrics_RANGE_BEGIN - 1;

		public static readonly int ARM40_Arm40MetricString_RANGE_BEGIN = - 15650;
		public static readonly int ARM40_Arm40MetricString_string_too_long = ARM40_Arm40MetricString_RANGE_BEGIN - 1;

		/// <summary>
		/// Token errors run from -15701 to -15704. This is the last block above ARM40_RANGE_END
		/// (-15999), which leaves room for new blocks starting at -15750.
		/// </summary>
		public static readonly int ARM40_Arm40Token_RANGE_BEGIN = - 15700;
		public static readonly int ARM40_Arm40Token_constructor_array_is_null = ARM40_Arm40Token_RANGE_BEGIN - 1;
		public static readonly int ARM40_Arm40Token_INVALID_INPUT_ARRAY = ARM40_Arm40Token_RANGE_BEGIN - 2;
		public static readonly int ARM40_Arm40Token_INVALID_OFFSET = ARM40_Arm40Token_RANGE_BEGIN - 3;
		public static readonly int ARM40_Arm40Token_LENGTH_ERROR = ARM40_Arm40Token_RANGE_BEGIN - 4;
	}
}
