using System.Runtime.InteropServices;
using System.Text;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// Peak values in the 2978 fault log preamble, in wire order: the eight channels' VOUT peaks
    /// (Linear 16), then the VIN peak and minimum (Linear 5/11).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct FaultLogPeaksObderen2978
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        Lin16WordReverse[] mfr_vout_peak;
        Lin5_11WordReverse mfr_vin_peak;
        Lin5_11WordReverse mfr_vin_min;

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            for (int page = 0; mfr_vout_peak != null && page < mfr_vout_peak.Length; page++)
                sb.AppendFormat("MFR_VOUT_PEAK (PAGE {0}): {1} V\n", page, mfr_vout_peak[page].ToString());
            sb.AppendFormat("MFR_VIN_PEAK: {0} V\n", mfr_vin_peak.ToString());
            sb.AppendFormat("MFR_VIN_MIN: {0} V\n", mfr_vin_min.ToString());
            return sb.ToString();
        }
    }
}
