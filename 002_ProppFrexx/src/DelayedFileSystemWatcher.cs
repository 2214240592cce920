using System;
using System.IO;
using System.Threading;

namespace ProppFrexx
{
	// Watches files and reports their changes once, when no further change came for a second
	// (saving a file raises several events in a row).
	public class DelayedFileSystemWatcher : IDisposable
	{
		private FileSystemWatcher watcher;
		private readonly Timer timer;

		public event EventHandler Changed;

		public DelayedFileSystemWatcher()
		{
			// Runs on a thread-pool thread, not the UI thread; created unarmed, the timer waits
			// for an event to set it.
			timer = new Timer(delegate { EventHandler h = Changed; if (h != null) h(this, EventArgs.Empty); });
		}

		public void Start(string path, string filter, bool includeSubdirectories)
		{
			watcher = new FileSystemWatcher(path, filter) { IncludeSubdirectories = includeSubdirectories };
			// Each event pushes the one-shot timer back to a full second, so a burst of events
			// gives a single Changed.
			FileSystemEventHandler changed = delegate { timer.Change(1000, Timeout.Infinite); };
			watcher.Changed += changed;
			watcher.Created += changed;
			watcher.Deleted += changed;
			watcher.Renamed += delegate { timer.Change(1000, Timeout.Infinite); };
			watcher.EnableRaisingEvents = true;
		}

		public void Dispose()
		{
			if (watcher != null)
				watcher.Dispose();
			timer.Dispose();
		}
	}
}
