/*
 * Enumerations for PMBus settings shown in the property grid: bus revision, output voltage mode,
 * unit types, and the byte values for operation, write protect, range and on/off configuration.
 * SortedProperty sets the order in which members are listed, separately from their numeric values.
 * PropertyValueDisplayedAs and BooleanDescriptions supply the text shown for a value or a bit.
 */
using System;
using OBDEREN.PRINOMEX.PropertyStuff;
using VisualHint.SmartPropertyGrid;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public enum ePmBusRevision { Unrecognized, REV_1_1, REV_1_0 }
    public enum eVoutMode { Linear, VID, Direct }
    public enum eOperation
    {
         /// <summary>
         /// The values are distinct bit patterns rather than a sequence, and the SortedProperty
         /// numbers set the listing order, so On (0x80) is listed first and ImmediateOff (0x00)
         /// last.
         /// </summary>
         [SortedProperty(1)] On = 0x80, 
         [SortedProperty(2)] MarginHigh = 0xA8,
         [SortedProperty(3)] MarginHighIgnoreFaults = 0xA4,
         [SortedProperty(4)] MarginLowIgnoreFaults = 0x94,
         [SortedProperty(5)] MarginLow = 0x98,
         [SortedProperty(6)] SoftOff = 0x40, 
         [SortedProperty(7)] ImmediateOff = 0x00
    }
    public enum eUnitType
    {
        Voltage, MilliVoltsHiRes, MfrIOutSenseVoltageMilliVolts, MfrReadIoutAmps, Time, kHz, Temperature, TemperatureOffset, PercentOfVout,
        PpmPerDegreeC, mOhms, Ohms, Amperes, Percent, AlwaysPercentOfVout, None, mVPerUs, mVPerAmp, Watt, Rpm
    }
    public enum eWriteProtect
    {
        /// <summary>
        /// Each protect level is a single bit (0x80, 0x40, 0x20) and EnableAllWrites is zero, so a
        /// byte with any other combination of bits matches no named member.
        /// </summary>
        [SortedPropertyAttribute(1)]DisableAllExceptWriteProtect               = 0x80,
        [SortedPropertyAttribute(2)]DisableAllExceptWriteProtectOperationPage  = 0x40,
        [SortedPropertyAttribute(3)]DisableAllExceptWriteProtectOperationPageOnOffConfigVoutCommand = 0x20,
        [SortedPropertyAttribute(4)]EnableAllWrites                            = 0x0
    };

    public enum eRange 
    {
        /// <summary>
        /// Each display string shows the value as a two-bit binary literal. Values 2 and 3 both
        /// read Adjustable Range and differ only in that prefix.
        /// </summary>
        [PropertyValueDisplayedAsAttribute("(2'b 00) High Range")]              HighRange = 0,
        [PropertyValueDisplayedAsAttribute("(2'b 01) Low Range")]               LowRange = 1,
        [PropertyValueDisplayedAsAttribute("(2'b 10) Adjustable Range")]        AdjustableRange10 = 2,
        [PropertyValueDisplayedAsAttribute("(2'b 11) Adjustable Range")]        AdjustableRange11 = 3
    }

    /// <summary>
    /// The members use bits 0 through 4 and combine with bitwise OR, for example controlled_on |
    /// use_pmbus = 0x18. In each BooleanDescriptions pair, the first string describes the bit when
    /// set and the second when clear.
    /// </summary>
    [Flags]
    public enum eOnOffConfig 
    {
        [PropertyStuff.EnumName("controlled_on")]
        [BooleanDescriptions("0x1 (Device requires CONTROL Pin and/or OPERATION command to turn on)",
                                      "0x0 (Device requires only bias power to turn on)")]
        controlled_on = 0x10,

        [BooleanDescriptions("0x1 (Device requires OPERATION Cmd to turn on)",
                                      "0x0 (Device does NOT require OPERATION Cmd to turn on)")]
        use_pmbus = 0x08,

        [BooleanDescriptions("0x1 (Device requires CONTROL Pin to turn on)",
                                      "0x0 (Device does NOT require CONTROL Pin to turn on)")]
        use_control = 0x04,

        [BooleanDescriptions("0x1 (Control Pin is Active HI)",
                                      "0x0 (Control Pin is Active LO)")]
        control_is_active_hi = 0x02,

        [BooleanDescriptions("0x1 (Control Pin is ImmediateOff)",
                                      "0x0 (Control Pin is Soft Off)")]
        control_fast_off = 0x01
    }
}
