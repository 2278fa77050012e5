/*
 * Converts a 16-bit raw word to and from a scaled number using value = raw × m + b. Each subclass
 * fixes m, b, the decimals shown and whether the word is signed. Reading text either takes a "0x"
 * hex word unchanged as the raw value or inverts the formula.
 */
using System;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using System.ComponentModel;

namespace OBDEREN.PRINOMEX.PropertyStuff
{
    [System.ComponentModel.TypeConverterAttribute(typeof(QuanelinDirectModeConverter))]
    public class QuanelinDirectModeConverter : TypeConverter
    {
        // *****************************
        // ****** member variables *****
        // *****************************
        private float _m;
        /// <summary>
        /// Offset that is added after scaling and subtracted before dividing on the way back.
        /// </summary>
        private float _b;
        /// <summary>
        /// Number of decimal places passed to Math.Round when a value is shown.
        /// </summary>
        private int _numDecimalPlaces;
        /// <summary>
        /// When set, the word is read as a signed 16-bit value before scaling.
        /// </summary>
        private bool _twosComp;

        // *************************
        // ******* constructors ****
        // *************************
        QuanelinDirectModeConverter()
        {

        }

        protected QuanelinDirectModeConverter(float m, float b, int numDecimalPlaces, bool twosComp)
        {
            _m = m;
            _b = b;
            _numDecimalPlaces = numDecimalPlaces;
            _twosComp = twosComp;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context,sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is string)
            {
                string s = value as string;
                try
                {
                    // Hex text such as "0x4000" is taken as the raw word without using the
                    // formula. Decimal text is inverted and the quotient truncated toward zero, so
                    // with m = 2^-14, "0.5" gives 8192. Parse errors are swallowed and the input
                    // goes to the base converter.
                    if (s.ToUpper().StartsWith("0X"))
                    {
                        return Convert.ToUInt16(s, 16);
                    }
                    else
                    {
                        Single fVal = Single.Parse(value as string);
                        return (UInt16)((fVal - _b) / _m);
                    }
                }
                catch
                {
                }
            }

            return base.ConvertFrom(context,culture,value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
                PmBusDataValue dataValue = new PmBusDataValue((UInt16)value);
                int rawWord = (UInt16)value;
                if (_twosComp)
                {
                    // For signed words, 0xFFFE becomes -2 instead of 65534.
                    rawWord = (Int16)(UInt16)value;
                }

                double formatted = (rawWord * _m + _b);
                // With m = 2^-14 and four decimals, raw 0x6000 gives 24576 × 2^-14 = 1.5, which is
                // printed as "1.5".
                float f2 = (float)Math.Round(formatted, _numDecimalPlaces);
                return string.Format("{0}", f2);
        }
    }

    public class MfrIoutCalGainTCConverter : QuanelinDirectModeConverter
    {
        /// <summary>
        /// Signed with unit gain and no decimals, so raw 0xFFFE shows as "-2".
        /// </summary>
        public MfrIoutCalGainTCConverter() : base(1f, 0f, 0, true) { }
    }

    public class MfrIoutSenseVoltageConverter : QuanelinDirectModeConverter
    {
        public MfrIoutSenseVoltageConverter() : base(3051.7578E-6f, 0f, 0, false) { }
    }

    public class MfrReadIOutConverter : QuanelinDirectModeConverter
    {
        public MfrReadIOutConverter() : base(2500E-6f, 0f, 0, true) { }
    }

    public class MfrTemp1GainAdjustConverter : QuanelinDirectModeConverter
    {
        /// <summary>
        /// Each count is 2^-14 shown to four decimals, so 0x4000 shows as "1".
        /// </summary>
        public MfrTemp1GainAdjustConverter() : base((float)Math.Pow(2, -14), 0f, 4, false) { }
    }
}
