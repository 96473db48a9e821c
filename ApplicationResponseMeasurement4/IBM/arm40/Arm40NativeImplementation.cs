/*
 * Forwards each ARM 4.0 call from managed callers to the native agent through
 * native.Arm40NativeMethods. Byte-array IDs and correlators are turned into native.arm_id_t and
 * arm_correlator_t objects, and Object[] sub-buffer arguments become unmanaged buffers via
 * native.Arm40SubbuffersConvertor. Most calls follow the same path: copy inputs into fixed-size
 * native structures and build an unmanaged sub-buffer. Then call native code inside a try block
 * that turns any exception into ARM40_MISC_Native_call_failed, copy outputs back into
 * caller-supplied arrays, and free the sub-buffer memory. Helpers at the end convert between
 * strings and byte arrays.
 */
using System;
using System.Text;
using System.Timers;
using System.Runtime.InteropServices;

namespace IBM.arm40
{
    /// <summary>
    /// Holds no fields; every method builds and releases its own native structures, so calls share
    /// no state between them.
    /// </summary>
    public class Arm40NativeImplementation : Arm40NativeInterface
    {

        ///// <summary>
        ///// Parameterized function to invoke the native function arm_register_application to register
        ///// an application with the agent.
        ///// @param applicationName
        ///// @param inAppIDBytes
        ///// @param flags
        ///// @param objects
        ///// @param outAppIDBytes
        ///// @return an int representing ARM_GOOD, if the application is registered properly 
        ///// ARM_BAD, if there is any failure            
        ///// </summary>
        public int armRegisterApplication(String applicationName, byte[] inAppIdBytes,
                                          int flags, Object[] objects, byte[] outAppIdBytes)
        {
            // Overwritten by the native result, or by ARM40_MISC_Native_call_failed if the native
            // call or the output copy throws.
            Int32 retCode = 0;
            native.arm_id_t input_app_id = new native.arm_id_t();
            // A supplied ID is copied into a fresh ID_SIZE buffer, so a shorter input leaves
            // trailing zero bytes. Input longer than ID_SIZE makes CopyTo throw before the try
            // block, so that exception reaches the caller.
            if (inAppIdBytes != null && inAppIdBytes.Length > 0)
            {
                input_app_id.u_id = new byte[Arm40Control.ID_SIZE];
                inAppIdBytes.CopyTo(input_app_id.u_id, 0);
            }
            else
            {
                // With no ID supplied, the native call receives null in place of an input ID.
                input_app_id = null;
            }
            native.arm_id_out_t output_app_id = new native.arm_id_out_t();
            // The output buffer is preallocated at ID_SIZE so the native side has room to write
            // the ID the agent assigns.
            output_app_id.u_id = new byte[Arm40Control.ID_SIZE];
            // Converts the objects array into unmanaged sub-buffer memory. That memory is released
            // at the end of this method, after the try block, whether the native call succeeded or
            // threw.
            native.arm_buffer4_t app_subbuffer = native.Arm40SubbuffersConvertor.convertAppSubbuffer(objects);
            try
            {
                retCode = native.Arm40NativeMethods.arm_register_application(
                      applicationName,
                      input_app_id,
                      flags,
                      ref app_subbuffer,
                      output_app_id);
                // When the caller's buffer has the same length as the output ID, the agent's ID is
                // returned; any other length gets the input ID copied instead. Both copies run
                // inside the try block, so a copy that throws turns a native success into
                // ARM40_MISC_Native_call_failed.
                if (output_app_id.u_id.Length == outAppIdBytes.Length)
                    output_app_id.u_id.CopyTo(outAppIdBytes, 0);
                else
                    input_app_id.u_id.CopyTo(outAppIdBytes, 0);
            }
            catch (Exception nativeException)
            {
                // Any exception, whether from marshalling, the native call or the output copy, is
                // written to the console and reported only as an error code.
                System.Console.WriteLine(nativeException.Message);
                retCode = Arm40ErrorCodes.ARM40_MISC_Native_call_failed;
            }

            // Reads the unmanaged slot array back into a managed struct to get the pointers the
            // convertor allocated. They are released with FreeCoTaskMem, so the convertor must
            // have allocated them with Marshal.AllocCoTaskMem.
            var array = (native.arm_subbuffer_array_t)Marshal.PtrToStructure(app_subbuffer.subbuffer_array, typeof(native.arm_subbuffer_array_t));
            // Slot 0 holds the application identity, whose name and property arrays are separate
            // allocations. They are freed before the loop frees slot 0, because their pointers are
            // read out of that slot's memory.
            if (!array.values[0].Equals(IntPtr.Zero))
            {
                var identity = (native.arm_subbuffer_app_identity_t)Marshal.PtrToStructure(array.values[0], typeof(native.arm_subbuffer_app_identity_t));
                Marshal.FreeCoTaskMem(identity.context_name_array);
                Marshal.FreeCoTaskMem(identity.identity_property_array);
            }
            // Frees the first five slots, skipping zero pointers for sub-buffers that were not
            // built, and then frees the slot array itself.
            for (int i = 0; i < 5; i++)
                if (!array.values[i].Equals(IntPtr.Zero))
                    Marshal.FreeCoTaskMem(array.values[i]);
            Marshal.FreeCoTaskMem(app_subbuffer.subbuffer_array);
            return retCode;
        }

