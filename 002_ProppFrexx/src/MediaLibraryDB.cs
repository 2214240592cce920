/*
 * Keeps an in-memory list of MediaEntry tracks, adds and removes them, and picks the next track
 * sequentially, at random, or by least play count, least recent play or target duration. The
 * constructor splits the library's file name into a target directory name, an identifier and a
 * semicolon-separated blocker list, and builds the display Name from them. Every method that
 * changes the track list also empties _filterExpression and _filteredTracks, so GetTrackRandom
 * rebuilds its cached candidate list on the next call. Locks are taken on tracks first and then on
 * _filteredTracks, and _trackpointer is shared between the sequential and the filtered selectors.
 */
using VelriFen_ONAIR = ProppFrexx.ProppFrexx_ONAIR;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Linq;
using System.Windows.Forms;


namespace ProppFrexx
{
    public sealed partial class MediaLibraryDB : MediaLibrary
    {
        /// <summary>
        /// Set by the constructor from the first '/'-separated segment after the first three
        /// characters of the file name, and placed into Name.
        /// </summary>
        internal string TargetDirName;
        internal string TargetIdent;
        /// <summary>
        /// Entries end with Path.DirectorySeparatorChar, or are empty when the raw entry was one
        /// character or less after trimming.
        /// </summary>
        internal string[] TopLevelBlockerList;

        /// <summary>
        /// Master track list and the lock object for every change to it; Dispose sets it to null.
        /// </summary>
        List<MediaEntry> tracks;
        /// <summary>
        /// Cached candidate list from the last filtered, sorted or duration-based GetTrackRandom
        /// call, reused while the key in _filterExpression stays the same.
        /// </summary>
        private List<MediaEntry> _filteredTracks;
        /// <summary>
        /// Cache key built from the random mode, target duration and filter expression; an empty
        /// string means the cache must be rebuilt.
        /// </summary>
        private string _filterExpression;
        /// <summary>
        /// Target duration passed to the previous GetTrackRandom call, used to tell when a caller
        /// switches from duration mode back to plain mode.
        /// </summary>
        private TimeSpan? _filteredTargetDuration;
        internal volatile bool IsLoading;
        internal volatile string LoadingInfo;
        private bool _isLoaded;

        /// <summary>
        /// Win32 import that writes the short form of path into shortPath, using at most
        /// shortPathLength characters, and returns the resulting length.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetShortPathNameW", CharSet = CharSet.Auto)]
        internal static extern int GetShortPathName( [MarshalAs(UnmanagedType.LPWStr)] string path, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder shortPath, int shortPathLength );

        public MediaLibraryDB(string filename, int maxhistory, bool isAdditionalLibrary, bool dontReload, bool autoWatch, bool clearSongHistoryAtReload)
            : base(filename, maxhistory, isAdditionalLibrary, dontReload, autoWatch, clearSongHistoryAtReload)
        {
            Ek.YJ.TnqDxz();

            _filteredTracks = new List<MediaEntry>();
            _filterExpression = string.Empty;

            // Text after the first three characters is split on '/' into at most three parts, so
            // the third part may itself hold '/' characters. Fewer than two '/' separators leaves
            // sa too short, and the next lines throw IndexOutOfRangeException.
            string[] sa = filename.Substring(3).Split(new char[] { '/' }, 3);
            TargetDirName = sa[0].Trim();
            TargetIdent = sa[1].Trim();
            // A trailing ';' is removed first so that "A;B;" gives two entries and not an empty
            // third one.
            TopLevelBlockerList = sa[2].TrimEnd(new char[] { ';' }).Split(new char[] { ';' });
            if (TopLevelBlockerList != null)
            {
                for (int i = 0; i < TopLevelBlockerList.Length; i++)
                {
                    // Example: " Old\ " becomes "Old" here and then "Old" plus the separator; "X"
                    // is only one character long and becomes empty.
                    TopLevelBlockerList[i] = TopLevelBlockerList[i].Trim().TrimEnd(new char[] { '\\', '/' });
                    if (!string.IsNullOrEmpty(TopLevelBlockerList[i]) && TopLevelBlockerList[i].Length > 1)
                        TopLevelBlockerList[i] += Path.DirectorySeparatorChar;
                    else
                        TopLevelBlockerList[i] = string.Empty;
                }
            }
            else
                TopLevelBlockerList = new string[] { string.Empty };

            // The display name joins TargetDirName and TargetIdent between two literal strings.
            Name = AO.ON.bbQ(23368) + TargetDirName + AO.ON.bbQ(12984) + TargetIdent;
            // Starts with room for 1000 entries so that filling a typical library needs few
            // reallocations.
            tracks = new List<MediaEntry>(1000);
        }
        
        protected override void Dispose(bool disposing)
        {
            // Runs its cleanup only once; after it, tracks is null, so TrackCount returns 0 and
            // the Contains overloads return -1.
            if (!_disposed)
            {
                tracks.Clear();
                tracks = null;

                if (_filteredTracks != null)
                {
                    // The cache is emptied under its own lock because a thread-pool add may still
                    // be touching it.
                    lock (_filteredTracks)
                    {
                        _filterExpression = string.Empty;
                        _filteredTracks.Clear();
                    }
                }
            }
            base.Dispose(disposing);
        }


