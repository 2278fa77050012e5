/*
 * Models the 16-bit PMBus WRITE_PROTECT register as three named fields over the shared dataValue
 * word, so a property grid can edit them: a key, a history bit and a write-lock bit. Each property
 * reads or writes its slice of dataValue through a static FieldDef. The constructor hands the
 * field list to the base class, and ValueString renders the same fields as one summary line.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using VisualHint.SmartPropertyGrid;
using System.Windows.Forms;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    [TypeConverter(typeof(HexFieldsRegConverter))]
    public class WriteProtectRegModel : RegisterModelBase
    {
        /// <summary>
        /// Rebuilt by calcFields on every construction; the same static FieldDef objects are shared
        /// by all instances, while values live in each instance's dataValue.
        /// </summary>
        private static FieldDef[] _fieldDefs;
        /// <summary>
        /// The Key description places this field at b[15:2], a 14-bit span above the two flag bits.
        /// </summary>
        static FieldDef fieldKey = new FieldDef(15, 14);
        static FieldDef fieldHistoryBit = new FieldDef(1, 1);
        static FieldDef fieldLockBit = new FieldDef(0, 1);
        public WriteProtectRegModel(FieldValuePair fvp) : base("WRITE_PROTECT", fvp, calcFields())
        {
        }


        /// <summary>
        /// Static because it runs as a base-constructor argument, before the instance exists; the
        /// static field initializers above have already run by then.
        /// </summary>
        private static FieldDef[] calcFields()
        {

            _fieldDefs = new FieldDef[] { fieldKey,  fieldHistoryBit, fieldLockBit};


            return _fieldDefs;

        }

        /// <summary>
        /// 0xFFFF selects all 16 bits, so every field counts when verifying.
        /// </summary>
        public override ushort VerificationMask
        {
            get
            {
                return 0xFFFF;
            }
        }

        /// <summary>
        /// Returns a new single-entry list on every read, so a caller's changes don't carry over.
        /// </summary>
        public override List<string> ExtraLtProdFields
        {
            get
            {
                return new List<string>( new string[] {"0x0000"});
            }
        }

        [SortedProperty(1),Description("b[15:2] 'Key': Must match against programmed combination in order to write. Factory default 2AAA.")]
        public UInt16 Key { get { return fieldKey.GetValue(dataValue); } set { fieldKey.SetValue(dataValue, value); } }

        [SortedProperty(2), Description("b[1] 'History Bit': If b[1]=1, History register accumulates all past faults. If b[1]=0, only the first fault to occur is stored. Factory default=0."),
        PropertyValueDisplayedAs(new string[] { "(1'b 1) History register accumulates all past faults", "(1'b 0) Only the first fault to occur is stored" }),
        PropertyLook(typeof(PropertyCheckboxLook)),
        PropertyFeel("checkbox"),
         DisplayName("history")]
        public bool HistoryBit { get { return fieldHistoryBit.GetValueAsBool(dataValue); } set { fieldHistoryBit.SetValueAsBool(dataValue, value); } }

        [SortedProperty(2),  Description("b[0] 'Write Lock Bit': If b[0]=1, no write is possible except for b[0], using the WRITE_PROTECT command. Factory default=1"),
        PropertyValueDisplayedAs(new string[] { "(1'b 1) No write is possible except for b[0], using the WRITE_PROTECT command", "(1'b 0) All writes are possible" }),
        DisplayName("write_lock_bit"), PropertyLook(typeof(PropertyCheckboxLook)), PropertyFeel("checkbox")]
        public bool LockBit { get { return fieldLockBit.GetValueAsBool(dataValue); } set { fieldLockBit.SetValueAsBool(dataValue, value); } }

        public override string ValueString
        {
            get
            {
                string lockString = LockBit ? "LOCKED" : "Unlocked";
                string faultLogString = HistoryBit ? "Log All Faults" : "Log Last Fault";

                // Pads to four hex digits, e.g. LockBit true, HistoryBit false and Key 0x2AAA give
                // "LOCKED, Log Last Fault, Key=0x2AAA".
                string keyString = string.Format("Key=0x{0:X4}", Key);

                return string.Format("{0}, {1}, {2}", lockString, faultLogString, keyString);
            }
        }


        public static WriteProtectRegModel Create(FieldValuePair fvp)
        {
            var ret = new WriteProtectRegModel(fvp);

            return ret;
        }
    }  
}
