using System;
using System.Collections.Generic;
using System.IO;

namespace ProppFrexx
{
	// A media library held by another ProppFrexx machine, reached with RemoteMediaLibraryClient.
	// Its file name is the remote prefix followed by "host;port;password;library".
	// Played tracks are fetched into the local storage folder; play statistics are kept here per entry.
	public sealed class MediaLibraryRemote : MediaLibrary
	{
		private readonly RemoteMediaLibraryClient client;
		private readonly string libraryName = string.Empty;
		private readonly List<MediaEntry> tracks = new List<MediaEntry>();
		private readonly Dictionary<string, EntryStatistics> statistics = new Dictionary<string, EntryStatistics>();

		public MediaLibraryRemote(string filename, int maxhistory, bool isAdditionalLibrary, bool dontReload, bool autoWatch, bool clearSongHistoryAtReload)
			: base(filename, maxhistory, isAdditionalLibrary, dontReload, autoWatch, clearSongHistoryAtReload)
		{
			string[] parts = filename.Substring(AO.ON.bbQ(23530).Length).Split(';');
			int port;
			if (parts.Length < 4 || !int.TryParse(parts[1], out port))
				return;
			libraryName = parts[3];
			_name = libraryName;
			client = new RemoteMediaLibraryClient(parts[0], port, parts[2]);
		}

		public string LocalStoragePath => xP.Ga.wuu.RemoteLib_TmpPath;

		public override List<MediaEntry> Tracks => tracks;

		public override int TrackCount => tracks.Count;

		// Lists the remote library's tracks (the remote answers each index with the track's file name).
		public override bool Load(string innerPlaylistName, DateTime? nominalStartDate = default(DateTime?))
		{
			if (client == null)
				return false;
			lock (tracks)
			{
				tracks.Clear();
				MediaLibraryLink link = new MediaLibraryLink(this);
				int count = client.GetTrackCount(libraryName);
				for (int i = 0; i < count; i++)
				{
					string remoteFile = client.GetTrack(libraryName, i);
					if (string.IsNullOrEmpty(remoteFile) || remoteFile.StartsWith("ERROR"))
						continue;
					MediaEntryRemote entry = new MediaEntryRemote(remoteFile, Path.GetFileNameWithoutExtension(remoteFile), TimeSpan.Zero);
					entry._origRemoteFilename = remoteFile;
					entry._mediaLibLink = link;
					tracks.Add(entry);
				}
			}
			return true;
		}

		// Fetches the entry's file from the remote library (it lands in the local storage folder).
		public MediaEntry GetMediaItem(MediaEntryRemote entry)
		{
			return client == null ? null : client.LibGetTrack(libraryName, entry);
		}

		public void UpdateEntryStatistics(string entryId, DateTime playDate, bool planned)
		{
			lock (statistics)
			{
				EntryStatistics stats;
				if (!statistics.TryGetValue(entryId, out stats))
					statistics[entryId] = stats = new EntryStatistics();
				if (!planned)
					stats.Played(playDate);
			}
		}

		public void RemoveEntryStatistics(string entryId)
		{
			lock (statistics)
				statistics.Remove(entryId);
		}

		public EntryStatistics GetEntryStatistics(string entryId)
		{
			lock (statistics)
			{
				EntryStatistics stats;
				return statistics.TryGetValue(entryId, out stats) ? stats : null;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (client != null && disposing)
				client.Dispose();
			base.Dispose(disposing);
		}
	}
}