        ///// <summary>
        ///// Parameterized function to invoke the native function arm_destroy_application to delete
        ///// an application from the agent.
        ///// @param applicationID
        ///// @param flags
        ///// @param objectArray
        ///// @return an int representing ARM_GOOD, if the application is destroyed properly 
        ///// ARM_BAD, if there is any failure            
        ///// </summary>
        public int armDestroyApplication(byte[] applicationID, int flags, Object[] objectArray)
        {
            Int32 retCode = 0;
            native.arm_id_t input_app_id = new native.arm_id_t();
            input_app_id.u_id = new byte[Arm40Control.ID_SIZE];
            // applicationID is required: it is copied without a null check and outside the try
            // block, so a null ID or one longer than ID_SIZE throws to the caller.
            applicationID.CopyTo(input_app_id.u_id, 0);
            try
            {
                // Passes null instead of a sub-buffer, so objectArray is not forwarded and no
                // unmanaged memory needs releasing afterward.
                retCode = native.Arm40NativeMethods.arm_destroy_application(input_app_id, flags, null);
            }
            catch (Exception)
            {
                System.Console.WriteLine("error in arm destory application");
                retCode = Arm40ErrorCodes.ARM40_MISC_Native_call_failed;
            }
            return retCode;
        }

        ///// <summary>
        ///// Parameterized function to invoke the native function arm_register_transaction to
        ///// register a transaction that will be executed in the context of an application.
        ///// @param inputAppIdBytes
        ///// @param tranName
        ///// @param inTransIdBytes
        ///// @param flags
        ///// @param objects
        ///// @param outTransIdBytes
        ///// @return an int representing ARM_GOOD, if the transaction is registered properly 
        ///// ARM_BAD, if there is any failure            
        ///// </summary>
        public int armRegisterTransaction(byte[] inputAppIdBytes, String tranName, byte[] inTransIdBytes,
                                          int flags, Object[] objects, byte[] outTransIdBytes)
        {
            Int32 retCode = 0;
            native.arm_id_t input_app_id = new native.arm_id_t();
            input_app_id.u_id = new byte[Arm40Control.ID_SIZE];
            // Unlike the transaction ID, the application ID is copied without a null check, and an
            // array longer than ID_SIZE throws before the try block.
            inputAppIdBytes.CopyTo(input_app_id.u_id, 0);
            native.arm_id_t input_tran_id = new native.arm_id_t();
            native.arm_id_out_t output_tran_id;

            // A missing or empty transaction ID is sent to the native call as null.
            if (inTransIdBytes != null && inTransIdBytes.Length > 0)
            {
                input_tran_id.u_id = new byte[Arm40Control.ID_SIZE];
                inTransIdBytes.CopyTo(input_tran_id.u_id, 0);
            }
            else
            {
                input_tran_id = null;
            }
            output_tran_id = new native.arm_id_out_t();
            output_tran_id.u_id = new byte[Arm40Control.ID_SIZE];

            // Builds the transaction sub-buffers; the cleanup below reads the transaction identity
            // from slot 0 and metric bindings from slot 1.
            native.arm_buffer4_t tran_subbuffer = native.Arm40SubbuffersConvertor.convertTransSubbuffer(objects);

            try
            {
                retCode = native.Arm40NativeMethods.arm_register_transaction(
                          input_app_id,
                          tranName,
                          input_tran_id,
                          flags,
                          ref tran_subbuffer,
                          output_tran_id);
                // Same output rule as for applications: a caller buffer of matching length
                // receives the agent's ID, and any other length receives the input ID.
                if (output_tran_id.u_id.Length == outTransIdBytes.Length)
                    output_tran_id.u_id.CopyTo(outTransIdBytes, 0);
                else
                    input_tran_id.u_id.CopyTo(outTransIdBytes, 0);
            }
            catch (Exception nativeException)
            {
                System.Console.WriteLine(nativeException.Message);
                retCode = Arm40ErrorCodes.ARM40_MISC_Native_call_failed;
            }

            var array = (native.arm_subbuffer_array_t)Marshal.PtrToStructure(tran_subbuffer.subbuffer_array, typeof(native.arm_subbuffer_array_t));
            // Nested arrays in slots 0 and 1 are freed first, because their pointers live inside
            // the slot structures that the loop below frees.
            if (!array.values[0].Equals(IntPtr.Zero))
            {
                var identity = (native.arm_subbuffer_tran_identity_t)Marshal.PtrToStructure(array.values[0], typeof(native.arm_subbuffer_tran_identity_t));
                Marshal.FreeCoTaskMem(identity.context_name_array);
                Marshal.FreeCoTaskMem(identity.identity_property_array);
            }
            if (!array.values[1].Equals(IntPtr.Zero))
            {
                var metric = (native.arm_subbuffer_metric_bindings_t)Marshal.PtrToStructure(array.values[1], typeof(native.arm_subbuffer_metric_bindings_t));
                Marshal.FreeCoTaskMem(metric.metric_binding_array);
            }

            for (int i = 0; i < 5; i++)
                if (!array.values[i].Equals(IntPtr.Zero))
                    Marshal.FreeCoTaskMem(array.values[i]);
            Marshal.FreeCoTaskMem(tran_subbuffer.subbuffer_array);
            return retCode;
        }

