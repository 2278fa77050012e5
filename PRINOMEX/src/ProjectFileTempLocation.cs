/*
 * Project file location whose path is a newly created empty temporary file.
 */
using System.IO;

public class ProjectFileTempLocation : OBDEREN.PRINOMEX.Domain.ProjectFileLocation
{
    public ProjectFileTempLocation() : base(Path.GetTempFileName())
    {
    }
}
