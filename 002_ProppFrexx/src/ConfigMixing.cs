/*
 * Edits the mixing settings of one media type at a time and previews them on a sample audio file.
 * Choosing a type in the combo loads that type's MixingConfig from nxt.Core.MixingConfigs into the
 * editors. Every editor change sets a dirty flag and, once a waveform exists, redraws the preview
 * from the current editor values. Apply, or a Yes at the prompt on OK or on a type switch, writes
 * the editors back inside Storage.BeginSave/EndSave. The preview runs
 * PlayerHelper.AutomaticCuePointDetection on a MediaEntry for the sample, adjusts its fade and
 * next points, and draws two waveform slices with markers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Un4seen.Bass.AddOn.Enc;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.ViewInfo;
using System.Windows.Forms.VisualStyles;
using Un4seen.Bass;
using Un4seen.Bass.Misc;
using System.ComponentModel;
using System.IO;

namespace ProppFrexx
{
    public class ConfigMixing : XtraForm
    {
        /// <summary>
        /// Static, so it outlives the dialog: the next instance's constructor shows and reloads the
        /// same sample file.
        /// </summary>
        private static string _sampleFileName = string.Empty;

        /// <summary>
        /// The config the editors belong to, set only when the media type selection changes; Load
        /// and Apply both do nothing with it while it is null.
        /// </summary>
        private MixingConfig _mixingConfig;
        /// <summary>
        /// Dirty flag: set by ApplyChanges, cleared at the end of LoadMixingSettings and
        /// ApplyMixingSettings; it decides whether OK or a type switch asks to save.
        /// </summary>
        private bool _isChanged;

        /// <summary>
        /// The hook values have no editors on this form; they live here between the
        /// ConfigMixingHook dialog, the loaded config and the saved config.
        /// </summary>
        private int _hook_FadeInLength;
        private int _hook_FadeOutLength;
        private int _hook_MixTime;
        private string _hook_Opener;
        private string _hook_Seperator;
        private string _hook_Closer;

        private WaveForm _waveForm;

        private IContainer components;
        private SimpleButton SimpleButton_OK;
        private DevExpress.Utils.ImageCollection ImageCollection_Images;
        private ImageComboBoxEdit ImageComboBoxEdit_MediaType;
        private LabelControl Label_MediaType;
        private GroupControl GroupControl_Manual;
        private SpinEdit SpinEdit_ManualMixDelayTime_Value;
        private SpinEdit SpinEdit_ManualFadeOutLength_Value;
        private LabelControl Label_ManualMixDelayTime_Unit;
        private LabelControl Label_ManualMixDelayTime;
        private LabelControl Label_ManualFadeOutLength_Unit;
        private LabelControl Label_ManualFadeOutLength;
        private GroupControl GroupControl_Auto;
        private SpinEdit SpinEdit_AutoFadeInLengthMax_Value;
        private SpinEdit SpinEdit_AutoFadeInLengthMin_Value;
        private SpinEdit SpinEdit_AutoMixDelayTime_Value;
        private SpinEdit SpinEdit_AutoNextDB_Value;
        private SpinEdit SpinEdit_AutoCueInDB_Value;
        private SpinEdit SpinEdit_AutoFadeOutLengthMax_Value;
        private SpinEdit SpinEdit_AutoCueOutDB_Value;
        private SpinEdit SpinEdit_AutoFadeOutLengthMin_Value;
        private LabelControl Label_AutoFadeOutLength_To;
        private LabelControl Label_AutoFadeInLength_To;
        private LabelControl Label_AutoFadeInLength_Unit;
        private LabelControl Label_AutoMixDelayTime_Unit;
        private LabelControl Label_AutoNextDB_Unit;
        private LabelControl Label_AutoCueInDB_Unit;
        private LabelControl Label_AutoFadeInLength;
        private LabelControl Label_AutoCueOutDB_Unit;
        private LabelControl Label_AutoMixDelayTime;
        private LabelControl Label_AutoFadeOutLength_Unit;
        private LabelControl Label_AutoCueOutDB;
        private LabelControl Label_AutoNextDB;
        private LabelControl Label_AutoCueInDB;
        private LabelControl Label_AutoFadeOutLength;
        private SimpleButton SimpleButton_Apply;
        private GroupControl GroupControl_Duration;
        private SimpleButton SimpleButton_Sample;
        private SimpleButton SimpleButton_Render;
        private LabelControl Label_AutoMix_Datas;
        private PictureBox PictureBox_Image_MixingCues;
        private PictureBox PictureBox_Image_AutoMixLength;
        private LabelControl Label_Filename_Sample;
        private LabelControl Label_MixingCues_Datas;
        private TrackBarControl TrackBar_Duration_MixingCues;
        private SpinEdit SpinEdit_NoFadingTrackLength_Value;
        private LabelControl Label_NoFadingTrackLength;
        private LabelControl Label_NoFadingTrackLength_Unit;
        private SpinEdit SpinEdit_ManualFadeInLength_Value;
        private LabelControl Label_ManualFadeInLength_Unit;
        private LabelControl Label_ManualFadeInLength;
        private SimpleButton SimpleButton_Hook;
        private CheckEdit CheckEdit_AutoNextPriority_Value;
        private CheckedComboBoxEdit CheckedComboBoxEdit_ACPD_Options;
        private LabelControl Label_ACPD_Options;

        public ConfigMixing()
        {
            InitializeComponent();

            // Defaults used until a config is loaded; _hook_FadeInLength keeps the int default of
            // 0.
            _hook_FadeOutLength = 200;
            _hook_MixTime = 800;
            _hook_Opener = string.Empty;
            _hook_Seperator = string.Empty;
            _hook_Closer = string.Empty;

            TrackBar_Duration_MixingCues.Width = SimpleButton_OK.Width;

            // Gives the type combo a value so the casts of EditValue to MediaEntryType in the
            // handlers have something to cast.
            ImageComboBoxEdit_MediaType.EditValue = 0;

            // Starts clean, so closing without edits asks nothing.
            _isChanged = false;

            // Fills the checked combo from the ACPDMixingOption flags, so its EditValue can later
            // be cast back to that enum in Apply and Render.
            CheckedComboBoxEdit_ACPD_Options.Properties.SetFlags(typeof(ACPDMixingOption));

            if(!string.IsNullOrEmpty(_sampleFileName))
            {
                Label_Filename_Sample.Text = _sampleFileName;
                LoadWaveForm();
            }
        }

        // Events
        private void SimpleButton_OK_Click(object sender, EventArgs e)
        {
            // OK is both AcceptButton and CancelButton, so Enter and Escape also land here;
            // answering No drops the unsaved edits.
            if (_isChanged && XtraMessageBox.Show(this, "", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                ApplyMixingSettings(_mixingConfig);
            }
        }

        private void ImageComboBoxEdit_MediaType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Must run before _mixingConfig is reassigned below, so any pending edits are saved
            // into the type that was being edited, not the new one.
            if (_isChanged && XtraMessageBox.Show(this, "", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                ApplyMixingSettings(_mixingConfig);
            }

            MediaEntryType selectedEntryType = (MediaEntryType)ImageComboBoxEdit_MediaType.EditValue;

            _mixingConfig = nxt.Core.MixingConfigs[selectedEntryType];

            LoadMixingSettings(_mixingConfig);
        }

        /// <summary>
        /// Copies a config into the editors and the hook fields. Each editor assignment fires
        /// ApplyChanges, which may redraw the preview several times along the way. The old preview
        /// images and labels are then cleared, and one final redraw runs if a sample is loaded.
        /// </summary>
        private void LoadMixingSettings(MixingConfig config)
        {
            if (config != null)
            {
                SpinEdit_AutoFadeOutLengthMin_Value.Value = (decimal)config.MIXING_AutoFadeOutLengthMin;
                SpinEdit_AutoFadeOutLengthMax_Value.Value = (decimal)config.MIXING_AutoFadeOutLengthMax;
                SpinEdit_AutoCueOutDB_Value.Value = (decimal)config.MIXING_AutoCueOutDB;
                SpinEdit_AutoMixDelayTime_Value.Value = (decimal)config.MIXING_AutoMixDelayTime;
                SpinEdit_AutoNextDB_Value.Value = (decimal)config.MIXING_AutoNextDB;
                CheckEdit_AutoNextPriority_Value.Checked = config.MIXING_AutoNextPriority;
                SpinEdit_AutoFadeInLengthMin_Value.Value = (decimal)config.MIXING_AutoFadeInLengthMin;
                SpinEdit_AutoFadeInLengthMax_Value.Value = (decimal)config.MIXING_AutoFadeInLengthMax;
                SpinEdit_AutoCueInDB_Value.Value = (decimal)config.MIXING_AutoCueInDB;
                SpinEdit_ManualFadeInLength_Value.Value = (decimal)config.MIXING_ManualFadeInLength;
                SpinEdit_ManualFadeOutLength_Value.Value = (decimal)config.MIXING_ManualFadeOutLength;
                SpinEdit_ManualMixDelayTime_Value.Value = (decimal)config.MIXING_ManualMixDelayTime;
                SpinEdit_NoFadingTrackLength_Value.Value = (decimal)config.MIXING_NoFadingTrackLength;
                // The flags value goes through SetEditValue so the matching items in the checked
                // combo are ticked.
                CheckedComboBoxEdit_ACPD_Options.SetEditValue(config.MIXING_ACPDOptions);
                this._hook_FadeInLength = config.MIXING_HookFadeInLength;
                this._hook_FadeOutLength = config.MIXING_HookFadeOutLength;
                this._hook_MixTime = config.MIXING_HookMixTime;
                this._hook_Opener = config.MIXING_HookOpener;
                this._hook_Seperator = config.MIXING_HookSeperator;
                this._hook_Closer = config.MIXING_HookCloser;

                // Clears images from the previous type so they are not mistaken for this type's
                // result.
                PictureBox_Image_AutoMixLength.BackgroundImage = null;
                PictureBox_Image_MixingCues.BackgroundImage = null;

                Label_AutoMix_Datas.Text = UIResources.FRM_CONFIG_SECTION68;
                Label_MixingCues_Datas.Text = UIResources.FRM_CONFIG_SECTION49;

                if (_waveForm != null)
                    Render(false);
            }

            // Must stay last: the editor assignments above fired ApplyChanges, which set the flag
            // to true.
            _isChanged = false;
        }

        /// <summary>
        /// Writes the editor values and hook fields into the config between BeginSave and EndSave.
        /// An exception in an assignment is caught, so EndSave still runs and the fields written
        /// before it keep their new values. Decimal to int casts truncate toward zero.
        /// </summary>
        private void ApplyMixingSettings(MixingConfig config)
        {
            if (config != null)
            {
                config.Storage.BeginSave();

                try
                {
                    config.MIXING_AutoFadeOutLengthMin = (int)SpinEdit_AutoFadeOutLengthMin_Value.Value;
                    config.MIXING_AutoFadeOutLengthMax = (int)SpinEdit_AutoFadeOutLengthMax_Value.Value;
                    config.MIXING_AutoCueOutDB = (double)SpinEdit_AutoCueOutDB_Value.Value;
                    config.MIXING_AutoMixDelayTime = (int)SpinEdit_AutoMixDelayTime_Value.Value;
                    config.MIXING_AutoFadeInLengthMin = (int)SpinEdit_AutoFadeInLengthMin_Value.Value;
                    config.MIXING_AutoFadeInLengthMax = (int)SpinEdit_AutoFadeInLengthMax_Value.Value;
                    config.MIXING_AutoCueInDB = (double)SpinEdit_AutoCueInDB_Value.Value;
                    config.MIXING_AutoNextDB = (double)SpinEdit_AutoNextDB_Value.Value;
                    config.MIXING_AutoNextPriority = CheckEdit_AutoNextPriority_Value.Checked;
                    config.MIXING_ManualFadeInLength = (int)SpinEdit_ManualFadeInLength_Value.Value;
                    config.MIXING_ManualFadeOutLength = (int)SpinEdit_ManualFadeOutLength_Value.Value;
                    config.MIXING_ManualMixDelayTime = (int)SpinEdit_ManualMixDelayTime_Value.Value;
                    config.MIXING_NoFadingTrackLength = (int)SpinEdit_NoFadingTrackLength_Value.Value;
                    config.MIXING_ACPDOptions = (ACPDMixingOption)CheckedComboBoxEdit_ACPD_Options.EditValue;
                    config.MIXING_HookFadeInLength = this._hook_FadeInLength;
                    config.MIXING_HookFadeOutLength = this._hook_FadeOutLength;
                    config.MIXING_HookMixTime = this._hook_MixTime;
                    config.MIXING_HookOpener = this._hook_Opener;
                    config.MIXING_HookSeperator = this._hook_Seperator;
                    config.MIXING_HookCloser = this._hook_Closer;
                }
                catch
                {
                }

                config.Storage.EndSave();
            }

            _isChanged = false;
        }

        /// <summary>
        /// Shared handler for every editor's change event and for the hook dialog. It marks the
        /// form dirty, then redraws with the new values, or clears the now-stale images when no
        /// waveform exists.
        /// </summary>
        private void ApplyChanges(object sender, EventArgs e)
        {
            _isChanged = true;

            if (_waveForm != null)
            {
                Render(false);
                return;
            }

            PictureBox_Image_AutoMixLength.BackgroundImage = null;
            PictureBox_Image_MixingCues.BackgroundImage = null;
        }

        private void SimpleButton_Apply_Click(object sender, EventArgs e)
        {
            ApplyMixingSettings(_mixingConfig);
        }

        private void SimpleButton_Sample_Click(object sender, EventArgs e)
        {
            // The open dialog belongs to the main form and is shared, so title, filter,
            // multiselect and file name are set again on every use.
            nxt.MainForm.openFileDialog.Title = UIResources.FRM_CONFIG_SECTION67;
            nxt.MainForm.openFileDialog.Filter = nxt.AudioFileFilter;
            nxt.MainForm.openFileDialog.Multiselect = false;
            nxt.MainForm.openFileDialog.FileName = _sampleFileName;

            if (!string.IsNullOrEmpty(_sampleFileName)) {
                nxt.MainForm.openFileDialog.InitialDirectory = Path.GetDirectoryName(_sampleFileName);
            }

            if (DialogResult.OK == nxt.MainForm.openFileDialog.ShowDialog(this)) {

                _sampleFileName = nxt.MainForm.openFileDialog.FileName;
                Label_Filename_Sample.Text = _sampleFileName;

                PictureBox_Image_AutoMixLength.BackgroundImage = null;
                PictureBox_Image_MixingCues.BackgroundImage = null;

                Label_AutoMix_Datas.Text = UIResources.FRM_CONFIG_SECTION68;
                Label_MixingCues_Datas.Text = UIResources.FRM_CONFIG_SECTION49;

                // Stops any render still running on the old file before the reference is dropped
                // and a new WaveForm replaces it.
                if (_waveForm != null && _waveForm.IsRenderingInProgress) {
                    _waveForm.RenderStop();
                }

                _waveForm = null;

                // The wait cursor is put back in OnWaveFormOverview when the render reports
                // progress or completion.
                Cursor = Cursors.WaitCursor;

                LoadWaveForm();
            }
        }

        private void SimpleButton_Hook_Click(object sender, EventArgs e)
        {
            // The hook values go to the dialog and come back only on OK; Cancel leaves the fields
            // unchanged.
            using (var f = new ConfigMixingHook(this._hook_FadeInLength, this._hook_FadeOutLength, this._hook_MixTime, this._hook_Opener, this._hook_Seperator, this._hook_Closer)) {
                if (f.ShowDialog(this) == DialogResult.OK) {
                    this._hook_FadeInLength = f._mixing_HookFadeInLength;
                    this._hook_FadeOutLength = f._mixing_HookFadeOutLength;
                    this._hook_MixTime = f._mixing_HookMixTime;
                    this._hook_Opener = f._mixing_HookOpener;
                    this._hook_Seperator = f._mixing_HookSeperator;
                    this._hook_Closer = f._mixing_HookCloser;

                    // Reuses ApplyChanges so a hook edit marks the form dirty and refreshes the
                    // preview, just like an editor change.
                    ApplyChanges(sender, e);
                }
            }
        }

        /// <summary>
        /// The button is disabled in the designer and enabled by OnWaveFormOverview once rendering
        /// finishes. The extra file name check shows an error instead of working on an empty path.
        /// </summary>
        private void SimpleButton_Render_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(_sampleFileName))
            {
                XtraMessageBox.Show(this, UIResources.FRM_CONFIG_SECTION56, UIResources.FRM_CONFIG_SECTION57, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Passing true also hands the computed entry to the main form's DoPFL after the
            // preview is drawn.
            Render(true);
        }

        /// <summary>
        /// Creates the WaveForm for the sample with OnWaveFormOverview as its callback, sets scan
        /// and drawing options, and starts a background render. If the render cannot start, it
        /// shows an error, resets and drops the waveform, and restores the idle group title.
        /// </summary>
        private void LoadWaveForm()
        {
            if (string.IsNullOrEmpty(_sampleFileName))
                return;

            _waveForm = new WaveForm(_sampleFileName, OnWaveFormOverview, this);

            _waveForm.PreScan = !nxt.Settings.NoPrescan;
            // In Bass.Net this is seconds per frame: at 0.003 s, one second is about 333 frames,
            // so a 180 s track renders to about 60000 frames.
            _waveForm.FrameResolution = 0.003f;
            _waveForm.UseSimpleScan = nxt.Settings.PLAYER_SimpleWaveForm;
            _waveForm.CallbackFrequency = 0; // No callbacks
            _waveForm.DetectBeats = false;

            _waveForm.ColorBackground = Color.FromArgb(30, 30, 30);
            _waveForm.ColorLeft = Color.DimGray;
            _waveForm.ColorLeft2 = Color.DarkGray;
            _waveForm.ColorLeftEnvelope = Color.DarkGray;
            _waveForm.ColorRight = Color.DimGray;
            _waveForm.ColorRight2 = Color.DarkGray;
            _waveForm.ColorRightEnvelope = Color.DarkGray;
            _waveForm.ColorMarker = Color.Gold;
            _waveForm.ColorBeat = Color.LightSkyBlue;
            _waveForm.ColorVolume = Color.White;

            _waveForm.DrawWaveForm = WaveForm.WAVEFORMDRAWTYPE.HalfMonoFlipped;
            _waveForm.DrawGradient = true;
            _waveForm.DrawEnvelope = false;
            _waveForm.DrawCenterLine = false;
            _waveForm.DrawMarker = WaveForm.MARKERDRAWTYPE.Line | WaveForm.MARKERDRAWTYPE.Name | WaveForm.MARKERDRAWTYPE.NameBoxFillInverted;
            _waveForm.MarkerLength = 0.75f;
            _waveForm.DrawBeat = WaveForm.BEATDRAWTYPE.None;
            _waveForm.BeatLength = 0.15f;
            _waveForm.BeatWidth = 2;
            _waveForm.DrawVolume = WaveForm.VOLUMEDRAWTYPE.Solid;

            _waveForm.CalcReplayGain = false;

            // The first argument asks for a background render, so this returns at once and
            // completion arrives through OnWaveFormOverview.
            if (!_waveForm.RenderStart(true, BASSFlag.BASS_DEFAULT))
            {
                XtraMessageBox.Show(this, UIResources.FRM_CONFIG_SECTION58, UIResources.FRM_CONFIG_SECTION59, MessageBoxButtons.OK, MessageBoxIcon.Stop);

                _waveForm.Reset();
                _waveForm = null;

                GroupControl_Duration.Text = UIResources.FRM_CONFIG_SECTION66;
            }
            else
                GroupControl_Duration.Text = UIResources.FRM_CONFIG_SECTION54;
        }

        /// <summary>
        /// On a finished render of a waveform that still exists, it draws the first preview and
        /// enables Render; any other call restores the idle title. The cursor is reset on every
        /// call.
        /// </summary>
        private void OnWaveFormOverview(int framesProcessed, int framesRendered, TimeSpan renderTime, bool finished)
        {
            if (finished && _waveForm != null)
            {
                Render(false);

                SimpleButton_Render.Enabled = true;
            }
            else
                GroupControl_Duration.Text = UIResources.FRM_CONFIG_SECTION66;

            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Computes and draws cue points from the current editor values rather than the stored
        /// config, so unsaved edits show at once. It does nothing until a waveform exists.
        /// </summary>
        private void Render(bool doPFL)
        {
            if (_waveForm == null)
                return;

            // A fresh entry on each call; its cue fields are filled by the detection call below.
            MediaEntry entry = new MediaEntry(_sampleFileName, UIResources.FRM_CONFIG_SECTION60, TimeSpan.Zero);
            entry.EntryType = (MediaEntryType)ImageComboBoxEdit_MediaType.EditValue;

            // A throwaway config built from the editors and hook fields; it is never stored.
            MixingConfig mixingConfig = new MixingConfig(
                                    (double)SpinEdit_AutoCueInDB_Value.Value,
                                    (double)SpinEdit_AutoCueOutDB_Value.Value,
                                    (double)SpinEdit_AutoNextDB_Value.Value,
                                    CheckEdit_AutoNextPriority_Value.Checked,
                                    (int)SpinEdit_AutoFadeInLengthMin_Value.Value,
                                    (int)SpinEdit_AutoFadeInLengthMax_Value.Value,
                                    (int)SpinEdit_AutoFadeOutLengthMin_Value.Value,
                                    (int)SpinEdit_AutoFadeOutLengthMax_Value.Value,
                                    (int)SpinEdit_AutoMixDelayTime_Value.Value,
                                    (int)SpinEdit_ManualFadeInLength_Value.Value,
                                    (int)SpinEdit_ManualFadeOutLength_Value.Value,
                                    (int)SpinEdit_ManualMixDelayTime_Value.Value,
                                    this._hook_FadeInLength,
                                    this._hook_FadeOutLength,
                                    this._hook_MixTime,
                                    this._hook_Opener,
                                    this._hook_Seperator,
                                    this._hook_Closer,
                                    (int)SpinEdit_NoFadingTrackLength_Value.Value,
                                    0,
                                    (ACPDMixingOption)CheckedComboBoxEdit_ACPD_Options.EditValue,
                                    MixInOption.CueIn);

            // Fills the entry's cue fields; the checks below treat -1 (CueIn, FullLevel) and
            // double.MaxValue (FadeOut, Next, CueOut) as 'not found'.
            PlayerHelper.AutomaticCuePointDetection(entry, _waveForm, 0, mixingConfig);

            // Old markers go first, so each run shows only this run's points.
            _waveForm.ClearAllMarker();
            _waveForm.ClearAllVolumePoints();

            if (entry.CueIn != -1)
            {
                _waveForm.AddMarker(UIResources.FRM_CONFIG_SECTION61, entry.CueIn);

                // Entry was acpd
                if (!entry.ShouldSuppressACPD && !entry.ShouldSuppressFading)
                {
                    // A FullLevel before CueIn is moved to CueIn plus AutoFadeInLengthMin.
                    // Example: CueIn 1.20 s and 50 ms gives FullLevel 1.25 s. It becomes -1, with
                    // no marker, when the track is shorter than NoFadingTrackLength seconds or the
                    // minimum is 0.
                    if (entry.FullLevel != -1 && entry.CueIn > entry.FullLevel)
                    {
                        if (entry.Duration.TotalSeconds >= mixingConfig.MIXING_NoFadingTrackLength)
                        {
                            // Only fade if auto fader modus is on
                            if (mixingConfig.MIXING_AutoFadeInLengthMin > 0)
                                entry.FullLevel = entry.CueIn + (mixingConfig.MIXING_AutoFadeInLengthMin / 1000.0);
                            else
                                entry.FullLevel = -1;
                        }
                        else
                            entry.FullLevel = -1;
                    }
                }
            }

            if (entry.FullLevel != -1)
                _waveForm.AddMarker(UIResources.FRM_CONFIG_SECTION62, entry.FullLevel);

            // Markers from the detected values; if FadeOut or Next is moved below, a second marker
            // with the same name is added and this one stays.
            if (entry.FadeOut != double.MaxValue)
                _waveForm.AddMarker(UIResources.FRM_CONFIG_SECTION63, entry.FadeOut);

            if (entry.Next != double.MaxValue)
                _waveForm.AddMarker(UIResources.FRM_CONFIG_SECTION64, entry.Next);

            if (entry.CueOut != double.MaxValue)
            {
                _waveForm.AddMarker(UIResources.FRM_CONFIG_SECTION65, entry.CueOut);

                // Entry was acpd
                if (!entry.ShouldSuppressACPD && !entry.ShouldSuppressFading && entry.Duration.TotalSeconds >= mixingConfig.MIXING_NoFadingTrackLength)
                {
                    // When detection put FadeOut after CueOut, FadeOut is pulled back to CueOut
                    // minus the manual fade-out length. Example: CueOut 200 s and 5000 ms gives
                    // FadeOut 195 s.
                    if (entry.FadeOut != double.MaxValue && entry.CueOut < entry.FadeOut)
                    {
                        entry.FadeOut = entry.CueOut - (mixingConfig.MIXING_ManualFadeOutLength / 1000.0);

                        _waveForm.AddMarker(UIResources.FRM_CONFIG_SECTION63, entry.FadeOut);
                    }

                    if (entry.Next != double.MaxValue && entry.CueOut < entry.Next)
                    {
                        // Next is placed the manual mix delay after FadeOut. Example: FadeOut 195
                        // s and 1500 ms gives 196.5 s, leaving 3.5 s before CueOut 200 s.
                        double x = entry.FadeOut + (mixingConfig.MIXING_ManualMixDelayTime / 1000.0);
                        double timeForMixing = entry.CueOut - x;

                        // Fallback to half the auto mix delay before CueOut when the candidate
                        // reaches CueOut or leaves less than that half. Example: FadeOut 199.5 s
                        // gives 201 s, so Next becomes 200 - 0.75 = 199.25 s for 1500 ms. A
                        // FadeOut still at double.MaxValue also ends up here.
                        if (x >= entry.CueOut || timeForMixing < mixingConfig.MIXING_AutoMixDelayTime / 2000.0)
                            x = entry.CueOut  - (mixingConfig.MIXING_AutoMixDelayTime / 2000.0);

                        entry.Next = x;

                        _waveForm.AddMarker(UIResources.FRM_CONFIG_SECTION64, entry.Next);
                    }
                }
            }

            ShowMixingDatas(entry);

            if (doPFL)
            {
                nxt.MainForm.DoPFL(true, entry, null, null);
            }
        }

        /// <summary>
        /// Draws two slices: the start, from CueIn to FullLevel, and the end, from the earlier of
        /// Next and FadeOut to the earlier of CueOut and the duration. The track bar value, 0 to 5,
        /// pads each slice by that many seconds on both sides.
        /// </summary>
        private void ShowMixingDatas(MediaEntry entry)
        {
            int startFrame, lastFrame;

            // Math.Max with 0 turns a CueIn of -1 into 0. Example: CueIn 2.0 s with padding 1
            // starts at 1.0 s, about 333 frames.
            startFrame = _waveForm.Position2Frames(Math.Max(entry.CueIn, 0) - TrackBar_Duration_MixingCues.Value);
            if (startFrame < 0) {
                startFrame = 0;
            }
            // The end is held at or below the rendered frame count and otherwise at least 250
            // frames, so a start with no detected points still shows about 0.75 s.
            lastFrame = _waveForm.Position2Frames(Math.Max(entry.CueIn, entry.FullLevel) + TrackBar_Duration_MixingCues.Value);
            if (lastFrame > _waveForm.FramesRendered) {
                lastFrame = _waveForm.FramesRendered;
            } else if (lastFrame < 250) {
                lastFrame = 250;
            }
            PictureBox_Image_AutoMixLength.BackgroundImage = _waveForm.CreateBitmap(PictureBox_Image_AutoMixLength.Width, PictureBox_Image_AutoMixLength.Height, startFrame, lastFrame, true);

            // A start past the rendered frames is moved back by the padding from the end, using
            // 0.5 s when the track bar is 0. Example: padding 2 starts about 667 frames before the
            // end.
            startFrame = _waveForm.Position2Frames(Math.Min(entry.Next, entry.FadeOut) - TrackBar_Duration_MixingCues.Value);

            if (startFrame < 0)
                startFrame = 0;
            else if (startFrame > _waveForm.FramesRendered)
                startFrame = _waveForm.FramesRendered - _waveForm.Position2Frames(TrackBar_Duration_MixingCues.Value == 0 ? 0.5 : TrackBar_Duration_MixingCues.Value);

            lastFrame = _waveForm.Position2Frames(Math.Min(entry.CueOut, entry.Duration.TotalSeconds) + TrackBar_Duration_MixingCues.Value);
            if (lastFrame > _waveForm.FramesRendered)
                lastFrame = _waveForm.FramesRendered;
            PictureBox_Image_MixingCues.BackgroundImage = _waveForm.CreateBitmap(PictureBox_Image_MixingCues.Width, PictureBox_Image_MixingCues.Height, startFrame, lastFrame, true);

            // Datas Label
            Label_AutoMix_Datas.Text =
                $"CueIn: {(entry.CueIn == -1 ? double.NaN : entry.CueIn)}; " +
                $"FullLevel: {(entry.FullLevel == -1 ? double.NaN : entry.FullLevel)}";

            Label_MixingCues_Datas.Text =
                $"FadeOut: {(entry.FadeOut == double.MaxValue ? double.NaN : entry.FadeOut)};" +
                $"Next: {(entry.Next == double.MaxValue ? double.NaN : entry.Next)};" +
                $"CueOut: {(entry.CueOut == double.MaxValue ? double.NaN : entry.CueOut)}"; 

            // Duration
            GroupControl_Duration.Text = string.Format(UIResources.FRM_CONFIG_SECTION55, entry.Duration.TotalSeconds);
        }

        /// <summary>
        /// Redraws so the new padding applies; with no waveform there is nothing to redraw.
        /// </summary>
        private void TrackBar_Duration_MixingCues_ValueChanged(object sender, EventArgs e)
        {
            if (_waveForm != null)
                Render(false);
        }

        // Form Methods
        private void OnFormHelpClick(object sender, CancelEventArgs e)
        {
            // Opens help for the form title; setting Cancel stops WinForms from entering its
            // click-for-help cursor mode.
            HelpHelper.ShowHelp(this, this.Text);
            e.Cancel = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. It also sets the editor ranges that Apply relies on:
        /// NoFadingTrackLength 1 to 300, manual mix delay 100 to 200000 in steps of 50, the dB
        /// editors at least -999 in steps of 0.5, and the track bar 0 to 5. In the decimal
        /// constructors a last value of -2147483648 sets the sign, so { 9, 0, 0, -2147483648 } is
        /// -9. A last value of 65536 sets one decimal place, so { 5, 0, 0, 65536 } is 0.5. Change
        /// handlers are attached after the initial values, so those values do not reach
        /// ApplyChanges.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ConfigMixing));
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem2 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip3 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem3 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem3 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip4 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem4 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem4 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip5 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem5 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem5 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip6 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem6 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem6 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip7 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem7 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem7 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip8 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem8 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem8 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip9 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem9 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem9 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem10 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip10 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem11 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem10 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem12 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip11 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem13 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem11 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip12 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem14 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem12 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip13 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem15 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem13 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip14 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem16 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem14 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem17 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip15 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem18 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem15 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip16 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem19 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem16 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip17 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem20 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem17 = new DevExpress.Utils.ToolTipItem();
            SimpleButton_OK = new SimpleButton();
            ImageCollection_Images = new DevExpress.Utils.ImageCollection();
            ImageComboBoxEdit_MediaType = new ImageComboBoxEdit();
            Label_MediaType = new LabelControl();
            GroupControl_Manual = new GroupControl();
            SimpleButton_Hook = new SimpleButton();
            SpinEdit_NoFadingTrackLength_Value = new SpinEdit();
            Label_NoFadingTrackLength = new LabelControl();
            Label_NoFadingTrackLength_Unit = new LabelControl();
            SpinEdit_ManualMixDelayTime_Value = new SpinEdit();
            SpinEdit_ManualFadeInLength_Value = new SpinEdit();
            SpinEdit_ManualFadeOutLength_Value = new SpinEdit();
            Label_ManualMixDelayTime_Unit = new LabelControl();
            Label_ManualMixDelayTime = new LabelControl();
            Label_ManualFadeInLength_Unit = new LabelControl();
            Label_ManualFadeInLength = new LabelControl();
            Label_ManualFadeOutLength_Unit = new LabelControl();
            Label_ManualFadeOutLength = new LabelControl();
            GroupControl_Auto = new GroupControl();
            CheckedComboBoxEdit_ACPD_Options = new CheckedComboBoxEdit();
            Label_ACPD_Options = new LabelControl();
            CheckEdit_AutoNextPriority_Value = new CheckEdit();
            SpinEdit_AutoFadeInLengthMax_Value = new SpinEdit();
            SpinEdit_AutoFadeInLengthMin_Value = new SpinEdit();
            SpinEdit_AutoMixDelayTime_Value = new SpinEdit();
            SpinEdit_AutoNextDB_Value = new SpinEdit();
            SpinEdit_AutoCueInDB_Value = new SpinEdit();
            SpinEdit_AutoFadeOutLengthMax_Value = new SpinEdit();
            SpinEdit_AutoCueOutDB_Value = new SpinEdit();
            SpinEdit_AutoFadeOutLengthMin_Value = new SpinEdit();
            Label_AutoFadeOutLength_To = new LabelControl();
            Label_AutoFadeInLength_To = new LabelControl();
            Label_AutoFadeInLength_Unit = new LabelControl();
            Label_AutoMixDelayTime_Unit = new LabelControl();
            Label_AutoNextDB_Unit = new LabelControl();
            Label_AutoCueInDB_Unit = new LabelControl();
            Label_AutoFadeInLength = new LabelControl();
            Label_AutoCueOutDB_Unit = new LabelControl();
            Label_AutoMixDelayTime = new LabelControl();
            Label_AutoFadeOutLength_Unit = new LabelControl();
            Label_AutoCueOutDB = new LabelControl();
            Label_AutoNextDB = new LabelControl();
            Label_AutoCueInDB = new LabelControl();
            Label_AutoFadeOutLength = new LabelControl();
            SimpleButton_Apply = new SimpleButton();
            GroupControl_Duration = new GroupControl();
            Label_Filename_Sample = new LabelControl();
            SimpleButton_Sample = new SimpleButton();
            SimpleButton_Render = new SimpleButton();
            Label_MixingCues_Datas = new LabelControl();
            PictureBox_Image_MixingCues = new PictureBox();
            PictureBox_Image_AutoMixLength = new PictureBox();
            Label_AutoMix_Datas = new LabelControl();
            TrackBar_Duration_MixingCues = new TrackBarControl();
            ((ISupportInitialize)(ImageCollection_Images)).BeginInit();
            ((ISupportInitialize)(ImageComboBoxEdit_MediaType.Properties)).BeginInit();
            ((ISupportInitialize)(GroupControl_Manual)).BeginInit();
            GroupControl_Manual.SuspendLayout();
            ((ISupportInitialize)(SpinEdit_NoFadingTrackLength_Value.Properties)).BeginInit();
            ((ISupportInitialize)(SpinEdit_ManualMixDelayTime_Value.Properties)).BeginInit();
            ((ISupportInitialize)(SpinEdit_ManualFadeInLength_Value.Properties)).BeginInit();
            ((ISupportInitialize)(SpinEdit_ManualFadeOutLength_Value.Properties)).BeginInit();
            ((ISupportInitialize)(GroupControl_Auto)).BeginInit();
            GroupControl_Auto.SuspendLayout();
            ((ISupportInitialize)(CheckedComboBoxEdit_ACPD_Options.Properties)).BeginInit();
            ((ISupportInitialize)(CheckEdit_AutoNextPriority_Value.Properties)).BeginInit();
            ((ISupportInitialize)(SpinEdit_AutoFadeInLengthMax_Value.Properties)).BeginInit();
            ((ISupportInitialize)(SpinEdit_AutoFadeInLengthMin_Value.Properties)).BeginInit();
            ((ISupportInitialize)(SpinEdit_AutoMixDelayTime_Value.Properties)).BeginInit();
            ((ISupportInitialize)(SpinEdit_AutoNextDB_Value.Properties)).BeginInit();
            ((ISupportInitialize)(SpinEdit_AutoCueInDB_Value.Properties)).BeginInit();
            ((ISupportInitialize)(SpinEdit_AutoFadeOutLengthMax_Value.Properties)).BeginInit();
            ((ISupportInitialize)(SpinEdit_AutoCueOutDB_Value.Properties)).BeginInit();
            ((ISupportInitialize)(SpinEdit_AutoFadeOutLengthMin_Value.Properties)).BeginInit();
            ((ISupportInitialize)(GroupControl_Duration)).BeginInit();
            GroupControl_Duration.SuspendLayout();
            ((ISupportInitialize)(PictureBox_Image_MixingCues)).BeginInit();
            ((ISupportInitialize)(PictureBox_Image_AutoMixLength)).BeginInit();
            ((ISupportInitialize)(TrackBar_Duration_MixingCues)).BeginInit();
            ((ISupportInitialize)(TrackBar_Duration_MixingCues.Properties)).BeginInit();
            SuspendLayout();
            // 
            // SimpleButton_OK
            // 
            SimpleButton_OK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            SimpleButton_OK.DialogResult = DialogResult.OK;
            SimpleButton_OK.Location = new Point(530, 439);
            SimpleButton_OK.Name = "SimpleButton_OK";
            SimpleButton_OK.Size = new Size(75, 23);
            SimpleButton_OK.TabIndex = 7;
            SimpleButton_OK.Text = "";
            SimpleButton_OK.Click += new EventHandler(SimpleButton_OK_Click);
            // 
            // ImageCollection_Images
            // 
            ImageCollection_Images.ImageStream = (DevExpress.Utils.ImageCollectionStreamer)resources.GetObject("ImageCollection_Images.ImageStream");
            ImageCollection_Images.Images.SetKeyName(27, "");
            ImageCollection_Images.Images.SetKeyName(43, "");
            ImageCollection_Images.Images.SetKeyName(44, "");
            ImageCollection_Images.Images.SetKeyName(45, "");
            ImageCollection_Images.Images.SetKeyName(46, "");
            ImageCollection_Images.Images.SetKeyName(47, "");
            ImageCollection_Images.Images.SetKeyName(48, "");
            ImageCollection_Images.Images.SetKeyName(49, "");
            ImageCollection_Images.Images.SetKeyName(50, "");
            ImageCollection_Images.Images.SetKeyName(51, "");
            ImageCollection_Images.Images.SetKeyName(52, "");
            ImageCollection_Images.Images.SetKeyName(53, "");
            ImageCollection_Images.Images.SetKeyName(54, "");
            ImageCollection_Images.Images.SetKeyName(55, "");
            ImageCollection_Images.Images.SetKeyName(56, "");
            ImageCollection_Images.Images.SetKeyName(57, "");
            ImageCollection_Images.Images.SetKeyName(58, "");
            ImageCollection_Images.Images.SetKeyName(59, "");
            ImageCollection_Images.Images.SetKeyName(60, "");
            ImageCollection_Images.Images.SetKeyName(61, "");
            ImageCollection_Images.Images.SetKeyName(62, "");
            ImageCollection_Images.Images.SetKeyName(63, "");
            ImageCollection_Images.Images.SetKeyName(64, "");
            ImageCollection_Images.Images.SetKeyName(65, "");
            ImageCollection_Images.Images.SetKeyName(66, "");
            ImageCollection_Images.Images.SetKeyName(67, "");
            ImageCollection_Images.Images.SetKeyName(68, "");
            ImageCollection_Images.Images.SetKeyName(69, "");
            ImageCollection_Images.Images.SetKeyName(70, "");
            ImageCollection_Images.Images.SetKeyName(71, "");
            ImageCollection_Images.Images.SetKeyName(72, "");
            ImageCollection_Images.Images.SetKeyName(73, "");
            ImageCollection_Images.Images.SetKeyName(74, "");
            ImageCollection_Images.Images.SetKeyName(75, "");
            ImageCollection_Images.Images.SetKeyName(76, "");
            ImageCollection_Images.Images.SetKeyName(77, "");
            ImageCollection_Images.Images.SetKeyName(78, "");
            ImageCollection_Images.Images.SetKeyName(79, "");
            ImageCollection_Images.Images.SetKeyName(80, "");
            ImageCollection_Images.Images.SetKeyName(81, "");
            ImageCollection_Images.Images.SetKeyName(82, "");
            ImageCollection_Images.Images.SetKeyName(83, "");
            ImageCollection_Images.Images.SetKeyName(84, "");
            ImageCollection_Images.Images.SetKeyName(85, "");
            ImageCollection_Images.Images.SetKeyName(86, "");
            ImageCollection_Images.Images.SetKeyName(87, "");
            // 
            // ImageComboBoxEdit_MediaType
            // 
            ImageComboBoxEdit_MediaType.Location = new Point(81, 12);
            ImageComboBoxEdit_MediaType.Name = "ImageComboBoxEdit_MediaType";
            ImageComboBoxEdit_MediaType.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            ImageComboBoxEdit_MediaType.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            ImageComboBoxEdit_MediaType.Properties.DropDownRows = 9;
            ImageComboBoxEdit_MediaType.Properties.Items.AddRange(new ImageComboBoxItem[] {
                new ImageComboBoxItem("", 4, 14),
                new ImageComboBoxItem("", 5, 15),
                new ImageComboBoxItem("", 49, 43),
                new ImageComboBoxItem("", 52, 44),
                new ImageComboBoxItem("", 21, 45),
                new ImageComboBoxItem("", 20, 29),
                new ImageComboBoxItem("", 53, 46),
                new ImageComboBoxItem("", 55, 47),
                new ImageComboBoxItem("", 23, 48),
                new ImageComboBoxItem("", 24, 49),
                new ImageComboBoxItem("", 42, 50),
                new ImageComboBoxItem("", 43, 51),
                new ImageComboBoxItem("", 25, 52),
                new ImageComboBoxItem("", 27, 53),
                new ImageComboBoxItem("", 17, 31),
                new ImageComboBoxItem("", 13, 23),
                new ImageComboBoxItem("", 14, 24),
                new ImageComboBoxItem("", 11, 21),
                new ImageComboBoxItem("", 29, 54),
                new ImageComboBoxItem("", 3, 13),
                new ImageComboBoxItem("", 30, 55),
                new ImageComboBoxItem("", 51, 56),
                new ImageComboBoxItem("", 31, 57),
                new ImageComboBoxItem("", 32, 58),
                new ImageComboBoxItem("", 46, 59),
                new ImageComboBoxItem("", 0, 10),
                new ImageComboBoxItem("", 1, 11),
                new ImageComboBoxItem("", 2, 12),
                new ImageComboBoxItem("", 6, 16),
                new ImageComboBoxItem("", 45, 60),
                new ImageComboBoxItem("", 44, 61),
                new ImageComboBoxItem("", 41, 62),
                new ImageComboBoxItem("", 47, 63),
                new ImageComboBoxItem("", 54, 64),
                new ImageComboBoxItem("", 33, 65),
                new ImageComboBoxItem("", 19, 30),
                new ImageComboBoxItem("", 10, 20),
                new ImageComboBoxItem("", 34, 66),
                new ImageComboBoxItem("", 12, 22),
                new ImageComboBoxItem("", 22, 67),
                new ImageComboBoxItem("", 26, 68),
                new ImageComboBoxItem("", 7, 17),
                new ImageComboBoxItem("", 35, 69),
                new ImageComboBoxItem("", 37, 70),
                new ImageComboBoxItem("", 36, 71),
                new ImageComboBoxItem("", 28, 72),
                new ImageComboBoxItem("", 38, 73),
                new ImageComboBoxItem("", 48, 74),
                new ImageComboBoxItem("", 40, 75),
                new ImageComboBoxItem("", 39, 76),
                new ImageComboBoxItem("", 9, 19),
                new ImageComboBoxItem("", 56, 77),
                new ImageComboBoxItem("", 57, 78),
                new ImageComboBoxItem("", 58, 79),
                new ImageComboBoxItem("", 59, 80),
                new ImageComboBoxItem("", 60, 81),
                new ImageComboBoxItem("", 61, 82),
                new ImageComboBoxItem("", 62, 83),
                new ImageComboBoxItem("", 63, 84),
                new ImageComboBoxItem("", 64, 85),
                new ImageComboBoxItem("", 16, 26),
                new ImageComboBoxItem("", 15, 25),
                new ImageComboBoxItem("", 8, 18),
                new ImageComboBoxItem("", 50, 86),
                new ImageComboBoxItem("", 18, 28)});
            ImageComboBoxEdit_MediaType.Properties.SmallImages = ImageCollection_Images;
            ImageComboBoxEdit_MediaType.Properties.Sorted = true;
            ImageComboBoxEdit_MediaType.Size = new Size(436, 20);
            ImageComboBoxEdit_MediaType.TabIndex = 1;
            ImageComboBoxEdit_MediaType.SelectedIndexChanged += new EventHandler(ImageComboBoxEdit_MediaType_SelectedIndexChanged);
            // 
            // Label_MediaType
            // 
            Label_MediaType.Location = new Point(12, 15);
            Label_MediaType.Name = "Label_MediaType";
            Label_MediaType.Size = new Size(59, 13);
            toolTipTitleItem1.Text = "";
            toolTipItem1.LeftIndent = 6;
            toolTipItem1.Text = "";
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            Label_MediaType.SuperTip = superToolTip1;
            Label_MediaType.TabIndex = 0;
            Label_MediaType.Text = "";
            // 
            // GroupControl_Manual
            // 
            GroupControl_Manual.Controls.Add(SimpleButton_Hook);
            GroupControl_Manual.Controls.Add(SpinEdit_NoFadingTrackLength_Value);
            GroupControl_Manual.Controls.Add(Label_NoFadingTrackLength);
            GroupControl_Manual.Controls.Add(Label_NoFadingTrackLength_Unit);
            GroupControl_Manual.Controls.Add(SpinEdit_ManualMixDelayTime_Value);
            GroupControl_Manual.Controls.Add(SpinEdit_ManualFadeInLength_Value);
            GroupControl_Manual.Controls.Add(SpinEdit_ManualFadeOutLength_Value);
            GroupControl_Manual.Controls.Add(Label_ManualMixDelayTime_Unit);
            GroupControl_Manual.Controls.Add(Label_ManualMixDelayTime);
            GroupControl_Manual.Controls.Add(Label_ManualFadeInLength_Unit);
            GroupControl_Manual.Controls.Add(Label_ManualFadeInLength);
            GroupControl_Manual.Controls.Add(Label_ManualFadeOutLength_Unit);
            GroupControl_Manual.Controls.Add(Label_ManualFadeOutLength);
            GroupControl_Manual.Location = new Point(12, 176);
            GroupControl_Manual.Name = "GroupControl_Manual";
            GroupControl_Manual.Size = new Size(593, 78);
            GroupControl_Manual.TabIndex = 3;
            GroupControl_Manual.Text = "";
            // 
            // SimpleButton_Hook
            // 
            SimpleButton_Hook.ImageIndex = 87;
            SimpleButton_Hook.ImageList = ImageCollection_Images;
            SimpleButton_Hook.Location = new Point(523, 51);
            SimpleButton_Hook.Name = "SimpleButton_Hook";
            SimpleButton_Hook.Size = new Size(65, 20);
            toolTipTitleItem2.Text = "";
            toolTipItem2.LeftIndent = 6;
            toolTipItem2.Text = resources.GetString("toolTipItem2.Text");
            superToolTip2.Items.Add(toolTipTitleItem2);
            superToolTip2.Items.Add(toolTipItem2);
            SimpleButton_Hook.SuperTip = superToolTip2;
            SimpleButton_Hook.TabIndex = 12;
            SimpleButton_Hook.Text = "";
            SimpleButton_Hook.Click += new EventHandler(SimpleButton_Hook_Click);
            // 
            // SpinEdit_NoFadingTrackLength_Value
            // 
            SpinEdit_NoFadingTrackLength_Value.EditValue = new decimal(new int[] { 2, 0, 0, 0 });
            SpinEdit_NoFadingTrackLength_Value.Location = new Point(404, 51);
            SpinEdit_NoFadingTrackLength_Value.Name = "SpinEdit_NoFadingTrackLength_Value";
            SpinEdit_NoFadingTrackLength_Value.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
            SpinEdit_NoFadingTrackLength_Value.Properties.IsFloatValue = false;
            SpinEdit_NoFadingTrackLength_Value.Properties.Mask.EditMask = "";
            SpinEdit_NoFadingTrackLength_Value.Properties.Mask.UseMaskAsDisplayFormat = true;
            SpinEdit_NoFadingTrackLength_Value.Properties.MaxValue = new decimal(new int[] { 300, 0, 0, 0 });
            SpinEdit_NoFadingTrackLength_Value.Properties.MinValue = new decimal(new int[] { 1, 0, 0, 0 });
            SpinEdit_NoFadingTrackLength_Value.Size = new Size(74, 20);
            SpinEdit_NoFadingTrackLength_Value.TabIndex = 10;
            SpinEdit_NoFadingTrackLength_Value.EditValueChanged += new EventHandler(ApplyChanges);
            // 
            // Label_NoFadingTrackLength
            // 
            Label_NoFadingTrackLength.Location = new Point(306, 54);
            Label_NoFadingTrackLength.Name = "Label_NoFadingTrackLength";
            Label_NoFadingTrackLength.Size = new Size(92, 13);
            toolTipTitleItem3.Text = "";
            toolTipItem3.LeftIndent = 6;
            toolTipItem3.Text = "";
            superToolTip3.Items.Add(toolTipTitleItem3);
            superToolTip3.Items.Add(toolTipItem3);
            Label_NoFadingTrackLength.SuperTip = superToolTip3;
            Label_NoFadingTrackLength.TabIndex = 9;
            Label_NoFadingTrackLength.Text = "";
            // 
            // Label_NoFadingTrackLength_Unit
            // 
            Label_NoFadingTrackLength_Unit.Location = new Point(484, 54);
            Label_NoFadingTrackLength_Unit.Name = "Label_NoFadingTrackLength_Unit";
            Label_NoFadingTrackLength_Unit.Size = new Size(20, 13);
            Label_NoFadingTrackLength_Unit.TabIndex = 11;
            Label_NoFadingTrackLength_Unit.Text = "";
            // 
            // SpinEdit_ManualMixDelayTime_Value
            // 
            SpinEdit_ManualMixDelayTime_Value.EditValue = new decimal(new int[] { 1500, 0, 0, 0 });
            SpinEdit_ManualMixDelayTime_Value.Location = new Point(404, 24);
            SpinEdit_ManualMixDelayTime_Value.Name = "SpinEdit_ManualMixDelayTime_Value";
            SpinEdit_ManualMixDelayTime_Value.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
            SpinEdit_ManualMixDelayTime_Value.Properties.Increment = new decimal(new int[] { 50, 0, 0, 0 });
            SpinEdit_ManualMixDelayTime_Value.Properties.IsFloatValue = false;
            SpinEdit_ManualMixDelayTime_Value.Properties.Mask.EditMask = "";
            SpinEdit_ManualMixDelayTime_Value.Properties.Mask.UseMaskAsDisplayFormat = true;
            SpinEdit_ManualMixDelayTime_Value.Properties.MaxValue = new decimal(new int[] { 200000, 0, 0, 0 });
            SpinEdit_ManualMixDelayTime_Value.Properties.MinValue = new decimal(new int[] { 100, 0, 0, 0 });
            SpinEdit_ManualMixDelayTime_Value.Size = new Size(74, 20);
            SpinEdit_ManualMixDelayTime_Value.TabIndex = 7;
            SpinEdit_ManualMixDelayTime_Value.EditValueChanged += new EventHandler(ApplyChanges);
            // 
            // SpinEdit_ManualFadeInLength_Value
            // 
            SpinEdit_ManualFadeInLength_Value.EditValue = new decimal(new int[] { 1000, 0, 0, 0 });
            SpinEdit_ManualFadeInLength_Value.Location = new Point(101, 25);
            SpinEdit_ManualFadeInLength_Value.Name = "SpinEdit_ManualFadeInLength_Value";
            SpinEdit_ManualFadeInLength_Value.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
            SpinEdit_ManualFadeInLength_Value.Properties.Increment = new decimal(new int[] { 50, 0, 0, 0 });
            SpinEdit_ManualFadeInLength_Value.Properties.IsFloatValue = false;
            SpinEdit_ManualFadeInLength_Value.Properties.Mask.EditMask = "";
            SpinEdit_ManualFadeInLength_Value.Properties.Mask.UseMaskAsDisplayFormat = true;
            SpinEdit_ManualFadeInLength_Value.Properties.MaxValue = new decimal(new int[] { 20000, 0, 0, 0 });
            SpinEdit_ManualFadeInLength_Value.Size = new Size(75, 20);
            SpinEdit_ManualFadeInLength_Value.TabIndex = 1;
            SpinEdit_ManualFadeInLength_Value.EditValueChanged += new EventHandler(ApplyChanges);
            // 
            // SpinEdit_ManualFadeOutLength_Value
            // 
            SpinEdit_ManualFadeOutLength_Value.EditValue = new decimal(new int[] { 5000, 0, 0, 0 });
            SpinEdit_ManualFadeOutLength_Value.Location = new Point(101, 51);
            SpinEdit_ManualFadeOutLength_Value.Name = "SpinEdit_ManualFadeOutLength_Value";
            SpinEdit_ManualFadeOutLength_Value.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
            SpinEdit_ManualFadeOutLength_Value.Properties.Increment = new decimal(new int[] { 50, 0, 0, 0 });
            SpinEdit_ManualFadeOutLength_Value.Properties.IsFloatValue = false;
            SpinEdit_ManualFadeOutLength_Value.Properties.Mask.EditMask = "";
            SpinEdit_ManualFadeOutLength_Value.Properties.Mask.UseMaskAsDisplayFormat = true;
            SpinEdit_ManualFadeOutLength_Value.Properties.MaxValue = new decimal(new int[] { 200000, 0, 0, 0 });
            SpinEdit_ManualFadeOutLength_Value.Size = new Size(75, 20);
            SpinEdit_ManualFadeOutLength_Value.TabIndex = 4;
            SpinEdit_ManualFadeOutLength_Value.EditValueChanged += new EventHandler(ApplyChanges);
            // 
            // Label_ManualMixDelayTime_Unit
            // 
            Label_ManualMixDelayTime_Unit.Location = new Point(484, 27);
            Label_ManualMixDelayTime_Unit.Name = "Label_ManualMixDelayTime_Unit";
            Label_ManualMixDelayTime_Unit.Size = new Size(13, 13);
            Label_ManualMixDelayTime_Unit.TabIndex = 8;
            Label_ManualMixDelayTime_Unit.Text = "";
            // 
            // Label_ManualMixDelayTime
            // 
            Label_ManualMixDelayTime.Location = new Point(322, 27);
            Label_ManualMixDelayTime.Name = "Label_ManualMixDelayTime";
            Label_ManualMixDelayTime.Size = new Size(76, 13);
            toolTipTitleItem4.Text = "";
            toolTipItem4.Appearance.Image = (Image)resources.GetObject("toolTipItem4.Appearance.Image");
            toolTipItem4.Appearance.Options.UseImage = true;
            toolTipItem4.Image = (Image)resources.GetObject("toolTipItem4.Image");
            toolTipItem4.LeftIndent = 6;
            toolTipItem4.Text = resources.GetString("toolTipItem4.Text");
            superToolTip4.Items.Add(toolTipTitleItem4);
            superToolTip4.Items.Add(toolTipItem4);
            Label_ManualMixDelayTime.SuperTip = superToolTip4;
            Label_ManualMixDelayTime.TabIndex = 6;
            Label_ManualMixDelayTime.Text = "";
            // 
            // Label_ManualFadeInLength_Unit
            // 
            Label_ManualFadeInLength_Unit.Location = new Point(183, 28);
            Label_ManualFadeInLength_Unit.Name = "Label_ManualFadeInLength_Unit";
            Label_ManualFadeInLength_Unit.Size = new Size(13, 13);
            Label_ManualFadeInLength_Unit.TabIndex = 2;
            Label_ManualFadeInLength_Unit.Text = "";
            // 
            // Label_ManualFadeInLength
            // 
            Label_ManualFadeInLength.Location = new Point(17, 28);
            Label_ManualFadeInLength.Name = "Label_ManualFadeInLength";
            Label_ManualFadeInLength.Size = new Size(78, 13);
            toolTipTitleItem5.Text = "";
            toolTipItem5.Appearance.Image = (Image)resources.GetObject("toolTipItem5.Appearance.Image");
            toolTipItem5.Appearance.Options.UseImage = true;
            toolTipItem5.Image = (Image)resources.GetObject("toolTipItem5.Image");
            toolTipItem5.LeftIndent = 6;
            toolTipItem5.Text = "";
            superToolTip5.Items.Add(toolTipTitleItem5);
            superToolTip5.Items.Add(toolTipItem5);
            Label_ManualFadeInLength.SuperTip = superToolTip5;
            Label_ManualFadeInLength.TabIndex = 0;
            Label_ManualFadeInLength.Text = "";
            // 
            // Label_ManualFadeOutLength_Unit
            // 
            Label_ManualFadeOutLength_Unit.Location = new Point(182, 54);
            Label_ManualFadeOutLength_Unit.Name = "Label_ManualFadeOutLength_Unit";
            Label_ManualFadeOutLength_Unit.Size = new Size(13, 13);
            Label_ManualFadeOutLength_Unit.TabIndex = 5;
            Label_ManualFadeOutLength_Unit.Text = "";
            // 
            // Label_ManualFadeOutLength
            // 
            Label_ManualFadeOutLength.Location = new Point(9, 54);
            Label_ManualFadeOutLength.Name = "Label_ManualFadeOutLength";
            Label_ManualFadeOutLength.Size = new Size(86, 13);
            toolTipTitleItem6.Text = "";
            toolTipItem6.Appearance.Image = (Image)resources.GetObject("toolTipItem6.Appearance.Image");
            toolTipItem6.Appearance.Options.UseImage = true;
            toolTipItem6.Image = (Image)resources.GetObject("toolTipItem6.Image");
            toolTipItem6.LeftIndent = 6;
            toolTipItem6.Text = "";
            superToolTip6.Items.Add(toolTipTitleItem6);
            superToolTip6.Items.Add(toolTipItem6);
            Label_ManualFadeOutLength.SuperTip = superToolTip6;
            Label_ManualFadeOutLength.TabIndex = 3;
            Label_ManualFadeOutLength.Text = "";
            // 
            // GroupControl_Auto
            // 
            GroupControl_Auto.Controls.Add(CheckedComboBoxEdit_ACPD_Options);
            GroupControl_Auto.Controls.Add(Label_ACPD_Options);
            GroupControl_Auto.Controls.Add(CheckEdit_AutoNextPriority_Value);
            GroupControl_Auto.Controls.Add(SpinEdit_AutoFadeInLengthMax_Value);
            GroupControl_Auto.Controls.Add(SpinEdit_AutoFadeInLengthMin_Value);
            GroupControl_Auto.Controls.Add(SpinEdit_AutoMixDelayTime_Value);
            GroupControl_Auto.Controls.Add(SpinEdit_AutoNextDB_Value);
            GroupControl_Auto.Controls.Add(SpinEdit_AutoCueInDB_Value);
            GroupControl_Auto.Controls.Add(SpinEdit_AutoFadeOutLengthMax_Value);
            GroupControl_Auto.Controls.Add(SpinEdit_AutoCueOutDB_Value);
            GroupControl_Auto.Controls.Add(SpinEdit_AutoFadeOutLengthMin_Value);
            GroupControl_Auto.Controls.Add(Label_AutoFadeOutLength_To);
            GroupControl_Auto.Controls.Add(Label_AutoFadeInLength_To);
            GroupControl_Auto.Controls.Add(Label_AutoFadeInLength_Unit);
            GroupControl_Auto.Controls.Add(Label_AutoMixDelayTime_Unit);
            GroupControl_Auto.Controls.Add(Label_AutoNextDB_Unit);
            GroupControl_Auto.Controls.Add(Label_AutoCueInDB_Unit);
            GroupControl_Auto.Controls.Add(Label_AutoFadeInLength);
            GroupControl_Auto.Controls.Add(Label_AutoCueOutDB_Unit);
            GroupControl_Auto.Controls.Add(Label_AutoMixDelayTime);
            GroupControl_Auto.Controls.Add(Label_AutoFadeOutLength_Unit);
            GroupControl_Auto.Controls.Add(Label_AutoCueOutDB);
            GroupControl_Auto.Controls.Add(Label_AutoNextDB);
            GroupControl_Auto.Controls.Add(Label_AutoCueInDB);
            GroupControl_Auto.Controls.Add(Label_AutoFadeOutLength);
            GroupControl_Auto.Location = new Point(12, 40);
            GroupControl_Auto.Name = "GroupControl_Auto";
            GroupControl_Auto.Size = new Size(593, 130);
            GroupControl_Auto.TabIndex = 2;
            GroupControl_Auto.Text = "";
            // 
            // CheckedComboBoxEdit_ACPD_Options
            // 
            CheckedComboBoxEdit_ACPD_Options.Location = new Point(101, 102);
            CheckedComboBoxEdit_ACPD_Options.Name = "CheckedComboBoxEdit_ACPD_Options";
            CheckedComboBoxEdit_ACPD_Options.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            CheckedComboBoxEdit_ACPD_Options.Properties.DropDownRows = 10;
            CheckedComboBoxEdit_ACPD_Options.Size = new Size(377, 20);
            CheckedComboBoxEdit_ACPD_Options.TabIndex = 37;
            CheckedComboBoxEdit_ACPD_Options.EditValueChanged += new EventHandler(ApplyChanges);
            // 
            // Label_ACPD_Options
            // 
            Label_ACPD_Options.Location = new Point(54, 105);
            Label_ACPD_Options.Name = "Label_ACPD_Options";
            Label_ACPD_Options.Size = new Size(41, 13);
            toolTipTitleItem7.Text = "";
            toolTipItem7.LeftIndent = 6;
            toolTipItem7.Text = resources.GetString("toolTipItem7.Text");
            superToolTip7.Items.Add(toolTipTitleItem7);
            superToolTip7.Items.Add(toolTipItem7);
            Label_ACPD_Options.SuperTip = superToolTip7;
            Label_ACPD_Options.TabIndex = 36;
            Label_ACPD_Options.Text = "";
            // 
            // CheckEdit_AutoNextPriority_Value
            // 
            CheckEdit_AutoNextPriority_Value.Location = new Point(510, 50);
            CheckEdit_AutoNextPriority_Value.Name = "CheckEdit_AutoNextPriority_Value";
            CheckEdit_AutoNextPriority_Value.Properties.AutoWidth = true;
            CheckEdit_AutoNextPriority_Value.Properties.Caption = "";
            CheckEdit_AutoNextPriority_Value.Size = new Size(56, 19);
            toolTipTitleItem8.Text = "";
            toolTipItem8.LeftIndent = 6;
            toolTipItem8.Text = resources.GetString("toolTipItem8.Text");
            superToolTip8.Items.Add(toolTipTitleItem8);
            superToolTip8.Items.Add(toolTipItem8);
            CheckEdit_AutoNextPriority_Value.SuperTip = superToolTip8;
            CheckEdit_AutoNextPriority_Value.TabIndex = 14;
            CheckEdit_AutoNextPriority_Value.CheckedChanged += new EventHandler(ApplyChanges);
            // 
            // SpinEdit_AutoFadeInLengthMax_Value
            // 
            SpinEdit_AutoFadeInLengthMax_Value.EditValue = new decimal(new int[] { 500, 0, 0, 0 });
            SpinEdit_AutoFadeInLengthMax_Value.Location = new Point(201, 24);
            SpinEdit_AutoFadeInLengthMax_Value.Name = "SpinEdit_AutoFadeInLengthMax_Value";
            SpinEdit_AutoFadeInLengthMax_Value.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
            SpinEdit_AutoFadeInLengthMax_Value.Properties.Increment = new decimal(new int[] { 50, 0, 0, 0 });
            SpinEdit_AutoFadeInLengthMax_Value.Properties.IsFloatValue = false;
            SpinEdit_AutoFadeInLengthMax_Value.Properties.Mask.EditMask = "";
            SpinEdit_AutoFadeInLengthMax_Value.Properties.Mask.UseMaskAsDisplayFormat = true;
            SpinEdit_AutoFadeInLengthMax_Value.Properties.MaxValue = new decimal(new int[] { 200000, 0, 0, 0 });
            SpinEdit_AutoFadeInLengthMax_Value.Size = new Size(74, 20);
            SpinEdit_AutoFadeInLengthMax_Value.TabIndex = 3;
            SpinEdit_AutoFadeInLengthMax_Value.EditValueChanged += new EventHandler(ApplyChanges);
            // 
            // SpinEdit_AutoFadeInLengthMin_Value
            // 
            SpinEdit_AutoFadeInLengthMin_Value.EditValue = new decimal(new int[] { 50, 0, 0, 0 });
            SpinEdit_AutoFadeInLengthMin_Value.Location = new Point(101, 24);
            SpinEdit_AutoFadeInLengthMin_Value.Name = "SpinEdit_AutoFadeInLengthMin_Value";
            SpinEdit_AutoFadeInLengthMin_Value.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
            SpinEdit_AutoFadeInLengthMin_Value.Properties.IsFloatValue = false;
            SpinEdit_AutoFadeInLengthMin_Value.Properties.Mask.EditMask = "";
            SpinEdit_AutoFadeInLengthMin_Value.Properties.Mask.UseMaskAsDisplayFormat = true;
            SpinEdit_AutoFadeInLengthMin_Value.Properties.MaxValue = new decimal(new int[] { 200000, 0, 0, 0 });
            SpinEdit_AutoFadeInLengthMin_Value.Size = new Size(75, 20);
            SpinEdit_AutoFadeInLengthMin_Value.TabIndex = 1;
            SpinEdit_AutoFadeInLengthMin_Value.EditValueChanged += new EventHandler(ApplyChanges);
            // 
            // SpinEdit_AutoMixDelayTime_Value
            // 
            SpinEdit_AutoMixDelayTime_Value.EditValue = new decimal(new int[] { 1500, 0, 0, 0 });
            SpinEdit_AutoMixDelayTime_Value.Location = new Point(101, 50);
            SpinEdit_AutoMixDelayTime_Value.Name = "SpinEdit_AutoMixDelayTime_Value";
            SpinEdit_AutoMixDelayTime_Value.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
            SpinEdit_AutoMixDelayTime_Value.Properties.Increment = new decimal(new int[] { 50, 0, 0, 0 });
            SpinEdit_AutoMixDelayTime_Value.Properties.IsFloatValue = false;
            SpinEdit_AutoMixDelayTime_Value.Properties.Mask.EditMask = "";
            SpinEdit_AutoMixDelayTime_Value.Properties.Mask.UseMaskAsDisplayFormat = true;
            SpinEdit_AutoMixDelayTime_Value.Properties.MaxValue = new decimal(new int[] { 200000, 0, 0, 0 });
            SpinEdit_AutoMixDelayTime_Value.Properties.MinValue = new decimal(new int[] { 100, 0, 0, 0 });
            SpinEdit_AutoMixDelayTime_Value.Size = new Size(75, 20);
            SpinEdit_AutoMixDelayTime_Value.TabIndex = 9;
            SpinEdit_AutoMixDelayTime_Value.EditValueChanged += new EventHandler(ApplyChanges);
            // 
            // SpinEdit_AutoNextDB_Value
            // 
            SpinEdit_AutoNextDB_Value.EditValue = new decimal(new int[] { 9, 0, 0, -2147483648 });
            SpinEdit_AutoNextDB_Value.Location = new Point(404, 50);
            SpinEdit_AutoNextDB_Value.Name = "SpinEdit_AutoNextDB_Value";
            SpinEdit_AutoNextDB_Value.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
            SpinEdit_AutoNextDB_Value.Properties.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
            SpinEdit_AutoNextDB_Value.Properties.Mask.EditMask = "";
            SpinEdit_AutoNextDB_Value.Properties.Mask.UseMaskAsDisplayFormat = true;
            SpinEdit_AutoNextDB_Value.Properties.MinValue = new decimal(new int[] { 999, 0, 0, -2147483648 });
            SpinEdit_AutoNextDB_Value.Size = new Size(74, 20);
            SpinEdit_AutoNextDB_Value.TabIndex = 12;
            SpinEdit_AutoNextDB_Value.EditValueChanged += new EventHandler(ApplyChanges);
            // 
            // SpinEdit_AutoCueInDB_Value
            // 
            SpinEdit_AutoCueInDB_Value.EditValue = new decimal(new int[] { 24, 0, 0, -2147483648 });
            SpinEdit_AutoCueInDB_Value.Location = new Point(404, 24);
            SpinEdit_AutoCueInDB_Value.Name = "SpinEdit_AutoCueInDB_Value";
            SpinEdit_AutoCueInDB_Value.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
            SpinEdit_AutoCueInDB_Value.Properties.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
            SpinEdit_AutoCueInDB_Value.Properties.Mask.EditMask = "";
            SpinEdit_AutoCueInDB_Value.Properties.Mask.UseMaskAsDisplayFormat = true;
            SpinEdit_AutoCueInDB_Value.Properties.MinValue = new decimal(new int[] { 999, 0, 0, -2147483648 });
            SpinEdit_AutoCueInDB_Value.Size = new Size(74, 20);
            SpinEdit_AutoCueInDB_Value.TabIndex = 6;
            SpinEdit_AutoCueInDB_Value.EditValueChanged += new EventHandler(ApplyChanges);
            // 
            // SpinEdit_AutoFadeOutLengthMax_Value
            // 
            SpinEdit_AutoFadeOutLengthMax_Value.EditValue = new decimal(new int[] { 6000, 0, 0, 0 });
            SpinEdit_AutoFadeOutLengthMax_Value.Location = new Point(200, 76);
            SpinEdit_AutoFadeOutLengthMax_Value.Name = "SpinEdit_AutoFadeOutLengthMax_Value";
            SpinEdit_AutoFadeOutLengthMax_Value.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
            SpinEdit_AutoFadeOutLengthMax_Value.Properties.Increment = new decimal(new int[] { 50, 0, 0, 0 });
            SpinEdit_AutoFadeOutLengthMax_Value.Properties.Mask.EditMask = "";
            SpinEdit_AutoFadeOutLengthMax_Value.Properties.Mask.UseMaskAsDisplayFormat = true;
            SpinEdit_AutoFadeOutLengthMax_Value.Properties.MaxValue = new decimal(new int[] { 200000, 0, 0, 0 });
            SpinEdit_AutoFadeOutLengthMax_Value.Size = new Size(74, 20);
            SpinEdit_AutoFadeOutLengthMax_Value.TabIndex = 18;
            SpinEdit_AutoFadeOutLengthMax_Value.EditValueChanged += new EventHandler(ApplyChanges);
            // 
            // SpinEdit_AutoCueOutDB_Value
            // 
            SpinEdit_AutoCueOutDB_Value.EditValue = new decimal(new int[] { 36, 0, 0, -2147483648 });
            SpinEdit_AutoCueOutDB_Value.Location = new Point(404, 76);
            SpinEdit_AutoCueOutDB_Value.Name = "SpinEdit_AutoCueOutDB_Value";
            SpinEdit_AutoCueOutDB_Value.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
            SpinEdit_AutoCueOutDB_Value.Properties.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
            SpinEdit_AutoCueOutDB_Value.Properties.Mask.EditMask = "";
            SpinEdit_AutoCueOutDB_Value.Properties.Mask.UseMaskAsDisplayFormat = true;
            SpinEdit_AutoCueOutDB_Value.Properties.MinValue = new decimal(new int[] { 999, 0, 0, -2147483648 });
            SpinEdit_AutoCueOutDB_Value.Size = new Size(74, 20);
            SpinEdit_AutoCueOutDB_Value.TabIndex = 21;
            SpinEdit_AutoCueOutDB_Value.EditValueChanged += new EventHandler(ApplyChanges);
            // 
            // SpinEdit_AutoFadeOutLengthMin_Value
            // 
            SpinEdit_AutoFadeOutLengthMin_Value.EditValue = new decimal(new int[] { 2500, 0, 0, 0 });
            SpinEdit_AutoFadeOutLengthMin_Value.Location = new Point(101, 76);
            SpinEdit_AutoFadeOutLengthMin_Value.Name = "SpinEdit_AutoFadeOutLengthMin_Value";
            SpinEdit_AutoFadeOutLengthMin_Value.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
            SpinEdit_AutoFadeOutLengthMin_Value.Properties.Increment = new decimal(new int[] { 50, 0, 0, 0 });
            SpinEdit_AutoFadeOutLengthMin_Value.Properties.Mask.EditMask = "";
            SpinEdit_AutoFadeOutLengthMin_Value.Properties.Mask.UseMaskAsDisplayFormat = true;
            SpinEdit_AutoFadeOutLengthMin_Value.Properties.MaxValue = new decimal(new int[] { 200000, 0, 0, 0 });
            SpinEdit_AutoFadeOutLengthMin_Value.Size = new Size(75, 20);
            SpinEdit_AutoFadeOutLengthMin_Value.TabIndex = 16;
            SpinEdit_AutoFadeOutLengthMin_Value.EditValueChanged += new EventHandler(ApplyChanges);
            // 
            // Label_AutoFadeOutLength_To
            // 
            Label_AutoFadeOutLength_To.Location = new Point(186, 79);
            Label_AutoFadeOutLength_To.Name = "Label_AutoFadeOutLength_To";
            Label_AutoFadeOutLength_To.Size = new Size(4, 13);
            Label_AutoFadeOutLength_To.TabIndex = 17;
            Label_AutoFadeOutLength_To.Text = "";
            // 
            // Label_AutoFadeInLength_To
            // 
            Label_AutoFadeInLength_To.Location = new Point(187, 27);
            Label_AutoFadeInLength_To.Name = "Label_AutoFadeInLength_To";
            Label_AutoFadeInLength_To.Size = new Size(4, 13);
            Label_AutoFadeInLength_To.TabIndex = 2;
            Label_AutoFadeInLength_To.Text = "";
            // 
            // Label_AutoFadeInLength_Unit
            // 
            Label_AutoFadeInLength_Unit.Location = new Point(281, 27);
            Label_AutoFadeInLength_Unit.Name = "Label_AutoFadeInLength_Unit";
            Label_AutoFadeInLength_Unit.Size = new Size(13, 13);
            Label_AutoFadeInLength_Unit.TabIndex = 4;
            Label_AutoFadeInLength_Unit.Text = "";
            // 
            // Label_AutoMixDelayTime_Unit
            // 
            Label_AutoMixDelayTime_Unit.Location = new Point(182, 53);
            Label_AutoMixDelayTime_Unit.Name = "Label_AutoMixDelayTime_Unit";
            Label_AutoMixDelayTime_Unit.Size = new Size(13, 13);
            Label_AutoMixDelayTime_Unit.TabIndex = 10;
            Label_AutoMixDelayTime_Unit.Text = "";
            // 
            // Label_AutoNextDB_Unit
            // 
            Label_AutoNextDB_Unit.Location = new Point(484, 53);
            Label_AutoNextDB_Unit.Name = "Label_AutoNextDB_Unit";
            Label_AutoNextDB_Unit.Size = new Size(12, 13);
            Label_AutoNextDB_Unit.TabIndex = 13;
            Label_AutoNextDB_Unit.Text = "";
            // 
            // Label_AutoCueInDB_Unit
            // 
            Label_AutoCueInDB_Unit.Location = new Point(484, 27);
            Label_AutoCueInDB_Unit.Name = "Label_AutoCueInDB_Unit";
            Label_AutoCueInDB_Unit.Size = new Size(12, 13);
            Label_AutoCueInDB_Unit.TabIndex = 7;
            Label_AutoCueInDB_Unit.Text = "";
            // 
            // Label_AutoFadeInLength
            // 
            Label_AutoFadeInLength.Location = new Point(17, 28);
            Label_AutoFadeInLength.Name = "Label_AutoFadeInLength";
            Label_AutoFadeInLength.Size = new Size(78, 13);
            toolTipTitleItem9.Text = "";
            toolTipItem9.Appearance.Image = (Image)resources.GetObject("toolTipItem9.Appearance.Image");
            toolTipItem9.Appearance.Options.UseImage = true;
            toolTipItem9.Image = (Image)resources.GetObject("toolTipItem9.Image");
            toolTipItem9.LeftIndent = 6;
            toolTipItem9.Text = resources.GetString("toolTipItem9.Text");
            toolTipTitleItem10.LeftIndent = 6;
            toolTipTitleItem10.Text = "";
            superToolTip9.Items.Add(toolTipTitleItem9);
            superToolTip9.Items.Add(toolTipItem9);
            superToolTip9.Items.Add(toolTipTitleItem10);
            Label_AutoFadeInLength.SuperTip = superToolTip9;
            Label_AutoFadeInLength.TabIndex = 0;
            Label_AutoFadeInLength.Text = "";
            // 
            // Label_AutoCueOutDB_Unit
            // 
            Label_AutoCueOutDB_Unit.Location = new Point(484, 79);
            Label_AutoCueOutDB_Unit.Name = "Label_AutoCueOutDB_Unit";
            Label_AutoCueOutDB_Unit.Size = new Size(12, 13);
            Label_AutoCueOutDB_Unit.TabIndex = 22;
            Label_AutoCueOutDB_Unit.Text = "";
            // 
            // Label_AutoMixDelayTime
            // 
            Label_AutoMixDelayTime.Location = new Point(19, 53);
            Label_AutoMixDelayTime.Name = "Label_AutoMixDelayTime";
            Label_AutoMixDelayTime.Size = new Size(76, 13);
            toolTipTitleItem11.Text = "";
            toolTipItem10.Appearance.Image = (Image)resources.GetObject("toolTipItem10.Appearance.Image");
            toolTipItem10.Appearance.Options.UseImage = true;
            toolTipItem10.Image = (Image)resources.GetObject("toolTipItem10.Image");
            toolTipItem10.LeftIndent = 6;
            toolTipItem10.Text = resources.GetString("toolTipItem10.Text");
            toolTipTitleItem12.LeftIndent = 6;
            toolTipTitleItem12.Text = "";
            superToolTip10.Items.Add(toolTipTitleItem11);
            superToolTip10.Items.Add(toolTipItem10);
            superToolTip10.Items.Add(toolTipTitleItem12);
            Label_AutoMixDelayTime.SuperTip = superToolTip10;
            Label_AutoMixDelayTime.TabIndex = 8;
            Label_AutoMixDelayTime.Text = "";
            // 
            // Label_AutoFadeOutLength_Unit
            // 
            Label_AutoFadeOutLength_Unit.Location = new Point(280, 79);
            Label_AutoFadeOutLength_Unit.Name = "Label_AutoFadeOutLength_Unit";
            Label_AutoFadeOutLength_Unit.Size = new Size(13, 13);
            Label_AutoFadeOutLength_Unit.TabIndex = 19;
            Label_AutoFadeOutLength_Unit.Text = "";
            // 
            // Label_AutoCueOutDB
            // 
            Label_AutoCueOutDB.Location = new Point(340, 79);
            Label_AutoCueOutDB.Name = "Label_AutoCueOutDB";
            Label_AutoCueOutDB.Size = new Size(58, 13);
            toolTipTitleItem13.Text = "";
            toolTipItem11.Appearance.Image = (Image)resources.GetObject("toolTipItem11.Appearance.Image");
            toolTipItem11.Appearance.Options.UseImage = true;
            toolTipItem11.Image = (Image)resources.GetObject("toolTipItem11.Image");
            toolTipItem11.LeftIndent = 6;
            toolTipItem11.Text = resources.GetString("toolTipItem11.Text");
            superToolTip11.Items.Add(toolTipTitleItem13);
            superToolTip11.Items.Add(toolTipItem11);
            Label_AutoCueOutDB.SuperTip = superToolTip11;
            Label_AutoCueOutDB.TabIndex = 20;
            Label_AutoCueOutDB.Text = "";
            // 
            // Label_AutoNextDB
            // 
            Label_AutoNextDB.Location = new Point(358, 53);
            Label_AutoNextDB.Name = "Label_AutoNextDB";
            Label_AutoNextDB.Size = new Size(40, 13);
            toolTipTitleItem14.Text = "";
            toolTipItem12.Appearance.Image = (Image)resources.GetObject("toolTipItem12.Appearance.Image");
            toolTipItem12.Appearance.Options.UseImage = true;
            toolTipItem12.Image = (Image)resources.GetObject("toolTipItem12.Image");
            toolTipItem12.LeftIndent = 6;
            toolTipItem12.Text = resources.GetString("toolTipItem12.Text");
            superToolTip12.Items.Add(toolTipTitleItem14);
            superToolTip12.Items.Add(toolTipItem12);
            Label_AutoNextDB.SuperTip = superToolTip12;
            Label_AutoNextDB.TabIndex = 11;
            Label_AutoNextDB.Text = "";
            // 
            // Label_AutoCueInDB
            // 
            Label_AutoCueInDB.Location = new Point(348, 28);
            Label_AutoCueInDB.Name = "Label_AutoCueInDB";
            Label_AutoCueInDB.Size = new Size(50, 13);
            toolTipTitleItem15.Text = "";
            toolTipItem13.Appearance.Image = (Image)resources.GetObject("toolTipItem13.Appearance.Image");
            toolTipItem13.Appearance.Options.UseImage = true;
            toolTipItem13.Image = (Image)resources.GetObject("toolTipItem13.Image");
            toolTipItem13.LeftIndent = 6;
            toolTipItem13.Text = "";
            superToolTip13.Items.Add(toolTipTitleItem15);
            superToolTip13.Items.Add(toolTipItem13);
            Label_AutoCueInDB.SuperTip = superToolTip13;
            Label_AutoCueInDB.TabIndex = 5;
            Label_AutoCueInDB.Text = "";
            // 
            // Label_AutoFadeOutLength
            // 
            Label_AutoFadeOutLength.Location = new Point(9, 79);
            Label_AutoFadeOutLength.Name = "Label_AutoFadeOutLength";
            Label_AutoFadeOutLength.Size = new Size(86, 13);
            toolTipTitleItem16.Text = "";
            toolTipItem14.Appearance.Image = (Image)resources.GetObject("toolTipItem14.Appearance.Image");
            toolTipItem14.Appearance.Options.UseImage = true;
            toolTipItem14.Image = (Image)resources.GetObject("toolTipItem14.Image");
            toolTipItem14.LeftIndent = 6;
            toolTipItem14.Text = resources.GetString("toolTipItem14.Text");
            toolTipTitleItem17.LeftIndent = 6;
            toolTipTitleItem17.Text = "";
            superToolTip14.Items.Add(toolTipTitleItem16);
            superToolTip14.Items.Add(toolTipItem14);
            superToolTip14.Items.Add(toolTipTitleItem17);
            Label_AutoFadeOutLength.SuperTip = superToolTip14;
            Label_AutoFadeOutLength.TabIndex = 15;
            Label_AutoFadeOutLength.Text = "";
            // 
            // SimpleButton_Apply
            // 
            SimpleButton_Apply.Location = new Point(530, 11);
            SimpleButton_Apply.Name = "SimpleButton_Apply";
            SimpleButton_Apply.Size = new Size(75, 22);
            SimpleButton_Apply.TabIndex = 6;
            SimpleButton_Apply.Text = "";
            SimpleButton_Apply.Click += new EventHandler(SimpleButton_Apply_Click);
            // 
            // GroupControl_Duration
            // 
            GroupControl_Duration.Controls.Add(Label_Filename_Sample);
            GroupControl_Duration.Controls.Add(SimpleButton_Sample);
            GroupControl_Duration.Controls.Add(SimpleButton_Render);
            GroupControl_Duration.Controls.Add(Label_MixingCues_Datas);
            GroupControl_Duration.Controls.Add(PictureBox_Image_MixingCues);
            GroupControl_Duration.Controls.Add(PictureBox_Image_AutoMixLength);
            GroupControl_Duration.Controls.Add(Label_AutoMix_Datas);
            GroupControl_Duration.Controls.Add(TrackBar_Duration_MixingCues);
            GroupControl_Duration.Location = new Point(12, 260);
            GroupControl_Duration.Name = "GroupControl_Duration";
            GroupControl_Duration.Size = new Size(593, 153);
            GroupControl_Duration.TabIndex = 5;
            GroupControl_Duration.Text = UIResources.FRM_CONFIG_SECTION66;
            // 
            // Label_Filename_Sample
            // 
            Label_Filename_Sample.AutoEllipsis = true;
            Label_Filename_Sample.AutoSizeMode = LabelAutoSizeMode.None;
            Label_Filename_Sample.Location = new Point(76, 28);
            Label_Filename_Sample.Name = "Label_Filename_Sample";
            Label_Filename_Sample.Size = new Size(356, 13);
            Label_Filename_Sample.TabIndex = 104;
            Label_Filename_Sample.Text = "";
            // 
            // SimpleButton_Sample
            // 
            SimpleButton_Sample.Location = new Point(5, 25);
            SimpleButton_Sample.Name = "SimpleButton_Sample";
            SimpleButton_Sample.Size = new Size(65, 20);
            toolTipTitleItem18.Text = UIResources.FRM_CONFIG_SECTION60;
            toolTipItem15.LeftIndent = 6;
            toolTipItem15.Text = "";
            superToolTip15.Items.Add(toolTipTitleItem18);
            superToolTip15.Items.Add(toolTipItem15);
            SimpleButton_Sample.SuperTip = superToolTip15;
            SimpleButton_Sample.TabIndex = 103;
            SimpleButton_Sample.Text = "";
            SimpleButton_Sample.Click += new EventHandler(SimpleButton_Sample_Click);
            // 
            // SimpleButton_Render
            // 
            SimpleButton_Render.Enabled = false;
            SimpleButton_Render.ImageIndex = 5;
            SimpleButton_Render.ImageList = ImageCollection_Images;
            SimpleButton_Render.Location = new Point(523, 25);
            SimpleButton_Render.Name = "SimpleButton_Render";
            SimpleButton_Render.Size = new Size(65, 20);
            toolTipTitleItem19.Text = "";
            toolTipItem16.LeftIndent = 6;
            toolTipItem16.Text = "";
            superToolTip16.Items.Add(toolTipTitleItem19);
            superToolTip16.Items.Add(toolTipItem16);
            SimpleButton_Render.SuperTip = superToolTip16;
            SimpleButton_Render.TabIndex = 103;
            SimpleButton_Render.Text = "";
            SimpleButton_Render.Click += new EventHandler(SimpleButton_Render_Click);
            // 
            // Label_MixingCues_Datas
            // 
            Label_MixingCues_Datas.AutoSizeMode = LabelAutoSizeMode.None;
            Label_MixingCues_Datas.Location = new Point(298, 134);
            Label_MixingCues_Datas.Name = "Label_MixingCues_Datas";
            Label_MixingCues_Datas.Size = new Size(290, 13);
            Label_MixingCues_Datas.TabIndex = 102;
            Label_MixingCues_Datas.Text = UIResources.FRM_CONFIG_SECTION49;
            // 
            // PictureBox_Image_MixingCues
            // 
            PictureBox_Image_MixingCues.BackColor = Color.FromArgb(30, 30, 30);
            PictureBox_Image_MixingCues.BackgroundImageLayout = ImageLayout.None;
            PictureBox_Image_MixingCues.ErrorImage = null;
            PictureBox_Image_MixingCues.InitialImage = null;
            PictureBox_Image_MixingCues.Location = new Point(298, 51);
            PictureBox_Image_MixingCues.Margin = new Padding(0);
            PictureBox_Image_MixingCues.Name = "PictureBox_Image_MixingCues";
            PictureBox_Image_MixingCues.Size = new Size(290, 80);
            PictureBox_Image_MixingCues.TabIndex = 101;
            PictureBox_Image_MixingCues.TabStop = false;
            // 
            // PictureBox_Image_AutoMixLength
            // 
            PictureBox_Image_AutoMixLength.BackColor = Color.FromArgb(30, 30, 30);
            PictureBox_Image_AutoMixLength.BackgroundImageLayout = ImageLayout.None;
            PictureBox_Image_AutoMixLength.ErrorImage = null;
            PictureBox_Image_AutoMixLength.InitialImage = null;
            PictureBox_Image_AutoMixLength.Location = new Point(5, 51);
            PictureBox_Image_AutoMixLength.Margin = new Padding(0);
            PictureBox_Image_AutoMixLength.Name = "PictureBox_Image_AutoMixLength";
            PictureBox_Image_AutoMixLength.Size = new Size(290, 80);
            PictureBox_Image_AutoMixLength.TabIndex = 101;
            PictureBox_Image_AutoMixLength.TabStop = false;
            // 
            // Label_AutoMix_Datas
            // 
            Label_AutoMix_Datas.AutoSizeMode = LabelAutoSizeMode.None;
            Label_AutoMix_Datas.Location = new Point(6, 134);
            Label_AutoMix_Datas.Name = "Label_AutoMix_Datas";
            Label_AutoMix_Datas.Size = new Size(289, 13);
            Label_AutoMix_Datas.TabIndex = 102;
            Label_AutoMix_Datas.Text = UIResources.FRM_CONFIG_SECTION68;
            // 
            // TrackBar_Duration_MixingCues
            // 
            TrackBar_Duration_MixingCues.EditValue = 1;
            TrackBar_Duration_MixingCues.Location = new Point(438, 25);
            TrackBar_Duration_MixingCues.Name = "TrackBar_Duration_MixingCues";
            TrackBar_Duration_MixingCues.Properties.AllowFocused = false;
            TrackBar_Duration_MixingCues.Properties.AutoSize = false;
            TrackBar_Duration_MixingCues.Properties.LargeChange = 1;
            TrackBar_Duration_MixingCues.Properties.Maximum = 5;
            TrackBar_Duration_MixingCues.Size = new Size(77, 23);
            toolTipTitleItem20.Text = "";
            toolTipItem17.LeftIndent = 6;
            toolTipItem17.Text = "";
            superToolTip17.Items.Add(toolTipTitleItem20);
            superToolTip17.Items.Add(toolTipItem17);
            TrackBar_Duration_MixingCues.SuperTip = superToolTip17;
            TrackBar_Duration_MixingCues.TabIndex = 105;
            TrackBar_Duration_MixingCues.Value = 1;
            TrackBar_Duration_MixingCues.ValueChanged += new EventHandler(TrackBar_Duration_MixingCues_ValueChanged);
            // 
            // ConfigMixing
            // 
            AcceptButton = SimpleButton_OK;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = SimpleButton_OK;
            ClientSize = new Size(617, 474);
            Controls.Add(GroupControl_Duration);
            Controls.Add(SimpleButton_Apply);
            Controls.Add(GroupControl_Manual);
            Controls.Add(GroupControl_Auto);
            Controls.Add(ImageComboBoxEdit_MediaType);
            Controls.Add(Label_MediaType);
            Controls.Add(SimpleButton_OK);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            HelpButton = true;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ConfigMixing";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "";
            HelpButtonClicked += new CancelEventHandler(OnFormHelpClick);
            ((ISupportInitialize)(ImageCollection_Images)).EndInit();
            ((ISupportInitialize)(ImageComboBoxEdit_MediaType.Properties)).EndInit();
            ((ISupportInitialize)(GroupControl_Manual)).EndInit();
            GroupControl_Manual.ResumeLayout(false);
            GroupControl_Manual.PerformLayout();
            ((ISupportInitialize)(SpinEdit_NoFadingTrackLength_Value.Properties)).EndInit();
            ((ISupportInitialize)(SpinEdit_ManualMixDelayTime_Value.Properties)).EndInit();
            ((ISupportInitialize)(SpinEdit_ManualFadeInLength_Value.Properties)).EndInit();
            ((ISupportInitialize)(SpinEdit_ManualFadeOutLength_Value.Properties)).EndInit();
            ((ISupportInitialize)(GroupControl_Auto)).EndInit();
            GroupControl_Auto.ResumeLayout(false);
            GroupControl_Auto.PerformLayout();
            ((ISupportInitialize)(CheckedComboBoxEdit_ACPD_Options.Properties)).EndInit();
            ((ISupportInitialize)(CheckEdit_AutoNextPriority_Value.Properties)).EndInit();
            ((ISupportInitialize)(SpinEdit_AutoFadeInLengthMax_Value.Properties)).EndInit();
            ((ISupportInitialize)(SpinEdit_AutoFadeInLengthMin_Value.Properties)).EndInit();
            ((ISupportInitialize)(SpinEdit_AutoMixDelayTime_Value.Properties)).EndInit();
            ((ISupportInitialize)(SpinEdit_AutoNextDB_Value.Properties)).EndInit();
            ((ISupportInitialize)(SpinEdit_AutoCueInDB_Value.Properties)).EndInit();
            ((ISupportInitialize)(SpinEdit_AutoFadeOutLengthMax_Value.Properties)).EndInit();
            ((ISupportInitialize)(SpinEdit_AutoCueOutDB_Value.Properties)).EndInit();
            ((ISupportInitialize)(SpinEdit_AutoFadeOutLengthMin_Value.Properties)).EndInit();
            ((ISupportInitialize)(GroupControl_Duration)).EndInit();
            GroupControl_Duration.ResumeLayout(false);
            GroupControl_Duration.PerformLayout();
            ((ISupportInitialize)(PictureBox_Image_MixingCues)).EndInit();
            ((ISupportInitialize)(PictureBox_Image_AutoMixLength)).EndInit();
            ((ISupportInitialize)(TrackBar_Duration_MixingCues.Properties)).EndInit();
            ((ISupportInitialize)(TrackBar_Duration_MixingCues)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
