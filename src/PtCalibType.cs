namespace TfmCENet
{
	/// <summary>
	/// Sensor calibration types values
	/// </summary>
	public enum PtCalibType : uint
	{
					/// <summary>
					/// revert sensor calibration to manufacturing one (set default)
					/// </summary>
		PT_CALIB_TYPE_REVERT_TO_MANUFACTURING = 0, 
					/// <summary> 
					/// manufacturing calibration
					/// </summary>
		PT_CALIB_TYPE_MANUFACTURING_CALIBRATION = 1,
					/// <summary>
					/// turbomode calibration
					/// </summary>
		PT_CALIB_TYPE_TURBOMODE_CALIBRATION = 2,
					/// <summary>
					/// sratndard user calibration
					/// </summary>
		PT_CALIB_TYPE_FULL_USER_CALIBRATION = 3,
					/// <summary>
					/// just end of calibration
					/// </summary>
		PT_CALIB_TYPE_END_CALIBRATION = 4,
					/// <summary>
					/// turbomode calibration which not apply antispoofing setting
					/// </summary>
		PT_CALIB_TYPE_TURBOMODE_NOAS_CALIBRATION = 5
	}

}
