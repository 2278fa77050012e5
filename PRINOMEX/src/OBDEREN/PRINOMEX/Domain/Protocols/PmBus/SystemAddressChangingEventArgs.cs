using System;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// Raised before a system moves to a new 7-bit address; a handler may cancel the change and
    /// give the reason as an exception.
    /// </summary>
    public class SystemAddressChangingEventArgs : EventArgs
    {
        private readonly byte mNew7BitAddress;

        public SystemAddressChangingEventArgs(byte new7BitAddress)
        {
            mNew7BitAddress = new7BitAddress;
        }

        public byte New7BitAddress { get { return mNew7BitAddress; } }

        public bool Cancel { get; set; }

        public Exception Exception { get; set; }
    }
}
