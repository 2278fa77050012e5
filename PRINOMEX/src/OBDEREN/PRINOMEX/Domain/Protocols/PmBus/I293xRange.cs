/*
 * Exposes a read-only eRange value through a single Range property.
 */
using System;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public interface I293xRange
    {
        eRange Range { get; }
    }
     
}
