/*
 * Default grid converter for registers. It shows the word as "0x" plus four hex digits and parses
 * typed text in base 16.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public class RegModelHexWordConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Returns the parsed UInt16 itself, not a register; for example, "1a" gives 26. Text that
        /// is not hex throws from Convert.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            return Convert.ToUInt16((string)value,16);
        }

        /// <summary>
        /// A UShortVal of 0x00A5 shows as "0x00A5"; destinationType is not checked.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            RegisterModelBase reg = value as RegisterModelBase;
            return String.Format("0x{0:X4}",reg.UShortVal);
        }
    }
}
