namespace Linear.Common.RegisterMapping
{
	/// <summary>
	/// How the bits of a register field are read.
	/// </summary>
	public enum eFieldType
	{
		Value,
		Hex,
		Unsigned
	}
}
