/*
 * Helpers on the player form for the loaded track: they read tags into a tree, find a cover image,
 * set the info label and rebuild the waveform after a load. LoadTags can fill in missing native
 * tags, then queues PopulateTagTree on the UI thread with BeginInvoke. RefreshTrackAfterLoad
 * removes the saved waveform file, rebuilds the waveform, queues peak analysis when replay gain
 * data is missing, then syncs the waveform to the channel. Failures in tag, file, waveform and
 * stream work are caught and ignored.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Audio.Runtime;
using DevExpress.XtraEditors;
using Un4seen.Bass;
using Un4seen.Bass.AddOn.Tags;

namespace ProppFrexx
{
	public partial class PFLPlayer : XtraForm
    {
        private void LoadTags()
        {
            try
            {
                // Tags are read again only for audio files with at most one native tag, so tags
                // that are already loaded are not read twice.
                if (currentMedia.IsAudioFile && (currentMedia.TAGs.NativeTagsCount <= 1))
                {
                    // The global flag is on only for this read; the inner catch makes sure it is
                    // turned off again even if GetTagInfo throws.
                    BassTags.EvalNativeTAGs = true;
                    try
                    {
                        currentMedia.GetTagInfo(true, 0);
                    }
                    catch
                    {
                    }
                    BassTags.EvalNativeTAGs = false;
                }
                // The tree is a control, so filling it is queued to the form's thread and not run
                // on the caller's thread.
                base.BeginInvoke(new MethodInvoker(PopulateTagTree));
            }
            catch
            {
            }
        }

        private void PopulateTagTree()
        {
            try
            {
                historyTree.BeginUnboundLoad();
                historyTree.ClearNodes();
                string[] nativeTags = currentMedia.TAGs.NativeTags;
                foreach (string text in nativeTags)
                {
                    // Splits at the first '=' or ':' into at most two parts, so "TITLE=A:B" gives
                    // name "TITLE" and value "A:B"; entries with neither sign are skipped.
                    string[] array = text.Split(new char[] { '=', ':' }, 2);
                    if (array.Length == 2)
                    {
                        historyTree.AppendNode(array, null);
                    }
                }
                historyTree.EndUnboundLoad();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Clears all five cue markers: cue-in, full level, next, fade-out and cue-out.
        /// </summary>
        private void ClearAllPositions()
        {
            CueInPositionClear();
            FullLevelPositionClear();
            NextPositionClear();
            FadeOutPositionClear();
            CueOutPositionClear();
        }

        private Image GetCoverImage()
        {
            try
            {
                // An embedded picture is used first; searching through GetPicture is the fallback.
                if (currentMedia.TAGs.PictureCount > 0)
                {
                    return currentMedia.TAGs.PictureGetImage(0);
                }
                TagPicture tagPicture = currentMedia.GetPicture();
                if (tagPicture != null)
                {
                    // The found picture replaces any tag pictures, so a later call returns it from
                    // the first branch.
                    currentMedia.TAGs.RemoveAllPictures();
                    currentMedia.TAGs.AddPicture(tagPicture);
                    return tagPicture.PictureImage;
                }
                // When nothing is found, an empty picture is stored, so PictureCount is no longer
                // zero and later calls skip the search.
                currentMedia.TAGs.AddPicture(new TagPicture(string.Empty));
            }
            catch
            {
            }
            return null;
        }

        private void HideInfoLabel()
        {
            infoLabel.Visible = false;
        }


        private void UpdateInfoLabel()
        {
            // With a positive duration the label shows the formatted time and the filename; with
            // zero or unknown duration it shows only the filename.
            if (currentMedia.EffectiveDuration > TimeSpan.Zero)
            {
                infoLabel.Text = string.Format(Localization.StringTable.J2s(65714), Utils.FixTimespan(currentMedia.EffectiveDuration.TotalSeconds, Localization.StringTable.J2s(65752)), currentMedia.Filename);
            }
            else
            {
                infoLabel.Text = currentMedia.Filename;
            }
            infoLabel.Visible = true;
        }


        private void ShowInfoLabel()
        {
            infoLabel.Visible = true;
        }


        private void HideTrackInfo()
        {
            infoLabel.Visible = false;
        }


        private void SetInfoLabelPlaceholder()
        {
            infoLabel.Text = Localization.StringTable.J2s(65782);
        }

        private void SaveWaveFormAfterDelay()
        {
            try
            {
                // Blocks the calling thread for 500 ms before saving.
                Thread.Sleep(500);
                if (waveForm != null && (currentMedia != null))
                {
                    waveForm.WaveFormSaveToFile(this.currentMedia.Filename + Localization.StringTable.J2s(65884), true);
                }
            }
            catch
            {
            }
        }

        #region Updating

        private void RefreshTrackAfterLoad()
        {
            try
            {
                // Same file suffix that SaveWaveFormAfterDelay writes, so a stale saved waveform
                // is deleted before the rebuild.
                string text = currentMedia.Filename + Localization.StringTable.J2s(65884);
                try
                {
                    if (File.Exists(text))
                    {
                        File.Delete(text);
                    }
                }
                catch
                {
                }
                if (waveForm != null)
                {
                    waveForm.Reset();
                    waveForm = null;
                }
                // True only when auto-calculation is on and either the gain or the peak value is
                // missing; LoadWaveForm receives it by ref and may change it.
                bool bParam = AppRuntime.Config.ReplayGainAutoCalc && (!TrackHasReplayGain || !TrackHasReplayGainPeak);
                LoadWaveForm(ref bParam);
                if (bParam)
                {
                    QueuePeakAnalysis();
                }
                if (waveForm != null)
                {
                    waveForm.SyncPlayback(ChannelHandle);
                }
                AssignTrackData(currentMedia);
            }
            catch
            {
            }
        }

        #endregion

        private void ResetPlaybackState()
        {
            this.UpdateReplayGainFactor(true);
            this.UpdateInfoDisplay();
        }

        private int CreateSourceStream()
        {
            try
            {
                // Returns the stream handle; 0 means no stream was created, including when the
                // call throws.
                return PlayerHelper.CreateSourceStream(this.currentMedia.EffectiveFilename, true, this.mixer.OutputConfig.OutputFrequency);
            }
            catch
            {
            }
            return 0;
        }
    }
}
