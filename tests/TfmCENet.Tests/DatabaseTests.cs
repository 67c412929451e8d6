/*
 * Covers the finger database: storing templates in slots, the data and payload kept beside each
 * one, listing, loading with and without payload, and deletion. It also checks the refusals for
 * empty slots and oversized data.
 */
using System.Linq;
using TfmCENet;
using Xunit;

namespace TfmCENet.Tests
{
    public class DatabaseTests : SensorTest
    {
        [Fact]
        public void KeepsFingersWithTheirDataAndPayload()
        {
            PutFinger(3);
            PtBir template = Capture(PtPurpose.PT_PURPOSE_ENROLL);
            int slot = -1;
            // PTStoreFinger fills slot with the slot it chose. The second finger then goes into
            // the next one, and the list returns both in that order.
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTStoreFinger(h, Full(template), ref slot));
            int second = Enroll(null);
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTSetFingerData(h, second, Data(1, 2, 3)));

            PtFingerList list = null;
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTListAllFingers(h, ref list));
            Assert.Equal(new[] { slot, second }, list.List.Select(f => f.SlotNr));
            Assert.Null(list.List[0].FingerData);
            Assert.Equal(new byte[] { 1, 2, 3 }, list.List[1].FingerData);
            PtData data = null;
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTGetFingerData(h, second, ref data));
            Assert.Equal(new byte[] { 1, 2, 3 }, data.GetBytes());

            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTSetFingerPayload(h, slot, Data(1, 2, 3, 4)));
            // The update writes 9 at offset 2 of the payload 1, 2, 3, 4, giving 1, 2, 9, 4.
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTUpdateFingerPayload(h, slot, 2, Data(9)));
            PtBir loaded = null;
            // PT_FALSE loads the bare template, while PT_TRUE appends the payload to it.
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTLoadFinger(h, slot, PtBool.PT_FALSE, ref loaded));
            Assert.Equal(template.Data, loaded.Data);
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTLoadFinger(h, slot, PtBool.PT_TRUE, ref loaded));
            Assert.Equal(template.Data.Concat(new byte[] { 1, 2, 9, 4 }), loaded.Data);

            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTDeleteFinger(h, slot));
            Assert.Equal(PtStatus.PT_STATUS_SLOT_NOT_FOUND, TfmApi.PTLoadFinger(h, slot, PtBool.PT_FALSE, ref loaded));
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTDeleteAllFingers(h));
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTListAllFingers(h, ref list));
            Assert.Equal(0, list.NumFingers);
        }

        [Fact]
        public void RefusesEmptySlotsAndOversizedData()
        {
            PutFinger(3);
            int slot = Enroll(null);
            PtData data = null;
            Assert.Equal(PtStatus.PT_STATUS_SLOT_NOT_FOUND, TfmApi.PTGetFingerData(h, slot + 1, ref data));
            // Slot -1 and the slot after the last enrolled one both count as absent.
            Assert.Equal(PtStatus.PT_STATUS_SLOT_NOT_FOUND, TfmApi.PTDeleteFinger(h, -1));
            Assert.Equal(PtStatus.PT_STATUS_SLOT_NOT_FOUND, TfmApi.PTSetFingerPayload(h, slot + 1, Data(1)));
            // 96 bytes of finger data is the largest size accepted, and 97 gives DATA_TOO_LARGE.
            Assert.Equal(PtStatus.PT_STATUS_OK, TfmApi.PTSetFingerData(h, slot, Data(new byte[96])));
            Assert.Equal(PtStatus.PT_STATUS_DATA_TOO_LARGE, TfmApi.PTSetFingerData(h, slot, Data(new byte[97])));
            // The slot was enrolled without a payload, and the test expects an update at offset 0
            // to be refused.
            Assert.Equal(PtStatus.PT_STATUS_INVALID_PARAMETER, TfmApi.PTUpdateFingerPayload(h, slot, 0, Data(1)));
        }
    }
}
