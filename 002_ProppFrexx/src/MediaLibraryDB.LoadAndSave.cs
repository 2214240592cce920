using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;

namespace ProppFrexx
{
    public sealed partial class MediaLibraryDB : MediaLibrary
    {
        /// <summary>
        /// Converts a location string to a local file path by resolving it against the configured media directories.
        /// Falls back to searching the directories for the file name.
        /// </summary>
        private string ConvertLocationToPath(string location)
        {
            // Any exception outside the inner searches, such as an empty TopLevelBlockerList,
            // returns the location text unchanged instead of failing the load.
            try
            {
                // The first base folder is tried first. Trailing separators are trimmed so the
                // helper can join the parts itself: for "D:\Music\" the drive becomes "D:" and the
                // folder "D:\Music".
                string drive = System.IO.Path.GetPathRoot(TopLevelBlockerList[0]).TrimEnd('\\', '/');
                string dir = TopLevelBlockerList[0].TrimEnd('\\', '/');
                
                string filepath = PlayerHelper.LocationToFilePath(drive, dir, location);
                
                // A location stored without an extension is matched against the known extensions
                // before the existence check below.
                if (string.IsNullOrEmpty(Path.GetExtension(filepath)))
                {
                    // No extension, try to find the file with a known one
                    filepath = ResolveFileWithExtension(filepath);
                }
                
                // Verify the file exists
                if (!File.Exists(filepath))
                {
                    try
                    {
                        // If the file has moved, the whole tree under the first base folder is
                        // searched for the bare file name. The first hit is taken, so a second
                        // file of the same name elsewhere in the tree is never chosen.
                        IEnumerable<string> files = Directory.EnumerateFiles(TopLevelBlockerList[0], Path.GetFileName(location), SearchOption.AllDirectories);
                        if (files != null && files.Count() > 0)
                        {
                            filepath = files.First();
                        }
                        else if (TopLevelBlockerList.Length > 1)
                        {
                            // Search all configured directories for the file
                            for (int i = TopLevelBlockerList.Length - 1; i >= 0; i--)
                            {
                                // Folders are tried from the last to the first, so a match in a
                                // later folder wins over an earlier one, and the first folder is
                                // tried again at the end. Each folder has its own try, so an
                                // unreachable drive only skips that folder.
                                try
                                {
                                    // A blank or one-character entry keeps the drive and folder of
                                    // the entry tried before it.
                                    if (!string.IsNullOrEmpty(TopLevelBlockerList[i]) && TopLevelBlockerList[i].Length > 1)
                                    {
                                        drive = System.IO.Path.GetPathRoot(TopLevelBlockerList[i]).TrimEnd('\\', '/');
                                        dir = TopLevelBlockerList[i].TrimEnd('\\', '/');
                                    }
                                    filepath = PlayerHelper.LocationToFilePath(drive, dir, location);
                                    
                                    if (string.IsNullOrEmpty(Path.GetExtension(filepath)))
                                    {
                                        filepath = ResolveFileWithExtension(filepath);
                                    }
                                    
                                    // A direct hit ends the search before the slower recursive
                                    // search of this folder.
                                    if (File.Exists(filepath))
                                    {
                                        break;
                                    }
                                    
                                    try
                                    {
                                        files = Directory.EnumerateFiles(TopLevelBlockerList[i], Path.GetFileName(location), SearchOption.AllDirectories);
                                        if (files != null && files.Count() > 0)
                                        {
                                            filepath = files.First();
                                            break;
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                                catch
                                {
                                    // Continue to next directory if this one fails
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                
                // When nothing was found, this is the last candidate built, which need not exist;
                // the entry is still created with it.
                return filepath;
            }
            catch
            {
                return location;
            }
        }

        /// <summary>
        /// Resolves a file path that has no extension by trying known extensions to find the actual file.
        /// </summary>
        private static string ResolveFileWithExtension(string pathWithoutExtension)
        {
            // If the path is empty, return it as-is
            if (string.IsNullOrEmpty(pathWithoutExtension))
                return pathWithoutExtension;

            // An existing file that really has no extension is kept as is.
            if (File.Exists(pathWithoutExtension))
                return pathWithoutExtension;

            // The order of this list decides which file wins when several files share the same
            // base name.
            string[] extensions = { AO.ON.bbQ(35776), AO.ON.bbQ(35830), AO.ON.bbQ(35800), AO.ON.bbQ(35952), AO.ON.bbQ(35976), AO.ON.bbQ(35916), AO.ON.bbQ(36000), AO.ON.bbQ(35940) };
            
            foreach (string ext in extensions)
            {
                // Path.ChangeExtension adds the leading dot when the extension has none.
                string testPath = Path.ChangeExtension(pathWithoutExtension, ext);
                if (File.Exists(testPath))
                    return testPath;
            }

            // If no file found, return the path without extension (caller will handle it)
            return Path.ChangeExtension(pathWithoutExtension, null);
        }

        /// <summary>
        /// Loads the tracks from the table, the reading counterpart of SaveLibraryThread: each row's location resolved
        /// against the base folders, the columns the save writes read back into the same fields.
        /// </summary>
        public override bool Load(string innerPlaylistName, DateTime? nominalStartDate = default(DateTime?))
        {
            // Taken before the read, so _loadingTime covers both the query and the conversion of
            // all rows.
            DateTime startTime = DateTime.Now;
            // IsLoading stays true until the end of the method, also after a failure, because the
            // catch below swallows the exception.
            IsLoading = true;
            _isLoaded = false;
            try
            {
                DataTable table = new DataTable(_tableName);
                // The whole table is read into memory in one query, with the table name formatted
                // into the command text as given.
                using (OdbcDataAdapter adapter = new OdbcDataAdapter(string.Format(AO.ON.bbQ(29484), _tableName), _connectionString))
                {
                    adapter.Fill(table);
                }
                // Same key-column rule as in SaveLibraryThread, so the locations written there are
                // read back from the same column.
                DataColumn locationColumn = table.Columns[AO.ON.bbQ(29522)] ?? table.Columns[AO.ON.bbQ(29542)] ?? table.Columns[0];

                // The tracks are cleared only after the table was read, so a failed connection or
                // query keeps the current tracks.
                if (ClearSongHistoryAtReload)
                    ClearSongHistory();
                ClearTracks();
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    // Progress text with a 1-based row number, e.g. row 1 of 250 for the first
                    // row.
                    LoadingInfo = string.Format(AO.ON.bbQ(297446), i + 1, table.Rows.Count);
                    // A null location converts to an empty string, which then goes through the
                    // same path resolution.
                    string filepath = ConvertLocationToPath(Convert.ToString(table.Rows[i][locationColumn], CultureInfo.InvariantCulture));
                    MediaEntry entry = new MediaEntry(filepath, PlayerHelper.GetFileNameWithoutExtension(filepath), TimeSpan.Zero);
                    // Each column is matched by its upper-cased caption against the names the save
                    // writes; columns that match none are ignored. A conversion that throws, such
                    // as an unknown enum name or a tempo value that doesn't fit a byte, ends the
                    // whole load in the catch below, and the entries added before it stay in the
                    // library.
                    foreach (DataColumn col in table.Columns)
                    {
                        object value = table.Rows[i][col];
                        // A null column leaves the default MediaEntry was created with. Enum.Parse
                        // below accepts a name as well as a number in text, so both forms the save
                        // writes are read back.
                        if (value == DBNull.Value)
                            continue;
                        string ColumnName = col.Caption.ToUpper();
                        string text = Convert.ToString(value, CultureInfo.InvariantCulture);
                        // An unparseable GUID leaves Guid.Empty, and the next save creates a new
                        // one. The int or long value the save writes into a numeric GUID column
                        // never parses here.
                        if (IsColumn(ColumnName, 29686, 29698))
                            Guid.TryParse(text, out entry.GUID);
                        else if (IsColumn(ColumnName, 29706, 29726, 29742))
                            entry.Duration = TimeSpan.FromSeconds(ToSeconds(value));
                        else if (IsColumn(ColumnName, 29848))
                            entry.EntryType = (MediaEntryType)Enum.Parse(typeof(MediaEntryType), text);
                        else if (IsColumn(ColumnName, 29870))
                            entry.Options = (MediaEntryOptions)Enum.Parse(typeof(MediaEntryOptions), text);
                        else if (IsColumn(ColumnName, 29888))
                            entry.Title = text;
                        else if (IsColumn(ColumnName, 29936, 29952))
                            entry.Artist = text;
                        else if (IsColumn(ColumnName, 30016, 30030, 30054))
                            entry.Album = text;
                        else if (IsColumn(ColumnName, 30250, 30284))
                            entry.Genre = text;
                        else if (IsColumn(ColumnName, 30296, 30308, 30320, 30346))
                            entry.Year = text;
                        else if (IsColumn(ColumnName, 30442, 30462))
                            entry.Grouping = text;
                        else if (IsColumn(ColumnName, 30636))
                            entry.Mood = text;
                        else if (IsColumn(ColumnName, 30666, 30682, 30706))
                            entry.Rating = text;
                        else if (IsColumn(ColumnName, 21638))
                            entry.ISRC = text;
                        else if (IsColumn(ColumnName, 32128, 32158, 32190, 32210, 32230, 32242))
                            entry.ModeratorText = text;
                        else if (IsColumn(ColumnName, 21942, 32532, 32546, 32578))
                            entry.BPM = Convert.ToSingle(value, CultureInfo.InvariantCulture);
                        else if (IsColumn(ColumnName, 32652, 32678, 32706, 32718))
                            entry.Gain = Convert.ToSingle(value, CultureInfo.InvariantCulture);
                        else if (IsColumn(ColumnName, 32788, 32816, 32846, 32860))
                            entry.Tempo = Convert.ToSingle(value, CultureInfo.InvariantCulture);
                        else if (IsColumn(ColumnName, 32874, 32916, 32948, 32986) && text.Length > 0)
                            entry.TrackStartIndicator = text[0];
                        else if (IsColumn(ColumnName, 33008, 33046, 33074, 33110) && text.Length > 0)
                            entry.TrackEndIndicator = text[0];
                        else if (IsColumn(ColumnName, 33128))
                            entry.TempoStart = Convert.ToByte(value);
                        else if (IsColumn(ColumnName, 33152))
                            entry.TempoEnd = Convert.ToByte(value);
                        else if (IsColumn(ColumnName, 33338, 33352, 33368, 33384))
                            entry.CueIn = ToSeconds(value);
                        else if (IsColumn(ColumnName, 33478))
                            entry.CueInOffset = Convert.ToDouble(value);
                        else if (IsColumn(ColumnName, 33504))
                            entry.MixIn = (MixInOption)Convert.ToInt32(value);
                        else if (IsColumn(ColumnName, 33542, 33564))
                            entry.FullLevel = ToSeconds(value);
                        else if (IsColumn(ColumnName, 34116, 34132, 34150))
                            entry.CueOut = ToSeconds(value);
                    }
                    // The entry is added only after all of its columns were read.
                    AddEntry(entry);
                }
                // The library duration is recomputed once after all rows, not per entry.
                RecalculateLibraryDuration();
                _isLoaded = true;
            }
            catch (Exception exc)
            {
                // On failure the message goes to LoadingInfo and Load returns false.
                LoadingInfo = AO.ON.bbQ(36624) + exc.Message;
            }
            // These run after both success and failure. _isModified is cleared because the tracks
            // now mirror what was read.
            _loadingTime = DateTime.Now - startTime;
            _dtLastRefresh = DateTime.Now;
            _isModified = false;
            IsLoading = false;
            return _isLoaded;
        }

        private static bool IsColumn(string columnName, params int[] ids)
        {
            // Exact comparison, so the caller must upper-case the caption first.
            return ids.Any(id => columnName == AO.ON.bbQ(id));
        }

        // a time column as the save writes it: milliseconds (integer), seconds (floating point), a TimeSpan or its text
        private static double ToSeconds(object value)
        {
            // Integer values are milliseconds: 215000 becomes 215.0 seconds. Types such as short
            // or decimal are not matched here and fall through to the last line as seconds.
            if (value is long || value is int)
                return Convert.ToDouble(value) / 1000.0;
            if (value is TimeSpan)
                return ((TimeSpan)value).TotalSeconds;
            // Text in TimeSpan form, e.g. "00:03:35", becomes 215.0. Any other text throws and
            // ends the load.
            if (value is string)
                return TimeSpan.Parse((string)value).TotalSeconds;
            // Floating point values are already seconds.
            return Convert.ToDouble(value);
        }

        public override bool Save()
        {
            // WTb only writes _lastSaveException, which is then set to empty, so every call starts
            // with no old error.
            WTb = null;

            _lastSaveException = string.Empty;

            // For these table or connection names nothing is queued. Save returns false with the
            // message in LastError, and the pending removal of unknown rows is dropped.
            if (TargetIdent.ToLower().EndsWith(AO.ON.bbQ(27532))
                || TargetDirName.ToLower().Contains(AO.ON.bbQ(27544))
                || TargetDirName.ToLower().Contains(AO.ON.bbQ(27556)))
            {
                _removeUnknownEntries = false;
                _lastSaveException = AO.ON.bbQ(36362);
                return false;
            }

            // Only one save runs at a time. A call during a running save returns true without
            // queuing another run. It drops the removal of unknown rows, which also affects the
            // running save if that save has not yet reached its removal step.
            if (!_isSaving)
            {
                _isSaving = true;
                // True means queued, not saved. The outcome shows in LastError once _isSaving is
                // false again.
                ThreadPool.QueueUserWorkItem(SaveLibraryThread);
                return true;
            }
            else
            {
                _removeUnknownEntries = false;
                return true;
            }
        }
    }
}
