using System;

namespace Linear.Common.PmbusNumLib
{
    /// <summary>
    /// PMBus number formats. LINEAR11 (5_11): signed 5-bit exponent in bits 15..11, signed 11-bit
    /// mantissa in bits 10..0, value = mantissa * 2^exponent (0xD3C0 is 960 * 2^-6 = 15.0).
    /// LINEAR16: unsigned word times 2^exponent, the exponent coming from VOUT_MODE.
    /// Bit fields are named by their top bit and run downward: (7, 2) is bits 7..6.
    /// </summary>
    public static class QuanelinNumberTransforms
    {
        public enum eBit
        {
            Bit0, Bit1, Bit2, Bit3, Bit4, Bit5, Bit6, Bit7,
            Bit8, Bit9, Bit10, Bit11, Bit12, Bit13, Bit14, Bit15
        }

        private const int MIN_EXPONENT = -16;
        private const int MAX_EXPONENT = 15;
        private const int MIN_MANTISSA = -1024;
        private const int MAX_MANTISSA = 1023;

        public static float LinearFloatingPointValue(ushort word)
        {
            int exponent = BitsToSignedInt((byte)(word >> 11), 4, 5);
            int mantissa = ((short)(word << 5)) >> 5;
            return (float)(mantissa * Math.Pow(2, exponent));
        }

        /// <summary>
        /// Takes the smallest exponent whose rounded mantissa still fits, so integers up to 1023 are
        /// exact. Values beyond the range are clamped to the largest mantissa at exponent 15.
        /// </summary>
        public static ushort FloatingPointToLinearWord5_11(float value)
        {
            if (value == 0.0f)
                return 0;
            int exponent = MIN_EXPONENT;
            double mantissa = 0;
            for (; exponent <= MAX_EXPONENT; exponent++)
            {
                mantissa = Math.Round(value / Math.Pow(2, exponent));
                if (mantissa >= MIN_MANTISSA && mantissa <= MAX_MANTISSA)
                    break;
            }
            if (exponent > MAX_EXPONENT)
            {
                exponent = MAX_EXPONENT;
                mantissa = value < 0 ? MIN_MANTISSA : MAX_MANTISSA;
            }
            return (ushort)(((exponent & 0x1F) << 11) | ((int)mantissa & 0x7FF));
        }

        /// <summary>
        /// Rounded step count value / 2^exponent, clamped to the unsigned word.
        /// </summary>
        public static ushort FloatingPointToLinearWord16(float value, int exponent)
        {
            double steps = Math.Round(value / Math.Pow(2, exponent));
            return (ushort)Math.Max(0, Math.Min(ushort.MaxValue, steps));
        }

        /// <summary>
        /// The next LINEAR11 value above (up) or below the value of the word. Below the lowest
        /// mantissa of an exponent the next exponent down gives the closer value.
        /// </summary>
        public static float NextLinear5_11Value(ushort word, bool up)
        {
            float value = LinearFloatingPointValue(word);
            ushort canonical = FloatingPointToLinearWord5_11(value);
            int exponent = value == 0.0f ? MIN_EXPONENT : BitsToSignedInt((byte)(canonical >> 11), 4, 5);
            float step = (float)Math.Pow(2, exponent);
            float next = up ? value + step : value - step;
            float finer = up ? value + step / 2 : value - step / 2;
            if (exponent > MIN_EXPONENT && LinearFloatingPointValue(FloatingPointToLinearWord5_11(finer)) == finer)
                next = finer;
            return LinearFloatingPointValue(FloatingPointToLinearWord5_11(next));
        }

        public static ushort GetBitField(ushort word, int topBit, int numBits)
        {
            int shift = topBit - numBits + 1;
            return (ushort)((word >> shift) & ((1 << numBits) - 1));
        }

        public static void SetBitField(ref ushort word, int topBit, int numBits, ushort value)
        {
            int shift = topBit - numBits + 1;
            int mask = ((1 << numBits) - 1) << shift;
            word = (ushort)((word & ~mask) | ((value << shift) & mask));
        }

        public static bool BitSet(ushort value, eBit bit)
        {
            return (value & (1 << (int)bit)) != 0;
        }

        /// <summary>
        /// Sign-extends the two's-complement field of numBits whose top bit is topBit
        /// (0x14 with the defaults gives -12).
        /// </summary>
        public static int BitsToSignedInt(byte value, int topBit = 4, int numBits = 5)
        {
            int field = GetBitField(value, topBit, numBits);
            int signBit = 1 << (numBits - 1);
            return (field & signBit) != 0 ? field - (signBit << 1) : field;
        }
    }
}
