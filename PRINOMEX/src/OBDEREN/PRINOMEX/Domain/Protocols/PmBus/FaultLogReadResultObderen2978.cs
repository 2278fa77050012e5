/*
 * Holds one parsed 2978 fault log together with its raw block, the RAM-lock flag and the hi-res
 * channel mask, stamped with the time the result was built. The report and the time table both
 * start from header(), which prints the up-time from the shared 200 us clock, position last and
 * the peaks. ToString then appends the loops from GetLoops, and ToTimeTableString one row per loop
 * with a rolling time. RawByteBlockString dumps the bytes, and ToRtfString wraps ToString in an
 * RTF document.
 */
using System;
using System.Text;
using OBDEREN.PRINOMEX.PropertyStuff;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// One fault log read from a 2978, with the raw bytes it came from and the channels whose ADC
    /// ran in hi-res (their READ_VOUT is Linear 5/11); renders it as a report, a time table, a byte
    /// dump or rich text, like FaultLogReadResultObderen2974.
    /// </summary>
    public class FaultLogReadResultObderen2978 : IMfrFaultLogReadResultObderen2978, IMfrFaultLogReadResult
    {
        /// <summary>
        /// The colour table defines entries 1 to 3 as red (255,0,0), lime green (50,205,50) and
        /// gold (255,215,0), and the font table sets Courier New.
        /// </summary>
        private const string rtfHeader = "{\\rtf1\\ansi\\deff0 {\\fonttbl {\\f0 Courier New;}}\r\n{\\colortbl ;\\red255\\green0\\blue0;\\red50\\green205\\blue50;\\red255\\green215\\blue0;}\r\n\\f0\\fs16 \r\n";
        private const string _newlineSep = "\n-----------------------\n";

        private FaultLogObderen2978 _log;
        private bool _readOK;
        private IChip _chip;
        private bool _ramWasLocked;
        private e8ChannelBitMask _hiResChanMask;
        private byte[] _rawByteBlockValue;
        private DateTime _readTime;

        public FaultLogReadResultObderen2978(IChip chip, FaultLogObderen2978 log, bool readOk, bool ramWasLocked, e8ChannelBitMask hiResChanMask, byte[] rawByteBlockValue)
        {
            _chip = chip;
            _log = log;
            _readOK = readOk;
            _ramWasLocked = ramWasLocked;
            _hiResChanMask = hiResChanMask;
            _rawByteBlockValue = rawByteBlockValue;
            // The read time is taken here, so "Last Read at" shows when this object was built, not
            // when the text is rendered.
            _readTime = DateTime.Now;
        }

        public string WarningMessage
        {
            get
            {
                // When the read did not time out this gives an empty string, which ToString still
                // wraps in the fault colour.
                if (!TimedOut) return string.Empty;
                return "There are a large number of 0xFF bytes at the end of this fault log read.\r\nThis typically indicates that the chip I2C interface has timed out before the controller could finish reading the fault log.\r\n";
            }
        }

        /// <summary>
        /// More than 10 trailing 0xFF bytes mean the chip stopped answering before the end.
        /// </summary>
        public bool TimedOut
        {
            get
            {
                // Counts the trailing 0xFF bytes. A 255-byte block ending in 12 of them stops at i
                // = 242, and 254 - 242 = 12 > 10 gives true. An empty block gives 0 and false.
                int i = _rawByteBlockValue.Length - 1;
                while (i >= 0 && _rawByteBlockValue[i] == 0xFF) i--;
                return _rawByteBlockValue.Length - 1 - i > 10;
            }
        }

        private string header()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("\nFault Log for Chip '{0}'\n\t(Log was Last Read at {1})", _chip.Name, _readTime.ToString());
            sb.Append(_newlineSep);
            sb.AppendFormat("Up-Time: {0:#,###} Ticks (200us each)\n", TimeStamp.SharedTime200us);
            MyShareClockTimespan ts = new MyShareClockTimespan(TimeStamp.SharedTime200us);
            sb.AppendFormat("Up-Time: {0:0000} Days, {1:00}h : {2:00}m : {3:00.0000}s\n", ts.Days, ts.Hours, ts.Minutes, ts.Seconds);
            PartialFaultLogReadLoopObderen2978[] loops = Loops;
            // The item name is added only while the RAM log is locked and a loop exists, because
            // only then does loop 0 end at _positionLast.
            sb.AppendFormat("Position Last: {0} (0x{0:X02}){1}", PositionLast, _ramWasLocked && loops.Length > 0 ? ", " + loops[0].PositionLastName : "");
            sb.Append(_newlineSep);
            sb.Append("Peak Values:\n");
            sb.Append(_log._preamble._peaks.ToString());
            return sb.ToString();
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(Constants.WrapWithFormat(Constants.GetStatusFaultsWarns(true, false), WarningMessage));
            sb.Append(header());
            sb.Append("\nFault Log Loops Follow:\n(most recent data first)");
            sb.Append(_newlineSep);
            int loop_i = 0;
            foreach (PartialFaultLogReadLoopObderen2978 loop in Loops)
            {
                // Loop numbers count only the loops GetLoops returns. With the RAM locked and
                // position last at the final item, the oldest loop is dropped, leaving loops 0 to
                // 4.
                sb.Append(Constants.WrapWithFormat(loop.HeaderFormat, string.Format("Loop {0}:", loop_i++)));
                sb.Append(_newlineSep);
                sb.Append(loop.ToString());
                sb.Append(_newlineSep);
            }
            return sb.ToString();
        }

        public string ToTimeTableString()
        {
            StringBuilder sb = new StringBuilder(header());
            sb.Append("\nFault Log Time Table Follows:\n");
            sb.Append(_newlineSep);
            sb.Append(TimeTableRow.ColumnsString);
            // Passed by ref so each loop's row continues from where the previous loop left the
            // time, starting at 0 for the most recent loop.
            float rollingTime = 0;
            foreach (PartialFaultLogReadLoopObderen2978 loop in Loops)
                sb.Append(loop.ToTimeTableString(ref rollingTime));
            return sb.ToString();
        }

        public string RawByteBlockString()
        {
            StringBuilder sb = new StringBuilder(_newlineSep);
            sb.Append("Raw Byte Block value for fault log:\n");
            sb.Append(_newlineSep);
            sb.Append("Byte Dump:\n");
            for (int i = 0; i < _rawByteBlockValue.Length; i++)
                sb.AppendFormat("Byte #{0}: 0x{1:X2}\n", i, _rawByteBlockValue[i]);
            return sb.ToString();
        }

        public string ToRtfString()
        {
            // RTF ignores plain newlines, so each '\n' becomes "\line ", and the closing "}" ends
            // the group opened in rtfHeader.
            return rtfHeader + ToString().Replace("\n", "\\line ") + "\n}";
        }

        public bool ReadOK { get { return _readOK; } }
        public byte PositionLast { get { return _log._preamble._positionLast; } }
        public FaultLogPreambleObderen2978 Preamble { get { return _log._preamble; } }
        /// <summary>
        /// Loops is recomputed from the stored log on every read, and header() and ToString each
        /// call it.
        /// </summary>
        public PartialFaultLogReadLoopObderen2978[] Loops { get { return _log.GetLoops(_ramWasLocked, _hiResChanMask); } }
        public FaultLogTimeStamp TimeStamp { get { return _log._preamble._sharedTime; } }
        public DateTime ReadTime { get { return _readTime; } }
    }
}
