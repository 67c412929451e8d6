/*
 * Checks the callbacks a session drives: GUI messages during a grab or capture, the waiting
 * callback, navigation and click-calibration events, and the idle callback of the sleep calls.
 * Each callback records what it sees and decides, through its response argument or return value,
 * whether the operation goes on. The tests check both the recorded sequence and the status that
 * ends the operation.
 */
using System.Collections.Generic;
using TfmCENet;
using Xunit;

namespace TfmCENet.Tests
{
    public class CallbackTests : SensorTest
    {
        /// <summary>
        /// xUnit builds a fresh instance for each test, so this list starts empty every time.
        /// </summary>
        private readonly List<PtGuiMsg> messages = new List<PtGuiMsg>();

        private PtStatus Grab(int timeout)
        {
            PtData grabbed = null;
            return TfmApi.PTGrab(h, PtGrabType.PT_GRAB_TYPE_381_381_8, timeout, PtBool.PT_TRUE, ref grabbed, null, null);
        }

        [Fact]
        public void FollowsAnOperationThroughGuiMessages()
        {
            PtData sample = null;
            byte[] image = null;
            // No finger is down when the grab starts. The callback places one when asked with
            // PUT_FINGER, which is what lets the grab succeed. It keeps the data sent with
            // GOOD_IMAGE and answers PT_CONTINUE each time.
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTSetGUICallbacks(h, (uint state, ref byte response, PtGuiMsg message, byte progress, PtData data) =>
            {
                messages.Add(message);
                if (message == PtGuiMsg.PT_GUIMSG_PUT_FINGER)
                    image = PutFinger(3);
                if (message == PtGuiMsg.PT_GUIMSG_GOOD_IMAGE)
                    sample = data;
                response = (byte)TfmApi.PT_CONTINUE;
            }, TfmApi.WM_USER + 1));

            Assert.Equal(PtStatus.PT_STATUS_OK, Grab(TfmApi.PT_BIO_DEFAULT_TIMEOUT));
            Assert.Equal(new[] { PtGuiMsg.PT_GUIMSG_PUT_FINGER, PtGuiMsg.PT_GUIMSG_GOOD_IMAGE, PtGuiMsg.PT_GUIMSG_REMOVE_FINGER }, messages.ToArray());
            Assert.Equal(image, sample.GetBytes());

