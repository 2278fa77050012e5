/*
 * Presents one 16-bit channel configuration word as typed properties for a SmartPropertyGrid
 * editor, with three comparator-to-CMP# control bits above the range field. Static FieldDef
 * objects give each field's position. Every property getter and setter passes the inherited
 * dataValue to its FieldDef, so an edit in the grid changes the word in place and a read shows its
 * current bits. The constructor gives the base class a register name built from the channel and
 * the field table from calcFields, which runs before the constructor body. ValueString summarises
 * the range field and ToString prints the whole word in hex.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using VisualHint.SmartPropertyGrid;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// Format: (From datasheet: see TABLE-3)
    /// Code: b[15:0] (obderen2936b: These bits come from the registers CONFIG1, CONFIG2, CONFIG3)
    /// HighComp (obderen2936b:Alert pin changes on V2)       A2,A1,A0,MODE=1,Vx=V2
    /// LowComp (obderen2936b:Alert pin changes on V1)        A2,A1,A0,MODE=1,Vx=V1
    /// (Datasheet: see TABLE-21, TABLE-25)
    /// </summary>
    [TypeConverter(typeof(HexFieldsRegConverter))]
    public class VConfigObderen2936RegModel : RegisterModelBase, I293xRange
    {
        /// <summary>
        /// Each FieldDef takes the field's top bit and its width in bits, as the trailing notes
        /// show: (15, 3) spans b[15:13] and (9, 2) spans b[9:8]. The thirteen fields here add up to
        /// 3 + 3 + 2 + 8 = 16 bits, so every bit of the word belongs to exactly one field.
        /// </summary>
        static FieldDef fieldReserved = new FieldDef(15, 3); //b[15:13]
        static FieldDef fieldLatchCmpNOutput = new FieldDef(12, 1); //b[12]
        static FieldDef fieldMapHighCompToCmpN = new FieldDef(11, 1); //b[11]
        static FieldDef fieldMapLowCompToCmpN = new FieldDef(10, 1); //b[10]
        /// <summary>
        /// Two bits wide, so four raw codes are possible; the range property and ValueString decode
        /// them into eRange.
        /// </summary>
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
        /// Static, so one array is shared by every instance; calcFields rebuilds and reassigns it
        /// each time an instance is constructed.
        /// </summary>
        private static FieldDef[] _fieldDefs;
        /// <summary>
        /// Channel this register belongs to, stored from the constructor argument.
        /// </summary>
        e2933Chan _chan;
        /// <summary>
        /// The register name is the channel enum's name followed by "_CONFIG"; fvp is handed to the
        /// base constructor unchanged.
        /// </summary>
        public VConfigObderen2936RegModel(e2933Chan chan, FieldValuePair fvp)
            : base(String.Format("{0}_CONFIG", chan), fvp, calcFields())
        {
            _chan = chan;
        }

        /// <summary>
        /// Must be static because it is called in the base-constructor argument list, where
        /// instance members cannot yet be used. Its return value is the field table the base class
        /// receives.
        /// </summary>
        private static FieldDef[] calcFields()
        {
            _fieldDefs = new FieldDef[] { 
                fieldReserved, 
                fieldLatchCmpNOutput,
                fieldMapHighCompToCmpN,
                fieldMapLowCompToCmpN,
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
        /// Display-only placeholder: the getter returns fixed text and there is no setter, so
        /// b[15:13] is never read or written through this property. The SortedPropertyAttribute
        /// numbers run from 1 here to 13 at b[0], so the grid lists the fields from the top of the
        /// word down.
        /// </summary>
        [Description("b[15:13] 'Reserved': ignore")]
        [SortedPropertyAttribute(1)]
        [PropertyDisable]
        public string RESERVED15_13 { get { return "Reserved"; } }

        /// <summary>
        /// As with every checkbox property here, the first label describes the bit at 1 and the
        /// second the bit at 0; the value is read from and written to b[12] of dataValue through
        /// its FieldDef.
        /// </summary>
        [Description("b[12] 'latch_cmpn_output': b[12]=1 CMP# output will be latched. b[12]=0 CMP# output will NOT be latched")]
        [SortedPropertyAttribute(2)]
        [PropertyFeel("checkbox")]
        [PropertyLook(typeof(PropertyCheckboxLook))]
        [DisplayName("latch_cmpn_output")]
        [PropertyValueDisplayedAs(new string[] { "(1'b 1) CMP# output will be latched", "(1'b 0) CMP# output will NOT be latched" })]
        public Boolean LatchCmpNOutput { get { return fieldLatchCmpNOutput.GetValueAsBool(dataValue); } set { fieldLatchCmpNOutput.SetValueAsBool(dataValue, value); } }

        /// <summary>
        /// True when b[11] is 1; setting it writes only that bit and leaves the rest of the word as
        /// it was.
        /// </summary>
        [Description("b[11] 'map_high_comp_to_cmpn': b[11]=1 High Comp will be mapped to CMP#. b[11]=0 High Comp will NOT be mapped to CMP#")]
        [SortedPropertyAttribute(3)]
        [PropertyFeel("checkbox")]
        [PropertyLook(typeof(PropertyCheckboxLook))]
        [DisplayName("map_high_comp_to_cmpn")]
        [PropertyValueDisplayedAs(new string[] { "(1'b 1) High Comp will be mapped to CMP#", "(1'b 0) High Comp will NOT be mapped to CMP#" })]
        public Boolean MapHighCompToCmpn { get { return fieldMapHighCompToCmpN.GetValueAsBool(dataValue); } set { fieldMapHighCompToCmpN.SetValueAsBool(dataValue, value); } }

        /// <summary>
        /// Reads and writes b[10], the low comparator's CMP# mapping bit.
        /// </summary>
        [Description("b[10] 'map_hi_comp_to_cmpn': b[10]=1 Low Comp will be mapped to CMP#. b[10]=0 Low Comp will NOT be mapped to CMP#")]
        [SortedPropertyAttribute(4)]
        [PropertyFeel("checkbox")]
        [PropertyLook(typeof(PropertyCheckboxLook))]
        [DisplayName("map_low_comp_to_cmpn")]
        [PropertyValueDisplayedAs(new string[] { "(1'b 1) Low Comp will be mapped to CMP#", "(1'b 0) Low Comp will NOT be mapped to CMP#" })]
        public Boolean MapLowCompToCmpn { get { return fieldMapLowCompToCmpN.GetValueAsBool(dataValue); } set { fieldMapLowCompToCmpN.SetValueAsBool(dataValue, value); } }

        /// <summary>
        /// Decoded into eRange by the generic enum helpers, and set the same way, so only values of
        /// that enum can be written into b[9:8].
        /// </summary>
        [Description("b[9:8] 'Range': 00=High Range, 01=Low Range, \r\n10&11=Adjustable Range. Factory defaults are 00 on V1-V3 and 01 on V4-V6")]
        [SortedPropertyAttribute(5)]
        [DisplayName("range")]
        public eRange Range { get { return fieldRange.GetValueAsEnum<eRange>(dataValue); } set { fieldRange.SetValueAsEnum<eRange>(dataValue, value); } }

        /// <summary>
        /// True means b[7] is 1, which the grid shows as positive polarity (OV); false shows
        /// negative polarity (UV).
        /// </summary>
        [Description("b[7] 'Polarity high comp': b[6]=1 for positive polarity \r\n(OV), b[6]=0 for negative polarity (UV). Factory default=1")]
        [SortedPropertyAttribute(6)]
        [PropertyFeel("checkbox")]
        [PropertyLook(typeof(PropertyCheckboxLook))]
        [DisplayName("polarity_high_comp")]
        [PropertyValueDisplayedAs(new string[] { "(1'b 1) positive polarity (OV)", "(1'b 0) negative polarity (UV)" })]
        public Boolean PolarityHighCompIsOV { get { return fieldPolarityHighComp.GetValueAsBool(dataValue); } set { fieldPolarityHighComp.SetValueAsBool(dataValue, value); } }

        /// <summary>
        /// Backed by b[6] through fieldPolarityLowComp, with the same OV and UV labels as the high
        /// comparator.
        /// </summary>
        [Description("b[7] 'Polarity high comp': b[6]=1 for positive polarity \r\n(OV), b[6]=0 for negative polarity (UV). Factory default=0")]
        [SortedPropertyAttribute(7)]
        [PropertyFeel("checkbox")]
        [PropertyLook(typeof(PropertyCheckboxLook))]
        [DisplayName("polarity_low_comp")]
        [PropertyValueDisplayedAs(new string[] { "(1'b 1) positive polarity (OV)", "(1'b 0) negative polarity (UV)" })]
        public Boolean PolarityLowCompIsOV { get { return fieldPolarityLowComp.GetValueAsBool(dataValue); } set { fieldPolarityLowComp.SetValueAsBool(dataValue, value); } }

        /// <summary>
        /// The six GPIO mapping properties, b[5] down to b[0], follow one pattern: the high
        /// comparator's bits for GPIO3, GPIO2 and GPIO1 first, then the low comparator's bits in
        /// the same order.
        /// </summary>
        [Description("b[5] 'map_high_comp_to_gpio3': b[5]=1 GPIO3 responds to tripping of high comp. b[5]=0 GPIO3 ignores tripping of high comp")]
        [SortedPropertyAttribute(8)]
        [PropertyFeel("checkbox")]
        [PropertyLook(typeof(PropertyCheckboxLook))]
        [DisplayName("map_high_comp_to_gpio3")]
        [PropertyValueDisplayedAs(new string[] { "(1'b 1) GPIO3 will respond to tripping of high comp", "(1'b 0) GPIO3 will ignore tripping of high comp" })]
        public Boolean MapHighCompToGpio3 { get { return fieldMapHighCompToGpio3.GetValueAsBool(dataValue); } set { fieldMapHighCompToGpio3.SetValueAsBool(dataValue, value); } }

        [Description("b[4] 'map_high_comp_to_gpio2': b[4]=1 GPIO2 responds to tripping of high comp. b[4]=0 GPIO2 ignores tripping of high comp")]
        [SortedPropertyAttribute(9)]
        [PropertyFeel("checkbox")]
        [PropertyLook(typeof(PropertyCheckboxLook))]
        [DisplayName("map_high_comp_to_gpio2")]
        [PropertyValueDisplayedAs(new string[] { "(1'b 1) GPIO2 will respond to tripping of high comp", "(1'b 0) GPIO2 will ignore tripping of high comp" })]
        public Boolean MapHighCompToGpio2 { get { return fieldMapHighCompToGpio2.GetValueAsBool(dataValue); } set { fieldMapHighCompToGpio2.SetValueAsBool(dataValue, value); } }

        [Description("b[3] 'map_high_comp_to_gpio1': b[3]=1 GPIO1 responds to tripping of high comp. b[3]=0 GPIO1 ignores tripping of high comp")]
        [SortedPropertyAttribute(10)]
        [PropertyFeel("checkbox")]
        [PropertyLook(typeof(PropertyCheckboxLook))]
        [DisplayName("map_high_comp_to_gpio1")]
        [PropertyValueDisplayedAs(new string[] { "(1'b 1) GPIO1 will respond to tripping of high comp", "(1'b 0) GPIO1 will ignore tripping of high comp" })]
        public Boolean MapHighCompToGpio1 { get { return fieldMapHighCompToGpio1.GetValueAsBool(dataValue); } set { fieldMapHighCompToGpio1.SetValueAsBool(dataValue, value); } }

        [Description("b[2] 'map_low_comp_to_gpio3': b[2]=1 GPIO3 responds to tripping of low comp. b[2]=0 GPIO3 ignores tripping of low comp")]
        [SortedPropertyAttribute(11)]
        [PropertyFeel("checkbox")]
        [PropertyLook(typeof(PropertyCheckboxLook))]
        [DisplayName("map_low_comp_to_gpio3")]
        [PropertyValueDisplayedAs(new string[] { "(1'b 1) GPIO3 will respond to tripping of low comp", "(1'b 0) GPIO3 will ignore tripping of low comp" })]
        public Boolean MapLowCompToGpio3 { get { return fieldMapLowCompToGpio3.GetValueAsBool(dataValue); } set { fieldMapLowCompToGpio3.SetValueAsBool(dataValue, value); } }

        [Description("b[1] 'map_low_comp_to_gpio2': b[1]=1 GPIO2 responds to tripping of low comp. b[1]=0 GPIO2 ignores tripping of low comp")]
        [SortedPropertyAttribute(12)]
        [PropertyFeel("checkbox")]
        [PropertyLook(typeof(PropertyCheckboxLook))]
        [DisplayName("map_low_comp_to_gpio2")]
        [PropertyValueDisplayedAs(new string[] { "(1'b 1) GPIO2 will respond to tripping of low comp", "(1'b 0) GPIO2 will ignore tripping of low comp" })]
        public Boolean MapLowCompToGpio2 { get { return fieldMapLowCompToGpio2.GetValueAsBool(dataValue); } set { fieldMapLowCompToGpio2.SetValueAsBool(dataValue, value); } }

        /// <summary>
        /// Lowest bit of the word; with the other twelve fields it completes the 16-bit layout.
        /// </summary>
        [Description("b[0] 'map_low_comp_to_gpio1': b[0]=1 GPIO1 responds to tripping of low comp. b[0]=0 GPIO1 ignores tripping of low comp")]
        [SortedPropertyAttribute(13)]
        [PropertyFeel("checkbox")]
        [PropertyLook(typeof(PropertyCheckboxLook))]
        [DisplayName("map_low_comp_to_gpio1")]
        [PropertyValueDisplayedAs(new string[] { "(1'b 1) GPIO1 will respond to tripping of low comp", "(1'b 0) GPIO1 will ignore tripping of low comp" })]
        public Boolean MapLowCompToGpio1 { get { return fieldMapLowCompToGpio1.GetValueAsBool(dataValue); } set { fieldMapLowCompToGpio1.SetValueAsBool(dataValue, value); } }

        /// <summary>
        /// Builds a short summary from the range field alone: for example, a range of
        /// eRange.LowRange gives "Low Range...". Both adjustable codes share the label "Precision
        /// Range".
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
                    // Reached only if the decoded value matches none of the four named cases; the
                    // getter then throws instead of returning text.
                    default:
                        throw (new NotImplementedException("Invalid eRange"));

                }
                // The trailing dots are added in every case that returns.
                return output + "...";
            }
        }
        #endregion

        /// <summary>
        /// Prints the full 16-bit word as four upper-case hex digits in parentheses: a word with
        /// only b[8] and b[7] set, 0x0100 | 0x0080, prints as "(0x0180)".
        /// </summary>
        public override string ToString()
        {
            return String.Format("(0x{0:X4})", dataValue.WordValue.EntireWord);
        }
    }
}
