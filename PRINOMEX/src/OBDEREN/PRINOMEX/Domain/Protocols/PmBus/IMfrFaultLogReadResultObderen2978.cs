/*
 * Fault-log result for the 2978 family, with the same member shape as the 2974 result but its own
 * preamble and loop types.
 */
namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public interface IMfrFaultLogReadResultObderen2978 : IMfrFaultLogReadResult
    {
        FaultLogPreambleObderen2978 Preamble { get; }

        PartialFaultLogReadLoopObderen2978[] Loops { get; }

        string ToTimeTableString();

        byte PositionLast { get; }
    }
}
