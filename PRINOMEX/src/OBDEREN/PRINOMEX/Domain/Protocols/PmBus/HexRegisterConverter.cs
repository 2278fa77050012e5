/*
 * Abstract grid converter for registers edited as a single hex word; each subclass supplies the
 * readable text shown after the hex. Parsing looks up the register by reflection through a public
 * property named like the grid row, writes the value into it and returns it. The display is "(0x",
 * four hex digits, ") " and then the subclass text.
 */
using System;
using System.ComponentModel;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public abstract class HexRegisterConverter : TypeConverter
    {       
        protected abstract string regValToHumanString(RegisterModelBase reg);

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            
            if (value is string)
            {
                String inputString = (string)value;
                if (isHexString(inputString))
                {
                    UInt16 val = Convert.ToUInt16(inputString, 16);
                    // The owning object must expose a public property whose name exactly matches
                    // the descriptor's name, or GetProperty finds nothing.
                    System.Reflection.PropertyInfo propInfo = context.Instance.GetType().GetProperty(context.PropertyDescriptor.Name);        
                    
                    RegisterModelBase reg = propInfo.GetValue(context.Instance, null) as RegisterModelBase;
                    reg.UShortVal = val;
                    return reg;
                }
                else
                {
                    // Text that fails isHexString returns the boxed int 0xffff, not a register.
                    return 0xffff;
                }
            }
            return base.ConvertFrom(context, culture, value);
        }

        static bool isHexString(String testString)
        {
            bool rv = false;
            try
            {
                Convert.ToUInt16(testString, 16);
                rv = true;
            }
            catch
            {
                ;
            }
            return rv;
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            RegisterModelBase reg = value as RegisterModelBase;

            return String.Format("(0x{0:X4}) {1}", reg.UShortVal, regValToHumanString(reg));
        }
    }
}
