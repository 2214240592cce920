using System;
using System.Collections.Generic;
using System.IO;
using Un4seen.Bass;
using G = xP.Glob;

namespace ProppFrexx.xP
{
	// The program's globals under the names its callers use (xP.Ga.*): each one is Glob's member of that meaning.
	internal class Ga
	{
		/// <summary>
		/// Config, AppConfig and BaseSettings are one object, because Glob's constructor assigns
		/// the same instance to Config and AppConfig.
		/// </summary>
		internal static PFConfig Config { get { return G.Config; } }
		internal static PFConfig AppConfig { get { return G.AppConfig; } }
		internal static PFConfig BaseSettings { get { return G.Config; } }
		internal static PFConfigMixing MixingConfig { get { return G.MixingConfig; } }
		internal static ProppFrexx_Tagger MainForm { get { return G.MainForm; } }
		internal static Dictionary<string, MediaLibrary> Libraries { get { return G.Libraries; } }
		internal static BASS_INFO[] BassInfos { get { return G.DeviceBassInfos; } }
		internal static BASS_DEVICEINFO[] BassDevices { get { return G.DeviceInfos; } }
		internal static List<WASAPI_DEVICE> WasapiDevices { get { return G.WasapiOutputDevices; } }
		internal static string SupportedFileFilter { get { return G.SupportedFileFilter; } }
		/// <summary>
		/// Read-only views of Glob.Flag1 and Glob.Flag2, which both start true.
		/// </summary>
		internal static bool Jus { get { return G.Flag1; } }
		internal static bool Du5 { get { return G.Flag2; } }
		/// <summary>
		/// A field of its own, not backed by Glob.
		/// </summary>
		internal static bool quR;

		/// <summary>
		/// excludeHidden is passed as Glob's bCheckExtensions, which only controls skipping hidden
		/// files and folders.
		/// </summary>
		internal static List<FileInfo> FilesFromDirectory(string path, string pattern, bool recursive, bool excludeHidden, IEnumerable<string> exts) { return G.EnumerateFileInfos(path, pattern, recursive, excludeHidden, exts); }
		internal static IEnumerable<string> GetFiles(string path, bool recursive, bool excludeHidden, IEnumerable<string> exts) { return G.GetFiles(path, recursive, excludeHidden, exts); }
		internal static string SanitizeFileName(string name, bool periodsAllowed, string extension) { return G.SanitizeFileName(name, periodsAllowed, extension); }
		internal static string ExpandPlaceholders(string format, MediaEntry track, bool url) { return G.ExpandPlaceholders(format, track, url); }
		internal static MediaLibrary GetLibrary(string filename) { return G.GetLibrary(filename); }
		internal static MediaLibrary GetLibraryFromLink(MediaLibraryLink link) { return G.GetLibraryFromLink(link); }
		internal static bool UpdateEntry(MediaEntry entry) { return G.UpdateEntry(entry); }
		internal static void LoadFormSettings(System.Windows.Forms.Form form, string name) { G.LoadFormSettings(form, name); }
		internal static void SaveFormSettings(System.Windows.Forms.Form form, string name) { G.SaveFormSettings(form, name); }

		// The auto-edit value lists of the TAG fields, one file each in the user folder (like Glob's lists).
		private static readonly Dictionary<string, string[]> tagLists = new Dictionary<string, string[]>();
		/// <summary>
		/// Each list is loaded once per name and cached; "genre" reads genre.cfg in the user
		/// folder. A missing or unreadable file caches null and is not read again until the setter
		/// replaces the value.
		/// </summary>
		private static string[] LoadTagList(string name)
		{
			lock (tagLists)
			{
				if (!tagLists.ContainsKey(name))
				{
					try { tagLists[name] = File.ReadAllLines(Path.Combine(ProppFrexx_Tagger.AppUserRootDirectory, name + ".cfg")); }
					catch { tagLists[name] = null; }
				}
				return tagLists[name];
			}
		}
		/// <summary>
		/// Changes only the cache; SaveTagList writes it to disk.
		/// </summary>
		private static void SetTagList(string name, string[] values) { lock (tagLists) tagLists[name] = values; }
		private static void SaveTagList(string name)
		{
			// A null list writes an empty file. Write errors are ignored.
			try { File.WriteAllLines(Path.Combine(ProppFrexx_Tagger.AppUserRootDirectory, name + ".cfg"), LoadTagList(name) ?? new string[0]); }
			catch { }
		}

