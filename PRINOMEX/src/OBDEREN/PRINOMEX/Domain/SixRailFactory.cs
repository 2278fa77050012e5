/*
 * Builds a new PMBus project from a list of chips. It wraps the chips in PmbusPhysicalChips and
 * pairs that with a new description, a location backed by a fresh temporary file, a definition
 * created from the same chips, and a config state resolved from the StructureMap container.
 */
using System.Collections.Generic;
using OBDEREN.PRINOMEX.Domain.Protocols;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;


namespace OBDEREN.PRINOMEX.Domain
{
	public class SixRailFactory : IProjectFactory
	{
        public IPmbusProject CreateNew(List<IChip> systems)
        {
            PmbusPhysicalChips physChip = new PmbusPhysicalChips(systems);
            // Each call creates a new temporary file on disk through the ProjectFileLocation
            // constructor.
            IPmbusProject theProject = new Project(physChip,
                                                 new ProjectDescription(),
                                                 new ProjectFileLocation(),
                                                 ProjectDefinition.CreateFromReal(systems),
                                                 StructureMap.ObjectFactory.GetInstance<IProjectConfigState>());

            return theProject;
        }
	}
}
