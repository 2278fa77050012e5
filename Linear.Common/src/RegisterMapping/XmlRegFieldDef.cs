namespace Linear.Common.RegisterMapping
{
	/// <summary>
	/// One bit field of a register: &lt;Field name="..." type="Value" hiBit="7" loBit="4"/&gt;.
	/// </summary>
	public class XmlRegFieldDef
	{
		public string FieldName;
		public eFieldType FieldType;
		public int HiBit;
		public int LoBit;
	}
}
