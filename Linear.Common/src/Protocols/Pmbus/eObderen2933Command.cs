namespace Linear.Common.Protocols.Pmbus
{
    /// <summary>
    /// Command codes specific to OBDEREN2933. They occupy 0x00 to 0x1F and skip 0x10 and 0x12 to
    /// 0x1A. Several codes overlap the numbers of standard PMBus commands, so ePmbusCommand values
    /// cannot be used to identify them.
    /// </summary>
    public enum eObderen2933Command
    {
        // OBDEREN2933 specific pmbus commands
        WRITE_PROTECT_OBDEREN2933 =          0x00,
        GPI_CONFIG_OBDEREN2933 =             0x01, 
        WD_GPIO1_CONFIG_OBDEREN2933 =        0x02, 
        GPIO2_3_CONFIG_OBDEREN2933 =         0x03,
        V1_THRESH_OBDEREN2933 =              0x04,
        V2_THRESH_OBDEREN2933 =              0x05,
        V3_THRESH_OBDEREN2933 =              0x06,
        V4_THRESH_OBDEREN2933 =              0x07,
        V5_THRESH_OBDEREN2933 =              0x08,
        V6_THRESH_OBDEREN2933 =              0x09,
        V1_CONFIG_OBDEREN2933 =              0x0A,
        V2_CONFIG_OBDEREN2933 =              0x0B,
        V3_CONFIG_OBDEREN2933 =              0x0C,
        V4_CONFIG_OBDEREN2933 =              0x0D,
        V5_CONFIG_OBDEREN2933 =              0x0E,
        V6_CONFIG_OBDEREN2933 =              0x0F,
        HISTORY_WORD_OBDEREN2933 =           0x11,
        CLEAR_HISTORY_OBDEREN2933 =          0x1B, 
        STORE_USER_OBDEREN2933 =             0x1C, 
        RESTORE_USER_OBDEREN2933 =           0x1D, 
        BACKUP_WORD_OBDEREN2933 =            0x1E, 
        STATUS_WORD_OBDEREN2933 =            0x1F,
    };

}
