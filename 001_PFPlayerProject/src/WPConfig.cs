/*
 * Holds the player's settings in memory and keeps them in step with profile stores opened from
 * configuration file paths. PFConfig gives every setting a private field with a default value.
 * LoadConfig reads each field from the profile by section and key. Each property setter writes the
 * new value to the profile and then assigns the field, so after LoadConfig the fields and the
 * store match. Two settings are also pushed into global Bass.Net flags whenever they are loaded or
 * set. PFConfigMixing opens its own profile and builds one MixingConfig per MediaEntryType value
 * into a dictionary that it locks while rebuilding.
 */
using System;
using System.IO;

namespace ProppFrexx
{
    /// <summary>
    /// Klasse für die Anwendungskonfiguration.
    /// </summary>
        public class PFConfig
    {
        #region Zugriffsmethoden
        /// <summary>
        /// The profile that every read and write in this class goes through. The constructor
        /// creates it, then LoadConfig and every setter use it. Swapping it redirects later saves
        /// but leaves the already-loaded fields as they are.
        /// </summary>
        public Profile _config;

        /// <summary>
        /// Only opens the profile and does not read it. Every field keeps its initializer value
        /// until LoadConfig is called, so call LoadConfig before relying on values from the file.
        /// </summary>
        public PFConfig(string configFile)
        {
            _config = new ProfileConfig(configFile);
       }

