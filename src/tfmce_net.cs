using System.Runtime;

using System.Windows.Forms;

namespace TfmCENet
{
	//Types defined in Section 4 of TFM API Spec.

	//Values of this enum define how the clicks are collected during the calibration operation
	public enum PtClickCalib : uint
	{
		/// <summary>
		/// These are plain numbered steps, not bits. Each value selects one calibration action and
		/// must not be combined with another.
		/// </summary>
		PT_CLICKCALIB_MOVEMENT_PHASE = 0x00000000,
		PT_CLICKCALIB_TAP_PHASE = 0x00000001,
		PT_CLICKCALIB_SWITCH_TO_FACTORY_TAP = 0x00000002,
		PT_CLICKCALIB_SWITCH_TO_USER_TAP = 0x00000003,
		PT_CLICKCALIB_SAVE_USER_TAP = 0x00000004,
		PT_CLICKCALIB_DELETE_USER_TAP = 0x00000005,
		PT_CLICKCALIB_FACTORY_TAP_CALIBRATION = 0x00000006
	}

	//Both navigation subsystems use these bits in their predefined return results as additional information.
	public enum PtNavigationBits : uint
	{
		/// <summary>
		/// Each value is a single bit, so several can be set in one result. Test a value with
		/// &amp;, not ==, because other bits may be set too.
		/// </summary>
		PT_NAVIGBITS_FINGER = 0x00000001,//indicates the finger information.
		PT_NAVIGBITS_CLICK = 0x00000002,//indicates by one the click event that has occurred.
		PT_NAVIGBITS_CALIB_OVER = 0x00000004//indicates by one that the calibration has finished.
	}

	//This parameter determines the algorithm strictness for the consolidation process.
	public enum PtConsolidation : byte
	{
		// several image averaging helps to find a template of good quality from a finger swipes
		// that don't quite match in quality throughout the swipe: used to create a template from 
		// several finger swipes and write templates with great details copied from the best quality image
		PT_CONSOLIDATION_NORMAL = 0,

		// slightly modified consolidation algorithm that applies more restrictive templates generation rules
		PT_CONSOLIDATION_SMART = 1,

		// the strictest consolidation algorithm better used for fingers with small details
		PT_CONSOLIDATION_STRICT = 2
	}

	//QueryDetect
	public enum PtDetect : uint
	{
		/// <summary>
		/// The values are single bits (1, 2, 4) and can be combined. For example, GUI plus
		/// ACCEPTABLE is 0x5.
		/// </summary>
		PT_DETECT_GUI = 0x00001,
		PT_DETECT_NO_FINGER = 0x00002,
		PT_DETECT_ACCEPTABLE = 0x00004
	}

	//Diagnostic operations (Section 5.19: DiagnosticsVerify)
	public enum PtDiagOperation : int
	{
		/// <summary>
		/// These values start at 1, not 0. A zero-initialized PtDiagOperation matches no defined
		/// operation.
		/// </summary>
		PT_DIAG_BASIC = 1,
		PT_DIAG_AWAKE_WAKEUP = 2,
		PT_DIAG_IMAGE_QUALITY = 3,
		PT_DIAG_RAM = 4
	}

	//DiagnosticsVerify results
	public enum PtDiagAWResult : int
	{
		/// <summary>
		/// Each result enum below uses 0 for OK and has its own meanings for the other codes. The
		/// same number means different things in PtDiagAWResult, PtDiagIQResult and
		/// PtDiagRamResult, so read it with the enum of the operation that produced it.
		/// </summary>
		PT_DIAG_AW_RESULT_OK = 0,
		PT_DIAG_AW_RESULT_NOT_SUPPORTED = 1,
		PT_DIAG_AW_RESULT_TIMEOUT_NWAKEUP = 2,
		PT_DIAG_AW_RESULT_TIMEOUT_WAKEUP = 3,
		PT_DIAG_AW_RESULT_TIMEOUT_NAWAKE = 4,
		PT_DIAG_AW_RESULT_TIMEOUT_AWAKE = 5
	}

