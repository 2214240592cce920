using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Audio.Runtime;
using DevExpress.XtraEditors;
using Un4seen.Bass;
using Xunit;

namespace ProppFrexx.Tests
{
	// Jobs 22 to 27: prelisten, quick monitor, output mixer and meter, web research, options, about and help.
	public class OutputAndOptionsTests : IDisposable
	{
		/// <summary>
		/// xUnit makes a new instance for each test, so every test gets its own folder.
		/// </summary>
		readonly string dir = Path.Combine(Path.GetTempPath(), "pfout-" + Guid.NewGuid().ToString("N"));

		public OutputAndOptionsTests()
		{
			Directory.CreateDirectory(dir);
		}

		public void Dispose()
		{
			Directory.Delete(dir, true);
		}

		// A stereo 8 kHz 16-bit tone (4 kHz) of the given peak level.
		string Wav(string name, int seconds, double level)
		{
			string path = Path.Combine(dir, name);
			// Four bytes per stereo frame, so 25 s gives 8000 * 25 * 4 = 800,000 bytes, or 200,000
			// frames.
			int bytes = 8000 * seconds * 4;
			using (BinaryWriter w = new BinaryWriter(File.Create(path)))
			{
				w.Write(0x46464952); w.Write(36 + bytes); w.Write(0x45564157); w.Write(0x20746d66); w.Write(16);
				// Byte rate 32000 = 8000 Hz * 2 channels * 2 bytes, and block align 4 is one
				// stereo frame.
				w.Write((short)1); w.Write((short)2); w.Write(8000); w.Write(32000); w.Write((short)4); w.Write((short)16);
				w.Write(0x61746164); w.Write(bytes);
				for (int i = 0; i < bytes / 4; i++)
				{
					// The sign flips on every frame, so the tone is half the sample rate. Its peak
					// is level * 32767, for example 0.5 gives half scale, which the meter checks.
					short v = (short)(level * (i % 2 == 0 ? 32767 : -32767));
					w.Write(v); w.Write(v);
				}
			}
			return path;
		}

		// The audio start of the PFL player (no main window needed) and a started output mixer on the default device.
		static OutputMixer Mixer()
		{
			Assert.True(AppRuntime.InitializeAudio());
			OutputMixer mixer = new OutputMixer();
			mixer.MixerInit(new OutputDeviceConfig(DirectSound.DStdevicename, DriverModelType.WDM, 44100, true, false, false, 1, 0));
			mixer.MixerStart();
			return mixer;
		}

		/// <summary>
		/// GetField returns null for an unknown name, so a renamed control makes this throw
		/// NullReferenceException.
		/// </summary>
		static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

		[Fact]
		public void PrelistenPlayerStopsAtItsLicenceCheck()
		{
			OutputMixer mixer = Mixer();
			Assert.Throws<LicenseException>(() => new PFLPlayer(mixer, new Arguments(null)));
			mixer.MixerStop();
		}

		[Fact]
		public void QuickMonitorPlaysPausesSeeksEndsAndEjects()
		{
			OutputMixer mixer = Mixer();
			DirectPlayer player = new DirectPlayer(mixer);
			ManualResetEvent ended = new ManualResetEvent(false);
			player.OnTrackEnd += (s, e) => ended.Set();
			player.Track = new MediaEntry(Wav("mon.wav", 25, 0.5), "mon", TimeSpan.FromSeconds(-1));
			Assert.True(player.HasSource && player.IsPlayingPaused);
			Assert.Equal(25, player.TrackLengthSeconds, 2);
			player.MONStart(true);
			Thread.Sleep(400);
			Assert.False(player.IsPlayingPaused);
			double pos = player.TrackPositionSeconds;
			Assert.InRange(pos, 0.2, 2);
			Assert.Equal(25 - pos, player.RemainingTime, 0);
			player.MONPause(false);
			pos = player.TrackPositionSeconds;
			Thread.Sleep(200);
			Assert.Equal(pos, player.TrackPositionSeconds);
			player.MONFastFwd();
			Assert.Equal(pos + 10, player.TrackPositionSeconds, 2);
			// Two rewinds from about pos + 10 must land exactly on 0, so rewinding stops at the
			// start rather than going negative.
			player.MONFastRwd();
			player.MONFastRwd();
			Assert.Equal(0, player.TrackPositionSeconds);
			// Seeks to 0.2 s before the end, so OnTrackEnd can fire well inside the 5 s wait
			// below.
			player.TrackPosition = Bass.BASS_ChannelSeconds2Bytes(player.MixerSourceStream, 24.8);
			player.MONPlay();
			Assert.True(ended.WaitOne(5000));
			Thread.Sleep(200);
			// At the end the player is back in its paused state at position 0 and still holds the
			// track; only MONStop ejects it.
			Assert.True(player.IsPlayingPaused);
			Assert.Equal(0, player.TrackPositionSeconds);
			player.MONStop(true);
			Assert.Null(player.Track);
			Assert.False(player.HasSource);
			Assert.Empty(mixer.MixerSources);
			mixer.MixerStop();
		}

