/*
 * Handles the player form's per-track gain, pan, three-band peaking EQ, replay gain, popup panels,
 * metadata saving, cue preview and live visualization. Gain and pan share one BASS volume effect
 * (volumeFx) and the reused bfx parameter object, and the EQ uses a separate peaking-EQ effect
 * (eqFx) with the reused peqInfo. ApplyVolumeFx has to run once trackStream exists, because
 * UpdateGain and SetPan do nothing while volumeFx is 0. Before each popup panel opens,
 * HideAllPopups closes the other panels. Metadata edits are not written at once; they set flags in
 * pendingSave.
 */
#region Using Directives

using AO;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.ToolbarForm;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraPrinting;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Menu;
using ProppFrexx.UI;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Un4seen.Bass;
using Un4seen.Bass.AddOn.Enc;
using Un4seen.Bass.AddOn.Fx;
using Un4seen.Bass.AddOn.Mix;
using Un4seen.Bass.AddOn.Tags;

#endregion Using Directives

namespace ProppFrexx {
	public partial class PFLPlayer : XtraForm {
		/// <summary>
		/// Closes whichever of the six popup panels is open, so the handlers below can call it
		/// before opening their own panel.
		/// </summary>
		private void HideAllPopups() {
			if (this.txtEffect.IsPopupOpen)
				this.txtEffect.ClosePopup();

			if (this.txtLevelAlign.IsPopupOpen)
				this.txtLevelAlign.ClosePopup();

			if (this.txtVolumeNorm.IsPopupOpen)
				this.txtVolumeNorm.ClosePopup();

			if (this.txtVisual.IsPopupOpen)
				this.txtVisual.ClosePopup();

			if (this.txtTrackOptions.IsPopupOpen)
				this.txtTrackOptions.ClosePopup();

			if (this.txtTagSelector.IsPopupOpen)
				this.txtTagSelector.ClosePopup();
		}

		/// <summary>
		/// With no track stream there is nothing to attach the effect to. Otherwise the volume
		/// effect is created, then gain, pan and EQ state are pushed to it from the current control
		/// values.
		/// </summary>
		private void ApplyVolumeFx() {
			if (trackStream == 0) return;
			// The handle must be stored before UpdateGain and SetPan run, because both return
			// early while volumeFx is 0.
			volumeFx = Bass.BASS_ChannelSetFX(trackStream, BASSFXType.BASS_FX_BFX_VOLUME, volumeFxPriority);
			UpdateGain(this.volumeControl4.ValueFloat);
			SetPan((float)this.volumetop.Value);
			SetEqEnabled(this.chkEq.Checked);

			// The label colour follows a fixed precedence: mute first, then active EQ, then any
			// non-zero gain or pan knob, otherwise neutral.
			if (this.Mute)
				this.lblEqFx.ForeColor = Color.OrangeRed;
			else if (this.chkEq.Checked)
				this.lblEqFx.ForeColor = Color.CornflowerBlue;
			else if (this.volumeControl4.Value != 0.0d || this.volumetop.Value != 0.0d)
				this.lblEqFx.ForeColor = Color.LightGreen;
			else
				this.lblEqFx.ForeColor = Color.LightGray;
		}

		/// <summary>
		/// Exceptions are swallowed and both handles are zeroed anyway. Afterwards UpdateGain and
		/// SetPan become no-ops, and the SetEqBand methods skip their write because reading
		/// parameters from handle 0 fails.
		/// </summary>
		private void RemoveChannelFx() {
			try {
				Bass.BASS_ChannelRemoveFX(trackStream, eqFx);
			} catch { }
			eqFx = 0;

			try {
				Bass.BASS_ChannelRemoveFX(trackStream, volumeFx);
			} catch { }
			volumeFx = 0;
		}

		/// <summary>
		/// A right click opens the master popup menu at the cursor position.
		/// </summary>
		private void OnMasterMouseUp(object sender, MouseEventArgs e) {
			if (e.Button == MouseButtons.Right)
				this.btnMaster.ShowPopup(MousePosition);
		}

		/// <summary>
		/// Toggles the volume-normalization panel and does nothing without a loaded stream.
		/// </summary>
		private void OnVolumeNormMouseClick(object sender, MouseEventArgs e) {
			if (trackStream == 0) return;
			if (txtVolumeNorm.IsPopupOpen) {
				txtVolumeNorm.ClosePopup();
				return;
			}

			HideAllPopups();
			txtVolumeNorm.ShowPopup();
		}

		/// <summary>
		/// A non-unity replay gain factor is shown in dB; a factor of 0.5, for example, reads as
		/// about -6 dB. While the panel is open, the label background is highlighted, and close-up
		/// turns it black again.
		/// </summary>
		private void OnVolumeNormPopup(object sender, EventArgs e) {
			if (replayGainFactor != 1f)
				this.volumetopHint.Text = string.Format(ON.bbQ(245620), Utils.LevelToDB(replayGainFactor, 1.0));
			else
				this.volumetopHint.Text = ON.bbQ(245736);

			this.lblEqFx.BackColor = Color.CornflowerBlue;
		}

