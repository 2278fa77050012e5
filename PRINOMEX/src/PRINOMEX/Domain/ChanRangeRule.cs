/*
 * Checks the bag's page number against the inclusive range and hands only pages inside it to the
 * wrapped rule, keeping that rule's type.
 */
using OBDEREN.PRINOMEX.PropertyStuff;

namespace PRINOMEX.Domain
{
    /// <summary>
    /// Runs the wrapped rule only on pages (channels) first..last inclusive; other pages pass.
    /// </summary>
    public class ChanRangeRule : WrapperRuleBase
    {
        int _first, _last;
        DesignRuleCheckBase _baseRule;

        /// <summary>
        /// Protected; instances come from Create.
        /// </summary>
        protected ChanRangeRule(int first, int last, DesignRuleCheckBase baseRule) : base(baseRule.Type, baseRule)
        {
            _first = first;
            _last = last;
            _baseRule = baseRule;
        }

        public static ChanRangeRule Create(int first, int last, DesignRuleCheckBase baseRule)
        {
            return new ChanRangeRule(first, last, baseRule);
        }

        public override bool IsGood(PagePropertyBag bag, ref DRCResult result)
        {
            int page = bag.PageRef.PageNum;
            // E.g. range 1..2: pages 1 and 2 run the rule, page 3 passes without it and result
            // stays as passed in.
            if (page < _first || page > _last)
                return true;
            return _baseRule.IsGood(bag, ref result);
        }
    }
}
