namespace Linear.Common.Interfaces.Dut {
    /// <summary>
    /// Intermediate 'dongle' that messages go through before getting to the LAP
    /// </summary>
    public interface IDongle {
        void WriteWord(byte commandAddress, ushort value);
        void WriteByte(byte commandAddress, byte value);

        byte ReadByte(byte commandAddress);
        ushort ReadWord(byte commandAddress);
        
        void SendCommand(byte commandAddress);
    }

    /// <summary>
    /// Intermediate 'dongle' that messages go through before getting to the LAP
    /// </summary>
    public interface IPrintingDongle : IDongle {
        /// <summary>
        /// Write-only: sets a value for an upcoming read.
        /// </summary>
        ushort NextRead { set; }
    }
}
