/*
 * Models a 16-bit GPI configuration register as twelve property-grid rows, one per bit field. A
 * static constructor builds the FieldDef layout once, with GPI2 settings in the high byte and GPI1
 * settings mirrored in the low byte. It hands that array to the base constructor, which wraps each
 * entry over the shared FieldValuePair. Each accessor reads or writes its bits through dataValue,
 * so an edit in any row changes the held word at once, and the hex text shows the change.
 */
using System;
using System.ComponentModel;
using VisualHint.SmartPropertyGrid;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// HexFieldsRegConverter shows the word as hex text that can be typed in directly, and lists
    /// the accessors below as expandable rows under it.
    /// </summary>
    [TypeConverter(typeof(HexFieldsRegConverter))]
    public class Obderen2933GpiConfigRegModel : RegisterModelBase
    {
        /// <summary>
        /// _fieldDefs is static and is filled by the static constructor. The runtime runs that
        /// constructor before the first instance is built, so the array is ready when the base call
        /// reads it.
        /// </summary>
        public Obderen2933GpiConfigRegModel(FieldValuePair fvp)
            : base("GPI_CONFIG", fvp, _fieldDefs)
        {
        }

        /// <summary>
        /// Leaves out bits 15 and 7, the two reserved fields, and keeps the other fourteen bits.
        /// The base class reports it as "0x7F7F" in ExtraLtProdFields.
        /// </summary>
        public override ushort VerificationMask
        {
            get
            {
                return 0x7F7F; // 0111 1111 0111 1111
            }
        }
   
        #region Definitions
        /// <summary>
        /// Ordered from bit 15 down to bit 0, the same order as the rows below.
        /// </summary>
        static FieldDef[] _fieldDefs;
        
        static FieldDef fieldReserved15;
        static FieldDef fieldGpi2MRResponse;
        static FieldDef fieldGpi2AssignmentAndPolarity;
        static FieldDef fieldMapGpi2ToGpio3;
        static FieldDef fieldMapGpi2ToGpio2;
        static FieldDef fieldMapGpi2ToGpio1;
        static FieldDef fieldReserved7;
        static FieldDef fieldGpi1MRResponse;
        static FieldDef fieldGpi1AssignmentAndPolarity;        
        static FieldDef fieldMapGpi1ToGpio3;
        static FieldDef fieldMapGpi1ToGpio2;
        static FieldDef fieldMapGpi1ToGpio1;
        

        /// <summary>
        /// Each FieldDef takes its top bit and its width, so (13, 3) covers bits 13 to 11. The
        /// twelve fields together cover all sixteen bits without overlap, in the same pattern in
        /// each byte.
        /// </summary>
        static Obderen2933GpiConfigRegModel()
        {
            fieldReserved15 = new FieldDef(15, 1);
            fieldGpi2MRResponse = new FieldDef(14, 1);
            // Example: the word 0x0800 sets only bit 11, so this field reads 001, which is
            // WD_ActiveLow.
            fieldGpi2AssignmentAndPolarity = new FieldDef(13, 3);
            
            fieldMapGpi2ToGpio3 = new FieldDef(10, 1);
            fieldMapGpi2ToGpio2 = new FieldDef(9, 1);
            fieldMapGpi2ToGpio1 = new FieldDef(8, 1);

            fieldReserved7 = new FieldDef(7, 1);
            fieldGpi1MRResponse = new FieldDef(6, 1);
            // The same three-bit layout, eight places lower. The word 0x0008 sets bit 3, so GPI1
            // reads 001.
            fieldGpi1AssignmentAndPolarity = new FieldDef(5, 3);

            fieldMapGpi1ToGpio3 = new FieldDef(2, 1);
            fieldMapGpi1ToGpio2 = new FieldDef(1, 1);
            fieldMapGpi1ToGpio1 = new FieldDef(0, 1);





            //Create Field Def Array
            _fieldDefs = new FieldDef[] { 
                                // Gpi2 config
                                fieldReserved15,
                                fieldGpi2MRResponse,
                                fieldGpi2AssignmentAndPolarity,
                                fieldMapGpi2ToGpio3,
                                fieldMapGpi2ToGpio2,
                                fieldMapGpi2ToGpio1,
                                // Gpi1 config
                                fieldReserved7,
                                fieldGpi1MRResponse,
                                fieldGpi1AssignmentAndPolarity,                                
                                fieldMapGpi1ToGpio3,
                                fieldMapGpi1ToGpio2,
                                fieldMapGpi1ToGpio1,                                
                                };

        }
        #endregion

        #region Accessors
          /// <summary>
          /// Constant text with no bits behind it and no setter. It fills the row for bit 15 so the
          /// grid accounts for every bit.
          /// </summary>
          [SortedProperty(1)]
          [PropertyDisable()]
          [Description("b[15] 'Reserved': ignore")]
          public String RESERVED15 { get { return "Reserved"; } }
                    
          /// <summary>
          /// The SortedProperty numbers 1 to 12 put the rows in bit order, from bit 15 down to bit
          /// 0.
          /// </summary>
          [SortedProperty(2)]
          [DisplayName("gpi2_mr_response")]
          [Description("b[14] 'GPI2 MR response': If the input is MR configured, 1= CLEAR_HISTORY response. Factory default 00.")]
          [PropertyFeel("checkbox")]
          [PropertyLook(typeof(VisualHint.SmartPropertyGrid.PropertyCheckboxLook))]
          [PropertyValueDisplayedAs("(1'b 1) If the input is MR configured, 1= CLEAR_HISTORY response", "(1'b 0) ???????(Description for 0 value?)")]          
          public bool Gpi2MRResponse
          {
              // True only when bit 14 is 1. The setter writes 1 or 0 into bit 14 of the current
              // data value.
              get { return fieldGpi2MRResponse.GetValueAsBool(dataValue); }
              set { fieldGpi2MRResponse.SetValueAsBool(dataValue, value); }
          }


          /// <summary>
          /// Every three-bit value from 0 to 7 has a named enum member, so the getter never yields
          /// an undefined value.
          /// </summary>
          [SortedProperty(3)]
          [DisplayName("gpi2_assignment_and_polarity")]
          [Description("b[13:11] 'GPI2 Assignment and polarity': 000=MR (active low), 001=WD (active low, factory default), 010=MARGIN (active low), 011=UVDIS (active low), 100&101=AUXC, \r\npositive input on GPI, 110&111=AUXC, negative input on GPI")]
          public eGpiAssignmentAndPolarity Gpi2AssignmentAndPolarity
          {              
              // Enum.ToObject turns the field's reading of 0 to 7 into the enum. The setter turns
              // the enum back into its number through Convert.ToUInt16.
              get { return (fieldGpi2AssignmentAndPolarity.GetValueAsEnum<eGpiAssignmentAndPolarity>(dataValue)); }
              set { fieldGpi2AssignmentAndPolarity.SetValueAsEnum<eGpiAssignmentAndPolarity>(dataValue, value); }
          }
          

          /// <summary>
          /// One-bit flag; the getter is true when bit 10 is 1.
          /// </summary>
          [SortedProperty(4)]
          [DisplayName("map_gpi2_to_gpio3")]
          [Description("b[10] 'Map GPI2 fault to GPIO3': If b[10]=1, map GPI2 fault to to GPIO3")]
          [PropertyFeel("checkbox")]
          [PropertyLook(typeof(VisualHint.SmartPropertyGrid.PropertyCheckboxLook))]
          [PropertyValueDisplayedAs("(1'b 1) GPI2 fault mapped to GPIO3", "(1'b 0) GPI2 fault NOT mapped to GPIO3")]
          public bool MapGpi2FaultToGpio3
          {              
              // Writes through dataValue, which is the pair's current value, so the change shows
              // at once in UShortVal and in the hex text.
              get { return fieldMapGpi2ToGpio3.GetValueAsBool(dataValue); }
              set { fieldMapGpi2ToGpio3.SetValueAsBool(dataValue,value); }
          }
          
          [SortedProperty(5)]
          [DisplayName("map_gpi2_to_gpio2")]
          [Description("b[9] 'Map GPI2 fault to GPIO2': If b[9]=1, map GPI2 fault to to GPIO2")]
          [PropertyFeel("checkbox")]
          [PropertyLook(typeof(VisualHint.SmartPropertyGrid.PropertyCheckboxLook))]
          [PropertyValueDisplayedAs("(1'b 1) GPI2 fault mapped to GPIO2", "(1'b 0) GPI2 fault NOT mapped to GPIO2")]
          public bool MapGpi2FaultToGpio2
          {
              
              get { return fieldMapGpi2ToGpio2.GetValueAsBool(dataValue); }
              set { fieldMapGpi2ToGpio2.SetValueAsBool(dataValue, value); }
          }

          [SortedProperty(6)]
          [DisplayName("map_gpi2_to_gpio1")]
          [Description("b[8] 'Map GPI2 fault to GPIO1': If b[8]=1, map GPI2 fault to to GPIO1")]
          [PropertyFeel("checkbox")]
          [PropertyLook(typeof(VisualHint.SmartPropertyGrid.PropertyCheckboxLook))]
          [PropertyValueDisplayedAs("(1'b 1) GPI2 fault mapped to GPIO1", "(1'b 0) GPI2 fault NOT mapped to GPIO1")]
          public bool MapGpi2FaultToGpio1
          {
              
              get { return fieldMapGpi2ToGpio1.GetValueAsBool(dataValue); }
              set { fieldMapGpi2ToGpio1.SetValueAsBool(dataValue, value); }
          }

          /// <summary>
          /// Fills the row for bit 7, the low-byte counterpart of RESERVED15.
          /// </summary>
          [SortedProperty(7)]
          [PropertyDisable()]
          [Description("b[7] 'Reserved': ignore")]
          public String RESERVED7 { get { return "Reserved"; } }


          /// <summary>
          /// Bit 6 has the same role for GPI1 that bit 14 has for GPI2.
          /// </summary>
          [SortedProperty(8)]
          [DisplayName("gpi1_mr_response")]
          [Description("b[6] 'GPI1 MR response': If the input is MR configured, 1= CLEAR_HISTORY response. Factory default 00.")]
          [PropertyFeel("checkbox")]
          [PropertyLook(typeof(VisualHint.SmartPropertyGrid.PropertyCheckboxLook))]
          [PropertyValueDisplayedAs("(1'b 1) If the input is MR configured, 1= CLEAR_HISTORY response", "(1'b 0) ???????(Description for 0 value?)")]          
          public bool Gpi1MRResponse
          {
              
              get { return fieldGpi1MRResponse.GetValueAsBool(dataValue); }
              set { fieldGpi1MRResponse.SetValueAsBool(dataValue, value); }
          }


          /// <summary>
          /// Covers bits 5 to 3. For example, 0x0030 gives 110, which is AuxCNegativeInput1.
          /// </summary>
          [SortedProperty(9)]
          [DisplayName("gpi1_assignment_and_polarity")]
          [Description("b[5:3] 'GPI1 Assignment and polarity': 000=MR (active low), 001=WD (active low, factory default), 010=MARGIN (active low), 011=UVDIS (active low), 100&101=AUXC, \r\npositive input on GPI, 110&111=AUXC, negative input on GPI")]
          public eGpiAssignmentAndPolarity Gpi1AssignmentAndPolarity
          {              
              get { return (fieldGpi1AssignmentAndPolarity.GetValueAsEnum<eGpiAssignmentAndPolarity>(dataValue)); }
              set { fieldGpi1AssignmentAndPolarity.SetValueAsEnum<eGpiAssignmentAndPolarity>(dataValue, value); }
          }


          /// <summary>
          /// Bits 2, 1 and 0 hold the three GPI1 mappings, matching bits 10, 9 and 8 for GPI2.
          /// </summary>
          [SortedProperty(10)]
          [DisplayName("map_gpi1_to_gpio3")]
          [Description("b[2] 'Map GPI1 fault to GPIO3': If b[2]=1, map GPI1 fault to to GPIO3")]
          [PropertyFeel("checkbox")]
          [PropertyLook(typeof(VisualHint.SmartPropertyGrid.PropertyCheckboxLook))]
          [PropertyValueDisplayedAs("(1'b 1) GPI1 fault mapped to GPIO3", "(1'b 0) GPI1 fault NOT mapped to GPIO3")]
          public bool MapGpi1FaultToGpio3
          {
              
              get { return fieldMapGpi1ToGpio3.GetValueAsBool(dataValue); }
              set { fieldMapGpi1ToGpio3.SetValueAsBool(dataValue, value); }
          }
          
          [SortedProperty(11)]
          [DisplayName("map_gpi1_to_gpio2")]
          [Description("b[1] 'Map GPI1 fault to GPIO2': If b[1]=1, map GPI1 fault to to GPIO2")]
          [PropertyFeel("checkbox")]
          [PropertyLook(typeof(VisualHint.SmartPropertyGrid.PropertyCheckboxLook))]
          [PropertyValueDisplayedAs("(1'b 1) GPI1 fault mapped to GPIO2", "(1'b 0) GPI1 fault NOT mapped to GPIO2")]
          public bool MapGpi1FaultToGpio2
          {
              
              get { return fieldMapGpi1ToGpio2.GetValueAsBool(dataValue); }
              set { fieldMapGpi1ToGpio2.SetValueAsBool(dataValue, value); }
          }

          [SortedProperty(12)]
          [DisplayName("map_gpi1_to_gpio1")]
          [Description("b[0] 'Map GPI1 fault to GPIO1': If b[0]=1, map GPI1 fault to to GPIO1")]
          [PropertyFeel("checkbox")]
          [PropertyLook(typeof(VisualHint.SmartPropertyGrid.PropertyCheckboxLook))]
          [PropertyValueDisplayedAs("(1'b 1) GPI1 fault mapped to GPIO1", "(1'b 0) GPI1 fault NOT mapped to GPIO1")]
          public bool MapGpi1FaultToGpio1
          {
              
              get { return fieldMapGpi1ToGpio1.GetValueAsBool(dataValue); }
              set { fieldMapGpi1ToGpio1.SetValueAsBool(dataValue, value); }
          }

        #endregion

        #region Sub structure
          /// <summary>
          /// Values 0 to 7 match the three-bit codes one to one. Codes 4 and 5 share a meaning, as
          /// do 6 and 7, but they stay separate members so that any code read back keeps its exact
          /// bits when written.
          /// </summary>
          public enum eGpiAssignmentAndPolarity
          {
              [PropertyValueDisplayedAs("(3'b 000) MR (active low)")]
              MR_ActiveLow = 0,
              [PropertyValueDisplayedAs("(3'b 001) WD (active low)")]
              WD_ActiveLow = 1,
              [PropertyValueDisplayedAs("(3'b 010) MARGIN (active low)")]
              Margin_ActiveLow = 2,
              [PropertyValueDisplayedAs("(3'b 011) UVDIS (active low)")]
              UVDis_ActiveLow = 3,
              [PropertyValueDisplayedAs("(3'b 100) AUXC, positive input on GPI")]
              AuxCPositiveInput1 =4,
              [PropertyValueDisplayedAs("(3'b 101) AUXC, positive input on GPI")]
              AuxCPositiveInput2=5,
              [PropertyValueDisplayedAs("(3'b 110) AUXC, negative input on GPI")]
              AuxCNegativeInput1=6,
              [PropertyValueDisplayedAs("(3'b 111) AUXC, negative input on GPI")]
              AuxCNegativeInput2=7,
          }

          #endregion
        
    }
    
}
