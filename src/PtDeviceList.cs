/*
 * Reads a native device list, a 32-bit count followed by fixed-size entries, into PtDeviceListItem
 * objects. Only reading is provided, because MarshalSize and both Blit overloads throw
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;

using System.Runtime.InteropServices;

namespace TfmCENet
{
    /// <summary>
    /// Represents a list of compatible devices
    /// </summary>
	public class PtDeviceList : PtBaseStruct
	{
        public int NumDevices;
        public PtDeviceListItem[] List;

        protected internal override int MarshalSize()
        {
            throw new NotSupportedException("PtDeviceList.MarshalSize");
        }

        protected internal override IntPtr Blit()
        {
            throw new NotSupportedException("PtDeviceList.Blit");
        }

        protected internal override IntPtr Blit(IntPtr structPtr)
        {
            throw new NotSupportedException("PtDeviceList.Blit");
        }

        protected internal override bool UnBlit(IntPtr structPtr)
        {
            if (structPtr == IntPtr.Zero)
                return false;

            IntPtr currentPtr = structPtr;

            // The count is kept as read, even when it is zero or negative.
            NumDevices = Marshal.ReadInt32(currentPtr);
            currentPtr = new IntPtr(currentPtr.ToInt32() + INT_SIZE);

            if (NumDevices > 0)
            {
                List = new PtDeviceListItem[NumDevices];
                for (int dev = 0; dev < NumDevices; dev++)
                {
                    List[dev] = new PtDeviceListItem();
                    List[dev].UnBlit(currentPtr);

                    // Each entry is 516 bytes (260 + 128 + 128), so entry n starts at 4 + 516 × n;
                    // a count of zero or less leaves List null.
                    currentPtr = new IntPtr(currentPtr.ToInt32() + List[dev].MarshalSize());
                }
            }
            else
                List = null;

            return true;
        }
	}
}
