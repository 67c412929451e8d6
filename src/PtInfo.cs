using System;
using System.Runtime.InteropServices;
namespace TfmCENet
{
	/// <summary>
	/// Represents sensor information
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public class PtInfo : PtBaseStruct
	{
		/// <summary>
		/// Sequential layout must match the native structure. The two UInt16 fields share one
		/// 4-byte slot before MaxGrabWindow.
		/// </summary>
		public uint   FwVersion;                	// sensor firmware version - increasing value
		public uint   FwMinNextVersion;        	// sensor firmware minimal next version
		public uint   FwVariant;               	// sensor firmware variant
		public uint   FwFunctionality;           	// firmware functionality mask
		public uint   FwConfig;                  	// firmware configuration
		public uint   Id;                       	// sensor serial number
		public uint   AuthentifyId;             	// system serial number
		public uint   Usage;                    	// sensor usage
		public uint   SensorType;                // sensor type
		public UInt16 ImageWidth;         		// number of columns of sensor area (equal to image width)
		public UInt16 ImageHeight;        		// number of rows of sensor area (equal to image height)
		public uint   MaxGrabWindow;            	// maximum window for grab
		public uint   CompanionVendorCode;		// manufacturer code of a companion chip or unique equipment identifier (Win Mobile only)
	}

}
