/*
 * Result of one fault-log read: success and timeout flags, a warning text, RTF and raw-byte
 * renderings, the log's timestamp and a DateTime for the read.
 */
using System;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public interface IMfrFaultLogReadResult
    {
        bool ReadOK { get; }
        bool TimedOut { get; }

        string WarningMessage { get; }

        string ToRtfString();

        string RawByteBlockString();
        FaultLogTimeStamp TimeStamp { get; }

        DateTime ReadTime { get; }
    }
}
