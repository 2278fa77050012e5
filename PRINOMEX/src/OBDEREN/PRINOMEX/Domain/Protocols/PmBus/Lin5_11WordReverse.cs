using System.Runtime.InteropServices;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// A LINEAR11 word inside a packed fault-log record, stored high byte first (the reverse of
    /// the SMBus order). Val gives the word in host order; ToString gives the decoded number.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Lin5_11WordReverse
    {
        byte _highByte;
        byte _lowByte;

        public PmBusDataValue Val
        {
            get
            {
                PmBusDataValue result = PmBusDataValue.CreateLinearFloat5_11(0.0f);
                result.WordValue.EntireWord = (ushort)((_highByte << 8) | _lowByte);
                return result;
            }
        }

        public override string ToString()
        {
            return Val.LinearFloatValue5_11.ToString();
        }
    }
}
