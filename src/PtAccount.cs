namespace TfmCENet
{
	/// <summary>
	/// Represents available application types
	/// </summary>
	public enum PtAccount : uint
	{
		/// <summary>
		/// uint-backed, so it marshals as 4 bytes.
		/// </summary>
		PT_ACCOUNT_ANONYMOUS = 0x00, 
		PT_ACCOUNT_1 = 0x01,
		PT_ACCOUNT_2 = 0x02, 
		PT_ACCOUNT_3 = 0x03
	}
}