	//DiagnosticsVerify results
	public enum PtDiagIQResult : int
	{
		PT_DIAG_IQ_RESULT_OK = 0,
		PT_DIAG_IQ_RESULT_INIT_FAIL = 1,
		PT_DIAG_IQ_RESULT_ROW_AVERAGE_MISMATCH = 2,
		PT_DIAG_IQ_RESULT_BAD_PIXELS = 3,
		PT_DIAG_IQ_RESULT_HIST_FAIL = 4,
		PT_DIAG_IQ_RESULT_HW_FAIL = 5,
		PT_DIAG_IQ_RESULT_DELTA_FAIL = 6
	}

	//DiagnosticsVerify result
	public enum PtDiagRamResult : int
	{
		PT_DIAG_RAM_RESULT_OK = 0,
		PT_DIAG_RAM_RESULT_FAULT_ONE_BIT = 1,
		PT_DIAG_RAM_RESULT_FAULT_ZERO_BIT = 2
	}

	/// <summary>
	/// These are single bits, so several features can be reported at once. For example, power plus
	/// image quality is 0x21.
	/// </summary>
	public enum PtDiagFeatureBits : uint
	{
		PT_DIAG_FEATURE_SENSOR_POWER = 0x00000001,
		PT_DIAG_FEATURE_SENSOR_INTERFACE = 0x00000002,
		PT_DIAG_FEATURE_SENSOR_DATA = 0x00000004,
		PT_DIAG_FEATURE_SENSOR_FDET = 0x00000008,
		PT_DIAG_FEATURE_SENSOR_BIAS = 0x00000010,
		PT_DIAG_FEATURE_IMAGE_QUAL = 0x00000020,
		PT_DIAG_FEATURE_TCD_FINGER_DETECT = 0x00000040,
		PT_DIAG_FEATURE_TURBO_CLK = 0x00000080
	}

	//FirmwareCMD
	//
	//Configuration of the firmware. Using get_config, the calling application can find out what 
	//functionality a given firmware supports on the device.

	public enum PtFirmwareFunc : uint
	{
		/// <summary>
		/// The low bits (0x01 to 0x40) report functions. SIO and USB sit in the third byte
		/// (0x10000, 0x20000), at the same positions as the matching PtFirmwareCfg bits.
		/// </summary>
		PT_FWFUNC_STANDARD = 0x00000001,
		PT_FWFUNC_EXTEEPROM = 0x00000002,
		PT_FWFUNC_ANTISPOOF = 0x00000004,
		PT_FWFUNC_STRIP = 0x00000008,
		PT_FWFUNC_SC = 0x00000010,
		PT_FWFUNC_FINGER_DETECT = 0x00000020,
		PT_FWFUNC_TURBOMODE = 0x00000040,
		PT_FWFUNC_SIO = 0x00010000,
		PT_FWFUNC_USB = 0x00020000
	}

	/// <summary>
	/// This is a bit mask. The two lock flags are the top bits of the 32-bit value: FWLOCKED is
	/// 0x40000000 and CFGLOCKED is 0x80000000. Because the type is uint, the top bit stays positive
	/// and does not act as a sign.
	/// </summary>
	public enum PtFirmwareCfg : uint
	{
		PT_FWCFG_EXTEEPROM = 0x00000001,
		PT_FWCFG_LED = 0x00000002,
		PT_FWCFG_SC = 0x00000004,
		PT_FWCFG_ANTISPOOF = 0x00000008,
		PT_FWCFG_AWAKE = 0x00000010,
		/// <summary>
		/// NOSLEEP and NORTS sit in the second byte (0x4000, 0x8000), apart from the low feature
		/// bits.
		/// </summary>
		PT_FWCFG_NOSLEEP = 0x00004000,
		PT_FWCFG_NORTS = 0x00008000,
		PT_FWCFG_SIO = 0x00010000,
		PT_FWCFG_USB = 0x00020000,
		PT_FWCFG_CFGLOCKED = 0x80000000,
		PT_FWCFG_FWLOCKED = 0x40000000
	}

	//GetImage parameter.
	public enum PtGrabType : byte
	{
		// this is compatible mode with previous API versions, windows are irregular and intended for sensors that can't read one half of fingerprint at a time:
		// PT_GRAB_TYPE_UPPER_HALF - always returnes upper part of fingerprint, identical to pt_get_image(...,PT_GRAB_TYPE_BOTTOM_HALF)
		// on LP sensors or when a finger is wider than sensor (e.g. child's finger).
		// PT_GRAB_TYPE_BOTTOM_HALF - always returns bottom part of fingerprint for all sensors and all finger sizes
		PT_GRAB_TYPE_UPPER_HALF = 0,
		PT_GRAB_TYPE_BOTTOM_HALF = 1,

