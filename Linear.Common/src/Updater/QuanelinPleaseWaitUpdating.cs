/*
 * A fixed-size window with a progress bar, a byte-count label and a Cancel button. Callers update
 * the progress and the byte counts while a download runs.
 */
using System.Windows.Forms;

namespace Linear.Common.Updater
{
	/// <summary>
	/// Shows the download progress of an update; Cancel closes it with DialogResult.Cancel.
	/// </summary>
	public class QuanelinPleaseWaitUpdating : Form
	{
		private ProgressBar mProgress = new ProgressBar();
		private Label mBytes = new Label();

		public QuanelinPleaseWaitUpdating()
		{
			Text = "Please wait, updating";
			ClientSize = new System.Drawing.Size(320, 90);
			mProgress.SetBounds(10, 10, 300, 20);
			mBytes.SetBounds(10, 35, 300, 20);
			Button cancel = new Button();
			cancel.Text = "Cancel";
			// Setting DialogResult makes a click close a modal dialog with Cancel, with no click
			// handler needed.
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds(235, 60, 75, 23);
			Controls.AddRange(new Control[] { mProgress, mBytes, cancel });
		}

		public int Progress
		{
			// Clamped to 0..100, the progress bar's default range, because values such as 120 or
			// -5 would otherwise throw.
			set { mProgress.Value = System.Math.Max(0, System.Math.Min(100, value)); }
		}

		public void SetByteValues(long transferred, long total)
		{
			mBytes.Text = string.Format("{0} of {1} bytes", transferred, total);
		}
	}
}
