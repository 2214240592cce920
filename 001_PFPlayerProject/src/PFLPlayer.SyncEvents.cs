/*
 * Measures replay gain and BPM for media entries, turns taps on the BPM label into a tempo
 * readout, registers BASS syncs for positions, track end and metadata changes, and drives the
 * play, cue, pause and marker buttons of the player form. Sync events live in syncEvents, keyed by
 * ID. AddSyncEvent has SetupBassSync create the BASS sync with that ID as user data, and
 * OnBassSyncTriggered looks the ID up and runs the event's handling on a task. DispatchSyncEvent
 * carries out the action for each event type. Cue state is shared through CuePointCurrent (-1 for
 * none), the IsCurrentlyCueing flag and cueCursor, which the button handlers read and set between
 * press and release. Tap tempo keeps its samples in levelHistory and its timing in lastUpdate,
 * isLevelAvailable and fadeSteps, which UpdateBpmDisplay also reads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;

using Un4seen.Bass;
using Un4seen.Bass.AddOn.Fx;
using Un4seen.Bass.AddOn.Mix;
using Un4seen.Bass.AddOn.Tags;
using Audio.Runtime;

namespace ProppFrexx
{
    public partial class PFLPlayer : XtraForm
    {
        #region Background Query ReplayGain
        /// <summary>
        /// Computes replay gain and peak for a media entry. It takes a plain object so it can be
        /// called in a WaitCallback style, and the outer catch swallows every exception, so a
        /// failure partway leaves the remaining steps undone.
        /// </summary>
        private void AnalyzeReplayGain(object obj)
        {
            {
                // A null argument or one that is not a MediaEntry ends the method without effect.
                MediaEntry me = obj as MediaEntry;
                if (me != null)
                {
                    // Only local audio files are analyzed; URL entries and non-audio entries are
                    // skipped.
                    if (me.IsAudioFile && !me.IsURL)
                    {
                        try
                        {
                            // Tags are loaded first when missing, because both the save path and
                            // the MetaSaveType flag below require TAGs to be non-null.
                            if (me.TAGs == null)
                            {
                                me.GetTagInfo(true, 0);
                            }

                            float pf = 0f;
                            // float.MinValue marks "no gain measured". pf starts at 0, so if the
                            // helper leaves it untouched the peak check below still passes and
                            // stores 0.
                            float replaygain = float.MinValue;
                            // For the track loaded in this player with its data pinned in memory,
                            // the analysis reads the pinned byte array by address and length
                            // instead of opening the file again. Any other entry is read from its
                            // EffectiveFilename.
                            if (gcHandle.IsAllocated && me == currentMedia)
                            {
                                replaygain = PlayerHelper.GetReplayGain(gcHandle.AddrOfPinnedObject(), ((byte[])gcHandle.Target).LongLength, ref pf);
                            }
                            else
                            {
                                replaygain = PlayerHelper.GetReplayGain(me.EffectiveFilename, ref pf);
                            }
                            // The stored gain is replaced only by a real measurement, so a failed
                            // analysis keeps an earlier value.
                            if (replaygain != float.MinValue)
                            {
                                me.ReplayGain = replaygain;
                            }
                            // Negative peaks are discarded; zero and positive values are kept.
                            if (pf >= 0)
                            {
                                me.ReplayGainPeak = pf;
                            }
                            // An entry that is not the current media has no on-screen state here,
                            // so its results are written straight to the track and the method
                            // returns. With AutoSaveEventDataTAG set, the save also includes
                            // metadata, serialized as UTF-8 into TAGs.proppfrexx before the save
                            // call.
                            if (me != currentMedia)
                            {
                                if (replaygain != float.MinValue && me.TAGs != null)
                                {
                                    SaveMetaDataType smdtype = SaveMetaDataType.SAVE_REPLAYGAIN;
                                    if (AppRuntime.Config.AutoSaveEventDataTAG)
                                    {
                                        smdtype |= SaveMetaDataType.SAVE_METADATA;
                                        me.TAGs.proppfrexx = me.SaveMetaDataToString(Encoding.UTF8, true, false);
                                    }
                                    PlayerHelper.SaveTrackData(me, smdtype);
                                }
                                return;
                            }
                            // For the current media the write is deferred: the replay-gain flag is
                            // added to MetaSaveType instead of saving now.
                            if (replaygain != float.MinValue && me.TAGs != null)
                            {
                                MetaSaveType |= SaveMetaDataType.SAVE_REPLAYGAIN;
                            }
                            // Nothing on the form is touched once it is disposed.
                            if (!this.IsDisposed)
                            {
                                // With a window handle, ResetPlaybackState is queued on the UI
                                // thread. If BeginInvoke throws, the fallback only recomputes
                                // reverbMix from the entry's replay-gain factor.
                                if (this.IsHandleCreated)
                                {
                                    try
                                    {
                                        BeginInvoke(new MethodInvoker(ResetPlaybackState));
                                    }
                                    catch
                                    {
                                        try
                                        {
                                            reverbMix = PlayerHelper.GetReplayGainFactor(me);
                                        }
                                        catch { }
                                    }
                                }
                                else
                                {
                                    // Without a handle there is no message loop to queue to, so
                                    // the factor and info display are updated on this thread, with
                                    // the same reverbMix fallback if that throws.
                                    try
                                    {
                                        UpdateReplayGainFactor(true);
                                        UpdateInfoDisplay();
                                    }
                                    catch
                                    {
                                        try
                                        {
                                            reverbMix = PlayerHelper.GetReplayGainFactor(me);
                                        }
                                        catch { }
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }
        #endregion

        #region BPM Detection
        /// <summary>
        /// Refreshes the BPM readout. It does nothing without a BPM processor or while fileMenu is
        /// open, so a value being edited in that menu is not overwritten.
        /// </summary>
        private void UpdateBpmDisplay()
        {
            if (bpmProc == null || fileMenu.Opened)
            {
                return;
            }
            float bpm = bpmProc.BPM;
            // In tap mode each call counts up fadeSteps. AddTapBpmSample resets the counter on
            // every accepted tap, so the fifth call in a row without an accepted tap drops back to
            // detected mode through ResetTapBpm.
            if (isLevelAvailable)
            {
                fadeSteps++;
                if (fadeSteps == 5)
                {
                    ResetTapBpm();
                }
            }
            else if (ClockLabel.Text != "*×2")
            {
                // While the clock label reads "*×2", the displayed value is held and detection is
                // not shown. A non-positive detection greys the readout, which OnBpmMenuPopup
                // treats as nothing to apply.
                if (bpm <= 0)
                {
                    BpmDisplay.ForeColor = System.Drawing.Color.DarkGray;
                    return;
                }
                // A detected value outside the configured range is folded once by doubling or
                // halving, then clamped. With min 70 and max 140, 62 becomes 124 and 150 becomes
                // 75. A value of 30 becomes 60 and stays below the minimum, because only one
                // doubling is done.
                if (bpm < AppRuntime.Config.AUDIO_BPMmin)
                {
                    bpm *= 2;
                    if (bpm > AppRuntime.Config.AUDIO_BPMmax)
                    {
                        bpm = AppRuntime.Config.AUDIO_BPMmax;
                    }
                }
                else if (bpm > AppRuntime.Config.AUDIO_BPMmax)
                {
                    bpm /= 2;
                    if (bpm < AppRuntime.Config.AUDIO_BPMmin)
                    {
                        bpm = AppRuntime.Config.AUDIO_BPMmin;
                    }
                }
                // Red marks a detected value; the colour is assigned only when it differs.
                if (BpmDisplay.ForeColor != System.Drawing.Color.Red)
                {
                    BpmDisplay.ForeColor = System.Drawing.Color.Red;
                }
                // The shown number is scaled by SpeedFactor; for example, 120 detected with
                // SpeedFactor 0.5 shows 60.
                BpmDisplay.Number = bpm * SpeedFactor;
            }
        }

        /// <summary>
        /// The automatic-BPM setting follows the checked state of coverTagItem.
        /// </summary>
        private void OnAutoCalcBpmClick(object sender, ItemClickEventArgs e)
        {
            AutoCalcBPM = coverTagItem.Checked;
        }

        /// <summary>
        /// Stores the displayed BPM on the current media after passing it through
        /// TranslateOriginalTempo, flags SAVE_BPM in MetaSaveType for a later save, and shows the
        /// stored value with two decimals. A missing media or a display of zero or less does
        /// nothing. OnPitchPercentChanged calls it with null arguments, which it does not read.
        /// </summary>
        private void OnApplyBpmClick(object sender, ItemClickEventArgs e)
        {
            if (currentMedia != null && BpmDisplay.Number > 0)
            {
                currentMedia.BPM = (float)TranslateOriginalTempo(BpmDisplay.Number);
                MetaSaveType |= SaveMetaDataType.SAVE_BPM;
                bpmText.Text = currentMedia.BPM.ToString("F2");
            }
        }

        /// <summary>
        /// The BPM menu is cancelled, with its items disabled, when there is no source, when the
        /// media is a URL that is not a download, or when it is an embedded type.
        /// </summary>
        private void OnBpmMenuPopup(object sender, CancelEventArgs e)
        {
            if (!HasSource || (currentMedia.IsURL && !currentMedia.IsDownload) || currentMedia.IsEmbeddedType)
            {
                ctrlAltBItem.Enabled = false;
                volumeEditItem.Enabled = false;
                e.Cancel = true;
                return;
            }
            // The caption previews the value Apply would store. The Apply item is disabled while
            // the readout is grey (no detection), and the edit box starts at the stored BPM.
            ctrlAltBItem.Caption = string.Format("Apply BPM {0:00.00}", (float)TranslateOriginalTempo(BpmDisplay.Number));
            ctrlAltBItem.Enabled = BpmDisplay.ForeColor != System.Drawing.Color.DarkGray;
            volumeEditItem.EditValue = currentMedia.BPM;
        }

        /// <summary>
        /// Acts only while one of the menus is open, so edit-value changes outside a menu session
        /// are ignored. The entered BPM is scaled by the base tempo: 120 with baseTempo 5 displays
        /// 126, and that displayed value is then applied through OnApplyBpmClick.
        /// </summary>
        private void OnPitchPercentChanged(object sender, EventArgs e)
        {
            if (fileMenu.Opened || contextMenu2.Opened)
            {
                BpmDisplay.Number = Convert.ToDouble(volumeEditItem.EditValue) * (1 + baseTempo / 100.0);
                OnApplyBpmClick(null, null);
            }
        }

        /// <summary>
        /// Handles mouse presses on the BPM label. A plain left click is a tap, Ctrl+left cycles
        /// the speed factor, and Ctrl+right shows the stored BPM; plain right clicks are left to
        /// OnBpmLabelMouseUp.
        /// </summary>
        private void OnBpmLabelMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left && ModifierKeys == Keys.None)
            {
                // A tap returns to factor 1 and the "*1" label before the tap is registered and
                // the running average is shown.
                if (SpeedFactor != 1)
                {
                    SpeedFactor = 1;
                }
                ClockLabel.Text = "*1";
                RegisterTapBpm();
                BpmDisplay.Number = GetAverageTapBpm();
            }
            else if (e.Button == System.Windows.Forms.MouseButtons.Left && ModifierKeys == Keys.Control)
            {
                // Ctrl+left cycles SpeedFactor 1 → 2 → 0.5 → 1 and rescales the readout to match.
                // For example, 120 becomes 240 (×2), then 60 (×0.5×0.5, half the original), then
                // 120 again (×2). The "*×2" label set at factor 2 also stops UpdateBpmDisplay from
                // overwriting the readout.
                if (SpeedFactor == 1)
                {
                    SpeedFactor = 2;
                    ClockLabel.Text = "*×2";
                    BpmDisplay.Number = BpmDisplay.Number * SpeedFactor;
                }
                else if (SpeedFactor > 1)
                {
                    SpeedFactor = 0.5;
                    ClockLabel.Text = "*2";
                    BpmDisplay.Number = BpmDisplay.Number * SpeedFactor * SpeedFactor;
                }
                else if (SpeedFactor < 1)
                {
                    SpeedFactor = 1;
                    ClockLabel.Text = "*1";
                    BpmDisplay.Number = BpmDisplay.Number * 2;
                }
            }
            else if (e.Button == System.Windows.Forms.MouseButtons.Right && ModifierKeys == Keys.Control)
            {
                // With a stored BPM of at least 1, the factor is reset, the label toggles between
                // "*×2" and "*1", and the stored BPM is shown. In the "*×2" state, detection
                // updates are held off.
                if (currentMedia != null && currentMedia.BPM >= 1f)
                {
                    SpeedFactor = 1;
                    if (ClockLabel.Text == "*×2")
                    {
                        ClockLabel.Text = "*1";
                    }
                    else
                    {
                        ClockLabel.Text = "*×2";
                    }
                    BpmDisplay.Number = currentMedia.BPM;
                }
            }
        }

        /// <summary>
        /// Opens fileMenu at the cursor when the right button is released. Ctrl+right is excluded
        /// because the mouse-down handler already uses it.
        /// </summary>
        private void OnBpmLabelMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right && ModifierKeys != Keys.Control)
            {
                fileMenu.ShowPopup(Control.MousePosition);
            }
        }
        #endregion

        #region BPM Detection Impl
        /// <summary>
        /// Turns taps into BPM samples. The first tap after a reset only records its time and turns
        /// the readout pale green. Each later tap converts the interval since the previous tap; for
        /// example, 500 ms gives 60000 / 500 = 120 BPM.
        /// </summary>
        private void RegisterTapBpm()
        {
            DateTime now = DateTime.Now;
            if (isLevelAvailable)
            {
                AddTapBpmSample(60000d / (now - lastUpdate).TotalMilliseconds);
            }
            else
            {
                BpmDisplay.ForeColor = System.Drawing.Color.PaleGreen;
            }
            // The time and flag are updated on every tap, so the next interval is measured from
            // this tap even when its sample is rejected.
            lastUpdate = now;
            isLevelAvailable = true;
        }

        /// <summary>
        /// Leaves tap mode: clears the history and step counter, resets the speed factor and label,
        /// and turns the readout red so detected values are shown again.
        /// </summary>
        private void ResetTapBpm()
        {
            isLevelAvailable = false;
            lastUpdate = DateTime.MinValue;
            Array.Clear(levelHistory, 0, levelHistory.Length);
            fadeSteps = 0;
            SpeedFactor = 1;
            ClockLabel.Text = "*1";
            BpmDisplay.ForeColor = System.Drawing.Color.Red;
        }

        /// <summary>
        /// Averages only positive history slots, since cleared slots hold 0. For example, 120, 118,
        /// 0, 0 averages to 119, and an empty history yields 0.
        /// </summary>
        private double GetAverageTapBpm()
        {
            double acc = 0;
            int count = 0;
            foreach (double v in levelHistory)
            {
                if (v > 0)
                {
                    acc += v;
                    count++;
                }
            }
            return count > 0 ? acc / count : 0;
        }

        /// <summary>
        /// Normalizes a tap BPM and stores it as the newest entry of levelHistory, where index 0 is
        /// the newest.
        /// </summary>
        private void AddTapBpmSample(double value)
        {
            double thisValue = value;

            //make sure it's in range away from 0 or <60
            while (thisValue < 60)
            {
                thisValue *= 2;
            }

            // An empty history takes the first sample unconditionally after halving it to 200 or
            // less. For example, a 1500 ms interval gives 40, which is doubled to 80 above and
            // stored as is.
            if (levelHistory[0] == 0)
            {
                while (thisValue > 200)
                {
                    thisValue /= 2;
                }
                levelHistory[0] = thisValue;
            }
            else
            {
                // Later samples count only within 15% of the newest entry, compared before any
                // halving. With 120 stored, 102 to 138 are accepted, while 240 is rejected even
                // though halving would give 120. Rejected samples change nothing and do not reset
                // fadeSteps.
                if (thisValue >= 0.85 * levelHistory[0] && thisValue <= 1.15 * levelHistory[0])
                {
                    fadeSteps = 0;
                    while (thisValue > 200)     //max BPM setting 200
                    {
                        thisValue /= 2;
                    }
                    // An accepted sample shifts the history one slot toward the end, dropping the
                    // oldest value, before the new value goes into slot 0.
                    for (int i = levelHistory.Length - 2; i >= 0; i--)
                    {
                        levelHistory[i + 1] = levelHistory[i];
                    }
                    levelHistory[0] = thisValue;
                }
            }
        }
        #endregion

        /// <summary>
        /// Measures a BPM for the current media when it has none yet (stored BPM below 1). It reads
        /// the pinned in-memory data when allocated and otherwise the file. CD streams, non-audio
        /// entries, URLs and a missing media are skipped. A result of at least 1 is handed to the
        /// UI thread through the context's ApplyBpm, and every exception is swallowed.
        /// </summary>
        private void DetectFileBpm()
        {
            BpmDetectionContext context = new BpmDetectionContext();
            context.player = this;
            if (currentMedia == null || currentMedia.BPM >= 1f || channelInfo.ctype == BASSChannelType.BASS_CTYPE_STREAM_CD ||
                    !currentMedia.IsAudioFile || currentMedia.IsURL)
            {
                return;
            }
            try
            {
                // -1 stands for no result, so only a measured BPM of 1 or more is applied.
                context.bpm = -1;
                if (gcHandle.IsAllocated)
                {
                    context.bpm = PlayerHelper.GetFileBPM(gcHandle.AddrOfPinnedObject(), ((byte[])gcHandle.Target).LongLength);
                }
                else
                {
                    context.bpm = PlayerHelper.GetFileBPM(currentMedia.EffectiveFilename);
                }

                if (context.bpm >= 1f)
                {
                    BeginInvoke(new MethodInvoker(context.ApplyBpm));
                }
            }
            catch
            {
            }
        }

        #region Sync Events Operations
        /// <summary>
        /// Runs before a track load unless cue-in is armed. It clears the cue-in, full-level,
        /// fade-out, next and cue-out markers and updates the volume envelope with isResetting
        /// raised. It then queues DetectCuePoints on the thread pool with a flag telling whether a
        /// waveform exists, and redraws the wave background.
        /// </summary>
        private void PrepareTrackLoad()
        {
            if (!cueInArmed)
            {
                isResetting = true;
                CueInPositionClear();
                FullLevelPositionClear();
                FadeOutPositionClear();
                NextPositionClear();
                CueOutPositionClear();
                UpdateVolumeEnvelopeFx(true, true);
                // isResetting is lowered before the background detection is queued, so it covers
                // only the clears and the envelope update.
                isResetting = false;
                ThreadPool.QueueUserWorkItem(new WaitCallback(DetectCuePoints), waveForm != null);
                RenderWaveBackground();
            }
        }

        /// <summary>
        /// Registers a sync event with BASS, records it in syncEvents by ID and returns the ID.
        /// With no source it returns 0 and does nothing.
        /// </summary>
        private int AddSyncEvent(SyncEvent syncEvent)
        {
            if (!HasSource)
            {
                return 0;
            }
            // A new event (no ID, no handle) is nudged forward 1 ms at a time, aligned by
            // AdjustPosition, until no event of the same type sits at exactly that byte position.
            // This keeps FindSyncEventAt unambiguous. At 176400 bytes per second, 1 ms is about
            // 176 bytes, so a clash at byte 1000 moves the event to around 1176.
            if (syncEvent.ID == 0 && syncEvent.SyncHandle == 0)
            {
                while (FindSyncEventAt(syncEvent.Position, syncEvent.SyncType) != null)
                {
                    syncEvent.Position = PlayerHelper.AdjustPosition(ChannelHandle,
                                                             syncEvent.Position +
                                                             Un4seen.Bass.Bass.BASS_ChannelSeconds2Bytes(ChannelHandle,
                                                                                                         0.001f));
                }
            }
            else
            {
                // An already registered event is removed first, so it is not registered twice
                // under the same ID.
                RemoveSyncEvent(syncEvent);
            }
            SetupBassSync(syncEvent);
            // Only a successful registration is stored. The ContainsKey check keeps Dictionary.Add
            // from throwing when the ID is already present, as can happen with the fixed IDs -1
            // and -2. The ID is returned even when registration failed.
            if (syncEvent.SyncHandle != 0)
            {
                if (!syncEvents.ContainsKey(syncEvent.ID))
                {
                    syncEvents.Add(syncEvent.ID, syncEvent);
                }
            }
            return syncEvent.ID;
        }

        /// <summary>
        /// Creates the BASS sync for an event and stores its handle. The handle is reset to 0
        /// first, so a failed registration leaves 0, which AddSyncEvent checks. The event ID is
        /// passed as the sync's user pointer, which is how OnBassSyncTriggered finds the event
        /// again.
        /// </summary>
        private void SetupBassSync(SyncEvent syncEvent)
        {
            syncEvent.SyncHandle = 0;
            switch (syncEvent.SyncType)
            {
                // Track end uses the fixed ID -1 and an end sync on the mixer channel.
                case SyncEventType.TrackEnd:
                    {
                        syncEvent.ID = -1;
                        syncEvent.SyncHandle = BassMix.BASS_Mixer_ChannelSetSync(ChannelHandle, BASSSync.BASS_SYNC_END, 0,
                                                                        syncProc, new IntPtr(
                                                                            syncEvent.ID));
                    }
                    break;

                // Metadata updates use the fixed ID -2 and are registered on positionCounter, not
                // the mixer channel; UnregisterBassSync removes this type from positionCounter to
                // match. The sync kind is chosen by stream format, mirroring the tag source
                // DispatchSyncEvent reads.
                case SyncEventType.MetaUpdate:
                    {
                        syncEvent.ID = -2;
                        if (channelInfo != null)
                        {
                            if (channelInfo.ctype == BASSChannelType.BASS_CTYPE_STREAM_OGG ||
                                channelInfo.ctype == BASSChannelType.BASS_CTYPE_STREAM_FLAC_OGG ||
                                channelInfo.ctype == BASSChannelType.BASS_CTYPE_STREAM_OPUS)
                            {
                                syncEvent.SyncHandle = Un4seen.Bass.Bass.BASS_ChannelSetSync(positionCounter,
                                                                                     BASSSync.BASS_SYNC_OGG_CHANGE,
                                                                                     0, syncProc,
                                                                                     new IntPtr(syncEvent.ID));
                                return;
                            }
                        }
                        // WMA registers two syncs with the same ID, and only the WMA_CHANGE handle
                        // is kept on the event.
                        if (channelInfo != null && channelInfo.ctype == BASSChannelType.BASS_CTYPE_STREAM_WMA)
                        {
                            Un4seen.Bass.Bass.BASS_ChannelSetSync(positionCounter,
                                                                  BASSSync.BASS_SYNC_WMA_META, 0,
                                                                  syncProc, new IntPtr(syncEvent.ID));
                            syncEvent.SyncHandle = Un4seen.Bass.Bass.BASS_ChannelSetSync(positionCounter,
                                                                                 BASSSync.BASS_SYNC_WMA_CHANGE,
                                                                                 0, syncProc,
                                                                                 new IntPtr(syncEvent.ID));
                            return;
                        }
                        // An HLS segment file position other than -1 is taken to mean an HLS
                        // stream, which gets a segment sync. Anything else gets the generic
                        // metadata sync.
                        if (Un4seen.Bass.Bass.BASS_StreamGetFilePosition(positionCounter, BASSStreamFilePosition.BASS_FILEPOS_HLS_SEGMENT) !=
                            -1)
                        {
                            syncEvent.SyncHandle = Un4seen.Bass.Bass.BASS_ChannelSetSync(positionCounter,
                                                                                 BASSSync.BASS_SYNC_HLS_SEGMENT,
                                                                                 0, syncProc,
                                                                                 new IntPtr(syncEvent.ID));
                        }
                        else
                        {
                            syncEvent.SyncHandle = Un4seen.Bass.Bass.BASS_ChannelSetSync(positionCounter,
                                                                                 BASSSync.BASS_SYNC_META, 0, syncProc,
                                                                                 new IntPtr(syncEvent.ID));
                        }
                    }
                    break;
                // Position-based types get the next fadeIndex value as their ID when new and keep
                // their ID when re-registered. The sync is a mix-time position sync placed
                // MIXING_AdjustmentDelay milliseconds after the event position. For example, a 20
                // ms delay at 176400 bytes per second adds 3528 bytes.
                default:
                    {
                        if (syncEvent.ID == 0)
                        {
                            syncEvent.ID = ++fadeIndex;
                        }
                        var adjust = Un4seen.Bass.Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, AppRuntime.Config.MIXING_AdjustmentDelay / 1000.0);
                        syncEvent.SyncHandle = BassMix.BASS_Mixer_ChannelSetSync(ChannelHandle, BASSSync.BASS_SYNC_POS | BASSSync.BASS_SYNC_MIXTIME,
                                                                                syncEvent.Position + adjust, syncProc, new IntPtr(syncEvent.ID));
                    }
                    break;
            }
        }

        /// <summary>
        /// Unregisters the BASS sync and drops the event from syncEvents. The dictionary entry is
        /// removed whether or not the BASS removal succeeded, and null is ignored.
        /// </summary>
        private void RemoveSyncEvent(SyncEvent syncEvent)
        {
            if (syncEvent == null)
            {
                return;
            }
            UnregisterBassSync(syncEvent);
            syncEvents.Remove(syncEvent.ID);
        }

        /// <summary>
        /// Removes events of one type lying strictly between start and end, with both bounds
        /// excluded. Matches are collected first because removing from the dictionary while
        /// enumerating its values would throw.
        /// </summary>
        private void RemoveSyncEventsInRange(long start, long end, SyncEventType type)
        {
            var found = new List<SyncEvent>();
            foreach (var s in syncEvents.Values)
            {
                if (s.SyncType == type && s.Position > start && s.Position < end)
                {
                    found.Add(s);
                }
            }
            foreach (var s in found)
            {
                RemoveSyncEvent(s);
            }
        }

        /// <summary>
        /// Removes the event's sync from the handle it was registered on: positionCounter for
        /// metadata updates, the mixer channel otherwise. The stored handle is zeroed only when
        /// BASS reports success.
        /// </summary>
        private void UnregisterBassSync(SyncEvent syncEvent)
        {
            if (syncEvent == null)
            {
                return;
            }
            switch (syncEvent.SyncType)
            {
                case SyncEventType.MetaUpdate:
                    {
                        if (Un4seen.Bass.Bass.BASS_ChannelRemoveSync(positionCounter, syncEvent.SyncHandle))
                        {
                            syncEvent.SyncHandle = 0;
                            return;
                        }
                        break;
                    }
                default:
                    {
                        if (BassMix.BASS_Mixer_ChannelRemoveSync(ChannelHandle, syncEvent.SyncHandle))
                        {
                            syncEvent.SyncHandle = 0;
                        }
                        break;
                    }
            }
        }
        
        /// <summary>
        /// Looks up an event by ID. A missing key throws inside the indexer and is returned as
        /// null, so a sync firing for an already removed event resolves to nothing.
        /// </summary>
        private SyncEvent FindSyncEventById(int id)
        {
            try
            {
                return syncEvents[id];
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Searches linearly for the first event of the given type at exactly the given byte
        /// position, returning null when none matches.
        /// </summary>
        private SyncEvent FindSyncEventAt(long position, SyncEventType type)
        {
            SyncEvent result = null;
            foreach (SyncEvent s in syncEvents.Values)
            {
                if (position == s.Position && type == s.SyncType)
                {
                    result = s;
                    break;
                }
            }
            return result;
        }
        #endregion

        #region Sync Event Fire
        /// <summary>
        /// BASS sync callback. Its first argument is the sync handle, which is stored as syncType,
        /// and user carries the event ID given in SetupBassSync. Events no longer in syncEvents are
        /// ignored. Otherwise the context's HandleSync runs on a thread-pool task, so the callback
        /// returns to BASS at once.
        /// </summary>
        private void OnBassSyncTriggered(int handle, int channel, int data, IntPtr user)
        {
            SyncCallbackContext context = new SyncCallbackContext();
            context.channel = channel;
            context.player = this;
            context.syncType = handle;
            context.syncParam = data;
            context.syncEvent = FindSyncEventById(user.ToInt32());
            if (context.syncEvent == null)
            {
                return;
            }
            Task.Run(new Action(context.HandleSync));
        }

        /// <summary>
        /// Performs the action for a fired sync event according to its type; types without a case
        /// do nothing.
        /// </summary>
        private void DispatchSyncEvent(int handle, int channel, int data, SyncEvent syncEvent)
        {
            TagInfoDisplayUpdater updater = new TagInfoDisplayUpdater();
            updater.player = this;
            switch (syncEvent.SyncType)
            {
                // Cue out and track end act only with a source and forward playback. Playback
                // pauses at the cue-out point, which becomes both cue and cursor; drag seeking
                // stops, the zoom resets unless scrubbing, and the window and position display
                // move to it. In reverse, nothing happens.
                case SyncEventType.CueOut:
                case SyncEventType.TrackEnd:
                    {
                        if (HasSource)
                        {
                            if (PlayDirection == BASSFXReverse.BASS_FX_RVS_FORWARD)
                            {
                                Pause();

                                SetCuePosition(CueOutPosition);
                                cueCursor = CueOutPosition;
                                dragSeekActive = false;
                                
                                if (!isScrubbing)
                                {
                                    windowSeconds = defaultZoomSeconds;
                                }
                                SetWindow(true, CueOutPosition);
                                RefreshPlaybackPosition(CueOutPosition);
                                dragRectangle = Rectangle.Empty;
                                return;
                            }
                        }
                        break;
                    }
                // Ends a preroll started by StartCueHold. With EventValue true, the current
                // position becomes the cue, except on a URL that is not a download.
                case SyncEventType.FinishAndPause:
                    {
                        if ((bool)syncEvent.EventValue)
                        {
                            if (!(currentMedia.IsURL && !currentMedia.IsDownload))
                            {
                                SetCuePosition(TrackPosition);
                            }
                        }
                        Pause();
                        // Volume is set back to 1 at once (a 0 ms slide), and renderCounter, when
                        // present, is set to playbackRate.
                        Un4seen.Bass.Bass.BASS_ChannelSlideAttribute(ChannelHandle, BASSAttribute.BASS_ATTRIB_VOL, 1, 0);
                        if (renderCounter != 0)
                        {
                            Un4seen.Bass.Bass.BASS_ChannelSlideAttribute(renderCounter, BASSAttribute.BASS_ATTRIB_VOL, playbackRate, 0);
                        }
                        dragSeekActive = SmartWaveZoom;

                        // The event removes itself, so it fires once. When a waveform exists, the
                        // three named markers are then removed and the background redrawn.
                        RemoveSyncEvent(syncEvent);
                        if (waveForm == null)
                        {
                            return;
                        }
                        waveForm.RemoveMarker("Liquid_Sources_Candy");
                        waveForm.RemoveMarker("Candy_Liquid_Sources");
                        waveForm.RemoveMarker("Source_Candy_Liquid");
                        RenderWaveBackground();
                        break;
                    }

                // Applies the tempo in EventValue during forward playback with a source. The
                // second SetTempo argument is true in CDJ_MT mode, and errors are ignored.
                case SyncEventType.TempoChange:
                    {
                        if (HasSource)
                        {
                            if (PlayDirection == BASSFXReverse.BASS_FX_RVS_FORWARD)
                            {
                                try
                                {
                                    SetTempo((float)syncEvent.EventValue, TempoMode == TempoModeType.CDJ_MT);
                                }
                                catch
                                {

                                }
                            }
                        }
                        break;
                    }
                // Reads the new tags from the source that matches the stream format, using the
                // same split as SetupBassSync. b is true when any read changed the tag info; WMA
                // and HLS read two sources and combine the results.
                case SyncEventType.MetaUpdate:
                    {
                        updater.tagInfo = new TAG_INFO();
                        bool b = false;
                        if (channelInfo != null &&
                            (channelInfo.ctype == BASSChannelType.BASS_CTYPE_STREAM_OGG ||
                             channelInfo.ctype == BASSChannelType.BASS_CTYPE_STREAM_FLAC_OGG ||
                             channelInfo.ctype == BASSChannelType.BASS_CTYPE_STREAM_OPUS))
                        {
                            b = updater.tagInfo.UpdateFromMETA(Un4seen.Bass.Bass.BASS_ChannelGetTags(channel, BASSTag.BASS_TAG_OGG),
                                                  TAGINFOEncoding.Utf8, false);
                        }
                        else if (channelInfo != null && channelInfo.ctype == BASSChannelType.BASS_CTYPE_STREAM_WMA)
                        {
                            b = updater.tagInfo.UpdateFromMETA(
                                Un4seen.Bass.Bass.BASS_ChannelGetTags(channel, BASSTag.BASS_TAG_WMA_META),
                                TAGINFOEncoding.Utf8OrLatin1, true);
                            b |= updater.tagInfo.UpdateFromMETA(
                                Un4seen.Bass.Bass.BASS_ChannelGetTags(channel, BASSTag.BASS_TAG_WMA),
                                TAGINFOEncoding.Utf8, false);
                        }
                        else if (Un4seen.Bass.Bass.BASS_StreamGetFilePosition(channel, BASSStreamFilePosition.BASS_FILEPOS_HLS_SEGMENT) != -1)
                        {
                            b = updater.tagInfo.UpdateFromMETA(Un4seen.Bass.Bass.BASS_ChannelGetTags(channel, BASSTag.BASS_TAG_HLS_EXTINF),
                                                  TAGINFOEncoding.Utf8, true);
                            b |= BassTags.ReadID3v2(Un4seen.Bass.Bass.BASS_ChannelGetTags(channel, BASSTag.BASS_TAG_ID3V2), updater.tagInfo);
                        }
                        else
                        {
                            b = updater.tagInfo.UpdateFromMETA(Un4seen.Bass.Bass.BASS_ChannelGetTags(channel, BASSTag.BASS_TAG_META),
                                                  TAGINFOEncoding.Utf8OrLatin1, true);
                        }

                        // Labels are updated on the UI thread only when something changed. A
                        // failing BeginInvoke, for example without a window handle, is ignored.
                        if (b)
                        {
                            try
                            {
                                BeginInvoke(new MethodInvoker(updater.ApplyTagInfoToLabels));
                            }
                            catch
                            {
                            }
                        }
                        break;
                    }
            }
        }
        #endregion

        /// <summary>
        /// Current cue position in bytes, stored in nextSyncTime, where -1 means no cue. Setting -1
        /// also ends cueing; setting any other value leaves the cueing flag alone.
        /// </summary>
        public long CuePointCurrent
        {
            get { return nextSyncTime; }
            set
            {
                nextSyncTime = value;
                if (nextSyncTime == -1)
                {
                    IsCurrentlyCueing = false;
                }
            }
        }

        /// <summary>
        /// Cueing flag, held in isSyncArmed.
        /// </summary>
        public bool IsCurrentlyCueing
        {
            get
            {
                return isSyncArmed;
            }
            set
            {
                isSyncArmed = value;
            }
        }

        /// <summary>
        /// Sets and displays a cue while leaving cueing active, unlike SetCuePosition; tomato
        /// colours on cueButton2 mark a set cue. The position is set before the flag because
        /// setting -1 would clear the flag.
        /// </summary>
        private void SetCueInPoint(long position)
        {           
            CuePointCurrent = position;
            IsCurrentlyCueing = true;
            RefreshPlaybackPosition(CuePointCurrent);
            cueButton2.GlowColor = Color.Tomato;
            cueButton2.OuterBorderColor = Color.Tomato;
        }

        /// <summary>
        /// Can be called from any thread: off the UI thread it re-invokes itself synchronously
        /// through Invoke and ignores failures. It moves both cue and cursor to the position, ends
        /// cueing and marks the cue button as set.
        /// </summary>
        internal void SetCuePosition(long position)
        {
            if (InvokeRequired)
            {
                try
                {
                    Invoke(new Action<long>(SetCuePosition), position);
                }
                catch
                {
                }
            }
            else
            {
                CuePointCurrent = position;
                cueCursor = position;
                IsCurrentlyCueing = false;
                RefreshPlaybackPosition(CuePointCurrent);
                cueButton2.GlowColor = Color.Tomato;
                cueButton2.OuterBorderColor = Color.Tomato;
            }
        }

        /// <summary>
        /// Clears the cue and resets cueButton2 to khaki; the -1 assignment also clears cueing.
        /// </summary>
        private void ClearCuePoint()
        {
            IsCurrentlyCueing = false;
            CuePointCurrent = -1;
            cueButton2.GlowColor = Color.Khaki;
            cueButton2.OuterBorderColor = Color.Khaki;
        }

        #region PLAY Button
        /// <summary>
        /// PLAY button. Does nothing without a source or media. The right button rewinds, passing
        /// whether Ctrl is held.
        /// </summary>
        public void glassButtonPLAY_MouseDown(object sender, MouseEventArgs e)
        {
            if (!HasSource || currentMedia == null)
            {
                return;
            }

            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // Embedded and URL media just toggle play and pause. Pausing stores the position
                // as the cue unless the URL is not a download.
                if (currentMedia.IsEmbeddedType || currentMedia.IsURL)
                {
                    if (IsPlayingPaused)
                    {
                        Play();
                    }
                    else
                    {
                        if (!(currentMedia.IsURL && !currentMedia.IsDownload))
                        {
                            SetCuePosition(TrackPosition);
                        }
                        Pause();
                    }
                }
                else
                {
                    // In Mouse and CDJ_MT tempo modes, a press while playing and not cueing is
                    // handled here and returns. Ctrl stores the cue and pauses. Shift jumps back
                    // to the cue, or to CueInPosition when no cue is set, and resets renderCounter
                    // to position 0. A plain press starts cueing at the current position.
                    if (TempoMode == TempoModeType.Mouse || TempoMode == TempoModeType.CDJ_MT)
                    {
                        if (!IsCurrentlyCueing && !IsPlayingPaused)
                        {
                            if (ModifierKeys == Keys.Control)
                            {
                                if (!(currentMedia.IsURL && !currentMedia.IsDownload))
                                {
                                    SetCuePosition(TrackPosition);
                                }
                                Pause();
                                return;
                            }
                            else
                            {
                                if (ModifierKeys == Keys.Shift)
                                {
                                    if (CuePointCurrent != -1)
                                    {
                                        TrackPosition = CuePointCurrent;
                                    }
                                    else
                                    {
                                        TrackPosition = CueInPosition;
                                    }

                                    if (renderCounter != 0)
                                    {
                                        BassMix.BASS_Mixer_ChannelSetPosition(renderCounter, 0);
                                    }
                                    return;
                                }
                                else
                                {
                                    cueCursor = TrackPosition;
                                    IsCurrentlyCueing = true;
                                    // With smart zoom and no scrubbing, the window is set to the
                                    // default zoom and starts a third of a beat before the cursor.
                                    if (SmartWaveZoom && !isScrubbing)
                                    {
                                        windowSeconds = defaultZoomSeconds;
                                        SetWindow(true, cueCursor - beatLength / 3);
                                    }
                                    RefreshPlaybackPosition(cueCursor);
                                    return;
                                }
                            }
                        }
                    }

                    // Remaining cases: paused and not cueing plays; paused while cueing stops
                    // cueing and plays; playing while cueing only stops cueing. Playing and not
                    // cueing jumps to the cue or cue-in with Shift, as above, and pauses on a
                    // plain press.
                    if (!IsCurrentlyCueing && IsPlayingPaused)
                    {
                        Play();
                    }
                    else if (IsPlayingPaused)
                    {
                        IsCurrentlyCueing = false;
                        Play();
                    }
                    else if (IsCurrentlyCueing && !IsPlayingPaused)
                    {
                        IsCurrentlyCueing = false;
                    }
                    else if (!IsPlayingPaused)
                    {
                        //hold shift key to mean shifting to mark position
                        if (ModifierKeys == Keys.Shift)
                        {
                            if (CuePointCurrent != -1)
                            {
                                TrackPosition = CuePointCurrent;
                            }
                            else
                            {
                                TrackPosition = CueInPosition;
                            }

                            if (renderCounter != 0)
                            {
                                BassMix.BASS_Mixer_ChannelSetPosition(renderCounter, 0);
                            }
                        }
                        else
                        {
                            Pause();
                        }
                    }
                }
            }
            else if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                Rewind(ModifierKeys == Keys.Control);
            }
        }
        #endregion

        #region CUE Button
        /// <summary>
        /// CUE button press, ignored for sources that are not local audio files. On a left press
        /// while cueing, the cursor becomes the cue and playback pauses. When paused, a moved
        /// cursor becomes the cue and playback starts; when playing, it pauses. Vinyl33 and Vinyl45
        /// modes snap back to the cue after pausing. Any other button clears the cue.
        /// </summary>
        public void glassButtonCUE_MouseDown(object sender, MouseEventArgs e)
        {
            if (!HasSource || !currentMedia.IsAudioFile || currentMedia.IsURL)
            {
                return;
            }

            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                if (IsCurrentlyCueing)
                {
                    SetCuePosition(cueCursor);
                    Pause();
                    
                    if (TempoMode == TempoModeType.Vinyl33 || TempoMode == TempoModeType.Vinyl45)
                    {
                        //snap to cue, vinyl only
                        TrackPosition = CuePointCurrent;
                    }
                }
                else
                {
                    if (IsPlayingPaused)
                    {
                        if (cueCursor != CuePointCurrent)
                        {
                            SetCuePosition(cueCursor);
                        }
                        Play();
                    }
                    else
                    {
                        Pause();
                        if (TempoMode == TempoModeType.Vinyl33 || TempoMode == TempoModeType.Vinyl45)
                        {
                            //snap to cue, vinyl only
                            TrackPosition = CuePointCurrent;
                        }
                    }
                }
            }
            else
            {
                ClearCuePoint();
            }
        }

        /// <summary>
        /// On release, a set cue while playing pauses playback and, in vinyl modes, returns to the
        /// cue. Combined with the press, holding CUE while paused plays and releasing stops; in
        /// Vinyl33, for example, a press at the cue previews and the release lands back on the cue.
        /// </summary>
        public void glassButtonCUE_MouseUp(object sender, MouseEventArgs e)
        {
            if (!HasSource || !currentMedia.IsAudioFile || currentMedia.IsURL)
            {
                return;
            }

            if (CuePointCurrent != -1 && !IsPlayingPaused)
            {
                Pause();
                if (TempoMode == TempoModeType.Vinyl33 || TempoMode == TempoModeType.Vinyl45)
                {
                    //snap to cue, vinyl only
                    TrackPosition = CuePointCurrent;
                }
            }
        }
        #endregion

        #region Pause Button
        /// <summary>
        /// PAUSE button toggles play and pause. Pausing stores the position as the cue, except on a
        /// URL that is not a download.
        /// </summary>
        public void glassButtonPAUSE_MouseDown(object sender, MouseEventArgs e)
        {
            if (!HasSource)
            {
                return;
            }
            if (IsPlayingPaused)
            {
                Play();
            }
            else
            {
                if (!(currentMedia.IsURL && !currentMedia.IsDownload))
                {
                    SetCuePosition(TrackPosition);
                }
                Pause();
            }
        }
        #endregion

        /// <summary>
        /// Plays a 3-second preroll up to a marker. It runs only when paused, not cueing, not
        /// already in a preroll (isMuted) and with no pending activeSync. The start is clamped to
        /// 0; at 176400 bytes per second, 3 s is 529200 bytes, so a marker at 400000 starts from 0.
        /// </summary>
        private void StartCueHold(long position)
        {
            if (!IsCurrentlyCueing && IsPlayingPaused)
            {
                if (!isMuted)
                {
                    if (activeSync == null)
                    {
                        double seconds = 3;
                        long start = position - Un4seen.Bass.Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, seconds);
                        if (start < 0)
                        {
                            start = 0;
                        }
                        TrackPosition = start;
                        isMuted = true;
                        // A FinishAndPause event with EventValue true at the marker pauses
                        // playback there and stores the marker as the cue. The marker buttons'
                        // mouse-up handlers remove it and clear isMuted.
                        activeSync = new SyncEvent(position, SyncEventType.FinishAndPause, true);
                        AddSyncEvent(activeSync);
                        Play();
                    }
                }
            }
        }

        #region Cue In Button

        /// <summary>
        /// Cue-in button press. A right click on a set cue-in clears it; otherwise cueing is ended,
        /// with its prior state remembered. A right click with no cue-in set falls through to the
        /// left-click handling.
        /// </summary>
        public void simpleButtonSetCueIn_MouseDown(object sender, MouseEventArgs e)
        {
            if (!HasSource || !currentMedia.IsAudioFile || currentMedia.IsURL)
            {
                return;
            }
            if (IsCueInPositionSet && e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                CueInPositionClear();
            }
            else
            {
                bool wasCueing = IsCurrentlyCueing;
                IsCurrentlyCueing = false;

                // With a cue-in set and no Ctrl, the cue-in becomes the current cue. When paused,
                // Shift plays a preroll to it and a plain press jumps there and plays with isMuted
                // set; when playing, the press pauses.
                if (IsCueInPositionSet && ModifierKeys != Keys.Control)
                {
                    CuePointCurrent = CueInPosition;
                    if (IsPlayingPaused)
                    {
                        if (ModifierKeys == Keys.Shift)
                        {
                            //> 3s before cue in
                            StartCueHold(CueInPosition);
                        }
                        else
                        {
                            TrackPosition = CueInPosition;
                            isMuted = true;
                            Play();
                        }
                    }
                    else
                    {
                        Pause();
                    }
                }
                else
                {
                    // Without a cue-in, or with Ctrl to overwrite one, the cue-in is set. It takes
                    // the cursor when cueing or paused, then pauses; otherwise it takes the live
                    // playback position.
                    if (wasCueing || IsPlayingPaused)
                    {
                        CueInPosition = cueCursor;
                        CuePointCurrent = cueCursor;
                        Pause();
                    }
                    else
                    {
                        cueCursor = TrackPosition;
                        CueInPosition = cueCursor;
                        CuePointCurrent = cueCursor;
                    }
                }
            }
        }

        /// <summary>
        /// Cue-in release. Frames the waveform around the marker and ends any preroll. When
        /// playing, it makes the marker the cue and pauses; when paused, it only redraws at the
        /// marker. Together with the press, playback started on press stops on release.
        /// </summary>
        private void OnCueInMouseUp(object obj, MouseEventArgs e)
        {
            if (!HasSource || !currentMedia.IsAudioFile || currentMedia.IsURL)
            {
                return;
            }
            if (IsCueInPositionSet)
            {

                // Without scrubbing, the zoom resets and the window starts a third of a beat
                // before the marker. While scrubbing, the zoom is kept and the window starts a
                // third of its width earlier, for example 2 s before the marker for a 6 s window.
                if (SmartWaveZoom && !isScrubbing)
                {
                    windowSeconds = defaultZoomSeconds;
                    SetWindow(true, CueInPosition - beatLength / 3);
                }
                else if (SmartWaveZoom)
                {
                    SetWindow(true, CueInPosition - Un4seen.Bass.Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, windowSeconds / 3.0));
                }
                // Any pending preroll event is removed and the preroll state cleared, so
                // StartCueHold can start a new one.
                if (activeSync != null)
                {
                    RemoveSyncEvent(activeSync);
                }

                activeSync = null;
                isMuted = false;

                if (!IsPlayingPaused)
                {
                    CuePointCurrent = CueInPosition;
                    Pause();
                }
                else
                {
                    RefreshPlaybackPosition(CueInPosition);
                }
            }
        }

        #endregion

        #region Full Level Button

        /// <summary>
        /// Full-level button press, following the cue-in press for FullLevelPosition. A right click
        /// on a set point clears it. Without Ctrl it cues, previews or pauses; with Ctrl, or with
        /// no point set, it stores the cursor or the live position.
        /// </summary>
        public void simpleButtonSetFullLevel_MouseDown(object sender, MouseEventArgs e)
        {
            if (!HasSource || !currentMedia.IsAudioFile || currentMedia.IsURL)
            {
                return;
            }
            if (IsFullLevelPositionSet && e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                FullLevelPositionClear();
            }
            else
            {
                bool wasCueing = IsCurrentlyCueing;
                IsCurrentlyCueing = false;

                // The Shift preroll and the direct jump both end with isMuted set, which the
                // release handler clears.
                if (IsFullLevelPositionSet && ModifierKeys != Keys.Control)
                {

                    CuePointCurrent = FullLevelPosition;
                    if (IsPlayingPaused)
                    {
                        if (ModifierKeys == Keys.Shift)
                        {
                            //> 3s before full level
                            StartCueHold(FullLevelPosition);
                        }
                        else
                        {
                            TrackPosition = FullLevelPosition;
                            isMuted = true;
                            Play();
                        }
                    }
                    else
                    {
                        Pause();
                    }
                }
                else
                {
                    if (wasCueing || IsPlayingPaused)
                    {
                        FullLevelPosition = cueCursor;
                        CuePointCurrent = cueCursor;
                        Pause();
                    }
                    else
                    {
                        cueCursor = TrackPosition;
                        FullLevelPosition = cueCursor;
                        CuePointCurrent = cueCursor;
                    }
                }
            }
        }

        /// <summary>
        /// Full-level release, following the cue-in release for FullLevelPosition. Frames the
        /// waveform, ends any preroll, and when playing makes the point the cue and pauses.
        /// </summary>
        private void OnFullLevelMouseUp(object obj, MouseEventArgs e)
        {
            if (!HasSource || !currentMedia.IsAudioFile || currentMedia.IsURL)
            {
                return;
            }
            if (IsFullLevelPositionSet)
            {

                // Same framing rule as the cue-in release: a third of a beat before the point at
                // default zoom, or a third of the current window while scrubbing.
                if (SmartWaveZoom && !isScrubbing)
                {
                    windowSeconds = defaultZoomSeconds;
                    SetWindow(true, FullLevelPosition - beatLength / 3);
                }
                else if (SmartWaveZoom)
                {
                    SetWindow(true, FullLevelPosition - Un4seen.Bass.Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, windowSeconds / 3.0));
                }
                if (activeSync != null)
                {
                    RemoveSyncEvent(activeSync);
                }

                activeSync = null;
                isMuted = false;

                if (!IsPlayingPaused)
                {
                    CuePointCurrent = FullLevelPosition;
                    Pause();
                }
                else
                {
                    RefreshPlaybackPosition(FullLevelPosition);
                }
            }
        }

        #endregion
        /// <summary>
        /// Ramp button press. Unlike cue-in and full level, a right click clears the ramp point
        /// even when none is set, and redraws at the current position when paused. A left click
        /// follows the cue-in press pattern for RampPosition.
        /// </summary>
        public void simpleButtonSetRamp_MouseDown(object sender, MouseEventArgs e)
        {
            if (!HasSource || !currentMedia.IsAudioFile || currentMedia.IsURL)
            {
                return;
            }            
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                RampPositionClear();
                if (IsPlayingPaused)
                {
                    RefreshPlaybackPosition(TrackPosition);
                }                
            }
            else
            {
                bool wasCueing = IsCurrentlyCueing;
                IsCurrentlyCueing = false;
                // With a ramp point set and no Ctrl, it becomes the cue and is previewed or paused
                // on. Otherwise the cursor or the live position is stored as the new ramp point.
                if (IsRampPositionSet && ModifierKeys != Keys.Control)
                {
                    CuePointCurrent = RampPosition;
                    if (IsPlayingPaused)
                    {
                        if (ModifierKeys == Keys.Shift)
                        {
                            //> 3s before ramp
                            StartCueHold(RampPosition);
                        }
                        else
                        {
                            TrackPosition = RampPosition;
                            isMuted = true;
                            Play();
                        }
                    }
                    else
                    {
                        Pause();
                    }
                }
                else
                {
                    if (wasCueing || IsPlayingPaused)
                    {
                        RampPosition = cueCursor;
                        CuePointCurrent = cueCursor;
                        Pause();
                    }
                    else
                    {
                        cueCursor = TrackPosition;
                        RampPosition = cueCursor;
                        CuePointCurrent = cueCursor;
                    }
                }
            }
        }

        /// <summary>
        /// Ramp release, following the cue-in release for RampPosition: it frames the waveform,
        /// ends any preroll, and when playing makes the ramp point the cue and pauses.
        /// </summary>
        private void OnRampMouseUp(object obj, MouseEventArgs e)
        {
            if (!HasSource || !currentMedia.IsAudioFile || currentMedia.IsURL)
            {
                return;
            }         
            if (IsRampPositionSet)
            {

                if (SmartWaveZoom && !isScrubbing)
                {
                    windowSeconds = defaultZoomSeconds;
                    SetWindow(true, RampPosition - beatLength / 3);
                }
                else if (SmartWaveZoom)
                {
                    SetWindow(true, RampPosition - Un4seen.Bass.Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, windowSeconds / 3.0));
                }
                if (activeSync != null)
                {
                    RemoveSyncEvent(activeSync);
                }

                activeSync = null;
                isMuted = false;

                // When playing, the ramp point becomes the cue and playback pauses; when paused,
                // only the display moves to it.
                if (!IsPlayingPaused)
                {
                    CuePointCurrent = RampPosition;
                    Pause();
                }
                else
                {
                    RefreshPlaybackPosition(RampPosition);
                }
            }
        }

    }
}
