/*
 * Maps OBDEREN2978 test-mode command names to codes; members are not in numeric order, and 0xF0
 * and 0xA2 sit apart from the 0x04 to 0x09 trim block.
 */
namespace Linear.Common.Protocols.Pmbus
{
    public enum eTestModeLowerObderen2978Command
    {
        OBDEREN2978_MFR_TEST0 =                   0xF0,
        OBDEREN2978_MFR_TRIM_ANALOG2 =            0x04,
        OBDEREN2978_MFR_TRIM_ADC_HI_RES =         0x05,
        OBDEREN2978_MFR_TRIM_ADC_LO_RES =         0x06,
        OBDEREN2978_MFR_TRIM_ADC_LO_RES_VIN =     0x07,
        OBDEREN2978_MFR_TRIM_VIN12_SNS =          0x08,
        OBDEREN2978_MFR_TRIM_I2C_DELAY =          0x09,
        OBDEREN2978_MFR_CONTROL_ENABLE =          0xA2,
        OBDEREN2978_F0_MUTE =                     0x3F,
    };
}
