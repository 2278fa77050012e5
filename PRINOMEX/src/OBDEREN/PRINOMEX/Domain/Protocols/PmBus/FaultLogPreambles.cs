using System.Xml.Serialization;
using System.Runtime.InteropServices;
using OBDEREN.PRINOMEX.Domain.Protocols.I2C;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// Structure of a fault log preamble for an OBDEREN2974
    /// </summary>
    public struct FaultLogPreambleObderen2974
    {
        /// <summary>
        /// This struct has no StructLayout attribute, so its layout isn't pinned like the others.
        /// </summary>
        public byte _positionLast;
        public FaultLogTimeStamp _sharedTime;
        public FaultLogPeaksObderen2974 _peaks;
    }

    //*************************************************************************
    /// <summary>
    /// Actual structure of a fault log string for a Linear OBDEREN2978
    /// </summary>
    //*************************************************************************  
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct FaultLogPreambleObderen2978
    {
        /// <summary>
        /// Pack = 1 keeps the fields byte-adjacent so the struct matches the raw fault-log bytes;
        /// reordering or adding fields changes that layout.
        /// </summary>
        public byte _positionLast;
        public FaultLogTimeStamp _sharedTime;
        public FaultLogPeaksObderen2978 _peaks;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct FaultLogPreambleObderen3880
    {
        public byte _positionFault;
        public FaultLogTimeStamp _sharedTime;
        public FaultLogTelemetrySummaryObderen3880 _peaks;
    }
}