        /// <summary>
        /// Konfiguration von der Datei laden.
        /// </summary>
        public void LoadConfig()
        {
            // Each setting is fetched by section and key, with the field's current value passed as
            // the fallback argument. The section and key strings must match those in the property
            // setter, or a saved value would not come back on the next load.
            m_showToolTips = _config.GetValue("Shell", "ShowToolTips", m_showToolTips);

            m_brokenLatin1 = _config.GetValue("Shell", "UseBrokenLatin1", m_brokenLatin1);
            // BassNet holds this as a global library flag, so it is copied over right after
            // reading. The UseBrokenLatin1 setter does the same, which keeps the library flag
            // equal to the field once either has run.
            Un4seen.Bass.BassNet.UseBrokenLatin1Behavior = m_brokenLatin1;

            m_riffInfoUTF8 = _config.GetValue("Shell", "UseRiffInfoUTF8", m_riffInfoUTF8);
            // Same pattern as the Latin-1 flag: the field is read first, then mirrored into the
            // BassNet flag.
            Un4seen.Bass.BassNet.UseRiffInfoUTF8 = m_riffInfoUTF8;

            m_useFolderAsAlbum = _config.GetValue("Shell", "UseFolderAsAlbumDefault", m_useFolderAsAlbum);
            m_useMetaDataFile = _config.GetValue("Shell", "UseMetaDataFile", m_useMetaDataFile);
            m_useForceMetaDataReading = _config.GetValue("Shell", "ForceMetaDataReading", m_useForceMetaDataReading);
            m_autoSaveMetaData = _config.GetValue("Shell", "AutoSaveMetaDataFile", m_autoSaveMetaData);
            m_ignoreOlderMetaDataFile = _config.GetValue("Shell", "IgnoreOlderMetaDataFile", m_ignoreOlderMetaDataFile);
            m_autoSaveEventDataTAG = _config.GetValue("Shell", "AutoSaveEventDataTAG", m_autoSaveEventDataTAG);
            // The enum is stored as its int value. The default is cast to int for the call and the
            // result is cast back, so any integer in the file becomes an enum value without a
            // check.
            m_autoSaveEventDataWhat = (AutoSaveMetaDataWhat)_config.GetValue("Shell", "AutoSaveEventDataWhat", (int)m_autoSaveEventDataWhat);
            m_useDecode32Bit = _config.GetValue("Shell", "DecodeUse32Bit", m_useDecode32Bit);

            m_coverSaveAsTAG = _config.GetValue("Shell", "CoverSaveAsTAG", m_coverSaveAsTAG);
            // This string is read from the "Shell" section even though its field carries the audio
            // prefix. The setter uses the same section.
            m_audioConfigFilePFRRuleSets = _config.GetValue("Shell", "ConfigFilePFRRuleSets", m_audioConfigFilePFRRuleSets);

            // Decoder values are taken as they are. For example, a negative AUDIO_BufferLength in
            // the file reaches the field unchanged, because no range check happens on load.
            m_audioUpdateThreads = _config.GetValue("Decoder", "AUDIO_UpdateThreads", m_audioUpdateThreads);
            m_audioBufferLength = _config.GetValue("Decoder", "AUDIO_BufferLength", m_audioBufferLength);
            m_audioUpdatePeriod = _config.GetValue("Decoder", "AUDIO_UpdatePeriod", m_audioUpdatePeriod);
            m_audioDownmix = _config.GetValue("Decoder", "AUDIO_Downmix", m_audioDownmix);
            m_audioConfigFormatVerify = _config.GetValue("Decoder", "AUDIO_ConfigFormatVerify", m_audioConfigFormatVerify);
            m_audioLoadToMemoryLimit = _config.GetValue("Decoder", "AUDIO_LoadToMemoryLimitPlayer", m_audioLoadToMemoryLimit);
            m_audioForceSpeakerAssignment = _config.GetValue("Decoder", "AUDIO_ForceSpeakerAssignment", m_audioForceSpeakerAssignment);
            m_audioUseAsyncWMDecoder = _config.GetValue("Decoder", "AUDIO_UseAsyncWMDecoder", m_audioUseAsyncWMDecoder);
            m_audioNoPrescan = _config.GetValue("Decoder", "NoPrescan", m_audioNoPrescan);
            // SaveWaveForm is stored under "Shell" rather than "Decoder", and its setter matches
            // that.
            m_audioSaveWaveForm = _config.GetValue("Shell", "SaveWaveForm", m_audioSaveWaveForm);

            m_audioBPM_Min = _config.GetValue("Decoder", "AUDIO_BPMmin", m_audioBPM_Min);
            m_audioBPM_Max = _config.GetValue("Decoder", "AUDIO_BPMmax", m_audioBPM_Max);
            m_audioBPM_Period = _config.GetValue("Decoder", "AUDIO_BPMPeriod", m_audioBPM_Period);
            m_audioDetectBeats = _config.GetValue("Decoder", "AUDIO_DetectBeats", m_audioDetectBeats);
            // The player display settings for automatic BPM, waveform style, column limit, simple
            // waveform and zoom share the "BPM" section.
            m_playerAutoCalcBPM = _config.GetValue("BPM", "PLAYER_AutoCalcBPM", m_playerAutoCalcBPM);
            m_playerWaveForm = _config.GetValue("BPM", "PLAYER_WaveForm", m_playerWaveForm);
            m_playerWaveFormLimit = _config.GetValue("BPM", "PLAYER_WaveFormLimit", m_playerWaveFormLimit);
            m_playerSimpleWaveForm = _config.GetValue("BPM", "PLAYER_SimpleWaveForm", m_playerSimpleWaveForm);
            m_playerSmartWaveZoom = _config.GetValue("BPM", "PLAYER_SmartWaveZoom", m_playerSmartWaveZoom);
            // The fetched value is cast to float here, and the setter passes it to the profile as
            // a double.
            m_playerDefaultZoomDistance = (float)_config.GetValue("BPM", "PLAYER_DefaultZoomDistance", m_playerDefaultZoomDistance);

            // Stored as an int like AutoSaveEventDataWhat. The field has no initializer, so the
            // fallback passed in is the enum's zero value.
            m_replayGainMode = (ReplayGainMode)_config.GetValue("Decoder", "ReplayGainMode", (int)m_replayGainMode);
            m_replayGainAutoCalc = _config.GetValue("Decoder", "ReplayGainAutoCalc", m_replayGainAutoCalc);
            m_replayGainWithACPD = _config.GetValue("Decoder", "ReplayGainWithACPD", m_replayGainWithACPD);
            // Loading assigns the fields directly and skips the clamping done in the
            // ReplayGainDefault and ReplayGainMaximum setters. A value of -80 in the file stays
            // -80 until the property is set.
            m_replayGainDefault = _config.GetValue("Decoder", "ReplayGainDefault", m_replayGainDefault);
            m_replayGainMaximum = (float)_config.GetValue("Decoder", "ReplayGainMaximum", m_replayGainMaximum);


            m_OutputConfigString = _config.GetValue("Output", "OutputConfigString", m_OutputConfigString);

            // Each MIXING_X property is stored under a key written AUDIO_X in the "Mixing"
            // section, so the key names differ from the property names.
            m_MIXING_AutoCueInDB = _config.GetValue("Mixing", "AUDIO_AutoCueInDB", m_MIXING_AutoCueInDB);
            m_MIXING_AutoCueOutDB = _config.GetValue("Mixing", "AUDIO_AutoCueOutDB", m_MIXING_AutoCueOutDB);
            m_MIXING_AutoNextDB = _config.GetValue("Mixing", "AUDIO_AutoNextDB", m_MIXING_AutoNextDB);
            m_MIXING_AutoNextPriority = _config.GetValue("Mixing", "AUDIO_AutoNextPriority", m_MIXING_AutoNextPriority);
            m_MIXING_AutoFadeOutLengthMax = _config.GetValue("Mixing", "AUDIO_AutoFadeOutLengthMax", m_MIXING_AutoFadeOutLengthMax);
            m_MIXING_AutoFadeOutLengthMin = _config.GetValue("Mixing", "AUDIO_AutoFadeOutLengthMin", m_MIXING_AutoFadeOutLengthMin);
            m_MIXING_AutoFadeInLengthMax = _config.GetValue("Mixing", "AUDIO_AutoFadeInLengthMax", m_MIXING_AutoFadeInLengthMax);
            m_MIXING_AutoFadeInLengthMin = _config.GetValue("Mixing", "AUDIO_AutoFadeInLengthMin", m_MIXING_AutoFadeInLengthMin);
            m_MIXING_AutoMixDelayTime = _config.GetValue("Mixing", "AUDIO_AutoMixDelayTime", m_MIXING_AutoMixDelayTime);
            m_MIXING_ManualFadeOutLength = _config.GetValue("Mixing", "AUDIO_ManualFadeOutLength", m_MIXING_ManualFadeOutLength);
            m_MIXING_ManualFadeInLength = _config.GetValue("Mixing", "AUDIO_ManualFadeInLength", m_MIXING_ManualFadeInLength);
            m_MIXING_ManualMixDelayTime = _config.GetValue("Mixing", "AUDIO_ManualMixDelayTime", m_MIXING_ManualMixDelayTime);
            m_MIXING_AdjustmentDelay = _config.GetValue("Mixing", "AUDIO_AdjustmentDelay", m_MIXING_AdjustmentDelay);
            m_MIXING_NoFadingTrackLength = _config.GetValue("Mixing", "AUDIO_NoFadingTrackLength", m_MIXING_NoFadingTrackLength);
            m_MIXING_HookFadeInLength = _config.GetValue("Mixing", "AUDIO_HookFadeInLength", m_MIXING_HookFadeInLength);
            m_MIXING_HookFadeOutLength = _config.GetValue("Mixing", "AUDIO_HookFadeOutLength", m_MIXING_HookFadeOutLength);
            m_MIXING_HookMixTime = _config.GetValue("Mixing", "AUDIO_HookMixTime", m_MIXING_HookMixTime);

            m_acpdPlayer = _config.GetValue("Mixing", "ACPD_Player", m_acpdPlayer);
            // Entries are stored as one string. Environment.NewLine is first turned into "\r",
            // then the string is split on "\r" with empty pieces dropped. For example, "a/b" +
            // NewLine + "c/d" becomes ["a/b", "c/d"]. A missing key yields string.Empty and so an
            // empty array, never null.
            m_acpdTracktypeFilter = _config.GetValue("Mixing", "ACPD_TracktypeFilter", string.Empty).Replace(Environment.NewLine, "\r").Split(new string[] { "\r" }, StringSplitOptions.RemoveEmptyEntries);

            // The Style and Energy settings use the keys "ListDJStyleAutoEdit" and
            // "ListEffortPlayAutoEdit", which do not match their property names. Their setters use
            // the same strings.
            m_showGenreAddList = _config.GetValue("Shell", "ListGenreAutoEdit", m_showGenreAddList);
            m_showGroupingAddList = _config.GetValue("Shell", "ListGroupingAutoEdit", m_showGroupingAddList);
            m_showMoodAddList = _config.GetValue("Shell", "ListMoodAutoEdit", m_showMoodAddList);
            m_showStyleAddList = _config.GetValue("Shell", "ListDJStyleAutoEdit", m_showStyleAddList);
            m_showEnergyAddList = _config.GetValue("Shell", "ListEffortPlayAutoEdit", m_showEnergyAddList);
        }

