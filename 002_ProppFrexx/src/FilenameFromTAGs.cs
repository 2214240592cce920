using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;

namespace ProppFrexx
{
	// Renames the selected files after their TAGs, by a pattern of placeholders (the reverse of TAGsFromFilename).
	public class FilenameFromTAGs : Form
	{
		private readonly TextBox pattern = new TextBox();

		/// <summary>
		/// The OK handler renames every selected file. A file that fails is skipped and the rest
		/// still run.
		/// </summary>
		public FilenameFromTAGs(List<TreeListNode> selection, Explorer explorer)
		{
			Text = "Filename from TAGs";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(420, 95);
			Controls.Add(new Label { Text = string.Format("Pattern ({0} files):", selection.Count), Location = new Point(10, 10), AutoSize = true });
			pattern.SetBounds(10, 30, 400, 20);
			pattern.Text = xP.Ga.Config.TAGToFilenamePattern;
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(250, 60) };
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(335, 60) };
			Controls.Add(pattern);
			Controls.Add(ok);
			Controls.Add(cancel);
			AcceptButton = ok;
			CancelButton = cancel;
			ok.Click += delegate
			{
				// The pattern is stored before renaming, so it is kept even if every rename fails.
				xP.Ga.Config.TAGToFilenamePattern = pattern.Text;
				foreach (TreeListNode node in selection)
				{
					try
					{
						// Nodes without a FileInfo, such as folders, are skipped.
						FileInfo fi = node[AO.ON.bbQ(100404)] as FileInfo;
						if (fi == null)
							continue;
						// A node without an entry gets a temporary one built from its path.
						MediaEntry me = node.Tag as MediaEntry ?? new MediaEntry(fi.FullName, Path.GetFileNameWithoutExtension(fi.FullName), TimeSpan.Zero);
						// Tags are read only for audio files that lack them, so the pattern has
						// values to fill in.
						if (me.TAGs == null && me.IsAudioFile)
							me.GetTagInfo(true, 0);
						string newName = FileComparer.ResolveTAGsToFilename(me, pattern.Text);
						// Null means the input was missing. The same name means there is nothing
						// to move.
						if (string.IsNullOrEmpty(newName) || newName == fi.FullName)
							continue;
						// Creates any folders the pattern introduces. Existing folders are left
						// alone.
						Directory.CreateDirectory(Path.GetDirectoryName(newName));
						// File.Move throws if the target exists. The catch then skips this file.
						File.Move(fi.FullName, newName);
						// the track data files go along with the file, as the Explorer's move takes them
						foreach (string ext in new[] { AO.ON.bbQ(145134), AO.ON.bbQ(13318) })
							if (File.Exists(fi.FullName + ext))
								File.Move(fi.FullName + ext, newName + ext);
					}
					catch
					{
					}
				}
				// the folder of the renamed files is read again (as the Explorer's Refresh does)
				explorer.RefreshFolder();
			};
		}
	}
}
