using System;
using IxvoVik.Arm40.Provisional.transaction;
namespace IBM.arm40.transaction
{
	
	// Common base of Arm40ID and Arm40Correlator: keeps the bytes of the token
	// from the given offset on; the subclass tells how many of them it uses.
	
	public abstract class Arm40Token:Arm40Common
	{
		/// <summary>
		/// BytesInternal hands out this array itself, not a copy.
		/// </summary>
		protected internal byte[] byteArray = null;
		
		private int tokenLength = 0;
		
		virtual public byte[] BytesInternal
		{
			get
			{
				return byteArray;
			}
			
		}
		
		public Arm40Token(byte[] bytes, int offset)
		{
			System.String methodName = "Arm40Token";
			
			ResetErrorCode();
			
			int tmpErrorCode = 0;
			
			int[] length = new int[1];
			
			if (bytes == null)
			{
				tmpErrorCode = Arm40ErrorCodes.ARM40_Arm40Token_constructor_array_is_null;
			}
			else if (bytes.Length == 0)
			{
				tmpErrorCode = Arm40ErrorCodes.ARM40_Arm40Token_INVALID_INPUT_ARRAY;
			}
			else if (offset < 0 || offset >= bytes.Length)
			{
				tmpErrorCode = Arm40ErrorCodes.ARM40_Arm40Token_INVALID_OFFSET;
			}
			else
			{
				// The copy holds the bytes from offset to the end, so subclasses always read from
				// index 0.
				byteArray = new byte[bytes.Length - offset];
				
				Array.Copy(bytes, offset, byteArray, 0, byteArray.Length);
				
				// getLengthInternal runs on the copy with offset 0, so it sees only the bytes from
				// the original offset on.
				if (getLengthInternal(byteArray, 0, length) != 0)
				{
					tmpErrorCode = Arm40ErrorCodes.ARM40_Arm40Token_LENGTH_ERROR;
				}
				else
				{
					tokenLength = length[0];
				}
			}
			
			// Any failure marks the token severe. getBytes then returns null and getLength returns
			// 0.
			if (tmpErrorCode != 0)
			{
				SetSevereError(tmpErrorCode);
			}
			
			SetErrorCode(tmpErrorCode);
		}
		
		// Returns a copy of the token's bytes.
		public virtual byte[] getBytes()
		{
			System.String methodName = "getBytes";
			
			ResetErrorCode();
			
			if (IsSevereError())
			{
				ProcessSevereError(methodName);
				return null;
			}
			
			// Only tokenLength bytes are returned, even if more were passed in.
			byte[] bytes = new byte[tokenLength];
			
			Array.Copy(byteArray, 0, bytes, 0, tokenLength);
			
			return bytes;
		}
		
		public virtual int getLength()
		{
			System.String methodName = "getLength";
			
			ResetErrorCode();
			
			if (IsSevereError())
			{
				ProcessSevereError(methodName);
				return 0;
			}
			
			return tokenLength;
		}
		
		// Sets length[0] to the length of the token held in array from offset on;
		// returns 0 when array holds that many bytes.
		protected internal abstract int getLengthInternal(byte[] array, int offset, int[] length);
	}
}
