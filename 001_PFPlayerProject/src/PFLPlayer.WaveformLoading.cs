/*
 * Runs the player form's transport and display logic: rewinding, updating the clocks and progress
 * bars as the position moves, applying tempo and key settings, resetting a track's cue data, and
 * building the waveform view. A waveform is either passed in already loaded, restored from a cache
 * file next to the audio, or rendered in the background from a pinned memory buffer, an embedded
 * source or the file itself. When rendering finishes, OnWaveFormProgress syncs it to the playing
 * channel, stores replay gain and may queue DetectCuePoints on the thread pool. DetectCuePoints
 * works on a worker thread and hands the detected positions back to the UI thread through
 * BeginInvoke. Most public entry points re-invoke themselves on the UI thread and swallow any
 * exception thrown by Invoke.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Localization;
using Audio.Runtime;
using Un4seen.Bass;
using Un4seen.Bass.AddOn.Fx;
using Un4seen.Bass.Misc;
using Un4seen.Bass.AddOn.Mix;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraNavBar;
using DevExpress.XtraRichEdit;
using ProppFrexx.UI;
using System.Xml.Serialization;

namespace ProppFrexx
{
	public partial class PFLPlayer : XtraForm
	{
		/// <summary>
		/// Returns the deck to its cue-in point. When called off the UI thread it re-invokes itself
		/// synchronously and returns. Embedded and URL media are restarted through Start instead of
		/// seeking. Does nothing without a source and current media.
		/// </summary>
		public void Rewind(bool resetAll)
		{
			if (HasSource && currentMedia != null)
			{
				if (InvokeRequired)
				{
					try
					{
						Invoke(new Action<bool>(Rewind), new object[] { resetAll });
					}
					catch { }
					return;
				}
				if (currentMedia.IsEmbeddedType || currentMedia.IsURL)
				{
					Start(null, true, autoStart);
				}
				else
				{
					// Smart zoom state is captured before seeking; when it is off, the view window
					// falls back to the default zoom width.
					dragSeekActive = SmartWaveZoom;
					SetCuePosition(CueInPosition);
					if (dragSeekActive == false)
						windowSeconds = defaultZoomSeconds;

					SeekBackward(false);
					Pause();
					// In the two vinyl tempo modes the position is also set explicitly to the
					// current cue point.
					if (TempoMode == TempoModeType.Vinyl33 || TempoMode == TempoModeType.Vinyl45)
						TrackPosition = CuePointCurrent;

					if (Mute)
						Mute = false;
					// A full reset restores the media's tempo at the current position, as master
					// tempo only in CDJ_MT mode, and sets key pitch back to zero.
					if (resetAll)
					{
						SetTempo(currentMedia.GetTempo(TrackPositionSeconds), TempoMode == TempoModeType.CDJ_MT); // master
						SetPitch(0);
					}
				}
				// Runs for both the restart branch and the seek branch.
				RemoveMixerOtherSources();
			}
		}

		/// <summary>
		/// Updates the clocks, the label and the dual progress bar for a byte position on
		/// ChannelHandle, and drives smart zoom. The position is sorted into one region: cue-in to
		/// bufferStart, syncMinPos to cue-out, before cueStart, or past cueStart. Byte values are
		/// turned into seconds with BASS_ChannelBytes2Seconds.
		/// </summary>
		void RefreshPlaybackPosition(long trackPosition)
		{
			if (currentMedia == null)
				return;
			if (this.InvokeRequired)
				try
				{
					this.Invoke(new Action<long>(this.RefreshPlaybackPosition), new object[] { trackPosition });
				}
				catch { }
			else
			{
				if (IsHandleCreated == false)
					return;
				// bufferStart is markerD when it is set (greater than zero), else markerC;
				// bufferEnd is cue-in and lastPosition is cue-out. OnCueButtonClick computes the
				// same three values.
				if (markerD <= 0)
					bufferStart = markerC;
				else
					bufferStart = markerD;
				bufferEnd = CueInPosition;
				lastPosition = CueOutPosition;
				// Live URL streams that are not downloads get no progress bar. With cueStart above
				// 1 and the deck paused, the remaining clock shows zero and the main clock shows
				// the full track length.
				if (currentMedia.IsURL && !currentMedia.IsDownload)
				{
					if (cueStart > 1)
					{
						elapsedLabel.Text = StringTable.J2s(65574);
						if (IsPlayingPaused)
						{
							remainingClock.SetTimeSpan(0);
							clockDisplay.SetTimeSpan(TrackLengthSeconds);
						}
						else
						{
							remainingClock.SetTimeSpan(EffectivePlaytime.TotalSeconds);
							clockDisplay.SetTimeSpan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, this.lastPosition - trackPosition));
						}
					}
					else
					{
						if(IsPlayingPaused)
							remainingClock.SetTimeSpan(0);
						else
							remainingClock.SetTimeSpan(EffectivePlaytime.TotalSeconds);
						elapsedLabel.Text = StringTable.J2s(65590);
						clockDisplay.SetTimeSpan(0);
					}
					dualProgressBar.Visible = false;
				}
				else
				{
					// The remainingClock control is given the current position in seconds,
					// whatever region follows.
					remainingClock.SetTimeSpan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, trackPosition));
					// Region between cue-in and bufferStart while playing. Example: cue-in 0,
					// markerC 100000, markerD 400000 and MasterMaximum 1000 give MasterValue 250.
					if (trackPosition <= this.bufferStart && trackPosition >= this.bufferEnd && IsPlayingPaused == false)
					{
						dualProgressBar.Visible = true;
						if (markerD > 0)
						{
							dualProgressBar.MasterValue = (int)((float)(markerC - bufferEnd) / (markerD - bufferEnd) * dualProgressBar.MasterMaximum);
							// Inside the markerC to markerD span the clock counts down to markerD;
							// before it, the clock counts down to markerC.
							if (trackPosition <= markerD && trackPosition >= markerC)
							{
								this.elapsedLabel.Text = StringTable.J2s(65614);
								clockDisplay.SetTimeSpan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, markerD - trackPosition));
							}
							else
							{
								elapsedLabel.Text = StringTable.J2s(65654);
								clockDisplay.SetTimeSpan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, markerC - trackPosition));
							}
						}
						else
						{
							dualProgressBar.MasterValue = 0;
							elapsedLabel.Text = StringTable.J2s(65654);
							clockDisplay.SetTimeSpan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, bufferStart - trackPosition));
						}
						dualProgressBar.Value = (int)((float)dualProgressBar.Maximum * (float)(trackPosition - markerA) / (float)(bufferStart - markerA));
					}
					else if (trackPosition >= syncMinPos && trackPosition <= this.lastPosition && IsPlayingPaused == false)
					{
						dualProgressBar.Visible = true;
						elapsedLabel.Text = StringTable.J2s(65574);
						if (waveMinPos != long.MaxValue)
							dualProgressBar.MasterValue = (int)((float)(waveMinPos - syncMinPos) / (lastPosition - syncMinPos) * dualProgressBar.MasterMaximum);
						else
							dualProgressBar.MasterValue = 0;
						// Example: syncMinPos 1000, cue-out 5000, position 2000 and Maximum 100
						// give Value 25.
						dualProgressBar.Value = (int)((float)dualProgressBar.Maximum * (float)(trackPosition - syncMinPos) / (lastPosition - syncMinPos));
						clockDisplay.SetTimeSpan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, lastPosition - trackPosition));
					}
					else if (trackPosition < cueStart)
					{
						dualProgressBar.Visible = false;
						elapsedLabel.Text = StringTable.J2s(65574);
						clockDisplay.SetTimeSpan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, lastPosition - trackPosition));
					}
					else if (cueStart > 1)
					{
						dualProgressBar.Visible = false;
						elapsedLabel.Text = StringTable.J2s(65692);
						clockDisplay.SetTimeSpan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, trackPosition - cueStart));
						if (IsCurrentlyCueing == false && currentMedia.IsURL == false)
							TrackPosition = 0;
					}
					else
					{
						dualProgressBar.Visible = false;
						elapsedLabel.Text = StringTable.J2s(65590);
						clockDisplay.SetTimeSpan(0);
					}
					// Smart zoom applies only while playing, unmuted and not cueing. Near the
					// start (up to bufferStart when a ramp is set, else one beat length) or near
					// the end, the zoom is reset and SeekBackward(true) is called unless the user
					// is scrubbing.
					if (cueStart > 0)
					{
						if (this.dragSeekActive && isMuted == false && IsPlayingPaused == false && IsCurrentlyCueing == false)
						{
							if (trackPosition > 0 && trackPosition <= (IsRampPositionSet ? this.bufferStart : beatLength))
							{ // during fade in
								if (isScrubbing == false)
								{
									windowSeconds = defaultZoomSeconds;
									SeekBackward(true);
								}
							}
							else if (trackPosition >= (IsOutroPositionSet ? syncMinPos : IsNextPositionSet ? waveMinPos - beatLength / 2 : lastPosition - beatLength))
							{ // at the end
								if (isScrubbing == false)
								{
									windowSeconds = defaultZoomSeconds;
									SeekBackward(true);
								}
							}
							else if (isScrubbing)
							{
								SeekBackward(false);
							}
						}
						else if (this.dragSeekActive == false && isScrubbing == false && isMuted == false && IsPlayingPaused == false && IsCurrentlyCueing == false)
						{
							// Once the position is back between the intro and outro limits, smart
							// zoom is turned on again from the SmartWaveZoom setting.
							if (trackPosition > (IsRampPositionSet ? this.bufferStart : beatLength) && trackPosition < (IsOutroPositionSet ? syncMinPos : lastPosition - beatLength))
							{
								this.dragSeekActive = this.SmartWaveZoom;
							}
						}
					}
				}
				// The scrollbar uses a 0 to 10000 scale against cue-out; halfway to cue-out gives
				// 5000.
				if (currentMedia.IsURL == false)
					// get the scrollbar to the right position
					progressBar.Value = (int)(10000d * ((double)trackPosition / (double)CueOutPosition));
				// Overlay mode 0 redraws only the position cursor; any other mode renders the
				// visualization.
				if (overlayMode == 0)
					RenderCursorOverlay(trackPosition);
				else
				{
					RenderVisualization();
				}
			}
		}

		/// <summary>
		/// Acts only while paused. When the label starts with one particular text, it is switched
		/// back and the clock shows the time left to cue-out; otherwise a full
		/// RefreshPlaybackPosition runs.
		/// </summary>
		void OnCueButtonClick(object c, EventArgs d)
		{
			bufferStart = markerD > 0 ? markerD : markerC;
			bufferEnd = CueInPosition;
			lastPosition = CueOutPosition;

			if (IsPlayingPaused)
			{
				if (elapsedLabel.Text.StartsWith(StringTable.J2s(65702)))
				{
					elapsedLabel.Text = StringTable.J2s(65574);
					double total = Bass.BASS_ChannelBytes2Seconds(ChannelHandle, lastPosition - TrackPosition);
					clockDisplay.SetTimeSpan(total);
					return;
				}
				RefreshPlaybackPosition(TrackPosition);
			}
		}

		#region Tempo

		/// <summary>
		/// Removes the current baseTempo percentage from a value: with baseTempo 6, 127.2 gives
		/// 120.
		/// </summary>
		public double TranslateOriginalTempo(double tempo) // for easy calculation to get the original tempo; eg 120 * 1.06 / 1.06 = 120
		{
			return tempo / (1 + baseTempo / 100d);
		}

		/// <summary>
		/// Applies a tempo change given in percent. Without a source the call is ignored; off the
		/// UI thread it re-invokes itself.
		/// </summary>
		public void SetTempo(float tempo, bool masterTempo) // tempo in percent
		{
			if (HasSource == false)
				return;
			if (InvokeRequired)
				try
				{
					Invoke(new Action<float, bool>(SetTempo), new object[] { tempo, masterTempo });
				}
				catch { }
			else
			{
				// change bpm
				BpmDisplay.Number = TranslateOriginalTempo(BpmDisplay.Number) * (1 + tempo / 100d); // fix for difference of original tempo
				baseTempo = tempo;

				if (streamHandle != 0 && this.channelInfo != null)
				{
					// Master tempo sets the BASS_FX tempo attribute, which changes speed but keeps
					// pitch. The other path slides the sample rate instead, which changes both:
					// 44100 Hz at +6 gives 46746 Hz.
					if (masterTempo)
					{
						Bass.BASS_ChannelSetAttribute(streamHandle, BASSAttribute.BASS_ATTRIB_TEMPO, baseTempo); // MASTER TEMPO
					}
					else
					{
						if (baseTempo != 0)
						{
							Bass.BASS_ChannelSlideAttribute(streamHandle, BASSAttribute.BASS_ATTRIB_FREQ, channelInfo.freq * (1 + baseTempo / 100), 0);
						}
						else
						{
							// A frequency of 0 makes BASS use the channel's original rate.
							Bass.BASS_ChannelSlideAttribute(streamHandle, BASSAttribute.BASS_ATTRIB_FREQ, 0, 0);
						}
					}
				}
				// The BPM callback on the mixer is reset after each change. The fader shows the
				// tempo unless it is in key-pitch mode.
				BassFx.BASS_FX_BPM_CallbackReset(mixerHandle);
				if(!TempoIsKeyPitch)
					volumeFader.Value = baseTempo;
			}
		}
		#endregion

		#region pitch control (KEY)

		/// <summary>
		/// Clamps the key pitch to the range -60 to 60 and stores it, so 75 becomes 60. The call is
		/// ignored without a source.
		/// </summary>
		public void SetPitch(float pitch)
		{
			if (HasSource == false)
				return;

			if (pitch > 60)
				pitch = 60;
			else if (pitch < -60)
				pitch = -60;

			pitchValue = pitch;
		}

		#endregion

		/// <summary>
		/// Returns the current media to a blank state. It clears every cue, ramp, outro, fade and
		/// next position, volume points, five kinds of sync events over the whole range, markers
		/// with given name prefixes and event entries. It then frees the extra render stream,
		/// resets tempo, pitch and gain, drops the metadata file and marks all metadata for saving.
		/// </summary>
		void ResetTrack()
		{
			if (currentMedia == null) return;
			this.jogWheel.Value = 0;

			ResetTapBpm();

			SpeedFactor = 1d;
			this.ClockLabel.Text = StringTable.J2s(65538);

			// reset
			this.BpmDisplay.Number = currentMedia.BPM;

			// Recorded before anything is cleared, so the final repositioning decision reflects
			// the state on entry.
			bool bCueIn = this.nextSyncTime == CueInPosition;

			isResetting = true;

			// force clear
			CueInPositionClear();
			FullLevelPositionClear();
			Ramp2PositionClear();
			RampPositionClear();
			OutroPositionClear();
			FadeOutPositionClear();
			NextPositionClear();
			CueOutPositionClear();

			cuePoint = new CuePoint();

			// When cue-in is armed, the media gets a cue point under a fixed name with a null
			// value.
			if (cueInArmed)
				currentMedia.SetCuePoint(StringTable.J2s(8608), null);

			if (this.waveForm != null)
				this.waveForm.ClearAllVolumePoints();

			currentMedia.ClearAllVolumePoints(false);
			currentMedia.ClearAllVolumePoints(true);

			UpdateVolumeEnvelopeFx(true, true);
			
			isResetting = false;
			RenderWaveBackground();

			#region remove Sync points
			// The range -1 to long.MaxValue covers every position on the track.
			RemoveSyncEventsInRange(-1, long.MaxValue, SyncEventType.TrackInsert);
			RemoveSyncEventsInRange(-1, long.MaxValue, SyncEventType.PlaylistInsert);
			RemoveSyncEventsInRange(-1, long.MaxValue, SyncEventType.FXChange);
			RemoveSyncEventsInRange(-1, long.MaxValue, SyncEventType.TempoChange);
			RemoveSyncEventsInRange(-1, long.MaxValue, SyncEventType.ExecuteCommand);
			#endregion
			#region remove Markers
			if (this.waveForm != null)
			{
				string[] mark = this.waveForm.GetMarkers();
				foreach (string m in mark)
				{
					if (m.StartsWith(StringTable.J2s(65122)) || m.StartsWith(StringTable.J2s(65132)) || m.StartsWith(StringTable.J2s(65142)) || m.StartsWith(StringTable.J2s(65152))
						|| m.StartsWith(StringTable.J2s(65162)))

						this.waveForm.RemoveMarker(m);
				}
				RenderWaveBackground();
			}
			#endregion
			#region remove TIMESTAMPS
			currentMedia.ClearAllEventEntries(true);
			#endregion

			#region free stream
			// The extra stream is taken off the mixer before it is freed, and the handle is zeroed
			// so it cannot be freed twice.
			if (renderCounter != 0)
			{
				RemoveMixerMainSource(renderCounter);
				PlayerHelper.FreeStream(renderCounter);
				renderCounter = 0;
			}
			#endregion

			// Mute is lifted except for live URL streams that are not downloads.
			if (currentMedia.IsURL == false || currentMedia.IsDownload)
				Mute = false;
			// The media tempo is zeroed before SetTempo applies the tempo the media reports for
			// the current position.
			currentMedia.Tempo = 0f;
			SetTempo(currentMedia.GetTempo(TrackPositionSeconds), TempoMode == TempoModeType.CDJ_MT); // master
			SetPitch(0);
			currentMedia.Gain = 1;
			UpdateReplayGainFactor(false);

			#region metadata
			currentMedia.RemoveMetaDataFile();
			if (currentMedia.TAGs != null)
				currentMedia.TAGs.proppfrexx = string.Empty;
			#endregion

			// The single | evaluates both sides. The deck goes back to cue-in when there is no
			// next sync time or when it sat at cue-in on entry; otherwise, while paused, assigning
			// TrackPosition to itself runs the setter again with the current value.
			if (this.nextSyncTime <= 0 | bCueIn)
			{
				SetCuePosition(CueInPosition);
				if (IsPlayingPaused)
					TrackPosition = CuePointCurrent;
			}
			else if (IsPlayingPaused)
			{
				TrackPosition = TrackPosition;
			}
			this.MetaSaveType = SaveMetaDataType.SAVE_ALL;
		}

		/// <summary>
		/// Takes an already loaded waveform for file-based media; URL and embedded media are
		/// skipped. Selection and drag state are cleared to -1 and the view spans the whole track.
		/// displayMode values 0 to 3 choose the drawing style; other values keep stereo.
		/// </summary>
		private void AttachWaveForm(Un4seen.Bass.Misc.WaveForm loadedWaveForm)
		{
			if (currentMedia == null || currentMedia.IsURL || currentMedia.IsEmbeddedType) return;

			isSeeking = true;
			selectedCue = -1;
			selectionStart = -1;
			dragIndex = -1;

			isScrubbing = false;

			windowSeconds = TrackLengthSeconds;
			syncPosition = cueStart;

			waveForm = loadedWaveForm;

			this.waveForm.ColorBackground = coverPicture.BackColor;
			this.waveForm.ColorLeft = Color.DimGray;
			this.waveForm.ColorLeft2 = Color.DarkGray;
			this.waveForm.ColorLeftEnvelope = Color.DarkGray;
			this.waveForm.ColorRight = Color.DimGray;
			this.waveForm.ColorRight2 = Color.DarkGray;
			this.waveForm.ColorRightEnvelope = Color.DarkGray;
			this.waveForm.ColorMarker = Color.Gold;
			this.waveForm.ColorBeat = Color.LightSkyBlue;
			this.waveForm.ColorVolume = Color.White;
			this.waveForm.DrawGradient = true;
			this.waveForm.DrawEnvelope = false;
			this.waveForm.DrawCenterLine = false;
			this.waveForm.DrawWaveForm = WaveForm.WAVEFORMDRAWTYPE.Stereo;
			switch (displayMode)
			{
				case 0:
					this.waveForm.DrawWaveForm = WaveForm.WAVEFORMDRAWTYPE.Stereo;
					break;
				case 1:
					this.waveForm.DrawWaveForm = WaveForm.WAVEFORMDRAWTYPE.Mono;
					break;
				case 2:
					this.waveForm.DrawWaveForm = WaveForm.WAVEFORMDRAWTYPE.HalfMono;
					this.waveForm.DrawEnvelope = true;
					this.waveForm.ColorLeft = Color.DimGray;
					this.waveForm.ColorLeft2 = Color.DarkGray;
					this.waveForm.ColorLeftEnvelope = Color.DarkGray;
					this.waveForm.ColorRight = Color.DimGray;
					this.waveForm.ColorRight2 = Color.DarkGray;
					this.waveForm.ColorRightEnvelope = Color.Silver;
					break;
				case 3:
					this.waveForm.DrawWaveForm = WaveForm.WAVEFORMDRAWTYPE.HalfMonoFlipped;
					break;
			}
			this.waveForm.DrawMarker = WaveForm.MARKERDRAWTYPE.Line | WaveForm.MARKERDRAWTYPE.Name | WaveForm.MARKERDRAWTYPE.NameBoxOutlined;
			this.waveForm.MarkerLength = 0.75f;
			this.waveForm.DrawBeat = WaveForm.BEATDRAWTYPE.None;
			this.waveForm.BeatLength = 0.15f;
			this.waveForm.BeatWidth = 2;
			this.waveForm.DrawVolume = autoCalcEnabled ? WaveForm.VOLUMEDRAWTYPE.Solid : WaveForm.VOLUMEDRAWTYPE.None;

			if (InvokeRequired)
				try
				{
					BeginInvoke(new MethodInvoker(HideInfoLabel));
				}
				catch { }
			else if (IsHandleCreated)
				this.infoLabel.Visible = false;


			#region Optimized ACPD/TS mixing points
			// Cue detection is queued when the media asks for recalculation, or when automatic
			// detection is enabled, not suppressed for this media, and no cue-in, cue-out or next
			// position is set.
			if ((currentMedia.ShouldRecalcACDP) || ((AppRuntime.Config.ACPD_Player && !currentMedia.ShouldSuppressACPD) && (IsCueInPositionSet == false && IsCueOutPositionSet == false && IsNextPositionSet == false)))
			{
				// The type filter lists entry types to skip. Detection runs when the filter is
				// null or does not contain the media's EntryType name; a recalculation request
				// bypasses the filter.
				if (currentMedia.ShouldRecalcACDP || AppRuntime.Config.ACPD_TracktypeFilter == null ||
					Array.Exists<string>(AppRuntime.Config.ACPD_TracktypeFilter, currentMedia.EntryType.ToString().Equals) == false)
				{
					ThreadPool.QueueUserWorkItem(new WaitCallback(DetectCuePoints), true);
				}
			}
			#endregion
			
			RenderWaveBackground();
		}

		/// <summary>
		/// Builds the waveform for the current media, or shows an info label when no waveform is
		/// drawn. Through calcReplayGain it asks for replay gain during rendering and sets it to
		/// false once rendering has started. Only audio files, embedded media with a collection,
		/// and embedded playlists are handled.
		/// </summary>
		private void LoadWaveForm(ref bool calcReplayGain)
		{
			if (currentMedia == null ||
				currentMedia.IsAudioFile == false && (currentMedia.IsEmbeddedType == false || currentMedia.MediaCollection == null) && currentMedia.IsEmbeddedPlaylist == false)
				return;

			isSeeking = false;
			selectedCue = -1;
			selectionStart = -1;
			dragIndex = -1;

			this.isScrubbing = false;

			windowSeconds = TrackLengthSeconds;
			syncPosition = cueStart;

			#region create waveform and thumbnail

			// No waveform is made in display mode 4, for tracks longer than the configured limit,
			// for CD streams, or for URLs.
			if (this.displayMode == 4 || TrackLengthSeconds > AppRuntime.Config.PLAYER_WaveFormLimit
				|| channelInfo.ctype == BASSChannelType.BASS_CTYPE_STREAM_CD || currentMedia.IsURL)
			{
                #region wave hidden or too long track
                // URL media with cueStart above 0, and CD streams, queue detection from the
                // waveform path. The only exception is a download whose detection is suppressed.
                if ((currentMedia.IsURL && cueStart > 0) || channelInfo.ctype == BASSChannelType.BASS_CTYPE_STREAM_CD)
				{
					if (!currentMedia.IsDownload || !currentMedia.ShouldSuppressACPD)
					{
						ThreadPool.QueueUserWorkItem(new WaitCallback(DetectCuePoints), true);
					}
				}
				else if (AppRuntime.Config.ACPD_Player && !currentMedia.ShouldSuppressACPD &&
						(IsCueInPositionSet == false && IsCueOutPositionSet == false && IsNextPositionSet == false) || currentMedia.ShouldRecalcACDP)
				{

                    if (currentMedia.ShouldRecalcACDP || AppRuntime.Config.ACPD_TracktypeFilter == null ||
                        Array.Exists<string>(AppRuntime.Config.ACPD_TracktypeFilter, currentMedia.EntryType.ToString().Equals) == false)
                    {
                        ThreadPool.QueueUserWorkItem(new WaitCallback(DetectCuePoints), false);
                    }
                }
                if (InvokeRequired)
                {
                    try
                    {
                        BeginInvoke(new MethodInvoker(UpdateInfoLabel));
                    }
                    catch { }
                }
                else if (IsHandleCreated)
                {
                    if (currentMedia.EffectiveDuration > TimeSpan.Zero)
                        infoLabel.Text = string.Format(StringTable.J2s(65714), Utils.FixTimespan(currentMedia.EffectiveDuration.TotalSeconds, StringTable.J2s(65752)), currentMedia.Filename);
                    else
                        infoLabel.Text = currentMedia.Filename;
                    this.infoLabel.Visible = true;
                }
                #endregion
            }
			else
			{
				// Frames are 0.003 seconds long, and OnWaveFormProgress receives progress and the
				// final finished call.
				waveForm = new WaveForm(currentMedia.EffectiveFilename, new WAVEFORMPROC(OnWaveFormProgress), this);
				this.waveForm.PreScan = AppRuntime.Config.NoPrescan == false;
				this.waveForm.FrameResolution = 0.003f;
				this.waveForm.UseSimpleScan = AppRuntime.Config.PLAYER_SimpleWaveForm;
				this.waveForm.CallbackFrequency = 180000;
				this.waveForm.DetectBeats = AppRuntime.Config.AUDIO_DetectBeats;


				this.waveForm.ColorBackground = coverPicture.BackColor;
				this.waveForm.ColorLeft = Color.DimGray;
				this.waveForm.ColorLeft2 = Color.DarkGray;
				this.waveForm.ColorLeftEnvelope = Color.DarkGray;
				this.waveForm.ColorRight = Color.DimGray;
				this.waveForm.ColorRight2 = Color.DarkGray;
				this.waveForm.ColorRightEnvelope = Color.DarkGray;
				this.waveForm.ColorMarker = Color.Gold;
				this.waveForm.ColorBeat = Color.LightSkyBlue;
				this.waveForm.ColorVolume = Color.White;
				this.waveForm.DrawGradient = true;
				this.waveForm.DrawEnvelope = false;
				this.waveForm.DrawCenterLine = false;
				this.waveForm.DrawWaveForm = WaveForm.WAVEFORMDRAWTYPE.Stereo;
				// Unlike AttachWaveForm, the drawing style here follows the selected index of
				// deviceCombo.
				switch (deviceCombo.SelectedIndex)
				{
					case 0:
						this.waveForm.DrawWaveForm = WaveForm.WAVEFORMDRAWTYPE.Stereo;
						break;
					case 1:
						this.waveForm.DrawWaveForm = WaveForm.WAVEFORMDRAWTYPE.Mono;
						break;
					case 2:
						this.waveForm.DrawWaveForm = WaveForm.WAVEFORMDRAWTYPE.HalfMono;
						this.waveForm.DrawEnvelope = true;
						this.waveForm.ColorLeft = Color.DimGray;
						this.waveForm.ColorLeft2 = Color.DarkGray;
						this.waveForm.ColorLeftEnvelope = Color.DarkGray;
						this.waveForm.ColorRight = Color.DimGray;
						this.waveForm.ColorRight2 = Color.DarkGray;
						this.waveForm.ColorRightEnvelope = Color.Silver;
						break;
					case 3:
						this.waveForm.DrawWaveForm = WaveForm.WAVEFORMDRAWTYPE.HalfMonoFlipped;
						break;
				}
				this.waveForm.DrawMarker = WaveForm.MARKERDRAWTYPE.Line | WaveForm.MARKERDRAWTYPE.Name | WaveForm.MARKERDRAWTYPE.NameBoxOutlined;
				this.waveForm.MarkerFont = new System.Drawing.Font(StringTable.J2s(65768), 7.5f, FontStyle.Bold);
				this.waveForm.MarkerLength = 0.75f;
				this.waveForm.DrawBeat = WaveForm.BEATDRAWTYPE.None;
				this.waveForm.BeatLength = 0.15f;
				this.waveForm.BeatWidth = 2;
				this.waveForm.DrawVolume = autoCalcEnabled ? WaveForm.VOLUMEDRAWTYPE.Solid : WaveForm.VOLUMEDRAWTYPE.None;

				this.waveForm.CalcReplayGain = calcReplayGain;

				if (InvokeRequired)
				{
					try
					{
						BeginInvoke(new MethodInvoker(ShowInfoLabel));
					}
					catch { }
				}
				else if (IsHandleCreated)
					this.infoLabel.Visible = true;

				try
				{
					// A cache that loads successfully replaces rendering: markers are cleared, the
					// waveform is synced to the channel and detection may be queued.
					// calcReplayGain is left unchanged.
					bool bLoadDataFromFile = TryLoadCachedWaveForm(); // get wavedata
					if (bLoadDataFromFile)
					{
						this.waveForm.ClearAllMarker();

						if (InvokeRequired)
						{
							try
							{
								BeginInvoke(new MethodInvoker(HideTrackInfo));
							}
							catch { }
						}
						else if (IsHandleCreated)
							this.infoLabel.Visible = false;


						waveForm.SyncPlayback(ChannelHandle);

						isResetting = true;
					
						#region Optimized ACPD/TS mixing points
						if ((currentMedia.ShouldRecalcACDP) || ((AppRuntime.Config.ACPD_Player && !currentMedia.ShouldSuppressACPD) && (IsCueInPositionSet == false && IsCueOutPositionSet == false && IsNextPositionSet == false)))
						{
							if (currentMedia.ShouldRecalcACDP || AppRuntime.Config.ACPD_TracktypeFilter == null ||
								Array.Exists<string>(AppRuntime.Config.ACPD_TracktypeFilter, currentMedia.EntryType.ToString().Equals) == false)
							{
								ThreadPool.QueueUserWorkItem(new WaitCallback(DetectCuePoints), true);
							}
						}
						#endregion
						this.waveForm.DrawVolume = autoCalcEnabled ? WaveForm.VOLUMEDRAWTYPE.Solid : WaveForm.VOLUMEDRAWTYPE.None;
						isResetting = false;
						RenderWaveBackground();
					}
					else // else create from file
					{
						bool bLoaded = true;

						// Render sources are tried in order: the pinned in-memory buffer, then an
						// embedded wave source stream (needs a handle and an offset above 0), then
						// the file. RenderStart's first argument runs the scan in the background.
						if (gcHandle.IsAllocated && waveForm.RenderStart(true, AppRuntime.Config.DecodeUse32Bit ? BASSFlag.BASS_SAMPLE_FLOAT : 0, gcHandle.AddrOfPinnedObject(), ((byte[])gcHandle.Target).Length))
						{
							calcReplayGain = false;
						}
						else if ((currentMedia.IsEmbeddedType && currentMedia.MediaCollection != null) || currentMedia.IsEmbeddedPlaylist)
						{
							DateTime localtime = DateTime.Now;
							long offset = 0;
							int fileStream = PlayerHelper.CreateWaveSourceStream(currentMedia, localtime, ref offset,
								cueInArmed, this.mixer.pIi.OutputFrequency);
							if (fileStream != 0 && offset > 0 && waveForm.RenderStart(fileStream, true, true, offset))
								calcReplayGain = false;
							else
								bLoaded = false;
						}
						else
						{
							if (this.waveForm.RenderStart(true, AppRuntime.Config.DecodeUse32Bit ? BASSFlag.BASS_SAMPLE_FLOAT : 0))
							{
								calcReplayGain = false;
							}
							else
							{
								bLoaded = false;
							}
						}
						// On failure a placeholder text is shown, and the waveform is reset and
						// set to null so later code sees none.
						if (bLoaded == false)
						{
							if (this.InvokeRequired)
							{
								try
								{
									this.BeginInvoke(new MethodInvoker(this.SetInfoLabelPlaceholder));
								}
								catch { }
							}
							else if (this.IsHandleCreated)
								this.infoLabel.Text = StringTable.J2s(65782);
							waveForm.Reset();
							waveForm = null;
						}
					}
				}
				catch (Exception ex)
				{
					if (this.InvokeRequired)
					{
						BeginInvoke(new MethodInvoker(() =>
						{
							infoLabel.Text = StringTable.J2s(65832) + ex.Message;
						}));
					}
					else
					{
						infoLabel.Text = StringTable.J2s(65832) + ex.Message;
					}
					// Any exception shows a prefixed message with its text and drops the waveform
					// in the same way.
					waveForm.Reset();
					waveForm = null;
				}
			}
			#endregion
		}

		/// <summary>
		/// The cache file is the media filename plus a fixed suffix. It is used only when the audio
		/// was modified at most 30 minutes after the cache was written: with the cache written at
		/// time T, an edit at T+20 minutes still loads it, an edit at T+45 minutes does not.
		/// </summary>
		private bool TryLoadCachedWaveForm()
		{
			bool result = false;
			string text = currentMedia.Filename + StringTable.J2s(65884);
			if (File.Exists(text))
			{
				FileInfo fileInfo = new FileInfo(currentMedia.Filename);
				FileInfo fileInfo2 = new FileInfo(text);
				if (fileInfo.LastWriteTime <= fileInfo2.LastWriteTime.AddMinutes(30.0))
				{
					result = waveForm.WaveFormLoadFromFile(text, true);
				}
			}
			return result;
		}

		/// <summary>
		/// Render progress callback. The background is redrawn on every call; the remaining steps
		/// run only on the finished call while a waveform exists, and isResetting is cleared in
		/// finally even if a step throws.
		/// </summary>
		private void OnWaveFormProgress(int framesDone, int framesTotal, System.TimeSpan elapsedTime, bool finished)
		{
			if (finished && this.waveForm != null)
			{
				try
				{
					isResetting = true;

					this.infoLabel.Visible = false;

					this.waveForm.SyncPlayback(ChannelHandle);

					if (currentMedia != null && this.waveForm.CalcReplayGain)
					{
						// Replay gain is kept only at -60 dB or above and stored as a linear
						// level, so -6 dB gives about 0.5. The peak is kept only strictly between
						// 0 and 2.
						if (this.waveForm.ReplayGain >= -60f)
						{
							currentMedia.ReplayGain = (float)Utils.DBToLevel((double)this.waveForm.ReplayGain, 1.0);
						}
						if (this.waveForm.ReplayGainPeak > 0f && this.waveForm.ReplayGainPeak < 2f)
						{
							currentMedia.ReplayGainPeak = this.waveForm.ReplayGainPeak;
						}
						// The flag is switched off so the gain is not taken again, and the replay
						// gain tag is marked for saving only when a valid gain exists.
						this.waveForm.CalcReplayGain = false;
						UpdateReplayGainFactor(true);
						if (this.waveForm.ReplayGain >= -60f && currentMedia.TAGs != null)
							MetaSaveType |= SaveMetaDataType.SAVE_REPLAYGAIN;
					}
					this.waveForm.DrawVolume = autoCalcEnabled ? WaveForm.VOLUMEDRAWTYPE.Solid : WaveForm.VOLUMEDRAWTYPE.None;

					#region Optimized ACPD/TS mixing points
					// A null media also passes this test; DetectCuePoints then returns straight
					// away.
					if ((AppRuntime.Config.ACPD_Player && (currentMedia != null && currentMedia.ShouldSuppressACPD == false) &&
						(IsCueInPositionSet == false && IsCueOutPositionSet == false && IsNextPositionSet == false)) || currentMedia == null || currentMedia.ShouldRecalcACDP)
					{
						if (currentMedia == null || currentMedia.ShouldRecalcACDP || AppRuntime.Config.ACPD_TracktypeFilter == null ||
							Array.Exists<string>(AppRuntime.Config.ACPD_TracktypeFilter, currentMedia.EntryType.ToString().Equals) == false)
						{
							ThreadPool.QueueUserWorkItem(new WaitCallback(DetectCuePoints), true);
						}
					}
					#endregion

					#region Save WaveData
					if (AppRuntime.Config.SaveWaveForm && currentMedia != null)
					{
						// Saving runs on a task so the callback returns without waiting.
						Task.Run(() => SaveWaveFormAfterDelay());
					}

					#endregion

				}
				finally
				{
					isResetting = false;
				}
			}
			RenderWaveBackground();
		}


		/// <summary>
		/// Thread-pool worker. State true detects from the waveform data; false decodes a separate
		/// float stream from the pinned buffer or from the file at 44100 Hz and frees it
		/// afterwards. Nothing happens while cue-in is armed or with no media.
		/// </summary>
		void DetectCuePoints(object state)
		{
			if (cueInArmed || currentMedia == null) return;

			isPausing = true;

			try
			{
                // Taken before detection, so repositioning depends on whether the next sync time
                // was at cue-in when detection began.
                bool forceReposition = nextSyncTime == CueInPosition;

				bool bCalcurlandom = (bool)state;
				if (bCalcurlandom)
				{
					PlayerHelper.AutomaticCuePointDetection(currentMedia, this.waveForm, 0, null);
				}
				else
				{
					int num = 0;
					if (this.gcHandle.IsAllocated)
					{
						num = Bass.BASS_StreamCreateFile(this.gcHandle.AddrOfPinnedObject(), 0L, (long)((byte[])this.gcHandle.Target).Length, BASSFlag.BASS_STREAM_DECODE | BASSFlag.BASS_SAMPLE_FLOAT | (AppRuntime.Config.NoPrescan ? 0 : BASSFlag.BASS_STREAM_PRESCAN));
					}
					else
					{
						num = PlayerHelper.CreateSourceStream(currentMedia.EffectiveFilename, true, 44100);
					}
					PlayerHelper.AutomaticCuePointDetection(currentMedia, this.waveForm, num, null);
					if (num != 0)
					{
						Bass.BASS_StreamFree(num);
					}
				}
				// Results on the media are in seconds, with -1 or double.MaxValue meaning unset.
				// They are converted to bytes of ChannelHandle or the position is cleared, and
				// this runs on the UI thread.
				MethodInvoker applyCuePoints = () =>
				{
					#region Adjust CuePositions
					isResetting = true;
					isFadeIn = false;

					// Checked again because the armed state can change before the queued delegate
					// runs.
					if (cueInArmed == false)
					{
						if (currentMedia.CueIn != -1)
							CueInPosition = Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, currentMedia.CueIn);
						else
							CueInPositionClear();
						if (currentMedia.FullLevel != -1)
							FullLevelPosition = Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, currentMedia.FullLevel);
						else
							FullLevelPositionClear();
						if (currentMedia.FadeOut != double.MaxValue)
							FadeOutPosition = Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, currentMedia.FadeOut);
						else
							FadeOutPositionClear();
						if (currentMedia.Next != double.MaxValue)
							NextPosition = Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, currentMedia.Next);
						else
							NextPositionClear();
						if (currentMedia.CueOut != double.MaxValue)
							CueOutPosition = Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, currentMedia.CueOut);
						else
							CueOutPositionClear();
					}
					isFadeIn = true;
					isResetting = false;
					RenderWaveBackground();
					#endregion
					#region Set TrackPosition
					UpdateVolumeEnvelopeFx(true, true);
					// Same repositioning rule as at the end of ResetTrack.
					if (this.nextSyncTime <= 0 | forceReposition)
					{
						SetCuePosition(CueInPosition);
						if (IsPlayingPaused)
							TrackPosition = CuePointCurrent;
					}
					else if (IsPlayingPaused)
					{
						TrackPosition = TrackPosition;
					}
					#endregion
				};
				// The update is queued with BeginInvoke; when no invoke is needed but the handle
				// does not exist, it is skipped.
				if (InvokeRequired)
				{
					try
					{
						BeginInvoke(applyCuePoints);
					}
					catch { }
				}
				else if (IsHandleCreated)
				{
					applyCuePoints();
				}
			}
			catch { }
			// Reached even after an exception, because the catch swallows it, so isPausing is
			// always cleared and metadata is marked for saving.
			this.isPausing = false;

			MetaSaveType |= SaveMetaDataType.SAVE_METADATA;
		}
	}
}
