using OBDEREN.PRINOMEX.PropertyStuff;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// Holds all static configuration data for a pmbus device
    /// </summary>
    public interface IPmbusDeviceStaticData : IPmbusChannelStaticData
    {
        /// <summary>
        /// Bus address of this page's device.
        /// </summary>
        PmBusAddress Address { get; set; }
    }
}
