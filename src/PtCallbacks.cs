namespace TfmCENet
{
	/// <summary>
	/// Various types of callback levels
	/// </summary>
	public enum PtCallbacks : uint
	{
        /// <summary>
        /// uint-backed; the values 0 to 3 form a scale from none to full.
        /// </summary>
        CALLBACKS_NONE = 0x00,		// no callback functions
        CALLBACKS_SIMPLE = 0x01,	// simple callbacks for main GUI_STATEs
        CALLBACKS_ADVANCED = 0x02,	// more states and messages specified
        CALLBACKS_FULL = 0x03,		// maximum functionality
	}
}
