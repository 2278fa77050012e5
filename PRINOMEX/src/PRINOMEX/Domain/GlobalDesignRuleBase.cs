namespace PRINOMEX.Domain
{
    /// <summary>
    /// Base for rules evaluated once per chip (or project) rather than per page.
    /// </summary>
    public abstract class GlobalDesignRuleBase : DesignRuleCheckBase
    {
        protected GlobalDesignRuleBase(eDesignRuleType ruleType) : base(ruleType)
        {
        }

        public override bool PagedRule
        {
            get { return false; }
        }
    }
}