        #region Shell
        /// <summary>
        /// Default true until LoadConfig reads the key.
        /// </summary>
        private bool m_showToolTips = true;
        /// <summary>
        /// Tooltips anzeigen?
        /// </summary>
        public bool ShowToolTips
        {
            get
            {
                // Getters return the cached field only and never go back to the profile.
                return m_showToolTips;
            }
            set
            {
                // The value is written to the profile before the field is assigned. If SetValue
                // throws, the field keeps its old value. Every setter in this class follows this
                // order.
                _config.SetValue("Shell", "ShowToolTips", value);
                m_showToolTips = value;
            }
        }

        /// <summary>
        /// Empty string by default, stored under "Shell".
        /// </summary>
        private string m_audioConfigFilePFRRuleSets = string.Empty;
        /// <summary>
        /// PFRule-Datei.
        /// </summary>
        public string ConfigFilePFRRuleSets
        {
            get
            {
                return m_audioConfigFilePFRRuleSets;
            }
            set
            {
                _config.SetValue("Shell", "ConfigFilePFRRuleSets", value);
                m_audioConfigFilePFRRuleSets = value;
            }
        }

        /// <summary>
        /// Layout-Datei zur Konfigurationsdatei.
        /// </summary>
        public string LayoutFile
        {
            get
            {
                // Built from the profile's Name: only the extension is replaced, so
                // "C:\data\pf.config" gives "C:\data\pf.layout". Path.ChangeExtension returns null
                // for a null path.
                return Path.ChangeExtension(_config.Name, ".layout");
            }
        }

        /// <summary>
        /// Mirrored into BassNet.UseBrokenLatin1Behavior by both LoadConfig and the setter.
        /// </summary>
        private bool m_brokenLatin1 = false;
        /// <summary>
        /// Latin1 kodierte ID3v2 Tags sind fehlerhaft.
        /// </summary>
        public bool UseBrokenLatin1
        {
            get
            {
                return m_brokenLatin1;
            }
            set
            {
                _config.SetValue("Shell", "UseBrokenLatin1", value);
                m_brokenLatin1 = value;
                // Updates the global library flag at once, so the change applies to tags read
                // after this point, not only after a reload.
                Un4seen.Bass.BassNet.UseBrokenLatin1Behavior = m_brokenLatin1;
            }
        }

        private bool m_riffInfoUTF8 = false;
        /// <summary>
        /// INFO-Tags sind UTF8-kodiert.
        /// </summary>
        public bool UseRiffInfoUTF8
        {
            get
            {
                return m_riffInfoUTF8;
            }
            set
            {
                _config.SetValue("Shell", "UseRiffInfoUTF8", value);
                m_riffInfoUTF8 = value;
                // Same immediate push into the BassNet flag as UseBrokenLatin1.
                Un4seen.Bass.BassNet.UseRiffInfoUTF8 = m_riffInfoUTF8;
            }
        }

        /// <summary>
        /// Default true, stored under "Shell".
        /// </summary>
        private bool m_autoSaveEventDataTAG = true;
        /// <summary>
        /// Alle Änderungen in Datei autom. als TAG speichern (überschreibt evtl. vorhandene frexx-Meta-Datei)?
        /// </summary>
        public bool AutoSaveEventDataTAG
        {
            get
            {
                return m_autoSaveEventDataTAG;
            }
            set
            {
                _config.SetValue("Shell", "AutoSaveEventDataTAG", value);
                m_autoSaveEventDataTAG = value;
            }
        }

        private bool m_ignoreOlderMetaDataFile = false;
        /// <summary>
        /// Ältere frexx-Meta-Dateien und frexx-TAGs ignorieren (die TAG-Informationen aus der Datei werden verwendet)?
        /// </summary>
        public bool IgnoreOlderMetaDataFile
        {
            get
            {
                return m_ignoreOlderMetaDataFile;
            }
            set
            {
                _config.SetValue("Shell", "IgnoreOlderMetaDataFile", value);
                m_ignoreOlderMetaDataFile = value;
            }
        }

        /// <summary>
        /// The default is a combination of seven flags. It is stored as its combined int value and
        /// read back the same way.
        /// </summary>
        private AutoSaveMetaDataWhat m_autoSaveEventDataWhat = AutoSaveMetaDataWhat.General | AutoSaveMetaDataWhat.CuePoints | AutoSaveMetaDataWhat.VolumePoints | AutoSaveMetaDataWhat.EventEntries | AutoSaveMetaDataWhat.HotStart | AutoSaveMetaDataWhat.LoopPoints | AutoSaveMetaDataWhat.TrackTAGOptions;
        /// <summary>
        /// Alle Änderungen in Datei autom. speichern.
        /// </summary>
        public AutoSaveMetaDataWhat AutoSaveEventDataWhat
        {
            get
            {
                return m_autoSaveEventDataWhat;
            }
            set
            {
                // Cast to int for storage, which matches the cast back in LoadConfig.
                _config.SetValue("Shell", "AutoSaveEventDataWhat", (int)value);
                m_autoSaveEventDataWhat = value;
            }
        }

        /// <summary>
        /// Default false, stored under the key "UseFolderAsAlbumDefault".
        /// </summary>
        private bool m_useFolderAsAlbum = false;
        /// <summary>
        /// Ordnerstruktur als Albenruktur nehmen.
        /// </summary>
        public bool UseFolderAsAlbumDefault
        {
            get
            {
                return m_useFolderAsAlbum;
            }
            set
            {
                _config.SetValue("Shell", "UseFolderAsAlbumDefault", value);
                m_useFolderAsAlbum = value;
            }
        }

