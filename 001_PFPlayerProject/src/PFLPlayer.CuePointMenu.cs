/*
 * Waveform context-menu handlers for a player form. They edit volume points, set or clear cue
 * positions, and start background work. Volume points are stored twice: in seconds on currentMedia
 * and in bytes on waveForm. After each change, UpdateVolumeEnvelopeFx turns the stored points into
 * BASS_FX volume-envelope effects on the positionCounter channel. When the menu opens,
 * UpdateCuePointMenuState copies currentHitTest into the item Tags. The click handlers read that
 * Tag and then null it, so a click does nothing unless a popup has run first. Each cue handler
 * clears a position that is already set, or else sets it from cueCursor or TrackPosition, then
 * refreshes its edit field.
 */
using Audio.Runtime;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Un4seen.Bass;
using Un4seen.Bass.AddOn.Fx;

namespace ProppFrexx
{
	public partial class PFLPlayer : XtraForm
	{
		/// <summary>
		/// Rebuilds the fade-in and/or fade-out envelope effect from the current media's volume
		/// points. It returns without changes when there is no media, autoCalcEnabled is off, the
		/// media is neither an audio file nor a usable embedded item, or fading is suppressed.
		/// </summary>
		private void UpdateVolumeEnvelopeFx(bool updateFadeIn, bool updateFadeOut)
		{
			if (currentMedia == null || !autoCalcEnabled || (!currentMedia.IsAudioFile && (!currentMedia.IsEmbeddedType || currentMedia.MediaCollection == null) && !currentMedia.IsEmbeddedPlaylist) || currentMedia.ShouldSuppressFading) return;
			// The envelope effects are only built when cueStart is above 1. Otherwise only the
			// fade-out effect (channelCount) is removed at the bottom, and any fade-in effect
			// stays in place.
			if (cueStart > 1L)
			{
				if (updateFadeIn)
				{
					// For a URL that is not a download, TrackPositionSeconds is passed to the node
					// conversion in place of 0.0. The fade-out call below passes the same value.
					BASS_BFX_VOLUME_ENV fadeInEnv = new BASS_BFX_VOLUME_ENV(currentMedia.VolumePointsToBFXNodes(cuePoint, TrackLengthSeconds, currentMedia.IsURL && !currentMedia.IsDownload ? TrackPositionSeconds : 0.0));
					if (fadeInEnv != null && fadeInEnv.lNodeCount > 0)
					{
						// The effect handle is created once at priority 1, then reused by updating
						// its parameters. In BASS, higher-priority effects run first, so this
						// envelope is applied before the priority-0 fade-out effect.
						if (this.fadeInFxHandle == 0)
						{
							this.fadeInFxHandle = Bass.BASS_ChannelSetFX(positionCounter, BASSFXType.BASS_FX_BFX_VOLUME_ENV, 1);
						}
						Bass.BASS_FXSetParameters(this.fadeInFxHandle, fadeInEnv);
					}
					else if (this.fadeInFxHandle != 0)
					{
						// Removal errors are swallowed. The handle is zeroed either way, so the
						// next update creates a fresh effect.
						try
						{
							Bass.BASS_ChannelRemoveFX(positionCounter, this.fadeInFxHandle);
						}
						catch
						{
						}
						this.fadeInFxHandle = 0;
					}
				}
				if (updateFadeOut)
				{
					BASS_BFX_VOLUME_ENV fadeOutEnv = new BASS_BFX_VOLUME_ENV(currentMedia.VolumePointsToBFXNodes(TrackLengthSeconds, currentMedia.IsURL && !currentMedia.IsDownload ? TrackPositionSeconds : 0.0, false));
					if (fadeOutEnv != null && fadeOutEnv.lNodeCount > 0)
					{
						// channelCount holds the fade-out effect handle, not a count. Zero means
						// no effect is attached yet.
						if (this.channelCount == 0)
						{
							this.channelCount = Bass.BASS_ChannelSetFX(positionCounter, BASSFXType.BASS_FX_BFX_VOLUME_ENV, 0);
						}
						Bass.BASS_FXSetParameters(this.channelCount, fadeOutEnv);
						// After the fade-out work the method returns, so the cueStart <= 1 cleanup
						// below never runs on this path.
						return;
					}
					if (this.channelCount != 0)
					{
						try
						{
							Bass.BASS_ChannelRemoveFX(positionCounter, this.channelCount);
						}
						catch
						{
						}
						this.channelCount = 0;
						return;
					}
				}
				return;
			}
			if (this.channelCount != 0)
			{
				try
				{
					Bass.BASS_ChannelRemoveFX(positionCounter, this.channelCount);
				}
				catch
				{
				}
				this.channelCount = 0;
			}
		}
		/// <summary>
		/// Detaches both envelope effects and zeroes their handles. A later UpdateVolumeEnvelopeFx
		/// then attaches new ones instead of updating stale handles.
		/// </summary>
		private void ClearVolumeEnvelopeFx()
		{
			if (this.fadeInFxHandle != 0)
			{
				try
				{
					Bass.BASS_ChannelRemoveFX(positionCounter, this.fadeInFxHandle);
				}
				catch
				{
				}
				this.fadeInFxHandle = 0;
			}
			if (this.channelCount != 0)
			{
				try
				{
					Bass.BASS_ChannelRemoveFX(positionCounter, this.channelCount);
				}
				catch
				{
				}
				this.channelCount = 0;
			}
		}
		/// <summary>
		/// position is in bytes of ChannelHandle. The media copy stores it as seconds, while
		/// waveForm keeps the byte value. The media copy and the effect rebuild happen only when
		/// isFadeIn is set; the waveform is updated regardless.
		/// </summary>
		private void AddVolumePointAt(long position, float level, bool updateWaveForm)
		{
			if (currentMedia != null && isFadeIn)
			{
				currentMedia.AddVolumePoint(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, position), level);
				// The OR adds the SAVE_METADATA flag without clearing any save flags already
				// pending, so the change is written later when either auto-save option is on.
				if (AppRuntime.Config.AutoSaveEventDataTAG || AppRuntime.Config.AutoSaveMetaDataFile) this.MetaSaveType |= SaveMetaDataType.SAVE_METADATA;
			}
			if (updateWaveForm && waveForm != null)
			{
				waveForm.AddVolumePoint(position, level);
				// The background is only re-rendered if the waveform was already rendered, which
				// avoids forcing a first render from a menu click.
				if (waveForm.IsRendered) this.RenderWaveBackground();
			}
			// Only the fade-out effect is rebuilt here.
			if (isFadeIn) this.UpdateVolumeEnvelopeFx(false, true);
		}
		/// <summary>
		/// Mirrors AddVolumePointAt, except that the fade-out effect is rebuilt even when isFadeIn
		/// is false.
		/// </summary>
		private void RemoveVolumePointAt(long position, bool updateWaveForm)
		{
			if (currentMedia != null && isFadeIn)
			{
				currentMedia.RemoveVolumePoint(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, position));
				if (AppRuntime.Config.AutoSaveEventDataTAG || AppRuntime.Config.AutoSaveMetaDataFile) this.MetaSaveType |= SaveMetaDataType.SAVE_METADATA;
			}
			if (waveForm != null && updateWaveForm)
			{
				waveForm.RemoveVolumePoint(position);
				if (waveForm.IsRendered) this.RenderWaveBackground();
			}
			this.UpdateVolumeEnvelopeFx(false, true);
		}
		/// <summary>
		/// Adds a volume point at the right-clicked waveform position, using the hit test stored in
		/// the Tag by UpdateCuePointMenuState.
		/// </summary>
		private void AddVolumePointAtHit(object sender, ItemClickEventArgs e)
		{
			if (addVolumePointItem.Tag != null)
			{
				WaveFormHitTest wfh = addVolumePointItem.Tag as WaveFormHitTest;
				int pointIndex = 0;
				float level = 0f;
				// The raw hit position is passed through PlayerHelper.AdjustPosition before use.
				long position = PlayerHelper.AdjustPosition(ChannelHandle, wfh.Position);
				// The new point takes the level returned by GetEffectiveVolumeLevel for that
				// position. The pointIndex and level ref values are not used afterwards.
				float effectiveLevel = this.GetEffectiveVolumeLevel(position, ref pointIndex, ref level);
				this.AddVolumePointAt(position, effectiveLevel, true);
				// Clearing the Tag means a second click without a new popup does nothing.
				addVolumePointItem.Tag = null;
			}
		}
		/// <summary>
		/// Writes a fixed 7-second dip shape starting at the clicked position. Points are set at
		/// start (level 1), start+1 s (-15 dB), start+6 s (-15 dB) and start+7 s (level 1).
		/// Example: at 44100 Hz, 16-bit stereo, oneSecond is 176400 bytes. A start of 1,000,000
		/// then gives points near 1,176,400, 2,058,400 and 2,234,800, each snapped by
		/// AdjustPosition.
		/// </summary>
		private void ApplyCrossfadeRegion(object sender, ItemClickEventArgs e)
		{
			if (saveTagItem.Tag != null)
			{
				WaveFormHitTest wfh = addVolumePointItem.Tag as WaveFormHitTest;
				long oneSecond = Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, 1.0);
				// -15 dB converts to a linear level of about 0.178 (10^(-15/20)).
				float lowLevel = (float)Utils.DBToLevel(-15.0, 1.0);
				long start = PlayerHelper.AdjustPosition(ChannelHandle, wfh.Position);
				long end = PlayerHelper.AdjustPosition(ChannelHandle, start + 7L * oneSecond);
				// Existing points inside the region are removed first, so the new four-point shape
				// is not mixed with old points. The media copy is only changed when isFadeIn is
				// set.
				if (currentMedia != null && isFadeIn)
				{
					currentMedia.RemoveVolumePointsBetween(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, start), Bass.BASS_ChannelBytes2Seconds(ChannelHandle, end));
				}
				if (waveForm != null)
				{
					waveForm.RemoveVolumePointsBetween(start, end);
				}
				// Each of the four calls rebuilds the fade-out effect, so the envelope is rebuilt
				// four times in a row.
				this.AddVolumePointAt(start, 1f, true);
				this.AddVolumePointAt(PlayerHelper.AdjustPosition(ChannelHandle, start + oneSecond), lowLevel, true);
				this.AddVolumePointAt(PlayerHelper.AdjustPosition(ChannelHandle, start + 6L * oneSecond), lowLevel, true);
				this.AddVolumePointAt(end, 1f, true);
				saveTagItem.Tag = null;
			}
		}
		/// <summary>
		/// Acts only when the stored hit test is a volume point. The hit position is passed on
		/// without AdjustPosition.
		/// </summary>
		private void RemoveVolumePointAtHit(object sender, ItemClickEventArgs e)
		{
			if (removeTagItem.Tag != null)
			{
				WaveFormHitTest waveFormHitTest = removeTagItem.Tag as WaveFormHitTest;
				if (waveFormHitTest.HitObjectType == WaveFormHitTest.WaveFormObjectType.VolumePoint)
				{
					this.RemoveVolumePointAt(waveFormHitTest.Position, true);
				}
				removeTagItem.Tag = null;
			}
		}
		/// <summary>
		/// Clears every volume point, passing cueInArmed to the media call. Unlike adding or
		/// removing a point, this marks metadata for saving whether or not isFadeIn is set.
		/// </summary>
		private void ClearVolumePoints(object sender, ItemClickEventArgs e)
		{
			if (currentMedia == null) return;
			currentMedia.ClearAllVolumePoints(cueInArmed);
			if (AppRuntime.Config.AutoSaveEventDataTAG || AppRuntime.Config.AutoSaveMetaDataFile)
			{
				this.MetaSaveType |= SaveMetaDataType.SAVE_METADATA;
			}
			if (waveForm != null)
			{
				waveForm.ClearAllVolumePoints();
				if (waveForm.IsRendered) this.RenderWaveBackground();
			}
			this.UpdateVolumeEnvelopeFx(false, true);
		}
		/// <summary>
		/// Popup handler for the menu. With no source, it disables every item and sets e.Cancel, so
		/// the menu does not open.
		/// </summary>
		private void UpdateCuePointMenuState(object sender, CancelEventArgs e)
		{
			if (!HasSource)
			{
				addVolumePointItem.Enabled = false;
				saveTagItem.Enabled = false;
				removeTagItem.Enabled = false;
				exportItem.Enabled = false;
				exitItem.Enabled = false;
				volumeMenuItem.Enabled = false;
				clearVolumeMenuItem.Enabled = false;
				analyzeItem.Enabled = false;
				e.Cancel = true;
				return;
			}
			exportItem.Enabled = true;
			analyzeItem.Enabled = true;
			// Volume editing is disabled when there is no waveform, when displayMode is 4, or when
			// overlayMode is non-zero.
			if (this.waveForm == null || this.displayMode == 4 || this.overlayMode != 0)
			{
				addVolumePointItem.Enabled = false;
				saveTagItem.Enabled = false;
				removeTagItem.Enabled = false;
				volumeMenuItem.Enabled = false;
				clearVolumeMenuItem.Enabled = false;
				exitItem.Enabled = false;
			}
			else
			{
				addVolumePointItem.Enabled = autoCalcEnabled;
				saveTagItem.Enabled = autoCalcEnabled;
				removeTagItem.Enabled = autoCalcEnabled;
				volumeMenuItem.Enabled = true;
				// Clearing volume points is blocked while cueInArmed, matching the flag passed to
				// ClearAllVolumePoints.
				clearVolumeMenuItem.Enabled = !cueInArmed;
				exitItem.Enabled = this.waveForm != null;
			}
			// This overrides the removeTagItem setting made above. Removal is enabled only when
			// the pointer is on a volume point, even if autoCalcEnabled is false.
			if (currentHitTest != null && currentHitTest.HitObjectType == WaveFormHitTest.WaveFormObjectType.VolumePoint)
			{
				removeTagItem.Enabled = true;
			}
			else if (currentHitTest != null && currentHitTest.HitObjectType == WaveFormHitTest.WaveFormObjectType.Marker)
			{
				removeTagItem.Enabled = false;
			}
			else
			{
				removeTagItem.Enabled = false;
			}
			// All three items get the same hit test. The click handlers consume and null their own
			// Tag.
			addVolumePointItem.Tag = currentHitTest;
			removeTagItem.Tag = currentHitTest;
			saveTagItem.Tag = currentHitTest;
			// Each edit field shows its cue position converted from bytes to seconds and formatted
			// by Utils.FixTimespan, or null when that position is unset.
			cueInEditItem.EditValue = ((!IsCueInPositionSet) ? null : Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, CueInPosition), Localization.StringTable.J2s(64348)));
			fullLevelEditItem.EditValue = ((!IsFullLevelPositionSet) ? null : Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, FullLevelPosition), Localization.StringTable.J2s(64348)));
			rampEditItem.EditValue = ((!IsRampPositionSet) ? null : Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, RampPosition), Localization.StringTable.J2s(64348)));
			ramp2EditItem.EditValue = ((!IsRamp2PositionSet) ? null : Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, Ramp2Position), Localization.StringTable.J2s(64348)));
			filterEditItem.EditValue = ((!IsOutroPositionSet) ? null : Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, OutroPosition), Localization.StringTable.J2s(64348)));
			fadeOutEditItem.EditValue = ((!IsFadeOutPositionSet) ? null : Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, FadeOutPosition), Localization.StringTable.J2s(64348)));
			nextEditItem.EditValue = ((!IsNextPositionSet) ? null : Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, NextPosition), Localization.StringTable.J2s(64348)));
			cueOutEditItem.EditValue = ((!IsCueOutPositionSet) ? null : Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, CueOutPosition), Localization.StringTable.J2s(64348)));
		}
		/// <summary>
		/// Toggles the cue-in point. A set point is cleared. While cueing or paused, the point is
		/// taken from cueCursor and playback is paused. Otherwise it is taken from TrackPosition
		/// and cueCursor follows it. The same pattern is used by the other Toggle handlers.
		/// </summary>
		private void ToggleCueIn(object sender, ItemClickEventArgs e)
		{
			if (IsCueInPositionSet)
			{
				CueInPositionClear();
				this.cueInEditItem.EditValue = null;
				return;
			}
			if (IsCurrentlyCueing || IsPlayingPaused)
			{
				CueInPosition = cueCursor;
				CuePointCurrent = CueInPosition;
				Pause();
				this.cueInEditItem.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, CueInPosition), Localization.StringTable.J2s(64348));
				return;
			}
			CueInPosition = TrackPosition;
			cueCursor = CueInPosition;
			CuePointCurrent = CueInPosition;
			this.cueInEditItem.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, CueInPosition), Localization.StringTable.J2s(64348));
		}
		/// <summary>
		/// Applies the cue-in time typed into the edit field. Empty text clears the point.
		/// TimeSpan.Parse turns, for example, "00:01:30.5" into 90.5 seconds, which is then
		/// converted to bytes. A parse error is swallowed, leaving the position and the typed text
		/// unchanged.
		/// </summary>
		private void SetCueInFromText(object sender, ItemClickEventArgs e)
		{
			if (string.IsNullOrEmpty(this.cueInEditItem.EditValue as string))
			{
				CueInPositionClear();
				this.cueInEditItem.EditValue = null;
				return;
			}
			try
			{
				// cueCursor and CuePointCurrent follow the new position even while playing. Pause
				// is only called when cueing or paused.
				CueInPosition = Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, TimeSpan.Parse(this.cueInEditItem.EditValue as string).TotalSeconds);
				cueCursor = CueInPosition;
				CuePointCurrent = CueInPosition;
				if (IsCurrentlyCueing || IsPlayingPaused)
				{
					Pause();
				}
				this.cueInEditItem.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, CueInPosition), Localization.StringTable.J2s(64348));
			}
			catch { }
		}
		/// <summary>
		/// Same toggle pattern as ToggleCueIn, applied to the full-level position.
		/// </summary>
		private void ToggleFullLevel(object sender, ItemClickEventArgs e)
		{
			if (IsFullLevelPositionSet)
			{
				FullLevelPositionClear();
				this.fullLevelEditItem.EditValue = null;
				return;
			}
			if (IsCurrentlyCueing || IsPlayingPaused)
			{
				FullLevelPosition = cueCursor;
				CuePointCurrent = FullLevelPosition;
				Pause();
				this.fullLevelEditItem.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, FullLevelPosition), Localization.StringTable.J2s(64348));
				return;
			}
			FullLevelPosition = TrackPosition;
			cueCursor = FullLevelPosition;
			CuePointCurrent = FullLevelPosition;
			this.fullLevelEditItem.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, FullLevelPosition), Localization.StringTable.J2s(64348));
		}
		/// <summary>
		/// Same text-entry pattern as SetCueInFromText, applied to the full-level position.
		/// </summary>
		private void SetFullLevelFromText(object sender, ItemClickEventArgs e)
		{
			if (string.IsNullOrEmpty(this.fullLevelEditItem.EditValue as string))
			{
				FullLevelPositionClear();
				this.fullLevelEditItem.EditValue = null;
				return;
			}
			try
			{
				FullLevelPosition = Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, TimeSpan.Parse(this.fullLevelEditItem.EditValue as string).TotalSeconds);
				cueCursor = FullLevelPosition;
				CuePointCurrent = FullLevelPosition;
				if (IsCurrentlyCueing || IsPlayingPaused)
				{
					Pause();
				}
				this.fullLevelEditItem.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, FullLevelPosition), Localization.StringTable.J2s(64348));
			}
			catch { }
		}
		/// <summary>
		/// Toggles the ramp position. Unlike the simpler toggles, it refreshes both ramp fields,
		/// because changing one ramp can affect what the other field should show.
		/// </summary>
		private void ToggleRamp(object sender, ItemClickEventArgs e)
		{
			if (IsRampPositionSet)
			{
				RampPositionClear();
				// IsRampPositionSet is checked again after the clear. If a ramp position still
				// reports as set, its value is shown and the Ramp2 field is blanked.
				if (IsRampPositionSet)
				{
					this.rampEditItem.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, RampPosition), Localization.StringTable.J2s(64348));
					this.ramp2EditItem.EditValue = null;
				}
				else
				{
					this.rampEditItem.EditValue = null;
				}
				// When paused, the playback position display is refreshed after a ramp change.
				if (IsPlayingPaused)
				{
					this.RefreshPlaybackPosition(TrackPosition);
					return;
				}
				return;
			}
			if (IsCurrentlyCueing || IsPlayingPaused)
			{
				RampPosition = cueCursor;
				CuePointCurrent = cueCursor;
				Pause();
				this.rampEditItem.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, RampPosition), Localization.StringTable.J2s(64348));
				if (IsRamp2PositionSet)
				{
					this.ramp2EditItem.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, Ramp2Position), Localization.StringTable.J2s(64348));
				}
				else
				{
					this.ramp2EditItem.EditValue = null;
				}
				return;
			}
			// Unlike the other toggles, cueCursor is moved to TrackPosition first, and the ramp is
			// then taken from it.
			cueCursor = TrackPosition;
			RampPosition = cueCursor;
			CuePointCurrent = cueCursor;
			this.rampEditItem.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, RampPosition), Localization.StringTable.J2s(64348));
			if (IsRamp2PositionSet)
			{
				this.ramp2EditItem.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, Ramp2Position), Localization.StringTable.J2s(64348));
				return;
			}
			this.ramp2EditItem.EditValue = null;
		}
		/// <summary>
		/// Text-entry version of ToggleRamp. Empty text clears the ramp with the same re-check, and
		/// parsed text updates both ramp fields.
		/// </summary>
		private void SetRampFromText(object sender, ItemClickEventArgs e)
		{
			if (string.IsNullOrEmpty(this.rampEditItem.EditValue as string))
			{
				RampPositionClear();
				if (IsRampPositionSet)
				{
					this.rampEditItem.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, RampPosition), Localization.StringTable.J2s(64348));
					this.ramp2EditItem.EditValue = null;
				}
				else
				{
					this.rampEditItem.EditValue = null;
				}
				if (IsPlayingPaused)
				{
					this.RefreshPlaybackPosition(TrackPosition);
					return;
				}
				return;
			}
			try
			{
				cueCursor = Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, TimeSpan.Parse(this.rampEditItem.EditValue as string).TotalSeconds);
				RampPosition = cueCursor;
				CuePointCurrent = cueCursor;
				if (IsCurrentlyCueing || IsPlayingPaused)
				{
					Pause();
				}
				this.rampEditItem.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, RampPosition), Localization.StringTable.J2s(64348));
				if (IsRamp2PositionSet)
				{
					this.ramp2EditItem.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, Ramp2Position), Localization.StringTable.J2s(64348));
				}
				else
				{
					this.ramp2EditItem.EditValue = null;
				}
			}
			catch { }
		}
		/// <summary>
		/// Toggles the second ramp position. Both ramp fields are refreshed after setting, since
		/// only Ramp2 is cleared on the clear path.
		/// </summary>
		private void ToggleRamp2(object sender, ItemClickEventArgs e)
		{
			if (IsRamp2PositionSet)
			{
				Ramp2PositionClear();
				this.ramp2EditItem.EditValue = null;
				if (IsPlayingPaused)
				{
					this.RefreshPlaybackPosition(TrackPosition);
					return;
				}
				return;
			}
			if (IsCurrentlyCueing || IsPlayingPaused)
			{
				Ramp2Position = cueCursor;
				CuePointCurrent = cueCursor;
				Pause();
				if (IsRampPositionSet)
				{
					this.rampEditItem.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, RampPosition), Localization.StringTable.J2s(64348));
				}
				else
				{
					this.rampEditItem.EditValue = null;
				}
				if (IsRamp2PositionSet)
				{
					this.ramp2EditItem.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, Ramp2Position), Localization.StringTable.J2s(64348));
					return;
				}
				this.ramp2EditItem.EditValue = null;
				return;
			}
			else
			{
				cueCursor = TrackPosition;
				Ramp2Position = cueCursor;
				CuePointCurrent = cueCursor;
				if (IsRampPositionSet)
				{
					this.rampEditItem.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, RampPosition), Localization.StringTable.J2s(64348));
				}
				else
				{
					this.rampEditItem.EditValue = null;
				}
				if (IsRamp2PositionSet)
				{
					this.ramp2EditItem.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, Ramp2Position), Localization.StringTable.J2s(64348));
					return;
				}
				this.ramp2EditItem.EditValue = null;
				return;
			}
		}
		/// <summary>
		/// Text-entry version of ToggleRamp2, with the same empty-text and parse-failure handling
		/// as the other SetFromText handlers.
		/// </summary>
		private void SetRamp2FromText(object sender, ItemClickEventArgs e)
		{
			if (string.IsNullOrEmpty(this.ramp2EditItem.EditValue as string))
			{
				Ramp2PositionClear();
				this.ramp2EditItem.EditValue = null;
				if (IsPlayingPaused)
				{
					this.RefreshPlaybackPosition(TrackPosition);
					return;
				}
				return;
			}
			try
			{
				cueCursor = Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, TimeSpan.Parse(this.ramp2EditItem.EditValue as string).TotalSeconds);
				Ramp2Position = cueCursor;
				CuePointCurrent = cueCursor;
				if (IsCurrentlyCueing || IsPlayingPaused)
				{
					Pause();
				}
				if (IsRampPositionSet)
				{
					this.rampEditItem.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, RampPosition), Localization.StringTable.J2s(64348));
				}
				else
				{
					this.rampEditItem.EditValue = null;
				}
				if (IsRamp2PositionSet)
				{
					this.ramp2EditItem.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, Ramp2Position), Localization.StringTable.J2s(64348));
				}
				else
				{
					this.ramp2EditItem.EditValue = null;
				}
			}
			catch { }
		}
		/// <summary>
		/// Toggles the outro position, which is shown in filterEditItem.
		/// </summary>
		private void ToggleOutro(object sender, ItemClickEventArgs e)
		{
			if (IsOutroPositionSet)
			{
				OutroPositionClear();
				this.filterEditItem.EditValue = null;
				return;
			}
			if (IsCurrentlyCueing || IsPlayingPaused)
			{
				OutroPosition = cueCursor;
				CuePointCurrent = OutroPosition;
				Pause();
				this.filterEditItem.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, OutroPosition), Localization.StringTable.J2s(64348));
				return;
			}
			OutroPosition = TrackPosition;
			cueCursor = OutroPosition;
			CuePointCurrent = OutroPosition;
			this.filterEditItem.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, OutroPosition), Localization.StringTable.J2s(64348));
		}
		/// <summary>
		/// Applies typed text to the outro position through filterEditItem.
		/// </summary>
		private void SetOutroFromText(object sender, ItemClickEventArgs e)
		{
			if (string.IsNullOrEmpty(this.filterEditItem.EditValue as string))
			{
				OutroPositionClear();
				this.filterEditItem.EditValue = null;
				return;
			}
			try
			{
				OutroPosition = Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, TimeSpan.Parse(this.filterEditItem.EditValue as string).TotalSeconds);
				cueCursor = OutroPosition;
				CuePointCurrent = OutroPosition;
				if (IsCurrentlyCueing || IsPlayingPaused)
				{
					Pause();
				}
				this.filterEditItem.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, OutroPosition), Localization.StringTable.J2s(64348));
			}
			catch { }
		}
		/// <summary>
		/// Same toggle pattern, applied to the fade-out position.
		/// </summary>
		private void ToggleFadeOut(object sender, ItemClickEventArgs e)
		{
			if (IsFadeOutPositionSet)
			{
				FadeOutPositionClear();
				this.fadeOutEditItem.EditValue = null;
				return;
			}
			if (IsCurrentlyCueing || IsPlayingPaused)
			{
				FadeOutPosition = cueCursor;
				CuePointCurrent = FadeOutPosition;
				Pause();
				this.fadeOutEditItem.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, FadeOutPosition), Localization.StringTable.J2s(64348));
				return;
			}
			FadeOutPosition = TrackPosition;
			cueCursor = FadeOutPosition;
			CuePointCurrent = FadeOutPosition;
			this.fadeOutEditItem.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, FadeOutPosition), Localization.StringTable.J2s(64348));
		}
		/// <summary>
		/// Same text-entry pattern, applied to the fade-out position.
		/// </summary>
		private void SetFadeOutFromText(object sender, ItemClickEventArgs e)
		{
			if (string.IsNullOrEmpty(this.fadeOutEditItem.EditValue as string))
			{
				FadeOutPositionClear();
				this.fadeOutEditItem.EditValue = null;
				return;
			}
			try
			{
				FadeOutPosition = Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, TimeSpan.Parse(this.fadeOutEditItem.EditValue as string).TotalSeconds);
				cueCursor = FadeOutPosition;
				CuePointCurrent = FadeOutPosition;
				if (IsCurrentlyCueing || IsPlayingPaused)
				{
					Pause();
				}
				this.fadeOutEditItem.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, FadeOutPosition), Localization.StringTable.J2s(64348));
			}
			catch { }
		}
		/// <summary>
		/// Same toggle pattern, applied to the next position.
		/// </summary>
		private void ToggleNext(object sender, ItemClickEventArgs e)
		{
			if (IsNextPositionSet)
			{
				NextPositionClear();
				this.nextEditItem.EditValue = null;
				return;
			}
			if (IsCurrentlyCueing || IsPlayingPaused)
			{
				NextPosition = cueCursor;
				CuePointCurrent = NextPosition;
				Pause();
				this.nextEditItem.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, NextPosition), Localization.StringTable.J2s(64348));
				return;
			}
			NextPosition = TrackPosition;
			cueCursor = NextPosition;
			CuePointCurrent = NextPosition;
			this.nextEditItem.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, NextPosition), Localization.StringTable.J2s(64348));
		}
		/// <summary>
		/// Same text-entry pattern, applied to the next position.
		/// </summary>
		private void SetNextFromText(object sender, ItemClickEventArgs e)
		{
			if (string.IsNullOrEmpty(this.nextEditItem.EditValue as string))
			{
				NextPositionClear();
				this.nextEditItem.EditValue = null;
				return;
			}
			try
			{
				NextPosition = Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, TimeSpan.Parse(this.nextEditItem.EditValue as string).TotalSeconds);
				cueCursor = NextPosition;
				CuePointCurrent = NextPosition;
				if (IsCurrentlyCueing || IsPlayingPaused)
				{
					Pause();
				}
				this.nextEditItem.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, NextPosition), Localization.StringTable.J2s(64348));
			}
			catch { }
		}
		/// <summary>
		/// Same toggle pattern, applied to the cue-out position.
		/// </summary>
		private void ToggleCueOut(object sender, ItemClickEventArgs e)
		{
			if (IsCueOutPositionSet)
			{
				CueOutPositionClear();
				this.cueOutEditItem.EditValue = null;
				return;
			}
			if (IsCurrentlyCueing || IsPlayingPaused)
			{
				CueOutPosition = cueCursor;
				CuePointCurrent = CueOutPosition;
				Pause();
				this.cueOutEditItem.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, CueOutPosition), Localization.StringTable.J2s(64348));
				return;
			}
			CueOutPosition = TrackPosition;
			cueCursor = CueOutPosition;
			CuePointCurrent = CueOutPosition;
			this.cueOutEditItem.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, CueOutPosition), Localization.StringTable.J2s(64348));
		}
		/// <summary>
		/// Same text-entry pattern, applied to the cue-out position.
		/// </summary>
		private void SetCueOutFromText(object sender, ItemClickEventArgs e)
		{
			if (string.IsNullOrEmpty(this.cueOutEditItem.EditValue as string))
			{
				CueOutPositionClear();
				this.cueOutEditItem.EditValue = null;
				return;
			}
			try
			{
				CueOutPosition = Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, TimeSpan.Parse(this.cueOutEditItem.EditValue as string).TotalSeconds);
				cueCursor = CueOutPosition;
				CuePointCurrent = CueOutPosition;
				if (IsCurrentlyCueing || IsPlayingPaused)
				{
					Pause();
				}
				this.cueOutEditItem.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, CueOutPosition), Localization.StringTable.J2s(64348));
			}
			catch { }
		}
		private void RunInBackground(object sender, ItemClickEventArgs e)
		{
			if (currentMedia == null) return;
			// RefreshTrackAfterLoad runs on a thread-pool task, off the UI thread, and the handler
			// returns at once.
			Task.Run(new Action(this.RefreshTrackAfterLoad));
		}
		private void SaveWaveFormImage(object sender, ItemClickEventArgs e)
		{
			if (waveForm != null && currentMedia != null)
			{
				// The output name is the media filename with a suffix from the string table
				// appended.
				waveForm.WaveFormSaveToFile(currentMedia.Filename + Localization.StringTable.J2s(65884), true);
			}
		}
		/// <summary>
		/// Queues replay-gain analysis for the current track when it lacks a gain or peak value.
		/// </summary>
		private void QueuePeakAnalysis()
		{
			// CD streams, URLs and embedded items are skipped.
			if (currentMedia == null || channelInfo.ctype == BASSChannelType.BASS_CTYPE_STREAM_CD || currentMedia.IsURL || currentMedia.IsEmbeddedType)
			{
				return;
			}
			// Tracks longer than PLAYER_WaveFormLimit seconds are skipped as well.
			if (TrackLengthSeconds > AppRuntime.Config.PLAYER_WaveFormLimit)
			{
				return;
			}
			if (!TrackHasReplayGain || !TrackHasReplayGainPeak)
			{
				// currentMedia is passed as the work-item state, so the worker receives the media
				// object current at queue time even if the player loads another track meanwhile.
				ThreadPool.QueueUserWorkItem(new WaitCallback(this.AnalyzeReplayGain), currentMedia);
			}
		}
	}
}
