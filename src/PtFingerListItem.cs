/*
 * Decodes one finger entry made of a slot number, a data length and a fixed data area. Only the
 * first FingerDataLength bytes of that area are copied into FingerData.
 */
using System;

using System.Runtime.InteropServices;

namespace TfmCENet
{
    /// <summary>
    /// Represents a template of one finger in the database
    /// </summary>
	public class PtFingerListItem : PtBaseStruct
	{
        /// <summary>
        /// Each entry reserves 96 bytes for finger data.
        /// </summary>
        private const int  PT_MAX_FINGER_DATA_LENGTH =	48 * 2;

        public int SlotNr;        // number of finger in database
		public int FingerDataLength;
        public byte[] FingerData;
        
        public PtFingerListItem()
        {
            // These defaults of -1 and 0 hold until UnBlit fills the fields.
            SlotNr = -1;
            FingerDataLength = 0;
        }

        protected internal override int MarshalSize()
        {
            return (INT_SIZE + INT_SIZE + PT_MAX_FINGER_DATA_LENGTH);
        }


        protected internal override IntPtr Blit()
        {
            throw new NotSupportedException("PtFingerListItem.Blit");
        }


        protected internal override IntPtr Blit(IntPtr structPtr)
        {
            throw new NotSupportedException("PtFingerListItem.Blit");
        }


        protected internal override bool UnBlit(IntPtr structPtr)
        {
            if (structPtr == IntPtr.Zero)
                return false;

            IntPtr currentPtr = structPtr;

            SlotNr = Marshal.ReadInt32(currentPtr);
            currentPtr = new IntPtr(currentPtr.ToInt32() + INT_SIZE);

            FingerDataLength = Marshal.ReadInt32(currentPtr);
            currentPtr = new IntPtr(currentPtr.ToInt32() + INT_SIZE);

			// A length of 10 copies 10 bytes and skips the rest of the 96-byte area; zero or a
			// negative length gives null FingerData.
			if (FingerDataLength > 0)
			{
				FingerData = new byte[FingerDataLength];
				Marshal.Copy(currentPtr, FingerData, 0, FingerDataLength);
			}
			else
				FingerData = null;
            
            return true;
        }

	}
}
