/*
 * Decodes PMBus status registers into flag objects. StatusByte and StatusWordHigh each wrap one
 * byte cast to a [Flags] enum and test it with masks. StatusWord.Create splits a 16-bit word into
 * those two and keeps the raw value for its text form, and its properties forward to the two
 * halves. MfrCommon decodes a manufacturer common byte the same way and maps its SHARE_CLK_LOW bit
 * onto eChannelFaults. Every class here has a private constructor, so the static Create methods
 * are the only way to build one.
 */
using System;

using OBDEREN.PRINOMEX.PropertyStuff;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// Two-part view of a PMBus status word; its flag properties delegate to the StatusByte and
    /// StatusWordHigh built in Create.
    /// </summary>
    public class StatusWord
    {
        /// <summary>
        /// LSB of status word.  Includes most usefull fault bits for general PMBUS devices.
        /// </summary>
        StatusByte mStatusByte = null;

        /// <summary>
        /// MSB of status word
        /// </summary>
        StatusWordHigh mStatusWordHigh = null;
    
        #region Constructors
        /// <summary>
        /// Private so that Create, which fills both halves and the raw word, is the only way to get
        /// an instance.
        /// </summary>
        StatusWord()
        {

        }


        //Status Word High info: (in terms of data structure)
        public bool VOut { get { return mStatusWordHigh.VOut; } }
        public bool IOutPOut { get { return mStatusWordHigh.IOutPOut; } }
        public bool Input { get { return mStatusWordHigh.Input; } }
        public bool Mfr { get { return mStatusWordHigh.Mfr; } }
        /// <summary>
        /// Reads StatusWordHigh.PowerGood, which is true when the POWER_GOOD_NEGATED bit (0x0800 in
        /// the word) is set; that is why this property is named PowerNotGood.
        /// </summary>
        public bool PowerNotGood { get { return mStatusWordHigh.PowerGood; } }
        public bool Fans { get { return mStatusWordHigh.Fans; } }
        public bool Other { get { return mStatusWordHigh.Other; } }
        public bool Unknown { get { return mStatusWordHigh.Unknown; } }



        //Status Byte bits
        public bool Busy { get { return mStatusByte.Busy; } }
        public bool Off { get { return mStatusByte.Off; } set { mStatusByte.Off = value; } }
        public bool VOutOV { get { return mStatusByte.VOutOV; } }
        public bool IOutOc { get { return mStatusByte.IOutOc; } }
        public bool VInUV { get { return mStatusByte.VInUV; } }
        public bool Temperature { get { return mStatusByte.Temperature; } }
        public bool Cml { get { return mStatusByte.Cml; } }
        public bool NoneOfTheAbove { get { return mStatusByte.NoneOfTheAbove; } }


        /// <summary>
        /// True when any low-byte bit other than OFF is set or any high-byte bit is set. For
        /// example, 0x0040 gives false, while 0x0044 and 0x0800 give true.
        /// </summary>
        public bool AnyFaults { get { return mStatusByte.AnyFaults || mStatusWordHigh.AnyFaults; } }

        /// <summary>
        /// Only the OFF bit counts as a warning, the same as StatusByte.AnyWarns.
        /// </summary>
        public bool AnyWarns { get { return mStatusByte.Off; }  }

        /// <summary>
        /// True when MFR is set and none of the other high-byte flags, nor BUSY, VOUT_OV, IOUT_OC,
        /// VIN_UV, TEMPERATURE or CML, is set. OFF and NONE_OF_THE_ABOVE are ignored, so 0x1040 and
        /// 0x1001 give true while 0x1004 gives false.
        /// </summary>
        public bool OnlyFaultIsMfr
        {
            get
            {
                return Mfr && !( VOut       
                              || IOutPOut 
                              || Input      
                              || PowerNotGood 
                              || Fans       
                              || Other      
                              || Unknown
                              || mStatusByte.Busy        
                              || mStatusByte.VOutOV     
                              || mStatusByte.IOutOc      
                              || mStatusByte.VInUV       
                              || mStatusByte.Temperature 
                              || mStatusByte.Cml);
            }
        }


        /// <summary>
        /// The raw 16-bit word from Create, kept for ToString's zero check and hex prefix.
        /// </summary>
        ushort _wordVal;

        #region Create
        public static StatusWord Create(ushort word)
        {
            StatusWord statusWord = new StatusWord();
            // The low byte comes from masking with 0x00ff and the high byte from shifting right by
            // 8. For example, 0x8040 gives a high byte of 0x80 (VOUT) and a low byte of 0x40
            // (OFF).
            statusWord.mStatusByte = StatusByte.Create((byte)(word & 0x00ff));
            statusWord.mStatusWordHigh = StatusWordHigh.Create((byte)(word >> 8));
            statusWord._wordVal = word;
            return statusWord;
        }

        /// <summary>
        /// Formats the raw word as four hex digits followed by the set flag names, high byte first.
        /// For example, 0 gives "(0x0000) None" and 0x8040 gives "(0x8040) Vout,Off".
        /// </summary>
        public override string ToString()
        {
            string summary = string.Empty;

            if (_wordVal == 0)
            {
                summary = "None";

            }
            else
            {
                summary += (VOut ? "Vout" : "");
                summary += (IOutPOut ? ",IOUT_POUT" : "");
                summary += (Input ? ",INPUT" : "");
                summary += (Mfr ? ",MFR" : "");
                summary += (PowerNotGood ? ",PowerNotGood" : "");
                summary += (Fans ? ",FANS" : "");
                summary += (Other ? ",OTHER" : "");
                summary += (Unknown ? ",UNKNOWN" : "");
                summary += (Busy ? ",BUSY" : "");
                summary += (Off ? ",Off" : "");
                summary += (VOutOV ? ",VOUT_OV" : "");
                summary += (IOutOc ? ",IOutOc" : "");
                summary += (VInUV ? ",VIN_UV" : "");
                summary += (Temperature ? ",TEMPERATURE" : "");
                summary += (Cml ? ",CML" : "");
                summary += (NoneOfTheAbove ? ",NONE_OF_THE_ABOVE" : "");
            }

            return String.Format("(0x{0:X4}) {1}", _wordVal, summary);
        }
        #endregion

        #endregion


    }

    public class StatusWordHigh
    {
        #region Definitions

        /// <summary>
        /// Bit layout of the full 16-bit word. The high byte repeats eStatusWordHigh shifted left
        /// by 8, and the low byte repeats eStatusByte.
        /// </summary>
        [Flags]
        public enum eStatusWord
        {
            VOUT =                      0x8000,
            IOUT_POUT =                 0x4000,
            INPUT =                     0x2000,
            MFR =                       0x1000,
            POWER_GOOD_NEGATED =        0x0800,
            FANS =                      0x0400, 
            OTHER =                     0x0200,
            UNKNOWN =                   0x0100,

            BUSY =                      0x0080,
             [BooleanColorsWarnWhenHi()]
            OFF =                       0x0040,
            VOUT_OV =                   0x0020,
            IOUT_OC =                   0x0010,
            VIN_UV =                    0x0008,
            TEMPERATURE =               0x0004,
            CML =                       0x0002,
            NONE_OF_THE_ABOVE =         0x0001,
        }

        /// <summary>
        /// Flags of the high byte alone, with the values Create receives after the word is shifted
        /// right by 8.
        /// </summary>
        [Flags]
        public enum eStatusWordHigh
        {
            VOUT =               0x80,
            IOUT_POUT =          0x40,
            INPUT =              0x20,
            MFR =                0x10,
            POWER_GOOD_NEGATED = 0x08,
            FANS =               0x04,
            OTHER =              0x02,
            UNKNOWN =            0x01,
        }
        #endregion

        /// <summary>
        /// Holds the byte as cast in Create; nothing in this class changes it afterward.
        /// </summary>
        eStatusWordHigh mStatusWordHigh;

        #region Constructors
        StatusWordHigh()
        {

        }
        #region Create
        public static StatusWordHigh Create(byte b)
        {
            StatusWordHigh statusWordHigh = new StatusWordHigh();
            statusWordHigh.mStatusWordHigh = (eStatusWordHigh)b;
            return statusWordHigh;
        }
        #endregion
        #endregion
        /// <summary>
        /// True only when every bit of mask is set, so a multi-bit mask is an all-of test;
        /// mAnyBitsSet is the any-of counterpart.
        /// </summary>
        bool mBitsSet(eStatusWordHigh mask) { return ((mStatusWordHigh & mask) == mask); }

        #region Properties
        public bool VOut { get {return mBitsSet(eStatusWordHigh.VOUT);}}
        public bool IOutPOut { get {return mBitsSet(eStatusWordHigh.IOUT_POUT);}}
        public bool Input { get { return mBitsSet(eStatusWordHigh.INPUT); }}
        public bool Mfr { get {return mBitsSet(eStatusWordHigh.MFR);} }
        /// <summary>
        /// Returns the POWER_GOOD_NEGATED bit, so true means that bit is set.
        /// </summary>
        public bool PowerGood { get { return mBitsSet(eStatusWordHigh.POWER_GOOD_NEGATED);}}
        public bool Fans { get {return mBitsSet(eStatusWordHigh.FANS );}}
        public bool Other { get {return mBitsSet(eStatusWordHigh.OTHER);}}
        public bool Unknown { get {return mBitsSet(eStatusWordHigh.UNKNOWN);}}
        
        /// <summary>
        /// The mask covers all eight bits, so this is true for any nonzero byte, for example 0x08
        /// alone.
        /// </summary>
        public bool AnyFaults { get { return mAnyBitsSet(eStatusWordHigh.VOUT |
                                                eStatusWordHigh.IOUT_POUT |
                                                eStatusWordHigh.INPUT |
                                                eStatusWordHigh.MFR |
                                                eStatusWordHigh.POWER_GOOD_NEGATED |
                                                eStatusWordHigh.FANS |
                                                eStatusWordHigh.OTHER |
                                                eStatusWordHigh.UNKNOWN);
        } }
        #endregion
        bool mAnyBitsSet(eStatusWordHigh bitsToCheck) { return !((mStatusWordHigh & bitsToCheck) == 0); }
    }



    /// <summary>
    /// Low byte of the status word, also used on its own by QuanelinPmbusStatusWord.
    /// </summary>
    public class StatusByte
    {
        #region Definitions

        [Flags]
        public enum eStatusByte
        {
            BUSY =              0x80,
            [BooleanColorsWarnWhenHi()]
            OFF =               0x40,
            VOUT_OV =           0x20,
            IOUT_OC =           0x10,
            VIN_UV =            0x08,
            TEMPERATURE =       0x04,
            CML =               0x02,
            NONE_OF_THE_ABOVE = 0x01,
        }
        #endregion

        eStatusByte mStatusByte;

        #region Constructors
        StatusByte()
        {

        }
        bool mBitsSet(eStatusByte mask) { return ((mStatusByte & mask) == mask); }

        #region Create
        public static StatusByte Create(byte b)
        {
            StatusByte statusByte = new StatusByte();
            // Each of the eight bits has a named flag, so the cast keeps every bit of the byte.
            statusByte.mStatusByte = (eStatusByte)b;
            return statusByte;
        }
        #endregion
        #endregion

        #region Properties
        public bool Busy { get { return mBitsSet(eStatusByte.BUSY); } }
        public bool Off
        {
            get { return mBitsSet(eStatusByte.OFF); }
            set { mSetBit(eStatusByte.OFF); }
        }

        /// <summary>
        /// ORs bitToSet into mStatusByte, so it can set bits but never clear them.
        /// </summary>
        void mSetBit(eStatusByte bitToSet)
        {
            mStatusByte = (mStatusByte | bitToSet);
        }
        public bool VOutOV { get { return mBitsSet(eStatusByte.VOUT_OV); } }
        public bool IOutOc { get { return mBitsSet(eStatusByte.IOUT_OC); } }
        public bool VInUV { get { return mBitsSet(eStatusByte.VIN_UV); } }
        public bool Temperature { get { return mBitsSet(eStatusByte.TEMPERATURE); } }
        public bool Cml { get { return mBitsSet(eStatusByte.CML); } }
        public bool NoneOfTheAbove { get { return mBitsSet(eStatusByte.NONE_OF_THE_ABOVE); } }

        /// <summary>
        /// ~OFF selects every bit except 0x40, so AnyFaults is true for any other set bit. For
        /// example, 0x40 gives false and 0x44 gives true.
        /// </summary>
        public bool AnyFaults { get { return mAnyBitsSet(~eStatusByte.OFF); } }
        /// <summary>
        /// OFF is the only bit treated as a warning.
        /// </summary>
        public bool AnyWarns { get { return Off; } }
        /// <summary>
        /// Uses the [Flags] enum format, which joins the set flag names with commas, so 0x44 lists
        /// TEMPERATURE and OFF. Zero prints as "0" because no flag has the value zero.
        /// </summary>
        public override string ToString() { return mStatusByte.ToString(); }

        #endregion
        bool mAnyBitsSet(eStatusByte bitsToCheck) { return !((mStatusByte & bitsToCheck) == 0); }

    }

    /// <summary>
    /// Manufacturer common status byte, decoded with the same cast-and-mask pattern as StatusByte.
    /// The BooleanDescriptions and BooleanColors attributes on each flag carry per-bit display text
    /// and color rules.
    /// </summary>
    public class MfrCommon
    {
        #region Definitions

        [Flags]
        public enum eMfrCommon
        {
            [BooleanDescriptions("0x1 (This chip is NOT driving ALERTB)", "0x0 (This chip IS driving ALERTB or does not support this bit)")]
            [BooleanColorsBadWhenLo()]
            CHIP_NOT_DRIVING_ALERT = 0x80, 
            [BooleanColorsWarnWhenLo()]
            [BooleanDescriptions("0x1 (This chip is NOT busy)", "0x0 (This chip IS busy)")]
            CHIP_NOT_BUSY = 0x40,
            [BooleanColorsInertBit()]
            [BooleanDescriptions("0x1 (RESERVED)", "0x0 (RESERVED)")]
            RESERVED5 = 0x20,
            [BooleanDescriptions("0x1 (RESERVED)", "0x0 (RESERVED)")]
            [BooleanColorsInertBit()]
            RESERVED4 = 0x10,
            [BooleanColorsInertBit()]
            [BooleanDescriptions("0x1 (RESERVED)", "0x0 (RESERVED)")]
            RESERVED3 = 0x08,
            [BooleanColorsInertBit()]
            [BooleanDescriptions("0x1 (RESERVED)", "0x0 (RESERVED)")]
            RESERVED2 = 0x04,
            [BooleanColorsWarnWhenHi()]
            [BooleanDescriptions("0x1 (SHARE_CLK is Low)", "0x0 (SHARE_CLK is Running)")]
            SHARE_CLK_LOW = 0x02,
            [BooleanDescriptions("0x1 (WP pin is HI -- Hardware Write Protected)", "0x0 (WP pin is LO)")]
            WP_PIN = 0x01,
        }
        #endregion

        eMfrCommon mMfrCommon;

        #region Constructors
        MfrCommon()
        {

        }
        bool mBitsSet(eMfrCommon mask) { return ((mMfrCommon & mask) == mask); }

        #region Create
        public static MfrCommon Create(byte b)
        {
            MfrCommon mfrCommon = new MfrCommon();
            mfrCommon.mMfrCommon = (eMfrCommon)b;
            return mfrCommon;
        }
        #endregion
        #endregion

        #region Properties
        public bool share_clk_low { get { return mBitsSet(eMfrCommon.SHARE_CLK_LOW); } }
        public bool wp_pin 
        {
            get { return mBitsSet(eMfrCommon.WP_PIN); }
            set { mSetBit(eMfrCommon.WP_PIN); }
        }

        void mSetBit(eMfrCommon bitToSet)
        {
            mMfrCommon = (mMfrCommon | bitToSet);
        }

        /// <summary>
        /// No bit of this byte is reported as a fault, and SHARE_CLK_LOW is the only warning.
        /// </summary>
        public bool AnyFaults { get { return false; } }
        public bool AnyWarns { get { return share_clk_low; } }

        #endregion
        bool mAnyBitsSet(eMfrCommon bitsToCheck) { return !((mMfrCommon & bitsToCheck) == 0); }

        /// <summary>
        /// Translates the byte into eChannelFaults, and SHARE_CLK_LOW (0x02) is the only bit
        /// mapped. So 0x03 yields just SHARE_CLK_LOW, and 0x01 yields None.
        /// </summary>
        public eChannelFaults GetChannelFaults()
        {
            eChannelFaults retVal = eChannelFaults.None;

            if (share_clk_low)
	        {
                retVal |= eChannelFaults.SHARE_CLK_LOW;
	        }

            return retVal;
        }
    }
}