        ///// <summary>
        ///// Parameterized function to invoke the native function arm_register_metric to register
        ///// a metric with the agent.
        ///// @param applicationID
        ///// @param metricName
        ///// @param format
        ///// @param usage
        ///// @param unit
        ///// @param inputMetricID
        ///// @param flags
        ///// @param objects
        ///// @param outputMetricID
        ///// @return an int representing ARM_GOOD, if the metric is registered properly 
        ///// ARM_BAD, if there is any failure            
        ///// </summary>
        public int armRegisterMetric(byte[] applicationID, String metricName, sbyte format,
                                      short usage, String unit, byte[] inputMetricID,
                                      int flags, Object[] objects, byte[] outputMetricID)
        {
            Int32 retCode = 0;
            native.arm_id_t input_app_id = new native.arm_id_t();
            input_app_id.u_id = new byte[Arm40Control.ID_SIZE];
            applicationID.CopyTo(input_app_id.u_id, 0);
            native.arm_id_t input_metric_id = new native.arm_id_t();

            if (inputMetricID != null && inputMetricID.Length > 0)
            {
                input_metric_id.u_id = new byte[Arm40Control.ID_SIZE];
                inputMetricID.CopyTo(input_metric_id.u_id, 0);
            }
            else
            {
                input_metric_id = null;
            }
            native.arm_id_out_t output_metric_id = new native.arm_id_out_t();
            output_metric_id.u_id = new byte[Arm40Control.ID_SIZE];
            try
            {
                // No sub-buffer is passed for metrics, so objects is not forwarded and nothing is
                // freed after the call. The sbyte format is cast to byte, which keeps the bit
                // pattern: a format of -1 reaches the native side as 255.
                retCode = IBM.arm40.native.Arm40NativeMethods.arm_register_metric(
                                        input_app_id,
                                        metricName,
                                        (byte)format,
                                        usage,
                                        unit,
                                        input_metric_id,
                                        flags,
                                        null,
                                        output_metric_id);
                // Follows the same output rule as the registration methods above, returning the
                // agent's ID only when the lengths match.
                if (output_metric_id.u_id.Length == outputMetricID.Length)
                {
                    output_metric_id.u_id.CopyTo(outputMetricID, 0);
                }
                else
                    input_metric_id.u_id.CopyTo(outputMetricID, 0);

            }
            catch (Exception nativeException)
            {
                System.Console.WriteLine(nativeException.Message);
                retCode = Arm40ErrorCodes.ARM40_MISC_Native_call_failed;
            }
            return retCode;
        }

