/*
 * Describes the command set for revision 1X of the 2978 part through one shared instance. The
 * private constructor builds an ordered list of supported commands, then attaches extra
 * attributes, declared on fields of the nested customAttrs class, to the commands of the same
 * name. Commands and CustomCommandAttributes expose both results through the CommandsBase
 * overrides, and GetDefaultValue supplies no defaults. The name-to-attributes lookup is built
 * lazily the first time it is needed, which here is during construction.
 */
using System;
using System.Collections.Generic;
using VisualHint.SmartPropertyGrid;
using System.Reflection;

using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using OBDEREN.PRINOMEX.PropertyStuff;


namespace PRINOMEX.Domain.Protocols.PmBus{
    public class Obderen2978Rev1XCommands : CommandsBase{
        
        /// <summary>
        /// Created during type initialization, so the command list and custom attributes are
        /// complete before Instance first returns. The private constructor keeps this the only
        /// instance.
        /// </summary>
        private static Obderen2978Rev1XCommands _instance = new Obderen2978Rev1XCommands();
        /// <summary>
        /// Holds entries only for commands that have a matching customAttrs field; any other
        /// command is absent rather than mapped to an empty array.
        /// </summary>
        private Dictionary<QuanelinPmbusCommand,Attribute[]> _customCommandAttributes = new Dictionary<QuanelinPmbusCommand, Attribute[]>();
        /// <summary>
        /// Filled once by the constructor, in the order written. Duplicates are not checked, so a
        /// command added twice would be listed twice.
        /// </summary>
        private List<QuanelinPmbusCommand> _commands = new List<QuanelinPmbusCommand>();

        /// <summary>
        /// Internal dictionary of custom property definitions, each by name, for custom attributes.
        /// </summary>
        private Dictionary<string,Attribute[]> _customAttrLookup = null;

        
        /// <summary>
        /// Instance field initializers run before this body, so the empty list and map already
        /// exist here and the lazy lookup field starts out null.
        /// </summary>
        private Obderen2978Rev1XCommands(){
            #region Pages
            _commands.Add(QuanelinPmbusCommand.PAGE);
            #endregion

            #region Common Commands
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
            
            //Temperature Protection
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
            
            #endregion

            #region Standard Status Commands
            _commands.Add(QuanelinPmbusCommand.STATUS_BYTE);
            _commands.Add(QuanelinPmbusCommand.STATUS_WORD);
            _commands.Add(QuanelinPmbusCommand.STATUS_VOUT);
            _commands.Add(QuanelinPmbusCommand.STATUS_INPUT);
            _commands.Add(QuanelinPmbusCommand.STATUS_TEMP);
            _commands.Add(QuanelinPmbusCommand.STATUS_CML);
            _commands.Add(QuanelinPmbusCommand.STATUS_MFR_SPECIFIC_OBDEREN2978);
            #endregion

            #region Standard Read Commands
            _commands.Add(QuanelinPmbusCommand.READ_VIN);
            _commands.Add(QuanelinPmbusCommand.READ_VOUT);
            _commands.Add(QuanelinPmbusCommand.READ_TEMPERATURE_1);
            #endregion

            #region Standard Information Commands
            _commands.Add(QuanelinPmbusCommand.PMBUS_REVISION);
            #endregion

            #region Manufacturer Specific Commands
            
            //Configuration Commands
            _commands.Add(QuanelinPmbusCommand.MFR_CONFIG_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_CONFIG_ALL_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_FAULTBz0_PROPAGATE_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_FAULTBz1_PROPAGATE_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_FAULTB00_RESPONSE_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_FAULTB01_RESPONSE_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_FAULTB10_RESPONSE_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_FAULTB11_RESPONSE_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_VINEN_OV_FAULT_RESPONSE_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_VINEN_UV_FAULT_RESPONSE_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_RETRY_DELAY_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_RESTART_DELAY_OBDEREN2978);
            
            //Monitor Commands
            _commands.Add(QuanelinPmbusCommand.MFR_VOUT_PEAK_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_VIN_PEAK_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_TEMPERATURE_PEAK_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_PAGE_FF_MASK_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_PADS_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_I2C_BASE_ADDRESS_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_PWRGD_EN_OBDEREN2978);

            _commands.Add(QuanelinPmbusCommand.MFR_SPECIAL_ID_OBDEREN2978);
            _commands.Add(QuanelinPmbusCommand.MFR_SPECIAL_LOT_OBDEREN2978);

            //Miscellaneous Commands
            _commands.Add(QuanelinPmbusCommand.FAULT_WARN_LIST);
            _commands.Add(QuanelinPmbusCommand.READ_VOUT_PERCENT);
            _commands.Add(QuanelinPmbusCommand.MFR_VOUT_PEAK_OBDEREN2978_PERCENT);
            #endregion
            
            // Runs after the list is built but does not depend on it: attributes are attached by
            // field name whether or not that command is in _commands.
            addCustomCommandAttributes();
        }

