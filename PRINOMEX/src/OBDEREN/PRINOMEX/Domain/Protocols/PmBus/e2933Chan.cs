/*
 * Channels V1 to V6 as zero-based indexes, so V4 is 3.
 */
namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public enum e2933Chan
    {
        V1 = 0,
        V2 = 1,
        V3 = 2,
        V4 = 3,
        V5 = 4,
        V6 = 5
    }
}
