/*
 * Decodes one device entry made of three null-terminated UTF-16 strings in fixed-width fields,
 * read in the order display info, DSN substring, other info. Writing is not supported, and both
 * Blit overloads throw.
 */
using System;

using System.Runtime.InteropServices;

namespace TfmCENet
{
    /// <summary>
    /// Represents a device in the device list
    /// </summary>
	public class PtDeviceListItem : PtBaseStruct
	{
        private const int DSNSUBSTR_MAXLEN = 260;
        private const int DISPLAYINFO_MAXLEN = 128;
        private const int OTHERINFO_MAXLEN = 128;

        public string DisplayInfo;
        public string DsnSubString;
        public string OtherInfo;

        public PtDeviceListItem()
        {
        }

        protected internal override int MarshalSize()
        {
            // The three widths add up to 516 bytes, and PtDeviceList advances by this amount
            // between entries.
            return (DSNSUBSTR_MAXLEN + DISPLAYINFO_MAXLEN + OTHERINFO_MAXLEN);
        }

        protected internal override IntPtr Blit()
        {
            throw new NotSupportedException("PtDeviceListItem.Blit");
        }

        protected internal override IntPtr Blit(IntPtr structPtr)
        {
            throw new NotSupportedException("PtDeviceListItem.Blit");
        }

        protected internal override bool UnBlit(IntPtr structPtr)
        {
            if (structPtr == IntPtr.Zero)
                return false;

            DisplayInfo = Marshal.PtrToStringUni(structPtr);
            // Display info starts at 0, DSN substring at 128 and other info at 128 + 260 = 388;
            // each string is read up to its first null character.
            IntPtr currPtr = new IntPtr(structPtr.ToInt32() + DISPLAYINFO_MAXLEN);

            DsnSubString = Marshal.PtrToStringUni(currPtr);
            currPtr = new IntPtr(currPtr.ToInt32() + DSNSUBSTR_MAXLEN);

            OtherInfo = Marshal.PtrToStringUni(currPtr);

            return true;
        }
	}
}
