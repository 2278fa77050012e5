/*
 * Decodes the 16-bit STATUS_WORD register into six 2-bit voltage-status codes and one
 * watchdog-fault bit, and turns them into a short fault summary. calcFields builds the field list
 * that each instance passes to RegisterModelBase. The properties read their codes from dataValue
 * through those FieldDef entries. AnyFaults tests the raw word with a mask, and ValueString uses
 * it as a quick check. If it is set, ValueString walks the channels from V6 down to V1 and then
 * the watchdog bit to build its text.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using VisualHint.SmartPropertyGrid;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public class StatusWordRegModel : RegisterModelBase
    {
        /// <summary>
        /// Code 3 is Reserved, and appendVFault reports it as no fault.
        /// </summary>
        public enum eObderen2933VStatus
            {
            [PropertyValueDisplayedAs("(0x0) no violation")]
            NoViolation     = 0,
            [PropertyValueDisplayedAs("(0x1) low limit violation ")]
            LowLimitViolation = 1,
            [PropertyValueDisplayedAs("(0x2) high limit violation")]
            HighLimitViolation  = 2,
            [PropertyValueDisplayedAs("(0x3) reserved")]
            Reserved     = 3
            }

        static FieldDef[] _fieldDefs=null;

        static FieldDef fieldV6Status                   = new FieldDef(12,  2);
        static FieldDef fieldV5Status                   = new FieldDef(10,  2);
        static FieldDef fieldV4Status                   = new FieldDef(8,   2);
        static FieldDef fieldV3Status                   = new FieldDef(6,   2);
        static FieldDef fieldV2Status                   = new FieldDef(4,   2);
        static FieldDef fieldV1Status                   = new FieldDef(2,   2);
        /// <summary>
        /// A one-bit field at position 0, so a raw word of 0x0001 makes WatchdogFault true.
        /// </summary>
        static FieldDef fieldWatchdogStatus             = new FieldDef(0,   1);

        // Constructors
        public StatusWordRegModel (FieldValuePair fvp) : base( "STATUS_WORD", fvp, calcFields() ) { }

        /// <summary>
        /// Runs on every construction, inside the base constructor call, so each instance gets a
        /// new array and _fieldDefs is overwritten with it.
        /// </summary>
        static FieldDef[] calcFields ()
        {
            _fieldDefs = new FieldDef[] { fieldV6Status, fieldV5Status, fieldV4Status, fieldV3Status, fieldV2Status, fieldV1Status, fieldWatchdogStatus };
            return _fieldDefs;
        }

        [Browsable(false)]
        public bool AnyFaults {
            get{
                // Mask 0x3fff keeps bits 13 to 0. Any set bit there makes this true, even one that
                // only forms a Reserved code. Bits 14 and 15 are ignored, so 0xC000 gives false.
                return !(0 == ( dataValue.WordValue.EntireWord & 0x3fff ));    // V1..V6 status, watchdog
                }
            }

        [Browsable(false)]
        public bool AnyWarns {
            get{
                return false;       // OBDEREN291x does not have any warns in the STATUS_WORD
                }
            }

        [SortedProperty(1)]
        public eObderen2933VStatus V6Status
            {
            get{return fieldV6Status.GetValueAsEnum<eObderen2933VStatus>( dataValue );}
            set{      fieldV6Status.SetValueAsEnum<eObderen2933VStatus>( dataValue, value );}
            }

        [SortedProperty(2)]
        public eObderen2933VStatus V5Status
            {
            get{return fieldV5Status.GetValueAsEnum<eObderen2933VStatus>( dataValue );}
            set{      fieldV5Status.SetValueAsEnum<eObderen2933VStatus>( dataValue, value );}
            }

        [SortedProperty(3)]
        public eObderen2933VStatus V4Status
            {
            get{return fieldV4Status.GetValueAsEnum<eObderen2933VStatus>( dataValue );}
            set{      fieldV4Status.SetValueAsEnum<eObderen2933VStatus>( dataValue, value );}
            }

        [SortedProperty(4)]
        public eObderen2933VStatus V3Status
            {
            get{return fieldV3Status.GetValueAsEnum<eObderen2933VStatus>( dataValue );}
            set{      fieldV3Status.SetValueAsEnum<eObderen2933VStatus>( dataValue, value );}
            }

        [SortedProperty(5)]
        public eObderen2933VStatus V2Status
            {
            get{return fieldV2Status.GetValueAsEnum<eObderen2933VStatus>( dataValue );}
            set{      fieldV2Status.SetValueAsEnum<eObderen2933VStatus>( dataValue, value );}
            }

        [SortedProperty(6)]
        public eObderen2933VStatus V1Status
            {
            get{return fieldV1Status.GetValueAsEnum<eObderen2933VStatus>( dataValue );}
            set{      fieldV1Status.SetValueAsEnum<eObderen2933VStatus>( dataValue, value );}
            }

        [SortedProperty(7)]
        [PropertyValueDisplayedAs("(0x1) Watchdog Fault", "(0x0) Watchdog OK")]
        public bool WatchdogFault
            {
            // Getter only, so the grid shows the watchdog bit but cannot set it.
            get{return fieldWatchdogStatus.GetValueAsBool( dataValue );}
            }
        /// <summary>
        /// Adds one entry to faults for a high-limit or low-limit code and nothing for NoViolation
        /// or Reserved. The default case throws NotImplementedException for a value that no enum
        /// member names.
        /// </summary>
        void appendVFault (e2933Chan chan, eObderen2933VStatus vFaultStatus, List<string> faults)
            {
            var hasFault = (vFaultStatus != eObderen2933VStatus.NoViolation && vFaultStatus != eObderen2933VStatus.Reserved);
            if (hasFault)
                {
                    switch (vFaultStatus)
                        {
                        case eObderen2933VStatus.HighLimitViolation: 
                            faults.Add($"{chan}>Hi Lim");
                            break;

                        case eObderen2933VStatus.LowLimitViolation: 
                            faults.Add($"{chan}<Low Lim");
                            break;

                        case eObderen2933VStatus.NoViolation: 
                        case eObderen2933VStatus.Reserved: // no change
                            break;

                        default: 
                            throw( new NotImplementedException("Invalid eObderen2933VStatus") );
                        }
                 }
            }

        public override string ValueString 
            {
            get {
                // Returns early for a word with no fault bits. If the only set bits form Reserved
                // codes, AnyFaults is true yet nothing is appended, and the join below returns an
                // empty string.
                if (!AnyFaults) return "No Faults";
                var faults = new List<string>();
                appendVFault( e2933Chan.V6, V6Status, faults );
                appendVFault( e2933Chan.V5, V5Status, faults );
                appendVFault( e2933Chan.V4, V4Status, faults );
                appendVFault( e2933Chan.V3, V3Status, faults );
                appendVFault( e2933Chan.V2, V2Status, faults );
                appendVFault( e2933Chan.V1, V1Status, faults );
                if (WatchdogFault) faults.Add("Watchdog Fault");
                // Entries keep the fixed order V6 to V1, then the watchdog. For example, V2 at its
                // high limit plus a watchdog fault gives two entries separated by a comma and a
                // space, with the V2 entry first.
                return string.Join(", ", faults.ToArray());
                }
            }

        /// <summary>
        /// Same four-digit hex form as the configuration register models, so a word of 0x0041 shows
        /// as (0x0041).
        /// </summary>
        public override string ToString () => $"(0x{dataValue.WordValue.EntireWord:X4})";

    }
}
