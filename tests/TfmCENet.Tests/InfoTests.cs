/*
 * Checks what the sensor reports and the settings a session keeps. This covers sensor and extended
 * info, details of the last image, finger detection, calibration and memory accounting,
 * diagnostics, and versioned session configuration. It also covers application data, LEDs, account
 * keys and rights, the secure channel and one-time passwords. Most checks set a value or place an
 * image, read the result back, then try one out-of-range argument and expect it to be refused.
 */
using System;
using System.Linq;
using TfmCENet;
using Xunit;

namespace TfmCENet.Tests
{
    public class InfoTests : SensorTest
    {
        [Fact]
        public void ReadsTheSensor()
        {
            PtInfo info = null;
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTInfo(h, ref info));
            Assert.Equal(Width, info.ImageWidth);
            Assert.Equal(Height, info.ImageHeight);
            // The largest grab window is the whole image, 192 * 256 = 49152 pixels.
            Assert.Equal((uint)(Width * Height), info.MaxGrabWindow);
            Assert.True((info.FwFunctionality & (uint)PtFirmwareFunc.PT_FWFUNC_USB) != 0);

            PtExtendedInfo ext = null;
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTExtendedInfo(h, ref ext));
            Assert.Equal(88u, ext.Version);
            Assert.NotEmpty(ext.SystemName);
            // xUnit's StartsWith takes the expected prefix first, so this checks that the machine
            // name begins with SystemName.
            Assert.StartsWith(ext.SystemName, Environment.MachineName);
        }

        [Fact]
        public void DescribesTheLastImage()
        {
            // A mid-gray image with a band in rows 10 to 19 whose values cycle through i % 7 * 30,
            // from 0 to 180.
            byte[] image = Enumerable.Repeat((byte)128, Width * Height).ToArray();
            for (int i = 10 * Width; i < 20 * Width; i++)
                image[i] = (byte)(i % 7 * 30);
            PutFinger(image, "tfm-finger-band");
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTDetectFingerEx(h, ShortTimeout, (uint)PtDetect.PT_DETECT_ACCEPTABLE));

            PtSwipeInfo swipe = null;
            PtData skew = null, speed = null;
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTGetSwipeInfo(h, ref swipe, ref skew, ref speed));
            // The swipe info locates the band: an ROI starting at row 10 and 10 rows long, over a
            // real height of all 256 rows. The expected score 180 is also the band's largest
            // value.
            Assert.Equal(new[] { Height, 10, 10, 180 }, new[] { (int)swipe.RealHeight, swipe.ROIPos, swipe.ROILength, swipe.QualityScore });
            // Skew has one byte per row. Speed is 0 in the flat rows above the band and non-zero
            // at row 10, where the band starts.
            Assert.Equal(Height, skew.GetBytes().Length);
            Assert.Equal(new byte[] { 0, 0, 0 }, speed.GetBytes().Take(3));
            Assert.NotEqual(0, speed.GetBytes()[10]);

            PtAntispoofingInfo spoof = null;
            uint quality = 0;
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTGetAntispoofingInfo(h, ref spoof));
            Assert.Equal(1u, spoof.RealFinger);
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTScanQuality(h, ref quality));
            // Scan quality is the score scaled to a percentage with integer division: 180 * 100 /
            // 255 = 70.
            Assert.Equal(180u * 100 / 255, quality);

            // An image with no variation should be reported as not a real finger, against 1 for
            // the banded image.
            PutFinger(Enumerable.Repeat((byte)128, Width * Height).ToArray(), "tfm-finger-flat");
            TfmApi.PTDetectFingerEx(h, ShortTimeout, 0);
            TfmApi.PTGetAntispoofingInfo(h, ref spoof);
            Assert.Equal(0u, spoof.RealFinger);
        }

        [Fact]
        public void DetectsAFingerWithinTheTimeout()
        {
            // Finger detection reports PT_STATUS_TIMEOUT, not the BIOMETRIC_TIMEOUT a grab
            // returns.
            Assert.Equal(PtStatus.PT_STATUS_TIMEOUT, TfmApi.PTDetectFingerEx(h, ShortTimeout, 0));
            PutFinger(3);
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTDetectFingerEx(h, ShortTimeout, 0));
        }

        [Fact]
        public void CalibratesAndCountsFreeMemory()
        {
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTCalibrate(h, PtCalibType.PT_CALIB_TYPE_TURBOMODE_NOAS_CALIBRATION));
            Assert.Equal(PtStatus.PT_STATUS_INVALID_PARAMETER, TfmApi.PTCalibrate(h, (PtCalibType)6));

            uint before = 0, after = 0, all = 0, internalMemory = 0;
            // before is read ahead of enrolling, so the drop in external memory equals the
            // template length plus the 3 payload bytes. Capturing the same finger again gives a
            // template of that length.
            TfmApi.PTGetAvailableMemory(h, PtMemType.PT_MEMTYPE_EXTERNAL, ref before);
            PutFinger(3);
            Enroll(Data(1, 2, 3));
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTGetAvailableMemory(h, PtMemType.PT_MEMTYPE_EXTERNAL, ref after));
            Assert.Equal(before - after, Capture(PtPurpose.PT_PURPOSE_ENROLL).Header.Length + 3);
            TfmApi.PTGetAvailableMemory(h, PtMemType.PT_MEMTYPE_INTERNAL, ref internalMemory);
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTGetAvailableMemory(h, PtMemType.PT_MEMTYPE_ALL, ref all));
            // ALL is the sum of INTERNAL and EXTERNAL, and type value 2 is refused.
            Assert.Equal(internalMemory + after, all);
            Assert.Equal(PtStatus.PT_STATUS_INVALID_PARAMETER, TfmApi.PTGetAvailableMemory(h, (PtMemType)2, ref all));
        }

        [Fact]
        public void RunsDiagnostics()
        {
            PtData result = null;
            // The first request's reply is its fifth byte followed by three zero bytes. The
            // image-quality operation returns 36 zero bytes here, and operation code 5 is refused.
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTDiagnostics(h, Data(1, 0, 0, 0, 0x21, 1, 0, 0), ref result));
            Assert.Equal(new byte[] { 0x21, 0, 0, 0 }, result.GetBytes());
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTDiagnostics(h, Data((byte)PtDiagOperation.PT_DIAG_IMAGE_QUALITY, 0, 0, 0), ref result));
            Assert.Equal(new byte[36], result.GetBytes());
            Assert.Equal(PtStatus.PT_STATUS_INVALID_PARAMETER, TfmApi.PTDiagnostics(h, Data(5, 0, 0, 0), ref result));
        }

        [Fact]
        public void KeepsTheSessionConfiguration()
        {
            PtSessionCfg[] set =
            {
                new PtSessionCfgV1 { SecuritySetting = PtMatch.PT_MATCH_LOWER_SECURITY, CallbackLevel = PtCallbacks.CALLBACKS_FULL },
                new PtSessionCfgV2 { SecuritySetting = PtMatch.PT_MATCH_MAX_SECURITY, NavClickAllowedMovement = 7 },
                new PtSessionCfgV3 { AntispoofingLevel = PtAntispoofing.PT_ANTISPOOFING_MAX_SECURITY, EnableScanQualityQuery = 1 },
                new PtSessionCfgV4 { RecSwipeTimeout = 5000, Retuning = PtRetuning.PT_RETUNING_ENABLED },
            };
            // Each version is set with the configuration class of the same number. Pairing version
            // 2 with a V1 object is refused at the end.
            for (ushort version = 1; version <= 4; version++)
                Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTSetSessionCfgEx(h, version, set[version - 1]));

            PtSessionCfg cfg = null;
            TfmApi.PTGetSessionCfgEx(h, 1, ref cfg);
            Assert.Equal(PtCallbacks.CALLBACKS_FULL, ((PtSessionCfgV1)cfg).CallbackLevel);
            TfmApi.PTGetSessionCfgEx(h, 2, ref cfg);
            Assert.Equal(7u, ((PtSessionCfgV2)cfg).NavClickAllowedMovement);
            TfmApi.PTGetSessionCfgEx(h, 3, ref cfg);
            Assert.Equal(1, ((PtSessionCfgV3)cfg).EnableScanQualityQuery);
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTGetSessionCfgEx(h, 4, ref cfg));
            Assert.Equal(PtRetuning.PT_RETUNING_ENABLED, ((PtSessionCfgV4)cfg).Retuning);
            Assert.Equal(5000, ((PtSessionCfgV4)cfg).RecSwipeTimeout);

            Assert.Equal(PtStatus.PT_STATUS_INVALID_PARAMETER, TfmApi.PTSetSessionCfgEx(h, 2, new PtSessionCfgV1()));
        }

        [Fact]
        public void KeepsApplicationDataAndLeds()
        {
            // Each area stores its own enum value followed by 9, so the 2, 9 read from OEM is the
            // OEM area's own write.
            foreach (PtArea area in Enum.GetValues(typeof(PtArea)))
                Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTSetAppData(h, area, Data((byte)area, 9)));
            PtData data = null;
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTGetAppData(h, PtArea.PT_AREA_OEM, ref data));
            Assert.Equal(new byte[] { 2, 9 }, data.GetBytes());
            Assert.Equal(PtStatus.PT_STATUS_INVALID_PARAMETER, TfmApi.PTSetAppData(h, (PtArea)5, Data(1)));
            // Area 5 and area 0 are outside the accepted values.
            Assert.Equal(PtStatus.PT_STATUS_INVALID_PARAMETER, TfmApi.PTGetAppData(h, 0, ref data));

            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTSetLED(h, PtLedMode.PT_LED_MODE_BIO, 3, 4));
            PtLedMode mode = PtLedMode.PT_LED_MODE_MANUAL;
            uint led1 = 0, led2 = 0;
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTGetLED(h, ref mode, ref led1, ref led2));
            // PT_LED_MODE_BIO reads back as 1, and both LED values are kept.
            Assert.Equal(new[] { 1u, 3u, 4u }, new[] { (uint)mode, led1, led2 });
        }

        [Fact]
        public void ControlsAccess()
        {
            // Both authentication calls accept the key set for account 2. One wrong byte fails,
            // and so does the right key given for account 1.
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTSetAuthKey(h, PtAccount.PT_ACCOUNT_2, Data(1, 2, 3)));
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTAuthentify(h, (uint)PtAccount.PT_ACCOUNT_2, Data(1, 2, 3)));
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTAuthentifyEx(h, PtAccount.PT_ACCOUNT_2, Data(1, 2, 3)));
            Assert.Equal(PtStatus.PT_STATUS_AUTHENTIFICATION_FAILED, TfmApi.PTAuthentifyEx(h, PtAccount.PT_ACCOUNT_2, Data(1, 2, 4)));
            Assert.Equal(PtStatus.PT_STATUS_AUTHENTIFICATION_FAILED, TfmApi.PTAuthentify(h, (uint)PtAccount.PT_ACCOUNT_1, Data(1, 2, 3)));

            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTSetAccessRights(h, PtAccount.PT_ACCOUNT_1, Data((byte)PtAccess.PT_ACC_ENABLE_OTP_GENERATE)));
            PtData rights = null;
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTGetAccessRights(h, PtAccount.PT_ACCOUNT_1, ref rights));
            Assert.Equal(new[] { (byte)PtAccess.PT_ACC_ENABLE_OTP_GENERATE }, rights.GetBytes());

            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTSecureChannel(h, PtSecureChannel.PT_SECURECHANNEL_MECH_AES_CBC, 16, 0));
            // AES-CBC with 16 is accepted, while mechanism value 0x22 is reported as unsupported.
            Assert.Equal(PtStatus.PT_STATUS_CRYPTO_MECHANISM_NOT_SUPPORTED, TfmApi.PTSecureChannel(h, (PtSecureChannel)0x22, 16, 0));
        }

        [Fact]
        public void MakesOneTimePasswords()
        {
            TfmApi.PTOtpSetSecretKey(h, Data(1, 2));
            TfmApi.PTOtpSetUserKey(h, Data(3));
            // Consecutive passwords differ, and each is 8 decimal digits. Resetting the sequence
            // number to 5 reproduces the first password, and changing the user key changes it.
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTOtpSetSequenceNumber(h, 5));
            PtData first = null, second = null, again = null;
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTOtpGenerate(h, "login", ref first));
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTOtpGenerate(h, "login", ref second));
            Assert.Matches("^[0-9]{8}$", first.ToString());
            Assert.NotEqual(first.ToString(), second.ToString());
            TfmApi.PTOtpSetSequenceNumber(h, 5);
            TfmApi.PTOtpGenerate(h, "login", ref again);
            Assert.Equal(first.ToString(), again.ToString());
            TfmApi.PTOtpSetUserKey(h, Data(4));
            TfmApi.PTOtpSetSequenceNumber(h, 5);
            TfmApi.PTOtpGenerate(h, "login", ref again);
            Assert.NotEqual(first.ToString(), again.ToString());

            // From uint.MaxValue - 1 one more password can be made; the one after reports
            // overflow.
            TfmApi.PTOtpSetSequenceNumber(h, uint.MaxValue - 1);
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTOtpGenerate(h, "login", ref again));
            Assert.Equal(PtStatus.PT_STATUS_OTP_SEQUENCE_NUMBER_OVERFLOW, TfmApi.PTOtpGenerate(h, "login", ref again));
        }
    }
}
