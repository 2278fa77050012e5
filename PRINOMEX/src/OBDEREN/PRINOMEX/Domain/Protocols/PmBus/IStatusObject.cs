/*
 * A status block that reports faults and warnings. It renders itself as text, either whole or over
 * a valid index range, and writes its columns into an ITimeTableRow under a printable parent.
 * IsChannel and NumBytes give its scope and size.
 */
namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public interface IStatusObject
    {
        bool AnyFaults { get; }

        bool AnyWarns { get; }

        void PrintToTimeTable(IPrintableStatusObject parent, ITimeTableRow table, bool hiRes);

        string ToString(bool isHiRes);

        bool IsChannel { get; }

        string PositionLastName(IPrintableStatusObject parent);

        int NumBytes { get; }

        string ToStringValid(bool isHiRes, int itemStartValidIndex, int itemLastValidIndex);
    }
}
