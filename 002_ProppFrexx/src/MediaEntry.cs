/*
 * Represents one playlist item: its file name, tag text, duration, and the mix positions used to
 * play it, plus per-entry lists of volume points, events, hot starts, loops and named cue points.
 * The public constructors sort each entry into a MediaEntryType from its file name, with special
 * cases for URLs and reserved prefixes. A container constructor builds an entry whose duration is
 * the sum of its children's playtimes. Text metadata is kept either in private string fields or,
 * once a TAG_INFO is attached through TAGs, inside that object. The TAGs setter moves the values
 * between the two stores, and every text property reads and writes whichever store is active.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Un4seen.Bass;
using Un4seen.Bass.AddOn.Tags;

namespace ProppFrexx
{
    [Serializable]
    public partial class MediaEntry : IComparable, IEquatable<MediaEntry>
    {
        internal static Dictionary<string, string> _audioExts;
        internal static Dictionary<string, string> _plsExts;

        /// <summary>
        /// Child entries when this entry is a container. It stays null for entries built from a
        /// file name, and for the container constructor when its collection argument is null.
        /// </summary>
        public MediaEntryCollection MediaCollection;

        public string Trackname;
        public TimeSpan Duration;
        /// <summary>
        /// Set only for container entries built from a prefixed name. It takes the passed duration
        /// when that duration is non-negative and zero otherwise.
        /// </summary>
        public TimeSpan ScriptDuration;
        public DateTime TAGsLastRead;
        public string ModeratorText;
        public MediaEntryType EntryType;
        public Guid GUID;

        private MediaEntryOptions _options;

        /// <summary>
        /// Mix markers are in seconds, because EffectivePlaytime subtracts them from
        /// Duration.TotalSeconds. Cue-in, full level and both ramps use -1 to mean unset. Outro,
        /// fade-out, next and cue-out use double.MaxValue to mean unset, and every constructor sets
        /// these defaults.
        /// </summary>
        private double _cuein;
        private double _fulllevel;
        private double _ramp;
        private double _ramp2;
        private double _outro;
        private double _fadeout;
        private double _next;
        private double _cueout;
        /// <summary>
        /// Never positive: the CueInOffset setter stores any value of zero or more as 0.
        /// </summary>
        private double _cueinOffset;
        private MixInOption _mixIn;
        private float _bpm;
        /// <summary>
        /// A percentage that scales effective times by 1 + _tempo/100. For example, _tempo 10 turns
        /// 200 s into 200/1.1 ≈ 181.8 s.
        /// </summary>
        private float _tempo;
        private float _gain;
        private char _trackStartIndicator;
        private char _trackEndIndicator;
        private byte _tempoStart;
        private byte _tempoEnd;
        /// <summary>
        /// Byte flags holding 0 or 1, set from boolean tests in the constructors.
        /// </summary>
        private byte _isURL;
        private byte _isDownload;
        private SpecialElementType _specialElement;
        private List<VolumePoint> _volumePoints;
        /// <summary>
        /// Unlike _volumePoints, this list is not created by the constructors. It stays null unless
        /// a non-flat clone copies one.
        /// </summary>
        private List<VolumePoint> _volumePointsHook;
        private List<EventEntry> _eventEntries;
        /// <summary>
        /// Hot starts, loop points and cue points are not allocated in any constructor here. They
        /// are only reached through the Set/Get methods and their count properties.
        /// </summary>
        private List<double> _hotstartPositions;
        private List<LoopPoint> _loopPoints;
        private Dictionary<string, CuePoint> _cuePoints;
        private Dictionary<string, string> _otherFields;

        /// <summary>
        /// When non-null, this object is the active store for file name, title, artist, album,
        /// genre, year, grouping, mood, rating and ISRC, and the matching private strings below are
        /// not read.
        /// </summary>
        private TAG_INFO _tags;
        
        /// <summary>
        /// Backing text used only while _tags is null. The TAGs setter clears these fields when
        /// tags are attached and refills them when tags are detached.
        /// </summary>
        private string _filename;
        private string _title;
        private string _artist;
        private string _album;
        private string _genre;
        private string _year;
        private string _grouping;
        private string _mood;
        private string _rating;
        private string _isrc;

        #region Constructor(s)

        /// <summary>
        /// Sets the same defaults as the public constructors and nothing more, so EntryType keeps
        /// its default enum value.
        /// </summary>
        private MediaEntry()
            : base()
        {
            Trackname = string.Empty;
            Duration = TimeSpan.Zero;
            ScriptDuration = TimeSpan.Zero;
            TAGsLastRead = DateTime.MinValue;
            ModeratorText = string.Empty;
            GUID = Guid.Empty;
            _cuein = -1d;
            _fulllevel = -1d;
            _ramp = -1d;
            _ramp2 = -1d;
            _outro = double.MaxValue;
            _fadeout = double.MaxValue;
            _next = double.MaxValue;
            _cueout = double.MaxValue;
            _bpm = -1f;
            _gain = 1f;
            _trackStartIndicator = ' ';
            _trackEndIndicator = ' ';
            _volumePoints = new List<VolumePoint>();
            _eventEntries = new List<EventEntry>();
            _otherFields = new Dictionary<string, string>();
            _filename = string.Empty;
            _title = string.Empty;
            _artist = string.Empty;
            _album = string.Empty;
            _genre = string.Empty;
            _year = string.Empty;
            _grouping = string.Empty;
            _mood = string.Empty;
            _rating = string.Empty;
            _isrc = string.Empty;
        }

        /// <summary>
        /// Copy constructor. Identity, text, flags, options and the special element are always
        /// copied. Mix markers, tempo, gain, tags, moderator text, volume points, events, hot
        /// starts, loops and cue points are copied only when flat is false. Children of a
        /// non-script container are cloned recursively with the same flat value.
        /// </summary>
        protected MediaEntry(MediaEntry entryToClone, bool flat)
            : base()
        {
            Trackname = string.Empty;
            Duration = TimeSpan.Zero;
            ScriptDuration = TimeSpan.Zero;
            TAGsLastRead = DateTime.MinValue;
            ModeratorText = string.Empty;
            GUID = Guid.Empty;
            _cuein = -1d;
            _fulllevel = -1d;
            _ramp = -1d;
            _ramp2 = -1d;
            _outro = double.MaxValue;
            _fadeout = double.MaxValue;
            _next = double.MaxValue;
            _cueout = double.MaxValue;
            _bpm = -1f;
            _gain = 1f;
            _trackStartIndicator = ' ';
            _trackEndIndicator = ' ';
            _volumePoints = new List<VolumePoint>();
            _eventEntries = new List<EventEntry>();
            _otherFields = new Dictionary<string, string>();
            _filename = string.Empty;
            _title = string.Empty;
            _artist = string.Empty;
            _album = string.Empty;
            _genre = string.Empty;
            _year = string.Empty;
            _grouping = string.Empty;
            _mood = string.Empty;
            _rating = string.Empty;
            _isrc = string.Empty;

            // Filename and the text properties are copied before TAGs further down. This order
            // matters because the TAGs setter stamps the tag object with this entry's Filename and
            // fills its empty fields from the values already copied here.
            Filename = entryToClone.Filename;
            if (entryToClone.MediaCollection != null)
            {
                // An embedded script container gets an empty collection with the source's
                // capacity. Its children are not copied.
                if (entryToClone.IsEmbeddedScriptContainer)
                {
                    this.MediaCollection = new MediaEntryCollection(entryToClone.MediaCollection.Capacity);
                }
                else
                {
                    this.MediaCollection = new MediaEntryCollection(entryToClone.MediaCollection.Count);
                    foreach (MediaEntry x in entryToClone.MediaCollection)
                    {
                        this.MediaCollection.Add(x.Clone(flat));
                    }
                }
            }
            Trackname = entryToClone.Trackname;
            Duration = entryToClone.Duration;
            ScriptDuration = entryToClone.ScriptDuration;
            EntryType = entryToClone.EntryType;
            GUID = entryToClone.GUID;
            Title = entryToClone.Title;
            Artist = entryToClone.Artist;
            Album = entryToClone.Album;
            Genre = entryToClone.Genre;
            Year = entryToClone.Year;
            Grouping = entryToClone.Grouping;
            Mood = entryToClone.Mood;
            Rating = entryToClone.Rating;
            ISRC = entryToClone.ISRC;
            BPM = entryToClone.BPM;
            TrackStartIndicator = entryToClone.TrackStartIndicator;
            TrackEndIndicator = entryToClone.TrackEndIndicator;
            TempoStart = entryToClone.TempoStart;
            TempoEnd = entryToClone.TempoEnd;
            // Converts the source's boolean flags back into the 0/1 byte form.
            _isURL = (byte)(entryToClone.IsURL != false ? 1 : 0);
            _isDownload = (byte)(entryToClone.IsDownload != false ? 1 : 0);
            _options = entryToClone.Options;
            if (entryToClone.IsSpecialElement)
            {
                // Cloned only when the source reports a special element, otherwise the field keeps
                // its default.
                _specialElement = entryToClone.SpecialElement.Clone();
            }

            if (!flat)
            {
                _cuein = entryToClone.CueIn;
                _fulllevel = entryToClone.FullLevel;
                _ramp = entryToClone.Ramp;
                _ramp2 = entryToClone.Ramp2;
                _outro = entryToClone.Outro;
                _fadeout = entryToClone.FadeOut;
                _next = entryToClone.Next;
                _cueout = entryToClone.CueOut;
                _tempo = entryToClone.Tempo;
                _gain = entryToClone.Gain;
                _cueinOffset = entryToClone.CueInOffset;
                _mixIn = entryToClone.MixIn;
                // Goes through the TAGs setter, so the cloned tag object becomes the active text
                // store and this entry's private text fields are cleared.
                if (entryToClone.TAGs != null)
                {
                    TAGs = entryToClone.TAGs.Clone();
                }
                ModeratorText = entryToClone.ModeratorText;
                if (entryToClone._volumePoints != null)
                {
                    // Holds the source list's lock while reading it. A new VolumePoint is built
                    // for each point, so the two entries never share point objects.
                    lock (entryToClone._volumePoints)
                    {
                        foreach (VolumePoint x in entryToClone._volumePoints)
                        {
                            _volumePoints.Add(new VolumePoint(x.Position, x.Level));
                        }
                    }
                }
                if (entryToClone._volumePointsHook != null)
                {
                    lock (entryToClone._volumePointsHook)
                    {
                        // Created only when the source has a hook list, so a source without one
                        // leaves this entry's list null.
                        _volumePointsHook = new List<VolumePoint>();
                        foreach (VolumePoint x in entryToClone._volumePointsHook)
                        {
                            _volumePointsHook.Add(new VolumePoint(x.Position, x.Level));
                        }
                    }
                }
                // Events are re-added one by one through AddEventEntry while the source list is
                // locked. Null slots returned by GetEventEntry are skipped.
                lock (entryToClone._eventEntries)
                {
                    int count = entryToClone.GetEventEntryCount();
                    for (int i = 0; i < count; i++)
                    {
                        EventEntry x = entryToClone.GetEventEntry(i);
                        if (x != null)
                        {
                            this.AddEventEntry(x.Position, x.EventType, x.Data);
                        }
                    }
                }

                if (entryToClone.HotStartPositionCount > 0)
                {
                    // Any exception ends the hot start copy silently. Positions copied before the
                    // failure are kept.
                    try
                    {
                        for (int i = 0; i < entryToClone.HotStartPositionCount; i++)
                        {
                            SetHotStartPosition(i, entryToClone.GetHotStartPosition(i));
                        }
                    }
                    catch
                    {
                        // ignore any errors
                    }
                }

                if (entryToClone.LoopPointCount > 0)
                {
                    // Loop points keep their index in the copy. Null slots are skipped, and each
                    // non-null point is cloned rather than shared.
                    for (int i = 0; i < entryToClone.LoopPointCount; i++)
                    {
                        LoopPoint x = entryToClone.GetLoopPoint(i);
                        if (x != null)
                        {
                            this.SetLoopPoint(i, x.Clone());
                        }
                    }
                }

                if ((entryToClone.CuePoints != null) && (entryToClone.CuePoints.Count > 0))
                {
                    foreach (KeyValuePair<string, CuePoint> v in entryToClone.CuePoints)
                    {
                        // One reserved key, matched with case-sensitive Equals, is left out of the
                        // copy. Every other cue point is cloned under its own key.
                        if (v.Key.Equals(EncodedStrings.Get(13002)))
                        {
                            continue;
                        }
                        SetCuePoint(v.Key, v.Value.Clone());
                    }
                }

            }
        }

        /// <summary>
        /// Builds an entry from a file name, track name and duration, then chooses its type. The
        /// checks run in this order: empty name, five reserved prefixes, supported audio, URL,
        /// supported playlist, and otherwise Document. For audio entries with no usable duration or
        /// name, the tags are read from the file.
        /// </summary>
        public MediaEntry(string filename, string trackname, TimeSpan duration)
        {
            Trackname = string.Empty;
            Duration = TimeSpan.Zero;
            ScriptDuration = TimeSpan.Zero;
            TAGsLastRead = DateTime.MinValue;
            ModeratorText = string.Empty;
            GUID = Guid.Empty;
            _cuein = -1d;
            _fulllevel = -1d;
            _ramp = -1d;
            _ramp2 = -1d;
            _outro = double.MaxValue;
            _fadeout = double.MaxValue;
            _next = double.MaxValue;
            _cueout = double.MaxValue;
            _bpm = -1f;
            _gain = 1f;
            _trackStartIndicator = ' ';
            _trackEndIndicator = ' ';
            _volumePoints = new List<VolumePoint>();
            _eventEntries = new List<EventEntry>();
            _otherFields = new Dictionary<string, string>();
            _filename = string.Empty;
            _title = string.Empty;
            _artist = string.Empty;
            _album = string.Empty;
            _genre = string.Empty;
            _year = string.Empty;
            _grouping = string.Empty;
            _mood = string.Empty;
            _rating = string.Empty;
            _isrc = string.Empty;
            // A null file name is treated as empty, so the Trim below cannot throw.
            if (filename == null)
            {
                filename = string.Empty;
            }

            Filename = filename.Trim();
            Title = trackname;
            Duration = duration;
            _isURL = (byte)((Filename.IndexOf(Path.VolumeSeparatorChar) > 1) ? 1 : 0);
            if (string.IsNullOrEmpty(Filename))
            {
                // With no file name, one reserved track name makes a zero-length TimeUpdate entry.
                // Any other name makes a Placeholder.
                if (trackname == EncodedStrings.Get(13012))
                {
                    Duration = TimeSpan.Zero;
                    EntryType = MediaEntryType.TimeUpdate;
                    Album = string.Empty;
                }
                else
                {
                    EntryType = MediaEntryType.Placeholder;
                    Album = EncodedStrings.Get(13048);
                }
            }
            else if (Filename.StartsWith(EncodedStrings.Get(13074)))
            {
                // Drops the first seven characters and keeps the rest as the file name. The prefix
                // branches all clear the URL flag and make the entry an EmbeddedContainer.
                Filename = Filename.Substring(7);
                _isURL = 0;
                EntryType = MediaEntryType.EmbeddedContainer;
                Title = trackname;
                Artist = EncodedStrings.Get(13092) + PlayerHelper.GetFileNameWithoutExtension(Filename);
                Album = EncodedStrings.Get(13112);
                // A negative passed duration gives a ScriptDuration of zero. Any other value is
                // copied.
                if (duration >= TimeSpan.Zero)
                {
                    ScriptDuration = Duration;
                }
                else
                {
                    ScriptDuration = TimeSpan.Zero;
                }
            }
            else if (Filename.StartsWith(EncodedStrings.Get(12156)))
            {
                // Rebuilds the name as the prefix followed by the trimmed text after the first
                // eight characters. This removes spaces after the prefix but keeps the prefix
                // itself in Filename.
                Filename = EncodedStrings.Get(12156) + Filename.Substring(8).Trim();
                _isURL = 0;
                EntryType = MediaEntryType.EmbeddedContainer;
                Title = trackname;
                Artist = EncodedStrings.Get(13152) + PlayerHelper.GetFileNameWithoutExtension(Filename.Substring(8));
                Album = EncodedStrings.Get(13112);
                // Three of the prefixed container kinds add SuppressOverlay to the options. The
                // first and last prefix branches do not.
                Options = Options | MediaEntryOptions.SuppressOverlay;
            }
            else if (Filename.StartsWith(EncodedStrings.Get(12176)))
            {
                Filename = EncodedStrings.Get(12176) + Filename.Substring(7).Trim();
                _isURL = 0;
                EntryType = MediaEntryType.EmbeddedContainer;
                Title = trackname;
                Artist = EncodedStrings.Get(13174) + PlayerHelper.GetFileNameWithoutExtension(Filename.Substring(7));
                Album = EncodedStrings.Get(13112);
                Options = Options | MediaEntryOptions.SuppressOverlay;
            }
            else if (Filename.StartsWith(EncodedStrings.Get(12194)))
            {
                Filename = EncodedStrings.Get(12194) + Filename.Substring(5).Trim();
                _isURL = 0;
                EntryType = MediaEntryType.EmbeddedContainer;
                Title = trackname;
                Artist = EncodedStrings.Get(13194) + Filename.Substring(5);
                Album = EncodedStrings.Get(13112);
                Options = Options | MediaEntryOptions.SuppressOverlay;
                if (duration >= TimeSpan.Zero)
                {
                    ScriptDuration = Duration;
                }
                else
                {
                    ScriptDuration = TimeSpan.Zero;
                }
            }
            else if (Filename.StartsWith(EncodedStrings.Get(12208)))
            {
                Filename = EncodedStrings.Get(12208) + Filename.Substring(6).Trim();
                _isURL = 0;
                EntryType = MediaEntryType.EmbeddedContainer;
                Title = trackname;
                Artist = EncodedStrings.Get(13210) + Filename.Substring(6);
                Album = EncodedStrings.Get(13228);
                if (duration >= TimeSpan.Zero)
                {
                    ScriptDuration = Duration;
                }
                else
                {
                    ScriptDuration = TimeSpan.Zero;
                }
            }
            else if (IsSupportedAudioFile(Filename))
            {
                EntryType = MediaEntryType.Music;
                // An audio file reached through a URL is flagged as a download. A local audio file
                // is not.
                _isDownload = (byte)((IsURL != false) ? 1 : 0);
            }
            else if (IsURL)
            {
                EntryType = MediaEntryType.InternetStream;
                // Non-audio URLs become internet streams, with both tempo bytes set to 50 and both
                // indicators set to '|'.
                _tempoStart = 50;
                _tempoEnd = 50;
                _trackStartIndicator = '|';
                _trackEndIndicator = '|';
            }
            else if (IsSupportedPlaylistFile(Filename))
            {
                EntryType = MediaEntryType.EmbeddedPlaylist;
                Album = EncodedStrings.Get(13254);
            }
            else
            {
                EntryType = MediaEntryType.Document;
            }

            // Tags are read only for audio entries that lack a duration or a track name. URL
            // entries are never read and only get -1 as their duration.
            if (IsAudioFile)
            {
                if ((Duration == TimeSpan.Zero) || string.IsNullOrEmpty(trackname))
                {
                    if (!IsURL)
                    {
                        TAG_INFO info = this.ReadTagInfo(false, 0, true);
                        if (info != null)
                        {
                            try
                            {
                                // A duration passed in as negative is also replaced by the tag
                                // duration. Exceptions raised while converting info.duration are
                                // ignored and leave the duration unchanged.
                                if (Duration <= TimeSpan.Zero)
                                {
                                    Duration = TimeSpan.FromSeconds(info.duration);
                                }
                            }
                            catch { }
                        }
                        else
                        {
                            // When no tag info is returned, a zero duration becomes -1 seconds to
                            // mark it unknown. The constructor then calls ParseFilename and
                            // returns early.
                            if (Duration == TimeSpan.Zero)
                            {
                                Duration = TimeSpan.FromSeconds(-1);
                            }

                            ParseFilename();

                            return;
                        }
                    }
                    else
                    {
                        if (Duration == TimeSpan.Zero)
                        {
                            Duration = TimeSpan.FromSeconds(-1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a container from an existing collection. Qualifying entries are added by
        /// reference, not cloned. A null collection returns right after the defaults, with no
        /// MediaCollection and a default EntryType.
        /// </summary>
        public MediaEntry(MediaEntryCollection collection, string trackname)
        {
            Trackname = string.Empty;
            Duration = TimeSpan.Zero;
            ScriptDuration = TimeSpan.Zero;
            TAGsLastRead = DateTime.MinValue;
            ModeratorText = string.Empty;
            GUID = Guid.Empty;
            _cuein = -1d;
            _fulllevel = -1d;
            _ramp = -1d;
            _ramp2 = -1d;
            _outro = double.MaxValue;
            _fadeout = double.MaxValue;
            _next = double.MaxValue;
            _cueout = double.MaxValue;
            _bpm = -1f;
            _gain = 1f;
            _trackStartIndicator = ' ';
            _trackEndIndicator = ' ';
            _volumePoints = new List<VolumePoint>();
            _eventEntries = new List<EventEntry>();
            _otherFields = new Dictionary<string, string>();
            _filename = string.Empty;
            _title = string.Empty;
            _artist = string.Empty;
            _album = string.Empty;
            _genre = string.Empty;
            _year = string.Empty;
            _grouping = string.Empty;
            _mood = string.Empty;
            _rating = string.Empty;
            _isrc = string.Empty;

            if (collection == null)
            {
                return;
            }

            MediaCollection = new MediaEntryCollection();
            Duration = TimeSpan.Zero;
            // count is the 1-based position in the source collection and is incremented for
            // skipped entries too. Only an included entry in the last source position adds its
            // EffectiveDuration. Every other included entry adds its EffectivePlaytime. For
            // example, with three items, items 1 and 2 add playtime and item 3 adds duration.
            long count = 1;
            foreach (MediaEntry x in collection)
            {
                // Included entries are local audio, downloaded URL audio, or any embedded type.
                // Plain stream URLs are left out.
                if ((x.IsAudioFile && (!x.IsURL || x.IsDownload)) || x.IsEmbeddedType)
                {
                    MediaCollection.Add(x);
                    if (count < collection.Count)
                    {
                        Duration = Duration.Add(x.EffectivePlaytime);
                    }
                    else
                    {
                        Duration = Duration.Add(x.EffectiveDuration);
                    }
                }
                count++;
            }

            EntryType = MediaEntryType.EmbeddedContainer;
            Filename = string.Empty;
            Title = trackname;
            // The artist text is built from a format string and the number of entries actually
            // included.
            Artist = string.Format(EncodedStrings.Get(13292), MediaCollection.Count);
            Album = EncodedStrings.Get(13112);
        }
        #endregion

        #region Public methods

        /// <summary>
        /// True when a file named Filename plus a fixed suffix exists. An empty file name gives
        /// false without touching the disk.
        /// </summary>
        public bool HasMetaDataFile
        {
            get
            {
                if (string.IsNullOrEmpty(Filename))
                {
                    return false;
                }

                if (File.Exists(Filename + EncodedStrings.Get(13318)))
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Returns 0 when no cue sheet is found, which is always the case for non-audio entries.
        /// Otherwise it returns the number of the first check that matched: 1 for the first
        /// appended suffix, 2 for the second appended suffix, and 3 when the file's extension is
        /// replaced by that second suffix.
        /// </summary>
        public int HasCueSheetFile
        {
            get
            {
                if (string.IsNullOrEmpty(Filename))
                {
                    return 0;
                }

                if (IsAudioFile)
                {
                    if (File.Exists(Filename + EncodedStrings.Get(13332)))
                    {
                        return 1;
                    }

                    if (File.Exists(Filename + EncodedStrings.Get(13344)))
                    {
                        return 2;
                    }

                    if (File.Exists(Path.ChangeExtension(Filename, EncodedStrings.Get(13344))))
                    {
                        return 3;
                    }

                    return 0;
                }
                return 0;
            }
        }

        public double CueIn
        {
            get
            {
                return _cuein;
            }
            set
            {
                _cuein = value;
            }
        }

        /// <summary>
        /// Positive and zero values are both stored as 0, so only negative offsets survive. For
        /// example, 2.5 is stored as 0 and -1.5 is stored as -1.5.
        /// </summary>
        public double CueInOffset
        {
            get
            {
                return _cueinOffset;
            }
            set
            {
                if (value >= 0)
                {
                    _cueinOffset = 0.0;
                }
                else
                {
                    _cueinOffset = value;
                }
            }
        }

        public MixInOption MixIn
        {
            get
            {
                return _mixIn;
            }
            set
            {
                _mixIn = value;
            }
        }

        public double FullLevel
        {
            get
            {
                return _fulllevel;
            }
            set
            {
                _fulllevel = value;
            }
        }

        /// <summary>
        /// Keeps _ramp no later than _ramp2 when both are set, with -1 meaning unset. With _ramp2 =
        /// 10, setting 12 gives _ramp = 10 and _ramp2 = 12, while setting 5 gives _ramp = 5.
        /// Setting -1 moves 10 into _ramp and clears _ramp2.
        /// </summary>
        public double Ramp
        {
            get
            {
                return _ramp;
            }
            set
            {
                if (_ramp2 != -1)
                {
                    if ((value > _ramp2) || (value == -1))
                    {
                        _ramp = _ramp2;
                        _ramp2 = value;
                    }
                    else
                    {
                        _ramp = value;
                    }
                }
                else
                {
                    _ramp = value;
                }
            }
        }

        /// <summary>
        /// Swaps the two ramps when a set value is earlier than a set _ramp. With _ramp = 8,
        /// setting 3 gives _ramp = 3 and _ramp2 = 8. Setting -1 only clears _ramp2.
        /// </summary>
        public double Ramp2
        {
            get
            {
                return _ramp2;
            }
            set
            {
                if ((value != -1) && (_ramp != -1) && (value < _ramp))
                {
                    _ramp2 = _ramp;
                    _ramp = value;
                }
                else
                {
                    _ramp2 = value;
                }
            }
        }

        public double Outro
        {
            get
            {
                return _outro;
            }
            set
            {
                _outro = value;
            }
        }

        public double FadeOut
        {
            get
            {
                return _fadeout;
            }
            set
            {
                _fadeout = value;
            }
        }

        public double Next
        {
            get
            {
                return _next;
            }
            set
            {
                _next = value;
            }
        }

        public double CueOut
        {
            get
            {
                return _cueout;
            }
            set
            {
                _cueout = value;
            }
        }

        /// <summary>
        /// Playing time up to the mix-out point, scaled by tempo. The end is Next if set, else
        /// CueOut, else the full duration, minus CueIn if set. For example, Duration 240, CueIn 5,
        /// Next 230 and tempo 0 give 225 s. An unknown or negative duration returns zero.
        /// </summary>
        public TimeSpan EffectivePlaytime
        {
            get
            {
                try
                {
                    if (Duration <= TimeSpan.Zero)
                    {
                        return TimeSpan.Zero;
                    }

                    double duration1 = Duration.TotalSeconds;
                    // When hook cue points are in use, the markers come from the cue point stored
                    // under a reserved key instead of from this entry's fields. A missing one is
                    // replaced by a new CuePoint.
                    if (this.UseHookCuePoints)
                    {
                        // use hook cue points from cue point dictionary
                        CuePoint hookCuePoint = this.GetCuePoint(EncodedStrings.Get(12144));
                        if (hookCuePoint == null)
                        {
                            hookCuePoint = new CuePoint();
                        }
                        if (hookCuePoint.Next != double.MaxValue)
                        {
                            duration1 = hookCuePoint.Next;
                        }
                        else if (hookCuePoint.CueOut != double.MaxValue)
                        {
                            duration1 = hookCuePoint.CueOut;
                        }
                        if (hookCuePoint.CueIn != -1)
                        {
                            duration1 = duration1 - hookCuePoint.CueIn;
                        }

                        return TimeSpan.FromSeconds(duration1 / (1.0 + (_tempo / 100.0)));
                    }
                    if (_next != double.MaxValue)
                    {
                        duration1 = _next;
                    }
                    else if (_cueout != double.MaxValue)
                    {
                        duration1 = _cueout;
                    }
                    if (_cuein != -1)
                    {
                        duration1 = duration1 - _cuein;
                    }

                    return TimeSpan.FromSeconds(duration1 / (1.0 + (_tempo / 100.0)));
                }
                catch
                {
                    // On any exception, the whole duration is returned, scaled by the same tempo
                    // factor.
                    return TimeSpan.FromSeconds((double)Duration.TotalSeconds / (1.0 + (_tempo / 100.0)));
                }
            }
        }

        /// <summary>
        /// Like EffectivePlaytime but ignores Next, so the end is CueOut or the full duration. For
        /// example, Duration 240, CueIn 5, CueOut 235 and tempo 20 give 230/1.2 ≈ 191.7 s.
        /// </summary>
        public TimeSpan EffectiveDuration
        {
            get
            {
                try
                {
                    if (Duration <= TimeSpan.Zero)
                    {
                        return TimeSpan.Zero;
                    }

                    double duration1 = Duration.TotalSeconds;
                    if (this.UseHookCuePoints)
                    {
                        // use hook cue points from cue point dictionary
                        CuePoint hookCuePoint = this.GetCuePoint(EncodedStrings.Get(12144));
                        if (hookCuePoint == null)
                        {
                            hookCuePoint = new CuePoint();
                        }
                        if (hookCuePoint.CueOut != double.MaxValue)
                        {
                            duration1 = hookCuePoint.CueOut;
                        }
                        if (hookCuePoint.CueIn != -1)
                        {
                            duration1 = duration1 - hookCuePoint.CueIn;
                        }

                        return TimeSpan.FromSeconds(duration1 / (1.0 + (_tempo / 100.0)));
                    }
                    if (_cueout != double.MaxValue)
                    {
                        duration1 = _cueout;
                    }
                    if (_cuein != -1)
                    {
                        duration1 = duration1 - _cuein;
                    }

                    return TimeSpan.FromSeconds(duration1 / (1.0 + (_tempo / 100.0)));
                }
                catch
                {
                    return TimeSpan.FromSeconds((double)Duration.TotalSeconds / (1.0 + (_tempo / 100.0)));
                }
            }
        }

        /// <summary>
        /// Attaching a TAG_INFO stamps it with this entry's file name and fills its empty text
        /// fields from the current values, then makes it the active store. Passing null copies the
        /// old tag text back into the private fields, removes its pictures and clears its
        /// proppfrexx field before dropping it. The old object is changed in place, so other
        /// holders of it see those changes.
        /// </summary>
        public TAG_INFO TAGs
        {
            get
            {
                return _tags;
            }
            set
            {
                if (value != null)
                {
                    // These reads happen before _tags is replaced, so the getters still return the
                    // previous store, whether that is the private fields or an earlier tag object.
                    value.filename = Filename;
                    if (string.IsNullOrEmpty(value.title))
                    {
                        value.title = Title;
                    }

                    if (string.IsNullOrEmpty(value.artist))
                    {
                        value.artist = Artist;
                    }

                    if (string.IsNullOrEmpty(value.album))
                    {
                        value.album = Album;
                    }

                    if (string.IsNullOrEmpty(value.genre))
                    {
                        value.genre = Genre;
                    }

                    if (string.IsNullOrEmpty(value.year))
                    {
                        value.year = Year;
                    }

                    if (string.IsNullOrEmpty(value.grouping))
                    {
                        value.grouping = Grouping;
                    }

                    if (string.IsNullOrEmpty(value.mood))
                    {
                        value.mood = Mood;
                    }

                    if (string.IsNullOrEmpty(value.rating))
                    {
                        value.rating = Rating;
                    }

                    if (string.IsNullOrEmpty(value.isrc))
                    {
                        value.isrc = ISRC;
                    }

                    _tags = value;

                    // Each listed tag field is passed by reference to StringPool.Lookup, which may
                    // replace the stored string in place.
                    StringPool.Lookup(ref _tags.artist);
                    StringPool.Lookup(ref _tags.album);
                    StringPool.Lookup(ref _tags.genre);
                    StringPool.Lookup(ref _tags.grouping);
                    StringPool.Lookup(ref _tags.mood);
                    StringPool.Lookup(ref _tags.rating);
                    StringPool.Lookup(ref _tags.albumartist);
                    StringPool.Lookup(ref _tags.bpm);
                    StringPool.Lookup(ref _tags.composer);
                    StringPool.Lookup(ref _tags.conductor);
                    StringPool.Lookup(ref _tags.copyright);
                    StringPool.Lookup(ref _tags.disc);
                    StringPool.Lookup(ref _tags.encodedby);
                    StringPool.Lookup(ref _tags.lyricist);
                    StringPool.Lookup(ref _tags.producer);
                    StringPool.Lookup(ref _tags.publisher);
                    StringPool.Lookup(ref _tags.remixer);
                    StringPool.Lookup(ref _tags.track);
                    StringPool.Lookup(ref _tags.pfrestrictions);
                    StringPool.Lookup(ref _tags.style);
                    StringPool.Lookup(ref _tags.energy);
                    StringPool.Lookup(ref _tags.gender);
                    StringPool.Lookup(ref _tags.country);

                    // Cleared because the getters no longer read these fields while _tags is
                    // non-null. _filename becomes null rather than empty.
                    _filename = null;
                    _title = string.Empty;
                    _artist = string.Empty;
                    _album = string.Empty;
                    _genre = string.Empty;
                    _year = string.Empty;
                    _grouping = string.Empty;
                    _mood = string.Empty;
                    _rating = string.Empty;
                    _isrc = string.Empty;
                }
                else
                {
                    if (_tags != null)
                    {
                        StringPool.Lookup(ref _tags.artist);
                        StringPool.Lookup(ref _tags.album);
                        StringPool.Lookup(ref _tags.genre);
                        StringPool.Lookup(ref _tags.grouping);
                        StringPool.Lookup(ref _tags.mood);
                        StringPool.Lookup(ref _tags.rating);
                        StringPool.Lookup(ref _tags.albumartist);
                        StringPool.Lookup(ref _tags.bpm);
                        StringPool.Lookup(ref _tags.composer);
                        StringPool.Lookup(ref _tags.conductor);
                        StringPool.Lookup(ref _tags.copyright);
                        StringPool.Lookup(ref _tags.disc);
                        StringPool.Lookup(ref _tags.encodedby);
                        StringPool.Lookup(ref _tags.lyricist);
                        StringPool.Lookup(ref _tags.producer);
                        StringPool.Lookup(ref _tags.publisher);
                        StringPool.Lookup(ref _tags.remixer);
                        StringPool.Lookup(ref _tags.track);
                        StringPool.Lookup(ref _tags.pfrestrictions);
                        StringPool.Lookup(ref _tags.style);
                        StringPool.Lookup(ref _tags.energy);
                        StringPool.Lookup(ref _tags.gender);
                        StringPool.Lookup(ref _tags.country);

                        // Copies are taken after the pool lookups, so the private fields receive
                        // the values those lookups left in the tag object.
                        _filename = _tags.filename;
                        _title = _tags.title;
                        _artist = _tags.artist;
                        _album = _tags.album;
                        _genre = _tags.genre;
                        _year = _tags.year;
                        _grouping = _tags.grouping;
                        _mood = _tags.mood;
                        _rating = _tags.rating;
                        _isrc = _tags.isrc;
                        _tags.RemoveAllPictures();
                        _tags.proppfrexx = string.Empty;
                    }
                    _tags = value;
                }
            }
        }

        /// <summary>
        /// Reads and writes whichever store is active. Null is stored as empty, and a value equal
        /// to the current one under case-sensitive Equals is not written again.
        /// </summary>
        public string Filename
        {
            get
            {
                if (_tags != null)
                {
                    return _tags.filename;
                }

                return _filename;
            }
            set
            {
                if (value == null)
                {
                    if (_tags == null)
                    {
                        _filename = string.Empty;
                    }
                    else
                    {
                        _tags.filename = string.Empty;
                    }
                }
                else
                {
                    if (!value.Equals(Filename))
                    {
                        if (_tags == null)
                        {
                            _filename = value;
                        }
                        else
                        {
                            _tags.filename = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same lookup as the Filename getter. Being virtual, a subclass can return
        /// something else.
        /// </summary>
        public virtual string EffectiveFilename
        {
            get
            {
                if (_tags != null)
                {
                    return _tags.filename;
                }
                return _filename;
            }
        }

        /// <summary>
        /// Every assignment ends with ParseTrackname, even for null or unchanged values. Artist and
        /// Album do the same, but the other text setters do not.
        /// </summary>
        public string Title
        {
            get
            {
                if (_tags != null)
                {
                    return _tags.title;
                }

                return _title;
            }
            set
            {
                if (value == null)
                {
                    if (_tags == null)
                    {
                        _title = string.Empty;
                    }
                    else
                    {
                        _tags.title = string.Empty;
                    }
                }
                else
                {
                    if (!value.Equals(Title))
                    {
                        if (_tags == null)
                        {
                            _title = value;
                        }
                        else
                        {
                            _tags.title = value;
                        }
                    }
                }
                ParseTrackname();
            }
        }

        /// <summary>
        /// A changed artist is passed through StringPool.Lookup before it is stored.
        /// </summary>
        public string Artist
        {
            get
            {
                if (_tags != null)
                {
                    return _tags.artist;
                }

                return _artist;
            }
            set
            {
                if (value == null)
                {
                    if (_tags == null)
                    {
                        _artist = string.Empty;
                    }
                    else
                    {
                        _tags.artist = string.Empty;
                    }
                }
                else
                {
                    if (!value.Equals(Artist))
                    {
                        if (_tags == null)
                        {
                            _artist = StringPool.Lookup(value);
                        }
                        else
                        {
                            _tags.artist = StringPool.Lookup(value);
                        }
                    }
                }
                ParseTrackname();
            }
        }

        public string Album
        {
            get
            {
                if (_tags != null)
                {
                    return _tags.album;
                }

                return _album;
            }
            set
            {
                if (value == null)
                {
                    if (_tags == null)
                    {
                        _album = string.Empty;
                    }
                    else
                    {
                        _tags.album = string.Empty;
                    }
                }
                else
                {
                    if (!value.Equals(Album))
                    {
                        if (_tags == null)
                        {
                            _album = StringPool.Lookup(value);
                        }
                        else
                        {
                            _tags.album = StringPool.Lookup(value);
                        }
                    }
                }
                ParseTrackname();
            }
        }

        /// <summary>
        /// A changed genre has duplicate tokens removed and is then passed through
        /// StringPool.Lookup. The equality check compares the raw input, not the cleaned text.
        /// </summary>
        public string Genre
        {
            get
            {
                if (_tags != null)
                {
                    return _tags.genre;
                }

                return _genre;
            }
            set
            {
                if (value == null)
                {
                    if (_tags == null)
                    {
                        _genre = string.Empty;
                    }
                    else
                    {
                        _tags.genre = string.Empty;
                    }
                }
                else
                {
                    if (!value.Equals(Genre))
                    {
                        if (_tags == null)
                        {
                            _genre = StringPool.Lookup(RemoveDuplicateTokens(value));
                        }
                        else
                        {
                            _tags.genre = StringPool.Lookup(RemoveDuplicateTokens(value));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stored as given, with no pooling or token cleanup.
        /// </summary>
        public string Year
        {
            get
            {
                if (_tags != null)
                {
                    return _tags.year;
                }

                return _year;
            }
            set
            {
                if (value == null)
                {
                    if (_tags == null)
                    {
                        _year = string.Empty;
                    }
                    else
                    {
                        _tags.year = string.Empty;
                    }
                }
                else
                {
                    if (!value.Equals(Year))
                    {
                        if (_tags == null)
                        {
                            _year = value;
                        }
                        else
                        {
                            _tags.year = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Values starting with one reserved prefix are pooled as given. Any other changed value
        /// has duplicate tokens removed first.
        /// </summary>
        public string Grouping
        {
            get
            {
                if (_tags != null)
                {
                    return _tags.grouping;
                }

                return _grouping;
            }
            set
            {
                if (value == null)
                {
                    if (_tags == null)
                    {
                        _grouping = string.Empty;
                    }
                    else
                    {
                        _tags.grouping = string.Empty;
                    }
                }
                else
                {
                    if (!value.Equals(Grouping))
                    {
                        if (value.StartsWith(EncodedStrings.Get(13356)))
                        {
                            if (_tags == null)
                            {
                                _grouping = StringPool.Lookup(value);
                            }
                            else
                            {
                                _tags.grouping = StringPool.Lookup(value);
                            }
                        }
                        else
                        {
                            if (_tags == null)
                            {
                                _grouping = StringPool.Lookup(RemoveDuplicateTokens(value));
                            }
                            else
                            {
                                _tags.grouping = StringPool.Lookup(RemoveDuplicateTokens(value));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handled the same way as Genre: duplicate tokens are removed and the result is pooled.
        /// </summary>
        public string Mood
        {
            get
            {
                if (_tags != null)
                {
                    return _tags.mood;
                }

                return _mood;
            }
            set
            {
                if (value == null)
                {
                    if (_tags == null)
                    {
                        _mood = string.Empty;
                    }
                    else
                    {
                        _tags.mood = string.Empty;
                    }
                }
                else
                {
                    if (!value.Equals(Mood))
                    {
                        if (_tags == null)
                        {
                            _mood = StringPool.Lookup(RemoveDuplicateTokens(value));
                        }
                        else
                        {
                            _tags.mood = StringPool.Lookup(RemoveDuplicateTokens(value));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Pooled but otherwise stored as given, with no token cleanup and no ParseTrackname call.
        /// </summary>
        public string Rating
        {
            get
            {
                if (_tags != null)
                {
                    return _tags.rating;
                }

                return _rating;
            }
            set
            {
                if (value == null)
                {
                    if (_tags == null)
                    {
                        _rating = string.Empty;
                    }
                    else
                    {
                        _tags.rating = string.Empty;
                    }
                }
                else
                {
                    if (!value.Equals(Rating))
                    {
                        if (_tags == null)
                        {
                            _rating = StringPool.Lookup(value);
                        }
                        else
                        {
                            _tags.rating = StringPool.Lookup(value);
                        }
                    }
                }
            }
        }

        #endregion
    }
}
