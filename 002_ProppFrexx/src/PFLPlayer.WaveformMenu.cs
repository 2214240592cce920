/*
 * Handles the context menu of the player's waveform display. The popup handler enables the items
 * for the current state, copies the last waveform hit test into each item's Tag and shows every
 * cue-point position as a time string. The click handlers then act on that state: they edit the
 * volume envelope (duck, remove one point, clear all), toggle or apply the cue-point positions,
 * and rebuild or save the cached waveform file. Every cue-point handler writes the same three
 * values: the point itself, the shared position Sex, and CuePointCurrent. Replay-gain analysis
 * runs on a thread-pool thread and passes its results back to the UI thread through Invoke and
 * BeginInvoke.
 */
using System;
using DevExpress.XtraBars;
using Un4seen.Bass;
using Un4seen.Bass.AddOn.Fx;
using Un4seen.BassAsio;
using Un4seen.BassWasapi;
using PFL;
using PFL.Platforms;
using ProppFrexx.Config;
using ProppFrexx.Explorer;

namespace ProppFrexx
{
    public partial class PFLPlayer
    {
        /// <summary>
        /// Writes a seven-second duck into the volume envelope at the clicked spot: full level at
        /// the start, about 0.178 from +1 s, still 0.178 at +6 s, and full level again at +7 s. For
        /// a click at 10 s, the points go at 10, 11, 16 and 17 s, each passed through
        /// PlayerHelper.AdjustPosition.
        /// </summary>
        private void DuckVolume_ItemClick(object sender, ItemClickEventArgs e)
        {
            // LOg.Tag is filled by the popup handler and set to null once used, so a second click
            // without a new popup does nothing.
            if (LOg.Tag != null)
            {
                WaveFormHitTest hitTest = zOS.Tag as WaveFormHitTest;
                // Converts one second to a byte count for channel okL, so all the offsets below
                // are in bytes. For 44.1 kHz stereo 32-bit float, this is 352800 bytes.
                long oneSecond = Bass.BASS_ChannelSeconds2Bytes(okL, 1.0);
                // DBToLevel turns -15 dB into a linear factor, 10^(-15/20) ≈ 0.178 of the maximum
                // of 1.0.
                float duckLevel = (float) Utils.DBToLevel(-15.0, 1.0);

                // The end position is derived from the adjusted start, so both ends of the duck go
                // through the same adjustment.
                long startPos = PlayerHelper.AdjustPosition(okL, hitTest.Position);
                long endPos = PlayerHelper.AdjustPosition(okL, startPos + 7L * oneSecond);
                // Removes any points already in the range so they don't mix with the new ones. ELB
                // takes the range in seconds, and only when the track has a BPM grid. XLy takes
                // the same range in bytes.
                if (ELB != null && TrackHasBPMGrid)
                {
                    ELB.RemoveVolumePointsBetween(Bass.BASS_ChannelBytes2Seconds(okL, startPos), Bass.BASS_ChannelBytes2Seconds(okL, endPos));
                }
                if (XLy != null)
                {
                    XLy.RemoveVolumePointsBetween(startPos, endPos);
                }
                // The two ramps are one second each: down from 1.0 to the duck level, then back up
                // over the last second before endPos.
                AddVolumePoint(startPos, 1.0F, true);
                AddVolumePoint(PlayerHelper.AdjustPosition(okL, startPos + oneSecond), duckLevel, true);
                AddVolumePoint(PlayerHelper.AdjustPosition(okL, startPos + 6L * oneSecond), duckLevel, true);
                AddVolumePoint(endPos, 1.0F, true);
                LOg.Tag = null;
                // Track data is reassigned only after all four points are in place, so the result
                // includes the whole duck.
                if (Dk4 != null)
                {
                    Dk4.ReassignTrackData(true);
                }
            }
        }

        /// <summary>
        /// Removes the volume point under the pointer when the menu opened, using the hit test
        /// stored in DO8.Tag.
        /// </summary>
        private void RemoveVolumePoint_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (DO8.Tag != null)
            {
                WaveFormHitTest hitTest = DO8.Tag as WaveFormHitTest;

                // Only a volume-point hit removes anything. For any other hit the tag is still
                // cleared and the track data reassigned.
                if (hitTest.HitObjectType == WaveFormHitTest.WaveFormObjectType.VolumePoint)
                {
                    RemoveVolumePointAt(hitTest.Position, true);
                }
                DO8.Tag = null;
                if (Dk4 != null)
                {
                    Dk4.ReassignTrackData(true);
                }
            }
        }

