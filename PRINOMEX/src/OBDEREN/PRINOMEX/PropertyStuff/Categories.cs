/*
 * Defines the display strings for property categories and gives many of them a numeric sort
 * position. The static constructor creates a name-to-number map and fills it once, numbering
 * entries upward in the order the append calls appear. SortOrder looks a name up in that map, and
 * SortedCategories lists the stored names. A name appended twice keeps its first position, and
 * constants that are never appended have no position. All state is static and is filled before any
 * member is first used.
 */
using System.Collections.Generic;
using System.Collections;

namespace OBDEREN.PRINOMEX.PropertyStuff
{
    public class Categories
    {
        /// <summary>
        /// Watchdog and PowerGood are separate categories, but GetTabNameForCategory places both on
        /// the same tab.
        /// </summary>
        public const string Watchdog = "Watchdog Timer";
        public const string PowerGood = "Power Good";

        public const string AddressingAndWriteProtect = "Addressing and Write Protect";
        public const string Identification = "Identification/Information";
        public const string FaultSharingPropagation = "Fault Sharing -- Propagation";
        public const string FaultSharingResponse = "Fault Sharing -- Response";
        public const string FaultSharingVinen = "Fault Sharing -- VINEN";
        public const string PWM = "PWM Related Configuration";
        public const string Status = "Status";
        public const string StatusSummary = "Status Summary";
        public const string StatusGlobal = "Status -- Global";
        public const string StatusPaged = "Status -- Paged";
        public const string StatusPads = "Status -- Pads";
        public const string OutputVoltage = "Output Voltage";
        /// <summary>
        /// Compile-time concatenation giving "Output Voltage -- Power Good"; it is a separate
        /// category from PowerGood.
        /// </summary>
        public const string OutputVoltagePowerGood = OutputVoltage + " -- Power Good";
        public const string OutputCurrentCalibration = "Output Current Calibration";
        public const string OutputCurrent = "Output Current";
        public const string TimingOnSequenceAndRamp = "Timing - On Sequence/Ramp";
        public const string TimingOffSequenceAndRamp = "Timing - Off Sequence/Ramp";
        public const string TimingRestartPreconditions = "Preconditions for Restart";
        public const string Sequencing = "Sequencing";
        public const string FaultResponseExternalTemp = "Fault Responses -- External Temperature";
        public const string FaultResponseChipTemp = "Fault Responses -- IC Temperature";
        public const string FaultResponseOutputVoltage = "Fault Responses -- Output Voltage";
        public const string FaultResponseInputVoltage = "Fault Responses -- Input Voltage";
        public const string FaultResponseOutputCurrent = "Fault Responses -- Output Current";
        public const string FaultResponseInputCurrent = "Fault Responses -- Input Current";
        public const string FaultResponseGeneral = "Fault Responses -- All Faults";
        public const string ExternalTemperatureCalibration = "External Temperature Calibration";
        public const string ExternalTemperature = "External Temperature Commands and Limits";
        public const string InternalChipTemperatureCalibration = "IC Temperature Calibration";
        public const string InternalChipTemperature = "IC Temperature Commands and Limits";
        public const string InputVoltage = "Input Voltage";
        public const string InputCurrentCalibration = "Input Current Calibration";
        public const string InputCurrent = "Input Current";
        public const string Scratchpad = "Scratchpad";
        /// <summary>
        /// This text is identical to TabNames.FaultResponses, so the tab lookup's unchanged
        /// fallback still yields that tab's name.
        /// </summary>
        public const string FaultResponses = "Fault Responses";
        public const string MfrSpecific = "MFR Specific";
        public const string PeakValues = "Peak Values";
        public const string Telemetry_InputVoltage = "Telemetry -- Input Voltage";
        public const string Telemetry_OutputVoltage = "Telemetry -- Output Voltage";
        public const string Telemetry_OutputVoltageVolts = "Telemetry -- Output Voltage (V)";
        public const string Telemetry_OutputVoltagePercent = "Telemetry -- Output Voltage (%)";
        public const string Telemetry_InputCurrent = "Telemetry -- Input Current";
        public const string Telemetry_OutputCurrent = "Telemetry -- Output Current";
        public const string Telemetry_OutputPower = "Telemetry -- Output Power";
        public const string Telemetry_Temperature = "Telemetry -- Temperature";
        public const string Telemetry_PWM = "Telemetry -- PWM";
        public const string TelemetryGeneral = "Telemetry -- General";
        public const string Operation = "Operation";
        //--new tab----
        public const string OnOffMargin = "On/Off Control and Margining";
        /// <summary>
        /// The text here is "General Configuration Registers", while the matching tab constant is
        /// "General Config"; the two are linked only by the explicit branch in
        /// GetTabNameForCategory.
        /// </summary>
        public const string GeneralConfigurationRegisters = "General Configuration Registers";

        /// <summary>
        /// Last number handed out. clearCategorySortOrder sets it to 1 and mAppendCategory
        /// pre-increments it, so the first appended category gets 2, the second 3, and so on.
        /// </summary>
        private static int _categorySortIndex = 0;
        /// <summary>
        /// Maps category name to sort number; the string keys use the default ordinal,
        /// case-sensitive comparison.
        /// </summary>
        private static Dictionary<string, int> mCategoryOrders;

