namespace TfmCENet
{
	/// <summary>
	/// Enumeration of available database areas
	/// </summary>
	public enum PtArea : uint
	{
		/// <summary>
		/// Areas are numbered from 1; 0 is not a defined area.
		/// </summary>
		PT_AREA_APP = 0x01,     /// area nr. 1 in the database 
		PT_AREA_OEM = 0x02,     /// area nr. 2 in the database 
		PT_AREA_PARTNER = 0x03,	/// area nr. 3 in the database 
		PT_AREA_LATENT = 0x04   /// area nr. 4 in the database 

	}
}
