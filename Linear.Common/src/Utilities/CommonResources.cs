namespace Linear.Common.Utilities
{
	/// <summary>
	/// Strings shared by the library's forms and messages.
	/// </summary>
	public static class CommonResources
	{
		public static string GuiName { get { return "PRINOMEX"; } }
	}
}
