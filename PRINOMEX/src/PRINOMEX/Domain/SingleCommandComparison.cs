/*
 * Compares one command's float value in a page's property bag with a fixed value, using the
 * comparison object given at creation. The factory that was used decides whether a failure is a
 * warning or an error. IsGood passes when the bag lacks the command, or when the command is global
 * and the page is not 0. Otherwise the comparison decides, and only a failure fills the result
 * with the stored summary and message.
 */
using OBDEREN.PRINOMEX.PropertyStuff;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace PRINOMEX.Domain
{
    /// <summary>
    /// Checks one command's float value against a fixed value with a supplied comparison.
    /// </summary>
    public class SingleCommandComparison : SingleCommandRuleBase
    {
        QuanelinPmbusCommand _cmd;
        FloatComparisonBase _comparison;
        float _value;
        string _summary;
        string _message;

        protected SingleCommandComparison(eDesignRuleType ruleType, QuanelinPmbusCommand cmd,
            FloatComparisonBase comparison, float value, string summary, string message) : base(ruleType, cmd)
        {
            _cmd = cmd;
            _comparison = comparison;
            _value = value;
            _summary = summary;
            _message = message;
        }

        /// <summary>
        /// The two factories differ only in the rule type, which is carried into any DRCResult this
        /// rule produces.
        /// </summary>
        public static SingleCommandComparison CreateWarning(QuanelinPmbusCommand cmd,
            FloatComparisonBase comparison, float value, string summary, string message)
        {
            return new SingleCommandComparison(eDesignRuleType.Warning, cmd, comparison, value, summary, message);
        }

        public static SingleCommandComparison CreateError(QuanelinPmbusCommand cmd,
            FloatComparisonBase comparison, float value, string summary, string message)
        {
            return new SingleCommandComparison(eDesignRuleType.Error, cmd, comparison, value, summary, message);
        }

        public override bool IsGood(PagePropertyBag bag, ref DRCResult result)
        {
            // A page whose bag lacks the command passes, so the rule does not fire when there is
            // no data.
            if (!bag.HasFieldValue(_cmd.CommandCode))
                return true;

            // A global command is checked on page 0 only.
            if (_cmd.Global && bag.PageRef.PageNum != 0)
                return true;

            // The bag's value is the first argument and the fixed value the second, so read the
            // comparison as value-versus-limit.
            bool good = _comparison.Compare(bag.GetFieldValue((int)_cmd.CommandCode).FloatVal, _value);
            if (!good)
                result = new DRCResult(_ruleType, _summary, _message);
            return good;
        }
    }
}
