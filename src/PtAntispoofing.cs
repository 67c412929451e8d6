namespace TfmCENet
{
	/// <summary>
	/// Represents bit levels of antispoofing feature
	/// </summary>
	public enum PtAntispoofing : uint
	{
		/// <summary>
		/// Levels run from 1 to 5; 0 is not a defined level.
		/// </summary>
		PT_ANTISPOOFING_MIN_SECURITY = 0x01,
		PT_ANTISPOOFING_LOWER_SECURITY = 0x02,
		PT_ANTISPOOFING_MEDIUM_SECURITY = 0x03,
		PT_ANTISPOOFING_HIGHER_SECURITY = 0x04,
		PT_ANTISPOOFING_MAX_SECURITY = 0x05
	}
}
