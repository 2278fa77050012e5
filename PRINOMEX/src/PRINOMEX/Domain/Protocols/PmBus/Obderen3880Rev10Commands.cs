/*
 * Describes the PMBus command set for one device variant as a single shared object derived from
 * CommandsBase. The private constructor fills a list with the supported commands, and the
 * overridden Commands property hands out that list. Standard PMBus commands come first in the
 * list, then the _OBDEREN3880MPW device-specific ones, then two more. CustomCommandAttributes
 * exposes a dictionary that no shown code fills, and GetDefaultValue answers null for any page bag
 * and command. Callers reach the one object through Instance.
 */
using System;
using System.Collections.Generic;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using OBDEREN.PRINOMEX.PropertyStuff;

namespace PRINOMEX.Domain.Protocols.PmBus
{
    #region --- Obderen3880Rev10Commands ---
    public class Obderen3880Rev10Commands : CommandsBase
    {
        #region -- Singleton Code --
        /// <summary>
        /// Being private, this constructor is only used to create the object stored in _instance.
        /// Instance field initializers run before this body, so _commands already holds an empty
        /// list when AddRange is called.
        /// </summary>
        private Obderen3880Rev10Commands()
        {
            // The list keeps the order written here. Anything iterating Commands sees the standard
            // commands, then the manufacturer-specific ones, then FAULT_WARN_LIST and
            // READ_VOUT_PERCENT. A command written twice would appear twice, since List accepts
            // duplicates.
            _commands.AddRange(new QuanelinPmbusCommand[]
            {
                QuanelinPmbusCommand.PAGE,
                QuanelinPmbusCommand.OPERATION,
                QuanelinPmbusCommand.ON_OFF_CONFIG,
                QuanelinPmbusCommand.CLEAR_FAULTS,
                QuanelinPmbusCommand.WRITE_PROTECT,
                QuanelinPmbusCommand.STORE_USER_ALL,
                QuanelinPmbusCommand.RESTORE_USER_ALL,
                QuanelinPmbusCommand.CAPABILITY,
                QuanelinPmbusCommand.VOUT_MODE,
                QuanelinPmbusCommand.VOUT_COMMAND,
                QuanelinPmbusCommand.VOUT_MAX,
                QuanelinPmbusCommand.VOUT_MARGIN_HIGH,
                QuanelinPmbusCommand.VOUT_MARGIN_LOW,
                QuanelinPmbusCommand.FREQUENCY_SWITCH,
                QuanelinPmbusCommand.VIN_ON,
                QuanelinPmbusCommand.VIN_OFF,
                QuanelinPmbusCommand.IOUT_CAL_GAIN,
                QuanelinPmbusCommand.VOUT_OV_FAULT_LIMIT,
                QuanelinPmbusCommand.VOUT_OV_FAULT_RESPONSE,
                QuanelinPmbusCommand.VOUT_OV_WARN_LIMIT,
                QuanelinPmbusCommand.VOUT_UV_WARN_LIMIT,
                QuanelinPmbusCommand.VOUT_UV_FAULT_LIMIT,
                QuanelinPmbusCommand.VOUT_UV_FAULT_RESPONSE,
                QuanelinPmbusCommand.IOUT_OC_FAULT_LIMIT,
                QuanelinPmbusCommand.IOUT_OC_FAULT_RESPONSE,
                QuanelinPmbusCommand.IOUT_OC_WARN_LIMIT,
                QuanelinPmbusCommand.IOUT_UC_FAULT_LIMIT,
                QuanelinPmbusCommand.IOUT_UC_FAULT_RESPONSE,
                QuanelinPmbusCommand.OT_FAULT_LIMIT,
                QuanelinPmbusCommand.OT_FAULT_RESPONSE,
                QuanelinPmbusCommand.OT_WARN_LIMIT,
                QuanelinPmbusCommand.UT_FAULT_LIMIT,
                QuanelinPmbusCommand.UT_FAULT_RESPONSE,
                QuanelinPmbusCommand.VIN_OV_FAULT_LIMIT,
                QuanelinPmbusCommand.VIN_OV_FAULT_RESPONSE,
                QuanelinPmbusCommand.VIN_UV_FAULT_LIMIT,
                QuanelinPmbusCommand.VIN_UV_FAULT_RESPONSE,
                QuanelinPmbusCommand.IIN_OC_FAULT_LIMIT,
                QuanelinPmbusCommand.IIN_OC_FAULT_RESPONSE,
                QuanelinPmbusCommand.IIN_OC_WARN_LIMIT,
                QuanelinPmbusCommand.POWER_GOOD_ON,
                QuanelinPmbusCommand.POWER_GOOD_OFF,
                QuanelinPmbusCommand.TON_DELAY,
                QuanelinPmbusCommand.TON_RISE,
                QuanelinPmbusCommand.TON_MAX_FAULT_LIMIT,
                QuanelinPmbusCommand.TON_MAX_FAULT_RESPONSE,
                QuanelinPmbusCommand.TOFF_DELAY,
                QuanelinPmbusCommand.TOFF_FALL,
                QuanelinPmbusCommand.TOFF_MAX_WARN_LIMIT,
                QuanelinPmbusCommand.STATUS_BYTE,
                QuanelinPmbusCommand.STATUS_WORD,
                QuanelinPmbusCommand.STATUS_VOUT,
                QuanelinPmbusCommand.STATUS_IOUT,
                QuanelinPmbusCommand.STATUS_INPUT,
                QuanelinPmbusCommand.STATUS_TEMP,
                QuanelinPmbusCommand.STATUS_CML,
                QuanelinPmbusCommand.READ_VIN,
                QuanelinPmbusCommand.READ_IIN,
                QuanelinPmbusCommand.READ_VOUT,
                QuanelinPmbusCommand.READ_IOUT,
                QuanelinPmbusCommand.READ_TEMPERATURE_1,
                QuanelinPmbusCommand.READ_TEMPERATURE_2,
                QuanelinPmbusCommand.READ_DUTY_CYCLE,
                QuanelinPmbusCommand.READ_FREQUENCY,
                QuanelinPmbusCommand.PMBUS_REVISION,
                QuanelinPmbusCommand.MFR_ID,
                QuanelinPmbusCommand.MFR_MODEL,
                QuanelinPmbusCommand.MFR_REVISION,
                QuanelinPmbusCommand.MFR_LOCATION,
                QuanelinPmbusCommand.MFR_DATE,
                QuanelinPmbusCommand.MFR_SERIAL,
                QuanelinPmbusCommand.STATUS_MFR_SPECIFIC_OBDEREN3880MPW,
                QuanelinPmbusCommand.MFR_PWM_CONFIG_OBDEREN3880MPW,
                QuanelinPmbusCommand.MFR_PWM_MODE_OBDEREN3880MPW,
                QuanelinPmbusCommand.MFR_PWM_EFFICIENCY_OBDEREN3880MPW,
                QuanelinPmbusCommand.MFR_IOUT_TC_OBDEREN3880MPW,
                QuanelinPmbusCommand.MFR_RETRY_DELAY_OBDEREN3880MPW,
                QuanelinPmbusCommand.MFR_GPIO_RESPONSE_OBDEREN3880MPW,
                QuanelinPmbusCommand.MFR_OT_FAULT_LIMIT_OBDEREN3880MPW,
                QuanelinPmbusCommand.MFR_OT_FAULT_RESPONSE_OBDEREN3880MPW,
                QuanelinPmbusCommand.MFR_OT_WARN_LIMIT_OBDEREN3880MPW,
                QuanelinPmbusCommand.MFR_GPIO_FEN_OBDEREN3880MPW,
                QuanelinPmbusCommand.MFR_RESTART_DELAY_OBDEREN3880MPW,
                QuanelinPmbusCommand.MFR_PADS_OBDEREN3880MPW,
                QuanelinPmbusCommand.MFR_ADDRESS_OBDEREN3880MPW,
                QuanelinPmbusCommand.FAULT_WARN_LIST,
                QuanelinPmbusCommand.READ_VOUT_PERCENT
            });
        }
        /// <summary>
        /// Created once, when the type is initialized; C# runs a static initializer at most once,
        /// so every caller of Instance shares this object and its lists.
        /// </summary>
        static Obderen3880Rev10Commands _instance = new Obderen3880Rev10Commands();
        public static Obderen3880Rev10Commands Instance { get { return _instance; } }
        #endregion

