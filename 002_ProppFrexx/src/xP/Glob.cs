/*
 * Holds the application's process-wide static state and the helpers around it. The static
 * constructor loads the configuration objects and several line-based list files from the user root
 * directory. InitBass checks the BASS add-on versions, loads plugins, builds file filters and the
 * audio extension table, applies BASS settings and probes each BASS and WASAPI device; FreeBass
 * undoes that work. The Libraries dictionary is guarded by locking on the dictionary itself:
 * LoadLibraries and AddLibrary fill it, the reload methods swap entries in place, and each change
 * sets LibrariesChanged. The remaining helpers expand stored paths against the start folder and
 * shorten them again, walk and copy folder trees with a shared cancel flag, and turn %-tokens into
 * date, environment, tag, duration and cue text.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using ProppFrexx;
using Un4seen.Bass;
using Un4seen.Bass.AddOn.Fx;
using Un4seen.Bass.AddOn.Mix;
using Un4seen.Bass.AddOn.Enc;
using Un4seen.Bass.AddOn.Tags;
using Un4seen.Bass.AddOn.Vst;
using Un4seen.Bass.AddOn.Nfx;
using Un4seen.BassWasapi;
using Un4seen.BassAsio;

namespace xP {
    /// <summary>
    /// All members are static, so the static constructor runs on the first touch of any member, and
    /// even reading a plain field here loads the config and list files from disk first.
    /// </summary>
    internal class Glob {


        #region Member
        /// <summary>
        /// The static constructor sets Config and AppConfig to the same PFConfig instance, so a
        /// change made through one is seen through the other.
        /// </summary>
        public static ProppFrexx.PFConfig Config = null;
        public static ProppFrexx.PFConfig AppConfig = null;
        public static ProppFrexx.Profile MediaLibProfile = null;
        public static ProppFrexx.PFConfigMixing MixingConfig = null;

        /// <summary>
        /// Keyed by the filename a library was added under, after ExpandPath for ordinary paths.
        /// Every method here reads or writes it inside lock(Glob.Libraries), and other code
        /// touching it needs the same lock to stay consistent with these methods.
        /// </summary>
        public static Dictionary<String, ProppFrexx.MediaLibrary> Libraries = new Dictionary<String, ProppFrexx.MediaLibrary>();
        /// <summary>
        /// Maps each BASS plugin handle to the DLL path it was loaded from. It is null until
        /// InitBass has run and becomes null again after FreeBass.
        /// </summary>
        public static Dictionary<int, string> LoadedPlugins = null;
        public static List<BASS_PLUGININFO> PluginInfos = null;
        /// <summary>
        /// Indexed by BASS device number. InitBass prefixes the names of devices that fail to
        /// initialise or are not enabled with "(Disabled) ", and GetDeviceIndex compares against
        /// these edited names.
        /// </summary>
        public static BASS_DEVICEINFO[] DeviceInfos = null;
        /// <summary>
        /// Parallel to DeviceInfos. Entry j holds BASS_GetInfo for device j when that device
        /// initialised and is enabled, otherwise null.
        /// </summary>
        public static BASS_INFO[] DeviceBassInfos = null;
        public static BASS_WASAPI_DEVICEINFO[] WasapiDeviceInfos = null;
        /// <summary>
        /// Filled by InitBass. Enabled WASAPI devices that support recording go to
        /// WasapiInputDevices and all other enabled ones go here, each wrapped together with its
        /// index into WasapiDeviceInfos.
        /// </summary>
        public static List<ProppFrexx.WASAPI_DEVICE> WasapiOutputDevices = new List<ProppFrexx.WASAPI_DEVICE>();
        public static List<ProppFrexx.WASAPI_DEVICE> WasapiInputDevices = new List<ProppFrexx.WASAPI_DEVICE>();
        /// <summary>
        /// Open-dialog filter strings built by InitBass from the loaded plugins; the second one
        /// also lists the PFP playlist type.
        /// </summary>
        public static string SupportedFileFilter = string.Empty;
        public static string SupportedFileFilterWithPlaylists = string.Empty;
        /// <summary>
        /// Must be assigned before InitBass, which hands its window handle to BASS_Init;
        /// ReloadLibraries also calls SetBusy on it.
        /// </summary>
        public static ProppFrexx.ProppFrexx_Tagger MainForm = null;
        public static object SyncRoot = new object();
        /// <summary>
        /// Seeded from a fresh GUID hash so separate runs get different sequences. It is only used
        /// under lock in NextRandom, because System.Random is not safe for concurrent calls.
        /// </summary>
        private static System.Random random = new System.Random(System.Guid.NewGuid().GetHashCode());

        internal static bool Flag1 = true;
        internal static bool Flag2 = true;
        internal static bool Flag3 = true;
        internal static bool Flag4 = true;

        private static float factor = 1.0f;
        private static string[] ignoredFolderNames =  null;
        private static string[] mfpList =  null;
        private static string[] sentList =  null;
        private static string[] ssrList = null;
        private static string[] sflList = null;
        private static string[] rapList = null;
        private static string[] merList = null;

        /// <summary>
        /// Caches VST info by the exact file string passed to GetVstInfo. Failed lookups are not
        /// stored, so a file that fails is probed again on every call.
        /// </summary>
        private static Dictionary<string, BASS_VST_INFO> vstInfoCache = new Dictionary<string, BASS_VST_INFO>();

        /// <summary>
        /// Volatile so that a true written by a reload on a thread-pool thread is seen by other
        /// threads. It is set after each change to Libraries and nothing here resets it.
        /// </summary>
        public static volatile bool LibrariesChanged = false;
        /// <summary>
        /// Another thread can set this to stop EnumerateFileInfos early. EnumerateFileInfos sets it
        /// back to false both when it starts and when it ends, so a request made before a search
        /// begins is discarded.
        /// </summary>
        internal static volatile bool CancelFileSearch = false;

        public static string StatusText = String.Empty;
        #endregion

        #region Funktionen

        #region Bass Initialiserung, Freigabe und generelle Methoden
        /// <summary>
        /// Order matters: LoadConfig must run before the ProfileConfig is built, because the media
        /// library profile path is read from the loaded config. The mixing config sits next to the
        /// app config file with its extension changed to .mix. The seven list loaders only read
        /// files and do not depend on each other.
        /// </summary>
        static Glob() {
            Glob.Config = Glob.AppConfig = new PFConfig(ProppFrexx.ProppFrexx_Tagger.AppConfigFileNameAndPath);
            Glob.Config.LoadConfig();
            Glob.MixingConfig = new PFConfigMixing(Path.ChangeExtension(ProppFrexx.ProppFrexx_Tagger.AppConfigFileNameAndPath, ".mix"));
            Glob.MediaLibProfile = new ProfileConfig(Glob.Config.ConfigFileMediaLib);
            // List files that cannot be read leave their property at null. The ignored folder
            // names are the one exception and fall back to a built-in list.
            Glob.LoadIgnoredFolderNames();
            Glob.LoadMfpList();
            Glob.LoadSentList();
            Glob.LoadSflList();
            Glob.LoadSsrList();
            Glob.LoadMerList();
            Glob.LoadRapList();
        }

        /// <summary>
        /// BASS stores the error code of the last call per thread, so read this right after the
        /// failing call and on the same thread.
        /// </summary>
        static public Un4seen.Bass.BASSError LastBassError {
            get { return Un4seen.Bass.Bass.BASS_ErrorGetCode(); }
        }

        static public string LastBassErrorText {
            get { return LastBassError.ToString(); }
        }

        public static float Factor { get { return Glob.factor; } set { Glob.factor = value; } }

        public static string[] IgnoredFolderNames { get { return ignoredFolderNames; } set { ignoredFolderNames = value; } }
        /// <summary>
        /// Reads uid.cfg with one entry per line, and any read error is swallowed. When the result
        /// is null or empty the built-in list below is used, so after a load this property is never
        /// null or empty.
        /// </summary>
        public static void LoadIgnoredFolderNames() {
            try {
                Glob.IgnoredFolderNames = System.IO.File.ReadAllLines(System.IO.Path.Combine(ProppFrexx.ProppFrexx_Tagger.AppUserRootDirectory, "uid.cfg"));
            } catch {
            }
            if ((Glob.IgnoredFolderNames == null) || (Glob.IgnoredFolderNames.Length == 0)) {
                // This fallback is used only when uid.cfg is missing, unreadable or empty. A later
                // SaveIgnoredFolderNames writes the fallback out to uid.cfg.
                Glob.IgnoredFolderNames = new string[] { "windows", "program", "files", "program files", "program filesx86", "programdata", "system32", "win32", "win64", "local settings", "les fichiers de programmes", "archivos de programas", "documents and settings", "programas", "systemdrive", "systemroot", "systemvolume information", "volume", "programma's", "profiles", "profili", "user", "username", "users", "system volume information", "temp", "windir", "systemvolume", "appdata", "roaming", "storage", "$recycle.bin", "dokumente und einstellungen", "dokumentumok és beállítások", "documentos e arquivos de programas", "documents et réglages", "documenti e impostazioni", "e", "application data", "lokale einstellungen", "local", "contrôle du volume système", "totalmix", "settings", "config", "bak", "database", "images", "imgs", "image", "img", "systemvolumeninformation", "hyper[v]", "winnt", "recv", "snd", "usb", "remote", "documents", "document", "objects", "medienbibliothek", "archive", "archives", "src", "restored", "partition", "uploads", "uploaded", "media", "gravity", "release", "debug", "data",
        "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "x", "bin",
        "default",
        "a","b","c","d","f","g","h","i","j","k","l","m","n","o","p","q","r","s","t","u","v","w","y","z",
        "dokumente", "dokument", "dökümanlar", "katalog", "öğeler", "objekte", "verzeichnis", "ordner", "programme und add-ins", "datenbankzugriff", "system", "varad", "windows downloads", "microsoft", "programfiler", "programlar", "dosyalar", "tempr", "temporal", "archivos", "downloads", "indir", "alındı", "alınanlar", "alinanlar", "程序", "archivos de programa", "aplicaciones", "xampp", "gestor de archivos", "xboxgames", "bilgileri", "configuración local", "configuracion local", "datos de programa", "archivos de programa (x86)", "usuario", "documentos" };
            }
        }
        /// <summary>
        /// Writes one line per entry. Errors are swallowed, so callers get no signal that the save
        /// failed.
        /// </summary>
        public static void SaveIgnoredFolderNames() {
            try {
                System.IO.File.WriteAllLines(System.IO.Path.Combine(ProppFrexx.ProppFrexx_Tagger.AppUserRootDirectory, "uid.cfg"), IgnoredFolderNames);
            } catch {
            }
        }
        public static string[] MfpList { get { return mfpList; } set { mfpList = value; } }
        /// <summary>
        /// Same pattern as the other list loaders below: a read failure is swallowed and the
        /// previous value stays, which on the first load from the static constructor is null. Users
        /// of MfpList must therefore handle null.
        /// </summary>
        public static void LoadMfpList() {
            try {
                Glob.MfpList = System.IO.File.ReadAllLines(System.IO.Path.Combine(ProppFrexx.ProppFrexx_Tagger.AppUserRootDirectory, "mfp.cfg"));
            } catch {
            }
        }
        /// <summary>
        /// With a null list WriteAllLines throws, the catch swallows the exception, and nothing is
        /// written. The same holds for every Save method below.
        /// </summary>
        public static void SaveMfpList() {
            try {
                System.IO.File.WriteAllLines(System.IO.Path.Combine(ProppFrexx.ProppFrexx_Tagger.AppUserRootDirectory, "mfp.cfg"), Glob.MfpList);
            } catch {
            }
        }
        public static string[] SentList { get { return sentList; } set { sentList = value; } }
        /// <summary>
        /// Reads and writes sent.cfg in the user root directory, one entry per line, with the same
        /// failure handling as the Mfp pair.
        /// </summary>
        public static void LoadSentList() {
            try {
                Glob.SentList = System.IO.File.ReadAllLines(System.IO.Path.Combine(ProppFrexx.ProppFrexx_Tagger.AppUserRootDirectory, "sent.cfg"));
            } catch {
            }
        }
        public static void SaveSentList() {
            try {
                System.IO.File.WriteAllLines(System.IO.Path.Combine(ProppFrexx.ProppFrexx_Tagger.AppUserRootDirectory, "sent.cfg"), Glob.SentList);
            } catch {
            }
        }
        public static string[] SsrList { get { return ssrList; } set { ssrList = value; } }
        /// <summary>
        /// Reads and writes ssr.cfg in the user root directory; it stays null when the file is
        /// absent.
        /// </summary>
        public static void LoadSsrList() {
            try {
                Glob.SsrList = System.IO.File.ReadAllLines(System.IO.Path.Combine(ProppFrexx.ProppFrexx_Tagger.AppUserRootDirectory, "ssr.cfg"));
            } catch {
            }
        }
        public static void SaveSsrList() {
            try {
                System.IO.File.WriteAllLines(System.IO.Path.Combine(ProppFrexx.ProppFrexx_Tagger.AppUserRootDirectory, "ssr.cfg"), Glob.SsrList);
            } catch {
            }
        }
        public static string[] SflList { get { return sflList; } set { sflList = value; } }
        /// <summary>
        /// Reads and writes sfl.cfg in the user root directory; it stays null when the file is
        /// absent.
        /// </summary>
        public static void LoadSflList() {
            try {
                Glob.SflList = System.IO.File.ReadAllLines(System.IO.Path.Combine(ProppFrexx.ProppFrexx_Tagger.AppUserRootDirectory, "sfl.cfg"));
            } catch {
            }
        }
        public static void SaveSflList() {
            try {
                System.IO.File.WriteAllLines(System.IO.Path.Combine(ProppFrexx.ProppFrexx_Tagger.AppUserRootDirectory, "sfl.cfg"), Glob.SflList);
            } catch {
            }
        }
        public static string[] RapList { get { return rapList; } set { rapList = value; } }
        /// <summary>
        /// Reads and writes rap.cfg in the user root directory; it stays null when the file is
        /// absent.
        /// </summary>
        public static void LoadRapList() {
            try {
                Glob.RapList = System.IO.File.ReadAllLines(System.IO.Path.Combine(ProppFrexx.ProppFrexx_Tagger.AppUserRootDirectory, "rap.cfg"));
            } catch {
            }
        }
        public static void SaveRapList() {
            try {
                System.IO.File.WriteAllLines(System.IO.Path.Combine(ProppFrexx.ProppFrexx_Tagger.AppUserRootDirectory, "rap.cfg"), Glob.RapList);
            } catch {
            }
        }
        public static string[] MerList { get { return merList; } set { merList = value; } }
        /// <summary>
        /// Reads and writes mer.cfg in the user root directory; it stays null when the file is
        /// absent.
        /// </summary>
        public static void LoadMerList() {
            try {
                Glob.MerList = System.IO.File.ReadAllLines(System.IO.Path.Combine(ProppFrexx.ProppFrexx_Tagger.AppUserRootDirectory, "mer.cfg"));
            } catch {
            }
        }
        public static void SaveMerList() {
            try {
                System.IO.File.WriteAllLines(System.IO.Path.Combine(ProppFrexx.ProppFrexx_Tagger.AppUserRootDirectory, "mer.cfg"), Glob.MerList);
            } catch {
            }
        }

        /// <summary>
        /// Stops at the first version mismatch: it shows a message and returns false without
        /// freeing anything loaded so far. Once past the checks it runs in a fixed order: plugin
        /// loading, filter and extension tables, BASS settings, device probing, then mixer
        /// settings. It returns false only when no BASS device could be initialised.
        /// </summary>
        public static bool InitBass() {
            // check bass version
            if (Un4seen.Bass.Utils.HighWord(Un4seen.Bass.Bass.BASS_GetVersion()) != 516) {
                // Only the high word of each packed version number is compared with the fixed
                // value, so differences confined to the low word are accepted.
                DevExpress.XtraEditors.XtraMessageBox.Show("Error BASS library version mismatch (e.g. wrong DLLs).", "Error");
                return false;
            }

            // check bassasio version
            if (Un4seen.Bass.Utils.HighWord(Un4seen.BassAsio.BassAsio.BASS_ASIO_GetVersion()) != 260) {
                DevExpress.XtraEditors.XtraMessageBox.Show("Error BASSASIO library version mismatch (e.g. wrong DLLs).", "Error");
                return false;
            }

            // check basswasapi version
            if (Un4seen.Bass.Utils.HighWord(Un4seen.BassWasapi.BassWasapi.BASS_WASAPI_GetVersion()) != 516) {
                DevExpress.XtraEditors.XtraMessageBox.Show("Error BASSWASAPI library version mismatch (e.g. wrong DLLs).", "Error");
                return false;
            }
            // The FX, mixer and encoder add-ons are checked the same way, each against the same
            // fixed high word.
            if (Un4seen.Bass.Utils.HighWord(Un4seen.Bass.AddOn.Fx.BassFx.BASS_FX_GetVersion()) != 516) {
                DevExpress.XtraEditors.XtraMessageBox.Show("Error BASS_FX library version mismatch (e.g. wrong DLLs).", "Error");
                return false;
            }
            if (Un4seen.Bass.Utils.HighWord(Un4seen.Bass.AddOn.Mix.BassMix.BASS_Mixer_GetVersion()) != 516) {
                DevExpress.XtraEditors.XtraMessageBox.Show("Error BASSMIX library version mismatch (e.g. wrong DLLs).", "Error");
                return false;
            }
            if (Un4seen.Bass.Utils.HighWord(Un4seen.Bass.AddOn.Enc.BassEnc.BASS_Encode_GetVersion()) != 516) {
                DevExpress.XtraEditors.XtraMessageBox.Show("Error BASSENC library version mismatch (e.g. wrong DLLs).", "Error");
                return false;
            }

            // laden der freizuschaltenden Plugins
            string s = Path.Combine(Application.StartupPath, "bassenc_mpg.dll");
            // The encoder plugin is loaded on its own from the start folder, and its handle n is 0
            // if loading fails. It is added to LoadedPlugins only when the directory load below
            // returned a dictionary.
            int n = Un4seen.Bass.Bass.BASS_PluginLoad(s);

            // load all bass plugins
            Glob.LoadedPlugins = Un4seen.Bass.Bass.BASS_PluginLoadDirectory(Path.Combine(Application.StartupPath, "bin"), new List<string>() { "bass_fx.dll" });
            if (Glob.LoadedPlugins != null) {
                if (n != 0) {
                    Glob.LoadedPlugins.Add(n, s);
                }
                // PluginInfos gets one entry per LoadedPlugins entry, in enumeration order, and
                // that includes the separately loaded encoder plugin.
                Glob.PluginInfos = new List<Un4seen.Bass.BASS_PLUGININFO>(Glob.LoadedPlugins.Count);
                Glob.SupportedFileFilter = Un4seen.Bass.Utils.BASSAddOnGetSupportedFileFilter(Glob.LoadedPlugins, "Mediafiles (", true);
                foreach (KeyValuePair<int, string> kvp in Glob.LoadedPlugins) {
                    Glob.PluginInfos.Add(Un4seen.Bass.Bass.BASS_PluginGetInfo(kvp.Key));
                }
            }
            // supportefilter erzeugen (PFP erweitert SupportFilter)
            Dictionary<string, string> filesExtFilter = new Dictionary<string, string>();
            // This extra extension map makes the playlist-aware filter also offer PFP files.
            filesExtFilter.Add("PFP", "PFP Playlist");

            Glob.SupportedFileFilterWithPlaylists = Un4seen.Bass.Utils.BASSAddOnGetSupportedFileFilter(Glob.LoadedPlugins, "Mediafiles (", true, filesExtFilter);

            // Must run after LoadedPlugins is filled, because it walks that dictionary to collect
            // extensions.
            RegisterAudioExtensions();

            // load NFX
            if (Un4seen.Bass.Utils.HighWord(Un4seen.Bass.AddOn.Nfx.BassNfx.BASS_NFX_GetVersion()) != 516) {
                // This check comes after plugin loading, so a mismatch here returns false with the
                // plugins still loaded and both filter strings already set.
                DevExpress.XtraEditors.XtraMessageBox.Show("Error BASS_NFX library version mismatch (e.g. wrong DLLs).", "Error");
                return false;
            }
            // b becomes the return value and turns false only when the probe loop below finds no
            // usable BASS device.
            bool b = true;


            //Set Bass functionsm
            Bass.BASS_SetConfig(Un4seen.Bass.BASSConfig.BASS_CONFIG_DEV_DEFAULT, true);

            Un4seen.Bass.Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_BUFFER, Glob.Config.AUDIO_BufferLength);
            // The split buffer is four times the buffer length, capped at 2000. A length of 300
            // gives 1200; a length of 600 would give 2400 and is cut to 2000.
            if ((Glob.Config.AUDIO_BufferLength * 4) < 2000) {
                Un4seen.Bass.Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_SPLIT_BUFFER, (Glob.Config.AUDIO_BufferLength * 4));
            } else {
                Un4seen.Bass.Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_SPLIT_BUFFER, 2000);
            }
            Un4seen.Bass.Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_UPDATEPERIOD, Glob.Config.AUDIO_UpdatePeriod);
            Un4seen.Bass.Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_FLOATDSP, true);
            Un4seen.Bass.Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_NET_PLAYLIST, 1);
            Un4seen.Bass.Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_CD_AUTOSPEED, true);
            Un4seen.Bass.Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_VISTA_TRUEPOS, true);
            Un4seen.Bass.Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_CURVE_VOL, false);
            Un4seen.Bass.Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_CURVE_PAN, false);


            Bass.BASS_SetConfig(Un4seen.Bass.BASSConfig.BASS_CONFIG_SRC, 4);
            Bass.BASS_SetConfig(Un4seen.Bass.BASSConfig.BASS_CONFIG_SRC_SAMPLE, 2);

            // The device buffer uses the same configured length as the playback buffer set above.
            Un4seen.Bass.Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_DEV_BUFFER, Glob.Config.AUDIO_BufferLength);

            // Both arrays are fetched once here. The loops below then edit their entries' names in
            // place.
            Glob.DeviceInfos = Un4seen.Bass.Bass.BASS_GetDeviceInfos();
            Glob.WasapiDeviceInfos = Un4seen.BassWasapi.BassWasapi.BASS_WASAPI_GetDeviceInfos();

            bool bDsDevicesFound = false;

            // DeviceBassInfos gets the same length as DeviceInfos so the two share indexes.
            int num = Glob.DeviceInfos.Length;
            Glob.DeviceBassInfos = new BASS_INFO[num];
            bool supportsDevSpeaker = true;
            bool supportsDevSpeakerN = true;
            for (int j = 0; j < num; j++) {
                try {
                    // Each device is initialised at 44100 Hz with the main form's window handle,
                    // and speaker assignment is forced when the config asks for it. If MainForm is
                    // null this throws, and the catch skips the device without renaming it.
                    bool bSuccess = Bass.BASS_Init(j, 44100, Glob.Config.AUDIO_ForceSpeakerAssignment ? BASSInit.BASS_DEVICE_SPEAKERS : BASSInit.BASS_DEVICE_DEFAULT, Glob.MainForm.Handle);
                    // A device counts as usable only when BASS_Init succeeded and BASS reports the
                    // device as enabled. Otherwise its info slot is set to null and its name gets
                    // the "(Disabled) " prefix.
                    if (bSuccess && Glob.DeviceInfos[j].IsEnabled) {
                        Glob.DeviceBassInfos[j] = Bass.BASS_GetInfo();
                        bDsDevicesFound = true;

                        // dsver is the DirectSound version reported in BASS_GetInfo for this
                        // device.
                        if(Glob.DeviceBassInfos[j].dsver > 8) {
                            supportsDevSpeaker = true;
                        }
                        if (Glob.DeviceBassInfos[j].dsver > 7) {
                            supportsDevSpeakerN = true;
                        }
                        
                    } else {
                        Glob.DeviceBassInfos[j] = null;
                        Glob.DeviceInfos[j].name = "(Disabled) " + Glob.DeviceInfos[j].name;
                    }
                    // BASS_Free acts on the device just initialised, so every device above index 0
                    // is released again at once. After the loop only device 0 can still be
                    // initialised.
                    if (bSuccess && j > 0) {
                        Bass.BASS_Free();
                    }
                } catch {

                }
            }

            // Disabled WASAPI devices are only renamed. Enabled ones are sorted by recording
            // support, and j is kept so each wrapper can refer back to its WasapiDeviceInfos
            // entry.
            num = Glob.WasapiDeviceInfos.Length;
            for (int j = 0; j < num; j++) {
                try {
                    if (!Glob.WasapiDeviceInfos[j].IsEnabled) {
                        Glob.WasapiDeviceInfos[j].name = "(Disabled) " + Glob.WasapiDeviceInfos[j].name;
                    } else {
                        if (Glob.WasapiDeviceInfos[j].SupportsRecording) {
                            Glob.WasapiInputDevices.Add(new ProppFrexx.WASAPI_DEVICE(Glob.WasapiDeviceInfos[j], j));
                        } else {
                            Glob.WasapiOutputDevices.Add(new ProppFrexx.WASAPI_DEVICE(Glob.WasapiDeviceInfos[j], j));
                        }
                    }
                } catch {
                }
            }


            // Only the BASS device probe decides the result. WASAPI devices alone do not make
            // InitBass return true.
            if (!bDsDevicesFound) {
                b = false;

                DevExpress.XtraEditors.XtraMessageBox.Show("No devices found, no sound can be played.\nPlease check sound settings and sound devices.",
                 "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            } else {
                if (!supportsDevSpeaker && !supportsDevSpeakerN) {
                    XtraMessageBox.Show("No SPEAKER_ASSIGNMENT support since audio devices do not support DirectSound > 8", "MissingSpeakerAssignment image", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                } else if (!supportsDevSpeaker) {
                    XtraMessageBox.Show("Limited SPEAKER_ASSIGNMENT support only (audio devices do not support DirectSound > 8)", "MissingSpeakerAssignment image", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }

            // Mixer settings are read from _mixerprofile.xml in the user root directory as the
            // last step, whether or not any device was found.
            ProppFrexx.MixerSettings.Load(new ProfileConfig(Path.Combine(ProppFrexx.ProppFrexx_Tagger.AppUserRootDirectory, "_mixerprofile.xml")));

            return b;
        }

        /// <summary>
        /// Joins the extension lists from BASS itself, from bass_aac and from each loaded plugin
        /// into one semicolon-separated string. Each extension is then registered in
        /// MediaEntry._audioExts. When a plugin returns no list by its path, its format entries
        /// from BASS_PluginGetInfo are used instead.
        /// </summary>
        private static void RegisterAudioExtensions() {
            StringBuilder sb = new StringBuilder();

            sb.Append(Un4seen.Bass.Utils.BASSAddOnGetSupportedFileExtensions((string)null));
            sb.Append(";");
            sb.Append(Un4seen.Bass.Utils.BASSAddOnGetSupportedFileExtensions("bass_aac"));
            sb.Append(";");

            if (Glob.LoadedPlugins != null) {
                foreach (KeyValuePair<int, string> kvp in Glob.LoadedPlugins) {
                    string exts = Un4seen.Bass.Utils.BASSAddOnGetSupportedFileExtensions(kvp.Value);
                    if (!string.IsNullOrEmpty(exts)) {
                        sb.Append(exts);
                        sb.Append(";");
                    } else {
                        try {
                            foreach (var item in Un4seen.Bass.Bass.BASS_PluginGetInfo(kvp.Key).formats) {
                                exts = item.exts;
                                if (!string.IsNullOrEmpty(exts)) {
                                    sb.Append(exts);
                                    sb.Append(";");
                                }
                            }
                        } catch {
                        }
                    }
                }
            }

            // Drops the trailing separator so Split does not end with an empty entry; empty
            // entries from doubled separators are skipped in the loop anyway.
            if (sb.Length > 0 && sb[sb.Length - 1] == ';') {
                sb.Remove(sb.Length - 1, 1);
            }

            string[] S1 = sb.ToString().Split(';');
            if (S1 != null) {
                foreach (var item in S1) {
                    if (!string.IsNullOrEmpty(item)) {
                        // The key is the trimmed, lower-cased entry without its first character,
                        // and the value is the untrimmed entry. For an entry "*.MP3" the key is
                        // ".mp3". An existing key is kept, so the first source that names an
                        // extension wins.
                        string ext = item.Trim().ToLower().Substring(1);
                        if (!ProppFrexx.MediaEntry._audioExts.ContainsKey(ext)) {
                            ProppFrexx.MediaEntry._audioExts.Add(ext, item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Frees plugins first. It then calls BASS_Free on each BASS device index and stops and
        /// frees each WASAPI device, but each device pass runs only if InitBass filled the matching
        /// array. DeviceInfos, WasapiDeviceInfos and the two WASAPI device lists keep their
        /// contents.
        /// </summary>
        public static void FreeBass() {
            if (Glob.LoadedPlugins != null) {
                foreach (int i in Glob.LoadedPlugins.Keys) {
                    Un4seen.Bass.Bass.BASS_PluginFree(i);
                }
                Glob.LoadedPlugins.Clear();
                Glob.LoadedPlugins = null;
            }

            if (Glob.PluginInfos != null) {
                Glob.PluginInfos.Clear();
                Glob.PluginInfos = null;
            }

            int num = 0;
            if (Glob.DeviceInfos != null) {
                // Uses the live device count rather than DeviceInfos.Length. It selects each index
                // before BASS_Free, because BASS_Free acts on the current device.
                num = Un4seen.Bass.Bass.BASS_GetDeviceCount();
                for (int i = 0; i < num; i++) {
                    Un4seen.Bass.Bass.BASS_SetDevice(i);
                    Un4seen.Bass.Bass.BASS_Free();
                }
            }
            if (Glob.WasapiDeviceInfos != null) {
                num = Un4seen.BassWasapi.BassWasapi.BASS_WASAPI_GetDeviceCount();
                for (int i = 0; i < num; i++) {
                    try {
                        Un4seen.BassWasapi.BassWasapi.BASS_WASAPI_SetDevice(i);
                        Un4seen.BassWasapi.BassWasapi.BASS_WASAPI_Stop(true);
                        Un4seen.BassWasapi.BassWasapi.BASS_WASAPI_Free();
                    } catch {
                    }
                }
            }
        }

        /// <summary>
        /// Returns the index of the first DeviceInfos name that equals deviceName exactly and
        /// case-sensitively, or 1 when none matches. Devices renamed with the "(Disabled) " prefix
        /// match only if the caller passes the prefixed name. DeviceInfos must already be filled by
        /// InitBass.
        /// </summary>
        public static int GetDeviceIndex(string deviceName) {
            int i = 1;
            for (int j = 0; j < Glob.DeviceInfos.Length; j++) {
                if (Glob.DeviceInfos[j].name.Equals(deviceName)) {
                    i = j;
                    break;
                }
            }
            return i;
        }

        /// <summary>
        /// Loads the plugin temporarily as a DSP on handle 0 only to read its info, then removes
        /// and frees it. A successful result is cached and the same object is returned on later
        /// calls, so all callers share one instance per file string. Any exception gives null.
        /// </summary>
        public static BASS_VST_INFO GetVstInfo(string vstFile) {
            BASS_VST_INFO bASSVSTINFO = null;
            try {
                if (Glob.vstInfoCache.ContainsKey(vstFile)) {
                    return Glob.vstInfoCache[vstFile];
                }
                bASSVSTINFO = new BASS_VST_INFO();
                int num = BassVst.BASS_VST_ChannelSetDSP(0, vstFile, BASSVSTDsp.BASS_VST_DEFAULT, 0);

                // num is 0 when the plugin could not be loaded; in that case no info is read and
                // null is returned.
                if (num != 0 && BassVst.BASS_VST_GetInfo(num, bASSVSTINFO)) {
                    Glob.vstInfoCache.Add(vstFile, bASSVSTINFO);
                } else {
                    bASSVSTINFO = null;
                }
                BassVst.BASS_VST_ChannelRemoveDSP(0, num);
                BassVst.BASS_VST_ChannelFree(num);
            } catch {
                bASSVSTINFO = null; // fail on any exception...
            }
            return bASSVSTINFO;
        }

        public static void ClearVstInfoCache() { Glob.vstInfoCache.Clear(); }
        #endregion

        #region Methoden rund um Mediendaten und Mediendaten Listen
        /// <summary>
        /// Turns a stored path into an absolute one anchored at the application start folder, with
        /// trailing separators removed; null gives an empty string. The order of the tests decides
        /// the outcome. A path that ShareCollection.IsValidFilePath accepts goes through
        /// GetFullPath, a colon after index 1 marks a URI or other prefixed string, and anything
        /// else is treated as relative.
        /// </summary>
        public static string ExpandPath(string path) {
            if (path == null) {
                return string.Empty;
            }
            // The start folder without its trailing separator, plus its first two characters,
            // which are the drive part when the app runs from a drive letter.
            string fileName = Application.StartupPath.TrimEnd('\\', '/');
            string fileName3 = Application.StartupPath.Substring(0, 2);
            string str3 = path.TrimEnd('\\', '/');
            if (ProppFrexx.ShareCollection.IsValidFilePath(str3)) {
                str3 = Path.GetFullPath(str3);
            } else if (str3.IndexOf(':') > 1) {
                if (Uri.IsWellFormedUriString(str3, UriKind.RelativeOrAbsolute)) {
                    try {
                        Uri uri = new Uri(str3);
                        if (uri.Scheme.Equals("file")) {
                            str3 = uri.LocalPath;
                            // Cuts any text in front of the drive letter, starting one character
                            // before the volume separator, so a local path such as "\C:\x" becomes
                            // "C:\x".
                            int num = str3.IndexOf(Path.VolumeSeparatorChar);
                            if (num > 1) {
                                str3 = str3.Substring(num - 1);
                            }
                        } else {
                            str3 = uri.AbsoluteUri;
                        }
                    } catch {
                        // If the URI cannot be built, the original, untrimmed path is resolved
                        // against the start folder instead.
                        try {
                            Uri uri1 = new Uri(new Uri(fileName), path);
                            str3 = uri1.LocalPath;
                        } catch {
                        }
                    }
                } else {
                    try {
                        // For strings that are not well-formed URIs: a leading separator takes the
                        // start folder's drive. A \\?\ prefix is parsed as a URI, and if the local
                        // path then starts with UNC, its first 12 characters are dropped.
                        if (str3[0] == Path.DirectorySeparatorChar) {
                            str3 = Path.GetFullPath(fileName3 + str3);
                        } else if (str3.IndexOf(':') < 0) {
                            str3 = Path.GetFullPath(Path.Combine(fileName, str3));
                        } else if (str3.StartsWith(@"\\?\")) {
                            Uri uri3 = new Uri(str3);
                            str3 = uri3.LocalPath;
                            if (str3.StartsWith("UNC")) {
                                str3 = str3.Substring(12);
                            }
                        }
                    } catch {
                    }
                }
            } else if (!str3.StartsWith("PFP:")) {
                // Relative paths: with the app in C:\App, "\Music" keeps only the drive and
                // becomes "C:\Music", while "Music" becomes "C:\App\Music". Errors from
                // GetFullPath leave the trimmed input unchanged.
                if (str3.Length > 0) {
                    try {
                        if (str3[0] == Path.DirectorySeparatorChar) {
                            str3 = Path.GetFullPath(fileName3 + str3);
                        } else {
                            str3 = Path.GetFullPath(Path.Combine(fileName, str3));
                        }
                    } catch {
                    }
                } else {
                    str3 = string.Empty;
                }
            }
            return str3;
        }

        /// <summary>
        /// Reverses ExpandPath for storage. A path under the start folder loses that prefix, a path
        /// on the same drive keeps its rooted remainder, and anything else is returned as given.
        /// With the app in C:\App, "C:\App\Libs\a.pfp" becomes "Libs\a.pfp", "C:\Music\a.mp3"
        /// becomes "\Music\a.mp3", and "D:\x" is unchanged. The prefix tests are case-sensitive.
        /// </summary>
        public static string MakeAppRelativePath(string path) {
            if (path == null) {
                return string.Empty;
            }
            string aPPATH = Application.StartupPath;
            string directorySeparatorChar = aPPATH;
            char chr = Path.DirectorySeparatorChar;
            // The separator is appended first so that C:\App does not match a sibling folder such
            // as C:\AppData.
            if (!directorySeparatorChar.EndsWith(chr.ToString())) {
                aPPATH = aPPATH + Path.DirectorySeparatorChar.ToString();
            }
            string str = path;
            // Strings with a colon after index 1, such as URLs, and PFP: entries are left
            // untouched.
            if (str.IndexOf(Path.VolumeSeparatorChar) <= 1 && !str.StartsWith("PFP:")) {
                if (str.StartsWith(aPPATH)) {
                    str = str.Substring(aPPATH.Length);
                } else if (aPPATH[1] == Path.VolumeSeparatorChar && str.StartsWith(aPPATH.Substring(0, 2))) {
                    str = str.Substring(2);
                }
            }
            return str;
        }

        /// <summary>
        /// Rebuilds Libraries from the "entries" section of the media library profile and then
        /// drops stale libraries. Each entry key is the library file. Its value holds up to eight
        /// '|'-separated fields, in the order AddLibrary writes them: max history, inner playlist
        /// name, dontReload, autoWatch, clear history, entry type number, sorted, category.
        /// </summary>
        public static void LoadLibraries(bool bAll) {
            // Timestamp taken before loading. Afterwards, libraries whose LastAccess is still
            // older than it become candidates for removal.
            DateTime dt = DateTime.Now;

            string[] s1 = Glob.MediaLibProfile.GetEntryNames("entries");
            if (s1 != null) {
                for (int i = 0; i < s1.Length; i++) {
                    string s2 = Glob.MediaLibProfile.GetValue("entries", s1[i], string.Empty);

                    int     i1       =  0;    // max history
                    string str21 = String.Empty;    // innerplaylistname
                    bool    b2       = false;    // dontReload
                    bool    b3       = false;    // autowatch
                    bool    b4       = false;    // clearHistoryAtReload
                    MediaEntryType  e1 = (MediaEntryType)(-1);   // defaultMediaEntryType
                    bool    b5       = false;    // sorted
                    string str22     = string.Empty; // category

                    // Example: "100 | Main | False | True | False | -1 | True | Rock" gives max
                    // history 100, inner playlist Main, autoWatch on, no entry type override and
                    // category Rock. A field that is missing or fails to parse keeps the default
                    // set above.
                    string[] s3 = s2.Split('|');
                    if (s3.Length > 0) {
                        string filename = s1[i];

                        if (s3.Length > 0) {
                            try {
                                i1 = Int32.Parse(s3[0].Trim());
                            } catch { }
                        }
                        if (s3.Length > 1) {
                            str21 = s3[1].Trim();
                        }
                        if (s3.Length > 2) {
                            try {
                                b2 = Convert.ToBoolean(s3[2].Trim());
                            } catch { }
                        }
                        if (s3.Length > 3) {
                            try {
                                b3 = Convert.ToBoolean(s3[3].Trim());
                            } catch { }
                        }
                        if (s3.Length > 4) {
                            try {
                                b4 = Convert.ToBoolean(s3[4].Trim());
                            } catch { }
                        }
                        if (s3.Length > 5) {
                            try {
                                e1 = (MediaEntryType)Int32.Parse(s3[5].Trim());
                            } catch { }
                        }
                        if (s3.Length > 6) {
                            try {
                                b5 = Convert.ToBoolean(s3[6].Trim());
                            } catch { }
                        }
                        if (s3.Length > 7) {
                            try {
                                str22 = s3[7].Trim();
                            } catch { }
                        }
                        // With bAll false, entries marked dontReload are skipped. Each loaded
                        // profile entry is added as an additional library, without writing back to
                        // the profile.
                        if (bAll == true || b2 == false) {
                            AddLibrary(filename, str22, i1, true, str21, b2, b3, b4, e1, b5, false);
                        }
                    }
                }
            }

            // Only libraries that are neither dontReload nor additional can be removed. The
            // profile entries loaded above are added as additional and so are not removed in this
            // pass.
            lock (Glob.Libraries) {
                // Keys are collected first, because removing from a Dictionary while enumerating
                // it throws.
                var queueForRemoval = new List<string>();
                foreach (var a in Glob.Libraries) {
                    if (a.Value.LastAccess < dt && a.Value.DontReload == false && a.Value.IsAdditionalLibrary == false) {
                        queueForRemoval.Add(a.Key);
                    }
                }

                foreach (var q in queueForRemoval) {
                    Glob.Libraries[q].Dispose();
                    Glob.Libraries.Remove(q);
                }
            }
        }

        /// <summary>
        /// Disposes each library and empties the dictionary inside the lock, then flags the change.
        /// </summary>
        public static void FreeLibraries() {
            lock (Glob.Libraries) {
                foreach (string s1 in Glob.Libraries.Keys) {
                    ProppFrexx.MediaLibrary a = Glob.Libraries[s1];
                    if (a != null) {
                        a.Dispose();
                    }
                }
                Glob.Libraries.Clear();
                Glob.LibrariesChanged = true;
            }
        }

        /// <summary>
        /// Replaces a library with a freshly created and loaded copy that keeps its settings, name
        /// and category, and also its song history unless ClearSongHistoryAtReload is set. With
        /// bCheckReference the library must still be a value in Libraries; otherwise nothing
        /// happens and false is returned. If the load fails, the old library stays registered.
        /// </summary>
        public static bool ReloadLibrary(ProppFrexx.MediaLibrary library, bool bCheckReference, bool bSave, bool bRescan) {
            bool bSuccess = false;
            ProppFrexx.MediaLibrary yod = null;
            if (bCheckReference) {
                lock (Glob.Libraries) {
                    try {
                        if (Glob.Libraries.ContainsValue(library)) {
                            yod = library;
                        }
                    } catch {
                        yod = null;
                    }
                }
            } else {
                yod = library;
            }

            if (yod != null) {

                // speichere den Folderlib vor dem Reload
                if (bSave && yod.IsFolderLib && Glob.Config.PLS_KeepPFPwithFolderLibs) {
                    yod.Save();
                }

                ProppFrexx.MediaLibrary yop = ProppFrexx.MediaLibrary.Create(yod.Filename, yod.MaxHistory, yod.IsAdditionalLibrary, yod.DontReload, yod.AutoWatch, yod.ClearSongHistoryAtReload);
                yop.DefaultMediaEntryType = yod.DefaultMediaEntryType;
                yop.Sorted = yod.Sorted;
                yop.Name = yod.Name;
                yop.Category = yod.Category;
                if (!yod.ClearSongHistoryAtReload) {
                    yop.MergeSongHistory(yod);
                }

                if (yop.Load(yod.InnerPlaylistName, null) == true) {
                    lock (Glob.Libraries) {
                        // The swap happens inside the lock, and the old object is disposed only
                        // after Libraries no longer points to it.
                        Glob.Libraries[yod.Filename] = yop;
                    }
                    Glob.LibrariesChanged = true;
                    bSuccess = true;

                    yod.Dispose();
                    yod = null;

                    if (bRescan) {
                        // The rescan runs on a worker thread and captures the new library, so it
                        // can still be running after ReloadLibrary has returned true.
                        ThreadPool.QueueUserWorkItem(tkq => { 
                            ProppFrexx.RescanHelper q = new ProppFrexx.RescanHelper(yop, false);
                            q.RemoveTAGDataOnly = false;
                            yop.Rescan(q);
                        });
                    }
                }
            }
            return bSuccess;
        }

        public static bool CheckLibrary(ProppFrexx.MediaLibrary library, bool bCheckReference, bool bSave, bool bRescan) {
            return true;
        }

        /// <summary>
        /// Returns at once and runs the reload on a thread-pool thread. Callers learn of changes
        /// only through LibrariesChanged.
        /// </summary>
        public static void ReloadLibrariesAsync(List<ProppFrexx.MediaLibrary> libraries)
        {
            if (libraries == null || libraries.Count == 0) {
                return;
            }

            ThreadPool.QueueUserWorkItem(tkq => { 
                Glob.ReloadLibraries(libraries); 
            });
        }

        /// <summary>
        /// For each list element this runs the same replace-and-dispose steps as ReloadLibrary. It
        /// also copies SortBy and Comment, and it never saves or rescans. Elements that are no
        /// longer registered are skipped, and a failed load keeps the old library. MainForm.SetBusy
        /// wraps the whole pass.
        /// </summary>
        static private void ReloadLibraries(List<ProppFrexx.MediaLibrary> libraries) {
            MainForm.SetBusy(true);
            foreach (ProppFrexx.MediaLibrary yod in libraries) {
                ProppFrexx.MediaLibrary yon = null;
                lock (Glob.Libraries) {
                    try {
                        if (Glob.Libraries.ContainsValue(yod)) {
                            yon = yod;
                        }
                    } catch {
                        yon = null;
                    }
                }
                if (yon != null) {
                    ProppFrexx.MediaLibrary z = ProppFrexx.MediaLibrary.Create(yon.Filename, yon.MaxHistory, yon.IsAdditionalLibrary, yon.DontReload, yon.AutoWatch, yon.ClearSongHistoryAtReload);
                    z.DefaultMediaEntryType = yon.DefaultMediaEntryType;
                    z.Sorted = yon.Sorted;
                    z.SortBy = yon.SortBy;
                    z.Name = yon.Name;
                    z.Category = yon.Category;
                    z.Comment = yon.Comment;
                    if (!yon.ClearSongHistoryAtReload) {
                        z.KTi(yon);
                    }
                    if (z.Load(yon.InnerPlaylistName, null) == true) {
                        lock (Glob.Libraries) {
                            Glob.Libraries[yon.Filename] = z;
                        }
                        yon.Dispose();
                        yon = null;
                        Glob.LibrariesChanged = true;
                    }
                }
            }
            MainForm.SetBusy(false);
        }

        /// <summary>
        /// Loads a library and registers it under its filename, replacing and disposing an existing
        /// entry with the same key. Returns whether Load succeeded; on failure Libraries is left as
        /// it was. Filenames with the PFP:% or PFP:* prefix, or with either of the two other
        /// prefixes checked, keep their text. All others pass through ExpandPath, so the key is the
        /// expanded path.
        /// </summary>
        public static bool AddLibrary(string filename, string category, int maxHistory, bool isAdditional, string innerPlaylistName, bool dontReload, bool autoWatch, bool clearHistory, ProppFrexx.MediaEntryType entryType, bool sorted, bool save) {
            // Überprüfen, ob der Filename leer oder null ist
            if (string.IsNullOrEmpty(filename)) {
                return false; // Ungültiger Dateiname, Abbruch
            }

            bool flag = false;


            if (!filename.StartsWith("PFP:%") && !filename.StartsWith("PFP:*") && !filename.StartsWith(AO.ON.bbQ(23530)) && !filename.StartsWith(AO.ON.bbQ(23368))) {
                filename = Glob.ExpandPath(filename);
            }
            ProppFrexx.MediaLibrary p6b = Glob.GetLibrary(filename);
            if (p6b != null) {
                // The replacement keeps the existing library's Filename and Name and takes all
                // other settings from the arguments. An entryType below zero keeps the library's
                // own default type.
                ProppFrexx.MediaLibrary p5s = ProppFrexx.MediaLibrary.Create(p6b.Filename, maxHistory, isAdditional, dontReload, autoWatch, clearHistory);
                if (entryType >= 0) {
                    p5s.DefaultMediaEntryType = entryType;
                }
                p5s.Sorted = sorted;
                p5s.Name = p6b.Name;
                p5s.Category = category;
                flag = p5s.Load(innerPlaylistName, null);
                if (flag) {
                    lock (Glob.Libraries) {
                        Glob.Libraries[filename] = p5s;
                    }
                    // Only additional libraries are written to the profile, and only when save is
                    // true. The value uses the " | " layout that LoadLibraries parses, under the
                    // app-relative path as key, for example "Libs\a.pfp".
                    if (save & isAdditional) {
                        Glob.MediaLibProfile.SetValue("entries", MakeAppRelativePath(p5s.Filename), string.Format("{0} | {1} | {2} | {3} | {4} | {5} | {6} | {7}", new Object[] { p5s.MaxHistory, p5s.InnerPlaylistName, p5s.DontReload.ToString(), p5s.AutoWatch.ToString(), p5s.ClearSongHistoryAtReload.ToString(), ((int)p5s.DefaultMediaEntryType).ToString(), sorted.ToString(), p5s.Category }));
                    }
                    Glob.LibrariesChanged = true;
                    p6b.Dispose();
                    p6b = null;
                }
            } else {
                ProppFrexx.MediaLibrary p6c = ProppFrexx.MediaLibrary.Create(filename, maxHistory, isAdditional, dontReload, autoWatch, clearHistory);
                if (entryType >= 0) {
                    p6c.DefaultMediaEntryType = entryType;
                }
                p6c.Sorted = sorted;
                p6c.Category = category;
                flag = p6c.Load(innerPlaylistName, null);
                if (flag) {
                    lock (Glob.Libraries) {
                        // Add is used here because GetLibrary found no entry under this key just
                        // before.
                        Glob.Libraries.Add(filename, p6c);
                    }
                    if (save & isAdditional) {
                        Glob.MediaLibProfile.SetValue("entries", MakeAppRelativePath(p6c.Filename), string.Format("{0} | {1} | {2} | {3} | {4} | {5} | {6} | {7}", new Object[] { p6c.MaxHistory, p6c.InnerPlaylistName, p6c.DontReload.ToString(), p6c.AutoWatch.ToString(), p6c.ClearSongHistoryAtReload.ToString(), ((int)p6c.DefaultMediaEntryType).ToString(), sorted.ToString(), p6c.Category }));
                    }
                    Glob.LibrariesChanged = true;
                }
            }
            return flag;

        }

        /// <summary>
        /// filename must be an existing key, because the dictionary indexer throws when it is
        /// absent. For additional libraries the profile entry is also cleared, by setting it to
        /// null under the app-relative key. Dispose runs only after the lock is released.
        /// </summary>
        public static void RemoveLibrary(string filename) {
            ProppFrexx.MediaLibrary p6k = null;
            lock (Glob.Libraries) {
                p6k = Glob.Libraries[filename];
                if (p6k != null) {
                    if (p6k.IsAdditionalLibrary) {
                        Glob.MediaLibProfile.SetValue("entries", Glob.MakeAppRelativePath(filename), null);
                    }
                    Glob.Libraries.Remove(filename);
                    Glob.LibrariesChanged = true;
                }
            }
            if (p6k != null) {
                p6k.Dispose();
                p6k = null;
            }
        }

        /// <summary>
        /// Returns null for a missing key, and also when the lookup throws, for example because
        /// filename is null.
        /// </summary>
        public static ProppFrexx.MediaLibrary GetLibrary(string filename) {
            lock (Glob.Libraries) {
                try {
                    if (Glob.Libraries.ContainsKey(filename)) {
                        return Glob.Libraries[filename];
                    }
                    return null;
                } catch {
                    return null;
                }
            }
        }

        /// <summary>
        /// Resolves only links that report themselves as media libraries, using their Filename
        /// through GetLibrary.
        /// </summary>
        public static ProppFrexx.MediaLibrary GetLibraryFromLink(ProppFrexx.MediaLibraryLink link) {
            if (link == null || !link.IsMediaLibrary) {
                return null;
            }
            return Glob.GetLibrary(link.Filename);
        }

        /// <summary>
        /// Linear search for the first library whose Name equals name exactly. Order follows
        /// dictionary enumeration, so with duplicate names which one is returned depends on that
        /// order. A library with a null Name makes Equals throw, and the catch then returns null
        /// for the whole search.
        /// </summary>
        public static ProppFrexx.MediaLibrary GetLibraryByName(string name) {
            ProppFrexx.MediaLibrary value = null;
            lock (Glob.Libraries) {
                try {
                    foreach (ProppFrexx.MediaLibrary b in Glob.Libraries.Values) {
                        if (b.Name.Equals(name)) {
                            value = b;
                            break;
                        }
                    }
                } catch {
                    value = null;
                }
            }
            return value;
        }

        public static ProppFrexx.MediaLibrary FindLibrary(string name) {
            return null;
        }

        public static bool UpdateEntry(ProppFrexx.MediaEntry entry) {
            return true;
        }
        
        /// <summary>
        /// All three overloads share one generator under its lock, so they can be called from
        /// several threads.
        /// </summary>
        public static int NextRandom() {
            lock (Glob.random) {
                return Glob.random.Next();
            }
        }

        /// <summary>
        /// maxValue is exclusive: NextRandom(10) returns 0 to 9.
        /// </summary>
        public static int NextRandom(int maxValue) {
            lock (Glob.random) {
                return Glob.random.Next(maxValue);
            }
        }

        /// <summary>
        /// minValue is inclusive and maxValue exclusive: NextRandom(1, 7) returns 1 to 6.
        /// </summary>
        public static int NextRandom(int minValue, int maxValue) {
            lock (Glob.random) {
                return Glob.random.Next(minValue, maxValue);
            }
        }

        /// <summary>
        /// Null or empty input becomes "unknown". Characters that are not allowed in Windows file
        /// names are swapped: ? * | become '_', \ / : become '-', a double quote becomes an
        /// apostrophe, and &lt; &gt; become parentheses. For example, "AC/DC: Live?" becomes
        /// "AC-DC- Live_".
        /// </summary>
        public static string SanitizeFileName(string toSanitize, bool periodsAllowed = false, string fileExtension = null) {
            if (string.IsNullOrEmpty(toSanitize)) {
                toSanitize = "unknown";
            } else if (periodsAllowed) {
                toSanitize = toSanitize.Replace('?', '_').Replace('*', '_').Replace('|', '_').Replace('\\', '-').Replace('/', '-').Replace(':', '-').Replace('"', '\'').Replace('<', '(').Replace('>', ')').Replace('.', '_');
            } else {
                toSanitize = toSanitize.Replace('?', '_').Replace('*', '_').Replace('|', '_').Replace('\\', '-').Replace('/', '-').Replace(':', '-').Replace('"', '\'').Replace('<', '(').Replace('>', ')');
            }
            // The extension is appended unless the name already ends with it, ignoring case:
            // "song" with ".mp3" gives "song.mp3", while "Song.MP3" stays as it is. The extension
            // is added after the replacements, so its own characters are not changed.
            if (!string.IsNullOrEmpty(fileExtension) && !toSanitize.ToLower().EndsWith(fileExtension.ToLower())) {
                toSanitize = toSanitize + fileExtension;
            }
            return toSanitize;
        }

        /// <summary>
        /// Starts Explorer with /select, so it opens the containing folder with the item
        /// highlighted. The path is quoted to survive spaces, and any start failure is ignored.
        /// </summary>
        public static void ShowInExplorer(string path)
        {
            try
            {
                string arguments = string.Format("/select,\"{0}\"", path);
                var startInfo = new ProcessStartInfo
                {
                    FileName = "explorer.exe",
                    Arguments = arguments
                };
                Process.Start(startInfo);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Resolves Organizer\path against the process's current directory and returns it without
        /// its root. With current directory C:\Work and path "a\b", the result is
        /// "Work\Organizer\a\b". A rooted path replaces the Organizer part in Path.Combine, so
        /// "D:\x" gives "x".
        /// </summary>
        public static string GetOrganizerPath(string path)
        {
            string fullPath = Path.GetFullPath(Path.Combine("Organizer", path));
            return fullPath.Substring(Path.GetPathRoot(fullPath).Length);
        }

        /// <summary>
        /// Expresses pathToShorten relative to the folder path with ..\ steps, or returns
        /// pathToShorten unchanged whenever it cannot be shortened. With path "C:\Music\Rock" and
        /// pathToShorten "C:\Music\Pop\song.mp3" the result is "..\Pop\song.mp3".
        /// "C:\Music\Rock\a.mp3" gives "a.mp3", and an equal path gives ".". A cutMax above zero
        /// limits the number of ..\ steps.
        /// </summary>
        public static string GetRelativePath(string path, string pathToShorten, bool bCheckFirstDirectory, int cutMax) {
            string relPath = string.Empty;

            // Either input shorter than four or longer than 512 characters is returned as given,
            // and a result whose estimated length passes 512 is refused.
            int MAX_PATH_LENGTH = 512;
            int SHORTEN_MIN_PATH = 3;

            int startIndex = SHORTEN_MIN_PATH;
            char separator = Path.DirectorySeparatorChar;

            int cut = 0;
            int pathlength = 0;
            int shortenlength = 0;
            int index = 0;
            int cutCount = 0;

            // Normalize
            path = path.Replace(Path.AltDirectorySeparatorChar, separator).Trim(separator) + separator.ToString();
            pathToShorten = pathToShorten.Replace(Path.AltDirectorySeparatorChar, separator).Trim(separator);

            pathlength = path.Length;
            shortenlength = pathToShorten.Length;

            if (pathlength > MAX_PATH_LENGTH || pathlength < SHORTEN_MIN_PATH + 1 || shortenlength > MAX_PATH_LENGTH || shortenlength < SHORTEN_MIN_PATH + 1) {
                return pathToShorten;
            }

            // With bCheckFirstDirectory, the parent folders of the two inputs must be prefixes of
            // one another, otherwise nothing is shortened.
            if (bCheckFirstDirectory) {
                var firstPath = Path.GetDirectoryName(path);
                var firstPathToShorten = Path.GetDirectoryName(pathToShorten);
                if (!firstPath.StartsWith(firstPathToShorten) && !firstPathToShorten.StartsWith(firstPath)) {
                    return pathToShorten;
                }
            }

            // Different first characters, such as different drive letters, mean the two paths
            // cannot be related.
            if (path[0] != pathToShorten[0]) {
                return pathToShorten;
            }

            // When pathToShorten starts with two separators, path must too, and the text up to the
            // next separator after them must match in both.
            if (pathToShorten.StartsWith("\\\\") == true) {
                if (path.StartsWith("\\\\") == true) {
                    startIndex = 2;
                    int tempIndex = path.IndexOf(separator, startIndex);
                    if (tempIndex > 0) {
                        startIndex = tempIndex + 1;

                        if (pathToShorten.Substring(0, startIndex) != path.Substring(0, startIndex)) {
                            return pathToShorten;
                        }
                    }
                } else {
                    return pathToShorten;
                }
            }

            // Comparison starts at index 3, past a drive prefix such as "C:\" whose first
            // character was already compared.
            index = startIndex;

            // Advances index over the common prefix. In the Music example it stops at 9, where
            // Rock and Pop differ.
            while (index < shortenlength && index < pathlength && path[index] == pathToShorten[index]) {
                index++;
            }

            // Identisch bis auf eventuell abschließenden Backslash
            if (index == pathlength || (index == pathlength - 1 && path[pathlength - 1] == separator)) {
                // Dateien sind identisch
                if (index == shortenlength)
                    return ".";

                // Datei liegt im Pfad
                if (shortenlength > pathlength && pathToShorten[index - 1] == separator) {
                    return pathToShorten.Substring(index);
                }
            }

            // From here, cut marks where the paths diverge and cutCount counts the folders of path
            // below that point, each needing one ..\ step. In the Music example only Rock lies
            // below index 9, so cutCount stays 1.
            cut = index;
            cutCount = 1;

            // When path reaches a separator while pathToShorten is still inside a name, the partly
            // matched folder adds a level to climb. Path C:\Mus\A against C:\Music therefore needs
            // two steps, giving ..\..\Music.
            if (index + 1 < pathlength && path[index] == separator && index < shortenlength && pathToShorten[index] != separator) {
                cutCount++;
            }

            // Counts each further separator in path that has characters after it; the trailing
            // separator added during normalising adds nothing.
            while (index < pathlength) {
                index++;
                if (index < pathlength && path[index] == separator) {
                    index++;
                    if (index < pathlength) {
                        cutCount++;
                    }
                }
            }

            // A cutMax of zero or less means any number of ..\ steps is allowed.
            if (cutMax > 0 && cutCount > cutMax) {
                return pathToShorten;
            }

            // Moves cut back to the start of the diverging folder name, so a partial match such as
            // Mus against Music restarts at the whole name.
            if (cut < shortenlength || (cut < pathlength && path[cut] != separator)) {
                while (cut > 0 && pathToShorten[cut - 1] != separator) {
                    cut--;
                }
            }

            // Each ..\ step costs three characters in this length estimate.
            if (cutCount * 3 + shortenlength - cut > MAX_PATH_LENGTH) {
                return pathToShorten; // Datei lässt sich nicht kürzen
            }

            for (index = 0; index < cutCount; index++) {
                relPath += (".." + separator.ToString());
            }

            // If nothing of pathToShorten remains past cut, the ..\ chain alone is returned
            // without its trailing separator.
            if (cut < shortenlength || cut < pathlength && path[cut] != separator) {
                relPath += (pathToShorten.Substring(cut));
            } else {
                relPath = relPath.Trim(separator);
            }

            return relPath;
        }

        /// <summary>
        /// Returns full paths from EnumerateFileInfos with pattern *.*, and an empty sequence on
        /// any exception. The file list is built in full before this returns; only the projection
        /// to names is lazy.
        /// </summary>
        public static IEnumerable<string> GetFiles(string path, bool bRecursive, bool bCheckExtensions, IEnumerable<string> extTest) {
            try {
                return EnumerateFileInfos(path, "*.*", bRecursive, bCheckExtensions, extTest).Select(fi => fi.FullName);
            } catch {
                return Enumerable.Empty<string>();
            }
        }

        /// <summary>
        /// Same as GetFiles but passes the caller's pattern, which EnumerateFileInfos replaces with
        /// *.* when it is null or empty.
        /// </summary>
        public static IEnumerable<string> GetFilteredFiles(string path, string filteredFilePattern, bool bRecursive, bool bCheckExtensions, IEnumerable<string> extTest) {
            try {
                return EnumerateFileInfos(path, filteredFilePattern, bRecursive, bCheckExtensions, extTest).Select(fi => fi.FullName);
            } catch {
                return Enumerable.Empty<string>();
            }
        }

        /// <summary>
        /// Walks the tree with an explicit stack of folders instead of recursion, so a deep tree
        /// cannot overflow the call stack. Folders are popped last in, first out, so the walk goes
        /// depth first. A folder or file listing that throws is skipped and the walk goes on.
        /// bCheckExtensions leaves out hidden files and, when recursing, hidden folders. The
        /// extension test applies whenever extTest has any element.
        /// </summary>
        public static List<FileInfo> EnumerateFileInfos(string path, string filteredFilePattern, bool bRecursive, bool bCheckExtensions, IEnumerable<string> extTest) {
            if (string.IsNullOrEmpty(filteredFilePattern)) {
                filteredFilePattern = "*.*";
            }

            HashSet<string> extSet = null;
            if (extTest != null) {
                // Files are matched on FileInfo.Extension lower-cased, which includes the dot.
                // extTest entries must therefore look like ".mp3" in lower case to match.
                extSet = new HashSet<string>(extTest);
            }

            List<FileInfo> fi = new List<FileInfo>();
            Stack<DirectoryInfo> folders = new Stack<DirectoryInfo>();
            // Resetting here discards any cancel request set before the call. Setting the flag
            // while the loop runs stops the walk, and the files found so far are returned.
            Glob.CancelFileSearch = false;

            try {
                // An invalid path makes the DirectoryInfo constructor throw, and an empty list is
                // returned. A path that does not exist fails later inside the loop and also yields
                // nothing.
                folders.Push(new DirectoryInfo(path));
            } catch {
                return fi;
            }

            while (folders.Count > 0 && Glob.CancelFileSearch == false) {
                DirectoryInfo currentDir = folders.Pop();
                try {
                    if (Glob.CancelFileSearch == true) break;

                    try {
                        if (extTest == null || extTest.Any() == false) {
                            // nutze den normalen Filter "*.*"
                            if (bCheckExtensions) {
                                fi.AddRange(currentDir.EnumerateFiles(filteredFilePattern, SearchOption.TopDirectoryOnly).Where(f => !f.Attributes.HasFlag(System.IO.FileAttributes.Hidden)));
                            } else {
                                fi.AddRange(currentDir.EnumerateFiles(filteredFilePattern, SearchOption.TopDirectoryOnly));
                            }
                        } else { // nutze den Extention-Filter
                            if (bCheckExtensions) {
                                fi.AddRange(currentDir.EnumerateFiles(filteredFilePattern, SearchOption.TopDirectoryOnly).Where(f => extSet.Contains(f.Extension.ToLower()) && !f.Attributes.HasFlag(System.IO.FileAttributes.Hidden)));
                            } else {
                                fi.AddRange(currentDir.EnumerateFiles(filteredFilePattern, SearchOption.TopDirectoryOnly).Where(f => extSet.Contains(f.Extension.ToLower())));
                            }
                        }
                    } catch {
                    }

                    if (bRecursive && Glob.CancelFileSearch == false) {
                        try {
                            if (bCheckExtensions) {
                                foreach (DirectoryInfo subfolder in currentDir.EnumerateDirectories().Where(d => !d.Attributes.HasFlag(System.IO.FileAttributes.Hidden))) {
                                    folders.Push(subfolder);
                                }
                            } else {

                                foreach (DirectoryInfo subfolder in currentDir.EnumerateDirectories()) {
                                    folders.Push(subfolder);
                                }
                            }
                        } catch {
                        }
                    }
                } catch {
                }
            }

            // Cleared again so the next search starts clean even when this one was cancelled.
            Glob.CancelFileSearch = false;
            return fi;
        }

        /// <summary>
        /// Copies the files of sourceDirectory into targetDirectory, creating the target first.
        /// With bCopySubDirs it repeats for each subfolder by recursion and passes the same filters
        /// down. Each failure, whether on one file, a folder or the whole source, is swallowed, and
        /// no result is reported. With overwrite false, an existing target file makes CopyTo throw,
        /// so that file is left as it was.
        /// </summary>
        public static void CopyDirectory(string sourceDirectory, string targetDirectory, bool overwrite, bool bCopySubDirs, List<string> fpatterns = null, List<string> fdirtopass = null) {
            // erstelle Zielverzeichnis
            try {
                if (!Directory.Exists(targetDirectory)) {
                    Directory.CreateDirectory(targetDirectory);
                }
            } catch {
            }

            try {
                DirectoryInfo d = new DirectoryInfo(sourceDirectory);

                try {
                    foreach (FileInfo fi in d.EnumerateFiles()) {
                        try {
                            // Dateien mit den angegebenen Endungen werden nicht kopiert
                            if (fpatterns != null && fpatterns.Count > 0) {
                                bool bJumpContinue = false;
                                foreach (string fp in fpatterns) {
                                    // A case-insensitive suffix test: ".tmp" skips "a.TMP", and a
                                    // pattern without a dot such as "bak" also skips "notebak".
                                    if (fi.Name.ToLower().EndsWith(fp.ToLower())) {
                                        bJumpContinue = true;
                                        break;
                                    }
                                }
                                if (bJumpContinue == true) {
                                    continue;
                                }
                            }
                            fi.CopyTo(Path.Combine(targetDirectory, fi.Name), overwrite);
                        } catch {
                        }
                    }
                } catch {
                }

                if (bCopySubDirs) {
                    // copy subdirs
                    try {
                        foreach (DirectoryInfo di in d.EnumerateDirectories()) {
                            try {
                                // wenn Foldername nicht kopiert werden soll dann continue
                                if (fdirtopass != null && fdirtopass.Count > 0) {
                                    // Folder names are compared ignoring case, and the list is
                                    // passed down, so a name listed here is skipped at every
                                    // depth.
                                    if (fdirtopass.Contains(di.Name, StringComparer.OrdinalIgnoreCase)) {
                                        continue;
                                    }
                                }

                                Glob.CopyDirectory(di.FullName, Path.Combine(targetDirectory, di.Name), overwrite, bCopySubDirs, fpatterns, fdirtopass);
                            } catch {
                            }
                        }
                    } catch {
                    }
                }
            } catch {
            }
        }
        #endregion

        /// <summary>
        /// A single % anywhere counts, so this is only a cheap pre-check and not proof that a real
        /// token is present. Null text throws.
        /// </summary>
        public static bool ContainsPlaceholder(string text) { return text.IndexOf('%') >= 0; }

        /// <summary>
        /// Resolves placeholders in three passes. Environment variables are expanded first. Then,
        /// when a is a regex Match, the group tokens of ApplyRegexPlaceholders are filled. Last,
        /// each %-token matched below goes through ResolvePlaceholder, with a as the source of
        /// values. b is passed on as bEscape, so each resolved value goes through
        /// EscapeSpecialChars.
        /// </summary>
        static public string ExpandPlaceholders(string format, object a, bool b = false) {
            format = Environment.ExpandEnvironmentVariables(format);
            if (a is System.Text.RegularExpressions.Match) {
                ApplyRegexPlaceholders(ref format, (System.Text.RegularExpressions.Match)a);
            }
            if (!ContainsPlaceholder(format)) {
                return format;
            }
            StringBuilder sb = new StringBuilder(format);
            // Two token shapes are matched. One is a date word YYYY, MM or DD closed by %, ! or +.
            // The other is % followed by six letters or digits, with an optional closing %. At
            // most seven characters are passed on, which drops that optional %, so "%AB2035%" and
            // "%AB2035" resolve alike.
            System.Text.RegularExpressions.MatchCollection mc = System.Text.RegularExpressions.Regex.Matches(format, @"%(?:YYYY|MM|DD)[%!+]|%[A-Za-z0-9]{6}(?:%)?");
            if (mc != null) {
                System.Text.RegularExpressions.Match ma;
                // Matches are replaced from last to first, so each replacement leaves the
                // positions of earlier matches in sb unchanged.
                for (int i = mc.Count - 1; i >= 0; i--) {
                    ma = mc[i];
                    if (ma.Success) {
                        sb.Remove(ma.Index, ma.Length);
                        // DateTime.Now is read again for each token. Any token that resolves to
                        // nothing is simply removed, so an unknown six-character code vanishes
                        // from the output.
                        sb.Insert(ma.Index, ResolvePlaceholder(format.Substring(ma.Index, Math.Min(ma.Length, 7)), System.DateTime.Now, a, b));
                    }
                }
                format = sb.ToString();
            }
            return format;
        }


        /// <summary>
        /// Maps one token to its text. b may be a MediaEntry, a TAG_INFO, a regex Match or
        /// something else. When b is a MediaEntry, entry properties are used; for a TAG_INFO only
        /// the tag-based tokens give a value. Tokens that need an entry or cue point, and unknown
        /// tokens, give an empty string.
        /// </summary>
        static private string ResolvePlaceholder(string format, DateTime d, object b, bool bEscape = false) {
            string result = string.Empty;
            ProppFrexx.MediaEntry me = b as ProppFrexx.MediaEntry;
            TAG_INFO ti = b as TAG_INFO;
            // tags holds the entry's own TAGs for a MediaEntry and b itself for a TAG_INFO, so the
            // extended tag tokens work for both.
            TAG_INFO tags = (me != null) ? me.TAGs : ti;
            ProppFrexx.CuePoint cp = null;

            switch (format) {
                // Date tokens use the time the token is resolved, and the % and ! forms give the
                // same text.
                case "%YYYY%":
                    result = d.ToString("yyyy");
                    break;
                case "%MM%":
                    result = d.ToString("MM");
                    break;
                case "%DD%":
                    result = d.ToString("dd");
                    break;
                case "%YYYY!":
                    result = d.ToString("yyyy");
                    break;
                case "%MM!":
                    result = d.ToString("MM");
                    break;
                case "%DD!":
                    result = d.ToString("dd");
                    break;
                case "%AB0007":
                    result = d.ToString("HH");
                    break;
                case "%AB0008":
                    result = d.ToString("mm");
                    break;
                case "%AB0009":
                    result = d.ToString("ss");
                    break;
                // The + forms and the codes from %AB0013 to %AB0018 use the same moment one day
                // later: tomorrow's year, month and day, with the clock fields unchanged.
                case "%YYYY+":
                    result = d.AddDays(1).ToString("yyyy");
                    break;
                case "%MM+":
                    result = d.AddDays(1).ToString("MM");
                    break;
                case "%DD+":
                    result = d.AddDays(1).ToString("dd");
                    break;
                case "%AB0013":
                    result = d.AddDays(1).ToString("yyyy");
                    break;
                case "%AB0014":
                    result = d.AddDays(1).ToString("MM");
                    break;
                case "%AB0015":
                    result = d.AddDays(1).ToString("dd");
                    break;
                case "%AB0016":
                    result = d.AddDays(1).ToString("HH");
                    break;
                case "%AB0017":
                    result = d.AddDays(1).ToString("mm");
                    break;
                case "%AB0018":
                    result = d.AddDays(1).ToString("ss");
                    break;
                // Machine, user and domain names come from System.Environment at resolve time.
                case "%AB0000":
                    result = System.Environment.MachineName;
                    break;
                case "%AB0001":
                    result = System.Environment.UserName;
                    break;
                case "%AB0002":
                    result = System.Environment.UserDomainName;
                    break;
                // Fixed literals, including the platform's newline sequence.
                case "%AB0100":
                    result = "TRUE";
                    break;
                case "%AB0101":
                    result = "FALSE";
                    break;
                case "%AB0102":
                    result = System.Environment.NewLine;
                    break;
                case "%AB0103":
                    result = "PLAIN";
                    break;
                case "%AB0104":
                    result = "NORMAL";
                    break;

                // file and path information
                case "%AB2027":
                    // File tokens use the entry's Filename and fall back to the tag's filename,
                    // then apply the matching Path helper. %AB2030 and %AB2031 give the same
                    // folder.
                    if (me != null) result = me.Filename;
                    else if (ti != null) result = ti.filename;
                    break;
                case "%AB2028":
                    if (me != null) result = Path.GetFileName(me.Filename);
                    else if (ti != null) result = Path.GetFileName(ti.filename);
                    break;
                case "%AB2029":
                    if (me != null) result = Path.GetFileNameWithoutExtension(me.Filename);
                    else if (ti != null) result = Path.GetFileNameWithoutExtension(ti.filename);
                    break;
                case "%AB2030":
                case "%AB2031":
                    if (me != null) result = Path.GetDirectoryName(me.Filename);
                    else if (ti != null) result = Path.GetDirectoryName(ti.filename);
                    break;
                case "%AB2032":
                    if (me != null) result = Path.GetPathRoot(me.Filename);
                    else if (ti != null) result = Path.GetPathRoot(ti.filename);
                    break;
                case "%AB2033":
                    // The "N" format writes the GUID as 32 hex digits without hyphens. This token
                    // needs a MediaEntry.
                    if (me != null) result = me.GUID.ToString("N");
                    break;

                // tag information
                case "%AB2034":
                    // Tag tokens use entry properties first and TAG_INFO fields otherwise. For a
                    // TAG_INFO the track-name token uses its ToString().
                    if (me != null) result = me.Trackname;
                    else if (ti != null) result = ti.ToString();
                    break;
                case "%AB2035":
                    if (me != null) result = me.Title;
                    else if (ti != null) result = ti.title;
                    break;
                case "%AB2036":
                    if (me != null) result = me.Artist;
                    else if (ti != null) result = ti.artist;
                    break;
                case "%AB2037":
                    if (me != null) result = me.Album;
                    else if (ti != null) result = ti.album;
                    break;
                case "%AB2038":
                    if (me != null) result = me.Year;
                    else if (ti != null) result = ti.year;
                    break;
                case "%AB2039":
                    if (me != null) result = me.Genre;
                    else if (ti != null) result = ti.genre;
                    break;
                case "%AB2040":
                    if (me != null) result = me.Grouping;
                    else if (ti != null) result = ti.grouping;
                    break;
                case "%AB2041":
                    if (me != null) result = me.Mood;
                    else if (ti != null) result = ti.mood;
                    break;
                case "%AB2042":
                    if (me != null) result = me.ISRC;
                    else if (ti != null) result = ti.isrc;
                    break;
                case "%AB2043":
                    if (me != null) result = me.Rating;
                    else if (ti != null) result = ti.rating;
                    break;
                case "%AB2044":
                    // BPM is written with three decimals in invariant culture, so 120 gives
                    // "120.000". From a TAG_INFO the stored bpm text is used as is.
                    if (me != null) result = me.BPM.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture);
                    else if (ti != null) result = ti.bpm;
                    break;

                // media entry settings
                case "%AB2045":
                    // Entry settings need a MediaEntry and stay empty for a TAG_INFO. Enums use
                    // their names, and numbers use the current culture's default ToString.
                    if (me != null) result = me.EntryType.ToString();
                    break;
                case "%AB2046":
                    if (me != null) result = me.Options.ToString();
                    break;
                case "%AB2047":
                    if (me != null) result = me.TrackEndIndicator.ToString();
                    break;
                case "%AB2048":
                    if (me != null) result = me.TrackStartIndicator.ToString();
                    break;
                case "%AB2049":
                    if (me != null) result = me.TempoStart.ToString();
                    break;
                case "%AB2050":
                    if (me != null) result = me.TempoEnd.ToString();
                    break;
                case "%AB2051":
                    if (me != null) result = me.ModeratorText;
                    break;

                // durations
                case "%AB2052":
                    // Durations come out as formatted text, as seconds with three decimals, or as
                    // whole milliseconds, always in invariant culture: a 3.5 second track gives
                    // "3.500" and "3500". For a TAG_INFO, the effective duration and playtime
                    // forms fall back to the plain duration.
                    if (me != null) result = ProppFrexx.PlayerHelper.Duration2String(me.Duration);
                    else if (ti != null) result = ProppFrexx.PlayerHelper.Duration2String(ti.duration);
                    break;
                case "%AB2053":
                    if (me != null) result = me.Duration.TotalSeconds.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture);
                    else if (ti != null) result = ti.duration.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case "%AB2054":
                    if (me != null) result = me.Duration.TotalMilliseconds.ToString("0", System.Globalization.CultureInfo.InvariantCulture);
                    else if (ti != null) result = (ti.duration * 1000d).ToString("0", System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case "%AB2055":
                    if (me != null) result = me.DurationAsString;
                    else if (ti != null) result = ProppFrexx.PlayerHelper.Duration2String(ti.duration);
                    break;
                case "%AB2056":
                    if (me != null) result = me.EffectiveDuration.TotalSeconds.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture);
                    else if (ti != null) result = ti.duration.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case "%AB2057":
                    if (me != null) result = me.EffectiveDuration.TotalMilliseconds.ToString("0", System.Globalization.CultureInfo.InvariantCulture);
                    else if (ti != null) result = (ti.duration * 1000d).ToString("0", System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case "%AB2058":
                    if (me != null) result = me.PlaytimeAsString;
                    else if (ti != null) result = ProppFrexx.PlayerHelper.Duration2String(ti.duration);
                    break;
                case "%AB2059":
                    if (me != null) result = me.EffectivePlaytime.TotalSeconds.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture);
                    else if (ti != null) result = ti.duration.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case "%AB2060":
                    if (me != null) result = me.EffectivePlaytime.TotalMilliseconds.ToString("0", System.Globalization.CultureInfo.InvariantCulture);
                    else if (ti != null) result = (ti.duration * 1000d).ToString("0", System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case "%AB2061":
                    if (me != null) result = me.RamptimeAsString;
                    break;
                case "%AB2062":
                case "%AB2063":
                    // RampTime in seconds is turned into milliseconds and truncated, not rounded:
                    // 1.2345 gives "1234". %AB2062 and %AB2063 give the same text.
                    if (me != null) result = ((int)(me.RampTime * 1000d)).ToString("0", System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case "%AB2064":
                    if (me != null) result = me.OutrotimeAsString;
                    break;
                case "%AB2065":
                    if (me != null) result = ((int)(me.OutroTime * 1000d)).ToString("0", System.Globalization.CultureInfo.InvariantCulture);
                    break;

                // cue positions of the media entry
                case "%AB2066":
                case "%AB2067":
                case "%AB2068":
                    // Each cue has three codes, which FormatCueValue tells apart. Unset cues give
                    // an empty string: CueIn, FullLevel, Ramp and Ramp2 count as unset at -1,
                    // CueInOffset at 0, and the end-side values at double.MaxValue.
                    if (me != null && me.CueIn != -1d) result = FormatCueValue(me.CueIn, format);
                    break;
                case "%AB2069":
                case "%AB2070":
                case "%AB2071":
                    if (me != null && me.CueInOffset != 0d) result = FormatCueValue(me.CueInOffset, format);
                    break;
                case "%AB2072":
                    // MixIn is the one single-code entry among the cues, formatted by its own
                    // ToString.
                    if (me != null) result = me.MixIn.ToString();
                    break;
                case "%AB2073":
                case "%AB2074":
                case "%AB2075":
                    if (me != null && me.FullLevel != -1d) result = FormatCueValue(me.FullLevel, format);
                    break;
                case "%AB2076":
                case "%AB2077":
                case "%AB2078":
                    if (me != null && me.Ramp != -1d) result = FormatCueValue(me.Ramp, format);
                    break;
                case "%AB2079":
                case "%AB2080":
                case "%AB2081":
                    if (me != null && me.Ramp2 != -1d) result = FormatCueValue(me.Ramp2, format);
                    break;
                case "%AB2082":
                case "%AB2083":
                case "%AB2084":
                    if (me != null && me.Outro != double.MaxValue) result = FormatCueValue(me.Outro, format);
                    break;
                case "%AB2085":
                case "%AB2086":
                case "%AB2087":
                    if (me != null && me.FadeOut != double.MaxValue) result = FormatCueValue(me.FadeOut, format);
                    break;
                case "%AB2088":
                case "%AB2089":
                case "%AB2090":
                    if (me != null && me.Next != double.MaxValue) result = FormatCueValue(me.Next, format);
                    break;
                case "%AB2091":
                case "%AB2092":
                case "%AB2093":
                    if (me != null && me.CueOut != double.MaxValue) result = FormatCueValue(me.CueOut, format);
                    break;

                // positions of the cue point
                case "%AB2094":
                case "%AB2095":
                case "%AB2096":
                    // Cue point tokens read the entry's cue point named Default. With no entry or
                    // no such cue point they stay empty, even when b is a TAG_INFO.
                    cp = GetMainCuePoint(me);
                    if (cp != null && cp.CueIn != -1d) result = FormatCueValue(cp.CueIn, format);
                    break;
                case "%AB2097":
                case "%AB2098":
                case "%AB2099":
                    cp = GetMainCuePoint(me);
                    if (cp != null && cp.FullLevel != -1d) result = FormatCueValue(cp.FullLevel, format);
                    break;
                case "%AB2100":
                case "%AB2101":
                case "%AB2102":
                    cp = GetMainCuePoint(me);
                    if (cp != null && cp.Ramp != -1d) result = FormatCueValue(cp.Ramp, format);
                    break;
                case "%AB2103":
                case "%AB2104":
                case "%AB2105":
                    cp = GetMainCuePoint(me);
                    if (cp != null && cp.Ramp2 != -1d) result = FormatCueValue(cp.Ramp2, format);
                    break;
                case "%AB2106":
                case "%AB2107":
                case "%AB2108":
                    cp = GetMainCuePoint(me);
                    if (cp != null && cp.Outro != double.MaxValue) result = FormatCueValue(cp.Outro, format);
                    break;
                case "%AB2109":
                case "%AB2110":
                case "%AB2111":
                    cp = GetMainCuePoint(me);
                    if (cp != null && cp.FadeOut != double.MaxValue) result = FormatCueValue(cp.FadeOut, format);
                    break;
                case "%AB2112":
                case "%AB2113":
                case "%AB2114":
                    cp = GetMainCuePoint(me);
                    if (cp != null && cp.Next != double.MaxValue) result = FormatCueValue(cp.Next, format);
                    break;
                case "%AB2115":
                case "%AB2116":
                case "%AB2117":
                    cp = GetMainCuePoint(me);
                    if (cp != null && cp.CueOut != double.MaxValue) result = FormatCueValue(cp.CueOut, format);
                    break;

                // extended tags
                case "%AB2118":
                    // Extended tags come from tags and give an empty string when there is neither
                    // an entry nor a TAG_INFO.
                    if (tags != null) result = tags.albumartist;
                    break;
                case "%AB2119":
                    if (tags != null) result = tags.composer;
                    break;
                case "%AB2120":
                    if (tags != null) result = tags.copyright;
                    break;
                case "%AB2121":
                    if (tags != null) result = tags.encodedby;
                    break;
                case "%AB2122":
                    if (tags != null) result = tags.track;
                    break;
                case "%AB2123":
                    if (tags != null) result = tags.disc;
                    break;
                case "%AB2124":
                    if (tags != null) result = tags.publisher;
                    break;
                case "%AB2125":
                    if (tags != null) result = tags.conductor;
                    break;
                case "%AB2126":
                    if (tags != null) result = tags.lyricist;
                    break;
                case "%AB2127":
                    if (tags != null) result = tags.remixer;
                    break;
                case "%AB2128":
                    if (tags != null) result = tags.producer;
                    break;
                case "%AB2129":
                    if (tags != null) result = tags.style;
                    break;
                case "%AB2130":
                    if (tags != null) result = tags.energy;
                    break;
                case "%AB2131":
                    if (tags != null) result = tags.gender;
                    break;
                case "%AB2132":
                    if (tags != null) result = tags.country;
                    break;
                case "%AB2133":
                    if (tags != null) result = tags.bitrate.ToString();
                    break;
                case "%AB2134":
                    if (tags != null) result = ((object)tags.channelinfo).ToString();
                    break;
                case "%AB2135":
                    // Replay gain values use two decimals in invariant culture, so -6.5 gives
                    // "-6.50".
                    if (tags != null) result = tags.replaygain_track_gain.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case "%AB2136":
                    if (tags != null) result = tags.replaygain_track_peak.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case "%AB2137":
                    if (tags != null) result = tags.comment;
                    break;

                default:
                    // A token starting with #x has its characters at index 4 and 5 read as a hex
                    // byte, which becomes that single character: "#x0041" gives "A". A token whose
                    // hex fails to parse stays empty.
                    if (format.StartsWith("#x")) {
                        byte ba;
                        if (Byte.TryParse(format.Substring(4, 2), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out ba)) {
                            result = ((char)ba).ToString();
                        }
                    } else if (b is System.Text.RegularExpressions.Match) {
                        ApplyRegexPlaceholders(ref result, (System.Text.RegularExpressions.Match)b);
                    }

                    // unbekannt oder nicht unterstützt
                    break;
            }
            // When bEscape is set, escaping is applied to the final text of any token, including
            // empty results.
            if (bEscape) {
                result = EscapeSpecialChars(result);
            }
            return result;
        }

        /// <summary>
        /// Looks up the cue point named Default; a null entry gives null.
        /// </summary>
        static private ProppFrexx.CuePoint GetMainCuePoint(ProppFrexx.MediaEntry me) {
            return (me != null) ? me.GetCuePoint("Default") : null;
        }

        // the last key of each group of three formats as milliseconds, the middle one as seconds, the first one as time string
        static private string FormatCueValue(double value, string format) {
            // format is the seven-character token, so Substring(3) is its four-digit number. The
            // groups start at 2066 up to 2071, then at 2067 from 2073 on, stepping over the single
            // MixIn code 2072. So 2069 gives kind 0, 2075 gives (2075 - 2067) % 3 = 2, and 2094
            // gives 0.
            int n = int.Parse(format.Substring(3));
            int kind = (n - (n > 2072 ? 2067 : 2066)) % 3;
            if (kind == 0) {
                return ProppFrexx.PlayerHelper.Duration2String(value);
            } else if (kind == 1) {
                return value.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture);
            }
            // Milliseconds are rounded to a whole number: 12.3456 seconds gives "12346".
            return (value * 1000d).ToString("0", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Swaps each fixed %-token for a numeric character reference of the form &amp;#n;, running
        /// one Replace after another over the whole string. A null s throws.
        /// </summary>
        static public string EscapeSpecialChars(string s) {
            return s.Replace(@"%5E22", "&#94;")
                  .Replace(@"%272C", "&#44;")
                  .Replace(@"%093A", "&#58;")
                  .Replace(@"%8D09", "&#160;")
                  .Replace(@"%022F", "&#47;")
                  .Replace(@"%8F48", "&#39;")
                  .Replace(@"%2022", "&#34;")
                  .Replace(@"%A12F", "&#" + 8206 + ";")
                  .Replace(@"%A02F", "&#" + 8207 + ";")
                  .Replace(@"%AA32", "&#" + 8235 + ";")
                  .Replace(@"%A162", "&#" + 8238 + ";")
                  .Replace(@"%AB32", "&#" + 8236 + ";")
                  .Replace(@"%A262", "&#" + 8237 + ";")
            ;
        }



        /// <summary>
        /// Fills group tokens in s from the groups of ma. Three tokens carry a group number in
        /// brackets and a decimal divisor f such as .5. They turn the group's number y into y / f,
        /// 2y / f - 1 or 30y / f - 15. A fourth copies the group text as is. Each pattern is
        /// searched once and only its first match is read, but that exact text is then replaced
        /// wherever it occurs in s.
        /// </summary>
        static public void ApplyRegexPlaceholders(ref string s, System.Text.RegularExpressions.Match ma) {
            System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(s, @"%9EA836\[(\d)+\]((\.[0-9]+))%E232E8");
            if (m != null && m.Success && m.Groups.Count > 2) {
                int i = -1;
                Int32.TryParse(m.Groups[1].Value, out i);
                float f = -1.0f;
                float.TryParse(m.Groups[2].Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f);
                string x = s.Substring(m.Groups[0].Index, m.Groups[0].Length);

                // A group index outside ma.Groups, a divisor of zero, or a group value that is not
                // a number removes the token. With group 1 holding "0.25" and divisor .5, the
                // token becomes "0.5", and "0.####" keeps at most four decimals.
                if (i < ma.Groups.Count && i >= 0 && f > 0) {
                    float y = -1.0f;
                    if (float.TryParse(ma.Groups[i].Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out y)) {
                        s = s.Replace(x, (y / f).ToString("0.####", System.Globalization.CultureInfo.InvariantCulture));
                    } else {
                        s = s.Replace(x, string.Empty);
                    }
                } else { // kill it, not allowed or wring index range
                    s = s.Replace(x, string.Empty);
                }
            }
            // balance fix
            m = System.Text.RegularExpressions.Regex.Match(s, @"%AB3400\[(\d)+\]((\.[0-9]+))%556591");
            if (m != null && m.Success && m.Groups.Count > 2) {
                int i = -1;
                Int32.TryParse(m.Groups[1].Value, out i);
                float f = -1.0f;
                float.TryParse(m.Groups[2].Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f);
                string x = s.Substring(m.Groups[0].Index, m.Groups[0].Length);

                if (i < ma.Groups.Count && i >= 0 && f > 0.0f) {
                    float y = -1.0f;
                    if (float.TryParse(ma.Groups[i].Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out y)) {
                        // Maps y from the range 0 to f onto -1 to 1: with f = .5, y = 0.25 gives 0
                        // and y = 0.5 gives 1.
                        s = s.Replace(x, ((2.0f * y / f) - 1.0f).ToString("0.####", System.Globalization.CultureInfo.InvariantCulture));
                    } else {
                        s = s.Replace(x, string.Empty);
                    }
                } else { // kill it, not allowed or wring index range
                    s = s.Replace(x, string.Empty);
                }
            }

            // pan fix
            m = System.Text.RegularExpressions.Regex.Match(s, @"%949C89\[(\d)+\]((\.[0-9]+))%4BAAA8");
            if (m != null && m.Success && m.Groups.Count > 2) {
                int i = -1;
                Int32.TryParse(m.Groups[1].Value, out i);
                float f = -1.0f;
                float.TryParse(m.Groups[2].Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f);
                string x = s.Substring(m.Groups[0].Index, m.Groups[0].Length);

                if (i < ma.Groups.Count && i >= 0 && f > 0.0f) {
                    float y = -1.0f;
                    if (float.TryParse(ma.Groups[i].Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out y)) {
                        // Maps y from the range 0 to f onto -15 to 15: with f = .5, y = 0.25 gives
                        // 0 and y = 0 gives -15.
                        s = s.Replace(x, ((30.0f * y / f) - 15.0f).ToString("0.####", System.Globalization.CultureInfo.InvariantCulture));
                    } else {
                        s = s.Replace(x, string.Empty);
                    }
                } else { // kill it, not allowed or wring index range
                    s = s.Replace(x, string.Empty);
                }
            }

            // The plain copy token inserts the group text unchanged and returns right after. A bad
            // index removes the token instead.
            m = System.Text.RegularExpressions.Regex.Match(s, @"%C9A86F\[(\d)+\]%9BC1A8");
            if (m != null && m.Success && m.Groups.Count > 1) {
                int i = -1;
                Int32.TryParse(m.Groups[1].Value, out i);
                string x = s.Substring(m.Groups[0].Index, m.Groups[0].Length);
                if (i < ma.Groups.Count && i >= 0) {
                    s = s.Replace(x, ma.Groups[i].Value);
                    return;
                }
                s = s.Replace(x, string.Empty);

            }
        }

        public static string InfoText {
            get { return "Info"; }
        }

        public static void SaveFormSettings(System.Windows.Forms.Form form, string name = null) {
        }

        public static void LoadFormSettings(System.Windows.Forms.Form form, string name = null) {
        }
        #endregion
    }
}
