using System.Drawing;
using System.Windows.Forms;

namespace ProppFrexx
{
	// Asks which kinds of an entry's data to remove from the selected files.
	public class RemoveAllSelect : Form
	{
		private readonly CheckBox trackOptions = new CheckBox { Text = "Track options" }, specialElement = new CheckBox { Text = "Special element" },
			hooks = new CheckBox { Text = "Hooks" }, volumePoints = new CheckBox { Text = "Volume points" }, eventEntries = new CheckBox { Text = "Event entries" },
			loopPoints = new CheckBox { Text = "Loop points" }, hotCues = new CheckBox { Text = "Hot cues" };

		public RemoveAllSelect()
		{
			Text = "Remove";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(240, 270);
			int y = 10;
			// Each box sits 28 px below the last, starting at 10, so the seventh starts at 10 + 6
			// × 28 = 178 and ends at 202, above the buttons at 235.
			foreach (CheckBox box in new[] { trackOptions, specialElement, hooks, volumePoints, eventEntries, loopPoints, hotCues })
			{
				box.SetBounds(12, y, 210, 24);
				Controls.Add(box);
				y += 28;
			}
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(70, 235) };
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(155, 235) };
			Controls.Add(ok);
			Controls.Add(cancel);
			// Enter confirms and Esc cancels.
			AcceptButton = ok;
			CancelButton = cancel;
		}

		/// <summary>
		/// All boxes start unchecked; read these only after the dialog returns OK.
		/// </summary>
		public bool TrackOptions { get { return trackOptions.Checked; } }
		public bool SpecialElement { get { return specialElement.Checked; } }
		public bool Hooks { get { return hooks.Checked; } }
		public bool VolumePoints { get { return volumePoints.Checked; } }
		public bool EventEntries { get { return eventEntries.Checked; } }
		public bool LoopPoints { get { return loopPoints.Checked; } }
		public bool HotCues { get { return hotCues.Checked; } }
	}
}
