/*
 * Decodes a 16-bit pad-state word in the same way as the layout without a suffix, except that the
 * top two bits report VDD33 over- and under-voltage faults. Create wraps the raw word, the per-bit
 * properties read single bits through mBitsSet, and AnyFaults and AnyWarns compare the word with
 * four masks, some flagging bits that are set and others flagging bits that are clear. AllClear is
 * true when neither verdict holds, and ToString then returns "Empty", otherwise the hex word and
 * the names of its set bits.
 */
using System;
using System.Text;
using OBDEREN.PRINOMEX.PropertyStuff;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public class MfrPadsObderen3880_Rev2_0
    {
        #region mfr pads bits

        /// <summary>
        /// The colour attributes match the masks below: bad-when-hi is 0xc40c, bad-when-lo is
        /// 0x0303, warn-when-hi is 0x00c0 and warn-when-lo is 0x0030. Editing a bit's class means
        /// editing its mask as well.
        /// </summary>
        [Flags]
        public enum eMfrPadsObderen3880_Rev2_0 : int
        {
            /// <summary>
            /// This bit and VDD33_UV_FAULT are part of the set-to-fault mask, so either one alone
            /// makes AnyFaults true.
            /// </summary>
            [BooleanColorsBadWhenHi]
            [BooleanDescriptions("VDD33 OV Fault", "No VDD33 OV Fault")]
            VDD33_OV_FAULT = 0x8000,

            [BooleanColorsBadWhenHi]
            [BooleanDescriptions("VDD33 UV Fault", "No VDD33 UV Fault")]
            VDD33_UV_FAULT = 0x4000,

            /// <summary>
            /// Bits 0x3800 are in no mask, so they never affect AnyFaults, AnyWarns or AllClear.
            /// </summary>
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
        /// Only Create assigns this field, so the value is fixed for the life of the instance.
        /// </summary>
        private eMfrPadsObderen3880_Rev2_0 mDataValue;

        #endregion

        #region construction

        /// <summary>
        /// Private, so instances come only from Create.
        /// </summary>
        private MfrPadsObderen3880_Rev2_0() { }

        /// <summary>
        /// Returns true when all bits of mask are set. With the single-bit masks the properties
        /// pass, this is a plain bit test.
        /// </summary>
        private bool mBitsSet(eMfrPadsObderen3880_Rev2_0 mask)
        {
            return (this.mDataValue & mask) == mask;
        }

        public static MfrPadsObderen3880_Rev2_0 Create(UInt16 b)
        {
            // The 16-bit input fits the int-backed enum unchanged; every value is accepted,
            // including reserved bits.
            return new MfrPadsObderen3880_Rev2_0() { mDataValue = (eMfrPadsObderen3880_Rev2_0)b };
        }

        #endregion

        /// <summary>
        /// 0xc40c adds VDD33_OV_FAULT and VDD33_UV_FAULT to ALERTB_NG, SET_GPIO1B_NG and
        /// SET_GPIO0B_NG; each is a fault when set.
        /// </summary>
        private ushort _faultWhenOneBits =  0xc40c;
        /// <summary>
        /// PowerGood1, PowerGood0, GPIOP1B and GPIOP0B are faults when clear.
        /// </summary>
        private ushort _faultWhenZeroBits = 0x0303;
        /// <summary>
        /// SET_RUN1_NG and SET_RUN0_NG are warnings when set.
        /// </summary>
        private ushort _warnWhenOneBits =   0x00c0; 
        /// <summary>
        /// RUN1 and RUN0 are warnings when clear.
        /// </summary>
        private ushort _warnWhenZeroBits =  0x0030;
        private ushort _warnBits =          0x00f0;

        /// <summary>
        /// 0x0333 is clear, while 0x8333 is not, because VDD33_OV_FAULT sets a bit in 0xc40c.
        /// </summary>
        public bool AllClear { get { return !AnyFaults && !AnyWarns; } }

        public override string ToString()
        {
            if (AllClear) return "Empty";

            var b = new StringBuilder();
            // The word is printed as four hex digits, followed by the flag names of its set bits.
            b.AppendFormat("(0x{0:X4}) {1}", (ushort)mDataValue, mDataValue);


            return b.ToString();

        }

        #region properties

        public bool VDD33_OV_FAULT { get { return mBitsSet(eMfrPadsObderen3880_Rev2_0.VDD33_OV_FAULT); } }
        public bool VDD33_UV_FAULT { get { return mBitsSet(eMfrPadsObderen3880_Rev2_0.VDD33_UV_FAULT); } }
        public bool Reserved13 { get { return mBitsSet(eMfrPadsObderen3880_Rev2_0.RESERVED13); } }
        public bool Reserved12 { get { return mBitsSet(eMfrPadsObderen3880_Rev2_0.RESERVED12); } }
        public bool Reserved11 { get { return mBitsSet(eMfrPadsObderen3880_Rev2_0.RESERVED11); } }
        public bool ALERTB_NG { get { return mBitsSet(eMfrPadsObderen3880_Rev2_0.ALERTB_NG); } }
        public bool PowerGood1 { get { return mBitsSet(eMfrPadsObderen3880_Rev2_0.PowerGood1); } }
        public bool PowerGood0 { get { return mBitsSet(eMfrPadsObderen3880_Rev2_0.PowerGood0); } }
        public bool SET_RUN1_NG { get { return mBitsSet(eMfrPadsObderen3880_Rev2_0.SET_RUN1_NG); } }
        public bool SET_RUN0_NG { get { return mBitsSet(eMfrPadsObderen3880_Rev2_0.SET_RUN0_NG); } }
        public bool RUN1 { get { return mBitsSet(eMfrPadsObderen3880_Rev2_0.RUN1); } }
        public bool RUN0 { get { return mBitsSet(eMfrPadsObderen3880_Rev2_0.RUN0); } }
        public bool SET_GPIO1B_NG { get { return mBitsSet(eMfrPadsObderen3880_Rev2_0.SET_GPIO1B_NG); } }
        public bool SET_GPIO0B_NG { get { return mBitsSet(eMfrPadsObderen3880_Rev2_0.SET_GPIO0B_NG); } }
        public bool GPIOP1B { get { return mBitsSet(eMfrPadsObderen3880_Rev2_0.GPIOP1B); } }
        public bool GPIOP0B { get { return mBitsSet(eMfrPadsObderen3880_Rev2_0.GPIOP0B); } }
        #endregion

        public bool AnyFaults
        {
            get
            {
                // The first operand catches any set-to-fault bit, and the second catches any clear
                // power-good or GPIO level bit. For 0x4333 the first gives 0x4000, so the result
                // is true.
                bool result = (((int) this.mDataValue & this._faultWhenOneBits) != 0) ||
                              (((int) this.mDataValue & this._faultWhenZeroBits) != this._faultWhenZeroBits);
                return result;
            }
        }
        public bool AnyWarns
        {
            get
            {
                // For 0x0313 the second test masks to 0x0010, which is not 0x0030, so the clear
                // RUN1 bit raises a warning.
                bool result = (((int) this.mDataValue & this._warnWhenOneBits) != 0) ||
                              (((int) this.mDataValue & this._warnWhenZeroBits) != this._warnWhenZeroBits);
                return result;
            }
        }
    }
}
