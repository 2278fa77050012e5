/*
 * Flags choosing, for each channel, whether VINEN is pulled low on IOUT_UC or on VOUT_UV. The
 * VOUT_UV bits fill the low nibble (chanN_uv = 1 << N) and the IOUT_UC bits fill the high nibble
 * (chanN_uc = 16 << N). chan0_uc|chan3_uv gives 16 + 8 = 24 (0x18). No member has value 0.
 */
using System;
using OBDEREN.PRINOMEX.PropertyStuff;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    [Flags()]
    public enum e4ChannelVinenUvcFaultResponseBitMask
    {
        [BooleanDescriptions("0x1 (Pull VINEN Lo on IOUT_UC)", "0x0 (No Action on IOUT_UC)")]
        chan3_uc = 128,

        [BooleanDescriptions("0x1 (Pull VINEN Lo on IOUT_UC)", "0x0 (No Action on IOUT_UC)")]
        chan2_uc = 64,

        [BooleanDescriptions("0x1 (Pull VINEN Lo on IOUT_UC)", "0x0 (No Action on IOUT_UC)")]
        chan1_uc = 32,

        [BooleanDescriptions("0x1 (Pull VINEN Lo on IOUT_UC)", "0x0 (No Action on IOUT_UC)")]
        chan0_uc = 16,

        /// <summary>
        /// The low nibble starts here: chan3_uv is 8, just below chan0_uc at 16.
        /// </summary>
        [BooleanDescriptions("0x1 (Pull VINEN Lo on VOUT_UV)", "0x0 (No Action on VOUT_UV)")]
        chan3_uv = 8,

        [BooleanDescriptions("0x1 (Pull VINEN Lo on VOUT_UV)", "0x0 (No Action on VOUT_UV)")]
        chan2_uv = 4,

        [BooleanDescriptions("0x1 (Pull VINEN Lo on VOUT_UV)", "0x0 (No Action on VOUT_UV)")]
        chan1_uv = 2,

        [BooleanDescriptions("0x1 (Pull VINEN Lo on VOUT_UV)", "0x0 (No Action on VOUT_UV)")]
        chan0_uv = 1,
    }
}
