/*
 * A type converter for a property grid that shows a PmBusDataValue as the flags of enum T: a
 * one-line summary "(0x..) names" plus one checkbox sub-property per bit. GetProperties asks
 * CachedEnumHelper for the bit properties and passes this converter, which as IFieldCreator offers
 * CreateSingleBitFieldDescriptor. It caches the resulting collection per converter instance.
 * ConvertTo builds the summary string, and ConvertFrom accepts that summary or a bare hex string
 * and parses the hex part back into T. Each SingleBitFieldDescriptor reads and writes one bit of
 * the value and supplies its colour pair and grid attributes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using VisualHint.SmartPropertyGrid;
using System.Reflection;
using System.Text.RegularExpressions;

using System.Globalization;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using System.Windows.Forms;

namespace OBDEREN.PRINOMEX.PropertyStuff
{
    public class OnOffConfigFlagsConverter<T> : ExpandableObjectConverter, PropertyStuff.IFieldCreator
    {
        public Type EnumType
        {
            get { return typeof(T); }
        }

        PropertyDescriptorCollection mProps = null;
        /// <summary>
        /// Group 1 is everything between the first "(" and the last ")", because the match is
        /// greedy. Group 2 is the rest. "(0x1E) A, B" gives "0x1E" and " A, B".
        /// </summary>
        private static readonly Regex mHexRegex = new Regex(@"\((.*)\)(.*)", RegexOptions.Compiled);
        /// <summary>
        /// Static fields of a generic class exist once per closed type, so each T has its own
        /// dictionary, keyed only by that T.
        /// </summary>
        private static Dictionary<Type, WrappedEnumConverter> _enumConverters = new Dictionary<Type, WrappedEnumConverter>();
        /// <summary>
        /// Indexed by the number of hex digits to pad to. For example, index 2 turns 30 into
        /// "(0x1E) ...". Index 0 uses minimal digits. The table covers 0 to 8 digits.
        /// </summary>
        private static string[] nibbleFormats = new string[]
        {
            "(0x{0:X0}) {1}",
            "(0x{0:X1}) {1}",
            "(0x{0:X2}) {1}",
            "(0x{0:X3}) {1}",
            "(0x{0:X4}) {1}",
            "(0x{0:X5}) {1}",
            "(0x{0:X6}) {1}",
            "(0x{0:X7}) {1}",
            "(0x{0:X8}) {1}",
        };

        public OnOffConfigFlagsConverter() : base() { }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, System.Attribute[] attributes)
        {

            // Without a context the base expandable-object behaviour is used. With a context the
            // bit descriptors are returned.
            if (context != null)
            {
                if (mProps == null)
                {
                    // Built on the first call that has a context, then reused for all later calls
                    // on this instance, whatever their context.
                    mProps = CachedEnumHelper.GetAllSingleBitFieldProps(this, context);
                }
                return mProps;
            }
            else return base.GetProperties(context, value, attributes);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(System.String))
            {
                return true;
            }
            else return base.CanConvertTo(context, destinationType);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            else return base.CanConvertFrom(context, sourceType);


        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                string stringToParse = (string)value;
                // The displayed form "(0x1E) flag, ..." is typed back as well as a bare hex value.
                Match match = mHexRegex.Match(stringToParse);
                // Keeps only the text inside the parentheses when the input looks like the
                // displayed form. Otherwise the whole input is parsed.
                if (match.Success) stringToParse = match.Groups[1].Value;
                try
                {
                    var ret = CachedEnumHelper.ParseHexEnumVal(typeof(T), stringToParse);
                    return ret;
                }
                catch (System.Exception)
                {
                    // Allowed to set 0x0 even if the enum doesn't define a zero
                    Match m = mHexRegex.Match(stringToParse);
                    string hexPart = (m.Success ? m.Groups[1].Value : stringToParse).Trim();
                    if (hexPart.StartsWith("0x", StringComparison.OrdinalIgnoreCase)) hexPart = hexPart.Substring(2);
                    ulong parsed;
                    // The fallback accepts only zero, with or without a 0x prefix, e.g. "0x0" or
                    // "00". Enum.Parse with "0" yields the numeric value 0 of T even when no
                    // member has that value.
                    if (ulong.TryParse(hexPart, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out parsed) && parsed == 0)
                        return System.Enum.Parse(typeof(T), "0");
                    // Any non-zero input that ParseHexEnumVal rejected rethrows the original
                    // exception with its stack intact.
                    throw;
                }

            }
            else return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string)) // else it doesn't call subprops...
            {
                // A null value shows as an empty cell.
                if (value == null) return string.Empty;

                // Creates the name converter for T lazily, the first time a value is displayed.
                if (!_enumConverters.ContainsKey(typeof(T)))
                {
                    _enumConverters.Add(typeof(T), new WrappedEnumConverter(typeof(T)));
                }

                PmBusDataValue pmbusValue = (PmBusDataValue)value;

                // Enum.Format with "X" gives the value as hex digits, which are parsed back into a
                // number below so the width can be set by nibbleFormats.
                var hexStr = Enum.Format(typeof(eOnOffConfig), pmbusValue.ValueAsInt32, "X");
                // The pad width is one hex digit per four enum members, rounded up. For example, 8
                // members give 2 digits and 9 give 3. Above 32 members the index passes the end of
                // nibbleFormats.
                int numberOfNibbles = (int)Math.Ceiling(Enum.GetValues(typeof(eOnOffConfig)).Length / 4.0);
                ulong longValue = ulong.Parse(hexStr, System.Globalization.NumberStyles.HexNumber);
                // The flag names come from the wrapped enum converter as one comma-separated
                // string.
                string flagsString = (string)_enumConverters[typeof(T)].ConvertTo(context, culture, pmbusValue.ValueAsInt32, destinationType);
                string[] flagsStringPieces = flagsString.Split(',');
                // Reverses the order of the names. "A, B, C" splits into "A", " B", " C" and
                // rejoins as " C, B,A", keeping each piece's leading space.
                Array.Reverse(flagsStringPieces);
                flagsString = string.Join(",", flagsStringPieces);
                // The result is, for example, "(0x1E)  C, B,A", which is the form that ConvertFrom
                // and mHexRegex parse back.
                return string.Format(nibbleFormats[numberOfNibbles], longValue, flagsString);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            // Just return true
            if (context != null)
            {
                // With a context the grid is told the value can expand, so the per-bit checkboxes
                // appear.
                return true;
            }
            else return base.GetPropertiesSupported(context);
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            // No drop-down list. The value is edited through the text cell or the bit checkboxes.
            return false;
        }

        /// <summary>
        /// Called back through IFieldCreator to make one bool sub-property per bit.
        /// </summary>
        public PropertyDescriptor CreateSingleBitFieldDescriptor(int bitNum, string bitName, ITypeDescriptorContext context, BoolColorDef colorDef)
        {
            SingleBitFieldDescriptor sbfd = new SingleBitFieldDescriptor(bitNum, bitName, context, colorDef);
            return sbfd;
        }

        protected class SingleBitFieldDescriptor : TypeConverter.SimplePropertyDescriptor, PropertyStuff.IBoolColors
        {
            private int _bitNumber = 0;
            private BoolColorDef _boolColorDef;
            private System.ComponentModel.ITypeDescriptorContext fContext;
            private AttributeCollection mAttributes = null;
            private bool mBuiltAttributes = false;


            /// <summary>
            /// The component type is PmBusDataValue and the property type is bool, so the grid
            /// renders each bit as a true/false field.
            /// </summary>
            public SingleBitFieldDescriptor(int bitNum, string name, ITypeDescriptorContext context, BoolColorDef colorDef)
                : base(typeof(PmBusDataValue), name, typeof(bool))
            {
                this._bitNumber = bitNum;
                this.fContext = context;
                this._boolColorDef = colorDef;
            }

            public override object GetValue(object component)
            {
                PmBusDataValue data = (PmBusDataValue)component;
                // Reads a 1-bit-wide field at _bitNumber, and any non-zero result counts as true.
                ushort fieldVal = data.GetBitField(_bitNumber, 1);
                return (fieldVal == 0) ? false : true;
            }

            public PmbusConstants.ColorDefs.eStatusColor GetColor(object component)
            {
                // Picks TrueColor or FalseColor from the pair according to the bit's current
                // state.
                return getColor((bool)GetValue(component));
            }

            private PmbusConstants.ColorDefs.eStatusColor getColor(bool state)
            {
                return state ? this._boolColorDef.TrueColor : this._boolColorDef.FalseColor;
            }

            public override void SetValue(object component, object value)
            {
                bool setVal = (bool)value;
                PmBusDataValue data = (PmBusDataValue)component;
                // Writes 1 or 0 into the single bit. The other bits of the value are left to
                // SetBitField.
                data.SetBitField(_bitNumber, 1, (byte)((setVal) ? 1 : 0));
            }

            public override bool ShouldSerializeValue(object component)
            {
                // The default is always false, so a bit is serialized, and can be reset, only
                // while it is set.
                return ((bool)GetValue(component) == this.GetDefaultValue()) ? false : true;
            }

            public override void ResetValue(object component)
            {
                SetValue(component, GetDefaultValue());
            }

            public override bool CanResetValue(object component)
            {
                return ShouldSerializeValue(component);
            }

            private bool GetDefaultValue()
            {
                return false;
            }



            private void mBuildAttributes()
            {
                List<string> hackListProperties = new List<string> { };
                List<Attribute> attributesList = new List<Attribute>();

                // The sort key falls as the bit number rises: bit 0 gets 33 and bit 7 gets 26.
                // RefreshProperties.All makes the grid redraw every property when a bit changes,
                // which keeps the summary text current.
                attributesList.Add(new SortedPropertyAttribute(-1 * this._bitNumber + 33));
                attributesList.Add(RefreshPropertiesAttribute.All);

                // The list is created empty and never filled, so every bit takes the checkbox
                // branch.
                if (hackListProperties.Contains(this.Name)) //hack
                {
                    var list = new PropertyFeelAttribute("list");
                    attributesList.Add(list);
                }
                else
                {
                    var look = new PropertyLookAttribute(typeof(PropertyCheckboxLook));
                    var feel = new PropertyFeelAttribute("checkbox");

                    attributesList.Add(look);
                    attributesList.Add(feel);
                } // end else

                // The descriptor's name must be a public field of T. Otherwise field is null and
                // the next line throws.
                var field = typeof(T).GetField(this.Name);
                var attributsTmp = field.GetCustomAttributes(true);
                foreach (Attribute a in attributsTmp)
                {
                    // An MfrDescription is kept only for the current manufacturer type and is
                    // turned into a standard DescriptionAttribute. All other attributes on the
                    // field are copied as they are.
                    if (a is MfrDescriptionAttribute)
                    {
                        if ((a as MfrDescriptionAttribute).MfrType == global::PRINOMEX.PropertyStuff.AppPreferences.Instance.SingleSupportedMfrType)
                            attributesList.Add(new System.ComponentModel.DescriptionAttribute((a as MfrDescriptionAttribute).Description));
                    }
                    else
                    {
                        attributesList.Add(a);
                    }
                }


                this.mAttributes = new AttributeCollection(attributesList.ToArray());
                this.mBuiltAttributes = true;
            }

            public override AttributeCollection Attributes
            {
                get
                {
                    // Attributes are built on first access and cached for the descriptor's
                    // lifetime, so later changes to the preferences do not change them.
                    if (!mBuiltAttributes) mBuildAttributes();
                    return this.mAttributes;
                }

                
            }
        }
    }
}
