using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using xP;
using Xunit;

namespace ProppFrexx.Tests
{
	// The Tagger's and the player's starts share Glob, the BASS stand-in and the settings folders: one after the other.
	[CollectionDefinition("Start")]
	public class StartCollection { }

	[Collection("Start")]
	public class TaggerStartTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so each test gets its own empty temp folder,
		/// and Dispose deletes it with everything in it.
		/// </summary>
		readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "pf-start-" + Guid.NewGuid().ToString("N"))).FullName;

		public void Dispose() => Directory.Delete(dir, true);

		// Runs a start that ends in a modal dialog (ErrorDialog, message box), answers it and gives back its text.
		internal static string AnsweringDialogs(Action start)
		{
			var shown = new StringBuilder();
			// A WinForms timer ticks from the message loop, and a modal dialog runs its own loop,
			// so the ticks still come while start() is blocked inside ShowDialog.
			using (var t = new Timer { Interval = 200 })
			{
				t.Tick += (s, e) =>
				{
					// Setting DialogResult closes the form and changes OpenForms, so the list is
					// copied before the loop.
					foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
					{
						// The text comes from the dialog's first control only.
						shown.Append(f.Controls.Cast<Control>().First().Text);
						f.DialogResult = DialogResult.OK;
					}
				};
				t.Start();
				start();
			}
			// Any exit code the start set is cleared so that it does not become the test process's
			// exit code.
			Environment.ExitCode = 0;
			return shown.ToString();
		}

		// Keeps the files as they are (or absent) around a run that writes them in the settings folder.
		internal static void Keeping(Action run, params string[] files)
		{
			// Null marks a file that did not exist, and such a file is deleted afterwards instead
			// of written back.
			var kept = files.ToDictionary(f => f, f => File.Exists(f) ? File.ReadAllBytes(f) : null);
			try { run(); }
			finally
			{
				foreach (KeyValuePair<string, byte[]> k in kept)
					if (k.Value == null) File.Delete(k.Key); else File.WriteAllBytes(k.Key, k.Value);
			}
		}

		static string Settings(string name) => Path.Combine(ProppFrexx_Tagger.AppUserRootDirectory, name);

		[Fact]
		public void MainFormWithAStartFolderIsRefusedByTheLicenceCheckAndLogged()
		{
			string log = Settings("errors.log");
			// The constructor replaces Glob.MainForm, so later tests get the earlier one back.
			ProppFrexx_Tagger saved = Glob.MainForm;
			try
			{
				Keeping(() =>
				{
					// Only the part of the log this run appends is checked: a 300-byte log means
					// reading from offset 300.
					long before = File.Exists(log) ? new FileInfo(log).Length : 0;
					string shown = AnsweringDialogs(() => new ProppFrexx_Tagger(new Arguments(new[] { dir })));
					Assert.StartsWith("System.ComponentModel.LicenseException", shown);
					string logged = File.ReadAllText(log).Substring((int)before);
					Assert.Contains("Exception Type: System.ComponentModel.LicenseException", logged);
					Assert.Contains("PeakMeter..ctor", logged);
				}, log);
			}
			finally { Glob.MainForm = saved; }
		}

		[Theory]
		[InlineData("-Diagnostic", "Diagnostic", "true", "")]
		[InlineData("/Diagnostic", "Diagnostic", "true", "")]
		[InlineData("-StartDir=music", "StartDir", "music", "")]
		[InlineData("/StartDir:'music'", "StartDir", "music", "")]
		[InlineData("-StartDir|music", "StartDir", "music", "")]
		[InlineData("music|-NOAUTOPLAY", "NOAUTOPLAY", "true", "music")]
		[InlineData("<dir>|-NOAUTOPLAY", "NOAUTOPLAY", "true", "<dir>")]
		[InlineData("-StartDir|<dir>", "StartDir", "<dir>", "")]
		public void ArgumentsTellSwitchesValuesAndPositionals(string args, string key, string value, string positional)
		{
			// '|' splits one InlineData string into separate argv entries, and <dir> becomes the
			// real temp folder, which exists.
			var a = new Arguments(args.Replace("<dir>", dir).Split('|'));
			Assert.Equal(value.Replace("<dir>", dir), a[key]);
			Assert.Equal(positional.Replace("<dir>", dir), string.Join("|", a.Options));
		}

		[Fact]
		public void ProfileRoundTripsItsValuesAndGivesDefaultsForMissingOnes()
		{
			string file = Path.Combine(dir, "p.xml");
			var p = new ProfileConfig(file);
			// Reading a missing entry gives the default and does not create the file.
			Assert.Equal(42, p.GetValue("S", "Missing", 42));
			Assert.False(File.Exists(file));
			var when = new DateTime(2026, 5, 4, 3, 2, 1);
			p.BeginSave();
			p.SetValue("S", "Int", 7);
			p.SetValue("S", "Float", 1.5f);
			p.SetValue("S", "Bool", true);
			p.SetValue("S", "Date", when);
			p.SetValue("S", "Gone", "x");
			p.SetValue("T", "Text", "a & <b>");
			// Between BeginSave and EndSave nothing reaches the disk.
			Assert.False(File.Exists(file));
			p.EndSave();
			// Changes after EndSave are written straight away: the reload sees neither "Gone" nor
			// section "T".
			p.SetValue("S", "Gone", null);
			p.RemoveSection("T");
			var r = new ProfileConfig(file);
			Assert.Equal(7, r.GetValue("S", "Int", 0));
			Assert.Equal(1.5f, r.GetValue("S", "Float", 0f));
			Assert.True(r.GetValue("S", "Bool", false));
			Assert.Equal(when, r.GetValue("S", "Date", DateTime.MinValue));
			Assert.Equal(new[] { "Int", "Float", "Bool", "Date" }, r.GetEntryNames("S"));
			Assert.False(r.HasSection("T"));
			// A value stored as a bool is not converted to int, so the default comes back.
			Assert.Equal(-1, r.GetValue("S", "Bool", -1));
		}

		[Fact]
		public void ConfigLoadsDefaultsThenTheChangedValuesItSaved()
		{
			string file = Path.Combine(dir, "ProppFrexx_Tagger.xml");
			var c = new PFConfig(file);
			c.LoadConfig();
			int buffer = c.AUDIO_BufferLength, period = c.AUDIO_UpdatePeriod;
			// The reload below only sees these changes if the setter or AddMRUFolders writes the
			// file.
			c.AUDIO_BufferLength = buffer + 200;
			c.AddMRUFolders("/music/a");
			c.AddMRUFolders("/music/b");
			var r = new PFConfig(file);
			r.LoadConfig();
			Assert.Equal(buffer + 200, r.AUDIO_BufferLength);
			Assert.Equal(period, r.AUDIO_UpdatePeriod);
			// The most recent folder comes first.
			Assert.Equal(new[] { "/music/b", "/music/a" }, r.MRUFolders);
			// The library file takes the config file's name and folder.
			Assert.Equal(Path.Combine(dir, "ProppFrexx_Tagger.mlb"), r.ConfigFileMediaLib);
		}

		[Fact]
		public void InitBassFindsTheStandInDeviceAndLoadsTheMixerSettingsClosingSaved()
		{
			string profile = Settings("_mixerprofile.xml");
			ProppFrexx_Tagger saved = Glob.MainForm;
			MixerSetting setting = MixerSettings.MyMixerSetting;
			try
			{
				Keeping(() =>
				{
					// The start runs first to set up Glob, and its dialogs are answered.
					AnsweringDialogs(() => new ProppFrexx_Tagger(new Arguments(null)));
					MixerSettings.MyMixerSetting = new MixerSetting { _dsp1File = "eq.dll", _dsp1Program = 3 };
					MixerSettings.Save(new ProfileConfig(profile));
					MixerSettings.MyMixerSetting = new MixerSetting();
					bool ok = false;
					Assert.Equal("", AnsweringDialogs(() => ok = Glob.InitBass()));
					Assert.True(ok);
					Assert.Equal(3, MixerSettings.MyMixerSetting._dsp1Program);
					Assert.Equal("eq.dll", MixerSettings.MyMixerSetting._dsp1File);
					Assert.Contains("|*.wav", Glob.SupportedFileFilter);
					Assert.True(new MediaEntry(Path.Combine(dir, "a.wav"), "a", TimeSpan.Zero).IsAudioFile);
				}, profile, Settings("errors.log"));
			}
			finally
			{
				Glob.MainForm = saved;
				MixerSettings.MyMixerSetting = setting;
			}
		}

		[Theory]
		[InlineData("zz-elsewhere/list.m3u", false)]
		[InlineData("lists/list.m3u", true)]
		public void LibraryPathsSurviveTheSaveAndReloadForm(string name, bool inProgramFolder)
		{
			string start = Application.StartupPath;
			// A path outside the program folder: with "/opt/pf" as the start folder this gives
			// "/ozz-elsewhere/list.m3u".
			string path = inProgramFolder ? Path.Combine(start, name) : start.Substring(0, 2) + name;
			Assert.Equal(path, Glob.ExpandPath(Glob.MakeAppRelativePath(path)));
		}
	}
}
