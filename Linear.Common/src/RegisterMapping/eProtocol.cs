namespace Linear.Common.RegisterMapping
{
	/// <summary>
	/// How a register of a register-map file is accessed on the bus.
	/// </summary>
	public enum eProtocol
	{
		ReadByte,
		ReadWriteByte,
		ReadWord,
		ReadWriteWord,
		SendCommand
	}
}
