/*
 * Hosts a media player window built on DevExpress controls and the BASS audio library. The
 * constructor sets field defaults, builds the controls and applies saved settings. It then creates
 * a decoding BASS mixer stream with one effect on it, adds that stream as a source of Output, and
 * reads the command line. When the form loads, it records the screen DPI, registers itself as the
 * runtime's current player and opens either the file named on the command line or one picked in a
 * dialog, passing it to LoadEntry. Static helpers build the user data folder and config file path
 * from the assembly's major.minor version.
 */
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraNavBar;
using DevExpress.XtraRichEdit.Model;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using ProppFrexx.UI;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;
using System.Windows.Forms;
using System.Text;
using Un4seen.Bass;
using Un4seen.Bass.Misc;
using Un4seen.Bass.AddOn.Fx;
using Un4seen.Bass.AddOn.Mix;
using Un4seen.BassAsio;
using System.IO.IsolatedStorage;
using System.Security;
using System.Security.Permissions;
using System.Security.Policy;
using Color = System.Drawing.Color;
using DevExpress.Skins;
using BASS_NFX;
using Un4seen.Bass.AddOn.Nfx;
using System.IO;
using System.Runtime.CompilerServices;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using Audio.Runtime;
using Localization;
namespace ProppFrexx
{
    using FloatBPMProc = EasyBPMProc;
    public partial class PFLPlayer : XtraForm
    {
        /// <summary>
        /// Effect type passed to Bass.BASS_ChannelSetFX in the constructor, cast to BASSFXType
        /// there because it is given as a plain number.
        /// </summary>
        private const int NfxResamplerFxType = 0x20420;

