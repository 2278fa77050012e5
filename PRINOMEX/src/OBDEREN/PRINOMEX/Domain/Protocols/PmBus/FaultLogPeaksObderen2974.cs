using System.Runtime.InteropServices;
using System.Text;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// Peak values in the 2974 fault log preamble, in wire order: the four channels' VOUT peaks
    /// (Linear 16), their IOUT peaks, then the VIN and temperature peaks (Linear 5/11).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct FaultLogPeaksObderen2974
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        Lin16WordReverse[] mfr_vout_peak;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        Lin5_11WordReverse[] mfr_iout_peak;
        Lin5_11WordReverse mfr_vin_peak;
        Lin5_11WordReverse mfr_temperature_peak;

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            for (int page = 0; mfr_vout_peak != null && page < mfr_vout_peak.Length; page++)
                sb.AppendFormat("MFR_VOUT_PEAK (PAGE {0}): {1} V\n", page, mfr_vout_peak[page].ToString());
            for (int page = 0; mfr_iout_peak != null && page < mfr_iout_peak.Length; page++)
                sb.AppendFormat("MFR_IOUT_PEAK (PAGE {0}): {1} A\n", page, mfr_iout_peak[page].ToString());
            sb.AppendFormat("MFR_VIN_PEAK: {0} V\n", mfr_vin_peak.ToString());
            sb.AppendFormat("MFR_TEMPERATURE_PEAK: {0} \u00B0C\n", mfr_temperature_peak.ToString());
            return sb.ToString();
        }
    }
}
