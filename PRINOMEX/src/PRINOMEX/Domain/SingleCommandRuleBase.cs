using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace PRINOMEX.Domain
{
    /// <summary>
    /// Base for rules on one command; paged unless the command is global.
    /// </summary>
    public abstract class SingleCommandRuleBase : DesignRuleCheckBase
    {
        QuanelinPmbusCommand _command;

        protected SingleCommandRuleBase(eDesignRuleType ruleType, QuanelinPmbusCommand cmd) : base(ruleType)
        {
            _command = cmd;
        }

        public override bool PagedRule
        {
            get { return !_command.Global; }
        }
    }
}
