using System;

using System.Runtime.InteropServices;

namespace TfmCENet
{
	/// <summary>
	/// Extended version of PtInfo, contains also GUID and System name
	/// </summary>
	public class  PtExtendedInfo : PtBaseStruct
	{
        private const int PT_GUID_SIZE = 16;
        private const int PT_SYSTEM_NAME_MAX_LEN = 64;

		/// <summary>
		/// The fields are read by hand at fixed offsets, not by field order.
		/// </summary>
		public  uint Version;             // size of structure (oldest/newests versions only)
		public  byte[] GUID;              // for version 0 always filled with 0
		public  uint SystemId;            // unique ID of machine under which this particular sensor is 
		public  string SystemName;        // connected; user-friendly identification of above


	    public PtExtendedInfo()
        {
        }


        /// <summary>
        /// 4 + 16 + 4 + 64 = 88 bytes.
        /// </summary>
        protected internal override int MarshalSize()
        {
            return INT_SIZE + PT_GUID_SIZE + INT_SIZE + PT_SYSTEM_NAME_MAX_LEN;
        }

        /// <summary>
        /// This structure is only read from native memory; writing it throws.
        /// </summary>
        protected internal override IntPtr Blit()
        {
            throw new NotSupportedException("PtExtendedInfo.Blit");
        }

        protected internal override IntPtr Blit(IntPtr structPtr)
        {
            throw new NotSupportedException("PtExtendedInfo.Blit");
        }
        
        protected internal override bool UnBlit(IntPtr structPtr)
        {
            if (structPtr == IntPtr.Zero)
                return false;

            IntPtr currentPtr = structPtr;
            
            Version = (uint)Marshal.ReadInt32(currentPtr);
            currentPtr = new IntPtr(currentPtr.ToInt32() + INT_SIZE);

            // GUID is always a fresh 16-byte array, whatever the version.
            GUID = new byte[PT_GUID_SIZE];
            Marshal.Copy(currentPtr, GUID, 0, PT_GUID_SIZE);
            currentPtr = new IntPtr(currentPtr.ToInt32() + PT_GUID_SIZE);

            SystemId = (uint)Marshal.ReadInt32(currentPtr);
            currentPtr = new IntPtr(currentPtr.ToInt32() + INT_SIZE);

            // SystemName starts at offset 24 and is read as null-terminated UTF-16.
            SystemName = Marshal.PtrToStringUni(currentPtr);


            return true;
        }

	}
}
