/*
 * Keeps the player's cue points in step with each other. Cue points are byte positions on the BASS
 * channel, and the code keeps them matched with their sync events, the seconds stored in the cue
 * data and core entry, the jog dial markers and the control tooltips. The same code configures the
 * tempo fader range and orientation, BPM detection, and the mixer sources fed into the player's
 * mixer. AssignTrack opens a media entry and starts playback. AssignTrackData then turns the
 * entry's stored seconds into byte positions by calling the cue setters. While it does this,
 * _entryLoaded is false and timeline events are suppressed, so the setters don't write the values
 * straight back to the entry or flag its metadata. The Hook setter clears every cue point under
 * the same suppression, swaps between the hook cue set and the default cue set, and reloads
 * through AssignTrackData.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;

using Un4seen.Bass;
using Un4seen.Bass.Misc;
using Un4seen.Bass.AddOn.Fx;
using Un4seen.Bass.AddOn.Mix;
using BASS_NFX;

namespace ProppFrexx
{
	public partial class PFLPlayer : DevExpress.XtraEditors.XtraForm
	{
		#region Properties

		/// <summary>
		/// Byte position at which the NextTrack sync event fires; Int64.MaxValue means unset, and
		/// the setter keeps the value strictly between cue in and cue out.
		/// </summary>
		public long NextPosition
		{
			get
			{
				return _nextPosition;
			}

			set
			{
				// Negative values are ignored outright, so the old position and its sync event
				// stay in place; clearing is done by passing Int64.MaxValue instead.
				if(value < 0)
				{
					return;
				}
				// The event at the old position is removed first, so moving the point never leaves
				// two NextTrack events on the channel.
				SyncEventRemove(GetSyncEvent(_nextPosition, SyncEventType.NextTrack));
				// ensure that the position is numerically correct based on our byte stream length
				_nextPosition = PlayerHelper.AdjustPosition(_chanHandle, value);
				// ensure that event is not after the cue out point
				if (_nextPosition != Int64.MaxValue && _nextPosition > CueOutPosition)
				{
					// move back slightly
					_nextPosition = CueOutPosition - Bass.BASS_ChannelSeconds2Bytes(_chanHandle, 0.001);
				}
				// ensure that event is not before the cue in point
				else if (_nextPosition != Int64.MaxValue && _nextPosition < CueInPosition)
				{
					// move forward slightly
					_nextPosition = CueInPosition + Bass.BASS_ChannelSeconds2Bytes(_chanHandle, 0.001);
				}
				// After clamping, a set value lies inside the cue range, e.g. with cue in at 2 s
				// and cue out at 180 s, a request for 200 s becomes 179.999 s and 1 s becomes
				// 2.001 s (as bytes); with no cue out set, CueOutPosition reports the track
				// length.
				if (_nextPosition != Int64.MaxValue)
				{
					// SyncEventAdd may round the position, so se.Position is read back and used
					// for the stored seconds, the marker and the tooltip, keeping all of them in
					// agreement.
					SyncEvent se = new SyncEvent(_nextPosition, SyncEventType.NextTrack, null);
					SyncEventAdd(se);
					// get the final rounded position
					_nextPosition = se.Position;
					// set the cue data object
					double seconds = Bass.BASS_ChannelBytes2Seconds(_chanHandle, _nextPosition);
					// The cue data object holds seconds, the unit persisted with the entry, while
					// the player works in bytes of this channel.
					_cuePointData.Next = seconds;
					// set the coreentry cue data
					if (_myCoreEntry != null && _entryLoaded)
					{
						// Writes back only once the entry is loaded. In hook mode the whole cue
						// set is stored under the hookmark id; otherwise only the entry's Next
						// value changes.
						if (_hook)
						{
							_myCoreEntry.SetCuePoint(PFLStrings.HookmarkID, _cuePointData);
						}
						else
						{
							_myCoreEntry.Next = seconds;
						}
						// mark entry as out of sync with disk metadata?
						if (Ga.Config.AutoSaveEventDataTAG)
						{
							_saveMetaDataTypes |= SaveMetaDataType.SAVE_METADATA;
						}
					}					
					if (ProppJogDial != null)
					{
						ProppJogDial.AddMarker(PFLStrings.JogNextEventID, _nextPosition);
					}
					// A blue border marks a set point and a light gray border (below) an unset
					// one; the tooltip carries the formatted time.
					_nextControl.Appearance.BorderColor = Color.CornflowerBlue;
					_nextControl.ToolTip = PFLStrings.NextControlMouseoverText + Utils.FixTimespan(seconds, PFLStrings.TimeFormat);
				}
				else
				{
					// Double.MaxValue is the unset value in seconds, the same value
					// AssignTrackData tests for before restoring Next.
					_cuePointData.Next = Double.MaxValue;
					// set the coreentry cue data
					if (_myCoreEntry != null && _entryLoaded)
					{
						if (_hook)
						{
							_myCoreEntry.SetCuePoint(PFLStrings.HookmarkID, _cuePointData);
						}
						else
						{
							_myCoreEntry.Next = Double.MaxValue;
						}
						// mark entry as out of sync with disk metadata?
						if (Ga.Config.AutoSaveEventDataTAG)
						{
							_saveMetaDataTypes |= SaveMetaDataType.SAVE_METADATA;
						}
					}					
					if (ProppJogDial != null)
					{
						// remove previous marker
						ProppJogDial.RemoveMarker(PFLStrings.JogNextEventID);
					}
					_nextControl.Appearance.BorderColor = Color.LightGray;
					_nextControl.ToolTip = PFLStrings.NextControlToolTip;
				}
				// The third SuperTip item is cast to a title item to mirror the tooltip; any
				// failure there is swallowed so the setter still completes.
				try
				{
					((ToolTipTitleItem)_nextControl.SuperTip.Items[2]).Text = _nextControl.ToolTip;
				}
				catch {}
				// Lets the owning playlist player pick up the changed cue data, again only once
				// the entry is loaded.
				if (_playlistEntry != null && _entryLoaded)
				{
					_playlistEntry.ReassignTrackData(true);
				}
				// Timeline strips are redrawn only after the jog dial has rendered at least once.
				if (ProppJogDial != null && ProppJogDial.IsRendered)
				{
					RenderTimelineStrips();
				}
			}
		}

		public bool IsNextPositionSet
		{
			get
			{
				return _nextPosition != Int64.MaxValue;
			}
		}

		/// <summary>
		/// Clearing runs through the setter, so it also removes the sync event and the jog marker,
		/// and resets the stored cue data.
		/// </summary>
		public void NextPositionClear()
		{
			NextPosition = Int64.MaxValue;
		}


		/// <summary>
		/// specifies the position at which playback should end in order this track to complete
		/// </summary>
		public long CueOutPosition
		{
			// When no cue out is set but the track length is known, the track length is reported,
			// so range checks against CueOutPosition use the end of the track; otherwise
			// Int64.MaxValue comes back.
			get
			{
				if (_cueOutPosition == Int64.MaxValue && _trackLength > 0)
				{
					return _trackLength;
				}
				return _cueOutPosition;
			}

			set
			{
				// Negative values are ignored, as in NextPosition.
				if(value < 0)
				{
					return;
				}
				// The CueOut event at the previous position is dropped before the new one is
				// added.
				SyncEventRemove(GetSyncEvent(_cueOutPosition, SyncEventType.CueOut));
				// ensure that the position is numerically correct based on our byte stream length
				_cueOutPosition = PlayerHelper.AdjustPosition(_chanHandle, value);
				// ensure that the out position is after the in position
				if (_cueOutPosition != Int64.MaxValue && _cueOutPosition < CueInPosition)
				{
					// A cue out before cue in falls back to the track length, e.g. cue in at 30 s
					// with a request for 10 s puts cue out at the end of the track.
					_cueOutPosition = TrackLength;
				}
				if (_cueOutPosition != Int64.MaxValue)
				{
					SyncEvent se = new SyncEvent(_cueOutPosition, SyncEventType.CueOut, null);
					SyncEventAdd(se);
					// get the final rounded position
					_cueOutPosition = se.Position;
					// set the cue data object
					double seconds = Bass.BASS_ChannelBytes2Seconds(_chanHandle, _cueOutPosition);
					_cuePointData.CueOut = seconds;
					// set the coreentry cue data
					if (_myCoreEntry != null && _entryLoaded)
					{
						if (_hook)
						{
							_myCoreEntry.SetCuePoint(PFLStrings.HookmarkID, _cuePointData);
						}
						else
						{
							_myCoreEntry.CueOut = seconds;
						}
						// mark entry as out of sync with disk metadata?
						if (Ga.Config.AutoSaveEventDataTAG)
						{
							_saveMetaDataTypes |= SaveMetaDataType.SAVE_METADATA;
						}
					}
					if (ProppJogDial != null)
					{
						ProppJogDial.AddMarker(PFLStrings.JogCueOutEventID, _cueOutPosition);
					}					
					_cueOutControl.Appearance.BorderColor = Color.CornflowerBlue;
					_cueOutControl.ToolTip = PFLStrings.CueOutControlMouseoverText + Utils.FixTimespan(seconds, PFLStrings.TimeFormat);
					// When a source is playing and the entry suppresses neither ShouldSuppressACPD
					// nor fading, moving cue out earlier pulls fade-out and next back in front of
					// it.
					if (HasSource && _myCoreEntry != null && !_myCoreEntry.ShouldSuppressACPD
						&& !_myCoreEntry.ShouldSuppressFading)
					{
						// The flag is saved and restored around the nested
						// FadeOutPosition/NextPosition setter calls so the caller's suppression
						// state survives.
						bool tmp = _suppressTimelineEvents;
						// prevent cue points from being updated
						_suppressTimelineEvents = true;
						// Mixing lengths and delays come from the config for this entry's type,
						// all in milliseconds.
						MixingConfig config = Ga.LocalSettings.MixingConfigs[_myCoreEntry.EntryType];
						if (_hook)
						{
							// compare the fades with the out point
							if (IsFadeOutPositionSet && _cueOutPosition < _fadeOutPosition)
							{
								if (config.MIXING_HookFadeOutLength > 0)
								{
									// Hook mode puts fade-out MIXING_HookFadeOutLength ms before
									// cue out, e.g. 3000 ms gives 3 s earlier; a length of zero or
									// less clears fade-out instead.
									FadeOutPosition = _cueOutPosition - Bass.BASS_ChannelSeconds2Bytes(_chanHandle, config.MIXING_HookFadeOutLength / 1000.0);
								}
								else
								{
									FadeOutPosition = Int64.MaxValue;
								}
							}
							if (IsNextPositionSet && _cueOutPosition < _nextPosition)
							{
								if (config.MIXING_HookFadeOutLength > 0)
								{
									// Dividing by 2000 places next at half the hook fade length
									// before cue out, e.g. a 3000 ms fade gives next 1.5 s before
									// it.
									NextPosition = _cueOutPosition - Bass.BASS_ChannelSeconds2Bytes(_chanHandle, config.MIXING_HookFadeOutLength / 2000.0);
								}
								else
								{
									NextPosition = Int64.MaxValue;
								}
							}
						}
						else
						{
							// Only tracks at least MIXING_NoFadingTrackLength seconds long keep a
							// fade-out; shorter ones have it cleared in the else branch.
							if (_myCoreEntry.Duration.TotalSeconds >= config.MIXING_NoFadingTrackLength)
							{
								if (IsFadeOutPositionSet && _cueOutPosition < _fadeOutPosition)
								{
									if (config.MIXING_ManualFadeOutLength > 0)
									{
										FadeOutPosition = _cueOutPosition - Bass.BASS_ChannelSeconds2Bytes(_chanHandle, config.MIXING_ManualFadeOutLength / 1000.0);
									}
									else
									{
										FadeOutPosition = Int64.MaxValue;
									}
								}
								if (IsNextPositionSet && _cueOutPosition < _nextPosition)
								{
									// The candidate for next is fade-out plus
									// MIXING_ManualMixDelayTime ms, or cue out itself when no
									// fade-out is set.
									long pos = IsFadeOutPositionSet ? _fadeOutPosition + Bass.BASS_ChannelSeconds2Bytes(_chanHandle, config.MIXING_ManualMixDelayTime / 1000.0) : _cueOutPosition;
									double diff = Bass.BASS_ChannelBytes2Seconds(_chanHandle, _cueOutPosition - pos);
									// A candidate at or past cue out, or less than half of
									// MIXING_AutoMixDelayTime before it, is pulled back. Example:
									// cue out 200 s, fade-out 195 s, manual delay 4000 ms gives
									// 199 s; that is 1 s before cue out, under the 2 s half of a
									// 4000 ms auto delay, so next becomes 198 s.
									if (pos >= _cueOutPosition || diff < config.MIXING_AutoMixDelayTime / 2000.0)
									{
										pos = _cueOutPosition - Bass.BASS_ChannelSeconds2Bytes(_chanHandle, config.MIXING_AutoMixDelayTime / 2000.0);
									}
									NextPosition = pos;
								}
							}
							else
							{
								// disallow fade outs on short tracks
								FadeOutPosition = Int64.MaxValue;
							}
						}
						// Restores the suppression state captured before the adjustments.
						_suppressTimelineEvents = tmp;
					}
				}
				else
				{
					// Unset branch: mirrors the set branch with Double.MaxValue and the gray,
					// default-tooltip look.
					_cuePointData.CueOut = Double.MaxValue;
					// set the coreentry cue data
					if (_myCoreEntry != null && _entryLoaded)
					{
						if (_hook)
						{
							_myCoreEntry.SetCuePoint(PFLStrings.HookmarkID, _cuePointData);
						}
						else
						{
							_myCoreEntry.CueOut = Double.MaxValue;
						}
						// mark entry as out of sync with disk metadata?
						if (Ga.Config.AutoSaveEventDataTAG)
						{
							_saveMetaDataTypes |= SaveMetaDataType.SAVE_METADATA;
						}
					}
					if (ProppJogDial != null)
					{
						// remove previous marker
						ProppJogDial.RemoveMarker(PFLStrings.JogCueOutEventID);
					}					
					_cueOutControl.Appearance.BorderColor = Color.LightGray;
					_cueOutControl.ToolTip = PFLStrings.CueOutControlToolTip;
				}
				try
				{
					((ToolTipTitleItem)_cueOutControl.SuperTip.Items[2]).Text = _cueOutControl.ToolTip;
				}
				catch {}
				// The outro tooltip is rebuilt with the outro time and OutroLength after every cue
				// out change.
				if (IsOutroPositionSet)
				{
					_outroControl.ToolTip = String.Format(PFLStrings.TempoPanelLeadOutMouseoverText, 
						Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(_chanHandle, _outroPosition), PFLStrings.TimeFormat), 
						OutroLength);
				}
				if (_playlistEntry != null && _entryLoaded)
				{
					_playlistEntry.ReassignTrackData(true);
				}
				if (ProppJogDial != null && ProppJogDial.IsRendered)
				{
					RenderTimelineStrips();
				}
				if (_entryLoaded)
				{
					// NextTrackRefresh runs only for a loaded entry; AssignTrackData makes its own
					// call after loading finishes.
					NextTrackRefresh(true, false);
				}
			}
		}

		public bool IsCueOutPositionSet
		{
			get
			{
				return _cueOutPosition != Int64.MaxValue;
			}
		}

		public void CueOutPositionClear()
		{
			CueOutPosition = Int64.MaxValue;
		}

		/// <summary>
		/// Smart zoom takes effect only when _magnifyLevel isn't 4 and _adjustPosition is zero; the
		/// setter stores the flag and mirrors it on the checkbox.
		/// </summary>
		public bool SmartWaveZoom
		{
			get
			{
				return _smartWaveZoom && _magnifyLevel != 4 && _adjustPosition == 0;
			}
			set
			{
				_smartWaveZoom = value;
				chkSmartZoom.Checked = _smartWaveZoom;
			}
		}

		public bool AutoSaveBPM
		{
			get { return _autoSaveBPM; }
			set
			{
				_autoSaveBPM = value;
				mnu_saveBPM.Checked = _autoSaveBPM;
			}
		}

		public bool AutoCalcBPM
		{
			get { return _autoCalcBPM; }
			set
			{
				_autoCalcBPM = value;
				mnu_autoCalcBPM.Checked = _autoCalcBPM;
				// Enabling always rebuilds detection: any existing handle is freed first, then a
				// new callback is set on the mixer with the configured period and the min/max BPM
				// packed by Utils.MakeLong.
				if (_autoCalcBPM)
				{
					if (_bpmCalcHandle != null)
					{
						BassFx.BASS_FX_BPM_Free(_mixerHandle);
						_bpmCalcHandle.Dispose();
						_bpmCalcHandle = null;
					}
					// BPM detection handle
					_bpmCalcHandle = new EasyBPMProc();
					_bpmCalcHandle.CallbackSet(_mixerHandle, (double)Ga.Config.AUDIO_BPMPeriod, Utils.MakeLong(Ga.Config.AUDIO_BPMmin, Ga.Config.AUDIO_BPMmax), 0);
				}
				else
				{
					// Disabling frees BPM detection on the mixer even when no handle object
					// exists.
					BassFx.BASS_FX_BPM_Free(_mixerHandle);
					if (_bpmCalcHandle != null)
					{
						_bpmCalcHandle.Dispose();
						_bpmCalcHandle = null;
					}
				}
			}
		}


		/// <summary>
		/// 0 selects a vertical tempo fader and 1 a horizontal one; any other value is ignored.
		/// </summary>
		public int FaderOrientation
		{
			get
			{
				return _faderOrientation;
			}
			set
			{
				if (value >= 0 && value <= 1)
				{
					_faderOrientation = value;
					if (_faderOrientation == 0)
					{
						sldrTempo.Orientation = ProppFrexx.UI.AVFader.OrientationStyle.Vertical;
					}
					else
					{
						sldrTempo.Orientation = ProppFrexx.UI.AVFader.OrientationStyle.Horizontal;
					}
				}
			}
		}

		// FaderRange
		// 0 = +/-8
		// 1 = +/-16
		// 2 = +/-30
		public int FaderRange
		{
			get
			{
				return _faderRange;
			}
			set
			{
				// Values other than 0, 1 or 2 are ignored and the current range stays.
				if (value < 0 || value > 2)
				{
					return;
				}
				_faderRange = value;
				switch (_faderRange)
				{
					case 0:
						// Blank label entries give unlabelled ticks between labelled ones; the
						// zero tick shows the play-at deselected text.
						ApplyTempoFaderScale(new ProppFrexx.UI.LevelTextEntry[]
						{
							new ProppFrexx.UI.LevelTextEntry(-8.0, PFLStrings.TempoFaderLabelMinus8),
							new ProppFrexx.UI.LevelTextEntry(-7.0, String.Empty),
							new ProppFrexx.UI.LevelTextEntry(-6.0, PFLStrings.TempoFaderLabelMinus6),
							new ProppFrexx.UI.LevelTextEntry(-5.0, String.Empty),
							new ProppFrexx.UI.LevelTextEntry(-4.0, PFLStrings.TempoFaderLabelMinus4),
							new ProppFrexx.UI.LevelTextEntry(-3.0, String.Empty),
							new ProppFrexx.UI.LevelTextEntry(-2.0, PFLStrings.TempoFaderLabelMinus2),
							new ProppFrexx.UI.LevelTextEntry(-1.0, String.Empty),
							new ProppFrexx.UI.LevelTextEntry(0.0, PFLStrings.TempoPanelPlayAtLabelDeselectedText),
							new ProppFrexx.UI.LevelTextEntry(1.0, String.Empty),
							new ProppFrexx.UI.LevelTextEntry(2.0, PFLStrings.TempoFaderLabelPlus2),
							new ProppFrexx.UI.LevelTextEntry(3.0, String.Empty),
							new ProppFrexx.UI.LevelTextEntry(4.0, PFLStrings.TempoFaderLabelPlus4),
							new ProppFrexx.UI.LevelTextEntry(5.0, String.Empty),
							new ProppFrexx.UI.LevelTextEntry(6.0, PFLStrings.TempoFaderLabelPlus6),
							new ProppFrexx.UI.LevelTextEntry(7.0, String.Empty),
							new ProppFrexx.UI.LevelTextEntry(8.0, PFLStrings.TempoFaderLabelPlus8)
						}, 8.0);
						mnu_faderRange8.Checked = true;
						break;
					case 1:
						ApplyTempoFaderScale(new ProppFrexx.UI.LevelTextEntry[]
						{
							new ProppFrexx.UI.LevelTextEntry(-16.0, PFLStrings.TempoFaderLabelMinus16),
							new ProppFrexx.UI.LevelTextEntry(-15.0, String.Empty),
							new ProppFrexx.UI.LevelTextEntry(-12.5, String.Empty),
							new ProppFrexx.UI.LevelTextEntry(-10.0, PFLStrings.TempoFaderLabelMinus10),
							new ProppFrexx.UI.LevelTextEntry(-7.5, String.Empty),
							new ProppFrexx.UI.LevelTextEntry(-5.0, PFLStrings.TempoFaderLabelMinus5),
							new ProppFrexx.UI.LevelTextEntry(-2.5, String.Empty),
							new ProppFrexx.UI.LevelTextEntry(0.0, PFLStrings.TempoPanelPlayAtLabelDeselectedText),
							new ProppFrexx.UI.LevelTextEntry(2.5, String.Empty),
							new ProppFrexx.UI.LevelTextEntry(5.0, PFLStrings.TempoFaderLabelPlus5),
							new ProppFrexx.UI.LevelTextEntry(7.5, String.Empty),
							new ProppFrexx.UI.LevelTextEntry(10.0, PFLStrings.TempoFaderLabelPlus10),
							new ProppFrexx.UI.LevelTextEntry(12.5, String.Empty),
							new ProppFrexx.UI.LevelTextEntry(15.0, String.Empty),
							new ProppFrexx.UI.LevelTextEntry(16.0, PFLStrings.TempoFaderLabelPlus16)
						}, 16.0);
						mnu_faderRange16.Checked = true;
						break;
					case 2:
						ApplyTempoFaderScale(new ProppFrexx.UI.LevelTextEntry[]
						{
							new ProppFrexx.UI.LevelTextEntry(-30.0, PFLStrings.TempoFaderLabelMinus30),
							new ProppFrexx.UI.LevelTextEntry(-25.0, String.Empty),
							new ProppFrexx.UI.LevelTextEntry(-20.0, PFLStrings.TempoFaderLabelMinus20),
							new ProppFrexx.UI.LevelTextEntry(-15.0, String.Empty),
							new ProppFrexx.UI.LevelTextEntry(-10.0, PFLStrings.TempoFaderLabelMinus10),
							new ProppFrexx.UI.LevelTextEntry(-5.0, String.Empty),
							new ProppFrexx.UI.LevelTextEntry(0.0, PFLStrings.TempoPanelPlayAtLabelDeselectedText),
							new ProppFrexx.UI.LevelTextEntry(5.0, String.Empty),
							new ProppFrexx.UI.LevelTextEntry(10.0, PFLStrings.TempoFaderLabelPlus10),
							new ProppFrexx.UI.LevelTextEntry(15.0, String.Empty),
							new ProppFrexx.UI.LevelTextEntry(20.0, PFLStrings.TempoFaderLabelPlus20),
							new ProppFrexx.UI.LevelTextEntry(25.0, String.Empty),
							new ProppFrexx.UI.LevelTextEntry(30.0, PFLStrings.TempoFaderLabelPlus30)
						}, 30.0);
						mnu_faderRange30.Checked = true;
						break;
				}
			}
		}

		/// <summary>
		/// sets the tempo fader scale and keeps the current tempo within the new range
		/// </summary>
		private void ApplyTempoFaderScale(ProppFrexx.UI.LevelTextEntry[] levelText, double range)
		{
			sldrTempo.SuspendLayout();
			sldrTempo.LevelText = levelText;
			sldrTempo.Maximum = range;
			sldrTempo.Minimum = -range;
			// After the range shrinks, a tempo outside it is moved to the nearest bound through
			// SetTempo, e.g. +12 becomes +8 with the ±8 scale, with master tempo kept when in
			// CDJ_MT mode.
			if (sldrTempo.Value > sldrTempo.Maximum)
			{
				SetTempo((float)sldrTempo.Maximum, TempoMode == TempoModeType.CDJ_MT);
			}
			else if (sldrTempo.Value < sldrTempo.Minimum)
			{
				SetTempo((float)sldrTempo.Minimum, TempoMode == TempoModeType.CDJ_MT);
			}
			sldrTempo.ResumeLayout(true);
		}

		/// <summary>
		/// Switches between the entry's hook cue set and its default cue set.
		/// </summary>
		public bool Hook
		{
			get
			{
				return _hook;
			}
			set
			{
				// The switch happens only on a real change, with an entry present, never into hook
				// mode for a URL entry, and only while playing or paused and not fading; otherwise
				// the call does nothing.
				if (_hook != value && _myCoreEntry != null 
					&& (!value || !_myCoreEntry.IsURL) && IsPlayingPaused && !_isFading)
				{
					_hook = value;
					// A fresh CuePoint is used during the clears so they don't write over the cue
					// set being left.
					_cuePointData = new CuePoint();
					// disable event handling
					_entryLoaded = false;
					// With _entryLoaded false, the clear calls below skip writing back to the core
					// entry, so both stored cue sets survive the switch.
					_suppressTimelineEvents = true;
					// clear previous cue points
					CueInPositionClear();
					FullLevelPositionClear();
					Ramp2PositionClear();
					RampPositionClear();
					OutroPositionClear();
					FadeOutPositionClear();
					NextPositionClear();
					CueOutPositionClear();
					// clear all volume points
					if (ProppJogDial != null)
					{
						ProppJogDial.ClearAllVolumePoints();
					}
					// remove all events
					for (int i = _myCoreEntry.GetEventEntryCount() - 1; i >= 0; i--)
					{
						EventEntry eventEntry = _myCoreEntry.GetEventEntry(i);
						if (eventEntry != null && eventEntry.Position >= 0)
						{
							long pos = Bass.BASS_ChannelSeconds2Bytes(_chanHandle, eventEntry.Position);
							SyncEventRemove(pos, eventEntry.EventType, true);
						}
					}
					// force removal of remote sync events
					RemoveSyncEvents(-1, Int64.MaxValue, SyncEventType.TrackInsert);
					RemoveSyncEvents(-1, Int64.MaxValue, SyncEventType.PlaylistInsert);
					RemoveSyncEvents(-1, Int64.MaxValue, SyncEventType.FXChange);
					RemoveSyncEvents(-1, Int64.MaxValue, SyncEventType.TempoChange);
					RemoveSyncEvents(-1, Int64.MaxValue, SyncEventType.ExecuteCommand);
					// clear remote markers from Jog
					if (ProppJogDial != null)
					{
						// Removes remote, hotcue, loop and loop filter markers by prefix; cue
						// markers were already removed by the clears above.
						foreach (string marker in ProppJogDial.GetMarkers())
						{
							if (marker.StartsWith(PFLStrings.JogRemoteMarkerPrefix) ||
								marker.StartsWith(PFLStrings.JogHotcueMarkerPrefix) ||
								marker.StartsWith(PFLStrings.JogLoopMarkerStartPrefix) ||
								marker.StartsWith(PFLStrings.JogLoopMarkerEndPrefix) ||
								marker.StartsWith(PFLStrings.JogLoopFilterPrefix))
							{
								ProppJogDial.RemoveMarker(marker);
							}
						}
					}
					// reenable event handling
					_entryLoaded = true;
					_suppressTimelineEvents = false;		

					// Hook mode sets the option flag, switches the spectrogram to red tones and
					// loads the hook cue set, or an empty one if the entry has none.
					if (_hook)
					{
						// set up hook cue data
						_myCoreEntry.Options |= MediaEntryOptions.UseHookCuePoints;
						vizSpectralSpectrogram.GlowColor = Color.Tomato;
						vizSpectralSpectrogram.BackColor = Color.Red;
						vizSpectralSpectrogram.ShineColor = Color.WhiteSmoke;
						_cuePointData = _myCoreEntry.GetCuePoint(PFLStrings.HookmarkID);
						if (_cuePointData == null)
						{
							_cuePointData = new CuePoint();
						}
					}
					else
					{
						// reset cue data to default
						_myCoreEntry.Options &= ~MediaEntryOptions.UseHookCuePoints;
						vizSpectralSpectrogram.GlowColor = Color.FromArgb(141, 189, 255);
						vizSpectralSpectrogram.BackColor = Color.Black;
						vizSpectralSpectrogram.ShineColor = Color.LightGray;
						// The empty id selects the entry's default cue set.
						_cuePointData = _myCoreEntry.GetCuePoint("");
					}
					// The chosen cue set is applied to the channel before rewinding.
					AssignTrackData(_myCoreEntry);
					Rewind(false);
				}
			}
		}

		/// <summary>
		/// Returning false keeps the designer from serializing Hook.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeHook()
		{
			return false;
		}

		/// <summary>
		/// Each supertip item's text color is the skin's translation of black, so it follows the
		/// active skin.
		/// </summary>
		internal void ApplySuperTipForeColors()
		{
			// Do not allow dark themes to highlight itemized controls in superTip
			Color fontColor = DevExpress.Skins.CommonSkins.GetSkin(this.LookAndFeel).TranslateColor(Color.Black);
			TT_Cue_In.Appearance.ForeColor = fontColor;
			TT_Play_At.Appearance.ForeColor = fontColor;
			TT_Full_Level.Appearance.ForeColor = fontColor;
			TT_Ramp.Appearance.ForeColor = fontColor;
			TT_Ramp2.Appearance.ForeColor = fontColor;
			TT_Lead_Out.Appearance.ForeColor = fontColor;
			TT_FadeOut.Appearance.ForeColor = fontColor;
			TT_Cue_Out.Appearance.ForeColor = fontColor;
			TT_Next.Appearance.ForeColor = fontColor;
			TT_Tempo.Appearance.ForeColor = fontColor;
			TT_Master_Tempo.Appearance.ForeColor = fontColor;
			TT_Ramp2.Appearance.ForeColor = fontColor;
		}


		#endregion

		#region Public Methods

		public void UpdateConfig()
		{
			// Reapplies configuration; replay gain is calculated only when auto-calc is on and
			// either the gain or the peak is missing.
			DefaultZoomLength = Ga.Config.PLAYER_DefaultZoomDistance;
			if (Ga.Config.ReplayGainAutoCalc &&
				(!TrackHasReplayGain || !TrackHasReplayGainPeak))
			{
				CalcTrackReplayGain();
			}
			SetMasterTempo(true);
			// reset previous choices
			btnBPMSelectPri.Visible = true;
			btnBPMSelectSec.Visible = false;
			// toggle tool tips
			cmgrPlayerToolTips.Active = Ga.Preferences.ShowToolTips;
			// sync tempo fader animation
			FaderSpeed = 3;
			// FaderSpeed and the tempo fader timer interval are reset here along with the other
			// settings.
			tmrTempoFader.Interval = 90;
		}


		/// <summary>
		/// Adds a source with the downmix and pause flags applied as configured; such sources
		/// aren't tracked in _mixerSources and are removed with RemoveMixerMainSource.
		/// </summary>
		public bool AddMixerMainSource(int mixerSource, bool paused)
		{
			bool success = false;
			BASSFlag flags = 0;
			if (Ga.Config.AUDIO_Downmix)
			{
				flags |= BASSFlag.BASS_MIXER_DOWNMIX;
			}
			if (paused)
			{
				flags |= BASSFlag.BASS_MIXER_PAUSE;
			}
			// add source
			if (BassMix.BASS_Mixer_StreamAddChannel(_mixerHandle, mixerSource, flags))
			{
				success = true;
			}
			return success;
		}

		/// <summary>
		/// Caller flags are kept, with downmix and pause added; dead sources are purged before a
		/// successful add is recorded.
		/// </summary>
		public bool AddMixerOtherSource(int mixerSource, bool paused, BASSFlag flags)
		{
			bool success = false;
			if (Ga.Config.AUDIO_Downmix)
			{
				flags |= BASSFlag.BASS_MIXER_DOWNMIX;
			}
			if (paused)
			{
				flags |= BASSFlag.BASS_MIXER_PAUSE;
			}
			// add source
			if (BassMix.BASS_Mixer_StreamAddChannel(_mixerHandle, mixerSource, flags))
			{
				success = true;
			}
			PurgeMixerSources();
			if (success)
			{
				// Every access to _mixerSources in this code is made under a lock on the list.
				lock (_mixerSources)
				{
					_mixerSources.Add(mixerSource);
				}
			}
			return success;
		}

		/// <summary>
		/// removes a mixer source which has been previously added
		/// </summary>
		public bool RemoveMixerMainSource(int mixerSource)
		{
			return BassMix.BASS_Mixer_ChannelRemove(mixerSource);
		}

		public void RemoveMixerOtherSources()
		{
			lock (_mixerSources)
			{
				foreach (int handle in _mixerSources)
				{
					// Each tracked source has its volume slid to -1 over 30 ms; the list is
					// emptied at once without waiting for the slides.
					Bass.BASS_ChannelSlideAttribute(handle, BASSAttribute.BASS_ATTRIB_VOL, -1, 30);
				}
				_mixerSources.Clear();
			}
		}

		/// <summary>
		/// This method will remove all mixer players which are no longer alive
		/// </summary>
		void PurgeMixerSources()
		{
			lock (_mixerSources)
			{
				for (int i = _mixerSources.Count - 1; i >= 0; i--)
				{
					int handle = _mixerSources[i];
					// A null BASS_ChannelGetInfo result means the handle is no longer valid, so it
					// is taken off the mixer and freed; iterating backwards keeps indices valid
					// while removing.
					if (Bass.BASS_ChannelGetInfo(handle) == null)
					{
						// remove mixer stream
						BassMix.BASS_Mixer_ChannelRemove(handle);
						// free resources
						PlayerHelper.FreeStream(handle);
						// remove from enumerator
						_mixerSources.Remove(handle);
					}
				}
			}
		}


		/// <summary>
		/// Assigns the track that will show up in the metadata window.
		/// </summary>
		/// <param name="newTrack">A mediaentry whose AudioPath may be null if it is an embedded type</param>
		public void AssignTrack(MediaEntry newTrack, IPFLEnabled player, bool fromStart, TreeListNode newNode)
		{
			// Track changes are ignored while a fade is in progress.
			if (_isFading)
				return;

			_stampTime = System.DateTime.Now;
			// crucial define the remote player
			_playlistEntry = player;
			// A null track stops playback, forgets the entry and hides the window.
			if (newTrack == null)
			{
				try
				{
					Stop();
				}
				catch {}
				_myCoreEntry = null;
				_isFading = false;
				this.Hide();
				return;
			}
			else if (newTrack.IsAudioFile || newTrack.IsEmbeddedType)
			{
				// Only audio files and embedded types are opened; any other kind of entry leaves
				// the current state as it is.
				this.SuspendLayout();
				if (!this.Visible)
				{
					this.Visible = true;
				}
				this.BringToFront();
				this.Activate();
				this.ResumeLayout();
				// A playing preview is stopped before the new entry replaces it.
				if (HasSource)
				{
					// cull preview
					Stop();
				}
				// define the current coreentry and node
				_myCoreEntry = newTrack;
				_myNode = newNode;
				// Without an owning player the volume curve is used.
				UseVolumeCurve = player == null ? true : player.UseVolumeCurve;
				// prepare audio levels
				WaveForm wf = null;
				if (_myNode != null)
				{
					try
					{
						// A waveform cached in the node's "WaveForm" column is used when there is
						// no player; any failure reading it leaves null.
						wf = _myNode["WaveForm"] as WaveForm;
					}
					catch
					{
						wf = null;
					}
				}
				Start(player == null ? wf : player.WaveForm, fromStart, true);
			}
		}

		/// <summary>
		/// Initialize jog and more from the track data
		/// </summary>
		/// <param name="entry"></param>
		public void AssignTrackData(MediaEntry entry)
		{
			// Needs an entry and an open channel. Cue in, full level and both ramps treat -1 as
			// unset, while outro, fade-out, next and cue out treat Double.MaxValue as unset.
			if (entry != null && _chanHandle != 0)
			{
				// disable event handling
				_suppressTimelineEvents = true;
				_entryLoaded = false;
				// store all cue points locations
				if (_cuePointData.CueIn != -1)
				{
					CueInPosition = Bass.BASS_ChannelSeconds2Bytes(_chanHandle, _cuePointData.CueIn);
				}
				else
				{
					CueInPositionClear();
				}
				if (_cuePointData.FullLevel != -1)
				{
					FullLevelPosition = Bass.BASS_ChannelSeconds2Bytes(_chanHandle, _cuePointData.FullLevel);
				}
				else
				{
					FullLevelPositionClear();
				}
				if (_cuePointData.Ramp != -1)
				{
					RampPosition = Bass.BASS_ChannelSeconds2Bytes(_chanHandle, _cuePointData.Ramp);
				}
				else
				{
					RampPositionClear();
				}
				if (_cuePointData.Ramp2 != -1)
				{
					Ramp2Position = Bass.BASS_ChannelSeconds2Bytes(_chanHandle, _cuePointData.Ramp2);
				}
				else
				{
					Ramp2PositionClear();
				}
				if (_cuePointData.Outro != Double.MaxValue)
				{
					OutroPosition = Bass.BASS_ChannelSeconds2Bytes(_chanHandle, _cuePointData.Outro);
				}
				else
				{
					OutroPositionClear();
				}
				if (_cuePointData.FadeOut != Double.MaxValue)
				{
					FadeOutPosition = Bass.BASS_ChannelSeconds2Bytes(_chanHandle, _cuePointData.FadeOut);
				}
				else
				{
					FadeOutPositionClear();
				}
				// Next is applied before cue out, so its clamp checks against the cue out current
				// at that moment, which is the track length if none is set.
				if (_cuePointData.Next != Double.MaxValue)
				{
					NextPosition = Bass.BASS_ChannelSeconds2Bytes(_chanHandle, _cuePointData.Next);
				}
				else
				{
					NextPositionClear();
				}
				if (_cuePointData.CueOut != Double.MaxValue)
				{
					CueOutPosition = Bass.BASS_ChannelSeconds2Bytes(_chanHandle, _cuePointData.CueOut);
				}
				else
				{
					CueOutPositionClear();
				}
				//
				// Volume points
				//
				long fade = -1;
				int pntCount = entry.GetVolumePointCount(_hook);
				for (int idx = 0; idx < pntCount; idx++)
				{
					VolumePoint pp = entry.GetVolumePoint(idx, _hook);
					// A volume point at Double.MaxValue maps to Int64.MaxValue bytes.
					if (pp.Position == Double.MaxValue)
					{
						fade = Int64.MaxValue;
					}
					else
					{
						// Seconds go to bytes, are adjusted, then go back to seconds; a differing
						// result replaces the stored position so the entry matches what the
						// channel can represent.
						fade = Bass.BASS_ChannelSeconds2Bytes(_chanHandle, pp.Position);
						// validate the number by converting it back to seconds
						double pos = Bass.BASS_ChannelBytes2Seconds(_chanHandle, PlayerHelper.AdjustPosition(_chanHandle, fade));
						if (pp.Position != pos)
						{
							// adjust for possible rounding mismatch
							pp.Position = pos;
						}
					}
					// The point is added first and its level is set afterwards.
					VolumePointAdd(fade, true);
					VolumePointSet(fade, pp.Level, true);
				}
				//
				// Events
				//
				if (!_hook)
				{
					int eventCount = entry.GetEventEntryCount();
					for (int i = 0; i < eventCount; i++)
					{
						EventEntry eventEntry = entry.GetEventEntry(i);
						if (eventEntry != null && eventEntry.Position >= 0)
						{
							fade = Bass.BASS_ChannelSeconds2Bytes(_chanHandle, eventEntry.Position);
							double pos = Bass.BASS_ChannelBytes2Seconds(_chanHandle, PlayerHelper.AdjustPosition(_chanHandle, fade));
							if (eventEntry.Position != pos)
							{
								eventEntry.Position = pos;
							}
							SyncEventAdd(-1, fade, eventEntry.EventType, eventEntry.Data, true);
						}
					}
				}
				//
				// Hotcues
				//
				for (int i = 0; i < 10; i++)
				{
					// Ten hotcue slots; a negative stored position clears the slot with -1.
					double pos = entry.GetHotStartPosition(i);
					if (pos >= 0)
					{
						SetHotStartPosition(i, Bass.BASS_ChannelSeconds2Bytes(_chanHandle, pos), false);
					}
					else
					{
						SetHotStartPosition(i, -1, false);
					}
				}
				// Resets the play-at label and the speed offset to normal play.
				lblPlayAt.Tag = PFLStrings.TempoPanelPlayAtLabelDeselectedText;
				_playSpeedOffset = 0f;
				lblCurrentPlaySpeed.Text = PFLStrings.TempoPanelPlayNormalText;
				//
				// Loops
				//
				for (int i = 0; i < 5; i++)
				{
					// Each of the five loop slots is cleared and bound to the current channel and
					// mixer before any stored loop is applied.
					_reverbPoints[i].RemoveLoop();
					_reverbPoints[i].Channel = _chanHandle;
					_reverbPoints[i].Mixer = _mixerHandle;
					LoopPoint entryRv = entry.GetLoopPoint(i);
					if (entryRv != null)
					{
						_reverbPoints[i].LoopType = entryRv.LoopType;
						_reverbPoints[i].LoopStart = Bass.BASS_ChannelSeconds2Bytes(_chanHandle, entryRv.LoopStart);
						_reverbPoints[i].LoopEnd = Bass.BASS_ChannelSeconds2Bytes(_chanHandle, entryRv.LoopEnd);
					}
				}
				bpmTap(0, true, false);
				RenderOverlay(3);
				RenderOverlay(4);

				// enable event handling
				_entryLoaded = true;
				_suppressTimelineEvents = false;

				// ensure those dials which need refreshed are set correctly
				NextTrackRefresh(true, true);

				if (ProppJogDial != null && ProppJogDial.IsRendered)
				{
					RenderTimelineStrips();
				}
			}
		}

		#endregion
	}
}