        ///// <summary>
        ///// Parameterized function to invoke the native function arm_start_application to register
        ///// the start of a new control session of an application.
        ///// @param appIdBytes
        ///// @param groupName
        ///// @param instanceName
        ///// @param flags
        ///// @param objects
        ///// @param appHandle
        ///// @return an int representing ARM_GOOD, if the application is started properly 
        ///// ARM_BAD, if there is any failure            
        ///// </summary>
        public int armStartApplication(byte[] appIdBytes, String groupName, String instanceName,
                                   int flags, Object[] objects, ref long appHandle)
        {
            Int32 retCode = 0;
            native.arm_id_t app_id = new native.arm_id_t();
            app_id.u_id = new byte[Arm40Control.ID_SIZE];
            // appIdBytes must be non-null and at most ID_SIZE bytes; it is copied outside the try
            // block, so a bad ID throws to the caller.
            appIdBytes.CopyTo(app_id.u_id, 0);
            // Application context sub-buffer; slot 0 holds the context whose value array is freed
            // separately below.
            native.arm_buffer4_t app_context = native.Arm40SubbuffersConvertor.convertAppContextSubbuffer(objects);
            try
            {
                // appHandle receives the handle written by the native call; this is the value
                // armStartTransaction and armStopApplication take as their application handle.
                retCode = native.Arm40NativeMethods.arm_start_application(
                      app_id,
                      groupName,
                      instanceName,
                      flags,
                      ref app_context,
                      out appHandle);
            }
            catch (Exception nativeException)
            {
                System.Console.WriteLine(nativeException.Message);
                retCode = Arm40ErrorCodes.ARM40_MISC_Native_call_failed;
            }

            var array = (native.arm_subbuffer_array_t)Marshal.PtrToStructure(app_context.subbuffer_array, typeof(native.arm_subbuffer_array_t));
            // Frees the context value array before the loop frees slot 0, which holds its pointer.
            if (!array.values[0].Equals(IntPtr.Zero))
            {
                var identity = (native.arm_subbuffer_app_context_t)Marshal.PtrToStructure(array.values[0], typeof(native.arm_subbuffer_app_context_t));
                Marshal.FreeCoTaskMem(identity.context_value_array);
            }
            for (int i = 0; i < 5; i++)
                if (!array.values[i].Equals(IntPtr.Zero))
                    Marshal.FreeCoTaskMem(array.values[i]);
            Marshal.FreeCoTaskMem(app_context.subbuffer_array);
            return retCode;
        }