		[Fact]
		public void OutputMixerTakesASourceOnceAndMetersThePlayingTrack()
		{
			OutputMixer mixer = Mixer();
			Assert.True(mixer.IsMixerPlaying);
			int source = PlayerHelper.CreateSourceStream(Wav("level.wav", 5, 0.5), true);
			Assert.True(mixer.AddMixerSource(source, false));
			// The same source handle is taken only once, so a second add returns false.
			Assert.False(mixer.AddMixerSource(source, false));
			mixer.Volume = 2f;
			// Volume is clamped to 1.
			Assert.Equal(1f, mixer.Volume);
			// the level meter's effect on the mixer stream, as LevelMeter_Start sets it and UpdatePLM reads it
			int plm = Bass.BASS_ChannelSetFX(mixer.MixerStream, (BASSFXType)0x20420, 0);
			Thread.Sleep(300);
			Un4seen.Bass.AddOn.Nfx.BASS_NFX_PLM peaks = new Un4seen.Bass.AddOn.Nfx.BASS_NFX_PLM(2);
			Assert.True(Bass.BASS_FXGetParameters(plm, peaks));
			// The peak matches the file's 0.5 level to one decimal place at unity volume.
			Assert.Equal(0.5, peaks.fPeak[0], 1);
			Assert.True(mixer.RemoveMixerSource(source));
			Assert.False(mixer.RemoveMixerSource(source));
			mixer.MixerStop();
			// Stopping resets the stream handle to 0.
			Assert.Equal(0, mixer.MixerStream);
		}

		[Fact]
		public void OutputDeviceAndMixerSettingsRoundTrip()
		{
			OutputDeviceConfig ds = new OutputDeviceConfig("Default", DriverModelType.DirectSound, 48000, false, true, true, 7, 2) { Exclusive = true, BufferSize = 250, UpdatePeriod = 10 };
			OutputDeviceConfig back = OutputDeviceConfig.FromStringConfig(ds.ToStringConfig());
			Assert.Equal(ds.ToStringConfig(), back.ToStringConfig());
			Assert.Equal(1, ds.Device);
			// a WASAPI choice past the listed devices falls back to the first
			Assert.Equal(0, new OutputDeviceConfig("W", DriverModelType.WASAPI, 44100, true, false, false, global::xP.Glob.WasapiOutputDevices.Count, 0).Device);
			// A string with too few fields gives null rather than a config.
			Assert.Null(OutputDeviceConfig.FromStringConfig("Default|0|44100"));

			string file = Path.Combine(dir, "_mixerprofile.xml");
			MixerSetting saved = MixerSettings.MyMixerSetting;
			// MyMixerSetting is static, so it is restored in finally for the other tests.
			try
			{
				MixerSettings.MyMixerSetting = new MixerSetting { _dsp1File = "eq.dll", _dsp1Program = 2, _dsp1Params = { 0.25f, 1f }, _dsp1ProgramNames = { "Flat", "Bass" }, _dsp1ProgramParams = { [1] = new[] { 0.5f } } };
				MixerSettings.Save(new ProfileConfig(file));
				MixerSettings.MyMixerSetting = new MixerSetting();
				MixerSettings.Load(new ProfileConfig(file));
				MixerSetting s = MixerSettings.MyMixerSetting;
				// A DSP slot that was never set loads as an empty file name and program -1.
				Assert.Equal(new object[] { "eq.dll", 2, "", -1 }, new object[] { s._dsp1File, s._dsp1Program, s._dsp2File, s._dsp2Program });
				Assert.Equal(new[] { 0.25f, 1f }, s._dsp1Params);
				Assert.Equal(new[] { "Flat", "Bass" }, s._dsp1ProgramNames);
				Assert.Equal(new[] { 0.5f }, s._dsp1ProgramParams[1]);
			}
			finally
			{
				MixerSettings.MyMixerSetting = saved;
			}
		}

