using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading.Tasks;
using Un4seen.Bass;
using Un4seen.Bass.AddOn.Fx;
using Un4seen.Bass.AddOn.Mix;
using Un4seen.Bass.Misc;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using Audio.Runtime;

namespace ProppFrexx
{
    public partial class PFLPlayer : XtraForm
    {
        #region Our own Stuff
        private void OnEjectClick(Object c, EventArgs d)
        {
            if (MetaSaveType == SaveMetaDataType.NONE && !hasPendingChanges && _what == PlayerWhat.NONE)
            {
                if (XtraMessageBox.Show(this,
                    Localization.StringTable.J2s(63704),
                    Localization.StringTable.J2s(63876),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    ApplyChanges(true);
                }
            }
            else
            {
                ApplyChanges(true);
            }
            // The open-file dialog follows in both branches, after the pending changes are
            // handled.
            this.openFileButton.PerformClick();
        }

        private void OnPopupOpening(Object c, System.ComponentModel.CancelEventArgs d)
        {
            // Save and clear are offered only while a save type, change or action is pending.
            if (!hasPendingChanges && MetaSaveType == SaveMetaDataType.NONE && _what == PlayerWhat.NONE)
            {
                SaveAllItem.Enabled = false;
                ClearItem.Enabled = false;
            }
            else
            {
                SaveAllItem.Enabled = true;
                ClearItem.Enabled = true;
            }
        }

        private void OnSaveAndCloseClick(Object c, EventArgs d)
        {
            // The user is asked only when a track is loaded and something is pending. Answering No
            // cancels the close entirely.
            if (currentMedia != null && (MetaSaveType != SaveMetaDataType.NONE || hasPendingChanges || _what != PlayerWhat.NONE))
            {
                if (XtraMessageBox.Show(this,
                    Localization.StringTable.J2s(63904),
                    Localization.StringTable.J2s(64092),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.No)
                {
                    return;
                }
            }

            // Only a non-empty path is stored, so closing an empty player keeps the last
            // remembered file.
            if (!String.IsNullOrEmpty(filePath))
            {
                LastUsedFilename = filePath;
            }

            // The player is stopped and its BASS handles released before the form closes.
            PFLStop();
            ReleaseResources();

            // Cleared before Close so the form is no longer the current player while it shuts
            // down.
            AppRuntime.CurrentPlayer = null;
            this.Close();
        }

        private void ReleaseResources()
        {
            // Teardown order: the resampler stops first, the source leaves the output mixer, FX
            // and BPM are removed from the mixer stream, and only then is the stream freed.
            if (resampler != null)
            {
                resampler.Stop();
                resampler.Dispose();
                resampler = null;
            }
            if (HasSource) PFLStop();

            if (Output != null)
            {
                Output.RemoveMixerSource(sourceHandle);
            }

            if (fxChannelHandle != 0)
            {
                // A failed FX removal must not stop the rest of the cleanup; the handle is reset
                // either way.
                try
                {
                    Bass.BASS_ChannelRemoveFX(mixerHandle, fxChannelHandle);
                }
                catch { }
                fxChannelHandle = 0;
            }

            if (bpmProc != null)
            {
                // BPM processing is freed on the mixer handle while that stream still exists.
                BassFx.BASS_FX_BPM_Free(mixerHandle);
                bpmProc.Dispose();
                bpmProc = null;
            }
            
            // The pinned handle is freed after the stream, never before, and IsAllocated makes a
            // second call harmless.
            Bass.BASS_StreamFree(mixerHandle);

            // Free Memory
            if (gcHandle.IsAllocated) gcHandle.Free();

            // Clean Up
            mixerHandle = 0;
            sourceHandle = 0;

            // Removing a handler that is no longer attached is a no-op, so calling this more than
            // once is harmless.
            if (fastTimer != null)
            {
                fastTimer.Stop();
                fastTimer.Tick -= OnTempoTimerTick;
            }

            if (jogTimer != null)
            {
                jogTimer.Stop();
                jogTimer.Tick -= OnJogTimerTick;
            }

            coverPicture.MouseWheel -= OnWaveBoxMouseWheel;
            (PicturePreview as Control).AllowDrop = false;
        }


        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The layout is restored after base.OnLoad, and the overview picture is positioned
            // against the restored size.
            AppRuntime.RestoreWindowLayout(this, null);
            PositionOverviewPicture();
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // The layout is saved on every closing attempt, including ones a Closing handler
            // cancels through e.Cancel.
            base.OnClosing(e);

            AppRuntime.SaveWindowLayout(this, null);
        }

        public static String LastUsedFilename
        {
            get
            {
                // Registry errors are swallowed; the getter returns an empty string on any
                // failure.
                try
                {
                    Profile p = new ProfileRegistry();
                    return p.GetValue(Localization.StringTable.J2s(64138), Localization.StringTable.J2s(64156), String.Empty);
                }
                catch
                {
                }
                return String.Empty;
            }
            set
            {
                // A failed write is ignored, and the value is simply not remembered.
                try
                {
                    Profile p = new ProfileRegistry();
                    p.SetValue(Localization.StringTable.J2s(64138), Localization.StringTable.J2s(64156), value);
                }
                catch { }
            }
        }

        private void OnTabPageChanged(Object c, DevExpress.XtraTab.TabPageChangedEventArgs d)
        {
            if (d.Page == historyTab)
            {
                // Tags are loaded on a worker task so the UI thread is not blocked. Without an
                // audio file that has tags, the history tree is emptied.
                if (currentMedia != null && currentMedia.TAGs != null && currentMedia.IsAudioFile)
                {
                    try
                    {
                        Task.Run(new Action(LoadTags));
                    }
                    catch { }
                }
                else
                {
                    historyTree.ClearNodes();
                    return;
                }
            }
            else if (d.Page == extrasTab)
            {
                // The rule set list is reloaded every time the extras tab is shown, so edits made
                // to the config file elsewhere appear.
                PFRestriction.LoadRuleSetList(AppRuntime.Config.ConfigFilePFRRuleSets);
                ReloadRuleSetTokens();
            }
        }
        #endregion


        #region Public properties
        public int MixerStream
        {
            get
            {
                return mixerHandle;
            }
        }

        public int OutputStream
        {
            get
            {
                return sourceHandle;
            }
        }

        /// <summary>
        /// Set the default zoom length for the WaveForm. Value in seconds.
        /// </summary>
        public double DefaultZoomLength
        {
            get
            {
                return defaultZoomSeconds;
            }
            set
            {
                defaultZoomSeconds = value;
                // Without a source there is no channel to convert with, so only the seconds value
                // is kept. Example: 10 s is 1,764,000 bytes on a 44.1 kHz 16-bit stereo channel.
                if (HasSource)
                {
                    beatLength = Bass.BASS_ChannelSeconds2Bytes(positionCounter, defaultZoomSeconds);
                }
            }
        }

        /// <summary>
        /// Current status of the player
        /// </summary>
        public PlayerStatus Status
        {
            get
            {
                return playerState;
            }
            set
            {
                // Unchanged status returns early. Only Empty and Loading rewrite the total label;
                // other states leave the current text.
                if (value == playerState)
                    return;

                playerState = value;
                switch (playerState)
                {
                    case PlayerStatus.Empty:
                        totalLabel.Text = Localization.StringTable.J2s(64192);
                        break;

                    case PlayerStatus.Loading:
                        totalLabel.Text = Localization.StringTable.J2s(64258);
                        break;
                }
            }
        }

        /// <summary>
        /// A mixer to the SoundOut
        /// </summary>
        public OutputMixer Output
        {
            get
            {
                return mixer;
            }

            set
            {
                // Null is ignored, so this property can never clear the mixer.
                if (value == mixer || value == null)
                    return;

                if (sourceHandle != 0)
                {
                    // An existing source is moved from the old mixer to the new one before the
                    // reference is replaced, so it is never left in a mixer the player no longer
                    // tracks.
                    OutputMixer.MoveMixerSource(sourceHandle, mixer, value);
                }

                mixer = value;
            }
        }

        public float OutputVolume
        {
            get
            {
                return leftLevel;
            }
            set
            {
                if (value == leftLevel)
                    return;

                // Clamped to 0..1, e.g. 1.4 becomes 1 and -0.2 becomes 0. The channel is only
                // updated once a source handle exists.
                if (value < 0)
                    leftLevel = 0f;
                else if (value > 1)
                    leftLevel = 1f;
                else
                    leftLevel = value;

                if (sourceHandle != 0)
                    ApplyChannelAttributes(0);
            }
        }

        public float OutputPan
        {
            get
            {
                return panLevel;
            }
            set
            {
                if (value == panLevel)
                    return;

                // Clamped to -1 (left) .. 1 (right), e.g. 2 becomes 1.
                if (value < -1)
                    panLevel = -1f;
                else if (value > 1)
                    panLevel = 1f;
                else
                    panLevel = value;

                if (sourceHandle != 0)
                    ApplyChannelAttributes(0);
            }
        }

        public bool TempoIsKeyPitch
        {
            get
            {
                return isReady;
            }
            set
            {
                isReady = value;
                if (isReady)
                {
                    volumeFader.Value = (double)pitchValue;
                }
                else
                {
                    volumeFader.Value = (double)baseTempo;
                }
            }
        }

        public TempoModeType TempoMode
        {
            get
            {
                return tempoMode;
            }
        }

        /// <summary>
        /// Playback direction
        /// </summary>
        public BASSFXReverse PlayDirection
        {
            get
            {
                float getDir = 0;
                if (Bass.BASS_ChannelGetAttribute(loadCount, BASSAttribute.BASS_ATTRIB_REVERSE_DIR, ref getDir))
                {
                    // A negative reverse attribute means reverse playback. If the attribute cannot
                    // be read, forward is assumed.
                    return getDir >= 0 ? BASSFXReverse.BASS_FX_RVS_FORWARD : BASSFXReverse.BASS_FX_RVS_REVERSE;
                }
                return BASSFXReverse.BASS_FX_RVS_FORWARD;
            }
        }

        public float Tempo
        {
            get
            {
                return baseTempo;
            }
        }

        public float Pitch
        {
            get
            {
                return pitchValue;
            }
        }

        public Boolean TrackHasReplayGain
        {
            get
            {
                // A replay gain below -60 dB counts as not present.
                return currentMedia != null && currentMedia.TAGs != null && currentMedia.TAGs.replaygain_track_gain >= -60.0f;
            }
        }

        public Boolean TrackHasReplayGainPeak
        {
            get
            {
                // A negative peak counts as not present.
                return currentMedia != null && currentMedia.TAGs != null && currentMedia.TAGs.replaygain_track_peak >= 0f;
            }
        }

        public Boolean UseVolumeCurve
        {
            get
            {
                return autoCalcEnabled;
            }
            set
            {
                autoCalcEnabled = value;

                if (autoCalcEnabled)
                {
                    if (waveForm != null)
                    {
                        waveForm.DrawVolume = WaveForm.VOLUMEDRAWTYPE.Solid;
                        RenderWaveBackground();
                        RenderCursorOverlay(TrackPosition);
                    }
                }
                else
                {
                    if (waveForm != null)
                    {
                        waveForm.DrawVolume = WaveForm.VOLUMEDRAWTYPE.None;
                        RenderWaveBackground();
                        RenderCursorOverlay(TrackPosition);
                    }
                }

                if (autoCalcEnabled)
                {
                    UpdateVolumeEnvelopeFx(true, true);
                }
                else
                {
                    ClearVolumeEnvelopeFx();
                }
            }
        }

        public Boolean Mute
        {
            get
            {
                return isWaveVisible;
            }
            set
            {
                isWaveVisible = value;
                ApplyChannelAttributes(0);
            }
        }

        /// <summary>
        /// Set the fader speeds for clone selection. Number ranges from 0 to 6:
        /// 0 == 2 secs
        /// 1 == 4 secs
        /// 2 == 8 secs
        /// 3 == 10 secs
        /// 4 == 13 secs
        /// 5 == 18 secs
        /// 6 == 25 secs
        /// </summary>
        public int FaderSpeed
        {
            get
            {
                int speed = 3;
                // Any SmoothSpeed not in the table reads back as index 3.
                switch (panFader.SmoothSpeed)
                {
                    case 2:
                        speed = 0;
                        break;
                    case 4:
                        speed = 1;
                        break;
                    case 8:
                        speed = 2;
                        break;
                    case 10:
                        speed = 3;
                        break;
                    case 13:
                        speed = 4;
                        break;
                    case 18:
                        speed = 5;
                        break;
                    case 25:
                        speed = 6;
                        break;
                    default:
                        speed = 3;
                        break;
                }
                return speed;
            }
            set
            {
                // Indices outside 0..6 fall back to a SmoothSpeed of 10, the same as index 3.
                switch (value)
                {
                    case 0:
                        panFader.SmoothSpeed = 2;
                        break;
                    case 1:
                        panFader.SmoothSpeed = 4;
                        break;
                    case 2:
                        panFader.SmoothSpeed = 8;
                        break;
                    case 3:
                        panFader.SmoothSpeed = 10;
                        break;
                    case 4:
                        panFader.SmoothSpeed = 13;
                        break;
                    case 5:
                        panFader.SmoothSpeed = 18;
                        break;
                    case 6:
                        panFader.SmoothSpeed = 25;
                        break;
                    default:
                        panFader.SmoothSpeed = 10;
                        break;
                }
            }
        }

        public int ShowWave
        {
            get
            {
                return displayMode;
            }
            set
            {
                TrackDataRefresher refresher = new TrackDataRefresher();
                refresher.player = this;

                // Only 0..4 are accepted; 4 turns the waveform display off, and 0..3 pick the
                // drawing style.
                if (value < 0 || value > 4)
                    return;


                displayMode = value;
                deviceCombo.SelectedIndex = displayMode;

                // BASS things
                if (displayMode != 4)
                {
                    // The waveform is built in the background only when none exists and a source
                    // is loaded. Replay gain is recalculated only when auto calculation is on and
                    // gain or peak is missing.
                    if (waveForm == null && HasSource)
                    {
                        refresher.replayGainRecalc = AppRuntime.Config.ReplayGainAutoCalc && (!TrackHasReplayGain || !TrackHasReplayGainPeak);
                        Task.Run(new Action(refresher.RefreshTrackData));
                    }

                    if (waveForm != null)
                    {
                        switch (ShowWave)
                        {
                            case 0:
                                waveForm.DrawWaveForm = WaveForm.WAVEFORMDRAWTYPE.Stereo;
                                waveForm.DrawEnvelope = false;

                                waveForm.ColorLeft = Color.DimGray;
                                waveForm.ColorLeft2 = Color.DarkGray;
                                waveForm.ColorLeftEnvelope = Color.DarkGray;

                                waveForm.ColorRight = Color.DimGray;
                                waveForm.ColorRight2 = Color.DarkGray;
                                waveForm.ColorRightEnvelope = Color.DarkGray;
                                break;
                            case 1:
                                waveForm.DrawWaveForm = WaveForm.WAVEFORMDRAWTYPE.Mono;
                                waveForm.DrawEnvelope = false;

                                waveForm.ColorLeft = Color.DimGray;
                                waveForm.ColorLeft2 = Color.DarkGray;
                                waveForm.ColorLeftEnvelope = Color.DarkGray;

                                waveForm.ColorRight = Color.DimGray;
                                waveForm.ColorRight2 = Color.DarkGray;
                                waveForm.ColorRightEnvelope = Color.DarkGray;
                                break;
                            case 2:
                                waveForm.DrawWaveForm = WaveForm.WAVEFORMDRAWTYPE.HalfMono;
                                waveForm.DrawEnvelope = true;

                                waveForm.ColorLeft = Color.DimGray;
                                waveForm.ColorLeft2 = Color.DarkGray;
                                waveForm.ColorLeftEnvelope = Color.DarkGray;

                                waveForm.ColorRight = Color.DimGray;
                                waveForm.ColorRight2 = Color.DarkGray;
                                waveForm.ColorRightEnvelope = Color.Silver;
                                break;
                            case 3:
                                waveForm.DrawWaveForm = WaveForm.WAVEFORMDRAWTYPE.HalfMonoFlipped;
                                waveForm.DrawEnvelope = false;

                                waveForm.ColorLeft = Color.DimGray;
                                waveForm.ColorLeft2 = Color.DarkGray;
                                waveForm.ColorLeftEnvelope = Color.DarkGray;

                                waveForm.ColorRight = Color.DimGray;
                                waveForm.ColorRight2 = Color.DarkGray;
                                waveForm.ColorRightEnvelope = Color.DarkGray;
                                break;
                        }
                        RenderWaveBackground();
                    }
                }
                else
                {
                    #region Turn Off WaveForm
                    SeekBackward(false);
                    infoLabel.Visible = false;
                    try
                    {
                        coverPicture.BackgroundImage = null;
                        coverPicture.Image = null;
                    }
                    catch { }
                    // Bitmaps are disposed before being dropped so their GDI resources are freed
                    // at once, not left to the finalizer.
                    if (PreviewBitmap != null)
                    {
                        PreviewBitmap.Dispose();
                    }
                    PreviewBitmap = null;
                    if (ThumbnailBitmap != null)
                    {
                        ThumbnailBitmap.Dispose();
                    }
                    ThumbnailBitmap = null;
                    #endregion
                }
                return;
            }
        }

        /// <summary>
        /// Returns a reference to the backing Track ("MediaEntry")
        /// </summary>
        public MediaEntry Track
        {
            get
            {
                return currentMedia;
            }
        }

        [Browsable(false)]
        public WaveForm WaveForm
        {
            get
            {
                return waveForm;
            }
        }

        public long TrackLength
        {
            get
            {
                return cueStart;
            }
        }

        public double TrackLengthSeconds
        {
            get
            {
                return Bass.BASS_ChannelBytes2Seconds(positionCounter, cueStart);
            }
        }

        public TimeSpan TrackLengthTimeSpan
        {
            get
            {
                return TimeSpan.FromSeconds(Bass.BASS_ChannelBytes2Seconds(positionCounter, cueStart));
            }
        }

        [Browsable(false)]
        public TimeSpan EffectivePlaytime
        {
            get
            {
                TimeSpan _EffectivePlaytime = (DateTime.Now - loopEnd);
                // Clamped so that a loopEnd later than now yields zero instead of a negative span.
                if (_EffectivePlaytime < TimeSpan.Zero)
                {
                    return TimeSpan.Zero;
                }

                return _EffectivePlaytime;
            }
        }

        public long TrackPosition
        {
            get
            {
                return BassMix.BASS_Mixer_ChannelGetPosition(ChannelHandle);
            }
            set
            {
                cueCursor = value;
                // If the plain seek is refused, the position is reached by decoding up to it with
                // BASS_POS_DECODETO. The real position is then read back, since it may differ from
                // the requested one.
                if (!BassMix.BASS_Mixer_ChannelSetPosition(ChannelHandle, value))
                {
                    BassMix.BASS_Mixer_ChannelSetPosition(ChannelHandle, value, BASSMode.BASS_POS_DECODETO);
                    cueCursor = TrackPosition;
                }
                // Only a jump that lands exactly on cue in applies the track's stored tempo for
                // that time. The flag passed along is whether the tempo mode is CDJ_MT.
                if (currentMedia != null && value == markerA)
                {
                    float t = currentMedia.GetTempo(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, cueCursor));
                    if (t != currentMedia.Tempo || t != 0)
                    {
                        SetTempo(t, TempoMode == TempoModeType.CDJ_MT);
                    }
                }

                if (renderCounter != 0)
                {
                    // The remaining time to cue out is measured in ChannelHandle bytes, converted
                    // to seconds, and then converted to mixer bytes, because the two handles can
                    // have different byte rates.
                    long doStop = Bass.BASS_ChannelSeconds2Bytes(mixerHandle, Bass.BASS_ChannelBytes2Seconds(ChannelHandle, (CueOutPosition - cueCursor)));
                    // Volume stays at 1 until 1.2 s before the stop point and then ramps to 0 at
                    // the stop. Example: 10 s remaining holds full volume until 8.8 s and fades
                    // over the last 1.2 s.
                    BASS_MIXER_NODE[] nodes = new BASS_MIXER_NODE[] {
                        new BASS_MIXER_NODE(0, 1), // set start value to 1
                        new BASS_MIXER_NODE(doStop - Bass.BASS_ChannelSeconds2Bytes(mixerHandle, 1.2), 1), // stay on 1 for 1200 ms
                        new BASS_MIXER_NODE(doStop, 0) // fade to 0
                    };
                    BassMix.BASS_Mixer_ChannelSetEnvelope(renderCounter, BASSMIXEnvelope.BASS_MIXER_ENV_VOL, nodes);
                }

                RefreshPlaybackPosition(cueCursor);
            }
        }

