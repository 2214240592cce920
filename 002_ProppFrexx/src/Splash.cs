using System.Drawing;
using System.Windows.Forms;

namespace ProppFrexx
{
	// The start-up window: the program's name and version.
	public class Splash : Form
	{
		public Splash()
		{
			FormBorderStyle = FormBorderStyle.None;
			StartPosition = FormStartPosition.CenterScreen;
			ShowInTaskbar = false;
			ClientSize = new Size(360, 120);
			// The label fills the borderless form and uses the form's font family at 14 points.
			Controls.Add(new Label { Text = ProppFrexx_Tagger.ApplicationNameAndVersion, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Font = new Font(Font.FontFamily, 14f) });
		}
	}
}
