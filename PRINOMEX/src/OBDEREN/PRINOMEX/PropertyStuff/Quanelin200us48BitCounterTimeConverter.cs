/*
 * Shows a byte array as an elapsed time and offers no text editing. Bytes are read
 * most-significant first, so {0x01, 0x00} gives a count of 256. The count goes to
 * MyShareClockTimespan, whose days, hours, minutes and seconds are printed with a trailing
 * newline.
 */
using System;
using System.Text;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using System.ComponentModel;
using System.Globalization;

namespace OBDEREN.PRINOMEX.PropertyStuff
{
    [System.ComponentModel.TypeConverterAttribute(typeof(Quanelin200us48BitCounterTimeConverter))]
    public class Quanelin200us48BitCounterTimeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return false;
            }

            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
                // The value is cast to byte[] whatever destinationType asks for, so any other
                // value type throws.
                return (ConvertBytesToString((byte[])value));
        }

        public static string ConvertBytesToString(byte[] bytes)
        {
            ulong count = 0;
            foreach (byte b in bytes)
            {
                // Shifting before OR-ing makes earlier bytes more significant, and past eight
                // bytes the first ones are shifted out of the ulong.
                count <<= 8;
                count |= ((byte)b);
            }
            MyShareClockTimespan time = new MyShareClockTimespan(count);
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("{0:0000} Days, {1:00}h : {2:00}m : {3:00.0000}s\n", time.Days, time.Hours, time.Minutes, time.Seconds);
            return sb.ToString();

        }
    }
}
