/*
 * Shows a StatusWordObderen2933 value through its own ToString and lets the grid expand it into
 * sub-properties. CanConvertFrom refuses strings, so the grid does not send typed text here.
 * ConvertFrom still holds a parser for fault-response text: a hex byte in parentheses gives a
 * simulated QuanelinFaultResponseBase. A comma list of action, optional delay and retry is written
 * into the FaultResponseWrapper in the context, and a parse failure gives null.
 */
using System;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using System.ComponentModel;
using System.Text.RegularExpressions;


namespace OBDEREN.PRINOMEX.PropertyStuff
{
    [System.ComponentModel.TypeConverterAttribute(typeof(QuanelinStatusVoutObderen2933Converter))]
    public class QuanelinStatusVoutObderen2933Converter : ExpandableObjectConverter
    {
        /// <summary>
        /// Group 1 takes everything between the first '(' and the last ')', so "(0x3C) Ignore"
        /// yields "0x3C".
        /// </summary>
        private static readonly Regex mHexRegex = new Regex(@"\((.*)\)(.*)", RegexOptions.Compiled);

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return true;
            }

            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Refusing strings leaves the value read-only as text in the grid, whatever ConvertFrom
        /// can parse.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return false;
            }

            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is string)
            {
                try
                {
                    UInt32 val;
                    Match match = mHexRegex.Match(value as string);
                    // A parenthesized byte gives a new simulated fault response built from that
                    // byte, not a status word, and the words after ')' are ignored.
                    if (match.Success)
                    {
                        value = match.Groups[1].Value;
                        val = Convert.ToUInt32(value as string, 16);

                        PmBusDataValue response = PmBusDataValue.CreateByte((byte)val);
                        return QuanelinFaultResponseBase.CreateSimulated(null, response);
                    }

                    string[] parts = ((String)value).Split(",".ToCharArray());
                    if (!value.ToString().Contains(","))
                    {
                        val = Convert.ToUInt32(value as string, 16);
                    }
                    else
                    {
                        // More than three comma fields is rejected.
                        if ((parts.Length == 0) || (parts.Length > 3))
                        {
                            throw new Exception("Invalid Format");
                        }

                        eFaultShutdownAction action = eFaultShutdownAction.Ignore;
                        eFaultRetryAction retryAction = eFaultRetryAction.No_Retry;
                        int delay = 0;


                        //eFaultShutdownAction
                        action = (eFaultShutdownAction)Enum.Parse(typeof(eFaultShutdownAction), parts[0]);
                        if ((parts.Length == 1) && (action != eFaultShutdownAction.Ignore))
                        {
                            throw new Exception("Invalid Format");
                        }

                        // This branch is reached only when the text holds a comma, so a list that
                        // starts with Ignore is always rejected here.
                        if ((action == eFaultShutdownAction.Ignore) && (parts.Length != 1))
                        {
                            throw new Exception("Invalid Format");
                        }

                        // Two fields are action and retry, and they are accepted only for
                        // Immediate_Off, e.g. "Immediate_Off,No_Retry".
                        if (parts.Length == 2)
                        {
                            //This is the CheckInterval value.  It only appears with Immediate off
                            retryAction = (eFaultRetryAction)Enum.Parse(typeof(eFaultRetryAction), parts[1]);
                            if (action != eFaultShutdownAction.Immediate_Off)
                            {
                                throw new Exception("Invalid Format");
                            }
                        }

                        // Three fields are action, delay and retry, e.g.
                        // "Deglitched_Off,3,No_Retry" gives delay_count 3. A non-integer delay
                        // ends as null.
                        if (parts.Length == 3)
                        {
                            delay = Int32.Parse(parts[1]);
                            retryAction = (eFaultRetryAction)Enum.Parse(typeof(eFaultRetryAction), parts[2]);
                        }

                        // The context must exist and its Instance must be a FaultResponseWrapper,
                        // or the cast throws and the result is null. The wrapper's value receives
                        // all three fields, defaults included.
                        QuanelinFaultResponseBase val2 = ((FaultResponseWrapper)context.Instance).WrappedValue;
                        val2.delay_count = delay;
                        val2.retry = retryAction;
                        val2.action = action;
                        return val2;
                    }
                }
                catch (Exception)
                {
                    return null;
                }
            }

            return base.ConvertFrom(context, culture, value);
        }

        public override String ToString()
        {
            return (String)ConvertTo(this, typeof(string));
        }

        /// <summary>
        /// Only string output is handled here, and other targets go to the base converter.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {

                // The value must be a StatusWordObderen2933, or the cast throws.
                StatusWordObderen2933 val = (StatusWordObderen2933)(value);
                return val.ToString();

            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Sub-properties are offered only when a context is supplied.
        /// </summary>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            if (context != null)
            {
                return true;
            }
            return base.GetPropertiesSupported(context);
        }

        /// <summary>
        /// No drop-down list of fixed values is offered.
        /// </summary>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return false;
        }
    }

}
