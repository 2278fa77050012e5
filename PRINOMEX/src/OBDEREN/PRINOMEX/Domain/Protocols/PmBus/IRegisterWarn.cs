/*
 * A register warning reduced to its message text; IChip and IDevicePage gather these in
 * CheckForWarnings.
 */
namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public interface IRegisterWarn
    {
        string Message { get; }
    }
}