        public static readonly Version INTERNALVERSION = typeof(PFLPlayer).Assembly.GetName().Version;
        public static string COPYRIGHTSTRING;
        /// <summary>
        /// Starts empty and is filled from the first command-line option. The file dialog in the
        /// load and open handlers replaces it.
        /// </summary>
        string filePath;
        /// <summary>
        /// Starts true and is cleared only when the NOAUTOPLAY switch appears on the command line.
        /// </summary>
        bool autoStart;
        GCHandle gcHandle;
        int positionCounter;
        int loadCount;
        internal int ChannelHandle;
        /// <summary>
        /// Holds the handle returned by BassMix.BASS_Mixer_StreamCreate, or 0 if creating the mixer
        /// failed.
        /// </summary>
        int mixerHandle;
        int streamHandle;
        /// <summary>
        /// Set to the same handle as mixerHandle; this is the handle handed to
        /// Output.AddMixerSource.
        /// </summary>
        int sourceHandle;
        int renderCounter;
        float playbackRate;
        int fadeInFxHandle;
        int channelCount;
        BASS_CHANNELINFO channelInfo;
        long beatLength;
        long cueMinLength;
        int elapsedTicks;
        /// <summary>
        /// FloatBPMProc is the alias declared above for EasyBPMProc.
        /// </summary>
        FloatBPMProc bpmProc;
        /// <summary>
        /// Kept in a field so the delegate stays reachable for the form's lifetime; a delegate that
        /// native BASS code calls back must not be collected while BASS still holds it.
        /// </summary>
        SYNCPROC syncProc;
        PlayerSyncProc playerSyncProc;
        bool isSeeking;
        bool isResetting;
        /// <summary>
        /// Together with _what and hasPendingChanges, decides whether opening another file first
        /// asks to apply unsaved changes. Any value other than None counts as pending.
        /// </summary>
        internal SaveMetaDataType MetaSaveType;
        Bitmap PreviewBitmap;
        BASSTimer fastTimer;
        BASSTimer jogTimer;
        public bool _isHighDPI;
        PlayerStatus playerState;
        internal string CurrentTitle;
        OutputMixer mixer;
        float leftLevel;
        float panLevel;
        bool isReady;
        TempoModeType tempoMode;
        float baseTempo;
        float pitchValue;
        bool autoCalcEnabled;
        bool isWaveVisible;
        int displayMode;
        /// <summary>
        /// Cleared when the form loads and checked before another file is opened.
        /// </summary>
        bool hasPendingChanges;
        MediaEntry currentMedia;
        WaveForm waveForm;
        long cueStart;
        DateTime loopStart;
        DateTime loopEnd;
        long markerA;
        long markerB;
        long markerC;
        long markerD;
        /// <summary>
        /// This one, syncMaxPos, waveMinPos, waveMaxPos and lastPosition all start at long.MaxValue
        /// in the constructor.
        /// </summary>
        long syncMinPos;
        long syncMaxPos;
        long waveMinPos;
        long waveMaxPos;
        bool isLoopEnabled;
        bool isDirty;
        int scrollOffset;
        int hoverIndex;
        CuePoint cuePoint;
        bool cueInArmed;
        System.Collections.Generic.List<int> cueIndexes;
        bool isPlayingCue;
        bool isRepeat;
        int fxChannelHandle;
        BASS_NFX_PLM plmEffect;
        float[] spectrumBuffer;
        int[] spectrumIndices;
        /// <summary>
        /// These two are the only volatile fields. A write on one thread is seen by reads on other
        /// threads without a lock.
        /// </summary>
        volatile bool isStopping;
        volatile bool isPausing;
        bool isFadeIn;
        bool dragSeekActive;
        long bufferStart;
        long bufferEnd;
        long lastPosition;
        Bitmap ThumbnailBitmap;
        double defaultZoomSeconds;
        double windowSeconds;
        bool isScrubbing;
        int selectedCue;
        long selectionStart;
        int dragIndex;
        double bytesPerPixel;
        long syncPosition;
        int hoverCue;
        bool isEnabled;
        bool isDragging;
        Rectangle dragRectangle;
        Point mouseDownPoint;
        WaveFormHitTest currentHitTest;
        string lastStatusText;
        string lastMessage;
        int dragMode;
        internal double SpeedFactor;
        double[] levelHistory;
        bool isLevelAvailable;
        DateTime lastUpdate;
        int fadeSteps;
        int fadeIndex;
        Dictionary<int, SyncEvent> syncEvents;
        long cueCursor;
        long nextSyncTime;
        bool isSyncArmed;
        SyncEvent activeSync;
        bool isMuted;
        float peakLeft;
        float peakRight;
        float rmsLevel;
        private BASSFXReverse lastDirection;
        float reverbMix;
        int reverbPreset;
        private Visuals spectrumVisuals;
        int overlayMode;
        int visualSize;
        DSP_Resampler resampler;
        Bitmap IconBitmap;
        int thumbSize;
        public SaveMetaDataType _what;
        System.ComponentModel.IContainer components;
        AVFader volumeFader;
        JogWheel jogWheel;
        DigitalClock clockDisplay;
        LabelControl elapsedLabel;
        LabelControl totalLabel;
        LabelControl timeLabel;
        LabelControl artistLabel;
        LabelControl bpmLabel;
        LabelControl keyLabel;
        LabelControl statusLabel2;
        DigitalClock remainingClock;
        LabelControl timeLabel2;
        System.Windows.Forms.Timer animationTimer;
        SimpleButton cueInButton;
        SimpleButton pauseButton;
        SimpleButton outroButton;
        SimpleButton ejectButton;
        SimpleButton nextButton;
        SimpleButton ejectButton2;
        SimpleButton cueOutButton;
        SimpleButton cueButton;
        LabelControl infoLabel;
        PictureBox coverPicture;
        PanelControl bottomPanel;
        SimpleButton fullLevelButton;
        LabelControl headerLabel;
        BarManager barManager;
        BarDockControl dockTop;
        BarDockControl dockBottom;
        BarDockControl dockLeft;
        BarDockControl dockRight;
        BarButtonItem ctrlAltBItem;
        PopupMenu fileMenu;
        ImageCollection iconImages;
        internal DigitalNumber BpmDisplay;
        PopupMenu viewMenu;
        BarButtonItem resetItem;
        BarCheckItem showWaveItem;
        BarCheckItem smartZoomItem;
        BarCheckItem autoBpmItem;
        BarCheckItem coverTagItem;
        BarEditItem volumeEditItem;
        RepositoryItemSpinEdit volumeRepository;
        PeakMeter leftMeter;
        PeakMeter rightMeter;
        PeakMeter centerMeter;
        GroupControl infoGroup;
        ComboBoxEdit modeCombo;
        CheckEdit autoCheck;
        ComboBoxEdit deviceCombo;
        LabelControl deviceLabel;
        LabelControl volumeLabel;
        PopupMenu contextMenu;
        BarButtonItem addVolumePointItem;
        BarButtonItem removeTagItem;
        BarButtonItem saveTagItem;
        LabelControl fileLabel;
        LabelControl sizeLabel;
        BarButtonItem copyItem;
        BarButtonItem ctrlAltPItem;
        BarButtonItem altShiftPItem;
        GlassButton glassPlayButton;
        GlassButton cueButton2;
        ProgressHScrollBar progressBar;
        BarEditItem cueInEditItem;
        RepositoryItemTextEdit progressRepository;
        BarEditItem fullLevelEditItem;
        RepositoryItemTextEdit searchRepository;
        BarEditItem rampEditItem;
        BarEditItem filterEditItem;
        RepositoryItemTextEdit filterRepository;
        BarEditItem fadeOutEditItem;
        RepositoryItemTextEdit rateRepository;
        BarEditItem nextEditItem;
        RepositoryItemTextEdit tempoRepository;
        BarEditItem cueOutEditItem;
        RepositoryItemTextEdit pitchRepository;
        BarButtonItem helpItem;
        BarButtonItem EditTagsButton;
        PopupMenu contextMenu2;
        BarSubItem fileSubMenu;
        BarSubItem editSubMenu;
        BarSubItem toolsSubMenu;
        BarSubItem volumeMenuItem;
        PopupMenu listMenu;
        BarButtonItem clearListItem;
        BarCheckItem showListItem;
        BarCheckItem repeatItem;
        BarCheckItem shuffleItem;
        BarSubItem clearVolumeMenuItem;
        BarSubItem playlistSubItem;
        BarEditItem balanceEditItem;
        RepositoryItemTrackBar balanceRepository;
        BarEditItem gainEditItem;
        RepositoryItemTrackBar gainRepository;
        BarStaticItem statusItem;
        BarButtonItem exitItem;
        internal LabelControl ClockLabel;
        RepositoryItemSpinEdit spinRepository;
        BarEditItem spinEditItem;
        RepositoryItemSpinEdit delayRepository;
        GlassButton glassNextButton;
        GlassButton glassPrevButton;
        GlassButton glassLoopButton;
        GlassButton glassCueButton;
        BarButtonItem exportItem;
        BarButtonItem analyzeItem;
        GlassButton glassEjectButton;
        PopupContainerEdit timePopupEdit;
        PopupContainerControl FilterPopup;
        BarEditItem ramp2EditItem;
        RepositoryItemTextEdit timeRepository;
        PlainProgressPainter plainProgress;
        PlainProgressPainter thinProgressPainter;
        RoundGlossPainter glossPainter;
        PlainBackgroundPainter backgroundPainter;
        PlainBorderPainter borderPainter;
        DualProgressBar dualProgressBar;
        RepositoryItemTextEdit dualRepository;
        PopupContainerControl PreviewPopup;
        LabelControl volumeTitleLabel;
        AVFader panFader;
        GlassButton glassMuteButton;
        LabelControl muteLabel;
        PopupContainerEdit folderPopupEdit;
        SimpleButton browseButton;
        PictureEdit PicturePreview;
        LabelControl nameLabel;
        LabelControl lengthLabel;
        LabelControl bitrateLabel;
        LabelControl channelsLabel;
        TreeListColumn nameColumn;
        TreeListColumn sizeColumn;
        SimpleButton addFolderButton;
        SimpleButton openFileButton;
        ImageCollection toolbarImages;
        ComboBoxEdit sourceCombo;
        ImageComboBoxEdit entryTypeCombo;
        XtraTabControl mainTabs;
        XtraTabPage generalTab;
        SimpleButton ClearButton;
        LabelControl pathLabel;
        LabelControl descLabel;
        LabelControl authorLabel;
        TextEdit producerText;
        TextEdit artistEdit;
        TextEdit albumEdit;
        SimpleButton SaveButton;
        LabelControl statusLabel;
        LabelControl genreLabel;
        ComboBoxEdit genreCombo;
        TokenEdit GenreTokens;
        LabelControl trackLabel;
        LabelControl discLabel;
        LabelControl commentLabel;
        LabelControl composerLabel;
        LabelControl copyrightLabel;
        LabelControl encoderLabel;
        LabelControl tagLabel;
        LabelControl languageLabel;
        TextEdit trackEdit;
        LabelControl discEditLabel;
        TextEdit discEdit;
        TextEdit trackText;
        LabelControl genreTitleLabel;
        LabelControl commentTitleLabel;
        TextEdit commentEdit;
        LabelControl composerTitleLabel;
        TextEdit artistText;
        LabelControl copyrightTitleLabel;
        LabelControl encoderTitleLabel;
        LabelControl languageTitleLabel;
        LabelControl tagTitleLabel;
        LabelControl lyricsLabel;
        TextEdit albumText;
        MemoEdit commentMemo;
        TextEdit isrcText;
        TokenEdit MoodTokens;
        TokenEdit GroupingTokens;
        TextEdit encodedByText;
        TextEdit albumArtistText;
        TextEdit copyrightText;
        TextEdit lyricistText;
        TextEdit composerText;
        TextEdit publisherText;
        XtraTabPage advancedTab;
        SpinEdit bitrateSpin;
        SpinEdit qualitySpin;
        LabelControl bitrateTitleLabel;
        LabelControl qualityTitleLabel;
        ComboBoxEdit encodingCombo;
        ComboBoxEdit channelCombo;
        TokenEdit EnergyTokens;
        TokenEdit StyleTokens;
        LabelControl codecLabel;
        LabelControl formatLabel;
        LabelControl profileLabel;
        CheckedComboBoxEdit featureCheckedCombo;
        LabelControl featureLabel;
        TextEdit bpmText;
        LabelControl bufferLabel;
        LabelControl latencyLabel;
        LabelControl jitterLabel;
        LabelControl frameLabel;
        SpinEdit frameSpin;
        SpinEdit gapSpin;
        SpinEdit replayGainSpin;
        SpinEdit VolumeSpin;
        TimeEdit playtimeEdit;
        TimeEdit effectiveDurationEdit;
        TimeEdit cueTimeEdit;
        ImageComboBoxEdit modeImageCombo;
        LabelControl timeStartLabel;
        LabelControl timeEndLabel;
        LabelControl cueLabel;
        LabelControl loopLabel;
        LabelControl fadeLabel;
        LabelControl silenceLabel;
        LabelControl gapLabel;
        LabelControl frameTitleLabel;
        MemoEdit logMemo;
        SimpleButton ResetButton;
        SimpleButton exportLogButton;
        XtraTabPage historyTab;
        TreeList historyTree;
        XtraTabPage extrasTab;
        GroupControl scheduleGroup;
        TokenEdit RuleSetTokens;
        SimpleButton addScheduleButton;
        LabelControl scheduleLabel;
        GroupControl runGroup;
        SpinEdit NoRepeatDays;
        LabelControl runCountLabel;
        CheckEdit DateRepeatCheck;
        SimpleButton runButton;
        DateEdit DateEndEdit;
        DateEdit DateStartEdit;
        LabelControl startDateLabel;
        LabelControl endDateLabel;
        LabelControl dateLabel;
        CheckedComboBoxEdit MonthsEdit;
        CheckedComboBoxEdit DaysEdit;
        LabelControl monthLabel;
        LabelControl weekLabel;
        LabelControl hourLabel;
        LabelControl minuteLabel;
        LabelControl secondLabel;
        TimeEdit EndTime;
        TimeEdit StartTime;
        LabelControl rangeLabel;
        LabelControl rangeToLabel;
        LabelControl rangeFromLabel;
        TextEdit fileNameText;
        BarButtonItem newItem;
        BarButtonItem saveItem;
        BarCheckItem lockItem;
        BarCheckItem hideItem;
        BarCheckItem pinItem;
        BarButtonItem refreshItem;
        BarButtonItem ApplyItem;
        BarButtonItem ReplayGainItem;
        BarButtonItem ShowInfoItem;
        BarButtonItem ClearItem;
        BarSubItem TagsMenu;
        BarButtonItem RemoveAllItem;
        BarButtonItem RemoveId3v2Item;
        BarButtonItem RemoveAppleItem;
        BarButtonItem RemoveFlacItem;
        BarButtonItem RemoveId3v1Item;
        BarButtonItem RemoveApeItem;
        BarButtonItem RemoveMatroskaItem;
        BarButtonItem RemoveAsfItem;
        BarButtonItem RemoveXiphItem;
        BarButtonItem RemoveListTagsItem;
        BarButtonItem RemoveNativeTagsItem;
        BarCheckItem checkItem;
        BarCheckItem coverSaveItem;
        BarButtonItem ResetItem;
        BarButtonItem renameItem;
        BarButtonItem barItem;
        BarButtonItem SaveAllItem;
        BarButtonItem CloseItem;
        BarButtonItem normalizeItem;
        PopupMenu transportMenu;
        PopupMenu utilityMenu;
        DefaultLookAndFeel lookAndFeel;
        MyToolTipController toolTipController;
        BarButtonItem openFileItem;
        DropDownButton dropButton;
        PopupMenu dropMenu;
        BarStaticItem infoItem;
        BarSubItem extrasSubItem;
        TokenEdit energyTag2Token;
        LabelControl nameEditLabel;
        LabelControl countLabel;
        TokenEdit energyTagToken;

