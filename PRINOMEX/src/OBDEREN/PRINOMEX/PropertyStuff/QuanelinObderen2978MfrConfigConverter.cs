using System;
using System.Linq;
using System.ComponentModel;
using System.Text.RegularExpressions;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace OBDEREN.PRINOMEX.PropertyStuff
{
    /// <summary>
    /// A very specialized declaration of a TypeConverter class, that is used to super-charge the functionality of the
    /// PropertyGrid control. TypeConverters such as this one can be used to specialize the way that a particular
    /// property value is managed on a PropertyGrid control.
    /// <para/>
    /// 
    /// This class overrides certain implied or virtual methods to better control the way that the PropertyGrid does it's thing.
    /// Things that have been overridden include:  
    /// <para/>
    /// 
    /// <ul>
    ///     <li>
    ///     Is a string to/from conversion supported
    ///     </li>
    ///     
    ///     <li>
    ///     How to convert to or from a string value
    ///     </li>
    ///     
    ///     <li>
    ///     is editing amongst properties of this type supported
    ///     </li>
    ///     
    ///     <li>
    ///     is a drop-down control used to edit a property of this type
    ///     </li>
    /// </ul>
    /// </summary>
    public class QuanelinObderen2978MfrConfigConverter : ExpandableObjectConverter
    {
        /// <summary>
        /// Pattern for splitting "(hex) text"; ConvertFrom here parses the plain string instead.
        /// </summary>
        private static readonly Regex mHexRegex = new Regex(@"\((.*)\)(.*)", RegexOptions.Compiled);

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);

        }
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            return base.GetProperties(context, value, attributes);
        }
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is string)
            {
                try
                {
                    // Parses the whole string as hex, with or without a leading "0x". Bad text or
                    // anything above 32 bits throws and ends in the catch below.
                    uint wordValue = Convert.ToUInt32(value as string, 16);
                    // Only the low 12 bits are kept, e.g. "1A2B3" becomes 0x2B3.
                    wordValue = wordValue & 0x0FFFu;
                    // A page bag in the grid gets the new word in a copy of its MFR_CONFIG value.
                    PagePropertyBag bag = context.Instance as PagePropertyBag;
                    if (bag != null)
                    {
                        PmBusDataValue copy = new PmBusDataValue(bag.GetFieldValue(QuanelinPmbusCommand.MFR_CONFIG_OBDEREN2978.Name).CurrentValue);
                        copy.MfrConfigObderen2978Value.SetValue((ushort)wordValue);
                        return copy.MfrConfigObderen2978Value;
                    }
                    // Otherwise the grid row must belong to a value wrapper; a null context or a
                    // different instance type also falls into the catch.
                    MfrConfigObderen2978ValueWrapper theWrapper = (MfrConfigObderen2978ValueWrapper)context.Instance;

                    // Updates the wrapper's existing value in place and returns that same object
                    // rather than a new one.
                    theWrapper.MfrConfigObderen2978Value.SetValue((ushort) wordValue);

                    return theWrapper.MfrConfigObderen2978Value;

                }
                catch (Exception)
                {
                    // Any parse, cast or set failure gives null instead of an exception.
                    return null;
                }
            }
            return base.ConvertFrom(context, culture, value);
        }
        public override object ConvertTo(ITypeDescriptorContext context,
            System.Globalization.CultureInfo culture, object value, Type destinationType)
        {

            if (destinationType == typeof(string))
            {
                // A missing value shows as an empty cell.
                if (value == null) return String.Empty;
                QuanelinObderen2978MfrConfigDataValue val = (QuanelinObderen2978MfrConfigDataValue)value;


                // X4 pads to four hex digits, so word 0xABC shows as "(0x0ABC) " followed by the
                // value's own text.
                return String.Format("(0x{0:X4}) {1}", val.PmbusDataValue.WordValue.EntireWord, val.ToString());
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            // Sub-properties are offered only when the grid supplies a context.
            if(context != null)
            {
                return true; 
            }
            return base.GetPropertiesSupported(context);
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            // No drop-down of fixed choices; the value is typed or edited through its
            // sub-properties.
            return false;
        }

    }
}