		/// <summary>
		/// Recomputes the label colour with the same precedence as ApplyVolumeFx once the panel
		/// closes.
		/// </summary>
		private void OnVolumeNormCloseUp(object sender, CloseUpEventArgs e) {
			if (this.Mute)
				this.lblEqFx.ForeColor = Color.OrangeRed;
			else if (this.chkEq.Checked)
				this.lblEqFx.ForeColor = Color.CornflowerBlue;
			else if (this.volumeControl4.Value != 0.0d || this.volumetop.Value != 0.0d)
				this.lblEqFx.ForeColor = Color.LightGreen;
			else
				this.lblEqFx.ForeColor = Color.Silver;

			this.lblEqFx.BackColor = Color.Black;
		}

		/// <summary>
		/// Reloads the factor from the current entry. With applyGain set, the current Gain is
		/// pushed through UpdateGain again so the new factor reaches the volume effect.
		/// </summary>
		private void UpdateReplayGainFactor(bool applyGain) {
			replayGainFactor = PlayerHelper.GetReplayGainFactor(currentEntry);

			if (replayGainFactor != 1f)
				this.volumetopHint.Text = string.Format(ON.bbQ(245620), Utils.LevelToDB(replayGainFactor, 1.0));
			else
				this.volumetopHint.Text = ON.bbQ(245736);

			if (applyGain) this.UpdateGain(this.Gain);
		}

		/// <summary>
		/// The effect's level is the knob gain multiplied by the replay gain factor; gain 0.8 with
		/// factor 0.5 gives 0.4. Channel-none selects the effect's global level, which is separate
		/// from the per-channel levels that SetPan writes.
		/// </summary>
		public void UpdateGain(float gain) {
			if (volumeFx == 0) return;

			bfx.lChannel = BASSFXChan.BASS_BFX_CHANNONE;
			bfx.fVolume = gain * replayGainFactor;
			Bass.BASS_FXSetParameters(volumeFx, bfx);
			// The two gain knobs mirror each other, so both are set. The waveform receives the raw
			// gain without the replay gain factor.
			this.volumeControl4.ValueFloat = this.volumeControl5.ValueFloat = gain;
			this.volumeControl4.KnobText = this.volumeControl5.KnobText = string.Format(ON.bbQ(247124), this.volumeControl4.Value);

			if (waveForm != null) {
				waveForm.GainFactor = gain;
				if (waveForm.IsRendered) {
					UpdatePeakView();
				}
			}
		}

		/// <summary>
		/// A right click opens the track gain popup menu at the cursor.
		/// </summary>
		private void OnTrackGainMouseUp(object sender, MouseEventArgs e) {
			if (e.Button == MouseButtons.Right)
				this.btnTrackGain.ShowPopup(MousePosition);
		}

		/// <summary>
		/// The menu is cancelled for no source, URL entries, embedded entries, or when no waveform
		/// exists. The dB editor is shown only for audio files and is pre-filled with the stored
		/// gain converted to dB.
		/// </summary>
		private void OnTrackGainBeforePopup(object sender, System.ComponentModel.CancelEventArgs e) {
			this.btnTrackSetPeak.Enabled = (waveForm != null);
			this.txtRGSave.Enabled = true;
			this.btnRGPurge.Enabled = true;

			if (!HasSource || currentEntry.IsURL || currentEntry.IsEmbeddedType || (waveForm == null))
				e.Cancel = true;

			if ((HasSource) && (currentEntry != null) && (currentEntry.IsAudioFile)) {
				this.txtRGSave.Visibility = BarItemVisibility.Always;
				this.txtRGSave.EditValue = (Utils.LevelToDB(currentEntry.Gain, 1.0));
			} else
				this.txtRGSave.Visibility = BarItemVisibility.Never;
		}

		/// <summary>
		/// Stores the knob gain as the entry's gain, but only when it is positive. It is queued for
		/// saving only if automatic saving of event data is configured.
		/// </summary>
		private void OnTrackSetGainItemClick(object sender, ItemClickEventArgs e) {
			if (currentEntry != null && (volumeControl4.ValueFloat > 0)) {
				currentEntry.Gain = volumeControl4.ValueFloat;
				if (xP.Ga.Config.AutoSaveEventDataTAG)
					pendingSave |= SaveMetaDataType.SAVE_METADATA;
			}
		}

		/// <summary>
		/// Writes only while the popup is open, so value changes made while it is closed do not
		/// touch the entry. The dB value is converted back to a level; -6 dB gives roughly 0.5.
		/// </summary>
		private void OnRGSaveEditValueChanged(object sender, EventArgs e) {
			if (currentEntry != null && popupRGSave.Opened) {
				currentEntry.Gain = (float)Utils.DBToLevel(Convert.ToDouble(this.txtRGSave.EditValue), 1.0);
				if (xP.Ga.Config.AutoSaveEventDataTAG)
					pendingSave |= SaveMetaDataType.SAVE_METADATA;
			}
		}

