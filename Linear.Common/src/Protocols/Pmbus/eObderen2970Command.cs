/*
 * Maps OBDEREN2970 register names to command codes. ADC, OV and UV groups keep offsets 0, 1 and 2:
 * VDD from 0x28, V12 from 0x38, channel 0 from 0x40 and 0x48, channel 1 from 0x50 and 0x58. Only
 * the first group of each channel adds SERVO and IDAC, at offsets 3 and 4.
 */
namespace Linear.Common.Protocols.Pmbus
{
    public enum eObderen2970Command
    {
        FAULT_OBDEREN2970 = 0x00,
        FAULT_EN_OBDEREN2970 = 0x08,
        FAULT_LA_INDEX_OBDEREN2970 = 0x10,
        FAULT_LA_OBDEREN2970 = 0x11,
        IO_OBDEREN2970 = 0x17,
        ADC_MON_OBDEREN2970 = 0x18,
        VDD_ADC_OBDEREN2970 = 0x28,
        VDD_OV_OBDEREN2970 = 0x29,
        VDD_UV_OBDEREN2970 = 0x2A,
        V12_ADC_OBDEREN2970 = 0x38,
        V12_OV_OBDEREN2970 = 0x39,
        V12_UV_OBDEREN2970 = 0x3A,
        CH0_A_ADC_OBDEREN2970 = 0x40,
        CH0_A_OV_OBDEREN2970 = 0x41,
        CH0_A_UV_OBDEREN2970 = 0x42,
        CH0_A_SERVO_OBDEREN2970 = 0x43,
        CH0_A_IDAC_OBDEREN2970 = 0x44,
        CH0_B_ADC_OBDEREN2970 = 0x48,
        CH0_B_OV_OBDEREN2970 = 0x49,
        CH0_B_UV_OBDEREN2970 = 0x4A,
        CH1_A_ADC_OBDEREN2970 = 0x50,
        CH1_A_OV_OBDEREN2970 = 0x51,
        CH1_A_UV_OBDEREN2970 = 0x52,
        CH1_A_SERVO_OBDEREN2970 = 0x53,
        CH1_A_IDAC_OBDEREN2970 = 0x54,
        CH1_B_ADC_OBDEREN2970 = 0x58,
        CH1_B_OV_OBDEREN2970 = 0x59,
        CH1_B_UV_OBDEREN2970 = 0x5A,
        TEMP_ADC_OBDEREN2970 = 0x68,
    };
}
