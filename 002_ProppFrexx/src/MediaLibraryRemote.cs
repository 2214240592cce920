using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace ProppFrexx
{
	// A media library held by another ProppFrexx machine, reached with RemoteMediaLibraryClient.
	// Its file name is the remote prefix followed by "host;port;password;library[;host2[;port2]]" (host2: the fail-over server).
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
			// The prefix is cut off before splitting. For example, "host;8000;pw;Rock" gives port
			// 8000, library "Rock" and no fail-over host. Fewer than four parts or a non-numeric
			// port leave client null, and the client-backed members then return null, false or
			// nothing.
			string[] parts = filename.Substring(AO.ON.bbQ(23530).Length).Split(';');
			int port;
			if (parts.Length < 4 || !int.TryParse(parts[1], out port))
				return;
			int port2 = 0;
			// A fail-over host with no sixth part, or with an unparsable one, gets port2 0.
			if (parts.Length > 5)
				int.TryParse(parts[5], out port2);
			libraryName = parts[3];
			// _name is the base class's display name, so the library shows under its remote name.
			_name = libraryName;
			client = new RemoteMediaLibraryClient(parts[0], port, parts[2], parts.Length > 4 ? parts[4] : "", port2);
		}

		public string LocalStoragePath { get { return xP.Ga.Config.RemoteLib_TmpPath; } }

		public override List<MediaEntry> Tracks { get { return tracks; } }

		public override int TrackCount { get { return tracks.Count; } }

		// Lists the remote library's tracks (the remote answers each index with the track's record); false when no server answers.
		public override bool Load(string innerPlaylistName, DateTime? nominalStartDate = default(DateTime?))
		{
			if (client == null)
				return false;
			// Readers lock the same list, so they never see it half refilled.
			lock (tracks)
			{
				tracks.Clear();
				int count = client.GetTrackCount(libraryName);
				for (int i = 0; i < count; i++)
				{
					MediaEntryRemote entry = ParseTrack(client.GetTrack(libraryName, i));
					if (entry != null)
						tracks.Add(entry);
				}
			}
			return client.IsConnected;
		}

		// A track record: path, duration in ms, GUID, title, artist, album, genre, year, between the client's string tag separators.
		internal MediaEntryRemote ParseTrack(string record)
		{
			// Error answers and records with fewer than eight fields give null, and Load skips
			// those.
			if (string.IsNullOrEmpty(record) || record.StartsWith("ERROR"))
				return null;
			string[] f = record.Split(new[] { client.STagSeparator }, StringSplitOptions.None);
			if (f.Length < 8)
				return null;
			long ms;
			// An unparsable duration leaves the entry with zero length.
			long.TryParse(f[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out ms);
			MediaEntryRemote entry = new MediaEntryRemote(f[0], f[3], TimeSpan.FromMilliseconds(ms));
			Guid.TryParse(f[2], out entry.GUID);
			entry.Artist = f[4];
			entry.Album = f[5];
			entry.Genre = f[6];
			entry.Year = f[7];
			entry._origRemoteFilename = f[0];
			entry._mediaLibLink = new MediaLibraryLink(this);
			return entry;
		}

		public override MediaEntry GetTrack(int index, bool addToSongHistory)
		{
			MediaEntry me = null;
			lock (tracks)
				if (index >= 0 && index < tracks.Count)
					me = tracks[index];
			if (addToSongHistory)
				AddSongHistory(me);
			return me;
		}

		// Picks are the server's: its record is matched to the listed entry by GUID.
		public override MediaEntry GetTrackSequential(bool checkhistory) { return Picked(client?.GetTrackSequential(libraryName)); }

		public override MediaEntry GetTrackRandom(bool checkhistory, MediaLibraryGetRandomMode randomMode = MediaLibraryGetRandomMode.Random, TimeSpan? targetDuration = default(TimeSpan?))
		{
			return Picked(client?.GetTrackRandom(libraryName, randomMode, targetDuration));
		}

		public override void ResetTrackPointer() { client?.ResetTrackPointer(libraryName); }

		private MediaEntry Picked(string record)
		{
			MediaEntry me = ParseTrack(record);
			if (me == null)
				return null;
			lock (tracks)
				me = tracks.Find(t => t.GUID == me.GUID) ?? me;
			AddSongHistory(me);
			return me;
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
				// A planned play only creates the record; only unplanned plays are passed to
				// Played.
				if (!planned)
					stats.Played(playDate);
			}
		}

		public void RemoveEntryStatistics(string entryId)
		{
			lock (statistics)
				statistics.Remove(entryId);
		}

		/// <summary>
		/// Returns null for an id never updated or since removed.
		/// </summary>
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
