/*
 * Models one PMBus command: its code, data byte count, data type, units, limits and whether it
 * acts on all pages, built mostly through static factories that take an enum member. Equality uses
 * the code and the name, so `Equals` against the shared command instances is how the class
 * recognizes particular commands throughout. Reads and writes are handed to an `IPmbusTransport`,
 * and writes are checked against the command's data type first. The rest turns raw bytes into
 * display text, creates an empty `PmBusDataValue` of the matching type, and picks the
 * `TypeConverter` for editing by testing commands in a fixed order.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;
using Linear.Common.PmbusNumLib;
using OBDEREN.PRINOMEX.Domain.Protocols.SmBus;
using System.Linq;
using OBDEREN.PRINOMEX.PropertyStuff;
using PRINOMEX.PropertyStuff;
using System.Collections.Generic;
using Linear.Common.Protocols.Pmbus;

#endregion

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
	#region Using directives

	#endregion

	///<summary>Class for a pmbus command object.</summary>
	[Serializable]
	[DebuggerDisplay("{Name}")]
	public partial class QuanelinPmbusCommand : SmBusCommand, IEquatable<QuanelinPmbusCommand>, ISerializable
	{
		#region Fields

		public const bool _is2978 = false;

		public const bool _tempsAreGlobal = false;

		private const string strRespondTrue = "0x1 (Shutdown)";

		private const string strRespondFalse = "0x0 (Ignore)";

		private const string strChan7 = "Channel7";

		private const string strChan6 = "Channel6";

		private const string strChan5 = "Channel5";

		private const string strChan4 = "Channel4";

		private const string strChan3 = "Channel3";

		private const string strChan2 = "Channel2";

		private const string strChan1 = "Channel1";

		private const string strChan0 = "Channel0";

		private byte mCommandCode;

		private int mNumDataBytes;

		private Single mDataValue;

		private string mName;

		private string mUnits;

        /// <summary>
        /// May be null; every factory here passes null, as do the constructors that don't take
        /// limits.
        /// </summary>
        private QuanelinPmbusParameterLimits mLimits;

		private PmBusDataValue.eDataType mDataType;

		/// <summary>
		/// Set by the constructor, then overwritten once by `getInfo` for the temperature and VIN
		/// fault-response commands.
		/// </summary>
		private bool mGlobal = false;

	    private bool _gotInfo = false;

	    /// <summary>
	    /// Stays None until set. None gives an empty unit suffix and, for float types,
	    /// `FloatCoefficientConverter`.
	    /// </summary>
	    private eUnitType _unitType = eUnitType.None;

	    /// <summary>
	    /// Only the full constructor sets this; every factory passes false.
	    /// </summary>
	    private bool _showValueAsPercentOfVout = false;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates an instance of the PMBus Command
		/// </summary>
		protected QuanelinPmbusCommand(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		#endregion

		#region Serialization

		/// <summary>
		/// Serialize PmBusCommand-specific items.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public new void GetObjectData(SerializationInfo info, StreamingContext context)
		{
		}

		#endregion

		#region Factory Constructors

		/// <summary>
		/// Gives a block process call the same shape as a byte block: zero data bytes and the
		/// `ByteBlockRead` type, so it is read and displayed as a block.
		/// </summary>
		public static QuanelinPmbusCommand CreateBlockWriteBlockReadProcessCall(System.Enum cmd, bool global)
		{
			return CreateByteBlock(cmd, global);
		}

		public static QuanelinPmbusCommand CreateByteBlock(System.Enum cmd, bool global)
		{
			// `Convert.ToByte` takes the enum's underlying value, so a member above 255 throws
			// `OverflowException`. The member's name becomes `Name`, which `Equals` also compares;
			// units are empty and limits null.
			return new QuanelinPmbusCommand(Convert.ToByte(cmd), 0, cmd.ToString(), "", null, PmBusDataValue.eDataType.ByteBlockRead, global, false);
		}

		public static QuanelinPmbusCommand CreateByte(System.Enum cmd, bool global)
		{
			// One data byte; the factories below differ only in byte count and data type.
			return new QuanelinPmbusCommand(Convert.ToByte(cmd), 1, cmd.ToString(), "", null, PmBusDataValue.eDataType.Byte, global, false);
		}

		public static QuanelinPmbusCommand CreateWord(System.Enum cmd, bool global)
		{
			return new QuanelinPmbusCommand(Convert.ToByte(cmd), 2, cmd.ToString(), "", null, PmBusDataValue.eDataType.Word, global, false);
		}

		public static QuanelinPmbusCommand CreateLin5s11s(System.Enum cmd, bool global)
		{
			// Two bytes in the 5-bit-exponent, 11-bit-mantissa linear format, decoded for display
			// by `QuanelinNumberTransforms`.
			return new QuanelinPmbusCommand(Convert.ToByte(cmd), 2, cmd.ToString(), "", null, PmBusDataValue.eDataType.LinearFloat5_11, global, false);
		}

		public static QuanelinPmbusCommand CreateLin16s(System.Enum cmd, bool global)
		{
			// Built as LinearFloat16: no value factory, converter or text handles LinearFloat16s.
			return new QuanelinPmbusCommand(Convert.ToByte(cmd), 2, cmd.ToString(), "", null, PmBusDataValue.eDataType.LinearFloat16, global, false);
		}

		public static QuanelinPmbusCommand CreateSendByte(System.Enum cmd, bool global)
		{
			// A send-byte command carries no data: zero bytes, and `CreateValue` returns null for
			// this type.
			return new QuanelinPmbusCommand(Convert.ToByte(cmd), 0, cmd.ToString(), "", null, PmBusDataValue.eDataType.SendByte, global, false);
		}

		public bool Equals(QuanelinPmbusCommand quanelinPmbusCommand)
		{
			// Both the code and the name must match, so two commands that share a code but have
			// different names stay distinct. A null argument is never equal.
			if (quanelinPmbusCommand == null) return false;

			return mCommandCode == quanelinPmbusCommand.mCommandCode && string.Equals(quanelinPmbusCommand.Name, Name);
		}

		public override bool Equals(object obj)
		{
			// The same reference short-circuits. Any other object, including one of another type,
			// reaches the typed overload as null and yields false.
			if (ReferenceEquals(this, obj)) return true;
			return Equals(obj as QuanelinPmbusCommand);
		}

		public override int GetHashCode()
		{
			// Hashing on the code alone stays consistent with `Equals`, since equal commands
			// always share a code; same-code commands with different names simply collide.
			return mCommandCode;
		}

		public static QuanelinPmbusCommand GetCommand(ePmbusCommand commandId)
		{
			// The shared command table is built on the first lookup through either overload and
			// reused afterwards.
			if (mCommands == null)
			{
				mCommands = new Commands();
			}

			return mCommands[commandId];
		}

		public static QuanelinPmbusCommand GetCommand(string commandName)
		{
			if (mCommands == null)
			{
				mCommands = new Commands();
			}

			return mCommands[commandName];
		}

		#endregion

		#region Methods

		public PmBusDataValue ReadCommandValue(IPmbusTransport transport, PmBusAddress address)
		{
			// Reading is delegated entirely to the transport, which gets this command so it can
			// use its code, byte count and data type.
			return transport.ReadCommandValue(address, this);
		}

		public void WriteCommandValue(IPmbusTransport transport, PmBusAddress address, PmBusDataValue data)
		{
			// The assert fires only in debug builds. The check below enforces the same rule in
			// every build, so a Word value passed for a `LinearFloat5_11` command throws before
			// reaching the transport. `data` must not be null, because its `DataType` is read
			// first.
			Debug.Assert(data.DataType == mDataType);
			if (mDataType != data.DataType)
			{
				throw new ArgumentException("Error: Incompatible commmand value type:");
			}
			transport.WriteCommandValue(address, this, data);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Changing this after construction changes which branch is taken by conversion,
		/// `CreateValue` and `UITypeConverter`.
		/// </summary>
		public PmBusDataValue.eDataType DataType
		{
			get
			{
				return mDataType;
			}
			set
			{
				mDataType = value;
			}
		}

		/// <summary>
		/// Gets or sets the lower and upper limits for this command value.
		/// </summary>
		public QuanelinPmbusParameterLimits Limits
		{
			get
			{
				return mLimits;
			}
			set
			{
				mLimits = value;
			}
		}

		public string Units
		{
			get
			{
				return mUnits;
			}
			set { mUnits = value; }
		}

		public string Name
		{
			get
			{
				return mName;
			}
			set
			{
				mName = value;
			}
		}

		public Single DataValue
		{
			get
			{
				return mDataValue;
			}
			set
			{
				mDataValue = value;
			}
		}

		public string DataValueWithUnits
		{
			get
			{
				// No separator is added: 3.3 with units "V" gives "3.3V". Null units add nothing,
				// since `string.Format` writes null as empty.
				return string.Format("{0}{1}", mDataValue, mUnits);
			}
		}

		public byte CommandCode
		{
			get
			{
				return mCommandCode;
			}
			set
			{
				mCommandCode = value;
			}
		}

		public int NumDataBytes
		{
			get
			{
				return mNumDataBytes;
			}
			set
			{
				mNumDataBytes = value;
			}
		}

        /// <summary>
        /// Resolves `mGlobal` once, and `_gotInfo` makes later calls return at once. The preference
        /// values read in `isGlobal` are therefore fixed at the first `Global` read, and later
        /// changes to them are not seen by this instance.
        /// </summary>
        private void getInfo()
        {
            if (_gotInfo)
                return;

            // For commands in neither list, `isGlobal` returns `mGlobal` itself, so this
            // assignment keeps the constructor's value.
            mGlobal = isGlobal();

            _gotInfo = true;
        }

		/// <summary>
		/// Temperature commands take the flag from `PmBusTempIsGlobal`, and the two VIN fault
		/// responses take it from `PmBusVinFaultResponsesAreGlobal`. Matches use `Equals`, so both
		/// code and name must agree.
		/// </summary>
		private bool isGlobal()
		{
            // These are "global" only if the PMBus Temp preference is checked; otherwise they are "local".
                    return Equals(OT_FAULT_LIMIT)
                 || Equals(UT_FAULT_LIMIT)
                 || Equals(OT_WARN_LIMIT)
                 || Equals(UT_WARN_LIMIT)
                 || Equals(OT_FAULT_RESPONSE)
                 || Equals(UT_FAULT_RESPONSE)
                 || Equals(STATUS_TEMP)
                 || Equals(READ_TEMPERATURE1)
                 || Equals(MFR_TEMPERATURE_PEAK_OBDEREN2978)
                 || Equals(MFR_TEMPERATURE_MIN_OBDEREN2978)
                    ? AppPreferences.Instance.PmBusTempIsGlobal

                 : Equals(VIN_OV_FAULT_RESPONSE)
                 || Equals(VIN_UV_FAULT_RESPONSE)
                    ? AppPreferences.Instance.PmBusVinFaultResponsesAreGlobal

                    : mGlobal;
		}

		public bool Global
		{
			get
			{
                // `getInfo` runs first so the preference overrides apply before the value is
                // returned.
                getInfo();

				return mGlobal;
			}
		}

		#endregion

		#region Constructors

		/// <summary>Creates a command with the given code, number of data bytes and name.</summary>
		public QuanelinPmbusCommand(byte commandCode, int numDataBytes, string name)
            : this(commandCode, numDataBytes, name, false)
		{
		}

        /// <summary>
        /// Uses the Byte data type with no units or limits, whatever `numDataBytes` says.
        /// </summary>
        public QuanelinPmbusCommand(byte commandCode, int numDataBytes, string name, bool global)
			: this(commandCode, numDataBytes, name, null, null, PmBusDataValue.eDataType.Byte, global, false)
		{
		}

		public static QuanelinPmbusCommand mCreateString(byte commandCode, string name)
		{
		    return mCreateString(commandCode, name, false);
		}

		/// <summary>
		/// Strings get zero data bytes and no units; only the String data type marks them.
		/// </summary>
		public static QuanelinPmbusCommand mCreateString(byte commandCode, string name, bool global)
		{
            return new QuanelinPmbusCommand(commandCode, 0, name, null, PmBusDataValue.eDataType.String, global);
		}


		public QuanelinPmbusCommand(byte commandCode, int numDataBytes, string name, string units, PmBusDataValue.eDataType dataType)
			: this(commandCode, numDataBytes, name, units, dataType, false)
		{
		}

		public QuanelinPmbusCommand(byte commandCode, int numDataBytes, string name, string units, PmBusDataValue.eDataType dataType, bool global, bool showValueAsPercentOfVout)
			: this(commandCode, numDataBytes, name, units, null, dataType, global, showValueAsPercentOfVout)
		{
		}

		public QuanelinPmbusCommand(byte commandCode, int numDataBytes, string name, string units, PmBusDataValue.eDataType dataType, bool global)
			: this(commandCode, numDataBytes, name, units, null, dataType, global, false)
		{
		}

		public eUnitType UnitType
		{
			get { return _unitType; }
			set { _unitType = value; }
		}

		/// <summary>
		/// The full constructor that the others chain into. Limits may be null.
		/// </summary>
		public QuanelinPmbusCommand(byte commandCode, int numDataBytes, string name, string units, QuanelinPmbusParameterLimits limits, PmBusDataValue.eDataType dataType, bool global, bool showValueAsPercentOfVout)
		    : base(commandCode)
		{
			mNumDataBytes = numDataBytes;
			CommandCode = commandCode;
			mName = name;
			mUnits = units;
			mLimits = limits;
			mDataType = dataType;
			mGlobal = global;
			_showValueAsPercentOfVout = showValueAsPercentOfVout;
		}

		private static QuanelinPmbusCommand CreateReadByte(byte cmd, string name)
		{
			return CreateReadByte(cmd, name, false);
		}

        private static QuanelinPmbusCommand CreateReadByte(byte cmd, string name, bool global)
        {
            // Read-byte commands get one data byte and the default Byte type.
            return new QuanelinPmbusCommand(cmd, 1, name, global);
        }

	    #endregion

		#region Value Conversion

		public string ConvertDataValueWithUnits(PmBusDataValue dv)
		{
			// Passes the field that `GetBitField(15, 16)` returns to the shared word formatter, so
			// the text follows the same rules as the byte-list overload.
			return convertWordToStringWithUnits(dv.GetBitField(15, 16));
		}

		public string ConvertDataValueWithUnits(List<byte> bytes)
		{
			int value = 0;
			// Bytes are taken little-endian: [0x34, 0x12] gives 0x34 + (0x12 << 8) = 0x1234. An
			// empty list gives an empty string, and three or more bytes give a count such as
			// "<3bytes>" instead of a value. A null list throws.
			if (bytes.Count == 0)
				return "";
			else
				if (bytes.Count == 1)
					value = bytes[0];
				else
					if (bytes.Count == 2)
						value = (bytes[0] << 0) + (bytes[1] << 8);
					else
						return string.Format("<{0}bytes>", bytes.Count);

			return convertWordToStringWithUnits(value);
		}

		private string convertWordToStringWithUnits(int wordVal)
		{
			// The unit suffix is computed once from `UnitType` and appended to the numeric forms
			// below.
			var unitTypeString = this.unitTypeString;
			switch (mDataType)
			{
				// Block data is not decoded here; only the placeholder text is returned.
				case PmBusDataValue.eDataType.ByteBlockRead:
					return "<bytes>";

				case PmBusDataValue.eDataType.Byte:
				case PmBusDataValue.eDataType.Word:
				case PmBusDataValue.eDataType.SendByte:
					{
				        var enumString = string.Empty;
                        // `MFR_COMMON` is checked on its own. The chain below then tests the
                        // status and pad registers, each decoding the raw value into its named bit
                        // set by command identity.
                        if (Equals(MFR_COMMON))
				            enumString = MfrCommon.Create((byte) wordVal).ToString();

				        if (Equals(STATUS_BYTE))
				            enumString = StatusByte.Create((byte) wordVal).ToString();

				        else if (Equals(STATUS_WORD))
                            enumString = new QuanelinPmbusStatusWord(new SmBusWord((ushort) wordVal)).ToString();
				        else if (Equals(STATUS_CML))
				            enumString = StatusCml.Create((byte) wordVal).ToString();
				        else if (Equals(STATUS_INPUT))
				            enumString = StatusInput.Create((byte) wordVal).ToString();
				        else if (Equals(STATUS_IOUT))
				            enumString = StatusIOut.Create((byte) wordVal).ToString();
				        else if (Equals(STATUS_VOUT))
				            enumString = StatusVOut.Create((byte) wordVal).ToString();
				        else if (Equals(STATUS_MFR_SPECIFIC_OBDEREN2978))
				            enumString = StatusMfrSpecificObderen2978.Create((byte) wordVal).ToString();
				        else if (Equals(STATUS_MFR_SPECIFIC_OBDEREN2974))
				            enumString = StatusMfrSpecificObderen2974.Create((byte) wordVal).ToString();
				        else if (Equals(STATUS_MFR_SPECIFIC_OBDEREN3880))
				            enumString = StatusMfrSpecificObderen3880_Rev2_0.Create((byte) wordVal).ToString();
				        else if (Equals(STATUS_MFR_SPECIFIC_OBDEREN3880MPW))
				            enumString = StatusMfrSpecificObderen3880.Create((byte) wordVal).ToString();

				        else if (Equals(MFR_PADS_OBDEREN3880) || Equals(MFR_PADS_OBDEREN3880MPW))
				            enumString = MfrPadsObderen3880.Create((ushort) wordVal).ToString();
				        else if (IsFaultResponse)
					        {
						        // Fault responses return the decoded text alone, with no hex and
						        // no unit suffix. The decoding depends on the manufacturer type
						        // chosen in preferences.
						        enumString = FaultResponseDefinitions.ConvertToString(AppPreferences.Instance.SingleSupportedMfrType, this,
						                                                              (byte) wordVal);
						        return enumString;
					        }

				        // Hex, then the decoded name in parentheses if there is one, then the
				        // unit: 0x1F with no decoder and Voltage units gives "0x1FV".
				        return string.Format("0x{0:X}{1}{2}",
				                             wordVal,
				                             enumString == string.Empty ? "" : string.Format(" ({0})", enumString),
				                             unitTypeString);
					}
                case PmBusDataValue.eDataType.LinearFloat16:
					{
						// The exponent comes from the `DefaultVOutModeExponent` preference, so the
						// same raw word shows a different value if that preference changes.
						var exponent = AppPreferences.Instance.DefaultVOutModeExponent;
						var dataValue = PmBusDataValue.CreateLinearFloat16(0f, exponent);
						// A zero value with that exponent is built first. Its raw bits are then
						// replaced by the word so `GetLinearFloatValue16` decodes them.
						dataValue.SetInternalValue((ushort) wordVal);

						return string.Format("{0}{1}", dataValue.GetLinearFloatValue16(exponent), unitTypeString);
					}

				case PmBusDataValue.eDataType.LinearFloat5_11:
					return string.Format("{0}{1}", QuanelinNumberTransforms.LinearFloatingPointValue((ushort) wordVal), unitTypeString);

				// String commands show only the hex of the word they are given, with no unit.
				case PmBusDataValue.eDataType.String:
					return string.Format("0x{0:X}", wordVal);

				// Any other data type yields null rather than text.
				default:
					return null;
			}
		}

		private string unitTypeString
		{
			get { return GetUnitTypeString(UnitType); }
		}

		/// <summary>
		/// Unit types with no case here, such as None or Watt, give an empty string.
		/// </summary>
		public static string GetUnitTypeString(eUnitType unitType)
		{
			var retVal = string.Empty;
			switch (unitType)
			{
				case eUnitType.kHz:
					retVal = "kHz";
					break;

				case eUnitType.Temperature:
				case eUnitType.TemperatureOffset:
					// The degree sign is added as a char, giving "°C".
					retVal = '\u00B0' + "C";
					break;

				case eUnitType.Time:
					retVal = "ms";
					break;

				case eUnitType.Voltage:
					retVal = "V";
					break;

				case eUnitType.MilliVoltsHiRes:
					retVal = "mV (adc_hires)";
					break;

				case eUnitType.MfrIOutSenseVoltageMilliVolts:
					retVal = "mV";
					break;

				case eUnitType.MfrReadIoutAmps:
				case eUnitType.Amperes:
					retVal = "A";
					break;

				case eUnitType.Percent:
					retVal = "%";
					break;

				case eUnitType.PpmPerDegreeC:
					retVal = "ppm/" + '\u00B0' + "C";
					break;

				case eUnitType.mOhms:
					retVal = "mOhms";
					break;

				case eUnitType.Ohms:
					retVal = "ohms";
					break;

				case eUnitType.AlwaysPercentOfVout:
					retVal = "% above/below VOUT";
					break;

				// Only `PercentOfVout` follows the `RepresentOutputsAsPercentOfVout` preference;
				// `AlwaysPercentOfVout` uses the percent text whatever it is set to.
				case eUnitType.PercentOfVout:
					retVal = "V";
					if (AppPreferences.Instance.RepresentOutputsAsPercentOfVout) retVal = "% above/below VOUT";
					break;
			}
			return retVal;
		}

		#endregion

		#region Value Factory

		/// <summary>
		/// Builds a zero or empty value of this command's data type and attaches the working modes.
		/// The `LinearFloat16` case reads `workingModes.VoutExponentValue`, so `workingModes` must
		/// not be null there.
		/// </summary>
		public PmBusDataValue CreateValue(FieldValuePair.IWorkingModes workingModes)
		{
			PmBusDataValue retVal = null;
			switch (mDataType)
			{
				case PmBusDataValue.eDataType.ByteBlockRead:
					retVal = PmBusDataValue.CreateByteBlockRead();
					break;

				case PmBusDataValue.eDataType.Byte:
					retVal = PmBusDataValue.CreateByte(0);
					break;

				case PmBusDataValue.eDataType.Word:
					retVal = PmBusDataValue.CreateWord(0);
					break;

				case PmBusDataValue.eDataType.LinearFloat16:
					retVal = PmBusDataValue.CreateLinearFloat16(0f, workingModes.VoutExponentValue);
					break;

				case PmBusDataValue.eDataType.LinearFloat5_11:
					retVal = PmBusDataValue.CreateLinearFloat5_11(0f);
					break;

				case PmBusDataValue.eDataType.String:
					retVal = PmBusDataValue.CreateString(string.Empty);
					break;

				// SendByte has no payload, so null is returned and the working modes are not set.
				case PmBusDataValue.eDataType.SendByte:
					break;

				default:
					// An unlisted data type throws instead of returning null as SendByte does.
					throw new NotImplementedException();
			}
			if (retVal != null)
			{
				retVal.SetWorkingModes(workingModes);
			}
			return retVal;
		}

		#endregion

		/// <summary>
		/// Get the TypeConverter used to display and edit the value
		/// </summary>
		public Type UITypeConverter
		{
			// Tests run top to bottom and the first match wins, so a command in more than one list
			// gets the earliest converter. A new special case placed after the `IsBitFlagEnum`
			// test is skipped for any command carrying that flag.
			get
			{
				// Items WITH display-edit switch must go near the top.
				if (Equals(OPERATION) ||

					Equals(MFR_RETRY_COUNT_OBDEREN2974) ||

					Equals(FREQUENCY_SWITCH) ||

					Equals(WRITE_PROTECT) ||

					Equals(MFR_SHARE_CLK_RESPONSE_OBDEREN3880) ||

					Equals(MFR_OT_FAULT_RESPONSE_OBDEREN3880) ||
					Equals(MFR_OT_FAULT_RESPONSE_OBDEREN3880MPW) )
					return typeof(WrappedEnumConverter);

				// Matches against the four percent readbacks by name only, not by code.
				if (IsStatusReadVoutPercent)
					return typeof (AlwaysVoutPercentConverter);

					if (ShowValueAsPercentOfVout)
						return typeof(VoutPercentConverter);

					else
						if (Equals(MFR_DAC_OBDEREN2978))
							return null;

						else
								if (IsBitFlagEnum) // Some commands may be flagged as either.
								{
									return mBitFlagConverterType;
								}
								else
									if (Equals(STATUS_CML) ||
										Equals(STATUS_INPUT) ||
										Equals(STATUS_MFR_SPECIFIC_OBDEREN2978) ||

										Equals(STATUS_MFR_SPECIFIC_OBDEREN2974) ||

										Equals(STATUS_MFR_SPECIFIC_OBDEREN3880) ||
										Equals(STATUS_MFR_SPECIFIC_OBDEREN3880MPW) ||

										Equals(MFR_PADS_OBDEREN3880) ||
										Equals(MFR_PADS_OBDEREN3880MPW) ||

										Equals(STATUS_TEMP) ||
										Equals(STATUS_VOUT) ||
										Equals(STATUS_BYTE) ||
										Equals(MFR_COMMON) ||
										Equals(MFR_PADS_OBDEREN2978) ||

										Equals(MFR_PADS_OBDEREN2974) ||

										Equals(ON_OFF_CONFIG) ||

										Equals(MFR_FAULTB00_RESPONSE_OBDEREN2978) ||
										Equals(MFR_FAULTB01_RESPONSE_OBDEREN2978) ||
										Equals(MFR_FAULTB10_RESPONSE_OBDEREN2978) ||
										Equals(MFR_FAULTB11_RESPONSE_OBDEREN2978) ||

										Equals(MFR_FAULTB0_RESPONSE_OBDEREN2974) ||

										Equals(MFR_FAULTB1_RESPONSE_OBDEREN2974) ||

										Equals(MFR_PWRGD_EN_OBDEREN2978) ||

										Equals(MFR_PWRGD_EN_OBDEREN2974) ||

										Equals(STATUS_WORD) ||

										Equals(MFR_VINEN_OV_FAULT_RESPONSE_OBDEREN2978) ||
										Equals(MFR_VINEN_UV_FAULT_RESPONSE_OBDEREN2978) ||
										Equals(MFR_VINEN_OVC_FAULT_RESPONSE_OBDEREN2974) ||
										Equals(MFR_VINEN_UVC_FAULT_RESPONSE_OBDEREN2974))
										return typeof (
											FlagsEnumConverter);
						else
							if (Equals(MFR_FAULTBz0_PROPAGATE_OBDEREN2978) ||
								Equals(MFR_FAULTBz1_PROPAGATE_OBDEREN2978) ||
								Equals(MFR_FAULTB0_PROPAGATE_OBDEREN2974) ||
								Equals(MFR_FAULTB1_PROPAGATE_OBDEREN2974))
								return null;
			    else if (IsFaultResponse)
			        return typeof (FaultResponseConverter);
								else
									if (Equals(VOUT_MODE))
										return typeof (QuanelinVoutModeConverter);

									else
										if (Equals(WRITE_PROTECT_LOCK_STATUS))
											return typeof (QuanelinWriteProtectLockStatusObderen2933Converter);

										else
											if (Equals(CH0_A_ADC_OBDEREN2970) || Equals(CH1_A_ADC_OBDEREN2970))
												return typeof(QuanelinVoltageAdcObderen2970Converter);

											else
												if (Equals(TEMP_ADC_OBDEREN2970))
													return typeof(QuanelinTempAdcObderen2970Converter);
                                                else
                                                    if (Equals(MFR_TEMP_1_GAIN_ADJUST_OBDEREN3880))
                                                        return typeof(MfrTemp1GainAdjustConverter);

											else
												if (Equals(MFR_TEMP_1_GAIN_ADJUST_OBDEREN2974))
													return typeof(MfrTemp1GainAdjustConverter);
                                                    else
                                                        if (Equals(MFR_IOUT_CAL_GAIN_TC_OBDEREN3880))
                                                            return typeof(MfrIoutCalGainTCConverter);

											else
												if (Equals(MFR_IOUT_CAL_GAIN_TC_OBDEREN2974))
													return typeof(MfrIoutCalGainTCConverter);

											else
												if (Equals(MFR_IOUT_SENSE_VOLTAGE_OBDEREN2974))
													return typeof(MfrIoutSenseVoltageConverter);

											else
												if (Equals(MFR_READ_IOUT_OBDEREN2974))
													return typeof(MfrReadIOutConverter);

											else
												if (Equals(WD_GPIO1_CONFIG_OBDEREN2933))
													return typeof(ExpandableObjectConverter);

											else
												if (Equals(MFR_REAL_TIME_OBDEREN3880))
													return typeof(QuanelinObderen3880RealTimeConverter);

											else
												if (Equals(MFR_CONFIG_OBDEREN2978))
													return typeof(QuanelinObderen2978MfrConfigConverter);

											else
												if (Equals(MFR_CONFIG_OBDEREN2974))
													return typeof(QuanelinObderen2974MfrConfigConverter);

											else
												if (Equals(MFR_PWM_MODE_OBDEREN3880) || Equals(MFR_PWM_MODE_OBDEREN3880MPW))
													return typeof (QuanelinMfrPwmModeObderen3880Converter);

											else
												if (Equals(MFR_PWM_CONFIG_OBDEREN3880) || Equals(MFR_PWM_CONFIG_OBDEREN3880MPW))
													return typeof(QuanelinMfrPhaseObderen3880Converter);

												else
												{
													// Do ordinary conversion based on DataType
													Type retType = null;
													// Commands with no special case fall back to their
													// data type. String and SendByte have no case here,
													// so they get null.
													switch (mDataType)
													{
														case PmBusDataValue.eDataType.ByteBlockRead:
															retType = typeof(HexByteBlockConverter);
															break;

														case PmBusDataValue.eDataType.Byte:
															retType = typeof(HexByteConverter);
															break;

														case PmBusDataValue.eDataType.Word:
															retType = typeof(HexWordConverter);
															break;

														// Float commands choose by unit, except
														// `IOUT_OC_FAULT_LIMIT`, which always uses
														// `CurrentConverter`. Temperature, resistance and
														// percent units all share `TempConverter`.
														case PmBusDataValue.eDataType.LinearFloat5_11:
															case PmBusDataValue.eDataType.LinearFloat16:
																// Handle special cases:
																if (Equals(IOUT_OC_FAULT_LIMIT))
																	return typeof (CurrentConverter);

																else
																switch (UnitType)
																{
																	case eUnitType.MfrIOutSenseVoltageMilliVolts:
																		return typeof (MfrIoutSenseVoltageConverter);

																	case eUnitType.MfrReadIoutAmps:
																		return typeof (MfrReadIOutConverter);

																	case eUnitType.MilliVoltsHiRes:
																		return typeof (FloatCoefficientConverter);

																	case eUnitType.None:
																		return typeof (FloatCoefficientConverter);

																	case eUnitType.Voltage:
																		return typeof (VoutConverter);

																	case eUnitType.Amperes:
																		return typeof (CurrentConverter);

																	case eUnitType.Watt:
																		return typeof (PowerConverter);

																	case eUnitType.Temperature:
																	case eUnitType.mOhms:
																	case eUnitType.Ohms:
																	case eUnitType.Percent:
																		return typeof(TempConverter);

																	case eUnitType.TemperatureOffset:
																		return typeof(TempOffsetConverter);

																	case eUnitType.Time:
																		return typeof(TimeMsConverter);

																	case eUnitType.PercentOfVout:
																		return typeof(VoutPercentConverter);

																	case eUnitType.kHz:
																	case eUnitType.PpmPerDegreeC:
																		return typeof(FrequencyConverter);

																	// A float command whose unit has no case, such as
																	// `AlwaysPercentOfVout`, throws here.
																	default:
																		throw new NotImplementedException();
																}
														break;
													}

													return retType;
												}
			}
		}

		private bool IsStatusReadVoutPercent
		{
			get
			{
				// Throws if this command's `Name` is null, since `Equals` is called on it.
				return Name.Equals(READ_VOUT_PERCENT.Name) ||
						Name.Equals(MFR_VOUT_MIN_OBDEREN2978_PERCENT.Name) ||
						Name.Equals(MFR_VOUT_PEAK_OBDEREN2978_PERCENT.Name) ||
						Name.Equals(MFR_VOUT_PEAK_PERCENT_OBDEREN3880.Name);
			}
		}
	}
}
