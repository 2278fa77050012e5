/*
 * A warning rule that requires TOFF_MAX_WARN_LIMIT to be 0 or at least 120 ms; pages without the
 * field pass.
 */
using StructureMap;

using OBDEREN.PRINOMEX.PropertyStuff;
using OBDEREN.PRINOMEX.Domain;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using PRINOMEX.PropertyStuff;

namespace PRINOMEX.Domain
{
    public class Obderen3880CheckUnachievableTOffMaxWarn :
        PagedDesignRuleBase
    {
        const string _summary = "TOFF_MAX_WARN_LIMIT < 120ms is unachievable";
        const string _message = "TOFF_MAX_WARN_LIMIT should be 0 or >= 120ms.";

        QuanelinPmbusCommand _cmd;

        protected Obderen3880CheckUnachievableTOffMaxWarn() :
            base(eDesignRuleType.Warning)
        { }


        public static DesignRuleCheckBase CreateWarning()
        {
            return new Obderen3880CheckUnachievableTOffMaxWarn();
        }

        public override bool IsGood(PagePropertyBag bag, ref DRCResult result)
        {
            if (!bag.HasFieldValue(QuanelinPmbusCommand.TOFF_MAX_WARN_LIMIT.Name))
            {
                return true;
            }

            var toffMaxWarn = bag.GetFieldValue(QuanelinPmbusCommand.TOFF_MAX_WARN_LIMIT.Name).CurrentValue.
                                LinearFloatValue5_11;


            // Result is assigned before the test, so it is set on a pass as well; callers should
            // go by the return value.
            result = new DRCResult(_ruleType, _summary, _message);

            // For example, 0 passes, 50 fails and 120 passes; the 0 case uses exact float
            // equality.
            return toffMaxWarn ==0 || toffMaxWarn >=120;
        }
    }
}
