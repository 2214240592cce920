/*
 * Runs the loop section of the pre-listen player form. There are five loop slots in loopInfos, and
 * currentLoop marks the active one; each slot holds byte positions LoopStart and LoopEnd, a
 * LoopType and an optional sample. Button and menu handlers pick a slot, set or clear its start
 * and end from the playhead, choose a beat-based loop length through playbackRate, and cycle the
 * loop type. Most changes go through SelectLoop, LoopChange, SetLoopStartPosition and
 * SetLoopEndPosition, which keep the LoopInfo, the labels, the waveform markers and, when
 * loopPointsEditable is set, the track's stored loop points (in seconds) in step. A LoopEnd of 0
 * means the slot has no loop: SetLoop is applied when it is nonzero and RemoveLoop otherwise.
 * Stored loop point changes set the SAVE_METADATA flag only when the auto-save option is on.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Timers;
using DevExpress;
using DevExpress.Skins;
using DevExpress.LookAndFeel;
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.Utils;
using System.Media;
using System.Collections.Concurrent;
using Un4seen.Bass;
using Un4seen.BassAsio;
using Un4seen.Bass.AddOn.Enc;
using Un4seen.Bass.AddOn.EncOpus;

namespace VelriFen
{
    public partial class PFLPlayer : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Steps the beat-length setting one notch per click, using the button's Tag string as the
        /// state: 0 → 0.25 → 0.5 → 1 → 2 → 4 → 8 → 16 → 32 → back to 0 (disabled). The matching
        /// popup menu item is checked so menu and button agree; popupMenuPlaybackRate_ItemClick
        /// sets the same Tag, rate and label values directly.
        /// </summary>
        void playbackRateButton_Click(object sender, System.EventArgs e)
        {
            // Clear every check mark first so that only the item picked in the switch below ends
            // up checked.
            foreach (BarItemLink l in popupMenuPlaybackRate.ItemLinks)
            {
                if (l.Item is BarCheckItem)
                {
                    ((BarCheckItem)l.Item).Checked = false;
                }
            }

            // A Tag matching no case, null included, leaves playbackRate and the label as they
            // were while every menu item stays unchecked.
            switch ((string)this.playbackRateButton.Tag)
            {
                case "0":
                    this.playbackRateButton.Tag = "0.25";
                    playbackRate = 0.25f;
                    this.labelControlPlaybackRate.Text = "Loop 1/32 Beat";
                    this.barCheckItemLoop025.Checked = true;
                    break;
                case "0.25":
                    this.playbackRateButton.Tag = "0.5";
                    playbackRate = 0.5f;
                    this.labelControlPlaybackRate.Text = "Loop 1/16 Beat";
                    this.barCheckItemLoop05.Checked = true;
                    break;
                case "0.5":
                    this.playbackRateButton.Tag = "1";
                    playbackRate = 1;
                    this.labelControlPlaybackRate.Text = "Loop 1 Beat";
                    this.barCheckItemLoop1.Checked = true;
                    break;
                case "1":
                    this.playbackRateButton.Tag = "2";
                    playbackRate = 2;
                    this.labelControlPlaybackRate.Text = "Loop 1/2 Beat";
                    this.barCheckItemLoop2.Checked = true;
                    break;
                case "2":
                    this.playbackRateButton.Tag = "4";
                    playbackRate = 4;
                    this.labelControlPlaybackRate.Text = "Loop 1/4 Beat";
                    this.barCheckItemLoop4.Checked = true;
                    break;
                case "4":
                    this.playbackRateButton.Tag = "8";
                    playbackRate = 8;
                    this.labelControlPlaybackRate.Text = "Loop 1/8 Beat";
                    this.barCheckItemLoop8.Checked = true;
                    break;
                case "8":
                    this.playbackRateButton.Tag = "16";
                    playbackRate = 16;
                    this.labelControlPlaybackRate.Text = "Loop 1/1 Beat";
                    this.barCheckItemLoop16.Checked = true;
                    break;
                case "16":
                    this.playbackRateButton.Tag = "32";
                    playbackRate = 32;
                    this.labelControlPlaybackRate.Text = "Loop 2/1 Beats";
                    this.barCheckItemLoop32.Checked = true;
                    break;
                case "32":
                    this.playbackRateButton.Tag = "0";
                    playbackRate = 0;
                    this.labelControlPlaybackRate.Text = "Loop Disabled";
                    this.barCheckItemLoopOff.Checked = true;
                    break;
            }

            // Only a slot that already has a loop end gets its end recomputed; with LoopEnd at 0
            // the new rate is just stored and used the next time a start or end is set.
            if (((LoopInfo)loopInfos[currentLoop]).LoopEnd != 0)
            {
                if (playbackRate > 0 && currentTrackInfo != null && currentTrackInfo.BPM >= 1)
                {
                    // The span is one beat's duration times playbackRate, converted to bytes for
                    // this stream. For example, at 120 BPM a beat is 0.5 s, so rate 4 gives 2 s,
                    // which is 352,800 bytes for a 16-bit stereo 44.1 kHz stream. Rate 0 or a BPM
                    // below 1 skips this and keeps the old end.
                    long loopEndPos = Bass.BASS_ChannelSeconds2Bytes(streamHandle, (Utils.BPM2Seconds(currentTrackInfo.BPM) * playbackRate));
                    // A span that converts to 0 or to the -1 error value is ignored, leaving the
                    // end unchanged.
                    if (loopEndPos > 0)
                    {
                        // The end is placed one span after the slot's start and capped at
                        // TrackLength, so a loop near the end of the track comes out shorter than
                        // the chosen beat count.
                        loopEndPos = ((LoopInfo)loopInfos[currentLoop]).LoopStart + loopEndPos;
                        if (loopEndPos > TrackLength)
                        {
                            loopEndPos = TrackLength;
                        }
                        ((LoopInfo)loopInfos[currentLoop]).LoopEnd = loopEndPos;
                        double dblLoopEnd = Bass.BASS_ChannelBytes2Seconds(streamHandle, loopEndPos);
                        this.loopEnd.Text = Utils.FixTimespan(dblLoopEnd, "MSN");
                        if (waveformControl1 != null)
                        {
                            waveformControl1.AddMarker("Loop End", loopEndPos);
                        }
                    }
                }
                // The zoomed waveform is redrawn only once it has been rendered, so the moved
                // marker becomes visible.
                if ((waveformControl1 != null) && (waveformControl1.IsRendered))
                {
                    RenderZoom_Click();
                }
                ((LoopInfo)loopInfos[currentLoop]).SetLoop();
            }
        }

        /// <summary>
        /// Menu counterpart of playbackRateButton_Click. It sets the Tag, rate and label for the
        /// clicked item so that a later button click continues the cycle from there, then applies
        /// the same loop-end recalculation.
        /// </summary>
        void popupMenuPlaybackRate_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // An item matching none of these branches changes no rate here, but is still the one
            // left checked below.
            if (e.Item == this.barCheckItemLoopOff)
            {
                this.playbackRateButton.Tag = "0";
                playbackRate = 0;
                this.labelControlPlaybackRate.Text = "Loop Disabled";
            }
            else if (e.Item == this.barCheckItemLoop025)
            {
                this.playbackRateButton.Tag = "0.25";
                playbackRate = 0.25f;
                this.labelControlPlaybackRate.Text = "Loop 1/32 Beat";
            }
            else if (e.Item == this.barCheckItemLoop05)
            {
                this.playbackRateButton.Tag = "0.5";
                playbackRate = 0.5f;
                this.labelControlPlaybackRate.Text = "Loop 1/16 Beat";
            }
            else if (e.Item == this.barCheckItemLoop1)
            {
                this.playbackRateButton.Tag = "1";
                playbackRate = 1;
                this.labelControlPlaybackRate.Text = "Loop 1 Beat";
            }
            else if (e.Item == this.barCheckItemLoop2)
            {
                this.playbackRateButton.Tag = "2";
                playbackRate = 2;
                this.labelControlPlaybackRate.Text = "Loop 1/2 Beat";
            }
            else if (e.Item == this.barCheckItemLoop4)
            {
                this.playbackRateButton.Tag = "4";
                playbackRate = 4;
                this.labelControlPlaybackRate.Text = "Loop 1/4 Beat";
            }
            else if (e.Item == this.barCheckItemLoop8)
            {
                this.playbackRateButton.Tag = "8";
                playbackRate = 8;
                this.labelControlPlaybackRate.Text = "Loop 1/8 Beat";
            }
            else if (e.Item == this.barCheckItemLoop16)
            {
                this.playbackRateButton.Tag = "16";
                playbackRate = 16;
                this.labelControlPlaybackRate.Text = "Loop 1/1 Beat";
            }
            else if (e.Item == this.barCheckItemLoop32)
            {
                this.playbackRateButton.Tag = "32";
                playbackRate = 32;
                this.labelControlPlaybackRate.Text = "Loop 2/1 Beats";
            }

            // Check only the clicked item and clear all others.
            foreach (BarItemLink l in popupMenuPlaybackRate.ItemLinks)
            {
                if (l.Item is BarCheckItem)
                {
                    BarCheckItem menuItem = (BarCheckItem)l.Item;
                    if (menuItem == e.Item)
                    {
                        menuItem.Checked = true;
                    }
                    else
                    {
                        menuItem.Checked = false;
                    }
                }
            }

            // As in playbackRateButton_Click, the end is recomputed from the slot's start only
            // when a loop end exists, the rate is above 0 and the BPM is at least 1, capped at
            // TrackLength.
            if (((LoopInfo)loopInfos[currentLoop]).LoopEnd != 0)
            {
                if (playbackRate > 0 && currentTrackInfo != null && currentTrackInfo.BPM >= 1)
                {
                    long loopEndPos = Bass.BASS_ChannelSeconds2Bytes(streamHandle, (Utils.BPM2Seconds(currentTrackInfo.BPM) * playbackRate));
                    if (loopEndPos > 0)
                    {
                        loopEndPos = ((LoopInfo)loopInfos[currentLoop]).LoopStart + loopEndPos;
                        if (loopEndPos > TrackLength)
                        {
                            loopEndPos = TrackLength;
                        }
                        ((LoopInfo)loopInfos[currentLoop]).LoopEnd = loopEndPos;
                        double dblLoopEnd = Bass.BASS_ChannelBytes2Seconds(streamHandle, loopEndPos);
                        this.loopEnd.Text = Utils.FixTimespan(dblLoopEnd, "MSN");
                        if (waveformControl1 != null)
                        {
                            waveformControl1.AddMarker("Loop End", loopEndPos);
                        }
                    }
                }
                if ((waveformControl1 != null) && (waveformControl1.IsRendered))
                {
                    RenderZoom_Click();
                }
                ((LoopInfo)loopInfos[currentLoop]).SetLoop();
            }
        }

        /// <summary>
        /// Left-click on the first slot button first stops any sample of the active slot. If this
        /// slot is already active and has a loop, the playhead jumps back to its start while
        /// playing or paused. Otherwise the slot is selected, and IsPlayingPaused is passed as
        /// setCuePoint so a running track moves to the new slot's start. Right-click empties the
        /// slot.
        /// </summary>
        void loopStartBtn_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ((LoopInfo)loopInfos[currentLoop]).StopSampleStream();
                this.playBtn.Text = "Play Sample";
                // For an active slot with no loop end, the else branch calls SelectLoop, which
                // returns at once because the index is unchanged and force is false.
                if ((currentLoop == 0) && (((LoopInfo)loopInfos[0]).LoopEnd != 0))
                {
                    if (IsPlayingPaused == true)
                    {
                        TrackPosition = ((LoopInfo)loopInfos[0]).LoopStart;
                    }
                }
                else
                {
                    SelectLoop(0, false, IsPlayingPaused);
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                // Clears slot 0 even when another slot is active; ClearLoop then refreshes the
                // controls for the active slot.
                ClearLoop(0);
            }
        }

        /// <summary>
        /// Same behaviour as loopStartBtn_MouseUp, for slot 1.
        /// </summary>
        void loopStartBtn2_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ((LoopInfo)loopInfos[currentLoop]).StopSampleStream();
                this.playBtn.Text = "Play Sample";
                if ((currentLoop == 1) && (((LoopInfo)loopInfos[1]).LoopEnd != 0))
                {
                    if (IsPlayingPaused == true)
                    {
                        TrackPosition = ((LoopInfo)loopInfos[1]).LoopStart;
                    }
                }
                else
                {
                    SelectLoop(1, false, IsPlayingPaused);
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                ClearLoop(1);
            }
        }

        /// <summary>
        /// Same behaviour as loopStartBtn_MouseUp, for slot 2.
        /// </summary>
        void loopStartBtn3_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ((LoopInfo)loopInfos[currentLoop]).StopSampleStream();
                this.playBtn.Text = "Play Sample";
                if ((currentLoop == 2) && (((LoopInfo)loopInfos[2]).LoopEnd != 0))
                {
                    if (IsPlayingPaused == true)
                    {
                        TrackPosition = ((LoopInfo)loopInfos[2]).LoopStart;
                    }
                }
                else
                {
                    SelectLoop(2, false, IsPlayingPaused);
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                ClearLoop(2);
            }
        }

        /// <summary>
        /// Same behaviour as loopStartBtn_MouseUp, for slot 3.
        /// </summary>
        void loopStartBtn4_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ((LoopInfo)loopInfos[currentLoop]).StopSampleStream();
                this.playBtn.Text = "Play Sample";
                if ((currentLoop == 3) && (((LoopInfo)loopInfos[3]).LoopEnd != 0))
                {
                    if (IsPlayingPaused == true)
                    {
                        TrackPosition = ((LoopInfo)loopInfos[3]).LoopStart;
                    }
                }
                else
                {
                    SelectLoop(3, false, IsPlayingPaused);
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                ClearLoop(3);
            }
        }

        /// <summary>
        /// Same behaviour as loopStartBtn_MouseUp, for slot 4, the last of the five slots that
        /// SelectLoop highlights.
        /// </summary>
        void loopStartBtn5_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ((LoopInfo)loopInfos[currentLoop]).StopSampleStream();
                this.playBtn.Text = "Play Sample";
                if ((currentLoop == 4) && (((LoopInfo)loopInfos[4]).LoopEnd != 0))
                {
                    if (IsPlayingPaused == true)
                    {
                        TrackPosition = ((LoopInfo)loopInfos[4]).LoopStart;
                    }
                }
                else
                {
                    SelectLoop(4, false, IsPlayingPaused);
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                ClearLoop(4);
            }
        }

        /// <summary>
        /// Cycles the active slot's loop type on left-click, keyed on the button's image index: 27
        /// (region, LoopType 1) → 28 (seamless, LoopType 2) → -1 (disabled, LoopType 0) → 27; any
        /// other index also leads to region. Right-click always disables. The image index doubles
        /// as the state that SetLoopStartPosition and SetLoopEndPosition read back.
        /// </summary>
        void loopTypeChkBtn_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (this.loopTypeChkBtn.Appearance.ImageIndex == 27)
                {
                    this.loopTypeChkBtn.Appearance.ImageIndex = 28;
                    this.loopTypeChkBtn.ForeColor = Color.Orange;
                    this.loopTypeChkBtn.Text = "Seamless Loop Enabled";
                    ((LoopInfo)loopInfos[currentLoop]).LoopType = 2;
                }
                else if (this.loopTypeChkBtn.Appearance.ImageIndex == 28)
                {
                    this.loopTypeChkBtn.Appearance.ImageIndex = -1;
                    this.loopTypeChkBtn.ForeColor = Color.DarkGray;
                    this.loopTypeChkBtn.Text = "Loops Disabled";
                    ((LoopInfo)loopInfos[currentLoop]).LoopType = 0;
                }
                else
                {
                    this.loopTypeChkBtn.Appearance.ImageIndex = 27;
                    this.loopTypeChkBtn.ForeColor = Color.Orange;
                    this.loopTypeChkBtn.Text = "Loop Region Enabled";
                    ((LoopInfo)loopInfos[currentLoop]).LoopType = 1;
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                this.loopTypeChkBtn.Appearance.ImageIndex = -1;
                this.loopTypeChkBtn.ForeColor = Color.DarkGray;
                this.loopTypeChkBtn.Text = "Loops Disabled";
                ((LoopInfo)loopInfos[currentLoop]).LoopType = 0;
            }

            // Stores the new type in the track's loop point. When the slot has no point yet, one
            // is created with start and end 0, so only the type is kept.
            if ((currentTrackInfo != null) && (loopPointsEditable))
            {
                var loopPoint = currentTrackInfo.GetLoopPoint(currentLoop);
                if (loopPoint != null)
                {
                    loopPoint.LoopType = ((LoopInfo)loopInfos[currentLoop]).LoopType;
                }
                else
                {
                    currentTrackInfo.SetLoopPoint(currentLoop, new LoopPoint(((LoopInfo)loopInfos[currentLoop]).LoopType, 0, 0));
                }
                // Marks metadata for saving only when the auto-save option is on; otherwise the
                // change stays in memory.
                if (PFMusicTag.Current.Options.AutoSaveEventDataTAG)
                {
                    saveMetaDataFlags |= SaveMetaDataType.SAVE_METADATA;
                }
            }

            ((LoopInfo)loopInfos[currentLoop]).SetLoop();
        }

        /// <summary>
        /// Switches the active slot. The old slot's loop is taken off the stream and its sample
        /// stopped before currentLoop changes, so only the selected slot's loop is left applied.
        /// force makes it run even for the slot already active; setCuePoint goes on to LoopChange
        /// so the playhead can move to the new slot's start.
        /// </summary>
        void SelectLoop(int index, bool force, bool setCuePoint)
        {
            // Reselecting the active slot without force leaves its loop and a playing sample
            // untouched.
            if ((currentLoop == index) && (force == false))
            {
                return;
            }

            ((LoopInfo)loopInfos[currentLoop]).RemoveLoop();
            ((LoopInfo)loopInfos[currentLoop]).StopSampleStream();
            this.playBtn.Text = "Play Sample";

            currentLoop = index;

            // Highlights the selected slot's button and greys the other four; an index outside 0
            // to 4 changes no borders.
            switch (currentLoop)
            {
                case 0:
                    this.loopStartBtn.Appearance.BorderColor = Color.PeachPuff;
                    this.loopStartBtn2.Appearance.BorderColor = Color.LightGray;
                    this.loopStartBtn3.Appearance.BorderColor = Color.LightGray;
                    this.loopStartBtn4.Appearance.BorderColor = Color.LightGray;
                    this.loopStartBtn5.Appearance.BorderColor = Color.LightGray;
                    break;
                case 1:
                    this.loopStartBtn.Appearance.BorderColor = Color.LightGray;
                    this.loopStartBtn2.Appearance.BorderColor = Color.PeachPuff;
                    this.loopStartBtn3.Appearance.BorderColor = Color.LightGray;
                    this.loopStartBtn4.Appearance.BorderColor = Color.LightGray;
                    this.loopStartBtn5.Appearance.BorderColor = Color.LightGray;
                    break;
                case 2:
                    this.loopStartBtn.Appearance.BorderColor = Color.LightGray;
                    this.loopStartBtn2.Appearance.BorderColor = Color.LightGray;
                    this.loopStartBtn3.Appearance.BorderColor = Color.PeachPuff;
                    this.loopStartBtn4.Appearance.BorderColor = Color.LightGray;
                    this.loopStartBtn5.Appearance.BorderColor = Color.LightGray;
                    break;
                case 3:
                    this.loopStartBtn.Appearance.BorderColor = Color.LightGray;
                    this.loopStartBtn2.Appearance.BorderColor = Color.LightGray;
                    this.loopStartBtn3.Appearance.BorderColor = Color.LightGray;
                    this.loopStartBtn4.Appearance.BorderColor = Color.PeachPuff;
                    this.loopStartBtn5.Appearance.BorderColor = Color.LightGray;
                    break;
                case 4:
                    this.loopStartBtn.Appearance.BorderColor = Color.LightGray;
                    this.loopStartBtn2.Appearance.BorderColor = Color.LightGray;
                    this.loopStartBtn3.Appearance.BorderColor = Color.LightGray;
                    this.loopStartBtn4.Appearance.BorderColor = Color.LightGray;
                    this.loopStartBtn5.Appearance.BorderColor = Color.PeachPuff;
                    break;
            }

            // Applies the newly active slot's stored state to the controls and the stream.
            LoopChange(setCuePoint);
        }

        /// <summary>
        /// Empties one slot: stops and frees its sample, removes its loop, zeroes start and end,
        /// and sets LoopType back to 1 (region). When loop points are editable, the track's stored
        /// point for that index is reset to zeros with type 0. The index need not be the active
        /// slot, and LoopChange(false) then refreshes the active slot without moving the playhead.
        /// </summary>
        void ClearLoop(int index)
        {
            ((LoopInfo)loopInfos[index]).StopSampleStream();
            ((LoopInfo)loopInfos[index]).FreeSample();
            ((LoopInfo)loopInfos[index]).RemoveLoop();
            ((LoopInfo)loopInfos[index]).LoopType = 1;
            ((LoopInfo)loopInfos[index]).LoopStart = 0;
            ((LoopInfo)loopInfos[index]).LoopEnd = 0;

            if ((currentTrackInfo != null) && (loopPointsEditable))
            {
                currentTrackInfo.SetLoopPoint(index, new LoopPoint(0, 0, 0));
                if (PFMusicTag.Current.Options.AutoSaveEventDataTAG)
                {
                    saveMetaDataFlags |= SaveMetaDataType.SAVE_METADATA;
                }
            }

            LoopChange(false);
        }

        /// <summary>
        /// Brings the controls in line with the active slot's LoopInfo: play direction (Reverse is
        /// set when PlayDirection equals -1), loop-type button, start and end positions, sample
        /// button state and tooltip. SelectLoop calls it after the active slot changes, and
        /// ClearLoop after a slot is emptied.
        /// </summary>
        void LoopChange(bool setCuePoint)
        {
            ((LoopInfo)loopInfos[currentLoop]).Reverse = (int)PlayDirection == -1 ? true : false;

            // Sets the type button's image from LoopType. SetLoopStartPosition and
            // SetLoopEndPosition below read that image back, so the type survives the round trip.
            if (((LoopInfo)loopInfos[currentLoop]).LoopType == 2)
            {
                this.loopTypeChkBtn.Appearance.ImageIndex = 28;
                this.loopTypeChkBtn.ForeColor = Color.Orange;
                this.loopTypeChkBtn.Text = "Seamless Loop Enabled";
            }
            else if (((LoopInfo)loopInfos[currentLoop]).LoopType == 0)
            {
                this.loopTypeChkBtn.Appearance.ImageIndex = -1;
                this.loopTypeChkBtn.ForeColor = Color.DarkGray;
                this.loopTypeChkBtn.Text = "Loops Disabled";
            }
            else
            {
                this.loopTypeChkBtn.Appearance.ImageIndex = 27;
                this.loopTypeChkBtn.ForeColor = Color.Orange;
                this.loopTypeChkBtn.Text = "Loop Region Enabled";
            }

            // With a loop end, start and end are re-set through the normal setters. The end
            // argument is read after SetLoopStartPosition returns, so with a beat rate active it
            // is the end that call just recomputed; the end setter then derives the start back
            // from it. That gives the same start unless the end was capped. Example: start 100,000
            // bytes, span 352,800, track 300,000 bytes: end becomes 300,000 and the start then
            // moves to 0.
            if (((LoopInfo)loopInfos[currentLoop]).LoopEnd != 0)
            {
                SetLoopStartPosition(((LoopInfo)loopInfos[currentLoop]).LoopStart, setCuePoint);
                SetLoopEndPosition(((LoopInfo)loopInfos[currentLoop]).LoopEnd, false);
            }
            else
            {
                // Without a loop end, -1 clears both start and end, because SetLoopStartPosition
                // passes -1 on to SetLoopEndPosition.
                SetLoopStartPosition(-1, false);
            }

            // The sample button is usable only when the slot holds a sample, and the green border
            // shows that.
            this.playBtn.Enabled = ((LoopInfo)loopInfos[currentLoop]).IsSamplePresent;

            if (this.playBtn.Enabled)
            {
                this.playBtn.Appearance.BorderColor = System.Drawing.Color.LightGreen;
            }
            else
            {
                this.playBtn.Appearance.BorderColor = Color.LightGray;
            }

            // The text follows whether the slot's sample is still playing, so returning to a slot
            // with a looping sample shows Stop Sample.
            if (((LoopInfo)loopInfos[currentLoop]).IsSamplePlaying)
            {
                this.playBtn.Text = "Stop Sample";
            }
            else
            {
                this.playBtn.Text = "Play Sample";
            }

            //Set Tip
            try
            {
                // Writes the sample length into the third item of the play button's super tip. If
                // the tip has no such item or a different item type, the exception is swallowed
                // and the tooltip stays as it was.
                double sampleLength = ((LoopInfo)loopInfos[currentLoop]).SampleLength;
                ((DevExpress.Utils.ToolTipItem)((DevExpress.Utils.ToolTipTitleItem)((DevExpress.XtraEditors.BaseControl)this.playBtn).SuperTip.Items[2])).Text = "Sample Length: " + Utils.FixTimespan(sampleLength, "m:ss:f");
            }
            catch { }
        }

        /// <summary>
        /// Sets the active slot's loop start from a byte position, or clears it when pos is -1;
        /// values below -1, and calls with no current track, do nothing. A set start takes its loop
        /// type from the type button and is saved in seconds to the track's loop point; with a beat
        /// rate, the end moves to start plus the beat span. The method ends by applying or removing
        /// the loop and updating the length label and waveform markers.
        /// </summary>
        public void SetLoopStartPosition(long pos, bool setCurrentCuePoint)
        {
            if (pos < -1)
            {
                return;
            }
            if (currentTrackInfo == null)
            {
                return;
            }
            double posSec = -1;
            // posSec is only used in the set branch below; when clearing it stays -1.
            if (pos >= 0)
            {
                posSec = Bass.BASS_ChannelBytes2Seconds(streamHandle, pos);
            }

            if (pos != -1)
            {
                ((LoopInfo)loopInfos[currentLoop]).LoopStart = (long)pos;
                // The type button's image index, not the stored LoopType, decides the type here.
                if (this.loopTypeChkBtn.Appearance.ImageIndex == 27)
                {
                    ((LoopInfo)loopInfos[currentLoop]).LoopType = 1;
                }
                else if (this.loopTypeChkBtn.Appearance.ImageIndex == 28)
                {
                    ((LoopInfo)loopInfos[currentLoop]).LoopType = 2;
                }
                else
                {
                    ((LoopInfo)loopInfos[currentLoop]).LoopType = 0;
                }
                // The stored loop point holds seconds, unlike the byte positions in LoopInfo. An
                // existing point keeps its end, and a new one gets end 0.
                if ((currentTrackInfo != null) && (loopPointsEditable))
                {
                    var loopPoint = currentTrackInfo.GetLoopPoint(currentLoop);
                    if (loopPoint != null)
                    {
                        loopPoint.LoopStart = Bass.BASS_ChannelBytes2Seconds(streamHandle, pos);
                        loopPoint.LoopType = ((LoopInfo)loopInfos[currentLoop]).LoopType;
                    }
                    else
                    {
                        currentTrackInfo.SetLoopPoint(currentLoop, new LoopPoint(((LoopInfo)loopInfos[currentLoop]).LoopType, Bass.BASS_ChannelBytes2Seconds(streamHandle, pos), 0));
                    }
                    if (PFMusicTag.Current.Options.AutoSaveEventDataTAG)
                    {
                        saveMetaDataFlags |= SaveMetaDataType.SAVE_METADATA;
                    }
                }
                this.loopStart.Text = Utils.FixTimespan(posSec, "MSN");
                this.loopStart.Appearance.BorderColor = Color.CornflowerBlue;

                // With a beat rate and a usable BPM, the end follows the new start: end = start +
                // span, capped at TrackLength. Example: start 500,000 bytes and span 352,800 give
                // end 852,800.
                if (playbackRate > 0 && currentTrackInfo != null && currentTrackInfo.BPM >= 1)
                {
                    long loopEndPos = Bass.BASS_ChannelSeconds2Bytes(streamHandle, (Utils.BPM2Seconds(currentTrackInfo.BPM) * playbackRate));
                    if (loopEndPos > 0)
                    {
                        loopEndPos = pos + loopEndPos;
                        if (loopEndPos > TrackLength)
                        {
                            loopEndPos = TrackLength;
                        }
                        ((LoopInfo)loopInfos[currentLoop]).LoopEnd = loopEndPos;
                        double dblLoopEnd = Bass.BASS_ChannelBytes2Seconds(streamHandle, loopEndPos);
                        this.loopEnd.Text = Utils.FixTimespan(dblLoopEnd, "MSN");
                        this.loopEnd.Appearance.BorderColor = Color.CornflowerBlue;
                        if (waveformControl1 != null)
                        {
                            waveformControl1.AddMarker("Loop End", loopEndPos);
                        }
                    }
                }

                // Moves the playhead to the new start, redraws and calls Pause only when the track
                // is playing or paused and the caller asked for it. The loop-start field passes
                // true, and LoopChange passes its setCuePoint.
                if ((IsPlayingPaused) && (setCurrentCuePoint))
                {
                    TrackPosition = pos;
                    DrawWaveFormStatic(pos);
                    Pause();
                }

            }
            else
            {
                ((LoopInfo)loopInfos[currentLoop]).LoopStart = 0;
                // Clearing resets the stored point only when one exists, so no empty point is
                // created.
                if ((currentTrackInfo != null) && (loopPointsEditable))
                {
                    if (currentTrackInfo.GetLoopPoint(currentLoop) != null)
                    {
                        currentTrackInfo.SetLoopPoint(currentLoop, new LoopPoint(0, 0, 0));
                    }
                    if (PFMusicTag.Current.Options.AutoSaveEventDataTAG)
                    {
                        saveMetaDataFlags |= SaveMetaDataType.SAVE_METADATA;
                    }
                }
                this.loopStart.Text = "Not Set";
                this.loopStart.Appearance.BorderColor = Color.LightGray;
                // Clearing the start clears the end as well. This nested call already removes the
                // loop and the end marker, and the block below then repeats the removal for the
                // now-empty slot.
                SetLoopEndPosition(pos, setCurrentCuePoint);
            }

            // LoopEnd decides whether the loop is applied. The length is end minus start in
            // seconds: for example, 352,800 bytes at 176,400 bytes per second shows 2 s.
            if (((LoopInfo)loopInfos[currentLoop]).LoopEnd != 0)
            {
                ((LoopInfo)loopInfos[currentLoop]).SetLoop();
                double loopLength = Bass.BASS_ChannelBytes2Seconds(streamHandle, ((LoopInfo)loopInfos[currentLoop]).LoopEnd - ((LoopInfo)loopInfos[currentLoop]).LoopStart);
                this.loopLength.ForeColor = Color.DarkGray;
                this.loopLength.Text = Utils.FixTimespan(loopLength, "m:ss:f");
            }
            else
            {
                ((LoopInfo)loopInfos[currentLoop]).RemoveLoop();
                this.loopLength.ForeColor = Color.DarkGray;
                this.loopLength.Text = "00:00.000";
            }

            // The start marker follows pos, and clearing removes it; the zoomed view is redrawn
            // only if it was already rendered.
            if (waveformControl1 != null)
            {
                if (pos != -1)
                {
                    waveformControl1.AddMarker("Loop Start", pos);
                }
                else
                {
                    waveformControl1.RemoveMarker("Loop Start");
                }

                if (waveformControl1.IsRendered)
                {
                    RenderZoom_Click();
                }
            }
        }

        /// <summary>
        /// Mirror of SetLoopStartPosition for the loop end: -1 clears it, while below -1 or no
        /// current track does nothing. With a beat rate, the start is pulled back to end minus the
        /// beat span, floored at 0. Because a LoopEnd of 0 means no loop, an end placed at byte 0
        /// leaves the slot without an applied loop.
        /// </summary>
        public void SetLoopEndPosition(long pos, bool setCurrentCuePoint)
        {
            if (pos < -1)
            {
                return;
            }

            if (currentTrackInfo == null)
            {
                return;
            }

            double posSec = -1;
            if (pos >= 0)
            {
                posSec = Bass.BASS_ChannelBytes2Seconds(streamHandle, pos);
            }

            if (pos != -1)
            {
                ((LoopInfo)loopInfos[currentLoop]).LoopEnd = (long)pos;
                if (this.loopTypeChkBtn.Appearance.ImageIndex == 27)
                {
                    ((LoopInfo)loopInfos[currentLoop]).LoopType = 1;
                }
                else if (this.loopTypeChkBtn.Appearance.ImageIndex == 28)
                {
                    ((LoopInfo)loopInfos[currentLoop]).LoopType = 2;
                }
                else
                {
                    ((LoopInfo)loopInfos[currentLoop]).LoopType = 0;
                }
                // An existing point keeps its start, and a new one is created with start 0.
                if ((currentTrackInfo != null) && (loopPointsEditable))
                {
                    var loopPoint = currentTrackInfo.GetLoopPoint(currentLoop);
                    if (loopPoint != null)
                    {
                        loopPoint.LoopEnd = Bass.BASS_ChannelBytes2Seconds(streamHandle, pos);
                        loopPoint.LoopType = ((LoopInfo)loopInfos[currentLoop]).LoopType;
                    }
                    else
                    {
                        currentTrackInfo.SetLoopPoint(currentLoop, new LoopPoint(((LoopInfo)loopInfos[currentLoop]).LoopType, 0, Bass.BASS_ChannelBytes2Seconds(streamHandle, pos)));
                    }
                    if (PFMusicTag.Current.Options.AutoSaveEventDataTAG)
                    {
                        saveMetaDataFlags |= SaveMetaDataType.SAVE_METADATA;
                    }
                }
                this.loopEnd.Text = Utils.FixTimespan(posSec, "MSN");
                this.loopEnd.Appearance.BorderColor = Color.CornflowerBlue;

                // Example: an end of 400,000 bytes with a span of 352,800 gives start 47,200,
                // while an end of 200,000 would give a negative start, which is clamped to 0.
                if (playbackRate > 0 && currentTrackInfo != null && currentTrackInfo.BPM >= 1)
                {
                    long loopStartPos = Bass.BASS_ChannelSeconds2Bytes(streamHandle, (Utils.BPM2Seconds(currentTrackInfo.BPM) * playbackRate));
                    if (loopStartPos > 0)
                    {
                        loopStartPos = pos - loopStartPos;
                        if (loopStartPos < 0)
                        {
                            loopStartPos = 0;
                        }
                        ((LoopInfo)loopInfos[currentLoop]).LoopStart = loopStartPos;
                        double dblLoopStart = Bass.BASS_ChannelBytes2Seconds(streamHandle, loopStartPos);
                        this.loopStart.Text = Utils.FixTimespan(dblLoopStart, "MSN");
                        this.loopStart.Appearance.BorderColor = Color.CornflowerBlue;
                        if (waveformControl1 != null)
                        {
                            waveformControl1.AddMarker("Loop Start", loopStartPos);
                        }
                    }
                }
                if ((IsPlayingPaused) && (setCurrentCuePoint))
                {
                    TrackPosition = pos;
                    DrawWaveFormStatic(pos);
                    Pause();
                }
            }
            else
            {
                ((LoopInfo)loopInfos[currentLoop]).LoopEnd = 0;
                // Clearing zeroes only the stored end and keeps the stored start and type, whereas
                // clearing the start resets the whole point.
                if ((currentTrackInfo != null) && (loopPointsEditable))
                {
                    var loopPoint = currentTrackInfo.GetLoopPoint(currentLoop);
                    if (loopPoint != null)
                    {
                        loopPoint.LoopEnd = 0;
                    }
                    if (PFMusicTag.Current.Options.AutoSaveEventDataTAG)
                    {
                        saveMetaDataFlags |= SaveMetaDataType.SAVE_METADATA;
                    }
                }
                this.loopEnd.Text = "Not Set";
                this.loopEnd.Appearance.BorderColor = Color.LightGray;
            }

            // Same apply-or-remove step as in SetLoopStartPosition, based on the slot's LoopEnd
            // after the changes above.
            if (((LoopInfo)loopInfos[currentLoop]).LoopEnd != 0)
            {
                ((LoopInfo)loopInfos[currentLoop]).SetLoop();
                double loopLength = Bass.BASS_ChannelBytes2Seconds(streamHandle, ((LoopInfo)loopInfos[currentLoop]).LoopEnd - ((LoopInfo)loopInfos[currentLoop]).LoopStart);
                this.loopLength.ForeColor = Color.DarkGray;
                this.loopLength.Text = Utils.FixTimespan(loopLength, "m:ss:f");
            }
            else
            {
                ((LoopInfo)loopInfos[currentLoop]).RemoveLoop();

                this.loopLength.ForeColor = Color.DarkGray;
                this.loopLength.Text = "00:00.000";
            }

            // The end marker follows pos and is removed on clear, with the same redraw rule as for
            // the start.
            if (waveformControl1 != null)
            {
                if (pos != -1)
                {
                    waveformControl1.AddMarker("Loop End", pos);
                }
                else
                {
                    waveformControl1.RemoveMarker("Loop End");
                }

                if (waveformControl1.IsRendered)
                {
                    RenderZoom_Click();
                }
            }
        }

        /// <summary>
        /// Left-click on the start field sets the loop start at the current playhead; right-click
        /// clears both start and end. Both pass true, so a start set while playing or paused also
        /// puts playback at that point.
        /// </summary>
        void loopStart_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                SetLoopStartPosition(TrackPosition, true);
            }
            else if (e.Button == MouseButtons.Right)
            {
                SetLoopStartPosition(-1, true);
            }
        }

        /// <summary>
        /// Left-click sets the loop end at the playhead, and right-click clears only the end,
        /// leaving the start in place.
        /// </summary>
        void loopEnd_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                SetLoopEndPosition(TrackPosition, true);
            }
            else if (e.Button == MouseButtons.Right)
            {
                SetLoopEndPosition(-1, true);
            }
        }

        /// <summary>
        /// Toggles the active slot's sample. It does nothing without a sample and stops the sample
        /// if it is playing; otherwise it plays it, looped when the sample-loop button shows image
        /// 25. A one-shot play leaves the text at Play Sample.
        /// </summary>
        void playBtn_MouseClick(object sender, MouseEventArgs e)
        {
            if (!((LoopInfo)loopInfos[currentLoop]).IsSamplePresent)
            {
                return;
            }
            if (((LoopInfo)loopInfos[currentLoop]).IsSamplePlaying)
            {
                ((LoopInfo)loopInfos[currentLoop]).StopSampleStream();
                this.playBtn.Text = "Play Sample";
            }
            else
            {
                bool loop = this.loopSampleChkBtn.Appearance.ImageIndex == 25;
                ((LoopInfo)loopInfos[currentLoop]).PlaySampleStream(loop);
                if (loop)
                {
                    this.playBtn.Text = "Stop Sample";
                }
            }
        }

        /// <summary>
        /// Pressing the right mouse button stops the active slot's sample and resets the button
        /// text.
        /// </summary>
        void playBtn_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                ((LoopInfo)loopInfos[currentLoop]).StopSampleStream();
                this.playBtn.Text = "Play Sample";
            }
        }
    }
}
