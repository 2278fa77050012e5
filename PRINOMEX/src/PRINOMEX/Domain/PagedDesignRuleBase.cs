namespace PRINOMEX.Domain
{
    /// <summary>
    /// Base for rules evaluated page by page.
    /// </summary>
    public abstract class PagedDesignRuleBase : DesignRuleCheckBase
    {
        protected PagedDesignRuleBase(eDesignRuleType ruleType) : base(ruleType)
        {
        }

        public override bool PagedRule
        {
            get { return true; }
        }
    }
}
