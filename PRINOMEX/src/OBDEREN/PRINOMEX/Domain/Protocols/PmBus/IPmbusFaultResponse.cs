/*
 * Fault response setting tied to one command, Cmd: a retry choice, a shutdown choice and a delay
 * count. Write takes the response to send as its argument, and Read returns a response object.
 */
using OBDEREN.PRINOMEX.PropertyStuff;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public interface IPmbusFaultResponse
    {
        eFaultRetryAction retry { get; set; }
        eFaultShutdownAction action { get; set; }
        int delay_count { get; set; }

        void Write(IPmbusFaultResponse respToWrite);

        IPmbusFaultResponse Read();

        QuanelinPmbusCommand Cmd { get; }
    }
}
