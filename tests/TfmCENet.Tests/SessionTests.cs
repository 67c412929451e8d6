/*
 * Tests the TfmApi library's start-up, device listing, open/close and session calls by checking
 * the PtStatus each call returns. xUnit builds a new class instance per test, so the constructor
 * and Dispose bracket every test with PTInitialize and PTTerminate. A test that terminates the
 * library must initialize it again before it ends. Handles from PTOpen or PTOpenDevice feed the
 * matching close and session calls.
 */
using System;
using TfmCENet;
using Xunit;

// The stand-in sensor is one device with one state, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TfmCENet.Tests
{
    public class SessionTests : IDisposable
    {
        /// <summary>
        /// Runs before each test; if initialization fails, that test fails before its body runs.
        /// </summary>
        public SessionTests()
        {
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTInitialize());
        }

        public void Dispose()
        {
            // Runs after each test, even one that failed, so every test starts from a fresh
            // library.
            TfmApi.PTTerminate();
        }

        [Fact]
        public void StartsAndStopsTheLibrary()
        {
            PtGlobalInfo info = new PtGlobalInfo();
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTGlobalInfo(info));
            Assert.NotEqual(0u, info.ApiVersion);
            Assert.Equal(TfmApi.PT_GIFUNC_STANDARD, info.Functionality);
            // Calling PTInitialize again while the library is running must be refused rather than
            // report OK.
            Assert.Equal(PtStatus.PT_STATUS_API_ALREADY_INITIALIZED, TfmApi.PTInitialize());

            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTTerminate());
            // Once terminated, calls that need the library fail with API_NOT_INIT, even PTOpen
            // with a name that otherwise opens.
            Assert.Equal(PtStatus.PT_STATUS_API_NOT_INIT, TfmApi.PTGlobalInfo(info));
            IntPtr h = IntPtr.Zero;
            Assert.Equal(PtStatus.PT_STATUS_API_NOT_INIT, TfmApi.PTOpen("usb", ref h));
            // Restores the running state that Dispose expects to terminate.
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTInitialize());
        }

        [Fact]
        public void FindsAndOpensTheSensor()
        {
            PtDeviceList list = null;
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTEnumerateDevices("usb", ref list));
            Assert.Equal(1, list.NumDevices);
            Assert.Equal("Stand-in fingerprint sensor", list.List[0].DisplayInfo);
            Assert.Equal("usb", list.List[0].DsnSubString);
            Assert.Equal("stubs/native", list.List[0].OtherInfo);

            IntPtr h = IntPtr.Zero;
            // The DSN substring from enumeration is the name PTOpen accepts.
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTOpen(list.List[0].DsnSubString, ref h));
            Assert.NotEqual(IntPtr.Zero, h);
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTClose(h));

            // The two-step path opens the device, then a session on the same handle, and closes
            // them in reverse order.
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTOpenDevice("usb", ref h));
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTOpenSession(h, "usb"));
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTCloseSession(h));
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTCloseDevice(h));
        }

        [Fact]
        public void RefusesUnknownDevicesAndClosedHandles()
        {
            PtDeviceList list = null;
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTEnumerateDevices("sio", ref list));
            // An enumeration that matches nothing still returns OK, with a null List rather than
            // an empty one.
            Assert.Null(list.List);

            IntPtr h = IntPtr.Zero;
            Assert.Equal(PtStatus.PT_STATUS_DEVICE_NOT_FOUND, TfmApi.PTOpen("nosuch", ref h));
            // A handle value that no open call issued is rejected.
            Assert.Equal(PtStatus.PT_STATUS_INVALID_HANDLE, TfmApi.PTClose(new IntPtr(3)));

            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTOpenDevice("usb", ref h));
            Assert.Equal(PtStatus.PT_STATUS_INVALID_HANDLE, TfmApi.PTCloseSession(h));
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTCloseDevice(h));
            // After PTCloseDevice, the same handle can no longer start a session.
            Assert.Equal(PtStatus.PT_STATUS_INVALID_HANDLE, TfmApi.PTOpenSession(h, "usb"));
        }
    }
}
