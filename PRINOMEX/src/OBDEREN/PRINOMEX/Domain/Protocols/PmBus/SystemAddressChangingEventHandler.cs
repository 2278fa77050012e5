/*
 * Handler type for IPmbusChipDefinition.SystemAddressChanging, in the usual sender-and-arguments
 * form.
 */
namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public delegate void SystemAddressChangingEventHandler(object sender, SystemAddressChangingEventArgs args);
}
