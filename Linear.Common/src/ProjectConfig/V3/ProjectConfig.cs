/*
 * Reads and writes the version 3 project XML. The document is a ProjectConfig root holding Chip
 * elements and an optional multiPhaseConfig section, and Tags supplies the element and attribute
 * names and the XPath paths. ReadXml walks the chips with the forward-only XmlReader. It then
 * rewinds the same stream and parses it again as an XPathDocument, so MultiPhaseConfigV3 can
 * select its rail groups and chip configs by absolute path. WriteXml appends the same structure
 * under the root of an XPathNavigator, always stamping version 1.3.0.0.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.XPath;

namespace Linear.Common.ProjectConfig.V3
{
	/// <summary>
	/// ListOfAllTags for ProjectConfig
	/// </summary>
	public class Tags
	{
		public const string ProjectConfig = "ProjectConfig";
		public const string FormatVersion = "formatVersion";

		public const string Chip = "Chip";
		/// <summary>
		/// ChipName and PageName share the value "name" without clashing, because they are
		/// attributes on different elements (Chip and Page).
		/// </summary>
		public const string ChipName = "name";
		public const string ChipAddr = "addr7bit";
		public const string ChipModelNumber = "modelnum";
		public const string ChipSiliconRev = "siliconrev";
		public const string ChipCrc = "crc";
		public const string Global = "Global";
		public const string Page = "Page";
		public const string PageName = "name";
		public const string PageNum = "num";
		public const string Reg = "Reg";
		public const string RegCommandAddr = "cmd";
		public const string RegValHex = "hex";
		public const string RegDataLen = "len";

        /// <summary>
        /// Used for Multiphase configs.  Not a tag in the true sense of the word.
        /// </summary>
        public class MultiPhase
        {
            public const string MultiphaseConfig = "multiPhaseConfig";
            public const string RailGroups = "railGroups";
            public const string RailGroup = "railGroup";

            public const string ChipConfigs = "chipConfigs";
            public const string ChipConfig = "chipConfig";

            /// <summary>
            /// Defines Chip Tags.
            /// </summary>
            public class Chip
            {
                public const string ChipId = "chipId";
                public const string ChipAddress = "chipAddress";
                public const string FrequencyInkHz = "frequencyInkHz";
                public const string Phases = "phases";
                public const string ConnectCh1VfbToCh0DifferentialVfb = "connectCh1VfbToCh0DifferentialVfb";
            }

            /// <summary>
            /// Defines Rail Tags.
            /// </summary>
            public class Rail
            {
                public const string RailName = "railName";
                public const string MemberChannels = "memberChannels";
                public const string NumberOfPhases = "numberOfPhases";
                public const string railAddress = "railAddress";
                public const string ManagePhases = "managePhases";
                public const string RailCurrentLimitInAmps = "railCurrentLimitInAmps";
                public const string FrequencyMasterChip = "frequencyMasterChip";
                public const string ServoChannel = "servoChannel";
                public const string IoutCalGainInmOhms = "ioutCalGainInmOhms";
                public const string IoutTCInPpm = "ioutTCInPpm";
                public const string PwmMode = "pwmMode";
                public const string ILimitUsesHiRange = "iLimitUsesHiRange";
                public const string UseVoutLowRange = "useVoutLowRange";
                public const string NominalRailVoltage = "nominalRailVoltage";
            }

            /// <summary>
            /// Used in conjunction with the MultiphaseRailGroups.
            /// </summary>
            public class XPath
            {
                /// <summary>
                /// These are absolute paths from the document root, for example
                /// "/ProjectConfig/multiPhaseConfig/railGroups/railGroup". They match only when
                /// multiPhaseConfig is a direct child of the ProjectConfig root, which is where
                /// WriteXml places it. MultiPhaseConfigV3.WriteToXml writes literal names that must
                /// stay equal to these constants.
                /// </summary>
                public static readonly string SelectRailGroups = string.Format("/{0}/{1}/{2}/{3}", Tags.ProjectConfig, MultiphaseConfig, RailGroups, RailGroup);
                public static readonly string SelectChipConfigs = string.Format("/{0}/{1}/{2}/{3}", Tags.ProjectConfig, MultiphaseConfig, ChipConfigs, MultiPhase.ChipConfig);
            }
        }

    }

	
	/// <summary>
	/// Project file maintained in XPL to capture chip settings along with address and other chip specific configuration settings
	/// </summary>
	public class ProjectConfig
	{
		private ChipConfig[] _chipConfigs;
		private Version _formatVersion;
		
		public ChipConfig[] ChipConfigs
		{
			get { return _chipConfigs; }
			set { _chipConfigs = value; }
		}

		public Version FormatVersion
		{
			get { return _formatVersion; }
		}


        private MultiPhaseConfigV3 _multiPhaseConfigV3 = null;
        /// <summary>
        /// This version is written into every saved file and is the one a loaded file's
        /// formatVersion is checked against.
        /// </summary>
        private Version _v3 = new Version("1.3.0.0");

        /// <summary>
        /// Reads from an XML STREAM rather tha an XmlReader
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="stream"></param>
        public void ReadXml(XmlReader reader, Stream stream)
        {
            reader.MoveToContent();
            if (reader.Name != Tags.ProjectConfig) throw (new Exception("Expected <" + Tags.ProjectConfig + "> element"));
            _formatVersion = new Version(reader.GetAttribute(Tags.FormatVersion));

            // Check for Proper Version
            if (_formatVersion.Major != _v3.Major || _formatVersion.MajorRevision != _v3.MajorRevision)
            {
                throw new Exception(String.Format("Expected v{0} Project File format but found v{1}", _v3, _formatVersion));
            }

            List<ChipConfig> chips = new List<ChipConfig>();
            // Each ChipConfig.ReadXml consumes one Chip element. ReadToNextSibling then skips
            // non-Chip siblings such as multiPhaseConfig and returns false when no further Chip
            // follows. A root without any Chip yields an empty array, not null.
            if (reader.ReadToDescendant(Tags.Chip))
            {
                do
                {
                    ChipConfig chipCfg = new ChipConfig();
                    chipCfg.ReadXml(reader);
                    chips.Add(chipCfg);
                } while (reader.ReadToNextSibling(Tags.Chip));
            }
            _chipConfigs = chips.ToArray();
            // This consumes the closing ProjectConfig tag and ends the reader's pass.
            reader.ReadEndElement();

            // The stream must be seekable and must hold the same document the reader was reading.
            // The multiphase section is read in a second pass over the whole stream because its
            // parsing uses XPath rather than the forward-only reader.
            stream.Seek(0, SeekOrigin.Begin);
            XPathDocument doc = new XPathDocument(stream);
            XPathNavigator nav = doc.CreateNavigator();
            // CreateFromXml returns null when no railGroup is found. A file without multiphase
            // data therefore leaves HasMultiphaseConfig false and writes no multiPhaseConfig
            // element on save.
            _multiPhaseConfigV3 = Linear.Common.ProjectConfig.V3.MultiPhaseConfigV3.CreateFromXml(nav);
        }

	    /// <summary>
	    /// Returns true if any rail in this project has multiphase configurations.
	    /// </summary>
	    public bool HasMultiphaseConfig
	    {
	        get
	        {
	            return _multiPhaseConfigV3 != null;
	        }
	    }

	    /// <summary>
	    /// Gets or sets the current instance of the multiphase configurations.
	    /// </summary>
	    public MultiPhaseConfigV3 MultiPhaseConfigV3
	    {
	        get { return _multiPhaseConfigV3; }
            set { _multiPhaseConfigV3 = value; }
	    }

		public void WriteXml(XPathNavigator nav)
		{
			nav.MoveToRoot();
			// The writer's output is built as children of the document root, which is why it is
			// flushed and closed at the end.
			XmlWriter writer = nav.AppendChild();
			writer.WriteStartElement(Tags.ProjectConfig);
            writer.WriteAttributeString(Tags.FormatVersion, _v3.ToString()); //v3 only!
			// ChipConfigs must be set, by ReadXml or the setter, before writing. Chips are written
			// before the multiphase section, the order in which ReadXml reads them.
			foreach (ChipConfig chipCfg in _chipConfigs)
			{
				chipCfg.WriteXml(writer);
			}

            if (_multiPhaseConfigV3 != null)
            {
                this._multiPhaseConfigV3.WriteToXml(writer);
            }

			writer.WriteEndElement();
			writer.Flush();
			writer.Close();
		}

		private void writeAttribute(XPathNavigator navigator, string name, string val)
		{
			navigator.CreateAttribute(null, name, null, val);
		}

	}
}
