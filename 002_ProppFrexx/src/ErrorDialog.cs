using System;
using System.Drawing;
using System.Windows.Forms;

namespace ProppFrexx
{
	// Shows an unhandled error; Quit answers Abort (the caller ends the program), Continue answers OK.
	public class ErrorDialog : Form
	{
		public ErrorDialog(Exception exception)
		{
			Text = "Error";
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new Size(520, 320);
			// A null exception shows an empty text box instead of throwing.
			Controls.Add(new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Text = exception == null ? string.Empty : exception.ToString() });
			FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
			Button quit = new Button { Text = "Quit", DialogResult = DialogResult.Abort };
			Button cont = new Button { Text = "Continue", DialogResult = DialogResult.OK };
			buttons.Controls.Add(quit);
			buttons.Controls.Add(cont);
			Controls.Add(buttons);
			AcceptButton = cont;
			// Enter and Escape both mean Continue, so only a click on Quit returns Abort.
			CancelButton = cont;
		}
	}
}
