/*
 * Holds the application's persistent settings as typed properties backed by an INI-style profile
 * (_config), which the constructor creates and LoadConfig reads into private fields. Each field
 * starts from its initializer, and LoadConfig passes the field's current value to GetValue as the
 * fallback for its section and key. That makes the initializer the default when a key is absent.
 * Most setters write to the profile first and then update the field, so getters never touch the
 * profile. The two MRU folder lists and the web research provider list are kept in memory and
 * written back to their own sections as whole blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Drawing;

namespace ProppFrexx
{
  /// <summary>
  /// Application Control Class implementing Helpy InI processing,
  /// all methods ar public, no need for overhead here
  /// </summary>
  public class PFConfig
  {
    /// <summary>
    /// The profile is shared by every property. Because it is public, other code can read or write
    /// sections directly, and the layout paths below are derived from its Name.
    /// </summary>
    public Profile _config = null;

    /// <summary>
    /// Only creates the profile for the given path and reads no setting. Until LoadConfig runs,
    /// every property returns its field initializer.
    /// </summary>
    public PFConfig(string configFile)
    {
      _config = new ProfileConfig(configFile);
    }

    /// <summary>
    /// Reads every stored setting into its field in one pass and copies two of them into static
    /// BASS.NET flags. Each read falls back to the field's present value, so a second call keeps
    /// values for missing keys instead of resetting them. The MRU lists and the web research list
    /// are cleared first, so a reload does not duplicate their entries. The section and key used
    /// here must match those in the property's setter, or a saved value is never read back.
    /// </summary>
    public void LoadConfig()
    {
      this.m_smtpServer = _config.GetValue("General","Server",this.m_smtpServer);
      this.m_smtpEMail = _config.GetValue("General","EMail",this.m_smtpEMail);
      this.m_smtpPort = _config.GetValue("General","Port",this.m_smtpPort);
      this.m_smtpEnableSSL = _config.GetValue("General","SSL",this.m_smtpEnableSSL);
      this.m_smtpUser = _config.GetValue("General","User",this.m_smtpUser);
      try
      {
        // The password is kept in the profile as Base64 of its UTF-16 little-endian
        // (Encoding.Unicode) bytes, the same form the SMTPPassword setter writes. The fallback
        // re-encodes the current field, so an absent key decodes back to it. Example: "ab" becomes
        // bytes 61 00 62 00 and is stored as YQBiAA==.
        this.m_smtpPassword = System.Text.Encoding.Unicode.GetString(Convert.FromBase64String(_config.GetValue("General","Password",Convert.ToBase64String(System.Text.Encoding.Unicode.GetBytes(this.m_smtpPassword)))));
      }
      catch
      {
        // A stored value that is not valid Base64 makes FromBase64String throw FormatException.
        // The password then becomes empty, and the rest of the load still runs.
        this.m_smtpPassword = string.Empty;
      }
      this.m_skin = _config.GetValue("General","DefaultSkin",this.m_skin);
      this.m_showTooltips = _config.GetValue("General","ShowToolTips",this.m_showTooltips);
      this.m_useFontName = _config.GetValue("General","FontName",this.m_useFontName);
      this.m_useFontSize = _config.GetValue("General","FontSize",this.m_useFontSize);
      this.m_useFontBold = _config.GetValue("General","FontBold",this.m_useFontBold);
      // The Font is rebuilt from the three values just read, so this line must come after them.
      // Bold maps to FontStyle.Bold and anything else to Regular, so italic or underline is never
      // kept.
      this.m_useFont = new Font(this.m_useFontName, this.m_useFontSize, this.m_useFontBold?FontStyle.Bold:FontStyle.Regular);
      this._ribbonstyle = _config.GetValue("General","RibbonStyle",this._ribbonstyle);
      this.m_excludeHiddenFiles = _config.GetValue("General","ExcludeHiddenFiles",this.m_excludeHiddenFiles);
      this.m_useBrokenLatin1 = _config.GetValue("General","UseBrokenLatin1",this.m_useBrokenLatin1);
      // BassNet.UseBrokenLatin1Behavior is a static setting and applies to the whole process, not
      // just this object. The UseBrokenLatin1 setter assigns it the same way, so loading and
      // setting stay in step.
      Un4seen.Bass.BassNet.UseBrokenLatin1Behavior = this.m_useBrokenLatin1;
      this.m_useRiffInfoUTF8 = _config.GetValue("General","UseRiffInfoUTF8",this.m_useRiffInfoUTF8);
      // This is a static BassNet flag like the one above, and the UseRiffInfoUTF8 setter mirrors
      // it.
      Un4seen.Bass.BassNet.UseRiffInfoUTF8 = this.m_useRiffInfoUTF8;
      this.m_forceTAGReading = _config.GetValue("General","ForceTAGReading",this.m_forceTAGReading);
      this.m_forceTAGReadingFolderLibs = _config.GetValue("General","ForceTAGReadingFolderLibs",this.m_forceTAGReadingFolderLibs);
      this.m_TAGReadingWhenVisible = _config.GetValue("General","TAGReadingWhenVisible",this.m_TAGReadingWhenVisible);
      this.m_TAGReadingInBackground = _config.GetValue("General","TAGReadingInBackground",this.m_TAGReadingInBackground);
      this.m_autoSaveEventDataTAG = _config.GetValue("General","AutoSaveEventDataTAG",this.m_autoSaveEventDataTAG);
      // The flags enum is stored as its integer value. The cast back accepts any integer,
      // including bit combinations that have no named member.
      this.m_autoSaveEventDataWhat = (AutoSaveMetaDataWhat)_config.GetValue("General","AutoSaveEventDataWhat",(int)this.m_autoSaveEventDataWhat);
      this.m_useFolderAsAlbumDefault = _config.GetValue("General","UseFolderAsAlbumDefault",this.m_useFolderAsAlbumDefault);
      this.m_useMetaDataFile = _config.GetValue("General","UseMetaDataFile",this.m_useMetaDataFile);
      this.m_autoSaveMetaDataFile = _config.GetValue("General","AutoSaveMetaDataFile",this.m_autoSaveMetaDataFile);
      this.m_ignoreOlderMetaDataFile = _config.GetValue("General","IgnoreOlderMetaDataFile",this.m_ignoreOlderMetaDataFile);
      this.m_forceMetaDataReading = _config.GetValue("General","ForceMetaDataReading",this.m_forceMetaDataReading);
      this.m_decodeUse32Bit = _config.GetValue("General","DecodeUse32Bit",this.m_decodeUse32Bit);
      // NoPrescan is read from AudioEngine, not General, to match its setter, even though it sits
      // among the General reads here.
      this.m_noPrescan = _config.GetValue("AudioEngine","NoPrescan",this.m_noPrescan);
      this.m_waveform = _config.GetValue("General","SaveWaveForm",this.m_waveform);
      this.m_mAirListReadMetaDataFile = _config.GetValue("General","mAirListReadMetaDataFile",this.m_mAirListReadMetaDataFile);
      this.m_mAirListReadMetaDataTAG = _config.GetValue("General","mAirListReadMetaDataTAG",this.m_mAirListReadMetaDataTAG);
      this.m_radioDJReadMetaDataTAG = _config.GetValue("General","RadioDJReadMetaDataTAG",this.m_radioDJReadMetaDataTAG);
      this.m_RadioBOSSReadMetaDataTAG = _config.GetValue("General","RadioBOSSReadMetaDataTAG",this.m_RadioBOSSReadMetaDataTAG);
      this.m_jmdMetaDataFolder = _config.GetValue("General","JMDMetaDataFolder",this.m_jmdMetaDataFolder);
      this.m_BSIReadMetaDataTAG = _config.GetValue("General","BSIReadMetaDataTAG",this.m_BSIReadMetaDataTAG);
      this.m_BWFReadCARTInfo = _config.GetValue("General","BWFReadCARTInfo",this.m_BWFReadCARTInfo);
      this.m_saveRiffBext = _config.GetValue("General","SaveRiffBext",this.m_saveRiffBext);
      this.m_saveRiffCart = _config.GetValue("General","SaveRiffCart",this.m_saveRiffCart);
      this.m_coverSaveAsTAG = _config.GetValue("General","CoverSaveAsTAG",this.m_coverSaveAsTAG);
      this.m_filenameToTAGPattern = _config.GetValue("General","FilenameToTAGPattern",this.m_filenameToTAGPattern);
      this.m_tagToFilenamePattern = _config.GetValue("General","TAGToFilenamePattern",this.m_tagToFilenamePattern);
      this.m_lastfilterdate = _config.GetValue("General","LastFilterDate",this.m_lastfilterdate);
      this.m_export_lastFileName = _config.GetValue("EXPORT","LastFile",this.m_export_lastFileName);
      this.m_export_lastDate = _config.GetValue("EXPORT","LastDate",this.m_export_lastDate);
      this.m_export_lastFileFormat = _config.GetValue("EXPORT","LastFileFormat",this.m_export_lastFileFormat);
      // Unlike most reads, the fallback here is an empty string rather than the field, so the
      // result is a non-null array after every load. Semicolons become commas before splitting,
      // and empty pieces are dropped: "a;b,,c" gives {"a","b","c"}, and an absent or empty key
      // gives an empty array. Pieces are not trimmed, so "a, b" keeps the leading space in " b".
      this.m_export_tracktypefilter = _config.GetValue("EXPORT","Tracktype.Filter",string.Empty).Replace(";",",").Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
      this.m_ConfigFilePFRRuleSets = _config.GetValue("General","ConfigFilePFR_RuleSets",this.m_ConfigFilePFRRuleSets);

      // The list is cleared before reading, so a repeated LoadConfig replaces it instead of
      // appending to it.
      this.m_mru_folders.Clear();
      if(_config.HasSection("MRU_Folders"))
      {
        // Entry names serve only as keys. The list takes whatever order GetEntryNames returns,
        // empty values are skipped, and the 15-entry cap from AddMRUFolders is not applied here.
        foreach(string entry in _config.GetEntryNames("MRU_Folders"))
        {
          string mTemp = _config.GetValue("MRU_Folders",entry,string.Empty);
          if(!string.IsNullOrEmpty(mTemp))
            this.m_mru_folders.Add(mTemp);
        }
      }
      // Same pattern as the folder list. The last-sync dates are not loaded here;
      // GetSyncFolderLastSyncDate fetches them on demand.
      this.m_mru_syncfolders.Clear();
      if(_config.HasSection("MRU_SyncFolders"))
      {
        foreach(string entry in _config.GetEntryNames("MRU_SyncFolders"))
        {
          string mTemp = _config.GetValue("MRU_SyncFolders",entry,string.Empty);
          if(!string.IsNullOrEmpty(mTemp))
            this.m_mru_syncfolders.Add(mTemp);
        }
      }

      // None of the AudioEngine numbers are range-checked on load, so whatever integer is stored
      // is used as is.
      this.m_threads = _config.GetValue("AudioEngine","UpdateThreads",this.m_threads);
      this.m_bufferlength = _config.GetValue("AudioEngine","BufferLength",this.m_bufferlength);
      this.m_updateperiod = _config.GetValue("AudioEngine","UpdatePeriod",this.m_updateperiod);
      this.m_downmix = _config.GetValue("AudioEngine","Default.Downmix",this.m_downmix);
      this.m_formatverify = _config.GetValue("AudioEngine","ConfigFormatVerify",this.m_formatverify);
      this.m_loadToMemoryLimitPlayer = _config.GetValue("AudioEngine","LoadToMemoryLimitPlayer",this.m_loadToMemoryLimitPlayer);
      this.m_forcespeaker = _config.GetValue("AudioEngine","Default.ForceSpeakerAssignment",this.m_forcespeaker);
      this.m_useasyncdecoder = _config.GetValue("AudioEngine","UseAsyncWMDecoder",this.m_useasyncdecoder);
      this.m_bpmmin = _config.GetValue("AudioEngine","BPMmin",this.m_bpmmin);
      this.m_bpmmax = _config.GetValue("AudioEngine","BPMmax",this.m_bpmmax);
      this.m_bpmperiod = _config.GetValue("AudioEngine","BPMPeriod",this.m_bpmperiod);
      this.m_detectbeats = _config.GetValue("AudioEngine","DetectBeats",this.m_detectbeats);
      // Stored as an int. On a fresh profile the fallback is the enum's zero value, because
      // m_ReplayGainMode has no initializer.
      this.m_ReplayGainMode = (ReplayGainMode)_config.GetValue("AudioEngine","ReplayGainMode",(int)this.m_ReplayGainMode);
      this.m_ReplayGainAutoCalc = _config.GetValue("AudioEngine","ReplayGainAutoCalc",this.m_ReplayGainAutoCalc);
      this.m_ReplayGainWithACPD = _config.GetValue("AudioEngine","ReplayGainWithACPD",this.m_ReplayGainWithACPD);
      // The clamps in the ReplayGainDefault and ReplayGainMaximum setters do not run here. Loaded
      // values go straight into the fields, unclamped.
      this.m_ReplayGainDefault = _config.GetValue("AudioEngine","ReplayGainDefault",this.m_ReplayGainDefault);
      this.m_ReplayGainMaximum = _config.GetValue("AudioEngine","ReplayGainMaximum",this.m_ReplayGainMaximum);
      this.m_OutputConfigString = _config.GetValue("AudioEngine","OutputConfig",this.m_OutputConfigString);

      this.m_EXPLORER_autowidth = _config.GetValue("Explorer","AutoWidth",this.m_EXPLORER_autowidth);

      // All playlist options share the LibPlaylistFilesWrite section, including the load-recursive
      // flags. The read order here differs from the declaration order below, which does not matter
      // because each key is independent.
      this.m_PLS_CreateBackup = _config.GetValue("LibPlaylistFilesWrite","CreateBackup",this.m_PLS_CreateBackup);
      this.m_PLS_SaveUNCPaths = _config.GetValue("LibPlaylistFilesWrite","SaveUNCPaths",this.m_PLS_SaveUNCPaths);
      this.m_PLS_SaveAbsolutePaths = _config.GetValue("LibPlaylistFilesWrite","SaveAbsolutePaths",this.m_PLS_SaveAbsolutePaths);
      this.m_PLS_PFPLoadRecursive = _config.GetValue("LibPlaylistFilesWrite","PFPLoadRecursive",this.m_PLS_PFPLoadRecursive);
      this.m_PLS_PFPSaveTAGData = _config.GetValue("LibPlaylistFilesWrite","PFPSaveTAGData",this.m_PLS_PFPSaveTAGData);
      this.m_PLS_M3ULoadRecursive = _config.GetValue("LibPlaylistFilesWrite","M3ULoadRecursive",this.m_PLS_M3ULoadRecursive);
      this.m_PLS_ASXLoadRecursive = _config.GetValue("LibPlaylistFilesWrite","ASXLoadRecursive",this.m_PLS_ASXLoadRecursive);
      this.m_PLS_PLSLoadRecursive = _config.GetValue("LibPlaylistFilesWrite","PLSLoadRecursive",this.m_PLS_PLSLoadRecursive);
      this.m_PLS_XMLLoadRecursive = _config.GetValue("LibPlaylistFilesWrite","XMLLoadRecursive",this.m_PLS_XMLLoadRecursive);
      this.m_PLS_SMILLoadRecursive = _config.GetValue("LibPlaylistFilesWrite","SMILLoadRecursive",this.m_PLS_SMILLoadRecursive);
      this.m_PLS_M3UForceUTF8 = _config.GetValue("LibPlaylistFilesWrite","M3UForceUTF8",this.m_PLS_M3UForceUTF8);
      this.m_PLS_M3UUseMacStyle = _config.GetValue("LibPlaylistFilesWrite","M3UUseMacStyle",this.m_PLS_M3UUseMacStyle);
      this.m_PLS_PLSForceUTF8 = _config.GetValue("LibPlaylistFilesWrite","PLSForceUTF8",this.m_PLS_PLSForceUTF8);

      this.m_PLAYER_calcBPMafterLoading = _config.GetValue("Player","CalcBPMAfterLoading",this.m_PLAYER_calcBPMafterLoading);
      this.m_PLAYER_autoCalcBPM = _config.GetValue("Player","AutoCalcBPM",this.m_PLAYER_autoCalcBPM);
      this.m_PLAYER_autoSaveBPM = _config.GetValue("Player","AutoSaveBPM",this.m_PLAYER_autoSaveBPM);
      this.m_PLAYER_waveForm = _config.GetValue("Player","WaveForm",this.m_PLAYER_waveForm);
      this.m_PLAYER_waveFormLimit = _config.GetValue("Player","WaveFormLimit",this.m_PLAYER_waveFormLimit);
      this.m_PLAYER_simpleWaveForm = _config.GetValue("Player","SimpleWaveForm",this.m_PLAYER_simpleWaveForm);
      this.m_PLAYER_SmartWaveZoom = _config.GetValue("Player","SmartWaveZoom",this.m_PLAYER_SmartWaveZoom);
      // The field is a float but is read and written as a double, so the cast narrows it. A stored
      // 20.5 comes back as 20.5f.
      this.m_PLAYER_defaultZoomDistance = (float)_config.GetValue("Player","DefaultZoomDistance",(double)this.m_PLAYER_defaultZoomDistance);

      // The DJMixing thresholds are doubles and the lengths and delays are integers. None are
      // range-checked on load.
      this.m_autoCueInDB = _config.GetValue("DJMixing","AutoCueInDB",this.m_autoCueInDB);
      this.m_autoNextDB = _config.GetValue("DJMixing","AutoNextDB",this.m_autoNextDB);
      this.m_autoNextPriority = _config.GetValue("DJMixing","AutoNextPriority",this.m_autoNextPriority);
      this.m_autoCueOutDB = _config.GetValue("DJMixing","AutoCueOutDB",this.m_autoCueOutDB);
      this.m_autoFadeInLengthMin = _config.GetValue("DJMixing","AutoFadeInLengthMin",this.m_autoFadeInLengthMin);
      this.m_autoFadeInLengthMax = _config.GetValue("DJMixing","AutoFadeInLengthMax",this.m_autoFadeInLengthMax);
      this.m_autoFadeOutLengthMin = _config.GetValue("DJMixing","AutoFadeOutLengthMin",this.m_autoFadeOutLengthMin);
      this.m_autoFadeOutLengthMax = _config.GetValue("DJMixing","AutoFadeOutLengthMax",this.m_autoFadeOutLengthMax);
      this.m_autoMixDelayTime = _config.GetValue("DJMixing","AutoMixDelayTime",this.m_autoMixDelayTime);
      this.m_manualFadeOutLength = _config.GetValue("DJMixing","ManualFadeOutLength",this.m_manualFadeOutLength);
      this.m_manualFadeInLength = _config.GetValue("DJMixing","ManualFadeInLength",this.m_manualFadeInLength);
      this.m_manualMixDelayTime = _config.GetValue("DJMixing","ManualMixDelayTime",this.m_manualMixDelayTime);
      // m_adjustmentDelay has no initializer, so on a fresh profile it loads as 0.
      this.m_adjustmentDelay = _config.GetValue("DJMixing","AdjustmentDelay",this.m_adjustmentDelay);
      this.m_noFadingTrackLength = _config.GetValue("DJMixing","NoFadingTrackLength",this.m_noFadingTrackLength);
      this.m_hookFadeInLength = _config.GetValue("DJMixing","HookFadeInLength",this.m_hookFadeInLength);
      this.m_hookFadeOutLength = _config.GetValue("DJMixing","HookFadeOutLength",this.m_hookFadeOutLength);
      this.m_hookOpener = _config.GetValue("DJMixing","HookOpener",this.m_hookOpener);
      this.m_hookSeperator = _config.GetValue("DJMixing","HookSeperator",this.m_hookSeperator);
      this.m_hookCloser = _config.GetValue("DJMixing","HookCloser",this.m_hookCloser);
      this.m_hookMixTime = _config.GetValue("DJMixing","HookMixTime",this.m_hookMixTime);
      this.m_ACPDPlayer = _config.GetValue("DJMixing","Player",this.m_ACPDPlayer);
      // Parsed like the export track-type filter: split on commas or semicolons, empty pieces
      // dropped, never null after loading.
      this.m_ACPDTracktypeFilter = _config.GetValue("DJMixing","TracktypeFilter",string.Empty).Replace(";",",").Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);

      this.m_mixer_showusedonly = _config.GetValue("General","Mixer.ShowUsedOnly",this.m_mixer_showusedonly);

      // The temp path fallback is the system temp path captured when this object was constructed,
      // unless a stored TempPath replaces it.
      this.m_remoteLib_allowTmpDataAccess = _config.GetValue("REMOTELIBRARY_STREAMDATA","TempPathAllowed",this.m_remoteLib_allowTmpDataAccess);
      this.m_remoteLib_tmpPath = _config.GetValue("REMOTELIBRARY_STREAMDATA","TempPath",this.m_remoteLib_tmpPath);
      this.m_remoteLib_tmpCacheSize = _config.GetValue("REMOTELIBRARY_STREAMDATA","TempPathCache",this.m_remoteLib_tmpCacheSize);

      // The provider list is loaded before the default provider name is read. The name itself is
      // only resolved later, in GetDefaultWebResearch.
      this.LoadWebResearchEntries();
      this.m_webResearchDefault = _config.GetValue("General","WebResearchDefault",this.m_webResearchDefault);

      this.m_listGenreAutoXREF = _config.GetValue("General","ListGenreAutoEdit",this.m_listGenreAutoXREF);
      this.m_listGroupingAutoXREF = _config.GetValue("General","ListGroupingAutoEdit",this.m_listGroupingAutoXREF);
      this.m_listMoodAutoXREF = _config.GetValue("General","ListMoodAutoEdit",this.m_listMoodAutoXREF);
      this.m_listStyleAutoXREF = _config.GetValue("General","ListStyleAutoEdit",this.m_listStyleAutoXREF);
      this.m_listEnergyAutoXREF = _config.GetValue("General","ListEnergyAutoEdit",this.m_listEnergyAutoXREF);
      this.m_listCountryAutoXREF = _config.GetValue("General","ListCountryAutoEdit",this.m_listCountryAutoXREF);
      this.m_listGenderAutoXREF = _config.GetValue("General","ListGenderAutoEdit",this.m_listGenderAutoXREF);
    }

    /* ------- SMTP account -------------- */

    private string m_smtpEMail = string.Empty;
    /// <summary>
    /// Most setters follow this order: write to the profile, then assign the field. If SetValue
    /// throws, the field keeps its old value.
    /// </summary>
    public string SMTPEMail
    {
      get{ return this.m_smtpEMail;}
      set{ _config.SetValue("General","EMail",value); this.m_smtpEMail = value;}
    }

    private string m_smtpServer = string.Empty;
    public string SMTPServer
    {
      get{ return this.m_smtpServer;}
      set{ _config.SetValue("General","Server",value); this.m_smtpServer = value;}
    }

    /// <summary>
    /// Defaults to 25 when the key is absent. No range check is applied on set or load.
    /// </summary>
    private int m_smtpPort = 25;
    public int SMTPPort
    {
      get{ return this.m_smtpPort;}
      set{ _config.SetValue("General","Port",value); this.m_smtpPort = value;}
    }

    private bool m_smtpEnableSSL = false;
    public bool SMTPEnableSSL
    {
      get{ return this.m_smtpEnableSSL;}
      set{ _config.SetValue("General","SSL",value); this.m_smtpEnableSSL = value;}
    }

    private string m_smtpUser = string.Empty;
    public string SMTPUser
    {
      get{ return this.m_smtpUser;}
      set{ _config.SetValue("General","User",value); this.m_smtpUser = value;}
    }
    
    private string m_smtpPassword = string.Empty;
    /// <summary>
    /// The getter returns the plain text kept in memory; only the profile holds the Base64 form.
    /// </summary>
    public string SMTPPassword
    {
      get{ return this.m_smtpPassword;}
      set{ 
        // A non-empty password is written as Base64 of its UTF-16 bytes, matching the decoding in
        // LoadConfig. Null or empty writes null to the Password key.
        if(!string.IsNullOrEmpty(value))
          _config.SetValue("General","Password",Convert.ToBase64String(System.Text.Encoding.Unicode.GetBytes(value)));
        else
          _config.SetValue("General","Password",null);
        // The field keeps the value exactly as passed, so after setting null the getter returns
        // null until the next load.
        this.m_smtpPassword = value;
      }
    }


    /* ------- General/UI ----------------- */

    private string m_skin = "UserSkins";
    public string SkinName
    {
      get{ return this.m_skin;}
      set{ _config.SetValue("General","DefaultSkin",value); this.m_skin = value;}
    }

    private bool m_showTooltips = true;
    public bool ShowToolTips
    {
      get{ return this.m_showTooltips;}
      set{ _config.SetValue("General","ShowToolTips", value); this.m_showTooltips = value;}
    }

    private string m_useFontName = "Tahoma";
    public string UseFontName
    {
      get{ return this.m_useFontName;}
      set{ _config.SetValue("General","FontName",value); this.m_useFontName = value;}
    }

    private float m_useFontSize = 9;
    public float UseFontSize
    {
      get{ return this.m_useFontSize;}
      set{ _config.SetValue("General","FontSize",value); this.m_useFontSize = value;}
    }
    private bool m_useFontBold = false;
    public bool UseFontBold
    {
      get{ return this.m_useFontBold;}
      set{ _config.SetValue("General","FontBold",value); this.m_useFontBold = value;}
    }
    private Font m_useFont = new Font("Tahoma", 9, FontStyle.Regular);
    /// <summary>
    /// The Font object exists only in memory. Persistence goes through the three separate keys
    /// FontName, FontSize and FontBold.
    /// </summary>
    public Font UseFont
    {
      get{ return this.m_useFont;}
      // The incoming font is split into name, size and bold through the public setters, so each
      // part is written to the profile, and then a new Font is built from those fields. Other
      // style bits are lost, and because the three-argument Font constructor uses points, a size
      // given in another unit is read as points. Example: a 12pt bold italic Arial becomes 12pt
      // bold Arial.
      set{ this.UseFontName = value.Name;
        this.UseFontSize = value.Size;
        this.UseFontBold = value.Bold;
        this.m_useFont = new Font(this.m_useFontName, this.m_useFontSize, this.m_useFontBold?FontStyle.Bold:FontStyle.Regular);
      }
    }


    /* ------- General ----------------- */

    private int _ribbonstyle = 1;
    public int RibbonStyle
    {
      get{ return this._ribbonstyle;}
      set{ _config.SetValue("General","RibbonStyle",value); this._ribbonstyle = value;}
    }

    /* ------- MRUs (general) ---------- */

    private List<string> m_mru_folders = new List<string>();
    /// <summary>
    /// Returns the live list, not a copy. Callers that change it directly bypass the 15-entry cap
    /// and the profile write in AddMRUFolders.
    /// </summary>
    public List<string> MRUFolders
    {
      get{ return this.m_mru_folders;}
    }
    /// <summary>
    /// Moves or inserts a folder at the front, trims the list to 15 entries and rewrites the whole
    /// MRU_Folders section. Example: with [A, B, C], adding B gives [B, A, C] and keys 1=B, 2=A,
    /// 3=C. Adding D to a full list of 15 puts D first and drops the oldest entry.
    /// </summary>
    public void AddMRUFolders(string folder)
    {
      // Null or empty folders are ignored, so this method never adds them to the list.
      if(string.IsNullOrEmpty(folder))
        return;

      // Contains and IndexOf compare strings exactly. The same folder in different letter case, or
      // with a trailing separator, counts as a new entry.
      if(this.m_mru_folders.Contains(folder))
      {
        int idx = this.m_mru_folders.IndexOf(folder);
        this.m_mru_folders.RemoveAt(idx);
        this.m_mru_folders.Insert(0, folder);
      }
      else
        this.m_mru_folders.Insert(0, folder);

      // Index 15 is the sixteenth item. Removing it until Count is 15 keeps the first 15, which
      // are the most recent.
      while(m_mru_folders.Count > 15)
        this.m_mru_folders.RemoveAt(15);

      // The section is removed before the numbered rewrite, so keys left from a longer list, or
      // keys not named by number, do not survive.
      _config.RemoveSection("MRU_Folders");
      // Keys are 1-based: the most recent folder is stored under "1".
      int cnt = 0;
      foreach(string mTemp in m_mru_folders)
      {
        cnt++;
        _config.SetValue("MRU_Folders",cnt.ToString(),mTemp);
      }
    }

    private List<string> m_mru_syncfolders = new List<string>();
    /// <summary>
    /// Also returns the live list, with the same caveat as MRUFolders.
    /// </summary>
    public List<string> MRUSyncFolders
    {
      get{ return this.m_mru_syncfolders;}
    }
    /// <summary>
    /// Uses the same move-to-front and 15-entry rule as AddMRUFolders, and also records the
    /// folder's last sync date.
    /// </summary>
    public void AddMRUSyncFolders(string folder, DateTime lastSyncDate)
    {
      if(string.IsNullOrEmpty(folder))
        return;

      if(this.m_mru_syncfolders.Contains(folder))
      {
        int idx = this.m_mru_syncfolders.IndexOf(folder);
        this.m_mru_syncfolders.RemoveAt(idx);
        this.m_mru_syncfolders.Insert(0, folder);
      }
      else
        this.m_mru_syncfolders.Insert(0, folder);

      while(m_mru_syncfolders.Count > 15)
        this.m_mru_syncfolders.RemoveAt(15);

      // The date goes into a separate section keyed by the folder path itself. That section is not
      // cleared when a folder falls off the list, so the date stays readable.
      _config.SetValue("MRU_SyncFolders_LastSync",folder,lastSyncDate);
      // Only the numbered list section is removed and rewritten; the dates section is left as is.
      _config.RemoveSection("MRU_SyncFolders");
      int cnt = 0;
      foreach(string mTemp in m_mru_syncfolders)
      {
        cnt++;
        _config.SetValue("MRU_SyncFolders",cnt.ToString(),mTemp);
      }
    }

    /// <summary>
    /// The lookup uses the exact folder string given when the folder was added. A folder never
    /// synced, or spelled differently, falls back to DateTime.MinValue.
    /// </summary>
    public DateTime GetSyncFolderLastSyncDate(string folder)
    {
      return _config.GetValue("MRU_SyncFolders_LastSync", folder, DateTime.MinValue);
    }


    /* -------- OLD LAYOUT -------- */

    public String ConfigFileMediaLib
    {
      // The path is derived from the profile's file name and moves with it: a profile named pf.ini
      // gives pf.mlb in the same folder. Nothing is stored for it.
      get { return Path.ChangeExtension(_config.Name, ".mlb"); }
    }

    private String m_ConfigFilePFRRuleSets = string.Empty;
    public String ConfigFilePFRRuleSets
    {
      get { return m_ConfigFilePFRRuleSets; }
      // Unlike the derived paths around it, the rule-set path is a stored setting under
      // General/ConfigFilePFR_RuleSets.
      set { _config.SetValue("General", "ConfigFilePFR_RuleSets", value); m_ConfigFilePFRRuleSets = value; }
    }

    public string LayoutFile
    {
      // The four layout paths follow the same rule as ConfigFileMediaLib, each with its own
      // extension, so they all share the profile's base name and folder.
      get { return Path.ChangeExtension(_config.Name, ".layout"); }
    }
    public string LayoutFileToolbar
    {
      get { return Path.ChangeExtension(_config.Name, ".toolbar"); }
    }
    public string LayoutFileBrowser
    {
      get { return Path.ChangeExtension(_config.Name, ".browser"); }
    }
    public string LayoutFileTrackboard
    {
      get { return Path.ChangeExtension(_config.Name, ".trackboard"); }
    }

    /* ------- Metadata Reader --------- */

    private bool m_excludeHiddenFiles = true;
    public bool ExcludeHiddenFiles
    {
      get { return this.m_excludeHiddenFiles; }
      set { _config.SetValue("General", "ExcludeHiddenFiles", value); this.m_excludeHiddenFiles = value; }
    }
    
    private bool m_useBrokenLatin1 = false;
    public bool UseBrokenLatin1
    {
      get{ return this.m_useBrokenLatin1;}
      // Besides saving, the setter updates the static BassNet flag at once, so later tag reads in
      // the process use the new value without a reload.
      set{ _config.SetValue("General","UseBrokenLatin1",value); this.m_useBrokenLatin1 = value;
        Un4seen.Bass.BassNet.UseBrokenLatin1Behavior = this.m_useBrokenLatin1;}
    }
    private bool m_useRiffInfoUTF8 = false;
    public bool UseRiffInfoUTF8
    {
      get{ return this.m_useRiffInfoUTF8;}
      // Also updates its static BassNet flag immediately, like UseBrokenLatin1.
      set{ _config.SetValue("General","UseRiffInfoUTF8",value); this.m_useRiffInfoUTF8 = value;
        Un4seen.Bass.BassNet.UseRiffInfoUTF8 = this.m_useRiffInfoUTF8;}
    }
    private bool m_forceTAGReading = false;
    public bool ForceTAGReading
    {
      get{ return this.m_forceTAGReading;}
      set{ _config.SetValue("General","ForceTAGReading",value); this.m_forceTAGReading = value;}
    }
    private bool m_forceTAGReadingFolderLibs = false;
    public bool ForceTAGReadingFolderLibs
    {
      get{ return this.m_forceTAGReadingFolderLibs;}
      set{ _config.SetValue("General","ForceTAGReadingFolderLibs",value); this.m_forceTAGReadingFolderLibs = value;}
    }

    private bool m_TAGReadingWhenVisible = true;
    public bool TAGReadingWhenVisible
    {
      get { return this.m_TAGReadingWhenVisible; }
      set { _config.SetValue("General", "TAGReadingWhenVisible", value); this.m_TAGReadingWhenVisible = value; }
    }

    private bool m_TAGReadingInBackground = true;
    public bool TAGReadingInBackground
    {
      get { return this.m_TAGReadingInBackground; }
      set { _config.SetValue("General", "TAGReadingInBackground", value); this.m_TAGReadingInBackground = value; }
    }

    private bool m_autoSaveEventDataTAG = true;
    public bool AutoSaveEventDataTAG
    {
      get{ return this.m_autoSaveEventDataTAG;}
      set{ _config.SetValue("General","AutoSaveEventDataTAG",value); this.m_autoSaveEventDataTAG = value;}
    }
    private bool m_ignoreOlderMetaDataFile = false;
    public bool IgnoreOlderMetaDataFile
    {
      get { return this.m_ignoreOlderMetaDataFile; }
      set { _config.SetValue("General", "IgnoreOlderMetaDataFile", value); this.m_ignoreOlderMetaDataFile = value; }
    }

    /// <summary>
    /// The default combines six flags with bitwise OR. The setter stores the combined value as a
    /// single integer.
    /// </summary>
    private AutoSaveMetaDataWhat m_autoSaveEventDataWhat =
      AutoSaveMetaDataWhat.General |
      AutoSaveMetaDataWhat.CuePoints |
      AutoSaveMetaDataWhat.VolumePoints |
      AutoSaveMetaDataWhat.EventEntries |
      AutoSaveMetaDataWhat.HotStart |
      AutoSaveMetaDataWhat.LoopPoints;
    public AutoSaveMetaDataWhat AutoSaveEventDataWhat
    {
      get{ return this.m_autoSaveEventDataWhat;}
      set{ _config.SetValue("General","AutoSaveEventDataWhat",(int)value); this.m_autoSaveEventDataWhat = value;}
    }

    private bool m_useFolderAsAlbumDefault = false;
    public bool UseFolderAsAlbumDefault
    {
      get{ return this.m_useFolderAsAlbumDefault;}
      set{ _config.SetValue("General","UseFolderAsAlbumDefault",value); this.m_useFolderAsAlbumDefault = value;}
    }

    private bool m_useMetaDataFile = false;
    public bool UseMetaDataFile
    {
      get{ return this.m_useMetaDataFile;}
      set{ _config.SetValue("General","UseMetaDataFile",value); this.m_useMetaDataFile = value;}
    }

    private bool m_forceMetaDataReading = false;
    public bool ForceMetaDataReading
    {
      get{ return this.m_forceMetaDataReading;}
      set{ _config.SetValue("General","ForceMetaDataReading",value); this.m_forceMetaDataReading = value;}
    }

    private bool m_autoSaveMetaDataFile = false;
    public bool AutoSaveMetaDataFile
    {
      get{ return this.m_autoSaveMetaDataFile;}
      set{ _config.SetValue("General","AutoSaveMetaDataFile",value); this.m_autoSaveMetaDataFile = value;}
    }

    private bool m_mAirListReadMetaDataFile = false;
    public bool mAirListReadMetaDataFile
    {
      get{ return this.m_mAirListReadMetaDataFile;}
      set{ _config.SetValue("General","mAirListReadMetaDataFile",value); this.m_mAirListReadMetaDataFile = value;}
    }
    private bool m_mAirListReadMetaDataTAG = false;
    public bool mAirListReadMetaDataTAG
    {
      get{ return this.m_mAirListReadMetaDataTAG;}
      set{ _config.SetValue("General","mAirListReadMetaDataTAG",value); this.m_mAirListReadMetaDataTAG = value;}
    }
    private bool m_radioDJReadMetaDataTAG = false;
    /// <summary>
    /// The property is spelled radioDJ, but its key is RadioDJReadMetaDataTAG, the same spelling
    /// LoadConfig reads.
    /// </summary>
    public bool radioDJReadMetaDataTAG
    {
      get{ return this.m_radioDJReadMetaDataTAG;}
      set{ _config.SetValue("General","RadioDJReadMetaDataTAG",value); this.m_radioDJReadMetaDataTAG = value;}
    }
    private bool m_RadioBOSSReadMetaDataTAG = false;
    public bool RadioBOSSReadMetaDataTAG
    {
      get{ return this.m_RadioBOSSReadMetaDataTAG;}
      set{ _config.SetValue("General","RadioBOSSReadMetaDataTAG",value); this.m_RadioBOSSReadMetaDataTAG = value;}
    }
    private bool m_BSIReadMetaDataTAG = false;
    public bool BSIReadMetaDataTAG
    {
      get{ return this.m_BSIReadMetaDataTAG;}
      set{ _config.SetValue("General","BSIReadMetaDataTAG",value); this.m_BSIReadMetaDataTAG = value;}
    }
    private bool m_BWFReadCARTInfo = false;
    public bool BWFReadCARTInfo
    {
      get{ return this.m_BWFReadCARTInfo;}
      set{ _config.SetValue("General","BWFReadCARTInfo",value); this.m_BWFReadCARTInfo = value;}
    }
    /// <summary>
    /// The folder path is stored as plain text and is empty by default. Nothing here checks that it
    /// exists.
    /// </summary>
    private string m_jmdMetaDataFolder = string.Empty;
    public string JMDMetaDataFolder
    {
      get{ return this.m_jmdMetaDataFolder;}
      set{ _config.SetValue("General","JMDMetaDataFolder",value); this.m_jmdMetaDataFolder = value;}
    }

    private bool m_saveRiffBext = true;
    public bool SaveRiffBext
    {
      get{ return this.m_saveRiffBext;}
      set{ _config.SetValue("General","SaveRiffBext",value); this.m_saveRiffBext = value;}
    }
    private bool m_saveRiffCart = false;
    public bool SaveRiffCart
    {
      get{ return this.m_saveRiffCart;}
      set{ _config.SetValue("General","SaveRiffCart",value); this.m_saveRiffCart = value;}
    }
    private bool m_coverSaveAsTAG = false;
    public bool CoverSaveAsTAG
    {
      get{ return this.m_coverSaveAsTAG;}
      set{ _config.SetValue("General","CoverSaveAsTAG",value); this.m_coverSaveAsTAG = value;}
    }

    /// <summary>
    /// The pattern uses $artist and $title tokens. This class stores and returns it unchanged and
    /// never parses it.
    /// </summary>
    private string m_filenameToTAGPattern = @"$artist - $title";
    public string FilenameToTAGPattern
    {
      get{ return this.m_filenameToTAGPattern;}
      set{ _config.SetValue("General","FilenameToTAGPattern",value); this.m_filenameToTAGPattern = value;}
    }
    private string m_tagToFilenamePattern = @"%AB2035 [%AB2036]";
    public string TAGToFilenamePattern
    {
      get{ return this.m_tagToFilenamePattern;}
      set{ _config.SetValue("General","TAGToFilenamePattern",value); this.m_tagToFilenamePattern = value;}
    }

    /// <summary>
    /// Defaults to 1900-01-01, whereas EXPORT_LastDate defaults to DateTime.MinValue.
    /// </summary>
    private DateTime m_lastfilterdate = new DateTime(1900, 1, 1);
    public DateTime LastFilterDate
    {
      get { return this.m_lastfilterdate; }
      set { _config.SetValue("General", "LastFilterDate", value); this.m_lastfilterdate = value; }
    }




    /* ------- Audio Engine Player Operations ------- */

    private bool m_decodeUse32Bit = true;
    /// <summary>
    /// DecodeUse32Bit is kept in General, not AudioEngine, and LoadConfig reads it from there.
    /// </summary>
    public bool DecodeUse32Bit
    {
      get{ return this.m_decodeUse32Bit;}
      set{ _config.SetValue("General","DecodeUse32Bit",value); this.m_decodeUse32Bit = value;}
    }

    private bool m_noPrescan = false;
    public bool NoPrescan
    {
      get { return this.m_noPrescan; }
      set { _config.SetValue("AudioEngine","NoPrescan",value); this.m_noPrescan = value; }
    }

    private bool m_waveform = false;
    /// <summary>
    /// m_waveform backs General/SaveWaveForm. It is separate from PLAYER_WaveForm, an integer in
    /// the Player section.
    /// </summary>
    public bool SaveWaveForm
    {
      get{ return this.m_waveform;}
      set{ _config.SetValue("General","SaveWaveForm",value); this.m_waveform = value;}
    }



    /* ------- EXPORT ------- */
    
    private string m_export_lastFileName = string.Empty;
    public string EXPORT_LastFileName
    {
      get{ return this.m_export_lastFileName;}
      set{ _config.SetValue("EXPORT", "LastFile", value); this.m_export_lastFileName = value;}
    }

    private DateTime m_export_lastDate = DateTime.MinValue;
    public DateTime EXPORT_LastDate
    {
      get { return this.m_export_lastDate; }
      set { _config.SetValue("EXPORT", "LastDate", value); this.m_export_lastDate = value; }
    }

    private string m_export_lastFileFormat = "html";
    public string EXPORT_LastFileFormat
    {
      get { return this.m_export_lastFileFormat; }
      set { _config.SetValue("EXPORT", "LastFileFormat", value); this.m_export_lastFileFormat = value; }
    }

    private string[] m_export_tracktypefilter = null;
    /// <summary>
    /// The getter returns the array instance itself, so changing its items changes the field
    /// without touching the profile. It is null before LoadConfig, and after LoadConfig it is null
    /// only if null is set.
    /// </summary>
    public string[] Export_TracktypeFilter
    {
      get { return this.m_export_tracktypefilter; }
      // Items are joined with commas, and null is written as an empty string. Example: {"A","B"}
      // is stored as "A,B" and loads back as the same two items, while null is stored as "" and
      // loads back as an empty array, not null.
      set { string buff = string.Empty; if(value!=null) buff = String.Join(",",value);
        _config.SetValue("EXPORT","Tracktype.Filter", buff);
        this.m_export_tracktypefilter = value;
      }
    }


    /* ------- METADATA ------- */

    public string UseMetaDataDatabase
    {
      get
      {
        // Fixed value with no field, no key and no setter; LoadConfig never touches it.
        return string.Empty;
      }
    }

    /// <summary>
    /// Constant false, with no key and no setter.
    /// </summary>
    public bool SongHistoryKeepPersistent
    {
      get{ return false;}
    }

    /// <summary>
    /// Constant false, like PLS_RescanFolderLibsAtStartup below.
    /// </summary>
    public bool PLS_KeepPFPwithFolderLibs
    {
      get{ return false;}
    }

    public bool PLS_RescanFolderLibsAtStartup
    {
      get{ return false;}
    }

    /* ------- SONGDATABASE --------- */

    public string ConfigFileSongHistory
    {
      // Both song-history paths are constant empty strings, not derived from the profile name as
      // the layout paths are.
      get{ return string.Empty;}
    }
    public string GLOBAL_SongHistoryFilePath
    {
      get{ return string.Empty;}
    }

    /* ------- REMOTE LIBRARIES -------- */

    private bool m_remoteLib_allowTmpDataAccess = false;
    public bool RemoteLib_AllowTmpDataAccess
    {
      get { return this.m_remoteLib_allowTmpDataAccess; }
      set { _config.SetValue("REMOTELIBRARY_STREAMDATA", "TempPathAllowed", value); this.m_remoteLib_allowTmpDataAccess = value; }
    }

    /// <summary>
    /// Path.GetTempPath() is evaluated once, during construction. A stored TempPath replaces it on
    /// load.
    /// </summary>
    private string m_remoteLib_tmpPath = System.IO.Path.GetTempPath();
    public string RemoteLib_TmpPath
    {
      get { return this.m_remoteLib_tmpPath; }
      set { _config.SetValue("REMOTELIBRARY_STREAMDATA", "TempPath", value); this.m_remoteLib_tmpPath = value; }
    }

    /// <summary>
    /// Default 1024, stored and returned without a range check.
    /// </summary>
    private int m_remoteLib_tmpCacheSize = 1024;
    public int RemoteLib_TmpCacheSize
    {
      get { return this.m_remoteLib_tmpCacheSize; }
      set { _config.SetValue("REMOTELIBRARY_STREAMDATA", "TempPathCache", value); this.m_remoteLib_tmpCacheSize = value; }
    }

    /* -------- DATABASE SCHEDULERS AND PARAMETERS -------- */

    public bool KeepGlobalEntryStatistic
    {
      // Constant false, like the other fixed getters above.
      get{ return false;}
    }

    public int SCHEDULER_GlobalSongHistory
    {
      // Constant 0, with no key and no setter.
      get{ return 0;}
    }

    /* ------- LIST EDITOR ----------- */

    private bool m_listGenreAutoXREF = false;
    /// <summary>
    /// Each list-editor flag is saved in General under a key ending in AutoEdit, though its field
    /// name ends in AutoXREF. Only the key names matter for persistence, and LoadConfig uses the
    /// same seven keys.
    /// </summary>
    public bool ListGenreAutoEdit
    {
      get{ return m_listGenreAutoXREF;}
      set{ _config.SetValue("General","ListGenreAutoEdit",value);
        this.m_listGenreAutoXREF = value;}
    }
    private bool m_listGroupingAutoXREF = false;
    public bool ListGroupingAutoEdit
    {
      get{ return m_listGroupingAutoXREF;}
      set{ _config.SetValue("General","ListGroupingAutoEdit",value);
        this.m_listGroupingAutoXREF = value;}
    }
    private bool m_listMoodAutoXREF = false;
    public bool ListMoodAutoEdit
    {
      get{ return m_listMoodAutoXREF;}
      set{ _config.SetValue("General","ListMoodAutoEdit",value);
        this.m_listMoodAutoXREF = value;}
    }
    private bool m_listStyleAutoXREF = false;
    public bool ListStyleAutoEdit
    {
      get{ return m_listStyleAutoXREF;}
      set{ _config.SetValue("General","ListStyleAutoEdit",value);
        this.m_listStyleAutoXREF = value;}
    }
    private bool m_listEnergyAutoXREF = false;
    public bool ListEnergyAutoEdit
    {
      get{ return m_listEnergyAutoXREF;}
      set{ _config.SetValue("General","ListEnergyAutoEdit",value);
        this.m_listEnergyAutoXREF = value;}
    }
    private bool m_listCountryAutoXREF = false;
    public bool ListCountryAutoEdit
    {
      get{ return m_listCountryAutoXREF;}
      set{ _config.SetValue("General","ListCountryAutoEdit",value);
        this.m_listCountryAutoXREF = value;}
    }
    private bool m_listGenderAutoXREF = false;
    public bool ListGenderAutoEdit
    {
      get{ return m_listGenderAutoXREF;}
      set{ _config.SetValue("General","ListGenderAutoEdit",value);
        this.m_listGenderAutoXREF = value;}
    }

    /* -------- AUDIO ENGINE ----------------- */

    private int m_threads = 1;
    /// <summary>
    /// Audio engine numbers are stored and returned as given. Nothing here keeps BPMmin below
    /// BPMmax or requires periods to be positive.
    /// </summary>
    public int AUDIO_UpdateThreads
    {
      get{ return this.m_threads;}
      set{ _config.SetValue("AudioEngine","UpdateThreads", value); this.m_threads = value;}
    }

    private int m_bufferlength = 300;
    public int AUDIO_BufferLength
    {
      get{ return this.m_bufferlength;}
      set{ _config.SetValue("AudioEngine","BufferLength", value); this.m_bufferlength = value;}
    }
    private int m_updateperiod = 30;
    public int AUDIO_UpdatePeriod
    {
      get{ return this.m_updateperiod;}
      set{ _config.SetValue("AudioEngine","UpdatePeriod", value); this.m_updateperiod = value;}
    }
    private bool m_downmix = true;
    /// <summary>
    /// Stored under the dotted key Default.Downmix, as Default.ForceSpeakerAssignment is below.
    /// </summary>
    public bool AUDIO_Downmix
    {
      get{ return this.m_downmix;}
      set{ _config.SetValue("AudioEngine","Default.Downmix", value); this.m_downmix = value;}
    }
    private int m_formatverify = 65536;
    public int AUDIO_ConfigFormatVerify
    {
      get{ return this.m_formatverify;}
      set{ _config.SetValue("AudioEngine","ConfigFormatVerify", value); this.m_formatverify = value;}
    }
    private int m_loadToMemoryLimitPlayer = 52428800;
    public int AUDIO_LoadToMemoryLimitPlayer
    {
      get{ return this.m_loadToMemoryLimitPlayer;}
      set{ _config.SetValue("AudioEngine","LoadToMemoryLimitPlayer", value); this.m_loadToMemoryLimitPlayer = value;}
    }
    private bool m_forcespeaker = false;
    public bool AUDIO_ForceSpeakerAssignment
    {
      get{ return this.m_forcespeaker;}
      set{ _config.SetValue("AudioEngine","Default.ForceSpeakerAssignment", value); this.m_forcespeaker = value;}
    }
    private bool m_useasyncdecoder = false;
    public bool AUDIO_UseAsyncWMDecoder
    {
      get{ return this.m_useasyncdecoder;}
      set{ _config.SetValue("AudioEngine","UseAsyncWMDecoder", value); this.m_useasyncdecoder = value;}
    }
    private int m_bpmmin = 70;
    public int AUDIO_BPMmin
    {
      get{ return this.m_bpmmin;}
      set{ _config.SetValue("AudioEngine","BPMmin", value); this.m_bpmmin = value;}
    }
    private int m_bpmmax = 180;
    public int AUDIO_BPMmax
    {
      get{ return this.m_bpmmax;}
      set{ _config.SetValue("AudioEngine","BPMmax", value); this.m_bpmmax = value;}
    }
    private int m_bpmperiod = 3;
    public int AUDIO_BPMPeriod
    {
      get{ return this.m_bpmperiod;}
      set{ _config.SetValue("AudioEngine","BPMPeriod", value); this.m_bpmperiod = value;}
    }

    private bool m_detectbeats = false;
    public bool AUDIO_DetectBeats
    {
      get{ return this.m_detectbeats;}
      set{ _config.SetValue("AudioEngine","DetectBeats", value); this.m_detectbeats = value;}
    }

    /* -------- Explorer Columns Size Prefs ---- */

    private bool m_EXPLORER_autowidth = true;
    /// <summary>
    /// The only setting in the Explorer section.
    /// </summary>
    public bool EXPLORER_AutoWidth
    {
      get{ return this.m_EXPLORER_autowidth;}
      set{ _config.SetValue("Explorer", "AutoWidth", value); this.m_EXPLORER_autowidth = value;}
    }

    /* ------- LIBRARY WRITE PLAYLISTS ------- */
    
    private bool m_PLS_CreateBackup = false;
    public bool PLS_CreateBackup
    {
      get{ return this.m_PLS_CreateBackup;}
      set{ _config.SetValue("LibPlaylistFilesWrite", "CreateBackup", value); this.m_PLS_CreateBackup = value;}
    }
    
    private bool m_PLS_SaveUNCPaths = false;
    public bool PLS_SaveUNCPaths
    {
      get{ return this.m_PLS_SaveUNCPaths;}
      set{ _config.SetValue("LibPlaylistFilesWrite", "SaveUNCPaths", value); this.m_PLS_SaveUNCPaths = value;}
    }
    
    private bool m_PLS_SaveAbsolutePaths = false;
    public bool PLS_SaveAbsolutePaths
    {
      get{ return this.m_PLS_SaveAbsolutePaths;}
      set{ _config.SetValue("LibPlaylistFilesWrite", "SaveAbsolutePaths", value); this.m_PLS_SaveAbsolutePaths = value;}
    }
    
    private bool m_PLS_PFPLoadRecursive = false;
    public bool PLS_PFPLoadRecursive
    {
      get{ return this.m_PLS_PFPLoadRecursive;}
      set{ _config.SetValue("LibPlaylistFilesWrite", "PFPLoadRecursive", value); this.m_PLS_PFPLoadRecursive = value;}
    }

    /// <summary>
    /// The only playlist flag here that defaults to true.
    /// </summary>
    private bool m_PLS_PFPSaveTAGData = true;
    public bool PLS_PFPSaveTAGData
    {
      get{ return this.m_PLS_PFPSaveTAGData;}
      set{ _config.SetValue("LibPlaylistFilesWrite", "PFPSaveTAGData", value); this.m_PLS_PFPSaveTAGData = value;}
    }
    
    private bool m_PLS_M3ULoadRecursive = false;
    public bool PLS_M3ULoadRecursive
    {
      get{ return this.m_PLS_M3ULoadRecursive;}
      set{ _config.SetValue("LibPlaylistFilesWrite", "M3ULoadRecursive", value); this.m_PLS_M3ULoadRecursive = value;}
    }
    
    private bool m_PLS_PLSLoadRecursive = false;
    public bool PLS_PLSLoadRecursive
    {
      get{ return this.m_PLS_PLSLoadRecursive;}
      set{ _config.SetValue("LibPlaylistFilesWrite", "PLSLoadRecursive", value); this.m_PLS_PLSLoadRecursive = value;}
    }

    private bool m_PLS_M3UForceUTF8 = false;
    public bool PLS_M3UForceUTF8
    {
      get { return this.m_PLS_M3UForceUTF8; }
      set { _config.SetValue("LibPlaylistFilesWrite", "M3UForceUTF8", value); this.m_PLS_M3UForceUTF8 = value;}
    }

    private bool m_PLS_M3UUseMacStyle = false;
    public bool PLS_M3UUseMacStyle
    {
      get { return this.m_PLS_M3UUseMacStyle; }
      set { _config.SetValue("LibPlaylistFilesWrite", "M3UUseMacStyle", value); this.m_PLS_M3UUseMacStyle = value;}
    }

    private bool m_PLS_PLSForceUTF8 = false;
    public bool PLS_PLSForceUTF8
    {
      get { return this.m_PLS_PLSForceUTF8; }
      set { _config.SetValue("LibPlaylistFilesWrite", "PLSForceUTF8", value); this.m_PLS_PLSForceUTF8 = value;}
    }
    
    private bool m_PLS_ASXLoadRecursive = false;
    public bool PLS_ASXLoadRecursive
    {
      get{ return this.m_PLS_ASXLoadRecursive;}
      set{ _config.SetValue("LibPlaylistFilesWrite", "ASXLoadRecursive", value); this.m_PLS_ASXLoadRecursive = value;}
    }
    
    private bool m_PLS_XMLLoadRecursive = false;
    public bool PLS_XMLLoadRecursive
    {
      get{ return this.m_PLS_XMLLoadRecursive;}
      set{ _config.SetValue("LibPlaylistFilesWrite", "XMLLoadRecursive", value); this.m_PLS_XMLLoadRecursive = value;}
    }
    
    private bool m_PLS_SMILLoadRecursive = false;
    public bool PLS_SMILLoadRecursive
    {
      get{ return this.m_PLS_SMILLoadRecursive;}
      set{ _config.SetValue("LibPlaylistFilesWrite", "SMILLoadRecursive", value); this.m_PLS_SMILLoadRecursive = value;}
    }

    /* ------- PLAYER ------- */
    
    private bool m_PLAYER_calcBPMafterLoading = true;
    public bool PLAYER_CalcBPMAfterLoading
    {
      get{ return this.m_PLAYER_calcBPMafterLoading;}
      set{ _config.SetValue("Player", "CalcBPMAfterLoading", value); this.m_PLAYER_calcBPMafterLoading = value;}
    }
    
    private bool m_PLAYER_autoCalcBPM = true;
    public bool PLAYER_AutoCalcBPM
    {
      get{ return this.m_PLAYER_autoCalcBPM;}
      set{ _config.SetValue("Player", "AutoCalcBPM", value); this.m_PLAYER_autoCalcBPM = value;}
    }
    
    private bool m_PLAYER_autoSaveBPM = true;
    public bool PLAYER_AutoSaveBPM
    {
      get{ return this.m_PLAYER_autoSaveBPM;}
      set{ _config.SetValue("Player", "AutoSaveBPM", value); this.m_PLAYER_autoSaveBPM = value;}
    }
    
    private int m_PLAYER_waveForm = 3;
    public int PLAYER_WaveForm
    {
      get{ return this.m_PLAYER_waveForm;}
      set{ _config.SetValue("Player", "WaveForm", value); this.m_PLAYER_waveForm = value;}
    }

    private int m_PLAYER_waveFormLimit = 1800;
    public int PLAYER_WaveFormLimit
    {
      get { return this.m_PLAYER_waveFormLimit; }
      set { _config.SetValue("Player", "WaveFormLimit", value); this.m_PLAYER_waveFormLimit = value; }
    }

    private bool m_PLAYER_simpleWaveForm = false;
    public bool PLAYER_SimpleWaveForm
    {
      get{ return this.m_PLAYER_simpleWaveForm;}
      set{ _config.SetValue("Player", "SimpleWaveForm", value); this.m_PLAYER_simpleWaveForm = value;}
    }

    private bool m_PLAYER_SmartWaveZoom = true;
    public bool PLAYER_SmartWaveZoom
    {
      get { return this.m_PLAYER_SmartWaveZoom; }        
      set { _config.SetValue("Player", "SmartWaveZoom", value); this.m_PLAYER_SmartWaveZoom = value; }        
    }

    private float m_PLAYER_defaultZoomDistance = 20;
    public float PLAYER_DefaultZoomDistance
    {
      get { return this.m_PLAYER_defaultZoomDistance; }
      // Widened to double for storage, matching the double read and float cast in LoadConfig.
      set { _config.SetValue("Player", "DefaultZoomDistance", (double)value); this.m_PLAYER_defaultZoomDistance = value; }
    }
    
    /// <summary>
    /// Without an initializer, this holds the enum's zero value until LoadConfig or the setter
    /// assigns it.
    /// </summary>
    private ReplayGainMode m_ReplayGainMode;
    public ReplayGainMode ReplayGainMode
    {
      get{ return this.m_ReplayGainMode;}
      // Stored as an int and read back with a cast in LoadConfig.
      set{ _config.SetValue("AudioEngine","ReplayGainMode",(int)value); this.m_ReplayGainMode = value;}
    }
    
    private bool m_ReplayGainAutoCalc = false;
    public bool ReplayGainAutoCalc
    {
      get{ return this.m_ReplayGainAutoCalc;}
      set{ _config.SetValue("AudioEngine","ReplayGainAutoCalc",value); this.m_ReplayGainAutoCalc = value;}
    }
    private bool m_ReplayGainWithACPD = false;
    public bool ReplayGainWithACPD
    {
      get{ return this.m_ReplayGainWithACPD;}
      set{ _config.SetValue("AudioEngine","ReplayGainWithACPD",value); this.m_ReplayGainWithACPD = value;}
    }
    
    private double m_ReplayGainDefault = -6;
    public double ReplayGainDefault
    {
      get{ return this.m_ReplayGainDefault;}
      // Clamped into -60..0 before it is saved and kept: 3 becomes 0, -75 becomes -60, and -6
      // stays -6. The clamped value, not the input, is written to the profile.
      set{ if(value>0)value = 0; else if (value<-60) value = -60;
        _config.SetValue("AudioEngine","ReplayGainDefault",value); this.m_ReplayGainDefault = value;}
    }
    
    private float m_ReplayGainMaximum = 0.500f;
    public float ReplayGainMaximum
    {
      get{ return this.m_ReplayGainMaximum;}
      // Clamped into 0..1 the same way: 1.2 becomes 1, -0.1 becomes 0, and the default 0.5 passes
      // unchanged.
      set{ if(value>1)value = 1; else if (value<0) value = 0;
        _config.SetValue("AudioEngine","ReplayGainMaximum",value); this.m_ReplayGainMaximum = value;}
    }

    private bool m_mixer_showusedonly = false;
    public bool Mixer_ShowUsedOnly
    {
      get { return this.m_mixer_showusedonly; }
      set { _config.SetValue("General", "Mixer.ShowUsedOnly", value); this.m_mixer_showusedonly = value; }
    }

    /* ------- AUDIO ENGINE ----------- */

    private string m_OutputConfigString = string.Empty;
    /// <summary>
    /// Kept as one opaque string under AudioEngine/OutputConfig; this class never parses it.
    /// </summary>
    public string OutputConfigString
    {
      get{ return this.m_OutputConfigString;}
      set{ _config.SetValue("AudioEngine","OutputConfig", value); this.m_OutputConfigString = value;}
    }

    /* ------- DJ MIXING --------- */
    
    private double m_autoCueInDB = -24;
    /// <summary>
    /// The cue and next thresholds default to the negative values -24, -36 and -9. No sign or range
    /// check is applied on set or load.
    /// </summary>
    public double MIXING_AutoCueInDB
    {
      get{ return this.m_autoCueInDB;}
      set{ _config.SetValue("DJMixing","AutoCueInDB", value); this.m_autoCueInDB = value;}
    }
    private double m_autoCueOutDB = -36;
    public double MIXING_AutoCueOutDB
    {
      get{ return this.m_autoCueOutDB;}
      set{ _config.SetValue("DJMixing","AutoCueOutDB", value); this.m_autoCueOutDB = value;}
    }
    private double m_autoNextDB = -9;
    public double MIXING_AutoNextDB
    {
      get{ return this.m_autoNextDB;}
      set{ _config.SetValue("DJMixing","AutoNextDB", value); this.m_autoNextDB = value;}
    }
    private bool m_autoNextPriority = false;
    public bool MIXING_AutoNextPriority
    {
      get{ return this.m_autoNextPriority;}
      set{ _config.SetValue("DJMixing","AutoNextPriority", value); this.m_autoNextPriority = value;}
    }
    /// <summary>
    /// Fade lengths come in Min/Max pairs, and nothing keeps each Min at or below its Max.
    /// </summary>
    private int m_autoFadeOutLengthMin = 2500;
    public int MIXING_AutoFadeOutLengthMin
    {
      get{ return this.m_autoFadeOutLengthMin;}
      set{ _config.SetValue("DJMixing","AutoFadeOutLengthMin", value); this.m_autoFadeOutLengthMin = value;}
    }
    private int m_autoFadeOutLengthMax = 6000;
    public int MIXING_AutoFadeOutLengthMax
    {
      get{ return this.m_autoFadeOutLengthMax;}
      set{ _config.SetValue("DJMixing","AutoFadeOutLengthMax", value); this.m_autoFadeOutLengthMax = value;}
    }
    private int m_autoFadeInLengthMin = 10;
    public int MIXING_AutoFadeInLengthMin
    {
      get{ return this.m_autoFadeInLengthMin;}
      set{ _config.SetValue("DJMixing","AutoFadeInLengthMin", value); this.m_autoFadeInLengthMin = value;}
    }
    private int m_autoFadeInLengthMax = 50;
    public int MIXING_AutoFadeInLengthMax
    {
      get{ return this.m_autoFadeInLengthMax;}
      set{ _config.SetValue("DJMixing","AutoFadeInLengthMax", value); this.m_autoFadeInLengthMax = value;}
    }
    private int m_autoMixDelayTime = 1500;
    public int MIXING_AutoMixDelayTime
    {
      get{ return this.m_autoMixDelayTime;}
      set{ _config.SetValue("DJMixing","AutoMixDelayTime", value); this.m_autoMixDelayTime = value;}
    }
    
    private int m_manualFadeOutLength = 5000;
    public int MIXING_ManualFadeOutLength
    {
      get{ return this.m_manualFadeOutLength;}
      set{ _config.SetValue("DJMixing","ManualFadeOutLength", value); this.m_manualFadeOutLength = value;}
    }
    private int m_manualFadeInLength = 1000;
    public int MIXING_ManualFadeInLength
    {
      get{ return this.m_manualFadeInLength;}
      set{ _config.SetValue("DJMixing","ManualFadeInLength", value); this.m_manualFadeInLength = value;}
    }
    private int m_manualMixDelayTime = 1500;
    public int MIXING_ManualMixDelayTime
    {
      get{ return this.m_manualMixDelayTime;}
      set{ _config.SetValue("DJMixing","ManualMixDelayTime", value); this.m_manualMixDelayTime = value;}
    }
    
    private int m_adjustmentDelay;
    public int MIXING_AdjustmentDelay
    {
      get{ return this.m_adjustmentDelay;}
      set{ _config.SetValue("DJMixing","AdjustmentDelay", value); this.m_adjustmentDelay = value;}
    }
    
    private int m_noFadingTrackLength = 20;
    public int MIXING_NoFadingTrackLength
    {
      get{ return this.m_noFadingTrackLength;}
      set{ _config.SetValue("DJMixing","NoFadingTrackLength", value); this.m_noFadingTrackLength = value;}
    }
    
    private int m_hookFadeInLength = 1000;
    public int MIXING_HookFadeInLength
    {
      get{ return this.m_hookFadeInLength;}
      set{ _config.SetValue("DJMixing","HookFadeInLength", value); this.m_hookFadeInLength = value;}
    }
    private int m_hookFadeOutLength = 1000;
    public int MIXING_HookFadeOutLength
    {
      get{ return this.m_hookFadeOutLength;}
      set{ _config.SetValue("DJMixing","HookFadeOutLength", value); this.m_hookFadeOutLength = value;}
    }
    private string m_hookOpener = string.Empty;
    public string MIXING_HookOpener
    {
      get{ return this.m_hookOpener;}
      set{ _config.SetValue("DJMixing","HookOpener", value); this.m_hookOpener = value;}
    }
    /// <summary>
    /// The opener, separator and closer are free text, empty by default. The HookSeperator key
    /// keeps that spelling, and LoadConfig reads the same key.
    /// </summary>
    private string m_hookSeperator = string.Empty;
    public string MIXING_HookSeperator
    {
      get{ return this.m_hookSeperator;}
      set{ _config.SetValue("DJMixing","HookSeperator", value); this.m_hookSeperator = value;}
    }
    private string m_hookCloser = string.Empty;
    public string MIXING_HookCloser
    {
      get{ return this.m_hookCloser;}
      set{ _config.SetValue("DJMixing","HookCloser", value); this.m_hookCloser = value;}
    }
    private int m_hookMixTime = 800;
    public int MIXING_HookMixTime
    {
      get{ return this.m_hookMixTime;}
      set{ _config.SetValue("DJMixing","HookMixTime", value); this.m_hookMixTime = value;}
    }

    /* -------- ACPD ------- */

    private bool m_ACPDPlayer = false;
    /// <summary>
    /// Stored as DJMixing/Player, a key unrelated to the Player section used by the PLAYER_
    /// properties.
    /// </summary>
    public bool ACPD_Player
    {
      get{ return this.m_ACPDPlayer;}
      set{ _config.SetValue("DJMixing", "Player", value); this.m_ACPDPlayer = value;}
    }

    private string[] m_ACPDTracktypeFilter = null;
    /// <summary>
    /// Same storage rule as Export_TracktypeFilter: joined with commas on save, split on commas or
    /// semicolons on load, and null saved as an empty string.
    /// </summary>
    public string[] ACPD_TracktypeFilter
    {
      get { return this.m_ACPDTracktypeFilter; }
      set
      {
        string buff = string.Empty; if(value!=null) buff = String.Join(",",value);
        _config.SetValue("DJMixing","TracktypeFilter", buff);
        this.m_ACPDTracktypeFilter = value;
      }
    }

    /* -------- Web Researches -------- */

    private List<WebResearchEntry> _webResearchEntries = new List<WebResearchEntry>();

    /// <summary>
    /// Returns a new list holding the same entry objects. Reordering or removing items in the
    /// result does not change this object's list, but editing an entry's SearchUrl changes the
    /// shared entry.
    /// </summary>
    public List<WebResearchEntry> GetAllWebResearchEntries()
    {
      List<WebResearchEntry> entries = new List<WebResearchEntry>();
      foreach (WebResearchEntry wre in this._webResearchEntries)
      {
        try { entries.Add(wre); } catch { }
      }
      return entries;
    }
    /// <summary>
    /// Finds the first entry whose ProviderName equals the name exactly, case-sensitive. Null,
    /// empty or unknown names return null, and if duplicates were added only the first is ever
    /// found.
    /// </summary>
    public WebResearchEntry GetWebResearchEntry(string providerName)
    {
      if (string.IsNullOrEmpty(providerName))
        return null;
      return this._webResearchEntries.Find(delegate(WebResearchEntry wre) { return wre.ProviderName == providerName; });
    }
    /// <summary>
    /// Appends without checking for an existing provider of the same name; SetWebResearchEntry is
    /// the path that avoids duplicates. Like every list change here, this stays in memory until
    /// SaveWebResearchEntries runs.
    /// </summary>
    public void AddWebResearchEntry(WebResearchEntry webResearchEntry)
    {
      if (webResearchEntry == null)
        return;
      this._webResearchEntries.Add(webResearchEntry);
    }
    /// <summary>
    /// Removes only the first entry with that name; an unknown name does nothing.
    /// </summary>
    public void RemoveWebResearchEntry(string providerName)
    {
      if (string.IsNullOrEmpty(providerName))
        return;
      WebResearchEntry wre = this.GetWebResearchEntry(providerName);
      if (wre != null)
        this._webResearchEntries.Remove(wre);
    }
    /// <summary>
    /// Updates or creates an entry and returns it. An existing entry keeps its URL when searchUrl
    /// is null or empty. A new entry is created with whatever URL is given, even an empty one, and
    /// SaveWebResearchEntries skips such an entry.
    /// </summary>
    public WebResearchEntry SetWebResearchEntry(string providerName, string searchUrl)
    {
      if (string.IsNullOrEmpty(providerName))
        return null;
      WebResearchEntry wre = this.GetWebResearchEntry(providerName);
      if (wre == null)
      {
        wre = new WebResearchEntry(providerName, searchUrl);
        this.AddWebResearchEntry(wre);
      }
      else if (!string.IsNullOrEmpty(searchUrl))
        wre.SearchUrl = searchUrl;
      return wre;
    }
    /// <summary>
    /// Swaps the entry with the one before it. IndexOf gives -1 for an entry not in the list and 0
    /// for the first entry, and both fail the idx &gt; 0 test, so nothing moves.
    /// </summary>
    public void WebResearchMoveUp(WebResearchEntry entry)
    {
      if (entry == null) return;
      int idx = this._webResearchEntries.IndexOf(entry);
      if (idx > 0)
      {
        this._webResearchEntries.RemoveAt(idx);
        this._webResearchEntries.Insert(idx - 1, entry);
      }
    }
    /// <summary>
    /// Mirror of WebResearchMoveUp: with [A, B, C], moving A down gives [B, A, C]. The last entry
    /// and entries not in the list (index -1) stay put.
    /// </summary>
    public void WebResearchMoveDown(WebResearchEntry entry)
    {
      if (entry == null) return;
      int idx = this._webResearchEntries.IndexOf(entry);
      if (idx < (this._webResearchEntries.Count - 1) && idx >= 0)
      {
        this._webResearchEntries.RemoveAt(idx);
        this._webResearchEntries.Insert(idx + 1, entry);
      }
    }

    /// <summary>
    /// Rebuilds the provider list from the WEBRESEARCH section, where each entry name is the
    /// provider name and its value the search URL. Entries with empty values are skipped, and an
    /// exception while reading one entry skips only that entry.
    /// </summary>
    public void LoadWebResearchEntries()
    {
      this._webResearchEntries.Clear();
      if (this._config.HasSection("WEBRESEARCH"))
      {
        string[] entries = this._config.GetEntryNames("WEBRESEARCH");
        if (entries != null)
        {
          foreach (string wre in entries)
          {
            try
            {
              string searchUri = this._config.GetValue("WEBRESEARCH", wre, string.Empty);
              if (!string.IsNullOrEmpty(searchUri))
                this.AddWebResearchEntry(new WebResearchEntry(wre, searchUri));
            }
            catch { /* skip invalid entry */ }
          }
        }
      }
      // falls die config in dieser Version das erste Mal geladen wird
      if (this._webResearchEntries.Count == 0)
      {
        // These ten providers are added, in this order, whenever nothing usable was loaded,
        // whether the section is missing or all its values are empty. Their URLs carry {TITLE} and
        // {ARTIST} tokens. "DuckDuckGo" matches the initial m_webResearchDefault, so
        // GetDefaultWebResearch finds an entry on a fresh profile. They reach the profile only
        // when SaveWebResearchEntries is called.
        this.AddWebResearchEntry(new WebResearchEntry("Bing", "https://www.bing.com/search?q={TITLE} {ARTIST}+lrc+OR+lyrics"));
        this.AddWebResearchEntry(new WebResearchEntry("Bing-LRC", "https://www.bing.com/search?q=filetype:lrc {TITLE} {ARTIST}"));
        this.AddWebResearchEntry(new WebResearchEntry("Bing-TXT", "https://www.bing.com/search?q=filetype:txt {TITLE} {ARTIST}"));
        this.AddWebResearchEntry(new WebResearchEntry("Bing-Video", "https://www.bing.com/videos/search?q={TITLE} {ARTIST}+lyrics+-cifra -versuri+-riprodurre+-testi %22music industri association%22"));
        this.AddWebResearchEntry(new WebResearchEntry("DuckDuckGo", "https://duckduckgo.com/?q={TITLE} {ARTIST} lrc OR lyrics"));
        this.AddWebResearchEntry(new WebResearchEntry("DuckDuckGo-LRC", "https://duckduckgo.com/?q=filetype:lrc {TITLE} {ARTIST}"));
        this.AddWebResearchEntry(new WebResearchEntry("DuckDuckGo-TXT", "https://duckduckgo.com/?q=filetype:txt {TITLE} {ARTIST}"));
        this.AddWebResearchEntry(new WebResearchEntry("DDG-Video", "https://duckduckgo.com/?q={TITLE} {ARTIST} music video+-cifra -versuri+-riprodurre+-testi"));
        this.AddWebResearchEntry(new WebResearchEntry("Google", "https://www.google.com/search?q={TITLE} {ARTIST}+lrc OR lyrics"));
        this.AddWebResearchEntry(new WebResearchEntry("Yahoo", "https://search.yahoo.com/search;?p={TITLE} {ARTIST}+lrc+OR+lyrics"));
      }
    }
    /// <summary>
    /// Writes the in-memory list back as the whole WEBRESEARCH section, in list order. This is the
    /// only place where additions, removals and reordering are persisted.
    /// </summary>
    public void SaveWebResearchEntries()
    {
      // BeginSave and EndSave bracket the batch of writes. Every exception inside is caught, so
      // EndSave is reached once BeginSave has returned.
      this._config.BeginSave();
      try
      {
        // Removing the section first drops providers deleted from the list; otherwise their old
        // keys would be read back on the next load.
        this._config.RemoveSection("WEBRESEARCH");
        foreach (WebResearchEntry wre in this._webResearchEntries)
        {
          try
          {
            // Entries with an empty URL are left out, matching the load rule that skips empty
            // values.
            if (!string.IsNullOrEmpty(wre.SearchUrl))
              this._config.SetValue("WEBRESEARCH", wre.ProviderName, wre.SearchUrl);
          }
          catch { /* skip */ }
        }
      }
      catch { /* silently fail */ }
      this._config.EndSave();
    }
    public WebResearchEntry GetDefaultWebResearch()
    {
      // Resolves the stored default name against the current list. Returns null if that provider
      // has been removed or was never present.
      return this.GetWebResearchEntry(this.m_webResearchDefault);
    }
    private string m_webResearchDefault = "DuckDuckGo";
    public string WebResearchDefault
    {
      get { return this.m_webResearchDefault; }
      // Only the name is saved, and it is not checked against the provider list, so a name with no
      // entry makes GetDefaultWebResearch return null.
      set { _config.SetValue("General", "WebResearchDefault", value); this.m_webResearchDefault = value; }
    }
  }
}
