namespace Linear.Common.HardwareLibrary
{
	/// <summary>
	/// A register field of a generated DUT model that callers can read.
	/// </summary>
	public interface IReadRegByte : XmlDutmodelGenerator.IReadReg<byte>
	{
	}
}
