using System.Drawing;
using System.Windows.Forms;

namespace ProppFrexx
{
	// Asks for a name.
	public class NameEdit : Form
	{
		private readonly TextBox name = new TextBox();

		public NameEdit()
		{
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(320, 75);
			name.SetBounds(10, 10, 300, 20);
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(150, 42) };
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(235, 42) };
			Controls.Add(name);
			Controls.Add(ok);
			Controls.Add(cancel);
			// Enter triggers OK and Escape triggers Cancel; each button's DialogResult closes the
			// form and becomes the ShowDialog result.
			AcceptButton = ok;
			CancelButton = cancel;
		}

		public string Title { get { return Text; } set { Text = value; } }
		/// <summary>
		/// Returned exactly as typed, without trimming.
		/// </summary>
		public string NameEditValue { get { return name.Text; } set { name.Text = value; } }
		public int NameMaxLength { get { return name.MaxLength; } set { name.MaxLength = value; } }
	}
}
