/*
 * Stands in for a bus device by printing each requested transaction to the console instead of
 * sending it. Writes and sends print the address, command and data in hex. Reads print and return
 * whatever value was last put in NextRead.
 */
using System;
using Linear.Common.Interfaces.Dut;

namespace Linear.Common.HardwareLibrary
{
    public class PrinterDongle:IPrintingDongle
    {
        private readonly SmBusUtil _smbus;
        private readonly Byte _address;
        private UInt16 _nextRead;

        /// <summary>
        /// This property is write-only. The value starts at zero and stays until it is set again,
        /// so every later read returns it.
        /// </summary>
        public UInt16 NextRead 
        {
            set { _nextRead = value; }
        }
        public PrinterDongle(SmBusUtil util, Byte address)
        {
            _smbus = util;
            _address = address;
        }

        private void print(String str)
        {
            Console.Out.WriteLine(str);
        }
        public void WriteWord(Byte commandAddress, UInt16 value)
        {
            print(String.Format("WriteWord(0x{0:X2}, 0x{1:X2}, 0x{2:X})", _address, commandAddress,value));
        }

        public void WriteByte(Byte commandAddress, Byte value)
        {
            print(String.Format("WriteByte(0x{0:X2}, 0x{1:X2}, 0x{2:X})", _address, commandAddress, value));
        }

        public Byte ReadByte(Byte commandAddress)
        {
            // Keeps only the low byte; for example, a NextRead of 0x1234 gives 0x34.
            Byte result =(Byte) (_nextRead & 0xFF);
            print(String.Format("0x{2:X}<--ReadByte(0x{0:X2}, 0x{1:X2})", _address, commandAddress,result));
            return result;
        }

        public UInt16 ReadWord(Byte commandAddress)
        {
            UInt16 result = _nextRead;
            print(String.Format("0x{2:X}<--ReadWord(0x{0:X2}, 0x{1:X2})", _address, commandAddress, result));
            return result;
        }
        public void SendCommand(Byte commandAddress)
        {
            print(String.Format("SendByte(0x{0:X2}, 0x{1:X2})", _address, commandAddress));
        }
    }
}
