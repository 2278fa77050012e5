/*
 * Exposes a persisted project's file name, hierarchy and configuration state, along with a
 * settable version value recorded from disk.
 */
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using OBDEREN.PRINOMEX.Domain;
using OBDEREN.PRINOMEX.Workspace;

namespace PRINOMEX.Persistence
{
    public interface IPersistedProject
    {
        string Filename { get; set; }
        IPersistedProjectHierarchy Hierarchy { get; }
        IProjectConfigState ConfigState { get; }
        ProjectRepository.ePersistedProjectVersion VersionOnDisk { get; set; }
    }
}
