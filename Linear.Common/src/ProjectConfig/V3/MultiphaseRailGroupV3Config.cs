using System;
using System.Globalization;
using System.Xml;
using System.Xml.XPath;

namespace Linear.Common.ProjectConfig.V3
{
	/// <summary>
	/// Used to Serialize/Deserialize the multiphase rail group configuration to/from XML.
	/// </summary>
	/// <remarks>This does not save the project file, it is serialized before the project file.</remarks>
	public class MultiphaseRailGroupV3Config
	{
        // Rail Group Attributes
        /// <summary>
        /// The name of the rail.
        /// </summary>
        /// <remarks>Used in the GUI.</remarks>
        private string _railName;

        /// <summary>
        /// Indicates which channels should be managed by this object.
        /// Six channels can be used (0-5)
        /// </summary>
        private string _memberChannels;

        /// <summary>
        /// Whether more than one phase is set decides which elements are written and read. A
        /// single-phase rail stores only name, channels, phase count, address, low-range flag and
        /// nominal voltage.
        /// </summary>
        private int _numberOfPhases;

        /// <summary>
        /// True to manage phases.
        /// </summary>
        private bool _managePhases;

        /// <summary>
        /// The 7 bit address of the chip upon which this rail resides.
        /// </summary>
        private byte _railAddress;

        /// <summary>
        /// Current limit expected on the rail.
        /// </summary>
        private float _railCurrentLimitInAmps;

        /// <summary>
        /// Channel to use as the servo; defaults to -1.
        /// </summary>
        /// <remarks>
        /// Can span chips if phases span chips.  Only numbers 0-5 are valid on any chip. -99 is
        /// a place holder and can be used on 3 phase rails or higher to indicate that the master in the
        /// frequency which will be used as a servo.  Index is 0 based.
        /// </remarks>
        private string _servoChannel;

        /// <summary>
        /// This number is used to allow for the correct PWM phase count calculations.  This should never
        /// be changed on CSx parts; only IMVP3s should ever use this attribute.
        /// </summary>
        private float _ioutCalGainInmOhms;

        /// <summary>
        /// This number is used to allow for the correct PWM phase count calculations.  This should never
        /// be changed on CSx parts; only IMVP3s should ever use this attribute.
        /// </summary>
        private float _ioutTCInPpm;

        /// <summary>
        /// The string representation of the current PWM mode. 
        /// </summary>
        private string _pwmMode;

        /// <summary>
        /// If true, try to setup iLimit using register 0x39.  Connects to 39 if 2 phases and 40 if 3 phases.
        /// </summary>
        private bool _ilimitUsesHiRange;

        /// <summary>
        /// True if Vout low range should be enabled.
        /// </summary>
        private bool _useVoutLowRange;

        /// <summary>
        /// The nominal or desired operating voltage for this rail.
        /// </summary>
        private float _nominalRailVoltage;


        /// <summary>
        /// Constructor for a <see cref="MultiphaseRailGroupV3Config"/>
        /// </summary>
        private MultiphaseRailGroupV3Config()
        {
        }

        /// <summary>
        /// Constructor for a <see cref="MultiphaseRailGroupV3Config"/>
        /// </summary>
        /// <param name="railName">The name of the rail.</param>
        /// <param name="memberChannels">Indicates which channels should be managed by this object.  Example: For channels 0 and 3 "0,3".</param>
        /// <param name="numberOfPhases">The number of phases.</param>
        /// <param name="managePhases">If True manage the number of phases; if False do not manage the phases.</param>
        /// <param name="railAddress">The 7 bit address of the rail.</param>
        /// <param name="railCurrentLimitInAmps">The rail current limit in amps.</param>
        /// <param name="servoChannel">The indx of the channel which should be the servo.</param>
        /// <param name="ioutCalGainInmOhms">The current gain, should only be used with IMVP3 chips. For all other chips set this to zero.</param>
        /// <param name="ioutTcInPpm">The current gain, should only be used with IMVP3 chips. For all other chips set this to zero.</param>
        /// <param name="pwmMode">The string description of the pwm mode to use.</param>
        /// <param name="ilimitUsesHiRange">If true, uses register 39 to set ilimit when supporing. If false, uses the normal method for setting ilimit.</param>
        /// <param name="useVoutLowRange">True if Vout low range should be enabled.</param>
        /// <param name="nominalRailVoltage">The nominal or desired operating voltage for this rail.</param>
        public MultiphaseRailGroupV3Config(string railName, string memberChannels, int numberOfPhases, bool managePhases, byte railAddress, float railCurrentLimitInAmps, string servoChannel, float ioutCalGainInmOhms, float ioutTcInPpm, string pwmMode, bool ilimitUsesHiRange, bool useVoutLowRange, float nominalRailVoltage)
        {
            this._railName = railName;
            this._memberChannels = memberChannels;
            this._numberOfPhases = numberOfPhases;
            this._managePhases = managePhases;
            this._railAddress = railAddress;
            this._railCurrentLimitInAmps = railCurrentLimitInAmps;
            this._servoChannel = servoChannel;
            this._ioutCalGainInmOhms = ioutCalGainInmOhms;
            this._ioutTCInPpm = ioutTcInPpm;
            this._pwmMode = pwmMode;
            this._ilimitUsesHiRange = ilimitUsesHiRange;
            this._useVoutLowRange = useVoutLowRange;
            this._nominalRailVoltage = nominalRailVoltage;
        }

