using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace PRINOMEX.Engine
{
    // TransportManager class carries PrinoMex state variables. 
    internal interface ITransportManager
    {
        /// <summary>
        /// Shared lock; hold it around every use of Transport so bus transactions don't interleave.
        /// </summary>
        object Locker { get; }
        IPmbusTransport Transport { get; }
    }
}
