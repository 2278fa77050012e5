/*
 * Status object that prints with a name and byte count; its ToString(bool) and NumBytes repeat
 * IStatusObject's signatures, so one member satisfies both.
 */
namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public interface IPrintableStatusObject : IStatusObject
    {

        string ToString(bool isHiRes);

        string ToString(bool isHiRes, int itemStartValidIndex, int itemLastValidIndex);

        string Name { get; }

        int NumBytes { get; }

        bool IsHiRes(e8ChannelBitMask mask);
    }
}
