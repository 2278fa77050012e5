/*
 * Parses one byte from the command line, in decimal or 0x-prefixed hex, and shows it in a
 * bytePanelControl that fills a form titled with the value in hex and decimal. A missing or
 * unparsable argument prints the usage to standard error and returns 1. Otherwise the form runs
 * until it is closed and 0 is returned.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using simpleLT8491;

namespace BytePanelExample
{
    /// <summary>
    /// Shows the eight bits of a byte in a bytePanelControl.
    /// usage: BytePanelExample.exe BYTE   (decimal, or hex with 0x, e.g. 0x81)
    /// </summary>
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            byte value;
            string text = args.Length > 0 ? args[0] : "";
            // The prefix is matched case-insensitively and stripped before the hex parse. For
            // example "0X81" parses "81" as 129, while "256" or an empty argument fails.
            bool ok = text.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
                ? byte.TryParse(text.Substring(2), NumberStyles.HexNumber, null, out value)
                : byte.TryParse(text, out value);
            if (!ok)
            {
                Console.Error.WriteLine("usage: BytePanelExample.exe BYTE   (0-255, or hex such as 0x81)");
                return 1;
            }

            var panel = new bytePanelControl { Dock = DockStyle.Fill };
            panel.updatePanel(ref value);
            // The form's client area takes the panel's size, so the window fits the bits.
            var form = new Form { Text = string.Format("0x{0:X2} = {0}", value), ClientSize = panel.Size };
            form.Controls.Add(panel);
            Console.WriteLine("Showing 0x{0:X2}; close the window to end.", value);
            Application.Run(form);
            return 0;
        }
    }
}
