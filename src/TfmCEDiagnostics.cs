using System;

namespace TfmCENet
{   /// <summary> Diagnostics indata struct. </summary>
    public class PtDiagIndataBasic
    {
        /// <summary>
        /// Operation and Features both default to 0 until the caller sets which checks to run.
        /// </summary>
        public UInt32 Operation = 0;
        public UInt32 Features = 0;
    };
    
    /// <summary> Diagnostics outdata struct. </summary>
    public class PtDiagOutdataBasic 
    {
        uint FeaturesOK;  // one flag for every supported feature  
    };


    public class PtDiagIndataAwakeWakeup
    {
        uint   Operation;
        uint   DiagTimeout;
        uint   DiagLoops;
    };

    public class PtDiagOutdataAwakeWakeup
    {
        uint ResultCode;
    };


    public class PtDiagIndataImageQuality
    {
        uint   Operation;	// Operation(s) that shall be performed;

    };
    
    public class PtDiagOutdataImageQuality   // sub data structure to hold info about one single imperfection
    {
        const int PT_DIAG_MAX_BAD_PIXELS = 15;

        uint ResultCode;
        UInt16 NrBadPixels;	    // Nr of bad pixels (defect or noisy or stuck)
        /// <summary>
        /// BadPixels is fixed at PT_DIAG_MAX_BAD_PIXELS (15) entries, so NrBadPixels gives how many
        /// of them are filled.
        /// </summary>
        UInt16 [] BadPixels = new UInt16[PT_DIAG_MAX_BAD_PIXELS];    // storage for defect or noisy or stuck pixels
	    	    
        /// <summary>
        /// NrBadPixels starts at 0, so a fresh result reports no bad pixels even though BadPixels
        /// already holds 15 slots.
        /// </summary>
        public PtDiagOutdataImageQuality()
        {
            NrBadPixels = 0;
        }
    };

    public class PtDiagIndataRam
    {
        uint   Operation;
    };

    public class PtDiagOutdataRam
    {
        uint ResultCode;
    };
}
