using System.Windows.Forms;

namespace Linear.Common.Hardware
{
	/// <summary>
	/// The DC590 debug window; DC590Library creates it and never shows it.
	/// </summary>
	public class QuanelinDC590DebugForm : Form
	{
	}
}
