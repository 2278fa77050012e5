/*
 * Wraps one 16-bit configuration word and exposes its bit fields as typed properties for a
 * SmartPropertyGrid display. A caller builds an instance with Create from a raw word, reads or
 * edits fields through the properties, and reads the edited word back from WordValue. Each
 * property hands its work to a PmbusFieldDef, which reads or replaces its bits inside the one
 * shared _dataValue. Every setter therefore changes the word that the other getters, Equals,
 * GetHashCode and ToString see. Enum-typed fields pass their ordinal straight through as the bit
 * code.
 */
using System;
using VisualHint.SmartPropertyGrid;
using System.ComponentModel;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public class Obderen2933WdGpoi1ConfigValue
    {

        /// <summary>
        /// The only state of the instance. Every property, comparison and string form is derived
        /// from it, and the setters rewrite it in place.
        /// </summary>
        private UInt16 _dataValue;

        /// <summary>
        /// The first argument equals the highest bit named in each property's Description, and the
        /// second equals that field's width. For example, NormalTimeout is b[13:11], so (13, 3),
        /// and Gpio1InputMapping is b[7:6], so (7, 2). Together the seven definitions cover bits 15
        /// down to 0 with no gap or overlap.
        /// </summary>
        PmbusFieldDef _PmbusFieldReserved15 = new PmbusFieldDef(15, 1);
        PmbusFieldDef _PmbusFieldSdaWatchdog = new PmbusFieldDef(14, 1);
        PmbusFieldDef _PmbusFieldNormalTimeout = new PmbusFieldDef(13, 3);
        PmbusFieldDef _PmbusFieldInitialTimeoutAfterPowerUp = new PmbusFieldDef(10, 3);
        PmbusFieldDef _PmbusFieldGpio1InputMapping = new PmbusFieldDef(7, 2);
        PmbusFieldDef _PmbusFieldGpio1DelayOnRelease = new PmbusFieldDef(5, 3);
        PmbusFieldDef _PmbusFieldGpio1TypeAndPolarity = new PmbusFieldDef(2, 3);

        /// <summary>
        /// Private, so Create is the only way to get an instance.
        /// </summary>
        private Obderen2933WdGpoi1ConfigValue() { }

        /// <summary>
        /// Hashes the current word, which matches Equals. Because setters change the word, an
        /// instance's hash changes after any property is set.
        /// </summary>
        public override int GetHashCode()
        {
            return _dataValue.GetHashCode();
        }

        /// <summary>
        /// Equal to another instance or to a boxed UInt16 holding the same word. Any other object,
        /// including null or a boxed int with the same number, gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is Obderen2933WdGpoi1ConfigValue)
            {
                return (obj as Obderen2933WdGpoi1ConfigValue)._dataValue == this._dataValue;
            }
            else if (obj is UInt16)
            {
                return ((UInt16)obj) == this._dataValue;
            }
            else
                return false;
        }

        /// <summary>
        /// Takes the raw word as read, with no masking or checks. Reserved bit 15 keeps whatever
        /// value it arrives with.
        /// </summary>
        public static Obderen2933WdGpoi1ConfigValue Create(UInt16 word)
        {
            return  new Obderen2933WdGpoi1ConfigValue() { _dataValue = word };
        }

        /// <summary>
        /// Hidden from the grid; this is how the edited word is read back after the setters have
        /// run.
        /// </summary>
        [Browsable(false)]
        public UInt16 WordValue { get { return _dataValue; } }

        [Description("b[15] 'Reserved': ignore")]
        [SortedProperty(1)]
        [PropertyValueDisplayedAs("(1'b 1) RESERVED", "(1'b 0) RESERVED")]
        [PropertyDisable]
        public bool RESERVED15 
        { 
            get 
            { 
                // No setter, and disabled in the grid, so bit 15 can only come from the word
                // passed to Create.
                return _PmbusFieldReserved15.GetField(_dataValue)==1 ; 
            }
        }

        [Description("b[14] 'SDA Watchdog': If b[14]=1, then a START followed by a STOP condition resets the \r\nwatchdog timer. Any standard read or write sequence restarts the watchdog as well. \r\nNo other GPI can work as watchdog if b[14]=1, (it will be ignored). Factory default 0.")]
        [PropertyValueDisplayedAs("(1'b 1) SDA activity alone resets watchdog, no other GPI can act as watchdog",
                                  "(1'b  0) SDA activity does not affect watchdog")]
        [SortedProperty(2)]
        public bool SdaWatchdog
        {
            get
            {
                return _PmbusFieldSdaWatchdog.GetField(_dataValue) == 1;
            }
            set
            {
                // Maps true to 1 and false to 0 before writing the one-bit field.
                _PmbusFieldSdaWatchdog.SetField(ref _dataValue, (UInt16)(value ? 1 : 0));
            }
        }

        /// <summary>
        /// Ordinals 0 to 7 are the 3-bit codes, in the order the display strings list them. For
        /// example, s_1_63 is ordinal 4 and shows as "(3'b 100) 1.63 s".
        /// </summary>
        public enum eWatchdogDelay_1
        {
            ms_1_6,
            ms_6_4,
            ms_25_6,
            ms_204_8,
            s_1_63,
            s_6_55,
            s_26_21,
            s_104_8
        }

        [SortedProperty(3)]
        [Description("b[13:11] 'Normal timeout': Binary encode 000 to 111=1.6ms, 6.4ms, 25.6ms, 204.8ms, \r\n1.63s, 6.55s, 26.21s or 104.8s. Factory default 101(1.63s)")]
        [PropertyValueDisplayedAs("(3'b 000) 1.6ms", "(3'b 001) 6.4 ms", "(3'b 010) 25.6 ms", "(3'b 011) 204.8 ms", "(3'b 100) 1.63 s", "(3'b 101) 6.55 s", "(3'b 110) 26.21 s", "(3'b 111) 104.8 s")]
        public eWatchdogDelay_1 NormalTimeout
        {
            get
            {
                // The raw field value is cast straight to the enum with no range check.
                return (eWatchdogDelay_1)_PmbusFieldNormalTimeout.GetField(_dataValue);
            }
            set
            {
                // The enum ordinal is written as the bit code. No range check is made here before
                // SetField.
                _PmbusFieldNormalTimeout.SetField(ref _dataValue, (UInt16)value);
            }
        }

        [Description("b[10:8] 'Initial timeout after power up':  Binary encode 000 to 111=1.6ms, 6.4ms, \r\n25.6ms, 204.8ms, 1.63s, 6.55s, 26.21s or 104.8s. Factory default 101(1.63s).")]
        [SortedProperty(4)]
        [PropertyValueDisplayedAs("(3'b 000) 1.6ms", "(3'b 001) 6.4 ms", "(3'b 010) 25.6 ms", "(3'b 011) 204.8 ms", "(3'b 100) 1.63 s", "(3'b 101) 6.55 s", "(3'b 110) 26.21 s", "(3'b 111) 104.8 s")]
        public eWatchdogDelay_1 InitialTimeoutAfterPowerUp
        {
            get
            {
                return (eWatchdogDelay_1)_PmbusFieldInitialTimeoutAfterPowerUp.GetField(_dataValue);
            }
            set
            {
                // Uses the same eWatchdogDelay_1 encoding as NormalTimeout, so the two 3-bit
                // fields share one code table.
                _PmbusFieldInitialTimeoutAfterPowerUp.SetField(ref _dataValue, (UInt16)value);
            }
        }

        /// <summary>
        /// Ordinals 0 to 3 are the 2-bit codes. For example, MappedToGpio3 is ordinal 2 and shows
        /// as "(2'b 10)".
        /// </summary>
        public enum eGpio1InputMapping_1
        { 
            NotMapped,
            MappedToGpio2,
            MappedToGpio3,
            MappedToGpio2And3
        }

        [SortedProperty(5)]
        [PropertyValueDisplayedAs("(2'b 00) GPIO1 input is not mapped to any other output-type configured GPIO",
                                  "(2'b 01) GPIO1 input is mapped to GPIO2",
                                  "(2'b 10) GPIO1 input is mapped to GPIO3",
                                  "(2'b 11) GPIO1 input is mapped to both GPIO2 and GPIO3")]
        [Description("b[7:6] 'GPIO1 Input mapping': If b[2:1]=00, code 00 does not map the input \r\nto any other output-type configured GPIO, code 01 maps it to GPIO2, code 10 maps it to GPIO3 and \r\ncode 11 maps it to both GPIO2 and GPIO3. Factory default=00.")]
        public eGpio1InputMapping_1 Gpio1InputMapping
        {
            get
            {
                return (eGpio1InputMapping_1)_PmbusFieldGpio1InputMapping.GetField(_dataValue);
            }
            set
            {
                _PmbusFieldGpio1InputMapping.SetField(ref _dataValue, (UInt16)value);
            }
        }

        /// <summary>
        /// Ordinal order gives the codes: ms_0 is 000 and s_1_6384 is 111. This table differs from
        /// eWatchdogDelay_1, so the two enums' ordinals are not interchangeable.
        /// </summary>
        public enum eDelayOnRelease_1
        {
            ms_0,
            ms_1_6,
            ms_6_4,
            ms_25_6,
            ms_51_2,
            ms_204_8,
            ms_409_6,
            s_1_6384
        }

        [Description("b[5:3] 'GPIO1 Delay-on-release': Binary encode 000 to 111=0, 1.6ms, \r\n6.4ms, 25.6ms, 51.2ms, 204.8ms, 409.6ms or 1.6384s. Factory default 101(204.8ms).")]
        [PropertyValueDisplayedAs("(3'b 000) 0", "(3'b 001) 1.6 ms", "(3'b 010) 6.4 ms", "(3'b 011) 25.6 ms", "(3'b 100) 51.2 ms", "(3'b 101) 204.8 ms", "(3'b 110) 409.6 ms", "(3'b 111) 1.6384 s")]
        [SortedProperty(6)]
        public eDelayOnRelease_1 Gpio1DelayOnRelease
        {
            get
            {
                return (eDelayOnRelease_1)_PmbusFieldGpio1DelayOnRelease.GetField(_dataValue);
            }
            set
            {
                _PmbusFieldGpio1DelayOnRelease.SetField(ref _dataValue, (UInt16)value);
            }
        }

        /// <summary>
        /// The ordinal is the b[2:0] code. For example, ActiveLOpenDrainOutput is ordinal 3 and
        /// shows as "(3'b 011)".
        /// </summary>
        public enum eGpio1TypeAndPolarity_1
        { 
            ActiveHInput,
            ActiveLInput,
            ActiveHOpenDrainOutput,
            ActiveLOpenDrainOutput,
            ActiveLOpenDrainSmbAlertOutput,
            ActiveHWeakPullupOutput,
            ActiveLWeakPullupOutput,
            ActiveLWeakPullupSmbAlertOutput
        }
        [SortedProperty(7)]
        [Description("b[2:0] 'GPIO1 Type and polarity': 000=active H input, 001=active L input, \r\n010=active H open drain output, 011=active L open drain output (factory default), 100=active L \r\nopen drain SMBALERT# output, 101=active H, weak pull-up output, 110=active L, weak pull-up output, \r\n111=active L, weak pull-up, SMBALERT# output.")]
        [PropertyValueDisplayedAs("(3'b 000) active H input", 
                                  "(3'b 001) active L input",
                                  "(3'b 010) active H open drain output",
                                  "(3'b 011) active L open drain output",
                                  "(3'b 100) active L open drain SMBALERT# output",
                                  "(3'b 101) active H weak pull-up output",
                                  "(3'b 110) active L weak pull-up output",
                                  "(3'b 111) active L weak pull-up SMBALERT# output" )]
        public eGpio1TypeAndPolarity_1 Gpio1TypeAndPolarity
        {
            get
            {
                return (eGpio1TypeAndPolarity_1)_PmbusFieldGpio1TypeAndPolarity.GetField(_dataValue);
            }
            set
            {
                _PmbusFieldGpio1TypeAndPolarity.SetField(ref _dataValue, (UInt16)value);
            }
        }



        /// <summary>
        /// Renders the whole word as four upper-case hex digits. For example, a word of 10243 gives
        /// "(0x2803)".
        /// </summary>
        public override string ToString()
        {
            return string.Format("(0x{0:X4})", _dataValue);
        }
    }




}