		// upper-left quarter of the subsampled image at 381 dpi (3/4 resolution)
		PT_GRAB_TYPE_THREE_QUARTERS_SUBSAMPLE = 2,//= PT_GRAB_TYPE_381_381_8 compatible with 3.0.X API
												  // easy to remember - in PT_GRAB_TYPE_254_254_8 sensors it returns the entire image but in 3/4
												  // resolution, in other types daring the center of the finger

		// upper-left quarter of the subsampled image at 254 dpi (1/2 resolution)
		PT_GRAB_TYPE_ONE_HALF_SUBSAMPLE = 3,//= PT_GRAB_TYPE_254_254_8 compatible with 3.0.X API
											// easy to remember - in PT_GRAB_TYPE_254_254_8 sensors it returns the entire image but in 1/2
											// resolution, in other types daring the center of the finger

		PT_GRAB_TYPE_THREE_QUARTERS_SUBSAMPLE_BINARIZED = 4,//= PT_GRAB_TYPE_381_381_8_BINARIZED compatible with 3.0.X API

		//NOTE: the grab types bellow are for internal use only
		// windows are rectangular and valid for sensors that can read one half of fingerprint at a time,
		// returned image center is close to top of ridges or bottom of valleys:
		PT_GRAB_TYPE_381_381_8 = 2,// entire image at 381 dpi (3/4 resolution) valid for all sensors

		/// <summary>
		/// Same value as PT_GRAB_TYPE_ONE_HALF_SUBSAMPLE (3). A switch may list only one of the two
		/// names.
		/// </summary>
		PT_GRAB_TYPE_254_254_8 = 3,

		/// <summary>
		/// Same value as PT_GRAB_TYPE_THREE_QUARTERS_SUBSAMPLE_BINARIZED (4). Values 2 to 4 each
		/// have two names, and values from 5 up are unique.
		/// </summary>
		PT_GRAB_TYPE_381_381_8_BINARIZED = 4,//NOTE: 3/4 resolution: upper-left quarter of the subsampled image, binarized

		/// <summary>
		/// The byte underlying type allows values up to 255. The highest value in use here is 27.
		/// </summary>
		PT_GRAB_TYPE_508_254_8 = 5, //<- mechanism works but fingerprint bottom part is ~2 mm higher
		PT_GRAB_TYPE_508_508_4 = 6,
		PT_GRAB_TYPE_381_381_4 = 7,
		PT_GRAB_TYPE_508_254_4 = 8, //<- mechanism works but fingerprint bottom part is ~2 mm higher
		PT_GRAB_TYPE_254_254_4 = 9,

		// this window is compatible with old TFM API, for programs that use window_with = 190 and interpolate the remaining columns with the function pt_interpolation.
		PT_GRAB_TYPE_508_508_8_WIDTH208 = 10,

		// this experimental (11) grabbing type is suppossed to be fast and lossy (almost anti-spoofing - but can be subtracted) 
		PT_GRAB_TYPE_508_508_8_COMPRESS1 = 11,

		PT_GRAB_TYPE_508_508_4_SCAN4 = 12,
		PT_GRAB_TYPE_381_381_8_FAST = 13,
		PT_GRAB_TYPE_508_254_4_SCAN4 = 14,
		PT_GRAB_TYPE_254_254_4_SCAN4 = 15,
		PT_GRAB_TYPE_381_381_4_FAST = 16,
		PT_GRAB_TYPE_381_381_8_BINARIZED_FAST = 17,
		PT_GRAB_TYPE_508_508_8_COMPRESS2 = 18,

		PT_GRAB_TYPE_381_381_8_SCAN381 = 19,
		PT_GRAB_TYPE_381_381_4_SCAN381 = 20,
		PT_GRAB_TYPE_381_381_8_BINARIZED_SCAN381 = 21,

		PT_GRAB_TYPE_381_381_8_LP = 22,
		PT_GRAB_TYPE_381_381_4_LP = 23,
		PT_GRAB_TYPE_381_381_8_BINARIZED_LP = 24,

		PT_GRAB_TYPE_381_381_8_VLP = 25,
		PT_GRAB_TYPE_381_381_4_VLP = 26,
		PT_GRAB_TYPE_381_381_8_BINARIZED_VLP = 27
	}

