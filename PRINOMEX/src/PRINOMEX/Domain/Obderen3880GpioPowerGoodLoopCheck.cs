/*
 * An error rule that flags a GPIO feedback loop. If MFR_GPIO_PROPAGATE sends instantaneous VOUT
 * UV, channel 0 power-not-good or channel 1 power-not-good to the GPIO, then MFR_GPIO_RESPONSE
 * must be Ignore. A page missing either field passes. Result is set only when the rule fails.
 */
using OBDEREN.PRINOMEX.PropertyStuff;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using PRINOMEX.PropertyStuff;
using StructureMap;

namespace PRINOMEX.Domain
{
    public class Obderen3880GpioPowerGoodLoopCheck :
        PagedDesignRuleBase
    {
        const string _summary = "Potential Application Lock-Off condition -- Check POWERGOOD and/or INSTANTANEOUS UV in GPIO FEN/Response";
        const string _message = "It is an error to both propagate Instantaneous UV or POWERGOOD to a GPIO pin and also respond to the same GPIO.  Doing so can cause an application lock-off condition";

        protected Obderen3880GpioPowerGoodLoopCheck() :
            base(eDesignRuleType.Error)
        { }

        public static Obderen3880GpioPowerGoodLoopCheck CreateError()
        {
            var result = new Obderen3880GpioPowerGoodLoopCheck();
            return result;
        }

        public override bool IsGood(PagePropertyBag bag, ref DRCResult result)
        {
            if (!bag.HasFieldValue(QuanelinPmbusCommand.MFR_GPIO_PROPAGATE_OBDEREN3880.CommandCode) ||
                !bag.HasFieldValue(QuanelinPmbusCommand.MFR_GPIO_RESPONSE_OBDEREN3880.CommandCode))
            {
                return true;
            }

            var isGood = true;

            //if either POWERGOOD or INSTANTANEOUS UV are propagated to a GPIO,
            //make sure that the GPIO response is to ignore, else it is an error

            var gpioPropagate = (eMfrGpioFaultEnableObderen3880) bag.GetFieldValue(
                (int) QuanelinPmbusCommand.MFR_GPIO_PROPAGATE_OBDEREN3880.CommandCode).CurrentValue.WordValue.EntireWord;

            // The response is a single byte, cast to the shutdown action enum.
            var gpioResponse = (eFaultShutdownAction) bag.GetFieldValue(
                (int)QuanelinPmbusCommand.MFR_GPIO_RESPONSE_OBDEREN3880.CommandCode).CurrentValue.ByteValue;

            // A mask test is true when this bit is set, whatever the other bits hold.
            var instUvResponse = (gpioPropagate & eMfrGpioFaultEnableObderen3880.INSTANTANEOUS_VOUT_UV) ==
                                    eMfrGpioFaultEnableObderen3880.INSTANTANEOUS_VOUT_UV;

            var ch0PwrGood = (gpioPropagate & eMfrGpioFaultEnableObderen3880.CHANNEL0_POWER_NOT_GOOD) ==
                                    eMfrGpioFaultEnableObderen3880.CHANNEL0_POWER_NOT_GOOD;

            var ch1PwrGood = (gpioPropagate & eMfrGpioFaultEnableObderen3880.CHANNEL1_POWER_NOT_GOOD) ==
                                    eMfrGpioFaultEnableObderen3880.CHANNEL1_POWER_NOT_GOOD;

            // For example, a propagate word with only CHANNEL1_POWER_NOT_GOOD set and a response
            // other than Ignore fails; with none of the three bits set, any response passes.
            if (ch0PwrGood || ch1PwrGood || instUvResponse)
            {
                if (gpioResponse != eFaultShutdownAction.Ignore)
                {
                    isGood = false;
                }

            }

            if (!isGood)
            {
                result = new DRCResult(_ruleType,_summary,_message);
            }

            return isGood;
        }
    }
}
