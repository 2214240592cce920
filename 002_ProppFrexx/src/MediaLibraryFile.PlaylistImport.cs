/*
 * Loads M3U, PLS, XSPF and a REM-headed CUE-style text format into this library, replacing its
 * current tracks. Each loader checks that the file exists, clears the tracks (and the song history
 * if ClearSongHistoryAtReload is set) and resets the three duration totals. It then parses
 * entries, resolves each location against the playlist's own folder and drive root, and wraps it
 * in a MediaEntry. Each entry gets the default entry type if it is still Auto, is added, and has
 * its durations summed; at the end the access and refresh times and the average track duration are
 * set. An entry that is itself a playlist can be expanded inline through a nested MediaLibrary,
 * with a per-thread set of open files stopping a playlist from loading itself through a chain.
 * Parse errors are caught and turned into a false return.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace ProppFrexx
{
    public sealed partial class MediaLibraryFile : MediaLibrary
    {
        /// <summary>
        /// Reads an M3U file line by line. An #EXTINF line is held in name and applies only to the
        /// next non-comment line, which is the media location. Returns false if the file is missing
        /// or any exception escapes the parsing loop; tracks added before such an exception stay in
        /// the list.
        /// </summary>
        private bool LoadM3U(bool utf8)
        {
            bool result = true;
            // When the file does not exist, the method returns false before anything is cleared,
            // so the current track list survives a failed reload.
            FileInfo fi = new FileInfo(Filename);

            if (fi.Exists)
            {
                StreamReader sr = null;
                string line;
                string name = string.Empty;
                
                // Clearing happens before the try block, so any later failure leaves the library
                // with whatever was added up to that point rather than its old contents.
                if(this.ClearSongHistoryAtReload)
                {
                    this.ClearSongHistory();
                }
                this.ClearTracks();
                this._avgtrackduration = TimeSpan.Zero;
                this._sumduration = TimeSpan.Zero;
                this._effduration = TimeSpan.Zero;
                try
                {
                    // Both values lose their trailing backslash, so a playlist in a drive root
                    // yields the same form as one in a subfolder; they are passed with every
                    // location to LocationToFilePath.
                    string localdir = fi.DirectoryName.TrimEnd('\\');
                    string rootdir = fi.Directory.Root.ToString().TrimEnd('\\');

                    // The utf8 flag only picks the fallback encoding; with byte-order-mark
                    // detection on, a BOM in the file overrides both UTF-8 and code page 1252.
                    if (utf8)
                      sr = new StreamReader(this.Filename, Encoding.UTF8, true);
                    else
                      sr = new StreamReader(this.Filename, Encoding.GetEncoding(1252), true);
                    
                    while ((line = sr.ReadLine()) != null)
                    {
                        // Surrounding whitespace is removed first, so indented directives are
                        // still recognised and blank or whitespace-only lines are skipped.
                        line = line.Trim();

                        if (line.Length > 0)
                        {
                            // The eight characters of "#EXTINF:" are cut off, so
                            // "#EXTINF:215,Artist - Song" leaves name as "215,Artist - Song" for
                            // the next location line.
                            if (line.StartsWith("#EXTINF:"))
                            {
                                name = line.Remove(0, 8);
                            }
                            else if (line.StartsWith("#"))
                            {
                                // Every other line starting with '#', such as the #EXTM3U header,
                                // is ignored and does not reset a pending #EXTINF name.
                                continue;
                            }
                            else
                            {
                                // Without a preceding #EXTINF, name gets a text with no length
                                // part; unless it happens to contain a comma, it yields no title
                                // and no length below, so the title falls back to the file name.
                                if (name == string.Empty)
                                    name = "Playlist entry #" + PlayerHelper.GetFileNameWithoutExtension(line);
                                line = PlayerHelper.LocationToFilePath(rootdir, localdir, line);

                                // The text before the first comma is the length in seconds and the
                                // rest is the title; "215,Artist - Song" gives i = 3, irlen = 215
                                // and ititle = "Artist - Song".
                                int i = name.IndexOf(",");
                                double irlen = -1;
                                string ititle = string.Empty;
                                try
                                {
                                    // The bounds check keeps a trailing comma, as in "215,", from
                                    // producing a title; the empty title is then replaced in the
                                    // finally block.
                                    if (i >= 0 && i + 1 < name.Length)
                                        ititle = name.Substring(i + 1).Trim();
                                    if (i >= 0)
                                        irlen = double.Parse(name.Substring(0, i).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
                                }
                                catch
                                {
                                    // A length that does not parse as a number, such as
                                    // "abc,Title", leaves irlen at -1, but a title already taken
                                    // before the failure is kept.
                                    irlen = -1;
                                }
                                finally
                                {
                                    // Runs whether or not parsing failed, so every entry ends up
                                    // with a non-empty title, taken from the resolved path's file
                                    // name if nothing else.
                                    if (ititle == string.Empty)
                                        ititle = PlayerHelper.GetFileNameWithoutExtension(line);
                                }

                                // ProppFrexx Embedded Playist support
                                MediaEntry me = new MediaEntry(line, ititle, PlayerHelper.Duration2TimeSpan(irlen));
                                // An entry that is itself a playlist is expanded only when the
                                // PLS_M3ULoadRecursive option is on and the cycle check allows it;
                                // otherwise it falls through and is added as a single entry.
                                if (me.IsEmbeddedPlaylist && Program.OptionsFile.PLS_M3ULoadRecursive && CanLoadEmbeddedPlaylist(me.Filename))
                                {
                                    // The nested library lives only for this block; its tracks are
                                    // added to this library before it is disposed.
                                    using (MediaLibrary ml = MediaLibrary.Create(me.Filename, 0, false, true, false, false))
                                    {
                                        ml.NeverUseSyncedPFP = true;
                                        // The nested load follows this library's tag-reading
                                        // setting rather than its own default.
                                        ml.NeverReadTAGs = this.NeverReadTAGs;
                                        if (LoadEmbeddedPlaylist(ml))
                                        {
                                            // Tracks come in the nested playlist's order, and null
                                            // results from GetTrack are skipped.
                                            for (int k = 0; k < ml.TrackCount; ++k)
                                            {
                                                me = ml.GetTrack(k, false);
                                                if (me != null)
                                                {
                                                    // Only entries still at Auto receive the library
                                                    // default, and only when that default is
                                                    // non-negative, so explicit types from the nested
                                                    // playlist are kept.
                                                    if (this.DefaultMediaEntryType >= 0 && me.EntryType == MediaEntryType.Auto)
                                                        me.EntryType = this.DefaultMediaEntryType;

                                                    this.AddEntry(me);
                                                    // EffectiveDuration feeds the total used for the
                                                    // average, while EffectivePlaytime is summed
                                                    // separately into _effduration.
                                                    _sumduration = _sumduration + me.EffectiveDuration;
                                                    _effduration = _effduration + me.EffectivePlaytime;
                                                }
                                            }
                                        }
                                    }
                                    // The playlist entry itself is never added, even when the
                                    // nested load fails; the pending #EXTINF text is dropped so it
                                    // cannot attach to the next line.
                                    name = string.Empty;
                                    continue;
                                }

                                try
                                {
                                    // With the Mac-style option on, a local audio path that does
                                    // not exist is retried in Unicode normalization form C; only
                                    // if that form exists is the entry rebuilt with the normalized
                                    // path and title.
                                    if (me.IsAudioFile && !me.IsURL && Program.OptionsFile.PLS_M3UUseMacStyle && !File.Exists(line))
                                    {
                                        if (File.Exists(line.Normalize()))
                                        {
                                            me = new MediaEntry(line.Normalize(), ititle.Normalize(), PlayerHelper.Duration2TimeSpan(irlen));
                                        }
                                    }                                        

                                }
                                catch { }
                                if (this.DefaultMediaEntryType >= 0 && me.EntryType == MediaEntryType.Auto)
                                    me.EntryType = this.DefaultMediaEntryType;

                                // This entry is added even if its file could not be found; no
                                // existence check gates the add.
                                this.AddEntry(me);
                                _sumduration = _sumduration + me.EffectiveDuration;
                                _effduration = _effduration + me.EffectivePlaytime;
                                // Reset so the next location line does not reuse this entry's
                                // #EXTINF data.
                                name = string.Empty;
                            }
                        }
                    }

                    sr.Close();
                    // Both timestamps get the same value, so they compare equal right after a
                    // successful load.
                    this._dtLastAccess = DateTime.Now;
                    this._dtLastRefresh = this._dtLastAccess;
                    if (this.TrackCount > 0)
                    {
                        // The average is the summed EffectiveDuration over the track count; 3
                        // tracks totalling 9 minutes give 540000 / 3 = 180000 ms, i.e. 3 minutes.
                        // With no tracks it stays at zero, avoiding a division by zero.
                        this._avgtrackduration = TimeSpan.FromMilliseconds(this._sumduration.TotalMilliseconds / (double)this.TrackCount);
                    }
                }
                catch
                {
                    // The reader is closed here because it is not in a using block; the totals
                    // keep whatever was summed before the error.
                    result = false;
                    if (sr != null)
                        sr.Close();
                }
            }
            else
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Reads an INI-style PLS file whose keys carry a shared numeric suffix (File1, Title1,
        /// Length1, File2, ...). Values are held until a key with a different suffix arrives, and
        /// only then is the pending entry added. Returns false if the file is missing, the header
        /// is wrong, or an exception escapes.
        /// </summary>
        private bool LoadPLS(bool utf8)
        {
            bool result = true;
            FileInfo fi = new FileInfo(Filename);
            if (fi.Exists)
            {
                StreamReader sr = null;
                string line;
                string filename = string.Empty;
                string name = string.Empty;
                string len = string.Empty;
                string[] kvp;
                string test;
                string endidstring;
                if (this.ClearSongHistoryAtReload)
                {
                    this.ClearSongHistory();
                }
                this.ClearTracks();
                this._avgtrackduration = TimeSpan.Zero;
                this._sumduration = TimeSpan.Zero;
                this._effduration = TimeSpan.Zero;
                try
                {
                    string localdir = fi.DirectoryName.TrimEnd('\\');
                    string rootdir = fi.Directory.Root.ToString().TrimEnd('\\');

                    if (utf8)
                        sr = new StreamReader(this.Filename, Encoding.UTF8, true);
                    else
                        sr = new StreamReader(this.Filename, Encoding.GetEncoding(1252), true);
                    // Only the first line is tested for the header, and the comparison is exact
                    // and case-sensitive after trimming. An empty file makes ReadLine return null,
                    // which throws and ends in the catch with false.
                    line = sr.ReadLine().Trim();
                    // A sentinel no real suffix should equal, so the first key always counts as a
                    // suffix change; nothing is pending then, so nothing is added.
                    endidstring = "<<<NA>>>";
                    if (line.Equals("[playlist]"))  // Check for Header!
                    {
                        while ((line = sr.ReadLine()) != null)
                        {
                            line = line.Trim();
                            if (line.Length > 0)
                            {
                                kvp = line.Split(new char[] { '=' }, 2);
                                if (kvp != null && kvp.Length == 2)
                                {
                                    kvp[0] = kvp[0].Trim();
                                    kvp[1] = kvp[1].Trim();
                                    // The suffix is whatever follows the key word: "File12" gives
                                    // "12" and "Length12" gives "12". Any other key, such as
                                    // NumberOfEntries or Version, gives an empty suffix.
                                    if (kvp[0].StartsWith("File"))
                                    {
                                        test = kvp[0].Substring(4);
                                    }
                                    else if (kvp[0].StartsWith("Title"))
                                    {
                                        test = kvp[0].Substring(5);
                                    }
                                    else if (kvp[0].StartsWith("Length"))
                                    {
                                        test = kvp[0].Substring(6);
                                    }
                                    else
                                    {
                                        test = string.Empty;
                                    }
                                    // A suffix change ends the group. File3 after Length2 adds
                                    // entry 2, and so does a NumberOfEntries line with its empty
                                    // suffix. A group without a File key adds nothing.
                                    if (!test.Equals(endidstring))
                                    {
                                        if (filename != string.Empty)
                                        {
                                            int irlen = -1;
                                            try
                                            {
                                                // Without a Title key, the entry is named after the
                                                // unresolved location's file name.
                                                if (name == string.Empty)
                                                    name = PlayerHelper.GetFileNameWithoutExtension(filename);
                                                // Length must be a whole number; "-1", which PLS
                                                // often uses for streams, parses as -1.
                                                if (len != string.Empty)
                                                    irlen = int.Parse(len);
                                            }
                                            catch
                                            {
                                                // A bad length resets both values: the duration
                                                // becomes -1 and the title becomes the raw location
                                                // string, replacing any Title given.
                                                irlen = -1;
                                                name = filename;
                                            }
                                            // Resolution happens after the name is chosen, so the
                                            // fallback name above comes from the location as
                                            // written in the file.
                                            filename = PlayerHelper.LocationToFilePath(rootdir, localdir, filename);

                                            //add the entry:
                                            MediaEntry me = new MediaEntry(filename, name, PlayerHelper.Duration2TimeSpan(irlen));

                                            // ProppFrexx Embedded Playist support
                                            if (me.IsEmbeddedPlaylist && Program.OptionsFile.PLS_PLSLoadRecursive && CanLoadEmbeddedPlaylist(me.Filename))
                                            {
                                                // Same nested load as in the M3U reader: the nested
                                                // library is created, given this library's tag
                                                // setting, loaded under the cycle guard and disposed
                                                // after its tracks are copied over.
                                                using (MediaLibrary ml = MediaLibrary.Create(me.Filename, 0, false, true, false, false))
                                                {
                                                    ml.NeverUseSyncedPFP = true;
                                                    ml.NeverReadTAGs = this.NeverReadTAGs;
                                                    if (LoadEmbeddedPlaylist(ml))
                                                    {
                                                        for (int k = 0; k < ml.TrackCount; ++k)
                                                        {
                                                            me = ml.GetTrack(k, false);
                                                            if (me != null)
                                                            {
                                                                if (this.DefaultMediaEntryType >= 0 && me.EntryType == MediaEntryType.Auto)
                                                                    me.EntryType = this.DefaultMediaEntryType;

                                                                this.AddEntry(me);
                                                                _sumduration = _sumduration + me.EffectiveDuration;
                                                                _effduration = _effduration + me.EffectivePlaytime;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Ordinary entries, and playlist entries that may
                                                // not be expanded, are added here with the default
                                                // type applied if still Auto.
                                                if (this.DefaultMediaEntryType >= 0 && me.EntryType == MediaEntryType.Auto)
                                                    me.EntryType = this.DefaultMediaEntryType;

                                                this.AddEntry(me);
                                                _sumduration = _sumduration + me.EffectiveDuration;
                                                _effduration = _effduration + me.EffectivePlaytime;
                                            }
                                            // All three pending values are cleared so the next
                                            // group starts empty.
                                            filename = string.Empty;
                                            name = string.Empty;
                                            len = string.Empty;
                                        }
                                        // The new suffix becomes current even when nothing was
                                        // pending, so Title5 before File5 still belongs to group
                                        // 5.
                                        endidstring = test;
                                    }
                                    // The value is stored after any flush, so the key that
                                    // triggered the flush becomes the first value of the new
                                    // group.
                                    if (kvp[0].StartsWith("File"))
                                    {
                                        filename = kvp[1];
                                    }
                                    else if (kvp[0].StartsWith("Title"))
                                    {
                                        name = kvp[1];
                                    }
                                    else if (kvp[0].StartsWith("Length"))
                                    {
                                        len = kvp[1];
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // A file without the [playlist] header returns false, but the tracks were
                        // already cleared above.
                        result = false;
                    }

                    sr.Close();
                    this._dtLastAccess = DateTime.Now;
                    this._dtLastRefresh = this._dtLastAccess;
                    if (this.TrackCount > 0)
                    {
                        this._avgtrackduration = TimeSpan.FromMilliseconds(this._sumduration.TotalMilliseconds / (double)this.TrackCount);
                    }
                }
                catch
                {
                    result = false;
                    if (sr != null)
                        sr.Close();
                }
            }
            else
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Reads an XSPF-style XML playlist. It takes an optional playlist title and then reads
        /// track data from attributes of the track or location elements. Returns false if the file
        /// is missing, lacks a playlist or trackList element, or reading throws.
        /// </summary>
        private bool LoadXSPF()
        {
            bool result = true;
            FileInfo fi = new FileInfo(Filename);

            if (fi.Exists)
            {

                if (this.ClearSongHistoryAtReload)
                {
                    this.ClearSongHistory();
                }
                this.ClearTracks();
                this._avgtrackduration = TimeSpan.Zero;
                this._sumduration = TimeSpan.Zero;
                this._effduration = TimeSpan.Zero;
                string localdir = fi.DirectoryName.TrimEnd('\\');
                string rootdir = fi.Directory.Root.ToString().TrimEnd('\\');
                string filename = string.Empty;
                string name = string.Empty;
                string nametag = string.Empty;
                string len = string.Empty;

                try
                {
                    // Comments, processing instructions and whitespace nodes are skipped, so each
                    // Read call below lands only on meaningful nodes.
                    XmlReaderSettings xset = new XmlReaderSettings();
                    xset.IgnoreComments = true;
                    xset.IgnoreProcessingInstructions = true;
                    xset.IgnoreWhitespace = true;
                    // Turning off character checking lets files containing characters invalid in
                    // XML be read instead of throwing.
                    xset.CheckCharacters = false;


                    using (XmlReader xr = XmlReader.Create(Filename, xset))
                    {
                        try
                        {
                            //test if we're in a playlist
                            if (xr.ReadToFollowing("playlist"))
                            {

                                // Walks forward until a title or trackList start element appears.
                                // A title found first becomes the library name; reaching trackList
                                // or the end of the document stops without one.
                                while (true)
                                {
                                    //read title
                                    if (xr.IsStartElement("title"))
                                    {
                                        this._name = xr.ReadElementContentAsString();
                                        break;
                                    }
                                    else if (xr.IsStartElement("trackList"))
                                    {
                                        break;
                                    }
                                    if (!xr.Read())
                                        break;
                                }

                                // If the reader already stands on trackList, it goes straight to
                                // the first track; otherwise it searches on for trackList and then
                                // track. Either failing means no tracks and a false result.
                                if ((xr.IsStartElement("trackList") && xr.ReadToFollowing("track")) || (xr.ReadToFollowing("trackList") && xr.ReadToFollowing("track")))
                                {
                                    while (true)
                                    {
                                        // Each pass advances one node before inspecting it, so the
                                        // node the reader starts on is passed over and the
                                        // following nodes are examined in document order.
                                        xr.Read();

                                        if (xr.IsStartElement())
                                        {
                                            // Values come from attributes of a track or location
                                            // start element; any attribute that is absent yields
                                            // null, so elements without a location attribute are
                                            // only considered if LocationToFilePath returns
                                            // something non-empty.
                                            if (xr.Name == "track" || xr.Name == "location")
                                            {
                                                filename = xr.GetAttribute("location");
                                                len = xr.GetAttribute("duration");
                                                name = xr.GetAttribute("title");
                                                nametag = xr.GetAttribute("creator");

                                                filename = PlayerHelper.LocationToFilePath(rootdir, localdir, filename);
                                                if (filename != string.Empty)
                                                {
                                                    // A missing or empty title attribute falls back to
                                                    // the resolved path's file name.
                                                    if (string.IsNullOrEmpty(name))
                                                        name = PlayerHelper.GetFileNameWithoutExtension(filename);

                                                    // -1 seconds marks an unknown duration and is kept
                                                    // whenever the duration attribute is absent or fails
                                                    // to parse.
                                                    TimeSpan dur = TimeSpan.FromSeconds(-1);

                                                    if (!string.IsNullOrEmpty(len))
                                                    {
                                                        try
                                                        {
                                                            // Formats are tested in order: a colon after the
                                                            // first character uses TimeSpan.Parse, so "0:03:25"
                                                            // gives 3 min 25 s. Then "ms" ("250ms" gives 250 ms)
                                                            // and "min" ("2min" gives 2 minutes). Anything else
                                                            // has its last character cut off and is read as
                                                            // seconds, so "215s" gives 215 s.
                                                            if (len.IndexOf(':') > 0)
                                                                dur = TimeSpan.Parse(len);
                                                            else if (len.EndsWith("ms"))
                                                                dur = TimeSpan.FromMilliseconds(double.Parse(len.Substring(0, len.Length - 2), CultureInfo.InvariantCulture));
                                                            else if (len.EndsWith("min"))
                                                                dur = TimeSpan.FromMinutes(double.Parse(len.Substring(0, len.Length - 3), CultureInfo.InvariantCulture));
                                                            else if (len.EndsWith("h"))
                                                                dur = TimeSpan.FromHours(double.Parse(len.Substring(0, len.Length - 3), CultureInfo.InvariantCulture));
                                                            else
                                                                dur = TimeSpan.FromSeconds(double.Parse(len.Substring(0, len.Length - 1), CultureInfo.InvariantCulture));
                                                        }
                                                        catch { }
                                                    }

                                                    // ProppFrexx Embedded Playist support
                                                    MediaEntry me = new MediaEntry(filename, name, dur);
                                                    // Embedded playlists in this format are governed by
                                                    // the PLS_SMILLoadRecursive option.
                                                    if (me.IsEmbeddedPlaylist && Program.OptionsFile.PLS_SMILLoadRecursive && CanLoadEmbeddedPlaylist(me.Filename))
                                                    {
                                                        using (MediaLibrary ml = MediaLibrary.Create(me.Filename, 0, false, true, false, false))
                                                        {
                                                            ml.NeverUseSyncedPFP = true;
                                                            ml.NeverReadTAGs = this.NeverReadTAGs;
                                                            if (LoadEmbeddedPlaylist(ml))
                                                            {
                                                                for (int k = 0; k < ml.TrackCount; ++k)
                                                                {
                                                                    me = ml.GetTrack(k, false);
                                                                    if (me != null)
                                                                    {
                                                                        if (this.DefaultMediaEntryType >= 0 && me.EntryType == MediaEntryType.Auto)
                                                                            me.EntryType = this.DefaultMediaEntryType;
                                                                        // A creator attribute on the outer entry overrides
                                                                        // the artist of every nested track it expands to.
                                                                        if (!string.IsNullOrEmpty(nametag))
                                                                            me.Artist = nametag;
                                                                        this.AddEntry(me);
                                                                        _sumduration = _sumduration + me.EffectiveDuration;
                                                                        _effduration = _effduration + me.EffectivePlaytime;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        // Skips the single add below so the playlist entry
                                                        // itself is not listed; the loop then moves on to
                                                        // the next node.
                                                        continue;
                                                    }

                                                    if (this.DefaultMediaEntryType >= 0 && me.EntryType == MediaEntryType.Auto)
                                                        me.EntryType = this.DefaultMediaEntryType;
                                                    // The creator attribute, when present, becomes the
                                                    // entry's artist.
                                                    if (!string.IsNullOrEmpty(nametag))
                                                        me.Artist = nametag;

                                                    this.AddEntry(me);
                                                    _sumduration = _sumduration + me.EffectiveDuration;
                                                    _effduration = _effduration + me.EffectivePlaytime;

                                                }
                                            }
                                        }

                                        // The end-of-file check comes after processing, so the
                                        // loop only stops once Read has moved past the last node.
                                        if (xr.EOF) break;
                                    }
                                    // Timestamps and the average are only set when a track list
                                    // was found; the other paths return false with the tracks
                                    // already cleared.
                                    this._dtLastAccess = DateTime.Now;
                                    this._dtLastRefresh = this._dtLastAccess;
                                    if (this.TrackCount > 0)
                                    {
                                        this._avgtrackduration = TimeSpan.FromMilliseconds(this._sumduration.TotalMilliseconds / (double)this.TrackCount);
                                    }
                                }
                                else
                                {
                                    result = false;
                                }
                            }
                            else
                            {
                                result = false;
                            }
                        }
                        catch
                        {
                            // Errors while reading inside the document, after clearing, turn into
                            // false; tracks read before the error remain.
                            result = false;
                        }
                        finally
                        {
                            // Closed explicitly in finally even though the using block would also
                            // dispose it.
                            xr.Close();
                        }
                    }
                }
                catch
                {
                    // Catches failures creating the reader, such as an unreadable file.
                    result = false;
                }
            }
            else
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Reads a line-based format whose first line must start with "rem" in any case. Values sit
        /// inside angle brackets or quotes, and each TRACK line starts a new entry that is
        /// completed and added at its INDEX line. Returns false if the file is missing, the first
        /// line does not qualify, or an exception escapes.
        /// </summary>
        private bool LoadCUE()
        {
            bool result = true;
            FileInfo fi = new FileInfo(Filename);

            if (fi.Exists)
            {
                if (this.ClearSongHistoryAtReload)
                {
                    this.ClearSongHistory();
                }
                this.ClearTracks();
                this._avgtrackduration = TimeSpan.Zero;
                this._sumduration = TimeSpan.Zero;
                this._effduration = TimeSpan.Zero;
                string localdir = fi.DirectoryName.TrimEnd('\\');
                string rootdir = fi.Directory.Root.ToString().TrimEnd('\\');
                string filename = string.Empty;
                string name = string.Empty;
                string nametag = string.Empty;
                TimeSpan dur = TimeSpan.FromSeconds(-1);
                StreamReader sr = null;

                try
                {

                    // Always read as UTF-8 unless a byte-order mark says otherwise; there is no
                    // code-page fallback as in the M3U and PLS readers.
                    sr = new StreamReader(this.Filename, Encoding.UTF8, true);
                    string line;
                    string tag;
                    bool isTrack = false;

                    // An empty file makes ReadLine return null, which throws and leads to false.
                    line = sr.ReadLine().Trim();

                    if (line.ToLower().StartsWith("rem"))
                    {
                        while (!sr.EndOfStream)
                        {
                            line = sr.ReadLine().Trim();
                            // Only the first 14 characters, lowercased, are used as the tag, which
                            // is enough for the StartsWith tests below and makes them
                            // case-insensitive.
                            if (line.Length < 14) tag = line.Substring(0, line.Length).ToLower();
                            else tag = line.Substring(0, 14).ToLower();

                            // A TITLE line outside a track names the whole library. This also
                            // applies to TITLE lines after an INDEX, since INDEX switches back out
                            // of track mode.
                            if (!isTrack && tag.StartsWith("title"))
                            {
                                // Splitting on angle brackets and dropping empty pieces needs at
                                // least three pieces, with the value in the middle. A line ending
                                // right after its closing bracket gives only two pieces and is
                                // ignored.
                                string[] li = line.Split(new char[] { '<', '>' }, StringSplitOptions.RemoveEmptyEntries);
                                if (li != null && li.Length > 2)
                                {
                                    this._name = li[1].Trim();
                                }
                            }
                            else if (isTrack && tag.StartsWith("file "))
                            {
                                // Quotes are also split on, so FILE "<C:\a.mp3>" MP3 gives "FILE
                                // ", "C:\a.mp3" and " MP3", and the path is the middle piece. The
                                // trailing space in "file " keeps longer words starting with
                                // "file" from matching.
                                string[] li = line.Split(new char[] { '<', '>', '\"' }, StringSplitOptions.RemoveEmptyEntries);
                                if (li != null && li.Length > 2)
                                {
                                    filename = li[1].Trim();
                                }
                            }
                            else if (isTrack && tag.StartsWith("duration"))
                            {
                                string[] li = line.Split(new char[] { '<', '>', '\"' }, StringSplitOptions.RemoveEmptyEntries);
                                if (li != null && li.Length > 2)
                                {
                                    try
                                    {
                                        // The bracketed value goes through TimeSpan.Parse, so
                                        // "0:03:25" is 3 min 25 s; unparsable text keeps the -1
                                        // second default.
                                        dur = TimeSpan.Parse(li[1].Trim());
                                    }
                                    catch { }
                                }
                            }
                            else if (isTrack && tag.StartsWith("performer"))
                            {
                                // The performer becomes the entry's artist when the entry is
                                // added.
                                string[] li = line.Split(new char[] { '<', '>' }, StringSplitOptions.RemoveEmptyEntries);
                                if (li != null && li.Length > 2)
                                {
                                    nametag = li[1].Trim();
                                }
                            }
                            else if (isTrack && tag.StartsWith("title"))
                            {
                                string[] li = line.Split(new char[] { '<', '>' }, StringSplitOptions.RemoveEmptyEntries);
                                if (li != null && li.Length > 2)
                                {
                                    name = li[1].Trim();
                                }
                            }
                            else if (tag.StartsWith("track "))
                            {
                                // Starting a track resets all per-track values, so nothing leaks
                                // from the previous track if this one omits a line.
                                isTrack = true;
                                filename = string.Empty;
                                name = string.Empty;
                                nametag = string.Empty;
                                dur = TimeSpan.FromSeconds(-1);
                            }
                            else if (tag.StartsWith("index "))
                            {
                                // INDEX ends the current track; the entry is built from whatever
                                // FILE, TITLE, DURATION and PERFORMER lines came since the TRACK
                                // line. A track without a FILE line adds nothing if its resolved
                                // path is empty.
                                isTrack = false;

                                // ProppFrexx Embedded Playist support
                                filename = PlayerHelper.LocationToFilePath(rootdir, localdir, filename);
                                if (filename != string.Empty)
                                {
                                    if (string.IsNullOrEmpty(name))
                                        name = PlayerHelper.GetFileNameWithoutExtension(filename);
                                                                       
                                    MediaEntry me = new MediaEntry(filename, name, dur);
                                    // Expansion here is governed by the PLS_ASXLoadRecursive
                                    // option; otherwise the handling matches the other readers,
                                    // with the performer applied to every nested track.
                                    if (me.IsEmbeddedPlaylist && Program.OptionsFile.PLS_ASXLoadRecursive && CanLoadEmbeddedPlaylist(me.Filename))
                                    {
                                        using (MediaLibrary ml = MediaLibrary.Create(me.Filename, 0, false, true, false, false))
                                        {
                                            ml.NeverUseSyncedPFP = true;
                                            ml.NeverReadTAGs = this.NeverReadTAGs;
                                            if (LoadEmbeddedPlaylist(ml))
                                            {
                                                for (int k = 0; k < ml.TrackCount; ++k)
                                                {
                                                    me = ml.GetTrack(k, false);
                                                    if (me != null)
                                                    {
                                                        if (this.DefaultMediaEntryType >= 0 && me.EntryType == MediaEntryType.Auto)
                                                            me.EntryType = this.DefaultMediaEntryType;
                                                        if (!string.IsNullOrEmpty(nametag))
                                                            me.Artist = nametag;

                                                        this.AddEntry(me);
                                                        _sumduration = _sumduration + me.EffectiveDuration;
                                                        _effduration = _effduration + me.EffectivePlaytime;
                                                    }
                                                }
                                            }
                                        }
                                        // Skips adding the playlist entry itself and goes on to
                                        // the next line.
                                        continue;
                                    }

                                    if (this.DefaultMediaEntryType >= 0 && me.EntryType == MediaEntryType.Auto)
                                        me.EntryType = this.DefaultMediaEntryType;
                                    if (!string.IsNullOrEmpty(nametag))
                                        me.Artist = nametag;
                                    
                                    this.AddEntry(me);
                                    _sumduration = _sumduration + me.EffectiveDuration;
                                    _effduration = _effduration + me.EffectivePlaytime;
                                }
                            }
                        }
                        // Timestamps and the average are set only after the whole file was read
                        // without error.
                        this._dtLastAccess = DateTime.Now;
                        this._dtLastRefresh = this._dtLastAccess;
                        if (this.TrackCount > 0)
                        {
                            this._avgtrackduration = TimeSpan.FromMilliseconds(this._sumduration.TotalMilliseconds / (double)this.TrackCount);
                        }
                    }
                    else
                    {
                        // A first line not starting with "rem" gives false, after the tracks were
                        // already cleared.
                        result = false;
                    }
                    sr.Close();
                }
                catch
                {
                    result = false;
                    if (sr != null)
                        sr.Close();
                }
            }
            else
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Per-thread set of playlist files whose load is currently expanding a nested playlist,
        /// compared case-insensitively. Being thread-static, each thread starts with null and
        /// builds its own set, so parallel loads on different threads do not block each other.
        /// </summary>
        [ThreadStatic]
        private static HashSet<string> _openPlaylists;

        /// <summary>
        /// Decides whether filename may be loaded as a nested playlist of this one. A direct
        /// self-reference is always refused. When a nested load is already in progress on this
        /// thread, it is refused if this file or the target is already open, which breaks chains
        /// such as A containing B containing A.
        /// </summary>
        private bool CanLoadEmbeddedPlaylist(string filename)
        {
            // Catches a playlist that lists itself even before any nested load has populated the
            // set.
            if (string.Equals(filename, this.Filename, StringComparison.OrdinalIgnoreCase))
                return false;
            // A null set means no nested load has happened on this thread yet, so any other file
            // may be loaded.
            return _openPlaylists == null || (!_openPlaylists.Contains(this.Filename) && !_openPlaylists.Contains(filename));
        }

        /// <summary>
        /// Loads the nested library while this file is marked open on the current thread, so
        /// playlists reached from inside it see this file in the set and refuse to load it again.
        /// Returns whatever Load returns; exceptions from Load propagate after the mark is removed.
        /// </summary>
        private bool LoadEmbeddedPlaylist(MediaLibrary ml)
        {
            if (_openPlaylists == null)
                _openPlaylists = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            // Add returns false if this file is already marked by an outer load, in which case the
            // mark belongs to that outer call.
            bool added = _openPlaylists.Add(this.Filename);
            try
            {
                return ml.Load();
            }
            finally
            {
                // Only the call that added the mark removes it, so an inner load of the same file
                // cannot clear the outer file's mark early.
                if (added)
                    _openPlaylists.Remove(this.Filename);
            }
        }
    }
}
