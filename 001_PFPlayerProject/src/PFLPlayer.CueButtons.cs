/*
 * Mouse, menu, seek-bar, fader, timer and jog-wheel handlers of the player form that set, clear
 * and jump to the track's markers and steer playback speed through BASS channel attributes. The
 * Ramp2, Outro, FadeOut, Next and CueOut buttons each pair a MouseDown handler with a MouseUp
 * handler. MouseDown clears, jumps to or stores the marker from cueCursor or TrackPosition. The
 * matching MouseUp recentres the waveform window, drops any active sync, unmutes and pauses or
 * redraws at the marker. The jog-wheel handler and OnTempoTimerTick share peakLeft and peakRight:
 * peakLeft holds a saved tempo or a per-tick factor, with NegativeInfinity meaning idle, and
 * peakRight holds the speed offset in percent. ApplyPlayState and StartPlayback pause or resume
 * the mixer channel and the second channel in renderCounter together with the on-screen animation.
 */
using DevExpress.XtraEditors;
using ProppFrexx.UI;
using System;
using System.ComponentModel;
using System.Drawing;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.UserSkins;
using DevExpress.XtraBars;
using System.Windows.Forms;
using Un4seen.BassAsio;
using Un4seen.Bass;
using Un4seen.BassWasapi;
using Un4seen.Bass.Misc;
using Un4seen.Bass.AddOn.Fx;
using Un4seen.Bass.AddOn.Mix;
using static ProppFrexx.UI.AVFader;

namespace ProppFrexx
{
    public partial class PFLPlayer : XtraForm
    {
        #region "Events"

        /// <summary>
        /// Press on the Ramp2 button. A right click clears the marker. A left click on a set marker
        /// (Control not held) makes it the current cue point: when paused, Shift holds the cue
        /// there and a plain click starts muted playback from it; when playing, the track pauses.
        /// Otherwise the marker is stored from cueCursor when the cue was armed or the track is
        /// paused, or from the live TrackPosition while playing.
        /// </summary>
        public void simpleButtonSetRamp2_MouseDown(object sender, MouseEventArgs e)
        {
            // The || short-circuits, so currentMedia is read only once HasSource is true; markers
            // are handled only for non-URL audio files.
            if (!HasSource || !currentMedia.IsAudioFile || currentMedia.IsURL)
            {
                return;
            }
            
            if (e.Button == MouseButtons.Right)
            {
                // Clear Position
                Ramp2PositionClear();
                // Here a right click clears even when no marker is set; a paused track is then
                // redrawn at its current TrackPosition.
                if (IsPlayingPaused)
                {
                    RefreshPlaybackPosition(TrackPosition);
                }
            }
            else
            {
                // The armed state is copied and reset before any branch, so this press can still
                // act on an armed cue while every later press starts unarmed.
                bool wasCueing = isSyncArmed;
                isSyncArmed = false;
                // If Valid position exists, jump to it
                if (IsRamp2PositionSet && ModifierKeys != Keys.Control)
                {
                    // Update cue point when jumping to that position
                    CuePointCurrent = Ramp2Position;
                    // Jump to position Only if track is in stop mode
                    if (IsPlayingPaused)
                    {
                        // Shift hands the position to StartCueHold. A plain click sets
                        // TrackPosition first, so Play starts at the marker, with isMuted raised
                        // until OnRamp2MouseUp clears it and pauses again.
                        if (ModifierKeys == Keys.Shift)
                        {
                            StartCueHold(Ramp2Position);
                        }
                        else
                        {
                            TrackPosition = Ramp2Position;
                            isMuted = true;
                            Play();
                        }
                    }
                    else
                    {
                        // On a playing track a press on a set marker only pauses; CuePointCurrent
                        // has already been moved to the marker.
                        Pause();
                    }

                    // Returning keeps a set marker from being overwritten below; holding Control
                    // skips this block and so re-stores the marker from the cursor.
                    return;

                }

                // in cue mode or paused, set position and cue button
                if ((wasCueing || IsPlayingPaused))
                {
                    // Set position
                    Ramp2Position = cueCursor;
                    // Assign position to cue button
                    CuePointCurrent = cueCursor;
                    // After storing the marker from cueCursor, Pause ends the armed or paused cue
                    // state.
                    Pause();
                    return;
                }

                // Set cue position in burn mode, nothing to get play back so next
                // play should start from this position
                cueCursor = TrackPosition;
                // On a playing, unarmed track the live playhead becomes cueCursor, the marker and
                // the cue point at once, and playback is left running.
                Ramp2Position = cueCursor;
                // Assign position to cue button
                CuePointCurrent = cueCursor;
            }

        }

        /// <summary>
        /// Release of the Ramp2 button, acting only when a marker is set: with SmartWaveZoom on it
        /// moves the waveform window near the marker, removes the active sync, unmutes, then pauses
        /// at the marker if the track is playing or redraws the paused position there.
        /// </summary>
        private void OnRamp2MouseUp(object sender, MouseEventArgs e)
        {
            if (!HasSource || !currentMedia.IsAudioFile || currentMedia.IsURL)
            {
                return;
            }

            if (IsRamp2PositionSet)
            {
                // Without scrubbing, the zoom resets to defaultZoomSeconds and the window starts a
                // third of a beat before the marker. While scrubbing, the zoom is kept and the
                // window starts a third of its width earlier, converted from seconds to bytes for
                // ChannelHandle. For example, a 6 s window puts the marker 2 s from its left edge.
                if (SmartWaveZoom && !isScrubbing)
                {
                    windowSeconds = defaultZoomSeconds;
                    SetWindow(true, Ramp2Position - beatLength / 3);
                }
                else if (SmartWaveZoom)
                {
                    SetWindow(true, Ramp2Position - Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, windowSeconds / 3));
                }

                // The sync is removed and the reference nulled, so a later release never removes
                // it twice.
                if (activeSync != null)
                {
                    RemoveSyncEvent(activeSync);
                    activeSync = null;
                }

                isMuted = false;
                // A track still playing, such as one started muted by the press, is pinned to the
                // marker and paused; a paused one only has its display refreshed at the marker.
                if (!IsPlayingPaused)
                {
                    CuePointCurrent = Ramp2Position;
                    Pause();
                }
                else
                {
                    RefreshPlaybackPosition(Ramp2Position);
                }
            }
        }

