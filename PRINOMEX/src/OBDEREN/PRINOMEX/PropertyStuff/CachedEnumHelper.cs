/*
 * Caches, for each enum type, lookups keyed by member name: the value, its int form, its display
 * name, its true/false description texts and the OR of all values. The static methods fetch or
 * create the helper for a type and pass the call on. Two methods build property descriptor
 * collections with one entry per nonzero member that is not named "All". Names must be exact
 * member names, or the dictionary lookups throw KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace OBDEREN.PRINOMEX.PropertyStuff
{
    public class CachedEnumHelper
    {
        /// <summary>
        /// Filled on first request per type by mGetCachedEnumHelper; helpers are never removed.
        /// </summary>
        static Dictionary<Type, CachedEnumHelper> mEnumHelpers = new Dictionary<Type, CachedEnumHelper>();

        Type mEnumType;

        Dictionary<string, Enum> mEnumValueLookup = new Dictionary<string, Enum>();
        Dictionary<string, int> mIntValueLookup = new Dictionary<string, int>();
        Dictionary<string, EnumFlagValueDescriptions> mEnumFlagValueLookup = new Dictionary<string, EnumFlagValueDescriptions>();
        Dictionary<string, string> mEnumNameValueLookup = new Dictionary<string, string>();

        /// <summary>
        /// Used by ParseGUIHexVal to drop bits that no member defines; for example, values 0, 1, 2
        /// and 4 give 7.
        /// </summary>
        int _bitMask;


        /// <summary>
        /// Used for any member without a BooleanColorsAttribute.
        /// </summary>
        readonly BoolColorDef defaultBoolColorDef = new BoolColorDef(PmbusConstants.ColorDefs.eStatusColor.GoodColor,
                                                                     PmbusConstants.ColorDefs.eStatusColor.BadColor);

        public CachedEnumHelper(Type enumType)
        {
            mEnumType = enumType;

            foreach (var name in Enum.GetNames(mEnumType))
            {
                var val = (Enum)Enum.Parse(mEnumType, name);
                mEnumValueLookup.Add(name, val);
                // Convert.ToInt32 throws for values outside the int range.
                mIntValueLookup.Add(name, Convert.ToInt32(val));
                mEnumFlagValueLookup.Add(name, mGetDescriptions(val));
                mEnumNameValueLookup.Add(name, mGetEnumName(val));
            }
            // Unboxing each value to int requires the enum's underlying type to be int, or this
            // loop throws.
            foreach (int val in Enum.GetValues(mEnumType))
            {
                _bitMask |= val;
            }
        }


        /// <summary>
        /// Uses the EnumNameAttribute text when one is present, and otherwise the member name.
        /// </summary>
        string mGetEnumName(Enum val)
        {
            FieldInfo fi = mEnumType.GetField(val.ToString());

            var attributes = (EnumNameAttribute[])fi.GetCustomAttributes(typeof(EnumNameAttribute), false);

            if (attributes.Length > 0)
                return attributes[0].EnumName;

            return val.ToString();
        }
        EnumFlagValueDescriptions mGetDescriptions(Enum val)
        {
            FieldInfo fi = mEnumType.GetField(val.ToString());

            var attributes = (BooleanDescriptionsAttribute[])fi.GetCustomAttributes(typeof(BooleanDescriptionsAttribute), false);

            // Without a BooleanDescriptionsAttribute, the texts are "0x1" and "0x0".
            string sTrue = attributes.Length > 0 ? attributes[0].TrueDescription : "0x1";
            string sFalse = attributes.Length > 0 ? attributes[0].FalseDescription : "0x0";
            return new EnumFlagValueDescriptions(sTrue, sFalse);
        }

        private class EnumFlagValueDescriptions
        {
            string mTrueDescription;
            string mFalseDescription;
            public string TrueDescription { get { return mTrueDescription; } set { mTrueDescription = value; } }
            public string FalseDescription { get { return mFalseDescription; } set { mFalseDescription = value; } }

            public EnumFlagValueDescriptions(string trueDescription, string falseDescription)
            {
                mTrueDescription = trueDescription;
                mFalseDescription = falseDescription;
            }
        }

        /// <summary>
        /// Orders the two names by their int values.
        /// </summary>
        public int Compare(string s1, string s2)
        {
            return mIntValueLookup[s1].CompareTo(mIntValueLookup[s2]);
        }

        public int ParseInt(string s)
        {
            return mIntValueLookup[s];
        }

        public Enum Parse(string s)
        {
            return mEnumValueLookup[s];
        }

        /// <summary>
        /// Parses the text as base 16, masks it to the defined bits, then parses the decimal result
        /// as the enum. For example, "FF" with mask 7 gives 7, and Enum.Parse accepts that number
        /// even when it is a combination of members rather than a single member.
        /// </summary>
        public Enum ParseGUIHexVal(string s)
        {
            UInt32 hexValue = Convert.ToUInt32(s, 16);
            hexValue = (uint)(hexValue & _bitMask);
            Enum enumValue = (Enum)Enum.Parse(mEnumType, hexValue.ToString());
            return enumValue;
        }

        public PropertyDescriptorCollection GetProps(ITypeDescriptorContext context)
        {
            string[] names = Enum.GetNames(mEnumType);
            Array values = Enum.GetValues(mEnumType);

            if (names != null)
            {
                PropertyDescriptorCollection propertyCollection = new PropertyDescriptorCollection(null);

                for (int i = 0; i < names.Length; i++)
                {
                    // Skips the zero member and any member named "All", so only individual flags
                    // become properties.
                    if ((int)values.GetValue(i) != 0 && names[i] != "All")
                    {
                        propertyCollection.Add(FlagsEnumConverter.CreateEnumFieldDescriptor(mEnumType, names[i], context));
                    }
                }

                return propertyCollection;
            }

            return null;
        }

        public string mGetEnumFlagVerboseTrueName(string flagName)
        {
            return mEnumFlagValueLookup[flagName].TrueDescription;
        }

        public string mGetEnumFlagVerboseFalseName(string flagName)
        {
            return mEnumFlagValueLookup[flagName].FalseDescription;
        }

        public string mGetEnumName(string flagName)
        {
            return mEnumNameValueLookup[flagName];
        }

        #region Flags Stuff
        /// <summary>
        /// Builds the helper on first use of a type, so the reflection runs once per type.
        /// </summary>
        static CachedEnumHelper mGetCachedEnumHelper(Type enumType)
        {
            if (!mEnumHelpers.ContainsKey(enumType))
            {
                mEnumHelpers.Add(enumType, new CachedEnumHelper(enumType));
            }
            return mEnumHelpers[enumType];
        }
        #endregion

        public static Enum Parse(Type enumType, string s)
        {
            return mGetCachedEnumHelper(enumType).Parse(s);
        }

        public static int Compare(Type enumType, string s1, string s2)
        {
            return mGetCachedEnumHelper(enumType).Compare(s1, s2);
        }

        public static int ParseInt(Type enumType, string name)
        {
            return mGetCachedEnumHelper(enumType).ParseInt(name);
        }

        public static Enum ParseHexEnumVal(Type enumType, string hexVal)
        {
            return mGetCachedEnumHelper(enumType).ParseGUIHexVal(hexVal);
        }

        public static PropertyDescriptorCollection GetProps(Type type, ITypeDescriptorContext context)
        {
            return mGetCachedEnumHelper(type).GetProps(context);
        }

        public static string GetEnumFlagName(Type type, string flagName)
        {
            return mGetCachedEnumHelper(type).mGetEnumName(flagName);
        }

        public static string GetEnumFlagVerboseTrueName(Type type, string flagName)
        {
            return mGetCachedEnumHelper(type).mGetEnumFlagVerboseTrueName(flagName);
        }

        public static string GetEnumFlagVerboseFalseName(Type type, string flagName)
        {
            return mGetCachedEnumHelper(type).mGetEnumFlagVerboseFalseName(flagName);
        }

        public static PropertyDescriptorCollection GetAllSingleBitFieldProps(IFieldCreator creator, ITypeDescriptorContext context)
        {
            return mGetCachedEnumHelper(creator.EnumType).mGetAllSingleBitFieldProps(creator, context);
        }

        PropertyDescriptorCollection mGetAllSingleBitFieldProps(IFieldCreator creator, ITypeDescriptorContext context)
        {
            string[] names = Enum.GetNames(mEnumType);
            Array values = Enum.GetValues(mEnumType);
            // One colour definition per value, in the same order as the values, so index i matches
            // names[i].
            BoolColorDef[] colorDefs = GetColorDefs(values, mEnumType);

            if (names != null)
            {
                PropertyDescriptorCollection propertyCollection = new PropertyDescriptorCollection(null);

                for (int i = 0; i < names.Length; i++)
                {
                    int val = (int)values.GetValue(i);
                    // Gives the bit position for single-bit values; for example, 8 gives 3. It is
                    // computed before the zero check, but it is only used for nonzero members.
                    int bitPos = (int)Math.Log(val, 2);          // what bit in reg is this field at?

                    var name = names[i];

                    if (val != 0 && name != "All")       // is a single bit, not 0 (none) or All
                    {
                        propertyCollection.Add(creator.CreateSingleBitFieldDescriptor(bitPos, name, context, colorDefs[i]));
                    }
                }

                return propertyCollection;
            }

            return null;
        }

        /// <summary>
        /// Starts from the default pair and replaces it when the member has a
        /// BooleanColorsAttribute, passing that attribute's FalseColor first and TrueColor second.
        /// </summary>
        BoolColorDef[] GetColorDefs(Array enumValues, Type enumType)
        {
            List<BoolColorDef> colorDefs = new List<BoolColorDef>();

            foreach (Enum val in enumValues)
            {
                var colorDef = defaultBoolColorDef;

                FieldInfo fi = enumType.GetField(val.ToString());



                var attributes = (BooleanColorsAttribute[])fi.GetCustomAttributes(typeof(BooleanColorsAttribute), false);
                if (attributes.Length > 0)
                {
                    colorDef = new BoolColorDef(attributes[0].FalseColor, attributes[0].TrueColor);
                }

                colorDefs.Add(colorDef);
            }

            return colorDefs.ToArray();
        }
    }
}
