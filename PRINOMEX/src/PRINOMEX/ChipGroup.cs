/*
 * Declares a private list of chips alongside an empty constructor.
 */
using System.Collections.Generic;

using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace PRINOMEX
{
    public class ChipGroup
    {
        List<IChip> _chips;

        public ChipGroup()
        {
        }

    }
}
