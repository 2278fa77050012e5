/*
 * Shutdown-or-ignore flags for channels 4 to 7, stored at bits 0 to 3, so chan6 is 1 << (6 - 4) =
 * 4. The values match e4LoChannelFaultBResponseBitMask, so chan7 here and chan3 there are both 8.
 */
using System;
using OBDEREN.PRINOMEX.PropertyStuff;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    [Flags()]
    public enum e4HiChannelFaultBResponseBitMask
    {
        [BooleanDescriptions("0x1 (Shutdown)", "0x0 (Ignore)")]
        chan7 = 8,

        [BooleanDescriptions("0x1 (Shutdown)", "0x0 (Ignore)")]
        chan6 = 4,

        [BooleanDescriptions("0x1 (Shutdown)", "0x0 (Ignore)")]
        chan5 = 2,

        [BooleanDescriptions("0x1 (Shutdown)", "0x0 (Ignore)")]
        chan4 = 1,
    }
}