		/// <summary>
		/// The tag is cleared first and set to true only on the purge path, which tells this purge
		/// apart from the one started by the purge item. With a known peak, the gain becomes its
		/// reciprocal; a peak of 0.8 gives a gain of 1.25.
		/// </summary>
		private void OnRGApplyItemClick(object sender, ItemClickEventArgs e) {
			this.btnRGApply.Tag = null;

			if (TrackHasReplayGainPeak) {
				UpdateGain(1f / currentEntry.ReplayGainPeak);
				this.txtRGSave.PerformClick();
			} else {
				this.btnRGApply.Tag = true;
				ReplayGainPurge();
			}
		}

		/// <summary>
		/// Clears the apply marker so the purge is not treated as coming from the apply item.
		/// </summary>
		private void OnRGPurgeItemClick(object sender, ItemClickEventArgs e) {
			this.btnRGApply.Tag = null;
			ReplayGainPurge();
		}

		/// <summary>
		/// Either gain knob drives UpdateGain, which syncs both knobs, and the RG editor is then
		/// clicked to refresh it.
		/// </summary>
		private void OnGainKnobValueChanged(object sender, RotaryKnob.RotaryKnobValueEventArgs e) {
			this.UpdateGain(this.volumeControl4.ValueFloat);
			txtRGSave.PerformClick();
		}

		/// <summary>
		/// Second gain knob, with the same path as the first.
		/// </summary>
		private void OnGainKnob2ValueChanged(object sender, RotaryKnob.RotaryKnobValueEventArgs e) {
			this.UpdateGain(this.volumeControl5.ValueFloat);
			txtRGSave.PerformClick();
		}

		private void OnMuteClick(object sender, EventArgs e) {
			this.Mute = !this.Mute;
		}

		/// <summary>
		/// A positive pan attenuates channel 1 and a negative pan attenuates channel 2, while the
		/// other channel stays at 1. Pan 0.3 gives 0.7 and 1.0, and pan -0.25 gives 1.0 and 0.75.
		/// These per-channel levels combine with the global level set by UpdateGain.
		/// </summary>
		private void SetPan(float pan) {
			if (volumeFx == 0) return;

			// Both pan knobs are kept in sync. This happens only after the volumeFx check, so with
			// no effect the knobs keep their old values.
			this.volumetop.Value = this.volumeControl6.Value = pan;

			if (pan > 0.0f) {
				bfx.lChannel = BASSFXChan.BASS_BFX_CHAN1;
				bfx.fVolume = 1f - pan;
				Bass.BASS_FXSetParameters(volumeFx, bfx);

				bfx.lChannel = BASSFXChan.BASS_BFX_CHAN2;
				bfx.fVolume = 1f;
				Bass.BASS_FXSetParameters(volumeFx, bfx);

				this.volumetop.KnobText = this.volumeControl6.KnobText = string.Format(ON.bbQ(247154), (1f - pan), 1f);
			} else if (pan < 0.0f) {
				bfx.lChannel = BASSFXChan.BASS_BFX_CHAN2;
				bfx.fVolume = 1f + pan;
				Bass.BASS_FXSetParameters(volumeFx, bfx);

				bfx.lChannel = BASSFXChan.BASS_BFX_CHAN1;
				bfx.fVolume = 1f;
				Bass.BASS_FXSetParameters(volumeFx, bfx);

				this.volumetop.KnobText = this.volumeControl6.KnobText = string.Format(ON.bbQ(247154), 1f, (1f + pan));
			} else {
				bfx.lChannel = BASSFXChan.BASS_BFX_CHAN1;
				bfx.fVolume = 1f;
				Bass.BASS_FXSetParameters(volumeFx, bfx);

				bfx.lChannel = BASSFXChan.BASS_BFX_CHAN2;
				bfx.fVolume = 1f;
				Bass.BASS_FXSetParameters(volumeFx, bfx);

				this.volumetop.KnobText = this.volumeControl6.KnobText = ON.bbQ(245394);
			}
		}

		private void OnPanKnobValueChanged(object sender, RotaryKnob.RotaryKnobValueEventArgs e) {
			SetPan((float)e.Value);
		}

		/// <summary>
		/// Applies the EQ state, then switches the checkbox caption to match it.
		/// </summary>
		private void OnEqCheckedChanged(object sender, EventArgs e) {
			SetEqEnabled(this.chkEq.Checked);
			if (this.chkEq.Checked)
				this.chkEq.Text = ON.bbQ(247204);
			else
				this.chkEq.Text = ON.bbQ(247212);
		}