        public static string ApplicationNameAndVersion
        {
            get
            {
                return StringTable.GetString(63184) + INTERNALVERSION.ToString(2);
            }
        }

        /// <summary>
        /// Builds a path under Application.UserAppDataPath from string-table entry 63226 plus
        /// major.minor. Builds 4.1.0 and 4.1.7 share one folder, while 4.2 gets a new one.
        /// </summary>
        private static string GetAppDataVersionPath()
        {
            return Path.Combine(Application.UserAppDataPath, StringTable.GetString(63226) + INTERNALVERSION.ToString(2));
        }

        public static string AppUserRootDirectory
        {
            get
            {
                // GetFullPath normalises the combined path before the existence check.
                // Directory.CreateDirectory also creates any missing parent folders. Exceptions
                // from either call reach the caller, so reading this property can throw.
                string path = Path.GetFullPath(GetAppDataVersionPath());
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string AppNameWithoutExtension
        {
            get
            {
                return Path.GetFileNameWithoutExtension(Application.ExecutablePath);
            }
        }

        /// <summary>
        /// Reading this creates the user root folder as a side effect, through
        /// AppUserRootDirectory. The file name is the executable's name without its extension,
        /// followed by string-table entry 1016.
        /// </summary>
        public static string AppConfigFileNameAndPath
        {
            get
            {
                return Path.Combine(AppUserRootDirectory, AppNameWithoutExtension + StringTable.GetString(1016));
            }
        }

        /// <summary>
        /// Order matters here. Field defaults come first, then InitializeComponent. Only after that
        /// may the lines that touch controls run. The mixer and effect are created before the
        /// playback properties are set, and the command line is read last. No file is opened here;
        /// OnLoadOpenMedia does that once the form loads.
        /// </summary>
        public PFLPlayer(OutputMixer output, Arguments CommandLine)
        {
            this.filePath = string.Empty;
            this.autoStart = true;
            this.playbackRate = 1f;
            this.cueMinLength = 4L;
            // jogTimer is given a 50 ms interval, while fastTimer uses BASSTimer's default.
            this.fastTimer = new BASSTimer();
            this.jogTimer = new BASSTimer(50);
            this.CurrentTitle = string.Empty;
            this.leftLevel = 1f;
            this.autoCalcEnabled = true;
            this.cueStart = 1L;
            this.loopStart = DateTime.MinValue;
            this.loopEnd = DateTime.MaxValue;
            this.markerA = -1L;
            this.markerB = -1L;
            this.markerC = -1L;
            this.markerD = -1L;
            this.syncMinPos = 9223372036854775807L;
            this.syncMaxPos = 9223372036854775807L;
            this.waveMinPos = 9223372036854775807L;
            this.waveMaxPos = 9223372036854775807L;
            this.isLoopEnabled = true;
            this.isDirty = true;
            this.cuePoint = new CuePoint();
            this.cueIndexes = new System.Collections.Generic.List<int>();
            this.plmEffect = new BASS_NFX_PLM(2);
            this.spectrumBuffer = new float[4];
            this.spectrumIndices = new int[4];
            this.isFadeIn = true;
            this.dragSeekActive = true;
            this.lastPosition = 9223372036854775807L;
            this.defaultZoomSeconds = 15.0;
            this.windowSeconds = 15.0;
            this.selectedCue = -1;
            this.selectionStart = -1L;
            this.dragIndex = -1;
            this.hoverCue = -1;
            this.isEnabled = true;
            this.dragRectangle = Rectangle.Empty;
            this.mouseDownPoint = Point.Empty;
            this.lastStatusText = string.Empty;
            this.lastMessage = string.Empty;
            this.SpeedFactor = 1.0;
            this.levelHistory = new double[7];
            this.lastUpdate = DateTime.MinValue;
            this.syncEvents = new Dictionary<int, SyncEvent>();
            this.cueCursor = -1L;
            this.nextSyncTime = -1L;
            this.peakLeft = float.NegativeInfinity;
            this.lastDirection = BASSFXReverse.BASS_FX_RVS_FORWARD;
            this.reverbMix = 1f;
            this.spectrumVisuals = new Visuals();
            // Every control field is null until this call, so nothing above may use a control.
            InitializeComponent();
            // Fills the checked combo boxes with the members of the flag enums, so each flag can
            // be ticked on its own.
            featureCheckedCombo.Properties.SetFlags(typeof(TrackFeatures));
            DaysEdit.Properties.SetFlags(typeof(WeekDays));
            MonthsEdit.Properties.SetFlags(typeof(YearMonths));
            PopulateTokenLists();
            ReloadRuleSetTokens();
            // Only sets the check when the config flag is on; otherwise the designer's initial
            // state is kept.
            if (AppRuntime.Config.CoverSaveAsTAG) coverSaveItem.Checked = true;
            // Moves the meter up 3 pixels and makes it 3 pixels taller, so its bottom edge stays
            // put. For example, Top 20 and Height 10 become Top 17 and Height 13, and the bottom
            // stays at 30. Meters 8 pixels tall or less are left alone.
            if (centerMeter.Height > 8)
            {
                centerMeter.Top -= 3;
                centerMeter.Height = centerMeter.Height + 3;
            }
            // The animation timer ticks every 90 ms.
            animationTimer.Interval = 90;
            progressBar.ProgressColor = headerLabel.ForeColor;
            fastTimer.Tick += this.OnTempoTimerTick;
            jogTimer.Tick += this.OnJogTimerTick;
            // Wheel events on the cover picture go to the same handler used for the wave box.
            coverPicture.MouseWheel += new MouseEventHandler(this.OnWaveBoxMouseWheel);
            mixer = output;
            Status = PlayerStatus.Empty;
            // Both callbacks are stored before the mixer is created, so they exist by the time any
            // sync is set on it.
            syncProc = this.OnBassSyncTriggered;
            playerSyncProc = this.DispatchSyncEvent;
            // Creates a stereo mixer at the configured output frequency. BASS_STREAM_DECODE means
            // it is not played directly; it only produces data when pulled, here by the output it
            // is added to. BASS_MIXER_RESUME lets it resume after a stall once its sources have
            // data again.
            mixerHandle = BassMix.BASS_Mixer_StreamCreate(Output.OutputConfig.OutputFrequency, 2, BASSFlag.BASS_STREAM_DECODE | BASSFlag.BASS_MIXER_RESUME);
            // BASS returns 0 when creation fails. The error box is shown, but construction goes on
            // with a zero handle.
            if (mixerHandle == 0)
            {
                XtraMessageBox.Show(StringTable.GetString(63236), StringTable.GetString(63308), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            sourceHandle = mixerHandle;
            // The return value is the effect handle, or 0 if the effect could not be set; it is
            // stored without a check.
            fxChannelHandle = Bass.BASS_ChannelSetFX(mixerHandle, (BASSFXType)NfxResamplerFxType, 0);
            // Adds the mixer to Output. A false return only shows an error box, and the form stays
            // open without a working output path.
            if (!Output.AddMixerSource(sourceHandle, false))
                XtraMessageBox.Show(StringTable.GetString(63356), StringTable.GetString(63308), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            // These settings go through properties rather than fields, after the mixer and effect
            // exist.
            FaderOrientation = 0;
            FaderRange = 0;
            AutoCalcBPM = AppRuntime.Config.PLAYER_AutoCalcBPM;
            ShowWave = AppRuntime.Config.PLAYER_WaveForm;
            SmartWaveZoom = AppRuntime.Config.PLAYER_SmartWaveZoom;
            DefaultZoomLength = AppRuntime.Config.PLAYER_DefaultZoomDistance;
            OutputVolume = 1f;
            OutputPan = 0f;
            // Runs after the settings above, so the UI reset sees the configured values.
            ResetUiState();
            this.ApplySkinColors();
            try
            {
                // Reading Handle forces the window handle to be created now, before the form is
                // shown. Any failure is swallowed so the constructor can finish.
                var handle = Handle;
            }
            catch
            {
            }
            // Only the first positional option is used as the file to open. Any further options
            // are ignored.
            if (CommandLine.Options.Count > 0)
            {
                filePath = CommandLine.Options[0];
            }
            // The indexer returns null when the switch is absent, so any value at all turns off
            // auto start.
            if (CommandLine["NOAUTOPLAY"] != null)
            {
                autoStart = false;
            }
        }

        /// <summary>
        /// Runs on form load. It first records whether the screen is high DPI, then registers this
        /// form as the runtime's current player. It opens the command-line file if one exists on
        /// disk; otherwise it asks the user for a file.
        /// </summary>
        private void OnLoadOpenMedia( object sender, EventArgs e )
        {
            // Declared outside the try so the finally block can dispose it even when
            // CreateGraphics or the DPI read throws.
            Graphics graphics = null;
            try
            {
                graphics = CreateGraphics();
                // Only above 100 DPI counts as high DPI. At the usual 96 DPI this is false; at 120
                // DPI (125% scaling) it is true.
                _isHighDPI = graphics.DpiX > 100;
            }
            catch {
                // ignored
            }
            finally
            {
                graphics?.Dispose();
            }
            // Set before UpdateConfig and before any file loads, so code reached from here can
            // find this player through AppRuntime.
            AppRuntime.CurrentPlayer = this;
            UpdateConfig();
            // A freshly loaded form starts with no unsaved changes, so the first open never asks
            // to apply any.
            this.hasPendingChanges = false;
            // File.Exists is false for an empty path. With no command-line file, control falls
            // through to the dialog.
            if (File.Exists(this.filePath))
            {
                this.currentMedia = new MediaEntry(this.filePath, PlayerHelper.GetFileNameWithoutExtension(this.filePath), TimeSpan.Zero);
                LoadEntry( this.currentMedia, true);
                return;
            }
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                // Starts the dialog in the folder of the last used file, when one is known.
                if (!string.IsNullOrEmpty(LastUsedFilename))
                    openFileDialog.InitialDirectory = Path.GetDirectoryName(LastUsedFilename);
                openFileDialog.DefaultExt = ".exe";
                openFileDialog.Filter = AppRuntime.SupportedFileFilter;
                openFileDialog.AddExtension = true;
                openFileDialog.DereferenceLinks = true;
                openFileDialog.Multiselect = false;
                openFileDialog.SupportMultiDottedExtensions = true;
                openFileDialog.Title = StringTable.GetString(63454);
                // Loads only when the dialog returns OK and the chosen file exists. Cancelling
                // falls to the else branch, which clicks openFileButton.
                if (DialogResult.OK == openFileDialog.ShowDialog( this ) && 
                    File.Exists( openFileDialog.FileName ) && 
                    !string.IsNullOrEmpty( openFileDialog.FileName ))
                {
                    this.filePath = openFileDialog.FileName;
                    this.currentMedia = new MediaEntry( this.filePath, PlayerHelper.GetFileNameWithoutExtension( this.filePath ), TimeSpan.Zero );
                    LoadEntry( this.currentMedia, true );
                }
                else
                    openFileButton.PerformClick();
            }
        }

        /// <summary>
        /// Raises openFileItem's click, so the menu entry and the bar item share the handler
        /// attached to that item.
        /// </summary>
        private void OnOpenMenuItemClick( object sender, EventArgs e ) => openFileItem.PerformClick();

        /// <summary>
        /// Before showing the dialog, asks whether to apply pending changes if any of the three
        /// change markers is set. Yes calls ApplyChanges(true). No goes on without applying them
        /// and without clearing the markers.
        /// </summary>
        private void OnOpenFileItemClick( object sender, ItemClickEventArgs e )
        {
            // The three markers are checked together, so a change recorded in any one of them
            // triggers the prompt.
            if (this.MetaSaveType != SaveMetaDataType.None || this.hasPendingChanges || this._what != SaveMetaDataType.None )
            {
                if (XtraMessageBox.Show( this, StringTable.GetString(63500), StringTable.GetString(63674), MessageBoxButtons.YesNo, MessageBoxIcon.Question ) == DialogResult.Yes)
                    ApplyChanges( true );
            }
            // Same dialog as the load handler. Here the chosen name is checked only with
            // File.Exists, which is already false for an empty name.
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                if (!string.IsNullOrEmpty(LastUsedFilename))
                    openFileDialog.InitialDirectory = Path.GetDirectoryName(LastUsedFilename);
                openFileDialog.DefaultExt = ".exe";
                openFileDialog.Filter = AppRuntime.SupportedFileFilter;
                openFileDialog.AddExtension = true;
                openFileDialog.DereferenceLinks = true;
                openFileDialog.Multiselect = false;
                openFileDialog.SupportMultiDottedExtensions = true;
                openFileDialog.Title = StringTable.GetString(63454);
                if (DialogResult.OK == openFileDialog.ShowDialog( this ) && File.Exists( openFileDialog.FileName ))
                {
                    this.filePath = openFileDialog.FileName;
                    this.currentMedia = new MediaEntry( this.filePath, PlayerHelper.GetFileNameWithoutExtension( this.filePath ), TimeSpan.Zero );
                    LoadEntry( this.currentMedia, true );
                }
                else
                    openFileButton.PerformClick();
            }
        }

        /// <summary>
        /// Runs while the form is closing and persists the token lists.
        /// </summary>
        private void OnFormClosing( object sender, FormClosingEventArgs e)
        {
            // If an earlier handler has already cancelled the close, the form stays open and the
            // token lists are not saved.
            if (e.Cancel) return;
            SaveTokenLists();
        }
    }
}
