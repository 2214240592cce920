/*
 * Lets the user stamp the current playback time of activeStream into the editor's time fields,
 * clear them, and audition the track from any of those times, and manages the list of timed track
 * events kept on qsc. Each time-field group follows the same pattern: one handler reads the
 * stream's position in the output mixer and writes it as formatted text, one clears the text, and
 * three parse the text back into seconds and seek, pre-roll or cross-fade from there. Event edits
 * all go through qsc and then FillTrackEventList rebuilds the ArE tree, whose nodes carry their
 * EventEntry in Tag for later edits and removal. activeStream, playingCustom and mixStartStream
 * are shared by the playback handlers, and nearly every handler does nothing unless a stream is
 * loaded and playingCustom is false. The ddChanged flag is raised whenever a marker field is
 * stamped from playback.
 */
namespace ProppFrexx
{
    using DevExpress.XtraEditors;
    using global::ProppFrexx;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Windows.Forms;
    using Un4seen.Bass;
    using Un4seen.Bass.AddOn.Mix;
    using System.Globalization;
    using System.IO;
    using System.Collections.Generic;
    using DevExpress.XtraBars;
    using System.Linq;

    public partial class TAGEditor : DevExpress.XtraEditors.XtraForm, IPFLEnabled
    {
        /// <summary>
        /// Stamps the ramp pair: the first click fills txtRamp1 and empties txtRamp2, later clicks
        /// fill txtRamp2, and the two are swapped when needed so txtRamp1 holds the earlier time.
        /// The position comes from the mixer's view of the source, converted from bytes to seconds.
        /// </summary>
        private void TagsMarker1_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (activeStream != 0 && !playingCustom)
            {
                double t = Bass.BASS_ChannelBytes2Seconds(activeStream, BassMix.BASS_Mixer_ChannelGetPosition(activeStream));
                // A position of zero or below (BASS returns -1 on error) is not stamped; in that
                // case only txtRamp2 is cleared and txtRamp1 is kept.
                if (t > 0)
                {
                    if (string.IsNullOrEmpty(txtRamp1.Text))
                    {
                        txtRamp1.Text = (Utils.FixTimespan(t, Messages.GetString(192010)));
                        // Clearing the second field here starts a new pair, so the next click goes
                        // to txtRamp2.
                        txtRamp2.Text = string.Empty;
                    }
                    else
                    {
                        txtRamp2.Text = (Utils.FixTimespan(t, Messages.GetString(192010)));
                        // The swap compares the formatted texts with a case-insensitive
                        // invariant-culture comparison, not the seconds, so the result follows
                        // whatever text FixTimespan produced.
                        if (string.Compare(txtRamp2.Text, txtRamp1.Text, true, CultureInfo.InvariantCulture) < 0)
                        {
                            // Swap order matters: the old first value moves to txtRamp2 before
                            // txtRamp1 is overwritten with the newly stamped time.
                            txtRamp2.Text = (txtRamp1.Text);
                            txtRamp1.Text = (Utils.FixTimespan(t, Messages.GetString(192010)));
                        }
                    }
                }
                else
                {
                    txtRamp2.Text = (string.Empty);
                }
                // Set on every stamping click, including the branch that only clears txtRamp2.
                ddChanged = true;
            }
        }

