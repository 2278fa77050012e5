/*
 * Maps one packed 3880 fault log event onto its wire bytes and renders it as coloured text lines.
 * ToString walks page 0 and then page 1 through appendPage, then the input block. appendPage
 * decodes each page's four status bytes into status objects. Each status object colours its own
 * line and the reading it judges. appendLine writes each value wrapped in the colour that
 * Constants picks from the faults and warnings flags.
 */
using System.Runtime.InteropServices;
using System.Text;
using OBDEREN.PRINOMEX.PropertyStuff;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// One event (telemetry loop) of the 3880 fault log, in wire order: for page 0 then page 1
    /// STATUS_VOUT, STATUS_IOUT, STATUS_TEMPERATURE, STATUS_MFR_SPECIFIC, READ_VOUT (Linear 16),
    /// READ_IOUT and READ_TEMPERATURE_1 (Linear 5/11); then STATUS_INPUT, READ_VIN, READ_IIN and
    /// READ_TEMPERATURE_2.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct FaultLogReadLoopObderen3880
    {
        /// <summary>
        /// The struct is filled by marshalling raw bytes with Pack = 1, so field order alone sets
        /// the byte offsets. Reordering, inserting or resizing a field moves every later value,
        /// including page 1's STATUS_VOUT, which must stay at the 10-byte page stride that
        /// FaultLogBlock writes.
        /// </summary>
        RawByte status_vout_p0;
        RawByte status_iout_p0;
        RawByte status_temperature_p0;
        RawByte status_mfr_specific_p0;
        Lin16WordReverse read_vout_p0;
        Lin5_11WordReverse read_iout_p0;
        Lin5_11WordReverse read_temperature_1_p0;
        RawByte status_vout_p1;
        RawByte status_iout_p1;
        RawByte status_temperature_p1;
        RawByte status_mfr_specific_p1;
        Lin16WordReverse read_vout_p1;
        Lin5_11WordReverse read_iout_p1;
        Lin5_11WordReverse read_temperature_1_p1;
        /// <summary>
        /// STATUS_INPUT follows the two per-page blocks, at byte 20 under the same 10-byte stride.
        /// </summary>
        RawByte status_input;
        Lin5_11WordReverse read_vin;
        Lin5_11WordReverse read_iin;
        Lin5_11WordReverse read_temperature_2;

        /// <summary>
        /// A line per value; status lines (and the readings they judge) are coloured by their
        /// faults and warnings.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            appendPage(sb, 0, status_vout_p0, status_iout_p0, status_temperature_p0, status_mfr_specific_p0, read_vout_p0, read_iout_p0, read_temperature_1_p0);
            appendPage(sb, 1, status_vout_p1, status_iout_p1, status_temperature_p1, status_mfr_specific_p1, read_vout_p1, read_iout_p1, read_temperature_1_p1);
            // The input status is decoded once and colours both the STATUS_INPUT line and the VIN
            // and IIN readings.
            StatusInput input = StatusInput.Create(status_input._byteValue);
            appendLine(sb, "STATUS_INPUT", input.ToString(), input.AnyFaults, input.AnyWarns);
            appendLine(sb, "READ_VIN", read_vin.ToString() + " V", input.AnyFaults, input.AnyWarns);
            appendLine(sb, "READ_IIN", read_iin.ToString() + " A", input.AnyFaults, input.AnyWarns);
            // No status byte in the loop judges READ_TEMPERATURE_2, so it is always printed
            // uncoloured.
            appendLine(sb, "READ_TEMPERATURE_2", read_temperature_2.ToString() + " \u00B0C", false, false);
            return sb.ToString();
        }

        private static void appendPage(StringBuilder sb, int page, RawByte statusVout, RawByte statusIout, RawByte statusTemperature, RawByte statusMfr,
            Lin16WordReverse readVout, Lin5_11WordReverse readIout, Lin5_11WordReverse readTemperature)
        {
            // The " (PAGE n)" suffix keeps the two pages' otherwise identical line names apart.
            string p = string.Format(" (PAGE {0})", page);
            StatusVOut vout = StatusVOut.Create(statusVout._byteValue);
            StatusIOut iout = StatusIOut.Create(statusIout._byteValue);
            StatusTemperature temperature = StatusTemperature.Create(statusTemperature._byteValue);
            StatusMfrSpecificObderen3880_Rev2_0 mfr = StatusMfrSpecificObderen3880_Rev2_0.Create(statusMfr._byteValue);
            appendLine(sb, "STATUS_VOUT" + p, vout.ToString(), vout.AnyFaults, vout.AnyWarns);
            appendLine(sb, "STATUS_IOUT" + p, iout.ToString(), iout.AnyFaults, iout.AnyWarns);
            appendLine(sb, "STATUS_TEMPERATURE" + p, temperature.ToString(), temperature.AnyFaults, temperature.AnyWarns);
            appendLine(sb, "STATUS_MFR_SPECIFIC" + p, mfr.ToString(), mfr.AnyFaults, mfr.AnyWarns);
            // Each reading takes the colour of the status byte for the same quantity, so a VOUT
            // fault also highlights READ_VOUT.
            appendLine(sb, "READ_VOUT" + p, readVout.ToString() + " V", vout.AnyFaults, vout.AnyWarns);
            appendLine(sb, "READ_IOUT" + p, readIout.ToString() + " A", iout.AnyFaults, iout.AnyWarns);
            appendLine(sb, "READ_TEMPERATURE_1" + p, readTemperature.ToString() + " \u00B0C", temperature.AnyFaults, temperature.AnyWarns);
        }

        private static void appendLine(StringBuilder sb, string name, string value, bool faults, bool warns)
        {
            sb.Append(name).Append(": ");
            // Only the value is wrapped in the colour; the name and ": " stay plain.
            sb.Append(Constants.WrapWithFormat(Constants.GetStatusFaultsWarns(faults, warns), value)).Append('\n');
        }
    }
}
