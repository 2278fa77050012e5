using System;
using System.ComponentModel;
using System.Windows.Forms.Design;


namespace OBDEREN.PRINOMEX.PropertyStuff
{
    // this enum converter catches an error that occurs in the ConvertTo function
    // when you try to convert an a bit mask value that doesn't have a correspoinding
    // enum value.  This class catches the error and returns a string that indicates
    // the error that occurred.

    public class WrappedEnumConverter : EnumConverter
    {
        public WrappedEnumConverter(Type t): base(t) { }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            // Stays empty only if the base call and the formatting both fail to assign it.
            object ret = string.Empty;

            // Any exception from the base conversion becomes the text "(message)" in parentheses,
            // so the grid shows something and the error doesn't escape.
            try
            {
                ret = base.ConvertTo(context, culture, value, destinationType);
            }
            catch (System.Exception e)
            {
                ret = string.Format("({0})", e.Message);
            }

            return ret;
        }
    }

}
