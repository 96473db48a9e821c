/*
 * Wraps an ID byte sequence on top of Arm40Token. Every byte from the offset to the end of the
 * array counts as the ID, and two IDs are equal when their lengths and bytes match.
 */
using System;
using IxvoVik.Arm40.Provisional.transaction;
namespace IBM.arm40.transaction
{
	
	// Implements the IArmID interface.
	
	public class Arm40ID:Arm40Token, IArmID
	{
		public Arm40ID(byte[] idBytes, int offset):base(idBytes, offset)
		{
            System.String methodName = "Arm40ID";
        }
		// end constructor Arm40ID
		
	protected internal override int getLengthInternal(byte[] array, int offset, int[] length)
	{
        // The length never fails: a 20-byte array at offset 4 gives 16.
        length[0] = array.Length - offset;
		return 0;
	} // end of method getLengthInternal
	
	// Methods inherited from Object
	
        public  override bool Equals(System.Object obj)
	{
		// Uses the same rule as correlator equality: a non-ID is unequal, the same reference is
		// equal, and otherwise the lengths and then the bytes from index 0 are compared.
		bool result = true;
		
		byte[] thisByteArray = getBytes();
		int thisLength = getLength();
		
		if (!(obj is Arm40ID))
		{
			return false;
		}
		
		Arm40ID compareId = (Arm40ID) obj;
		
		if (compareId == this)
		{
			return true;
		}
		
		byte[] compareArray = compareId.getBytes();
		
		int compareLength = compareId.getLength();
		
		if (thisLength == compareLength)
		{
			// Stops at the first differing byte.
			for (int index = 0; (index < thisLength) && (result); )
			{
				if (thisByteArray[index] == compareArray[index])
				{
					index ++;
					result = true;
				}
				else
					result = false;
			}
		}
		else
			result = false;
		
		return result;
	}
	// end of boolean equals(Object)

	public  override int GetHashCode()
	{
		return base.GetHashCode();
	}
	}
}
