/*
 * Enumerations for a PMBus device tool: connection mode and state, chip type choices, per-channel
 * fault bit masks, fault responses and retries, group operation codes, and register field choices
 * for several chip models. Many members carry explicit hex values that match the hex prefix of
 * their display text, so a cast to int or ulong gives the raw field bits. Attributes from the
 * property-grid library and the PropertyStuff namespace attach display text, sort order, release
 * status, true/false texts and disabled marks to members. The types hold no state and no
 * behaviour.
 */
#region

using System;
using System.ComponentModel;
using VisualHint.SmartPropertyGrid;
using OBDEREN.PRINOMEX.PropertyStuff;

#endregion

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    #region masterSwitch1Value

    /// <summary>
    /// Two-valued setting where No is 0 and Yes is 1, so a default-initialised field reads as No.
    /// </summary>
    public enum eCheckStatus : int
    {
        No = 0,
        Yes = 1,
    }
    #endregion

    #region masterSwitch2Value

    /// <summary>
    /// Requested mode with two values, while eChipConnectionState below has three, adding
    /// LookingForChip between StayingOffline and FoundChip.
    /// </summary>
    public enum eChipConnectionMode : int
    {
        Offline = 0,
        Online = 1,
    }
    #endregion

    #region masterSwitch3Value

    public enum eChipConnectionState : int
    {
        StayingOffline = 0,
        LookingForChip = 1,
        FoundChip = 2,
    }
    #endregion

    /// <summary>
    /// Chip family id with None as 0, so a default field means no chip. The numbering differs from
    /// eGUIPromptMfrType, where members start at 0 in another order, so a plain cast between the
    /// two lines up only from the 2933 entry (4) onward; for example, eGUIPromptMfrType value 0,
    /// the Rev 2.0 entry, casts to None here, and its 2974 entry (3) casts to the 3880 entry.
    /// </summary>
    public enum eMfrType : int
    {
        None = 0,
        Obderen2978 = 1,
        Obderen2974 = 2,
        Obderen3880 = 3,
        Obderen2933 = 4,
        Obderen2936 = 5,
        Obderen2970 = 6,
        Obderen3885CyberShuttle = 7,
        XmlDefinedDevice = 8
    }

    /// <summary>
    /// Chip choices for a prompt; members have no explicit values, so each takes its position from
    /// 0 to 8, and inserting or reordering one renumbers all that follow. Each member carries a
    /// display name, a release status and a description.
    /// </summary>
    public enum eGUIPromptMfrType : int
    {
        [MfrDisplayName("OBDEREN2978 -- Rev 2.0 Silicon")]
        [ReleaseStatus(eReleaseStatus.SampleNDA)]
        [Description("The OBDEREN2978 is an Octal, PMBusTM compliant power-supply monitor, supervisor, sequencer, and controller")]
        Obderen2978_Rev2_0,
        /// <summary>
        /// The display name begins with four spaces, which are part of the shown text, and the
        /// description adds a note after a blank line written as \n\n.
        /// </summary>
        [MfrDisplayName("    OBDEREN2978 -- Rev 1.x Silicon")]
        [ReleaseStatus(eReleaseStatus.Lab)]
        [Description("The OBDEREN2978 is an Octal, PMBusTM compliant power-supply monitor, supervisor, sequencer, and controller\n\nNOTE: Rev 1.x silicon is not officially supported with this version of the GUI")]
        Obderen2978_Rev1_X,
        [MfrDisplayName("OBDEREN3880 -- Rev ACAB (FPGA)")]
        [ReleaseStatus(eReleaseStatus.Lab)]
        [Description("The OBDEREN3880 is a dual-phase or dual-channel synchronous step-down controller with a PMBus compliant serial interface. The controller uses a constant-frequency, current-mode architecture for excellent transient response. ")]
        Obderen3880_Rev2_0,

        [MfrDisplayName("OBDEREN2974 (FPGA)")]
        [ReleaseStatus(eReleaseStatus.Lab)]
        [Description("The OBDEREN2974 is a Quad, PMBus compliant power-supply monitor, supervisor, sequencer, and margin controller")]
        Obderen2974,

        [Description("The OBDEREN2933 is an EEPROM configurable voltage supervisor with I2C interface which can simultaneously monitor up to six voltage inputs and one watchdog input, for power supply monitoring applications. ")]
        [MfrDisplayName("OBDEREN2933")]
        [ReleaseStatus(eReleaseStatus.Lab)]
        Obderen2933,

        [Description("The OBDEREN2936 is an EEPROM configurable voltage supervisor which can simultaneously monitor up to six voltage inputs, featuring programmable over/under-voltage thresholds in various ranges and increments.")]
        [MfrDisplayName("OBDEREN2936")]
        [ReleaseStatus(eReleaseStatus.Lab)]
        Obderen2936,

        [MfrDisplayName("OBDEREN2970")]
        [ReleaseStatus(eReleaseStatus.Lab)]
        [Description("The OBDEREN 2970 is a dual power supply monitor and margining controller with an SMBus compatible I2C bus interface.\n\nNOTE: The OBDEREN2970 is not officially supported with this version of the GUI.  This is experimental functionality.")]
        Obderen2970,

        [MfrDisplayName("OBDEREN3885 (CyberShuttle Proto)")]
        [ReleaseStatus(eReleaseStatus.Lab)]
        [Description("The OBDEREN3885 Cyber-Shuttle test chip GUI for lab-use by Alex and Sam")]
        Obderen3885CyberShuttle,

        /// <summary>
        /// The only member tagged NeverShow; every other member here is tagged SampleNDA or Lab.
        /// </summary>
        [MfrDisplayName("XML Defined Device")]
        [ReleaseStatus(eReleaseStatus.NeverShow)]
        [Description("Xml Defined Device")]
        XmlDefinedDevice,
    }


    #region faultResponseValue
    

    /// <summary>
    /// Per-channel mask with chan0 at bit 0 up to chan7 at bit 7, so all eight channels give 0xFF,
    /// and chan2 with chan0 gives 0x05. Each BooleanDescriptions pair gives the 0x1 text for a set
    /// bit first and the 0x0 text for a clear bit second.
    /// </summary>
    [Flags]
    public enum e8ChannelVinenOvFaultResponseBitMask: int
    {
        [BooleanDescriptions("0x1 (Pull VINEN Lo on VOUT_OV)", "0x0 (No Action on VOUT_OV)")]
        chan7 = 0x0080,

        [BooleanDescriptions("0x1 (Pull VINEN Lo on VOUT_OV)", "0x0 (No Action on VOUT_OV)")]
        chan6 = 0x0040,

        [BooleanDescriptions("0x1 (Pull VINEN Lo on VOUT_OV)", "0x0 (No Action on VOUT_OV)")]
        chan5 = 0x0020,

        [BooleanDescriptions("0x1 (Pull VINEN Lo on VOUT_OV)", "0x0 (No Action on VOUT_OV)")]
        chan4 = 0x0010,

        [BooleanDescriptions("0x1 (Pull VINEN Lo on VOUT_OV)", "0x0 (No Action on VOUT_OV)")]
        chan3 = 0x0008,

        [BooleanDescriptions("0x1 (Pull VINEN Lo on VOUT_OV)", "0x0 (No Action on VOUT_OV)")]
        chan2 = 0x0004,

        [BooleanDescriptions("0x1 (Pull VINEN Lo on VOUT_OV)", "0x0 (No Action on VOUT_OV)")]
        chan1 = 0x0002,

        [BooleanDescriptions("0x1 (Pull VINEN Lo on VOUT_OV)", "0x0 (No Action on VOUT_OV)")]
        chan0 = 0x0001,
    }

    /// <summary>
    /// Same bit layout as the OV mask above, chan0 at bit 0 to chan7 at bit 7, with undervoltage
    /// texts.
    /// </summary>
    [Flags]
    public enum e8ChannelVinenUvFaultResponseBitMask: int
    {
        [BooleanDescriptions("0x1 (Pull VINEN Lo on VOUT_UV)", "0x0 (No Action on VOUT_UV)")]
        chan7 = 0x0080,

        [BooleanDescriptions("0x1 (Pull VINEN Lo on VOUT_UV)", "0x0 (No Action on VOUT_UV)")]
        chan6 = 0x0040,

        [BooleanDescriptions("0x1 (Pull VINEN Lo on VOUT_UV)", "0x0 (No Action on VOUT_UV)")]
        chan5 = 0x0020,

        [BooleanDescriptions("0x1 (Pull VINEN Lo on VOUT_UV)", "0x0 (No Action on VOUT_UV)")]
        chan4 = 0x0010,

        [BooleanDescriptions("0x1 (Pull VINEN Lo on VOUT_UV)", "0x0 (No Action on VOUT_UV)")]
        chan3 = 0x0008,

        [BooleanDescriptions("0x1 (Pull VINEN Lo on VOUT_UV)", "0x0 (No Action on VOUT_UV)")]
        chan2 = 0x0004,

        [BooleanDescriptions("0x1 (Pull VINEN Lo on VOUT_UV)", "0x0 (No Action on VOUT_UV)")]
        chan1 = 0x0002,

        [BooleanDescriptions("0x1 (Pull VINEN Lo on VOUT_UV)", "0x0 (No Action on VOUT_UV)")]
        chan0 = 0x0001,
    }

    /// <summary>
    /// Sixteen groups, each value equal to its group number, so 0 to 15 fit in four bits.
    /// </summary>
    public enum eChanFaultGroup : int
    {
        Group0 = 0,
        Group1 = 1,
        Group2 = 2,
        Group3 = 3,
        Group4 = 4,
        Group5 = 5,
        Group6 = 6,
        Group7 = 7,
        Group8 = 8,
        Group9 = 9,
        Group10 = 10,
        Group11 = 11,
        Group12 = 12,
        Group13 = 13,
        Group14 = 14,
        Group15 = 15,
    }

    //
    // List of OBDEREN2978 or OBDEREN3880 channelFaults.
    //     NOTE(s) to FAE:  This is a super-set of all channelFaults for the OBDEREN2978 and OBDEREN3880
    //     
    [Flags]
    public enum eChannelFaults : ulong
    {
        /// <summary>
        /// Each fault is one bit of a 64-bit ulong, which bit 63 needs; a status is the OR of its
        /// bits, e.g. VOUT_OV_FAULT | OT_FAULT = 0x001 | 0x200 = 0x201. None is 0, so HasFlag(None)
        /// is true for every value.
        /// </summary>
        None = 0ul,
        VOUT_OV_FAULT = 1ul << 0,
        VOUT_OV_WARN = 1ul << 1,
        VOUT_UV_FAULT = 1ul << 2,
        VOUT_UV_WARN = 1ul << 3,
        VOUT_MAX = 1ul << 4,
        VIN_OV_FAULT = 1ul << 5,
        VIN_OV_WARN = 1ul << 6,
        /// <summary>
        /// VIN_UV_WARN takes bit 7 ahead of VIN_UV_FAULT at bit 8, the reverse of the VOUT and
        /// temperature pairs, where the fault has the lower bit.
        /// </summary>
        VIN_UV_WARN = 1ul << 7,
        VIN_UV_FAULT = 1ul << 8,
        OT_FAULT = 1ul << 9,
        OT_WARN = 1ul << 10,
        UT_FAULT = 1ul << 11,
        UT_WARN = 1ul << 12,
        /// <summary>
        /// The CML_ members fill bits 13 to 19 in one run, so (value &gt;&gt; 13) &amp; 0x7F
        /// extracts all seven.
        /// </summary>
        CML_INVALID_DATA = 1ul << 13,
        CML_INVALID_COMMAND = 1ul << 14,
        CML_PEC_FAILED = 1ul << 15,
        CML_MEMORY_FAULT = 1ul << 16,
        CML_PROCESSOR_FAULT = 1ul << 17,
        CML_OTHER_COM_FAULT = 1ul << 18,
        CML_OTHER_MEMORY_LOGIC_FAULT = 1ul << 19,
        POWER_GOOD_ON = 1ul << 20,
        POWER_GOOD_OFF = 1ul << 21,
        TON_MAX_FAULT = 1ul << 22,
        INPUT_UNIT_OFF_FOR_LOW_INPUT = 1ul << 23,
        TOFF_MAX_WARNING = 1ul << 24,
        VOUT_TRACKING_ERROR = 1ul << 25,
        IIN_OVER_CURRENT_FAULT = 1ul << 26,
        IIN_OVER_CURRENT_WARNING = 1ul << 27,
        PIN_OVER_POWER_WARNING = 1ul << 28,
        WATCHDOG_FAULT = 1ul << 29,
        DAC_SATURATED = 1ul << 30,
        VINEN_FAULTED_OFF = 1ul << 31,
        DISCHARGE_FAULT = 1ul << 32,
        FAULT0_IN = 1ul << 33,
        FAULT1_IN = 1ul << 34,
        /// <summary>
        /// Bit 35 has no member, since FAULT1_IN is bit 34 and this is bit 36; a value with bit 35
        /// set has no full name mapping, so ToString returns the whole value as a number instead of
        /// names.
        /// </summary>
        IOUT_OVER_CURRENT_FAULT = 1ul << 36,
        IOUT_OVER_CURRENT_LOW_VOLTAGE_FAULT = 1ul << 37,
        IOUT_OVER_CURRENT_WARNING = 1ul << 38,
        IOUT_UNDER_CURRENT_FAULT = 1ul << 39,
        CURRENT_SHARE_FAULT = 1ul << 40,
        POWER_LIMITING = 1ul << 41,
        POUT_OVER_POWER_FAULT = 1ul << 42,
        POUT_OVER_POWER_WARNING = 1ul << 43,
        FACTORY_TRIM_CRC_FAULT = 1ul << 44,
        FAULT_LOG_PRESENT = 1ul << 45,
        GPIOB_ASSERTED_LO = 1ul << 46,
        MFR_OT_FAULT = 1ul << 47,
        MFR_OT_WARN = 1ul << 48,
        PLL_UNLOCK_FAULT = 1ul << 49,
        SHARE_CLK_LOW = 1ul << 50,
        VDD33_UV_OR_OV_FAULT = 1ul << 51,
        OBDEREN_TC_WARN = 1ul << 52,
        /// <summary>
        /// UNUSED33 to UNUSED43 fill bits 53 to 63; their number suffixes do not equal their bit
        /// positions.
        /// </summary>
        UNUSED33 = 1ul << 53,
        UNUSED34 = 1ul << 54,
        UNUSED35 = 1ul << 55,
        UNUSED36 = 1ul << 56,
        UNUSED37 = 1ul << 57,
        UNUSED38 = 1ul << 58,
        UNUSED39 = 1ul << 59,
        UNUSED40 = 1ul << 60,
        UNUSED41 = 1ul << 61,
        UNUSED42 = 1ul << 62,
        UNUSED43 = 1ul << 63,
    }

    //OBDEREN2933
    public enum eObderen2933VStatus_1 : int
    {
        /// <summary>
        /// A two-bit code: 0 no violation, 1 low limit, 2 high limit, 3 reserved.
        /// </summary>
        NoViolation = 0,
        LowLimitViolation = 1,
        HighLimitViolation = 2,
        Reserved = 3,
    }

    //3880
    public enum eObderen3880ShareClockFaultResponse : int
    {
        /// <summary>
        /// Only the bytes 0x00 and 0xC0 have members, so any other byte cast to this type has no
        /// display text; SortedProperty lists Ignore first.
        /// </summary>
        [SortedProperty(1)]
        [PropertyValueDisplayedAs("(0x00) Ignore")]
        Ignore = 0x00,

        [SortedProperty(2)]
        [PropertyValueDisplayedAs("(0xC0) Inhibit")]
        Inhibit = 0xC0,
    }
    #endregion

    #region groupOperation

    public enum eGroupOperation : int
    {
        /// <summary>
        /// On and all four margin codes set bit 7 (0x80). Bits 5:4 are 10 for margin high and 01
        /// for margin low, and bits 3:2 are 10 for the plain margin and 01 for IgnoreFaults; e.g.
        /// 0xA4 = 1010 0100 is margin high, ignoring faults.
        /// </summary>
        On = 0x80,
        MarginHigh = 0xA8,
        MarginHighIgnoreFaults = 0xA4,
        MarginLowIgnoreFaults = 0x94,
        MarginLow = 0x98,
        /// <summary>
        /// SoftOff is bit 6 alone; ImmediateOff is 0 and CycleOffThenOn only bit 0, so neither sets
        /// bit 6 or 7.
        /// </summary>
        SoftOff = 0x40,
        ImmediateOff = 0x00,
        CycleOffThenOn = 0x01,
    }
    #endregion

    /// <summary>
    /// Values are ordinals, not revision numbers: Rev 2.0 is 2 here, but in eObderen3880Rev below
    /// Rev 2.0 is 1.
    /// </summary>
    public enum eObderen2978Rev : int
    {
        Obderen2978Rev1_0 = 0,
        Obderen2978Rev1_1 = 1,
        Obderen2978Rev2_0 = 2,
    }

    /// <summary>
    /// Four drive modes coded 0 to 3, a two-bit field.
    /// </summary>
    public enum eObderen2978VinEn : int
    {
        FastPullDown = 0,
        CurrentLimitedPullDown = 1,
        CurrentLimitedPullUp = 2,
        TriStated = 3,

    }

    /// <summary>
    /// Not a [Flags] type, yet both members carry the same true/false text pair, the 0x1 text first
    /// to match Propagate = 1.
    /// </summary>
    public enum eFaultBzPropagate : int
    {
        [BooleanDescriptions("0x1 (Propagate)", "0x0 (Don't Propagate)")]
        DontPropagate = 0,
        [BooleanDescriptions("0x1 (Propagate)", "0x0 (Don't Propagate)")]
        Propagate = 1,
    }

    /// <summary>
    /// Codes 0 to 7 fill three bits; 1 to 6 equal the retry count, and 7, the top code, means retry
    /// without limit. eMfrObderen2974RetryCount below uses the same codes with display text.
    /// </summary>
    public enum eFaultRetryAction : int
    {
        No_Retry = 0,
        Retry_1_Time = 1,
        Retry_2_Times = 2,
        Retry_3_Times = 3,
        Retry_4_Times = 4,
        Retry_5_Times = 5,
        Retry_6_Times = 6,
        Infinite_Retry = 7
    }

    /// <summary>
    /// Four actions coded 0 to 3, a two-bit field.
    /// </summary>
    public enum eFaultShutdownAction : int
    {
        Ignore = 0,
        Deglitched_Off = 1,
        Immediate_Off = 2,
        Inhibit = 3
    }

    /// <summary>
    /// AllFaults = 8 follows the eight single ids 0 to 7 as its own ordinal; this type has no
    /// [Flags], so it is not an OR of the others.
    /// </summary>
    public enum eFaultId : int
    {
        ChanVOutOVFault = 0,
        ChanVOutOVWarn = 1,
        ChanVOutUVFault = 2,
        ChanVOutUVWarn = 3,
        OT = 4,
        UT = 5,
        VInOVFault = 6,
        VInUVFault = 7,
        AllFaults = 8,
    }

    //3880
    public enum eObderen3880Rev : int
    {
        Obderen3880Rev1_0 = 0,
        Obderen3880Rev2_0 = 1,
    }

    //3880
    [Flags]
    public enum eObderen3880ChanConfig : int
    {
        /// <summary>
        /// Four configuration bits 0 to 3; only bit 0 has true/false texts, and bit 3 is marked
        /// PropertyDisable.
        /// </summary>
        [BooleanDescriptions("0x1 (Disable the VOUT decay limit MFR_FAULT_RETRY processing during a fault retry)", "0x0 (Enable the VOUT decay limit MFR_FAULT_RETRY processing during a fault retry)")]
        DisableVoutDecayLimit = (1 << 0),

        NoGPIOBAlertb = (1 << 1),
        ShareClkControl = (1 << 2),

        [PropertyDisable]
        RESERVED_3 = (1 << 3),
    }

    [Flags]
    public enum e8ChannelPowerGoodEnBitMask: int
    {
        /// <summary>
        /// Nine bits: wdog at bit 8 (0x100) above chan7 to chan0 in bits 7 to 0, so enabling every
        /// source gives 0x1FF.
        /// </summary>
        [BooleanDescriptions("0x1 (Affect POWER_GOOD)", "0x0 (Don't Affect POWER_GOOD)")]
        wdog = 0x0100,

        [BooleanDescriptions("0x1 (Affect POWER_GOOD)", "0x0 (Don't Affect POWER_GOOD)")]
        chan7 = 0x0080,

        [BooleanDescriptions("0x1 (Affect POWER_GOOD)", "0x0 (Don't Affect POWER_GOOD)")]
        chan6 = 0x0040,

        [BooleanDescriptions("0x1 (Affect POWER_GOOD)", "0x0 (Don't Affect POWER_GOOD)")]
        chan5 = 0x0020,

        [BooleanDescriptions("0x1 (Affect POWER_GOOD)", "0x0 (Don't Affect POWER_GOOD)")]
        chan4 = 0x0010,

        [BooleanDescriptions("0x1 (Affect POWER_GOOD)", "0x0 (Don't Affect POWER_GOOD)")]
        chan3 = 0x0008,

        [BooleanDescriptions("0x1 (Affect POWER_GOOD)", "0x0 (Don't Affect POWER_GOOD)")]
        chan2 = 0x0004,

        [BooleanDescriptions("0x1 (Affect POWER_GOOD)", "0x0 (Don't Affect POWER_GOOD)")]
        chan1 = 0x0002,

        [BooleanDescriptions("0x1 (Affect POWER_GOOD)", "0x0 (Don't Affect POWER_GOOD)")]
        chan0 = 0x0001,
    }

    [Flags]
    public enum eMfrGpioFaultEnableObderen3880 : int
    {
        /// <summary>
        /// Sixteen bits declared from bit 15 down to bit 0; bits 14, 6, 5 and 3 are reserved and
        /// marked PropertyDisable, so setting every other member gives 0xFFFF - 0x4068 = 0xBF97.
        /// </summary>
        [BooleanDescriptions("(0x1) Asserts GPIO*B low when VOUT would be enabled but VOUT has not decayed below 12.5% of VOUT_COMMAND", "(0x0) Does Not Affect on GPIO*B")]
        VOUT_ENABLE_WHILE_NOT_DECAYED = (1 << 15),

        [PropertyDisable]
        RESERVED14 = (1 << 14),

        [BooleanDescriptions("(0x1) Asserts GPIO*B low on fault", "(0x0) Does Not Affect on GPIO*B")]
        TON_MAX_FAULT = (1 << 13),

        [BooleanDescriptions("(0x1) Asserts GPIO*B low on fault", "(0x0) Does Not Affect on GPIO*B")]
        INSTANTANEOUS_VOUT_UV = (1 << 12),

        [BooleanDescriptions("(0x1) Asserts GPIO*B low on fault", "(0x0) Does Not Affect on GPIO*B")]
        INTERNAL_OT_FAULT = (1 << 11),

        [BooleanDescriptions("(0x1) Asserts GPIO*B low when Channel1 POWER_GOOD is not true", "(0x0) Does Not Affect on GPIO*B")]
        CHANNEL1_POWER_NOT_GOOD = (1 << 10),

        [BooleanDescriptions("(0x1) Asserts GPIO*B low when Channel0 POWER_GOOD is not true", "(0x0) Does Not Affect on GPIO*B")]
        CHANNEL0_POWER_NOT_GOOD = (1 << 9),

        [BooleanDescriptions("(0x1) Asserts GPIO*B low on fault", "(0x0) Does Not Affect on GPIO*B")]
        EXTERNAL_UT_FAULT = (1 << 8),

        [BooleanDescriptions("(0x1) Asserts GPIO*B low on fault", "(0x0) Does Not Affect on GPIO*B")]
        EXTERNAL_OT_FAULT = (1 << 7),

        [PropertyDisable]
        RESERVED6 = (1 << 6),

        [PropertyDisable]
        RESERVED5 = (1 << 5),

        [BooleanDescriptions("(0x1) Asserts GPIO*B low on fault", "(0x0) Does Not Affect on GPIO*B")]
        VIN_OV_FAULT = (1 << 4),

        [PropertyDisable]
        RESERVED3 = (1 << 3),

        [BooleanDescriptions("(0x1) Asserts GPIO*B low on fault", "(0x0) Does Not Affect on GPIO*B")]
        IOUT_OC_FAULT = (1 << 2),

        [BooleanDescriptions("(0x1) Asserts GPIO*B low on fault", "(0x0) Does Not Affect on GPIO*B")]
        VOUT_UV_FAULT = (1 << 1),

        [BooleanDescriptions("(0x1) Asserts GPIO*B low on fault", "(0x0) Does Not Affect on GPIO*B")]
        VOUT_OV_FAULT = (1 << 0),
    }

    public enum eMfrOTFaultResponseObderen3880 : int
    {
        /// <summary>
        /// The top two bits pick the group: 0x40 to 0x43 share one display text and 0xC0 to 0xC3
        /// another, differing only in the hex prefix, and the low two bits take all four values 0
        /// to 3 in each. The 0x4x members are declared in the order 41, 40, 42, 43.
        /// </summary>
        [PropertyValueDisplayedAs("(0x41) Deglitched Off, No Retry")]
        ImmediateOffNoRetry41 = 0x41,
        [PropertyValueDisplayedAs("(0x40) Deglitched Off, No Retry")]
        ImmediateOffNoRetry40 = 0x40,
        [PropertyValueDisplayedAs("(0x42) Deglitched Off, No Retry")]
        ImmediateOffNoRetry42 = 0x42,
        [PropertyValueDisplayedAs("(0x43) Deglitched Off, No Retry")]
        ImmediateOffNoRetry43 = 0x43,

        [PropertyValueDisplayedAs("(0xC0) Inhibit Output until T < 125°")]
        InhibitWithHysteresisC0 = 0xC0,
        [PropertyValueDisplayedAs("(0xC1) Inhibit Output until T < 125°")]
        InhibitWithHysteresisC1 = 0xC1,
        [PropertyValueDisplayedAs("(0xC2) Inhibit Output until T < 125°")]
        InhibitWithHysteresisC2 = 0xC2,
        [PropertyValueDisplayedAs("(0xC3) Inhibit Output until T < 125°")]
        InhibitWithHysteresisC3 = 0xC3,

    }


    /// <summary>
    /// The same 0 to 7 codes as eFaultRetryAction, with SortedProperty 1 to 8 listing them in
    /// numeric order.
    /// </summary>
    public enum eMfrObderen2974RetryCount : int
    {
        [SortedProperty(1)]
        [PropertyValueDisplayedAs("(0x0) No Retry")]
        no_retry = 0x00,

        [SortedProperty(2)]
        [PropertyValueDisplayedAs("(0x1) Retry 1 Time")]
        retry_1 = 0x01,

        [SortedProperty(3)]
        [PropertyValueDisplayedAs("(0x2) Retry 2 Times")]
        retry_2 = 0x02,

        [SortedProperty(4)]
        [PropertyValueDisplayedAs("(0x3) Retry 3 Times")]
        retry_3 = 0x03,

        [SortedProperty(5)]
        [PropertyValueDisplayedAs("(0x4) Retry 4 Times")]
        retry_4 = 0x04,

        [SortedProperty(6)]
        [PropertyValueDisplayedAs("(0x5) Retry 5 Times")]
        retry_5 = 0x05,

        [SortedProperty(7)]
        [PropertyValueDisplayedAs("(0x6) Retry 6 Times")]
        retry_6 = 0x06,

        [SortedProperty(8)]
        [PropertyValueDisplayedAs("(0x7) Infinite Retry")]
        retry_infinite = 0x07,
    }

    /// <summary>
    /// Each value is the frequency in kHz, with SlaveMode as 0; SortedProperty lists this type from
    /// 1000 kHz down to slave mode.
    /// </summary>
    public enum eFrequencySwitch3880 : int
    {
        [SortedProperty(1)]
        [PropertyValueDisplayedAs("1000 kHz")]
        Khz1000 = 1000,

        [SortedProperty(2)]
        [PropertyValueDisplayedAs("750 kHz")]
        Khz750 = 750,

        [SortedProperty(3)]
        [PropertyValueDisplayedAs("500 kHz")]
        Khz500 = 500,

        [SortedProperty(4)]
        [PropertyValueDisplayedAs("250 kHz")]
        Khz250 = 250,

        [SortedProperty(5)]
        [PropertyValueDisplayedAs("Slave Mode")]
        SlaveMode = 0
    }

    /// <summary>
    /// The same kHz-valued scheme with four added frequencies, sorted the other way: slave mode
    /// first, then rising to 1000 kHz. Names shared with the type above, such as Khz500, have the
    /// same value in both.
    /// </summary>
    public enum eFrequencySwitch3880_2_0 : int
    {
        [SortedProperty(1)]
        [PropertyValueDisplayedAs("Slave Mode")]
        SlaveMode = 0,

        [SortedProperty(2)]
        [PropertyValueDisplayedAs("250 kHz")]
        Khz250 = 250,
        [SortedProperty(3)]
        [PropertyValueDisplayedAs("350 kHz")]
        Khz350 = 350,
        [SortedProperty(4)]
        [PropertyValueDisplayedAs("425 kHz")]
        Khz425 = 425,
        [SortedProperty(5)]
        [PropertyValueDisplayedAs("500 kHz")]
        Khz500 = 500,
        [SortedProperty(6)]
        [PropertyValueDisplayedAs("575 kHz")]
        Khz575 = 575,
        [SortedProperty(7)]
        [PropertyValueDisplayedAs("650 kHz")]
        Khz650 = 650,
        [SortedProperty(8)]
        [PropertyValueDisplayedAs("750 kHz")]
        Khz750 = 750,
        [SortedProperty(9)]
        [PropertyValueDisplayedAs("1000 kHz")]
        Khz1000 = 1000,
    }

    /// <summary>
    /// Codes 0 to 6 each pick a pair of channel phases; the member name gives ch0 then ch1 degrees,
    /// e.g. Phase60_240 = 5 puts ch0 at 60° and ch1 at 240°.
    /// </summary>
    public enum eMfrPhase3880 : int
    {
        [SortedProperty(1)]
        [PropertyValueDisplayedAs("0x0 (ch0:0°, ch1:180°)")]
        Phase0_180 = 0,

        [SortedProperty(2)]
        [PropertyValueDisplayedAs("0x1 (ch0:90°, ch1:270°)")]
        Phase90_270 = 1,

        [SortedProperty(3)]
        [PropertyValueDisplayedAs("0x2 (ch0:0°, ch1:240°)")]
        Phase0_240 = 2,

        [SortedProperty(4)]
        [PropertyValueDisplayedAs("0x3 (ch0:0°, ch1:120°)")]
        Phase0_120 = 3,

        [SortedProperty(5)]
        [PropertyValueDisplayedAs("0x4 (ch0:120°, ch1:240°)")]
        Phase120_240 = 4,

        [SortedProperty(6)]
        [PropertyValueDisplayedAs("0x5 (ch0:60°, ch1:240°)")]
        Phase60_240 = 5,

        [SortedProperty(7)]
        [PropertyValueDisplayedAs("0x6 (ch0:120°, ch1:300°)")]
        Phase120_300 = 6,
    }

    /// <summary>
    /// Seven monitor bits 0 to 6, so selecting every source gives 0x7F; ch0 and ch1 each have an a
    /// and a b bit.
    /// </summary>
    [Flags]
    public enum eObderen2970AdcMon : int
    {
        vdd  = (1 << 0),
        v12  = (1 << 1),
        ch0_a  = (1 << 2),
        ch0_b  = (1 << 3),
        ch1_a  = (1 << 4),
        ch1_b  = (1 << 5),
        temp  = (1 << 6),
    }

    [Flags]
    public enum eFpgaDebugBit : int
    {
        // NOTE: these are adjustment of BIT_                     
        ResetFpga = 1 << 13,    // BIT_13, 0x2000, 8192 
        Control1 = 1 << 14,     // BIT_14, 0x4000, 16384
        Control0 = 1 << 15,     // BIT_15, 0x8000, 32768
    }
}
