/*
 * Shows a 16-bit temperature ADC word as "(0xNNNN) value°C", read-only. Bits 0–13 count quarter
 * degrees offset by −273, bit 15 adds " -- new", and bit 14 is ignored. For example, 0x8490 gives
 * 1168 × 0.25 − 273 = 19, printed as "(0x8490) 19°C -- new".
 */
using System;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using System.ComponentModel;

namespace OBDEREN.PRINOMEX.PropertyStuff
{
    [System.ComponentModel.TypeConverterAttribute(typeof(QuanelinTempAdcObderen2970Converter))]
    public class QuanelinTempAdcObderen2970Converter : TypeConverter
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
            float fVal = (bitword & (UInt16)0x3fff) * .25f - 273.0f; 
            // (char)0x00B0 is the degree sign, placed before "C".
            return string.Format("(0x{0:X4}) {1}{2}{3}{4}", bitword, fVal,(char)0x00B0 , "C", bitBit15 ? " -- new" : "");
            
        }
    }

}