        public override List<MediaEntry> Tracks
        {
            get
            {
                return tracks;
            }
        }

        public override int TrackCount
        {
            get
            {
                if (tracks == null)
                    return 0;
                else
                    return tracks.Count;
            }
        }

        /// <summary>
        /// Stays off for this library type: the getter returns the base field and any assignment
        /// stores false whatever value is passed.
        /// </summary>
        public override bool AutoWatch
        {
            get
            {
                return _autoWatch;
            }
            set
            {
                _autoWatch = false;
            }
        }
        /// <summary>
        /// Returns the first index whose stored filename matches fileName, or -1 for null, empty
        /// input or no match.
        /// </summary>
        public override int Contains(string fileName)
        {
            int ret = -1;
            if (!string.IsNullOrEmpty(fileName) && tracks != null)
            {
                lock (tracks)
                {
                    MediaEntry a;
                    for (int i = 0; i < tracks.Count; i++)
                    {
                        // Read with addToSongHistory false so that a lookup does not count as a
                        // play.
                        a = GetTrack(i, false);
                        if (a != null)
                        {
                            // Comparing only the file-name part first avoids the more costly
                            // full-path checks for most entries.
                            if (Path.GetFileName(a.Filename) == Path.GetFileName(fileName))
                            {
                                // Matches on the exact string, on the full path form of fileName,
                                // or, for stored names that begin with a literal prefix, on the
                                // form returned by PlayerHelper.FilePathToLocation.
                                if (a.Filename.Equals(fileName) || a.Filename.Equals(Path.GetFullPath(fileName)) || (a.Filename.StartsWith(AO.ON.bbQ(20522)) && a.Filename.Equals(PlayerHelper.FilePathToLocation(null, fileName, true, false))))
                                {
                                    ret = i;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Index found through List.IndexOf, so equality follows MediaEntry's Equals; any exception
        /// is swallowed and gives -1.
        /// </summary>
        public override int Contains(MediaEntry entry)
        {
            if (entry != null)
            {
                if (tracks != null)
                {
                    try
                    {
                        return tracks.IndexOf(entry);
                    }
                    catch
                    {
                        /* */
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// A startIdx outside the list makes IndexOf throw ArgumentOutOfRangeException, which is
        /// caught and turned into -1.
        /// </summary>
        public int Contains(MediaEntry entry, int startIdx)
        {
            if (entry != null)
            {
                if (tracks != null)
                {
                    try
                    {
                        return tracks.IndexOf(entry, startIdx);
                    }
                    catch
                    {
                        /* */
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// Searches only count entries from startIdx; a range that runs past the end throws inside
        /// IndexOf and returns -1.
        /// </summary>
        public int Contains(MediaEntry entry, int startIdx, int count)
        {
            if (entry != null)
            {
                if (tracks != null)
                {
                    try
                    {
                        return tracks.IndexOf(entry, startIdx, count);
                    }
                    catch
                    {
                        /* */
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// Gives the entry a fresh GUID if it has none, appends it, flags the library modified and
        /// empties the filter cache.
        /// </summary>
        public override void AddEntry(MediaEntry entry)
        {
            if (entry.GUID == Guid.Empty)
                entry.GUID = Guid.NewGuid();

            // tracks is locked before _filteredTracks here and in the other changing methods;
            // keeping that order avoids lock-order deadlocks between them.
            lock (tracks)
            {
                tracks.Add(entry);
                _isModified = true;
                lock (_filteredTracks)
                {
                    // recalculate requried
                    _filterExpression = string.Empty;
                    _filteredTracks.Clear();
                }
            }
        }
        /// <summary>
        /// Inserts at a clamped position: with 10 tracks, index -5 becomes 0 and index 99 becomes
        /// 10, which appends.
        /// </summary>
        public override void AddEntry(MediaEntry entry, int index)
        {
            if (entry.GUID == Guid.Empty)
                entry.GUID = Guid.NewGuid();

            lock (tracks)
            {
                if (index < 0)
                    index = 0;
                else if (index > tracks.Count)
                    index = tracks.Count;

                tracks.Insert(index, entry);
                _isModified = true;
                lock (_filteredTracks)
                {
                    // recalculate requried
                    _filterExpression = string.Empty;
                    _filteredTracks.Clear();
                }
            }
        }

        /// <summary>
        /// A null array does nothing; otherwise the cache is emptied before the work is queued, so
        /// a random pick made meanwhile rebuilds from the live list.
        /// </summary>
        public override void AddFiles(string[] files, bool sorted, bool asynchronous)
        {
            if (files != null)
            {
                lock (_filteredTracks)
                {
                    // recalculate requried
                    _filterExpression = string.Empty;
                    _filteredTracks.Clear();
                }

                if (asynchronous)
                {
                    if (sorted)
                    {
                        // The array goes to the thread pool as the state object and is cast back
                        // in AddFilesAsync or AddFilesUnsortedAsync; the call returns before any
                        // file is added.
                        ThreadPool.QueueUserWorkItem(AddFilesAsync, files);
                    }
                    else
                    {
                        ThreadPool.QueueUserWorkItem(AddFilesUnsortedAsync, files);
                    }
                }
                else
                {
                    if (sorted)
                    {
                        AddFilesSync(files);
                    }
                    else
                    {
                        AddFilesUnsortedSync(files);
                    }
                }

            }
        }


        void AddFilesUnsortedAsync(object o)
        {
            var part = o as string[];
            AddFilesUnsortedSync(part);
        }
        /// <summary>
        /// Adds every audio file among parts; a directory is expanded through GetFiles and handled
        /// by a recursive call, and errors while listing it are swallowed.
        /// </summary>
        void AddFilesUnsortedSync(IEnumerable<string> parts)
        {
            if (parts != null)
            {
                xP.Ga.MainForm.SetBusy(true);

                // _isModified is saved and later restored, so the AddEntry calls in this bulk load
                // do not leave a change flag that was not set before.
                bool wasmodified = _isModified;

                foreach (string a in parts)
                {
                    if (Directory.Exists(a))
                    {
                        try
                        {
                            AddFilesUnsortedSync(xP.Ga.GetFiles(a, true, xP.Ga.Config.ExcludeHiddenFiles, MediaEntry._audioExts.Keys));
                        }
                        catch
                        {
                            /* */
                        }
                    }
                    else
                    {
                        // The entry starts with a zero playtime when ForceTAGReading is on, and
                        // with a playtime of minus one second otherwise.
                        var me = new MediaEntry(a, PlayerHelper.GetFileNameWithoutExtension(a), xP.Ga.Config.ForceTAGReading ? TimeSpan.Zero : TimeSpan.FromSeconds(-1));
                        // A plain Song entry takes DefaultMediaEntryType when that type is Song or
                        // later in the enum; other entry types are kept.
                        if (DefaultMediaEntryType >= MediaEntryType.Song && me.EntryType == MediaEntryType.Song)
                            me.EntryType = DefaultMediaEntryType;
                        // Entries that are not audio files are dropped without notice.
                        if (me.IsAudioFile)
                        {
                            AddEntry(me);
                        }
                    }
                }
                // Runs after each call, including each recursive call for a subdirectory, so the
                // totals stay current during long loads.
                RecalculateLibraryDuration();

                _isModified = wasmodified;

                xP.Ga.MainForm.SetBusy(false);
            }
        }

        void AddFilesAsync(object o)
        {
            var part = o as string[];
            AddFilesSync(part);
        }
        /// <summary>
        /// Same as the unsorted path, except that each directory's file list is shuffled or ordered
        /// by SortBy before its entries are added.
        /// </summary>
        void AddFilesSync(IEnumerable<string> parts)
        {
            if (parts != null)
            {
                xP.Ga.MainForm.SetBusy(true);

                bool wasmodified = _isModified;

                foreach (string a in parts)
                {
                    List<FileInfo> valueList;

                    if (Directory.Exists(a))
                    {
                        try
                        {
                            // Collects FileInfo objects for the directory using a literal pattern,
                            // the hidden-file setting and the audio extension keys.
                            valueList = xP.Ga.FilesFromDirectory(a, AO.ON.bbQ(11562), true, xP.Ga.Config.ExcludeHiddenFiles, MediaEntry._audioExts.Keys);
                            // The Random order shuffles the list in place; every other order sorts
                            // it with a FileComparer for the current SortBy.
                            if (SortBy == FileComparer.CompareBy.Random)
                                FileComparer.Shuffle(valueList);
                            else
                                valueList.Sort(new FileComparer(SortBy));

                            // The sorted FileInfo list is passed back as full paths, so each one
                            // takes the single-file branch of the recursive call.
                            AddFilesSync(valueList.Select(fi => fi.FullName));
                        }
                        catch
                        {
                            /* */
                        }
                    }
                    else
                    {
                        var me = new MediaEntry(a, PlayerHelper.GetFileNameWithoutExtension(a), xP.Ga.Config.ForceTAGReading ? TimeSpan.Zero : TimeSpan.FromSeconds(-1));
                        if (DefaultMediaEntryType >= MediaEntryType.Song && me.EntryType == MediaEntryType.Song)
                            me.EntryType = DefaultMediaEntryType;
                        if (me.IsAudioFile)
                        {
                            AddEntry(me);
                        }
                    }
                }
                RecalculateLibraryDuration();
                _isModified = wasmodified;

                xP.Ga.MainForm.SetBusy(false);
            }
        }

        /// <summary>
        /// Indexes outside the list are ignored; otherwise the entry is removed and the pointer is
        /// adjusted so the sequential order stays in step.
        /// </summary>
        public override void RemoveEntry(int index)
        {
            if (index >= 0 && index < TrackCount)
            {
                lock (tracks)
                {
                    tracks.RemoveAt(index);
                    // Example: pointer 5 and index 2 gives 4, still on the same entry; removing
                    // index 5 itself also gives 4, so the next sequential step lands on the entry
                    // that moved into slot 5. A pointer of 0 stays at 0.
                    if (_trackpointer > 0 && _trackpointer >= index)
                        _trackpointer--;
                    _isModified = true;
                    _removeUnknownEntries = true;
                    lock (_filteredTracks)
                    {
                        // recalculate requried
                        _filterExpression = string.Empty;
                        _filteredTracks.Clear();
                    }
                }
            }
        }
        /// <summary>
        /// Looks up the entry's index first because the pointer adjustment needs it; an entry that
        /// is not in the list changes nothing.
        /// </summary>
        public override void RemoveEntry(MediaEntry entry)
        {
            if (entry != null)
            {
                lock (tracks)
                {
                    int i = tracks.IndexOf(entry);
                    if (i >= 0)
                    {
                        tracks.Remove(entry);
                        if (_trackpointer > 0 && _trackpointer >= i)
                            _trackpointer--;
                        _isModified = true;
                        _removeUnknownEntries = true;
                        lock (_filteredTracks)
                        {
                            // recalculate requried
                            _filterExpression = string.Empty;
                            _filteredTracks.Clear();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the entry at index in place; indexes outside the list are ignored, and newEntry
        /// gets a GUID if it has none.
        /// </summary>
        public override void UpdateEntry(int index, MediaEntry newEntry)
        {
            if (index >= 0 && index < TrackCount)
            {
                if (newEntry.GUID == Guid.Empty)
                    newEntry.GUID = Guid.NewGuid();

                lock (tracks)
                {
                    tracks[index] = newEntry;
                    _isModified = true;
                    lock (_filteredTracks)
                    {
                        // recalculate requried
                        _filterExpression = string.Empty;
                        _filteredTracks.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Moves an existing entry to a new position; an entry that is not present is not inserted,
        /// but the library is still flagged modified.
        /// </summary>
        public override void SetEntryIndex(MediaEntry entry, int index)
        {
            if (entry == null)
                return;
            if (entry.GUID == Guid.Empty)
                entry.GUID = Guid.NewGuid();

            lock (tracks)
            {
                int old = tracks.IndexOf(entry);
                if (old >= 0)
                {
                    tracks.RemoveAt(old);

                    // The target is clamped after removal, so with 10 tracks a move to index 20
                    // inserts at 9, the new end.
                    old = index;
                    if (old < 0)
                        old = 0;
                    else if (old >= tracks.Count)
                        old = tracks.Count;

                    tracks.Insert(old, entry);
                }
                _isModified = true;
            }
        }

        /// <summary>
        /// Returns null for any failure, such as an out-of-range index; history is added only when
        /// the read succeeded.
        /// </summary>
        public override MediaEntry GetTrack(int index, bool addToSongHistory)
        {
            MediaEntry ret = null;
            try
            {
                lock (tracks)
                {
                    ret = tracks[index];
                }
                if (addToSongHistory)
                    AddSongHistory(ret);
            }
            catch
            {
                /* */
            }

            return ret;
        }



        /// <summary>
        /// Sequential pick with no filter.
        /// </summary>
        public override MediaEntry GetTrackSequential(bool checkhistory)
        {
            return GetTrackSequential(checkhistory, null);
        }
        /// <summary>
        /// Steps _trackpointer forward with wrap-around until an entry passes the filter and, if
        /// asked, the song history check. After more than n tries without success it stops and
        /// returns the last entry it looked at.
        /// </summary>
        public override MediaEntry GetTrackSequential(bool checkhistory, FilterHelper filter)
        {
            MediaEntry ret = null;
            bool b = false;
            int loopCounter = 0;

            int n = TrackCount;
            if (n > 0)
            {
                DateTime t1 = DateTime.Now;

                if (filter != null)
                {
                    // CTX is called only when a filter is given and more than 200 entries have
                    // TAGAcceptedVersion NoTAGs.
                    if (Tracks.Count(t => t != null && t.TAGAcceptedVersion == TAG.TAGAcceptedVersionFlags.NoTAGs) > 200)
                    {
                        CTX();
                    }
                }

                do
                {
                    loopCounter++;
                    try
                    {
                        // After ResetTrackPointer the pointer is -1, so the first call reads index
                        // 0.
                        _trackpointer++;
                        if (_trackpointer >= TrackCount)
                            _trackpointer = 0;

                        lock (tracks)
                        {
                            ret = tracks[_trackpointer];
                        }
                    }
                    catch (Exception ex)
                    {
                        ret = null;
                        if (VelriFen_ONAIR.DebugLogger != null)
                            VelriFen_ONAIR.DebugLogger.Enqueue(string.Format(AO.ON.bbQ(25210), Name, _trackpointer, TrackCount, ex.Message));
                    }

                    if (ret != null)
                    {
                        aTJ(ret);
                        b = true;
                        if (filter != null)
                            b = filter.DoMatch(ret, MediaEntryComparer._suppressCompareTAGReading <= 0);

                        if (b)
                        {
                            if (checkhistory)
                                b = CheckSongHistory(ret);
                            else
                                b = true;
                        }

                        // Example: with n = 4 and no match, the loop breaks on its fifth pass, so
                        // every entry was tried at least once.
                        if (!b && loopCounter > n)
                        {
                            // verhindern auf einen sinnlos einen Datensatz lang zu warten!
                            if (VelriFen_ONAIR.DebugLogger != null)
                                VelriFen_ONAIR.DebugLogger.Enqueue(string.Format(AO.ON.bbQ(25352), Name, filter != null ? filter.FilterExpression : AO.ON.bbQ(25520), n));
                            break;
                        }
                    }
                    else
                        break;
                } while (!b);

                // The entry is added to history even when the loop ended by the try limit without
                // a match.
                if (ret != null)
                {
                    AddSongHistory(ret);
                    _dtLastAccess = DateTime.Now;
                    // Picks that took more than three seconds are written to the debug log.
                    if ((_dtLastAccess - t1).TotalSeconds > 3 && VelriFen_ONAIR.DebugLogger != null)
                        VelriFen_ONAIR.DebugLogger.Enqueue(string.Format(AO.ON.bbQ(25532), Name, filter != null ? filter.FilterExpression : AO.ON.bbQ(25520), (_dtLastAccess - t1).TotalSeconds));
                    // The counter wraps to 0 before int.MaxValue would overflow, so it then counts
                    // up from 1.
                    if (_trackhits == int.MaxValue)
                        _trackhits = 0;
                    _trackhits++;
                }
            }
            return ret;
        }


        /// <summary>
        /// Random pick with no filter, passing the mode and target duration on.
        /// </summary>
        public override MediaEntry GetTrackRandom(bool checkhistory, MediaLibraryGetRandomMode randomMode = MediaLibraryGetRandomMode.Random, TimeSpan? targetDuration = null)
        {
            return GetTrackRandom(checkhistory, null, randomMode, targetDuration, false);
        }


        /// <summary>
        /// Picks a track by filter, mode and target duration, reusing the cached candidate list
        /// while the same combination repeats. Returns null when no candidate is found or the
        /// library is empty.
        /// </summary>
        public override MediaEntry GetTrackRandom(bool checkhistory, FilterHelper filter, MediaLibraryGetRandomMode randomMode = MediaLibraryGetRandomMode.Random, TimeSpan? targetDuration = null, bool checkGlobalHistory = false)
        {
            MediaEntry ret = null;
            bool gefunden = false;
            int n;
            int loopCounter = 0;

            // Moving from a duration request to a request without one empties the cache and sets
            // the pointer to 0, so that position in the duration-sorted list is not reused.
            if (_filteredTargetDuration != null && targetDuration == null)
            {
                lock (_filteredTracks)
                {
                    _filterExpression = string.Empty;
                    _filteredTracks.Clear();
                    _trackpointer = 0;
                }
            }
            _filteredTargetDuration = targetDuration;

            if (TrackCount > 0)
            {

                DateTime t1 = DateTime.Now;

                // Plain random picks with no filter and no target duration skip the candidate list
                // and use the branch that works directly on tracks.
                if (filter != null || randomMode != MediaLibraryGetRandomMode.Random || targetDuration != null)
                {
                    if (Tracks.Count(t => t != null && t.TAGAcceptedVersion == TAG.TAGAcceptedVersionFlags.NoTAGs) > 200)
                    {
                        CTX();
                    }

                    List<MediaEntry> filteredtracks = new List<MediaEntry>(filter != null ? 100 : TrackCount);

                    // Cache key example: mode text, then the target duration text if one is given,
                    // then the filter expression.
                    string filterexpr = randomMode.ToString();
                    if (targetDuration != null)
                        filterexpr += targetDuration.ToString();
                    if (filter != null)
                        filterexpr += filter.FilterExpression;

                    // Cache hit: the cached entries are copied and the pointer moves one step
                    // forward with wrap-around, so repeated calls walk through the same sorted
                    // order.
                    if (_filterExpression == filterexpr && _filterExpression != string.Empty && _filteredTracks != null && _filteredTracks.Count > 0)
                    {
                        lock (_filteredTracks)
                        {
                            filteredtracks.AddRange(_filteredTracks);

                            _trackpointer++;
                            if (_trackpointer >= filteredtracks.Count)
                                _trackpointer = 0;
                        }
                    }
                    else
                    {
                        if (filter != null)
                        {
                            try
                            {
                                MediaEntry entry;
                                // Each entry is tested on its own, so an exception from one entry
                                // skips only that entry.
                                for (int i = 0; i < tracks.Count; i++)
                                {
                                    try
                                    {
                                        entry = tracks[i];
                                        if (filter.DoMatch(entry, MediaEntryComparer._suppressCompareTAGReading <= 0))
                                        {
                                            filteredtracks.Add(entry);
                                        }
                                    }
                                    catch { }
                                }
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            filteredtracks.AddRange(Tracks);
                        }

                        // A target duration takes precedence over the mode for sorting; in each
                        // sorted case the pointer restarts at 0. In Random mode the list keeps
                        // library order and the pointer is left as it is.
                        if (targetDuration != null)
                        {
                            try
                            {
                                filteredtracks.Sort(new MediaEntryComparer(MediaEntryComparer.CompareBy.Playtime));
                            }
                            catch { }
                            _trackpointer = 0;
                        }
                        else if (randomMode == MediaLibraryGetRandomMode.LeastTimesPlayed)
                        {
                            try
                            {
                                filteredtracks.Sort(new MediaEntryComparer(MediaEntryComparer.CompareBy.LeastTimesPlayed));
                            }
                            catch { }
                            _trackpointer = 0;
                        }
                        else if (randomMode == MediaLibraryGetRandomMode.LeastRecentlyPlayed)
                        {
                            try
                            {
                                filteredtracks.Sort(new MediaEntryComparer(MediaEntryComparer.CompareBy.LeastRecentlyPlayed));
                            }
                            catch { }
                            _trackpointer = 0;
                        }

                        // The new list replaces the cached one by reference, so later changes to
                        // filteredtracks before this point are already in the cache.
                        lock (_filteredTracks)
                        {
                            _filterExpression = filterexpr;
                            _filteredTracks = filteredtracks;
                        }
                    }

                    n = filteredtracks.Count;
                    if (n > 0)
                    {
                        if (VelriFen_ONAIR.DebugLogger != null)
                            VelriFen_ONAIR.DebugLogger.Enqueue(string.Format(AO.ON.bbQ(25646), Name, _trackpointer, n, filterexpr, targetDuration));
                        // With a target duration, a and b are the playtimes of the first and last
                        // entries of the sorted list; targets outside that range fall back to a
                        // random pick.
                        if (targetDuration != null && n > 1)
                        {
                            TimeSpan a = filteredtracks[0].EffectivePlaytime;
                            TimeSpan b = filteredtracks[n - 1].EffectivePlaytime;
                            if (targetDuration > b)
                            {
                                // Target above the last playtime by at least a: the first two
                                // thirds are removed and the pick is random among the rest; for
                                // example n = 9 removes 6 and leaves 3.
                                if (targetDuration.Value.Subtract(b) >= a)
                                {
                                    if (VelriFen_ONAIR.DebugLogger != null)
                                        VelriFen_ONAIR.DebugLogger.Enqueue(string.Format(AO.ON.bbQ(25822), Name, targetDuration, a, b, n));
                                    randomMode = MediaLibraryGetRandomMode.Random;
                                    filteredtracks.RemoveRange(0, (2 * n) / 3);
                                    n = filteredtracks.Count;
                                    targetDuration = null;
                                }
                                else if (targetDuration > a + a)
                                {
                                    if (VelriFen_ONAIR.DebugLogger != null)
                                        VelriFen_ONAIR.DebugLogger.Enqueue(string.Format(AO.ON.bbQ(26038), Name, targetDuration, a, b, n));
                                    randomMode = MediaLibraryGetRandomMode.Random;
                                    n = n / 3;
                                    if (n < 1)
                                        n = 1;
                                    targetDuration = null;
                                }
                                else
                                {
                                    // Target above the last playtime but not above twice a: a
                                    // random pick from the whole list.
                                    if (VelriFen_ONAIR.DebugLogger != null)
                                        VelriFen_ONAIR.DebugLogger.Enqueue(string.Format(AO.ON.bbQ(26256), Name, targetDuration, a, b, n));
                                    randomMode = MediaLibraryGetRandomMode.Random;
                                    targetDuration = null;
                                }
                            }
                            else if (targetDuration < a)
                            {
                                if (VelriFen_ONAIR.DebugLogger != null)
                                    VelriFen_ONAIR.DebugLogger.Enqueue(string.Format(AO.ON.bbQ(26038), Name, targetDuration, a, b, n));
                                randomMode = MediaLibraryGetRandomMode.Random;
                                n = n / 3;
                                if (n < 1)
                                    n = 1;
                                targetDuration = null;
                            }
                        }
                        // Scans forward from _trackpointer and takes the first entry whose
                        // playtime is at least the target minus one second and that passes
                        // history. Example: for 180 s, 179.5 s is accepted and 178.9 s is skipped.
                        if (targetDuration != null)
                        {
                            loopCounter = _trackpointer;
                            while (loopCounter < n)
                            {
                                gefunden = false;
                                try
                                {
                                    ret = filteredtracks[loopCounter];
                                }
                                catch (Exception ex)
                                {
                                    ret = null;
                                    if (VelriFen_ONAIR.DebugLogger != null)
                                        VelriFen_ONAIR.DebugLogger.Enqueue(string.Format(AO.ON.bbQ(26460), Name, loopCounter, n, ex.Message));
                                }
                                if (ret != null)
                                {
                                    aTJ(ret);
                                    if (ret.EffectivePlaytime.TotalSeconds < targetDuration.Value.TotalSeconds - 1)
                                    {
                                        loopCounter++;
                                        continue;
                                    }
                                    gefunden = true;
                                    if (checkhistory)
                                        gefunden = CheckSongHistory(ret, checkGlobalHistory);
                                    if (gefunden)
                                        break;
                                    loopCounter++;
                                }
                                else
                                {
                                    if (n <= 1)
                                        break;
                                    loopCounter++;
                                }
                            }
                            // No entry long enough or allowed by history means null, and the
                            // pointer is not changed.
                            if (!gefunden)
                            {
                                ret = null;
                                if (VelriFen_ONAIR.DebugLogger != null)
                                    VelriFen_ONAIR.DebugLogger.Enqueue(string.Format(AO.ON.bbQ(26594), Name, filterexpr, n, targetDuration));
                            }
                        }
                        else if (randomMode != MediaLibraryGetRandomMode.Random)
                        {
                            int versuche = n;
                            // den Titel ohne History am längsten zurückliegend suchen

                            while (!gefunden)
                            {
                                if (_trackpointer >= n)
                                    _trackpointer = 0;
                                try
                                {
                                    ret = filteredtracks[_trackpointer];
                                }
                                catch (Exception ex)
                                {
                                    ret = null;
                                    if (VelriFen_ONAIR.DebugLogger != null)
                                        VelriFen_ONAIR.DebugLogger.Enqueue(string.Format(AO.ON.bbQ(26460), Name, _trackpointer, n, ex.Message));
                                }
                                if (ret != null)
                                {
                                    aTJ(ret);
                                    if (checkhistory)
                                        gefunden = CheckSongHistory(ret, checkGlobalHistory);
                                    else
                                        gefunden = true;
                                }
                                else if (n <= 1)
                                    break;
                                versuche--;
                                // When every try fails history, the last entry looked at is taken
                                // anyway.
                                if (!gefunden && versuche <= 0)
                                {
                                    gefunden = true;
                                    if (VelriFen_ONAIR.DebugLogger != null)
                                        VelriFen_ONAIR.DebugLogger.Enqueue(string.Format(AO.ON.bbQ(26726), randomMode, Name, filterexpr, n));
                                }
                                if (!gefunden)
                                    _trackpointer++;
                            }

                            loopCounter = _trackpointer;
                            // Example: n = 5 and pointer 4 meets the limit, so the cache is
                            // emptied and the next call re-sorts with the updated play data.
                            if (_trackpointer >= n - 1 || versuche <= 0)
                            {
                                lock (_filteredTracks)
                                {
                                    _filterExpression = string.Empty;
                                    _filteredTracks.Clear();
                                }
                            }
                        }
                        else
                        {
                            // versuchen einen bisher nicht gespielten Titel zu finden
                            bool versuchRandom = true;
                            int versuche = n; // Anzahl Versuche
                            int randomversuche = 3; // Anzahl der Random Versuche

                            while (!gefunden)
                            {
                                // The first four picks are random; each failed history check
                                // lowers randomversuche, and below zero the search walks forward
                                // from the last random index.
                                if (versuchRandom)
                                {
                                    loopCounter = _random.Next(n);
                                }
                                else
                                {
                                    loopCounter++;
                                    if (loopCounter >= n)
                                        loopCounter = 0;
                                }
                                try
                                {
                                    ret = filteredtracks[loopCounter];
                                }
                                catch (Exception ex)
                                {
                                    ret = null;
                                    if (VelriFen_ONAIR.DebugLogger != null)
                                        VelriFen_ONAIR.DebugLogger.Enqueue(string.Format(AO.ON.bbQ(26460), Name, loopCounter, n, ex.Message));
                                }
                                if (ret != null)
                                {
                                    aTJ(ret);
                                    if (checkhistory)
                                        gefunden = CheckSongHistory(ret, checkGlobalHistory);
                                    else
                                        gefunden = true;
                                    randomversuche--;
                                    if (!gefunden && randomversuche < 0)
                                        versuchRandom = false;
                                }
                                else if (n <= 1)
                                    break;
                                // Example: n = 10 allows four random tries and then up to six
                                // forward steps, after which the last entry looked at is taken.
                                versuche--;
                                if (!gefunden && versuche <= 0)
                                {
                                    gefunden = true;
                                    if (VelriFen_ONAIR.DebugLogger != null)
                                        VelriFen_ONAIR.DebugLogger.Enqueue(string.Format(AO.ON.bbQ(26886), Name, filterexpr, n));
                                }
                            }
                        }
                    }
                    else
                    {
                        // An empty candidate list leaves ret null, so the final check returns
                        // null.
                        if (VelriFen_ONAIR.DebugLogger != null)
                            VelriFen_ONAIR.DebugLogger.Enqueue(string.Format(AO.ON.bbQ(27040), Name, filterexpr));
                    }
                }
                else
                {
                    // versuchen einen bisher nicht gespielten Titel zu finden
                    bool versuchRandom = true;
                    int n2 = TrackCount;
                    int randomversuche = 3; // Anzahl der Random Versuche

                    // Same strategy as the filtered random branch, but on tracks directly, with
                    // TrackCount as the try limit.
                    while (!gefunden)
                    {
                        if (versuchRandom)
                        {
                            loopCounter = _random.Next(TrackCount);
                        }
                        else
                        {
                            loopCounter++;
                            if (loopCounter >= TrackCount)
                                loopCounter = 0;
                        }
                        try
                        {
                            ret = tracks[loopCounter];
                        }
                        catch (Exception ex)
                        {
                            ret = null;
                            if (VelriFen_ONAIR.DebugLogger != null)
                                VelriFen_ONAIR.DebugLogger.Enqueue(string.Format(AO.ON.bbQ(26460), Name, loopCounter, TrackCount, ex.Message));
                        }
                        if (ret != null)
                        {
                            aTJ(ret);
                            if (checkhistory)
                                gefunden = CheckSongHistory(ret, checkGlobalHistory);
                            else
                                gefunden = true;
                            randomversuche--;
                            if (!gefunden && randomversuche < 0)
                                versuchRandom = false;
                        }
                        else if (TrackCount <= 1)
                            break;
                        n2--;
                        if (!gefunden && n2 <= 0)
                        {
                            gefunden = true;
                            if (VelriFen_ONAIR.DebugLogger != null)
                                VelriFen_ONAIR.DebugLogger.Enqueue(string.Format(AO.ON.bbQ(27160), Name, TrackCount));
                        }
                    }
                }

                // ret can be null here even when gefunden is true, if the try limit was reached on
                // a failed read; that case returns null.
                if (gefunden && ret != null)
                {
                    // Storing the chosen index lets the next cache-hit call continue from this
                    // position.
                    _trackpointer = loopCounter;
                    AddSongHistory(ret);
                    _dtLastAccess = DateTime.Now;
                    if ((_dtLastAccess - t1).TotalSeconds > 3 && VelriFen_ONAIR.DebugLogger != null)
                        VelriFen_ONAIR.DebugLogger.Enqueue(string.Format(AO.ON.bbQ(27292), Name, filter != null ? filter.FilterExpression : AO.ON.bbQ(25520), (_dtLastAccess - t1).TotalSeconds));
                    if (_trackhits == int.MaxValue)
                        _trackhits = 0;
                    _trackhits++;
                }
                else
                {
                    ret = null;
                }
            }
            else if (VelriFen_ONAIR.DebugLogger != null)
                VelriFen_ONAIR.DebugLogger.Enqueue(string.Format(AO.ON.bbQ(27404), Name, TrackCount));

            return ret;
        }


        /// <summary>
        /// Empties the list, resets pointer and cache, and flags the library modified;
        /// _dtLastRefresh is set to DateTime.MinValue.
        /// </summary>
        public override void ClearTracks()
        {
            if (tracks == null)
                return;

            lock (tracks)
            {
                tracks.Clear();
                // ResetTrackPointer locks _filteredTracks while tracks is held, which follows the
                // usual lock order.
                ResetTrackPointer();
                lock (_filteredTracks)
                {
                    _filterExpression = string.Empty;
                    _filteredTracks.Clear();
                }
            }
            _dtLastAccess = DateTime.Now;
            _dtLastRefresh = DateTime.MinValue;
            _isModified = true;
        }
        /// <summary>
        /// -1 makes the next sequential step read index 0; the hit counter and cache are reset too.
        /// </summary>
        public override void ResetTrackPointer()
        {
            _trackpointer = -1;
            _trackhits = 0;
            _dtLastAccess = DateTime.Now;
            lock (_filteredTracks)
            {
                _filterExpression = string.Empty;
                _filteredTracks.Clear();
            }
        }




        /// <summary>
        /// Formats Name and TrackCount with a literal format string.
        /// </summary>
        public override string ToString()
        {
            return string.Format(AO.ON.bbQ(23696), Name, TrackCount);
        }


        /// <summary>
        /// Sums EffectiveDuration over all entries and divides by TrackCount; for example 120, 180
        /// and 240 s give a sum of 540 s and an average of 180 s.
        /// </summary>
        public override void RecalculateLibraryDuration()
        {
            if (tracks == null || TrackCount == 0)
                return;

            _avgtrackduration = TimeSpan.Zero;
            _sumduration = TimeSpan.Zero;
            try
            {
                MediaEntry entry;
                for (int i = 0; i < tracks.Count; i++)
                {
                    try
                    {
                        entry = tracks[i];
                        // A failing entry is skipped for the sum but still counted in the divisor.
                        _sumduration = _sumduration + entry.EffectiveDuration;
                    }
                    catch
                    {
                    }
                }
                _avgtrackduration = TimeSpan.FromMilliseconds(_sumduration.TotalMilliseconds / TrackCount);
            }
            catch
            {
            }
            _dtLastAccess = DateTime.Now;
        }


        /// <summary>
        /// Sets each entry's TAGs to null; an exception on any entry ends the loop, leaving the
        /// later entries as they were.
        /// </summary>
        public override void FreeTAGs()
        {
            if (tracks == null)
                return;

            try
            {
                for (int i = 0; i < tracks.Count; i++)
                {
                    tracks[i].TAGs = null;
                }
            }
            catch
            {
            }
        }

    }
}
