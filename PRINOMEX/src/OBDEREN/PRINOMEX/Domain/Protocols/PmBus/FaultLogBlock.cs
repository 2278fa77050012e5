using System;
using System.Runtime.InteropServices;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// The MFR_FAULT_LOG_READ block a simulated chip keeps, in the layout of its type's fault log
    /// (FaultLogObderen2974/2978/3880): the position byte, the 48-bit share-clock time stamp, the
    /// peaks (VOUT peak of page n at byte 7 + 2n), then the loops, most recent first.
    /// </summary>
    internal static class FaultLogBlock
    {
        private static Type logType(eMfrType type)
        {
            return type == eMfrType.Obderen3880 ? typeof(FaultLogObderen3880)
                 : type == eMfrType.Obderen2974 ? typeof(FaultLogObderen2974) : typeof(FaultLogObderen2978);
        }

        /// <summary>
        /// The log of a chip that has logged no fault: all zeros.
        /// </summary>
        internal static byte[] Blank(eMfrType type)
        {
            return new byte[Marshal.SizeOf(logType(type))];
        }

        /// <summary>
        /// The log kept when a fault shuts page n off after the given up-time: the most recent loop
        /// was stopped right after page n's STATUS_VOUT and READ_VOUT (position last = n), which
        /// are also the page's VOUT peak.
        /// </summary>
        internal static byte[] Keep(eMfrType type, int page, double seconds, byte statusVout, ushort readVout)
        {
            byte[] b = Blank(type);
            ulong ticks = (ulong)(seconds / 200e-6);
            b[0] = (byte)page;
            for (int i = 0; i < 6; i++)
                b[1 + i] = (byte)(ticks >> (8 * (5 - i)));
            b[7 + 2 * page] = (byte)(readVout >> 8);
            b[8 + 2 * page] = (byte)readVout;
            // 3880 pages: STATUS_VOUT, 3 status bytes, READ_VOUT (10 bytes); 2974/2978 channels:
            // STATUS_MFR, STATUS_VOUT, READ_VOUT (4 bytes).
            bool is3880 = type == eMfrType.Obderen3880;
            int at = (int)Marshal.OffsetOf(logType(type), is3880 ? "_faultLogLoop0" : "_faultLogLoops") + (is3880 ? 10 * page : 4 * page + 1);
            b[at] = statusVout;
            b[at + (is3880 ? 4 : 1)] = (byte)(readVout >> 8);
            b[at + (is3880 ? 5 : 2)] = (byte)readVout;
            return b;
        }
    }
}
