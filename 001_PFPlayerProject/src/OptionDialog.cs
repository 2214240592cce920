/*
 * Edits the player's options in a tabbed dialog: LoadSettings copies values from AppRuntime.Config
 * and the current output mixer's WASAPI state into the controls, and SaveSettings writes them
 * back. Several values are stored in different units than shown and are converted both ways:
 * divided or multiplied by 1024, or converted between level and dB. The output tab rebuilds its
 * channel list whenever the device changes, and ValidateWasapiFormat checks the chosen format
 * against the device and may replace the frequency and channel. The navigation bar picks the
 * visible tab by matching item tags against localized strings, and other buttons open child
 * dialogs modally.
 */
using Audio.Runtime;
using Un4seen.Bass;
using DevExpress.XtraEditors;
using System;
using System.Runtime.CompilerServices;

namespace ProppFrexx
{
	public partial class OptionDialog : XtraForm
	{
		/// <summary>
		/// Holds designer components; Dispose releases them together with the form.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private GroupControl groupGeneral;

		private SimpleButton buttonOk;

		private SimpleButton buttonDefaults;

		private GroupControl groupMixingFades;

		private SpinEdit spinAutoFadeOutMin;

		private LabelControl labelAutoFadeOutMin;

		private LabelControl labelAutoFadeOutMax;

		private SpinEdit spinAutoMixDelay;

		private LabelControl labelAutoMixDelay;

		private LabelControl labelAutoCueOut;

		private SpinEdit spinAutoCueOutDb;

		private LabelControl labelAutoCueOutDb;

		private SpinEdit spinAutoFadeInMin;

		private LabelControl labelAutoFadeInMin;

		private LabelControl labelAutoFadeInMax;

		private SpinEdit spinAutoCueInDb;

		private LabelControl labelAutoCueInDb;

		private DevExpress.XtraNavBar.NavBarControl navBar;

		private DevExpress.XtraNavBar.NavBarGroup navGroupSettings;

		private DevExpress.Utils.ImageCollection imagesSmall;

		private DevExpress.Utils.ImageCollection imagesLarge;

		private DevExpress.XtraTab.XtraTabControl tabControl;

		private DevExpress.XtraTab.XtraTabPage tabPageGeneral;

		private DevExpress.XtraTab.XtraTabPage tabPageAdvanced;

		private GroupControl groupManual;

		private SpinEdit spinManualMixDelay;

		private LabelControl labelManualMixDelay;

		private SpinEdit spinManualFadeOut;

		private LabelControl labelManualFadeOut;

		private LabelControl labelManualFadeIn;

		private LabelControl labelManualFadeInLength;

		private LabelControl labelManualTitle;

		private PictureEdit pictureLogo;

		/// <summary>
		/// Groups the BPM range track bar with its label, which is rewritten whenever the range
		/// changes.
		/// </summary>
		private GroupControl groupBpmRange;

		private LabelControl labelBpmMin;

		private LabelControl labelBpmRange;

		/// <summary>
		/// Its lower bound maps to AUDIO_BPMmin and its upper bound to AUDIO_BPMmax; the arrow-key
		/// handler shifts each bound separately.
		/// </summary>
		private RangeTrackBarControl trackBpmRange;

		private SpinEdit spinBpmPeriod;

		private LabelControl labelBpmPeriod;

		private LabelControl labelBpmTitle;

		private SpinEdit spinAutoNextDb;

		private LabelControl labelAutoNextDb;

		private LabelControl labelAutoNextPriority;

		private LabelControl labelReplayGain;

		private LabelControl labelReplayGainMax;

		private SpinEdit spinAutoFadeInMax;

		private SpinEdit spinAutoFadeOutMax;

		private CheckEdit checkDetectBeats;

		private GroupControl groupReplayGain;

		private CheckEdit checkAcpdPlayer;

		private LabelControl labelAcpd;

		private SpinEdit spinAdjustmentDelay;

		private LabelControl labelAdjustment;

		private LabelControl labelFadingTrack;

		private SpinEdit spinNoFadingTrackLength;

		private LabelControl labelNoFadingTrack;

		private DevExpress.XtraTab.XtraTabPage tabPageOutput;

		private CheckEdit checkDecode32Bit;

		private GroupControl groupPlayer;

		private CheckEdit checkSaveWaveForm;

		private GroupControl groupWaveForm;

