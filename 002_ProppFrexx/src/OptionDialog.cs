/*
 * Loads program settings into the option controls and writes them back when the user confirms.
 * OptionDialog_Load reads from xP.Ga.Config, xP.Ga.AppConfig and the output settings under
 * xP.Ga.MainForm.Output.yau, and OptionDialog_OK writes the same values back in matching groups.
 * Several values are converted one way on load and the reverse way on save: units of 1024,
 * decibels versus linear level, and combo index versus device number. The two handlers must
 * therefore stay mirror images. Output settings are compared field by field, and the output
 * configuration is serialized and a change is signalled only if at least one of them differs. The
 * remaining handlers switch tab pages from the navigation bar, adjust the BPM range by keyboard,
 * open other dialogs, queue a background job or build a per-library statistics report.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using DevExpress.XtraEditors;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.Data;
using System.Text;
using ProppFrexx.Common;
using DevExpress.LookAndFeel;

namespace ProppFrexx
{
	/// <summary>
	/// Summary description for OptionDialog.
	/// </summary>
	public partial class OptionDialog : DevExpress.XtraEditors.XtraForm
	{
		private System.ComponentModel.IContainer components;

		private DevExpress.XtraEditors.GroupControl groupControlOthers;
		private DevExpress.XtraEditors.SimpleButton btnOK;
		private DevExpress.XtraEditors.SimpleButton btnCancel;
		private DevExpress.XtraEditors.GroupControl groupControl2;
		private DevExpress.XtraEditors.SpinEdit spinEditFadeOutLengthMin;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private DevExpress.XtraEditors.LabelControl labelControl2;
		private DevExpress.XtraEditors.SpinEdit spinEditAutoMixDelayTime;
		private DevExpress.XtraEditors.LabelControl labelControl4;
		private DevExpress.XtraEditors.LabelControl labelControl5;
		private DevExpress.XtraEditors.SpinEdit spinAutoCueOutDB;
		private DevExpress.XtraEditors.LabelControl labelControl6;
		private DevExpress.XtraEditors.SpinEdit spinEditFadeInLengthMin;
		private DevExpress.XtraEditors.LabelControl labelControl7;
		private DevExpress.XtraEditors.LabelControl labelControl3;
		private DevExpress.XtraEditors.SimpleButton btnEditorConfig;
		private DevExpress.XtraEditors.SpinEdit spinAutoCueInDB;
		private DevExpress.XtraEditors.LabelControl labelControl9;
		private DevExpress.XtraNavBar.NavBarControl navBarOptions;
		private DevExpress.XtraNavBar.NavBarGroup navBarGroupOther;
		private DevExpress.Utils.ImageCollection ilBig;
		private DevExpress.Utils.ImageCollection ilSmall;
		private DevExpress.XtraTab.XtraTabControl tabOptions;
		private DevExpress.XtraTab.XtraTabPage tabPlayer;
		private DevExpress.XtraTab.XtraTabPage pageAutomation;
		private DevExpress.XtraEditors.GroupControl grpPlayer;
		private DevExpress.XtraEditors.SpinEdit spinEditManualMixDelayTime;
		private DevExpress.XtraEditors.LabelControl labelControl32;
		private DevExpress.XtraEditors.SpinEdit spinEditManualFadeOutLength;
		private DevExpress.XtraEditors.LabelControl labelControl33;
		private DevExpress.XtraEditors.LabelControl labelControl34;
		private DevExpress.XtraEditors.LabelControl labelControl35;
		private DevExpress.XtraEditors.LabelControl labelControl31;
		private DevExpress.XtraEditors.PictureEdit pictureEdit3;
		private DevExpress.XtraEditors.GroupControl groupControl11;
		private DevExpress.XtraEditors.LabelControl ctlBPMdetectionLabel1;
		private DevExpress.XtraEditors.LabelControl ctlBPMRangeLabel1;
		/// <summary>
		/// Holds the BPM range as a TrackBarRange whose Minimum and Maximum map to AUDIO_BPMmin and
		/// AUDIO_BPMmax; the keyboard handler below moves either end by one.
		/// </summary>
		private DevExpress.XtraEditors.RangeTrackBarControl ctlBPMrangeTrackBar;
		private DevExpress.XtraEditors.SpinEdit ctlBPMperiodSpinEdit;
		private DevExpress.XtraEditors.LabelControl ctlBPMperiodLabel1;
		private DevExpress.XtraEditors.LabelControl ctlBPMperiodLabel2;
		private DevExpress.XtraEditors.SpinEdit spinAutoNextDB;
		private DevExpress.XtraEditors.LabelControl labelControl52;
		private DevExpress.XtraEditors.LabelControl labelControl53;
		private DevExpress.XtraEditors.LabelControl labelControl54;
		private DevExpress.XtraEditors.LabelControl labelControl55;
		private DevExpress.XtraEditors.SpinEdit spinEditFadeInLengthMax;
		private DevExpress.XtraEditors.SpinEdit spinEditFadeOutLengthMax;
		private DevExpress.XtraEditors.CheckEdit checkPlayerDetectBass;
		private DevExpress.XtraEditors.GroupControl grpPlaylist;
		private DevExpress.XtraEditors.CheckEdit checkAutomixAll;
		private DevExpress.XtraEditors.SimpleButton btnPlaylistShowUncRepl;
		private DevExpress.XtraEditors.SimpleButton btnPlaylistSaveUncRepl;
		private DevExpress.XtraEditors.LabelControl labelControl39;
		private DevExpress.XtraEditors.SpinEdit spinBPMadaption;
		private DevExpress.XtraEditors.LabelControl labelControl40;
		private DevExpress.XtraEditors.LabelControl labelControl41;
		private DevExpress.XtraEditors.SpinEdit spinTracklengthFade;
		private DevExpress.XtraEditors.LabelControl labelControl42;
		private DevExpress.XtraTab.XtraTabPage tabTechnical;
		private DevExpress.XtraEditors.CheckEdit checkPlayerDecode32bit;
		private DevExpress.XtraEditors.GroupControl grpSearch;
		private DevExpress.XtraEditors.CheckEdit checkTAGreadOnExplorer;
		private DevExpress.XtraEditors.CheckEdit checkTAGreadBackground;
		private DevExpress.XtraEditors.CheckEdit checkTAGforceDecoding;
		private DevExpress.XtraEditors.CheckEdit ctlSaveWaveformForTrack;
		private DevExpress.XtraEditors.GroupControl groupMixingDefault;
		private DevExpress.XtraEditors.CheckEdit checkToolTipChecks;
		private DevExpress.XtraEditors.GroupControl grpAutoMixing;
		private DevExpress.XtraEditors.LabelControl labelControl14;
		/// <summary>
		/// SelectedIndex is cast directly to and from the ReplayGainMode enum, so the item order
		/// must match the enum's numeric order.
		/// </summary>
		private DevExpress.XtraEditors.ComboBoxEdit comboReplayGainMode;
		private DevExpress.XtraEditors.SpinEdit spinReplayGainDefaultDB;
		private DevExpress.XtraEditors.LabelControl labelControl13;
		private DevExpress.XtraEditors.LabelControl labelControl15;
		/// <summary>
		/// Shows the maximum replay gain in decibels, while the stored value is a linear level;
		/// Load and OK convert between the two.
		/// </summary>
		private DevExpress.XtraEditors.SpinEdit spinReplayGainMaxGain;
		private DevExpress.XtraEditors.LabelControl labelControl18;
		private DevExpress.XtraEditors.LabelControl labelControl19;
		private DevExpress.XtraEditors.CheckEdit ctlPreferMetaData;
		/// <summary>
		/// Displays AUDIO_ConfigFormatVerify divided by 1024, and OK multiplies the entered value
		/// by 1024 again.
		/// </summary>
		private DevExpress.XtraEditors.SpinEdit spinEditSilenceDetection;
		private DevExpress.XtraEditors.LabelControl labelControl21;
		private DevExpress.XtraEditors.LabelControl labelControl22;
		private DevExpress.XtraEditors.GroupControl grpSoundCard;
		private DevExpress.XtraEditors.SpinEdit spinPlayerZoomFactor;
		/// <summary>
		/// Its SelectedIndex is stored unchanged in PLAYER_WaveForm, so reordering items changes
		/// the meaning of saved values.
		/// </summary>
		private DevExpress.XtraEditors.ComboBoxEdit comboWaveFormZoomLevel;
		private DevExpress.XtraEditors.LabelControl labelControl23;
		private DevExpress.XtraEditors.CheckEdit checkPlayerSmartWaveZoom;
		private DevExpress.XtraEditors.CheckEdit checkBPMautosave;
		private DevExpress.XtraEditors.CheckEdit checkBPMautocalculator;
		private DevExpress.XtraEditors.LabelControl labelControl20;
		private DevExpress.XtraEditors.LabelControl labelControl25;
		private DevExpress.XtraEditors.CheckEdit checkReplayGainCalcAfterLoad;
		private DevExpress.XtraEditors.CheckEdit checkPlaylistUNC;
		private DevExpress.XtraEditors.CheckEdit checkPlaylistQuotedAbsoluteNames;
		private DevExpress.XtraEditors.CheckEdit checkPlaylistCreateBackupPlaylist;
		private DevExpress.XtraEditors.CheckEdit checkExplorerAutoResize;
		private DevExpress.XtraEditors.CheckEdit ctlUseAsyncWMDecoding;
		private DevExpress.XtraEditors.LabelControl labelControl30;
		private DevExpress.XtraEditors.SimpleButton simpleButton1;
		private DevExpress.XtraEditors.SpinEdit spinEditManualFadeInLength;
		private DevExpress.XtraEditors.LabelControl labelControl26;
		private DevExpress.XtraEditors.CheckEdit checkPlayerCalculateBPM;
		private DevExpress.XtraEditors.SpinEdit spinWaveFormZoomOut;
		private DevExpress.XtraEditors.LabelControl labelControl27;
		private DevExpress.XtraEditors.LabelControl labelControl28;
		private DevExpress.XtraEditors.SimpleButton simpleButton2;
		private DevExpress.XtraEditors.CheckEdit checkPlayerForceSpeakerAssignment;
		/// <summary>
		/// Its text is joined from and split back into the ACPD_TracktypeFilter string array; empty
		/// text is saved as null.
		/// </summary>
		private DevExpress.XtraEditors.CheckedComboBoxEdit ctlTrackTypeFilter;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
		private DevExpress.XtraEditors.SimpleButton btnClearPlaylistReplacements;
		private DevExpress.XtraEditors.CheckEdit checkAutosaveEventData;
		private DevExpress.XtraEditors.CheckEdit ctlAutoSaveMetaData;
		private DevExpress.XtraEditors.SimpleButton btnHelp;
		private DevExpress.XtraEditors.CheckEdit AUDIO_Downmix;
		private DevExpress.XtraNavBar.NavBarItem navBarItemPlaylist;
		private DevExpress.XtraNavBar.NavBarItem navBarItemCover;
		private DevExpress.XtraNavBar.NavBarItem navBarItemTAG;
		private DevExpress.XtraEditors.GroupControl ctlCoverFinder;
		private DevExpress.XtraEditors.GroupControl ctlExternSearch;
		private DevExpress.XtraEditors.LabelControl labelControl8;
		private DevExpress.XtraEditors.LabelControl labelControl10;
		private DevExpress.XtraEditors.PictureEdit btnSwapFields;
		private DevExpress.XtraEditors.PictureEdit btnSwapFields1;
		private DevExpress.XtraEditors.SpinEdit spinMinUpdatePeriod;
		private DevExpress.XtraEditors.LabelControl labelControl11;
		private DevExpress.XtraEditors.SpinEdit spinBufferSize;
		private DevExpress.XtraEditors.LabelControl labelControl17;
		private DevExpress.XtraEditors.LabelControl labelControl44;
		private DevExpress.XtraEditors.LabelControl labelControl46;
		/// <summary>
		/// Its text is parsed with int.Parse on OK, so the entries must be whole numbers.
		/// </summary>
		private DevExpress.XtraEditors.ComboBoxEdit ctlOutputFreqComboBox;
		private DevExpress.XtraEditors.ComboBoxEdit ctlChannelSide;
		/// <summary>
		/// What the index means depends on the driver model: under DirectSound the device number is
		/// the index plus one, and under WASAPI it is the index itself.
		/// </summary>
		private DevExpress.XtraEditors.ComboBoxEdit ctlSoundCardSelect;
		private DevExpress.XtraEditors.CheckEdit ctlSoundCardExclusive;
		private DevExpress.XtraEditors.CheckEdit ctlSoundCardNonStop;
		/// <summary>
		/// Index 0 stands for DirectSound and any other index for WASAPI when saving; on load, the
		/// DriverModelType value is used directly as the index.
		/// </summary>
		private DevExpress.XtraEditors.RadioGroup radioGroupDriverModel;
		private DevExpress.XtraEditors.LabelControl labelControl24;
		private DevExpress.XtraEditors.CheckEdit ctlSoundCard32Bit;
		private DevExpress.XtraEditors.CheckEdit ctlSoundCardSoftware;
		private DevExpress.XtraEditors.LabelControl labelControl48;
		private DevExpress.XtraEditors.LabelControl labelControl36;
		private DevExpress.XtraEditors.LabelControl labelControl37;
		private DevExpress.XtraEditors.LabelControl labelControl38;
		private DevExpress.XtraEditors.CheckEdit CoverSaveAsTag;
		private DevExpress.XtraEditors.SimpleButton simpleButton3;
		private DevExpress.XtraEditors.LabelControl labelControl43;
		/// <summary>
		/// Shows AUDIO_LoadToMemoryLimitPlayer divided by 1024, and OK multiplies it back by 1024.
		/// </summary>
		private DevExpress.XtraEditors.SpinEdit spinMaximalLoadMemSizeCustomSettings;
		private DevExpress.XtraEditors.LabelControl labelControl45;
		private DevExpress.XtraEditors.CheckEdit checkTAGforceLibraryUsage;
		private DevExpress.XtraEditors.CheckEdit checkAutoAddNext;
		private DevExpress.XtraEditors.CheckEdit checkPlayerReplayGainByAC;
		private DevExpress.XtraEditors.ComboBoxEdit ctlChannelSelect;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit1;
		private DevExpress.XtraEditors.CheckEdit checkPlayerNoPrescan;
		private DevExpress.XtraEditors.CheckEdit checkPlayerLinearWave;
		private DevExpress.XtraEditors.SimpleButton simpleButton4;

		/// <summary>
		/// Builds the designer controls, turns off the WASAPI choice when the condition below
		/// holds, and matches the range bar's width to its caption label.
		/// </summary>
		public OptionDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // WinXP erkennen, keine WASAPI-Unterstützung
            if ((System.Environment.OSVersion.Version.Major < 6) || (xP.Ga.ou8.Count == 0))
            {
				// Item 1 of the driver radio group is the WASAPI entry. It is disabled when the OS
				// major version is below 6 or xP.Ga.ou8 is empty, so only DirectSound can be
				// selected.
				radioGroupDriverModel.Properties.Items[1].Enabled = false;
            }

			// Gives the range bar the same width as its caption label so the two line up.
			ctlBPMrangeTrackBar.Width = ctlBPMRangeLabel1.Width;
		}

		#region GUI Load and Save

		/// <summary>
		/// Copies the stored settings into the controls; it must run before OptionDialog_OK, which
		/// reads everything back from the same controls.
		/// </summary>
		private void OptionDialog_Load(object sender, System.EventArgs e)
		{
			// Audio
			//
			AUDIO_Downmix.Checked = xP.Ga.Config.AUDIO_Downmix;
			// Shown in units of 1024; for example, a stored 4096 appears as 4.
			spinEditSilenceDetection.Value = xP.Ga.Config.AUDIO_ConfigFormatVerify/1024;
			checkPlayerForceSpeakerAssignment.Checked = xP.Ga.Config.AUDIO_ForceSpeakerAssignment;
			ctlUseAsyncWMDecoding.Checked = xP.Ga.Config.AUDIO_UseAsyncWMDecoder;
			// Sets the range bar to the stored BPM bounds; the label on the next line is formatted
			// from the bar's resulting Minimum and Maximum.
			ctlBPMrangeTrackBar.Value = new TrackBarRange(xP.Ga.Config.AUDIO_BPMmin, xP.Ga.Config.AUDIO_BPMmax);
			ctlBPMRangeLabel1.Text = string.Format(AO.ON.bbQ(150914), ctlBPMrangeTrackBar.Value.Minimum, ctlBPMrangeTrackBar.Value.Maximum);
			ctlBPMperiodSpinEdit.Value = xP.Ga.Config.AUDIO_BPMPeriod;
			checkPlayerDetectBass.Checked = xP.Ga.Config.AUDIO_DetectBeats;

			// Playback
			//
			comboReplayGainMode.SelectedIndex = (int)xP.Ga.Config.ReplayGainMode;
			spinReplayGainDefaultDB.Value = (decimal)xP.Ga.Config.ReplayGainDefault;
			// Converts the stored linear level to decibels relative to 1.0 with BASS's LevelToDB;
			// a stored level of 2.0 shows as about 6.02 dB.
			spinReplayGainMaxGain.Value = (decimal)Un4seen.Bass.Utils.LevelToDB(xP.Ga.Config.ReplayGainMaximum, 1);
			CoverSaveAsTag.Checked = xP.Ga.Config.CoverSaveAsTAG;
			checkPlayerReplayGainByAC.Checked = xP.Ga.Config.ReplayGainWithACPD;

			// Playlist
			//
            checkPlayerNoPrescan.Checked = xP.Ga.Config.NoPrescan;
            checkPlaylistCreateBackupPlaylist.Checked = xP.Ga.Config.PLS_CreateBackup;
            checkPlaylistUNC.Checked = xP.Ga.Config.PLS_SaveUNCPaths;
			checkPlaylistQuotedAbsoluteNames.Checked = xP.Ga.Config.PLS_SaveAbsolutePaths;

			// Audio Player
			//
			checkReplayGainCalcAfterLoad.Checked = xP.Ga.Config.ReplayGainAutoCalc;
			checkPlayerCalculateBPM.Checked = xP.Ga.Config.PLAYER_CalcBPMAfterLoading;
			checkBPMautocalculator.Checked = xP.Ga.Config.PLAYER_AutoCalcBPM;
			checkBPMautosave.Checked = xP.Ga.Config.PLAYER_AutoSaveBPM;
			comboWaveFormZoomLevel.SelectedIndex = xP.Ga.Config.PLAYER_WaveForm;
			spinWaveFormZoomOut.Value = (decimal)xP.Ga.Config.PLAYER_WaveFormLimit;
			checkPlayerLinearWave.Checked = xP.Ga.Config.PLAYER_SimpleWaveForm;
			checkPlayerSmartWaveZoom.Checked = xP.Ga.Config.PLAYER_SmartWaveZoom;
			spinPlayerZoomFactor.Value = (decimal)xP.Ga.Config.PLAYER_DefaultZoomDistance;

			// Other
			//
			spinMaximalLoadMemSizeCustomSettings.Value = xP.Ga.Config.AUDIO_LoadToMemoryLimitPlayer/1024;
			// Automixing
			//
			spinEditFadeOutLengthMin.Value = xP.Ga.Config.MIXING_AutoFadeOutLengthMin;
			// The min and max fade lengths are loaded independently; nothing here checks that min
			// is less than or equal to max.
			spinEditFadeOutLengthMax.Value = xP.Ga.Config.MIXING_AutoFadeOutLengthMax;
			spinAutoCueOutDB.Value = (decimal)xP.Ga.Config.MIXING_AutoCueOutDB;
			spinEditAutoMixDelayTime.Value = xP.Ga.Config.MIXING_AutoMixDelayTime;
			spinEditFadeInLengthMin.Value = xP.Ga.Config.MIXING_AutoFadeInLengthMin;
			spinEditFadeInLengthMax.Value = xP.Ga.Config.MIXING_AutoFadeInLengthMax;
			spinAutoCueInDB.Value = (decimal)xP.Ga.Config.MIXING_AutoCueInDB;
			checkAutoAddNext.Checked = xP.Ga.Config.MIXING_AutoNextPriority;
			spinAutoNextDB.Value = (decimal)xP.Ga.Config.MIXING_AutoNextDB;

			spinEditManualFadeInLength.Value = xP.Ga.Config.MIXING_ManualFadeInLength;
			spinEditManualFadeOutLength.Value = xP.Ga.Config.MIXING_ManualFadeOutLength;
			spinEditManualMixDelayTime.Value = xP.Ga.Config.MIXING_ManualMixDelayTime;

            //
			// Automix
			//
			checkAutomixAll.Checked = xP.Ga.Config.ACPD_Player;
			spinBPMadaption.Value = xP.Ga.Config.MIXING_AdjustmentDelay;
			spinTracklengthFade.Value = xP.Ga.Config.MIXING_NoFadingTrackLength;
			// A null filter leaves the checked combo at its designer default; otherwise the array
			// is joined with one separator string so the combo can check the matching items.
			if (xP.Ga.Config.ACPD_TracktypeFilter != null)
			{
				ctlTrackTypeFilter.SetEditValue(string.Join(AO.ON.bbQ(25008), xP.Ga.Config.ACPD_TracktypeFilter));
			}
			
			//
			// System
			//
			checkToolTipChecks.Checked = xP.Ga.AppConfig.ShowToolTips;
			checkTAGforceDecoding.Checked = xP.Ga.Config.ForceTAGReading;
			checkTAGforceLibraryUsage.Checked = xP.Ga.Config.ForceTAGReadingFolderLibs;
			checkTAGreadOnExplorer.Checked = xP.Ga.Config.TAGReadingWhenVisible;
			checkTAGreadBackground.Checked = xP.Ga.Config.TAGReadingInBackground;
			ctlPreferMetaData.Checked = xP.Ga.Config.UseMetaDataFile;
			checkAutosaveEventData.Checked = xP.Ga.Config.AutoSaveEventDataTAG;
			ctlAutoSaveMetaData.Checked = xP.Ga.Config.AutoSaveMetaDataFile;
			checkPlayerDecode32bit.Checked = xP.Ga.Config.DecodeUse32Bit;
			ctlSaveWaveformForTrack.Checked = xP.Ga.Config.SaveWaveForm;
			checkExplorerAutoResize.Checked = xP.Ga.Config.EXPLORER_AutoWidth;

			// BASS output ////////
			//

			// Set the main radiogroup
			radioGroupDriverModel.SelectedIndex = (int)xP.Ga.MainForm.Output.yau.DriverModel;
			// The radio index was just set from the same enum value. The device and channel combos
			// are filled only for DirectSound or WASAPI, and any other model leaves them
			// untouched.
			if ((int)xP.Ga.MainForm.Output.yau.DriverModel == (int)DriverModelType.DirectSound)
			{
				// DirectSound device numbers are one higher than the combo index, so device 2
				// selects index 1.
				ctlSoundCardSelect.SelectedIndex = (xP.Ga.MainForm.Output.yau.Device - 1);
				ctlChannelSide.SelectedIndex = xP.Ga.MainForm.Output.yau.Channel;
			}
			else if (xP.Ga.MainForm.Output.yau.DriverModel == DriverModelType.WASAPI)
			{
				// WASAPI device numbers equal the combo index with no offset.
				ctlSoundCardSelect.SelectedIndex = xP.Ga.MainForm.Output.yau.Device;
				ctlChannelSide.SelectedIndex = xP.Ga.MainForm.Output.yau.Channel;
			}
			ctlSoundCardExclusive.Checked = xP.Ga.MainForm.Output.yau.Exclusive;
			spinBufferSize.Value = xP.Ga.MainForm.Output.yau.BufferSize;
			spinMinUpdatePeriod.Value = xP.Ga.MainForm.Output.yau.UpdatePeriod;
			// The output frequency is shown as text, for example 44100 becomes "44100", and OK
			// parses it back.
			ctlOutputFreqComboBox.EditValue = xP.Ga.MainForm.Output.yau.OutputFrequency.ToString();
			ctlSoundCard32Bit.Checked = xP.Ga.MainForm.Output.yau.Use32Bit;
			ctlSoundCardSoftware.Checked = xP.Ga.MainForm.Output.yau.UseSoftwareMixing;
			ctlSoundCardNonStop.Checked = xP.Ga.MainForm.Output.yau.UseNonstop;

			// Called last so it sees the radio group and combos already filled from the current
			// output settings.
			ActivateBassOutput();
		}

		/// <summary>
		/// Writes every control value back, reloads the mixing configuration, then applies output
		/// changes. The output configuration is re-serialized and signalled only when a field
		/// actually changed.
		/// </summary>
		private void OptionDialog_OK(object sender, EventArgs e)
		{
			// The wait cursor stays until the last line, where it is set back to default.
			this.Cursor = Cursors.WaitCursor;

			// Audio
			//
			xP.Ga.Config.AUDIO_Downmix = AUDIO_Downmix.Checked;
			// The whole-number spin value is multiplied by 1024, so an entry of 4 stores 4096.
			xP.Ga.Config.AUDIO_ConfigFormatVerify = (int)spinEditSilenceDetection.Value * 1024;
			xP.Ga.Config.AUDIO_ForceSpeakerAssignment = checkPlayerForceSpeakerAssignment.Checked;
			xP.Ga.Config.AUDIO_UseAsyncWMDecoder = ctlUseAsyncWMDecoding.Checked;
			xP.Ga.Config.AUDIO_BPMmin = ctlBPMrangeTrackBar.Value.Minimum;
			xP.Ga.Config.AUDIO_BPMmax = ctlBPMrangeTrackBar.Value.Maximum;
			xP.Ga.Config.AUDIO_BPMPeriod = (int)ctlBPMperiodSpinEdit.Value;
			xP.Ga.Config.AUDIO_DetectBeats = checkPlayerDetectBass.Checked;

			// Playback
			//
			xP.Ga.Config.ReplayGainMode = (ReplayGainMode)comboReplayGainMode.SelectedIndex;
			xP.Ga.Config.ReplayGainDefault = (double)spinReplayGainDefaultDB.Value;
			// Converts decibels back to a linear level with DBToLevel relative to 1.0, the inverse
			// of the conversion on load; 6 dB stores about 1.995.
			xP.Ga.Config.ReplayGainMaximum = (float)Un4seen.Bass.Utils.DBToLevel((double)spinReplayGainMaxGain.Value, 1);
			xP.Ga.Config.ReplayGainWithACPD = checkPlayerReplayGainByAC.Checked;

			// Playlist
			//
            xP.Ga.Config.NoPrescan = checkPlayerNoPrescan.Checked;
            xP.Ga.Config.PLS_CreateBackup = checkPlaylistCreateBackupPlaylist.Checked;
            xP.Ga.Config.PLS_SaveUNCPaths = checkPlaylistUNC.Checked;
            xP.Ga.Config.PLS_SaveAbsolutePaths = checkPlaylistQuotedAbsoluteNames.Checked;

			// Audio Player
			//
			xP.Ga.Config.ReplayGainAutoCalc = checkReplayGainCalcAfterLoad.Checked;
			xP.Ga.Config.PLAYER_CalcBPMAfterLoading = checkPlayerCalculateBPM.Checked;
			xP.Ga.Config.PLAYER_AutoCalcBPM = checkBPMautocalculator.Checked;
			xP.Ga.Config.PLAYER_AutoSaveBPM = checkBPMautosave.Checked;
			xP.Ga.Config.PLAYER_WaveForm = comboWaveFormZoomLevel.SelectedIndex;
			xP.Ga.Config.PLAYER_WaveFormLimit = (int)spinWaveFormZoomOut.Value;
			xP.Ga.Config.PLAYER_SimpleWaveForm = checkPlayerLinearWave.Checked;
			xP.Ga.Config.PLAYER_SmartWaveZoom = checkPlayerSmartWaveZoom.Checked;
			xP.Ga.Config.PLAYER_DefaultZoomDistance = (float)spinPlayerZoomFactor.Value;

			// Other
			//
			xP.Ga.Config.CoverSaveAsTAG = CoverSaveAsTag.Checked;
			// Stored as the spin value times 1024, reversing the division done on load.
			xP.Ga.Config.AUDIO_LoadToMemoryLimitPlayer = (int)spinMaximalLoadMemSizeCustomSettings.Value * 1024;

			//
			// Automixing
			//
			xP.Ga.Config.MIXING_AutoFadeOutLengthMin = (int)spinEditFadeOutLengthMin.Value;
			xP.Ga.Config.MIXING_AutoFadeOutLengthMax = (int)spinEditFadeOutLengthMax.Value;
			xP.Ga.Config.MIXING_AutoCueOutDB = (double)spinAutoCueOutDB.Value;
			xP.Ga.Config.MIXING_AutoMixDelayTime = (int)spinEditAutoMixDelayTime.Value;
			xP.Ga.Config.MIXING_AutoFadeInLengthMin = (int)spinEditFadeInLengthMin.Value;
			xP.Ga.Config.MIXING_AutoFadeInLengthMax = (int)spinEditFadeInLengthMax.Value;
			xP.Ga.Config.MIXING_AutoCueInDB = (double)spinAutoCueInDB.Value;
			xP.Ga.Config.MIXING_AutoNextPriority = checkAutoAddNext.Checked;
			xP.Ga.Config.MIXING_AutoNextDB = (double)spinAutoNextDB.Value;

			xP.Ga.Config.MIXING_ManualFadeInLength = (int)spinEditManualFadeInLength.Value;
			xP.Ga.Config.MIXING_ManualFadeOutLength = (int)spinEditManualFadeOutLength.Value;
			xP.Ga.Config.MIXING_ManualMixDelayTime = (int)spinEditManualMixDelayTime.Value;

			xP.Ga.Config.ACPD_Player = checkAutomixAll.Checked;
			xP.Ga.Config.MIXING_AdjustmentDelay = (int)spinBPMadaption.Value;
            xP.Ga.Config.MIXING_NoFadingTrackLength = (int)spinTracklengthFade.Value;
			// An empty combo text clears the filter to null instead of storing an empty array.
			if (string.IsNullOrEmpty(ctlTrackTypeFilter.Text))
			{
				xP.Ga.Config.ACPD_TracktypeFilter = null;
			}
			else
			{
				// Every occurrence of one separator string is first replaced by the join
				// separator, so both forms split alike. Empty pieces are then dropped, so doubled
				// separators produce no blank entries.
				xP.Ga.Config.ACPD_TracktypeFilter = ctlTrackTypeFilter.Text.Replace(AO.ON.bbQ(36784), AO.ON.bbQ(25008)).Split(new string[] { AO.ON.bbQ(25008) }, StringSplitOptions.RemoveEmptyEntries);
			}
			// Runs after every MIXING_ and ACPD_ value above has been written, so the reload picks
			// up the new mixing values.
			xP.Ga.MixingConfig.Reload();

			//
			// System
			//
			xP.Ga.AppConfig.ShowToolTips = checkToolTipChecks.Checked;
			xP.Ga.Config.ForceTAGReading = checkTAGforceDecoding.Checked;
			xP.Ga.Config.ForceTAGReadingFolderLibs = checkTAGforceLibraryUsage.Checked;
			xP.Ga.Config.TAGReadingWhenVisible = checkTAGreadOnExplorer.Checked;
			xP.Ga.Config.TAGReadingInBackground = checkTAGreadBackground.Checked;
			xP.Ga.Config.UseMetaDataFile = ctlPreferMetaData.Checked;
			xP.Ga.Config.AutoSaveEventDataTAG = checkAutosaveEventData.Checked;
			xP.Ga.Config.AutoSaveMetaDataFile = ctlAutoSaveMetaData.Checked;
			xP.Ga.Config.DecodeUse32Bit = checkPlayerDecode32bit.Checked;
			xP.Ga.Config.SaveWaveForm = ctlSaveWaveformForTrack.Checked;
			xP.Ga.Config.EXPLORER_AutoWidth = checkExplorerAutoResize.Checked;

			// Set to true by any output field that differs from the current value; it decides
			// whether the output configuration is re-serialized below.
			bool restart = false;

			// Radio index 0 means DirectSound and any other index means WASAPI.
			DriverModelType newDriverModel = (radioGroupDriverModel.SelectedIndex == 0 ? DriverModelType.DirectSound : DriverModelType.WASAPI);
			// The driver model is updated first so the device branches below use the newly chosen
			// model.
			if (xP.Ga.MainForm.Output.yau.DriverModel != newDriverModel)
			{
				xP.Ga.MainForm.Output.yau.DriverModel = newDriverModel;
				restart = true;
			}

			// Compares through int casts against the enum value, which is equivalent to comparing
			// the enum values directly.
			if ((int)xP.Ga.MainForm.Output.yau.DriverModel == (int)DriverModelType.DirectSound)
			{
				// With no selection (index -1), the first entry is selected so the device number
				// below is derived from a valid index.
				if (ctlSoundCardSelect.SelectedIndex < 0)
				{
					ctlSoundCardSelect.SelectedIndex = 0;
				}

				// Applies the DirectSound offset: combo index 0 becomes device 1, the reverse of
				// the subtraction on load.
				if (xP.Ga.MainForm.Output.yau.Device != ctlSoundCardSelect.SelectedIndex + 1)
				{
					xP.Ga.MainForm.Output.yau.Device = ctlSoundCardSelect.SelectedIndex + 1;
					restart = true;
				}

				if (xP.Ga.MainForm.Output.yau.Channel != ctlChannelSide.SelectedIndex)
				{
					xP.Ga.MainForm.Output.yau.Channel = ctlChannelSide.SelectedIndex;
					restart = true;
				}
			}
			else if (xP.Ga.MainForm.Output.yau.DriverModel == DriverModelType.WASAPI)
			{
				// Same guard as in the DirectSound branch: a missing selection falls back to index
				// 0.
				if (ctlSoundCardSelect.SelectedIndex < 0)
				{
					ctlSoundCardSelect.SelectedIndex = 0;
				}

				// Under WASAPI the combo index is used directly as the device number.
				if (xP.Ga.MainForm.Output.yau.Device != ctlSoundCardSelect.SelectedIndex)
				{
					xP.Ga.MainForm.Output.yau.Device = ctlSoundCardSelect.SelectedIndex;
					restart = true;
				}

				if (xP.Ga.MainForm.Output.yau.Channel != ctlChannelSide.SelectedIndex)
				{
					xP.Ga.MainForm.Output.yau.Channel = ctlChannelSide.SelectedIndex;
					restart = true;
				}
			}

			// int.Parse throws FormatException if the combo text is not a whole number; every
			// setting above has already been written by then.
			if (xP.Ga.MainForm.Output.yau.OutputFrequency != int.Parse(ctlOutputFreqComboBox.Text))
			{
				xP.Ga.MainForm.Output.yau.OutputFrequency = int.Parse(ctlOutputFreqComboBox.Text);
				restart = true;
			}

			if (xP.Ga.MainForm.Output.yau.Use32Bit != ctlSoundCard32Bit.Checked)
			{
				xP.Ga.MainForm.Output.yau.Use32Bit = ctlSoundCard32Bit.Checked;
				restart = true;
			}

			if (xP.Ga.MainForm.Output.yau.UseSoftwareMixing != ctlSoundCardSoftware.Checked)
			{
				xP.Ga.MainForm.Output.yau.UseSoftwareMixing = ctlSoundCardSoftware.Checked;
				restart = true;
			}

			if (xP.Ga.MainForm.Output.yau.UseNonstop != ctlSoundCardNonStop.Checked)
			{
				xP.Ga.MainForm.Output.yau.UseNonstop = ctlSoundCardNonStop.Checked;
				restart = true;
			}

			if (xP.Ga.MainForm.Output.yau.Exclusive != ctlSoundCardExclusive.Checked)
			{
				xP.Ga.MainForm.Output.yau.Exclusive = ctlSoundCardExclusive.Checked;
				restart = true;
			}

			// Spin values are truncated to int before comparing, so only a change in the
			// whole-number part counts.
			if (xP.Ga.MainForm.Output.yau.BufferSize != (int)spinBufferSize.Value)
			{
				xP.Ga.MainForm.Output.yau.BufferSize = (int)spinBufferSize.Value;
				restart = true;
			}

			if (xP.Ga.MainForm.Output.yau.UpdatePeriod != (int)spinMinUpdatePeriod.Value)
			{
				xP.Ga.MainForm.Output.yau.UpdatePeriod = (int)spinMinUpdatePeriod.Value;
				restart = true;
			}

			// Only when an output field changed is the new configuration stored as a string and
			// the change announced; otherwise nothing is signalled.
			if (restart)
			{
				// The serialized output settings are written into the Config before the change is
				// announced.
				xP.Ga.Config.OutputConfigString = xP.Ga.MainForm.Output.yau.ToStringConfig();

				xP.Ga.MainForm.Output.yau.OnModified();
			}

			// Restores the normal cursor; the handler has no try/finally, so this line only runs
			// if nothing above throws.
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// When the clicked group's Tag equals one specific string, the group's first item link,
		/// from navBarItemPlaylist, is selected. That raises the selected-link handler below, which
		/// switches the tab.
		/// </summary>
		private void navBarOptions_LinkClicked(object sender, DevExpress.XtraNavBar.NavBarGroupEventArgs e)
		{
			if ((string)((DevExpress.XtraNavBar.NavElement)e.Group).Tag == AO.ON.bbQ(49164))
			{
				navBarOptions.SelectedLink = navBarItemPlaylist.Links[0];
			}
		}

		/// <summary>
		/// Maps the selected item's Tag string to one of three tab pages, and any other Tag leaves
		/// the current page shown. An exception, such as from a null link or a Tag that is not a
		/// string, is swallowed and the page stays unchanged.
		/// </summary>
		private void navBarOptions_SelectedLinkChanged(object sender, DevExpress.XtraNavBar.ViewInfo.NavBarSelectedLinkChangedEventArgs e)
		{
			try
			{
				string tag = (string)((DevExpress.XtraNavBar.NavElement)e.Link.Item).Tag;
				if (tag == AO.ON.bbQ(50112))
				{
					tabOptions.SelectedTabPage = tabPlayer;
				}
				else if (tag == AO.ON.bbQ(150944))
				{
					tabOptions.SelectedTabPage = tabTechnical;
				}
				else if (tag == AO.ON.bbQ(52270))
				{
					tabOptions.SelectedTabPage = pageAutomation;
				}
			}
			catch { }
		}


		#endregion GUI Load and Save

		#region GUI Events

		/// <summary>
		/// Keeps the caption in step with the range bar using the same format string as Load.
		/// </summary>
		private void ctlBPMrangeTrackBar_ValueChanged(object sender, EventArgs e)
		{
			ctlBPMRangeLabel1.Text = string.Format(AO.ON.bbQ(150914), ctlBPMrangeTrackBar.Value.Minimum, ctlBPMrangeTrackBar.Value.Maximum);
		}


		/// <summary>
		/// Left and Right move the lower bound and Up and Down move the upper bound by one BPM; for
		/// example, 80–160 becomes 81–160 after Right. Handled is set so the bar's own key handling
		/// does not move the range a second time.
		/// </summary>
		private void ctlBPMrangeTrackBar_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Left)
			{
				ctlBPMrangeTrackBar.Value = new TrackBarRange(ctlBPMrangeTrackBar.Value.Minimum - 1, ctlBPMrangeTrackBar.Value.Maximum);
				e.Handled = true;
			}
			else if (e.KeyCode == Keys.Right)
			{
				ctlBPMrangeTrackBar.Value = new TrackBarRange(ctlBPMrangeTrackBar.Value.Minimum + 1, ctlBPMrangeTrackBar.Value.Maximum);
				e.Handled = true;
			}
			else if (e.KeyCode == Keys.Up)
			{
				ctlBPMrangeTrackBar.Value = new TrackBarRange(ctlBPMrangeTrackBar.Value.Minimum, ctlBPMrangeTrackBar.Value.Maximum + 1);
				e.Handled = true;
			}
			else if (e.KeyCode == Keys.Down)
			{
				ctlBPMrangeTrackBar.Value = new TrackBarRange(ctlBPMrangeTrackBar.Value.Minimum, ctlBPMrangeTrackBar.Value.Maximum - 1);
				e.Handled = true;
			}
		}
		#endregion GUI Events

		/// <summary>
		/// Opens MediaLibsDialog modally over this form; the using block disposes it once it
		/// closes.
		/// </summary>
		private void btnEditorConfig_Click(object sender, System.EventArgs e)
		{
			using (MediaLibsDialog libsConfig = new MediaLibsDialog())
			{
                libsConfig.ShowDialog(this);
			}
		}

		private void btnClearPlaylistReplacements_Click(object sender, EventArgs e)
		{
			// Queues ClearPlaylistReplacements on a thread-pool thread so the click returns at
			// once; the method therefore has to match the WaitCallback signature, taking one
			// object argument.
			System.Threading.ThreadPool.QueueUserWorkItem(ClearPlaylistReplacements);
		}

		#region Technical

		/// <summary>
		/// Builds a text report with one block per entry in xP.Ga.Libraries and shows it in an Info
		/// dialog, which is disposed afterwards.
		/// </summary>
		private void navBarGroupOther_Click(object sender, System.EventArgs e)
		{
			using (Info info = new Info())
			{
				info.Text = AO.ON.bbQ(150962);
				try
				{
					StringBuilder sb = new StringBuilder();

					// The report starts with the number of libraries, followed by a blank line.
					sb.Append(string.Format(AO.ON.bbQ(151008), xP.Ga.Libraries.Count));
					sb.Append(Environment.NewLine);
					sb.Append(Environment.NewLine);


					foreach (MediaLibrary item in xP.Ga.Libraries.Values)
					{
						// Recalculated first so the SumDuration and AvgTrackDuration read below
						// reflect the current tracks.
						item.RecalculateLibraryDuration();

						sb.Append(string.Format(AO.ON.bbQ(151066), item.Name));
						// The inner playlist name is appended only when it is non-empty, on the
						// same line as the library name.
						if (!string.IsNullOrEmpty(item.InnerPlaylistName))
						{
							sb.Append(string.Format(AO.ON.bbQ(151094), item.InnerPlaylistName));
						}
						sb.Append(Environment.NewLine);
						sb.Append(string.Format(AO.ON.bbQ(151110), item.Filename));
						sb.Append(Environment.NewLine);
						sb.Append(string.Format(AO.ON.bbQ(151124), item.IsAutoSaveSupported, item.IsAdditionalLibrary));
						sb.Append(Environment.NewLine);
						sb.Append(string.Format(AO.ON.bbQ(151198), item.TrackCount, item.AutoWatch));
						sb.Append(Environment.NewLine);
						sb.Append(string.Format(AO.ON.bbQ(151262), PlayerHelper.Duration2String(item.SumDuration)));
						sb.Append(Environment.NewLine);
						sb.Append(string.Format(AO.ON.bbQ(151308), PlayerHelper.Duration2String(item.AvgTrackDuration)));
						sb.Append(Environment.NewLine);
						sb.Append(string.Format(AO.ON.bbQ(151358), item.LastAccess, item.LastRefresh));
						sb.Append(Environment.NewLine);
						sb.Append(string.Format(AO.ON.bbQ(151436), item.LoadingTime));
						sb.Append(Environment.NewLine);
						sb.Append(string.Format(AO.ON.bbQ(151486), item.MaxHistory, item.HistoryCount, item.TrackHits, item.HistoryHits));
						sb.Append(Environment.NewLine);
						// A second line break leaves a blank line between library blocks.
						sb.Append(Environment.NewLine);
					}

					// The memo is filled only after the loop finishes, so an exception anywhere in
					// the loop leaves the memo text unset while the dialog still opens.
					info.memoEditMessage.Text = sb.ToString();
				}
				catch { }

				info.ShowDialog(this);
			}
		}

		#endregion

		/// <summary>
		/// Opens the ConfigMixing form modally and disposes it when it closes.
		/// </summary>
		private void btnHelp_Click(object sender, System.EventArgs e)
		{
			using (ConfigMixing info = new ConfigMixing())
			{
				info.ShowDialog(this);
			}
		}
	}
}
