using OBDEREN.PRINOMEX.PropertyStuff;

namespace PRINOMEX.Domain
{
    /// <summary>
    /// A design rule checked against one page bag: IsGood returns true on a pass; on false the
    /// result holds the rule's type, summary and message.
    /// </summary>
    public abstract class DesignRuleCheckBase
    {
        protected eDesignRuleType _ruleType;

        protected DesignRuleCheckBase(eDesignRuleType ruleType)
        {
            _ruleType = ruleType;
        }

        public eDesignRuleType Type
        {
            get { return _ruleType; }
        }

        /// <summary>
        /// True when the rule is evaluated page by page rather than once per chip.
        /// </summary>
        public abstract bool PagedRule { get; }

        public abstract bool IsGood(PagePropertyBag bag, ref DRCResult result);
    }
}
