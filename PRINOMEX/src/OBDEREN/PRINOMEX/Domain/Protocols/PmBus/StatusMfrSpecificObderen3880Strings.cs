/*
 * Constant display strings grouped by class: manufacturer-specific status and MFR_PADS texts for
 * the Obderen3880, GPIO-response texts, generic enum-bit texts and a status-byte busy text.
 * Nothing here computes anything. Judging by the paired wording, the True member describes a set
 * bit and the False member a clear one. The string form varies by class: some have no bit prefix,
 * some use "0x1 (...)" and the GPIO-response ones use "(0x1) ...".
 */
using System;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// A grouping class for constant strings to be used in the Status-Mfr-Specific as described in the
    /// OBDEREN3880 datasheet (Rev. B)
    /// </summary>
    public class StatusMfrSpecificObderen3880Strings
    {
        #region Descriptions of Values

        /// <summary>
        /// Unlike the Obderen2978 status and pad strings, these Obderen3880 status texts carry no
        /// 0x1/0x0 prefix.
        /// </summary>
        public const string strOTFaultTrue = "Internal Temp is above MFR_OT_FAULT_LIMIT, the temperature allowed for proper PWM operation";
        public const string strOTFaultFalse = "Internal Temp is OK";


        /// <summary>
        /// Names the limit that matters for STORE_USER_ALL, which is a different limit from the PWM
        /// one in the fault text above.
        /// </summary>
        public const string strOTWarnTrue = "Internal Temp is above MFR_OT_WARN_LIMIT, the temperature allowed for the STORE_USER_ALL operation";
        public const string strOTWarnFalse = "Internal Temp is not above MFR_OT_WARN_LIMIT";


        public const string strFactoryTrimCRCFaultTrue = "Factory Trim Area NVM CRC Fault Occurred";
        public const string strFactoryTrimCRCFaultFalse = "Factory Trim Area of NVM OK";


        public const string strPLLUnlockFaultTrue = "PLL Unlock Fault Occurred";
        public const string strPLLUnlockFaultFalse = "PLL Lock OK";


        public const string strConfigurationResistorFaultTrue = "Configuration Resistor Detection Fault Occurred";
        public const string strConfigurationResistorFaultFalse = "Configuration Resistor Detection OK";


        public const string strShareClkTimeoutTrue = "SHARE_CLK Timeout detected";
        public const string strShareClkTimeoutFalse = "NO SHARE_CLK Timeout detected";


        /// <summary>
        /// Several False texts in this class are just "OK" rather than restating the condition.
        /// </summary>
        public const string strEEPROMChecksumFaultTrue = "Internal check-sum tests FAILED at power-up or RESET";
        public const string strEEPROMChecksumFaultFalse = "OK";


        public const string strGpiobPinAssertedLowTrue = "GPIOB pin asserted low";
        public const string strGpiobPinAssertedLowFalse = "GPIOB pin NOT asserted low";
 

        public const string strEEPROMRestoreFaultTrue = "RESTORE_USER_ALL operation was commanded a channel was active";
        public const string strEEPROMRestoreFaultFalse = "OK";


        public const string strEEPROMInternalRestoreFaultTrue = "The contents of the EEPROM did not properly restore the internal contents of the device";
        public const string strEEPROMInternalRestoreFaultFalse = "OK";


        /// <summary>
        /// This True text reports that a fault log exists, and its False text is "OK".
        /// </summary>
        public const string strFaultLogPresentTrue = "Fault Log Present";
        public const string strFaultLogPresentFalse = "OK";


        public const string strVDD33OVOrUVFaultTrue = "VDD33 UV or OV Fault";
        public const string strVDD33OVOrUVFaultFalse = "OK";





        #endregion
    }

    /// <summary>
    /// A grouping class for constant strings to be used in the MFR_PADS as described in the
    /// OBDEREN3880 datasheet (Rev. B)
    /// </summary>
    public class MfrPadsObderen3880Strings
    {
        #region Descriptions of Values

        /// <summary>
        /// The Ng members describe a pad this chip drives low, while the plain Run and Gpio members
        /// further down describe the level currently on the pad.
        /// </summary>
        public const string strAlertNgTrue = "OBDEREN3880 is driving ALERTB lo";
        public const string strAlertNgFalse = "OBDEREN3880 is NOT driving ALERTB lo";

        public const string strPowerGood1True = "POWER_GOOD1 is true";
        public const string strPowerGood1False = "POWER_GOOD1 is false";

        public const string strPowerGood0True = "POWER_GOOD0 is true";
        public const string strPowerGood0False = "POWER_GOOD0 is false";

        public const string strRun1NgTrue = "OBDEREN3880 is driving RUN1 lo";
        public const string strRun1NgFalse = "OBDEREN3880 is NOT driving RUN1 lo";

        public const string strRun0NgTrue = "OBDEREN3880 is driving RUN0 lo";
        public const string strRun0NgFalse = "OBDEREN3880 is NOT driving RUN0 lo";

        /// <summary>
        /// These are level texts, where true means the pad reads high.
        /// </summary>
        public const string strRun1True = "RUN1 is currently hi";
        public const string strRun1False = "RUN1 is currently lo";

        public const string strRun0True = "RUN0 is currently hi";
        public const string strRun0False = "RUN0 is currently lo";


        /// <summary>
        /// True means the chip itself is pulling GPIO1B low, as opposed to strGpio1BTrue, which
        /// reports the pad level.
        /// </summary>
        public const string strSetGpio1BNgTrue = "OBDEREN3880 is driving GPIO1B lo";
        public const string strSetGpio1BNgFalse = "OBDEREN3880 is NOT driving GIPIO1B lo";

        public const string strSetGpio0BNgTrue = "OBDEREN3880 is driving GPIO0B low";
        public const string strSetGpio0BNgFalse = "OBDEREN3880 is NOT driving GIPIO0B low";

        public const string strGpio1BTrue = "GPIO1B is currently hi";
        public const string strGpio1BFalse = "GPIO1B is currently lo";

        public const string strGpio0BTrue = "GPIO0B is currently hi";
        public const string strGpio0BFalse = "GPIO0B is currently lo";


        /// <summary>
        /// OV and UV have separate pairs here, while the status class above reports them in one
        /// combined VDD33 pair.
        /// </summary>
        public const string strVdd33OVFaultTrue = "VDD33 OV Fault";
        public const string strVdd33OVFaultFalse = "No VDD33 OV Fault";

        public const string strVdd33UVFaultTrue = "VDD33 UV Fault";
        public const string strVdd33UVFaultFalse = "No VDD33 UV Fault";


        #endregion
    }

    /// <summary>
    /// A grouping class for constant strings to be used in the MFR_GPIO_RESPONSE
    /// OBDEREN3880 datasheet (Rev. B)
    /// </summary>
    public class MfrGpioFaultEnableObderen3880Strings
    {
        #region Descriptions of Values

        /// <summary>
        /// The GPIO1 texts have no bit prefix, while the GPIO*B texts below start with "(0x1)" or
        /// "(0x0)".
        /// </summary>
        public const string assertGPIO1True = "Asserts GPIO1 low on fault";
        public const string doNotAffectGPIO1 = "Does Not Affect on GPIO1";

        public const string assertGPIO1WhenChannel1PowergoodLoTrue = "Asserts GPIO1 low when Channel1 POWER_GOOD is not true";
        public const string assertGPIO1WhenChannel0PowergoodLoTrue = "Asserts GPIO1 low when Channel0 POWER_GOOD is not true";

        public const string assertGPIOXWhenChannel1PowergoodLoTrue = "(0x1) Asserts GPIO*B low when Channel1 POWER_GOOD is not true";
        public const string assertGPIO0WhenChannel0PowergoodLoTrue = "(0x1) Asserts GPIO*B low when Channel0 POWER_GOOD is not true";

        /// <summary>
        /// The 12.5% of VOUT_COMMAND decay threshold is part of the fixed text.
        /// </summary>
        public const string assertVoutEnableWhileNotDecayedTrue = "(0x1) Asserts GPIO*B low when VOUT would be enabled but VOUT has not decayed below 12.5% of VOUT_COMMAND";

        /// <summary>
        /// assertGPIOXTrue and doNotAffectGPIOX form the on-fault pair for GPIO*B: 0x1 asserts the
        /// pin low and 0x0 leaves it unaffected.
        /// </summary>
        public const string assertGPIOXTrue = "(0x1) Asserts GPIO*B low on fault";
        public const string doNotAffectGPIOX = "(0x0) Does Not Affect on GPIO*B";
        #endregion
    }

    /// <summary>
    /// A grouping class for constant strings to be used in enums 
    /// </summary>
    public class EnumStrings
    {
        /// <summary>
        /// EnumStrings pairs use the "0x1 (...)" form, with the True text for a set bit.
        /// </summary>
        public const string strPageFFMaskTrue = "0x1 (Respond to PAGE=FF)";
        public const string strPageFFMaskFalse = "0x0 (Ignore PAGE=FF)";

        public const string strPropagateTrue = "0x1 (Propagate)";
        public const string strPropagateFalse = "0x0 (Don't Propagate)";

        public const string strPowerGoodEnTrue = "0x1 (Affect POWER_GOOD)";
        public const string strPowerGoodEnFalse = "0x0 (Don't Affect POWER_GOOD)";

        /// <summary>
        /// The four VINEN pairs differ only in the condition that pulls VINEN low when the bit is
        /// 1: VOUT_OV, IOUT_OC, IOUT_UC or VOUT_UV.
        /// </summary>
        public const string strVinenOVResponseTrue = "0x1 (Pull VINEN Lo on VOUT_OV)";
        public const string strVinenOVResponseFalse = "0x0 (No Action on VOUT_OV)";

        public const string strVinenOCResponseTrue = "0x1 (Pull VINEN Lo on IOUT_OC)";
        public const string strVinenOCResponseFalse = "0x0 (No Action on IOUT_OC)";

        public const string strVinenUCResponseTrue = "0x1 (Pull VINEN Lo on IOUT_UC)";
        public const string strVinenUCResponseFalse = "0x0 (No Action on IOUT_UC)";

        public const string strVinenUVResponseTrue = "0x1 (Pull VINEN Lo on VOUT_UV)";
        public const string strVinenUVResponseFalse = "0x0 (No Action on VOUT_UV)";
    }

    /// <summary>
    /// A grouping class for constant strings to be used in common commands
    /// </summary>
    public class StatusByteStrings
    {
        /// <summary>
        /// A single busy-bit pair, where 0x1 means the device reports busy.
        /// </summary>
        public const string strBusyTrue = "0x1 (Device is Busy)";
        public const string strBusyFalse = "0x0 (Device is NOT Busy)";
    }
}
