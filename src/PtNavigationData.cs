namespace TfmCENet
{
    /// <summary>
    /// Represents navigation data
    /// </summary>
	public class PtNavigationData : PtBaseStruct
	{
		/// <summary>
		/// Three 2-byte fields read by the default UnBlit in this order.
		/// </summary>
		public  short dx;
		public  short dy;
		public  ushort signalBits ;
	}
}
