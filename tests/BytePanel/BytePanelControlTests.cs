/*
 * Checks that bytePanelControl shows a byte as eight squares, SteelBlue for a set bit and White
 * for a clear one, ordered by their Left position from bit 7 to bit 0.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using simpleLT8491;
using Xunit;

namespace PRINOMEX.Tests.BytePanel
{
    public class BytePanelControlTests
    {
        [Fact]
        public void UpdatePanelColoursExactlyTheSetBits()
        {
            using (var panel = new bytePanelControl())
            {
                // 0x81 sets bits 7 and 0, the first and last squares.
                byte data = 0x81;
                panel.updatePanel(ref data);
                // Squares are laid out left to right from bit 7 to bit 0.
                var colours = panel.Controls.OfType<Panel>().OrderBy(p => p.Left).Select(p => p.BackColor).ToArray();
                Assert.Equal(8, colours.Length);
                Assert.Equal(Color.SteelBlue, colours[0]);
                Assert.Equal(Color.SteelBlue, colours[7]);
                Assert.All(colours.Skip(1).Take(6), c => Assert.Equal(Color.White, c));

                data = 0x02;
                panel.updatePanel(ref data);
                colours = panel.Controls.OfType<Panel>().OrderBy(p => p.Left).Select(p => p.BackColor).ToArray();
                // 0x02 is bit 1, which is square 7 - 1 = 6; the squares of the previous 0x81 must
                // be white again.
                Assert.Equal(new[] { 6 }, Enumerable.Range(0, 8).Where(i => colours[i] == Color.SteelBlue));
            }
        }
    }
}
