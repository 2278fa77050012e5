/*
 * Base for register models. It ties a register name to one FieldValuePair, registers itself with
 * that pair, and wraps each FieldDef in a Uint16RegisterFieldBase that shares the pair. Every read
 * and write goes through the pair's CurrentValue at the moment of access, so the model keeps no
 * copy of the word.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using VisualHint.SmartPropertyGrid;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    [TypeConverter(typeof(RegModelHexWordConverter))]
    public class RegisterModelBase
    {
        String _regName;
        FieldValuePair _fvp;

        /// <summary>
        /// Fetched again on each access, so the model always follows whichever value the pair
        /// currently holds.
        /// </summary>
        protected PmBusDataValue dataValue { get { return _fvp.CurrentValue; } }
       
        [Browsable(false)]
        public String RegName { get { return _regName; } }        

        [Browsable(false)]
        public FieldValuePair Fvp { get { return _fvp; } }

        [Browsable(false)]
        public virtual UInt16 VerificationMask { get { return 0xffff; } }
        List<Uint16RegisterFieldBase> _fields = new List<Uint16RegisterFieldBase>();        
         

        /// <summary>
        /// Private, so every model must be built with a name, a pair and field definitions.
        /// </summary>
        private RegisterModelBase() { }

        [Browsable(false)]
        public UInt16 UShortVal
        {
            // Reads and writes the whole 16-bit word of the pair's current value.
            get { return _fvp.CurrentValue.WordValue.EntireWord; }
            set { _fvp.CurrentValue.WordValue.EntireWord = value; }
        }

        [Browsable(false)]
        public virtual string ValueString
        {
            get { return String.Format("(0x{0:X4})", UShortVal); }
        }

        [Browsable(false)]
        public virtual List<string> ExtraLtProdFields { get { return new List<string> { String.Format("0x{0:X04}", VerificationMask) }; } }
        
        public RegisterModelBase(String regName, FieldValuePair fvp, FieldDef[] fieldDefs)
        {
            _regName = regName;
            _fvp = fvp;
            _fvp.SetRegModel(this);

            foreach (FieldDef d in fieldDefs)
            {
                _fields.Add(new Uint16RegisterFieldBase(_fvp, d));
            }
        }
                
    }
}
