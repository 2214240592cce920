using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Un4seen.Bass.AddOn.Tags;

namespace ProppFrexx
{
	// A queue worked off one item after the other by a background thread.
	public abstract class QueueWorker<T> : IDisposable
	{
		/// <summary>
		/// This object is also the lock and the Monitor object for every member here and in
		/// subclasses; any queue access must hold it.
		/// </summary>
		protected readonly Queue<T> queue = new Queue<T>();
		private Thread thread;
		private bool disposed;

		public int Count { get { lock (queue) return queue.Count; } }

		public void Enqueue(T item)
		{
			lock (queue)
			{
				if (disposed)
					return;
				queue.Enqueue(item);
				// The thread is created lazily under the lock and never reset, so there is at most
				// one worker thread per instance. It is a background thread, so it does not keep
				// the process alive.
				if (thread == null)
				{
					thread = new Thread(Run) { IsBackground = true, Priority = ThreadPriority.BelowNormal };
					thread.Start();
				}
				// Wakes Run if it is waiting in Monitor.Wait.
				Monitor.Pulse(queue);
			}
		}

		public void Clear()
		{
			lock (queue) queue.Clear();
		}

		/// <summary>
		/// After this, Enqueue ignores new items and Run returns at its next check. An item already
		/// being processed still finishes.
		/// </summary>
		public void Dispose()
		{
			lock (queue)
			{
				disposed = true;
				queue.Clear();
				Monitor.Pulse(queue);
			}
		}

		private void Run()
		{
			while (true)
			{
				T item;
				lock (queue)
				{
					while (queue.Count == 0 && !disposed)
					{
						// Runs with the queue lock held, each time the queue is found empty, so
						// Enqueue callers block until it returns.
						OnEmpty();
						Monitor.Wait(queue);
					}
					if (disposed)
						return;
					item = queue.Dequeue();
				}
				// Exceptions are swallowed so that one failing item cannot end the thread.
				try { Process(item); }
				catch { }
			}
		}

		protected abstract void Process(T item);

		protected virtual void OnEmpty() { }
	}

	// Reads the TAGs of Explorer nodes' entries in the background and redraws each node when done.
	public class TagReaderWorker : QueueWorker<TreeListNode>
	{
		protected override void Process(TreeListNode node)
		{
			MediaEntry me = node.Tag as MediaEntry;
			if (me == null)
				return;
			me.GetTagInfo(true, 0);
			TreeList tl = node.TreeList;
			// the tag columns are node values: the Explorer sets them from the entry read (as ReadNodeTAGs does)
			(tl?.FindForm() as Explorer)?.UpdatePlaylistTAGs(node);
			// BeginInvoke needs a window handle, and Refresh has to run on the UI thread.
			if (tl != null && tl.IsHandleCreated)
				tl.BeginInvoke(new Action(tl.Refresh));
		}

		// Forgets the queued nodes of a tree list (it is being cleared or closed).
		public void ClearTreeList(TreeList treeList)
		{
			lock (queue)
			{
				// Queue has no remove, so the other nodes are re-enqueued in their original order.
				TreeListNode[] items = queue.ToArray();
				queue.Clear();
				foreach (TreeListNode node in items)
					if (node.TreeList != treeList)
						queue.Enqueue(node);
			}
		}
	}

	// Reads the TAGs of library entries in the background; can save the modified libraries once the queue is empty.
	public class EntryTagReaderWorker : QueueWorker<MediaEntry>
	{
		private volatile bool saveLibsOnEmpty;

		/// <summary>
		/// The pulse makes a waiting Run loop again, so OnEmpty saves even when the queue is
		/// already empty.
		/// </summary>
		public void SetSaveLibsOnEmpty()
		{
			lock (queue)
			{
				saveLibsOnEmpty = true;
				Monitor.Pulse(queue);
			}
		}

		protected override void Process(MediaEntry entry)
		{
			entry.GetTagInfo(true, 0);
		}

		protected override void OnEmpty()
		{
			if (!saveLibsOnEmpty)
				return;
			// Reset before saving, so one request causes one save.
			saveLibsOnEmpty = false;
			List<MediaLibrary> libs;
			// The libraries are copied under the Libraries lock and saved outside it.
			lock (xP.Ga.Libraries)
				libs = new List<MediaLibrary>(xP.Ga.Libraries.Values);
			foreach (MediaLibrary lib in libs)
			{
				if (lib.IsModified)
					lib.Save();
			}
		}
	}

	// Writes TAGs to their files in the background (TAGHelper.SaveTagInfo).
	public class TagWriterWorker : QueueWorker<KeyValuePair<TAG_INFO, SaveMetaDataType>>
	{
		public static void Save(TAG_INFO tags, SaveMetaDataType what)
		{
			if (tags == null)
				return;
			// Without a running writer worker, the file is written on the caller's thread.
			if (ProppFrexx_Tagger.TagWriter != null)
				ProppFrexx_Tagger.TagWriter.Enqueue(new KeyValuePair<TAG_INFO, SaveMetaDataType>(tags, what));
			else
				TAGHelper.SaveTagInfo(tags, tags.filename, what);
		}

		protected override void Process(KeyValuePair<TAG_INFO, SaveMetaDataType> item)
		{
			TAGHelper.SaveTagInfo(item.Key, item.Key.filename, item.Value);
		}
	}

	// Appends time-stamped lines to debug.log in the user folder.
	public class DebugLogWorker : QueueWorker<string>
	{
		protected override void Process(string line)
		{
			// There is a single worker thread, so lines are appended one at a time in queue order.
			// "s" is sortable local time.
			File.AppendAllText(Path.Combine(ProppFrexx_Tagger.AppUserRootDirectory, "debug.log"), DateTime.Now.ToString("s") + " " + line + Environment.NewLine);
		}
	}
}
