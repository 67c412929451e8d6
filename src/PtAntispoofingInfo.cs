using System.Runtime.InteropServices;

namespace TfmCENet
{
    /// <summary>
    /// Represents some antispoofing information
    /// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public class PtAntispoofingInfo : PtBaseStruct
	{
		/// <summary>
		/// RealFinger is a 4-byte value, not a .NET bool.
		/// </summary>
		public  uint RealFinger;			// TRUE if the scanned finger is identified as real
		public  byte AntispoofingScore;
		
        // reserved area
        private byte reserved1;
        private byte reserved2;
        private byte reserved3;
        private byte reserved4;
        private byte reserved5;
        private byte reserved6;
        private byte reserved7;
        private byte reserved8;
        private byte reserved9;
        private byte reserved10;
        private byte reserved11;
	}
}
