using System;

namespace OBDEREN.PRINOMEX.Domain.Protocols.SmBus
{
    /// <summary>
    /// The address of a device on the SMBus. Built from the 8-bit form (bit 0, the read/write bit,
    /// is ignored); the 7-bit address can be changed afterwards and both 8-bit forms follow it.
    /// Formatted with "X2" it gives the 8-bit address with the write bit.
    /// </summary>
    [Serializable]
    public class SmBusAddress : IFormattable
    {
        private byte mSevenBitAddress;

        public SmBusAddress(byte eightBitAddress)
        {
            mSevenBitAddress = (byte)(eightBitAddress >> 1);
        }

        public byte SevenBitAddress
        {
            get { return mSevenBitAddress; }
            set { mSevenBitAddress = value; }
        }

        public byte AddressWithWriteBit
        {
            get { return (byte)(mSevenBitAddress << 1); }
        }

        public byte AddressWithReadBit
        {
            get { return (byte)((mSevenBitAddress << 1) | 1); }
        }

        public string ToString(string format, IFormatProvider formatProvider)
        {
            return AddressWithWriteBit.ToString(format, formatProvider);
        }

        public override string ToString()
        {
            return "0x" + AddressWithWriteBit.ToString("X2");
        }
    }
}
