namespace OBDEREN.PRINOMEX.PropertyStuff
{
    partial class QuanelinPmbusOperationForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.quanelinPmbusOperation1 = new QuanelinPmbusOperation();
            this.SuspendLayout();
            // 
            // quanelinPmbusOperation1
            // 
            this.quanelinPmbusOperation1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.quanelinPmbusOperation1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.quanelinPmbusOperation1.Location = new System.Drawing.Point(0, 0);
            this.quanelinPmbusOperation1.Name = "quanelinPmbusOperation1";
            this.quanelinPmbusOperation1.Size = new System.Drawing.Size(543, 286);
            this.quanelinPmbusOperation1.TabIndex = 0;
            this.quanelinPmbusOperation1.Load += new System.EventHandler(this.quanelinPmbusOperation1_Load);
            // 
            // QuanelinPmbusOperationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(543, 286);
            this.Controls.Add(this.quanelinPmbusOperation1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "QuanelinPmbusOperationForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "ClltPmbusOperationForm";
            this.ResumeLayout(false);

        }

        #endregion

        private QuanelinPmbusOperation quanelinPmbusOperation1;
    }
}
