/*
 * Decodes a 16-bit pad-state word into named bits and rolls them up into a fault verdict and a
 * warning verdict. Create wraps the raw word, and the per-bit properties test one bit each through
 * mBitsSet. AnyFaults and AnyWarns test the whole word against four fixed masks, where some bits
 * are bad when set and others are bad when clear. AllClear combines the two verdicts, and ToString
 * prints "Empty" when AllClear holds, otherwise the hex word and the names of its set bits.
 */
using System;
using System.Text;
using OBDEREN.PRINOMEX.PropertyStuff;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public class MfrPadsObderen3880
    {
        #region mfr pads bits

        /// <summary>
        /// The colour attributes group the bits the same way as the mask fields below: bad-when-hi
        /// is 0x040c, bad-when-lo is 0x0303, warn-when-hi is 0x00c0 and warn-when-lo is 0x0030. A
        /// bit moved to another class here also needs its mask changed.
        /// </summary>
        [Flags]
        public enum eMfrPadsObderen3880 : int
        {
            /// <summary>
            /// The reserved bits 0xF800 are in none of the masks, so they never change AnyFaults,
            /// AnyWarns or AllClear, though ToString lists them once the word is not clear.
            /// </summary>
            [BooleanColorsInertBit]
            RESERVED15 = 0x8000,

            [BooleanColorsInertBit]
            RESERVED14 = 0x4000,

            [BooleanColorsInertBit]
            RESERVED13 = 0x2000,

            [BooleanColorsInertBit]
            RESERVED12 = 0x1000,

            [BooleanColorsInertBit]
            RESERVED11 = 0x0800,

            [BooleanColorsBadWhenHi]
            [BooleanDescriptions("OBDEREN3880 is driving ALERTB lo", "OBDEREN3880 is NOT driving ALERTB lo")]
            ALERTB_NG = 0x0400,

            [BooleanColorsBadWhenLo]
            [BooleanDescriptions("POWER_GOOD1 is true", "POWER_GOOD1 is false")]
            PowerGood1 = 0x0200,
            [BooleanColorsBadWhenLo]
            [BooleanDescriptions("POWER_GOOD0 is true", "POWER_GOOD0 is false")]
            PowerGood0 = 0x0100,
            [BooleanColorsWarnWhenHi]
            [BooleanDescriptions("OBDEREN3880 is driving RUN1 lo", "OBDEREN3880 is NOT driving RUN1 lo")]
            SET_RUN1_NG = 0x0080,
            [BooleanColorsWarnWhenHi]
            [BooleanDescriptions("OBDEREN3880 is driving RUN0 lo", "OBDEREN3880 is NOT driving RUN0 lo")]
            SET_RUN0_NG = 0x0040,
            [BooleanColorsWarnWhenLo]
            [BooleanDescriptions("RUN1 is currently hi", "RUN1 is currently lo")]
            RUN1 = 0x0020,
            [BooleanColorsWarnWhenLo]
            [BooleanDescriptions("RUN0 is currently hi", "RUN0 is currently lo")]
            RUN0 = 0x0010,
            [BooleanColorsBadWhenHi]
            [BooleanDescriptions("OBDEREN3880 is driving GPIO1B lo", "OBDEREN3880 is NOT driving GIPIO1B lo")]
            SET_GPIO1B_NG = 0x0008,
            [BooleanColorsBadWhenHi]
            [BooleanDescriptions("OBDEREN3880 is driving GPIO0B low", "OBDEREN3880 is NOT driving GIPIO0B low")]
            SET_GPIO0B_NG = 0x0004,
            [BooleanColorsBadWhenLo]
            [BooleanDescriptions("GPIO1B is currently hi", "GPIO1B is currently lo")]
            GPIOP1B = 0x0002,
            [BooleanColorsBadWhenLo]
            [BooleanDescriptions("GPIO0B is currently hi", "GPIO0B is currently lo")]
            GPIOP0B = 0x0001
        }

        #endregion

        #region properties

        /// <summary>
        /// The raw word is cast straight to the enum, and only Create assigns it, so an instance
        /// never changes after it is built.
        /// </summary>
        private eMfrPadsObderen3880 mDataValue;

        #endregion

        #region construction

        /// <summary>
        /// Private, so Create is the only way to build an instance.
        /// </summary>
        private MfrPadsObderen3880() { }

        /// <summary>
        /// Returns true only when every bit of mask is set. The properties pass single-bit masks,
        /// so this is a one-bit test; a zero mask would return true.
        /// </summary>
        private bool mBitsSet(eMfrPadsObderen3880 mask)
        {
            return (this.mDataValue & mask) == mask;
        }

        /// <summary>
        /// The UInt16 widens into the int-backed enum unchanged, so only the low 16 bits can be set
        /// and no value is rejected.
        /// </summary>
        public static MfrPadsObderen3880 Create(UInt16 b)
        {
            return new MfrPadsObderen3880() { mDataValue = (eMfrPadsObderen3880) b };
        }

        #endregion

        /// <summary>
        /// A fault if any of ALERTB_NG, SET_GPIO1B_NG or SET_GPIO0B_NG is set.
        /// </summary>
        private ushort _faultWhenOneBits =  0x040c;
        /// <summary>
        /// A fault if any of PowerGood1, PowerGood0, GPIOP1B or GPIOP0B is clear.
        /// </summary>
        private ushort _faultWhenZeroBits = 0x0303;
        /// <summary>
        /// A warning if SET_RUN1_NG or SET_RUN0_NG is set.
        /// </summary>
        private ushort _warnWhenOneBits =   0x00c0;
        /// <summary>
        /// A warning if RUN1 or RUN0 is clear.
        /// </summary>
        private ushort _warnWhenZeroBits =  0x0030;
        private ushort _warnBits =          0x00f0;

        /// <summary>
        /// A raw word of 0 is not clear, because its fault-when-zero bits are missing. 0x0333 is
        /// clear: both power-good bits, both RUN bits and both GPIO level bits are set, and no
        /// set-to-fault or set-to-warn bit is set.
        /// </summary>
        public bool AllClear { get { return ! AnyFaults && ! AnyWarns; } }

        public override string ToString()
        {
            if (AllClear) return "Empty";

            var b = new StringBuilder();
            // X4 pads the word to four hex digits, and the [Flags] enum prints as the names of its
            // set bits. For 0x0233 that is "(0x0233)" followed by PowerGood1, RUN1, RUN0, GPIOP1B
            // and GPIOP0B.
            b.AppendFormat("(0x{0:X4}) {1}", (ushort)mDataValue, mDataValue);


            return b.ToString();

        }

        #region properties

        public bool Reserved15 { get { return mBitsSet(eMfrPadsObderen3880.RESERVED15); } }
        public bool Reserved14 { get { return mBitsSet(eMfrPadsObderen3880.RESERVED14); } }
        public bool Reserved13 { get { return mBitsSet(eMfrPadsObderen3880.RESERVED13); } }
        public bool Reserved12 { get { return mBitsSet(eMfrPadsObderen3880.RESERVED12); } }
        public bool Reserved11 { get { return mBitsSet(eMfrPadsObderen3880.RESERVED11); } }
        public bool ALERTB_NG { get { return mBitsSet(eMfrPadsObderen3880.ALERTB_NG); } }
        public bool PowerGood1 { get { return mBitsSet(eMfrPadsObderen3880.PowerGood1); } }
        public bool PowerGood0 { get { return mBitsSet(eMfrPadsObderen3880.PowerGood0); } }
        public bool SET_RUN1_NG { get { return mBitsSet(eMfrPadsObderen3880.SET_RUN1_NG); } }
        public bool SET_RUN0_NG { get { return mBitsSet(eMfrPadsObderen3880.SET_RUN0_NG); } }
        public bool RUN1 { get { return mBitsSet(eMfrPadsObderen3880.RUN1); } }
        public bool RUN0 { get { return mBitsSet(eMfrPadsObderen3880.RUN0); } }
        public bool SET_GPIO1B_NG { get { return mBitsSet(eMfrPadsObderen3880.SET_GPIO1B_NG); } }
        public bool SET_GPIO0B_NG { get { return mBitsSet(eMfrPadsObderen3880.SET_GPIO0B_NG); } }
        public bool GPIOP1B { get { return mBitsSet(eMfrPadsObderen3880.GPIOP1B); } }
        public bool GPIOP0B { get { return mBitsSet(eMfrPadsObderen3880.GPIOP0B); } }
        #endregion

        public bool AnyFaults
        {
            get
            {
                // This is the set-to-fault test: any overlap with 0x040c makes result true.
                var result = ! (((int)this.mDataValue & this._faultWhenOneBits) == 0);
                // This is the clear-to-fault test: the masked word must equal the whole 0x0303
                // mask. For 0x0233 the masked word is 0x0203, so the missing PowerGood0 counts as
                // a fault.
                result = result || !(((int)this.mDataValue & this._faultWhenZeroBits) == this._faultWhenZeroBits);
                return result;
            }
        }
        public bool AnyWarns
        {
            get
            {
                // For 0x0373 the overlap with 0x00c0 is 0x0040, so SET_RUN0_NG alone raises a
                // warning.
                var result = !(((int)this.mDataValue & this._warnWhenOneBits) == 0);
                // Both RUN bits must be set to avoid a warning. For 0x0323 the masked word is
                // 0x0020, not 0x0030, so the missing RUN0 counts as a warning.
                result = result || !(((int)this.mDataValue & this._warnWhenZeroBits) == this._warnWhenZeroBits);
                return result;
            }
        }
    }
}
