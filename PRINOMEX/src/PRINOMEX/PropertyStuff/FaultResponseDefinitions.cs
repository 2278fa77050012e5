using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace PRINOMEX.PropertyStuff
{
    /// <summary>
    /// Picks the fault-response definition of a device type and command, as the class names
    /// say: on the 2974/2978 the output-voltage responses are deglitched and the rest are not
    /// (the 2974 IOUT_OC has its own); on the 3880 IOUT_OC, VOUT_OV, the GPIO response and the
    /// other current responses have their own and the rest follow the no-deglitch table. Other
    /// types use the full base definition.
    /// </summary>
    public static class FaultResponseDefinitions
    {
        public static FaultResponseDefinitionBase GetDefinition(eMfrType mfrType, QuanelinPmbusCommand cmd)
        {
            bool voutResponse = cmd.Equals(QuanelinPmbusCommand.VOUT_OV_FAULT_RESPONSE) || cmd.Equals(QuanelinPmbusCommand.VOUT_UV_FAULT_RESPONSE);
            switch (mfrType)
            {
                case eMfrType.Obderen2974:
                    if (cmd.Equals(QuanelinPmbusCommand.IOUT_OC_FAULT_RESPONSE)) return new FaultResponseDefinitionObderen2974IOutOC();
                    return voutResponse ? (FaultResponseDefinitionBase)new FaultResponseDefinitionObderen2974WithDeglitch() : new FaultResponseDefinitionObderen2974NoDeglitch();
                case eMfrType.Obderen2978:
                    return voutResponse ? (FaultResponseDefinitionBase)new FaultResponseDefinitionObderen2978WithDeglitch() : new FaultResponseDefinitionObderen2978NoDeglitch();
                case eMfrType.Obderen3880:
                    if (cmd.Equals(QuanelinPmbusCommand.IOUT_OC_FAULT_RESPONSE)) return new FaultResponseDefinitionObderen3880IOUT_OC();
                    if (cmd.Equals(QuanelinPmbusCommand.VOUT_OV_FAULT_RESPONSE)) return new FaultResponseDefinitionObderen3880VoutOV();
                    if (cmd.Equals(QuanelinPmbusCommand.MFR_GPIO_RESPONSE_OBDEREN3880) || cmd.Equals(QuanelinPmbusCommand.MFR_GPIO_RESPONSE_OBDEREN3880MPW))
                        return new FaultResponseDefinitionObderen3880InhibitAndIgnoreOnly();
                    if (cmd.Equals(QuanelinPmbusCommand.IOUT_UC_FAULT_RESPONSE) || cmd.Equals(QuanelinPmbusCommand.IIN_OC_FAULT_RESPONSE) || cmd.Equals(QuanelinPmbusCommand.POUT_OP_FAULT_RESPONSE))
                        return new FaultResponseDefinitionObderen3880OtherCurrent();
                    return new FaultResponseDefinitionObderen3880TableXNoDegltich();
                default:
                    return new FaultResponseDefinitionBase();
            }
        }

        public static bool IsDeglitched(eMfrType mfrType, QuanelinPmbusCommand cmd)
        {
            return GetDefinition(mfrType, cmd).IsDeglitched;
        }

        public static string ConvertToString(eMfrType mfrType, QuanelinPmbusCommand cmd, byte value)
        {
            return GetDefinition(mfrType, cmd).ConvertToString(value);
        }
    }
}
