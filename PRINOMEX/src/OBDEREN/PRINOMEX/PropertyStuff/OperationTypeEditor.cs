/*
 * Edits an eOperation property in a property grid through a drop-down QuanelinPmbusOperation
 * control, and paints a small colored swatch beside the value. PaintValue maps each value to a
 * background color and a letter. EditValue opens the control, closes the drop-down as soon as the
 * control raises ValueChanged, and returns the control's value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Security.Permissions;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;


namespace OBDEREN.PRINOMEX.PropertyStuff
{
    /// <summary>
    /// Every caller up the stack must hold full trust to use this editor.
    /// </summary>
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public class OperationTypeEditor : UITypeEditor
    {
        /// <summary>
        /// Kept in a field so that ctl_ValueChanged can close the drop-down that EditValue opened.
        /// </summary>
        private IWindowsFormsEditorService mEditorService = null;



        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override void PaintValue(PaintValueEventArgs e)
        {
            eOperation value = (eOperation)e.Value;

            // Any value not listed in the switch keeps this green "1" swatch.
            string text = "1";
            Brush bgBrush = Brushes.LimeGreen;

            // Both margin-low variants share a yellow "m"; margin-high is a yellow "M", and its
            // ignore-faults variant is an orange "M". Both off values show a red "0".
            switch (value)
            {
                case eOperation.SoftOff:
                    bgBrush = Brushes.Red;
                    text = "0";
                    break;
                case eOperation.MarginLowIgnoreFaults:
                    bgBrush = Brushes.Yellow;
                    text = "m";
                    break;
                case eOperation.MarginLow:
                    bgBrush = Brushes.Yellow;
                    text = "m";
                    break;
                case eOperation.MarginHigh:
                    bgBrush = Brushes.Yellow;
                    text = "M";
                    break;
                case eOperation.MarginHighIgnoreFaults:
                    bgBrush = Brushes.Orange;
                    text = "M";
                    break;
                case eOperation.ImmediateOff:
                    bgBrush = Brushes.Red;
                    text = "0";
                    break;
            }

            Brush fgBrush = Brushes.Black;

            e.Graphics.FillRectangle(bgBrush, e.Bounds);

            Font f = new Font("Arial", 8);


            SizeF stringDimensions = e.Graphics.MeasureString(text, f);

            // Centers the text in the bounds: for a box 20 pixels wide starting at 0 and text 6
            // pixels wide, x = 10 - 3 = 7.
            PointF center = new PointF((e.Bounds.Left + e.Bounds.Right) / 2f, (e.Bounds.Top + e.Bounds.Bottom) / 2f);
            PointF center_offset = new PointF(center.X - (stringDimensions.Width / 2f), center.Y - (stringDimensions.Height / 2f));

            e.Graphics.DrawString(text, f, fgBrush, center_offset);
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Any other type is returned untouched, without opening the drop-down.
            if (value.GetType() != typeof(eOperation))
                return value;

            mEditorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (mEditorService != null)
            {
                QuanelinPmbusOperation quanelinPmbusOperation = new QuanelinPmbusOperation();
                quanelinPmbusOperation.Value = (eOperation)value;

                quanelinPmbusOperation.ValueChanged += new EventHandler(ctl_ValueChanged);
                // DropDownControl blocks until the drop-down closes; the handler is detached
                // afterwards so the control keeps no link to this editor.
                mEditorService.DropDownControl(quanelinPmbusOperation);
                quanelinPmbusOperation.ValueChanged -= new EventHandler(ctl_ValueChanged);

                if (value.GetType() == typeof(eOperation))
                    return quanelinPmbusOperation.Value;
            }

            // Without an editor service the value comes back unchanged.
            return value;
        }

        void ctl_ValueChanged(object sender, EventArgs e)
        {
            mEditorService.CloseDropDown();
        }
    }
}
