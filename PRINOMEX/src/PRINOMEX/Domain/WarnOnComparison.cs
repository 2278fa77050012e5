/*
 * A warning rule that fails when a command's linear 5/11 value equals a given special value. Pages
 * lacking the value pass, and global commands are checked only on page 0.
 */
using OBDEREN.PRINOMEX.PropertyStuff;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;


namespace PRINOMEX.Domain
{
    public class WarnOnComparison : SpecialValueCheck
    {
        QuanelinPmbusCommand _cmd;
        float _specialValue;

        string _message;
        string _summary;

        public WarnOnComparison(QuanelinPmbusCommand cmd,
            float specialValue, string summary, string message) :
            base(eDesignRuleType.Warning, cmd)
        {
            _cmd = cmd;
            _specialValue = specialValue;
            _message = message;
            _summary = summary;
        }

        public override bool IsGood(PagePropertyBag bag, ref DRCResult result)
        {
            if (!bag.HasFieldValue(_cmd.CommandCode))
                return true;

            if (_cmd.Global && bag.PageRef.PageNum != 0)
                return true;

            var val = bag.GetFieldValue((int)_cmd.CommandCode);

            // The test uses exact float equality, so a value that differs only by rounding does
            // not match.
            if (val.CurrentValue.LinearFloatValue5_11 == _specialValue)
            {
                result = new DRCResult(_ruleType, _summary, _message);
                return false;
            }

            return true;
        }
    }
}
