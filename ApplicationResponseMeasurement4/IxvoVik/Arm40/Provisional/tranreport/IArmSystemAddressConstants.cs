namespace IxvoVik.Arm40.Provisional.tranreport
{
	///
	// Some types of described in Chapter 7 of the ARM specification are not currently
	// supported. And  new types may be appended to the end of the list of these
	// constants - keep it in sync with ARMxxxAddress constants from
	// arm_types.h.
	public struct IArmSystemAddressConstans
	{
		/// <summary>
		/// The values are not in declaration order: HOSTNAME is 7 and 0 is unassigned. Each value
		/// must match its ARM address constant, not its position.
		/// </summary>
		public static readonly short FORMAT_HOSTNAME = 7;
		public static readonly short FORMAT_IPV4 = 1;
		public static readonly short FORMAT_IPV4PORT = 2;
		public static readonly short FORMAT_IPV6 = 3;
		public static readonly short FORMAT_IPV6PORT = 4;
		public static readonly short FORMAT_SNA = 5;
		public static readonly short FORMAT_X25 = 6;
		public static readonly short FORMAT_UUID = 8;
	}
}
