/*
 * Decodes an 8-bit manufacturer status byte into named flags. Every bit is treated as a fault when
 * set, so AllClear holds only for a zero byte. AnyFaults is the inverse of AllClear, and AnyWarns
 * is always false, so even OT_WARN is reported as a fault. ToString gives "Empty" for a clear
 * byte, otherwise the hex byte and its set flag names.
 */
using System;
using System.Text;
using OBDEREN.PRINOMEX.PropertyStuff;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public class StatusMfrSpecificObderen3880
    {
        #region status register bits

        /// <summary>
        /// All eight bits carry the bad-when-hi colour, which matches the 0xff fault mask below.
        /// </summary>
        [Flags]
        public enum eStatusMfrSpecificObderen3880 : int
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

            [BooleanColorsBadWhenHi]
            [BooleanDescriptions("Configuration Resistor Detection Fault Occurred", "Configuration Resistor Detection OK")]
            CONFIG_RESISTOR_FAULT = 0x08,

            [BooleanColorsBadWhenHi]
            [BooleanDescriptions("Internal check-sum tests FAILED at power-up or RESET", "OK")]
            EEPROM_CHECKSUM_FAULT = 0x04,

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
        /// Holds the raw status byte, assigned only by Create.
        /// </summary>
        private eStatusMfrSpecificObderen3880 mStatusMfrSpecific;

        #endregion

        #region construction

        /// <summary>
        /// Private, so Create is the only entry point.
        /// </summary>
        private StatusMfrSpecificObderen3880() { }

        /// <summary>
        /// True only when every bit of mask is set; each property passes a single bit.
        /// </summary>
        private bool mBitsSet(eStatusMfrSpecificObderen3880 mask)
        {
            return (this.mStatusMfrSpecific & mask) == mask;
        }

        /// <summary>
        /// All 256 byte values are accepted, and every bit maps to a named member.
        /// </summary>
        public static StatusMfrSpecificObderen3880 Create(byte b)
        {
            return new StatusMfrSpecificObderen3880() { mStatusMfrSpecific = (eStatusMfrSpecificObderen3880) b};
        }

        #endregion

        /// <summary>
        /// 0xff covers every bit, so any set bit counts as a fault.
        /// </summary>
        private byte _faultBits = 0xff;

        /// <summary>
        /// For example, 0x40 (OT_WARN alone) masks to 0x40, so AllClear is false and AnyFaults is
        /// true.
        /// </summary>
        public bool AllClear { get { return ((byte)mStatusMfrSpecific & _faultBits) == 0x00; } }

        public override string ToString()
        {
            if (AllClear) return "Empty";
            var b = new StringBuilder();
            // X2 prints two hex digits, so 0x40 gives "(0x40) OT_WARN".
            b.AppendFormat("(0x{0:X2}) {1}", (byte)mStatusMfrSpecific, mStatusMfrSpecific);

            
            return b.ToString();

        }

        #region properties

        public bool MFR_OT_FAULT { get { return mBitsSet(eStatusMfrSpecificObderen3880.OT_FAULT); } }
        public bool MFR_OT_WARN { get { return mBitsSet(eStatusMfrSpecificObderen3880.OT_WARN); } }
        public bool FACTORY_TRIM_CRC_FAULT { get { return mBitsSet(eStatusMfrSpecificObderen3880.FACTORY_TRIM_CRC_FAULT); } }
        public bool PLL_UNLOCK_FAULT { get { return mBitsSet(eStatusMfrSpecificObderen3880.PLL_UNLOCK_FAULT); } }
        public bool CONFIG_RESISTOR_FAULT { get { return mBitsSet(eStatusMfrSpecificObderen3880.CONFIG_RESISTOR_FAULT); } }

        public bool EEPROM_CHECKSUM_FAULT { get { return mBitsSet(eStatusMfrSpecificObderen3880.EEPROM_CHECKSUM_FAULT); } }

        public bool SHARE_CLK_TIMEOUT { get { return mBitsSet(eStatusMfrSpecificObderen3880.SHARE_CLK_TIMEOUT); } }
        public bool GPIOB_ASSERTED_LO { get { return mBitsSet(eStatusMfrSpecificObderen3880.GPIOB_ASSERTED_LO); } }
        #endregion

        public bool AnyFaults { get { return ! AllClear; } }
        /// <summary>
        /// Always false, because 0xff leaves no bit to be treated as a warning.
        /// </summary>
        public bool AnyWarns { get { return false; } }
    }
}
