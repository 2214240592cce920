// Stand-in for Ookii's VistaFolderBrowserDialog (not served here): the plain Windows Forms folder dialog.
using System.ComponentModel;
using System.Windows.Forms;

namespace ProppFrexx
{
	public class VistaFolderBrowserDialog : Component
	{
		readonly FolderBrowserDialog dialog = new FolderBrowserDialog();

		public string Description { get => dialog.Description; set => dialog.Description = value; }
		public bool ShowNewFolderButton { get => dialog.ShowNewFolderButton; set => dialog.ShowNewFolderButton = value; }
		public string SelectedPath { get => dialog.SelectedPath; set => dialog.SelectedPath = value; }

		public DialogResult ShowDialog(IWin32Window owner) => dialog.ShowDialog(owner);

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				dialog.Dispose();
			base.Dispose(disposing);
		}
	}
}
