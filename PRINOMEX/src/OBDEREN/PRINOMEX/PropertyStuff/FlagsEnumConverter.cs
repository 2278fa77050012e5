/*
 * Lets a property grid show an int-based flags enum as an expandable node with one checkbox child
 * per enum member, while the parent text shows the hex value and the member names. GetProperties
 * builds the child descriptors once through CachedEnumHelper and caches them. Each child
 * EnumFieldDescriptor reads its bit from the boxed enum and writes changes back into that same box
 * through reflection. Reset and change checks compare against the DefaultValueAttribute on the
 * owning property. ConvertTo produces the "(0x..) names" text, and ConvertFrom reads the hex back
 * from inside the parentheses.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Reflection;
using System.Text.RegularExpressions;
using VisualHint.SmartPropertyGrid;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;


namespace OBDEREN.PRINOMEX.PropertyStuff
{
    public class FlagsEnumConverter : ExpandableObjectConverter
    {
        /// <summary>
        /// Group 1 is everything between the first '(' and the last ')', because .* is greedy;
        /// group 2 is the trailing text.
        /// </summary>
        private static readonly Regex mHexRegex = new Regex(@"\((.*)\)(.*)", RegexOptions.Compiled);

        /// <summary>
        /// Boolean view of one enum member: Name is the member name, ComponentType is the enum
        /// type, and the component is the boxed enum value itself.
        /// </summary>
        protected class EnumFieldDescriptor : TypeConverter.SimplePropertyDescriptor
        {
            private ITypeDescriptorContext fContext;
            private AttributeCollection mAttributes = null;
            private bool mBuiltAttributes = false;

            public EnumFieldDescriptor(Type componentType, string name, ITypeDescriptorContext context): base(componentType, name, typeof(bool))
            {
                fContext = context;
            }

            public override object GetValue(object component)
            {
                // Unboxing to int requires the enum's underlying type to be int; a member whose
                // value is 0 always reads as false.
                return ((int)component & CachedEnumHelper.ParseInt(this.ComponentType, this.Name)) != 0;
            }

            public override void SetValue(object component, object value)
            {
                bool flag = (bool)value;
                int num;
                int intVal = CachedEnumHelper.ParseInt(this.ComponentType, this.Name);
                if (flag)
                    num = (int)component | intVal;
                else
                    num = (int)component & ~intVal;

                // Writes the result into the boxed enum's value__ field, so the box passed in is
                // changed in place rather than a new value being returned. Example: component 0x5
                // with member 0x2 gives 0x7 for true, and 0x5 & ~0x2 = 0x5 for false.
                FieldInfo fi = component.GetType().GetField("value__", BindingFlags.Instance | BindingFlags.Public);
                fi.SetValue(component, num);
            }

            public override bool ShouldSerializeValue(object component)
            {
                // A bit counts as changed only when it differs from the same bit of the owning
                // property's default.
                return (bool)GetValue(component) != GetDefaultValue();
            }

            public override void ResetValue(object component)
            {
                SetValue(component, GetDefaultValue());
            }

            public override bool CanResetValue(object component)
            {
                return ShouldSerializeValue(component);
            }

            /// <summary>
            /// Finds the owning property by the grid context's name on its declaring type. With no
            /// DefaultValueAttribute, or a null default, every bit defaults to false. A default of
            /// 0x6 makes a member worth 0x2 default to true.
            /// </summary>
            private bool GetDefaultValue()
            {
                object val = null;
                string prop_name = fContext.PropertyDescriptor.Name;
                Type containerType = fContext.PropertyDescriptor.ComponentType;
                DefaultValueAttribute d = (DefaultValueAttribute)Attribute.GetCustomAttribute(containerType.GetProperty(prop_name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic), typeof(DefaultValueAttribute));
                if (d != null)
                    val = d.Value;

                if (val != null)
                    return ((int)val & (int)Enum.Parse(this.ComponentType, this.Name)) != 0; 
                
                return false;
            }

            /// <summary>
            /// Members named in listedEnumNames get a list feel, and all others get the checkbox
            /// look and feel. RefreshProperties.All makes the grid re-read the whole property after
            /// a child changes, so the parent text and sibling boxes follow the new bits.
            /// </summary>
            private void mBuildAttributes()
            {
                System.Collections.Generic.List<string> listedEnumNames = new System.Collections.Generic.List<string>();

                if (listedEnumNames.Contains(Name))
                {
                    PropertyFeelAttribute pfa_listed = new PropertyFeelAttribute("list");
                    mAttributes = new AttributeCollection(RefreshPropertiesAttribute.All, pfa_listed);
                }
                else

                {
                    PropertyLookAttribute pla_checkbox = new PropertyLookAttribute(typeof(PropertyCheckboxLook));
                    PropertyFeelAttribute pfa_checkbox = new PropertyFeelAttribute("checkbox");
                    mAttributes = new AttributeCollection(RefreshPropertiesAttribute.All, pla_checkbox, pfa_checkbox);
                }

                mBuiltAttributes = true;
            }

            public override AttributeCollection Attributes
            {
                get
                {
                    // The collection is built lazily on first access and reused by every later
                    // call on this descriptor.
                    if (!mBuiltAttributes)
                    {                        
                        // Create the collection attributes for the subproperty.
                        mBuildAttributes();
                    }
                    return mAttributes;
                }
            }
        }


        private Type mEnumType;
        /// <summary>
        /// Filled on the first GetProperties call that has a context, then returned for every later
        /// call on this converter instance, whatever property that context names.
        /// </summary>
        private PropertyDescriptorCollection mProps = null;

        public FlagsEnumConverter(Type type)
        {
            mEnumType = type;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, System.Attribute[] attributes)
        {
            // Without a context there is no property type to enumerate, so the base expandable
            // behaviour is used.
            if (context != null)
            {
                if (mProps == null)
                {
                    Type propertyType = context.PropertyDescriptor.PropertyType;
                    mProps = CachedEnumHelper.GetProps(propertyType, context);
                }

                return mProps;
            }
            else
                return base.GetProperties(context, value, attributes);
        }
    
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return true;
            }
            else
                return base.CanConvertTo(context, destinationType);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // The grid is not offered text input, though ConvertFrom still parses strings when
            // called directly.
            if (sourceType == typeof(string))
            {
                return false;
            }
            else
                return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is string)
            {
                // Accepts either the ConvertTo form, such as "(0x5) A, C" where only "0x5" is
                // kept, or a bare hex string. Convert.ToUInt32 with base 16 allows the 0x prefix
                // and throws FormatException on non-hex text. The number then reaches Enum.Parse
                // as decimal text, so 5 becomes "5".
                string valueAsHex = (string)value;
                
                // grab just the value within the parens

                Match m = mHexRegex.Match(valueAsHex);
                if (m.Success)
                {
                    valueAsHex = m.Groups[1].Value;
                }

                // convert from hex to UInt32

                uint iVal = Convert.ToUInt32(valueAsHex, 16);

                // convert the int to the corresponding enum value and return that (the return type value
                // will get converted to text using the enum description from the ConvertTo function)

                object o = Enum.Parse(context.PropertyDescriptor.PropertyType, iVal.ToString());
                return o;
            }
            else
            {
                return base.ConvertFrom(context, culture, value);
            }
        }

        // returns string that hex and enum description

        private static string[] nibbleFormats = { "(0x{0:X0}) {1}", "(0x{0:X1}) {1}", "(0x{0:X2}) {1}", "(0x{0:X3}) {1}", "(0x{0:X4}) {1}", "(0x{0:X5}) {1}", "(0x{0:X6}) {1}", "(0x{0:X7}) {1}", "(0x{0:X8}) {1}"};

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                if (value == null)
                    return string.Empty;

                // Enum.Format with "X" gives the underlying value as hex digits, which are parsed
                // back to a ulong so nibbleFormats can choose the printed width.
                string format = Enum.Format(context.PropertyDescriptor.PropertyType, value, "X");
                // Width is one hex digit per four defined enum values, rounded up, not one per
                // bit: 10 values give ceil(2.5) = 3 digits, so 5 prints as 0x005. The table covers
                // up to 32 defined values, which is index 8.
                int num_nibbles = (int)Math.Ceiling(System.Enum.GetValues(context.PropertyDescriptor.PropertyType).Length / 4.0d);

                ulong eval = ulong.Parse(format, System.Globalization.NumberStyles.HexNumber);
                // The text after the hex is the base conversion of the enum, such as "A, C" for a
                // flags value of 5, giving "(0x5) A, C" when the enum has three values.
                return string.Format(nibbleFormats[num_nibbles], eval, base.ConvertTo(context, culture, value, destinationType));
            }
            else
                return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            if (context != null)
            {
                return true;
            }
            else
                return base.GetPropertiesSupported(context);
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            // There is no drop-down list of values; editing is done through the child checkboxes.
            return false;
        }

        /// <summary>
        /// Lets code outside this class hierarchy create the protected nested descriptor.
        /// </summary>
        public static PropertyDescriptor CreateEnumFieldDescriptor(Type type, string s, ITypeDescriptorContext context)
        {
            return new EnumFieldDescriptor(type, s, context);
        }
    }
}