		/// <summary>
		/// Enabling creates a new peaking-EQ effect and fills bands 0, 1 and 2 from their knobs.
		/// Because peqInfo is reused, fQ is zeroed once here and stays zero for all three bands.
		/// </summary>
		private void SetEqEnabled(bool enabled) {
			if (enabled) {
				eqFx = Bass.BASS_ChannelSetFX(trackStream, BASSFXType.BASS_FX_BFX_PEAKEQ, eqFxPriority);

				peqInfo.fQ = 0f;

				// Low PeakEQ
				peqInfo.lBand = 0;
				peqInfo.fGain = (float)knobLowGain.Value;
				// Width knobs are divided by 12, so a knob value of 6 becomes a bandwidth of 0.5.
				// The width handlers below use the same scale and must stay in step with it.
				peqInfo.fBandwidth = (float)(knobLowWidth.Value / 12.0d);
				peqInfo.fCenter = (float)spinLowCenter.Value;
				Bass.BASS_FXSetParameters(eqFx, peqInfo);

				// Mid PeakEQ
				peqInfo.lBand = 1;
				peqInfo.fGain = (float)knobMidGain.Value;
				peqInfo.fBandwidth = (float)(knobMidWidth.Value / 12.0d);
				peqInfo.fCenter = (float)spinMidCenter.Value;
				Bass.BASS_FXSetParameters(eqFx, peqInfo);

				// High PeakEQ
				peqInfo.lBand = 2;
				peqInfo.fGain = (float)knobHighGain.Value;
				peqInfo.fBandwidth = (float)(knobHighWidth.Value / 12.0d);
				peqInfo.fCenter = (float)spinHighCenter.Value;
				Bass.BASS_FXSetParameters(eqFx, peqInfo);
			} else {
				// Disabling removes the effect and zeroes the handle, so later band edits skip
				// their write until the EQ is enabled again.
				try {
					Bass.BASS_ChannelRemoveFX(trackStream, eqFx);
				}
				catch {}
				eqFx = 0;
			}
		}

		/// <summary>
		/// Reads the band's current parameters first so that only the gain changes. When EQ is off
		/// the read fails and nothing is written; the knob value is picked up on the next
		/// SetEqEnabled(true).
		/// </summary>
		internal void SetEqBandGain(int band, float value) {
			peqInfo.lBand = band;
			if (Bass.BASS_FXGetParameters(this.eqFx, peqInfo)) {
				peqInfo.fGain = value;
				Bass.BASS_FXSetParameters(this.eqFx, peqInfo);
			}
		}

		/// <summary>
		/// Same read-modify-write pattern as SetEqBandGain, applied to the bandwidth.
		/// </summary>
		internal void SetEqBandWidth(int band, float value) {
			peqInfo.lBand = band;
			if (Bass.BASS_FXGetParameters(this.eqFx, peqInfo)) {
				peqInfo.fBandwidth = value;
				Bass.BASS_FXSetParameters(this.eqFx, peqInfo);
			}
		}

		/// <summary>
		/// Same read-modify-write pattern, applied to the centre frequency.
		/// </summary>
		internal void SetEqBandCenter(int band, float value) {
			peqInfo.lBand = band;
			if (Bass.BASS_FXGetParameters(this.eqFx, peqInfo)) {
				peqInfo.fCenter = value;
				Bass.BASS_FXSetParameters(this.eqFx, peqInfo);
			}
		}

		/// <summary>
		/// Band 0 is low, 1 is mid and 2 is high, matching SetEqEnabled. The hint shows the knob's
		/// dB reading.
		/// </summary>
		private void OnLowGainValueChanged(object sender, RotaryKnob.RotaryKnobValueEventArgs e) {
			SetEqBandGain(0, (float)e.Value);
			this.ppheqhintlow.Text = string.Format(ON.bbQ(247222), this.knobLowGain.ValueDB);
		}

		private void OnMidGainValueChanged(object sender, RotaryKnob.RotaryKnobValueEventArgs e) {
			SetEqBandGain(1, (float)e.Value);
			this.ppheqhintmid.Text = string.Format(ON.bbQ(247222), this.knobMidGain.ValueDB);
		}

		private void OnHighGainValueChanged(object sender, RotaryKnob.RotaryKnobValueEventArgs e) {
			SetEqBandGain(2, (float)e.Value);
			this.ppheqhinttrs.Text = string.Format(ON.bbQ(247222), this.knobHighGain.ValueDB);
		}

		/// <summary>
		/// Converts the knob value with the same division by 12 as SetEqEnabled before writing the
		/// bandwidth.
		/// </summary>
		private void OnLowWidthValueChanged(object sender, RotaryKnob.RotaryKnobValueEventArgs e) {
			SetEqBandWidth(0, (float)(e.Value / 12.0d));
			this.bweqhintlow.Text = string.Format(ON.bbQ(247246), this.knobLowWidth.Value);
		}

