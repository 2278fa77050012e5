/*
 * Shows a QuanelinObderen2974MfrConfigDataValue in a property grid as its 16-bit word in hex plus
 * the value's own text, and lets the user replace it by typing hex. ConvertFrom parses the text,
 * clears the bits masked off by 0x7CFF, and writes the word into the object behind the grid row.
 * That object is the field entry for the MFR_CONFIG_OBDEREN2974 command when the row belongs to a
 * PagePropertyBag, and otherwise the wrapper's value. The updated data value object is returned.
 * Sub-properties stay available and no dropdown of standard values is offered.
 */
using System;
using System.Text.RegularExpressions;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace OBDEREN.PRINOMEX.PropertyStuff
{
    public class QuanelinObderen2974MfrConfigConverter : System.ComponentModel.ExpandableObjectConverter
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
            if (sourceType == typeof(string))
            {
                // Accepting strings makes the grid cell editable, routing typed text to
                // ConvertFrom.
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        public override System.ComponentModel.PropertyDescriptorCollection GetProperties(System.ComponentModel.ITypeDescriptorContext context, object value, System.Attribute[] attributes)
        {
            return base.GetProperties(context, value, attributes);
        }

        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is string)
            {
                try
                {
                    // Only bare hex text parses. The "(0x....) text" form that ConvertTo produces
                    // throws here and the edit is rejected.
                    var intValue = Convert.ToUInt32(value as string, 16);

                    // Ensure that the reserved bits are zero:
                    intValue &= 0x7CFF;

                    // Typing FFFF gives 0xFFFF & 0x7CFF = 0x7CFF, so bits 15, 9 and 8 are cleared.
                    // Because the mask fits in 16 bits, the ushort casts below never drop set
                    // bits, even for input above FFFF.
                    QuanelinObderen2974MfrConfigDataValue newValue = null;
                    FieldValuePair newEntry;
                    // In this branch the word is set on the bag's stored entry for the command, so
                    // the bag itself holds the new value and not only the object the grid showed.
                    if (context.Instance is PagePropertyBag)
                    {
                        var bag = (context.Instance as PagePropertyBag);
                        
                        newEntry = bag.GetFieldValue(QuanelinPmbusCommand.MFR_CONFIG_OBDEREN2974.Command);

                        newEntry.CurrentValue.SetInternalValue((ushort)intValue);

                        newValue = newEntry.CurrentValue.MfrConfigObderen2974Value;
                    }
                    else
                    {
                        // Any instance that is neither a PagePropertyBag nor this wrapper makes
                        // the cast throw, and the exception reaches the caller like a parse error.
                        var wrapper = (MfrConfigObderen2974ValueWrapper)context.Instance;
                        
                        wrapper.MfrConfigObderen2974Value.SetValue((ushort)intValue);
                        
                        newValue = wrapper.MfrConfigObderen2974Value;
                    }
                    return newValue;
                }
                catch (Exception)
                {
                    throw;
                }
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context,
                                            System.Globalization.CultureInfo culture, 
                                            object value, System.Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                if (value == null)
                    return string.Empty;

                var mfrConfig = (QuanelinObderen2974MfrConfigDataValue)value;

                // X4 pads to four upper-case hex digits: word 0x0A1F with text TEXT gives
                // "(0x0A1F) TEXT".
                return string.Format("(0x{0:X4}) {1}", mfrConfig.PmbusDataValue.WordValue.EntireWord, mfrConfig.ToString());
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool GetPropertiesSupported(System.ComponentModel.ITypeDescriptorContext context)
        {
            if (context != null)
                return true;
            return base.GetPropertiesSupported(context);
        }

        public override bool GetStandardValuesSupported(System.ComponentModel.ITypeDescriptorContext context)
        {
            // Return false so that the default Dropdown combo won't show.
            return false;
        }
    }
}
