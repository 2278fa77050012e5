/*
 * Wraps one fault-log read from a chip (the parsed log, the raw byte block, the read-OK flag and
 * whether RAM was locked) and renders it as plain text, a time table, a raw byte dump or RTF. Each
 * text form prints the preamble first (up-time from the shared 200 µs tick counter, last position,
 * peaks) and then the loops that the log's GetLoops returns for the RAM-lock state captured at
 * construction. TimedOut scans the end of the raw block for a run of 0xFF bytes, and
 * WarningMessage turns a positive result into the note that ToString puts at the top. The read
 * time is stamped when this object is created.
 */
using System;
using System.Text;
using OBDEREN.PRINOMEX.PropertyStuff;
using PRINOMEX;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public class FaultLogReadResultObderen2974 : IMfrFaultLogReadResultObderen2974, IMfrFaultLogReadResult
    {

        #region Private, readonly constants

        /// <summary>
        /// RTF preamble: font 0 is Courier New, so columns line up. Colour table entries 1 to 3 are
        /// red, lime green and gold, because the leading ";" leaves entry 0 as the default colour.
        /// \fs16 is in half-points, so the text is 8 pt.
        /// </summary>
        private const string rtfHeader = "{\\rtf1\\ansi\\deff0 {\\fonttbl {\\f0 Courier New;}}\r\n{\\colortbl ;\\red255\\green0\\blue0;\\red50\\green205\\blue50;\\red255\\green215\\blue0;}\r\n\\f0\\fs16 \r\n";

        #endregion

        private FaultLogObderen2974 _log;
        private bool _readOK;
        private IChip _chip;
        private bool _ramWasLocked;
        private byte[] _rawByteBlockValue;
        private DateTime _readTime;
        private string _sep = "-----------------------";
        /// <summary>
        /// Section divider with a newline on both sides, placed between every block of the text
        /// reports.
        /// </summary>
        private string _newlineSep = "\n-----------------------\n";

        public string WarningMessage
        {
            get
            {
                // Returns the empty string when no timeout is detected, so ToString can pass it on
                // without a check.
                if (TimedOut)
                {
                    string msg;
                    string buspeedMsg = string.Empty;
                    // The bus-speed hint is added only when the application's single supported
                    // manufacturer type is Obderen2974.
                    if (global::PRINOMEX.PropertyStuff.AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen2974)
                    {
                        buspeedMsg = string.Format("\r\n\r\nFor bus controllers < 400kHz, please verify that the MFR_CONFIG_ALL[longer_pmbus_timeout] bit is set to 1 to multiply the standard pmbus timeout by 8, thus avoiding this problem.");
                    }                    
                    msg = string.Format(string.Format("{0}{1}", "There are a large number of 0xFF bytes at the end of this fault log read.\r\nThis typically indicates that the chip I2C interface has timed out before the controller could finish reading the fault log.\r\n", buspeedMsg));
                    return msg;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public string ToTimeTableString()
        {
            StringBuilder sb = new StringBuilder();

            // _readTime is the moment this object was constructed, not when the bytes came off the
            // bus.
            sb.AppendFormat("Fault Log for Chip '{0}'\n\t(Log was Last Read at {1})",_chip.Name,_readTime.ToString());
            sb.Append(_newlineSep);
            
            // The loops depend on the RAM-lock flag recorded at construction, so every report
            // built from the same result gets the same loop set.
            PartialFaultLogReadLoopObderen2974[] loops  = _log.GetLoops(_ramWasLocked);

            // "#,###" groups thousands, so 12345 prints as 12,345. A zero tick count prints as an
            // empty field.
            sb.AppendFormat("Up-Time: {0:#,###} Ticks (200us each)\n", _log._preamble._sharedTime.SharedTime200us);
            // Built from the same tick count. At 200 µs per tick, 5,000 ticks make one second of
            // up-time.
            MyShareClockTimespan ts = new MyShareClockTimespan(_log._preamble._sharedTime.SharedTime200us);
            double msUnrounded = _log._preamble._sharedTime.TimeInMs - Math.Round(_log._preamble._sharedTime.TimeInMs);                       
            sb.AppendFormat("Up-Time: {0:0000} Days, {1:00}h : {2:00}m : {3:00.0000}s\n", ts.Days, ts.Hours, ts.Minutes, ts.Seconds);

            sb.AppendFormat("Position Last: {0}",_log._preamble._positionLast);
            sb.Append(_newlineSep);
            sb.Append("Peak Values:\n");
            sb.Append(_log._preamble._peaks.ToString());
            sb.Append("\nFault Log Time Table Follows:\n");
            sb.Append(_newlineSep);


            // Passed by ref so that each loop's rows continue from the time already accumulated by
            // the loops before it, rather than restarting at zero.
            float rollingTime = 0;
            int loop_i = 0;
            // The column header is written once, before the rows of all loops.
            sb.Append(TimeTableRow.ColumnsString);
            foreach (PartialFaultLogReadLoopObderen2974 loop in loops)
            {                
                sb.Append(loop.ToTimeTableString(ref rollingTime));
                loop_i++;
            }
            return sb.ToString();
        }

        /// <summary>
        /// Dumps the whole raw block, one line per byte, with the index in decimal and the value in
        /// hex.
        /// </summary>
        public string RawByteBlockString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(this._newlineSep);
            sb.AppendFormat("Raw Byte Block value for fault log:\n");

            sb.Append(this._newlineSep);
            
            sb.AppendFormat("Byte Dump:\n");
            sb.AppendFormat(mBuildRawByteString(_rawByteBlockValue, 0, _rawByteBlockValue.Length));

            return sb.ToString();
        }

        private string mBuildRawByteString(byte[] bytes, int startIndex, int length)
        {
            StringBuilder sb = new StringBuilder();
            
            // startIndex + length must not pass bytes.Length. RawByteBlockString passes the full
            // array.
            for (int i = startIndex; i < startIndex+length; i++)
            {
                // For example, index 3 holding 10 prints "Byte #3: 0x0A".
                sb.AppendFormat("Byte #{0}: 0x{1:X2}\n", i, bytes[i]);
            }

            return sb.ToString();
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            string warnings = Constants.GetStatusFaultsWarns(true,false);

            // The timeout text, which is empty when no timeout was found, is wrapped with the
            // status-fault format from Constants and placed before everything else.
            sb.AppendFormat(Constants.WrapWithFormat(warnings, this.WarningMessage));

            sb.AppendFormat("\nFault Log for Chip '{0}'\n\t(Log was Last Read at {1})", _chip.Name, _readTime.ToString());
            sb.Append(_newlineSep);

            PartialFaultLogReadLoopObderen2974[] loops = _log.GetLoops(_ramWasLocked);

            sb.AppendFormat("Up-Time: {0:#,###} Ticks (200us each)\n", _log._preamble._sharedTime.SharedTime200us);
            MyShareClockTimespan ts = new MyShareClockTimespan(_log._preamble._sharedTime.SharedTime200us);
            double msUnrounded = _log._preamble._sharedTime.TimeInMs - Math.Round(_log._preamble._sharedTime.TimeInMs);
            sb.AppendFormat("Up-Time: {0:0000} Days, {1:00}h : {2:00}m : {3:00.0000}s\n", ts.Days, ts.Hours, ts.Minutes, ts.Seconds);

            // Shows the value in decimal and in two-digit hex, e.g. 5 prints as "5 (0x05)".
            sb.AppendFormat("Position Last: {0} (0x{0:X02})", _log._preamble._positionLast);
            sb.Append(_newlineSep);
            sb.Append("Peak Values and Fast Status:\n");
            sb.Append(_log._preamble._peaks.ToString());
            sb.Append("\nFault Log Loops Follow:\n");
            sb.Append("(most recent data first)");
            sb.Append(_newlineSep);


            int loop_i = 0;
            foreach (PartialFaultLogReadLoopObderen2974 loop in loops)
            {
                // Loops are numbered from 0 in the order GetLoops returns them. Each header uses
                // that loop's own HeaderFormat.
                sb.Append(Constants.WrapWithFormat(loop.HeaderFormat,string.Format("Loop {0}:", loop_i)));
                sb.Append(_newlineSep);
                sb.Append(loop.ToString());
                sb.Append(_newlineSep);
                loop_i++;
            }
            return sb.ToString();
        }


        #region Public properties
        /// <summary>
        /// Stores the pieces as given and stamps the read time with the local clock.
        /// </summary>
        public FaultLogReadResultObderen2974(IChip chip, FaultLogObderen2974 log, bool readOk, bool ramWasLocked, byte[] rawByteBlockValue)
        {
            _rawByteBlockValue = rawByteBlockValue;
            _chip = chip;
            _readTime = DateTime.Now;
            _readOK = readOk;
            _log = log;
            _ramWasLocked = ramWasLocked;           
        }

        /// <summary>
        /// Counts the run of 0xFF bytes at the end of the raw block and reports a timeout only when
        /// that run is longer than 10 bytes. Ending in 11 × 0xFF gives true, and ending in 10 gives
        /// false. An empty block gives false. A block made only of 0xFF bytes gives true once it is
        /// longer than 10. The value is recomputed on every access.
        /// </summary>
        public bool TimedOut
        {
            get
            {
                int timeoutCount = 0;
                int i = _rawByteBlockValue.Length - 1;

                // The i >= 0 test stops the scan at the start of the array when every byte is
                // 0xFF.
                while(i >= 0 && (_rawByteBlockValue[i] == 0xFF))
                {
                    timeoutCount++;
                    i--;
                }
                if(timeoutCount > 10)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        public bool ReadOK
        {
            get 
            {
                return _readOK;
            }
        }

        public byte PositionLast
        {
            get { return _log._preamble._positionLast; }
        }

        public FaultLogPreambleObderen2974 Preamble
        {
            get { return _log._preamble; }
        }

        /// <summary>
        /// Calls GetLoops on each access instead of caching the result.
        /// </summary>
        public PartialFaultLogReadLoopObderen2974[] Loops
        {
            get 
            {
                return _log.GetLoops(_ramWasLocked); 
            }
        }

        

        public FaultLogTimeStamp TimeStamp
        {
            get { return _log._preamble._sharedTime; }
        }
        #endregion


        public DateTime ReadTime
        {
            get { return _readTime; }
        }
               
        /// <summary>
        /// Converts ToString's output to RTF by turning each \n into the \line control word and
        /// enclosing the text between the header and a closing brace.
        /// </summary>
        public string ToRtfString()
        {
            string str = ToString();
            str = str.Replace("\n", "\\line ");
            return rtfHeader + str + "\n}";
        }
    }
}
