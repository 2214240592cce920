/*
 * Edits the metadata of the current media entry in a player form and handles its cover art.
 * ApplyChanges copies editor values into currentMedia and its TAGs, ORs a SaveMetaDataType flag
 * into _what for each kind of change, and passes the combined flags to PlayerHelper.SaveTrackData.
 * The cover handlers (paste, browse, drop, remove) change the preview image and add picture flags
 * to MetaSaveType, which ApplyChanges uses as its starting flags. OnEditorChanged and
 * ResetReplayGain set hasPendingChanges, which turns on the playback-settings block in
 * ApplyChanges. The checkItem, coverSaveItem, pinItem, hideItem and lockItem check states decide
 * whether the cover goes into the tags or into image files beside the media file.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.Utils;
using Un4seen.Bass;
using Un4seen.Bass.AddOn.Fx;
using Un4seen.Bass.AddOn.Tags;
using ProppFrexx.UI;
using Audio.Runtime;

namespace ProppFrexx
{
    public partial class PFLPlayer : XtraForm
    {
        /// <summary>
        /// Fields are compared one at a time, so only edited values change flags. With save true
        /// and an audio file, the collected flags are written and all pending state is cleared.
        /// SaveTagsToFile calls this with save false, so it only updates the in-memory entry and
        /// leaves _what and MetaSaveType as they are.
        /// </summary>
        private void ApplyChanges(bool save = true)
        {
            if (currentMedia == null)
                return;

            // A changed filename takes priority. The new name is stored, tags are re-read for
            // local audio files, and the method returns before any other field is applied or
            // anything is saved.
            if (!currentMedia.Filename.Equals(fileNameText.Text)) {
                currentMedia.Filename = fileNameText.Text;
                if (currentMedia.IsAudioFile && !currentMedia.IsURL)
                    currentMedia.GetTagInfo(true, 0);
                return;
            }
            // Starting from MetaSaveType lets picture changes made earlier by the cover handlers
            // be saved together with the field edits below.
            _what = MetaSaveType;
            if (!currentMedia.Title.Equals(commentEdit.Text)) {
                _what |= SaveMetaDataType.SAVE_TAGs;
                currentMedia.Title = commentEdit.Text;
            }
            if (!currentMedia.Artist.Equals(artistText.Text)) {
                _what |= SaveMetaDataType.SAVE_TAGs;
                currentMedia.Artist = artistText.Text;
            }
            if (!currentMedia.Album.Equals(albumText.Text)) {
                _what |= SaveMetaDataType.SAVE_TAGs;
                currentMedia.Album = albumText.Text;
            }
            if (!currentMedia.Genre.Equals(GenreTokens.EditValue as string)) {
                _what |= SaveMetaDataType.SAVE_TAGs;
                currentMedia.Genre = GenreTokens.EditValue as string;
            }
            if (!currentMedia.Year.Equals(trackEdit.Text)) {
                _what |= SaveMetaDataType.SAVE_TAGs;
                // The stored year has spaces, dots and slashes turned into hyphens, so
                // "2001/05/12" becomes "2001-05-12".
                currentMedia.Year = trackEdit.Text.Replace(' ', '-').Replace('.', '-').Replace('/', '-');
            }
            if (!currentMedia.Grouping.Equals(GroupingTokens.EditValue as string)) {
                _what |= SaveMetaDataType.SAVE_TAGs;
                currentMedia.Grouping = GroupingTokens.EditValue as string;
            }
            if (!currentMedia.Mood.Equals(MoodTokens.EditValue as string)) {
                _what |= SaveMetaDataType.SAVE_TAGs;
                currentMedia.Mood = MoodTokens.EditValue as string;
            }
            // The combo index is turned into rating text before the comparison. No selection (-1)
            // or index 0 gives the default text.
            string rating = RatingIndexToText(genreCombo.SelectedIndex);
            if (!currentMedia.Rating.Equals(rating)) {
                _what |= SaveMetaDataType.SAVE_TAGs;
                currentMedia.Rating = rating;
            }
            if (!currentMedia.ISRC.Equals(isrcText.Text)) {
                _what |= SaveMetaDataType.SAVE_TAGs;
                currentMedia.ISRC = isrcText.Text;
            }
            // Moderator text is entry metadata rather than a tag field, so it sets SAVE_METADATA.
            if (!currentMedia.ModeratorText.Equals(logMemo.Text)) {
                _what |= SaveMetaDataType.SAVE_METADATA;
                currentMedia.ModeratorText = logMemo.Text;
            }

            // Any non-empty BPM text sets SAVE_BPM, even if the value did not change. Parsing
            // tries the invariant culture first, so "120.5" works under any UI culture, then falls
            // back to the current culture (for example "120,5" where the comma is the decimal
            // separator). If both fail, bpm stays 0.
            if (!String.IsNullOrEmpty(bpmText.Text)) {
                _what |= SaveMetaDataType.SAVE_BPM;
                float bpm = 0.0f;
                if (!Single.TryParse(bpmText.Text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out bpm))
                    Single.TryParse(bpmText.Text, out bpm);
                // Values below 1, including failed parses and negative numbers, are stored as 0.
                if (bpm >= 1.0f)              currentMedia.BPM = bpm;
                else                          currentMedia.BPM = 0.0f;
            }

            // These controls have no per-field comparison. They are applied only after some editor
            // has raised OnEditorChanged or ResetReplayGain has run.
            if (hasPendingChanges) {
                _what |= SaveMetaDataType.SAVE_METADATA;
                // The entry type is applied only to local audio files that have a selection, and
                // only when the value is in 0..99.
                if (currentMedia.IsAudioFile && !currentMedia.IsURL && entryTypeCombo.SelectedIndex > -1) {
                    if ((int)entryTypeCombo.EditValue >= 0 && (int)entryTypeCombo.EditValue < 100)
                        currentMedia.EntryType = (MediaEntryType)entryTypeCombo.EditValue;
                }

                // Only the first character of each combo value is kept. An empty value, or one
                // that is not a string, gives a space.
                string ates = encodingCombo.EditValue as string;
                if (String.IsNullOrEmpty(ates))                     currentMedia.TrackStartIndicator = ' ';
                else                                                currentMedia.TrackStartIndicator = ates[0];
                string aete = sourceCombo.EditValue as string;
                if (String.IsNullOrEmpty(aete))                     currentMedia.TrackEndIndicator = ' ';
                else                                                currentMedia.TrackEndIndicator = aete[0];
                // Convert.ToByte throws for values outside 0..255. If qualitySpin fails, neither
                // tempo field changes. If only bitrateSpin fails, TempoStart has already been
                // updated.
                try {
                    currentMedia.TempoStart = Convert.ToByte(qualitySpin.EditValue);
                    currentMedia.TempoEnd = Convert.ToByte(bitrateSpin.EditValue);
                } catch {
                }

                try {
                    // Conflicting option pairs are resolved before storing: RecalcACDP beats
                    // SuppressACPD, LoopEntry beats StopAtEnd, StartAutoPlay beats StopAutoPlay,
                    // and StopAtEnd beats AutoPlayNext. The order matters. With LoopEntry,
                    // StopAtEnd and AutoPlayNext all set, StopAtEnd is cleared first, so the last
                    // check no longer applies and AutoPlayNext stays.
                    MediaEntryOptions _mopt = (MediaEntryOptions)featureCheckedCombo.EditValue;
                    if ((_mopt & MediaEntryOptions.RecalcACDP) != 0 && (_mopt & MediaEntryOptions.SuppressACPD) != 0)
                        _mopt &= ~MediaEntryOptions.SuppressACPD;
                    if ((_mopt & MediaEntryOptions.LoopEntry) != 0 && (_mopt & MediaEntryOptions.StopAtEnd) != 0)
                        _mopt &= ~MediaEntryOptions.StopAtEnd;
                    if ((_mopt & MediaEntryOptions.StartAutoPlay) != 0 && (_mopt & MediaEntryOptions.StopAutoPlay) != 0)
                        _mopt &= ~MediaEntryOptions.StopAutoPlay;
                    if ((_mopt & MediaEntryOptions.AutoPlayNext) != 0 && (_mopt & MediaEntryOptions.StopAtEnd) != 0)
                        _mopt &= ~MediaEntryOptions.AutoPlayNext;
                    if (currentMedia.IsAudioFile)
                        currentMedia.Options = _mopt;
                } catch {
                    // A failed cast, for example a null EditValue, resets the options to None.
                    // This happens even for entries that are not audio files, which the success
                    // path would leave untouched.
                    currentMedia.Options = MediaEntryOptions.None;
                }


                if (currentMedia.IsAudioFile) {
                    // The volume in dB is converted to a linear level relative to 1.0, so 0 dB
                    // stores 1.0 and about -6 dB stores about 0.5.
                    currentMedia.Gain = (float)Utils.DBToLevel((double)VolumeSpin.Value, 1.0);
                    currentMedia.Tempo = (float)frameSpin.Value;

                    // SAVE_REPLAYGAIN is set whenever an audio file has pending changes. The gain
                    // value itself is written only when the spin is editable, which
                    // UpdateInfoDisplay allows only when the entry already has a positive
                    // ReplayGain.
                    _what |= SaveMetaDataType.SAVE_REPLAYGAIN;
                    if (!replayGainSpin.Properties.ReadOnly)
                        currentMedia.ReplayGain = (float)Utils.DBToLevel((double)replayGainSpin.Value, 1);
                }
            }

            // The extended tag fields exist only when TAGs is loaded. Each field that differs sets
            // SAVE_TAGs and takes the value from the control on its line.
            if (currentMedia.TAGs != null) {
                if (!currentMedia.TAGs.comment.Equals(commentMemo.Text)) {
                    _what |= SaveMetaDataType.SAVE_TAGs;
                    currentMedia.TAGs.comment = commentMemo.Text;
                }
                if (!currentMedia.TAGs.track.Equals(trackText.Text)) {
                    _what |= SaveMetaDataType.SAVE_TAGs;
                    currentMedia.TAGs.track = trackText.Text;
                }
                if (!currentMedia.TAGs.disc.Equals(discEdit.Text)) {
                    _what |= SaveMetaDataType.SAVE_TAGs;
                    currentMedia.TAGs.disc = discEdit.Text;
                }
                if (!currentMedia.TAGs.albumartist.Equals(albumArtistText.Text)) {
                    _what |= SaveMetaDataType.SAVE_TAGs;
                    currentMedia.TAGs.albumartist = albumArtistText.Text;
                }
                if (!currentMedia.TAGs.composer.Equals(composerText.Text)) {
                    _what |= SaveMetaDataType.SAVE_TAGs;
                    currentMedia.TAGs.composer = composerText.Text;
                }
                if (!currentMedia.TAGs.conductor.Equals(albumEdit.Text)) {
                    _what |= SaveMetaDataType.SAVE_TAGs;
                    currentMedia.TAGs.conductor = albumEdit.Text;
                }
                if (!currentMedia.TAGs.lyricist.Equals(lyricistText.Text)) {
                    _what |= SaveMetaDataType.SAVE_TAGs;
                    currentMedia.TAGs.lyricist = lyricistText.Text;
                }
                if (!currentMedia.TAGs.remixer.Equals(artistEdit.Text)) {
                    _what |= SaveMetaDataType.SAVE_TAGs;
                    currentMedia.TAGs.remixer = artistEdit.Text;
                }
                if (!currentMedia.TAGs.producer.Equals(producerText.Text)) {
                    _what |= SaveMetaDataType.SAVE_TAGs;
                    currentMedia.TAGs.producer = producerText.Text;
                }
                if (!currentMedia.TAGs.publisher.Equals(publisherText.Text)) {
                    _what |= SaveMetaDataType.SAVE_TAGs;
                    currentMedia.TAGs.publisher = publisherText.Text;
                }
                if (!currentMedia.TAGs.copyright.Equals(copyrightText.Text)) {
                    _what |= SaveMetaDataType.SAVE_TAGs;
                    currentMedia.TAGs.copyright = copyrightText.Text;
                }
                if (!currentMedia.TAGs.encodedby.Equals(encodedByText.Text)) {
                    _what |= SaveMetaDataType.SAVE_TAGs;
                    currentMedia.TAGs.encodedby = encodedByText.Text;
                }
                if (!currentMedia.TAGs.style.Equals(StyleTokens.EditValue as string)) {
                    _what |= SaveMetaDataType.SAVE_TAGs;
                    currentMedia.TAGs.style = StyleTokens.EditValue as string;
                }
                if (!currentMedia.TAGs.energy.Equals(EnergyTokens.EditValue as string)) {
                    _what |= SaveMetaDataType.SAVE_TAGs;
                    currentMedia.TAGs.energy = EnergyTokens.EditValue as string;
                }
                if (!currentMedia.TAGs.gender.Equals(energyTagToken.EditValue as string)) {
                    _what |= SaveMetaDataType.SAVE_TAGs;
                    currentMedia.TAGs.gender = energyTagToken.EditValue as string;
                }
                if (!currentMedia.TAGs.country.Equals(energyTag2Token.EditValue as string)) {
                    _what |= SaveMetaDataType.SAVE_TAGs;
                    currentMedia.TAGs.country = energyTag2Token.EditValue as string;
                }

                string restrictions = BuildRestrictionConfig();
                // The != operator compares string values and handles null on either side, unlike
                // the Equals calls above, which need a non-null stored value.
                if (currentMedia.TAGs.pfrestrictions != restrictions) {
                    _what |= SaveMetaDataType.SAVE_TAGs;
                    currentMedia.TAGs.pfrestrictions = restrictions;
                }

                // The tag's filename is kept in step with the entry before any save.
                currentMedia.TAGs.filename = currentMedia.Filename;
                // With tag storage chosen, embedded pictures are always cleared. The preview is
                // then added back as the only front cover, or REMOVE_PICTURE is set when the
                // preview is empty.
                if (coverSaveItem.Checked) {
                    currentMedia.TAGs.RemoveAllPictures();
                    if (PicturePreview.Image != null) {
                        _what |= SaveMetaDataType.SAVE_PICTURE;
                        currentMedia.TAGs.AddPicture(new TagPicture(PicturePreview.Image, TagPicture.PICTURE_TYPE.FrontAlbumCover, Localization.StringTable.J2s(15974)));
                    } else {
                        _what |= SaveMetaDataType.REMOVE_PICTURE;
                    }
                }
            }
            // This runs after all fields are applied, so the serialized UTF-8 copy of the entry's
            // metadata reflects the edits. The copy is written when the config asks for it, or
            // refreshed when the tag already holds one. Otherwise none is created.
            if (AppRuntime.Config.AutoSaveEventDataTAG && currentMedia.TAGs != null) {
                _what |= SaveMetaDataType.SAVE_METADATA;
                currentMedia.TAGs.proppfrexx = currentMedia.SaveMetaDataToString(Encoding.UTF8, true, false);
            }
            else if (currentMedia.TAGs != null && !String.IsNullOrEmpty(currentMedia.TAGs.proppfrexx)) {
                _what |= SaveMetaDataType.SAVE_METADATA;
                currentMedia.TAGs.proppfrexx = currentMedia.SaveMetaDataToString(Encoding.UTF8, true, false);
            }

            // Cover image files are written only when the cover is neither stored in the tags nor
            // marked by checkItem. Setting checkItem afterwards stops later saves from asking
            // about cover files again. Clearing the flags makes the next call start from
            // SAVE_NONE.
            if (currentMedia.IsAudioFile && save) {
                PlayerHelper.SaveTrackData(currentMedia, _what);
                if (!checkItem.Checked && !coverSaveItem.Checked)
                    SaveCoverFiles();

                checkItem.Checked = true;
                hasPendingChanges = false;
                MetaSaveType = SaveMetaDataType.SAVE_NONE;
                _what = SaveMetaDataType.SAVE_NONE;
            }
        }

        /// <summary>
        /// Runs when the filename editor is validated. A changed name needs a Yes answer, and the
        /// dialog defaults to No. Yes stores the name and reloads the form and the track. No
        /// restores the text and cancels validation, so focus stays in the editor.
        /// </summary>
        private void ConfirmFilenameChange(object sender, CancelEventArgs e)
        {
            if (currentMedia == null)
                return;

            if (!currentMedia.Filename.Equals(fileNameText.Text)) {
                if (XtraMessageBox.Show(this, Localization.StringTable.J2s(68402), Localization.StringTable.J2s(68626), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes) {
                    currentMedia.Filename = fileNameText.Text;
                    LoadEntry(currentMedia, true);
                    ReloadTrack();
                } else {
                    fileNameText.Text = currentMedia.Filename;
                    e.Cancel = true;
                }
            }
        }

        private void OnEditorChanged(object sender, EventArgs e)
        {
            // Setting this flag makes ApplyChanges apply the playback settings, which have no
            // per-field comparison.
            hasPendingChanges = true;
        }

        private void CopyCoverToClipboard(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (PicturePreview.Image != null)
                Clipboard.SetImage(PicturePreview.Image);
        }

        private void PasteCoverFromClipboard(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // An image on the clipboard is preferred. Otherwise the clipboard text is treated as
            // an image file path. A failed load is swallowed, so the previous preview and flags
            // stay.
            if (Clipboard.ContainsImage()) {
                try {
                    PicturePreview.Image = Clipboard.GetImage();
                    MetaSaveType |= SaveMetaDataType.SAVE_PICTURE;
                } catch {
                }
            } else if (Clipboard.ContainsText()) {
                try {
                    PicturePreview.Image = TagPicture.LoadImageFromFile(Clipboard.GetText());
                    MetaSaveType |= SaveMetaDataType.SAVE_PICTURE;
                }
                catch {
                }
            }
            // Once a cover is present and checkItem is checked, the configured storage is
            // selected: coverSaveItem for tags when CoverSaveAsTAG is set, otherwise pinItem.
            if (PicturePreview.Image != null && checkItem.Checked) {
                if (AppRuntime.Config.CoverSaveAsTAG)   coverSaveItem.Checked = true;
                else                                    pinItem.Checked = true;
            }
        }

        private void BrowseCoverImage(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            using (OpenFileDialog ofd = new OpenFileDialog()) {
                ofd.DefaultExt = Localization.StringTable.J2s(68666);
                ofd.Filter = Localization.StringTable.J2s(68678);
                ofd.AddExtension = true;
                ofd.DereferenceLinks = true;
                ofd.Multiselect = false;
                ofd.SupportMultiDottedExtensions = true;
                ofd.Title = Localization.StringTable.J2s(68812);

                // The flag is set only after the image is actually assigned. Cancelling the dialog
                // leaves everything as it was.
                if (System.Windows.Forms.DialogResult.OK == ofd.ShowDialog(this)) {
                    try {
                        PicturePreview.Image = TagPicture.LoadImageFromFile(ofd.FileName);
                        MetaSaveType |= SaveMetaDataType.SAVE_PICTURE;
                    }
                    catch {
                    }
                    if (PicturePreview.Image != null && checkItem.Checked) {
                        if (AppRuntime.Config.CoverSaveAsTAG)   coverSaveItem.Checked = true;
                        else                                    pinItem.Checked = true;
                    }
                }
            }
        }

        private void RemoveCover(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The preview is always cleared. The embedded pictures are removed from the in-memory
            // tag right away only when tag storage is chosen and the user confirms.
            PicturePreview.Image = null;
            if (coverSaveItem.Checked && currentMedia != null && currentMedia.TAGs != null)
                if (System.Windows.Forms.DialogResult.Yes == XtraMessageBox.Show(this, Localization.StringTable.J2s(68864), Localization.StringTable.J2s(68960), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1))
                    currentMedia.TAGs.RemoveAllPictures();

            if (checkItem.Checked) {
                if (AppRuntime.Config.CoverSaveAsTAG)   coverSaveItem.Checked = true;
                else                                    pinItem.Checked = true;
            }
            // REMOVE_PICTURE is flagged even when the user declines, so ApplyChanges still records
            // the removal.
            MetaSaveType |= SaveMetaDataType.REMOVE_PICTURE;
        }

        private void SaveCoverFiles()
        {
            // Cover image files are handled only when the cover is not stored in the tags.
            // ApplyChanges checks the same condition before calling.
            if (checkItem.Checked || coverSaveItem.Checked)
                return;

            try {
                // With no preview image, the user is asked whether to delete the cover file or
                // files. With an image, the user is asked whether to write it as JPEG. Any
                // exception, including file I/O errors, is swallowed, so failures give no message.
                if (PicturePreview.Image == null) {
                    string cext = Localization.StringTable.J2s(69010);
                    if (hideItem.Checked)        cext = Localization.StringTable.J2s(69030);
                    else if (lockItem.Checked)   cext = Localization.StringTable.J2s(69056);

                    if (System.Windows.Forms.DialogResult.Yes == XtraMessageBox.Show(this, string.Format(Localization.StringTable.J2s(69082), cext), Localization.StringTable.J2s(68960), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1)) {
                        // The default target is a fixed name in the media file's folder. hideItem
                        // uses the media file's own name with the extension swapped, and lockItem
                        // uses the album title.
                        string cviname = Path.Combine(Path.GetDirectoryName(currentMedia.Filename), Localization.StringTable.J2s(69156));
                        if (hideItem.Checked) {
                            cviname = Path.ChangeExtension(currentMedia.Filename, Localization.StringTable.J2s(68666));
                        } else if (lockItem.Checked) {
                            // Characters not allowed in Windows file names are replaced: ? * |
                            // become _, \ / : become -, " becomes ', and < > become parentheses.
                            // For example, album "A/B: C?" gives "A-B- C_".
                            cviname = Path.Combine(Path.GetDirectoryName(currentMedia.Filename), albumText.Text.Replace('?', '_').Replace('*', '_').Replace('|', '_').Replace('\\', '-').Replace('/', '-').Replace(':', '-').Replace('"', '\'').Replace('<', '(').Replace('>', ')') + Localization.StringTable.J2s(68666));
                        }
                        if (File.Exists(cviname))
                            File.Delete(cviname);

                        // Unless hideItem is checked, a second file with another fixed name in the
                        // same folder is deleted as well.
                        if (!hideItem.Checked) {
                            cviname = Path.Combine(Path.GetDirectoryName(currentMedia.Filename), Localization.StringTable.J2s(69184));
                            if (File.Exists(cviname))
                                File.Delete(cviname);
                        }
                    }
                } else {
                    string cviname = Path.Combine(Path.GetDirectoryName(currentMedia.Filename), Localization.StringTable.J2s(69156));
                    if (hideItem.Checked) {
                        cviname = Path.ChangeExtension(currentMedia.Filename, Localization.StringTable.J2s(68666));
                    } else if (lockItem.Checked && !string.IsNullOrEmpty(albumText.Text)) {
                        cviname = Path.Combine(Path.GetDirectoryName(currentMedia.Filename), albumText.Text.Replace('?', '_').Replace('*', '_').Replace('|', '_').Replace('\\', '-').Replace('/', '-').Replace(':', '-').Replace('"', '\'').Replace('<', '(').Replace('>', ')') + Localization.StringTable.J2s(68666));
                    }

                    string cx = Localization.StringTable.J2s(69208);
                    if (hideItem.Checked)        cx = Localization.StringTable.J2s(69234);
                    else if (lockItem.Checked)   cx = Localization.StringTable.J2s(69264);
                    if (System.Windows.Forms.DialogResult.Yes == XtraMessageBox.Show(this, string.Format(Localization.StringTable.J2s(69296), cx, Path.GetFileName(cviname)), Localization.StringTable.J2s(69488), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1)) {
                        TagPicture.SaveImageToFile(PicturePreview.Image, cviname, ImageFormat.Jpeg);
                        // Unless hideItem is checked, the same image is also written to the second
                        // fixed-name file.
                        if (!hideItem.Checked) {
                            cviname = Path.Combine(Path.GetDirectoryName(currentMedia.Filename), Localization.StringTable.J2s(69184));
                            TagPicture.SaveImageToFile(PicturePreview.Image, cviname, ImageFormat.Jpeg);
                        }
                    }
                }
            } catch {
            }
        }

        private void HandleDragEnter(object sender, DragEventArgs e)
        {
            // Only file drops are accepted, shown as a copy. Without setting Effect, DragDrop
            // would not fire.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.Copy;
        }

        private void HandleDragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop)) {
                // Only the first dropped file is used. A failed load is swallowed and the earlier
                // preview stays.
                string[] files = e.Data.GetData(DataFormats.FileDrop, true) as string[];
                if (files != null && files.Length > 0) {
                    try {
                        PicturePreview.Image = TagPicture.LoadImageFromFile(files[0]);
                    }
                    catch {
                    }
                    if (PicturePreview.Image != null && checkItem.Checked) {
                        if (AppRuntime.Config.CoverSaveAsTAG)   coverSaveItem.Checked = true;
                        else                                    pinItem.Checked = true;
                    }
                    // SAVE_PICTURE is set whenever a file list was dropped, even if the image did
                    // not load.
                    MetaSaveType |= SaveMetaDataType.SAVE_PICTURE;
                }
            }
        }

        private void ShowCoverPreview(object sender, EventArgs e)
        {
            if (PicturePreview.Image != null) {
                Point loc = PointToScreen(PicturePreview.Location);
                // The viewer's left edge is moved so that an image up to 450 pixels wide lines up
                // with the preview's right edge. For example, a 200-wide preview and a 1000-wide
                // image give an offset of 200-450 = -250.
                loc.Offset(PicturePreview.Width - (PicturePreview.Image.Width > 450 ? 450 : PicturePreview.Image.Width), 0);

                using (ImageView iv = new ImageView(loc, PicturePreview.Image))
                    iv.ShowDialog(this);
            }
        }

        private void UpdateMenuState(object sender, CancelEventArgs e)
        {
            // Cancelling stops the menu from opening when there is no local audio entry. The item
            // states below are still updated.
            if (currentMedia == null || !currentMedia.IsAudioFile || currentMedia.IsURL) {
                e.Cancel = true;
            }

            normalizeItem.Enabled = (PicturePreview.Image != null);
            // The paste item is enabled only when the clipboard holds one of the two formats the
            // paste handler accepts.
            if (Clipboard.ContainsImage() || Clipboard.ContainsText())    newItem.Enabled = true;
            else                                                         newItem.Enabled = false;
        }

        private string RatingIndexToText(int index)
        {
            string value = Localization.StringTable.J2s(15902);
            // Indexes 1 to 5 map to five table strings. Every other index, including -1 for no
            // selection, gives the default text also set above.
            switch (index) {
                case 1:     value = Localization.StringTable.J2s(69534); break;
                case 2:     value = Localization.StringTable.J2s(69542); break;
                case 3:     value = Localization.StringTable.J2s(69550); break;
                case 4:     value = Localization.StringTable.J2s(69558); break;
                case 5:     value = Localization.StringTable.J2s(69566); break;
                default:    value = Localization.StringTable.J2s(15902); break;
            }
            return value;
        }

        /// <summary>
        /// The reverse of RatingIndexToText, used to turn stored rating text into a combo index in
        /// 0..5. Null or empty text gives 0.
        /// </summary>
        private int RatingTextToIndex(string text)
        {
            if (string.IsNullOrEmpty(text))
                return 0;

            int value = 0;
            try {
                uint r = 0;
                if (uint.TryParse(text, out r)) {
                    // Numbers are grouped in steps of 20: 81 and up gives 5, 61..80 gives 4,
                    // 41..60 gives 3, 21..40 gives 2, 1..20 gives 1, and 0 gives 0. So "75" gives
                    // 4. Negative numbers fail the uint parse and go through the word matching
                    // instead.
                    if (r > 80)             value = 5;
                    else if (r > 60)        value = 4;
                    else if (r > 40)        value = 3;
                    else if (r > 20)        value = 2;
                    else if (r > 0)         value = 1;
                    else                    value = 0;
                } else {
                    // Non-numeric text is lower-cased with the current culture and matched against
                    // table words. Text that matches nothing gives 0.
                    string lower = text.ToLower();
                    if (lower == Localization.StringTable.J2s(11974) || lower == Localization.StringTable.J2s(12018))
                        value = 5;
                    else if (lower == Localization.StringTable.J2s(11996) || lower == Localization.StringTable.J2s(12032) || lower == Localization.StringTable.J2s(12052))
                        value = 4;
                    else if (lower == Localization.StringTable.J2s(12064) || lower == Localization.StringTable.J2s(12088))
                        value = 3;
                    else if (lower == Localization.StringTable.J2s(12098) || lower == Localization.StringTable.J2s(12116))
                        value = 2;
                    else if (lower == Localization.StringTable.J2s(12076) || lower == Localization.StringTable.J2s(80))
                        value = 1;
                    else
                        value = 0;
                }
            }
            catch {
            }
            return value;
        }

        private void OnReloadClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ReloadTrack();
        }

        private void ReloadTrack()
        {
            // For local audio, in-memory edits are discarded and tags are re-read before LoadEntry
            // refreshes the editors. For other entries, including null, only LoadEntry runs.
            if (currentMedia != null && currentMedia.IsAudioFile && !currentMedia.IsURL) {
                currentMedia.ResetAll(false);
                currentMedia.GetTagInfo(true, 0);
            }
            LoadEntry(currentMedia, true);
        }

        private void OnResetGainClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ResetReplayGain();
        }

        private void ResetReplayGain()
        {
            if (currentMedia == null)
                return;
            // -1 marks gain and peak as unknown. UpdateInfoDisplay then shows 0 and locks the gain
            // spin, and the pending flag makes ApplyChanges set SAVE_REPLAYGAIN.
            currentMedia.ReplayGain = -1.0f;
            currentMedia.ReplayGainPeak = -1.0f;
            hasPendingChanges = true;
            UpdateInfoDisplay();
        }

        private void UpdateInfoDisplay()
        {
            if (currentMedia == null)
                return;

            FileInfo fi = null;
            try {
                // Any exception here, such as TAGs being null or FileInfo.Length failing on a
                // missing file, replaces the whole label with fixed text.
                fi = new FileInfo(currentMedia.TAGs.filename);
                copyrightLabel.Text = string.Format(Localization.StringTable.J2s(69576), 
                    Utils.BASSChannelTypeToString(currentMedia.TAGs.channelinfo.ctype),
                    currentMedia.TAGs.bitrate,
                    currentMedia.TAGs.channelinfo.freq,
                    Utils.ChannelNumberToString(currentMedia.TAGs.channelinfo.chans),
                    currentMedia.TAGs.duration,
                    fi == null ? -1 :   fi.Length,
                    fi == null ? DateTime.Now : fi.CreationTime,
                    fi == null ? DateTime.Now : fi.LastWriteTime,
                    currentMedia.TAGs.replaygain_track_gain >= -60.0f ? currentMedia.TAGs.replaygain_track_gain : float.NaN,
                    currentMedia.TAGs.replaygain_track_peak >= .0f ? Utils.LevelToDB(currentMedia.TAGs.replaygain_track_peak, 1) : Double.NaN,
                    currentMedia.Tempo != .0f ? currentMedia.Tempo : float.NaN,
                    currentMedia.Gain != 1.0f ? Utils.LevelToDB(currentMedia.Gain, 1) : Double.NaN
                    );
            } catch {
                copyrightLabel.Text = Localization.StringTable.J2s(67990);
            }
            // A non-positive gain, including the -1 unknown value, shows 0 dB and makes the spin
            // read-only, so ApplyChanges will not overwrite it. A positive level is shown in dB,
            // so 0.5 appears as about -6.02.
            if (currentMedia.ReplayGain <= 0.0f) {
                replayGainSpin.Value = 0.0M;
                replayGainSpin.Properties.ReadOnly = true;
            } else {
                replayGainSpin.Value = (decimal)Utils.LevelToDB((double)currentMedia.ReplayGain, 1.0f);
                replayGainSpin.Properties.ReadOnly = false;
            }
            // The peak level appears in gapSpin in dB, so a peak of 1.0 shows as 0 and an unknown
            // peak shows as 0.
            if (currentMedia.ReplayGainPeak <= 0.0f)    gapSpin.Value = 0.0M;
            else                                        gapSpin.Value = (decimal)Utils.LevelToDB((double)currentMedia.ReplayGainPeak, 1.0f);
        }

        private void OnInfoMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                ReloadTrack();
        }

        private void OnGainMouseClick(object sender, MouseEventArgs e)
        {
            // A left click queues peak analysis. Any other button clears the replay gain values.
            if (e.Button == MouseButtons.Left)          QueuePeakAnalysis();
            else                                        ResetReplayGain();
        }

        private void OnSaveRemoveMouseUp(object sender, MouseEventArgs e)
        {
            // Acts only on local audio files. A left click saves the metadata file, and any other
            // button deletes it.
            if (currentMedia != null && currentMedia.IsAudioFile && !currentMedia.IsURL) {
                if (e.Button == MouseButtons.Left)      SaveTagsToFile();
                else                                    DeleteTagFile();
            }
        }

        private void SaveTagsToFile()
        {
            if (currentMedia != null) {
                // ApplyChanges(false) moves the editor values into the entry without calling
                // PlayerHelper.SaveTrackData. SaveMetaDataToFile then writes them, and its return
                // value picks the message shown.
                ApplyChanges(false);
                if (currentMedia.SaveMetaDataToFile(true))
                    XtraMessageBox.Show(this, Localization.StringTable.J2s(70164), Localization.StringTable.J2s(70270), MessageBoxButtons.OK);
                else
                    XtraMessageBox.Show(this, Localization.StringTable.J2s(70310), Localization.StringTable.J2s(70270), MessageBoxButtons.OK);
            }
        }

        private void DeleteTagFile()
        {
            if (currentMedia == null)
                return;

            // The return value of RemoveMetaDataFile selects the success or failure message.
            if (currentMedia.RemoveMetaDataFile())
                XtraMessageBox.Show(this, Localization.StringTable.J2s(70404), Localization.StringTable.J2s(70510), MessageBoxButtons.OK);
            else
                XtraMessageBox.Show(this, Localization.StringTable.J2s(70554), Localization.StringTable.J2s(70510), MessageBoxButtons.OK);
        }
    }
}
