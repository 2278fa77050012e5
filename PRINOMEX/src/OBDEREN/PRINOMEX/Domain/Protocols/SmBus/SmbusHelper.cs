/*
 * Selects a PMBus page by writing the PAGE command with the page's number to the page's device
 * address over its transport's SMBus link, with PEC forced on for that single write.
 */
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace OBDEREN.PRINOMEX.Domain.Protocols.SmBus
{
    public class SmbusHelper
    {
        static PECCalc _pecCalc = new PECCalc();

        public static void WritePage(ISmBusTransport transport, OBDEREN.PRINOMEX.Domain.Protocols.PmBus.IDevicePage page)
        {
            bool oldUsePEC = page.Transport.UsePec;
            try
            {
                page.Transport.UsePec = true;
                page.Transport.SmBusTransport.WriteByte(page.Address, QuanelinPmbusCommand.PAGE, (byte)page.PageRef.PageNum);
            }
            finally
            {
                // The finally restores the earlier PEC setting even when the write throws, so
                // later traffic keeps the caller's choice.
                page.Transport.UsePec = oldUsePEC;
            }
        }
    }
}