        private bool m_useMetaDataFile = false;
        /// <summary>
        /// frexx Meta-Daten-Datei verwenden.
        /// </summary>
        public bool UseMetaDataFile
        {
            get
            {
                return m_useMetaDataFile;
            }
            set
            {
                _config.SetValue("Shell", "UseMetaDataFile", value);
                m_useMetaDataFile = value;
            }
        }

        /// <summary>
        /// Default true.
        /// </summary>
        private bool m_useForceMetaDataReading = true;
        /// <summary>
        /// Beim Start des Programm TAG zu allen Titeln einmal auslesen.
        /// </summary>
        public bool ForceMetaDataReading
        {
            get
            {
                return m_useForceMetaDataReading;
            }
            set
            {
                _config.SetValue("Shell", "ForceMetaDataReading", value);
                m_useForceMetaDataReading = value;
            }
        }

        private bool m_autoSaveMetaData = false;
        /// <summary>
        /// Bei allen Änderungen, Meta-Data automatisch in einer Datei speichern.
        /// </summary>
        public bool AutoSaveMetaDataFile
        {
            get
            {
                return m_autoSaveMetaData;
            }
            set
            {
                _config.SetValue("Shell", "AutoSaveMetaDataFile", value);
                m_autoSaveMetaData = value;
            }
        }

        /// <summary>
        /// This property has no setter, and LoadConfig never reads a key for it. It therefore
        /// always returns its initializer value, true.
        /// </summary>
        private bool m_bwfReadCARTInfo = true;
        /// <summary>
        /// CART-Info in RIFF lesen und als Meta-Tag interpretieren.
        /// </summary>
        public bool BWFReadCARTInfo
        {
            get
            {
                return m_bwfReadCARTInfo;
            }
        }

        /// <summary>
        /// Default true, stored under "Shell".
        /// </summary>
        private bool m_coverSaveAsTAG = true;
        /// <summary>
        /// Covers als TAG in Tracks speichern.
        /// </summary>
        public bool CoverSaveAsTAG
        {
            get
            {
                return m_coverSaveAsTAG;
            }
            set
            {
                _config.SetValue("Shell", "CoverSaveAsTAG", value);
                m_coverSaveAsTAG = value;
            }
        }

        /// <summary>
        /// Default true, stored under "Shell" with the key "DecodeUse32Bit".
        /// </summary>
        private bool m_useDecode32Bit = true;
        /// <summary>
        /// Titel entschlüsseln mit 32-Bit bei 24-Bit-Titeln.
        /// </summary>
        public bool DecodeUse32Bit
        {
            get
            {
                return m_useDecode32Bit;
            }
            set
            {
                _config.SetValue("Shell", "DecodeUse32Bit", value);
                m_useDecode32Bit = value;
            }
        }
        #endregion

        #region Audio
        /// <summary>
        /// Stored under "Decoder" with a key that has no AUDIO_ prefix.
        /// </summary>
        private bool m_audioNoPrescan = false;
        /// <summary>
        /// Prescan beim Laden eines Streams verhindern.
        /// </summary>
        public bool NoPrescan
        {
            get
            {
                return m_audioNoPrescan;
            }
            set
            {
                _config.SetValue("Decoder", "NoPrescan", value);
                m_audioNoPrescan = value;
            }
        }

        private bool m_audioSaveWaveForm = false;
        /// <summary>
        /// Waveform speichern.
        /// </summary>
        public bool SaveWaveForm
        {
            get
            {
                return m_audioSaveWaveForm;
            }
            set
            {
                _config.SetValue("Shell", "SaveWaveForm", value);
                m_audioSaveWaveForm = value;
            }
        }

        /// <summary>
        /// Stored in the "Mixing" section, next to the filter list below.
        /// </summary>
        private bool m_acpdPlayer = false;
        /// <summary>
        /// ACPD in allen Playern.
        /// </summary>
        public bool ACPD_Player
        {
            get
            {
                return m_acpdPlayer;
            }
            set
            {
                _config.SetValue("Mixing", "ACPD_Player", value);
                m_acpdPlayer = value;
            }
        }

        /// <summary>
        /// Null only until LoadConfig runs. After that it is always an array, possibly empty,
        /// unless the setter assigns null.
        /// </summary>
        private string[] m_acpdTracktypeFilter = null;
        /// <summary>
        /// Liste von Mime-Types die nur automatisch analysiert werden dürfen.
        /// </summary>
        public string[] ACPD_TracktypeFilter
        {
            get
            {
                return m_acpdTracktypeFilter;
            }
            set
            {
                // A null value is saved as an empty string, so the next LoadConfig turns it into
                // an empty array rather than null.
                string v = string.Empty;
                if (value != null)
                {
                    // Entries are joined with "\r", which is the separator LoadConfig splits on.
                    // For example, ["a/b", "c/d"] is saved as "a/b\rc/d". Empty entries are saved
                    // as they are but dropped on the next load.
                    v = string.Join("\r", value);
                }
                _config.SetValue("Mixing", "ACPD_TracktypeFilter", v);
                // The caller's array is kept by reference, so changing its elements later changes
                // what the getter returns without saving anything.
                m_acpdTracktypeFilter = value;
            }
        }

        private bool m_showGenreAddList = false;
        /// <summary>
        /// Liste benutzen um Genre zu finden.
        /// </summary>
        public bool ListGenreAutoEdit
        {
            get
            {
                return m_showGenreAddList;
            }
            set
            {
                _config.SetValue("Shell", "ListGenreAutoEdit", value);
                m_showGenreAddList = value;
            }
        }

        private bool m_showGroupingAddList = false;
        /// <summary>
        /// Liste benutzen um Grouping zu finden.
        /// </summary>
        public bool ListGroupingAutoEdit
        {
            get
            {
                return m_showGroupingAddList;
            }
            set
            {
                _config.SetValue("Shell", "ListGroupingAutoEdit", value);
                m_showGroupingAddList = value;
            }
        }

