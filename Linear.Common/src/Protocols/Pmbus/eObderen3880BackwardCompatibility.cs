namespace Linear.Common.Protocols.Pmbus
{
    // commands added so that backward compatibility is maintained with old working scripts
    public enum eObderen3880BackwardCompatibility
    {
        /// <summary>
        /// Kept only so older scripts that use this name still resolve. 0xF6 is the same code as
        /// the IOUT_CAL_GAIN_TC entries in other tables.
        /// </summary>
        MFR_IOUT_TC = 0xF6,
    }
}