		private CheckEdit checkShowToolTips;

		private GroupControl groupTags;

		private LabelControl labelTagsTitle;

		/// <summary>
		/// Its item order must match the ReplayGainMode enum, because the selected index and the
		/// enum value are cast directly into each other.
		/// </summary>
		private ComboBoxEdit comboReplayGainMode;

		private SpinEdit spinReplayGainDefault;

		private LabelControl labelReplayGainDefault;

		private LabelControl labelReplayGainMaximum;

		/// <summary>
		/// Shown in dB, while the config stores a level; LoadSettings and SaveSettings convert in
		/// opposite directions with the same reference of 1.
		/// </summary>
		private SpinEdit spinReplayGainMaximum;

		private LabelControl labelAutoCalc;

		private LabelControl labelWaveZoom;

		private CheckEdit checkUseMetaDataFile;

		/// <summary>
		/// Shows the config value divided by 1024; SaveSettings multiplies by 1024, so a stored
		/// 4096 appears as 4 and is written back as 4096.
		/// </summary>
		private SpinEdit spinConfigFormatVerify;

		private LabelControl labelConfigFormat;

		private LabelControl labelWaveLimit;

		private GroupControl groupWaveformOptions;

		private SpinEdit spinDefaultZoomDistance;

		private ComboBoxEdit comboWaveForm;

		private LabelControl labelWaveFormType;

		private CheckEdit checkSmartWaveZoom;

		private CheckEdit checkAutoCalcBpm;

		private LabelControl labelBpmDetect;

		private LabelControl labelZoomDistance;

		private CheckEdit checkReplayGainAutoCalc;

		private CheckEdit checkAsyncWmDecoder;

		private LabelControl labelAsyncDecoder;

		private SimpleButton buttonBrowse;

		private SpinEdit spinManualFadeIn;

		private LabelControl labelManualFadeInLength2;

		private SpinEdit spinWaveFormLimit;

		private LabelControl labelWaveFormLimit;

		private LabelControl labelDownmixTitle;

		private CheckEdit checkForceSpeakerAssignment;

		/// <summary>
		/// Its text holds the ACPD track-type filter as one string; SaveSettings splits it into an
		/// array, and an empty text stores null.
		/// </summary>
		private CheckedComboBoxEdit checkedComboTrackTypes;

		private System.Windows.Forms.FolderBrowserDialog folderBrowser;

		private CheckEdit checkAutoSaveMetaData;

		private SimpleButton buttonConfig;

		private CheckEdit checkDownmix;

		private DevExpress.XtraNavBar.NavBarItem navItemGeneral;

		private DevExpress.XtraNavBar.NavBarItem navItemOutput;

		private DevExpress.XtraNavBar.NavBarItem navItemAdvanced;

		private GroupControl groupOutput;

		private LabelControl labelOutputDevice;

		private LabelControl labelOutputChannel;

		private PictureEdit pictureOutput;

		private SpinEdit spinUpdatePeriod;

		private LabelControl labelUpdatePeriod;

		private SpinEdit spinBufferSize;

		private LabelControl labelBufferSize;

		private LabelControl labelFrequency;

		private LabelControl labelOutputDriver;

		/// <summary>
		/// Its text is parsed as an integer frequency by ValidateWasapiFormat and by SaveSettings.
		/// </summary>
		private ComboBoxEdit comboFrequency;

		/// <summary>
		/// The index selected here is stored directly as WasapiState.Channel, so entry positions
		/// must stay in the order the device handlers add them.
		/// </summary>
		private ComboBoxEdit comboChannel;

		private ComboBoxEdit comboOutputDevice;

		private CheckEdit checkExclusive;

		private CheckEdit checkNonstop;

		private LabelControl labelExclusive;

		private LabelControl labelNonstop;

		private LabelControl labelChannel;

		private LabelControl labelDevice;

		private CheckEdit checkCoverSaveAsTag;

		private LabelControl labelOther;

		/// <summary>
		/// Shows AUDIO_LoadToMemoryLimitPlayer divided by 1024 and is multiplied back by 1024 on
		/// save.
		/// </summary>
		private SpinEdit spinLoadToMemoryLimit;

		private LabelControl labelLoadToMemory;

		private CheckEdit checkAutoNextPriority;

		private CheckEdit checkReplayGainWithAcpd;

		private CheckEdit checkNoPrescan;

