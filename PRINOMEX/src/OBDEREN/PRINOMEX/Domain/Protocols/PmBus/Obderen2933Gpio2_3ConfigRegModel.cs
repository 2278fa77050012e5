/*
 * Models the 16-bit GPIO2/GPIO3 configuration register as named fields over RegisterModelBase, so
 * a property grid can show and edit it. Eight static FieldDef entries split the word into four
 * fields per GPIO: two single-bit input mappings, a 3-bit delay-on-release code and a 3-bit
 * type-and-polarity code. The static constructor gathers them into _fieldDefs. Each instance hands
 * that array, the register name and its FieldValuePair to the base constructor. Every property
 * reads or writes its bits through its FieldDef against the base class's dataValue. The delay and
 * pin-type enums come from Obderen2933WdGpoi1ConfigRegModel, so GPIO1, GPIO2 and GPIO3 all decode
 * the same codes the same way.
 */
using System;
using System.ComponentModel;
using VisualHint.SmartPropertyGrid;


namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{

    /// <summary>
    /// TypeConverterAttribute makes the grid, and other System.ComponentModel users, convert this
    /// type through HexFieldsRegConverter.
    /// </summary>
    [TypeConverter(typeof(HexFieldsRegConverter))]
    public class Obderen2933Gpio2_3ConfigRegModel : RegisterModelBase
    {
        /// <summary>
        /// Shared by all instances and filled by the static constructor. C# runs that constructor
        /// before the first instance is built, so the base constructor gets the finished array and
        /// not the null set here.
        /// </summary>
        static FieldDef[] _fieldDefs=null;

        // Note that the static/constructors HAS to appear after the field definitions (dynamic class registration)
        static FieldDef fieldMapGpio3InputToGpio2              = new FieldDef(15,  1);
        /// <summary>
        /// Together the eight definitions cover bits 15 down to 0 with no gaps: 1+1+3+3 bits for
        /// GPIO3 and 1+1+3+3 for GPIO2, 16 bits in all.
        /// </summary>
        static FieldDef fieldMapGpio3InputToGpio1              = new FieldDef(14,  1);
        /// <summary>
        /// Going by the Description attributes, the first FieldDef argument is the field's top bit
        /// and the second is its width. Here (13, 3) lines up with b[13:11], and (10, 3) with
        /// b[10:8].
        /// </summary>
        static FieldDef fieldGpio3DelayOnRelease               = new FieldDef(13,  3);
        static FieldDef fieldGpio3TypeAndPolarity              = new FieldDef(10,  3);
        static FieldDef fieldMapGpio2InputToGpio3              = new FieldDef( 7,  1);
        static FieldDef fieldMapGpio2InputToGpio1              = new FieldDef( 6,  1);
        static FieldDef fieldGpio2DelayOnRelease               = new FieldDef( 5,  3);
        static FieldDef fieldGpio2TypeAndPolarity              = new FieldDef( 2,  3);

        // Constructors
        public Obderen2933Gpio2_3ConfigRegModel (FieldValuePair fvp)
        : base( "GPIO2_3_CONFIG", fvp, _fieldDefs ) { }



        /// <summary>
        /// The array runs from bit 15 down, in the same order as the declarations above, and the
        /// base class receives it as this register's field list.
        /// </summary>
        static Obderen2933Gpio2_3ConfigRegModel ()
        {
            _fieldDefs = new FieldDef[] {   fieldMapGpio3InputToGpio2, fieldMapGpio3InputToGpio1, fieldGpio3DelayOnRelease,  fieldGpio3TypeAndPolarity, 
                                            fieldMapGpio2InputToGpio3, fieldMapGpio2InputToGpio1, fieldGpio2DelayOnRelease,  fieldGpio2TypeAndPolarity
                                        };
        }
        /// <summary>
        /// Gives a mask where each bit is set to 1 where each bit of this model <b>must strictly</b> 
        /// match the same bit in the device on a verification read back.  Returns a ushort mask of all 1s.
        /// </summary>
        /// <returns> VerificationMask returns a ushort mask of all 1s.</returns>
        public override ushort VerificationMask
        {
            get
                {
                // Every one of the 16 bits belongs to a defined field, so a read-back must match
                // the written word exactly. The WD_GPIO1 register's mask, by contrast, leaves out
                // its reserved bit.
                return 0xffff;
                }
        }

        #region Properties For VisualHint.SmartPropertyGrid

        /// <summary>
        /// Checkbox look and feel show the bit as a tick box. The two PropertyValueDisplayedAs
        /// strings label the set and clear states in that order, as their 1'b prefixes show.
        /// </summary>
        [PropertyLook(typeof(PropertyCheckboxLook))]
        [PropertyFeel("checkbox")]
        [DisplayName("map_gpio3_input_to_gpio2")]
        [Description("b[15] 'Map GPIO3 Input to GPIO2': If b[15]=1, map GPIO3 input to GPIO2")]
        [SortedProperty(1)]
        [PropertyValueDisplayedAs("(1'b 1) GPIO3 Input mapped to GPIO2", "(1'b 0) GPIO3 input NOT mapped to GPIO2")]
        public bool MapGpio3InputToGpio2 
            {
            // Get and set both go through the FieldDef against dataValue, so the value lives in
            // the base class's word rather than in a field of this class.
            get{return fieldMapGpio3InputToGpio2.GetValueAsBool( dataValue );}
            set{      fieldMapGpio3InputToGpio2.SetValueAsBool( dataValue, value );}
            }

        [DisplayName("map_gpio3_input_to_gpio1")]
        [Description("b[14] 'Map GPIO3 Input to GPIO1': If b[15]=1, map GPIO3 input to GPIO1")]
        [PropertyValueDisplayedAs("(1'b 1) GPIO3 Input mapped to GPIO1", "(1'b 0) GPIO3 input NOT mapped to GPIO1")]
        [PropertyFeel("checkbox")]
        [PropertyLook(typeof(PropertyCheckboxLook))]
        [SortedProperty(2)]
        public bool MapGpio3InputToGpio1 
            {
            get{return fieldMapGpio3InputToGpio1.GetValueAsBool( dataValue );}
            set{      fieldMapGpio3InputToGpio1.SetValueAsBool( dataValue, value );}
            }

        /// <summary>
        /// The 3-bit code maps straight onto eDelayOnRelease: code 3 (3'b 011) reads back as
        /// ms_25_6, and setting ms_204_8 writes code 5.
        /// </summary>
        [DisplayName("gpio3_delay_on_release")]
        [Description("b[13:11] 'GPIO3 Delay-on-release': Binary encode 000 to 111=0, 1.6ms, \r\n"+
                     "6.4ms, 25.6ms, 51.2ms, 204.8ms, 409.6ms or 1.6384s. Factory default 000 (no delay).")]
        [SortedProperty(3)]
        public Obderen2933WdGpoi1ConfigRegModel.eDelayOnRelease Gpio3DelayOnRelease
            {
            get{return fieldGpio3DelayOnRelease.GetValueAsEnum<Obderen2933WdGpoi1ConfigRegModel.eDelayOnRelease>( dataValue );}
            set{      fieldGpio3DelayOnRelease.SetValueAsEnum<Obderen2933WdGpoi1ConfigRegModel.eDelayOnRelease>( dataValue, value );}
            }

        [DisplayName("gpio3_type_and_polarity")]
        [Description("b[10:8] 'GPIO3 Type and polarity': 000=active H input, 001=active L input, \r\n"+
                     "010=active H open drain output, 011=active L open drain output (factory default), 100=active L \r\n" +
                     "open drain SMBALERT# output, 101=active H, weak pull-up output, 110=active L, weak pull-up output, \r\n"+
                     "111=active L, weak pull-up, SMBALERT# output.")]
        [SortedProperty(4)]
        public Obderen2933WdGpoi1ConfigRegModel.eGpioTypeAndPolarity Gpio3TypeAndPolarity
            {
            // Uses the same eGpioTypeAndPolarity enum as GPIO1, so a code such as 3 means
            // ActiveLOpenDrainOutput for every GPIO.
            get{return fieldGpio3TypeAndPolarity.GetValueAsEnum<Obderen2933WdGpoi1ConfigRegModel.eGpioTypeAndPolarity>( dataValue );}
            set{      fieldGpio3TypeAndPolarity.SetValueAsEnum<Obderen2933WdGpoi1ConfigRegModel.eGpioTypeAndPolarity>( dataValue, value );}
            }

        /// <summary>
        /// SortedProperty numbers 1 to 8 fix the grid order so that it follows the bit order,
        /// highest field first.
        /// </summary>
        [DisplayName("map_gpio2_input_to_gpio3")]
        [Description("b[7] 'Map GPIO2 Input to GPIO3': If b[7]=1, map GPIO3 input to GPIO3")]
        [SortedProperty(5)]
        [PropertyValueDisplayedAs("(1'b 1) GPIO2 Input mapped to GPIO3", "(1'b 0) GPIO2 input NOT mapped to GPIO3")]
        [PropertyFeel("checkbox")]
        [PropertyLook(typeof(PropertyCheckboxLook))]
        public bool MapGpio2InputToGpio3
            {
            get{return fieldMapGpio2InputToGpio3.GetValueAsBool( dataValue );}
            set{      fieldMapGpio2InputToGpio3.SetValueAsBool( dataValue, value );}
            }

        [DisplayName("map_gpio2_input_to_gpio1")]
        [Description("b[6] 'Map GPIO2 Input to GPIO1': If b[6]=1, map GPIO2 input to GPIO1")]
        [SortedProperty(6)]
        [PropertyValueDisplayedAs("(1'b 1) GPIO2 Input mapped to GPIO1", "(1'b 0) GPIO2 input NOT mapped to GPIO1")]
        [PropertyFeel("checkbox")]
        [PropertyLook(typeof(PropertyCheckboxLook))]
        public bool MapGpio2InputToGpio1
            {
            get{return fieldMapGpio2InputToGpio1.GetValueAsBool( dataValue );}
            set{      fieldMapGpio2InputToGpio1.SetValueAsBool( dataValue, value );}
            }

        [DisplayName("gpio2_delay_on_release")]
        [Description("b[5:3] 'GPIO2 Delay-on-release': Binary encode 000 to 111=0, 1.6ms, \r\n"+
                     "6.4ms, 25.6ms, 51.2ms, 204.8ms, 409.6ms or 1.6384s. Factory default 000 (no delay).")]
        [SortedProperty(7)]
        public Obderen2933WdGpoi1ConfigRegModel.eDelayOnRelease Gpio2DelayOnRelease
            {
            get{return fieldGpio2DelayOnRelease.GetValueAsEnum<Obderen2933WdGpoi1ConfigRegModel.eDelayOnRelease>( dataValue );}
            set{      fieldGpio2DelayOnRelease.SetValueAsEnum<Obderen2933WdGpoi1ConfigRegModel.eDelayOnRelease>( dataValue, value );}
            }

        [DisplayName("gpio2_type_and_polarity")]
        [Description("b[10:8] 'GPIO2 Type and polarity': 000=active H input, 001=active L input, \r\n"+
                     "010=active H open drain output, 011=active L open drain output (factory default), 100=active L \r\n" +
                     "open drain SMBALERT# output, 101=active H, weak pull-up output, 110=active L, weak pull-up output, \r\n"+
                     "111=active L, weak pull-up, SMBALERT# output.")]
        [SortedProperty(8)]
        public Obderen2933WdGpoi1ConfigRegModel.eGpioTypeAndPolarity Gpio2TypeAndPolarity
            {
            // This is the lowest field, FieldDef (2, 3), and the enum's values 0 to 7 fill the
            // whole 3-bit range, so every code read back has a named member.
            get{return fieldGpio2TypeAndPolarity.GetValueAsEnum<Obderen2933WdGpoi1ConfigRegModel.eGpioTypeAndPolarity>( dataValue );}
            set{      fieldGpio2TypeAndPolarity.SetValueAsEnum<Obderen2933WdGpoi1ConfigRegModel.eGpioTypeAndPolarity>( dataValue, value );}
            }
        #endregion // Properties for SmartPropertyGrid




    }
}
