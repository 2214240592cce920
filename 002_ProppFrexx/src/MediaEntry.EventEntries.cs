/*
 * Keeps a media entry's volume points and position events in sorted lists, and builds its display
 * and info text from its fields and tags. Each list is searched with List.BinarySearch against a
 * probe element built at the wanted position, so every insert and range delete must keep the list
 * in that sorted order. The event methods take a lock on _eventEntries and then call
 * SearchEventEntry, which locks the same object again; Monitor locks are re-entrant on the same
 * thread, so this does not block. ParseTrackname picks a display name from tags, artist and title,
 * or the file name, and in the last case ParseFilename also fills artist, title and album from the
 * name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ProppFrexx
{
    public partial class MediaEntry : IComparable, IEquatable<MediaEntry>
    {
        /// <summary>
        /// Removes the points lying strictly between from and to, in the hook list when
        /// UseHookCuePoints is set and otherwise in the normal list; points exactly at from or to
        /// are kept. Example: positions 1,2,3,4,5 with from=2 and to=5 give a first index of 2 and
        /// a last index of 3, so 3 and 4 are removed and 1,2,5 remain. If from is not below to, the
        /// last index falls under the first, the loop never runs, and nothing is removed.
        /// </summary>
        public void RemoveVolumePointsBetween(double from, double to)
        {
            // Returns early when the list that would be edited has not been created yet.
            if ((UseHookCuePoints && _volumePointsHook == null) || (!UseHookCuePoints && _volumePoints == null))
                return;
            lock (_volumePoints)
            {
                //first adjust from
                int ftsix;
                if (UseHookCuePoints)
                {
                    // A found index means a point sits exactly at from. A negative result is the
                    // bitwise complement of the insert position, which is the first element after
                    // from.
                    ftsix = _volumePointsHook.BinarySearch(new VolumePoint(from, 1f));
                    if (ftsix < 0)
                    {
                        ftsix = ~ftsix;//the next higher element
                        if (ftsix >= _volumePointsHook.Count)
                        {
                            return;
                        }
                    }
                    else
                    {
                        // An exact match that is also the last element leaves nothing after from,
                        // so nothing can be removed.
                        if (ftsix >= _volumePointsHook.Count - 1)
                        {
                            return;
                        }
                        // Steps past the exact match so the point at from itself survives.
                        ftsix++;
                    }
                    //then adjust to
                    int eix = _volumePointsHook.BinarySearch(new VolumePoint(to, 1f));
                    // For to, the insert position minus one is the last element below to. An
                    // insert position of 0 means every point lies at or above to.
                    if (eix < 0)
                    {
                        eix = ~eix;//the next higher element
                        if (eix > _volumePointsHook.Count)
                        {
                            eix = _volumePointsHook.Count;
                        }
                        if (eix == 0)
                        {
                            return;
                        }
                        eix--;
                    }
                    else
                    {
                        // An exact match at to is excluded by stepping back one; at index 0
                        // nothing lies below to.
                        if (eix == 0)
                        {
                            return;
                        }
                        eix--;
                    }

                    //now remove all points from eix down to ftsix
                    for (int i = eix; i >= ftsix; i--)
                    {
                        // Walks from the high index down so each RemoveAt leaves the lower indices
                        // still to be visited unchanged.
                        _volumePointsHook.RemoveAt(i);
                    }
                    return;
                }
                // The same boundary logic as for the hook list, applied to the normal volume point
                // list.
                ftsix = _volumePoints.BinarySearch(new VolumePoint(from, 1f));
                if (ftsix < 0)
                {
                    ftsix = ~ftsix;//the next higher element
                    if (ftsix >= _volumePoints.Count)
                    {
                        return;
                    }
                }
                else
                {
                    if (ftsix >= _volumePoints.Count - 1)
                    {
                        return;
                    }
                    ftsix++;
                }
                //then adjust to
                int ix = _volumePoints.BinarySearch(new VolumePoint(to, 1f));
                if (ix < 0)
                {
                    ix = ~ix;//the next higher element
                    if (ix > _volumePoints.Count)
                    {
                        ix = _volumePoints.Count;
                    }
                    if (ix == 0)
                    {
                        return;
                    }
                    ix--;
                }
                else
                {
                    if (ix == 0)
                    {
                        return;
                    }
                    ix--;
                }

                //now remove all points from ix down to ftsix
                for (int i = ix; i >= ftsix; i--)
                {
                    // Removal runs from high to low for the same reason as for the hook list.
                    _volumePoints.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Empties either the hook list or the normal list. Only the normal list is created when it
        /// is missing, so after clearing with hook=false it is never null.
        /// </summary>
        public void ClearAllVolumePoints(bool hook)
        {
            lock (_volumePoints)
            {
                if (hook)
                {
                    if (_volumePointsHook != null)//nothing to do if null
                        _volumePointsHook.Clear();
                    return;
                }
                // A null normal list is replaced by an empty one, so later calls that lock on it
                // have an object to lock.
                if (_volumePoints != null)//nothing to do if null
                    _volumePoints.Clear();
                else
                    _volumePoints = new List<VolumePoint>();
            }
        }

        /// <summary>
        /// Returns List.BinarySearch's raw result: the index of the entry at this position, or the
        /// complement of the insert position when there is none. The event type and text in the
        /// probe are only filler for the search.
        /// </summary>
        public int SearchEventEntry(double position)
        {
            lock (_eventEntries)
            {
                return _eventEntries.BinarySearch(new EventEntry(position, TrackEventType.TrackInsert, string.Empty));
            }
        }

        /// <summary>
        /// Also reports the neighbours around position through prev and next, with null where no
        /// neighbour exists. For an exact match, prev is the matching entry itself and next is the
        /// entry after it.
        /// </summary>
        public int SearchEventEntry(double position, ref EventEntry prev, ref EventEntry next)
        {
            lock (_eventEntries)
            {
                int ix = _eventEntries.BinarySearch(new EventEntry(position, TrackEventType.TrackInsert, string.Empty));
                if (ix >= 0)
                {
                    prev = _eventEntries[ix];
                    if (ix < (_eventEntries.Count - 1))
                        next = _eventEntries[ix + 1];
                    else
                        next = null;
                }
                else
                {
                    // i is the insert position, so the entry before it lies below position and the
                    // entry at it lies above.
                    int i = ~ix;
                    if (i > 0)
                        prev = _eventEntries[i - 1];
                    else
                        prev = null;
                    if (i < _eventEntries.Count)
                        next = _eventEntries[i];
                    else
                        next = null;
                }
                // The raw search value is returned, so callers can tell a match (>= 0) from a miss
                // (< 0).
                return ix;
            }
        }
        /// <summary>
        /// Adds or modifies an Event and returns the index of the EventEntry
        /// </summary>
        public int AddEventEntry(double position, TrackEventType eventType, object data)
        {
            // Keeps at most one event per position: a position that already has an entry gets that
            // entry's type and data overwritten, whatever its old type was.
            lock (_eventEntries)
            {
                int ix = SearchEventEntry(position);
                if (ix >= 0)
                {
                    // The entry is changed in place, so every holder of a reference to it sees the
                    // new type and data.
                    EventEntry ee = _eventEntries[ix];
                    ee.EventType = eventType;
                    ee.Data = data;
                }
                else
                {
                    // Inserting at the complement of the miss result keeps the list sorted for
                    // later binary searches. The returned index is where the new entry now sits.
                    ix = ~ix;
                    _eventEntries.Insert(ix, new EventEntry(position, eventType, data));
                }
                return ix;
            }
        }

        /// <summary>
        /// Returns null when no entry sits exactly at position; the nearest entries are not used
        /// here.
        /// </summary>
        public EventEntry GetEventEntry(double position)
        {
            lock (_eventEntries)
            {
                int ix = SearchEventEntry(position);
                if (ix >= 0)
                {
                    return _eventEntries[ix];
                }
                return null;
            }
        }

        /// <summary>
        /// Copies the matching entry's type and data into the ref arguments and returns true. On a
        /// miss it returns false and leaves both arguments unchanged.
        /// </summary>
        public bool GetEventEntry(double position, ref TrackEventType eventType, ref object data)
        {
            lock (_eventEntries)
            {
                int ix = SearchEventEntry(position);
                if (ix >= 0)
                {
                    eventType = _eventEntries[ix].EventType;
                    data = _eventEntries[ix].Data;
                    return true;
                }
                return false;
            }
        }

        public EventEntry GetEventEntry(int index)
        {
            lock (_eventEntries)
            {
                // An index outside the list returns null instead of throwing.
                if (index >= 0 && index < _eventEntries.Count)
                {
                    return _eventEntries[index];
                }
                return null;
            }
        }

        public int GetEventEntryCount()
        {
            lock (_eventEntries)
            {
                return _eventEntries == null ? 0 : _eventEntries.Count;
            }
        }

        /// <remarks>
        /// Only removes events with exact matching positions.
        /// </remarks>
        public bool RemoveEventEntry(double position)
        {
            bool result = false;
            lock (_eventEntries)
            {
                // The search is exact, so an event just next to position is not removed.
                int ix = SearchEventEntry(position);
                if (ix >= 0)
                {
                    _eventEntries.RemoveAt(ix);
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Removes events strictly between from and to with the same boundary rules as
        /// RemoveVolumePointsBetween. Events exactly at from or to stay, and from &gt;= to removes
        /// nothing.
        /// </summary>
        public void RemoveEventEntriesBetween(double from, double to)
        {
            if (_eventEntries == null) return;
            lock (_eventEntries)
            {
                //first adjust from
                int fix = _eventEntries.BinarySearch(new EventEntry(from, TrackEventType.TrackInsert, string.Empty));
                // A miss gives the first entry after from. An exact match is skipped so the entry
                // at from is kept.
                if (fix < 0)
                {
                    fix = ~fix;//the next higher element
                    if (fix >= _eventEntries.Count)
                    {
                        return;
                    }
                }
                else
                {
                    if (fix >= _eventEntries.Count - 1)
                    {
                        return;
                    }
                    fix++;
                }
                //then adjust to
                int ix = _eventEntries.BinarySearch(new EventEntry(to, TrackEventType.TrackInsert, string.Empty));
                // The last entry below to is the insert position minus one, or the exact match's
                // index minus one.
                if (ix < 0)
                {
                    ix = ~ix;//the next higher element
                    if (ix > _eventEntries.Count)
                    {
                        ix = _eventEntries.Count;
                    }
                    if (ix == 0)
                    {
                        return;
                    }
                    ix--;
                }
                else
                {
                    if (ix == 0)
                    {
                        return;
                    }
                    ix--;
                }

                //now remove all points from ix down to fix
                for (int i = ix; i >= fix; i--)
                {
                    // Deleting from the top index downward keeps the indices still to be visited
                    // valid.
                    _eventEntries.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Will remove all EventEntries; if removeAll false, then only EventEntries with positions >= 0 will be removed.
        /// </summary>
        public void ClearAllEventEntries(bool removeAll = false)
        {
            if (_eventEntries == null) return;
            lock (_eventEntries)
            {
                // With removeAll set, entries at negative positions are dropped as well.
                if (removeAll)
                {
                    _eventEntries.Clear();
                    return;
                }

                //else, remove only entries with positions >= 0
                for (int i = _eventEntries.Count - 1; i >= 0; i--)
                {
                    // The loop runs backward so a RemoveAt does not shift an entry that has not
                    // been checked yet. Negative-position entries are skipped and kept.
                    if (_eventEntries[i].Position >= 0)
                        _eventEntries.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// return the tempo(BPM) for the given position or 0 if not defined
        /// </summary>
        public float GetTempo(double position)
        {
            // Starts from the entry's base _tempo, which is returned when no Tempo event lies at
            // or before position.
            float bpm = _tempo;
            lock (_eventEntries)
            {
                //search nearest event
                foreach (EventEntry e in _eventEntries)
                {
                    //search for tempo changes
                    if (e.EventType == TrackEventType.Tempo && e.Position <= position)
                    {
                        // Each Tempo event at or before position overwrites bpm, so the last one
                        // in list order wins. Unboxing to float needs Data to hold a boxed float;
                        // any other stored type throws InvalidCastException.
                        bpm = (float)e.Data;
                    }
                    else if (e.Position > position)
                    {
                        // The list is sorted, so the first entry past position ends the scan; no
                        // later entry can apply.
                        break;
                    }
                }
            }
            return bpm;
        }

        /// <summary>
        /// Falls back to EffectiveFilename when no track name has been set or parsed.
        /// </summary>
        public override string ToString()
        {
            if (!string.IsNullOrEmpty(Trackname))
            {
                return Trackname;
            }

            else return EffectiveFilename;
        }

        /// <summary>
        /// Builds a multi-line description: source and kind, gain and cue settings, play
        /// statistics, file timestamps, GUID and the main tag fields. Labels come from AO.ON.bbQ
        /// lookups and are used as they are.
        /// </summary>
        public string ToStringInfo()
        {
            StringBuilder sb = new StringBuilder();

            if (!string.IsNullOrEmpty(Filename))
            {
                // Audio files and embedded playlists get a label before the file name. Script
                // containers, unless caught by an earlier branch, get a different label. Every
                // other kind shows the bare file name.
                if ((IsAudioFile || IsEmbeddedPlaylist))
                {
                    sb.AppendLine(AO.ON.bbQ(13438) + Filename);
                }
                else if (IsEmbeddedOverlayContainer)
                {
                    sb.AppendLine(Filename);
                }
                else if (IsEmbeddedAdvertContainer)
                {
                    sb.AppendLine(Filename);
                }
                else if (IsEmbeddedNewsContainer)
                {
                    sb.AppendLine(Filename);
                }
                else if (IsEmbeddedLineInContainer)
                {
                    sb.AppendLine(Filename);
                }
                else if (IsEmbeddedScriptContainer)
                {
                    sb.AppendLine(AO.ON.bbQ(13074) + Filename);
                }
                else sb.AppendLine(Filename);
            }
            sb.AppendLine(AO.ON.bbQ(13454) + Trackname);
            // This chain is separate from the one above, so an entry can take different branches
            // in each.
            if (IsAudioFile)
            {
                if (IsURL)
                {
                    if (IsDownload)
                    {
                        sb.AppendLine(AO.ON.bbQ(13470));
                    }
                    else
                    {
                        sb.AppendLine(AO.ON.bbQ(13518));
                    }
                }
            }
            else if (IsEmbeddedPlaylist)
            {
                sb.AppendLine(AO.ON.bbQ(13572));
            }
            else if (IsEmbeddedScriptContainer)
            {
                if (IsEmbeddedOverlayContainer)
                {
                    // The Substring calls drop a fixed number of leading characters from Filename
                    // (8, 7, 5 or 6 depending on the container kind). Filename must be at least
                    // that long, or Substring throws ArgumentOutOfRangeException.
                    sb.AppendLine(string.Format(AO.ON.bbQ(13614), Filename.Substring(8)));
                }
                else if (IsEmbeddedAdvertContainer)
                {
                    sb.AppendLine(string.Format(AO.ON.bbQ(13686), Filename.Substring(7)));
                }
                else if (IsEmbeddedNewsContainer)
                {
                    sb.AppendLine(string.Format(AO.ON.bbQ(13756), Filename.Substring(5)));
                }
                else if (IsEmbeddedLineInContainer)
                {
                    sb.AppendLine(string.Format(AO.ON.bbQ(13822), Filename.Substring(6)));
                }
                else
                {
                    // For the remaining script containers, the text shows the collection's
                    // Capacity when a MediaCollection exists. Otherwise it shows the script
                    // duration when that is above zero, or another label when it is not.
                    sb.AppendLine(string.Format(AO.ON.bbQ(13892), PlayerHelper.GetFileNameWithoutExtension(Filename), MediaCollection != null ? string.Format(AO.ON.bbQ(14016), MediaCollection.Capacity) : string.Format(AO.ON.bbQ(13968), (this.ScriptDuration > TimeSpan.Zero ? PlayerHelper.Duration2String(this.ScriptDuration.TotalSeconds) + AO.ON.bbQ(14002) : AO.ON.bbQ(13982)))));
                }
            }
            else if (IsEmbeddedContainer)
            {
                // A container without a collection is reported with a count of 0.
                sb.AppendLine(string.Format(AO.ON.bbQ(14046), MediaCollection != null ? MediaCollection.Count : 0));
            }
            else if (EntryType == MediaEntryType.TimeUpdate)
            {
                sb.AppendLine(AO.ON.bbQ(14118));
            }
            else if (EntryType == MediaEntryType.Document)
            {
                sb.AppendLine(AO.ON.bbQ(14184));
            }
            else
            {
                sb.AppendLine(AO.ON.bbQ(14154));
            }

            if (HasMetaDataFile)
            {
                sb.AppendLine(HasMetaDataFile ? AO.ON.bbQ(14248) : AO.ON.bbQ(14208));
            }

            // This line is written only when some value differs from its default: tempo 0, gain 1,
            // and -1 for both replay gain values.
            if (this.Tempo != 0 || Gain != 1.0f || ReplayGain != -1.0f || ReplayGainPeak != -1.0f)
            {
                sb.AppendFormat(AO.ON.bbQ(14290), Tempo, Gain, ReplayGain, ReplayGainPeak);
                sb.AppendLine();
            }

            sb.Append(AO.ON.bbQ(14396) + PlayerHelper.Duration2String(Duration));
            sb.AppendLine();
            sb.AppendFormat(AO.ON.bbQ(14426), DurationAsString, PlaytimeAsString);
            sb.AppendLine();
            // CueIn, FullLevel, Ramp and Ramp2 use -1 to mean unset and get a separate label in
            // that case. Set values are formatted as durations from seconds.
            if (CueIn == -1)
                sb.Append(AO.ON.bbQ(14496));
            else
                sb.Append(AO.ON.bbQ(14530) + PlayerHelper.Duration2String(TimeSpan.FromSeconds(CueIn)));
            sb.AppendLine();
            if (FullLevel == -1)
                sb.Append(AO.ON.bbQ(14560));
            else
                sb.Append(AO.ON.bbQ(14594) + PlayerHelper.Duration2String(TimeSpan.FromSeconds(FullLevel)));
            sb.AppendLine();
            if (Ramp == -1)
                sb.Append(AO.ON.bbQ(14624));
            else
                sb.Append(AO.ON.bbQ(14658) + PlayerHelper.Duration2String(TimeSpan.FromSeconds(Ramp)));

            if (Ramp2 == -1)
                sb.Append(AO.ON.bbQ(14688));
            else
                sb.Append(AO.ON.bbQ(14714) + PlayerHelper.Duration2String(TimeSpan.FromSeconds(Ramp2)));
            sb.AppendLine();
            // Outro, FadeOut, Next and CueOut use double.MaxValue to mean unset.
            if (Outro == double.MaxValue)
                sb.Append(AO.ON.bbQ(14736));
            else
                sb.Append(AO.ON.bbQ(14770) + PlayerHelper.Duration2String(TimeSpan.FromSeconds(Outro)));
            sb.AppendLine();
            if (FadeOut == double.MaxValue)
                sb.Append(AO.ON.bbQ(14800));
            else
                sb.Append(AO.ON.bbQ(14834) + PlayerHelper.Duration2String(TimeSpan.FromSeconds(FadeOut)));
            sb.AppendLine();
            if (Next == double.MaxValue)
                sb.Append(AO.ON.bbQ(14864));
            else
                sb.Append(AO.ON.bbQ(14898) + PlayerHelper.Duration2String(TimeSpan.FromSeconds(Next)));
            sb.AppendLine();
            if (CueOut == double.MaxValue)
                sb.Append(AO.ON.bbQ(14928));
            else
                sb.Append(AO.ON.bbQ(14962) + PlayerHelper.Duration2String(TimeSpan.FromSeconds(CueOut)));
            sb.AppendLine();
            // For this named cue point, an unset CueIn is shown as 0 and an unset CueOut as the
            // full Duration, so both ends always print as real times.
            CuePoint cp = this.GetCuePoint(AO.ON.bbQ(12144));
            if (cp != null)
            {
                sb.AppendLine(AO.ON.bbQ(14992) + PlayerHelper.Duration2String(TimeSpan.FromSeconds(cp.CueIn == -1 ? 0.0d : cp.CueIn)) + AO.ON.bbQ(15022) + PlayerHelper.Duration2String(TimeSpan.FromSeconds(cp.CueOut == double.MaxValue ? Duration.TotalSeconds : cp.CueOut)));
            }

            // Only the first matching kind of special element is described. A time-update sync
            // element also prints its Tag when it has one.
            if (_specialElement != null)
            {
                if (_specialElement.IsFixTimeElement)
                {
                    sb.AppendLine(AO.ON.bbQ(15032) + _specialElement.ToString());
                }
                else if (_specialElement.IsTimeUpdateSync)
                {
                    sb.AppendLine(AO.ON.bbQ(15062) + _specialElement.ToString());
                    if (_specialElement.Tag != null)
                    {
                        sb.AppendLine(AO.ON.bbQ(15092) + _specialElement.Tag.ToString());
                    }
                }
                else if (_specialElement.IsTrackInsertTransition)
                {
                    sb.AppendLine(AO.ON.bbQ(15122) + _specialElement.ToString());
                }
            }

            // The restriction line is written only when tags exist and the field is non-empty.
            if (TAGs != null && !string.IsNullOrEmpty(TAGs.pfrestrictions))
            {
                sb.AppendLine(AO.ON.bbQ(15152) + TAGs.pfrestrictions);
            }

            sb.AppendLine();
            //Database data:
            var stats = EntryStatistics.GetStatistics(this, true);
            // Statistics are optional; days is the fractional number of days since LastPlayed,
            // measured from local time.
            if (stats != null)
            {
                var days = (DateTime.Now - stats.LastPlayed).TotalDays;

                sb.AppendFormat(AO.ON.bbQ(15182), stats, days);
                sb.AppendLine();
            }

            // Any exception here is swallowed, so entries whose Filename is not a usable file path
            // simply lack the timestamp lines. Lines already appended before the exception stay in
            // the text.
            try
            {
                // Ages are computed against DateTime.Now, for the file's creation time, last write
                // time and the last tag read.
                FileInfo fi = new FileInfo(Filename);
                var day_c = (DateTime.Now - fi.CreationTime).TotalDays;
                var day_w = (DateTime.Now - fi.LastWriteTime).TotalDays;
                var day_t = (DateTime.Now - this.TAGsLastRead).TotalDays;
                sb.AppendFormat(AO.ON.bbQ(15254), fi.CreationTime, day_c);
                sb.AppendLine();
                sb.AppendFormat(AO.ON.bbQ(15330), fi.LastWriteTime, day_w);
                sb.AppendLine();
                sb.AppendFormat(AO.ON.bbQ(15406), this.TAGsLastRead, day_t);
                sb.AppendLine();
            }
            catch
            {
            }

            sb.AppendLine();
            sb.AppendFormat(AO.ON.bbQ(15482), GUID);
            sb.AppendLine();

            sb.AppendLine();
            // The tag fields are appended even when empty, so the block always has the same set of
            // lines.
            sb.AppendLine(AO.ON.bbQ(15518) + Artist);
            sb.AppendLine(AO.ON.bbQ(15548) + Title);
            sb.AppendLine(AO.ON.bbQ(15578) + Album);
            sb.AppendLine(AO.ON.bbQ(15608) + Year);
            sb.AppendLine(AO.ON.bbQ(15638) + Genre);
            sb.AppendLine(AO.ON.bbQ(15668) + Mood);
            sb.AppendLine(AO.ON.bbQ(15698) + Grouping);
            sb.AppendLine(AO.ON.bbQ(15728) + Rating);
            return sb.ToString();
        }

        /// <summary>
        /// Tags take precedence. Otherwise, for audio files, artist and title are combined, or
        /// whichever one is set is used alone. Only when both are empty is the name parsed from the
        /// file name. Non-audio entries use _title as it is.
        /// </summary>
        public void ParseTrackname()
        {
            if (TAGs != null)
            {
                Trackname = TAGs.ToString();
            }
            else if (IsAudioFile)
            {
                // If Artist already set (and
                // eventually Title), ignore Filename.
                if (!string.IsNullOrEmpty(_artist) && !string.IsNullOrEmpty(_title))
                {
                    // Uses the backing fields _artist and _title rather than the properties.
                    Trackname = string.Format(AO.ON.bbQ(13416), _artist, _title);
                }
                else if (string.IsNullOrEmpty(_artist) && !string.IsNullOrEmpty(_title))
                {
                    Trackname = _title;
                }
                else if (!string.IsNullOrEmpty(_artist) && string.IsNullOrEmpty(_title))
                {
                    Trackname = _artist;
                }
                else
                {
                    // ParseFilename sets Trackname to the bare file name and may also fill the
                    // empty artist, title and album fields.
                    ParseFilename();
                }
            }
            else
            {
                Trackname = _title;
            }
        }

        /// <summary>
        /// Trackname ends up as the file name without its extension; the tokens only fill fields
        /// that are still empty, so existing Artist and Title values are never overwritten.
        /// </summary>
        private void ParseFilename()
        {
            Trackname = PlayerHelper.GetFileNameWithoutExtension(this.Filename);
            string[] tok = null;

            // Splitting drops empty pieces, so separators next to each other do not produce empty
            // tokens. A second separator is tried only when the first gives fewer than two tokens.
            tok = Trackname.Split(new string[] { AO.ON.bbQ(15022) }, StringSplitOptions.RemoveEmptyEntries);
            if (tok.Length < 2)
            {
                tok = Trackname.Split(new string[] { AO.ON.bbQ(15758) }, StringSplitOptions.RemoveEmptyEntries);
                if (tok.Length < 2)
                {
                    tok = Trackname.Split(new string[] { AO.ON.bbQ(15022) }, StringSplitOptions.RemoveEmptyEntries);
                }
            }
            if (tok != null)
            {
                // The token count decides the layout: one token is a title; two are artist and
                // title; three are track, artist and title; four add genre. Track and genre are
                // written only when TAGs exists.
                switch (tok.Length)
                {
                    case 1:// Title
                        if (string.IsNullOrEmpty(Title))
                            this._title = tok[0].Trim();
                        break;
                    case 2:// Artist - Title
                        if (string.IsNullOrEmpty(Artist))
                            _artist = tok[0].Trim();
                        if (string.IsNullOrEmpty(Title))
                            _title = tok[1].Trim();
                        break;
                    case 3:// Track/Nr. - Artist - Title
                        if (this.TAGs != null && string.IsNullOrEmpty(this.TAGs.track))
                            this.TAGs.track = tok[0].Trim();
                        if (string.IsNullOrEmpty(Artist))
                            _artist = tok[1].Trim();
                        if (string.IsNullOrEmpty(Title))
                            _title = tok[2].Trim();
                        break;
                    case 4:
                        if (this.TAGs != null && string.IsNullOrEmpty(this.TAGs.track))
                            this.TAGs.track = tok[0].Trim();
                        if (string.IsNullOrEmpty(Artist))
                            _artist = tok[1].Trim();
                        if (string.IsNullOrEmpty(Title))
                            _title = tok[2].Trim();
                        if (this.TAGs != null && string.IsNullOrEmpty(this.TAGs.genre))
                            this.TAGs.genre = tok[3].Trim();
                        break;
                    // Any other count, such as five or more tokens, makes the whole bare file name
                    // the title when Title is empty.
                    default:
                        if (string.IsNullOrEmpty(Title))
                            _title = Trackname;
                        break;
                }
            }
            // This runs only for non-URL entries with no album and when the configuration flag is
            // on.
            if (string.IsNullOrEmpty(Album) && !IsURL && xP.Ga.Config.UseFolderAsAlbumDefault)
            {
                var d = Path.GetDirectoryName(Filename);
                if (!string.IsNullOrEmpty(d))
                {
                    // Splits on both separator characters so mixed separators work. The last piece
                    // is the innermost folder, so a file in a folder named after an album gets
                    // that folder name as its album.
                    var tokz = d.Split(new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar });
                    if (tokz != null && tokz.Length > 0)
                    {
                        _album = tokz[tokz.Length - 1];
                    }
                }
            }
        }
    }
}
