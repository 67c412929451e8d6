/*
 * Exercises image grabbing, template capture, enrollment and the three verification calls, with
 * each finger placed as a seeded image. Grabs are checked byte for byte against the image written,
 * and templates are compared across purposes and fingers. The verify calls are checked both for
 * matches and for the status they return when a template or slot does not match or is absent.
 */
using System;
using System.Linq;
using TfmCENet;
using Xunit;

namespace TfmCENet.Tests
{
    public class BioTests : SensorTest
    {
        [Fact]
        public void GrabsTheImageAndItsWindow()
        {
            byte[] image = PutFinger(3);
            PtData grabbed = null, signature = new PtData();
            // The grabbed bytes must equal the written image exactly, and the PtData passed last
            // must come back holding 8 bytes.
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTGrab(h, PtGrabType.PT_GRAB_TYPE_381_381_8, ShortTimeout, PtBool.PT_TRUE, ref grabbed, Data(1, 2), signature));
            Assert.Equal(image, grabbed.GetBytes());
            Assert.Equal(8, signature.GetBytes().Length);

            PtData window = null;
            // The expected bytes give the window's shape: 2 rows starting at row 10, 5 rows apart,
            // and 3 columns starting at column 4, 2 apart, read row by row. That means rows 10 and
            // 15 at columns 4, 6 and 8.
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTGrabWindow(h, 0, ShortTimeout, PtBool.PT_TRUE, 2, 10, 5, 3, 4, 2, ref window, null, null));
            Assert.Equal(new[] { image[10 * Width + 4], image[10 * Width + 6], image[10 * Width + 8],
                                 image[15 * Width + 4], image[15 * Width + 6], image[15 * Width + 8] }, window.GetBytes());
        }

        [Fact]
        public void RefusesAWindowOutsideTheImage()
        {
            PutFinger(3);
            PtData window = null;
            // Each call asks for a window one step past an edge. 2 rows from Height - 1 reach row
            // Height, and 2 columns from Width - 1 reach column Width. Both are refused and the
            // output stays null.
            Assert.Equal(PtStatus.PT_STATUS_INVALID_PARAMETER, TfmApi.PTGrabWindow(h, 0, ShortTimeout, PtBool.PT_TRUE, 2, Height - 1, 1, 3, 0, 1, ref window, null, null));
            Assert.Equal(PtStatus.PT_STATUS_INVALID_PARAMETER, TfmApi.PTGrabWindow(h, 0, ShortTimeout, PtBool.PT_TRUE, 1, 0, 1, 2, Width - 1, 1, ref window, null, null));
            Assert.Null(window);
        }

        [Fact]
        public void TimesOutWithoutAFinger()
        {
            PtData grabbed = null;
            DateTime start = DateTime.Now;
            Assert.Equal(PtStatus.PT_STATUS_BIOMETRIC_TIMEOUT, TfmApi.PTGrab(h, PtGrabType.PT_GRAB_TYPE_381_381_8, ShortTimeout, PtBool.PT_TRUE, ref grabbed, null, null));
            // This leaves 20 ms of slack below ShortTimeout, so the grab must have waited at least
            // 80 ms before giving up.
            Assert.True(DateTime.Now - start >= TimeSpan.FromMilliseconds(ShortTimeout - 20));
            Assert.Null(grabbed);
        }

        [Fact]
        public void CapturesATemplateOfTheFinger()
        {
            byte[] image = PutFinger(3);
            PtBir template = new PtBir(), audit = new PtBir();
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTCapture(h, PtPurpose.PT_PURPOSE_VERIFY, template, ShortTimeout, audit, null, null));
            // The header records the purpose asked for, and the audit BIR holds the raw image. The
            // template data itself is the same for ENROLL and VERIFY.
            Assert.Equal((byte)PtPurpose.PT_PURPOSE_VERIFY, template.Header.Purpose);
            Assert.Equal(image, audit.Data);
            Assert.Equal(template.Data, Capture(PtPurpose.PT_PURPOSE_ENROLL).Data);

            PutFinger(5);
            // A finger from another seed must give different template data. Purpose value 7 is
            // rejected as INVALID_PURPOSE.
            Assert.NotEqual(template.Data, Capture(PtPurpose.PT_PURPOSE_VERIFY).Data);
            Assert.Equal(PtStatus.PT_STATUS_INVALID_PURPOSE, TfmApi.PTCapture(h, (PtPurpose)7, template, ShortTimeout, null, null, null));
        }

        [Fact]
        public void EnrollsAFingerIntoAFreeSlot()
        {
            PutFinger(3);
            PtBir enrolled = new PtBir();
            int slot = -1;
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTEnroll(h, PtPurpose.PT_PURPOSE_ENROLL, null, enrolled, ref slot, Data(9, 8), ShortTimeout, null, null, null));
            // Slot 0 follows from the base constructor emptying the database. The next enrollment
            // of the same finger takes slot 1.
            Assert.Equal(0, slot);
            Assert.Equal(Capture(PtPurpose.PT_PURPOSE_VERIFY).Data, enrolled.Data);
            Assert.Equal(1, Enroll(null));

            PtBir loaded = null;
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTLoadFinger(h, slot, PtBool.PT_TRUE, ref loaded));
            // Loading with PT_TRUE returns the template with the 9, 8 payload appended after it.
            Assert.Equal(enrolled.Data.Concat(new byte[] { 9, 8 }), loaded.Data);
        }

        [Fact]
        public void VerifiesTheFingerAgainstAStoredTemplate()
        {
            PutFinger(3);
            PtBir template = Capture(PtPurpose.PT_PURPOSE_ENROLL);
            int slot = Enroll(Data(7));
            PtBool result = PtBool.PT_FALSE;
            int far = 0, frr = 0;
            PtData payload = new PtData();
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTVerify(h, 0, 0, PtBool.PT_FALSE, Full(template), null, ref result, ref far, ref frr, null, ShortTimeout, PtBool.PT_FALSE, null, null, null));
            Assert.Equal(PtBool.PT_TRUE, result);
            // Matching against a slot also hands back that slot's stored payload, here the single
            // byte 7.
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTVerify(h, 0, 0, PtBool.PT_FALSE, Slot(slot), null, ref result, ref far, ref frr, payload, ShortTimeout, PtBool.PT_FALSE, null, null, null));
            Assert.Equal(new byte[] { 7 }, payload.GetBytes());

            PutFinger(5);
            // A different finger still returns PT_STATUS_OK, and the mismatch shows only in
            // result. Only a slot with nothing stored makes the call fail, with SLOT_NOT_FOUND.
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTVerify(h, 0, 0, PtBool.PT_FALSE, Slot(slot), null, ref result, ref far, ref frr, null, ShortTimeout, PtBool.PT_FALSE, null, null, null));
            Assert.Equal(PtBool.PT_FALSE, result);
            Assert.Equal(PtStatus.PT_STATUS_SLOT_NOT_FOUND, TfmApi.PTVerify(h, 0, 0, PtBool.PT_FALSE, Slot(slot + 1), null, ref result, ref far, ref frr, null, ShortTimeout, PtBool.PT_FALSE, null, null, null));
        }

        [Fact]
        public void VerifiesAgainstSeveralTemplatesAndTheDatabase()
        {
            // Seed 5 is enrolled in slot 0 and seed 3 in slot 1 with payload 4, so a non-matching
            // finger sits ahead of the matching one.
            PutFinger(5);
            PtBir other = Capture(PtPurpose.PT_PURPOSE_ENROLL);
            Enroll(null);
            PutFinger(3);
            PtBir template = Capture(PtPurpose.PT_PURPOSE_ENROLL);
            int slot = Enroll(Data(4));

            short index = 0;
            int far = 0, frr = 0, found = 0;
            PtData payload = null;
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTVerifyEx(h, 0, 0, PtBool.PT_FALSE, new[] { Full(other), Slot(slot) }, 2, null, ref index, ref far, ref frr, ref payload, ShortTimeout, PtBool.PT_FALSE, null, null, null));
            // index is the position in the passed array, not the slot number, and payload comes
            // from the slot that matched. With no matching entry the call still succeeds and index
            // is -1.
            Assert.Equal(1, index);
            Assert.Equal(new byte[] { 4 }, payload.GetBytes());
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTVerifyEx(h, 0, 0, PtBool.PT_FALSE, new[] { Full(other) }, 1, null, ref index, ref far, ref frr, ref payload, ShortTimeout, PtBool.PT_FALSE, null, null, null));
            Assert.Equal(-1, index);

            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTVerifyAll(h, 0, 0, PtBool.PT_FALSE, null, ref found, ref far, ref frr, null, ShortTimeout, PtBool.PT_FALSE, null, null, null));
            // PTVerifyAll reports the matching slot number, 1 here. Seed 9 is in no slot, which
            // gives -1.
            Assert.Equal(slot, found);
            PutFinger(9);
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTVerifyAll(h, 0, 0, PtBool.PT_FALSE, null, ref found, ref far, ref frr, null, ShortTimeout, PtBool.PT_FALSE, null, null, null));
            Assert.Equal(-1, found);
        }

        [Fact]
        public void MatchesTwoTemplatesWithoutTheSensor()
        {
            PutFinger(3);
            PtBir captured = Capture(PtPurpose.PT_PURPOSE_VERIFY);
            int slot = Enroll(null);
            PutFinger(5);
            PtBir other = Capture(PtPurpose.PT_PURPOSE_VERIFY);
            // The finger is removed before matching, so PTVerifyMatch compares the two given
            // templates without a finger on the sensor.
            RemoveFinger();

            PtBool result = PtBool.PT_FALSE;
            int far = 0, frr = 0;
            PtData payload = null;
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTVerifyMatch(h, 0, 0, PtBool.PT_FALSE, Full(captured), Slot(slot), null, ref result, ref far, ref frr, ref payload));
            Assert.Equal(PtBool.PT_TRUE, result);
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTVerifyMatch(h, 0, 0, PtBool.PT_FALSE, Full(other), Slot(slot), null, ref result, ref far, ref frr, ref payload));
            Assert.Equal(PtBool.PT_FALSE, result);
        }
    }
}
