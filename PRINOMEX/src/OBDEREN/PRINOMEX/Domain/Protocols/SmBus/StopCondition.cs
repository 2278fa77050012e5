/*
 * Protocol element whose only constructor is private.
 */
namespace OBDEREN.PRINOMEX.Domain.Protocols.SmBus
{
    class StopCondition : ProtocolElementBase
    {
        private StopCondition() : base() { }
    }
}
