using System;
using System.Windows.Forms;
using ProppFrexx;
using DevExpress.XtraEditors;
using System.IO;

namespace ProppFrexx
{
    /// <summary>
    /// Wrapper around MediaEntry with lazy TAG reading for criterion evaluation.
    /// </summary>
    public class CriterionMediaEntry
    {
        /// <summary>
        /// Every tag-backed getter first calls GetTagInfo(true, 0) when _forceTAGs is set and the
        /// entry has no tags. Without the flag, values come from whatever the entry already holds.
        /// Entry fields use the IsEmptyTAGs test. Raw tag fields use TAGs == null. The length
        /// getters also require Duration &lt;= zero. Note that Length returns Duration, Duration
        /// returns EffectiveDuration, and EffectiveDuration returns EffectivePlaytime.
        /// </summary>
        private MediaEntry _entry;
        private bool _forceTAGs;
        /// <summary>
        /// Set to true by any getter that triggered a tag read. Only SetMediaEntry resets it, so
        /// callers can check it after evaluating a criterion to learn that the entry was loaded
        /// from its file.
        /// </summary>
        public bool TagsRead;

        /// <summary>
        /// Constructor for CriterionMediaEntry.
        /// </summary>
        /// <param name="entry">MediaEntry to wrap.</param>
        /// <param name="forceTAGs">Whether to force TAG reading.</param>
        public CriterionMediaEntry(MediaEntry entry, bool forceTAGs)
        {
            _entry = entry;
            _forceTAGs = forceTAGs;
        }

        /// <summary>
        /// Sets the MediaEntry and forceTAGs flag.
        /// </summary>
        /// <param name="entry">MediaEntry to wrap.</param>
        /// <param name="forceTAGs">Whether to force TAG reading.</param>
        public void SetMediaEntry(MediaEntry entry, bool forceTAGs)
        {
            // Lets one wrapper be reused for many entries. Resetting TagsRead keeps a tag read
            // done for the previous entry from being reported for this one.
            _entry = entry;
            _forceTAGs = forceTAGs;
            TagsRead = false;
        }

        #region Getter

        /// <summary>
        /// Gets the filename.
        /// </summary>
        public string Filename { get { return _entry.Filename; } }

        /// <summary>
        /// Gets the filename without extension.
        /// </summary>
        public string FilenameOnly { get { try { return Path.GetFileNameWithoutExtension(_entry.Filename); } catch { } return ""; } }

        /// <summary>
        /// Gets the track name, reading TAGs if needed.
        /// </summary>
        public string Trackname { get { if (_forceTAGs && _entry.IsEmptyTAGs) { _entry.GetTagInfo(true, 0); TagsRead = true; } return _entry.Trackname; } }

        /// <summary>
        /// Gets the title, reading TAGs if needed.
        /// </summary>
        public string Title { get { if (_forceTAGs && _entry.IsEmptyTAGs) { _entry.GetTagInfo(true, 0); TagsRead = true; } return _entry.Title; } }

        /// <summary>
        /// Gets the artist, reading TAGs if needed.
        /// </summary>
        public string Artist { get { if (_forceTAGs && _entry.IsEmptyTAGs) { _entry.GetTagInfo(true, 0); TagsRead = true; } return _entry.Artist; } }

        /// <summary>
        /// Gets the album, reading TAGs if needed.
        /// </summary>
        public string Album { get { if (_forceTAGs && _entry.IsEmptyTAGs) { _entry.GetTagInfo(true, 0); TagsRead = true; } return _entry.Album; } }

        /// <summary>
        /// Gets the mood, reading TAGs if needed.
        /// </summary>
        public string Mood { get { if (_forceTAGs && _entry.IsEmptyTAGs) { _entry.GetTagInfo(true, 0); TagsRead = true; } return _entry.Mood; } }

        /// <summary>
        /// Gets the grouping, reading TAGs if needed.
        /// </summary>
        public string Grouping { get { if (_forceTAGs && _entry.IsEmptyTAGs) { _entry.GetTagInfo(true, 0); TagsRead = true; } return _entry.Grouping; } }

        /// <summary>
        /// Gets the ISRC, reading TAGs if needed.
        /// </summary>
        public string ISRC { get { if (_forceTAGs && _entry.IsEmptyTAGs) { _entry.GetTagInfo(true, 0); TagsRead = true; } return _entry.ISRC; } }

        /// <summary>
        /// Gets the rating, reading TAGs if needed.
        /// </summary>
        public string Rating { get { if (_forceTAGs && _entry.IsEmptyTAGs) { _entry.GetTagInfo(true, 0); TagsRead = true; } return _entry.Rating; } }

