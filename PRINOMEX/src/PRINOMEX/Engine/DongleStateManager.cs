using Linear.Common;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace PRINOMEX.Engine
{
    /// <summary>
    /// keeps track of conditions of the dongle, mostly used to prevent uneeded write
    /// commands
    /// </summary>
    public class DongleStateManager
    {
        private byte _lastSevenBitAddress = 0x00;

        static private DongleStateManager _instance = new DongleStateManager();
        public static DongleStateManager Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// The address command is sent only when it differs from the last one sent; 0 means
        /// unknown, so the first call after Connect always sends it. For example, 0x5A is sent as
        /// "a5A".
        /// </summary>
        public void SetSevenBitSlaveAddress(byte addr, IDC590Lib lib)
        {
            if (_lastSevenBitAddress == 0x00 || _lastSevenBitAddress != addr)
            {
                lib.SendString(string.Format("a{0:X2}", addr)); //set slave address
                _lastSevenBitAddress = addr;
            }
        }

        public void Connect(IDC590Lib lib)
        {
            // Forces the next SetSevenBitSlaveAddress call to resend the address to a newly
            // connected adapter.
            _lastSevenBitAddress = 0; //Invalid value, if someone acciedentally uses it 
        }
    }
}
