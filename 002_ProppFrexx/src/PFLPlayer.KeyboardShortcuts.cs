/*
 * Handles the player window's mouse, keyboard, volume and help events, and its teardown. Focusing
 * a row in the event tree rebuilds a WaveFormHitTest marker in XeA. The volume and pan bars write
 * tLD and WLo, and ApplyVolumeAndPan then pushes both to channel skO and the caption cN4. The
 * output fader IXc and OutputVolume are kept in step in both directions. Most letter keys toggle a
 * marker, running its click handler with a synthetic left click when it is unset and clearing it
 * when it is set. Dispose stops playback before releasing owned resources and popup forms.
 */
namespace ProppFrexx
{
    using DevExpress.XtraBars;
    using DevExpress.XtraEditors;
    using DevExpress.XtraTreeList;
    using ProppFrexx.UI;
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Un4seen.Bass;

    public partial class PFLPlayer : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Right-clicking a row gives the tree keyboard focus and focuses that row and the column
        /// under the pointer before anything else reacts, so later handlers act on that row. Clicks
        /// on empty space or with other buttons change nothing.
        /// </summary>
        private void EventList_MouseDown(object sender, MouseEventArgs e)
        {
            TreeListHitInfo hitInfo = this.CNi.CalcHitInfo(e.Location);
            if ((e.Button == MouseButtons.Right) && (hitInfo.Node != null))
            {
                this.CNi.Select();
                this.CNi.FocusedNode = hitInfo.Node;
                // A hit outside any column falls back to XNJ, so the clicked row always gets a
                // focused column.
                if (hitInfo.Column != null)
                {
                    this.CNi.FocusedColumn = hitInfo.Column;
                }
                else
                {
                    this.CNi.FocusedColumn = this.XNJ;
                }
            }
        }

