/*
 * Register model whose FloatVal is kept in the word in 16-bit linear form. The exponent comes from
 * the working modes and is read again on every get and set, so a new exponent changes what the
 * same stored word means.
 */
using System;
using VisualHint.SmartPropertyGrid;
using System.ComponentModel;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    [TypeConverter(typeof(RegModelFloat16Converter))]
    public class Float16RegisterModelBase : FloatRegisterModelBase
    {
        public FieldValuePair.IWorkingModes _workingModes;

        public Float16RegisterModelBase(String regName, FieldValuePair fvp, FieldValuePair.IWorkingModes workingModes)
            : base(regName, fvp)
        {
            _workingModes = workingModes;
        }

        public override float FloatVal
        {
            get { return dataValue.GetLinearFloatValue16(_workingModes.VoutExponentValue); }
            set { dataValue.SetLinearFloatValue16(_workingModes.VoutExponentValue, value); }
        }
    }
}
