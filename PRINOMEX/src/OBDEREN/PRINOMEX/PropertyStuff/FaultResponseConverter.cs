/*
 * Converts fault-response values to and from text for a property grid. Text is read in one of
 * three forms: a hex byte in parentheses, a bare hex byte, or a comma list of shutdown action,
 * optional delay and retry action. Each successful parse yields a QuanelinFaultResponseBase, and
 * any exception while parsing yields null. Writing text uses the pmbus command of a
 * FaultResponseWrapper when the grid context holds one. Otherwise it prints the raw byte followed
 * by the action, delay and retry fields.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Text.RegularExpressions;

using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace OBDEREN.PRINOMEX.PropertyStuff
{
    public class FaultResponseConverter : ExpandableObjectConverter
    {
        /// <summary>
        /// The greedy groups take everything between the first '(' and the last ')' as group 1, so
        /// "(0x3C) Immediate_Off,No_Retry" gives "0x3C". Only group 1 is used.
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

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Only string input is parsed here, and other sources go to the base converter. Every
        /// exception raised while parsing is caught and turned into a null result, whether it comes
        /// from hex conversion, Enum.Parse, Int32.Parse or a format rule.
        /// </summary>
        public override Object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, Object value)
        {
            if (value is String)
            {
                try
                {
                    UInt32 val;
                    Match match = mHexRegex.Match(value as string);
                    // Text with a parenthesized part is read only by its byte. The "(0xNN) ..."
                    // text that ConvertTo prints therefore parses back from the byte, and the
                    // words after ')' are ignored.
                    if (match.Success)
                    {
                        value = match.Groups[1].Value;
                        val = Convert.ToUInt32(value as string, 16);

                        PmBusDataValue response = PmBusDataValue.CreateByte((byte)val);
                        return QuanelinFaultResponseBase.CreateSimulated(null, response);
                    }
                    string[] parts = ((String)value).Split(",".ToCharArray());
                    if (!value.ToString().Contains(",") && Regex.IsMatch(value as string, @"^\s*(0[xX])?[0-9A-Fa-f]+\s*$"))
                    {
                        // Text with no comma that reads as hex gives a simulated response built
                        // from that byte; other single words go to the word parse below.
                        val = Convert.ToUInt32(value as string, 16);
                        return QuanelinFaultResponseBase.CreateSimulated(null, PmBusDataValue.CreateByte((byte)val));
                    }
                    else
                    {
                        // More than three comma fields is rejected, and the checks below tie the
                        // field count to the action.
                        if ((parts.Length == 0) || (parts.Length > 3))
                        {
                            throw new Exception("Invalid Format");
                        }

                        // These defaults are what an Ignore response gets, because a single field
                        // sets neither delay nor retry.
                        eFaultShutdownAction action = eFaultShutdownAction.Ignore;
                        eFaultRetryAction retryAction = eFaultRetryAction.No_Retry;
                        int delay = 0;


                        //eFaultShutdownAction
                        action = (eFaultShutdownAction)Enum.Parse(typeof(eFaultShutdownAction), parts[0]);
                        // One field is allowed only for Ignore, and Ignore is allowed only as one
                        // field, so "Ignore" is accepted and "Ignore,No_Retry" is rejected.
                        if ((parts.Length == 1) && (action != eFaultShutdownAction.Ignore))
                        {
                            throw new Exception("Invalid Format");
                        }

                        if ((action == eFaultShutdownAction.Ignore) && (parts.Length != 1))
                        {
                            throw new Exception("Invalid Format");
                        }

                        // Two fields mean action and retry with no delay, and they are accepted
                        // only for Immediate_Off. The retry name is parsed before that check, so a
                        // bad name and a wrong action both end as null.
                        if (parts.Length == 2)
                        {
                            //This is the CheckInterval value.  It only appears with Immediate off
                            retryAction = (eFaultRetryAction)Enum.Parse(typeof(eFaultRetryAction), parts[1]);
                            if (action != eFaultShutdownAction.Immediate_Off)
                            {
                                throw new Exception("Invalid Format");
                            }
                        }

                        // Three fields are action, delay and retry for any action but Ignore, e.g.
                        // "Deglitched_Off,3,No_Retry" sets delay_count to 3.
                        if (parts.Length == 3)
                        {
                            // The delay is parsed as a decimal integer with the current culture,
                            // and a non-number makes the whole conversion null.
                            delay = Int32.Parse(parts[1]);
                            retryAction = (eFaultRetryAction)Enum.Parse(typeof(eFaultRetryAction), parts[2]);
                        }

                        // The parsed fields are written into the response held by the wrapper
                        // being edited, or into a new response when the grid edits a page bag.
                        FaultResponseWrapper wrapper = (context == null) ? null : context.Instance as FaultResponseWrapper;
                        QuanelinFaultResponseBase val2 = (wrapper != null) ? wrapper.WrappedValue : QuanelinFaultResponseBase.CreateSimulated(null);
                        // All three fields are written even when fewer were given, so a one-field
                        // Ignore resets delay to 0 and retry to No_Retry.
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
        /// With a FaultResponseWrapper in context, the text is the command's own formatting of the
        /// wrapper's data value, and the action, delay and retry fields are not read. Without one,
        /// the value must be a QuanelinFaultResponseBase or the cast throws.
        /// </summary>
        public override Object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, Object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                FaultResponseWrapper FRW = (context == null) ? null : context.Instance as FaultResponseWrapper;
                if (FRW != null)
                {
                    return FRW.FieldValuePair.PmbusCommand.ConvertDataValueWithUnits(FRW.PmBusDataValue);
                }
                else
                {
                    StringBuilder sb = new StringBuilder();
                    QuanelinFaultResponseBase val = (QuanelinFaultResponseBase)value;
                    string faultAction = Enum.GetName(typeof(eFaultShutdownAction), val.action);
                    string faultRetry = Enum.GetName(typeof(eFaultRetryAction), val.retry);

                    // The raw byte is printed as two upper-case hex digits in parentheses, which
                    // is the part ConvertFrom reads back.
                    sb.AppendFormat("(0x{0:X2}) ", val.DataValue.ByteValue);
                    if (val.action == eFaultShutdownAction.Ignore)
                    {
                        sb.Append(faultAction);
                    }
                    else
                    {
                        if (val.action == eFaultShutdownAction.Deglitched_Off)
                        {
                            // Only Deglitched_Off shows its delay count, and other non-Ignore
                            // actions print their name alone.
                            sb.AppendFormat("{0},{1}", faultAction, val.delay_count);
                        }
                        else
                        {
                            sb.AppendFormat("{0}", faultAction);
                        }
                        // Inhibit ends the text without a retry field, while other non-Ignore
                        // actions add one, e.g. "(0xNN) Immediate_Off,No_Retry".
                        if ((val.action != eFaultShutdownAction.Inhibit) && (faultAction != "Inhibit"))
                        {
                            sb.AppendFormat(",{0}", faultRetry);
                        }
                    }
                    return sb.ToString();
                }
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Sub-properties are offered only when the grid supplies a context; with none, the base
        /// rule decides.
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
        /// Returning false keeps the grid from offering a drop-down list of fixed values.
        /// </summary>
        public override bool GetStandardValuesSupported(System.ComponentModel.ITypeDescriptorContext context)
        {
            return false;
        }

    }
}
