/*
 * Shutdown-or-ignore flags for channels 0 to 3 at bits 0 to 3; e4HiChannelFaultBResponseBitMask
 * reuses the same four values for channels 4 to 7.
 */
using System;
using OBDEREN.PRINOMEX.PropertyStuff;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    [Flags()]
    public enum e4LoChannelFaultBResponseBitMask
    {
        [BooleanDescriptions("0x1 (Shutdown)", "0x0 (Ignore)")]
        chan3 = 8,

        [BooleanDescriptions("0x1 (Shutdown)", "0x0 (Ignore)")]
        chan2 = 4,

        [BooleanDescriptions("0x1 (Shutdown)", "0x0 (Ignore)")]
        chan1 = 2,

        [BooleanDescriptions("0x1 (Shutdown)", "0x0 (Ignore)")]
        chan0 = 1,
    }
}