        /// <summary>
        /// Starts a transaction under an application handle from armStartApplication, optionally
        /// linked to a parent correlator. It returns the new transaction handle through transHandle
        /// and the current correlator through outCurrCorrelator.
        /// </summary>
        public int armStartTransaction(long appHandle, byte[] tranIdBytes, byte[] inputParentCorr,
                                       int parentCorrOffset, int flags, Object[] objects,
                                       byte[] outCurrCorrelator ,ref long transHandle)
        {
            Int32 retCode = 0;
            native.arm_id_t tran_id_t = new native.arm_id_t();
            tran_id_t.u_id = new byte[Arm40Control.ID_SIZE];
            tranIdBytes.CopyTo(tran_id_t.u_id, 0);
            native.arm_correlator_t inputParentCorrelator = null;
            native.arm_correlator_t outCurrentCorrelator;

            // Only the bytes from parentCorrOffset onward are taken, capped at the opaque buffer's
            // length. For example, if opaque held 512 bytes, a 100-byte array at offset 4 would
            // copy 96 bytes and leave the rest zero. Without a parent correlator, null is passed.
            if (inputParentCorr != null)
            {
                inputParentCorrelator = new native.arm_correlator_t();
                Array.Copy(inputParentCorr, parentCorrOffset, inputParentCorrelator.opaque, 0, Math.Min(inputParentCorr.Length - parentCorrOffset, inputParentCorrelator.opaque.Length));
            }
            outCurrentCorrelator = new native.arm_correlator_t();

            // Transaction context sub-buffer; the cleanup below frees context values from slot 0
            // and metric values from slot 4.
            native.arm_buffer4_t tran_context = native.Arm40SubbuffersConvertor.convertTransContextSubbuffer(objects);


            try
            {
                // The flags argument is not forwarded; the native call receives the literal zero
                // noted below in that position.
                retCode = native.Arm40NativeMethods.arm_start_transaction(
                                     appHandle,
                                     tran_id_t,
                                     inputParentCorrelator,
                                     0, /* unused but must be zero */
                                     ref tran_context,
                                     out transHandle,
                                     outCurrentCorrelator);
                // Copies the whole opaque correlator into outCurrCorrelator from index 0. If the
                // caller's array is shorter than opaque, CopyTo throws and the catch reports
                // ARM40_MISC_Native_call_failed even though the native call returned.
                outCurrentCorrelator.opaque.CopyTo(outCurrCorrelator, 0);
            }
            catch (Exception nativeException)
            {
                System.Console.WriteLine(nativeException.Message);
                retCode = Arm40ErrorCodes.ARM40_MISC_Native_call_failed;
            }
            var array = (native.arm_subbuffer_array_t)Marshal.PtrToStructure(tran_context.subbuffer_array, typeof(native.arm_subbuffer_array_t));
            if (!array.values[0].Equals(IntPtr.Zero))
            {
                var identity = (native.arm_subbuffer_tran_context_t)Marshal.PtrToStructure(array.values[0], typeof(native.arm_subbuffer_tran_context_t));
                Marshal.FreeCoTaskMem(identity.context_value_array);
            }
            // Here slot 4 carries the metric values, unlike armUpdateTransaction, which frees them
            // from slot 0.
            if (!array.values[4].Equals(IntPtr.Zero))
            {
                var metric = (native.arm_subbuffer_metric_values_t)Marshal.PtrToStructure(array.values[4], typeof(native.arm_subbuffer_metric_values_t));
                Marshal.FreeCoTaskMem(metric.metric_value_array);
            }

            for (int i = 0; i < 5; i++)
                if (!array.values[i].Equals(IntPtr.Zero))
                    Marshal.FreeCoTaskMem(array.values[i]);
            Marshal.FreeCoTaskMem(tran_context.subbuffer_array);
            return retCode;
        }

        public int armStopApplication(long appHandle, int flags, Object[] objectArray)
        {
            Int32 retCode = 0;
            try
            {
                // Zero flags and a null sub-buffer are passed regardless of the flags and
                // objectArray arguments, so nothing needs freeing.
                retCode = IBM.arm40.native.Arm40NativeMethods.arm_stop_application(appHandle, 0, null);
            }
            catch (Exception nativeException)
            {
                System.Console.WriteLine(nativeException.Message);
                retCode = Arm40ErrorCodes.ARM40_MISC_Native_call_failed;
            }

            return retCode;
        }

        public int armStopTransaction(long startHandle, int tranStatus, int flags, Object[] objectArray)
        {
            Int32 retCode = 0;
            // Only the top-level slots and the slot array are released after this call; no nested
            // arrays are freed for the stop buffer.
            native.arm_buffer4_t tran_buffer = native.Arm40SubbuffersConvertor.convertTransStopSubbuffer(objectArray);
            try
            {
                retCode = IBM.arm40.native.Arm40NativeMethods.arm_stop_transaction(startHandle,
                                             tranStatus, 0/* unused */, ref tran_buffer);
            }
            catch (Exception nativeException)
            {
                System.Console.WriteLine(nativeException.Message);
                retCode = Arm40ErrorCodes.ARM40_MISC_Native_call_failed;
            }
            var array = (native.arm_subbuffer_array_t)Marshal.PtrToStructure(tran_buffer.subbuffer_array, typeof(native.arm_subbuffer_array_t));
            for (int i = 0; i < 5; i++)
                if (!array.values[i].Equals(IntPtr.Zero))
                    Marshal.FreeCoTaskMem(array.values[i]);
            Marshal.FreeCoTaskMem(tran_buffer.subbuffer_array);
            return retCode;
        }


