namespace simpleLT8491
{
    partial class bytePanelControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.bit7Panel = new System.Windows.Forms.Panel();
            this.bit6Panel = new System.Windows.Forms.Panel();
            this.bit5Panel = new System.Windows.Forms.Panel();
            this.bit4Panel = new System.Windows.Forms.Panel();
            this.bit3Panel = new System.Windows.Forms.Panel();
            this.bit2Panel = new System.Windows.Forms.Panel();
            this.bit1Panel = new System.Windows.Forms.Panel();
            this.bit0Panel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // bit7Panel
            // 
            this.bit7Panel.BackColor = System.Drawing.Color.White;
            this.bit7Panel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.bit7Panel.Location = new System.Drawing.Point(4, 3);
            this.bit7Panel.Name = "bit7Panel";
            this.bit7Panel.Size = new System.Drawing.Size(20, 15);
            this.bit7Panel.TabIndex = 7;
            // 
            // bit6Panel
            // 
            this.bit6Panel.BackColor = System.Drawing.Color.White;
            this.bit6Panel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.bit6Panel.Location = new System.Drawing.Point(25, 3);
            this.bit6Panel.Name = "bit6Panel";
            this.bit6Panel.Size = new System.Drawing.Size(20, 15);
            this.bit6Panel.TabIndex = 6;
            // 
            // bit5Panel
            // 
            this.bit5Panel.BackColor = System.Drawing.Color.White;
            this.bit5Panel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.bit5Panel.Location = new System.Drawing.Point(46, 3);
            this.bit5Panel.Name = "bit5Panel";
            this.bit5Panel.Size = new System.Drawing.Size(20, 15);
            this.bit5Panel.TabIndex = 5;
            // 
            // bit4Panel
            // 
            this.bit4Panel.BackColor = System.Drawing.Color.White;
            this.bit4Panel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.bit4Panel.Location = new System.Drawing.Point(67, 3);
            this.bit4Panel.Name = "bit4Panel";
            this.bit4Panel.Size = new System.Drawing.Size(20, 15);
            this.bit4Panel.TabIndex = 4;
            // 
            // bit3Panel
            // 
            this.bit3Panel.BackColor = System.Drawing.Color.White;
            this.bit3Panel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.bit3Panel.Location = new System.Drawing.Point(88, 3);
            this.bit3Panel.Name = "bit3Panel";
            this.bit3Panel.Size = new System.Drawing.Size(20, 15);
            this.bit3Panel.TabIndex = 3;
            // 
            // bit2Panel
            // 
            this.bit2Panel.BackColor = System.Drawing.Color.White;
            this.bit2Panel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.bit2Panel.Location = new System.Drawing.Point(109, 3);
            this.bit2Panel.Name = "bit2Panel";
            this.bit2Panel.Size = new System.Drawing.Size(20, 15);
            this.bit2Panel.TabIndex = 2;
            // 
            // bit1Panel
            // 
            this.bit1Panel.BackColor = System.Drawing.Color.White;
            this.bit1Panel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.bit1Panel.Location = new System.Drawing.Point(130, 3);
            this.bit1Panel.Name = "bit1Panel";
            this.bit1Panel.Size = new System.Drawing.Size(20, 15);
            this.bit1Panel.TabIndex = 1;
            // 
            // bit0Panel
            // 
            this.bit0Panel.BackColor = System.Drawing.Color.White;
            this.bit0Panel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.bit0Panel.Location = new System.Drawing.Point(151, 3);
            this.bit0Panel.Name = "bit0Panel";
            this.bit0Panel.Size = new System.Drawing.Size(20, 15);
            this.bit0Panel.TabIndex = 0;
            // 
            // bytePanelControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.bit0Panel);
            this.Controls.Add(this.bit1Panel);
            this.Controls.Add(this.bit2Panel);
            this.Controls.Add(this.bit3Panel);
            this.Controls.Add(this.bit4Panel);
            this.Controls.Add(this.bit5Panel);
            this.Controls.Add(this.bit6Panel);
            this.Controls.Add(this.bit7Panel);
            this.Name = "bytePanelControl";
            this.Size = new System.Drawing.Size(176, 21);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel bit7Panel;
        private System.Windows.Forms.Panel bit6Panel;
        private System.Windows.Forms.Panel bit5Panel;
        private System.Windows.Forms.Panel bit4Panel;
        private System.Windows.Forms.Panel bit3Panel;
        private System.Windows.Forms.Panel bit2Panel;
        private System.Windows.Forms.Panel bit1Panel;
        private System.Windows.Forms.Panel bit0Panel;
    }
}
