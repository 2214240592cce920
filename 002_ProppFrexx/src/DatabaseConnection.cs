using System.Drawing;
using System.Windows.Forms;

namespace ProppFrexx
{
	// Asks for a database target: ODBC connect string, table name and base directory.
	public class DatabaseConnection : Form
	{
		private readonly TextBox connectString = new TextBox(), tableName = new TextBox(), baseDirectory = new TextBox();

		public DatabaseConnection()
		{
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			// Height 150 leaves room for the three rows and the buttons at 115.
			ClientSize = new Size(420, 150);
			int y = 10;
			foreach (var row in new[] { ("Connect string:", connectString), ("Table name:", tableName), ("Base directory:", baseDirectory) })
			{
				Controls.Add(new Label { Text = row.Item1, Location = new Point(10, y + 3), AutoSize = true });
				// Rows sit 30 px apart at 10, 40 and 70; labels are 3 px lower to line up with the
				// box text.
				row.Item2.SetBounds(110, y, 300, 20);
				Controls.Add(row.Item2);
				y += 30;
			}
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(250, 115) };
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(335, 115) };
			Controls.Add(ok);
			Controls.Add(cancel);
			// Enter and Esc press these buttons, and their DialogResult closes the dialog when it
			// is shown modally.
			AcceptButton = ok;
			CancelButton = cancel;
		}

		public string Title { get { return Text; } set { Text = value; } }
		public string ConnectString { get { return connectString.Text; } set { connectString.Text = value; } }
		public string TableName { get { return tableName.Text; } set { tableName.Text = value; } }
		public string BaseDirectory { get { return baseDirectory.Text; } set { baseDirectory.Text = value; } }
	}
}
