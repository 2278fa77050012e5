namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
	using System;
	using System.ComponentModel;
	using System.Globalization;




    internal class MyExpandableObjectConverter : ExpandableObjectConverter
    {
    }

    public class HexWordConverter : TypeConverter
    {
        #region TypeConverter Overrides

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
                return true;
            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Convert.ToUInt16 with base 16 accepts an optional "0x" prefix, so the text from
            // ConvertTo parses back. Values above 0xFFFF throw OverflowException.
            return Convert.ToUInt16((string)value, 16);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // This ignores destinationType and always returns text; for example, 255 becomes
            // "0x00FF".
            ushort d = Convert.ToUInt16(value);
            return string.Format("0x{0:X4}", d);
        }

        #endregion // TypeConverter Overrides

    }

    /// <summary>
    /// 
    /// MySingleConverter
    /// 
    /// Base converter to use to overcome some formatting problems in the base class when converting a float to a string
    /// 
    /// </summary>
    public class MySingleConverter : SingleConverter
    {
        #region Privates

        /// <summary>
        /// Shared by every subclass and built once, on first use.
        /// </summary>
        protected static string[] _nDecimalLookup;

        private bool _useCustomDecimal = false;
        protected int _numDecimalPlaces = 1;

        #endregion

        #region ctors

        public MySingleConverter()
        {
        }

        /// <summary>
        /// Constructor with number of Decimal Places setter
        /// </summary>
        /// <param name="numDecimalPlaces"></param>
        public MySingleConverter(int numDecimalPlaces)
        {
            NumDecimalPlaces = numDecimalPlaces;
        }

        #endregion

        #region Publics

        public int NumDecimalPlaces
        {
            set 
            { 
                // Any explicit value, including the one passed to the constructor, stops ConvertTo
                // from using the app-wide default.
                _useCustomDecimal = true;
                _numDecimalPlaces = value; 
            }
        }

        #endregion // Publics

        #region Protecteds

        protected void mComputeNDecimalLookup()
        {
            if (_nDecimalLookup == null)
            {
                // Entry i is "0." followed by i zeros; for example, entry 3 is "0.000". Decimal
                // counts must stay in 0..9, or the index throws.
                int max = 10;
                _nDecimalLookup = new string[max];

                for (int i = 0; i < max; i++)
                {
                    System.Text.StringBuilder buf = new System.Text.StringBuilder();
                    buf.Append("0.");
                    for (int j = 0; j < i; j++)
                    {
                        buf.Append('0');
                    }
                    _nDecimalLookup[i] = buf.ToString();
                }
            }
        }

        #endregion

        #region TypeConverter Overrides

        /// <summary>
        /// 
        /// ConvertTo
        /// 
        /// Base Converter (TypeConverter) has an overridable method for converting the parent type to something else.
        /// Here we have overridden only a very simple instance of converting a float to a string.  This converter is 
        /// generally used when the property grid needs to know how to display a type.  In our case, we need to set the
        /// property grid to always display a float according to our standards in StandardProperties.cs (through 
        /// set decimal places on various float subclasses)
        ///  
        /// The default implementation for a float just pads out with decimal place 0's as necessary.
        /// 
        /// </summary>
        /// <returns></returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // value must be non-null, because GetType runs before the type check.
            if ((destinationType == typeof(string)) && (value.GetType() == typeof(float)))
            {
                float d = (float)value;

                int nDecimals = this._numDecimalPlaces;
                if (!_useCustomDecimal)
                {
                    // The preference is read on every conversion, so a changed preference shows on
                    // the next redraw.
                    nDecimals = global::PRINOMEX.PropertyStuff.AppPreferences.Instance.DefaultNumberDecimalPlaces;
                }

                mComputeNDecimalLookup();

                // The custom format rounds to the chosen digits; for example, 1.23456f with 3
                // places gives "1.235". The decimal separator comes from the thread's current
                // culture.
                string fs = d.ToString(_nDecimalLookup[nDecimals]);
                return fs;
            }
            else
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                float val;
                // NumberStyles.Float allows a sign, surrounding spaces, a decimal point and an
                // exponent, but no thousands separator. Text that fails to parse falls through to
                // SingleConverter.
                if (float.TryParse((string)value, System.Globalization.NumberStyles.Float, culture, out val))
                {
                    return val;
                }
            }
            return base.ConvertFrom(context, culture, value);
        }


        static readonly System.Text.StringBuilder _stringBuilder = new System.Text.StringBuilder(10);

        #endregion // TypeConverter Overrides
    }

    /// <summary>
    /// 
    /// This convert forces a value to always display as a positive or negative percentage sign.
    /// 
    /// Note: Since this is used on float values displaying a percent value, the float value passed in
    /// to this converter is expected to represent the percentage that you want displayed shifted 
    /// over by 1 decimal place, i.e. 50% is represented by a float 0.5 and 51% is represnted by 0.51
    /// 
    /// </summary>
    public class AlwaysVoutPercentConverter : MySingleConverter
    {
        #region ctors
        /// <summary>
        /// Override to allow specification of how many decimal places to code
        /// </summary>
        /// <param name="numDecimals"></param>
        public AlwaysVoutPercentConverter(int numDecimals) : base (numDecimals)
        {
        }
        /// <summary>
        /// Two decimals unless a count is given.
        /// </summary>
        public AlwaysVoutPercentConverter() : this(2)
        {
        }

        #endregion

        #region TypeConverter Overrides

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if ((destinationType == typeof(string)) && (value.GetType() == typeof(float)))
            {
                float f = (float)value;

                string str = (string)base.ConvertTo(context, culture, value, destinationType);

                // A negative that rounds to zero, e.g. -0.001 at 2 places, gets an explicit minus
                // so the sign is still shown.
                if (f < 0 && Math.Round(f, _numDecimalPlaces) == 0) // preserve sign even if number goes to 0
                {
                    str = "-" + str;
                }

                // Zero and positives get "+"; for example, 0.5 at 2 places shows "+0.50".
                if (f >= 0)
                {
                    str = "+" + str;  //if positive, still shore to display sign (+, -)
                }

                return str;
            }
            else
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }

        }

        #endregion // TypeConverter Overrides
    }

    /// <summary>
    /// 
    /// VoutPercentConverter
    /// 
    /// This convert forces a value to always display as a positive or negative percentage sign.
    /// 
    /// Note: Since this is used on float values displaying a percent value, the float value passed in
    /// to this converter is expected to represent the percentage that you want displayed shifted 
    /// over by 1 decimal place, i.e. 50% is represented by a float 0.5 and 51% is represnted by 0.51
    /// 
    /// </summary>
    public class VoutPercentConverter : MySingleConverter
    {
        #region ctors
        /// <summary>
        /// Override to allow specification of how many decimal places to code
        /// </summary>
        /// <param name="numDecimals"></param>
        public VoutPercentConverter(int numDecimals)
            : base(numDecimals)
        {
        }
        /// <summary>
        /// Leaves decimals unset, so the base uses the app-preference default.
        /// </summary>
        public VoutPercentConverter() : base()
        {
        }

        #endregion

        #region TypeConverter Overrides

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            
            if ((destinationType == typeof(string)) && (value.GetType() == typeof(float)))
            {
                float f = (float)value;
                culture = (CultureInfo)(culture ?? CultureInfo.CurrentCulture).Clone();
                culture.NumberFormat.NumberDecimalDigits = global::PRINOMEX.PropertyStuff.AppPreferences.Instance.DefaultNumberDecimalPlaces;
                string str = (string)base.ConvertTo(context, culture, value, destinationType);
                // Sign prefixes are added only when outputs are shown as a percent of Vout.
                // Otherwise the base text is returned unchanged.
                if (global::PRINOMEX.PropertyStuff.AppPreferences.Instance.RepresentOutputsAsPercentOfVout)
                {
                    if (f < 0 && Math.Round(f, _numDecimalPlaces) == 0) // preserve sign even if number goes to 0
                    {
                        str = "-" + str;
                    }

                    if (f >= 0)
                    {
                        str = "+" + str;  //if positive, still shok to display sign (+, -)
                    }
                }
                return str;
            }
            else
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }

        }

        #endregion // TypeConverter Overrides
    }

    /// <summary>
    /// 
    /// VoutPercentStatusConverter
    /// 
    /// This is similiar to the parent c lass
    /// </summary>
    public class VoutPercentStatusConverter : VoutPercentConverter
    {
        /// <summary>
        /// Fixes two decimals; the sign still depends on the Vout-percent preference.
        /// </summary>
        public VoutPercentStatusConverter() : base(2)
        {
        }
    }

    /// <summary>
    /// Each count indexes the lookup of ten format strings, so every value must stay in 0..9.
    /// </summary>
    public class DefaultDecimalPlaces
    {
        public const int TimeMs = 3;
        public const int Voltage = 4;
        public const int VoltageHiRes = 3;
        public const int Temp = 2;
        public const int TempOffset = 4;
        public const int Frequency = 1;
        public const int FloatCoefficientConverter = 2;
        public const int Current = 3;
        public const int Power = 3;
    }

    public class TimeMsConverter : MySingleConverter
    {
        public TimeMsConverter()
            : base(DefaultDecimalPlaces.TimeMs)
        {
        }
    }

    /// <summary>
    /// 
    /// VoutConverter
    /// 
    /// By default displays voltages as 4 decimal values, but when showing the property values apply to a 'High Res' register
    /// we display 3 digits just to make sure it fits on the property grid
    /// </summary>
    public class VoutConverter : MySingleConverter
    {
        private int _lastNDecimals = 0;

        public VoutConverter()
            : base(DefaultDecimalPlaces.Voltage)
        {
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if ((destinationType == typeof(string)) && (value.GetType() == typeof(float)))
            {
                float d = (float)value;

                // The constructor always sets a count, so this converter never uses the app
                // preference.
                int nDecimals = this._numDecimalPlaces;

                OBDEREN.PRINOMEX.PropertyStuff.PropertyBag.PropertySpecDescriptor psd = context?.PropertyDescriptor as OBDEREN.PRINOMEX.PropertyStuff.PropertyBag.PropertySpecDescriptor;
                bool bPositive = false;

                // Only descriptors from the PropertyBag carry the field's hi-res flag. For any
                // other descriptor, the constructor's 4 places are used.
                if (psd != null)
                {
                    FieldValuePair fvp = psd.Bag.GetFieldValue(psd.Name);
                    // Hi-res uses 3 places and a forced "+" on non-negatives, so 1.2 shows
                    // "+1.200" here and "1.2000" otherwise.
                    if (fvp.DisplayVoltageHiRes)
                    {
                        nDecimals = DefaultDecimalPlaces.VoltageHiRes;
                        bPositive = true;
                    }
                    else
                    {
                        nDecimals = DefaultDecimalPlaces.Voltage; // default
                    }
                }

                mComputeNDecimalLookup();
                string fs = d.ToString(_nDecimalLookup[nDecimals]);

                if (bPositive && d >= 0)
                {
                    fs = "+" + fs;
                }

                return fs;
            }
            else
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }
        }


    }
    public class VoutHiResConverter : MySingleConverter
    {


        public VoutHiResConverter()
            : base(DefaultDecimalPlaces.VoltageHiRes)
        {
        }
    }
    public class FloatCoefficientConverter : MySingleConverter
    {
        public FloatCoefficientConverter()
            : base(DefaultDecimalPlaces.FloatCoefficientConverter)
        {
        }
    }


    public class TempConverter : MySingleConverter
    {
        public TempConverter()
            : base(DefaultDecimalPlaces.Temp)
        {
        }

    }
    public class TempOffsetConverter : MySingleConverter
    {
        public TempOffsetConverter()
            : base(DefaultDecimalPlaces.TempOffset)
        {
        }
    }
    public class CurrentConverter : MySingleConverter
    {
        public CurrentConverter() : base(DefaultDecimalPlaces.Current)
        {
        }
    }
    public class PowerConverter : MySingleConverter
    {
        public PowerConverter()
            : base(DefaultDecimalPlaces.Power)
        {
        }
    }

    public class FrequencyConverter : MySingleConverter
    {
        public FrequencyConverter()
            : base(DefaultDecimalPlaces.Frequency)
        {
        }
    }

} // PropertyGrid
