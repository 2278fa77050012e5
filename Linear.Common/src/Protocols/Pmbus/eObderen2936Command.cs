namespace Linear.Common.Protocols.Pmbus
{
    /// <summary>
    /// Commands specific to OBDEREN2936. PADS uses 0x1A, the same number as QUERY in
    /// ePmbusCommand, so the enum type decides which command is meant.
    /// </summary>
    public enum eObderen2936Command
    {
        // OBDEREN2936 specific pmbus commands
        V1_CONFIG_OBDEREN2936 =             0x0A,
        V2_CONFIG_OBDEREN2936 =             0x0B,
        V3_CONFIG_OBDEREN2936 =             0x0C,
        V4_CONFIG_OBDEREN2936 =             0x0D,
        V5_CONFIG_OBDEREN2936 =             0x0E,
        V6_CONFIG_OBDEREN2936 =             0x0F,
        PADS_OBDEREN2936 =                  0x1A,
    };

}