	//Form of the input biometric template.
	public enum PtInputBirType : byte
	{
		/// <summary>
		/// These are not consecutive. Only 3 and 128 are defined, and any other byte value is not a
		/// known input form.
		/// </summary>
		PT_FULLBIR_INPUT = 3,
		PT_SLOT_INPUT = 128
	}

	//GUI messages.
	public enum PtGuiMsg : uint
	{
		/// <summary>
		/// Zero means a good image, so a zero-initialized value reads as success. The values run
		/// without gaps from 0 to 37.
		/// </summary>
		PT_GUIMSG_GOOD_IMAGE = 0,
		PT_GUIMSG_NO_FINGER = 1,
		PT_GUIMSG_TOO_LIGHT = 2,
		PT_GUIMSG_TOO_DRY = 3,
		PT_GUIMSG_TOO_DARK = 4,
		PT_GUIMSG_TOO_HIGH = 5,
		PT_GUIMSG_TOO_LOW = 6,
		PT_GUIMSG_TOO_LEFT = 7,
		PT_GUIMSG_TOO_RIGHT = 8,
		PT_GUIMSG_TOO_SMALL = 9,
		PT_GUIMSG_TOO_STRANGE = 10,
		PT_GUIMSG_BAD_QUALITY = 11,
		PT_GUIMSG_PUT_FINGER = 12,
		PT_GUIMSG_PUT_FINGER2 = 13,
		PT_GUIMSG_PUT_FINGER3 = 14,
		PT_GUIMSG_REMOVE_FINGER = 15,
		PT_GUIMSG_CONSOLIDATION_FAIL = 16,
		PT_GUIMSG_CONSOLIDATION_SUCCEED = 17,
		PT_GUIMSG_CLEAN_SENSOR = 18,
		PT_GUIMSG_KEEP_FINGER = 19,
		PT_GUIMSG_START = 20,
		PT_GUIMSG_VERIFY_START = 21,
		PT_GUIMSG_ENROLL_START = 22,
		PT_GUIMSG_FINGER_DETECT_START = 23,
		PT_GUIMSG_GUI_FINISH = 24,
		PT_GUIMSG_GUI_FINISH_SUCCEED = 25,
		PT_GUIMSG_GUI_FINISH_FAIL = 26,
		PT_GUIMSG_CALIB_START = 27,
		PT_GUIMSG_TOO_FAST = 28,
		PT_GUIMSG_TOO_SKEWED = 29,
		PT_GUIMSG_TOO_SHORT = 30,
		PT_GUIMSG_TOUCH_SENSOR = 31,
		PT_GUIMSG_PROCESSING_IMAGE = 32,
		PT_GUIMSG_SWIPE_IN_PROGRESS = 33,
		PT_GUIMSG_BACKWARD_MOVEMENT = 34,
		PT_GUIMSG_JOINT_DETECTED = 35,
		PT_GUIMSG_CENTER_AND_PRESS_HARDER = 36,
		PT_GUIMSG_IMAGE_PROCESSED = 37
	}

	//LED mode
	public enum PtLedMode : uint
	{
		/// <summary>
		/// Zero selects manual LED mode.
		/// </summary>
		PT_LED_MODE_MANUAL = 0x00000000,
		PT_LED_MODE_BIO = 0x00000001
	}
	
	//Match mode of biological template
	public enum PtMatch : uint
	{
		// Very low security mode.
		// FAR depends on your device's sensor cell size:
		//	  - PT_506_506_8  - minsec - FAR< 1/200
		//	  - PT_381_381_8  - minsec - FAR< 1/150
		//	  - PT_254_254_8  - minsec - FAR< 1/100
		PT_MATCH_MIN_SECURITY = 1,

		// Lower security mode
		// FAR depends on your device's sensor cell size:
		//	  - PT_506_506_8  - lowsec - FAR< 1/2,000
		//	  - PT_381_381_8  - lowsec - FAR< 1/1,500
		//	  - PT_254_254_8  - lowsec - FAR< 1/1,000
		PT_MATCH_LOWER_SECURITY = 2,