        public int armUpdateTransaction(long startHandle, int flags, Object[] objects)
        {
            Int32 retCode = 0;
            // Metric values occupy slot 0 of this buffer, so their value array is freed from there
            // below.
            native.arm_buffer4_t tran_update = native.Arm40SubbuffersConvertor.convertTransMetricValues(objects);
            try
            {
                retCode = native.Arm40NativeMethods.arm_update_transaction(startHandle,
                                                 flags, ref tran_update);
            }
            catch (Exception nativeException)
            {
                System.Console.WriteLine(nativeException.Message);
                retCode = Arm40ErrorCodes.ARM40_MISC_Native_call_failed;
            }


            var array = (native.arm_subbuffer_array_t)Marshal.PtrToStructure(tran_update.subbuffer_array, typeof(native.arm_subbuffer_array_t));
            if (!array.values[0].Equals(IntPtr.Zero))
            {
                var metric = (native.arm_subbuffer_metric_values_t)Marshal.PtrToStructure(array.values[0], typeof(native.arm_subbuffer_metric_values_t));
                Marshal.FreeCoTaskMem(metric.metric_value_array);
            }
            for (int i = 0; i < 5; i++)
                if (!array.values[i].Equals(IntPtr.Zero))
                    Marshal.FreeCoTaskMem(array.values[i]);
            Marshal.FreeCoTaskMem(tran_update.subbuffer_array);
            return retCode;
        }

        public int armDiscardTransaction(long startHandle, int flags, Object[] objectArray)
        {
            Int32 retCode = 0;
            // A default buffer is passed instead of converting objectArray, and no unmanaged
            // cleanup follows the call.
            native.arm_buffer4_t tran_buffer = new native.arm_buffer4_t();
            try
            {
                retCode = IBM.arm40.native.Arm40NativeMethods.arm_discard_transaction(
                                                 startHandle, flags, ref tran_buffer);
            }
            catch (Exception nativeException)
            {
                System.Console.WriteLine(nativeException.Message);
                retCode = Arm40ErrorCodes.ARM40_MISC_Native_call_failed;
            }

            return retCode;
        }


        //Not needed for Java and not implemented in native either
        public int armBlockTransaction(long startHandle, int flags, Object[] objectArray, long[] blockHandle)
        {
            return 0;
        }

        //Not needed for Java and not implemented in native either
        public int armUnblockTransaction(long startHandle, long blockHandle, int flags, Object[] objectArray)
        {
            return 0;
        }
        //Not needed for Java and not implemented in native either
        public int armBindThread(long startHandle, int flags, Object[] objectArray)
        {
            return 0;
        }
        //Not needed for Java and not implemented in native either
        public int armUnbindThread(long startHandle, int flags, Object[] objectArray)
        {
            return 0;
        }

