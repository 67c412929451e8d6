using System;
using System.Runtime.InteropServices;


namespace TfmCENet
{
    /// <summary>
    /// Represents session configuration data Version 1 datatype
    /// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public class PtSessionCfgV1 : PtSessionCfg
	{
		/// <summary>
		/// Security setting of matching
		/// </summary>    
		public PtMatch SecuritySetting;

		/// <summary>
		/// Security level of the antispoofing feature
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


		
		// reserved area
		private byte Reserved1;
		/// <summary>
		/// The reserved bytes are private but still marshalled, so the native structure keeps its
		/// full size. Do not remove or reorder them.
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
		private byte Reserved20;

	}
}
