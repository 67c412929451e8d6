using System;
using System.Runtime.InteropServices;


namespace TfmCENet
{
	/// <summary>
	/// Represents global information of Turbo CE NET
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public class PtGlobalInfo : PtBaseStruct
	{
		/// <summary>
		/// The native side reads these fields in declaration order, so their order and types must
		/// not change.
		/// </summary>
		public uint ApiVersion;                           // Current version of Turbo CE NET API
		public uint Functionality;                        // Functionality mask
		public uint Flags;                                // Flags mask
	}
}