        /// <summary>
        /// The name of the rail.
        /// </summary>
        /// <remarks>Used in the GUI.</remarks>
        public string RailName
        {
            get
            {
                return this._railName;
            }
        }

        /// <summary>
        /// Indicates which channels should be managed by this object.
        /// Six channels can be used (0-5)
        /// </summary>
        public string MemberChannels
        {
            get
            {
                return this._memberChannels;
            }
        }

        /// <summary>
        /// The number of phases.
        /// </summary>
        public int NumberOfPhases
        {
            get
            {
                return this._numberOfPhases;
            }
        }

        /// <summary>
        /// True to manage phases.
        /// </summary>
        public bool ManagePhases
        {
            get
            {
                return this._managePhases;
            }
        }

        /// <summary>
        /// The 7 bit address of the chip upon which this rail resides.
        /// </summary>
        public byte RailAddress
        {
            get
            {
                return this._railAddress;
            }
        }

        /// <summary>
        /// Current limit expected on the rail.
        /// </summary>
        public float RailCurrentLimitInAmps
        {
            get
            {
                return this._railCurrentLimitInAmps;
            }
        }

        /// <summary>
        /// Channel to use as the servo; defaults to -1.
        /// </summary>
        /// <remarks>
        /// Can span chips if phases span chips.  Only numbers 0-5 are valid on any chip. 
        /// 
        /// -99 is a place holder and can be used on 3 phase rails or higher to indicate that the master in the
        /// frequency which will be used as a servo.  Index is 0 based.
        /// 
        /// -98 can be used on 3+ phase rails to indicate that the first phase added should be
        /// used as the servo. Must have multiple chips in order to use this token.
        /// </remarks>
        public string ServoChannel
        {
            get
            {
                return this._servoChannel;
            }
        }

        /// <summary>
        /// This number is used to allow for the correct PWM phase count calculations.  This should never
        /// be changed on CSx parts; only IMVP3s should ever use this attribute.
        /// </summary>
        public float IoutCalGainInmOhms
        {
            get
            {
                return this._ioutCalGainInmOhms;
            }
        }

        /// <summary>
        /// This number is used to allow for the correct PWM phase count calculations.  This should never
        /// be changed on CSx parts; only IMVP3s should ever use this attribute.
        /// </summary>
        public float IoutTcInPpm
        {
            get
            {
                return this._ioutTCInPpm;
            }
        }

        /// <summary>
        /// The string representation of the current PWM mode.
        /// </summary>
        public string PwmMode
        {
            get
            {
                return this._pwmMode;
            }
        }

        /// <summary>
        /// If true, try to setup iLimit using register 0x39.  Connects to 39 if 2 phases and 40 if 3 phases.
        /// </summary>
        public bool IlimitUsesHiRange
        {
            get
            {
                return this._ilimitUsesHiRange;
            }
        }

        /// <summary>
        /// True if Vout low range should be enabled.
        /// </summary>
        public bool UseVoutLowRange
        {
            get
            {
                return this._useVoutLowRange;
            }
        }

        /// <summary>
        /// The nominal or desired operating voltage for this rail.
        /// </summary>
        public float NominalRailVoltage
        {
            get
            {
                return this._nominalRailVoltage;
            }
        }

