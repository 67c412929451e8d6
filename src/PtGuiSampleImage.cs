namespace TfmCENet
{
    /// <summary>
    /// This does not derive from PtBaseStruct, so it is never marshalled directly.
    /// </summary>
    public class PtGuiSampleImage  
	{
		public uint Width;
		public uint Height;
		public PtData ImageData;	// allocated dynamically when it's first accessed 
									//    and deallocated when is set NULL

        
    }
}
