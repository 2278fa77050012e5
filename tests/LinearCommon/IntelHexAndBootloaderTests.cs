/*
 * Checks Intel HEX parsing and the DC1427 bootloader's programming sequence. Hex files are written
 * to temporary paths and parsed with QuanelinIntelHexFile. The bootloader runs against
 * RecordingDc590, which logs written bytes as hex text, answers ReceiveString from a queue of
 * canned replies and returns zero-filled buffers for ReadBytes. Comparing the log with an expected
 * list checks both the bytes sent and the order of connect, send, read-back and disconnect.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Linear.Common;
using Linear.Common.Utilities;
using Xunit;

namespace PRINOMEX.Tests.LinearCommon
{
    public class IntelHexAndBootloaderTests
    {
        /// <summary>Recording DC590: logs what is sent and answers with the queued replies.</summary>
        class RecordingDc590 : IDC590Lib
        {
            public readonly List<string> Log = new List<string>();
            public readonly Queue<string> Replies = new Queue<string>();
            public int ReceiveTimeoutMs { get; set; }
            public bool Connect() { Log.Add("connect"); return true; }
            public void Disconnect() { Log.Add("disconnect"); }
            public void WriteBytes(List<byte> buf) { Log.Add(string.Join(" ", buf.Select(b => b.ToString("X2")))); }
            public string ReceiveString(int maxChars) { return Replies.Dequeue(); }
            public List<byte> ReadBytes(int count) { Log.Add("read " + count); return new List<byte>(new byte[count]); }
            public void Purge() { }
            public void SendString(string s) { }
            public void SetChipSelect(bool hi) { }
            public void SetGpio1(bool hi) { }
            public void SetBitBangBits(byte mask) { }
            public void ClearBitBangBits(byte mask) { }
            public ulong NumBytesInRxQueue() { return 0; }
            public void WriteEepromDC1427() { }
            public void FlushReceiveBuffer() { }
        }

        static string HexFile(string text)
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, text);
            return file;
        }

        /// <summary>
        /// The two data records have valid checksums: 02+01+00+00+01+02 = 0x06 gives 0xFA, and
        /// 03+00+00+00+11+22+33 = 0x69 gives 0x97. An EOF record follows, with a non-record line
        /// before it.
        /// </summary>
        const string Hex = ":020100000102FA\n:0300000011223397\nnot a record\n:00000001FF\n";

        [Fact]
        public void HexFileIsParsedIntoRecords()
        {
            var file = QuanelinIntelHexFile.FromFile(HexFile(Hex));
            // Only three records are kept, so the line without a leading colon is skipped rather
            // than rejected.
            Assert.Equal(3, file.HexRecords.Count);
            var data = file.DataRecords.ToList();
            Assert.Equal(new ushort[] { 0x0100, 0x0000 }, data.Select(r => r.Address));
            Assert.Equal(new byte[] { 0x11, 0x22, 0x33 }, data[1].RecordBytes);
            Assert.Equal(QuanelinIntelHexRecord.eRecordType.EofRecord, file.HexRecords[2].RecordType);
            Assert.Equal(0x97, file.WholeFileChecksum);
        }

        [Fact]
        public void WrongChecksumIsReportedWithItsLine()
        {
            string path = HexFile(":020100000102FA\n:0300000011223398\n");
            var ex = Assert.Throws<Exception>(() => QuanelinIntelHexFile.FromFile(path));
            Assert.Equal($"Incorrect checksum at line #2 in file '{path}'", ex.Message);
        }

        [Fact]
        public void BootloaderSendsPaddedRecordsAndVerifies()
        {
            var dc = new RecordingDc590();
            // The handshake reply is split over three ReceiveString calls, so the bootloader has
            // to keep reading until the whole reply has arrived.
            dc.Replies.Enqueue("hell"); dc.Replies.Enqueue("o "); dc.Replies.Enqueue("ACK\n");
            QuanelinDc1427Bootloader.Instance.ProgramHexFile(QuanelinIntelHexFile.FromFile(HexFile(Hex)), dc);
            // The record at 0x0100 goes out in one frame with its bytes 01 02 padded, then a frame
            // that reads 8 bytes back for verification. The connect and disconnect entries show
            // the device is opened and closed around the whole run.
            Assert.Equal(new[] {
                "connect",
                "24 6D 39",
                "50 00 01 00 00 04 01 02 00 00 00 00 00 00 FF FD",
                "56 00 01 00 00 04",
                "read 8",
                "4A 00 07 60 00 00 07 60",
                "disconnect" }, dc.Log);
            // The bootloader sets the device's receive timeout to 5000 ms.
            Assert.Equal(5000, dc.ReceiveTimeoutMs);
        }

        [Fact]
        public void BootloaderThatDoesNotAnswerStopsAndDisconnects()
        {
            var dc = new RecordingDc590();
            // A wrong handshake reply aborts programming with an exception, but the last logged
            // action is still a disconnect.
            dc.Replies.Enqueue("????");
            var ex = Assert.Throws<Exception>(() => QuanelinDc1427Bootloader.Instance.ProgramHexFile(QuanelinIntelHexFile.FromFile(HexFile(Hex)), dc));
            Assert.Equal("Bootloader is not responding properly", ex.Message);
            Assert.Equal("disconnect", dc.Log.Last());
        }
    }
}
