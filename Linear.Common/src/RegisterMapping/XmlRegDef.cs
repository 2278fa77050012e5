using System.Collections.Generic;

namespace Linear.Common.RegisterMapping
{
	/// <summary>
	/// One register: &lt;Register name="..." address="0x01" protocol="ReadWriteByte"&gt; with its
	/// &lt;Field&gt; elements.
	/// </summary>
	public class XmlRegDef
	{
		public string Name;
		public byte CommandAddress;
		public eProtocol Protocol;
		public List<XmlRegFieldDef> Fields_ = new List<XmlRegFieldDef>();
	}
}