        private bool m_showMoodAddList = false;
        /// <summary>
        /// Liste benutzen um Mood zu finden.
        /// </summary>
        public bool ListMoodAutoEdit
        {
            get
            {
                return m_showMoodAddList;
            }
            set
            {
                _config.SetValue("Shell", "ListMoodAutoEdit", value);
                m_showMoodAddList = value;
            }
        }

        private bool m_showStyleAddList = false;
        /// <summary>
        /// Liste benutzen um Style zu finden.
        /// </summary>
        public bool ListStyleAutoEdit
        {
            get
            {
                return m_showStyleAddList;
            }
            set
            {
                // Saved under "ListDJStyleAutoEdit", the key LoadConfig reads.
                _config.SetValue("Shell", "ListDJStyleAutoEdit", value);
                m_showStyleAddList = value;
            }
        }

        private bool m_showEnergyAddList = false;
        /// <summary>
        /// Liste benutzen um Energy zu finden.
        /// </summary>
        public bool ListEnergyAutoEdit
        {
            get
            {
                return m_showEnergyAddList;
            }
            set
            {
                // Saved under "ListEffortPlayAutoEdit", the key LoadConfig reads.
                _config.SetValue("Shell", "ListEffortPlayAutoEdit", value);
                m_showEnergyAddList = value;
            }
        }

        /// <summary>
        /// Default of one thread. The setter accepts any int, including zero or negative values.
        /// </summary>
        private int m_audioUpdateThreads = 1;
        /// <summary>
        /// Anzahl an Threads für Datenupdate.
        /// </summary>
        public int AUDIO_UpdateThreads
        {
            get
            {
                return m_audioUpdateThreads;
            }
            set
            {
                _config.SetValue("Decoder", "AUDIO_UpdateThreads", value);
                m_audioUpdateThreads = value;
            }
        }

        /// <summary>
        /// Default 300. The value is passed on unchanged, with no lower or upper bound enforced.
        /// </summary>
        private int m_audioBufferLength = 300;
        /// <summary>
        /// Puffergröße in ms.
        /// </summary>
        public int AUDIO_BufferLength
        {
            get
            {
                return m_audioBufferLength;
            }
            set
            {
                _config.SetValue("Decoder", "AUDIO_BufferLength", value);
                m_audioBufferLength = value;
            }
        }

        /// <summary>
        /// Default 30. Like the buffer length, the setter stores it without validation.
        /// </summary>
        private int m_audioUpdatePeriod = 30;
        /// <summary>
        /// Datenupdate alle ms.
        /// </summary>
        public int AUDIO_UpdatePeriod
        {
            get
            {
                return m_audioUpdatePeriod;
            }
            set
            {
                _config.SetValue("Decoder", "AUDIO_UpdatePeriod", value);
                m_audioUpdatePeriod = value;
            }
        }

        private bool m_audioDownmix = true;
        /// <summary>
        /// Downmixing durch zurückfallen auf bis zu 2 Lautsprecher.
        /// </summary>
        public bool AUDIO_Downmix
        {
            get
            {
                return m_audioDownmix;
            }
            set
            {
                _config.SetValue("Decoder", "AUDIO_Downmix", value);
                m_audioDownmix = value;
            }
        }

        /// <summary>
        /// The default value is stored and returned unchanged. This class neither interprets nor
        /// checks it.
        /// </summary>
        private int m_audioConfigFormatVerify = 0x10000;
        /// <summary>
        /// Libs Verifikationslevel.
        /// </summary>
        public int AUDIO_ConfigFormatVerify
        {
            get
            {
                return m_audioConfigFormatVerify;
            }
            set
            {
                _config.SetValue("Decoder", "AUDIO_ConfigFormatVerify", value);
                m_audioConfigFormatVerify = value;
            }
        }

        // 50 MB
        private int m_audioLoadToMemoryLimit = 52428800;
        /// <summary>
        /// Maximale Größe für das dekodieren in den RAM.
        /// </summary>
        public int AUDIO_LoadToMemoryLimitPlayer
        {
            get
            {
                return m_audioLoadToMemoryLimit;
            }
            set
            {
                // As an int, this limit cannot exceed int.MaxValue, 2147483647 bytes. The default
                // of 52428800 equals 50 × 1024 × 1024.
                _config.SetValue("Decoder", "AUDIO_LoadToMemoryLimitPlayer", value);
                m_audioLoadToMemoryLimit = value;
            }
        }

        private bool m_audioForceSpeakerAssignment = false;
        /// <summary>
        /// Lautsprecher Feste Zuordnung in CMP erzwingen.
        /// </summary>
        public bool AUDIO_ForceSpeakerAssignment
        {
            get
            {
                return m_audioForceSpeakerAssignment;
            }
            set
            {
                _config.SetValue("Decoder", "AUDIO_ForceSpeakerAssignment", value);
                m_audioForceSpeakerAssignment = value;
            }
        }

        private bool m_audioUseAsyncWMDecoder = false;
        /// <summary>
        /// Dekodierung von WMA/WMV Dateien in der selben Klasse.
        /// </summary>
        public bool AUDIO_UseAsyncWMDecoder
        {
            get
            {
                return m_audioUseAsyncWMDecoder;
            }
            set
            {
                _config.SetValue("Decoder", "AUDIO_UseAsyncWMDecoder", value);
                m_audioUseAsyncWMDecoder = value;
            }
        }

        /// <summary>
        /// The default range is 70 to 180 together with AUDIO_BPMmax. Neither setter makes sure the
        /// minimum stays below the maximum.
        /// </summary>
        private int m_audioBPM_Min = 70;
        /// <summary>
        /// BPM, untere Grenze.
        /// </summary>
        public int AUDIO_BPMmin
        {
            get
            {
                return m_audioBPM_Min;
            }
            set
            {
                _config.SetValue("Decoder", "AUDIO_BPMmin", value);
                m_audioBPM_Min = value;
            }
        }

        /// <summary>
        /// Upper end of the range started by AUDIO_BPMmin. Setting it below the minimum is not
        /// rejected.
        /// </summary>
        private int m_audioBPM_Max = 180;
        /// <summary>
        /// BPM, obere Grenze.
        /// </summary>
        public int AUDIO_BPMmax
        {
            get
            {
                return m_audioBPM_Max;
            }
            set
            {
                _config.SetValue("Decoder", "AUDIO_BPMmax", value);
                m_audioBPM_Max = value;
            }
        }

