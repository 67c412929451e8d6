namespace TfmCENet
{
	/// <summary>
	/// Bool value enumeration
	/// </summary>
	public enum PtBool : uint
	{
		/// <summary>
		/// uint-backed, so every PtBool field marshals as 4 bytes.
		/// </summary>
		PT_FALSE = 0x00,
		PT_TRUE = 0x01
	}
}
