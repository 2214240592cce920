using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Un4seen.Bass.AddOn.Tags;
using Xunit;

namespace ProppFrexx.Tests
{
	// The tag jobs on WAV files made in a temp folder: the TAG editor, the track data in the tags and in <file>.mad, the
	// analysis. WAV is known as audio as after the start's BASS init (which registers BASS's formats; a second init fails).
	public class TagJobsTests : IDisposable
	{
		/// <summary>
		/// Set in the static constructor so it is in place before any test builds an entry.
		/// </summary>
		static TagJobsTests() { MediaEntry._audioExts[".wav"] = "*.wav"; }
		readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "pf-tags-" + Guid.NewGuid().ToString("N"))).FullName;

		public void Dispose() => Directory.Delete(dir, true);

		// A mono 22.05 kHz WAV: 'sound' gives the level of each sample (time in seconds); tagged by TagLib# when a title is given.
		string Wav(string name, double seconds, Func<double, double> sound, string title = null, string artist = null)
		{
			string f = Path.Combine(dir, name);
			// n samples at 22050 per second. 'sound' must stay within -1..1, because it is scaled
			// by 32767 into a short.
			int n = (int)(seconds * 22050);
			using (var w = new BinaryWriter(File.Create(f)))
			{
				w.Write(Encoding.ASCII.GetBytes("RIFF")); w.Write(36 + 2 * n); w.Write(Encoding.ASCII.GetBytes("WAVEfmt ")); w.Write(16);
				// The byte rate is 44100: 22050 Hz × 2 bytes, with block align 2 and 16 bits.
				w.Write((short)1); w.Write((short)1); w.Write(22050); w.Write(44100); w.Write((short)2); w.Write((short)16);
				w.Write(Encoding.ASCII.GetBytes("data")); w.Write(2 * n);
				for (int i = 0; i < n; i++) w.Write((short)(32767 * sound(i / 22050.0)));
			}
			if (title != null)
				using (var t = TagLib.File.Create(f)) { t.GetTag(TagLib.TagTypes.Id3v2, true).Title = title; t.Tag.Performers = new[] { artist }; t.Save(); }
			return f;
		}

		static double Tone(double t) => 0.5 * Math.Sin(2 * Math.PI * 440 * t);
		/// <summary>
		/// The duration passed is zero; the entry reads the real one from the file, and a missing
		/// file gives -1 s.
		/// </summary>
		static MediaEntry Entry(string f) => new MediaEntry(f, Path.GetFileNameWithoutExtension(f), TimeSpan.Zero);
		/// <summary>
		/// Private members are looked up by name. Renaming a designer field or handler makes the
		/// lookup return null, and the test then throws a NullReferenceException.
		/// </summary>
		static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
		static void Call(object o, string name, params object[] args) => o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, args);

		// The tag writer works in the background: waits until its queue is empty and its thread waits for more, then reads the file.
		static TagLib.File Written(string f)
		{
			var w = ProppFrexx_Tagger.TagWriter;
			// The private field "thread" of the writer's base class.
			var field = w.GetType().BaseType.GetField("thread", BindingFlags.Instance | BindingFlags.NonPublic);
			// Needs three idle readings in a row, 20 ms apart; any busy reading starts the count
			// over. After 500 rounds (about 10 s) it gives up and reads the file anyway.
			for (int idle = 0, i = 0; idle < 3 && i < 500; i++)
			{
				var th = (System.Threading.Thread)field.GetValue(w);
				idle = w.Count == 0 && (th == null || (th.ThreadState & System.Threading.ThreadState.WaitSleepJoin) != 0) ? idle + 1 : 0;
				System.Threading.Thread.Sleep(20);
			}
			// The caller disposes the returned file.
			return TagLib.File.Create(f);
		}

		[Fact]
		public void EditorShowsTheTagsAndTheFileInformation()
		{
			using (var ed = new TAGEditor(Entry(Wav("a.wav", 2, Tone, "Title A", "Artist A"))))
			{
				Assert.Equal("Title A", Field<TextEdit>(ed, "txtTitle").Text);
				Assert.Equal("Artist A", Field<TextEdit>(ed, "txtArtistTag").Text);
				Assert.Equal("Type: WAV - TAGs: ID3v2", Field<LabelControl>(ed, "Ps1").Text);
				// 22050 Hz × 16 bits × 1 channel = 352.8 kbps, shown as 353.
				Assert.StartsWith("WAV, 353 kbps, 22050 Hz, Mono\nDuration: 00:02", Field<LabelControl>(ed, "L5u").Text);
			}
		}

		// also: the event data TAG removed (right-click, its message answered; the options' auto save off) and saved alone is gone;
		// a cover saved to the TAG, then removed (Yes) in the same session, is gone
		[Fact]
		public void EditorSaveWritesTheTagsAndUndoShowsTheSavedOnes()
		{
			string f = Wav("a.wav", 2, Tone, "Old", "Someone");
			// rated, as the editor shows it: an unrated file's entry (not_rated) differs from the editor's "0" and is saved as changed
			using (var t = TagLib.File.Create(f)) { t.Tag.ProppFrexx = "<PFI/>"; t.Tag.Rating = 60; t.Save(); }
			bool autoSave = global::xP.Glob.Config.AutoSaveEventDataTAG;
			global::xP.Glob.Config.AutoSaveEventDataTAG = false;
			try
			{
				using (var ed = new TAGEditor(Entry(f)))
				using (var answer = new Timer { Interval = 200 })
				{
					ed.Show();
					// A WinForms timer ticks on the UI thread even while a message box runs its
					// modal loop, so each modal form is answered Yes within about 200 ms.
					answer.Tick += (s, e) => { foreach (Form m in Application.OpenForms.Cast<Form>().Where(x => x.Modal).ToArray()) m.DialogResult = DialogResult.Yes; };
					answer.Start();
					Call(ed, "OnEventDataTagButtonMouseUp", null, new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0));
					Call(ed, "BtnSave_Click", null, EventArgs.Empty);
					// After a save whose only change is the removal, the event data tag is gone.
					using (var t = Written(f)) Assert.Null(t.Tag.ProppFrexx);
					Field<TextEdit>(ed, "txtTitle").Text = "New Title";
					Field<TextEdit>(ed, "txtArtistTag").Text = "New Artist";
					Field<ComboBoxEdit>(ed, "ddRating").SelectedIndex = 4;
					Field<TextEdit>(ed, "txtMetadataBPM").Text = "123";
					Field<PictureEdit>(ed, "pboxCover").Image = new System.Drawing.Bitmap(20, 20);
					Field<DevExpress.XtraBars.BarCheckItem>(ed, "chkOverwriteTags").Checked = true;
					Call(ed, "BtnSave_Click", null, EventArgs.Empty);
					using (var t = Written(f))
					{
						Assert.Equal("New Title", t.Tag.Title);
						Assert.Equal("New Artist", t.Tag.FirstPerformer);
						Assert.Equal(123u, t.Tag.BeatsPerMinute);
						Assert.Equal("", t.Tag.PFRestrictions ?? "");
						Assert.Single(t.Tag.Pictures);
					}
					// The rating is checked through a freshly read entry.
					Assert.Equal("80", Entry(f).Rating);
					Field<DevExpress.XtraBars.BarCheckItem>(ed, "chkOverwriteTags").Checked = true;
					Call(ed, "OnRemoveCoverItemClick", null, null);
					Call(ed, "BtnSave_Click", null, EventArgs.Empty);
					answer.Stop();
					using (var t = Written(f)) Assert.Empty(t.Tag.Pictures);
					Field<TextEdit>(ed, "txtTitle").Text = "Unsaved";
					Call(ed, "BtnUndo_Click", null, EventArgs.Empty);
					// Undo goes back to the last saved values, not to the ones the editor opened
					// with.
					Assert.Equal("New Title", Field<TextEdit>(ed, "txtTitle").Text);
					ed.Close();
				}
			}
			finally { global::xP.Glob.Config.AutoSaveEventDataTAG = autoSave; }
		}

		[Fact]
		public void EditorAppliesAChangeToAllEntriesAndStepsThroughThem()
		{
			string a = Wav("a.wav", 2, Tone, "A", "X"), b = Wav("b.wav", 2, Tone, "B", "Y");
			using (var ed = new TAGEditor(new List<MediaEntry> { Entry(a), Entry(b) }))
			using (var answer = new Timer { Interval = 200 })
			{
				ed.Show();
				Field<ComboBoxEdit>(ed, "cboAlbum").Text = "Shared";
				Field<TextEdit>(ed, "txtTitle").Text = "First";
				// "apply to ALL entries?" - Yes
				answer.Tick += (s, e) => { foreach (Form m in Application.OpenForms.Cast<Form>().Where(x => x.Modal).ToArray()) m.DialogResult = DialogResult.Yes; };
				answer.Start();
				Call(ed, "BtnSave_Click", null, EventArgs.Empty);
				answer.Stop();
				// Only the album is applied to both entries; the title change stays on the entry
				// being edited.
				using (var t = Written(b)) Assert.Equal(new[] { "Shared", "B" }, new[] { t.Tag.Album, t.Tag.Title });
				using (var t = Written(a)) Assert.Equal(new[] { "Shared", "First" }, new[] { t.Tag.Album, t.Tag.Title });
				// Position 1 is the second entry, b.
				Field<DataNavigator>(ed, "navigatorTracks").Position = 1;
				Assert.Equal(b, Field<TextEdit>(ed, "txtFilename").Text);
				ed.Close();
			}
		}

		[Fact]
		public void TrackDataGoesToTheTagAndToTheMetaDataFileAndComesBack()
		{
			string f = Wav("a.wav", 4, Tone, "T", "A");
			MediaEntry e = Entry(f);
			e.CueIn = 0.5; e.CueOut = 3.5; e.Gain = 0.5f; e.Tempo = 2; e.ModeratorText = "Hello";
			e.Options = MediaEntryOptions.LoopEntry;
			e.AddVolumePoint(1.0, 0.25f);
			e.AddEventEntry(2.0, TrackEventType.TempoChange, 4f);
			// The metadata string goes into the entry's tag data first; SAVE_METADATA writes it
			// from there into the tag.
			e.TAGs.proppfrexx = e.SaveMetaDataToString(Encoding.UTF8, true, false);
			PlayerHelper.SaveTrackDataAsync(e, SaveMetaDataType.SAVE_METADATA);
			// This only waits for the background writer; the file is closed at once.
			Written(f).Dispose();
			MediaEntry r = Entry(f);
			// Cue points, gain, tempo, text, one volume point and one event entry all come back.
			Assert.Equal(new object[] { 0.5, 3.5, 0.5f, 2f, "Hello", 1, 1 }, new object[] { r.CueIn, r.CueOut, r.Gain, r.Tempo, r.ModeratorText, r.GetVolumePointCount(false), r.GetEventEntryCount() });
			// the options go into the tag only when the settings ask for them (TrackTAGOptions), into the metadata file always
			Assert.Equal(MediaEntryOptions.None, r.Options);
			Assert.True(e.SaveMetaDataToFile(true));
			Assert.False(e.SaveMetaDataToFile(false));
			// With the tag's data removed, the entry has no cue-in (-1) until the .mad file is
			// read.
			using (var t = TagLib.File.Create(f)) { t.Tag.ProppFrexx = null; t.Save(); }
			r = Entry(f);
			Assert.Equal(-1, r.CueIn);
			Assert.True(r.ReadMetaDataFromFile(r.TAGs));
			Assert.Equal(new object[] { 0.5, MediaEntryOptions.LoopEntry, "Hello" }, new object[] { r.CueIn, r.Options, r.ModeratorText });
			Assert.True(r.RemoveMetaDataFile());
			Assert.False(File.Exists(f + ".mad"));
			Assert.False(r.ReadMetaDataFromFile(r.TAGs));
		}

		/// <summary>
		/// Each flag writes only its own part: SAVE_NONE writes nothing, SAVE_BPM only the BPM, and
		/// SAVE_TAGs the title but not the BPM. An absent ReplayGain reads as NaN.
		/// </summary>
		[Theory]
		[InlineData(SaveMetaDataType.SAVE_NONE, "Old", 0u, double.NaN)]
		[InlineData(SaveMetaDataType.SAVE_BPM, "Old", 99u, double.NaN)]
		[InlineData(SaveMetaDataType.SAVE_TAGs | SaveMetaDataType.SAVE_REPLAYGAIN, "New", 0u, -5.0)]
		public void SaveFlagsChooseWhatIsWritten(SaveMetaDataType what, string title, uint bpm, double gain)
		{
			string f = Wav("a.wav", 1, Tone, "Old", "A");
			TAG_INFO tags = Entry(f).TAGs;
			tags.title = "New"; tags.bpm = "99"; tags.replaygain_track_gain = -5f;
			Assert.True(TAGHelper.SaveTagInfo(tags, f, what));
			using (var t = TagLib.File.Create(f))
				Assert.Equal(new object[] { title, bpm, gain }, new object[] { t.Tag.Title, t.Tag.BeatsPerMinute, Math.Round(t.Tag.ReplayGainTrackGain, 2) });
		}

		// the entry keeps a token field's values joined by '|' (duplicates removed); the writer gives them back as separate genres
		[Fact]
		public void GenresReadAndAddedAreWrittenAsSeparateGenres()
		{
			string f = Wav("a.wav", 1, Tone, "T", "A");
			using (var t = TagLib.File.Create(f)) { t.Tag.Genres = new[] { "Rock", "Pop" }; t.Save(); }
			MediaEntry e = Entry(f);
			// Added with ';'. "rock" matches "Rock" ignoring case and is dropped, so the first
			// spelling and the order are kept.
			e.Genre += ";rock;Jazz";
			Assert.True(TAGHelper.SaveTagInfo(e.TAGs, f, SaveMetaDataType.SAVE_TAGs));
			using (var t = TagLib.File.Create(f)) Assert.Equal(new[] { "Rock", "Pop", "Jazz" }, t.Tag.Genres);
		}

		[Fact]
		public void ReplayGainOutOfRangeOrResetIsNoneAndLeavesTheFile()
		{
			string f = Wav("a.wav", 1, Tone, "T", "A");
			MediaEntry e = Entry(f);
			// -6 dB as a linear level, about 0.501.
			e.ReplayGain = (float)Un4seen.Bass.Utils.DBToLevel(-6, 1);
			e.ReplayGainPeak = 0.5f;
			PlayerHelper.SaveTrackDataAsync(e, SaveMetaDataType.SAVE_REPLAYGAIN);
			using (var t = Written(f)) Assert.Equal(new[] { -6.0, 0.5 }, new[] { Math.Round(t.Tag.ReplayGainTrackGain, 2), t.Tag.ReplayGainTrackPeak });
			Assert.Equal(-6.0, Math.Round(Un4seen.Bass.Utils.LevelToDB(Entry(f).ReplayGain, 1), 2));
			e.ReplayGain = (float)Un4seen.Bass.Utils.DBToLevel(70, 1);
			e.ReplayGainPeak = 2.5f;
			// Both values are out of range here, and both read back as -1 (none) at once.
			Assert.Equal(new[] { -1f, -1f }, new[] { e.ReplayGain, e.ReplayGainPeak });
			PlayerHelper.SaveTrackDataAsync(e, SaveMetaDataType.SAVE_REPLAYGAIN);
			// Saving none removes the values from the tag, and TagLib reads absent ones as NaN.
			using (var t = Written(f)) Assert.Equal(new[] { double.NaN, double.NaN }, new[] { t.Tag.ReplayGainTrackGain, t.Tag.ReplayGainTrackPeak });
			Assert.Equal(-1f, Entry(f).ReplayGain);
		}

		[Fact]
		public void AnalysisFindsTheBeatTheReplayGainAndTheCuePointsAndSavesThem()
		{
			// 2 s silence, then 26 s of clicks at 120 BPM (a 1 kHz burst of 50 ms every half second)
			string f = Wav("beat.wav", 28, t => t < 2 || (t - 2) % 0.5 > 0.05 ? 0 : 0.7 * Math.Sin(2 * Math.PI * 1000 * t));
			MediaEntry e = Entry(f);
			float bpm = PlayerHelper.GetFileBPM(f), peak = 0;
			Assert.InRange(bpm, 119f, 121f);
			float gain = PlayerHelper.GetReplayGain(f, ref peak);
			// The peak is the click amplitude, 0.7.
			Assert.InRange(peak, 0.69f, 0.71f);
			PlayerHelper.AutomaticCuePointDetection(e, null, 0, true, false);
			// The cue-in lands near the end of the 2 s of silence.
			Assert.InRange(e.CueIn, 1.5, 2.5);
			Assert.InRange(e.CueOut, 25.0, 28.0);
			e.BPM = bpm; e.ReplayGain = gain; e.ReplayGainPeak = peak;
			e.TAGs.proppfrexx = e.SaveMetaDataToString(Encoding.UTF8, true, false);
			PlayerHelper.SaveTrackDataAsync(e, SaveMetaDataType.SAVE_BPM | SaveMetaDataType.SAVE_REPLAYGAIN | SaveMetaDataType.SAVE_METADATA);
			Written(f).Dispose();
			MediaEntry r = Entry(f);
			// Read back from the tag and rounded: the BPM to whole beats, the gain to one decimal.
			Assert.Equal(new object[] { 120.0, e.CueIn, Math.Round(gain, 1) }, new object[] { Math.Round(r.BPM), r.CueIn, Math.Round(r.ReplayGain, 1) });
			// a track shorter than the mixing's no-fading length gets no automatic cue points
			MediaEntry shortOne = Entry(Wav("short.wav", 8, t => t < 2 ? 0 : Tone(t)));
			PlayerHelper.AutomaticCuePointDetection(shortOne, null, 0, true, false);
			// -1 means no cue point.
			Assert.Equal(-1, shortOne.CueIn);
		}

		[Fact]
		public void AMissingFileIsRefused()
		{
			string f = Path.Combine(dir, "gone.wav");
			MediaEntry e = Entry(f);
			Assert.Equal(TimeSpan.FromSeconds(-1), e.Duration);
			// For a missing file, each call returns its failure value instead of throwing.
			// Removing an absent .mad file still returns true.
			Assert.False(TAGHelper.SaveTagInfo(new TAG_INFO(f), f, SaveMetaDataType.SAVE_TAGs));
			Assert.Equal(-1f, PlayerHelper.GetFileBPM(f));
			PlayerHelper.AutomaticCuePointDetection(e, null, 0, true, false);
			Assert.Equal(-1, e.CueIn);
			Assert.False(e.ReadMetaDataFromFile(e.TAGs));
			Assert.True(e.RemoveMetaDataFile());
		}

		[Fact]
		public void EditorRemovesTheBwfAndCartChunksOfAWav()
		{
			string f = Path.Combine(dir, "bc.wav");
			using (var w = new BinaryWriter(File.Create(f)))
			{
				// RIFF size: 4 ("WAVE") + 24 (fmt header and 16 bytes) + 610 (bext 8 + 602) + 2056
				// (cart 8 + 2048) + 12 (data 8 + 4) = 2706.
				w.Write(Encoding.ASCII.GetBytes("RIFF")); w.Write(4 + 24 + 610 + 2056 + 12); w.Write(Encoding.ASCII.GetBytes("WAVEfmt ")); w.Write(16);
				w.Write((short)1); w.Write((short)1); w.Write(22050); w.Write(44100); w.Write((short)2); w.Write((short)16);
				w.Write(Encoding.ASCII.GetBytes("bext")); w.Write(602); w.Write(new byte[602]);
				w.Write(Encoding.ASCII.GetBytes("cart")); w.Write(2048); w.Write(new byte[2048]);
				// Four data bytes, which are two silent 16-bit samples.
				w.Write(Encoding.ASCII.GetBytes("data")); w.Write(4); w.Write(0);
			}
			using (var ed = new TAGEditor(Entry(f)))
			{
				// Removing the ID3v1 and ID3v2 tags through the editor is what is expected to drop
				// the bext and cart chunks.
				Call(ed, "barButtonItemRemoveId3v1_ItemClick", null, null);
				Call(ed, "barButtonItemRemoveId3v2_ItemClick", null, null);
			}
			// The whole file is read as ASCII, so a chunk ID anywhere in it is found.
			string chunks = Encoding.ASCII.GetString(File.ReadAllBytes(f));
			Assert.DoesNotContain("bext", chunks);
			Assert.DoesNotContain("cart", chunks);
		}
	}
}