        /// <summary>
        /// Clears only the second ramp time; txtRamp1 stays, so the next stamp fills txtRamp2
        /// again.
        /// </summary>
        private void TagsMarker2_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            txtRamp2.Text = string.Empty;
        }

        /// <summary>
        /// The jump, pre-roll and cross-fade handlers of the ramp group all act on txtRamp2, never
        /// on txtRamp1.
        /// </summary>
        private void TagsMarker3_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            GoToTime(txtRamp2.Text);
        }

        private void TagsMarker4_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            GoToTimeForCue(txtRamp2.Text);
        }

        private void TagsMarker5_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            StartCrossFadeAtThisPos(txtRamp2.Text);
        }

        /// <summary>
        /// Stamps txtOutro from the current mixer position with the same rule as the ramp marker: a
        /// position above zero is formatted, anything else empties the field, and ddChanged is set
        /// either way.
        /// </summary>
        private void tagsMarker_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (activeStream != 0 && !playingCustom)
            {
                double t = Bass.BASS_ChannelBytes2Seconds(activeStream, BassMix.BASS_Mixer_ChannelGetPosition(activeStream));
                if (t > 0)
                {
                    txtOutro.Text = (Utils.FixTimespan(t, Messages.GetString(192010)));
                }
                else
                {
                    txtOutro.Text = (string.Empty);
                }
                ddChanged = true;
            }
        }

        /// <summary>
        /// The clear, jump, pre-roll and cross-fade handlers below repeat the ramp group's pattern
        /// for txtOutro.
        /// </summary>
        private void tagsMarker__MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            txtOutro.Text = string.Empty;
        }

        private void txt_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            GoToTime(txtOutro.Text);
        }

        private void txt__MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            GoToTimeForCue(txtOutro.Text);
        }

        private void txt___MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            StartCrossFadeAtThisPos(txtOutro.Text);
        }

        /// <summary>
        /// Same stamping rule as the other markers, writing to txtFadeOut.
        /// </summary>
        private void tagsMark_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (activeStream != 0 && !playingCustom)
            {
                double t = Bass.BASS_ChannelBytes2Seconds(activeStream, BassMix.BASS_Mixer_ChannelGetPosition(activeStream));
                if (t > 0)
                {
                    txtFadeOut.Text = (Utils.FixTimespan(t, Messages.GetString(192010)));
                }
                else
                {
                    txtFadeOut.Text = (string.Empty);
                }
                ddChanged = true;
            }
        }

        private void tag_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            txtFadeOut.Text = string.Empty;
        }

        private void text_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            GoToTime(txtFadeOut.Text);
        }

        private void text_MouseClick2(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            GoToTimeForCue(txtFadeOut.Text);
        }

        private void text_MouseClick3(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            StartCrossFadeAtThisPos(txtFadeOut.Text);
        }

        /// <summary>
        /// Same stamping rule, writing to txtNext; the four handlers after it clear, jump, pre-roll
        /// and cross-fade from txtNext.
        /// </summary>
        private void TagsMark(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (activeStream != 0 && !playingCustom)
            {
                double t = Bass.BASS_ChannelBytes2Seconds(activeStream, BassMix.BASS_Mixer_ChannelGetPosition(activeStream));
                if (t > 0)
                {
                    txtNext.Text = (Utils.FixTimespan(t, Messages.GetString(192010)));
                }
                else
                {
                    txtNext.Text = (string.Empty);
                }
                ddChanged = true;
            }
        }

        private void NewMth(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            txtNext.Text = string.Empty;
        }

        private void Text_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            GoToTime(txtNext.Text);
        }

        private void Text_MouseClick2(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            GoToTimeForCue(txtNext.Text);
        }

        private void Text_MouseClick3(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            StartCrossFadeAtThisPos(txtNext.Text);
        }

        /// <summary>
        /// Same stamping rule, writing to txtCueOut; the four handlers after it act on txtCueOut.
        /// </summary>
        private void NewMt(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (activeStream != 0 && !playingCustom)
            {
                double t = Bass.BASS_ChannelBytes2Seconds(activeStream, BassMix.BASS_Mixer_ChannelGetPosition(activeStream));
                if (t > 0)
                {
                    txtCueOut.Text = (Utils.FixTimespan(t, Messages.GetString(192010)));
                }
                else
                {
                    txtCueOut.Text = (string.Empty);
                }
                ddChanged = true;
            }
        }

        private void Metho(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            txtCueOut.Text = string.Empty;
        }

        private void Method(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            GoToTime(txtCueOut.Text);
        }

        private void Meth(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            GoToTimeForCue(txtCueOut.Text);
        }

        private void Meth3(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            StartCrossFadeAtThisPos(txtCueOut.Text);
        }

        /// <summary>
        /// Pauses the stream and, for embedded entries, hands over to riv and SiP with Bch
        /// disabled, re-enabling Bch only when SiP returns true; for every other entry it only
        /// seeks to the given time and leaves the stream paused.
        /// </summary>
        private void StartCrossFadeAtThisPos(string time)
        {
            if (activeStream != 0 && !playingCustom)
            {
                BassMix.BASS_Mixer_ChannelPause(activeStream);
                tcs.Text = Messages.GetString(191998);
                if (qsc != null && qsc.IsEmbeddedType)
                {
                    Bch.Enabled = false;
                    riv();
                    if (SiP())
                    {
                        Bch.Enabled = true;
                    }
                }
                else
                {
                    // An empty or unparsable time gives 0, so a call with an empty string (as
                    // pflplbInPoint makes) seeks to the start of the track.
                    double pos = ParseTimeString(time, 0);
                    BassMix.BASS_Mixer_ChannelSetPosition(activeStream, Bass.BASS_ChannelSeconds2Bytes(activeStream, pos));
                }
            }
        }

        /// <summary>
        /// Plays a short lead-in that ends exactly at the given time: the stream is seeked preRoll
        /// seconds earlier and re-added to the mixer with a length of preRoll seconds, so the mixer
        /// stops it at the target. Example: time 00:01:00 gives pos 57 and a 3 second play; time
        /// 00:00:01.5 gives pos -1.5, so preRoll becomes 1.5 and pos 0, playing the first 1.5
        /// seconds.
        /// </summary>
        private void GoToTimeForCue(string time)
        {
            if (activeStream != 0 && !playingCustom)
            {
                BassMix.BASS_Mixer_ChannelPause(activeStream);
                tcs.Text = Messages.GetString(191998);
                double pos = ParseTimeString(time, 0);
                double preRoll = 3;
                pos -= preRoll;
                if (pos < 0)
                {
                    preRoll += pos;
                    pos = 0;
                }
                // The source has to leave the mixer before it can be re-added with the length
                // limit; seeking with the plain channel call is done while it is detached.
                OutputMix.RemoveMixerSource(activeStream);
                Bass.BASS_ChannelSetPosition(activeStream, Bass.BASS_ChannelSeconds2Bytes(activeStream, pos));
                BASSFlag flags = BASSFlag.BASS_DEFAULT;
                if (xP.Ga.Config.AUDIO_Downmix)
                {
                    flags |= BASSFlag.BASS_MIXER_DOWNMIX;
                }
                // The length argument is converted with the mixer stream's own byte rate, since it
                // is measured on the mixer's output, not on the source.
                if (BassMix.BASS_Mixer_StreamAddChannelEx(OutputMix.MixerStream, activeStream, flags, 0, Bass.BASS_ChannelSeconds2Bytes(OutputMix.MixerStream, preRoll)))
                {
                    // While playingCustom is true every handler here that checks it does nothing,
                    // which blocks new seeks during the lead-in.
                    playingCustom = true;
                }
                else
                {
                    // If the limited re-add fails, the stream is put back through OutputMix in its
                    // normal way so it is not left detached from the mixer.
                    OutputMix.AddMixerSource(activeStream, true);
                    playingCustom = false;
                }
            }
        }

        /// <summary>
        /// Pauses, seeks to the parsed time and resumes play, updating the status text in tcs
        /// before and after; an unparsable time seeks to 0.
        /// </summary>
        private void GoToTime(string time)
        {
            if (activeStream != 0 && !playingCustom)
            {
                BassMix.BASS_Mixer_ChannelPause(activeStream);
                tcs.Text = Messages.GetString(191998);
                double pos = ParseTimeString(time, 0);
                Bass.BASS_ChannelSetPosition(activeStream, Bass.BASS_ChannelSeconds2Bytes(activeStream, pos));
                BassMix.BASS_Mixer_ChannelPlay(activeStream);
                tcs.Text = Messages.GetString(192032);
            }
        }

        /// <summary>
        /// Converts text to seconds with TimeSpan.TryParse under the current culture, returning
        /// defValue for null, empty or unparsable text. "00:01:30.5" gives 90.5, but "1:30" parses
        /// as hours and minutes (5400) and a bare "90" as 90 days.
        /// </summary>
        private double ParseTimeString(string s, double defValue)
        {
            double result = defValue;

            if (!string.IsNullOrEmpty(s) && TimeSpan.TryParse(s, out TimeSpan ts))
            {
                result = ts.TotalSeconds;
            }

            return result;
        }

        /// <summary>
        /// Toggles a separate preview stream: a second click removes and frees mixStartStream; the
        /// first builds it from qsc and adds it to the output mixer. The main stream is paused in
        /// both cases.
        /// </summary>
        private void Play_Click(object sender, EventArgs e)
        {
            if (activeStream != 0 && !playingCustom)
            {
                BassMix.BASS_Mixer_ChannelPause(activeStream);
                tcs.Text = Messages.GetString(191998);
                if (mixStartStream != 0)
                {
                    BassMix.BASS_Mixer_ChannelRemove(mixStartStream);
                    Bass.BASS_StreamFree(mixStartStream);
                    mixStartStream = 0;
                }
                else
                {
                    // Both cue-in and cue-out must hold a time, meaning neither empty nor equal to
                    // the Messages placeholder text; otherwise a warning box is shown and nothing
                    // plays.
                    if (!string.IsNullOrEmpty(txtCueIn.Text) && !txtCueIn.Text.Equals(Messages.GetString(191970)) && !string.IsNullOrEmpty(txtCueOut.Text) && !txtCueOut.Text.Equals(Messages.GetString(191970)))
                    {
                        Di1(false);
                        Wiw();
                        long qar = 0;
                        int qai = 0;
                        // qar, qai and lql are passed by reference into
                        // CreateEmbeddedPlaylistStream, starting at 0, 0 and long.MaxValue; their
                        // values after the call are not used here.
                        long lql = long.MaxValue;

                        List<MediaEntry> entryList = new List<MediaEntry>();
                        entryList.Add(qsc);
                        // The playlist holds only qsc and is built at the output mixer's
                        // frequency; fading is requested unless qsc says it should be suppressed.
                        mixStartStream = PlayerHelper.CreateEmbeddedPlaylistStream(entryList, OutputMix.yau.OutputFrequency, true, !qsc.ShouldSuppressFading, false, qsc.ShouldRecalcACDP, ref qar, ref qai, ref lql);
                        if (mixStartStream != 0)
                        {
                            // BASS_STREAM_AUTOFREE lets the mixer free the preview stream when it
                            // ends, and BASS_MIXER_DOWNMIX is added when the configuration asks
                            // for downmixing, as in GoToTimeForCue.
                            BASSFlag fla = BASSFlag.BASS_STREAM_AUTOFREE;
                            if (xP.Ga.Config.AUDIO_Downmix)
                            {
                                fla |= BASSFlag.BASS_MIXER_DOWNMIX;
                            }
                            BassMix.BASS_Mixer_StreamAddChannelEx(OutputMix.MixerStream, mixStartStream, fla, 0, 0);
                        }
                    }
                    else
                    {
                        XtraMessageBox.Show(this, Messages.GetString(192046), Messages.GetString(192184), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
        }

        /// <summary>
        /// Cancels the close-up when there is no stream, the entry is neither an audio file nor an
        /// embedded type, it is a URL, or cbLegacy is unchecked. Otherwise it sets the enabled
        /// state of five controls for the current playback state.
        /// </summary>
        private void TAGEditor_CloseUp(object sender, CancelEventArgs e)
        {
            if (activeStream == 0 || (!qsc.IsAudioFile && !qsc.IsEmbeddedType) || qsc.IsURL || !cbLegacy.Checked)
            {
                e.Cancel = true;
                return;
            }
            if (activeStream != 0 && !playingCustom)
            {
                yrw.Enabled = true;
                Qr1.Enabled = true;
                // Yr9 and qrb are enabled only for audio files, while yrw, Qr1 and lcw are enabled
                // for any entry that passed the check above.
                Yr9.Enabled = qsc.IsAudioFile;
                qrb.Enabled = qsc.IsAudioFile;
                lcw.Enabled = true;
            }
            else
            {
                // Reached only while playingCustom is true, since a zero activeStream already
                // returned above; all five controls are then disabled.
                yrw.Enabled = false;
                Qr1.Enabled = false;
                Yr9.Enabled = false;
                qrb.Enabled = false;
                lcw.Enabled = false;
            }
        }

        /// <summary>
        /// Adds a sound-insert event at the current playback time. Unlike the markers, a position
        /// of exactly 0 is accepted here; only a negative, error result is skipped.
        /// </summary>
        private void whileplbtnPFL_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (activeStream != 0 && !playingCustom)
            {
                double t = Bass.BASS_ChannelBytes2Seconds(activeStream, BassMix.BASS_Mixer_ChannelGetPosition(activeStream));
                if (t >= 0)
                {
                    InsertSound(t);
                }
            }
        }

        /// <summary>
        /// Adds a playlist-insert event at the current playback time, with the same position rule.
        /// </summary>
        private void whileplbtnInsert_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (activeStream != 0 && !playingCustom)
            {
                double t = Bass.BASS_ChannelBytes2Seconds(activeStream, BassMix.BASS_Mixer_ChannelGetPosition(activeStream));
                if (t >= 0)
                {
                    InsertPlaylist(t);
                }
            }
        }

        /// <summary>
        /// Records a tempo-change event at the current playback time, with the same position rule.
        /// </summary>
        private void whileplltnAdjust_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (activeStream != 0 && !playingCustom)
            {
                double t = Bass.BASS_ChannelBytes2Seconds(activeStream, BassMix.BASS_Mixer_ChannelGetPosition(activeStream));
                if (t >= 0)
                {
                    AdjustTempo(t);
                }
            }
        }

        /// <summary>
        /// Records an FX-change event at the current playback time, with the same position rule.
        /// </summary>
        private void whileplbtnFx_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (activeStream != 0 && !playingCustom)
            {
                double t = Bass.BASS_ChannelBytes2Seconds(activeStream, BassMix.BASS_Mixer_ChannelGetPosition(activeStream));
                if (t >= 0)
                {
                    FxChangeSound(t);
                }
            }
        }

        /// <summary>
        /// Opens the command builder and records its command as an event at the current playback
        /// time, with the same position rule.
        /// </summary>
        private void whileplbtnExecuteCommand_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (activeStream != 0 && !playingCustom)
            {
                double t = Bass.BASS_ChannelBytes2Seconds(activeStream, BassMix.BASS_Mixer_ChannelGetPosition(activeStream));
                if (t >= 0)
                {
                    ExecuteCommand(t);
                }
            }
        }

        /// <summary>
        /// Removes the event of the focused tree node, found through the EventEntry stored in the
        /// node's Tag; nodes without one are ignored.
        /// </summary>
        private void whileplbtnPFL_Click(object sender, ItemClickEventArgs e)
        {
            if (ArE.FocusedNode != null)
            {
                EventEntry eee = ArE.FocusedNode.Tag as EventEntry;
                if (eee != null)
                {
                    RemoveEvent(eee.Position);
                }
            }
        }

        private void whileplbtnPause_Click(object sender, ItemClickEventArgs e)
        {
            ClearEvents();
        }

        /// <summary>
        /// Opens the TrackEventCommands dialog for the current entry and disposes it after it
        /// closes; does nothing when no entry is loaded.
        /// </summary>
        private void whileplbtnPause1_Click(object sender, ItemClickEventArgs e)
        {
            if (qsc == null) { return; }
            using (TrackEventCommands tec = new TrackEventCommands(qsc))
            {
                tec.ShowDialog(this);
            }
        }

        /// <summary>
        /// Rebuilds the event tree from qsc's event entries, one node per entry with the event
        /// type, its position as a TimeSpan, and a display value; the EventEntry itself goes into
        /// the node's Tag. Begin/EndUnboundLoad wrap the rebuild so the tree updates once.
        /// </summary>
        private void FillTrackEventList()
        {
            ArE.BeginUnboundLoad();
            ArE.ClearNodes();
            if (qsc != null)
            {
                int cnt = qsc.GetEventEntryCount();
                for (int i = 0; i < cnt; i++)
                {
                    EventEntry pe = qsc.GetEventEntry(i);
                    // Entries with a negative position are not shown.
                    if (pe.Position >= 0)
                    {
                        object od = pe.Data;
                        if (pe.EventType == TrackEventType.FXChange)
                        {
                            // FXChange data must be a boxed int, since it is unboxed here; 0 to 9
                            // map to display strings and any other value shows the same text as 0.
                            // ArmmR_ValidatingEditor maps these strings back to numbers, so both
                            // tables must be changed together.
                            switch ((int)pe.Data)
                            {
                                case 0:
                                    od = Messages.GetString(160090);
                                    break;
                                case 1:
                                    od = Messages.GetString(192206);
                                    break;
                                case 2:
                                    od = Messages.GetString(55018);
                                    break;
                                case 3:
                                    od = Messages.GetString(192218);
                                    break;
                                case 4:
                                    od = Messages.GetString(192236);
                                    break;
                                case 5:
                                    od = Messages.GetString(192244);
                                    break;
                                case 6:
                                    od = Messages.GetString(192254);
                                    break;
                                case 7:
                                    od = Messages.GetString(192270);
                                    break;
                                case 8:
                                    od = Messages.GetString(192282);
                                    break;
                                case 9:
                                    od = Messages.GetString(192294);
                                    break;
                                default:
                                    od = Messages.GetString(160090);
                                    break;
                            }
                        }
                        // Track inserts store a MediaEntry and show its file name; playlist
                        // inserts already store the file name string, so they show as stored.
                        if (pe.EventType == TrackEventType.TrackInsert) {
                            if (pe.Data is MediaEntry me) {
                                od = me.Filename;
                            }
                        }
                        object[] data = new object[3] { pe.EventType, TimeSpan.FromSeconds(pe.Position), od };
                        ArE.AppendNode(data, null, pe);
                    }
                }
            }
            ArE.EndUnboundLoad();
        }

        /// <summary>
        /// Every event edit goes through remove-then-add on qsc followed by a full rebuild of the
        /// tree. Inserts call it with equal old and new positions, so they pass RemoveEventEntry at
        /// their own position before adding.
        /// </summary>
        private void ChangeEvent(double oldPos, double newPos, TrackEventType type, object od) {
            if (qsc != null) {
                qsc.RemoveEventEntry(oldPos);
                qsc.AddEventEntry(newPos, type, od);
                FillTrackEventList();
            }
        }

        private void RemoveEvent(double pos) {
            if (qsc != null) {
                qsc.RemoveEventEntry(pos);
                FillTrackEventList();
            }
        }

        /// <summary>
        /// Passes false to ClearAllEventEntries and then shows the now-empty list.
        /// </summary>
        private void ClearEvents() {
            if (qsc != null) {
                qsc.ClearAllEventEntries(false);
                FillTrackEventList();
            }
        }

        /// <summary>
        /// Asks for one audio file through the main form's shared open dialog and stores it as a
        /// TrackInsert event at pos. The new MediaEntry is given a length of -1 seconds, and it is
        /// only accepted when it has a track name and counts as an audio file.
        /// </summary>
        private void InsertSound(double pos) {
            xP.Ga.MainForm.openFileDialog.Title = Messages.GetString(192308);
            xP.Ga.MainForm.openFileDialog.Filter = xP.Ga.SupportedFileFilter;
            xP.Ga.MainForm.openFileDialog.Multiselect = false;
            if (DialogResult.OK == xP.Ga.MainForm.openFileDialog.ShowDialog(this)) {
                MediaEntry newMediaEntry = new MediaEntry(xP.Ga.MainForm.openFileDialog.FileName, Path.GetFileNameWithoutExtension(xP.Ga.MainForm.openFileDialog.FileName), TimeSpan.FromSeconds(-1));
                if (newMediaEntry != null && newMediaEntry.Trackname != null && newMediaEntry.IsAudioFile) {
                    ChangeEvent(pos, pos, TrackEventType.TrackInsert, newMediaEntry);
                    FillTrackEventList();
                }
            }
        }

        /// <summary>
        /// Stores a PlaylistInsert event at pos holding the playlist's file name, not a MediaEntry,
        /// and only when the chosen file is recognised as an embedded playlist.
        /// </summary>
        private void InsertPlaylist(double pos) {
            if (DialogResult.OK == xP.Ga.MainForm.openPlaylistDialog.ShowDialog(this)) {
                MediaEntry newMediaEntry = new MediaEntry(xP.Ga.MainForm.openPlaylistDialog.FileName, Path.GetFileNameWithoutExtension(xP.Ga.MainForm.openPlaylistDialog.FileName), TimeSpan.FromSeconds(-1));
                if (newMediaEntry != null && newMediaEntry.IsEmbeddedPlaylist) {
                    ChangeEvent(pos, pos, TrackEventType.PlaylistInsert, newMediaEntry.Filename);
                    FillTrackEventList();
                }
            }
        }

        /// <summary>
        /// The event stores qsc's current Tempo value; qsc is used without a null check here.
        /// </summary>
        private void AdjustTempo(double pos) {
            ChangeEvent(pos, pos, TrackEventType.TempoChange, qsc.Tempo);
            FillTrackEventList();
        }

        /// <summary>
        /// New FX-change events start with data 0, which shows the same text as the default case in
        /// FillTrackEventList.
        /// </summary>
        private void FxChangeSound(double pos) {
            ChangeEvent(pos, pos, TrackEventType.FXChange, 0);
            FillTrackEventList();
        }

        /// <summary>
        /// The builder starts empty; a cancelled dialog or an empty command adds no event.
        /// </summary>
        private void ExecuteCommand(double pos) {
            using (ControlCommandBuilder ccd = new ControlCommandBuilder(String.Empty)) {
                if (DialogResult.OK == ccd.ShowDialog(this)) {
                    string cmd = ccd.ControlCommandString;
                    if (!String.IsNullOrEmpty(cmd)) {
                        ChangeEvent(pos, pos, TrackEventType.ExecuteCommand, cmd);
                        FillTrackEventList();
                    }
                }
            }
        }

        /// <summary>
        /// Picks the in-cell editor for the data column Hrq from the node's event type, so each
        /// type is edited with a matching editor. Other columns, other event types, or a tree with
        /// no focused node get null, which leaves the default editor.
        /// </summary>
        private void ArL_GetCustomNodeCellEdit(object sender, DevExpress.XtraTreeList.GetCustomNodeCellEditEventArgs e)
        {
            DevExpress.XtraEditors.Repository.RepositoryItem ri = null;
            if (ArE.FocusedNode != null)
            {
                if (e.Node != null)
                {
                    if (e.Column != null)
                    {
                        if (e.Column == Hrq)
                        {
                            EventEntry eee = e.Node.Tag as EventEntry;
                            if (eee != null)
                            {
                                switch (eee.EventType)
                                {
                                    case TrackEventType.TrackInsert:
                                        ri = Arv;
                                        break;
                                    case TrackEventType.PlaylistInsert:
                                        ri = YrM;
                                        break;
                                    case TrackEventType.TempoChange:
                                        ri = yrP;
                                        break;
                                    case TrackEventType.FXChange:
                                        ri = nrY;
                                        break;
                                    case TrackEventType.ExecuteCommand:
                                        ri = fc1;
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            e.RepositoryItem = ri;
        }

        /// <summary>
        /// Writes a finished cell edit back into the event. The edit is always accepted; values
        /// that cannot be converted fall back as described per case.
        /// </summary>
        private void ArmmR_ValidatingEditor(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
        {
            e.Valid = true;
            DevExpress.XtraTreeList.Nodes.TreeListNode tn = ArE.FocusedNode;
            if (tn != null)
            {
                if (qsc != null)
                {
                    EventEntry eee = tn.Tag as EventEntry;
                    if (eee != null)
                    {
                        // The time column's editor supplies a DateTime; only its hour, minute,
                        // second and millisecond are used, so 00:02:05.250 becomes 125.25 seconds.
                        // The event is then moved through ChangeEvent, which rebuilds the tree.
                        if (ArE.FocusedColumn == krN)
                        {
                            DateTime dt = (DateTime)e.Value;
                            double sec = new TimeSpan(0, dt.Hour, dt.Minute, dt.Second, dt.Millisecond).TotalSeconds;
                            ChangeEvent(eee.Position, sec, eee.EventType, eee.Data);
                        }
                        else if (ArE.FocusedColumn == Hrq)
                        {
                            // Data column edits are written straight into eee.Data without
                            // ChangeEvent, so the event keeps its position and the tree is not
                            // rebuilt.
                            object od = e.Value;
                            switch (eee.EventType)
                            {
                                case TrackEventType.TrackInsert:
                                    // If the typed path is not accepted as an audio file, od keeps
                                    // the raw edited value instead of a MediaEntry.
                                    MediaEntry newMediaEntry = new MediaEntry(e.Value as string, Path.GetFileNameWithoutExtension(e.Value as string), TimeSpan.FromSeconds(-1));
                                    if (newMediaEntry != null && newMediaEntry.Trackname != null && newMediaEntry.IsAudioFile)
                                    {
                                        od = newMediaEntry;
                                    }
                                    break;
                                case TrackEventType.TempoChange:
                                    // Convert.ToSingle throws on text that is not a number.
                                    od = Convert.ToSingle(e.Value);
                                    break;
                                case TrackEventType.FXChange:
                                    // Reverse of the table in FillTrackEventList: the chosen
                                    // display text is turned back into its number, and any text
                                    // that matches none becomes 0.
                                    string s = (string)e.Value;
                                    if (s == Messages.GetString(160090))
                                    {
                                        od = 0;
                                    }
                                    else if (s == Messages.GetString(192206))
                                    {
                                        od = 1;
                                    }
                                    else if (s == Messages.GetString(55018))
                                    {
                                        od = 2;
                                    }
                                    else if (s == Messages.GetString(192218))
                                    {
                                        od = 3;
                                    }
                                    else if (s == Messages.GetString(192236))
                                    {
                                        od = 4;
                                    }
                                    else if (s == Messages.GetString(192244))
                                    {
                                        od = 5;
                                    }
                                    else if (s == Messages.GetString(192254))
                                    {
                                        od = 6;
                                    }
                                    else if (s == Messages.GetString(192270))
                                    {
                                        od = 7;
                                    }
                                    else if (s == Messages.GetString(192282))
                                    {
                                        od = 8;
                                    }
                                    else if (s == Messages.GetString(192294))
                                    {
                                        od = 9;
                                    }
                                    else
                                    {
                                        od = 0;
                                    }
                                    break;
                                case TrackEventType.ExecuteCommand:
                                    od = e.Value as string;
                                    break;
                                // PlaylistInsert and any other type keep the edited value
                                // unchanged.
                                default:
                                    break;
                            }
                            eee.Data = od;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Browse button of the track-insert cell editor: opens the shared file dialog pre-filled
        /// with the cell's current path and its folder, and on a valid audio file puts the path
        /// into the editor and closes it so the value is posted back to the tree.
        /// </summary>
        private void ArmmR_OpenLink(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            if (sender is DevExpress.XtraEditors.ButtonEdit button)
            {
                xP.Ga.MainForm.openFileDialog.Title = Messages.GetString(192308);
                xP.Ga.MainForm.openFileDialog.Filter = xP.Ga.SupportedFileFilter;
                xP.Ga.MainForm.openFileDialog.Multiselect = false;
                xP.Ga.MainForm.openFileDialog.FileName = button.EditValue as string;
                if (!string.IsNullOrEmpty(xP.Ga.MainForm.openFileDialog.FileName))
                {
                    // Path.GetDirectoryName is only called on a non-empty name, since it throws on
                    // an empty string.
                    xP.Ga.MainForm.openFileDialog.InitialDirectory = Path.GetDirectoryName(xP.Ga.MainForm.openFileDialog.FileName);
                }
                if (DialogResult.OK == xP.Ga.MainForm.openFileDialog.ShowDialog(this))
                {
                    MediaEntry newMediaEntry = new MediaEntry(xP.Ga.MainForm.openFileDialog.FileName, Path.GetFileNameWithoutExtension(xP.Ga.MainForm.openFileDialog.FileName), TimeSpan.FromSeconds(-1));
                    if (newMediaEntry != null && newMediaEntry.Trackname != null && newMediaEntry.IsAudioFile)
                    {
                        button.EditValue = newMediaEntry.Filename;
                        button.IsModified = true;
                        ArE.CloseEditor();
                    }
                }
            }
        }

        /// <summary>
        /// Browse button of the playlist-insert cell editor; unlike the file browser it does not
        /// set the dialog's title, filter or multiselect, and it accepts only files recognised as
        /// embedded playlists.
        /// </summary>
        private void ArmmR_OpenLink2(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            if (sender is DevExpress.XtraEditors.ButtonEdit button)
            {
                xP.Ga.MainForm.openPlaylistDialog.FileName = button.EditValue as string;
                if (!string.IsNullOrEmpty(xP.Ga.MainForm.openPlaylistDialog.FileName))
                {
                    xP.Ga.MainForm.openPlaylistDialog.InitialDirectory = Path.GetDirectoryName(xP.Ga.MainForm.openPlaylistDialog.FileName);
                }
                if (DialogResult.OK == xP.Ga.MainForm.openPlaylistDialog.ShowDialog(this))
                {
                    MediaEntry newMediaEntry = new MediaEntry(xP.Ga.MainForm.openPlaylistDialog.FileName, Path.GetFileNameWithoutExtension(xP.Ga.MainForm.openPlaylistDialog.FileName), TimeSpan.FromSeconds(-1));
                    if (newMediaEntry != null && newMediaEntry.IsEmbeddedPlaylist)
                    {
                        button.EditValue = newMediaEntry.Filename;
                        button.IsModified = true;
                        ArE.CloseEditor();
                    }
                }
            }
        }

        /// <summary>
        /// Opens the command builder for the command cell, seeded with the focused node's current
        /// Hrq value, but only for the editor button whose Tag equals the given Messages string.
        /// The accepted command replaces the memo text and the editor is closed.
        /// </summary>
        private void ArmmR_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            if (sender is DevExpress.XtraEditors.MemoExEdit memo)
            {
                if (e.Button.Tag as string == Messages.GetString(5966))
                {
                    using (ControlCommandBuilder ccd = new ControlCommandBuilder(ArE.FocusedNode.GetValue(Hrq) as string))
                    {
                        if (ccd.ShowDialog(this) == DialogResult.OK)
                        {
                            memo.EditValue = ccd.ControlCommandString;
                            memo.IsModified = true;
                            ArE.CloseEditor();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A right click on a row focuses that row and the clicked column, or qrO when no column
        /// was hit, so the context menu commands act on the clicked event rather than the previous
        /// focus.
        /// </summary>
        private void ArL_MouseDown(object sender, MouseEventArgs e)
        {
            var hit = ArE.CalcHitInfo(e.Location);
            if (e.Button == MouseButtons.Right && hit.Node != null)
            {
                ArE.Select();
                ArE.FocusedNode = hit.Node;
                if (hit.Column != null)
                {
                    ArE.FocusedColumn = hit.Column;
                }
                else
                {
                    ArE.FocusedColumn = qrO;
                }
            }
        }

        /// <summary>
        /// Shows the context menu yrZ at the screen mouse position on a right click anywhere except
        /// the area behind the columns.
        /// </summary>
        private void Ar_M_use_Down(object sender, MouseEventArgs e)
        {
            var hit = ArE.CalcHitInfo(e.Location);
            if (e.Button == MouseButtons.Right && hit.HitInfoType != DevExpress.XtraTreeList.HitInfoType.BehindColumn)
            {
                yrZ.ShowPopup(MousePosition);
            }
        }

        /// <summary>
        /// Shows help for this form, titled with its Text, and always cancels the close-up.
        /// </summary>
        private void IPFLPlayer_CloseUp(object sender, CancelEventArgs e)
        {
            HelpHelper.ShowHelp(this, Text);
            e.Cancel = true;
        }

        private void btnDoPFL_Click(object sender, EventArgs e)
        {
            pflplbInPoint();
        }

        /// <summary>
        /// Runs a pre-listen of qsc: first pauses and moves playback through
        /// StartCrossFadeAtThisPos with an empty time (position 0 outside embedded entries), then
        /// calls Di1 with cbLHk's state, then asks the main form to start the pre-listen with this
        /// form passed along.
        /// </summary>
        private void pflplbInPoint()
        {
            if (qsc != null)
            {
                StartCrossFadeAtThisPos(string.Empty);
                Di1(cbLHk.Checked);
                xP.Ga.MainForm.DoPFL(true, qsc, this, null);
            }
        }

        /// <summary>
        /// Constant true; there is no setting that turns the volume curve off.
        /// </summary>
        public bool UseVolumeCurve { get { return true; } }
    }
}