        /// <summary>
        /// Returns current playback position in seconds
        /// </summary>
        public double TrackPositionSeconds
        {
            get
            {
                return Bass.BASS_ChannelBytes2Seconds(ChannelHandle, TrackPosition);
            }
            set
            {
                long bytePos = Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, value);
                // BASS returns -1 when the conversion fails, so only non-negative byte positions
                // are applied.
                if (bytePos >= 0)
                    TrackPosition = bytePos;
            }
        }

        public bool HasSource
        {
            get
            {
                return positionCounter != 0;
            }
        }

        public bool IsPlayingPaused
        {
            get
            {
                // No source (stream)? No checks to make..
                if (!HasSource)
                    return true;

                // Check if Bass channel is active, then return something
                return BassMix.BASS_Mixer_ChannelIsActive(ChannelHandle) == BASSActive.BASS_ACTIVE_PAUSED ||
                    (currentMedia != null && currentMedia.IsURL && !currentMedia.IsDownload && isWaveVisible == true);
            }
        }

        public long CueInPosition
        {
            get
            {
                // An unset cue in (-1) is reported as 0, so lengths and range checks measure from
                // the track start.
                if (markerA == -1)
                {
                    return 0;
                }
                return markerA;
            }
            set
            {
                // -1 means clear; any value below it is ignored and changes nothing.
                if (value < -1)
                    return;

                markerA = PlayerHelper.AdjustPosition(ChannelHandle, value);

                // A cue in placed after cue out falls back to the start of the track (0), not to
                // unset (-1).
                if (markerA != -1 && markerA > CueOutPosition)
                {
                    markerA = 0;
                }

                if (markerA != -1)
                {
                    Double f = Bass.BASS_ChannelBytes2Seconds(ChannelHandle, markerA);
                    cuePoint.CueIn = f;
                    // Markers are written to the track only when isFadeIn is true. While
                    // cueInArmed is set, the whole cue point set is stored under one name instead
                    // of the track's own fields.
                    if (currentMedia != null && isFadeIn == true)
                    {
                        if (cueInArmed)
                        {
                            currentMedia.SetCuePoint(Localization.StringTable.J2s(8608), cuePoint);
                        }
                        else
                        {
                            currentMedia.CueIn = f;
                        }
                        if (AppRuntime.Config.AutoSaveEventDataTAG || AppRuntime.Config.AutoSaveMetaDataFile)
                        {
                            // OR keeps any save bits that are already pending.
                            MetaSaveType |= SaveMetaDataType.SAVE_METADATA;
                        }
                    }

                    if (waveForm != null)
                    {
                        waveForm.AddMarker(Localization.StringTable.J2s(30460), markerA);
                    }

                    // marker
                    cueInButton.Appearance.BorderColor = System.Drawing.Color.CornflowerBlue;
                    // tooltip update
                    cueInButton.ToolTip = Localization.StringTable.J2s(64328) + Utils.FixTimespan(f, Localization.StringTable.J2s(64348));

                    // Update the default crossover points in auto mode
                    if (HasSource &&
                        currentMedia != null &&
                        !currentMedia.ShouldSuppressACPD &&
                        !currentMedia.ShouldSuppressFading)
                    {
                        // Saves the current flag and restores it afterwards instead of resetting
                        // it to false, so a caller that had already set it still sees it set after
                        // the nested setter calls below.
                        bool base_state = isResetting;
                        isResetting = true;

                        MixingConfig cfg = AppRuntime.MixingConfig.MixingConfigs[currentMedia.EntryType];

                        if (cueInArmed)
                        {
                            // Full level is only moved when it is set and the new cue in has
                            // passed it. Otherwise a full level already after cue in stays where
                            // it is.
                            if (IsFullLevelPositionSet && markerA > markerB)
                            {
                                if (cfg.MIXING_HookFadeInLength > 0)
                                {
                                    // The config length is in milliseconds. Example: 2000 ms is
                                    // 2.0 s, which is 352,800 bytes on a 44.1 kHz 16-bit stereo
                                    // channel, added to cue in.
                                    FullLevelPosition = (long)(markerA + Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, ((double)cfg.MIXING_HookFadeInLength / 1000.0)));
                                }
                                else
                                {
                                    FullLevelPosition = -1;
                                }
                            }
                        }
                        else
                        {
                            // Tracks shorter than MIXING_NoFadingTrackLength seconds get no
                            // automatic fade in, and full level is cleared.
                            if (currentMedia.Duration.TotalSeconds >= cfg.MIXING_NoFadingTrackLength)
                            {
                                if (IsFullLevelPositionSet && markerA > markerB)
                                {
                                    if (cfg.MIXING_AutoFadeInLengthMin > 0)
                                    {
                                        FullLevelPosition = (long)(markerA + Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, ((double)cfg.MIXING_AutoFadeInLengthMin / 1000.0)));
                                    }
                                    else
                                    {
                                        FullLevelPosition = -1;
                                    }
                                }
                            }
                            else
                            {
                                FullLevelPosition = -1;
                            }
                        }

                        if (IsNextPositionSet && markerA > waveMinPos)
                        {
                            // Keeps the next position 1 ms after the new cue in once cue in has
                            // moved past waveMinPos.
                            NextPosition = CueInPosition + Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, 0.001);
                        }

                        isResetting = base_state;
                    }
                }
                else
                {
                    cuePoint.CueIn = -1;
                    if (currentMedia != null && isFadeIn == true)
                    {
                        if (cueInArmed)
                        {
                            currentMedia.SetCuePoint(Localization.StringTable.J2s(8608), cuePoint);
                        }
                        else
                        {
                            currentMedia.CueIn = -1;
                        }
                        if (AppRuntime.Config.AutoSaveEventDataTAG || AppRuntime.Config.AutoSaveMetaDataFile)
                        {
                            MetaSaveType |= SaveMetaDataType.SAVE_METADATA;
                        }
                    }
                    if (waveForm != null)
                    {
                        waveForm.RemoveMarker(Localization.StringTable.J2s(30460));
                    }
                    cueInButton.Appearance.BorderColor = System.Drawing.Color.LightGray;
                    // tooltip update
                    cueInButton.ToolTip = Localization.StringTable.J2s(64370);
                }

                try
                {
                    // The third SuperTip item mirrors the tooltip text. A SuperTip without that
                    // item, or with an item of another type, is skipped.
                    ToolTipTitleItem ti = (ToolTipTitleItem)cueInButton.SuperTip.Items[2];
                    ti.Text = cueInButton.ToolTip;
                }
                catch { }

                UpdateCueToolTips();
                if (waveForm != null && waveForm.IsRendered)
                {
                    RenderWaveBackground();
                }

                if (isFadeIn == true)
                {
                    UpdateVolumeEnvelopeFx(true, false);
                }
            }
        }

        public Boolean IsCueInPositionSet
        {
            get
            {
                return markerA != -1;
            }
        }

        public void CueInPositionClear()
        {
            CueInPosition = -1;
        }

        public long FullLevelPosition
        {
            get
            {
                return markerB;
            }
            set
            {
                if (value < -1)
                    return;

                markerB = PlayerHelper.AdjustPosition(ChannelHandle, value);
                if (markerB != -1)
                {
                    // Full level must lie between cue in and cue out; anything outside is cleared
                    // to -1. An unset cue in counts as 0 here.
                    if (markerB < CueInPosition || markerB > CueOutPosition)
                    {
                        markerB = -1;
                    }
                }

                if (markerB != -1)
                {
                    double f = Bass.BASS_ChannelBytes2Seconds(ChannelHandle, markerB);
                    cuePoint.FullLevel = f;
                    if (currentMedia != null && isFadeIn == true)
                    {
                        if (cueInArmed)
                        {
                            currentMedia.SetCuePoint(Localization.StringTable.J2s(8608), cuePoint);
                        }
                        else
                        {
                            currentMedia.FullLevel = f;
                        }
                        if (AppRuntime.Config.AutoSaveEventDataTAG || AppRuntime.Config.AutoSaveMetaDataFile)
                        {
                            MetaSaveType |= SaveMetaDataType.SAVE_METADATA;
                        }
                    }
                    if (waveForm != null)
                    {
                        waveForm.AddMarker(Localization.StringTable.J2s(30468), markerB);
                    }
                    fullLevelButton.Appearance.BorderColor = Color.CornflowerBlue;
                    // tooltip update
                    fullLevelButton.ToolTip = String.Format(Localization.StringTable.J2s(64408), Utils.FixTimespan(f, Localization.StringTable.J2s(64348)), FadeInLength);
                }
                else
                {
                    cuePoint.FullLevel = -1;
                    if (currentMedia != null && isFadeIn == true)
                    {
                        if (cueInArmed)
                        {
                            currentMedia.SetCuePoint(Localization.StringTable.J2s(8608), cuePoint);
                        }
                        else
                        {
                            currentMedia.FullLevel = -1;
                        }
                        if (AppRuntime.Config.AutoSaveEventDataTAG || AppRuntime.Config.AutoSaveMetaDataFile)
                        {
                            MetaSaveType |= SaveMetaDataType.SAVE_METADATA;
                        }
                    }
                    if (waveForm != null)
                    {
                        waveForm.RemoveMarker(Localization.StringTable.J2s(30468));
                    }
                    fullLevelButton.Appearance.BorderColor = Color.LightGray;
                    // tooltip update
                    fullLevelButton.ToolTip = Localization.StringTable.J2s(64458);
                }
                try
                {
                    ToolTipTitleItem ti = (ToolTipTitleItem)fullLevelButton.SuperTip.Items[2];
                    ti.Text = fullLevelButton.ToolTip;
                }
                catch { }
                if (waveForm != null && waveForm.IsRendered)
                {
                    RenderWaveBackground();
                }

                if (isFadeIn == true)
                {
                    UpdateVolumeEnvelopeFx(true, false);
                }
            }
        }

        public Boolean IsFullLevelPositionSet
        {
            get
            {
                return markerB != -1;
            }
        }

        public void FullLevelPositionClear()
        {
            FullLevelPosition = -1;
        }

        /// <summary>
        /// Calculated Fade In length in milliseconds
        /// </summary>
        public int FadeInLength
        {
            get
            {
                // An unset full level (-1) or one at cue in gives 0. Example: cue in at 1.0 s and
                // full level at 3.5 s give 2500 ms.
                if (FullLevelPosition <= CueInPosition)
                {
                    return 0;
                }

                return (int)Math.Round(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, FullLevelPosition - CueInPosition) * 1000);
            }
        }

        public long RampPosition
        {
            get
            {
                return markerC;
            }
            set
            {
                if (value < -1)
                    return;

                // Keeps Ramp at or before Ramp2. A new Ramp past the current Ramp2 is moved into
                // Ramp2, and the old Ramp2 becomes the Ramp value. Example: Ramp2 at 5 s and a new
                // Ramp at 8 s give Ramp 5 s and Ramp2 8 s.
                if (IsRamp2PositionSet)
                {
                    if (value > markerD)
                    {
                        long _val = markerD;
                        Ramp2Position = value;
                        value = _val;
                    }
                }

                markerC = PlayerHelper.AdjustPosition(ChannelHandle, value);
                if (markerC != -1)
                {
                    Double f = Bass.BASS_ChannelBytes2Seconds(ChannelHandle, markerC);
                    cuePoint.Ramp = f;
                    if (currentMedia != null && isFadeIn == true)
                    {
                        if (cueInArmed)
                        {
                            currentMedia.SetCuePoint(Localization.StringTable.J2s(8608), cuePoint);
                        }
                        else
                        {
                            currentMedia.Ramp = f;
                        }
                        if (AppRuntime.Config.AutoSaveEventDataTAG || AppRuntime.Config.AutoSaveMetaDataFile)
                        {
                            MetaSaveType |= SaveMetaDataType.SAVE_METADATA;
                        }
                    }
                    if (waveForm != null)
                    {
                        waveForm.AddMarker(Localization.StringTable.J2s(64504), markerC);
                    }
                    UpdateCueToolTips();
                }
                else
                {
                    cuePoint.Ramp = -1;
                    if (currentMedia != null && isFadeIn == true)
                    {
                        if (cueInArmed)
                        {
                            currentMedia.SetCuePoint(Localization.StringTable.J2s(8608), cuePoint);
                        }
                        else
                        {
                            currentMedia.Ramp = -1;
                        }
                        if (AppRuntime.Config.AutoSaveEventDataTAG || AppRuntime.Config.AutoSaveMetaDataFile)
                        {
                            MetaSaveType |= SaveMetaDataType.SAVE_METADATA;
                        }
                    }
                    if (waveForm != null)
                    {
                        waveForm.RemoveMarker(Localization.StringTable.J2s(64504));
                    }
                    UpdateCueToolTips();
                }
                try
                {
                    // The Ramp marker's tooltip and border live on pauseButton, and Ramp2's on
                    // browseButton (see UpdateCueToolTips).
                    ToolTipTitleItem ti = (ToolTipTitleItem)pauseButton.SuperTip.Items[2];
                    ti.Text = pauseButton.ToolTip;
                }
                catch { }
                if (waveForm != null && waveForm.IsRendered)
                {
                    RenderWaveBackground();
                }
            }
        }

        public Boolean IsRampPositionSet
        {
            get
            {
                return markerC != -1;
            }
        }

        public void RampPositionClear()
        {
            // With both ramps set, Ramp2 is moved into Ramp before Ramp2 is cleared, so a lone
            // remaining ramp always sits in the first slot. The order matters: Ramp is assigned
            // while Ramp2 still holds the same value, so the swap in the Ramp setter does not
            // fire.
            if (IsRamp2PositionSet)
            {
                RampPosition = Ramp2Position;
                Ramp2Position = -1;
            }
            else
            {
                RampPosition = -1;
            }
        }

        /// <summary>
        /// Claculated Ramp length in milliseconds
        /// </summary>
        public int RampLength
        {
            get
            {
                // Measured from cue in, or from the start when cue in is unset. A ramp at or
                // before cue in gives 0.
                if (RampPosition <= CueInPosition)
                {
                    return 0;
                }
                return (int)Math.Round(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, RampPosition - CueInPosition) * 1000);
            }
        }

        /// <summary>
        /// Rebuilds both ramp tooltips and borders from markerC and markerD. A set marker shows
        /// blue and its time plus length, an unset one grey and the default text.
        /// </summary>
        private void UpdateCueToolTips()
        {
            string rampTip = Localization.StringTable.J2s(64516);
            string ramp2Tip = Localization.StringTable.J2s(64554);
            if (markerC != -1)
            {
                rampTip = String.Format(Localization.StringTable.J2s(64590), Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, markerC), Localization.StringTable.J2s(64348)), RampLength);
            }
            if (markerD != -1)
            {
                ramp2Tip = String.Format(Localization.StringTable.J2s(64632), Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, markerD), Localization.StringTable.J2s(64348)), Ramp2Length);
            }

            if (markerC != -1)
            {
                pauseButton.Appearance.BorderColor = Color.CornflowerBlue;
            }
            else
            {
                pauseButton.Appearance.BorderColor = Color.LightGray;
            }

            if (markerD != -1)
            {
                browseButton.Appearance.BorderColor = Color.CornflowerBlue;
            }
            else
            {
                browseButton.Appearance.BorderColor = Color.LightGray;
            }

            pauseButton.ToolTip = rampTip;
            browseButton.ToolTip = ramp2Tip;
        }

        public long Ramp2Position
        {
            get
            {
                return markerD;
            }
            set
            {
                if (value < -1)
                    return;

                // Mirror of the swap in RampPosition. A Ramp2 earlier than the current Ramp takes
                // the Ramp slot, and the old Ramp moves to Ramp2, so markerC never ends up after
                // markerD. Clearing with -1 skips the swap.
                if (value != -1 && IsRampPositionSet)
                {
                    if (value < markerC || value == -1)
                    {
                        long _val = markerC;
                        RampPosition = value;
                        value = _val;
                    }
                }

                markerD = PlayerHelper.AdjustPosition(ChannelHandle, value);
                if (markerD != -1)
                {
                    Double f = Bass.BASS_ChannelBytes2Seconds(ChannelHandle, markerD);
                    cuePoint.Ramp2 = f;
                    if (currentMedia != null && isFadeIn == true)
                    {
                        if (cueInArmed)
                        {
                            currentMedia.SetCuePoint(Localization.StringTable.J2s(8608), cuePoint);
                        }
                        else
                        {
                            currentMedia.Ramp2 = f;
                        }
                        if (AppRuntime.Config.AutoSaveEventDataTAG || AppRuntime.Config.AutoSaveMetaDataFile)
                        {
                            MetaSaveType |= SaveMetaDataType.SAVE_METADATA;
                        }
                    }
                    if (waveForm != null)
                    {
                        waveForm.AddMarker(Localization.StringTable.J2s(64672), markerD);
                    }
                    UpdateCueToolTips();
                }
                else
                {
                    cuePoint.Ramp2 = -1;

                    if (currentMedia != null && isFadeIn == true)
                    {
                        if (cueInArmed)
                        {
                            currentMedia.SetCuePoint(Localization.StringTable.J2s(8608), cuePoint);
                        }
                        else
                        {
                            currentMedia.Ramp2 = -1;
                        }
                        if (AppRuntime.Config.AutoSaveEventDataTAG || AppRuntime.Config.AutoSaveMetaDataFile)
                        {
                            MetaSaveType |= SaveMetaDataType.SAVE_METADATA;
                        }
                    }

                    if (waveForm != null)
                    {
                        waveForm.RemoveMarker(Localization.StringTable.J2s(64672));
                    }
                    UpdateCueToolTips();
                }
                try
                {
                    ToolTipTitleItem ti = (ToolTipTitleItem)browseButton.SuperTip.Items[2];
                    ti.Text = browseButton.ToolTip;
                }
                catch { }
                if (waveForm != null && waveForm.IsRendered)
                {
                    RenderWaveBackground();
                }
            }
        }

        public Boolean IsRamp2PositionSet
        {
            get
            {
                return markerD != -1;
            }
        }

        public void Ramp2PositionClear()
        {
            Ramp2Position = -1;
        }

        /// <summary>
        /// Claculated Ramp 2 length in milliseconds
        /// </summary>
        public int Ramp2Length
        {
            get
            {
                // Same rule as RampLength, for the second ramp. Example: cue in at 0 and Ramp2 at
                // 12.3456 s give 12346 ms after rounding.
                if (Ramp2Position <= CueInPosition)
                {
                    return 0;
                }
                return (int)Math.Round(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, Ramp2Position - CueInPosition) * 1000);
            }
        }
        #endregion
    }
}
