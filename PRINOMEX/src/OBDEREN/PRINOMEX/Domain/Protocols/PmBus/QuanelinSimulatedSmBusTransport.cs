/*
 * Serves SMBus calls from a simulated PMBus chip. Every transaction first finds the page through
 * PageAt, which records the NACK state. Reads then call the page's ReadCommandValue and writes its
 * WriteCommandValue, with bytes, words and blocks converted to and from PmBusDataValue.
 * TransactionNacked reflects only the latest lookup, while AnyNack stays set after any failed
 * lookup, since nothing here clears it. Connect, locking and PEC bytes do nothing.
 */
using System.Collections.Generic;
using Linear.Common;
using OBDEREN.PRINOMEX.Domain.Protocols.I2C;
using OBDEREN.PRINOMEX.Domain.Protocols.SmBus;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// The SMBus layer under the simulated PMBus transport. Each transaction goes to the simulated
    /// page at that address and page, so status reads, CLEAR_FAULTS, STORE/RESTORE_USER_ALL and the
    /// other send-byte commands act on the simulated chip. An address with no simulated page NACKs.
    /// With PEC on, a write sent with a bad PEC is refused (NACKed) by the page.
    /// </summary>
    internal class QuanelinSimulatedSmBusTransport : ISmBusTransport
    {
        private readonly IPmbusChip mChip;
        private bool mNacked;
        private bool mAnyNack;

        public QuanelinSimulatedSmBusTransport(IPmbusChip chip)
        {
            mChip = chip;
        }

        /// <summary>
        /// The page at the address (page 0 for a plain SMBus address), or null, recorded as a NACK.
        /// </summary>
        internal IDevicePage PageAt(SmBusAddress address, bool write)
        {
            // A plain SMBus address becomes page 0 of the same device. For example, 7-bit 0x5C
            // gives 8-bit 0xB8, which the constructor shifts back to 0x5C.
            PmBusAddress pmAddress = address as PmBusAddress ?? new PmBusAddress(address.AddressWithWriteBit, 0);
            IDevicePage page = mChip.GetDevice(pmAddress);
            // Only writes can fail on PEC, and only when both UsePec and TransmitBadPEC are on. In
            // that case the page exists but is withheld as if it NACKed.
            mNacked = page == null || (write && UsePec && TransmitBadPEC);
            mAnyNack |= mNacked;
            return mNacked ? null : page;
        }

        private PmBusDataValue read(SmBusAddress address, SmBusCommand command)
        {
            IDevicePage page = PageAt(address, false);
            // An unanswered read yields the all-ones word 0xFFFF.
            return page == null ? new PmBusDataValue((ushort)0xFFFF) : page.ReadCommandValue((QuanelinPmbusCommand)command);
        }

        private void write(SmBusAddress address, SmBusCommand command, PmBusDataValue value)
        {
            IDevicePage page = PageAt(address, true);
            if (page != null)
                page.WriteCommandValue((QuanelinPmbusCommand)command, value);
        }

        public void SetI2CTransport(II2CTransport transport) { }
        public bool UsePec { get; set; }
        public bool Logging { get; set; }
        public bool AnyNack { get { return mAnyNack; } }
        public bool TransactionSuccess { get { return !mNacked; } }
        public bool TransactionNacked { get { return mNacked; } }
        public IDC590Lib DC590Lib { get { return null; } }
        public II2CTransport I2CTransport { get { return null; } }
        public bool TransmitBadPEC { get; set; }
        public bool FailOnNack { get; set; }
        public bool RetryOnNack { get; set; }
        public byte LastReadPec { get { return 0; } }
        public byte LastWritePec { get { return 0; } }

        public void QuickCommand(SmBusAddress address, bool read) { PageAt(address, false); }

        public void SendByte(SmBusAddress address, byte byteToSend)
        {
            // The sent byte becomes the command code and the page gets a null value, so commands
            // such as CLEAR_FAULTS act without data.
            write(address, new QuanelinPmbusCommand(byteToSend, 0, string.Empty), null);
        }

        /// <summary>
        /// No data exists to receive, so this returns 0xFF when the lookup NACKs and 0 otherwise.
        /// </summary>
        public byte ReceiveByte(SmBusAddress address) { return PageAt(address, false) == null ? (byte)0xFF : (byte)0; }
        public byte ReadByte(SmBusAddress address, SmBusCommand command) { return read(address, command).ByteValue; }
        public SmBusWord ReadWord(SmBusAddress address, SmBusCommand command) { return read(address, command).WordValue; }
        public void WriteByte(SmBusAddress address, SmBusCommand command, byte byteToWrite) { write(address, command, PmBusDataValue.CreateByte(byteToWrite)); }
        /// <summary>
        /// The word is typed with the command's DataType so the page reads it in the command's own
        /// format.
        /// </summary>
        public void WriteWord(SmBusAddress address, SmBusCommand command, SmBusWord wordToWrite) { write(address, command, new PmBusDataValue(wordToWrite.EntireWord, ((QuanelinPmbusCommand)command).DataType)); }

        public SmBusWord ProcessCall(SmBusAddress address, SmBusCommand command, SmBusWord wordToWrite)
        {
            // Two lookups happen here. A PEC NACK on the write does not stop the read, and
            // TransactionNacked then reflects only the read.
            WriteWord(address, command, wordToWrite);
            return ReadWord(address, command);
        }

        public void BlockWrite(SmBusAddress address, SmBusCommand command, byte[] data)
        {
            // Block data is carried as an ASCII string. BlockRead turns string values back into
            // ASCII bytes and returns the byte block of any other value.
            write(address, command, new PmBusDataValue(System.Text.Encoding.ASCII.GetString(data)));
        }

        public byte[] BlockRead(SmBusAddress address, SmBusCommand command)
        {
            PmBusDataValue value = read(address, command);
            return value.DataType == PmBusDataValue.eDataType.String ? System.Text.Encoding.ASCII.GetBytes(value.StringValue) : value.ByteBlockValue;
        }

        public void Connect() { }
        public void Connect(int timeoutMs) { }
        public void Disconnect() { }
        public void Purge() { }
        /// <summary>
        /// Uses a read lookup, so the bad-PEC setting never makes Ping fail.
        /// </summary>
        public bool Ping(PmBusAddress addr) { return PageAt(addr, false) != null; }

        public void SameGroupWriteByteCommand(List<SmBusAddress> addresses, SmBusCommand cmd, byte value)
        {
            // Writes each address in turn. Afterwards TransactionNacked covers only the last
            // address, while AnyNack covers all of them.
            foreach (SmBusAddress address in addresses)
                WriteByte(address, cmd, value);
        }

        public void SimReceivedString(string result) { }
        public byte ReadARA() { return 0; }
        public void UnlockBus(PmBusAddress address) { }
        public bool LockBus(PmBusAddress address, ushort priority) { return true; }
    }
}
