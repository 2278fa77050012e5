using System;
using System.Collections.Generic;
using System.Xml;

namespace Linear.Common.ProjectConfig.V3
{
	/// <summary>
	/// Settings of a single chip stored in the project file.
	/// </summary>
	public class ChipConfig
	{
		private PageConfig[] _pageConfigs;
		/// <summary>
		/// Zero means no CRC was stored, so HasCrc cannot tell a stored CRC of 0 from none.
		/// </summary>
		private uint _chipCrc;
		private byte _sevenBitAddress;
		private Version _siliconRev;
		private eModelNumber _modelNumber;
		private GlobalConfig _globalConfig = new GlobalConfig();

		/// <summary>
		/// The CRC of the chip settings; zero if none was stored.
		/// </summary>
		public uint ChipCrc
		{
			get { return _chipCrc; }
			set { _chipCrc = value; }
		}

		/// <summary>
		/// Returns true if a CRC was stored for this chip.
		/// </summary>
		public bool HasCrc()
		{
			return _chipCrc != 0;
		}

		/// <summary>
		/// The silicon revision of the chip.
		/// </summary>
		public Version SiliconRev
		{
			get { return _siliconRev; }
			set { _siliconRev = value; }
		}

		/// <summary>
		/// The model number of the chip.
		/// </summary>
		public eModelNumber ModelNumber
		{
			get { return _modelNumber; }
			set { _modelNumber = value; }
		}

		/// <summary>
		/// The chip's name; null in files that carry none.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// The 7 bit address of the chip.
		/// </summary>
		public byte SevenBitAddress
		{
			get { return _sevenBitAddress; }
			set { _sevenBitAddress = value; }
		}

		/// <summary>
		/// The page configurations of the chip.
		/// </summary>
		public PageConfig[] PageConfigs
		{
			get { return _pageConfigs; }
			set { _pageConfigs = value; }
		}

		/// <summary>
		/// The global (non paged) configuration of the chip.
		/// </summary>
		public GlobalConfig GlobalConfig
		{
			get { return _globalConfig; }
			set { _globalConfig = value; }
		}

		/// <summary>
		/// Reads the chip element at the current position of the reader.
		/// </summary>
		/// <param name="reader">The reader positioned on a chip element.</param>
		public void ReadXml(XmlReader reader)
		{
			// A missing addr7bit attribute gives address 0, because Convert.ToByte returns 0 for
			// null. Missing siliconrev or modelnum throws.
			_sevenBitAddress = Convert.ToByte(reader.GetAttribute(Tags.ChipAddr), 16);
			Name = reader.GetAttribute(Tags.ChipName);
			_siliconRev = new Version(reader.GetAttribute(Tags.ChipSiliconRev));
			// modelnum must be an eModelNumber name (case-sensitive) or a number.
			_modelNumber = (eModelNumber)Enum.Parse(typeof(eModelNumber), reader.GetAttribute(Tags.ChipModelNumber));

			string crcText = reader.GetAttribute(Tags.ChipCrc);
			// Reset first so an absent or empty crc attribute gives 0, not a value left from an
			// earlier read into this object.
			_chipCrc = 0;
			if (!string.IsNullOrEmpty(crcText))
			{
				_chipCrc = Convert.ToUInt32(crcText, 16);
			}

			List<PageConfig> pages = new List<PageConfig>();
			bool hasGlobal = false;
			// Global is optional and comes first. Without it, _globalConfig keeps its existing
			// instance, which is the field initializer's default on a new object.
			bool onChild = !reader.IsEmptyElement && reader.Read() && reader.MoveToContent() == XmlNodeType.Element;
			if (onChild && reader.Name == Tags.Global)
			{
				GlobalConfig globalCfg = new GlobalConfig();
				globalCfg.ReadXml(reader);
				_globalConfig = globalCfg;
				hasGlobal = true;
			}

			// The pages are searched from the first child on, among Global's siblings.
			bool hasPage = hasGlobal ? reader.ReadToNextSibling(Tags.Page) : onChild && (reader.Name == Tags.Page || reader.ReadToNextSibling(Tags.Page));
			if (hasPage)
			{
				int expectedPageNum = 0;
				do
				{
					PageConfig pageCfg = new PageConfig();
					pageCfg.ReadXml(reader);
					// A page without a num attribute is accepted at any position. A page with one
					// must match its index, e.g. the third page must carry num="2".
					if (pageCfg.PageNumDefined && pageCfg.PageNum != expectedPageNum)
					{
						throw new Exception(string.Format("Error: XML Project File: Page number for page name '{0}' should be {1} but was {2}.  Page numbers must be in order from 0 to N in the XML File!  Did you edit this file outside LorveRia?", pageCfg.PageName, expectedPageNum, pageCfg.PageNum));
					}
					pages.Add(pageCfg);
					expectedPageNum++;
				} while (reader.ReadToNextSibling(Tags.Page));
			}
			_pageConfigs = pages.ToArray();
		}

		/// <summary>
		/// Writes the chip element to the writer.
		/// </summary>
		/// <param name="writer">The writer to write to.</param>
		public void WriteXml(XmlWriter writer)
		{
			writer.WriteStartElement(Tags.Chip);
			if (Name != null) writer.WriteAttributeString(Tags.ChipName, Name);
			writer.WriteAttributeString(Tags.ChipAddr, string.Format("0x{0:X2}", _sevenBitAddress));
			writer.WriteAttributeString(Tags.ChipModelNumber, string.Format("{0}", _modelNumber));
			writer.WriteAttributeString(Tags.ChipSiliconRev, string.Format("{0}", _siliconRev));
			// Always written, as "0x00000000" when there is no CRC, which ReadXml turns back into
			// 0.
			writer.WriteAttributeString(Tags.ChipCrc, string.Format("0x{0:X8}", _chipCrc));
			// Global is written before the pages, the order ReadXml expects. A null _pageConfigs
			// throws in the loop.
			_globalConfig.WriteXml(writer);
			foreach (PageConfig pageCfg in _pageConfigs)
			{
				pageCfg.WriteXml(writer);
			}
			writer.WriteEndElement();
		}
	}
}
