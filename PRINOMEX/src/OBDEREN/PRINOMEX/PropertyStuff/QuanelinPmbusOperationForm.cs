using System;
using System.Windows.Forms;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace OBDEREN.PRINOMEX.PropertyStuff
{
    public partial class QuanelinPmbusOperationForm : Form
    {
        public QuanelinPmbusOperationForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads and writes the hosted editor directly; the form keeps no copy of its own.
        /// </summary>
        public eOperation Value
        { 
            get { return quanelinPmbusOperation1.Value; }
            set { quanelinPmbusOperation1.Value = value; }
        }

        /// <summary>
        /// Raised when the user picks an operation.
        /// </summary>
        public event EventHandler ValueChanged
        {
            add { quanelinPmbusOperation1.ValueChanged += value; }
            remove { quanelinPmbusOperation1.ValueChanged -= value; }
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            mEndEdit(); //Post value of change
        }

        /// <summary>
        /// A Form raises no Leave: leaving it deactivates it, and that ends the edit.
        /// </summary>
        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
            mEndEdit();
        }
        
        private void mEndEdit()
        {
            // Hides rather than closes, so the form stays alive and its Value can still be read
            // after focus leaves.
            this.TopLevelControl.Hide();
        }

        private void quanelinPmbusOperation1_Load(object sender, EventArgs e)
        {

        }
    }
}