        /// <summary>
        /// Default 3.
        /// </summary>
        private int m_audioBPM_Period = 3;
        /// <summary>
        /// BPM Berechnungsperiode.
        /// </summary>
        public int AUDIO_BPMPeriod
        {
            get
            {
                return m_audioBPM_Period;
            }
            set
            {
                _config.SetValue("Decoder", "AUDIO_BPMPeriod", value);
                m_audioBPM_Period = value;
            }
        }

        private bool m_audioDetectBeats = false;
        /// <summary>
        /// Beats detektieren.
        /// </summary>
        public bool AUDIO_DetectBeats
        {
            get
            {
                return m_audioDetectBeats;
            }
            set
            {
                _config.SetValue("Decoder", "AUDIO_DetectBeats", value);
                m_audioDetectBeats = value;
            }
        }

        /// <summary>
        /// Stored in the "BPM" section together with the other PLAYER_ settings.
        /// </summary>
        private bool m_playerAutoCalcBPM = true;
        /// <summary>
        /// Automatische BPM Bestimmung im Player.
        /// </summary>
        public bool PLAYER_AutoCalcBPM
        {
            get
            {
                return m_playerAutoCalcBPM;
            }
            set
            {
                _config.SetValue("BPM", "PLAYER_AutoCalcBPM", value);
                m_playerAutoCalcBPM = value;
            }
        }

        /// <summary>
        /// Default 3. The setter does not restrict the value to the documented 0 to 4, so other
        /// integers are stored and returned as they are.
        /// </summary>
        private int m_playerWaveForm = 3;
        /// <summary>
        /// Darstellungsweise der Wellenform im Player.
        /// 0: keine Darstellung (spart CPU Zeit),
        /// 1: Balken oberhalb der Mittellinie,
        /// 2: Balken unterhalb der Mittellinie,
        /// 3: Balken beiderseits der Mittellinie,
        /// 4: Linien durch die Mittellinie.
        /// </summary>
        public int PLAYER_WaveForm
        {
            get
            {
                return m_playerWaveForm;
            }
            set
            {
                _config.SetValue("BPM", "PLAYER_WaveForm", value);
                m_playerWaveForm = value;
            }
        }

        /// <summary>
        /// Default 1800 columns.
        /// </summary>
        private int m_playerWaveFormLimit = 1800;
        /// <summary>
        /// Anzahl der anzuzeigenden Spalten in der Waveform (Movingwaveform-Ausschnitt), im Player.
        /// </summary>
        public int PLAYER_WaveFormLimit
        {
            get
            {
                return m_playerWaveFormLimit;
            }
            set
            {
                _config.SetValue("BPM", "PLAYER_WaveFormLimit", value);
                m_playerWaveFormLimit = value;
            }
        }

        private bool m_playerSimpleWaveForm = false;
        /// <summary>
        /// Waveform 1-Kanal mit Minima/Maxima im Player.
        /// </summary>
        public bool PLAYER_SimpleWaveForm
        {
            get
            {
                return m_playerSimpleWaveForm;
            }
            set
            {
                _config.SetValue("BPM", "PLAYER_SimpleWaveForm", value);
                m_playerSimpleWaveForm = value;
            }
        }

        private bool m_playerSmartWaveZoom = true;
        /// <summary>
        /// Automatische Tempo/BPM-Anpassung des Waveformausschnitts im Player.
        /// </summary>
        public bool PLAYER_SmartWaveZoom
        {
            get
            {
                return m_playerSmartWaveZoom;
            }
            set
            {
                _config.SetValue("BPM", "PLAYER_SmartWaveZoom", value);
                m_playerSmartWaveZoom = value;
            }
        }

        /// <summary>
        /// Default 20. It is kept as a float here but stored as a double.
        /// </summary>
        private float m_playerDefaultZoomDistance = 20f;
        /// <summary>
        /// Standardanzeigedauer.
        /// </summary>
        public float PLAYER_DefaultZoomDistance
        {
            get
            {
                return m_playerDefaultZoomDistance;
            }
            set
            {
                // Widened to double explicitly for the profile call. LoadConfig narrows the
                // fetched value back to float.
                _config.SetValue("BPM", "PLAYER_DefaultZoomDistance", (double)value);
                m_playerDefaultZoomDistance = value;
            }
        }

        /// <summary>
        /// No initializer, so the field holds the enum's zero value until LoadConfig or the setter
        /// assigns it.
        /// </summary>
        private ReplayGainMode m_replayGainMode;
        /// <summary>
        /// Modus der Lautstärkesteuerung.
        /// </summary>
        public ReplayGainMode ReplayGainMode
        {
            get
            {
                return m_replayGainMode;
            }
            set
            {
                // Stored as an int, matching the cast in LoadConfig.
                _config.SetValue("Decoder", "ReplayGainMode", (int)value);
                m_replayGainMode = value;
            }
        }

        private bool m_replayGainAutoCalc = false;
        /// <summary>
        /// Lautstärkesteuerung automatisch bestimmen (RG oder EBU).
        /// </summary>
        public bool ReplayGainAutoCalc
        {
            get
            {
                return m_replayGainAutoCalc;
            }
            set
            {
                _config.SetValue("Decoder", "ReplayGainAutoCalc", value);
                m_replayGainAutoCalc = value;
            }
        }

        private bool m_replayGainWithACPD = false;
        /// <summary>
        /// Lautstärkesteuerung automatisch bestimmen für ACPD (RG oder EBU).
        /// </summary>
        public bool ReplayGainWithACPD
        {
            get
            {
                return m_replayGainWithACPD;
            }
            set
            {
                _config.SetValue("Decoder", "ReplayGainWithACPD", value);
                m_replayGainWithACPD = value;
            }
        }

