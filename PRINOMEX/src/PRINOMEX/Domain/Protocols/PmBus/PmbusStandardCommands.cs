using System.Collections.Generic;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace PRINOMEX.Domain.Protocols.PmBus {
    /// <summary>
    /// The single shared list of the standard bus commands this tool recognises, kept in ascending
    /// command-code order. The constructor is private, so the only instance is the one held in the
    /// static field and returned by Instance.
    /// </summary>
    public class PmbusStandardCommands {
        /// <summary>
        /// The static initializer runs once per application domain, at or before the first access
        /// to a static member. The runtime makes type initialization thread-safe, so the list is
        /// built exactly once even if several threads reach Instance together. The shown code
        /// assigns this field only here.
        /// </summary>
        private static PmbusStandardCommands _instance = new PmbusStandardCommands();

        /// <summary>
        /// List position follows the order of the Add calls, not the command code. For example,
        /// PHASE sits at index 4 with code 0x04, but WRITE_PROTECT sits at index 5 with code 0x10,
        /// because codes 0x05 to 0x0F have no entry. Look commands up by value, never by using the
        /// code as an index.
        /// </summary>
        private readonly List<QuanelinPmbusCommand> _commands = new List<QuanelinPmbusCommand>();

        /// <summary>
        /// Entries are added in ascending order of the code noted above each call, from PAGE at
        /// 0x00 up to USER_DATA_15 at 0xBF, which gives the list its protocol order. The noted
        /// codes are only comments. The value actually stored is whatever the QuanelinPmbusCommand
        /// member holds, so a comment that disagrees with that member changes nothing at run time.
        /// To add a command, insert its Add call between the neighbours whose codes bracket its own
        /// so the order holds. Codes with no Add call, such as 0x34 or 0x4D and 0x4E, are simply
        /// absent, and the list never holds anything beyond what is added here.
        /// </summary>
        private PmbusStandardCommands() {
            //PAGE										=	0x00
            _commands.Add(QuanelinPmbusCommand.PAGE);
            //OPERATION								=	0x01
            _commands.Add(QuanelinPmbusCommand.OPERATION);
            //ON_OFF_CONFIG							=	0x02
            _commands.Add(QuanelinPmbusCommand.ON_OFF_CONFIG);
            //CLEAR_FAULTS							=	0x03
            _commands.Add(QuanelinPmbusCommand.CLEAR_FAULTS);
            //PHASE                                     =   0x04
            _commands.Add(QuanelinPmbusCommand.PHASE);
            //WRITE_PROTECT							=	0x10
            _commands.Add(QuanelinPmbusCommand.WRITE_PROTECT);
            //STORE_DEFAULT_ALL						=	0x11
            _commands.Add(QuanelinPmbusCommand.STORE_DEFAULT_ALL);
            //RESTORE_DEFAULT_ALL						=	0x12
            _commands.Add(QuanelinPmbusCommand.RESTORE_DEFAULT_ALL);
            //STORE_DEFAULT_CODE						=	0x13
            _commands.Add(QuanelinPmbusCommand.STORE_DEFAULT_CODE);
            //RESTORE_DEFAULT_CODE					=	0x14
            _commands.Add(QuanelinPmbusCommand.RESTORE_DEFAULT_CODE);
            //STORE_USER_ALL							=	0x15
            _commands.Add(QuanelinPmbusCommand.STORE_USER_ALL);
            //RESTORE_USER_ALL						=	0x16
            _commands.Add(QuanelinPmbusCommand.RESTORE_USER_ALL);
            //STORE_USER_CODE							=	0x17
            _commands.Add(QuanelinPmbusCommand.STORE_USER_CODE);
            //RESTORE_USER_CODE						=	0x18
            _commands.Add(QuanelinPmbusCommand.RESTORE_USER_CODE);
            //CAPABILITY								=	0x19
            _commands.Add(QuanelinPmbusCommand.CAPABILITY);
            //QUERY									=	0x1A
            _commands.Add(QuanelinPmbusCommand.QUERY);
            //VOUT_MODE								=	0x20
            _commands.Add(QuanelinPmbusCommand.VOUT_MODE);
            //VOUT_COMMAND							=	0x21
            _commands.Add(QuanelinPmbusCommand.VOUT_COMMAND);
            //VOUT_TRIM								=	0x22
            _commands.Add(QuanelinPmbusCommand.VOUT_TRIM);
            //VOUT_CAL_OFFSET						=	0x23
            _commands.Add(QuanelinPmbusCommand.VOUT_CAL_OFFSET);
            //VOUT_MAX								=	0x24
            _commands.Add(QuanelinPmbusCommand.VOUT_MAX);
            //VOUT_MARGIN_HIGH						=	0x25
            _commands.Add(QuanelinPmbusCommand.VOUT_MARGIN_HIGH);
            //VOUT_MARGIN_LOW							=	0x26
            _commands.Add(QuanelinPmbusCommand.VOUT_MARGIN_LOW);
            //VOUT_TRANSITION_RATE					=	0x27
            _commands.Add(QuanelinPmbusCommand.VOUT_TRANSITION_RATE);
            //VOUT_DROOP								=	0x28
            _commands.Add(QuanelinPmbusCommand.VOUT_DROOP);
            //VOUT_SCALE_LOOP							=	0x29
            _commands.Add(QuanelinPmbusCommand.VOUT_SCALE_LOOP);
            //VOUT_SCALE_MONITOR						=	0x2A
            _commands.Add(QuanelinPmbusCommand.VOUT_SCALE_MONITOR);
            //COEFFICIENTS							=   0x30
            _commands.Add(QuanelinPmbusCommand.COEFFICIENTS);
            //POUT_MAX								=	0x31
            _commands.Add(QuanelinPmbusCommand.POUT_MAX);
            //MAX_DUTY								=	0x32
            _commands.Add(QuanelinPmbusCommand.MAX_DUTY);
            //FREQUENCY_SWITCH						=	0x33
            _commands.Add(QuanelinPmbusCommand.FREQUENCY_SWITCH);
            //VIN_ON									=	0x35
            _commands.Add(QuanelinPmbusCommand.VIN_ON);
            //VIN_OFF									=	0x36
            _commands.Add(QuanelinPmbusCommand.VIN_OFF);
            //INTERLEAVE								=	0x37
            _commands.Add(QuanelinPmbusCommand.INTERLEAVE);
            //IOUT_CAL_GAIN							=	0x38
            _commands.Add(QuanelinPmbusCommand.IOUT_CAL_GAIN);
            //IOUT_CAL_OFFSET							=	0x39
            _commands.Add(QuanelinPmbusCommand.IOUT_CAL_OFFSET);
            //FAN_CONFIG_1_2							=	0x3A
            _commands.Add(QuanelinPmbusCommand.FAN_CONFIG_1_2);
            //FAN_COMMAND_1							=	0x3B
            _commands.Add(QuanelinPmbusCommand.FAN_COMMAND_1);
            //FAN_COMMAND_2							=	0x3C
            _commands.Add(QuanelinPmbusCommand.FAN_COMMAND_2);
            //FAN_CONFIG_3_4							=	0x3D
            _commands.Add(QuanelinPmbusCommand.FAN_CONFIG_3_4);
            //FAN_COMMAND_3							=	0x3E
            _commands.Add(QuanelinPmbusCommand.FAN_COMMAND_3);
            //FAN_COMMAND_4							=	0x3F
            _commands.Add(QuanelinPmbusCommand.FAN_COMMAND_4);
            //VOUT_OV_FAULT_LIMIT						=	0x40
            _commands.Add(QuanelinPmbusCommand.VOUT_OV_FAULT_LIMIT);
            //VOUT_OV_FAULT_RESPONSE					=	0x41
            _commands.Add(QuanelinPmbusCommand.VOUT_OV_FAULT_RESPONSE);
            //VOUT_OV_WARN_LIMIT						=	0x42
            _commands.Add(QuanelinPmbusCommand.VOUT_OV_WARN_LIMIT);
            //VOUT_UV_WARN_LIMIT						=	0x43
            _commands.Add(QuanelinPmbusCommand.VOUT_UV_WARN_LIMIT);
            //VOUT_UV_FAULT_LIMIT						=	0x44
            _commands.Add(QuanelinPmbusCommand.VOUT_UV_FAULT_LIMIT);
            //VOUT_UV_FAULT_RESPONSE					=	0x45
            _commands.Add(QuanelinPmbusCommand.VOUT_UV_FAULT_RESPONSE);
            //IOUT_OC_FAULT_LIMIT						=	0x46
            _commands.Add(QuanelinPmbusCommand.IOUT_OC_FAULT_LIMIT);
            //IOUT_OC_FAULT_RESPONSE					=	0x47
            _commands.Add(QuanelinPmbusCommand.IOUT_OC_FAULT_RESPONSE);
            //IOUT_OC_LV_FAULT_LIMIT					=	0x48
            _commands.Add(QuanelinPmbusCommand.IOUT_OC_LV_FAULT_LIMIT);
            //IOUT_OC_LV_FAULT_RESPONSE				=	0x49
            _commands.Add(QuanelinPmbusCommand.IOUT_OC_LV_FAULT_RESPONSE);
            //IOUT_OC_WARN_LIMIT						=	0x4A
            _commands.Add(QuanelinPmbusCommand.IOUT_OC_WARN_LIMIT);
            //IOUT_UC_FAULT_LIMIT						=	0x4B
            _commands.Add(QuanelinPmbusCommand.IOUT_UC_FAULT_LIMIT);
            //IOUT_UC_FAULT_RESPONSE					=	0x4C
            _commands.Add(QuanelinPmbusCommand.IOUT_UC_FAULT_RESPONSE);
            //OT_FAULT_LIMIT							=	0x4F
            _commands.Add(QuanelinPmbusCommand.OT_FAULT_LIMIT);
            //OT_FAULT_RESPONSE						=	0x50
            _commands.Add(QuanelinPmbusCommand.OT_FAULT_RESPONSE);
            //OT_WARN_LIMIT							=	0x51
            _commands.Add(QuanelinPmbusCommand.OT_WARN_LIMIT);
            //UT_WARN_LIMIT							=	0x52
            _commands.Add(QuanelinPmbusCommand.UT_WARN_LIMIT);
            //UT_FAULT_LIMIT							=	0x53
            _commands.Add(QuanelinPmbusCommand.UT_FAULT_LIMIT);
            //UT_FAULT_RESPONSE						=	0x54
            _commands.Add(QuanelinPmbusCommand.UT_FAULT_RESPONSE);
            //VIN_OV_FAULT_LIMIT						=	0x55
            _commands.Add(QuanelinPmbusCommand.VIN_OV_FAULT_LIMIT);
            //VIN_OV_FAULT_RESPONSE					=	0x56
            _commands.Add(QuanelinPmbusCommand.VIN_OV_FAULT_RESPONSE);
            //VIN_OV_WARN_LIMIT						=	0x57
            _commands.Add(QuanelinPmbusCommand.VIN_OV_WARN_LIMIT);
            //VIN_UV_WARN_LIMIT						=	0x58
            _commands.Add(QuanelinPmbusCommand.VIN_UV_WARN_LIMIT);
            //VIN_UV_FAULT_LIMIT						=	0x59
            _commands.Add(QuanelinPmbusCommand.VIN_UV_FAULT_LIMIT);
            //VIN_UV_FAULT_RESPONSE					=	0x5A
            _commands.Add(QuanelinPmbusCommand.VIN_UV_FAULT_RESPONSE);
            //IIN_OC_FAULT_LIMIT						=	0x5B
            _commands.Add(QuanelinPmbusCommand.IIN_OC_FAULT_LIMIT);
            //IIN_OC_FAULT_RESPONSE					=	0x5C
            _commands.Add(QuanelinPmbusCommand.IIN_OC_FAULT_RESPONSE);
            //IIN_OC_WARN_LIMIT						=	0x5D
            _commands.Add(QuanelinPmbusCommand.IIN_OC_WARN_LIMIT);
            //POWER_GOOD_ON							=	0x5E
            _commands.Add(QuanelinPmbusCommand.POWER_GOOD_ON);
            //POWER_GOOD_OFF							=	0x5F
            _commands.Add(QuanelinPmbusCommand.POWER_GOOD_OFF);
            //TON_DELAY								=	0x60
            _commands.Add(QuanelinPmbusCommand.TON_DELAY);
            //TON_RISE								=	0x61
            _commands.Add(QuanelinPmbusCommand.TON_RISE);
            //TON_MAX_FAULT_LIMIT						=	0x62
            _commands.Add(QuanelinPmbusCommand.TON_MAX_FAULT_LIMIT);
            //TON_MAX_FAULT_RESPONSE					=	0x63
            _commands.Add(QuanelinPmbusCommand.TON_MAX_FAULT_RESPONSE);
            //TOFF_DELAY								=	0x64
            _commands.Add(QuanelinPmbusCommand.TOFF_DELAY);
            //TOFF_FALL								=	0x65
            _commands.Add(QuanelinPmbusCommand.TOFF_FALL);
            //TOFF_MAX_WARN_LIMIT						=	0x67
            _commands.Add(QuanelinPmbusCommand.TOFF_MAX_WARN_LIMIT);
            //POUT_OP_FAULT_LIMIT						=	0x68
            _commands.Add(QuanelinPmbusCommand.POUT_OP_FAULT_LIMIT);
            //POUT_OP_FAULT_RESPONSE					=	0x69
            _commands.Add(QuanelinPmbusCommand.POUT_OP_FAULT_RESPONSE);
            //POUT_OP_WARN_LIMIT						=	0x6A
            _commands.Add(QuanelinPmbusCommand.POUT_OP_WARN_LIMIT);
            //PIN_OP_WARN_LIMIT						=	0x6B
            _commands.Add(QuanelinPmbusCommand.PIN_OP_WARN_LIMIT);
            //STATUS_BYTE								=	0x78
            _commands.Add(QuanelinPmbusCommand.STATUS_BYTE);
            //STATUS_WORD								=	0x79
            _commands.Add(QuanelinPmbusCommand.STATUS_WORD);
            //STATUS_VOUT								=	0x7A
            _commands.Add(QuanelinPmbusCommand.STATUS_VOUT);
            //STATUS_IOUT								=	0x7B
            _commands.Add(QuanelinPmbusCommand.STATUS_IOUT);
            //STATUS_INPUT							=	0x7C
            _commands.Add(QuanelinPmbusCommand.STATUS_INPUT);
            //STATUS_TEMP								=	0x7D
            _commands.Add(QuanelinPmbusCommand.STATUS_TEMP);
            //STATUS_CML								=	0x7E
            _commands.Add(QuanelinPmbusCommand.STATUS_CML);
            //STATUS_OTHER							=	0x7F
            _commands.Add(QuanelinPmbusCommand.STATUS_OTHER);
            //STATUS_MFR_SPECIFIC_OBDEREN2978				=	0x80
            _commands.Add(QuanelinPmbusCommand.STATUS_MFR_SPECIFIC_OBDEREN2978);
            //STATUS_FANS_1_2							=	0x81
            _commands.Add(QuanelinPmbusCommand.STATUS_FANS_1_2);
            //STATUS_FANS_3_4							=	0x82
            _commands.Add(QuanelinPmbusCommand.STATUS_FANS_3_4);
            //READ_VIN								=	0x88
            _commands.Add(QuanelinPmbusCommand.READ_VIN);
            //READ_IIN								=	0x89
            _commands.Add(QuanelinPmbusCommand.READ_IIN);
            //READ_VCAP								=	0x8A
            _commands.Add(QuanelinPmbusCommand.READ_VCAP);
            //READ_VOUT								=	0x8B
            _commands.Add(QuanelinPmbusCommand.READ_VOUT);
            //READ_IOUT								=	0x8C
            _commands.Add(QuanelinPmbusCommand.READ_IOUT);
            //READ_TEMPERATURE_1						=	0x8D
            _commands.Add(QuanelinPmbusCommand.READ_TEMPERATURE_1);
            //READ_TEMPERATURE_2						=	0x8E
            _commands.Add(QuanelinPmbusCommand.READ_TEMPERATURE_2);
            //READ_TEMPERATURE_3						=	0x8F
            _commands.Add(QuanelinPmbusCommand.READ_TEMPERATURE_3);
            //READ_FAN_SPEED_1						=	0x90
            _commands.Add(QuanelinPmbusCommand.READ_FAN_SPEED_1);
            //READ_FAN_SPEED_2						=	0x91
            _commands.Add(QuanelinPmbusCommand.READ_FAN_SPEED_2);
            //READ_FAN_SPEED_3						=	0x92
            _commands.Add(QuanelinPmbusCommand.READ_FAN_SPEED_3);
            //READ_FAN_SPEED_4						=	0x93
            _commands.Add(QuanelinPmbusCommand.READ_FAN_SPEED_4);
            //READ_DUTY_CYCLE							=	0x94
            _commands.Add(QuanelinPmbusCommand.READ_DUTY_CYCLE);
            //READ_FREQUENCY							=	0x95
            _commands.Add(QuanelinPmbusCommand.READ_FREQUENCY);
            //READ_POUT								=	0x96
            _commands.Add(QuanelinPmbusCommand.READ_POUT);
            //READ_PIN								=	0x97
            _commands.Add(QuanelinPmbusCommand.READ_PIN);
            //PMBUS_REVISION							=	0x98
            _commands.Add(QuanelinPmbusCommand.PMBUS_REVISION);
            //MFR_ID									=	0x99
            _commands.Add(QuanelinPmbusCommand.MFR_ID);
            //MFR_MODEL								=	0x9A
            _commands.Add(QuanelinPmbusCommand.MFR_MODEL);
            //MFR_REVISION							=	0x9B
            _commands.Add(QuanelinPmbusCommand.MFR_REVISION);
            //MFR_LOCATION							=	0x9C
            _commands.Add(QuanelinPmbusCommand.MFR_LOCATION);
            //MFR_DATE								=	0x9D
            _commands.Add(QuanelinPmbusCommand.MFR_DATE);
            //MFR_SERIAL								=	0x9E
            _commands.Add(QuanelinPmbusCommand.MFR_SERIAL);
            //MFR_VIN_MIN								=	0xA0
            _commands.Add(QuanelinPmbusCommand.MFR_VIN_MIN);
            //MFR_VIN_MAX								=	0xA1
            _commands.Add(QuanelinPmbusCommand.MFR_VIN_MAX);
            //MFR_IIN_MAX								=	0xA2
            _commands.Add(QuanelinPmbusCommand.MFR_IIN_MAX);
            //MFR_PIN_MAX								=	0xA3
            _commands.Add(QuanelinPmbusCommand.MFR_PIN_MAX);
            //MFR_VOUT_MIN							=	0xA4
            _commands.Add(QuanelinPmbusCommand.MFR_VOUT_MIN);
            //MFR_VOUT_MAX							=	0xA5
            _commands.Add(QuanelinPmbusCommand.MFR_VOUT_MAX);
            //MFR_IOUT_MAX							=	0xA6
            _commands.Add(QuanelinPmbusCommand.MFR_IOUT_MAX);
            //MFR_POUT_MAX							=	0xA7
            _commands.Add(QuanelinPmbusCommand.MFR_POUT_MAX);
            //MFR_TAMBIENT_MAX						=	0xA8
            _commands.Add(QuanelinPmbusCommand.MFR_TAMBIENT_MAX);
            //MFR_TAMBIENT_MIN						=	0xA9
            _commands.Add(QuanelinPmbusCommand.MFR_TAMBIENT_MIN);
            //MFR_EFFICIENCY_LL						=	0xAA
            _commands.Add(QuanelinPmbusCommand.MFR_EFFICIENCY_LL);
            //MFR_EFFICIENCY_HL						=	0xAB
            _commands.Add(QuanelinPmbusCommand.MFR_EFFICIENCY_HL);
            //USER_DATA_00							=	0xB0
            _commands.Add(QuanelinPmbusCommand.USER_DATA_00);
            //USER_DATA_01							=	0xB1
            _commands.Add(QuanelinPmbusCommand.USER_DATA_01);
            //USER_DATA_02							=	0xB2
            _commands.Add(QuanelinPmbusCommand.USER_DATA_02);
            //USER_DATA_03							=	0xB3
            _commands.Add(QuanelinPmbusCommand.USER_DATA_03);
            //USER_DATA_04							=	0xB4
            _commands.Add(QuanelinPmbusCommand.USER_DATA_04);
            //USER_DATA_05							=	0xB5
            _commands.Add(QuanelinPmbusCommand.USER_DATA_05);
            //USER_DATA_07							=	0xB7
            _commands.Add(QuanelinPmbusCommand.USER_DATA_07);
            //USER_DATA_08							=	0xB8
            _commands.Add(QuanelinPmbusCommand.USER_DATA_08);
            //USER_DATA_09							=	0xB9
            _commands.Add(QuanelinPmbusCommand.USER_DATA_09);
            //USER_DATA_10							=	0xBA
            _commands.Add(QuanelinPmbusCommand.USER_DATA_10);
            //USER_DATA_11							=	0xBB
            _commands.Add(QuanelinPmbusCommand.USER_DATA_11);
            //USER_DATA_12							=	0xBC
            _commands.Add(QuanelinPmbusCommand.USER_DATA_12);
            //USER_DATA_13							=	0xBD
            _commands.Add(QuanelinPmbusCommand.USER_DATA_13);
            //USER_DATA_14							=	0xBE
            _commands.Add(QuanelinPmbusCommand.USER_DATA_14);
            //USER_DATA_15							=	0xBF
            _commands.Add(QuanelinPmbusCommand.USER_DATA_15);
        }

        /// <summary>
        /// Returns the live backing list, not a copy. An Add, Remove, Sort or Clear by any caller
        /// changes what every other user of Instance sees for the rest of the process.
        /// List&lt;T&gt; supports concurrent readers only while nothing modifies it, so callers
        /// should treat this as read-only.
        /// </summary>
        public List<QuanelinPmbusCommand> Commands {
            get { return _commands; }
        }

        /// <summary>
        /// Returns the same object on every call, so reference comparisons between results always
        /// hold and the command list is shared process-wide.
        /// </summary>
        public static PmbusStandardCommands Instance {
            get { return _instance; }
        }
    }
}
