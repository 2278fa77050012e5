/*
 * Maps a raw fault-log byte buffer onto a preamble followed by five read-loop records, using
 * sequential layout with Pack = 1 so the fields follow the buffer byte for byte.
 */
using System.Runtime.InteropServices;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct FaultLogObderen3880
    {
        public FaultLogPreambleObderen3880 _preamble;
        public FaultLogReadLoopObderen3880 _faultLogLoop0;
        public FaultLogReadLoopObderen3880 _faultLogLoop1;
        public FaultLogReadLoopObderen3880 _faultLogLoop2;
        public FaultLogReadLoopObderen3880 _faultLogLoop3;
        public FaultLogReadLoopObderen3880 _faultLogLoop4;

        /// <summary>
        /// Builds a new array on each call; because the elements are structs, they are copies, and
        /// changing them leaves this log unchanged.
        /// </summary>
        public FaultLogReadLoopObderen3880[] Loops
        {
            get
            {
                return new FaultLogReadLoopObderen3880[] { _faultLogLoop0, _faultLogLoop1, _faultLogLoop2, _faultLogLoop3, _faultLogLoop4 };
            }
        }

        /// <summary>
        /// Pins the buffer so the garbage collector cannot move it while the struct is copied out,
        /// then frees the pin. The buffer must be at least as long as the struct.
        /// </summary>
        public static FaultLogObderen3880 Create(byte[] buffer)
        {
            FaultLogObderen3880 faultLog;
            GCHandle handle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            faultLog = (FaultLogObderen3880)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(FaultLogObderen3880));
            handle.Free();
            return faultLog;
        }
    }
}
