using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Xunit;

namespace ProppFrexx.Tests
{
	// The Explorer jobs behind the licence check: the main window is built as the program builds it (its designer stops at
	// the refused PeakMeter, the error dialog is answered), the parts its designer makes after that point and the audio start
	// of its Load are made here (and BASS freed after each job, as the program's closing does); each Explorer is an MDI child of a plain form on one UI
	// thread, as CreateNewExplorer does.
	public class ExplorerJobsTests : IDisposable
	{
		/// <summary>
		/// Reaches the designer's private fields and the private event handlers that the tests read
		/// and invoke.
		/// </summary>
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		/// <summary>
		/// Static because the static timer callback reads it. Answers go out in the order the
		/// dialogs open, and Run empties the queue after each job so that no leftover answer
		/// reaches a later job's dialog.
		/// </summary>
		static readonly Queue<Action<Form>> answers = new Queue<Action<Form>>();
		/// <summary>
		/// Each dialog window is answered once while it is shown. A form leaves this set once it is
		/// hidden, so the same window shown again is answered anew.
		/// </summary>
		static readonly HashSet<Form> answered = new HashSet<Form>();
		/// <summary>
		/// An exception thrown inside an answer is kept here. Run rethrows it after cleanup, in
		/// preference to the job's own error.
		/// </summary>
		static ExceptionDispatchInfo dialogError;
		readonly string dir = Path.Combine(Path.GetTempPath(), "pfx-explorer-" + Guid.NewGuid().ToString("N"));
		Explorer ex;

		public ExplorerJobsTests() { Directory.CreateDirectory(dir); }
		public void Dispose() { try { Directory.Delete(dir, true); } catch { } }

		// Runs a job with an Explorer open on the test folder. The test's thread is the job's UI thread, as the program has one:
		// Mono has one X connection for all threads, so another thread's message loop takes the events that the forms of the
		// other tests wait for, and its synchronization context posts to the thread that made the first control. The host and
		// the timer that answers the dialogs live only while the job runs.
		void Run(Action job)
		{
			// Both are reset so that a dialog failure from an earlier job cannot fail this one.
			ExceptionDispatchInfo error = dialogError = null;
			using (var host = new Form { IsMdiContainer = true, Size = new Size(1000, 700) })
			using (var timer = new System.Windows.Forms.Timer { Interval = 200 })
			{
				// The timer only ticks while messages are pumped: by Until, by Pump, or by a modal
				// dialog's own loop. So every answer runs on this thread.
				timer.Tick += (s, e) => Answer();
				timer.Start();
				try
				{
					host.Show();
					// The main window, its dialogs and its audio exist before the Explorer is
					// made.
					StartMain();
					ex = new Explorer(dir);
					// Mono raises an MDI child's Load while it makes its handle, before InvokeRequired can be true: the folder
					// listing, finished on a pool thread in that moment, would fill the tree off the UI thread; the handle first
					IntPtr handle = ex.Handle;
					ex.MdiParent = host;
					ex.Show();
					// Until returns after 10 seconds even when the condition is unmet; the job's
					// asserts then report the failure.
					Until(() => Tree.Nodes.Count > 0);
					job();
				}
				catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
				finally { answers.Clear(); ex?.Dispose(); global::xP.Glob.FreeBass(); host.Close(); }
			}
			(dialogError ?? error)?.Throw();
		}

		static void StartMain()
		{
			// The main window is built once per process. The OK queued first answers the error
			// dialog that its constructor opens, which is shown modally while the timer keeps
			// ticking.
			if (global::xP.Glob.MainForm == null)
			{
				answers.Enqueue(f => f.DialogResult = DialogResult.OK);
				new ProppFrexx_Tagger(new Arguments(new string[0]));
				global::xP.Glob.MainForm.UpdateRibbon();
			}
			ApplicationEngine.Current.Init();
			ProppFrexx_Tagger m = global::xP.Glob.MainForm;
			if (m.folderBrowserDialog == null)
				m.folderBrowserDialog = new FolderBrowserDialog();
			// The designer stops before making these, so they are null on the first run.
			m.barButtonItem13 = m.barButtonItem13 ?? new BarButtonItem();
			FieldInfo player = typeof(ProppFrexx_Tagger).GetField("dPlayer", All);
			if (player.GetValue(m) == null)
			{
				var mixer = new OutputMixer();
				// A 44100 Hz output mixer, started before the player is given it.
				mixer.MixerInit(new OutputDeviceConfig(DirectSound.DStdevicename, DriverModelType.WDM, 44100, true, false, false, 1, 0));
				mixer.MixerStart();
				typeof(ProppFrexx_Tagger).GetField("mixer", All).SetValue(m, mixer);
				player.SetValue(m, new DirectPlayer(mixer));
			}
		}