		private CheckEdit checkSimpleWaveForm;

		private SimpleButton buttonHelp;

		public OptionDialog()
		{
			// The track bar width can only be set after the designer controls exist, so it runs
			// after BuildControls; it takes the width of the label shown with it.
			BuildControls();

			trackBpmRange.Width = labelBpmRange.Width;
		}

		// The output of the program the dialog is in: the Tagger's main window mixer, else the PFL player's.
		private OutputMixer Output { get { return xP.Ga.MainForm?.Output ?? AppRuntime.CurrentPlayer.Output; } }

		/// <summary>
		/// Copies each setting into its control, fills the output device list, rebuilds the channel
		/// list for the stored device, and finally validates the WASAPI format. Each use of Output
		/// reads the mixer again through the property.
		/// </summary>
		private void LoadSettings(object sender, System.EventArgs e)
		{
			checkDownmix.Checked = AppRuntime.Config.AUDIO_Downmix;
			// Integer division by 1024; SaveSettings reverses it.
			spinConfigFormatVerify.Value = AppRuntime.Config.AUDIO_ConfigFormatVerify / 1024;
			checkForceSpeakerAssignment.Checked = AppRuntime.Config.AUDIO_ForceSpeakerAssignment;
			checkAsyncWmDecoder.Checked = AppRuntime.Config.AUDIO_UseAsyncWMDecoder;
			trackBpmRange.Value = new DevExpress.XtraEditors.Repository.TrackBarRange(AppRuntime.Config.AUDIO_BPMmin, AppRuntime.Config.AUDIO_BPMmax);
			// The same format string and arguments as UpdateBpmLabel, so the label matches the
			// track bar on open.
			labelBpmRange.Text = string.Format(Localization.StringTable.Get(39854), trackBpmRange.Value.Minimum, trackBpmRange.Value.Maximum);
			spinBpmPeriod.Value = AppRuntime.Config.AUDIO_BPMPeriod;
			checkDetectBeats.Checked = AppRuntime.Config.AUDIO_DetectBeats;
			// The enum value is used as a list index, which assumes the combo lists the modes in
			// enum order.
			comboReplayGainMode.SelectedIndex = (int)AppRuntime.Config.ReplayGainMode;
			spinReplayGainDefault.Value = (decimal)AppRuntime.Config.ReplayGainDefault;
			// The stored linear level is converted to dB for display.
			spinReplayGainMaximum.Value = (decimal)Utils.LevelToDB((double)AppRuntime.Config.ReplayGainMaximum, 1d);
			checkCoverSaveAsTag.Checked = AppRuntime.Config.CoverSaveAsTAG;
			checkReplayGainWithAcpd.Checked = AppRuntime.Config.ReplayGainWithACPD;
			checkNoPrescan.Checked = AppRuntime.Config.NoPrescan;
			checkAutoCalcBpm.Checked = AppRuntime.Config.PLAYER_AutoCalcBPM;
			comboWaveForm.SelectedIndex = AppRuntime.Config.PLAYER_WaveForm;
			spinWaveFormLimit.Value = AppRuntime.Config.PLAYER_WaveFormLimit;
			checkSimpleWaveForm.Checked = AppRuntime.Config.PLAYER_SimpleWaveForm;
			checkSmartWaveZoom.Checked = AppRuntime.Config.PLAYER_SmartWaveZoom;
			spinDefaultZoomDistance.Value = (decimal)AppRuntime.Config.PLAYER_DefaultZoomDistance;
			checkReplayGainAutoCalc.Checked = AppRuntime.Config.ReplayGainAutoCalc;
			// Stored value divided by 1024 for display.
			spinLoadToMemoryLimit.Value = AppRuntime.Config.AUDIO_LoadToMemoryLimitPlayer / 1024;
			spinAutoFadeOutMin.Value = AppRuntime.Config.MIXING_AutoFadeOutLengthMin;
			spinAutoFadeOutMax.Value = AppRuntime.Config.MIXING_AutoFadeOutLengthMax;
			spinAutoCueOutDb.Value = (decimal)AppRuntime.Config.MIXING_AutoCueOutDB;
			spinAutoMixDelay.Value = AppRuntime.Config.MIXING_AutoMixDelayTime;
			spinAutoNextDb.Value = (decimal)AppRuntime.Config.MIXING_AutoNextDB;
			checkAutoNextPriority.Checked = AppRuntime.Config.MIXING_AutoNextPriority;
			spinAutoFadeInMin.Value = AppRuntime.Config.MIXING_AutoFadeInLengthMin;
			spinAutoFadeInMax.Value = AppRuntime.Config.MIXING_AutoFadeInLengthMax;
			spinAutoCueInDb.Value = (decimal)AppRuntime.Config.MIXING_AutoCueInDB;
			spinManualFadeIn.Value = AppRuntime.Config.MIXING_ManualFadeInLength;
			spinManualFadeOut.Value = AppRuntime.Config.MIXING_ManualFadeOutLength;
			spinManualMixDelay.Value = AppRuntime.Config.MIXING_ManualMixDelayTime;
			checkAcpdPlayer.Checked = AppRuntime.Config.ACPD_Player;
			spinAdjustmentDelay.Value = AppRuntime.Config.MIXING_AdjustmentDelay;
			spinNoFadingTrackLength.Value = AppRuntime.Config.MIXING_NoFadingTrackLength;
			// A null filter leaves the checked combo at its designer state; otherwise the array
			// entries are joined with the separator that SaveSettings splits on.
			if (AppRuntime.Config.ACPD_TracktypeFilter != null)
			{
				checkedComboTrackTypes.SetEditValue(string.Join(Localization.StringTable.Get(20558), AppRuntime.Config.ACPD_TracktypeFilter));
			}
			checkShowToolTips.Checked = AppRuntime.Config.ShowToolTips;
			checkUseMetaDataFile.Checked = AppRuntime.Config.UseMetaDataFile;
			checkAutoSaveMetaData.Checked = AppRuntime.Config.AutoSaveMetaDataFile;
			checkDecode32Bit.Checked = AppRuntime.Config.DecodeUse32Bit;
			checkSaveWaveForm.Checked = AppRuntime.Config.SaveWaveForm;
			comboOutputDevice.Properties.Items.Clear();
			// The device list is rebuilt from AppRuntime.WasapiDevices on every load, so the
			// stored device index refers to a position in that list.
			comboOutputDevice.Properties.Items.AddRange(AppRuntime.WasapiDevices);
			comboOutputDevice.SelectedIndex = Output.WasapiState.Device;
			// Builds the channel entries for the selected device: the first entry is always added,
			// and more are added as mixchans passes 0, 2, 4 and 6. For example, mixchans 4 gives
			// three entries. If the device index is out of range, for instance -1, the exception
			// is swallowed and the list stays as far as it got.
			try
			{
				int deviceIndex = comboOutputDevice.SelectedIndex;
				comboChannel.Properties.Items.Clear();
				comboChannel.Properties.Items.Add(Localization.StringTable.Get(39884));
				if (AppRuntime.WasapiDevices[deviceIndex].WasapiDeviceInfo.mixchans > 0)
				{
					comboChannel.Properties.Items.Add(Localization.StringTable.Get(39906));
				}
				if (AppRuntime.WasapiDevices[deviceIndex].WasapiDeviceInfo.mixchans > 2)
				{
					comboChannel.Properties.Items.Add(Localization.StringTable.Get(39960));
				}
				if (AppRuntime.WasapiDevices[deviceIndex].WasapiDeviceInfo.mixchans > 4)
				{
					comboChannel.Properties.Items.Add(Localization.StringTable.Get(40032));
				}
				if (AppRuntime.WasapiDevices[deviceIndex].WasapiDeviceInfo.mixchans > 6)
				{
					comboChannel.Properties.Items.Add(Localization.StringTable.Get(40094));
				}
			}
			catch
			{
			}
			// Selected after the list is rebuilt, so the stored index picks from the entries the
			// device supports.
			comboChannel.SelectedIndex = Output.WasapiState.Channel;
			checkExclusive.Checked = Output.WasapiState.Exclusive;
			spinBufferSize.Value = Output.WasapiState.BufferSize;
			spinUpdatePeriod.Value = Output.WasapiState.UpdatePeriod;
			comboFrequency.EditValue = Output.WasapiState.OutputFrequency.ToString();
			checkNonstop.Checked = Output.WasapiState.UseNonstop;
			// Runs last so the check sees the loaded device, channel, frequency and exclusive flag
			// together.
			ValidateWasapiFormat();
		}