        /// <summary>
        /// Reports a transaction measured elsewhere in one call, supplying its status, response
        /// time and stop time together with optional parent and current correlators.
        /// </summary>
        public int armReportTransaction(long applicationHandle, byte[] tranIdBytes, int tranStatus,
                                long responseTime, long stopTime, byte[] inputParentCorrelator,
                                int parentCorrOffset, byte[] currentCorrelator,
                                int currentCorrOffset, int flags, Object[] objectArray)
        {
            Int32 retCode = 0;
            native.arm_id_t tran_id_t = new native.arm_id_t();
            tran_id_t.u_id = new byte[Arm40Control.ID_SIZE];
            // tranIdBytes is copied outside the try block, so a null ID or one longer than ID_SIZE
            // throws to the caller.
            tranIdBytes.CopyTo(tran_id_t.u_id, 0);
            native.arm_correlator_t parentCorrelator = null;
            native.arm_correlator_t currentCorrelatorValue;

            if (inputParentCorrelator != null)
            {
                parentCorrelator = new native.arm_correlator_t();
                Array.Copy(inputParentCorrelator, parentCorrOffset, parentCorrelator.opaque, 0, Math.Min(inputParentCorrelator.Length - parentCorrOffset, parentCorrelator.opaque.Length));
            }
            // Each correlator is copied only when supplied, using the same offset and length cap
            // as armStartTransaction; a correlator that is not supplied is passed as null.
            currentCorrelatorValue = null;
            if (currentCorrelator != null)
            {

                currentCorrelatorValue = new native.arm_correlator_t();
                Array.Copy(currentCorrelator, currentCorrOffset, currentCorrelatorValue.opaque, 0, Math.Min(currentCorrelator.Length - currentCorrOffset, currentCorrelatorValue.opaque.Length));
            }

            // Report sub-buffer; the cleanup below frees context values from slot 0 and metric
            // values from slot 1.
            native.arm_buffer4_t tran_report = native.Arm40SubbuffersConvertor.convertTranReportSubbuffer(objectArray);

            flags = 1; // The native call is made with a hard coded flag value.
            try
            {
                retCode = IBM.arm40.native.Arm40NativeMethods.arm_report_transaction(
                                     applicationHandle,
                                     tran_id_t,
                                     tranStatus,
                                     responseTime,
                                     stopTime,
                                     parentCorrelator,
                                     currentCorrelatorValue,
                                     flags,
                                     ref tran_report);
            }
            catch (Exception nativeException)
            {
                System.Console.WriteLine(nativeException.Message);
                retCode = Arm40ErrorCodes.ARM40_MISC_Native_call_failed;
            }
            var array = (native.arm_subbuffer_array_t)Marshal.PtrToStructure(tran_report.subbuffer_array, typeof(native.arm_subbuffer_array_t));
            if (!array.values[0].Equals(IntPtr.Zero))
            {
                var identity = (native.arm_subbuffer_tran_context_t)Marshal.PtrToStructure(array.values[0], typeof(native.arm_subbuffer_tran_context_t));
                Marshal.FreeCoTaskMem(identity.context_value_array);
            }
            if (!array.values[1].Equals(IntPtr.Zero))
            {
                var metric = (native.arm_subbuffer_metric_values_t)Marshal.PtrToStructure(array.values[1], typeof(native.arm_subbuffer_metric_values_t));
                Marshal.FreeCoTaskMem(metric.metric_value_array);
            }

            for (int i = 0; i < 5; i++)
                if (!array.values[i].Equals(IntPtr.Zero))
                    Marshal.FreeCoTaskMem(array.values[i]);
            Marshal.FreeCoTaskMem(tran_report.subbuffer_array);
            return retCode;
        }

        /// <summary>
        /// Asks the agent for a correlator for a transaction without starting it. The result goes
        /// into outCurrCorrelator, which must be at least as long as the opaque buffer; otherwise
        /// the copy throws and the catch reports ARM40_MISC_Native_call_failed.
        /// </summary>
        public int armGenerateCorrelator(long applicationHandle, byte[] tranIdBytes, byte[] inputParentCorrelator,
                                         int parentCorrOffset, int flags, Object[] objectArray, byte[] outCurrCorrelator)
        {
            Int32 retCode = 0;
            native.arm_id_t tran_id_t = new native.arm_id_t();
            tran_id_t.u_id = new byte[Arm40Control.ID_SIZE];
            tranIdBytes.CopyTo(tran_id_t.u_id, 0);
            native.arm_correlator_t parentCorrelator = null;
            if (inputParentCorrelator != null)
            {
                parentCorrelator = new native.arm_correlator_t();
                Array.Copy(inputParentCorrelator, parentCorrOffset, parentCorrelator.opaque, 0, Math.Min(inputParentCorrelator.Length - parentCorrOffset, parentCorrelator.opaque.Length));
            }
            native.arm_correlator_t currentCorrelator = new native.arm_correlator_t();
            native.arm_buffer4_t correlator_parameters =
                           native.Arm40SubbuffersConvertor.convertGeneCorrelatorSubbuffer(objectArray);
            try
            {
                retCode = IBM.arm40.native.Arm40NativeMethods.arm_generate_correlator(
                                      applicationHandle,
                                      tran_id_t,
                                      parentCorrelator,
                                      flags,
                                      ref correlator_parameters,
                                      currentCorrelator);
                currentCorrelator.opaque.CopyTo(outCurrCorrelator, 0);
            }
            catch (Exception nativeException)
            {
                System.Console.WriteLine(nativeException.Message);
                retCode = Arm40ErrorCodes.ARM40_MISC_Native_call_failed;
            }
            var array = (native.arm_subbuffer_array_t)Marshal.PtrToStructure(correlator_parameters.subbuffer_array, typeof(native.arm_subbuffer_array_t));
            // Slot 0 holds transaction context values here, as in armStartTransaction, so their
            // value array is freed before the slot.
            if (!array.values[0].Equals(IntPtr.Zero))
            {
                var identity = (native.arm_subbuffer_tran_context_t)Marshal.PtrToStructure(array.values[0], typeof(native.arm_subbuffer_tran_context_t));
                Marshal.FreeCoTaskMem(identity.context_value_array);
            }
            for (int i = 0; i < 5; i++)
                if (!array.values[i].Equals(IntPtr.Zero))
                    Marshal.FreeCoTaskMem(array.values[i]);
            Marshal.FreeCoTaskMem(correlator_parameters.subbuffer_array);
            return retCode;
        }

