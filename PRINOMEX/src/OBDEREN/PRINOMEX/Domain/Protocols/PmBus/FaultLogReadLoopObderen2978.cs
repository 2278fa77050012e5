using System.Runtime.InteropServices;
using System.Text;
using OBDEREN.PRINOMEX.PropertyStuff;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// One telemetry loop of the 2978 fault log, in wire order: the eight channels (STATUS_MFR,
    /// STATUS_VOUT, READ_VOUT each), then STATUS_INPUT and READ_VIN. The loop is a list of items
    /// (VOUT0..VOUT7, VIN); a valid range start..last (item indexes, -1 = open end) picks the
    /// items of a loop that the log holds only in part.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct FaultLogReadLoopObderen2978
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        private ChanStatus[] _chan;
        private VinStatus _vin;

        /// <summary>
        /// Names of the loop's items, and the channel each stands for.
        /// </summary>
        public static class StatusNames
        {
            public const string VIN = "VIN";

            public static string Vout(int chan)
            {
                return "VOUT" + chan;
            }

            /// <summary>
            /// "VOUT3" gives chan3; names that are not a channel give no bit.
            /// </summary>
            public static e8ChannelBitMask NameToChanMask(string name)
            {
                int chan;
                if (name != null && name.StartsWith("VOUT") && int.TryParse(name.Substring(4), out chan) && chan >= 0 && chan < 8)
                    return (e8ChannelBitMask)(1 << chan);
                return 0;
            }
        }

        public IPrintableStatusObject[] Items
        {
            get
            {
                int n = _chan == null ? 0 : _chan.Length;
                IPrintableStatusObject[] items = new IPrintableStatusObject[n + 1];
                for (int i = 0; i < n; i++)
                    items[i] = new PrintableStatusObject(StatusNames.Vout(i), _chan[i]);
                items[n] = new PrintableStatusObject(StatusNames.VIN, _vin);
                return items;
            }
        }

        public string HeaderFormat(int start, int last)
        {
            return HeaderFormat(Items, start, last);
        }

        public string PositionLastName(int start, int last, e8ChannelBitMask hiResChanMask)
        {
            return PositionLastName(Items, start, last);
        }

        public string ToStringValid(int start, int last, e8ChannelBitMask hiResChanMask)
        {
            return ToStringValid(Items, start, last, hiResChanMask);
        }

        public string ToTimetableStringValid(ref float time, int start, int last, e8ChannelBitMask hiResChanMask)
        {
            return ToTimetableStringValid(ref time, Items, start, last, hiResChanMask);
        }

        public IPrintableStatusObject GetValidStatusObject(string name, int start, int last)
        {
            IPrintableStatusObject[] items = Items;
            for (int i = 0; i < items.Length; i++)
                if (IsValid(i, start, last) && items[i].Name == name)
                    return items[i];
            return null;
        }

        #region Shared with the 2974 loops, which hold the same kind of items

        internal static bool IsValid(int index, int start, int last)
        {
            return (start < 0 || index >= start) && (last < 0 || index <= last);
        }

        /// <summary>
        /// RTF colour of the loop header: that of the worst fault or warning among the valid items.
        /// </summary>
        internal static string HeaderFormat(IPrintableStatusObject[] items, int start, int last)
        {
            bool faults = false, warns = false;
            for (int i = 0; i < items.Length; i++)
                if (IsValid(i, start, last))
                {
                    faults |= items[i].AnyFaults;
                    warns |= items[i].AnyWarns;
                }
            return Constants.GetStatusFaultsWarns(faults, warns);
        }

        internal static string PositionLastName(IPrintableStatusObject[] items, int start, int last)
        {
            int i = (last < 0 || last >= items.Length) ? items.Length - 1 : last;
            return items[i].PositionLastName(null);
        }

        internal static string ToStringValid(IPrintableStatusObject[] items, int start, int last, e8ChannelBitMask hiResChanMask)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < items.Length; i++)
                if (IsValid(i, start, last))
                    sb.Append(items[i].ToString(items[i].IsHiRes(hiResChanMask)));
            return sb.ToString();
        }

        /// <summary>
        /// One time-table row for the valid items; time then steps one loop further back.
        /// </summary>
        internal static string ToTimetableStringValid(ref float time, IPrintableStatusObject[] items, int start, int last, e8ChannelBitMask hiResChanMask)
        {
            TimeTableRow row = new TimeTableRow(time);
            for (int i = 0; i < items.Length; i++)
                if (IsValid(i, start, last))
                    items[i].PrintToTimeTable(null, row, items[i].IsHiRes(hiResChanMask));
            time -= 1;
            return row.RowString;
        }

        #endregion
    }
}