        /// <summary>
        /// Gets the rating value as an integer.
        /// </summary>
        public int RatingValue
        {
            get
            {
                if (_forceTAGs && _entry.IsEmptyTAGs) { _entry.GetTagInfo(true, 0); TagsRead = true; }
                int ratingvalue = 0;
                // A plain number is returned unchanged, with no range check: "7" gives 7 and "250"
                // gives 250.
                if (int.TryParse(_entry.Rating, out ratingvalue))
                    return ratingvalue;

                // Star strings and words map onto 0 to 100 in steps of 20, compared in lower case.
                // For example, "****" or "Very Good" both give 80. Anything else, including "",
                // gives 0.
                string lower = _entry.Rating.ToLower();
                switch (lower)
                {
                    case "*****":
                    case "excellent":
                        ratingvalue = 100;
                        break;
                    case "****":
                    case "very good":
                        ratingvalue = 80;
                        break;
                    case "***":
                    case "good":
                        ratingvalue = 60;
                        break;
                    case "**":
                    case "average":
                        ratingvalue = 40;
                        break;
                    case "*":
                    case "poor":
                        ratingvalue = 20;
                        break;
                    default:
                        ratingvalue = 0;
                        break;
                }

                return ratingvalue;
            }
        }

        /// <summary>
        /// Gets BPM, reading TAGs if needed.
        /// </summary>
        public float BPM { get { if (_forceTAGs && _entry.IsEmptyTAGs) { _entry.GetTagInfo(true, 0); TagsRead = true; } return _entry.BPM; } }

        /// <summary>
        /// Gets year as string, reading TAGs if needed.
        /// </summary>
        public string Year { get { if (_forceTAGs && _entry.IsEmptyTAGs) { _entry.GetTagInfo(true, 0); TagsRead = true; } return _entry.Year; } }

        /// <summary>
        /// Gets year as integer.
        /// </summary>
        public int YearYear
        {
            get
            {
                if (_forceTAGs && _entry.IsEmptyTAGs) { _entry.GetTagInfo(true, 0); TagsRead = true; }
                string yearString = _entry.Year;
                if (!string.IsNullOrEmpty(yearString))
                {
                    // Only the first four characters count. "2012-05-03" gives 2012 and "12" gives
                    // 12. A null, empty or non-numeric year gives 0.
                    if (yearString.Length > 4)
                        yearString = yearString.Substring(0, 4);

                    int yearInt = 0;
                    if (Int32.TryParse(yearString, System.Globalization.NumberStyles.Integer,
                      System.Globalization.CultureInfo.InvariantCulture, out yearInt))
                        return yearInt;
                }

                return 0;
            }
        }

