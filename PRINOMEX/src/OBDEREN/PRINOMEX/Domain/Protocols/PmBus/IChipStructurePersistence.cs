/*
 * Read-only record of a chip for persistence: its name without address, bus address, identity and
 * page records.
 */
using System;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public interface IChipStructurePersistence
    {
        string NameWithoutAddress { get; }

        PmBusAddress Address { get; }

        IPageStructurePersistence[] DevicePages { get; }

        Guid ChipId { get; }
    }
}