        /// <summary>
        /// Starts empty and nothing in this class adds entries, so lookups through
        /// CustomCommandAttributes find nothing unless a caller adds entries through the returned
        /// reference.
        /// </summary>
        private Dictionary<QuanelinPmbusCommand, Attribute[]> _customCommandAttributes = new Dictionary<QuanelinPmbusCommand, Attribute[]>();
        /// <summary>
        /// Although it is written after the constructor, its initializer runs before the
        /// constructor body, which is what lets AddRange fill it.
        /// </summary>
        private List<QuanelinPmbusCommand> _commands = new List<QuanelinPmbusCommand>();
        public override Dictionary<QuanelinPmbusCommand, Attribute[]> CustomCommandAttributes
        {
            get
            {
                return _customCommandAttributes;
            }
        }
        /// <summary>
        /// Returns the same List object on every call, so a caller that adds or removes entries
        /// changes the command set seen by every user of Instance.
        /// </summary>
        public override List<QuanelinPmbusCommand> Commands { get { return _commands; } }
        /// <summary>
        /// Ignores both arguments and returns null for every page bag and command, so callers get
        /// no default value from this command set.
        /// </summary>
        public override PmBusDataValue GetDefaultValue(PagePropertyBag bag, QuanelinPmbusCommand cmd) {
            return null;
        }
    }

  
    #endregion
}