        /// <summary>
        /// Default -6. The setter keeps it in the range -60 to 0.
        /// </summary>
        private double m_replayGainDefault = -6;
        /// <summary>
        /// Lautstärke für Tracks ohne RG-Info.
        /// </summary>
        public double ReplayGainDefault
        {
            get
            {
                return m_replayGainDefault;
            }
            set
            {
                // Out-of-range input is clamped before saving, so the stored and cached values
                // always agree. For example, 3 becomes 0 and -75 becomes -60. A NaN fails both
                // comparisons and is saved unchanged.
                if (value > 0)
                {
                    value = 0;
                }
                else if (value < -60)
                {
                    value = -60;
                }
                _config.SetValue("Decoder", "ReplayGainDefault", value);
                m_replayGainDefault = value;
            }
        }

        /// <summary>
        /// Default 0.5, clamped by the setter to the range 0 to 1.
        /// </summary>
        private float m_replayGainMaximum = 0.5f;
        /// <summary>
        /// Maximale Lautstärke für Auto-RG-Anpassung.
        /// </summary>
        public float ReplayGainMaximum
        {
            get
            {
                return m_replayGainMaximum;
            }
            set
            {
                // Clamped the same way as ReplayGainDefault: 1.5 becomes 1 and -0.2 becomes 0. NaN
                // passes through.
                if (value > 1)
                {
                    value = 1;
                }
                else if (value < 0)
                {
                    value = 0;
                }
                _config.SetValue("Decoder", "ReplayGainMaximum", value);
                m_replayGainMaximum = value;
            }
        }

        /// <summary>
        /// Empty by default. This class stores the string as it is and does not parse it.
        /// </summary>
        private string m_OutputConfigString = string.Empty;
        /// <summary>
        /// Device für Audio-Output.
        /// </summary>
        public string OutputConfigString
        {
            get
            {
                return m_OutputConfigString;
            }
            set
            {
                _config.SetValue("Output", "OutputConfigString", value);
                m_OutputConfigString = value;
            }
        }

        /// <summary>
        /// Default -24. No range check is applied on set or load.
        /// </summary>
        private double m_MIXING_AutoCueInDB = -24;
        /// <summary>
        /// AUDIO_AUTO_CUE_IN_DB.
        /// </summary>
        public double MIXING_AutoCueInDB
        {
            get
            {
                return m_MIXING_AutoCueInDB;
            }
            set
            {
                _config.SetValue("Mixing", "AUDIO_AutoCueInDB", value);
                m_MIXING_AutoCueInDB = value;
            }
        }

        /// <summary>
        /// Default -36, saved under "AUDIO_AutoCueOutDB" in "Mixing".
        /// </summary>
        private double m_MIXING_AutoCueOutDB = -36;
        /// <summary>
        /// AUDIO_AUTO_CUE_OUT_DB.
        /// </summary>
        public double MIXING_AutoCueOutDB
        {
            get
            {
                return m_MIXING_AutoCueOutDB;
            }
            set
            {
                _config.SetValue("Mixing", "AUDIO_AutoCueOutDB", value);
                m_MIXING_AutoCueOutDB = value;
            }
        }

        /// <summary>
        /// Default -9, saved under "AUDIO_AutoNextDB".
        /// </summary>
        private double m_MIXING_AutoNextDB = -9;
        /// <summary>
        /// AUDIO_AUTO_NEXT_DB.
        /// </summary>
        public double MIXING_AutoNextDB
        {
            get
            {
                return m_MIXING_AutoNextDB;
            }
            set
            {
                _config.SetValue("Mixing", "AUDIO_AutoNextDB", value);
                m_MIXING_AutoNextDB = value;
            }
        }

        /// <summary>
        /// Default false, saved under "AUDIO_AutoNextPriority".
        /// </summary>
        private bool m_MIXING_AutoNextPriority = false;
        public bool MIXING_AutoNextPriority
        {
            get
            {
                return m_MIXING_AutoNextPriority;
            }
            set
            {
                _config.SetValue("Mixing", "AUDIO_AutoNextPriority", value);
                m_MIXING_AutoNextPriority = value;
            }
        }

        /// <summary>
        /// Default 2500, paired with AutoFadeOutLengthMax at 6000. Neither setter keeps the minimum
        /// at or below the maximum.
        /// </summary>
        private int m_MIXING_AutoFadeOutLengthMin = 2500;
        public int MIXING_AutoFadeOutLengthMin
        {
            get
            {
                return m_MIXING_AutoFadeOutLengthMin;
            }
            set
            {
                _config.SetValue("Mixing", "AUDIO_AutoFadeOutLengthMin", value);
                m_MIXING_AutoFadeOutLengthMin = value;
            }
        }

        /// <summary>
        /// Upper end of the fade-out pair. It is stored without comparing it to the minimum.
        /// </summary>
        private int m_MIXING_AutoFadeOutLengthMax = 6000;
        public int MIXING_AutoFadeOutLengthMax
        {
            get
            {
                return m_MIXING_AutoFadeOutLengthMax;
            }
            set
            {
                _config.SetValue("Mixing", "AUDIO_AutoFadeOutLengthMax", value);
                m_MIXING_AutoFadeOutLengthMax = value;
            }
        }

        /// <summary>
        /// Default 10, paired with AutoFadeInLengthMax at 50. The pair has no ordering check.
        /// </summary>
        private int m_MIXING_AutoFadeInLengthMin = 10;
        public int MIXING_AutoFadeInLengthMin
        {
            get
            {
                return m_MIXING_AutoFadeInLengthMin;
            }
            set
            {
                _config.SetValue("Mixing", "AUDIO_AutoFadeInLengthMin", value);
                m_MIXING_AutoFadeInLengthMin = value;
            }
        }

        private int m_MIXING_AutoFadeInLengthMax = 50;
        public int MIXING_AutoFadeInLengthMax
        {
            get
            {
                return m_MIXING_AutoFadeInLengthMax;
            }
            set
            {
                _config.SetValue("Mixing", "AUDIO_AutoFadeInLengthMax", value);
                m_MIXING_AutoFadeInLengthMax = value;
            }
        }

        /// <summary>
        /// Default 1500, the same as ManualMixDelayTime.
        /// </summary>
        private int m_MIXING_AutoMixDelayTime = 1500;
        public int MIXING_AutoMixDelayTime
        {
            get
            {
                return m_MIXING_AutoMixDelayTime;
            }
            set
            {
                _config.SetValue("Mixing", "AUDIO_AutoMixDelayTime", value);
                m_MIXING_AutoMixDelayTime = value;
            }
        }

