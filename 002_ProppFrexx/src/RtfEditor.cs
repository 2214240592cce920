using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace ProppFrexx
{
	// Edits a text file kept beside an audio file (rich text when it ends with .rtf); Save writes it back.
	public class RtfEditor : Form
	{
		public RtfEditor(string fileName, bool readOnly)
		{
			// The lowercase comparison makes ".RTF" count as rich text; any other extension is
			// read and written as plain text.
			bool rtf = Path.GetExtension(fileName).ToLower() == ".rtf";
			Text = fileName;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(560, 400);
			RichTextBox box = new RichTextBox { Dock = DockStyle.Fill, ReadOnly = readOnly };
			// A missing file opens empty, and Save then creates it.
			if (File.Exists(fileName))
			{
				if (rtf)
					box.LoadFile(fileName, RichTextBoxStreamType.RichText);
				else
					box.Text = File.ReadAllText(fileName);
			}
			FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
			Button close = new Button { Text = "Close", DialogResult = DialogResult.Cancel };
			Button save = new Button { Text = "Save", DialogResult = DialogResult.OK, Enabled = !readOnly };
			// Writes before the OK result closes the form; disabled when read-only.
			save.Click += delegate
			{
				if (rtf)
					box.SaveFile(fileName, RichTextBoxStreamType.RichText);
				else
					File.WriteAllText(fileName, box.Text);
			};
			buttons.Controls.Add(close);
			buttons.Controls.Add(save);
			Controls.Add(box);
			Controls.Add(buttons);
			CancelButton = close;
		}
	}
}
