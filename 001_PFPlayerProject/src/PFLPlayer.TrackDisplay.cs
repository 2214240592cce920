/*
 * Fills the player's track display from currentMedia and handles clicks on the waveform control.
 * UpdateDisplay copies the entry type, track-end indicator and tag fields into the labels and
 * combos. For local audio files it also loads the cover on a worker thread and shows it on the UI
 * thread. The click handler toggles Hook on a left click. On other buttons, while cueInArmed is
 * set, it starts or stops a preview stream held in reverbPreset and mixed into mixer's
 * MixerStream.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using Audio.Runtime;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.Data;
using DevExpress.XtraNavBar;
using TagLib;
using Un4seen.Bass;
using Un4seen.Bass.AddOn.Fx;
using Un4seen.Bass.AddOn.Mix;
using Un4seen.Bass.Misc;

namespace ProppFrexx
{
    #region PFLPlayer
    /// <summary>
    /// The PFLPlayer
    /// </summary>
    public partial class PFLPlayer : XtraForm
    {
        private async void UpdateDisplay()
        {
            // isFadeIn is cleared while the two combos get their values and restored afterward, so
            // anything that reads it during these assignments sees false.
            bool updating = this.isFadeIn;
            this.isFadeIn = false;
            this.modeImageCombo.EditValue = (int)this.currentMedia.EntryType;
            this.sourceCombo.EditValue = this.currentMedia.TrackEndIndicator;
            this.isFadeIn = updating;

            // Only audio files let the user change the mode; for other entries the combo is
            // read-only and its first button is hidden.
            if (this.currentMedia.IsAudioFile)
            {
                this.modeImageCombo.Properties.ReadOnly = false;
                (this.modeImageCombo.Properties as RepositoryItemButtonEdit).Buttons[0].Visible = true;
            }
            else
            {
                this.modeImageCombo.Properties.ReadOnly = true;
                (this.modeImageCombo.Properties as RepositoryItemButtonEdit).Buttons[0].Visible = false;
            }

            // Falls back to Trackname when the tag title is null or empty.
            if (string.IsNullOrEmpty(this.currentMedia.Title))
            {
                this.totalLabel.Text = this.currentMedia.Trackname;
            }
            else
            {
                this.totalLabel.Text = this.currentMedia.Title;
            }

            this.timeLabel.Text = this.currentMedia.Artist;
            this.totalLabel.ToolTip = this.totalLabel.Text;
            this.timeLabel.ToolTip = this.timeLabel.Text;
            this.artistLabel.Text = this.currentMedia.Album;
            this.artistLabel.ToolTip = this.artistLabel.Text;
            this.bpmLabel.Text = this.currentMedia.Year;
            this.keyLabel.Text = this.currentMedia.Genre;


            // Technical details come from TAGs only for audio files that have tag data; otherwise
            // the else branch blanks those labels and the cover.
            if (this.currentMedia.IsAudioFile && this.currentMedia.TAGs != null)
            {
                this.statusLabel2.Text = this.currentMedia.TAGs.albumartist;
                this.statusLabel2.ToolTip = this.statusLabel2.Text;

                this.sizeLabel.Text = Un4seen.Bass.Utils.BASSChannelTypeToString(this.currentMedia.TAGs.channelinfo.ctype) + Translation.Get(TKey.Player__TEXT_Channels) + Un4seen.Bass.Utils.ChannelNumberToString(this.currentMedia.TAGs.channelinfo.chans);

                // With no positive bitrate, for example a bitrate of 0, the label shows the
                // channel-count text instead of a bitrate.
                if (this.currentMedia.TAGs.bitrate > 0)
                {
                    this.fileLabel.Text = string.Format(Translation.Get(TKey.Player__TEXT_Bitrate__), this.currentMedia.TAGs.bitrate);
                }
                else
                {
                    this.fileLabel.Text = Un4seen.Bass.Utils.ChannelNumberToString(this.currentMedia.TAGs.channelinfo.chans);
                }

                this.fileLabel.ToolTip = this.currentMedia.TAGs.channelinfo.ToString();
                this.keyLabel.ToolTip = this.keyLabel.Text;

                // URLs get no cover lookup, so the picture already shown stays in place for them.
                if (!this.currentMedia.IsURL)
                {
                    try
                    {
                        // Calculate Image in Background
                        System.Drawing.Image picture = null;
                        // GetCoverImage runs on a worker thread, and the await resumes on the UI
                        // thread, where setting the picture box is allowed. Any failure is
                        // swallowed and leaves the previous image.
                        picture = await Task.Run(() => this.GetCoverImage());
                        // Update PictureBox on Main Thread
                        this.PicturePreview.Image = picture;
                    }
                    catch
                    { }
                }
            }
            else
            {
                this.statusLabel2.Text = string.Empty;
                this.statusLabel2.ToolTip = string.Empty;

                this.bpmLabel.ToolTip = this.bpmLabel.Text;
                this.keyLabel.ToolTip = this.keyLabel.Text;
                this.sizeLabel.Text = string.Empty;
                this.sizeLabel.ToolTip = string.Empty;
                this.fileLabel.Text = string.Empty;
                this.fileLabel.ToolTip = string.Empty;

                try
                {
                    this.PicturePreview.Image = null;
                }
                catch { }
            }
        }

        /// <summary>
        /// A left click toggles Hook. Other buttons act only while cueInArmed is set, and they work
        /// as a start/stop toggle for a preview stream kept in reverbPreset.
        /// </summary>
        private async void WaveFormCtrl_MouseClick(object sender, MouseEventArgs e)
        {
            if (this.currentMedia != null && this.currentMedia.IsAudioFile)
            {
                if (e.Button == MouseButtons.Left)
                    this.Hook = !this.Hook;
                else
                {
                    if (this.cueInArmed)
                    {
                        // A second click while the preview is still playing stops it: the stream
                        // is taken out of the mixer, freed, and the handle reset to 0.
                        if (this.reverbPreset != 0 && Bass.BASS_ChannelIsActive(this.reverbPreset) == BASSActive.BASS_ACTIVE_PLAYING)
                        {
                            BassMix.BASS_Mixer_ChannelRemove(this.reverbPreset);
                            Bass.BASS_StreamFree(this.reverbPreset);
                            this.reverbPreset = 0;
                            return;
                        }

                        // A leftover stream that is no longer playing is released before a new one
                        // is built, so at most one preview handle exists at a time.
                        if (this.reverbPreset != 0)
                        {
                            BassMix.BASS_Mixer_ChannelRemove(this.reverbPreset);
                            Bass.BASS_StreamFree(this.reverbPreset);
                            this.reverbPreset = 0;
                        }

                        // -1 and double.MaxValue mark unset cue points. Both must be set;
                        // otherwise the message below is shown.
                        if (this.cuePoint.CueIn != -1 && this.cuePoint.CueOut != double.MaxValue)
                        {
                            // The source stream is built off the UI thread. A result of 0 means it
                            // could not be created, and nothing is added to the mixer.
                            int cuedecode = await Task.Run(() => this.CreateSourceStream());
                            this.reverbPreset = cuedecode;

                            if (this.reverbPreset != 0)
                            {
                                // BASS_STREAM_AUTOFREE lets BASS free the stream when it ends.
                                // Downmix follows the global audio setting, as in AddMixerSource.
                                BASSFlag flag = BASSFlag.BASS_STREAM_AUTOFREE;
                                if (AppRuntime.Config.AUDIO_Downmix)
                                    flag |= BASSFlag.BASS_MIXER_DOWNMIX;

                                BassMix.BASS_Mixer_StreamAddChannelEx(this.mixer.MixerStream, this.reverbPreset, flag, 0, 0);
                            }
                            return;
                        }
                        XtraMessageBox.Show(this, Translation.Get(TKey.Player__MESSAGE_SetCueIn_CueOut), Translation.Get(TKey.Common_Informations), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
            }
        }
    }
    #endregion
}
