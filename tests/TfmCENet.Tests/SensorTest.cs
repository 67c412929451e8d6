/*
 * Base class for the sensor tests. xUnit creates an instance per test, so the constructor and
 * Dispose bracket every test. The finger reaches the library only through the TFM_FINGER
 * environment variable, which names an image file; the helpers write that file and clear the
 * variable.
 */
using System;
using System.IO;
using TfmCENet;
using Xunit;

namespace TfmCENet.Tests
{
    /// <summary>
    /// Starts the library and opens the stand-in sensor, with an empty finger database and no
    /// finger on it. The finger is the file named by TFM_FINGER.
    /// </summary>
    public abstract class SensorTest : IDisposable
    {
        protected const int Width = 192;
        protected const int Height = 256;
        /// <summary>
        /// In milliseconds, as TimesOutWithoutAFinger measures a grab against it.
        /// </summary>
        protected const int ShortTimeout = 100;
        protected IntPtr h;

        protected SensorTest()
        {
            // Cleared before opening so the session starts with no finger even if an earlier test
            // left one set.
            RemoveFinger();
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTInitialize());
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTOpen("usb", ref h));
            // Emptying the database makes slot numbers start at 0 in each test.
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTDeleteAllFingers(h));
        }

        public void Dispose()
        {
            TfmApi.PTTerminate();
            RemoveFinger();
        }

        /// <summary>Puts a finger on the sensor: an image that differs for each seed.</summary>
        protected static byte[] PutFinger(int seed)
        {
            byte[] image = new byte[Width * Height];
            for (int i = 0; i < image.Length; i++)
                image[i] = (byte)(i % Width * seed + i / Width);
            return PutFinger(image, "tfm-finger-" + seed);
        }

        protected static byte[] PutFinger(byte[] image, string name)
        {
            // The file is named after the caller's tag, so each seed has its own file in the temp
            // folder.
            string path = Path.Combine(Path.GetTempPath(), name);
            File.WriteAllBytes(path, image);
            Environment.SetEnvironmentVariable("TFM_FINGER", path);
            return image;
        }

        protected static void RemoveFinger()
        {
            Environment.SetEnvironmentVariable("TFM_FINGER", null);
        }

        protected static PtData Data(params byte[] bytes)
        {
            PtData data = new PtData();
            data.SetBytes(bytes);
            return data;
        }

        protected static PtInputBir Full(PtBir bir)
        {
            return new PtInputBir { byForm = PtInputBirType.PT_FULLBIR_INPUT, pBIR = bir };
        }

        protected static PtInputBir Slot(int slot)
        {
            return new PtInputBir { byForm = PtInputBirType.PT_SLOT_INPUT, lSlotNr = slot };
        }

        protected PtBir Capture(PtPurpose purpose)
        {
            PtBir template = new PtBir();
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTCapture(h, purpose, template, ShortTimeout, null, null, null));
            return template;
        }

        /// <summary>
        /// Enrolls whatever finger is set, with an optional payload, and returns the slot the
        /// library assigned.
        /// </summary>
        protected int Enroll(PtData payload)
        {
            int slot = -1;
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTEnroll(h, PtPurpose.PT_PURPOSE_ENROLL, null, null, ref slot, payload, ShortTimeout, null, null, null));
            return slot;
        }
    }
}