		[Fact]
		public void WebResearchUrlsComeFromTheTemplatesAndTheSavedEntries()
		{
			string file = Path.Combine(dir, "web.xml");
			PFConfig config = new PFConfig(file);
			config.LoadConfig();
			MediaEntry entry = new MediaEntry(Path.Combine(dir, "x.wav"), "x", TimeSpan.Zero) { Title = "Let It Be", Artist = "Beatles & Co" };
			// Title and artist are percent-encoded (space to %20, & to %26), while the template's
			// own spaces stay as they are.
			Assert.Equal("https://duckduckgo.com/?q=Let%20It%20Be Beatles%20%26%20Co lrc OR lyrics", config.GetDefaultWebResearch().GetUrl(entry));
			config.SetWebResearchEntry("Mine", "https://example.org/find?t={TITLE}&a={ARTIST}");
			config.RemoveWebResearchEntry("Bing");
			config.WebResearchDefault = "Mine";
			config.SaveWebResearchEntries();
			PFConfig reread = new PFConfig(file);
			reread.LoadConfig();
			Assert.Null(reread.GetWebResearchEntry("Bing"));
			Assert.Equal(config.GetAllWebResearchEntries().Count, reread.GetAllWebResearchEntries().Count);
			// The {TITLE} and {ARTIST} placeholders take the same encoded values.
			Assert.Equal("https://example.org/find?t=Let%20It%20Be&a=Beatles%20%26%20Co", reread.GetDefaultWebResearch().GetUrl(entry));
		}

		[Fact]
		public void OptionDialogsLoadTheSettingsAndOkSavesThem()
		{
			PFConfig tagger = xP.Ga.Config;
			string folder = tagger.JMDMetaDataFolder;
			// OK writes the real config file, so these values are put back in finally.
			bool cart = tagger.SaveRiffCart, genre = AppRuntime.Config.ListGenreAutoEdit;
			try
			{
				tagger.JMDMetaDataFolder = dir;
				using (OptionsTAGsDialog tags = new OptionsTAGsDialog())
				{
					// Show raises Load, which fills the controls from the settings.
					tags.Show();
					Assert.Equal(dir, Field<ButtonEdit>(tags, "buttonEditJMDMetaDataFolder").Text);
					Field<CheckEdit>(tags, "checkEditSaveRiffCart").Checked = !cart;
					Field<ButtonEdit>(tags, "buttonEditJMDMetaDataFolder").Text = dir + "/jmd";
					Field<SimpleButton>(tags, "simpleButtonOK").PerformClick();
				}
				// Reading a fresh PFConfig proves that OK wrote to disk and did not only change
				// memory.
				PFConfig reread = new PFConfig(ProppFrexx_Tagger.AppConfigFileNameAndPath);
				reread.LoadConfig();
				Assert.Equal(dir + "/jmd", reread.JMDMetaDataFolder);
				Assert.Equal(!cart, reread.SaveRiffCart);

				AppRuntime.Config.ListGenreAutoEdit = true;
				using (OptionDialogDefaultValues defaults = new OptionDialogDefaultValues())
				{
					defaults.Show();
					Assert.True(Field<CheckEdit>(defaults, "checkEditGenre").Checked);
					Field<CheckEdit>(defaults, "checkEditGenre").Checked = false;
					Field<SimpleButton>(defaults, "simpleButtonOK").PerformClick();
				}
				Assert.False(AppRuntime.Config.ListGenreAutoEdit);
			}
			finally
			{
				tagger.JMDMetaDataFolder = folder;
				tagger.SaveRiffCart = cart;
				AppRuntime.Config.ListGenreAutoEdit = genre;
			}
		}

