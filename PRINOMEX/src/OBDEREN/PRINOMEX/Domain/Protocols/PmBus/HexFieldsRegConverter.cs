/*
 * Property-grid converter for registers that are edited as a hex word and expanded into their
 * fields. Parsed text is written into the existing register model found through the grid context,
 * and that same register is returned, so the grid keeps its object. The display text joins the hex
 * word with the register's ValueString.
 */
using System;
using System.ComponentModel;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public class HexFieldsRegConverter : ExpandableObjectConverter
    {
       
        public override bool CanConvertFrom(ITypeDescriptorContext context,Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Text is parsed twice because isHexString traps any parse failure. The second Convert
        /// call therefore only runs on text that parses, such as "1A" or "0x1A" (26). Text that
        /// fails yields the boxed int 0xffff rather than a register.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is string)
            {
                String inputString = (string)value;
                if (isHexString(inputString))
                {
                    UInt16 val = Convert.ToUInt16(inputString,16);

                    RegisterModelBase reg = getRegModel(context,value);
                    reg.UShortVal = val;
                    return reg;
                }
                else
                {
                    return 0xffff;
                }
            }
            return base.ConvertFrom(context, culture, value);
        }


        /// <summary>
        /// When the grid's instance is the register itself, it is used directly. Otherwise the
        /// row's property descriptor reads the register from the object that owns it.
        /// </summary>
        protected RegisterModelBase getRegModel(ITypeDescriptorContext context, Object value)
        {
            if (context.Instance is RegisterModelBase)
                return context.Instance as RegisterModelBase;
            else
            {
                // Read through the row's descriptor, which knows the object that holds the register.
                RegisterModelBase reg = context.PropertyDescriptor.GetValue(context.Instance) as RegisterModelBase;

                return reg;
            }
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            RegisterModelBase reg = getRegModel(context, value);
            
            PropertyDescriptorCollection pc = base.GetProperties(context, value, attributes);

            return pc;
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

        /// <summary>
        /// destinationType is not checked. A UShortVal of 0x00A5 with the default ValueString gives
        /// "(0x00A5) (0x00A5)".
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            RegisterModelBase reg = value as RegisterModelBase;
            return String.Format("(0x{0:X4}) {1}", reg.UShortVal, reg.ValueString);
        }
    }
}
