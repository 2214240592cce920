using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace ProppFrexx
{
    public sealed partial class MediaLibraryFile
    {
        // Members the obfuscated pieces call under other names.
        private void KmW(XmlWriter writer, bool addPlaytime, MediaEntry entry, string mediaDirectory, bool writeTagLastRead) { WriteMediaEntry(writer, addPlaytime, entry, mediaDirectory, writeTagLastRead); }
        private bool UmK(FileInfo fi, bool utf8) { return saveas_M3U(fi, utf8); }
        private bool OmB(FileInfo fi, bool utf8) { return saveas_PLS(fi, utf8); }
        private bool TmS(FileInfo fi, bool utf8) { return saveas_ASX(fi, utf8); }
        private bool umg(FileInfo fi) { return saveas_WPL(fi); }
        private bool dm6(FileInfo fi) { return saveas_EXTERN_ALL(fi); }
        private bool umU(FileInfo fi, bool utf8, bool onlyMusic) { return saveas_cue(fi, utf8, onlyMusic); }
        private MediaEntry LoadPFPEntry(XmlReader reader, string directory, string root, ref DateTime timeslot, bool lite) { return ReadTrack(reader, directory, root, ref timeslot, lite); }
        private void blockTAGRead(MediaEntry entry) { EnsureTagInfo(entry); }
        public bool SaveToFile(FileInfo fi) { return Save(fi.FullName); }

        // A save is running (Save does not start a second one).
        private volatile bool nT0;
        /// <summary>
        /// Set for the whole of Rescan. While it is set, OnWatchedChanged does not reload and a
        /// second Rescan returns at once.
        /// </summary>
        private volatile bool _rescanRunning;
        /// <summary>
        /// The rescan loops poll this and stop at their next check. Only CancelRescan sets it.
        /// </summary>
        private volatile bool _rescanCancelled;
        // Set while the library is written in the old format, whose entries get no GUID.
        internal bool CollectingOldFormat;
        // Set on a library that holds a library's song history (MediaLibrary.SaveSongHistory).
        internal bool wmk;

        // Before a filtered pick in a big library: reads the TAGs of up to 500 entries that have none yet.
        private void checkAndRemove500DB()
        {
            // ToList fixes the (at most 500) entries before any TAG is read, so the lazy filter is
            // not re-run while EnsureTagInfo changes them. Null entries are skipped.
            foreach (MediaEntry entry in _tracks.Where(e => e != null && e.TAGs == null).Take(500).ToList())
                EnsureTagInfo(entry);
        }

        #region XML playlists (ASX, SMIL, WPL)
        // The entries of an XML playlist: every element with a "href" (ASX), "src" (SMIL, WPL) or "location" attribute
        // is a track, its "dur" or "duration" attribute (seconds or h:m:s) the length, the title and artist attributes (as write_asx writes them) its names.
        private bool LoadXmlPlaylist()
        {
            FileInfo fi = new FileInfo(Filename);
            if (!fi.Exists)
                return false;
            if (ClearSongHistoryAtReload)
                ClearSongHistory();
            ClearTracks();
            _sumduration = TimeSpan.Zero;
            _effduration = TimeSpan.Zero;
            // Trailing separators are cut, so a root such as "C:\" reaches LocationToFilePath as
            // "C:".
            string localdir = fi.DirectoryName.TrimEnd('\\', '/');
            string rootdir = fi.Directory.Root.ToString().TrimEnd('\\', '/');
            try
            {
                // With no resolver, external DTDs and entities named in the playlist are not
                // fetched.
                XmlDocument doc = new XmlDocument { XmlResolver = null };
                doc.Load(fi.FullName);
                // "*" yields every element at any depth in document order, so nesting does not
                // matter.
                foreach (XmlElement element in doc.GetElementsByTagName("*"))
                {
                    string location = element.GetAttribute("href");
                    if (location.Length == 0)
                        location = element.GetAttribute("src");
                    if (location.Length == 0)
                        location = element.GetAttribute("location");
                    if (location.Length == 0)
                        continue;
                    string filename = PlayerHelper.LocationToFilePath(rootdir, localdir, location);
                    string title = element.GetAttribute(AO.ON.bbQ(17000));
                    // -1 s stands for an unknown length when there is no duration attribute or its
                    // number does not parse.
                    TimeSpan duration = TimeSpan.FromSeconds(-1);
                    string dur = element.GetAttribute("dur");
                    if (dur.Length == 0)
                        dur = element.GetAttribute("duration");
                    double seconds;
                    // TimeSpan.TryParse reads "0:03:25" as 3 min 25 s but "3:25" as 3 h 25 min,
                    // and a failed parse leaves zero, not -1. Otherwise a trailing 's' is cut and
                    // the number is read in invariant culture, so "205.5s" is 205.5 s.
                    if (dur.Contains(":"))
                        TimeSpan.TryParse(dur, out duration);
                    else if (double.TryParse(dur.TrimEnd('s'), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
                        duration = TimeSpan.FromSeconds(seconds);
                    MediaEntry me = new MediaEntry(filename, title.Length > 0 ? title : PlayerHelper.GetFileNameWithoutExtension(filename), duration);
                    if (element.GetAttribute(AO.ON.bbQ(41044)).Length > 0)
                        me.Artist = element.GetAttribute(AO.ON.bbQ(41044));
                    AddEntry(me);
                    _sumduration += me.EffectiveDuration;
                    _effduration += me.EffectivePlaytime;
                }
            }
            catch (Exception e)
            {
                // The tracks were cleared first, so after an error the library keeps only the
                // entries added before it.
                _lastSaveException = e.Message;
                return false;
            }
            RecalculateLibraryDuration();
            _isModified = false;
            _dtLastAccess = DateTime.Now;
            _dtLastRefresh = _dtLastAccess;
            return true;
        }

        private bool LoadASX() { return LoadXmlPlaylist(); }
        private bool LoadSMIL() { return LoadXmlPlaylist(); }
        private bool LoadFPenv() { return LoadXmlPlaylist(); }

        // The WPL writer (saveas_WPL) writes the key/value XML that Wmx reads, with its inner playlists.
        private bool LoadWPPL(string innerPlaylistName) { return Wmx(innerPlaylistName); }
        #endregion

        #region Rescan
        // A folder library: takes in the audio files now in the folder and drops the entries whose file is gone;
        // then reads the TAGs as for a file library.
        private void read_folder(RescanHelper rescanHelper)
        {
            HashSet<string> files = new HashSet<string>(xP.Ga.GetFiles(Filename, true, xP.Ga.Config.ExcludeHiddenFiles, MediaEntry._audioExts.Keys), StringComparer.OrdinalIgnoreCase);
            lock (_tracks)
            {
                // The loop runs backwards so RemoveAt does not shift entries not yet visited.
                // Remove takes each found file out of the set, so only new files remain. URLs and
                // non-audio entries are always kept.
                for (int i = _tracks.Count - 1; i >= 0; i--)
                {
                    if (_tracks[i].IsAudioFile && !_tracks[i].IsURL && !files.Remove(_tracks[i].Filename))
                        _tracks.RemoveAt(i);
                }
            }
            foreach (string file in files)
            {
                if (_rescanCancelled)
                    break;
                AddEntry(new MediaEntry(file, PlayerHelper.GetFileNameWithoutExtension(file), TimeSpan.FromSeconds(-1)));
            }
            read_file(rescanHelper);
        }

        // Re-reads the TAGs of the entries whose file changed since they were read (or all, if forced).
        private void read_file(RescanHelper rescanHelper)
        {
            int numRead = 0, numChanged = 0, numFolderIssues = 0;
            xP.Ga.MainForm.SetBusy(true);
            // Set first so the save below writes the result; a cancel clears it again.
            _isModified = true;
            if (!NeverReadTAGs)
            {
                MediaEntry[] entries;
                // The loop works on a snapshot, so it runs without the lock and entries added or
                // removed meanwhile do not affect it.
                lock (_tracks)
                    entries = _tracks.ToArray();
                foreach (MediaEntry me in entries)
                {
                    if (_rescanCancelled)
                        break;
                    numRead++;
                    if ((!me.IsAudioFile && !me.IsEmbeddedPlaylist) || me.IsURL)
                        continue;
                    FileInfo fileinfo = new FileInfo(me.Filename);
                    if (!fileinfo.Exists)
                    {
                        // A missing file is counted, but its entry is kept.
                        numFolderIssues++;
                        continue;
                    }
                    // Skipped when the file was not written since its TAGs were last read, unless
                    // re-reading is forced.
                    if (fileinfo.LastWriteTime <= me.TAGsLastRead && !rescanHelper.ForceTAGReReading)
                        continue;
                    if (xP.Ga.Config.TAGReadingInBackground)
                        ProppFrexx_ONAIR.TagReader2.Enqueue(me);
                    else
                        EnsureTagInfo(me);
                    numChanged++;
                }
            }
            // A cancelled rescan saves nothing. With background reading and entries still queued,
            // the save waits until the queue is empty. Otherwise the library is saved now if
            // auto-save is supported.
            if (_rescanCancelled)
                _isModified = false;
            else if (xP.Ga.Config.TAGReadingInBackground && ProppFrexx_ONAIR.TagReader2.Count > 0)
                ProppFrexx_ONAIR.TagReader2.SetSaveLibsOnEmpty();
            else if (IsAutoSaveSupported)
                Save();
            xP.Ga.MainForm.SetBusy(false);
            if (_rescanCancelled)
            {
                rescanHelper.ResultCaption = AO.ON.bbQ(37164);
                rescanHelper.ResultMessage = string.Format(AO.ON.bbQ(37202), rescanHelper.LibName);
            }
            else
                rescanHelper.ResultMessage = string.Format(AO.ON.bbQ(37260), rescanHelper.LibName, DateTime.Now - rescanHelper.RescanStarted, numRead, numFolderIssues, numChanged, ProppFrexx_ONAIR.TagReader2.Count > 5 ? AO.ON.bbQ(37496) : string.Empty);
            // Counts the entries read or queued, not all visited.
            rescanHelper.NumTAGsRead = numChanged;
        }
        #endregion

        #region Watching the library's file or folder
        // Reloads the library when its file (or, for a folder library, a file in its folder) changes.
        private void startWatcher()
        {
            // A folder library watches every file below it; a file library watches only its own
            // file.
            if (_isFolderLib)
                _fswatcher.Start(Filename, "*.*", true);
            else
                _fswatcher.Start(Path.GetDirectoryName(Path.GetFullPath(Filename)), Path.GetFileName(Filename), false);
            _fswatcher.Changed += OnWatchedChanged;
        }

        private void stopWatcher()
        {
            // The handler is detached before Dispose. _fswatcher is null afterwards, so a second
            // call would throw.
            _fswatcher.Changed -= OnWatchedChanged;
            _fswatcher.Dispose();
            _fswatcher = null;
        }

        private void OnWatchedChanged(object sender, EventArgs e)
        {
            // No reload while loading, rescanning or saving, so the library's own writes do not
            // reload it.
            if (!IsLoading && !_rescanRunning && !nT0)
                global::xP.Glob.ReloadLibrary(this, false, false, _isFolderLib);
        }
        #endregion
    }
}
