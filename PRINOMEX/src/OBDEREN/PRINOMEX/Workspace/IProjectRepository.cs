/*
 * Declares the singleton project repository. It tracks the chips in the project, loads a project
 * file into a ProjectConfig, and saves a PersistedProject to a file or to a stream. The remaining
 * members export a project as text, production text, SVF and BPM archives, ICT and OEM programming
 * hex, or a programming recipe, or import a text file.
 */
using System.IO;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using Linear.Common;
using Linear.Common.ProjectConfig.V3;
using PRINOMEX.Engine;
using PRINOMEX.Persistence;
using StructureMap;
using StructureMap.Attributes;
using PersistedProject = PRINOMEX.Persistence.PersistedProject;

namespace OBDEREN.PRINOMEX.Workspace
{
    /// <summary>
    /// Explicit values 0 and 1 keep each format's number fixed even if the members are reordered.
    /// </summary>
    public enum StorageFormat
    {
        Binary=0, Xml=1
    }

    [PluginFamily("Default", Scope = InstanceScope.Singleton)]
    public interface IProjectRepository
    {
        IChip[] GetAllChips();
        void RemoveChip(IChip chip);
        void AddNewChip(IChip chip);
        ProjectConfig LoadProject(string filename);
        void SaveProject(PersistedProject p);
        void SaveProjectToStream(PersistedProject p, Stream s);
        void ExportProjectToProductionTextFile(PersistedProject p);
        void ExportProjectToSvfFileArchive(PersistedProject project);
        void ExportProjectToICTProgrammingHexFile(PersistedProject project);
        /// <summary>
        /// This export takes one chip and a caller-supplied StreamWriter, whereas the other exports
        /// take only the project.
        /// </summary>
        void ExportProjectToOEMProgrammingHexStream(PersistedProject p, IChipStructurePersistence chip, StreamWriter sw);
        void ExportProjectToProgrammingRecipeFile(PersistedProject project);
        void ExportProjectToBPMProgrammingHexFileArchive(PersistedProject project);
        void ExportProjectToTextFile(PersistedProject p);
        /// <summary>
        /// Returns a pass flag and writes a description into validity through the ref parameter, so
        /// the caller must pass an assigned string.
        /// </summary>
        bool TestProjectValidity(string filename, ref string validity);
        ProjectConfig ImportTextFile(string s);
    }
}
