using AppPreferences = global::PRINOMEX.PropertyStuff.AppPreferences;

namespace OBDEREN.PRINOMEX.PropertyStuff
{
    /// <summary>
    /// Shared pieces of the fault-log reports: the RTF colour of a status (colour table of the
    /// reports: 1 red, 2 lime green, 3 gold) and the LINEAR16 exponent of logged VOUT words.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Red for faults, gold for warnings only, green when clear.
        /// </summary>
        public static string GetStatusFaultsWarns(bool anyFaults, bool anyWarns)
        {
            return anyFaults ? "\\cf1" : anyWarns ? "\\cf3" : "\\cf2";
        }

        /// <summary>
        /// Colours the text and switches back to the default colour. It adds no RTF group braces,
        /// since callers pass the result to AppendFormat as a format string.
        /// </summary>
        public static string WrapWithFormat(string format, string text)
        {
            return format + " " + text + "\\cf0 ";
        }

        public static int LinearExponent
        {
            get { return AppPreferences.Instance.DefaultVOutModeExponent; }
        }
    }
}
