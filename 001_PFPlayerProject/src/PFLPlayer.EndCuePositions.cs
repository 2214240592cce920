/*
 * Keeps the player's end-of-track cue positions (outro, fade-out, next and cue-out), along with
 * fader, BPM, hook, configuration and mixer-source settings. Each position is a byte offset in the
 * channel, stored in a field where long.MaxValue means unset. Its setter converts the offset to
 * seconds and stores it in cuePoint. When isFadeIn is true, the setter also writes it to the
 * current media, as a named cue point in hook mode or as the plain property. It then updates the
 * waveform marker and the button look and tooltip, and redraws the wave background. The cue-out
 * setter checks CueInPosition and may move the fade-out and next points behind it. The Hook setter
 * clears every position while isFadeIn is false, then reloads the cue point, and sources added as
 * other sources are tracked in cueIndexes so they can be faded out together.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Timers;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.XtraBars.ToolbarForm;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraRichEdit;
using Un4seen.Bass;
using Un4seen.Bass.AddOn.Fx;
using Un4seen.Bass.AddOn.Mix;
using Un4seen.Bass.AddOn.Tags;
using BASS_NFX;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.XtraNavBar;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.CompilerServices;
using ProppFrexx.UI;
using Microsoft.Win32;
using Un4seen.BassAsio;
using Un4seen.Bass.AddOn.Enc;
using DevExpress.XtraEditors.Filtering;
using System.Text;
using System.Security.Policy;
using DevExpress.XtraEditors.Repository;
using Audio.Runtime;


namespace ProppFrexx
{
    /// <summary>
    /// The surface of the Player
    /// </summary>
    public partial class PFLPlayer : XtraForm
    {
        /// <summary>
        /// Outro point, held in syncMinPos as a byte offset, with long.MaxValue meaning unset.
        /// Unlike fade-out and next, the setter does not check it against the cue-in or cue-out
        /// positions.
        /// </summary>
        public long OutroPosition
        {
            get
            {
                return syncMinPos;
            }

            set
            {
                // Negative offsets are ignored without any change, so clearing must pass
                // long.MaxValue rather than -1, as OutroPositionClear does.
                if (value < 0L)
                {
                    return;
                }

                // The field stores whatever AdjustPosition returns for this channel. A result of
                // long.MaxValue takes the unset branch below.
                syncMinPos = PlayerHelper.AdjustPosition(ChannelHandle, value);
                if (syncMinPos != long.MaxValue)
                {
                    // Converts the byte offset to seconds for the channel's format; the value is
                    // used for the cue point, the media entry and the tooltip.
                    double outroSeconds = Bass.BASS_ChannelBytes2Seconds(ChannelHandle, syncMinPos);
                    cuePoint.Outro = outroSeconds;
                    // isFadeIn gates write-back. The Hook setter turns it off while clearing, so
                    // resetting the positions does not overwrite the values stored on the media.
                    if (currentMedia != null && isFadeIn)
                    {
                        // In hook mode the whole cuePoint is stored on the media under a named
                        // key; otherwise only the media's own outro value changes.
                        if (cueInArmed)
                        {
                            currentMedia.SetCuePoint(Localization.StringTable.GetString(8608), cuePoint);
                        }
                        else
                        {
                            currentMedia.Outro = outroSeconds;
                        }

                        // The metadata save flag is set only when one of the auto-save options is
                        // on. It is ORed in, so other pending save kinds stay set.
                        if (AppRuntime.Config.AutoSaveEventDataTAG || AppRuntime.Config.AutoSaveMetaDataFile)
                        {
                            MetaSaveType |= SaveMetaDataType.SAVE_METADATA;
                        }
                    }

                    if (waveForm != null)
                    {
                        waveForm.AddMarker(Localization.StringTable.GetString(32950), syncMinPos);
                    }

                    // A blue border marks a set point and light grey an unset one. The fade-out,
                    // next and cue-out buttons use the same scheme.
                    outroButton.Appearance.BorderColor = System.Drawing.Color.CornflowerBlue;
                    // The tooltip shows the outro time and OutroLength, the milliseconds left
                    // until cue-out.
                    outroButton.ToolTip = string.Format(Localization.StringTable.GetString(64686), Un4seen.Bass.Utils.FixTimespan(outroSeconds, Localization.StringTable.GetString(64348)), OutroLength);
                }
                else
                {
                    // Unset is mirrored as double.MaxValue in seconds, the same sentinel the media
                    // receives.
                    cuePoint.Outro = double.MaxValue;
                    if (currentMedia != null && isFadeIn)
                    {
                        if (cueInArmed)
                        {
                            currentMedia.SetCuePoint(Localization.StringTable.GetString(8608), cuePoint);
                        }
                        else
                        {
                            currentMedia.Outro = double.MaxValue;
                        }

                        if (AppRuntime.Config.AutoSaveEventDataTAG || AppRuntime.Config.AutoSaveMetaDataFile)
                        {
                            MetaSaveType |= SaveMetaDataType.SAVE_METADATA;
                        }
                    }

                    if (waveForm != null)
                    {
                        waveForm.RemoveMarker(Localization.StringTable.GetString(32950));
                    }

                    outroButton.Appearance.BorderColor = System.Drawing.Color.LightGray;
                    outroButton.ToolTip = Localization.StringTable.GetString(64726);
                }

                try
                {
                    // The third SuperTip item is cast to a title item and given the tooltip text.
                    // Any failure, such as a missing item or a different item type, is swallowed
                    // so the setter still finishes.
                    ToolTipTitleItem titleItem = (ToolTipTitleItem)outroButton.SuperTip.Items[2];
                    titleItem.Text = outroButton.ToolTip;
                }
                catch
                {
                }

                // The background is redrawn only once the waveform has been rendered, so the
                // changed marker shows at once.
                if (waveForm != null && waveForm.IsRendered)
                {
                    RenderWaveBackground();
                }
            }
        }

        public bool IsOutroPositionSet
        {
            get
            {
                return syncMinPos != long.MaxValue;
            }
        }

        /// <summary>
        /// Clearing goes through the setter with long.MaxValue, so the cue point, the media, the
        /// marker and the button all follow.
        /// </summary>
        public void OutroPositionClear()
        {
            OutroPosition = long.MaxValue;
        }

        public int OutroLength
        {
            get
            {
                // Gives the milliseconds from outro to cue-out, rounded, or zero when the outro is
                // at or after cue-out. An unset outro usually lands in the zero case, since
                // long.MaxValue is not below a set cue-out. Example: outro at 170 s and cue-out at
                // 180 s give 10000.
                if (OutroPosition >= CueOutPosition)
                {
                    return 0;
                }

                return (int)Math.Round(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, CueOutPosition - OutroPosition) * 1000d);
            }
        }

        /// <summary>
        /// Fade-out point, held in syncMaxPos. Unlike the outro, it must lie between cue-in and
        /// cue-out, and changing it also rebuilds the volume envelope.
        /// </summary>
        public long FadeOutPosition
        {
            get
            {
                return syncMaxPos;
            }

            set
            {
                if (value < 0L)
                {
                    return;
                }

                syncMaxPos = PlayerHelper.AdjustPosition(ChannelHandle, value);
                if (syncMaxPos != long.MaxValue)
                {
                    // A value before cue-in or after cue-out is dropped to unset rather than
                    // clamped. Example: with cue-out at 200 s, a request for 205 s leaves the
                    // fade-out cleared.
                    if (syncMaxPos < CueInPosition || syncMaxPos > CueOutPosition)
                    {
                        syncMaxPos = long.MaxValue;
                    }
                }

                if (syncMaxPos != long.MaxValue)
                {
                    double fadeOutSeconds = Bass.BASS_ChannelBytes2Seconds(ChannelHandle, syncMaxPos);
                    cuePoint.FadeOut = fadeOutSeconds;
                    if (currentMedia != null && isFadeIn)
                    {
                        if (cueInArmed)
                        {
                            currentMedia.SetCuePoint(Localization.StringTable.GetString(8608), cuePoint);
                        }
                        else
                        {
                            currentMedia.FadeOut = fadeOutSeconds;
                        }

                        if (AppRuntime.Config.AutoSaveEventDataTAG || AppRuntime.Config.AutoSaveMetaDataFile)
                        {
                            MetaSaveType |= SaveMetaDataType.SAVE_METADATA;
                        }
                    }

                    if (waveForm != null)
                    {
                        waveForm.AddMarker(Localization.StringTable.GetString(30480), syncMaxPos);
                    }

                    ejectButton.Appearance.BorderColor = System.Drawing.Color.CornflowerBlue;
                    // The tooltip shows the fade-out time and FadeOutLength in milliseconds.
                    ejectButton.ToolTip = string.Format(Localization.StringTable.GetString(64762), Un4seen.Bass.Utils.FixTimespan(fadeOutSeconds, Localization.StringTable.GetString(64348)), FadeOutLength);
                }
                else
                {
                    cuePoint.FadeOut = double.MaxValue;
                    if (currentMedia != null && isFadeIn)
                    {
                        if (cueInArmed)
                        {
                            currentMedia.SetCuePoint(Localization.StringTable.GetString(8608), cuePoint);
                        }
                        else
                        {
                            currentMedia.FadeOut = double.MaxValue;
                        }

                        if (AppRuntime.Config.AutoSaveEventDataTAG || AppRuntime.Config.AutoSaveMetaDataFile)
                        {
                            MetaSaveType |= SaveMetaDataType.SAVE_METADATA;
                        }
                    }

                    if (waveForm != null)
                    {
                        waveForm.RemoveMarker(Localization.StringTable.GetString(30480));
                    }

                    ejectButton.Appearance.BorderColor = System.Drawing.Color.LightGray;
                    ejectButton.ToolTip = Localization.StringTable.GetString(64808);
                }

                try
                {
                    ToolTipTitleItem titleItem = (ToolTipTitleItem)ejectButton.SuperTip.Items[2];
                    titleItem.Text = ejectButton.ToolTip;
                }
                catch
                {
                }

                if (waveForm != null && waveForm.IsRendered)
                {
                    RenderWaveBackground();
                }

                // The volume envelope depends on the fade-out point, so it is rebuilt here. This
                // does not happen during a Hook reset, where isFadeIn is false.
                if (isFadeIn)
                {
                    UpdateVolumeEnvelopeFx(true, false);
                }
            }
        }

        public bool IsFadeOutPositionSet
        {
            get
            {
                return syncMaxPos != long.MaxValue;
            }
        }

        public void FadeOutPositionClear()
        {
            FadeOutPosition = long.MaxValue;
        }

        public int FadeOutLength
        {
            get
            {
                // Same rule as OutroLength, measured from the fade-out point to cue-out.
                if (FadeOutPosition >= CueOutPosition)
                {
                    return 0;
                }

                return (int)Math.Round(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, CueOutPosition - FadeOutPosition) * 1000d);
            }
        }

        /// <summary>
        /// Next-track point, held in waveMinPos and backed by a NextTrack sync event.
        /// </summary>
        public long NextPosition
        {
            get
            {
                return waveMinPos;
            }

            set
            {
                if (value < 0L)
                {
                    return;
                }

                // The event at the old position is removed first; otherwise each change would
                // leave a stale NextTrack event behind. Clearing therefore removes the event as
                // well.
                RemoveSyncEvent(FindSyncEventAt(waveMinPos, SyncEventType.NextTrack));
                waveMinPos = PlayerHelper.AdjustPosition(ChannelHandle, value);
                // Out-of-range values are pulled 1 ms inside the cue range instead of being
                // dropped. Example: with cue-in at 2 s, a request for 1 s puts the point at about
                // 2.001 s.
                if (waveMinPos != long.MaxValue && waveMinPos > CueOutPosition)
                {
                    waveMinPos = CueOutPosition - Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, 0.001);
                }
                else if (waveMinPos != long.MaxValue && waveMinPos < CueInPosition)
                {
                    waveMinPos = CueInPosition + Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, 0.001);
                }

                if (waveMinPos != long.MaxValue)
                {
                    // A new event is added at the adjusted offset, and the field takes back the
                    // event's own Position, so the marker, the seconds and the event all agree.
                    SyncEvent nextEvent = new SyncEvent(waveMinPos, SyncEventType.NextTrack, null);
                    AddSyncEvent(nextEvent);
                    waveMinPos = nextEvent.Position;
                    double nextSeconds = Bass.BASS_ChannelBytes2Seconds(ChannelHandle, waveMinPos);
                    cuePoint.Next = nextSeconds;
                    if (currentMedia != null && isFadeIn)
                    {
                        if (cueInArmed)
                        {
                            currentMedia.SetCuePoint(Localization.StringTable.GetString(8608), cuePoint);
                        }
                        else
                        {
                            currentMedia.Next = nextSeconds;
                        }

                        if (AppRuntime.Config.AutoSaveEventDataTAG || AppRuntime.Config.AutoSaveMetaDataFile)
                        {
                            MetaSaveType |= SaveMetaDataType.SAVE_METADATA;
                        }
                    }

                    if (waveForm != null)
                    {
                        waveForm.AddMarker(Localization.StringTable.GetString(30492), waveMinPos);
                    }

                    cueButton.Appearance.BorderColor = System.Drawing.Color.CornflowerBlue;
                    cueButton.ToolTip = Localization.StringTable.GetString(64850) + Un4seen.Bass.Utils.FixTimespan(nextSeconds, Localization.StringTable.GetString(64348));
                }
                else
                {
                    cuePoint.Next = double.MaxValue;
                    if (currentMedia != null && isFadeIn)
                    {
                        if (cueInArmed)
                        {
                            currentMedia.SetCuePoint(Localization.StringTable.GetString(8608), cuePoint);
                        }
                        else
                        {
                            currentMedia.Next = double.MaxValue;
                        }

                        if (AppRuntime.Config.AutoSaveEventDataTAG || AppRuntime.Config.AutoSaveMetaDataFile)
                        {
                            MetaSaveType |= SaveMetaDataType.SAVE_METADATA;
                        }
                    }

                    if (waveForm != null)
                    {
                        waveForm.RemoveMarker(Localization.StringTable.GetString(30492));
                    }

                    cueButton.Appearance.BorderColor = System.Drawing.Color.LightGray;
                    cueButton.ToolTip = Localization.StringTable.GetString(64866);
                }

                try
                {
                    ToolTipTitleItem titleItem = (ToolTipTitleItem)cueButton.SuperTip.Items[2];
                    titleItem.Text = cueButton.ToolTip;
                }
                catch
                {
                }

                if (waveForm != null && waveForm.IsRendered)
                {
                    RenderWaveBackground();
                }
            }
        }

        public bool IsNextPositionSet
        {
            get
            {
                return waveMinPos != long.MaxValue;
            }
        }

        public void NextPositionClear()
        {
            NextPosition = long.MaxValue;
        }

        /// <summary>
        /// Cue-out point, held in waveMaxPos and backed by a CueOut sync event. With no cue-out set
        /// and a positive cueStart, the getter returns cueStart. The length properties and the
        /// range checks in the other setters then use that value instead of long.MaxValue.
        /// </summary>
        public long CueOutPosition
        {
            get
            {
                if (waveMaxPos == long.MaxValue && cueStart > 0L)
                {
                    return cueStart;
                }

                return waveMaxPos;
            }

            set
            {
                if (value < 0L)
                {
                    return;
                }

                // As in NextPosition, the event at the old offset is removed before a new one is
                // added.
                RemoveSyncEvent(FindSyncEventAt(waveMaxPos, SyncEventType.CueOut));
                waveMaxPos = PlayerHelper.AdjustPosition(ChannelHandle, value);
                // A cue-out before cue-in is replaced by TrackLength rather than cleared.
                if (waveMaxPos != long.MaxValue && waveMaxPos < CueInPosition)
                {
                    waveMaxPos = TrackLength;
                }

                if (waveMaxPos != long.MaxValue)
                {
                    SyncEvent cueOutEvent = new SyncEvent(waveMaxPos, SyncEventType.CueOut, null);
                    AddSyncEvent(cueOutEvent);
                    // The field takes back the stored event's position, as the next setter does.
                    waveMaxPos = cueOutEvent.Position;
                    double cueOutSeconds = Bass.BASS_ChannelBytes2Seconds(ChannelHandle, waveMaxPos);
                    cuePoint.CueOut = cueOutSeconds;
                    if (currentMedia != null && isFadeIn)
                    {
                        if (cueInArmed)
                        {
                            currentMedia.SetCuePoint(Localization.StringTable.GetString(8608), cuePoint);
                        }
                        else
                        {
                            currentMedia.CueOut = cueOutSeconds;
                        }

                        if (AppRuntime.Config.AutoSaveEventDataTAG || AppRuntime.Config.AutoSaveMetaDataFile)
                        {
                            MetaSaveType |= SaveMetaDataType.SAVE_METADATA;
                        }
                    }

                    if (waveForm != null)
                    {
                        waveForm.AddMarker(Localization.StringTable.GetString(30504), waveMaxPos);
                    }

                    cueOutButton.Appearance.BorderColor = System.Drawing.Color.CornflowerBlue;
                    cueOutButton.ToolTip = Localization.StringTable.GetString(64900) + Un4seen.Bass.Utils.FixTimespan(cueOutSeconds, Localization.StringTable.GetString(64348));
                    // Fade-out and next are moved only for a loaded source whose media has neither
                    // ShouldSuppressACPD nor ShouldSuppressFading set. isResetting is raised
                    // around the nested setter calls and then restored to its earlier value.
                    if (HasSource && currentMedia != null && !currentMedia.ShouldSuppressACPD && !currentMedia.ShouldSuppressFading)
                    {
                        bool wasResetting = isResetting;
                        isResetting = true;
                        // Mixing settings are looked up by the media's entry type. Their lengths
                        // are milliseconds, divided by 1000 for seconds, or by 2000 for half that
                        // span.
                        MixingConfig mixing = AppRuntime.MixingConfig.MixingConfigs[currentMedia.EntryType];
                        if (cueInArmed)
                        {
                            // In hook mode, a fade-out now past the new cue-out is moved to
                            // cue-out minus the hook fade-out length, or cleared when that length
                            // is zero. Example: cue-out at 60 s with 4000 ms gives a fade-out at
                            // 56 s.
                            if (IsFadeOutPositionSet && waveMaxPos < syncMaxPos)
                            {
                                if (mixing.MIXING_HookFadeOutLength > 0)
                                {
                                    FadeOutPosition = waveMaxPos - Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, mixing.MIXING_HookFadeOutLength / 1000d);
                                }
                                else
                                {
                                    FadeOutPosition = long.MaxValue;
                                }
                            }

                            // A next point past cue-out is moved back by half the hook fade-out
                            // length, so 4000 ms puts it 2 s before cue-out; a zero length clears
                            // it.
                            if (IsNextPositionSet && waveMaxPos < waveMinPos)
                            {
                                if (mixing.MIXING_HookFadeOutLength > 0)
                                {
                                    NextPosition = waveMaxPos - Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, mixing.MIXING_HookFadeOutLength / 2000d);
                                }
                                else
                                {
                                    NextPosition = long.MaxValue;
                                }
                            }
                        }
                        else if (currentMedia.Duration.TotalSeconds >= mixing.MIXING_NoFadingTrackLength)
                        {
                            // For tracks at least MIXING_NoFadingTrackLength seconds long, a
                            // fade-out beyond cue-out is moved to cue-out minus the manual
                            // fade-out length, or cleared if that length is zero.
                            if (IsFadeOutPositionSet && waveMaxPos < syncMaxPos)
                            {
                                if (mixing.MIXING_ManualFadeOutLength > 0)
                                {
                                    FadeOutPosition = waveMaxPos - Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, mixing.MIXING_ManualFadeOutLength / 1000d);
                                }
                                else
                                {
                                    FadeOutPosition = long.MaxValue;
                                }
                            }

                            if (IsNextPositionSet && waveMaxPos < waveMinPos)
                            {
                                // The next point follows the fade-out by the manual mix delay, or
                                // sits at cue-out when there is no fade-out. FadeOutPosition may
                                // just have been moved above, so syncMaxPos here holds the new
                                // value.
                                long nextPos = IsFadeOutPositionSet ? syncMaxPos + Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, mixing.MIXING_ManualMixDelayTime / 1000d) : waveMaxPos;
                                double remainingSeconds = Bass.BASS_ChannelBytes2Seconds(ChannelHandle, waveMaxPos - nextPos);
                                // If that lands at or past cue-out, or leaves less than half the
                                // auto-mix delay, the next point becomes cue-out minus that half.
                                // Example: cue-out 200 s, fade-out 195 s and a mix delay of 1000
                                // ms give 196 s, leaving 4 s. That passes the 1 s threshold of a
                                // 2000 ms auto delay. A 6000 ms mix delay would give 201 s and
                                // fall back to 199 s.
                                if (nextPos >= waveMaxPos || remainingSeconds < mixing.MIXING_AutoMixDelayTime / 2000d)
                                {
                                    nextPos = waveMaxPos - Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, mixing.MIXING_AutoMixDelayTime / 2000d);
                                }

                                NextPosition = nextPos;
                            }
                        }
                        else
                        {
                            // Tracks shorter than MIXING_NoFadingTrackLength lose their fade-out
                            // whenever cue-out is set.
                            FadeOutPosition = long.MaxValue;
                        }

                        isResetting = wasResetting;
                    }
                }
                else
                {
                    cuePoint.CueOut = double.MaxValue;
                    if (currentMedia != null && isFadeIn)
                    {
                        if (cueInArmed)
                        {
                            currentMedia.SetCuePoint(Localization.StringTable.GetString(8608), cuePoint);
                        }
                        else
                        {
                            currentMedia.CueOut = double.MaxValue;
                        }

                        if (AppRuntime.Config.AutoSaveEventDataTAG || AppRuntime.Config.AutoSaveMetaDataFile)
                        {
                            MetaSaveType |= SaveMetaDataType.SAVE_METADATA;
                        }
                    }

                    if (waveForm != null)
                    {
                        waveForm.RemoveMarker(Localization.StringTable.GetString(30504));
                    }

                    cueOutButton.Appearance.BorderColor = System.Drawing.Color.LightGray;
                    cueOutButton.ToolTip = Localization.StringTable.GetString(64922);
                }

                try
                {
                    ToolTipTitleItem titleItem = (ToolTipTitleItem)cueOutButton.SuperTip.Items[2];
                    titleItem.Text = cueOutButton.ToolTip;
                }
                catch
                {
                }

                // OutroLength depends on cue-out, so the outro tooltip is refreshed even though
                // the outro itself did not change.
                if (IsOutroPositionSet)
                {
                    outroButton.ToolTip = string.Format(Localization.StringTable.GetString(64686), Un4seen.Bass.Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, syncMinPos), Localization.StringTable.GetString(64348)), OutroLength);
                }

                if (waveForm != null && waveForm.IsRendered)
                {
                    RenderWaveBackground();
                }

                // The volume envelope is rebuilt, as in the fade-out setter, because the cue-out
                // bounds it.
                if (isFadeIn)
                {
                    UpdateVolumeEnvelopeFx(true, false);
                }
            }
        }

        public bool IsCueOutPositionSet
        {
            get
            {
                return waveMaxPos != long.MaxValue;
            }
        }

        public void CueOutPositionClear()
        {
            CueOutPosition = long.MaxValue;
        }

        /// <summary>
        /// Reads as on only when isLoopEnabled is set, displayMode is not 4 and overlayMode is 0.
        /// The setter stores only the flag and mirrors it into autoCheck, so the getter can return
        /// false right after true is set.
        /// </summary>
        public bool SmartWaveZoom
        {
            get
            {
                return isLoopEnabled && displayMode != 4 && overlayMode == 0;
            }

            set
            {
                isLoopEnabled = value;
                autoCheck.Checked = isLoopEnabled;
            }
        }

        public bool AutoCalcBPM
        {
            get
            {
                return isDirty;
            }

            set
            {
                // Stored in isDirty and mirrored in coverTagItem. Turning it on frees and disposes
                // any existing BPM processor before creating a new one, so setting true again
                // restarts detection instead of stacking callbacks.
                isDirty = value;
                coverTagItem.Checked = isDirty;
                if (isDirty)
                {
                    if (bpmProc != null)
                    {
                        BassFx.BASS_FX_BPM_Free(mixerHandle);
                        bpmProc.Dispose();
                        bpmProc = null;
                    }

                    bpmProc = new EasyBPMProc();
                    // The callback is registered on the mixer handle with the configured period.
                    // MakeLong packs the minimum BPM into the low word and the maximum into the
                    // high word.
                    bpmProc.CallbackSet(mixerHandle, AppRuntime.Config.AUDIO_BPMPeriod, Un4seen.Bass.Utils.MakeLong(AppRuntime.Config.AUDIO_BPMmin, AppRuntime.Config.AUDIO_BPMmax), 0);
                    return;
                }

                // Turning it off releases the mixer's BPM callback and the processor; with no
                // processor present, nothing happens.
                if (bpmProc != null)
                {
                    BassFx.BASS_FX_BPM_Free(mixerHandle);
                    bpmProc.Dispose();
                    bpmProc = null;
                }
            }
        }

        public int FaderOrientation
        {
            get
            {
                return scrollOffset;
            }

            set
            {
                // Only 0 (vertical) and 1 (horizontal) are accepted; other values leave
                // scrollOffset and the fader unchanged.
                if (value < 0 || value > 1)
                {
                    return;
                }

                scrollOffset = value;
                if (scrollOffset == 0)
                {
                    volumeFader.Orientation = AVFader.OrientationStyle.Vertical;
                    return;
                }

                volumeFader.Orientation = AVFader.OrientationStyle.Horizontal;
            }
        }

        public int FaderRange
        {
            get
            {
                return hoverIndex;
            }

            set
            {
                // Index 0, 1 or 2 selects a symmetric scale of ±8, ±16 or ±30 on volumeFader, and
                // any other value is ignored. Each case checks its own menu item.
                if (value < 0 || value > 2)
                {
                    return;
                }

                hoverIndex = value;
                switch (hoverIndex)
                {
                    case 0:
                        // Layout is suspended while the labels and bounds change, so the fader
                        // lays out once on ResumeLayout.
                        volumeFader.SuspendLayout();
                        // Ticks at every step; entries with blank text are unlabelled ticks.
                        volumeFader.LevelText = new LevelTextEntry[]
                        {
                            new LevelTextEntry(-8d, Localization.StringTable.GetString(64962)),
                            new LevelTextEntry(-7d, ""),
                            new LevelTextEntry(-6d, Localization.StringTable.GetString(64970)),
                            new LevelTextEntry(-5d, ""),
                            new LevelTextEntry(-4d, Localization.StringTable.GetString(64978)),
                            new LevelTextEntry(-3d, ""),
                            new LevelTextEntry(-2d, Localization.StringTable.GetString(64986)),
                            new LevelTextEntry(-1d, ""),
                            new LevelTextEntry(0d, Localization.StringTable.GetString(15902)),
                            new LevelTextEntry(1d, ""),
                            new LevelTextEntry(2d, Localization.StringTable.GetString(64994)),
                            new LevelTextEntry(3d, ""),
                            new LevelTextEntry(4d, Localization.StringTable.GetString(65002)),
                            new LevelTextEntry(5d, ""),
                            new LevelTextEntry(6d, Localization.StringTable.GetString(65010)),
                            new LevelTextEntry(7d, ""),
                            new LevelTextEntry(8d, Localization.StringTable.GetString(65018))
                        };
                        volumeFader.Maximum = 8d;
                        volumeFader.Minimum = -8d;
                        // When the current value falls outside the new range, SetTempo is called
                        // with the nearest bound, along with whether the tempo mode is CDJ_MT.
                        // Example: a value of 12 when switching to index 0 leads to SetTempo(8).
                        if (volumeFader.Value > volumeFader.Maximum)
                        {
                            SetTempo((float)volumeFader.Maximum, TempoMode == TempoModeType.CDJ_MT);
                        }
                        else if (volumeFader.Value < volumeFader.Minimum)
                        {
                            SetTempo((float)volumeFader.Minimum, TempoMode == TempoModeType.CDJ_MT);
                        }

                        volumeFader.ResumeLayout(true);
                        showWaveItem.Checked = true;
                        return;
                    case 1:
                        volumeFader.SuspendLayout();
                        volumeFader.LevelText = new LevelTextEntry[]
                        {
                            new LevelTextEntry(-16d, Localization.StringTable.GetString(65026)),
                            new LevelTextEntry(-15d, ""),
                            new LevelTextEntry(-12.5, ""),
                            new LevelTextEntry(-10d, Localization.StringTable.GetString(65036)),
                            new LevelTextEntry(-7.5, ""),
                            new LevelTextEntry(-5d, Localization.StringTable.GetString(65046)),
                            new LevelTextEntry(-2.5, ""),
                            new LevelTextEntry(0d, Localization.StringTable.GetString(15902)),
                            new LevelTextEntry(2.5, ""),
                            new LevelTextEntry(5d, Localization.StringTable.GetString(65054)),
                            new LevelTextEntry(7.5, ""),
                            new LevelTextEntry(10d, Localization.StringTable.GetString(65062)),
                            new LevelTextEntry(12.5, ""),
                            new LevelTextEntry(15d, ""),
                            new LevelTextEntry(16d, Localization.StringTable.GetString(65072))
                        };
                        volumeFader.Maximum = 16d;
                        volumeFader.Minimum = -16d;
                        // Same bound check for the ±16 scale; for example, a value of -20 leads to
                        // SetTempo(-16).
                        if (volumeFader.Value > volumeFader.Maximum)
                        {
                            SetTempo((float)volumeFader.Maximum, TempoMode == TempoModeType.CDJ_MT);
                        }
                        else if (volumeFader.Value < volumeFader.Minimum)
                        {
                            SetTempo((float)volumeFader.Minimum, TempoMode == TempoModeType.CDJ_MT);
                        }

                        volumeFader.ResumeLayout(true);
                        smartZoomItem.Checked = true;
                        return;
                    case 2:
                        volumeFader.SuspendLayout();
                        volumeFader.LevelText = new LevelTextEntry[]
                        {
                            new LevelTextEntry(-30d, Localization.StringTable.GetString(65082)),
                            new LevelTextEntry(-25d, ""),
                            new LevelTextEntry(-20d, Localization.StringTable.GetString(65092)),
                            new LevelTextEntry(-15d, ""),
                            new LevelTextEntry(-10d, Localization.StringTable.GetString(65036)),
                            new LevelTextEntry(-5d, ""),
                            new LevelTextEntry(0d, Localization.StringTable.GetString(15902)),
                            new LevelTextEntry(5d, ""),
                            new LevelTextEntry(10d, Localization.StringTable.GetString(65062)),
                            new LevelTextEntry(15d, ""),
                            new LevelTextEntry(20d, Localization.StringTable.GetString(65102)),
                            new LevelTextEntry(25d, ""),
                            new LevelTextEntry(30d, Localization.StringTable.GetString(65112))
                        };
                        volumeFader.Maximum = 30d;
                        volumeFader.Minimum = -30d;
                        // Same bound check for the ±30 scale.
                        if (volumeFader.Value > volumeFader.Maximum)
                        {
                            SetTempo((float)volumeFader.Maximum, TempoMode == TempoModeType.CDJ_MT);
                        }
                        else if (volumeFader.Value < volumeFader.Minimum)
                        {
                            SetTempo((float)volumeFader.Minimum, TempoMode == TempoModeType.CDJ_MT);
                        }

                        volumeFader.ResumeLayout(true);
                        autoBpmItem.Checked = true;
                        return;
                    default:
                        return;
                }
            }
        }

        /// <summary>
        /// This property will set the Hook state of the selected source.
        /// <para>Defines whether the player is handling the track as an AutoMix track (set to false) or a Hook Mixing track (set to true).</para>
        /// </summary>
        public bool Hook
        {
            get
            {
                return cueInArmed;
            }

            // Ignored when the state is unchanged, no media is loaded, hook mode is requested for
            // URL media, or the player is stopping.
            set
            {
                if (cueInArmed == value || currentMedia == null || (value && currentMedia.IsURL || isStopping))
                {
                    return;
                }

                // From here the order matters. While isFadeIn is false, every position is cleared,
                // updating fields, markers and buttons but writing nothing to the media.
                // isResetting is held for the whole reset.
                cueInArmed = value;
                // A fresh cuePoint replaces the old one first, so the clears below act on an empty
                // cue point rather than the previous mode's.
                cuePoint = new CuePoint();
                isFadeIn = false;
                isResetting = true;
                // The clears run from cue-in to cue-out; the next and cue-out clears also remove
                // their sync events.
                CueInPositionClear();
                FullLevelPositionClear();
                Ramp2PositionClear();
                RampPositionClear();
                OutroPositionClear();
                FadeOutPositionClear();
                NextPositionClear();
                CueOutPositionClear();
                if (waveForm != null)
                {
                    waveForm.ClearAllVolumePoints();
                }

                // Sync events of these five types are removed across the whole range, from -1 to
                // long.MaxValue, so none from the previous mode remain.
                RemoveSyncEventsInRange(-1L, long.MaxValue, SyncEventType.TrackInsert);
                RemoveSyncEventsInRange(-1L, long.MaxValue, SyncEventType.PlaylistInsert);
                RemoveSyncEventsInRange(-1L, long.MaxValue, SyncEventType.FXChange);
                RemoveSyncEventsInRange(-1L, long.MaxValue, SyncEventType.TempoChange);
                RemoveSyncEventsInRange(-1L, long.MaxValue, SyncEventType.ExecuteCommand);
                if (waveForm != null)
                {
                    // Markers whose names start with any of five prefixes are removed from the
                    // waveform.
                    string[] markers = waveForm.GetMarkers();
                    foreach (string marker in markers)
                    {
                        if (marker.StartsWith(Localization.StringTable.GetString(65122)) || marker.StartsWith(Localization.StringTable.GetString(65132)) || marker.StartsWith(Localization.StringTable.GetString(65142)) || marker.StartsWith(Localization.StringTable.GetString(65152)) || marker.StartsWith(Localization.StringTable.GetString(65162)))
                        {
                            waveForm.RemoveMarker(marker);
                        }
                    }
                }

                // Write-back is switched on again before the new mode's cue point is loaded.
                isFadeIn = true;
                isResetting = false;
                if (cueInArmed)
                {
                    // Hook mode flags the media to use hook cue points and colours the next button
                    // red. It loads the cue point stored under the named key, or an empty one when
                    // none exists.
                    currentMedia.Options |= MediaEntryOptions.UseHookCuePoints;
                    glassNextButton.GlowColor = System.Drawing.Color.Tomato;
                    glassNextButton.BackColor = System.Drawing.Color.Red;
                    glassNextButton.ShineColor = System.Drawing.Color.WhiteSmoke;
                    cuePoint = currentMedia.GetCuePoint(Localization.StringTable.GetString(8608));
                    if (cuePoint == null)
                    {
                        cuePoint = new CuePoint();
                    }
                }
                else
                {
                    // Leaving hook mode clears the flag, restores the blue-on-black look and loads
                    // the cue point stored under the empty key.
                    currentMedia.Options &= ~MediaEntryOptions.UseHookCuePoints;
                    glassNextButton.GlowColor = System.Drawing.Color.FromArgb(141, 189, 255);
                    glassNextButton.BackColor = System.Drawing.Color.Black;
                    glassNextButton.ShineColor = System.Drawing.Color.LightGray;
                    cuePoint = currentMedia.GetCuePoint(string.Empty);
                }

                // AssignTrackData is called only after the option flag, colours and cue point are
                // in place.
                AssignTrackData(currentMedia);

                // When the player is playing or paused, Rewind(false) runs after the switch.
                if (IsPlayingPaused)
                {
                    Rewind(false);
                }
            }
        }

        /// <summary>
        /// WinForms designer convention: returning false keeps Hook out of generated designer code.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializeHook()
        {
            return false;
        }

        internal void ApplySkinColors()
        {
            // The skin's translation of black gives the foreground colour for the active
            // look-and-feel. It is applied to each repository editor, so editor text follows the
            // skin.
            DevExpress.Skins.Skin defaultSkin = DevExpress.Skins.CommonSkins.GetSkin(LookAndFeel);
            var frmForeground = defaultSkin.TranslateColor(System.Drawing.Color.Black);

            volumeRepository.Appearance.ForeColor = frmForeground;
            spinRepository.Appearance.ForeColor = frmForeground;
            delayRepository.Appearance.ForeColor = frmForeground;
            rateRepository.Appearance.ForeColor = frmForeground;
            searchRepository.Appearance.ForeColor = frmForeground;
            progressRepository.Appearance.ForeColor = frmForeground;
            dualRepository.Appearance.ForeColor = frmForeground;
            timeRepository.Appearance.ForeColor = frmForeground;
            tempoRepository.Appearance.ForeColor = frmForeground;
            pitchRepository.Appearance.ForeColor = frmForeground;
            filterRepository.Appearance.ForeColor = frmForeground;
            searchRepository.Appearance.ForeColor = frmForeground;
        }

        public void UpdateConfig()
        {
            // The buffer length is compared with BASS's current value, so the split buffer and the
            // engine notice below happen only on a change.
            bool configChanged = AppRuntime.Config.AUDIO_BufferLength != Bass.BASS_GetConfig(BASSConfig.BASS_CONFIG_BUFFER);
            if (configChanged)
            {
                // BASS_CONFIG_BUFFER takes the playback buffer length in milliseconds.
                Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_BUFFER, AppRuntime.Config.AUDIO_BufferLength);
                // The split buffer is four times the buffer length, capped at 2000. Example: 300
                // gives 1200, while 600 would give 2400 and is capped at 2000.
                if (AppRuntime.Config.AUDIO_BufferLength * 4 < 2000)
                {
                    Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_SPLIT_BUFFER, AppRuntime.Config.AUDIO_BufferLength * 4);
                }
                else
                {
                    Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_SPLIT_BUFFER, 2000);
                }
            }

            // These settings are applied on every call, whether or not the buffer changed.
            Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_UPDATETHREADS, AppRuntime.Config.AUDIO_UpdateThreads);
            Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_UPDATEPERIOD, AppRuntime.Config.AUDIO_UpdatePeriod);
            Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_SRC, 4);
            Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_SRC_SAMPLE, 2);
            Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_VERIFY, AppRuntime.Config.AUDIO_ConfigFormatVerify);
            Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_WMA_ASYNC, AppRuntime.Config.AUDIO_UseAsyncWMDecoder);
            // The device buffer gets the same length as the playback buffer.
            Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_DEV_BUFFER, AppRuntime.Config.AUDIO_BufferLength);
            // The audio engine is notified only after all the BASS settings above are in place.
            if (configChanged)
            {
                Output.AudioEngine.OnModified();
            }
            // Player settings go through their property setters, so AutoCalcBPM rebuilds the BPM
            // processor on every call while it is enabled.
            AutoCalcBPM = AppRuntime.Config.PLAYER_AutoCalcBPM;
            ShowWave = AppRuntime.Config.PLAYER_WaveForm;
            SmartWaveZoom = AppRuntime.Config.PLAYER_SmartWaveZoom;
            DefaultZoomLength = AppRuntime.Config.PLAYER_DefaultZoomDistance;

            // Peak analysis is queued only when auto calculation is on and the track lacks its
            // ReplayGain value or its peak. The gain factor is recomputed in any case.
            bool replayGainOverride = AppRuntime.Config.ReplayGainAutoCalc && (!TrackHasReplayGain || !TrackHasReplayGainPeak);
            if (replayGainOverride)
            {
                QueuePeakAnalysis();
            }

            UpdateReplayGainFactor(true);

            PopulateTokenLists();

            ReloadRuleSetTokens();

            DevExpress.Utils.ToolTipController.DefaultController.Active = AppRuntime.Config.ShowToolTips;

            // Fader speed and the animation timer interval are reset to fixed values on each call.
            FaderSpeed = 3;
            animationTimer.Interval = 90;
        }

        public bool AddMixerMainSource(int mixerSource, bool paused)
        {
            // Adds the main source with the downmix and pause flags as configured, and returns
            // BASS's result. Unlike other sources it is not recorded in cueIndexes, so
            // RemoveMixerOtherSources leaves it alone.
            bool result = false;
            BASSFlag flags = 0;
            if (AppRuntime.Config.AUDIO_Downmix)
            {
                flags |= BASSFlag.BASS_MIXER_DOWNMIX;
            }

            if (paused)
            {
                flags |= BASSFlag.BASS_MIXER_PAUSE;
            }

            if (BassMix.BASS_Mixer_StreamAddChannel(mixerHandle, mixerSource, flags))
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Adds another source to the mixer.
        /// </summary>
        /// <param name="mixerSource">Source handle to add to the mixer.</param>
        /// <returns><c>true</c> if successful; <c>false</c> otherwise.</returns>
        public bool AddMixerOtherSource(int mixerSource, bool paused, BASSFlag flags)
        {
            // The caller's flags are extended with downmix and pause as needed.
            bool result = false;
            if (AppRuntime.Config.AUDIO_Downmix)
            {
                flags |= BASSFlag.BASS_MIXER_DOWNMIX;
            }

            if (paused)
            {
                flags |= BASSFlag.BASS_MIXER_PAUSE;
            }

            if (BassMix.BASS_Mixer_StreamAddChannel(mixerHandle, mixerSource, flags))
            {
                result = true;
            }

            // Stale streams are pruned after every attempt, whether or not the add succeeded.
            RemoveStaleStreams();
            if (result)
            {
                // Only successful adds are recorded. The lock guards cueIndexes, which
                // RemoveMixerOtherSources also uses under the same lock.
                lock (cueIndexes)
                {
                    cueIndexes.Add(mixerSource);
                }
            }

            return result;
        }

        /// <summary>
        /// Removes one source from the mixer.
        /// </summary>
        /// <param name="mixerSource">Source handle to remove from the mixer.</param>
        /// <returns><c>true</c> if successful; <c>false</c> otherwise.</returns>
        public bool RemoveMixerMainSource(int mixerSource)
        {
            // BASS_Mixer_ChannelRemove takes only the channel, so the source leaves whichever
            // mixer holds it; mixerHandle is not used.
            return BassMix.BASS_Mixer_ChannelRemove(mixerSource);
        }

        /// <summary>
        /// Fades out and forgets all other sources which are currently mixed (=in the mixer).
        /// </summary>
        public void RemoveMixerOtherSources()
        {
            // Each tracked source gets a 30 ms volume slide to -1, which BASS treats as fade out
            // and then stop. The list is cleared under the same lock, so the handles are forgotten
            // even if a slide fails.
            lock (cueIndexes)
            {
                foreach (int src in cueIndexes)
                {
                    Bass.BASS_ChannelSlideAttribute(src, BASSAttribute.BASS_ATTRIB_VOL, -1f, 30);
                }

                cueIndexes.Clear();
            }
        }
    }
}
