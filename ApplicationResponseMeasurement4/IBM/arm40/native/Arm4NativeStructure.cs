/*
 * Mirrors the native ARM 4.0 data layouts so buffers, subbuffers, metric values, IDs and
 * correlators can be marshalled to and from native code. Sequential structs rely on field order,
 * while explicit ones pin each field to a byte offset. Fixed inline arrays use ByValArray, so the
 * managed array must have the declared length when marshalled. Nested data is referenced through
 * IntPtr fields, which the marshaller copies as bare addresses without following them. Whoever
 * fills those pointers owns that memory and must keep it alive during the call.
 */
using System;
using System.Runtime.InteropServices;

namespace IBM.arm40.native
{
	/// <summary>
	/// Native structure.
	/// </summary>
	[StructLayout(LayoutKind.Sequential,CharSet=CharSet.Auto)]public struct arm_buffer4_t
	{
		/// <summary>
		/// count pairs with the subbuffer_array pointer; both are copied as plain values, so the
		/// memory behind the pointer is allocated and freed separately.
		/// </summary>
		public Int32 count;
		public IntPtr subbuffer_array;
	};
	/// <summary>
	/// Native structure.
	/// </summary>
	[StructLayout(LayoutKind.Sequential,CharSet=CharSet.Auto)]public struct arm_context_array_t
	{
		/// <summary>
		/// Exactly one string element is held inline; the managed array must have that length when
		/// marshalled.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray , SizeConst=1)]
		public String[] contexts;
	};
	/// <summary>
	/// Native structure.
	/// </summary>
	public struct arm_metric_binding_array_t
	{
		/// <summary>
		/// Seven bindings are held inline, the same count as the metric value array below.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray , SizeConst=7)]
		public arm_metric_binding_t[] metric_binding_array;
	};
	/// <summary>
	/// Native structure.
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]public struct arm_metric_binding_t
	{
		/// <summary>
		/// slot takes byte 0 and id starts at byte 8, so bytes 1 to 7 are padding.
		/// </summary>
		[FieldOffset(0)]
		public byte slot;
		[FieldOffset(8)]
		public arm_id_t id;
	};
	/// <summary>
	/// Native structure.
	/// </summary>
	public struct arm_metric_cntrdivr32_t
	{
		public int counter;
		public int divisor;
	};
	/// <summary>
	/// Native structure.
	/// </summary>
	public struct arm_metric_gaugedivr32_t
	{
		public int gauge;
		public int divisor;
	};
	/// <summary>
	/// Native structure.
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]public struct arm_metric_string32_t
	{
		/// <summary>
		/// Thirty-two single-byte fields at offsets 0 through 31 form one contiguous 32-byte block
		/// that is read or written a byte at a time.
		/// </summary>
		[FieldOffset(0)]
		public byte String1;
		[FieldOffset(1)]
		public byte String2;
		[FieldOffset(2)]
		public byte String3;
		[FieldOffset(3)]
		public byte String4;
		[FieldOffset(4)]
		public byte String5;
		[FieldOffset(5)]
		public byte String6;
		[FieldOffset(6)]
		public byte String7;
		[FieldOffset(7)]
		public byte String8;
		[FieldOffset(8)]
		public byte String9;
		[FieldOffset(9)]
		public byte String10;
		[FieldOffset(10)]
		public byte String11;
		[FieldOffset(11)]
		public byte String12;
		[FieldOffset(12)]
		public byte String13;
		[FieldOffset(13)]
		public byte String14;
		[FieldOffset(14)]
		public byte String15;
		[FieldOffset(15)]
		public byte String16;
		[FieldOffset(16)]
		public byte String17;
		[FieldOffset(17)]
		public byte String18;
		[FieldOffset(18)]
		public byte String19;
		[FieldOffset(19)]
		public byte String20;
		[FieldOffset(20)]
		public byte String21;
		[FieldOffset(21)]
		public byte String22;
		[FieldOffset(22)]
		public byte String23;
		[FieldOffset(23)]
		public byte String24;
		[FieldOffset(24)]
		public byte String25;
		[FieldOffset(25)]
		public byte String26;
		[FieldOffset(26)]
		public byte String27;
		[FieldOffset(27)]
		public byte String28;
		[FieldOffset(28)]
		public byte String29;
		[FieldOffset(29)]
		public byte String30;
		[FieldOffset(30)]
		public byte String31;
		[FieldOffset(31)]
		public byte String32;
	};
	/// <summary>
	/// Native structure.
	/// </summary>
	public struct arm_metric_t
	{
		/// <summary>
		/// In default sequential layout, slot and format take bytes 0 and 1 and usage takes bytes 2
		/// and 3. valid marshals as a 4-byte Win32 BOOL, and value follows at its own alignment.
		/// </summary>
		public byte slot;
		public byte format;
		public short usage;
		public bool valid;
		public arm_metric_t_value value;
	};
	/// <summary>
	/// Native structure.
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]public struct arm_metric_t_value
	{
		/// <summary>
		/// Every member sits at offset 0, so this is a union: writing one member overwrites the
		/// others, and its size is that of the widest member, eight bytes. After counter64 is set,
		/// counter32 reads only four of those eight bytes.
		/// </summary>
		[FieldOffset(0)]
		public int counter32;
		[FieldOffset(0)]
		public Int64 counter64;
		[FieldOffset(0)]
		public int gauge32;
		[FieldOffset(0)]
		public Int64 gauge64;
		[FieldOffset(0)]
		public int numericid32;
		[FieldOffset(0)]
		public Int64 numericid64;
		/// <summary>
		/// string32 holds only an address; the text behind it is not part of the union and must
		/// stay alive while native code uses the pointer.
		/// </summary>
		[FieldOffset(0)]
		public IntPtr string32;
		[FieldOffset(0)]
		public arm_metric_cntrdivr32_t counterdivr32;
		[FieldOffset(0)]
		public arm_metric_gaugedivr32_t gaugedivr32;
	};
	/// <summary>
	/// Native structure.
	/// </summary>
	public struct arm_metric_t_value_str
	{
		/// <summary>
		/// ByValTStr embeds a fixed 256-character buffer in the struct; longer strings are cut to
		/// fit, with room kept for the terminator.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr,SizeConst=256)]
		public String string32;
	};
	/// <summary>
	/// Native structure.
	/// </summary>
	public struct arm_metric_value_array_t
	{
		[MarshalAs(UnmanagedType.ByValArray , SizeConst=7)]
		public arm_metric_t[] metric_value_array;
	};
	/// <summary>
	/// Native structure.
	/// </summary>
	[StructLayout(LayoutKind.Sequential,CharSet=CharSet.Auto)]public struct arm_property_array_t
	{
		/// <summary>
		/// Twenty properties are held inline, and the managed array must have exactly twenty
		/// entries when marshalled.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray , SizeConst=20)]
		public arm_property_t[] identity;
	};
	/// <summary>
	/// Native structure.
	/// </summary>
	[StructLayout(LayoutKind.Sequential,CharSet=CharSet.Auto)]public struct arm_property_t
	{
		
		/// <summary>
		/// With CharSet.Auto, name and value are marshalled as pointers to strings in the
		/// platform's default character width, not as inline text.
		/// </summary>
		public String name;
		public String value;
	};
	/// <summary>
	/// Native structure.
	/// </summary>
	[StructLayout(LayoutKind.Sequential,CharSet=CharSet.Auto)]public struct arm_subbuffer_app_identity_t
	{
		public Int32 format;
		/// <summary>
		/// Each count sits directly before the pointer it goes with, because a raw pointer carries
		/// no length of its own.
		/// </summary>
		public int identity_property_count;
		public IntPtr identity_property_array;
		public Int32 context_name_count;
		public IntPtr context_name_array;
	};
	/// <summary>
	/// Native structure.
	/// </summary>
	public struct arm_subbuffer_array_t
	{
		/// <summary>
		/// Five subbuffer pointers are held inline; the array must have five entries when
		/// marshalled.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray , SizeConst=5)]
		public IntPtr[] values;
	};
	/// <summary>
	/// Native structure.
	/// </summary>
	public struct arm_subbuffer_arrival_time_t
	{
		public int format;
		public Int64 opaque_time;
	};
	/// <summary>
	/// Native structure.
	/// </summary>
	[StructLayout(LayoutKind.Sequential,CharSet=CharSet.Auto)]public struct arm_subbuffer_charset_t
	{
		public int format;
		public int charset;
		public int flags;
	};
	/// <summary>
	/// Native structure.
	/// </summary>
	[StructLayout(LayoutKind.Sequential,CharSet=CharSet.Auto)]public struct arm_subbuffer_diag_detail_t
	{
		public int format;
		public String diag_detail;
	};
	/// <summary>
	/// Native structure.
	/// </summary>
	public struct arm_subbuffer_metric_bindings_t
	{
		public int format;
		public int count;
		public IntPtr metric_binding_array;
	};
	/// <summary>
	/// Native structure.
	/// </summary>
	public struct arm_subbuffer_metric_values_t
	{
		public int format;
		public int count; // for future use, must be ARM_METRIC_MAX_COUNT
		public IntPtr metric_value_array;
	};
	/// <summary>
	/// Native structure.
	/// </summary>
	public struct arm_subbuffer_t
	{
		/// <summary>
		/// Every subbuffer struct here begins with the same int format field, so a pointer to any
		/// of them can be read through this one-field view.
		/// </summary>
		public int format;
	};
	/// <summary>
	/// Native structure.
	/// </summary>
	[StructLayout(LayoutKind.Sequential,CharSet=CharSet.Auto)]public struct arm_subbuffer_tran_context_t
	{
		public int format;
		public int context_value_count;
		public IntPtr context_value_array;
		public String uri;
	};
	/// <summary>
	/// Native structure.
	/// </summary>
	[StructLayout(LayoutKind.Sequential,CharSet=CharSet.Auto)]public struct arm_subbuffer_tran_context_value_t
	{
		[MarshalAs(UnmanagedType.LPStr)]
		public String value;
	};
	/// <summary>
	/// Native structure.
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]public struct arm_subbuffer_user_t
	{
		/// <summary>
		/// These offsets assume 8-byte pointers: name, a string pointer at byte 8, ends before
		/// id_valid at byte 16, and id starts at byte 24. In a 32-bit process the pointer fills
		/// only the first four bytes of its slot.
		/// </summary>
		[FieldOffset(0)]
		public int format;
		[FieldOffset(8)]
		public String name; // length is ARM_NAME_MAX_LENGTH
		[FieldOffset(16)]
		public bool id_valid;
		[FieldOffset(24)]
		public arm_id_t id;
	};
	/// <summary>
	/// Native structure.
	/// </summary>
	[StructLayout(LayoutKind.Sequential,CharSet=CharSet.Auto)]public struct arm_subbuffer_tran_identity_t
	{
		public Int32 format;
		public int identity_property_count;
		public IntPtr identity_property_array;
		public Int32 context_name_count;
		public IntPtr context_name_array;
		public String uri;
	};
	/// <summary>
	/// Native structure.
	/// </summary>
	public struct arm_subbuffer_app_context_t
	{
		public int format;
		public int context_value_count;
		public IntPtr context_value_array;
	};
	/// <summary>
	/// Native structure.
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]public struct arm_subbuffer_system_address_t
	{
		[FieldOffset(0)]
		public int format;
		/// <summary>
		/// address_format and address_length pack into bytes 4 to 7, so the address pointer starts
		/// on an 8-byte boundary at byte 8.
		/// </summary>
		[FieldOffset(4)]
		public short address_format;
		[FieldOffset(6)]
		public short address_length;
		[FieldOffset(8)]
		public IntPtr address;
		[FieldOffset(16)]
		public bool id_valid;
		[FieldOffset(24)]
		public arm_id_t id;
	};
	/// <summary>
	/// Native structure, passed by reference; null stands for no ID.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]public class arm_id_t
	{
		/// <summary>
		/// u_id starts with 16 bytes to match SizeConst; an array of any other length would not
		/// marshal.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray , SizeConst=16)]
		public byte[] u_id = new byte[16];
	};
	/// <summary>
	/// Native structure the agent writes an ID into.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]public class arm_id_out_t : arm_id_t
	{
	};
	/// <summary>
	/// Native structure, passed by reference; null stands for no correlator.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]public class arm_correlator_t
	{
		/// <summary>
		/// opaque is preallocated at 512 bytes to match SizeConst, so a correlator always travels
		/// as a full 512-byte block.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray , SizeConst=512)]
		public byte[] opaque = new byte[512];
	};
	/// <summary>
	/// Native structure.
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]public struct test_t
	{
		[FieldOffset(0)]
		public string test;
	};

}
