using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace PRINOMEX.Domain
{
    /// <summary>
    /// 
    /// Rule 2.3.1 – At power up VOUT command must be set to command override. if not (command of VOUT is 80H &lt; addr.,data &gt;) 
    /// then give an error message
    /// *Applies to all commands marked with “X” in section R for design mode 80h&lt; addr. data &gt; 
    /// Ex: VOUT_MIN 2Bh &lt;addr. data &gt;
    /// 
    /// For example, the VOUT_MIN has a special value of “FFh” which masks VOUT command from going 
    /// lower than 0.5V due to margin low. If VOUT_MIN is not set, a margin low command will have no effect.
    /// A designer will notice this when margin low simulating does not operate as expected (outputs stay the same). 
    /// This is an example of a special registry to look for. 
    /// 
    /// </summary>
    public abstract class SpecialValueCheck : SingleCommandRuleBase
    {
        /// <summary>
        /// Abstract base only: each concrete rule passes its own rule type and the command it
        /// checks for a special value. This class keeps no state of its own beyond the base.
        /// </summary>
        public SpecialValueCheck(eDesignRuleType ruleType, QuanelinPmbusCommand cmd)
            : base(ruleType, cmd)
        {
        }
    }
}
