/*
 * Implements IFileSystem with direct System.IO calls on the local disk, and StructureMap's
 * Pluggable attribute registers it under the name Default. Each method passes its arguments
 * straight through, so failures surface as the System.IO exceptions.
 */
using System.IO;
using StructureMap;

namespace OBDEREN.PRINOMEX.Persistance
{
    /// <summary>
    /// IFileSystem over the local disk.
    /// </summary>
    [Pluggable("Default")]
    public class FileSystem : IFileSystem
    {
        public void CreateDirectory(string path)
        {
            // Directory.CreateDirectory also creates missing parent folders and does nothing if
            // the folder already exists.
            Directory.CreateDirectory(path);
        }

        public string[] GetSubFolders(string folderPath)
        {
            return Directory.GetDirectories(folderPath);
        }

        public string[] GetFiles(string folderPath, string extensionWithoutPeriod)
        {
            // The pattern is built from the bare extension, so "xml" becomes "*.xml", and only the
            // folder itself is searched.
            return Directory.GetFiles(folderPath, "*." + extensionWithoutPeriod);
        }

        public bool FileExists(string path)
        {
            return File.Exists(path);
        }

        public void WriteStringToFile(string text, string filename)
        {
            File.WriteAllText(filename, text);
        }

        public string ReadStringFromFile(string filename)
        {
            return File.ReadAllText(filename);
        }

        public void DeleteFolder(string folder)
        {
            // The true argument makes the delete recursive, removing every file and subfolder
            // under the folder.
            Directory.Delete(folder, true);
        }

        public void DeleteFile(string filename)
        {
            File.Delete(filename);
        }
    }
}
