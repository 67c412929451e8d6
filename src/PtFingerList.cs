/*
 * Reads a native finger list, a 32-bit count followed by fixed-size entries, into PtFingerListItem
 * objects. Only reading is provided, because MarshalSize and both Blit overloads throw
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;

using System.Runtime.InteropServices;

namespace TfmCENet
{
    /// <summary>
    /// Represents a template finger list
    /// </summary>
	public class PtFingerList : PtBaseStruct
	{
        public int NumFingers;
        public PtFingerListItem[] List;



        protected internal override int MarshalSize()
        {
            throw new NotSupportedException("PtFingerList.MarshalSize");
        }


        protected internal override IntPtr Blit()
        {
            throw new NotSupportedException("PtFingerList.Blit");
        }


        protected internal override IntPtr Blit(IntPtr structPtr)
        {
            throw new NotSupportedException("PtFingerList.Blit");
        }


        protected internal override bool UnBlit(IntPtr structPtr)
        {
            if (structPtr == IntPtr.Zero)
                return false;

            IntPtr currentPtr = structPtr;

            // first read number of fingers
            NumFingers = Marshal.ReadInt32(currentPtr);
            currentPtr = new IntPtr(currentPtr.ToInt32() + INT_SIZE);

            if (NumFingers > 0)
            {
                List = new PtFingerListItem[NumFingers];
                for (int f = 0; f < NumFingers; f++)
                {
                    List[f] = new PtFingerListItem();
                    List[f].UnBlit(currentPtr);
                    // Each entry is 104 bytes (two ints plus a 96-byte data area) whatever its
                    // FingerDataLength, so entry n starts at 4 + 104 × n; a count of zero or less
                    // gives a null List.
                    currentPtr = new IntPtr(currentPtr.ToInt32() + List[f].MarshalSize());
                }
            }
            else
                List = null;

            return true;
        }
	}
}
