using System;
using System.Xml;
using System.Xml.XPath;

namespace Linear.Common.ProjectConfig.V3
{
	
	/// <summary>
	/// Used to Serialize/Deserialize the multiphase chip configuration to/from XML.
	/// </summary>
	/// <remarks>This does not save the project file, it is serialized before the project file.</remarks>
	public class MultiphaseChipConfigV3
	{
		/// <summary>
		/// Values are set only by the constructors and CreateFromXml. There are no setters.
		/// </summary>
		private string _chipId;
		private byte _chipAddress;
		private string _frequencyInkHz;
		private string _phaseConfig;
		private bool _connectCh1VfbToCh0DifferentialVfb;

        /// <summary>
        ///     Private constructor used by internal functions.  Not meant to be called by anyone else.
        /// </summary>
	    private MultiphaseChipConfigV3()
        {
        }
		
		/// <summary>
		/// Constructor for the used to Serialize/Deserialize the multiphase chip configuration to/from XML.
		/// </summary>
        /// <param name="chipId">The id of the chip configuration.</param>
        /// <param name="chipAddress">The 7 bit address of the chip.</param>
        /// <param name="frequencyInkHz">The frequency of the chip.</param>
        /// <param name="phaseConfig">The phase configuration of the chip.</param>
        /// <param name="connectCh1VfbToCh0DifferentialVfb">If true link both voltage readings to channel 0.  If false link each channel to itself.</param>
        /// <remarks>This does not save the project file, it is serialized before the project file.</remarks>
        public MultiphaseChipConfigV3(string chipId, byte chipAddress, string frequencyInkHz, string phaseConfig, bool connectCh1VfbToCh0DifferentialVfb)
        {
            this._chipId = chipId;
            this._chipAddress = chipAddress;
            this._frequencyInkHz = frequencyInkHz;
            this._phaseConfig = phaseConfig;
            this._connectCh1VfbToCh0DifferentialVfb = connectCh1VfbToCh0DifferentialVfb;
        }

        /// <summary>
        /// The id of the chip configuration.
        /// </summary>
        public string ChipId
        {
            get
            {
                return this._chipId;
            }
        }

        /// <summary>
        /// Gets the 7 bit address of the chip.
        /// </summary>
        public byte ChipAddress
        {
            get
            {
                return this._chipAddress;
            }
        }

        /// <summary>
        /// Gets the frequency of the chip.
        /// </summary>
        public string FrequencyInkHz
        {
            get
            {
                return this._frequencyInkHz;
            }
        }

        /// <summary>
        /// Gets the phases configuration of the chip.
        /// </summary>
        public string PhaseConfig
        {
            get
            {
                return this._phaseConfig;
            }
        }

        /// <summary>
        /// Gets if the two voltage fbsense pins are tied together; useful for rails with phases greater than 4.
        /// </summary>
        public bool ConnectCh1VfbToCh0DifferentialVfb
        {
            get
            {
                return this._connectCh1VfbToCh0DifferentialVfb;
            }
        }

        /// <summary>
        /// Create a <see cref="MultiphaseChipConfigV3"/> from an <see cref="T:System.Xml.XPath.XPathNavigator"/>
        /// </summary>
        /// <param name="navigator">The XPathNavigator positioned on the <see cref="MultiphaseChipConfigV3"/> elements data.</param>
        /// <returns></returns>
        public static MultiphaseChipConfigV3 CreateFromXml(XPathNavigator navigator)
        {

            var toReturn = new MultiphaseChipConfigV3();
            // Convert.ToByte with base 16 accepts an optional "0x" prefix, so "0x4F" reads as 79.
            // Values above 0xFF throw OverflowException. Every element read here is required: a
            // missing one makes SelectSingleNode return null, and reading Value then throws.
            toReturn._chipAddress = Convert.ToByte(navigator.SelectSingleNode("chipAddress").Value, 16);
            toReturn._chipId = navigator.SelectSingleNode("chipId").Value;
            // bool.Parse ignores case, so the lower-case text written by WriteXml reads back.
            toReturn._connectCh1VfbToCh0DifferentialVfb = bool.Parse(navigator.SelectSingleNode("connectCh1VfbToCh0DifferentialVfb").Value);
            toReturn._frequencyInkHz = navigator.SelectSingleNode("frequencyInkHz").Value;
            toReturn._phaseConfig = navigator.SelectSingleNode("phases").Value;
 
            return toReturn;
        }

        /// <summary>
        /// Writes the <see cref="MultiphaseChipConfigV3"/> to an <see cref="T:System.Xml.XmlWriter"/>
        /// </summary>
        /// <param name="writer"></param>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("chipConfig");
            writer.WriteElementString("chipId", _chipId);
            // Written as "0x" plus two upper-case hex digits, e.g. 79 becomes "0x4F", the form
            // CreateFromXml parses.
            writer.WriteElementString("chipAddress", String.Format("0x{0:X2}", _chipAddress));
            writer.WriteElementString("connectCh1VfbToCh0DifferentialVfb", _connectCh1VfbToCh0DifferentialVfb.ToString().ToLower());
            writer.WriteElementString("frequencyInkHz", _frequencyInkHz);
            // Frequency and phases stay as text and are never parsed here. The element is named
            // "phases", not after the PhaseConfig property.
            writer.WriteElementString("phases", _phaseConfig);
            writer.WriteEndElement();
        }
	}
}
