/*
 * An error rule evaluated once per chip, on page 0. When page 0's MFR_PWM_CONFIG connects CH1 VFB
 * to the CH0 differential VFB, the VOUT_COMMAND values of page 0 and page 1 must match. Both page
 * bags are looked up for the same chip through the registry resolved from ObjectFactory. If the
 * connect bit is clear, the rule passes without reading either VOUT_COMMAND.
 */
using OBDEREN.PRINOMEX.PropertyStuff;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using PRINOMEX.PropertyStuff;
using StructureMap;

namespace PRINOMEX.Domain
{
    public class Obderen3880VFBSameVoltageCheck :
        PagedDesignRuleBase
    {
        const string _summary = "CH0 and CH1 VOUT_COMMAND are not identical, and CH1 VFB is connected to CH0 Differential VFB.";
        const string _message = "CH0 and CH1 VOUT_COMMAND must be identical if CH1 VFB connected to CH0 Differential VFB.";

        protected Obderen3880VFBSameVoltageCheck() :
            base(eDesignRuleType.Error)
        { }

        public static Obderen3880VFBSameVoltageCheck CreateError()
        {
            var result = new Obderen3880VFBSameVoltageCheck();
            return result;
        }

        public override bool IsGood(PagePropertyBag bag, ref DRCResult result)
        {
            // Every other page passes, so the cross-page comparison runs once per chip.
            if (bag.PageRef.PageNum != 0)
                return true;

            var pageZero = new PageRef(bag.PageRef.ChipId, 0);
            PagePropertyBag page0 = ObjectFactory.GetInstance<IPagePropertyRegistry>().GetPageBag(pageZero);
            
            var connectCh1VfbToCh0DifferentialVfb = page0.GetFieldValue((int)QuanelinPmbusCommand.MFR_PWM_CONFIG_OBDEREN3880.CommandCode).
                CurrentValue.MfrPhaseObderen3880Value.CONNECT_CH1_VFB_TO_CH0_DIFFERENTIAL_VFB;

            var isGood = true;

            if (connectCh1VfbToCh0DifferentialVfb)
            {
                var otherPageVal = page0;  //in this case Page 0 is the other

                var pageOne = new PageRef(bag.PageRef.ChipId, 1);  //setup page one reference and retrieve bag

                PagePropertyBag page1 = ObjectFactory.GetInstance<IPagePropertyRegistry>().GetPageBag(pageOne);

                // Raw integer encodings are compared, not decoded voltages, so the two words must
                // be exactly equal.
                var pageZeroVoutCommand = otherPageVal.GetFieldValue((int)QuanelinPmbusCommand.VOUT_COMMAND.CommandCode).
                    CurrentValue.ValueAsInt32;

                var pageOneVoutCommand = page1.GetFieldValue((int)QuanelinPmbusCommand.VOUT_COMMAND.CommandCode).
                    CurrentValue.ValueAsInt32;

                if (pageZeroVoutCommand != pageOneVoutCommand)
                {
                    isGood = false;
                }
            }

            // Result is set only on a failure and is otherwise left as it was.
            if (!isGood)
            {
                result = new DRCResult(_ruleType, _summary, _message);
            }

            return isGood;
        }

    }
}
