/*
 * Saves a project, and loads one from a location using a supplied factory.
 */
using OBDEREN.PRINOMEX.Domain;

namespace OBDEREN.PRINOMEX.Persistance
{
    public interface IProjectPersist
    {
        void SaveProject(IPmbusProject proj);
        IPmbusProject LoadProject(IProjectLocation location, IProjectFactory factory);
    }
}
