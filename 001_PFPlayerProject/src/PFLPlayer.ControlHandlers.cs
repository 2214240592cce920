using BASS_NFX;
using DevExpress.XtraEditors;
using Localization;
using Un4seen.Bass;
using Un4seen.Bass.AddOn.Loud;
using Un4seen.Bass.AddOn.Mix;
using Un4seen.Bass.AddOn.Tags;
using Un4seen.Bass.Misc;
using Un4seen.BassAsio;
using Un4seen.BassWasapi;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.ExceptionServices;
using Audio.Runtime;
using System.Runtime.CompilerServices;

namespace ProppFrexx
{
    public partial class PFLPlayer : XtraForm
    {
        private void NudgeForwardMouseDown(object sender, MouseEventArgs e)
        {
            // URL and embedded sources are not nudged at all.
            if (!HasSource || currentMedia.IsURL || currentMedia.IsEmbeddedType)
            {
                return;
            }
            if (IsCurrentlyCueing || Status == PlayerStatus.Cued)
            {
                // While cueing or cued, the buttons move the cue cursor instead. The step is
                // cueMinLength, a quarter of it with Shift, four times it with Alt.
                if (Control.ModifierKeys == Keys.Shift) { cueCursor += cueMinLength / 4; }
                else if (Control.ModifierKeys == Keys.Alt) { cueCursor += cueMinLength * 4; }
                else { cueCursor += cueMinLength; }
                // The cursor is kept within 0..TrackLength before the position follows it.
                if (cueCursor < 0L) { cueCursor = 0L; }
                else if (cueCursor > TrackLength) { cueCursor = TrackLength; }
                TrackPosition = cueCursor;
                return;
            }
            float delta;
            if (e.Button == MouseButtons.Left)
            {
                // The left button bends the tempo by a percent while held: 2.5 by default, 1.2
                // with Shift, 5 with Alt, 10 with Ctrl. The release handler restores baseTempo.
                delta = +2.5f;
                if (Control.ModifierKeys == Keys.Shift) { delta = +1.2f; }
                else if (Control.ModifierKeys == Keys.Alt) { delta = +5.0f; }
                else if (Control.ModifierKeys == Keys.Control) { delta = +10.0f; }
                if (TempoMode == TempoModeType.CDJ_MT)
                {
                    // In CDJ_MT the tempo attribute is set directly, without a slide.
                    Bass.BASS_ChannelSetAttribute(streamHandle, BASSAttribute.BASS_ATTRIB_TEMPO, baseTempo + delta);
                }
                else
                {
                    // Outside CDJ_MT the pitch follows the tempo through the sample rate, sliding
                    // over 15 ms. Example: 44100 Hz, baseTempo 0, delta +2.5 gives 45202.5 Hz.
                    Bass.BASS_ChannelSlideAttribute(streamHandle, BASSAttribute.BASS_ATTRIB_FREQ, channelInfo.freq * (1.0f + (baseTempo + delta) / 100.0f), 15);
                }
            }
            else
            {
                // Any other button jumps by a fraction of a beat instead. A BPM of 0 falls back to
                // 120.
                long beatBytes = 0;
                if (BpmDisplay.Number != 0) { beatBytes = Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, Utils.BPM2Seconds((float)BpmDisplay.Number)); }
                else { beatBytes = Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, Utils.BPM2Seconds(120)); }
                // Default jump is half a beat. Shift gives a quarter, Alt one beat, Ctrl two
                // beats.
                long offset = (long)(beatBytes / 2.0);
                if (Control.ModifierKeys == Keys.Shift) { offset = (long)(beatBytes / 4.0); }
                else if (Control.ModifierKeys == Keys.Alt) { offset = (long)(beatBytes / 1.0); }
                else if (Control.ModifierKeys == Keys.Control) { offset = (long)(beatBytes / 0.5); }
                Bass.BASS_ChannelSetPosition(ChannelHandle, BassMix.BASS_Mixer_ChannelGetPosition(ChannelHandle) + offset);
            }
        }

        private void ReleaseTempoNudgeUp(object sender, MouseEventArgs e)
        {
            if (!HasSource || currentMedia.IsURL || currentMedia.IsEmbeddedType)
            {
                return;
            }
            // Only a left-button release while playing and not cueing undoes a bend. Cue moves and
            // beat jumps have nothing to restore.
            if (!IsCurrentlyCueing && Status == PlayerStatus.Playing && e.Button == MouseButtons.Left)
            {
                // In BASS a frequency of 0 means the channel's original rate, so this slides the
                // bend away before SetTempo re-applies baseTempo.
                Bass.BASS_ChannelSlideAttribute(streamHandle, BASSAttribute.BASS_ATTRIB_FREQ, 0, 15);
                SetTempo(baseTempo, TempoMode == TempoModeType.CDJ_MT);
            }
        }

        private void NudgeBackwardMouseDown(object sender, MouseEventArgs e)
        {
            if (!HasSource || currentMedia.IsURL || currentMedia.IsEmbeddedType)
            {
                return;
            }
            if (IsCurrentlyCueing || Status == PlayerStatus.Cued)
            {
                if (Control.ModifierKeys == Keys.Shift) { cueCursor -= (cueMinLength / 4); }
                else if (Control.ModifierKeys == Keys.Alt) { cueCursor -= (cueMinLength * 4); }
                else { cueCursor -= cueMinLength; }
                if (cueCursor < 0L) { cueCursor = 0L; }
                else if (cueCursor > TrackLength) { cueCursor = TrackLength; }
                TrackPosition = cueCursor;
                return;
            }
            float delta;
            if (e.Button == MouseButtons.Left)
            {
                delta = -2.5f;
                if (Control.ModifierKeys == Keys.Shift) { delta = -1.2f; }
                else if (Control.ModifierKeys == Keys.Alt) { delta = -5.0f; }
                else if (Control.ModifierKeys == Keys.Control) { delta = -10.0f; }
                if (TempoMode == TempoModeType.CDJ_MT)
                {
                    Bass.BASS_ChannelSetAttribute(streamHandle, BASSAttribute.BASS_ATTRIB_TEMPO, baseTempo + delta);
                }
                else
                {
                    Bass.BASS_ChannelSlideAttribute(streamHandle, BASSAttribute.BASS_ATTRIB_FREQ, channelInfo.freq * (1.0f + (baseTempo + delta) / 100.0f), 15);
                }
            }
            else
            {
                long beatBytes = 0;
                if (BpmDisplay.Number != 0) { beatBytes = Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, Utils.BPM2Seconds((float)BpmDisplay.Number)); }
                else { beatBytes = Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, Utils.BPM2Seconds(120)); }
                long offset = (long)(beatBytes / 2.0);
                if (Control.ModifierKeys == Keys.Shift) { offset = (long)(beatBytes / 4.0); }
                else if (Control.ModifierKeys == Keys.Alt) { offset = (long)(beatBytes / 1.0); }
                else if (Control.ModifierKeys == Keys.Control) { offset = (long)(beatBytes / 0.5); }
                Bass.BASS_ChannelSetPosition(ChannelHandle, BassMix.BASS_Mixer_ChannelGetPosition(ChannelHandle) - offset);
            }
        }

        private void ReleaseTempoNudgeDown(object sender, MouseEventArgs e)
        {
            if (!HasSource || currentMedia.IsURL || currentMedia.IsEmbeddedType)
            {
                return;
            }
            if (!IsCurrentlyCueing && Status == PlayerStatus.Playing && e.Button == MouseButtons.Left)
            {
                Bass.BASS_ChannelSlideAttribute(streamHandle, BASSAttribute.BASS_ATTRIB_FREQ, 0, 15);
                SetTempo(baseTempo, TempoMode == TempoModeType.CDJ_MT);
            }
        }

        private void UpdatePlaybackItemsEnabled(object sender, CancelEventArgs e)
        {
            // URL and embedded sources cannot be edited or copied, so both items are disabled
            // before the menu opens.
            if (!HasSource || currentMedia.IsURL || currentMedia.IsEmbeddedType)
            {
                spinEditItem.Enabled = false;
                copyItem.Enabled = false;
                return;
            }
            spinEditItem.Enabled = true;
            copyItem.Enabled = true;
        }

        private void ShowPopupOnRightClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                viewMenu.ShowPopup(Control.MousePosition);
            }
        }

        private void ToggleFaderOrientation(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (volumeFader.Orientation == UI.AVFader.OrientationStyle.Vertical)
            {
                FaderOrientation = (int)UI.AVFader.OrientationStyle.Vertical;
            }
            else
            {
                FaderOrientation = (int)UI.AVFader.OrientationStyle.Horizontal;
            }
        }

        private void SetFaderRangeZero(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The value is assigned only when it changes, so the FaderRange setter does not run
            // for a repeat click.
            if (FaderRange != 0)
            {
                FaderRange = 0;
            }
        }

        private void SetFaderRangeOne(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (FaderRange != 1)
            {
                FaderRange = 1;
            }
        }

        private void SetFaderRangeTwo(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (FaderRange != 2)
            {
                FaderRange = 2;
            }
        }

        private void SyncTempoToMetaData(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (currentMedia != null)
            {
                currentMedia.Tempo = (float)Tempo;
                frameSpin.Value = (decimal)currentMedia.Tempo;
                if (AppRuntime.Config.AutoSaveEventDataTAG || AppRuntime.Config.AutoSaveMetaDataFile)
                {
                    // OR-ing keeps any save flags already pending. Metadata is flagged only when
                    // an auto-save option is on.
                    MetaSaveType |= SaveMetaDataType.SAVE_METADATA;
                }
            }
        }

        private void ApplyTempoEditValue(object sender, EventArgs e)
        {
            // The edit value is taken only while contextMenu2 is open. Changes made while it is
            // closed do not touch the media.
            if (currentMedia != null && contextMenu2.Opened)
            {
                currentMedia.Tempo = (Single)Convert.ToSingle(spinEditItem.EditValue);
                frameSpin.Value = (decimal)currentMedia.Tempo;
                if (AppRuntime.Config.AutoSaveEventDataTAG || AppRuntime.Config.AutoSaveMetaDataFile)
                {
                    MetaSaveType |= SaveMetaDataType.SAVE_METADATA;
                }
            }
        }

        private void ShowTimeInfoTemporarily(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                lastStatusText = timeLabel.Text;
                lastMessage = totalLabel.Text;
                if (currentMedia != null)
                {
                    // The labels are replaced only while the right button is down. The old texts
                    // are saved first so the mouse-up handler can put them back.
                    timeLabel.Text = StringTable.J2s(66466) + PlayerHelper.Duration2StringMS(currentMedia.EffectivePlaytime) + StringTable.J2s(66480) + PlayerHelper.Duration2StringMS(currentMedia.EffectiveDuration) + StringTable.J2s(66498) + PlayerHelper.Duration2StringMS(TrackLengthSeconds);
                    // A value of -1.0 marks an unset Ramp, Ramp2 or CueIn, and double.MaxValue an
                    // unset Outro or CueOut. An unset cue-in counts as 0. Example: duration 240 s,
                    // no cue-out, outro at 225 s shows 15 s.
                    totalLabel.Text = StringTable.J2s(66516) + (cuePoint.Ramp == -1.0 ? StringTable.J2s(8670) : PlayerHelper.Duration2String(cuePoint.Ramp - (cuePoint.CueIn == -1.0 ? 0.0 : cuePoint.CueIn))) + (cuePoint.Ramp2 == -1.0 ? string.Empty : StringTable.J2s(3610) + PlayerHelper.Duration2StringMS(cuePoint.Ramp2 - (cuePoint.CueIn == -1.0 ? 0.0 : cuePoint.CueIn))) + StringTable.J2s(66532) + (cuePoint.Outro == double.MaxValue || currentMedia.Duration <= TimeSpan.Zero ? StringTable.J2s(8670) : PlayerHelper.Duration2String((cuePoint.CueOut == double.MaxValue ? currentMedia.Duration.TotalSeconds : cuePoint.CueOut) - cuePoint.Outro));
                }
            }
        }

        private void RestoreTimeInfoOnRightClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                timeLabel.Text = lastStatusText;
                totalLabel.Text = lastMessage;
            }
        }

        private void SelectTimeInfoLabel(object sender, EventArgs e)
        {
            timeLabel.Select();
        }

        private void ApplyEntryTypeSelection(object sender, EventArgs e)
        {
            // While isFadeIn is false, combo changes are ignored and not written to the media.
            if (!isFadeIn)
            {
                return;
            }
            // The 0..99 check runs before the cast, so only values in that range reach EntryType.
            if (currentMedia != null && entryTypeCombo.SelectedIndex > -1 && (int)entryTypeCombo.EditValue >= 0 && (int)entryTypeCombo.EditValue < 100)
            {
                currentMedia.EntryType = (MediaEntryType)entryTypeCombo.EditValue;
                if (AppRuntime.Config.AutoSaveEventDataTAG || AppRuntime.Config.AutoSaveMetaDataFile)
                {
                    MetaSaveType |= SaveMetaDataType.SAVE_METADATA;
                }
            }
        }

        private void ApplyTrackEndIndicator(object sender, EventArgs e)
        {
            if (!isFadeIn)
            {
                return;
            }
            if (currentMedia != null)
            {
                string indicator = sourceCombo.EditValue as string;
                // An empty selection is stored as a space. Otherwise only the first character is
                // kept.
                if (string.IsNullOrEmpty(indicator))
                { currentMedia.TrackEndIndicator = ' '; }
                else { currentMedia.TrackEndIndicator = indicator[0]; }
                if (AppRuntime.Config.AutoSaveEventDataTAG || AppRuntime.Config.AutoSaveMetaDataFile)
                {
                    MetaSaveType |= SaveMetaDataType.SAVE_METADATA;
                }
            }
        }

        private void ResetPeakMetersItem(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            rightMeter.Value = 0;
            leftMeter.Value = 0;
            channelsLabel.BackColor = Color.Transparent;
            bitrateLabel.BackColor = Color.Transparent;
        }

        private void ToggleMeterRmsStyle(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The right meter's state decides for both meters. With RMS combined in, an "On"
            // tooltip becomes a peak-value tooltip, and it turns back when RMS is switched off.
            if (rightMeter.ShowRMS == UI.PeakMeter.ShowRMSStyle.None)
            {
                rightMeter.ShowRMS = UI.PeakMeter.ShowRMSStyle.PeakCombinedWithRMS;
                leftMeter.ShowRMS = UI.PeakMeter.ShowRMSStyle.PeakCombinedWithRMS;
                if (rightMeter.ShowToolTip == UI.PeakMeter.ShowToolTipStyle.On)
                {
                    rightMeter.ShowToolTip = UI.PeakMeter.ShowToolTipStyle.ShowPeakValue;
                    leftMeter.ShowToolTip = UI.PeakMeter.ShowToolTipStyle.ShowPeakValue;
                }
            }
            else
            {
                rightMeter.ShowRMS = UI.PeakMeter.ShowRMSStyle.None;
                leftMeter.ShowRMS = UI.PeakMeter.ShowRMSStyle.None;
                if (rightMeter.ShowToolTip == UI.PeakMeter.ShowToolTipStyle.ShowPeakValue)
                {
                    rightMeter.ShowToolTip = UI.PeakMeter.ShowToolTipStyle.On;
                    leftMeter.ShowToolTip = UI.PeakMeter.ShowToolTipStyle.On;
                }
            }
        }

        private void ToggleMeterPeakStyle(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The still peak mark uses a fall speed of 10, the normal one 30.
            if (rightMeter.ShowPeak == UI.PeakMeter.PeakDisplayStyle.On)
            {
                rightMeter.ShowPeak = UI.PeakMeter.PeakDisplayStyle.StillOface;
                rightMeter.PeakFallSpeed = 10;
                leftMeter.ShowPeak = UI.PeakMeter.PeakDisplayStyle.StillOface;
                leftMeter.PeakFallSpeed = 10;
            }
            else
            {
                rightMeter.ShowPeak = UI.PeakMeter.PeakDisplayStyle.On;
                rightMeter.PeakFallSpeed = 30;
                leftMeter.ShowPeak = UI.PeakMeter.PeakDisplayStyle.On;
                leftMeter.PeakFallSpeed = 30;
            }
        }

        private void SetMeterTooltipStyle(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // With the item unchecked, tooltips are off. With it checked they show the peak value
            // in RMS mode and are simply on otherwise.
            if (shuffleItem.Checked)
            {
                if (rightMeter.ShowRMS == UI.PeakMeter.ShowRMSStyle.RMS)
                {
                    rightMeter.ShowToolTip = UI.PeakMeter.ShowToolTipStyle.ShowPeakValue;
                    leftMeter.ShowToolTip = UI.PeakMeter.ShowToolTipStyle.ShowPeakValue;
                }
                else
                {
                    rightMeter.ShowToolTip = UI.PeakMeter.ShowToolTipStyle.On;
                    leftMeter.ShowToolTip = UI.PeakMeter.ShowToolTipStyle.On;
                }
            }
            else
            {
                rightMeter.ShowToolTip = UI.PeakMeter.ShowToolTipStyle.Off;
                leftMeter.ShowToolTip = UI.PeakMeter.ShowToolTipStyle.Off;
            }
        }

        private void ResetPeakMetersEvent(object sender, EventArgs e)
        {
            rightMeter.Value = 0;
            leftMeter.Value = 0;
            channelsLabel.BackColor = Color.Transparent;
            bitrateLabel.BackColor = Color.Transparent;
        }

        private void ToggleFilePopupOrReset(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (folderPopupEdit.IsPopupOpen)
                {
                    folderPopupEdit.ClosePopup();
                }
                else
                {
                    CloseOpenPopups();
                    folderPopupEdit.ShowPopup();
                }
                return;
            }
            // Any button other than the left resets the meters instead of toggling the popup.
            rightMeter.Value = 0;
            leftMeter.Value = 0;
            channelsLabel.BackColor = Color.Transparent;
            bitrateLabel.BackColor = Color.Transparent;
        }

        private void CloseOpenPopups()
        {
            if (timePopupEdit.IsPopupOpen)
            {
                timePopupEdit.ClosePopup();
            }
            if (folderPopupEdit.IsPopupOpen)
            {
                folderPopupEdit.ClosePopup();
            }
        }

        private void PushEditValueToTarget(object sender, EventArgs e)
        {
            modeImageCombo.EditValue = entryTypeCombo.EditValue;
            OnEditorChanged(sender, e);
        }

        private void PullEditValueFromTarget(object sender, EventArgs e)
        {
            entryTypeCombo.EditValue = modeImageCombo.EditValue;
            OnEditorChanged(sender, e);
        }

        private void CopyEditValueFromLabel(object sender, EventArgs e)
        {
            sourceCombo.EditValue = channelCombo.EditValue;
            OnEditorChanged(sender, e);
        }

        private void UpdateReplayGainFactor(bool slide)
        {
            reverbMix = PlayerHelper.GetReplayGainFactor(currentMedia);
        }

        private void HandleResetItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            QueuePeakAnalysis();
        }

        private void ToggleMute(object sender, EventArgs e)
        {
            Mute = !Mute;
        }

        internal void ResetCuePointsOnClick(object sender, MouseEventArgs e)
        {
            // A left click does not clear cue points. It calls PrepareTrackLoad and returns.
            if (e.Button == MouseButtons.Left)
            {
                PrepareTrackLoad();
                return;
            }
            // This is taken before anything is cleared, because clearing the cue-in changes
            // CueInPosition and the comparison would no longer hold.
            bool wasAtCueIn = (nextSyncTime == CueInPosition);
            // isResetting stays true across every clear and the envelope update. It goes back to
            // false before the wave is redrawn.
            isResetting = true;
            CueInPositionClear();
            FullLevelPositionClear();
            // Ramp, Ramp2 and Outro are cleared only while Ctrl is held. Otherwise those points
            // are kept.
            if (Control.ModifierKeys == Keys.Control)
            {
                Ramp2PositionClear();
                RampPositionClear();
                OutroPositionClear();
            }
            FadeOutPositionClear();
            NextPositionClear();
            CueOutPositionClear();
            UpdateVolumeEnvelopeFx(true, true);
            isResetting = false;
            RenderWaveBackground();
            // If nothing was synced yet, or the sync point was the old cue-in, the cue follows the
            // new cue-in. While playing-paused the position jumps to it.
            if (nextSyncTime <= 0 || wasAtCueIn)
            {
                SetCuePosition(CueInPosition);
                if (IsPlayingPaused)
                {
                    TrackPosition = CuePointCurrent;
                }
                return;
            }
            if (IsPlayingPaused)
            {
                // Assigning the position to itself runs the TrackPosition setter again at the
                // current spot.
                TrackPosition = TrackPosition;
            }
        }

        private void ConfirmClearTrack(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (currentMedia == null) { return; }
            DialogResult result = XtraMessageBox.Show(this, StringTable.J2s(66554), StringTable.J2s(66942), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result == DialogResult.Yes)
            {
                ResetTrack();
            }
        }

        internal void ConfirmClearTrackFromMouse(object sender, MouseEventArgs e)
        {
            if (currentMedia == null) { return; }
            // A call with no sender and the right button clears the track without asking.
            if (sender == null && e.Button == MouseButtons.Right)
            {
                ResetTrack();
                return;
            }
            DialogResult result = XtraMessageBox.Show(this, StringTable.J2s(66554), StringTable.J2s(66942), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result == DialogResult.Yes)
            {
                ResetTrack();
            }
        }

        private void ToggleSecondaryPopup(object sender, MouseEventArgs e)
        {
            if (timePopupEdit.IsPopupOpen)
            {
                timePopupEdit.ClosePopup();
                return;
            }
            CloseOpenPopups();
            timePopupEdit.ShowPopup();
        }

        private void HighlightOnDropDownOpen(object sender, EventArgs e)
        {
            glassEjectButton.BackColor = Color.CornflowerBlue;
        }

        private void ClearHighlightOnDropDownClose(object sender, DevExpress.XtraEditors.Controls.CloseUpEventArgs e)
        {
            glassEjectButton.BackColor = Color.Black;
        }

        private void SaveSmartWaveZoom(object sender, EventArgs e)
        {
            SmartWaveZoom = autoCheck.Checked;
            AppRuntime.Config.PLAYER_SmartWaveZoom = isLoopEnabled;
        }

        private void SaveWaveFormSelection(object sender, EventArgs e)
        {
            ShowWave = deviceCombo.SelectedIndex;
            AppRuntime.Config.PLAYER_WaveForm = displayMode;
        }

        private void ChangeVisualizationMode(object sender, EventArgs e)
        {
            overlayMode = modeCombo.SelectedIndex;
            try
            {
                coverPicture.Image = null;
                coverPicture.BackgroundImage = null;
            }
            catch
            { ; }
            // Mode 0 frees the bitmap and the resampler and goes back to drawing the waveform and
            // cursor.
            if (overlayMode == 0)
            {
                if (IconBitmap != null) { IconBitmap.Dispose(); }
                IconBitmap = null;
                if (resampler != null)
                {
                    resampler.Stop();
                    resampler.Dispose();
                    resampler = null;
                }
                RenderWaveBackground();
                RenderCursorOverlay(TrackPosition);
                return;
            }
            // Any other mode draws from the source through a resampler. The top spectrum bin is
            // the one for 20 kHz at the mixer's output rate.
            spectrumVisuals.MaxFFT = BASSData.BASS_DATA_FFT2048;
            spectrumVisuals.MaxFrequencySpectrum = Utils.FFTFrequency2Index(20000, spectrumVisuals.MaxFFTData, mixer.pIi.OutputFrequency);
            spectrumVisuals.ScaleFactorLinear = 4;
            spectrumVisuals.ScaleFactorSqr = 3;
            spectrumVisuals.ChannelIsMixerSource = true;
            // Any previous resampler is stopped and disposed before a new one starts, so only one
            // is active at a time.
            if (resampler != null)
            {
                resampler.Stop();
                resampler.Dispose();
                resampler = null;
            }
            resampler = new DSP_Resampler(sourceHandle, -8000);
            resampler.MixerBuffered = true;
            resampler.Start(Output.pIi.OutputFrequency, 2, true);
        }

        private void RenderVisualization()
        {
            try
            {
                // The bitmap is created on first use and rebuilt whenever the picture size
                // changes, so drawing always matches the control's size.
                if (PlayerHelper.IsBitmapNullOrDisposed(IconBitmap))
                {
                    IconBitmap = new Bitmap(coverPicture.Width, coverPicture.Height);
                }
                if (IconBitmap != null)
                {
                    if (IconBitmap.Width != coverPicture.Width || IconBitmap.Height != coverPicture.Height)
                    {
                        IconBitmap.Dispose();
                        IconBitmap = new Bitmap(coverPicture.Width, coverPicture.Height);
                    }
                }
                switch (overlayMode)
                {
                    case 1:
                        if (resampler != null)
                        {
                            using (Graphics g = Graphics.FromImage(IconBitmap))
                            {
                                spectrumVisuals.CreateSpectrumLinePeak(resampler.PushStream, g, coverPicture.ClientRectangle, System.Drawing.Color.CornflowerBlue, Color.LightSteelBlue, Color.Orange, coverPicture.BackColor, 3, 1, 2, 10, true, true, false);
                                try
                                {
                                    coverPicture.BackgroundImage = IconBitmap;
                                }
                                catch
                                { ; }
                            }
                        }
                        break;
                    case 2:
                        if (resampler != null)
                        {
                            using (Graphics g = Graphics.FromImage(IconBitmap))
                            {
                                spectrumVisuals.CreateSpectrum(resampler.PushStream, g, coverPicture.ClientRectangle, Color.CornflowerBlue, Color.LightSteelBlue, coverPicture.BackColor, false, true, false);
                                try
                                {
                                    coverPicture.BackgroundImage = IconBitmap;
                                }
                                catch
                                { ; }
                            }
                        }
                        break;
                    case 3:
                        if (resampler != null)
                        {
                            using (Graphics g = Graphics.FromImage(IconBitmap))
                            {
                                spectrumVisuals.CreateWaveForm(resampler.PushStream, g, coverPicture.ClientRectangle, Color.LightGreen, Color.Tomato, Color.DarkGray, coverPicture.BackColor, 1, true, false, true);
                                try
                                {
                                    coverPicture.BackgroundImage = IconBitmap;
                                }
                                catch
                                { ; }
                            }
                        }
                        break;
                    case 4:
                        if (resampler != null)
                        {
                            // Mode 4 draws straight onto the control's window. visualSize is the
                            // column drawn next, and it wraps to 0 at the right edge.
                            using (Graphics g = Graphics.FromHwnd(coverPicture.Handle))
                            {
                                spectrumVisuals.CreateSpectrum3DVoicePrint(resampler.PushStream, g, new Rectangle(0, 0, coverPicture.Width, coverPicture.Height), Color.Black, Color.White, visualSize, true, true);
                            }
                            visualSize++;
                            if (visualSize > coverPicture.Width - 1)
                            {
                                visualSize = 0;
                            }
                        }
                        break;
                }
            }
            catch
            { ; }
        }

        private void CacheTimeInfoText(object sender, EventArgs e)
        {
            // Text is cached and restored only while a visualization overlay is active.
            if (overlayMode > 0)
            {
                lastStatusText = timeLabel.Text;
            }
        }

        private void RestoreCachedTimeInfo(object sender, EventArgs e)
        {
            if (overlayMode > 0)
            {
                timeLabel.Text = lastStatusText;
            }
        }

        private void UpdateVolumeDisplay(object sender, EventArgs e)
        {
            panFader.ValueFloat = OutputVolume;
            muteLabel.Text = string.Format(StringTable.J2s(66998), panFader.ValueDB);
        }

        private void HandleVolumeFaderChanged(object sender, UI.AVFader.AVFaderValueEventArgs e)
        {
            OutputVolume = panFader.ValueFloat;
            muteLabel.Text = string.Format(StringTable.J2s(66998), panFader.ValueDB);
        }

        public void SlideVolume(float volume, int milliseconds)
        {
            // The target is clamped to 0..1 before the step size is worked out.
            if (volume < 0.0f)
            {
                volume = 0.0f;
            }
            else if (volume > 1.0f)
            {
                volume = 1.0f;
            }
            float endValue = leftLevel;
            // Velocity is the current level minus the target, so a positive value means the level
            // is falling. Example: level 0.8, target 0.2, 300 ms gives 15 steps of 0.04 each.
            float velocity = endValue - volume;
            bool isDecreasing = velocity > 0;
            int steps = milliseconds / 20;
            if (steps > 0)
            {
                // Each call takes a new fade id, which makes any fade already running stop at its
                // next step.
                int fadeId = Interlocked.Increment(ref thumbSize);
                float vel = velocity / steps;
                System.Threading.Tasks.Task.Run(() =>
                {
                    RunVolumeFadeSteps(steps, vel, endValue, isDecreasing, fadeId, volume);
                });
            }
            else
            {
                // With under 20 ms there are no steps. The target is written at once on the
                // caller's thread, and a new id is still taken so a running fade stops.
                RunVolumeFadeSteps(0, 1.0f, endValue, isDecreasing, Interlocked.Increment(ref thumbSize), volume);
            }
        }

        /// <summary>
        /// Runs on a worker thread in 20 ms steps. The loop ends as soon as thumbSize no longer
        /// equals fadeId, so only the newest fade keeps writing. Updates go through BeginInvoke so
        /// leftLevel is set on the UI thread. Any exception ends the fade silently.
        /// </summary>
        private void RunVolumeFadeSteps(int loopNo, float velocity, float endValue, bool isDecreasing, int fadeId, float volume)
        {
            try
            {
                for (int i = 0; i < loopNo; i++)
                {
                    if (thumbSize != fadeId) { break; }
                    endValue = endValue - velocity;
                    if (isDecreasing && leftLevel > endValue || leftLevel < endValue) { BeginInvoke((MethodInvoker)delegate { leftLevel = endValue; }); }
                    Thread.Sleep(20);
                }
                // The last step writes the exact target instead of the stepped value, so rounding
                // in the per-step velocity never leaves the level a little off. A fade that was
                // replaced skips this write.
                if (thumbSize == fadeId) { BeginInvoke((MethodInvoker)delegate { leftLevel = volume; }); }
            }
            catch
            { ; }
        }

        private void SetVolumeFromTrackBar(object sender, EventArgs e)
        {
            // The track bar runs in ten-thousandths: 5000 gives a level of 0.5.
            leftLevel = (sender as DevExpress.XtraEditors.TrackBarControl).Value / 10000.0f;
            ApplyChannelAttributes(0);
        }

        private void SetGainFromTrackBar(object sender, EventArgs e)
        {
            panLevel = (sender as DevExpress.XtraEditors.TrackBarControl).Value / 10000.0f;
            ApplyChannelAttributes(0);
        }

        private void ToggleVolumeMute(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Acts only when no mouse button is held and an editor is active. The level flips
            // between full and silent, and the result is written back to both editors in the same
            // scale.
            if (Control.MouseButtons == MouseButtons.None && barManager.ActiveEditor != null)
            {
                if (leftLevel < 1.0f)
                {
                    leftLevel = 1.0f;
                }
                else
                {
                    leftLevel = 0.0f;
                }
                barManager.ActiveEditor.EditValue = balanceEditItem.EditValue = (int)(leftLevel * 10000);
                ApplyChannelAttributes(0);
            }
        }

        private void ToggleGainReset(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (Control.MouseButtons == MouseButtons.None && barManager.ActiveEditor != null)
            {
                // Gain always ends at 0 here. It is a reset, not a toggle.
                if (panLevel != 0.0f)
                {
                    panLevel = 0.0f;
                }
                barManager.ActiveEditor.EditValue = gainEditItem.EditValue = (int)(panLevel * 10000);
                ApplyChannelAttributes(0);
            }
        }

        private void ApplyChannelAttributes(int milliseconds)
        {
            // While isWaveVisible is set the source slides to silence whatever leftLevel holds.
            // Pan is applied either way.
            if (isWaveVisible)
            {
                Bass.BASS_ChannelSlideAttribute(sourceHandle, BASSAttribute.BASS_ATTRIB_VOL, 0.0f, milliseconds);
            }
            else
            {
                Bass.BASS_ChannelSlideAttribute(sourceHandle, BASSAttribute.BASS_ATTRIB_VOL, leftLevel, milliseconds);
            }
            Bass.BASS_ChannelSetAttribute(sourceHandle, BASSAttribute.BASS_ATTRIB_PAN, panLevel);
            // A level of 0 is shown as -99 rather than converted, because the dB value of zero is
            // minus infinity. Pan -1, 0 and 1 get their own texts, and other values are formatted.
            statusItem.Caption = string.Format(StringTable.J2s(66384), leftLevel == 0.0f ? -99 : Utils.LevelToDB(leftLevel, 1), panLevel == 0.0f ? StringTable.J2s(66450) : panLevel == -1.0f ? StringTable.J2s(66438) : panLevel == 1.0f ? StringTable.J2s(66424) : panLevel.ToString(StringTable.J2s(66416)));
        }
    }
}