		// Medium security mode
		// FAR depends on your device's sensor cell size:
		//	  - PT_506_506_8  - medsec - FAR< 1/20,000
		//	  - PT_381_381_8  - medsec - FAR< 1/15,000
		//	  - PT_254_254_8  - medsec - FAR< 1/10,000
		// Using these modules, several medium security settings can be used:
		//	  - PT_506_506_8  - medsec - FAR< 1/20,000
		//	  - PT_381_381_8  - medsec - FAR< 1/15,000
		//	  - PT_254_254_8  - medsec - FAR< 1/10,000
		// For access control applications, we recommend to call pt_match with:
		//	  - PT_506_506_8  - 508 x 254 DPI readers - FAR< 1/10,000
		//	  - PT_381_381_8  - 381 x 381 DPI readers - FAR< 1/10,000
		//	  - PT_254_254_8  - 254 x 254 DPI readers - FAR< 1/10,000
		// For search applications we recommend to call:
		//	  - PT_506_506_8  - FAR< 1/1,000,000
		//	  - PT_381_381_8  - FAR< 1/500,000
		//	  - PT_254_254_8  - FAR< 1/100,000
		PT_MATCH_MEDIUM_SECURITY = 3,

		// Higher security mode
		// FAR depends on your device's sensor cell size:
		//	  - PT_506_506_8  - highsec - FAR< 1/200,000
		//	  - PT_381_381_8  - highsec - FAR< 1/100,000
		//	  - PT_254_254_8  - highsec - FAR< 1/50,000
		PT_MATCH_HIGHER_SECURITY = 4,

		// Very Higher security mode
		// FAR depends on your device's sensor cell size:
		//	  - PT_506_506_8  - maxsec - FAR< 1/1,000,000
		//	  - PT_381_381_8  - maxsec - FAR< 1/500,000
		//	  - PT_254_254_8  - maxsec - FAR< 1/100,000
		PT_MATCH_MAX_SECURITY = 5
	}

	/// <summary>
	/// This enum holds selectors, not bit flags. ALL is 0xFFFFFFFF, which is every bit set, and is
	/// the largest uint value.
	/// </summary>
	public enum PtMemType : uint
	{
		PT_MEMTYPE_INTERNAL = 0x00000000,//600 bytes: limited to: PT_SlotInfo, PT_Secure_Channel, PT_AS_Parametres, etc. (user guide)
		PT_MEMTYPE_EXTERNAL = 0x00000001,//temporary FLASH = 60000bytes: the external supported template memory
		/// <summary>
		/// Because every bit is set, a test with &amp; against any PtMemType value will match ALL.
		/// </summary>
		PT_MEMTYPE_ALL = 0xFFFFFFFF
	}

	public enum PtMfgOperation : int
	{
		/// <summary>
		/// These values start at 1. Zero is not a defined operation.
		/// </summary>
		PT_MFG_OPERATION_NOTURBOMODE = 1,
		PT_MFG_OPERATION_TURBOMODE = 2
	}

	//SetNavigMode
	public enum PtNavType : ushort
	{
		PT_NAVTYPE_508_8 = 0,
		PT_NAVTYPE_508_4 = 1,
		/// <summary>
		/// Values 0 to 4 are consecutive. Value 2 also carries the VLOPOWER name below.
		/// </summary>
		PT_NAVTYPE_254_8_LOPOWER = 2, // option for older TFM's:
		PT_NAVTYPE_254_4_LOPOWER = 3, // special modes for older TFMs

		PT_NAVTYPE_381_8 = 4,
		/// <summary>
		/// This shares value 2 with PT_NAVTYPE_254_8_LOPOWER, so the two names select the same
		/// navigation type. A switch over PtNavType can have a case label for only one of them.
		/// </summary>
		PT_NAVTYPE_254_8_VLOPOWER = 2 // option for older TFMs
	}

	//orientation of the navigated image.
	public enum PtNavOrient : byte
	{
		/// <summary>
		/// Zero means standard orientation.
		/// </summary>
		PT_NAVORIENT_STANDARD = 0,
		PT_NAVORIENT_BYSWIPE = 1
	}

	//message in the recognition area
	public enum PtRecErrBits : uint
	{
		/// <summary>
		/// These are single error bits and can be combined. For example, TOO_FAST plus
		/// JOINT_DETECTED is 0x09. Several GUI messages above have matching names (28, 29, 30, 34,
		/// 35).
		/// </summary>
		PT_RECERRBIT_SWIPE_TOO_FAST = 0x00000001,
		PT_RECERRBIT_SWIPE_TOO_SKEWED = 0x00000002,
		PT_RECERRBIT_BACKWARDS_MOVEMENT = 0x00000004,
		PT_RECERRBIT_JOINT_DETECTED = 0x00000008,
		PT_RECERRBIT_TOO_SHORT = 0x00000010
	}

