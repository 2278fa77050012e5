using System.Runtime.InteropServices;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// The 48-bit shared clock stamped on a fault log: six bytes, most significant first (the
    /// same reversed order as the words of the log), counting 200us ticks since power-up.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct FaultLogTimeStamp
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public byte[] _bytes;

        public ulong SharedTime200us
        {
            get
            {
                ulong count = 0;
                if (_bytes != null)
                    foreach (byte b in _bytes)
                        count = (count << 8) | b;
                return count;
            }
        }

        public double TimeInMs
        {
            get { return SharedTime200us * 0.2; }
        }
    }
}
