using System;

namespace IBM.arm40
{
	/// <summary> 
	/// <p>This class contains generic constants whose values
	/// are the same among different platforms.
	/// </summary>
	public class Arm40Control
	{
		///************************************************  
		/// The following constants are copied from metafile.h
		///************************************************  
		public const int HANDLE_SIZE = 8;

		/// <summary>
		/// This matches the ID spans in the correlator layout: the management server ID runs from 8
		/// to 24 and the transaction ID from 64 to 80, both 16 bytes.
		/// </summary>
		public const int ID_SIZE = 16;

		public const int ARM_FLAG_NONE = 0;

		/// <summary> 
		/// the following constants are not in metafile.h, but are needed to set up the env for conversion
		/// </summary>
		public static readonly int encoding = UTF16Variant;

		public static readonly int encodingLE = ENCODING_ARM_CHARSET_UTF16LE;

		public static readonly int encodingBE = ENCODING_ARM_CHARSET_UTF16BE;

		/// <summary> 
		/// ARM Encodings of interest
		/// </summary>
		public const int ENCODING_ARM_CHARSET_ASCII = 3;

		public const int ENCODING_ARM_CHARSET_UTF8 = 106;

		public const int ENCODING_ARM_CHARSET_UTF16BE = 1013;

		public const int ENCODING_ARM_CHARSET_UTF16LE = 1014;

		public const int ENCODING_ARM_CHARSET_UTF16 = 1015; // determined at runtime

		public const int ENCODING_ARM_CHARSET_IBM037 = 2028;

		public const int ENCODING_ARM_CHARSET_IBM1047 = 2102;

		/// <summary>
		/// Both runtime encodings are UTF-16, so a buffer for ERROR_MESSAGE_MAX_CHAR characters
		/// needs 256 × 2 = 512 bytes.
		/// </summary>
		public const int BYTES_PER_CHAR = 2;

		/// <summary> 
		/// error handling
		/// </summary>
		public const int ERROR_MESSAGE_MAX_CHAR = 256;

		/***** ARM SYSTEM INTERFACE *********/

		/// <summary> 
		/// For the Application Response Measurement (ARM) requests, the size of the buffer used
		/// in OpenBlock and DescribeCorrelator is ARM_CORRELATOR_LENGTH. For all currently-
		/// defined ARM versions, this is 112. Applications must ensure that the buffers for OpenBlock
		/// and DescribeCorrelator are this size or greater.  Note that binary data must be placed
		/// in the buffer as defined by the ARM_PACKED compile flag and applications must do
		/// any required conversion to native format.
		/// 
		/// The Routing Mask is always 4 bytes and, because of variable length strings and possible
		/// alignment, cannot be located at a fixed offset within the structure. Applications must use
		/// the offsets defined here to locate their routing mask.
		/// </summary> 
		public const int	ARM_CORRELATOR_LENGTH = 112;
		/// <summary>
		/// All offsets are byte positions inside the ARM_CORRELATOR_LENGTH buffer. The last field
		/// starts at 110, which leaves 2 bytes before 112. Most offsets are sbyte, which only works
		/// while they stay at or below 127.
		/// </summary>
		public const int	ARM_TRACEFLAGS_OFFSET = 3;
		public const sbyte	ARM_VERSION_OFFSET = 4;
		public const sbyte	ARM_MANAGEMENTSERVERID_OFFSET = 8;
		public const sbyte	ARM_POLICYID_OFFSET = 24;
		public const sbyte	ARM_ORIGINTRANSID_OFFSET = 44;
		public const sbyte	ARM_TRANSID_OFFSET = 64;
		public const int	ARM_JAVAAPPTRACEFLAGS_OFFSET = 80;
		public const sbyte	ARM_ORIGINPATTERNID_OFFSET = 96;
		public const sbyte	ARM_APPID_OFFSET = 100;
		public const sbyte	ARM_PATTERNID_OFFSET = 104;
		public const int	ARM_TMTPFLAGS_OFFSET = 108;
		public const int	ARM_JAVAAPPFLAGS_OFFSET = 110;


		/// <summary> 
		/// Trace flag masks: 0x80 enables agent trace, 0x40 enables application trace.
		/// </summary> 
		public const int BYTE1_MASK = 0xFF;
		public const int APPLICATION_TRACE = 1;
		public const int AGENT_TRACE = 2;
		public const int ARM_AGENTTRACE_MASK = 0x80;
		public const int ARM_APPTRACE_MASK = 0x40;

		public const int FLAG_TRACE_REQUEST = 0x1;