	public enum PtRetuning : byte
	{
		/// <summary>
		/// Zero disables retuning, so a default value leaves it off.
		/// </summary>
		PT_RETUNING_DISABLED = 0,
		PT_RETUNING_ENABLED = 1
	}


	public enum PtPurpose : byte
	{
		/// <summary>
		/// These values start at 1. Zero is not a defined purpose.
		/// </summary>
		PT_PURPOSE_VERIFY = 1,
		PT_PURPOSE_IDENTIFY = 2,
		PT_PURPOSE_ENROLL = 3,
		PT_PURPOSE_ENROLL_FOR_VERIFICATION_ONLY = 4,
		PT_PURPOSE_ENROLL_FOR_IDENTIFICATION_ONLY = 5,
		// the template created for auditing, cannot be used for anti-spoofing of a future enrollment or verification
		// (so, when such templates are copied to a subject's smartcard during a one-to-one match, anti-spoofing must be disabled)
		PT_PURPOSE_AUDIT = 6
	}

	public enum PtQualityQuery : int
	{
		/// <summary>
		/// Each value is a distinct power of two from 1 to 64, so these can be combined into a
		/// single int mask.
		/// </summary>
		PT_SCANQUALQUERY_GRAB = 1, // after fetching a grabbed image from sensor - before converting the tfm window to bir
										 // - querying for sensor quality
		PT_SCANQUALQUERY_ENROLL = 2, // after a swipe has been grabbed - before converting the tfm window to bir
										   // - querying for enrollment-cleanliness
		PT_SCANQUALQUERY_VERIFY = 4, // after a swipe has been grabbed - before converting the tfm window to bir
										   // - querying for verification-cleanliness

		PT_IMAGEQUALQUERY_GRAB = 8, // after converting the tfm window to bir
									 // - querying for sensor quality

		PT_IMAGEQUALQUERY_GRAB_WAIT = 16, // after grabbing a bir image there is no need to query again for grab quality: wait for a new bir
										   // even queried: original behaviour: need to 'pt_query_image' for information after each call to pt_get_image

		PT_IMAGEQUALQUERY_ENROLL = 32, // after converting the tfm window to bir: after the image has been grabbed
										   //- querying for enrollment-cleanliness
		PT_IMAGEQUALQUERY_VERIFY = 64 // after converting the tfm window to bir: after the image has been grabbed
										   // - querying for verification-cleanliness
	}

	//scanning termination mode
	public enum PtScanTermination : ushort
	{
		// Scanning finishes only when the user removes his finger.
		PT_SCAN_TERMINATION_BASIC = 0,

		// Scanning (and collecting images for consolidated enrollment) is terminated on the 
		// replacement of extended enrollment buffer and after that the TFM waits the user to 
		// remove his finger. It does the same on each new verification image when using 
		// smart algorithm and when the verification hintq is not close to noverifyt.
		PT_SCAN_TERMINATION_FINGERTIP = 1,

		// Scanning is terminated as soon as the minimal amount of data (image) has been 
		// grabbed for creating a template or verification purposes.
		PT_SCAN_TERMINATION_CORE = 2,

		// Scanning is terminated as soon as enough data is grabbed for a template (just like PT_SCAN_TYPE_CORE) 
		// and for the consolidation algorithm (copies consolidation image headers from 4-line scanned opposite 
		// direction images). After that new 4-line images are being scanned and compared with the previously 
		// consolidated by the chosen algorithm target template - its speed is twice larger (the previous swipe time 
		// is doubled by the algorithm) this data allows slightly faster consolidation algorithms to swap from 8-8
		// (or 4-4) template images with proved uniqueness to 4-4 (or 2-2) images to continue the enrollment process 
		// in around two swipe iterations.
		PT_SCAN_TERMINATION_CORE_PLUS = 3
	}