		/// <summary>
		/// Writes every control back to AppRuntime.Config and then compares the output controls
		/// with the mixer's WASAPI state. Only changed output fields are assigned. When any of them
		/// differ, the state is serialized into OutputConfigString and OnModified is raised once.
		/// The wait cursor is shown for the whole save.
		/// </summary>
		private void SaveSettings(object sender, System.EventArgs e)
		{
			Cursor = System.Windows.Forms.Cursors.WaitCursor;
			AppRuntime.Config.AUDIO_Downmix = checkDownmix.Checked;
			// Multiplies back by 1024 to undo the division in LoadSettings.
			AppRuntime.Config.AUDIO_ConfigFormatVerify = (int)spinConfigFormatVerify.Value * 1024;
			AppRuntime.Config.AUDIO_ForceSpeakerAssignment = checkForceSpeakerAssignment.Checked;
			AppRuntime.Config.AUDIO_UseAsyncWMDecoder = checkAsyncWmDecoder.Checked;
			AppRuntime.Config.AUDIO_BPMmin = trackBpmRange.Value.Minimum;
			AppRuntime.Config.AUDIO_BPMmax = trackBpmRange.Value.Maximum;
			AppRuntime.Config.AUDIO_BPMPeriod = (int)spinBpmPeriod.Value;
			AppRuntime.Config.AUDIO_DetectBeats = checkDetectBeats.Checked;
			AppRuntime.Config.ReplayGainMode = (ReplayGainMode)comboReplayGainMode.SelectedIndex;
			AppRuntime.Config.ReplayGainDefault = (double)spinReplayGainDefault.Value;
			// Converts the dB shown in the spin back to a linear level for storage.
			AppRuntime.Config.ReplayGainMaximum = (float)Utils.DBToLevel((double)spinReplayGainMaximum.Value, 1d);
			AppRuntime.Config.ReplayGainWithACPD = checkReplayGainWithAcpd.Checked;
			AppRuntime.Config.NoPrescan = checkNoPrescan.Checked;
			AppRuntime.Config.ReplayGainAutoCalc = checkReplayGainAutoCalc.Checked;
			AppRuntime.Config.PLAYER_AutoCalcBPM = checkAutoCalcBpm.Checked;
			AppRuntime.Config.PLAYER_WaveForm = comboWaveForm.SelectedIndex;
			AppRuntime.Config.PLAYER_WaveFormLimit = (int)spinWaveFormLimit.Value;
			AppRuntime.Config.PLAYER_SimpleWaveForm = checkSimpleWaveForm.Checked;
			AppRuntime.Config.PLAYER_SmartWaveZoom = checkSmartWaveZoom.Checked;
			AppRuntime.Config.PLAYER_DefaultZoomDistance = (float)spinDefaultZoomDistance.Value;
			AppRuntime.Config.CoverSaveAsTAG = checkCoverSaveAsTag.Checked;
			AppRuntime.Config.AUDIO_LoadToMemoryLimitPlayer = (int)spinLoadToMemoryLimit.Value * 1024;
			AppRuntime.Config.MIXING_AutoFadeOutLengthMin = (int)spinAutoFadeOutMin.Value;
			AppRuntime.Config.MIXING_AutoFadeOutLengthMax = (int)spinAutoFadeOutMax.Value;
			AppRuntime.Config.MIXING_AutoCueOutDB = (double)spinAutoCueOutDb.Value;
			AppRuntime.Config.MIXING_AutoMixDelayTime = (int)spinAutoMixDelay.Value;
			AppRuntime.Config.MIXING_AutoFadeInLengthMin = (int)spinAutoFadeInMin.Value;
			AppRuntime.Config.MIXING_AutoFadeInLengthMax = (int)spinAutoFadeInMax.Value;
			AppRuntime.Config.MIXING_AutoCueInDB = (double)spinAutoCueInDb.Value;
			AppRuntime.Config.MIXING_AutoNextPriority = checkAutoNextPriority.Checked;
			AppRuntime.Config.MIXING_AutoNextDB = (double)spinAutoNextDb.Value;
			AppRuntime.Config.MIXING_ManualFadeInLength = (int)spinManualFadeIn.Value;
			AppRuntime.Config.MIXING_ManualFadeOutLength = (int)spinManualFadeOut.Value;
			AppRuntime.Config.MIXING_ManualMixDelayTime = (int)spinManualMixDelay.Value;
			AppRuntime.Config.ACPD_Player = checkAcpdPlayer.Checked;
			AppRuntime.Config.MIXING_AdjustmentDelay = (int)spinAdjustmentDelay.Value;
			AppRuntime.Config.MIXING_NoFadingTrackLength = (int)spinNoFadingTrackLength.Value;
			// An empty text stores null, which LoadSettings then skips. Otherwise one separator
			// string is first replaced with the one used for joining, so both forms split the same
			// way, and empty pieces are dropped.
			if (string.IsNullOrEmpty(checkedComboTrackTypes.Text))
			{
				AppRuntime.Config.ACPD_TracktypeFilter = null;
			}
			else
			{
				AppRuntime.Config.ACPD_TracktypeFilter = checkedComboTrackTypes.Text.Replace(Localization.StringTable.Get(20550), Localization.StringTable.Get(20558)).Split(new string[1]
				{
					Localization.StringTable.Get(20558)
				}, System.StringSplitOptions.RemoveEmptyEntries);
			}
			// Called only after all MIXING_ and ACPD values above have been written to the config.
			AppRuntime.MixingConfig.Reload();
			AppRuntime.Config.ShowToolTips = checkShowToolTips.Checked;
			AppRuntime.Config.UseMetaDataFile = checkUseMetaDataFile.Checked;
			AppRuntime.Config.AutoSaveMetaDataFile = checkAutoSaveMetaData.Checked;
			AppRuntime.Config.DecodeUse32Bit = checkDecode32Bit.Checked;
			AppRuntime.Config.SaveWaveForm = checkSaveWaveForm.Checked;
			// Set by each output field that differs from the mixer state; it decides whether the
			// config string is rewritten and OnModified raised.
			bool changed = false;
			// The driver model is always forced to WASAPI, so the device and channel block below
			// always runs.
			DriverModelType driverModelType = DriverModelType.WASAPI;
			if (Output.WasapiState.DriverModel != driverModelType)
			{
				Output.WasapiState.DriverModel = driverModelType;
				changed = true;
			}
			if (Output.WasapiState.DriverModel == DriverModelType.WASAPI)
			{
				// No selected device falls back to the first entry, so a negative index is never
				// stored.
				if (comboOutputDevice.SelectedIndex < 0)
				{
					comboOutputDevice.SelectedIndex = 0;
				}
				if (Output.WasapiState.Device != comboOutputDevice.SelectedIndex)
				{
					Output.WasapiState.Device = comboOutputDevice.SelectedIndex;
					changed = true;
				}
				if (Output.WasapiState.Channel != comboChannel.SelectedIndex)
				{
					Output.WasapiState.Channel = comboChannel.SelectedIndex;
					changed = true;
				}
			}
			// Parses the combo text, so a frequency set by ValidateWasapiFormat is saved as shown.
			if (Output.WasapiState.OutputFrequency != int.Parse(comboFrequency.Text))
			{
				Output.WasapiState.OutputFrequency = int.Parse(comboFrequency.Text);
				changed = true;
			}
			if (Output.WasapiState.UseNonstop != checkNonstop.Checked)
			{
				Output.WasapiState.UseNonstop = checkNonstop.Checked;
				changed = true;
			}
			if (Output.WasapiState.Exclusive != checkExclusive.Checked)
			{
				Output.WasapiState.Exclusive = checkExclusive.Checked;
				changed = true;
			}
			if (Output.WasapiState.BufferSize != (int)spinBufferSize.Value)
			{
				Output.WasapiState.BufferSize = (int)spinBufferSize.Value;
				changed = true;
			}
			if (Output.WasapiState.UpdatePeriod != (int)spinUpdatePeriod.Value)
			{
				Output.WasapiState.UpdatePeriod = (int)spinUpdatePeriod.Value;
				changed = true;
			}
			if (changed)
			{
				// The serialized state is stored before OnModified is raised, so the config
				// already holds the new output settings when the change is signalled.
				AppRuntime.Config.OutputConfigString = Output.WasapiState.ToStringConfig();
				Output.WasapiState.OnModified();
			}
			Cursor = System.Windows.Forms.Cursors.Default;
		}

