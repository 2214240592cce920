/*
 * Defines the abstract base for track libraries plus a small object that carries rescan options
 * and results. The static Create factory picks a database, remote or file subclass from the
 * filename's prefix. The base class holds the settings, statistics and a newest-first song history
 * that the subclasses share. Most track and persistence members are virtual stubs that return
 * empty values until a subclass overrides them. The history list also serves as its own lock, and
 * CheckSongHistory consults it to reject a track or artist that played recently. RescanHelper
 * works out from the library and configuration whether a rescan keeps existing tag data, then logs
 * a summary when disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Data;
using Un4seen.Bass;
using Un4seen.Bass.AddOn.Tags;
using Un4seen.Bass.AddOn.Sfx;
using Un4seen.BassAsio;
using Un4seen.BassWasapi;
using ProppFrexx;

namespace ProppFrexx
{
    /// <summary>
    /// Subclasses supply storage and track selection; the base owns the history, the naming used
    /// for comparison and equality, and disposal.
    /// </summary>
    public abstract class MediaLibrary : IDisposable, IComparable
    {
        // Felder
        protected bool _disposed = false;
        protected bool _autoWatch = false;
        /// <summary>
        /// The seed comes from a fresh Guid hash, so libraries created in quick succession still
        /// get different random sequences.
        /// </summary>
        internal Random _random = new Random(Guid.NewGuid().GetHashCode());
        protected string _name = string.Empty;
        protected string _filename = string.Empty;
        protected string _originalFilename = string.Empty;
        protected string _category = string.Empty;
        protected string _comment = string.Empty;
        protected bool _isAdditionalLibrary = true;
        protected bool _isFolderLib = false;
        protected bool _isAutoSaveSupported = true;
        protected string _innerPlaylistName = string.Empty;
        protected bool _isModified = false;
        protected bool _dontReload = false;
        protected bool _dontSearch = false;
        /// <summary>
        /// Starts at -1 cast to the enum rather than at the enum's zero value; the property returns
        /// it unchanged until a caller sets one.
        /// </summary>
        protected MediaEntryType _defaultMediaEntryType = (MediaEntryType)(-1);
        protected bool _sorted = false;
        protected FileComparer.CompareBy _sortBy = FileComparer.CompareBy.LastWriteTime;
        protected bool _clearSongHistoryAtReload = false;
        /// <summary>
        /// Zero turns the history off, because AddSongHistory and CheckSongHistory skip work when
        /// MaxHistory is 0. A negative value is stored as -1, and the limit then follows the track
        /// count through EffectiveMaxHistory.
        /// </summary>
        protected int _maxhistory = 0;
        /// <summary>
        /// Counts tracks rejected by CheckSongHistory. It wraps to 0 before it can overflow and
        /// resets when the history is cleared.
        /// </summary>
        protected int _historyhits = 0;
        protected int _trackhits = 0;
        /// <summary>
        /// -1 means no current position; subclasses move it as they hand out tracks.
        /// </summary>
        protected int _trackpointer = -1;
        protected DateTime _dtLastRefresh = DateTime.MinValue;
        protected DateTime _dtLastAccess = DateTime.MinValue;
        /// <summary>
        /// Newest entry at index 0. Every reader and writer in this class locks on the list itself,
        /// and Dispose sets it to null.
        /// </summary>
        private List<MediaEntry> _songHistory = null;
        protected TimeSpan _sumduration = TimeSpan.Zero;
        protected TimeSpan _effduration = TimeSpan.Zero;
        protected TimeSpan _avgtrackduration = TimeSpan.Zero;
        protected TimeSpan _loadingTime = TimeSpan.Zero;
        protected string _lastSaveException = string.Empty;
        /// <summary>
        /// These flags are volatile so that a background load or rescan and the UI thread see each
        /// other's writes without locking.
        /// </summary>
        internal volatile bool IsBusy = false;
        internal volatile bool IsLoading = false;
        internal volatile bool IsRescanning = false;
        public bool NeverReadTAGs = false;
        public bool NeverUseSyncedPFP = false;

        // Konstruktor
        public static MediaLibrary Create(string filename) { return Create(filename, 0, false, true, false, false); }
        public static MediaLibrary Create(string filename, int maxhistory, bool isAdditionalLibrary, bool dontReload, bool autoWatch) { return Create(filename, maxhistory, isAdditionalLibrary, dontReload, autoWatch, false); }

        /// <summary>
        /// Dispatches on the filename prefix. The first matching prefix wins: one prefix gives a
        /// database library and another a remote one, and each of those throws
        /// InvalidOperationException when its feature flag on xP.Ga is off. Any other name,
        /// including a plain path, becomes a file library. Because the prefixes are tested with
        /// StartsWith, the filename must not be null.
        /// </summary>
        public static MediaLibrary Create(string filename, int maxhistory, bool isAdditionalLibrary, bool dontReload, bool autoWatch, bool clearSongHistoryAtReload)
        {
            if (filename.StartsWith(AO.ON.bbQ(23368)))
            {
                if (xP.Ga.Jus)
                {
                    return new MediaLibraryDB(filename, maxhistory, isAdditionalLibrary, dontReload, autoWatch, clearSongHistoryAtReload);
                }
                else
                {
                    throw new InvalidOperationException(AO.ON.bbQ(23378));
                }
            }
            else if (filename.StartsWith(AO.ON.bbQ(23530)))
            {
                if (xP.Ga.Du5)
                {
                    return new MediaLibraryRemote(filename, maxhistory, isAdditionalLibrary, dontReload, autoWatch, clearSongHistoryAtReload);
                }
                else
                {
                    throw new InvalidOperationException(AO.ON.bbQ(23548));
                }
            }
            else
            {
                return new MediaLibraryFile(filename, maxhistory, isAdditionalLibrary, dontReload, autoWatch, clearSongHistoryAtReload);
            }
        }

        /// <summary>
        /// Sets no name; callers or subclasses assign Name afterwards. A negative maxhistory is
        /// normalised to -1 here just as in the MaxHistory setter.
        /// </summary>
        protected MediaLibrary(string filename, int maxhistory, bool isAdditionalLibrary, bool dontReload, bool autoWatch, bool clearSongHistoryAtReload)
        {
            this._filename = filename;
            this._isAdditionalLibrary = isAdditionalLibrary;
            if (maxhistory < 0)
            {
                _maxhistory = -1;
            }
            else
            {
                _maxhistory = maxhistory;
            }
            // Capacity is only preallocation: 500 when the limit follows the track count,
            // otherwise the fixed limit (0 allowed).
            _songHistory = new List<MediaEntry>((_maxhistory < 0 ? 500 : _maxhistory));
            this._dontReload = dontReload;
            _clearSongHistoryAtReload = clearSongHistoryAtReload;
            _autoWatch = autoWatch;
            _historyhits = 0;
            _trackhits = 0;
            _trackpointer = -1;
            _dtLastAccess = DateTime.Now;
            _dtLastRefresh = DateTime.MinValue;
            _isModified = false;
        }

        // Destruktor
        ~MediaLibrary()
        {
            // The finalizer passes false, but the shared Dispose body still runs its full cleanup
            // on that path.
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // After an explicit Dispose the finalizer no longer needs to run.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Cancels any rescan before freeing tags and clearing tracks, so background work stops
        /// before the data it walks is released. The _disposed guard makes repeated calls do
        /// nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                CancelRescan();
                FreeTAGs();
                ClearTracks();
                if (_songHistory != null)
                {
                    // Clearing under the list's lock keeps a concurrent AddSongHistory or
                    // CheckSongHistory from seeing a half-cleared list.
                    lock (_songHistory)
                    {
                        _songHistory.Clear();
                    }
                }
                // After this, every history method sees null and returns early or reports no
                // history.
                _songHistory = null;
                _isModified = false;
                _disposed = true;
            }
        }
        
        // Eigenschaften

        public virtual List<MediaEntry> Tracks
        {
            // The base has no storage; subclasses return their own list.
            get
            {
                return null;
            }
        }

        public virtual int TrackCount
        {
            get
            {
                return 0;
            }
        }

        public virtual bool AutoWatch
        {
            get
            {
                return _autoWatch;
            }
            set
            {
                _autoWatch = value;
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        public string Filename
        {
            get
            {
                return _filename;
            }
            set
            {
                _filename = value;
            }
        }

        /// <summary>
        /// Falls back to Filename until SaveAs has recorded the name the library had before being
        /// saved elsewhere.
        /// </summary>
        public string OriginalFilename
        {
            get
            {
                if (string.IsNullOrEmpty(_originalFilename))
                {
                    return Filename;
                }
                else
                {
                    return _originalFilename;
                }
            }
        }

        public string Category
        {
            get
            {
                return _category;
            }
            set
            {
                _category = value;
            }
        }

        public string Comment
        {
            get
            {
                return _comment;
            }
            set
            {
                _comment = value;
            }
        }

        public bool IsAdditionalLibrary
        {
            get
            {
                return _isAdditionalLibrary;
            }
        }

        public bool IsFolderLib
        {
            get
            {
                return _isFolderLib;
            }
        }

        public bool IsAutoSaveSupported
        {
            get
            {
                return _isAutoSaveSupported;
            }
        }

        public string InnerPlaylistName
        {
            get
            {
                return _innerPlaylistName;
            }
            set
            {
                _innerPlaylistName = value;
            }
        }

        public bool IsModified
        {
            get
            {
                return _isModified;
            }
            set
            {
                _isModified = value;
            }
        }

        public bool DontReload
        {
            get
            {
                return _dontReload;
            }
            set
            {
                _dontReload = value;
            }
        }

        public bool DontSearch
        {
            get
            {
                return _dontSearch;
            }
            set
            {
                _dontSearch = value;
            }
        }

        public MediaEntryType DefaultMediaEntryType
        {
            get
            {
                return _defaultMediaEntryType;
            }
            set
            {
                _defaultMediaEntryType = value;
            }
        }

        public bool Sorted
        {
            get
            {
                return _sorted;
            }
            set
            {
                _sorted = value;
            }
        }

        public FileComparer.CompareBy SortBy
        {
            get
            {
                return _sortBy;
            }
            set
            {
                _sortBy = value;
            }
        }

        public bool ClearSongHistoryAtReload
        {
            get
            {
                return _clearSongHistoryAtReload;
            }
            set
            {
                _clearSongHistoryAtReload = value;
            }
        }

        /// <summary>
        /// Changing the limit also trims the current history to fit.
        /// </summary>
        public int MaxHistory
        {
            get
            {
                return _maxhistory;
            }
            set
            {
                // Negative values collapse to -1, the "follow the track count" mode.
                if (value < 0)
                {
                    _maxhistory = -1;
                }
                else
                {
                    _maxhistory = value;
                }
                try
                {
                    // Both 0 and -1 clear the whole history. Switching to the track-count mode
                    // therefore starts from an empty list.
                    if (_maxhistory <= 0)
                    {
                        ClearSongHistory();
                    }
                    // Drops the oldest entries from the tail. For example, with 30 entries and a
                    // new limit of 10, RemoveRange(10, 20) keeps the 10 newest. Any exception from
                    // the trim is swallowed.
                    if (_songHistory.Count > EffectiveMaxHistory)
                    {
                        _songHistory.RemoveRange(EffectiveMaxHistory, _songHistory.Count - EffectiveMaxHistory);
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// In the -1 mode the limit is the track count minus 2, so a library of 12 tracks keeps 10
        /// entries and can always offer at least two tracks that are not in the history. A library
        /// of two or fewer tracks gives 0.
        /// </summary>
        public int EffectiveMaxHistory
        {
            get
            {
                if (_maxhistory >= 0)
                {
                    return _maxhistory;
                }
                else
                {
                    int count = TrackCount;
                    if (count > 2)
                    {
                        return (count - 2);
                    }
                }
                return 0;
            }
        }

        public int HistoryHits
        {
            get
            {
                return _historyhits;
            }
        }

        public int TrackHits
        {
            get
            {
                return _trackhits;
            }
        }

        public int TrackPointer
        {
            get
            {
                return _trackpointer;
            }
        }

        public DateTime LastRefresh
        {
            get
            {
                return _dtLastRefresh;
            }
        }

        public DateTime LastAccess
        {
            get
            {
                return _dtLastAccess;
            }
            set
            {
                _dtLastAccess = value;
            }
        }

        /// <summary>
        /// Returns the live list, not a copy; callers that iterate it should lock on it the way
        /// this class does.
        /// </summary>
        public List<MediaEntry> SongHistory
        {
            get
            {
                return _songHistory;
            }
        }

        /// <summary>
        /// Forwards directly to MergeSongHistory.
        /// </summary>
        internal void KTi(MediaLibrary inputMediaLib) { MergeSongHistory(inputMediaLib); }

        /// <summary>
        /// Appends the other library's history after this one's, so the imported entries count as
        /// older. The tail is then trimmed to EffectiveMaxHistory. Nothing happens when the source
        /// history is null or empty, or when the source MaxHistory is 0 or -1.
        /// </summary>
        internal void MergeSongHistory(MediaLibrary inputMediaLib)
        {
            if (inputMediaLib.SongHistory == null)
            {
                return;
            }
            // Holds the source list's lock while taking this library's lock inside it.
            lock (inputMediaLib.SongHistory)
            {
                if (inputMediaLib.SongHistory.Count > 0 && inputMediaLib.MaxHistory > 0)
                {
                    if (_songHistory == null)
                    {
                        // Recreates the list if this library was disposed, using the same capacity
                        // rule as the constructor.
                        _songHistory = new List<MediaEntry>((_maxhistory < 0 ? 500 : _maxhistory));
                    }
                    lock (_songHistory)
                    {
                        _songHistory.AddRange(inputMediaLib.SongHistory);
                        // A limit of 0 skips trimming here, unlike AddSongHistory, which trims to
                        // zero.
                        if (EffectiveMaxHistory > 0 & _songHistory.Count > EffectiveMaxHistory)
                        {
                            _songHistory.RemoveRange(EffectiveMaxHistory, _songHistory.Count - EffectiveMaxHistory);
                        }
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Returns 0 rather than throwing once the history has been set to null by Dispose.
        /// </summary>
        public int HistoryCount
        {
            get
            {
                if (_songHistory == null)
                {
                    return 0;
                }
                lock (_songHistory)
                {
                    return _songHistory.Count;
                }
            }
        }

        public TimeSpan SumDuration
        {
            get
            {
                return _sumduration;
            }
        }

        public TimeSpan EffectiveDuration
        {
            get
            {
                return _effduration;
            }
        }

        public TimeSpan AvgTrackDuration
        {
            get
            {
                return _avgtrackduration;
            }
        }

        public TimeSpan LoadingTime
        {
            get
            {
                return _loadingTime;
            }
        }

        public string LastSaveException
        {
            get
            {
                return _lastSaveException;
            }
        }

        // Methoden

        public virtual int Contains(MediaEntry entry)
        {
            // -1 is the "not found" index; subclasses return the position of a match.
            return -1;
        }

        public virtual int Contains(string fileName)
        {
            return -1;
        }

        public virtual void AddEntry(MediaEntry entry)
        {
        }

        public virtual void AddEntry(MediaEntry entry, int index)
        {
        }

        public virtual void AddFiles(string[] files, bool sorted, bool asynchronous)
        {
        }

        public virtual void RemoveEntry(int index)
        {
        }

        public virtual void RemoveEntry(MediaEntry entry)
        {
        }

        public virtual void UpdateEntry(int index, MediaEntry newEntry)
        {
        }

        public virtual void SetEntryIndex(MediaEntry entry, int index)
        {
        }

        /// <summary>
        /// Reading a track by index leaves the song history untouched.
        /// </summary>
        public MediaEntry GetTrack(int index) { return GetTrack(index, false); }

        /// <summary>
        /// Base returns null; subclasses return the entry at index and may record it in the
        /// history.
        /// </summary>
        public virtual MediaEntry GetTrack(int index, bool addToSongHistory)
        {
            return null;
        }

        public virtual MediaEntry GetTrackSequential(bool checkhistory)
        {
            return null;
        }

        public virtual MediaEntry GetTrackSequential(bool checkhistory, FilterHelper filter)
        {
            return null;
        }

        /// <summary>
        /// The base returns null. Subclasses choose a track according to randomMode and may aim for
        /// targetDuration.
        /// </summary>
        public virtual MediaEntry GetTrackRandom(bool checkhistory, MediaLibraryGetRandomMode randomMode = MediaLibraryGetRandomMode.Random, TimeSpan? targetDuration = default(TimeSpan?))
        {
            return null;
        }

        public virtual MediaEntry GetTrackRandom(bool checkhistory, FilterHelper filter, MediaLibraryGetRandomMode randomMode = MediaLibraryGetRandomMode.Random, TimeSpan? targetDuration = default(TimeSpan?), bool checkGlobalHistory = false)
        {
            return null;
        }

        public virtual void ClearTracks()
        {
        }

        public virtual void ResetTrackPointer()
        {
        }

        public override string ToString()
        {
            // Builds the display text from Name and TrackCount through a format string.
            return string.Format(AO.ON.bbQ(23696), Name, TrackCount);
        }

        public virtual void RecalculateLibraryDuration()
        {
        }

        public virtual void FreeTAGs()
        {
        }

        /// <summary>
        /// Loads with no inner playlist name and no nominal start date.
        /// </summary>
        public bool Load() { return Load(string.Empty); }

        public virtual bool Load(string innerPlaylistName, DateTime? nominalStartDate = default(DateTime?))
        {
            return false;
        }

        /// <summary>
        /// The base has nothing to write and reports success.
        /// </summary>
        public virtual bool Save()
        {
            return true;
        }

        public virtual void Rescan(RescanHelper rescanHelper)
        {
        }

        public virtual void CancelRescan()
        {
        }

        /// <summary>
        /// Fills in tag data only for audio files and embedded playlists that are local or
        /// downloaded. It reads tags when any of these is missing: the tag object, a rating, or a
        /// positive duration. Any exception is swallowed, so an entry can come back only partly
        /// filled.
        /// </summary>
        internal static void EnsureTagInfo(MediaEntry entry)
        {
            if (entry == null)
            {
                return;
            }
            try
            {
                if (entry.IsAudioFile || entry.IsEmbeddedPlaylist)
                {
                    if (!entry.IsURL || entry.IsDownload)
                    {
                        if (entry.TAGs == null || string.IsNullOrEmpty(entry.Rating) || entry.Duration <= TimeSpan.Zero)
                        {
                            if (entry.IsAudioFile)
                            {
                                entry.GetTagInfo(true, 0);
                            }
                            else if (entry.IsEmbeddedPlaylist)
                            {
                                // A playlist has no tags of its own, so its summary stands in:
                                // total duration, first track name as title, and the track count
                                // formatted into the album field.
                                TimeSpan duration = TimeSpan.Zero;
                                int numTracks = 0;
                                string firstTrackName = string.Empty;
                                if (PlayerHelper.GetPlaylistInfo(entry.Filename, ref duration, ref numTracks, ref firstTrackName))
                                {
                                    entry.TAGs = new TAG_INFO(entry.Filename, false);
                                    entry.Duration = duration;
                                    entry.Title = firstTrackName;
                                    entry.Artist = string.Empty;
                                    entry.Album = string.Format(AO.ON.bbQ(23724), numTracks);
                                }
                            }
                        }
                        // Runs whether or not a read above succeeded, so every qualifying entry
                        // leaves with a non-null TAGs object.
                        if (entry.TAGs == null)
                        {
                            entry.TAGs = new TAG_INFO(entry.Filename, false);
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Writes the history as a file library named after the sanitised library Name in the
        /// global history folder. It records that path in the history profile under the library
        /// Name so that LoadSongHistory can find it. Entries are added newest first, the same order
        /// as in memory. Any failure is swallowed, and nothing is written when no history profile
        /// is configured.
        /// </summary>
        public void SaveSongHistory()
        {
            if (string.IsNullOrEmpty(xP.Ga.Config.ConfigFileSongHistory) || _songHistory == null)
            {
                return;
            }
            try
            {
                ProfileConfig config = new ProfileConfig(xP.Ga.Config.ConfigFileSongHistory);
                string dfp = xP.Ga.Config.GLOBAL_SongHistoryFilePath;
                string filepart = xP.Ga.SanitizeFileName(Name, true, AO.ON.bbQ(20904));
                string fullpath = Path.Combine(dfp, filepart);
                config.SetValue(AO.ON.bbQ(23786), Name, fullpath);
                // The target path carries no library prefix, so Create returns a file library, and
                // the cast on the next line depends on that.
                using (MediaLibrary lib = MediaLibrary.Create(fullpath, 0, false, true, false, false))
                {
                    lib.NeverUseSyncedPFP = true;
                    ((MediaLibraryFile)lib).wmk = true;
                    lock (_songHistory)
                    {
                        foreach (MediaEntry entry in _songHistory)
                        {
                            if (entry != null)
                            {
                                lib.AddEntry(entry);
                            }
                        }
                    }
                    lib.Save();
                }
            }
            catch { }
        }

        /// <summary>
        /// Looks up the path saved for this library's Name and loads it as a file library. It
        /// appends the stored entries in order behind any history already in memory, then trims the
        /// tail to EffectiveMaxHistory. Returns quietly if no path is stored, the load fails, or
        /// anything throws.
        /// </summary>
        public void LoadSongHistory()
        {
            if (string.IsNullOrEmpty(xP.Ga.Config.ConfigFileSongHistory) || _songHistory == null)
            {
                return;
            }
            try
            {
                ProfileConfig config = new ProfileConfig(xP.Ga.Config.ConfigFileSongHistory);
                string path = config.GetValue(AO.ON.bbQ(23786), Name, string.Empty);
                if (!string.IsNullOrEmpty(path))
                {
                    using (MediaLibrary lib = new MediaLibraryFile(path, 0, true, true, false, false))
                    {
                        if (lib.Load(string.Empty))
                        {
                            int count = lib.TrackCount;
                            lock (_songHistory)
                            {
                                for (int i = 0; i < count; i++)
                                {
                                    MediaEntry temp = lib.GetTrack(i, false);
                                    if (temp != null)
                                    {
                                        _songHistory.Add(temp);
                                    }
                                }
                            }
                        }
                    }
                    // The trim runs after the inner library is disposed and outside the history
                    // lock.
                    if ((EffectiveMaxHistory > 0) && (_songHistory.Count > EffectiveMaxHistory))
                    {
                        _songHistory.RemoveRange(EffectiveMaxHistory, _songHistory.Count - EffectiveMaxHistory);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Puts the entry at the front and drops whatever falls past the limit. With a limit of 10
        /// and 10 entries, the insert makes 11 and RemoveRange(10, 1) removes the oldest. In the -1
        /// mode with two or fewer tracks the limit is 0, so the entry is removed again at once.
        /// </summary>
        public void AddSongHistory(MediaEntry entry)
        {
            if ((MaxHistory != 0) && (entry != null) && (_songHistory != null))
            {
                lock (_songHistory)
                {
                    _songHistory.Insert(0, entry);
                    if (_songHistory.Count > EffectiveMaxHistory)
                    {
                        _songHistory.RemoveRange(EffectiveMaxHistory, _songHistory.Count - EffectiveMaxHistory);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the entry may be played. It fails on an exact track-name match
        /// anywhere in the history. It also fails when, for a local or downloaded non-embedded
        /// track, the artist matches one of the newest entries. When checkGlobalHistory is set, the
        /// global history is consulted only after the local checks pass.
        /// </summary>
        public bool CheckSongHistory(MediaEntry entry, bool checkGlobalHistory = false)
        {
            bool flag = true;
            if ((MaxHistory != 0) && (entry != null) && (_songHistory != null))
            {
                lock (_songHistory)
                {
                    // The match uses the track-name comparer rather than reference equality, so a
                    // separate MediaEntry object for the same track is still caught.
                    flag = !_songHistory.Contains(entry, TracknameComparer);
                    if (!flag)
                    {
                        // Wraps to zero before incrementing so the statistic never overflows.
                        if (_historyhits == int.MaxValue)
                        {
                            _historyhits = 0;
                        }
                        _historyhits++;
                        if (ProppFrexx_ONAIR.DebugLogger != null)
                        {
                            ProppFrexx_ONAIR.DebugLogger.Enqueue(string.Format(AO.ON.bbQ(23812), Name, entry));
                        }
                    }
                    if (flag)
                    {
                        if (!entry.IsURL || entry.IsDownload)
                        {
                            if (!entry.IsEmbeddedType)
                            {
                                // The artist window is the newest quarter of the history, capped
                                // at 50 entries. With 40 entries it checks the 10 newest, and with
                                // 300 entries it stops at 50. Below 4 entries nothing is checked.
                                int depth = (_songHistory.Count / 4);
                                for (int k = 0, kx = Math.Min(50, (_songHistory.Count / 4)); k < kx; k++)
                                {
                                    MediaEntry t = _songHistory[k];
                                    if (k >= depth)
                                    {
                                        break;
                                    }
                                    // Both artists are lowercased, then tested in turn: equality,
                                    // a whole-word containment in either direction, and a shared
                                    // part after splitting on the separators. The first hit
                                    // rejects the track and stops the loop.
                                    if (!string.IsNullOrWhiteSpace(entry.Artist) && !string.IsNullOrWhiteSpace(t.Artist))
                                    {
                                        string elart = entry.Artist.ToLower();
                                        string hiart = t.Artist.ToLower();
                                        if (elart.Equals(hiart))
                                        {
                                            flag = false;
                                            if (ProppFrexx_ONAIR.DebugLogger != null)
                                            {
                                                ProppFrexx_ONAIR.DebugLogger.Enqueue(string.Format(AO.ON.bbQ(23980), Name, entry, entry.Artist, depth));
                                            }
                                            break;
                                        }
                                        else if (LibHistContains(elart, hiart))
                                        {
                                            flag = false;
                                            if (ProppFrexx_ONAIR.DebugLogger != null)
                                            {
                                                ProppFrexx_ONAIR.DebugLogger.Enqueue(string.Format(AO.ON.bbQ(24180), Name, entry, elart, hiart, depth));
                                            }
                                            break;
                                        }
                                        else if (LibHistContains(hiart, elart))
                                        {
                                            flag = false;
                                            if (ProppFrexx_ONAIR.DebugLogger != null)
                                            {
                                                ProppFrexx_ONAIR.DebugLogger.Enqueue(string.Format(AO.ON.bbQ(24180), Name, entry, elart, hiart, depth));
                                            }
                                            break;
                                        }
                                        else if (SplitStringArtistCompare(elart, hiart))
                                        {
                                            flag = false;
                                            if (ProppFrexx_ONAIR.DebugLogger != null)
                                            {
                                                ProppFrexx_ONAIR.DebugLogger.Enqueue(string.Format(AO.ON.bbQ(24408), Name, entry, elart, hiart, depth));
                                            }
                                            break;
                                        }
                                    }
                                }
                                // An artist rejection counts as one hit no matter which test
                                // caught it.
                                if (!flag)
                                {
                                    if (_historyhits == int.MaxValue)
                                    {
                                        _historyhits = 0;
                                    }
                                    _historyhits++;
                                }
                            }
                        }
                    }
                }
            }
            if (flag && checkGlobalHistory)
            {
                // The global list is searched only when the global history setting is positive and
                // xP.Ga.UpdateEntry returns true for the entry. An exception during the search
                // leaves the result at true.
                if (xP.Ga.Config.SCHEDULER_GlobalSongHistory > 0)
                {
                    if (xP.Ga.UpdateEntry(entry))
                    {
                        try
                        {
                            flag = !Gn.hX.eRx.Contains(entry, TracknameComparer);
                            if (!flag)
                            {
                                if (ProppFrexx_ONAIR.DebugLogger != null)
                                {
                                    ProppFrexx_ONAIR.DebugLogger.Enqueue(string.Format(AO.ON.bbQ(24652), Name, entry));
                                }
                            }
                        }
                        catch { }
                    }
                }
            }
            return flag;
        }

        /// <summary>
        /// One shared comparer is used for every history lookup.
        /// </summary>
        private static readonly MediaEntryTracknameComparer TracknameComparer = new MediaEntryTracknameComparer();

        /// <summary>
        /// Returns true when part occurs in text as whole words, bounded by the string's start or
        /// end or by whitespace. Only the first occurrence is examined. For example, "the beatles
        /// tribute" contains "beatles" at 4, with spaces on both sides, so it returns true.
        /// "beatlesque" contains it at 0 followed by 'q', so it returns false. An exception counts
        /// as a match, which rejects the track.
        /// </summary>
        private static bool LibHistContains(string text, string part)
        {
            bool flag = false;
            try
            {
                text = text.Trim();
                part = part.Trim();
                int idx = text.IndexOf(part);
                if (idx >= 0)
                {
                    // The match ends the string, so only its left edge needs checking.
                    if ((idx + part.Length) == text.Length)
                    {
                        if (idx == 0)
                        {
                            flag = true;
                        }
                        else if (char.IsWhiteSpace(text[idx - 1]))
                        {
                            flag = true;
                        }
                    }
                    else if ((idx + part.Length) < text.Length)
                    {
                        // The match is inside the string, so the character after it must be
                        // whitespace, and the one before it too unless the match starts the
                        // string.
                        if (char.IsWhiteSpace(text[idx + part.Length]))
                        {
                            if ((idx == 0) || char.IsWhiteSpace(text[idx - 1]))
                            {
                                flag = true;
                            }
                        }
                    }
                }
            }
            catch
            {
                flag = true;
            }
            return flag;
        }

        private static readonly string[] ArtistSeparators = new[] { AO.ON.bbQ(12504), AO.ON.bbQ(12536), AO.ON.bbQ(12568), AO.ON.bbQ(24956), AO.ON.bbQ(12620), AO.ON.bbQ(12652), AO.ON.bbQ(12684), AO.ON.bbQ(24968), AO.ON.bbQ(24984), AO.ON.bbQ(12732), AO.ON.bbQ(12756), AO.ON.bbQ(12780), AO.ON.bbQ(12820), AO.ON.bbQ(12856), AO.ON.bbQ(12944), AO.ON.bbQ(9620), AO.ON.bbQ(12972), AO.ON.bbQ(25008), AO.ON.bbQ(12978), AO.ON.bbQ(12984), AO.ON.bbQ(12990), AO.ON.bbQ(12996), AO.ON.bbQ(11632), AO.ON.bbQ(11638) };

        /// <summary>
        /// Splits both artist strings on ArtistSeparators and trims each part. Parts of two
        /// characters or fewer are dropped, as is one fixed excluded token. Returns true if the two
        /// part lists share any string. For example, {"alpha","beta"} and {"beta","gamma"} share
        /// "beta". An exception also returns true.
        /// </summary>
        internal static bool SplitStringArtistCompare(string artistA, string artistB)
        {
            bool flag = false;
            try
            {
                string[] aa = artistA.Split(ArtistSeparators, StringSplitOptions.RemoveEmptyEntries);
                List<string> ala = new List<string>(aa.Length);
                foreach (string asp in aa)
                {
                    string asu = asp.Trim();
                    if (!string.IsNullOrWhiteSpace(asu))
                    {
                        if ((asu.Length > 2) && (asu != AO.ON.bbQ(24826)))
                        {
                            ala.Add(asu);
                        }
                    }
                }
                string[] bb = artistB.Split(ArtistSeparators, StringSplitOptions.RemoveEmptyEntries);
                List<string> blb = new List<string>(bb.Length);
                foreach (string bsp in bb)
                {
                    string bsu = bsp.Trim();
                    if (!string.IsNullOrWhiteSpace(bsu))
                    {
                        if ((bsu.Length > 2) && (bsu != AO.ON.bbQ(24826)))
                        {
                            blb.Add(bsu);
                        }
                    }
                }
                // Intersect uses default string equality, which is case-sensitive;
                // CheckSongHistory passes lowercased artists for this reason.
                if ((ala.Count > 0) && (blb.Count > 0))
                {
                    foreach (string bb1 in ala.Intersect(blb))
                    {
                        flag = true;
                        break;
                    }
                }
            }
            catch
            {
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// Finds the entry by the list's default equality, not by the track-name comparer. With
        /// lastOnly set, it removes the entry only if it is the newest one at index 0.
        /// </summary>
        public void RemoveFromSongHistory(MediaEntry entry, bool lastOnly = false)
        {
            if (_songHistory != null)
            {
                lock (_songHistory)
                {
                    int idx = _songHistory.IndexOf(entry);
                    if (idx >= 0)
                    {
                        if (!lastOnly || (idx == 0))
                        {
                            _songHistory.RemoveAt(idx);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Also resets the hit counter, so the statistics start again with the history.
        /// </summary>
        public void ClearSongHistory()
        {
            if (_songHistory != null)
            {
                lock (_songHistory)
                {
                    _songHistory.Clear();
                    _historyhits = 0;
                }
            }
        }

        /// <summary>
        /// Remembers the current name as the original before switching, so OriginalFilename points
        /// at the old file. Filename stays changed even if Save returns false.
        /// </summary>
        public bool SaveAs(string filename)
        {
            _originalFilename = Filename;
            Filename = filename;
            return Save();
        }

        /// <summary>
        /// Orders libraries by Name without regard to case by uppercasing both names. Any other
        /// object type throws ArgumentException.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is MediaLibrary)
            {
                MediaLibrary temp = (MediaLibrary)obj;
                return this.Name.ToUpper().CompareTo(temp.Name.ToUpper());
            }
            throw new ArgumentException(AO.ON.bbQ(24836), obj.ToString());
        }

        /// <summary>
        /// Equality uses Name with case-sensitive comparison, so two libraries can compare as 0 in
        /// CompareTo and still not be equal here. GetHashCode below uses the same Name, which keeps
        /// hashing consistent with Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            MediaLibrary sobj = obj as MediaLibrary;
            if (sobj == null)
            {
                return false;
            }
            else
            {
                return Name.Equals(sobj.Name);
            }
        }

        public override int GetHashCode()
        {
            return Name.GetHashCode();
        }
    }

    /// <summary>
    /// Holds a rescan's options and the caption, message and icon reported when it ends. It is
    /// disposed once, at which point it logs a summary.
    /// </summary>
    public class RescanHelper : IDisposable
    {
        private bool _disposed = false;

        // Konstruktor
        public RescanHelper(MediaLibrary lib, bool isCartwall)
        {
            ResultCaption = string.Empty;
            ResultMessage = string.Empty;
            // Icon index 56 is the default, and the constructor switches to 27 for a cartwall.
            ResultIconIdx = 56;
            RescanStarted = DateTime.Now;
            LibName = string.Empty;
            RemoveTAGDataOnly = true;
            // Folder libraries always do a full rescan. Otherwise RemoveTAGDataOnly stays true
            // unless forced metadata reading is on and a metadata database or file is configured.
            // For example, forced reading with no database and no file still gives true.
            if (lib.IsFolderLib)
            {
                RemoveTAGDataOnly = false;
            }
            else
            {
                RemoveTAGDataOnly = !xP.Ga.Config.ForceMetaDataReading || (string.IsNullOrEmpty(xP.Ga.Config.UseMetaDataDatabase) && !xP.Ga.Config.UseMetaDataFile);
            }
            // The caption's format receives one of two fixed texts, chosen by whether the library
            // is a cartwall.
            ResultCaption = string.Format(AO.ON.bbQ(25014), (isCartwall ? AO.ON.bbQ(25090) : AO.ON.bbQ(25076)));
            LibName = lib.Name;
            if (isCartwall)
            {
                ResultIconIdx = 27;
            }
        }

        // Destruktor
        ~RescanHelper()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Setting the flag before logging means a second Dispose, or a later finalizer run,
            // logs nothing more.
            if (_disposed)
            {
                return;
            }
            _disposed = true;
            if (ProppFrexx_ONAIR.DebugLogger != null)
            {
                ProppFrexx_ONAIR.DebugLogger.Enqueue(string.Format(AO.ON.bbQ(25110), LibName, RemoveTAGDataOnly, ForceTAGReReading, ResultCaption, ResultMessage));
            }
        }

        /// <summary>
        /// The field initialisers repeat the constructor's starting values.
        /// </summary>
        public string ResultCaption = string.Empty;

        public string ResultMessage = string.Empty;

        public int ResultIconIdx = 56;

        public DateTime RescanStarted = DateTime.Now;

        public string LibName = string.Empty;

        public bool RemoveTAGDataOnly = true;

        /// <summary>
        /// Starts false; the constructor never sets it, so callers turn it on before a rescan.
        /// </summary>
        public bool ForceTAGReReading = false;

        /// <summary>
        /// Starts at zero; the constructor does not change it.
        /// </summary>
        public int NumTAGsRead = 0;

    }

}
