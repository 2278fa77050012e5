/*
 * Holds a private list of chip groups and has no other members.
 */
using System.Collections.Generic;

namespace PRINOMEX
{
    public class ChipConnections
    {
        private List<ChipGroup> _chipGroups;
    }
}
