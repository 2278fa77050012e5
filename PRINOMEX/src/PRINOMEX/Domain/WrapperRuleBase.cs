/*
 * A base for rules that wrap another rule; it forwards PagedRule so that a wrapper is scheduled as
 * paged or global just like the rule it wraps.
 */
using OBDEREN.PRINOMEX.PropertyStuff;

namespace PRINOMEX.Domain
{
    public abstract class WrapperRuleBase : DesignRuleCheckBase
    {
        DesignRuleCheckBase _baseRule;
        protected WrapperRuleBase(eDesignRuleType ruleType, DesignRuleCheckBase baseRule) : base(ruleType)
        {
            _baseRule = baseRule;
        }

        public override bool PagedRule
        {
            get { return _baseRule.PagedRule; }
        }
    }
}
