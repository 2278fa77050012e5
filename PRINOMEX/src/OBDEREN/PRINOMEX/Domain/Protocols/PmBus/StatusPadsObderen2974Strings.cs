/*
 * Display texts for the Obderen2974 FAULTB drive bits, the FAULTB pad levels and the
 * CONTROL2/CONTROL3 levels, as True/False pairs for a 1 and a 0. The wording matches the
 * BooleanDescriptions on the corresponding eStatusPads members in Obderen2974MfrStatusPads.
 */
namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public class StatusPadsObderen2974Strings
    {
        #region Descriptions of Values

        /// <summary>
        /// For drive bits, 1 means the chip is not pulling the pad low; the faultb1 and faultb0
        /// pairs below instead report the logic level read on the pad.
        /// </summary>
        public const string faultb_drive_1_true = "0x1 (FAULTB1 pad is NOT being driven low by this chip)";
        public const string faultb_drive_1_false = "0x0 (FAULTB1 pad IS being driven low by this chip)";

        public const string faultb_drive_0_true = "0x1 (FAULTB0 pad is NOT being driven low by this chip)";
        public const string faultb_drive_0_false = "0x0 (FAULTB0 pad IS being driven low by this chip)";

        public const string faultb1_true = "0x1 (Logic 1 detected on FAULTB1 pad)";
        public const string faultb1_false = "0x0 (Logic 0 detected on FAULTB1 pad)";

        public const string faultb0_true = "0x1 (Logic 1 detected on FAULTB0 pad)";
        public const string faultb0_false = "0x0 (Logic 0 detected on FAULTB0 pad)";

        /// <summary>
        /// CONTROL2 and CONTROL3 are level-only bits, with no drive pair.
        /// </summary>
        public const string control2_true = "0x1 (Logic 1 detected on CONTROL2 pad)";
        public const string control2_false = "0x0 (Logic 0 detected on CONTROL2 pad)";

        public const string control3_true = "0x1 (Logic 1 detected on CONTROL3 pad)";
        public const string control3_false = "0x0 (Logic 0 detected on CONTROL3 pad)";
        #endregion
    }
}
