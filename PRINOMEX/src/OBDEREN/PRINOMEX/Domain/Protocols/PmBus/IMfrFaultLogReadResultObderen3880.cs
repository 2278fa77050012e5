/*
 * Fault-log result for the 3880 family, adding its preamble, its loop records and a fault position
 * byte, with no time-table rendering.
 */
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public interface IMfrFaultLogReadResultObderen3880 : IMfrFaultLogReadResult
    {
        FaultLogPreambleObderen3880 Preamble { get; }

        FaultLogReadLoopObderen3880[] Loops { get; }

        byte PositionFault { get; }
    }
}
