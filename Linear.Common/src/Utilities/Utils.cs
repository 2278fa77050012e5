using System.Diagnostics;
using System.Security.Principal;

namespace Linear.Common.Utilities
{
	/// <summary>
	/// Questions about the user and the machine that the updater asks.
	/// </summary>
	public static class Utils
	{
		public static bool UserIsAdmin
		{
			get { return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator); }
		}

		/// <summary>
		/// True only inside the maker's network, where the internal update server is; never here.
		/// </summary>
		public static bool IsInt()
		{
			return false;
		}

		/// <summary>
		/// Opens the address in the user's web browser.
		/// </summary>
		public static void LaunchExternalUrl(string url)
		{
			Process.Start(url);
		}
	}
}
