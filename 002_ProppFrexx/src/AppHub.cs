using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Un4seen.Bass;
using Un4seen.Bass.AddOn.Vst;
using G = xP.Glob;

namespace ProppFrexx
{
	// The application as its callers reach it under many names (ApplicationEngine.Current, AppContext.Current,
	// Global.This, PP.Current, ...): every member is Glob's member of that meaning.
	internal sealed class AppHub
	{
		/// <summary>
		/// The one hub for the process; every alias class below returns this same object, so state
		/// set through one name is seen through all.
		/// </summary>
		internal static readonly AppHub One = new AppHub();

		/// <summary>
		/// Settings and Options return the same object; UISettings returns G.AppConfig, a separate
		/// one.
		/// </summary>
		internal PFConfig Settings { get { return G.Config; } }
		internal PFConfig Options { get { return G.Config; } }
		internal PFConfig UISettings { get { return G.AppConfig; } }
		internal PFConfigMixing Config { get { return G.MixingConfig; } }
		/// <summary>
		/// The only member holding its own instance; it is created once with the hub, and its
		/// properties read Glob on each access.
		/// </summary>
		internal PlayerHub Player { get; } = new PlayerHub();
		/// <summary>
		/// The only form alias with a setter: assigning here changes what every other form alias
		/// returns, including those on the static classes below.
		/// </summary>
		internal ProppFrexx_Tagger MainWindow { get { return G.MainForm; } set { G.MainForm = value; } }
		internal ProppFrexx_Tagger MainForm { get { return G.MainForm; } }
		internal ProppFrexx_Tagger FrexxTagger { get { return G.MainForm; } }
		internal ProppFrexx_Tagger Monitor { get { return G.MainForm; } }
		internal ProppFrexx_Tagger UI { get { return G.MainForm; } }
		internal ProppFrexx_Tagger BusyIndicator { get { return G.MainForm; } }
		internal string AudioFileFilter { get { return G.SupportedFileFilter; } }
		internal object SyncRoot { get { return G.SyncRoot; } }
		internal List<WASAPI_DEVICE> WasapiDevices { get { return G.WasapiOutputDevices; } }
		/// <summary>
		/// Both flags are read from Glob on each access, never cached.
		/// </summary>
		internal bool DatabaseEnabled { get { return G.Flag1; } }
		internal bool ProFeaturesEnabled { get { return G.Flag3; } }
		internal Dictionary<string, MediaLibrary> MediaLibraries { get { return G.Libraries; } }
		internal Dictionary<string, MediaLibrary> Libraries { get { return G.Libraries; } }
		internal bool MediaLibrariesReloadRequired { get { return G.LibrariesChanged; } set { G.LibrariesChanged = value; } }

		internal bool Init() { return G.InitBass(); }
		internal void ReloadLibraries(bool all) { G.LoadLibraries(all); }
		/// <summary>
		/// Reload passes an all-or-not switch to LoadLibraries; Refresh hands a given list to
		/// ReloadLibrariesAsync.
		/// </summary>
		internal void RefreshLibraries(List<MediaLibrary> libraries) { G.ReloadLibrariesAsync(libraries); }
		internal bool RefreshLibrary(MediaLibrary library, bool checkReference, bool save, bool rescan) { return G.ReloadLibrary(library, checkReference, save, rescan); }
		internal bool AddLibrary(string filename, string category, int maxHistory, bool isAdditional, string innerPlaylistName, bool dontReload, bool autoWatch, bool clearHistory, MediaEntryType entryType, bool sorted, bool save)
		{
			return G.AddLibrary(filename, category, maxHistory, isAdditional, innerPlaylistName, dontReload, autoWatch, clearHistory, entryType, sorted, save);
		}
		internal void RemoveLibrary(string filename) { G.RemoveLibrary(filename); }
		/// <summary>
		/// FindLibrary and GetLibFromMenu are the same call under two names.
		/// </summary>
		internal MediaLibrary FindLibrary(MediaLibraryLink link) { return G.GetLibraryFromLink(link); }
		internal MediaLibrary GetLibFromMenu(MediaLibraryLink link) { return G.GetLibraryFromLink(link); }
		internal List<FileInfo> GetFiles(string path, string pattern, bool recursive, bool excludeHidden, IEnumerable<string> exts) { return G.EnumerateFileInfos(path, pattern, recursive, excludeHidden, exts); }
		internal int NextRandom(int maxValue) { return G.NextRandom(maxValue); }
		internal BASS_VST_INFO GetVstInfo(string vstFile) { return G.GetVstInfo(vstFile); }
		internal BASSError GetLastBassError() { return G.LastBassError; }

		// What the program keeps between runs: the settings are written as they change, the lists here.
		internal void SaveAllSettings()
		{
			// Each list is written by its own call; one that throws stops the lists after it from
			// being saved.
			G.SaveIgnoredFolderNames();
			G.SaveMfpList();
			G.SaveSentList();
			G.SaveSsrList();
			G.SaveSflList();
			G.SaveRapList();
			G.SaveMerList();
		}

		// Nothing in this program holds a Genius API key or a file cache index: nothing to save.
		internal void SaveGeniusApi() { }
		internal void saveFileCacheInd() { }

