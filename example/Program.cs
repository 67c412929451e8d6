using System;
using TfmCENet;

namespace Example
{
    /// <summary>
    /// Enrolls the finger on the sensor, then verifies the finger on the sensor against it. The
    /// file named as the argument, when there is one, is the finger put on the sensor to verify.
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            IntPtr h = IntPtr.Zero;
            int slot = -1;
            PtBool matched = PtBool.PT_FALSE;
            int far = 0, frr = 0;

            PtStatus st = TfmApi.PTInitialize();
            if (st == PtStatus.PT_STATUS_OK)
                st = TfmApi.PTOpen("usb", ref h);
            if (st == PtStatus.PT_STATUS_OK)
                st = TfmApi.PTEnroll(h, PtPurpose.PT_PURPOSE_ENROLL, null, null, ref slot, null, TfmApi.PT_BIO_DEFAULT_TIMEOUT, null, null, null);
            if (st == PtStatus.PT_STATUS_OK)
            {
                Console.WriteLine("enrolled in slot " + slot);
                if (args.Length > 0)
                    Environment.SetEnvironmentVariable("TFM_FINGER", args[0]);
                PtInputBir stored = new PtInputBir { byForm = PtInputBirType.PT_SLOT_INPUT, lSlotNr = slot };
                st = TfmApi.PTVerify(h, 0, 0, PtBool.PT_FALSE, stored, null, ref matched, ref far, ref frr, null,
                    TfmApi.PT_BIO_DEFAULT_TIMEOUT, PtBool.PT_FALSE, null, null, null);
            }
            if (st == PtStatus.PT_STATUS_OK)
                Console.WriteLine(matched == PtBool.PT_TRUE ? "verified: the finger matches" : "verified: the finger does not match");
            else
                Console.WriteLine("failed: " + st);
            TfmApi.PTClose(h);
            TfmApi.PTTerminate();
            return st == PtStatus.PT_STATUS_OK ? 0 : 1;
        }
    }
}
