using DevExpress.LookAndFeel;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using ProppFrexx.UI;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Un4seen.Bass;
using Un4seen.Bass.AddOn.Mix;
using Un4seen.Bass.Misc;

#nullable enable
namespace ProppFrexx;

public partial class PFLPlayer : DevExpress.XtraEditors.XtraForm
{
		/// <summary>
		/// Gets or sets a value indicating whether the volume curve is used.
		/// </summary>
		public bool UseVolumeCurve
		{
			get
			{
				return this.ALW;
			}
			set
			{
				// The flag is stored first because the colours, the waveform volume drawing and
				// the later qa4/Qaj choice all read it. The redraw and position mark only happen
				// when a waveform exists.
				this.ALW = value;
				if (this.ALW)
				{
					this.GOF.GlowColor = Color.Tomato;
					this.GOF.BackColor = Color.Red;
					this.GOF.ShineColor = Color.WhiteSmoke;
					if (this.XLy != null)
					{
						this.XLy.DrawVolume = WaveForm.VOLUMEDRAWTYPE.Solid;
						this.eac();
						this.ra0(this.TrackPosition);
					}
				}
				else
				{
					this.GOF.GlowColor = Color.FromArgb(141, 189, 255);
					this.GOF.BackColor = Color.Black;
					this.GOF.ShineColor = Color.Silver;
					if (this.XLy != null)
					{
						this.XLy.DrawVolume = WaveForm.VOLUMEDRAWTYPE.None;
						this.eac();
						this.ra0(this.TrackPosition);
					}
				}
				// Turning the curve on calls qa4 with a restart. Turning it off calls Qaj instead.
				if (this.ALW)
				{
					this.qa4(raiseChanged: true, restartPL: true);
				}
				else
				{
					this.Qaj();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the track is muted.
		/// </summary>
		public bool Mute
		{
			get
			{
				return this.fLK;
			}
			set
			{
				this.fLK = value;
				this.akS(0);
				if (this.fLK)
				{
					this.NOJ.GlowColor = (this.yX3.GlowColor = Color.Tomato);
					this.NOJ.BackColor = (this.yX3.BackColor = Color.Red);
					this.NOJ.ShineColor = (this.yX3.ShineColor = Color.WhiteSmoke);
					this.nXC.ForeColor = Color.OrangeRed;
				}
				else
				{
					this.NOJ.GlowColor = (this.yX3.GlowColor = Color.FromArgb(141, 189, 255));
					this.NOJ.BackColor = (this.yX3.BackColor = Color.Black);
					this.NOJ.ShineColor = (this.yX3.ShineColor = Color.LightGray);
					if (this.OON.Checked)
					{
						this.nXC.ForeColor = Color.CornflowerBlue;
					}
					else if ((double)this.HEi.Value != 0.0 || (double)this.oEf.Value != 0.0)
					{
						this.nXC.ForeColor = Color.LightGreen;
					}
					else
					{
						this.nXC.ForeColor = Color.LightGray;
					}
				}
			}
		}

		/// <summary>
		/// Maps a fader index 0..6 to SmoothSpeed 2, 4, 8, 10, 13, 18, 25. The two defaults agree:
		/// an unknown SmoothSpeed reads as index 3, and an out-of-range index writes 10, which is
		/// index 3.
		/// </summary>
		public int FaderSpeed
		{
			get
			{
				int num = 3;
				switch (this.IXc.SmoothSpeed)
				{
				case 2:
					num = 0;
					break;
				case 4:
					num = 1;
					break;
				case 8:
					num = 2;
					break;
				case 10:
					num = 3;
					break;
				case 13:
					num = 4;
					break;
				case 18:
					num = 5;
					break;
				case 25:
					num = 6;
					break;
				default:
					num = 3;
					break;
				}
				return num;
			}
			set
			{
				switch (value)
				{
				case 0:
					this.IXc.SmoothSpeed = 2;
					break;
				case 1:
					this.IXc.SmoothSpeed = 4;
					break;
				case 2:
					this.IXc.SmoothSpeed = 8;
					break;
				case 3:
					this.IXc.SmoothSpeed = 10;
					break;
				case 4:
					this.IXc.SmoothSpeed = 13;
					break;
				case 5:
					this.IXc.SmoothSpeed = 18;
					break;
				case 6:
					this.IXc.SmoothSpeed = 25;
					break;
				default:
					this.IXc.SmoothSpeed = 10;
					break;
				}
			}
		}

		public int ShowWave
		{
			get
			{
				return this.aLt;
			}
			set
			{
				// Only 0..4 are accepted; anything else is ignored and leaves the current view and
				// the selector unchanged.
				if (value >= 0 && value <= 4)
				{
					this.aLt = value;
					this.CEr.SelectedIndex = this.aLt;
					// Values 0..3 pick a draw style and create the waveform if it is missing. The
					// value 4 tears down the display and disposes both bitmaps.
					if (this.aLt != 4)
					{
						// The waveform is created here only when none exists yet and a source is
						// loaded.
						if (this.XLy == null && this.HasSource)
						{
							// Starts true only when auto replay gain is on and the track lacks
							// either the gain or the peak. IaJ may change it by ref before it
							// decides whether j4C runs.
							bool flag = this.xP.Ga.Config.ReplayGainAutoCalc && (!this.TrackHasReplayGain || !this.TrackHasReplayGainPeak);
							this.IaJ(ref flag);
							if (flag)
							{
								this.j4C();
							}
							// Checked again because the steps above are not guaranteed to have
							// produced a waveform.
							if (this.XLy != null)
							{
								this.XLy.SyncPlayback(this.okL);
							}
							this.AssignTrackData(this.ELB);
						}
						if (this.XLy != null)
						{
							switch (this.aLt)
							{
							case 0:
								this.XLy.DrawWaveForm = WaveForm.WAVEFORMDRAWTYPE.Stereo;
								this.XLy.DrawEnvelope = false;
								this.XLy.ColorLeft = Color.DimGray;
								this.XLy.ColorLeft2 = Color.DarkGray;
								this.XLy.ColorLeftEnvelope = Color.DarkGray;
								this.XLy.ColorRight = Color.DimGray;
								this.XLy.ColorRight2 = Color.DarkGray;
								this.XLy.ColorRightEnvelope = Color.DarkGray;
								break;
							case 1:
								this.XLy.DrawWaveForm = WaveForm.WAVEFORMDRAWTYPE.Mono;
								this.XLy.DrawEnvelope = false;
								this.XLy.ColorLeft = Color.DimGray;
								this.XLy.ColorLeft2 = Color.DarkGray;
								this.XLy.ColorLeftEnvelope = Color.DarkGray;
								this.XLy.ColorRight = Color.DimGray;
								this.XLy.ColorRight2 = Color.DarkGray;
								this.XLy.ColorRightEnvelope = Color.DarkGray;
								break;
							case 2:
								this.XLy.DrawWaveForm = WaveForm.WAVEFORMDRAWTYPE.DualMono;
								this.XLy.DrawEnvelope = true;
								this.XLy.ColorLeft = Color.DimGray;
								this.XLy.ColorLeft2 = Color.DarkGray;
								this.XLy.ColorLeftEnvelope = Color.DarkGray;
								this.XLy.ColorRight = Color.DimGray;
								this.XLy.ColorRight2 = Color.DarkGray;
								this.XLy.ColorRightEnvelope = Color.Silver;
								break;
							case 3:
								this.XLy.DrawWaveForm = WaveForm.WAVEFORMDRAWTYPE.HalfMono;
								this.XLy.DrawEnvelope = false;
								this.XLy.ColorLeft = Color.DimGray;
								this.XLy.ColorLeft2 = Color.DarkGray;
								this.XLy.ColorLeftEnvelope = Color.DarkGray;
								this.XLy.ColorRight = Color.DimGray;
								this.XLy.ColorRight2 = Color.DarkGray;
								this.XLy.ColorRightEnvelope = Color.DarkGray;
								break;
							}
							this.eac();
						}
					}
					else
					{
						this.Ua3(remapBandpassFilter: false);
						this.Re9.Visible = false;
						this.qeb.BackgroundImage = null;
						this.qeb.Image = null;
						// Each bitmap is disposed before the field is nulled, so a later view
						// switch starts from empty images.
						if (this.GLI != null)
						{
							this.GLI.Dispose();
						}
						this.GLI = null;
						if (this.GLO != null)
						{
							this.GLO.Dispose();
						}
						this.GLO = null;
					}
				}
			}
		}

		/// <summary>
		/// Gets the media entry that is associated.
		/// </summary>
		public MediaEntry? Track
		{
			get
			{
				return this.ELB;
			}
		}

		/// <summary>
		/// Gets the waveform control that is associated.
		/// </summary>
		[Browsable(false)]
		public WaveForm? WaveForm
		{
			get
			{
				return this.XLy;
			}
		}

		/// <summary>
		/// Gets the treelist node that is associated.
		/// </summary>
		[Browsable(false)]
		public DevExpress.XtraTreeList.Nodes.TreeListNode? TreeListNode
		{
			get
			{
				return this.wLS;
			}
		}

		/// <summary>
		/// Gets the length of the track in bytes.
		/// </summary>
		public long TrackLength => this.gL8;

		/// <summary>
		/// Gets the length of the track in seconds.
		/// </summary>
		public double TrackLengthSeconds => Bass.BASS_ChannelBytes2Seconds(this.zkQ, this.gL8);

		/// <summary>
		/// Gets the length of the track as a TimeSpan.
		/// </summary>
		public TimeSpan TrackLengthTimeSpan => TimeSpan.FromSeconds(Bass.BASS_ChannelBytes2Seconds(this.zkQ, this.gL8));

		/// <summary>
		/// Gets the effective playtime as a TimeSpan.
		/// </summary>
		[Browsable(false)]
		public TimeSpan EffectivePlaytime
		{
			get
			{
				// Clamped to zero so a clock set backwards, or a start time in the future, never
				// yields a negative playtime.
				TimeSpan timeSpan = DateTime.Now - this.aLl;
				if (timeSpan < TimeSpan.Zero)
				{
					return TimeSpan.Zero;
				}
				return timeSpan;
			}
		}

		/// <summary>
		/// Gets or sets the current playback position in bytes.
		/// </summary>
		public long TrackPosition
		{
			get
			{
				return BassMix.BASS_Mixer_ChannelGetPosition(this.okL);
			}
			set
			{
				// Sex holds the requested position unless the plain seek fails.
				this.Sex = value;
				if (!BassMix.BASS_Mixer_ChannelSetPosition(this.okL, value))
				{
					// On failure the seek is retried with BASS_POS_DECODETO. Sex is then reread
					// from the mixer, because the position reached may differ from the one asked
					// for.
					BassMix.BASS_Mixer_ChannelSetPosition(this.okL, value, BASSMode.BASS_POS_DECODETO);
					this.Sex = this.TrackPosition;
				}
				// Only a seek landing exactly on the cue-in point looks up the entry's tempo at
				// that time.
				if (this.ELB != null && value == this.gLH)
				{
					float num = this.ELB.GetTempo(Bass.BASS_ChannelBytes2Seconds(this.okL, this.Sex));
					if (num != this.ELB.Tempo || num != 0f)
					{
						this.SetTempo(num, this.TempoMode == TempoModeType.CDJ_MT);
					}
				}
				// Yaf gets the position actually reached, not necessarily the requested value.
				this.Yaf(this.Sex);
			}
		}

		/// <summary>
		/// Gets the current playback position in seconds.
		/// </summary>
		public double TrackPositionSeconds => Bass.BASS_ChannelBytes2Seconds(this.okL, this.TrackPosition);

		/// <summary>
		/// Gets a value indicating whether the source has data.
		/// </summary>
		public bool HasSource => this.zkQ != 0;

		/// <summary>
		/// Gets a value indicating whether the playback is paused or not.
		/// </summary>
		public bool IsPlayingPaused
		{
			get
			{
				// With no source, or when the mixer reports the channel paused, this returns true.
				// A muted URL entry that is not a download also counts as paused.
				if (this.HasSource)
				{
					if (BassMix.BASS_Mixer_ChannelIsActive(this.okL) != BASSActive.BASS_ACTIVE_PAUSED)
					{
						MediaEntry? mediaEntry = this.ELB;
						if (mediaEntry != null && mediaEntry.IsURL)
						{
							MediaEntry? mediaEntry2 = this.ELB;
							return mediaEntry2 != null && !mediaEntry2.IsDownload && this.fLK;
						}
						return false;
					}
					return true;
				}
				return true;
			}
		}

		/// <summary>
		/// Gets or sets the cue in position in bytes.
		/// </summary>
		public long CueInPosition
		{
			get
			{
				// -1 marks an unset cue-in. It reads as 0, so the length calculations measure from
				// the track start.
				if (this.gLH == -1)
				{
					return 0L;
				}
				return this.gLH;
			}
			set
			{
				// Values below -1 are ignored; -1 clears.
				if (value >= -1)
				{
					this.gLH = PlayerHelper.AdjustPosition(this.okL, value);
					// A cue-in past cue-out is reset to the track start (0), not cleared.
					if (this.gLH != -1 && this.gLH > this.CueOutPosition)
					{
						this.gLH = 0L;
					}
					if (this.gLH != -1)
					{
						double num = Bass.BASS_ChannelBytes2Seconds(this.okL, this.gLH);
						this.RLn.CueIn = num;
						// With MLQ set, the value goes either into the cue point RLn (when JLV) or
						// straight into the entry. The auto-save option only marks metadata as
						// pending, it does not write it here.
						if (this.ELB != null && this.MLQ)
						{
							if (this.JLV)
							{
								this.ELB.SetCuePoint(AO.ON.bbQ(12144), this.RLn);
							}
							else
							{
								this.ELB.CueIn = num;
							}
							if (this.xP.Ga.Config.AutoSaveEventDataTAG)
							{
								this.pkz |= SaveMetaDataType.SAVE_METADATA;
							}
						}
						if (this.XLy != null)
						{
							this.XLy.AddMarker(AO.ON.bbQ(68344), this.gLH);
						}
						this.Deq.Appearance.BorderColor = Color.CornflowerBlue;
						this.Deq.ToolTip = AO.ON.bbQ(244170) + Utils.FixTimespan(num, AO.ON.bbQ(192010));
						if (this.HasSource && this.ELB != null && !this.ELB.ShouldSuppressACPD && !this.ELB.ShouldSuppressFading)
						{
							// gkb is forced true while the full-level and next points are adjusted
							// below, and restored afterwards. The nested setters therefore run
							// with it set.
							bool num2 = this.gkb;
							this.gkb = true;
							MixingConfig mixingConfig = this.xP.Ga.MixingConfig.MixingConfigs[this.ELB.EntryType];
							if (this.JLV)
							{
								// A cue-in moved past a set full-level point pushes full level to
								// cue-in plus the fade length in ms. For example, 500 ms is 88200
								// bytes on a 44.1 kHz 16-bit stereo channel. A fade length of 0
								// clears the point.
								if (this.IsFullLevelPositionSet && this.gLH > this.zL6)
								{
									if (mixingConfig.MIXING_HookFadeInLength > 0)
									{
										this.FullLevelPosition = this.gLH + Bass.BASS_ChannelSeconds2Bytes(this.okL, (double)mixingConfig.MIXING_HookFadeInLength / 1000.0);
									}
									else
									{
										this.FullLevelPosition = -1L;
									}
								}
							}
							else if (this.ELB.Duration.TotalSeconds >= (double)mixingConfig.MIXING_NoFadingTrackLength)
							{
								if (this.IsFullLevelPositionSet && this.gLH > this.zL6)
								{
									if (mixingConfig.MIXING_AutoFadeInLengthMin > 0)
									{
										this.FullLevelPosition = this.gLH + Bass.BASS_ChannelSeconds2Bytes(this.okL, (double)mixingConfig.MIXING_AutoFadeInLengthMin / 1000.0);
									}
									else
									{
										this.FullLevelPosition = -1L;
									}
								}
							}
							else
							{
								this.FullLevelPosition = -1L;
							}
							// Runs after the full-level step and uses the new cue-in. It keeps the
							// next point 1 ms after cue-in instead of before it.
							if (this.IsNextPositionSet && this.gLH > this.KLs)
							{
								this.NextPosition = this.CueInPosition + Bass.BASS_ChannelSeconds2Bytes(this.okL, 0.001);
							}
							this.gkb = num2;
						}
					}
					else
					{
						this.RLn.CueIn = -1.0;
						if (this.ELB != null && this.MLQ)
						{
							if (this.JLV)
							{
								this.ELB.SetCuePoint(AO.ON.bbQ(12144), this.RLn);
							}
							else
							{
								this.ELB.CueIn = -1.0;
							}
							if (this.xP.Ga.Config.AutoSaveEventDataTAG)
							{
								this.pkz |= SaveMetaDataType.SAVE_METADATA;
							}
						}
						if (this.XLy != null)
						{
							this.XLy.RemoveMarker(AO.ON.bbQ(68344));
						}
						this.Deq.Appearance.BorderColor = Color.LightGray;
						this.Deq.ToolTip = AO.ON.bbQ(244190);
					}
					// The SuperTip copy is best effort; a missing third item or a different item
					// type is ignored.
					try
					{
						((DevExpress.Utils.ToolTipTitleItem)this.Deq.SuperTip.Items[2]).Text = this.Deq.ToolTip;
					}
					catch
					{
					}
					this.UpdateRampButtons();
					if (this.Dk4 != null && this.MLQ)
					{
						this.Dk4.ReassignTrackData(true);
					}
					WaveForm? xLy = this.XLy;
					if (xLy != null && xLy.IsRendered)
					{
						this.eac();
					}
					// qa4 runs only when MLQ is set, after the waveform and track data are
					// refreshed.
					if (this.MLQ)
					{
						this.qa4(true, false);
					}
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether the cue-in position is set.
		/// </summary>
		public bool IsCueInPositionSet => this.gLH != -1;

		/// <summary>
		/// Clears the cue in position.
		/// </summary>
		public void CueInPositionClear()
		{
			this.CueInPosition = -1L;
		}

		/// <summary>
		/// Gets or sets the full level position.
		/// </summary>
		public long FullLevelPosition
		{
			get
			{
				return this.zL6;
			}
			set
			{
				if (value < -1)
				{
					return;
				}
				// A full-level point must lie within cue-in..cue-out; outside that range it is
				// cleared, not clamped. An unset cue-in counts as 0 here.
				this.zL6 = PlayerHelper.AdjustPosition(this.okL, value);
				if (this.zL6 != -1 && (this.zL6 < this.CueInPosition || this.zL6 > this.CueOutPosition))
				{
					this.zL6 = -1L;
				}
				if (this.zL6 != -1)
				{
					double num = Bass.BASS_ChannelBytes2Seconds(this.okL, this.zL6);
					this.RLn.FullLevel = num;
					if (this.ELB != null && this.MLQ)
					{
						if (this.JLV)
						{
							this.ELB.SetCuePoint(AO.ON.bbQ(12144), this.RLn);
						}
						else
						{
							this.ELB.FullLevel = num;
						}
						if (this.xP.Ga.Config.AutoSaveEventDataTAG)
						{
							this.pkz |= SaveMetaDataType.SAVE_METADATA;
						}
					}
					if (this.XLy != null)
					{
						this.XLy.AddMarker(AO.ON.bbQ(68352), this.zL6);
					}
					this.dEA.Appearance.BorderColor = Color.CornflowerBlue;
					this.dEA.ToolTip = string.Format(AO.ON.bbQ(244228), Utils.FixTimespan(num, AO.ON.bbQ(192010)), this.FadeInLength);
				}
				else
				{
					this.RLn.FullLevel = -1.0;
					if (this.ELB != null && this.MLQ)
					{
						if (this.JLV)
						{
							this.ELB.SetCuePoint(AO.ON.bbQ(12144), this.RLn);
						}
						else
						{
							this.ELB.FullLevel = -1.0;
						}
						if (this.xP.Ga.Config.AutoSaveEventDataTAG)
						{
							this.pkz |= SaveMetaDataType.SAVE_METADATA;
						}
					}
					if (this.XLy != null)
					{
						this.XLy.RemoveMarker(AO.ON.bbQ(68352));
					}
					this.dEA.Appearance.BorderColor = Color.LightGray;
					this.dEA.ToolTip = AO.ON.bbQ(244278);
				}
				try
				{
					((DevExpress.Utils.ToolTipTitleItem)this.dEA.SuperTip.Items[2]).Text = this.dEA.ToolTip;
				}
				catch
				{
				}
				if (this.Dk4 != null && this.MLQ)
				{
					this.Dk4.ReassignTrackData(true);
				}
				WaveForm? xLy = this.XLy;
				if (xLy != null && xLy.IsRendered)
				{
					this.eac();
				}
				if (this.MLQ)
				{
					this.qa4(true, false);
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether the full level position is set.
		/// </summary>
		public bool IsFullLevelPositionSet => this.zL6 != -1;

		/// <summary>
		/// Clears the full level position.
		/// </summary>
		public void FullLevelPositionClear()
		{
			this.FullLevelPosition = -1L;
		}

		/// <summary>
		/// Gets the fade-in length in milliseconds.
		/// </summary>
		public int FadeInLength
		{
			get
			{
				// Returns 0 when full level is unset (-1) or not after cue-in. For example, 88200
				// bytes at 176400 bytes per second gives 500.
				if (this.FullLevelPosition <= this.CueInPosition)
				{
					return 0;
				}
				return (int)Math.Round(Bass.BASS_ChannelBytes2Seconds(this.okL, this.FullLevelPosition - this.CueInPosition) * 1000.0);
			}
		}

		/// <summary>
		/// Gets or sets the ramp position.
		/// </summary>
		public long RampPosition
		{
			get
			{
				return this.YLf;
			}
			set
			{
				if (value < -1)
				{
					return;
				}
				// Keeps ramp at or before ramp2 by swapping. Say ramp2 is at 1000 and ramp is set
				// to 1500: ramp2 becomes 1500 and ramp becomes 1000. Unlike full level, the ramp
				// is not checked against the cue points.
				if (this.IsRamp2PositionSet && value > this.HLU)
				{
					long ramp2Position = this.HLU;
					this.Ramp2Position = value;
					value = ramp2Position;
				}
				this.YLf = PlayerHelper.AdjustPosition(this.okL, value);
				if (this.YLf != -1)
				{
					double num = Bass.BASS_ChannelBytes2Seconds(this.okL, this.YLf);
					this.RLn.Ramp = num;
					if (this.ELB != null && this.MLQ)
					{
						if (this.JLV)
						{
							this.ELB.SetCuePoint(AO.ON.bbQ(12144), this.RLn);
						}
						else
						{
							this.ELB.Ramp = num;
						}
						if (this.xP.Ga.Config.AutoSaveEventDataTAG)
						{
							this.pkz |= SaveMetaDataType.SAVE_METADATA;
						}
					}
					if (this.XLy != null)
					{
						this.XLy.AddMarker(AO.ON.bbQ(234442), this.YLf);
					}
					this.UpdateRampButtons();
				}
				else
				{
					this.RLn.Ramp = -1.0;
					if (this.ELB != null && this.MLQ)
					{
						if (this.JLV)
						{
							this.ELB.SetCuePoint(AO.ON.bbQ(12144), this.RLn);
						}
						else
						{
							this.ELB.Ramp = -1.0;
						}
						if (this.xP.Ga.Config.AutoSaveEventDataTAG)
						{
							this.pkz |= SaveMetaDataType.SAVE_METADATA;
						}
					}
					if (this.XLy != null)
					{
						this.XLy.RemoveMarker(AO.ON.bbQ(234442));
					}
					this.UpdateRampButtons();
				}
				try
				{
					((DevExpress.Utils.ToolTipTitleItem)this.BeY.SuperTip.Items[2]).Text = this.BeY.ToolTip;
				}
				catch
				{
				}
				if (this.Dk4 != null && this.MLQ)
				{
					this.Dk4.ReassignTrackData(true);
				}
				WaveForm? xLy = this.XLy;
				if (xLy != null && xLy.IsRendered)
				{
					this.eac();
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether the ramp position is set.
		/// </summary>
		public bool IsRampPositionSet => this.YLf != -1;

		/// <summary>
		/// Clears the ramp position.
		/// </summary>
		public void RampPositionClear()
		{
			// When ramp2 exists it moves down into the ramp slot, so ramp2 is never left set
			// without a ramp.
			if (this.IsRamp2PositionSet)
			{
				this.RampPosition = this.Ramp2Position;
				this.Ramp2Position = -1L;
			}
			else
			{
				this.RampPosition = -1L;
			}
		}

		/// <summary>
		/// Gets the ramp length in milliseconds.
		/// </summary>
		public int RampLength
		{
			get
			{
				// Unset (-1) or a ramp at or before cue-in gives 0 ms.
				if (this.RampPosition <= this.CueInPosition)
				{
					return 0;
				}
				return (int)Math.Round(Bass.BASS_ChannelBytes2Seconds(this.okL, this.RampPosition - this.CueInPosition) * 1000.0);
			}
		}

		/// <summary>
		/// Updates the tooltips and border colors of the ramp buttons.
		/// </summary>
		private void UpdateRampButtons()
		{
			string text = AO.ON.bbQ(244324);
			string text2 = AO.ON.bbQ(244362);
			if (this.YLf != -1)
			{
				text = string.Format(AO.ON.bbQ(244398), Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(this.okL, this.YLf), AO.ON.bbQ(192010)), this.RampLength);
			}
			if (this.HLU != -1)
			{
				text2 = string.Format(AO.ON.bbQ(244440), Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(this.okL, this.HLU), AO.ON.bbQ(192010)), this.Ramp2Length);
			}
			if (this.YLf != -1)
			{
				this.BeY.Appearance.BorderColor = Color.CornflowerBlue;
			}
			else
			{
				this.BeY.Appearance.BorderColor = Color.LightGray;
			}
			if (this.HLU != -1)
			{
				this.jXR.Appearance.BorderColor = Color.CornflowerBlue;
			}
			else
			{
				this.jXR.Appearance.BorderColor = Color.LightGray;
			}
			this.BeY.ToolTip = text;
			this.jXR.ToolTip = text2;
		}

		/// <summary>
		/// Gets or sets the ramp2 position.
		/// </summary>
		public long Ramp2Position
		{
			get
			{
				return this.HLU;
			}
			set
			{
				if (value >= -1)
				{
					// A ramp2 before the ramp swaps them. Say ramp is at 1000 and ramp2 is set to
					// 600: ramp becomes 600 and ramp2 1000. Clearing with -1 never swaps.
					if (value != -1 && this.IsRampPositionSet && (value < this.YLf || value == -1))
					{
						long rampPosition = this.YLf;
						this.RampPosition = value;
						value = rampPosition;
					}
					this.HLU = PlayerHelper.AdjustPosition(this.okL, value);
					if (this.HLU != -1)
					{
						double num = Bass.BASS_ChannelBytes2Seconds(this.okL, this.HLU);
						this.RLn.Ramp2 = num;
						if (this.ELB != null && this.MLQ)
						{
							if (this.JLV)
							{
								this.ELB.SetCuePoint(AO.ON.bbQ(12144), this.RLn);
							}
							else
							{
								this.ELB.Ramp2 = num;
							}
							if (this.xP.Ga.Config.AutoSaveEventDataTAG)
							{
								this.pkz |= SaveMetaDataType.SAVE_METADATA;
							}
						}
						if (this.XLy != null)
						{
							this.XLy.AddMarker(AO.ON.bbQ(22526), this.HLU);
						}
						this.UpdateRampButtons();
					}
					else
					{
						this.RLn.Ramp2 = -1.0;
						if (this.ELB != null && this.MLQ)
						{
							if (this.JLV)
							{
								this.ELB.SetCuePoint(AO.ON.bbQ(12144), this.RLn);
							}
							else
							{
								this.ELB.Ramp2 = -1.0;
							}
							if (this.xP.Ga.Config.AutoSaveEventDataTAG)
							{
								this.pkz |= SaveMetaDataType.SAVE_METADATA;
							}
						}
						if (this.XLy != null)
						{
							this.XLy.RemoveMarker(AO.ON.bbQ(22526));
						}
						this.UpdateRampButtons();
					}
					try
					{
						((DevExpress.Utils.ToolTipTitleItem)this.jXR.SuperTip.Items[2]).Text = this.jXR.ToolTip;
					}
					catch
					{
					}
					if (this.Dk4 != null && this.MLQ)
					{
						this.Dk4.ReassignTrackData(true);
					}
					WaveForm? xLy = this.XLy;
					if (xLy != null && xLy.IsRendered)
					{
						this.eac();
					}
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether the ramp2 position is set.
		/// </summary>
		public bool IsRamp2PositionSet => this.HLU != -1;

		/// <summary>
		/// Clears the ramp2 position.
		/// </summary>
		public void Ramp2PositionClear()
		{
			this.Ramp2Position = -1L;
		}

		/// <summary>
		/// Gets the ramp2 length in milliseconds.
		/// </summary>
		public int Ramp2Length
		{
			get
			{
				if (this.Ramp2Position <= this.CueInPosition)
				{
					return 0;
				}
				return (int)Math.Round(Bass.BASS_ChannelBytes2Seconds(this.okL, this.Ramp2Position - this.CueInPosition) * 1000.0);
			}
		}

		/// <summary>
		/// Gets or sets the outro position.
		/// </summary>
		public long OutroPosition
		{
			get
			{
				return this.sLi;
			}
			set
			{
				// Unlike the cue-in points, the outro uses long.MaxValue, not -1, as unset. The
				// cue point and the entry then receive double.MaxValue. Negative values are
				// ignored.
				if (value >= 0)
				{
					this.sLi = PlayerHelper.AdjustPosition(this.okL, value);
					if (this.sLi != long.MaxValue)
					{
						double num = Bass.BASS_ChannelBytes2Seconds(this.okL, this.sLi);
						this.RLn.Outro = num;
						if (this.ELB != null && this.MLQ)
						{
							if (this.JLV)
							{
								this.ELB.SetCuePoint(AO.ON.bbQ(12144), this.RLn);
							}
							else
							{
								this.ELB.Outro = num;
							}
							if (this.xP.Ga.Config.AutoSaveEventDataTAG)
							{
								this.pkz |= SaveMetaDataType.SAVE_METADATA;
							}
						}
						if (this.XLy != null)
						{
							this.XLy.AddMarker(AO.ON.bbQ(22540), this.sLi);
						}
						this.eeP.Appearance.BorderColor = Color.CornflowerBlue;
						this.eeP.ToolTip = string.Format(AO.ON.bbQ(244480), Utils.FixTimespan(num, AO.ON.bbQ(192010)), this.OutroLength);
					}
					else
					{
						this.RLn.Outro = double.MaxValue;
						if (this.ELB != null && this.MLQ)
						{
							if (this.JLV)
							{
								this.ELB.SetCuePoint(AO.ON.bbQ(12144), this.RLn);
							}
							else
							{
								this.ELB.Outro = double.MaxValue;
							}
							if (this.xP.Ga.Config.AutoSaveEventDataTAG)
							{
								this.pkz |= SaveMetaDataType.SAVE_METADATA;
							}
						}
						if (this.XLy != null)
						{
							this.XLy.RemoveMarker(AO.ON.bbQ(22540));
						}
						this.eeP.Appearance.BorderColor = Color.LightGray;
						this.eeP.ToolTip = AO.ON.bbQ(244520);
					}
					try
					{
						((DevExpress.Utils.ToolTipTitleItem)this.eeP.SuperTip.Items[2]).Text = this.eeP.ToolTip;
					}
					catch
					{
					}
					if (this.Dk4 != null && this.MLQ)
					{
						this.Dk4.ReassignTrackData(true);
					}
					WaveForm? xLy = this.XLy;
					if (xLy != null && xLy.IsRendered)
					{
						this.eac();
					}
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether the outro position is set.
		/// </summary>
		public bool IsOutroPositionSet => this.sLi != long.MaxValue;

		/// <summary>
		/// Clears the outro position.
		/// </summary>
		public void OutroPositionClear()
		{
			this.OutroPosition = long.MaxValue;
		}

		/// <summary>
		/// Gets the outro length in milliseconds.
		/// </summary>
		public int OutroLength
		{
			get
			{
				// Measured back from cue-out. An outro at or after cue-out, including the unset
				// long.MaxValue, gives 0 ms.
				if (this.OutroPosition >= this.CueOutPosition)
				{
					return 0;
				}
				return (int)Math.Round(Bass.BASS_ChannelBytes2Seconds(this.okL, this.CueOutPosition - this.OutroPosition) * 1000.0);
			}
		}

		/// <summary>
		/// Gets or sets the fade-out position.
		/// </summary>
		public long FadeOutPosition
		{
			get
			{
				return this.rLJ;
			}
			set
			{
				if (value >= 0)
				{
					this.rLJ = PlayerHelper.AdjustPosition(this.okL, value);
					// A fade-out outside cue-in..cue-out is cleared to long.MaxValue rather than
					// clamped.
					if (this.rLJ != long.MaxValue && (this.rLJ < this.CueInPosition || this.rLJ > this.CueOutPosition))
					{
						this.rLJ = long.MaxValue;
					}
					if (this.rLJ != long.MaxValue)
					{
						double num = Bass.BASS_ChannelBytes2Seconds(this.okL, this.rLJ);
						this.RLn.FadeOut = num;
						if (this.ELB != null && this.MLQ)
						{
							if (this.JLV)
							{
								this.ELB.SetCuePoint(AO.ON.bbQ(12144), this.RLn);
							}
							else
							{
								this.ELB.FadeOut = num;
							}
							if (this.xP.Ga.Config.AutoSaveEventDataTAG)
							{
								this.pkz |= SaveMetaDataType.SAVE_METADATA;
							}
						}
						if (this.XLy != null)
						{
							this.XLy.AddMarker(AO.ON.bbQ(68364), this.rLJ);
						}
						this.oev.Appearance.BorderColor = Color.CornflowerBlue;
						this.oev.ToolTip = string.Format(AO.ON.bbQ(244556), Utils.FixTimespan(num, AO.ON.bbQ(192010)), this.FadeOutLength);
					}
					else
					{
						this.RLn.FadeOut = double.MaxValue;
						if (this.ELB != null && this.MLQ)
						{
							if (this.JLV)
							{
								this.ELB.SetCuePoint(AO.ON.bbQ(12144), this.RLn);
							}
							else
							{
								this.ELB.FadeOut = double.MaxValue;
							}
							if (this.xP.Ga.Config.AutoSaveEventDataTAG)
							{
								this.pkz |= SaveMetaDataType.SAVE_METADATA;
							}
						}
						if (this.XLy != null)
						{
							this.XLy.RemoveMarker(AO.ON.bbQ(68364));
						}
						this.oev.Appearance.BorderColor = Color.LightGray;
						this.oev.ToolTip = AO.ON.bbQ(244602);
					}
					try
					{
						((DevExpress.Utils.ToolTipTitleItem)this.oev.SuperTip.Items[2]).Text = this.oev.ToolTip;
					}
					catch
					{
					}
					if (this.Dk4 != null && this.MLQ)
					{
						this.Dk4.ReassignTrackData(true);
					}
					WaveForm? xLy = this.XLy;
					if (xLy != null && xLy.IsRendered)
					{
						this.eac();
					}
					if (this.MLQ)
					{
						this.qa4(true, false);
					}
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether the fade-out position is set.
		/// </summary>
		public bool IsFadeOutPositionSet => this.rLJ != long.MaxValue;

		/// <summary>
		/// Clears the fade-out position.
		/// </summary>
		public void FadeOutPositionClear()
		{
			this.FadeOutPosition = long.MaxValue;
		}

		/// <summary>
		/// Gets the fade-out length in milliseconds.
		/// </summary>
		public int FadeOutLength
		{
			get
			{
				// Unset (long.MaxValue) or at or after cue-out gives 0 ms.
				if (this.FadeOutPosition >= this.CueOutPosition)
				{
					return 0;
				}
				return (int)Math.Round(Bass.BASS_ChannelBytes2Seconds(this.okL, this.CueOutPosition - this.FadeOutPosition) * 1000.0);
			}
		}
}
