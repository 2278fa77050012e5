/*
 * Eight-channel form of the PAGE=FF response flags, with chanN = 1 << N as in e8ChannelBitMask,
 * and chan0 to chan3 sharing values with e4ChannelPageFFBitMask. Each BooleanDescriptions pair
 * gives the text for the bit set and for the bit clear. chan1|chan7 gives 2 + 128 = 130. No member
 * has value 0, so an empty set prints as "0".
 */
using System;
using OBDEREN.PRINOMEX.PropertyStuff;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    [Flags()]
    public enum e8ChannelPageFFBitMask
    {
        [BooleanDescriptions("0x1 (Respond to PAGE=FF)", "0x0 (Ignore PAGE=FF)")]
        chan7=128,

        [BooleanDescriptions("0x1 (Respond to PAGE=FF)", "0x0 (Ignore PAGE=FF)")]
        chan6=64,

        [BooleanDescriptions("0x1 (Respond to PAGE=FF)", "0x0 (Ignore PAGE=FF)")]
        chan5=32,

        [BooleanDescriptions("0x1 (Respond to PAGE=FF)", "0x0 (Ignore PAGE=FF)")]
        chan4=16,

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