        /// <summary>
        /// Default 5000.
        /// </summary>
        private int m_MIXING_ManualFadeOutLength = 5000;
        public int MIXING_ManualFadeOutLength
        {
            get
            {
                return m_MIXING_ManualFadeOutLength;
            }
            set
            {
                _config.SetValue("Mixing", "AUDIO_ManualFadeOutLength", value);
                m_MIXING_ManualFadeOutLength = value;
            }
        }

        /// <summary>
        /// Default 1000.
        /// </summary>
        private int m_MIXING_ManualFadeInLength = 1000;
        public int MIXING_ManualFadeInLength
        {
            get
            {
                return m_MIXING_ManualFadeInLength;
            }
            set
            {
                _config.SetValue("Mixing", "AUDIO_ManualFadeInLength", value);
                m_MIXING_ManualFadeInLength = value;
            }
        }

        private int m_MIXING_ManualMixDelayTime = 1500;
        public int MIXING_ManualMixDelayTime
        {
            get
            {
                return m_MIXING_ManualMixDelayTime;
            }
            set
            {
                _config.SetValue("Mixing", "AUDIO_ManualMixDelayTime", value);
                m_MIXING_ManualMixDelayTime = value;
            }
        }

        /// <summary>
        /// Default 0. Any int, including negative values, is stored.
        /// </summary>
        private int m_MIXING_AdjustmentDelay = 0;
        public int MIXING_AdjustmentDelay
        {
            get
            {
                return m_MIXING_AdjustmentDelay;
            }
            set
            {
                _config.SetValue("Mixing", "AUDIO_AdjustmentDelay", value);
                m_MIXING_AdjustmentDelay = value;
            }
        }

        /// <summary>
        /// Default 20.
        /// </summary>
        private int m_MIXING_NoFadingTrackLength = 20;
        public int MIXING_NoFadingTrackLength
        {
            get
            {
                return m_MIXING_NoFadingTrackLength;
            }
            set
            {
                _config.SetValue("Mixing", "AUDIO_NoFadingTrackLength", value);
                m_MIXING_NoFadingTrackLength = value;
            }
        }

        /// <summary>
        /// Default 1000. The three Hook values default to 1000, 1000 and 800.
        /// </summary>
        private int m_MIXING_HookFadeInLength = 1000;
        public int MIXING_HookFadeInLength
        {
            get
            {
                return m_MIXING_HookFadeInLength;
            }
            set
            {
                _config.SetValue("Mixing", "AUDIO_HookFadeInLength", value);
                m_MIXING_HookFadeInLength = value;
            }
        }

        private int m_MIXING_HookFadeOutLength = 1000;
        public int MIXING_HookFadeOutLength
        {
            get
            {
                return m_MIXING_HookFadeOutLength;
            }
            set
            {
                _config.SetValue("Mixing", "AUDIO_HookFadeOutLength", value);
                m_MIXING_HookFadeOutLength = value;
            }
        }

        /// <summary>
        /// Default 800, saved under "AUDIO_HookMixTime".
        /// </summary>
        private int m_MIXING_HookMixTime = 800;
        public int MIXING_HookMixTime
        {
            get
            {
                return m_MIXING_HookMixTime;
            }
            set
            {
                _config.SetValue("Mixing", "AUDIO_HookMixTime", value);
                m_MIXING_HookMixTime = value;
            }
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// Klasse für die von Anwendungskonfiguration unabhängige Konfiguration des Mixings.
    /// </summary>
    public class PFConfigMixing
    {
        #region Zugriffsmethoden
        /// <summary>
        /// A separate profile from the one in PFConfig, opened from its own file path.
        /// </summary>
        public Profile _config;
        /// <summary>
        /// Keyed by media entry type. It also serves as the lock object for Reload and for the
        /// MixingConfigs getter.
        /// </summary>
        System.Collections.Generic.Dictionary<MediaEntryType, MixingConfig> _mixingConfigs = new System.Collections.Generic.Dictionary<MediaEntryType, MixingConfig>();

        /// <summary>
        /// Unlike PFConfig, this constructor loads at once, so MixingConfigs is already filled when
        /// the constructor returns.
        /// </summary>
        public PFConfigMixing(string configFile)
        {
            _config = new ProfileConfig(configFile);
            Reload();
        }

        /// <summary>
        /// Liste der Mixingkonfigurationen neu einlesen.
        /// </summary>
        public void Reload()
        {
            // Clearing and refilling happen under one lock, so a caller waiting in the
            // MixingConfigs getter only receives the reference once the rebuild is finished.
            lock (_mixingConfigs)
            {
                // Everything is dropped first, so entries removed from the profile do not survive
                // a reload.
                _mixingConfigs.Clear();

                // Enum.GetValues returns one element per named member. Aliases that share an
                // underlying value therefore appear more than once.
                foreach (var item in Enum.GetValues(typeof(MediaEntryType)))
                {
                    try
                    {
                        MediaEntryType entyType = (MediaEntryType)item;
                        // If the MixingConfig constructor throws, the empty catch below skips only
                        // that type. It is then absent from the dictionary, so callers should use
                        // TryGetValue or ContainsKey rather than the indexer.
                        MixingConfig mixingConfig = new MixingConfig(_config, entyType);
                        // Guards against aliased enum members. The first member seen for a value
                        // wins, and the extra MixingConfig built for a duplicate is discarded.
                        if (!_mixingConfigs.ContainsKey(entyType))
                        {
                            _mixingConfigs.Add(entyType, mixingConfig);
                        }
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Mixingkonfigurationen.
        /// </summary>
        public System.Collections.Generic.Dictionary<MediaEntryType, MixingConfig> MixingConfigs
        {
            get
            {
                lock (_mixingConfigs)
                {
                    // The lock covers only the fetch of the reference. The caller gets the same
                    // dictionary object that Reload later clears and refills.
                    return _mixingConfigs;
                }
            }
        }

        #endregion
    }

}
