/*
 * Builds a fixed-size about dialog: a centered label with the executing assembly's title and
 * version above an OK button.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace LumiSoft.Net.POP3.Client
{
	/// <summary>
	/// About dialog: the assembly's title and version.
	/// </summary>
	public class AboutBoxPop : Form
	{
		public AboutBoxPop()
		{
			Assembly assembly = Assembly.GetExecutingAssembly();
			AssemblyTitleAttribute title = (AssemblyTitleAttribute)AssemblyTitleAttribute.GetCustomAttribute(assembly, typeof(AssemblyTitleAttribute));
			Label info = new Label();
			info.Dock = DockStyle.Fill;
			info.TextAlign = ContentAlignment.MiddleCenter;
			info.Text = title.Title + "\r\nVersion " + assembly.GetName().Version;
			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.Dock = DockStyle.Bottom;
			// The Fill label is added before the Bottom button because WinForms docks the
			// last-added control first, which leaves the label the space above the button.
			this.Controls.Add(info);
			this.Controls.Add(ok);
			// Enter presses OK, which closes the dialog when it is shown modally.
			this.AcceptButton = ok;
			this.ClientSize = new Size(260, 110);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "About " + title.Title;
		}
	}
}
