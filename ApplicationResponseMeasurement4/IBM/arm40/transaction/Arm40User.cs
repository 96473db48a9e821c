/*
 * Declares two unrelated classes. Arm40User stores a user name with its native encoding and an ID.
 * Its getters reset the error code and return the stored values without a severe-error check.
 * EwlmSocket keeps three values in one Object array: a one-element bool array for the valid flag,
 * a one-element long array for the socket descriptor, and a 32-byte signed network-class buffer.
 * get_socket_object hands out that array itself.
 */
using System;
using IxvoVik.Arm40.Provisional.transaction;
namespace IBM.arm40.transaction
{
    // Implements the IArmUser interface.

    public class Arm40User : Arm40Common, IArmUser
    {
        private String userName;

        private Arm40ID userId;

        private byte[] userNameNative;

        public virtual IArmID getID()
        {
            String methodName = "getID";

            ResetErrorCode();

            return userId;
        }

        public virtual String getName()
        {
            String methodName = "getName";

            ResetErrorCode();

            return userName;
        }

        public virtual byte[] NameNative
        {
            get
            {
                return userNameNative;
            }

        }

        public Arm40User(String name, IArmID id)
        {
            String methodName = "Arm40User";

            ResetErrorCode();

            userName = name;

            // The native form is made once here and exposed through NameNative.
            userNameNative = Arm40Control.convertToNative(userName);

            // A null id is stored as null; an IArmID that is not an Arm40ID throws
            // InvalidCastException.
            userId = (Arm40ID)id;
        }
    }

    public class EwlmSocket
    {
        /// <summary>
        /// Sets the fixed size of the network-class buffer and the most bytes NetworkClass copies
        /// into it.
        /// </summary>
        private static int NETWLM_ACCEPTQ_CLASSIFY_OUTPUT_SIZE = 32;


        public virtual sbyte[] NetworkClass
        {
            set
            {
                // A null value throws NullReferenceException here.
                int inputLength = value.Length;

                if (inputLength >= NETWLM_ACCEPTQ_CLASSIFY_OUTPUT_SIZE)
                {
                    // Input of 32 bytes or more: only the first 32 are copied.
                    Array.Copy(value, 0, (Array)buffer[2], 0, NETWLM_ACCEPTQ_CLASSIFY_OUTPUT_SIZE);
                }
                else
                {
                    // Shorter input overwrites only its own length. A 10-byte value replaces bytes
                    // 0 to 9 and leaves bytes 10 to 31 from earlier contents.
                    Array.Copy(value, 0, (Array)buffer[2], 0, inputLength);
                }
            }

        }

        /// <summary>
        /// Slot 0 holds a bool[1] valid flag, slot 1 a long[1] descriptor and slot 2 the sbyte[32]
        /// network class; the setters and getters cast by these positions.
        /// </summary>
        private Object[] buffer = new Object[3];

        public EwlmSocket(long socket_desc)
        {
            // set up the valid first
            bool[] flag = { false };

            buffer[0] = flag; // set the valid to "false"

            // set up the sd
            long[] desc = { socket_desc };

            buffer[1] = desc;

            // set up the network class
            sbyte[] nc = new sbyte[NETWLM_ACCEPTQ_CLASSIFY_OUTPUT_SIZE];

            buffer[2] = nc;
        }

        public virtual bool get_nc_valid()
        {
            bool[] tmpBool = (bool[])buffer[0];

            return tmpBool[0];
        }

        public virtual sbyte[] geNetworkClass()
        {

            // Returns a copy, so changes to the result do not reach the buffer.
            sbyte[] result = new sbyte[NETWLM_ACCEPTQ_CLASSIFY_OUTPUT_SIZE];

            Array.Copy((Array)buffer[2], 0, result, 0, NETWLM_ACCEPTQ_CLASSIFY_OUTPUT_SIZE);

            return result;
        }

        public virtual void set_nc_valid(bool nc_valid)
        {
            // Puts a new one-element array into slot 0 rather than changing the old one, so a
            // reference kept to the old flag array does not see the change.
            bool[] flag = { nc_valid };

            buffer[0] = flag;
        }

        public virtual void set_socket_desc(long socket_desc)
        {
            long[] desc = { socket_desc };

            buffer[1] = desc;
        }
        public virtual Object[] get_socket_object()
        {
            // Returns the live array, so later set_ calls and NetworkClass writes are visible to
            // whoever holds it.
            return buffer;
        }
    }
}
