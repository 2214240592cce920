using System;
using System.Threading.Tasks;
using ProppFrexx;

namespace XD
{
	// Reports errors of background tasks nobody waited for like UI errors, on the main window's thread
	// (Main itself adds the UI thread and app domain handlers).
	static class SystemExceptionHandler
	{
		public static void Setup()
		{
			// This event is raised on the finalizer thread, hence the switch to the main form's
			// thread.
			TaskScheduler.UnobservedTaskException += (sender, e) =>
			{
				// Marked as observed so the runtime's escalation policy does not apply. Without a
				// main window handle, the error is dropped.
				e.SetObserved();
				ProppFrexx_Tagger main = ProppFrexx.xP.Ga.MainForm;
				if (main != null && main.IsHandleCreated)
					main.BeginInvoke(new Action(() => ProppFrexx_Tagger.HandleException(e.Exception)));
			};
		}
	}
}
