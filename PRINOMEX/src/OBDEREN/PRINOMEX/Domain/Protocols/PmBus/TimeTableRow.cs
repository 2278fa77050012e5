using System.Text;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// One loop of a fault log as time-table text: a line per monitor value, each starting with the
    /// loop's time. The log keeps no time per loop, so time counts loops back from the most recent
    /// one (0, -1, -2...).
    /// </summary>
    public class TimeTableRow : ITimeTableRow
    {
        private float _time;
        private StringBuilder _sb = new StringBuilder();

        public TimeTableRow(float time)
        {
            _time = time;
        }

        public static string ColumnsString
        {
            get { return "Time (loops)\tMonitor\tValue\n"; }
        }

        public void SetColumn(string parent, string name, string value)
        {
            _sb.AppendFormat("{0}\t{1} {2}\t{3}\n", _time, parent, name, value);
        }

        public string RowString
        {
            get { return _sb.ToString(); }
        }
    }
}