		private void OnMidWidthValueChanged(object sender, RotaryKnob.RotaryKnobValueEventArgs e) {
			SetEqBandWidth(1, (float)(e.Value / 12.0d));
			this.bweqhintmid.Text = string.Format(ON.bbQ(247246), this.knobMidWidth.Value);
		}

		private void OnHighWidthValueChanged(object sender, RotaryKnob.RotaryKnobValueEventArgs e) {
			SetEqBandWidth(2, (float)(e.Value / 12.0d));
			this.bweqhinttrs.Text = string.Format(ON.bbQ(247246), this.knobHighWidth.Value);
		}

		/// <summary>
		/// Centre spins pass their value through unchanged.
		/// </summary>
		private void OnLowCenterValueChanged(object sender, EventArgs e) {
			SetEqBandCenter(0, (float)spinLowCenter.Value);
		}

		private void OnMidCenterValueChanged(object sender, EventArgs e) {
			SetEqBandCenter(1, (float)spinMidCenter.Value);
		}

		private void OnHighCenterValueChanged(object sender, EventArgs e) {
			SetEqBandCenter(2, (float)spinHighCenter.Value);
		}

		/// <summary>
		/// A plain left click toggles the level-align panel. The comparison is an exact match with
		/// Shift alone, so Ctrl+Shift with the left button still opens the panel. Shift with the
		/// left button, or any other button, opens the track editor instead.
		/// </summary>
		private void OnLevelAlignMouseClick(object sender, MouseEventArgs e) {
			if (!(HasSource)) return;

			if (e.Button == MouseButtons.Left && (Control.ModifierKeys != Keys.Shift)) {
				if (txtLevelAlign.IsPopupOpen) {
					txtLevelAlign.ClosePopup();
					return;
				}

				HideAllPopups();
				txtLevelAlign.ShowPopup();
			} else {
				HideAllPopups();
				OpenTrackEditor();
			}
		}

		private void OnEditTrackClick(object sender, EventArgs e) {
			HideAllPopups();
			OpenTrackEditor();
		}

		/// <summary>
		/// The background is highlighted while the moderator panel is open.
		/// </summary>
		private void OnModeratorPopup(object sender, EventArgs e) {
			this.htSmartEQ.BackColor = Color.CornflowerBlue;
		}

		/// <summary>
		/// The memo text is written back to the entry only if it was edited and an entry exists,
		/// and it is queued for saving only when automatic saving is configured.
		/// </summary>
		private void OnModeratorCloseUp(object sender, CloseUpEventArgs e) {
			if (this.memoEdit1.IsModified && currentEntry != null) {
				currentEntry.ModeratorText = memoEdit1.Text;
				if (xP.Ga.Config.AutoSaveEventDataTAG) {
					pendingSave |= SaveMetaDataType.SAVE_METADATA;
				}
			}
			this.htSmartEQ.BackColor = Color.Black;
		}

		/// <summary>
		/// A left click toggles the memo between shown and hidden, swapping the caption and icon to
		/// match.
		/// </summary>
		private void OnModeratorButtonMouseClick(object sender, MouseEventArgs e) {
			if (e.Button == MouseButtons.Left) {
				if (this.memoEdit1.Visible) {
					this.memoEdit1.Visible = false;
					this.btnMod.Text = ON.bbQ(247266);
					this.btnMod.ImageIndex = 6;
				} else {
					this.memoEdit1.Visible = true;
					this.btnMod.Text = ON.bbQ(209046);
					this.btnMod.ImageIndex = 5;
				}
			}
		}

		/// <summary>
		/// Only an OK result re-reads the track data, redraws, and merges the editor's change flags
		/// into pendingSave; cancelling changes nothing here.
		/// </summary>
		private void OpenTrackEditor() {
			if (currentEntry != null) {
				this.HideAllPopups();

				using (TAGEditor editor = new TAGEditor(currentEntry)) {
					if (DialogResult.OK == editor.ShowDialog(this)) {
						ReassignTrackData();
						DoForceRedraw();
						pendingSave |= editor._what;
					}
				}
			}
		}

		/// <summary>
		/// A left click works only while stopped. It clears the five main positions and then queues
		/// automatic re-analysis on the thread pool, passing whether a waveform exists.
		/// suppressUpdates brackets the clears so that UpdatePeakView runs once at the end,
		/// although the background analysis may still be running by then.
		/// </summary>
		private void OnClearPositionsMouseClick(object sender, MouseEventArgs e) {
			if (e.Button == MouseButtons.Left) {
				if (!isPlaying) {
					suppressUpdates = true;
					CueInPositionClear();
					FullLevelPositionClear();
					FadeOutPositionClear();
					NextPositionClear();
					CueOutPositionClear();

					ClearPositions(true, true);

					ThreadPool.QueueUserWorkItem(this.DoAutoAnalyze, waveForm != null);
					suppressUpdates = false;
					UpdatePeakView();
				}
			} else {
				// Any other button clears positions even during playback, and holding Ctrl also
				// clears the ramp, ramp 2 and outro positions. No re-analysis is queued on this
				// path.
				suppressUpdates = true;
				CueInPositionClear();
				FullLevelPositionClear();
				if (Control.ModifierKeys == Keys.Control) {
					Ramp2PositionClear();
					RampPositionClear();
					OutroPositionClear();
				}
				FadeOutPositionClear();
				NextPositionClear();
				CueOutPositionClear();

				ClearPositions(true, true);
				suppressUpdates = false;
				UpdatePeakView();
			}
		}

