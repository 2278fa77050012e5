/*
 * Declares an SMBus transport that runs on a replaceable I2C transport. It offers methods for the
 * SMBus transaction types named in eTransactionType, along with connect and disconnect, bus
 * locking, pinging and alert-address reads. UsePec, FailOnNack and RetryOnNack are settings that
 * govern transactions. AnyNack, TransactionSuccess, TransactionNacked and the last PEC bytes
 * report on transactions already made.
 */
using System.Collections.Generic;
using Linear.Common;
using OBDEREN.PRINOMEX.Domain.Protocols.I2C;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace OBDEREN.PRINOMEX.Domain.Protocols.SmBus
{
    /// <summary>
    /// Names the SMBus transaction kinds. The last one combines a block write and a block read in a
    /// single process call.
    /// </summary>
    public enum eTransactionType
    {
        QuickCommand,
        SendByte,
        ReceiveByte,
        WriteByte,
        WriteWord,
        ReadByte,
        ReadWord,
        ProcessCall,
        BlockRead,
        BlockWrite,
        BlockWriteBlockReadProcessCall
    }


    public enum eProtocolElement
    {
        /// <summary>
        /// Packet Error Code
        /// </summary>
        PacketErrorCode
    }


    public interface ISmBusTransport
    {
        void SetI2CTransport(II2CTransport transport);

        bool UsePec { get; set; }
        bool Logging { get; set; }
        bool AnyNack { get; }
        bool TransactionSuccess { get; }
        bool TransactionNacked { get; }
        IDC590Lib DC590Lib { get; }
        II2CTransport I2CTransport { get; }

        bool TransmitBadPEC { get; set; }

        bool FailOnNack { get; set; }
        bool RetryOnNack { get; set; }

        /// <summary>
        /// The read flag selects the direction bit, which is the only information a quick command
        /// carries.
        /// </summary>
        void QuickCommand(SmBusAddress address, bool read);
        void SendByte(SmBusAddress address, byte byteToSend);
        byte ReceiveByte(SmBusAddress address);
        byte ReadByte(SmBusAddress address, SmBusCommand command);
        SmBusWord ReadWord(SmBusAddress address, SmBusCommand command);
        void WriteByte(SmBusAddress address, SmBusCommand command, byte byteToWrite);
        void WriteWord(SmBusAddress address, SmBusCommand command, SmBusWord wordToWrite);
        SmBusWord ProcessCall(SmBusAddress address, SmBusCommand command, SmBusWord wordToWrite);
        /// <summary>
        /// Block transfers carry a byte array. BlockRead returns as many bytes as the device
        /// reports.
        /// </summary>
        void BlockWrite(SmBusAddress address, SmBusCommand command, byte[] data);
        byte[] BlockRead(SmBusAddress address, SmBusCommand command);
        void Connect();
        void Connect(int timeoutMs);
        void Disconnect();
        /// <summary>
        /// These hold the packet error code bytes of the most recent read transaction and the most
        /// recent write transaction.
        /// </summary>
        byte LastReadPec { get; }
        byte LastWritePec { get; }


        void Purge();
        bool Ping(PmBusAddress addr);

        void SameGroupWriteByteCommand(List<SmBusAddress> addresses, SmBusCommand cmd, byte value);
        void SimReceivedString(string result);


        byte ReadARA();

        void UnlockBus(PmBusAddress address);
        /// <summary>
        /// LockBus takes a priority and returns a flag for whether the lock was granted. UnlockBus
        /// takes the same kind of address.
        /// </summary>
        bool LockBus(PmBusAddress address, ushort priority);
    }
}
