/*
 * Flags marking which of four channels respond to PAGE=FF, with chanN at bit N (chan0 = 1 up to
 * chan3 = 8), so chan0|chan2 gives 5. Each BooleanDescriptions pair gives the text for the bit set
 * and for the bit clear.
 */
using System;
using OBDEREN.PRINOMEX.PropertyStuff;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    [Flags()]
    public enum e4ChannelPageFFBitMask
    {
        [BooleanDescriptions("0x1 (Respond to PAGE=FF)", "0x0 (Ignore PAGE=FF)")]
        chan3=8,

        [BooleanDescriptions("0x1 (Respond to PAGE=FF)", "0x0 (Ignore PAGE=FF)")]
        chan2=4,

        [BooleanDescriptions("0x1 (Respond to PAGE=FF)", "0x0 (Ignore PAGE=FF)")]
        chan1=2,

        [BooleanDescriptions("0x1 (Respond to PAGE=FF)", "0x0 (Ignore PAGE=FF)")]
        chan0=1,
    }
}
