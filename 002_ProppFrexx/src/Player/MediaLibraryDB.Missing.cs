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
		private List<MediaEntry> lTM => tracks;
		private List<MediaEntry> _entries => tracks;
		private List<MediaEntry> eTZ => _filteredTracks;
		private string RTw { get => _filterExpression; set => _filterExpression = value; }
		private string HTY => TargetDirName;
		private string _connectionString => TargetDirName;
		private string TTP => TargetIdent;
		private string _tableName => TargetIdent;
		private string[] QTv => TopLevelBlockerList;
		private string[] _rootDirectories => TopLevelBlockerList;
		private System.Random gTr => _random;
		private string _lastError { get => _lastSaveException; set => _lastSaveException = value; }
		private string WTb { set => _lastSaveException = value; }
		private WaitCallback tTL => SaveLibraryThread;
		public bool IsSaving => _isSaving;
		public string LastError => _lastSaveException;
		public string DB_WriteTimeoutError => _lastSaveException;
		private bool nT0 { get => _isSaving; set => _isSaving = value; }
		private bool pT9 { get => _removeUnknownEntries; set => _removeUnknownEntries = value; }
		private void aTJ(MediaEntry entry) => EnsureTagInfo(entry);
		private void DeleteFiles(OdbcConnection con, OdbcDataAdapter adapter, DataTable table) => _CreateDeleteCommand(con, adapter, table);
		private void RenameFiles(OdbcConnection con, OdbcDataAdapter adapter, DataTable table) => _CreateInsertCommand(con, adapter, table);
		private void UpdateFiles(OdbcConnection con, OdbcDataAdapter adapter, DataTable table) => _CreateUpdateCommand(con, adapter, table);

		// A save is running; the next save drops the table rows of entries no longer in the library (set after a rescan).
		private volatile bool _isSaving, _removeUnknownEntries;
		// A rescan is running / was cancelled; the automatic save is running.
		private volatile bool LT3, UTF, kTz;

		// Before a filtered pick in a big library: reads the TAGs of up to 500 entries that have none yet.
		private void CTX()
		{
			foreach (MediaEntry entry in tracks.Where(e => e != null && e.TAGs == null).Take(500).ToList())
				EnsureTagInfo(entry);
		}
	}
}
