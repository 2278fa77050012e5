/*
 * Maps OBDEREN2974 manufacturer command names to codes, grouped by topic rather than numeric
 * order; taken together, the entries from 0xD0 to 0xDA leave no gap.
 */
namespace Linear.Common.Protocols.Pmbus
{
    public enum ePmBusMfrObderen2974Command
    {

        /// <summary>
        /// 0xBB sits well below every other member, all of which lie between 0xD0 and 0xFA.
        /// </summary>
        MFR_READ_IOUT_OBDEREN2974                       = 0xBB,

        MFR_PWRGD_EN_OBDEREN2974                        = 0xD4,
        MFR_IOUT_PEAK_OBDEREN2974                       = 0xD7,
        MFR_IOUT_MIN_OBDEREN2974                        = 0xD8,
        /// <summary>
        /// 0xF6 is also MFR_IOUT_TC in eObderen3880BackwardCompatibility and ADC_CTRL in
        /// eObderen3885CyberCommands.
        /// </summary>
        MFR_IOUT_CAL_GAIN_TC_OBDEREN2974                = 0xF6,

        MFR_CONFIG_OBDEREN2974                          = 0xD0,
        MFR_CONFIG_ALL_OBDEREN2974                      = 0xD1,
        MFR_FAULTB0_PROPAGATE_OBDEREN2974               = 0xD2,
        MFR_FAULTB1_PROPAGATE_OBDEREN2974               = 0xD3,

        MFR_FAULTB0_RESPONSE_OBDEREN2974                = 0xD5,
        MFR_FAULTB1_RESPONSE_OBDEREN2974                = 0xD6,
        MFR_VINEN_OVC_FAULT_RESPONSE_OBDEREN2974        = 0xD9,
        MFR_VINEN_UVC_FAULT_RESPONSE_OBDEREN2974        = 0xDA,

        MFR_PAGE_FF_MASK_OBDEREN2974                    = 0xE4,
        MFR_PADS_OBDEREN2974                            = 0xE5,

        /// <summary>
        /// Together with 0xF6 above, codes 0xF6 to 0xFA run without a gap.
        /// </summary>
        MFR_RETRY_COUNT_OBDEREN2974                     = 0xF7,
        MFR_TEMP_1_GAIN_ADJUST_OBDEREN2974              = 0xF8,
        MFR_EXTERNAL_TEMP_ADC_OFF_OBDEREN2974           = 0xF9,
        MFR_IOUT_SENSE_VOLTAGE_OBDEREN2974              = 0xFA,
    };
}