		// Each modal dialog that opens during a job gets the next answer (none left: Cancel).
		static void Answer()
		{
			// Forms hidden since the last tick are forgotten, so a dialog shown a second time
			// counts as new.
			answered.RemoveWhere(f => !f.Visible);
			// Only visible modal forms of this thread are answered. ToList is needed because
			// setting DialogResult closes forms while OpenForms is being read.
			foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal && !f.InvokeRequired && !answered.Contains(f)).ToList())
			{
				answered.Add(f);
				// With no answers left a dialog gets Cancel, so an unexpected dialog closes
				// instead of blocking the job.
				try { if (answers.Count > 0) answers.Dequeue()(f); else f.DialogResult = DialogResult.Cancel; }
				catch (Exception e) { dialogError = ExceptionDispatchInfo.Capture(e); f.DialogResult = DialogResult.Cancel; }
			}
		}

		static void Reply(DialogResult r) => answers.Enqueue(f => f.DialogResult = r);
		/// <summary>
		/// Pumps messages for a fixed time, whatever happens meanwhile.
		/// </summary>
		static void Pump(int ms) { for (DateTime end = DateTime.Now.AddMilliseconds(ms); DateTime.Now < end; Thread.Sleep(10)) Application.DoEvents(); }
		/// <summary>
		/// Waits at most 10 seconds and never throws on timeout.
		/// </summary>
		static void Until(Func<bool> done) { for (DateTime end = DateTime.Now.AddSeconds(10); !done() && DateTime.Now < end; Thread.Sleep(10)) Application.DoEvents(); }
		/// <summary>
		/// Depth first, each parent before its children.
		/// </summary>
		static IEnumerable<Control> Controls(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(Controls(x)));
		T Get<T>(string field) => (T)typeof(Explorer).GetField(field, All).GetValue(ex);
		/// <summary>
		/// Handlers get a null sender and null event args.
		/// </summary>
		void Click(string handler) => typeof(Explorer).GetMethod(handler, All).Invoke(ex, new object[] { null, null });
		TreeList Tree => Get<TreeList>("treeListFolders");
		string P(string name) => Path.Combine(dir, name);
		/// <summary>
		/// Null while the node's folder has not been listed, or the file is not shown in the tree.
		/// </summary>
		TreeListNode Node(string name) => Walk(Tree.Nodes).FirstOrDefault(n => ((FileSystemInfo)n[0]).FullName == P(name));
		static IEnumerable<TreeListNode> Walk(TreeListNodes nodes) => nodes.SelectMany(n => new[] { n }.Concat(Walk(n.Nodes)));
		/// <summary>
		/// The visible index is negative for a node that the filter hides.
		/// </summary>
		static bool Shown(TreeListNode n) => n.TreeList.GetVisibleIndexByNode(n) >= 0;
		/// <summary>
		/// A folder with no entries makes this wait the full 10 seconds.
		/// </summary>
		void Expand(string name) { Node(name).Expanded = true; Until(() => Node(name).Nodes.Count > 0); }
		/// <summary>
		/// The focused node is the first name. The selection holds only the given names, and the
		/// 400 ms pump lets the info panel follow the focus.
		/// </summary>
		void Focus(params string[] names) { Tree.FocusedNode = Node(names[0]); Tree.Selection.Clear(); foreach (var n in names) Tree.Selection.Add(Node(n)); Pump(400); }

		// A one-second PCM WAV (what the BASS stand-in decodes) with TAGs written by TagLib#.
		string Wav(string name, string artist = null, string title = null, string album = null)
		{
			string path = P(name);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			using (var w = new BinaryWriter(File.Create(path)))
			{
				// 44100 stereo 16-bit frames of 4 bytes each, giving byte rate 44100*4 = 176400
				// and block align 4. That is 176400 data bytes, and the RIFF size is 36 + 176400 =
				// 176436.
				int n = 44100;
				w.Write("RIFF".ToCharArray()); w.Write(36 + n * 4); w.Write("WAVEfmt ".ToCharArray()); w.Write(16); w.Write((short)1); w.Write((short)2);
				w.Write(44100); w.Write(44100 * 4); w.Write((short)4); w.Write((short)16); w.Write("data".ToCharArray()); w.Write(n * 4);
				// An amplitude of 8000 of 32767 at 0.06 radians per sample gives about 421 Hz
				// (44100*0.06/2π).
				for (int i = 0; i < n; i++) { short v = (short)(8000 * Math.Sin(i * 0.06)); w.Write(v); w.Write(v); }
			}
			// Without an artist, no TAG is written and the file stays a bare WAV.
			if (artist != null)
				using (var f = TagLib.File.Create(path)) { f.Tag.Performers = new[] { artist }; f.Tag.Title = title; f.Tag.Album = album; f.Save(); }
			return path;
		}

		/// <summary>
		/// Null while the writer holds the file, so Until keeps polling.
		/// </summary>
		static string Artist(string path) { try { using (var f = TagLib.File.Create(path)) return f.Tag.FirstPerformer; } catch (IOException) { return null; } }
		// The TAG writer's thread saves the files: each is read only once its write time has moved on (the writer has it open),
		// as a read while the writer opens a file makes its write fail; then until every file has its artist.
		static void UntilWritten(Action save, params (string File, string Artist)[] files)
		{
			// Taken before the save. A file whose write time never changes keeps Until waiting its
			// full 10 seconds.
			var before = files.Select(f => File.GetLastWriteTime(f.File)).ToList();
			save();
			Until(() => Enumerable.Range(0, files.Length).All(i => File.GetLastWriteTime(files[i].File) != before[i]) && files.All(f => Artist(f.File) == f.Artist));
		}
		static int Pictures(string path) { using (var f = TagLib.File.Create(path)) return f.Tag.Pictures.Length; }

		[Fact]
		public void ExplorerListsTagColumnsShowsInfoAndFiltersByDate()
		{
			Wav("A/Alpha - One.wav", "Alpha", "One", "Al");
			// Its write time lies before the date given to UpdateFilter below, so the filter hides
			// it.
			File.SetLastWriteTime(Wav("A/old.wav"), new DateTime(2001, 1, 1));
			File.WriteAllText(P("A/notes.txt"), "x");
			Run(() =>
			{
				Expand("A");
				Until(() => (string)Node("A/Alpha - One.wav")[Get<object>("treeListColumn15")] == "One");
				Assert.Equal("Alpha", Node("A/Alpha - One.wav")[Get<object>("treeListColumn16")]);
				// A non-audio file is listed only once ShowAllFiles is on.
				Assert.Null(Node("A/notes.txt"));
				Focus("A/Alpha - One.wav");
				Until(() => Get<Label>("label38").Text == "Al");
				Assert.Equal(P("A/Alpha - One.wav"), Get<Label>("label77").Text);
				// True hides files written before the date; false lifts the filter.
				ex.UpdateFilter(true, new DateTime(2010, 1, 1));
				Assert.False(Shown(Node("A/old.wav")));
				Assert.True(Shown(Node("A/Alpha - One.wav")));
				ex.UpdateFilter(false, DateTime.Now);
				Assert.True(Shown(Node("A/old.wav")));
				ex.ShowAllFiles = true;
				Until(() => Node("A/notes.txt") != null);
				Assert.NotNull(Node("A/notes.txt"));
			});
		}

		[Fact]
		public void CopyCutAndDeleteCarryTheSidecarFilesAndAskFirst()
		{
			string wav = Wav("A/x.wav");
			// The sidecar files that copy, cut and delete must carry along with x.wav.
			File.WriteAllText(wav + ".wf", "peaks");
			File.WriteAllText(wav + ".mad", "<meta/>");
			Directory.CreateDirectory(P("B/Sub"));
			// the move goes into the sibling whose name starts with another's
			Directory.CreateDirectory(P("B/Sub Backup"));
			Run(() =>
			{
				ex.AutoCollaps = false;
				Expand("A");
				Focus("A/x.wav");
				Click("OnItemCopy");
				Assert.Equal(new[] { wav }, (string[])Clipboard.GetDataObject().GetData(DataFormats.FileDrop));
				// CopyAll asks for its target through this dialog. The folder exists before the OK
				// answer is given.
				xP.Ga.MainForm.folderBrowserDialog.SelectedPath = P("C");
				Directory.CreateDirectory(P("C"));
				Reply(DialogResult.OK);
				Click("CopyAll");
				Until(() => File.Exists(P("C/x.wav.wf")));
				Assert.True(File.Exists(P("C/x.wav")) && File.Exists(P("C/x.wav.mad")));
				Expand("B");
				Expand("B/Sub Backup");
				Focus("A/x.wav");
				xP.Ga.MainForm.folderBrowserDialog.SelectedPath = P("B/Sub Backup");
				Reply(DialogResult.OK);
				Click("OnItemCut");
				Until(() => Node("B/Sub Backup/x.wav") != null);
				Assert.NotNull(Node("B/Sub Backup/x.wav"));
				Assert.False(File.Exists(wav));
				Assert.True(File.Exists(P("B/Sub Backup/x.wav.wf")) && File.Exists(P("B/Sub Backup/x.wav.mad")));
				Focus("B/Sub Backup/x.wav");
				// Cancel at the confirmation keeps the file; OK deletes the file and its tree
				// node.
				Reply(DialogResult.Cancel);
				Click("OnItemDelete");
				Assert.True(File.Exists(P("B/Sub Backup/x.wav")));
				Reply(DialogResult.OK);
				Click("OnItemDelete");
				Assert.False(File.Exists(P("B/Sub Backup/x.wav")));
				Assert.Null(Node("B/Sub Backup/x.wav"));
			});
		}

		[Fact]
		public void SelectionIsAddedToTheLibraryChosenInTheMenuAndEditTagsOpensAfterIt()
		{
			Wav("A/x.wav", "Alpha", "One", "Al");
			Wav("A/y.wav", "Beta", "Two", "Al");
			string m3u = P("lib.m3u");
			File.WriteAllText(m3u, "#EXTM3U\n");
			// The library is removed again in the finally block, so it does not stay in the global
			// list for later tests.
			Assert.True(global::xP.Glob.AddLibrary(m3u, "", 0, false, "", false, false, false, (MediaEntryType)(-1), false, false));
			try
			{
				Run(() =>
				{
					Expand("A");
					Focus("A/x.wav", "A/y.wav");
					// the cell menu as a person opens it: its closing comes after the library item's click
					var menu = (ContextMenuStrip)typeof(PopupMenu).GetProperty("Strip", All).GetValue(Get<PopupMenu>("popupMenu_Cell"));
					Func<ToolStripItemCollection, string, ToolStripMenuItem> item = (items, text) => items.OfType<ToolStripMenuItem>().Single(i => i.Text == text);
					menu.Show(Tree, Point.Empty);
					item(menu.Items, "Functions").ShowDropDown();
					item(item(menu.Items, "Functions").DropDownItems, "Add to Media Library").ShowDropDown();
					item(item(item(menu.Items, "Functions").DropDownItems, "Add to Media Library").DropDownItems, "lib (0)").PerformClick();
					Pump(300);
					MediaLibrary lib = global::xP.Glob.Libraries[m3u];
					Assert.Equal(new[] { P("A/x.wav"), P("A/y.wav") }, lib.Tracks.Select(t => t.Filename));
					Assert.True(lib.IsModified && xP.Ga.MainForm.MenuLibSave.Enabled);
					// the closed menu gave back Edit TAGs (Alt+2), which its opening disabled
					Assert.True(Get<BarItem>("OhK").Enabled);
					string opened = null;
					// The answer records which dialog opened and then cancels it.
					answers.Enqueue(f => { opened = f.GetType().Name; f.DialogResult = DialogResult.Cancel; });
					// OnKeyDown is invoked directly, so the tree's key handling runs without real
					// keyboard input.
					typeof(Control).GetMethod("OnKeyDown", All).Invoke(Tree, new object[] { new KeyEventArgs(Keys.Alt | Keys.D2) });
					Assert.Equal("TAGEditor", opened);
				});
			}
			finally { global::xP.Glob.RemoveLibrary(m3u); }
		}

		// The selection as the adding and dragging take it, sorted by the place in the folder and then by node: the first file
		// of a folder and the first of its subfolder are both kept.
		[Fact]
		public void SelectedFilesOfTwoFoldersAreAllTaken()
		{
			Wav("A/x.wav", "Alpha", "One", "Al");
			Wav("A/B/z.wav", "Beta", "Two", "Al");
			Run(() =>
			{
				Expand("A");
				Expand("A/B");
				Focus("A/x.wav", "A/B/z.wav");
				// Sort keeps both files even though each is the first of its own folder.
				Assert.Equal(new[] { P("A/x.wav"), P("A/B/z.wav") }, Tree.Selection.Sort().Select(n => ((FileSystemInfo)n[0]).FullName));
			});
		}

		[Fact]
		public void SaveAsPlaylistWritesTheSelectedFilesAndTheInfoPanelFollowsItsItem()
		{
			Wav("A/x.wav", "Alpha", "One", "Al"); Wav("A/y.wav"); Wav("A/z.wav", "Gamma", "Three", "Al");
			string m3u = P("x.m3u");
			Run(() =>
			{
				Expand("A");
				Focus("A/x.wav", "A/z.wav");
				// the main window's designer makes its dialog after the refused PeakMeter
				xP.Ga.MainForm.savePlaylistDialog = xP.Ga.MainForm.savePlaylistDialog ?? new SaveFileDialog();
				xP.Ga.MainForm.savePlaylistDialog.FileName = m3u;
				// Cancel in the save dialog writes no file.
				Reply(DialogResult.Cancel);
				Get<BarItem>("barButtonItem11").PerformClick();
				Assert.False(File.Exists(m3u));
				// the dialog shows the same window again: once it has closed
				Pump(400);
				// Save is pressed inside the dialog, so the dialog's own accept handling runs.
				answers.Enqueue(f => Controls(f).OfType<Button>().Single(b => b.Text == "Save").PerformClick());
				Get<BarItem>("barButtonItem11").PerformClick();
				using (MediaLibrary lib = MediaLibrary.Create(m3u))
				{
					Assert.True(lib.Load());
					Assert.Equal(new[] { P("A/x.wav"), P("A/z.wav") }, lib.Tracks.Select(t => t.Filename));
				}
				// The button toggles the info panel: the first click hides it and the second shows
				// it.
				Get<BarItem>("barButtonItem28").PerformClick();
				Assert.False(Get<Control>("panelControl1").Visible);
				Get<BarItem>("barButtonItem28").PerformClick();
				Assert.True(Get<Control>("panelControl1").Visible);
			});
		}

		[Fact]
		public void DeletingTwoSelectedRowsDeletesThoseTwoOnly()
		{
			Wav("A/a.wav"); Wav("A/b.wav"); Wav("A/sub/s.wav"); Wav("A/c.wav");
			Run(() =>
			{
				Expand("A");
				// The row order is taken from the tree, so the test does not depend on how the
				// tree sorts files and folders.
				string[] rows = Node("A").Nodes.Select(n => "A/" + ((FileSystemInfo)n[0]).Name).ToArray();
				// the focused row goes first: the focus then moves on to the next row, which is not selected
				Focus(rows[0], rows[2]);
				Reply(DialogResult.OK);
				Click("OnItemDelete");
				// Only rows 1 and 3 remain.
				Assert.Equal(new[] { P(rows[1]), P(rows[3]) }.OrderBy(f => f), Directory.GetFileSystemEntries(P("A")).OrderBy(f => f));
			});
		}

		[Fact]
		public void AlbumArtGoesIntoTheTagOrCoverFilesAndIsCleared()
		{
			string wav = Wav("A/x.wav", "Alpha", "One", "Al"), other = Wav("A/y.wav", "Beta", "Two", "Al");
			using (var bmp = new Bitmap(40, 40)) bmp.Save(P("cover.png"));
			Run(() =>
			{
				Expand("A");
				Focus("A/x.wav");
				Until(() => Get<Label>("label77").Text == wav);
				PopupMenu menu = Get<PopupMenu>("popupMenu_Cover");
				Func<string, BarItem> item = caption => menu.ItemLinks.Select(l => l.Item).Single(i => i.Caption == caption);
				// While checked, the picture goes into the file's TAG. While unchecked, it goes
				// into cover files in the folder.
				Get<BarCheckItem>("barCheckItem4").Checked = true;
				// The clipboard holds the image's path as text.
				Clipboard.SetText(P("cover.png"));
				item("Paste Image from Clipboard").PerformClick();
				Assert.Equal(1, Pictures(wav));
				// a track dragged from another window onto the cover of the focused one gives it its picture
				Focus("A/y.wav");
				Until(() => Get<Label>("label77").Text == other);
				typeof(Explorer).GetMethod("AlbumArt_DragDrop", All).Invoke(ex, new object[] { null, new DragEventArgs(new DataObject(DataDragSource.FormatId, new MediaEntry(wav, "x", TimeSpan.Zero)), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy) });
				Until(() => Pictures(other) == 1);
				Assert.Equal(1, Pictures(other));
				Focus("A/x.wav");
				Until(() => Get<Label>("label77").Text == wav);
				Reply(DialogResult.OK);
				item("FrontAlbumJpeg.jpg").PerformClick();
				// This item writes folder.jpg beside FrontAlbumJpeg.jpg.
				Assert.True(File.Exists(P("A/FrontAlbumJpeg.jpg")) && File.Exists(P("A/folder.jpg")));
				Reply(DialogResult.OK);
				item("<Album>.jpg").PerformClick();
				// The file is named after the track's album, "Al".
				Assert.True(File.Exists(P("A/Al.jpg")));
				Reply(DialogResult.OK);
				item("Clear Image").PerformClick();
				Assert.False(File.Exists(P("A/Al.jpg")) || File.Exists(P("A/folder.jpg")));
				// It is checked again before the second clear, so that clear goes to the TAG.
				Get<BarCheckItem>("barCheckItem4").Checked = true;
				item("Clear Image").PerformClick();
				Assert.Equal(0, Pictures(wav));
			});
		}

		[Fact]
		public void TagsFromFilenamePreviewsStepsAndSetsTheTags()
		{
			Wav("A/Zeta Group - Night Drive.wav");
			Wav("A/Omega - Day Ride.wav");
			var previews = new List<string>();
			Run(() =>
			{
				Expand("A");
				// the background TAG reading of the shown rows is over before the dialog sets the TAGs
				Until(() => Node("A/Omega - Day Ride.wav")[Get<object>("treeListColumn15")] as string == "Omega - Day Ride"
					&& Node("A/Zeta Group - Night Drive.wav")[Get<object>("treeListColumn15")] as string == "Zeta Group - Night Drive");
				Focus("A/Zeta Group - Night Drive.wav", "A/Omega - Day Ride.wav");
				answers.Enqueue(f =>
				{
					// The dialog's only ButtonEdit. Its "Down" button steps the preview on to the
					// next selected file.
					var file = Controls(f).OfType<DevExpress.XtraEditors.ButtonEdit>().Single();
					var preview = Controls(f).OfType<DevExpress.XtraEditors.ListBoxControl>().Single();
					previews.Add(string.Join("; ", preview.Items.Cast<object>()));
					Label next = Controls(file).OfType<Label>().Single(b => (string)((DevExpress.XtraEditors.Controls.EditorButton)b.Tag).Tag == "Down");
					typeof(Control).GetMethod("OnClick", All).Invoke(next, new object[] { EventArgs.Empty });
					previews.Add(string.Join("; ", preview.Items.Cast<object>()));
					Controls(f).OfType<Button>().Single(b => b.Text == "OK").PerformClick();
				});
				Click("OnItemTagsFromFilename");
				Assert.Equal(new[] { "Artist = 'Zeta Group'; Title = 'Night Drive'", "Artist = 'Omega'; Title = 'Day Ride'" }, previews);
				TreeListNode n = Node("A/Omega - Day Ride.wav");
				// Setting the TAGs checks the row.
				Assert.True(n.Checked);
				Assert.Equal("Day Ride", n[Get<object>("treeListColumn15")]);
				Assert.Equal("Omega", n[Get<object>("treeListColumn16")]);
				UntilWritten(() => Click("barSaveTagsTags_ItemClick"), (P("A/Omega - Day Ride.wav"), "Omega"), (P("A/Zeta Group - Night Drive.wav"), "Zeta Group"));
				Assert.Equal("Omega", Artist(P("A/Omega - Day Ride.wav")));
				Assert.Equal("Zeta Group", Artist(P("A/Zeta Group - Night Drive.wav")));
			});
		}

		[Fact]
		public void ArtistEditedInItsTreeCellIsSavedIntoTheFile()
		{
			string wav = Wav("A/x.wav", "Alpha", "One", "Al");
			Run(() =>
			{
				Expand("A");
				Until(() => Node("A/x.wav")[Get<object>("treeListColumn15")] as string == "One");
				Focus("A/x.wav");
				Tree.FocusedColumn = Get<DevExpress.XtraTreeList.Columns.TreeListColumn>("treeListColumn16");
				// F2 opens the cell editor on the focused column.
				typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Tree, new object[] { new KeyEventArgs(Keys.F2) });
				var editor = Tree.Controls.OfType<DevExpress.XtraEditors.BaseEdit>().Single();
				Assert.Equal("Alpha", editor.EditValue);
				editor.EditValue = "Omega";
				// Closing the editor commits its value to the node.
				Tree.CloseEditor();
				Assert.True(Node("A/x.wav").Checked);
				UntilWritten(() => Click("barSaveTagsTags_ItemClick"), (wav, "Omega"));
				Assert.Equal("Omega", Artist(wav));
			});
		}

		[Fact]
		public void FilenameFromTagsRenamesTheFilesItCanWithTheirTrackDataAndTheTreeFollows()
		{
			Wav("a.wav", "Alpha", "One", "Al");
			Wav("b.wav", "Beta", "Two", "Al");
			File.WriteAllText(P("a.wav.wf"), "peaks");
			File.WriteAllText(P("a.wav.mad"), "<meta/>");
			Run(() =>
			{
				ex.ShowFileInfo = true;
				Until(() => Node("a.wav")[Get<object>("treeListColumn15")] as string == "One" && Node("b.wav")[Get<object>("treeListColumn15")] as string == "Two");
				Focus("a.wav", "b.wav");
				answers.Enqueue(f =>
				{
					// b.wav vanishes while the dialog is open, so only a.wav can be renamed.
					File.Delete(P("b.wav"));
					Controls(f).OfType<Button>().Single(b => b.Text == "OK").PerformClick();
				});
				Click("OnItemFilenameFromTags");
				Until(() => Node("One [Alpha].wav") != null);
				// a.wav becomes "Title [Artist]", and both sidecar files follow the new name.
				Assert.Equal(new[] { "One [Alpha].wav", "One [Alpha].wav.mad", "One [Alpha].wav.wf" }, Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(f => f));
				Assert.Null(Node("a.wav"));
			});
		}

		[Theory]
		[InlineData("/m/Alpha Band - First Song.wav", "$artist - $title", "artist=Alpha Band|title=First Song")]
		[InlineData(@"C:\m\07 - Mr. X - It's (Live).mp3", "$track - $artist - $title", "track=07|artist=Mr. X|title=It's (Live)")]
		[InlineData("/m/Alpha - Beta.wav", "$artist - $foo", "artist=Alpha")]
		[InlineData("/m/NoDash.wav", "$artist - $title", "")]
		[InlineData("/m/a - b.wav", "artist - title", "")]
		[InlineData("/m/Alpha [Live] - Song.wav", "$artist [Live] - $title", "artist=Alpha|title=Song")]
		public void FilenameMacrosTakeTheNamePartBetweenFolderAndExtension(string file, string pattern, string expected)
		{
			var found = FileComparer.ParseFilenameByMacros(file, pattern);
			Assert.Equal(expected, string.Join("|", found.Select(kv => kv.Key + "=" + kv.Value)));
		}

		[Fact]
		public void FilenameMacrosSetTheEntryAndAnEmptyPatternLeavesIt()
		{
			var entry = new MediaEntry("/m/Zeta - Night.wav", "x", TimeSpan.Zero) { Artist = "Before" };
			// An empty pattern leaves the entry as it was.
			FileComparer.ResolveFilenameToTAGs(entry, "");
			Assert.Equal("Before", entry.Artist);
			FileComparer.ResolveFilenameToTAGs(entry, "$artist - $title");
			Assert.Equal("Zeta", entry.Artist);
			Assert.Equal("Night", entry.Title);
		}

		[Theory]
		[InlineData("%AB2035 (%AB2036)", "/m/A/One (Alpha).wav")]
		[InlineData("%AB2036/%AB2035", "/m/Alpha/One.wav")]
		[InlineData("/x/%AB2036", "/x/Alpha.wav")]
		[InlineData("%AB2035: %AB2036?", "/m/A/One- Alpha_.wav")]
		[InlineData("", null)]
		public void TagMacrosMakeTheNewFilename(string pattern, string expected)
		{
			var entry = new MediaEntry("/m/A/old.wav", "x", TimeSpan.Zero) { Title = "One", Artist = "Alpha" };
			Assert.Equal(expected, FileComparer.ResolveTAGsToFilename(entry, pattern));
		}
	}
}
