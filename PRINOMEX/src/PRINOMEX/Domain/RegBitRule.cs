/*
 * Checks one register bit in a page's property bag and reports a design-rule error when it differs
 * from the expected state. IsGood reads the command's raw 16-bit value, shifts the chosen bit down
 * and compares it with the expected flag. A page passes without a check when its bag lacks the
 * command, or when the command is global and the page is not 0.
 */
using OBDEREN.PRINOMEX.PropertyStuff;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace PRINOMEX.Domain
{
    /// <summary>
    /// Checks that one bit of a register has the expected state.
    /// </summary>
    public class RegBitRule : SingleCommandRuleBase
    {
        QuanelinPmbusCommand _cmd;
        int _bit;
        bool _expected;
        string _summary;
        string _message;

        protected RegBitRule(eDesignRuleType ruleType, QuanelinPmbusCommand cmd, int bit, bool expected,
            string summary, string message) : base(ruleType, cmd)
        {
            _cmd = cmd;
            _bit = bit;
            _expected = expected;
            _summary = summary;
            _message = message;
        }

        public static RegBitRule CreateError(QuanelinPmbusCommand cmd, int bit, bool expected, string summary, string message)
        {
            return new RegBitRule(eDesignRuleType.Error, cmd, bit, expected, summary, message);
        }

        public override bool IsGood(PagePropertyBag bag, ref DRCResult result)
        {
            if (!bag.HasFieldValue(_cmd.CommandCode))
                return true;

            // Only page 0 checks a global command, so the other pages of the chip pass.
            if (_cmd.Global && bag.PageRef.PageNum != 0)
                return true;

            // Example: raw 0x0014 with _bit 2 gives (0x14 >> 2) & 1 = 5 & 1 = 1, so set is true.
            bool set = ((bag.GetFieldValue((int)_cmd.CommandCode).CurrentValue.RawUShortVal >> _bit) & 1) != 0;
            if (set != _expected)
            {
                // The result is written only on a mismatch; otherwise the caller's value stays as
                // it was passed in.
                result = new DRCResult(_ruleType, _summary, _message);
                return false;
            }
            return true;
        }
    }
}
