/*
 * Models the 16-bit watchdog and GPIO1 configuration register as named, grid-editable fields over
 * RegisterModelBase. It also defines the 3-bit enums that Obderen2933Gpio2_3ConfigRegModel reuses.
 * Seven static FieldDef entries split the word into a reserved bit, the SDA watchdog bit, two
 * watchdog timeout codes, a 2-bit GPIO1 input mapping, and GPIO1's delay-on-release and
 * type-and-polarity codes. The static constructor gathers them into _fieldDefs, which every
 * instance passes to the base constructor with the register name. All properties then read and
 * write their bits through those definitions against dataValue. The reserved bit is read-only and
 * is kept out of VerificationMask.
 */
using System;
using System.ComponentModel;
using VisualHint.SmartPropertyGrid;


namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{

    [TypeConverter(typeof(HexFieldsRegConverter))]
    public class Obderen2933WdGpoi1ConfigRegModel : RegisterModelBase
    {
        /// <summary>
        /// Member values are the raw 3-bit codes, so a field value from 0 to 7 converts directly to
        /// a member. Each label repeats the matching binary code.
        /// </summary>
        public enum eGpioTypeAndPolarity
            {
            [PropertyValueDisplayedAs("(3'b 000) active H input")]
            ActiveHInput                  =  0,
            [PropertyValueDisplayedAs("(3'b 001) active L input")]
            ActiveLInput                  =  1,
            [PropertyValueDisplayedAs("(3'b 010) active H open drain output")]
            ActiveHOpenDrainOutput        =  2,
            [PropertyValueDisplayedAs("(3'b 011) active L open drain output")]
            ActiveLOpenDrainOutput        =  3,
            [PropertyValueDisplayedAs("(3'b 100) active L open drain SMBALERT# output")]
            ActiveLOpenDrainSmbAlertOutput=  4,
            [PropertyValueDisplayedAs("(3'b 101) active H weak pull-up output")]
            ActiveHWeakPullupOutput       =  5,
            [PropertyValueDisplayedAs("(3'b 110) active L weak pull-up output")]
            ActiveLWeakPullupOutput       =  6,
            [PropertyValueDisplayedAs("(3'b 111) active L weak pull-up SMBALERT# output")]
            ActiveLWeakPullupSmbAlertOutput = 7
            }

        /// <summary>
        /// Watchdog timeouts use a different scale from eDelayOnRelease. Code 0 here is already 1.6
        /// ms and code 7 is 104.8 s, so the two enums are not interchangeable even though both are
        /// 3 bits wide.
        /// </summary>
        public enum eWatchdogDelay
            {
            [PropertyValueDisplayedAs("(3'b 000) 1.6ms")]
            ms_1_6                        =  0,
            [PropertyValueDisplayedAs("(3'b 001) 6.4 ms")]
            ms_6_4                        =  1,
            [PropertyValueDisplayedAs("(3'b 010) 25.6 ms")]
            ms_25_6                       =  2,
            [PropertyValueDisplayedAs("(3'b 011) 204.8 ms")]
            ms_204_8                      =  3,
            [PropertyValueDisplayedAs("(3'b 100) 1.63 s")]
            s_1_63                        =  4,
            [PropertyValueDisplayedAs("(3'b 101) 6.55 s")]
            s_6_55                        =  5,
            [PropertyValueDisplayedAs("(3'b 110) 26.21 s")]
            s_26_21                       =  6,
            [PropertyValueDisplayedAs("(3'b 111) 104.8 s")]
            s_104_8                       =  7
            }

        /// <summary>
        /// Code 0 means no delay, and code 1 is 1.6 ms, which is the time that code 0 means in
        /// eWatchdogDelay. The GPIO2_3 register refers to this enum by its class-qualified name.
        /// </summary>
        public enum eDelayOnRelease
            {
            [PropertyValueDisplayedAs("(3'b 000) no delay")]
            ms_0                          =  0,
            [PropertyValueDisplayedAs("(3'b 001) 1.6 ms")]
            ms_1_6                        =  1,
            [PropertyValueDisplayedAs("(3'b 010) 6.4 ms")]
            ms_6_4                        =  2,
            [PropertyValueDisplayedAs("(3'b 011) 25.6 ms")]
            ms_25_6                       =  3,
            [PropertyValueDisplayedAs("(3'b 100) 51.2 ms")]
            ms_51_2                       =  4,
            [PropertyValueDisplayedAs("(3'b 101) 204.8 ms")]
            ms_204_8                      =  5,
            [PropertyValueDisplayedAs("(3'b 110) 409.6 ms")]
            ms_409_6                      =  6,
            [PropertyValueDisplayedAs("(3'b 111) 1.6384 s")]
            s_1_6384                      =  7
            }

        /// <summary>
        /// Filled by the static constructor, which C# runs before the first instance is created, so
        /// the base constructor receives the finished array.
        /// </summary>
        static FieldDef[] _fieldDefs=null;

        // Note that the static/constructors HAS to appear after the field definitions (dynamic class registration)
        static FieldDef fieldReserved15              = new FieldDef(15,  1);
        /// <summary>
        /// The seven definitions cover bits 15 down to 0 without gaps: 1+1+3+3+2+3+3 = 16.
        /// </summary>
        static FieldDef fieldSdaWatchdog             = new FieldDef(14,  1);
        static FieldDef fieldNormalTimeout           = new FieldDef(13,  3);
        static FieldDef fieldInitialTimeoutAfterPowerUp = new FieldDef(10,  3);
        /// <summary>
        /// A two-bit field. Read as (top bit, width), as the Description ranges suggest, (7, 2) is
        /// b[7:6].
        /// </summary>
        static FieldDef fieldGpio1InputMapping       = new FieldDef(7,   2);
        static FieldDef fieldGpio1DelayOnRelease     = new FieldDef(5,   3);
        static FieldDef fieldGpio1TypeAndPolarity     = new FieldDef(2,   3);

        // Constructors
        public Obderen2933WdGpoi1ConfigRegModel (FieldValuePair fvp)
        : base( "WD_GPIO1_CONFIG", fvp, _fieldDefs ) { }



        /// <summary>
        /// Array order runs from bit 15 down, matching the declaration order above.
        /// </summary>
        static Obderen2933WdGpoi1ConfigRegModel ()
        {
            _fieldDefs = new FieldDef[] { fieldReserved15, fieldSdaWatchdog, fieldNormalTimeout, fieldInitialTimeoutAfterPowerUp, fieldGpio1InputMapping, fieldGpio1DelayOnRelease,
                         fieldGpio1TypeAndPolarity };
        }
        /// <summary>
        /// Gives a mask where each bit is set to 1 where each bit of this model <b>must strictly</b> 
        /// match the same bit in the device on a verification read back.  Returns a ushort mask with all bits set except bit 15.
        /// </summary>
        /// <returns> VerificationMask returns a ushort mask with all bits set except bit 15.</returns>
        public override ushort VerificationMask
        {
            get
                {
                // With 0x7fff, a read-back that differs only in bit 15 still counts as matching.
                // For example, writing 0x1234 and reading 0x9234 passes, since 0x9234 is 0x1234
                // with 0x8000 added.
                return 0x7fff;      // bit15 is low because it is reserved
                }
        }

        #region Properties For VisualHint.SmartPropertyGrid

        /// <summary>
        /// Disabled and getter-only, so the grid shows bit 15 but cannot change it. Both labels
        /// read RESERVED because the Description says to ignore the bit.
        /// </summary>
        [PropertyFeel("checkbox")]
        [PropertyLook(typeof(PropertyCheckboxLook))]
        [PropertyValueDisplayedAs("(1'b 1) RESERVED", "(1'b 0) RESERVED")]
        [PropertyDisable]
        [Description("b[15] 'Reserved': ignore")]
        [SortedProperty(1)]
        public bool RESERVED15 
            {
            get{return fieldReserved15.GetValueAsBool( dataValue );}
            }

        [PropertyLook(typeof(PropertyCheckboxLook))]
        [PropertyFeel("checkbox")]
        [PropertyValueDisplayedAs("(1'b 1) SDA activity alone resets watchdog, no other GPI can act as watchdog", "(1'b  0) SDA activity does not affect watchdog")]
        [DisplayName("sda_watchdog")]
        [Description("b[14] 'SDA Watchdog': If b[14]=1, then a START followed by a STOP condition resets the \r\n"
                   + "watchdog timer. Any standard read or write sequence restarts the watchdog as well. \r\n"
                   + "No other GPI can work as watchdog if b[14]=1, (it will be ignored). Factory default 0.")]
        [SortedProperty(2)]
        public bool SdaWatchdog 
            {
            // A single bit read as bool; the first display label is for the set state, matching
            // its 1'b 1 prefix.
            get{return fieldSdaWatchdog.GetValueAsBool( dataValue );}
            set{      fieldSdaWatchdog.SetValueAsBool( dataValue, value );}
            }


        [Description("b[13:11] 'Normal timeout': Binary encode 000 to 111=1.6ms, 6.4ms, 25.6ms, 204.8ms, \r\n"+
                     "1.63s, 6.55s, 26.21s or 104.8s. Factory default 101(1.63s)")]
        [SortedProperty(3)]
        [DisplayName("normal_timeout")]
        public eWatchdogDelay NormalTimeout
            {
            // The code comes back as eWatchdogDelay. Code 4 (3'b 100) reads as s_1_63, and setting
            // s_104_8 writes 7.
            get{return fieldNormalTimeout.GetValueAsEnum<eWatchdogDelay>( dataValue );}
            set{      fieldNormalTimeout.SetValueAsEnum<eWatchdogDelay>( dataValue, value );}
            }

        [DisplayName("initial_timeout_after_powerup")]
        [Description("b[10:8] 'Initial timeout after power up':  Binary encode 000 to 111=1.6ms, 6.4ms, \r\n"+
                     "25.6ms, 204.8ms, 1.63s, 6.55s, 26.21s or 104.8s. Factory default 101(1.63s).")]
        [SortedProperty(4)]
        public eWatchdogDelay InitialTimeoutAfterPowerUp
            {
            // Shares eWatchdogDelay with NormalTimeout but sits in the next three bits down, so
            // the two timeouts are set independently.
            get{return fieldInitialTimeoutAfterPowerUp.GetValueAsEnum<eWatchdogDelay>( dataValue );}
            set{      fieldInitialTimeoutAfterPowerUp.SetValueAsEnum<eWatchdogDelay>( dataValue, value );}
            }

        /// <summary>
        /// These members carry no PropertyValueDisplayedAs of their own. The four labels are listed
        /// on the Gpio1InputMapping property instead, in code order 0 to 3.
        /// </summary>
        public enum eGpio1InputMapping
            {
            NotMapped       = 0,
            MappedToGpio2   = 1,
            MappedToGpio3   = 2,
            MappedToGpio2And3= 3
            }
        /// <summary>
        /// Radio buttons suit the four fixed choices. MappedToGpio2And3 is 3, the bitwise OR of the
        /// GPIO2 code 1 and the GPIO3 code 2.
        /// </summary>
        [Description("b[7:6] 'GPIO1 Input mapping': If b[2:1]=00, code 00 does not map the input \r\n"+
                     "to any other output-type configured GPIO, code 01 maps it to GPIO2, code 10 maps it to GPIO3 and \r\n"+
            "code 11 maps it to both GPIO2 and GPIO3. Factory default=00.")]
        [PropertyValueDisplayedAs("(2'b 00) GPIO1 input is not mapped to any other output-type configured GPIO", 
                                  "(2'b 01) GPIO1 input is mapped to GPIO2",
                                  "(2'b 10) GPIO1 input is mapped to GPIO3",
                                  "(2'b 11) GPIO1 input is mapped to both GPIO2 and GPIO3")]
        [SortedProperty(5)]
        [DisplayName("gpio1_input_mapping")]
        [PropertyFeel("radiobutton")]
        [PropertyLook(typeof(PropertyRadioButtonLook))]
        public eGpio1InputMapping Gpio1InputMapping
            {
            get{return fieldGpio1InputMapping.GetValueAsEnum<eGpio1InputMapping>( dataValue );}
            set{      fieldGpio1InputMapping.SetValueAsEnum<eGpio1InputMapping>( dataValue, value );}
            }

        [Description("b[5:3] 'GPIO1 Delay-on-release': Binary encode 000 to 111=0, 1.6ms, \r\n"+
                     "6.4ms, 25.6ms, 51.2ms, 204.8ms, 409.6ms or 1.6384s. Factory default 101(204.8ms).")]
        [DisplayName("gpio1_delay_on_release")]
        public eDelayOnRelease Gpio1DelayOnRelease
            {
            // Uses the same eDelayOnRelease codes as the GPIO2 and GPIO3 delay fields in the other
            // register, read here through FieldDef (5, 3).
            get{return fieldGpio1DelayOnRelease.GetValueAsEnum<eDelayOnRelease>( dataValue );}
            set{      fieldGpio1DelayOnRelease.SetValueAsEnum<eDelayOnRelease>( dataValue, value );}
            }

        [Description("b[2:0] 'GPIO1 Type and polarity': 000=active H input, 001=active L input, \r\n"+
                     "010=active H open drain output, 011=active L open drain output (factory default), 100=active L \r\n" +
                     "open drain SMBALERT# output, 101=active H, weak pull-up output, 110=active L, weak pull-up output, \r\n"+
                     "111=active L, weak pull-up, SMBALERT# output.")]
        [DisplayName("gpio1_type_and_polarity")]
        public eGpioTypeAndPolarity Gpio1TypeAndPolarity
            {
            // Lowest field of the word; code 6 read back here appears as ActiveLWeakPullupOutput.
            get{return fieldGpio1TypeAndPolarity.GetValueAsEnum<eGpioTypeAndPolarity>( dataValue );}
            set{      fieldGpio1TypeAndPolarity.SetValueAsEnum<eGpioTypeAndPolarity>( dataValue, value );}
            }
#endregion // Properties for SmartPropertyGrid

        /// <summary>
        /// Shows the whole held word as four uppercase hex digits in parentheses, so a word of
        /// 0x5A0B gives (0x5A0B). The field-by-field view is left to the grid.
        /// </summary>
        public override string ToString () => $"(0x{dataValue.WordValue.EntireWord:X4})";

    }
}
