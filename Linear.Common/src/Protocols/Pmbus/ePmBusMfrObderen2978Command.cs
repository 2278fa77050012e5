/*
 * Maps OBDEREN2978 manufacturer command names to codes; every code from 0xD0 to 0xEE has a member,
 * while 0xEF to 0xF6 have none.
 */
namespace Linear.Common.Protocols.Pmbus
{
    /// <summary>
    /// Manufacturer codes for OBDEREN2978, from 0xD0 to 0xFD. The spare entries fill 0xF7 to 0xFA,
    /// between the fault log codes and the minimum codes.
    /// </summary>
    public enum ePmBusMfrObderen2978Command
    {
        OBDEREN2978_MFR_CONFIG =                            0xD0,
        OBDEREN2978_MFR_CONFIG_ALL =                        0xD1,
        OBDEREN2978_MFR_FAULTBz0_PROPAGATE =                0xD2,
        OBDEREN2978_MFR_FAULTBz1_PROPAGATE =                0xD3,
        OBDEREN2978_MFR_PWRGD_EN =                          0xD4,
        OBDEREN2978_MFR_FAULTB00_RESPONSE =                 0xD5,
        OBDEREN2978_MFR_FAULTB01_RESPONSE =                 0xD6,
        /// <summary>
        /// 0xD7 and 0xD8 are fault responses here but IOUT peak and minimum in
        /// ePmBusMfrObderen2974Command, so a code alone does not tell which register is meant.
        /// </summary>
        OBDEREN2978_MFR_FAULTB10_RESPONSE =                 0xD7,
        OBDEREN2978_MFR_FAULTB11_RESPONSE =                 0xD8,
        OBDEREN2978_MFR_VINEN_OV_FAULT_RESPONSE =           0xD9,
        OBDEREN2978_MFR_VINEN_UV_FAULT_RESPONSE =           0xDA,
        OBDEREN2978_MFR_RETRY_DELAY =                       0xDB,
        OBDEREN2978_MFR_RESTART_DELAY =                     0xDC,
        OBDEREN2978_MFR_VOUT_PEAK =                         0xDD,
        OBDEREN2978_MFR_VIN_PEAK =                          0xDE,
        OBDEREN2978_MFR_TEMPERATURE_PEAK =                  0xDF,
        MFR_DAC_OBDEREN2978 =                               0xE0,
        MFR_POWERGOOD_ASSERTION_DELAY_OBDEREN2978 =         0xE1,
        MFR_WATCHDOG_T_FIRST_OBDEREN2978 =                  0xE2,
        MFR_WATCHDOG_T_OBDEREN2978 =                        0xE3,
        /// <summary>
        /// 0xE4 is MFR_PAGE_FF_MASK in both this table and ePmBusMfrObderen2974Command.
        /// </summary>
        MFR_PAGE_FF_MASK_OBDEREN2978 =                      0xE4,
        MFR_STATUS_PADS_OBDEREN2978 =                       0xE5,
        MFR_I2C_BASE_ADDRESS_OBDEREN2978 =                  0xE6,
        MFR_SPECIAL_ID_OBDEREN2978 =                        0xE7,
        MFR_SPECIAL_LOT_OBDEREN2978 =                       0xE8,
        MFR_VOUT_DISCHARGE_THRESHOLD_OBDEREN2978 =          0xE9,
        MFR_FAULT_LOG_STORE_OBDEREN2978 =                   0xEA,
        MFR_FAULT_LOG_RESTORE_OBDEREN2978 =                 0xEB,
        MFR_FAULT_LOG_CLEAR_OBDEREN2978 =                   0xEC,
        MFR_FAULT_LOG_STATUS_OBDEREN2978 =                  0xED,
        /// <summary>
        /// The unnamed codes after this one include 0xEF, which ePmbusObderenCommonCommand names
        /// MFR_COMMON, and 0xF0, named OBDEREN2978_MFR_TEST0 in eTestModeLowerObderen2978Command.
        /// </summary>
        MFR_FAULT_LOG_READ_OBDEREN2978 =                    0xEE,

        /// <summary>
        /// Declared before the spares, so declaration order stops matching numeric order at the end
        /// of the enum.
        /// </summary>
        MFR_VOUT_MIN_OBDEREN2978 =                          0xFB,
        MFR_VIN_MIN_OBDEREN2978 =                           0xFC,
        MFR_TEMPERATURE_MIN_OBDEREN2978 =                   0xFD,

        // undocumented commands which are still here for backward compatibility
        MFR_SPARE0_OBDEREN2978 =                            0xF7,
        /// <summary>
        /// 0xF7 to 0xFA carry named commands in ePmBusMfrObderen2974Command, such as
        /// MFR_RETRY_COUNT_OBDEREN2974 at 0xF7, but only spare names here.
        /// </summary>
        MFR_SPARE1_OBDEREN2978 =                            0xF8,
        MFR_SPARE2_OBDEREN2978 =                            0xF9,
        MFR_SPARE3_OBDEREN2978 =                            0xFA,
    };
}
