using System;
using System.Runtime.InteropServices;


namespace TfmCENet
{
	/// <summary>
    /// Represents Session configuration data Version 4 datatype
	/// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class PtSessionCfgV4 : PtSessionCfg
	{

		/// <summary>
		/// see 'PT_MATCH' for possible values 
		/// </summary>  
		public  PtMatch  SecuritySetting;

		// new V4:
		public  UInt16  AntispoofingEnable;			/// use sensor antispoofing
		/// <summary>
		/// Valid security levels run from 1 to 5.
		/// </summary>
		public  UInt16  AntispoofingSecurityLevel;	/// security level (1..5) of antispoofing algoritm


		/// <summary>
		/// Bool value
		/// </summary> 
		public PtBool MultipleEnroll;

		/// <summary>
		/// Bool value
		/// </summary> 
		public PtBool LatentDetect;

		/// <summary>
		/// Bool value
		/// </summary> 
		public PtBool SubSample;

		/// <summary>
		/// Bool value
		/// </summary> 
		public PtBool SensorDisabling;

		/// <summary>
		/// Type of callbacks in a PtSessionCfg setting
		/// </summary> 
		public PtCallbacks CallbackLevel;

		/// <summary>
		/// Boolean flag indicating whether sensor will activate itself (wake up) when finger touches it
		/// </summary> 
		public PtBool WakeUpByFinger;

		/// <summary>
		/// Timeout of waiting for touching for WakeUpByFinger
		/// </summary> 
		public UInt32 WakeUpByFingerTimeout;

		/// <summary>
		/// SubWindowArea param of PL_SET_HP_PARAMETER
		/// </summary> 
		public byte SubWindowArea;

		// new in V4:
		public PtConsolidation	ConsolidationType;


		// new V4 in next block:
		public PtBool RestartBioTimeout;

		/// <summary>
		/// Identification threshold
		/// </summary> 
		public Byte IdentificationThreshold;

		/// <summary>
		/// Number of minutiae gathered maximally
		/// </summary> 
		public Byte ExtractionMaxMinu;
		
		/// <summary>
		/// Minimum number of minutiae required for the enrolmet
		/// </summary> 
		public Byte EnrollMaxMinu;


		/// <summary>
		/// see description of PL_SET_HP_PARAMETER
		/// </summary>
		public PtBool	WffUseHwDetection;
		/// <summary>
		/// Marshalled by the default Blit in declaration order. Every field's type and position
		/// define the native layout.
		/// </summary>
		public UInt16	WffFingerDownDelay;
		public UInt16	WffFingerUpDelay;

		/// <summary>
		/// see description of PL_SET_HP_PARAMETER
		/// </summary>
		public PtBool	RecUseHwDetection;
		/// <summary>
		/// see description of PL_SET_HP_PARAMETER
		/// </summary>
		public PtSwipeDir		RecSwipeDirection;
		/// <summary>
		/// The swipe timeouts are signed 4-byte ints.
		/// </summary>
		public int		RecSwipeTimeout;
		public int		RecNoMovementTimeout;
		public int		RecNoMovementResetTimeout;
		public PtScanTermination RecTerminationPolicy;
		public PtBool	RecRemoveTopdown;
		public PtBool	RecRemoveBottomup;

		/// <summary>
		/// see description of PL_SET_HP_PARAMETER
		/// </summary>
		public PtBool	NavUseHwDetection;
		public UInt16	NavFingerDownDelay;
		public UInt16	NavFingerUpDelay;
		public UInt16	NavClickTimeMin;
		public UInt16	NavClickTimeMax;
		public UInt16	NavMovementDelay;
		public UInt32	NavClickAllowedMovement;
		public PtNavType NavNavigationType;
		public PtNavOrient NavOrientation;
		public PtBool NavSubPixelPrecision;

		// new V4 in this block
		public PtBioInputType BioEnrollInputType;	//!< type of input images for PT_ENROLL capture
		public PtBioInputType BioVerifyInputType;	//!< type of input images for PT_VERIFY captur
		public PtBioInputType BioFingerDetectInputType;//!< type of input images for finger detect capture

		public  UInt16  EnableScanQualityQuery;		//!<true/false
		/// <summary>
		/// These two fields come after the scan-quality flag. Anything inserted earlier shifts
		/// them.
		/// </summary>
		public PtBool UseHwFingerDetection; //new V32
		public  PtRetuning Retuning;	//new V32


		// reserved area
		private byte Reserved1;
		/// <summary>
		/// Reserved padding is marshalled as part of the size; keep the count and position.
		/// </summary>
		private byte Reserved2;
		private byte Reserved3;
		private byte Reserved4;
		private byte Reserved5;
		private byte Reserved6;
		private byte Reserved7;
		private byte Reserved8;
		private byte Reserved9;
		private byte Reserved10;
		private byte Reserved11;
		private byte Reserved12;
		private byte Reserved13;
		private byte Reserved14;
		private byte Reserved15;
		private byte Reserved16;
		private byte Reserved17;
		private byte Reserved18;
		private byte Reserved19;
	}
}
