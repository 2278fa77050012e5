/*
 * Holds one fault-log read from a chip: the raw bytes, the parsed log, a success flag and the
 * local time this result was built. It renders them as plain text, as an RTF document or as a byte
 * dump. TimedOut scans the raw bytes for a long trailing run of 0xFF, and WarningMessage and
 * ToString both build on it, so the raw block must not be null before any of them is used. The
 * preamble, loop and timestamp properties read straight through to the parsed log.
 */
using System;
using System.Text;
using OBDEREN.PRINOMEX.PropertyStuff;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus{
    public class FaultLogReadResultObderen3880 : IMfrFaultLogReadResultObderen3880, IMfrFaultLogReadResult
    {
        private string _sep = "-----------------------";
        private string _newlineSep = "\n-----------------------\n"; // For RTF, line breaks are often: \\line

        /// <summary>
        /// RTF prologue: a font table with Courier New as font 0, a three-entry color table, then
        /// the body set to font 0 at \fs16. RTF counts font size in half points, so this is 8
        /// point. ToRtfString appends the text and the closing brace for the group opened here.
        /// </summary>
        private const string rtfHeader =
              "{\\rtf1\\ansi\\deff0 {\\fonttbl {\\f0 Courier New;}}\r\n"
            + "{\\colortbl ;\\red255\\green0\\blue0;\\red50\\green205\\blue50;\\red255\\green215\\blue0;}\r\n"
            + "\\f0\\fs16 \r\n";

        private FaultLogObderen3880 _log;
        private bool _readOK;
        private IChip _chip;
        private byte[] _rawByteBlockValue;
        private DateTime _readTime;

        public FaultLogReadResultObderen3880(IChip chip, FaultLogObderen3880 log, bool readOk, byte[] rawByteBlockValue)
        {
            _rawByteBlockValue = rawByteBlockValue;
            _chip = chip;
            // The time stamp is taken with DateTime.Now, in local time, when this object is built
            // rather than from the chip, and ToString prints it as the last read time.
            _readTime = DateTime.Now;
            _readOK = readOk;
            _log = log;
        }

        /// <summary>
        /// Returns the warning message if there is one, or the empty string otherwise.
        /// Used commonly when a read of fault log returns transient data that should be 
        /// disregarded by the GUI.
        /// </summary>
        public string WarningMessage
        {
            get
            {
                // The only warning this property produces is the timeout one, so its trigger is
                // exactly the trailing-0xFF test in TimedOut.
                if (!this.TimedOut)
                    return string.Empty;

                string str = string.Empty;

                string m = string.Format(
                    "{0}{1}",
                    "There are a large number of 0xFF bytes at the end of this fault log read.\r\n" +
                    "This typically indicates that the chip I2C interface has timed out " +
                    "before the controller could finish reading the fault log.\r\n",
                    str);
                ;

                return m;
            }
        }

        public string RawByteBlockString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(_newlineSep);

            sb.AppendFormat("Raw Byte Block value for fault log:\n");
            sb.Append(_newlineSep);

            sb.AppendFormat("Byte Dump:\n");

            sb.AppendFormat(
                this.mBuildRawByteString(
                    _rawByteBlockValue,
                    0,
                    _rawByteBlockValue.Length)
                );

            return sb.ToString();
        }

        /// <summary>
        /// Emits one line per byte from startIndex up to, but not including, startIndex + length.
        /// For bytes {0x01, 0xAB} with start 0 and length 2, the result is "Byte #0: 0x01\n"
        /// followed by "Byte #1: 0xAB\n". The range must fit inside the array.
        /// </summary>
        private string mBuildRawByteString(byte[] bytes, int startIndex, int length)
        {
            StringBuilder sb = new StringBuilder();

            for (int i = startIndex; i < startIndex + length; i++)
            {
                sb.AppendFormat("Byte #{0}: 0x{1:X2}\n", i, bytes[i]);
            }

            return sb.ToString();
        }

        public override string ToString()
        {
            StringBuilder fLogSB = new StringBuilder();

            string FaultLogHeader = Constants.GetStatusFaultsWarns(false, true);

            fLogSB.AppendFormat(Constants.WrapWithFormat(FaultLogHeader, this.WarningMessage));


            fLogSB.AppendFormat("\nFault Log for Chip '{0}'\n\t(Log was Last Read at {1})",
                this._chip.Name, this._readTime.ToString());

            fLogSB.Append(this._newlineSep);

            // The "#,###" format inserts the current culture's group separator, so 1234567 ticks
            // prints as 1,234,567. A count of zero prints nothing before " Ticks".
            fLogSB.AppendFormat("Up-Time: {0:#,###} Ticks (200us each)\n",
                this._log._preamble._sharedTime.SharedTime200us);
            MyShareClockTimespan span = new MyShareClockTimespan(
                this._log._preamble._sharedTime.SharedTime200us);
            double ms_remainingTo_ns = this._log._preamble._sharedTime.TimeInMs - Math.Round(this._log._preamble._sharedTime.TimeInMs);

            fLogSB.AppendFormat("Up-Time: {0:0000} Days, {1:00}h : {2:00}m : {3:00.0000}s\n",
                span.Days, span.Hours, span.Minutes, span.Seconds);
            fLogSB.AppendFormat("Position Fault: {0}",
                this._log._preamble._positionFault);

            fLogSB.Append(this._newlineSep);

            fLogSB.Append("Header Information:\n");
            fLogSB.Append(this._log._preamble._peaks.ToString());

            fLogSB.Append("\nFault Log Loops Follow:\n");
            fLogSB.Append("(most recent data first)");

            fLogSB.Append(this._newlineSep);

            // Loops are printed in array order and labelled relative to the first, which the
            // output states is the most recent: the first is "Event n", the second "Event n-1",
            // the third "Event n-2".
            int count = 0;
            foreach (FaultLogReadLoopObderen3880 loop in this._log.Loops)
            {
                string label = string.Format("Event {0}",
                    (count == 0 ? "n" : "n-" + count.ToString()));

                fLogSB.AppendFormat("{0}:\n", label);
                fLogSB.Append(this._newlineSep);

                fLogSB.Append(loop.ToString());
                fLogSB.Append(this._newlineSep);

                count++;
            }

            return fLogSB.ToString();
        }
        
        /// <summary>
        /// Only reports the flag passed to the constructor; TimedOut is computed separately from
        /// the bytes, so a read can be OK and still timed out.
        /// </summary>
        public bool ReadOK
        {
            get { return _readOK; }
        }

        public bool TimedOut
        {
            get 
            { 
                // In the controller code, the I2C
                // interface has been seen timing out with a byte block value read that contains
                // all 0xFF data. We need to detect this situation and treat 
                // the fault log read as a failure
                int numberOf0xFFInBlock = 0;
                // Counts 0xFF bytes backward from the end and stops at the first other byte. A
                // block ending in eleven 0xFF bytes counts 11 and is a timeout, while exactly ten
                // is not. An empty array leaves index at -1 and the count at 0, so the result is
                // false.
                int index = this._rawByteBlockValue.Length - 1;
                while (index >= 0 && this._rawByteBlockValue[index] == 0xFF)
                {
                    ++numberOf0xFFInBlock;
                    --index;
                }
                
                if (numberOf0xFFInBlock > 10) // based on observation
                    return true;
                return false; 
            }
        }

        public byte PositionFault
        {
            get { return _log._preamble._positionFault; }
        }

        public FaultLogPreambleObderen3880 Preamble
        {
            get { return _log._preamble; }
        }

        public FaultLogReadLoopObderen3880[] Loops
        {
            get { return _log.Loops; }
        }

        public FaultLogTimeStamp TimeStamp
        {
            get { return _log._preamble._sharedTime; }
        }

        public DateTime ReadTime
        {
            get { return _readTime; }
        }

        public string ToRtfString()
        {
            // Need to convert all line breaks to "\\line"

            string text = this.ToString();

            // Every newline becomes the RTF \line control word; the trailing space ends the
            // control word so the following text is not read as part of it.
            text = text.Replace("\n", "\\line ");

            return rtfHeader + text + "\n}";
        }
    }
}
