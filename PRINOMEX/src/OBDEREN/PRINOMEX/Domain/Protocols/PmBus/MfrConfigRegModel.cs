/*
 * A manufacturer configuration register value is split into named bit fields, each shown as a grid
 * property: nine labelled checkboxes and one two-bit enum. The bit layout lives in static FieldDef
 * objects built once by createFields and shared by every instance. The base constructor receives
 * them through calcFields. Each property then reads or writes its own slice of the inherited
 * dataValue through its FieldDef, so no state is kept per property.
 */
using System.ComponentModel;
using VisualHint.SmartPropertyGrid;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    #region mfr_config register model
    [TypeConverter(typeof(HexFieldsRegConverter))]
    public class MfrConfigRegModel : RegisterModelBase
    {
        /// <summary>
        /// The four reserved fields take part in the Append sequence and the field array but have
        /// no property, so they are never shown or edited.
        /// </summary>
        static FieldDef fieldReserved15 = null;
        static FieldDef fieldReserved14 = null;
        static FieldDef fieldReserved13 = null;
        static FieldDef fieldReserved12 = null;
        static FieldDef fieldSupervisorIsLoRes = null;
        static FieldDef fieldAdcIsHiRes = null;
        static FieldDef fieldUseControl1 = null;
        static FieldDef fieldServoContinuous = null;
        static FieldDef fieldServoOnWarn = null;
        static FieldDef fieldDacMode = null;
        static FieldDef fieldVoenWpuEn = null;
        static FieldDef fieldVoenWpdEn = null;
        static FieldDef fieldDacGain25 = null;
        static FieldDef fieldDacPolarityIsNonInverting = null;
        /// <summary>
        /// Guards createFields so the FieldDefs are built on the first construction only; all later
        /// instances share the same objects.
        /// </summary>
        static bool _createdFields = false;

        /// <summary>
        /// calcFields runs as the base-constructor argument, before the base constructor runs, so
        /// the field layout exists by the time the base receives it.
        /// </summary>
        public MfrConfigRegModel(FieldValuePair fvp)
            : base("MFR_CONFIG", fvp, calcFields())
        {
        }
        
        /// <summary>
        /// Overwritten with a fresh array on each construction; the array holds the same shared
        /// FieldDef objects each time.
        /// </summary>
        static FieldDef[] _fieldDefs = null;
        static FieldDef[] calcFields()
        {
            // Must come first: before createFields runs, the static fields are null and the array
            // would hold nulls.
            createFields();
            // Array order mirrors the Append order in createFields, starting from position 15.
            _fieldDefs =
                new FieldDef[] 
                { fieldReserved15, fieldReserved14, 
                    fieldReserved13, fieldReserved12, fieldSupervisorIsLoRes, 
                    fieldAdcIsHiRes, fieldUseControl1, fieldServoContinuous, 
                    fieldServoOnWarn, fieldDacMode, fieldVoenWpuEn, fieldVoenWpdEn, 
                    fieldDacGain25, fieldDacPolarityIsNonInverting };
            return _fieldDefs;
        }

        /// <summary>
        /// Each PropertyValueDisplayedAs lists the label for true (0x1) first and false (0x0)
        /// second, the same order on every checkbox below.
        /// </summary>
        [PropertyFeel("checkbox")]
        [PropertyValueDisplayedAs(new string[] { "(0x1) Supervisor is lo-res", "(0x0) Supervisor is hi-res" })]
        [Description("this is a sub-field description")]
        [DisplayName("supervisor_lo_res")]
        [PropertyLook(typeof(PropertyCheckboxLook))]
        [SortedProperty(1)]

        public bool SupervisorIsLoRes
        {
            // Reads the bit from the instance's dataValue on each access, so the checkbox always
            // reflects the current register contents rather than a cached bool.
            get { return fieldSupervisorIsLoRes.GetValueAsBool(dataValue); }
            set { fieldSupervisorIsLoRes.SetValueAsBool(dataValue, value); }
        }

        [PropertyFeel("checkbox")]
        [PropertyValueDisplayedAs(new string[] { "(0x1) ADC is hi-res", "(0x0) ADC is lo-res" })]
        [Description("this is a sub-field description")]
        [DisplayName("adc_hi_res")]
        [PropertyLook(typeof(PropertyCheckboxLook))]
        [SortedProperty(2)]
        public bool AdcIsHiRes
        {
            get { return fieldAdcIsHiRes.GetValueAsBool(dataValue); }
            set { fieldAdcIsHiRes.SetValueAsBool(dataValue, value); }
        }

        [PropertyFeel("checkbox")]
        [PropertyValueDisplayedAs(new string[] { "(0x1) use CONTROL1", "(0x0) use CONTROL0" })]
        [Description("this is a sub-field description")]
        [DisplayName("use_control_1")]
        [PropertyLook(typeof(PropertyCheckboxLook))]
        [SortedProperty(3)]
        public bool UseControl1
        {
            get { return fieldUseControl1.GetValueAsBool(dataValue); }
            set { fieldUseControl1.SetValueAsBool(dataValue, value); }
        }

        [PropertyLook(typeof(PropertyCheckboxLook))]
        [PropertyFeel("checkbox")]
        [PropertyValueDisplayedAs(new string[] { "(0x1) Servo Continuously", "(0x0) Do NOT servo continuously" })]
        [Description("this is a sub-field description")]
        [DisplayName("servo_continuous")]
        [SortedProperty(4)]
        public bool ServoContinuous
        {
            get { return fieldServoContinuous.GetValueAsBool(dataValue); }
            set { fieldServoContinuous.SetValueAsBool(dataValue, value); }
        }

        [PropertyFeel("checkbox")]
        [PropertyValueDisplayedAs(new string[] { "(0x1) Servo on warning", "(0x0) Do NOT servo on warning" })]
        [Description("this is a sub-field description")]
        [DisplayName("servo_on_warn")]
        [PropertyLook(typeof(PropertyCheckboxLook))]
        [SortedProperty(5)]
        public bool ServoOnWarn
        {
            get { return fieldServoOnWarn.GetValueAsBool(dataValue); }
            set { fieldServoOnWarn.SetValueAsBool(dataValue, value); }
        }

        /// <summary>
        /// No checkbox attributes here, since this is the two-bit field mapped onto the eDacMode
        /// enum declared in another type.
        /// </summary>
        [Description("this is a sub-field2 description")]
        [DisplayName("dac_mode")]
        [SortedProperty(6)]
        public QuanelinObderen2978MfrConfigDataValue.eDacMode DacMode
        {
            // Getter and setter go through the same FieldDef, so a member set here appears in
            // dataValue and a value loaded into dataValue shows up as a member.
            get { return fieldDacMode.GetValueAsEnum<QuanelinObderen2978MfrConfigDataValue.eDacMode>(dataValue); }
            set
            {
                fieldDacMode.SetValueAsEnum<QuanelinObderen2978MfrConfigDataValue.eDacMode>(dataValue, value);
            }
        }

        /// <summary>
        /// The SortedProperty numbers 1 to 10 fix the display order in the grid, independent of
        /// declaration order.
        /// </summary>
        [PropertyLook(typeof(PropertyCheckboxLook))]
        [SortedProperty(7)]

        [Description("this is a sub-field description")]
        [PropertyFeel("checkbox")]
        [PropertyValueDisplayedAs(new string[] { "(0x1) enable weak pullup on voen", "(0x0) Do NOT enable weak pullup on voen" })]
        [DisplayName("voen_wpu_en")]
        public bool VoenWpuEn
        {
            get { return fieldVoenWpuEn.GetValueAsBool(dataValue); }
            set { fieldVoenWpuEn.SetValueAsBool(dataValue, value); }
        }
        [PropertyLook(typeof(PropertyCheckboxLook))]
        [PropertyValueDisplayedAs(new string[] { "(0x1) enable weak pulldown on voen", "(0x0) Do NOT enable weak pulldown on voen" })]
        [Description("this is a sub-field description")]
        [PropertyFeel("checkbox")]
        [SortedProperty(8)]
        [DisplayName("voen_wpd_en")]
        public bool VoenWpdEn
        {
            get { return fieldVoenWpdEn.GetValueAsBool(dataValue); }
            set { fieldVoenWpdEn.SetValueAsBool(dataValue, value); }
        }

        [PropertyLook(typeof(PropertyCheckboxLook))]
        [PropertyFeel("checkbox")]
        [PropertyValueDisplayedAs(new string[] { "(0x1) Dac gain is 2.5V", "(0x0) DAC gain is 1.25V" })]
        [Description("this is a sub-field description")]
        [SortedProperty(9)]
        [DisplayName("dac_gain_high")]
        public bool DacGainIs25
        {
            get { return fieldDacGain25.GetValueAsBool(dataValue); }
            set { fieldDacGain25.SetValueAsBool(dataValue, value); }
        }

        [PropertyLook(typeof(PropertyCheckboxLook))]
        [PropertyFeel("checkbox")]
        [SortedProperty(10)]
        [PropertyValueDisplayedAs(new string[] { "(0x1) Dac polarity is non-inverting", "(0x0) DAC polarity is inverting" })]
        [Description("this is a sub-field description")]
        [DisplayName("dac_pol")]
        public bool DacPolarityIsNonInverting
        {
            get { return fieldDacPolarityIsNonInverting.GetValueAsBool(dataValue); }
            set { fieldDacPolarityIsNonInverting.SetValueAsBool(dataValue, value); }
        }

        static void createFields()
        {
            if(_createdFields)
                return;
            // start is passed by ref so each Append can move it on for the next field. The widths
            // add up to 15: four reserved bits, five flags, the two-bit DacMode and four more
            // flags. Reordering or resizing one call moves every field after it.
            int start = 15;
            fieldReserved15 = FieldDef.Append(ref start, 1);
            fieldReserved14 = FieldDef.Append(ref start, 1);
            fieldReserved13 = FieldDef.Append(ref start, 1);
            fieldReserved12 = FieldDef.Append(ref start, 1);
            fieldSupervisorIsLoRes = FieldDef.Append(ref start, 1);
            fieldAdcIsHiRes = FieldDef.Append(ref start, 1);
            fieldUseControl1 = FieldDef.Append(ref start, 1);
            fieldServoContinuous = FieldDef.Append(ref start, 1);
            fieldServoOnWarn = FieldDef.Append(ref start, 1);
            // The only two-bit field, matching the enum-typed DacMode property.
            fieldDacMode = FieldDef.Append(ref start, 2);
            fieldVoenWpuEn = FieldDef.Append(ref start, 1);
            fieldVoenWpdEn = FieldDef.Append(ref start, 1);
            fieldDacGain25 = FieldDef.Append(ref start, 1);
            fieldDacPolarityIsNonInverting = FieldDef.Append(ref start, 1);
            // Set last, after every field exists, so an exception partway through leaves the flag
            // false and the next construction rebuilds all fields.
            _createdFields = true;
        }
    }
    #endregion
}
