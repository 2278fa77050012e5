/*
 * Display texts for the bits of the Obderen2978 manufacturer-specific status register, as constant
 * pairs: the True string describes a 1 and the False string a 0.
 */
namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public class StatusMfrSpecificObderen2978Strings
    {
        #region Descriptions of Values

        /// <summary>
        /// Each pair starts with the bit value, as "0x1 (...)" or "0x0 (...)", the same form as the
        /// BooleanDescriptions texts on the pad-status enums.
        /// </summary>
        public const string strDischargeTrue = "0x1 (A VOUT discharge fault occurred while attempting to enter the ON State)";
        public const string strDischargeFalse = "0x0 (NO VOUT discharge fault has occured)";

        public const string strServoTargetReachedTrue = "0x1 (Servo target has been reached)";
        public const string strServoTargetReachedFalse = "0x0 (Servo target has NOT been reached)";

        public const string strDacConnectedTrue = "0x1 (DAC is connected and driving VDACP pin)";
        public const string strDacConnectedFalse = "0x0 (DAC is NOT Connected to VDACP pin)";

        /// <summary>
        /// The true text describes the result of an earlier servo operation ending at the DAC
        /// limit, not a present-moment state.
        /// </summary>
        public const string strDacSaturatedTrue = "0x1 (A previous servo operation terminated with maximum or minimum DAC value.)";
        public const string strDacSaturatedFalse = "0x0 (DAC is NOT Saturated)";

        public const string strVinenFaultedOffTrue = "0x1 (VIN_EN has been deasserted due to a fault)";
        public const string strVinenFaultedOffFalse = "0x0 (VIN_EN has NOT been deasserted due to a fault)";

        /// <summary>
        /// The FAULTBz1 and FAULTBz0 true texts send the user to F1 for more detail, which no other
        /// pair here does.
        /// </summary>
        public const string strFault1InTrue = "0x1 (FAULTBz1 response occurred : Press F1 to for more detail...)";
        public const string strFault1InFalse = "0x0 (No FAULTBz1 response occurred)";

        public const string strFault0InTrue = "0x1 (FAULTBz0 response occurred : Press F1 to for more detail...)";
        public const string strFault0InFalse = "0x0 (No FAULTBz0 response occurred)";

        public const string strWatchdogFaultTrue = "0x1 (A watchdog fault has occurred)";
        public const string strWatchdogFaultFalse = "0x0 (NO watchdog fault has occurred)";



        #endregion
    }
}
