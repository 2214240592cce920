/*
 * Holds process-wide state and helpers for an audio player built on the BASS libraries. The static
 * constructor loads the main configuration, the mixing configuration and five line-based lists
 * from the user directory: settings, history, favorites, recent and blocked. Each list has a Save
 * method that writes its array back. InitializeAudio checks library versions, loads plugins,
 * registers their file extensions in MediaEntry's extension table, sets global BASS options and
 * collects WASAPI output devices; FindDefaultDeviceIndex searches those devices and
 * ReleaseAudioResources frees them. ExpandTokens replaces placeholder tokens in a text with dates,
 * environment values, media metadata and cue times through rawTag2Value, and
 * ApplyNumericFormatters scales regex captures into numbers. The other helpers cover locked random
 * numbers, file-name cleanup, relative paths, cancellable folder scans, folder copies and saving
 * or restoring window positions in a layout profile.
 */
using Localization;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using Un4seen.Bass;
using Un4seen.BassWasapi;
using Un4seen.Bass.AddOn.Fx;
using Un4seen.Bass.AddOn.Mix;
using Un4seen.Bass.AddOn.Tags;
using Un4seen.Bass.AddOn.Nfx;

namespace Audio.Runtime
{
	internal class AppRuntime
	{
		/// <summary>
		/// Main configuration, created and loaded by the static constructor. InitializeAudio reads
		/// its buffer length and update period, and the window layout helpers read its LayoutFile.
		/// </summary>
		public static ProppFrexx.PFConfig Config = null;
		/// <summary>
		/// Mixing configuration. Its file path is the main config path with the extension swapped.
		/// This class only constructs it.
		/// </summary>
		public static ProppFrexx.PFConfigMixing MixingConfig = null;
		/// <summary>
		/// Maps each loaded BASS plugin handle to the file it came from. InitializeAudio sets it,
		/// RegisterAudioExtensions reads it, and ReleaseAudioResources frees every handle and sets
		/// it back to null.
		/// </summary>
		public static Dictionary<int, string> PluginPaths = null;
		/// <summary>
		/// One info record per key of PluginPaths, added in the order the keys are enumerated.
		/// </summary>
		public static List<BASS_PLUGININFO> PluginInfos = null;
		/// <summary>
		/// Every WASAPI device BASS reports, including disabled and recording devices. Array
		/// positions follow the order BASS returned them in.
		/// </summary>
		public static BASS_WASAPI_DEVICEINFO[] DeviceInfos = null;
		/// <summary>
		/// Only enabled devices that can't record. Each is paired with its position in DeviceInfos.
		/// FindDefaultDeviceIndex returns positions in this list, not in DeviceInfos.
		/// </summary>
		public static List<ProppFrexx.WASAPI_DEVICE> WasapiDevices = new List<ProppFrexx.WASAPI_DEVICE>();
		/// <summary>
		/// Both filters come from the same call in InitializeAudio. This one is only set when the
		/// plugin directory load returned a table; SupportedFileFilter is set in any case.
		/// </summary>
		public static string PluginFileFilter = string.Empty;
		public static string SupportedFileFilter = string.Empty;
		public static ProppFrexx.PFLPlayer CurrentPlayer = null;
		public static object SyncRoot = new object();
		/// <summary>
		/// Seeded from a fresh GUID hash, so two instances created in the same clock tick don't
		/// share a sequence. The NextRandom methods lock on it because System.Random is not
		/// thread-safe.
		/// </summary>
		private static Random rnd = new Random(Guid.NewGuid().GetHashCode());
		/// <summary>
		/// Master volume factor; 1 leaves the level unchanged. SetVolume stores any value without
		/// clamping it.
		/// </summary>
		private static float _AudioMasterVolume = 1f;
		/// <summary>
		/// Line arrays mirrored to files in the user root directory. Each stays as it was (null on
		/// first start) when its file can't be read, except the settings array, which falls back to
		/// a built-in default list.
		/// </summary>
		private static string[] _SettingLines;
		private static string[] _HistoryLines;
		private static string[] _FavoriteLines;
		private static string[] _BlockedLines;
		private static string[] _RecentLines;
		/// <summary>
		/// Cancel flag for ScanFiles, marked volatile so a write from another thread is seen inside
		/// the scan loop. ScanFiles clears it at its start and at its end, so setting it only stops
		/// a scan that is already running.
		/// </summary>
		internal static volatile bool CancelScan = false;
		public static string LastStatus = string.Empty;

		/// <summary>
		/// Runs once, before any static member of the class is first used. An exception from
		/// LoadConfig or from the PFConfigMixing constructor would surface as a
		/// TypeInitializationException on every later use of the class. The five list loaders can't
		/// cause that, because each one swallows its own read errors.
		/// </summary>
		static AppRuntime()
		{
			Config = new ProppFrexx.PFConfig(ProppFrexx.PFLPlayer.AppConfigFileNameAndPath);
			Config.LoadConfig();
			// Path.ChangeExtension keeps the folder and base name of the main config file and
			// replaces only its extension, so the two files always sit side by side.
			MixingConfig = new ProppFrexx.PFConfigMixing(Path.ChangeExtension(ProppFrexx.PFLPlayer.AppConfigFileNameAndPath, StringTable.J2s(21404)));
			LoadSettings();
			LoadHistory();
			LoadFavorites();
			LoadRecent();
			LoadBlocked();
		}

		/// <summary>
		/// Returns the error code BASS recorded for its most recent call. It has to be read
		/// straight after the failing call, because later BASS calls overwrite it.
		/// </summary>
		public static BASSError LastBassError()
		{
			return Bass.BASS_ErrorGetCode();
		}

		/// <summary>
		/// The text is the BASSError member name, not a localized message.
		/// </summary>
		public static string LastBassErrorText()
		{
			return LastBassError().ToString();
		}

		public static float GetVolume()
		{
			return _AudioMasterVolume;
		}

		public static void SetVolume(float value)
		{
			_AudioMasterVolume = value;
		}

		public static string[] GetSettingLines()
		{
			return _SettingLines;
		}

		public static void SetSettingLines(string[] value)
		{
			_SettingLines = value;
		}

		/// <summary>
		/// Reads the settings file line by line. When the read fails or returns no lines, the array
		/// is set to the built-in list below, so after a first call the settings array is never
		/// null or empty.
		/// </summary>
		public static void LoadSettings()
		{
			try
			{
				// The same table index is used by SaveSettings, so load and save always hit the
				// same file.
				string fileName = Path.Combine(ProppFrexx.PFLPlayer.AppUserRootDirectory, StringTable.J2s(21422));
				SetSettingLines(File.ReadAllLines(fileName));
			}
			catch
			{

			}

			// On a later reload that fails to read, the previous lines are still in place and pass
			// this check. Defaults only replace a null or empty array.
			if (GetSettingLines() == null || GetSettingLines().Length == 0)
			{
				// Default lines used when no settings file exists or it is empty. They reach disk
				// only when SaveSettings is called.
				SetSettingLines(new string[]
				{
					StringTable.J2s(21452), StringTable.J2s(21476), StringTable.J2s(21488), StringTable.J2s(21510), StringTable.J2s(21532),
					StringTable.J2s(21552), StringTable.J2s(21578), StringTable.J2s(21614), StringTable.J2s(21632), StringTable.J2s(21646),
					StringTable.J2s(21670), StringTable.J2s(21686), StringTable.J2s(21698), StringTable.J2s(21710), StringTable.J2s(21724),
					StringTable.J2s(21744), StringTable.J2s(21770), StringTable.J2s(21792), StringTable.J2s(21806), StringTable.J2s(21830),
					StringTable.J2s(21848), StringTable.J2s(21866), StringTable.J2s(21882), StringTable.J2s(21912), StringTable.J2s(21930),
					StringTable.J2s(21950), StringTable.J2s(21966), StringTable.J2s(22012), StringTable.J2s(22042), StringTable.J2s(22074),
					StringTable.J2s(22102), StringTable.J2s(22124), StringTable.J2s(22136), StringTable.J2s(22160), StringTable.J2s(22176),
					StringTable.J2s(22224), StringTable.J2s(22242), StringTable.J2s(22264), StringTable.J2s(22276), StringTable.J2s(22290),
					StringTable.J2s(22314), StringTable.J2s(22334), StringTable.J2s(22360), StringTable.J2s(22384), StringTable.J2s(22398),
					StringTable.J2s(22412), StringTable.J2s(22438), StringTable.J2s(22460), StringTable.J2s(22472), StringTable.J2s(22504),
					StringTable.J2s(22528), StringTable.J2s(22544), StringTable.J2s(22566), StringTable.J2s(22590), StringTable.J2s(22616),
					StringTable.J2s(22628), StringTable.J2s(22650), StringTable.J2s(22670), StringTable.J2s(22692), StringTable.J2s(22704),
					StringTable.J2s(22720), StringTable.J2s(22732), StringTable.J2s(22750), StringTable.J2s(22760), StringTable.J2s(22776),
					StringTable.J2s(22792), StringTable.J2s(22818), StringTable.J2s(22834), StringTable.J2s(22856), StringTable.J2s(22876),
					StringTable.J2s(22902), StringTable.J2s(22920), StringTable.J2s(22934), StringTable.J2s(22950), StringTable.J2s(22964),
					StringTable.J2s(22988), StringTable.J2s(23016), StringTable.J2s(23052), StringTable.J2s(23090), StringTable.J2s(23102),
					StringTable.J2s(23124), StringTable.J2s(23136), StringTable.J2s(23152), StringTable.J2s(23166), StringTable.J2s(23180),
					StringTable.J2s(23204), StringTable.J2s(23224), StringTable.J2s(23238), StringTable.J2s(23256), StringTable.J2s(23286),
					StringTable.J2s(23320), StringTable.J2s(23342), StringTable.J2s(23360), StringTable.J2s(23380), StringTable.J2s(23394),
					StringTable.J2s(23410), StringTable.J2s(23424), StringTable.J2s(23438), StringTable.J2s(23452), StringTable.J2s(23476),
					StringTable.J2s(23486), StringTable.J2s(23506), StringTable.J2s(23526), StringTable.J2s(23552), StringTable.J2s(23580),
					StringTable.J2s(23596), StringTable.J2s(23612), StringTable.J2s(23648), StringTable.J2s(23674), StringTable.J2s(23710),
					StringTable.J2s(23722), StringTable.J2s(23744), StringTable.J2s(23754), StringTable.J2s(23764), StringTable.J2s(23776),
					StringTable.J2s(23792), StringTable.J2s(23806), StringTable.J2s(23824), StringTable.J2s(23854), StringTable.J2s(23866),
					StringTable.J2s(23892), StringTable.J2s(23906), StringTable.J2s(23920), StringTable.J2s(23936), StringTable.J2s(23958),
					StringTable.J2s(23968), StringTable.J2s(23988), StringTable.J2s(24010), StringTable.J2s(24026), StringTable.J2s(24038),
					StringTable.J2s(24062), StringTable.J2s(24086), StringTable.J2s(24116), StringTable.J2s(24130), StringTable.J2s(24146),
					StringTable.J2s(24160), StringTable.J2s(24192), StringTable.J2s(24212), StringTable.J2s(24232), StringTable.J2s(24246),
					StringTable.J2s(24262), StringTable.J2s(24300), StringTable.J2s(24316), StringTable.J2s(24344), StringTable.J2s(24360),
					StringTable.J2s(24378), StringTable.J2s(24394), StringTable.J2s(24410), StringTable.J2s(24430)
				});
			}
		}

		/// <summary>
		/// Overwrites the settings file with the current array. Any IO error is swallowed, so a
		/// failed save leaves the old file in place and gives the caller no signal.
		/// </summary>
		public static void SaveSettings()
		{
			try
			{
				string fileName = Path.Combine(ProppFrexx.PFLPlayer.AppUserRootDirectory, StringTable.J2s(21422));
				File.WriteAllLines(fileName, GetSettingLines());
			}
			catch
			{

			}
		}

		public static string[] GetHistoryLines()
		{
			return _HistoryLines;
		}

		public static void SetHistoryLines(string[] value)
		{
			_HistoryLines = value;
		}

		/// <summary>
		/// Unlike LoadSettings there is no default here. A missing or unreadable file leaves the
		/// history array as it was, which is null on first start.
		/// </summary>
		public static void LoadHistory()
		{
			try
			{
				string fileName = Path.Combine(ProppFrexx.PFLPlayer.AppUserRootDirectory, StringTable.J2s(24444));
				SetHistoryLines(File.ReadAllLines(fileName));
			}
			catch
			{

			}
		}