		/// <summary>
		/// Both reset handlers ask for confirmation before calling ResetTrack.
		/// </summary>
		private void OnResetTrackItemClick(object sender, ItemClickEventArgs e) {
			if (currentEntry == null) return;

			if (XtraMessageBox.Show(this, ON.bbQ(247286), ON.bbQ(247674), MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.OK) {
				ResetTrack();
			}
		}

		private void OnResetTrackMouseClick(object sender, MouseEventArgs e) {
			if (currentEntry == null) return;

			if (XtraMessageBox.Show(this, ON.bbQ(247286), ON.bbQ(247674), MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.OK) {
				ResetTrack();
			}
		}

		/// <summary>
		/// Only local audio files with tags qualify, and either button queues a metadata save. A
		/// left click serializes the metadata as UTF-8 into the tag. Any other button empties the
		/// tag, and the message shown depends on whether automatic saving is on.
		/// </summary>
		private void OnSaveMetaDataTagMouseClick(object sender, MouseEventArgs e) {
			if (currentEntry != null && currentEntry.IsAudioFile && !currentEntry.IsURL && currentEntry.TAGs != null) {
				pendingSave |= SaveMetaDataType.SAVE_METADATA;

				if (e.Button == MouseButtons.Left) {
					currentEntry.TAGs.proppfrexx = currentEntry.SaveMetaDataToString(Encoding.UTF8, true, false);

					xP.Ga.MainForm.ShowAlertWindow(ON.bbQ(187092), ON.bbQ(247730), 7);
				} else {
					currentEntry.TAGs.proppfrexx = string.Empty;

					if (xP.Ga.Config.AutoSaveEventDataTAG) {
						XtraMessageBox.Show(this, ON.bbQ(187130), ON.bbQ(187338), MessageBoxButtons.OK);
					} else {
						xP.Ga.MainForm.ShowAlertWindow(ON.bbQ(187338), ON.bbQ(247896), 7);
					}
				}
			}
		}

		/// <summary>
		/// A left click writes the metadata to a file and any other button removes that file. The
		/// boolean result chooses between a brief alert and an error box.
		/// </summary>
		private void OnSaveMetaDataFileMouseClick(object sender, MouseEventArgs e) {
			if (currentEntry != null && currentEntry.IsAudioFile && !currentEntry.IsURL) {
				if (e.Button == MouseButtons.Left) {
					if (currentEntry.SaveMetaDataToFile(true)) {
						xP.Ga.MainForm.ShowAlertWindow(ON.bbQ(187592), ON.bbQ(187632), 7);
					} else {
						XtraMessageBox.Show(this, ON.bbQ(187738), ON.bbQ(187592), MessageBoxButtons.OK);
					}
				} else {
					if (currentEntry.RemoveMetaDataFile()) {
						xP.Ga.MainForm.ShowAlertWindow(ON.bbQ(187832), ON.bbQ(187876), 7);
					} else {
						XtraMessageBox.Show(this, ON.bbQ(187982), ON.bbQ(187832), MessageBoxButtons.OK);
					}
				}
			}
		}

		/// <summary>
		/// A left click toggles Hook. Any other button controls the cue preview, and only during
		/// playback.
		/// </summary>
		private void OnHookMouseClick(object sender, MouseEventArgs e) {
			if (currentEntry == null || !currentEntry.IsAudioFile) return;

			if (e.Button == MouseButtons.Left) {
				Hook = !Hook;
			} else if (this.isPlaying) {
				// A second click while the preview is still playing stops it and returns without
				// starting a new one.
				if (this.previewStream != 0 && Bass.BASS_ChannelIsActive(previewStream) == BASSActive.BASS_ACTIVE_PLAYING) { // .Playing
					BassMix.BASS_Mixer_ChannelRemove(previewStream);
					Bass.BASS_StreamFree(previewStream);
					previewStream = 0;
					return;
				}

				// A preview stream that exists but is no longer playing is freed before a new one
				// is built.
				if (this.previewStream != 0) {
					BassMix.BASS_Mixer_ChannelRemove(previewStream);
					Bass.BASS_StreamFree(previewStream);
					previewStream = 0;
				}

				// -1 and double.MaxValue mark cue points that are unset. Both must be set,
				// otherwise a warning is shown.
				if (trackPositions.CueIn != -1.0d && trackPositions.CueOut != double.MaxValue) {
					List<MediaEntry> entries = new List<MediaEntry>();
					long startPosition = 0;
					int entryCount = 0;
					long endPosition = long.MaxValue;
					entries.Add(currentEntry);

					// The preview is built as a one-entry playlist at the output frequency. The
					// ref start, count and end values are filled in by the call but not used
					// afterwards.
					previewStream = PlayerHelper.CreateEmbeddedPlaylistStream(entries, this.output.yau.OutputFrequency, true, !currentEntry.ShouldSuppressFading, true, currentEntry.ShouldRecalcACDP, ref startPosition, ref entryCount, ref endPosition);

					if (previewStream != 0) {
						// The stream is freed automatically when it ends, and it is downmixed when
						// the audio configuration asks for it. It is then added to the same output
						// mixer as the player.
						BASSFlag flags = BASSFlag.BASS_STREAM_AUTOFREE;

						if (xP.Ga.Config.AUDIO_Downmix)
							flags |= BASSFlag.BASS_MIXER_DOWNMIX;

						BassMix.BASS_Mixer_StreamAddChannelEx(this.output.MixerStream, previewStream, flags, 0, 0);
					}
				}
				else {
					XtraMessageBox.Show(this, ON.bbQ(192046), ON.bbQ(192184), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
			}
		}

		/// <summary>
		/// Track options are offered only for a loaded local audio file, and a click toggles the
		/// panel.
		/// </summary>
		private void OnTrackOptionsMouseClick(object sender, MouseEventArgs e) {
			if (!(HasSource) || !currentEntry.IsAudioFile || currentEntry.IsURL) return;

			if (txtTrackOptions.IsPopupOpen) {
				txtTrackOptions.ClosePopup();
				return;
			}

			HideAllPopups();
			txtTrackOptions.ShowPopup();
		}

		/// <summary>
		/// The tag tree is filled when the selector opens and the selection is reset.
		/// </summary>
		private void OnTagSelectorPopup(object sender, EventArgs e) {
			this.selectedTagNode = null;
			FillTagList();
			lblTagSelector.BackColor = Color.CornflowerBlue;
		}

		private void OnTagSelectorCloseUp(object sender, CloseUpEventArgs e) {
			this.selectedTagNode = null;
			// On close the nodes are cleared inside an unbound-load block so the tree updates
			// once.
			tlvTags.BeginUnboundLoad();
			tlvTags.ClearNodes();
			tlvTags.EndUnboundLoad();
			lblTagSelector.BackColor = Color.Black;
		}

		/// <summary>
		/// Toggles the effect panel; unlike the other panels, this one opens even without a loaded
		/// stream.
		/// </summary>
		private void OnEffectMouseClick(object sender, MouseEventArgs e) {
			if (txtEffect.IsPopupOpen) {
				txtEffect.ClosePopup();
				return;
			}

			HideAllPopups();
			txtEffect.ShowPopup();
		}

		private void OnEffectPopup(object sender, EventArgs e) {
			this.txtPPEffectSelect.BackColor = Color.CornflowerBlue;
		}

		private void OnEffectCloseUp(object sender, CloseUpEventArgs e) {
			this.txtPPEffectSelect.BackColor = Color.Black;
		}

		private void OnSmartWaveShowCheckedChanged(object sender, EventArgs e) {
			SmartWaveZoom = this.SmartWaveShow.Checked;
		}

		private void OnStartViewSelectedIndexChanged(object sender, EventArgs e) {
			ShowWave = this.ppistart.SelectedIndex;
		}

		/// <summary>
		/// Mode 0 disposes the bitmap and analyzer and returns to the peak view. Any other mode
		/// configures the spectrum renderer and replaces the analyzer, whose PushStream
		/// DrawVisualization reads.
		/// </summary>
		private void OnVisualizationSelectedIndexChanged(object sender, EventArgs e) {
			visualMode = this.ppVisualization.SelectedIndex;
			this.ppdisplay.Image = null;
			this.ppdisplay.BackgroundImage = null;
			
			if (visualMode == 0) {
				if (visualBitmap != null)
					visualBitmap.Dispose();
				visualBitmap = null;

				if (bbAnalyzer != null) {
					bbAnalyzer.Stop();
					bbAnalyzer.Dispose();
					bbAnalyzer = null;
				}

				UpdatePeakView();
				ToggleVisualizerMetricsBlock(TrackPosition);
			} else {
				visuals.MaxFFT = BASSData.BASS_DATA_FFT4096;
				// Caps the spectrum at 20 kHz. With a 44100 Hz output and a 4096-point FFT, each
				// bin spans about 10.8 Hz, so the cap lands near bin 1858.
				visuals.MaxFrequencySpectrum = Utils.FFTFrequency2Index(20000, visuals.MaxFFTData, this.output.yau.OutputFrequency);
				visuals.ScaleFactorLinear = 4;
				visuals.ScaleFactorSqr = 3;
				visuals.ChannelIsMixerSource = true;

				// Any previous analyzer is stopped and disposed before it is replaced, so only one
				// analyzer runs.
				if (bbAnalyzer != null) {
					bbAnalyzer.Stop();
					bbAnalyzer.Dispose();
				}
				bbAnalyzer = new BASS_NFX.DSP_Resampler(this.visualChannel, -8000);
				bbAnalyzer.MixerBuffered = true;
				bbAnalyzer.Start(this.Output.yau.OutputFrequency, 2, true);
			}
		}

		/// <summary>
		/// The backing bitmap is created or recreated whenever it is missing or its size differs
		/// from the display. Modes 1 to 3 draw into the bitmap and show it as the background image.
		/// Nothing is drawn while the analyzer is null.
		/// </summary>
		private void DrawVisualization() {
			if (visualBitmap == null)
				visualBitmap = new Bitmap(this.ppdisplay.Width, this.ppdisplay.Height);

			if (visualBitmap != null) {
				if (visualBitmap.Width != this.ppdisplay.Width || visualBitmap.Height != (int)this.ppdisplay.Height) {
					visualBitmap.Dispose();
					visualBitmap = new Bitmap(this.ppdisplay.Width, this.ppdisplay.Height);
				}
			}

			switch (visualMode) {
				case 1:
					if (bbAnalyzer != null) {
						using (Graphics currentGraphics = Graphics.FromImage(visualBitmap)) {
							visuals.CreateSpectrumLinePeak(bbAnalyzer.PushStream, currentGraphics, this.ppdisplay.ClientRectangle, Color.CornflowerBlue, Color.LightSteelBlue, Color.Orange, this.ppdisplay.BackColor, 3, 1, 2, 10, true, true, false);
							this.ppdisplay.BackgroundImage = visualBitmap;
						}
					}
					break;

				case 2:
					if (bbAnalyzer != null) {
						using (Graphics currentGraphics = Graphics.FromImage(visualBitmap)) {
							visuals.CreateSpectrum(bbAnalyzer.PushStream, currentGraphics, this.ppdisplay.ClientRectangle, Color.CornflowerBlue, Color.LightSteelBlue, this.ppdisplay.BackColor, false, true, false);
							this.ppdisplay.BackgroundImage = visualBitmap;
						}
					}
					break;

				case 3:
					if (bbAnalyzer != null) {
						using (Graphics currentGraphics = Graphics.FromImage(visualBitmap)) {
							visuals.CreateWaveForm(bbAnalyzer.PushStream,
								currentGraphics, this.ppdisplay.ClientRectangle, Color.LightGreen, Color.Tomato, Color.DarkGray, this.ppdisplay.BackColor, 1, true, false, true);
							this.ppdisplay.BackgroundImage = visualBitmap;
						}
					}
					break;

				case 4:
					if (bbAnalyzer != null) {
						// The voice print draws straight onto the control through its window
						// handle and advances one column per call. It wraps to column 0 after the
						// last pixel column; a width of 200 cycles positions 0 to 199.
						using (Graphics currentGraphics = Graphics.FromHwnd(this.ppdisplay.Handle)) {
							visuals.CreateSpectrum3DVoicePrint(bbAnalyzer.PushStream, currentGraphics, new Rectangle(0, 0, this.ppdisplay.Width, this.ppdisplay.Height), Color.Black, Color.White, voicePrintPosition, true, true);
						}

						if (++voicePrintPosition > this.ppdisplay.Width - 1) voicePrintPosition = 0;
					}
					break;
			}
		}

		/// <summary>
		/// In visual modes the title text is saved on enter and restored on leave, since other code
		/// may change it while the display has focus.
		/// </summary>
		private void OnVisualDisplayEnter(object sender, EventArgs e) {
			if (visualMode > 0)
				savedTitleText = lblTitle.Text;
		}

		private void OnVisualDisplayLeave(object sender, EventArgs e) {
			if (visualMode > 0)
				lblTitle.Text = savedTitleText;
		}

		/// <summary>
		/// Toggles the visualization panel and does nothing without a loaded stream.
		/// </summary>
		private void OnVisualMouseClick(object sender, MouseEventArgs e) {
			if (trackStream == 0) return;
			if (txtVisual.IsPopupOpen) {
				txtVisual.ClosePopup();
				return;
			}

			HideAllPopups();
			txtVisual.ShowPopup();
		}

		/// <summary>
		/// The label is highlighted while the panel is open and turned black again on close.
		/// </summary>
		private void OnVisualPopup(object sender, EventArgs e) {
			lblVisual.BackColor = Color.CornflowerBlue;
		}

		private void OnVisualCloseUp(object sender, CloseUpEventArgs e) {
			lblVisual.BackColor = Color.Black;
		}
	}
}
