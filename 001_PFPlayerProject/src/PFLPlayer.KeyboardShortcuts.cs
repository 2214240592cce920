/*
 * Turns keystrokes on the player form into the same actions its buttons and menu items perform,
 * lays out the overview picture, logs and reports unhandled exceptions, opens the options dialog,
 * and fills the metadata editors from a media entry. OnKeyDown does nothing while an editor or
 * certain buttons hold focus; otherwise it matches the key and its exact modifier set to a
 * handler, often by passing that handler a synthetic MouseEventArgs. Keys it marks handled never
 * reach base.OnKeyDown. ReportException appends a report to a log file before it shows a modal
 * error dialog, and the dialog's result decides whether the application exits. LoadEntry writes
 * every field from the entry and its tags, then enables or disables groups of editors by entry
 * type and clears the pending-change state.
 */
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Persistent;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
#region # using *.*
using ProppFrexx.UI;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Un4seen.Bass;
#endregion
namespace ProppFrexx
{
    public partial class PFLPlayer : XtraForm
    {
        /// <summary>
        /// Runs only if no earlier handler has set Handled. Most recognized combinations set
        /// Handled themselves, which stops the key at the final check instead of passing it to
        /// base.OnKeyDown.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (!e.Handled)
            {
                // Returns at once, without calling base.OnKeyDown, while one of these editors is
                // in edit mode or focus sits inside the tabs or one of these buttons. Typing
                // letters into a field therefore never fires the single-letter shortcuts.
                if (((BaseEdit)sourceCombo).IsEditorActive || ((BaseEdit)fileNameText).IsEditorActive
                    || ((Control)mainTabs).ContainsFocus || ((Control)addFolderButton).ContainsFocus || ((Control)ClearButton).ContainsFocus
                    || ((Control)openFileButton).ContainsFocus || ((Control)dropButton).ContainsFocus || ((BaseEdit)modeImageCombo).IsEditorActive)
                {
                    return;
                }

                // Modifier tests are exact. "!e.Shift && !e.Control && !e.Alt" matches only the
                // bare key, so Ctrl+C does not reach the C action, and a combination with no
                // branch falls through to base.OnKeyDown.
                switch (e.KeyCode)
                {
                    case Keys.Space:
                        {
                            // Bare Space means one of two things: during cueing it commits the cue
                            // and pauses, and at any other time it invokes the pause handler.
                            if (!e.Shift && !e.Control && !e.Alt)
                            {
                                if (IsCurrentlyCueing)
                                {
                                    // The cue position is set from cueCursor before Pause runs.
                                    // The vinyl tempo branch then reads CuePointCurrent, the value
                                    // this call has just updated.
                                    SetCuePosition(cueCursor);
                                    Pause();
                                    // Only in the two vinyl tempo modes is the track position
                                    // moved back to the current cue point after the pause.
                                    if (TempoMode == TempoModeType.Vinyl33 || TempoMode == TempoModeType.Vinyl45)
                                    {
                                        TrackPosition = CuePointCurrent;
                                    }
                                }
                                else
                                {
                                    // Passes a synthetic left-button single click at (0,0) with
                                    // zero wheel delta, so the handler takes its left-click path.
                                    glassButtonPAUSE_MouseDown((object)glassLoopButton, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                                }
                                e.Handled = true;
                            }
                            else if (e.Shift && !e.Alt)
                            {
                                // Shift+Space, with or without Ctrl, passes a right-button click
                                // to the play handler. Handled stays false here, so base.OnKeyDown
                                // still receives the key.
                                glassButtonPLAY_MouseDown((object)glassPlayButton, new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0));
                            }

                            break;
                        }
                    case Keys.Delete:
                        {
                            // Shift+Alt+Delete without Ctrl fires analyzeItem. This test must come
                            // before the looser Shift test below, which would also match it.
                            if (e.Shift && !e.Control && e.Alt)
                            {
                                ((BarItem)analyzeItem).PerformClick();
                                e.Handled = true;
                            }
                            else if (e.Shift && !e.Alt)
                            {
                                // Shift+Delete without Alt goes to the same right-click play path
                                // as Shift+Space and also leaves Handled false.
                                glassButtonPLAY_MouseDown((object)glassPlayButton, new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0));
                            }

                            break;
                        }
                    case Keys.B:
                        {
                            // The guard breaks out unless the combination is exactly Ctrl+Alt+B
                            // with no Shift.
                            if (e.Shift || !e.Control || !e.Alt)
                            {
                                break;
                            }
                            ((BarItem)ctrlAltBItem).PerformClick();
                            e.Handled = true;
                            break;
                        }
                    case Keys.C:
                        {
                            if (!e.Shift && !e.Control && !e.Alt)
                            {
                                // Bare C passes a left click to the CUE handler, using cueButton2
                                // as the sender.
                                glassButtonCUE_MouseDown((object)cueButton2, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                                e.Handled = true;
                            }

                            break;
                        }
                    case Keys.E:
                        {
                            if (!e.Shift && !e.Control && !e.Alt)
                            {
                                // Bare E passes cueButton2's neighbour ejectButton2 as the sender
                                // to OnLoopBackMouseUp.
                                OnLoopBackMouseUp((object)ejectButton2, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                                e.Handled = true;
                            }

                            break;
                        }
                    case Keys.F:
                        {
                            if (!e.Shift && !e.Control && !e.Alt)
                            {
                                // Toggle pattern: if the marker is already set, the key clears it,
                                // and if not, it runs the handler that sets it. I, L, N, O and
                                // bare T follow the same pattern with their own markers.
                                if (IsFadeOutPositionSet)
                                {
                                    FadeOutPositionClear();
                                }
                                else
                                {
                                    simpleButtonSetFadeOut_MouseDown((object)ejectButton, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                                }

                                e.Handled = true;
                            }

                            break;
                        }
                    case Keys.G:
                        {
                            // Acts only on exactly Ctrl+Alt+G, which clicks exportLogButton.
                            if (e.Shift || !e.Control || !e.Alt)
                            {
                                break;
                            }
                            ((BaseButton)exportLogButton).PerformClick();
                            e.Handled = true;
                            break;
                        }
                    case Keys.I:
                        {
                            if (!e.Shift && !e.Control && !e.Alt)
                            {
                                if (IsCueInPositionSet)
                                {
                                    CueInPositionClear();
                                }
                                else
                                {
                                    simpleButtonSetCueIn_MouseDown((object)cueInButton, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                                }

                                e.Handled = true;
                            }

                            break;
                        }
                    case Keys.L:
                        {
                            if (!e.Shift && !e.Control && !e.Alt)
                            {
                                // Bare L toggles the full-level marker.
                                if (IsFullLevelPositionSet)
                                {
                                    FullLevelPositionClear();
                                }
                                else
                                {
                                    simpleButtonSetFullLevel_MouseDown((object)fullLevelButton, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                                }
                                e.Handled = true;
                            }
                            break;
                        }
                    case Keys.N:
                        {
                            if (!e.Shift && !e.Control && !e.Alt)
                            {
                                // Bare N toggles the next marker, using cueButton as the sender.
                                if (IsNextPositionSet)
                                {
                                    NextPositionClear();
                                }
                                else
                                {
                                    simpleButtonSetNext_MouseDown((object)cueButton, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                                }

                                e.Handled = true;
                            }

                            break;
                        }
                    case Keys.O:
                        {
                            if (!e.Shift && !e.Control && !e.Alt)
                            {
                                // Bare O toggles the cue-out marker.
                                if (IsCueOutPositionSet)
                                {
                                    CueOutPositionClear();
                                }
                                else
                                {
                                    simpleButtonSetCueOut_MouseDown((object)cueOutButton, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                                }

                                e.Handled = true;
                            }

                            break;
                        }
                    case Keys.P:
                        {
                            // The four P combinations do not overlap. Shift+P is a right click on
                            // play, bare P a left click, Ctrl+Alt+P fires ctrlAltPItem, and
                            // Shift+Alt+P fires altShiftPItem.
                            if (e.Shift && !e.Control && !e.Alt)
                            {
                                glassButtonPLAY_MouseDown((object)glassPlayButton, new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0));
                                e.Handled = true;
                            }
                            else if (!e.Shift && !e.Control && !e.Alt)
                            {
                                glassButtonPLAY_MouseDown((object)glassPlayButton, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                                e.Handled = true;
                            }
                            else if (!e.Shift && e.Control && e.Alt)
                            {
                                ((BarItem)ctrlAltPItem).PerformClick();
                                e.Handled = true;
                            }
                            else if (e.Shift && !e.Control && e.Alt)
                            {
                                ((BarItem)altShiftPItem).PerformClick();
                                e.Handled = true;
                            }

                            break;
                        }
                    case Keys.R:
                        {
                            if (!e.Shift && !e.Control && !e.Alt)
                            {
                                // When the ramp marker is set, bare R clears both Ramp2 and Ramp.
                                // Ctrl+Alt+R clicks EditTagsButton instead.
                                if (IsRampPositionSet)
                                {
                                    Ramp2PositionClear();
                                    RampPositionClear();
                                }
                                else
                                {
                                    simpleButtonSetRamp_MouseDown((object)pauseButton, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                                }

                                e.Handled = true;
                            }
                            else if (!e.Shift && e.Control && e.Alt)
                            {
                                ((BarItem)EditTagsButton).PerformClick();
                                e.Handled = true;
                            }

                            break;
                        }
                    case Keys.S:
                        {
                            if (!e.Shift && !e.Control && !e.Alt)
                            {
                                // Bare S passes nextButton as the sender to OnBackToStartMouseUp.
                                OnBackToStartMouseUp((object)nextButton, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                                e.Handled = true;
                            }

                            break;
                        }
                    case Keys.T:
                        {
                            // Ctrl+Alt+T fires copyItem. Bare T toggles the outro marker.
                            if (!e.Shift && e.Control && e.Alt)
                            {
                                ((BarItem)copyItem).PerformClick();
                                e.Handled = true;
                            }
                            else if (!e.Shift && !e.Control && !e.Alt)
                            {
                                if (IsOutroPositionSet)
                                {
                                    OutroPositionClear();
                                }
                                else
                                {
                                    simpleButtonSetOutro_MouseDown((object)outroButton, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                                }

                                e.Handled = true;
                            }

                            break;
                        }
                    // F11 is matched whatever modifiers are held. Handled is set before PFLStop
                    // runs.
                    case Keys.F11:
                        {
                            e.Handled = true;
                            PFLStop();
                            break;
                        }
                }
            }

            // Keys that no branch handled, including Shift+Space and Shift+Delete, continue to the
            // base class.
            if (!e.Handled)
            {
                base.OnKeyDown(e);
            }
        }

        /// <summary>
        /// Event handler with the standard signature that only hides the preview picture. The
        /// picture is shown again by PositionOverviewPicture.
        /// </summary>
        private void HideOverviewPicture(object sender, EventArgs e)
        {
            ((Control)PicturePreview).Visible = false;
        }

        /// <summary>
        /// Redraws the wave background and then places the preview picture again. Calling this also
        /// makes the picture visible.
        /// </summary>
        internal void OnOverviewResized(object sender, EventArgs e)
        {
            RenderWaveBackground();
            PositionOverviewPicture();
        }

        /// <summary>
        /// Shows help for the form's current caption and cancels the event, so the default help
        /// behaviour does not run as well.
        /// </summary>
        private void OnHelpRequested(object sender, CancelEventArgs e)
        {
            HelpHelper.ShowHelp(this, Text);
            e.Cancel = true;
        }

        /// <summary>
        /// Picks a large or small layout by form width. With a MinimumSize.Width of 600, the form
        /// must be wider than 768 for the 166×166 picture, placed 6 px below the progress bar with
        /// its right edge on the bar's right edge. Otherwise a 100×100 picture goes below discEdit,
        /// shifted by mainTabs' offset. Either way it ends visible and on top.
        /// </summary>
        private void PositionOverviewPicture()
        {
            if (base.Width > MinimumSize.Width + 166 + 2)
            {
                ((Control)PicturePreview).Location = new Point(((Control)progressBar).Left + ((Control)progressBar).Width - 166, ((Control)progressBar).Top + ((Control)progressBar).Height + 6);
                ((Control)PicturePreview).Size = new Size(166, 166);
            }
            else
            {
                ((Control)PicturePreview).Location = new Point(((Control)discEdit).Right - 100 + ((Control)mainTabs).Left + 2, ((Control)discEdit).Bottom + 3 + ((Control)mainTabs).Top);
                ((Control)PicturePreview).Size = new Size(100, 100);
            }

            ((Control)PicturePreview).Visible = true;
            ((Control)PicturePreview).BringToFront();
        }

        /// <summary>
        /// Adapter for the unhandled-exception event signature. ExceptionObject is not always an
        /// Exception, and in that case the as-cast passes null to ReportException.
        /// </summary>
        internal static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            ReportException(e.ExceptionObject as Exception);
        }

        /// <summary>
        /// Adapter for the UI thread exception event signature that forwards the exception
        /// unchanged.
        /// </summary>
        internal static void OnThreadException(object sender, ThreadExceptionEventArgs e)
        {
            ReportException(e.Exception);
        }

        /// <summary>
        /// ExitCode is set to 1 before anything else, so it stays 1 if the process dies while
        /// reporting. Writing the log is wrapped in an empty catch so that a failure to write still
        /// leaves the error dialog to be shown.
        /// </summary>
        internal static void ReportException(Exception exception)
        {
            Environment.ExitCode = 1;
            try
            {
                // The file is opened in append mode under the user root directory, so each report
                // adds to the reports already in it.
                using (TextWriter writer = new StreamWriter(Path.Combine(AppUserRootDirectory, Localization.StringTable.J2s(67026)), append: true))
                {
                    // Walks the exception chain from the outermost exception inward, writing one
                    // block per level until InnerException is null. With a null exception only the
                    // header and footer are written.
                    Exception current = exception;
                    writer.WriteLine(Localization.StringTable.J2s(67048), DateTime.Now, Application.ProductVersion);
                    writer.WriteLine(Localization.StringTable.J2s(67074));
                    while (current != null)
                    {
                        writer.WriteLine(Localization.StringTable.J2s(67176), current.Message);
                        writer.WriteLine(Localization.StringTable.J2s(67216), current.GetType());
                        // TargetSite may be null. The null-conditional yields null, and string
                        // concatenation treats that as empty, so this line never throws for that
                        // reason.
                        writer.WriteLine(Localization.StringTable.J2s(67250), current.Source + Localization.StringTable.J2s(17108) + current.TargetSite?.ToString());
                        if (current.HelpLink != null)
                        {
                            writer.WriteLine(Localization.StringTable.J2s(67288), current.HelpLink);
                        }

                        if (current.InnerException != null)
                        {
                            // Records the inner exception's message here as well; the next pass of
                            // the loop then writes that inner exception's full block.
                            writer.WriteLine(Localization.StringTable.J2s(67322), current.InnerException.Message);
                        }

                        writer.WriteLine(Localization.StringTable.J2s(17200) + Environment.NewLine + current.StackTrace + Environment.NewLine);
                        current = current.InnerException;
                    }

                    writer.WriteLine(Environment.NewLine + Localization.StringTable.J2s(17284) + Environment.NewLine);
                    writer.Flush();
                    writer.Close();
                }
            }
            catch
            {
            }

            // The dialog is shown even when logging failed. Abort exits the application; any other
            // result lets the process go on and sets ExitCode to -1.
            using (ErrorDialog dialog = new ErrorDialog(exception))
            {
                if (dialog.ShowDialog() == DialogResult.Abort)
                {
                    Application.Exit();
                }
                else
                {
                    Environment.ExitCode = -1;
                }
            }
        }

        /// <summary>
        /// Shows the options dialog modally, owned by this form. Only OK applies the settings;
        /// DoEvents first processes pending messages from the dialog's closing before UpdateConfig
        /// runs.
        /// </summary>
        private void OpenOptionsDialog(object sender, EventArgs e)
        {
            using (OptionDialog dialog = new OptionDialog())
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    Application.DoEvents();
                    UpdateConfig();
                }
            }
        }

        /// <summary>
        /// Ignores a null or non-audio entry and leaves the form unchanged. currentMedia is
        /// assigned before PrepareTrack runs, and SuspendLayout is paired with the ResumeLayout at
        /// the end of the method.
        /// </summary>
        internal void LoadEntry(MediaEntry entry, bool prepare = true)
        {
            if (entry == null || !entry.IsAudioFile)
            {
                return;
            }
            currentMedia = entry;
            PrepareTrack(prepare);
            SuspendLayout();
            ResetFilters(null, EventArgs.Empty);
            ((Control)fileNameText).Text = entry.Filename;
            ((Control)fileNameText).Enabled = entry.IsAudioFile;
            // Tags are read here only when they are missing or hold no native tags.
            if (entry.TAGs == null || entry.TAGs.NativeTagsCount == 0)
            {
                if (entry.IsAudioFile)
                {
                    entry.GetTagInfo(true, 0);
                }
            }

            // Whenever tags exist, the status text first shows channel type and tag type. The
            // later check may replace it for URLs and embedded types.
            if (entry.TAGs != null)
            {
                ((Control)statusLabel).Text = string.Format(Localization.StringTable.J2s(67366), Utils.BASSChannelTypeToString(entry.TAGs.channelinfo.ctype), Utils.BASSTagTypeToString(entry.TAGs.tagType));
                FileInfo fileInfo = null;
                try
                {
                    // The FileInfo constructor does not throw for a missing file, but reading
                    // Length does, and the catch then shows fallback text. Values with no meaning
                    // are shown as NaN: track gain below -60, negative peak, Tempo 0 and Gain
                    // exactly 1. Gain 0.5 would show as about -6.02 dB.
                    fileInfo = new FileInfo(entry.TAGs.filename);
                    ((Control)copyrightLabel).Text = string.Format(Localization.StringTable.J2s(67412), Utils.BASSChannelTypeToString(entry.TAGs.channelinfo.ctype), entry.TAGs.bitrate, entry.TAGs.channelinfo.freq, Utils.ChannelNumberToString(entry.TAGs.channelinfo.chans), PlayerHelper.Duration2String(entry.Duration), (fileInfo == null) ? (-1L) : fileInfo.Length, (fileInfo == null) ? DateTime.Now : fileInfo.CreationTime, (fileInfo == null) ? DateTime.Now : fileInfo.LastWriteTime, (entry.TAGs.replaygain_track_gain >= -60f) ? entry.TAGs.replaygain_track_gain : float.NaN, (entry.TAGs.replaygain_track_peak >= 0f) ? Utils.LevelToDB(entry.TAGs.replaygain_track_peak, 1.0) : double.NaN, (entry.Tempo != 0f) ? entry.Tempo : float.NaN, (entry.Gain != 1f) ? Utils.LevelToDB(entry.Gain, 1.0) : double.NaN);
                }
                catch
                {
                    ((Control)copyrightLabel).Text = Localization.StringTable.J2s(67990);
                }
            }

            ((Control)commentEdit).Text = entry.Title;
            ((Control)artistText).Text = entry.Artist;
            ((Control)albumText).Text = entry.Album;
            ((BaseEdit)GenreTokens).EditValue = entry.Genre;
            ((BaseEdit)GroupingTokens).EditValue = entry.Grouping;
            // The rating text is turned into an index, and that index selects the genreCombo item.
            genreCombo.SelectedIndex = RatingTextToIndex(entry.Rating);
            ((BaseEdit)MoodTokens).EditValue = entry.Mood;
            ((Control)isrcText).Text = entry.ISRC;
            ((Control)trackEdit).Text = entry.Year;
            // BPM is written only when it is at least 1. Otherwise bpmText keeps whatever text it
            // already held.
            if (entry.BPM >= 1f)
            {
                ((Control)bpmText).Text = entry.BPM.ToString(Localization.StringTable.J2s(8648));
            }

            ((Control)logMemo).Text = entry.ModeratorText;
            ((BaseEdit)entryTypeCombo).EditValue = (int)entry.EntryType;
            featureCheckedCombo.SetEditValue(entry.Options);
            ((Control)trackText).Enabled = true;
            ((Control)discEdit).Enabled = true;
            ((Control)commentMemo).Enabled = true;
            ((Control)composerText).Enabled = true;
            ((Control)albumEdit).Enabled = true;
            ((Control)publisherText).Enabled = true;
            ((Control)copyrightText).Enabled = true;
            ((Control)encodedByText).Enabled = true;
            ((Control)StyleTokens).Enabled = true;
            ((Control)EnergyTokens).Enabled = true;
            ((Control)SaveButton).Enabled = true;
            ((Control)entryTypeCombo).Enabled = true;
            ((Control)featureCheckedCombo).Enabled = true;
            // The duration is shown as a time of day after midnight today, so 215.5 s shows as
            // 00:03:35.5. A duration of 24 hours or more rolls over into the next day. The field
            // is made read-only.
            cueTimeEdit.Time = DateTime.Today.AddSeconds(entry.Duration.TotalSeconds);
            cueTimeEdit.Properties.ReadOnly = true;
            // The linear gain is shown in decibels, so a gain of 1 shows as 0 dB.
            VolumeSpin.Value = (decimal)Utils.LevelToDB(entry.Gain, 1.0);
            ((Control)VolumeSpin).Enabled = true;
            frameSpin.Value = (decimal)entry.Tempo;
            ((Control)frameSpin).Enabled = true;
            ((Control)ResetButton).Enabled = true;
            ((BarItem)barItem).Enabled = true;
            historyTab.PageVisible = true;
            extrasTab.PageVisible = true;
            ((BaseEdit)encodingCombo).EditValue = entry.TrackStartIndicator.ToString();
            ((BaseEdit)sourceCombo).EditValue = entry.TrackEndIndicator.ToString();
            ((BaseEdit)qualitySpin).EditValue = entry.TempoStart;
            ((BaseEdit)bitrateSpin).EditValue = entry.TempoEnd;
            // Effective duration and playtime use the same midnight-plus-seconds display as the
            // total duration.
            effectiveDurationEdit.Time = DateTime.Today.AddSeconds(entry.EffectiveDuration.TotalSeconds);
            playtimeEdit.Time = DateTime.Today.AddSeconds(entry.EffectivePlaytime.TotalSeconds);
            // A replay gain of 0 or less shows as 0 and is locked. A positive value is shown in dB
            // and can be edited.
            if (entry.ReplayGain <= 0f)
            {
                replayGainSpin.Value = 0.0m;
                replayGainSpin.Properties.ReadOnly = true;
            }
            else
            {
                replayGainSpin.Value = (decimal)Utils.LevelToDB(entry.ReplayGain, 1.0);
                replayGainSpin.Properties.ReadOnly = false;
            }

            // The peak is converted the same way, but its editability is never changed here.
            if (entry.ReplayGainPeak <= 0f)
            {
                gapSpin.Value = 0.0m;
            }
            else
            {
                gapSpin.Value = (decimal)Utils.LevelToDB(entry.ReplayGainPeak, 1.0);
            }

            // Copies the tag fields into the extra editors and loads the restriction settings from
            // the tags. This is skipped when there are no tags, so those editors keep their
            // earlier values.
            if (entry.TAGs != null)
            {
                ((Control)albumArtistText).Text = entry.TAGs.albumartist;
                ((Control)composerText).Text = entry.TAGs.composer;
                ((Control)publisherText).Text = entry.TAGs.publisher;
                ((Control)albumEdit).Text = entry.TAGs.conductor;
                ((Control)lyricistText).Text = entry.TAGs.lyricist;
                ((Control)artistEdit).Text = entry.TAGs.remixer;
                ((Control)producerText).Text = entry.TAGs.producer;
                ((Control)copyrightText).Text = entry.TAGs.copyright;
                ((Control)encodedByText).Text = entry.TAGs.encodedby;
                ((Control)trackText).Text = entry.TAGs.track;
                ((Control)discEdit).Text = entry.TAGs.disc;
                ((BaseEdit)StyleTokens).EditValue = entry.TAGs.style;
                ((BaseEdit)EnergyTokens).EditValue = entry.TAGs.energy;
                ((BaseEdit)energyTagToken).EditValue = entry.TAGs.gender;
                ((BaseEdit)energyTag2Token).EditValue = entry.TAGs.country;
                ((Control)commentMemo).Text = entry.TAGs.comment;
                ((Control)commentMemo).Enabled = true;
                LoadRestrictionConfig(entry.TAGs.pfrestrictions);
            }

            // Runs after the earlier unconditional enabling and overrides it. The status text is
            // chosen in order: URL, then embedded playlist, then embedded container, then a
            // general fallback.
            if (entry.TAGs == null || entry.IsURL || entry.IsEmbeddedType)
            {
                ((Control)statusLabel).Text = (entry.IsURL ? Localization.StringTable.J2s(68024) : (entry.IsEmbeddedPlaylist ? Localization.StringTable.J2s(68100) : (entry.IsEmbeddedContainer ? Localization.StringTable.J2s(68206) : Localization.StringTable.J2s(68314))));
                ((Control)albumArtistText).Enabled = false;
                ((Control)commentMemo).Enabled = false;
                ((Control)composerText).Enabled = false;
                ((Control)publisherText).Enabled = false;
                ((Control)copyrightText).Enabled = false;
                ((Control)encodedByText).Enabled = false;
                ((Control)trackText).Enabled = false;
                ((Control)discEdit).Enabled = false;
                ((Control)albumEdit).Enabled = false;
                ((Control)StyleTokens).Enabled = false;
                ((Control)EnergyTokens).Enabled = false;
                ((Control)historyTree).Enabled = false;
                ((Control)PicturePreview).Enabled = false;
                ((Control)SaveButton).Enabled = false;
                ((Control)exportLogButton).Enabled = false;
            }
            else
            {
                ((Control)albumArtistText).Enabled = true;
                ((Control)commentMemo).Enabled = true;
                ((Control)composerText).Enabled = true;
                ((Control)publisherText).Enabled = true;
                ((Control)copyrightText).Enabled = true;
                ((Control)encodedByText).Enabled = true;
                ((Control)trackText).Enabled = true;
                ((Control)discEdit).Enabled = true;
                ((Control)albumEdit).Enabled = true;
                ((Control)StyleTokens).Enabled = true;
                ((Control)EnergyTokens).Enabled = true;
                ((Control)historyTree).Enabled = true;
                ((Control)PicturePreview).Enabled = true;
                ((Control)SaveButton).Enabled = true;
                ((Control)exportLogButton).Enabled = true;
            }

            // Pending-change and save-type state is reset only after every field has been filled,
            // so the freshly loaded entry starts with no unsaved edits. ResumeLayout(true) then
            // forces a single layout pass.
            checkItem.Checked = true;
            hasPendingChanges = false;
            MetaSaveType = SaveMetaDataType.SAVE_NONE;
            _what = SaveMetaDataType.SAVE_NONE;
            ResumeLayout(performLayout: true);
        }
    }
}
