/*
 * A Windows Forms user control that lets the user pick one of seven eOperation values by clicking
 * a button, with the buttons split between an On/Off group and a Margin High/Low group. Every
 * button's Click goes to one shared handler. That handler maps the sender back to an operation,
 * stores it, repaints and raises ValueChanged. Setting Value from code stores the operation and
 * moves focus to the matching button, but does not raise the event.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace OBDEREN.PRINOMEX.PropertyStuff
{
    public class QuanelinPmbusOperation : UserControl
    {
        private Button mOn;
        private Button mOff;
        private Button mSoftOff;
        private Button mMarginHighIgnore;
        private Button mMarginHigh;
        private Button mMarginLowIgnore;
        private Button mMarginLow;
        private GroupBox groupBox1;
        private GroupBox groupBox2;

        /// <summary>
        /// Released by Dispose only when disposing is true; InitializeComponent never assigns it,
        /// so it stays null here.
        /// </summary>
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.mOn = new Button();
            this.mOff = new Button();
            this.mSoftOff = new Button();
            this.mMarginHighIgnore = new Button();
            this.mMarginHigh = new Button();
            this.mMarginLowIgnore = new Button();
            this.mMarginLow = new Button();
            this.groupBox1 = new GroupBox();
            this.groupBox2 = new GroupBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // mOn
            // 
            this.mOn.Location = new Point(302, 31);
            this.mOn.Name = "mOn";
            this.mOn.Size = new Size(206, 35);
            this.mOn.TabIndex = 0;
            this.mOn.Text = "ON";
            this.mOn.UseVisualStyleBackColor = true;
            this.mOn.Click += new EventHandler(this.mButtonClick);
            // 
            // mOff
            // 
            this.mOff.Location = new Point(6, 31);
            this.mOff.Name = "mOff";
            this.mOff.Size = new Size(206, 35);
            this.mOff.TabIndex = 1;
            this.mOff.Text = "Immediate Off";
            this.mOff.UseVisualStyleBackColor = true;
            this.mOff.Click += new EventHandler(this.mButtonClick);
            // 
            // mSoftOff
            // 
            this.mSoftOff.Location = new Point(6, 72);
            this.mSoftOff.Name = "mSoftOff";
            this.mSoftOff.Size = new Size(206, 35);
            this.mSoftOff.TabIndex = 2;
            this.mSoftOff.Text = "Soft Off (with Sequencing)";
            this.mSoftOff.UseVisualStyleBackColor = true;
            this.mSoftOff.Click += new EventHandler(this.mButtonClick);
            // 
            // mMarginHighIgnore
            // 
            this.mMarginHighIgnore.Location = new Point(302, 21);
            this.mMarginHighIgnore.Name = "mMarginHighIgnore";
            this.mMarginHighIgnore.Size = new Size(206, 35);
            this.mMarginHighIgnore.TabIndex = 3;
            this.mMarginHighIgnore.Text = "Margin High - Ignore Faults";
            this.mMarginHighIgnore.UseVisualStyleBackColor = true;
            this.mMarginHighIgnore.Click += new EventHandler(this.mButtonClick);
            // 
            // mMarginHigh
            // 
            this.mMarginHigh.Location = new Point(302, 62);
            this.mMarginHigh.Name = "mMarginHigh";
            this.mMarginHigh.Size = new Size(206, 35);
            this.mMarginHigh.TabIndex = 4;
            this.mMarginHigh.Text = "Margin High";
            this.mMarginHigh.UseVisualStyleBackColor = true;
            this.mMarginHigh.Click += new EventHandler(this.mButtonClick);
            // 
            // mMarginLowIgnore
            // 
            this.mMarginLowIgnore.Location = new Point(6, 21);
            this.mMarginLowIgnore.Name = "mMarginLowIgnore";
            this.mMarginLowIgnore.Size = new Size(206, 35);
            this.mMarginLowIgnore.TabIndex = 5;
            this.mMarginLowIgnore.Text = "Margin Low - Ignore Faults";
            this.mMarginLowIgnore.UseVisualStyleBackColor = true;
            this.mMarginLowIgnore.Click += new EventHandler(this.mButtonClick);
            // 
            // mMarginLow
            // 
            this.mMarginLow.Location = new Point(6, 62);
            this.mMarginLow.Name = "mMarginLow";
            this.mMarginLow.Size = new Size(206, 35);
            this.mMarginLow.TabIndex = 6;
            this.mMarginLow.Text = "Margin Low";
            this.mMarginLow.UseVisualStyleBackColor = true;
            this.mMarginLow.Click += new EventHandler(this.mButtonClick);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.mOn);
            this.groupBox1.Controls.Add(this.mOff);
            this.groupBox1.Controls.Add(this.mSoftOff);
            this.groupBox1.Location = new Point(14, 13);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(517, 117);
            this.groupBox1.TabIndex = 7;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "On/Off";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.mMarginHighIgnore);
            this.groupBox2.Controls.Add(this.mMarginHigh);
            this.groupBox2.Controls.Add(this.mMarginLow);
            this.groupBox2.Controls.Add(this.mMarginLowIgnore);
            this.groupBox2.Location = new Point(14, 160);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(517, 108);
            this.groupBox2.TabIndex = 8;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Margin High/Low";
            // 
            // QuanelinPmbusOperation
            // 
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "QuanelinPmbusOperation";
            this.Size = new Size(543, 282);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        public QuanelinPmbusOperation()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Maps each operation to its button. A value outside the seven handled cases throws
        /// ArgumentOutOfRangeException, so the Value setter throws for it too.
        /// </summary>
        private Button mButtonFromValue(eOperation op)
        {
            Button b = null;
            if (op == eOperation.ImmediateOff)
            {
                b = this.mOff;
            }
            else if (op == eOperation.MarginHigh)
            {
                b = this.mMarginHigh;
            }
            else if (op == eOperation.MarginHighIgnoreFaults)
            {
                b = this.mMarginHighIgnore;
            }
            else if (op == eOperation.MarginLow)
            {
                b = this.mMarginLow;
            }
            else if (op == eOperation.MarginLowIgnoreFaults)
            {
                b = this.mMarginLowIgnore;
            }
            else if (op == eOperation.On)
            {
                b = this.mOn;
            }
            else if (op == eOperation.SoftOff)
            {
                b = this.mSoftOff;
            }
            else
            {
                throw new ArgumentOutOfRangeException("op");
            }

            return b;
        }

        public event EventHandler ValueChanged;
        eOperation mValue;

        public eOperation Value
        {
            // The field is assigned before the button lookup, so an unmapped value is kept even
            // though the setter then throws.
            set { mValue = value; mButtonFromValue(value).Focus(); }
            get { return mValue; }
        }

        /// <summary>
        /// Shared Click handler for all seven buttons; a sender that is none of them throws.
        /// </summary>
        private void mButtonClick(object sender, EventArgs e)
        {
            if (sender == mOff)
            {
                mValue = eOperation.ImmediateOff;
            }
            else if (sender == mOn)
            {
                mValue = eOperation.On;
            }
            else if (sender == mSoftOff)
            {
                mValue = eOperation.SoftOff;
            }
            else if (sender == mMarginHigh)
            {
                mValue = eOperation.MarginHigh;
            }
            else if (sender == mMarginHighIgnore)
            {
                mValue = eOperation.MarginHighIgnoreFaults;
            }
            else if (sender == mMarginLow)
            {
                mValue = eOperation.MarginLow;
            }
            else if (sender == mMarginLowIgnore)
            {
                mValue = eOperation.MarginLowIgnoreFaults;
            }
            else
            {
                throw new Exception("invalid sender");
            }

            this.Refresh();
            // Raised only after mValue is set and the control has repainted, so handlers that read
            // Value see the new operation.
            if (ValueChanged != null)
            {
                ValueChanged(this, new EventArgs());
            }
        }
    }
}
