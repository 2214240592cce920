/*
 * Runs the media library, playlist, export, database, sync and batch features end to end against
 * one shared fixture folder. LibraryFolder builds the main form once per test class, starts audio
 * and writes three tagged WAV files that every test reads. Tests that add WAV files to that folder
 * delete them again, so the count of three holds. Private dialog members and background handlers
 * are reached by reflection. Modal dialogs are answered by WinForms timers that tick while a
 * dialog's message loop runs. Global settings, the library profile and the main form are saved
 * before a test changes them and set back in finally blocks or in Dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraBars;
using ProppFrexx;
using ProppFrexx.ImportExport;
using ProppFrexx.ImportExport.Helper;
using Xunit;
using G = xP.Glob;

namespace ProppFrexx.Tests
{
	// The program as it stands after its start: the main form stopped at the licence check (its error dialog closed),
	// audio initialised (so the audio extensions are known), and a folder with three tagged WAV files.
	public sealed class LibraryFolder : IDisposable
	{
		/// <summary>
		/// The main form reference as it is before this fixture builds its own, so Dispose can put
		/// it back for the other test classes.
		/// </summary>
		readonly ProppFrexx_Tagger before = G.MainForm;
		/// <summary>
		/// A new folder under the temp path for each fixture, named from a GUID, so runs and
		/// classes share no files; the WAVs go into its media subfolder, and tests make their own
		/// folders beside it.
		/// </summary>
		public readonly string Dir = Path.Combine(Path.GetTempPath(), "pf-lib-" + Guid.NewGuid().ToString("N"));
		public string Media => Path.Combine(Dir, "media");

		public LibraryFolder()
		{
			// A WinForms timer ticks only while a message loop runs, here the loop of a modal
			// dialog shown by the form's constructor; each tick closes every open ErrorDialog so
			// the constructor can return.
			var t = new Timer { Interval = 200 };
			t.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) if (f is ErrorDialog) f.Close(); };
			t.Start();
			// The form is not kept in a variable here; the tests reach it as G.MainForm, which
			// Dispose sets back.
			new ProppFrexx_Tagger(new Arguments(new string[0]));
			// Stopped as soon as the constructor returns, so it closes only the dialogs shown
			// while the form is being built.
			t.Stop();
			G.InitBass();
			// CreateDirectory also makes Dir, the media folder's parent.
			Directory.CreateDirectory(Media);
			// Lengths of 2, 3 and 4 seconds give the durations and the 9-second sum the tests
			// expect; two tracks share the artist Alpha for the filter and history tests.
			Wav("t1.wav", 2, "Alpha", "One", "Rock", 1999);
			Wav("t2.wav", 3, "Beta", "Two", "Pop", 2005);
			Wav("t3.wav", 4, "Alpha", "Three", "Jazz", 2020);
		}

		/// <summary>
		/// Writes a silent PCM WAV of the given length, then adds an ID3v2 tag with artist, title,
		/// genre and year, and returns the full path; a file of the same name is overwritten.
		/// </summary>
		public string Wav(string name, int seconds, string artist, string title, string genre, uint year)
		{
			string f = Path.Combine(Media, name);
			// 8000 samples per second of 16-bit mono is 16000 bytes per second, so a 2-second file
			// has n = 32000 bytes of sample data.
			int n = 16000 * seconds;
			using (var w = new BinaryWriter(File.Create(f)))
			{
				// RIFF header: the chunk size is the file length less the 8 bytes of "RIFF" and
				// the size field, that is 36 more header bytes plus n, so 32036 for two seconds; a
				// 16-byte fmt chunk follows.
				w.Write(Encoding.ASCII.GetBytes("RIFF")); w.Write(36 + n); w.Write(Encoding.ASCII.GetBytes("WAVEfmt ")); w.Write(16);
				// The fmt fields in order are PCM format 1, one channel, 8000 Hz, 16000 bytes per
				// second, 2-byte blocks and 16 bits per sample; the byte rate must match the
				// others for the data length to read as whole seconds.
				w.Write((short)1); w.Write((short)1); w.Write(8000); w.Write(16000); w.Write((short)2); w.Write((short)16);
				// The data chunk holds n zero bytes, which is silence.
				w.Write(Encoding.ASCII.GetBytes("data")); w.Write(n); w.Write(new byte[n]);
			}
			using (var t = TagLib.File.Create(f))
			{
				// The true argument creates an ID3v2 tag when the file has none, as a newly
				// written WAV has none.
				var tag = t.GetTag(TagLib.TagTypes.Id3v2, true);
				tag.Performers = new[] { artist }; tag.Title = title; tag.Genres = new[] { genre }; tag.Year = year;
				t.Save();
			}
			return f;
		}

		// As the program closes: audio freed; the main form reference as it was.
		public void Dispose()
		{
			// Audio is freed before the folder is deleted; the delete swallows any error, such as
			// a file still open, so disposal cannot fail the run.
			G.FreeBass();
			G.MainForm = before;
			try { Directory.Delete(Dir, true); } catch { }
		}
	}

	// In the start tests' collection: they build the main form too and set Glob.MainForm back afterwards.
	[Collection("Start")]
	public class LibraryJobsTests : IClassFixture<LibraryFolder>
	{
		readonly LibraryFolder lf;
		readonly string dir;
		/// <summary>
		/// Every test instance of the class gets the same fixture; dir is its root folder, where
		/// tests make subfolders outside the scanned media folder.
		/// </summary>
		public LibraryJobsTests(LibraryFolder lf) { this.lf = lf; dir = lf.Dir; }

		// Playlists (P) beside their files (M).
		string P(string name) => Path.Combine(lf.Media, name);
		string M(string name) => Path.Combine(lf.Media, name);

		/// <summary>
		/// Reads a private instance field by name; for a name that does not exist GetField returns
		/// null and the call throws.
		/// </summary>
		static object F(object o, string name) => o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

		// Runs a dialog's background work (its DoWork handler) as its worker would, on this thread.
		static DoWorkEventArgs Work(object form, string handler, object argument = null)
		{
			// The argument becomes e.Argument, the job object that the handler unpacks; callers
			// read e.Result afterwards.
			var e = new DoWorkEventArgs(argument);
			// Progress reporting is switched on because BackgroundWorker.ReportProgress throws
			// when WorkerReportsProgress is false; the handler runs synchronously, and an
			// exception it throws reaches the test wrapped in a TargetInvocationException.
			form.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { new BackgroundWorker { WorkerReportsProgress = true }, e });
			return e;
		}

		// The libraries Folder and Loaded make are held for the test: a dropped library's finalizer empties its track list
		// (MediaLibraryFile.Dispose), which the test may still be reading (Folder().Tracks.OrderBy(...)).
		readonly List<MediaLibrary> held = new List<MediaLibrary>();

		// The TAGs read while loading, as the program does with background TAG reading off: the background reader is
		// shared by all test classes and may still be reading these entries while a test checks them.
		MediaLibrary Folder()
		{
			// Create on a folder path gives a folder library, as FolderLibraryLoadsAndRescans
			// checks through IsFolderLib.
			var lib = MediaLibrary.Create(lf.Media);
			held.Add(lib);
			// The setting is global, so it is saved, switched off for this one load, and restored
			// in finally even when the Load assertion fails.
			bool background = G.Config.TAGReadingInBackground;
			G.Config.TAGReadingInBackground = false;
			try { Assert.True(lib.Load()); }
			finally { G.Config.TAGReadingInBackground = background; }
			return lib;
		}

		/// <summary>
		/// Builds a new playlist library at file from the given entries and writes it with the
		/// writer that its extension selects; a failed save fails the test with LastSaveException
		/// as the message.
		/// </summary>
		MediaLibrary Saved(string file, IEnumerable<MediaEntry> entries)
		{
			var lib = MediaLibrary.Create(file, 0, true, true, false, false);
			foreach (var e in entries) lib.AddEntry(e);
			Assert.True(lib.Save(), lib.LastSaveException);
			return lib;
		}

		/// <summary>
		/// Loads a playlist file; inner names one playlist inside a file that holds several, as
		/// InnerPlaylistByNameAndByDialog does with Evening.
		/// </summary>
		MediaLibrary Loaded(string file, string inner = "")
		{
			var lib = MediaLibrary.Create(file);
			held.Add(lib);
			Assert.True(lib.Load(inner));
			return lib;
		}

		[Fact]
		public void FolderLibraryLoadsAndRescans()
		{
			var lib = Folder();
			// The titles are sorted so that the order of the folder scan does not matter.
			Assert.Equal(new[] { "One", "Three", "Two" }, lib.Tracks.Select(e => e.Title).OrderBy(t => t));
			Assert.True(lib.IsFolderLib);
			// A fourth, one-second file in the scanned folder: the rescan finds it (4 tracks), and
			// after the file is deleted the next rescan drops it (3), leaving the folder as the
			// other tests expect.
			string extra = lf.Wav("t9.wav", 1, "Gamma", "Nine", "Pop", 2000);
			lib.Rescan(new RescanHelper(lib, false));
			Assert.Equal(4, lib.TrackCount);
			File.Delete(extra);
			lib.Rescan(new RescanHelper(lib, false));
			Assert.Equal(3, lib.TrackCount);
		}

		// Each writer of MediaLibraryFile.Save, read back by Load: files, lengths and the names the format carries.
		[Theory]
		[InlineData(".pfp", "One")]
		[InlineData(".xml", "One")]
		[InlineData(".xspf", "One")]
		[InlineData(".m3u", "Alpha - One")]
		[InlineData(".m3u8", "Alpha - One")]
		[InlineData(".pls", "Alpha - One")]
		[InlineData(".asx", "t1")]
		[InlineData(".wax", "One")]
		[InlineData(".wpl", "One")]
		public void PlaylistWriterAndReaderRoundTrip(string ext, string firstTitle)
		{
			// Sorted by file name the tracks are t1, t2, t3, so the lengths read back must be 2, 3
			// and 4 seconds in that order, and the first title belongs to t1.
			var tracks = Folder().Tracks.OrderBy(e => e.Filename).ToList();
			// The extension picks the writer in Save and the reader in Load.
			var back = Loaded(Saved(P("rt" + ext), tracks).Filename);
			Assert.Equal(tracks.Select(e => e.Filename), back.Tracks.Select(e => e.Filename));
			Assert.Equal(new[] { 2.0, 3.0, 4.0 }, back.Tracks.Select(e => e.Duration.TotalSeconds));
			// The expected first title shows what each format stores for t1: the tag title, the
			// "Artist - Title" display name for M3U, M3U8 and PLS, or the file name without
			// extension for ASX.
			Assert.Equal(firstTitle, back.Tracks[0].Title);
		}

		[Fact]
		public void PfpKeepsTheTrackData()
		{
			// Each value differs from its default, so a value lost between save and load shows up
			// as a mismatch.
			var e = Folder().Tracks.First(x => x.Title == "One");
			e.EntryType = MediaEntryType.Jingle; e.BPM = 123f; e.CueIn = 0.25; e.Outro = 1.5; e.Mood = "Calm";
			// Of this cue point's values only the fifth, 1.25, is checked, read back as its Outro.
			e.SetCuePoint("A", new CuePoint(0.5, -1, -1, -1, 1.25, double.MaxValue, double.MaxValue, double.MaxValue));
			e.SetHotStartPosition(0, 0.75);
			var back = Loaded(Saved(P("data.pfp"), new[] { e }).Filename).Tracks.Single();
			// Artist, genre and year come from the WAV's tags through the saved file; the numeric
			// tag year reads back as the string "1999"; the GUID must survive the round trip
			// unchanged.
			Assert.Equal(new object[] { "Alpha", "Rock", "1999", "Calm", MediaEntryType.Jingle, 123f, 0.25, 1.5, 0.75, e.GUID },
				new object[] { back.Artist, back.Genre, back.Year, back.Mood, back.EntryType, back.BPM, back.CueIn, back.Outro, back.GetHotStartPosition(0), back.GUID });
			Assert.Equal(1.25, back.GetCuePoint("A").Outro);
			// a PFP without a track list: its load ends at the end of the file
			File.WriteAllText(P("bare.pfp"), "<playlist><title>x</title></playlist>");
			// Wait returns false after ten seconds, so a load that never ends fails the test
			// instead of hanging the run; the task itself keeps running.
			Assert.True(System.Threading.Tasks.Task.Run(() => MediaLibrary.Create(P("bare.pfp")).Load()).Wait(10000));
		}

		// Playlists written by others: a plain XSPF, a CUE with its files per track, an M3U that holds a PLS.
		[Fact]
		public void ForeignPlaylistsAndEmbeddedOnes()
		{
			// The first track has an absolute file URI, a title and a length in milliseconds; the
			// second has only a location relative to the playlist's folder.
			File.WriteAllText(P("a.xspf"), "<playlist version=\"1\" xmlns=\"http://xspf.org/ns/0/\"><trackList><track><location>file://" + M("t3.wav") + "</location><title>Third</title><duration>4000</duration></track><track><location>t1.wav</location></track></trackList></playlist>");
			// Without a title element, the second entry is named after its file, t1.
			Assert.Equal(new[] { "Third", "t1" }, Loaded(P("a.xspf")).Tracks.Select(e => e.Title));
			// The CUE title line holds a name in angle brackets followed by more text; each track
			// names its own file relative to the playlist.
			File.WriteAllText(P("a.cue"), "REM x\nTITLE <Hand CUE> x\nTRACK 01 AUDIO\nFILE \"t2.wav\" WAVE\nINDEX 01 00:00:00\nTRACK 02 AUDIO\nFILE \"t3.wav\" WAVE\nINDEX 01 00:03:00\n");
			var cue = Loaded(P("a.cue"));
			// Only the text inside the angle brackets becomes the library name.
			Assert.Equal("Hand CUE", cue.Name);
			Assert.Equal(new[] { M("t2.wav"), M("t3.wav") }, cue.Tracks.Select(e => e.Filename));
			// A title that contains "=": only the first "=" separates key from value, so the title
			// is read whole.
			File.WriteAllText(P("eq.pls"), "[playlist]\nFile1=t3.wav\nTitle1=Rock = Roll\nLength1=4\nNumberOfEntries=1\nVersion=2\n");
			Assert.Equal("Rock = Roll", Loaded(P("eq.pls")).Tracks.Single().Title);
			File.WriteAllText(P("in.pls"), "[playlist]\nFile1=t3.wav\nTitle1=Inner\nLength1=4\nNumberOfEntries=1\nVersion=2\n");
			// The M3U has a plain comment, an EXTINF entry titled Outer for t1, and a line naming
			// the PLS below as a nested playlist.
			File.WriteAllText(P("out.m3u"), "#EXTM3U\n# a comment\n#EXTINF:2,Outer\nt1.wav\nin.pls\n");
			bool recursive = G.Config.PLS_M3ULoadRecursive;
			try
			{
				G.Config.PLS_M3ULoadRecursive = false;
				// Not recursive: the PLS stays a single entry, marked as an embedded playlist.
				Assert.Equal(new[] { false, true }, Loaded(P("out.m3u")).Tracks.Select(e => e.IsEmbeddedPlaylist));
				G.Config.PLS_M3ULoadRecursive = true;
				// Recursive: the PLS is replaced by its track, so the titles are Outer then Inner.
				Assert.Equal(new[] { "Outer", "Inner" }, Loaded(P("out.m3u")).Tracks.Select(e => e.Title));
			}
			finally { G.Config.PLS_M3ULoadRecursive = recursive; }
		}

		// Relative locations: an M3U entry into a subfolder is found; a file outside the playlist's folder is written
		// whole (Mono's volume separator '/' was taken for the ':' of a drive or URI).
		[Fact]
		public void RelativeLocationsIntoSubfoldersAndOutside()
		{
			// The file name has spaces and a hyphen, and the M3U line uses "/" as separator for a
			// relative path into the subfolder.
			string rel = Path.Combine(dir, "rel"), f = Path.Combine(rel, "sub", "Gamma Trio - Third Song.wav");
			Directory.CreateDirectory(Path.GetDirectoryName(f));
			File.Copy(M("t3.wav"), f);
			File.WriteAllText(Path.Combine(rel, "in.m3u"), "sub/Gamma Trio - Third Song.wav\n");
			Assert.Equal(f, Loaded(Path.Combine(rel, "in.m3u")).Tracks.Single().Filename);
			// An entry whose file lies in the media folder, outside rel where the M3U is written;
			// read back, its full path must come out unchanged.
			var e = new MediaEntry(M("t1.wav"), "t1", TimeSpan.Zero);
			Assert.Equal(M("t1.wav"), Loaded(Saved(Path.Combine(rel, "out.m3u"), new[] { e }).Filename).Tracks.Single().Filename);
		}

		/// <summary>
		/// Builds a property-list XML with three tracks, IDs 1 to 3, names N1 to N3 and absolute
		/// locations of t1 to t3 in dir, and two playlists: Morning holds track 1, and Evening
		/// holds tracks 3 then 2.
		/// </summary>
		static string Plist(string dir) =>
			"<plist version=\"1.0\"><dict><key>Tracks</key><dict>" + string.Concat(Enumerable.Range(1, 3).Select(i => "<key>" + i + "</key><dict><key>Track ID</key><integer>" + i + "</integer><key>Name</key><string>N" + i + "</string><key>Location</key><string>" + Path.Combine(dir, "t" + i + ".wav") + "</string></dict>")) +
			"</dict><key>Playlists</key><array><dict><key>Name</key><string>Morning</string><key>Playlist Items</key><array><dict><key>Track ID</key><integer>1</integer></dict></array></dict>" +
			"<dict><key>Name</key><string>Evening</string><key>Playlist Items</key><array><dict><key>Track ID</key><integer>3</integer></dict><dict><key>Track ID</key><integer>2</integer></dict></array></dict></array></dict></plist>";

		[Fact]
		public void InnerPlaylistByNameAndByDialog()
		{
			// The property list is written under a .wpl name, and the load is expected to follow
			// the content.
			File.WriteAllText(P("two.wpl"), Plist(lf.Media));
			// Asking for Evening loads only its two tracks, in the playlist's order, N3 before N2.
			var lib = Loaded(P("two.wpl"), "Evening");
			Assert.Equal("Evening", lib.Name);
			Assert.Equal(new[] { "N3", "N2" }, lib.Tracks.Select(e => e.Title));
			// The dialog gets each playlist's track IDs and the loaded entries keyed by title.
			var lists = new Dictionary<string, List<string>> { { "Morning", new List<string> { "1" } }, { "Evening", new List<string> { "3", "2" } } };
			using (var dlg = new SelectPlaylist(lists, lib.Tracks.ToDictionary(e => e.Title)))
			{
				// Shown so that its controls are visible, because Button.PerformClick does nothing
				// on a control that cannot be selected.
				dlg.Show();
				((ListBox)F(dlg, "lstPlaylist")).SelectedIndex = 1;
				((Button)F(dlg, "btnOK")).PerformClick();
				Assert.Equal("Evening", dlg.SelectedPlaylistName);
				// The count label gives how many track IDs the selected playlist has, two for
				// Evening.
				Assert.Equal("entries : 2", ((Control)F(dlg, "lblCount")).Text);
			}
		}

		[Fact]
		public void DbLibraryFailsWithoutDriver()
		{
			// After "DB:" the name holds a connection string naming a driver that does not exist,
			// a table, and the base folder for relative locations.
			var db = MediaLibrary.Create("DB:Driver={None};Database=x#tracks#" + lf.Media);
			Assert.IsType<MediaLibraryDB>(db);
			// Load returns false instead of throwing, and the library stays empty.
			Assert.False(db.Load());
			Assert.Equal(0, db.TrackCount);
		}

		// The server that .ci/run starts (README: database media libraries): PostgreSQL on 127.0.0.1 through the ODBC data source proppfrexx.
		const string Dsn = "DSN=proppfrexx";

		/// <summary>
		/// Reads four columns of every row joined with "|", ordered by location so the result does
		/// not depend on the server's row order; a 2-second track reads "t1.wav|One|Alpha|2000",
		/// with the duration in milliseconds.
		/// </summary>
		static List<string> Rows(string table)
		{
			var rows = new List<string>();
			using (var con = new System.Data.Odbc.OdbcConnection(Dsn))
			{
				con.Open();
				using (var r = new System.Data.Odbc.OdbcCommand("SELECT LOCATION, TITLE, ARTIST, DURATION FROM " + table + " ORDER BY LOCATION", con).ExecuteReader())
					while (r.Read())
						rows.Add(string.Join("|", r[0], r[1], r[2], r[3]));
			}
			return rows;
		}

		// Export to a database as a person fills the dialog (libraries, Database, its connection dialog, relative paths, Export):
		// the folder library's tracks become rows of a new table made from the shipped schema; a wrong table is reported.
		// A DB: library of the table in the profile loads at the start; an added and a removed track are saved to the table.
		[Fact]
		public void DatabaseExportAndDbLibrary()
		{
			// A new table name per run, made from a GUID, so a table left by an earlier run never
			// clashes; the schema script is read from the test's base directory.
			string table = "t" + Guid.NewGuid().ToString("N"), sql = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MediaLibraryDB.sql");
			using (var con = new System.Data.Odbc.OdbcConnection(Dsn))
			{
				con.Open();
				// The script names its table proppfrexx_tracks, and every occurrence of that name
				// is replaced by the new one.
				new System.Data.Odbc.OdbcCommand(File.ReadAllText(sql).Replace("proppfrexx_tracks", table), con).ExecuteNonQuery();
			}
			var profile = G.MediaLibProfile;
			// A separate profile in the media folder, so libraries added here leave the previous
			// profile alone; that profile is restored in finally.
			G.MediaLibProfile = new ProfileConfig(P("db.mlb"));
			// Adds the folder library that the export dialogs offer; the call must succeed.
			Assert.True(G.AddLibrary(lf.Media, "", 0, true, "", true, false, false, (MediaEntryType)(-1), false, true));
			var captions = new List<string>();
			string target = table;
			// Answers each modal dialog the exports show: the library selector gets the folder
			// library checked, the connection dialog gets the DSN, the current target table and
			// the base folder, and any other dialog has its caption recorded.
			var timer = new Timer { Interval = 200 };
			timer.Tick += (s, e) =>
			{
				// Requiring DialogResult None skips a dialog that was already answered but has not
				// closed yet, so no dialog is handled twice.
				foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal && f.DialogResult == DialogResult.None).ToList())
				{
					if (f is MediaLibsSelector)
					{
						var list = (CheckedListBox)F(f, "list");
						// FindIndex gives -1 if the folder library is not listed, and
						// SetItemChecked then throws.
						list.SetItemChecked(list.Items.Cast<MediaLibraryLink>().ToList().FindIndex(l => l.Filename == lf.Media), true);
					}
					else if (f is DatabaseConnection db)
					{
						// target is read when the dialog appears, so each pass of the loop below
						// gets its own table.
						db.ConnectString = Dsn; db.TableName = target; db.BaseDirectory = lf.Media;
					}
					else
						captions.Add(f.Text);
					// The accept button confirms the dialog; a dialog still visible afterwards,
					// such as one without an accept button, is closed.
					f.AcceptButton?.PerformClick();
					if (f.Visible) f.Close();
				}
			};
			timer.Start();
			try
			{
				// ExportMediaLibs into the new table, ExportMediaEntries (the same target) into a table that does not exist
				foreach (string t in new[] { table, "nosuchtable" })
				{
					// The first pass exports the libraries into the new table; the second exports
					// one library's entries into a table that does not exist.
					target = t;
					// Emptied before each pass and again in finally, so no file name from an
					// earlier export carries over.
					G.Config.EXPORT_LastFileName = "";
					using (Form dlg = t == table ? new ExportMediaLibs() : (Form)new ExportMediaEntries(G.GetLibrary(lf.Media)))
					{
						bool libs = dlg is ExportMediaLibs;
						dlg.Show();
						((ComboBox)F(dlg, libs ? "comboBoxEditPathType" : "cbxLocationStyle")).SelectedIndex = 0;
						((CheckBox)F(dlg, libs ? "checkEditDatabase" : "optFormatDB")).Checked = true;
						// The caption count before the export; a new caption, from a completion or
						// an error box, marks the end of the export.
						int n = captions.Count;
						((Button)F(dlg, libs ? "simpleButtonExport" : "cmdExport")).PerformClick();
						// Waits up to 400 × 50 ms = 20 seconds, pumping messages so the timer can
						// answer dialogs and the worker's completion can run.
						for (int i = 0; i < 400 && captions.Count == n; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(50); }
						dlg.Close();
					}
				}
				timer.Stop();
				// The locations are relative to the base folder given to the connection dialog,
				// and the durations are in milliseconds.
				Assert.Equal(new[] { "t1.wav|One|Alpha|2000", "t2.wav|Two|Beta|3000", "t3.wav|Three|Alpha|4000" }, Rows(table));
				// One completion box for the real table, then an error box for the missing one.
				Assert.Equal(new[] { "Export Completed", "Error" }, captions);

				// The library name in its "/" form: DSN, table and base folder.
				string name = string.Format("DB:{0}/{1}/{2}", Dsn, table, lf.Media);
				// The profile entry is written directly; freeing and loading the libraries as at
				// start then creates the DB library from it.
				G.MediaLibProfile.SetValue("entries", name, "0 |  | False | False | False | -1 | False | ");
				G.FreeLibraries();
				G.LoadLibraries(true);
				var db = (MediaLibraryDB)G.GetLibrary(name);
				// The three rows load as tracks with their titles, artists and lengths in seconds.
				Assert.Equal(new[] { "One|Alpha|2", "Three|Alpha|4", "Two|Beta|3" }, db.Tracks.Select(e => e.Title + "|" + e.Artist + "|" + e.Duration.TotalSeconds).OrderBy(t => t));
				// 2 + 3 + 4 seconds.
				Assert.Equal(9, db.SumDuration.TotalSeconds);
				// Three sequential picks give each of the three tracks once.
				Assert.Equal(new[] { "One", "Three", "Two" }, Enumerable.Range(0, 3).Select(i => db.GetTrackSequential(false).Title).OrderBy(t => t));
				Assert.Contains(db.GetTrackRandom(false), db.Tracks);
				// A fourth, one-second file is added and saved; the save may still be running when
				// Save returns, so the test polls IsSaving for up to 200 × 50 ms = 10 seconds
				// before reading the table.
				db.AddFiles(new[] { lf.Wav("t4.wav", 1, "Gamma", "Four", "Pop", 2001) }, false, false);
				Assert.True(db.Save());
				for (int i = 0; i < 200 && db.IsSaving; i++) System.Threading.Thread.Sleep(50);
				Assert.Equal(4, Rows(table).Count);
				// Removing Two and saving deletes its row, which leaves t1, t3 and the added t4.
				db.RemoveEntry(db.Tracks.First(e => e.Title == "Two"));
				Assert.True(db.Save());
				for (int i = 0; i < 200 && db.IsSaving; i++) System.Threading.Thread.Sleep(50);
				Assert.Equal(new[] { "t1.wav", "t3.wav", "t4.wav" }, Rows(table).Select(r => r.Split('|')[0]));
				// A DB library on a table that does not exist fails to load.
				Assert.False(MediaLibrary.Create("DB:" + Dsn + "/nosuchtable/" + lf.Media).Load());
			}
			finally { timer.Stop(); G.FreeLibraries(); G.MediaLibProfile = profile; G.Config.EXPORT_LastFileName = ""; File.Delete(M("t4.wav")); }
		}

		[Theory]
		[InlineData("a:alpha", new[] { "One", "Three" })]
		[InlineData("genre:pop", new[] { "Two" })]
		[InlineData("a:alpha && title:thr", new[] { "Three" })]
		[InlineData("?[Year] > 2004", new[] { "Three", "Two" })]
		[InlineData("?[Year] > 2030", new string[0])]
		[InlineData("a!:{alpha|gamma}", new[] { "Two" })]
		public void FilteredPicks(string filter, string[] titles)
		{
			// A saved PFP library of the three fixture tracks in file-name order; each case lists
			// the titles its filter must let through.
			var lib = Saved(P("picks.pfp"), Folder().Tracks.OrderBy(e => e.Filename));
			// Four sequential picks, more than the three tracks; picks that find no match give
			// null and are dropped, and duplicates are removed before the comparison.
			var seq = Enumerable.Range(0, 4).Select(i => lib.GetTrackSequential(false, new FilterHelper(filter, false))?.Title).Where(t => t != null);
			Assert.Equal(titles, seq.Distinct().OrderBy(t => t));
			// Six random picks: each must be one of the matching titles, or every pick must be
			// null when the filter matches nothing.
			var rnd = Enumerable.Range(0, 6).Select(i => lib.GetTrackRandom(false, new FilterHelper(filter, false))?.Title).ToList();
			Assert.All(rnd, t => Assert.True(titles.Length == 0 ? t == null : titles.Contains(t)));
		}

		// CheckSongHistory: a track in the history is refused, and so is its artist while it is among the newest quarter.
		[Fact]
		public void SongHistoryRules()
		{
			// t[0], t[1] and t[2] are One by Alpha, Two by Beta and Three by Alpha.
			var t = Folder().Tracks.OrderBy(e => e.Filename).ToList();
			var lib = Saved(P("hist.pfp"), t);
			var other = new MediaEntry(M("none.wav"), "Other", TimeSpan.Zero) { Artist = "Gamma" };
			// Two is added three times and then One, so One is the newest of the four history
			// entries.
			lib.MaxHistory = 10;
			foreach (var e in new[] { t[1], t[1], t[1], t[0] })
				lib.AddSongHistory(e);
			// CheckSongHistory returns false for a refused track: One and Two are in the history,
			// Three is refused because its artist Alpha matches the newest entry One, and Other by
			// Gamma passes.
			Assert.Equal(new[] { false, false, false, true }, new[] { t[0], t[1], t[2], other }.Select(e => lib.CheckSongHistory(e)));
			// Each of the three refusals counts as a hit.
			Assert.Equal(3, lib.HistoryHits);
			// Lowering the limit trims the history to its newest entry, One.
			lib.MaxHistory = 1;
			Assert.Equal(new[] { t[0] }, lib.SongHistory);
			// With only that entry left, Three is no longer refused for sharing its artist.
			Assert.True(lib.CheckSongHistory(t[2]));
		}

		// MediaLibsDialog: libraries dropped on its list are added and written to the .mlb profile, read back at start; a reload keeps
		// the song history unless the library clears it at reload; Remove removes.
		[Fact]
		public void ConfiguredLibrariesDialogAndProfile()
		{
			var profile = G.MediaLibProfile;
			// A new profile file in the media folder for this test; the previous profile is
			// restored in finally.
			G.MediaLibProfile = new ProfileConfig(P("libs.mlb"));
			// A playlist library of the three fixture tracks, to drop beside the folder.
			Saved(P("cfg.pfp"), Folder().Tracks);
			try
			{
				using (var dlg = new MediaLibsDialog())
				{
					dlg.Show();
					var list = (ListBox)F(dlg, "MediaLibsListbox");
					// The drop handler is called directly, with a file-drop data object that lists
					// the folder and the playlist.
					dlg.GetType().GetMethod("MediaLibsListbox_DragDrop", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dlg, new object[] { list,
						new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { lf.Media, P("cfg.pfp") }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy) });
					// Both paths are written to the profile's entries; the stored names are passed
					// through G.ExpandPath before the comparison with the full paths.
					Assert.Equal(new[] { lf.Media, P("cfg.pfp") }, G.MediaLibProfile.GetEntryNames("entries").Select(G.ExpandPath));
					list.SelectedIndices.Clear();
					// The selection is cleared first, so only the playlist is selected when Remove
					// is clicked.
					list.SelectedIndex = list.Items.Cast<MediaLibraryLink>().ToList().FindIndex(l => l.Filename == P("cfg.pfp"));
					// The history label shows 3 for the selected playlist library.
					Assert.Equal("3", ((Control)F(dlg, "historyTldLabel")).Text);
					((Button)F(dlg, "DeleteMediaLibsButton")).PerformClick();
					Assert.Null(G.GetLibrary(P("cfg.pfp")));
					dlg.Close();
				}
				// Freed and read back from the profile file as at start: the folder library
				// returns with its 3 tracks, and the removed playlist does not.
				G.FreeLibraries();
				G.MediaLibProfile = new ProfileConfig(P("libs.mlb"));
				G.LoadLibraries(true);
				Assert.Equal(3, G.GetLibrary(lf.Media).TrackCount);
				Assert.Null(G.GetLibrary(P("cfg.pfp")));
				var played = G.GetLibrary(lf.Media);
				// History is kept at reload, so the one played track must survive ReloadLibrary.
				played.MaxHistory = 5; played.ClearSongHistoryAtReload = false;
				played.AddSongHistory(played.GetTrack(0, false));
				Assert.True(G.ReloadLibrary(played, true, false, false));
				Assert.Equal(1, G.GetLibrary(lf.Media).SongHistory.Count);
				// RemoveLibrary also writes the profile: a new reader of the file finds no
				// entries.
				G.RemoveLibrary(lf.Media);
				Assert.Empty(new ProfileConfig(P("libs.mlb")).GetEntryNames("entries"));
			}
			finally { G.FreeLibraries(); G.MediaLibProfile = profile; }
		}

		// ExportMediaLibs' export job: the path mode it sets for the writer, its type and modified-after filters, the backup.
		[Theory]
		[InlineData(0, "t1.wav")]
		[InlineData(1, "/t1.wav")]
		[InlineData(2, "/t1.wav")]
		public void ExportPathModes(int pathMode, string firstLocationEnd)
		{
			// One playlist file per path mode, so the cases of the theory share no playlist and no
			// export target.
			string file = Saved(P("show" + pathMode + ".pfp"), Folder().Tracks.OrderBy(e => e.Filename)).Filename;
			Assert.True(G.AddLibrary(file, "", 0, false, "", true, false, false, (MediaEntryType)(-1), false, false));
			var show = G.GetLibrary(file);
			// t2 becomes a Jingle, the type that the export filter leaves out.
			show.Tracks[1].EntryType = MediaEntryType.Jingle;
			// t3's file gets a write time before the modified-after date given to the job, so it
			// is left out too, and only t1 is exported.
			File.SetLastWriteTime(M("t3.wav"), new DateTime(2020, 1, 1));
			string target = P("out" + pathMode + ".m3u");
			var backup = G.Config.PLS_CreateBackup;
			// Both global settings are set back in finally.
			G.Config.PLS_CreateBackup = true;
			G.Config.Export_TracktypeFilter = new[] { "Jingle" };
			try
			{
				// Two runs: the second finds the target written by the first, so a backup is made.
				for (int run = 0; run < 2; run++)
					using (var dlg = new ExportMediaLibs())
					{
						var job = typeof(ExportMediaLibs).GetNestedType("ExportJob", BindingFlags.NonPublic);
						// The private job type is built by reflection from the library link, the
						// target, export type 1, the path mode under test, a flag and the
						// modified-after date.
						object arg = Activator.CreateInstance(job, new List<MediaLibraryLink> { new MediaLibraryLink(show) }, target,
							Enum.ToObject(job.GetNestedType("ExportToType", BindingFlags.NonPublic), 1), Enum.ToObject(job.GetNestedType("ExportLocationType", BindingFlags.NonPublic), pathMode), false, new DateTime(2021, 1, 1));
						Work(dlg, "backgroundWorkerExport_DoWork", arg);
					}
			}
			finally { G.Config.PLS_CreateBackup = backup; G.Config.Export_TracktypeFilter = null; G.RemoveLibrary(file); }
			// Three lines: the header, one EXTINF line with 2 seconds and "Artist - Title", and
			// t1's location.
			var lines = File.ReadAllLines(target);
			Assert.Equal(new[] { "#EXTM3U", "#EXTINF:2,Alpha - One" }, lines.Take(2));
			Assert.EndsWith(firstLocationEnd, lines[2]);
			// Mode 0 writes the location relative to the target's folder; modes 1 and 2 write a
			// path that begins with "/".
			Assert.Equal(pathMode == 0, !lines[2].StartsWith("/"));
			Assert.Equal(3, lines.Length);
			Assert.True(File.Exists(target + ".bak"));
		}

		/// <summary>
		/// The export formats file shipped with the program, read from the test's base directory.
		/// </summary>
		static string FormatsFile => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ExportFormats.xml");

		[Fact]
		public void ExportFormatsFieldMapping()
		{
			// It defines two formats, CSV and Text, in that order.
			var ie = new ImportExport.ImportExport(FormatsFile);
			Assert.Equal(new[] { "CSV", "Text" }, ie.Formats.Select(f => f.Name));
			var tracks = Folder().Tracks.OrderBy(e => e.Filename).ToList();
			// A tab in the first track's file name lets the CSV mapping turn it into a space,
			// giving "a b" in the first record.
			tracks[0].Filename = "a\tb";
			foreach (var name in new[] { "CSV", "Text" })
			{
				// The name has no extension; after CreateWriter it ends with the format's
				// extension, as the check after writing shows.
				string file = P("ie_" + name);
				ImportExportFormat fmt;
				using (var w = ie.CreateWriter(name, ref file, out fmt))
					foreach (var e in tracks)
					{
						w.WriteRecordStart();
						foreach (var fld in fmt.Fields)
						{
							// Each field's content is expanded with the track's values, and the
							// field's mapping, when it names one, is then applied to the result.
							string c = ProppFrexx.RemoteControl.CommandDispatcher.ReplaceParameter(fld.Content, e, false);
							var map = fmt.GetMapping(fld.Mapping);
							w.WriteField(map != null ? map.DoMap(c) : c);
						}
						w.WriteRecordEnd();
					}
				Assert.EndsWith(fmt.Extension, file);
				var lines = File.ReadAllLines(file);
				// CSV gives a header row and then quoted fields joined by ";", with the length in
				// three decimals; Text gives fixed-width columns without a header.
				if (name == "CSV")
					Assert.Equal(new[] { "Artist;Title;Album;Year;Genre;Seconds;File", "\"Alpha\";\"One\";\"\";\"1999\";\"Rock\";\"2.000\";\"a b\"" }, lines.Take(2));
				else
					Assert.Equal("Alpha               One                                2.000", lines[0]);
				// Count calls Read five times; exactly three calls, one per record, must return
				// true, and Read keeps returning false after the last record.
				using (var r = (TextRecordReader)ie.CreateReader(name, ref file, out fmt))
					Assert.Equal(3, Enumerable.Range(0, 5).Count(i => r.Read()));
			}
			string missing = P("none.csv");
			ImportExportFormat f2;
			// A missing file, an unknown format name and an empty file each give null rather than
			// an exception.
			Assert.Null(ie.CreateReader("CSV", ref missing, out f2));
			Assert.Null(ie.CreateWriter("Nope", ref missing, out f2));
			File.WriteAllText(P("empty.csv"), "");
			string empty = P("empty.csv");
			Assert.Null(ie.CreateReader("CSV", ref empty, out f2));
			// A mapping names characters by braced tokens: {TAB} to {SPACE} turns the tab into a
			// space and leaves "&" alone, while {AMP} maps "&" to the literal "&amp;".
			Assert.Equal("a b&c", new ImportExportFieldMapping("{TAB}", "{SPACE}").DoMap("a\tb&c"));
			Assert.Equal("a&amp;b", new ImportExportFieldMapping("{AMP}", "&amp;").DoMap("a&b"));
		}

		// ExportMediaEntries' CSV/XML option saves by the target's extension (it wrote M3U8): an .xml target is the PFP exchange file.
		[Fact]
		public void ExportEntriesCsvOptionSavesByTheTargetsFormat()
		{
			var lib = Saved(P("entries.pfp"), Folder().Tracks.OrderBy(e => e.Filename));
			using (var dlg = new ExportMediaEntries(lib))
			{
				// The private job type is built by reflection from the library, the .xml target,
				// export type 0, location type 1 and a flag.
				var misc = typeof(ExportMediaEntries).GetNestedType("ExportMediaEntriesMisc", BindingFlags.NonPublic);
				Work(dlg, "backgroundWorker1_DoWork", Activator.CreateInstance(misc, lib, P("entries.xml"), Enum.ToObject(misc.GetNestedType("ExportToType", BindingFlags.NonPublic), 0),
					Enum.ToObject(misc.GetNestedType("ExportLocationType", BindingFlags.NonPublic), 1), false));
			}
			// Loaded back as a playlist, the XML file lists the three tracks in the order they
			// were saved.
			Assert.Equal(new[] { "One", "Two", "Three" }, Loaded(P("entries.xml")).Tracks.Select(e => e.Title));
		}

		// A format's %Category is the library's category (the track macros' expansion took it as an unknown macro first).
		[Fact]
		public void ExportFormatCategoryIsTheLibrarysCategory()
		{
			string formats = P("cat.xml"), file = P("cat.csv");
			// A single ";"-delimited CSV format without a header, with two fields, the second
			// being %Category.
			File.WriteAllText(formats, "<Formats><Format Label=\"Cat\" Type=\"Delimited\" extension=\".csv\" delimiter=\";\" header=\"false\" codepage=\"utf8\"><Fields><Field Label=\"T\">%AB2035</Field><Field Label=\"C\">%Category</Field></Fields></Format></Formats>");
			var lib = Folder();
			// The category set on the library is what %Category must produce.
			lib.Category = "Morning";
			ImportExportFormat fmt;
			// write_extern is called directly for the One track, with the writer, the format, a
			// base folder ending in "/" and 1.
			using (var w = new ImportExport.ImportExport(formats).CreateWriter("Cat", ref file, out fmt))
				typeof(MediaLibraryFile).GetMethod("write_extern", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(lib, new object[] { w, fmt, lib.Tracks.First(e => e.Title == "One"), lf.Media + "/", 1 });
			// After the delimiter the line ends in the library's category.
			Assert.Equal("One;Morning", File.ReadAllLines(file)[0]);
		}

		// SyncFolders' decisions: the newer file wins, two-way brings the target's back, "deleted" removes from the target
		// what the source no longer has, "modified after" leaves out what is older; an audio file takes its sidecar files along.
		[Theory]
		[InlineData(false, false, false, "a.wav=new b.wav=new c.wav d.txt e.wav e.wav.jpg old.wav x.wav", "a.wav=new b.wav=old c.wav d.txt e.wav e.wav.jpg old.wav")]
		[InlineData(true, false, false, "a.wav=new b.wav=new c.wav d.txt e.wav e.wav.jpg old.wav x.wav", "a.wav=new b.wav=new c.wav d.txt e.wav e.wav.jpg old.wav x.wav")]
		[InlineData(false, true, false, "a.wav=new b.wav=new c.wav d.txt e.wav e.wav.jpg old.wav", "a.wav=new b.wav=old c.wav d.txt e.wav e.wav.jpg old.wav")]
		[InlineData(false, false, true, "a.wav=new b.wav=new c.wav d.txt e.wav e.wav.jpg x.wav", "a.wav=new b.wav=old c.wav d.txt e.wav e.wav.jpg old.wav")]
		public void SyncDecisions(bool twoWay, bool deleted, bool modifiedAfter, string expectedTarget, string expectedSource)
		{
			// Each case gets its own pair of folders, named from the three flags.
			string src = Path.Combine(dir, "sync" + twoWay + deleted + modifiedAfter), dst = src + "_t";
			var now = DateTime.Now;
			// put copies t1.wav, appends a marker so the copies differ, and sets the write time
			// that the sync compares.
			Action<string, string, DateTime> put = (f, text, t) => { Directory.CreateDirectory(Path.GetDirectoryName(f)); File.Copy(M("t1.wav"), f, true); File.AppendAllText(f, text); File.SetLastWriteTime(f, t); };
			// a.wav has the newer copy in the source; b.wav has the newer copy in the target.
			put(src + "/a.wav", "new", now.AddHours(-1)); put(dst + "/a.wav", "old", now.AddDays(-3));
			put(src + "/b.wav", "old", now.AddDays(-3)); put(dst + "/b.wav", "new", now.AddHours(-2));
			// c.wav and e.wav exist only in the source, as does old.wav but with a write time
			// before the modified-after date; x.wav exists only in the target.
			put(src + "/c.wav", "", now); put(src + "/e.wav", "", now); put(src + "/old.wav", "", new DateTime(2020, 1, 1)); put(dst + "/x.wav", "", now);
			// A non-audio file and the sidecar of e.wav.
			File.WriteAllText(src + "/d.txt", ""); File.WriteAllText(src + "/e.wav.jpg", "");
			// with "deleted", both folders are given as a drive root is, with a trailing separator
			string end = deleted ? Path.DirectorySeparatorChar.ToString() : "";
			using (var sf = new SyncFolders(src + end, dst + end))
			{
				((CheckBox)F(sf, "chkUpdateSource")).Checked = twoWay;
				((CheckBox)F(sf, "chkSyncDeleted")).Checked = deleted;
				((CheckBox)F(sf, "chkModifiedSync")).Checked = modifiedAfter;
				((DateTimePicker)F(sf, "dateModifiedSync")).Value = new DateTime(2021, 1, 1);
				// With the options set, the sync runs on this thread before the dialog is
				// disposed.
				Work(sf, "backgroundWorker1_DoWork");
			}
			// Lists a folder's files in ordinal order, each marked =new or =old by the marker its
			// content ends with.
			Func<string, string> state = d => string.Join(" ", Directory.GetFiles(d).OrderBy(f => f, StringComparer.Ordinal).Select(f => Path.GetFileName(f) +
				(File.ReadAllText(f).EndsWith("new") ? "=new" : File.ReadAllText(f).EndsWith("old") ? "=old" : "")));
			// The first case traced: a.wav is copied over (=new), b.wav keeps the target's newer
			// copy while the source keeps its old one, the source-only files are copied, and x.wav
			// stays. Two-way also brings b=new and x.wav back to the source, deleted removes
			// x.wav, and modified after leaves old.wav out.
			Assert.Equal(expectedTarget, state(dst));
			Assert.Equal(expectedSource, state(src));
		}

		// Sync folders from the ribbon (its folder dialog answered by OK once shown) and from the recent sync folders: a sibling
		// sharing the name's start opens the sync dialog, a sub-folder is refused. The main window is an MDI container, as its
		// designer makes it after the refused PeakMeter.
		[Fact]
		public void SyncFoldersRefusesOnlySubFolders()
		{
			// "Music Backup" is a sibling whose name starts with "Music"; Sub lies inside Music.
			string music = Path.Combine(dir, "Music"), backup = music + " Backup", sub = Path.Combine(music, "Sub");
			Directory.CreateDirectory(sub); Directory.CreateDirectory(backup);
			var m = G.MainForm;
			m.IsMdiContainer = true;
			var shown = new List<string>(); var seen = new HashSet<Form>();
			var timer = new Timer { Interval = 200 };
			// A folder browser is accepted on the tick after it is first seen; any other modal
			// dialog has its type name recorded and is cancelled.
			timer.Tick += (s, e) =>
			{
				foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal && f.DialogResult == DialogResult.None).ToList())
					if (f.Text == "Browse For Folder") { if (!seen.Add(f)) f.AcceptButton.PerformClick(); }
					else { shown.Add(f.GetType().Name); f.DialogResult = DialogResult.Cancel; }
			};
			m.Show();
			timer.Start();
			// The explorer on Music gives the source folder; each other folder is tried twice,
			// once through the ribbon's folder dialog and once through a recent-folders item whose
			// Tag holds the path.
			using (var ex = m.CreateNewExplorer(music))
				foreach (string other in new[] { backup, sub })
				{
					// A new folder dialog preset to the other folder, so accepting it picks that
					// folder.
					m.folderBrowserDialog = new FolderBrowserDialog { SelectedPath = other };
					typeof(ProppFrexx_Tagger).GetMethod("SyncFolders_ItemClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(m, new object[] { null, null });
					typeof(ProppFrexx_Tagger).GetMethod("OnSyncFolderItemClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(m, new object[] { null,
						new ItemClickEventArgs(new BarButtonItem { Tag = other }, null) });
				}
			timer.Stop();
			m.Hide();
			// Backup opens the sync dialog both ways; Sub is refused both ways with a message box.
			Assert.Equal(new[] { "SyncFolders", "SyncFolders", "MessageBoxForm", "MessageBoxForm" }, shown);
		}

		[Fact]
		public void SyncFolderMruAndLastSyncSaved()
		{
			string file = Path.Combine(dir, "sync.xml");
			var cfg = new PFConfig(file);
			var when = new DateTime(2024, 5, 6, 7, 8, 9);
			// /a is added twice, first without a sync date and then with one; the list must still
			// hold it only once.
			cfg.AddMRUSyncFolders("/a", DateTime.MinValue); cfg.AddMRUSyncFolders("/b", when); cfg.AddMRUSyncFolders("/a", when);
			// The second config reads only the file, so the adds must already have written it.
			var back = new PFConfig(file);
			back.LoadConfig();
			Assert.Equal(new[] { "/a", "/b" }, back.MRUSyncFolders);
			Assert.Equal(when, back.GetSyncFolderLastSyncDate("/b"));
			// A folder that was never synced gives DateTime.MinValue.
			Assert.Equal(DateTime.MinValue, back.GetSyncFolderLastSyncDate("/c"));
		}

		// BatchConversion on a playlist library: the playlist's data goes into the file's tags, with the XML frame; the file
		// renamed by the chosen format's TAGs (it was named after the format's caption), or by the program's own pattern.
		[Theory]
		[InlineData("Artist - Title (year)", "List Artist - List Title (1999).wav")]
		[InlineData("No Standard Format", "List Title [List Artist].wav")]
		public void BatchConversionWritesPlaylistDataIntoFiles(string format, string renamed)
		{
			// A copy of t1.wav in its own folder, so renaming and tag writing leave the fixture
			// files alone.
			string bc = Path.Combine(dir, "bc"), f = Path.Combine(bc, "b1.wav");
			Directory.CreateDirectory(bc);
			File.Copy(M("t1.wav"), f);
			// Playlist data that differs from the file's tags, which the conversion must write
			// into the file.
			var e = new MediaEntry(f, "b1", TimeSpan.Zero) { Title = "List Title", Artist = "List Artist", BPM = 99f, EntryType = MediaEntryType.Jingle };
			Saved(Path.Combine(bc, "list.pfp"), new[] { e });
			// A separate library loaded from the saved file, with NeverUseSyncedPFP set before
			// Load.
			var ml = MediaLibrary.Create(Path.Combine(bc, "list.pfp"), 0, false, true, false, false);
			ml.NeverUseSyncedPFP = true;
			Assert.True(ml.Load(string.Empty));
			using (var dlg = new BatchConversion(ml))
			{
				((CheckBox)F(dlg, "checkSaveMetaData")).Checked = true;
				((ComboBox)F(dlg, "comboRename")).Text = format;
				// The worker's result must be 1.
				Assert.Equal(1, Work(dlg, "backgroundWorker_DoWork").Result);
			}
			// Expected name traced for the first format: artist and title come from the playlist,
			// and the year 1999 comes from the file's own tag, which the fixture set on t1.
			f = Path.Combine(bc, renamed);
			// Returns null while the renamed file is missing or cannot be read.
			Func<string> title = () => { try { using (var t = TagLib.File.Create(f)) return t.Tag.Title; } catch { return null; } };
			// Tags are written in the background, so this polls for up to 300 × 100 ms = 30
			// seconds until the renamed file carries the new title and the tag writer's queue is
			// empty, then waits 200 ms more.
			for (int i = 0; i < 300 && (title() != "List Title" || ProppFrexx_Tagger.TagWriter.Count > 0); i++)
				System.Threading.Thread.Sleep(100);
			System.Threading.Thread.Sleep(200);
			using (var t = TagLib.File.Create(f))
			{
				// The BPM of 99 reads back as an unsigned integer from the tag.
				Assert.Equal(new object[] { "List Title", "List Artist", 99u }, new object[] { t.Tag.Title, t.Tag.FirstPerformer, t.Tag.BeatsPerMinute });
				// The user text frame named PROPPFREXX holds the playlist data as XML, so it must
				// contain markup.
				var xml = TagLib.Id3v2.UserTextInformationFrame.Get((TagLib.Id3v2.Tag)t.GetTag(TagLib.TagTypes.Id3v2), "PROPPFREXX", false);
				Assert.Contains("<", xml.Text[0]);
			}
		}

		// The other branches of the batch menu: sort the audio files into artist folders, clean the tags of a folder.
		[Fact]
		public void SortIntoArtistFoldersAndCleanTags()
		{
			string src = Path.Combine(dir, "sort"), dst = src + "_t";
			Directory.CreateDirectory(src); Directory.CreateDirectory(dst);
			// d.wav is a second copy of t2 that gets new tags; b.wav keeps Beta and Two.
			File.Copy(M("t1.wav"), Path.Combine(src, "a.wav")); File.Copy(M("t2.wav"), Path.Combine(src, "b.wav")); File.Copy(M("t3.wav"), Path.Combine(src, "c.wav")); File.Copy(M("t2.wav"), Path.Combine(src, "d.wav"));
			Action<string, string, string> tag = (n, artist, title) => { using (var t = TagLib.File.Create(Path.Combine(src, n))) { t.Tag.Performers = new[] { artist }; t.Tag.Title = title; t.Save(); } };
			// Each tag exercises one naming rule: a leading article, parentheses in the title, an
			// umlaut with a trailing space, and a leading track number.
			tag("a.wav", "the band", "Song (Radio Mix)"); tag("c.wav", "Müller ", "12 Intro"); tag("d.wav", "Michael", "Four");
			var timer = new Timer { Interval = 200 };
			// Closes each message box that the sorting shows.
			timer.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) if (f.GetType().Name == "MessageBoxForm") f.Close(); };
			timer.Start();
			// With the third argument true the source keeps its four files, as the count below
			// shows; the second call, with false, moves the files.
			typeof(ProppFrexx_Tagger).GetMethod("SortIntoDirectories", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(G.MainForm, new object[] { src, dst, true, false });
			// moving, with "also delete dependent files" answered No: the emptied folder keeps its other files
			string moved = Path.Combine(dir, "sortmove", "Sub");
			Directory.CreateDirectory(moved); File.Copy(M("t2.wav"), Path.Combine(moved, "b.wav")); File.WriteAllText(Path.Combine(moved, "notes.txt"), "");
			typeof(ProppFrexx_Tagger).GetMethod("SortIntoDirectories", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(G.MainForm, new object[] { Path.GetDirectoryName(moved), dst + "2", false, false });
			// Only the audio file leaves the moved folder, and notes.txt stays.
			Assert.Equal(new[] { "notes.txt" }, Directory.GetFiles(moved).Select(Path.GetFileName));
			// Expected names traced: "the band" becomes "Band (The)", the title's parentheses
			// become "#" and "$", "Müller " becomes "Mueller" without the trailing space, and "12
			// Intro" loses its number.
			timer.Stop();
			// the test files are 8 kHz: below 31 kHz they go into the compat player folders
			Assert.Equal(new[] { "Band (The)/Song #Radio Mix$.wav", "Beta/Two.wav", "Michael/Four.wav", "Mueller/Intro.wav" }.Select(f => "!_old Compat Player +_" + f),
				Directory.GetFiles(dst, "*.wav", SearchOption.AllDirectories).Select(f => f.Substring(dst.Length + 1)).OrderBy(f => f, StringComparer.Ordinal));
			// The first sort copied, so all four source files remain.
			Assert.Equal(4, Directory.GetFiles(src).Length);
			// A title with a leading number, which cleaning turns from "07 Seven" into "Seven".
			tag("b.wav", "Beta", "07 Seven");
			typeof(ProppFrexx_Tagger).GetMethod("CleaningDirectories", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(G.MainForm, new object[] { src });
			Assert.Equal("Seven", TagLib.File.Create(Path.Combine(src, "b.wav")).Tag.Title);
		}
	}
}