        /// <summary>
        /// The first call reflects over the fields of customAttrs and caches each field's
        /// attributes under the field name; later calls reuse the cache. It returns null, not an
        /// empty array, for a name with no field, so TON_RISE yields its validator and PAGE yields
        /// null.
        /// </summary>
        public Attribute[] getCustomAttrs(QuanelinPmbusCommand cmd){
            if(_customAttrLookup == null){
                _customAttrLookup = new Dictionary<string,Attribute[]>();
                // GetFields without binding flags returns only public fields, so customAttrs
                // members must stay public to be picked up.
                foreach(FieldInfo f in typeof(customAttrs).GetFields()){
                    _customAttrLookup.Add(f.Name, Attribute.GetCustomAttributes(f));
                }
            }
            if( _customAttrLookup.ContainsKey(cmd.Name) )
                return _customAttrLookup[cmd.Name];
            return null;
        }

        private void addCustomCommandAttributes(){
            foreach(FieldInfo f in typeof(customAttrs).GetFields()){
                // Each field name is turned back into a command, so a field must be spelled
                // exactly like a command's Name for the attributes to land on it.
                copyCustomAttrs(QuanelinPmbusCommand.GetCommand(f.Name));
            }
        }

        private void copyCustomAttrs(QuanelinPmbusCommand cmd){
            Attribute[] attrs = getCustomAttrs(cmd);
            if(attrs != null){
                // Dictionary.Add throws on a repeated key, so two fields resolving to the same
                // command would make construction fail.
                _customCommandAttributes.Add(cmd,attrs);
            }
        }
                
        public override Dictionary<QuanelinPmbusCommand, System.Attribute[]> CustomCommandAttributes{
            get { return _customCommandAttributes; }
        }
        
        /// <summary>
        /// Returns the live list rather than a copy, so a change made by any caller affects every
        /// user of the shared instance.
        /// </summary>
        public override List<QuanelinPmbusCommand> Commands{
            get{ return _commands; }
        }

        /// <summary>
        /// Returns null for every bag and command, so callers get no default from this command set.
        /// </summary>
        public override PmBusDataValue GetDefaultValue(PagePropertyBag bag, QuanelinPmbusCommand cmd){
            //no default
            return null;
        }

        public static Obderen2978Rev1XCommands Instance{
            get{ return _instance; }
        }

        /// <summary>
        /// The fields serve only to carry attributes; their object values are never read here.
        /// </summary>
        private static class customAttrs{
            /// <summary>
            /// Limits entry to the range 0.0 to 655.35 through PropertyValidatorMinMax; TON_RISE
            /// below uses the same range.
            /// </summary>
            [PropertyValidator( typeof( PropertyValidatorMinMax ),0.0f,655.35f)]
            public static object TON_MAX_FAULT_LIMIT;
            
            [PropertyValidator( typeof( PropertyValidatorMinMax ),0.0f,655.35f)]
            public static object TON_RISE;
        }
    }
}
