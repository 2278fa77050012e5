/*
 * Display texts for the Obderen2978 pad-status bits: PWRGD and ALERTB drive, the four FAULTB drive
 * bits, the CONTROL0/CONTROL1 levels and the four FAULTB pad levels. Each bit gets a _true text
 * for a 1 and a _false text for a 0, in the "0x1 (...)"/"0x0 (...)" form. The wording matches the
 * BooleanDescriptions on Obderen2978MfrStatusPads.eStatusPads.
 */
namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public class StatusPadsObderen2978Strings
    {
        #region Descriptions of Values

        /// <summary>
        /// The drive pairs read inverted: the 0x1 text says the pad is NOT driven low, so 0 is the
        /// active state.
        /// </summary>
        public const string pwrgd_drive_true = "0x1 (PWRGD pad is NOT being driven low by this chip)";
        public const string pwrgd_drive_false = "0x0 (PWRGD pad IS being driven low by this chip)";

        public const string alertb_drive_true = "0x1 (ALERTB pad is NOT being driven low by this chip)";
        public const string alertb_drive_false = "0x0 (ALERTB pad IS being driven low by this chip)";

        /// <summary>
        /// The FAULTB drive texts run from 11 down to 00 here, the reverse of their bit order in
        /// the enum, where FAULTB00_DRIVE is highest at 0x2000.
        /// </summary>
        public const string faultb_drive_11_true = "0x1 (FAULTB11 pad is NOT being driven low by this chip)";

        public const string faultb_drive_11_false = "0x0 (FAULTB11 pad IS being driven low by this chip)";

        public const string faultb_drive_10_true = "0x1 (FAULTB10 pad is NOT being driven low by this chip)";

        public const string faultb_drive_10_false = "0x0 (FAULTB10 pad IS being driven low by this chip)";

        public const string faultb_drive_01_true = "0x1 (FAULTB01 pad is NOT being driven low by this chip)";
        public const string faultb_drive_01_false = "0x0 (FAULTB01 pad IS being driven low by this chip)";

        public const string faultb_drive_00_true = "0x1 (FAULTB00 pad is NOT being driven low by this chip)";
        public const string faultb_drive_00_false = "0x0 (FAULTB00 pad IS being driven low by this chip)";

        /// <summary>
        /// Only CONTROL0 and CONTROL1 have texts here, since the Obderen2978 enum has no CONTROL2
        /// or CONTROL3 bits.
        /// </summary>
        public const string control1_true = "0x1 (Logic 1 detected on CONTROL1 pad)";
        public const string control1_false = "0x0 (Logic 0 detected on CONTROL1 pad)";

        public const string control0_true = "0x1 (Logic 1 detected on CONTROL0 pad)";
        public const string control0_false = "0x0 (Logic 0 detected on CONTROL0 pad)";

        /// <summary>
        /// The pad-level pairs report the logic read on each FAULTB pad, whether or not this chip
        /// is driving it.
        /// </summary>
        public const string faultb11_true = "0x1 (Logic 1 detected on FAULTB11 pad)";
        public const string faultb11_false = "0x0 (Logic 0 detected on FAULTB11 pad)";

        public const string faultb10_true = "0x1 (Logic 1 detected on FAULTB10 pad)";
        public const string faultb10_false = "0x0 (Logic 0 detected on FAULTB10 pad)";

        public const string faultb01_true = "0x1 (Logic 1 detected on FAULTB01 pad)";
        public const string faultb01_false = "0x0 (Logic 0 detected on FAULTB01 pad)";

        public const string faultb00_true = "0x1 (Logic 1 detected on FAULTB00 pad)";
        public const string faultb00_false = "0x0 (Logic 0 detected on FAULTB00 pad)";
        #endregion
    }
}
