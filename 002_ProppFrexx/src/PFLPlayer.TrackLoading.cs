/*
 * Loads, shows and clears tracks for the prelisten player form, working on the loaded entry held
 * in ELB and the channel handle okL. OpenTrack turns the entry's cue, full-level, fade-out, next
 * and cue-out times from seconds into channel byte positions, then refreshes the waveform tabs,
 * track info and markers; CloseTrack clears those same five positions. While positions are being
 * set, gkb is true and MLQ is false, and both are flipped back before any control is refreshed.
 * The remaining helpers set title, cover and player images and report errors by stopping playback
 * and writing to two labels.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Threading;

using Un4seen.Bass;
using Un4seen.Bass.AddOn.Fx;
using Un4seen.Bass.AddOn.Mix;
using Un4seen.Bass.AddOn.Tags;
using Un4seen.Bass.Misc;

using DevExpress.XtraEditors;

namespace ProppFrexx
{
    /// <summary>
    /// Represents a prelisten player.
    /// </summary>
    public partial class PFLPlayer : DevExpress.XtraEditors.XtraForm
    {
        #region Methods
        /// <summary>
        /// Resets the five cue-related positions that OpenTrack fills; no stream or entry is
        /// released here.
        /// </summary>
        private void CloseTrack()
        {
            #region Clear All
            CueInPositionClear();
            FullLevelPositionClear();

            NextPositionClear();
            FadeOutPositionClear();
            CueOutPositionClear();
            #endregion
        }

        private void ProcessEvents()
        {
            try
            {
                // Goes through each event entry and builds an embedded playlist stream for track
                // and playlist inserts, freeing it right away; the ref results stay in locals and
                // are discarded.
                int numEvents = this.ELB.GetEventEntryCount();
                for (int e = 0; e < numEvents; e++)
                {
                    EventEntry eventEntry = this.ELB.GetEventEntry(e);
                    if (eventEntry.EventType == TrackEventType.TrackInsert)
                    {
                        long decodePosition = 0;
                        int playlistPosition = 0;
                        long playPosition = long.MaxValue;

                        // Each insert has its own try block, so one failing entry does not stop
                        // the loop from handling the rest.
                        try
                        {
                            List<MediaEntry> mediaList = new List<MediaEntry>(1);
                            // Data holds either a ready MediaEntry or a plain string, which is
                            // wrapped in a new MediaEntry with an empty second field and a zero
                            // TimeSpan.
                            if (eventEntry.Data is MediaEntry) mediaList.Add(eventEntry.Data as MediaEntry);
                            else mediaList.Add(new MediaEntry(eventEntry.Data as string, string.Empty, TimeSpan.Zero));
                            int stream = PlayerHelper.CreateEmbeddedPlaylistStream(mediaList, this.Output.yau.OutputFrequency, false, true, true, false, ref decodePosition, ref playlistPosition, ref playPosition);
                            Bass.BASS_StreamFree(stream);
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else if (eventEntry.EventType == TrackEventType.PlaylistInsert)
                    {
                        long decodePosition = 0;
                        int playlistPosition = 0;
                        string title = string.Empty;

                        long playPosition = long.MaxValue;

                        try
                        {
                            int stream = PlayerHelper.CreateEmbeddedPlaylistStream(eventEntry.Data as string, this.Output.yau.OutputFrequency, false, true, true, false, ref decodePosition, ref playlistPosition, ref title, ref playPosition);
                            Bass.BASS_StreamFree(stream);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void HandleBASSError()
        {
            // Stopping comes first, so the error text is shown on a player that is no longer
            // running; the message is whatever BassHelper reports for the last BASS error.
            this.Stop();
            this.cej.Text = "ERROR";
            this.reQ.Text = BassHelper.GetErrorMessage();
        }

        private void HandleGenericError()
        {
            this.Stop();
            this.cej.Text = "ERROR";
            this.reQ.Text = "An error has occured.";
        }

        private void UpdateAlbumCover()
        {
            // The picture is read on the calling thread; a null picture leaves both images as they
            // were.
            TagPicture tp = this.ELB.GetPicture();
            if (tp != null)
            {
                // Off the UI thread the assignment is queued with BeginInvoke; on the UI thread it
                // happens only once the handle exists. UX4 always gets the same image as kND.
                if (this.InvokeRequired)
                {
                    try
                    {
                        this.BeginInvoke(new MethodInvoker(
                            delegate
                            {
                                this.kND.Image = tp.PictureImage;
                                this.UX4.Image = this.kND.Image;
                            }));
                    }
                    catch (Exception)
                    {
                    }
                }
                else if (this.IsHandleCreated)
                {
                    this.kND.Image = tp.PictureImage;
                    this.UX4.Image = this.kND.Image;
                }
            }
        }

        private void ResetTrackTitleVisibility()
        {
            this.Re9.Visible = false;
        }

        private delegate long WaveFormPositionProvider(ref WaveForm waveForm);

        private void SetTrackTitleAndTotalTime()
        {
            // A positive duration is put in front of the file name in mm:ss form; a zero or
            // negative duration shows only the file name.
            if (this.ELB.EffectiveDuration > TimeSpan.Zero)
            {
                this.Re9.Text = string.Format("[{0}] {1}", Utils.FixTimespan(this.ELB.EffectiveDuration.TotalSeconds, "mm:ss"), this.ELB.Filename);
            }
            else
            {
                this.Re9.Text = this.ELB.Filename;
            }
            this.Re9.Visible = true;
        }

        private void ShowTrackTitle()
        {
            this.Re9.Visible = true;
        }

        private void HideTrackTitle()
        {
            this.Re9.Visible = false;
        }

        private void ClearTrackTitle()
        {
            this.Re9.Text = "Load a track ... ";
        }

        private void SaveWaveForm()
        {
            try
            {
                // Blocks the calling thread for 500 ms before the null checks and the save, and
                // any exception is swallowed.
                Thread.Sleep(500);
                if (this.XLy != null && this.ELB != null)
                {
                    // The full file name gets ".WAV" appended, so song.mp3 is saved as
                    // song.mp3.WAV next to the track.
                    this.XLy.WaveFormSaveToFile(this.ELB.Filename + ".WAV", true);
                }
            }
            catch (Exception)
            {
            }
        }

        private void OpenTrack()
        {
            this.gkb = true;
            this.MLQ = false;
            // When JLV is set, the positions already held are kept and none are read from the
            // entry.
            if (!this.JLV)
            {
                // Unset times are -1 for cue-in and full-level but double.MaxValue for fade-out,
                // next and cue-out. Bytes depend on the channel format: for 44.1 kHz stereo
                // 16-bit, 2.0 s becomes 352800 bytes.
                if (this.ELB.CueIn != -1d)
                {
                    this.CueInPosition = Bass.BASS_ChannelSeconds2Bytes(this.okL, this.ELB.CueIn);
                }
                else
                {
                    this.CueInPositionClear();
                }

                if (this.ELB.FullLevel != -1d)
                {
                    this.FullLevelPosition = Bass.BASS_ChannelSeconds2Bytes(this.okL, this.ELB.FullLevel);
                }
                else
                {
                    this.FullLevelPositionClear();
                }

                if (this.ELB.FadeOut != double.MaxValue)
                {
                    this.FadeOutPosition = Bass.BASS_ChannelSeconds2Bytes(this.okL, this.ELB.FadeOut);
                }
                else
                {
                    this.FadeOutPositionClear();
                }
                if (this.ELB.Next != double.MaxValue)
                {
                    this.NextPosition = Bass.BASS_ChannelSeconds2Bytes(this.okL, this.ELB.Next);
                }
                else
                {
                    this.NextPositionClear();
                }
                if (this.ELB.CueOut != double.MaxValue)
                {
                    this.CueOutPosition = Bass.BASS_ChannelSeconds2Bytes(this.okL, this.ELB.CueOut);
                }
                else
                {
                    this.CueOutPositionClear();
                }
            }

            this.MLQ = true;
            this.gkb = false;

            this.WaveFormTabsSwitch();

            this.UpdateTrackInfoControls(true, true);
            // With no current cue point (zero or less), the markers and scroll follow cue-in and a
            // playing or paused track jumps to CuePointCurrent.
            if (this.CuePointCurrent <= 0)
            {
                this.SetMarkersAndScrollPosition(this.CueInPosition);
                if (this.IsPlayingPaused)
                {
                    this.TrackPosition = this.CuePointCurrent;
                }
            }
            else
            {
                if (this.IsPlayingPaused)
                {
                    // TrackPosition is assigned to itself so its setter runs again with the
                    // current value.
                    this.TrackPosition = this.TrackPosition;
                }
            }
        }

        private void UpdatePlayerImage()
        {
            // Invalidate makes the control repaint with the new background at once.
            this.qeb.BackgroundImage = this.GLO;
            this.qeb.Invalidate();
        }

        private void ClearPlayerImage()
        {
            this.qeb.BackgroundImage = null;
        }
        #endregion
    }
}
