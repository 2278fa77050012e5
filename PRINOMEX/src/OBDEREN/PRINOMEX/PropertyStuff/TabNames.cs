/*
 * Holds the display names of the application's tabs, the order the tabs are listed in, and the
 * mapping from a property category to its tab. GetTabNameForCategory compares the given name
 * against constants in Categories and returns a tab constant for the first group that matches. Any
 * other name comes back as given. SpecialConfigRegisters appears neither in TabOrder nor in that
 * mapping.
 */
using System.Collections.Generic;

namespace OBDEREN.PRINOMEX.PropertyStuff
{
    /// <summary>
    /// Class to hold constant strings matching our overvall tab names in the app.
    /// </summary>
    public class TabNames
    {
        #region Consts

        public const string AddressingAndWriteProtect = "Addressing/WP";
        public const string SpecialConfigRegisters = "Special";
        public const string PWM = "PWM Configuration";
        public const string OnOffMargin = "On/Off/Margin";
        public const string GeneralConfigurationRegisters = "General Config";
        public const string Voltage = "Voltage";
        public const string Current = "Current";
        public const string Temperature = "Temperature";
        public const string FaultResponses = "Fault Responses";
        public const string FaultSharing = "Fault Sharing";
        public const string WatchdogTimerLimits = "Watchdog/PGOOD";
        public const string Scratchpad = "Scratchpad";
        public const string Timing = "Timing";
        public const string Identification = "Identification";

        #endregion

        #region Tab order code

        /// <summary>
        /// Builds a new array and list on every read, so callers can sort or edit the result
        /// without affecting later reads. The list holds 13 tab names and leaves out
        /// SpecialConfigRegisters.
        /// </summary>
        public static List<string> TabOrder
        {
            get
            {
                string[] items = new string[] {
                    AddressingAndWriteProtect,
                    GeneralConfigurationRegisters,
                    OnOffMargin,
                    PWM,
                    Voltage,
                    Current,
                    Temperature,
                    Timing,
                    WatchdogTimerLimits,
                    FaultResponses,
                    FaultSharing,
                    Scratchpad,
                    Identification,
                };

                List<string> rValue = new List<string>(items);

                return rValue;
            }
        }

        #endregion

        /// <summary>
        /// Returns the tab name that a category is shown on; unknown
        /// categories are returned unchanged.
        /// </summary>
        /// <param name="categoryName"></param>
        /// <returns></returns>
        public static string GetTabNameForCategory(string categoryName)
        {
            // these names are easy to resolve
            if ((categoryName == Categories.InputVoltage) ||
                (categoryName == Categories.OutputVoltage) ||
                (categoryName == Categories.OutputVoltagePowerGood)
                )
            {
                // String == compares ordinally and case-sensitively. A null categoryName matches
                // no branch and is returned as null.
                return TabNames.Voltage;
            }
            else if ((categoryName == Categories.InputCurrent) ||
                (categoryName == Categories.OutputCurrent) ||
                (categoryName == Categories.InputCurrentCalibration) ||
                (categoryName == Categories.OutputCurrentCalibration)
                )
            {
                // Both the calibration and the measurement current categories share the Current
                // tab.
                return TabNames.Current;
            }
            else if (
                (categoryName == Categories.Watchdog) ||
                (categoryName == Categories.PowerGood)
                )
            {
                // Watchdog and PowerGood go to one combined tab. OutputVoltagePowerGood, though
                // similar in text, was matched earlier and goes to Voltage.
                return TabNames.WatchdogTimerLimits;
            }
            else if (categoryName == Categories.AddressingAndWriteProtect)
            {
                return TabNames.AddressingAndWriteProtect;
            }
            else if (categoryName == Categories.OnOffMargin)
            {
                return TabNames.OnOffMargin;
            }
            else if (categoryName == Categories.GeneralConfigurationRegisters)
            {
                return TabNames.GeneralConfigurationRegisters;
            }
            else if (categoryName == Categories.PWM)
            {
                return TabNames.PWM;
            }
            else if ((categoryName == Categories.FaultResponseChipTemp) ||
                (categoryName == Categories.FaultResponseExternalTemp) ||
                (categoryName == Categories.FaultResponseGeneral) ||
                (categoryName == Categories.FaultResponseInputCurrent) ||
                (categoryName == Categories.FaultResponseInputVoltage) ||
                (categoryName == Categories.FaultResponseOutputCurrent) ||
                (categoryName == Categories.FaultResponseOutputVoltage)
                )
            {
                // Only the seven specific fault-response categories are listed here. The general
                // Categories.FaultResponses is not listed, but it falls through and returns "Fault
                // Responses", which equals this tab name.
                return TabNames.FaultResponses;
            }
            else if ((categoryName == Categories.FaultSharingPropagation) ||
                (categoryName == Categories.FaultSharingResponse) ||
                (categoryName == Categories.FaultSharingVinen)
                )
            {
                return TabNames.FaultSharing;
            }
            else if ((categoryName == Categories.InternalChipTemperature) ||
                (categoryName == Categories.ExternalTemperature) ||
                (categoryName == Categories.InternalChipTemperatureCalibration) ||
                (categoryName == Categories.ExternalTemperatureCalibration)
                )
            {
                // Calibration and limit categories for both the IC and the external temperature
                // end up on the Temperature tab.
                return TabNames.Temperature;
            }
            else if (categoryName == Categories.Identification)
            {
                return TabNames.Identification;
            }
            else if ((categoryName == Categories.TimingOnSequenceAndRamp) ||
                (categoryName == Categories.TimingOffSequenceAndRamp) ||
                (categoryName == Categories.TimingRestartPreconditions))
            {
                // All three timing categories map here; TimingOnSequenceAndRamp being appended
                // twice in Categories does not affect this lookup.
                return TabNames.Timing;
            }

            // Fallback example: Categories.Scratchpad is "Scratchpad", equal to
            // TabNames.Scratchpad, so it reaches that tab without a branch. By contrast, "Status
            // -- Global" or "Telemetry -- PWM" come back unchanged and match no entry in TabOrder.
            return categoryName;
        }
    }
}
