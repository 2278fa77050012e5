/*
 * Shows a byte array as an elapsed time and offers no text editing. Bytes are read
 * least-significant first, so {0x00, 0x01} gives 256. The count goes to MyShareClockTimespan, and
 * its parts are printed without a trailing newline.
 */
using System;
using System.Text;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using System.ComponentModel;
using System.Globalization;

namespace OBDEREN.PRINOMEX.PropertyStuff
{
    [System.ComponentModel.TypeConverterAttribute(typeof(QuanelinObderen3880RealTimeConverter))]
    public class QuanelinObderen3880RealTimeConverter : TypeConverter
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
            // The value is cast to byte[] whatever the destination type.
            return (ConvertBytesToString((byte[])value));
        }

        public static string ConvertBytesToString(byte[] bytes)
        {
            ulong count = 0;

            // Walking from the last byte down makes bytes[0] the lowest byte of the count. With
            // more than eight bytes, the last ones are shifted out.
            for (int ii = bytes.Length - 1; ii >= 0; ii--)
            {
                count <<= 8;
                count |= bytes[ii];

            }

            MyShareClockTimespan time = new MyShareClockTimespan(count);
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("{0:0000} Days, {1:00}h : {2:00}m : {3:00.0000}s", time.Days, time.Hours, time.Minutes, time.Seconds);
            return sb.ToString();

        }
    }
}
