/*
 * Holds two integer references that the constructor leaves at zero.
 */
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace PRINOMEX
{
    public class ChipOutput
    {
        int _chipRef;
        int _outputRef;


        public ChipOutput()
        { }
    }
}
