using System.Drawing;
using System.Windows.Forms;

namespace ProppFrexx
{
	// A window showing a text (memoEditMessage) with an OK button.
	public class Info : Form
	{
		public DevExpress.XtraEditors.MemoEdit memoEditMessage;

		public Info()
		{
			memoEditMessage = new DevExpress.XtraEditors.MemoEdit { Dock = DockStyle.Fill };
			// Read-only: the text can be selected but not edited.
			memoEditMessage.Properties.ReadOnly = true;
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
			Controls.Add(memoEditMessage);
			Controls.Add(ok);
			AcceptButton = ok;
			// Enter and Escape both close the window with DialogResult.OK.
			CancelButton = ok;
			ClientSize = new Size(520, 320);
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
		}
	}
}