        /// <summary>
        /// Rebuilds the marker selection XeA for the newly focused event row. XeA is cleared first,
        /// so a row without an EventEntry tag, or one for which s4U returns null, leaves no stale
        /// marker from the previous row.
        /// </summary>
        private void EventList_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            this.XeA = null;
            if (e.Node != null)
            {
                EventEntry entry = e.Node.Tag as EventEntry;
                if (entry != null)
                {
                    // Event positions are held in seconds, but the marker works in bytes of
                    // channel okL, so the seconds are converted using that channel's format. For
                    // example, 2.0 s of 44.1 kHz 16-bit stereo gives 352800 bytes.
                    long position = Bass.BASS_ChannelSeconds2Bytes(this.okL, entry.Position);
                    if (this.s4U(position, PlayerHelper.TrackEventType2SyncEventType(entry.EventType)) != null)
                    {
                        // index stays 0 when ELB is null. Otherwise it is ELB's search result for
                        // the entry's position, and it goes to AQM together with the event type to
                        // build the hit object string.
                        int index = 0;
                        this.XeA = new WaveFormHitTest();
                        this.XeA.HitObjectType = WaveFormHitTest.WaveFormObjectType.Marker;
                        if (this.ELB != null)
                        {
                            index = this.ELB.SearchEventEntry(entry.Position);
                        }
                        string hitObject = this.AQM(index, entry.EventType, null);
                        this.XeA.HitObject = hitObject;
                        // Position and NewPosition start equal, so the marker begins with no
                        // displacement.
                        this.XeA.Position = position;
                        this.XeA.NewPosition = position;
                    }
                }
            }
        }

        /// <summary>
        /// Opens the event commands dialog over ELB and does nothing when ELB is null. While the
        /// FX2 popup is open the dialog is owned by fXW rather than by this form.
        /// </summary>
        private void EventCommands_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (this.ELB != null)
            {
                // The using block disposes the dialog however it closes.
                using (TrackEventCommands commands = new TrackEventCommands(this.ELB))
                {
                    if (DialogResult.OK == (!this.FX2.IsPopupOpen ? commands.ShowDialog(this) : commands.ShowDialog(this.fXW)))
                    {
                        if (xP.Ga.Config.AutoSaveEventDataTAG)
                        {
                            // The OR adds the metadata-save flag to pkz and keeps any flags
                            // already pending there. The flag is set only when the dialog returns
                            // OK and the auto-save option is on.
                            this.pkz |= SaveMetaDataType.SAVE_METADATA;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies OutputVolume into fader IXc and refreshes label oXF with the fader's dB reading.
        /// OutputVolumeFader_ValueChanged does the reverse, so both must format the label the same
        /// way.
        /// </summary>
        private void OutputVolume_Sync(object sender, EventArgs e)
        {
            this.IXc.ValueFloat = this.OutputVolume;
            this.oXF.Text = string.Format(AO.ON.bbQ(248518), this.IXc.ValueDB);
        }

        private void OutputVolumeFader_ValueChanged(object sender, AVFader.AVFaderValueEventArgs e)
        {
            this.OutputVolume = this.IXc.ValueFloat;
            this.oXF.Text = string.Format(AO.ON.bbQ(248518), this.IXc.ValueDB);
        }

        /// <summary>
        /// Toggles the fader between two levels with an animated move. Any value below 1.0 moves to
        /// the fader's Maximum; otherwise the fader drops to 12 dB under Maximum, which is about
        /// 0.251 when Maximum is 1.0.
        /// </summary>
        private void OutputVolume_Toggle(object sender, EventArgs e)
        {
            if (this.IXc.ValueFloat < 1f)
            {
                this.IXc.SmoothMove(this.IXc.Maximum, true);
            }
            else
            {
                this.IXc.SmoothMove(Utils.DBToLevel(-12.0, this.IXc.Maximum), true);
            }
        }

        /// <summary>
        /// Track bar values are integers scaled by 10000, so 7500 becomes a linear volume of 0.75.
        /// ApplyVolumeAndPan is passed 0, so the change is immediate.
        /// </summary>
        private void VolumeTrackBar_EditValueChanged(object sender, EventArgs e)
        {
            this.tLD = ((TrackBarControl) sender).Value / 10000f;
            this.ApplyVolumeAndPan(0);
        }

        /// <summary>
        /// Pan uses the same 10000 scale, so -10000 maps to -1.0, BASS's full-left pan.
        /// </summary>
        private void PanTrackBar_EditValueChanged(object sender, EventArgs e)
        {
            this.WLo = ((TrackBarControl) sender).Value / 10000f;
            this.ApplyVolumeAndPan(0);
        }

        /// <summary>
        /// Toggles volume between full and silent: any level below 1.0, for example 0.4, goes to
        /// 1.0, and 1.0 goes to 0. It acts only when no mouse button is held and a bar editor is
        /// active. The scaled value is written to both that editor and TNh so they show the same
        /// setting.
        /// </summary>
        private void Volume_ItemClick(object sender, ItemClickEventArgs e)
        {
            if ((Control.MouseButtons == MouseButtons.None) && (this.jET.ActiveEditor != null))
            {
                if (this.tLD < 1f)
                {
                    this.tLD = 1f;
                }
                else
                {
                    this.tLD = 0f;
                }
                this.jET.ActiveEditor.EditValue = this.TNh.EditValue = (int) (this.tLD * 10000f);
                this.ApplyVolumeAndPan(0);
            }
        }

        /// <summary>
        /// Returns pan to centre: WLo ends at 0 whether it was off-centre or already 0. The scaled
        /// value is then written to the active editor and mNR before the settings are reapplied.
        /// </summary>
        private void Pan_ItemClick(object sender, ItemClickEventArgs e)
        {
            if ((Control.MouseButtons == MouseButtons.None) && (this.jET.ActiveEditor != null))
            {
                if (this.WLo != 0f)
                {
                    this.WLo = 0f;
                }
                this.jET.ActiveEditor.EditValue = this.mNR.EditValue = (int) (this.WLo * 10000f);
                this.ApplyVolumeAndPan(0);
            }
        }

        /// <summary>
        /// Pushes tLD and WLo to channel skO and updates the caption. When fLK is set, volume
        /// slides to 0 instead of tLD and tLD itself is left untouched, so the level comes back the
        /// next time this runs with fLK cleared. duration is the slide time in milliseconds; the
        /// callers here pass 0.
        /// </summary>
        private void ApplyVolumeAndPan(int duration)
        {
            if (this.fLK)
            {
                Bass.BASS_ChannelSlideAttribute(this.skO, BASSAttribute.BASS_ATTRIB_VOL, 0f, duration);
            }
            else
            {
                Bass.BASS_ChannelSlideAttribute(this.skO, BASSAttribute.BASS_ATTRIB_VOL, this.tLD, duration);
            }
            // Pan is set directly rather than slid, so it changes at once whatever duration is.
            Bass.BASS_ChannelSetAttribute(this.skO, BASSAttribute.BASS_ATTRIB_PAN, this.WLo);
            // A level of 0 has no finite logarithm, so it is shown as -99 dB. Any other level is
            // converted normally; for example, 0.5 gives about -6.02 dB.
            double volumeDB = (this.tLD == 0f) ? -99.0 : Utils.LevelToDB((double) this.tLD, 1.0);
            // Exact centre and both extremes each get their own text from bbQ. Any other pan value
            // is formatted as a number using a format string from bbQ.
            string pan = (this.WLo == 0f) ? AO.ON.bbQ(247020) : ((this.WLo == -1f) ? AO.ON.bbQ(247008) : ((this.WLo == 1f) ? AO.ON.bbQ(246994) : this.WLo.ToString(AO.ON.bbQ(227062))));
            this.cN4.Caption = string.Format(AO.ON.bbQ(246962), volumeDB, pan);
        }

        /// <summary>
        /// Keyboard shortcuts, ignored entirely while the LOi or SNO editor is in edit mode, so
        /// typing in a cell is not taken as a command. e.Handled is set for the combinations that
        /// run an action, except the Shift+Space and Shift+Delete cases.
        /// </summary>
        private void PFLPlayer_KeyDown(object sender, KeyEventArgs e)
        {
            if (!this.LOi.IsEditorActive && !this.SNO.IsEditorActive)
            {
                switch (e.KeyCode)
                {
                    case Keys.I:
                        if ((!e.Shift && !e.Control) && !e.Alt)
                        {
                            if (!this.IsCueInPositionSet)
                            {
                                this.m4V(this.Deq, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                            }
                            else
                            {
                                this.CueInPositionClear();
                            }
                            e.Handled = true;
                        }
                        return;

                    case Keys.O:
                        if ((!e.Shift && !e.Control) && !e.Alt)
                        {
                            if (!this.IsCueOutPositionSet)
                            {
                                this.m4X(this.Oew, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                            }
                            else
                            {
                                this.CueOutPositionClear();
                            }
                            e.Handled = true;
                        }
                        return;

                    case Keys.L:
                        if ((!e.Shift && !e.Control) && !e.Alt)
                        {
                            if (!this.IsFullLevelPositionSet)
                            {
                                this.i4p(this.dEA, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                            }
                            else
                            {
                                this.FullLevelPositionClear();
                            }
                            e.Handled = true;
                        }
                        return;

                    // R clears two markers: when a ramp is set, the second ramp is cleared and
                    // then the first.
                    case Keys.R:
                        if ((!e.Shift && !e.Control) && !e.Alt)
                        {
                            if (this.IsRampPositionSet)
                            {
                                this.Ramp2PositionClear();
                                this.RampPositionClear();
                            }
                            else
                            {
                                this.a4a(this.BeY, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                            }
                            e.Handled = true;
                            return;
                        }
                        // Ctrl+Alt+R runs ENo's click instead of touching markers.
                        if ((!e.Shift && e.Control) && e.Alt)
                        {
                            this.ENo.PerformClick();
                            e.Handled = true;
                        }
                        return;

                    // Ctrl+Alt+T is tested before plain T and runs DO6's click; plain T toggles
                    // the outro marker.
                    case Keys.T:
                        if ((!e.Shift && e.Control) && e.Alt)
                        {
                            this.DO6.PerformClick();
                            e.Handled = true;
                            return;
                        }
                        if ((!e.Shift && !e.Control) && !e.Alt)
                        {
                            if (!this.IsOutroPositionSet)
                            {
                                this.h4k(this.eeP, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                            }
                            else
                            {
                                this.OutroPositionClear();
                            }
                            e.Handled = true;
                        }
                        return;

                    // S, and C and E below, have no clear branch: each plain press just runs the
                    // handler with a left click.
                    case Keys.S:
                        if ((!e.Shift && !e.Control) && !e.Alt)
                        {
                            this.A4Y(this.heM, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                            e.Handled = true;
                        }
                        return;

                    case Keys.F:
                        if ((!e.Shift && !e.Control) && !e.Alt)
                        {
                            if (!this.IsFadeOutPositionSet)
                            {
                                this.S4e(this.oev, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                            }
                            else
                            {
                                this.FadeOutPositionClear();
                            }
                            e.Handled = true;
                        }
                        return;

                    case Keys.N:
                        if ((!e.Shift && !e.Control) && !e.Alt)
                        {
                            if (!this.IsNextPositionSet)
                            {
                                this.A4O(this.oe1, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                            }
                            else
                            {
                                this.NextPositionClear();
                            }
                            e.Handled = true;
                        }
                        return;

                    // Space while cueing runs P45 on Sex and pauses playback. In the two vinyl
                    // tempo modes it also moves the position back to the current cue point. When
                    // not cueing, Space runs Q4F with a left click.
                    case Keys.Space:
                        if ((!e.Shift && !e.Control) && !e.Alt)
                        {
                            if (this.IsCurrentlyCueing)
                            {
                                this.P45(this.Sex);
                                this.Pause();
                                if ((this.TempoMode == TempoModeType.Vinyl33) || (this.TempoMode == TempoModeType.Vinyl45))
                                {
                                    this.TrackPosition = this.CuePointCurrent;
                                }
                            }
                            else
                            {
                                this.Q4F(this.vNY, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                            }
                            e.Handled = true;
                            return;
                        }
                        // Shift+Space, with or without Control, runs P4c with a right click but
                        // leaves e.Handled false, so the key still reaches later handlers.
                        if (e.Shift && !e.Alt)
                        {
                            this.P4c(this.dOs, new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0));
                        }
                        return;

                    // Shift+Alt+Delete runs fNM's click. Shift+Delete without Alt runs the same
                    // right-click P4c action as Shift+Space, again without marking the key
                    // handled.
                    case Keys.Delete:
                        if ((e.Shift && !e.Control) && e.Alt)
                        {
                            this.fNM.PerformClick();
                            e.Handled = true;
                            return;
                        }
                        if (e.Shift && !e.Alt)
                        {
                            this.P4c(this.dOs, new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0));
                        }
                        return;

                    // P maps four combinations: Shift sends P4c a right click, plain P sends it a
                    // left click, Ctrl+Alt runs GOf and Shift+Alt runs gOU. Ctrl+P, Shift+Ctrl+P
                    // and Shift+Ctrl+Alt+P match none of these tests and do nothing.
                    case Keys.P:
                        if ((e.Shift && !e.Control) && !e.Alt)
                        {
                            this.P4c(this.dOs, new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0));
                            e.Handled = true;
                            return;
                        }
                        if ((!e.Shift && !e.Control) && !e.Alt)
                        {
                            this.P4c(this.dOs, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                            e.Handled = true;
                            return;
                        }
                        if ((!e.Shift && e.Control) && e.Alt)
                        {
                            this.GOf.PerformClick();
                            e.Handled = true;
                            return;
                        }
                        if ((e.Shift && !e.Control) && e.Alt)
                        {
                            this.gOU.PerformClick();
                            e.Handled = true;
                        }
                        return;

                    case Keys.C:
                        if ((!e.Shift && !e.Control) && !e.Alt)
                        {
                            this.I40(this.KO5, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                            e.Handled = true;
                        }
                        return;

                    // G and B respond only to Ctrl+Alt, running FNd's and WEo's clicks.
                    case Keys.G:
                        if ((!e.Shift && e.Control) && e.Alt)
                        {
                            this.FNd.PerformClick();
                            e.Handled = true;
                        }
                        return;

                    case Keys.E:
                        if ((!e.Shift && !e.Control) && !e.Alt)
                        {
                            this.A4P(this.FeZ, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                            e.Handled = true;
                        }
                        return;

                    case Keys.B:
                        if ((!e.Shift && e.Control) && e.Alt)
                        {
                            this.WEo.PerformClick();
                            e.Handled = true;
                        }
                        return;

                    default:
                        return;
                }
            }
        }

        /// <summary>
        /// Hides UX4 only until the next resize, because OnPlayerResize recomputes its visibility.
        /// </summary>
        private void HidePicture_Click(object sender, EventArgs e)
        {
            this.UX4.Visible = false;
        }

        /// <summary>
        /// Runs eac, then shows UX4 only if the form is wider than its minimum width plus UX4's
        /// width plus 2 pixels. For example, a 600-pixel minimum and a 120-pixel UX4 need a width
        /// of at least 723.
        /// </summary>
        internal void OnPlayerResize(object sender, EventArgs e)
        {
            this.eac();
            this.UX4.Visible = base.Width > (this.MinimumSize.Width + this.UX4.Width) + 2;
        }

        /// <summary>
        /// Opens help for the form's current title and cancels the event, which stops Windows Forms
        /// from entering its question-mark help mode.
        /// </summary>
        private void PFLPlayer_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            HelpHelper.ShowHelp(this, this.Text);
            e.Cancel = true;
        }

        /// <summary>
        /// With disposing set, playback is stopped and uat runs before owned objects are released.
        /// The try block swallows any exception, so a failure partway skips the rest of that block
        /// but still turns off AllowDrop and disposes yeV.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    this.PFLStop(true);
                    this.uat();
                    // Only the first five slots of iL7 are walked; each non-null entry is disposed
                    // and nulled.
                    if (this.iL7 != null)
                    {
                        for (int i = 0; i < 5; i++)
                        {
                            if (this.iL7[i] != null)
                            {
                                this.iL7[i].Dispose();
                                this.iL7[i] = null;
                            }
                        }
                    }
                    // Each field is nulled after disposal, even when it was already null, so later
                    // code never finds a disposed instance there.
                    if (this.vLA != null)
                    {
                        this.vLA.Dispose();
                    }
                    this.vLA = null;
                    if (this.GLI != null)
                    {
                        this.GLI.Dispose();
                    }
                    this.GLI = null;
                    if (this.be3 != null)
                    {
                        this.be3.Dispose();
                    }
                    this.be3 = null;
                    if (this.GLO != null)
                    {
                        this.GLO.Dispose();
                    }
                    this.GLO = null;
                    // Clears MainForm's nPv reference when a main form exists.
                    if (xP.Ga.MainForm != null)
                    {
                        xP.Ga.MainForm.nPv = null;
                    }
                }
                catch
                {
                }
                this.kND.AllowDrop = false;
                if (this.yeV != null)
                {
                    this.yeV.Dispose();
                }
            }
            // The six forms below are disposed after the base call and outside the disposing
            // check, so they are released whatever disposing is. The IsDisposed test skips any
            // that are already released.
            base.Dispose(disposing);
            if ((this.fXW != null) && !this.fXW.IsDisposed)
            {
                this.fXW.Dispose();
            }
            if ((this.pXB != null) && !this.pXB.IsDisposed)
            {
                this.pXB.Dispose();
            }
            if ((this.xXy != null) && !this.xXy.IsDisposed)
            {
                this.xXy.Dispose();
            }
            if ((this.jXt != null) && !this.jXt.IsDisposed)
            {
                this.jXt.Dispose();
            }
            if ((this.fX5 != null) && !this.fX5.IsDisposed)
            {
                this.fX5.Dispose();
            }
            if ((this.cXK != null) && !this.cXK.IsDisposed)
            {
                this.cXK.Dispose();
            }
        }
    }
}
