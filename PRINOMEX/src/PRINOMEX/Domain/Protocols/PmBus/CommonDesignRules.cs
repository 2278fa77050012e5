/*
 * Builds a fixed set of PMBus configuration checks and hands the same list out through a static
 * property. A static field creates an instance when the type is first used, and its constructor
 * fills the list by calling setupDesignRules. That method adds rule objects from a few kinds: an
 * address check, a bit-field check, a zero-value warning, command-to-command comparisons and
 * command-to-constant comparisons. Each comparison carries a short title and a longer explanation
 * naming the failing condition, and is made as either a warning or an error. Callers read
 * DesignRules to get the rule objects.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// Holds the design rules shared by all devices; Instance returns one copy that is built when
    /// the type is first used.
    /// </summary>
    public class CommonDesignRules
    {
        /// <summary>
        /// Set by a static field initializer, so the rules are built during type initialization; an
        /// exception thrown by any rule factory here would surface as a TypeInitializationException
        /// on the first use of the type.
        /// </summary>
        private static CommonDesignRules _instance = new CommonDesignRules();

        /// <summary>
        /// Keeps the rules in the order they are added; the list object itself is never replaced,
        /// only cleared and refilled.
        /// </summary>
        private List<DesignRuleCheckBase> _designRules = new List<DesignRuleCheckBase>();

        /// <summary>
        /// The constructor is public, so new CommonDesignRules() gives a separate instance with its
        /// own freshly built list, apart from the one Instance returns.
        /// </summary>
        public CommonDesignRules()
        {
            setupDesignRules();
        }

        public static CommonDesignRules Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Returns the live list, not a copy, so adding or removing rules through it changes what
        /// every other reader of Instance sees.
        /// </summary>
        public List<DesignRuleCheckBase> DesignRules 
        {
            get { return _designRules; }
        }

        /// <summary>
        /// Severity is fixed by the factory used, CreateWarning or CreateError; WarnOnComparison is
        /// the one rule built directly with new.
        /// </summary>
        private void setupDesignRules()
        {
            // Cleared first so that calling this again rebuilds the list rather than adding
            // duplicate rules.
            _designRules.Clear();
            // Takes no command or threshold arguments, unlike every other rule added below.
            _designRules.Add(SameBaseAddressRule.CreateWarning());
            // Checks bits 7 to 6 of TON_MAX_FAULT_RESPONSE; a value of 0 in those bits counts as
            // 'ignore'.
            _designRules.Add(RegFieldRule.CreateWarning(QuanelinPmbusCommand.TON_MAX_FAULT_RESPONSE, 7, 6, eEquality.NotEqual, 0, 
                "TON_MAX_FAULT_RESPONSE should not be 'ignore'", "TON_MAX_FAULT_RESPONSE should not be 'ignore'.  This can cause problems if the outputs powers up into a VOUT_UV condition."));
            // Gets a command and the value 0; by its title it flags a TON_MAX_FAULT_LIMIT of
            // exactly 0 ms.
            _designRules.Add(new WarnOnComparison(QuanelinPmbusCommand.TON_MAX_FAULT_LIMIT, 0, "TON_MAX_FAULT == 0ms",
                "A TON_MAX_FAULT of zero means that the part will not respond to a VOUT_UV fault on power-up unless the voltages first goes above VOUT_UV_FAULT_LIMIT."));
            
            // The comparison operator gives the condition that must hold, and the text describes
            // the failing case; here the rule passes only when TON_MAX_FAULT_LIMIT > TON_RISE.
            _designRules.Add(CommandFloatComparison.CreateError(QuanelinPmbusCommand.TON_MAX_FAULT_LIMIT, QuanelinPmbusCommand.TON_RISE, FloatComparisonBase.GreaterThan,
                "TON_MAX_FAULT_LIMIT <= TON_RISE", "TON_MAX_FAULT_LIMIT should note be <= TON_RISE.  This configuration will produce a TON_MAX_FAULT under normal conditions."));

            // Kept as a warning rather than an error, since the explanation says the warn limit
            // only typically sits at or below the fault limit.
            _designRules.Add(CommandFloatComparison.CreateWarning(QuanelinPmbusCommand.IOUT_OC_WARN_LIMIT, QuanelinPmbusCommand.IOUT_OC_FAULT_LIMIT, FloatComparisonBase.LessThanOrEqual,
                "IOUT_OC_WARN_LIMIT > IOUT_OC_FAULT_LIMIT", "IOUT_OC_WARN_LIMIT should be typically be <= IOUT_OC_FAULT_LIMIT."));

            // Also a warning; an over-temperature warning threshold at or below the fault
            // threshold passes.
            _designRules.Add(CommandFloatComparison.CreateWarning(QuanelinPmbusCommand.OT_WARN_LIMIT, QuanelinPmbusCommand.OT_FAULT_LIMIT, FloatComparisonBase.LessThanOrEqual,
                "OT_WARN_LIMIT >= OT_FAULT_LIMIT", "OT_WARN_LIMIT should be < OT_FAULT_LIMIT."));

            // Compares one command with a constant: for example an OT_FAULT_LIMIT of 85 passes the
            // greater-than-0 test, while 0 or -5 fails and raises the warning titled
            // "OT_FAULT_LIMIT <= 0 degrees C".
            _designRules.Add(SingleCommandComparison.CreateWarning(QuanelinPmbusCommand.OT_FAULT_LIMIT, FloatComparisonBase.GreaterThan, 0,
                "OT_FAULT_LIMIT <= 0 degrees C", "OT_FAULT_LIMIT is <=0 degrees C.  This is an unusual value for most operating environments.  In typical operating environments, this may produce a OT_FAULT condition."));

            // Same command-to-constant form as the check above; a VIN_OFF of 0 V or below fails.
            _designRules.Add(SingleCommandComparison.CreateWarning(QuanelinPmbusCommand.VIN_OFF, FloatComparisonBase.GreaterThan, 0,
                "VIN_OFF <= 0V", "VIN_OFF should be greater than 0V.  Otherwise the channels may never be disabled due to a low input voltage."));

            // An error because the test is strict: VIN_ON 9 V with VIN_OFF 8.5 V passes, while
            // equal values fail.
            _designRules.Add(CommandFloatComparison.CreateError(QuanelinPmbusCommand.VIN_ON, QuanelinPmbusCommand.VIN_OFF, FloatComparisonBase.GreaterThan,
                "VIN_ON <= VIN_OFF", "VIN_ON should be > VIN_OFF.  Otherwise the device will constantly enable and disable the outputs."));

            // Requires UT_FAULT_LIMIT < 100, which is the reverse of the OT_FAULT_LIMIT > 0 check
            // above.
            _designRules.Add(SingleCommandComparison.CreateWarning(QuanelinPmbusCommand.UT_FAULT_LIMIT, FloatComparisonBase.LessThan, 100,
                "UT_FAULT_LIMIT >= 100 degrees C", "UT_FAULT_LIMIT is >= 100 degrees C.  This is an unusual value for most operating environments.  In typical operating environments, this may produce a UT_FAULT condition."));

            // The next four rules place the input-voltage limits around the VIN_ON/VIN_OFF pair:
            // both over-voltage limits above VIN_ON, the under-voltage warning below VIN_ON, and
            // the under-voltage fault below VIN_OFF, that last one only as a warning.
            _designRules.Add(CommandFloatComparison.CreateError(QuanelinPmbusCommand.VIN_OV_WARN_LIMIT, QuanelinPmbusCommand.VIN_ON, FloatComparisonBase.GreaterThan,
                "VIN_OV_WARN_LIMIT <= VIN_ON", "VIN_OV_WARN_LIMIT should be greater than VIN_ON.  Otherwise you may obtain a VIN_OV_WARN condition during normal operation."));

            _designRules.Add(CommandFloatComparison.CreateError(QuanelinPmbusCommand.VIN_OV_FAULT_LIMIT, QuanelinPmbusCommand.VIN_ON, FloatComparisonBase.GreaterThan, 
                "VIN_OV_FAULT_LIMIT <= VIN_ON", "VIN_OV_FAULT_LIMIT should be greater than VIN_ON.  Otherwise you may obtain a VIN_OV_FAULT condition during normal operation."));

            _designRules.Add(CommandFloatComparison.CreateError(QuanelinPmbusCommand.VIN_UV_WARN_LIMIT, QuanelinPmbusCommand.VIN_ON, FloatComparisonBase.LessThan,
                "VIN_UV_WARN_LIMIT >= VIN_ON", "VIN_UV_WARN_LIMIT should be less than VIN_ON.  Otherwise you may obtain a VIN_UV_WARN condition during normal operation."));

            _designRules.Add(CommandFloatComparison.CreateWarning(QuanelinPmbusCommand.VIN_UV_FAULT_LIMIT, QuanelinPmbusCommand.VIN_OFF, FloatComparisonBase.LessThan,
                "VIN_UV_FAULT_LIMIT >= VIN_OFF", "VIN_UV_FAULT_LIMIT should be less than VIN_OFF.  Otherwise you may obtain a VIN_UV_FAULT condition during normal operation."));

            // VOUT_MARGIN_HIGH must be strictly below both over-voltage limits; for example a
            // margin high of 1.05 V against an OV limit of 1.10 V passes, and 1.10 V against 1.10
            // V fails.
            _designRules.Add(CommandFloatComparison.CreateError(QuanelinPmbusCommand.VOUT_MARGIN_HIGH, QuanelinPmbusCommand.VOUT_OV_FAULT_LIMIT, FloatComparisonBase.LessThan,
                "VOUT_MARGIN_HIGH >= VOUT_OV_FAULT_LIMIT", "VOUT_MARGIN_HIGH should be <= VOUT_OV_FAULT_LIMIT.  Otherwise the part will likely issue a VOUT_OV_FAULT when OPERATION is 'Margin High'."));

            _designRules.Add(CommandFloatComparison.CreateError(QuanelinPmbusCommand.VOUT_MARGIN_HIGH, QuanelinPmbusCommand.VOUT_OV_WARN_LIMIT, FloatComparisonBase.LessThan,
                "VOUT_MARGIN_HIGH >= VOUT_OV_WARN_LIMIT", "VOUT_MARGIN_HIGH should be <= VOUT_OV_WARN_LIMIT.  Otherwise the part will likely issue a VOUT_OV_WARN condition when OPERATION is 'Margin High'."));

            // The mirror pair for margin low: VOUT_MARGIN_LOW must be strictly above both
            // under-voltage limits.
            _designRules.Add(CommandFloatComparison.CreateError(QuanelinPmbusCommand.VOUT_MARGIN_LOW, QuanelinPmbusCommand.VOUT_UV_FAULT_LIMIT, FloatComparisonBase.GreaterThan,
                "VOUT_MARGIN_LOW <= VOUT_UV_FAULT_LIMIT", "VOUT_MARGIN_LOW should be > VOUT_UV_FAULT_LIMIT.  Otherwise the part will likely issue a VOUT_UV_FAULT when OPERATION is 'Margin Low'."));

            _designRules.Add(CommandFloatComparison.CreateError(QuanelinPmbusCommand.VOUT_MARGIN_LOW, QuanelinPmbusCommand.VOUT_UV_WARN_LIMIT, FloatComparisonBase.GreaterThan,
                "VOUT_MARGIN_LOW <= VOUT_UV_WARN_LIMIT", "VOUT_MARGIN_LOW should be > VOUT_UV_WARN_LIMIT.  Otherwise the part will likely issue a VOUT_UV_WARN condition when OPERATION is 'Margin Low'."));

            // These three checks keep the nominal VOUT_COMMAND strictly inside the output band:
            // the OV fault and warn limits above it, and the UV fault limit below it.
            _designRules.Add(CommandFloatComparison.CreateError(QuanelinPmbusCommand.VOUT_OV_FAULT_LIMIT, QuanelinPmbusCommand.VOUT_COMMAND, FloatComparisonBase.GreaterThan,
                "VOUT_OV_FAULT_LIMIT <= VOUT_COMMAND", "VOUT_OV_FAULT_LIMIT should be > VOUT_COMMAND.  Otherwise the part will issue a VOUT_OV_FAULT under normal operating conditions."));
            
            _designRules.Add(CommandFloatComparison.CreateError(QuanelinPmbusCommand.VOUT_OV_WARN_LIMIT, QuanelinPmbusCommand.VOUT_COMMAND, FloatComparisonBase.GreaterThan,
                "VOUT_OV_WARN_LIMIT <= VOUT_COMMAND", "VOUT_OV_WARN_LIMIT should be > VOUT_COMMAND.  Otherwise the part will issue a VOUT_OV_WARN condition under normal operating conditions."));
            
            _designRules.Add(CommandFloatComparison.CreateError(QuanelinPmbusCommand.VOUT_UV_FAULT_LIMIT, QuanelinPmbusCommand.VOUT_COMMAND, FloatComparisonBase.LessThan,
                "VOUT_UV_FAULT_LIMIT >= VOUT_COMMAND", "VOUT_UV_FAULT_LIMIT should be < VOUT_COMMAND.  Otherwise the part will issue a VOUT_UV_FAULT under normal operating conditions."));

            // The operands are in reverse order here: VOUT_MAX comes first, so the rule holds when
            // VOUT_MAX >= VOUT_COMMAND.
            _designRules.Add(CommandFloatComparison.CreateError(QuanelinPmbusCommand.VOUT_MAX, QuanelinPmbusCommand.VOUT_COMMAND, FloatComparisonBase.GreaterThanOrEqual,
                "VOUT_COMMAND > VOUT_MAX", "VOUT_COMMAND should be <= VOUT_MAX.  Otherwise the part will clip to VOUT_MAX and produce an error."));

            // With VOUT_MAX as the first operand and GreaterThanOrEqual, equality passes, so a
            // margin high exactly at VOUT_MAX is accepted.
            _designRules.Add(CommandFloatComparison.CreateError(QuanelinPmbusCommand.VOUT_MAX, QuanelinPmbusCommand.VOUT_MARGIN_HIGH, FloatComparisonBase.GreaterThanOrEqual, 
                "VOUT_MARGIN_HIGH > VOUT_MAX", "VOUT_MARGIN_HIGH should be <= VOUT_MAX.  Otherwise the part will clip to VOUT_MAX and produce an error."));

            // Same form for margin low; any VOUT_MARGIN_LOW up to and including VOUT_MAX passes.
            _designRules.Add(CommandFloatComparison.CreateError(QuanelinPmbusCommand.VOUT_MAX, QuanelinPmbusCommand.VOUT_MARGIN_LOW, FloatComparisonBase.GreaterThanOrEqual,
                "VOUT_MARGIN_LOW > VOUT_MAX", "VOUT_MARGIN_LOW should be <= VOUT_MAX.  Otherwise the part will clip to VOUT_MAX and produce an error."));

            // The rule compares VOUT_UV_WARN_LIMIT < VOUT_MARGIN_LOW, which is the same check as
            // the rule two entries above, while its messages talk about VOUT_COMMAND.
            _designRules.Add(CommandFloatComparison.CreateError(QuanelinPmbusCommand.VOUT_UV_WARN_LIMIT, QuanelinPmbusCommand.VOUT_MARGIN_LOW, FloatComparisonBase.LessThan,
                "VOUT_MARGIN_LOW >= VOUT_COMMAND", "VOUT_MARGIN_LOW should be < VOUT_COMMAND.  Otherwise the part will issue a VOUT_UV_WARN condition under normal operating conditions."));

            // An error unless POWER_GOOD_ON is strictly greater than POWER_GOOD_OFF; for example
            // 0.9 V on with 0.8 V off passes, and equal values fail.
            _designRules.Add(CommandFloatComparison.CreateError(QuanelinPmbusCommand.POWER_GOOD_ON, QuanelinPmbusCommand.POWER_GOOD_OFF, FloatComparisonBase.GreaterThan,
                "POWER_GOOD_ON <= POWER_GOOD_OFF", "POWER_GOOD_ON should be > POWER_GOOD_OFF.  Otherwise the POWER_GOOD signal may have have unintended behavior."));
        }
    }
}
