/*
 * Declares an empty class holding no state, with only a parameterless constructor.
 */
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using OBDEREN.PRINOMEX.PropertyStuff;



namespace PRINOMEX.Domain.Protocols.PmBus
{
    public class DefaultValueMap
    {
        public DefaultValueMap()
        {
        }
    }
}
