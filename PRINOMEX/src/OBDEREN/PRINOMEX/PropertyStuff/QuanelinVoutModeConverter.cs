using System;
using System.Linq;
using System.ComponentModel;
using System.Globalization;
using System.Text.RegularExpressions;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace OBDEREN.PRINOMEX.PropertyStuff
{
	/// <summary>
	/// Shows a VOUT_MODE value in a property grid as "(0xHH) mode, exponent" and lets its parts be
	/// expanded.
	/// </summary>
	public class QuanelinVoutModeConverter : ExpandableObjectConverter
	{
		private static readonly Regex mHexRegex = new Regex(@"\((.*)\)(.*)", RegexOptions.Compiled);

		// Override to make destination type string available for conversion
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(string)) return true;
			else return base.CanConvertTo(context, destinationType);
		}

		// Override to make String available as a source type to convert from
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string))
			{
				// Returns false, so the grid offers no text editing, even though ConvertFrom can
				// parse text.
				return false;	// we need to tell what the page-size is, and we don't know that here...
			}
			return base.CanConvertFrom(context, sourceType);
		}

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            return base.GetProperties(context, value, attributes);
        }



		// Convert the string to a VOUT_MODE value
		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			if (value is string)
			{
				var match = mHexRegex.Match((string)value);
				if (match.Success)
				{
					// Accepts both the displayed "(0xHH) ..." form and a bare hex string; only the
					// text inside the parentheses is parsed.
					value = match.Groups[1].Value;
				}

				// The text is parsed as hex, so "0x" prefixes and bare digits both work. Values
				// over 0xFF are rejected before the cast to byte.
				uint parsedValue = Convert.ToUInt32((string)value, 16);
				if (parsedValue > 255) throw new Exception("Invalid value for VOUT_MODE");

				var valueHoldRef = (context.Instance as VOutModeWrapper);
				if (valueHoldRef == null)
				{
					// it may be a holder property bag instead...
					var ppb = (context.Instance as PagePropertyBag);
					var currentValue = ppb.GetCurrentValue(context.PropertyDescriptor.Name) as PmBusDataValue;
					valueHoldRef = new VOutModeWrapper(new PmBusDataValue(currentValue));
				}
				valueHoldRef.WrappedValue.SetValue((byte)parsedValue);
				return valueHoldRef.WrappedValue;
			}
			return base.ConvertFrom(context, culture, value);
		}

		// Convert the VOUT_MODE value back to a string
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				if (value == null) return string.Empty;

				var vinVal = (IVoutModeValue)value;
				// Example: a raw byte of 0x17 prints as "(0x17) " followed by the mode and the
				// exponent.
				return string.Format("(0x{0:X2}) {1}, {2}", vinVal.DataValue.ByteValue, vinVal.Mode, vinVal.Exponent);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			// Sub-properties are offered only when a context is given.
			if (context != null)
			{
				return true;
			}
			return base.GetPropertiesSupported(context);
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return false;
		}
	}
}
