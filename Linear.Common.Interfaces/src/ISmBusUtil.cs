/*
 * Declares an SMBus utility with connection control, byte, word and block transfers keyed by a
 * seven-bit address and a command code, PEC switches, and NACK reporting through
 * LastTransactionNacked with a FailOnNack setting.
 */
namespace Linear.Common.Interfaces {
    public interface ISmBusUtil {
        bool LastTransactionNacked { get; }
        bool FailOnNack { get; set; }

        void Connect();
        void Connect(int timeoutMs);
        void Disconnect();

        void WriteByte(byte sevenBitAddr, byte cmdCode, byte dataByte);
        void SendCommand(byte sevenBitAddr, byte cmdCode);
        byte ReadByte(byte sevenBitAddr, byte cmdCode);

        void WriteWord(byte sevenBitAddr, byte cmdCode, ushort dataWord);
        ushort ReadWord(byte sevenBitAddr, byte cmdCode);

        void SendByte(byte sevenBitAddr, byte cmdCode);

        bool UsePEC { get; set; }
        bool TransmitBadPEC { get; set; }

        byte[] BlockRead(byte sevenBitAddr, byte cmdCode);
    }
}
