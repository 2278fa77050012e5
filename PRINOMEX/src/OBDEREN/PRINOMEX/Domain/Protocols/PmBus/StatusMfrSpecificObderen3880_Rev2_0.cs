/*
 * Decodes the revised 8-bit manufacturer status byte, where bit 0x08 reports a stored fault log
 * and bit 0x04 a VDD33 voltage fault. The fault-log bit is left out of the fault mask and is
 * reported only as a warning, so AllClear, and with it AnyFaults, ignores it. GetChannelFaults
 * turns the set properties into the matching eChannelFaults flags. Unlike AllClear, ToString tests
 * the raw byte for zero, so a byte holding only the fault-log bit still prints its flags.
 */
using System;
using System.Text;
using OBDEREN.PRINOMEX.PropertyStuff;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public class StatusMfrSpecificObderen3880_Rev2_0
    {
        #region status register bits

        /// <summary>
        /// Every member except FAULT_LOG_PRESENT is bad-when-hi, which matches the 0xf7 fault mask
        /// below.
        /// </summary>
        [Flags]
        public enum eStatusMfrSpecificObderen3880_Rev2_0 : int
        {
            [BooleanColorsBadWhenHi]
            [BooleanDescriptions("Internal Temp is above MFR_OT_FAULT_LIMIT, the temperature allowed for proper PWM operation", "Internal Temp is OK")]
            OT_FAULT = 0x80,

            [BooleanColorsBadWhenHi]
            [BooleanDescriptions("Internal Temp is above MFR_OT_WARN_LIMIT, the temperature allowed for the STORE_USER_ALL operation", "Internal Temp is not above MFR_OT_WARN_LIMIT")]
            OT_WARN = 0x40,

            [BooleanColorsBadWhenHi]
            [BooleanDescriptions("Factory Trim Area NVM CRC Fault Occurred", "Factory Trim Area of NVM OK")]
            FACTORY_TRIM_CRC_FAULT = 0x20,

            [BooleanColorsBadWhenHi]
            [BooleanDescriptions("PLL Unlock Fault Occurred", "PLL Lock OK")]
            PLL_UNLOCK_FAULT = 0x10,

            [BooleanColorsWarnWhenHi]
            [BooleanDescriptions("Fault Log Present", "OK")]
            FAULT_LOG_PRESENT = 0x08,

            [BooleanColorsBadWhenHi]
            [BooleanDescriptions("VDD33 UV or OV Fault", "OK")]
            VDD33_OV_OR_UV_FAULT = 0x04,

            [BooleanColorsBadWhenHi]
            [BooleanDescriptions("SHARE_CLK Timeout detected", "NO SHARE_CLK Timeout detected")]
            SHARE_CLK_TIMEOUT = 0x02,

            [BooleanColorsBadWhenHi]
            [BooleanDescriptions("GPIOB pin asserted low", "GPIOB pin NOT asserted low")]
            GPIOB_ASSERTED_LO = 0x01,
        }

        #endregion

        #region properties

        /// <summary>
        /// The raw status byte, set once by Create.
        /// </summary>
        private eStatusMfrSpecificObderen3880_Rev2_0 mStatusMfrSpecific;

        #endregion

        #region construction

        /// <summary>
        /// Private, so instances come only from Create.
        /// </summary>
        private StatusMfrSpecificObderen3880_Rev2_0() { }

        /// <summary>
        /// True only if every bit of mask is set; the properties each pass a single bit.
        /// </summary>
        private bool mBitsSet(eStatusMfrSpecificObderen3880_Rev2_0 mask)
        {
            return (this.mStatusMfrSpecific & mask) == mask;
        }

        public static StatusMfrSpecificObderen3880_Rev2_0 Create(byte b)
        {
            // Any byte is accepted, and all eight bits have names.
            return new StatusMfrSpecificObderen3880_Rev2_0() { mStatusMfrSpecific = (eStatusMfrSpecificObderen3880_Rev2_0) b };
        }
        #endregion

        /// <summary>
        /// 0xf7 is every bit except 0x08, FAULT_LOG_PRESENT.
        /// </summary>
        private byte _faultBits  = 0xf7; 
        /// <summary>
        /// For example, 0x08 masks to 0 and is clear, while 0x0C masks to 0x04, the VDD33 fault,
        /// and is not clear.
        /// </summary>
        public bool AllClear { get { return ((byte)mStatusMfrSpecific & _faultBits) == 0x00; } }

        public override string ToString()
        {
            // This compares the whole byte with zero, so 0x08 skips this return even though
            // AllClear is true for it, and it prints "(0x08) FAULT_LOG_PRESENT".
            if (this.mStatusMfrSpecific == 0) return "All Clear";
            var b = new StringBuilder();
            b.AppendFormat("(0x{0:X2}) {1}", (byte)mStatusMfrSpecific, mStatusMfrSpecific);

            return b.ToString();
        }

        #region properties

        public bool MFR_OT_FAULT                { get { return mBitsSet(eStatusMfrSpecificObderen3880_Rev2_0.OT_FAULT); } }
        public bool MFR_OT_WARN                 { get { return mBitsSet(eStatusMfrSpecificObderen3880_Rev2_0.OT_WARN); } }
        public bool FACTORY_TRIM_CRC_FAULT      { get { return mBitsSet(eStatusMfrSpecificObderen3880_Rev2_0.FACTORY_TRIM_CRC_FAULT); } }
        public bool PLL_UNLOCK_FAULT            { get { return mBitsSet(eStatusMfrSpecificObderen3880_Rev2_0.PLL_UNLOCK_FAULT); } }
        public bool FAULT_LOG_PRESENT           { get { return mBitsSet(eStatusMfrSpecificObderen3880_Rev2_0.FAULT_LOG_PRESENT); } }
        public bool VDD33_UV_OR_OV_FAULT        { get { return mBitsSet(eStatusMfrSpecificObderen3880_Rev2_0.VDD33_OV_OR_UV_FAULT); } }
        public bool SHARE_CLK_TIMEOUT           { get { return mBitsSet(eStatusMfrSpecificObderen3880_Rev2_0.SHARE_CLK_TIMEOUT); } }
        public bool GPIOB_ASSERTED_LO           { get { return mBitsSet(eStatusMfrSpecificObderen3880_Rev2_0.GPIOB_ASSERTED_LO); } }
        #endregion

        public bool AnyFaults                   { get { return !AllClear; } }
        /// <summary>
        /// The only warning source is the fault-log bit, which is the one bit outside the fault
        /// mask.
        /// </summary>
        public bool AnyWarns                    { get { return FAULT_LOG_PRESENT; } }

        /// <summary>
        /// Each set status property ORs its own flag into the result, starting from None. The
        /// result stays None only when none of the eight properties is set, and the order of the
        /// checks does not change it.
        /// </summary>
        public eChannelFaults GetChannelFaults()
        {
            var cf = eChannelFaults.None;
            if (FACTORY_TRIM_CRC_FAULT) cf |= eChannelFaults.FACTORY_TRIM_CRC_FAULT;
            if (FAULT_LOG_PRESENT) cf |= eChannelFaults.FAULT_LOG_PRESENT;
            if (GPIOB_ASSERTED_LO) cf |= eChannelFaults.GPIOB_ASSERTED_LO;
            if (MFR_OT_FAULT) cf |= eChannelFaults.MFR_OT_FAULT;
            if (MFR_OT_WARN) cf |= eChannelFaults.MFR_OT_WARN;
            if (PLL_UNLOCK_FAULT) cf |= eChannelFaults.PLL_UNLOCK_FAULT;
            // SHARE_CLK_TIMEOUT is reported under the eChannelFaults member named SHARE_CLK_LOW.
            if (SHARE_CLK_TIMEOUT) cf |= eChannelFaults.SHARE_CLK_LOW;
            if (VDD33_UV_OR_OV_FAULT) cf |= eChannelFaults.VDD33_UV_OR_OV_FAULT;
            return cf;
        }
    }
}
