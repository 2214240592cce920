using System.Drawing;
using System.Windows.Forms;

namespace ProppFrexx
{
	// A small window telling what a long job is doing; with a Cancel button when the job can stop (_cancelled).
	public class Waiting : Form
	{
		private readonly Label message;
		/// <summary>
		/// Set only by the Cancel button and never reset here. Being volatile, a read on another
		/// thread sees the change.
		/// </summary>
		internal volatile bool _cancelled;

		public Waiting(string caption, string text, bool cancellable = false)
		{
			Text = caption ?? string.Empty;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			ControlBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			// The extra 30 pixels leave room for the Cancel button docked along the bottom.
			ClientSize = new Size(420, cancellable ? 90 : 60);
			message = new Label { Text = text, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };
			Controls.Add(message);
			if (cancellable)
			{
				Button cancel = new Button { Text = "Cancel", Dock = DockStyle.Bottom };
				cancel.Click += delegate { _cancelled = true; };
				Controls.Add(cancel);
			}
		}

		public void SetMessageText(string text)
		{
			message.Text = text;
		}
	}
}