		internal static string[] TAGsAutoEditKeysGenre { get { return LoadTagList("genre"); } set { SetTagList("genre", value); } }
		internal static string[] TAGsAutoEditKeysGrouping { get { return LoadTagList("grouping"); } set { SetTagList("grouping", value); } }
		internal static string[] TAGsAutoEditKeysMood { get { return LoadTagList("mood"); } set { SetTagList("mood", value); } }
		internal static string[] TAGsAutoEditKeysStyle { get { return LoadTagList("style"); } set { SetTagList("style", value); } }
		internal static string[] TAGsAutoEditKeysOSLOEnergie { get { return LoadTagList("energy"); } set { SetTagList("energy", value); } }
		internal static string[] TAGsAutoEditKeysOSLOGender { get { return LoadTagList("gender"); } set { SetTagList("gender", value); } }
		internal static string[] TAGsAutoEditKeysOSLOCountryOfOrigin { get { return LoadTagList("country"); } set { SetTagList("country", value); } }
		/// <summary>
		/// These only persist the current list of their field.
		/// </summary>
		internal static void ValidCatalogToggleNewGenres() { SaveTagList("genre"); }
		internal static void ValidCatalogToggleNewGrouping() { SaveTagList("grouping"); }
		internal static void ValidCatalogToggleNewMood() { SaveTagList("mood"); }
		internal static void ValidCatalogToggleNewStyle() { SaveTagList("style"); }
		internal static void ValidCatalogToggleNewOSLOEnergie() { SaveTagList("energy"); }
		internal static void ValidCatalogToggleNewOSLOGender() { SaveTagList("gender"); }
		internal static void ValidCatalogToggleNewOSLOCountryOfOrigin() { SaveTagList("country"); }

		/// <summary>
		/// Each alias forwards to the property or method of the same field, in the order genre,
		/// grouping, mood, style, energy, gender, country.
		/// </summary>
		internal static string[] IoO() { return TAGsAutoEditKeysGenre; }
		internal static string[] joq() { return TAGsAutoEditKeysGrouping; }
		internal static string[] tov() { return TAGsAutoEditKeysMood; }
		internal static string[] cow() { return TAGsAutoEditKeysStyle; }
		internal static string[] Job() { return TAGsAutoEditKeysOSLOEnergie; }
		internal static string[] pu7() { return TAGsAutoEditKeysOSLOGender; }
		internal static string[] PuI() { return TAGsAutoEditKeysOSLOCountryOfOrigin; }
		internal static void toN(string[] v) { TAGsAutoEditKeysGenre = v; }
		internal static void moY(string[] v) { TAGsAutoEditKeysGrouping = v; }
		internal static void MoM(string[] v) { TAGsAutoEditKeysMood = v; }
		internal static void Po1(string[] v) { TAGsAutoEditKeysStyle = v; }
		internal static void Moz(string[] v) { TAGsAutoEditKeysOSLOEnergie = v; }
		internal static void Hud(string[] v) { TAGsAutoEditKeysOSLOGender = v; }
		internal static void KuT(string[] v) { TAGsAutoEditKeysOSLOCountryOfOrigin = v; }
		internal static void NDq() { ValidCatalogToggleNewGenres(); }
		internal static void kDP() { ValidCatalogToggleNewGrouping(); }
		internal static void hDM() { ValidCatalogToggleNewMood(); }
		internal static void bDw() { ValidCatalogToggleNewStyle(); }
		internal static void rD9() { ValidCatalogToggleNewOSLOEnergie(); }
		internal static void BoI() { ValidCatalogToggleNewOSLOGender(); }
		internal static void bDz() { ValidCatalogToggleNewOSLOCountryOfOrigin(); }
	}
}

namespace ProppFrexx.xP
{
	internal static class Data
	{
		// The extension of a JMD metadata file kept beside an audio file's name (MediaEntry reads it as INI).
		internal const string MetaDataFileExt = ".mdf";
	}
}
