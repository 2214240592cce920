/*
 * Turns jog-wheel, nudge-button, popup-menu and label events into playback changes for the player
 * form. The jog wheel works one of three ways. While cueing, it steps jogPosition through the
 * track. While the player is cued, it scratches by pausing and resuming the mixer source. While
 * playing, it bends tempo or scratches. Tempo changes go to tempoChannel as the TEMPO attribute in
 * CDJ_MT mode, and otherwise as a 15 ms slide of the sample rate, where a rate of 0 restores the
 * channel's original rate. scratchTempo is a state marker shared with tempoBendTimer_Tick:
 * NegativeInfinity means idle, and a finite value means a scratch or bend is running.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.Utils;
using DevExpress.XtraSplashScreen;
using DevExpress.XtraRichEdit;
using DevExpress.XtraNavBar;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;

using Un4seen.Bass;
using Un4seen.Bass.AddOn.Fx;
using Un4seen.Bass.AddOn.Mix;
using Un4seen.Bass.AddOn.Midi;

using ProppFrexx.UI;

using TagLib;
using System.Drawing.Drawing2D;

namespace ProppFrexx
{
	public partial class PFLPlayer : XtraForm
	{
		/// <summary>
		/// Runs each tempoBendTimer tick and reads scratchTempo as a mode. NegativeInfinity means
		/// idle. PositiveInfinity flips the play direction once. A value below 5 multiplies
		/// tempoBend by it each tick, so the bend decays. A value of 5 or more subtracts itself
		/// from tempoBend and grows, which brakes the track down to a pause.
		/// </summary>
		private void tempoBendTimer_Tick(object sender, EventArgs e)
		{
			// Idle: the timer may still be running, but nothing is applied.
			if (float.IsNegativeInfinity(scratchTempo))
			{
				return;
			}
			// The timer is stopped around the direction change, so no tick can run in the middle
			// of it.
			if (scratchTempo == float.PositiveInfinity)
			{
				tempoBendTimer.Stop();
				if (PlayDirection == BASSFXReverse.BASS_FX_RVS_FORWARD)
				{
					PlayDirection = BASSFXReverse.BASS_FX_RVS_REVERSE;
				}
				else
				{
					PlayDirection = BASSFXReverse.BASS_FX_RVS_FORWARD;
				}
				tempoBendTimer.Start();
				return;
			}
			// Decay mode. A TempoBend jog event sets the factor to 0.5, so a bend of 6 becomes 3,
			// 1.5, 0.75 and then 0.375 over four ticks.
			if (scratchTempo < 5f)
			{
				tempoBend *= scratchTempo;
				// Math.Round uses banker's rounding, so 0.375 rounds to 0 and ends the bend. 0.75
				// rounds to 1 and does not.
				if (Math.Round(tempoBend, 0) == 0.0)
				{
					// The state resets to idle, but the attribute below is still written once more
					// with a bend of 0, which returns the channel to baseTempo.
					tempoBendTimer.Stop();
					tempoBendTimer.Interval = 50;
					tempoBend = 0f;
					scratchTempo = float.NegativeInfinity;
				}
				if (TempoMode == TempoModeType.CDJ_MT)
				{
					Un4seen.Bass.Bass.BASS_ChannelSetAttribute(tempoChannel, BASSAttribute.BASS_ATTRIB_TEMPO, baseTempo + tempoBend);
				}
				else if (baseTempo + tempoBend != 0f)
				{
					// The rate is the channel's native rate scaled by a percentage. For example,
					// 44100 Hz with baseTempo 2 and bend 3 gives 44100 * 1.05 = 46305 Hz.
					Un4seen.Bass.Bass.BASS_ChannelSlideAttribute(tempoChannel, BASSAttribute.BASS_ATTRIB_FREQ, channelInfo.freq * (1f + (baseTempo + tempoBend) / 100f), 15);
				}
				else
				{
					Un4seen.Bass.Bass.BASS_ChannelSlideAttribute(tempoChannel, BASSAttribute.BASS_ATTRIB_FREQ, 0f, 15);
				}
				return;
			}
			// Brake mode: the bend falls by scratchTempo each tick, and the step grows 9, 7 or 1
			// percent per tick while the bend is still above 150, 50 or 0.
			tempoBend -= scratchTempo;
			if (tempoBend > 150f)
			{
				scratchTempo *= 1.09f;
			}
			else if (tempoBend > 50f)
			{
				scratchTempo *= 1.07f;
			}
			else if (tempoBend > 0f)
			{
				scratchTempo *= 1.01f;
			}
			else if (tempoBend < -95f)
			{
				tempoBend = -95f;
			}
			// On reaching -95, the brake stops the timer, returns to idle, stores the current
			// position as the pause point and pauses the player.
			if (Math.Round(tempoBend, 0) == -95.0)
			{
				tempoBendTimer.Stop();
				tempoBendTimer.Interval = 50;
				tempoBend = -95f;
				scratchTempo = float.NegativeInfinity;
				SetPausePosition(TrackPosition);
				Pause();
			}
			Un4seen.Bass.Bass.BASS_ChannelSlideAttribute(tempoChannel, BASSAttribute.BASS_ATTRIB_FREQ, channelInfo.freq * (1f + (baseTempo + tempoBend) / 100f), 15);
		}

		/// <summary>
		/// Restarts the source channel, and the secondary source if there is one, inside the mixer
		/// without changing the player's status. The peak meters and the vinyl RPM animation resume
		/// with it. Streams from URLs and entries that are not audio files are left alone.
		/// </summary>
		private void ResumeScratchPlayback()
		{
			if (!HasSource || !currentEntry.IsAudioFile || currentEntry.IsURL)
			{
				return;
			}
			BassMix.BASS_Mixer_ChannelPlay(sourceChannel);
			if (secondarySourceChannel != 0)
			{
				BassMix.BASS_Mixer_ChannelPlay(secondarySourceChannel);
			}
			meterTimer.Enabled = true;
			meterUpdateCount = 0;
			if (TempoMode == TempoModeType.Vinyl33 || TempoMode == TempoModeType.Vinyl45)
			{
				turntableDisplay.RPMAnimation = true;
			}
		}

		/// <summary>
		/// Pauses or resumes only the mixer channels during a scratch, so the player keeps its
		/// logical state. The guard is the same as in ResumeScratchPlayback.
		/// </summary>
		private void SetScratchPaused(bool paused)
		{
			if (!HasSource || !currentEntry.IsAudioFile || currentEntry.IsURL)
			{
				return;
			}
			if (paused)
			{
				// The meters are cleared and their timer is stopped, so the display does not
				// freeze at the last level while the audio is silent.
				meterUpdateCount = 0;
				peakMeterLeft.Value = 0;
				peakMeterRight.Value = 0;
				clipLabelLeft.BackColor = Color.Transparent;
				clipLabelRight.BackColor = Color.Transparent;
				BassMix.BASS_Mixer_ChannelPause(sourceChannel);
				if (secondarySourceChannel != 0)
				{
					BassMix.BASS_Mixer_ChannelPause(secondarySourceChannel);
				}
				meterTimer.Enabled = false;
				// The position display is refreshed once here, because the meter timer that would
				// normally update it is now off.
				UpdatePositionDisplay(TrackPosition);
				if (TempoMode == TempoModeType.Vinyl33 || TempoMode == TempoModeType.Vinyl45)
				{
					// In vinyl modes the current position is assigned back through the
					// TrackPosition setter before the RPM animation stops.
					TrackPosition = TrackPosition;
					turntableDisplay.RPMAnimation = false;
				}
			}
			else
			{
				ResumeScratchPlayback();
			}
		}

		/// <summary>
		/// Fires when no ScratchMove event has arrived within the interval, so a wheel held still
		/// goes silent. The handler pauses the mixer source.
		/// </summary>
		private void scratchTimer_Tick(object sender, EventArgs e)
		{
			scratchTimer.Interval = 0;
			SetScratchPaused(true);
		}

		/// <summary>
		/// Sends each jog-wheel event down one of three paths: cueing (seek), cued (scratch by
		/// pause and resume), or otherwise (bend or scratch during playback). URLs and embedded
		/// entries ignore the wheel.
		/// </summary>
		private void jogWheel_ValueChanged(object sender, ProppFrexx.UI.JogWheel.JogWheelValueEventArgs e)
		{
			if (!HasSource || currentEntry.IsURL || currentEntry.IsEmbeddedType)
			{
				return;
			}
			if (!IsCurrentlyCueing)
			{
				if (Status == PlayerStatus.Cued)
				{
					if (e.WheelMode == ProppFrexx.UI.JogWheel.JogWheelValueType.Scratch)
					{
						// A non-zero value means the wheel is moving. If playback is paused, the
						// code saves the direction, resumes and then sets the direction from the
						// sign of the delta.
						if (e.Value != 0.0)
						{
							if (IsPlayingPaused)
							{
								// tempoBend is set to -1 at this point.
								tempoBend = -1f;
								savedPlayDirection = PlayDirection;
								SetScratchPaused(false);
							}
							if (e.Delta > 0.0)
							{
								PlayDirection = BASSFXReverse.BASS_FX_RVS_FORWARD;
							}
							else if (e.Delta < 0.0)
							{
								PlayDirection = BASSFXReverse.BASS_FX_RVS_REVERSE;
							}
						}
						else
						{
							SetScratchPaused(true);
							PlayDirection = savedPlayDirection;
						}
						if (TempoMode == TempoModeType.CDJ_MT)
						{
							// In CDJ_MT mode the wheel value is added to the current tempo at 0.9
							// percent per unit.
							Un4seen.Bass.Bass.BASS_ChannelSetAttribute(tempoChannel, BASSAttribute.BASS_ATTRIB_TEMPO, Tempo + (float)e.Value * 0.9f);
						}
						else if (e.Value != 0.0)
						{
							Un4seen.Bass.Bass.BASS_ChannelSlideAttribute(tempoChannel, BASSAttribute.BASS_ATTRIB_FREQ, channelInfo.freq * (1f + (baseTempo + (float)e.Value * 0.9f) / 100f), 15);
						}
						else
						{
							Un4seen.Bass.Bass.BASS_ChannelSlideAttribute(tempoChannel, BASSAttribute.BASS_ATTRIB_FREQ, 0f, 15);
						}
					}
					else if (e.WheelMode == ProppFrexx.UI.JogWheel.JogWheelValueType.TempoBend)
					{
						// Shift moves a quarter of jogStepBytes per delta unit, Alt moves four
						// times as far, and no modifier moves one step. The result is clamped to
						// the range 0 to TrackLength.
						if (Control.ModifierKeys == Keys.Shift)
						{
							jogPosition += (long)(jogStepBytes / 4L * e.Delta);
						}
						else if (Control.ModifierKeys == Keys.Alt)
						{
							jogPosition += (long)(jogStepBytes * 4L * e.Delta);
						}
						else
						{
							jogPosition += (long)(jogStepBytes * e.Delta);
						}
						if (jogPosition < 0L)
						{
							jogPosition = 0L;
						}
						else if (jogPosition > TrackLength)
						{
							jogPosition = TrackLength;
						}
						TrackPosition = jogPosition;
					}
					else if (e.WheelMode == ProppFrexx.UI.JogWheel.JogWheelValueType.ScratchStart)
					{
						// Remembers the tempo and direction so that ScratchEnd can restore them,
						// and arms scratchTimer at 70 ms to catch a wheel that stops moving.
						scratchTempo = Tempo;
						savedPlayDirection = PlayDirection;
						scratchTimer.Interval = 70;
						scratchTimer.Start();
					}
					else if (e.WheelMode == ProppFrexx.UI.JogWheel.JogWheelValueType.ScratchMove)
					{
						// Each move writes scratchTimer's interval as 100 ms.
						scratchTimer.Interval = 100;
						if (e.Delta > 0.0)
						{
							PlayDirection = BASSFXReverse.BASS_FX_RVS_FORWARD;
						}
						else if (e.Delta < 0.0)
						{
							PlayDirection = BASSFXReverse.BASS_FX_RVS_REVERSE;
						}
						if (e.Value > 0.0)
						{
							// The rate is the native rate times (scratchTempo/100 + value*0.9).
							// With 44100 Hz, a tempo of 0 and a value of 1, this gives 39690 Hz.
							// It is then clamped to the range 2200 to 192000 Hz.
							scratchFrequency = channelInfo.freq * (scratchTempo / 100f + (float)e.Value * 0.9f);
							if (scratchFrequency < 2200f)
							{
								scratchFrequency = 2200f;
							}
							else if (scratchFrequency > 192000f)
							{
								scratchFrequency = 192000f;
							}
							Un4seen.Bass.Bass.BASS_ChannelSlideAttribute(tempoChannel, BASSAttribute.BASS_ATTRIB_FREQ, scratchFrequency, 15);
							if (IsPlayingPaused)
							{
								ResumeScratchPlayback();
							}
						}
						else if (scratchFrequency > 100f)
						{
							scratchFrequency /= 2f;
							if (scratchFrequency < 100f)
							{
								scratchFrequency = 100f;
							}
							Un4seen.Bass.Bass.BASS_ChannelSlideAttribute(tempoChannel, BASSAttribute.BASS_ATTRIB_FREQ, scratchFrequency, 15);
						}
					}
					else if (e.WheelMode == ProppFrexx.UI.JogWheel.JogWheelValueType.ScratchEnd)
					{
						// Ends the scratch: the rate returns to original, the saved tempo and
						// direction are restored, and playback pauses if it is not already paused,
						// because the deck is only cued.
						scratchTimer.Stop();
						Un4seen.Bass.Bass.BASS_ChannelSlideAttribute(tempoChannel, BASSAttribute.BASS_ATTRIB_FREQ, 0f, 15);
						SetTempo(scratchTempo, TempoMode == TempoModeType.CDJ_MT);
						scratchTempo = float.NegativeInfinity;
						PlayDirection = savedPlayDirection;
						if (!IsPlayingPaused)
						{
							SetScratchPaused(true);
						}
					}
				}
				else if (e.WheelMode == ProppFrexx.UI.JogWheel.JogWheelValueType.Scratch)
				{
					// Ctrl+Scratch during playback works as a pitch bend. A value of 0 restores
					// baseTempo. Otherwise the sign of the delta sets the direction and the value
					// offsets the tempo.
					if (Control.ModifierKeys == Keys.Control)
					{
						if (e.Value == 0.0)
						{
							Un4seen.Bass.Bass.BASS_ChannelSlideAttribute(tempoChannel, BASSAttribute.BASS_ATTRIB_FREQ, 0f, 15);
							SetTempo(baseTempo, TempoMode == TempoModeType.CDJ_MT);
							return;
						}
						if (e.Delta > 0.0)
						{
							PlayDirection = BASSFXReverse.BASS_FX_RVS_FORWARD;
						}
						else
						{
							PlayDirection = BASSFXReverse.BASS_FX_RVS_REVERSE;
						}
						if (TempoMode == TempoModeType.CDJ_MT)
						{
							Un4seen.Bass.Bass.BASS_ChannelSetAttribute(tempoChannel, BASSAttribute.BASS_ATTRIB_TEMPO, Tempo + (float)e.Value * 0.9f);
						}
						else
						{
							Un4seen.Bass.Bass.BASS_ChannelSlideAttribute(tempoChannel, BASSAttribute.BASS_ATTRIB_FREQ, channelInfo.freq * (1f + (baseTempo + (float)e.Value * 0.9f) / 100f), 15);
						}
					}
					else if (e.Value == 0.0 && scratchTempo != float.NegativeInfinity)
					{
						Un4seen.Bass.Bass.BASS_ChannelSlideAttribute(tempoChannel, BASSAttribute.BASS_ATTRIB_FREQ, 0f, 15);
						SetTempo(scratchTempo, TempoMode == TempoModeType.CDJ_MT);
						scratchTempo = float.NegativeInfinity;
						if (IsPlayingPaused)
						{
							SetScratchPaused(false);
						}
					}
					else
					{
						// The first scratch event captures the current tempo. Later events reuse
						// it until the release resets it to NegativeInfinity.
						if (scratchTempo == float.NegativeInfinity)
						{
							scratchTempo = Tempo;
						}
						if (TempoMode == TempoModeType.CDJ_MT)
						{
							Un4seen.Bass.Bass.BASS_ChannelSetAttribute(tempoChannel, BASSAttribute.BASS_ATTRIB_TEMPO, scratchTempo + (float)e.Value * 0.9f);
						}
						else if (e.Value < 0.0)
						{
							// Backward scratching lowers the rate by the value in percent. With
							// 44100 Hz, tempo 0 and value -50, the result is 22050 Hz. At 100 Hz
							// or below, the code pauses instead of sliding.
							scratchFrequency = channelInfo.freq * (1f + (scratchTempo + (float)e.Value) / 100f);
							if (scratchFrequency > 100f)
							{
								Un4seen.Bass.Bass.BASS_ChannelSlideAttribute(tempoChannel, BASSAttribute.BASS_ATTRIB_FREQ, scratchFrequency, 15);
								if (IsPlayingPaused)
								{
									SetScratchPaused(false);
								}
							}
							else
							{
								SetScratchPaused(true);
							}
						}
						else
						{
							// Forward scratching uses twice the percentage. With 44100 Hz, tempo 0
							// and value 25, the result is 44100 * 1.5 = 66150 Hz.
							Un4seen.Bass.Bass.BASS_ChannelSlideAttribute(tempoChannel, BASSAttribute.BASS_ATTRIB_FREQ, channelInfo.freq * (1f + (scratchTempo + (float)e.Value) / 100f * 2f), 15);
							if (IsPlayingPaused)
							{
								SetScratchPaused(false);
							}
						}
					}
				}
				else if (e.WheelMode == ProppFrexx.UI.JogWheel.JogWheelValueType.TempoBend)
				{
					// The decay timer starts only when no bend is running. Further events during a
					// bend just replace the bend amount.
					if (tempoBend == 0.0)
					{
						tempoBendTimer.Interval = 50;
						tempoBendTimer.Start();
					}
					// The bend is 1.2 percent per delta unit. A scratchTempo of 0.5 selects decay
					// mode in tempoBendTimer_Tick, which halves the bend each 50 ms tick.
					tempoBend = (float)(e.Delta * 1.2);
					scratchTempo = 0.5f;
					if (TempoMode == TempoModeType.CDJ_MT)
					{
						Un4seen.Bass.Bass.BASS_ChannelSetAttribute(tempoChannel, BASSAttribute.BASS_ATTRIB_TEMPO, baseTempo + tempoBend);
					}
					else
					{
						Un4seen.Bass.Bass.BASS_ChannelSlideAttribute(tempoChannel, BASSAttribute.BASS_ATTRIB_FREQ, channelInfo.freq * (1f + (baseTempo + tempoBend) / 100f), 15);
					}
				}
				else if (e.WheelMode == ProppFrexx.UI.JogWheel.JogWheelValueType.ScratchStart)
				{
					// Same capture as the cued ScratchStart, but here the timer is started before
					// its interval is set.
					scratchTempo = Tempo;
					savedPlayDirection = PlayDirection;
					scratchTimer.Start();
					scratchTimer.Interval = 70;
				}
				else if (e.WheelMode == ProppFrexx.UI.JogWheel.JogWheelValueType.ScratchMove)
				{
					scratchTimer.Interval = 100;
					if (e.Delta > 0.0)
					{
						PlayDirection = BASSFXReverse.BASS_FX_RVS_FORWARD;
					}
					else if (e.Delta < 0.0)
					{
						PlayDirection = BASSFXReverse.BASS_FX_RVS_REVERSE;
					}
					if (e.Value > 0.0)
					{
						scratchFrequency = channelInfo.freq * (scratchTempo / 100f + (float)e.Value * 0.9f);
						// The floor here is 100 Hz, lower than the 2200 Hz used while cued.
						if (scratchFrequency < 100f)
						{
							scratchFrequency = 100f;
						}
						else if (scratchFrequency > 192000f)
						{
							scratchFrequency = 192000f;
						}
						Un4seen.Bass.Bass.BASS_ChannelSlideAttribute(tempoChannel, BASSAttribute.BASS_ATTRIB_FREQ, scratchFrequency, 15);
						if (IsPlayingPaused)
						{
							ResumeScratchPlayback();
						}
					}
					else if (scratchFrequency > 100f)
					{
						scratchFrequency /= 2f;
						if (scratchFrequency < 100f)
						{
							scratchFrequency = 100f;
						}
						Un4seen.Bass.Bass.BASS_ChannelSlideAttribute(tempoChannel, BASSAttribute.BASS_ATTRIB_FREQ, scratchFrequency, 15);
					}
				}
				else if (e.WheelMode == ProppFrexx.UI.JogWheel.JogWheelValueType.ScratchEnd)
				{
					scratchTimer.Stop();
					Un4seen.Bass.Bass.BASS_ChannelSlideAttribute(tempoChannel, BASSAttribute.BASS_ATTRIB_FREQ, 0f, 15);
					SetTempo(scratchTempo, TempoMode == TempoModeType.CDJ_MT);
					scratchTempo = float.NegativeInfinity;
					PlayDirection = savedPlayDirection;
					// Playback was running before the scratch, so a source the scratch left paused
					// is restarted with Play.
					if (IsPlayingPaused)
					{
						Play();
					}
				}
			}
			else
			{
				// Cueing path: the wheel seeks with the same Shift and Alt step scaling as the
				// cued TempoBend branch, and resets meterUpdateCount.
				if (Control.ModifierKeys == Keys.Shift)
				{
					jogPosition += (long)(jogStepBytes / 4L * e.Delta);
				}
				else if (Control.ModifierKeys == Keys.Alt)
				{
					jogPosition += (long)(jogStepBytes * 4L * e.Delta);
				}
				else
				{
					jogPosition += (long)(jogStepBytes * e.Delta);
				}
				if (jogPosition < 0L)
				{
					jogPosition = 0L;
				}
				else if (jogPosition > TrackLength)
				{
					jogPosition = TrackLength;
				}
				meterUpdateCount = 0;
				TrackPosition = jogPosition;
			}
		}

		/// <summary>
		/// Handles a press on the forward nudge button. While cueing or cued it steps the position
		/// forward. A left press during playback raises the tempo temporarily until MouseUp. Any
		/// other button jumps the source forward by a fraction of a beat.
		/// </summary>
		private void buttonNudgeForward_MouseDown(object sender, MouseEventArgs mouseEventArgs)
		{
			if (!HasSource || currentEntry.IsURL || currentEntry.IsEmbeddedType)
			{
				return;
			}
			if (IsCurrentlyCueing || Status == PlayerStatus.Cued)
			{
				if (Control.ModifierKeys == Keys.Shift)
				{
					jogPosition += jogStepBytes / 4L;
				}
				else if (Control.ModifierKeys == Keys.Alt)
				{
					jogPosition += jogStepBytes * 4L;
				}
				else
				{
					jogPosition += jogStepBytes;
				}
				if (jogPosition < 0L)
				{
					jogPosition = 0L;
				}
				else if (jogPosition > TrackLength)
				{
					jogPosition = TrackLength;
				}
				TrackPosition = jogPosition;
				return;
			}
			if (mouseEventArgs.Button == MouseButtons.Left)
			{
				// Temporary tempo offset in percent: 2.5 by default, 1.2 with Shift, 5 with Alt,
				// 10 with Ctrl. Only one exact modifier is recognised, so any combination falls
				// back to 2.5.
				float num = 2.5f;
				if (Control.ModifierKeys == Keys.Shift)
				{
					num = 1.2f;
				}
				else if (Control.ModifierKeys == Keys.Alt)
				{
					num = 5f;
				}
				else if (Control.ModifierKeys == Keys.Control)
				{
					num = 10f;
				}
				if (TempoMode == TempoModeType.CDJ_MT)
				{
					Un4seen.Bass.Bass.BASS_ChannelSetAttribute(tempoChannel, BASSAttribute.BASS_ATTRIB_TEMPO, baseTempo + num);
				}
				else
				{
					Un4seen.Bass.Bass.BASS_ChannelSlideAttribute(tempoChannel, BASSAttribute.BASS_ATTRIB_FREQ, channelInfo.freq * (1f + (baseTempo + num) / 100f), 15);
				}
				return;
			}
			// One beat is converted to bytes from the BPM field, or from 120 BPM when it is 0. At
			// 120 BPM a beat is 0.5 s.
			long num2 = 0L;
			if (bpmEdit.Number != 0.0)
			{
				num2 = Un4seen.Bass.Bass.BASS_ChannelSeconds2Bytes(sourceChannel, Un4seen.Bass.Utils.BPM2Seconds((float)bpmEdit.Number));
			}
			else
			{
				num2 = Un4seen.Bass.Bass.BASS_ChannelSeconds2Bytes(sourceChannel, Un4seen.Bass.Utils.BPM2Seconds(120f));
			}
			// The default jump is half a beat. Shift jumps a quarter, Alt one beat and Ctrl two
			// beats, so at 120 BPM the default is 0.25 s of audio.
			long offset = num2 / 2;
			if (Control.ModifierKeys == Keys.Shift)
			{
				offset = num2 / 4L;
			}
			else if (Control.ModifierKeys == Keys.Alt)
			{
				offset = num2;
			}
			else if (Control.ModifierKeys == Keys.Control)
			{
				offset = 2 * num2;
			}
			// The new position is computed from the mixer's view of the source position and then
			// set directly on the source channel.
			Un4seen.Bass.Bass.BASS_ChannelSetPosition(sourceChannel, BassMix.BASS_Mixer_ChannelGetPosition(sourceChannel) + offset);
		}

		/// <summary>
		/// Ends a left-button nudge during playback: the rate returns to original and baseTempo is
		/// reapplied. The cued step and the right-button jump need nothing undone.
		/// </summary>
		private void buttonNudgeForward_MouseUp(object sender, MouseEventArgs mouseEventArgs)
		{
			if (!HasSource || currentEntry.IsURL || currentEntry.IsEmbeddedType)
			{
				return;
			}
			if (!IsCurrentlyCueing && Status == PlayerStatus.Playing && mouseEventArgs.Button == MouseButtons.Left)
			{
				Un4seen.Bass.Bass.BASS_ChannelSlideAttribute(tempoChannel, BASSAttribute.BASS_ATTRIB_FREQ, 0f, 15);
				SetTempo(baseTempo, TempoMode == TempoModeType.CDJ_MT);
			}
		}

		/// <summary>
		/// The mirror of the forward nudge: it steps, bends or jumps backward using the same sizes
		/// with negative sign.
		/// </summary>
		private void buttonNudgeBackward_MouseDown(object sender, MouseEventArgs mouseEventArgs)
		{
			if (!HasSource || currentEntry.IsURL || currentEntry.IsEmbeddedType)
			{
				return;
			}
			if (IsCurrentlyCueing || Status == PlayerStatus.Cued)
			{
				if (Control.ModifierKeys == Keys.Shift)
				{
					jogPosition -= jogStepBytes / 4L;
				}
				else if (Control.ModifierKeys == Keys.Alt)
				{
					jogPosition -= jogStepBytes * 4L;
				}
				else
				{
					jogPosition -= jogStepBytes;
				}
				if (jogPosition < 0L)
				{
					jogPosition = 0L;
				}
				else if (jogPosition > TrackLength)
				{
					jogPosition = TrackLength;
				}
				TrackPosition = jogPosition;
				return;
			}
			if (mouseEventArgs.Button == MouseButtons.Left)
			{
				float num = -2.5f;
				if (Control.ModifierKeys == Keys.Shift)
				{
					num = -1.2f;
				}
				else if (Control.ModifierKeys == Keys.Alt)
				{
					num = -5f;
				}
				else if (Control.ModifierKeys == Keys.Control)
				{
					num = -10f;
				}
				if (TempoMode == TempoModeType.CDJ_MT)
				{
					Un4seen.Bass.Bass.BASS_ChannelSetAttribute(tempoChannel, BASSAttribute.BASS_ATTRIB_TEMPO, baseTempo + num);
				}
				else
				{
					Un4seen.Bass.Bass.BASS_ChannelSlideAttribute(tempoChannel, BASSAttribute.BASS_ATTRIB_FREQ, channelInfo.freq * (1f + (baseTempo + num) / 100f), 15);
				}
				return;
			}
			long num2 = 0L;
			if (bpmEdit.Number != 0.0)
			{
				num2 = Un4seen.Bass.Bass.BASS_ChannelSeconds2Bytes(sourceChannel, Un4seen.Bass.Utils.BPM2Seconds((float)bpmEdit.Number));
			}
			else
			{
				num2 = Un4seen.Bass.Bass.BASS_ChannelSeconds2Bytes(sourceChannel, Un4seen.Bass.Utils.BPM2Seconds(120f));
			}
			long offset = num2 / 2;
			if (Control.ModifierKeys == Keys.Shift)
			{
				offset = num2 / 4L;
			}
			else if (Control.ModifierKeys == Keys.Alt)
			{
				offset = num2;
			}
			else if (Control.ModifierKeys == Keys.Control)
			{
				offset = 2 * num2;
			}
			// Nothing here stops the position from going below zero.
			Un4seen.Bass.Bass.BASS_ChannelSetPosition(sourceChannel, BassMix.BASS_Mixer_ChannelGetPosition(sourceChannel) - offset);
		}

		/// <summary>
		/// Undoes the temporary tempo offset set by a left press on the backward nudge button,
		/// under the same conditions as the forward MouseUp.
		/// </summary>
		private void buttonNudgeBackward_MouseUp(object sender, MouseEventArgs mouseEventArgs)
		{
			if (!HasSource || currentEntry.IsURL || currentEntry.IsEmbeddedType)
			{
				return;
			}
			if (!IsCurrentlyCueing && Status == PlayerStatus.Playing && mouseEventArgs.Button == MouseButtons.Left)
			{
				Un4seen.Bass.Bass.BASS_ChannelSlideAttribute(tempoChannel, BASSAttribute.BASS_ATTRIB_FREQ, 0f, 15);
				SetTempo(baseTempo, TempoMode == TempoModeType.CDJ_MT);
			}
		}

		private void playerPopupMenu_CloseUp(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// The fader items are always enabled. Editing and storing the per-track tempo are enabled
		/// only for a local, non-embedded source.
		/// </summary>
		private void playerPopupMenu_BeforePopup(object sender, CancelEventArgs e)
		{
			menuItemFaderOrientation.Enabled = true;
			menuItemFaderRangeSmall.Enabled = true;
			menuItemFaderRangeMedium.Enabled = true;
			menuItemFaderRangeLarge.Enabled = true;
			if (!HasSource || currentEntry.IsURL || currentEntry.IsEmbeddedType)
			{
				barEditTrackTempo.Enabled = false;
				menuItemStoreTempo.Enabled = false;
			}
			else
			{
				barEditTrackTempo.Enabled = true;
				menuItemStoreTempo.Enabled = true;
			}
		}

		private void player_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				playerPopupMenu.ShowPopup(Control.MousePosition);
			}
		}

		/// <summary>
		/// Toggles between horizontal and the other orientation by writing 1 or 0 to the
		/// FaderOrientation property.
		/// </summary>
		private void menuItemFaderOrientation_ItemClick(object sender, ItemClickEventArgs itemClickEventArgs)
		{
			if (volumeFader.Orientation == AVFader.OrientationStyle.Horizontal)
			{
				FaderOrientation = 1;
			}
			else
			{
				FaderOrientation = 0;
			}
		}

		/// <summary>
		/// Writes the range only when it changes, so the property setter does not run for a
		/// repeated selection.
		/// </summary>
		private void menuItemFaderRangeSmall_ItemClick(object sender, ItemClickEventArgs itemClickEventArgs)
		{
			if (FaderRange != 0)
			{
				FaderRange = 0;
			}
		}

		private void menuItemFaderRangeMedium_ItemClick(object sender, ItemClickEventArgs itemClickEventArgs)
		{
			if (FaderRange != 1)
			{
				FaderRange = 1;
			}
		}

		private void menuItemFaderRangeLarge_ItemClick(object sender, ItemClickEventArgs itemClickEventArgs)
		{
			if (FaderRange != 2)
			{
				FaderRange = 2;
			}
		}

		/// <summary>
		/// Stores the live tempo on the entry, and marks metadata for saving only when the
		/// AutoSaveEventDataTAG setting is on.
		/// </summary>
		private void menuItemStoreTempo_ItemClick(object sender, ItemClickEventArgs itemClickEventArgs)
		{
			if (currentEntry != null)
			{
				currentEntry.Tempo = (float)Tempo;
				if (MainApp.Current.Settings.AutoSaveEventDataTAG)
				{
					pendingMetaDataSave |= SaveMetaDataType.SAVE_METADATA;
				}
			}
		}

		/// <summary>
		/// Writes back only while the tempo popup is open, so value changes made while it is closed
		/// do not reach the entry.
		/// </summary>
		private void barEditTrackTempo_EditValueChanged(object sender, EventArgs e)
		{
			if (currentEntry != null && tempoPopupMenu.Opened)
			{
				currentEntry.Tempo = Convert.ToSingle(barEditTrackTempo.EditValue);
				if (MainApp.Current.Settings.AutoSaveEventDataTAG)
				{
					pendingMetaDataSave |= SaveMetaDataType.SAVE_METADATA;
				}
			}
		}

		/// <summary>
		/// While the right button is held, the labels show detailed timing: effective playtime,
		/// effective duration and track length, followed by the ramp and outro lengths. The normal
		/// text is saved first so that MouseUp can put it back.
		/// </summary>
		private void playtimeLabel_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				savedPlaytimeText = playtimeLabel.Text;
				savedRampOutroText = rampOutroLabel.Text;
				if (currentEntry != null)
				{
					playtimeLabel.Text = StringTable.Instance.Get(247036) + PlayerHelper.Duration2StringMS(currentEntry.EffectivePlaytime) + StringTable.Instance.Get(247050) + PlayerHelper.Duration2StringMS(currentEntry.EffectiveDuration) + StringTable.Instance.Get(247068) + PlayerHelper.Duration2StringMS(TrackLengthSeconds);
					// Cue values of -1 mean unset, and an unset CueIn counts as 0, so a ramp at 14
					// s with cue-in at 2 s shows 12 s. The outro length is measured from the
					// cue-out, or from the track's duration when cue-out is MaxValue, back to the
					// outro point.
					rampOutroLabel.Text = StringTable.Instance.Get(247086) + ((cuePoints.Ramp == -1.0) ? StringTable.Instance.Get(13406) : PlayerHelper.Duration2String(cuePoints.Ramp - ((cuePoints.CueIn == -1.0) ? 0.0 : cuePoints.CueIn))) + ((cuePoints.Ramp2 == -1.0) ? string.Empty : (StringTable.Instance.Get(12984) + PlayerHelper.Duration2StringMS(cuePoints.Ramp2 - ((cuePoints.CueIn == -1.0) ? 0.0 : cuePoints.CueIn)))) + StringTable.Instance.Get(247102) + ((cuePoints.Outro == double.MaxValue || currentEntry.Duration <= TimeSpan.Zero) ? StringTable.Instance.Get(13406) : PlayerHelper.Duration2String(((cuePoints.CueOut == double.MaxValue) ? currentEntry.Duration.TotalSeconds : cuePoints.CueOut) - cuePoints.Outro));
				}
			}
		}

		/// <summary>
		/// Restores the text saved at the right-button press.
		/// </summary>
		private void playtimeLabel_MouseUp(object sender, MouseEventArgs mouseEventArgs)
		{
			if (mouseEventArgs.Button == MouseButtons.Right)
			{
				playtimeLabel.Text = savedPlaytimeText;
				rampOutroLabel.Text = savedRampOutroText;
			}
		}

		/// <summary>
		/// A click on the info panel moves focus to the playtime label.
		/// </summary>
		private void infoPanel_Click(object sender, EventArgs e)
		{
			playtimeLabel.Select();
		}

		private void entryTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Ignored while editing is disabled, so the combo box can be filled without changing
			// the entry.
			if (!isEditingEnabled)
			{
				return;
			}
			// Only values 0 to 99 are accepted as an entry type. After the change the track item
			// refreshes its data.
			if (currentEntry != null && entryTypeComboBox.SelectedIndex > -1 && (int)entryTypeComboBox.EditValue >= 0 && (int)entryTypeComboBox.EditValue < 100)
			{
				currentEntry.EntryType = (MediaEntryType)entryTypeComboBox.EditValue;
				if (trackItem != null)
				{
					trackItem.ReassignTrackData(true);
				}
				if (MainApp.Current.Settings.AutoSaveEventDataTAG)
				{
					pendingMetaDataSave |= SaveMetaDataType.SAVE_METADATA;
				}
			}
		}

		private void trackEndIndicatorEdit_EditValueChanged(object sender, EventArgs e)
		{
			if (!isEditingEnabled)
			{
				return;
			}
			if (currentEntry != null)
			{
				string text = trackEndIndicatorEdit.EditValue as string;
				// An empty edit stores a space as the end indicator. Otherwise only the first
				// character is kept.
				if (string.IsNullOrEmpty(text))
				{
					currentEntry.TrackEndIndicator = ' ';
				}
				else
				{
					currentEntry.TrackEndIndicator = text[0];
				}
				if (MainApp.Current.Settings.AutoSaveEventDataTAG)
				{
					pendingMetaDataSave |= SaveMetaDataType.SAVE_METADATA;
				}
			}
		}

		private void menuItemResetPeaks_ItemClick(object sender, ItemClickEventArgs itemClickEventArgs)
		{
			peakMeterLeft.Value = 0;
			peakMeterRight.Value = 0;
			clipLabelLeft.BackColor = Color.Transparent;
			clipLabelRight.BackColor = Color.Transparent;
		}

		private void menuItemShowRMS_ItemClick(object sender, ItemClickEventArgs itemClickEventArgs)
		{
			// Toggles the RMS display between Off and PeakHold. The tooltip is switched between
			// peak-only and both values only if it was showing the other of those two.
			if (peakMeterLeft.ShowRMS == ProppFrexx.UI.PeakMeter.ShowRMSStyle.Off)
			{
				peakMeterLeft.ShowRMS = ProppFrexx.UI.PeakMeter.ShowRMSStyle.PeakHold;
				peakMeterRight.ShowRMS = ProppFrexx.UI.PeakMeter.ShowRMSStyle.PeakHold;
				if (peakMeterLeft.ShowToolTip == ProppFrexx.UI.PeakMeter.ShowToolTipStyle.PeakLevel)
				{
					peakMeterLeft.ShowToolTip = ProppFrexx.UI.PeakMeter.ShowToolTipStyle.BothPeakHold;
					peakMeterRight.ShowToolTip = ProppFrexx.UI.PeakMeter.ShowToolTipStyle.BothPeakHold;
				}
			}
			else
			{
				peakMeterLeft.ShowRMS = ProppFrexx.UI.PeakMeter.ShowRMSStyle.Off;
				peakMeterRight.ShowRMS = ProppFrexx.UI.PeakMeter.ShowRMSStyle.Off;
				if (peakMeterLeft.ShowToolTip == ProppFrexx.UI.PeakMeter.ShowToolTipStyle.BothPeakHold)
				{
					peakMeterLeft.ShowToolTip = ProppFrexx.UI.PeakMeter.ShowToolTipStyle.PeakLevel;
					peakMeterRight.ShowToolTip = ProppFrexx.UI.PeakMeter.ShowToolTipStyle.PeakLevel;
				}
			}
		}

		private void menuItemPeakStyle_ItemClick(object sender, ItemClickEventArgs itemClickEventArgs)
		{
			// Toggles the peak marker style, using a fall speed of 10 for Lever2 and 30 for
			// FadeLever.
			if (peakMeterLeft.ShowPeak == ProppFrexx.UI.PeakMeter.PeakDisplayStyle.FadeLever)
			{
				peakMeterLeft.ShowPeak = ProppFrexx.UI.PeakMeter.PeakDisplayStyle.Lever2;
				peakMeterLeft.PeakFallSpeed = 10;
				peakMeterRight.ShowPeak = ProppFrexx.UI.PeakMeter.PeakDisplayStyle.Lever2;
				peakMeterRight.PeakFallSpeed = 10;
			}
			else
			{
				peakMeterLeft.ShowPeak = ProppFrexx.UI.PeakMeter.PeakDisplayStyle.FadeLever;
				peakMeterLeft.PeakFallSpeed = 30;
				peakMeterRight.ShowPeak = ProppFrexx.UI.PeakMeter.PeakDisplayStyle.FadeLever;
				peakMeterRight.PeakFallSpeed = 30;
			}
		}

		private void menuItemShowToolTip_ItemClick(object sender, ItemClickEventArgs itemClickEventArgs)
		{
			if (menuItemShowToolTip.Checked)
			{
				// The tooltip shows both values only when the RMS style is Average. Any other RMS
				// style gives a peak-only tooltip.
				if (peakMeterLeft.ShowRMS == ProppFrexx.UI.PeakMeter.ShowRMSStyle.Average)
				{
					peakMeterLeft.ShowToolTip = ProppFrexx.UI.PeakMeter.ShowToolTipStyle.BothPeakHold;
					peakMeterRight.ShowToolTip = ProppFrexx.UI.PeakMeter.ShowToolTipStyle.BothPeakHold;
				}
				else
				{
					peakMeterLeft.ShowToolTip = ProppFrexx.UI.PeakMeter.ShowToolTipStyle.PeakLevel;
					peakMeterRight.ShowToolTip = ProppFrexx.UI.PeakMeter.ShowToolTipStyle.PeakLevel;
				}
			}
			else
			{
				peakMeterLeft.ShowToolTip = ProppFrexx.UI.PeakMeter.ShowToolTipStyle.Off;
				peakMeterRight.ShowToolTip = ProppFrexx.UI.PeakMeter.ShowToolTipStyle.Off;
			}
		}

		private void peakMeter_DoubleClick(object sender, EventArgs e)
		{
			peakMeterLeft.Value = 0;
			peakMeterRight.Value = 0;
			clipLabelLeft.BackColor = Color.Transparent;
			clipLabelRight.BackColor = Color.Transparent;
		}

		/// <summary>
		/// A left click toggles the level popup, preparing its content before each opening. Any
		/// other button clears the peak meters and the clip indicators.
		/// </summary>
		private void levelPanel_MouseClick(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				if (levelPopupEdit.IsPopupOpen)
				{
					levelPopupEdit.ClosePopup();
					return;
				}
				PrepareLevelPopup();
				levelPopupEdit.ShowPopup();
			}
			else
			{
				peakMeterLeft.Value = 0;
				peakMeterRight.Value = 0;
				clipLabelLeft.BackColor = Color.Transparent;
				clipLabelRight.BackColor = Color.Transparent;
			}
		}
	}
}
