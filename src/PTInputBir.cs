/*
 * Marshals a BIR input as an int-sized form slot followed by a 20-byte union. The form decides
 * what the union holds: either the address of a separately allocated full BIR or a database slot
 * number. UnBlit reads the form first and then interprets the union the same way.
 */
using System;

using System.Runtime.InteropServices;

namespace TfmCENet
{
	/// <summary>
	/// Represents information of BIR -  Biometric Information Record
	/// </summary>
	public class PtInputBir : PtBaseStruct
	{
		public  PtInputBirType byForm;   /// input form of BIR
		public  PtBir pBIR;              /// BIR content
		public  int lSlotNr;             /// slot number of database, -1 if N/A
		public  byte[] abyReserved;

		public PtInputBir()
		{
			byForm = PtInputBirType.PT_FULLBIR_INPUT;
			pBIR = new PtBir();
			lSlotNr = -1;
		}

		protected internal override int MarshalSize()
		{
			// content type + size of union
			return INT_SIZE + UnionSize();
		}

		protected internal int UnionSize()
		{
			// 4 + 16 is larger than INT_SIZE, so the union is 20 bytes and MarshalSize gives 4 +
			// 20 = 24.
			return Math.Max(INT_SIZE, 4 + 16);
		}

		protected internal override IntPtr Blit(IntPtr structPtr)
		{
			if (structPtr == IntPtr.Zero)
				return IntPtr.Zero;

			IntPtr currentPtr = structPtr;
			// first write the input form of BIR
			Marshal.WriteByte(currentPtr, (byte)byForm);
			// Only one byte of the form is written, but a full int slot is skipped; the other
			// three bytes keep what the buffer held, which is zero when Blit() allocated it with
			// LMEM_ZEROINIT.
			currentPtr = new IntPtr(currentPtr.ToInt32() + INT_SIZE);


			if (byForm == PtInputBirType.PT_FULLBIR_INPUT)
			{
				// pBIR.Blit() allocates its own block for the whole BIR, and only its 32-bit
				// address is stored in the union.
				IntPtr ptr = pBIR.Blit();

				Marshal.WriteInt32(currentPtr, ptr.ToInt32());
			}
			else if (byForm == PtInputBirType.PT_SLOT_INPUT)
			{
				Marshal.WriteInt32(currentPtr, lSlotNr);
			}

			// The pointer returned is 24 bytes past the start whichever branch ran; for any other
			// form the union is left as it was.
			currentPtr = new IntPtr(currentPtr.ToInt32() + UnionSize());

			return currentPtr;
		}

		protected internal override bool UnBlit(IntPtr structPtr)
		{
			if (structPtr == IntPtr.Zero)
				return false;

			IntPtr currentPtr = structPtr;

			byForm = (PtInputBirType)Marshal.ReadByte(currentPtr);
			currentPtr = new IntPtr(currentPtr.ToInt32() + INT_SIZE);

			if (byForm == PtInputBirType.PT_FULLBIR_INPUT)
			{
				IntPtr birPtr = new IntPtr(Marshal.ReadInt32(currentPtr));

				pBIR.UnBlit(birPtr);
			}
			else if (byForm == PtInputBirType.PT_SLOT_INPUT)
			{
				lSlotNr = Marshal.ReadInt32(currentPtr);
			}

			return true;
		}
	}
}
