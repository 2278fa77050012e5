/*
 * Builds a new PMBus project around a chip list; the parameterless overload passes an empty list.
 * The chips are wrapped first because the project definition is derived from that wrapped
 * collection. The description and file location start new, and the configuration state comes from
 * the StructureMap container.
 */
using System.Collections.Generic;

using OBDEREN.PRINOMEX.Domain;
using OBDEREN.PRINOMEX.PropertyStuff;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

using StructureMap;

namespace OBDEREN.PRINOMEX.Domain {
    public class EmptyProjectFactory : IProjectFactory {
        
        public IPmbusProject CreateNew() {
            return CreateNew(new List<IChip>());
        }

        public IPmbusProject CreateNew(List<IChip> systems) {
            IPmbusPhysicalChips chips = new PmbusPhysicalChips(systems);
            IPmbusProject proj = new Project(
                chips,
                new ProjectDescription(),
                new ProjectFileLocation(),
                ProjectDefinition.CreateFromReal(
                    chips.Chips),
                ObjectFactory.GetInstance<IProjectConfigState>());
            
            return proj;
        }
    }//end class
}
