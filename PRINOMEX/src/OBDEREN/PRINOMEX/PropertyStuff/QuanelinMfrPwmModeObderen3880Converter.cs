/*
 * Lets a property grid show a QuanelinPwmModeObderen3880DataValue as read-only text with
 * expandable sub-properties. ConvertTo renders the value's raw byte in hex followed by the value's
 * own text. CanConvertFrom refuses strings, so the displayed text cannot be edited directly, and
 * GetPropertiesSupported reports sub-properties whenever a context is present. The remaining
 * overrides defer to ExpandableObjectConverter.
 */
using System.Text.RegularExpressions;
using System;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace OBDEREN.PRINOMEX.PropertyStuff
{
    public class QuanelinMfrPwmModeObderen3880Converter : System.ComponentModel.ExpandableObjectConverter
    {
        private static readonly Regex mHexRegex = new Regex(@"\((.*)\)(.*)", RegexOptions.Compiled);

        public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Type sourceType)
        {
            // Returning false for string keeps the grid cell read-only as text; other source types
            // get the base answer.
            if (sourceType == typeof(string))
            {
                return false;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        public override System.ComponentModel.PropertyDescriptorCollection GetProperties(System.ComponentModel.ITypeDescriptorContext context, object value, System.Attribute[] attributes)
        {
            return base.GetProperties(context, value, attributes);
        }

        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            return base.ConvertFrom(context, culture, value); 
        }

        public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context,
                                            System.Globalization.CultureInfo culture, 
                                            object value, System.Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // A null value shows as an empty cell instead of reaching the cast.
                if (value == null)
                    return string.Empty;

                // The cast throws InvalidCastException if the value is any other type.
                var mfrModecntrl = (QuanelinPwmModeObderen3880DataValue)value;

                // A byte of 0x3C whose text is TEXT gives "(0x3C) TEXT"; X2 pads to two upper-case
                // hex digits.
                return string.Format("(0x{0:X2}) {1}", mfrModecntrl.PmbusDataValue.ByteValue, mfrModecntrl.ToString());
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool GetPropertiesSupported(System.ComponentModel.ITypeDescriptorContext context)
        {
            // A null context falls through to the base answer instead of forcing true.
            if (context != null)
                return true;
            return base.GetPropertiesSupported(context);
        }

        public override bool GetStandardValuesSupported(System.ComponentModel.ITypeDescriptorContext context)
        {
            return base.GetStandardValuesSupported(context);
        }
    }
}
