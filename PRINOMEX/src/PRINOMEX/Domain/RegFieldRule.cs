/*
 * Checks a bit field of a register and reports a design-rule warning when the test fails. IsGood
 * masks bits loBit through hiBit out of the command's raw 16-bit value and tests the field against
 * one value. The eEquality setting chooses whether the field must equal that value or differ from
 * it. A page passes without a check when its bag lacks the command, or when the command is global
 * and the page is not 0.
 */
using OBDEREN.PRINOMEX.PropertyStuff;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace PRINOMEX.Domain
{
    /// <summary>
    /// Checks that the bit field hiBit..loBit (inclusive) of a register is, or is not, a value.
    /// </summary>
    public class RegFieldRule : SingleCommandRuleBase
    {
        QuanelinPmbusCommand _cmd;
        int _hiBit, _loBit, _value;
        eEquality _equality;
        string _summary;
        string _message;

        protected RegFieldRule(eDesignRuleType ruleType, QuanelinPmbusCommand cmd, int hiBit, int loBit,
            eEquality equality, int value, string summary, string message) : base(ruleType, cmd)
        {
            _cmd = cmd;
            _hiBit = hiBit;
            _loBit = loBit;
            _equality = equality;
            _value = value;
            _summary = summary;
            _message = message;
        }

        public static RegFieldRule CreateWarning(QuanelinPmbusCommand cmd, int hiBit, int loBit,
            eEquality equality, int value, string summary, string message)
        {
            return new RegFieldRule(eDesignRuleType.Warning, cmd, hiBit, loBit, equality, value, summary, message);
        }

        public override bool IsGood(PagePropertyBag bag, ref DRCResult result)
        {
            if (!bag.HasFieldValue(_cmd.CommandCode))
                return true;

            if (_cmd.Global && bag.PageRef.PageNum != 0)
                return true;

            int raw = bag.GetFieldValue((int)_cmd.CommandCode).CurrentValue.RawUShortVal;
            // The mask is hiBit - loBit + 1 bits wide. Example: hiBit 5 and loBit 3 give the mask
            // (1 << 3) - 1 = 7, so raw 0x0028 gives (0x28 >> 3) & 7 = 5.
            int field = (raw >> _loBit) & ((1 << (_hiBit - _loBit + 1)) - 1);
            // Any eEquality other than Equal acts as not-equal. The check passes when the match
            // result agrees with whether Equal was asked for.
            bool good = (field == _value) == (_equality == eEquality.Equal);
            if (!good)
                result = new DRCResult(_ruleType, _summary, _message);
            return good;
        }
    }
}
