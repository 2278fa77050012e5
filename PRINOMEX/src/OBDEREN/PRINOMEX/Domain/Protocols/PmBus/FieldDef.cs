/*
 * Names a run of bits in a PmBusDataValue by its top bit and width. It reads or writes that run as
 * a number, an enum or a bool through the value's GetBitField and SetBitField.
 */
using System;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public class FieldDef
    {
        int _startBit;
        int _numBits;

        public UInt16 GetValue(PmBusDataValue value) { return value.GetBitField(_startBit, _numBits); }
        public void SetValue(PmBusDataValue value, UInt16 val) { value.SetBitField(_startBit, _numBits, val); }
                
        public FieldDef(int startBit, int numBits)
        {
            _startBit =startBit;
            _numBits = numBits;
        }

        public static FieldDef Create16()
        {
            return new FieldDef(15, 16);
        }

        /// <summary>
        /// Builds fields from the top bit downward. With currentBit 15, a 4-bit field starts at 15
        /// and currentBit becomes 11 for the next field.
        /// </summary>
        public static FieldDef Append(ref int currentBit, int numBits)
        {
            FieldDef rv = new FieldDef(currentBit, numBits);
            currentBit -= numBits;
            
            return rv;
        }

        public T GetValueAsEnum<T>(PmBusDataValue value)
        {
            return (T)Enum.ToObject(typeof(T),GetValue(value));
        }

        public void SetValueAsEnum<T>(PmBusDataValue dv, T val)
        {
            SetValue(dv, Convert.ToUInt16(val));
        }

        /// <summary>
        /// True only when the field reads exactly 1, so a multi-bit field holding 2 or more reads
        /// as false.
        /// </summary>
        public bool GetValueAsBool(PmBusDataValue dv)
        {
            return GetValue(dv) == 1;
        }

        public void SetValueAsBool(PmBusDataValue value, bool newVal)
        {
            UInt16 val = (UInt16)((newVal == true) ? 1 : 0);
            SetValue(value, val);
        }
        
    }
}