		/// <summary> 
		/// The following are the primary index values for selecting the item from the
		/// Correlator of interest.
		///
		///  typedef union
		///  {
		/// 	struct
		/// 	{
		/// 		char length[2];
		/// 		char format_flags[2];
		/// 	}parts;
		/// 	armulong_t all;
		/// }vartype1;
		/// vartype1 correlator[422];
		///    
		/// correlatorLength = correlator[OFFSET_LENGTH].all;
		/// format = 0xFF & (correlator[OFFSET_FORMAT_FLAGS].all >> 16);
		/// flags = 0xFF & (correlator[OFFSET_FORMAT_FLAGS].all >>  8);
		/// </summary> 
		public const int CORRELATOR_OFFSET_LENGTH = 0;
		public const int CORRELATOR_OFFSET_FORMAT = 2;
		public const int CORRELATOR_OFFSET_FLAGS = 3;

		/// <summary> 
		/// Invalid values for the correlator format, flags and length.
		/// </summary> 
		public const sbyte CORRELATOR_FORMAT_INVALID = 127;
		public const sbyte CORRELATOR_FLAGS_INVALID = 0;
		public const short CORRELATOR_LENGTH_INVALID = 4;
		public const short CORRELATOR_INVALID = -1;


		/// <summary> 
		/// The following constants are copied from arm4.h
		/// </summary> 
		public const int BLOCK_HANDLE_INVALID = (-1);

		/// <summary> 
		/// Metric Usage Codes for Metric Definitions
		/// </summary> 
		public const sbyte ARM_METRIC_USAGE_INVALID = (-1);

		/// <summary> 
		/// Metric Formats for Metric Definitions
		/// </summary> 
		public const sbyte ARM_METRIC_FORMAT_INVALID = (-1);
		public const sbyte ARM_METRIC_FORMAT_COUNTER32 = 1;
		public const sbyte ARM_METRIC_FORMAT_COUNTER64 = 2;
		public const sbyte ARM_METRIC_FORMAT_CNTRDIVR32 = 3;
		public const sbyte ARM_METRIC_FORMAT_GAUGE32 = 4;
		public const sbyte ARM_METRIC_FORMAT_GAUGE64 = 5;
		public const sbyte ARM_METRIC_FORMAT_GAUGEDIVR32 = 6;
		public const sbyte ARM_METRIC_FORMAT_NUMERICID32 = 7;
		public const sbyte ARM_METRIC_FORMAT_NUMERICID64 = 8;
		public const sbyte ARM_METRIC_FORMAT_STRING32 = 10;

		/// <summary> 
		/// Maximum number of metrics allowed in a Metric Definitions/Metrics group
		/// </summary> 
		public const sbyte ARM_METRIC_MAX_METRIC_COUNT = 7;
	
		/// <summary>
		/// create storage structure to control conversion to code native
		/// to underlying operating system
		/// 
		/// </summary>
		public static int UTF16Variant
		{
			get
			{
				int native_encoding;
				// The choice is made on every get, but the static readonly encoding field reads it
				// only once, when Arm40Control is first initialized. Arm40Common.nativeMethod must
				// therefore be usable before any member of this class is touched, and the cached
				// value never changes afterwards.
				if (Arm40Common.nativeMethod.isLittleEndian())
					native_encoding = ENCODING_ARM_CHARSET_UTF16LE;
				else
					native_encoding = ENCODING_ARM_CHARSET_UTF16BE;
				return native_encoding;
			}
		}

		/// <summary> 
		/// <p> convert Unicode string to native match for arm40 set native encoding</p>
		/// </summary>
		public static byte[] convertToNative(string str)
		{
			byte[] native_str = null;
			// A null string yields null without calling the native converter, so callers must
			// accept a null byte array back.
			if (str != null)
				native_str = Arm40Common.nativeMethod.stringToNative(encoding, str);
			return native_str;
		}

		/// <summary> 
		/// <p> convert set of strings to native match for arm40, set native encoding</p>
		/// </summary>
		public static byte[][] convertToNative(System.String[] str)
		{
			// A null array gives null, an empty array gives an empty array, and null elements stay
			// null through the single-string overload.
			if (str == null)
				return null;
			byte[][] native_str = new byte[str.Length][];
			for (int i = 0; i < native_str.Length; i++)
				native_str[i] = convertToNative(str[i]);
			return native_str;
		}

		/// <summary> 
		/// <p> convert native strng to Unicode string for arm40, call native conversion</p>
		/// </summary>
		public static System.String convertToString(byte[] str)
		{
			System.String java_str = null;
			// A null buffer gives a null string. Non-null bytes are decoded with the cached
			// encoding, so they must use the same byte order that convertToNative produced.
			if (str != null)
				java_str = Arm40Common.nativeMethod.nativeToString(encoding, str);
			return java_str;
		}
	} // Arm40Control
}
