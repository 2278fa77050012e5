/*
 * Builds a single shared catalog for one PMBus device: its supported command list, factory default
 * values, per-command property-grid attributes, and the design rule checks applied to a
 * configuration. The static field creates the only instance through the private constructor. That
 * constructor first rebuilds the rule list, then fills the command list, then reflects over the
 * nested customAttrs class to fill the attribute dictionary. getCustomAttrs builds its
 * name-to-attributes lookup lazily on first use. GetDefaultValue maps a command to a hard-coded
 * value, encoding output-voltage values through lin16 with the application's preferred exponent.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using OBDEREN.PRINOMEX.PropertyStuff;
using OBDEREN;
using System.ComponentModel;
using VisualHint.SmartPropertyGrid;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace PRINOMEX.Domain.Protocols.PmBus
{
	/// <summary>
	/// Obderen3880 commands
	/// </summary>
	public class Obderen3880Rev20Commands : CommandsBase
	{
		/// <summary>
		/// Common rules go in first, then device-specific checks, then the channel-range limits and
		/// fixed floors and ceilings.
		/// </summary>
		private void setupDesignRules()
		{
			// Clearing first means a second call rebuilds the same list instead of appending a
			// duplicate of every rule.
			_designRules.Clear();
			_designRules.AddRange(CommonDesignRules.Instance.DesignRules);
			_designRules.Add(Obderen3880GpioPowerGoodLoopCheck.CreateError());
			_designRules.Add(Obderen3880VFBSameVoltageCheck.CreateError());
			_designRules.Add(Obderen3880CheckUnachievableMfrRestart.CreateError());
			_designRules.Add(Obderen3880CheckUnachievableTOffMaxWarn.CreateWarning());

			// These ten commands share the same per-range ceilings, so one array feeds all three
			// range rule sets built below.
			QuanelinPmbusCommand[] voutCommands = new QuanelinPmbusCommand[]
			{
				QuanelinPmbusCommand.VOUT_MAX,
				QuanelinPmbusCommand.VOUT_OV_FAULT_LIMIT,
				QuanelinPmbusCommand.VOUT_OV_WARN_LIMIT,
				QuanelinPmbusCommand.VOUT_MARGIN_HIGH,
				QuanelinPmbusCommand.VOUT_COMMAND,
				QuanelinPmbusCommand.VOUT_MARGIN_LOW,
				QuanelinPmbusCommand.VOUT_UV_WARN_LIMIT,
				QuanelinPmbusCommand.VOUT_UV_FAULT_LIMIT,
				QuanelinPmbusCommand.POWER_GOOD_ON,
				QuanelinPmbusCommand.POWER_GOOD_OFF
			};

			// One less-than-or-equal comparison rule is built per command in voutCommands, with
			// {0} left as a format placeholder in the short and long messages. A value of exactly
			// 2.75 passes.
			List<DesignRuleCheckBase> loRangeRules = MultiCommandSingleValueComparison.CreateErrors(voutCommands, FloatComparisonBase.LessThanOrEqual, 2.75f, "{0} > 2.75V", "{0} cannot exceed 2.75V when the channel is using its Low Range.").Rules;
			// The same low-range rule list is wrapped once per channel by the channel 0 and
			// channel 1 creators. Both channels share the 2.75 V low-range ceiling, so one list
			// serves both.
			_designRules.AddRange(ContainerHelper.CreateRules(loRangeRules, new ContainerHelper.BaseRuleCreator(Obderen3880Chan0RangeDependentCheck.CreateLoRange)));
			_designRules.AddRange(ContainerHelper.CreateRules(loRangeRules, new ContainerHelper.BaseRuleCreator(Obderen3880Chan1RangeDependentCheck.CreateLoRange)));

			// Unlike the low range, the high-range ceilings differ per channel: 4.096 V for
			// channel 0 and 5.5 V for channel 1. Each channel therefore gets its own list.
			List<DesignRuleCheckBase> chan0HiRangeRules = MultiCommandSingleValueComparison.CreateErrors(voutCommands, FloatComparisonBase.LessThanOrEqual, 4.096f, "{0} > 4.096V", "{0} cannot exceed 4.096V when the channel is using its High Range.").Rules;
			List<DesignRuleCheckBase> chan1HiRangeRules = MultiCommandSingleValueComparison.CreateErrors(voutCommands, FloatComparisonBase.LessThanOrEqual, 5.5f, "{0} > 5.5V", "{0} cannot exceed 5.5V when the channel is using its High Range.").Rules;
			_designRules.AddRange(ContainerHelper.CreateRules(chan0HiRangeRules, new ContainerHelper.BaseRuleCreator(Obderen3880Chan0RangeDependentCheck.CreateHiRange)));
			_designRules.AddRange(ContainerHelper.CreateRules(chan1HiRangeRules, new ContainerHelper.BaseRuleCreator(Obderen3880Chan1RangeDependentCheck.CreateHiRange)));

			// These minimums are added without a channel-range wrapper. The comparison is
			// greater-than-or-equal, so exactly 0.5 V passes and 0.49 V fails. The defaults from
			// GetDefaultValue (1 V command, 0.95 V margin low, 1.05 V margin high) clear these
			// floors.
			_designRules.Add(SingleCommandComparison.CreateError(QuanelinPmbusCommand.VOUT_COMMAND, FloatComparisonBase.GreaterThanOrEqual, 0.5f, "A VOUT_COMMAND <  0.5V is not supported", "A VOUT_COMMAND <  0.5V is not supported"));
			_designRules.Add(SingleCommandComparison.CreateError(QuanelinPmbusCommand.VOUT_MARGIN_LOW, FloatComparisonBase.GreaterThanOrEqual, 0.2f, "A VOUT_MARGIN_LOW < 0.2V is not supported", "A VOUT_MARGIN_LOW < 0.2V is not supported"));
			_designRules.Add(SingleCommandComparison.CreateError(QuanelinPmbusCommand.VOUT_MARGIN_HIGH, FloatComparisonBase.GreaterThanOrEqual, 0.2f, "A VOUT_MARGIN_HIGH < 0.2V is not supported", "A VOUT_MARGIN_HIGH < 0.2V is not supported"));
			// The VIN_ON and VIN_OFF defaults of 6.5 V and 6.0 V in GetDefaultValue sit below this
			// 20 V ceiling.
			_designRules.Add(SingleCommandComparison.CreateError(QuanelinPmbusCommand.VIN_ON, FloatComparisonBase.LessThanOrEqual, 20f, "VIN_ON > 20V", "VIN_ON cannot exceed 20V."));
			_designRules.Add(SingleCommandComparison.CreateError(QuanelinPmbusCommand.VIN_OFF, FloatComparisonBase.LessThanOrEqual, 20f, "VIN_OFF > 20V", "VIN_OFF cannot exceed 20V."));
		}

		/// <summary>
		/// Returns the field itself rather than a copy, so a caller that edits the list changes the
		/// rules of the shared instance.
		/// </summary>
		public override List<DesignRuleCheckBase> DesignRules
		{
			get { return _designRules; }
		}

		/// <summary>
		/// Field initializers run before the constructor body, so this list exists when the
		/// constructor calls setupDesignRules.
		/// </summary>
		List<DesignRuleCheckBase> _designRules = new List<DesignRuleCheckBase>();


		/// <summary>
		/// Filled only by addCustomCommandAttributes. A command gets an entry only if customAttrs
		/// has a field of the same name and the attribute lookup returns a non-null array for it.
		/// </summary>
		Dictionary<QuanelinPmbusCommand, Attribute[]> _customCommandAttributes = new Dictionary<QuanelinPmbusCommand, Attribute[]>();


		/// <summary>
		/// Commands returns this list in the order the constructor adds entries.
		/// </summary>
		List<QuanelinPmbusCommand> _commands = new List<QuanelinPmbusCommand>();

		/// <summary>
		/// Stays null until the first getCustomAttrs call. The null value marks that the lookup has
		/// not been built yet.
		/// </summary>
		Dictionary<string, Attribute[]> _customAttrLookup = null;


		/// <summary>
		/// Private, so the static _instance field is the only way an object is created.
		/// setupDesignRules runs before the command list is filled, and addCustomCommandAttributes
		/// runs last.
		/// </summary>
		private Obderen3880Rev20Commands()
		{
			setupDesignRules();

			_commands.Add(QuanelinPmbusCommand.PAGE);

			_commands.Add(QuanelinPmbusCommand.OPERATION);
			_commands.Add(QuanelinPmbusCommand.ON_OFF_CONFIG);
			_commands.Add(QuanelinPmbusCommand.CLEAR_FAULTS);
			_commands.Add(QuanelinPmbusCommand.WRITE_PROTECT);
			_commands.Add(QuanelinPmbusCommand.STORE_USER_ALL);
			_commands.Add(QuanelinPmbusCommand.RESTORE_USER_ALL);



			_commands.Add(QuanelinPmbusCommand.CAPABILITY);

			_commands.Add(QuanelinPmbusCommand.VOUT_MODE);

			_commands.Add(QuanelinPmbusCommand.VOUT_COMMAND);

			_commands.Add(QuanelinPmbusCommand.VOUT_MAX);

			_commands.Add(QuanelinPmbusCommand.VOUT_MARGIN_HIGH);

			_commands.Add(QuanelinPmbusCommand.VOUT_MARGIN_LOW);

			_commands.Add(QuanelinPmbusCommand.FREQUENCY_SWITCH);
			_commands.Add(QuanelinPmbusCommand.VIN_ON);
			_commands.Add(QuanelinPmbusCommand.VIN_OFF);
			_commands.Add(QuanelinPmbusCommand.IOUT_CAL_GAIN);
			_commands.Add(QuanelinPmbusCommand.READ_POUT);
			_commands.Add(QuanelinPmbusCommand.VOUT_OV_FAULT_LIMIT);
			_commands.Add(QuanelinPmbusCommand.VOUT_OV_FAULT_RESPONSE);
			_commands.Add(QuanelinPmbusCommand.VOUT_OV_WARN_LIMIT);
			_commands.Add(QuanelinPmbusCommand.VOUT_UV_WARN_LIMIT);
			_commands.Add(QuanelinPmbusCommand.VOUT_UV_FAULT_LIMIT);
			_commands.Add(QuanelinPmbusCommand.VOUT_UV_FAULT_RESPONSE);
			_commands.Add(QuanelinPmbusCommand.IOUT_OC_FAULT_LIMIT);
			_commands.Add(QuanelinPmbusCommand.IOUT_OC_FAULT_RESPONSE);
			_commands.Add(QuanelinPmbusCommand.IOUT_OC_WARN_LIMIT);
			_commands.Add(QuanelinPmbusCommand.OT_FAULT_LIMIT);
			_commands.Add(QuanelinPmbusCommand.OT_FAULT_RESPONSE);
			_commands.Add(QuanelinPmbusCommand.OT_WARN_LIMIT);
			_commands.Add(QuanelinPmbusCommand.UT_FAULT_LIMIT);
			_commands.Add(QuanelinPmbusCommand.UT_FAULT_RESPONSE);
			_commands.Add(QuanelinPmbusCommand.VIN_OV_FAULT_LIMIT);
			_commands.Add(QuanelinPmbusCommand.VIN_OV_FAULT_RESPONSE);
			_commands.Add(QuanelinPmbusCommand.VIN_UV_WARN_LIMIT);
			_commands.Add(QuanelinPmbusCommand.IIN_OC_WARN_LIMIT);

			_commands.Add(QuanelinPmbusCommand.POWER_GOOD_ON);
			_commands.Add(QuanelinPmbusCommand.POWER_GOOD_OFF);
			_commands.Add(QuanelinPmbusCommand.TON_DELAY);
			_commands.Add(QuanelinPmbusCommand.TON_RISE);
			_commands.Add(QuanelinPmbusCommand.TON_MAX_FAULT_LIMIT);
			_commands.Add(QuanelinPmbusCommand.TON_MAX_FAULT_RESPONSE);
			_commands.Add(QuanelinPmbusCommand.TOFF_DELAY);
			_commands.Add(QuanelinPmbusCommand.TOFF_FALL);
			_commands.Add(QuanelinPmbusCommand.TOFF_MAX_WARN_LIMIT);
			_commands.Add(QuanelinPmbusCommand.STATUS_BYTE);
			_commands.Add(QuanelinPmbusCommand.STATUS_WORD);
			_commands.Add(QuanelinPmbusCommand.STATUS_VOUT);
			_commands.Add(QuanelinPmbusCommand.STATUS_IOUT);
			_commands.Add(QuanelinPmbusCommand.STATUS_INPUT);
			_commands.Add(QuanelinPmbusCommand.STATUS_TEMP);
			_commands.Add(QuanelinPmbusCommand.STATUS_CML);

			_commands.Add(QuanelinPmbusCommand.READ_VIN);
			_commands.Add(QuanelinPmbusCommand.READ_IIN);
			_commands.Add(QuanelinPmbusCommand.READ_VOUT);
			_commands.Add(QuanelinPmbusCommand.READ_IOUT);
			_commands.Add(QuanelinPmbusCommand.READ_TEMPERATURE_1);
			_commands.Add(QuanelinPmbusCommand.READ_TEMPERATURE_2);
			_commands.Add(QuanelinPmbusCommand.READ_DUTY_CYCLE);
			_commands.Add(QuanelinPmbusCommand.READ_FREQUENCY);
			_commands.Add(QuanelinPmbusCommand.PMBUS_REVISION);
			_commands.Add(QuanelinPmbusCommand.MFR_ID);
			_commands.Add(QuanelinPmbusCommand.MFR_MODEL);
			_commands.Add(QuanelinPmbusCommand.MFR_REVISION);
			_commands.Add(QuanelinPmbusCommand.MFR_LOCATION);
			_commands.Add(QuanelinPmbusCommand.MFR_DATE);
			_commands.Add(QuanelinPmbusCommand.MFR_SERIAL);
			_commands.Add(QuanelinPmbusCommand.STATUS_MFR_SPECIFIC_OBDEREN3880);
			_commands.Add(QuanelinPmbusCommand.MFR_CHAN_CONFIG_OBDEREN3880);
			_commands.Add(QuanelinPmbusCommand.MFR_CONFIG_ALL_OBDEREN3880);
			_commands.Add(QuanelinPmbusCommand.MFR_TRIM_OBDEREN3880);
			_commands.Add(QuanelinPmbusCommand.MFR_CLEAR_PEAKS_OBDEREN3880);
			_commands.Add(QuanelinPmbusCommand.MFR_PWM_CONFIG_OBDEREN3880);
			_commands.Add(QuanelinPmbusCommand.MFR_PWM_MODE_OBDEREN3880);
			_commands.Add(QuanelinPmbusCommand.MFR_IOUT_CAL_GAIN_TC_OBDEREN3880);
			_commands.Add(QuanelinPmbusCommand.MFR_FAULT_LOG_READ_OBDEREN3880);
			_commands.Add(QuanelinPmbusCommand.MFR_RETRY_DELAY_OBDEREN3880);
			_commands.Add(QuanelinPmbusCommand.MFR_GPIO_RESPONSE_OBDEREN3880);
			_commands.Add(QuanelinPmbusCommand.MFR_OT_FAULT_RESPONSE_OBDEREN3880);
			_commands.Add(QuanelinPmbusCommand.MFR_CHANNEL_ADDRESS_OBDEREN3880);
			_commands.Add(QuanelinPmbusCommand.MFR_RAIL_ADDRESS_OBDEREN3880);
			_commands.Add(QuanelinPmbusCommand.MFR_GPIO_PROPAGATE_OBDEREN3880);
			_commands.Add(QuanelinPmbusCommand.MFR_RESTART_DELAY_OBDEREN3880);
			_commands.Add(QuanelinPmbusCommand.MFR_PADS_OBDEREN3880);
			_commands.Add(QuanelinPmbusCommand.MFR_ADDRESS_OBDEREN3880);
			_commands.Add(QuanelinPmbusCommand.MFR_TEMP_1_GAIN_ADJUST_OBDEREN3880);
			_commands.Add(QuanelinPmbusCommand.MFR_EXTERNAL_TEMP_ADC_OFF_OBDEREN3880);
			_commands.Add(QuanelinPmbusCommand.MFR_IIN_OFFSET_OBDEREN3880);
			_commands.Add(QuanelinPmbusCommand.MFR_READ_IIN_OBDEREN3880);
			_commands.Add(QuanelinPmbusCommand.USER_DATA_00);
			_commands.Add(QuanelinPmbusCommand.USER_DATA_01);
			_commands.Add(QuanelinPmbusCommand.USER_DATA_02);
			_commands.Add(QuanelinPmbusCommand.USER_DATA_03);
			_commands.Add(QuanelinPmbusCommand.USER_DATA_04);
			_commands.Add(QuanelinPmbusCommand.MFR_FAULT_LOG_STORE_OBDEREN3880);
			_commands.Add(QuanelinPmbusCommand.MFR_VOUT_PEAK_OBDEREN3880);
			_commands.Add(QuanelinPmbusCommand.MFR_VOUT_PEAK_OBDEREN3880);
			_commands.Add(QuanelinPmbusCommand.MFR_IOUT_PEAK_OBDEREN3880);
			_commands.Add(QuanelinPmbusCommand.MFR_VIN_PEAK_OBDEREN3880);
			_commands.Add(QuanelinPmbusCommand.MFR_TEMPERATURE1_PEAK_OBDEREN3880);
			_commands.Add(QuanelinPmbusCommand.MFR_COMMON);
			_commands.Add(QuanelinPmbusCommand.MFR_COMPARE_USER_ALL_OBDEREN3880);
			_commands.Add(QuanelinPmbusCommand.MFR_REAL_TIME_OBDEREN3880);
			_commands.Add(QuanelinPmbusCommand.MFR_ROM_CRC_OBDEREN3880);
			_commands.Add(QuanelinPmbusCommand.MFR_RESET_OBDEREN3880);

			_commands.Add(QuanelinPmbusCommand.FAULT_WARN_LIST);
			_commands.Add(QuanelinPmbusCommand.READ_VOUT_PERCENT);
			_commands.Add(QuanelinPmbusCommand.MFR_VOUT_PEAK_PERCENT_OBDEREN3880);
			_commands.Add(QuanelinPmbusCommand.MFR_CONFIG_ALL_LIVE_OBDEREN3880);

			// This reads only the customAttrs fields, not _commands. It populates
			// CustomCommandAttributes before the instance is published through Instance.
			addCustomCommandAttributes();
		}

		/// <summary>
		/// Returns the attributes declared on the customAttrs field whose name equals cmd.Name, or
		/// null when no such field exists. For example, TON_RISE yields an array holding its 0 to
		/// 1300 min/max validator, while VOUT_COMMAND yields null.
		/// </summary>
		public System.Attribute[] getCustomAttrs(QuanelinPmbusCommand cmd)
		{
			if (_customAttrLookup == null)
			{
				_customAttrLookup = new Dictionary<string, System.Attribute[]>();
				// GetFields with no binding flags returns public fields, including the public
				// static fields declared in customAttrs.
				FieldInfo[] fis = typeof (customAttrs).GetFields();
				foreach (FieldInfo fi in fis)
				{
					// Field names within one class are distinct, so Add never meets a duplicate
					// key here.
					_customAttrLookup.Add(fi.Name, System.Attribute.GetCustomAttributes(fi));
				}

			}

			// Matching is by exact string, so a command name and its field must agree in spelling
			// and case.
			if (_customAttrLookup.ContainsKey(cmd.Name))
			{
				return _customAttrLookup[cmd.Name];
			}
		    return null;
		}


		private void addCustomCommandAttributes()
		{
			// The set of entries is driven by the declared fields. Adding a field to customAttrs
			// is enough to attach attributes to that command.
			FieldInfo[] fis = typeof(customAttrs).GetFields();
			foreach (FieldInfo fi in fis)
			{
				// Each field name is turned back into a command object, which is then used as the
				// dictionary key in copyCustomAttrs.
				copyCustomAttrs(QuanelinPmbusCommand.GetCommand(fi.Name));
			}
		}


		/// <summary>
		/// Dictionary.Add throws on a key that is already present, so each command must reach this
		/// method only once.
		/// </summary>
		private void copyCustomAttrs(QuanelinPmbusCommand cmd)
		{
			Attribute[] attrs = getCustomAttrs(cmd);
			if (attrs != null)
			{
				// A command whose name has no customAttrs field returns null above and is left out
				// of the dictionary.
				_customCommandAttributes.Add(cmd, attrs);
			}
		}



		/// <summary>
		/// Exposes the live dictionary built in the constructor, not a copy.
		/// </summary>
		public override Dictionary<QuanelinPmbusCommand, Attribute[]> CustomCommandAttributes
		{
			get { return _customCommandAttributes; }
		}

		/// <summary>
		/// Gets the list of supported commands
		/// </summary>
		public override List<QuanelinPmbusCommand> Commands
		{
			get { return _commands; }
		}


		/// <summary>
		/// Gets the default PmBusDataValue value of the specified property
		/// </summary>
		/// <param name="bag"></param>
		/// <param name="cmd"></param>
		/// <returns></returns>
		public override PmBusDataValue GetDefaultValue(PagePropertyBag bag, QuanelinPmbusCommand cmd)
		{
			// The checks run in order and the first match wins. Any command not listed, such as
			// VIN_UV_WARN_LIMIT, falls through to the null at the end.
			if (cmd.Equals(QuanelinPmbusCommand.MFR_CONFIG_ALL_OBDEREN3880))
			{
				return PmBusDataValue.CreateByte(0x41);
			}
			else if (cmd.Equals(QuanelinPmbusCommand.IOUT_CAL_GAIN))
			{
				// CreateLinearFloat5_11 encodes in the PMBus Linear11 form, which uses a 5-bit
				// exponent and an 11-bit mantissa. Output-voltage commands use lin16 instead,
				// because they follow the exponent held apart from the value.
				return PmBusDataValue.CreateLinearFloat5_11(2);
			}
			else if (cmd.Equals(QuanelinPmbusCommand.MFR_PWM_MODE_OBDEREN3880))
			{
				return PmBusDataValue.CreateByte(0x40);
			}
			else if (cmd.Equals(QuanelinPmbusCommand.MFR_IOUT_CAL_GAIN_TC_OBDEREN3880))
			{
				return PmBusDataValue.CreateWord(0x0f3c);
			}
			else if (cmd.Equals(QuanelinPmbusCommand.IOUT_OC_FAULT_LIMIT))
			{
				return PmBusDataValue.CreateLinearFloat5_11(12.5f);
			}
			else if (cmd.Equals(QuanelinPmbusCommand.IOUT_OC_WARN_LIMIT))
			{
				return PmBusDataValue.CreateLinearFloat5_11(10.0f);
			}
			else if (cmd.Equals(QuanelinPmbusCommand.OPERATION))
			{
				return PmBusDataValue.CreateByte(0x80);
			}
			else if (cmd.Equals(QuanelinPmbusCommand.ON_OFF_CONFIG))
			{
				return PmBusDataValue.CreateByte(0x1e);
			}
			else if (cmd.Equals(QuanelinPmbusCommand.MFR_CHAN_CONFIG_OBDEREN3880))
			{
				return PmBusDataValue.CreateByte(0x03);
			}
			else if (cmd.Equals(QuanelinPmbusCommand.OT_FAULT_LIMIT))
			{
				return PmBusDataValue.CreateLinearFloat5_11(100.0f);
			}
			else if (cmd.Equals(QuanelinPmbusCommand.OT_WARN_LIMIT))
			{
				return PmBusDataValue.CreateLinearFloat5_11(85.0f);
			}
			else if (cmd.Equals(QuanelinPmbusCommand.VIN_OV_FAULT_LIMIT))
			{
				return PmBusDataValue.CreateLinearFloat5_11(15.0f);
			}
			else if (cmd.Equals(QuanelinPmbusCommand.VIN_ON))
			{
				return PmBusDataValue.CreateLinearFloat5_11(6.5f);
			}
			else if (cmd.Equals(QuanelinPmbusCommand.VIN_OFF))
			{
				return PmBusDataValue.CreateLinearFloat5_11(6.0f);
			}
			else if (cmd.Equals(QuanelinPmbusCommand.VIN_UV_FAULT_LIMIT))
			{
				return PmBusDataValue.CreateLinearFloat5_11(5.5f);
			}
			else if (cmd.Equals(QuanelinPmbusCommand.IIN_OC_FAULT_LIMIT))
			{
				return PmBusDataValue.CreateLinearFloat5_11(10.0f);
			}
			else if (cmd.Equals(QuanelinPmbusCommand.FREQUENCY_SWITCH))
			{
				return PmBusDataValue.CreateLinearFloat5_11(500f);
			}
			else if (cmd.Equals(QuanelinPmbusCommand.IIN_OC_WARN_LIMIT))
			{
				return PmBusDataValue.CreateLinearFloat5_11(5.0f);
			}
			else if (cmd.Equals(QuanelinPmbusCommand.TON_RISE))
			{
				return PmBusDataValue.CreateLinearFloat5_11(5.0f);
			}
			else if (cmd.Equals(QuanelinPmbusCommand.TOFF_FALL))
			{
				return PmBusDataValue.CreateLinearFloat5_11(5.0f);
			}
			else if (cmd.Equals(QuanelinPmbusCommand.MFR_RETRY_DELAY_OBDEREN3880))
			{
				return PmBusDataValue.CreateLinearFloat5_11(300f);
			}
			else if (cmd.Equals(QuanelinPmbusCommand.MFR_RESTART_DELAY_OBDEREN3880))
			{
				return PmBusDataValue.CreateLinearFloat5_11(300f);
			}
			else if (cmd.Equals(QuanelinPmbusCommand.TON_MAX_FAULT_LIMIT))
			{
				return PmBusDataValue.CreateLinearFloat5_11(50f);
			}
			else if (cmd.Equals(QuanelinPmbusCommand.TON_MAX_FAULT_RESPONSE))
			{
				return PmBusDataValue.CreateByte(0xB8);
			}
			else if (cmd.Equals(QuanelinPmbusCommand.VOUT_COMMAND))
			{
				// The output-voltage defaults centre on this 1 V command. Margin high and low are
				// ±5% (1.05 and 0.95), the OV warn and fault limits are 1.075 and 1.1, and the UV
				// warn and fault limits are 0.925 and 0.9.
				return lin16(1f);
			}
			else if (cmd.Equals(QuanelinPmbusCommand.VOUT_MAX))
			{
                // Yields 4.096 V, which equals the channel 0 high-range ceiling from
                // setupDesignRules, so this default meets that rule.
                return true ? lin16(4.096f) : lin16(5.5f);
			}
			else if (cmd.Equals(QuanelinPmbusCommand.MFR_EXTERNAL_TEMP_ADC_OFF_OBDEREN3880))
			{
				return PmBusDataValue.CreateLinearFloat5_11(0f);
			}
			else if (cmd.Equals(QuanelinPmbusCommand.MFR_TEMP_1_GAIN_ADJUST_OBDEREN3880))
			{
				return PmBusDataValue.CreateWord(0x4000);
			}
			else if (cmd.Equals(QuanelinPmbusCommand.VOUT_MARGIN_HIGH))
			{
				// VOUT_MARGIN_HIGH at 1.05 V lies under every range ceiling in setupDesignRules,
				// including the 2.75 V low range.
				return lin16(1.05f);
			}
			else if (cmd.Equals(QuanelinPmbusCommand.VOUT_MARGIN_LOW))
			{
                return lin16(0.95f);
			}
			else if (cmd.Equals(QuanelinPmbusCommand.VOUT_OV_FAULT_LIMIT))
			{
				return lin16(1.1f);
			}
			else if (cmd.Equals(QuanelinPmbusCommand.VOUT_OV_WARN_LIMIT))
			{
				return lin16(1.075f);
			}
			else if (cmd.Equals(QuanelinPmbusCommand.VOUT_UV_WARN_LIMIT))
			{
				return lin16(0.925f);
			}
			else if (cmd.Equals(QuanelinPmbusCommand.VOUT_UV_FAULT_LIMIT))
			{
				return lin16(0.9f);
			}
			else if (cmd.Equals(QuanelinPmbusCommand.POWER_GOOD_ON))
			{
				// POWER_GOOD_ON at 0.95 V sits above POWER_GOOD_OFF at 0.92 V. Both lie between
				// the UV warn limit (0.925 V is below 0.95 V) and the 1 V command.
				return lin16(0.95f);
			}
			else if (cmd.Equals(QuanelinPmbusCommand.POWER_GOOD_OFF))
			{
				return lin16(0.92f);
			}

		    return null;
		}


	    private PmBusDataValue lin16(float val)
	    {
            // The exponent is read from the preferences at each call, not at construction, so
            // changing the preference alters later defaults. Under the PMBus Linear16 rule, value
            // = mantissa × 2^exponent, so an exponent of -12 would represent 1 V as mantissa 4096.
            return PmBusDataValue.CreateLinearFloat16(val, PRINOMEX.PropertyStuff.AppPreferences.Instance.DefaultVOutModeExponent);
	    }

		/// <summary>
		/// Hands out the single instance created by the static field initializer.
		/// </summary>
		public static Obderen3880Rev20Commands Instance
		{
			get {return _instance;}
		}

		/// <summary>
		/// Runs the private constructor once, during type initialization. That construction reads
		/// CommonDesignRules.Instance inside setupDesignRules.
		/// </summary>
		static Obderen3880Rev20Commands _instance = new Obderen3880Rev20Commands();



		/// <summary>
		/// Each field name must exactly match a QuanelinPmbusCommand name. The field is looked up by
		/// fi.Name, both for the attribute lookup and through QuanelinPmbusCommand.GetCommand, and its
		/// type and value are never read. Only the attributes on the field matter.
		/// </summary>
		private static class customAttrs
		{
			/// <summary>
			/// Restricts the value edited in the property grid to the range 0 to 16000, the same
			/// limits given to TOFF_DELAY below.
			/// </summary>
			[PropertyValidator(typeof(PropertyValidatorMinMax), 0f, 16000f)]
			public static object TON_DELAY;

			[PropertyValidator(typeof(PropertyValidatorMinMax), 0f, 16000f)]
			public static object TOFF_DELAY;

			/// <summary>
			/// Both attributes end up in the same array: the 0 to 8000 validator and the help text
			/// shown for the property.
			/// </summary>
			[PropertyValidator(typeof(PropertyValidatorMinMax), 0f, 8000f)]
			[Description("Sets an upper limit on how long the unit can attempt to power down the output without reaching 12.5% of the output voltage programmed at the time the unit is turned off.  A value of 7fff means that there is no limit and that the unit waits indefinitely for the output voltage to decay.")]
			public static object TOFF_MAX_WARN_LIMIT;

			/// <summary>
			/// Both attributes come from the SmartPropertyGrid library: the look draws the value as
			/// radio buttons and the feel selects the radio-button editor.
			/// </summary>
			[PropertyLook(typeof(PropertyRadioButtonLook))]
			[PropertyFeel("radiobutton")]
			public static object IOUT_OC_FAULT_LIMIT;

			[PropertyLook(typeof(PropertyRadioButtonLook))]
			[PropertyFeel("radiobutton")]
			public static object FREQUENCY_SWITCH;

			[Description("The OPERATION command is used to turn the unit on and off in conjunction with the input from the RUN* pins. It is also used to cause the unit to set the output voltage to the upper or lower MARGIN VOLTAGEs. The unit stays in the commanded operating mode until a subsequent OPERATION command or change in the state of the RUN* pin instructs the device to change to another mode")]
			public static object OPERATION;

			/// <summary>
			/// Caps TON_MAX_FAULT_LIMIT at 8000. The 50 default from GetDefaultValue falls inside.
			/// </summary>
			[PropertyValidator(typeof(PropertyValidatorMinMax), 0f, 8000f)]
			public static object TON_MAX_FAULT_LIMIT;

			/// <summary>
			/// The TON_RISE default of 5.0 from GetDefaultValue lies inside this 0 to 1300 range.
			/// </summary>
			[PropertyValidator(typeof(PropertyValidatorMinMax), 0f, 1300f)]
			public static object TON_RISE;

			/// <summary>
			/// The lower bound here is 0.5 rather than 0, so a TOFF_FALL of 0 is rejected while
			/// TON_RISE accepts it. The 5.0 default passes.
			/// </summary>
			[PropertyValidator(typeof(PropertyValidatorMinMax), 0.5f, 1300f)]
			public static object TOFF_FALL;

			/// <summary>
			/// These three limit commands are grouped under one property-grid category heading,
			/// kept apart from the response category below.
			/// </summary>
			[Category("External Temperature Commands and Limits")]
			public static object OT_FAULT_LIMIT;

			[Category("External Temperature Commands and Limits")]
			public static object OT_WARN_LIMIT;

			[Category("External Temperature Commands and Limits")]
			public static object UT_FAULT_LIMIT;

			/// <summary>
			/// UT_FAULT_RESPONSE and OT_FAULT_RESPONSE share this separate category, so responses
			/// show apart from their limits.
			/// </summary>
			[Category("Fault Responses -- External Temperature")]
			public static object UT_FAULT_RESPONSE;
			[Category("Fault Responses -- External Temperature")]
			public static object OT_FAULT_RESPONSE;
		}
	}
}
