namespace TfmCENet
{
    /// <summary>
    /// Callback for GUI state changes
    /// </summary>
    public delegate void PT_GUI_STATE_CALLBACK(uint dwGuiState, ref byte pbyResponse, PtGuiMsg dwMessage, byte byProgress, PtData pData);

    /// <summary>
    /// Callback called while the sensor is idle
    /// </summary>
    public delegate void PT_IDLE_CALLBACK(ref byte pbyResponse);

    /// <summary>
    /// Callback for navigation data
    /// </summary>
    public delegate void PT_NAVIGATION_CALLBACK(PtNavigationData pNavigationData, ref byte pbyResponse);

    /// <summary>
    /// Callback for waiting time extension
    /// </summary>
    public delegate uint PT_WTX_CALLBACK();
}
