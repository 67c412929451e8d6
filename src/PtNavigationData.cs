/*
 * Navigation record laid out sequentially as two signed 16-bit values, dx and dy, and an unsigned
 * 16-bit signalBits.
 */
using System.Runtime.InteropServices;

namespace TfmCENet
{
    /// <summary>
    /// Represents navigation data
    /// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public class PtNavigationData : PtBaseStruct
	{
		public  short dx;
		public  short dy;
		public  ushort signalBits ;
	}
}
