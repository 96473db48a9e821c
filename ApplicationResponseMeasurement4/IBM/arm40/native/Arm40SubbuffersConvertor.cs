/*
 * Each public convert method takes the positional Object[] of one ARM call and hands each entry to
 * a builder. A builder returns IntPtr.Zero when its entry is absent or of another type; buffer
 * then places the resulting pointers into slots in argument order. Builders lay out their C
 * structure with Marshal through block. String arrays, metric bindings and metric values are
 * separate CoTaskMem allocations that the structure points to. The object positions a caller fills
 * need not match the slot each sub-buffer lands in, as the report conversion shows.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using IBM.arm40.transaction;
using IBM.arm40.tranreport;
using IBM.arm40.metric;

namespace IBM.arm40.native
{
    /// <summary>
    /// Turns the Object[] sub-buffer arrays that the Arm40 classes keep into the arm_buffer4_t of the
    /// ARM 4.0 C binding. Each buffer has five slots; a sub-buffer sits in the slot where
    /// Arm40NativeImplementation frees it, empty slots are null. Every sub-buffer is one native block
    /// that also holds its strings, so freeing the blocks that Arm40NativeImplementation frees releases all.
    /// Strings reach the agent as NUL-terminated UTF-8; those the classes keep native-encoded are decoded first.
    /// </summary>
    public static class Arm40SubbuffersConvertor
    {
        /// <summary>
        /// Every buffer reports five slots, however many sub-buffers a conversion passes. Unused
        /// trailing slots hold NULL, and more than five arguments would make the copy in buffer
        /// throw.
        /// </summary>
        private const int SUBBUFFER_SLOTS = 5;

        // sub-buffer formats of the ARM 4.0 C binding
        private const int ARM_SUBBUFFER_USER = 3;
        private const int ARM_SUBBUFFER_ARRIVAL_TIME = 4;
        private const int ARM_SUBBUFFER_METRIC_VALUES = 5;
        private const int ARM_SUBBUFFER_SYSTEM_ADDRESS = 6;
        private const int ARM_SUBBUFFER_DIAG_DETAIL = 7;
        private const int ARM_SUBBUFFER_APP_IDENTITY = 102;
        private const int ARM_SUBBUFFER_APP_CONTEXT = 103;
        private const int ARM_SUBBUFFER_TRAN_IDENTITY = 104;
        private const int ARM_SUBBUFFER_TRAN_CONTEXT = 105;
        private const int ARM_SUBBUFFER_METRIC_BINDINGS = 106;
        private const int ARM_SUBBUFFER_CHARSET = 107;

        /// <summary>registerApplicationSubbuffers: [0] identity properties, [1] charset.</summary>
        public static arm_buffer4_t convertAppSubbuffer(Object[] objects)
        {
            // The charset entry is unboxed as int, so it must be present and boxed as an int or
            // the cast throws. Unlike the other entries, it always yields a sub-buffer. Identity
            // goes to slot 0 and charset to slot 1.
            return buffer(appIdentity(objects[0] as Arm40IdentityProperties), charset((int)objects[1]));
        }

        /// <summary>registerTranSubbuffers: [0] identity properties with URI, [1] metric group definition.</summary>
        public static arm_buffer4_t convertTransSubbuffer(Object[] objects)
        {
            // The as casts turn a missing or differently typed entry into null, which leaves that
            // slot NULL instead of throwing. A transaction definition with no metric group
            // therefore registers with slot 1 empty.
            return buffer(tranIdentity(objects[0] as Arm40IdentityPropertiesTransaction), metricBindings(objects[1] as Arm40MetricGroupDefinition));
        }

        /// <summary>startApplicationSubbuffers: [0] context values, [1] system address of a remote instance.</summary>
        public static arm_buffer4_t convertAppContextSubbuffer(Object[] objects)
        {
            // Context values fill slot 0 and the remote system address fills slot 1; a local
            // application leaves slot 1 NULL.
            return buffer(appContext(objects[0] as String[]), systemAddress(objects[1] as Arm40SystemAddress));
        }

        /// <summary>startSubbuffers: [0] context values, [1] URI, [2] arrival time, [3] user, [4] metric group.</summary>
        public static arm_buffer4_t convertTransContextSubbuffer(Object[] objects)
        {
            // The IntPtr.Zero argument keeps slot 1 empty, so arrival time, user and metric values
            // land in slots 2, 3 and 4. The arrival time must be a boxed long, and a value of 0
            // produces no sub-buffer.
            return buffer(tranContext(objects[0] as String[], objects[1] as String), IntPtr.Zero,
                          arrivalTime((long)objects[2]), user(objects[3] as Arm40User), metricValues(objects[4] as Arm40MetricGroup));
        }

        /// <summary>updateSubbuffers: [0] metric group.</summary>
        public static arm_buffer4_t convertTransMetricValues(Object[] objects)
        {
            // Only the metric values are sent, in slot 0.
            return buffer(metricValues(objects[0] as Arm40MetricGroup));
        }

        /// <summary>stopSubbuffers: [0] native-encoded diagnostic detail.</summary>
        public static arm_buffer4_t convertTransStopSubbuffer(Object[] objects)
        {
            // The detail arrives as native-encoded bytes and is decoded before it is re-encoded as
            // UTF-8; a null string leaves slot 0 empty.
            return buffer(diagDetail(Arm40Control.convertToString(objects[0] as byte[])));
        }

        /// <summary>reportTransactionSubbuffers: [0] native-encoded context values, [1] metric group, [2] user,
        /// [3] diagnostic detail, [4] URI.</summary>
        public static arm_buffer4_t convertTranReportSubbuffer(Object[] objects)
        {
            // Here positions and slots differ. Context values, decoded from native bytes, share
            // slot 0 with the URI from position 4. Metric values go to slot 1, the user to slot 2
            // and the diagnostic detail, already a String, to slot 3; slot 4 stays NULL.
            return buffer(tranContext(strings(objects[0] as byte[][]), objects[4] as String), metricValues(objects[1] as Arm40MetricGroup),
                          user(objects[2] as Arm40User), diagDetail(objects[3] as String));
        }

        /// <summary>generateCorrelatorSubbuffers: [0] context values, [1] user, [2] URI.</summary>
        public static arm_buffer4_t convertGeneCorrelatorSubbuffer(Object[] objects)
        {
            // Context values and the URI from position 2 share slot 0; the user goes to slot 1.
            return buffer(tranContext(objects[0] as String[], objects[2] as String), user(objects[1] as Arm40User));
        }

        /// <summary>
        /// Copies the given pointers into a five-pointer native array; for example, buffer(a, b)
        /// yields count 5 and slots a, b, NULL, NULL, NULL. The pointer array is one more CoTaskMem
        /// allocation alongside the sub-buffers it lists.
        /// </summary>
        private static arm_buffer4_t buffer(params IntPtr[] subbuffers)
        {
            IntPtr[] slots = new IntPtr[SUBBUFFER_SLOTS];
            Array.Copy(subbuffers, slots, subbuffers.Length);
            arm_buffer4_t buffer4 = new arm_buffer4_t();
            buffer4.count = SUBBUFFER_SLOTS;
            buffer4.subbuffer_array = Marshal.AllocCoTaskMem(IntPtr.Size * SUBBUFFER_SLOTS);
            Marshal.Copy(slots, 0, buffer4.subbuffer_array, SUBBUFFER_SLOTS);
            return buffer4;
        }

        /// <summary>
        /// A null properties object yields an empty slot. Otherwise the name/value property array
        /// and the context name array are built as separate string-array blocks that the identity
        /// structure points to.
        /// </summary>
        private static IntPtr appIdentity(Arm40IdentityProperties properties)
        {
            if (properties == null)
                return IntPtr.Zero;
            arm_subbuffer_app_identity_t identity = new arm_subbuffer_app_identity_t();
            identity.format = ARM_SUBBUFFER_APP_IDENTITY;
            identity.identity_property_array = propertyArray(properties, out identity.identity_property_count);
            identity.context_name_count = count(properties.ContextNames);
            identity.context_name_array = stringArray(properties.ContextNames);
            return block(identity, null, null);
        }

        private static IntPtr tranIdentity(Arm40IdentityPropertiesTransaction properties)
        {
            if (properties == null)
                return IntPtr.Zero;
            arm_subbuffer_tran_identity_t identity = new arm_subbuffer_tran_identity_t();
            identity.format = ARM_SUBBUFFER_TRAN_IDENTITY;
            identity.identity_property_array = propertyArray(properties, out identity.identity_property_count);
            identity.context_name_count = count(properties.ContextNames);
            identity.context_name_array = stringArray(properties.ContextNames);
            // The decoded URI is appended to the identity block. The field name passed to block
            // must match the structure's field exactly, since Marshal.OffsetOf rejects unknown
            // names.
            return block(identity, "uri", text(Arm40Control.convertToString(properties.URINative)));
        }

        // an arm_property_t array: a name and a value pointer for each property
        private static IntPtr propertyArray(Arm40IdentityProperties properties, out int propertyCount)
        {
            String[] names = strings(properties.IdentityNamesNative);
            String[] values = strings(properties.IdentityValuesNative);
            // The count comes from the names; with no names the array pointer is NULL and the
            // count is 0.
            propertyCount = count(names);
            if (names == null)
                return IntPtr.Zero;
            // Names and values are interleaved, so names [a, b] and values [x, y] give [a, x, b,
            // y]: each pair of char* forms one property, and the reported count is 2. Values must
            // be non-null and hold at least as many entries as names.
            String[] pairs = new String[2 * names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                pairs[2 * i] = names[i];
                pairs[2 * i + 1] = values[i];
            }
            return stringArray(pairs);
        }

        private static IntPtr charset(int charset)
        {
            arm_subbuffer_charset_t subbuffer = new arm_subbuffer_charset_t();
            subbuffer.format = ARM_SUBBUFFER_CHARSET;
            subbuffer.charset = charset;
            return block(subbuffer, null, null);
        }

        /// <summary>
        /// Only non-null entries of the internal ID array become bindings, each tagged with its
        /// index as the slot. For ids [x, null, y] the bindings are slot 0 and slot 2, with count
        /// 2. Space is reserved for every entry, so space at the end stays unused when some entries
        /// are null.
        /// </summary>
        private static IntPtr metricBindings(Arm40MetricGroupDefinition definition)
        {
            if (definition == null || definition.InternalIDArray == null)
                return IntPtr.Zero;
            byte[][] ids = definition.InternalIDArray;
            int bindingSize = Marshal.SizeOf(typeof(arm_metric_binding_t));
            arm_subbuffer_metric_bindings_t bindings = new arm_subbuffer_metric_bindings_t();
            bindings.format = ARM_SUBBUFFER_METRIC_BINDINGS;
            bindings.metric_binding_array = Marshal.AllocCoTaskMem(bindingSize * ids.Length);
            for (int slot = 0; slot < ids.Length; slot++)
            {
                if (ids[slot] == null)
                    continue;
                arm_metric_binding_t binding = new arm_metric_binding_t();
                binding.slot = (byte)slot;
                binding.id = id(ids[slot]);
                // count++ gives the next free position in the binding array and ends as the number
                // of bindings written; it starts at 0 in the new structure.
                Marshal.StructureToPtr(binding, bindings.metric_binding_array + bindingSize * bindings.count++, false);
            }
            return block(bindings, null, null);
        }

        // all ARM_METRIC_MAX_COUNT slots, with the values of the valid metrics; STRING32 text follows the array
        private static IntPtr metricValues(Arm40MetricGroup group)
        {
            if (group == null || group.MetricValueArray == null)
                return IntPtr.Zero;
            // Works in two passes. The first fills every arm_metric_t, collects the UTF-8 text of
            // string metrics and adds each text's length to size. The second allocates one block
            // holding all structures followed by those texts. With structure size s, N slots and
            // texts of 5 and 3 bytes, the block is N*s + 8 bytes; the first text starts at N*s and
            // the second at N*s + 5.
            int metricSize = Marshal.SizeOf(typeof(arm_metric_t));
            int count = Arm40Control.ARM_METRIC_MAX_METRIC_COUNT;
            arm_metric_t[] metrics = new arm_metric_t[count];
            byte[][] texts = new byte[count][];
            int size = metricSize * count;
            for (int slot = 0; slot < count; slot++)
            {
                Arm40Metric metric = group.armMetrics[slot];
                Object value = group.MetricValueArray[slot];
                metrics[slot].slot = (byte)slot;
                metrics[slot].format = (byte)group.FormatArray[slot];
                // A slot is valid only when it has a metric and its valid flag is set. Empty slots
                // still carry their slot number and format, with a zero value.
                metrics[slot].valid = metric != null && group.ValidArray[slot];
                if (metric == null)
                    continue;
                metrics[slot].usage = ((Arm40MetricDefinition)metric.getDefinition()).getUsage();
                // Each slot's value is a one-element array whose element type must match the
                // metric's format, or the cast throws. Formats not listed here are read as int[].
                switch (metric.Format)
                {
                    case Arm40Control.ARM_METRIC_FORMAT_COUNTER64:
                    case Arm40Control.ARM_METRIC_FORMAT_GAUGE64:
                    case Arm40Control.ARM_METRIC_FORMAT_NUMERICID64:
                        metrics[slot].value.counter64 = ((long[])value)[0];
                        break;
                    case Arm40Control.ARM_METRIC_FORMAT_CNTRDIVR32:
                        // The float becomes an integer counter and a power-of-ten divisor through
                        // divide.
                        divide(((float[])value)[0], out metrics[slot].value.counterdivr32.counter, out metrics[slot].value.counterdivr32.divisor);
                        break;
                    case Arm40Control.ARM_METRIC_FORMAT_GAUGEDIVR32:
                        divide(((float[])value)[0], out metrics[slot].value.gaugedivr32.gauge, out metrics[slot].value.gaugedivr32.divisor);
                        break;
                    case Arm40Control.ARM_METRIC_FORMAT_STRING32:
                        // The string is decoded from its native encoding, and its UTF-8 bytes,
                        // terminator included, are added to the block size.
                        texts[slot] = text(Arm40Control.convertToString(((byte[][])value)[0]));
                        size += texts[slot] == null ? 0 : texts[slot].Length;
                        break;
                    default:
                        metrics[slot].value.counter32 = ((int[])value)[0];
                        break;
                }
            }
            arm_subbuffer_metric_values_t values = new arm_subbuffer_metric_values_t();
            values.format = ARM_SUBBUFFER_METRIC_VALUES;
            values.count = count;
            values.metric_value_array = Marshal.AllocCoTaskMem(size);
            int offset = metricSize * count;
            for (int slot = 0; slot < count; slot++)
            {
                if (texts[slot] != null)
                {
                    // The pointer into the block is set before the structure is written, so the
                    // copy that StructureToPtr writes carries it.
                    metrics[slot].value.string32 = values.metric_value_array + offset;
                    Marshal.Copy(texts[slot], 0, metrics[slot].value.string32, texts[slot].Length);
                    offset += texts[slot].Length;
                }
                Marshal.StructureToPtr(metrics[slot], values.metric_value_array + metricSize * slot, false);
            }
            return block(values, null, null);
        }

        // a counter and a power of ten as divisor whose quotient gives the float value back
        private static void divide(float value, out int counter, out int divisor)
        {
            // Raises the divisor by factors of ten until counter/divisor rounds back to the same
            // float. For 2.5, divisor 1 fails because the round gives 2, and divisor 10 matches,
            // giving counter 25 and divisor 10; 0.1 gives 1 over 10. The second condition stops
            // the multiplying once value times divisor reaches int.MaxValue / 10.
            divisor = 1;
            while ((float)(Math.Round((double)value * divisor) / divisor) != value && Math.Abs((double)value * divisor) < int.MaxValue / 10)
                divisor *= 10;
            counter = (int)Math.Round((double)value * divisor);
        }

        private static IntPtr appContext(String[] contextValues)
        {
            // A null array yields no sub-buffer, while an empty array still yields one with count
            // 0.
            if (contextValues == null)
                return IntPtr.Zero;
            arm_subbuffer_app_context_t context = new arm_subbuffer_app_context_t();
            context.format = ARM_SUBBUFFER_APP_CONTEXT;
            context.context_value_count = contextValues.Length;
            context.context_value_array = stringArray(contextValues);
            return block(context, null, null);
        }

        private static IntPtr systemAddress(Arm40SystemAddress address)
        {
            if (address == null)
                return IntPtr.Zero;
            byte[] bytes = address.getAddress();
            arm_subbuffer_system_address_t subbuffer = new arm_subbuffer_system_address_t();
            subbuffer.format = ARM_SUBBUFFER_SYSTEM_ADDRESS;
            subbuffer.address_format = address.getFormat();
            // The length is cast to short, and the address bytes are appended to the block, with
            // the address field pointing to them.
            subbuffer.address_length = (short)bytes.Length;
            // Without an ID, id_valid is false and no ID bytes are copied.
            subbuffer.id_valid = address.getID() != null;
            subbuffer.id = id(subbuffer.id_valid ? ((Arm40ID)address.getID()).BytesInternal : null);
            return block(subbuffer, "address", bytes);
        }

        private static IntPtr tranContext(String[] contextValues, String uri)
        {
            // A transaction context sub-buffer is built when either context values or a URI exist.
            // A null URI appends no data and leaves the uri pointer as the structure had it.
            if (contextValues == null && uri == null)
                return IntPtr.Zero;
            arm_subbuffer_tran_context_t context = new arm_subbuffer_tran_context_t();
            context.format = ARM_SUBBUFFER_TRAN_CONTEXT;
            context.context_value_count = count(contextValues);
            context.context_value_array = stringArray(contextValues);
            return block(context, "uri", text(uri));
        }

        private static IntPtr arrivalTime(long time)
        {
            // A time of 0 means no arrival time and leaves the slot empty.
            if (time == 0)
                return IntPtr.Zero;
            arm_subbuffer_arrival_time_t arrival = new arm_subbuffer_arrival_time_t();
            arrival.format = ARM_SUBBUFFER_ARRIVAL_TIME;
            arrival.opaque_time = time;
            return block(arrival, null, null);
        }

        private static IntPtr user(Arm40User armUser)
        {
            if (armUser == null)
                return IntPtr.Zero;
            arm_subbuffer_user_t subbuffer = new arm_subbuffer_user_t();
            subbuffer.format = ARM_SUBBUFFER_USER;
            subbuffer.id_valid = armUser.getID() != null;
            subbuffer.id = id(subbuffer.id_valid ? ((Arm40ID)armUser.getID()).BytesInternal : null);
            // The user name is appended as UTF-8 text; a null name appends nothing.
            return block(subbuffer, "name", text(armUser.getName()));
        }

        private static IntPtr diagDetail(String detail)
        {
            if (detail == null)
                return IntPtr.Zero;
            arm_subbuffer_diag_detail_t subbuffer = new arm_subbuffer_diag_detail_t();
            subbuffer.format = ARM_SUBBUFFER_DIAG_DETAIL;
            return block(subbuffer, "diag_detail", text(detail));
        }

        // One native block: the structure, then data that its pointer field dataField points to.
        private static IntPtr block(Object structure, String dataField, byte[] data)
        {
            // Allocates the structure size plus the data length and writes the structure at the
            // start; false is passed because the fresh memory holds no old contents to release. It
            // then stores the address of the trailing data in the named pointer field. For a
            // 24-byte structure and 6 data bytes, the block is 30 bytes and the field points to
            // block + 24.
            int size = Marshal.SizeOf(structure);
            IntPtr block = Marshal.AllocCoTaskMem(size + (data == null ? 0 : data.Length));
            Marshal.StructureToPtr(structure, block, false);
            if (data != null)
            {
                Marshal.Copy(data, 0, block + size, data.Length);
                Marshal.WriteIntPtr(block, (int)Marshal.OffsetOf(structure.GetType(), dataField), block + size);
            }
            return block;
        }

        // One native block: an array of char* (NULL for a null string), then the strings.
        private static IntPtr stringArray(String[] strings)
        {
            // Lays out the pointers first and the texts after them. In a 64-bit process, ["ab",
            // null] gives 16 pointer bytes plus 3 text bytes; entry 0 points to array + 16 and
            // entry 1 is NULL. At least one byte is requested so that an empty array still gets a
            // block.
            if (strings == null)
                return IntPtr.Zero;
            byte[][] texts = new byte[strings.Length][];
            int offset = IntPtr.Size * strings.Length;
            int size = offset;
            for (int i = 0; i < strings.Length; i++)
            {
                texts[i] = text(strings[i]);
                size += texts[i] == null ? 0 : texts[i].Length;
            }
            IntPtr array = Marshal.AllocCoTaskMem(Math.Max(size, 1));
            for (int i = 0; i < strings.Length; i++)
            {
                IntPtr pointer = IntPtr.Zero;
                if (texts[i] != null)
                {
                    pointer = array + offset;
                    Marshal.Copy(texts[i], 0, pointer, texts[i].Length);
                    offset += texts[i].Length;
                }
                Marshal.WriteIntPtr(array, IntPtr.Size * i, pointer);
            }
            return array;
        }

        private static byte[] text(String value)
        {
            // The terminator is appended before encoding so that it counts in the byte length.
            // "ab" becomes 3 bytes, and non-ASCII characters take more than one byte each.
            return value == null ? null : Encoding.UTF8.GetBytes(value + "\0");
        }

        private static String[] strings(byte[][] natives)
        {
            if (natives == null)
                return null;
            String[] values = new String[natives.Length];
            // Each entry is decoded with Arm40Control.convertToString; a null outer array stays
            // null.
            for (int i = 0; i < natives.Length; i++)
                values[i] = Arm40Control.convertToString(natives[i]);
            return values;
        }

        private static int count(String[] strings)
        {
            return strings == null ? 0 : strings.Length;
        }

        private static arm_id_t id(byte[] bytes)
        {
            arm_id_t armId = new arm_id_t();
            // Copies at most the length of u_id, so longer input is cut off and shorter input
            // leaves the remaining bytes as the new structure had them; null copies nothing.
            if (bytes != null)
                Array.Copy(bytes, armId.u_id, Math.Min(bytes.Length, armId.u_id.Length));
            return armId;
        }
    }
}
