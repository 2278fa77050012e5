/*
 * Abstracts file and folder operations behind a StructureMap-resolved interface so that
 * persistence code can use any implementation. GetFiles takes the extension without its leading
 * period, for example "xml".
 */
using StructureMap;

namespace OBDEREN.PRINOMEX.Persistance
{
    [PluginFamily("Default")]
    public interface IFileSystem
    {
        void CreateDirectory(string path);
        string[] GetSubFolders(string folderPath);
        string[] GetFiles(string folderPath, string extensionWithoutPeriod);
        bool FileExists(string path);
        void WriteStringToFile(string text, string filename);
        string ReadStringFromFile(string filename);
        void DeleteFolder(string folder);
        void DeleteFile(string filename);
    }
}
