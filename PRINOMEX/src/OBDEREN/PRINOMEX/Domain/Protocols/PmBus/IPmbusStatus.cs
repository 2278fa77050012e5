/*
 * Status access for a page: reads state from the device, exposes channel faults and tests them
 * against a mask.
 */
namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public interface IPmbusStatus
    {
        void ReadStateFromDevice();

        eChannelFaults ChannelFaults { get; }

        bool IsChannelFaulted(eChannelFaults faultMask);
    }
}
