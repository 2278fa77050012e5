/*
 * Wraps another design rule so that it runs only when the chip's supervisor resolution setting
 * matches the flag chosen at creation. CreateLoResRule sets the flag to true and CreateHiResRule
 * sets it to false. The setting is read from the MFR_CONFIG field of the bag being checked. On a
 * mismatch the wrapper passes without calling the wrapped rule or touching result.
 */
using System;

using OBDEREN.PRINOMEX.PropertyStuff;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace PRINOMEX.Domain
{
    public class Obderen2878SupervisorResolutionDependentCheck: WrapperRuleBase
    {
        bool _isLoResRule;
        DesignRuleCheckBase _baseRule;

        protected Obderen2878SupervisorResolutionDependentCheck(DesignRuleCheckBase baseRule, bool loResCheck)
            : base(baseRule.Type, baseRule)
        {
            _isLoResRule = loResCheck;
            _baseRule = baseRule;
        }

        public static Obderen2878SupervisorResolutionDependentCheck CreateLoResRule(DesignRuleCheckBase baseRule)
        {
            var result = new Obderen2878SupervisorResolutionDependentCheck(baseRule, true);
            return result;
        }

        public static Obderen2878SupervisorResolutionDependentCheck CreateHiResRule(DesignRuleCheckBase baseRule)
        {
            var result = new Obderen2878SupervisorResolutionDependentCheck(baseRule, false);
            return result;
        }

        public override bool IsGood(PagePropertyBag bag, ref DRCResult result)
        {
            var supervisorResolution = bag.GetFieldValue((int)
                QuanelinPmbusCommand.MFR_CONFIG_OBDEREN2978.CommandCode).CurrentValue
                .MfrConfigObderen2978Value.supervisor_resolution;

            // For example, a wrapper made by CreateLoResRule (flag true) on a bag whose
            // supervisor_resolution is false returns true at once.
            if (supervisorResolution != _isLoResRule)
            {
                return true;
            }

            return _baseRule.IsGood(bag, ref result);
        }
    }
}
