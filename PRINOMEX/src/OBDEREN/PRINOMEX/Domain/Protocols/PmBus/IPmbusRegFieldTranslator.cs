/*
 * One field of a register, held as a ushort raw value.
 */
namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public interface IPmbusRegFieldTranslator
    {
        ushort RawValue { get; set; }
    }
}