		/// <summary>
		/// File.WriteAllLines throws on a null array and the catch swallows that, so saving before
		/// any history exists writes nothing and leaves an older file untouched.
		/// </summary>
		public static void SaveHistory()
		{
			try
			{
				string fileName = Path.Combine(ProppFrexx.PFLPlayer.AppUserRootDirectory, StringTable.J2s(24444));
				File.WriteAllLines(fileName, GetHistoryLines());
			}
			catch
			{

			}
		}

		public static string[] GetFavoriteLines()
		{
			return _FavoriteLines;
		}

		public static void SetFavoriteLines(string[] value)
		{
			_FavoriteLines = value;
		}

		/// <summary>
		/// Same pattern as LoadHistory, for the favorites file. The file name is shared with
		/// SaveFavorites.
		/// </summary>
		public static void LoadFavorites()
		{
			try
			{
				string fileName = Path.Combine(ProppFrexx.PFLPlayer.AppUserRootDirectory, StringTable.J2s(24480));
				SetFavoriteLines(File.ReadAllLines(fileName));
			}
			catch
			{

			}
		}

		/// <summary>
		/// A null favorites array makes WriteAllLines throw; the catch hides it and nothing is
		/// written.
		/// </summary>
		public static void SaveFavorites()
		{
			try
			{
				string fileName = Path.Combine(ProppFrexx.PFLPlayer.AppUserRootDirectory, StringTable.J2s(24480));
				File.WriteAllLines(fileName, GetFavoriteLines());
			}
			catch
			{

			}
		}

		public static string[] GetBlockedLines()
		{
			return _BlockedLines;
		}

		public static void SetBlockedLines(string[] value)
		{
			_BlockedLines = value;
		}

		/// <summary>
		/// Same pattern as LoadHistory, for the blocked-list file; it stays null when the file
		/// can't be read.
		/// </summary>
		public static void LoadBlocked()
		{
			try
			{
				string fileName = Path.Combine(ProppFrexx.PFLPlayer.AppUserRootDirectory, StringTable.J2s(24508));
				SetBlockedLines(File.ReadAllLines(fileName));
			}
			catch
			{

			}
		}

		/// <summary>
		/// A null blocked array makes WriteAllLines throw; the catch hides it and nothing is
		/// written.
		/// </summary>
		public static void SaveBlocked()
		{
			try
			{
				string fileName = Path.Combine(ProppFrexx.PFLPlayer.AppUserRootDirectory, StringTable.J2s(24508));
				File.WriteAllLines(fileName, GetBlockedLines());
			}
			catch
			{

			}
		}

		public static string[] GetRecentLines()
		{
			return _RecentLines;
		}

		public static void SetRecentLines(string[] value)
		{
			_RecentLines = value;
		}

		/// <summary>
		/// Same pattern as LoadHistory, for the recent-list file; it stays null when the file can't
		/// be read.
		/// </summary>
		public static void LoadRecent()
		{
			try
			{
				string fileName = Path.Combine(ProppFrexx.PFLPlayer.AppUserRootDirectory, StringTable.J2s(24538));
				SetRecentLines(File.ReadAllLines(fileName));
			}
			catch
			{

			}
		}

		/// <summary>
		/// A null recent array makes WriteAllLines throw; the catch hides it and nothing is
		/// written.
		/// </summary>
		public static void SaveRecent()
		{
			try
			{
				string fileName = Path.Combine(ProppFrexx.PFLPlayer.AppUserRootDirectory, StringTable.J2s(24538));
				File.WriteAllLines(fileName, GetRecentLines());
			}
			catch
			{

			}
		}