		// The player side: the mixing configurations and the main window's output mixer.
		internal sealed class PlayerHub
		{
			internal Dictionary<MediaEntryType, MixingConfig> MixingConfigs { get { return G.MixingConfig.MixingConfigs; } }
			/// <summary>
			/// Null while no main form is set, instead of throwing.
			/// </summary>
			internal OutputMixer Output { get { return G.MainForm?.Output; } }
		}
	}

	internal static class ApplicationEngine { internal static AppHub Current { get { return AppHub.One; } } }
	internal static class AppContext { internal static AppHub Current { get { return AppHub.One; } } }
	internal static class AppGlobals { internal static AppHub Current { get { return AppHub.One; } } internal static AppHub Main { get { return AppHub.One; } } }
	internal static class Global { internal static AppHub Context { get { return AppHub.One; } } internal static AppHub This { get { return AppHub.One; } } internal static AppHub App { get { return AppHub.One; } } }
	internal static class Globals { internal static AppHub Instance { get { return AppHub.One; } } internal static bool PFPDataRead { get { return G.Flag4; } } }
	internal static class PP { internal static AppHub Current { get { return AppHub.One; } } }
	internal static class Core { internal static AppHub Instance { get { return AppHub.One; } } }
	internal static class RPM { internal static AppHub Instance { get { return AppHub.One; } } }
	internal static class NativeManager { internal static AppHub Instance { get { return AppHub.One; } } }
	internal static class MixerFunction { internal static AppHub MF { get { return AppHub.One; } } }
	internal static class LibraryManager { internal static AppHub Current { get { return AppHub.One; } } }
	internal static class App { internal static AppHub GetInstance() { return AppHub.One; } }

	/// <summary>
	/// The same dictionary as AppHub.One.Player.MixingConfigs.
	/// </summary>
	internal static class PlayerConfig { internal static Dictionary<MediaEntryType, MixingConfig> MixingConfigs { get { return G.MixingConfig.MixingConfigs; } } }
	internal static class AppConfig { internal static PFConfig Settings { get { return G.Config; } } }
	internal static class Settings { internal static PFConfig Default { get { return G.Config; } } }
	internal static class TagHelper { internal static PFConfig Settings { get { return G.Config; } } }
	internal static class PropprFrexxApp { internal static PFConfig appConfig { get { return G.Config; } } }
	internal static class CTAudioAnalyzer { internal static PFConfig ProppFrexxMain { get { return G.Config; } } }
	internal static class Setting { internal static ProppFrexx_Tagger FormParent { get { return G.MainForm; } } internal static PFConfig TaggerConfig { get { return G.Config; } } }
	internal static class nxt
	{
		internal static PFConfigMixing Core { get { return G.MixingConfig; } }
		internal static ProppFrexx_Tagger MainForm { get { return G.MainForm; } }
		internal static PFConfig Settings { get { return G.Config; } }
		internal static string AudioFileFilter { get { return G.SupportedFileFilter; } }
	}
	internal static class Program
	{
		internal static ProppFrexx_Tagger Form1 { get { return G.MainForm; } }
		internal static ProppFrexx_Tagger UI { get { return G.MainForm; } }
		internal static PFConfig Settings { get { return G.Config; } }
		internal static PFConfig AppSettings { get { return G.Config; } }
		internal static PFConfig OptionsFile { get { return G.Config; } }
		/// <summary>
		/// Needs G.MainForm to be set; called earlier it throws a NullReferenceException.
		/// </summary>
		internal static void OnPlayFile(string file) { G.MainForm.DoQuickMonitor(file, true); }
	}
	internal static class Frexx
	{
		internal static PFConfig Default { get { return G.Config; } }
		internal static PFConfig Instance { get { return G.AppConfig; } }
		/// <summary>
		/// Load and closing pass the same name to Glob, so a form must use one name for both to get
		/// its settings back.
		/// </summary>
		internal static void Default_Load(Form form, string name) { G.LoadFormSettings(form, name); }
		internal static void Default_FormClosing(Form form, string name) { G.SaveFormSettings(form, name); }
	}
	internal static class gRemotecore
	{
		internal static PFConfig Settings { get { return G.Config; } }
		internal static List<FileInfo> EnumerateFilesByDirectoryFlat(string path, string pattern, bool recursive, bool excludeHidden, IEnumerable<string> exts) { return G.EnumerateFileInfos(path, pattern, recursive, excludeHidden, exts); }
	}
	internal static class GlobalVars
	{
		internal static PFConfig GV_Settings { get { return G.Config; } }
		/// <summary>
		/// Hands out the main form itself as the progress control.
		/// </summary>
		internal static Control GV_ProgressBar { get { return G.MainForm; } }
		/// <summary>
		/// Environment.MachineName is the local computer's NetBIOS name.
		/// </summary>
		internal static string GetMachineName() { return Environment.MachineName; }
	}

	// The songs played across all libraries (the global history the scheduler checks). The Tagger plays none out,
	// so nothing adds to it.
	internal static class Gn
	{
		internal static class hX
		{
			internal static readonly List<MediaEntry> eRx = new List<MediaEntry>();
		}
	}

	// The name of the default DirectSound device (the output a first start uses).
	internal static class DirectSound
	{
		internal const string DStdevicename = "Default";
	}

	// Skins a dialog the DevExpress way; the stand-in draws plain controls, so there is nothing to apply.
	internal static class GatewayHelper
	{
		internal static void DoDxSkinning() { }
	}
}
