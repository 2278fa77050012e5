/*
 * Draws one byte as eight bordered panels in a row, bit 7 leftmost and bit 0 rightmost, painting a
 * panel steel blue when its bit is set and white otherwise.
 */
using System.Drawing;
using System.Windows.Forms;

namespace simpleLT8491
{
    public partial class bytePanelControl : UserControl
    {
        public bytePanelControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Masks each bit with a shift: data 5 sets bits 0 and 2, so only those two panels turn
        /// blue; data is only read, never changed.
        /// </summary>
        public void updatePanel(ref byte data)
        {
            bit0Panel.BackColor = (data & (1 << 0)) > 0 ? Color.SteelBlue : Color.White;
            bit1Panel.BackColor = (data & (1 << 1)) > 0 ? Color.SteelBlue : Color.White;
            bit2Panel.BackColor = (data & (1 << 2)) > 0 ? Color.SteelBlue : Color.White;
            bit3Panel.BackColor = (data & (1 << 3)) > 0 ? Color.SteelBlue : Color.White;
            bit4Panel.BackColor = (data & (1 << 4)) > 0 ? Color.SteelBlue : Color.White;
            bit5Panel.BackColor = (data & (1 << 5)) > 0 ? Color.SteelBlue : Color.White;
            bit6Panel.BackColor = (data & (1 << 6)) > 0 ? Color.SteelBlue : Color.White;
            bit7Panel.BackColor = (data & (1 << 7)) > 0 ? Color.SteelBlue : Color.White;
        }
    }
}