		/// <summary>
		/// On the first library whose version doesn't match the managed wrapper's constant, shows a
		/// message box and returns false. Otherwise it loads plugins, registers extensions, sets
		/// global BASS options and fills the device tables. The shown code neither initializes a
		/// BASS output device nor starts WASAPI output.
		/// </summary>
		public static bool InitializeAudio()
		{
			// HighWord keeps the upper 16 bits of the packed version number, so builds that differ
			// only in the lower 16 bits still pass.
			if (Utils.HighWord(Bass.BASS_GetVersion()) != Bass.BASSVERSION)
			{
				XtraMessageBox.Show(StringTable.J2s(24570), StringTable.J2s(24616));
				return false;
			}
			if (Utils.HighWord(BassWasapi.BASS_WASAPI_GetVersion()) != BassWasapi.BASSWASAPIVERSION)
			{
				XtraMessageBox.Show(StringTable.J2s(24650), StringTable.J2s(24616));
				return false;
			}
			if (Utils.HighWord(BassFx.BASS_FX_GetVersion()) != BassFx.BASSFXVERSION)
			{
				XtraMessageBox.Show(StringTable.J2s(24708), StringTable.J2s(24616));
				return false;
			}
			if (Utils.HighWord(BassMix.BASS_Mixer_GetVersion()) != BassMix.BASSMIXVERSION)
			{
				XtraMessageBox.Show(StringTable.J2s(24760), StringTable.J2s(24616));
				return false;
			}

			// A single plugin file from the program folder is loaded first. Its handle is 0 when
			// loading fails.
			string pluginFile = Path.Combine(Application.StartupPath, StringTable.J2s(24812));
			int plugget = Bass.BASS_PluginLoad(pluginFile);
			string pluginDirectory = Path.Combine(Application.StartupPath, StringTable.J2s(24838));
			// Then every plugin in the program subfolder named J2s(24838) that matches the
			// J2s(24854) filter is loaded. The result maps each handle to its path, or is null.
			PluginPaths = Bass.BASS_PluginLoadDirectory(pluginDirectory, new List<string>() { StringTable.J2s(24854) });
			if (PluginPaths != null)
			{
				// The single file's handle is entered only when the directory load returned a
				// table. Otherwise it is not in PluginPaths, and PluginInfos and PluginFileFilter
				// are not built.
				if (plugget != 0)
				{
					PluginPaths.Add(plugget, pluginFile);
				}
				PluginInfos = new List<BASS_PLUGININFO>(PluginPaths.Count);
				PluginFileFilter = Utils.BASSAddOnGetSupportedFileFilter(PluginPaths, StringTable.J2s(24872), true);
				foreach (int plugin in PluginPaths.Keys)
				{
					PluginInfos.Add(Bass.BASS_PluginGetInfo(plugin));
				}
			}
			// Called outside the null check, so SupportedFileFilter is assigned even when
			// PluginPaths is null.
			SupportedFileFilter = Utils.BASSAddOnGetSupportedFileFilter(PluginPaths, StringTable.J2s(24872), true);

			// Has to follow the plugin load, because it reads PluginPaths to collect plugin
			// extensions.
			RegisterAudioExtensions();

			// This check runs after plugins and extensions are registered, so a false return here
			// leaves them loaded until ReleaseAudioResources frees them.
			if (Utils.HighWord(BassNfx.BASS_NFX_GetVersion()) != 516)
			{
				XtraMessageBox.Show(StringTable.J2s(24926), StringTable.J2s(24616));
				return false;
			}

			// Nothing below changes ret, so reaching this point means the method reports success.
			bool ret = true;

			// Global options are set before any stream or device is created, since BASS applies
			// settings such as buffer lengths to what is created afterwards.
			Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_DEV_DEFAULT, true);
			Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_BUFFER, Config.AUDIO_BufferLength);
			// The split buffer is four times the buffer length, capped at 2000. A buffer length of
			// 300 gives 1200; 500 or more gives 2000.
			if (Config.AUDIO_BufferLength * 4 < 2000)
			{
				Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_SPLIT_BUFFER, Config.AUDIO_BufferLength * 4);
			}
			else
			{
				Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_SPLIT_BUFFER, 2000);
			}
			Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_UPDATEPERIOD, Config.AUDIO_UpdatePeriod);
			Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_FLOATDSP, true);
			Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_NET_PLAYLIST, 1);
			Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_CD_AUTOSPEED, true);
			Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_VISTA_TRUEPOS, true);
			Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_CURVE_VOL, false);
			Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_CURVE_PAN, false);
			Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_SRC, 4);
			Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_SRC_SAMPLE, 2);
			// The device buffer reuses the configured buffer length.
			Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_DEV_BUFFER, Config.AUDIO_BufferLength);

			// DeviceInfos is replaced on each call, while WasapiDevices is only appended to.
			DeviceInfos = BassWasapi.BASS_WASAPI_GetDeviceInfos();
			int c = DeviceInfos.Length;
			{
				for (int index = 0; index < c; index++)
				{
					try
					{
						// Disabled devices keep their slot in DeviceInfos, so positions stay
						// aligned with the BASS enumeration. Their name gets the J2s(24980) prefix
						// and they are not added as outputs.
						if (!DeviceInfos[index].IsEnabled)
						{
							DeviceInfos[index].name = StringTable.J2s(24980) + DeviceInfos[index].name;
						}
						else if (!DeviceInfos[index].SupportsRecording)
						{
							// Only enabled devices that can't record get here. The stored position
							// lets callers map a WasapiDevices entry back to DeviceInfos.
							WasapiDevices.Add(new ProppFrexx.WASAPI_DEVICE(DeviceInfos[index], index));
						}
					}
					catch
					{

					}
				}
			}

			string fileProfile = Path.Combine(ProppFrexx.PFLPlayer.AppUserRootDirectory, StringTable.J2s(25006));
			ProppFrexx.Profile profile = new ProppFrexx.ProfileConfig(fileProfile);

			return ret;
		}

		/// <summary>
		/// Collects extensions into MediaEntry._audioExts in this order: formats BASS handles
		/// itself, then those from the J2s(25036) lookup, then each plugin's. When the path-based
		/// lookup returns nothing for a plugin, the plugin's own format records are used instead.
		/// </summary>
		private static void RegisterAudioExtensions()
		{
			StringBuilder sbExts = new StringBuilder();
			sbExts.Append(Utils.BASSAddOnGetSupportedFileExtensions((string)null));
			sbExts.Append(StringTable.J2s(15896));
			sbExts.Append(Utils.BASSAddOnGetSupportedFileExtensions(StringTable.J2s(25036)));
			sbExts.Append(StringTable.J2s(15896));
			if (PluginPaths != null)
			{
				foreach (var plugin in PluginPaths)
				{
					// Looks the plugin up by its file path. An empty result falls back to
					// BASS_PluginGetInfo; if that lookup throws, the plugin is skipped.
					string exts = Utils.BASSAddOnGetSupportedFileExtensions(plugin.Value);
					if (!string.IsNullOrEmpty(exts))
					{
						sbExts.Append(exts);
						sbExts.Append(StringTable.J2s(15896));
					}
					else
					{
						try
						{
							foreach (BASS_PLUGINFORM item in Bass.BASS_PluginGetInfo(plugin.Key).formats)
							{
								exts = item.exts;
								if (!string.IsNullOrEmpty(exts))
								{
									sbExts.Append(exts);
									sbExts.Append(StringTable.J2s(15896));
								}
							}
						}
						catch
						{
						}
					}
				}
			}
			// One trailing ';' is dropped so the split doesn't end in an empty entry; empty
			// entries are skipped anyway.
			if (sbExts.Length > 0 && sbExts[sbExts.Length - 1] == ';')
			{
				sbExts.Remove(sbExts.Length - 1, 1);
			}
			string[] exts2 = sbExts.ToString().Split(new char[] { ';' });
			if (exts2 != null)
			{
				foreach (string ext in exts2)
				{
					if (!string.IsNullOrEmpty(ext))
					{
						// The key is the trimmed, lower-cased entry without its first character,
						// so an entry "*.MP3" becomes ".mp3"; the value keeps the entry as
						// written. For duplicate keys the first entry wins.
						string extFinal = ext.Trim().ToLower().Substring(1);
						if (!ProppFrexx.MediaEntry._audioExts.ContainsKey(extFinal))
						{
							ProppFrexx.MediaEntry._audioExts.Add(extFinal, ext);
						}
					}
				}
			}
		}

		/// <summary>
		/// Frees every plugin handle and drops both plugin tables. Then, if devices were ever
		/// enumerated, it stops and frees WASAPI on every device index BASS reports at this moment.
		/// DeviceInfos and WasapiDevices themselves are left as they are.
		/// </summary>
		public static void ReleaseAudioResources()
		{
			if (PluginPaths != null)
			{
				foreach (var plugin in PluginPaths.Keys)
				{
					Bass.BASS_PluginFree(plugin);
				}
				PluginPaths.Clear();
				PluginPaths = null;
			}
			if (PluginInfos != null)
			{
				PluginInfos.Clear();
				PluginInfos = null;
			}
			int device_count = 0;

			if (DeviceInfos != null)
			{
				device_count = BassWasapi.BASS_WASAPI_GetDeviceCount();
				// Each device is selected first because Stop and Free act on the calling thread's
				// current device. An exception on one device is ignored and the loop continues
				// with the next.
				for (int index = 0; index < device_count; index++)
				{
					try
					{
						BassWasapi.BASS_WASAPI_SetDevice(index);
						BassWasapi.BASS_WASAPI_Stop(true);
						BassWasapi.BASS_WASAPI_Free();
					}
					catch
					{

					}
				}
			}
		}

		/// <summary>
		/// Returns the position in WasapiDevices of the first device marked as default, or -1 when
		/// none is marked or the list is null. The result is a list position, not a DeviceInfos
		/// index.
		/// </summary>
		public static int FindDefaultDeviceIndex()
		{
			int ret = -1;

			if (WasapiDevices == null)
			{
				return ret;
			}

			int index = 0;
			foreach (ProppFrexx.WASAPI_DEVICE item in WasapiDevices)
			{
				if (item.WasapiDeviceInfo.IsDefault)
				{
					ret = index;
					break;
				}
				index++;
			}

			return ret;
		}

		/// <summary>
		/// Returns a non-negative int below int.MaxValue.
		/// </summary>
		public static int NextRandom()
		{
			lock (rnd)
			{
				return rnd.Next();
			}
		}

		/// <summary>
		/// Returns 0 to maxValue - 1, so maxValue 3 gives 0, 1 or 2. A maxValue of 0 returns 0, and
		/// a negative one throws.
		/// </summary>
		public static int NextRandomBelow(int maxValue)
		{
			lock (rnd)
			{
				return rnd.Next(maxValue);
			}
		}

		/// <summary>
		/// Lower bound inclusive, upper bound exclusive: (5, 8) gives 5, 6 or 7. Equal bounds
		/// return minValue, and minValue above maxValue throws.
		/// </summary>
		public static int NextRandomInRange(int minValue, int maxValue)
		{
			lock (rnd)
			{
				return rnd.Next(minValue, maxValue);
			}
		}

		/// <summary>
		/// Replaces characters Windows forbids in file names with look-alikes; bAllChars also
		/// replaces the dot, which destroys an existing extension. Example: "a:b?.mp3" becomes
		/// "a-b_.mp3", or "a-b__mp3" with bAllChars. Passing ".mp3" as extensionIfNot then gives
		/// "a-b__mp3.mp3", because the suffix check runs after the replacement.
		/// </summary>
		public static string SanitizeFileName(string filename, bool bAllChars = false, string extensionIfNot = null)
		{
			if (string.IsNullOrEmpty(filename))
			{
				// A null or empty name becomes the J2s(5054) default, which still gets
				// extensionIfNot appended below.
				filename = StringTable.J2s(5054);
			}
			else
			{
				if (bAllChars)
				{
					filename = filename.Replace('?', '_')
						.Replace('*', '_')
						.Replace('|', '_')
						.Replace('\\', '-')
						.Replace('/', '-')
						.Replace(':', '-')
						.Replace('"', '\'')
						.Replace('<', '(')
						.Replace('>', ')')
						.Replace('.', '_')
						;
				}
				else
				{
					filename = filename.Replace('?', '_')
						.Replace('*', '_')
						.Replace('|', '_')
						.Replace('\\', '-')
						.Replace('/', '-')
						.Replace(':', '-')
						.Replace('"', '\'')
						.Replace('<', '(')
						.Replace('>', ')')
						;
				}
			}

			// The suffix test ignores case, so "Song.MP3" checked against ".mp3" is left
			// unchanged.
			if (!string.IsNullOrEmpty(extensionIfNot) && !filename.ToLower().EndsWith(extensionIfNot.ToLower()))
			{
				filename = filename + extensionIfNot;
			}

			return filename;
		}

		/// <summary>
		/// Starts the J2s(25090) program with the path formatted into the J2s(25050) argument
		/// string. The path is not checked, and any failure to start is swallowed.
		/// </summary>
		public static void OpenFolderInExplorer(string path)
		{
			try
			{
				string explorerArguments = string.Format(StringTable.J2s(25050), path);

				ProcessStartInfo startInfo = new ProcessStartInfo();
				{
					startInfo.FileName = StringTable.J2s(25090);
					startInfo.Arguments = explorerArguments;
				}

				Process.Start(startInfo);
			}
			catch
			{

			}
		}

		/// <summary>
		/// Combines filename with the J2s(25110) directory, resolves it to a full path and strips
		/// the root; a full path C:\Data\a.txt gives Data\a.txt. A rooted filename replaces the
		/// directory inside Path.Combine, so only its own root is removed.
		/// </summary>
		public static string MakeRootRelativePath(string filename)
		{
			string directory = StringTable.J2s(25110);
			string relativePath = System.IO.Path.GetFullPath(Path.Combine(directory, filename));
			return relativePath.Substring(Path.GetPathRoot(relativePath).Length);
		}

		/// <summary>
		/// Returns fullPath relative to basePath, or the normalized fullPath when no relative form
		/// is possible or allowed. That happens for paths shorter than 4 or longer than 512
		/// characters, different first characters, mismatched J2s(86) prefixes, unrelated parents
		/// with mustBeOnSameLevelInFileSystemTree set, or more parent steps than a positive
		/// maxFolderHops. Characters are compared case-sensitively.
		/// </summary>
		public static string GetRelativePath(string basePath, string fullPath, bool mustBeOnSameLevelInFileSystemTree, int maxFolderHops)
		{
			const int MaxPathLength = 512;
			const int MinPathStartChars = 3;
			char directorySeperator = Path.DirectorySeparatorChar;

			int basePathStartCharsIdx = MinPathStartChars;

			int fullPathLength = 0;
			int basePathLength = 0;

			int i = 0;
			int firstDifferenceCharIdx = 0;
			int countFolderHops = 0;

			// After '/' is turned into the platform separator and separators are trimmed from both
			// ends, basePath always ends in exactly one separator and fullPath in none.
			string finalBasePath = basePath.Replace(Path.AltDirectorySeparatorChar, directorySeperator)
				.Trim(directorySeperator) + directorySeperator;

			string finalFullPath = fullPath.Replace(Path.AltDirectorySeparatorChar, directorySeperator)
				.Trim(directorySeperator);

			// this will be the return value
			string finalRelativeOrResolvedPath = string.Empty;

			basePathLength = finalBasePath.Length;
			fullPathLength = finalFullPath.Length;

			// MinPathStartChars + 1 is 4, so a base of C:\, which is 3 characters after
			// normalizing, returns fullPath unchanged.
			if (basePathLength > MaxPathLength || basePathLength < MinPathStartChars + 1 ||
				fullPathLength > MaxPathLength || fullPathLength < MinPathStartChars + 1)
			{
				// we dont really work on pathes that are too short or too long
				return finalFullPath;
			}

			if (mustBeOnSameLevelInFileSystemTree)
			{
				// finalBasePath ends with a separator, so its "parent" here is the base folder
				// itself, while fullPath yields its containing folder. One must be a string prefix
				// of the other: base C:\A with C:\A\B\x.mp3 compares C:\A and C:\A\B and passes,
				// while base C:\A with C:\B\x compares C:\A and C:\B and fails.
				string basePathParentDir = Path.GetDirectoryName(finalBasePath);
				string fullPathParentDir = Path.GetDirectoryName(finalFullPath);

				if (!basePathParentDir.StartsWith(fullPathParentDir) && !fullPathParentDir.StartsWith(basePathParentDir))
				{
					// we dont have the same parents in same level of file system hierarchy
					return finalFullPath;
				}
			}

			// check if both pathes are on same drive
			if (finalBasePath[0] != finalFullPath[0])
			{
				// Only the first character is compared, so C:\ and c:\ count as different.
				return finalFullPath;
			}

			// check if both pathes are on an UNC path
			if (finalFullPath.StartsWith(StringTable.J2s(86)))
			{
				// Both start with the J2s(86) prefix. Comparison then starts after the first
				// separator that follows position 2 in basePath, and fullPath must share
				// basePath's text up to and including that separator.
				if (finalBasePath.StartsWith(StringTable.J2s(86)))
				{
					basePathStartCharsIdx = 2;
					int it = finalBasePath.IndexOf(directorySeperator, basePathStartCharsIdx);

					if (it > 0)
					{
						basePathStartCharsIdx = it + 1;
						if (finalFullPath.Substring(0, basePathStartCharsIdx) != finalBasePath.Substring(0, basePathStartCharsIdx))
						{
							return finalFullPath;
						}
					}
				}
				else
				{
					// fullPath is an UNC path and basePath isn't
					return finalFullPath;
				}
			}

			// find the first difference from left to right
			firstDifferenceCharIdx = basePathStartCharsIdx;
			// Advances while the characters match. It stops at the first mismatch or at the end of
			// the shorter string.
			while (firstDifferenceCharIdx < fullPathLength &&
				firstDifferenceCharIdx < basePathLength &&
				finalBasePath[firstDifferenceCharIdx] == finalFullPath[firstDifferenceCharIdx])
			{
				firstDifferenceCharIdx++;
			}

			// The base was consumed, fully or up to its trailing separator, so fullPath is the
			// base itself or lies below it. With base C:\Music\ and C:\Music\Rock\a.mp3 the scan
			// stops at 9, the base length, and the method returns Rock\a.mp3.
			if (firstDifferenceCharIdx == basePathLength ||
				(firstDifferenceCharIdx == basePathLength - 1 && finalBasePath[basePathLength - 1] == directorySeperator))
			{
				// Equal paths: base C:\Music\ against C:\Music stops at 8, the base's last index
				// and also fullPath's length, so the J2s(17108) value is returned.
				if (firstDifferenceCharIdx == fullPathLength)
				{
					// both pathes are the same
					return StringTable.J2s(17108);
				}

				// The separator check keeps base C:\Music\ and C:\MusicBox from counting as
				// nested. They split at 8 where fullPath has 'c' before that position, so the code
				// falls through to the hop count.
				if (fullPathLength > basePathLength && finalFullPath[firstDifferenceCharIdx - 1] == directorySeperator)
				{
					return finalFullPath.Substring(firstDifferenceCharIdx);
				}
			}

			// count the folder hops needed from basePath
			i = firstDifferenceCharIdx;
			// Counting starts at one hop for the folder where the paths diverge, plus one for each
			// further basePath separator followed by more characters. Base C:\Music\Rock\ with
			// C:\Music\Pop\song.mp3 diverges at 9, and the final separator has nothing after it,
			// so the count stays 1.
			countFolderHops = 1;
			// Adds a hop when the divergence falls exactly on a basePath separator that fullPath
			// lacks at that position.
			if (i + 1 < basePathLength && finalBasePath[i] == directorySeperator &&
				i < fullPathLength && finalFullPath[i] != directorySeperator)
			{
				countFolderHops++;
			}

			while (i < basePathLength)
			{
				i++;
				if (i < basePathLength && finalBasePath[i] == directorySeperator)
				{
					i++;
					if (i < basePathLength)
					{
						countFolderHops++;
					}
				}
			}

			// A maxFolderHops of 0 or less disables the limit.
			if (maxFolderHops > 0 && countFolderHops > maxFolderHops)
			{
				return finalFullPath;
			}

			// Moves the cut back to the start of the folder name where the paths differ, so a
			// shared prefix is not split. Base C:\M\Rock\ with C:\M\Rome\x differ at 7 ('c' vs
			// 'm') and the cut moves back to 5, the R of Rome.
			if (firstDifferenceCharIdx < fullPathLength ||
				(firstDifferenceCharIdx < basePathLength && finalBasePath[firstDifferenceCharIdx] != directorySeperator))
			{
				// go back to the start of the differing folder name
				while (firstDifferenceCharIdx > 0 && finalFullPath[firstDifferenceCharIdx - 1] != directorySeperator)
				{
					firstDifferenceCharIdx--;
				}
			}

			// Counts three characters per hop plus the remaining tail of fullPath; if the total
			// exceeds 512, fullPath is returned instead.
			if (countFolderHops * 3 + fullPathLength - firstDifferenceCharIdx > MaxPathLength)
			{
				// we will run out of the max possible path length
				return finalFullPath;
			}

			// Each hop adds the J2s(25120) segment and a separator. In the Rock and Pop example
			// that is one segment, and Pop\song.mp3 is appended next.
			for (i = 0; i < countFolderHops; i++)
			{
				finalRelativeOrResolvedPath = finalRelativeOrResolvedPath + StringTable.J2s(25120) + directorySeperator;
			}

			if (firstDifferenceCharIdx < fullPathLength || (firstDifferenceCharIdx < basePathLength && finalBasePath[firstDifferenceCharIdx] != directorySeperator))
			{
				finalRelativeOrResolvedPath = finalRelativeOrResolvedPath + finalFullPath.Substring(firstDifferenceCharIdx);
			}
			else
			{
				// Nothing of fullPath is left, so only the hop segments are returned, without
				// their last separator.
				finalRelativeOrResolvedPath = finalRelativeOrResolvedPath.Trim(directorySeperator);
			}

			return finalRelativeOrResolvedPath;
		}

		/// <summary>
		/// Wraps ScanFiles with the J2s(80) pattern and maps the results to full paths. ScanFiles
		/// builds its whole list before returning, so this try covers the entire scan, and any
		/// error gives an empty sequence.
		/// </summary>
		public static IEnumerable<string> GetFilePaths(string directory, bool bRecursive, bool bOnlyVisible, IEnumerable<string> listExtensions)
		{
			try
			{
				return ScanFiles(directory, StringTable.J2s(80), bRecursive, bOnlyVisible, listExtensions).Select(fi => fi.FullName);
			}
			catch
			{
				return Enumerable.Empty<string>();
			}
		}

		/// <summary>
		/// Same as GetFilePaths but with a caller-chosen pattern; ScanFiles replaces a null or
		/// empty pattern with J2s(80).
		/// </summary>
		public static IEnumerable<string> GetFilePathsWithPattern(string directory, string fileNamePattern, bool bRecursive, bool bOnlyVisible, IEnumerable<string> listExtensions)
		{
			try
			{
				return ScanFiles(directory, fileNamePattern, bRecursive, bOnlyVisible, listExtensions).Select(fi => fi.FullName);
			}
			catch
			{
				return Enumerable.Empty<string>();
			}
		}

		/// <summary>
		/// Depth-first scan using an explicit stack instead of recursion, so deep trees don't grow
		/// the call stack. A folder's files are added before its subfolders are pushed, and the
		/// last subfolder pushed is visited next, so results are not in alphabetical order. An
		/// error in one folder skips only that folder's files or subfolders.
		/// </summary>
		public static List<FileInfo> ScanFiles(string directory, string fileNamePattern, bool bRecursive, bool bOnlyVisible, IEnumerable<string> listExtensions)
		{
			if (string.IsNullOrEmpty(fileNamePattern))
			{
				fileNamePattern = StringTable.J2s(80);
			}

			HashSet<string> setExtensions = null;
			// Extensions are checked against FileInfo.Extension lower-cased, which includes the
			// dot. Entries must therefore look like ".mp3"; an entry ".MP3" never matches, because
			// the set compares exactly.
			if (listExtensions != null)
			{
				setExtensions = new HashSet<string>(listExtensions);
			}

			List<FileInfo> listResults = new List<FileInfo>();
			Stack<DirectoryInfo> stackDirectories = new Stack<DirectoryInfo>();

			// Cleared first so a leftover cancel request doesn't end this scan at once. The flag
			// is one static shared by every scan, so scans running at the same time also cancel or
			// reset each other.
			CancelScan = false;

			try
			{
				// DirectoryInfo rejects null or malformed paths here. A well-formed folder that
				// doesn't exist gets through, and its enumeration fails below instead, which
				// yields an empty list.
				stackDirectories.Push(new DirectoryInfo(directory));
			}
			catch
			{
				// directory does not exist
				return listResults;
			}

			while (stackDirectories.Count > 0)
			{
				// Checked before each folder, so a cancel takes effect between folders and returns
				// the files collected so far.
				if (CancelScan)
				{
					break;
				}
				DirectoryInfo di = stackDirectories.Pop();
				try
				{
					// check flag -> stop?
					if (CancelScan)
					{
						break;
					}
					try
					{
						// A null or empty extension list means no filtering; setExtensions is only
						// read when the list has entries.
						if (listExtensions == null || !listExtensions.Any())
						{
							if (bOnlyVisible)
							{
								listResults.AddRange(di.EnumerateFiles(fileNamePattern, SearchOption.TopDirectoryOnly).Where(f => !f.Attributes.HasFlag(FileAttributes.Hidden)));
							}
							else
							{
								listResults.AddRange(di.EnumerateFiles(fileNamePattern, SearchOption.TopDirectoryOnly));
							}
						}
						else
						{
							// filter file extensions
							if (bOnlyVisible)
							{
								listResults.AddRange(di.EnumerateFiles(fileNamePattern, SearchOption.TopDirectoryOnly).Where(f => setExtensions.Contains(f.Extension.ToLower()) && !f.Attributes.HasFlag(FileAttributes.Hidden)));
							}
							else
							{
								listResults.AddRange(di.EnumerateFiles(fileNamePattern, SearchOption.TopDirectoryOnly).Where(f => setExtensions.Contains(f.Extension.ToLower())));
							}
						}
					}
					catch
					{
						// ignored
					}

					// With bOnlyVisible, hidden folders are not entered, so files below them never
					// appear even when those files are visible.
					if (bRecursive && !CancelScan)
					{
						try
						{
							if (bOnlyVisible)
							{
								foreach (DirectoryInfo diSub in di.EnumerateDirectories().Where(d => !d.Attributes.HasFlag(FileAttributes.Hidden)))
								{
									stackDirectories.Push(diSub);
								}
							}
							else
							{
								foreach (DirectoryInfo diSub in di.EnumerateDirectories())
								{
									stackDirectories.Push(diSub);
								}
							}
						}
						catch
						{
							// ignored
						}
					}
				}
				catch
				{

				}
			}
			// set flag -> done
			CancelScan = false;

			return listResults;
		}

		/// <summary>
		/// Copies sourcePath into targetPath, creating the target if needed. Every failure, for a
		/// file, a folder or the whole source, is swallowed, so a partial copy still returns
		/// normally. With overwrite false, a file that already exists makes CopyTo throw and is
		/// skipped.
		/// </summary>
		public static void CopyDirectory(string sourcePath, string targetPath, bool overwrite, bool bRecursive, List<string> listExcludeFiles = null, List<string> listExcludeDirectories = null)
		{
			// check target directory
			try
			{
				if (!Directory.Exists(targetPath))
				{
					// create target directory
					Directory.CreateDirectory(targetPath);
				}
			}
			catch
			{

			}

			try
			{
				DirectoryInfo di = new DirectoryInfo(sourcePath);
				try
				{
					foreach (var file in di.EnumerateFiles())
					{
						try
						{
							// File exclusion is a case-insensitive suffix match on the name, so
							// ".tmp" skips "a.TMP" and "log" also skips "changelog".
							if (listExcludeFiles != null && listExcludeFiles.Count > 0)
							{
								bool bIgnoreFile = false;
								foreach (var item in listExcludeFiles)
								{
									if (file.Name.ToLower().EndsWith(item.ToLower()))
									{
										bIgnoreFile = true;
										break;
									}
								}
								if (bIgnoreFile)
								{
									continue;
								}
							}
							file.CopyTo(Path.Combine(targetPath, file.Name), overwrite);
						}
						catch
						{

						}
					}
				}
				catch
				{

				}

				if (bRecursive)
				{
					// recursive copy of sub directories
					try
					{
						foreach (var item in di.EnumerateDirectories())
						{
							try
							{
								// Folder exclusion is an exact name match that ignores case,
								// applied at every depth: excluding "cache" skips any folder named
								// Cache anywhere in the tree.
								if (listExcludeDirectories != null && listExcludeDirectories.Count > 0)
								{
									if (listExcludeDirectories.Contains(item.Name, StringComparer.OrdinalIgnoreCase))
									{
										continue;
									}
								}
								// The same flags and exclude lists are passed down to each
								// subfolder.
								CopyDirectory(item.FullName, Path.Combine(targetPath, item.Name), overwrite, bRecursive, listExcludeFiles, listExcludeDirectories);
							}
							catch
							{
							}
						}
					}
					catch
					{

					}
				}
			}
			catch
			{

			}
		}

		/// <summary>
		/// True when the text contains the J2s(25128) marker; ExpandTokens uses this to return
		/// early without running the regex. A null text throws.
		/// </summary>
		public static bool ContainsToken(string text)
		{
			if (text.IndexOf(StringTable.J2s(25128)) < 0)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Expands environment variables first, then replaces each match of the J2s(25136) pattern
		/// with the text from rawTag2Value. A token rawTag2Value doesn't know becomes an empty
		/// string.
		/// </summary>
		public static string ExpandTokens(string tag, object tagInfo, bool bCleanup = false)
		{
			// Because this runs before the token check, an environment value that contains token
			// text gets those tokens expanded too.
			tag = Environment.ExpandEnvironmentVariables(tag);

			if (!ContainsToken(tag))
			{
				return tag;
			}

			StringBuilder sb = new StringBuilder(tag);

			MatchCollection matches = Regex.Matches(tag, StringTable.J2s(25136));
			if (matches != null)
			{
				Match m; // defines one regular expression match
				// Walks the matches from last to first, so replacing one with text of another
				// length doesn't shift the positions of those still pending. Tokens at 0 and 10
				// are handled at 10 first, keeping 0 valid. Token text is cut from the unchanged
				// tag string, and DateTime.Now is read anew for each token.
				for (int i = matches.Count - 1; i >= 0; i--)
				{
					m = matches[i];
					if (m.Success)
					{
						sb.Remove(m.Index, m.Length);
						sb.Insert(m.Index, rawTag2Value(tag.Substring(m.Index, m.Length), DateTime.Now, tagInfo, bCleanup));
					}
				}

				tag = sb.ToString();
			}
			return tag;
		}

		/// <summary>
		/// Maps one whole token to its text by exact comparison against the table entries. If none
		/// matches, it tries the hex-character prefix and then, when tagInfo is a Match, numeric
		/// formatting. Most metadata tokens accept a MediaEntry or a TAG_INFO; some only a
		/// MediaEntry. An unknown token, or a tagInfo of another type, gives an empty string.
		/// </summary>
		private static string rawTag2Value(string tag, DateTime _dt, object tagInfo, bool bCleanup = false)
		{
			string v = string.Empty;

			// Nine date and time tokens each format _dt with their own format string.
			if (tag == StringTable.J2s(25158))
			{
				v = _dt.ToString(StringTable.J2s(28902));
			}
			else if (tag == StringTable.J2s(25174))
			{
				v = _dt.ToString(StringTable.J2s(28944));
			}
			else if (tag == StringTable.J2s(25192))
			{
				v = _dt.ToString(StringTable.J2s(28956));
			}
			else if (tag == StringTable.J2s(25206))
			{
				v = _dt.ToString(StringTable.J2s(28964));
			}
			else if (tag == StringTable.J2s(25220))
			{
				v = _dt.ToString(StringTable.J2s(28972));
			}
			else if (tag == StringTable.J2s(25236))
			{
				v = _dt.ToString(StringTable.J2s(28982));
			}
			else if (tag == StringTable.J2s(25250))
			{
				v = _dt.ToString(StringTable.J2s(28990));
			}
			else if (tag == StringTable.J2s(25264))
			{
				v = _dt.ToString(StringTable.J2s(28998));
			}
			else if (tag == StringTable.J2s(25278))
			{
				v = _dt.ToString(StringTable.J2s(29006));
			}
			else if (tag == StringTable.J2s(25292))
			{
				// These nine reuse the nine format strings of the block above on the next day, so
				// each pair differs only in the date.
				v = _dt.AddDays(1).ToString(StringTable.J2s(28902));
			}
			else if (tag == StringTable.J2s(25318))
			{
				v = _dt.AddDays(1).ToString(StringTable.J2s(28944));
			}
			else if (tag == StringTable.J2s(25354))
			{
				v = _dt.AddDays(1).ToString(StringTable.J2s(28956));
			}
			else if (tag == StringTable.J2s(25386))
			{
				v = _dt.AddDays(1).ToString(StringTable.J2s(28964));
			}
			else if (tag == StringTable.J2s(25418))
			{
				v = _dt.AddDays(1).ToString(StringTable.J2s(28972));
			}
			else if (tag == StringTable.J2s(25452))
			{
				v = _dt.AddDays(1).ToString(StringTable.J2s(28982));
			}
			else if (tag == StringTable.J2s(25484))
			{
				v = _dt.AddDays(1).ToString(StringTable.J2s(28990));
			}
			else if (tag == StringTable.J2s(25516))
			{
				v = _dt.AddDays(1).ToString(StringTable.J2s(28998));
			}
			else if (tag == StringTable.J2s(25548))
			{
				v = _dt.AddDays(1).ToString(StringTable.J2s(29006));
			}
			else if (tag == StringTable.J2s(25580))
			{
				// Machine, user and domain names are read straight from Environment.
				v = System.Environment.MachineName;
			}
			else if (tag == StringTable.J2s(25612))
			{
				v = System.Environment.UserName;
			}
			else if (tag == StringTable.J2s(25638))
			{
				v = System.Environment.UserDomainName;
			}
			else if (tag == StringTable.J2s(25676))
			{
				// These tokens yield fixed strings from the table, and one of them
				// Environment.NewLine.
				v = StringTable.J2s(29014);
			}
			else if (tag == StringTable.J2s(25692))
			{
				v = StringTable.J2s(16110);
			}
			else if (tag == StringTable.J2s(25710))
			{
				v = System.Environment.NewLine;
			}
			else if (tag == StringTable.J2s(25728))
			{
				v = StringTable.J2s(29020);
			}
			else if (tag == StringTable.J2s(25742))
			{
				v = StringTable.J2s(598);
			}
			else if (tag == StringTable.J2s(25756))
			{
				// The file-related tokens take the path from whichever of the two source types is
				// passed and apply a Path method to it.
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).Filename;
				}
				else if (tagInfo is TAG_INFO)
				{
					v = ((TAG_INFO)tagInfo).filename;
				}
			}
			else if (tag == StringTable.J2s(25796))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					v = System.IO.Path.GetFileName(((ProppFrexx.MediaEntry)tagInfo).Filename);
				}
				else if (tagInfo is TAG_INFO)
				{
					v = System.IO.Path.GetFileName(((TAG_INFO)tagInfo).filename);
				}
			}
			else if (tag == StringTable.J2s(25822))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					v = System.IO.Path.GetFileNameWithoutExtension(((ProppFrexx.MediaEntry)tagInfo).Filename);
				}
				else if (tagInfo is TAG_INFO)
				{
					v = System.IO.Path.GetFileNameWithoutExtension(((TAG_INFO)tagInfo).filename);
				}
			}
			else if (tag == StringTable.J2s(25868))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					v = System.IO.Path.GetDirectoryName(((ProppFrexx.MediaEntry)tagInfo).Filename);
				}
				else if (tagInfo is TAG_INFO)
				{
					v = System.IO.Path.GetDirectoryName(((TAG_INFO)tagInfo).filename);
				}
			}
			else if (tag == StringTable.J2s(25900))
			{
				// Produces the same value as the token before it: the folder that contains the
				// file.
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					v = System.IO.Path.GetDirectoryName(((ProppFrexx.MediaEntry)tagInfo).Filename);
				}
				else if (tagInfo is TAG_INFO)
				{
					v = System.IO.Path.GetDirectoryName(((TAG_INFO)tagInfo).filename);
				}
			}
			else if (tag == StringTable.J2s(25936))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					v = System.IO.Path.GetPathRoot(((ProppFrexx.MediaEntry)tagInfo).Filename);
				}
				else if (tagInfo is TAG_INFO)
				{
					v = System.IO.Path.GetPathRoot(((TAG_INFO)tagInfo).filename);
				}
			}
			else if (tag == StringTable.J2s(25980))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					// The GUID is formatted with the J2s(12392) format specifier.
					v = ((ProppFrexx.MediaEntry)tagInfo).GUID.ToString(StringTable.J2s(12392));
				}
			}
			else if (tag == StringTable.J2s(25998))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).Trackname;
				}
				else if (tagInfo is TAG_INFO)
				{
					// A TAG_INFO is given no track-name field here, so its ToString result is
					// used.
					v = ((TAG_INFO)tagInfo).ToString();
				}
			}
			else if (tag == StringTable.J2s(26026))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).Title;
				}
				else if (tagInfo is TAG_INFO)
				{
					v = ((TAG_INFO)tagInfo).title;
				}
			}
			else if (tag == StringTable.J2s(26046))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).Artist;
				}
				else if (tagInfo is TAG_INFO)
				{
					v = ((TAG_INFO)tagInfo).artist;
				}
			}
			else if (tag == StringTable.J2s(26068))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).Album;
				}
				else if (tagInfo is TAG_INFO)
				{
					v = ((TAG_INFO)tagInfo).album;
				}
			}
			else if (tag == StringTable.J2s(26088))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).Year;
				}
				else if (tagInfo is TAG_INFO)
				{
					v = ((TAG_INFO)tagInfo).year;
				}
			}
			else if (tag == StringTable.J2s(26106))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).Genre;
				}
				else if (tagInfo is TAG_INFO)
				{
					v = ((TAG_INFO)tagInfo).genre;
				}
			}
			else if (tag == StringTable.J2s(26126))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).Grouping;
				}
				else if (tagInfo is TAG_INFO)
				{
					v = ((TAG_INFO)tagInfo).grouping;
				}
			}
			else if (tag == StringTable.J2s(26152))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).Mood;
				}
				else if (tagInfo is TAG_INFO)
				{
					v = ((TAG_INFO)tagInfo).mood;
				}
			}
			else if (tag == StringTable.J2s(26170))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).ISRC;
				}
				else if (tagInfo is TAG_INFO)
				{
					v = ((TAG_INFO)tagInfo).isrc;
				}
			}
			else if (tag == StringTable.J2s(26188))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).Rating;
				}
				else if (tagInfo is TAG_INFO)
				{
					v = ((TAG_INFO)tagInfo).rating;
				}
			}
			else if (tag == StringTable.J2s(26210))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					// Numbers use InvariantCulture, so the decimal separator doesn't follow the
					// user's locale.
					v = ((ProppFrexx.MediaEntry)tagInfo).BPM.ToString(StringTable.J2s(8648), System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (tagInfo is TAG_INFO)
				{
					v = ((TAG_INFO)tagInfo).bpm;
				}
			}
			else if (tag == StringTable.J2s(26226))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).EntryType.ToString();
				}
			}
			else if (tag == StringTable.J2s(26254))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).Options.ToString();
				}
			}
			else if (tag == StringTable.J2s(26278))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).TrackEndIndicator.ToString();
				}
			}
			else if (tag == StringTable.J2s(26322))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).TrackStartIndicator.ToString();
				}
			}
			else if (tag == StringTable.J2s(26370))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).TempoStart.ToString();
				}
			}
			else if (tag == StringTable.J2s(26400))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).TempoEnd.ToString();
				}
			}
			else if (tag == StringTable.J2s(26426))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).ModeratorText;
				}
			}
			else if (tag == StringTable.J2s(26462))
			{
				// Duration tokens come in three forms: text from Duration2String, seconds with the
				// J2s(8648) format, and seconds times 1000 with the J2s(29026) format.
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					v = ProppFrexx.PlayerHelper.Duration2String(((ProppFrexx.MediaEntry)tagInfo).Duration);
				}
				else if (tagInfo is TAG_INFO)
				{
					v = ProppFrexx.PlayerHelper.Duration2String(((TAG_INFO)tagInfo).duration);
				}
			}
			else if (tag == StringTable.J2s(26484))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					// A 12.5 second duration gives 12.5 formatted with J2s(8648) here, and 12500
					// formatted with J2s(29026) in the next token.
					v = ((ProppFrexx.MediaEntry)tagInfo).Duration.TotalSeconds.ToString(StringTable.J2s(8648), System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (tagInfo is TAG_INFO)
				{
					v = ((TAG_INFO)tagInfo).duration.ToString(StringTable.J2s(8648), System.Globalization.CultureInfo.InvariantCulture);
				}
			}
			else if (tag == StringTable.J2s(26512))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).Duration.TotalMilliseconds.ToString(StringTable.J2s(29026), System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (tagInfo is TAG_INFO)
				{
					v = (((TAG_INFO)tagInfo).duration * 1000).ToString(StringTable.J2s(29026), System.Globalization.CultureInfo.InvariantCulture);
				}
			}
			else if (tag == StringTable.J2s(26538))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).DurationAsString;
				}
				else if (tagInfo is TAG_INFO)
				{
					v = ProppFrexx.PlayerHelper.Duration2String(((TAG_INFO)tagInfo).duration);
				}
			}
			else if (tag == StringTable.J2s(26564))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					// A TAG_INFO has no effective duration or playtime, so these variants fall
					// back to its plain duration.
					v = ((ProppFrexx.MediaEntry)tagInfo).EffectiveDuration.TotalSeconds.ToString(StringTable.J2s(8648), System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (tagInfo is TAG_INFO)
				{
					v = ((TAG_INFO)tagInfo).duration.ToString(StringTable.J2s(8648), System.Globalization.CultureInfo.InvariantCulture);
				}
			}
			else if (tag == StringTable.J2s(26596))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).EffectiveDuration.TotalMilliseconds.ToString(StringTable.J2s(29026), System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (tagInfo is TAG_INFO)
				{
					v = (((TAG_INFO)tagInfo).duration * 1000).ToString(StringTable.J2s(29026), System.Globalization.CultureInfo.InvariantCulture);
				}
			}
			else if (tag == StringTable.J2s(26626))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).PlaytimeAsString;
				}
				else if (tagInfo is TAG_INFO)
				{
					v = ProppFrexx.PlayerHelper.Duration2String(((TAG_INFO)tagInfo).duration);
				}
			}
			else if (tag == StringTable.J2s(26652))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).EffectivePlaytime.TotalSeconds.ToString(StringTable.J2s(8648), System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (tagInfo is TAG_INFO)
				{
					v = ((TAG_INFO)tagInfo).duration.ToString(StringTable.J2s(8648), System.Globalization.CultureInfo.InvariantCulture);
				}
			}
			else if (tag == StringTable.J2s(26684))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).EffectivePlaytime.TotalMilliseconds.ToString(StringTable.J2s(29026), System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (tagInfo is TAG_INFO)
				{
					v = (((TAG_INFO)tagInfo).duration * 1000).ToString(StringTable.J2s(29026), System.Globalization.CultureInfo.InvariantCulture);
				}
			}
			else if (tag == StringTable.J2s(26714))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).RamptimeAsString;
				}
			}
			else if (tag == StringTable.J2s(26740))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					// RampTime is cut to whole milliseconds before formatting, so 1.2345 s becomes
					// 1234. This token and the next one give the same value.
					v = ((int)(((ProppFrexx.MediaEntry)tagInfo).RampTime * 1000)).ToString(StringTable.J2s(29026), System.Globalization.CultureInfo.InvariantCulture);
				}
			}
			else if (tag == StringTable.J2s(26770))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					v = ((int)(((ProppFrexx.MediaEntry)tagInfo).RampTime * 1000)).ToString(StringTable.J2s(29026), System.Globalization.CultureInfo.InvariantCulture);
				}
			}
			else if (tag == StringTable.J2s(26802))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).OutrotimeAsString;
				}
			}
			else if (tag == StringTable.J2s(26830))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					v = ((int)(((ProppFrexx.MediaEntry)tagInfo).OutroTime * 1000)).ToString(StringTable.J2s(29026), System.Globalization.CultureInfo.InvariantCulture);
				}
			}
			else if (tag == StringTable.J2s(26862))
			{
				// Cue fields use sentinels: CueIn, FullLevel, Ramp and Ramp2 at -1, and Outro,
				// FadeOut, Next and CueOut at Double.MaxValue, give an empty string instead of a
				// formatted number.
				if (tagInfo is ProppFrexx.MediaEntry && (((ProppFrexx.MediaEntry)tagInfo).CueIn != -1.0))
				{
					v = ProppFrexx.PlayerHelper.Duration2String(((ProppFrexx.MediaEntry)tagInfo).CueIn);
				}
			}
			else if (tag == StringTable.J2s(26882))
			{
				if (tagInfo is ProppFrexx.MediaEntry && (((ProppFrexx.MediaEntry)tagInfo).CueIn != -1.0))
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).CueIn.ToString(StringTable.J2s(8648), System.Globalization.CultureInfo.InvariantCulture);
				}
			}
			else if (tag == StringTable.J2s(26908))
			{
				if (tagInfo is ProppFrexx.MediaEntry && (((ProppFrexx.MediaEntry)tagInfo).CueIn != -1.0))
				{
					v = (((ProppFrexx.MediaEntry)tagInfo).CueIn * 1000).ToString(StringTable.J2s(29026), System.Globalization.CultureInfo.InvariantCulture);
				}
			}
			else if (tag == StringTable.J2s(26932))
			{
				// CueInOffset counts 0 as unset, so a zero offset prints nothing.
				if (tagInfo is ProppFrexx.MediaEntry && ((ProppFrexx.MediaEntry)tagInfo).CueInOffset != 0)
				{
					v = ProppFrexx.PlayerHelper.Duration2String(((ProppFrexx.MediaEntry)tagInfo).CueInOffset);
				}
			}
			else if (tag == StringTable.J2s(26964))
			{
				if (tagInfo is ProppFrexx.MediaEntry && ((ProppFrexx.MediaEntry)tagInfo).CueInOffset != 0)
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).CueInOffset.ToString(StringTable.J2s(8648), System.Globalization.CultureInfo.InvariantCulture);
				}
			}
			else if (tag == StringTable.J2s(27002))
			{
				if (tagInfo is ProppFrexx.MediaEntry && ((ProppFrexx.MediaEntry)tagInfo).CueInOffset != 0)
				{
					v = (((ProppFrexx.MediaEntry)tagInfo).CueInOffset * 1000).ToString(StringTable.J2s(29026), System.Globalization.CultureInfo.InvariantCulture);
				}
			}
			else if (tag == StringTable.J2s(27038))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).MixIn.ToString();
				}
			}
			else if (tag == StringTable.J2s(27058))
			{
				if (tagInfo is ProppFrexx.MediaEntry && (((ProppFrexx.MediaEntry)tagInfo).FullLevel != -1.0))
				{
					v = ProppFrexx.PlayerHelper.Duration2String(((ProppFrexx.MediaEntry)tagInfo).FullLevel);
				}
			}
			else if (tag == StringTable.J2s(27086))
			{
				if (tagInfo is ProppFrexx.MediaEntry && (((ProppFrexx.MediaEntry)tagInfo).FullLevel != -1.0))
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).FullLevel.ToString(StringTable.J2s(8648), System.Globalization.CultureInfo.InvariantCulture);
				}
			}
			else if (tag == StringTable.J2s(27120))
			{
				if (tagInfo is ProppFrexx.MediaEntry && (((ProppFrexx.MediaEntry)tagInfo).FullLevel != -1.0))
				{
					v = (((ProppFrexx.MediaEntry)tagInfo).FullLevel * 1000).ToString(StringTable.J2s(29026), System.Globalization.CultureInfo.InvariantCulture);
				}
			}
			else if (tag == StringTable.J2s(27152))
			{
				if (tagInfo is ProppFrexx.MediaEntry && (((ProppFrexx.MediaEntry)tagInfo).Ramp != -1.0))
				{
					v = ProppFrexx.PlayerHelper.Duration2String(((ProppFrexx.MediaEntry)tagInfo).Ramp);
				}
			}
			else if (tag == StringTable.J2s(27170))
			{
				if (tagInfo is ProppFrexx.MediaEntry && (((ProppFrexx.MediaEntry)tagInfo).Ramp != -1.0))
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).Ramp.ToString(StringTable.J2s(8648), System.Globalization.CultureInfo.InvariantCulture);
				}
			}
			else if (tag == StringTable.J2s(27194))
			{
				if (tagInfo is ProppFrexx.MediaEntry && (((ProppFrexx.MediaEntry)tagInfo).Ramp != -1.0))
				{
					v = (((ProppFrexx.MediaEntry)tagInfo).Ramp * 1000).ToString(StringTable.J2s(29026), System.Globalization.CultureInfo.InvariantCulture);
				}
			}
			else if (tag == StringTable.J2s(27216))
			{
				if (tagInfo is ProppFrexx.MediaEntry && (((ProppFrexx.MediaEntry)tagInfo).Ramp2 != -1.0))
				{
					v = ProppFrexx.PlayerHelper.Duration2String(((ProppFrexx.MediaEntry)tagInfo).Ramp2);
				}
			}
			else if (tag == StringTable.J2s(27236))
			{
				if (tagInfo is ProppFrexx.MediaEntry && (((ProppFrexx.MediaEntry)tagInfo).Ramp2 != -1.0))
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).Ramp2.ToString(StringTable.J2s(8648), System.Globalization.CultureInfo.InvariantCulture);
				}
			}
			else if (tag == StringTable.J2s(27262))
			{
				if (tagInfo is ProppFrexx.MediaEntry && (((ProppFrexx.MediaEntry)tagInfo).Ramp2 != -1.0))
				{
					v = (((ProppFrexx.MediaEntry)tagInfo).Ramp2 * 1000).ToString(StringTable.J2s(29026), System.Globalization.CultureInfo.InvariantCulture);
				}
			}
			else if (tag == StringTable.J2s(27286))
			{
				if (tagInfo is ProppFrexx.MediaEntry && (((ProppFrexx.MediaEntry)tagInfo).Outro != Double.MaxValue))
				{
					v = ProppFrexx.PlayerHelper.Duration2String(((ProppFrexx.MediaEntry)tagInfo).Outro);
				}
			}
			else if (tag == StringTable.J2s(27306))
			{
				if (tagInfo is ProppFrexx.MediaEntry && (((ProppFrexx.MediaEntry)tagInfo).Outro != Double.MaxValue))
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).Outro.ToString(StringTable.J2s(8648), System.Globalization.CultureInfo.InvariantCulture);
				}
			}
			else if (tag == StringTable.J2s(27332))
			{
				if (tagInfo is ProppFrexx.MediaEntry && (((ProppFrexx.MediaEntry)tagInfo).Outro != Double.MaxValue))
				{
					v = (((ProppFrexx.MediaEntry)tagInfo).Outro * 1000).ToString(StringTable.J2s(29026), System.Globalization.CultureInfo.InvariantCulture);
				}
			}
			else if (tag == StringTable.J2s(27356))
			{
				if (tagInfo is ProppFrexx.MediaEntry && (((ProppFrexx.MediaEntry)tagInfo).FadeOut != Double.MaxValue))
				{
					v = ProppFrexx.PlayerHelper.Duration2String(((ProppFrexx.MediaEntry)tagInfo).FadeOut);
				}
			}
			else if (tag == StringTable.J2s(27380))
			{
				if (tagInfo is ProppFrexx.MediaEntry && (((ProppFrexx.MediaEntry)tagInfo).FadeOut != Double.MaxValue))
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).FadeOut.ToString(StringTable.J2s(8648), System.Globalization.CultureInfo.InvariantCulture);
				}
			}
			else if (tag == StringTable.J2s(27410))
			{
				if (tagInfo is ProppFrexx.MediaEntry && (((ProppFrexx.MediaEntry)tagInfo).FadeOut != Double.MaxValue))
				{
					v = (((ProppFrexx.MediaEntry)tagInfo).FadeOut * 1000).ToString(StringTable.J2s(29026), System.Globalization.CultureInfo.InvariantCulture);
				}
			}
			else if (tag == StringTable.J2s(27438))
			{
				if (tagInfo is ProppFrexx.MediaEntry && (((ProppFrexx.MediaEntry)tagInfo).Next != Double.MaxValue))
				{
					v = ProppFrexx.PlayerHelper.Duration2String(((ProppFrexx.MediaEntry)tagInfo).Next);
				}
			}
			else if (tag == StringTable.J2s(27456))
			{
				if (tagInfo is ProppFrexx.MediaEntry && (((ProppFrexx.MediaEntry)tagInfo).Next != Double.MaxValue))
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).Next.ToString(StringTable.J2s(8648), System.Globalization.CultureInfo.InvariantCulture);
				}
			}
			else if (tag == StringTable.J2s(27480))
			{
				if (tagInfo is ProppFrexx.MediaEntry && (((ProppFrexx.MediaEntry)tagInfo).Next != Double.MaxValue))
				{
					v = (((ProppFrexx.MediaEntry)tagInfo).Next * 1000).ToString(StringTable.J2s(29026), System.Globalization.CultureInfo.InvariantCulture);
				}
			}
			else if (tag == StringTable.J2s(27502))
			{
				if (tagInfo is ProppFrexx.MediaEntry && (((ProppFrexx.MediaEntry)tagInfo).CueOut != Double.MaxValue))
				{
					v = ProppFrexx.PlayerHelper.Duration2String(((ProppFrexx.MediaEntry)tagInfo).CueOut);
				}
			}
			else if (tag == StringTable.J2s(27524))
			{
				if (tagInfo is ProppFrexx.MediaEntry && (((ProppFrexx.MediaEntry)tagInfo).CueOut != Double.MaxValue))
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).CueOut.ToString(StringTable.J2s(8648), System.Globalization.CultureInfo.InvariantCulture);
				}
			}
			else if (tag == StringTable.J2s(27552))
			{
				if (tagInfo is ProppFrexx.MediaEntry && (((ProppFrexx.MediaEntry)tagInfo).CueOut != Double.MaxValue))
				{
					v = (((ProppFrexx.MediaEntry)tagInfo).CueOut * 1000).ToString(StringTable.J2s(29026), System.Globalization.CultureInfo.InvariantCulture);
				}
			}
			else if (tag == StringTable.J2s(27578))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					// These tokens read the cue point named J2s(8608) from the entry. When the
					// entry has no such cue point the token is empty; the same sentinels apply as
					// for the entry's own cue fields.
					var cp = ((ProppFrexx.MediaEntry)tagInfo).GetCuePoint(StringTable.J2s(8608));
					if (cp != null && (cp.CueIn != -1.0D))
					{
						v = ProppFrexx.PlayerHelper.Duration2String(cp.CueIn);
					}
				}
			}
			else if (tag == StringTable.J2s(27606))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					var cp = ((ProppFrexx.MediaEntry)tagInfo).GetCuePoint(StringTable.J2s(8608));
					if (cp != null && (cp.CueIn != -1.0D))
					{
						v = cp.CueIn.ToString(StringTable.J2s(8648), System.Globalization.CultureInfo.InvariantCulture);
					}
				}
			}
			else if (tag == StringTable.J2s(27640))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					var cp = ((ProppFrexx.MediaEntry)tagInfo).GetCuePoint(StringTable.J2s(8608));
					if (cp != null && (cp.CueIn != -1.0D))
					{
						v = (cp.CueIn * 1000).ToString(StringTable.J2s(29026), System.Globalization.CultureInfo.InvariantCulture);
					}
				}
			}
			else if (tag == StringTable.J2s(27672))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					var cp = ((ProppFrexx.MediaEntry)tagInfo).GetCuePoint(StringTable.J2s(8608));
					if (cp != null && (cp.FullLevel != -1.0D))
					{
						v = ProppFrexx.PlayerHelper.Duration2String(cp.FullLevel);
					}
				}
			}
			else if (tag == StringTable.J2s(27708))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					var cp = ((ProppFrexx.MediaEntry)tagInfo).GetCuePoint(StringTable.J2s(8608));
					if (cp != null && (cp.FullLevel != -1.0D))
					{
						v = cp.FullLevel.ToString(StringTable.J2s(8648), System.Globalization.CultureInfo.InvariantCulture);
					}
				}
			}
			else if (tag == StringTable.J2s(27750))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					var cp = ((ProppFrexx.MediaEntry)tagInfo).GetCuePoint(StringTable.J2s(8608));
					if (cp != null && (cp.FullLevel != -1.0D))
					{
						v = (cp.FullLevel * 1000).ToString(StringTable.J2s(29026), System.Globalization.CultureInfo.InvariantCulture);
					}
				}
			}
			else if (tag == StringTable.J2s(27790))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					var cp = ((ProppFrexx.MediaEntry)tagInfo).GetCuePoint(StringTable.J2s(8608));
					if (cp != null && (cp.Ramp != -1.0D))
					{
						v = ProppFrexx.PlayerHelper.Duration2String(cp.Ramp);
					}
				}
			}
			else if (tag == StringTable.J2s(27816))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					var cp = ((ProppFrexx.MediaEntry)tagInfo).GetCuePoint(StringTable.J2s(8608));
					if (cp != null && (cp.Ramp != -1.0D))
					{
						v = cp.Ramp.ToString(StringTable.J2s(8648), System.Globalization.CultureInfo.InvariantCulture);
					}
				}
			}
			else if (tag == StringTable.J2s(27848))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					var cp = ((ProppFrexx.MediaEntry)tagInfo).GetCuePoint(StringTable.J2s(8608));
					if (cp != null && (cp.Ramp != -1.0D))
					{
						v = (cp.Ramp * 1000).ToString(StringTable.J2s(29026), System.Globalization.CultureInfo.InvariantCulture);
					}
				}
			}
			else if (tag == StringTable.J2s(27878))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					var cp = ((ProppFrexx.MediaEntry)tagInfo).GetCuePoint(StringTable.J2s(8608));
					if (cp != null && (cp.Ramp2 != -1.0D))
					{
						v = ProppFrexx.PlayerHelper.Duration2String(cp.Ramp2);
					}
				}
			}
			else if (tag == StringTable.J2s(27906))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					var cp = ((ProppFrexx.MediaEntry)tagInfo).GetCuePoint(StringTable.J2s(8608));
					if (cp != null && (cp.Ramp2 != -1.0D))
					{
						v = cp.Ramp2.ToString(StringTable.J2s(8648), System.Globalization.CultureInfo.InvariantCulture);
					}
				}
			}
			else if (tag == StringTable.J2s(27940))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					var cp = ((ProppFrexx.MediaEntry)tagInfo).GetCuePoint(StringTable.J2s(8608));
					if (cp != null && (cp.Ramp2 != -1.0D))
					{
						v = (cp.Ramp2 * 1000).ToString(StringTable.J2s(29026), System.Globalization.CultureInfo.InvariantCulture);
					}
				}
			}
			else if (tag == StringTable.J2s(27972))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					var cp = ((ProppFrexx.MediaEntry)tagInfo).GetCuePoint(StringTable.J2s(8608));
					if (cp != null && (cp.Outro != Double.MaxValue))
					{
						v = ProppFrexx.PlayerHelper.Duration2String(cp.Outro);
					}
				}
			}
			else if (tag == StringTable.J2s(28000))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					var cp = ((ProppFrexx.MediaEntry)tagInfo).GetCuePoint(StringTable.J2s(8608));
					if (cp != null && (cp.Outro != Double.MaxValue))
					{
						v = cp.Outro.ToString(StringTable.J2s(8648), System.Globalization.CultureInfo.InvariantCulture);
					}
				}
			}
			else if (tag == StringTable.J2s(28034))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					var cp = ((ProppFrexx.MediaEntry)tagInfo).GetCuePoint(StringTable.J2s(8608));
					if (cp != null && (cp.Outro != Double.MaxValue))
					{
						v = (cp.Outro * 1000).ToString(StringTable.J2s(29026), System.Globalization.CultureInfo.InvariantCulture);
					}
				}
			}
			else if (tag == StringTable.J2s(28066))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					var cp = ((ProppFrexx.MediaEntry)tagInfo).GetCuePoint(StringTable.J2s(8608));
					if (cp != null && (cp.FadeOut != Double.MaxValue))
					{
						v = ProppFrexx.PlayerHelper.Duration2String(cp.FadeOut);
					}
				}
			}
			else if (tag == StringTable.J2s(28098))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					var cp = ((ProppFrexx.MediaEntry)tagInfo).GetCuePoint(StringTable.J2s(8608));
					if (cp != null && (cp.FadeOut != Double.MaxValue))
					{
						v = cp.FadeOut.ToString(StringTable.J2s(8648), System.Globalization.CultureInfo.InvariantCulture);
					}
				}
			}
			else if (tag == StringTable.J2s(28136))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					var cp = ((ProppFrexx.MediaEntry)tagInfo).GetCuePoint(StringTable.J2s(8608));
					if (cp != null && (cp.FadeOut != Double.MaxValue))
					{
						v = (cp.FadeOut * 1000).ToString(StringTable.J2s(29026), System.Globalization.CultureInfo.InvariantCulture);
					}
				}
			}
			else if (tag == StringTable.J2s(28172))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					var cp = ((ProppFrexx.MediaEntry)tagInfo).GetCuePoint(StringTable.J2s(8608));
					if (cp != null && (cp.Next != Double.MaxValue))
					{
						v = ProppFrexx.PlayerHelper.Duration2String(cp.Next);
					}
				}
			}
			else if (tag == StringTable.J2s(28198))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					var cp = ((ProppFrexx.MediaEntry)tagInfo).GetCuePoint(StringTable.J2s(8608));
					if (cp != null && (cp.Next != Double.MaxValue))
					{
						v = cp.Next.ToString(StringTable.J2s(8648), System.Globalization.CultureInfo.InvariantCulture);
					}
				}
			}
			else if (tag == StringTable.J2s(28230))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					var cp = ((ProppFrexx.MediaEntry)tagInfo).GetCuePoint(StringTable.J2s(8608));
					if (cp != null && (cp.Next != Double.MaxValue))
					{
						v = (cp.Next * 1000).ToString(StringTable.J2s(29026), System.Globalization.CultureInfo.InvariantCulture);
					}
				}
			}
			else if (tag == StringTable.J2s(28260))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					var cp = ((ProppFrexx.MediaEntry)tagInfo).GetCuePoint(StringTable.J2s(8608));
					if (cp != null && (cp.CueOut != Double.MaxValue))
					{
						v = ProppFrexx.PlayerHelper.Duration2String(cp.CueOut);
					}
				}
			}
			else if (tag == StringTable.J2s(28290))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					var cp = ((ProppFrexx.MediaEntry)tagInfo).GetCuePoint(StringTable.J2s(8608));
					if (cp != null && (cp.CueOut != Double.MaxValue))
					{
						v = cp.CueOut.ToString(StringTable.J2s(8648), System.Globalization.CultureInfo.InvariantCulture);
					}
				}
			}
			else if (tag == StringTable.J2s(28326))
			{
				if (tagInfo is ProppFrexx.MediaEntry)
				{
					var cp = ((ProppFrexx.MediaEntry)tagInfo).GetCuePoint(StringTable.J2s(8608));
					if (cp != null && (cp.CueOut != Double.MaxValue))
					{
						v = (cp.CueOut * 1000).ToString(StringTable.J2s(29026), System.Globalization.CultureInfo.InvariantCulture);
					}
				}
			}
			else if (tag == StringTable.J2s(28360))
			{
				// Extended tags come from the entry's TAGs object. An entry without TAGs falls
				// through to the TAG_INFO test, which fails, so the token is empty.
				if (tagInfo is ProppFrexx.MediaEntry && !(((ProppFrexx.MediaEntry)tagInfo).TAGs is null))
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).TAGs.albumartist;
				}
				else if (tagInfo is TAG_INFO)
				{
					v = ((TAG_INFO)tagInfo).albumartist;
				}
			}
			else if (tag == StringTable.J2s(28392))
			{
				if (tagInfo is ProppFrexx.MediaEntry && !(((ProppFrexx.MediaEntry)tagInfo).TAGs is null))
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).TAGs.composer;
				}
				else if (tagInfo is TAG_INFO)
				{
					v = ((TAG_INFO)tagInfo).composer;
				}
			}
			else if (tag == StringTable.J2s(28418))
			{
				if (tagInfo is ProppFrexx.MediaEntry && !(((ProppFrexx.MediaEntry)tagInfo).TAGs is null))
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).TAGs.copyright;
				}
				else if (tagInfo is TAG_INFO)
				{
					v = ((TAG_INFO)tagInfo).copyright;
				}
			}
			else if (tag == StringTable.J2s(28446))
			{
				if (tagInfo is ProppFrexx.MediaEntry && !(((ProppFrexx.MediaEntry)tagInfo).TAGs is null))
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).TAGs.encodedby;
				}
				else if (tagInfo is TAG_INFO)
				{
					v = ((TAG_INFO)tagInfo).encodedby;
				}
			}
			else if (tag == StringTable.J2s(28474))
			{
				if (tagInfo is ProppFrexx.MediaEntry && !(((ProppFrexx.MediaEntry)tagInfo).TAGs is null))
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).TAGs.track;
				}
				else if (tagInfo is TAG_INFO)
				{
					v = ((TAG_INFO)tagInfo).track;
				}
			}
			else if (tag == StringTable.J2s(28506))
			{
				if (tagInfo is ProppFrexx.MediaEntry && !(((ProppFrexx.MediaEntry)tagInfo).TAGs is null))
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).TAGs.disc;
				}
				else if (tagInfo is TAG_INFO)
				{
					v = ((TAG_INFO)tagInfo).disc;
				}
			}
			else if (tag == StringTable.J2s(28536))
			{
				if (tagInfo is ProppFrexx.MediaEntry && !(((ProppFrexx.MediaEntry)tagInfo).TAGs is null))
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).TAGs.publisher;
				}
				else if (tagInfo is TAG_INFO)
				{
					v = ((TAG_INFO)tagInfo).publisher;
				}
			}
			else if (tag == StringTable.J2s(28564))
			{
				if (tagInfo is ProppFrexx.MediaEntry && !(((ProppFrexx.MediaEntry)tagInfo).TAGs is null))
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).TAGs.conductor;
				}
				else if (tagInfo is TAG_INFO)
				{
					v = ((TAG_INFO)tagInfo).conductor;
				}
			}
			else if (tag == StringTable.J2s(28592))
			{
				if (tagInfo is ProppFrexx.MediaEntry && !(((ProppFrexx.MediaEntry)tagInfo).TAGs is null))
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).TAGs.lyricist;
				}
				else if (tagInfo is TAG_INFO)
				{
					v = ((TAG_INFO)tagInfo).lyricist;
				}
			}
			else if (tag == StringTable.J2s(28618))
			{
				if (tagInfo is ProppFrexx.MediaEntry && !(((ProppFrexx.MediaEntry)tagInfo).TAGs is null))
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).TAGs.remixer;
				}
				else if (tagInfo is TAG_INFO)
				{
					v = ((TAG_INFO)tagInfo).remixer;
				}
			}
			else if (tag == StringTable.J2s(28642))
			{
				if (tagInfo is ProppFrexx.MediaEntry && !(((ProppFrexx.MediaEntry)tagInfo).TAGs is null))
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).TAGs.producer;
				}
				else if (tagInfo is TAG_INFO)
				{
					v = ((TAG_INFO)tagInfo).producer;
				}
			}
			else if (tag == StringTable.J2s(28668))
			{
				if (tagInfo is ProppFrexx.MediaEntry && !(((ProppFrexx.MediaEntry)tagInfo).TAGs is null))
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).TAGs.style;
				}
				else if (tagInfo is TAG_INFO)
				{
					v = ((TAG_INFO)tagInfo).style;
				}
			}
			else if (tag == StringTable.J2s(28688))
			{
				if (tagInfo is ProppFrexx.MediaEntry && !(((ProppFrexx.MediaEntry)tagInfo).TAGs is null))
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).TAGs.energy;
				}
				else if (tagInfo is TAG_INFO)
				{
					v = ((TAG_INFO)tagInfo).energy;
				}
			}
			else if (tag == StringTable.J2s(28710))
			{
				if (tagInfo is ProppFrexx.MediaEntry && !(((ProppFrexx.MediaEntry)tagInfo).TAGs is null))
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).TAGs.gender;
				}
				else if (tagInfo is TAG_INFO)
				{
					v = ((TAG_INFO)tagInfo).gender;
				}
			}
			else if (tag == StringTable.J2s(28732))
			{
				if (tagInfo is ProppFrexx.MediaEntry && !(((ProppFrexx.MediaEntry)tagInfo).TAGs is null))
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).TAGs.country;
				}
				else if (tagInfo is TAG_INFO)
				{
					v = ((TAG_INFO)tagInfo).country;
				}
			}
			else if (tag == StringTable.J2s(28756))
			{
				if (tagInfo is ProppFrexx.MediaEntry && !(((ProppFrexx.MediaEntry)tagInfo).TAGs is null))
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).TAGs.bitrate.ToString();
				}
				else if (tagInfo is TAG_INFO)
				{
					v = ((TAG_INFO)tagInfo).bitrate.ToString();
				}
			}
			else if (tag == StringTable.J2s(28780))
			{
				if (tagInfo is ProppFrexx.MediaEntry && !(((ProppFrexx.MediaEntry)tagInfo).TAGs is null))
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).TAGs.channelinfo.ToString();
				}
				else if (tagInfo is TAG_INFO)
				{
					v = ((TAG_INFO)tagInfo).channelinfo.ToString();
				}
			}
			else if (tag == StringTable.J2s(28802))
			{
				if (tagInfo is ProppFrexx.MediaEntry && !(((ProppFrexx.MediaEntry)tagInfo).TAGs is null))
				{
					// Replay gain values use the J2s(29034) format with InvariantCulture.
					v = ((ProppFrexx.MediaEntry)tagInfo).TAGs.replaygain_track_gain.ToString(StringTable.J2s(29034), System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (tagInfo is TAG_INFO)
				{
					v = ((TAG_INFO)tagInfo).replaygain_track_gain.ToString(StringTable.J2s(29034), System.Globalization.CultureInfo.InvariantCulture);
				}
			}
			else if (tag == StringTable.J2s(28840))
			{
				if (tagInfo is ProppFrexx.MediaEntry && !(((ProppFrexx.MediaEntry)tagInfo).TAGs is null))
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).TAGs.replaygain_track_peak.ToString(StringTable.J2s(29034), System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (tagInfo is TAG_INFO)
				{
					v = ((TAG_INFO)tagInfo).replaygain_track_peak.ToString(StringTable.J2s(29034), System.Globalization.CultureInfo.InvariantCulture);
				}
			}
			else if (tag == StringTable.J2s(28878))
			{
				if (tagInfo is ProppFrexx.MediaEntry && !(((ProppFrexx.MediaEntry)tagInfo).TAGs is null))
				{
					v = ((ProppFrexx.MediaEntry)tagInfo).TAGs.comment;
				}
				else if (tagInfo is TAG_INFO)
				{
					v = ((TAG_INFO)tagInfo).comment;
				}
			}
			else if (tag.StartsWith(StringTable.J2s(29042)))
			{
				// The two characters after the first four are read as a hex byte and turned into
				// that character, so 41 becomes A. Text that isn't valid hex leaves the token
				// empty.
				string sHex = tag.Substring(4, 2);
				byte bHex;
				if (byte.TryParse(sHex, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out bHex))
				{
					v = ((char)bHex).ToString();
				}
			}
			else if (tagInfo is Match)
			{
				// Any other token, when tagInfo is a regex Match, is kept as text, and the
				// formatter tags inside it are filled from that Match's groups.
				v = tag;
				ApplyNumericFormatters(ref v, (Match)tagInfo);
			}

			// sanitize?
			if (bCleanup)
			{
				// Cleanup runs on every result, including empty ones.
				v = UnescapeTokenText(v);
			}

			return v;
		}

		/// <summary>
		/// Applies a fixed chain of thirteen replacements in order. Each Replace works on the
		/// previous result, so reordering them can change the output when one replacement produces
		/// text a later one looks for. A null input throws.
		/// </summary>
		public static string UnescapeTokenText(string v)
		{
			return v.Replace(StringTable.J2s(29054), StringTable.J2s(29060))
				.Replace(StringTable.J2s(18252), StringTable.J2s(29070))
				.Replace(StringTable.J2s(510), StringTable.J2s(29080))
				.Replace(StringTable.J2s(29090), StringTable.J2s(29096))
				.Replace(StringTable.J2s(29106), StringTable.J2s(29112))
				.Replace(StringTable.J2s(29122), StringTable.J2s(29128))
				.Replace(StringTable.J2s(15896), StringTable.J2s(29138))
				.Replace(StringTable.J2s(29148), StringTable.J2s(29154))
				.Replace(StringTable.J2s(29164), StringTable.J2s(29170))
				.Replace(StringTable.J2s(29180), StringTable.J2s(29186))
				.Replace(StringTable.J2s(3610), StringTable.J2s(29196))
				.Replace(StringTable.J2s(908), StringTable.J2s(29206))
				.Replace(StringTable.J2s(29216), StringTable.J2s(29222));
		}

		/// <summary>
		/// Rewrites up to four formatter tags in v, one per pattern, using the groups of m. Each
		/// tag carries a group index in capture 1 and, for the first three patterns, a reference
		/// value in capture 2. An index that fails to parse becomes 0, which selects m's whole
		/// match. A reference that fails to parse becomes 0, which removes the tag. Only the first
		/// match of each pattern is read, but Replace removes every identical copy of it.
		/// </summary>
		public static void ApplyNumericFormatters(ref string v, Match m)
		{
			Match match = Regex.Match(v, StringTable.J2s(29232));
			if (match != null && match.Success && match.Groups.Count > 2)
			{
				int group_idx = -1;
				int.TryParse(match.Groups[1].Value, out group_idx);
				float ref_value = -1;
				float.TryParse(match.Groups[2].Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out ref_value);

				// our tag we need to replace
				string tag = v.Substring(match.Groups[0].Index, match.Groups[0].Length);

				// Ratio scaling: group value 64 with reference 128 gives 64/128 = 0.5, formatted
				// with J2s(29312).
				if (group_idx < m.Groups.Count && group_idx >= 0 && ref_value > 0)
				{
					float ref_cur_value = -1;
					// A group value that isn't a number removes the tag instead of printing one.
					if (float.TryParse(m.Groups[group_idx].Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out ref_cur_value))
					{
						// scaled btw. 0..1
						v = v.Replace(tag, (ref_cur_value / ref_value).ToString(StringTable.J2s(29312), System.Globalization.CultureInfo.InvariantCulture));
					}
					else
					{
						v = v.Replace(tag, string.Empty);
					}
				}
				else
				{
					// only remove this tag
					v = v.Replace(tag, string.Empty);
				}
			}

			// Second pattern, same structure as the first but with signed scaling.
			match = Regex.Match(v, StringTable.J2s(29320));
			if (match != null && match.Success && match.Groups.Count > 2)
			{
				int group_idx = -1;
				int.TryParse(match.Groups[1].Value, out group_idx);
				float ref_value = -1;
				float.TryParse(match.Groups[2].Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out ref_value);

				// our tag we need to replace
				string tag = v.Substring(match.Groups[0].Index, match.Groups[0].Length);

				// Maps 0..reference onto -1..1: 64 of 128 gives 2*64/128 - 1 = 0, and 128 gives 1.
				if (group_idx < m.Groups.Count && group_idx >= 0 && ref_value > 0)
				{
					float ref_cur_value = -1;
					if (float.TryParse(m.Groups[group_idx].Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out ref_cur_value))
					{
						// scaled btw. -1..1
						v = v.Replace(tag, (2 * ref_cur_value / ref_value - 1).ToString(StringTable.J2s(29312), System.Globalization.CultureInfo.InvariantCulture));
					}
					else
					{
						v = v.Replace(tag, string.Empty);
					}
				}
				else
				{
					// only remove this tag
					v = v.Replace(tag, string.Empty);
				}
			}

			match = Regex.Match(v, StringTable.J2s(29400));
			if (match != null && match.Success && match.Groups.Count > 2)
			{
				int group_idx = -1;
				int.TryParse(match.Groups[1].Value, out group_idx);
				float ref_value = -1;
				float.TryParse(match.Groups[2].Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out ref_value);

				// our tag we need to replace
				string tag = v.Substring(match.Groups[0].Index, match.Groups[0].Length);

				// Maps 0..reference onto -15..15: 32 of 128 gives 30*32/128 - 15 = -7.5.
				if (group_idx < m.Groups.Count && group_idx >= 0 && ref_value > 0)
				{
					float ref_cur_value = -1;
					if (float.TryParse(m.Groups[group_idx].Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out ref_cur_value))
					{
						// scaled btw. -15..15
						v = v.Replace(tag, (30 * ref_cur_value / ref_value - 15).ToString(StringTable.J2s(29312), System.Globalization.CultureInfo.InvariantCulture));
					}
					else
					{
						v = v.Replace(tag, string.Empty);
					}
				}
				else
				{
					// only remove this tag
					v = v.Replace(tag, string.Empty);
				}
			}

			match = Regex.Match(v, StringTable.J2s(29482));
			if (match != null && match.Success && match.Groups.Count > 1)
			{
				int group_idx = -1;
				int.TryParse(match.Groups[1].Value, out group_idx);

				// our tag we need to replace
				string tag = v.Substring(match.Groups[0].Index, match.Groups[0].Length);

				// Inserts the captured group text unchanged. No reference value is used, so the
				// tag needs only one capture.
				if (group_idx < m.Groups.Count && group_idx >= 0)
				{
					v = v.Replace(tag, m.Groups[group_idx].Value);
				}
				else
				{
					// only remove this tag
					v = v.Replace(tag, string.Empty);
				}
			}
		}

		public static string GetDefaultLayoutName()
		{
			// A fixed name from the string table.
			return StringTable.J2s(29524);
		}

		/// <summary>
		/// Writes the form's X, Y, width and height into the layout profile, in the section named
		/// by profileSection or, when that is empty, by the form's Name. A new ProfileConfig is
		/// opened on Config.LayoutFile for each call.
		/// </summary>
		public static void SaveWindowLayout(System.Windows.Forms.Form frm, string profileSection = null)
		{
			if (frm == null)
			{
				return;
			}

			if (string.IsNullOrEmpty(profileSection))
			{
				profileSection = frm.Name;
			}

			ProppFrexx.Profile profile = new ProppFrexx.ProfileConfig(Config.LayoutFile);
			Rectangle rectToStore = frm.DesktopBounds;

			// use the restore bounds when the window is not in normal state
			if (frm.WindowState != System.Windows.Forms.FormWindowState.Normal)
			{
				// RestoreBounds holds the normal-state rectangle, so a maximized or minimized
				// window is saved with the bounds it returns to, not its current ones.
				rectToStore = frm.RestoreBounds;
			}

			profile.SetValue(profileSection, StringTable.J2s(29538), rectToStore.Location.X);
			profile.SetValue(profileSection, StringTable.J2s(29562), rectToStore.Location.Y);
			profile.SetValue(profileSection, StringTable.J2s(29584), rectToStore.Width);
			profile.SetValue(profileSection, StringTable.J2s(29610), rectToStore.Height);
		}

		/// <summary>
		/// Reads the four values back, using the form's current position and size as defaults for
		/// missing keys. Then it moves the window onto the primary screen when too little of it is
		/// visible.
		/// </summary>
		public static void RestoreWindowLayout(System.Windows.Forms.Form frm, string profileSection = null)
		{
			if (frm == null)
			{
				return;
			}

			if (string.IsNullOrEmpty(profileSection))
			{
				profileSection = frm.Name;
			}

			ProppFrexx.Profile profile = new ProppFrexx.ProfileConfig(Config.LayoutFile);
			frm.DesktopLocation = new Point(
				  profile.GetValue(profileSection, StringTable.J2s(29538), frm.Location.X),
				  profile.GetValue(profileSection, StringTable.J2s(29562), frm.Location.Y));
			frm.Width = profile.GetValue(profileSection, StringTable.J2s(29584), frm.DesktopBounds.Width);
			frm.Height = profile.GetValue(profileSection, StringTable.J2s(29610), frm.DesktopBounds.Height);

			// window not visible on any screen -> move it to the primary screen
			try
			{
				// Checks a strip 25 pixels high along the window's top edge. If it overlaps the
				// nearest screen's working area by less than 10 by 10 pixels, the window counts as
				// off-screen.
				Rectangle rect = new Rectangle(frm.DesktopBounds.Location, new Size(frm.DesktopBounds.Width, 25));
				Screen screen = System.Windows.Forms.Screen.FromRectangle(rect);
				Rectangle workArea = Rectangle.Intersect(screen.WorkingArea, rect);
				if (workArea == Rectangle.Empty || workArea.Width < 10 || workArea.Height < 10)
				{
					// Shrinks the window to the primary working area if needed, then centers it:
					// an 800 by 600 window in a 1920 by 1040 area goes to (560, 220). The position
					// comes from the area's size only, not its offset.
					screen = Screen.PrimaryScreen;
					if (frm.Width > screen.WorkingArea.Width)
					{
						frm.Width = screen.WorkingArea.Width;
					}
					if (frm.Height > screen.WorkingArea.Height)
					{
						frm.Height = screen.WorkingArea.Height;
					}
					frm.DesktopLocation = new Point(
						screen.WorkingArea.Width / 2 - frm.Width / 2,
						screen.WorkingArea.Height / 2 - frm.Height / 2);
				}
			}
			catch
			{

			}
		}
	}
}
