/*
 * Writes the in-memory media library entries to a database table over ODBC, as the worker routine
 * of the MediaLibraryDB partial class. It reads the table with its schema into a DataSet and picks
 * a one-column primary key. DeleteFiles, RenameFiles and UpdateFiles then get the same connection,
 * adapter and table. Next each MediaEntry is mapped onto a found or new row, column by column,
 * converting every value to the column's type and length limit. Rows no entry wrote to may then be
 * marked deleted, and a single adapter Update sends all pending changes. The fields _isSaving,
 * _removeUnknownEntries, _lastError and _isModified carry the outcome: the first two are reset at
 * each early return and after the final handlers, _lastError keeps the latest failure text, and
 * _isModified is cleared only when no failure was recorded.
 */
using System;
using System.Data;
using System.Data.Odbc;

namespace ProppFrexx
{
    public sealed partial class MediaLibraryDB : MediaLibrary
    {
        /// <summary>
        /// The state argument is never read; the object parameter gives the method the shape of a
        /// thread or thread-pool start callback. It needs a non-empty Filename and a non-null
        /// _entries list, otherwise it sets _lastError and returns without opening a connection.
        /// Every entry also reads _rootDirectories[0], so that array must hold at least one
        /// element; if it does not, each entry fails inside its own catch and only the failure text
        /// is kept.
        /// </summary>
        private void SaveLibraryThread(object state)
        {
            //this method is running in a separate thread

            if (string.IsNullOrEmpty(Filename))
            {
                // Both flags are cleared on this early return exactly as at the normal end, so
                // _isSaving reads false afterwards and a pending request to remove unknown entries
                // does not carry over into a later save.
                _isSaving = false;
                _removeUnknownEntries = false;
                _lastError = AO.ON.bbQ(36502);      //no file opened
                return;
            }

            // The file-name test comes first, so when both the file name and the entry list are
            // missing only the file-name failure text ends up in _lastError.
            if (_entries == null)
            {
                // Same reset as the other early return; _isModified is left as it was, since
                // nothing was written.
                _isSaving = false;
                _removeUnknownEntries = false;
                _lastError = AO.ON.bbQ(36572);   //no data to store - entry list == null
                return;     //sanity
            }

            try
            {
                // Runs before the connection is opened; if it throws, the outermost catch records
                // the message and neither the table read nor any write happens.
                RecalculateLibraryDuration();

                // The using block closes and disposes the connection when control leaves it,
                // including when an exception passes out to the outermost catch.
                using (OdbcConnection con = new OdbcConnection(_connectionString))
                {
                    // Open lies outside the inner try, so a connection failure such as an
                    // unreachable data source or a bad connection string is handled by the
                    // outermost catch; both handlers record and report in the same way.
                    con.Open();

                    // Everything from reading the table to the final Update runs inside this try;
                    // an exception here skips every later step, including Update, so none of the
                    // row changes pending in the DataSet are sent to the database.
                    try
                    {
                        using (OdbcCommand cmd = con.CreateCommand())
                        {
                            // The select text is made by inserting _tableName into a format
                            // string; the same name is also the key under which Fill stores the
                            // DataTable in the DataSet and under which Update later finds it.
                            cmd.CommandText = string.Format(AO.ON.bbQ(29484), _tableName);
                            using (OdbcDataAdapter adapter = new OdbcDataAdapter())
                            {
                                // AddWithKey makes Fill bring in key information and column schema
                                // along with the data. DataType picks the conversion branch for
                                // each value below, and MaxLength is the limit that the text
                                // branches cut longer strings to.
                                adapter.MissingSchemaAction = MissingSchemaAction.AddWithKey;
                                // Only the select command is set on the adapter here; the adapter
                                // object is then handed to the three helper methods and used for
                                // the single Update at the end.
                                adapter.SelectCommand = cmd;
                  
                                // A new DataSet per save, so nothing from an earlier run is
                                // reused; it holds just the one table filled on the next lines.
                                DataSet set = new DataSet();
                            
                                // Fill accepts its loaded rows by default, so every existing row
                                // starts in state Unchanged. The optional removal pass near the
                                // end relies on that state to tell rows that no entry wrote to
                                // apart from the rest.
                                adapter.Fill(set, _tableName);     //read the table, resp. it's column info - our tablename
                                DataTable table = set.Tables[_tableName];
                                
                                // The key becomes the column named by AO.ON.bbQ(29522) if present,
                                // otherwise the one named by AO.ON.bbQ(29542), otherwise the first
                                // column, replacing whatever key Fill derived. Rows.Find below
                                // depends on this single-column key. A table with neither named
                                // column is keyed on column 0. If the chosen column already holds
                                // duplicate values, setting the key throws and the inner catch
                                // ends the save.
                                table.PrimaryKey = new DataColumn[] { (table.Columns[AO.ON.bbQ(29522)] != null) ? table.Columns[AO.ON.bbQ(29522)] : (table.Columns[AO.ON.bbQ(29542)] != null ? table.Columns[AO.ON.bbQ(29542)] : table.Columns[0]) };     //use the first matching key column, otherwise the first column

                                //now we need to add/delete/update the entries in the database

                                //delete files
                                DeleteFiles(con, adapter, table);

                                //rename files
                                RenameFiles(con, adapter, table);

                                // The three helpers run in this order on the same open connection,
                                // adapter and table, before any entry is mapped. Anything they
                                // change in the table is sent together with the entry changes by
                                // the one Update call, and an exception from any of them skips the
                                // entry loop and the Update.
                                UpdateFiles(con, adapter, table);

                                // Clearing _lastError here means the success test after the
                                // adapter block depends only on the entry loop and the steps after
                                // it. Any text left from a previous save is dropped at this point.
                                _lastError = null;

                                //then modify entries
                                try
                                {
                                    // Count is re-read on every pass. Each entry runs in its own
                                    // try, so one failing entry records its message and the loop
                                    // continues with the next one.
                                    for (int i = 0; i < _entries.Count; i++)
                                    {
                                        // A failure while mapping one entry lands in the catch at
                                        // the bottom of this body. An existing row may then keep
                                        // the columns already assigned before the failure, while a
                                        // new row is never added, because Rows.Add happens only
                                        // after all columns are set.
                                        try
                                        {
                                            // The entry object is used directly, not copied, so
                                            // the GUID assigned further down also changes the
                                            // entry held in the library list.
                                            MediaEntry entry = _entries[i];

                                            //parse filename to a location path
                                            string location = PlayerHelper.FilePathToLocation(_rootDirectories[0], entry.Filename, false, false);

                                            // By default the location comes from
                                            // PlayerHelper.FilePathToLocation relative to the
                                            // first root directory. It is replaced only when
                                            // neither UNC nor absolute path saving is configured
                                            // and at least two roots exist; with either option on,
                                            // the helper's result is used as it is.
                                            if (!xP.Ga.Config.PLS_SaveUNCPaths && !xP.Ga.Config.PLS_SaveAbsolutePaths && _rootDirectories.Length > 1)     //strip one of the root directories
                                            {
                                                // Roots are tried from the last to the first, and
                                                // the first match wins. With nested roots D:\ and
                                                // D:\Music\, the file D:\Music\x.mp3 gives x.mp3
                                                // rather than Music\x.mp3. Null or empty roots are
                                                // skipped, and if no root matches, the helper's
                                                // location stays.
                                                for (int h = _rootDirectories.Length - 1; h >= 0; h--)
                                                {
                                                    // StartsWith with one string argument compares by
                                                    // the current culture and is case-sensitive, so a
                                                    // file path whose folder differs from the root only
                                                    // in letter case is not stripped.
                                                    if (!string.IsNullOrEmpty(_rootDirectories[h]) && entry.Filename.StartsWith(_rootDirectories[h]))
                                                    {
                                                        // Exactly the root's length is removed, so a
                                                        // separator remains only when the root lacks a
                                                        // trailing one: root E:\Jingles on E:\Jingles\a.mp3
                                                        // leaves \a.mp3, while root E:\Jingles\ leaves
                                                        // a.mp3.
                                                        location = entry.Filename.Substring(_rootDirectories[h].Length);    //we have a directory match and 'remove' it
                                                        break;
                                                    }
                                                }
                                            }

                                            //check if new
                                            bool isNew = false;

                                            // The location is looked up in the primary key chosen
                                            // above. A match is either a row loaded by Fill or one
                                            // added earlier in this loop, so two entries with the
                                            // same location write into one row instead of causing
                                            // a duplicate key on Rows.Add.
                                            DataRow row = table.Rows.Find(location);     //try to find the location as primary key
                                            // No match means the file is not yet in the table, so
                                            // a fresh row is built for it.
                                            if (row == null) //no we havn't do this entry - add it
                                            {
                                                // NewRow gives a detached row with the table's
                                                // schema and column defaults; it joins the table
                                                // only through Rows.Add once every column has been
                                                // assigned, so key and constraint checks see the
                                                // finished row.
                                                row = table.NewRow();
                                                // The flag makes the row get added after the column
                                                // pass; a found row is already in the table and is
                                                // only changed in place.
                                                isNew = true;
                                            }

                                            //assign Entry members
                                            if (row != null)
                                            {
                                                // Every column of the table is visited and compared
                                                // against the alias groups below. A column that
                                                // matches no alias is not written, so a found row
                                                // keeps its stored value there and a new row keeps
                                                // the column default.
                                                foreach (DataColumn col in table.Columns)
                                                {
                                                    // The caption is upper-cased before comparing, so
                                                    // column names match regardless of their case in the
                                                    // database; every alias string tested below must
                                                    // therefore be upper case to match at all. After
                                                    // Fill the caption equals the column name unless
                                                    // something else changed it.
                                                    string ColumnName = col.Caption.ToUpper();

                                                    // This group includes both candidate key names from
                                                    // the key choice above, so the key column receives
                                                    // the same location string that Find used, and a new
                                                    // row's key is set before it is added.
                                                    if (ColumnName == AO.ON.bbQ(29522) || ColumnName == AO.ON.bbQ(29542) || ColumnName == AO.ON.bbQ(29562))
                                                    {
                                                        row[col] = location;
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(29686) || ColumnName == AO.ON.bbQ(29698))
                                                    {
                                                        // An entry without a GUID gets a new one here.
                                                        // Because this changes the in-memory entry, later
                                                        // saves write the same GUID again instead of a
                                                        // different one each time.
                                                        if (entry.GUID == Guid.Empty)
                                                            entry.GUID = Guid.NewGuid();

                                                        // The GUID is written in the form the column type
                                                        // allows: integer columns get a number parsed from a
                                                        // leading slice of its hex text, and every other
                                                        // type gets the text itself.
                                                        if (col.DataType == typeof(int))
                                                        {
                                                            // Text form selected by AO.ON.bbQ(18470); only its
                                                            // first 8 characters are used for the 32-bit value.
                                                            string guidHex = entry.GUID.ToString(AO.ON.bbQ(18470));
                                                            int guidHexNum = 0;
                                                            // With AllowHexSpecifier the 8 digits fill all 32
                                                            // bits as two's complement, so a prefix of ffffffff
                                                            // gives -1. If those characters are not all hex
                                                            // digits, continue moves on to the next column and
                                                            // leaves this cell unwritten.
                                                            if (!int.TryParse(guidHex.Substring(0, 8), System.Globalization.NumberStyles.AllowHexSpecifier, System.Globalization.CultureInfo.InvariantCulture, out guidHexNum))
                                                                continue;

                                                            // Only the leading 32 bits survive, so two GUIDs
                                                            // that share their first 8 hex digits store the same
                                                            // number.
                                                            row[col] = guidHexNum;
                                                        }
                                                        else if (col.DataType == typeof(long))
                                                        {
                                                            // Same approach with a 64-bit column: the first 16
                                                            // characters of that text form are used.
                                                            string guidHex = entry.GUID.ToString(AO.ON.bbQ(18470));
                                                            long guidHexNum = 0;
                                                            // A prefix whose top bit is set becomes negative in
                                                            // the long, and text that is not pure hex skips the
                                                            // column unwritten, as in the int case.
                                                            if (!long.TryParse(guidHex.Substring(0, 16), System.Globalization.NumberStyles.AllowHexSpecifier, System.Globalization.CultureInfo.InvariantCulture, out guidHexNum))
                                                                continue;

                                                            // Only the leading 64 bits are stored, so the column
                                                            // holds a prefix of the GUID, not the whole value.
                                                            row[col] = guidHexNum;
                                                        }
                                                        else
                                                        {
                                                            // Text columns get the form selected by
                                                            // AO.ON.bbQ(16994) in full when it fits. When
                                                            // MaxLength is zero or more and that text is longer,
                                                            // the form from AO.ON.bbQ(18470) is cut to MaxLength
                                                            // characters instead; a 16-character column, for
                                                            // example, gets the first 16 characters of that
                                                            // form.
                                                            string guidString = entry.GUID.ToString(AO.ON.bbQ(16994));
                                                            if (col.MaxLength >= 0 && guidString.Length > col.MaxLength)
                                                                row[col] = entry.GUID.ToString(AO.ON.bbQ(18470)).Substring(0, col.MaxLength);
                                                            else
                                                                row[col] = guidString;
                                                        }
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(29706) || ColumnName == AO.ON.bbQ(29726) || ColumnName == AO.ON.bbQ(29742))
                                                    {
                                                        // Duration goes into integer columns as whole
                                                        // milliseconds, into floating columns as seconds,
                                                        // into TimeSpan columns as itself, and into any
                                                        // other column as its text form. For 3 minutes 25.5
                                                        // seconds that is 205500 for long or int and 205.5
                                                        // for double or float.
                                                        if (col.DataType == typeof(long))
                                                        {
                                                            // The cast drops the fraction, so 1234.9
                                                            // milliseconds are stored as 1234.
                                                            row[col] = (long)entry.Duration.TotalMilliseconds;
                                                        }
                                                        else if (col.DataType == typeof(int))
                                                        {
                                                            row[col] = (int)entry.Duration.TotalMilliseconds;
                                                        }
                                                        else if (col.DataType == typeof(double))
                                                        {
                                                            row[col] = (double)entry.Duration.TotalSeconds;
                                                        }
                                                        else if (col.DataType == typeof(float))
                                                        {
                                                            row[col] = (float)entry.Duration.TotalSeconds;
                                                        }
                                                        else if (col.DataType == typeof(TimeSpan))
                                                        {
                                                            // For the remaining column types, the text form of
                                                            // the TimeSpan is written, cut to MaxLength
                                                            // characters when it is longer.
                                                            row[col] = entry.Duration;
                                                        }
                                                        else if (entry.Duration.ToString().Length > col.MaxLength)
                                                            row[col] = entry.Duration.ToString().Substring(0, col.MaxLength);
                                                        else
                                                            row[col] = entry.Duration.ToString();
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(29848))
                                                    {
                                                        // Integer columns get the enum's underlying number.
                                                        // Other columns get its ToString text, which is the
                                                        // member name for a defined value, cut to MaxLength
                                                        // when longer.
                                                        if (col.DataType == typeof(long))
                                                        {
                                                            row[col] = (long)entry.EntryType;
                                                        }
                                                        else if (col.DataType == typeof(int))
                                                        {
                                                            row[col] = (int)entry.EntryType;
                                                        }
                                                        else if (entry.EntryType.ToString().Length > col.MaxLength)
                                                            row[col] = entry.EntryType.ToString().Substring(0, col.MaxLength);
                                                        else
                                                            row[col] = entry.EntryType.ToString();
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(29870))
                                                    {
                                                        // Options follows the same rule as the entry type: a
                                                        // number for integer columns, and the enum text, cut
                                                        // to MaxLength, for any other column.
                                                        if (col.DataType == typeof(long))
                                                        {
                                                            row[col] = (long)entry.Options;
                                                        }
                                                        else if (col.DataType == typeof(int))
                                                        {
                                                            row[col] = (int)entry.Options;
                                                        }
                                                        else if (entry.Options.ToString().Length > col.MaxLength)
                                                            row[col] = entry.Options.ToString().Substring(0, col.MaxLength);
                                                        else
                                                            row[col] = entry.Options.ToString();
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(29888))
                                                    {
                                                        // A non-empty title longer than MaxLength keeps only
                                                        // its first MaxLength characters, so a 40-character
                                                        // title in a 32-character column stores 32. Shorter,
                                                        // empty or null titles are passed on unchanged. The
                                                        // plain entry fields below use the same pattern.
                                                        if (!string.IsNullOrEmpty(entry.Title) && entry.Title.Length > col.MaxLength)
                                                            row[col] = entry.Title.Substring(0, col.MaxLength);
                                                        else
                                                            row[col] = entry.Title;
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(29936) || ColumnName == AO.ON.bbQ(29952))
                                                    {
                                                        // Two aliases lead to the artist; either column name
                                                        // gets the same truncated value, and a table with
                                                        // both columns stores it twice.
                                                        if (!string.IsNullOrEmpty(entry.Artist) && entry.Artist.Length > col.MaxLength)
                                                            row[col] = entry.Artist.Substring(0, col.MaxLength);
                                                        else
                                                            row[col] = entry.Artist;
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(30016) || ColumnName == AO.ON.bbQ(30030) || ColumnName == AO.ON.bbQ(30054))
                                                    {
                                                        // Any of three aliases receives the album name, cut
                                                        // to MaxLength characters only when it is non-empty
                                                        // and longer than that.
                                                        if (!string.IsNullOrEmpty(entry.Album) && entry.Album.Length > col.MaxLength)
                                                            row[col] = entry.Album.Substring(0, col.MaxLength);
                                                        else
                                                            row[col] = entry.Album;
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(30100) || ColumnName == AO.ON.bbQ(30126) || ColumnName == AO.ON.bbQ(30154) ||
                                                             ColumnName == AO.ON.bbQ(30176) || ColumnName == AO.ON.bbQ(30188) || ColumnName == AO.ON.bbQ(30210))
                                                    {
                                                        // Fields read from entry.TAGs first test the tag
                                                        // object. Without it the cell gets DBNull, which
                                                        // clears a stored value in a found row. The
                                                        // entry-level fields above need no such test,
                                                        // because they are read from the entry itself.
                                                        if (entry.TAGs == null)
                                                            row[col] = DBNull.Value;
                                                        else if (!string.IsNullOrEmpty(entry.TAGs.albumartist) && entry.TAGs.albumartist.Length > col.MaxLength)
                                                            row[col] = entry.TAGs.albumartist.Substring(0, col.MaxLength);
                                                        else
                                                            row[col] = entry.TAGs.albumartist;
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(30250) || ColumnName == AO.ON.bbQ(30284))
                                                    {
                                                        // Genre is written under either of two aliases, cut
                                                        // to MaxLength when longer.
                                                        if (!string.IsNullOrEmpty(entry.Genre) && entry.Genre.Length > col.MaxLength)
                                                            row[col] = entry.Genre.Substring(0, col.MaxLength);
                                                        else
                                                            row[col] = entry.Genre;
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(30296) || ColumnName == AO.ON.bbQ(30308) || ColumnName == AO.ON.bbQ(30320) || ColumnName == AO.ON.bbQ(30346))
                                                    {
                                                        // Integer year columns take only the first four
                                                        // characters, parsed as a number, so 1999-05-12
                                                        // stores 1999. A year shorter than four characters,
                                                        // or one whose first four characters do not parse,
                                                        // leaves the cell unwritten rather than cleared.
                                                        if (col.DataType == typeof(long))
                                                        {
                                                            long year = 0;
                                                            if (entry.Year != null && entry.Year.Length > 3 && long.TryParse(entry.Year.Substring(0, 4), out year))
                                                                row[col] = year;
                                                        }
                                                        else if (col.DataType == typeof(int))
                                                        {
                                                            int year = 0;
                                                            // Same rule for int columns. Other column types
                                                            // receive the whole year string, cut to MaxLength
                                                            // when longer.
                                                            if (entry.Year != null && entry.Year.Length > 3 && int.TryParse(entry.Year.Substring(0, 4), out year))
                                                                row[col] = year;
                                                        }
                                                        else if (!string.IsNullOrEmpty(entry.Year) && entry.Year.Length > col.MaxLength)
                                                            row[col] = entry.Year.Substring(0, col.MaxLength);
                                                        else
                                                            row[col] = entry.Year;
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(30442) || ColumnName == AO.ON.bbQ(30462))
                                                    {
                                                        // Grouping is written as text under either alias,
                                                        // cut to MaxLength when longer; null is passed on as
                                                        // it is.
                                                        if (!string.IsNullOrEmpty(entry.Grouping) && entry.Grouping.Length > col.MaxLength)
                                                            row[col] = entry.Grouping.Substring(0, col.MaxLength);
                                                        else
                                                            row[col] = entry.Grouping;
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(30636))
                                                    {
                                                        // Mood has one alias and follows the usual text rule
                                                        // of cutting to MaxLength.
                                                        if (!string.IsNullOrEmpty(entry.Mood) && entry.Mood.Length > col.MaxLength)
                                                            row[col] = entry.Mood.Substring(0, col.MaxLength);
                                                        else
                                                            row[col] = entry.Mood;
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(30666) || ColumnName == AO.ON.bbQ(30682) || ColumnName == AO.ON.bbQ(30706))
                                                    {
                                                        // Rating is handled only as a string. A column of
                                                        // another type receives the string and the DataRow
                                                        // converts it; a value that cannot be converted
                                                        // throws, and the entry's catch records the message.
                                                        if (!string.IsNullOrEmpty(entry.Rating) && entry.Rating.Length > col.MaxLength)
                                                            row[col] = entry.Rating.Substring(0, col.MaxLength);
                                                        else
                                                            row[col] = entry.Rating;
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(21638))
                                                    {
                                                        // ISRC is matched by a single alias and written as
                                                        // text, cut to MaxLength when longer.
                                                        if (!string.IsNullOrEmpty(entry.ISRC) && entry.ISRC.Length > col.MaxLength)
                                                            row[col] = entry.ISRC.Substring(0, col.MaxLength);
                                                        else
                                                            row[col] = entry.ISRC;
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(30794) || ColumnName == AO.ON.bbQ(30816))
                                                    {
                                                        if (entry.TAGs == null)
                                                            row[col] = DBNull.Value;
                                                        else if (!string.IsNullOrEmpty(entry.TAGs.copyright) && entry.TAGs.copyright.Length > col.MaxLength)
                                                            row[col] = entry.TAGs.copyright.Substring(0, col.MaxLength);
                                                        else
                                                            row[col] = entry.TAGs.copyright;
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(30860) || ColumnName == AO.ON.bbQ(30882) || ColumnName == AO.ON.bbQ(30906) ||
                                                             ColumnName == AO.ON.bbQ(30924) || ColumnName == AO.ON.bbQ(30942) || ColumnName == AO.ON.bbQ(30962))
                                                    {
                                                        // Six aliases lead to the encoder tag; a missing tag
                                                        // object gives DBNull, and a long value is cut to
                                                        // MaxLength.
                                                        if (entry.TAGs == null)
                                                            row[col] = DBNull.Value;
                                                        else if (!string.IsNullOrEmpty(entry.TAGs.encodedby) && entry.TAGs.encodedby.Length > col.MaxLength)
                                                            row[col] = entry.TAGs.encodedby.Substring(0, col.MaxLength);
                                                        else
                                                            row[col] = entry.TAGs.encodedby;
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(30974) || ColumnName == AO.ON.bbQ(30994) || ColumnName == AO.ON.bbQ(31010))
                                                    {
                                                        // Composer follows the same tag rule under three
                                                        // aliases.
                                                        if (entry.TAGs == null)
                                                            row[col] = DBNull.Value;
                                                        else if (!string.IsNullOrEmpty(entry.TAGs.composer) && entry.TAGs.composer.Length > col.MaxLength)
                                                            row[col] = entry.TAGs.composer.Substring(0, col.MaxLength);
                                                        else
                                                            row[col] = entry.TAGs.composer;
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(31156) || ColumnName == AO.ON.bbQ(31178) || ColumnName == AO.ON.bbQ(31194) || ColumnName == AO.ON.bbQ(31208))
                                                    {
                                                        // Publisher: four aliases, DBNull without a tag
                                                        // object, and otherwise text cut to MaxLength.
                                                        if (entry.TAGs == null)
                                                            row[col] = DBNull.Value;
                                                        else if (!string.IsNullOrEmpty(entry.TAGs.publisher) && entry.TAGs.publisher.Length > col.MaxLength)
                                                            row[col] = entry.TAGs.publisher.Substring(0, col.MaxLength);
                                                        else
                                                            row[col] = entry.TAGs.publisher;
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(31336))
                                                    {
                                                        // Conductor is read from the tag object under one
                                                        // alias, with the same DBNull and truncation
                                                        // handling.
                                                        if (entry.TAGs == null)
                                                            row[col] = DBNull.Value;
                                                        else if (!string.IsNullOrEmpty(entry.TAGs.conductor) && entry.TAGs.conductor.Length > col.MaxLength)
                                                            row[col] = entry.TAGs.conductor.Substring(0, col.MaxLength);
                                                        else
                                                            row[col] = entry.TAGs.conductor;
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(31390) || ColumnName == AO.ON.bbQ(31410) || ColumnName == AO.ON.bbQ(31434) || ColumnName == AO.ON.bbQ(31460))
                                                    {
                                                        // Lyricist uses four aliases with the usual tag
                                                        // handling.
                                                        if (entry.TAGs == null)
                                                            row[col] = DBNull.Value;
                                                        else if (!string.IsNullOrEmpty(entry.TAGs.lyricist) && entry.TAGs.lyricist.Length > col.MaxLength)
                                                            row[col] = entry.TAGs.lyricist.Substring(0, col.MaxLength);
                                                        else
                                                            row[col] = entry.TAGs.lyricist;
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(31506) || ColumnName == AO.ON.bbQ(31524) || ColumnName == AO.ON.bbQ(31538) ||
                                                             ColumnName == AO.ON.bbQ(31562) || ColumnName == AO.ON.bbQ(31588))
                                                    {
                                                        // Five aliases map to the remixer tag; the value is
                                                        // written as text after the tag-object test.
                                                        if (entry.TAGs == null)
                                                            row[col] = DBNull.Value;
                                                        else if (!string.IsNullOrEmpty(entry.TAGs.remixer) && entry.TAGs.remixer.Length > col.MaxLength)
                                                            row[col] = entry.TAGs.remixer.Substring(0, col.MaxLength);
                                                        else
                                                            row[col] = entry.TAGs.remixer;
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(31630))
                                                    {
                                                        // Producer follows the tag rule under one alias.
                                                        if (entry.TAGs == null)
                                                            row[col] = DBNull.Value;
                                                        else if (!string.IsNullOrEmpty(entry.TAGs.producer) && entry.TAGs.producer.Length > col.MaxLength)
                                                            row[col] = entry.TAGs.producer.Substring(0, col.MaxLength);
                                                        else
                                                            row[col] = entry.TAGs.producer;
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(31690))
                                                    {
                                                        // Style comes from the tag object and is cut to
                                                        // MaxLength when longer.
                                                        if (entry.TAGs == null)
                                                            row[col] = DBNull.Value;
                                                        else if (!string.IsNullOrEmpty(entry.TAGs.style) && entry.TAGs.style.Length > col.MaxLength)
                                                            row[col] = entry.TAGs.style.Substring(0, col.MaxLength);
                                                        else
                                                            row[col] = entry.TAGs.style;
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(31704))
                                                    {
                                                        // Energy is stored as text even though it may look
                                                        // numeric, following the same tag rule.
                                                        if (entry.TAGs == null)
                                                            row[col] = DBNull.Value;
                                                        else if (!string.IsNullOrEmpty(entry.TAGs.energy) && entry.TAGs.energy.Length > col.MaxLength)
                                                            row[col] = entry.TAGs.energy.Substring(0, col.MaxLength);
                                                        else
                                                            row[col] = entry.TAGs.energy;
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(31720))
                                                    {
                                                        // Gender is read from the tag object, with DBNull
                                                        // when that object is missing.
                                                        if (entry.TAGs == null)
                                                            row[col] = DBNull.Value;
                                                        else if (!string.IsNullOrEmpty(entry.TAGs.gender) && entry.TAGs.gender.Length > col.MaxLength)
                                                            row[col] = entry.TAGs.gender.Substring(0, col.MaxLength);
                                                        else
                                                            row[col] = entry.TAGs.gender;
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(31736))
                                                    {
                                                        // Country follows the same tag handling under one
                                                        // alias.
                                                        if (entry.TAGs == null)
                                                            row[col] = DBNull.Value;
                                                        else if (!string.IsNullOrEmpty(entry.TAGs.country) && entry.TAGs.country.Length > col.MaxLength)
                                                            row[col] = entry.TAGs.country.Substring(0, col.MaxLength);
                                                        else
                                                            row[col] = entry.TAGs.country;
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(31754) || ColumnName == AO.ON.bbQ(31772) || ColumnName == AO.ON.bbQ(31792) ||
                                                             ColumnName == AO.ON.bbQ(31812) || ColumnName == AO.ON.bbQ(31834) || ColumnName == AO.ON.bbQ(31860))
                                                    {
                                                        // Integer track columns are written only when the
                                                        // whole tag text parses, so 3/12 fails and the cell
                                                        // stays unwritten. A missing tag object also leaves
                                                        // an integer column unwritten, while text columns
                                                        // get DBNull in that case.
                                                        if (col.DataType == typeof(long))
                                                        {
                                                            long iTrack = 0;
                                                            if (entry.TAGs != null && entry.TAGs.track != null && long.TryParse(entry.TAGs.track, out iTrack))
                                                                row[col] = iTrack;
                                                        }
                                                        else if (col.DataType == typeof(int))
                                                        {
                                                            int iTrack = 0;
                                                            // Same parse for int columns; a track number beyond
                                                            // the int range fails TryParse and leaves the cell
                                                            // as it was.
                                                            if (entry.TAGs != null && entry.TAGs.track != null && int.TryParse(entry.TAGs.track, out iTrack))
                                                                row[col] = iTrack;
                                                        }
                                                        else if (entry.TAGs == null)
                                                            row[col] = DBNull.Value;
                                                        else if (!string.IsNullOrEmpty(entry.TAGs.track) && entry.TAGs.track.Length > col.MaxLength)
                                                            row[col] = entry.TAGs.track.Substring(0, col.MaxLength);
                                                        else
                                                            row[col] = entry.TAGs.track;
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(31888) || ColumnName == AO.ON.bbQ(31904) || ColumnName == AO.ON.bbQ(31922) || ColumnName == AO.ON.bbQ(31940) ||
                                                             ColumnName == AO.ON.bbQ(31960) || ColumnName == AO.ON.bbQ(31984) || ColumnName == AO.ON.bbQ(32010) || ColumnName == AO.ON.bbQ(32032))
                                                    {
                                                        // Disc uses eight aliases and the same split as the
                                                        // track number: integer columns only when the text
                                                        // parses, and DBNull or truncated text for other
                                                        // columns.
                                                        if (col.DataType == typeof(long))
                                                        {
                                                            long iDisc = 0;
                                                            if (entry.TAGs != null && entry.TAGs.disc != null && long.TryParse(entry.TAGs.disc, out iDisc))
                                                                row[col] = iDisc;
                                                        }
                                                        else if (col.DataType == typeof(int))
                                                        {
                                                            int iDisc = 0;
                                                            // Disc text such as 1/2 does not parse, so an int
                                                            // column keeps its previous value or its default.
                                                            if (entry.TAGs != null && entry.TAGs.disc != null && int.TryParse(entry.TAGs.disc, out iDisc))
                                                                row[col] = iDisc;
                                                        }
                                                        else if (entry.TAGs == null)
                                                            row[col] = DBNull.Value;
                                                        else if (!string.IsNullOrEmpty(entry.TAGs.disc) && entry.TAGs.disc.Length > col.MaxLength)
                                                            row[col] = entry.TAGs.disc.Substring(0, col.MaxLength);
                                                        else
                                                            row[col] = entry.TAGs.disc;
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(32058) || ColumnName == AO.ON.bbQ(32076))
                                                    {
                                                        // The comment tag goes under either alias, cut to
                                                        // MaxLength when longer, and becomes DBNull without
                                                        // a tag object.
                                                        if (entry.TAGs == null)
                                                            row[col] = DBNull.Value;
                                                        else if (!string.IsNullOrEmpty(entry.TAGs.comment) && entry.TAGs.comment.Length > col.MaxLength)
                                                            row[col] = entry.TAGs.comment.Substring(0, col.MaxLength);
                                                        else
                                                            row[col] = entry.TAGs.comment;
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(32128) || ColumnName == AO.ON.bbQ(32158) || ColumnName == AO.ON.bbQ(32190) ||
                                                             ColumnName == AO.ON.bbQ(32210) || ColumnName == AO.ON.bbQ(32230) || ColumnName == AO.ON.bbQ(32242))
                                                    {
                                                        // Moderator text is an entry-level field, so no
                                                        // tag-object test applies; six aliases map to it.
                                                        if (!string.IsNullOrEmpty(entry.ModeratorText) && entry.ModeratorText.Length > col.MaxLength)
                                                            row[col] = entry.ModeratorText.Substring(0, col.MaxLength);
                                                        else
                                                            row[col] = entry.ModeratorText;
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(32262))
                                                    {
                                                        // Restrictions are read from the tag object under
                                                        // one alias, with the usual DBNull and truncation.
                                                        if (entry.TAGs == null)
                                                            row[col] = DBNull.Value;
                                                        else if (!string.IsNullOrEmpty(entry.TAGs.pfrestrictions) && entry.TAGs.pfrestrictions.Length > col.MaxLength)
                                                            row[col] = entry.TAGs.pfrestrictions.Substring(0, col.MaxLength);
                                                        else
                                                            row[col] = entry.TAGs.pfrestrictions;
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(32294) || ColumnName == AO.ON.bbQ(32322))
                                                    {
                                                        // The tag-object test comes before the type test, so
                                                        // a missing tag object stores DBNull in numeric
                                                        // columns too. Int columns take the bitrate
                                                        // directly, and text uses invariant culture so the
                                                        // digits do not depend on the system locale.
                                                        if (entry.TAGs == null)
                                                            row[col] = DBNull.Value;
                                                        else if (col.DataType == typeof(long))
                                                        {
                                                            row[col] = (long)entry.TAGs.bitrate;
                                                        }
                                                        else if (col.DataType == typeof(int))
                                                        {
                                                            row[col] = entry.TAGs.bitrate;
                                                        }
                                                        else if (entry.TAGs.bitrate.ToString(System.Globalization.CultureInfo.InvariantCulture).Length > col.MaxLength)
                                                            row[col] = entry.TAGs.bitrate.ToString(System.Globalization.CultureInfo.InvariantCulture).Substring(0, col.MaxLength);
                                                        else
                                                            row[col] = entry.TAGs.bitrate.ToString(System.Globalization.CultureInfo.InvariantCulture);
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(32340) || ColumnName == AO.ON.bbQ(32374) || ColumnName == AO.ON.bbQ(32398) || ColumnName == AO.ON.bbQ(32420))
                                                    {
                                                        // Both the tag object and its channel info must
                                                        // exist; if either is missing the frequency cell
                                                        // gets DBNull.
                                                        if (entry.TAGs == null || entry.TAGs.channelinfo == null)
                                                            row[col] = DBNull.Value;
                                                        else if (col.DataType == typeof(long))
                                                        {
                                                            row[col] = (long)entry.TAGs.channelinfo.freq;
                                                        }
                                                        else if (col.DataType == typeof(int))
                                                        {
                                                            row[col] = entry.TAGs.channelinfo.freq;
                                                        }
                                                        else if (entry.TAGs.channelinfo.freq.ToString(System.Globalization.CultureInfo.InvariantCulture).Length > col.MaxLength)
                                                            row[col] = entry.TAGs.channelinfo.freq.ToString(System.Globalization.CultureInfo.InvariantCulture).Substring(0, col.MaxLength);
                                                        else
                                                            row[col] = entry.TAGs.channelinfo.freq.ToString(System.Globalization.CultureInfo.InvariantCulture);
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(32432) || ColumnName == AO.ON.bbQ(32462) || ColumnName == AO.ON.bbQ(32482) || ColumnName == AO.ON.bbQ(32502))
                                                    {
                                                        // Channel count has the same two-level null test and
                                                        // the same integer or invariant-text output as the
                                                        // frequency.
                                                        if (entry.TAGs == null || entry.TAGs.channelinfo == null)
                                                            row[col] = DBNull.Value;
                                                        else if (col.DataType == typeof(long))
                                                        {
                                                            row[col] = (long)entry.TAGs.channelinfo.chans;
                                                        }
                                                        else if (col.DataType == typeof(int))
                                                        {
                                                            row[col] = entry.TAGs.channelinfo.chans;
                                                        }
                                                        else if (entry.TAGs.channelinfo.chans.ToString(System.Globalization.CultureInfo.InvariantCulture).Length > col.MaxLength)
                                                            row[col] = entry.TAGs.channelinfo.chans.ToString(System.Globalization.CultureInfo.InvariantCulture).Substring(0, col.MaxLength);
                                                        else
                                                            row[col] = entry.TAGs.channelinfo.chans.ToString(System.Globalization.CultureInfo.InvariantCulture);
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(21942) || ColumnName == AO.ON.bbQ(32532) || ColumnName == AO.ON.bbQ(32546) || ColumnName == AO.ON.bbQ(32578))
                                                    {
                                                        // BPM goes to long and int columns truncated, so
                                                        // 127.8 stores 127, and to double or float columns
                                                        // unchanged. Text uses invariant culture, so the
                                                        // decimal separator is always a period, cut to
                                                        // MaxLength when longer.
                                                        if (col.DataType == typeof(long))
                                                        {
                                                            row[col] = (long)entry.BPM;
                                                        }
                                                        else if (col.DataType == typeof(int))
                                                        {
                                                            row[col] = (int)entry.BPM;
                                                        }
                                                        else if (col.DataType == typeof(double))
                                                        {
                                                            row[col] = (double)entry.BPM;
                                                        }
                                                        else if (col.DataType == typeof(float))
                                                        {
                                                            row[col] = entry.BPM;
                                                        }
                                                        else if (entry.BPM.ToString(System.Globalization.CultureInfo.InvariantCulture).Length > col.MaxLength)
                                                            row[col] = entry.BPM.ToString(System.Globalization.CultureInfo.InvariantCulture).Substring(0, col.MaxLength);
                                                        else
                                                            row[col] = entry.BPM.ToString(System.Globalization.CultureInfo.InvariantCulture);
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(32652) || ColumnName == AO.ON.bbQ(32678) || ColumnName == AO.ON.bbQ(32706) || ColumnName == AO.ON.bbQ(32718))
                                                    {
                                                        // Gain uses the same numeric and text handling as
                                                        // BPM; a negative gain such as -3.7 becomes -3 in an
                                                        // integer column, because the cast truncates toward
                                                        // zero.
                                                        if (col.DataType == typeof(long))
                                                        {
                                                            row[col] = (long)entry.Gain;
                                                        }
                                                        else if (col.DataType == typeof(int))
                                                        {
                                                            row[col] = (int)entry.Gain;
                                                        }
                                                        else if (col.DataType == typeof(double))
                                                        {
                                                            row[col] = (double)entry.Gain;
                                                        }
                                                        else if (col.DataType == typeof(float))
                                                        {
                                                            row[col] = entry.Gain;
                                                        }
                                                        else if (entry.Gain.ToString(System.Globalization.CultureInfo.InvariantCulture).Length > col.MaxLength)
                                                            row[col] = entry.Gain.ToString(System.Globalization.CultureInfo.InvariantCulture).Substring(0, col.MaxLength);
                                                        else
                                                            row[col] = entry.Gain.ToString(System.Globalization.CultureInfo.InvariantCulture);
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(32788) || ColumnName == AO.ON.bbQ(32816) || ColumnName == AO.ON.bbQ(32846) || ColumnName == AO.ON.bbQ(32860))
                                                    {
                                                        // Tempo follows the same conversions, so integer
                                                        // columns lose the fraction and text columns get the
                                                        // invariant-culture form.
                                                        if (col.DataType == typeof(long))
                                                        {
                                                            row[col] = (long)entry.Tempo;
                                                        }
                                                        else if (col.DataType == typeof(int))
                                                        {
                                                            row[col] = (int)entry.Tempo;
                                                        }
                                                        else if (col.DataType == typeof(double))
                                                        {
                                                            row[col] = (double)entry.Tempo;
                                                        }
                                                        else if (col.DataType == typeof(float))
                                                        {
                                                            row[col] = entry.Tempo;
                                                        }
                                                        else if (entry.Tempo.ToString(System.Globalization.CultureInfo.InvariantCulture).Length > col.MaxLength)
                                                            row[col] = entry.Tempo.ToString(System.Globalization.CultureInfo.InvariantCulture).Substring(0, col.MaxLength);
                                                        else
                                                            row[col] = entry.Tempo.ToString(System.Globalization.CultureInfo.InvariantCulture);
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(32874) || ColumnName == AO.ON.bbQ(32916) || ColumnName == AO.ON.bbQ(32948) || ColumnName == AO.ON.bbQ(32986))
                                                    {
                                                        // A string column receives the indicator character
                                                        // itself; any other column receives a one-character
                                                        // string built from it.
                                                        if (col.DataType == typeof(string))
                                                            row[col] = entry.TrackStartIndicator;
                                                        else
                                                            row[col] = new string(entry.TrackStartIndicator, 1);
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(33008) || ColumnName == AO.ON.bbQ(33046) || ColumnName == AO.ON.bbQ(33074) || ColumnName == AO.ON.bbQ(33110))
                                                    {
                                                        // The end indicator is written the same way as the
                                                        // start indicator.
                                                        if (col.DataType == typeof(string))
                                                            row[col] = entry.TrackEndIndicator;
                                                        else
                                                            row[col] = new string(entry.TrackEndIndicator, 1);
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(33128))
                                                    {
                                                        // TempoStart is written only to int columns; any
                                                        // other column type is left untouched.
                                                        if (col.DataType == typeof(int))
                                                            row[col] = entry.TempoStart;
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(33152))
                                                    {
                                                        // TempoEnd is likewise written only when the column
                                                        // is int.
                                                        if (col.DataType == typeof(int))
                                                            row[col] = entry.TempoEnd;
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(33172) || ColumnName == AO.ON.bbQ(33196))
                                                    {
                                                        // Without a tag object, numeric columns get -100.0
                                                        // and text columns get the text from
                                                        // AO.ON.bbQ(36596), so this field never stores
                                                        // DBNull. A present value is written as a number, or
                                                        // as invariant-culture text.
                                                        if (col.DataType == typeof(double))
                                                            row[col] = (entry.TAGs == null) ? -100.0 : entry.TAGs.replaygain_track_gain;
                                                        else if (col.DataType == typeof(float))
                                                            row[col] = (float)((entry.TAGs == null) ? -100.0f : entry.TAGs.replaygain_track_gain);
                                                        else
                                                            row[col] = ((entry.TAGs == null) ? AO.ON.bbQ(36596) : entry.TAGs.replaygain_track_gain.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(33222) || ColumnName == AO.ON.bbQ(33246) || ColumnName == AO.ON.bbQ(33278) || ColumnName == AO.ON.bbQ(33304))
                                                    {
                                                        // The peak uses -1.0 as its no-tag value in numeric
                                                        // columns and the text from AO.ON.bbQ(36612) in text
                                                        // columns.
                                                        if (col.DataType == typeof(double))
                                                            row[col] = (entry.TAGs == null) ? -1.0 : entry.TAGs.replaygain_track_peak;
                                                        else if (col.DataType == typeof(float))
                                                            row[col] = (float)((entry.TAGs == null) ? -1.0f : entry.TAGs.replaygain_track_peak);
                                                        else
                                                            row[col] = ((entry.TAGs == null) ? AO.ON.bbQ(36612) : entry.TAGs.replaygain_track_peak.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(33338) || ColumnName == AO.ON.bbQ(33352) || ColumnName == AO.ON.bbQ(33368) || ColumnName == AO.ON.bbQ(33384))
                                                    {
                                                        // A cue-in of -1.0 means no value and stores DBNull.
                                                        // Times are in seconds: integer columns get
                                                        // milliseconds rounded by Math.Round, whose default
                                                        // sends an exact half to the even neighbour, so
                                                        // 12.3456 seconds stores 12346. Floating columns
                                                        // keep seconds, TimeSpan columns get the span, and
                                                        // any other column gets its text form.
                                                        if (entry.CueIn == -1.0)
                                                            row[col] = DBNull.Value;
                                                        else if (col.DataType == typeof(long))
                                                            row[col] = (long)Math.Round(entry.CueIn * 1000.0);
                                                        else if (col.DataType == typeof(int))
                                                            row[col] = (int)Math.Round(entry.CueIn * 1000.0);
                                                        else if (col.DataType == typeof(double))
                                                            row[col] = (double)entry.CueIn;
                                                        else if (col.DataType == typeof(float))
                                                            row[col] = (float)entry.CueIn;
                                                        else if (col.DataType == typeof(TimeSpan))
                                                            row[col] = TimeSpan.FromSeconds(entry.CueIn);
                                                        else
                                                            row[col] = TimeSpan.FromSeconds(entry.CueIn).ToString();    //24h notation
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(33478))
                                                    {
                                                        // The cue-in offset is written only to double
                                                        // columns; any other type is skipped.
                                                        if (col.DataType == typeof(double))
                                                            row[col] = entry.CueInOffset;
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(33504))
                                                    {
                                                        // MixIn is cast to int and written only when the
                                                        // column is int.
                                                        if (col.DataType == typeof(int))
                                                            row[col] = (int)entry.MixIn;
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(33542) || ColumnName == AO.ON.bbQ(33564))
                                                    {
                                                        // Full level uses the same -1.0 marker and the same
                                                        // seconds-to-milliseconds rule as cue-in.
                                                        if (entry.FullLevel == -1.0)
                                                            row[col] = DBNull.Value;
                                                        else if (col.DataType == typeof(long))
                                                            row[col] = (long)Math.Round(entry.FullLevel * 1000.0);
                                                        else if (col.DataType == typeof(int))
                                                            row[col] = (int)Math.Round(entry.FullLevel * 1000.0);
                                                        else if (col.DataType == typeof(double))
                                                            row[col] = (double)entry.FullLevel;
                                                        else if (col.DataType == typeof(float))
                                                            row[col] = (float)entry.FullLevel;
                                                        else if (col.DataType == typeof(TimeSpan))
                                                            row[col] = TimeSpan.FromSeconds(entry.FullLevel);
                                                        else
                                                            row[col] = TimeSpan.FromSeconds(entry.FullLevel).ToString();    //24h notation
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(33616) || ColumnName == AO.ON.bbQ(33628) || ColumnName == AO.ON.bbQ(33642) || ColumnName == AO.ON.bbQ(33656))
                                                    {
                                                        // Ramp treats -1.0 as no value and otherwise
                                                        // converts like the other cue times.
                                                        if (entry.Ramp == -1.0)
                                                            row[col] = DBNull.Value;
                                                        else if (col.DataType == typeof(long))
                                                            row[col] = (long)Math.Round(entry.Ramp * 1000.0);
                                                        else if (col.DataType == typeof(int))
                                                            row[col] = (int)Math.Round(entry.Ramp * 1000.0);
                                                        else if (col.DataType == typeof(double))
                                                            row[col] = (double)entry.Ramp;
                                                        else if (col.DataType == typeof(float))
                                                            row[col] = (float)entry.Ramp;
                                                        else if (col.DataType == typeof(TimeSpan))
                                                            row[col] = TimeSpan.FromSeconds(entry.Ramp);
                                                        else
                                                            row[col] = TimeSpan.FromSeconds(entry.Ramp).ToString();    //24h notation
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(33758) || ColumnName == AO.ON.bbQ(33772))
                                                    {
                                                        // Ramp2 follows the ramp rules, with -1.0 stored as
                                                        // DBNull.
                                                        if (entry.Ramp2 == -1.0)
                                                            row[col] = DBNull.Value;
                                                        else if (col.DataType == typeof(long))
                                                            row[col] = (long)Math.Round(entry.Ramp2 * 1000.0);
                                                        else if (col.DataType == typeof(int))
                                                            row[col] = (int)Math.Round(entry.Ramp2 * 1000.0);
                                                        else if (col.DataType == typeof(double))
                                                            row[col] = (double)entry.Ramp2;
                                                        else if (col.DataType == typeof(float))
                                                            row[col] = (float)entry.Ramp2;
                                                        else if (col.DataType == typeof(TimeSpan))
                                                            row[col] = TimeSpan.FromSeconds(entry.Ramp2);
                                                        else
                                                            row[col] = TimeSpan.FromSeconds(entry.Ramp2).ToString();    //24h notation
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(33788) || ColumnName == AO.ON.bbQ(33802))
                                                    {
                                                        // The outgoing times use double.MaxValue, not -1.0,
                                                        // as their no-value marker. Outro 185.25 seconds
                                                        // stores 185250 in an integer column.
                                                        if (entry.Outro == double.MaxValue)
                                                            row[col] = DBNull.Value;
                                                        else if (col.DataType == typeof(long))
                                                            row[col] = (long)Math.Round(entry.Outro * 1000.0);
                                                        else if (col.DataType == typeof(int))
                                                            row[col] = (int)Math.Round(entry.Outro * 1000.0);
                                                        else if (col.DataType == typeof(double))
                                                            row[col] = (double)entry.Outro;
                                                        else if (col.DataType == typeof(float))
                                                            row[col] = (float)entry.Outro;
                                                        else if (col.DataType == typeof(TimeSpan))
                                                            row[col] = TimeSpan.FromSeconds(entry.Outro);
                                                        else
                                                            row[col] = TimeSpan.FromSeconds(entry.Outro).ToString();    //24h notation
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(33866) || ColumnName == AO.ON.bbQ(33884) || ColumnName == AO.ON.bbQ(33980))
                                                    {
                                                        // FadeOut writes DBNull for double.MaxValue and
                                                        // otherwise converts seconds as above.
                                                        if (entry.FadeOut == double.MaxValue)
                                                            row[col] = DBNull.Value;
                                                        else if (col.DataType == typeof(long))
                                                            row[col] = (long)Math.Round(entry.FadeOut * 1000.0);
                                                        else if (col.DataType == typeof(int))
                                                            row[col] = (int)Math.Round(entry.FadeOut * 1000.0);
                                                        else if (col.DataType == typeof(double))
                                                            row[col] = (double)entry.FadeOut;
                                                        else if (col.DataType == typeof(float))
                                                            row[col] = (float)entry.FadeOut;
                                                        else if (col.DataType == typeof(TimeSpan))
                                                            row[col] = TimeSpan.FromSeconds(entry.FadeOut);
                                                        else
                                                            row[col] = TimeSpan.FromSeconds(entry.FadeOut).ToString();    //24h notation
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(34004) || ColumnName == AO.ON.bbQ(34016))
                                                    {
                                                        // Next uses the same MaxValue marker and conversions
                                                        // as FadeOut.
                                                        if (entry.Next == double.MaxValue)
                                                            row[col] = DBNull.Value;
                                                        else if (col.DataType == typeof(long))
                                                            row[col] = (long)Math.Round(entry.Next * 1000.0);
                                                        else if (col.DataType == typeof(int))
                                                            row[col] = (int)Math.Round(entry.Next * 1000.0);
                                                        else if (col.DataType == typeof(double))
                                                            row[col] = (double)entry.Next;
                                                        else if (col.DataType == typeof(float))
                                                            row[col] = (float)entry.Next;
                                                        else if (col.DataType == typeof(TimeSpan))
                                                            row[col] = TimeSpan.FromSeconds(entry.Next);
                                                        else
                                                            row[col] = TimeSpan.FromSeconds(entry.Next).ToString();    //24h notation
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(34116) || ColumnName == AO.ON.bbQ(34132) || ColumnName == AO.ON.bbQ(34150))
                                                    {
                                                        // CueOut follows the same rule: double.MaxValue
                                                        // becomes DBNull, and other values are seconds
                                                        // converted to the column type.
                                                        if (entry.CueOut == double.MaxValue)
                                                            row[col] = DBNull.Value;
                                                        else if (col.DataType == typeof(long))
                                                            row[col] = (long)Math.Round(entry.CueOut * 1000.0);
                                                        else if (col.DataType == typeof(int))
                                                            row[col] = (int)Math.Round(entry.CueOut * 1000.0);
                                                        else if (col.DataType == typeof(double))
                                                            row[col] = (double)entry.CueOut;
                                                        else if (col.DataType == typeof(float))
                                                            row[col] = (float)entry.CueOut;
                                                        else if (col.DataType == typeof(TimeSpan))
                                                            row[col] = TimeSpan.FromSeconds(entry.CueOut);
                                                        else
                                                            row[col] = TimeSpan.FromSeconds(entry.CueOut).ToString();    //24h notation
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(34212) || ColumnName == AO.ON.bbQ(34234) || ColumnName == AO.ON.bbQ(34258) || ColumnName == AO.ON.bbQ(34282) ||
                                                             ColumnName == AO.ON.bbQ(34308) || ColumnName == AO.ON.bbQ(34332) || ColumnName == AO.ON.bbQ(34358) || ColumnName == AO.ON.bbQ(34388))
                                                    {
                                                        //get the cue point - otherwise use null
                                                        CuePoint cuIn = entry.GetCuePoint(AO.ON.bbQ(12144));
                                                        // This group reads a separate cue point fetched by
                                                        // the key from AO.ON.bbQ(12144), not the entry's own
                                                        // cue-in. Without such a cue point, or with its
                                                        // cue-in at -1.0, the cell gets DBNull.
                                                        if (cuIn == null || cuIn.CueIn == -1.0)
                                                            row[col] = DBNull.Value;
                                                        else if (col.DataType == typeof(long))
                                                            row[col] = (long)Math.Round(cuIn.CueIn * 1000.0);
                                                        else if (col.DataType == typeof(int))
                                                            row[col] = (int)Math.Round(cuIn.CueIn * 1000.0);
                                                        else if (col.DataType == typeof(double))
                                                            row[col] = (double)cuIn.CueIn;
                                                        else if (col.DataType == typeof(float))
                                                            row[col] = (float)cuIn.CueIn;
                                                        else if (col.DataType == typeof(TimeSpan))
                                                            row[col] = TimeSpan.FromSeconds(cuIn.CueIn);
                                                        else
                                                            row[col] = TimeSpan.FromSeconds(cuIn.CueIn).ToString();    //24h notation
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(34456) || ColumnName == AO.ON.bbQ(34486) || ColumnName == AO.ON.bbQ(34518) || ColumnName == AO.ON.bbQ(34550))
                                                    {
                                                        // Each branch looks the cue point up again; a
                                                        // missing point or a full level of -1.0 gives
                                                        // DBNull.
                                                        CuePoint flCue = entry.GetCuePoint(AO.ON.bbQ(12144));
                                                        if (flCue == null || flCue.FullLevel == -1.0)
                                                            row[col] = DBNull.Value;
                                                        else if (col.DataType == typeof(long))
                                                            row[col] = (long)Math.Round(flCue.FullLevel * 1000.0);
                                                        else if (col.DataType == typeof(int))
                                                            row[col] = (int)Math.Round(flCue.FullLevel * 1000.0);
                                                        else if (col.DataType == typeof(double))
                                                            row[col] = (double)flCue.FullLevel;
                                                        else if (col.DataType == typeof(float))
                                                            row[col] = (float)flCue.FullLevel;
                                                        else if (col.DataType == typeof(TimeSpan))
                                                            row[col] = TimeSpan.FromSeconds(flCue.FullLevel);
                                                        else
                                                            row[col] = TimeSpan.FromSeconds(flCue.FullLevel).ToString();    //24h notation
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(34584) || ColumnName == AO.ON.bbQ(34604) || ColumnName == AO.ON.bbQ(34626) || ColumnName == AO.ON.bbQ(34648) ||
                                                             ColumnName == AO.ON.bbQ(34672) || ColumnName == AO.ON.bbQ(34694) || ColumnName == AO.ON.bbQ(34718) || ColumnName == AO.ON.bbQ(34742))
                                                    {
                                                        // The ramp of that cue point is converted like the
                                                        // entry-level ramp, with DBNull for -1.0 or for a
                                                        // missing point.
                                                        CuePoint rampCue = entry.GetCuePoint(AO.ON.bbQ(12144));
                                                        if (rampCue == null || rampCue.Ramp == -1.0)
                                                            row[col] = DBNull.Value;
                                                        else if (col.DataType == typeof(long))
                                                            row[col] = (long)Math.Round(rampCue.Ramp * 1000.0);
                                                        else if (col.DataType == typeof(int))
                                                            row[col] = (int)Math.Round(rampCue.Ramp * 1000.0);
                                                        else if (col.DataType == typeof(double))
                                                            row[col] = (double)rampCue.Ramp;
                                                        else if (col.DataType == typeof(float))
                                                            row[col] = (float)rampCue.Ramp;
                                                        else if (col.DataType == typeof(TimeSpan))
                                                            row[col] = TimeSpan.FromSeconds(rampCue.Ramp);
                                                        else
                                                            row[col] = TimeSpan.FromSeconds(rampCue.Ramp).ToString();    //24h notation
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(34768) || ColumnName == AO.ON.bbQ(34790) || ColumnName == AO.ON.bbQ(34814) || ColumnName == AO.ON.bbQ(34838))
                                                    {
                                                        // Same lookup and -1.0 marker, applied to the cue
                                                        // point's second ramp.
                                                        CuePoint ramp2Cue = entry.GetCuePoint(AO.ON.bbQ(12144));
                                                        if (ramp2Cue == null || ramp2Cue.Ramp2 == -1.0)
                                                            row[col] = DBNull.Value;
                                                        else if (col.DataType == typeof(long))
                                                            row[col] = (long)Math.Round(ramp2Cue.Ramp2 * 1000.0);
                                                        else if (col.DataType == typeof(int))
                                                            row[col] = (int)Math.Round(ramp2Cue.Ramp2 * 1000.0);
                                                        else if (col.DataType == typeof(double))
                                                            row[col] = (double)ramp2Cue.Ramp2;
                                                        else if (col.DataType == typeof(float))
                                                            row[col] = (float)ramp2Cue.Ramp2;
                                                        else if (col.DataType == typeof(TimeSpan))
                                                            row[col] = TimeSpan.FromSeconds(ramp2Cue.Ramp2);
                                                        else
                                                            row[col] = TimeSpan.FromSeconds(ramp2Cue.Ramp2).ToString();    //24h notation
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(34864) || ColumnName == AO.ON.bbQ(34886) || ColumnName == AO.ON.bbQ(34910) || ColumnName == AO.ON.bbQ(34934))
                                                    {
                                                        CuePoint ouOut = entry.GetCuePoint(AO.ON.bbQ(12144));
                                                        // On the cue point, the outgoing times again use
                                                        // double.MaxValue as their no-value marker.
                                                        if (ouOut == null || ouOut.Outro == double.MaxValue)
                                                            row[col] = DBNull.Value;
                                                        else if (col.DataType == typeof(long))
                                                            row[col] = (long)Math.Round(ouOut.Outro * 1000.0);
                                                        else if (col.DataType == typeof(int))
                                                            row[col] = (int)Math.Round(ouOut.Outro * 1000.0);
                                                        else if (col.DataType == typeof(double))
                                                            row[col] = (double)ouOut.Outro;
                                                        else if (col.DataType == typeof(float))
                                                            row[col] = (float)ouOut.Outro;
                                                        else if (col.DataType == typeof(TimeSpan))
                                                            row[col] = TimeSpan.FromSeconds(ouOut.Outro);
                                                        else
                                                            row[col] = TimeSpan.FromSeconds(ouOut.Outro).ToString();    //24h notation
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(34960) || ColumnName == AO.ON.bbQ(34986) || ColumnName == AO.ON.bbQ(35014) ||
                                                             ColumnName == AO.ON.bbQ(35042) || ColumnName == AO.ON.bbQ(35072) || ColumnName == AO.ON.bbQ(35104))
                                                    {
                                                        CuePoint faOut = entry.GetCuePoint(AO.ON.bbQ(12144));
                                                        // FadeOut of the cue point: DBNull when the point is
                                                        // missing or the value is MaxValue, otherwise the
                                                        // usual conversions.
                                                        if (faOut == null || faOut.FadeOut == double.MaxValue)
                                                            row[col] = DBNull.Value;
                                                        else if (col.DataType == typeof(long))
                                                            row[col] = (long)Math.Round(faOut.FadeOut * 1000.0);
                                                        else if (col.DataType == typeof(int))
                                                            row[col] = (int)Math.Round(faOut.FadeOut * 1000.0);
                                                        else if (col.DataType == typeof(double))
                                                            row[col] = (double)faOut.FadeOut;
                                                        else if (col.DataType == typeof(float))
                                                            row[col] = (float)faOut.FadeOut;
                                                        else if (col.DataType == typeof(TimeSpan))
                                                            row[col] = TimeSpan.FromSeconds(faOut.FadeOut);
                                                        else
                                                            row[col] = TimeSpan.FromSeconds(faOut.FadeOut).ToString();    //24h notation
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(35138) || ColumnName == AO.ON.bbQ(35158) || ColumnName == AO.ON.bbQ(35180) || ColumnName == AO.ON.bbQ(35206))
                                                    {
                                                        CuePoint nxNxt = entry.GetCuePoint(AO.ON.bbQ(12144));
                                                        // Next of the cue point follows the same MaxValue
                                                        // rule.
                                                        if (nxNxt == null || nxNxt.Next == double.MaxValue)
                                                            row[col] = DBNull.Value;
                                                        else if (col.DataType == typeof(long))
                                                            row[col] = (long)Math.Round(nxNxt.Next * 1000.0);
                                                        else if (col.DataType == typeof(int))
                                                            row[col] = (int)Math.Round(nxNxt.Next * 1000.0);
                                                        else if (col.DataType == typeof(double))
                                                            row[col] = (double)nxNxt.Next;
                                                        else if (col.DataType == typeof(float))
                                                            row[col] = (float)nxNxt.Next;
                                                        else if (col.DataType == typeof(TimeSpan))
                                                            row[col] = TimeSpan.FromSeconds(nxNxt.Next);
                                                        else
                                                            row[col] = TimeSpan.FromSeconds(nxNxt.Next).ToString();    //24h notation
                                                    }
                                                    else if (ColumnName == AO.ON.bbQ(35234) || ColumnName == AO.ON.bbQ(35258) || ColumnName == AO.ON.bbQ(35284) ||
                                                             ColumnName == AO.ON.bbQ(35310) || ColumnName == AO.ON.bbQ(35338) || ColumnName == AO.ON.bbQ(35368))
                                                    {
                                                        CuePoint cuOut = entry.GetCuePoint(AO.ON.bbQ(12144));
                                                        // CueOut of the cue point is the last column group;
                                                        // a column matching none of these aliases stays as
                                                        // it was.
                                                        if (cuOut == null || cuOut.CueOut == double.MaxValue)
                                                            row[col] = DBNull.Value;
                                                        else if (col.DataType == typeof(long))
                                                            row[col] = (long)Math.Round(cuOut.CueOut * 1000.0);
                                                        else if (col.DataType == typeof(int))
                                                            row[col] = (int)Math.Round(cuOut.CueOut * 1000.0);
                                                        else if (col.DataType == typeof(double))
                                                            row[col] = (double)cuOut.CueOut;
                                                        else if (col.DataType == typeof(float))
                                                            row[col] = (float)cuOut.CueOut;
                                                        else if (col.DataType == typeof(TimeSpan))
                                                            row[col] = TimeSpan.FromSeconds(cuOut.CueOut);
                                                        else
                                                            row[col] = TimeSpan.FromSeconds(cuOut.CueOut).ToString();    //24h notation
                                                    }
                                                }

                                                //new? add
                                                if (isNew)
                                                    table.Rows.Add(row);
                                            }

                                        }
                                        catch (Exception exc)
                                        {
                                            // Only the latest failure text is kept. Because
                                            // _lastError is then non-null, _isModified stays set
                                            // after the save, even though the rows of the other
                                            // entries are still sent by Update.
                                            _lastError = AO.ON.bbQ(36624) + exc.Message;
                                        }
                                    }
                                }
                                catch (Exception exc)
                                {
                                    // Reached only when code outside the per-entry try throws, for
                                    // example while reading the entry count. The loop stops, so
                                    // later entries are not mapped, but the removal pass and
                                    // Update still run.
                                    _lastError = AO.ON.bbQ(36624) + exc.Message;
                                }
                                
                                // The request applies to this one save only, since the flag is
                                // cleared again at the end.
                                if (_removeUnknownEntries)
                                {
                                    //remove all rows which are no longer part of the library
                                    for (int i = table.Rows.Count - 1; i >= 0; i--)
                                    {
                                        // The loop runs backwards. Delete on an Unchanged row only
                                        // marks it Deleted and keeps it in the collection, and
                                        // rows added during this save are in state Added, so they
                                        // are never touched.
                                        DataRow row = table.Rows[i];
                                        // Rows still Unchanged are those loaded by Fill that
                                        // nothing assigned to during this save. If the entry loop
                                        // ended early, rows for entries it never reached are also
                                        // Unchanged and are marked here, and Update then deletes
                                        // all of them from the database.
                                        if (row.RowState == DataRowState.Unchanged)
                                            row.Delete();
                                    }
                                }

                                //we can't let the update handling throw exceptions
                                adapter.ContinueUpdateOnError = true;
                                // Update sends the Added, Modified and Deleted rows of the named
                                // table through the adapter. Since errors do not stop it, a
                                // failing row gets its RowError set and the rest still go through,
                                // so rows counts only the successful ones, for example 97 when 3
                                // of 100 pending rows fail.
                                int rows = adapter.Update(set, _tableName);
                                // The status line is shown whenever Update returns, even when some
                                // rows failed silently or _lastError holds an entry failure.
                                xP.Ga.MainForm.SetStatusText(string.Format(AO.ON.bbQ(36642), _tableName, rows));
                            }
                        }
                        // Row failures inside Update do not touch _lastError, so only failures
                        // recorded after the reset above keep _isModified set.
                        if (_lastError == null)
                            _isModified = false;
                    }
                    catch (DBConcurrencyException)
                    {
                        // A concurrency exception counts as done: the modified flag is cleared,
                        // _lastError is left as it is, and no status text is shown.
                        _isModified = false;
                    }
                    catch (Exception exc)
                    {
                        // Any other failure in the table steps is recorded, and _isModified keeps
                        // its value, so the library still counts as unsaved.
                        _lastError = AO.ON.bbQ(36624) + exc.Message;
                        // The status text combines the table name with the stored failure message,
                        // the same way as the outer handler does.
                        xP.Ga.MainForm.SetStatusText(string.Format(AO.ON.bbQ(36712), _tableName, _lastError));
                    }
                }
            }
            catch (Exception exc)
            {
                // Catches failures outside the table steps, such as RecalculateLibraryDuration,
                // opening the connection or disposing it.
                _lastError = AO.ON.bbQ(36624) + exc.Message;
                // Reports this failure in the same format as the inner handler.
                xP.Ga.MainForm.SetStatusText(string.Format(AO.ON.bbQ(36712), _tableName, _lastError));
            }

            // Reached after success and after either catch, so the save flag is cleared however
            // the save ended.
            _isSaving = false;
            // The removal request is used up here, so a later save removes rows only if the flag
            // is set again.
            _removeUnknownEntries = false;
        }
    }

}   //end namespace
