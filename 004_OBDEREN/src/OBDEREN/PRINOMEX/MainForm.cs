using System.Windows.Forms;

namespace OBDEREN.PRINOMEX
{
    /// <summary>
    /// The program's main window.
    /// </summary>
    public class MainForm : Form
    {
        private readonly int mSimulateCount;

        public MainForm(int simulateCount)
        {
            mSimulateCount = simulateCount;
            Text = "PRINOMEX";
            Width = 900;
            Height = 600;
        }
    }
}
