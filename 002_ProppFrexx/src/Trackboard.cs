using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace ProppFrexx
{
	// A board collecting tracks put aside from the explorers and the web browser; double-click prelistens one.
	// Its layout (the column widths) is kept in a file.
	public class Trackboard : UserControl
	{
		private readonly ListView list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };

		public Trackboard()
		{
			list.Columns.Add("Artist", 120);
			list.Columns.Add("Title", 160);
			list.Columns.Add("Duration", 70);
			list.Columns.Add("File", 240);
			list.DoubleClick += delegate
			{
				// Double-click without a selection does nothing; each Tag is the MediaEntry set in
				// TrackBoardAdd.
				if (list.SelectedItems.Count > 0)
					xP.Ga.MainForm.DoQuickMonitor((MediaEntry)list.SelectedItems[0].Tag, true);
			};
			Controls.Add(list);
		}

		public void TrackBoardAdd(MediaEntry entry)
		{
			if (entry == null)
				return;
			// Null entries are ignored; adding the same entry twice gives two rows.
			ListViewItem item = new ListViewItem(new[] { entry.Artist, entry.Title, PlayerHelper.Duration2String(entry.Duration), entry.Filename }) { Tag = entry };
			list.Items.Add(item);
		}

		public void LoadLayout(string fileName)
		{
			if (!File.Exists(fileName))
				return;
			string[] widths = File.ReadAllLines(fileName);
			// One width per line, in column order. Extra lines are ignored, missing ones keep the
			// defaults; int.Parse throws on a non-numeric line.
			for (int i = 0; i < widths.Length && i < list.Columns.Count; i++)
				list.Columns[i].Width = int.Parse(widths[i]);
		}

		public void SaveLayout(string fileName)
		{
			string[] widths = new string[list.Columns.Count];
			for (int i = 0; i < widths.Length; i++)
				widths[i] = list.Columns[i].Width.ToString();
			File.WriteAllLines(fileName, widths);
		}
	}
}