		/// <summary>
		/// Clicking the group whose tag matches the localized string selects the first link of the
		/// General item. That selection goes through NavLinkChanged and shows its tab.
		/// </summary>
		private void NavGroupClicked(object sender, DevExpress.XtraNavBar.NavBarGroupEventArgs e)
		{
			if ((string)e.Group.Tag == Localization.StringTable.Get(18558))
			{
				navBar.SelectedLink = navItemGeneral.Links[0];
			}
		}

		/// <summary>
		/// Maps the selected link's tag to a tab page. A tag matching none of the three strings
		/// leaves the current page, and any exception, such as a non-string tag failing the cast,
		/// is swallowed.
		/// </summary>
		private void NavLinkChanged(object sender, DevExpress.XtraNavBar.ViewInfo.NavBarSelectedLinkChangedEventArgs e)
		{
			try
			{
				string tag = (string)e.Link.Item.Tag;
				if (tag == Localization.StringTable.Get(18926))
				{
					tabControl.SelectedTabPage = tabPageGeneral;
				}
				else if (tag == Localization.StringTable.Get(40160))
				{
					tabControl.SelectedTabPage = tabPageOutput;
				}
				else if (tag == Localization.StringTable.Get(19844))
				{
					tabControl.SelectedTabPage = tabPageAdvanced;
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Refreshes the range label with the track bar's current minimum and maximum.
		/// </summary>
		private void UpdateBpmLabel(object sender, System.EventArgs e)
		{
			labelBpmRange.Text = string.Format(Localization.StringTable.Get(39854), trackBpmRange.Value.Minimum, trackBpmRange.Value.Maximum);
		}

		/// <summary>
		/// Left and Right move the lower bound, and Up and Down move the upper bound, by one each.
		/// For example, 80–160 becomes 79–160 after Left and 80–161 after Up. Handled is set so the
		/// track bar's own key handling does not also move it.
		/// </summary>
		private void BpmRangeKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.Left)
			{
				trackBpmRange.Value = new DevExpress.XtraEditors.Repository.TrackBarRange(trackBpmRange.Value.Minimum - 1, trackBpmRange.Value.Maximum);
				e.Handled = true;
			}
			else if (e.KeyCode == System.Windows.Forms.Keys.Right)
			{
				trackBpmRange.Value = new DevExpress.XtraEditors.Repository.TrackBarRange(trackBpmRange.Value.Minimum + 1, trackBpmRange.Value.Maximum);
				e.Handled = true;
			}
			else if (e.KeyCode == System.Windows.Forms.Keys.Up)
			{
				trackBpmRange.Value = new DevExpress.XtraEditors.Repository.TrackBarRange(trackBpmRange.Value.Minimum, trackBpmRange.Value.Maximum + 1);
				e.Handled = true;
			}
			else if (e.KeyCode == System.Windows.Forms.Keys.Down)
			{
				trackBpmRange.Value = new DevExpress.XtraEditors.Repository.TrackBarRange(trackBpmRange.Value.Minimum, trackBpmRange.Value.Maximum - 1);
				e.Handled = true;
			}
		}

		/// <summary>
		/// Opens the mixing configuration modally; the using block disposes it after it closes.
		/// </summary>
		private void OpenMixingConfig(object sender, System.EventArgs e)
		{
			using (ConfigMixing configMixing = new ConfigMixing())
			{
				configMixing.ShowDialog(this);
			}
		}

		/// <summary>
		/// Opens the media library dialog modally and disposes it on return.
		/// </summary>
		private void btnEditorConfig_Click(object sender, System.EventArgs e)
		{
			using (MediaLibsDialog libsConfig = new MediaLibsDialog())
			{
				libsConfig.ShowDialog(this);
			}
		}

		/// <summary>
		/// Opens the tag options dialog modally and disposes it on return.
		/// </summary>
		private void OpenTagsDialog(object sender, System.EventArgs e)
		{
			using (OptionsTAGsDialog optionsTAGsDialog = new OptionsTAGsDialog())
			{
				optionsTAGsDialog.ShowDialog(this);
			}
		}

		/// <summary>
		/// Opens the default values dialog modally and disposes it on return.
		/// </summary>
		private void OpenDefaultValues(object sender, System.EventArgs e)
		{
			using (OptionDialogDefaultValues optionDialogDefaultValues = new OptionDialogDefaultValues())
			{
				optionDialogDefaultValues.ShowDialog(this);
			}
		}

		/// <summary>
		/// Rebuilds the channel list for the newly selected device with the same mixchans
		/// thresholds as LoadSettings. It then resets to the first channel entry, since the old
		/// index may not exist on the new device, and revalidates the format. A negative index
		/// means nothing is selected, and the handler does nothing.
		/// </summary>
		private void OutputDeviceChanged(object sender, System.EventArgs e)
		{
			if (comboOutputDevice.SelectedIndex >= 0)
			{
				comboChannel.Properties.Items.Clear();
				try
				{
					int deviceIndex = comboOutputDevice.SelectedIndex;
					comboChannel.Properties.Items.Add(Localization.StringTable.Get(39884));
					if (AppRuntime.WasapiDevices[deviceIndex].WasapiDeviceInfo.mixchans > 0)
					{
						comboChannel.Properties.Items.Add(Localization.StringTable.Get(39906));
					}
					if (AppRuntime.WasapiDevices[deviceIndex].WasapiDeviceInfo.mixchans > 2)
					{
						comboChannel.Properties.Items.Add(Localization.StringTable.Get(39960));
					}
					if (AppRuntime.WasapiDevices[deviceIndex].WasapiDeviceInfo.mixchans > 4)
					{
						comboChannel.Properties.Items.Add(Localization.StringTable.Get(40032));
					}
					if (AppRuntime.WasapiDevices[deviceIndex].WasapiDeviceInfo.mixchans > 6)
					{
						comboChannel.Properties.Items.Add(Localization.StringTable.Get(40094));
					}
				}
				catch
				{
				}
				// Reset after the rebuild, because the previous index can point past the new,
				// shorter list.
				comboChannel.SelectedIndex = 0;
				ValidateWasapiFormat();
			}
		}

		/// <summary>
		/// Only a real selection triggers validation; a cleared list with index -1 is ignored.
		/// </summary>
		private void ChannelChanged(object sender, System.EventArgs e)
		{
			if (comboChannel.SelectedIndex >= 0)
			{
				ValidateWasapiFormat();
			}
		}

		/// <summary>
		/// Validates only when a listed frequency is selected, not on every edit.
		/// </summary>
		private void FrequencyChanged(object sender, System.EventArgs e)
		{
			if (comboFrequency.SelectedIndex >= 0)
			{
				ValidateWasapiFormat();
			}
		}

		/// <summary>
		/// The frequency can only be chosen in exclusive mode; the format is revalidated because
		/// exclusive mode changes the requested channel count.
		/// </summary>
		private void ExclusiveChanged(object sender, System.EventArgs e)
		{
			comboFrequency.Enabled = checkExclusive.Checked;
			ValidateWasapiFormat();
		}

		/// <summary>
		/// Asks OutputDeviceConfig.CheckWasapiFormat whether the selected device accepts the chosen
		/// frequency and channel count, passing both by reference. It requests 2 channels, or 8
		/// when exclusive mode is on and a channel entry after the first is selected. When the
		/// check returns true, the returned frequency replaces the combo text, and a result of 2 or
		/// fewer channels resets the channel to the first entry. For example, exclusive mode with
		/// channel entry 2 requests 8 channels, and a result of 2 selects entry 0.
		/// </summary>
		private void ValidateWasapiFormat()
		{
			if (comboOutputDevice.SelectedIndex >= 0)
			{
				int deviceIndex = comboOutputDevice.SelectedIndex;
				// Parses the current combo text, which LoadSettings fills from the stored output
				// frequency.
				int frequency = int.Parse(comboFrequency.Text);
				int channels = 2;
				if (checkExclusive.Checked && comboChannel.SelectedIndex > 0)
				{
					channels = 8;
				}
				if (OutputDeviceConfig.CheckWasapiFormat(AppRuntime.WasapiDevices[deviceIndex].Device, checkExclusive.Checked, ref frequency, ref channels))
				{
					comboFrequency.Text = frequency.ToString();
					if (channels <= 2)
					{
						comboChannel.SelectedIndex = 0;
					}
				}
			}
		}

		/// <summary>
		/// Shows help for this window, keyed by the form's Text, and cancels the event so the
		/// default help handling does not also run.
		/// </summary>
		private void HelpRequested(object sender, System.ComponentModel.CancelEventArgs e)
		{
			HelpHelper.ShowHelp(this, Text);
			e.Cancel = true;
		}

		/// <summary>
		/// Disposes the designer components before the base form cleanup.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
