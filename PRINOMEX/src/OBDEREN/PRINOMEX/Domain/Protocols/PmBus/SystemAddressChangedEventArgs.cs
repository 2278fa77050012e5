using System;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// Raised after a system has moved to a new address.
    /// </summary>
    public class SystemAddressChangedEventArgs : EventArgs
    {
    }
}
