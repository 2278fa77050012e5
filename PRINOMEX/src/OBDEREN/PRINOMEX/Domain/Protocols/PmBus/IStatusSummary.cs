/*
 * Only the fault and warning flags; IStatusObject declares the same two properties but does not
 * inherit this interface.
 */
namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public interface IStatusSummary
    {
        bool AnyFaults { get; }

        bool AnyWarns { get; }
    }
}