            // Passing null removes the callback. TFM_FINGER still names the finger set inside the
            // callback, so the short grab succeeds and no further messages are recorded.
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTSetGUICallbacks(h, null, 0));
            Assert.Equal(PtStatus.PT_STATUS_OK, Grab(ShortTimeout));
            Assert.Equal(3, messages.Count);
        }

        [Fact]
        public void CallbacksCancelTheOperation()
        {
            PutFinger(3);
            // This callback never writes response, and the test expects the capture to end as
            // canceled right after GOOD_IMAGE. The finger is already down, so no PUT_FINGER comes
            // first.
            TfmApi.PTSetGUICallbacks(h, (uint state, ref byte response, PtGuiMsg message, byte progress, PtData data) => messages.Add(message), 0);
            Assert.Equal(PtStatus.PT_STATUS_BIO_OPERATION_CANCELED, Capture());
            Assert.Equal(new[] { PtGuiMsg.PT_GUIMSG_GOOD_IMAGE }, messages.ToArray());
            TfmApi.PTSetGUICallbacks(h, null, 0);

            RemoveFinger();
            int waits = 0;
            // With no finger the grab keeps waiting and calls back. Calls 1 and 2 return
            // PT_CONTINUE and call 3 returns PT_CANCEL, so waits ends at 3. Once the callback is
            // removed, a grab only times out and waits stays at 3.
            TfmApi.PTSetWTXCallback(h, () => ++waits < 3 ? TfmApi.PT_CONTINUE : TfmApi.PT_CANCEL, 0);
            Assert.Equal(PtStatus.PT_STATUS_BIO_OPERATION_CANCELED, Grab(TfmApi.PT_BIO_DEFAULT_TIMEOUT));
            Assert.Equal(3, waits);
            TfmApi.PTSetWTXCallback(h, null, 0);
            Assert.Equal(PtStatus.PT_STATUS_BIOMETRIC_TIMEOUT, Grab(ShortTimeout));
            Assert.Equal(3, waits);
        }

        /// <summary>
        /// Unlike the base Capture, this returns the status unchecked so a test can expect a
        /// failure.
        /// </summary>
        private PtStatus Capture()
        {
            return TfmApi.PTCapture(h, PtPurpose.PT_PURPOSE_VERIFY, null, ShortTimeout, null, null, null);
        }

        [Fact]
        public void NavigatesWithTheFinger()
        {
            // Every pixel is 0 except one of value 200 at row 40, column 150. Each event should
            // give its offset from the image centre, dx = 150 - 96 = 54 and dy = 40 - 128 = -88,
            // with the FINGER bit set.
            byte[] image = new byte[Width * Height];
            image[40 * Width + 150] = 200;
            PutFinger(image, "tfm-finger-point");
            List<PtNavigationData> events = new List<PtNavigationData>();
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTNavigate(h, 1, (PtNavigationData data, ref byte response) =>
            {
                events.Add(data);
                // The callback cancels on the third event, so exactly three are recorded.
                response = (byte)(events.Count < 3 ? TfmApi.PT_CONTINUE : TfmApi.PT_CANCEL);
            }, 0));
            Assert.Equal(3, events.Count);
            Assert.All(events, e => Assert.Equal(new[] { 150 - Width / 2, 40 - Height / 2, (int)PtNavigationBits.PT_NAVIGBITS_FINGER }, new[] { e.dx, e.dy, (int)e.signalBits }));

            events.Clear();
            // Removing the finger at the first event makes the next event report signalBits 0.
            // Navigation stops there, with two events in all.
            TfmApi.PTNavigate(h, 1, (PtNavigationData data, ref byte response) =>
            {
                events.Add(data);
                RemoveFinger();
                response = (byte)TfmApi.PT_CONTINUE;
            }, 0);
            Assert.Equal(new[] { (ushort)PtNavigationBits.PT_NAVIGBITS_FINGER, (ushort)0 }, events.ConvertAll(e => e.signalBits));
        }

        [Fact]
        public void CalibratesTheClick()
        {
            PutFinger(3);
            List<ushort> bits = new List<ushort>();
            PT_NAVIGATION_CALLBACK callback = (PtNavigationData data, ref byte response) =>
            {
                bits.Add(data.signalBits);
                response = (byte)TfmApi.PT_CONTINUE;
            };
            // The tap phase should call back five times, and only the fifth carries CALIB_OVER
            // alongside FINGER. Phase value 7 is refused.
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTClickCalibrate(h, PtClickCalib.PT_CLICKCALIB_TAP_PHASE, 1, callback, 0));
            Assert.Equal(5, bits.Count);
            Assert.Equal((ushort)(PtNavigationBits.PT_NAVIGBITS_FINGER | PtNavigationBits.PT_NAVIGBITS_CALIB_OVER), bits[4]);
            Assert.Equal((ushort)PtNavigationBits.PT_NAVIGBITS_FINGER, bits[3]);
            Assert.Equal(PtStatus.PT_STATUS_INVALID_PARAMETER, TfmApi.PTClickCalibrate(h, (PtClickCalib)7, 1, callback, 0));
        }

        [Fact]
        public void SleepsUntilTheHostOrAFingerWakesIt()
        {
            int idle = 0;
            PtWakeUpCause cause = PtWakeUpCause.PT_WAKEUP_CAUSE_FINGER;
            // The idle callback continues twice and stops on its third call, which is reported as
            // a wake-up by the host.
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTSleep(h, PtSleepMode.PT_SLEEP_MODE_STANDBY, (ref byte response) =>
            {
                response = (byte)(++idle < 3 ? TfmApi.PT_SLEEP_CONTINUE : TfmApi.PT_SLEEP_STOP);
            }, 0, ref cause));
            Assert.Equal(PtWakeUpCause.PT_WAKEUP_CAUSE_HOST, cause);
            Assert.Equal(3, idle);

            // Placing a finger from the idle callback wakes the deep sleep with cause FINGER.
            // Sleep mode 2 is refused.
            PT_IDLE_CALLBACK putFinger = (ref byte response) =>
            {
                PutFinger(3);
                response = (byte)TfmApi.PT_SLEEP_CONTINUE;
            };
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTSleep(h, PtSleepMode.PT_SLEEP_MODE_DEEPSLEEP, putFinger, 0, ref cause));
            Assert.Equal(PtWakeUpCause.PT_WAKEUP_CAUSE_FINGER, cause);
            Assert.Equal(PtStatus.PT_STATUS_INVALID_PARAMETER, TfmApi.PTSleep(h, (PtSleepMode)2, putFinger, 0, ref cause));
        }

        [Fact]
        public void SleepsThenGrabsOrCaptures()
        {
            byte[] image = null;
            PT_IDLE_CALLBACK putFinger = (ref byte response) =>
            {
                image = PutFinger(3);
                response = (byte)TfmApi.PT_SLEEP_CONTINUE;
            };
            // cause and message start at values other than the expected ones, so the asserts prove
            // the call wrote them.
            PtWakeUpCause cause = PtWakeUpCause.PT_WAKEUP_CAUSE_HOST;
            PtGuiMsg message = PtGuiMsg.PT_GUIMSG_NO_FINGER;
            PtData grabbed = null;
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTSleepThenGrab(h, putFinger, TfmApi.WM_USER + 2, PtGrabType.PT_GRAB_TYPE_381_381_8, ShortTimeout, PtBool.PT_FALSE,
                ref cause, ref message, ref grabbed, null, null));
            Assert.Equal(PtWakeUpCause.PT_WAKEUP_CAUSE_FINGER, cause);
            Assert.Equal(PtGuiMsg.PT_GUIMSG_GOOD_IMAGE, message);
            Assert.Equal(image, grabbed.GetBytes());

            // The finger is removed first, so the capture's sleep lasts until the idle callback
            // places it again. The purpose passed ends up in the template header.
            RemoveFinger();
            PtBir template = new PtBir();
            message = PtGuiMsg.PT_GUIMSG_NO_FINGER;
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTSleepThenCapture(h, putFinger, 0, PtPurpose.PT_PURPOSE_IDENTIFY, ShortTimeout,
                ref cause, ref message, template, null, null, null));
            Assert.Equal(PtGuiMsg.PT_GUIMSG_GOOD_IMAGE, message);
            Assert.Equal((byte)PtPurpose.PT_PURPOSE_IDENTIFY, template.Header.Purpose);
        }
    }
}
