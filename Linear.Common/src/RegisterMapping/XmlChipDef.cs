using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;

namespace Linear.Common.RegisterMapping
{
	/// <summary>
	/// A chip's register map read from a file of the form
	/// &lt;Chip name="..." mfrName="..."&gt;&lt;Register name address protocol&gt;&lt;Field name type hiBit loBit/&gt;...
	/// Addresses are hex (an optional 0x), bits decimal, protocol and type the enum names.
	/// </summary>
	public class XmlChipDef
	{
		public string ChipName;
		public string MfrChipName;
		public List<XmlRegDef> Registers = new List<XmlRegDef>();

		public static XmlChipDef CreateFromFile(string fileName)
		{
			XElement chip = XDocument.Load(fileName).Root;
			XmlChipDef def = new XmlChipDef();
			def.ChipName = (string)chip.Attribute("name");
			def.MfrChipName = (string)chip.Attribute("mfrName");
			foreach (XElement r in chip.Elements("Register"))
			{
				XmlRegDef reg = new XmlRegDef();
				reg.Name = (string)r.Attribute("name");
				string addr = ((string)r.Attribute("address")).Replace("0x", "").Replace("0X", "");
				reg.CommandAddress = byte.Parse(addr, NumberStyles.HexNumber);
				reg.Protocol = (eProtocol)Enum.Parse(typeof(eProtocol), (string)r.Attribute("protocol"));
				foreach (XElement f in r.Elements("Field"))
				{
					XmlRegFieldDef field = new XmlRegFieldDef();
					field.FieldName = (string)f.Attribute("name");
					field.FieldType = (eFieldType)Enum.Parse(typeof(eFieldType), (string)f.Attribute("type"));
					field.HiBit = (int)f.Attribute("hiBit");
					field.LoBit = (int)f.Attribute("loBit");
					reg.Fields_.Add(field);
				}
				def.Registers.Add(reg);
			}
			return def;
		}
	}
}
