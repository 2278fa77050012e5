/*
 * Holds one lock object per instance and an IPmbusTransport, exposing both through read-only
 * properties so callers can lock on Locker before using Transport.
 */
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace PRINOMEX.Engine {
    public class TransportManager : ITransportManager {
        /// <summary>
        /// Readonly, so every caller that locks on Locker uses the same monitor for the life of
        /// this instance.
        /// </summary>
        private readonly object _locker = new object();

        private IPmbusTransport _transport;

        public TransportManager() {
        }

        public object Locker {
            get { return _locker; }
        }

        public IPmbusTransport Transport {
            get { return _transport; }
        }
    }
}