        /// <summary>
        /// Runs once per application domain before any static member is used. The map must exist
        /// before mSetupCategories runs, because that method reads its Count.
        /// </summary>
        static Categories()
        {
            mCategoryOrders = new Dictionary<string, int>();
            mSetupCategories();
        }

        /// <summary>
        /// Yields the map's keys in the dictionary's enumeration order. It neither reads nor sorts
        /// by the stored numbers, so the numeric order is available only through SortOrder.
        /// </summary>
        public static IEnumerable SortedCategories
        {
            get
            {
                foreach (string category in mCategoryOrders.Keys)
                {
                    yield return category;
                }
            }
        }

        /// <summary>
        /// Adds a name with the next number only if it is absent, so a repeated name keeps its
        /// first number and does not consume a new one.
        /// </summary>
        private static void mAppendCategory(
            string categoryName)
        {
            if (!mCategoryOrders.ContainsKey(categoryName))
            {
                // The counter moves before the value is stored, so the stored number equals the
                // new counter value.
                mCategoryOrders.Add(categoryName, ++_categorySortIndex);
            }
        }

        /// <summary>
        /// Fills the map only when it is empty, so calling this again after setup changes nothing.
        /// The append order below defines the numbers, e.g. AddressingAndWriteProtect gets 2 and
        /// GeneralConfigurationRegisters gets 3.
        /// </summary>
        private static void mSetupCategories()
        {
            if (mCategoryOrders.Count == 0)
            {
                // Resets the counter as well as the map, so numbering starts after 1.
                clearCategorySortOrder();

                mAppendCategory(AddressingAndWriteProtect);
                mAppendCategory(GeneralConfigurationRegisters);
                mAppendCategory(OnOffMargin);
                mAppendCategory(PWM);
                mAppendCategory(InputVoltage);
                mAppendCategory(OutputVoltage);
                mAppendCategory(OutputVoltagePowerGood);
                mAppendCategory(InputCurrentCalibration);
                mAppendCategory(InputCurrent);
                mAppendCategory(OutputCurrentCalibration);
                mAppendCategory(OutputCurrent);
                mAppendCategory(InternalChipTemperatureCalibration);
                mAppendCategory(InternalChipTemperature);
                mAppendCategory(ExternalTemperatureCalibration);
                mAppendCategory(ExternalTemperature);
                mAppendCategory(TimingOnSequenceAndRamp);
                mAppendCategory(TimingOffSequenceAndRamp);
                mAppendCategory(TimingRestartPreconditions);
                mAppendCategory(Watchdog);
                mAppendCategory(PowerGood);
                mAppendCategory(FaultResponseGeneral);
                mAppendCategory(FaultResponseInputVoltage);
                mAppendCategory(FaultResponseOutputVoltage);
                mAppendCategory(FaultResponseInputCurrent);
                mAppendCategory(FaultResponseOutputCurrent);
                mAppendCategory(FaultResponseChipTemp);
                mAppendCategory(FaultResponseExternalTemp);
                mAppendCategory(FaultSharingPropagation);
                mAppendCategory(FaultSharingResponse);
                mAppendCategory(FaultSharingVinen);
                mAppendCategory(Scratchpad);
                mAppendCategory(Identification);
                mAppendCategory(Telemetry_PWM);
                mAppendCategory(Telemetry_InputVoltage);
                mAppendCategory(Telemetry_OutputVoltageVolts);
                mAppendCategory(Telemetry_OutputVoltagePercent);
                mAppendCategory(Telemetry_InputCurrent);
                mAppendCategory(Telemetry_OutputCurrent);
                mAppendCategory(Telemetry_Temperature);
                mAppendCategory(Telemetry_OutputPower);
                mAppendCategory(TelemetryGeneral);
                mAppendCategory(PeakValues);
                mAppendCategory(Status);
                mAppendCategory(StatusSummary);
                mAppendCategory(StatusGlobal);
                mAppendCategory(StatusPaged);
                mAppendCategory(StatusPads);
                // TimingOnSequenceAndRamp was already appended above, so this call leaves the map
                // unchanged. The later Identification call also leaves it unchanged.
                mAppendCategory(TimingOnSequenceAndRamp);
                mAppendCategory(FaultResponses);
                mAppendCategory(MfrSpecific);
                mAppendCategory(Identification);
            }
        }

        /// <summary>
        /// Empties the map and sets the counter to 1 rather than 0 before any new appends.
        /// </summary>
        private static void clearCategorySortOrder()
        {
            mCategoryOrders.Clear();
            _categorySortIndex = 1;
        }

        /// <summary>
        /// Returns the number assigned during setup, or -1 for any name never appended, such as
        /// Operation or Telemetry_OutputVoltage. A null name makes ContainsKey throw
        /// ArgumentNullException.
        /// </summary>
        public static int SortOrder(string category)
        {
            if (!mCategoryOrders.ContainsKey(category))
            {
                return -1;
            }
            else
            {
                return mCategoryOrders[category];
            }
        }
    }
}
