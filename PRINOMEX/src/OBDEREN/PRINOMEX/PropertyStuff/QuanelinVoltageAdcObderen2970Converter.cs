/*
 * Shows a 16-bit voltage ADC word as "(0xNNNN) value V", read-only. The low 14 bits divided by
 * 2000 give volts, bit 15 adds " -- new", and bit 14 is ignored. For example, 0x8FA0 gives 4000 /
 * 2000 = 2, printed as "(0x8FA0) 2 V -- new".
 */
using System;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using System.ComponentModel;

namespace OBDEREN.PRINOMEX.PropertyStuff
{
    [System.ComponentModel.TypeConverterAttribute(typeof(QuanelinVoltageAdcObderen2970Converter))]
    public class QuanelinVoltageAdcObderen2970Converter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return false;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            PmBusDataValue dataValue = new PmBusDataValue((UInt16)value);
            UInt16 bitword = (UInt16)value;
            Boolean bitBit15 = (bitword & (UInt16)0x8000) == (UInt16)0x8000;
            float fVal = (bitword & (UInt16)0x3fff) / 2000f;
            return string.Format("(0x{0:X4}) {1} V{2}", bitword, fVal,bitBit15 ? " -- new" : "");
            
        }
    }

}
