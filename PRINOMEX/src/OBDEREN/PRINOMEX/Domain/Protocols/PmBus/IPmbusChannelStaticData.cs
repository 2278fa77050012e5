/*
 * Per-channel static setting of the fault group; IPmbusDeviceStaticData extends it with an
 * address.
 */
using OBDEREN.PRINOMEX.PropertyStuff;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public interface IPmbusChannelStaticData
    {
        eChanFaultGroup ChanFaultGroup { get; set; }
    }
}