        /// <summary>
        /// Same flow as the Ramp2 press, for the Outro marker, with one difference: a right click
        /// clears only an existing marker and does not redraw. A right click with no marker set
        /// falls through and stores one like a left click.
        /// </summary>
        public void simpleButtonSetOutro_MouseDown(object sender, MouseEventArgs e)
        {
            if (!HasSource || !currentMedia.IsAudioFile || currentMedia.IsURL)
            {
                return;
            }
            
            // Clearing needs both a set marker and the right button; with no marker set, the right
            // button goes on to the store branches.
            if ((IsOutroPositionSet && e.Button == MouseButtons.Right))
            {
                // Clear Position
                OutroPositionClear();
                return;
            }
            
            // The armed flag is consumed here as in the Ramp2 handler, so only this press sees it.
            bool wasCueing = isSyncArmed;
            isSyncArmed = false;
            // If Valid position exists, jump to it
            if ((IsOutroPositionSet) && ModifierKeys != Keys.Control)
            {
                // Update cue point when jumping to that position
                CuePointCurrent = OutroPosition;
                // Jump to position Only if track is in stop mode
                if (IsPlayingPaused)
                {
                    // Shift keeps the track in cue hold at the outro instead of starting playback.
                    if (ModifierKeys == Keys.Shift)
                    {
                        StartCueHold(OutroPosition);
                    }
                    else
                    {
                        // Position is set before Play so playback starts at the outro; isMuted
                        // stays raised until OnOutroMouseUp.
                        TrackPosition = OutroPosition;
                        isMuted = true;
                        Play();
                    }
                }
                else
                {
                    // A playing track pauses; the cue point already points at the outro.
                    Pause();
                }

                // Ends the press so the existing outro is not replaced.
                return;
            }
            
            // in cue mode or paused, set position and cue button
            if ((wasCueing || IsPlayingPaused))
            {
                // Set position
                OutroPosition = cueCursor;
                // Assign position to cue button
                CuePointCurrent = cueCursor;
                // Returning here keeps the playhead from overwriting the cursor-based outro just
                // stored.
                Pause();
                return;
            }
            
            // Set cue position in burn mode, nothing to get play back so next
            // play should start from this position
            cueCursor = TrackPosition;
            // The outro takes the live playhead; playback continues.
            OutroPosition = cueCursor;
            // Assign position to cue button
            CuePointCurrent = cueCursor;
        }

