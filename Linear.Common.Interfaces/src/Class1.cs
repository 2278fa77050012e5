/*
 * Declares an empty placeholder class and, in a separate namespace, the ISMBus1p1 contract, whose
 * methods map onto SMBus transactions from quick command through block read and process call, plus
 * alert-response, PEC and bus-speed control.
 */
namespace Linear.Common.Interfaces {
    public class InterfacesPlaceholder {
    }
}

namespace com.lap.common {
    public interface ISMBus1p1 {

        void QuickCommand(int address, bool read);

        void SendCommand(int address, byte command);

        byte ReceiveByte(int address);

        void WriteByte(int address, byte register, byte wrData);

        void WriteWord(int address, byte register, ushort wrData);

        void WriteBlock(int address, byte register, byte[] wrData);

        byte ReadByte(int address, byte register);

        ushort ReadWord(int address, byte register);

        byte[] ReadBlock(int address, byte register);

        /// <summary>
        /// Per the SMBus process-call protocol, wrData is written to register and the word read
        /// back in the same transaction is returned.
        /// </summary>
        ushort ProcessCall(int address, byte register, ushort wrData);

        int ReadARA();

        bool SMBAlertActive();

        bool IsPecEnabled();

        void SetPecEnabled(bool pecState);

        int GetBusSpeed();
        
        void SetBusSpeed(int busSpeed);

    }
}
