using System;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// VOUT_MODE of one data value as mode and exponent. It reads and writes the byte of the value
    /// it was made for and holds no value of its own, since PmBusDataValue builds it in its own
    /// constructor.
    /// </summary>
    [Serializable]
    public class QuanelinVOutModeValue : IVoutModeValue
    {
        private readonly PmBusDataValue mDataValue;

        public QuanelinVOutModeValue(PmBusDataValue dataValue)
        {
            mDataValue = dataValue;
        }

        public eVoutMode Mode { get { return mDataValue.VOutModeValue; } }

        public int Exponent
        {
            get { return mDataValue.VOutExponentValue; }
            set { mDataValue.VOutExponentValue = value; }
        }

        public PmBusDataValue DataValue { get { return mDataValue; } }

        public override string ToString()
        {
            return string.Format("{0}, 2^{1}", Mode, Exponent);
        }
    }
}
