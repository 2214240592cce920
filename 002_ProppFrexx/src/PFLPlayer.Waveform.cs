/*
 * Shows a waveform for the current track in the player form and keeps a playback position line
 * drawn over it. CreateWaveForm either loads a stored waveform through LoadStoredWaveForm or
 * starts rendering it in the background. During rendering, WaveFormProgress syncs playback, takes
 * over ReplayGain and queues DetectCuePoints on the thread pool. DetectCuePoints then applies the
 * detected cue positions on the UI thread. The view window is kept in shared fields that
 * SetWaveFormZoom and DrawPositionLine both update: sLY/LLv for the first and last frame, FLP for
 * the first byte, KLZ for the byte span and HLX for the span in seconds. While gkb is true,
 * RedrawWaveForm returns at once, so callers set it around batches of edits and redraw once at the
 * end.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Un4seen.Bass;
using Un4seen.Bass.AddOn.Fx;
using Un4seen.Bass.Misc;

namespace ProppFrexx
{
    public partial class PFLPlayer : XtraForm
    {
        /// <summary>
        ///     Setzt alle Cue-Points, Ereignisse sowie Tempo- und Gain-Einstellungen des aktuellen Titels zurück.
        /// </summary>
        private void ResetTrackEdits()
        {
            // Every later step dereferences ELB, so without a loaded track nothing is reset.
            if (ELB == null)
            {
                return;
            }
            Cep.Value = 0.0;
            G4y();
            ae7 = 1.0;
            mNQ.Text = AO.ON.bbQ(21942);
            cEx.Number = ELB.BPM;
            // gkb stays true through all the position clears, so any RedrawWaveForm reached
            // meanwhile returns early; it is cleared again before the single explicit redraw
            // below.
            gkb = true;
            CueInPositionClear();
            FullLevelPositionClear();
            Ramp2PositionClear();
            RampPositionClear();
            OutroPositionClear();
            FadeOutPositionClear();
            NextPositionClear();
            CueOutPositionClear();
            RLn = new CuePoint();
            if (JLV)
            {
                ELB.SetCuePoint(AO.ON.bbQ(12144), default(double?));
            }
            if (XLy != null)
            {
                XLy.ClearAllVolumePoints();
            }
            // Volume points are cleared for both values of the flag.
            ELB.ClearAllVolumePoints(false);
            ELB.ClearAllVolumePoints(true);
            qa4(true, true);
            gkb = false;
            RedrawWaveForm();
            HotStartPositionClear(-1);
            eQ4(0);
            eQ4(1);
            eQ4(2);
            eQ4(3);
            eQ4(4);
            // Walks the event entries from the last index down to 0 and converts each position
            // from seconds to a byte offset on channel okL before passing it to OQw. With no
            // entries the start index is -1 and the body never runs.
            int eventEntryCount = ELB.GetEventEntryCount() - 1;
            for (int index = eventEntryCount; index >= 0; index += -1)
            {
                EventEntry eventEntry = ELB.GetEventEntry(index);
                long position = Bass.BASS_ChannelSeconds2Bytes(okL, eventEntry.Position);
                OQw(position, eventEntry.EventType, true);
            }
            // The range -1 to long.MaxValue spans every byte position, so C4H is applied to the
            // whole track for each of these five sync event types.
            C4H(-1L, long.MaxValue, SyncEventType.TrackInsert);
            C4H(-1L, long.MaxValue, SyncEventType.PlaylistInsert);
            C4H(-1L, long.MaxValue, SyncEventType.FXChange);
            C4H(-1L, long.MaxValue, SyncEventType.TempoChange);
            C4H(-1L, long.MaxValue, SyncEventType.ExecuteCommand);
            if (XLy != null)
            {
                string[] markers = XLy.GetMarkers();
                foreach (string marker in markers)
                {
                    // Only markers whose name starts with one of these five prefixes are removed;
                    // all other markers stay on the waveform.
                    if (!marker.StartsWith(AO.ON.bbQ(244916)) && !marker.StartsWith(AO.ON.bbQ(244926)) && !marker.StartsWith(AO.ON.bbQ(244936)) && !marker.StartsWith(AO.ON.bbQ(244946)) && !marker.StartsWith(AO.ON.bbQ(244956)))
                    {
                        continue;
                    }
                    XLy.RemoveMarker(marker);
                }
                RedrawWaveForm();
            }
            // The stored entries themselves are cleared only after the per-entry OQw pass above
            // has used them.
            ELB.ClearAllEventEntries(true);
            if (FX2.IsPopupOpen)
            {
                okT();
            }
            // ykN is removed from the mixer before the stream is freed. It is then set to 0 so
            // later checks see that no stream is held.
            if (ykN != 0)
            {
                RemoveMixerMainSource(ykN);
                PlayerHelper.FreeStream(ykN);
                ykN = 0;
            }
            // Mute is cleared for local tracks and downloads; a streamed URL keeps its mute state.
            if (!ELB.IsURL || ELB.IsDownload)
            {
                Mute = false;
            }
            if (ELB.IsAudioFile)
            {
                PlayDirection = BASSFXReverse.BASS_FX_RVS_FORWARD;
            }
            TempoIsKeyPitch = false;
            // Tempo is zeroed first because SetTempo is fed from ELB.GetTempo at the current
            // position.
            ELB.Tempo = 0f;
            SetTempo(ELB.GetTempo(TrackPositionSeconds), TempoMode == TempoModeType.CDJ_MT);
            SetPitch(0f);
            // A gain of 1 is unity (0 dB). UpdateGain is called afterwards with this value.
            ELB.Gain = 1f;
            Mj4(false);
            UpdateGain(ELB.Gain);
            // If yeJ differs from 1, its dB value is shown; for example, yeJ 0.5 gives about -6.02
            // dB through Utils.LevelToDB. A level of exactly 1 shows a fixed text.
            EE6.Text = ((yeJ != 1f) ? string.Format(AO.ON.bbQ(245620), Utils.LevelToDB(yeJ, 1.0)) : AO.ON.bbQ(245736));
            // The colour is chosen in priority order: mute first, then OON checked, then any
            // non-zero HEi or oEf, and gray otherwise.
            if (Mute)
            {
                nXC.ForeColor = Color.OrangeRed;
            }
            else if (OON.Checked)
            {
                nXC.ForeColor = Color.CornflowerBlue;
            }
            else if (!(HEi.Value == 0.0) || !(oEf.Value == 0.0))
            {
                nXC.ForeColor = Color.LightGreen;
            }
            else
            {
                nXC.ForeColor = Color.LightGray;
            }
            Dk4?.ReassignTrackData(true);
            ELB.RemoveMetaDataFile();
            if (ELB.TAGs != null)
            {
                ELB.TAGs.proppfrexx = string.Empty;
            }
        }

        /// <summary>
        ///     Übernimmt ein bereits vorhandenes Wellenformobjekt für die Anzeige.
        /// </summary>
        /// <param name="waveForm">Wellenform-Daten.</param>
        private void AssignWaveForm(WaveForm waveForm)
        {
            // Streamed URLs and embedded entries never get a waveform, so an assigned one is
            // ignored for them.
            if (ELB == null || ELB.IsURL || ELB.IsEmbeddedType)
            {
                return;
            }
            // hk9 is set true here and false in CreateWaveForm.
            hk9 = true;
            // Resets the view to the whole track. sLY and LLv of -1 mean no frame window, FLP -1
            // means no start byte, and fLq false means not zoomed. Unlike CreateWaveForm, KLZ here
            // comes from TrackLength rather than gL8.
            sLY = -1;
            FLP = -1L;
            LLv = -1;
            fLq = false;
            HLX = TrackLengthSeconds;
            KLZ = TrackLength;
            XLy = waveForm;
            XLy.ColorBackground = qeb.BackColor;
            XLy.ColorLeft = Color.DimGray;
            XLy.ColorLeft2 = Color.DarkGray;
            XLy.ColorLeftEnvelope = Color.DarkGray;
            XLy.ColorRight = Color.DimGray;
            XLy.ColorRight2 = Color.DarkGray;
            XLy.ColorRightEnvelope = Color.DarkGray;
            XLy.ColorMarker = Color.Gold;
            XLy.ColorBeat = Color.LightSkyBlue;
            XLy.ColorVolume = Color.White;
            XLy.DrawGradient = true;
            XLy.DrawEnvelope = false;
            XLy.DrawCenterLine = false;
            XLy.DrawWaveForm = (WaveForm.WAVEFORMDRAWTYPE)0;
            // aLt picks draw type 0 to 3. Any other value, such as 4, keeps type 0 set above. Type
            // 2 also turns the envelope on and draws the right envelope in silver.
            switch (aLt)
            {
            case 0:
                XLy.DrawWaveForm = (WaveForm.WAVEFORMDRAWTYPE)0;
                break;
            case 1:
                XLy.DrawWaveForm = (WaveForm.WAVEFORMDRAWTYPE)1;
                break;
            case 2:
                XLy.DrawWaveForm = (WaveForm.WAVEFORMDRAWTYPE)2;
                XLy.DrawEnvelope = true;
                XLy.ColorLeft = Color.DimGray;
                XLy.ColorLeft2 = Color.DarkGray;
                XLy.ColorLeftEnvelope = Color.DarkGray;
                XLy.ColorRight = Color.DimGray;
                XLy.ColorRight2 = Color.DarkGray;
                XLy.ColorRightEnvelope = Color.Silver;
                break;
            case 3:
                XLy.DrawWaveForm = (WaveForm.WAVEFORMDRAWTYPE)3;
                break;
            }
            XLy.DrawMarker = (WaveForm.MARKERDRAWTYPE)515;
            XLy.MarkerLength = 0.75f;
            XLy.DrawBeat = (WaveForm.BEATDRAWTYPE)0;
            XLy.BeatLength = 0.15f;
            XLy.BeatWidth = 2;
            XLy.DrawVolume = (WaveForm.VOLUMEDRAWTYPE)(ALW ? 1 : 0);
            // Off the UI thread, the label is hidden through BeginInvoke, and a failing
            // BeginInvoke (for example, no window handle yet) is ignored. On the UI thread, the
            // label is hidden only once a handle exists.
            if (InvokeRequired)
            {
                try
                {
                    BeginInvoke(new MethodInvoker(Hk5));
                }
                catch
                {
                }
            }
            else if (IsHandleCreated)
            {
                Re9.Visible = false;
            }
            // Automatic cue detection runs if it is enabled for the player, the track doesn't
            // suppress it, and none of cue-in, cue-out or next is set, or whenever the track asks
            // for recalculation. Unless recalculation is forced, it is also skipped when the
            // track's EntryType name is listed in ACPD_TracktypeFilter.
            if ((xP.Ga.Config.ACPD_Player && !ELB.ShouldSuppressACPD && !IsCueInPositionSet && !IsCueOutPositionSet && !IsNextPositionSet) || ELB.ShouldRecalcACDP)
            {
                if (ELB.ShouldRecalcACDP || xP.Ga.Config.ACPD_TracktypeFilter == null || !xP.Ga.Config.ACPD_TracktypeFilter.Contains(ELB.EntryType.ToString()))
                {
                    // Passing true makes DetectCuePoints work on the waveform just assigned.
                    ThreadPool.QueueUserWorkItem(DetectCuePoints, true);
                }
            }
            RedrawWaveForm();
        }

        /// <summary>
        ///     Erstellt die Wellenform für die aktuelle Audiodatei, entweder aus einer
        ///     gespeicherten Datei oder durch Rendern.
        /// </summary>
        /// <param name="calcReplayGain">Gibt an, ob beim Rendern der ReplayGain-Wert berechnet wird; wird false, sobald das Rendern gestartet wurde.</param>
        private void CreateWaveForm(ref bool calcReplayGain)
        {
            if (ELB == null || !ELB.IsAudioFile)
            {
                return;
            }
            hk9 = false;
            sLY = -1;
            FLP = -1L;
            LLv = -1;
            fLq = false;
            HLX = TrackLengthSeconds;
            KLZ = gL8;
            // No waveform is built in four cases: display mode 4, a track longer than
            // PLAYER_WaveFormLimit seconds, a CD stream, or a URL. In these cases only cue
            // detection and the info label are handled before returning.
            if (aLt == 4 || TrackLengthSeconds > xP.Ga.Config.PLAYER_WaveFormLimit || ikY.ctype == BASSChannelType.BASS_CTYPE_STREAM_CD || ELB.IsURL)
            {
                // A URL with a known length (gL8 > 0) or a CD stream queues detection with true.
                // Detection is queued unless the entry is a download that also suppresses
                // detection.
                if ((ELB.IsURL && gL8 > 0) || ikY.ctype == BASSChannelType.BASS_CTYPE_STREAM_CD)
                {
                    if (!ELB.IsDownload || !ELB.ShouldSuppressACPD)
                    {
                        ThreadPool.QueueUserWorkItem(DetectCuePoints, true);
                    }
                }
                else if ((xP.Ga.Config.ACPD_Player && !ELB.ShouldSuppressACPD && !IsCueInPositionSet && !IsCueOutPositionSet && !IsNextPositionSet) || ELB.ShouldRecalcACDP)
                {
                    if (ELB.ShouldRecalcACDP || xP.Ga.Config.ACPD_TracktypeFilter == null || !xP.Ga.Config.ACPD_TracktypeFilter.Contains(ELB.EntryType.ToString()))
                    {
                        ThreadPool.QueueUserWorkItem(DetectCuePoints, false);
                    }
                    if (InvokeRequired)
                    {
                        try
                        {
                            BeginInvoke(new MethodInvoker(Lkr));
                        }
                        catch
                        {
                        }
                    }
                    else if (IsHandleCreated)
                    {
                        // The label shows the effective duration with the file name, or only the
                        // file name when no duration is known.
                        if (ELB.EffectiveDuration > TimeSpan.Zero)
                        {
                            Re9.Text = string.Format(AO.ON.bbQ(245780), Utils.FixTimespan(ELB.EffectiveDuration.TotalSeconds, AO.ON.bbQ(245818)), ELB.Filename);
                        }
                        else
                        {
                            Re9.Text = ELB.Filename;
                        }
                        Re9.Visible = true;
                    }
                }
                return;
            }
            // WaveFormProgress is given as the progress callback, so rendering reports back
            // through it.
            XLy = new WaveForm(ELB.Filename, WaveFormProgress, this);
            XLy.PreScan = !xP.Ga.Config.NoPrescan;
            // Each waveform frame covers about 3 ms, so a 3-minute track holds roughly 60,000
            // frames.
            XLy.FrameResolution = 0.003000000026077032;
            XLy.UseSimpleScan = xP.Ga.Config.PLAYER_SimpleWaveForm;
            XLy.CallbackFrequency = 180000;
            XLy.DetectBeats = xP.Ga.Config.AUDIO_DetectBeats;
            XLy.ColorBackground = qeb.BackColor;
            XLy.ColorLeft = Color.DimGray;
            XLy.ColorLeft2 = Color.DarkGray;
            XLy.ColorLeftEnvelope = Color.DarkGray;
            XLy.ColorRight = Color.DimGray;
            XLy.ColorRight2 = Color.DarkGray;
            XLy.ColorRightEnvelope = Color.DarkGray;
            XLy.ColorMarker = Color.Gold;
            XLy.ColorBeat = Color.LightSkyBlue;
            XLy.ColorVolume = Color.White;
            XLy.DrawGradient = true;
            XLy.DrawEnvelope = false;
            XLy.DrawCenterLine = false;
            XLy.DrawWaveForm = (WaveForm.WAVEFORMDRAWTYPE)0;
            // Here the draw type comes from CEr.SelectedIndex instead of aLt. Index 2 again adds
            // the envelope with a silver right envelope.
            switch (CEr.SelectedIndex)
            {
            case 0:
                XLy.DrawWaveForm = (WaveForm.WAVEFORMDRAWTYPE)0;
                break;
            case 1:
                XLy.DrawWaveForm = (WaveForm.WAVEFORMDRAWTYPE)1;
                break;
            case 2:
                XLy.DrawWaveForm = (WaveForm.WAVEFORMDRAWTYPE)2;
                XLy.DrawEnvelope = true;
                XLy.ColorLeft = Color.DimGray;
                XLy.ColorLeft2 = Color.DarkGray;
                XLy.ColorLeftEnvelope = Color.DarkGray;
                XLy.ColorRight = Color.DimGray;
                XLy.ColorRight2 = Color.DarkGray;
                XLy.ColorRightEnvelope = Color.Silver;
                break;
            case 3:
                XLy.DrawWaveForm = (WaveForm.WAVEFORMDRAWTYPE)3;
                break;
            }
            XLy.DrawMarker = (WaveForm.MARKERDRAWTYPE)515;
            XLy.MarkerFont = new Font(AO.ON.bbQ(245834), 7.5f, FontStyle.Bold);
            XLy.MarkerLength = 0.75f;
            XLy.DrawBeat = (WaveForm.BEATDRAWTYPE)0;
            XLy.BeatLength = 0.15f;
            XLy.BeatWidth = 2;
            XLy.DrawVolume = (WaveForm.VOLUMEDRAWTYPE)(ALW ? 1 : 0);
            // ReplayGain is only calculated during rendering if the caller asked for it.
            // WaveFormProgress reads this flag when rendering finishes.
            XLy.CalcReplayGain = calcReplayGain;
            if (InvokeRequired)
            {
                try
                {
                    BeginInvoke(new MethodInvoker(Mkc));
                }
                catch
                {
                }
            }
            else if (IsHandleCreated)
            {
                Re9.Visible = true;
            }
            try
            {
                // A stored waveform skips rendering. Its markers are dropped, it is synced to okL,
                // and detection may be queued. gkb is held true around these steps so only the
                // final redraw draws.
                if (LoadStoredWaveForm())
                {
                    XLy.ClearAllMarker();
                    if (InvokeRequired)
                    {
                        try
                        {
                            BeginInvoke(new MethodInvoker(ek0));
                        }
                        catch
                        {
                        }
                    }
                    else if (IsHandleCreated)
                    {
                        Re9.Visible = false;
                    }
                    XLy.SyncPlayback(okL);
                    gkb = true;
                    if ((xP.Ga.Config.ACPD_Player && !ELB.ShouldSuppressACPD && !IsCueInPositionSet && !IsCueOutPositionSet && !IsNextPositionSet) || ELB.ShouldRecalcACDP)
                    {
                        if (ELB.ShouldRecalcACDP || xP.Ga.Config.ACPD_TracktypeFilter == null || !xP.Ga.Config.ACPD_TracktypeFilter.Contains(ELB.EntryType.ToString()))
                        {
                            ThreadPool.QueueUserWorkItem(DetectCuePoints, true);
                        }
                    }
                    XLy.DrawVolume = (WaveForm.VOLUMEDRAWTYPE)(ALW ? 1 : 0);
                    gkb = false;
                    RedrawWaveForm();
                }
                else
                {
                    // If Ikj holds a pinned in-memory copy of the file, rendering from that buffer
                    // is tried first, with a fallback to rendering from the file. A successful
                    // start sets calcReplayGain to false for the caller. Completion arrives later
                    // in WaveFormProgress, since the first argument asks for background rendering.
                    if (Ikj.IsAllocated)
                    {
                        if (XLy.RenderStart(true, xP.Ga.Config.DecodeUse32Bit ? BASSFlag.BASS_SAMPLE_FLOAT : BASSFlag.BASS_DEFAULT, Ikj.AddrOfPinnedObject(), ((byte[])Ikj.Target).Length))
                        {
                            calcReplayGain = false;
                            return;
                        }
                    }
                    if (XLy.RenderStart(true, xP.Ga.Config.DecodeUse32Bit ? BASSFlag.BASS_SAMPLE_FLOAT : BASSFlag.BASS_DEFAULT))
                    {
                        calcReplayGain = false;
                    }
                    else
                    {
                        // If rendering can't start, an error text is shown and XLy is reset and
                        // nulled, so every other method treats the track as having no waveform.
                        if (InvokeRequired)
                        {
                            try
                            {
                                BeginInvoke(new MethodInvoker(ek3));
                            }
                            catch
                            {
                            }
                        }
                        else if (IsHandleCreated)
                        {
                            Re9.Text = AO.ON.bbQ(245848);
                        }
                        XLy.Reset();
                        XLy = null;
                    }
                }
            }
            catch (Exception e)
            {
                // The exception's message is appended to the error text. The lambda captures e so
                // the UI thread can show it later. XLy is then discarded as in the failed-render
                // case.
                if (InvokeRequired)
                {
                    try
                    {
                        BeginInvoke(new MethodInvoker(delegate
                        {
                            if (IsHandleCreated)
                            {
                                Re9.Text = AO.ON.bbQ(245898) + e.Message;
                            }
                        }));
                    }
                    catch
                    {
                    }
                }
                else if (IsHandleCreated)
                {
                    Re9.Text = AO.ON.bbQ(245898) + e.Message;
                }
                XLy.Reset();
                XLy = null;
            }
        }

        /// <summary>
        ///     Versucht die gespeicherte Wellenform der Audiodatei zu laden, sofern die Audiodatei
        ///     nicht später als 30 Minuten nach der Wellenform-Datei geändert wurde.
        /// </summary>
        /// <returns>
        ///     <c>true</c>, falls die Wellenform geladen wurde; andernfalls <c>false</c>.
        ///     </returns>
        private bool LoadStoredWaveForm()
        {
            bool result = false;
            // The stored waveform lives next to the audio file, at the audio path with a fixed
            // suffix added.
            string waveFormFile = ELB.Filename + AO.ON.bbQ(145134);
            if (File.Exists(waveFormFile))
            {
                FileInfo audioFileInfo = new FileInfo(ELB.Filename);
                FileInfo waveFormFileInfo = new FileInfo(waveFormFile);
                // The stored file is used only if the audio was last written no more than 30
                // minutes after it. For example, audio written 25 minutes after the waveform file
                // still loads it, while 31 minutes after forces a new render.
                if (audioFileInfo.LastWriteTime <= waveFormFileInfo.LastWriteTime.AddMinutes(30.0))
                {
                    // Loads into the existing XLy, which must already have been constructed, as
                    // CreateWaveForm does just before calling this.
                    result = XLy.WaveFormLoadFromFile(waveFormFile, true);
                }
            }
            return result;
        }

        /// <summary>
        ///     Wird während des Renderns der Wellenform aufgerufen; übernimmt nach Abschluss die ReplayGain-Werte
        ///     und startet gegebenenfalls die automatische Cue-Point-Erkennung.
        /// </summary>
        /// <param name="framesDone">Die Anzahl der bereits gerenderten Frames.</param>
        /// <param name="framesTotal">Die Gesamtzahl der Frames.</param>
        /// <param name="elapsedTime">Die vergangene Zeit seit dem Start des Vorgangs.</param>
        /// <param name="finished">true wenn die Wellenform fertig gerendert ist.</param>
        private void WaveFormProgress(int framesDone, int framesTotal, TimeSpan elapsedTime, bool finished)
        {
            // Progress calls before completion only redraw the partly rendered waveform. The
            // completion steps run once, when finished is true.
            if (finished && XLy != null)
            {
                Re9.Visible = false;
                XLy.SyncPlayback(okL);
                if (ELB != null && XLy.CalcReplayGain)
                {
                    // ReplayGain arrives in dB and is kept only at -60 dB or above, stored as a
                    // linear level; for example, -6 dB becomes about 0.501.
                    if (XLy.ReplayGain >= -60f)
                    {
                        ELB.ReplayGain = (float)Utils.DBToLevel(XLy.ReplayGain, 1.0);
                    }
                    // A peak is accepted only if it lies strictly between 0 and 2.
                    if (XLy.ReplayGainPeak > 0f && XLy.ReplayGainPeak < 2f)
                    {
                        ELB.ReplayGainPeak = XLy.ReplayGainPeak;
                    }
                    // The flag is cleared so the values are taken over only once for this
                    // waveform.
                    XLy.CalcReplayGain = false;
                    Mj4(true);
                    if (XLy.ReplayGain >= -60f && ELB.TAGs != null)
                    {
                        // Adds SAVE_REPLAYGAIN to the pending save flags in pkz, but only when the
                        // track has tags to write into.
                        pkz |= SaveMetaDataType.SAVE_REPLAYGAIN;
                    }
                }
                XLy.DrawVolume = (WaveForm.VOLUMEDRAWTYPE)(ALW ? 1 : 0);
                if (ELB != null && ((xP.Ga.Config.ACPD_Player && !ELB.ShouldSuppressACPD && !IsCueInPositionSet && !IsCueOutPositionSet && !IsNextPositionSet) || ELB.ShouldRecalcACDP))
                {
                    if (ELB == null || ELB.ShouldRecalcACDP || xP.Ga.Config.ACPD_TracktypeFilter == null || !xP.Ga.Config.ACPD_TracktypeFilter.Contains(ELB.EntryType.ToString()))
                    {
                        ThreadPool.QueueUserWorkItem(DetectCuePoints, true);
                    }
                }
                if (xP.Ga.Config.SaveWaveForm && ELB != null)
                {
                    // EkF runs on a task so it doesn't block this callback.
                    Task.Run(new Action(EkF));
                }
            }
            RedrawWaveForm();
        }

        /// <summary>
        ///     Führt die automatische Cue-Point-Erkennung aus und übernimmt die ermittelten Positionen.
        /// </summary>
        /// <param name="useWaveForm">true, um die vorhandene Wellenform zu verwenden; andernfalls wird ein eigener Dekodier-Stream erstellt.</param>
        private void DetectCuePoints(object useWaveForm)
        {
            // Does nothing if JLV is set or the form is already disposed.
            if (JLV || base.IsDisposed)
            {
                return;
            }
            // The parameter is an object so the method fits the thread-pool callback signature; it
            // carries a bool.
            if ((bool)useWaveForm)
            {
                PlayerHelper.AutomaticCuePointDetection(ELB, XLy, 0, null);
            } else {
                // Without a waveform, a decoding stream is opened: float samples from the pinned
                // buffer if there is one, otherwise from the file through PlayerHelper at 44100.
                // The stream is freed right after detection, except when creation returned 0.
                int okCurrenthandle = 0;
                if (Ikj.IsAllocated) {
                    okCurrenthandle = Bass.BASS_StreamCreateFile(Ikj.AddrOfPinnedObject(), 0L, ((byte[])Ikj.Target).Length, BASSFlag.BASS_STREAM_DECODE | BASSFlag.BASS_SAMPLE_FLOAT | ((!xP.Ga.Config.NoPrescan) ? BASSFlag.BASS_STREAM_PRESCAN : BASSFlag.BASS_DEFAULT));
                } else {
                    okCurrenthandle = PlayerHelper.CreateSourceStream(ELB.Filename, true, 44100);
                }
                PlayerHelper.AutomaticCuePointDetection(ELB, XLy, okCurrenthandle, null);
                if (okCurrenthandle != 0) {
                    Bass.BASS_StreamFree(okCurrenthandle);
                }
            }
            // Called from the thread pool, this usually needs Invoke, so the positions are applied
            // through hkn on the UI thread. The else branch applies them directly.
            if (InvokeRequired)
            {
                try
                {
                    BeginInvoke(new MethodInvoker(hkn));
                }
                catch
                {
                }
            }
            else
            {
                // gkb suppresses redraws while the five positions are set, and MLQ is false during
                // that time.
                gkb = true;
                MLQ = false;
                if (!JLV)
                {
                    // Cue-in and full-level use -1.0 as their unset value, while fade-out, next
                    // and cue-out use double.MaxValue. Set values are converted from seconds to
                    // bytes on okL; for example, 2.0 s on a 44.1 kHz 16-bit stereo channel is
                    // 352,800 bytes.
                    if (ELB.CueIn != -1.0)
                    {
                        CueInPosition = Bass.BASS_ChannelSeconds2Bytes(okL, ELB.CueIn);
                    }
                    else
                    {
                        CueInPositionClear();
                    }
                    if (ELB.FullLevel != -1.0)
                    {
                        FullLevelPosition = Bass.BASS_ChannelSeconds2Bytes(okL, ELB.FullLevel);
                    }
                    else
                    {
                        FullLevelPositionClear();
                    }
                    if (ELB.FadeOut != double.MaxValue)
                    {
                        FadeOutPosition = Bass.BASS_ChannelSeconds2Bytes(okL, ELB.FadeOut);
                    }
                    else
                    {
                        FadeOutPositionClear();
                    }
                    if (ELB.Next != double.MaxValue)
                    {
                        NextPosition = Bass.BASS_ChannelSeconds2Bytes(okL, ELB.Next);
                    }
                    else
                    {
                        NextPositionClear();
                    }
                    if (ELB.CueOut != double.MaxValue)
                    {
                        CueOutPosition = Bass.BASS_ChannelSeconds2Bytes(okL, ELB.CueOut);
                    }
                    else
                    {
                        CueOutPositionClear();
                    }
                }
                MLQ = true;
                gkb = false;
                RedrawWaveForm();
                qa4(true, true);
                // With no current cue point, P45 takes the cue-in position and a playing or paused
                // track jumps there. Otherwise a playing or paused track gets its own position
                // assigned again.
                if (CuePointCurrent <= 0)
                {
                    P45(CueInPosition);
                    if (IsPlayingPaused)
                    {
                        TrackPosition = CuePointCurrent;
                    }
                }
                else if (IsPlayingPaused)
                {
                    TrackPosition = TrackPosition;
                }
            }
        }

        /// <summary>
        ///     Zeichnet die Wellenform-Anzeige neu.
        /// </summary>
        private void RedrawWaveForm()
        {
            // Per non-zero or gkb set skips the whole redraw, including the reset of iLw at the
            // end.
            if (Per != 0 || gkb)
            {
                return;
            }
            if (XLy != null && HasSource && aLt != 4)
            {
                // The background bitmap GLO is reused. It is only disposed and recreated when qeb
                // has changed size.
                if (GLO == null)
                {
                    GLO = new Bitmap(qeb.Width, qeb.Height);
                }
                else if (GLO != null && (GLO.Width != qeb.Width || GLO.Height != qeb.Height))
                {
                    GLO.Dispose();
                    GLO = new Bitmap(qeb.Width, qeb.Height);
                }
            }
            if (XLy != null && HasSource && aLt != 4)
            {
                try
                {
                    using (Graphics graphics = Graphics.FromImage(GLO))
                    {
                        // Draws frames sLY to LLv; in full view both are -1.
                        if (XLy.CreateBitmap(graphics, qeb.ClientRectangle, sLY, LLv, true))
                        {
                            // Invoke is synchronous here, so GLO is assigned to the control before
                            // this method goes on.
                            if (InvokeRequired)
                            {
                                try
                                {
                                    Invoke(new MethodInvoker(okV));
                                }
                                catch
                                {
                                }
                            }
                            else if (IsHandleCreated)
                            {
                                qeb.BackgroundImage = GLO;
                                qeb.Invalidate();
                            }
                        }
                    }
                }
                catch
                {
                }
            }
            else if (InvokeRequired)
            {
                try
                {
                    // Without a drawable waveform, the background image is removed.
                    Invoke(new MethodInvoker(Ykh));
                }
                catch
                {
                }
            }
            else if (IsHandleCreated)
            {
                qeb.BackgroundImage = null;
            }
            // Setting iLw to -1 makes the next DrawPositionLine see a changed pixel and redraw its
            // overlay over the new background.
            iLw = -1;
        }

        /// <summary>
        ///     Zeichnet die Linie der aktuellen Wiedergabeposition.
        /// </summary>
        /// <param name="position">Die aktuelle Titelposition in Bytes.</param>
        private void DrawPositionLine(long position)
        {
            // No position line is drawn when the track length is 1 byte or less, or for URLs.
            if (gL8 <= 1L || ELB.IsURL)
            {
                qeb.Image = null;
                return;
            }
            if (position < 0)
            {
                position = 0L;
            }
            // dL9 marks a position outside the shown window, from FLP to FLP + KLZ bytes.
            dL9 = false;
            if (position > FLP + KLZ || position < FLP)
            {
                dL9 = true;
            }
            // Until kL1 is set, a position outside the window clears the line. kL1 is set on the
            // first draw below and by zooming out.
            if (!kL1 && dL9)
            {
                qeb.Image = null;
                return;
            }
            kL1 = true;
            try
            {
                if (fLq && XLy != null && XLy.IsRendered)
                {
                    if (dL9)
                    {
                        // If the position moved behind the window start, the window is centred on
                        // it. Otherwise the window starts at the position, which pages forward.
                        // For example, with a 30 s window and a jump back to 100 s, the window
                        // starts at 85 s.
                        if (position < FLP)
                        {
                            sLY = XLy.Position2Frames(position) - XLy.Position2Frames(KLZ / 2);
                            if (sLY < 0)
                            {
                                sLY = 0;
                            }
                        }
                        else
                        {
                            sLY = XLy.Position2Frames(position);
                        }
                        FLP = XLy.Frame2Bytes(sLY);
                        // LLv is the last frame of the window. If it passes the end of the data,
                        // it is clamped to the last frame and the start is moved back to keep the
                        // width, but never below frame 0.
                        LLv = sLY + XLy.Position2Frames(HLX) - 1;
                        if (LLv >= (int)XLy.Wave.data.LongLength)
                        {
                            LLv = (int)XLy.Wave.data.LongLength - 1;
                            sLY = LLv - XLy.Position2Frames(HLX) + 1;
                            if (sLY < 0)
                            {
                                sLY = 0;
                            }
                            FLP = XLy.Frame2Bytes(sLY);
                        }
                        // KLZ is recomputed from the frame bounds, then the background is redrawn
                        // for the new window.
                        KLZ = XLy.Frame2Bytes(LLv) - FLP;
                        RedrawWaveForm();
                    }
                    // The position becomes relative to the window start when zoomed. In full view
                    // it is used as is.
                    position -= FLP;
                    // eLM is bytes per pixel. For example, 1,764,000 bytes over 882 pixels gives
                    // 2000, so position 1,000,000 lands at x = 500.
                    eLM = (double)KLZ / (double)qeb.Width;
                }
                else
                {
                    eLM = (double)KLZ / (double)qeb.Width;
                }
                // Adding 0.5 before truncating rounds to the nearest pixel.
                int x = (int)((double)position / eLM + 0.5);
                // The overlay is only rebuilt when the line moves to another pixel column.
                if (x != iLw)
                {
                    if (GLI == null)
                    {
                        GLI = new Bitmap(qeb.Width, qeb.Height);
                    }
                    else if (GLI != null && (GLI.Width != qeb.Width || GLI.Height != qeb.Height))
                    {
                        GLI.Dispose();
                        GLI = new Bitmap(qeb.Width, qeb.Height);
                    }
                    using (Graphics graphics = Graphics.FromImage(GLI))
                    {
                        // The overlay is cleared to transparent so the waveform background shows
                        // through around the line drawn with vLA.
                        graphics.Clear(Color.Transparent);
                        graphics.DrawLine(vLA, x, -1, x, qeb.Height);
                    }
                    iLw = x;
                    qeb.Image = GLI;
                }
            }
            catch
            {
                // If anything fails, the overlay bitmap is disposed and the line removed. A new
                // bitmap is created on the next draw.
                GLI?.Dispose();
                qeb.Image = (GLI = null);
            }
        }

        /// <summary>
        ///     Schaltet den Zoom der Wellenform um die aktuelle Wiedergabeposition ein oder aus.
        /// </summary>
        /// <param name="zoom">true, um den aktuellen Bereich vergrößert darzustellen.</param>
        private void ZoomAroundPosition(bool zoom)
        {
            // The window starts a third of its length (HLX) before the position, so the position
            // shows one third in from the left. With HLX at 30 s, the window starts 10 s earlier.
            // Sex is used while playing or paused, TrackPosition otherwise.
            if (IsPlayingPaused)
            {
                SetWaveFormZoom(zoom, Sex - Bass.BASS_ChannelSeconds2Bytes(okL, HLX / 3.0));
            }
            else
            {
                SetWaveFormZoom(zoom, TrackPosition - Bass.BASS_ChannelSeconds2Bytes(okL, HLX / 3.0));
            }
        }

        /// <summary>
        ///     Schaltet den Zoom der Wellenform ein oder aus.
        /// </summary>
        /// <param name="zoom">true, um den Bereich ab der angegebenen Position vergrößert darzustellen.</param>
        /// <param name="position">Die Startposition des dargestellten Bereichs.</param>
        private void SetWaveFormZoom(bool zoom, long position)
        {
            // Zooming out needs only a waveform and a source. Zooming in is also refused in
            // display mode 4 or while Per is non-zero.
            if (XLy == null || !HasSource || (zoom && (aLt == 4 || Per != 0)))
            {
                return;
            }
            if (!zoom)
            {
                // Restores the full-track view, the same state that AssignWaveForm and
                // CreateWaveForm start from.
                sLY = -1;
                FLP = -1L;
                LLv = -1;
                HLX = TrackLengthSeconds;
                KLZ = TrackLength;
                kL1 = true;
            }
            else
            {
                if (position < 0)
                {
                    position = 0L;
                }
                // The window starts one frame before the frame holding the position, unless that
                // frame is already 0.
                sLY = XLy.Position2Frames(position);
                if (sLY > 0)
                {
                    sLY--;
                }
                FLP = XLy.Frame2Bytes(sLY);
                LLv = sLY + XLy.Position2Frames(HLX) - 1;
                // Keeps the window inside the data by moving it back when its end passes the last
                // frame, keeping the width of HLX.
                if (LLv >= (int)XLy.Wave.data.LongLength)
                {
                    LLv = (int)XLy.Wave.data.LongLength - 1;
                    sLY = LLv - XLy.Position2Frames(HLX) + 1;
                    FLP = XLy.Frame2Bytes(sLY);
                }
                KLZ = XLy.Frame2Bytes(LLv) - FLP;
            }
            fLq = zoom;
            // The step size follows HLX, which stays at the full track length when zooming out.
            UpdateStepSize();
            // Beat draw type 0 is used when the window spans more than twice JkP bytes; narrower
            // windows use type 2.
            if (KLZ > JkP * 2)
            {
                XLy.DrawBeat = (WaveForm.BEATDRAWTYPE)0;
            }
            else
            {
                XLy.DrawBeat = (WaveForm.BEATDRAWTYPE)2;
            }
            RedrawWaveForm();
        }

        /// <summary>
        ///     Berechnet und setzt eine Schrittweite.
        /// </summary>
        private void UpdateStepSize()
        {
            // Ukv grows with the shown span HLX, from 0.2 ms below 1 s up to 100 ms from 60 s on,
            // converted to bytes on zkQ. For example, a 20 s span gives 10 ms, which is 1764 bytes
            // on a 44.1 kHz 16-bit stereo channel.
            if (HLX < 1.0)
            {
                Ukv = Bass.BASS_ChannelSeconds2Bytes(zkQ, 0.0002);
            }
            else if (HLX < 5.0)
            {
                Ukv = Bass.BASS_ChannelSeconds2Bytes(zkQ, 0.0005);
            }
            else if (HLX < 10.0)
            {
                Ukv = Bass.BASS_ChannelSeconds2Bytes(zkQ, 0.001);
            }
            else if (HLX < 16.0)
            {
                Ukv = Bass.BASS_ChannelSeconds2Bytes(zkQ, 0.005);
            }
            else if (HLX < 30.0)
            {
                Ukv = Bass.BASS_ChannelSeconds2Bytes(zkQ, 0.01);
            }
            else if (HLX < 60.0)
            {
                Ukv = Bass.BASS_ChannelSeconds2Bytes(zkQ, 0.05);
            }
            else
            {
                Ukv = Bass.BASS_ChannelSeconds2Bytes(zkQ, 0.1);
            }
        }

        /// <summary>
        ///     Setzt den Fokus auf die Wellenform.
        /// </summary>
        /// <param name="sender">Die Ereignisquelle.</param>
        /// <param name="e">Ereignisdaten.</param>
        private void FocusWaveForm(object sender, EventArgs e)
        {
            // Select moves keyboard focus to the waveform control qeb.
            qeb.Select();
        }
    }
}
