/*
 * Holds a list of chip outputs plus one separate master chip output.
 */
using System.Collections.Generic;

namespace PRINOMEX
{
    public class PowerRail
    {
        List<ChipOutput> _chipOutputs;
        ChipOutput _masterOutput;

    }
}
