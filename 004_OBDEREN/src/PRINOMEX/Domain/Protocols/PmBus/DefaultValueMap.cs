using OBDEREN.PMBus;
using OBDEREN.PRINOMEX.PMBusParser;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using OBDEREN.PRINOMEX.Domain.Pm2.Registry;
using OBDEREN.PRINOMEX.DataFormatsStuff;
using OBDEREN.PRINOMEX.PropertyStuff;



namespace PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// Holds no state or members beyond an empty constructor.
    /// </summary>
    public class DefaultValueMap
    {
        public DefaultValueMap()
        {
        }
    }
}
