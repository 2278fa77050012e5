using System.Runtime.InteropServices;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// One telemetry loop of the 2974 fault log, in wire order: the four channels (STATUS_MFR,
    /// STATUS_VOUT, READ_VOUT each; the 2974 status byte has the 2978 layout), then STATUS_INPUT
    /// and READ_VIN. Items are named as in the 2978 loop.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct FaultLogReadLoopObderen2974
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        private ChanStatus[] _chan;
        private VinStatus _vin;

        public IPrintableStatusObject[] Items
        {
            get
            {
                int n = _chan == null ? 0 : _chan.Length;
                IPrintableStatusObject[] items = new IPrintableStatusObject[n + 1];
                for (int i = 0; i < n; i++)
                    items[i] = new PrintableStatusObject(FaultLogReadLoopObderen2978.StatusNames.Vout(i), _chan[i]);
                items[n] = new PrintableStatusObject(FaultLogReadLoopObderen2978.StatusNames.VIN, _vin);
                return items;
            }
        }
    }
}
