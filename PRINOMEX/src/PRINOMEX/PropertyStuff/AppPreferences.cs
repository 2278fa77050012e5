/*
 * Holds the application's user preferences as one object, which a property grid edits through
 * attributes and which is saved as XML. A static Instance is created at type load.
 * LoadFromPersistence deserializes prefs.xml into a fresh object and copies its fields onto this
 * one through CopyFrom, and SaveToPersistence writes this object back. Colors and the register
 * font can't be written to XML directly, so they are ignored and travel as strings or as an
 * XmlSerializableFont through helper properties. Several read-only flags are derived from the
 * selected device type and revisions, and one lock object guards copying and loading.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using OBDEREN.PRINOMEX.Domain;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using OBDEREN.PRINOMEX.PropertyStuff;
using VisualHint.SmartPropertyGrid;
using System.Xml.Serialization;
using Linear.Common;
using Linear.Common.RegisterMapping;

namespace PRINOMEX.PropertyStuff
{
    /// <summary>
    /// Every public read/write property not marked XmlIgnore ends up in prefs.xml. A new setting
    /// also needs a line in CopyFrom, or LoadFromPersistence and DefaultAll will not carry it onto
    /// this object.
    /// </summary>
    public class AppPreferences
    {
        #region Nested types

		/// <summary>
		/// A plain name, size and style triple that XmlSerializer can write, because it has a
		/// parameterless constructor and settable public properties. Unit, charset and any other
		/// Font detail are not kept, and ToFont builds the font in points.
		/// </summary>
		public class XmlSerializableFont
		{
			#region Properties
			String m_fontName;

			public String FontName
			{
				get { return m_fontName; }
				set { m_fontName = value; }
			}

			float m_fontSize;

			public float FontSize
			{
				get { return m_fontSize; }
				set { m_fontSize = value; }
			}

			FontStyle m_fontStyle;

			public FontStyle FontStyle
			{
				get { return m_fontStyle; }
				set { m_fontStyle = value; }
			}
			#endregion Properties

			#region Methods & Functions

			/// <summary>
			/// Copies the three values. A null font throws here when its members are read, so
			/// RegisterFont must be set before serialization; the constructor sets it.
			/// </summary>
			public static XmlSerializableFont FromFont(Font font)
			{
				XmlSerializableFont xmlFont = new XmlSerializableFont()
				{
					FontName = font.Name,
					FontSize = font.Size,
					FontStyle = font.Style
				};
				return xmlFont;
			}

			public Font ToFont()
			{
				return ToFont(this);
			}

			/// <summary>
			/// If the named family isn't installed, the Font constructor substitutes another family
			/// instead of failing, so a file written on another machine still loads.
			/// </summary>
			public static Font ToFont(XmlSerializableFont xmlSerializableFont)
			{
				Font font = new Font(xmlSerializableFont.FontName,
					xmlSerializableFont.FontSize, xmlSerializableFont.FontStyle);
				return font;
			}
			#endregion Methods & Functions
		}

		/// <summary>
		/// Chooses which pages the telemetry plot draws. The field default is SystemLevel.
		/// </summary>
		public enum eAllPagesPlotType { SelectedOnly, ChipLevel, SystemLevel }
		public enum eTrackingConstraint { None, Ratiometric, Coincident }
        /// <summary>
        /// The member names become the prefix of the strings that SerializeColor writes and
        /// DeserializeColor reads back, so renaming a member stops existing files from loading.
        /// </summary>
        public enum ColorFormat { NamedColor, ARGBColor }
        #endregion Nested types

        #region Constructors and Destructor

        public AppPreferences()
        {
            // Chooses the register font at construction. Every instance therefore has a non-null
            // RegisterFont, including those XmlSerializer creates before applying the file and the
            // one DefaultAll copies from.
            setDefaultFont();
        }
        #endregion Constructors and Destructor

        #region Properties
		/// <summary>
		/// XmlSerializer skips writing a value equal to its DefaultValue attribute, so such a value
		/// is absent from the file and comes back from the field initializer. Each DefaultValue
		/// must match its field's initializer for a save and load to round-trip.
		/// </summary>
		[Description("If True, the Application will enable The Telemetry Poll loop By Default.")]
		[DisplayName("Constantly Poll Telemetry")]
		[Category("Communication")]
		[DefaultValue(true)]
		[PropertyLook(typeof(PropertyCheckboxLook))]
		[PropertyFeel("checkbox")]
		public bool PollTelemetryWhenOnline
		{
			get { return _pollTelemetryWhenOnline; }
			set { _pollTelemetryWhenOnline = value; }
		}

		[PropertyFeel("checkbox")]
		[Description("If True, the Application will enable gradient displays.  You may disable this feature if you prefer non-gradient displays for screenshots or slightly higher performance.")]
		[DisplayName("Enable Gradients")]
		[Category("Display")]
		[DefaultValue(false)]
		[PropertyLook(typeof(PropertyCheckboxLook))]
		public bool EnableGradientDisplay
		{
			get { return _enableGradientDisplay; }
			set { _enableGradientDisplay = value; }
		}

		[DefaultValue(false)]
		[Description("If True, the Application will append single register writes and reads (right click menu) to a command file ' to c:\\command.txt'.  You can later use the Low Level I2C Utility (under the tools menu) to re-run this cript file.")]
		[Category("Development")]
		[PropertyLook(typeof(PropertyCheckboxLook))]
		[PropertyFeel("checkbox")]
		[DisplayName("Record Script File")]
		public bool RecordScriptFile
		{
			get { return _recordScriptFile; }
			set { _recordScriptFile = value; }
		}

		[DefaultValue("NA")]
		[Description("Ignore Paged DRC Checks for Rails with the exact name as shown")]
		[Category("DRC")]
		[DisplayName("Ignore DRC Checks on Rails with exact name=")]
		public string IgnoreDRCRulesOnRailsNamed
		{
			get { return _ignoreDRCRulesOnRailsNamed; }
			set { _ignoreDRCRulesOnRailsNamed = value; }
		}

		[DefaultValue(false)]
		[Description("If True Use the settings in this section to determine chip address when adding new chips to a project")]
		[PropertyLook(typeof(PropertyCheckboxLook))]
		[PropertyFeel("checkbox")]
		[Category("Project Addresses")]
		[DisplayName("Enable Manual Addressing")]
		public bool DoManualAddressing
		{
			get { return _doManualAddressing; }
			set 
			{
				_doManualAddressing = value;
			}
		}

		[Category("Project Addresses")]
		[DisplayName("First 7-bit address")]
		[TypeConverter(typeof(HexByteConverter))]
		[Description("The Default 7-bit starting address for projects")]
		[DefaultValue(92)] //'hex 5C
		public byte Default7BitAddress
		{
			get { return _default7BitAddress; }
			set 
			{
				_default7BitAddress = value;
			}
		}

		[DisplayName("Address Increment")]
		[DefaultValue(1)]
		[Description("The number of 7-bit addresses to increment by when adding a new chip")]
		[Category("Project Addresses")]
		public byte AddressIncrement
		{
			get { return _addressIncrement; }
			set 
			{
				_addressIncrement = value;
			}
		}

		/// <summary>
		/// The validator attribute passes 0.1 and 20 to the grid. The setter itself does no range
		/// check, so a value read from XML or set in code is stored as given.
		/// </summary>
		[Description("The Maximum Telemetry Update Rate (in Hz) that Telemetry Data Will be updated to the screen.")]
		[DisplayName("Maximum Telemetry Update Rate (Hz)")]
		[Category("Communication")]
		[DefaultValue(5)]
		[PropertyValidator(typeof(PropertyValidatorMinMax), 0.1, 20d)]
		public double MaximumTelemetryUpdateRate
		{
			get { return _maxTelemetryUpdateRate; }
			set { _maxTelemetryUpdateRate = value; }
		}

		[DisplayName("Reset Watchdog each telemetry loop")]
		[PropertyLook(typeof(PropertyCheckboxLook))]
		[DefaultValue(false)]
		[PropertyFeel("checkbox")]
		[Category("Communication")]
		[Description("If True, Reset the watchdog timer each telemetry loop by writing MFR_WATCHDOG_T to it's existing value")]
		public bool ResetWatchdogEachTelemetryLoop
		{
			get { return _resetWatchdogEachTelemetryLoop; }
			set { _resetWatchdogEachTelemetryLoop = value; }
		}

		[DefaultValue(false)]
		[Category("Communication")]
		[PropertyLook(typeof(PropertyCheckboxLook))]
		[PropertyFeel("checkbox")]
		[Description("If True, the GUI will coordinate access to the bus with an external controller via CONTROL1")]
		[DisplayName("Use CONTROL1 pin to coordinate with external controller")]
		public bool CoordinateMicroViaControl1
		{
			get { return _coordinateMicroViaControl1; }
			set { _coordinateMicroViaControl1 = value; }
		}

		/// <summary>
		/// Hidden from the grid, but it is still written to XML and copied by CopyFrom.
		/// </summary>
		[DisplayName("Number of Decimal Places")]
		[DefaultValue(5)]
		[Browsable(false)]
		[Category("Telemetry Data")]
		public int NumberOfTelemetryDecimalPlaces
		{
			get { return _numberOfTelemetryDecimalPlaces; }
			set { _numberOfTelemetryDecimalPlaces = value; }
		}

		/// <summary>
		/// A window of 1 averages over a single sample, which is the raw reading. The setter
		/// accepts any int.
		/// </summary>
		[Description("Defines a rolling average window size to apply to all telemetry data points in number of polling samples.  This can be useful if you wish to average raw telemetry data.")]
		[Category("Telemetry Data")]
		[DefaultValue(1)]
		[DisplayName("Rolling Average Window Size")]
		[Browsable(true)]
		public int RollingAverageWindowSize
		{
			get{return _rollingAverageWindowSize;}
			set{_rollingAverageWindowSize = value;}
		}

		/// <summary>
		/// The Color itself is excluded from XML and travels through SerializeTelemetryBackColor.
		/// The same pattern holds for the five colors below.
		/// </summary>
		[Category("Telemetry Data")]
		[DisplayName("Background Color")]
		[XmlIgnore]
		public Color TelemetryBackColor
		{
			get { return _telemetryBackColor; }
			set
			{
				// Color equality compares name and state as well as ARGB, so only the named
				// Transparent is refused; it gets a message box and the old color is kept. An
				// unnamed color with zero alpha is stored. The same check repeats in the other
				// color setters.
				if (value == Color.Transparent)
					MessageBox.Show("Transparent Background color is not supported");
				else
					_telemetryBackColor = value;
			}
		}

		
		[XmlIgnore]
		[Category("Telemetry Data")]
		[DisplayName("Telemetry Data Plot Background Color")]
		public Color TelemetryDataPlotBackColor
		{
			get { return _telemetryDataPlotBackColor; }
			set
			{
				if (value == Color.Transparent)
					MessageBox.Show("Transparent Background color is not supported");
				else
					_telemetryDataPlotBackColor = value;
			}
		}

		[XmlIgnore]
		[DisplayName("Live Data Foreground Color")]
		[Category("Telemetry Data")]
		public Color TelemetryLiveDataForeColor
		{
			get { return _telemetryLiveDataForeColor; }
			set
			{
				if (value == Color.Transparent)
					MessageBox.Show("Transparent Background color is not supported");
				else
					_telemetryLiveDataForeColor = value;
			}
		}

		[DisplayName("Warning Foreground Color")]
		[Category("Telemetry Data")]
		[XmlIgnore]
		public Color TelemetryWarnForeColor
		{
			get { return _telemetryWarnForeColor; }
			set
			{
				if (value == Color.Transparent)
					MessageBox.Show("Transparent Background color is not supported");
				else
					_telemetryWarnForeColor = value;
			}
		}

		
		[XmlIgnore]
		[Category("Telemetry Data")]
		[DisplayName("Fault Foreground Color")]
		public Color TelemetryFaultForeColor
		{
			get { return _telemetryFaultForeColor; }
			set
			{
				if (value == Color.Transparent)
					MessageBox.Show("Transparent Background color is not supported");
				else
					_telemetryFaultForeColor = value;
			}
		}

		
		[XmlIgnore]
		[DisplayName("Status Good Foreground Color")]
		[Category("Telemetry Data")]
		public Color TelemetryGoodForeColor
		{
			get { return _telemetryGoodForeColor; }
			set
			{
				if (value == Color.Transparent)
					MessageBox.Show("Transparent Background color is not supported");
				else
					_telemetryGoodForeColor = value;
			}
		}

		/// <summary>
		/// Stored in _telemetryPlotAllPagesInSystemType, which defaults to SystemLevel. With no
		/// DefaultValue attribute, it is always written to XML.
		/// </summary>
		[PropertyFeel("radiobutton")]
		[Category("Telemetry Data")]
		[DisplayName("Plot Parameters for all pages")]
		[PropertyLook(typeof(PropertyRadioButtonLook))]
		[Description("If True, the Telemetry Plot pane will plot the selected telemetry register's value for all pages in the system.  Otherwise, the plot will only contain the value for the selected register's page.")]
		public eAllPagesPlotType TelemetryPlotAllPagesType
		{
			get { return _telemetryPlotAllPagesInSystemType; }
			set { _telemetryPlotAllPagesInSystemType = value; }
		}

		/// <summary>
		/// Hidden from the grid, yet still serialized and copied. The field default is None.
		/// </summary>
		[Description("If set to None, no tracking rules are enforced.  Otherwise TON_RISE is computed per 'ratiometric' or 'coincident' tracking rules as specified here.")]
		[PropertyLook(typeof(PropertyRadioButtonLook))]
		[PropertyFeel("radiobutton")]
		[Category("1. Design Constraints")]
		[DisplayName("Tracking Constraint for on/off Ramps")]
		[Browsable(false)]
		public eTrackingConstraint TrackingConstraint
		{
			get { return _trackingConstraint; }
			set { _trackingConstraint = value; }
		}

		[Category("Communication")]
		[Description("If true, always transmit bad PEC values to the remote device (typically used for testing)")]
		[DefaultValue(false)]
		[Browsable(false)]
		[PropertyLook(typeof(PropertyCheckboxLook))]
		[PropertyFeel("checkbox")]
		[DisplayName("Transmit Bad PEC Values")]
		public bool TransmitBadPEC
		{
			get { return _transmitBadPECValues; }
			set { _transmitBadPECValues = value; }
		}

		[Description("If True, GUI will enforce checks on the MFR_ID register before declaring a good communication link to the part.")]
		[DisplayName("Enforce MFR_ID Check")]
		[Category("Internal")]
		[DefaultValue(false)]
		[PropertyLook(typeof(PropertyCheckboxLook))]
		[PropertyFeel("checkbox")]
		[Browsable(false)]
		public bool EnforceMfrIdCheck
		{
			get { return _enforceMfrIdCheck; }
			set { _enforceMfrIdCheck = value; }
		}

		[PropertyFeel("checkbox")]
		[Browsable(false)]
		[Category("User Prompts")]
		[DefaultValue(true)]
		[PropertyLook(typeof(PropertyCheckboxLook))]
		[Description("If true, show popup help prompts to guide user through creating a new project and getting connected")]
		[DisplayName("Show Connection Prompts")]
		public bool ShowConnectionHelp
		{
			// Reads under _lock, so a value written by LoadFromPersistence or CopyFrom, which hold
			// the same lock, is seen whole.
			get
			{
				bool showConnectionHelp = false;
				lock (_lock)
				{
					showConnectionHelp = _showConnectionHelp;
				}
				return showConnectionHelp;
			}
			set
			{
				_showConnectionHelp = value;
			}
		}

		/// <summary>
		/// These string properties are what XmlSerializer actually writes for the ignored Color
		/// properties. For example, Color.White serializes to "NamedColor:White", which equals the
		/// DefaultValue and is left out of the file, so loading keeps the White initializer.
		/// Setting one of these runs the Color setter, including its Transparent check.
		/// </summary>
		[DefaultValue("NamedColor:White")]
		[Browsable(false)]
		public String SerializeTelemetryBackColor
		{
			get { return this.SerializeColor(this.TelemetryBackColor); }
			set { this.TelemetryBackColor = this.DeserializeColor(value); }
		}

		/// <summary>
		/// No DefaultValue here: the plot default Color.FromArgb(64, 64, 64) is not a named color.
		/// It is always written, as "ARGBColor:255:64:64:64".
		/// </summary>
		[Browsable(false)]
		public String SerializeTelemetryDataPlotBackColor
		{
			get { return this.SerializeColor(this.TelemetryDataPlotBackColor); }
			set { this.TelemetryDataPlotBackColor = this.DeserializeColor(value); }
		}

		[DefaultValue("NamedColor:Black")]
		[Browsable(false)]
		public String SerializeTelemetryForeColor
		{
			get { return this.SerializeColor(this.TelemetryLiveDataForeColor); }
			set { this.TelemetryLiveDataForeColor = this.DeserializeColor(value); }
		}

		[DefaultValue("NamedColor:Gold")]
		[Browsable(false)]
		public String SerializeTelemetryWarnForeColor
		{
			get { return this.SerializeColor(this.TelemetryWarnForeColor); }
			set { this.TelemetryWarnForeColor = this.DeserializeColor(value); }
		}

		[Browsable(false)]
		[DefaultValue("NamedColor:DarkRed")]
		public String SerializeTelemetryFaultForeColor
		{
			get { return this.SerializeColor(this.TelemetryFaultForeColor); }
			set { this.TelemetryFaultForeColor = this.DeserializeColor(value); }
		}

		[Browsable(false)]
		[DefaultValue("NamedColor:MediumSeaGreen")]
		public String SerializeTelemetryGoodForeColor
		{
			get { return this.SerializeColor(this.TelemetryGoodForeColor); }
			set { this.TelemetryGoodForeColor = this.DeserializeColor(value); }
		}

		
		/// <summary>
		/// A named color keeps its name, so it reads back as the same named color; any other color
		/// is written as alpha, red, green and blue in decimal. For example, Color.Gold gives
		/// "NamedColor:Gold", and FromArgb(200, 10, 20, 30) gives "ARGBColor:200:10:20:30".
		/// </summary>
		public String SerializeColor(Color color)
		{
			if (color.IsNamedColor)
				return String.Format("{0}:{1}", ColorFormat.NamedColor, color.Name);
			else
				return String.Format("{0}:{1}:{2}:{3}:{4}", ColorFormat.ARGBColor, color.A, color.R, color.G, color.B);
		}

		/// <summary>
		/// Revision used when the device type is 2978; SingleSupportedMfrAndRev reads it to pick
		/// custom commands.
		/// </summary>
		[Browsable(false)]
		public eObderen2978Rev SingleSupportedObderen2978Rev
		{
			get { return _singleSupportedObderen2978Rev; }
			set { _singleSupportedObderen2978Rev = value; }
		}

		/// <summary>
		/// Revision used when the device type is 3880; it also selects the pads enum in
		/// Mfr3880PadsEnumType.
		/// </summary>
		[Browsable(false)]
		public eObderen3880Rev SingleSupportedObderen3880Rev
		{
			get { return _singleSupportedObderen3880Rev; }
			set { _singleSupportedObderen3880Rev = value; }
		}
		
		/// <summary>
		/// Reverses SerializeColor: the text before the first colon is parsed as a ColorFormat,
		/// ignoring case. A prefix that names no member makes Enum.Parse throw, and too few parts
		/// or a number outside 0-255 makes indexing or Byte.Parse throw. A numeric prefix that is
		/// no defined member, such as "7:...", parses but matches no case and yields Color.Empty.
		/// </summary>
		public Color DeserializeColor(String color)
        {
			string[] parts = color.Split(':');

			ColorFormat colorFormat = (ColorFormat)Enum.Parse(typeof(ColorFormat), parts[0], true);

			switch (colorFormat)
			{
				case ColorFormat.NamedColor:
					// For example, "NamedColor:Gold" splits to "NamedColor" and "Gold" and returns
					// Color.FromName("Gold").
					return Color.FromName(parts[1]);
				case ColorFormat.ARGBColor:
					byte alpha = Byte.Parse(parts[1]);
					byte red = Byte.Parse(parts[2]);
					byte green = Byte.Parse(parts[3]);
					byte blue = Byte.Parse(parts[4]);
					
					return Color.FromArgb(alpha, red, green, blue);
			}

			return Color.Empty;
		}

		/// <summary>
		/// Not serialized directly; XmlRegisterFont carries it. CopyFrom shares the Font reference
		/// rather than cloning it.
		/// </summary>
		[XmlIgnore]
		public System.Drawing.Font RegisterFont
		{
			get { return _registerFont; }
			set { _registerFont = value; }
		}

		/// <summary>
		/// Written under the element name RegisterFont. Each get builds a fresh snapshot of the
		/// current font, and each set makes a new Font, so the font from the file takes effect on
		/// load.
		/// </summary>
		[XmlElement("RegisterFont")]
		[Browsable(false)]
		public XmlSerializableFont XmlRegisterFont
		{
			get { return XmlSerializableFont.FromFont(RegisterFont); }
			set { RegisterFont = value.ToFont(); }
		}

		/// <summary>
		/// Copies backing fields rather than going through setters, so no Transparent check or
		/// message box runs, and the derived flags follow the copied device type by themselves. The
		/// source lock is taken first and then this object's, so the values move as one set.
		/// SelectedMfrDescription is not copied, and NumberOfOutputPercentDecimalPlaces and
		/// TransmitBadPEC are read through their getters.
		/// </summary>
		public void CopyFrom(AppPreferences prefs)
		{
			lock (prefs.Locker)
			{
				lock (Locker)
				{
					_numberOfTelemetryDecimalPlaces = prefs._numberOfTelemetryDecimalPlaces;
					_pollTelemetryWhenOnline = prefs._pollTelemetryWhenOnline;
					_recordScriptFile = prefs._recordScriptFile;
					_scriptFile = prefs._scriptFile;
					_logI2C = prefs._logI2C;
					_enableGradientDisplay = prefs._enableGradientDisplay;
					_testBootloaderConstantly = prefs._testBootloaderConstantly;
					_enforceMfrIdCheck = prefs._enforceMfrIdCheck;
					_telemetryBackColor = prefs._telemetryBackColor;
					_telemetryDataPlotBackColor = prefs._telemetryDataPlotBackColor;
					_telemetryLiveDataForeColor = prefs._telemetryLiveDataForeColor;
					_telemetryGoodForeColor = prefs._telemetryGoodForeColor;
					_telemetryFaultForeColor = prefs._telemetryFaultForeColor;
					_telemetryWarnForeColor = prefs._telemetryWarnForeColor;
					_registerFont = prefs._registerFont;
					_telemetryPlotAllPagesInSystemType = prefs._telemetryPlotAllPagesInSystemType;
					_trackingConstraint = prefs._trackingConstraint;
					_ignoreDRCRulesOnRailsNamed = prefs._ignoreDRCRulesOnRailsNamed;
					_showConnectionHelp = prefs._showConnectionHelp;
					_representOutputsAsPercentOfVout = prefs._representOutputsAsPercentOfVout;
					_numberOfOutputPercentDecimalPlaces = prefs.NumberOfOutputPercentDecimalPlaces;
					_transmitBadPECValues = prefs.TransmitBadPEC;
					_intentionallyMismatchPECWithDevice = prefs._intentionallyMismatchPECWithDevice;
					_resetWatchdogEachTelemetryLoop = prefs._resetWatchdogEachTelemetryLoop;
					_coordinateMicroViaControl1 = prefs._coordinateMicroViaControl1;
					_maxTelemetryUpdateRate = prefs._maxTelemetryUpdateRate;
					_singleSupportedObderen2978Rev = prefs._singleSupportedObderen2978Rev;
					_performVerifyAfterWriteAll = prefs._performVerifyAfterWriteAll;
					_storeUserConfigToScratchpadWithEachWriteAll = prefs._storeUserConfigToScratchpadWithEachWriteAll;
					_performDRCBeforeWriteAll = prefs._performDRCBeforeWriteAll;
					_verifyOnlySelectedChip = prefs._verifyOnlySelectedChip;
					_performDRCBeforeWriteAll = prefs._performDRCBeforeWriteAll;
					_default7BitAddress = prefs._default7BitAddress;
					_addressIncrement = prefs._addressIncrement;
					_doManualAddressing = prefs._doManualAddressing;
					_singleSupportedObderen3880Rev = prefs._singleSupportedObderen3880Rev;
					_singleSupportedMfrType = prefs._singleSupportedMfrType;
					_markGUIRegistersCleanOnRead = prefs._markGUIRegistersCleanOnRead;
					_rollingAverageWindowSize = prefs._rollingAverageWindowSize;
				}
			}
		}

		/// <summary>
		/// Resets every field CopyFrom handles to what a new instance gets from its initializers
		/// and constructor. SelectedMfrDescription keeps its current value.
		/// </summary>
		public void DefaultAll()
		{
			CopyFrom(new AppPreferences());
		}

		#region Outputs
		[Description("If True, the GUI will render output voltage related registers as % above/below their respective VOUT_COMMAND register value.  Otherwise output voltages will be represented as absolute voltages.")]
		[DisplayName("Represent Values as % above/below VOUT_COMMAND")]
		[Category("Output Voltages")]
		[DefaultValue(true)]
		[PropertyLook(typeof(PropertyCheckboxLook))]
		[PropertyFeel("checkbox")]
		public bool RepresentOutputsAsPercentOfVout
		{
			get { return _representOutputsAsPercentOfVout; }
			set { _representOutputsAsPercentOfVout = value; }
		}

		[DefaultValue(2)]
		[Category("Output Voltages")]
		[DisplayName("Decimal Places for Ouputs as % above/below VOUT_COMMAND")]
		[Description("The number of decimal places that the GUI will show for output values that are formatted as % of VOUT_COMMAND.")]
		[Browsable(false)]
		public int NumberOfOutputPercentDecimalPlaces
		{
			// Always returns 1, whatever the stored field holds. DefaultNumberDecimalPlaces reads
			// this value.
			get
			{
				return 1;
			}
			set
			{
				_numberOfOutputPercentDecimalPlaces = 1;
			}
		}
		#endregion

		/// <summary>
		/// Static singleton created when the type is first used. It holds defaults until
		/// LoadFromPersistence is called on it.
		/// </summary>
		public static AppPreferences Instance
		{
			get { return _instance; }
		}

		/// <summary>
		/// The object CopyFrom and LoadFromPersistence lock; outside callers can lock it too. It is
		/// kept out of XML and the grid.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public object Locker
		{
			get { return _lock; }
		}

		[Browsable(false)]
		public int DefaultNumberDecimalPlaces
		{
			// For example, with percent mode on this is 1, the fixed percent value; otherwise it
			// is 7 places for absolute values.
			get { return (RepresentOutputsAsPercentOfVout ? NumberOfOutputPercentDecimalPlaces : 7); }
		}

		[Browsable(false)]
		public eMfrType SingleSupportedMfrType
		{
			get { return _singleSupportedMfrType; }
			set { _singleSupportedMfrType = value; }
		}

		/// <summary>
		/// A register-map device is not kept: its map is not saved, so the next start could not
		/// build it.
		/// </summary>
		public bool ShouldSerializeSingleSupportedMfrType()
		{
			return _singleSupportedMfrType != eMfrType.XmlDefinedDevice;
		}

		[Browsable(false)]
		public int DefaultVOutModeExponent
		{
			// VOUT_MODE exponent -12 for Obderen3880 and -13 for every other type; with -13, one
			// LSB is 2^-13 V, about 0.122 mV.
			get
			{
				if (SingleSupportedMfrType == eMfrType.Obderen3880)
					return -12;
				return -13;
			}
		}

		[PropertyFeel("checkbox")]
		[Browsable(false)]
		[PropertyLook(typeof(PropertyCheckboxLook))]
		public bool DoTonDelayWorkaround
		{
			// True only when the device type is 2978. As a get-only property, XmlSerializer does
			// not write it.
			get { return (SingleSupportedMfrType == eMfrType.Obderen2978); }
		}

		[Browsable(false)]
		[PropertyLook(typeof(PropertyCheckboxLook))]
		[PropertyFeel("checkbox")]
		public bool DoTonMaxFaultResponseWorkaround
		{
			get { return (SingleSupportedMfrType == eMfrType.Obderen2978); }
		}

		[Browsable(false)]
		[XmlIgnore]
		public MfrDescription SelectedMfrDescription
		{
			get { return _selectedMfrDescription; }
			set { _selectedMfrDescription = value; }
		}

		[Browsable(false)]
		[PropertyFeel("checkbox")]
		[PropertyLook(typeof(PropertyCheckboxLook))]
		public bool IsStandardPmbusDevice
		{
			get
			{
				// For example, 2978, 2974 and 3880 give true. 2933 and 2936 (via Is293xDevice),
				// 3885CyberShuttle, 2970 and XmlDefinedDevice give false.
				return (!this.Is293xDevice && 
					   (_singleSupportedMfrType != eMfrType.Obderen3885CyberShuttle) &&
					   (_singleSupportedMfrType != eMfrType.Obderen2970) &&
					   _singleSupportedMfrType != eMfrType.XmlDefinedDevice);
			}
		}

		[PropertyFeel("checkbox")]
		[PropertyLook(typeof(PropertyCheckboxLook))]
		[Browsable(false)]
		public bool ClearFaultsIsPaged
		{
			// Paged for 2978 and 2974 only; every other type gives false.
			get { return SingleSupportedMfrType == eMfrType.Obderen2978  || SingleSupportedMfrType == eMfrType.Obderen2974; }
		}

		[PropertyFeel("checkbox")]
		[Browsable(false)]
		[PropertyLook(typeof(PropertyCheckboxLook))]
		public bool Is293xDevice
		{
			get 
			{ 
				return (_singleSupportedMfrType == eMfrType.Obderen2933 ||  
						_singleSupportedMfrType == eMfrType.Obderen2936); 
			}
		}

		#region Read/Write

		[Description("If True, the GUI will automatically run Design Rule Checks (DRC's) before each WRITE_ALL operation.")]
		[PropertyFeel("checkbox")]
		[DisplayName("Perform Design Rule Checks (DRC's) before each WRITE_ALL command")]
		[Category("Read/Write Behavior")]
		[DefaultValue(true)]
		[PropertyLook(typeof(PropertyCheckboxLook))]
		public bool PerformDRCBeforeWriteAll
		{
			get { return _performDRCBeforeWriteAll; }
			set { _performDRCBeforeWriteAll = value; }
		}

		[PropertyFeel("checkbox")]
		[PropertyLook(typeof(PropertyCheckboxLook))]
		[Description("If True, the GUI will ONLY apply the VERIFY function to the selected chip.")]
		[DisplayName("Only Apply VERIFY to selected chip")]
		[Category("Read/Write Behavior")]
		[DefaultValue(false)]
		public bool VerifyOnlySelectedChip
		{
			get { return _verifyOnlySelectedChip; }
			set { _verifyOnlySelectedChip = value; }
		}

		[PropertyFeel("checkbox")]
		[PropertyLook(typeof(PropertyCheckboxLook))]
		[DisplayName("Perform VERIFY after each WRITE_ALL command")]
		[DefaultValue(true)]
		[Description("If True, the GUI will automatically perform a VERIFY operation after each WRITE_ALL operation.")]
		[Category("Read/Write Behavior")]
		public bool PerformVerifyAfterWriteAll
		{
			get { return _performVerifyAfterWriteAll; }
			set { _performVerifyAfterWriteAll = value; }
		}

		[Category("Read/Write Behavior")]
		[PropertyFeel("checkbox")]
		[DisplayName("Store User Configuration ID to SCRATCHPAD with each each WRITE_ALL command")]
		[PropertyLook(typeof(PropertyCheckboxLook))]
		[Description("If True, the GUI will automatically store the User Configuration ID (not the LT Production CRC) to SCRATCHPAD with each WRITE_ALL operation.")]
		[DefaultValue(false)]
		public bool StoreUserConfigToScratchpadWithEachWriteAll
		{
			get { return _storeUserConfigToScratchpadWithEachWriteAll; }
			set { _storeUserConfigToScratchpadWithEachWriteAll = value; }
		}
		#endregion

		/// <summary>
		/// Fixed at All, with no setter or backing field.
		/// </summary>
		[Browsable(false)]
		public eReleaseStatus ShowProductsWithReleaseStatus
		{
			get { return eReleaseStatus.All; }
		}

		[Browsable(false)]
		public Type Mfr3880PadsEnumType
		{
			get 
			{                 
				// Only the two listed revisions map to a pads enum. Any other value throws
				// NotImplementedException, so read this only when the revision is one of them.
				switch (SingleSupportedObderen3880Rev)
				{
					case eObderen3880Rev.Obderen3880Rev1_0:
						return typeof(MfrPadsObderen3880.eMfrPadsObderen3880);
					case eObderen3880Rev.Obderen3880Rev2_0:
						return typeof(MfrPadsObderen3880_Rev2_0.eMfrPadsObderen3880_Rev2_0);
					default:
						throw new NotImplementedException();
				}
			}
		}

		[Browsable(false)]
		public bool PmBusTempIsGlobal
		{
			// True only for 2978; read-only and derived from the device type.
			get{return SingleSupportedMfrType == eMfrType.Obderen2978;}
		}

		[Browsable(false)]
		public bool PmBusVinFaultResponsesAreGlobal
		{
			get { return (SingleSupportedMfrType == eMfrType.Obderen2978 || SingleSupportedMfrType == eMfrType.Obderen2974); }
		}

		[Browsable(false)]
		public PRINOMEX.Domain.Protocols.ICustomCommands CustomCommands
		{
			get
			{
				// Reads the static Instance, not this object. On any other AppPreferences object
				// the result still follows the singleton's device type and revision.
				OBDEREN.PRINOMEX.Domain.Protocols.PmBus.MfrAndRev mfr = Instance.SingleSupportedMfrAndRev;

				return PRINOMEX.Domain.Protocols.PmBus.CustomCommandRegistry.Instance[mfr];
			}
		}

		[Browsable(false)]
		private MfrAndRev SingleSupportedMfrAndRev
		{
			get
			{
				// Only 2978 and 3880 carry a revision; every other type is paired with null. For
				// example, type 3880 with Rev2_0 yields MfrAndRev(Obderen3880, Obderen3880Rev2_0).
				switch (this.SingleSupportedMfrType)
				{
					case eMfrType.Obderen2978:
						return new MfrAndRev(SingleSupportedMfrType, SingleSupportedObderen2978Rev);

					case eMfrType.Obderen3880:
						return new MfrAndRev(SingleSupportedMfrType, SingleSupportedObderen3880Rev);

					default:
						return new MfrAndRev(SingleSupportedMfrType, null);

				}
			}
		}

		[Description("If true, mark GUI registers \"clean\" after a reading values from hardware.  If false, a read operation does not impact whether a GUI register is considered \"clean\"")]
		[DefaultValue(true)]
		[PropertyLook(typeof(PropertyCheckboxLook))]
		[Category("Read/Write Behavior")]
		[PropertyFeel("checkbox")]
		[DisplayName("Mark GUI Registers Clean after Reading from HW")]
		public bool MarkGUIRegistersCleanOnRead
		{
			get { return _markGUIRegistersCleanOnRead; }
			set { _markGUIRegistersCleanOnRead = value; }
		}

		[Browsable(false)]
		public bool SetUndoReferenceToHardwareOnVerify
		{
			// Fixed false, with no setter.
			get { return false; }
		}

		[Browsable(false)]
		public bool PmBusDeviceHasStatusIoutPout
		{
			// True only for 3880 and 2974, both of which also pass IsStandardPmbusDevice.
			get { return (IsStandardPmbusDevice && (SingleSupportedMfrType == eMfrType.Obderen3880 || SingleSupportedMfrType == eMfrType.Obderen2974)); }
		}

		#endregion Properties
		

		/// <summary>
		/// The default c:\command.txt comes from the field initializer. With no DefaultValue
		/// attribute, the path is always written to XML.
		/// </summary>
		[DisplayName("Script Filename")]
		[Description("The full path to a filename to use to record a command file script")]
		[Category("Development")]
		public string ScriptFile
		{
			get{return this._scriptFile;}
			set{this._scriptFile = value;}
		}

		[Category("Development")]
		[Description("Log I2C to Trace Window")]
		[DisplayName("Log I2C to Trace Window")]
		public bool LogI2C
		{
			get{return this._logI2C;}
			set{this._logI2C = value;}
		}
#region Methods & Functions

		public void LoadFromPersistence()
		{
			// Holding _lock for the whole load keeps ShowConnectionHelp readers and Locker users
			// out until every field is replaced. CopyFrom takes the same lock again, which Monitor
			// allows on the same thread.
			lock (_lock)
			{
				// Starts from defaults, so a missing file resets preferences to defaults instead
				// of keeping the current values. Elements absent from the file keep what the
				// deserializer's new instance got from its initializers.
				AppPreferences prefs = new AppPreferences();
				try
				{
					if (System.IO.File.Exists(prefsFile))
					{
						using (System.IO.TextReader reader = new System.IO.StreamReader(prefsFile))
						{
							XmlSerializer serializer = new XmlSerializer(typeof(AppPreferences));
							prefs = (AppPreferences)serializer.Deserialize(reader);
						}
					}
				}
				catch (Exception ex)
				{
					// A bad file only shows a message. prefs still holds the defaults because the
					// assignment never ran, and loading continues with them.
					System.Windows.Forms.MessageBox.Show(ex.Message, "Error Loading Preferences");
				}
					CopyFrom(prefs);
			}
		}

		public void SaveToPersistence()
		{
			// Makes sure the folder exists before StreamWriter opens the path; StreamWriter then
			// creates or overwrites the file.
			createPrefsFile();
			using (System.IO.TextWriter textWriter = new System.IO.StreamWriter(prefsFile))
			{
				System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(AppPreferences));

				serializer.Serialize(textWriter, this);
			}
		}

		/// <summary>
		/// The static initializer runs the constructor, so setDefaultFont runs for the singleton at
		/// type load.
		/// </summary>
		static AppPreferences _instance = new AppPreferences();

		private void setDefaultFont()
		{
			// If Gulim is not installed, the Font constructor substitutes another family. The
			// returned Name then differs, and the check below falls back to Lucida Console at 8
			// points.
			string fontName = "Gulim";

			_registerFont = new Font(fontName, 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			//I dont think we can lean on the name of the font.  
			//The name that RegisterFont returns back really is undocumented, this just appears to work
			if (_registerFont.Name != fontName)
				_registerFont = new Font("Lucida Console", 8, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
		}

		/// <summary>
		/// Recomputed on every access through the shared helper; the file name prefs.xml is fixed.
		/// </summary>
		private static String prefsFile
		{
			get { return Linear.Common.SpecialDirectories.CreateAndGetAppDataFile("prefs.xml"); }
		}

		private void createPrefsFile()
		{
			// The directory and an empty file are created together only when the directory is
			// missing. If the directory exists but the file does not, nothing happens here, and
			// the StreamWriter in SaveToPersistence creates the file.
			if (!System.IO.File.Exists(prefsFile))
				if (!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(prefsFile)))
				{
					System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(prefsFile));
					// File.Create returns an open stream; disposing it at once closes the file so
					// the following StreamWriter can open it.
					using (System.IO.File.Create(prefsFile))
					{ }
				}
		}

		/// <summary>
		/// Pages per device: 3880 has 2, 2978 has 8 and 2974 has 4. The 293x, 2970 and 3885
		/// CyberShuttle and a register-map (XmlDefinedDevice) chip return 0; any other type throws.
		/// </summary>
		public int GetDeviceNumPages(eMfrType type)
		{
			switch (type)
			{
				case eMfrType.Obderen3880:
					return (2);
				case eMfrType.Obderen2978:
					return (8);
				case eMfrType.Obderen2974:
					return (4);
				case eMfrType.Obderen2933:
				case eMfrType.Obderen2936:
				case eMfrType.Obderen2970:
				case eMfrType.Obderen3885CyberShuttle:
				case eMfrType.XmlDefinedDevice:
					return (0);
				default:
					throw new NotImplementedException();
			}
		}

		/// <summary>
		/// Builds in memory the same XML that SaveToPersistence writes. Because StringWriter
		/// reports UTF-16, the XML declaration names utf-16.
		/// </summary>
		public string GetXmlString()
		{
			string returnValue;

			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			using (System.IO.StringWriter textWriter = new System.IO.StringWriter(builder))
			{
				System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(AppPreferences));

				serializer.Serialize(textWriter, this);
			}

			returnValue = builder.ToString();

			return returnValue;
		}
#endregion Methods & Functions
        #region Nested Types

		/// <summary>
		/// Describes one device choice: a GUI prompt value is turned into a device type and, for
		/// 2978 and 3880, a revision. It is held in SelectedMfrDescription but is neither
		/// serialized nor copied by CopyFrom.
		/// </summary>
		public class MfrDescription
		{
			private XmlChipDef _xmlChipDef;
			private eObderen2978Rev _singleSupportedObderen2978Rev;
			private eObderen3880Rev _singleSupportedObderen3880Rev;
			private eMfrType _mfrType;
			private string _description;
			private string _displayName;
			private eReleaseStatus _releaseStatus;
			
			public XmlChipDef XmlChipDef
			{
				get { return _xmlChipDef; }
				set { _xmlChipDef = value; }
			}

			public eMfrType MfrType
			{
				get{return _mfrType;}
			}

			public eObderen2978Rev SingleSupportedObderen2978Rev
			{
				get { return _singleSupportedObderen2978Rev; }
			}

			public eObderen3880Rev SingleSupportedObderen3880Rev
			{
				get { return _singleSupportedObderen3880Rev; }
			}

			public string Description
			{
				get { return _description; }
			}

			public eReleaseStatus ReleaseStatus
			{
				get { return _releaseStatus; }
			}

			/// <summary>
			/// Display name and description are stored as given, and XmlChipDef stays null until
			/// set.
			/// </summary>
			public MfrDescription(eGUIPromptMfrType mfrType, string displayName, string description, eReleaseStatus releaseStatus)
			{
				_mfrType = guiPromptToMfrType(mfrType);
				_description = description;
				_displayName = displayName; 
				_releaseStatus = releaseStatus;
			}

			/// <summary>
			/// Sets a revision field as a side effect for the 2978 and 3880 choices, so it must run
			/// in the constructor before the revisions are read. For other choices both revisions
			/// stay at their enum defaults. An unmapped prompt value throws NotImplementedException
			/// out of the constructor.
			/// </summary>
			private eMfrType guiPromptToMfrType(eGUIPromptMfrType guiType)
			{
				switch (guiType)
				{
					case eGUIPromptMfrType.Obderen2933:
						return eMfrType.Obderen2933 ;
					case eGUIPromptMfrType.Obderen2936:
						return eMfrType.Obderen2936 ;
					case eGUIPromptMfrType.Obderen2970:
						return eMfrType.Obderen2970 ;
					case eGUIPromptMfrType.Obderen2978_Rev1_X:
						_singleSupportedObderen2978Rev = eObderen2978Rev.Obderen2978Rev1_0;
						return eMfrType.Obderen2978;
					case eGUIPromptMfrType.Obderen2978_Rev2_0:
						_singleSupportedObderen2978Rev = eObderen2978Rev.Obderen2978Rev2_0;
						return eMfrType.Obderen2978;
					case eGUIPromptMfrType.Obderen2974:
						return eMfrType.Obderen2974;
					case eGUIPromptMfrType.Obderen3880_Rev2_0:
						_singleSupportedObderen3880Rev = eObderen3880Rev.Obderen3880Rev2_0;
						return eMfrType.Obderen3880;
					case eGUIPromptMfrType.Obderen3885CyberShuttle:
						return eMfrType.Obderen3885CyberShuttle;

					case eGUIPromptMfrType.XmlDefinedDevice:
						return eMfrType.XmlDefinedDevice;

					default:
						throw new NotImplementedException();
				}
			}

			/// <summary>
			/// The display name has no property of its own; ToString is the only way it is exposed.
			/// </summary>
			public override string ToString()
			{
				return _displayName;
			}
		}
#endregion

		#region Fields

		#region Pmbus

		#region OpertaionCommand

		/// <summary>
		/// Guards ShowConnectionHelp reads, CopyFrom and LoadFromPersistence, and is exposed as
		/// Locker for outside callers.
		/// </summary>
		private object _lock = new object();

		private Font _registerFont;
		/// <summary>
		/// These initializers are the defaults: they apply to new instances, to elements missing
		/// from prefs.xml and to DefaultAll.
		/// </summary>
		private bool _showConnectionHelp = true;
		private Color _telemetryBackColor = Color.White;
		private Color _telemetryDataPlotBackColor = Color.FromArgb(64, 64, 64);
		private Color _telemetryLiveDataForeColor = Color.Black;
		private Color _telemetryWarnForeColor = Color.Gold;
		private Color _telemetryFaultForeColor = Color.DarkRed;
		private Color _telemetryGoodForeColor = Color.MediumSeaGreen;
		private int _numberOfOutputPercentDecimalPlaces = 1;
		private bool _representOutputsAsPercentOfVout = true;
		private bool _enforceMfrIdCheck = false;
		/// <summary>
		/// No public property exposes this field, so it is not in prefs.xml. CopyFrom still copies
		/// it, so a load or DefaultAll sets it back to its initializer; the same holds for
		/// _intentionallyMismatchPECWithDevice.
		/// </summary>
		private bool _testBootloaderConstantly = false;
		private bool _pollTelemetryWhenOnline = true;
		private bool _enableGradientDisplay = false;
		private bool _recordScriptFile = false;
		private int _numberOfTelemetryDecimalPlaces = 5;
		private int _rollingAverageWindowSize = 1;
		private eAllPagesPlotType _telemetryPlotAllPagesInSystemType
            = eAllPagesPlotType.SystemLevel;

		private eTrackingConstraint _trackingConstraint
            = eTrackingConstraint.None;
		private string _ignoreDRCRulesOnRailsNamed
            = "NA";
        private bool _transmitBadPECValues = false;
        private bool _intentionallyMismatchPECWithDevice = false;
        private bool _resetWatchdogEachTelemetryLoop = false;
        private bool _coordinateMicroViaControl1 = false;
        /// <summary>
        /// Matches DefaultValue(5) on MaximumTelemetryUpdateRate, so 5 Hz is left out of the XML.
        /// </summary>
        private double _maxTelemetryUpdateRate = 5.0D;

        /// <summary>
        /// The default device is a 2978 at Rev2_0. The 3880 revision default applies only when the
        /// type is 3880.
        /// </summary>
        private eObderen2978Rev _singleSupportedObderen2978Rev = eObderen2978Rev.Obderen2978Rev2_0;
        private eObderen3880Rev _singleSupportedObderen3880Rev = eObderen3880Rev.Obderen3880Rev1_0;
        private eMfrType _singleSupportedMfrType = eMfrType.Obderen2978;
        
		private MfrDescription _selectedMfrDescription =
			null;

        #endregion
        #region Read/Write Properties

        private bool _storeUserConfigToScratchpadWithEachWriteAll = false;
        private bool _performVerifyAfterWriteAll = true;
        private bool _performDRCBeforeWriteAll = true;
		private bool _verifyOnlySelectedChip = false;

		#endregion
		#region Project Addresses

		/// <summary>
		/// 0x5C is 92, matching DefaultValue(92) on Default7BitAddress, so the default address is
		/// not written to XML.
		/// </summary>
		private byte _default7BitAddress = 0x5C; 
		private byte _addressIncrement = 0x01;
		private bool _doManualAddressing = false; // Default is Auto Addressing

		#endregion
		#region Read/Write Behavior

		private bool _markGUIRegistersCleanOnRead = true;

		#endregion

		private bool _logI2C = false;
		private string _scriptFile = @"c:\command.txt";
		#endregion  Pmbus
		#endregion Fields
	}
}
