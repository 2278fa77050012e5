/*
 * Creates the PmBusDataValue for a command through CreateWordReg, given the current working modes.
 */
namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public interface IRegisterValueStore
    {
        PmBusDataValue CreateWordReg(QuanelinPmbusCommand cmd, FieldValuePair.IWorkingModes modes);
    }

}
