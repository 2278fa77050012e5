namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// Splits a count of 200us shared-clock ticks into days, hours, minutes and seconds; Seconds
    /// keeps the fraction (one tick is 0.0002 s).
    /// </summary>
    public class MyShareClockTimespan
    {
        private const ulong TicksPerSecond = 5000;
        private const ulong TicksPerMinute = 60 * TicksPerSecond;
        private const ulong TicksPerHour = 60 * TicksPerMinute;
        private const ulong TicksPerDay = 24 * TicksPerHour;

        private ulong _ticks;

        public MyShareClockTimespan(ulong ticks)
        {
            _ticks = ticks;
        }

        public int Days { get { return (int)(_ticks / TicksPerDay); } }
        public int Hours { get { return (int)(_ticks % TicksPerDay / TicksPerHour); } }
        public int Minutes { get { return (int)(_ticks % TicksPerHour / TicksPerMinute); } }
        public double Seconds { get { return (double)(_ticks % TicksPerMinute) / TicksPerSecond; } }
    }
}
