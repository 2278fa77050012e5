/*
 * Holds fixed string names (test phases, a fixture file name and node-status keys) and the colour
 * scheme used to paint single status bits. ColorDefs pairs each kind of bit with a BoolColorDef of
 * two abstract eStatusColor values. Lookup selects one of those pairs by an eColorDef value, and
 * GetColor resolves an eStatusColor to an actual Color at display time. Good, warn and bad colours
 * come from AppPreferences on every call. Pad, inert and normal colours are fixed.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using OBDEREN.PRINOMEX.PropertyStuff;

namespace OBDEREN.PRINOMEX
{
  public class PmbusConstants
    {
        /// <summary>
        /// The private constructor blocks instances, so every member is used statically.
        /// </summary>
        PmbusConstants() { } // no instances.

        public static readonly string GLOBAL = "Global";
        public static readonly string ACCEPTANCE = "Acceptance";
        public static readonly string FAILURE = "Failure";
        public static readonly string FIXTURE_LIBRARY_FILE = "FixtureLibrary.xml";
        public static readonly string GRAY = "Gray";
        public static readonly string IGNORED = "Ignored";
        public static readonly string REGRESSION = "Regression";
        public static readonly string SET_UP = "SetUp";
        public static readonly string SUCCESS = "Success";
        public static readonly string TEAR_DOWN = "TearDown";
        public static readonly string VIEW = "View";
        /// <summary>
        /// Unlike the other names, THREE and LOST are not readonly, so any code can reassign them.
        /// </summary>
        public static string THREE = "Three";
        public static string LOST = "Lost";
        /// <summary>
        /// Keys for a node's online state. The status variants combine good, bad or warn with
        /// output on or off.
        /// </summary>
        public static readonly string NODE_OFFLINE = "node-offline";
        public static readonly string NODE_LOOKING = "node-looking";
        public static readonly string NODE_NOT_FOUND = "node-not-found";
        public static readonly string NODE_ONLINE_STATUS_UNKOWN = "node-online-status-unknown";
        public static readonly string NODE_ONLINE_STATUS_GOOD_OUTPUT_OFF = "node-online-status-good-output-off";
        public static readonly string NODE_ONLINE_STATUS_GOOD_OUTPUT_ON = "node-online-status-good-output-on";
        public static readonly string NODE_ONLINE_STATUS_BAD_OUTPUT_OFF = "node-online-status-bad-output-off";
        public static readonly string NODE_ONLINE_STATUS_BAD_OUTPUT_ON = "node-online-status-bad-output-on";
        public static readonly string NODE_ONLINE_STATUS_WARN_OUTPUT_OFF = "node-online-status-warn-output-off";
        public static readonly string NODE_ONLINE_STATUS_WARN_OUTPUT_ON = "node-online-status-warn-output-on";

        public class ColorDefs
        {
            /// <summary>
            /// There is one enumerator for each static BoolColorDef field below, and cLookup maps
            /// each enumerator to the field of the same name.
            /// </summary>
            public enum eColorDef { BitBadWhenHiColors, BitBadWhenLoColors, BooleanColorsInertBit,
                BitWarnWhenLoColors, BitWarnWhenHiColors, BitSignalPadColors, BitNiceWhenHiColors }

            /// <summary>
            /// Fixed colours returned by GetColor for the Normal, pad and inert cases. They do not
            /// follow user preferences.
            /// </summary>
            public static readonly Color NormalColor = Color.Black;

            public static readonly Color PadLoColor = Color.Blue;
            public static readonly Color PadHiColor = Color.LimeGreen;

            public static readonly Color InertColor = Color.Gray;

            public static readonly BoolColorDef BitBadWhenHiColors = new BoolColorDef(eStatusColor.GoodColor, eStatusColor.BadColor);
            public static readonly BoolColorDef BitBadWhenLoColors = new BoolColorDef(eStatusColor.BadColor, eStatusColor.GoodColor);

            public static readonly BoolColorDef BitWarnWhenLoColors = new BoolColorDef(eStatusColor.WarnColor, eStatusColor.GoodColor);
            public static readonly BoolColorDef BitWarnWhenHiColors = new BoolColorDef(eStatusColor.GoodColor, eStatusColor.WarnColor);

            /// <summary>
            /// Both states of an inert bit use the inert colour, so the bit looks the same whether
            /// it is set or clear.
            /// </summary>
            public static readonly BoolColorDef BooleanColorsInertBit = new BoolColorDef(eStatusColor.InertColor, eStatusColor.InertColor);

            public static readonly BoolColorDef BitSignalPadColors= new BoolColorDef(eStatusColor.PadLoColor, eStatusColor.PadHiColor);
            public static readonly BoolColorDef BitNiceWhenHiColors= new BoolColorDef(eStatusColor.Normal, eStatusColor.GoodColor);

            /// <summary>
            /// Abstract colour roles. GetColor turns them into concrete colours, so the choice
            /// between preference and fixed colours lives in one place.
            /// </summary>
            public enum eStatusColor
            {
                PadLoColor, PadHiColor, GoodColor, WarnColor, BadColor, InertColor, Normal
            }

            /// <summary>
            /// Indexer from eColorDef to its BoolColorDef. For example,
            /// Lookup[eColorDef.BitBadWhenLoColors] returns BitBadWhenLoColors. A value outside the
            /// enum, such as one cast from an int, throws NotImplementedException.
            /// </summary>
            public class cLookup
            {
                public BoolColorDef this[eColorDef def]
                {
                    get
                    {
                        switch (def)
                        {
                            case eColorDef.BitBadWhenHiColors:
                                return BitBadWhenHiColors;
                            case eColorDef.BitBadWhenLoColors:
                                return BitBadWhenLoColors;
                            case eColorDef.BooleanColorsInertBit:
                                return BooleanColorsInertBit;
                            case eColorDef.BitWarnWhenLoColors:
                                return BitWarnWhenLoColors;
                            case eColorDef.BitWarnWhenHiColors:
                                return BitWarnWhenHiColors;
                            case eColorDef.BitSignalPadColors:
                                return BitSignalPadColors;
                            case eColorDef.BitNiceWhenHiColors:
                                return BitNiceWhenHiColors;
                            
                            default:
                                throw new System.NotImplementedException("Invalid eColorDef value");
                        }
                    }
                }
            }

            /// <summary>
            /// Shared instance. cLookup holds no state, so one instance serves every caller.
            /// </summary>
            public static cLookup Lookup = new cLookup();

            /// <summary>
            /// Reads the preference colours on each call, so a change in AppPreferences shows up
            /// the next time a bit is painted.
            /// </summary>
            public static Color GetColor(eStatusColor statusColor)
            {
                switch (statusColor)
                {
                    case eStatusColor.BadColor:
                        return global::PRINOMEX.PropertyStuff.AppPreferences.Instance.TelemetryFaultForeColor;
                    case eStatusColor.GoodColor:
                        return global::PRINOMEX.PropertyStuff.AppPreferences.Instance.TelemetryGoodForeColor;
                    case eStatusColor.InertColor:
                        return InertColor;
                    case eStatusColor.PadHiColor:
                        return PadHiColor;
                    case eStatusColor.PadLoColor:
                        return PadLoColor;
                    case eStatusColor.WarnColor:
                        return global::PRINOMEX.PropertyStuff.AppPreferences.Instance.TelemetryWarnForeColor;
                    case eStatusColor.Normal:
                        return NormalColor;
                    default:
                        // Reached only for a value outside eStatusColor.
                        throw new System.NotImplementedException();
                }
            }
        }
    }
}
