/*
 * Names OBDEREN3885C register codes as explicit values with gaps; a code absent here, such as 0xD1
 * to 0xD3, has no member, and casting it to this enum yields an unnamed value.
 */
namespace Linear.Common.Protocols.Pmbus
{
    /// <summary>
    /// Manufacturer codes from 0xD0 to 0xFD. Some numbers overlap entries in the other OBDEREN
    /// tables, so the chip model decides how a code is interpreted.
    /// </summary>
    public enum eObderen3885CyberCommands
    {
        PHASE_CTRL_OBDEREN3885C =           0xD0,
        /// <summary>
        /// Targets for DAC 0 and 1 sit at 0xD4 and 0xD5, and their rates follow at 0xD6 and 0xD7.
        /// </summary>
        REFDAC0_TRGT_OBDEREN3885C =         0xD4,
        REFDAC1_TRGT_OBDEREN3885C =         0xD5,
        REFDAC0_RATE_OBDEREN3885C =         0xD6,
        REFDAC1_RATE_OBDEREN3885C =         0xD7,
        REFDAC_CTRL_OBDEREN3885C =          0xD8,
        IDAC0_DATA_OBDEREN3885C =           0xDC,
        VC0_CZ_OBDEREN3885C =               0xE0,
        VC0_AZ_OBDEREN3885C =               0xE1,
        VC0_ZP_OBDEREN3885C =               0xE2,
        VC0_KZ_OBDEREN3885C =               0xE3,
        /// <summary>
        /// VC1 repeats the VC0 order CZ, AZ, ZP, KZ four codes higher.
        /// </summary>
        VC1_CZ_OBDEREN3885C =               0xE4,
        VC1_AZ_OBDEREN3885C =               0xE5,
        VC1_ZP_OBDEREN3885C =               0xE6,
        VC1_KZ_OBDEREN3885C =               0xE7,
        /// <summary>
        /// 0xE8 to 0xEB carry no name, so ICI1 starts at 0xEC.
        /// </summary>
        ICI1_AZ_OBDEREN3885C =              0xEC,
        ICI1_BZ_OBDEREN3885C =              0xED,
        ICI1_ZP1_OBDEREN3885C =             0xEE,
        ICI1_ZP2_OBDEREN3885C =             0xEF,
        PLL_CTRL_OBDEREN3885C =             0xF0,
        PLL_DIV_OBDEREN3885C =              0xF1,
        VSNS_CTRL_OBDEREN3885C =            0xF4,
        ISNS_CTRL_OBDEREN3885C =            0xF5,
        /// <summary>
        /// 0xF6 is also MFR_IOUT_TC in eObderen3880BackwardCompatibility.
        /// </summary>
        ADC_CTRL_OBDEREN3885C =             0xF6,
        IDAC_CTRL_OBDEREN3885C =            0xF7,
        ICOMP_CTRL_OBDEREN3885C =           0xF8,
        PWM_CTRL_OBDEREN3885C =             0xF9,
        TEST_MODE_OBDEREN3885C =            0xFC,
        TESTA_PORT_OBDEREN3885C =           0xFD,
    };
}
