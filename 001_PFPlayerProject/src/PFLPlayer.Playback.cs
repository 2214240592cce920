/*
 * Loads a media entry into BASS streams, plugs them into the mixer, turns its cue points and
 * volume points from seconds into byte positions, runs play, pause and stop, drives the level
 * meters from a timer, and tears everything down again to an empty display. Start runs on the UI
 * thread, picks the cue point set, sets isStopping as a busy flag and hands the rest to a
 * background task. LoadSourceStreams creates the source stream and any looping sound bed.
 * BeginPlayback adds the stream to the mixer, registers the track-end sync, loads or attaches the
 * waveform and posts cueing back to the UI. ReleaseStreams undoes this, and ResetUiState clears
 * the controls and markers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Serialization;

using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using Un4seen.Bass;
using Un4seen.Bass.AddOn.Mix;
using Un4seen.Bass.AddOn.Fx;
using Un4seen.Bass.AddOn.Tags;
using Un4seen.Bass.Misc;
using AppRuntime = Audio.Runtime.AppRuntime;
using StringTable = Localization.StringTable;
namespace ProppFrexx
{
	public partial class PFLPlayer : XtraForm
	{
		/// <summary>
		/// Locks cueIndexes so other users of the list never see it half changed. Walks backwards
		/// so removing an entry never shifts an entry still to be visited. A handle for which BASS
		/// returns no channel info is treated as dead: it is detached from the mixer, freed and
		/// dropped.
		/// </summary>
		private void RemoveStaleStreams()
		{
			lock (cueIndexes)
			{
				for (int i = cueIndexes.Count - 1; i >= 0; i--)
				{
					int num = cueIndexes[i];
					if (Bass.BASS_ChannelGetInfo(num) == null)
					{
						BassMix.BASS_Mixer_ChannelRemove(num);
						PlayerHelper.FreeStream(num);
						cueIndexes.Remove(num);
					}
				}
			}
		}
		/// <summary>
		/// Ignored while a stop or pause is still in progress. With no media it frees the streams
		/// and resets the display. For an audio file it frees the old source, records the hook-cue
		/// mode in effect and calls Start. fromHook is passed as Start's fromStart argument. Other
		/// media types get no further handling here.
		/// </summary>
		private void PrepareTrack(bool fromHook)
		{
			if (isStopping || isPausing)
			{
				return;
			}
			loopStart = DateTime.Now;
			// Teardown errors are swallowed so that the flags and the display are still reset.
			if (currentMedia == null)
			{
				try
				{
					ReleaseStreams();
				}
				catch
				{
				}
				currentMedia = null;
				isStopping = false;
				isPausing = false;
				ResetUiState();
				return;
			}
			if (currentMedia.IsAudioFile)
			{
				if (HasSource)
				{
					ReleaseStreams();
				}
				isPlayingCue = currentMedia.UseHookCuePoints;
				Start(null, fromHook, autoStart);
			}
		}
		/// <summary>
		/// Marshals itself to the UI thread with BeginInvoke, so a caller on another thread does
		/// not wait. It is a no-op until a channel exists.
		/// </summary>
		public void AssignTrackData(MediaEntry entry)
		{
			if (base.InvokeRequired)
			{
				try
				{
					base.BeginInvoke(new Action<MediaEntry>(AssignTrackData), entry);
				}
				catch
				{
				}
				return;
			}
			if (entry != null && ChannelHandle != 0)
			{
				// isResetting stays true and fade-in stays off while every marker and volume point
				// is rebuilt. Both are restored before the envelope effect is applied once at the
				// end.
				isResetting = true;
				isFadeIn = false;
				// Start-side markers use -1 and end-side markers use double.MaxValue as "not set".
				// A set value is converted from seconds to bytes on the current channel. An unset
				// value clears the marker.
				if (cuePoint.CueIn != -1.0)
				{
					CueInPosition = Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, cuePoint.CueIn);
				}
				else
				{
					CueInPositionClear();
				}
				if (cuePoint.FullLevel != -1.0)
				{
					FullLevelPosition = Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, cuePoint.FullLevel);
				}
				else
				{
					FullLevelPositionClear();
				}
				if (cuePoint.Ramp != -1.0)
				{
					RampPosition = Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, cuePoint.Ramp);
				}
				else
				{
					RampPositionClear();
				}
				if (cuePoint.Ramp2 != -1.0)
				{
					Ramp2Position = Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, cuePoint.Ramp2);
				}
				else
				{
					Ramp2PositionClear();
				}
				if (cuePoint.Outro != double.MaxValue)
				{
					OutroPosition = Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, cuePoint.Outro);
				}
				else
				{
					OutroPositionClear();
				}
				if (cuePoint.FadeOut != double.MaxValue)
				{
					FadeOutPosition = Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, cuePoint.FadeOut);
				}
				else
				{
					FadeOutPositionClear();
				}
				if (cuePoint.Next != double.MaxValue)
				{
					NextPosition = Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, cuePoint.Next);
				}
				else
				{
					NextPositionClear();
				}
				if (cuePoint.CueOut != double.MaxValue)
				{
					CueOutPosition = Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, cuePoint.CueOut);
				}
				else
				{
					CueOutPositionClear();
				}
				// Each volume point is snapped to a position the channel can use, converted back
				// to seconds, and written back into the entry if it moved. For example, 12.3456 s
				// may come back as 12.3455 s. A position of double.MaxValue maps to long.MaxValue,
				// the end of the track. Removing at the same byte position before adding replaces
				// any existing point there rather than duplicating it. A failure on one point
				// skips only that point.
				long num = -1L;
				int volumePointCount = entry.GetVolumePointCount(cueInArmed);
				for (int i = 0; i < volumePointCount; i++)
				{
					try
					{
						VolumePoint volumePoint = entry.GetVolumePoint(i, cueInArmed);
						if (volumePoint == null)
						{
							continue;
						}
						if (volumePoint.Position == double.MaxValue)
						{
							num = long.MaxValue;
						}
						else
						{
							num = Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, volumePoint.Position);
							double num2 = Bass.BASS_ChannelBytes2Seconds(ChannelHandle, PlayerHelper.AdjustPosition(ChannelHandle, num));
							if (volumePoint.Position != num2)
							{
								volumePoint.Position = num2;
							}
						}
						RemoveVolumePointAt(num, true);
						AddVolumePointAt(num, volumePoint.Level, true);
					}
					catch
					{
					}
				}
				// Red styling on the next button shows that the hook cue point set is armed.
				// Otherwise the default blue-on-black styling is used.
				if (cueInArmed)
				{
					glassNextButton.GlowColor = Color.Tomato;
					glassNextButton.BackColor = Color.Red;
					glassNextButton.ShineColor = Color.WhiteSmoke;
				}
				else
				{
					glassNextButton.GlowColor = Color.FromArgb(141, 189, 255);
					glassNextButton.BackColor = Color.Black;
					glassNextButton.ShineColor = Color.LightGray;
				}
				isFadeIn = true;
				isResetting = false;
				UpdateVolumeEnvelopeFx(true, true);
				// The background is redrawn only when a waveform has already been rendered, so the
				// new markers show up on it.
				if (waveForm != null && waveForm.IsRendered)
				{
					RenderWaveBackground();
				}
			}
		}
		/// <summary>
		/// When automatic calculation is off, this returns full level 1 with duration 0 and next
		/// level 1. When calculation is on but nothing is loaded, it returns 1 and leaves the ref
		/// values untouched. Otherwise the media entry computes the level over the track length,
		/// reading the curve in reverse when PlayDirection is -1.
		/// </summary>
		public float GetEffectiveVolumeLevel(double position, ref double duration, ref float nextLevel)
		{
			float result = 1f;
			if (!autoCalcEnabled)
			{
				duration = 0.0;
				nextLevel = 1f;
			}
			else if (currentMedia != null && HasSource)
			{
				result = currentMedia.GetVolumeLevel(position, TrackLengthSeconds, false, (int)PlayDirection == -1, ref duration, ref nextLevel);
			}
			return result;
		}
		/// <summary>
		/// Byte-position variant. It converts bytes to seconds and returns the duration in whole
		/// milliseconds, truncated: 1.2349 s becomes 1234.
		/// </summary>
		public float GetEffectiveVolumeLevel(long position, ref int duration, ref float nextLevel)
		{
			double duration2 = 0.0;
			float result = GetEffectiveVolumeLevel(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, position), ref duration2, ref nextLevel);
			duration = (int)(duration2 * 1000.0);
			return result;
		}
		/// <summary>
		/// With nothing loaded, volumeCurveZeroLevel picks 0 instead of 1. The curve is always read
		/// forwards here.
		/// </summary>
		public float GetEffectiveVolumeLevel(long position, bool volumeCurveZeroLevel)
		{
			if (currentMedia == null || !HasSource)
			{
				if (!volumeCurveZeroLevel)
				{
					return 1f;
				}
				return 0f;
			}
			double duration = 0.0;
			float nextLevel = 0f;
			return currentMedia.GetVolumeLevel(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, position), TrackLengthSeconds, volumeCurveZeroLevel, false, ref duration, ref nextLevel);
		}
		public void PFLStop()
		{
			// If the entry's hook-cue setting changed while it played, the user is asked whether
			// to keep the mode that was actually playing. Yes writes isPlayingCue back into the
			// entry's options flag.
			if (currentMedia != null && currentMedia.UseHookCuePoints != isPlayingCue)
			{
				string text = (isPlayingCue ? StringTable.J2s(8608) : StringTable.J2s(65172));
				string text2 = (currentMedia.UseHookCuePoints ? StringTable.J2s(8608) : StringTable.J2s(65172));
				if (XtraMessageBox.Show(this, StringTable.J2s(65188) + text2 + StringTable.J2s(65260) + text + StringTable.J2s(18252), StringTable.J2s(65340) + text + StringTable.J2s(65360), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					if (isPlayingCue)
					{
						currentMedia.Options |= MediaEntryOptions.UseHookCuePoints;
					}
					else
					{
						currentMedia.Options &= ~MediaEntryOptions.UseHookCuePoints;
					}
				}
			}
			try
			{
				ReleaseStreams();
			}
			catch
			{
			}
			currentMedia = null;
			isStopping = false;
			isPausing = false;
		}
		
		/// <summary>
		/// isRepeat keeps flash sequences from overlapping. Nothing happens before the window
		/// handle exists. The current header colour is captured as the flash colour, UseBackColor
		/// is switched on so colour changes show, and the sequence runs on a thread-pool task.
		/// </summary>
		public void SetBlink()
		{
			BackColorFlasher flasher = new BackColorFlasher();
			flasher.player = this;
			if (!base.IsHandleCreated || isRepeat)
			{
				return;
			}
			isRepeat = true;
			flasher.flashColor = headerLabel.Appearance.BackColor;
			headerLabel.Appearance.Options.UseBackColor = true;
			Task.Run(new Action(flasher.RunFlashSequence));
		}
		/// <summary>
		/// Reads the level meter effect's values. Slots 0 and 1 feed the meters' peak values and
		/// slots 2 and 3 their RMS values. If the effect cannot be read, all four are zeroed.
		/// </summary>
		public void UpdatePLM()
		{
			if (Bass.BASS_FXGetParameters(fxChannelHandle, plmEffect))
			{
				// While both peaks read zero, the last shown peaks are halved on each call, so the
				// meter decays instead of dropping: 0.8, 0.4, 0.2 and so on.
				if (plmEffect.fPeak[0] != 0f || plmEffect.fPeak[1] != 0f)
				{
					spectrumBuffer[0] = plmEffect.fPeak[0];
					spectrumBuffer[1] = plmEffect.fPeak[1];
				}
				else
				{
					if (spectrumBuffer[0] > 0f)
					{
						spectrumBuffer[0] /= 2f;
					}
					else if (spectrumBuffer[0] < 0.0005f)
					{
						spectrumBuffer[0] = 0f;
					}
					if (spectrumBuffer[1] > 0f)
					{
						spectrumBuffer[1] /= 2f;
					}
					else if (spectrumBuffer[1] < 0.0005f)
					{
						spectrumBuffer[1] = 0f;
					}
				}
				spectrumBuffer[2] = plmEffect.fPeak[2];
				spectrumBuffer[3] = plmEffect.fPeak[3];
			}
			else
			{
				spectrumBuffer[0] = 0f;
				spectrumBuffer[1] = 0f;
				spectrumBuffer[2] = 0f;
				spectrumBuffer[3] = 0f;
			}
			// Scales to the meters' 0 to 32768 range using leftLevel for all four slots. Slot 0
			// drives rightMeter and slot 1 drives leftMeter.
			spectrumIndices[0] = (int)(32768f * spectrumBuffer[0] * leftLevel);
			spectrumIndices[1] = (int)(32768f * spectrumBuffer[1] * leftLevel);
			spectrumIndices[2] = (int)(32768f * spectrumBuffer[2] * leftLevel);
			spectrumIndices[3] = (int)(32768f * spectrumBuffer[3] * leftLevel);
			rightMeter.Value = spectrumIndices[0];
			rightMeter.ValueRMS = spectrumIndices[2];
			leftMeter.Value = spectrumIndices[1];
			leftMeter.ValueRMS = spectrumIndices[3];
			// Above 32768 the level is past full scale and shows red. From 32022 upwards, about
			// 0.977 of full scale or roughly -0.2 dB, it shows orange. The colour is reset only
			// when it is not already transparent.
			if (spectrumIndices[0] > 32768)
			{
				channelsLabel.BackColor = Color.Red;
			}
			else if (spectrumIndices[0] >= 32022)
			{
				channelsLabel.BackColor = Color.Orange;
			}
			else if (channelsLabel.BackColor != Color.Transparent)
			{
				channelsLabel.BackColor = Color.Transparent;
			}
			if (spectrumIndices[1] > 32768)
			{
				bitrateLabel.BackColor = Color.Red;
			}
			else if (spectrumIndices[1] >= 32022)
			{
				bitrateLabel.BackColor = Color.Orange;
			}
			else if (bitrateLabel.BackColor != Color.Transparent)
			{
				bitrateLabel.BackColor = Color.Transparent;
			}
		}
		/// <summary>
		/// Timer handler. Without a source it only sets the status to empty. When paused it blanks
		/// the meters; otherwise it updates them and, unless cueing, the position display.
		/// </summary>
		private void OnPositionTick(object sender, EventArgs e)
		{
			if (!HasSource)
			{
				Status = PlayerStatus.Empty;
				return;
			}
			if (IsPlayingPaused)
			{
				rightMeter.Value = 0;
				leftMeter.Value = 0;
				channelsLabel.BackColor = Color.Transparent;
				bitrateLabel.BackColor = Color.Transparent;
			}
			else
			{
				UpdatePLM();
				if (!IsCurrentlyCueing)
				{
					RefreshPlaybackPosition(TrackPosition);
				}
			}
			// elapsedTicks is shared by two cadences. While cueing at a cursor, every third tick
			// jumps back to cueCursor, which repeats a short preview. With automatic BPM, every
			// 28th tick refreshes the BPM display. In any other state the counter is held at 0.
			if (IsCurrentlyCueing && cueCursor >= 0)
			{
				elapsedTicks++;
				if (elapsedTicks >= 3)
				{
					Bass.BASS_ChannelSetPosition(ChannelHandle, cueCursor);
					elapsedTicks = 0;
				}
			}
			else if (AutoCalcBPM)
			{
				elapsedTicks++;
				if (elapsedTicks >= 28)
				{
					UpdateBpmDisplay();
					elapsedTicks = 0;
				}
			}
			else
			{
				elapsedTicks = 0;
			}
		}
		/// <summary>
		/// Marshals itself to the UI thread with a synchronous Invoke. The arguments travel in a
		/// StartState for the background task.
		/// </summary>
		private void Start(WaveForm waveForm, bool fromStart, bool autoStart)
		{
			StartState state = new StartState();
			state.player = this;
			state.waveForm = waveForm;
			state.restartPlayback = fromStart;
			state.applyCue = autoStart;
			if (base.InvokeRequired)
			{
				try
				{
					Invoke(new Action<WaveForm, bool, bool>(Start), state.waveForm, state.restartPlayback, state.applyCue);
				}
				catch
				{
				}
				return;
			}
			// Any existing source is freed first. Without media or a mixer the method returns,
			// leaving the player empty.
			if (HasSource)
			{
				ReleaseStreams();
			}
			if (currentMedia == null || mixer == null)
			{
				return;
			}
			try
			{
				Status = PlayerStatus.Loading;
				if (currentMedia.ShouldClearAllCuePoints)
				{
					CueInPositionClear();
					FullLevelPositionClear();
					Ramp2PositionClear();
					RampPositionClear();
					OutroPositionClear();
					FadeOutPositionClear();
					NextPositionClear();
					CueOutPositionClear();
				}
				if (currentMedia.ShouldClearAllEventEntries)
				{
					currentMedia.ClearAllEventEntries(false);
				}
				if (currentMedia.ShouldClearAllVolumePoints)
				{
					currentMedia.ClearAllVolumePoints(currentMedia.UseHookCuePoints);
				}
				// cueInArmed is updated only for non-URL media; URLs keep the previous value. The
				// armed mode fetches the hook cue point set by its key, or a new empty one.
				// Otherwise the default set under the empty key is used, and that may be null
				// until LoadSourceStreams replaces it.
				if (!currentMedia.IsURL)
				{
					cueInArmed = currentMedia.UseHookCuePoints;
				}
				if (cueInArmed)
				{
					cuePoint = currentMedia.GetCuePoint(StringTable.J2s(8608));
					if (cuePoint == null)
					{
						cuePoint = new CuePoint();
					}
				}
				else
				{
					cuePoint = currentMedia.GetCuePoint(string.Empty);
				}
				// isStopping marks the player busy, so PrepareTrack ignores requests while
				// loading. It is cleared here only if setup throws, and otherwise by BeginPlayback
				// or ReleaseStreams.
				isStopping = true;
				Task.Run(new Action(state.LoadWaveFormSafely));
			}
			catch
			{
				isStopping = false;
			}
		}
		/// <summary>
		/// URLs are opened as network streams at 44100 Hz. Local files may be loaded into memory up
		/// to the configured limit, in which case gcHandle holds the pinned buffer. cueStart
		/// becomes the byte length for files. For URLs it comes from the known duration, or is -1
		/// when the duration is unknown.
		/// </summary>
		private long LoadSourceStreams()
		{
			long result = long.MaxValue;
			try
			{
				if (currentMedia.IsAudioFile)
				{
					if (currentMedia.IsURL)
					{
						positionCounter = PlayerHelper.CreateSourceStream(currentMedia.Filename, true, 44100);
					}
					else
					{
						positionCounter = PlayerHelper.CreateSourceStreamTryMemory(currentMedia.EffectiveFilename, ref gcHandle, AppRuntime.Config.AUDIO_LoadToMemoryLimitPlayer);
					}
					if (positionCounter != 0)
					{
						channelInfo = Bass.BASS_ChannelGetInfo(positionCounter);
						if (currentMedia.IsURL)
						{
							if (currentMedia.Duration > TimeSpan.Zero)
							{
								cueStart = Bass.BASS_ChannelSeconds2Bytes(positionCounter, currentMedia.Duration.TotalSeconds);
							}
							else
							{
								cueStart = -1L;
							}
							// A live URL stream reads its tags from the stream and its META block,
							// copies title, artist, album and genre into the entry, updates the
							// display through a synchronous Invoke and registers a metadata-update
							// sync. A downloaded URL only clears the positions.
							if (!currentMedia.IsDownload)
							{
								TagDisplayUpdater updater = new TagDisplayUpdater();
								updater.player = this;
								updater.tagInfo = new TAG_INFO(currentMedia.Filename);
								BassTags.BASS_TAG_GetFromURL(positionCounter, updater.tagInfo);
								updater.overwriteFromTags = updater.tagInfo.UpdateFromMETA(Bass.BASS_ChannelGetTags(positionCounter, BASSTag.BASS_TAG_META), TAGINFOEncoding.Utf8OrLatin1, true);
								if (currentMedia.TAGs == null)
								{
									currentMedia.TAGs = updater.tagInfo;
								}
								currentMedia.Title = updater.tagInfo.title;
								currentMedia.Artist = updater.tagInfo.artist;
								currentMedia.Album = updater.tagInfo.album;
								currentMedia.Genre = updater.tagInfo.genre;
								Invoke(new MethodInvoker(updater.ApplyTrackInfo));
								AddSyncEvent(new SyncEvent(-1L, SyncEventType.MetaUpdate, null));
							}
							else
							{
								Invoke(new MethodInvoker(ClearAllPositions));
							}
						}
						else
						{
							cueStart = Bass.BASS_ChannelGetLength(positionCounter);
						}
					}
				}
				if (positionCounter != 0)
				{
					// A local file's duration is always taken from the stream. Other media get one
					// only when the length is known (cueStart above 1) and none is stored yet.
					if (currentMedia.IsAudioFile && !currentMedia.IsURL)
					{
						currentMedia.Duration = TrackLengthTimeSpan;
					}
					else if (cueStart > 1 && currentMedia.Duration <= TimeSpan.Zero)
					{
						currentMedia.Duration = TrackLengthTimeSpan;
					}
					// Both branches point all three handles at the same stream. As a result, the
					// inequality checks in the release code skip the extra frees.
					if (currentMedia.IsEmbeddedType || currentMedia.IsURL)
					{
						streamHandle = (loadCount = positionCounter);
					}
					else
					{
						loadCount = positionCounter;
						streamHandle = loadCount;
					}
					if (loadCount != 0 && streamHandle != 0)
					{
						ChannelHandle = streamHandle;
						EventEntry eventEntry;
						if (currentMedia.IsAudioFile)
						{
							// Tags are re-read when missing, empty, lacking a playtime or flagged
							// for re-reading, but never for a live URL. The cue point set is then
							// picked again, and it is emptied when automatic calculation is off.
							if (currentMedia.TAGs == null || currentMedia.TAGs.NativeTagsCount == 0 || currentMedia.EffectivePlaytime <= TimeSpan.Zero || currentMedia.ShouldForceTAGReReading)
							{
								if (!currentMedia.IsURL || currentMedia.IsDownload)
								{
									currentMedia.GetTagInfo(true, positionCounter);
									if (cueInArmed)
									{
										cuePoint = currentMedia.GetCuePoint(StringTable.J2s(8608));
										if (cuePoint == null)
										{
											cuePoint = new CuePoint();
										}
									}
									else if (!autoCalcEnabled)
									{
										cuePoint = new CuePoint();
									}
									else
									{
										cuePoint = currentMedia.GetCuePoint(string.Empty);
									}
									// Copies a BPM of 1 or more into an empty tag. Otherwise it
									// fills a missing BPM from the tag, trying invariant culture
									// first and then the current culture, so "128,5" still parses
									// under a comma-decimal culture.
									if (currentMedia.BPM >= 1f && currentMedia.TAGs != null && string.IsNullOrEmpty(currentMedia.TAGs.bpm))
									{
										currentMedia.TAGs.bpm = currentMedia.BPM.ToString(StringTable.J2s(8648), CultureInfo.InvariantCulture);
									}
									else if (currentMedia.BPM < 1f && currentMedia.TAGs != null && !string.IsNullOrEmpty(currentMedia.TAGs.bpm))
									{
										float result2 = 0f;
										if (!float.TryParse(currentMedia.TAGs.bpm, NumberStyles.Float, CultureInfo.InvariantCulture, out result2))
										{
											float.TryParse(currentMedia.TAGs.bpm, out result2);
										}
										if (result2 > 0f)
										{
											currentMedia.BPM = result2;
										}
									}
								}
							}
						}
						if (cuePoint == null)
						{
							cuePoint = new CuePoint();
						}
						// Only markers that are set are converted. Unset ones keep whatever value
						// they already hold.
						if (cuePoint.CueIn != -1.0)
						{
							markerA = Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, cuePoint.CueIn);
						}
						if (cuePoint.FullLevel != -1.0)
						{
							markerB = Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, cuePoint.FullLevel);
						}
						if (cuePoint.FadeOut != double.MaxValue)
						{
							syncMaxPos = Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, cuePoint.FadeOut);
						}
						if (cuePoint.Next != double.MaxValue)
						{
							waveMinPos = Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, cuePoint.Next);
						}
						if (cuePoint.CueOut != double.MaxValue)
						{
							waveMaxPos = Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, cuePoint.CueOut);
						}
						// The event at -5.0 is treated as the sound bed. When it names a file, it
						// is opened at the mixer's output frequency, set to loop, given its gain
						// as volume and added to the mixer.
						eventEntry = currentMedia.GetEventEntry(-5.0);
						if (eventEntry != null && eventEntry.EventType == TrackEventType.SoundBed && eventEntry.Data is EventEntrySoundbed)
						{
							EventEntrySoundbed eventEntrySoundbed = (EventEntrySoundbed)eventEntry.Data;
							if (!string.IsNullOrEmpty(eventEntrySoundbed.Filename))
							{
								renderCounter = PlayerHelper.CreateSourceStream(eventEntrySoundbed.Filename, false, mixer.pIi.OutputFrequency);
								playbackRate = eventEntrySoundbed.Gain;
								if (renderCounter != 0)
								{
									Bass.BASS_ChannelFlags(renderCounter, BASSFlag.BASS_SAMPLE_LOOP, BASSFlag.BASS_SAMPLE_LOOP);
									Bass.BASS_ChannelSetAttribute(renderCounter, BASSAttribute.BASS_ATTRIB_VOL, playbackRate);
									AddMixerMainSource(renderCounter, true);
								}
							}
						}
					}
				}
			}
			catch
			{
				// Cleanup runs only if some handle is still zero. It unregisters syncs, frees the
				// sound bed and streams and releases the pinned buffer. If all three handles
				// exist, the error is swallowed and the streams are kept.
				if (positionCounter == 0 || loadCount == 0 || streamHandle == 0)
				{
					try
					{
						foreach (SyncEvent item in syncEvents.Values.ToArray())
						{
							UnregisterBassSync(item);
						}
					}
					catch
					{
					}
					syncEvents.Clear();
					fadeIndex = 0;
					if (renderCounter != 0)
					{
						try
						{
							RemoveMixerMainSource(renderCounter);
							PlayerHelper.FreeStream(renderCounter);
						}
						catch
						{
						}
						renderCounter = 0;
					}
					try
					{
						if (streamHandle != loadCount)
						{
							Bass.BASS_StreamFree(streamHandle);
						}
						if (loadCount != positionCounter)
						{
							Bass.BASS_StreamFree(loadCount);
						}
						PlayerHelper.FreeStream(positionCounter);
						if (gcHandle.IsAllocated)
						{
							gcHandle.Free();
						}
					}
					catch
					{
					}
					positionCounter = 0;
					loadCount = 0;
					streamHandle = 0;
				}
			}
			return result;
		}
		/// <summary>
		/// Without a stream or media, it clears isStopping and posts the empty state to the UI. If
		/// the mixer refuses the channel, the cue error state is posted instead.
		/// </summary>
		private void BeginPlayback(WaveForm waveForm, long cueInPos, bool fromStart, bool autoStart)
		{
			BeginState state = new BeginState();
			state.player = this;
			state.cueAtIn = fromStart;
			state.autoPlay = autoStart;
			try
			{
				loopEnd = DateTime.MaxValue;
				if (positionCounter == 0 || currentMedia == null)
				{
					isStopping = false;
					BeginInvoke(new MethodInvoker(state.ShowEmptyState));
					return;
				}
				if (AddMixerMainSource(ChannelHandle, true))
				{
					try
					{
						// Registers the track-end sync, sizes beatLength as defaultZoomSeconds
						// worth of bytes and starts syncPosition at cueStart.
						AddSyncEvent(new SyncEvent(-1L, SyncEventType.TrackEnd, null));
						beatLength = Bass.BASS_ChannelSeconds2Bytes(positionCounter, defaultZoomSeconds);
						syncPosition = cueStart;
						UpdateTickInterval();
						if (currentMedia.IsAudioFile || (currentMedia.IsEmbeddedType && currentMedia.MediaCollection != null) || currentMedia.IsEmbeddedPlaylist)
						{
							// ReplayGain is auto-calculated when enabled and the gain or peak is
							// missing. Otherwise a track gain above the shared configured maximum
							// raises it; for example, a maximum of 6 and a track gain of 8 give a
							// new maximum of 8. LoadWaveForm may change the flag, and only if it
							// is still set is peak analysis queued.
							bool newReplayGain = AppRuntime.Config.ReplayGainAutoCalc && (!TrackHasReplayGain || !TrackHasReplayGainPeak);
							if (!newReplayGain && TrackHasReplayGain && currentMedia.ReplayGain > AppRuntime.Config.ReplayGainMaximum)
							{
								AppRuntime.Config.ReplayGainMaximum = currentMedia.ReplayGain;
							}
							if (waveForm == null)
							{
								LoadWaveForm(ref newReplayGain);
							}
							else
							{
								AttachWaveForm(waveForm);
							}
							if (newReplayGain)
							{
								QueuePeakAnalysis();
							}
						}
						else
						{
							// Media without a waveform get cleared selection and drag state and a
							// view window covering the whole track.
							selectedCue = -1;
							selectionStart = -1L;
							dragIndex = -1;
							isScrubbing = false;
							windowSeconds = TrackLengthSeconds;
							syncPosition = cueStart;
						}
						if (this.waveForm != null)
						{
							this.waveForm.SyncPlayback(ChannelHandle);
						}
						// Cueing is posted to the UI thread asynchronously. Errors inside this
						// block are swallowed, and isStopping is cleared afterwards.
						BeginInvoke(new MethodInvoker(state.CueTrack));
					}
					catch
					{
					}
					isStopping = false;
				}
				else
				{
					isStopping = false;
					BeginInvoke(new MethodInvoker(state.ShowCueErrorState));
				}
			}
			catch (Exception ex)
			{
				ErrorDisplayUpdater errorUpdater = new ErrorDisplayUpdater();
				errorUpdater.owner = state;
				errorUpdater.exception = ex;
				isStopping = false;
				BeginInvoke(new MethodInvoker(errorUpdater.ShowFailure));
			}
		}
		/// <summary>
		/// The animation timer and any waveform rendering are stopped before the handles they read
		/// are freed. Syncs are unregistered from an array copy, so the loop does not iterate the
		/// dictionary itself.
		/// </summary>
		private void ReleaseStreams()
		{
			animationTimer.Enabled = false;
			if (waveForm != null && waveForm.IsRenderingInProgress)
			{
				waveForm.RenderStop();
			}
			try
			{
				foreach (SyncEvent item in syncEvents.Values.ToArray())
				{
					UnregisterBassSync(item);
				}
			}
			catch
			{
			}
			syncEvents.Clear();
			fadeIndex = 0;
			if (renderCounter != 0)
			{
				RemoveMixerMainSource(renderCounter);
				PlayerHelper.FreeStream(renderCounter);
				renderCounter = 0;
			}
			RemoveMixerOtherSources();
			RemoveMixerMainSource(ChannelHandle);
			ClearVolumeEnvelopeFx();
			// Each extra handle is freed only when it differs from the one below it, so a shared
			// handle is freed once.
			if (streamHandle != loadCount)
			{
				Bass.BASS_StreamFree(streamHandle);
			}
			if (loadCount != positionCounter)
			{
				Bass.BASS_StreamFree(loadCount);
			}
			PlayerHelper.FreeStream(positionCounter);

			if (gcHandle.IsAllocated)
			{
				gcHandle.Free();
			}
			positionCounter = 0;
			loadCount = 0;
			streamHandle = 0;
			ChannelHandle = 0;
			Status = PlayerStatus.Empty;
			isStopping = false;
			try
			{
				ResetUiState();
			}
			catch
			{
			}
		}
		/// <summary>
		/// Layout is suspended while dozens of controls reset, and ResumeLayout sits in finally so
		/// it also runs after an error. The waveform is not reset while a seek is in progress. All
		/// cue markers are cleared, and fade-in is re-enabled at the end.
		/// </summary>
		private void ResetUiState()
		{
			try
			{
				SuspendLayout();
				isFadeIn = false;
				Status = PlayerStatus.Empty;
				cueInArmed = false;
				glassNextButton.GlowColor = Color.FromArgb(141, 189, 255);
				glassNextButton.BackColor = Color.Black;
				glassNextButton.ShineColor = Color.LightGray;
				cuePoint = new CuePoint();
				if (waveForm != null && !isSeeking)
				{
					waveForm.Reset();
				}
				waveForm = null;
				isSeeking = false;
				isResetting = false;
				MetaSaveType = SaveMetaDataType.SAVE_NONE;
				channelInfo = null;
				beatLength = 0L;
				elapsedTicks = 0;
				PreviewBitmap = null;
				ThumbnailBitmap = null;
				IconBitmap = null;
				rightMeter.Value = 0;
				leftMeter.Value = 0;
				channelsLabel.BackColor = Color.Transparent;
				bitrateLabel.BackColor = Color.Transparent;
				volumeFader.Value = 0.0;
				baseTempo = 0f;
				pitchValue = 0f;
				Mute = false;
				reverbMix = 1f;
				jogWheel.Value = 0.0;
				infoLabel.Text = StringTable.J2s(65376);
				infoLabel.Visible = false;
				try
				{
					coverPicture.BackgroundImage = null;
					coverPicture.Image = null;
				}
				catch
				{
				}
				hoverCue = -1;
				dualProgressBar.MasterValue = 0;
				dualProgressBar.Value = 0;
				dualProgressBar.Visible = false;
				clockDisplay.TimeSpanValue = TimeSpan.Zero;
				remainingClock.TimeSpanValue = TimeSpan.Zero;
				BpmDisplay.Number = 0.0;
				BpmDisplay.ForeColor = Color.Red;
				ResetTapBpm();
				progressBar.Value = 0;
				totalLabel.Text = StringTable.J2s(64192);
				totalLabel.ToolTip = string.Empty;
				timeLabel.Text = StringTable.J2s(65428);
				timeLabel.ToolTip = string.Empty;
				artistLabel.Text = StringTable.J2s(65444);
				artistLabel.ToolTip = string.Empty;
				statusLabel2.Text = StringTable.J2s(65458);
				statusLabel2.ToolTip = string.Empty;
				bpmLabel.Text = StringTable.J2s(65484);
				bpmLabel.ToolTip = string.Empty;
				keyLabel.Text = StringTable.J2s(65496);
				keyLabel.ToolTip = string.Empty;
				sizeLabel.Text = StringTable.J2s(65510);
				sizeLabel.ToolTip = string.Empty;
				fileLabel.Text = StringTable.J2s(65526);
				fileLabel.ToolTip = string.Empty;
				try
				{
					PicturePreview.Image = null;
				}
				catch
				{
				}
				SpeedFactor = 1.0;
				ClockLabel.Text = StringTable.J2s(65538);
				cueStart = 1L;
				ClearCuePoint();
				CueInPositionClear();
				FullLevelPositionClear();
				Ramp2PositionClear();
				RampPositionClear();
				OutroPositionClear();
				FadeOutPositionClear();
				NextPositionClear();
				CueOutPositionClear();
				isScrubbing = false;
				selectedCue = -1;
				selectionStart = -1L;
				dragIndex = -1;
				dragSeekActive = SmartWaveZoom;
				peakLeft = float.NegativeInfinity;
				isMuted = false;
				isFadeIn = true;
				loopStart = DateTime.MinValue;
				loopEnd = DateTime.MaxValue;
			}
			finally
			{
				ResumeLayout(performLayout: true);
			}
		}
		/// <summary>
		/// Returns if there is no source. Marshals to the UI thread with a synchronous Invoke.
		/// </summary>
		public void Play()
		{
			if (!HasSource)
			{
				return;
			}
			if (base.InvokeRequired)
			{
				try
				{
					Invoke(new Action(Play));
				}
				catch
				{
				}
				return;
			}
			IsCurrentlyCueing = false;
			loopEnd = DateTime.Now;
			// A live URL stream's position keeps advancing, so the Next and CueOut syncs are
			// re-registered at the current position plus their offsets. For example, at 10 s in
			// with Next at 30 s, the sync lands at 40 s worth of bytes. Unmuting undoes Pause's
			// mute for these streams.
			if (currentMedia.IsURL && !currentMedia.IsDownload)
			{
				if (IsNextPositionSet)
				{
					RemoveSyncEvent(FindSyncEventAt(waveMinPos, SyncEventType.NextTrack));
					SyncEvent syncEvent = new SyncEvent(TrackPosition + Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, currentMedia.Next), SyncEventType.NextTrack, null);
					AddSyncEvent(syncEvent);
					waveMinPos = syncEvent.Position;
				}
				if (IsCueOutPositionSet)
				{
					RemoveSyncEvent(FindSyncEventAt(waveMaxPos, SyncEventType.CueOut));
					SyncEvent syncEvent2 = new SyncEvent(TrackPosition + Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, currentMedia.CueOut), SyncEventType.CueOut, null);
					AddSyncEvent(syncEvent2);
					waveMaxPos = syncEvent2.Position;
				}
				UpdateVolumeEnvelopeFx(true, true);
				Mute = false;
			}
			BassMix.BASS_Mixer_ChannelPlay(ChannelHandle);
			// The sound bed's volume is restored to its gain before it starts with the track.
			if (renderCounter != 0)
			{
				Bass.BASS_ChannelSetAttribute(renderCounter, BASSAttribute.BASS_ATTRIB_VOL, playbackRate);
				BassMix.BASS_Mixer_ChannelPlay(renderCounter);
			}
			animationTimer.Enabled = true;
			elapsedTicks = 0;
			glassPlayButton.Text = StringTable.J2s(65548);
			Status = PlayerStatus.Playing;
			// In the vinyl tempo modes the jog wheel spins while playing.
			if (TempoMode == TempoModeType.Vinyl33 || TempoMode == TempoModeType.Vinyl45)
			{
				jogWheel.RPMAnimation = true;
			}
		}
		public void Pause()
		{
			if (!HasSource || currentMedia == null)
			{
				return;
			}
			if (base.InvokeRequired)
			{
				try
				{
					Invoke(new Action(Pause));
				}
				catch
				{
				}
				return;
			}
			isSyncArmed = false;
			// A live URL stream is muted rather than paused. Other sources and the sound bed are
			// paused in the mixer.
			if (currentMedia.IsURL && !currentMedia.IsDownload)
			{
				Mute = true;
			}
			else
			{
				BassMix.BASS_Mixer_ChannelPause(ChannelHandle);
				if (renderCounter != 0)
				{
					BassMix.BASS_Mixer_ChannelPause(renderCounter);
				}
			}
			animationTimer.Enabled = false;
			elapsedTicks = 0;
			rightMeter.Value = 0;
			leftMeter.Value = 0;
			channelsLabel.BackColor = Color.Transparent;
			bitrateLabel.BackColor = Color.Transparent;
			glassPlayButton.Select();
			glassPlayButton.Text = StringTable.J2s(65562);
			Status = PlayerStatus.Cued;
			// In the vinyl tempo modes, an audio file keeps its spot by writing TrackPosition to
			// itself, and the wheel stops. Otherwise an audio file returns to the current cue
			// point, and the sound bed rewinds to its start.
			if (TempoMode == TempoModeType.Vinyl33 || TempoMode == TempoModeType.Vinyl45)
			{
				if (currentMedia.IsAudioFile)
				{
					TrackPosition = TrackPosition;
				}
				jogWheel.RPMAnimation = false;
			}
			else
			{
				if (CuePointCurrent != -1L && currentMedia.IsAudioFile)
				{
					TrackPosition = CuePointCurrent;
					if (renderCounter != 0)
					{
						BassMix.BASS_Mixer_ChannelSetPosition(renderCounter, 0L);
					}
				}
				if (overlayMode > 0)
				{
					try
					{
						coverPicture.BackgroundImage = null;
					}
					catch
					{
					}
				}
			}
			if (!isScrubbing && currentMedia.IsAudioFile)
			{
				dragSeekActive = SmartWaveZoom;
			}
		}
	}
}
