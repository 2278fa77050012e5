using Linear.Common.PmbusNumLib;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// Describes a multi-bit field in a register word by its start bit and width and reads or
    /// writes it without touching other bits.
    /// </summary>
    public class PmbusFieldDef
    {
        private int mStartBit;
        private int mNumBits;


        public PmbusFieldDef(int startBit, int numBits)
        {
            mStartBit = startBit;
            mNumBits = numBits;
        }

        #region StartBit
        public int StartBit
        {
            get { return mStartBit; }
            set { mStartBit = value; }
        }
        #endregion

        #region NumBits
        public int NumBits
        {
            get { return mNumBits; }
            set { mNumBits = value; }
        }
        #endregion

        /// <summary>
        /// Copies the word out, changes the field, then stores the whole word back, because the
        /// field is set through a ref on a local.
        /// </summary>
        public void SetField(PmBusDataValue dataValue, ushort fieldVal)
        {
            ushort wordVal = dataValue.WordValue.EntireWord;
            SetField(ref wordVal, fieldVal);
            dataValue.WordValue.EntireWord = wordVal;
        }

        /// <summary>
        /// Only the bits of the field should change; e.g. start 5, width 2, value 3 on 0x0000 gives
        /// 0x0030 (the start bit is the top bit of the field).
        /// </summary>
        public void SetField(ref ushort dataValue, ushort fieldVal)
        {
            ushort wordVal = dataValue;
            QuanelinNumberTransforms.SetBitField(ref wordVal, mStartBit, mNumBits, fieldVal);
            dataValue = wordVal;
        }

        public ushort GetField(PmBusDataValue dataValue)
        {
            return GetField(dataValue.WordValue.EntireWord);
        }

        /// <summary>
        /// Returns the field shifted down to bit 0, so dac_mode (bits 5..4) on word 0x0020 reads as 2.
        /// </summary>
        public ushort GetField(ushort wordVal)
        {
            ushort fieldVal;
            fieldVal = QuanelinNumberTransforms.GetBitField(wordVal, mStartBit, mNumBits);
            return fieldVal;
        }
    }
}
