using System;
using System.Runtime.InteropServices;


namespace TfmCENet
{
    /// <summary>
    /// Read in field order from the message's LParam. pData is a native address to a
    /// length-prefixed data block.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    class PtGuiCallbackData : PtBaseStruct
	{
			public uint dwGuiState;   /// same description as PT_GUI_STATE_CALLBACK
			public uint dwMessage;    /// same description as PT_GUI_STATE_CALLBACK
			public byte byProgress;   /// same description as PT_GUI_STATE_CALLBACK
			private IntPtr pData;	  /// same description as PT_GUI_STATE_CALLBACK

        /// <summary>
        /// Returns null when there is no data. Otherwise the data is copied into a new managed
        /// PtData.
        /// </summary>
        public PtData GetData()
        {
            if (pData == IntPtr.Zero)
                return null;

            PtData data = new PtData();

            data.UnBlit(pData);

            return data;
        }
	
	}
}
