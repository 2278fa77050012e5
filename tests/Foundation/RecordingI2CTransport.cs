/*
 * Stands in for the I2C layer beneath the SMBus transport. Each start, stop, sent byte and read is
 * appended to Wire as a token, and ExecuteTransaction copies queued Replies into the bytes read.
 * StartTransaction resets the read count, ExecuteTransaction sizes the received buffer to that
 * count, and the Received properties report from that buffer. The Nack flag alone drives every
 * success and NACK property, and the hardware-facing members do nothing.
 */
using System.Collections.Generic;
using Linear.Common;
using OBDEREN.PRINOMEX.Domain.Protocols.I2C;
using OBDEREN.PRINOMEX.Domain.Protocols.SmBus;

namespace PRINOMEX.Tests.Foundation
{
    /// <summary>
    /// Fake I2C bus: records what the SMBus layer puts on the wire ("S", "P", bytes in hex, "R"
    /// for each byte read) and answers reads from Replies; Nack makes every transaction NACKed.
    /// </summary>
    public class RecordingI2CTransport : II2CTransport
    {
        public readonly List<string> Wire = new List<string>();
        public readonly Queue<byte> Replies = new Queue<byte>();
        public bool Nack;
        public bool Purged;
        private int _reads;
        private byte[] _received = new byte[0];

        public void StartTransaction() { _reads = 0; }
        public void SendStartCondition() { Wire.Add("S"); }
        public void SendStopCondition() { Wire.Add("P"); }
        public void SendByte(byte b) { Wire.Add(b.ToString("X2")); }
        /// <summary>
        /// Ack and nack reads both record R; only the number of reads affects the received buffer.
        /// </summary>
        public void ReceiveByteAndAck() { Wire.Add("R"); _reads++; }
        public void ReceiveByteAndNack() { Wire.Add("R"); _reads++; }
        public void ExecuteTransaction()
        {
            // Reads beyond the queued replies stay 0, and unused replies stay queued for the next
            // transaction.
            _received = new byte[_reads];
            for (int i = 0; i < _reads && Replies.Count > 0; i++)
                _received[i] = Replies.Dequeue();
        }
        /// <summary>
        /// Each overload ignores its flags, so the result depends only on Nack.
        /// </summary>
        public bool ExecuteTransaction(bool checkWriteSuccess) { ExecuteTransaction(); return !Nack; }
        public bool ExecuteTransaction(bool traceOutput, bool purge) { ExecuteTransaction(); return !Nack; }
        public bool ExecuteTransaction(bool traceOutput, bool purge, bool sendZ) { ExecuteTransaction(); return !Nack; }
        /// <summary>
        /// Purge only sets a flag for tests to inspect.
        /// </summary>
        public void Purge() { Purged = true; }
        /// <summary>
        /// With Nack set, this counts one more than the bytes read.
        /// </summary>
        public int NumNacks { get { return Nack ? _reads + 1 : 0; } }
        public byte ReceivedByte { get { return _received[0]; } }
        public SmBusWord ReceivedWord { get { return new SmBusWord(_received[0], _received[1]); } }
        public byte[] ReceivedBytes { get { return _received; } }
        public bool AnyNack { get { return Nack; } }
        public bool TransactionSuccess { get { return !Nack; } }
        public bool TransactionNacked { get { return Nack; } }
        public int NumReceivedBytes { get { return _received.Length; } }
        public bool FailOnNack { get; set; }
        public bool RetryOnNack { get; set; }
        public IDC590Lib Dc590Lib { get { return null; } }
        public void Connect() { }
        public void Connect(int timeoutMs) { }
        public void Disconnect() { }
        public void PingPause() { }
        public void SetExpectedNumReadBytes(int numExpected) { }
        public void SetTransactionString(string str) { }
        public void SimReceivedString(string result) { }
        public string GetTransactionString() { return ""; }
        public string GetResponseString() { return ""; }
    }
}
