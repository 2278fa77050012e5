/*
 * Identification strings of a device; PMBUS_REVISION is read-only while the three manufacturer
 * strings are settable.
 */
namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public interface IPmbusDeviceInventory
    {
        string MFR_ID { get; set; }

        string MFR_MODEL { get; set; }

        string MFR_REVISION { get; set; }

        ePmBusRevision PMBUS_REVISION { get; }
    }
}
