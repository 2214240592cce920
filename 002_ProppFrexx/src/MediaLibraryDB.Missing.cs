using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Linq;
using System.Threading;

namespace ProppFrexx
{
    public sealed partial class MediaLibraryDB
    {
        // Members the other pieces call under other names. The library's file name is "DB:connection/table/root folders".
        private List<MediaEntry> _entries { get { return tracks; } }
        /// <summary>
        /// Connection string and table name come from TargetDirName and TargetIdent, so both are
        /// fixed by the library's file name.
        /// </summary>
        private string _connectionString { get { return TargetDirName; } }
        private string _tableName { get { return TargetIdent; } }
        private string[] _rootDirectories { get { return TopLevelBlockerList; } }
        /// <summary>
        /// _lastError, WTb, LastError and DB_WriteTimeoutError all read or write the same
        /// _lastSaveException.
        /// </summary>
        private string _lastError { get { return _lastSaveException; } set { _lastSaveException = value; } }
        private string WTb { set { _lastSaveException = value; } }
        public bool IsSaving { get { return _isSaving; } }
        public string LastError { get { return _lastSaveException; } }
        public string DB_WriteTimeoutError { get { return _lastSaveException; } }
        private void aTJ(MediaEntry entry) { EnsureTagInfo(entry); }
        /// <summary>
        /// The three adapter commands are built under these names; RenameFiles builds the insert
        /// command.
        /// </summary>
        private void DeleteFiles(OdbcConnection con, OdbcDataAdapter adapter, DataTable table) { _CreateDeleteCommand(con, adapter, table); }
        private void RenameFiles(OdbcConnection con, OdbcDataAdapter adapter, DataTable table) { _CreateInsertCommand(con, adapter, table); }
        private void UpdateFiles(OdbcConnection con, OdbcDataAdapter adapter, DataTable table) { _CreateUpdateCommand(con, adapter, table); }

        // A save is running; the next save drops the table rows of entries no longer in the library (set after a rescan).
        private volatile bool _isSaving, _removeUnknownEntries;
        // A rescan is running / was cancelled; the automatic save is running.
        private volatile bool LT3, UTF, kTz;

        // Before a filtered pick in a big library: reads the TAGs of up to 500 entries that have none yet.
        private void CTX()
        {
            // ToList picks the entries before any TAGs are read, so tracks is not enumerated while
            // entries change. Take(500) caps the work done per call.
            foreach (MediaEntry entry in tracks.Where(e => e != null && e.TAGs == null).Take(500).ToList())
                EnsureTagInfo(entry);
        }
    }
}
