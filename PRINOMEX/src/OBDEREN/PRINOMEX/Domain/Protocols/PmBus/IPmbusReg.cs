/*
 * A register held as a 16-bit raw value, since RawBits is a ushort.
 */
namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public interface IPmbusReg
    {
        ushort RawBits { get; set; }
    }
}
