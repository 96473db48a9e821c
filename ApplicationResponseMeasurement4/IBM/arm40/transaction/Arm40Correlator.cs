/*
 * Wraps a correlator byte sequence on top of Arm40Token and reads fields from it. Its instance
 * methods test trace-flag bits and compare two correlators byte by byte. getLengthInternal reads
 * the declared length as a big-endian 16-bit value from the first two bytes. The static helpers
 * decode fields from a signed-byte correlator at fixed offsets from Arm40Control, and most of them
 * return -1, or null, for a null array. The static constructor builds one shared invalid
 * correlator whose buffer has the format and flags bytes set to the invalid markers.
 */
using System;
using IxvoVik.Arm40.Provisional.transaction;
namespace IBM.arm40.transaction
{
	
	// Implements the IArmCorrelator interface.
	
	public class Arm40Correlator:Arm40Token, IArmCorrelator
	{
		/// <summary>
		/// Set once by the static constructor and exposed through InvalidCorrelator.
		/// </summary>
		internal static Arm40Correlator invalidCorrelator;
		public virtual bool isAgentTrace()
		{
			System.String methodName = "isAgentTrace";
			
			ResetErrorCode();
			
			// Reads the trace-flags byte at an absolute index of the inherited byteArray and
			// returns true if any bit of the mask is set.
			return (byteArray[Arm40Control.ARM_TRACEFLAGS_OFFSET] & Arm40Control.ARM_AGENTTRACE_MASK) != 0;
		}
		
		public virtual bool isApplicationTrace()
		{
			System.String methodName = "isApplicationTrace";
			
			ResetErrorCode();
			
			return (byteArray[Arm40Control.ARM_TRACEFLAGS_OFFSET] & Arm40Control.ARM_APPTRACE_MASK) != 0;
		}
		public static Arm40Correlator InvalidCorrelator
		{
			get
			{
				return invalidCorrelator;
			}
			
		}
		
	/// <summary>
	/// The base constructor receives the bytes and offset and works out the length through
	/// getLengthInternal.
	/// </summary>
	public Arm40Correlator(byte[] corrBytes, int offset):base(corrBytes, offset)
	{
          System.String methodName = "Arm40Correlator";
    }
	// end constructor Arm40Correlator
	

	// Utility methods
	private int byteToUInt(byte aByte)
	{
		// Returns the byte as an int in the range 0 to 255.
		int result = aByte;
		
		if (result < 0)
		{
			result += 256;
		}
		
		return result;
	} // end of method byteToUInt
		
           
	protected internal override int getLengthInternal(byte[] array, int offset, int[] length)
	{
		int resultCode = 0;
		
		int firstChar = byteToUInt(array[offset]);
		
		int secondChar = byteToUInt(array[offset + 1]);
		
		// Big-endian length: bytes 0x01 and 0x2C give 1*256+44 = 300. An array with fewer than
		// offset+2 bytes throws IndexOutOfRangeException.
		length[0] = (firstChar * 256 + secondChar);
			
		// The length is still stored when it exceeds the bytes left; only the result code 127
		// marks it. For example, 300 against a 40-byte array gives 127.
		if (length[0] > array.Length - offset)
		{
			resultCode = 127;
		}
		
		return resultCode;
	} // end of method getLengthInternal
	
	
	// Methods inherited from Object
	
