using System;
using System.Runtime.InteropServices;


namespace TfmCENet
{
	/// <summary>
    /// Represents Session configuration data Version 2 datatype
	/// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class PtSessionCfgV2 : PtSessionCfg
	{
		 /// <summary>
		/// see 'PT_MATCH' for possible values 
		/// </summary>  
		public PtMatch SecuritySetting;

		/// <summary>
		/// Security level of the antispoofing feature. 
		/// Bit AND of PT_AS_LEVEL_REAL_LIVE_FINGER and PT_AS_LEVEL_TOUCH can be used
		/// </summary>   
		public uint AntispoofingLevel ;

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
		/// SubWindowArea param of PL_SET_HP_PARAMETER
		/// </summary> 
		public byte SubWindowArea;
			
		/// <summary>
		/// see description of PL_SET_HP_PARAMETER
		/// </summary>
		public PtBool	WffUseHwDetection;
		/// <summary>
		/// Marshalled in declaration order by the default Blit. PtBool and other uint-backed enums
		/// take 4 bytes each, so field order and types fix the native layout.
		/// </summary>
		public UInt16	WffFingerDownDelay;
		public UInt16	WffFingerUpDelay;

		/// <summary>
		/// see description of PL_SET_HP_PARAMETER
		/// </summary>
		public PtBool	RecUseHwDetection;
		/// <summary>
		/// These delay fields are UInt16, so each takes 2 bytes in the native layout.
		/// </summary>
		public UInt16	RecFingerDownDelay;
		public UInt16	RecFingerUpDelay;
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
	}
}
