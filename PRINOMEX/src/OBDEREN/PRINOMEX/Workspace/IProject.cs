using System.Xml.Serialization;

namespace OBDEREN.PRINOMEX.Workspace
{
    /// <summary>
    /// Defines a project
    /// </summary>
    public interface IProject
    {

        /// <summary>
        /// Not serialized; the file name and project folder come from where the file is loaded.
        /// </summary>
        [XmlIgnore]
        string FileName { get; set;}

        string BinaryFolder{ get; set;}

        string FixtureLibraryTypeName{ get; set;}

        string TestFolder { get; set; }

        string Name { get; set;}

        [XmlIgnore]
        string ProjectFolder { get; set; }

        int TimeoutInSeconds { get; set; }
        bool UseCleanAppDomainForEachTest { get; set; }

        string ConfigurationFileName { get; set; }

        string BuildCommandLine { get; set; }
        /// <summary>
        /// Not serialized; only Tags is stored, so TagString is the edit form of that array.
        /// </summary>
        [XmlIgnore]
        string TagString { get; set; }
        string[] Tags { get; set; }

        /// <summary>
        /// Builds its result from ProjectFolder, so both must be set first.
        /// </summary>
        void Save();

        /// <summary>
        /// Combination of The ProjectFolder And TestFolder Properties
        /// </summary>
        string GetTestFolder();


        /// <summary>
        /// Combination of ProjectFolder And BinaryFolder Proeprties
        /// </summary>
        string GetBinaryFolder();

        /// <summary>
        /// Returns the directory of the project file
        /// </summary>
        string GetBaseProjectFolder();
    }
}
