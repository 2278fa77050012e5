/*
 * Eight channel flags with chanN = 1 << N, so all eight together give 255 and fit in one byte;
 * IPrintableStatusObject.IsHiRes takes this mask.
 */
using System;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    [Flags()]
    public enum e8ChannelBitMask
    {
        chan7 = 128,

        chan6 = 64,

        chan5 = 32,

        chan4 = 16,

        chan3 = 8,

        chan2 = 4,

        chan1 = 2,

        chan0 = 1
    }
}