	// GetSecChannel
	public enum PtSecureChannel : uint
	{
		/// <summary>
		/// Zero means no secure channel mechanism. The DES and AES mechanisms use the
		/// non-contiguous codes 0x21 and 0x31.
		/// </summary>
		PT_SECURECHANNEL_MECH_NONE = 0x00000000,
		PT_SECURECHANNEL_MECH_DES_CBC = 0x00000021,// secret key only
		PT_SECURECHANNEL_MECH_AES_CBC = 0x00000031// PKCS#5 1.2 secret key only
	}

	//GetStatusBits: value that describes whether the sensor was calibrated and the mode of operation it was calibrated to.
	public enum PtSensorBits : uint
	{
		/// <summary>
		/// These are single high bits of the uint status value. 0x80000000 is bit 31, and 0x8000000
		/// is bit 27, the lowest of them. Test each bit with &amp;.
		/// </summary>
		PT_SENSORBIT_STRIP_SENSOR = 0x80000000,// in TFM Emulation it is always 0

		PT_SENSORBIT_TURBO_MODE = 0x40000000,
		PT_SENSORBIT_CALIBRATED = 0x20000000,
		PT_SENSORBIT_CALIBRATED_LP = 0x10000000,
		/// <summary>
		/// This constant has seven hex digits. It is 0x08000000, not 0x80000000.
		/// </summary>
		PT_SENSORBIT_CALIBRATED_MP = 0x8000000
	}

	//SetPowerMode
	public enum PtSleepMode : uint
	{
		/// <summary>
		/// Zero is deep sleep, the mode that needs a full sensor reset before the next use.
		/// </summary>
		PT_SLEEP_MODE_DEEPSLEEP = 0,// the sensor is powered down and a full reset of the sensor will be needed
		PT_SLEEP_MODE_STANDBY = 1// it allows a faster method to awake sensor since there's no need for resetting it
	}

