/*
 * Holds a byte array, optionally set or read as a Windows-1252 string, and marshals it as a 32-bit
 * length followed by the bytes. MarshalSize and Blit both recompute the private Length from Data,
 * so the length written matches the space reserved. UnBlit rebuilds Data from the length it reads.
 */
using System;
using System.Text;

using System.Runtime.InteropServices;

namespace TfmCENet
{
    /// <summary>
    /// Represents dynamic array of bytes, also strings
    /// </summary>
    public class PtData : PtBaseStruct
    {
        private int Length;
        private byte[] Data;

        public override string ToString()
        {
            // An empty string rather than null is returned when no data is held.
            if (Data == null)
                return "";

            Encoding w1252 = Encoding.GetEncoding(1252);

            return w1252.GetString(Data, 0, Data.Length);
        }

        public void SetString(string str)
        {
            Encoding w1252 = Encoding.GetEncoding(1252);

            Data = w1252.GetBytes(str);
        }

        public void SetBytes(byte[] bytes)
        {
            Data = bytes;
        }

        public byte[] GetBytes()
        {
            return Data;
        }

        protected internal override int MarshalSize()
        {
            // MarshalSize sets Length as a side effect, just as Blit does.
            Length = 1;

            if (Data != null)
                Length = Data.Length == 0 ? 1 : Data.Length;

            // int Length + Data
            return (INT_SIZE + Length);
        }

        protected internal override IntPtr Blit(IntPtr structPtr)
        {
            if (structPtr == IntPtr.Zero)
                return IntPtr.Zero;

            IntPtr currentPtr = structPtr;

            // zero length is sent as 1 byte of zero value
            Length = 1;

            if (Data != null)
                Length = Data.Length == 0 ? 1 : Data.Length;


            // Data of 5 bytes writes 5 and occupies 9 bytes, while null or empty Data writes 1 and
            // occupies 5.
            Marshal.WriteInt32(currentPtr, Length);
            currentPtr = new IntPtr(currentPtr.ToInt32() + INT_SIZE);

            if (Data != null && Data.Length > 0)
                Marshal.Copy(Data, 0, currentPtr, Data.Length);
            
            
            return new IntPtr(structPtr.ToInt32() + MarshalSize());
        }
        
        protected internal override bool UnBlit(IntPtr structPtr)
        {
            if (structPtr == IntPtr.Zero)
                return false;
            
            IntPtr currentPtr = structPtr;


            Length = Marshal.ReadInt32(currentPtr);
            currentPtr = new IntPtr(currentPtr.ToInt32() + INT_SIZE);

			// A length of 1 written for empty data reads back as a one-byte array, not null; only
			// a length of zero or less gives null.
			if (Length > 0)
			{
				Data = new byte[Length];
				Marshal.Copy(currentPtr, Data, 0, Length);
			}
			else
				Data = null;

            return true;
        }
    }
}
