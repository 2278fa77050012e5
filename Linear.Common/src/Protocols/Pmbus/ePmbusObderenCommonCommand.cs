namespace Linear.Common.Protocols.Pmbus
{
    /// <summary>
    /// 0xEF is the same code as MFR_COMMON in the OBDEREN3880 tables.
    /// </summary>
    public enum ePmbusObderenCommonCommand
    {
        MFR_COMMON = 0xEF,
    };
}
