/*
 * Wraps the native device API in tfmCE.dll and TfmCECB.dll so managed code can call it with
 * managed objects instead of raw pointers. Inputs are copied into native blocks with Blit or
 * StringToPtr before each native call and released with LocalFree afterwards. Blocks the native
 * side returns are copied into managed objects with UnBlit and then released with PTFree. Entry
 * points that take a callback get a wrapper's window handle and an event id instead of a function
 * pointer, and the wrapper is kept in a static field. Every wrapper passes the native PtStatus
 * back without translating it, so callers must check it themselves.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace TfmCENet
{
    /// <summary>
    /// Every member is static and the callback wrappers live in static fields. A second call to the
    /// same callback-registering method therefore replaces the wrapper the first call set, for all
    /// connections.
    /// </summary>
    public sealed class TfmApi
    {
        /// <summary>
        /// LocalAlloc flag values from the Windows API. StringToPtr and PTVerifyEx pass
        /// LMEM_ZEROINIT so their blocks start zero-filled, and that zero fill is what gives
        /// StringToPtr its terminating byte.
        /// </summary>
        internal const uint LMEM_FIXED = 0;
        internal const uint LMEM_MOVEABLE = 2;
        internal const uint LMEM_ZEROINIT = 64;

        /// <summary>
        /// Each value is a distinct single bit (bit 0, bit 31, bit 30), so several can be combined
        /// with bitwise OR and tested with AND.
        /// </summary>
        public const uint PT_GIFUNC_STANDARD = 0x00000001;
        public const uint PT_GIFUNC_PARTNER = 0x80000000;
        public const uint PT_GIFUNC_STONLY = 0x40000000;

        public const uint PT_GIFLAGS_STRONGCRYPTO = 0x00000001;

        /// <summary>
        /// Paired values 0 and 1, with 0 as the cancel or stop choice in both this pair and the
        /// sleep pair below.
        /// </summary>
        public const uint PT_CANCEL = 0;
        public const uint PT_CONTINUE = 1;

        /// <summary>
        /// Single-bit flags with values 1, 2, 4 and 8. They can be combined into one mask; for
        /// example, 1 | 2 gives 3 with both flags set.
        /// </summary>
        public const uint PT_MESSAGE_PROVIDED = 0x00000001;
        public const uint PT_PROGRESS_PROVIDED = 0x00000002;
        public const uint PT_SAMPLE_IMAGE_PROVIDED = 0X00000004;
        public const uint PT_DATA_PROVIDED = 0x00000008;

        public const int PT_SLEEP_STOP = 0;
        public const int PT_SLEEP_CONTINUE = 1;

        /// <summary>
        /// Both timeout values are negative.
        /// </summary>
        public const int PT_BIO_DEFAULT_TIMEOUT = -1;
        public const int PT_BIO_INFINITE_TIMEOUT = -2;

        public const uint PT_SECURECHANNELBIT_DISABLE_GUI_ENCRYPTION = 0x00000001;

        public const uint PT_GRAB_COMPRESSION_TYPE_NONE = 0x00;


        /// <summary>
        /// Standard Windows base value for application-defined window message ids.
        /// </summary>
        public const uint WM_USER = 0x0400;

        /// <summary>
        /// One wrapper field for each entry point that takes a callback. The native side receives
        /// only the wrapper's Hwnd, so the field keeps the wrapper referenced after the native call
        /// returns. Registering a null callback sets the field back to null, which drops the old
        /// wrapper.
        /// </summary>
        internal static NavigationCallbackWrapper pfnNavigateCallback = null;
        internal static NavigationCallbackWrapper pfnClickCalibrateCallback = null;
        internal static GUICallbackWrapper pfnGUICallback = null;
        internal static IdleCallbackWrapper pfnSleepIdleCallback = null;
        internal static IdleCallbackWrapper pfnSleepGrabIdleCallback = null;
        internal static IdleCallbackWrapper pfnSleepCaptureIdleCallback = null;
        internal static WtxCallbackWrapper pfnWtxCallback = null;

        #region Interop method calls
        /// <summary>
        /// Initialization comes from TfmCECB.dll while termination goes to tfmCE.dll. Every entry
        /// point whose name ends in Cb is imported from TfmCECB.dll, and the others come from
        /// tfmCE.dll.
        /// </summary>
        [DllImport("TfmCECB.dll", EntryPoint = "PTInitializeCb")]
        public static extern PtStatus PTInitialize();

        [DllImport("tfmCE.dll", EntryPoint = "PTTerminate")]
        public static extern PtStatus PTTerminate();

        /// <summary>
        /// Imports named with a DLL suffix are internal and exchange raw pointers. The public
        /// method of the same name without the suffix does the marshalling around each of them.
        /// </summary>
        [DllImport("tfmCE.dll", EntryPoint = "PTGlobalInfo")]
        internal static extern PtStatus PTGlobalInfoDLL(ref IntPtr/*PtGlobalInfo*/ ppGlobalInfo);

        /// <summary>
        /// The enumeration filter and every device name travel as zero-terminated single-byte
        /// strings that StringToPtr builds.
        /// </summary>
        [DllImport("tfmCE.dll", EntryPoint = "PTEnumerateDevices")]
        internal static extern PtStatus PTEnumerateDevicesDLL(IntPtr/*string*/ pszEnumDsn, ref IntPtr/*PtDeviceList*/ ppDeviceList);
        [DllImport("tfmCE.dll", EntryPoint = "PTOpenDevice")]
        internal static extern PtStatus PTOpenDeviceDLL(IntPtr/*string*/ pszDsn, ref IntPtr phConnection);
        [DllImport("tfmCE.dll", EntryPoint = "PTOpenSession")]
        internal static extern PtStatus PTOpenSessionDLL(IntPtr hConnection, IntPtr/*string*/ pszDsn);
        [DllImport("tfmCE.dll", EntryPoint = "PTOpen")]
        internal static extern PtStatus PTOpenDLL(IntPtr/*string*/ pszDsn, ref IntPtr phConnection);
        /// <summary>
        /// These handle-only calls need no marshalling and are exposed directly as public.
        /// </summary>
        [DllImport("tfmCE.dll", EntryPoint = "PTCloseSession")]
        public static extern PtStatus PTCloseSession(IntPtr hConnection);
        [DllImport("tfmCE.dll", EntryPoint = "PTCloseDevice")]
        public static extern PtStatus PTCloseDevice(IntPtr hConnection);
        [DllImport("tfmCE.dll", EntryPoint = "PTClose")]
        public static extern PtStatus PTClose(IntPtr hConnection);

        /// <summary>
        /// The parameter commented as a callback type receives the wrapper's Hwnd. The message id
        /// goes alongside it as nEventId.
        /// </summary>
        [DllImport("TfmCECB.dll", EntryPoint = "PTSetGUICallbacksCb")]
        internal static extern PtStatus PTSetGUICallbacksDLL(IntPtr hConnection, IntPtr/*PT_GUI_CALLBACK*/ pfnGuiStateCallback, uint nEventId);
        [DllImport("TfmCECB.dll", EntryPoint = "PTSetWTXCallbackCb")]
        internal static extern PtStatus PTSetWTXCallbackDLL(IntPtr hConnection, IntPtr/*PT_WTX_CALLBACK*/ pfnCallback, uint nEventId);

        /// <summary>
        /// Data blocks returned by native calls are released here. Blocks this class builds go to
        /// LocalFree instead, so each block goes back to the allocator that produced it.
        /// </summary>
        [DllImport("tfmCE.dll", EntryPoint = "PTFree")]
        internal static extern void PTFree(IntPtr /*void**/  Memblock);


        /// <summary>
        /// Outputs arrive through ref IntPtr and inputs go in as plain IntPtr. The wrappers send
        /// IntPtr.Zero for any optional input the caller leaves null.
        /// </summary>
        [DllImport("tfmCE.dll", EntryPoint = "PTGrab")]
        internal static extern PtStatus PTGrabDLL(IntPtr hConnection, PtGrabType byType, int lTimeout, PtBool boWaitForAcceptableFinger,
            ref IntPtr/*PtData*/ ppGrabbedData, IntPtr/*PtData*/ pSignData, ref IntPtr/*PtData*/ ppSignature);

        [DllImport("tfmCE.dll", EntryPoint = "PTGrabWindow")]
        internal static extern PtStatus PTGrabWindowDLL(IntPtr hConnection, byte byCompressionType, int lTimeout, PtBool boWaitForAcceptableFinger,
            int lRows, int lRowOffset, int lRowDelta, int lCols, int lColOffset, int lColDelta, ref IntPtr/*PtData*/ ppGrabbedData, IntPtr/*PtData*/ pSignData,
            ref IntPtr/*PtData*/ ppSignature);

        [DllImport("tfmCE.dll", EntryPoint = "PTCapture")]
        internal static extern PtStatus PTCaptureDLL(IntPtr hConnection, PtPurpose byPurpose,
            ref IntPtr/*PtBir*/ ppCapturedTemplate, int lTimeout, ref IntPtr/*PtBir*/ ppAuditData, IntPtr/*PtData*/ pSignData, ref IntPtr/*PtData*/ ppSignature);

        [DllImport("tfmCE.dll", EntryPoint = "PTEnroll")]
        internal static extern PtStatus PTEnrollDLL(IntPtr hConnection, PtPurpose byPurpose, IntPtr/*PtBir*/ pStoredTemplate,
            ref IntPtr/*PtBir*/ ppNewTemplate, ref int plSlotNr, IntPtr/*PtData*/ pPayload, int lTimeout, ref IntPtr/*PtBir*/ ppAuditData, IntPtr/*PtData*/ pSignData,
            ref IntPtr/*PtData*/  ppSignature);

        /// <summary>
        /// Unlike PTVerify, the FAR and FRR requests and the precedence flag are passed by value
        /// here.
        /// </summary>
        [DllImport("tfmCE.dll", EntryPoint = "PTVerifyMatch")]
        internal static extern PtStatus PTVerifyMatchDLL(IntPtr hConnection, int plMaxFARRequested, int plMaxFRRRequested, PtBool pboFARPrecedence,
            IntPtr/*PtInputBir*/ pCapturedTemplate, IntPtr/*PtInputBir*/ pStoredTemplate, ref IntPtr/*PtBir*/ ppAdaptedTemplate,
            ref PtBool pboResult, ref int plFARAchieved, ref int plFRRAchieved, ref IntPtr/*PtData*/ ppPayload);

        [DllImport("tfmCE.dll", EntryPoint = "PTVerify")]
        internal static extern PtStatus PTVerifyDLL(IntPtr hConnection, ref int plMaxFARRequested, ref int plMaxFRRRequested, ref PtBool pboFARPrecedence,
            IntPtr/*PtInputBir*/ pStoredTemplate, ref IntPtr/*PtBir*/ ppAdaptedTemplate, ref PtBool pboResult, ref int plFARAchieved, ref int plFRRAchieved,
            ref IntPtr/*PtData*/ ppPayload, int lTimeout, PtBool boCapture, ref IntPtr/*PtBir*/ ppAuditData, IntPtr/*PtData*/ pSignData, ref IntPtr/*PtData*/ ppSignature);

        /// <summary>
        /// pStoredTemplates points to one contiguous block of blitted input templates.
        /// byNrTemplates is passed next to it as a separate value.
        /// </summary>
        [DllImport("tfmCE.dll", EntryPoint = "PTVerifyEx")]
        internal static extern PtStatus PTVerifyExDLL(IntPtr hConnection, ref int plMaxFARRequested, ref int plMaxFRRRequested, ref PtBool pboFARPrecedence,
            IntPtr/*PtInputBir*/ pStoredTemplates, byte byNrTemplates, ref IntPtr/*PtBir*/ ppAdaptedTemplate, ref short pshResult, ref int plFARAchieved, ref int plFRRAchieved,
            ref IntPtr/*PtData*/ ppPayload, int lTimeout, PtBool boCapture, ref IntPtr/*PtBir*/ ppAuditData, IntPtr/*PtData*/ pSignData, ref IntPtr/*PtData*/ ppSignature);

        [DllImport("tfmCE.dll", EntryPoint = "PTVerifyAll")]
        internal static extern PtStatus PTVerifyAllDLL(IntPtr hConnection, ref int plMaxFARRequested, ref int plMaxFRRRequested, ref PtBool pboFARPrecedence,
            ref IntPtr/*PtBir*/ ppAdaptedTemplate, ref int plResult, ref int plFARAchieved, ref int plFRRAchieved,
            ref IntPtr/*PtData*/ ppPayload, int lTimeout, PtBool boCapture, ref IntPtr/*PtBir*/ ppAuditData, IntPtr/*PtData*/ pSignData, ref IntPtr/*PtData*/ ppSignature);

        [DllImport("tfmCE.dll", EntryPoint = "PTDetectFingerEx")]
        public static extern PtStatus PTDetectFingerEx(IntPtr hConnection, int lTimeout, uint dwFlags);

        [DllImport("tfmCE.dll", EntryPoint = "PTStoreFinger")]
        internal static extern PtStatus PTStoreFingerDLL(IntPtr hConnection, IntPtr/*PtInputBir*/ pTemplate, ref int plSlotNr);
        [DllImport("tfmCE.dll", EntryPoint = "PTDeleteFinger")]
        public static extern PtStatus PTDeleteFinger(IntPtr hConnection, int lSlotNr);
        [DllImport("tfmCE.dll", EntryPoint = "PTDeleteAllFingers")]
        public static extern PtStatus PTDeleteAllFingers(IntPtr hConnection);
        [DllImport("tfmCE.dll", EntryPoint = "PTSetFingerData")]
        internal static extern PtStatus PTSetFingerDataDLL(IntPtr hConnection, int lSlotNr, IntPtr/*PtData*/ pFingerData);
        [DllImport("tfmCE.dll", EntryPoint = "PTGetFingerData")]
        internal static extern PtStatus PTGetFingerDataDLL(IntPtr hConnection, int lSlotNr, ref IntPtr/*PtData*/ ppFingerData);
        [DllImport("tfmCE.dll", EntryPoint = "PTListAllFingers")]
        internal static extern PtStatus PTListAllFingersDLL(IntPtr hConnection, ref IntPtr/*PtFingerList*/ ppFingerList);
        [DllImport("tfmCE.dll", EntryPoint = "PTLoadFinger")]
        internal static extern PtStatus PTLoadFingerDLL(IntPtr hConnection, int lSlotNr, PtBool boReturnPayload, ref IntPtr/*PtBir*/ ppStoredTemplate);
        [DllImport("tfmCE.dll", EntryPoint = "PTSetFingerPayload")]
        internal static extern PtStatus PTSetFingerPayloadDLL(IntPtr hConnection, int lSlotNr, IntPtr/*PtData*/ pPayload);
        [DllImport("tfmCE.dll", EntryPoint = "PTUpdateFingerPayload")]
        internal static extern PtStatus PTUpdateFingerPayloadDLL(IntPtr hConnection, int lSlotNr, int lOffset, IntPtr/*PtData*/ pData);

        [DllImport("tfmCE.dll", EntryPoint = "PTCalibrate")]
        public static extern PtStatus PTCalibrate(IntPtr hConnection, PtCalibType dwType);

        /// <summary>
        /// Navigation and click calibration both use the navigation callback wrapper type, but each
        /// keeps its own static field.
        /// </summary>
        [DllImport("TfmCECB.dll", EntryPoint = "PTNavigateCb")]
        internal static extern PtStatus PTNavigateDLL(IntPtr hConnection, int lEventPeriod, IntPtr /*PT_NAVIGATION_CALLBACK*/ pfnCallback, uint nEventId);
        [DllImport("TfmCECB.dll", EntryPoint = "PTClickCalibrateCb")]
        internal static extern PtStatus PTClickCalibrateDLL(IntPtr hConnection, PtClickCalib dwType, int lEventPeriod, IntPtr /*PT_NAVIGATION_CALLBACK */pfnCallback, uint nEventId);
        [DllImport("tfmCE.dll", EntryPoint = "PTScanQuality")]
        public static extern PtStatus PTScanQuality(IntPtr hConnection, ref uint pdwScanQuality);
        [DllImport("tfmCE.dll", EntryPoint = "PTGetSwipeInfo")]
        internal static extern PtStatus PTGetSwipeInfoDLL(IntPtr hConnection, ref IntPtr/*PtSwipeInfo*/ ppSwipeInfo, ref IntPtr/*PtData*/ ppSkewInfo, ref IntPtr/*PtData*/ ppSpeedInfo);
        [DllImport("tfmCE.dll", EntryPoint = "PTGetAntispoofingInfo")]
        internal static extern PtStatus PTGetAntispoofingInfoDLL(IntPtr hConnection, ref IntPtr/*PtAntispoofingInfo*/ ppAntispoofingInfo);


        /// <summary>
        /// The sleep entry points write the wake-up cause back through a ref parameter. The grab
        /// and capture variants also return a GUI message and data blocks.
        /// </summary>
        [DllImport("TfmCECB.dll", EntryPoint = "PTSleepCb")]
        internal static extern PtStatus PTSleepDLL(IntPtr hConnection, PtSleepMode dwSleepMode, IntPtr/*PT_IDLE_CALLBACK*/ pfnCallback, uint nEventId, ref PtWakeUpCause pdwWakeupCause);
        [DllImport("TfmCECB.dll", EntryPoint = "PTSleepThenGrabCb")]
        internal static extern PtStatus PTSleepThenGrabDLL(IntPtr hConnection, IntPtr/*PT_IDLE_CALLBACK*/ pfnCallback, uint nEventId, PtGrabType byGrabType, int lTimeout, PtBool boAssessImageQuality,
            ref PtWakeUpCause pdwWakeupCause, ref PtGuiMsg pdwGrabGuiMessage, ref IntPtr/*PtData*/ ppGrabbedData, IntPtr/*PtData*/ pSignData, ref IntPtr/*PtData*/ ppSignature);
        [DllImport("TfmCECB.dll", EntryPoint = "PTSleepThenCaptureCb")]
        internal static extern PtStatus PTSleepThenCaptureDLL(IntPtr hConnection, IntPtr/*PT_IDLE_CALLBACK*/ pfnCallback, uint nEventId, PtPurpose byPurpose, int lTimeout,
            ref PtWakeUpCause pdwWakeupCause, ref PtGuiMsg pdwCaptureGuiMessage, ref IntPtr/*PtBir*/ ppCapturedTemplate, ref IntPtr/*PtBir*/ ppAuditData, IntPtr/*PtData*/ pSignData, ref IntPtr/*PtData*/ ppSignature);

        [DllImport("tfmCE.dll", EntryPoint = "PTInfo")]
        internal static extern PtStatus PTInfoDLL(IntPtr hConnection, ref IntPtr/*PtInfo*/ ppInfo);
        [DllImport("tfmCE.dll", EntryPoint = "PTExtendedInfo")]
        internal static extern PtStatus PTExtendedInfoDLL(IntPtr hConnection, ref IntPtr/*PtExtendedInfo*/ ppExtInfo);
        [DllImport("tfmCE.dll", EntryPoint = "PTDiagnostics")]
        internal static extern PtStatus PTDiagnosticsDLL(IntPtr hConnection, IntPtr/*PtData*/ pInData, ref IntPtr/*PtData*/ ppOutData);
        /// <summary>
        /// The version and length describe the session configuration block. The getter passes a
        /// length back through pwCfgLength.
        /// </summary>
        [DllImport("tfmCE.dll", EntryPoint = "PTSetSessionCfgEx")]
        internal static extern PtStatus PTSetSessionCfgExDLL(IntPtr hConnection, ushort wCfgVersion, ushort wCfgLength, IntPtr/*PtSessionCfg*/ pSessionCfg);
        [DllImport("tfmCE.dll", EntryPoint = "PTGetSessionCfgEx")]
        internal static extern PtStatus PTGetSessionCfgExDLL(IntPtr hConnection, ushort wCfgVersion, ref ushort pwCfgLength, ref IntPtr/*void**/ ppSessionCfg);
        [DllImport("tfmCE.dll", EntryPoint = "PTGetAvailableMemory")]
        public static extern PtStatus PTGetAvailableMemory(IntPtr hConnection, PtMemType dwType, ref uint pdwAvailableMemory);
        [DllImport("tfmCE.dll", EntryPoint = "PTSetAppData")]
        internal static extern PtStatus PTSetAppDataDLL(IntPtr hConnection, PtArea dwArea, IntPtr/*PtData*/ pAppData);
        [DllImport("tfmCE.dll", EntryPoint = "PTGetAppData")]
        internal static extern PtStatus PTGetAppDataDLL(IntPtr hConnection, PtArea dwArea, ref IntPtr/*PtData*/ ppAppData);

        [DllImport("tfmCE.dll", EntryPoint = "PTSetLED")]
        public static extern PtStatus PTSetLED(IntPtr hConnection, PtLedMode dwMode, uint dwLED1, uint dwLED2);
        [DllImport("tfmCE.dll", EntryPoint = "PTGetLED")]
        public static extern PtStatus PTGetLED(IntPtr hConnection, ref PtLedMode pdwMode, ref UInt32 pdwLED1, ref UInt32 pdwLED2);
        /// <summary>
        /// PTAuthentify takes the account id as a plain uint, while PTAuthentifyEx takes the
        /// PtAccount enum.
        /// </summary>
        [DllImport("tfmCE.dll", EntryPoint = "PTAuthentify")]
        internal static extern PtStatus PTAuthentifyDLL(IntPtr hConnection, uint /*PtAccount*/ dwAuthentifyId, IntPtr/*PtData*/ pKey);
        [DllImport("tfmCE.dll", EntryPoint = "PTAuthentifyEx")]
        internal static extern PtStatus PTAuthentifyExDLL(IntPtr hConnection, PtAccount dwAccountId, IntPtr/*PtData*/ pKey);
        [DllImport("tfmCE.dll", EntryPoint = "PTSecureChannel")]
        public static extern PtStatus PTSecureChannel(IntPtr hConnection, PtSecureChannel dwMechanism, uint dwKeyLength, uint dwFlags);
        [DllImport("tfmCE.dll", EntryPoint = "PTSetAuthKey")]
        internal static extern PtStatus PTSetAuthKeyDLL(IntPtr hConnection, PtAccount dwAccountId, IntPtr/*PtData*/ pKey);
        [DllImport("tfmCE.dll", EntryPoint = "PTSetAccessRights")]
        internal static extern PtStatus PTSetAccessRightsDLL(IntPtr hConnection, PtAccount dwAccountId, IntPtr/*PtData*/ pAccessRights);
        [DllImport("tfmCE.dll", EntryPoint = "PTGetAccessRights")]
        internal static extern PtStatus PTGetAccessRightsDLL(IntPtr hConnection, PtAccount dwAccountId, ref IntPtr/*PtData*/ ppAccessRights);

        [DllImport("tfmCE.dll", EntryPoint = "PTOtpSetSecretKey")]
        internal static extern PtStatus PTOtpSetSecretKeyDLL(IntPtr hConnection, IntPtr/*PtData*/ pSecretKey);
        [DllImport("tfmCE.dll", EntryPoint = "PTOtpSetUserKey")]
        internal static extern PtStatus PTOtpSetUserKeyDLL(IntPtr hConnection, IntPtr/*PtData*/ pUserKey);
        [DllImport("tfmCE.dll", EntryPoint = "PTOtpSetSequenceNumber")]
        public static extern PtStatus PTOtpSetSequenceNumber(IntPtr hConnection, uint dwSequenceNumber);
        [DllImport("tfmCE.dll", EntryPoint = "PTOtpGenerate")]
        internal static extern PtStatus PTOtpGenerateDLL(IntPtr hConnection, IntPtr/*string*/ pszText, ref IntPtr/*PtData*/ ppPassword);

        /// <summary>
        /// These are the Windows CE heap functions from coredll.dll. SetLastError = true lets
        /// Marshal.GetLastWin32Error read the error code after a failing call.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "LocalAlloc", SetLastError = true)]
        internal static extern IntPtr LocalAlloc(uint uFlags, uint uBytes);
        [DllImport("coredll.dll", EntryPoint = "LocalFree", SetLastError = true)]
        internal static extern IntPtr LocalFree(IntPtr hMem);

        #endregion

        #region Method calls
        /// <summary>
        /// ppGlobalInfo must be a non-null instance of a formatted class, because PtrToStructure
        /// fills it in place. The native block is read and freed only when the status is PT_STATUS_OK.
        /// </summary>
        public static PtStatus PTGlobalInfo(PtGlobalInfo ppGlobalInfo)
        {
            IntPtr ptr = IntPtr.Zero;
            PtStatus st = PTGlobalInfoDLL(ref ptr);
            if (st == PtStatus.PT_STATUS_OK)
            {
                // PtrToStructure copies the fields into the caller's object, so the native block
                // can be freed straight after the copy.
                Marshal.PtrToStructure(ptr, ppGlobalInfo);
                PTFree(ptr);
            }
            return st;
        }

        /// <summary>
        /// The list is unblitted and the native block freed without checking the status, so UnBlit
        /// gets whatever pointer the call left behind, which is IntPtr.Zero if the call never set
        /// it. A null ppDeviceList is replaced by a new instance first.
        /// </summary>
        public static PtStatus PTEnumerateDevices(string pszEnumDsn, ref PtDeviceList ppDeviceList)
        {
            // This method owns the string block and frees it only once the native call has
            // returned and can no longer read it.
            IntPtr enumStr = StringToPtr(pszEnumDsn);
            IntPtr ptr = IntPtr.Zero;
            PtStatus st = PTEnumerateDevicesDLL(enumStr, ref ptr);
            if (ppDeviceList == null)
            {
                ppDeviceList = new PtDeviceList();
            }
            ppDeviceList.UnBlit(ptr);
            PTFree(ptr);
            LocalFree(enumStr);
            return st;
        }
        /// <summary>
        /// phConnection receives the native handle. The name string exists only for the duration of
        /// the call.
        /// </summary>
        public static PtStatus PTOpenDevice(string pszDsn, ref IntPtr phConnection)
        {
            IntPtr dsnStr = StringToPtr(pszDsn);
            PtStatus st = PTOpenDeviceDLL(dsnStr, ref phConnection);
            LocalFree(dsnStr);
            return st;
        }
        public static PtStatus PTOpenSession(IntPtr hConnection, string pszDsn)
        {
            IntPtr dsnStr = StringToPtr(pszDsn);
            PtStatus st = PTOpenSessionDLL(hConnection, dsnStr);
            LocalFree(dsnStr);
            return st;
        }

        /// <summary>
        /// The string is handled the same way as in PTOpenDevice: built, passed in and freed after
        /// the call.
        /// </summary>
        public static PtStatus PTOpen(string pszDsn, ref IntPtr phConnection)
        {
            IntPtr dsnStr = StringToPtr(pszDsn);
            PtStatus st = PTOpenDLL(dsnStr, ref phConnection);
            LocalFree(dsnStr);
            return st;
        }
		/// <summary>
		/// Registers or clears the GUI state callback. A non-null callback is wrapped with the
		/// event id, and the native side gets the wrapper's Hwnd and that id. A null callback
		/// clears pfnGUICallback and sends IntPtr.Zero with id 0. The field is assigned before the
		/// native call, so the previous wrapper is dropped even if the call fails.
		/// </summary>
		public static PtStatus PTSetGUICallbacks(IntPtr hConnection, PT_GUI_STATE_CALLBACK pfnGuiStateCallback, uint nEventId)
        {            
            // An id of 0 becomes 0x2B10 (decimal 11024) for both the wrapper and the native call.
            // The clearing branch below still sends 0, whatever the defaulted value.
            if (nEventId == 0)
            {
                nEventId = 0x2B10;
            }
            PtStatus status;
            if (pfnGuiStateCallback == null)
            {
                pfnGUICallback = null;
                status = PTSetGUICallbacksDLL(hConnection, IntPtr.Zero, 0);
            }
            else
            {
                pfnGUICallback = new GUICallbackWrapper(pfnGuiStateCallback, nEventId);
                status = PTSetGUICallbacksDLL(hConnection, pfnGUICallback.Hwnd, nEventId);
            }
            return status;
        }
        /// <summary>
        /// Works like PTSetGUICallbacks but keeps its wrapper in pfnWtxCallback, which is
        /// independent of the GUI field.
        /// </summary>
        public static PtStatus PTSetWTXCallback(IntPtr hConnection, PT_WTX_CALLBACK pfnCallback, uint nEventId)
        {
            if (nEventId == 0)
            {
                nEventId = 0x2B10;
            }
            PtStatus status;
            if (pfnCallback == null)
            {
                pfnWtxCallback = null;
                status = PTSetWTXCallbackDLL(hConnection, IntPtr.Zero, 0);
            }
            else
            {
                pfnWtxCallback = new WtxCallbackWrapper(pfnCallback, nEventId);
                status = PTSetWTXCallbackDLL(hConnection, pfnWtxCallback.Hwnd, nEventId);
            }
            return status;
        }

        /// <summary>
        /// ppGrabbedData is by ref and is created when null. ppSignature is not by ref, so a
        /// returned signature is copied only into an instance the caller passes in. With no
        /// instance, the signature block is freed unread.
        /// </summary>
        public static PtStatus PTGrab(IntPtr hConnection, PtGrabType byType, int lTimeout, PtBool boWaitForAcceptableFinger,
            ref PtData ppGrabbedData, PtData pSignData, PtData ppSignature)
        {
            IntPtr grabbedData = IntPtr.Zero;
            IntPtr signature = IntPtr.Zero;

            IntPtr signData = IntPtr.Zero;
            // Sign data is optional. When it is null the native call gets IntPtr.Zero, and
            // LocalFree later receives IntPtr.Zero as well.
            if (pSignData != null)
                signData = pSignData.Blit();

            PtStatus st = PTGrabDLL(hConnection, byType, lTimeout, boWaitForAcceptableFinger, ref grabbedData, signData, ref signature);

            // Only a non-zero pointer is unblitted and freed. If nothing comes back, ppGrabbedData
            // keeps its previous value, null included.
            if (grabbedData != IntPtr.Zero)
            {
                if (ppGrabbedData == null)
                {
                    ppGrabbedData = new PtData();
                }
                ppGrabbedData.UnBlit(grabbedData);
                PTFree(grabbedData);
            }

            // The signature block is freed whether or not a caller instance took a copy, so the
            // native block is always released.
            if (signature != IntPtr.Zero)
            {
                if (ppSignature != null)
                {
                    ppSignature.UnBlit(signature);
                }
                PTFree(signature);
            }

            // The sign-data block is freed last, after the native call has returned and can no
            // longer read it.
            LocalFree(signData);
            return st;
        }

        /// <summary>
        /// Windowed variant of PTGrab. The compression type and the row and column count, offset
        /// and delta arguments go to the native call unchanged, and output handling and cleanup
        /// match PTGrab step for step.
        /// </summary>
        public static PtStatus PTGrabWindow(IntPtr hConnection, byte byCompressionType, int lTimeout, PtBool boWaitForAcceptableFinger,
            int lRows, int lRowOffset, int lRowDelta, int lCols, int lColOffset, int lColDelta, ref PtData ppGrabbedData, PtData pSignData,
            PtData ppSignature)
        {
            IntPtr grabbedData = IntPtr.Zero;
            IntPtr signature = IntPtr.Zero;

            IntPtr signData = IntPtr.Zero;
            if (pSignData != null)
                signData = pSignData.Blit();

            PtStatus st = PTGrabWindowDLL(hConnection, byCompressionType, lTimeout, boWaitForAcceptableFinger, lRows, lRowOffset, lRowDelta, lCols,
                lColOffset, lColDelta, ref grabbedData, signData, ref signature);

            if (grabbedData != IntPtr.Zero)
            {
                if (ppGrabbedData == null)
                {
                    ppGrabbedData = new PtData();
                }
                ppGrabbedData.UnBlit(grabbedData);
                PTFree(grabbedData);
            }

            if (signature != IntPtr.Zero)
            {
                if (ppSignature != null)
                {
                    ppSignature.UnBlit(signature);
                }
                PTFree(signature);
            }

            LocalFree(signData);
            return st;
        }

        /// <summary>
        /// None of the outputs is by ref, so the captured template, audit data and signature reach
        /// the caller only through instances it supplies. Each non-zero native block is freed
        /// whether or not it was copied.
        /// </summary>
        public static PtStatus PTCapture(IntPtr hConnection, PtPurpose byPurpose, PtBir ppCapturedTemplate, int lTimeout,
            PtBir ppAuditData, PtData pSignData, PtData ppSignature)
        {
            IntPtr capturedTemplate = IntPtr.Zero;
            IntPtr auditData = IntPtr.Zero;
            IntPtr signature = IntPtr.Zero;

            IntPtr signData = IntPtr.Zero;
            if (pSignData != null)
                signData = pSignData.Blit();

            PtStatus st = PTCaptureDLL(hConnection, byPurpose, ref capturedTemplate, lTimeout, ref auditData, signData, ref signature);

            if (capturedTemplate != IntPtr.Zero)
            {
                if (ppCapturedTemplate != null)
                {
                    ppCapturedTemplate.UnBlit(capturedTemplate);
                }
                PTFree(capturedTemplate);
            }
            if (auditData != IntPtr.Zero)
            {
                if (ppAuditData != null)
                {
                    ppAuditData.UnBlit(auditData);
                }
                PTFree(auditData);
            }
            if (signature != IntPtr.Zero)
            {
                if (ppSignature != null)
                {
                    ppSignature.UnBlit(signature);
                }
                PTFree(signature);
            }

            LocalFree(signData);
            return st;
        }
        /// <summary>
        /// Blits up to three optional inputs: the stored template, the payload and the sign data.
        /// plSlotNr is by ref, so the native side can write a slot number back. The three outputs
        /// follow the same copy-only-into-supplied-instance rule as PTCapture.
        /// </summary>
        public static PtStatus PTEnroll(IntPtr hConnection, PtPurpose byPurpose, PtInputBir pStoredTemplate, PtBir ppNewTemplate,
            ref int plSlotNr, PtData pPayload, int lTimeout, PtBir ppAuditData, PtData pSignData, PtData ppSignature)
        {
            IntPtr storedTemplate = IntPtr.Zero;
            IntPtr newTemplate = IntPtr.Zero;

            IntPtr payload = IntPtr.Zero;
            IntPtr auditData = IntPtr.Zero;

            IntPtr signData = IntPtr.Zero;
            if (pSignData != null)
                signData = pSignData.Blit();
            IntPtr signature = IntPtr.Zero;

            if (pStoredTemplate != null)
                storedTemplate = pStoredTemplate.Blit();
            if (pPayload != null)
                payload = pPayload.Blit();

            PtStatus st = PTEnrollDLL(hConnection, byPurpose, storedTemplate, ref newTemplate, ref plSlotNr, payload, lTimeout, ref auditData, signData, ref signature);

            if (newTemplate != IntPtr.Zero)
            {
                if (ppNewTemplate != null)
                {
                    ppNewTemplate.UnBlit(newTemplate);
                }
                PTFree(newTemplate);
            }

            if (auditData != IntPtr.Zero)
            {
                if (ppAuditData != null)
                {
                    ppAuditData.UnBlit(auditData);
                }
                PTFree(auditData);
            }

            if (signature != IntPtr.Zero)
            {
                if (ppSignature != null)
                {
                    ppSignature.UnBlit(signature);
                }
                PTFree(signature);
            }
            
            // A blitted full-BIR input holds, at byte offset 4, a 32-bit pointer to a second
            // block. For an outer block at address A, the inner pointer is read from A+4. The
            // inner pointer must be read and freed before the outer block is freed in the next
            // step, or the read would touch released memory.
            if (pStoredTemplate != null && pStoredTemplate.byForm == PtInputBirType.PT_FULLBIR_INPUT)
            {
                IntPtr birptr = new IntPtr(Marshal.ReadInt32(storedTemplate,4));
                LocalFree(birptr);
            }
            LocalFree(storedTemplate);
            LocalFree(payload);
            LocalFree(signData);
            return st;
        }
        /// <summary>
        /// Matches two supplied templates. The requests go by value, while the result and achieved
        /// rates come back through ref parameters. ppPayload is by ref and is created when null,
        /// but only if a payload pointer came back.
        /// </summary>
        public static PtStatus PTVerifyMatch(IntPtr hConnection, int plMaxFARRequested, int plMaxFRRRequested, PtBool pboFARPrecedence,
            PtInputBir pCapturedTemplate, PtInputBir pStoredTemplate, PtBir ppAdaptedTemplate, ref PtBool pboResult, ref int plFARAchieved,
            ref int plFRRAchieved, ref PtData ppPayload)
        {
            IntPtr capturedTemplate = IntPtr.Zero;
            IntPtr storedTemplate = IntPtr.Zero;

            IntPtr adaptedTemplate = IntPtr.Zero;
            IntPtr payload = IntPtr.Zero;

            if (pCapturedTemplate != null)
                capturedTemplate = pCapturedTemplate.Blit();
            if (pStoredTemplate != null)
                storedTemplate = pStoredTemplate.Blit();

            PtStatus st = PTVerifyMatchDLL(hConnection, plMaxFARRequested, plMaxFRRRequested, pboFARPrecedence, capturedTemplate, storedTemplate, ref adaptedTemplate,
                ref pboResult, ref plFARAchieved, ref plFRRAchieved, ref payload);

            if (adaptedTemplate != IntPtr.Zero)
            {
                if (ppAdaptedTemplate != null)
                {
                    ppAdaptedTemplate.UnBlit(adaptedTemplate);
                }
                PTFree(adaptedTemplate);
            }
            if (payload != IntPtr.Zero)
            {
                if (ppPayload == null)
                {
                    ppPayload = new PtData();
                }
                ppPayload.UnBlit(payload);
                PTFree(payload);
            }
            // Each full-BIR input frees its inner block before its outer block, in the same order
            // as PTEnroll. A null template skips the inner step, and its outer pointer is still
            // IntPtr.Zero.
            if (pCapturedTemplate != null && pCapturedTemplate.byForm == PtInputBirType.PT_FULLBIR_INPUT)
            {
                IntPtr birptr = new IntPtr(Marshal.ReadInt32(capturedTemplate, 4));
                LocalFree(birptr);
            }
            LocalFree(capturedTemplate);
            if (pStoredTemplate != null && pStoredTemplate.byForm == PtInputBirType.PT_FULLBIR_INPUT)
            {
                IntPtr birptr = new IntPtr(Marshal.ReadInt32(storedTemplate, 4));
                LocalFree(birptr);
            }
            LocalFree(storedTemplate);

            return st;
        }

        /// <summary>
        /// The FAR and FRR requests and the precedence flag go to the native call by reference, but
        /// they are this method's own copies, so any value the native side writes does not reach
        /// the caller. ppPayload is not by ref, so a payload is kept only if the caller passes an
        /// instance.
        /// </summary>
        public static PtStatus PTVerify(IntPtr hConnection, int plMaxFARRequested, int plMaxFRRRequested, PtBool pboFARPrecedence,
            PtInputBir pStoredTemplate, PtBir ppAdaptedTemplate, ref PtBool pboResult, ref int plFARAchieved, ref int plFRRAchieved,
            PtData ppPayload, int lTimeout, PtBool boCapture, PtBir ppAuditData, PtData pSignData, PtData ppSignature)
        {
            IntPtr storedTemplate = IntPtr.Zero;
            IntPtr adaptedTemplate = IntPtr.Zero;

            IntPtr payload = IntPtr.Zero;
            IntPtr auditData = IntPtr.Zero;

            IntPtr signData = IntPtr.Zero;
            if (pSignData != null)
                signData = pSignData.Blit();
            IntPtr signature = IntPtr.Zero;


            if (pStoredTemplate != null)
                storedTemplate = pStoredTemplate.Blit();

            PtStatus st = PTVerifyDLL(hConnection, ref plMaxFARRequested, ref plMaxFRRRequested, ref pboFARPrecedence, storedTemplate, ref adaptedTemplate,
                ref pboResult, ref plFARAchieved, ref plFRRAchieved, ref payload, lTimeout, boCapture, ref auditData, signData, ref signature);

            if (adaptedTemplate != IntPtr.Zero)
            {
                if (ppAdaptedTemplate != null)
                {
                    ppAdaptedTemplate.UnBlit(adaptedTemplate);
                }
                PTFree(adaptedTemplate);
            }
            if (payload != IntPtr.Zero)
            {
                if (ppPayload != null)
                {
                    ppPayload.UnBlit(payload);
                }
                PTFree(payload);
            }
            if (auditData != IntPtr.Zero)
            {
                if (ppAuditData != null)
                {
                    ppAuditData.UnBlit(auditData);
                }
                PTFree(auditData);
            }
            if (signature != IntPtr.Zero)
            {
                if (ppSignature != null)
                {
                    ppSignature.UnBlit(signature);
                }
                PTFree(signature);
            }
            if (pStoredTemplate != null && pStoredTemplate.byForm == PtInputBirType.PT_FULLBIR_INPUT)
            {
                IntPtr birptr = new IntPtr(Marshal.ReadInt32(storedTemplate, 4));
                LocalFree(birptr);
            }
            LocalFree(storedTemplate);
            LocalFree(signData);
            return st;
        }

        /// <summary>
        /// Verifies against several stored templates packed into one zero-filled LocalAlloc block.
        /// Unlike PTVerify, ppPayload is by ref and is created when null. The other outputs are
        /// copied only into instances the caller supplies.
        /// </summary>
        public static PtStatus PTVerifyEx(IntPtr hConnection, int plMaxFARRequested, int plMaxFRRRequested, PtBool pboFARPrecedence,
            PtInputBir[] pStoredTemplates, byte byNrTemplates, PtBir ppAdaptedTemplate, ref short pshResult, ref int plFARAchieved, ref int plFRRAchieved,
            ref PtData ppPayload, int lTimeout, PtBool boCapture, PtBir ppAuditData, PtData pSignData, PtData ppSignature)
        {
            IntPtr storedTemplates = IntPtr.Zero;
            IntPtr adaptedTemplate = IntPtr.Zero;

            IntPtr payload = IntPtr.Zero;
            IntPtr auditData = IntPtr.Zero;

            IntPtr signData = IntPtr.Zero;
            if (pSignData != null)
                signData = pSignData.Blit();
            IntPtr signature = IntPtr.Zero;

            if (pStoredTemplates != null)
            {
                // The block size assumes every element marshals to the size of element 0. For
                // example, 3 templates with a MarshalSize of 8 give 24 bytes. A non-null but empty
                // array throws IndexOutOfRangeException at index 0 before anything is allocated.
                int asize = pStoredTemplates[0].MarshalSize() * pStoredTemplates.Length;
                storedTemplates = LocalAlloc(LMEM_ZEROINIT, (uint)asize);
                IntPtr walker = storedTemplates;
                for (int idx = 0; idx < pStoredTemplates.Length; idx++)
                {
                    // Blit(walker) writes the element at walker, and the returned pointer becomes
                    // the next write position. In the example above the elements land back to back
                    // at offsets 0, 8 and 16.
                    walker = pStoredTemplates[idx].Blit(walker);
                }
            }

            // byNrTemplates is passed exactly as given. It is not derived from the array length.
            PtStatus st = PTVerifyExDLL(hConnection, ref plMaxFARRequested, ref plMaxFRRRequested, ref pboFARPrecedence, storedTemplates, byNrTemplates, ref adaptedTemplate,
                ref pshResult, ref plFARAchieved, ref plFRRAchieved, ref payload, lTimeout, boCapture, ref auditData, signData, ref signature);

            if (adaptedTemplate != IntPtr.Zero)
            {
                if (ppAdaptedTemplate != null)
                {
                    ppAdaptedTemplate.UnBlit(adaptedTemplate);
                }
                PTFree(adaptedTemplate);
            }
            if (payload != IntPtr.Zero)
            {
                if (ppPayload == null)
                {
                    ppPayload = new PtData();
                }
                ppPayload.UnBlit(payload);
                PTFree(payload);
            }
            if (auditData != IntPtr.Zero)
            {
                if (ppAuditData != null)
                {
                    ppAuditData.UnBlit(auditData);
                }
                PTFree(auditData);
            }
            if (signature != IntPtr.Zero)
            {
                if (ppSignature != null)
                {
                    ppSignature.UnBlit(signature);
                }
                PTFree(signature);
            }

            // Walks the same layout again and frees each full-BIR element's inner block, read at
            // byte 4 of that element, before the array block itself is freed.
            if (pStoredTemplates != null)
            {
                IntPtr walker = storedTemplates;
                for (int idx = 0; idx < pStoredTemplates.Length; idx++)
                {
                    if (pStoredTemplates[idx].byForm == PtInputBirType.PT_FULLBIR_INPUT)
                    {
                        IntPtr birptr = new IntPtr(Marshal.ReadInt32(walker, 4));
                        LocalFree(birptr);
                    }
                    // Advances by each element's own MarshalSize, using a 32-bit address from
                    // ToInt32.
                    walker = new IntPtr(walker.ToInt32() + pStoredTemplates[idx].MarshalSize());
                }
            }

            LocalFree(storedTemplates);
            LocalFree(signData);
            return st;
        }
        /// <summary>
        /// Takes no template input. plResult comes back by ref, and the request values act as in
        /// PTVerify, so native changes to them stay local. Every output is kept only in an instance
        /// the caller supplies.
        /// </summary>
        public static PtStatus PTVerifyAll(IntPtr hConnection, int plMaxFARRequested, int plMaxFRRRequested, PtBool pboFARPrecedence,
            PtBir ppAdaptedTemplate, ref int plResult, ref int plFARAchieved, ref int plFRRAchieved, PtData ppPayload, int lTimeout,
            PtBool boCapture, PtBir ppAuditData, PtData pSignData, PtData ppSignature)
        {
            IntPtr adaptedTemplate = IntPtr.Zero;
            IntPtr payload = IntPtr.Zero;
            IntPtr auditData = IntPtr.Zero;

            IntPtr signData = IntPtr.Zero;
            if (pSignData != null)
                signData = pSignData.Blit();
            IntPtr signature = IntPtr.Zero;


            PtStatus st = PTVerifyAllDLL(hConnection, ref plMaxFARRequested, ref plMaxFRRRequested, ref pboFARPrecedence, ref adaptedTemplate,
                ref plResult, ref plFARAchieved, ref plFRRAchieved, ref payload, lTimeout, boCapture, ref auditData, signData, ref signature);

            if (adaptedTemplate != IntPtr.Zero)
            {
                if (ppAdaptedTemplate != null)
                {
                    ppAdaptedTemplate.UnBlit(adaptedTemplate);
                }
                PTFree(adaptedTemplate);
            }
            if (payload != IntPtr.Zero)
            {
                if (ppPayload != null)
                {
                    ppPayload.UnBlit(payload);
                }
                PTFree(payload);
            }
            if (auditData != IntPtr.Zero)
            {
                if (ppAuditData != null)
                {
                    ppAuditData.UnBlit(auditData);
                }
                PTFree(auditData);
            }
            if (signature != IntPtr.Zero)
            {
                if (ppSignature != null)
                {
                    ppSignature.UnBlit(signature);
                }
                PTFree(signature);
            }
            LocalFree(signData);
            return st;
        }
        /// <summary>
        /// Blits the template and passes plSlotNr by ref so the native side can write a slot back.
        /// It then frees the inner and outer blocks in the same order as PTEnroll.
        /// </summary>
        public static PtStatus PTStoreFinger(IntPtr hConnection, PtInputBir pTemplate, ref int plSlotNr)
        {
            IntPtr template = IntPtr.Zero;
            if (pTemplate != null)
                template = pTemplate.Blit();
            PtStatus st = PTStoreFingerDLL(hConnection, template, ref plSlotNr);
            if (pTemplate != null && pTemplate.byForm == PtInputBirType.PT_FULLBIR_INPUT)
            {
                IntPtr birptr = new IntPtr(Marshal.ReadInt32(template, 4));
                LocalFree(birptr);
            }
            LocalFree(template);
            return st;
        }

        /// <summary>
        /// The data is optional. A null pFingerData sends IntPtr.Zero, and LocalFree then receives
        /// IntPtr.Zero.
        /// </summary>
        public static PtStatus PTSetFingerData(IntPtr hConnection, int lSlotNr, PtData pFingerData)
        {
            IntPtr data = IntPtr.Zero;
            if (pFingerData != null)
                data = pFingerData.Blit();
            PtStatus st = PTSetFingerDataDLL(hConnection, lSlotNr, data);
            LocalFree(data);
            return st;
        }
        /// <summary>
        /// Unblits and frees whatever pointer the call left, without checking the status or testing
        /// for IntPtr.Zero, the same way as PTEnumerateDevices.
        /// </summary>
        public static PtStatus PTGetFingerData(IntPtr hConnection, int lSlotNr, ref PtData ppFingerData)
        {
            IntPtr data = IntPtr.Zero;
            PtStatus st = PTGetFingerDataDLL(hConnection, lSlotNr, ref data);
            if (ppFingerData == null)
                ppFingerData = new PtData();
            ppFingerData.UnBlit(data);
            PTFree(data);
            return st;
        }
        /// <summary>
        /// Uses the same unconditional unblit-and-free as PTGetFingerData, into a PtFingerList that
        /// is created when null.
        /// </summary>
        public static PtStatus PTListAllFingers(IntPtr hConnection, ref PtFingerList ppFingerList)
        {
            IntPtr list = IntPtr.Zero;
            PtStatus st = PTListAllFingersDLL(hConnection, ref list);
            if (ppFingerList == null)
                ppFingerList = new PtFingerList();
            ppFingerList.UnBlit(list);
            PTFree(list);
            return st;
        }

        /// <summary>
        /// Only a non-zero result creates or fills ppStoredTemplate. Otherwise the caller's
        /// reference stays as it was, null included.
        /// </summary>
        public static PtStatus PTLoadFinger(IntPtr hConnection, int lSlotNr, PtBool boReturnPayload, ref PtBir ppStoredTemplate)
        {
            IntPtr template = IntPtr.Zero;
            PtStatus st = PTLoadFingerDLL(hConnection, lSlotNr, boReturnPayload, ref template);
            if (template != IntPtr.Zero)
            {
                if (ppStoredTemplate == null)
                    ppStoredTemplate = new PtBir();
                ppStoredTemplate.UnBlit(template);
                PTFree(template);
            }
            return st;
        }

        /// <summary>
        /// Input-only wrapper: blits the optional payload, calls the native function, then frees
        /// the block.
        /// </summary>
        public static PtStatus PTSetFingerPayload(IntPtr hConnection, int lSlotNr, PtData pPayload)
        {
            IntPtr data = IntPtr.Zero;
            if (pPayload != null)
                data = pPayload.Blit();
            PtStatus st = PTSetFingerPayloadDLL(hConnection, lSlotNr, data);
            LocalFree(data);
            return st;
        }
        /// <summary>
        /// lSlotNr and lOffset pass through unchanged, and the optional data block is freed after
        /// the call.
        /// </summary>
        public static PtStatus PTUpdateFingerPayload(IntPtr hConnection, int lSlotNr, int lOffset, PtData pData)
        {
            IntPtr data = IntPtr.Zero;
            if (pData != null)
                data = pData.Blit();
            PtStatus st = PTUpdateFingerPayloadDLL(hConnection, lSlotNr, lOffset, data);
            LocalFree(data);
            return st;
        }

        /// <summary>
        /// Follows the same registration pattern as PTSetGUICallbacks, with lEventPeriod passed
        /// through. The wrapper lives in pfnNavigateCallback.
        /// </summary>
        public static PtStatus PTNavigate(IntPtr hConnection, int lEventPeriod, PT_NAVIGATION_CALLBACK pfnCallback, uint nEventId)
        {
            if (nEventId == 0)
            {
                nEventId = 0x2B10;
            }

            PtStatus status;
            if (pfnCallback == null)
            {
                pfnNavigateCallback = null;
                status = PTNavigateDLL(hConnection, lEventPeriod, IntPtr.Zero, 0);
            }
            else
            {
                pfnNavigateCallback = new NavigationCallbackWrapper(pfnCallback, nEventId);
                status = PTNavigateDLL(hConnection, lEventPeriod, pfnNavigateCallback.Hwnd, nEventId);
            }
            return status;
        }
        /// <summary>
        /// Works like PTNavigate, but keeps its wrapper in the separate pfnClickCalibrateCallback,
        /// so registering navigation does not drop this one.
        /// </summary>
        public static PtStatus PTClickCalibrate(IntPtr hConnection, PtClickCalib dwType, int lEventPeriod, PT_NAVIGATION_CALLBACK pfnCallback,
            uint nEventId)
        {
            if (nEventId == 0)
            {
                nEventId = 0x2B10;
            }

            PtStatus status;
            if (pfnCallback == null)
            {
                pfnClickCalibrateCallback = null;
                status = PTClickCalibrateDLL(hConnection, dwType, lEventPeriod, IntPtr.Zero, 0);
            }
            else
            {
                pfnClickCalibrateCallback = new NavigationCallbackWrapper(pfnCallback, nEventId);
                status = PTClickCalibrateDLL(hConnection, dwType, lEventPeriod, pfnClickCalibrateCallback.Hwnd, nEventId);
            }
            return status;
        }
        /// <summary>
        /// Handles three independent outputs. Each is created when null and filled only when its
        /// own returned pointer is non-zero.
        /// </summary>
        public static PtStatus PTGetSwipeInfo(IntPtr hConnection, ref PtSwipeInfo ppSwipeInfo, ref PtData ppSkewInfo, ref PtData ppSpeedInfo)
        {
            IntPtr swipeInfo = IntPtr.Zero;
            IntPtr skewInfo = IntPtr.Zero;
            IntPtr speedInfo = IntPtr.Zero;

            PtStatus st = PTGetSwipeInfoDLL(hConnection, ref swipeInfo, ref skewInfo, ref speedInfo);
            if (swipeInfo != IntPtr.Zero)
            {
                if (ppSwipeInfo == null)
                    ppSwipeInfo = new PtSwipeInfo();
                ppSwipeInfo.UnBlit(swipeInfo);
                PTFree(swipeInfo);
            }
            if (skewInfo != IntPtr.Zero)
            {
                if (ppSkewInfo == null)
                    ppSkewInfo = new PtData();
                ppSkewInfo.UnBlit(skewInfo);
                PTFree(skewInfo);
            }
            if (speedInfo != IntPtr.Zero)
            {
                if (ppSpeedInfo == null)
                    ppSpeedInfo = new PtData();
                ppSpeedInfo.UnBlit(speedInfo);
                PTFree(speedInfo);
            }
            return st;
        }
        /// <summary>
        /// The output is created when null and filled, then freed, only from a non-zero pointer.
        /// </summary>
        public static PtStatus PTGetAntispoofingInfo(IntPtr hConnection, ref PtAntispoofingInfo ppAntispoofingInfo)
        {
            IntPtr info = IntPtr.Zero;
            
            PtStatus st = PTGetAntispoofingInfoDLL(hConnection, ref info);
            if (info != IntPtr.Zero)
            {
                if (ppAntispoofingInfo == null)
                    ppAntispoofingInfo = new PtAntispoofingInfo();
                ppAntispoofingInfo.UnBlit(info);
                PTFree(info);
            }

            return st;
        }

        /// <summary>
        /// Sleeps with an optional idle callback. pdwWakeupCause is by ref and carries back
        /// whatever value the native side writes.
        /// </summary>
        public static PtStatus PTSleep(IntPtr hConnection, PtSleepMode dwSleepMode, PT_IDLE_CALLBACK pfnCallback, uint nEventId, ref PtWakeUpCause pdwWakeupCause)
        {
            if (nEventId == 0)
            {
                nEventId = 0x2B10;
            }

            PtStatus status;
            if (pfnCallback == null)
            {
                pfnSleepIdleCallback = null;
                status = PTSleepDLL(hConnection, dwSleepMode, IntPtr.Zero, 0, ref pdwWakeupCause);
            }
            else
            {
                pfnSleepIdleCallback = new IdleCallbackWrapper(pfnCallback, nEventId);
                status = PTSleepDLL(hConnection, dwSleepMode, pfnSleepIdleCallback.Hwnd, nEventId, ref pdwWakeupCause);
            }
            return status;
        }
        public static PtStatus PTSleepThenGrab(IntPtr hConnection, PT_IDLE_CALLBACK pfnCallback, uint nEventId, PtGrabType byGrabType, int lTimeout,
            PtBool boAssessImageQuality, ref PtWakeUpCause pdwWakeupCause, ref PtGuiMsg pdwGrabGuiMessage, ref PtData ppGrabbedData, PtData pSignData,
            PtData ppSignature)
        {
            // The defaulted event id builds the wrapper and goes to the native call with its
            // window.
            if (nEventId == 0)
            {
                nEventId = 0x2B10;
            }

            // Sign data is blitted before the branch so both native calls send the same block,
            // which is freed once at the end.
            IntPtr grabbedData = IntPtr.Zero;
            IntPtr signData = IntPtr.Zero;
            IntPtr signature = IntPtr.Zero;
            if (pSignData != null)
                signData = pSignData.Blit();

            
            PtStatus status;
            if (pfnCallback == null)
            {
                pfnSleepGrabIdleCallback = null;
                status = PTSleepThenGrabDLL(hConnection, IntPtr.Zero, 0, byGrabType, lTimeout, boAssessImageQuality, ref pdwWakeupCause, ref pdwGrabGuiMessage,
                    ref grabbedData, signData, ref signature);
            }
            else
            {
                pfnSleepGrabIdleCallback = new IdleCallbackWrapper(pfnCallback, nEventId);
                status = PTSleepThenGrabDLL(hConnection, pfnSleepGrabIdleCallback.Hwnd, nEventId, byGrabType, lTimeout, boAssessImageQuality, ref pdwWakeupCause,
                    ref pdwGrabGuiMessage, ref grabbedData, signData, ref signature);
            }

            // Outputs are handled once after both branches: grabbed data as in PTGrab, and the
            // signature only into a supplied instance.
            if (grabbedData != IntPtr.Zero)
            {
                if (ppGrabbedData == null)
                    ppGrabbedData = new PtData();
                ppGrabbedData.UnBlit(grabbedData);
                PTFree(grabbedData);
            }
            if (signature != IntPtr.Zero)
            {
                if (ppSignature != null)
                    ppSignature.UnBlit(signature);
                PTFree(signature);
            }

            LocalFree(signData);
            return status;
        }
        /// <summary>
        /// Capture counterpart of PTSleepThenGrab, with its own wrapper field
        /// pfnSleepCaptureIdleCallback. Its outputs follow the PTCapture rules: copied only into
        /// supplied instances, always freed.
        /// </summary>
        public static PtStatus PTSleepThenCapture(IntPtr hConnection, PT_IDLE_CALLBACK pfnCallback, uint nEventId, PtPurpose byPurpose, int lTimeout,
            ref PtWakeUpCause pdwWakeupCause, ref PtGuiMsg pdwCaptureGuiMessage, PtBir ppCapturedTemplate, PtBir ppAuditData, PtData pSignData,
            PtData ppSignature)
        {
            if (nEventId == 0)
            {
                nEventId = 0x2B10;
            }

            IntPtr capturedTemplate = IntPtr.Zero;
            IntPtr auditData = IntPtr.Zero;
            IntPtr signData = IntPtr.Zero;
            IntPtr signature = IntPtr.Zero;
            if (pSignData != null)
                signData = pSignData.Blit();

            
            PtStatus status;
            if (pfnCallback == null)
            {
                pfnSleepCaptureIdleCallback = null;
                status = PTSleepThenCaptureDLL(hConnection, IntPtr.Zero, 0, byPurpose, lTimeout, ref pdwWakeupCause, ref pdwCaptureGuiMessage,
                    ref capturedTemplate, ref auditData, signData, ref signature);
            }
            else
            {
                pfnSleepCaptureIdleCallback = new IdleCallbackWrapper(pfnCallback, nEventId);
                status = PTSleepThenCaptureDLL(hConnection, pfnSleepCaptureIdleCallback.Hwnd, nEventId, byPurpose, lTimeout, ref pdwWakeupCause,
                    ref pdwCaptureGuiMessage, ref capturedTemplate, ref auditData, signData, ref signature);
            }
            
            if (capturedTemplate != IntPtr.Zero)
            {
                if (ppCapturedTemplate != null)
                    ppCapturedTemplate.UnBlit(capturedTemplate);
                PTFree(capturedTemplate);
            }
            if (auditData != IntPtr.Zero)
            {
                if (ppAuditData != null)
                    ppAuditData.UnBlit(auditData);
                PTFree(auditData);
            }
            if (signature != IntPtr.Zero)
            {
                if (ppSignature != null)
                    ppSignature.UnBlit(signature);
                PTFree(signature);
            }

            LocalFree(signData);
            return status;
        }
        /// <summary>
        /// The info object is created when null and filled only from a non-zero pointer. Otherwise
        /// it is left as it was.
        /// </summary>
        public static PtStatus PTInfo(IntPtr hConnection, ref PtInfo ppInfo)
        {
            IntPtr info = IntPtr.Zero;
            PtStatus st = PTInfoDLL(hConnection, ref info);
            if (info != IntPtr.Zero)
            {
                if (ppInfo == null)
                    ppInfo = new PtInfo();
                ppInfo.UnBlit(info);
                PTFree(info);
            }
            return st;
        }
        /// <summary>
        /// Same handling as PTInfo, for the extended info block.
        /// </summary>
        public static PtStatus PTExtendedInfo(IntPtr hConnection, ref PtExtendedInfo ppExtInfo)
        {
            IntPtr info = IntPtr.Zero;
            PtStatus st = PTExtendedInfoDLL(hConnection, ref info);
            if (info != IntPtr.Zero)
            {
                if (ppExtInfo == null)
                    ppExtInfo = new PtExtendedInfo();
                ppExtInfo.UnBlit(info);
                PTFree(info);
            }
            return st;
        }
        /// <summary>
        /// Sends optional input data and receives output data. The input block is freed only after
        /// the output has been copied and released.
        /// </summary>
        public static PtStatus PTDiagnostics(IntPtr hConnection, PtData pInData, ref PtData ppOutData)
        {
            IntPtr indata = IntPtr.Zero;
            if (pInData != null)
                indata = pInData.Blit();
            IntPtr outdata = IntPtr.Zero;
            PtStatus st = PTDiagnosticsDLL(hConnection, indata, ref outdata);
            if (outdata != IntPtr.Zero)
            {
                if (ppOutData == null)
                    ppOutData = new PtData();
                ppOutData.UnBlit(outdata);
                PTFree(outdata);
            }
            LocalFree(indata);
            return st;
        }
        /// <summary>
        /// pSessionCfg must be non-null, because both Marshal.SizeOf and Blit dereference it. The
        /// length sent is the marshalled size of the object actually blitted, cast to ushort,
        /// whatever wCfgVersion says.
        /// </summary>
        public static PtStatus PTSetSessionCfgEx(IntPtr hConnection, ushort wCfgVersion, PtSessionCfg pSessionCfg)
        {
            ushort cfglength = (ushort)Marshal.SizeOf(pSessionCfg);
            IntPtr sessionCfg = pSessionCfg.Blit();
            PtStatus st = PTSetSessionCfgExDLL(hConnection, wCfgVersion, cfglength, sessionCfg);
            LocalFree(sessionCfg);
            return st;
        }
        /// <summary>
        /// The caller's object is replaced, not filled. The version picks which class is created,
        /// so version 2 yields a new PtSessionCfgV2. A zero pointer sets ppSessionCfg to null.
        /// </summary>
        public static PtStatus PTGetSessionCfgEx(IntPtr hConnection, ushort wCfgVersion, ref PtSessionCfg ppSessionCfg)
        {
            IntPtr sessionCfg = IntPtr.Zero;
            ushort cfglength = 0;
            PtStatus st = PTGetSessionCfgExDLL(hConnection, wCfgVersion, ref cfglength, ref sessionCfg);
            if (sessionCfg != IntPtr.Zero)
            {
                // Only versions 1 to 4 have a managed type. Any other version frees the returned
                // data and throws ArgumentOutOfRangeException.
                switch (wCfgVersion)
                {
                    case 1:
                        ppSessionCfg = new PtSessionCfgV1();
                        break;
                    case 2:
                        ppSessionCfg = new PtSessionCfgV2();
                        break;
                    case 3:
                        ppSessionCfg = new PtSessionCfgV3();
                        break;
                    case 4:
                        ppSessionCfg = new PtSessionCfgV4();
                        break;
                    default:
                        PTFree(sessionCfg);
                        throw new ArgumentOutOfRangeException("wCfgVersion");
                }
                // UnBlit runs on the new instance before the native block is freed.
                ppSessionCfg.UnBlit(sessionCfg);
                PTFree(sessionCfg);
            }
            else
            {
                ppSessionCfg = null;
            }
            return st;
        }
        /// <summary>
        /// Input-only wrapper. A null pAppData sends IntPtr.Zero.
        /// </summary>
        public static PtStatus PTSetAppData(IntPtr hConnection, PtArea dwArea, PtData pAppData)
        {
            IntPtr appData = IntPtr.Zero;
            if (pAppData != null)
                appData = pAppData.Blit();
            PtStatus st = PTSetAppDataDLL(hConnection, dwArea, appData);
            LocalFree(appData);
            return st;
        }
        /// <summary>
        /// Same handling as PTInfo: the object is created when null and filled only from a non-zero
        /// pointer.
        /// </summary>
        public static PtStatus PTGetAppData(IntPtr hConnection, PtArea dwArea, ref PtData ppAppData)
        {
            IntPtr hLocalAppData = IntPtr.Zero;
            PtStatus st = PTGetAppDataDLL(hConnection, dwArea, ref hLocalAppData);
            if (hLocalAppData != IntPtr.Zero)
            {
                if (ppAppData == null)
                    ppAppData = new PtData();
                ppAppData.UnBlit(hLocalAppData);
                PTFree(hLocalAppData);
            }
            return st;
        }

        /// <summary>
        /// pKey must be non-null, because it is blitted without a check. A null key throws
        /// NullReferenceException before the native call.
        /// </summary>
        public static PtStatus PTAuthentify(IntPtr hConnection, uint dwAuthentifyId, PtData pKey)
        {
            IntPtr key = pKey.Blit();
            PtStatus st = PTAuthentifyDLL(hConnection, dwAuthentifyId, key);
            LocalFree(key);
            return st;
        }
        public static PtStatus PTAuthentifyEx(IntPtr hConnection, PtAccount dwAccountId, PtData pKey)
        {
            IntPtr key = pKey.Blit();
            PtStatus st = PTAuthentifyExDLL(hConnection, dwAccountId, key);
            LocalFree(key);
            return st;
        }
        /// <summary>
        /// Unlike PTAuthentify, a null key here is sent to the native call as IntPtr.Zero.
        /// </summary>
        public static PtStatus PTSetAuthKey(IntPtr hConnection, PtAccount dwAccountId, PtData pKey)
        {
            IntPtr key = IntPtr.Zero;
            if (pKey != null)
                key = pKey.Blit();
            PtStatus st = PTSetAuthKeyDLL(hConnection, dwAccountId, key);
            LocalFree(key);
            return st;
        }
        public static PtStatus PTSetAccessRights(IntPtr hConnection, PtAccount dwAccountId, PtData pAccessRights)
        {
            IntPtr accessRights = IntPtr.Zero;
            if (pAccessRights != null)
                accessRights = pAccessRights.Blit();
            PtStatus st = PTSetAccessRightsDLL(hConnection, dwAccountId, accessRights);
            LocalFree(accessRights);
            return st;
        }
        /// <summary>
        /// Unblits and frees without checking the status or the pointer, the same way as
        /// PTGetFingerData.
        /// </summary>
        public static PtStatus PTGetAccessRights(IntPtr hConnection, PtAccount dwAccountId, ref PtData ppAccessRights)
        {
            IntPtr accessRights = IntPtr.Zero;
            PtStatus st = PTGetAccessRightsDLL(hConnection, dwAccountId, ref accessRights);
            if (ppAccessRights == null)
                ppAccessRights = new PtData();
            ppAccessRights.UnBlit(accessRights);
            PTFree(accessRights);
            return st;
        }

        /// <summary>
        /// Input-only wrapper. A null key is sent as IntPtr.Zero.
        /// </summary>
        public static PtStatus PTOtpSetSecretKey(IntPtr hConnection, PtData pSecretKey)
        {
            IntPtr key = IntPtr.Zero;
            if (pSecretKey != null)
                key = pSecretKey.Blit();
            PtStatus st = PTOtpSetSecretKeyDLL(hConnection, key);
            LocalFree(key);
            return st;
        }
        public static PtStatus PTOtpSetUserKey(IntPtr hConnection, PtData pUserKey)
        {
            IntPtr key = IntPtr.Zero;
            if (pUserKey != null)
                key = pUserKey.Blit();
            PtStatus st = PTOtpSetUserKeyDLL(hConnection, key);
            LocalFree(key);
            return st;
        }
        /// <summary>
        /// The text goes out through StringToPtr, so it must be non-null. The password is created
        /// when null and filled only from a non-zero pointer, and the text block is freed last.
        /// </summary>
        public static PtStatus PTOtpGenerate(IntPtr hConnection, string pszText, ref PtData ppPassword)
        {
            IntPtr password = IntPtr.Zero;
            IntPtr str = StringToPtr(pszText);
            PtStatus st = PTOtpGenerateDLL(hConnection, str, ref password);
            if (password != IntPtr.Zero)
            {
                if (ppPassword == null)
                    ppPassword = new PtData();
                ppPassword.UnBlit(password);
                PTFree(password);
            }
            LocalFree(str);
            return st;
        }

        /// <summary>
        /// Builds a zero-terminated code page 1252 copy of str in a zero-filled LocalAlloc block,
        /// which the caller must release with LocalFree. Code page 1252 writes at most one byte per
        /// char, so the str.Length + 1 byte block always ends in a zero byte. For example, "ABC"
        /// gives 3 data bytes in a 4-byte block. str must be non-null.
        /// </summary>
        internal static IntPtr StringToPtr(string str)
        {
            IntPtr ptr = LocalAlloc(LMEM_ZEROINIT, (uint)(str.Length + 1));
            Encoding enc = Encoding.GetEncoding(1252);
            byte[] arr = enc.GetBytes(str);
            Marshal.Copy(arr, 0, ptr, arr.Length);

            return ptr;
        }

        #endregion
    }
}
