namespace Linear.common.mh.LabInterfaces {
    /// <summary>
    /// PMBus master of the lab interfaces, version 1.2: the members that ConvertInterface forwards.
    /// Addresses are seven-bit.
    /// </summary>
    public interface IPMBusMaster1p2 {
        void SendCommand(int address, byte command);
        void WriteByte(int address, byte register, byte wrData);
        void WriteWord(int address, byte register, ushort wrData);
        byte ReadByte(int address, byte register);
        ushort ReadWord(int address, byte register);
        byte[] ReadBlock(int address, byte register);
        bool PecEnabled { get; set; }
    }
}
