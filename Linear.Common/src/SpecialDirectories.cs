using System;
using System.IO;
using Linear.Common.Utilities;

namespace Linear.Common
{
	/// <summary>
	/// Paths of the program's own files in the user's application-data folder.
	/// </summary>
	public static class SpecialDirectories
	{
		/// <summary>
		/// Gives the path of the named file in the program's application-data folder; the caller
		/// creates the folder and the file.
		/// </summary>
		public static string CreateAndGetAppDataFile(string fileName)
		{
			string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), CommonResources.GuiName);
			return Path.Combine(dir, fileName);
		}
	}
}