		[Fact]
		public void TaggerOptionsShowTheMainWindowsOutputAndOkSavesItWithTheSettings()
		{
			ProppFrexx_Tagger main = global::xP.Glob.MainForm;
			PFConfig player = AppRuntime.Config, tagger = global::xP.Glob.Config;
			bool downmix = tagger.AUDIO_Downmix;
			string output = tagger.OutputConfigString;
			TaggerStartTests.Keeping(() =>
			{
				try
				{
					TaggerStartTests.AnsweringDialogs(() => new ProppFrexx_Tagger(new Arguments(null)));
					AppRuntime.Config = tagger; // as the Tagger's Main does
					// the main window's output, which its Load makes (the licence refusal comes before)
					OutputMixer mixer = new OutputMixer { _config = new OutputDeviceConfig(DirectSound.DStdevicename, DriverModelType.WDM, 44100, true, false, false, 1, 0) { BufferSize = 250 } };
					// The dialog reads its buffer size from this private mixer field, hence 250 in
					// the spin box below.
					typeof(ProppFrexx_Tagger).GetField("mixer", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(global::xP.Glob.MainForm, mixer);
					using (OptionDialog options = new OptionDialog())
					{
						options.Show();
						Assert.Equal(250, Field<SpinEdit>(options, "spinBufferSize").Value);
						Field<SpinEdit>(options, "spinBufferSize").Value = 300;
						Field<CheckEdit>(options, "checkDownmix").Checked = !downmix;
						// This button is what saves here; the reread below depends on it writing
						// the config file.
						Field<SimpleButton>(options, "buttonDefaults").PerformClick();
					}
					PFConfig reread = new PFConfig(ProppFrexx_Tagger.AppConfigFileNameAndPath);
					reread.LoadConfig();
					Assert.Equal(!downmix, reread.AUDIO_Downmix);
					Assert.Equal(300, OutputDeviceConfig.FromStringConfig(reread.OutputConfigString).BufferSize);
				}
				finally
				{
					global::xP.Glob.MainForm = main;
					AppRuntime.Config = player;
					tagger.AUDIO_Downmix = downmix;
					tagger.OutputConfigString = output;
				}
			}, ProppFrexx_Tagger.AppConfigFileNameAndPath);
		}

		[Fact]
		public void QuickMonitorPlaysAfterTheOptionsAreSavedWithOkAndAfterARestart()
		{
			ProppFrexx_Tagger main = global::xP.Glob.MainForm;
			PFConfig player = AppRuntime.Config, tagger = global::xP.Glob.Config;
			List<WASAPI_DEVICE> devices = AppRuntime.WasapiDevices;
			// Stays empty until run 0 stores the saved output string for run 1.
			string output = tagger.OutputConfigString, saved = string.Empty;
			string[] wavs = { Wav("a.wav", 12, 0.5), Wav("b.wav", 12, 0.25) };
			TaggerStartTests.Keeping(() =>
			{
				try
				{
					TaggerStartTests.AnsweringDialogs(() => new ProppFrexx_Tagger(new Arguments(null)));
					AppRuntime.Config = tagger; // as the Tagger's Main does
					AppRuntime.WasapiDevices = global::xP.Glob.WasapiOutputDevices;
					Assert.Equal("", TaggerStartTests.AnsweringDialogs(() =>
					{
						// Run 0 starts from a WDM output; run 1 starts from the string saved by
						// run 0's OK, as a restart would.
						for (int run = 0; run < 2; run++)
						{
							// the main window's Load as in a new process (BASS free, no device listed): audio start, output from the saved settings
							global::xP.Glob.FreeBass();
							// The device list is emptied before InitBass, so the saved WASAPI
							// output only resolves if InitBass fills the list again.
							global::xP.Glob.WasapiOutputDevices.Clear();
							Assert.True(global::xP.Glob.InitBass());
							OutputMixer mixer = new OutputMixer();
							mixer.MixerInit(run == 0 ? new OutputDeviceConfig(DirectSound.DStdevicename, DriverModelType.WDM, 44100, true, false, false, 1, 0) : OutputDeviceConfig.FromStringConfig(saved));
							mixer.MixerStart();
							typeof(ProppFrexx_Tagger).GetField("mixer", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(global::xP.Glob.MainForm, mixer);
							// Options OK: the second time with the saved WASAPI output
							for (int i = 0; i < 30; i++, Thread.Sleep(10)) Application.DoEvents(); // the main window idles before Options opens
							using (OptionDialog options = new OptionDialog())
							{
								options.Show();
								Field<SimpleButton>(options, "buttonDefaults").PerformClick();
							}
							PFConfig reread = new PFConfig(ProppFrexx_Tagger.AppConfigFileNameAndPath);
							reread.LoadConfig();
							saved = reread.OutputConfigString;
							// After OK the saved output is WASAPI in both runs, even though run 0
							// started on WDM.
							Assert.Equal(DriverModelType.WASAPI, OutputDeviceConfig.FromStringConfig(saved).DriverModel);
							int plm = Bass.BASS_ChannelSetFX(mixer.MixerStream, (BASSFXType)0x20420, 0);
							foreach (string wav in wavs)
							{
								DirectPlayer monitor = new DirectPlayer(mixer) { Track = new MediaEntry(wav, "m", TimeSpan.FromSeconds(-1)) };
								monitor.MONStart(true);
								Thread.Sleep(500);
								Un4seen.Bass.AddOn.Nfx.BASS_NFX_PLM level = new Un4seen.Bass.AddOn.Nfx.BASS_NFX_PLM(2);
								Assert.True(Bass.BASS_FXGetParameters(plm, level));
								Assert.InRange(monitor.TrackPositionSeconds, 0.3, 2);
								// Each file's peak (0.5, then 0.25) must reach the meter, which
								// shows that the monitor is heard through this mixer.
								Assert.Equal(wav == wavs[0] ? 0.5 : 0.25, level.fPeak[0], 1);
								monitor.MONStop(true);
							}
							mixer.MixerStop();
						}
					}));
				}
				finally
				{
					global::xP.Glob.FreeBass();
					global::xP.Glob.MainForm = main;
					AppRuntime.Config = player;
					AppRuntime.WasapiDevices = devices;
					tagger.OutputConfigString = output;
				}
			}, ProppFrexx_Tagger.AppConfigFileNameAndPath);
		}

		[Fact]
		public void MixingConfigIsKeptPerEntryType()
		{
			string file = Path.Combine(dir, "x.mix");
			PFConfigMixing mixing = new PFConfigMixing(file);
			// Music's value is kept so the test can prove that changing Jingle leaves it alone.
			double music = mixing.MixingConfigs[MediaEntryType.Music].MIXING_AutoCueInDB;
			mixing.MixingConfigs[MediaEntryType.Jingle].MIXING_AutoCueInDB = -42;
			mixing.MixingConfigs[MediaEntryType.Jingle].MIXING_HookOpener = "open.wav";
			// No explicit save call is made, so the setters above must already persist to the
			// file.
			PFConfigMixing reread = new PFConfigMixing(file);
			Assert.Equal(-42, reread.MixingConfigs[MediaEntryType.Jingle].MIXING_AutoCueInDB);
			Assert.Equal("open.wav", reread.MixingConfigs[MediaEntryType.Jingle].MIXING_HookOpener);
			Assert.Equal(music, reread.MixingConfigs[MediaEntryType.Music].MIXING_AutoCueInDB);
			// An entry type that was never set reads back an empty hook opener.
			Assert.Equal("", reread.MixingConfigs[MediaEntryType.News].MIXING_HookOpener);
		}

		[Fact]
		public void AboutShowsVersionAndMemoryAndHelpIsBuiltFromToolTips()
		{
			using (About about = new About())
			{
				about.ShowMemory();
				Assert.Equal("v" + typeof(About).Assembly.GetName().Version, Field<LabelControl>(about, "labelVersion").Text);
				Assert.Matches(@"^Memory: [\d,.]+ bytes managed, [\d,.]+ bytes private$", Field<LabelControl>(about, "labelMemory").Text);
			}
			using (OptionsTAGsDialog tags = new OptionsTAGsDialog())
			{
				// Result blocks until the help text is built.
				string help = HelpHelper.GenerateHelpFromToolTips(new List<Control> { tags }, "TAG options", null).Result;
				Assert.Contains(@"\cb3\cyan0 TAG options\par", help);
				Assert.Contains("Read MetaData from Wave CART chunks", help);
				using (RichTextBox rtf = new RichTextBox())
				{
					// Loading the text into a RichTextBox proves it is valid RTF, since the
					// control words are gone from Text.
					rtf.Rtf = help;
					Assert.Contains("Read MetaData from Wave CART chunks", rtf.Text);
					Assert.DoesNotContain(@"\par", rtf.Text);
				}
			}
		}
	}
}
