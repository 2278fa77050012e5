/*
 * Flags choosing which channels and wdog affect POWER_GOOD. chan0 to chan3 take bits 0 to 3 and
 * wdog takes bit 8, so bits 4 to 7 have no member. All five set give 256 + 8 + 4 + 2 + 1 = 271
 * (0x10F).
 */
using System;
using OBDEREN.PRINOMEX.PropertyStuff;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    [Flags()]
    public enum e4ChannelPowerGoodEnBitMask
    {
        /// <summary>
        /// wdog sits at bit 8, apart from the channel bits.
        /// </summary>
        [BooleanDescriptions("0x1 (Affect POWER_GOOD)", "0x0 (Don't Affect POWER_GOOD)")]
        wdog = 256,

        [BooleanDescriptions("0x1 (Affect POWER_GOOD)", "0x0 (Don't Affect POWER_GOOD)")]
        chan3 = 8,

        [BooleanDescriptions("0x1 (Affect POWER_GOOD)", "0x0 (Don't Affect POWER_GOOD)")]
        chan2 = 4,

        [BooleanDescriptions("0x1 (Affect POWER_GOOD)", "0x0 (Don't Affect POWER_GOOD)")]
        chan1 = 2,

        [BooleanDescriptions("0x1 (Affect POWER_GOOD)", "0x0 (Don't Affect POWER_GOOD)")]
        chan0 = 1,
    }
}
