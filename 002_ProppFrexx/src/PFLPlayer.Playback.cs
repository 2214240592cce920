/*
 * Fills the track-info controls from the loaded entry ELB, and starts, pauses, rewinds and stops
 * playback through BassMix mixer sources. Stop removes sync events and loops, frees the stream
 * handles, optionally writes track metadata, and then calls ResetPlayerState to put the display
 * controls and position fields back to their empty defaults. Play and Pause act on the mixer
 * source okL, and on ykN when it is nonzero, and switch Status between Playing and Cued; Rewind
 * ends by calling Pause. UpdatePositionDisplay turns a byte position into elapsed and remaining
 * times, a region progress bar and wave-zoom switching. SetTempo and SetPitch keep the current
 * percentages in MLx and VL2.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

using ProppFrexx.Classes;

using ProppFrexx.UI;

using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

using Microsoft.Web.WebView2.Core;

using Un4seen.Bass;
using Un4seen.Bass.Misc;
using Un4seen.Bass.AddOn.Fx;
using Un4seen.Bass.AddOn.Mix;
using Un4seen.Bass.AddOn.Tags;

using taglib = TagLib;

namespace ProppFrexx
{
    public partial class PFLPlayer : DevExpress.XtraEditors.XtraForm
    {
		#region "Player UI Controls - DisplayTrackEntryData"
		/// <summary>
		/// Copies ELB's fields into the labels and editors, using tag data only for audio files
		/// that carry TAGs, and clears the tag-only controls otherwise. Layout stays suspended
		/// until the end, so the controls are updated as one batch.
		/// </summary>
		private void DisplayTrackEntryData() {
            this.SuspendLayout();

            // MLQ is held false only while LOi and SNO receive new values, then restored. The rest
            // of the method runs with the caller's setting.
            bool wasMLQ = MLQ;
            MLQ = false;

            LOi.EditValue = (int)ELB.EntryType;
            SNO.EditValue = ELB.TrackEndIndicator;

            MLQ = wasMLQ;

            // Only audio files make LOi editable and show its first button. Every other entry type
            // gets a read-only editor with the button hidden.
            if (ELB.IsAudioFile) {
                LOi.Properties.ReadOnly = false;
                ((RepositoryItemButtonEdit)LOi.Properties).Buttons[0].Visible = true;
            }
            else {
                LOi.Properties.ReadOnly = true;
                ((RepositoryItemButtonEdit)LOi.Properties).Buttons[0].Visible = false;
            }

            // Track-Info
            if (string.IsNullOrEmpty(ELB.Title)) be4.Text = ELB.Trackname; else be4.Text = ELB.Title;
            // The tooltip mirrors the title label, so it shows Trackname whenever Title is empty.
            be4.ToolTip = be4.Text;
            cej.Text = ELB.Artist; cej.ToolTip = cej.Text;
            reQ.Text = ELB.Album; reQ.ToolTip = reQ.Text;
            bek.Text = ELB.Year;
            beL.Text = ELB.Genre;
            dNZ.Text = ELB.Mood; dNZ.ToolTip = dNZ.Text;
            // The prefix is always written, so an empty ISRC leaves only the prefix visible. The
            // grouping label below works the same way.
            UNb.Text = AO.ON.bbQ(227032) + ELB.ISRC; UNb.ToolTip = UNb.Text;
            BN9.Text = AO.ON.bbQ(244982) + ELB.Grouping; BN9.ToolTip = BN9.Text;
            qNw.Text = ELB.Rating; qNw.ToolTip = qNw.Text;

            // Track-Info für Audio-File
            if (ELB.IsAudioFile && ELB.TAGs != null) {
                Qee.Text = ELB.TAGs.albumartist; Qee.ToolTip = Qee.Text;

                // Joins the BASS channel-type name and the channel-count text with a fixed
                // separator.
                VOH.Text = Un4seen.Bass.Utils.BASSChannelTypeToString(ELB.TAGs.channelinfo.ctype) + AO.ON.bbQ(43764) + Un4seen.Bass.Utils.ChannelNumberToString(ELB.TAGs.channelinfo.chans);
                // A bitrate of 0 or less can't be formatted, so the label falls back to the
                // channel-count text instead.
                if (ELB.TAGs.bitrate > 0) iOl.Text = string.Format(AO.ON.bbQ(227176), ELB.TAGs.bitrate);
                else iOl.Text = Un4seen.Bass.Utils.ChannelNumberToString(ELB.TAGs.channelinfo.chans);
                // Builds the multi-line tooltip for the year label. The year line is always added,
                // even when empty; each later tag adds a labelled line plus a newline only when it
                // is non-empty, so the text ends with a newline.
                System.Text.StringBuilder tt = new System.Text.StringBuilder();

                tt.Append(AO.ON.bbQ(245000) + ELB.Year); tt.Append(Environment.NewLine);
                if (!string.IsNullOrEmpty(ELB.TAGs.composer)) { tt.Append(AO.ON.bbQ(227078) + ELB.TAGs.composer); tt.Append(Environment.NewLine); }
                if (!string.IsNullOrEmpty(ELB.TAGs.lyricist)) { tt.Append(AO.ON.bbQ(245016) + ELB.TAGs.lyricist); tt.Append(Environment.NewLine); }
                // Composer and lyricist are each appended to the tooltip above and also passed,
                // with their own labels, to PlayerHelper.StringJoin for this one-line display. The
                // conductor/remixer and publisher/producer pairs follow the same pattern.
                JOW.Text = PlayerHelper.StringJoin(AO.ON.bbQ(245040), true,
                    AO.ON.bbQ(245050), ELB.TAGs.composer, AO.ON.bbQ(245058), ELB.TAGs.lyricist);
                JOW.ToolTip = JOW.Text;
                if (!string.IsNullOrEmpty(ELB.TAGs.conductor)) { tt.Append(AO.ON.bbQ(245066) + ELB.TAGs.conductor); tt.Append(Environment.NewLine); }
                if (!string.IsNullOrEmpty(ELB.TAGs.remixer)) { tt.Append(AO.ON.bbQ(245092) + ELB.TAGs.remixer); tt.Append(Environment.NewLine); }
                TN1.Text = PlayerHelper.StringJoin(AO.ON.bbQ(245040), true,
                    AO.ON.bbQ(245114), ELB.TAGs.conductor, AO.ON.bbQ(245122), ELB.TAGs.remixer);
                TN1.ToolTip = TN1.Text;
                if (!string.IsNullOrEmpty(ELB.TAGs.publisher)) { tt.Append(AO.ON.bbQ(227102) + ELB.TAGs.publisher); tt.Append(Environment.NewLine); }
                if (!string.IsNullOrEmpty(ELB.TAGs.producer)) { tt.Append(AO.ON.bbQ(245130) + ELB.TAGs.producer); tt.Append(Environment.NewLine); }
                xO2.Text = PlayerHelper.StringJoin(AO.ON.bbQ(245040), true,
                    AO.ON.bbQ(245154), ELB.TAGs.publisher, AO.ON.bbQ(245162), ELB.TAGs.producer);
                xO2.ToolTip = xO2.Text;
                if (!string.IsNullOrEmpty(ELB.TAGs.copyright)) { tt.Append(AO.ON.bbQ(227128) + ELB.TAGs.copyright); tt.Append(Environment.NewLine); }
                EOx.Text = AO.ON.bbQ(245170) + ELB.TAGs.copyright;
                EOx.ToolTip = EOx.Text;
                if (!string.IsNullOrEmpty(ELB.TAGs.encodedby)) { tt.Append(AO.ON.bbQ(227154) + ELB.TAGs.encodedby); tt.Append(Environment.NewLine); }
                LOK.Text = AO.ON.bbQ(245182) + ELB.TAGs.encodedby;
                LOK.ToolTip = LOK.Text;
                if (!string.IsNullOrEmpty(ELB.ISRC)) { tt.Append(AO.ON.bbQ(227032) + ELB.ISRC); tt.Append(Environment.NewLine); }
                if (!string.IsNullOrEmpty(ELB.Grouping)) { tt.Append(AO.ON.bbQ(226944) + ELB.Grouping); tt.Append(Environment.NewLine); }
                if (!string.IsNullOrEmpty(ELB.Rating)) { tt.Append(AO.ON.bbQ(226992) + ELB.Rating); tt.Append(Environment.NewLine); }
                if (!string.IsNullOrEmpty(ELB.Mood)) { tt.Append(AO.ON.bbQ(226900) + ELB.Mood); tt.Append(Environment.NewLine); }
                if (!string.IsNullOrEmpty(ELB.TAGs.style)) { tt.Append(AO.ON.bbQ(245202) + ELB.TAGs.style); tt.Append(Environment.NewLine); }
                if (!string.IsNullOrEmpty(ELB.TAGs.energy)) { tt.Append(AO.ON.bbQ(245220) + ELB.TAGs.energy); tt.Append(Environment.NewLine); }
                if (!string.IsNullOrEmpty(ELB.TAGs.gender)) { tt.Append(AO.ON.bbQ(245240) + ELB.TAGs.gender); tt.Append(Environment.NewLine); }
                if (!string.IsNullOrEmpty(ELB.TAGs.country)) { tt.Append(AO.ON.bbQ(245260) + ELB.TAGs.country); tt.Append(Environment.NewLine); }
                // Assigned only after every optional line has been appended, so the tooltip holds
                // the complete text.
                bek.ToolTip = tt.ToString();
                iOl.ToolTip = ELB.TAGs.channelinfo.ToString();

                // With no comment tag, the genre tooltip repeats the genre text and dOu gets fixed
                // text. Otherwise the comment fills both.
                if (string.IsNullOrEmpty(ELB.TAGs.comment)) { beL.ToolTip = beL.Text; dOu.Text = AO.ON.bbQ(245282); }
                else { beL.ToolTip = ELB.TAGs.comment; dOu.Text = ELB.TAGs.comment; }

                // For non-URL entries, both pictures are cleared before GetAttachedPicture is
                // queued on the thread pool. The catch covers only the scheduling, because an
                // exception thrown inside the task does not reach it.
                if (!ELB.IsURL) {
                    try {
                        UX4.Image = kND.Image = null;
                        Task.Run(() => { this.GetAttachedPicture(); });
                    }
                    catch { }
                }
            }
            else {
                // Non-audio entries, or entries without TAGs, have every tag-derived control
                // emptied. Year and genre tooltips fall back to their label text.
                Qee.Text = string.Empty; Qee.ToolTip = string.Empty;
                bek.ToolTip = bek.Text;
                beL.ToolTip = beL.Text;
                VOH.Text = string.Empty; VOH.ToolTip = string.Empty;
                iOl.Text = string.Empty; iOl.ToolTip = string.Empty;

                UX4.Image = kND.Image = null;

                dOu.Text = string.Empty;
                JOW.Text = string.Empty;
                xO2.Text = string.Empty;
                EOx.Text = string.Empty;
                LOK.Text = string.Empty;
            }

            // IsModified is reset so the newly shown moderator text starts out unmodified.
            if (string.IsNullOrEmpty(ELB.ModeratorText)) lOB.Text = AO.ON.bbQ(245332); else lOB.Text = ELB.ModeratorText;
            lOB.IsModified = false;
            this.ResumeLayout(true);

            // Refreshes wLS's tree node so it reflects the entry just displayed. This is skipped
            // when wLS or its TreeList is null.
            if (wLS != null && wLS.TreeList != null) wLS.TreeList.RefreshNode(wLS);
        }
        #endregion

        #region "Player Main Functions"
        /// <summary>
        /// Teardown runs in a fixed order: rendering, sync events, loops, mixer sources, then
        /// stream handles. After that, metadata is saved and ResetPlayerState runs.
        /// </summary>
        private void Stop() {
            IeX.Enabled = false;
            if (XLy != null && XLy.IsRenderingInProgress) XLy.RenderStop();
            // ToArray iterates a copy rather than QeG itself while V46 runs. An exception abandons
            // the remaining removals, but QeG is still cleared on the next line.
            try { foreach (SyncEvent se in QeG.Values.ToArray()) V46(se); } catch { } // Entfernen Sie alle registrierten Synchronisierungsereignisse  
            QeG.Clear();
            Beu = 0;
            // Resets the first five iL7 loop slots to type 1 with start and end at 0. iL7 must
            // hold at least five entries.
            for (int i = 0; i < 5; i++) {
                iL7[i].RemoveLoop(); iL7[i].LoopType = 1;
                iL7[i].LoopStart = 0L;
                iL7[i].LoopEnd = 0L;
            }
            // ykN is removed and freed only when it is nonzero. It is then zeroed, so Play and
            // Pause skip it afterwards.
            if (ykN != 0) {
                RemoveMixerMainSource(ykN);
                PlayerHelper.FreeStream(ykN);
                ykN = 0;
            }
            // okL is taken out of the mixer before the streams are freed. All handles are zeroed
            // afterwards, which turns the skE check in SetTempo into a no-op.
            RemoveMixerMainSource(okL);
            ShutdownBPMAndBeats();
            Un4seen.Bass.Bass.BASS_StreamFree(skE);
            Un4seen.Bass.Bass.BASS_StreamFree(Wkk);
            PlayerHelper.FreeStream(zkQ);

            // The IsAllocated guard keeps Free from being called on a handle that is not
            // allocated.
            if (Ikj.IsAllocated) Ikj.Free();
            zkQ = 0;
            Wkk = 0;
            skE = 0;
            okL = 0;

            Status = PlayerStatus.Empty;

            // Track-Daten sichern/speichern
            if (pkz != SaveMetaDataType.SAVE_NONE) {
                if (xP.Ga.Config.AutoSaveEventDataTAG && ELB != null && ELB.TAGs != null)
                {
                    pkz |= SaveMetaDataType.SAVE_METADATA;
                    ELB.TAGs.proppfrexx = ELB.SaveMetaDataToString(System.Text.Encoding.UTF8, true, false);
                }
                else if (ELB != null && ELB.TAGs != null && !string.IsNullOrEmpty(ELB.TAGs.proppfrexx))
                {
                    pkz |= SaveMetaDataType.SAVE_METADATA;
                    ELB.TAGs.proppfrexx = ELB.SaveMetaDataToString(System.Text.Encoding.UTF8, true, false);
                }

                // Dk4 still holds its pre-Stop value here, because ResetPlayerState clears it only
                // afterwards. A non-null Dk4 skips the save.
                if (Dk4 == null) PlayerHelper.SaveTrackData(ELB, pkz);
            }
            // Any exception thrown during reset is swallowed, so Stop itself never throws from
            // this step.
            try { ResetPlayerState(); } catch { }
        }

        /// <summary>
        /// MLQ stays false for the whole reset and is set true again just before the mute colour is
        /// chosen.
        /// </summary>
        private void ResetPlayerState() {
            this.SuspendLayout();
            MLQ = false;
            Status = PlayerStatus.Empty;
            JLV = false;

            zNN.GlowColor = Color.FromArgb(141, 189, 255);
            zNN.BackColor = Color.Black;
            zNN.ShineColor = Color.LightGray;

            RLn = new CuePoint();

            // XLy is reset only when hk9 is false. Both fields are then cleared unconditionally.
            if (XLy != null && !hk9) XLy.Reset();

            XLy = null;
            hk9 = false;
            wLS = null;
            Dk4 = null;
            gkb = false;

            pkz = SaveMetaDataType.SAVE_NONE;
            ikY = null;

            JkP = 0L;
            QkM = 0;

            // Each of these objects is disposed if present. The assignment to null sits outside
            // the if, so the field is nulled either way.
            if (GLI != null) GLI.Dispose(); GLI = null;
            if (GLO != null) GLO.Dispose(); GLO = null;
            if (be3 != null) be3.Dispose(); be3 = null;

            NEl.Value = 0;
            QEg.Value = 0;
            qXQ.BackColor = Color.Transparent;
            lXj.BackColor = Color.Transparent;

            // MLx and VL2 are zeroed directly rather than through SetTempo or SetPitch. No stream
            // attribute is touched.
            Reh.Value = 0.0;
            MLx = 0.0f;
            VL2 =  0.0f;

            Mute = false;
            yeJ = 1.0f;
            // Mute is off and yeJ is 1.0 before the master gain returns to its default factor of
            // 1.0.
            UpdateGain(1.0f); // Reset Mastergain to Default

            oEf.Value = SXV.Value = 0.0;
            oEf.KnobText = SXV.KnobText = AO.ON.bbQ(245394);
            Cep.Value = 0.0;

            Re9.Text = AO.ON.bbQ(245414); Re9.Visible = false;

            qeb.BackgroundImage = qeb.Image = null;

            iLw = -1;
            wXU.MasterValue = 0; wXU.Value = 0;
            wXU.Visible = false;

            QeR.TimeSpanValue = TimeSpan.Zero;
            SeE.TimeSpanValue = TimeSpan.Zero;

            cEx.Number = 0.0; cEx.ForeColor = Color.Red;

            G4y();

            lOn.Value = 0;
            
            be4.Text = AO.ON.bbQ(244014); be4.ToolTip = string.Empty;
            cej.Text = AO.ON.bbQ(22096); cej.ToolTip = string.Empty;
            reQ.Text = AO.ON.bbQ(22844); reQ.ToolTip = string.Empty;
            Qee.Text = AO.ON.bbQ(194082); Qee.ToolTip = string.Empty;
            bek.Text = AO.ON.bbQ(22702); bek.ToolTip = string.Empty;
            beL.Text = AO.ON.bbQ(22688); beL.ToolTip = string.Empty;
            VOH.Text = AO.ON.bbQ(194586); VOH.ToolTip = string.Empty;
            iOl.Text = AO.ON.bbQ(245466); iOl.ToolTip = string.Empty;

            UX4.Image = kND.Image = null;

            dOu.Text = string.Empty;
            JOW.Text = string.Empty;
            xO2.Text = string.Empty;
            EOx.Text = string.Empty;
            LOK.Text = string.Empty;

            ae7 = 1.0d;
            mNQ.Text = AO.ON.bbQ(21942);

            // gL8 is reset to 1, not 0. UpdatePositionDisplay treats only values above 1 as a
            // known length, and a value of 1 keeps its division by gL8 finite.
            gL8 = 1L;
            o4r();

            // Clears every stored marker position. HotStartPositionClear receives -1 as its
            // argument.
            CueInPositionClear();
            FullLevelPositionClear();
            Ramp2PositionClear();
            RampPositionClear();
            OutroPositionClear();
            FadeOutPositionClear();
            NextPositionClear();
            CueOutPositionClear();
            HotStartPositionClear(-1);

            fLq = false;
            // sLY, FLP and LLv use -1 as their reset value. dLk goes back to the SmartWaveZoom
            // setting.
            sLY = -1;
            FLP = -1L;
            LLv = -1;
            dLk = SmartWaveZoom;

            zey = float.NegativeInfinity;
            Wet = false;

            MLQ = true;

            // aLl is parked at MaxValue until Play stamps it with the start time.
            fLg = DateTime.MinValue;
            aLl = DateTime.MaxValue;

            // The mute-indicator colour is chosen by priority: orange-red when muted, blue when
            // OON is checked, green when HEi or oEf is nonzero, and gray otherwise.
            if (Mute) nXC.ForeColor = Color.OrangeRed;
            else if (OON.Checked) nXC.ForeColor = Color.CornflowerBlue;
            else if (HEi.Value != 0.0 || oEf.Value != 0.0) nXC.ForeColor = Color.LightGreen;
            else {
                nXC.ForeColor = Color.LightGray;
            }
            this.ResumeLayout(true);
        }

        private void Play() {
            // Without a source, nothing happens and Status is left unchanged.
            if (!HasSource) return;
            IsCurrentlyCueing = false;

            aLl = DateTime.Now;

            // A streamed URL that is not a download gets its NextTrack and CueOut syncs rebuilt
            // relative to the current position. For example, with TrackPosition at 1,000,000 bytes
            // and Next at 10 s on a 176,400-byte/s channel, the sync lands at 2,764,000. After
            // that the stream is re-initialised and unmuted, because Pause mutes such streams
            // instead of pausing them.
            if (ELB.IsURL && !ELB.IsDownload) {
                if (IsNextPositionSet) {
                    v4l(s4U(KLs, SyncEventType.NextTrack));
                    SyncEvent sev = new SyncEvent(TrackPosition + Bass.BASS_ChannelSeconds2Bytes(okL, ELB.Next), SyncEventType.NextTrack, null);
                    y48(sev);
                    KLs = sev.Position;
                }
                if (IsCueOutPositionSet) {
                    v4l(s4U(OL5, SyncEventType.CueOut));
                    SyncEvent sev = new SyncEvent(TrackPosition + Bass.BASS_ChannelSeconds2Bytes(okL, ELB.CueOut), SyncEventType.CueOut, null);
                    y48(sev);
                    OL5 = sev.Position;
                }
                Init(true, true);
                Mute = false;
            }

            // Starts the main mixer source, plus ykN when it exists.
            BassMix.BASS_Mixer_ChannelPlay(okL);
            if (ykN != 0) BassMix.BASS_Mixer_ChannelPlay(ykN);

            IeX.Enabled = true;
            QkM = 0;

            dOs.Text = AO.ON.bbQ(245478);
            Status = PlayerStatus.Playing;

            // The RPM animation runs only in the two vinyl tempo modes.
            if (TempoMode == TempoModeType.Vinyl33 || TempoMode == TempoModeType.Vinyl45)
                Cep.RPMAnimation = true;
        }

        private void Pause() {
            if (!HasSource || ELB == null) return;
            JeW = false;

            // A live URL stream keeps running and is only muted. Every other source is paused in
            // the mixer.
            if (ELB.IsURL && !ELB.IsDownload) {
                Mute = true;
            } else {
                BassMix.BASS_Mixer_ChannelPause(okL);
                if (ykN != 0) BassMix.BASS_Mixer_ChannelPause(ykN);
            }

            IeX.Enabled = false;
            QkM = 0;

            // The two level values are zeroed and their indicator colours cleared while paused.
            NEl.Value = 0;
            QEg.Value = 0;
            qXQ.BackColor = Color.Transparent;
            lXj.BackColor = Color.Transparent;

            dOs.Select();
            dOs.Text = AO.ON.bbQ(77762);
            Status = PlayerStatus.Cued;

            // In vinyl modes, an audio file's position is written back to itself through the
            // TrackPosition setter. In other modes, playback jumps back to CuePointCurrent when it
            // is set (not -1), and ykN is rewound to 0.
            if (TempoMode == TempoModeType.Vinyl33 || TempoMode == TempoModeType.Vinyl45) {
                if (ELB.IsAudioFile) TrackPosition = TrackPosition;
                Cep.RPMAnimation = false;
            } else {
                if (CuePointCurrent != -1L && ELB.IsAudioFile) {
                    TrackPosition = CuePointCurrent;
                    if (ykN != 0) BassMix.BASS_Mixer_ChannelSetPosition(ykN, 0L);
                }
                if (Per > 0) qeb.BackgroundImage = null;
            }
            // Zoom goes back to the SmartWaveZoom setting unless fLq is set.
            if (!fLq && ELB.IsAudioFile) dLk = SmartWaveZoom;
        }

        public void Rewind(bool resetAll) {
            if (!HasSource || ELB == null) return;
            // Embedded and URL entries cannot be rewound by seeking, so Start reloads them
            // instead.
            if (ELB.IsEmbeddedType || ELB.IsURL) {
                Start(null, true, false);
            } else {
                dLk = SmartWaveZoom;
                // Seeks to the cue-in point, then pauses there, which also returns Status to Cued.
                P45(CueInPosition);
                if (!dLk) HLX = ALN;
                Ua3(false);
                Pause();

                // Rewinding always leaves playback running forward.
                if (PlayDirection == BASSFXReverse.BASS_FX_RVS_REVERSE) PlayDirection = BASSFXReverse.BASS_FX_RVS_FORWARD;
                if (TempoMode == TempoModeType.Vinyl33 || TempoMode == TempoModeType.Vinyl45)
                    TrackPosition = CuePointCurrent;

                if (Mute) Mute = false;
                // With resetAll, tempo is recomputed from the entry at the new position, using
                // master tempo only in CDJ_MT mode. Gain comes from the entry and pitch returns to
                // 0.
                if (resetAll) {
                    SetTempo(ELB.GetTempo(TrackPositionSeconds), TempoMode == TempoModeType.CDJ_MT);
                    UpdateGain(ELB.Gain);
                    SetPitch(0);
                }
                if (Mute) nXC.ForeColor = Color.OrangeRed;
                else if (OON.Checked) nXC.ForeColor = Color.CornflowerBlue;
                else if (HEi.Value != 0.0 || oEf.Value != 0.0) nXC.ForeColor = Color.LightGreen;
                else {
                    nXC.ForeColor = Color.LightGray;
                }
            }
            // Runs for both branches, after the reload or the seek.
            RemoveMixerOtherSources();
        }

        private void UpdatePositionDisplay(long position) { // Call der Playerposition
            // OLL is the end of the intro region: HLU when set (above 0), otherwise YLf. The
            // cue-in and cue-out positions are cached alongside it.
            OLL = HLU > 0L ? HLU : YLf;
            zLe = CueInPosition;
            XLE = CueOutPosition;

            if (ELB.IsURL && !ELB.IsDownload)
            {
                // For live URLs, a gL8 above 1 means a known length, so time left is shown as
                // cue-out minus position. Otherwise remaining time is shown as zero.
                if (gL8 > 1L)
                {
                    wea.Text = AO.ON.bbQ(245492);
                    if (IsPlayingPaused)
                    {
                        SeE.SetTimeSpan(0.0d);
                        QeR.SetTimeSpan(TrackLengthSeconds);
                    }
                    else
                    {
                        SeE.SetTimeSpan(EffectivePlaytime.TotalSeconds);
                        QeR.SetTimeSpan(Bass.BASS_ChannelBytes2Seconds(okL, XLE - position));
                    }
                }
                else
                {
                    if (IsPlayingPaused) SeE.SetTimeSpan(0.0d);
                    else SeE.SetTimeSpan(EffectivePlaytime.TotalSeconds);
                    wea.Text = AO.ON.bbQ(245508);
                    QeR.SetTimeSpan(0.0d);
                }
                wXU.Visible = false;
            }
            else
            {
                SeE.SetTimeSpan(Bass.BASS_ChannelBytes2Seconds(okL, position));
                // Inside the intro region, from cue-in to OLL, the bar shows progress through it.
                if (position <= OLL && position >= zLe && !IsPlayingPaused)
                {
                    wXU.Visible = true;
                    if (HLU > 0L)
                    {
                        // Example: with zLe 0, YLf 100, HLU 400 and MasterMaximum 1000, the master
                        // mark sits at 250.
                        wXU.MasterValue = (int)((float)(YLf - zLe) / (float)(HLU - zLe) * wXU.MasterMaximum);
                        if (position <= HLU && position >= YLf)
                        {
                            wea.Text = AO.ON.bbQ(245532);
                            QeR.SetTimeSpan(Bass.BASS_ChannelBytes2Seconds(okL, HLU - position));
                        }
                        else
                        {
                            wea.Text = AO.ON.bbQ(245572);
                            QeR.SetTimeSpan(Bass.BASS_ChannelBytes2Seconds(okL, YLf - position));
                        }
                    }
                    else
                    {
                        wXU.MasterValue = 0;
                        wea.Text = AO.ON.bbQ(245572);
                        QeR.SetTimeSpan(Bass.BASS_ChannelBytes2Seconds(okL, OLL - position));
                    }
                    // Example: with gLH 0, OLL 400, position 200 and Maximum 1000, Value is 500.
                    wXU.Value = (int)((float)wXU.Maximum * (float)(position - gLH) / (OLL - gLH));
                }
                else if (position >= sLi && position <= XLE && !IsPlayingPaused)
                {
                    wXU.Visible = true;
                    wea.Text = AO.ON.bbQ(245492);
                    if (KLs != long.MaxValue) wXU.MasterValue = (int)((float)(KLs - sLi) / (float)(XLE - sLi) * wXU.MasterMaximum);
                    else wXU.MasterValue = 0;
                    wXU.Value = (int)((float)wXU.Maximum * (float)(position - sLi) / (XLE - sLi));
                    QeR.SetTimeSpan(Bass.BASS_ChannelBytes2Seconds(okL, XLE - position));
                }
                else if (position < gL8)
                {
                    wXU.Visible = false;
                    wea.Text = AO.ON.bbQ(245492);
                    QeR.SetTimeSpan(Bass.BASS_ChannelBytes2Seconds(okL, XLE - position));
                }
                else if (gL8 > 1L)
                {
                    wXU.Visible = false;
                    wea.Text = AO.ON.bbQ(245610);
                    QeR.SetTimeSpan(Bass.BASS_ChannelBytes2Seconds(okL, position - gL8));
                }
                else
                {
                    wXU.Visible = false;
                    wea.Text = AO.ON.bbQ(245508);
                    QeR.SetTimeSpan(0.0d);
                }
                if (gL8 > 0L)
                {
                    // When zoom is enabled and the player is idle of cueing, HLX = ALN and
                    // Ua3(true) are applied once on entering the start window (up to OLL, or JkP)
                    // or the end window (from sLi, KLs - JkP/2, or XLE - JkP). Ua3(false) is
                    // called in between. Position 0 skips the start window.
                    if (dLk && !Wet && !IsPlayingPaused && !IsCurrentlyCueing)
                    {
                        if (position > 0L)
                        {
                            if (position <= (IsRampPositionSet ? OLL : JkP))
                            {
                                if (!fLq)
                                {
                                    HLX = ALN;
                                    Ua3(true);
                                }
                            }
                            else if (position >= (IsOutroPositionSet ? sLi : IsNextPositionSet ? KLs - JkP / 2L : XLE - JkP))
                            {
                                if (!fLq)
                                {
                                    HLX = ALN;
                                    Ua3(true);
                                }
                            }
                            else if (fLq)
                            {
                                Ua3( false);
                            }
                        }
                        else if (position >= (IsOutroPositionSet ? sLi : IsNextPositionSet ? KLs - JkP / 2L : XLE - JkP))
                        {
                                if (!fLq)
                                {
                                    HLX = ALN;
                                    Ua3(true);
                                }
                        }
                        else if (fLq)
                        {
                                Ua3(false);
                        }
                    }
                    else if (!dLk && !fLq && !Wet && !IsPlayingPaused && !IsCurrentlyCueing)
                    {
                        // With zoom disabled, SmartWaveZoom is restored once the position is
                        // strictly between the start and end windows.
                        if (position > (IsRampPositionSet ? OLL : JkP) && position < (IsOutroPositionSet ? sLi : XLE - JkP)) dLk = SmartWaveZoom;
                    }
                    
                }
            }
            // Progress is scaled to 0..10000. For example, position 2,500 of gL8 10,000 gives
            // 2,500. This is skipped for URL entries.
            if (!ELB.IsURL) lOn.Value = (int)(10000.0d * ((double)position / (double)gL8));
            if (Per == 0)
            {
                ra0(position);
            }
            else
            {
                cQi();
            }
        }

        /// <summary>
        /// Removes the current tempo percentage. For example, 126 with MLx 5 gives 126 / 1.05 =
        /// 120.
        /// </summary>
        public double TranslateOriginalTempo(double tempo) {
            return tempo / (1.0d + MLx / 100.0d);
        }

        public void SetTempo(float tempo, bool masterTempo) {
            if (!HasSource) return;
            // Must run before MLx is overwritten, since TranslateOriginalTempo reads the old
            // value. For example, 126 with MLx 5 and a new tempo of -2 gives 120 × 0.98 = 117.6.
            cEx.Number = TranslateOriginalTempo(cEx.Number) * (1.0d + tempo / 100.0d);
            MLx = tempo;
            if (skE != 0 && ikY != null) {
                // Master tempo sets BASS_ATTRIB_TEMPO to the percentage. Otherwise the sample rate
                // is slid immediately to ikY.freq × (1 + MLx/100), e.g. 44,100 at +2 gives 44,982,
                // and a value of 0 restores the stream's original rate.
                if (masterTempo) Bass.BASS_ChannelSetAttribute(skE, BASSAttribute.BASS_ATTRIB_TEMPO, MLx);
                else {
                    if (MLx != 0.0f) Bass.BASS_ChannelSlideAttribute(skE, BASSAttribute.BASS_ATTRIB_FREQ, ikY.freq * (1.0f + MLx / 100.0f), 0);
                    else Bass.BASS_ChannelSlideAttribute(skE, BASSAttribute.BASS_ATTRIB_FREQ, 0, 0);
                }
            }

            BassFx.BASS_FX_BPM_CallbackReset(Kke);
            // Reh shows tempo unless TempoIsKeyPitch is set, in which case SetPitch writes VL2 to
            // it instead.
            if (!TempoIsKeyPitch) Reh.Value = (double)MLx;
        }

        public void SetPitch(float pitch) {
            if (!HasSource) return;
            // Clamps the pitch to ±60, so for example 75 becomes 60.
            if (pitch > 60.0f) pitch = 60.0f;
            else if (pitch < -60.0f) pitch = -60.0f;
            VL2 = pitch;
            if (TempoIsKeyPitch) Reh.Value = (double)VL2;
        }
        #endregion
    }
}