	//Return codes
	public enum PtStatus : int
	{
		/// <summary>
		/// Zero is the only success code, and every error is negative. Core API errors are in -1001
		/// to -1096 with gaps, such as -1011 to -1032. Smart card errors start at -3100.
		/// </summary>
		PT_STATUS_OK = 0,
		PT_STATUS_GENERAL_ERROR = -1001,
		PT_STATUS_API_NOT_INIT = -1002,
		PT_STATUS_API_ALREADY_INITIALIZED = -1003,
		PT_STATUS_INVALID_PARAMETER = -1004,
		PT_STATUS_INVALID_HANDLE = -1005,
		PT_STATUS_NOT_ENOUGH_MEMORY = -1006,
		PT_STATUS_MALLOC_FAILED = -1007,
		PT_STATUS_DATA_TOO_LARGE = -1008,
		PT_STATUS_NOT_ENOUGH_PERMANENT_MEMORY = -1009,
		PT_STATUS_MORE_DATA = -1010,
		/// <summary>
		/// The values jump from -1010 to -1033 here, so the codes are not a contiguous range.
		/// </summary>
		PT_STATUS_FUNCTION_FAILED = -1033,
		PT_STATUS_INVALID_INPUT_BIR_FORM = -1036,
		PT_STATUS_WRONG_RESPONSE = -1037,
		PT_STATUS_NOT_ENOUGH_TFM_MEMORY = -1038,
		PT_STATUS_ALREADY_OPENED = -1039,
		PT_STATUS_CANNOT_CONNECT = -1040,
		PT_STATUS_TIMEOUT = -1041,
		PT_STATUS_BAD_BIO_TEMPLATE = -1042,
		PT_STATUS_SLOT_NOT_FOUND = -1043,
		PT_STATUS_ANTISPOOFING_EXPORT = -1044,
		PT_STATUS_ANTISPOOFING_IMPORT = -1045,
		PT_STATUS_ACCESS_DENIED = -1046,
		/// <summary>
		/// The values skip -1047 and -1048.
		/// </summary>
		PT_STATUS_NO_TEMPLATE = -1049,
		PT_STATUS_BIOMETRIC_TIMEOUT = -1050,
		PT_STATUS_CONSOLIDATION_FAILED = -1051,
		PT_STATUS_BIO_OPERATION_CANCELED = -1052,
		PT_STATUS_AUTHENTIFICATION_FAILED = -1053,
		PT_STATUS_UNKNOWN_COMMAND = -1054,
		PT_STATUS_GOING_TO_SLEEP = -1055,
		PT_STATUS_NOT_IMPLEMENTED = -1056,
		PT_STATUS_COMM_ERROR = -1057,
		PT_STATUS_SESSION_TERMINATED = -1058,
		PT_STATUS_TOUCH_CHIP_ERROR = -1059,
		PT_STATUS_I2C_EEPROM_ERROR = -1060,
		PT_STATUS_INVALID_PURPOSE = -1061,
		PT_STATUS_SWIPE_TOO_BAD = -1062,
		PT_STATUS_NOT_SUPPORTED = -1063,
		PT_STATUS_CALIBRATION_FAILED = -1064,
		PT_STATUS_ANTISPOOFING_NOT_CAPTURED = -1065,
		PT_STATUS_LATCHUP_DETECTED = -1066,
		PT_STATUS_DIAGNOSTICS_FAILED = -1067,
		PT_STATUS_SAME_VERSION = -1068,
		PT_STATUS_NO_SENSOR = -1069,
		PT_STATUS_SENSOR_OUT_OF_LIMITS = -1070,
		PT_STATUS_TOO_MANY_BAD_LINES = -1071,
		PT_STATUS_SENSOR_NOT_REPAIRABLE = -1072,
		PT_STATUS_GAIN_OFFSET = -1073,
		PT_STATUS_POWER_SHUTOFF = -1074,
		PT_STATUS_OLD_VERSION = -1075,
		PT_STATUS_SUSPEND = -1076,
		PT_STATUS_DEVICE_NOT_FOUND = -1077,
		PT_STATUS_DEVICE_SICK = -1078,
		PT_STATUS_UNSUPPORTED_SPEED = -1079,
		PT_STATUS_SENSOR_NOT_CALIBRATED = -1080,
		PT_STATUS_SAFE_MODE = -1081,
		PT_STATUS_SENSOR_HW_ERROR = -1082,
		PT_STATUS_SESSION_NOT_AUTHENTICATED = -1083,
		PT_STATUS_SECURE_CHANNEL_ALREADY_ESTABLISHED = -1084,
		PT_STATUS_OTP_SEQUENCE_NUMBER_OVERFLOW = -1085,
		PT_STATUS_NVM_ERROR = -1086,
		PT_STATUS_NVM_CANNOT_WRITE = -1087,
		PT_STATUS_NVM_CANNOT_READ = -1088,
		PT_STATUS_NVM_INVALID_FILE_ID = -1089,
		PT_STATUS_CRYPTO_ERROR = -1090,
		PT_STATUS_CRYPTO_MECHANISM_NOT_SUPPORTED = -1091,
		PT_STATUS_CRYPTO_PADDING_ERROR = -1092,
		PT_STATUS_CRYPTO_KEY_TOO_LONG = -1093,
		PT_STATUS_CRYPTO_SYM_BAD_KEY = -1094,
		PT_STATUS_HW_RNG_INIT_ERROR = -1095,
		PT_STATUS_EX_ACCESS_VIOLATION = -1096,
		/// <summary>
		/// Smart card errors are a separate block from -3100 to -3104.
		/// </summary>
		PT_STATUS_SC_ERROR = -3100,
		PT_STATUS_SC_NOT_SUPPORTED = -3101,
		PT_STATUS_SC_COMM_FAIL = -3102,
		PT_STATUS_SC_BAD_PARAM = -3103,
		PT_STATUS_SC_NO_CARD = -3104
	}

	public enum PtSwipeDir : byte
	{
		/// <summary>
		/// Zero is the standard swipe direction.
		/// </summary>
		PT_SWIPEDIR_STANDARD = 0,
		PT_SWIPEDIR_INVERTED = 1,
		PT_SWIPEDIR_AUTODETECT = 2,
		/// <summary>
		/// This shares value 3 with no other name, and INVERTED_WARN is 4. Both WARN values follow
		/// the three basic directions.
		/// </summary>
		PT_SWIPEDIR_STANDARD_WARN = 3,		// used only for pt_set_swiping_direction, warning is when same result for autodetection for 5 swipes
		PT_SWIPEDIR_INVERTED_WARN = 4
	}

	//Wake up cause.
	public enum PtWakeUpCause : uint
	{
		/// <summary>
		/// Zero means the host caused the wake-up, so an unset value reads as a host wake-up.
		/// </summary>
		PT_WAKEUP_CAUSE_HOST = 0x00000000,
		PT_WAKEUP_CAUSE_FINGER = 0x00000001
	}

}
