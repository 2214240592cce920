using System.Drawing;
using System.Windows.Forms;

namespace ProppFrexx
{
	// The small "please wait" window shown while help is being prepared.
	public class WaitForm1 : Form
	{
		public WaitForm1()
		{
			// Without a border there is no title bar or close box, so only code can close it.
			FormBorderStyle = FormBorderStyle.None;
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			ClientSize = new Size(240, 60);
			Controls.Add(new Label { Text = "Please wait...", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
		}
	}
}
