/*
 * Wraps design rules so that each runs only on page 0, and only when the channel 0 low-range bit
 * in page 0's MFR_PWM_CONFIG matches the flag fixed at creation. CreateLoRange sets the flag to
 * true and CreateHiRange sets it to false. The list overloads wrap many rules at once through
 * ContainerHelper. The configuration bag is looked up through the page property registry resolved
 * from StructureMap's ObjectFactory.
 */
using System;
using System.Collections.Generic;

using OBDEREN.PRINOMEX.PropertyStuff;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using PRINOMEX.PropertyStuff;
using StructureMap;
using PRINOMEX.Domain;


namespace PRINOMEX.Domain
{
    public class Obderen3880Chan0RangeDependentCheck : WrapperRuleBase
    {
        readonly bool _loRangeRule;
        readonly DesignRuleCheckBase _baseRule;

        protected Obderen3880Chan0RangeDependentCheck(DesignRuleCheckBase baseRule, bool loRangeRule) :
            base(baseRule.Type, baseRule)
        {
            _loRangeRule = loRangeRule;
            _baseRule = baseRule;
        }

        public static List<DesignRuleCheckBase> CreateLoRange(List<DesignRuleCheckBase> baseRules)
        {
            // The method group binds to the single-rule overload, whose return type derives from
            // DesignRuleCheckBase and so fits the BaseRuleCreator delegate.
            return ContainerHelper.CreateRules(baseRules, CreateLoRange);         
        }

        public static List<DesignRuleCheckBase> CreateHiRange(List<DesignRuleCheckBase> baseRules)
        {
            return ContainerHelper.CreateRules(baseRules, CreateHiRange);
        }

        public static Obderen3880Chan0RangeDependentCheck CreateLoRange(DesignRuleCheckBase baseRule)
        {
            var result = new Obderen3880Chan0RangeDependentCheck(baseRule,true);
            return result;
        }

        public static Obderen3880Chan0RangeDependentCheck CreateHiRange(DesignRuleCheckBase baseRule)
        {
            var result = new Obderen3880Chan0RangeDependentCheck(baseRule,false);
            return result;
        }

        public override bool IsGood(PagePropertyBag bag, ref DRCResult result)
        {
            // Other pages pass at once, so the wrapped rule is evaluated once per chip.
            if (bag.PageRef.PageNum != 0)
                return true;

            //not a page dependent rule, we will always check it on Page 0

            var pageZero = new PageRef(bag.PageRef.ChipId, 0);
            // Looks up page 0 of the same chip through the registry, not through the bag passed
            // in.
            PagePropertyBag page0 = ObjectFactory.GetInstance<IPagePropertyRegistry>().GetPageBag(pageZero);

            var lowRangeSelected = page0.GetFieldValue((int)
                QuanelinPmbusCommand.MFR_PWM_CONFIG_OBDEREN3880.CommandCode).CurrentValue
                .MfrPhaseObderen3880Value.USE_CH0_VOUT_LOW_RANGE;

            // For example, a low-range wrapper on a chip whose USE_CH0_VOUT_LOW_RANGE is false
            // skips its rule and passes.
            if (lowRangeSelected != _loRangeRule)
            {
                return true;
            }
            return _baseRule.IsGood(bag, ref result);
        }
    }
}
