/*
 * An error rule that caps a transition time, TON_RISE or TOFF_FALL, at VOUT_COMMAND multiplied by
 * a range factor: 116.4 for low range and 58.2 for high range. CreateErrors builds one rule for
 * each of the two commands with the same range flag. The range is fixed at construction and is not
 * read from the bag.
 */
using System;
using System.Collections.Generic;

using OBDEREN.PRINOMEX.PropertyStuff;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace PRINOMEX.Domain
{
    public class Obderen3880MinimumSlopeCheck :
        PagedDesignRuleBase

    {
        const string _summary = "Exceeded {0} maximum value of {1}ms for this VOUT_COMMAND and Range";
        const string _message = "Exceeded {0} maximum value of {1}ms for this VOUT_COMMAND and Range";
        const float minSlopeLoRange = 116.4f;
        const float minSlopeHiRange = 58.2f;

        bool _loRange;
        QuanelinPmbusCommand _cmd;
        protected Obderen3880MinimumSlopeCheck(QuanelinPmbusCommand cmd, bool loRange) :
            base(eDesignRuleType.Error)
        {
            _cmd = cmd;
            _loRange = loRange;
        }

        public static List<DesignRuleCheckBase> CreateErrors(bool loRange)
        {
            return new List<DesignRuleCheckBase>()
            {
                new Obderen3880MinimumSlopeCheck(QuanelinPmbusCommand.TON_RISE,loRange),
                new Obderen3880MinimumSlopeCheck(QuanelinPmbusCommand.TOFF_FALL,loRange),
            };
        }

        public override bool IsGood(PagePropertyBag bag, ref DRCResult result)
        {
            float minSlope = _loRange ? minSlopeLoRange : minSlopeHiRange;

            float ttime = bag.GetFieldValue(_cmd.Name).CurrentValue.LinearFloatValue5_11;

            // VOUT_COMMAND is decoded as a linear-16 value using the bag's VOUT exponent; the
            // transition time is decoded as linear 5/11.
            float voutCommand = bag.GetFieldValue( QuanelinPmbusCommand.VOUT_COMMAND.Name).CurrentValue.
                                    GetLinearFloatValue16(bag.VoutExponentValue);


            // For example, a VOUT_COMMAND of 1.0 in low range allows 116.4 ms, so a TON_RISE of
            // 120 fails and one of 116.4 passes.
            float maxTransitionTime = voutCommand * minSlope;

            bool isGood = ttime <= maxTransitionTime;

            if (!isGood)
            {
                // The command name and the computed limit fill {0} and {1}.
                string summary = String.Format(_summary, _cmd.Name, maxTransitionTime);
                string message = String.Format(_message, _cmd.Name, maxTransitionTime);
                result = new DRCResult(_ruleType,summary,message);

            }

            return isGood;
        }
    }
}
