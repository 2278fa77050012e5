namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// A 2974 fault log loop with the range of its items that the log holds (-1 = open end); the
    /// 2974 counterpart of PartialFaultLogReadLoopObderen2978, without hi-res channels.
    /// </summary>
    public class PartialFaultLogReadLoopObderen2974
    {
        private FaultLogReadLoopObderen2974 _faultLogReadLoop;
        private int _startValid;
        private int _lastValid;

        public PartialFaultLogReadLoopObderen2974(FaultLogReadLoopObderen2974 faultLogReadLoop, int startValid, int lastValid)
        {
            _faultLogReadLoop = faultLogReadLoop;
            _startValid = startValid;
            _lastValid = lastValid;
        }

        public FaultLogReadLoopObderen2974 FaultLogReadLoop
        {
            get { return _faultLogReadLoop; }
        }

        /// <summary>
        /// RTF colour format for the loop's header line.
        /// </summary>
        public string HeaderFormat
        {
            get { return FaultLogReadLoopObderen2978.HeaderFormat(_faultLogReadLoop.Items, _startValid, _lastValid); }
        }

        public override string ToString()
        {
            return FaultLogReadLoopObderen2978.ToStringValid(_faultLogReadLoop.Items, _startValid, _lastValid, 0);
        }

        public string ToTimeTableString(ref float time)
        {
            return FaultLogReadLoopObderen2978.ToTimetableStringValid(ref time, _faultLogReadLoop.Items, _startValid, _lastValid, 0);
        }
    }
}
