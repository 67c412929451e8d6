/*
 * Marshals a BIR as its sequential header followed directly by the data bytes. Blit stamps the
 * header's Length with the total size before writing the header. UnBlit relies on that Length to
 * know how many data bytes follow.
 */
using System;
using System.Runtime.InteropServices;

namespace TfmCENet
{
	/// <summary>
	/// Represents BIR - Biometric Information Record
	/// </summary>
	public class PtBir : PtBaseStruct
	{
		public PtBir()
		{
			Header = new PtBirHeader();
			Data = null;
		}

		public  PtBirHeader Header;
		public  byte[] Data;

		// virtual function
		protected internal override int MarshalSize()
		{
            // Null or empty Data still counts one byte, so the layout never ends at the header;
            // that byte keeps whatever the buffer held.
            int dataLen = 1;

			if (Data != null)
				dataLen = Data.Length == 0 ? 1 : Data.Length;

			return  Header.MarshalSize() + dataLen;
		}

		protected internal override IntPtr Blit(IntPtr structPtr)
		{
			if (structPtr == IntPtr.Zero)
				return IntPtr.Zero;

			Header.Length = (UInt32)MarshalSize();

			IntPtr currentPtr = structPtr;

			Marshal.StructureToPtr(Header, currentPtr, false);
			currentPtr = new IntPtr(currentPtr.ToInt32() + Header.MarshalSize());

			if (Data != null && Data.Length > 0)
				Marshal.Copy(Data, 0, currentPtr, Data.Length);

			return new IntPtr(structPtr.ToInt32() + MarshalSize());
		}

		protected internal override bool UnBlit(IntPtr structPtr)
		{
			if (structPtr == IntPtr.Zero)
				return false;

			IntPtr currentPtr = structPtr;

			Marshal.PtrToStructure(currentPtr, Header);
			currentPtr = new IntPtr(currentPtr.ToInt32() + Marshal.SizeOf(Header));

			// The header takes 16 bytes, so a Length of 40 leaves 24 data bytes. An empty Data
			// written by Blit has a Length of 17 and comes back as a one-byte array, and a Length
			// of 16 or less gives null Data.
			int dataLen = (int)Header.Length - Marshal.SizeOf(Header);

			if (dataLen > 0)
			{
				Data = new byte[dataLen];
				Marshal.Copy(currentPtr, Data, 0, dataLen);
			}
			else
				Data = null;

			return true;
		}
	}
}
