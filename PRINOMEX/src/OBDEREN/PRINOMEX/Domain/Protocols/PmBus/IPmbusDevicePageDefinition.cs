/*
 * Editable description of one page whose address can only be read; SyncFromReal takes an
 * IPmbusDevicePage, and Linear16Exponent is settable here.
 */
namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public interface IPmbusDevicePageDefinition
    {
        PmBusAddress Address { get; }

        string Name { get; set; }

        string Description { get; set; }

        int Linear16Exponent { get; set; }

        void SyncFromReal(IPmbusDevicePage devicePage);
    }
}