        /// <summary>
        /// Create a <see cref="MultiphaseRailGroupV3Config"/> from an <see cref="T:System.Xml.XPath.XPathNavigator"/>
        /// </summary>
        /// <param name="navigator">The navigator to deserialize.</param>
        /// <returns></returns>
        public static MultiphaseRailGroupV3Config CreateFromXml(XPathNavigator navigator)
        {
            var toReturn = new MultiphaseRailGroupV3Config();

            // These five elements are required: a missing one makes SelectSingleNode return null,
            // and the access throws out of CreateFromXml.
            toReturn._railName = navigator.SelectSingleNode("railName").Value;
            toReturn._memberChannels = navigator.SelectSingleNode("memberChannels").Value;
            // ValueAsInt throws FormatException if the text is not an integer.
            toReturn._numberOfPhases = navigator.SelectSingleNode("numberOfPhases").ValueAsInt;
            // Read as hex with an optional "0x" prefix, the same as the chip address.
            toReturn._railAddress = System.Convert.ToByte(navigator.SelectSingleNode("railAddress").Value, 16);
            toReturn._useVoutLowRange = bool.Parse(navigator.SelectSingleNode("useVoutLowRange").Value);
            
            // nominalRailVoltage is optional. A missing element leaves 0, and text that fails to
            // parse is swallowed and also leaves 0.
            try
            {
                var xPathNavigator = navigator.SelectSingleNode("nominalRailVoltage");
                // Parsed with the invariant culture, the same culture that ToString uses in
                // WriteXml, so a file reads the same under any culture.
                if (xPathNavigator != null) toReturn._nominalRailVoltage = float.Parse(xPathNavigator.Value, CultureInfo.InvariantCulture);
            }
            catch
            {

            }

            // WriteXml writes these elements only for more than one phase. A single-phase rail
            // keeps the defaults: false, 0 and null.
            if (toReturn.NumberOfPhases > 1)
            {
                // Each element is read on its own; a missing or unparsable one keeps its default
                // and does not affect the others.
                // Older files may lack some of these elements; keep what was read.
                try { toReturn._ilimitUsesHiRange = bool.Parse(navigator.SelectSingleNode("iLimitUsesHiRange").Value); } catch (Exception) { }
                try { toReturn._ioutCalGainInmOhms = float.Parse(navigator.SelectSingleNode("ioutCalGainInmOhms").Value, CultureInfo.InvariantCulture); } catch (Exception) { }
                try { toReturn._ioutTCInPpm = float.Parse(navigator.SelectSingleNode("ioutTCInPpm").Value, CultureInfo.InvariantCulture); } catch (Exception) { }
                try { toReturn._managePhases = bool.Parse(navigator.SelectSingleNode("managePhases").Value); } catch (Exception) { }
                try { toReturn._pwmMode = navigator.SelectSingleNode("pwmMode").Value; } catch (Exception) { }
                try { toReturn._railCurrentLimitInAmps = float.Parse(navigator.SelectSingleNode("railCurrentLimitInAmps").Value, CultureInfo.InvariantCulture); } catch (Exception) { }
                try { toReturn._servoChannel = navigator.SelectSingleNode("servoChannel").Value; } catch (Exception) { }
            }
  
            return toReturn;
        }

        /// <summary>
        /// Write the <see cref="MultiphaseRailGroupV3Config"/> to an <see cref="T:System.Xml.XmlWriter"/>.
        /// </summary>
        /// <param name="writer">The writer to write to.</param>
        public void WriteXml(XmlWriter writer)
        {
            // Elements are looked up by name when read, so their order here need not match
            // CreateFromXml, but their names must.
            writer.WriteStartElement("railGroup");
            writer.WriteElementString("railName", this._railName);
            writer.WriteElementString("memberChannels", this._memberChannels);
            writer.WriteElementString("numberOfPhases", this._numberOfPhases.ToString());
            writer.WriteElementString("railAddress", String.Format("0x{0:X2}", this._railAddress));
            writer.WriteElementString("useVoutLowRange", this._useVoutLowRange.ToString().ToLower());
            // Always written, even when 0, so reading it back never takes the missing-element
            // path.
            writer.WriteElementString("nominalRailVoltage", this._nominalRailVoltage.ToString(CultureInfo.InvariantCulture));

            // Must use the same phase test as CreateFromXml. If the two differ, these values are
            // lost or left unread on reload.
            if (this._numberOfPhases > 1)
            {
                writer.WriteElementString("managePhases", this._managePhases.ToString().ToLower());
                writer.WriteElementString("railCurrentLimitInAmps", this._railCurrentLimitInAmps.ToString(CultureInfo.InvariantCulture));
                writer.WriteElementString("ioutCalGainInmOhms", this._ioutCalGainInmOhms.ToString(CultureInfo.InvariantCulture));
                writer.WriteElementString("ioutTCInPpm", this._ioutTCInPpm.ToString(CultureInfo.InvariantCulture));
                // A null servo channel or PWM mode is written as an empty element and reads back
                // as an empty string, not null.
                writer.WriteElementString("servoChannel", this._servoChannel);
                writer.WriteElementString("pwmMode", this._pwmMode);
                writer.WriteElementString("iLimitUsesHiRange", this._ilimitUsesHiRange.ToString().ToLower());
            }
        
            writer.WriteEndElement();
        }
	}
}
