/*
 * Describes one device's PMBus command set for a property grid: a single shared object lists the
 * supported commands, attaches display and validation attributes to some of them, and supplies
 * device-specific default values. The constructor fills the command list first. It then reads the
 * public fields of the nested customAttrs class by reflection, resolves each field name to a
 * command, and stores that field's attributes under the command. Callers read the results through
 * Commands, CustomCommandAttributes and GetDefaultValue. GetDefaultValue returns null for any
 * command it does not match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using System.ComponentModel;
using OBDEREN.PRINOMEX.PropertyStuff;
using System.Reflection;
using VisualHint.SmartPropertyGrid;
using PRINOMEX.PropertyStuff;

namespace PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// Only one object of this class is created here, through the static _instance initializer,
    /// because the constructor is private.
    /// </summary>
    public class Obderen2974Commands : CommandsBase
    {
        /// <summary>
        /// The fields here hold no values; only each field's name and attributes are read. A name
        /// must equal a command's Name, since getCustomAttrs matches on cmd.Name and
        /// addCustomCommandAttributes resolves commands from the same string. A field must also
        /// stay public, because Type.GetFields() with no arguments returns only public fields.
        /// </summary>
        static class customAttrs
        {
            /// <summary>
            /// PropertyValidatorMinMax enforces these bounds; the upper bound 655.35 equals 65535
            /// steps of the 10 us rounding that the description gives.
            /// </summary>
            [PropertyValidator(typeof(PropertyValidatorMinMax), 0f, 655.35f)]
            [Description("The amount of time in ms that elapses after the power supply has been enabled until the OBDEREN2974’s voltage buffered current DAC soft connects and servo’s the output voltage to the desired level.  The value is rounded to the nearest 10us.  Valid values range from 0 to 655.35ms")]
            public static Object TON_RISE;

            /// <summary>
            /// The four limit fields share one identical Category string, which is what groups them
            /// under one heading; the two response fields below share a second string.
            /// </summary>
            [Category("External Temperature Commands and Limits")]
            public static Object OT_FAULT_LIMIT;
            [Category("External Temperature Commands and Limits")]
            public static Object OT_WARN_LIMIT;
            [Category("External Temperature Commands and Limits")]
            public static Object UT_WARN_LIMIT;
            [Category("External Temperature Commands and Limits")]
            public static Object UT_FAULT_LIMIT;

            [Category("Fault Responses -- External Temperature")]
            public static Object UT_FAULT_RESPONSE;
            [Category("Fault Responses -- External Temperature")]
            public static Object OT_FAULT_RESPONSE;
        }
        
        /// <summary>
        /// The static initializer runs the private constructor once, so the command list and the
        /// attribute table are filled before Instance is first read.
        /// </summary>
        private static Obderen2974Commands _instance = new Obderen2974Commands();

        /// <summary>
        /// Cache from field name to that field's attributes. It stays null until the first
        /// getCustomAttrs call builds it, and that first call happens inside the constructor
        /// through addCustomCommandAttributes.
        /// </summary>
        Dictionary<String, Attribute[]> _customAttrLookup = null;

        /// <summary>
        /// Returns the attributes declared on the customAttrs field whose name equals cmd.Name, or
        /// null when no field has that name. For example, PAGE gets null, while TON_RISE gets its
        /// validator and description.
        /// </summary>
        public Attribute[] getCustomAttrs(QuanelinPmbusCommand cmd)
        {
            // The null check makes the reflection scan run only on the first call; later calls do
            // only the dictionary lookup.
            if (_customAttrLookup == null)
            {
                _customAttrLookup = new Dictionary<string, Attribute[]>();

                FieldInfo[] fieldInfos = typeof(customAttrs).GetFields();

                foreach (FieldInfo fieldInfo in fieldInfos)
                {
                    // Field names are unique within a class, so Add never meets a duplicate key
                    // here. GetCustomAttributes returns every attribute on the field, so an
                    // attribute added to a customAttrs field reaches its command with no other
                    // change.
                    _customAttrLookup.Add(fieldInfo.Name, Attribute.GetCustomAttributes(fieldInfo));
                }
            }

            // A name with no matching field falls through to null; copyCustomAttrs relies on that
            // to skip the command.
            if (_customAttrLookup.ContainsKey(cmd.Name))
            {
                return _customAttrLookup[cmd.Name];
            }

            return null;
        }

        /// <summary>
        /// Supported commands in insertion order, filled once by the constructor. Commands hands
        /// out this same list object, so a caller that modifies it changes what every other caller
        /// sees.
        /// </summary>
        private readonly List<QuanelinPmbusCommand> _commands = new List<QuanelinPmbusCommand>();
        
        /// <summary>
        /// Holds only commands that have a customAttrs field; a command missing here has no extra
        /// attributes.
        /// </summary>
        private Dictionary<QuanelinPmbusCommand, Attribute[]> _customCommandAttributes = new Dictionary<QuanelinPmbusCommand, Attribute[]>();

        /// <summary>
        /// The order of steps matters. Field initializers have already run, so _customAttrLookup
        /// starts as null and _customCommandAttributes exists. The list is filled first and the
        /// attribute copy runs last.
        /// </summary>
        private Obderen2974Commands()
        {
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
            
            _commands.Add(QuanelinPmbusCommand.IOUT_CAL_GAIN);
            _commands.Add(QuanelinPmbusCommand.VOUT_OV_FAULT_LIMIT);
            _commands.Add(QuanelinPmbusCommand.VOUT_OV_FAULT_RESPONSE);
            _commands.Add(QuanelinPmbusCommand.VOUT_OV_WARN_LIMIT);
            _commands.Add(QuanelinPmbusCommand.VOUT_UV_WARN_LIMIT);
            _commands.Add(QuanelinPmbusCommand.VOUT_UV_FAULT_LIMIT);
            _commands.Add(QuanelinPmbusCommand.VOUT_UV_FAULT_RESPONSE);
            _commands.Add(QuanelinPmbusCommand.IOUT_OC_FAULT_LIMIT);
            _commands.Add(QuanelinPmbusCommand.IOUT_OC_FAULT_RESPONSE);
            _commands.Add(QuanelinPmbusCommand.IOUT_OC_WARN_LIMIT);
            _commands.Add(QuanelinPmbusCommand.IOUT_UC_FAULT_LIMIT);
            _commands.Add(QuanelinPmbusCommand.IOUT_UC_FAULT_RESPONSE);
            

            // These six temperature commands are the ones given a Category in customAttrs.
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
            // TON_RISE is the one command here that receives a validator and a description from
            // customAttrs.
            _commands.Add(QuanelinPmbusCommand.TON_RISE);
            _commands.Add(QuanelinPmbusCommand.TON_MAX_FAULT_LIMIT);
            _commands.Add(QuanelinPmbusCommand.TON_MAX_FAULT_RESPONSE);
            _commands.Add(QuanelinPmbusCommand.TOFF_DELAY);
            
            _commands.Add(QuanelinPmbusCommand.STATUS_BYTE);
            _commands.Add(QuanelinPmbusCommand.STATUS_WORD);
            _commands.Add(QuanelinPmbusCommand.STATUS_VOUT);
            _commands.Add(QuanelinPmbusCommand.STATUS_IOUT);
            _commands.Add(QuanelinPmbusCommand.STATUS_INPUT);
            _commands.Add(QuanelinPmbusCommand.STATUS_TEMP);
            _commands.Add(QuanelinPmbusCommand.STATUS_CML);
            _commands.Add(QuanelinPmbusCommand.STATUS_MFR_SPECIFIC_OBDEREN2974);
           
            _commands.Add(QuanelinPmbusCommand.READ_VIN);
            _commands.Add(QuanelinPmbusCommand.READ_VOUT);
            _commands.Add(QuanelinPmbusCommand.READ_IOUT);
            _commands.Add(QuanelinPmbusCommand.READ_TEMPERATURE_1);
            _commands.Add(QuanelinPmbusCommand.READ_TEMPERATURE_2);
            _commands.Add(QuanelinPmbusCommand.READ_POUT);
            
            _commands.Add(QuanelinPmbusCommand.PMBUS_REVISION);
            _commands.Add(QuanelinPmbusCommand.USER_DATA_00);
            _commands.Add(QuanelinPmbusCommand.USER_DATA_01);
            _commands.Add(QuanelinPmbusCommand.USER_DATA_02);
            _commands.Add(QuanelinPmbusCommand.USER_DATA_03);
            _commands.Add(QuanelinPmbusCommand.USER_DATA_04);
            _commands.Add(QuanelinPmbusCommand.USER_DATA_05);
            
            _commands.Add(QuanelinPmbusCommand.MFR_READ_IOUT_OBDEREN2974);
            _commands.Add(QuanelinPmbusCommand.MFR_CONFIG_OBDEREN2974);
            _commands.Add(QuanelinPmbusCommand.MFR_CONFIG_ALL_OBDEREN2974);
            _commands.Add(QuanelinPmbusCommand.MFR_FAULTB0_PROPAGATE_OBDEREN2974);
            _commands.Add(QuanelinPmbusCommand.MFR_FAULTB1_PROPAGATE_OBDEREN2974);
            _commands.Add(QuanelinPmbusCommand.MFR_PWRGD_EN_OBDEREN2974);
            _commands.Add(QuanelinPmbusCommand.MFR_FAULTB0_RESPONSE_OBDEREN2974);
            _commands.Add(QuanelinPmbusCommand.MFR_FAULTB1_RESPONSE_OBDEREN2974);
            _commands.Add(QuanelinPmbusCommand.MFR_IOUT_PEAK_OBDEREN2974);
            _commands.Add(QuanelinPmbusCommand.MFR_IOUT_MIN_OBDEREN2974);
            _commands.Add(QuanelinPmbusCommand.MFR_VINEN_OVC_FAULT_RESPONSE_OBDEREN2974);
            _commands.Add(QuanelinPmbusCommand.MFR_VINEN_UVC_FAULT_RESPONSE_OBDEREN2974);
            _commands.Add(QuanelinPmbusCommand.MFR_RETRY_DELAY_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_RESTART_DELAY_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_VOUT_PEAK_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_VIN_PEAK_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_TEMPERATURE_PEAK_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_DAC_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_POWERGOOD_ASSERTION_DELAY_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_WATCHDOG_T_FIRST_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_WATCHDOG_T_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_PAGE_FF_MASK_OBDEREN2974);
            _commands.Add(QuanelinPmbusCommand.MFR_PADS_OBDEREN2974);
            _commands.Add(QuanelinPmbusCommand.MFR_I2C_BASE_ADDRESS_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_SPECIAL_ID_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_SPECIAL_LOT_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_VOUT_DISCHARGE_THRESHOLD_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_FAULT_LOG_STORE_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_FAULT_LOG_RESTORE_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_FAULT_LOG_CLEAR_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_FAULT_LOG_STATUS_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_FAULT_LOG_READ_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_COMMON);
            _commands.Add(QuanelinPmbusCommand.MFR_IOUT_CAL_GAIN_TC_OBDEREN2974);
            _commands.Add(QuanelinPmbusCommand.MFR_RETRY_COUNT_OBDEREN2974);
            _commands.Add(QuanelinPmbusCommand.MFR_RETRY_COUNT_OBDEREN2974);
            _commands.Add(QuanelinPmbusCommand.MFR_TEMP_1_GAIN_ADJUST_OBDEREN2974);
            _commands.Add(QuanelinPmbusCommand.MFR_EXTERNAL_TEMP_ADC_OFF_OBDEREN2974);
            _commands.Add(QuanelinPmbusCommand.MFR_IOUT_SENSE_VOLTAGE_OBDEREN2974);
            _commands.Add(QuanelinPmbusCommand.MFR_VOUT_MIN_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_VIN_MIN_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_TEMPERATURE_MIN_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_DAC_LIVE_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_CONFIG_ALL_LIVE_OBDEREN2974);
            _commands.Add(QuanelinPmbusCommand.FAULT_WARN_LIST);
            _commands.Add(QuanelinPmbusCommand.READ_VOUT_PERCENT);
            _commands.Add(QuanelinPmbusCommand.MFR_VOUT_PEAK_OBDEREN2978_PERCENT);
            _commands.Add(QuanelinPmbusCommand.MFR_VOUT_MIN_OBDEREN2978_PERCENT);

            _commands = _commands;

            addCustomCommandAttributes();
        }

        /// <summary>
        /// Walks the same public fields that getCustomAttrs reads and resolves each field name to a
        /// command. With the current seven fields, seven entries are added when every name resolves
        /// to a distinct command.
        /// </summary>
        private void addCustomCommandAttributes()
        {
            FieldInfo[] fieldInfos = typeof(customAttrs).GetFields();

            foreach (FieldInfo fieldInfo in fieldInfos)
            {
                // The command found by name goes through getCustomAttrs, which matches on
                // cmd.Name, so attributes are found only when that Name equals the field name.
                copyCustomAttrs(QuanelinPmbusCommand.GetCommand(fieldInfo.Name));
            }
        }

        /// <summary>
        /// Adds an entry only when attributes were found. Dictionary.Add throws if cmd is already a
        /// key, so two field names that resolve to equal commands would stop the constructor.
        /// </summary>
        private void copyCustomAttrs(QuanelinPmbusCommand cmd)
        {
            Attribute[] atts = getCustomAttrs(cmd);
            
            if (atts != null)
            {
                _customCommandAttributes.Add(cmd, atts);
            }
        }

        /// <summary>
        /// Returns the dictionary the constructor filled, so changes made through it are seen by
        /// every caller.
        /// </summary>
        public override Dictionary<QuanelinPmbusCommand, Attribute[]> CustomCommandAttributes
        {
            get { return _customCommandAttributes; }
        }

        public static Obderen2974Commands Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Returns the same list object on every read.
        /// </summary>
        public override List<QuanelinPmbusCommand> Commands
        {
            get { return _commands; }
        }

        /// <summary>
        /// Branches are tested from the top and the first branch whose command equals cmd returns,
        /// so when a command is tested in more than one branch, the earliest branch decides its
        /// value. Commands in no branch, such as PAGE, STATUS_BYTE and READ_VOUT, get null.
        /// </summary>
        public override PmBusDataValue GetDefaultValue(PagePropertyBag bag, QuanelinPmbusCommand cmd)
        {

            // Read on every call. Only the VOUT and POWER_GOOD branches, which use
            // CreateLinearFloat16, pass this exponent; every other numeric default passes only a
            // value.
            int defaultVoutModeExp = AppPreferences.Instance.DefaultVOutModeExponent;

            // The FAULTB propagate, FAULTB response and VINEN response pairs each share one branch
            // through ||, and all six commands default to a zero byte.
            if (cmd.Equals(QuanelinPmbusCommand.MFR_FAULTB0_PROPAGATE_OBDEREN2974) || cmd.Equals(QuanelinPmbusCommand.MFR_FAULTB1_PROPAGATE_OBDEREN2974))
            {
                return PmBusDataValue.CreateByte(0x00);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.MFR_FAULTB0_RESPONSE_OBDEREN2974) || cmd.Equals(QuanelinPmbusCommand.MFR_FAULTB1_RESPONSE_OBDEREN2974))
            {
                return PmBusDataValue.CreateByte(0x00);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.MFR_VINEN_OVC_FAULT_RESPONSE_OBDEREN2974) || cmd.Equals(QuanelinPmbusCommand.MFR_VINEN_UVC_FAULT_RESPONSE_OBDEREN2974))
            {
                return PmBusDataValue.CreateByte(0x00);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.MFR_EXTERNAL_TEMP_ADC_OFF_OBDEREN2974))
            {
                return PmBusDataValue.CreateLinearFloat5_11(0);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.MFR_TEMP_1_GAIN_ADJUST_OBDEREN2974))
            {
                return PmBusDataValue.CreateWord(0x4000);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.MFR_RETRY_COUNT_OBDEREN2974))
            {
                return PmBusDataValue.CreateByte(0b0000111); // 7
            }
            else if (cmd.Equals(QuanelinPmbusCommand.VOUT_MAX))
            {
                // VOUT_MAX at 4 sits above every other voltage default here; the next highest is
                // the OV fault limit of 1.100.
                return PmBusDataValue.CreateLinearFloat16(4f, defaultVoutModeExp);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.VOUT_OV_FAULT_LIMIT))
            {
                // Relative to the VOUT_COMMAND default of 1, the defaults step outward evenly. The
                // margins sit at 1.050 and 0.950 (±5%), the warnings at 1.075 and 0.925 (±7.5%),
                // and the faults at 1.100 and 0.900 (±10%).
                return PmBusDataValue.CreateLinearFloat16(1.100f, defaultVoutModeExp);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.VOUT_OV_WARN_LIMIT))
            {
                return PmBusDataValue.CreateLinearFloat16(1.075f, defaultVoutModeExp);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.VOUT_MARGIN_HIGH))
            {
                return PmBusDataValue.CreateLinearFloat16(1.050f, defaultVoutModeExp);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.VOUT_COMMAND))
            {
                return PmBusDataValue.CreateLinearFloat16(1f, defaultVoutModeExp);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.VOUT_MARGIN_LOW))
            {
                return PmBusDataValue.CreateLinearFloat16(0.950f, defaultVoutModeExp);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.VOUT_UV_WARN_LIMIT))
            {
                return PmBusDataValue.CreateLinearFloat16(0.925f, defaultVoutModeExp);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.VOUT_UV_FAULT_LIMIT))
            {
                return PmBusDataValue.CreateLinearFloat16(0.900f, defaultVoutModeExp);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.POWER_GOOD_ON))
            {
                // POWER_GOOD_ON at 0.960 lies above POWER_GOOD_OFF at 0.940, a gap of 0.020. Both
                // lie between the UV warning of 0.925 and the command value of 1.
                return PmBusDataValue.CreateLinearFloat16(0.960f, defaultVoutModeExp);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.POWER_GOOD_OFF))
            {
                return PmBusDataValue.CreateLinearFloat16(0.940f, defaultVoutModeExp);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.VOUT_UV_FAULT_RESPONSE))
            {
                // The response defaults are raw byte patterns passed to CreateByte. The OT, UT and
                // TON_MAX fault responses all use 0xB8.
                return PmBusDataValue.CreateByte(0x7F);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.VOUT_OV_FAULT_RESPONSE))
            {
                return PmBusDataValue.CreateByte(0x80);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.TON_DELAY))
            {
                // TON_DELAY 1 plus TON_RISE 10 gives 11, which is below the TON_MAX_FAULT_LIMIT
                // default of 15 returned two branches later.
                return PmBusDataValue.CreateLinearFloat5_11(1);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.TON_RISE))
            {
                return PmBusDataValue.CreateLinearFloat5_11(10); // 10ms
            }
            else if (cmd.Equals(QuanelinPmbusCommand.TON_MAX_FAULT_LIMIT))
            {
                return PmBusDataValue.CreateLinearFloat5_11(15);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.TOFF_DELAY))
            {
                return PmBusDataValue.CreateLinearFloat5_11(1); // 1ms
            }
            else if (cmd.Equals(QuanelinPmbusCommand.TON_MAX_FAULT_RESPONSE))
            {
                return PmBusDataValue.CreateByte(0xB8);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.MFR_DAC_OBDEREN2978))
            {
                return PmBusDataValue.CreateByte(0x00);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.VIN_OV_FAULT_LIMIT))
            {
                // The VIN OV fault default of 15 sits above the warning of 14. VIN_ON at 10 sits
                // above VIN_OFF at 9, leaving a gap of 1, and both VIN UV limits default to 0.
                return PmBusDataValue.CreateLinearFloat5_11(15);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.VIN_OV_WARN_LIMIT))
            {
                return PmBusDataValue.CreateLinearFloat5_11(14);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.VIN_OV_WARN_LIMIT))
            {
                return PmBusDataValue.CreateLinearFloat5_11(14);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.VIN_ON))
            {
                return PmBusDataValue.CreateLinearFloat5_11(10);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.VIN_OFF))
            {
                return PmBusDataValue.CreateLinearFloat5_11(9);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.VIN_UV_WARN_LIMIT))
            {
                return PmBusDataValue.CreateLinearFloat5_11(0);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.VIN_UV_FAULT_LIMIT))
            {
                return PmBusDataValue.CreateLinearFloat5_11(0);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.MFR_POWERGOOD_ASSERTION_DELAY_OBDEREN2978))
            {
                // The powergood assertion, retry and restart delays default to 100, 200 and 400,
                // each double the one before.
                return PmBusDataValue.CreateLinearFloat5_11(100);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.MFR_RETRY_DELAY_OBDEREN2978))
            {
                return PmBusDataValue.CreateLinearFloat5_11(200);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.MFR_RESTART_DELAY_OBDEREN2978))
            {
                return PmBusDataValue.CreateLinearFloat5_11(400);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.MFR_CONFIG_ALL_OBDEREN2974))
            {
                return PmBusDataValue.CreateWord(0xB7B);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.OT_FAULT_LIMIT))
            {
                // The temperature defaults keep each fault limit outside its warning: the OT fault
                // of 85 is above the OT warning of 75, and the UT warning of 0 is above the UT
                // fault of -5.
                return PmBusDataValue.CreateLinearFloat5_11(85);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.OT_WARN_LIMIT))
            {
                return PmBusDataValue.CreateLinearFloat5_11(75);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.UT_WARN_LIMIT))
            {
                return PmBusDataValue.CreateLinearFloat5_11(0);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.UT_FAULT_LIMIT))
            {
                return PmBusDataValue.CreateLinearFloat5_11(-5);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.MFR_WATCHDOG_T_FIRST_OBDEREN2978))
            {
                // Both watchdog timings default to 0.
                return PmBusDataValue.CreateLinearFloat5_11(0);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.MFR_WATCHDOG_T_OBDEREN2978))
            {
                return PmBusDataValue.CreateLinearFloat5_11(0);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.MFR_PAGE_FF_MASK_OBDEREN2978))
            {
                return PmBusDataValue.CreateByte(0x0F);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.MFR_PWRGD_EN_OBDEREN2978))
            {
                return PmBusDataValue.CreateByte(0x00);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.VIN_OV_FAULT_RESPONSE))
            {
                return PmBusDataValue.CreateByte(0x80);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.VIN_UV_FAULT_RESPONSE))
            {
                return PmBusDataValue.CreateByte(0x00);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.OT_FAULT_RESPONSE))
            {
                return PmBusDataValue.CreateByte(0xB8);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.UT_FAULT_RESPONSE))
            {
                return PmBusDataValue.CreateByte(0xB8);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.ON_OFF_CONFIG))
            {
                return PmBusDataValue.CreateByte(0x1E);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.WRITE_PROTECT))
            {
                return PmBusDataValue.CreateByte(0x00);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.TON_MAX_FAULT_RESPONSE))
            {
                return PmBusDataValue.CreateByte(0xB8);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.VOUT_OV_FAULT_RESPONSE))
            {
                return PmBusDataValue.CreateByte(0x47);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.VOUT_UV_FAULT_RESPONSE))
            {
                return PmBusDataValue.CreateByte(0x7F);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.MFR_CONFIG_OBDEREN2974))
            {
                return PmBusDataValue.CreateWord(0x0080);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.OPERATION))
            {
                return PmBusDataValue.CreateByte(0x00);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.MFR_VOUT_DISCHARGE_THRESHOLD_OBDEREN2978))
            {
                return PmBusDataValue.CreateLinearFloat5_11(2);
            }
            else
            {
                // let the factory set the defaults
                return null;
            }
        }
    }
}
