/*
 * Progress window whose write-only properties push values straight into a message label, a
 * progress bar and a message-count label.
 */
using System.Drawing;
using System.Windows.Forms;

namespace LumiSoft.Net.POP3.Client
{
	/// <summary>
	/// Small progress window that POP3_Session shows while it reads and deletes messages.
	/// </summary>
	public class StatusForm : Form
	{
		private Label       messageLabel = new Label();
		private ProgressBar progressBar  = new ProgressBar();
		private Label       numberLabel  = new Label();
		private int         totalMessages = 0;

		public StatusForm()
		{
			this.messageLabel.Dock = DockStyle.Top;
			this.messageLabel.Text = "Reading Messages";
			this.progressBar.Dock = DockStyle.Top;
			this.numberLabel.Dock = DockStyle.Top;
			// Top-docked controls stack from the last one added, so the screen shows the message,
			// then the bar, then the count.
			this.Controls.Add(this.numberLabel);
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.messageLabel);
			this.ClientSize = new Size(300, 75);
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Status";
		}

		public int ProgressMinValue { set { progressBar.Minimum = value; } }
		public int ProgressMaxValue { set { progressBar.Maximum = value; } }
		/// <summary>
		/// ProgressBar throws ArgumentOutOfRangeException for a value outside Minimum..Maximum, so
		/// set the bounds first.
		/// </summary>
		public int ProgressCurrentValue { set { progressBar.Value = value; } }
		public int TotalMessages { set { totalMessages = value; } }
		/// <summary>
		/// Reads totalMessages when it is set: with TotalMessages 5, CurrentNumber 2 shows "Message
		/// 2 of 5". If TotalMessages isn't set first, it reads "of 0".
		/// </summary>
		public int CurrentNumber { set { numberLabel.Text = "Message " + value + " of " + totalMessages; } }
		public string CurrentNumberString { set { numberLabel.Text = value; } }
		public string Message { set { messageLabel.Text = value; } }
	}
}
