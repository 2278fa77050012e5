/*
 * Wraps a design rule so that it runs only on page 1, and only when the channel 1 low-range bit
 * matches the flag fixed at creation. CreateLoRange sets the flag to true and CreateHiRange sets
 * it to false. The bit lives in MFR_PWM_CONFIG on page 0, so that page's bag is fetched from the
 * registry.
 */
using System;

using OBDEREN.PRINOMEX.PropertyStuff;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using PRINOMEX.PropertyStuff;
using StructureMap;


namespace PRINOMEX.Domain
{
    public class Obderen3880Chan1RangeDependentCheck : WrapperRuleBase
    {
        readonly bool _loRangeRule;
        readonly DesignRuleCheckBase _baseRule;

        protected Obderen3880Chan1RangeDependentCheck(DesignRuleCheckBase baseRule, bool loRangeRule) :
            base(baseRule.Type, baseRule)
        {
            _loRangeRule = loRangeRule;
            _baseRule = baseRule;
        }

        public static Obderen3880Chan1RangeDependentCheck CreateLoRange(DesignRuleCheckBase baseRule)
        {
            var result = new Obderen3880Chan1RangeDependentCheck(baseRule, true);
            return result;
        }

        public static Obderen3880Chan1RangeDependentCheck CreateHiRange(DesignRuleCheckBase baseRule)
        {
            var result = new Obderen3880Chan1RangeDependentCheck(baseRule, false);
            return result;
        }

        public override bool IsGood(PagePropertyBag bag, ref DRCResult result)
        {
            // Channel 1 settings are checked on page 1 only; every other page passes.
            if (bag.PageRef.PageNum != 1)
                return true;

            var pageZero = new PageRef(bag.PageRef.ChipId, 0);
            // The range bit is read from page 0 even though the rule evaluates page 1.
            PagePropertyBag page0 = ObjectFactory.GetInstance<IPagePropertyRegistry>().GetPageBag(pageZero);

            var lowRangeSelected = page0.GetFieldValue((int)
                QuanelinPmbusCommand.MFR_PWM_CONFIG_OBDEREN3880.CommandCode).CurrentValue
                .MfrPhaseObderen3880Value.USE_CH1_VOUT_LOW_RANGE;

            // On a mismatch the wrapped rule is skipped and result stays unchanged.
            if (lowRangeSelected != _loRangeRule)
            {
                return true;
            }
            return _baseRule.IsGood(bag, ref result);
        }
    }
}
