using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// Maps the raw 2978 fault log: the preamble, then six loops, most recent first, packed with
    /// no padding.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct FaultLogObderen2978
    {
        public FaultLogPreambleObderen2978 _preamble;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public FaultLogReadLoopObderen2978[] _faultLogLoops;

        /// <summary>
        /// The loops as a circular log holds them. While the RAM log is locked (a fault stopped
        /// the logging), the most recent loop was written only up to item _positionLast, and
        /// the oldest loop keeps only the items after it; otherwise every loop is whole.
        /// </summary>
        public PartialFaultLogReadLoopObderen2978[] GetLoops(bool ramLocked, e8ChannelBitMask hiResChanMask)
        {
            var loops = new List<PartialFaultLogReadLoopObderen2978>();
            int n = _faultLogLoops.Length;
            int lastItem = _faultLogLoops[0].Items.Length - 1;
            int pos = Math.Min((int)_preamble._positionLast, lastItem);
            for (int i = 0; i < n; i++)
            {
                if (!ramLocked || (i > 0 && i < n - 1))
                    loops.Add(new PartialFaultLogReadLoopObderen2978(_faultLogLoops[i], hiResChanMask));
                else if (i == 0)
                    loops.Add(new PartialFaultLogReadLoopObderen2978(_faultLogLoops[i], 0, pos, hiResChanMask));
                else if (pos < lastItem)
                    loops.Add(new PartialFaultLogReadLoopObderen2978(_faultLogLoops[i], pos + 1, -1, hiResChanMask));
            }
            return loops.ToArray();
        }

        /// <summary>
        /// A block shorter than the log (a cut-off read) is padded with zeros first.
        /// </summary>
        public static FaultLogObderen2978 Create(byte[] buffer)
        {
            int size = Marshal.SizeOf(typeof(FaultLogObderen2978));
            if (buffer.Length < size) Array.Resize(ref buffer, size);
            GCHandle handle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            try
            {
                return (FaultLogObderen2978)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(FaultLogObderen2978));
            }
            finally
            {
                handle.Free();
            }
        }
    }
}
