/*
 * Editable description of a chip (address, name, description) with its page definitions and a
 * first-device shortcut. SynchFromReal takes an IPmbusChip, and address changes are reported
 * through the Changing and Changed events, which use this namespace's two delegates.
 */
using System.Collections.Generic;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public interface IPmbusChipDefinition
    {
        PmBusAddress Address { get; set; }

        string Name { get; set; }

        string Description { get; set; }

        IEnumerable<IPmbusDevicePageDefinition> Devices { get; }

        IPmbusDevicePageDefinition FirstDevice { get; }

        void SynchFromReal(IPmbusChip syst);

        event SystemAddressChangeEventHandler SystemAddressChanged;

        event SystemAddressChangingEventHandler SystemAddressChanging;

    }
}
