namespace Linear.Common.HardwareLibrary
{
	/// <summary>
	/// A register field of a generated DUT model that callers can read and write.
	/// </summary>
	public interface IReadWriteRegByte : XmlDutmodelGenerator.IReadWriteReg<byte>
	{
	}
}
