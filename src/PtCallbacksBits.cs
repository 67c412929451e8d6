namespace TfmCENet
{
    /// <summary>
    /// Identifies values of callback functions
    /// </summary>
    public enum PtCallbacksBits
    {
        /// <summary>
        /// These values occupy the upper 16 bits, clear of the PtCallbacks level values.
        /// </summary>
        CALLBACKSBIT_SWIPE_IN_PROGRESS = 0x00010000,
        CALLBACKSBIT_SAMPLE_IMAGE = 0x00020000,

    }
}
