/*
 * An error rule that requires MFR_RESTART_DELAY to be at least TOFF_DELAY + TOFF_FALL + 136 ms. It
 * is checked on each page where all three fields have values; if any of them is missing, the page
 * passes. All three values are decoded as linear 5/11 numbers.
 */
using System;

using StructureMap;

using OBDEREN.PRINOMEX.PropertyStuff;
using OBDEREN.PRINOMEX.Domain;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using PRINOMEX.PropertyStuff;

namespace PRINOMEX.Domain
{
    public class Obderen3880CheckUnachievableMfrRestart :
        PagedDesignRuleBase
    {
        /// <summary>
        /// Both texts take the computed threshold in place of {0}.
        /// </summary>
        const string _summary = "A MFR_RESTART_DELAY less than TOFF_DELAY + TOFF_FALL + 136ms ({0}ms) may result in undesirable operation.";
        const string _message = "A MFR_RESTART_DELAY less than TOFF_DELAY + TOFF_FALL + 136ms ({0}ms) may result in undesirable operation.";

        QuanelinPmbusCommand _cmd;

        protected Obderen3880CheckUnachievableMfrRestart() :
            base(eDesignRuleType.Error)
        { }


        public static DesignRuleCheckBase CreateError()
        {
            return new Obderen3880CheckUnachievableMfrRestart();
        }

        public override bool IsGood(PagePropertyBag bag, ref DRCResult result)
        {
            if (!bag.HasFieldValue(QuanelinPmbusCommand.MFR_RESTART_DELAY_OBDEREN3880.Name))
            {
                return true;
            }

            if (!bag.HasFieldValue(QuanelinPmbusCommand.TOFF_DELAY.Name))
            {
                return true;
            }

            if (!bag.HasFieldValue(QuanelinPmbusCommand.TOFF_FALL.Name))
            {
                return true;
            }

            var restartDelay = bag.GetFieldValue(QuanelinPmbusCommand.MFR_RESTART_DELAY_OBDEREN3880.Name).CurrentValue.
                        LinearFloatValue5_11;

            var toffDelay = bag.GetFieldValue(QuanelinPmbusCommand.TOFF_DELAY.Name).CurrentValue.LinearFloatValue5_11;
            var toffFall = bag.GetFieldValue(QuanelinPmbusCommand.TOFF_FALL.Name).CurrentValue.LinearFloatValue5_11;

            // For example, TOFF_DELAY 10 and TOFF_FALL 20 give 166; a restart delay of 150 fails,
            // and a delay of 166 passes because the test is >=.
            var mfrDelayArrived = toffDelay + toffFall + 136;

            // Result is filled before the comparison, so it is set even when the rule passes; the
            // return value decides.
            result = new DRCResult(_ruleType, 
                String.Format(_summary,mfrDelayArrived),
                String.Format(_message, mfrDelayArrived));

            return restartDelay >= mfrDelayArrived;
        }
    }
}
