namespace TfmCENet
{
	/// <summary>
	/// Represents actions of antispoofing feature
	/// </summary>
	public enum PtAntiSpoof
	{
		/// <summary>
		/// Implicit values 0, 1 and 2; order fixes the values.
		/// </summary>
		PT_ANTISPOOF_CAPTURE, 
		PT_ANTISPOOF_DELETE, 
		PT_ANTISPOOF_MEASURE
	}
}