        /// <summary>
        /// Release counterpart for the outro: zoom, sync removal, unmute, then pause at or redraw
        /// at OutroPosition, as in OnRamp2MouseUp.
        /// </summary>
        private void OnOutroMouseUp(object sender, MouseEventArgs e)
        {
            if (!HasSource || !currentMedia.IsAudioFile || currentMedia.IsURL)
            {
                return;
            }

            if (IsOutroPositionSet)
            {
                if (SmartWaveZoom && !isScrubbing)
                {
                    windowSeconds = defaultZoomSeconds;
                    SetWindow(true, OutroPosition - beatLength / 3);
                }
                else if (SmartWaveZoom)
                {
                    SetWindow(true, OutroPosition - Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, windowSeconds / 3));
                }
                
                if (activeSync != null)
                {
                    RemoveSyncEvent(activeSync);
                    activeSync = null;
                }

                isMuted = false;
                if (!IsPlayingPaused)
                {
                    CuePointCurrent = OutroPosition;
                    Pause();
                }
                else
                {
                    RefreshPlaybackPosition(OutroPosition);
                }
            }
        }

        /// <summary>
        /// Press on the FadeOut button, following the Outro pattern: right click clears an existing
        /// marker, a left click on a set marker jumps there, otherwise the marker is stored from
        /// cueCursor or TrackPosition.
        /// </summary>
        public void simpleButtonSetFadeOut_MouseDown(object sender, MouseEventArgs e)
        {
            if (!HasSource || !currentMedia.IsAudioFile || currentMedia.IsURL)
            {
                return;
            }
            
            // An unset marker with a right click is not cleared; it reaches the store branches
            // instead.
            if ((IsFadeOutPositionSet && e.Button == MouseButtons.Right))
            {
                // Clear Position
                FadeOutPositionClear();
                return;
            }
            
            // The saved flag lets a press on an armed cue store from cueCursor even while the
            // track is playing.
            bool wasCueing = isSyncArmed;
            isSyncArmed = false;
            // If Valid position exists, jump to it
            if ((IsFadeOutPositionSet) && ModifierKeys != Keys.Control)
            {
                // Update cue point when jumping to that position
                CuePointCurrent = FadeOutPosition;
                // Jump to position Only if track is in stop mode
                if (IsPlayingPaused)
                {
                    // Shift with a paused track holds the cue at the fade-out point.
                    if (ModifierKeys == Keys.Shift)
                    {
                        StartCueHold(FadeOutPosition);
                    }
                    else
                    {
                        // Muted playback from the fade-out point; the release handler unmutes and
                        // pauses.
                        TrackPosition = FadeOutPosition;
                        isMuted = true;
                        Play();
                    }
                }
                else
                {
                    // Pausing leaves the cue point on the fade-out marker just assigned.
                    Pause();
                }

                return;
            }
            
            // in cue mode or paused, set position and cue button
            if ((wasCueing || IsPlayingPaused))
            {
                // Set position
                FadeOutPosition = cueCursor;
                // Assign position to cue button
                CuePointCurrent = cueCursor;
                // The cursor-based marker is final; the playhead branch below is skipped.
                Pause();
                return;
            }
            
            // Set cue position in burn mode, nothing to get play back so next
            // play should start from this position
            cueCursor = TrackPosition;
            // Marker taken from the playhead while playing, with cueCursor updated to match.
            FadeOutPosition = cueCursor;
            // Assign position to cue button
            CuePointCurrent = cueCursor;
        }

        /// <summary>
        /// Release for FadeOut; runs only when the marker is set, so a right-click clear on press
        /// leaves nothing to do here.
        /// </summary>
        private void OnFadeOutMouseUp(object sender, MouseEventArgs e)
        {
            if (!HasSource || !currentMedia.IsAudioFile || currentMedia.IsURL)
            {
                return;
            }

            if (IsFadeOutPositionSet)
            {
                // Zoom resets and centres a third of a beat before the marker only when not
                // scrubbing; scrubbing keeps the current zoom width.
                if (SmartWaveZoom && !isScrubbing)
                {
                    windowSeconds = defaultZoomSeconds;
                    SetWindow(true, FadeOutPosition - beatLength / 3);
                }
                else if (SmartWaveZoom)
                {
                    SetWindow(true, FadeOutPosition - Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, windowSeconds / 3));
                }
                
                // Drops any sync left active before the playhead settles at the marker.
                if (activeSync != null)
                {
                    RemoveSyncEvent(activeSync);
                    activeSync = null;
                }

                // Unmuting happens before the pause or redraw, so isMuted is false in either
                // branch.
                isMuted = false;
                // A running track pauses at FadeOutPosition with the cue point set to it; a paused
                // one is redrawn there.
                if (!IsPlayingPaused)
                {
                    CuePointCurrent = FadeOutPosition;
                    Pause();
                }
                else
                {
                    RefreshPlaybackPosition(FadeOutPosition);
                }
            }
        }

        /// <summary>
        /// Press on the Next button, with the same clear, jump and store branches as the other
        /// marker buttons, applied to NextPosition.
        /// </summary>
        public void simpleButtonSetNext_MouseDown(object sender, MouseEventArgs e)
        {
            if (!HasSource || !currentMedia.IsAudioFile || currentMedia.IsURL)
            {
                return;
            }
            
            // Right click clears only a set marker; otherwise the press continues as a left click
            // would.
            if ((IsNextPositionSet) && e.Button == MouseButtons.Right)
            {
                // Clear Position
                NextPositionClear();
                return;
            }
            
            bool wasCueing = isSyncArmed;
            isSyncArmed = false;
            // If Valid position exists, jump to it
            if ((IsNextPositionSet) && ModifierKeys != Keys.Control)
            {
                // Update cue point when jumping to that position
                CuePointCurrent = NextPosition;
                // Jump to position Only if track is in stop mode
                if (IsPlayingPaused)
                {
                    // Shift on a paused track goes to cue hold at the marker instead of playing.
                    if (ModifierKeys == Keys.Shift)
                    {
                        StartCueHold(NextPosition);
                    }
                    else
                    {
                        // TrackPosition is moved before Play; isMuted is cleared again by
                        // OnNextMouseUp.
                        TrackPosition = NextPosition;
                        isMuted = true;
                        Play();
                    }
                }
                else
                {
                    Pause();
                }

                return;
            }
            
            // in cue mode or paused, set position and cue button
            if ((wasCueing || IsPlayingPaused))
            {
                // Set position
                NextPosition = cueCursor;
                // Assign position to cue button
                CuePointCurrent = cueCursor;
                // After storing from cueCursor, Pause settles the cue state; the return skips the
                // playhead branch.
                Pause();
                return;
            }
            
            // Set cue position in burn mode, nothing to get play back so next
            // play should start from this position
            cueCursor = TrackPosition;
            // The playhead position is written to cueCursor first so both the marker and the cue
            // point use the same value.
            NextPosition = cueCursor;
            // Assign position to cue button
            CuePointCurrent = cueCursor;
        }

        /// <summary>
        /// Release for the Next marker, mirroring the other release handlers with NextPosition.
        /// </summary>
        private void OnNextMouseUp(object sender, MouseEventArgs e)
        {
            if (!HasSource || !currentMedia.IsAudioFile || currentMedia.IsURL)
            {
                return;
            }

            if (IsNextPositionSet)
            {
                if (SmartWaveZoom && !isScrubbing)
                {
                    windowSeconds = defaultZoomSeconds;
                    // Example: with a beatLength of 300 bytes the window opens 100 bytes before
                    // the marker after the zoom resets.
                    SetWindow(true, NextPosition - beatLength / 3);
                }
                else if (SmartWaveZoom)
                {
                    // Scrubbing keeps windowSeconds; a third of it, turned into bytes for the
                    // channel, is shown before the marker.
                    SetWindow(true, NextPosition - Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, windowSeconds / 3));
                }
                
                if (activeSync != null)
                {
                    RemoveSyncEvent(activeSync);
                    activeSync = null;
                }

                // Clearing isMuted here undoes the mute raised by the press.
                isMuted = false;
                if (!IsPlayingPaused)
                {
                    CuePointCurrent = NextPosition;
                    Pause();
                }
                else
                {
                    RefreshPlaybackPosition(NextPosition);
                }
            }
        }

        /// <summary>
        /// Press on the CueOut button, applying the shared clear, jump and store branches to
        /// CueOutPosition, which OnLoopBackMouseUp and OnSeekBarScroll also read.
        /// </summary>
        public void simpleButtonSetCueOut_MouseDown(object sender, MouseEventArgs e)
        {
            if (!HasSource || !currentMedia.IsAudioFile || currentMedia.IsURL)
            {
                return;
            }
            
            // Right-click clearing requires an existing cue-out.
            if ((IsCueOutPositionSet && e.Button == MouseButtons.Right))
            {
                // Clear Position
                CueOutPositionClear();
                return;
            }

            // The armed state is captured and cleared before any marker branch.
            bool wasCueing = isSyncArmed;
            isSyncArmed = false;
            // If Valid position exists, jump to it
            if ((IsCueOutPositionSet) && ModifierKeys != Keys.Control)
            {
                // Update cue point when jumping to that position
                CuePointCurrent = CueOutPosition;
                // Jump to position Only if track is in stop mode
                if (IsPlayingPaused)
                {
                    if (ModifierKeys == Keys.Shift)
                    {
                        // Shift on a paused track holds the cue at the cue-out point.
                        StartCueHold(CueOutPosition);
                    }
                    else
                    {
                        TrackPosition = CueOutPosition;
                        isMuted = true;
                        Play();
                    }
                }
                else
                {
                    // A playing track pauses, with the cue point already set to the cue-out.
                    Pause();
                }

                return;
            }
            
            // in cue mode or paused, set position and cue button
            if ((wasCueing || IsPlayingPaused))
            {
                // Set position
                CueOutPosition = cueCursor;
                // Assign position to cue button
                CuePointCurrent = cueCursor;
                Pause();
                // The cue-out just stored from cueCursor is kept; the playhead branch does not
                // run.
                return;
            }
            
            // Set cue position in burn mode, nothing to get play back so next
            // play should start from this position
            cueCursor = TrackPosition;
            // The cue-out becomes the live playhead position; playback is not paused here.
            CueOutPosition = cueCursor;
            // Assign position to cue button
            CuePointCurrent = cueCursor;
        }

        /// <summary>
        /// Release for CueOut, following the same steps as the other marker release handlers with
        /// CueOutPosition.
        /// </summary>
        private void OnCueOutMouseUp(object sender, MouseEventArgs e)
        {
            if (!HasSource || !currentMedia.IsAudioFile || currentMedia.IsURL)
            {
                return;
            }

            if (IsCueOutPositionSet)
            {
                if (SmartWaveZoom && !isScrubbing)
                {
                    // Zoom resets to the default width when not scrubbing and opens a third of a
                    // beat before the cue-out.
                    windowSeconds = defaultZoomSeconds;
                    SetWindow(true, CueOutPosition - beatLength / 3);
                }
                else if (SmartWaveZoom)
                {
                    SetWindow(true, CueOutPosition - Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, windowSeconds / 3));
                }
                
                if (activeSync != null)
                {
                    // Nulling activeSync marks that no sync is pending after removal.
                    RemoveSyncEvent(activeSync);
                    activeSync = null;
                }

                isMuted = false;
                if (!IsPlayingPaused)
                {
                    CuePointCurrent = CueOutPosition;
                    Pause();
                }
                else
                {
                    // A paused track is only redrawn at the cue-out; it is not moved or played.
                    RefreshPlaybackPosition(CueOutPosition);
                }
            }
        }


        /// <summary>
        /// Release on the back-to-start button: it leaves cue mode, clears the cue point and
        /// rewinds to 0. A right click then pauses at the start; a left click starts playback if
        /// the track was paused and leaves a playing track running from 0.
        /// </summary>
        private void OnBackToStartMouseUp(object sender, MouseEventArgs e)
        {
            if (!HasSource || !currentMedia.IsAudioFile || currentMedia.IsURL)
            {
                return;
            }

            IsCurrentlyCueing = false;
            ClearCuePoint();
            TrackPosition = 0;
            if (e.Button == MouseButtons.Right)
            {
                Pause();
                // Position is set to 0 once more after Pause, so the right-click path ends at the
                // start.
                TrackPosition = 0;
                return;
            }
            
            // Only a paused track is started; a playing one just continues from the start.
            if (IsPlayingPaused)
            {
                Play();
            }
        }

        /// <summary>
        /// Release on the loop-back button: it jumps one beat before CueOutPosition, clamped to no
        /// earlier than CueInPosition. A right click with a cue-out set makes that point the cue-in
        /// and leaves the track paused; other clicks make it the cue position and start playback if
        /// paused. Example: cue-out 1,000,000, beatLength 200,000 and cue-in 900,000 give 800,000,
        /// clamped to 900,000.
        /// </summary>
        private void OnLoopBackMouseUp(object sender, MouseEventArgs e)
        {
            if (!HasSource || !currentMedia.IsAudioFile || currentMedia.IsURL)
            {
                return;
            }

            // Cue mode is left before positioning, so jog-wheel events afterwards no longer just
            // move the cue cursor.
            IsCurrentlyCueing = false; // No more cue stuff

            // Jump one beat length before the cue out position
            if (IsCueOutPositionSet && e.Button == MouseButtons.Right)
            {
                // A beat back from the cue-out, never before the cue-in.
                cueCursor = CueOutPosition - beatLength;
                if (cueCursor < CueInPosition)
                {
                    cueCursor = CueInPosition;
                }

                SetCueInPoint(cueCursor);
                TrackPosition = cueCursor;
                // The right-click path pauses a playing track so it rests at the new cue-in.
                if (!IsPlayingPaused)
                {
                    Pause();
                }
            }
            else
            {
                // Same arithmetic and clamp for a left click or when no cue-out is set.
                cueCursor = CueOutPosition - beatLength;
                if (cueCursor < CueInPosition)
                {
                    cueCursor = CueInPosition;
                }

                // The point becomes the cue position rather than the cue-in, and playback starts
                // if paused.
                SetCuePosition(cueCursor);
                TrackPosition = cueCursor;
                if (IsPlayingPaused)
                {
                    Play();
                }
            }
        }

        /// <summary>
        /// Menu action that clears all eight marker positions, updates the volume envelope and
        /// background, then places the cue. If no next sync time is pending, or it matched the
        /// cue-in as it was before the reset, the cue goes to the cleared cue-in and a paused track
        /// moves there; otherwise only a paused track's position is reapplied.
        /// </summary>
        private void OnResetCuePointsClick(object sender, ItemClickEventArgs e)
        {
            // Taken before the clears so the comparison uses the cue-in as it was before the
            // reset.
            var backValue = nextSyncTime == CueInPosition;

            // Zero everything out
            isResetting = true;
            // isResetting stays true across every clear and the envelope update and is dropped
            // before the background redraw.
            CueInPositionClear();
            FullLevelPositionClear();
            Ramp2PositionClear();
            RampPositionClear();
            OutroPositionClear();
            FadeOutPositionClear();
            NextPositionClear();
            CueOutPositionClear();

            // A cue point named from the localized string table is set on the media only when
            // media is loaded and fade-in is active.
            if (currentMedia != null && isFadeIn)
            {
                currentMedia.SetCuePoint(Localization.StringTable.J2s(8608), null);
            }

            // The envelope update runs while isResetting is still true.
            UpdateVolumeEnvelopeFx(true, true);

            isResetting = false;
            // The background is redrawn after the reset flag is dropped.
            RenderWaveBackground();

            // The non-short-circuit | evaluates both operands; with bools the result equals ||.
            if (nextSyncTime <= 0 | backValue)
            {
                SetCuePosition(CueInPosition);
                if (IsPlayingPaused)
                {
                    // A paused track is moved to the new cue point.
                    TrackPosition = CuePointCurrent;
                }
            }
            else if (IsPlayingPaused)
            {
                // The self-assignment runs the TrackPosition setter again at the same position for
                // a paused track.
                TrackPosition = TrackPosition;
            }
        }

        /// <summary>
        /// The reset menu item only calls PrepareTrackLoad.
        /// </summary>
        private void OnResetItemClick(object sender, ItemClickEventArgs e)
        {
            PrepareTrackLoad();
        }

        /// <summary>
        /// Only the right button opens contextMenu2, at MousePosition, the cursor position in
        /// screen coordinates.
        /// </summary>
        private void OnPopupMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                contextMenu2.ShowPopup(MousePosition);
            }
        }

        /// <summary>
        /// Sets up the context menu before it shows. It runs the other menu-state updaters and
        /// forces the popup open, then closes other popups. The file, edit and tools submenus are
        /// enabled, and the tempo spin edit shown, only for loaded audio: the submenus only for
        /// non-URL sources, the spin edit for URLs too. Balance and gain items and the status
        /// caption are filled from leftLevel and panLevel.
        /// </summary>
        private void OnPopupOpening2(object sender, CancelEventArgs e)
        {
            OnMenuPopup(sender, e);
            OnBpmMenuPopup(sender, e);
            UpdatePlaybackItemsEnabled(sender, e);
            UpdateCuePointMenuState(sender, e);

            // Cancel is forced to false after the helper calls, so none of them keeps the popup
            // from opening.
            e.Cancel = false;

            CloseOpenPopups();

            // Enable buttons if Source Exists and its AudioFile

            if (HasSource && currentMedia != null && currentMedia.IsAudioFile)
            {
                // With audio loaded but coming from a URL, the submenus are disabled while the
                // tempo spin edit stays visible.
                fileSubMenu.Enabled   = !currentMedia.IsURL;
                editSubMenu.Enabled   = !currentMedia.IsURL;
                toolsSubMenu.Enabled  = !currentMedia.IsURL;
                spinEditItem.Visibility = BarItemVisibility.Always;
                spinEditItem.EditValue  = currentMedia.Tempo;

                toolsSubMenu.Enabled = !currentMedia.IsURL;
            }
            else
            {
                // With no source or non-audio media, all submenus are disabled and the spin edit
                // is hidden.
                fileSubMenu.Enabled   = false;
                editSubMenu.Enabled   = false;
                toolsSubMenu.Enabled  = false;
                spinEditItem.Visibility = BarItemVisibility.Never;

                toolsSubMenu.Enabled = false;
            }

            // Levels are scaled by 10000 and truncated to int; leftLevel 0.5 shows as 5000.
            // balanceEditItem shows leftLevel and gainEditItem shows panLevel.
            balanceEditItem.EditValue = (int) (leftLevel * 10000);
            balanceEditItem.Enabled   = true;
            gainEditItem.EditValue = (int) (panLevel * 10000);
            gainEditItem.Enabled   = true;
            // A zero level is shown as -99 instead of going through LevelToDB, whose logarithm has
            // no finite value at 0. panLevel 0, -1 and 1 each get their own localized label; any
            // other value goes through a localized format string.
            statusItem.Caption = string.Format(Localization.StringTable.J2s(66384),
                                               leftLevel == 0
                                                   ? -99
                                                   : Un4seen.Bass.Utils.LevelToDB(leftLevel, 1),
                                               panLevel == 0
                                                   ? Localization.StringTable.J2s(66450)
                                                   : panLevel == -1
                                                       ? Localization.StringTable.J2s(66438)
                                                       : panLevel == 1
                                                           ? Localization.StringTable.J2s(66424)
                                                           : panLevel.ToString(Localization.StringTable.J2s(66416)));
        }

        /// <summary>
        /// Scroll handler for the seek bar. It ignores a missing source, URLs, media that is
        /// neither audio nor embedded, and the EndScroll event. NewValue is read as ten-thousandths
        /// of CueOutPosition; for example, 2500 with CueOutPosition 4,000,000 seeks to 1,000,000.
        /// </summary>
        private void OnSeekBarScroll(object sender, ScrollEventArgs e)
        {
            if (!HasSource ||
                ((!currentMedia.IsAudioFile && !currentMedia.IsEmbeddedType) || currentMedia.IsURL ||
                 e.Type == ScrollEventType.EndScroll))
            {
                return;
            }

            // When a step leaves the value unchanged, an increment snaps to Maximum and a
            // decrement to Minimum, so a step at the bar's current value still moves the playhead.
            if (e.NewValue == progressBar.Value)
            {
                if (e.NewValue < progressBar.Maximum &&
                    (e.Type == ScrollEventType.LargeIncrement || e.Type == ScrollEventType.SmallIncrement))
                {
                    e.NewValue = progressBar.Maximum;
                }
                else if (e.NewValue > progressBar.Minimum &&
                         (e.Type == ScrollEventType.LargeDecrement || e.Type == ScrollEventType.SmallDecrement))
                {
                    e.NewValue = progressBar.Minimum;
                }
                else
                {
                    // An unchanged value with no step direction needs no seek.
                    return;
                }
            }

            // Increment or decrement or position via scroll bar
            TrackPosition = (long)(CueOutPosition * (e.NewValue / 10000.0));
        }

        /// <summary>
        /// Fader changes go to SetPitch when TempoIsKeyPitch is set, otherwise to SetTempo, whose
        /// second argument is true only in CDJ_MT mode.
        /// </summary>
        private void OnTempoFaderValueChanged(object sender, AVFaderValueEventArgs e)
        {
            // Set Tempo while playing, Proper tempo control value sent
            if (TempoIsKeyPitch)
            {
                SetPitch((float)e.Value);
            }
            else
            {
                SetTempo((float)e.Value, TempoMode == TempoModeType.CDJ_MT);
            }
        }

        /// <summary>
        /// fastTimer tick that eases out a jog spin or brakes the track. A peakLeft of
        /// NegativeInfinity means idle and returns at once; PositiveInfinity only restarts the
        /// timer. A factor below 5 shrinks peakRight toward 0 by multiplying; a factor of 5 or more
        /// subtracts from peakRight each tick, driving it toward -95, where the track is cued and
        /// paused.
        /// </summary>
        private void OnTempoTimerTick(object sender, EventArgs e)
        {
            if (float.IsNegativeInfinity(peakLeft))
            {
                return;
            }

            // Stop then Start restarts the countdown without touching any offset.
            if (peakLeft == float.PositiveInfinity)
            {
                fastTimer.Stop();
                fastTimer.Start();
                return;
            }

            // Decay example: peakRight 12 with factor 0.5 gives 6, 3, 1.5, 0.75, 0.375, which
            // rounds to 0 and ends the spin.
            if (peakLeft < 5)
            {
                peakRight *= peakLeft;
                if (Math.Round(peakRight, 0) == 0)
                {
                    // Ending resets the interval to 50 ms, zeroes the offset and marks peakLeft
                    // idle; the attribute below is still applied once with the zero offset.
                    fastTimer.Stop();
                    fastTimer.Interval = 50;
                    peakRight = 0;
                    peakLeft = float.NegativeInfinity;
                }

                // CDJ_MT applies the offset through the tempo attribute; other modes change the
                // sample rate by (baseTempo + peakRight) percent. For example, 44100 Hz with an
                // offset of 10 slides to 48510 Hz over 15 ms.
                if (TempoMode == TempoModeType.CDJ_MT)
                {
                    Bass.BASS_ChannelSetAttribute(streamHandle, BASSAttribute.BASS_ATTRIB_TEMPO,
                                                  baseTempo + peakRight);
                }
                else
                {
                    // A zero total slides FREQ to 0, which BASS treats as the channel's original
                    // rate, the same result the formula would give.
                    if ((baseTempo + peakRight) != 0)
                    {
                        Bass.BASS_ChannelSlideAttribute(streamHandle, BASSAttribute.BASS_ATTRIB_FREQ,
                                                        channelInfo.freq *
                                                        (1.0f + (baseTempo + peakRight) /
                                                         100), 15);
                    }
                    else
                    {
                        Bass.BASS_ChannelSlideAttribute(streamHandle, BASSAttribute.BASS_ATTRIB_FREQ, 0, 15);
                    }
                }
            }
            else
            {

                // Brake example: peakRight 0 and factor 5 give -5, -10 and so on, reaching -95
                // after 19 ticks, about 0.95 s at 50 ms.
                peakRight -= peakLeft;

                //faster and faster spin
                if (peakRight > 150)
                {
                    // The factor grows faster while a large positive offset remains: 9% per tick
                    // above 150, 7% above 50, 1% above 0, and not at all at or below 0.
                    peakLeft *= 1.09f;
                }
                else if (peakRight > 50)
                {
                    peakLeft *= 1.07f;
                }
                else if (peakRight > 0)
                {
                    peakLeft *= 1.01f;
                }
                else if (peakRight < -95)
                {
                    // The offset is floored at -95, so rounding below can stop the brake.
                    peakRight = -95;
                }

                // At -95 the state goes idle, the current position becomes the cue and playback
                // pauses.
                if (Math.Round(peakRight, 0) == -95)
                {
                    fastTimer.Stop();
                    fastTimer.Interval = 50;
                    peakRight = -95;
                    peakLeft = float.NegativeInfinity;

                    // When the wheel stops, pause the track
                    SetCuePosition(TrackPosition);
                    Pause();
                }

                // Runs on every brake tick, the last included, and always through FREQ; with
                // baseTempo 0 the final rate is 5% of channelInfo.freq.
                Bass.BASS_ChannelSlideAttribute(streamHandle, BASSAttribute.BASS_ATTRIB_FREQ,
                                                channelInfo.freq *
                                                (1.0f + (baseTempo + peakRight) / 100), 15);
            }
        }

        /// <summary>
        /// Resumes the mixer channel. If renderCounter holds a handle, it slides that channel's
        /// volume to playbackRate over 200 ms and resumes it. It then restarts the animation with
        /// elapsedTicks zeroed, and turns on the jog wheel's RPM animation only in the two vinyl
        /// modes.
        /// </summary>
        private void StartPlayback()
        {
            if (!HasSource || !currentMedia.IsAudioFile || currentMedia.IsURL)
            {
                return;
            }

            // Play the stream
            BassMix.BASS_Mixer_ChannelPlay(ChannelHandle);
            // A renderCounter of 0 means there is no second channel; its volume slide starts
            // before the channel is resumed.
            if (renderCounter != 0)
            {
                // Slide the volume back
                Bass.BASS_ChannelSlideAttribute(renderCounter, BASSAttribute.BASS_ATTRIB_VOL, playbackRate, 200);
                BassMix.BASS_Mixer_ChannelPlay(renderCounter);
            }

            animationTimer.Enabled = true;
            elapsedTicks = 0;
            if (TempoMode == TempoModeType.Vinyl33 || TempoMode == TempoModeType.Vinyl45)
            {
                jogWheel.RPMAnimation = true;
            }
        }

        /// <summary>
        /// A true argument pauses both mixer channels, clears the meters and label highlights,
        /// stops the animation and redraws at TrackPosition; false hands over to StartPlayback.
        /// Both skip the same non-audio and URL media as the other handlers.
        /// </summary>
        private void ApplyPlayState(bool paused)
        {
            if (!HasSource || !currentMedia.IsAudioFile || currentMedia.IsURL)
            {
                return;
            }

            if (paused)
            {
                // Elapsed ticks restart from 0 on pause, as StartPlayback does on resume.
                elapsedTicks = 0;
                // Clear VuMeters to prevent left over trace
                rightMeter.Value = 0;
                leftMeter.Value = 0;

                // Needs to turn off so the user knows its off and possibly toggled back on
                channelsLabel.BackColor = Color.Transparent;
                bitrateLabel.BackColor  = Color.Transparent;

                // Pause output (without this it would remain playing... and buffering)
                BassMix.BASS_Mixer_ChannelPause(ChannelHandle);
                // The second channel is paused only when it has a handle, matching StartPlayback.
                if (renderCounter != 0)
                {
                    BassMix.BASS_Mixer_ChannelPause(renderCounter);
                }

                animationTimer.Enabled = false;
                // The display is refreshed at the paused position after the channels stop.
                RefreshPlaybackPosition(TrackPosition);
                if (TempoMode == TempoModeType.Vinyl33 || TempoMode == TempoModeType.Vinyl45)
                {
                    // Vinyl modes run the TrackPosition setter again at the same position and stop
                    // the wheel's RPM animation.
                    TrackPosition = (TrackPosition);
                    jogWheel.RPMAnimation = false;
                }
            }
            else
            {
                StartPlayback();
            }

        }

        /// <summary>
        /// jogTimer is started by the Touch branches (70 ms) and retuned by Speed events (100 ms);
        /// when it fires, its Interval is set to 0 and the track pauses.
        /// </summary>
        private void OnJogTimerTick(object sender, EventArgs e)
        {
            jogTimer.Interval = 0;
            ApplyPlayState(true);
        }

        /// <summary>
        /// Handles jog-wheel events by state and WheelMode; it ignores a missing source, URLs and
        /// embedded media. In cue mode every event only moves cueCursor. Status Cued has its own
        /// Pitch, Rotate, Touch, Speed and TouchCancel branches. Any other status uses a second
        /// set, where Rotate starts the fastTimer spin run by OnTempoTimerTick. peakLeft keeps the
        /// tempo saved at a touch or first bend, NegativeInfinity meaning nothing is saved.
        /// </summary>
        private void OnJogWheelValueChanged(object sender, JogWheel.JogWheelValueEventArgs e)
        {
            if (!HasSource || currentMedia.IsURL || currentMedia.IsEmbeddedType)
            {
                return;
            }

            if (!IsCurrentlyCueing)
            {
                // Cued status
                if (Status == PlayerStatus.Cued)
                {
                    // Pitch value in tempo mode
                    if (e.WheelMode == JogWheel.JogWheelValueType.Pitch)
                    {
                        // On a cued track a nonzero bend resumes paused playback, first setting
                        // peakRight to -1 and saving the direction; a zero value pauses again.
                        if (e.Value != 0)
                        {
                            if (IsPlayingPaused)
                            {
                                peakRight     = -1;
                                lastDirection = PlayDirection;
                                ApplyPlayState(false); // Turns Off Pause and continues at Slowest speed
                            }
                        }
                        else
                        {
                            ApplyPlayState(true); // Pauses back where it was before slowdown/rewind
                        }

                        // The bend is scaled by 0.9: a value of 10 adds 9 to Tempo in CDJ_MT, or
                        // sets FREQ to freq*(1+(baseTempo+9)/100) in other modes.
                        if (TempoMode == TempoModeType.CDJ_MT)
                        {
                            Bass.BASS_ChannelSetAttribute(streamHandle, BASSAttribute.BASS_ATTRIB_TEMPO,
                                                          Tempo + (float) e.Value * 0.9f);
                        }
                        else
                        {
                            if (e.Value != 0)
                            {
                                Bass.BASS_ChannelSlideAttribute(streamHandle, BASSAttribute.BASS_ATTRIB_FREQ,
                                                                channelInfo.freq *
                                                                (1.0f + (baseTempo + (float) e.Value * 0.9f) / 100), 15);
                            }
                            else
                            {
                                Bass.BASS_ChannelSlideAttribute(streamHandle, BASSAttribute.BASS_ATTRIB_FREQ, 0, 15);
                            }
                        }

                        return;
                    }

                    // Spin around
                    if (e.WheelMode == JogWheel.JogWheelValueType.Rotate)
                    {
                        // Steps scale with cueMinLength and the wheel delta: Shift a quarter step,
                        // Alt four steps. For example, cueMinLength 4000 and delta 2 move +8000,
                        // +2000 with Shift and +32000 with Alt.
                        if (ModifierKeys == Keys.Shift)
                        {
                            cueCursor += (long)(cueMinLength / 4 * e.Delta);
                        }
                        else if (ModifierKeys == Keys.Alt)
                        {
                            cueCursor += (long)(cueMinLength * 4 * e.Delta);
                        }
                        else
                        {
                            cueCursor += (long)(cueMinLength * e.Delta);
                        }

                        // The cursor is kept within 0 and TrackLength before it is applied to
                        // TrackPosition.
                        if (cueCursor < 0)
                        {
                            cueCursor = 0;
                        }
                        else if (cueCursor > TrackLength)
                        {
                            cueCursor = TrackLength;
                        }

                        TrackPosition = cueCursor;
                        return;
                    }
                    
                    // Begin DragMode
                    if (e.WheelMode == JogWheel.JogWheelValueType.Touch)
                    {
                        // save tempo so we can restore standard speed when user lets go
                        peakLeft = Tempo; 
                        // Touch saves Tempo in peakLeft, restored on TouchCancel, and starts
                        // jogTimer at 70 ms.
                        lastDirection = PlayDirection;
                        jogTimer.Interval = 70;
                        jogTimer.Start();
                        return;
                    }

                    // Speed value via touch
                    if (e.WheelMode == JogWheel.JogWheelValueType.Speed)
                    {
                        // A positive speed sets an absolute rate freq*(peakLeft/100 + value*0.9),
                        // clamped to 2200–192000 Hz, and starts playback if paused. Example: freq
                        // 44100, peakLeft 0 and value 0.5 give 19845 Hz.
                        jogTimer.Interval = 100;
                        if (e.Value > 0)
                        {
                            rmsLevel = channelInfo.freq * (peakLeft / 100f + (float) e.Value * 0.9f);
                            if (rmsLevel < 2200f)
                            {
                                rmsLevel = 2200f;
                            }
                            else if (rmsLevel > 192000f)
                            {
                                rmsLevel = 192000f;
                            }

                            Bass.BASS_ChannelSlideAttribute(streamHandle, BASSAttribute.BASS_ATTRIB_FREQ, rmsLevel, 15);
                            if (IsPlayingPaused)
                            {
                                StartPlayback();
                            }
                        }
                        else if (rmsLevel > 100f)
                        {
                            // A non-positive speed halves the last rate down to a 100 Hz floor:
                            // 19845 gives 9922.5, then 4961.25 and so on, stopping once it is 100
                            // or less.
                            rmsLevel /= 2;
                            if (rmsLevel < 100f)
                            {
                                rmsLevel = 100f;
                            }

                            Bass.BASS_ChannelSlideAttribute(streamHandle, BASSAttribute.BASS_ATTRIB_FREQ, rmsLevel, 15);
                        }
                        return;
                    }

                    // CancelDragMode
                    if (e.WheelMode == JogWheel.JogWheelValueType.TouchCancel)
                    {
                        // TouchCancel stops jogTimer, returns FREQ to the channel default,
                        // restores the saved tempo and pauses a playing track, so a released cued
                        // track stays stopped.
                        jogTimer.Stop();
                        Bass.BASS_ChannelSlideAttribute(streamHandle, BASSAttribute.BASS_ATTRIB_FREQ, 0, 15);

                        // Restore the original tempo
                        SetTempo(peakLeft, TempoMode == TempoModeType.CDJ_MT);

                        peakLeft = float.NegativeInfinity;
                        if (!IsPlayingPaused)
                        {
                            ApplyPlayState(true);
                        }
                    }
                    // Any other wheel mode on a cued track is ignored.
                    return;
                }

                // Tempo value in pitched mode (not tempo)
                if (e.WheelMode == JogWheel.JogWheelValueType.Pitch)
                {
                    // With Control held, bends work directly off Tempo and baseTempo without
                    // saving peakLeft; a zero value resets FREQ and reapplies baseTempo.
                    if (ModifierKeys == Keys.Control)
                    {
                        // If control key is down, reset back to tempo originals
                        if (e.Value == 0)
                        {
                            Bass.BASS_ChannelSlideAttribute(streamHandle, BASSAttribute.BASS_ATTRIB_FREQ, 0, 15);
                            SetTempo(baseTempo, TempoMode == TempoModeType.CDJ_MT);
                        }
                        else
                        {
                            // Adjust slowly with CTRL key
                            if (TempoMode == TempoModeType.CDJ_MT)
                            {
                                Bass.BASS_ChannelSetAttribute(streamHandle, BASSAttribute.BASS_ATTRIB_TEMPO,
                                                              Tempo + (float) e.Value * 0.9f);
                            }
                            else
                            {
                                Bass.BASS_ChannelSlideAttribute(streamHandle, BASSAttribute.BASS_ATTRIB_FREQ,
                                                                channelInfo.freq *
                                                                (1.0f + (baseTempo + (float) e.Value * 0.9f) / 100), 15);
                            }
                        }

                        return;
                    }

                    // A zero value with a saved tempo ends the bend: the rate is reset, the tempo
                    // is restored, the saved state is cleared and playback resumes if paused.
                    if (e.Value == 0 && peakLeft != float.NegativeInfinity)
                    {
                        Bass.BASS_ChannelSlideAttribute(streamHandle, BASSAttribute.BASS_ATTRIB_FREQ, 0, 15);
                        SetTempo(peakLeft, TempoMode == TempoModeType.CDJ_MT);
                        peakLeft = float.NegativeInfinity;
                        if (IsPlayingPaused)
                        {
                            ApplyPlayState(false);
                        }
                    }
                    else
                    {
                        // The first bend saves the current tempo, so later events bend from it and
                        // do not accumulate.
                        if (peakLeft == float.NegativeInfinity)
                        {
                            peakLeft = Tempo;
                        }

                        if (TempoMode == TempoModeType.CDJ_MT)
                        {
                            Bass.BASS_ChannelSetAttribute(streamHandle, BASSAttribute.BASS_ATTRIB_TEMPO,
                                                          peakLeft + (float) e.Value * 0.9f);
                        }
                        else
                        {
                            // Negative bends use the value as a percentage and pause once the rate
                            // would fall to 100 Hz or below; positive bends double the percentage.
                            // With freq 44100 and peakLeft 0, a value of -50 gives 22050 Hz and
                            // +10 gives 52920 Hz.
                            if (e.Value < 0)
                            {
                                rmsLevel = channelInfo.freq * (1.0f + (peakLeft + (float)e.Value) / 100);
                                if (rmsLevel > 100f)
                                {
                                    Bass.BASS_ChannelSlideAttribute(streamHandle, BASSAttribute.BASS_ATTRIB_FREQ, rmsLevel, 15);
                                    if (IsPlayingPaused)
                                    {
                                        ApplyPlayState(false);
                                    }
                                }
                                else
                                {
                                    ApplyPlayState(true);
                                }
                            }
                            else
                            {
                                Bass.BASS_ChannelSlideAttribute(streamHandle, BASSAttribute.BASS_ATTRIB_FREQ,
                                                                channelInfo.freq * (1.0f + (peakLeft + (float)e.Value) / 100 * 2), 15);
                                if (IsPlayingPaused)
                                {
                                    ApplyPlayState(false);
                                }
                            }
                        }
                    }

                    return;
                }

                // Continue rotateMode
                if (e.WheelMode == JogWheel.JogWheelValueType.Rotate)
                {
                    // peakRight 0 means no spin is running, so fastTimer starts only then; later
                    // Rotate events just replace the offset.
                    if (peakRight == 0)
                    {
                        fastTimer.Interval = 50;
                        fastTimer.Start();
                    }

                    // The offset is 1.2 times the wheel delta, so delta 10 gives +12%; peakLeft
                    // 0.5 makes each fastTimer tick halve it.
                    peakRight = (float) (e.Delta * 1.2);
                    peakLeft = 0.5f;
                    if (TempoMode == TempoModeType.CDJ_MT)
                    {
                        Bass.BASS_ChannelSetAttribute(streamHandle, BASSAttribute.BASS_ATTRIB_TEMPO,
                                                      baseTempo + peakRight);
                    }
                    else
                    {
                        Bass.BASS_ChannelSlideAttribute(streamHandle, BASSAttribute.BASS_ATTRIB_FREQ,
                                                        channelInfo.freq *
                                                        (1.0f + (baseTempo + peakRight) / 100), 15);
                    }

                    return;
                }

                // Drag mode
                if (e.WheelMode == JogWheel.JogWheelValueType.Touch)
                {
                    // Get the current tempo in case the user needs it
                    peakLeft         = Tempo;
                    // As in the cued Touch branch, the tempo and direction are saved and jogTimer
                    // runs at 70 ms.
                    lastDirection    = PlayDirection;
                    jogTimer.Start();
                    jogTimer.Interval = 70;
                    return;
                }

                // Speed value via touch
                if (e.WheelMode == JogWheel.JogWheelValueType.Speed)
                {
                    // Same rate rule as the cued Speed branch, but the floor is 100 Hz instead of
                    // 2200 Hz.
                    jogTimer.Interval = 100;
                    if (e.Value > 0)
                    {
                        rmsLevel = channelInfo.freq * (peakLeft / 100.0f + (float)e.Value * 0.9f);
                        if (rmsLevel < 100f)
                        {
                            rmsLevel = 100f;
                        }
                        else if (rmsLevel > 192000f)
                        {
                            rmsLevel = 192000f;
                        }
                        Bass.BASS_ChannelSlideAttribute(streamHandle, BASSAttribute.BASS_ATTRIB_FREQ, rmsLevel, 15);
                        if (IsPlayingPaused)
                        {
                            StartPlayback();
                        }
                    }
                    else if (rmsLevel > 100.0f)
                    {
                        rmsLevel /= 2;
                        if (rmsLevel < 100f)
                        {
                            rmsLevel = 100f;
                        }
                        Bass.BASS_ChannelSlideAttribute(streamHandle, BASSAttribute.BASS_ATTRIB_FREQ, rmsLevel, 15);
                    }

                    return;
                }

                // CancelDragMode
                if (e.WheelMode == JogWheel.JogWheelValueType.TouchCancel)
                {
                    // Unlike the cued branch, a paused track resumes with Play once the tempo is
                    // restored.
                    jogTimer.Stop();
                    Bass.BASS_ChannelSlideAttribute(streamHandle, BASSAttribute.BASS_ATTRIB_FREQ, 0, 15);

                    // Restore the original tempo
                    SetTempo(peakLeft, TempoMode == TempoModeType.CDJ_MT);

                    peakLeft = float.NegativeInfinity;
                    if (IsPlayingPaused)
                    {
                        Play();
                    }
                }

                // Any other wheel mode on an uncued track is ignored.
                return;
            }
            
            // In cue mode the wheel only scrubs cueCursor, with the same step sizes and clamping
            // as the cued Rotate branch.
            if (ModifierKeys == Keys.Shift)
            {
                cueCursor += (long)(cueMinLength / 4 * e.Delta);
            }
            else if (ModifierKeys == Keys.Alt)
            {
                cueCursor += (long)(cueMinLength * 4 * e.Delta);
            }
            else
            {
                cueCursor += (long)(cueMinLength * e.Delta);
            }

            if (cueCursor < 0)
            {
                cueCursor = 0;
            }
            else if (cueCursor > TrackLength)
            {
                cueCursor = TrackLength;
            }

            // elapsedTicks is zeroed before the playhead moves to the clamped cursor.
            elapsedTicks = 0;
            TrackPosition = cueCursor;
        }

        #endregion
    }
}
