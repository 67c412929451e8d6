/*
 * Input image types, stored as 16-bit values in session configurations.
 */
namespace TfmCENet
{
	public enum PtBioInputType : ushort
	{
		PT_BIO_INPUT_TYPE_NORMAL = 0,
		PT_BIO_INPUT_TYPE_FAST = 1,
		PT_BIO_INPUT_TYPE_381 = 2,
		PT_BIO_INPUT_TYPE_LP = 3,
		PT_BIO_INPUT_TYPE_VLP = 4,
	}
}