        //Not needed for Java and not implemented in native either
        public int armGetCorrelatorLength(byte[] correlator, int offset, int[] intOutput)
        {
            return 0;
        }

        //Not needed for Java and not implemented in native either
        public int armGetCorrelatorFlags(byte[] correlator, int offset, int corrFlagNum, bool[] flag)
        {
            return 0;
        }

        //Not needed for Java and not implemented in native either
        public int armGetErrorMessage(int charset, int errorCode, sbyte[] message)
        {
            return 0;
        }


        /// <summary>
        /// The native call writes the arrival time directly into arrivalTime[0]. An empty array
        /// throws inside the try block and is reported as ARM40_MISC_Native_call_failed.
        /// </summary>
        public int armGetArrivalTime(long[] arrivalTime)
        {
            Int32 retCode = 0;
            try
            {
                retCode = native.Arm40NativeMethods.arm_get_arrival_time(out arrivalTime[0]);
            }
            catch (Exception nativeException)
            {
                System.Console.WriteLine(nativeException.Message);
                retCode = Arm40ErrorCodes.ARM40_MISC_Native_call_failed;
            }
            return retCode;
        }

        /// <summary>
        /// Any charset other than the UTF-8 constant is decoded as UTF-16 little-endian; in that
        /// case the bytes 41 00 decode to "A".
        /// </summary>
        public string nativeToString(int charset, byte[] message)
        {
            if (charset == Arm40Control.ENCODING_ARM_CHARSET_UTF8)
                return System.Text.Encoding.UTF8.GetString(message);
            else
                return Encoding.Unicode.GetString(message);
        }

        /// <summary>
        /// Inverse of nativeToString with the same charset rule: "A" becomes the single byte 41
        /// under UTF-8 and the two bytes 41 00 otherwise.
        /// </summary>
        public byte[] stringToNative(int charset, String value)
        {
            if (charset == Arm40Control.ENCODING_ARM_CHARSET_UTF8)
                return Encoding.UTF8.GetBytes(value);
            else
                return Encoding.Unicode.GetBytes(value);
        }

        /// <summary>
        /// Keeps only the low 8 bits of each UTF-16 char, producing one byte per char. 'A' (0x41)
        /// stays 0x41, while U+20AC becomes 0xAC, so characters above 0xFF are not preserved.
        /// </summary>
        public byte[] stringToAnsi(String value)
        {
            char[] valueChar = value.ToCharArray();
            byte[] bytes = new byte[valueChar.Length];
            for (int i = 0; i < valueChar.Length; i++)
            {
                bytes[i] = (byte)valueChar[i];
            }
            return bytes;
        }

        /// <summary>
        /// Returns true without inspecting the platform.
        /// </summary>
        public bool isLittleEndian()
        {
            return true;
        }

    }//End class Arm40NativeImplementation
}
