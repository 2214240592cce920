using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace ProppFrexx
{
	public partial class ProppFrexx_Tagger
	{
		// Members the pieces call under other names.
		internal static void App_UI_ThreadException(object sender, ThreadExceptionEventArgs e) { OnUnhandledException(sender, e); }
		internal static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e) { OnUnhandledException(sender, e); }
		private void Window_KeyDown(object sender, KeyEventArgs e) { FloatForm_KeyDown(sender, e); }
		private void UpdateConfigInternal() { ApplyAudioConfig(); }
		private void AnalyzeLoop() { ClockLoop(TagAnalyzerCancellationTokenSource.Token); }
		private void StopTagAnalyzer() { StopClockTask(); }
		private void tPc(CancellationToken token) { ClockLoop(token); }
		private void nYq() { UpdateClock(); }

		// The busy icon of the status bar (SetBusy from another thread).
		private void UpdateBusyIcon()
		{
			if (IsHandleCreated)
				armIconButton.ImageIndex = _busyCounter > 0 ? 19 : 26;
		}

		// The window's icon: the one of the program file.
		private void LoadIcons()
		{
			try
			{
				Icon icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
				if (icon != null && IsHandleCreated)
					BeginInvoke(new Action(() => Icon = icon));
			}
			catch
			{
			}
		}
	}
}
