/*
 * Flags choosing, for each channel, whether VINEN is pulled low on IOUT_OC or on VOUT_OV. The
 * VOUT_OV bits fill the low nibble (chanN_ov = 1 << N) and the IOUT_OC bits fill the high nibble
 * (chanN_oc = 16 << N). Setting both on channel 2 gives 64 + 4 = 68 (0x44). No member has value 0.
 */
using System;
using OBDEREN.PRINOMEX.PropertyStuff;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    [Flags()]
    public enum e4ChannelVinenOvcFaultResponseBitMask
    {
        [BooleanDescriptions("0x1 (Pull VINEN Lo on IOUT_OC)", "0x0 (No Action on IOUT_OC)")]
        chan3_oc = 128,

        [BooleanDescriptions("0x1 (Pull VINEN Lo on IOUT_OC)", "0x0 (No Action on IOUT_OC)")]
        chan2_oc = 64,

        [BooleanDescriptions("0x1 (Pull VINEN Lo on IOUT_OC)", "0x0 (No Action on IOUT_OC)")]
        chan1_oc = 32,

        [BooleanDescriptions("0x1 (Pull VINEN Lo on IOUT_OC)", "0x0 (No Action on IOUT_OC)")]
        chan0_oc = 16,

        /// <summary>
        /// The low nibble starts here: chan3_ov is 8, just below chan0_oc at 16.
        /// </summary>
        [BooleanDescriptions("0x1 (Pull VINEN Lo on VOUT_OV)", "0x0 (No Action on VOUT_OV)")]
        chan3_ov = 8,

        [BooleanDescriptions("0x1 (Pull VINEN Lo on VOUT_OV)", "0x0 (No Action on VOUT_OV)")]
        chan2_ov = 4,

        [BooleanDescriptions("0x1 (Pull VINEN Lo on VOUT_OV)", "0x0 (No Action on VOUT_OV)")]
        chan1_ov = 2,

        [BooleanDescriptions("0x1 (Pull VINEN Lo on VOUT_OV)", "0x0 (No Action on VOUT_OV)")]
        chan0_ov = 1,
    }
}
