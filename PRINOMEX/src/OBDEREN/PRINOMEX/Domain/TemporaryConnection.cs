using System;
using System.Collections.Generic;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace OBDEREN.PRINOMEX.Domain
{
    /// <summary>
    /// Connects the manager's transports that are not yet connected, and on Dispose disconnects
    /// only those it connected.
    /// </summary>
    public class TemporaryConnection : IDisposable
    {
        private readonly List<IPmbusTransport> _opened = new List<IPmbusTransport>();

        public TemporaryConnection(ConnectionStackManager manager)
        {
            foreach (IPmbusTransport transport in manager.Transports)
            {
                if (!transport.Connected)
                {
                    transport.Connect();
                    _opened.Add(transport);
                }
            }
        }

        public void Dispose()
        {
            foreach (IPmbusTransport transport in _opened)
                transport.Disconnect();
            _opened.Clear();
        }
    }
}
