/*
 * Loads the track held in ELB into the player and keeps the playing channel in step with it. Start
 * resets cue, event and volume data as ELB's flags require, picks the cue point set and sets tLj.
 * It then runs CreateSourceStreams on a pool thread, which opens the BASS stream and wraps it
 * where needed. OnSourceStreamsCreated then adds the channel to the mixer or resets the player on
 * failure. ReassignTrackData copies ELB's current data onto the channel okL. The other methods
 * read the volume curve, drive the peak meters and tear the player down.
 */
#region Using directives
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.Remoting.Messaging;
using System.Threading.Tasks;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using ProppFrexx.UI;

using Un4seen.Bass;
using Un4seen.Bass.AddOn.Fx;
using Un4seen.Bass.AddOn.Tags;
using Un4seen.Bass.Misc;
#endregion
namespace ProppFrexx
{
	public partial class PFLPlayer : XtraForm
	{
		/// <summary>
		/// Re-applies ELB's tempo, gain, cue points, volume points, hot starts and events to the
		/// already open channel okL without reopening it; does nothing while ELB is null.
		/// </summary>
		public void ReassignTrackData()
		{
			if (ELB != null)
			{
				if (ELB.IsEmbeddedType)
				{
					// Embedded types are only rewound, so none of the data below is re-applied to
					// them.
					Rewind(set: true);
					return;
				}
				Mj4(whs: false);
				// The second argument is true only in CDJ_MT tempo mode.
				SetTempo(ELB.GetTempo(TrackPositionSeconds), TempoMode == TempoModeType.CDJ_MT);
				cEx.Number = ELB.BPM * ae7;
				UpdateGain(ELB.Gain);
				// nXC's colour is picked by priority: mute (OrangeRed) over OON checked
				// (CornflowerBlue) over a non-zero HEi or oEf (LightGreen), else Silver.
				if (Mute)
				{
					nXC.ForeColor = Color.OrangeRed;
				}
				else if (OON.Checked)
				{
					nXC.ForeColor = Color.CornflowerBlue;
				}
				else if (HEi.Value != 0.0 || oEf.Value != 0.0)
				{
					nXC.ForeColor = Color.LightGreen;
				}
				else
				{
					nXC.ForeColor = Color.Silver;
				}
				// All positions below are converted to bytes on okL, so nothing is re-applied
				// while no channel is open (okL is 0).
				if (okL != 0)
				{
					// gkb and MLQ are flipped for the whole rebuild and set back the other way
					// after the event entries.
					gkb = true;
					MLQ = false;
					if (XLy != null)
					{
						XLy.ClearAllVolumePoints();
					}
					// With JLV set, the cue point is looked up by a fixed name and a fresh
					// CuePoint is used if none exists; otherwise the unnamed one is used, with no
					// null check.
					if (JLV)
					{
						RLn = ELB.GetCuePoint(AO.ON.bbQ(12144));
						if (RLn == null)
						{
							RLn = new CuePoint();
						}
					}
					else
					{
						RLn = ELB.GetCuePoint(string.Empty);
					}
					// CueIn, FullLevel, Ramp and Ramp2 use -1.0 for unset, while Outro, FadeOut,
					// Next and CueOut use double.MaxValue; each set value is converted from
					// seconds to bytes on okL and each unset one is cleared.
					if (RLn.CueIn != -1.0)
					{
						CueInPosition = Un4seen.Bass.Bass.BASS_ChannelSeconds2Bytes(okL, RLn.CueIn);
					}
					else
					{
						CueInPositionClear();
					}
					if (RLn.FullLevel != -1.0)
					{
						FullLevelPosition = Un4seen.Bass.Bass.BASS_ChannelSeconds2Bytes(okL, RLn.FullLevel);
					}
					else
					{
						FullLevelPositionClear();
					}
					if (RLn.Ramp != -1.0)
					{
						RampPosition = Un4seen.Bass.Bass.BASS_ChannelSeconds2Bytes(okL, RLn.Ramp);
					}
					else
					{
						RampPositionClear();
					}
					if (RLn.Ramp2 != -1.0)
					{
						Ramp2Position = Un4seen.Bass.Bass.BASS_ChannelSeconds2Bytes(okL, RLn.Ramp2);
					}
					else
					{
						Ramp2PositionClear();
					}
					if (RLn.Outro != double.MaxValue)
					{
						OutroPosition = Un4seen.Bass.Bass.BASS_ChannelSeconds2Bytes(okL, RLn.Outro);
					}
					else
					{
						OutroPositionClear();
					}
					if (RLn.FadeOut != double.MaxValue)
					{
						FadeOutPosition = Un4seen.Bass.Bass.BASS_ChannelSeconds2Bytes(okL, RLn.FadeOut);
					}
					else
					{
						FadeOutPositionClear();
					}
					if (RLn.Next != double.MaxValue)
					{
						NextPosition = Un4seen.Bass.Bass.BASS_ChannelSeconds2Bytes(okL, RLn.Next);
					}
					else
					{
						NextPositionClear();
					}
					if (RLn.CueOut != double.MaxValue)
					{
						CueOutPosition = Un4seen.Bass.Bass.BASS_ChannelSeconds2Bytes(okL, RLn.CueOut);
					}
					else
					{
						CueOutPositionClear();
					}
					if (XLy != null)
					{
						int volumePointCount = ELB.GetVolumePointCount(JLV);
						for (int i = 0; i < volumePointCount; i++)
						{
							VolumePoint volumePoint = ELB.GetVolumePoint(i, JLV);
							// Points with a negative or MaxValue position are skipped. Each stored
							// position is snapped through AdjustPosition and written back to ELB
							// when it differs. XLy still receives the unsnapped byte position.
							if (volumePoint.Position >= 0.0 && volumePoint.Position < double.MaxValue)
							{
								long position = Un4seen.Bass.Bass.BASS_ChannelSeconds2Bytes(okL, volumePoint.Position);
								double num = Un4seen.Bass.Bass.BASS_ChannelBytes2Seconds(okL, PlayerHelper.AdjustPosition(okL, position));
								if (volumePoint.Position != num)
								{
									volumePoint.Position = num;
								}
								XLy.AddVolumePoint(position, volumePoint.Level);
							}
						}
					}
					// Ten hot start slots, 0 to 9; a negative stored position clears the slot by
					// passing -1.
					for (int j = 0; j < 10; j++)
					{
						double hotStartPosition = ELB.GetHotStartPosition(j);
						if (hotStartPosition >= 0.0)
						{
							SetHotStartPosition(j, Un4seen.Bass.Bass.BASS_ChannelSeconds2Bytes(okL, hotStartPosition), bypassInvoke: false);
						}
						else
						{
							SetHotStartPosition(j, -1L, bypassInvoke: false);
						}
					}
					// C4H is called over the full byte range, from -1 to long.MaxValue, for five
					// sync types before the events are added again below.
					C4H(-1L, long.MaxValue, SyncEventType.TrackInsert);
					C4H(-1L, long.MaxValue, SyncEventType.PlaylistInsert);
					C4H(-1L, long.MaxValue, SyncEventType.FXChange);
					C4H(-1L, long.MaxValue, SyncEventType.TempoChange);
					C4H(-1L, long.MaxValue, SyncEventType.ExecuteCommand);
					if (XLy != null)
					{
						string[] markers = XLy.GetMarkers();
						foreach (string text in markers)
						{
							// Removes every XLy marker whose text starts with any of five
							// prefixes.
							if (text.StartsWith(AO.ON.bbQ(244916)) || text.StartsWith(AO.ON.bbQ(244926)) || text.StartsWith(AO.ON.bbQ(244936)) || text.StartsWith(AO.ON.bbQ(244946)) || text.StartsWith(AO.ON.bbQ(244956)))
							{
								XLy.RemoveMarker(text);
							}
						}
					}
					// Event entries are re-added only when JLV is false. Their positions are
					// snapped and written back like volume points, and each is added with equal
					// start and end bytes.
					if (!JLV)
					{
						int eventEntryCount = ELB.GetEventEntryCount();
						for (int l = 0; l < eventEntryCount; l++)
						{
							EventEntry eventEntry = ELB.GetEventEntry(l);
							if (eventEntry == null || eventEntry.Position < 0.0)
							{
								continue;
							}
							long position2 = Un4seen.Bass.Bass.BASS_ChannelSeconds2Bytes(okL, eventEntry.Position);
							double num2 = Un4seen.Bass.Bass.BASS_ChannelBytes2Seconds(okL, PlayerHelper.AdjustPosition(okL, position2));
							if (eventEntry.Position != num2)
							{
								eventEntry.Position = num2;
							}
							vQZ(position2, position2, eventEntry.EventType, eventEntry.Data, addNonMeta: true);
						}
					}
					MLQ = true;
					gkb = false;
					qa4(syncTempo: true, true);
					if (XLy != null && XLy.IsRendered)
					{
						eac();
					}
					// The soundbed stream is rebuilt only while IsPlayingPaused. The old one is
					// removed from the mixer and freed first, so two never play at once.
					if (IsPlayingPaused)
					{
						if (ykN != 0)
						{
							RemoveMixerMainSource(ykN);
							PlayerHelper.FreeStream(ykN);
							ykN = 0;
						}
						// The soundbed lives in the event entry at -5.0 seconds. It loops, and its
						// volume is set only when the gain is below 1.
						EventEntry eventEntry2 = ELB.GetEventEntry(-5.0);
						if (eventEntry2 != null && eventEntry2.EventType == TrackEventType.SoundBed && eventEntry2.Data is EventEntrySoundbed eventEntrySoundbed && !string.IsNullOrEmpty(eventEntrySoundbed.Filename))
						{
							ykN = PlayerHelper.CreateSourceStream(eventEntrySoundbed.Filename, false, 44100);
							if (ykN != 0)
							{
								Un4seen.Bass.Bass.BASS_ChannelFlags(ykN, BASSFlag.BASS_SAMPLE_LOOP, BASSFlag.BASS_SAMPLE_LOOP);
								if (eventEntrySoundbed.Gain < 1f)
								{
									Un4seen.Bass.Bass.BASS_ChannelSetAttribute(ykN, BASSAttribute.BASS_ATTRIB_VOL, eventEntrySoundbed.Gain);
								}
								AddMixerMainSource(ykN, true);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// When ALW is false, returns 1 with duration 0 and nextLevel 1. When ALW is true but there
		/// is no ELB or source, returns 1 and leaves both refs untouched. Otherwise ELB computes
		/// the level, with reverse direction when PlayDirection is -1.
		/// </summary>
		public float GetEffectiveVolumeLevel(double position, ref double duration, ref float nextLevel)
		{
			float result;
			if (!ALW)
			{
				duration = 0.0;
				nextLevel = 1f;
				result = 1f;
			}
			else
			{
				if (ELB != null && HasSource)
				{
					return ELB.GetVolumeLevel(position, TrackLengthSeconds, volumeCurveZeroLevel: false, (int)PlayDirection == -1, ref duration, ref nextLevel);
				}
				result = 1f;
			}
			return result;
		}

		/// <summary>
		/// Byte-position form of the overload above: converts via okL to seconds and truncates
		/// duration to whole milliseconds, e.g. 1.2345 s gives 1234.
		/// </summary>
		public float GetEffectiveVolumeLevel(long position, ref int duration, ref float nextLevel)
		{
			double duration2 = 0.0;
			float effectiveVolumeLevel = GetEffectiveVolumeLevel(Un4seen.Bass.Bass.BASS_ChannelBytes2Seconds(okL, position), ref duration2, ref nextLevel);
			duration = (int)(duration2 * 1000.0);
			return effectiveVolumeLevel;
		}

		/// <summary>
		/// Ignores ALW and always asks for forward direction; without ELB or a source it returns 0
		/// when volumeCurveZeroLevel is set, else 1.
		/// </summary>
		public float GetEffectiveVolumeLevel(long position, bool volumeCurveZeroLevel)
		{
			if (ELB == null || !HasSource)
			{
				if (!volumeCurveZeroLevel)
				{
					return 1f;
				}
				return 0f;
			}
			double duration = 0.0;
			float nextLevel = 0f;
			return ELB.GetVolumeLevel(Un4seen.Bass.Bass.BASS_ChannelBytes2Seconds(okL, position), TrackLengthSeconds, volumeCurveZeroLevel, direction: false, ref duration, ref nextLevel);
		}

		/// <summary>
		/// Dk4 takes over the settings before ELB and Dk4 are cleared. Exceptions from Stop are
		/// swallowed so the reset below still runs.
		/// </summary>
		public void PFLStop(bool hide)
		{
			if (Dk4 != null)
			{
				Dk4.TakeoverPFLSettings(enablePlayer: false, clearData: true);
			}
			if (wLS != null && wLS.TreeList != null)
			{
				wLS.TreeList.RefreshNode(wLS);
			}
			try
			{
				Stop();
			}
			catch
			{
			}
			ELB = null;
			Dk4 = null;
			tLj = false;
			if (hide)
			{
				Hide();
			}
			// The cast fails silently when Owner is not a ProppFrexx_Tagger.
			try
			{
				((ProppFrexx_Tagger)base.Owner).IsPFLPlayerShown = false;
			}
			catch
			{
			}
		}

		/// <summary>
		/// Reads RLp's parameters into fLR; slots 0 and 1 feed the meters' Value and slots 2 and 3
		/// their ValueRMS. When both slot-0 and slot-1 peaks read zero, the held values halve on
		/// each call instead of dropping at once.
		/// </summary>
		public void UpdatePLM()
		{
			if (Bass.BASS_FXGetParameters(RLp, fLR))
			{
				if (fLR.fPeak[0] != 0f || fLR.fPeak[1] != 0f)
				{
					eLa[0] = fLR.fPeak[0];
					eLa[1] = fLR.fPeak[1];
				}
				else
				{
					if (eLa[0] > 0f)
					{
						eLa[0] /= 2f;
					}
					else if (eLa[0] < 0.0005f)
					{
						eLa[0] = 0f;
					}
					if (eLa[1] > 0f)
					{
						eLa[1] /= 2f;
					}
					else if (eLa[1] < 0.0005f)
					{
						eLa[1] = 0f;
					}
				}
				eLa[2] = fLR.fPeak[2];
				eLa[3] = fLR.fPeak[3];
			}
			else
			{
				eLa[0] = 0f;
				eLa[1] = 0f;
				eLa[2] = 0f;
				eLa[3] = 0f;
			}
			// Scales to 32768 for full scale times tLD, e.g. peak 0.5 with tLD 1 gives 16384.
			dL4[0] = (int)(32768f * eLa[0] * tLD);
			dL4[1] = (int)(32768f * eLa[1] * tLD);
			dL4[2] = (int)(32768f * eLa[2] * tLD);
			dL4[3] = (int)(32768f * eLa[3] * tLD);
			NEl.Value = dL4[0];
			NEl.ValueRMS = dL4[2];
			QEg.Value = dL4[1];
			QEg.ValueRMS = dL4[3];
			// Above 32768 shows red; from 32022 (about 0.977 of full scale) shows orange;
			// otherwise Transparent is assigned only when not already set.
			if (dL4[0] > 32768)
			{
				qXQ.BackColor = Color.Red;
			}
			else if (dL4[0] >= 32022)
			{
				qXQ.BackColor = Color.Orange;
			}
			else if (qXQ.BackColor != Color.Transparent)
			{
				qXQ.BackColor = Color.Transparent;
			}
			if (dL4[1] > 32768)
			{
				lXj.BackColor = Color.Red;
			}
			else if (dL4[1] >= 32022)
			{
				lXj.BackColor = Color.Orange;
			}
			else if (lXj.BackColor != Color.Transparent)
			{
				lXj.BackColor = Color.Transparent;
			}
		}

		/// <summary>
		/// With no source, sets the status to Empty and returns. While IsPlayingPaused the meters
		/// are zeroed; otherwise they update, and the position is passed to Yaf unless cueing.
		/// </summary>
		private void sa8(object sender, EventArgs e)
		{
			if (!HasSource)
			{
				Status = PlayerStatus.Empty;
				return;
			}
			if (IsPlayingPaused)
			{
				NEl.Value = 0;
				QEg.Value = 0;
				qXQ.BackColor = Color.Transparent;
				lXj.BackColor = Color.Transparent;
			}
			else
			{
				UpdatePLM();
				if (!IsCurrentlyCueing)
				{
					Yaf(TrackPosition);
				}
			}
			// QkM is one counter shared by two cycles. While cueing with Sex at 0 or more, every
			// third call seeks okL back to Sex. Otherwise, with AutoCalcBPM, every 28th call runs
			// i4o. In any other case the counter resets.
			if (IsCurrentlyCueing && Sex >= 0)
			{
				QkM++;
				if (QkM >= 3)
				{
					Un4seen.Bass.Bass.BASS_ChannelSetPosition(okL, Sex);
					QkM = 0;
				}
			}
			else if (AutoCalcBPM)
			{
				QkM++;
				if (QkM >= 28)
				{
					i4o();
					QkM = 0;
				}
			}
			else
			{
				QkM = 0;
			}
		}

		/// <summary>
		/// Stops any current source first and returns when ELB or xLC is null. ELB's flags decide
		/// which cue points, event entries and volume points are cleared. Volume points are cleared
		/// in both sets.
		/// </summary>
		private void Start(WaveForm waveForm, bool fromStart, bool autoStart)
		{
			if (HasSource)
			{
				Stop();
			}
			if (ELB == null || xLC == null)
			{
				return;
			}
			try
			{
				Status = PlayerStatus.Loading;
				if (ELB.ShouldClearAllCuePoints)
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
				if (ELB.ShouldClearAllEventEntries)
				{
					ELB.ClearAllEventEntries(false);
				}
				if (ELB.ShouldClearAllVolumePoints)
				{
					ELB.ClearAllVolumePoints(false);
					ELB.ClearAllVolumePoints(JPlus: true);
				}
				Hook = ELB.UseHookCuePoints;
				if (JLV)
				{
					RLn = ELB.GetCuePoint(AO.ON.bbQ(12144));
					if (RLn == null)
					{
						RLn = new CuePoint();
					}
				}
				else
				{
					RLn = ELB.GetCuePoint(string.Empty);
				}
				// tLj stays true until OnSourceStreamsCreated or the catch below clears it.
				tLj = true;
				// Runs CreateSourceStreams on a pool thread. The options are packed into the state
				// as bits: 1 for fromStart, 2 for autoStart; e.g. autoStart alone gives 2.
				new lH(CreateSourceStreams).BeginInvoke(ref waveForm, OnSourceStreamsCreated, (fromStart ? 1 : 0) | (autoStart ? 2 : 0));
			}
			catch
			{
				tLj = false;
			}
		}

		/// <summary>
		/// Returns long.MaxValue unless the embedded playlist call sets result. It runs off the UI
		/// thread, so ELB changes the UI shows go through BeginInvoke or Invoke. Any exception
		/// leaves zkQ at 0, which the callback treats as failure.
		/// </summary>
		private long CreateSourceStreams(ref WaveForm waveForm)
		{
			long result = long.MaxValue;
			try
			{
				if (ELB.IsAudioFile)
				{
					zkQ = (ELB.IsURL ? PlayerHelper.CreateSourceStream(ELB.Filename, true, 44100) : PlayerHelper.CreateSourceStreamTryMemory(ELB.Filename, ref Ikj, xP.Ga.Config.AUDIO_LoadToMemoryLimitPlayer));
					if (zkQ != 0)
					{
						ikY = Un4seen.Bass.Bass.BASS_ChannelGetInfo(zkQ);
						if (ELB.IsURL)
						{
							// For URLs the length in bytes comes from ELB.Duration, or -1 when
							// that is not positive.
							gL8 = ((!(ELB.Duration > TimeSpan.Zero)) ? (-1L) : Un4seen.Bass.Bass.BASS_ChannelSeconds2Bytes(zkQ, ELB.Duration.TotalSeconds));
							if (!ELB.IsDownload)
							{
								// Live streams take their tags from the stream. They are applied
								// to ELB on the UI thread with a trailing ", " cut from the title.
								TAG_INFO tagInfo = new TAG_INFO(ELB.Filename);
								BassTags.BASS_TAG_GetFromURL(zkQ, tagInfo);
								bool data = tagInfo.UpdateFromMETA(Un4seen.Bass.Bass.BASS_ChannelGetTags(zkQ, BASSTag.BASS_TAG_META), TAGINFOEncoding.Utf8OrLatin1, true);
								BeginInvoke((MethodInvoker)delegate
								{
									ELB.TAGs = tagInfo;
									if (tagInfo.title.EndsWith(", "))
									{
										tagInfo.title = tagInfo.title.Substring(0, tagInfo.title.Length - 2);
									}
									ELB.Title = tagInfo.title;
									ELB.Artist = tagInfo.artist;
									ELB.Album = tagInfo.album;
								});
								y48(new SyncEvent(-1L, SyncEventType.MetaUpdate, null));
							}
							else
							{
								// Downloads get their title from the file name with underscores
								// turned into spaces, and their artist and album emptied.
								BeginInvoke((MethodInvoker)delegate
								{
									ELB.Title = Path.GetFileNameWithoutExtension(ELB.Filename).TrimEnd();
									if (ELB.Title.Length > 0)
									{
										ELB.Title = ELB.Title.Replace('_', ' ').Trim();
									}
									ELB.Artist = string.Empty;
									ELB.Album = string.Empty;
								});
							}
						}
						else
						{
							gL8 = Un4seen.Bass.Bass.BASS_ChannelGetLength(zkQ);
						}
					}
				}
				else if (ELB.IsEmbeddedPlaylist)
				{
					// The playlist call fills gL8, the entry count num and result by ref, and the
					// duration is derived from gL8.
					int num = 0;
					string extraFile = string.Empty;
					zkQ = PlayerHelper.CreateEmbeddedPlaylistStream(ELB.Filename, xLC.yau.OutputFrequency, JLV, fmodPatch: true, silenceFile: true, ELB.ShouldRecalcACDP, ref gL8, ref num, ref extraFile, ref result);
					if (zkQ != 0)
					{
						ikY = Un4seen.Bass.Bass.BASS_ChannelGetInfo(zkQ);
						ELB.Duration = TimeSpan.FromSeconds(Un4seen.Bass.Bass.BASS_ChannelBytes2Seconds(zkQ, gL8));
						ELB.Artist = string.Format(AO.ON.bbQ(100424), num);
						ELB.Album = AO.ON.bbQ(13254);
						BeginInvoke((MethodInvoker)delegate
						{
							ELB.Title = ELB.PlaylistName;
							ELB.Genre = xP.Ga.MainForm.LibraryCulture.Music;
						});
					}
				}
				// Local files always take their duration from the stream. Other sources take it
				// only when gL8 exceeds 1 and no duration is set.
				if (zkQ != 0)
				{
					if (ELB.IsAudioFile && !ELB.IsURL)
					{
						ELB.Duration = TrackLengthTimeSpan;
					}
					else if (gL8 > 1 && ELB.Duration <= TimeSpan.Zero)
					{
						ELB.Duration = TrackLengthTimeSpan;
					}
					// Embedded and URL streams play directly. Others are wrapped in a BASS_FX
					// reverse decoding stream set to forward direction, whose FREESOURCE flag
					// frees zkQ along with it.
					if (ELB.IsEmbeddedType || ELB.IsURL)
					{
						skE = Wkk = zkQ;
					}
					else
					{
						Wkk = BassFx.BASS_FX_ReverseCreate(zkQ, 2f, BASSFlag.BASS_STREAM_DECODE | BASSFlag.BASS_FX_FREESOURCE);
						Un4seen.Bass.Bass.BASS_ChannelSetAttribute(Wkk, BASSAttribute.BASS_ATTRIB_REVERSE_DIR, 1f);
						skE = Wkk;
					}
					if (Wkk != 0 && skE != 0)
					{
						// From here okL is the channel for every seconds-to-bytes conversion.
						okL = skE;
						if (ELB.IsAudioFile)
						{
							// Tags are re-read when missing, empty or without playtime, never for
							// live URLs. The cue point is then fetched again by the same JLV rule
							// as Start.
							if (ELB.TAGs == null || ELB.TAGs.NativeTagsCount == 0 || ELB.EffectivePlaytime <= TimeSpan.Zero)
							{
								if (!ELB.IsURL || ELB.IsDownload)
								{
									ELB.GetTagInfo(force: true, zkQ);
									if (JLV)
									{
										RLn = ELB.GetCuePoint(AO.ON.bbQ(12144));
										if (RLn == null)
										{
											RLn = new CuePoint();
										}
									}
									else
									{
										RLn = ELB.GetCuePoint(string.Empty);
									}
									// BPM is copied to the tag when the tag is empty and BPM is at
									// least 1. When BPM is below 1, the tag is parsed, invariant
									// culture first, then current culture. E.g. "128.5" sets
									// 128.5, and text that fails both parses is ignored.
									if (ELB.BPM >= 1f && string.IsNullOrEmpty(ELB.TAGs.bpm))
									{
										ELB.TAGs.bpm = ELB.BPM.ToString(AO.ON.bbQ(13384), CultureInfo.InvariantCulture);
									}
									else if (ELB.BPM < 1f && !string.IsNullOrEmpty(ELB.TAGs.bpm))
									{
										if (!float.TryParse(ELB.TAGs.bpm, NumberStyles.Float, CultureInfo.InvariantCulture, out var result3) && !float.TryParse(ELB.TAGs.bpm, out result3))
										{
											result3 = 0f;
										}
										if (result3 > 0f)
										{
											ELB.BPM = result3;
										}
									}
									if (wLS != null && xP.Ga.MainForm.CurrentExplorer != null)
									{
										xP.Ga.MainForm.CurrentExplorer.UpdatePlaylistTAGs(wLS);
									}
								}
							}
						}
						// Only cue-in, full level, fade-out, next and cue-out are stored here;
						// unset values leave gLH, zL6, rLJ, KLs and OL5 as they were.
						if (RLn.CueIn != -1.0)
						{
							gLH = Un4seen.Bass.Bass.BASS_ChannelSeconds2Bytes(okL, RLn.CueIn);
						}
						if (RLn.FullLevel != -1.0)
						{
							zL6 = Un4seen.Bass.Bass.BASS_ChannelSeconds2Bytes(okL, RLn.FullLevel);
						}
						if (RLn.FadeOut != double.MaxValue)
						{
							rLJ = Un4seen.Bass.Bass.BASS_ChannelSeconds2Bytes(okL, RLn.FadeOut);
						}
						if (RLn.Next != double.MaxValue)
						{
							KLs = Un4seen.Bass.Bass.BASS_ChannelSeconds2Bytes(okL, RLn.Next);
						}
						if (RLn.CueOut != double.MaxValue)
						{
							OL5 = Un4seen.Bass.Bass.BASS_ChannelSeconds2Bytes(okL, RLn.CueOut);
						}
						EventEntry eventEntry = ELB.GetEventEntry(-5.0);
						if (eventEntry != null && eventEntry.EventType == TrackEventType.SoundBed && eventEntry.Data is EventEntrySoundbed eventEntrySoundbed && !string.IsNullOrEmpty(eventEntrySoundbed.Filename))
						{
							ykN = PlayerHelper.CreateSourceStream(eventEntrySoundbed.Filename, false, 44100);
							if (ykN != 0)
							{
								Un4seen.Bass.Bass.BASS_ChannelFlags(ykN, BASSFlag.BASS_SAMPLE_LOOP, BASSFlag.BASS_SAMPLE_LOOP);
								if (eventEntrySoundbed.Gain < 1f)
								{
									Un4seen.Bass.Bass.BASS_ChannelSetAttribute(ykN, BASSAttribute.BASS_ATTRIB_VOL, eventEntrySoundbed.Gain);
								}
								AddMixerMainSource(ykN, true);
							}
						}
						// Registers a device-failure sync on okL, with PFLPlayerGUID as user data,
						// off the loading thread. It then shows artist and title, each "?" when
						// empty, on the UI thread unless the application is terminating.
						Task.Run(delegate
						{
							try
							{
								if (zkQ != 0)
								{
									string text = "?";
									if ((object)ELB.Artist != null && ELB.Artist.Length > 0)
									{
										text = ELB.Artist;
									}
									string text2 = "?";
									if ((object)ELB.Title != null && ELB.Title.Length > 0)
									{
										text2 = ELB.Title;
									}
									Un4seen.Bass.Bass.BASS_ChannelSetSync(okL, BASSSync.BASS_SYNC_DEV_FAIL, 0L, qMN, new IntPtr(PlayerHelper.PFLPlayerGUID));
									Invoke((MethodInvoker)delegate
									{
										if (!UIHelper.ApplicationIsTerminating)
										{
											xP.Ga.MainForm.PFLPeakMeterPanel.SetArtTitle(text, text2);
										}
									});
								}
							}
							catch
							{
							}
						});
					}
				}
			}
			catch
			{
				zkQ = 0;
			}
			return result;
		}

		/// <summary>
		/// Completion callback on the pool thread: ends the async call to get the waveform and
		/// result, then unpacks the option bits from the state.
		/// </summary>
		private void OnSourceStreamsCreated(IAsyncResult asyncResult)
		{
			try
			{
				WaveForm wf = null;
				long result = ((lH)((AsyncResult)asyncResult).AsyncDelegate).EndInvoke(ref wf, asyncResult);
				bool fromStart = ((int)asyncResult.AsyncState & 1) != 0;
				bool autoStart = ((int)asyncResult.AsyncState & 2) != 0;
				asyncResult.AsyncWaitHandle.Close();
				aLl = DateTime.MaxValue;
				// A failed open resets the player on the UI thread.
				if (zkQ == 0 || ELB == null)
				{
					tLj = false;
					BeginInvoke((MethodInvoker)delegate
					{
						eQ(null, null);
						SetState(PlayerStatus.Empty);
						ELB = null;
						Dk4 = null;
					});
					return;
				}
				// On success, JkP is taken from ALN seconds on zkQ and KLZ from the source length
				// gL8.
				if (AddMixerMainSource(okL, suppressInit: true))
				{
					y48(new SyncEvent(-1L, SyncEventType.TrackEnd, null));
					JkP = Un4seen.Bass.Bass.BASS_ChannelSeconds2Bytes(zkQ, ALN);
					KLZ = gL8;
					ban();
					if (ELB.IsAudioFile)
					{
						// ReplayGain is auto-calculated only when enabled and the track lacks gain
						// or peak. Otherwise a track gain above the configured maximum raises that
						// maximum.
						bool autoCalcRG = xP.Ga.Config.ReplayGainAutoCalc && (!TrackHasReplayGain || !TrackHasReplayGainPeak);
						if (!autoCalcRG && TrackHasReplayGain && ELB.ReplayGain > xP.Ga.Config.ReplayGainMaximum)
						{
							xP.Ga.Config.ReplayGainMaximum = ELB.ReplayGain;
						}
						// IaJ runs when no waveform came back and may change autoCalcRG by ref; a
						// supplied waveform goes to Hai instead.
						if (wf == null)
						{
							IaJ(ref autoCalcRG);
						}
						else
						{
							Hai(wf);
						}
						if (autoCalcRG)
						{
							j4C();
						}
					}
					else
					{
						// Non-audio sources reset these markers to -1 and use the whole track
						// length.
						sLY = -1;
						FLP = -1L;
						LLv = -1;
						fLq = false;
						HLX = TrackLengthSeconds;
						KLZ = TrackLength;
					}
					if (XLy != null)
					{
						XLy.SyncPlayback(okL);
					}
					BeginInvoke((MethodInvoker)delegate
					{
						if (TempoMode == TempoModeType.Internal)
						{
							tab(TempoModeType.Internal);
							NQB.Value = TsM.wtW;
							PQc.Value = TsM.OtD;
						}
						// The jingle entry at -1.0 goes to CQL unless its data is an
						// EventEntryJingle or a fader whose Edit is not Jingle.
						EventEntry testEventEntry = ELB.GetEventEntry(-1.0);
						if (testEventEntry != null && testEventEntry.EventType == TrackEventType.Jingle && (!(testEventEntry.Data is EventEntryFader) || ((EventEntryFader)testEventEntry.Data).Edit == FaderType.Jingle) && !(testEventEntry.Data is EventEntryJingle))
						{
							CQL(testEventEntry.Position, testEventEntry.Data);
						}
					});
					W4S();
					tLj = false;
				}
				else
				{
					tLj = false;
					BeginInvoke((MethodInvoker)delegate
					{
						eQ(null, null);
						SetState(PlayerStatus.Empty);
						ELB = null;
						Dk4 = null;
					});
				}
			}
			catch (Exception ex)
			{
				// Reports the exception and resets as on failure, also clearing OlB.
				tLj = false;
				BeginInvoke((MethodInvoker)delegate
				{
					xP.Ga.Zmr.CatchException(ex);
					eQ(null, null);
					SetState(PlayerStatus.Empty);
					ELB = null;
					OlB = null;
					Dk4 = null;
				});
			}
		}
	}
}
