namespace Linear.Common.RegisterMapping
{
	/// <summary>
	/// A bit field shown as hex digits.
	/// </summary>
	public class GenericHexBitField : RegisterBitFieldBase
	{
		public GenericHexBitField(Register register, int hiBit, int loBit, string name)
			: base(register, hiBit, loBit, name) { }
	}
}
