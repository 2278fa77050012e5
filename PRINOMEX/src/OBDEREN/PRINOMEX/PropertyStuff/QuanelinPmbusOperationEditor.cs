using System;
using System.ComponentModel;
using System.Windows.Forms;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using System.Drawing;

namespace OBDEREN.PRINOMEX.PropertyStuff
{
    public class QuanelinPmbusOperationEditor : ComboBox
    {
        private QuanelinPmbusOperationForm mForm;
        private System.ComponentModel.IContainer components = null;

        public QuanelinPmbusOperationEditor()
        {
            mForm = new QuanelinPmbusOperationForm();
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the selected operation
        /// </summary>
        public eOperation Value
        {
            get { return mForm.Value; }
            set { mForm.Value = value; }
        }

        #region hidden combobox code


        /// <see cref="Control.OnVisibleChanged"/>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            // Becoming visible opens the form at once, so the editor shows the operation form
            // without a click; hiding the editor hides its form.
            if (this.Visible)
            {
                this.OnDropDown(e);
            }
            else
            {
                mForm.Hide();
            }
        }

        /// <summary>
        /// Replaces the ListBox drop-down with the operation form, shown below the control.
        /// </summary> 
        /// <param name="e"><see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnDropDown(EventArgs e)
        {
            // A new form is built on every drop-down, in place of the last one; it starts from
            // the current value, and a click on it hands the chosen operation back through
            // SelectedValueChanged.
            eOperation value = mForm.Value;
            mForm.Dispose();
            mForm = new QuanelinPmbusOperationForm();
            mForm.Value = value;
            mForm.ValueChanged += (s, a) => { mForm.Hide(); OnSelectedValueChanged(a); };
            ((System.Windows.Forms.Form)TopLevelControl).AddOwnedForm(mForm);

            // The form's top-left corner is placed at the control's bottom-left corner, converted
            // to screen coordinates.
            Point p = new Point(this.ClientRectangle.Left, this.ClientRectangle.Bottom);
            p = PointToScreen(p);

            // setup the location of the dropdown
            mForm.Top = p.Y;
            mForm.Left = p.X;

            mForm.Show();


        }

        /// <see cref="Control.Dispose()"/>
        protected override void Dispose(bool disposing)
        {
            // Only managed components are released on explicit dispose, and the base control is
            // always disposed afterwards.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.Name = "QuanelinPmbusOperationEditor";
            this.Size = new System.Drawing.Size(264, 34);
        }
        #endregion
    }
}
