using System;
using System.Runtime.InteropServices;


namespace TfmCENet
{
	/// <summary>
    /// Represents Session configuration data Version 3 datatype
	/// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class PtSessionCfgV3 : PtSessionCfg
	{
		/// <summary>
		/// see 'PT_MATCH' for possible values 
		/// </summary>  
		public PtMatch SecuritySetting;

		/// <summary>
		/// Security level of the antispoofing feature
		/// </summary>   
		public PtAntispoofing AntispoofingLevel ;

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

		// new in V3
		public PtConsolidation	ConsolidationType;

		/// <summary>
		/// see description of PL_SET_HP_PARAMETER
		/// </summary>
		public PtBool	WffUseHwDetection;
		/// <summary>
		/// Same sequential-layout rule as earlier versions. New V3 fields sit between existing
		/// ones, so V3 is not a prefix of V2.
		/// </summary>
		public UInt16	WffFingerDownDelay;
		public UInt16	WffFingerUpDelay;

		/// <summary>
		/// see description of PL_SET_HP_PARAMETER
		/// </summary>
		public PtBool	RecUseHwDetection;
		public UInt16	RecFingerDownDelay;
		public UInt16	RecFingerUpDelay;
		public PtScanTermination RecTerminationPolicy;
		/// <summary>
		/// RecTerminationPolicy and RecRetuning add to the V2 layout here, shifting every later
		/// field.
		/// </summary>
		public PtRetuning RecRetuning;
		public byte		RecDigitalGain;
		public PtBool	RecRemoveTopdown;
		public PtBool	RecRemoveBottomup;

		// new V3 in next block see also description of 
		 ///API into PT_SET_NAVPATH 
		public PtBool  NavUseHwDetection;
		public UInt16  NavFingerDownDelay;
		public UInt16  NavFingerUpDelay;
		public UInt16  NavClickTimeMin;
		public UInt16  NavClickTimeMax;
		public UInt16  NavMovementDelay;
		public UInt32  NavClickAllowedMovement;
		public PtNavType  NavNavigationType;

		// new V3 in this block
		public PtBioInputType BioEnrollInputType;	//!< type of input images for PT_ENROLL capture
		public PtBioInputType BioVerifyInputType;	//!< type of input images for PT_VERIFY capture

		public UInt16 EnableScanQualityQuery;		//!<true/false
	}
}
