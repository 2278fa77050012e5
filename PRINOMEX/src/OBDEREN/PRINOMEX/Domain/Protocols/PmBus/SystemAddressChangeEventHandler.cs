/*
 * Handler type for IPmbusChipDefinition.SystemAddressChanged, in the usual sender-and-arguments
 * form.
 */
namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public delegate void SystemAddressChangeEventHandler(object sender, SystemAddressChangedEventArgs args);
}