        public  override bool Equals(System.Object obj)
	{
		// Two correlators are equal when getLength matches and the first that many bytes of
		// getBytes match; an object of any other type is unequal.
		bool result = true;
		
		int thisLength = getLength();
		
		byte[] thisByteArray = getBytes();
		
		if (!(obj is Arm40Correlator))
		{
			return false;
		}
		
		Arm40Correlator compareCorr = (Arm40Correlator) obj;
		
		if (compareCorr == this)
		{
			return true;
		}
		
		int compareLength = compareCorr.getLength();
		
		byte[] compareArray = compareCorr.getBytes();
			
		
		if (thisLength == compareLength)
		{
			// index advances only on a match, so the loop stops at the first differing byte with
			// result false.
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

        public  override int GetHashCode()
        {
            return base.GetHashCode();
        }
	/// <summary>
	/// Returns -1 for a null array or one shorter than ARM_CORRELATOR_LENGTH.
	/// </summary>
	public static short getTMTPFlags(sbyte[] inputCorrelator)
	{
        if (inputCorrelator == null || inputCorrelator.Length < Arm40Control.ARM_CORRELATOR_LENGTH)
		{
			return - 1;
		} // end of if(sbyte = null)
		
        // Only the low byte is masked, so its negative sbyte values count as 0x80 to 0xFF. The
        // high byte is sign-extended before the cast to short; bytes 0x01 and 0x02 give 258.
        return (short) ((inputCorrelator[Arm40Control.ARM_TMTPFLAGS_OFFSET] << 8) | (inputCorrelator[Arm40Control.ARM_TMTPFLAGS_OFFSET + 1] & 255));
	}
	
	/// <summary>
	/// Decodes a big-endian 32-bit value, and an array too short for the four bytes yields -1. Four
	/// 0xFF bytes also decode to -1.
	/// </summary>
	public static int getCurrentPatternID(sbyte[] inputCorrelator)
	{
		int outputValue;
		
		if (inputCorrelator != null)
		{
            try
            {
                // Each byte is masked with 255 so a negative sbyte adds only its eight bits. Bytes
                // 00 00 01 00 give 256.
                outputValue = ((inputCorrelator[Arm40Control.ARM_PATTERNID_OFFSET] & 255) << 24);
                outputValue |= ((inputCorrelator[Arm40Control.ARM_PATTERNID_OFFSET + 1] & 255) << 16);
                outputValue |= ((inputCorrelator[Arm40Control.ARM_PATTERNID_OFFSET + 2] & 255) << 8);
                outputValue |= (inputCorrelator[Arm40Control.ARM_PATTERNID_OFFSET + 3] & 255);
            }
            catch (IndexOutOfRangeException)
            {
                outputValue = -1;
            }
		} // end of if (!= null)
		else
		{
			outputValue =  - 1;
		} // end of if (sbyte == null)
		
		return outputValue;
	}
	
	/// <summary>
	/// Same decoding as getCurrentPatternID, at ARM_TRANSID_OFFSET.
	/// </summary>
	public static int getCurrentTransactionID(sbyte[] inputCorrelator)
	{
		int outputValue;
		
		if (inputCorrelator != null)
		{
            try
            {
                outputValue = ((inputCorrelator[Arm40Control.ARM_TRANSID_OFFSET] & 255) << 24);
                outputValue |= ((inputCorrelator[Arm40Control.ARM_TRANSID_OFFSET + 1] & 255) << 16);
                outputValue |= ((inputCorrelator[Arm40Control.ARM_TRANSID_OFFSET + 2] & 255) << 8);
                outputValue |= (inputCorrelator[Arm40Control.ARM_TRANSID_OFFSET + 3] & 255);
            }
            catch (IndexOutOfRangeException)
            {
                outputValue = -1;
            }
		} // end of if (!= null)
		else
		{
			outputValue =  - 1;
		} // end of if (sbyte == null)
		
		return outputValue;
	}
	
	/// <summary>
	/// Returns two bytes from the application-flags offset followed by two from the trace-flags
	/// offset, or null for a null array. There is no length check, so a short array throws
	/// IndexOutOfRangeException.
	/// </summary>
	public static sbyte[] getJavaApplicationFlags(sbyte[] inputCorrelator)
	{
		sbyte[] applicationFlags = new sbyte[4];
		
		if (inputCorrelator != null)
		{
			applicationFlags[0] = inputCorrelator[Arm40Control.ARM_JAVAAPPFLAGS_OFFSET];
			applicationFlags[1] = inputCorrelator[Arm40Control.ARM_JAVAAPPFLAGS_OFFSET + 1];
			applicationFlags[2] = inputCorrelator[Arm40Control.ARM_JAVAAPPTRACEFLAGS_OFFSET];
			applicationFlags[3] = inputCorrelator[Arm40Control.ARM_JAVAAPPTRACEFLAGS_OFFSET + 1];
		} // end of if (!= null)
		else
		{
			applicationFlags = null;
		} // end of if ( == null)
		
		return applicationFlags;
	}
	
	public static sbyte[] getManagementServerID(sbyte[] inputCorrelator)
	{
		// Copies ID_SIZE bytes starting at ARM_MANAGEMENTSERVERID_OFFSET; a null input gives null,
		// and a short array throws.
		sbyte[] msID = new sbyte[Arm40Control.ID_SIZE];
		
		
		if (inputCorrelator != null)
		{
			for (int index = 0; index < Arm40Control.ID_SIZE; index++)
			{
				msID[index] = inputCorrelator[Arm40Control.ARM_MANAGEMENTSERVERID_OFFSET + index];
			}
		} // end of if (!= null)
		else
		{
			msID = null;
		} // end of if (== null)
		
		return msID;
	}
	
	/// <summary>
	/// Same decoding as getCurrentPatternID, at ARM_ORIGINPATTERNID_OFFSET.
	/// </summary>
	public static int getOriginPatternID(sbyte[] inputCorrelator)
	{
		int outputValue;
		
		if (inputCorrelator != null)
		{
            try
            {
                outputValue = ((inputCorrelator[Arm40Control.ARM_ORIGINPATTERNID_OFFSET] & 255) << 24);
                outputValue |= ((inputCorrelator[Arm40Control.ARM_ORIGINPATTERNID_OFFSET + 1] & 255) << 16);
                outputValue |= ((inputCorrelator[Arm40Control.ARM_ORIGINPATTERNID_OFFSET + 2] & 255) << 8);
                outputValue |= (inputCorrelator[Arm40Control.ARM_ORIGINPATTERNID_OFFSET + 3] & 255);
            }
            catch (IndexOutOfRangeException)
            {
                outputValue = -1;
            }
		} // end of if (!= null)
		else
		{
			outputValue =  - 1;
		} // end of if (sbyte == null)
		
		return outputValue;
	}
	
	public static int getOriginTransactionID(sbyte[] inputCorrelator)
	{
		int outputValue;
		
		if (inputCorrelator != null)
		{
            try
            {
                // Leaving the first byte unmasked gives the same result as masking it, because
                // shifting by 24 pushes the sign-extended upper bits out of the 32-bit int.
                outputValue = (inputCorrelator[Arm40Control.ARM_ORIGINTRANSID_OFFSET] << 24);
                outputValue |= ((inputCorrelator[Arm40Control.ARM_ORIGINTRANSID_OFFSET + 1] & 255) << 16);
                outputValue |= ((inputCorrelator[Arm40Control.ARM_ORIGINTRANSID_OFFSET + 2] & 255) << 8);
                outputValue |= (inputCorrelator[Arm40Control.ARM_ORIGINTRANSID_OFFSET + 3] & 255);
            }
            catch (IndexOutOfRangeException)
            {
                outputValue = -1;
            }
		} // end of if (!= null)
		else
		{
			outputValue =  - 1;
		} // end of if (sbyte == null)
		
		return outputValue;
	}
	
	/// <summary>
	/// Same big-endian decoding, but from the fixed indexes 36 to 39.
	/// </summary>
	public static int getPolicyID(sbyte[] inputCorrelator)
	{
		int outputValue;
		
		if (inputCorrelator != null)
		{
            try
            {
                outputValue = ((inputCorrelator[36] & 255) << 24);
                outputValue |= ((inputCorrelator[37] & 255) << 16);
                outputValue |= ((inputCorrelator[38] & 255) << 8);
                outputValue |= (inputCorrelator[39] & 255);
            }
            catch (IndexOutOfRangeException)
            {
                outputValue = -1;
            }
		} // end of if (!= null)
		else
		{
			outputValue =  - 1;
		} // end of if (sbyte == null)
		
		return outputValue;
	}
	
	/// <summary>
	/// Returns the single version byte, or -1 for a null array; a short array throws.
	/// </summary>
	public static sbyte getVersion(sbyte[] inputCorrelator)
	{
		sbyte outputValue;
		
		if (inputCorrelator != null)
		{
			outputValue = inputCorrelator[Arm40Control.ARM_VERSION_OFFSET];
		} // end of if(sbyte != null)
		else
		{
			outputValue =  - 1;
		} // end of if (sbyte == null)
		
		return outputValue;
	}
	/// <summary>
	/// Builds a CORR_MAX_LENGTH buffer in which only the format and flags bytes are set, and wraps
	/// it from offset 0.
	/// </summary>
	static Arm40Correlator()
	{
		{
			Arm40Correlator.invalidCorrelator = null;
			byte[] invalidArray = new byte[ArmConstants.CORR_MAX_LENGTH];
			invalidArray[Arm40Control.CORRELATOR_OFFSET_FORMAT] = (byte) Arm40Control.CORRELATOR_FORMAT_INVALID;
			invalidArray[Arm40Control.CORRELATOR_OFFSET_FLAGS] = (byte) Arm40Control.CORRELATOR_FLAGS_INVALID;
			invalidCorrelator = new Arm40Correlator(invalidArray, 0);
		}
	}
	}
}
