/*
 * An IO control register is split into fixed bit fields and shown in the property grid as a
 * read-only reserved text, seven single-bit checkboxes and two two-bit configuration enums. Each
 * FieldDef is created with an explicit position and width in a static initializer, so the array
 * that calcFields hands to the base constructor is ready on first use. Every property reads or
 * writes its own slice of the inherited dataValue. ValueString replaces the summary text with a
 * fixed prompt to expand the entry.
 */
using System.ComponentModel;
using VisualHint.SmartPropertyGrid;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    [TypeConverter(typeof(HexFieldsRegConverter))]
    public class RegModelIOObderen2970 : RegisterModelBase
    {
        #region statics and fielddefs

        /// <summary>
        /// Reassigned with a new array on each construction; the FieldDef objects inside are the
        /// same static instances every time.
        /// </summary>
        static FieldDef[] _fieldDefs;
        /// <summary>
        /// Positions and widths tile without gaps, since each position is the previous one minus
        /// the previous width: 15−5=10, 10−1=9 … 4−1=3, 3−2=1. The widths add up to 16.
        /// </summary>
        static FieldDef _fieldReserved15_11 = new FieldDef(15, 5);
        static FieldDef _fieldIOTrackStart = new FieldDef(10, 1);
        static FieldDef _fieldIOGpioCfg = new FieldDef(9, 1);
        static FieldDef _fieldIOI2CAdcWden = new FieldDef(8, 1);
        static FieldDef _fieldIOAlertbEnb = new FieldDef(7, 1);
        static FieldDef _fieldIOAlertb = new FieldDef(6, 1);
        static FieldDef _fieldIOGpio1 = new FieldDef(5, 1);
        static FieldDef _fieldIOGpio0 = new FieldDef(4, 1);
        static FieldDef _fieldIOConfig1 = new FieldDef(3, 2);
        static FieldDef _fieldIOConfig0 = new FieldDef(1, 2);

        /// <summary>
        /// The register name comes from the caller, so this layout can be used under more than one
        /// register name.
        /// </summary>
        public RegModelIOObderen2970(string regName, FieldValuePair fvp)
            : base(regName, fvp, calcFields())
        {
        }

        /// <summary>
        /// Static initializers have already run by the time this is called, so no creation guard is
        /// needed before building the array.
        /// </summary>
        static FieldDef[] calcFields()
        {
            _fieldDefs =
            new FieldDef[]
            {
                _fieldReserved15_11,
            _fieldIOTrackStart,
            _fieldIOGpioCfg,
            _fieldIOI2CAdcWden,
            _fieldIOAlertbEnb,
            _fieldIOAlertb,
            _fieldIOGpio1,
            _fieldIOGpio0,
            _fieldIOConfig1,
            _fieldIOConfig0,
            };
            return _fieldDefs;
        }
        #endregion

        /// <summary>
        /// Only a getter returning fixed text; the five bits of the reserved field are never shown
        /// or edited through this property.
        /// </summary>
        [SortedProperty(1)]        // sorted prop
        [Description("")]
        public string RESERVED15_11
        {
            get
            {
                return "RESERVED";
            }
        }

        /// <summary>
        /// PropertyDisable keeps this checkbox from being edited in the grid, yet the setter still
        /// writes the bit into dataValue if called from code.
        /// </summary>
        [PropertyFeel("checkbox")]
        [PropertyValueDisplayedAs(new string[] { "(0x1) (not available on OBDEREN2970)", "(0x0) (not available on OBDEREN2970)" })]
        [Description("Writing a 1 to this bit will start tracking all enabled channels. Returns a 1 when tracking is pending (OBDEREN2970-1). Reserved on OBDEREN2970 and always returns 0.")]
        [PropertyDisable]
        [SortedProperty(2)]
        [PropertyLook(typeof(PropertyCheckboxLook))]
        public bool io_track_start
        {
            // Reads the one-bit field at position 10 through the shared FieldDef on every access.
            get { return _fieldIOTrackStart.GetValueAsBool(dataValue); }
            set { _fieldIOTrackStart.SetValueAsBool(dataValue, value); }
        }

        [PropertyDisable]
        [PropertyFeel("checkbox")]
        [PropertyValueDisplayedAs(new string[] { "(0x1) (not available on OBDEREN2970)", "(0x0) (not available on OBDEREN2970)" })]
        [SortedProperty(3)]
        [PropertyLook(typeof(PropertyCheckboxLook))]
        [Description("Read only. GPIO_CFG digital input and opendrain output. Reading this bit returns the current state of the GPIO_CFG pin voltage")]
        public bool io_gpio_cfg
        {
            get { return _fieldIOGpioCfg.GetValueAsBool(dataValue); }
            set { _fieldIOGpioCfg.SetValueAsBool(dataValue, value); }
        }

        [PropertyFeel("checkbox")]
        [PropertyValueDisplayedAs(new string[] { "(0x1) (special test mode register)", "(0x0) (special test mode register)" })]
        [PropertyDisable]
        [SortedProperty(4)]
        [PropertyLook(typeof(PropertyCheckboxLook))]
        [Description("Read only. GPIO_CFG digital input and opendrain output. Reading this bit returns the current state of the GPIO_CFG pin voltage")]
        public bool io_i2c_adc_wen
        {
            get { return _fieldIOI2CAdcWden.GetValueAsBool(dataValue); }
            set { _fieldIOI2CAdcWden.SetValueAsBool(dataValue, value); }
        }

        /// <summary>
        /// Editable in the grid, as are io_gpio1, io_gpio0 and both io_cfg entries; the other
        /// checkboxes carry PropertyDisable.
        /// </summary>
        [PropertyFeel("checkbox")]
        [PropertyValueDisplayedAs(new string[] { "(0x1) ALERT pin never asserts", "(0x0) ALERT pin asserts low when one or more FAULT_LA bits are set" })]
        [Description("1 = ALERT pin never asserts (default). \r\n0 = ALERT pin asserts low when one or more FAULT_LA bits are set.")]
        [SortedProperty(5)]
        [PropertyLook(typeof(PropertyCheckboxLook))]
        public bool io_alertb_enb
        {
            get { return _fieldIOAlertbEnb.GetValueAsBool(dataValue); }
            set { _fieldIOAlertbEnb.SetValueAsBool(dataValue, value); }
        }

        [PropertyFeel("checkbox")]
        [PropertyValueDisplayedAs(new string[] { "(0x1) ALERTB pin is high", "(0x0) ALERTB pin is low" })]
        [Description("Mirrors the value of the ALERT pin. Read only.")]
        [PropertyDisable]
        [SortedProperty(6)]
        [PropertyLook(typeof(PropertyCheckboxLook))]
        public bool io_alertb
        {
            get { return _fieldIOAlertb.GetValueAsBool(dataValue); }
            set { _fieldIOAlertb.SetValueAsBool(dataValue, value); }
        }

        /// <summary>
        /// The (0x1) and (0x0) labels carry no other text, so the grid shows only the raw bit value
        /// for this pin.
        /// </summary>
        [PropertyFeel("checkbox")]
        [PropertyValueDisplayedAs(new string[] { "(0x1)", "(0x0)" })]
        [Description("See Io_cfg_1. If the GPIO_CFG pin is pulled-high during a power on reset, Io_gpio_1 is cleared and the GPIO_1 open-drain output will assert low.")]
        [SortedProperty(7)]
        [PropertyLook(typeof(PropertyCheckboxLook))]
        public bool io_gpio1
        {
            get { return _fieldIOGpio1.GetValueAsBool(dataValue); }
            set { _fieldIOGpio1.SetValueAsBool(dataValue, value); }
        }

        [PropertyFeel("checkbox")]
        [PropertyValueDisplayedAs(new string[] { "(0x1)", "(0x0)" })]
        [Description("See Io_cfg_0. If the GPIO_CFG pin is pulled-high during a power on reset, Io_gpio_0 is cleared and the GPIO_0 open-drain output will assert low.")]
        [SortedProperty(8)]
        [PropertyLook(typeof(PropertyCheckboxLook))]
        public bool io_gpio0
        {
            get { return _fieldIOGpio0.GetValueAsBool(dataValue); }
            set { _fieldIOGpio0.SetValueAsBool(dataValue, value); }
        }

        /// <summary>
        /// Two-bit field at position 3 mapped onto e2970iocfg1; each of the four values 0 to 3 has
        /// an enum member, so any bit pattern read back converts to a named entry.
        /// </summary>
        [Description("Io_cfg_1[1:0] is used to confi gure the function of the GPIO_1 pin and IO(Io_gpio_1). \r\n00: Io_gpio_1 = GPIO_1 = Idac_fault. Idac_fault asserts if either IDAC value is faulted (Chn_idac[7:0] = 8’h00 or 8’hff)\r\n01: Io_gpio_1 = GPIO_1 = Idac_fault_bar. Idac_fault_bar is the complement of Idac_fault.\r\n10 = GPIO_1 is a general-purpose opendrain output and mirrors the value written to Io_gpio_1 (default).\r\n11 = GPIO_1 is a general-purpose digital input with Io_gpio_1 = GPIO_1")]
        [SortedProperty(9)]
        public e2970iocfg1 io_cfg_1
        {
            // With both bits of the field set, the field value is 3 and converts to IOInput;
            // writing IOOpenDrainOutput stores 2.
            get { return _fieldIOConfig1.GetValueAsEnum<e2970iocfg1>(dataValue); }
            set { _fieldIOConfig1.SetValueAsEnum<e2970iocfg1>(dataValue, value); }
        }
        /// <summary>
        /// Member values match the two-bit codes repeated in each label, 00 through 11, so
        /// renumbering a member would make its label wrong.
        /// </summary>
        public enum e2970iocfg1 { 
	                [PropertyValueDisplayedAs("(00) Power_good")] IOConfigPowerGood = 0, 
	                [PropertyValueDisplayedAs("(01) Power_good BAR")] IOConfigPowerGoodBar = 1, 
	                [PropertyValueDisplayedAs("(10) open-drain output")] IOOpenDrainOutput=2, 
	                [PropertyValueDisplayedAs("(11) general purpose digital input")] IOInput=3,
                };

        [Description("Io_cfg_0[1:0] is used to confi gure the function of the GPIO_0 pin and IO(Io_gpio_0).\r\n00: Io_gpio_0 = GPIO_0 = Power_good. Power_good asserts high if there are no instantaneous over-voltage or under-voltage faults.\r\n01: Io_gpio_0 = GPIO_0 = Power_good_bar. Power_good_bar is the complement of Power_good.\r\n10: GPIO_0 is a general-purpose open-drain output and mirrors the value written to Io_gpio_0 (default).\r\n11: GPIO_0 is a general-purpose digital input with Io_gpio_0 = GPIO_0")]
        [SortedProperty(10)]
        public e2970iocfg0 io_cfg_0
        {
            get { return _fieldIOConfig0.GetValueAsEnum<e2970iocfg0>(dataValue); }
            set { _fieldIOConfig0.SetValueAsEnum<e2970iocfg0>(dataValue, value); }
        }
        /// <summary>
        /// As with e2970iocfg1, the values 0 to 3 cover every pattern of this two-bit field, and
        /// the labels repeat the codes.
        /// </summary>
        public enum e2970iocfg0
        {
            [PropertyValueDisplayedAs((@"(00) IDAC_fault"))]
            IOIdacFault = 0,
            [PropertyValueDisplayedAs((@"(01) IDAC_fault_bar"))]
            IOIdacFaultBar = 1,
            [PropertyValueDisplayedAs((@"(10) open-drain output"))]
            IOOpenDrainOutput = 2,
            [PropertyValueDisplayedAs((@"(11) general purpose digital input"))]
            IOInput = 3,
        }
        /// <summary>
        /// Overrides the base summary with a fixed prompt; string.Format with no arguments and no
        /// braces returns the text unchanged.
        /// </summary>
        public override string ValueString
        {
            get { return string.Format("Expand for Detail..."); }
        }
    }
}
