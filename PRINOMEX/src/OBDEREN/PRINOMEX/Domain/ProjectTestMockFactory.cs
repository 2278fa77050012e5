/*
 * Builds a project around one simulated device system at PMBus address 224, with an empty
 * description and file location. The project definition is derived from those same chips, and the
 * config state is resolved from the StructureMap container.
 */
using System.Collections.Generic;

namespace OBDEREN.PRINOMEX.Domain
{
	public class ProjectTestMockFactory : IProjectFactory
	{
		#region IProjectFactory Members
		public IPmbusProject CreateNew()
		{
			return CreateNew(null);
		}

		public IPmbusProject CreateNew( List<Protocols.PmBus.IChip> systems )
		{
			IPmbusPhysicalChips chips = new PmbusPhysicalChips(
				Protocols.PmBus.QuanelinPmbusSystemFactory.CreateMaxSimulatedDeviceSystem(
					new Protocols.PmBus.PmBusAddress( 224, 0 ) ) );
			return new Project( chips,
				new ProjectDescription(), //empty description
				new ProjectFileLocation() ,//empty location
				ProjectDefinition.CreateFromReal( chips.Chips ),
				StructureMap.ObjectFactory.GetInstance<IProjectConfigState>() );
		}

		#endregion
	}//EoC
}//EoN