        /// <summary>
        /// Gets year as DateTime.
        /// </summary>
        public DateTime YearDate
        {
            get
            {
                if (_forceTAGs && _entry.IsEmptyTAGs) { _entry.GetTagInfo(true, 0); TagsRead = true; }
                // Parsed with the invariant culture. Parts missing from a format default to the
                // first month or day, so "2012" gives 1 Jan 2012 and "05/2012" gives 1 May 2012.
                string[] parts = { "yyyy", "yyyy-MM", "yyyy-MM-dd", "yyyy-mm", "yyyy-mm-dd", "yyyy/MM", "yyyy/MM/dd", "yyyy/mm", "yyyy/mm/dd", "MM/dd/yyyy", "MM/yyyy", "MM-dd-yyyy", "MM-yyyy", "d/M/yyyy", "dd.MM.yyyy", "yyyyMMdd", "yyyymmdd", "MMyyyy", "yyyyMM" };

                DateTime date = DateTime.MinValue;
                // AllowWhiteSpaces lets " 2012 " parse. A null or unmatched Year yields
                // DateTime.MinValue, which stands for "no date".
                if (DateTime.TryParseExact(_entry.Year, parts, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AllowWhiteSpaces, out date))
                    return date;

                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Gets the genre, reading TAGs if needed.
        /// </summary>
        public string Genre { get { if (_forceTAGs && _entry.IsEmptyTAGs) { _entry.GetTagInfo(true, 0); TagsRead = true; } return _entry.Genre; } }

        /// <summary>
        /// Gets the track start trigger, reading TAGs if needed.
        /// </summary>
        public string TrackStartIndicator { get { if (_forceTAGs && _entry.IsEmptyTAGs) { _entry.GetTagInfo(true, 0); TagsRead = true; } return _entry.TrackStartIndicator.ToString(); } }

        /// <summary>
        /// Gets the track end trigger, reading TAGs if needed.
        /// </summary>
        public string TrackEndIndicator { get { if (_forceTAGs && _entry.IsEmptyTAGs) { _entry.GetTagInfo(true, 0); TagsRead = true; } return _entry.TrackEndIndicator.ToString(); } }

        /// <summary>
        /// Gets the tempo start value, reading TAGs if needed.
        /// </summary>
        public int TempoStart { get { if (_forceTAGs && _entry.IsEmptyTAGs) { _entry.GetTagInfo(true, 0); TagsRead = true; } return _entry.TempoStart; } }

        /// <summary>
        /// Gets the tempo end value, reading TAGs if needed.
        /// </summary>
        public int TempoEnd { get { if (_forceTAGs && _entry.IsEmptyTAGs) { _entry.GetTagInfo(true, 0); TagsRead = true; } return _entry.TempoEnd; } }

        /// <summary>
        /// Gets the ramp duration, reading TAGs if needed.
        /// </summary>
        public double RampDuration { get { if (_forceTAGs && _entry.TAGs == null) { _entry.GetTagInfo(true, 0); TagsRead = true; } if (_entry.UseHookCuePoints) { CuePoint cp = _entry.GetCuePoint(AO.ON.bbQ(12144)); if (cp == null) cp = new CuePoint(); return (cp.Ramp < 0 ? 0 : cp.Ramp) - (cp.CueIn < 0 ? 0 : cp.CueIn); } else return (_entry.Ramp < 0 ? 0 : _entry.Ramp) - (_entry.CueIn < 0 ? 0 : _entry.CueIn); } }

        /// <summary>
        /// Gets the outro duration, reading TAGs if needed.
        /// </summary>
        public double OutroDuration { get { if (_forceTAGs && _entry.TAGs == null) { _entry.GetTagInfo(true, 0); TagsRead = true; } if (_entry.UseHookCuePoints) { CuePoint cp = _entry.GetCuePoint(AO.ON.bbQ(12144)); if (cp == null) cp = new CuePoint(); return (cp.CueOut == double.MaxValue ? _entry.Duration.TotalSeconds : cp.CueOut) - (cp.Ramp == double.MaxValue ? _entry.Duration.TotalSeconds : cp.Ramp); } else return (_entry.CueOut == double.MaxValue ? _entry.Duration.TotalSeconds : _entry.CueOut) - (_entry.Ramp == double.MaxValue ? _entry.Duration.TotalSeconds : _entry.Ramp); } }

        /// <summary>
        /// Gets the age in days since file creation.
        /// </summary>
        public double AgeCreation
        {
            get
            {
                try
                {
                    FileInfo info = new FileInfo(_entry.Filename);
                    // A missing file does not throw here. FileInfo then reports a creation time in
                    // 1601, so the age comes out very large rather than -1. -1 comes only from an
                    // unusable path or an access error.
                    TimeSpan diff = DateTime.Now - info.CreationTime;
                    return diff.TotalDays;
                }
                catch
                {
                    return -1;
                }
            }
        }

        /// <summary>
        /// Gets the age in days since file modification.
        /// </summary>
        public double AgeModification
        {
            get
            {
                try
                {
                    FileInfo info = new FileInfo(_entry.Filename);
                    // Same rules as AgeCreation, using LastWriteTime. For example, a file written
                    // 36 hours ago gives 1.5.
                    TimeSpan diff = DateTime.Now - info.LastWriteTime;
                    return diff.TotalDays;
                }
                catch { }
                return -1;
            }
        }

        /// <summary>
        /// Gets the media entry type, reading TAGs if needed.
        /// </summary>
        public MediaEntryType EntryType { get { if (_forceTAGs && _entry.IsEmptyTAGs) { _entry.GetTagInfo(true, 0); TagsRead = true; } return _entry.EntryType; } }

        /// <summary>
        /// Gets how many days since the entry was last played.
        /// </summary>
        public double LastPlayed
        {
            get
            {
                try
                {
                    // Unlike the other getters, this reads tags even when _forceTAGs is false. -1
                    // means there are no statistics or the lookup failed. A play 36 hours ago
                    // gives 1.5.
                    if (_entry.IsEmptyTAGs) { _entry.GetTagInfo(true, 0); TagsRead = true; }
                    EntryStatistics es = EntryStatistics.GetStatistics(_entry, true);
                    if (es != null)
                    {
                        TimeSpan diff = DateTime.Now - es.LastPlayed;
                        return diff.TotalDays;
                    }
                }
                catch { }
                return -1;
            }
        }

        /// <summary>
        /// Gets the play count for the entry.
        /// </summary>
        public int PlayCount
        {
            get
            {
                try
                {
                    // Also reads tags regardless of _forceTAGs. -1 marks missing statistics or an
                    // error, so it is never confused with a real count of 0.
                    if (_entry.IsEmptyTAGs) { _entry.GetTagInfo(true, 0); TagsRead = true; }
                    EntryStatistics es = EntryStatistics.GetStatistics(_entry, true);
                    if (es != null)
                        return es.PlayCounter;
                }
                catch { }

                return -1;
            }
        }

        /// <summary>
        /// Gets a value indicating if the entry is an audio file.
        /// </summary>
        public bool IsAudioFile { get { return (int)EntryType < 100; } }

        /// <summary>
        /// Gets a value indicating if the entry is a URL.
        /// </summary>
        public bool IsURL { get { return _entry.IsURL; } }

        /// <summary>
        /// Gets a value indicating if the entry is an embedded type.
        /// </summary>
        public bool IsEmbeddedType { get { return (int)EntryType >= 100 && (int)EntryType < 200; } }

        /// <summary>
        /// Gets a value indicating if the entry is an embedded playlist.
        /// </summary>
        public bool IsEmbeddedPlaylist { get { return EntryType == MediaEntryType.EmbeddedPlaylist; } }

        /// <summary>
        /// Gets a value indicating if the entry is an embedded container.
        /// </summary>
        public bool IsEmbeddedContainer { get { return EntryType == MediaEntryType.EmbeddedContainer; } }

        /// <summary>
        /// Gets a value indicating if the entry is an embedded script container.
        /// </summary>
        public bool IsEmbeddedScriptContainer { get { return EntryType == MediaEntryType.EmbeddedContainer && !string.IsNullOrEmpty(Filename); } }

        /// <summary>
        /// Gets a value indicating if the entry is an embedded overlay container.
        /// </summary>
        public bool IsEmbeddedOverlayContainer { get { return EntryType == MediaEntryType.EmbeddedContainer && !string.IsNullOrEmpty(Filename) && Filename.StartsWith(AO.ON.bbQ(12156)); } }

        /// <summary>
        /// Gets a value indicating if the entry is an embedded advertisement container.
        /// </summary>
        public bool IsEmbeddedAdvertContainer { get { return EntryType == MediaEntryType.EmbeddedContainer && !string.IsNullOrEmpty(Filename) && Filename.StartsWith(AO.ON.bbQ(12176)); } }

        /// <summary>
        /// Gets a value indicating if the entry is an embedded news container.
        /// </summary>
        public bool IsEmbeddedNewsContainer { get { return EntryType == MediaEntryType.EmbeddedContainer && !string.IsNullOrEmpty(Filename) && Filename.StartsWith(AO.ON.bbQ(12194)); } }

        /// <summary>
        /// Gets a value indicating if the entry is an embedded line in container.
        /// </summary>
        public bool IsEmbeddedLineInContainer { get { return EntryType == MediaEntryType.EmbeddedContainer && !string.IsNullOrEmpty(Filename) && Filename.StartsWith(AO.ON.bbQ(12208)); } }

        /// <summary>
        /// Gets a value indicating if the entry is a special element.
        /// </summary>
        public bool IsSpecialElement { get { if (_forceTAGs && _entry.IsEmptyTAGs) { _entry.GetTagInfo(true, 0); TagsRead = true; } return _entry.SpecialElement != null; } }

        /// <summary>
        /// Gets a value indicating if the entry is a fix time element.
        /// </summary>
        public bool IsFixTimeElement { get { if (_forceTAGs && _entry.IsEmptyTAGs) { _entry.GetTagInfo(true, 0); TagsRead = true; } return _entry.SpecialElement != null && _entry.SpecialElement.IsFixTimeElement; } }

        /// <summary>
        /// Gets a value indicating if the entry is a time update sync element.
        /// </summary>
        public bool IsTimeUpdateSync { get { if (_forceTAGs && _entry.IsEmptyTAGs) { _entry.GetTagInfo(true, 0); TagsRead = true; } return _entry.SpecialElement != null && _entry.SpecialElement.IsTimeUpdateSync; } }

        /// <summary>
        /// Gets a value indicating if the entry is a track insert transition.
        /// </summary>
        public bool IsTrackInsertTransition { get { if (_forceTAGs && _entry.IsEmptyTAGs) { _entry.GetTagInfo(true, 0); TagsRead = true; } return _entry.SpecialElement != null && _entry.SpecialElement.IsTrackInsertTransition; } }

        /// <summary>
        /// Gets the album artist, reading TAGs if needed.
        /// </summary>
        public string AlbumArtist { get { if (_forceTAGs && _entry.TAGs == null) { _entry.GetTagInfo(true, 0); TagsRead = true; } if (_entry.TAGs != null) return _entry.TAGs.albumartist; return string.Empty; } }

        /// <summary>
        /// Gets the comment, reading TAGs if needed.
        /// </summary>
        public string Comment { get { if (_forceTAGs && _entry.TAGs == null) { _entry.GetTagInfo(true, 0); TagsRead = true; } if (_entry.TAGs != null) return _entry.TAGs.comment; return string.Empty; } }

        /// <summary>
        /// Gets the composer, reading TAGs if needed.
        /// </summary>
        public string Composer { get { if (_forceTAGs && _entry.TAGs == null) { _entry.GetTagInfo(true, 0); TagsRead = true; } if (_entry.TAGs != null) return _entry.TAGs.composer; return string.Empty; } }

        /// <summary>
        /// Gets the conductor, reading TAGs if needed.
        /// </summary>
        public string Conductor { get { if (_forceTAGs && _entry.TAGs == null) { _entry.GetTagInfo(true, 0); TagsRead = true; } if (_entry.TAGs != null) return _entry.TAGs.conductor; return string.Empty; } }

        /// <summary>
        /// Gets the style, reading TAGs if needed.
        /// </summary>
        public string Style { get { if (_forceTAGs && _entry.TAGs == null) { _entry.GetTagInfo(true, 0); TagsRead = true; } if (_entry.TAGs != null) return _entry.TAGs.style; return string.Empty; } }

        /// <summary>
        /// Gets the energy, reading TAGs if needed.
        /// </summary>
        public string Energy
        {
            get
            {
                // Raw tag fields are tested with TAGs == null rather than IsEmptyTAGs. When there
                // are no tags and _forceTAGs is off, these getters return an empty string.
                if (_forceTAGs && _entry.TAGs == null) { _entry.GetTagInfo(true, 0); TagsRead = true; }
                if (_entry.TAGs != null)
                    return _entry.TAGs.energy;
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the gender, reading TAGs if needed.
        /// </summary>
        public string Gender
        {
            get
            {
                if (_forceTAGs && _entry.TAGs == null) { _entry.GetTagInfo(true, 0); TagsRead = true; }
                if (_entry.TAGs != null)
                    return _entry.TAGs.gender;
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the country, reading TAGs if needed.
        /// </summary>
        public string Country
        {
            get
            {
                if (_forceTAGs && _entry.TAGs == null) { _entry.GetTagInfo(true, 0); TagsRead = true; }
                if (_entry.TAGs != null)
                    return _entry.TAGs.country;
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the copyright, reading TAGs if needed.
        /// </summary>
        public string Copyright
        {
            get
            {
                if (_forceTAGs && _entry.TAGs == null) { _entry.GetTagInfo(true, 0); TagsRead = true; }
                if (_entry.TAGs != null)
                    return _entry.TAGs.copyright;
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the disc number, reading TAGs if needed.
        /// </summary>
        public string DiscNumber
        {
            get
            {
                if (_forceTAGs && _entry.TAGs == null) { _entry.GetTagInfo(true, 0); TagsRead = true; }
                if (_entry.TAGs != null)
                    return _entry.TAGs.disc;
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the encoded by value, reading TAGs if needed.
        /// </summary>
        public string EncodedBy
        {
            get
            {
                if (_forceTAGs && _entry.TAGs == null) { _entry.GetTagInfo(true, 0); TagsRead = true; }
                if (_entry.TAGs != null)
                    return _entry.TAGs.encodedby;
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the lyricist, reading TAGs if needed.
        /// </summary>
        public string Lyricist
        {
            get
            {
                if (_forceTAGs && _entry.TAGs == null) { _entry.GetTagInfo(true, 0); TagsRead = true; }
                if (_entry.TAGs != null)
                    return _entry.TAGs.lyricist;
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the producer, reading TAGs if needed.
        /// </summary>
        public string Producer
        {
            get
            {
                if (_forceTAGs && _entry.TAGs == null) { _entry.GetTagInfo(true, 0); TagsRead = true; }
                if (_entry.TAGs != null)
                    return _entry.TAGs.producer;
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the publisher, reading TAGs if needed.
        /// </summary>
        public string Publisher
        {
            get
            {
                if (_forceTAGs && _entry.TAGs == null) { _entry.GetTagInfo(true, 0); TagsRead = true; }
                if (_entry.TAGs != null)
                    return _entry.TAGs.publisher;
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the remixer, reading TAGs if needed.
        /// </summary>
        public string Remixer
        {
            get
            {
                if (_forceTAGs && _entry.TAGs == null) { _entry.GetTagInfo(true, 0); TagsRead = true; }
                if (_entry.TAGs != null)
                    return _entry.TAGs.remixer;
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the track number, reading TAGs if needed.
        /// </summary>
        public string TrackNumber
        {
            get
            {
                if (_forceTAGs && _entry.TAGs == null) { _entry.GetTagInfo(true, 0); TagsRead = true; }
                if (_entry.TAGs != null)
                    return _entry.TAGs.track;
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the bitrate in kbps, reading TAGs if needed.
        /// </summary>
        public int Bitrate
        {
            get
            {
                // 0 stands for an unknown bitrate when no tags are present.
                if (_forceTAGs && _entry.TAGs == null) { _entry.GetTagInfo(true, 0); TagsRead = true; }
                if (_entry.TAGs != null)
                    return _entry.TAGs.bitrate;
                return 0;
            }
        }

        /// <summary>
        /// Gets the sample rate in Hz, reading TAGs if needed.
        /// </summary>
        public int Samplerate
        {
            get
            {
                // Tags are re-read even when TAGs exists but lacks channelinfo, so a tag set
                // loaded without channel data gets filled in. 0 means the sample rate is unknown.
                if (_forceTAGs)
                {
                    if (_entry.TAGs == null || _entry.TAGs.channelinfo == null) { _entry.GetTagInfo(true, 0); TagsRead = true; }
                }
                if (_entry.TAGs != null && _entry.TAGs.channelinfo != null)
                    return _entry.TAGs.channelinfo.freq;
                return 0;
            }
        }

        /// <summary>
        /// Gets a value indicating if hook cue points are used.
        /// </summary>
        public bool UseHookCuePoints { get { if (_forceTAGs && _entry.IsEmptyTAGs) { _entry.GetTagInfo(true, 0); TagsRead = true; } return _entry.UseHookCuePoints; } }

        /// <summary>
        /// Gets a value indicating if the entry should loop.
        /// </summary>
        public bool ShouldLoopEntry { get { if (_forceTAGs && _entry.IsEmptyTAGs) { _entry.GetTagInfo(true, 0); TagsRead = true; } return _entry.ShouldLoopEntry; } }

        /// <summary>
        /// Gets a value indicating if global logging should be suppressed.
        /// </summary>
        public bool ShouldSuppressGlobalLogging { get { if (_forceTAGs && _entry.IsEmptyTAGs) { _entry.GetTagInfo(true, 0); TagsRead = true; } return _entry.ShouldSuppressGlobalLogging; } }

        /// <summary>
        /// Gets a value indicating if playlist logging should be suppressed.
        /// </summary>
        public bool ShouldSuppressPlaylistLogging { get { if (_forceTAGs && _entry.IsEmptyTAGs) { _entry.GetTagInfo(true, 0); TagsRead = true; } return _entry.ShouldSuppressPlaylistLogging; } }

        /// <summary>
        /// Gets a value indicating if back timing should be suppressed.
        /// </summary>
        public bool ShouldSuppressBacktiming { get { if (_forceTAGs && _entry.IsEmptyTAGs) { _entry.GetTagInfo(true, 0); TagsRead = true; } return _entry.ShouldSuppressBacktiming; } }

        /// <summary>
        /// Gets a value indicating if the entry should be skipped during auto play.
        /// </summary>
        public bool ShouldSkipDuringAutoPlay { get { if (_forceTAGs && _entry.IsEmptyTAGs) { _entry.GetTagInfo(true, 0); TagsRead = true; } return _entry.ShouldSkipDuringAutoPlay; } }

        /// <summary>
        /// Gets a value indicating if the entry should stop at the end.
        /// </summary>
        public bool ShouldStopAtEnd { get { if (_forceTAGs && _entry.IsEmptyTAGs) { _entry.GetTagInfo(true, 0); TagsRead = true; } return _entry.ShouldStopAtEnd; } }

        /// <summary>
        /// Gets a value indicating if fading should be suppressed.
        /// </summary>
        public bool ShouldSuppressFading { get { if (_forceTAGs && _entry.IsEmptyTAGs) { _entry.GetTagInfo(true, 0); TagsRead = true; } return _entry.ShouldSuppressFading; } }

        /// <summary>
        /// Gets a value indicating if overlay should be suppressed for this entry.
        /// </summary>
        public bool ShouldSuppressOverlay { get { if (_forceTAGs && _entry.IsEmptyTAGs) { _entry.GetTagInfo(true, 0); TagsRead = true; } return _entry.ShouldSuppressOverlay; } }

        /// <summary>
        /// Gets a value indicating if track insert transition should be suppressed.
        /// </summary>
        public bool ShouldSuppressTrackInsertTransition { get { if (_forceTAGs && _entry.IsEmptyTAGs) { _entry.GetTagInfo(true, 0); TagsRead = true; } return _entry.ShouldSuppressTrackInsertTransition; } }

        /// <summary>
        /// Gets a value indicating if auto play next should be started.
        /// </summary>
        public bool ShouldAutoPlayNext { get { if (_forceTAGs && _entry.IsEmptyTAGs) { _entry.GetTagInfo(true, 0); TagsRead = true; } return _entry.ShouldAutoPlayNext; } }

        /// <summary>
        /// Gets a value indicating if auto play should be stopped.
        /// </summary>
        public bool ShouldStopAutoPlay { get { if (_forceTAGs && _entry.IsEmptyTAGs) { _entry.GetTagInfo(true, 0); TagsRead = true; } return _entry.ShouldStopAutoPlay; } }

        /// <summary>
        /// Gets a value indicating if auto play should be started.
        /// </summary>
        public bool ShouldStartAutoPlay { get { if (_forceTAGs && _entry.IsEmptyTAGs) { _entry.GetTagInfo(true, 0); TagsRead = true; } return _entry.ShouldStartAutoPlay; } }

        /// <summary>
        /// Gets a value indicating if song title update should be suppressed.
        /// </summary>
        public bool ShouldSuppressSongTitleUpdate { get { if (_forceTAGs && _entry.IsEmptyTAGs) { _entry.GetTagInfo(true, 0); TagsRead = true; } return _entry.ShouldSuppressSongTitleUpdate; } }

        /// <summary>
        /// Gets a value indicating if the entry has replay gain.
        /// </summary>
        public bool HasReplayGain { get { if (_forceTAGs && _entry.IsEmptyTAGs) { _entry.GetTagInfo(true, 0); TagsRead = true; } return _entry.ReplayGain != -1; } }

        /// <summary>
        /// Gets the moderator text, reading TAGs if needed.
        /// </summary>
        public string ModeratorText { get { if (_forceTAGs && _entry.IsEmptyTAGs) { _entry.GetTagInfo(true, 0); TagsRead = true; } return _entry.ModeratorText; } }

        /// <summary>
        /// Gets a value indicating if the entry has cue in.
        /// </summary>
        public bool HasCueIn
        {
            get
            {
                if (_forceTAGs && _entry.IsEmptyTAGs) { _entry.GetTagInfo(true, 0); TagsRead = true; }
                // With hook cue points, values come from the cue point with this name, and a
                // missing one falls back to a fresh CuePoint. Only a CueIn strictly above 0
                // counts.
                if (_entry.UseHookCuePoints) { CuePoint cp = _entry.GetCuePoint(AO.ON.bbQ(12144)); if (cp == null) cp = new CuePoint(); return cp.CueIn > 0; } else return _entry.CueIn > 0;
            }
        }

        /// <summary>
        /// Gets a value indicating if the entry has a ramp.
        /// </summary>
        public bool HasRamp
        {
            get
            {
                if (_forceTAGs && _entry.IsEmptyTAGs) { _entry.GetTagInfo(true, 0); TagsRead = true; }
                // -1 marks "no ramp", both on the hook cue point and on the entry itself.
                if (_entry.UseHookCuePoints) { CuePoint cp = _entry.GetCuePoint(AO.ON.bbQ(12144)); if (cp == null) cp = new CuePoint(); return cp.Ramp != -1; } else return _entry.Ramp != -1;
            }
        }

        /// <summary>
        /// Gets a value indicating if the entry has an outro.
        /// </summary>
        public bool HasOutro
        {
            get
            {
                if (_forceTAGs && _entry.IsEmptyTAGs) { _entry.GetTagInfo(true, 0); TagsRead = true; }
                // The unset outro marker differs between the two branches: it is -1 on a hook cue
                // point but double.MaxValue on the entry.
                if (_entry.UseHookCuePoints) { CuePoint cp = _entry.GetCuePoint(AO.ON.bbQ(12144)); if (cp == null) cp = new CuePoint(); return cp.Outro != -1; } else return _entry.Outro != double.MaxValue;
            }
        }

        /// <summary>
        /// Gets a value indicating if the entry has a hook.
        /// </summary>
        public bool HasHook { get { if (_forceTAGs && _entry.IsEmptyTAGs) { _entry.GetTagInfo(true, 0); TagsRead = true; } return _entry.GetCuePoint(AO.ON.bbQ(12144)) != null; } }

        /// <summary>
        /// Gets the length of the entry, reading TAGs if needed.
        /// </summary>
        public TimeSpan Length { get { if (_forceTAGs && _entry.TAGs == null && _entry.Duration <= TimeSpan.Zero) { _entry.GetTagInfo(true, 0); TagsRead = true; } return _entry.Duration; } }

        /// <summary>
        /// Gets the duration of the entry, reading TAGs if needed.
        /// </summary>
        public TimeSpan Duration { get { if (_forceTAGs && _entry.TAGs == null && _entry.Duration <= TimeSpan.Zero) { _entry.GetTagInfo(true, 0); TagsRead = true; } return _entry.EffectiveDuration; } }

        /// <summary>
        /// Gets the effective playtime, reading TAGs if needed.
        /// </summary>
        public TimeSpan EffectiveDuration { get { if (_forceTAGs && _entry.TAGs == null && _entry.Duration <= TimeSpan.Zero) { _entry.GetTagInfo(true, 0); TagsRead = true; } return _entry.EffectivePlaytime; } }
        #endregion
    }

    /// <summary>
    /// Custom function operator that checks if a string contains any of another supplied strings.
    /// </summary>
    public class MyContainsAnyOf : DevExpress.Data.Filtering.ICustomFunctionOperatorBrowsable
    {
        /// <summary>
        /// One shared instance is registered with the DevExpress criteria engine. The case flag
        /// lives on that instance, so SetCaseSensitiveContext affects every filter and every
        /// ContainsAnyOf call in the process until it is changed again.
        /// </summary>
        private static readonly MyContainsAnyOf _instance = new MyContainsAnyOf();
        private bool _caseSensitive;

        /// <summary>
        /// Registers the custom function in the desired places.
        /// </summary>
        public static void Register()
        {
            // Must run before any criteria string that uses this function's Name is parsed or
            // evaluated.
            DevExpress.Data.Filtering.CriteriaOperator.RegisterCustomFunction(_instance);
        }

        /// <summary>
        /// Unregisters the custom function.
        /// </summary>
        /// <returns>True, if successful. False, otherwise.</returns>
        public static bool Unregister()
        {
            return DevExpress.Data.Filtering.CriteriaOperator.UnregisterCustomFunction(_instance);
        }

        /// <summary>
        /// Sets the case sensitive context.
        /// </summary>
        /// <param name="caseSensitive">Case sensitive value.</param>
        public static void SetCaseSensitiveContext(bool caseSensitive)
        {
            if (_instance != null)
                _instance._caseSensitive = caseSensitive;
        }

        /// <summary>
        /// Gets the case sensitive context.
        /// </summary>
        /// <returns>True, if case sensitive. False, otherwise.</returns>
        public static bool GetCaseSensitiveContext()
        {
            return _instance != null && _instance._caseSensitive;
        }

        /// <summary>
        /// Gets the function category.
        /// </summary>
        public DevExpress.Data.Filtering.FunctionCategory Category
        {
            get { return DevExpress.Data.Filtering.FunctionCategory.Math; }
        }

        /// <summary>
        /// Gets the function description.
        /// </summary>
        public string Description
        {
            get { return AO.ON.bbQ(12224); }
        }

        /// <summary>
        /// Determines if the operand count is valid.
        /// </summary>
        /// <param name="count">Operand count.</param>
        /// <returns>True, if valid. False, otherwise.</returns>
        public bool IsValidOperandCount(int count)
        {
            return count > 0;
        }

        /// <summary>
        /// Determines if the operand type is valid.
        /// </summary>
        /// <param name="operandIndex">Operand index.</param>
        /// <param name="operandCount">Operand count.</param>
        /// <param name="type">Operand type.</param>
        /// <returns>True, if valid. False, otherwise.</returns>
        public bool IsValidOperandType(int operandIndex, int operandCount, Type type)
        {
            return type == typeof(string);
        }

        /// <summary>
        /// Gets the maximum number of operands.
        /// </summary>
        public int MaxOperandCount
        {
            // -1 lets any number of search terms follow the target.
            get { return -1; }
        }

        /// <summary>
        /// Gets the minimum number of operands.
        /// </summary>
        public int MinOperandCount
        {
            // Two is the minimum: the target plus at least one search term.
            get { return 2; }
        }

        /// <summary>
        /// Evaluates the function.
        /// </summary>
        /// <param name="operands">Function operands.</param>
        /// <returns>Function result.</returns>
        public object Evaluate(params object[] operands)
        {
            // Result rules: null operands, a lone operand, or a target that is null or not a
            // string all give true, so a missing value never filters a row out. A blank target
            // gives false. Blank terms are skipped, and if every term is blank the result is
            // false.
            if (operands == null)
                return true;

            int count = operands.Length;
            if (count <= 1)
                return true;

            string targetStr = operands[0] as string;
            if (targetStr == null)
                return true;
            // When case-insensitive, both sides are lowercased with the current culture. For
            // example, ("Rock Ballad", "jazz", "ROCK") gives true, but false when case-sensitive.
            if (!_caseSensitive)
                targetStr = targetStr.ToLower();

            // Checked after lowercasing, which never changes whether a string is blank.
            if (string.IsNullOrWhiteSpace(targetStr))
                return false;

            bool result = false;
            for (int i = 1; i < count; i++)
            {
                string str = operands[i] as string;
                if (!string.IsNullOrWhiteSpace(str))
                {
                    if (!_caseSensitive)
                        str = str.ToLower();
                    // This is a substring match, so "rock" also matches "hard rocking". The first
                    // hit ends the loop.
                    if (targetStr.Contains(str))
                    {
                        result = true;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the function name.
        /// </summary>
        public string Name
        {
            get { return AO.ON.bbQ(11574); }
        }

        /// <summary>
        /// Gets the result type.
        /// </summary>
        /// <param name="operands">Function operands.</param>
        /// <returns>Result type.</returns>
        public Type ResultType(params Type[] operands)
        {
            return typeof(bool);
        }

        /// <summary>
        /// Checks if a string contains any of another supplied strings.
        /// </summary>
        /// <param name="operands">Function operands.</param>
        /// <returns>True, if successful. False, otherwise.</returns>
        public static bool ContainsAnyOf(params object[] operands)
        {
            // Goes through the shared instance, so the current case setting applies. The cast
            // holds because Evaluate returns only bools.
            return (bool)_instance.Evaluate(operands);
        }
    }
}
