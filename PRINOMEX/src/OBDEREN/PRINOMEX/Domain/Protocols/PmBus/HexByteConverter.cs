/*
 * Converts between byte data and hexadecimal text for TypeConverter users such as a property grid.
 * HexByteBlockConverter turns a whole byte array into space-separated two-digit tokens and back,
 * and HexByteConverter does the same for a single byte shown with a 0x prefix. Both parse with
 * base 16 through Convert.ToByte, so a token above FF or one with non-hex characters throws.
 */
namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Text;


    public class HexByteBlockConverter : TypeConverter
    {
        #region TypeConverter Overrides

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
                return true;
            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {            
            // Splitting on spaces with RemoveEmptyEntries drops the trailing space that ConvertTo
            // writes and any repeated spaces, so "0A  FF " gives two parts and an empty string
            // gives an empty array.
            string[] parts = ((string)value).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            byte[] result = new byte[parts.Length];
            for (int i = 0; i < parts.Length; i++)
                result[i] = Convert.ToByte(parts[i], 16);
            return result;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            StringBuilder sb = new StringBuilder();

            byte[] array = value as byte[];
            if (array == null)
            {
                // Anything that is not a byte array, including null, shows as this placeholder
                // instead of throwing.
                return "<Empty>";
            }
            foreach (byte b in array)
            {
                // Each byte becomes two upper-case digits plus a space, so {10, 255} gives "0A FF
                // " with a trailing space.
                sb.AppendFormat("{0:X2} ", b);
            }
            
            return sb.ToString();
        }

        #endregion // TypeConverter Overrides

    }

    public class HexByteConverter : TypeConverter
    {
        #region TypeConverter Overrides

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
                return true;
            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {          
            return Convert.ToByte((string)value, 16);            
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            ushort d = Convert.ToByte(value);
            // The value is narrowed with Convert.ToByte first, so 10 shows as "0x0A" and a value
            // above 255 throws instead of wrapping.
            return string.Format("0x{0:X2}", d);
        }

        #endregion // TypeConverter Overrides

    }

}
