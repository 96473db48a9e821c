/*
 * Declares the agent entry points as P/Invoke externs. Identifiers, correlators and handles cross
 * as arm_id_t, arm_correlator_t and long values, and each call's sub-buffers arrive already
 * converted into an arm_buffer4_t. String name parameters are marshalled with the default
 * DllImport character set, not through the UTF-8 conversion used for sub-buffer text.
 */
using System;
using System.Runtime.InteropServices;

namespace IBM.arm40.native
{
    /// <summary>
    /// The functions of the ARM 4.0 C binding that the ARM agent library libarm4 exports.
    /// Every function returns the agent's error code, 0 on success.
    /// A null arm_id_t, arm_correlator_t or arm_buffer4_t[] is passed as NULL.
    /// </summary>
    public static class Arm40NativeMethods
    {
        /// <summary>
        /// The name carries no extension; the runtime adds the platform's file extension when it
        /// loads the library.
        /// </summary>
        private const String LIBRARY = "libarm4";

        /// <summary>
        /// Takes the buffer by reference, so a buffer must always be passed; the calls declared
        /// with arm_buffer4_t[] can pass null for NULL instead. The id of the registered
        /// application comes back in output_app_id.
        /// </summary>
        [DllImport(LIBRARY)]
        public static extern int arm_register_application(String app_name, arm_id_t input_app_id, int flags,
                                                          ref arm_buffer4_t buffer4, [Out] arm_id_out_t output_app_id);

        [DllImport(LIBRARY)]
        public static extern int arm_destroy_application(arm_id_t app_id, int flags, arm_buffer4_t[] buffer4);

        [DllImport(LIBRARY)]
        public static extern int arm_register_transaction(arm_id_t app_id, String tran_name, arm_id_t input_tran_id, int flags,
                                                          ref arm_buffer4_t buffer4, [Out] arm_id_out_t output_tran_id);

        [DllImport(LIBRARY)]
        public static extern int arm_register_metric(arm_id_t app_id, String metric_name, byte metric_format, short metric_usage,
                                                     String metric_unit, arm_id_t input_metric_id, int flags,
                                                     arm_buffer4_t[] buffer4, [Out] arm_id_out_t output_metric_id);

        /// <summary>
        /// The returned app_handle is the value that stop_application, start_transaction,
        /// report_transaction and generate_correlator take.
        /// </summary>
        [DllImport(LIBRARY)]
        public static extern int arm_start_application(arm_id_t app_id, String app_group, String app_instance, int flags,
                                                       ref arm_buffer4_t buffer4, out long app_handle);

        [DllImport(LIBRARY)]
        public static extern int arm_stop_application(long app_handle, int flags, arm_buffer4_t[] buffer4);

        /// <summary>
        /// Returns the transaction handle that stop, update and discard take, and fills
        /// current_correlator for the started transaction.
        /// </summary>
        [DllImport(LIBRARY)]
        public static extern int arm_start_transaction(long app_handle, arm_id_t tran_id, arm_correlator_t parent_correlator,
                                                       int flags, ref arm_buffer4_t buffer4, out long tran_handle,
                                                       [Out] arm_correlator_t current_correlator);

        [DllImport(LIBRARY)]
        public static extern int arm_stop_transaction(long tran_handle, int tran_status, int flags, ref arm_buffer4_t buffer4);

        [DllImport(LIBRARY)]
        public static extern int arm_update_transaction(long tran_handle, int flags, ref arm_buffer4_t buffer4);

        [DllImport(LIBRARY)]
        public static extern int arm_discard_transaction(long tran_handle, int flags, ref arm_buffer4_t buffer4);

        /// <summary>
        /// Reports a whole transaction in one call against the application handle and transaction
        /// id, with the status, response time and stop time passed in.
        /// </summary>
        [DllImport(LIBRARY)]
        public static extern int arm_report_transaction(long app_handle, arm_id_t tran_id, int tran_status, long response_time,
                                                        long stop_time, arm_correlator_t parent_correlator,
                                                        arm_correlator_t current_correlator, int flags, ref arm_buffer4_t buffer4);

        [DllImport(LIBRARY)]
        public static extern int arm_generate_correlator(long app_handle, arm_id_t tran_id, arm_correlator_t parent_correlator,
                                                         int flags, ref arm_buffer4_t buffer4, [Out] arm_correlator_t current_correlator);

        /// <summary>
        /// The opaque time obtained here can later go into an arrival-time sub-buffer; the
        /// convertor treats 0 as no arrival time.
        /// </summary>
        [DllImport(LIBRARY)]
        public static extern int arm_get_arrival_time(out long opaque_time);
    }
}
