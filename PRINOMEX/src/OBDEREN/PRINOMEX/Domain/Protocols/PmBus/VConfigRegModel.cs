/*
 * Presents a 16-bit channel configuration word with six reserved upper bits as typed properties
 * for a SmartPropertyGrid editor. Static FieldDef objects locate each field. Every property getter
 * and setter passes the inherited dataValue to its FieldDef, so the grid edits the word in place.
 * Besides ValueString and ToString for display, it overrides VerificationMask to cover the ten
 * defined bits, and ExtraLtProdFields to emit a name, a bit label and a value for the range and
 * for both polarity fields. The constructor gives the base class a channel-based register name and
 * the field table from calcFields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using VisualHint.SmartPropertyGrid;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// Format: (From datasheet: see TABLE-3)
    /// Code: b[15:0] (V3: These bits come from the registers CONFIG1, CONFIG2, CONFIG3)
    /// HighComp (Note: Packaging and Alert issue: Alertpin does not change) A2,A1,A0,MODE=1,Vx=V2
    /// LowComp (Note: Packaging and Alert issue: Alert pin does not change) A2,A1,A0,MODE=1,Vx=V1
    /// (Datasheet: see TABLE-19, TABLE-23)
    /// </summary>
    [TypeConverter(typeof(HexFieldsRegConverter))]
    public class VConfigRegModel : RegisterModelBase, I293xRange
    {
        /// <summary>
        /// Each FieldDef takes the field's top bit and its width: (15, 6) spans b[15:10] and (9, 2)
        /// spans b[9:8]. The ten fields add up to 6 + 2 + 8 = 16 bits.
        /// </summary>
        static FieldDef fieldReserved = new FieldDef(15, 6); //b[15:10]
        static FieldDef fieldRange = new FieldDef(9, 2); //b[9:8]
        static FieldDef fieldPolarityHighComp = new FieldDef(7, 1); //b[7]
        static FieldDef fieldPolarityLowComp = new FieldDef(6, 1); //b[6]
        static FieldDef fieldMapHighCompToGpio3 = new FieldDef(5, 1); //b[5]
        static FieldDef fieldMapHighCompToGpio2 = new FieldDef(4, 1); //b[4]
        static FieldDef fieldMapHighCompToGpio1 = new FieldDef(3, 1); //b[3]
        static FieldDef fieldMapLowCompToGpio3 = new FieldDef(2, 1); //b[2]
        static FieldDef fieldMapLowCompToGpio2 = new FieldDef(1, 1); //b[1]
        static FieldDef fieldMapLowCompToGpio1 = new FieldDef(0, 1); //b[0]
        /// <summary>
        /// Static and shared by all instances; calcFields reassigns it on every construction.
        /// </summary>
        private static FieldDef[] _fieldDefs;
        /// <summary>
        /// Channel number used by ExtraLtProdFields to build its V-numbered names.
        /// </summary>
        private e2933Chan _chan;

        /// <summary>
        /// The register name is the channel enum's name followed by "_CONFIG"; fvp goes to the base
        /// constructor unchanged.
        /// </summary>
        public VConfigRegModel(e2933Chan chan, FieldValuePair fvp)
            : base(String.Format("{0}_CONFIG", chan), fvp, calcFields())
        {            
            _chan = chan;
        }
        /// <summary>
        /// 0x3FF sets b[9:0], the defined fields, and leaves out the reserved b[15:10].
        /// </summary>
        public override ushort VerificationMask { get { return 0x3FF; } }
        /// <summary>
        /// Returns ten strings in a fixed order: the mask text, then a name, bit label and value
        /// for Range, then the same three for high polarity and for low polarity.
        /// </summary>
        public override List<string> ExtraLtProdFields
        {
            get
            {
                // The names count channels from 1, so an enum value of 0 gives "V1".
                int chan = ((int)_chan + 1);
                string zPolarityHighName = String.Format("V{0} High Polarity", chan);
                string zPolarityLowName = String.Format("V{0} Low Polarity", chan);
                string zRangeName = String.Format("V{0} Range", chan);
                // Example: channel value 2, a Range whose integer value is 1, high polarity set
                // and low polarity clear give "0x03FF", "V3 Range", "D[9]-D[8]", "1", "V3 High
                // Polarity", "D[7]", "1", "V3 Low Polarity", "D[6]", "0". The leading mask text
                // names the same bits as VerificationMask.
                return new List<String> { "0x03FF", zRangeName, String.Format("D[9]-D[8]"), ((int)Range).ToString(), zPolarityHighName, String.Format("D[7]"), PolarityHighCompIsOV ? "1" : "0", zPolarityLowName, String.Format("D[6]"), PolarityLowCompIsOV ? "1" : "0"};
            }
        }

        /// <summary>
        /// Must be static because it runs inside the base-constructor call, before instance members
        /// are usable; its result is the field table the base class receives.
        /// </summary>
        private static FieldDef[] calcFields()
        {
            _fieldDefs = new FieldDef[] { 
                fieldReserved, 
                fieldRange,
                fieldPolarityHighComp,
                fieldPolarityHighComp,
                fieldPolarityLowComp,
                fieldMapHighCompToGpio3,
                fieldMapHighCompToGpio2,
                fieldMapHighCompToGpio1,
                fieldMapLowCompToGpio3,
                fieldMapLowCompToGpio2,
                fieldMapLowCompToGpio1,
            };
            return _fieldDefs;
        }
        #region PROPERTIES

        /// <summary>
        /// Display-only: fixed text with no setter, so b[15:10] is never touched through this
        /// property. The sort numbers run from 1 here to 10 at b[0], so the grid lists the fields
        /// from the top of the word down.
        /// </summary>
        [Description("b[15:10] 'Reserved': ignore")]
        [SortedPropertyAttribute(1)]
        [PropertyDisable]
        public string RESERVED15_10 { get { return "Reserved"; } }

        /// <summary>
        /// Read and written as eRange through the generic enum helpers; ExtraLtProdFields and
        /// ValueString both depend on this decode.
        /// </summary>
        [Description("b[9:8] 'Range': 00=High Range, 01=Low Range, \r\n10&11=Adjustable Range. Factory defaults are 00 on V1-V3 and 01 on V4-V6")]
        [SortedPropertyAttribute(2)]
        [DisplayName("range")]
        public eRange Range { get { return fieldRange.GetValueAsEnum<eRange>(dataValue); } set { fieldRange.SetValueAsEnum<eRange>(dataValue, value); } }

        /// <summary>
        /// True means b[7] is 1, shown as positive polarity (OV); ExtraLtProdFields writes it out
        /// as "1" or "0".
        /// </summary>
        [Description("b[7] 'Polarity high comp': b[6]=1 for positive polarity \r\n(OV), b[6]=0 for negative polarity (UV). Factory default=1")]
        [SortedPropertyAttribute(3)]
        [PropertyFeel("checkbox")]
        [PropertyLook(typeof(PropertyCheckboxLook))]
        [DisplayName("polarity_high_comp")]
        [PropertyValueDisplayedAs(new string[] { "(1'b 1) positive polarity (OV)", "(1'b 0) negative polarity (UV)" })]
        public Boolean PolarityHighCompIsOV { get { return fieldPolarityHighComp.GetValueAsBool(dataValue); } set { fieldPolarityHighComp.SetValueAsBool(dataValue, value); } }

        /// <summary>
        /// Backed by b[6] through fieldPolarityLowComp and reported in ExtraLtProdFields as the low
        /// polarity value.
        /// </summary>
        [Description("b[7] 'Polarity high comp': b[6]=1 for positive polarity \r\n(OV), b[6]=0 for negative polarity (UV). Factory default=0")]
        [SortedPropertyAttribute(4)]
        [PropertyFeel("checkbox")]
        [PropertyLook(typeof(PropertyCheckboxLook))]
        [DisplayName("polarity_low_comp")]
        [PropertyValueDisplayedAs(new string[] { "(1'b 1) positive polarity (OV)", "(1'b 0) negative polarity (UV)" })]
        public Boolean PolarityLowCompIsOV { get { return fieldPolarityLowComp.GetValueAsBool(dataValue); } set { fieldPolarityLowComp.SetValueAsBool(dataValue, value); } }

        /// <summary>
        /// The six GPIO mapping properties follow one pattern: b[5] to b[3] map the high comparator
        /// to GPIO3, GPIO2 and GPIO1, and b[2] to b[0] do the same for the low comparator.
        /// </summary>
        [Description("b[5] 'map_high_comp_to_gpio3': b[5]=1 GPIO3 responds to tripping of high comp. b[5]=0 GPIO3 ignores tripping of high comp")]
        [SortedPropertyAttribute(5)]
        [PropertyFeel("checkbox")]
        [PropertyLook(typeof(PropertyCheckboxLook))]
        [DisplayName("map_high_comp_to_gpio3")]
        [PropertyValueDisplayedAs(new string[] { "(1'b 1) GPIO3 will respond to tripping of high comp", "(1'b 0) GPIO3 will ignore tripping of high comp" })]
        public Boolean MapHighCompToGpio3 { get { return fieldMapHighCompToGpio3.GetValueAsBool(dataValue); } set { fieldMapHighCompToGpio3.SetValueAsBool(dataValue, value); } }

        [Description("b[4] 'map_high_comp_to_gpio2': b[4]=1 GPIO2 responds to tripping of high comp. b[4]=0 GPIO2 ignores tripping of high comp")]
        [SortedPropertyAttribute(6)]
        [PropertyFeel("checkbox")]
        [PropertyLook(typeof(PropertyCheckboxLook))]
        [DisplayName("map_high_comp_to_gpio2")]
        [PropertyValueDisplayedAs(new string[] { "(1'b 1) GPIO2 will respond to tripping of high comp", "(1'b 0) GPIO2 will ignore tripping of high comp" })]
        public Boolean MapHighCompToGpio2 { get { return fieldMapHighCompToGpio2.GetValueAsBool(dataValue); } set { fieldMapHighCompToGpio2.SetValueAsBool(dataValue, value); } }

        [Description("b[3] 'map_high_comp_to_gpio1': b[3]=1 GPIO1 responds to tripping of high comp. b[3]=0 GPIO1 ignores tripping of high comp")]
        [SortedPropertyAttribute(7)]
        [PropertyFeel("checkbox")]
        [PropertyLook(typeof(PropertyCheckboxLook))]
        [DisplayName("map_high_comp_to_gpio1")]
        [PropertyValueDisplayedAs(new string[] { "(1'b 1) GPIO1 will respond to tripping of high comp", "(1'b 0) GPIO1 will ignore tripping of high comp" })]
        public Boolean MapHighCompToGpio1 { get { return fieldMapHighCompToGpio1.GetValueAsBool(dataValue); } set { fieldMapHighCompToGpio1.SetValueAsBool(dataValue, value); } }

        [Description("b[2] 'map_low_comp_to_gpio3': b[2]=1 GPIO3 responds to tripping of low comp. b[2]=0 GPIO3 ignores tripping of low comp")]
        [SortedPropertyAttribute(8)]
        [PropertyFeel("checkbox")]
        [PropertyLook(typeof(PropertyCheckboxLook))]
        [DisplayName("map_low_comp_to_gpio3")]
        [PropertyValueDisplayedAs(new string[] { "(1'b 1) GPIO3 will respond to tripping of low comp", "(1'b 0) GPIO3 will ignore tripping of low comp" })]
        public Boolean MapLowCompToGpio3 { get { return fieldMapLowCompToGpio3.GetValueAsBool(dataValue); } set { fieldMapLowCompToGpio3.SetValueAsBool(dataValue, value); } }

        [Description("b[1] 'map_low_comp_to_gpio2': b[1]=1 GPIO2 responds to tripping of low comp. b[1]=0 GPIO2 ignores tripping of low comp")]
        [SortedPropertyAttribute(9)]
        [PropertyFeel("checkbox")]
        [PropertyLook(typeof(PropertyCheckboxLook))]
        [DisplayName("map_low_comp_to_gpio2")]
        [PropertyValueDisplayedAs(new string[] { "(1'b 1) GPIO2 will respond to tripping of low comp", "(1'b 0) GPIO2 will ignore tripping of low comp" })]
        public Boolean MapLowCompToGpio2 { get { return fieldMapLowCompToGpio2.GetValueAsBool(dataValue); } set { fieldMapLowCompToGpio2.SetValueAsBool(dataValue, value); } }

        [Description("b[0] 'map_low_comp_to_gpio1': b[0]=1 GPIO1 responds to tripping of low comp. b[0]=0 GPIO1 ignores tripping of low comp")]
        [SortedPropertyAttribute(10)]
        [PropertyFeel("checkbox")]
        [PropertyLook(typeof(PropertyCheckboxLook))]
        [DisplayName("map_low_comp_to_gpio1")]
        [PropertyValueDisplayedAs(new string[] { "(1'b 1) GPIO1 will respond to tripping of low comp", "(1'b 0) GPIO1 will ignore tripping of low comp" })]
        public Boolean MapLowCompToGpio1 { get { return fieldMapLowCompToGpio1.GetValueAsBool(dataValue); } set { fieldMapLowCompToGpio1.SetValueAsBool(dataValue, value); } }

        /// <summary>
        /// Summary built from the range field only: eRange.HighRange gives "High Range...", and
        /// both adjustable codes give "Precision Range...".
        /// </summary>
        public override string ValueString
        {
            get
            {
                String output = "";
                switch (Range)
                {
                    case eRange.HighRange:
                        output = "High Range";
                        break;
                    case eRange.LowRange:
                        output = "Low Range";
                        break;
                    case eRange.AdjustableRange10:
                    case eRange.AdjustableRange11:
                        output = "Precision Range";
                        break;
                    // Reached only when the decoded value matches none of the four named cases;
                    // the getter then throws instead of returning text.
                    default:
                        throw (new NotImplementedException("Invalid eRange"));

                }
                return output + "...";
            }
        }
        #endregion

        /// <summary>
        /// Prints the whole word, reserved bits included, as four upper-case hex digits: 0x0180
        /// prints as "(0x0180)".
        /// </summary>
        public override string ToString()
        {
            return String.Format("(0x{0:X4})", dataValue.WordValue.EntireWord);
        }
    }
}
