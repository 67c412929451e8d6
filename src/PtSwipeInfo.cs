using System.Runtime.InteropServices;

namespace TfmCENet
{
    /// <summary>
    /// Represents some swipe information
    /// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public class PtSwipeInfo : PtBaseStruct
	{
			/// <summary>
			/// Sequential layout; the private reserved bytes pad the native size and must stay.
			/// </summary>
			public  short RealHeight;			// it is always BIR.Header.BDB[1]
			public  short BackgroundColor;		// for possible future purposes
			public  short ROIPos;				// position of changes in image
			public  short ROILength;			// length of changes in image
			public  ushort RecErrorStates;		// see PT_SWIPE_INFO_* constants
			public  ushort QualityMessage;		// see PT_SWIPE_INFO_QUALITY_* constants
			public  sbyte RecScore;				// -1..N, N is bir.Header.HeaderVersion == 2 ? 7 : 4 (N=max); 0..255, if N=255
			public  byte QualityScore;			// 0..255
			public  sbyte InvertedSwipe;		// true / false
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
	}
}
