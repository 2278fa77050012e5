/*
 * Serializable holder of a project file path. The parameterless constructor calls
 * Path.GetTempFileName, which creates an empty temporary file on disk and uses its path; the other
 * constructor takes a given location.
 */
using System.IO;
using System;

namespace OBDEREN.PRINOMEX.Domain
{
    [Serializable]
    public class ProjectFileLocation : IProjectLocation
    {
        private string mURL;


        public string URL
        {
            get { return mURL; }
            set { mURL = value; }
        }
        public ProjectFileLocation()
        {
            mURL = Path.GetTempFileName();
        }

        public ProjectFileLocation(string location)
        {
            URL = location;
        }
    }
}
