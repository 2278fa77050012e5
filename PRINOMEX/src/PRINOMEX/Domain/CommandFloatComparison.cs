/*
 * A design rule that applies a supplied comparison to the values of two PMBus commands in a page
 * property bag. It reports a warning or an error when the comparison returns false. Instances come
 * from CreateWarning or CreateError, which fix the rule type passed to the base. The rule counts
 * as paged when either command is not global. When both commands are global, it is evaluated on
 * page 0 only. A bag missing either value passes.
 */
using OBDEREN.PRINOMEX.PropertyStuff;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace PRINOMEX.Domain
{
    public class CommandFloatComparison :
        DesignRuleCheckBase
    {
        QuanelinPmbusCommand _cmd1, _cmd2 ;
        FloatComparisonBase _comparison;
        string _message;
        string _summary;

        protected CommandFloatComparison(eDesignRuleType ruleType, QuanelinPmbusCommand cmd1, QuanelinPmbusCommand cmd2,
            FloatComparisonBase comparison, string summary, string message) : base(ruleType)
        {
            _cmd1 = cmd1;
            _cmd2 = cmd2;
            _comparison = comparison;
            _message = message;
            _summary = summary;
        }

        public static CommandFloatComparison CreateWarning(QuanelinPmbusCommand cmd1, QuanelinPmbusCommand cmd2,
            FloatComparisonBase comparison, string summary, string message)
        {
            var result = new CommandFloatComparison(eDesignRuleType.Warning, cmd1,cmd2,comparison, summary, message);
            return result;
        }

        public static CommandFloatComparison CreateError(QuanelinPmbusCommand cmd1, QuanelinPmbusCommand cmd2,
            FloatComparisonBase comparison, string summary, string message)
        {
            var result = new CommandFloatComparison(eDesignRuleType.Error, cmd1, cmd2, comparison, summary, message);
            return result;
        }

        /// <summary>
        /// A global command has a single value per chip, so only a non-global command makes a
        /// per-page check meaningful.
        /// </summary>
        public override bool PagedRule
        {
            get //if either rule is not global, need to evaluate this on a page by page basis
            {
                return (!_cmd1.Global || !_cmd2.Global);
            }
        }

        /// <summary>
        /// Leaves result untouched on a pass and replaces it only when the comparison fails, so
        /// callers should go by the return value.
        /// </summary>
        public override bool IsGood(PagePropertyBag bag, ref DRCResult result)
        {
            bool isGood = true;

            if (!bag.HasFieldValue(_cmd1.CommandCode) || !bag.HasFieldValue(_cmd2.CommandCode))
                return true;

            // A pair of global commands is checked once, on page 0, instead of once per page.
            if (_cmd1.Global && _cmd2.Global && bag.PageRef.PageNum != 0)
                return true;

            if (bag.HasFieldValue(_cmd1.CommandCode) && bag.HasFieldValue(_cmd2.CommandCode))
            {
                var valueOne = bag.GetFieldValue((int)_cmd1.CommandCode);
                var valueTwo = bag.GetFieldValue((int)_cmd2.CommandCode);

                // Arguments go in constructor order, so for an ordered comparison cmd1 is the left
                // operand and cmd2 the right.
                isGood = _comparison.Compare(valueOne,valueTwo);

                if (!isGood)
                {
                    result = new DRCResult(_ruleType, _summary, _message);
                }

            }

            return isGood;
        }
    }
}
