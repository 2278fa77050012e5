using System.Runtime.InteropServices;
using OBDEREN.PRINOMEX.PropertyStuff;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// A LINEAR16 word inside a packed fault-log record, stored high byte first (the reverse of
    /// the SMBus order). Val gives the word in host order; ToString decodes it with the VOUT_MODE
    /// exponent of Constants.LinearExponent.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Lin16WordReverse
    {
        byte _highByte;
        byte _lowByte;

        public PmBusDataValue Val
        {
            get { return PmBusDataValue.CreateWord((ushort)((_highByte << 8) | _lowByte)); }
        }

        public override string ToString()
        {
            return Val.GetLinearFloatValue16(Constants.LinearExponent).ToString();
        }
    }
}
