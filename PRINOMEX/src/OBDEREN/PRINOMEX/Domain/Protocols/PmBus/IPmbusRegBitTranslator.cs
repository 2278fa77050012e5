/*
 * Pairs a raw register with an array of field translators, each exposing its own raw value.
 */
namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public interface IPmbusRegBitTranslator
    {
        IPmbusReg RawRegister { get; }

        IPmbusRegFieldTranslator[] Fields { get; }
    }
}
