/*
 * Keeps an editable in-memory list of MediaEntry tracks for a library that is either a single
 * library file or a folder, and picks the next track from it in sequence, at random, by a sort
 * order, or to fit a target duration. Tracks come in through AddEntry directly or through
 * AddFiles, which walks files and folders on the caller's thread or on a thread-pool thread, then
 * recalculates the library duration and saves the library or defers the save to the tag reader.
 * Each add, remove and update sets _isModified and clears the cached candidate list that
 * GetTrackRandom builds, so the next pick sees the new contents. _trackpointer is one cursor
 * shared by GetTrackSequential and every GetTrackRandom branch. Changes to the list lock on
 * _tracks, and the cache locks on GetRandomRecentPlaytimes, always taken in that order when both
 * are held.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace ProppFrexx
{
    /// <summary>
    /// Editable media library (song lib, weather lib etc.), supports files and folders
    /// </summary>
    public sealed partial class MediaLibraryFile : MediaLibrary
    {
        /// <summary>
        /// Backing list of all library entries and the lock object for changing it; Dispose sets it
        /// to null, after which TrackCount reports 0.
        /// </summary>
        List<MediaEntry> _tracks;
        /// <summary>
        /// Created only when watching is turned on, in the constructor or through AutoWatch;
        /// Dispose stops it only when it is not null.
        /// </summary>
        DelayedFileSystemWatcher _fswatcher;
        /// <summary>
        /// While true, AddEntry, UpdateEntry and SetEntryIndex leave an empty GUID as it is instead
        /// of assigning a new one.
        /// </summary>
        internal bool LoadingActive;
        /// <summary>
        /// Candidate list built by the last filtered, sorted or target-duration GetTrackRandom call
        /// and reused while the key in GetRandomFilterString stays the same; it also serves as the
        /// lock for itself and its key, and GetTrackRandom replaces the instance when it builds a
        /// new candidate set.
        /// </summary>
        List<MediaEntry> GetRandomRecentPlaytimes;
        /// <summary>
        /// Cache key for GetRandomRecentPlaytimes; an empty string means there is no reusable
        /// cache.
        /// </summary>
        string GetRandomFilterString;
        /// <summary>
        /// targetDuration of the previous GetTrackRandom call, kept so that leaving target-duration
        /// mode can be detected and the cache reset.
        /// </summary>
        TimeSpan? _lastTargetDuration;
        string _auxText;
        /// <summary>
        /// Starts at -1 in the constructor and is not otherwise set in this class.
        /// </summary>
        internal int getrandomrecentSameLibLastIdx;
        bool _auxFlag;
        volatile bool _auxBusy;
        int _auxCounter;

        /// <param name="dontReload">initial or later (re)loading, useful for delaying load for weather and idjcommand libraries (after initial loading of config file)</param>
        public MediaLibraryFile(string filename, int maxhistory, bool isAdditionalLibrary, bool dontReload, bool autoWatch, bool clearSongHistoryAtReload)
            : base(filename, maxhistory, isAdditionalLibrary, dontReload, autoWatch, clearSongHistoryAtReload)
        {
            // The cache list must exist before any add or remove, because each of them locks on
            // it.
            GetRandomRecentPlaytimes = new List<MediaEntry>();
            GetRandomFilterString = string.Empty;

            getrandomrecentSameLibLastIdx = -1;

            // A directory path makes this a folder library; any other path is treated as a library
            // file.
            if (Directory.Exists(filename))
            {
                try
                {
                    System.IO.DirectoryInfo di = new DirectoryInfo(filename);
                    // Name becomes strings.Get(12984) followed by the directory's own name, and
                    // _isFolderLib later lets the add routines queue tag reading for new entries.
                    Name = strings.Get(12984) + di.Name;
                    _isFolderLib = true;
                }
                catch
                {
                    // If DirectoryInfo cannot be built, the raw path is used as the name and
                    // _isFolderLib stays false.
                    Name = filename;
                }
            }
            else
            {
                Name = PlayerHelper.GetFileNameWithoutExtension(filename);
            }

            // An initial capacity of 500 avoids repeated growth while a typical library loads.
            this._tracks = new List<MediaEntry>(500);

            // Without autoWatch no watcher is created, so _fswatcher stays null until AutoWatch is
            // set to true.
            if (autoWatch)
            {
                _fswatcher = new DelayedFileSystemWatcher();
                startWatcher();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Cleanup runs only once, but base.Dispose is called on every call.
            if (!_disposed)
            {
                if (_fswatcher != null)
                {
                    stopWatcher();
                }

                // Clearing and then nulling the list makes TrackCount return 0 and makes GetTrack
                // return null afterwards, because the lock on a null list throws and GetTrack
                // catches it.
                this._tracks.Clear();
                this._tracks = null;

                if (GetRandomRecentPlaytimes != null)
                {
                    // The cache is cleared under its own lock so a pick running concurrently does
                    // not see a half-cleared list.
                    lock (GetRandomRecentPlaytimes)
                    {
                        GetRandomFilterString = string.Empty;
                        GetRandomRecentPlaytimes.Clear();
                    }
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Get the media tracks list. Danger! Not thread-safe! Make sure to use Monitor.lock when using the list.
        /// </summary>
        public override List<MediaEntry> Tracks
        {
            get
            {
                // Returns the live list, not a copy; enumerating it while another thread adds or
                // removes entries throws unless the caller locks on it.
                return (this._tracks);
            }
        }

        /// <summary>
        /// get current number of tracks
        /// </summary>
        public override int TrackCount
        {
            get
            {
                return (this._tracks == null ? 0 : this._tracks.Count);
            }
        }

        /// <summary>
        /// get or set whether to automatically watch the loaded library file/folder(s) for changes.
        /// </summary>
        public override bool AutoWatch
        {
            get { return _autoWatch; }
            set
            {
                // Turning watching off stops the watcher but keeps the instance.
                if (_autoWatch && !value)
                {
                    stopWatcher();
                }

                this._autoWatch = value;

                // A watcher is created and started here only when none exists yet.
                if (_autoWatch && _fswatcher == null)
                {
                    _fswatcher = new DelayedFileSystemWatcher();
                    startWatcher();
                }
            }
        }

        /// <summary>
        /// returns index position of file in library, or -1 if not existant
        /// fileName can either only file name or full path to file
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public override int Contains(string fileName)
        {
            // Linear scan that returns the first matching index. The bare file names are compared
            // first as a cheap filter, and then the full match is tried three ways: the stored
            // path as given, the argument resolved by Path.GetFullPath against the current
            // directory, or, for stored paths that start with strings.Get(20522), the form
            // produced by PlayerHelper.FilePathToLocation. For example, a stored path of
            // C:\a\b.mp3 with the argument b.mp3 passes the name check and matches only if the
            // current directory is C:\a.
            int idx = -1;
            if (!string.IsNullOrEmpty(fileName))
            {
                if (this._tracks != null)
                {
                    // The lock is held for the whole scan; GetTrack locks the same object again,
                    // which Monitor allows on the same thread.
                    lock (this._tracks)
                    {
                        MediaEntry entry;

                        for (int e = 0; e < this._tracks.Count; e++)
                        {
                            // Passing false keeps a lookup from being recorded in the song
                            // history.
                            entry = GetTrack(e, false);

                            if (entry != null)
                            {
                                if (Path.GetFileName(entry.Filename) == Path.GetFileName(fileName))
                                {
                                    if (entry.Filename.Equals(fileName) || entry.Filename.Equals(Path.GetFullPath(fileName))
                                        || (entry.Filename.StartsWith(strings.Get(20522)) && entry.Filename.Equals(PlayerHelper.FilePathToLocation(null, fileName, true, false))))
                                    {
                                        idx = e;

                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return (idx);
        }

        /// <summary>
        /// returns entry position of entry in library, or -1 if not existant.
        /// </summary>
        /// <param name="entry"></param>
        /// <returns></returns>
        public override int Contains(MediaEntry entry)
        {
            if (entry != null && this._tracks != null)
            {
                try
                {
                    // List.IndexOf compares with Equals and runs without taking the lock; any
                    // exception is turned into -1.
                    return (this._tracks.IndexOf(entry));
                }
                catch { }

                return (-1);
            }
            else
                return (-1);
        }

        public int Contains(MediaEntry entry, int startIdx)
        {
            if (entry != null && this._tracks != null)
            {
                try
                {
                    // An out-of-range startIdx makes IndexOf throw, and the catch turns that into
                    // -1.
                    return (this._tracks.IndexOf(entry, startIdx));
                }
                catch { }

                return (-1);
            }
            else
                return (-1);
        }
        public int Contains(MediaEntry entry, int startIdx, int count)
        {
            if (entry != null && this._tracks != null)
            {
                try
                {
                    // If startIdx and count do not describe a valid range of the list, IndexOf
                    // throws and the result is -1.
                    return (this._tracks.IndexOf(entry, startIdx, count));
                }
                catch { }

                return (-1);
            }
            else
                return (-1);
        }

        /// <summary>
        /// adds an entry to the library
        /// </summary>
        /// <param name="entry"></param>
        public override void AddEntry(MediaEntry entry)
        {
            // entry must not be null. It receives a fresh GUID unless it already has one or a load
            // is in progress.
            if (entry.GUID == Guid.Empty && !LoadingActive)
                entry.GUID = Guid.NewGuid();

            // The list lock is taken first and the cache lock inside it, the same order used by
            // the other mutators.
            lock (this._tracks)
            {
                this._tracks.Add(entry);
                _isModified = true;

                // Clearing the cache forces the next filtered or sorted random pick to rebuild its
                // candidates, so that they include the new entry.
                lock (GetRandomRecentPlaytimes)
                {
                    GetRandomFilterString = string.Empty;
                    GetRandomRecentPlaytimes.Clear();
                }
            }
        }

        /// <summary>
        /// adds an entry to the library
        /// </summary>
        /// <param name="entry"></param>
        public override void AddEntry(MediaEntry entry, int index)
        {
            if (entry.GUID == Guid.Empty && !LoadingActive)
                entry.GUID = Guid.NewGuid();

            lock (this._tracks)
            {
                // Out-of-range positions are clamped rather than rejected: with 5 tracks, index 9
                // becomes 5 (append) and index -3 becomes 0.
                if (index < 0)
                    index = 0;
                else if (index > this._tracks.Count)
                    index = this._tracks.Count;

                this._tracks.Insert(index, entry);
                _isModified = true;

                lock (GetRandomRecentPlaytimes)
                {
                    GetRandomFilterString = string.Empty;
                    GetRandomRecentPlaytimes.Clear();
                }
            }
        }

        /// <summary>
        /// adds files/folders (by recursion) to the library
        /// </summary>
        /// <param name="files"></param>
        public override void AddFiles(string[] files, bool sorted, bool asynchronous)
        {
            // A null array does nothing at all, not even a cache reset.
            if (files != null)
            {
                // The cache is cleared before loading starts; each AddEntry call clears it again
                // as entries arrive.
                lock (GetRandomRecentPlaytimes)
                {
                    GetRandomFilterString = string.Empty;
                    GetRandomRecentPlaytimes.Clear();
                }

                // When asynchronous, the call returns at once, and the worker adds entries while
                // other threads may be reading the list.
                if (asynchronous)
                {
                    if (sorted)
                        ThreadPool.QueueUserWorkItem(addFilesSorted, (object)files);
                    else
                        ThreadPool.QueueUserWorkItem(addFiles, (object)files);
                }
                else
                {
                    if (sorted)
                        addFilesSorted(files);
                    else
                        addFiles(files);
                }
            }
        }
        /// <summary>
        /// Adapter that matches the WaitCallback signature used by ThreadPool.QueueUserWorkItem.
        /// </summary>
        private void addFilesSorted(object o)
        {
            string[] files = o as string[];
            addFilesSorted(files);
        }
        /// <summary>
        /// Adds each given path: folders are expanded into their audio files and ordered by SortBy,
        /// and single files are added as they are. Then the library duration is recalculated, the
        /// busy indicator is reset and the library is saved or its save is deferred.
        /// </summary>
        private void addFilesSorted(IEnumerable<string> o)
        {
            if (o != null)
            {
                // The busy indicator is set before the outer try, and the outer catch lets the
                // SetBusy(false) below still run after a failure.
                AppGlobals.Main.BusyIndicator.SetBusy(true);

                try
                {
                    foreach (string filename in o)
                    {
                        if (Directory.Exists(filename))
                        {
                            try
                            {
                                // AppGlobals.Main.GetFiles receives the folder, the pattern
                                // strings.Get(11562), the hidden-file setting and the audio
                                // extension keys, and returns FileInfo objects.
                                List<System.IO.FileInfo> fileInfos = AppGlobals.Main.GetFiles(filename, strings.Get(11562), true, AppGlobals.Main.Settings.ExcludeHiddenFiles, MediaEntry._audioExts.Keys);

                                // CompareBy.Random shuffles the folder's files; every other SortBy
                                // value sorts them with a FileComparer.
                                if (SortBy == FileComparer.CompareBy.Random)
                                    FileComparer.Shuffle(fileInfos);
                                else
                                    fileInfos.Sort(new FileComparer(SortBy));

                                foreach (FileInfo fi in fileInfos)
                                {
                                    string fileNameNoExt = PlayerHelper.GetFileNameWithoutExtension(fi.Name);

                                    // Files whose name without extension ends in
                                    // strings.Get(37586) or strings.Get(37628) are skipped.
                                    if (!fileNameNoExt.EndsWith(strings.Get(37586)) && !fileNameNoExt.EndsWith(strings.Get(37628)))
                                    {
                                        // The initial playtime is TimeSpan.Zero when
                                        // ForceTAGReading is on and minus one second otherwise.
                                        MediaEntry me = new MediaEntry(fi.FullName, fileNameNoExt, AppGlobals.Main.Settings.ForceTAGReading ? TimeSpan.Zero : TimeSpan.FromSeconds(-1d));

                                        // DefaultMediaEntryType replaces the entry type only when
                                        // a default is set (0 or greater) and the entry still has
                                        // type 0.
                                        if (this.DefaultMediaEntryType >= 0 && me.EntryType == 0)
                                        {
                                            me.EntryType = this.DefaultMediaEntryType;
                                        }

                                        // Only entries that MediaEntry reports as audio files are
                                        // added.
                                        if (me.IsAudioFile)
                                        {
                                            this.AddEntry(me);

                                            // Only folder libraries queue tag reading, and only
                                            // when one of the two folder-library settings is on,
                                            // tags are not already read up front by
                                            // ForceTAGReading, and NeverReadTAGs is false.
                                            if (_isFolderLib)
                                            {
                                                if (AppGlobals.Main.Settings.ForceTAGReadingFolderLibs || AppGlobals.Main.Settings.PLS_KeepPFPwithFolderLibs)
                                                {
                                                    if (!AppGlobals.Main.Settings.ForceTAGReading && !NeverReadTAGs)
                                                        ProppFrexx_ONAIR.TagReader2.Enqueue(me);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            // A single path ending in strings.Get(37668) is skipped; otherwise it
                            // gets the same entry handling as a file found in a folder.
                            if (!filename.EndsWith(strings.Get(37668)))
                            {
                                MediaEntry me = new MediaEntry(filename, PlayerHelper.GetFileNameWithoutExtension(filename), AppGlobals.Main.Settings.ForceTAGReading ? TimeSpan.Zero : TimeSpan.FromSeconds(-1d));

                                if (this.DefaultMediaEntryType >= 0 && me.EntryType == 0)
                                {
                                    me.EntryType = this.DefaultMediaEntryType;
                                }

                                if (me.IsAudioFile)
                                {
                                    this.AddEntry(me);

                                    if (_isFolderLib)
                                    {
                                        if (AppGlobals.Main.Settings.ForceTAGReadingFolderLibs || AppGlobals.Main.Settings.PLS_KeepPFPwithFolderLibs)
                                        {
                                            if (!AppGlobals.Main.Settings.ForceTAGReading && !NeverReadTAGs)
                                                ProppFrexx_ONAIR.TagReader2.Enqueue(me);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch
                {
                }

                // The duration total is recalculated once after all adds, not once per entry.
                RecalculateLibraryDuration();

                _isModified = true;

                AppGlobals.Main.BusyIndicator.SetBusy(false);
            }

            // This step runs even when o is null, but then only if the library was already
            // modified.
            if (this._tracks != null && _isModified)
            {
                // While tags are still being read, the save is handed to the tag reader to do when
                // its queue empties, so the saved library includes the tag results.
                if (ProppFrexx_ONAIR.TagReader2.Count > 0)  // still reading tag infos
                {
                    ProppFrexx_ONAIR.TagReader2.SetSaveLibsOnEmpty();
                }
                else
                {
                    // Without pending tag reads, only folder libraries or libraries that support
                    // auto-save are saved here.
                    if (IsFolderLib || this.IsAutoSaveSupported)
                        Save();
                }
            }
        }

        /// <summary>
        /// Adapter that matches the WaitCallback signature used by ThreadPool.QueueUserWorkItem.
        /// </summary>
        private void addFiles(object o)
        {
            string[] files = o as string[];
            addFiles(files);
        }
        /// <summary>
        /// Works the same way as addFilesSorted, except that each folder's files are added in the
        /// order GetFiles returns them, with no sorting or shuffling.
        /// </summary>
        private void addFiles(IEnumerable<string> o)
        {
            if (o != null)
            {
                AppGlobals.Main.BusyIndicator.SetBusy(true);

                try
                {

                    foreach (string filename in o)
                    {
                        if (Directory.Exists(filename))
                        {
                            try
                            {
                                // AppGlobals.Main.GetFiles receives the folder, the pattern
                                // strings.Get(11562), the hidden-file setting and the audio
                                // extension keys.
                                List<System.IO.FileInfo> fileInfos = AppGlobals.Main.GetFiles(filename, strings.Get(11562), true, AppGlobals.Main.Settings.ExcludeHiddenFiles, MediaEntry._audioExts.Keys);

                                foreach (FileInfo fi in fileInfos)
                                {
                                    string fileNameNoExt = PlayerHelper.GetFileNameWithoutExtension(fi.Name);

                                    // Files whose name without extension ends in
                                    // strings.Get(37586) or strings.Get(37628) are skipped.
                                    if (!fileNameNoExt.EndsWith(strings.Get(37586)) && !fileNameNoExt.EndsWith(strings.Get(37628)))
                                    {
                                        // The initial playtime is TimeSpan.Zero when
                                        // ForceTAGReading is on and minus one second otherwise.
                                        MediaEntry me = new MediaEntry(fi.FullName, fileNameNoExt, AppGlobals.Main.Settings.ForceTAGReading ? TimeSpan.Zero : TimeSpan.FromSeconds(-1d));

                                        // The library default type applies only when one is set (0
                                        // or greater) and the entry still has type 0.
                                        if (this.DefaultMediaEntryType >= 0 && me.EntryType == 0)
                                        {
                                            me.EntryType = this.DefaultMediaEntryType;
                                        }

                                        if (me.IsAudioFile)
                                        {
                                            this.AddEntry(me);

                                            // Tag reading is queued only for folder libraries
                                            // whose settings ask for it, and only when tags are
                                            // not forced up front and not disabled.
                                            if (_isFolderLib)
                                            {
                                                if (AppGlobals.Main.Settings.ForceTAGReadingFolderLibs || AppGlobals.Main.Settings.PLS_KeepPFPwithFolderLibs)
                                                {
                                                    if (!AppGlobals.Main.Settings.ForceTAGReading && !NeverReadTAGs)
                                                        ProppFrexx_ONAIR.TagReader2.Enqueue(me);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            // A single path ending in strings.Get(37668) is skipped.
                            if (!filename.EndsWith(strings.Get(37668)))
                            {
                                MediaEntry me = new MediaEntry(filename, PlayerHelper.GetFileNameWithoutExtension(filename), AppGlobals.Main.Settings.ForceTAGReading ? TimeSpan.Zero : TimeSpan.FromSeconds(-1d));

                                if (this.DefaultMediaEntryType >= 0 && me.EntryType == 0)
                                {
                                    me.EntryType = this.DefaultMediaEntryType;
                                }

                                if (me.IsAudioFile)
                                {
                                    this.AddEntry(me);

                                    if (_isFolderLib)
                                    {
                                        if (AppGlobals.Main.Settings.ForceTAGReadingFolderLibs || AppGlobals.Main.Settings.PLS_KeepPFPwithFolderLibs)
                                        {
                                            if (!AppGlobals.Main.Settings.ForceTAGReading && !NeverReadTAGs)
                                                ProppFrexx_ONAIR.TagReader2.Enqueue(me);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch
                {
                }

                // The library duration is recalculated once after all adds.
                RecalculateLibraryDuration();
                
                _isModified = true;

                AppGlobals.Main.BusyIndicator.SetBusy(false);
            }

            // The library is saved now, or the save is deferred to the tag reader while its queue
            // is not empty.
            if (this._tracks != null && _isModified)
            {
                if (ProppFrexx_ONAIR.TagReader2.Count > 0)  // still reading tag infos
                {
                    ProppFrexx_ONAIR.TagReader2.SetSaveLibsOnEmpty();
                }
                else
                {
                    if (IsFolderLib || this.IsAutoSaveSupported)
                        Save();
                }
            }
        }

        /// <summary>
        /// removes an entry from the library
        /// </summary>
        /// <param name="index"></param>
        public override void RemoveEntry(int index)
        {
            // Indices outside 0 to TrackCount - 1 are ignored without an error.
            if (index >= 0 && index < this.TrackCount)
            {
                lock (this._tracks)
                {
                    this._tracks.RemoveAt(index);

                    // Keeps _trackpointer on the same track after the removal: with the pointer at
                    // 5 and index 3 removed, it becomes 4. With the pointer at 3 and index 3
                    // removed, it becomes 2, so the next sequential step lands on the track that
                    // followed the removed one. A pointer at 0 is never decremented, so it cannot
                    // go negative.
                    if (this._trackpointer > 0 && this._trackpointer >= index)
                        this._trackpointer--;

                    _isModified = true;

                    lock (GetRandomRecentPlaytimes)
                    {
                        GetRandomFilterString = string.Empty;
                        GetRandomRecentPlaytimes.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// removes an entry from the library
        /// </summary>
        /// <param name="entry"></param>
        public override void RemoveEntry(MediaEntry entry)
        {
            if (entry != null)
            {
                lock (this._tracks)
                {
                    // The index is needed before removal to adjust _trackpointer; Remove then
                    // deletes that same first occurrence.
                    int index = this._tracks.IndexOf(entry);

                    if (index >= 0)
                    {
                        this._tracks.Remove(entry);

                        // The same pointer adjustment as the index overload: the pointer is
                        // decremented when it is above 0 and at or after the removed position.
                        if (this._trackpointer > 0 && this._trackpointer >= index)
                            this._trackpointer--;

                        _isModified = true;

                        lock (GetRandomRecentPlaytimes)
                        {
                            GetRandomFilterString = string.Empty;
                            GetRandomRecentPlaytimes.Clear();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// update an existing entry of the library
        /// </summary>
        /// <param name="newEntry"></param>
        public override void UpdateEntry(int index, MediaEntry newEntry)
        {
            // The entry at index is replaced in place; _trackpointer is unchanged because the list
            // length stays the same. newEntry must not be null.
            if (index >= 0 && index < this.TrackCount)
            {
                if (newEntry.GUID == Guid.Empty && !LoadingActive)
                    newEntry.GUID = Guid.NewGuid();

                lock (this._tracks)
                {
                    this._tracks[index] = newEntry;
                    _isModified = true;

                    lock (GetRandomRecentPlaytimes)
                    {
                        GetRandomFilterString = string.Empty;
                        GetRandomRecentPlaytimes.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Moves an existing entry to a new position; an entry that is not in the list is not
        /// inserted.
        /// </summary>
        public override void SetEntryIndex(MediaEntry entry, int index)
        {
            if (entry == null)
                return;

            if (entry.GUID == Guid.Empty && !LoadingActive)
                entry.GUID = Guid.NewGuid();

            lock (this._tracks)
            {
                int curindex = this._tracks.IndexOf(entry);

                if (curindex >= 0)
                {
                    // The entry is removed first, so the clamp below uses the shortened count: in
                    // a list of 4, moving the first entry to index 10 clamps to 3, which is the
                    // last slot.
                    this._tracks.RemoveAt(curindex);

                    curindex = index;
                    if (curindex < 0)
                        curindex = 0;
                    else
                    if (curindex >= this._tracks.Count)
                        curindex = this._tracks.Count;

                    this._tracks.Insert(curindex, entry);
                }

                // _isModified is set even when the entry was not found, and neither _trackpointer
                // nor the random cache is touched.
                _isModified = true;
            }
        }

        /// <summary>
        /// get track by position
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public override MediaEntry GetTrack(int index, bool addToSongHistory)
        {
            // Any failure returns null: an out-of-range index, a list set to null by Dispose, or
            // an error while adding to the history.
            MediaEntry me = null;
            try
            {
                lock (this._tracks)
                {
                    me = this._tracks[index];
                }

                // The history is updated outside the list lock, so only the read itself holds the
                // lock.
                if (addToSongHistory)
                    AddSongHistory(me);
            }
            catch
            {
            }
            return (me);
        }

        /// <summary>
        /// get next track (alphabetically sequential)
        /// </summary>
        /// <returns></returns>
        public override MediaEntry GetTrackSequential(bool checkhistory)
        {
            return GetTrackSequential(checkhistory, null);
        }

        /// <summary>
        /// get next track (alphabetically sequential)
        /// </summary>
        /// <returns></returns>
        public override MediaEntry GetTrackSequential(bool checkhistory, FilterHelper filter)
        {
            // Walks the list from _trackpointer with wraparound and returns the first entry that
            // passes the optional filter and, when requested, the song history check. It returns
            // null after more than count attempts, or as soon as a read fails.
            MediaEntry entry = null;
            bool success = false;
            int maxtune = 0;
            int count = TrackCount;

            if (count > 0)
            {
                DateTime dt = DateTime.Now;

                // With a filter and more than 200 entries that are not built in,
                // checkAndRemove500DB runs before the search.
                if (filter != null && this.Tracks.Count(ii => !ii.IsBuiltInEntry) > 200)
                    checkAndRemove500DB();

                while (!success)
                {
                    // maxtune counts attempts. With count 3, a fourth failed attempt ends the
                    // search, so each track is tried at least once.
                    maxtune++;

                    // The cursor advances before reading, so a call never repeats the track that
                    // the previous call returned; at the end of the list it wraps, for example
                    // from 2 to 0 when there are 3 tracks.
                    this._trackpointer++;
                    if (this._trackpointer >= this.TrackCount)
                        this._trackpointer = 0;

                    lock (this._tracks)
                    {
                        try
                        {
                            entry = this._tracks[this._trackpointer];
                        }
                        catch (Exception ee)
                        {
                            entry = null;
                            if (ProppFrexx_ONAIR.DebugLogger != null)
                                ProppFrexx_ONAIR.DebugLogger.Enqueue(string.Format(strings.Get(25210), this.Name, this._trackpointer, this.TrackCount, ee.Message));
                        }
                    }

                    if (entry != null)
                    {
                        // blockTAGRead runs on the candidate before the filter is checked.
                        blockTAGRead(entry);

                        success = true;

                        // DoMatch's second argument is true only while
                        // MediaEntryComparer._suppressCompareTAGReading is 0 or less.
                        if (filter != null)
                            success = filter.DoMatch(entry, MediaEntryComparer._suppressCompareTAGReading <= 0);

                        if (success)
                        {
                            if (checkhistory)
                                success = CheckSongHistory(entry, false);
                            else
                                success = true;
                        }

                        // Stops once attempts exceed the count captured at the start of the call,
                        // and returns null after logging the filter expression or
                        // strings.Get(25520) when there is no filter.
                        if (!success && maxtune > count)
                        {
                            entry = null;

                            if (ProppFrexx_ONAIR.DebugLogger != null)
                                ProppFrexx_ONAIR.DebugLogger.Enqueue(string.Format(strings.Get(37696), Name, filter != null ? filter.FilterExpression : strings.Get(25520), count));

                            break;
                        }
                    }
                    else
                        break;
                }

                if (entry != null)
                {
                    // Only a found entry is recorded in the history, sets the last-access time and
                    // counts as a hit.
                    AddSongHistory(entry);

                    this._dtLastAccess = DateTime.Now;

                    // Searches that take more than 3 seconds are logged.
                    if ((this._dtLastAccess - dt).TotalSeconds > 3)
                    {
                        if (ProppFrexx_ONAIR.DebugLogger != null)
                            ProppFrexx_ONAIR.DebugLogger.Enqueue(string.Format(strings.Get(25532), Name, filter != null ? filter.FilterExpression : strings.Get(25520), (this._dtLastAccess - dt).TotalSeconds));
                    }

                    // The hit counter wraps to 0 just before overflow, so it goes from
                    // int.MaxValue to 1.
                    if (this._trackhits == int.MaxValue)
                        this._trackhits = 0;
                    this._trackhits++;
                }
            }

            return (entry);
        }

        /// <summary>
        /// get random track
        /// </summary>
        /// <returns></returns>
        public override MediaEntry GetTrackRandom(bool checkhistory, MediaLibraryGetRandomMode randomMode = MediaLibraryGetRandomMode.Random, TimeSpan? targetDuration = null)
        {
            return GetTrackRandom(checkhistory, null, randomMode, targetDuration, false);
        }

        /// <summary>
        /// get random track
        /// </summary>
        /// <returns></returns>
        public override MediaEntry GetTrackRandom(bool checkhistory, FilterHelper filter, MediaLibraryGetRandomMode randomMode = MediaLibraryGetRandomMode.Random, TimeSpan? targetDuration = null, bool checkGlobalHistory = false)
        {
            // Chooses one of two paths. With a filter, a non-Random mode or a target duration, it
            // builds or reuses a cached candidate list and picks from it; otherwise it picks at
            // random from all tracks. sseq holds the chosen index, and it is copied into
            // _trackpointer when the pick succeeds.
            MediaEntry entry = null;
            bool success = false;
            int sseq = 0;

            //target duration mode ended -> reset list
            if (_lastTargetDuration.HasValue && !targetDuration.HasValue)
            {
                // When the previous call had a target duration and this one has none, the cache
                // built for that duration is dropped and the cursor restarts at 0.
                lock (GetRandomRecentPlaytimes)
                {
                    GetRandomFilterString = string.Empty;
                    GetRandomRecentPlaytimes.Clear();
                    this._trackpointer = 0;
                }
            }

            _lastTargetDuration = targetDuration;

            if (TrackCount > 0)
            {
                DateTime dt = DateTime.Now;

                if (filter != null || randomMode != MediaLibraryGetRandomMode.Random || targetDuration.HasValue)
                {
                    // Candidate lists over more than 200 entries that are not built in first run
                    // checkAndRemove500DB.
                    if (this.Tracks.Count(ii => !ii.IsBuiltInEntry) > 200)
                        checkAndRemove500DB();

                    List<MediaEntry> entries = new List<MediaEntry>(filter != null ? 100 : this.TrackCount);

                    // The cache key joins the mode name, the target duration and the filter
                    // expression. For example, LeastTimesPlayed with 00:03:30 and filter X gives
                    // "LeastTimesPlayed00:03:30X", so any change to one of the three triggers a
                    // rebuild.
                    string sfilter = randomMode.ToString();
                    if (targetDuration.HasValue)
                        sfilter += targetDuration.ToString();

                    if (filter != null)
                        sfilter += filter.FilterExpression;

                    // On a cache hit, the candidates are copied into a local list and the cursor
                    // moves one step forward, wrapping to 0 after the last candidate.
                    if (GetRandomFilterString == sfilter && GetRandomFilterString != string.Empty && GetRandomRecentPlaytimes != null && GetRandomRecentPlaytimes.Count > 0)
                    {
                        lock (GetRandomRecentPlaytimes)
                        {
                            entries.AddRange(GetRandomRecentPlaytimes);

                            _trackpointer++;
                            if (_trackpointer >= entries.Count)
                                _trackpointer = 0;
                        }
                    }
                    else
                    {
                        // With a filter, every track is tested without taking the list lock, and a
                        // track whose test throws is simply left out.
                        if (filter != null)
                        {
                            try
                            {
                                for (int idx = 0; idx < this._tracks.Count; idx++)
                                {
                                    try
                                    {
                                        MediaEntry me = this._tracks[idx];

                                        if (filter.DoMatch(me, MediaEntryComparer._suppressCompareTAGReading <= 0))
                                            entries.Add(me);
                                    }
                                    catch { }
                                }
                            }
                            catch { }
                        }
                        else
                            entries.AddRange(this.Tracks);

                        // A fresh seed is set for MediaEntryComparer before any sort.
                        MediaEntryComparer._compareRandomSeed = AppGlobals.Main.NextRandom(100) + 1;

                        // Target-duration lists are sorted by playtime, and LeastTimesPlayed and
                        // LeastRecentlyPlayed lists by their criteria; each sort resets the cursor
                        // to 0. A failing sort is ignored and the list keeps its order. A filtered
                        // pure-Random list keeps the track order.
                        if (targetDuration.HasValue)
                        {
                            try
                            {
                                entries.Sort(new MediaEntryComparer(MediaEntryComparer.CompareBy.Playtime));
                            }
                            catch
                            { }

                            _trackpointer = 0;
                        }
                        else if (randomMode == MediaLibraryGetRandomMode.LeastTimesPlayed)
                        {
                            try
                            {
                                entries.Sort(new MediaEntryComparer(MediaEntryComparer.CompareBy.LeastTimesPlayed));
                            }
                            catch
                            { }

                            _trackpointer = 0;
                        }
                        else if (randomMode == MediaLibraryGetRandomMode.LeastRecentlyPlayed)
                        {
                            try
                            {
                                entries.Sort(new MediaEntryComparer(MediaEntryComparer.CompareBy.LeastRecentlyPlayed));
                            }
                            catch
                            { }

                            _trackpointer = 0;
                        }

                        // The built list itself becomes the cache, not a copy, so the in-place
                        // RemoveRange below also shortens the cached list.
                        lock (GetRandomRecentPlaytimes)
                        {
                            GetRandomFilterString = sfilter;
                            GetRandomRecentPlaytimes = entries;
                        }
                    }


                    int fitems = entries.Count;

                    if (fitems > 0)
                    {
                        if (ProppFrexx_ONAIR.DebugLogger != null)
                            ProppFrexx_ONAIR.DebugLogger.Enqueue(string.Format(strings.Get(25646), Name, this._trackpointer, fitems, sfilter, targetDuration));

                        // The fit check needs at least two candidates; the list is sorted by
                        // ascending playtime, so the first entry is the shortest and the last is
                        // the longest.
                        if (targetDuration.HasValue && fitems > 1)
                        {
                            TimeSpan firstSong = entries[0].EffectivePlaytime;
                            TimeSpan lastSong = entries[fitems - 1].EffectivePlaytime;

                            if (targetDuration.Value > lastSong)   //list is sorted ascending, check if longest track (last) fits in
                            {
                                // When the target exceeds the longest track by at least the
                                // shortest one, a long track plus another one fits, so the
                                // shortest two thirds are dropped. For example, with 10 tracks of
                                // 2:00 to 4:00 and a target of 7:00, 7:00 - 4:00 >= 2:00,
                                // RemoveRange(0, 6) runs, and the pick is random among the 4
                                // longest tracks.
                                if (targetDuration.Value.Subtract(lastSong) >= firstSong)
                                {
                                    if (ProppFrexx_ONAIR.DebugLogger != null)
                                        ProppFrexx_ONAIR.DebugLogger.Enqueue(string.Format(strings.Get(25822), Name, targetDuration, firstSong, lastSong, fitems));

                                    randomMode = MediaLibraryGetRandomMode.Random;

                                    entries.RemoveRange(0, 2 * fitems / 3);
                                    fitems = entries.Count;

                                    targetDuration = null;
                                }
                                else if (targetDuration.Value > firstSong.Add(firstSong))
                                {
                                    if (ProppFrexx_ONAIR.DebugLogger != null)
                                        ProppFrexx_ONAIR.DebugLogger.Enqueue(string.Format(strings.Get(26038), Name, targetDuration, firstSong, lastSong, fitems));

                                    randomMode = MediaLibraryGetRandomMode.Random;

                                    // Only the count is reduced, not the list, so the random
                                    // branch draws indices from the first fitems entries.
                                    fitems = fitems / 3;
                                    if (fitems < 1)
                                        fitems = 1;

                                    targetDuration = null;
                                }
                                else
                                {
                                    if (ProppFrexx_ONAIR.DebugLogger != null)
                                        ProppFrexx_ONAIR.DebugLogger.Enqueue(string.Format(strings.Get(26256), Name, targetDuration, firstSong, lastSong, fitems));

                                    // Otherwise the target is at most twice the shortest track,
                                    // and the pick is random among all candidates. For example, a
                                    // target of 4:10 with tracks of 2:10 to 4:00.
                                    randomMode = MediaLibraryGetRandomMode.Random;

                                    targetDuration = null;
                                }
                            }
                            else if (targetDuration.Value < firstSong)   //list is sorted ascending, check if target duration is smaller than the first song in list 
                            {
                                if (ProppFrexx_ONAIR.DebugLogger != null)
                                    ProppFrexx_ONAIR.DebugLogger.Enqueue(string.Format(strings.Get(26038), Name, targetDuration, firstSong, lastSong, fitems));

                                randomMode = MediaLibraryGetRandomMode.Random;

                                fitems = fitems / 3;
                                if (fitems < 1)
                                    fitems = 1;

                                targetDuration = null;
                            }
                        }

                        // This runs only when the target lies between the shortest and longest
                        // playtimes. The scan goes forward from the cursor through at most fitems
                        // positions and skips tracks more than one second shorter than the target,
                        // so the first accepted track is the shortest one that fills it. For
                        // example, with a 180-second target, a 170-second track is skipped (170 <
                        // 179) and a 179.5-second track is taken.
                        if (targetDuration.HasValue)
                        {
                            for (int idx2 = fitems; idx2 > 0; idx2--)
                            {
                                if (_trackpointer >= fitems)
                                    _trackpointer = 0;

                                success = false;

                                try
                                {
                                    entry = entries[_trackpointer];
                                }
                                catch (Exception ee)
                                {
                                    entry = null;
                                    if (ProppFrexx_ONAIR.DebugLogger != null)
                                        ProppFrexx_ONAIR.DebugLogger.Enqueue(string.Format(strings.Get(26460), Name, sseq, fitems, ee.Message));
                                }

                                if (entry != null)
                                {
                                    blockTAGRead(entry);

                                    if (entry.EffectivePlaytime.TotalSeconds < targetDuration.Value.TotalSeconds - 1)
                                    {
                                        _trackpointer++;
                                    }
                                    else
                                    {
                                        success = true;

                                        if (checkhistory)
                                            success = CheckSongHistory(entry, checkGlobalHistory);

                                        if (success)
                                            break;

                                        _trackpointer++;
                                    }
                                }
                                else
                                {
                                    if (fitems <= 1)
                                        break;

                                    _trackpointer++;
                                }
                            } //for
                        
                            // The cursor is copied into sseq so that the success block below
                            // writes it back unchanged.
                            sseq = _trackpointer;

                            // No track both fills the target and passes the history check, so null
                            // is returned.
                            if (!success)
                            {
                                entry = null;
                                if (ProppFrexx_ONAIR.DebugLogger != null)
                                    ProppFrexx_ONAIR.DebugLogger.Enqueue(string.Format(strings.Get(37858), Name, sfilter, fitems, targetDuration));
                            }
                        }                        
                        else if (randomMode != MediaLibraryGetRandomMode.Random)
                        {
                            // For the sorted modes, the candidates are walked from the cursor in
                            // sort order, and the first one that passes the history check is
                            // taken.
                            int maxtune = fitems;

                            while (!success)
                            {
                                if (_trackpointer >= fitems)
                                    _trackpointer = 0;

                                try
                                {
                                    entry = entries[_trackpointer];
                                }
                                catch (Exception ee)
                                {
                                    entry = null;
                                    if (ProppFrexx_ONAIR.DebugLogger != null)
                                        ProppFrexx_ONAIR.DebugLogger.Enqueue(string.Format(strings.Get(26460), Name, this._trackpointer, fitems, ee.Message));
                                }

                                if (entry != null)
                                {
                                    blockTAGRead(entry);

                                    if (checkhistory)
                                        success = CheckSongHistory(entry, checkGlobalHistory);
                                    else
                                        success = true;
                                }
                                else if (fitems <= 1)
                                    break;

                                maxtune--;

                                // After fitems attempts, the current entry is accepted even though
                                // it failed the history check, so a non-empty list always yields a
                                // track.
                                if (!success && maxtune <= 0)
                                {
                                    success = true;

                                    if (ProppFrexx_ONAIR.DebugLogger != null)
                                        ProppFrexx_ONAIR.DebugLogger.Enqueue(string.Format(strings.Get(26726), randomMode, Name, sfilter, fitems));

                                    break;
                                }

                                // The cursor moves only on failure, so it stays on the chosen
                                // track, and the next cached call steps past it at the cache hit
                                // above.
                                if (!success)
                                    _trackpointer++;
                            }

                            sseq = _trackpointer;

                            // Once the cursor reaches the last candidate or the attempts run out,
                            // the cache is dropped, so the next call rebuilds and re-sorts the
                            // list with current play data.
                            if (_trackpointer >= fitems - 1 || maxtune <= 0)
                            {
                                lock (GetRandomRecentPlaytimes)
                                {
                                    GetRandomFilterString = string.Empty;
                                    GetRandomRecentPlaytimes.Clear();
                                }
                            }
                        }
                        else
                        {
                            // Random pick among the first fitems candidates. The first three
                            // checked entries use random indices. From the fourth on, a failed
                            // history check switches to stepping forward from the last index with
                            // wraparound. After fitems attempts, the last entry read is accepted
                            // regardless of history.
                            bool useRnd = true;
                            int maxtune = fitems;
                            int minTotalHits = 3;

                            while (!success)
                            {
                                if (useRnd)
                                    sseq = _random.Next(fitems);
                                else
                                {
                                    sseq += 1;

                                    if (sseq >= fitems)
                                        sseq = 0;
                                }

                                try
                                {
                                    entry = entries[sseq];
                                }
                                catch (Exception ee)
                                {
                                    entry = null;
                                    if (ProppFrexx_ONAIR.DebugLogger != null)
                                        ProppFrexx_ONAIR.DebugLogger.Enqueue(string.Format(strings.Get(26460), Name, sseq, fitems, ee.Message));
                                }

                                if (entry != null)
                                {
                                    blockTAGRead(entry);

                                    if (checkhistory)
                                        success = CheckSongHistory(entry, checkGlobalHistory);
                                    else
                                        success = true;

                                    //switch from random to sequential search after a few misses
                                    minTotalHits--;

                                    if (!success && minTotalHits < 0)
                                        useRnd = false;
                                }
                                else if (fitems <= 1)
                                    break;

                                maxtune--;

                                if (!success && maxtune <= 0)
                                {
                                    success = true;

                                    if (ProppFrexx_ONAIR.DebugLogger != null)
                                        ProppFrexx_ONAIR.DebugLogger.Enqueue(string.Format(strings.Get(26886), Name, sfilter, fitems));
                                }
                            }
                        }
                    }
                    else
                    {
                        // The filter matched nothing, so the result is null.
                        if (ProppFrexx_ONAIR.DebugLogger != null)
                            ProppFrexx_ONAIR.DebugLogger.Enqueue(string.Format(strings.Get(27040), Name, sfilter));
                    }
                }
                else
                {
                    // The same random-then-sequential search, over every track and without a
                    // candidate list; the loop reads _tracks directly and uses the live TrackCount
                    // as its bound.
                    bool useRnd = true;
                    int maxtune = TrackCount;
                    int minTotalHits = 3;

                    while (!success)
                    {
                        if (useRnd)
                            sseq = _random.Next(TrackCount);
                        else
                        {
                            sseq += 1;

                            if (sseq >= TrackCount)
                                sseq = 0;
                        }

                        try
                        {
                            entry = this._tracks[sseq];
                        }
                        catch (Exception ee)
                        {
                            entry = null;
                            if (ProppFrexx_ONAIR.DebugLogger != null)
                                ProppFrexx_ONAIR.DebugLogger.Enqueue(string.Format(strings.Get(26460), Name, sseq, TrackCount, ee.Message));
                        }

                        if (entry != null)
                        {
                            blockTAGRead(entry);

                            if (checkhistory)
                                success = CheckSongHistory(entry, checkGlobalHistory);
                            else
                                success = true;

                            //switch from random to sequential search after a few misses
                            minTotalHits--;

                            if (!success && minTotalHits < 0)
                                useRnd = false;
                        }
                        else if (TrackCount <= 1)
                            break;

                        maxtune--;

                        if (!success && maxtune <= 0)
                        {
                            success = true;

                            if (ProppFrexx_ONAIR.DebugLogger != null)
                                ProppFrexx_ONAIR.DebugLogger.Enqueue(string.Format(strings.Get(27160), Name, TrackCount));
                        }
                    }
                }

                if (success && entry != null)
                {
                    // Storing sseq makes the chosen index the cursor for the next call; after a
                    // random pick that is simply the last random index.
                    this._trackpointer = sseq;

                    AddSongHistory(entry);

                    this._dtLastAccess = DateTime.Now;

                    if ((this._dtLastAccess - dt).TotalSeconds > 3)
                    {
                        if (ProppFrexx_ONAIR.DebugLogger != null)
                            ProppFrexx_ONAIR.DebugLogger.Enqueue(string.Format(strings.Get(37994), Name, filter != null ? filter.FilterExpression : strings.Get(25520), (this._dtLastAccess - dt).TotalSeconds));
                    }

                    // The hit counter wraps to 0 just before overflow, so it goes from
                    // int.MaxValue to 1.
                    if (this._trackhits == int.MaxValue)
                        this._trackhits = 0;
                    this._trackhits++;
                }
                else
                    entry = null;
            }
            else
            {
                // An empty library is logged and the result is null.
                if (ProppFrexx_ONAIR.DebugLogger != null)
                    ProppFrexx_ONAIR.DebugLogger.Enqueue(string.Format(strings.Get(38100), Name, TrackCount));
            }

            return (entry);
        }
    }
}
