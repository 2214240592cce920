using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ProppFrexx
{
	// Lists the loaded media libraries to check some of them (CheckedMediaLibraries after OK).
	public class MediaLibsSelector : Form
	{
		private readonly CheckedListBox list = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };

		public List<MediaLibraryLink> CheckedMediaLibraries;

		public MediaLibsSelector()
		{
			Text = "Media libraries";
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(360, 300);
			foreach (MediaLibrary lib in xP.Ga.Libraries.Values)
				list.Items.Add(new MediaLibraryLink(lib));
			FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
			// With right-to-left flow the first-added Cancel sits rightmost and OK to its left.
			buttons.Controls.Add(cancel);
			buttons.Controls.Add(ok);
			Controls.Add(list);
			Controls.Add(buttons);
			AcceptButton = ok;
			CancelButton = cancel;
			ok.Click += delegate
			{
				// Rebuilt on each OK click, so earlier checks never pile up; it stays null if the
				// dialog closes any other way.
				CheckedMediaLibraries = new List<MediaLibraryLink>();
				foreach (MediaLibraryLink link in list.CheckedItems)
					CheckedMediaLibraries.Add(link);
			};
		}
	}
}
