/*
 * Binds one FieldDef to a FieldValuePair, reading and writing that field in the pair's current
 * value on each access.
 */
using System;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public class Uint16RegisterFieldBase
    {
        FieldValuePair _fvp;
        FieldDef _fieldDef;

        public Uint16RegisterFieldBase(FieldValuePair fvp, FieldDef def)
        {           
            _fieldDef = def;
            _fvp = fvp;
        }

        public UInt16 Value
        {
            get { return _fieldDef.GetValue(_fvp.CurrentValue); }
            // Convert.ToUInt16 on a UInt16 returns the same value.
            set { _fieldDef.SetValue(_fvp.CurrentValue,Convert.ToUInt16(value)); }
        }        
    }   

}
