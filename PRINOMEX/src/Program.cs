using System;
using System.Windows.Forms;

namespace OBDEREN.PRINOMEX
{
    /// <summary>
    /// The program's start: opens the main form. "--simulate [count]" asks for simulated chips
    /// instead of the chips found on the DC590 bus.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm(ParseSimulateCount(args)));
        }

        /// <summary>
        /// The number of simulated chips asked for on the command line, 0 for the real bus.
        /// </summary>
        public static int ParseSimulateCount(string[] args)
        {
            int i = Array.IndexOf(args, "--simulate");
            if (i < 0)
                return 0;
            int count;
            if (i + 1 < args.Length && int.TryParse(args[i + 1], out count) && count > 0)
                return count;
            return 2;
        }
    }
}
