using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Audio.Runtime;
using ProppFrexx.UI;
using Xunit;
using static ProppFrexx.Tests.TaggerStartTests;

namespace ProppFrexx.Tests
{
	/// <summary>
	/// The tests in this collection are never run in parallel with each other; this class writes
	/// into the user settings folder.
	/// </summary>
	[Collection("Start")]
	public class PlayerStartTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new instance per test, so each test gets its own temp folder, which
		/// Dispose removes recursively.
		/// </summary>
		readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "pf-player-" + Guid.NewGuid().ToString("N"))).FullName;

		public void Dispose() => Directory.Delete(dir, true);

		/// <summary>
		/// A file in the real user settings folder, not in the temp folder.
		/// </summary>
		static string Settings(string name) => Path.Combine(PFLPlayer.AppUserRootDirectory, name);

		[Fact]
		public void PlayerAsMainStartsItWithAFileIsRefusedByTheLicenceCheckAndReported()
		{
			string wav = Path.Combine(dir, "a.wav"), log = Settings("Error.log");
			// An empty file is enough, since the player is expected to be refused by the licence
			// check.
			File.WriteAllBytes(wav, new byte[0]);
			Keeping(() =>
			{
				Assert.True(AppRuntime.InitializeAudio());
				Assert.StartsWith("All supported Audio Files (*.wav)|*.wav|", AppRuntime.SupportedFileFilter);
				var mixer = new OutputMixer();
				mixer.MixerInit(new OutputDeviceConfig(DirectSound.DStdevicename, DriverModelType.WDM, 44100, true, false, false, 1, 0));
				// The finally stops the mixer even when an assertion fails.
				mixer.MixerStart();
				try
				{
					var ex = Assert.Throws<LicenseException>(() => new PFLPlayer(mixer, new Arguments(new[] { wav, "-NOAUTOPLAY" })));
					Assert.Equal(typeof(AVFader), ex.LicensedType);
					// The report's text starts with the exception type, and the same error is
					// written to Error.log, which is checked next.
					Assert.StartsWith("System.ComponentModel.LicenseException", AnsweringDialogs(() => PFLPlayer.ReportException(ex)));
					Assert.Contains("Error Type: System.ComponentModel.LicenseException", File.ReadAllText(log));
				}
				finally { mixer.MixerStop(); }
			}, log);
		}

		[Fact]
		public void TokenListsRoundTripThroughTheirOwnFilesAndGenresHaveDefaults()
		{
			var lists = new (string file, Action<string[]> set, Func<string[]> get, Action save, Action load)[]
			{
				("GenreList.txt", AppRuntime.SetSettingLines, AppRuntime.GetSettingLines, AppRuntime.SaveSettings, AppRuntime.LoadSettings),
				("GroupingList.txt", AppRuntime.SetHistoryLines, AppRuntime.GetHistoryLines, AppRuntime.SaveHistory, AppRuntime.LoadHistory),
				("MoodList.txt", AppRuntime.SetFavoriteLines, AppRuntime.GetFavoriteLines, AppRuntime.SaveFavorites, AppRuntime.LoadFavorites),
				("StyleList.txt", AppRuntime.SetBlockedLines, AppRuntime.GetBlockedLines, AppRuntime.SaveBlocked, AppRuntime.LoadBlocked),
				("EnergyList.txt", AppRuntime.SetRecentLines, AppRuntime.GetRecentLines, AppRuntime.SaveRecent, AppRuntime.LoadRecent),
			};
			// The current lists are saved here and put back at the end, because setting and
			// loading replace the process-wide lists.
			string[][] saved = lists.Select(l => l.get()).ToArray();
			Keeping(() =>
			{
				// With no GenreList.txt and a null list, loading falls back to the built-in
				// genres.
				File.Delete(Settings("GenreList.txt"));
				lists[0].set(null);
				lists[0].load();
				Assert.Contains("A Cappella", lists[0].get());
				foreach (var l in lists)
				{
					// Each list gets its own file name as the first token, so a list saved to or
					// read from the wrong file fails the comparison. The spaced and non-ASCII
					// tokens test the splitting and the text encoding.
					l.set(new[] { l.file, "two words", "Ünïcode" });
					l.save();
					// Cleared so that the next load has to come from the file.
					l.set(null);
				}
				foreach (var l in lists)
				{
					l.load();
					Assert.Equal(new[] { l.file, "two words", "Ünïcode" }, l.get());
					// The file holds exactly one token per line and nothing else.
					Assert.Equal(l.get(), File.ReadAllLines(Settings(l.file)));
				}
			}, lists.Select(l => Settings(l.file)).ToArray());
			for (int i = 0; i < lists.Length; i++)
				lists[i].set(saved[i]);
		}

		/// <summary>
		/// An empty name gives "unknown". '/', ':' and '\\' become '-'; '?', '*' and '|' become
		/// '_'; '&lt;' and '&gt;' become '(' and ')'; '"' becomes '\''. With allChars true, the '.'
		/// of "Mr." becomes '_' and the extension is appended. "Song.WAV" already ends in ".wav"
		/// ignoring case, so it is kept as it is.
		/// </summary>
		[Theory]
		[InlineData("", false, null, "unknown")]
		[InlineData("a/b:c?*|<d>\"e\\f.mp3", false, null, "a-b-c___(d)'e-f.mp3")]
		[InlineData("Mr. X/Y", true, ".wav", "Mr_ X-Y.wav")]
		[InlineData("Song.WAV", false, ".wav", "Song.WAV")]
		public void FileNamesAreSanitised(string name, bool allChars, string extension, string expected)
		{
			Assert.Equal(expected, AppRuntime.SanitizeFileName(name, allChars, extension));
		}

		[Fact]
		public void RootRelativePathDropsTheRoot()
		{
			string file = Path.Combine(dir, "a.wav");
			// Substring(1) assumes the temp path starts with a one-character root such as "/".
			Assert.Equal(file.Substring(1), AppRuntime.MakeRootRelativePath(file));
		}
	}
}
