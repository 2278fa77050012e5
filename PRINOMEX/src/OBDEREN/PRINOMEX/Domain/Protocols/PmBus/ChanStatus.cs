/*
 * Holds one channel's status snapshot as a packed byte layout made of a manufacturer-specific
 * status byte, a VOUT status byte and a READ_VOUT word. The status bytes are decoded on demand
 * into status objects, and their fault and warning flags drive both the AnyFaults/AnyWarns
 * summaries and the formatting wrapped around each printed value. getFloatVal turns READ_VOUT into
 * volts by either reinterpreting the raw word as Linear 5/11 or decoding it as Linear16 with a
 * fixed exponent. The same choice feeds both the time-table columns and the text report.
 */
using System.Text;
using System.Runtime.InteropServices;
using OBDEREN.PRINOMEX.PropertyStuff;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// Sequential layout with Pack = 1 keeps the fields in declaration order with no padding, so
    /// their order must match the source bytes and NumBytes must change with any added field.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ChanStatus: IStatusObject
    {
        private RawByte _statusMfr;
        private RawByte _statusVout;
        private Lin16WordReverse _readVout;

        /// <summary>
        /// The index range is ignored, so every call yields the full three-line report.
        /// </summary>
        public string ToStringValid(bool isHiRes, int itemStartValidIndex, int itemLastValidIndex)
        {
            return ToString(isHiRes);
        }

        public int NumBytes
        {
            get { return 4; }
        }

        public StatusVOut StatusVOut
        {
            get
            {
                return StatusVOut.Create(_statusVout._byteValue);
            }
        }


        public StatusMfrSpecificObderen2978 StatusMfrSpecificObderen2978
        {
            get
            {
                return StatusMfrSpecificObderen2978.Create(_statusMfr._byteValue);
            }
        }

        public bool AnyFaults
        {
            // True if either status register reports a fault; the READ_VOUT value itself adds
            // nothing to this check.
            get { return (StatusVOut.AnyFaults || StatusMfrSpecificObderen2978.AnyFaults); }
        }

        public bool AnyWarns
        {
            get { return (StatusVOut.AnyWarns || StatusMfrSpecificObderen2978.AnyWarns); }
        }

        #region IPrintableStatusObject Members

        public void PrintToTimeTable(IPrintableStatusObject parent, ITimeTableRow table, bool hiRes)
        {
            table.SetColumn(parent.Name, "STATUS_MFR", StatusMfrSpecificObderen2978.ToString());
            table.SetColumn(parent.Name, "STATUS_VOUT", StatusVOut.ToString());
            // Uses the same resolution choice as the text report, so a hiRes caller sees Linear
            // 5/11 volts in this column too.
            table.SetColumn(parent.Name, "READ_VOUT", getFloatVal(hiRes).ToString());
        }

        public float getFloatVal( bool hiRes )
        {
            // readvoutval is always in lin16 format - since it indicated the resolution
            // we can use that to switch to linear 5,11 format if the output is hi res...
            if ( hiRes )
            {
                // The 0.0f seed only creates a Linear 5/11 container; the next line replaces its
                // word with the raw READ_VOUT bits before the value is read.
                PmBusDataValue temp = PmBusDataValue.CreateLinearFloat5_11(0.0f);
                temp.WordValue.EntireWord = _readVout.Val.WordValue.EntireWord;
                return temp.LinearFloatValue5_11;
            }
            else
            {
                return _readVout.Val.GetLinearFloatValue16(Constants.LinearExponent);
            }
        }

        public string ToString(bool isHiRes)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("\n\tSTATUS_MFR: {0}", statusMfrSpecificRtf());
            sb.AppendFormat("\n\tSTATUS_VOUT: {0}", statusVoutRtf());
            sb.AppendFormat("\n\tREAD_VOUT: {0}\n", readVoutRtf(isHiRes));
            return sb.ToString();
        }

        public bool IsChannel
        {
            get { return true; }
        }

        public string PositionLastName(IPrintableStatusObject parent)
        {
            return parent.Name + " STATUS_MFR";
        }

        #endregion

        private string voutString( bool isHiRes )
        {
            // Shows the raw word as four hex digits followed by the decoded volts; the hi-res note
            // is appended only when isHiRes is true, because string.Format renders the null
            // argument as nothing.
            return string.Format("(0x{0:X4}) {1} V{2}", _readVout.Val.WordValue.EntireWord, getFloatVal(isHiRes), isHiRes ? " (hi-res uses Linear 5 11 format)" : null);
        }

        private string readVoutRtf(bool isHiRes)
        {
            // READ_VOUT is highlighted by the STATUS_VOUT flags, the same ones statusVoutRtf uses,
            // so both lines show the same severity.
            string rtf = Constants.GetStatusFaultsWarns(StatusVOut.AnyFaults, StatusVOut.AnyWarns);
            return Constants.WrapWithFormat(rtf, voutString(isHiRes));
        }

        private string statusVoutRtf()
        {
            string rtf = Constants.GetStatusFaultsWarns(StatusVOut.AnyFaults, StatusVOut.AnyWarns);
            return Constants.WrapWithFormat(rtf, StatusVOut.ToString());
        }

        private string statusMfrSpecificRtf()
        {
            // The severity formatting here comes from the manufacturer register's own flags,
            // independent of STATUS_VOUT.
            string rtf = OBDEREN.PRINOMEX.PropertyStuff.Constants.GetStatusFaultsWarns(StatusMfrSpecificObderen2978.AnyFaults, StatusMfrSpecificObderen2978.AnyWarns);
            return Constants.WrapWithFormat(rtf, StatusMfrSpecificObderen2978.ToString());
        }
    }
}
