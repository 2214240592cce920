/*
 * Manages the cover picture in pic_Cover and the per-file actions for the editor's current entry,
 * qsc. Cover pictures can be loaded from a dialog or a drop, viewed, removed, or written to and
 * deleted from the audio file's folder. Other handlers convert a cue position between a time and a
 * sample count, map ratings between integers and strings, reload tags, measure or reset
 * ReplayGain, detect BPM and cue points, and write or clear metadata. Most file actions first
 * require qsc to be non-null and, where they touch audio, a local audio file rather than a URL.
 * Many steps swallow exceptions, so a failure keeps the earlier state or a fallback value instead
 * of reaching the caller.
 */
namespace ProppFrexx
{
    using System;

    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;


    using System.Windows.Forms;
    using DevExpress.XtraBars;
    using DevExpress.XtraEditors;
    using DevExpress.XtraTreeList.Nodes;

    using Un4seen.Bass;
    using Un4seen.Bass.AddOn.Tags;

    using File = System.IO.File;

    public partial class TAGEditor : XtraForm, IPFLEnabled
    {
        /// <summary>
        /// Shows a single-file picker and, on OK, loads the chosen file into pic_Cover. After that
        /// it moves the save-target checks the same way the drop and remove handlers do.
        /// </summary>
        private void OnLoadCoverItemClick(object sender, ItemClickEventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.DefaultExt = MY.Variable01.vY9llg(6831);
                dialog.Filter = MY.Variable01.vY9llg(6832);
                dialog.AddExtension = true;
                dialog.DereferenceLinks = true;
                dialog.Multiselect = false;
                dialog.SupportMultiDottedExtensions = true;
                dialog.Title = MY.Variable01.vY9llg(6833);
                if (DialogResult.OK == dialog.ShowDialog(this))
                {
                    // If the load throws, nothing is assigned, so pic_Cover keeps the picture it
                    // had before.
                    try
                    {
                        this.pic_Cover.Image = TagPicture.LoadImageFromFile(dialog.FileName);
                    }
                    catch
                    {
                    }

                    // This tests pic_Cover, not whether the new load worked, so an earlier picture
                    // still triggers the switch. When IcV is checked, l5J is checked if
                    // Config.CoverSaveAsTAG is false, and Icp otherwise.
                    if (this.pic_Cover.Image != null && this.IcV.Checked)
                    {
                        if (!xP.Ga.Config.CoverSaveAsTAG)
                        {
                            this.l5J.Checked = true;
                        }
                        else
                        {
                            this.Icp.Checked = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears the shown picture first. The stored tag pictures are removed only if Icp is
        /// checked, qsc has TAGs, and the user answers Yes; answering No leaves them in the tag
        /// data.
        /// </summary>
        private void OnRemoveCoverItemClick(object sender, ItemClickEventArgs e)
        {
            this.pic_Cover.Image = null;
            if (this.Icp.Checked && this.qsc != null && this.qsc.TAGs != null)
            {
                if (DialogResult.Yes == XtraMessageBox.Show(this,
                    MY.Variable01.vY9llg(6834), MY.Variable01.vY9llg(6835), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1))
                {
                    this.qsc.TAGs.RemoveAllPictures();
                }
            }

            // Same save-target switch as after loading. Here it runs whether or not a picture was
            // shown before the clear.
            if (this.IcV.Checked)
            {
                if (!xP.Ga.Config.CoverSaveAsTAG)
                {
                    this.l5J.Checked = true;
                }
                else
                {
                    this.Icp.Checked = true;
                }
            }
        }

        /// <summary>
        /// Writes the cover to, or deletes it from, the audio file's folder. It does nothing while
        /// IcV or Icp is checked. The file name depends on the mode: a fixed name in the folder by
        /// default, the audio file's own name with a new extension when P5i is checked, or the
        /// sanitized album text when D5U is checked.
        /// </summary>
        private void SaveCoverToFolder(MediaEntry entry, bool ask = true)
        {
            if (this.IcV.Checked || this.Icp.Checked) return;
            // Any I/O failure ends the method silently. Files deleted or written before the
            // failure stay that way.
            try
            {
                // With no picture shown, this branch deletes existing cover files instead of
                // writing one.
                if (this.pic_Cover.Image == null)
                {
                    string target = MY.Variable01.vY9llg(6838);
                    if (this.P5i.Checked)
                    {
                        target = MY.Variable01.vY9llg(6839);
                    }
                    else if (this.D5U.Checked)
                    {
                        target = MY.Variable01.vY9llg(6840);
                    }

                    // Deleting needs both ask and a Yes answer, so a call with ask false never
                    // deletes anything.
                    if (
                        ask && DialogResult.Yes == XtraMessageBox.Show(this,
                       string.Format(MY.Variable01.vY9llg(6841), target), MY.Variable01.vY9llg(6842), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1))
                    {
                        string cover = Path.Combine(
                            Path.GetDirectoryName(entry.Filename), MY.Variable01.vY9llg(470));
                        if (this.P5i.Checked)
                        {
                            cover =
                                Path.ChangeExtension(entry.Filename, MY.Variable01.vY9llg(6843));
                        }
                        else if (this.D5U.Checked)
                        {
                            cover = Path.Combine(
                                Path.GetDirectoryName(entry.Filename), xP.Ga.SanitizeFileName(this.cboAlbum.Text, false, MY.Variable01.vY9llg(6844)));
                        }

                        if (File.Exists(cover))
                        {
                            File.Delete(cover);
                        }

                        // Except in P5i mode, a second fixed-name file (resource 471) in the same
                        // folder is deleted too, matching the second copy the save branch writes.
                        if (!this.P5i.Checked)
                        {
                            cover = Path.Combine(
                                Path.GetDirectoryName(entry.Filename), MY.Variable01.vY9llg(471));
                            if (File.Exists(cover))
                            {
                                File.Delete(cover);
                            }
                        }
                    }
                }
                else
                {
                    // In D5U mode with empty album text, the save branch keeps the default fixed
                    // name rather than building a name from an empty string.
                    string cover = Path.Combine(
                        Path.GetDirectoryName(entry.Filename), MY.Variable01.vY9llg(470));
                    if (this.P5i.Checked)
                    {
                        cover = Path.ChangeExtension(entry.Filename, MY.Variable01.vY9llg(6843));
                    }
                    else if (this.D5U.Checked && !string.IsNullOrEmpty(this.cboAlbum.Text))
                    {
                        cover = Path.Combine(
                            Path.GetDirectoryName(entry.Filename), xP.Ga.SanitizeFileName(this.cboAlbum.Text, false, MY.Variable01.vY9llg(6844)));
                    }

                    string description = MY.Variable01.vY9llg(6845);
                    if (this.P5i.Checked)
                    {
                        description = MY.Variable01.vY9llg(6846);
                    }
                    else if (this.D5U.Checked)
                    {
                        description = MY.Variable01.vY9llg(6847);
                    }

                    // When ask is false the image is saved without a prompt. Otherwise the prompt
                    // shows the mode description and the target file name.
                    if (
                        !ask ||
                        DialogResult.Yes == XtraMessageBox.Show(this,
                        string.Format(MY.Variable01.vY9llg(6848), description, Path.GetFileName(cover)),
                        MY.Variable01.vY9llg(6849), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1))
                    {
                        // Always written as JPEG, whatever the extension in the target name.
                        // Outside P5i mode a second copy goes to the fixed name 471, so that file
                        // exists in both the default and the album mode.
                        TagPicture.SaveImageToFile(this.pic_Cover.Image, cover, ImageFormat.Jpeg);
                        if (!this.P5i.Checked)
                        {
                            cover = Path.Combine(
                                Path.GetDirectoryName(entry.Filename), MY.Variable01.vY9llg(471));
                            TagPicture.SaveImageToFile(this.pic_Cover.Image, cover, ImageFormat.Jpeg);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Allows only file-list drops and shows them as a copy. Any other data leaves Effect
        /// unchanged, so the drop is refused.
        /// </summary>
        private void OnCoverDragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;
            }
        }

        private void OnCoverDragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // Asks for conversion to the file-drop format. A result that is not a string array
                // becomes null and is ignored.
                string[] files = e.Data.GetData(DataFormats.FileDrop, true) as string[];
                if (files != null && files.Length > 0)
                {
                    try
                    {
                        // Only the first dropped file is used; any others are ignored.
                        this.pic_Cover.Image = TagPicture.LoadImageFromFile(files[0]);
                    }
                    catch
                    {
                    }

                    // Same rule as after a dialog load, tested on pic_Cover rather than on whether
                    // the load worked.
                    if (this.pic_Cover.Image != null && this.IcV.Checked)
                    {
                        if (!xP.Ga.Config.CoverSaveAsTAG)
                        {
                            this.l5J.Checked = true;
                        }
                        else
                        {
                            this.Icp.Checked = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens a modal ImageView of the current picture, placed relative to pic_Cover on screen.
        /// </summary>
        private void OnCoverDoubleClick(object sender, EventArgs e)
        {
            if (this.pic_Cover.Image != null)
            {
                Point location = this.xtraTabControl1.PointToScreen(this.pic_Cover.Location);
                // The x offset shifts the viewer left by the displayed width, capped at 450, and
                // adds a 3-pixel margin. Example: a 200-wide box showing a 600-wide image gives
                // 200 - 450 + 3 = -247; a 300-wide image gives -97. The y offset is 3 in both
                // cases.
                location.Offset(
                    this.pic_Cover.Width - (this.pic_Cover.Image.Width > 450 ? 450 : this.pic_Cover.Image.Width) + 3,
                    3);

                using (ImageView viewer = new ImageView(location, this.pic_Cover.Image)) viewer.ShowDialog(this);
            }
        }

        /// <summary>
        /// Cancels the menu unless qsc is a local audio file. The two item states below are still
        /// updated when the menu is cancelled.
        /// </summary>
        private void OnCoverMenuOpening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.qsc == null || !this.qsc.IsAudioFile || this.qsc.IsURL)
            {
                e.Cancel = true;
            }

            // r33 is enabled only when a picture is shown. J56 is enabled when the clipboard holds
            // an image or text.
            this.r33.Enabled = this.pic_Cover.Image != null;

            if (Clipboard.ContainsImage() || Clipboard.ContainsText())
            {
                this.J56.Enabled = true;
            }
            else
            {
                this.J56.Enabled = false;
            }
        }

        /// <summary>
        /// Turns the cue time into a sample count by rounding freq * ms / 1000. Example: 1500 ms at
        /// 44100 Hz gives 66150. Any exception, such as a null qsc or TAGs, sets the count to zero.
        /// </summary>
        private void OnCueTimeChanged(object sender, EventArgs e)
        {
            try
            {
                // Only the time-of-day part is used, so the date is ignored and the position is
                // always below 24 hours.
                double milliseconds = this.I5p.Time.TimeOfDay.TotalMilliseconds;
                this.R54.Value = (long)Math.Round((double)this.qsc.TAGs.channelinfo.freq * milliseconds / 1000);
            }
            catch
            {
                this.R54.Value = decimal.Zero;
            }
        }

        /// <summary>
        /// The reverse of OnCueTimeChanged: samples / freq seconds added to today's midnight.
        /// Example: 66150 / 44100 gives 1.5 s. The decimal is cast to long first, which drops any
        /// fraction.
        /// </summary>
        private void OnCueSamplesChanged(object sender, EventArgs e)
        {
            try
            {
                double seconds = (long)this.R54.Value / (double)this.qsc.TAGs.channelinfo.freq;
                this.I5p.Time = DateTime.Today.AddSeconds(seconds);
            }
            catch
            {
                // Reached on any exception, for example a null qsc, or a zero freq whose infinite
                // result makes AddSeconds throw.
                this.I5p.Time = DateTime.MinValue;
            }
        }

        /// <summary>
        /// Returns the text for ratings 1 to 5. Every other value, including 0 and negatives, gets
        /// the resource 16511 text.
        /// </summary>
        private string RatingToString(int rating)
        {
            string text = MY.Variable01.vY9llg(16511);
            switch (rating)
            {
                case 1:
                    text = MY.Variable01.vY9llg(6850);
                    break;
                case 2:
                    text = MY.Variable01.vY9llg(6851);
                    break;
                case 3:
                    text = MY.Variable01.vY9llg(6852);
                    break;
                case 4:
                    text = MY.Variable01.vY9llg(6853);
                    break;
                case 5:
                    text = MY.Variable01.vY9llg(6854);
                    break;
                default:
                    text = MY.Variable01.vY9llg(16511);
                    break;
            }

            return text;
        }

        /// <summary>
        /// Parses a rating to 0–5. Null or empty gives 0. Any failure leaves the 0 set below.
        /// </summary>
        private int RatingFromString(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return 0;
            }

            int rating = 0;
            try
            {
                // Whole numbers fall into bands of 20: 0→0, 1–20→1, 21–40→2, 41–60→3, 61–80→4,
                // above 80→5. So "65" gives 4 and "250" gives 5. Negative or fractional text fails
                // uint.TryParse and goes on to the text match.
                if (uint.TryParse(value, out uint n))
                {
                    if (n > 80)
                    {
                        rating = 5;
                    }
                    else if (n > 60)
                    {
                        rating = 4;
                    }
                    else if (n > 40)
                    {
                        rating = 3;
                    }
                    else if (n > 20)
                    {
                        rating = 2;
                    }
                    else if (n > 0)
                    {
                        rating = 1;
                    }
                    else
                    {
                        rating = 0;
                    }
                }
                else
                {
                    // The lower-cased text is compared with two resource strings per level. Text
                    // that matches none gives 0.
                    string lower = value.ToLower();
                    if (lower == MY.Variable01.vY9llg(6855) || lower == MY.Variable01.vY9llg(6856))
                    {
                        rating = 5;
                    }
                    else if (lower == MY.Variable01.vY9llg(6857) || lower == MY.Variable01.vY9llg(6858))
                    {
                        rating = 4;
                    }
                    else if (lower == MY.Variable01.vY9llg(6859) || lower == MY.Variable01.vY9llg(6860))
                    {
                        rating = 3;
                    }
                    else if (lower == MY.Variable01.vY9llg(6861) || lower == MY.Variable01.vY9llg(6862))
                    {
                        rating = 2;
                    }
                    else if (lower == MY.Variable01.vY9llg(6863) || lower == MY.Variable01.vY9llg(6864))
                    {
                        rating = 1;
                    }
                    else
                    {
                        rating = 0;
                    }
                }
            }
            catch
            {
            }

            return rating;
        }

        private void OnReloadTagsItemClick(object sender, ItemClickEventArgs e)
        {
            this.ReloadTags();
        }

        /// <summary>
        /// For a local audio file, clears the entry's state and rereads its tags from the file.
        /// Then it always passes qsc to AUY with false, even when qsc is null or a URL and nothing
        /// was reread.
        /// </summary>
        private void ReloadTags()
        {
            if (this.qsc != null && this.qsc.IsAudioFile && !this.qsc.IsURL)
            {
                this.qsc.ResetAll(false);
                this.qsc.GetTagInfo(true, 0);
            }

            this.AUY(this.qsc, false);
        }

        private void OnCalculateReplayGainItemClick(object sender, ItemClickEventArgs e)
        {
            this.CalculateReplayGain();
        }

        /// <summary>
        /// Measures ReplayGain on a fresh source stream opened at 44100. A zero handle means the
        /// stream could not be opened: nothing is measured or flagged, but the info is still
        /// refreshed.
        /// </summary>
        private void CalculateReplayGain()
        {
            if (this.qsc == null)
                return;

            try
            {
                if (this.qsc.IsAudioFile && !this.qsc.IsURL)
                {
                    int stream = PlayerHelper.CreateSourceStream(this.qsc.Filename, false, 44100);
                    if (stream != 0)
                    {
                        this.L5u.Text = MY.Variable01.vY9llg(6865);
                        this.L5u.Refresh();
                        this.Cursor = Cursors.WaitCursor;

                        // When no tags are loaded yet, they are read through the open stream so
                        // UpdateFileInfo has TAGs to show.
                        if (this.qsc.TAGs == null)
                            this.qsc.GetTagInfo(true, stream);

                        float peak = 0;

                        float gain = PlayerHelper.GetReplayGain(stream, ref peak);
                        // float.MinValue marks "no gain"; in that case the stored ReplayGain is
                        // kept.
                        if (gain != float.MinValue)
                        {
                            this.qsc.ReplayGain = gain;
                        }

                        // A peak is stored only when it lies strictly between 0 and 2. Other
                        // values keep the old peak.
                        if (peak > 0 && peak < 2)
                        {
                            this.qsc.ReplayGainPeak = peak;
                        }

                        this.Cursor = Cursors.Default;
                        PlayerHelper.FreeStream(stream);
                        // Set whenever a stream was opened, even if neither gain nor peak was
                        // accepted.
                        this._MetadataChanged = true;
                    }
                    this.UpdateFileInfo();
                }
            }
            catch
            {
            }
        }

        private void OnResetReplayGainItemClick(object sender, ItemClickEventArgs e)
        {
            this.ResetReplayGain();
        }

        /// <summary>
        /// -1 marks "no value". UpdateFileInfo treats any value of 0 or below this way: it shows 0
        /// and makes the gain spinner read-only.
        /// </summary>
        private void ResetReplayGain()
        {
            if (this.qsc == null)
                return;

            this.qsc.ReplayGain = -1;
            this.qsc.ReplayGainPeak = -1;
            this._MetadataChanged = true;
            this.UpdateFileInfo();
        }

        /// <summary>
        /// Refreshes the info label and the two ReplayGain spinners from qsc. It is called after
        /// every ReplayGain change.
        /// </summary>
        private void UpdateFileInfo()
        {
            if (this.qsc == null)
                return;

            FileInfo fi = null;
            try
            {
                fi = new FileInfo(this.qsc.TAGs.filename);

                // Values that mean "not set" are shown as NaN: track gain below -60, negative
                // track peak, tempo 0, and gain 1 (unity). Peak and gain are shown in dB through
                // LevelToDB.
                this.L5u.Text = string.Format(MY.Variable01.vY9llg(6866),
                        Utils.BASSChannelTypeToString(this.qsc.TAGs.channelinfo.ctype),
                        this.qsc.TAGs.bitrate,
                        this.qsc.TAGs.channelinfo.freq,
                        Utils.ChannelNumberToString(this.qsc.TAGs.channelinfo.chans),
                        this.qsc.TAGs.duration,
                        (fi == null ? -1 : fi.Length),
                        (fi == null ? DateTime.Now : fi.CreationTime),
                        (fi == null ? DateTime.Now : fi.LastWriteTime),
                        (this.qsc.TAGs.replaygain_track_gain >= -60 ? this.qsc.TAGs.replaygain_track_gain : float.NaN),
                        (this.qsc.TAGs.replaygain_track_peak >= 0 ? Utils.LevelToDB(this.qsc.TAGs.replaygain_track_peak, 1d) : Double.NaN),
                        (this.qsc.Tempo != 0 ? this.qsc.Tempo : float.NaN),
                        (this.qsc.Gain != 1 ? Utils.LevelToDB(this.qsc.Gain, 1d) : Double.NaN));
            }
            catch
            {
                // Any failure here, such as TAGs being null, shows fixed fallback text. The
                // spinners below are still updated.
                this.L5u.Text = MY.Variable01.vY9llg(6867);
            }

            // The gain spinner can be edited only when a positive ReplayGain exists. Otherwise it
            // shows 0 and is locked.
            if (this.qsc.ReplayGain <= 0)
            {
                this.spinReplayGain.Value = 0.0m;
                this.spinReplayGain.Properties.ReadOnly = true;
            }
            else
            {
                this.spinReplayGain.Value = (decimal)Utils.LevelToDB(this.qsc.ReplayGain, 1d);
                this.spinReplayGain.Properties.ReadOnly = false;
            }

            // The peak spinner shows 0 for a missing peak; its read-only state is not changed
            // here.
            if (this.qsc.ReplayGainPeak <= 0)
            {
                this.yri.Value = 0.0m;
            }
            else
            {
                this.yri.Value = (decimal)Utils.LevelToDB(this.qsc.ReplayGainPeak, 1d);
            }
        }

        /// <summary>
        /// Reloads only on a left click; other buttons do nothing.
        /// </summary>
        private void OnReloadTagsButtonMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                this.ReloadTags();
            }
        }

        /// <summary>
        /// A left click measures ReplayGain; any other button resets it.
        /// </summary>
        private void OnReplayGainButtonMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                this.CalculateReplayGain();
            }
            else
            {
                this.ResetReplayGain();
            }
        }


        /// <summary>
        /// Runs only for a local audio file with loaded TAGs. A left click stores the metadata,
        /// serialized as UTF-8, in TAGs.proppfrexx. Any other button clears that field.
        /// </summary>
        private void OnEventDataTagButtonMouseUp(object sender, MouseEventArgs e)
        {
            if (this.qsc != null && this.qsc.IsAudioFile && !this.qsc.IsURL && this.qsc.TAGs != null)
            {
                if (e.Button == MouseButtons.Left)
                {
                    this.qsc.TAGs.proppfrexx = this.qsc.SaveMetaDataToString(
                        System.Text.Encoding.UTF8, true, false);
                    XtraMessageBox.Show(this,
                        MY.Variable01.vY9llg(6868), MY.Variable01.vY9llg(6869), MessageBoxButtons.OK);
                }
                else
                {
                    // Only the clearing path adds SAVE_METADATA to _what. The message shown then
                    // depends on Config.AutoSaveEventDataTAG.
                    this.qsc.TAGs.proppfrexx = string.Empty;
                    this._what |= SaveMetaDataType.SAVE_METADATA;

                    if (xP.Ga.Config.AutoSaveEventDataTAG)
                    {
                        XtraMessageBox.Show(this,
                               MY.Variable01.vY9llg(6870), MY.Variable01.vY9llg(6871), MessageBoxButtons.OK);
                    }
                    else
                    {
                        XtraMessageBox.Show(this,
                               MY.Variable01.vY9llg(6872), MY.Variable01.vY9llg(6871), MessageBoxButtons.OK);
                    }
                }
            }
        }

        /// <summary>
        /// A left click saves the metadata file; any other button removes it.
        /// </summary>
        private void OnMetaDataFileButtonMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                this.SaveMetaDataFile();
            }
            else
            {
                this.RemoveMetaDataFile();
            }
        }

        /// <summary>
        /// Calls TUP before writing, then reports the result: a non-modal alert with argument 7 on
        /// success, a modal box on failure.
        /// </summary>
        private void SaveMetaDataFile()
        {
            if (this.qsc == null)
                return;

            this.TUP();
            if (this.qsc.SaveMetaDataToFile(true))
            {
                xP.Ga.MainForm.ShowAlertWindow(MY.Variable01.vY9llg(6873),
                    MY.Variable01.vY9llg(6874), 7);
            }
            else
            {
                XtraMessageBox.Show(this,
                    MY.Variable01.vY9llg(6875), MY.Variable01.vY9llg(6873), MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Mirrors SaveMetaDataFile, without a TUP call before removing.
        /// </summary>
        private void RemoveMetaDataFile()
        {
            if (this.qsc == null)
                return;

            if (this.qsc.RemoveMetaDataFile())
            {
                xP.Ga.MainForm.ShowAlertWindow(MY.Variable01.vY9llg(6876),
                    MY.Variable01.vY9llg(6877), 7);
            }
            else
            {
                XtraMessageBox.Show(this,
                    MY.Variable01.vY9llg(6878), MY.Variable01.vY9llg(6876), MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Cancels the menu when no entry is loaded. Otherwise each item takes the Enabled state of
        /// a matching editor control, so the menu offers only what the form currently allows.
        /// </summary>
        private void OnActionsMenuOpening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.qsc == null)
            {
                e.Cancel = true;
                return;
            }

            this.R5Q.Enabled = this.T5O.Enabled;
            this.w5q.Enabled = this.T5O.Enabled;

            this.T5k.Enabled = this.spinGainTAG.Enabled;
            // C5e also needs a stored track gain of at least -60, the same cutoff below which
            // UpdateFileInfo shows NaN.
            this.C5e.Enabled = this.spinGainTAG.Enabled && this.qsc.TAGs != null && this.qsc.TAGs.replaygain_track_gain >= -60;

            this.Q0O.Enabled = this.i0X.Enabled;
            this.P0N.Enabled = true;

            this.G5X.Enabled = this.X0q.Enabled;
            this.W5N.Enabled = true;

            this.Ncv.Enabled = this.XcY.Enabled;

            this.rcM.Enabled = this.kcP.Enabled;
            this.McZ.Enabled = this.kcP.Enabled;
        }

        /// <summary>
        /// Sets every item touched in OnActionsMenuOpening back to enabled, undoing those states
        /// once the menu closes.
        /// </summary>
        private void OnActionsMenuClosed(object sender, EventArgs e)
        {
            this.R5Q.Enabled = true;
            this.w5q.Enabled = true;

            this.T5k.Enabled = true;
            this.C5e.Enabled = true;

            this.Q0O.Enabled = true;
            this.P0N.Enabled = true;

            this.G5X.Enabled = true;
            this.W5N.Enabled = true;

            this.Ncv.Enabled = true;

            this.rcM.Enabled = true;
            this.McZ.Enabled = true;
        }

        /// <summary>
        /// Same effect as the non-left click in OnEventDataTagButtonMouseUp. When auto-save is off
        /// it shows a non-modal alert instead of a message box.
        /// </summary>
        private void OnRemoveEventDataTagItemClick(object sender, ItemClickEventArgs e)
        {
            if (this.qsc != null && this.qsc.IsAudioFile && !this.qsc.IsURL && this.qsc.TAGs != null)
            {
                this.qsc.TAGs.proppfrexx = string.Empty;
                this._what |= SaveMetaDataType.SAVE_METADATA;

                if (xP.Ga.Config.AutoSaveEventDataTAG)
                {
                    XtraMessageBox.Show(this,
                           MY.Variable01.vY9llg(6870), MY.Variable01.vY9llg(6871), MessageBoxButtons.OK);
                }
                else
                {
                    xP.Ga.MainForm.ShowAlertWindow(MY.Variable01.vY9llg(6871), MY.Variable01.vY9llg(6872), 7);
                }
            }
        }

        /// <summary>
        /// Same effect as the left click in OnEventDataTagButtonMouseUp, reported with a non-modal
        /// alert.
        /// </summary>
        private void OnWriteEventDataTagItemClick(object sender, ItemClickEventArgs e)
        {
            if (this.qsc != null && this.qsc.IsAudioFile && !this.qsc.IsURL && this.qsc.TAGs != null)
            {
                this.qsc.TAGs.proppfrexx = this.qsc.SaveMetaDataToString(
                    System.Text.Encoding.UTF8, true, false);
                xP.Ga.MainForm.ShowAlertWindow(MY.Variable01.vY9llg(6869), MY.Variable01.vY9llg(6868), 7);
            }
        }

        private void OnRemoveMetaDataFileItemClick(object sender, ItemClickEventArgs e)
        {
            this.RemoveMetaDataFile();
        }

        private void OnSaveMetaDataFileItemClick(object sender, ItemClickEventArgs e)
        {
            this.SaveMetaDataFile();
        }

        private void OnDetectBpmItemClick(object sender, ItemClickEventArgs e)
        {
            this.DetectBpm();
        }

        private void OnDetectCuePointsItemClick(object sender, ItemClickEventArgs e)
        {
            this.DetectCuePoints();
        }

        private void OnResetCuePointsItemClick(object sender, ItemClickEventArgs e)
        {
            this.ResetCuePoints();
        }

        /// <summary>
        /// Runs detection for any mouse button.
        /// </summary>
        private void OnDetectBpmButtonMouseUp(object sender, MouseEventArgs e)
        {
            this.DetectBpm();
        }

        /// <summary>
        /// A non-left click calls ResetCuePoints(false), which keeps the ramps and outro.
        /// </summary>
        private void OnCuePointsButtonMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                this.DetectCuePoints();
            }
            else
            {
                this.ResetCuePoints(false);
            }
        }

        /// <summary>
        /// Runs only for a local audio file while cbLegacy is checked; otherwise it returns without
        /// doing anything. Wiw is called after detection.
        /// </summary>
        private void DetectCuePoints()
        {
            if (this.qsc == null || !this.qsc.IsAudioFile || this.qsc.IsURL || !this.cbLegacy.Checked)
                return;
            this.Cursor = Cursors.WaitCursor;
            PlayerHelper.AutomaticCuePointDetection(this.qsc, null, 0, true, false);
            this.Wiw();
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// In legacy mode, start-side points are set to -1 and end-side points to Double.MaxValue.
        /// Ramp, Ramp2 and Outro are kept when resetRamps is false. Otherwise one named cue point
        /// is cleared by setting it to null. Wiw is called in both modes.
        /// </summary>
        private void ResetCuePoints(bool resetRamps = true)
        {
            if (this.qsc == null)
                return;
            if (this.cbLegacy.Checked)
            {
                this.qsc.CueIn = -1;
                this.qsc.FullLevel = -1;
                if (resetRamps)
                {
                    this.qsc.Ramp = -1;
                    this.qsc.Ramp2 = -1;
                    this.qsc.Outro = Double.MaxValue;
                }
                this.qsc.FadeOut = Double.MaxValue;
                this.qsc.Next = Double.MaxValue;
                this.qsc.CueOut = Double.MaxValue;
            }
            else
            {
                this.qsc.SetCuePoint(MY.Variable01.vY9llg(6879), null);
            }
            this.Wiw();
        }

        /// <summary>
        /// Sets BPM from the file for a local audio file only. A negative result counts as failure
        /// and keeps the current BPM and text.
        /// </summary>
        private void DetectBpm()
        {
            if (this.qsc == null || !this.qsc.IsAudioFile || this.qsc.IsURL)
                return;
            this.Cursor = Cursors.WaitCursor;
            float bpm = PlayerHelper.GetFileBPM(this.qsc.Filename);
            if (bpm >= 0)
            {
                this.qsc.BPM = bpm;
                // The text is built from qsc.BPM after the assignment, so it shows the value the
                // entry stored.
                this.txtMetadataBPM.Text = this.qsc.BPM.ToString(MY.Variable01.vY9llg(6880));
            }
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Forwards the quick action to D5Y by clicking it.
        /// </summary>
        private void OnQuickActionClick(object sender, EventArgs e)
        {
            this.D5Y.PerformClick();
        }
    }
}