        /// <summary>
        /// Clears every volume point from the media entry and from the waveform, then marks the
        /// metadata for saving if either auto-save option is on.
        /// </summary>
        private void ClearVolumePoints_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ELB == null)
            {
                return;
            }

            // JLV is passed through to the entry unchanged.
            ELB.ClearAllVolumePoints(JLV);
            // pkz gathers save flags with |=, so flags already set are kept.
            if (xP.Ga.Config.AutoSaveEventDataTAG || xP.Ga.Config.AutoSaveMetaDataFile)
            {
                pkz |= SaveMetaDataType.SAVE_METADATA;
            }
            if (XLy != null)
            {
                XLy.ClearAllVolumePoints();
                // The waveform is rebuilt only if it has already been rendered. An unrendered
                // waveform picks up the cleared points when it is first drawn.
                if (XLy.IsRendered)
                {
                    RaiseWaveFormRebuild();
                }
            }
            // KALCallback runs even when there is no waveform object, once the entry's points have
            // been cleared.
            KALCallback(false, true);
        }

        /// <summary>
        /// Runs before the context menu opens. It decides which items are enabled, hands the
        /// current hit test XeA to the items through their Tag, and fills the time fields from the
        /// current cue points.
        /// </summary>
        private void WaveFormContextMenu_BeforePopup(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // With no source loaded, the envelope and waveform items are disabled and e.Cancel
            // stops the menu from opening.
            if (!HasSource)
            {
                zOS.Enabled = false;
                LOg.Enabled = false;
                DO8.Enabled = false;
                BNv.Enabled = false;
                JNj.Enabled = false;
                LNK.Enabled = false;
                bNU.Enabled = false;
                fNM.Enabled = false;
                e.Cancel = true;
                return;
            }
            // BNv and fNM are enabled whenever a source exists, whatever the output or IO mode.
            BNv.Enabled = true;
            fNM.Enabled = true;

            // Envelope editing needs a waveform object, a non-ASIO output and IOMode.INPUT. If any
            // of these is missing, the editing items are disabled.
            if (XLy == null || aLt == eblockOUTPUT.ASIO || Per != IOMode.INPUT)
            {
                zOS.Enabled = false;
                LOg.Enabled = false;
                DO8.Enabled = false;
                LNK.Enabled = false;
                bNU.Enabled = false;
                JNj.Enabled = false;
            }
            else
            {
                // The duck, remove and third items follow ALW. bNU is enabled only when JLV is
                // false.
                zOS.Enabled = ALW;
                LOg.Enabled = ALW;
                DO8.Enabled = ALW;
                LNK.Enabled = true;
                bNU.Enabled = !JLV;
                JNj.Enabled = XLy != null;
            }

            // DO8 and XNS are set on every branch here, so DO8's final state depends only on what
            // XeA hit. A volume point enables DO8, a marker enables XNS, and anything else, or no
            // hit, disables both.
            if (XeA != null && XeA.HitObjectType == WaveFormHitTest.WaveFormObjectType.VolumePoint)
            {
                DO8.Enabled = true;
                XNS.Enabled = false;
            }
            else if (XeA != null && XeA.HitObjectType == WaveFormHitTest.WaveFormObjectType.Marker)
            {
                DO8.Enabled = false;
                XNS.Enabled = true;
            }
            else
            {
                DO8.Enabled = false;
                XNS.Enabled = false;
            }

            // Each item keeps the hit test from the moment the popup opened. The click handlers
            // read it from Tag, because XeA may change while the menu is open.
            zOS.Tag = XeA;
            DO8.Tag = XeA;
            LOg.Tag = XeA;
            mNt.Enabled = !JLV;
            ONy.Enabled = !JLV;
            aNB.Enabled = !JLV;
            GNz.Enabled = !JLV;
            mNt.Tag = XeA;
            aNB.Tag = XeA;
            ONy.Tag = XeA;
            GNz.Tag = XeA;
            XNS.Tag = XeA;

            // Each time field shows its cue point as seconds formatted with the configured time
            // format, or null when that point isn't set. The eight blocks below all follow this
            // pattern.
            if (IsCueInPositionSet)
            {
                lOV.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(okL, CueInPosition), xP.Ga.PFrexxuiformatTimeString);
            }
            else
            {
                lOV.EditValue = null;
            }

            if (IsFullLevelPositionSet)
            {
                aOp.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(okL, FullLevelPosition), xP.Ga.PFrexxuiformatTimeString);
            }
            else
            {
                aOp.EditValue = null;
            }

            if (IsRampPositionSet)
            {
                LOa.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(okL, RampPosition), xP.Ga.PFrexxuiformatTimeString);
            }
            else
            {
                LOa.EditValue = null;
            }

            if (IsRamp2PositionSet)
            {
                NXS.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(okL, Ramp2Position), xP.Ga.PFrexxuiformatTimeString);
            }
            else
            {
                NXS.EditValue = null;
            }

            if (IsOutroPositionSet)
            {
                IO4.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(okL, OutroPosition), xP.Ga.PFrexxuiformatTimeString);
            }
            else
            {
                IO4.EditValue = null;
            }

            if (IsFadeOutPositionSet)
            {
                MOQ.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(okL, FadeOutPosition), xP.Ga.PFrexxuiformatTimeString);
            }
            else
            {
                MOQ.EditValue = null;
            }

            if (IsNextPositionSet)
            {
                jOL.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(okL, NextPosition), xP.Ga.PFrexxuiformatTimeString);
            }
            else
            {
                jOL.EditValue = null;
            }

            if (IsCueOutPositionSet)
            {
                TOE.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(okL, CueOutPosition), xP.Ga.PFrexxuiformatTimeString);
            }
            else
            {
                TOE.EditValue = null;
            }
        }

        /// <summary>
        /// Toggles the cue-in point. If it is set, clicking clears it. Otherwise it takes a
        /// position and shows it in lOV.
        /// </summary>
        private void SetCueIn_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (IsCueInPositionSet)
            {
                CueInPositionClear();
                lOV.EditValue = null;
            }
            else
            {
                // While cueing or paused, the point is taken from the shared cue position Sex and
                // playback is paused. Otherwise it is taken from TrackPosition, which is also
                // copied into Sex so later edits start from the same place.
                if (IsCurrentlyCueing || IsPlayingPaused)
                {
                    CueInPosition = Sex;
                    CuePointCurrent = CueInPosition;
                    Pause();
                    lOV.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(okL, CueInPosition), xP.Ga.PFrexxuiformatTimeString);
                }
                else
                {
                    CueInPosition = TrackPosition;
                    Sex = CueInPosition;
                    CuePointCurrent = CueInPosition;
                    lOV.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(okL, CueInPosition), xP.Ga.PFrexxuiformatTimeString);
                }
            }
        }

        /// <summary>
        /// Applies the text typed into lOV as the cue-in time. Empty text clears the point.
        /// </summary>
        private void ApplyCueIn_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (String.IsNullOrEmpty(lOV.EditValue as string))
            {
                CueInPositionClear();
                lOV.EditValue = null;
            }
            else
            {
                try
                {
                    // TimeSpan.Parse reads "1:30" as 1 hour 30 minutes, not 90 seconds.
                    // "0:01:30.5" gives 90.5 s, which is then converted to bytes for okL. Text
                    // that doesn't parse throws, the empty catch swallows it, and every position
                    // and the field text stay unchanged.
                    CueInPosition = Bass.BASS_ChannelSeconds2Bytes(okL, System.TimeSpan.Parse(lOV.EditValue as string).TotalSeconds);
                    Sex = CueInPosition;
                    CuePointCurrent = CueInPosition;
                    if (IsCurrentlyCueing || IsPlayingPaused)
                    {
                        Pause();
                    }
                    // The field is rewritten from the stored byte position, so it shows the time
                    // in the configured format rather than the text as typed.
                    lOV.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(okL, CueInPosition), xP.Ga.PFrexxuiformatTimeString);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Same toggle as the cue-in handler, applied to FullLevelPosition and field aOp.
        /// </summary>
        private void SetFullLevel_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (IsFullLevelPositionSet)
            {
                FullLevelPositionClear();
                aOp.EditValue = null;
            }
            else
            {
                if (IsCurrentlyCueing || IsPlayingPaused)
                {
                    FullLevelPosition = Sex;
                    CuePointCurrent = FullLevelPosition;
                    Pause();
                    aOp.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(okL, FullLevelPosition), xP.Ga.PFrexxuiformatTimeString);
                }
                else
                {
                    FullLevelPosition = TrackPosition;
                    Sex = FullLevelPosition;
                    CuePointCurrent = FullLevelPosition;
                    aOp.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(okL, FullLevelPosition), xP.Ga.PFrexxuiformatTimeString);
                }
            }
        }

        /// <summary>
        /// Same parse-and-apply steps as the cue-in handler, for FullLevelPosition and field aOp.
        /// </summary>
        private void ApplyFullLevel_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (String.IsNullOrEmpty(aOp.EditValue as string))
            {
                FullLevelPositionClear();
                aOp.EditValue = null;
            }
            else
            {
                try
                {
                    FullLevelPosition = Bass.BASS_ChannelSeconds2Bytes(okL, System.TimeSpan.Parse(aOp.EditValue as string).TotalSeconds);
                    Sex = FullLevelPosition;
                    CuePointCurrent = FullLevelPosition;
                    if (IsCurrentlyCueing || IsPlayingPaused)
                    {
                        Pause();
                    }
                    aOp.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(okL, FullLevelPosition), xP.Ga.PFrexxuiformatTimeString);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Toggles the first ramp point. It differs from the other toggles in that it keeps both
        /// ramp fields, LOa and NXS, in step.
        /// </summary>
        private void SetRamp_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (IsRampPositionSet)
            {
                RampPositionClear();
                // IsRampPositionSet is checked again after the clear. If it still reports set, LOa
                // shows RampPosition and the second ramp field is emptied.
                if (IsRampPositionSet)
                {
                    LOa.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(okL, RampPosition), xP.Ga.PFrexxuiformatTimeString);
                    NXS.EditValue = null;
                }
                else
                {
                    LOa.EditValue = null;
                }
                // FrameReceived is fed the unchanged TrackPosition only while playback is paused.
                if (IsPlayingPaused)
                {
                    FrameReceived(TrackPosition);
                }
            }
            else
            {
                if (IsCurrentlyCueing || IsPlayingPaused)
                {
                    RampPosition = Sex;
                    CuePointCurrent = Sex;
                    Pause();
                    LOa.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(okL, RampPosition), xP.Ga.PFrexxuiformatTimeString);
                    // After a new first ramp is set, the second ramp field is refreshed too, from
                    // Ramp2Position or as empty.
                    if (IsRamp2PositionSet)
                    {
                        NXS.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(okL, Ramp2Position), xP.Ga.PFrexxuiformatTimeString);
                    }
                    else
                    {
                        NXS.EditValue = null;
                    }
                }
                else
                {
                    // In this branch Sex is assigned first and RampPosition and CuePointCurrent
                    // are copied from it, so all three hold the track position.
                    Sex = TrackPosition;
                    RampPosition = Sex;
                    CuePointCurrent = Sex;
                    LOa.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(okL, RampPosition), xP.Ga.PFrexxuiformatTimeString);
                    if (IsRamp2PositionSet)
                    {
                        NXS.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(okL, Ramp2Position), xP.Ga.PFrexxuiformatTimeString);
                    }
                    else
                    {
                        NXS.EditValue = null;
                    }
                }
            }
        }

        /// <summary>
        /// Applies the text in LOa as the first ramp time. Empty text goes through the same clear
        /// path as the toggle. Parse errors are swallowed by the empty catch.
        /// </summary>
        private void ApplyRamp_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (String.IsNullOrEmpty(LOa.EditValue as string))
            {
                RampPositionClear();
                if (IsRampPositionSet)
                {
                    LOa.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(okL, RampPosition), xP.Ga.PFrexxuiformatTimeString);
                    NXS.EditValue = null;
                }
                else
                {
                    LOa.EditValue = null;
                }
                if (IsPlayingPaused)
                {
                    FrameReceived(TrackPosition);
                }
            }
            else
            {
                try
                {
                    // The parsed value goes into Sex before RampPosition, so if the parse throws,
                    // Sex is not changed either.
                    Sex = Bass.BASS_ChannelSeconds2Bytes(okL, System.TimeSpan.Parse(LOa.EditValue as string).TotalSeconds);
                    RampPosition = Sex;
                    CuePointCurrent = Sex;
                    if (IsCurrentlyCueing || IsPlayingPaused)
                    {
                        Pause();
                    }
                    LOa.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(okL, RampPosition), xP.Ga.PFrexxuiformatTimeString);
                    if (IsRamp2PositionSet)
                    {
                        NXS.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(okL, Ramp2Position), xP.Ga.PFrexxuiformatTimeString);
                    }
                    else
                    {
                        NXS.EditValue = null;
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Toggles the second ramp point in NXS. Clearing it calls FrameReceived with the current
        /// position only while paused.
        /// </summary>
        private void SetRamp2_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (IsRamp2PositionSet)
            {
                Ramp2PositionClear();
                NXS.EditValue = null;
                if (IsPlayingPaused)
                {
                    FrameReceived(TrackPosition);
                }
            }
            else
            {
                if (IsCurrentlyCueing || IsPlayingPaused)
                {
                    Ramp2Position = Sex;
                    CuePointCurrent = Sex;
                    Pause();
                    // Both ramp fields are rewritten from the current state after Ramp2Position is
                    // set.
                    if (IsRampPositionSet)
                    {
                        LOa.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(okL, RampPosition), xP.Ga.PFrexxuiformatTimeString);
                    }
                    else
                    {
                        LOa.EditValue = null;
                    }
                    if (IsRamp2PositionSet)
                    {
                        NXS.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(okL, Ramp2Position), xP.Ga.PFrexxuiformatTimeString);
                    }
                    else
                    {
                        NXS.EditValue = null;
                    }
                }
                else
                {
                    Sex = TrackPosition;
                    Ramp2Position = Sex;
                    CuePointCurrent = Sex;
                    if (IsRampPositionSet)
                    {
                        LOa.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(okL, RampPosition), xP.Ga.PFrexxuiformatTimeString);
                    }
                    else
                    {
                        LOa.EditValue = null;
                    }
                    if (IsRamp2PositionSet)
                    {
                        NXS.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(okL, Ramp2Position), xP.Ga.PFrexxuiformatTimeString);
                    }
                    else
                    {
                        NXS.EditValue = null;
                    }
                }
            }
        }

        /// <summary>
        /// Applies the text in NXS as the second ramp time, in the same way as the first ramp's
        /// apply handler. Empty text clears the point, and text that doesn't parse changes nothing.
        /// </summary>
        private void ApplyRamp2_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (String.IsNullOrEmpty(NXS.EditValue as string))
            {
                Ramp2PositionClear();
                NXS.EditValue = null;
                if (IsPlayingPaused)
                {
                    FrameReceived(TrackPosition);
                }
            }
            else
            {
                try
                {
                    Sex = Bass.BASS_ChannelSeconds2Bytes(okL, System.TimeSpan.Parse(NXS.EditValue as string).TotalSeconds);
                    Ramp2Position = Sex;
                    CuePointCurrent = Sex;
                    if (IsCurrentlyCueing || IsPlayingPaused)
                    {
                        Pause();
                    }
                    if (IsRampPositionSet)
                    {
                        LOa.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(okL, RampPosition), xP.Ga.PFrexxuiformatTimeString);
                    }
                    else
                    {
                        LOa.EditValue = null;
                    }
                    if (IsRamp2PositionSet)
                    {
                        NXS.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(okL, Ramp2Position), xP.Ga.PFrexxuiformatTimeString);
                    }
                    else
                    {
                        NXS.EditValue = null;
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Same toggle as the cue-in handler, applied to OutroPosition and field IO4.
        /// </summary>
        private void SetOutro_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (IsOutroPositionSet)
            {
                OutroPositionClear();
                IO4.EditValue = null;
            }
            else
            {
                if (IsCurrentlyCueing || IsPlayingPaused)
                {
                    OutroPosition = Sex;
                    CuePointCurrent = OutroPosition;
                    Pause();
                    IO4.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(okL, OutroPosition), xP.Ga.PFrexxuiformatTimeString);
                }
                else
                {
                    OutroPosition = TrackPosition;
                    Sex = OutroPosition;
                    CuePointCurrent = OutroPosition;
                    IO4.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(okL, OutroPosition), xP.Ga.PFrexxuiformatTimeString);
                }
            }
        }

        /// <summary>
        /// Applies the text in IO4 as the outro time. Empty text clears it, and text that doesn't
        /// parse changes nothing.
        /// </summary>
        private void ApplyOutro_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (String.IsNullOrEmpty(IO4.EditValue as string))
            {
                OutroPositionClear();
                IO4.EditValue = null;
            }
            else
            {
                try
                {
                    OutroPosition = Bass.BASS_ChannelSeconds2Bytes(okL, System.TimeSpan.Parse(IO4.EditValue as string).TotalSeconds);
                    Sex = OutroPosition;
                    CuePointCurrent = OutroPosition;
                    if (IsCurrentlyCueing || IsPlayingPaused)
                    {
                        Pause();
                    }
                    IO4.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(okL, OutroPosition), xP.Ga.PFrexxuiformatTimeString);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Same toggle as the cue-in handler, applied to FadeOutPosition and field MOQ.
        /// </summary>
        private void SetFadeOut_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (IsFadeOutPositionSet)
            {
                FadeOutPositionClear();
                MOQ.EditValue = null;
            }
            else
            {
                if (IsCurrentlyCueing || IsPlayingPaused)
                {
                    FadeOutPosition = Sex;
                    CuePointCurrent = FadeOutPosition;
                    Pause();
                    MOQ.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(okL, FadeOutPosition), xP.Ga.PFrexxuiformatTimeString);
                }
                else
                {
                    FadeOutPosition = TrackPosition;
                    Sex = FadeOutPosition;
                    CuePointCurrent = FadeOutPosition;
                    MOQ.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(okL, FadeOutPosition), xP.Ga.PFrexxuiformatTimeString);
                }
            }
        }

        /// <summary>
        /// Applies the text in MOQ as the fade-out time in the same parse, store and reformat
        /// order.
        /// </summary>
        private void ApplyFadeOut_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (String.IsNullOrEmpty(MOQ.EditValue as string))
            {
                FadeOutPositionClear();
                MOQ.EditValue = null;
            }
            else
            {
                try
                {
                    FadeOutPosition = Bass.BASS_ChannelSeconds2Bytes(okL, System.TimeSpan.Parse(MOQ.EditValue as string).TotalSeconds);
                    Sex = FadeOutPosition;
                    CuePointCurrent = FadeOutPosition;
                    if (IsCurrentlyCueing || IsPlayingPaused)
                    {
                        Pause();
                    }
                    MOQ.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(okL, FadeOutPosition), xP.Ga.PFrexxuiformatTimeString);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Same toggle as the cue-in handler, applied to NextPosition and field jOL.
        /// </summary>
        private void SetNext_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (IsNextPositionSet)
            {
                NextPositionClear();
                jOL.EditValue = null;
            }
            else
            {
                if (IsCurrentlyCueing || IsPlayingPaused)
                {
                    NextPosition = Sex;
                    CuePointCurrent = NextPosition;
                    Pause();
                    jOL.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(okL, NextPosition), xP.Ga.PFrexxuiformatTimeString);
                }
                else
                {
                    NextPosition = TrackPosition;
                    Sex = NextPosition;
                    CuePointCurrent = NextPosition;
                    jOL.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(okL, NextPosition), xP.Ga.PFrexxuiformatTimeString);
                }
            }
        }

        /// <summary>
        /// Applies the text in jOL as the next-track time. Empty text clears it, and text that
        /// doesn't parse changes nothing.
        /// </summary>
        private void ApplyNext_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (String.IsNullOrEmpty(jOL.EditValue as string))
            {
                NextPositionClear();
                jOL.EditValue = null;
            }
            else
            {
                try
                {
                    NextPosition = Bass.BASS_ChannelSeconds2Bytes(okL, System.TimeSpan.Parse(jOL.EditValue as string).TotalSeconds);
                    Sex = NextPosition;
                    CuePointCurrent = NextPosition;
                    if (IsCurrentlyCueing || IsPlayingPaused)
                    {
                        Pause();
                    }
                    jOL.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(okL, NextPosition), xP.Ga.PFrexxuiformatTimeString);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Same toggle as the cue-in handler, applied to CueOutPosition and field TOE.
        /// </summary>
        private void SetCueOut_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (IsCueOutPositionSet)
            {
                CueOutPositionClear();
                TOE.EditValue = null;
            }
            else
            {
                if (IsCurrentlyCueing || IsPlayingPaused)
                {
                    CueOutPosition = Sex;
                    CuePointCurrent = CueOutPosition;
                    Pause();
                    TOE.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(okL, CueOutPosition), xP.Ga.PFrexxuiformatTimeString);
                }
                else
                {
                    CueOutPosition = TrackPosition;
                    Sex = CueOutPosition;
                    CuePointCurrent = CueOutPosition;
                    TOE.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(okL, CueOutPosition), xP.Ga.PFrexxuiformatTimeString);
                }
            }
        }

        /// <summary>
        /// Applies the text in TOE as the cue-out time in the same way as the other apply handlers.
        /// </summary>
        private void ApplyCueOut_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (String.IsNullOrEmpty(TOE.EditValue as string))
            {
                CueOutPositionClear();
                TOE.EditValue = null;
            }
            else
            {
                try
                {
                    CueOutPosition = Bass.BASS_ChannelSeconds2Bytes(okL, System.TimeSpan.Parse(TOE.EditValue as string).TotalSeconds);
                    Sex = CueOutPosition;
                    CuePointCurrent = CueOutPosition;
                    if (IsCurrentlyCueing || IsPlayingPaused)
                    {
                        Pause();
                    }
                    TOE.EditValue = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(okL, CueOutPosition), xP.Ga.PFrexxuiformatTimeString);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Rebuilds the waveform from scratch. It deletes the cached waveform file, drops the
        /// current waveform object, and builds the current control again.
        /// </summary>
        private void RebuildWaveForm_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ELB == null)
            {
                return;
            }

            try
            {
                // The cache file name is the track's file name with localized string 134 appended,
                // the same name the save handler writes. Errors while deleting are ignored, and
                // the rebuild goes ahead.
                String waveFormFile = ELB.Filename + PFrexxLocalize.mscLocalized[134];
                if (System.IO.File.Exists(waveFormFile))
                {
                    System.IO.File.Delete(waveFormFile);
                }
            }
            catch
            {
            }

            if (XLy != null)
            {
                // Reset is called before the reference is dropped, so the old waveform is released
                // before a new one is built.
                XLy.Reset();
                XLy = null;
            }

            // Replay gain is recalculated only if auto-calculation is on and the track lacks
            // either its gain or its peak value.
            bool calcReplayGain = xP.Ga.Config.ReplayGainAutoCalc && (!TrackHasReplayGain || !TrackHasReplayGainPeak);

            // AssignCurrentControl takes the flag by ref and may change it before it is tested
            // below.
            AssignCurrentControl(ref calcReplayGain);

            if (calcReplayGain)
            {
                AddTrackToReplayGainList();
            }

            // XLy was set to null above, so it is non-null here only if AssignCurrentControl
            // assigned a new one. That new waveform is then synced to channel okL.
            if (XLy != null)
            {
                XLy.SyncPlayback(okL);
            }

            AssignTrackData(ELB);
        }

        /// <summary>
        /// Writes the waveform to the same cache file that the rebuild handler deletes. It needs
        /// both a waveform and a media entry.
        /// </summary>
        private void SaveWaveForm_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (XLy != null && ELB != null)
            {
                XLy.WaveFormSaveToFile(ELB.Filename + PFrexxLocalize.mscLocalized[134], true);
            }
        }

        /// <summary>
        /// Queues replay-gain analysis for the current entry. CD streams, URLs and embedded entries
        /// are skipped.
        /// </summary>
        private void AddTrackToReplayGainList()
        {
            if (ELB == null || ikY.ctype == BASSChannelType.BASS_CTYPE_STREAM_CD || ELB.IsURL || ELB.IsEmbeddedType)
            {
                return;
            }
            if (!TrackHasReplayGain || !TrackHasReplayGainPeak)
            {
                // ELB is passed as the work item's state. The worker uses that entry even if the
                // player loads another track before it runs.
                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(CalculateTrackReplayGain), ELB);
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. It computes replay gain and peak for the given entry,
        /// stores them on the entry, flags them for saving, and passes the UI updates back through
        /// Invoke and BeginInvoke.
        /// </summary>
        private void CalculateTrackReplayGain(Object state)
        {
            MediaEntry entry = state as MediaEntry;
            if (entry == null || !entry.IsAudioFile || entry.IsURL)
            {
                return;
            }
            // If the entry has no tag information, it is read first, and the explorer's playlist
            // tags are updated when wLS is set.
            if (entry.TAGs == null)
            {
                entry.GetTagInfo(true, 0);
                if (wLS != null && xP.Ga.MainForm.CurrentExplorer != null)
                {
                    xP.Ga.MainForm.CurrentExplorer.UpdatePlaylistTAGs(wLS);
                }
            }
            float peak = 0.0F;
            // float.MinValue means no gain was computed, so a failed analysis leaves
            // entry.ReplayGain as it was.
            float gain = float.MinValue;
            // If Ikj holds a pinned byte array, the gain is computed from that in-memory buffer
            // using its address and length. Otherwise the file is read from disk.
            if (Ikj.IsAllocated)
            {
                gain = PlayerHelper.GetReplayGain(Ikj.AddrOfPinnedObject(), ((byte[])Ikj.Target).Length, ref peak);
            }
            else
            {
                gain = PlayerHelper.GetReplayGain(entry.Filename, ref peak);
            }
            if (gain != float.MinValue)
            {
                entry.ReplayGain = gain;
            }
            // The peak is stored only when it lies strictly between 0 and 2. A peak of 0 means no
            // result and is skipped.
            if (peak > 0.0F && peak < 2.0F)
            {
                entry.ReplayGainPeak = peak;
                try
                {
                    // Invoke is synchronous, so the worker waits until the UI thread has added the
                    // value. Any failure is ignored.
                    Invoke(new System.Windows.Forms.MethodInvoker(delegate { TrackReplayGainAddValue(entry); }));
                }
                catch
                { }
            }
            // Saving replay gain is flagged only when a gain was computed and the entry has tags
            // to write it to.
            if (gain != float.MinValue && entry.TAGs != null)
            {
                pkz |= SaveMetaDataType.SAVE_REPLAYGAIN;
            }
            if (!IsDisposed)
            {
                if (IsHandleCreated)
                {
                    try
                    {
                        // BeginInvoke queues the factor refresh on the UI thread without waiting
                        // for it.
                        BeginInvoke(new System.Windows.Forms.MethodInvoker(delegate { RefreshTrackReplayGainFactor(entry); }));
                    }
                    catch
                    {
                        try
                        {
                            // If BeginInvoke throws, the factor is computed here instead. It is
                            // applied to the BASS volume effect iel, but only if that effect
                            // handle is non-zero.
                            yeJ = PlayerHelper.GetReplayGainFactor(entry);
                            if (iel != 0)
                            {
                                oeU.lChannel = BASSFXChan.BASS_BFX_CHANNONE;
                                // The effect volume is the player's Gain times the replay-gain
                                // factor. For example, Gain 1.0 and factor 0.5 gives 0.5.
                                oeU.fVolume = Gain * yeJ;
                                Bass.BASS_FXSetParameters(iel, oeU);
                            }
                        }
                        catch
                        { }
                    }
                }
                else
                {
                    try
                    {
                        // Without a window handle there is no UI thread to marshal to, so replay
                        // gain is assigned directly on this thread.
                        AssignReplayGain(true);
                        // sXa is clicked only in ReplayGain mode and only when its Tag is
                        // non-null.
                        if (xP.Ga.Config.ReplayGainMode == ProppFrexx.Config.ReplayGainModeType.ReplayGain && sXa.Tag != null)
                        {
                            sXa.PerformClick();
                        }
                    }
                    catch
                    {
                        try
                        {
                            // If the direct assignment throws, the factor is set on the volume
                            // effect in the same way as in the BeginInvoke fallback.
                            yeJ = PlayerHelper.GetReplayGainFactor(entry);
                            if (iel != 0)
                            {
                                oeU.lChannel = BASSFXChan.BASS_BFX_CHANNONE;
                                oeU.fVolume = Gain * yeJ;
                                Bass.BASS_FXSetParameters(iel, oeU);
                            }
                        }
                        catch
                        { }
                    }
                }
            }
        }
    }
}
