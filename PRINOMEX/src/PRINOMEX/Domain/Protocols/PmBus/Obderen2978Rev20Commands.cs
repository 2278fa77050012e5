/*
 * Builds a single description of one device family for the surrounding command framework: the
 * commands it supports, the design rules checked against a configuration, a filter that drops some
 * rule failures, per-command reset defaults, and extra attributes for some commands. The static
 * field _instance runs the private constructor once, at type initialization. The constructor fills
 * _designRules first, then _commands, and last copies the attributes declared on the nested
 * customAttrs fields into _customCommandAttributes. getCustomAttrs builds a name-keyed cache from
 * those fields on first use, and the constructor fills it. The properties hand out the live lists
 * and dictionary, so any change made through them changes this shared state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRINOMEX.PropertyStuff;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using OBDEREN.PRINOMEX.PropertyStuff;
using System.Reflection;
using System.Windows.Forms;
using VisualHint.SmartPropertyGrid;

namespace PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// Describes the commands for the OBDEREN2978 Rev 20 and all of its derivatives.
    /// </summary>
    /// 
    public class Obderen2978Rev20Commands : CommandsBase
    {
        /// <summary>
        /// Defines the design rules for this device.
        /// </summary>
        private void setupDesignRules()
        {
            // Clearing first means a second call does not append a second copy of every rule.
            _designRules.Clear();
            //shared rules
            _designRules.AddRange(CommonDesignRules.Instance.DesignRules);


            // Warning rule on TON_RISE with 0 as the value it compares against; the title
            // describes the flagged case as TON_RISE equal to zero. The reset default from
            // GetDefaultValue is 10.
            _designRules.Add(new WarnOnComparison(QuanelinPmbusCommand.TON_RISE, 0,
                    "TON_RISE == 0ms",
                    "A TON_RISE of zero is not recommended for the OBDEREN2978.  Generally TON_RISE should " +
                    "be set to a high enough value to insure the output voltage has reached steady state " +
                    "before connecting the IDAC."));



            // Error rule on the discharge threshold command; GreaterThan 0 is the condition the
            // value is compared with, and the title describes the failing case. The reset default
            // in GetDefaultValue is 2.0, which is above 0.
            _designRules.Add(SingleCommandComparison.CreateError(
              QuanelinPmbusCommand.MFR_VOUT_DISCHARGE_THRESHOLD_OBDEREN2978,
              FloatComparisonBase.GreaterThan,
              0,
              "MFR_K_VOUT_OFF <= 0",
              "MFR_K_VOUT_OFF should be greater than 0V.  " +
              "Otherwise the channel may never be re-enable after " +
              "being disabled."
                                         ));





            // Applies the wrapped bit rule only to channels 0, 2, 4 and 6: bit 9 of MFR_CONFIG
            // must be false there. At the reset default 0x80 only bit 7 is set, so bit 9 is clear
            // and a default configuration meets this rule.
            _designRules.Add(ChanSetRule.Create(new int[] { 0, 2, 4, 6 },
                      RegBitRule.CreateError(QuanelinPmbusCommand.MFR_CONFIG_OBDEREN2978, 9, false,
                            "Cannot set Mfr_config_adc_hires=1 for even channels",
                              "Cannot set Mfr_config_adc_hires=1 for even channels")));


            // Restricts bit 3 of MFR_CONFIG on the channel range 4 to 7 that the message names; at
            // the 0x80 default, bit 3 is clear.
            _designRules.Add(ChanRangeRule.Create(4, 7,
                    RegBitRule.CreateError(QuanelinPmbusCommand.MFR_CONFIG_OBDEREN2978, 3, false,
                          "Cannot set Mfr_config_voen_wpu_en=1 for channels 4-7",
                            "Cannot set Mfr_config_voen_wpu_en=1 for channels 4-7")));

            // Same restriction as the rule above for bit 2, so the two neighbouring bits are both
            // limited on the same channels; bit 2 is also clear in 0x80.
            _designRules.Add(ChanRangeRule.Create(4, 7,
                    RegBitRule.CreateError(QuanelinPmbusCommand.MFR_CONFIG_OBDEREN2978, 2, false,
                          "Cannot set Mfr_config_voen_wpd_en=1 for channels 4-7",
                            "Cannot set Mfr_config_voen_wpd_en=1 for channels 4-7")));


            // The inner warning compares VOUT_OV_FAULT_LIMIT with LessThanOrEqual 3.8, and the
            // outer factory makes it depend on the supervisor resolution; the message sends the
            // user to MFR_CONFIG to change that. The 1.1 reset default is well under 3.8.
            _designRules.Add(Obderen2878SupervisorResolutionDependentCheck.CreateHiResRule(
                SingleCommandComparison.CreateWarning(QuanelinPmbusCommand.VOUT_OV_FAULT_LIMIT,
                 FloatComparisonBase.LessThanOrEqual,
                  3.8f,
                  "VOUT_OV_FAULT > 3.8V with supervisor = hi-res",
                  "The part can only realize a VOUT_OV_FAULT limit of up to 3.8V with the supervisor " +
                  "in hi-res mode.  You can change the supervisor resolution using the MFR_CONFIG register."
                  )));
        }


        /// <summary>
        /// Gets the design rule filter.
        /// </summary>
        /// <value>The design rule failure filter.</value>
        public override DesignRuleFailureFilter DesignRuleFailureFilter
        {
            // Each read wraps FailureFilter in a new delegate; the filter keeps no state, so every
            // instance behaves the same.
            get { return new DesignRuleFailureFilter(FailureFilter); }
        }

        /// <summary>
        /// If the device is in Hi-resolution mode we ignore failures from rules tagged as paged.
        /// </summary>
        private bool FailureFilter(PagePropertyBag bag, DesignRuleCheckBase rule)
        {
            // A failure is kept (true) unless the rule is marked paged and the page's MFR_CONFIG
            // has adc_hires set. Because && short-circuits, the bag is read only for paged rules.
            // Example: paged rule with adc_hires true gives false (dropped); paged with false
            // gives true; a non-paged rule gives true either way. For paged rules the bag must
            // hold an MFR_CONFIG field with a current value.
            if (rule.PagedRule && bag.GetFieldValue(QuanelinPmbusCommand.MFR_CONFIG_OBDEREN2978.Name).CurrentValue.MfrConfigObderen2978Value.adc_hires)
            { //if hi-res enabled, ignore based on get field value
                return false;
            }

            return true;
        }
        /// <summary>
        /// Gets the design rules.
        /// </summary>
        /// <value>The design rules.</value>
        public override List<DesignRuleCheckBase> DesignRules
        {
            // Returns the live list that setupDesignRules filled, not a copy.
            get { return _designRules; }
        }

        /// <summary>
        /// Filled once by addCustomCommandAttributes during construction. Each value is the same
        /// array object held in the _customAttrLookup cache.
        /// </summary>
        Dictionary<QuanelinPmbusCommand, Attribute[]> _customCommandAttributes = new Dictionary<QuanelinPmbusCommand, Attribute[]>();

        /// <summary>
        /// The order of the Add calls in the constructor is the order callers see through Commands.
        /// </summary>
        List<QuanelinPmbusCommand> _commands = new List<QuanelinPmbusCommand>();
        /// <summary>
        /// Rebuilt from scratch each time setupDesignRules runs.
        /// </summary>
        List<DesignRuleCheckBase> _designRules = new List<DesignRuleCheckBase>();

        /// <summary>
        /// Private, so only the _instance initializer creates an object. Field initializers run
        /// before this body, so the collections exist when setupDesignRules and the Add calls use
        /// them.
        /// </summary>
        private Obderen2978Rev20Commands()
        {
            // The rules do not read _commands, so building them before the command list is safe to
            // reorder with it.
            setupDesignRules();

            #region Standard Command Definitions
            // Standard commands come first, in this order.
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
            _commands.Add(QuanelinPmbusCommand.VIN_ON);
            _commands.Add(QuanelinPmbusCommand.VIN_OFF);
            _commands.Add(QuanelinPmbusCommand.VOUT_OV_FAULT_LIMIT);
            _commands.Add(QuanelinPmbusCommand.VOUT_OV_FAULT_RESPONSE);
            _commands.Add(QuanelinPmbusCommand.VOUT_OV_WARN_LIMIT);
            _commands.Add(QuanelinPmbusCommand.VOUT_UV_WARN_LIMIT);
            _commands.Add(QuanelinPmbusCommand.VOUT_UV_FAULT_LIMIT);
            _commands.Add(QuanelinPmbusCommand.VOUT_UV_FAULT_RESPONSE);
            _commands.Add(QuanelinPmbusCommand.OT_FAULT_LIMIT);
            _commands.Add(QuanelinPmbusCommand.OT_FAULT_RESPONSE);
            _commands.Add(QuanelinPmbusCommand.OT_WARN_LIMIT);
            _commands.Add(QuanelinPmbusCommand.UT_WARN_LIMIT);
            _commands.Add(QuanelinPmbusCommand.UT_FAULT_LIMIT);
            _commands.Add(QuanelinPmbusCommand.UT_FAULT_RESPONSE);
            _commands.Add(QuanelinPmbusCommand.VIN_OV_FAULT_LIMIT);
            _commands.Add(QuanelinPmbusCommand.VIN_OV_FAULT_RESPONSE);
            _commands.Add(QuanelinPmbusCommand.VIN_OV_WARN_LIMIT);
            _commands.Add(QuanelinPmbusCommand.VIN_UV_WARN_LIMIT);
            _commands.Add(QuanelinPmbusCommand.VIN_UV_FAULT_LIMIT);
            _commands.Add(QuanelinPmbusCommand.VIN_UV_FAULT_RESPONSE);
            _commands.Add(QuanelinPmbusCommand.POWER_GOOD_ON);
            _commands.Add(QuanelinPmbusCommand.POWER_GOOD_OFF);
            _commands.Add(QuanelinPmbusCommand.TON_DELAY);
            _commands.Add(QuanelinPmbusCommand.TON_RISE);
            _commands.Add(QuanelinPmbusCommand.TON_MAX_FAULT_LIMIT);
            _commands.Add(QuanelinPmbusCommand.TON_MAX_FAULT_RESPONSE);
            _commands.Add(QuanelinPmbusCommand.TOFF_DELAY);
            _commands.Add(QuanelinPmbusCommand.STATUS_BYTE);
            _commands.Add(QuanelinPmbusCommand.STATUS_WORD);
            _commands.Add(QuanelinPmbusCommand.STATUS_VOUT);
            _commands.Add(QuanelinPmbusCommand.STATUS_INPUT);
            _commands.Add(QuanelinPmbusCommand.STATUS_TEMP);
            _commands.Add(QuanelinPmbusCommand.STATUS_CML);
            _commands.Add(QuanelinPmbusCommand.STATUS_MFR_SPECIFIC_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.READ_VIN);
            _commands.Add(QuanelinPmbusCommand.READ_VOUT);
            _commands.Add(QuanelinPmbusCommand.READ_TEMPERATURE_1);
            _commands.Add(QuanelinPmbusCommand.PMBUS_REVISION);
            #endregion

            #region Manufacturer Specific Commands
            // Manufacturer commands are appended after the standard ones. Not every listed command
            // has a reset default: GetDefaultValue returns null for many of them, such as the
            // status and read commands.
            _commands.Add(QuanelinPmbusCommand.MFR_CONFIG_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_COMMON);
            _commands.Add(QuanelinPmbusCommand.MFR_CONFIG_ALL_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_FAULTBz0_PROPAGATE_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_FAULTBz1_PROPAGATE_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_PWRGD_EN_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_FAULTB00_RESPONSE_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_FAULTB01_RESPONSE_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_FAULTB10_RESPONSE_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_FAULTB11_RESPONSE_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_VINEN_OV_FAULT_RESPONSE_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_VINEN_UV_FAULT_RESPONSE_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_RETRY_DELAY_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_RESTART_DELAY_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_VOUT_PEAK_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_VIN_PEAK_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_TEMPERATURE_PEAK_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_DAC_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_POWERGOOD_ASSERTION_DELAY_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_WATCHDOG_T_FIRST_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_WATCHDOG_T_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_PAGE_FF_MASK_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_PADS_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_I2C_BASE_ADDRESS_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_SPECIAL_ID_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_SPECIAL_LOT_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_VOUT_DISCHARGE_THRESHOLD_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_FAULT_LOG_STORE_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_FAULT_LOG_RESTORE_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_FAULT_LOG_CLEAR_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_FAULT_LOG_STATUS_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_FAULT_LOG_READ_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_VOUT_MIN_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_VIN_MIN_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_TEMPERATURE_MIN_OBDEREN2978);

            // Spare, live and percent commands end the list.
            _commands.Add(QuanelinPmbusCommand.MFR_SPARE0_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_SPARE1_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_SPARE2_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_SPARE3_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_DAC_LIVE_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_CONFIG_ALL_LIVE_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.FAULT_WARN_LIST);
            _commands.Add(QuanelinPmbusCommand.READ_VOUT_PERCENT);
            _commands.Add(QuanelinPmbusCommand.MFR_VOUT_PEAK_OBDEREN2978_PERCENT);
            _commands.Add(QuanelinPmbusCommand.MFR_VOUT_MIN_OBDEREN2978_PERCENT);
            #endregion


            // This must run last. It depends on QuanelinPmbusCommand.GetCommand resolving every field
            // name in customAttrs, and it throws on a duplicate key if called twice on the same
            // object.
            addCustomCommandAttributes();

        }

        /// <summary>
        /// Gets the customization attributes for a given command.  Return's null if no custom command
        /// attributes exist for the specific command.
        /// </summary>
        /// <param name="cmd"></param>
        /// <returns></returns>
        public Attribute[] getCustomAttrs(QuanelinPmbusCommand cmd)
        {
            // The cache is built on the first call, which happens inside the constructor through
            // addCustomCommandAttributes. GetFields returns the public fields, and all ten fields
            // of customAttrs are public static, so each becomes a key. Field names in one class
            // are unique, so Add does not hit a duplicate here.
            if (_customAttrLookup == null)
            {
                _customAttrLookup = new Dictionary<string, Attribute[]>();
                FieldInfo[] list = typeof(customAttrs).GetFields();
                foreach (FieldInfo f in list)
                {
                    // Stores every attribute on the field: for example TON_RISE maps to one
                    // PropertyValidator attribute and OT_FAULT_LIMIT to one Category attribute.
                    _customAttrLookup.Add(f.Name, Attribute.GetCustomAttributes(f));
                }
            }

            // Matching is by the command's Name string. For example TON_DELAY finds its validator
            // array, while VOUT_COMMAND has no field and gets null.
            if (_customAttrLookup.ContainsKey(cmd.Name))
                return _customAttrLookup[cmd.Name];
            return null;
        }

        /// <summary>
        /// Null marks the cache as not yet built; getCustomAttrs fills it on first use.
        /// </summary>
        Dictionary<string, Attribute[]> _customAttrLookup = null;

        private void addCustomCommandAttributes()
        {
            // Walks the same fields that key the lookup cache. When GetCommand returns a command
            // whose Name matches the field name, every field adds exactly one dictionary entry.
            FieldInfo[] list = typeof(customAttrs).GetFields();
            foreach (FieldInfo f in list)
            {
                copyCustomAttrs(QuanelinPmbusCommand.GetCommand(f.Name));
            }
        }

        private void copyCustomAttrs(QuanelinPmbusCommand cmd)
        {

            // The null check skips commands with no cached entry. The stored array is the cached
            // array itself, not a copy.
            Attribute[] commandAttrs = getCustomAttrs(cmd);
            if (commandAttrs != null)
            {
                _customCommandAttributes.Add(cmd, commandAttrs);
            }
        }

        /// <summary>
        /// Custom Attributes for specific PMBUS commands
        /// </summary>
        public override Dictionary<QuanelinPmbusCommand, Attribute[]> CustomCommandAttributes
        {
            get
            {
                // Returns the live dictionary filled during construction.
                return _customCommandAttributes;
            }
        }

        /// <summary>
        /// Gets the commands available on these devices.
        /// </summary>
        /// <value>The commands.</value>
        public override List<QuanelinPmbusCommand> Commands
        {
            // Returns the live list, in the order the constructor added the commands.
            get { return _commands; }
        }

        /// <summary>
        /// Gets the default value for the cltpmbus command. meaning the reset value according to the datasheet.
        /// </summary>
        /// <param name="bag">The bag.</param>
        /// <param name="cmd">The command.</param>
        /// <returns></returns>
        public override PmBusDataValue GetDefaultValue(PagePropertyBag bag, QuanelinPmbusCommand cmd)
        {
            // Read on every call, so a change to the preference affects later calls. Only the
            // CreateLinearFloat16 values use this exponent; the 5_11 values and the bytes ignore
            // it.
            int mode = AppPreferences.Instance.DefaultVOutModeExponent;

            // The first matching Equals test returns; a command that matches none falls through to
            // the null at the end.
            if (cmd.Equals(QuanelinPmbusCommand.VOUT_MAX))//0x24 Vout Max
            {
                return PmBusDataValue.CreateLinearFloat16(4, mode);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.VOUT_OV_FAULT_LIMIT))//0x40  VOUT OV Fault Limit
            {
                // The output-voltage defaults form a descending ladder: OV fault 1.1 > OV warn
                // 1.075 > margin high 1.05 > command 1.0 > power good on 0.96 > margin low 0.95 >
                // power good off 0.94 > UV warn 0.925 > UV fault 0.9, with VOUT_MAX at 4 above
                // them all.
                return PmBusDataValue.CreateLinearFloat16(1.1F, mode);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.VOUT_OV_WARN_LIMIT))//0x42 VOUT OV Warn Limit
            {
                return PmBusDataValue.CreateLinearFloat16(1.075F, mode);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.VOUT_MARGIN_HIGH))//0x25 VOUT MARGIN HIGH
            {
                return PmBusDataValue.CreateLinearFloat16(1.050F, mode);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.VOUT_COMMAND))//0x21 VOUT COMMAND
            {
                return PmBusDataValue.CreateLinearFloat16(1.000F, mode);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.VOUT_MARGIN_LOW))//0x26 VOUT MARGIN LOW
            {
                return PmBusDataValue.CreateLinearFloat16(.950F, mode);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.VOUT_UV_WARN_LIMIT))//0x43 VOUT UV Warn Limit
            {
                return PmBusDataValue.CreateLinearFloat16(.925F, mode);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.VOUT_UV_FAULT_LIMIT))//0x44 VOUT UV Fault Limit
            {
                return PmBusDataValue.CreateLinearFloat16(.900F, mode);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.POWER_GOOD_ON))//0x5E Power Good On
            {
                return PmBusDataValue.CreateLinearFloat16(.960F, mode);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.POWER_GOOD_OFF))//0x5F Power Good Off
            {
                return PmBusDataValue.CreateLinearFloat16(.940F, mode);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.VOUT_UV_FAULT_RESPONSE))//0x45 VOUT UV Fault Response
            {
                // Response commands take a raw byte that is passed through as given.
                return PmBusDataValue.CreateByte(0x7F);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.VOUT_OV_FAULT_RESPONSE))//0x41 VOUT OV Fault Response
            {
                return PmBusDataValue.CreateByte(0x80);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.TON_DELAY))//0x60 TON_DELAY
            {
                // The timing defaults (TON_DELAY 1, TON_RISE 10, TON_MAX_FAULT_LIMIT 15,
                // TOFF_DELAY 1) all lie within the 0 to 655.35 range the customAttrs validators
                // set for these four commands. The fault limit sits above the rise time.
                return PmBusDataValue.CreateLinearFloat5_11(1);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.TON_RISE))//0x61 TON_RISE
            {
                return PmBusDataValue.CreateLinearFloat5_11(10);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.TON_MAX_FAULT_LIMIT))//0x62 TON Max Fault Limit
            {
                return PmBusDataValue.CreateLinearFloat5_11(15);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.TOFF_DELAY))//0x64 TOFF_DELAY
            {
                return PmBusDataValue.CreateLinearFloat5_11(1);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.TON_MAX_FAULT_RESPONSE))//0x63 TON Max Fault Response
            {
                return PmBusDataValue.CreateByte(0xB8);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.MFR_DAC_OBDEREN2978))//0xD8 MFR_DAC
            {
                return PmBusDataValue.CreateByte(0x00);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.VIN_OV_FAULT_LIMIT))//0x55  VIN OV Fault Limit
            {
                // The input-voltage defaults run OV fault 15 > OV warn 14 > VIN_ON 10 > VIN_OFF 9
                // > UV warn 0, and UV fault is also 0.
                return PmBusDataValue.CreateLinearFloat5_11(15);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.VIN_OV_WARN_LIMIT))//0x57 VIN OV Warn Limit
            {
                return PmBusDataValue.CreateLinearFloat5_11(14);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.VIN_ON))//0x35 VIN ON
            {
                return PmBusDataValue.CreateLinearFloat5_11(10);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.VIN_OFF))//0x36 VIN OFF
            {
                return PmBusDataValue.CreateLinearFloat5_11(9);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.VIN_UV_WARN_LIMIT))//0x58 VIN UV Warn Limit
            {
                return PmBusDataValue.CreateLinearFloat5_11(0);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.VIN_UV_FAULT_LIMIT))//0x59 VIN UV Fault Limit
            {
                return PmBusDataValue.CreateLinearFloat5_11(0);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.MFR_POWERGOOD_ASSERTION_DELAY_OBDEREN2978))//0xDC MFR_PGOOD_POSTBLANK
            {
                // The delay defaults double at each step: power-good assertion 100, retry 200,
                // restart 400.
                return PmBusDataValue.CreateLinearFloat5_11(100);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.MFR_RETRY_DELAY_OBDEREN2978))//0xF9 MFR_RETRY_DELAY
            {
                return PmBusDataValue.CreateLinearFloat5_11(200);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.MFR_RESTART_DELAY_OBDEREN2978))//0xDD MFR_RESTART_DELAY
            {
                return PmBusDataValue.CreateLinearFloat5_11(400);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.MFR_CONFIG_ALL_OBDEREN2978))//0xD1 MFR_CONFIG_ALL
            {
                return PmBusDataValue.CreateByte(0x7B);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.OT_FAULT_LIMIT))//0x4F OT Fault Limit
            {
                // The temperature defaults run OT fault 85 > OT warn 75 > UT warn 0 > UT fault -5;
                // the negative value goes straight to CreateLinearFloat5_11.
                return PmBusDataValue.CreateLinearFloat5_11(85);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.OT_WARN_LIMIT))//0x51 OT Warn Limit
            {
                return PmBusDataValue.CreateLinearFloat5_11(75);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.UT_WARN_LIMIT))//0x52 UT Warn Limit
            {
                return PmBusDataValue.CreateLinearFloat5_11(0);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.UT_FAULT_LIMIT))//0x53 UT Fault Limit
            {
                return PmBusDataValue.CreateLinearFloat5_11(-5);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.MFR_WATCHDOG_T_FIRST_OBDEREN2978))//0xCA MFR_WATCHDOG_T_FIRST
            {
                // Both watchdog times default to 0.
                return PmBusDataValue.CreateLinearFloat5_11(0);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.MFR_WATCHDOG_T_OBDEREN2978))//0xD0 MFR_WATCHDOG_T
            {
                return PmBusDataValue.CreateLinearFloat5_11(0);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.MFR_PAGE_FF_MASK_OBDEREN2978))//0xD7 MFR_PAGE_FF_MASK
            {
                return PmBusDataValue.CreateByte(0xFF);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.MFR_PWRGD_EN_OBDEREN2978))//0xE1 MFR_PWRGD_EN
            {
                return PmBusDataValue.CreateByte(0x00);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.VIN_OV_FAULT_RESPONSE))//0x56 VIN OV Fault Response
            {
                return PmBusDataValue.CreateByte(0x80);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.VIN_UV_FAULT_RESPONSE))//0x5A VIN UV Fault Response
            {
                return PmBusDataValue.CreateByte(0x00);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.OT_FAULT_RESPONSE))//0x50 OT Fault Response
            {
                return PmBusDataValue.CreateByte(0xB8);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.UT_FAULT_RESPONSE))//0x54 UT Fault Response
            {
                return PmBusDataValue.CreateByte(0xB8);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.MFR_FAULTB00_RESPONSE_OBDEREN2978))//0xE4 MFR_FAULTB00_RESPONSE
            {
                return PmBusDataValue.CreateByte(0x00);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.MFR_FAULTB01_RESPONSE_OBDEREN2978))//0xE5 MFR_FAULTB01_RESPONSE
            {
                return PmBusDataValue.CreateByte(0x00);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.MFR_FAULTB10_RESPONSE_OBDEREN2978))//0xE6 MFR_FAULTB10_RESPONSE
            {
                return PmBusDataValue.CreateByte(0x00);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.MFR_FAULTB11_RESPONSE_OBDEREN2978))//0xE7 MFR_FAULTB11_RESPONSE
            {
                return PmBusDataValue.CreateByte(0x00);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.MFR_VINEN_OV_FAULT_RESPONSE_OBDEREN2978))//0xE8 MFR_VINEN_OV_RESPONSE
            {
                return PmBusDataValue.CreateByte(0x00);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.MFR_VINEN_UV_FAULT_RESPONSE_OBDEREN2978))//0xE9 MFR_VINEN_UV_RESPONSE
            {
                return PmBusDataValue.CreateByte(0x00);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.ON_OFF_CONFIG))//0x02 ON OFF CONFIG
            {
                return PmBusDataValue.CreateByte(0x1E);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.WRITE_PROTECT))//0x10 Write Protect
            {
                return PmBusDataValue.CreateByte(0x00);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.MFR_CONFIG_OBDEREN2978))//0xD2 MFR_CONFIG
            {
                // 0x80 sets only bit 7, which leaves clear the bits 9, 3 and 2 that the channel
                // rules in setupDesignRules test.
                return PmBusDataValue.CreateByte(0x80);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.OPERATION))//0x01 Operation
            {
                return PmBusDataValue.CreateByte(0x00);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.MFR_VOUT_DISCHARGE_THRESHOLD_OBDEREN2978))//0xD4 MFR_VOUT_DISCHARGE_THRESHOLD
            {
                // 2.0 satisfies the GreaterThan 0 error rule on this command.
                return PmBusDataValue.CreateLinearFloat5_11(2.0f);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.MFR_FAULTBz0_PROPAGATE_OBDEREN2978))//0xEA MFR_FAULTB0_PROPOGATE
            {
                return PmBusDataValue.CreateByte(0x00);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.MFR_FAULTBz1_PROPAGATE_OBDEREN2978))//0xEB MFR_FAULTB1_PROPOGATE
            {
                return PmBusDataValue.CreateByte(0x00);
            }

            // Null means no reset default is defined here. This covers every listed command not
            // tested above, for example PAGE, CAPABILITY, VOUT_MODE, the STATUS commands and the
            // READ commands.
            return null;
        }

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The instance.</value>
        public static Obderen2978Rev20Commands Instance
        {
            // Returns the object built once by the static initializer.
            get { return _instance; }
        }

        /// <summary>
        /// If the constructor throws, for example on a duplicate dictionary key, the exception
        /// surfaces as a TypeInitializationException on the first use of the type.
        /// </summary>
        static Obderen2978Rev20Commands _instance = new Obderen2978Rev20Commands();



        /** This static class exists solely to stand for additional customizations to the PmBusCommand List
         *  attributes.
         */
        static class customAttrs
        {
            /// <summary>
            /// The fields exist only to carry attributes: their values are never read, only their
            /// names and attributes. The cast comes before the division, so the maximum is the
            /// float 655.35; plain integer division 65535/100 would give 655.
            /// </summary>
            [PropertyValidator(typeof(PropertyValidatorMinMax), new object[] { 0f, (float)65535 / 100 })]
            public static Object TON_MAX_FAULT_LIMIT;

            [PropertyValidator(typeof(PropertyValidatorMinMax), new object[] { 0f, (float)65535 / 100 })]
            public static Object TON_RISE;

            [PropertyValidator(typeof(PropertyValidatorMinMax), new object[] { 0f, (float)65535 / 100 })]
            public static Object TON_DELAY;

            [PropertyValidator(typeof(PropertyValidatorMinMax), new object[] { 0f, (float)65535 / 100 })]
            public static Object TOFF_DELAY;

            /// <summary>
            /// These Category attributes put the four temperature limit commands under one heading
            /// in the property grid.
            /// </summary>
            [System.ComponentModel.Category("IC Temperature Commands and Limits")]
            public static Object OT_FAULT_LIMIT;

            [System.ComponentModel.Category("IC Temperature Commands and Limits")]
            public static Object OT_WARN_LIMIT;

            [System.ComponentModel.Category("IC Temperature Commands and Limits")]
            public static Object UT_WARN_LIMIT;

            [System.ComponentModel.Category("IC Temperature Commands and Limits")]
            public static Object UT_FAULT_LIMIT;

            /// <summary>
            /// The two temperature fault responses get a heading of their own, separate from the
            /// limits above.
            /// </summary>
            [System.ComponentModel.Category("Fault Responses -- IC Temperature")]
            public static Object UT_FAULT_RESPONSE;

            [System.ComponentModel.Category("Fault Responses -- IC Temperature")]
            public static Object OT_FAULT_RESPONSE;


        }
    }
}
