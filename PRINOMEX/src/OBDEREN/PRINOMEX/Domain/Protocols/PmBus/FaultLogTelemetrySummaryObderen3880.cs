/*
 * Overlays ten telemetry words onto a packed byte layout and formats them as labelled text lines
 * with units. Because the layout is sequential with Pack = 1, the field order is the byte order in
 * the source buffer, so moving a field shifts every later one.
 */
using System.Runtime.InteropServices;
using System.Text;
using Linear.Common.PmbusNumLib;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct FaultLogTelemetrySummaryObderen3880
    {
        /// <summary>
        /// The two output-voltage peaks use Lin16WordReverse, while all the other fields use
        /// Lin5_11WordReverse.
        /// </summary>
        Lin16WordReverse mfr_vout_peak_p0;
        Lin16WordReverse mfr_vout_peak_p1;
        Lin5_11WordReverse mfr_iout_peak_p0;
        Lin5_11WordReverse mfr_iout_peak_p1;
        Lin5_11WordReverse mfr_vin_peak;
        Lin5_11WordReverse read_temperature_1_p0;
        Lin5_11WordReverse read_temperature_1_p1;
        Lin5_11WordReverse read_temperature_2;
        Lin5_11WordReverse mfr_temperature_1_peak_p0;
        Lin5_11WordReverse mfr_temperature_1_peak_p1;

        /// <summary>
        /// Degree sign followed by 'C', appended after each temperature value.
        /// </summary>
        static string _degC = "\u00B0" + "C";

        /// <summary>
        /// Writes one line per field, each ending in "\n", in field order: voltage (V), current
        /// (A), then temperatures.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("MFR_VOUT_PEAK (PAGE 0): {0} V\n", mfr_vout_peak_p0.ToString());
            sb.AppendFormat("MFR_VOUT_PEAK (PAGE 1): {0} V\n", mfr_vout_peak_p1.ToString());
            sb.AppendFormat("MFR_IOUT_PEAK (PAGE 0): {0} A\n", mfr_iout_peak_p0.ToString());
            sb.AppendFormat("MFR_IOUT_PEAK (PAGE 1): {0} A\n", mfr_iout_peak_p1.ToString());
            sb.AppendFormat("MFR_VIN_PEAK: {0} V\n", mfr_vin_peak.ToString());
            sb.AppendFormat("READ_TEMPERATURE_1 (PAGE 0): {0} {1}\n", read_temperature_1_p0.ToString(), _degC);
            sb.AppendFormat("READ_TEMPERATURE_1 (PAGE 1): {0} {1}\n", read_temperature_1_p1.ToString(), _degC);
            sb.AppendFormat("READ_TEMPERATURE_2: {0} {1}\n", read_temperature_2.ToString(), _degC);
            sb.AppendFormat("MFR_TEMPERATURE_1_PEAK (PAGE 0): {0} {1}\n", mfr_temperature_1_peak_p0.ToString(), _degC);
            sb.AppendFormat("MFR_TEMPERATURE_1_PEAK (PAGE 1): {0} {1}\n", mfr_temperature_1_peak_p1.ToString(), _degC);
            return sb.ToString();
        }
    }
}
