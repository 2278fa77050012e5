/*
 * Fault-log result for the 2974 family, adding its preamble, partial loop records, a time-table
 * rendering and a position byte.
 */
namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public interface IMfrFaultLogReadResultObderen2974 : IMfrFaultLogReadResult
    {
        FaultLogPreambleObderen2974 Preamble { get; }

        PartialFaultLogReadLoopObderen2974[] Loops { get; }

        string ToTimeTableString();

        byte PositionLast { get; }
    }
}
