/*
 * Sender-and-arguments signature used by StatusByteChanged on both device commands and the
 * transport.
 */
namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public delegate void StatusByteEventHandler(object sender, StatusByteEventArgs e);
}
