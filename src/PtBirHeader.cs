using System;
using System.Runtime.InteropServices;


namespace TfmCENet
{
	/// <summary>
	/// Represents an extended BIR header
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public class PtBirHeader : PtBaseStruct
	{
		/// <summary>
		/// PtBir.Blit overwrites this with the full record size before writing the header.
		/// </summary>
		public uint Length;                // total size of the BIR = sizeof(Header) + size of extended data
		public byte HeaderVersion;         // header version, only #1 is currently recognized
		public byte Type;                  // 1 == PROCESSED, or 2 == RAW (4 == ENCRYPTED - currently unsupported, could be OR'd with existing type)
		public ushort FormatOwner;         // vendor ID
		public ushort FormatID;            // vendor format ID
		public sbyte Quality;              // -1/0 == NO, >= 0 == biometric quality
		public byte Purpose;               // specific function to perform with BIR
		public UInt32 FactorsMask;         // The factors this BIR supports
	}
}
