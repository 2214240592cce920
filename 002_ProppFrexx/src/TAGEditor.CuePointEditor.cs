/*
 * Edits the cue points of one entry. The entry's audio is loaded into a stream in the editor's
 * mixer, with a volume effect set to the entry's replay-gain factor. The editor shows the legacy
 * or the "Hook" cue point in text fields and lets the user play, seek, jog and copy the current
 * position into a field. Field text is written back to the entry when it has been marked changed.
 * The methods share activeStream, streamLength, fxHandle, curCI and ddChanged. DisplayInfo
 * rebuilds the stream through FreeData and InitData, then fills the fields through ChangeCue.
 * DoApply saves pending edits before the mode is switched or the display cleared. The
 * tStreamPos_Tick timer drives position display, held-button seeking and playback-state cleanup.
 */
using System;

using System.Windows.Forms;
using DevExpress.XtraEditors;
using Un4seen.Bass;
using Un4seen.Bass.AddOn.Mix;
using Un4seen.Bass.AddOn.Fx;




using ProppFrexx.UI;

namespace ProppFrexx
{
    /// <summary>
    /// Summary description for TAGEditor.
    /// </summary>
    public partial class TAGEditor : DevExpress.XtraEditors.XtraForm, IPFLEnabled
    {
        /// <summary>
        /// Rebuilds the whole cue page for the current entryInfo. It drops any old stream, loads a
        /// new one, chooses the cue mode and fills the fields. It then enables controls by what the
        /// stream supports and finally clears the dirty flag.
        /// </summary>
        private void DisplayInfo()
        {
            // btnLoop stays disabled unless InitData succeeds, so a failed load leaves no loop
            // control active.
            this.btnLoop.Enabled = false;
            this.FreeData();
            if (this.entryInfo!=null)
            {
                // InitData calls FreeData again itself, so the extra release before it does
                // nothing more once activeStream is 0.
                if(this.InitData()) 
                    this.btnLoop.Enabled = true;
                this.cbLHk.Enabled = true;
                this.cbLegacy.Enabled = true;
                // The stored UseHookCuePoints flag only picks which checkbox starts checked.
                // ChangeCue then reads cbLegacy to decide which cue point to load.
                if (this.entryInfo.UseHookCuePoints)
                    this.cbLHk.Checked = true;
                else
                    this.cbLegacy.Checked = true;
                this.ChangeCue();
                this.DisplayID3();

                
            }
            else
            {
                // With no entry, every field is emptied and both mode checkboxes are disabled, so
                // nothing can be applied to a missing entry.
                this.txtCueIn.Text = string.Empty;
                this.nudCIO.Value = 0;
                this.txtLevel.Text = string.Empty;
                this.txtRamp1.Text = string.Empty;
                this.txtRamp2.Text = string.Empty;
                this.txtOutro.Text = string.Empty;
                this.txtFadeOut.Text = string.Empty;
                this.txtNext.Text = string.Empty;
                this.txtCueOut.Text = string.Empty;
                this.cbLHk.Enabled = false;
                this.cbLegacy.Enabled = false;
                this.vgOutputInfo.ClearNodes();
            }

            // The position bar is only shown when there is a stream with a known length, because
            // both the seek and tick handlers divide by streamLength.
            this.pbPosition.Visible = ((this.activeStream != 0) && (this.streamLength > 0L));
            this.pbPosition.Value = 0;
            this.lblPosition.Text = this.env.L("TIME00");
            this.btnPlayPause.Text = this.env.L("START");
            // activeStream is only non-zero after InitData succeeded, and InitData requires
            // entryInfo, so entryInfo is not null inside this branch.
            if ((this.activeStream!=0))
            {

                // Editing and navigation are offered only for local audio files (not URLs) or
                // embedded types. Streams of other kinds can still be played or paused, but their
                // cue points can't be changed here.
                if((this.entryInfo.IsAudioFile && !this.entryInfo.IsURL) || this.entryInfo.IsEmbeddedType)
                {
                    this.txtCueIn.Enabled = true;
                    this.txtLevel.Enabled = true;
                    this.txtRamp1.Enabled = true;
                    this.txtRamp2.Enabled = true;
                    this.txtOutro.Enabled = true;
                    this.txtFadeOut.Enabled = true;
                    this.txtNext.Enabled = true;
                    this.txtCueOut.Enabled = true;
                    this.btnPlayPause.Enabled = true;

                    this.nudCIO.Enabled = true;
                    this.btnBack.Enabled = true;
                    // Embedded types get no 10-second back button and no jump-to-end button.
                    // btnEndTS_MouseUp also refuses embedded types, and tStreamPos_Tick won't jog
                    // them.
                    this.btnBack10.Enabled = (this.entryInfo != null && !this.entryInfo.IsEmbeddedType);
                    this.btnForward10.Enabled = true;
                    this.btnEnd.Enabled = (this.entryInfo != null && !this.entryInfo.IsEmbeddedType);

                    this.btnC2L.Enabled = true;
                    this.btnForwardCue.Enabled = true;
                    this.btnPushCueIn.Enabled = true;
                    this.btnPlayCue.Enabled = true;

                    this.btnL2F.Enabled = true;
                    this.btnForwardLevel.Enabled = true;
                    this.btnPushLevel.Enabled = true;
                    this.btnPlayFull.Enabled = true;

                    this.btnF2O.Enabled = true;
                    this.btnForwardRamp.Enabled = true;
                    this.btnPushRamp.Enabled = true;
                    this.btnPlayRamp.Enabled = true;

                    this.btnSetRamp2.Enabled = true;
                    this.btnForwardRamp2.Enabled = true;
                    this.btnPushRamp2.Enabled = true;
                    this.btnPlayRamp2.Enabled = true;

                    this.btnO2C.Enabled = true;
                    this.btnForwardOutro.Enabled = true;
                    this.btnPushOutro.Enabled = true;
                    this.btnPlayOutro.Enabled = true;

                    this.btnSetFadeOut.Enabled = true;
                    this.btnForwardFadeOut.Enabled = true;
                    this.btnPushFadeOut.Enabled = true;
                    this.btnPlayFO.Enabled = true;

                    this.btnSetNext.Enabled = true;
                    this.btnForwardNext.Enabled = true;
                    this.btnPushNext.Enabled = true;
                    this.btnPlayNext.Enabled = true;

                    this.btnSetCueOut.Enabled = true;
                    this.btnForwardCueOut.Enabled = true;
                    this.btnPushCueOut.Enabled=true;
                    this.btnPlayCueOut.Enabled = true;

                    // This runs after ChangeCue, so the automatic cue button follows only
                    // IsAudioFile, replacing whatever ChangeCue set for the chosen mode.
                    this.btnAutoCue.Enabled = this.entryInfo.IsAudioFile;
                    //
                    this.cbLHk.Enabled = true;
                    this.cbLegacy.Enabled = true;
                    

                }
                else
                {
                    // The stream exists but its type isn't editable: all cue fields and buttons
                    // are disabled, and only play/pause stays usable.
                    this.txtCueIn.Enabled = false;
                    this.nudCIO.Enabled = false;
                    this.txtLevel.Enabled = false;
                    this.txtRamp1.Enabled = false;
                    this.txtRamp2.Enabled = false;
                    this.txtOutro.Enabled = false;
                    this.txtFadeOut.Enabled = false;
                    this.txtNext.Enabled = false;
                    this.txtCueOut.Enabled = false;
                    this.btnPlayPause.Enabled = (activeStream != 0);
                    this.btnBack.Enabled = false;
                    this.btnBack10.Enabled = false;
                    this.btnForward10.Enabled = false;
                    this.btnEnd.Enabled = false;

                    this.btnC2L.Enabled = false;
                    this.btnForwardCue.Enabled = false;
                    this.btnPushCueIn.Enabled = false;
                    this.btnPlayCue.Enabled = false;

                    this.btnL2F.Enabled = false;
                    this.btnForwardLevel.Enabled = false;
                    this.btnPushLevel.Enabled = false;
                    this.btnPlayFull.Enabled = false;

                    this.btnF2O.Enabled = false;
                    this.btnForwardRamp.Enabled = false;
                    this.btnPushRamp.Enabled = false;
                    this.btnPlayRamp.Enabled = false;

                    this.btnSetRamp2.Enabled = false;
                    this.btnForwardRamp2.Enabled = false;
                    this.btnPushRamp2.Enabled = false;
                    this.btnPlayRamp2.Enabled = false;

                    this.btnO2C.Enabled = false;
                    this.btnForwardOutro.Enabled = false;
                    this.btnPushOutro.Enabled = false;
                    this.btnPlayOutro.Enabled = false;

                    this.btnSetFadeOut.Enabled = false;
                    this.btnForwardFadeOut.Enabled = false;
                    this.btnPushFadeOut.Enabled = false;
                    this.btnPlayFO.Enabled = false;

                    this.btnSetNext.Enabled = false;
                    this.btnForwardNext.Enabled = false;
                    this.btnPushNext.Enabled = false;
                    this.btnPlayNext.Enabled = false;

                    this.btnSetCueOut.Enabled = false;
                    this.btnForwardCueOut.Enabled = false;
                    this.btnPushCueOut.Enabled=false;
                    this.btnPlayCueOut.Enabled = false;

                    this.btnAutoCue.Enabled = false;

                    this.cbLHk.Enabled = true;
                    this.cbLegacy.Enabled = true;
                    
                }
            }
            else
            {
                // No stream was created (no entry, no mixer, or a type InitData doesn't load).
                // Everything is disabled, and btnPlayPause is disabled too, since activeStream is
                // 0 here.
                this.txtCueIn.Enabled = false;
                this.nudCIO.Enabled = false;
                this.txtLevel.Enabled = false;
                this.txtRamp1.Enabled = false;
                this.txtRamp2.Enabled = false;
                this.txtOutro.Enabled = false;
                this.txtFadeOut.Enabled = false;
                this.txtNext.Enabled = false;
                this.txtCueOut.Enabled = false;
                this.btnPlayPause.Enabled = (activeStream != 0);
                this.btnBack.Enabled = false;
                this.btnBack10.Enabled = false;
                this.btnForward10.Enabled = false;
                this.btnEnd.Enabled = false;

                this.btnC2L.Enabled = false;
                this.btnForwardCue.Enabled = false;
                this.btnPushCueIn.Enabled = false;
                this.btnPlayCue.Enabled = false;

                this.btnL2F.Enabled = false;
                this.btnForwardLevel.Enabled = false;
                this.btnPushLevel.Enabled = false;
                this.btnPlayFull.Enabled = false;

                this.btnF2O.Enabled = false;
                this.btnForwardRamp.Enabled = false;
                this.btnPushRamp.Enabled = false;
                this.btnPlayRamp.Enabled = false;

                this.btnSetRamp2.Enabled = false;
                this.btnForwardRamp2.Enabled = false;
                this.btnPushRamp2.Enabled = false;
                this.btnPlayRamp2.Enabled = false;

                this.btnO2C.Enabled = false;
                this.btnForwardOutro.Enabled = false;
                this.btnPushOutro.Enabled = false;
                this.btnPlayOutro.Enabled = false;

                this.btnSetFadeOut.Enabled = false;
                this.btnForwardFadeOut.Enabled = false;
                this.btnPushFadeOut.Enabled = false;
                this.btnPlayFO.Enabled = false;

                this.btnSetNext.Enabled = false;
                this.btnForwardNext.Enabled = false;
                this.btnPushNext.Enabled = false;
                this.btnPlayNext.Enabled = false;

                this.btnSetCueOut.Enabled = false;
                this.btnForwardCueOut.Enabled = false;
                this.btnPushCueOut.Enabled=false;
                this.btnPlayCueOut.Enabled = false;

                this.btnAutoCue.Enabled = false;

                this.cbLHk.Enabled = true;
                this.cbLegacy.Enabled = true;
                
            }

            // Reset last so that filling the fields above isn't seen as a user edit. DoApply
            // writes nothing back until a field gains focus or a capture button sets ddChanged.
            ddChanged = false;
        }

        /// <summary>
        /// Creates the playback stream for entryInfo and hooks it into the mixer. It returns true
        /// only when a stream handle was obtained. Audio files and embedded playlists are the only
        /// types that produce a stream. Any other type leaves activeStream at 0 and returns false.
        /// </summary>
        private bool InitData()
        {
                
            bool ret = false;
            // Releases any previous stream first, so calling InitData twice never leaves two
            // sources in the mixer.
            this.FreeData();
            if ((entryInfo!=null) && (mixer!=null))
            {
                if (this.entryInfo.IsAudioFile)
                {
                    // Audio files are opened at a fixed 44100 Hz, and their length in bytes is
                    // read right after. That length is what the position bar and the end-jump are
                    // scaled against.
                    this.activeStream = PlayerHelper.CreateSourceStream(this.entryInfo.Filename, true, 44100);
                    streamLength = Bass.BASS_ChannelGetLength(activeStream);
                }
                else if(this.entryInfo.IsEmbeddedPlaylist)
                {
                    int trackSel = 0;
                    string selID = string.Empty;
                    long playlistRefreal = 0;
                    // Embedded playlists use the mixer's output frequency. The helper fills
                    // streamLength through a ref argument; the track selection, id and playlist
                    // values it returns are not used afterwards.
                    this.activeStream = PlayerHelper.CreateEmbeddedPlaylistStream(this.entryInfo.Filename, this.mixer.yau.OutputFrequency, false, true, true, false,ref this.streamLength,ref trackSel, ref selID,ref playlistRefreal);
                }
                
                if (this.activeStream != 0)
                {
                    mixer.AddMixerSource(this.activeStream, true);
                    // A BASS_FX volume effect is attached at priority 500. Its handle is kept in
                    // fxHandle so FreeData and ClearDisplay can remove it before the stream is
                    // freed.
                    fxHandle = Bass.BASS_ChannelSetFX(this.activeStream, BASSFXType.BASS_FX_BFX_VOLUME, 500);
                    float volAdjust = PlayerHelper.GetReplayGainFactor(this.entryInfo);
                    // BASS_BFX_CHANNONE makes the volume apply to the whole stream rather than one
                    // channel. For example, a replay-gain factor of 0.5 halves the playback level
                    // of every channel. The shared bfv field is reused on each load.
                    bfv.lChannel = BASSFXChan.BASS_BFX_CHANNONE;
                    bfv.fVolume = volAdjust;
                    Bass.BASS_FXSetParameters(fxHandle, bfv);
                    ret = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// Releases the current stream. It leaves the mixer, drops its effect and is freed. The
        /// handles are then zeroed, so a second call, or a call with no stream, does nothing.
        /// </summary>
        private void FreeData()
        {
            if(this.activeStream!=0)
            {
                // The source is detached from the mixer before it is freed, so the mixer is not
                // left holding a freed handle.
                if(this.mixer!=null)
                    this.mixer.RemoveMixerSource(this.activeStream);
                try
                {
                    // Any exception from removing the effect is swallowed, so the stream is still
                    // freed and the handles reset even if that step fails.
                    Bass.BASS_ChannelRemoveFX(this.activeStream, fxHandle);
                }
                catch { }
                this.fxHandle = 0;
                PlayerHelper.FreeStream(this.activeStream);
                this.activeStream = 0;
                this.streamLength = 0L;
            }
        }

        /// <summary>
        /// Tears down the page. It releases the stream the same way FreeData does, saves pending
        /// field edits to the entry, then blanks every field and the position display.
        /// </summary>
        private void ClearDisplay()
        {
            this.btnLoop.Enabled = false;
            if (this.activeStream != 0)
            {
                if (this.mixer != null)
                {
                    this.mixer.RemoveMixerSource(this.activeStream);
                }
                
                try
                {
                    Bass.BASS_ChannelRemoveFX(this.activeStream, fxHandle);
                }
                catch { }
                this.fxHandle = 0;
                PlayerHelper.FreeStream(this.activeStream);
                this.activeStream = 0;
                this.streamLength = 0L;
            }

            // Runs while curCI still refers to the loaded cue point, because DoApply writes
            // nothing once curCI is null. Passing cbLegacy.Checked stores the fields under the
            // legacy key when that mode is active, and otherwise under "Hook".
            this.DoApply(this.cbLegacy.Checked);


            this.curCI = null;


            this.txtCueIn.Text = string.Empty;
            this.nudCIO.Value = (decimal)0;
            this.txtLevel.Text = string.Empty;
            this.txtRamp1.Text = string.Empty;
            this.txtRamp2.Text = string.Empty;
            this.txtOutro.Text = string.Empty;
            this.txtFadeOut.Text = string.Empty;
            this.txtNext.Text = string.Empty;
            this.txtCueOut.Text = string.Empty;
            this.curCI = null;

            
            // The dirty flag is cleared after blanking the fields, so the empty text is never
            // taken as an edit.
            this.ddChanged = false;
            this.pbPosition.Visible = false;
            this.pbPosition.Value = 0;
            this.vgOutputInfo.ClearNodes();

            

            this.lblPosition.Text = this.env.L("TIME00");
            this.btnPlayPause.Text = this.env.L("START");
            

        }

        #region EngZhun
        /// <summary>
        /// Handles a change of cue mode. The current field text is saved first, with cbLHk.Checked
        /// as saveLH, so the values go under the legacy key when cbLHk is checked and under "Hook"
        /// otherwise. ChangeCue then reloads the fields for the mode cbLegacy now shows.
        /// </summary>
        private void DisplayChanged(Object s, System.EventArgs a)
        {
            this.DoApply(this.cbLHk.Checked);
            this.ChangeCue();
            
        }

        /// <summary>
        /// Loads the cue point for the selected mode into curCI and shows each value in its field.
        /// The unset markers are -1 for CueIn, FullLevel, Ramp and Ramp2, and Double.MaxValue for
        /// Outro, FadeOut, Next and CueOut. Fields holding a marker are left empty. For example, a
        /// CueOut of Double.MaxValue shows as an empty txtCueOut.
        /// </summary>
        private void ChangeCue()
        {
            if (this.entryInfo == null)
            {
                this.curCI = null;
                return;
            }
            if (this.cbLegacy.Checked)
            {
                this.btnAutoCue.Enabled = true;
                this.lblHookInfo.Visible = false;
                this.vgOutputInfo.Enabled = true;
                this.curCI = this.entryInfo.GetCuePoint(string.Empty);
                
            }
            else
            {
                // In hook mode, automatic cueing and the output info grid are turned off and the
                // hook label is shown. A missing "Hook" cue point gets a fresh CuePoint, so the
                // fields below always have an object to read.
                this.btnAutoCue.Enabled = false;
                this.lblHookInfo.Visible = true;
                this.vgOutputInfo.Enabled = false;
                this.curCI = this.entryInfo.GetCuePoint("Hook");
                if (this.curCI == null)
                {
                    this.curCI = new CuePoint();
                }
                
            }
            // Reset before filling the fields, so the values loaded here count as unchanged.
            this.ddChanged = false;
            if (this.curCI.CueIn != -1)
            {
                this.txtCueIn.Text = Utils.FixTimespan(this.curCI.CueIn, "N3");
            }
            else
            {
                this.txtCueIn.Text = string.Empty;
            }

            if (this.curCI.FullLevel != -1)
            {
                this.txtLevel.Text = Utils.FixTimespan(this.curCI.FullLevel, "N3");
            }
            else
            {
                this.txtLevel.Text = string.Empty;
            }

            if (this.curCI.Ramp != -1)
            {
                this.txtRamp1.Text = Utils.FixTimespan(this.curCI.Ramp, "N3");
            }
            else
            {
                this.txtRamp1.Text = string.Empty;
            }

            if (this.curCI.Ramp2 != -1)
            {
                this.txtRamp2.Text = Utils.FixTimespan(this.curCI.Ramp2, "N3");
            }
            else
            {
                this.txtRamp2.Text = string.Empty;
            }

            if (this.curCI.Outro != System.Double.MaxValue)
            {
                this.txtOutro.Text = Utils.FixTimespan(this.curCI.Outro, "N3");
            }
            else
            {
                this.txtOutro.Text = string.Empty;
            }

            if (this.curCI.FadeOut != System.Double.MaxValue)
            {
                this.txtFadeOut.Text = Utils.FixTimespan(this.curCI.FadeOut, "N3");
            }
            else
            {
                this.txtFadeOut.Text = string.Empty;
            }

            if (this.curCI.Next != System.Double.MaxValue)
            {
                this.txtNext.Text = Utils.FixTimespan(this.curCI.Next, "N3");
            }
            else
            {
                this.txtNext.Text = string.Empty;
            }

            if (this.curCI.CueOut != System.Double.MaxValue)
            {
                this.txtCueOut.Text = Utils.FixTimespan(this.curCI.CueOut, "N3");
            }
            else
            {
                this.txtCueOut.Text = string.Empty;
            }

            // Only a negative cue-in offset is shown. Zero or any positive stored value is shown
            // as 0, matching DoApply, which stores 0 for anything that isn't below zero.
            if (this.entryInfo.CueInOffset < 0)
            {
                this.nudCIO.Value = (decimal)this.entryInfo.CueInOffset;
            }
            else
            {
                this.nudCIO.Value = (decimal)0;
            }
            // The combo's item order must match the MixInOption values, because the enum is cast
            // straight to an index here and back again in DoApply.
            this.cbMixIn.SelectedIndex = (int)this.entryInfo.MixIn;
        }

        /// <summary>
        /// Writes the field text back into curCI and the entry, but only when curCI exists and a
        /// field was marked changed. saveLH picks the legacy key (empty string); otherwise the
        /// "Hook" key is used. The dirty flag is always cleared on exit, even when nothing was
        /// written.
        /// </summary>
        private void DoApply(bool saveLH)
        {
            if ((this.entryInfo != null) && (this.curCI != null)
                && (this.ddChanged)

            )
            {
                // An empty field, or one showing the localized zero time text, becomes the "unset"
                // marker. A value ConvertToDouble cannot read falls back to that same marker, so
                // bad text never stores a half-parsed time.
                if (String.IsNullOrEmpty(this.txtCueIn.Text) || this.txtCueIn.Text.Equals(env.L("TIME00")))
                {
                    this.curCI.CueIn = -1;
                }
                else
                {
                    this.curCI.CueIn = this.ConvertToDouble(this.txtCueIn.Text, -1);
                }

                if (String.IsNullOrEmpty(this.txtLevel.Text) || this.txtLevel.Text.Equals(env.L("TIME00")))
                {
                    this.curCI.FullLevel = -1;
                }
                else
                {
                    this.curCI.FullLevel = this.ConvertToDouble(this.txtLevel.Text, -1);
                }

                if (String.IsNullOrEmpty(this.txtRamp1.Text) || this.txtRamp1.Text.Equals(env.L("TIME00")))
                {
                    this.curCI.Ramp = -1;
                }
                else
                {
                    this.curCI.Ramp = this.ConvertToDouble(this.txtRamp1.Text, -1);
                }

                if (String.IsNullOrEmpty(this.txtRamp2.Text) || this.txtRamp2.Text.Equals(env.L("TIME00")))
                {
                    this.curCI.Ramp2 = -1;
                }
                else
                {
                    this.curCI.Ramp2 = this.ConvertToDouble(this.txtRamp2.Text, -1);
                }

                if (String.IsNullOrEmpty(this.txtOutro.Text) || this.txtOutro.Text.Equals(env.L("TIME00")))
                {
                    this.curCI.Outro = Double.MaxValue;
                }
                else
                {
                    this.curCI.Outro = this.ConvertToDouble(this.txtOutro.Text, Double.MaxValue);
                }

                if (String.IsNullOrEmpty(this.txtFadeOut.Text) || this.txtFadeOut.Text.Equals(env.L("TIME00")))
                {
                    this.curCI.FadeOut = Double.MaxValue;
                }
                else
                {
                    this.curCI.FadeOut = this.ConvertToDouble(this.txtFadeOut.Text, Double.MaxValue);
                }

                if (String.IsNullOrEmpty(this.txtNext.Text) || this.txtNext.Text.Equals(env.L("TIME00")))
                {
                    this.curCI.Next = Double.MaxValue;
                }
                else
                {
                    this.curCI.Next = this.ConvertToDouble(this.txtNext.Text, Double.MaxValue);
                }

                if (String.IsNullOrEmpty(this.txtCueOut.Text) || this.txtCueOut.Text.Equals(env.L("TIME00")))
                {
                    this.curCI.CueOut = Double.MaxValue;
                }
                else
                {
                    this.curCI.CueOut = this.ConvertToDouble(this.txtCueOut.Text, Double.MaxValue);
                }

                // The mixing configuration for this entry's type is looked up by EntryType and
                // passed to validation before the cue point is stored.
                MixingConfig config = xP.Ga.MixingConfig.MixingConfigs[this.entryInfo.EntryType];
                if (saveLH)
                {
                    // The legacy cue point is always validated and stored, even when some fields
                    // are unset.
                    PlayerHelper.ValidateCuePoint(this.entryInfo, this.curCI, config, true);
                    this.entryInfo.SetCuePoint(string.Empty, this.curCI);
                }
                else if ((this.curCI.CueIn != -1) && (this.curCI.CueOut != System.Double.MaxValue))
                {
                    // A hook is only validated and stored when both cue-in and cue-out are set.
                    // For example, a hook with CueIn 12.5 but an empty cue-out field is not saved.
                    PlayerHelper.ValidateHookCuePoint(this.entryInfo, this.curCI, config, true);
                    this.entryInfo.SetCuePoint("Hook", this.curCI);
                }

                // Only negative offsets are kept. For example, -1.5 is stored as -1.5, while 0 or
                // 2 is stored as 0.
                if (this.nudCIO.Value < (decimal)0)
                {
                    this.entryInfo.CueInOffset = System.Convert.ToDouble(this.nudCIO.Value);
                }
                else
                {
                    this.entryInfo.CueInOffset = (double)0;
                }

                this.entryInfo.MixIn = (MixInOption)this.cbMixIn.SelectedIndex;
            }
            this.ddChanged = false;
        }


        /// <summary>
        /// Seeks when the user moves the position bar. The bar runs from 0 to 1000, so the byte
        /// target is streamLength times Value/1000. For example, a 10,000,000-byte stream with the
        /// bar at 250 seeks to byte 2,500,000. The seeking flag is false while the timer moves the
        /// bar, so timer updates don't trigger a seek.
        /// </summary>
        private void SeekBarControl1_ValueChanged(object sender, System.EventArgs e)
        {
            if (this.seeking && (this.activeStream!=0) && (this.streamLength > 0))
            {
                long seekTo = (long)(this.streamLength * (this.pbPosition.Value / 1000.0));
                // If the mixer refuses the seek, a source still in a mixer can only move forward.
                // Its data between the current position and the target is read and thrown away. A
                // backward target is ignored.
                if (!BassMix.BASS_Mixer_ChannelSetPosition(this.activeStream, seekTo))
                {
                    int hMix = BassMix.BASS_Mixer_ChannelGetMixer(this.activeStream);
                    long cur = BassMix.BASS_Mixer_ChannelGetPosition(this.activeStream);
                    if (hMix != 0 && seekTo > cur)
                    {
                        // The byte gap is cast to int before the buffer is allocated. The size
                        // check keeps a zero or negative gap from allocating anything.
                        int bufferSize = (int)((seekTo) - (cur));
                        if (bufferSize > 0)
                        {
                            byte[] buffer = new byte[bufferSize];
                            int ret = Bass.BASS_ChannelGetData(this.activeStream, buffer, bufferSize);
                        }
                    }                    
                }

            }
        }

        /// <summary>
        /// Runs on each timer tick while a stream exists. Each tick updates the time label and the
        /// position bar, applies held fast-forward or jog moves, and syncs the play/pause text with
        /// the real channel state. It also releases mixStartStream once that stream has stopped.
        /// </summary>
        private void tStreamPos_Tick(object sender, System.EventArgs e)
        {
            if (activeStream != 0)
            {
                long pos = BassMix.BASS_Mixer_ChannelGetPosition(this.activeStream);
                this.lblPosition.Text = Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(this.activeStream, pos), "N3");
                if (this.streamLength > 0)
                {
                    // seeking is switched off around the programmatic bar update, so
                    // SeekBarControl1_ValueChanged doesn't turn the timer's own update into a
                    // seek.
                    seeking = false;
                    this.pbPosition.Value = (int)(1000 * ((double)pos / (double)this.streamLength));
                    seeking = true;
                }

                // While a fast-forward button is held (cuePointing), each tick jumps 0.1 s ahead,
                // or 1 s while only Ctrl is pressed. An exact match on Keys.Control means Ctrl
                // with another modifier uses the small step.
                if (cuePointing)
                {
                    long seekTo = BassMix.BASS_Mixer_ChannelGetPosition(this.activeStream)+Bass.BASS_ChannelSeconds2Bytes(this.activeStream, 0.1);
                    if (ModifierKeys == Keys.Control)
                    {
                        seekTo = BassMix.BASS_Mixer_ChannelGetPosition(this.activeStream) + Bass.BASS_ChannelSeconds2Bytes(this.activeStream, 1);
                    }
                    
                    // Same forward-only fallback as the seek bar: if the jump is refused, the
                    // skipped bytes are read and discarded.
                    if (!BassMix.BASS_Mixer_ChannelSetPosition(this.activeStream, seekTo))
                    {
                        int hMix = BassMix.BASS_Mixer_ChannelGetMixer(this.activeStream);
                        long cur = BassMix.BASS_Mixer_ChannelGetPosition(this.activeStream);
                        if (hMix != 0 && seekTo > cur)
                        {
                            int bufferSize = (int)((seekTo) - (cur));
                            if (bufferSize > 0)
                            {
                                byte[] buffer = new byte[bufferSize];
                                int ret = Bass.BASS_ChannelGetData(this.activeStream, buffer, bufferSize);
                            }
                        }
                    }
                }
                else if (jogging && (this.entryInfo != null) && (!this.entryInfo.IsEmbeddedType))
                {
                    // While a jog button is held, each tick steps back. When the button text shows
                    // PAUSE, the stream is playing, so the step is 0.2 s instead of 0.1 s to make
                    // up for the playback that happens between ticks. With Ctrl the steps are 1.1
                    // s and 1 s.
                    long seekTo = BassMix.BASS_Mixer_ChannelGetPosition(this.activeStream) - ((this.btnPlayPause.Text == env.L("PAUSE")) ? Bass.BASS_ChannelSeconds2Bytes(this.activeStream, 0.2) : Bass.BASS_ChannelSeconds2Bytes(this.activeStream, 0.1));
                    if (ModifierKeys == Keys.Control)
                    {
                        seekTo = BassMix.BASS_Mixer_ChannelGetPosition(this.activeStream) - ((this.btnPlayPause.Text == env.L("PAUSE")) ? Bass.BASS_ChannelSeconds2Bytes(this.activeStream, 1.1) : Bass.BASS_ChannelSeconds2Bytes(this.activeStream, 1));
                    }
                    
                    // Clamped at the start, so jogging near the beginning parks the stream at 0
                    // instead of passing a negative position.
                    if (seekTo < 0)
                        seekTo = 0;
                    BassMix.BASS_Mixer_ChannelSetPosition(this.activeStream, seekTo);
                }

                // Keeps the button text, which the other handlers treat as the play state, in line
                // with the channel. A stream that has stopped or ended is paused and shown as
                // START again.
                if (Bass.BASS_ChannelIsActive(activeStream) != BASSActive.BASS_ACTIVE_PLAYING)
                {
                    BassMix.BASS_Mixer_ChannelPause(this.activeStream);
                    this.btnPlayPause.Text = env.L("START");
                }
                else
                {
                    // A stream that plays but is no longer attached to a mixer is taken to have
                    // finished a custom playback. playingCustom is cleared and the stream is
                    // re-added to the mixer.
                    if (BassMix.BASS_Mixer_ChannelGetMixer(this.activeStream) == 0)
                    {
                        playingCustom = false;
                        mixer.AddMixerSource(this.activeStream, true);
                    }
                }

                // mixStartStream is removed from its mixer and freed once it stops playing. It is
                // then zeroed so later ticks skip it.
                if (this.mixStartStream != 0 && Bass.BASS_ChannelIsActive(this.mixStartStream) != BASSActive.BASS_ACTIVE_PLAYING)
                {
                    BassMix.BASS_Mixer_ChannelRemove(this.mixStartStream);
                    Bass.BASS_StreamFree(this.mixStartStream);
                    this.mixStartStream = 0;
                }

            }
        }

        /// <summary>
        /// Any cue field gaining focus marks the page changed, which is the condition DoApply needs
        /// before it writes anything back.
        /// </summary>
        private void Position_GotFocus(object sender, System.EventArgs e)
        {
            this.ddChanged = true;
        }

        #endregion

        #region GUI Methoden

        /// <summary>
        /// Left click toggles playback, and the button's text is the state: START means paused,
        /// PAUSE means playing. Nothing toggles while a custom playback is running. Right click
        /// starts a custom playback with an empty time text.
        /// </summary>
        private void btnPlayPause_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if ((this.activeStream != 0) && (!playingCustom))
                {
                    if (this.btnPlayPause.Text == env.L("START"))
                    {
                        BassMix.BASS_Mixer_ChannelPlay(this.activeStream);
                        this.btnPlayPause.Text = env.L("PAUSE");
                    }
                    else
                    {
                        BassMix.BASS_Mixer_ChannelPause(this.activeStream);
                        this.btnPlayPause.Text = env.L("START");
                    }
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                this.PlayCustom(string.Empty);
            }            
        }

        /// <summary>
        /// Press-and-hold: the flag set here is read by tStreamPos_Tick on every tick until the
        /// mouse is released. It is not set during a custom playback.
        /// </summary>
        private void btnCTS_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (playingCustom) return;
            this.cuePointing = true;
        }

        private void btnCTS_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.cuePointing = false;
        }

        /// <summary>
        /// Same press-and-hold pattern for stepping backwards: tStreamPos_Tick reads the jogging
        /// flag and steps back on each tick.
        /// </summary>
        private void btnJog_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (playingCustom) return;
            this.jogging = true;
        }

        private void btnJog_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.jogging = false;
        }

        /// <summary>
        /// Returns to the start. Embedded types are not repositioned; their stream is rebuilt
        /// through FreeData and InitData and restarted if the button showed PAUSE, meaning it was
        /// playing. Every other type simply seeks to byte 0.
        /// </summary>
        private void btnBackTS_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if ((this.activeStream != 0) && (!playingCustom))
            {
                if ((this.entryInfo != null) && (this.entryInfo.IsEmbeddedType))
                {
                    this.btnLoop.Enabled = false;
                    this.FreeData();
                    if (InitData())
                    {
                        this.btnLoop.Enabled = true;
                    }
                    if (this.btnPlayPause.Text == env.L("PAUSE"))
                    {
                        BassMix.BASS_Mixer_ChannelPlay(this.activeStream);
                    }
                }
                else
                {
                    BassMix.BASS_Mixer_ChannelSetPosition(this.activeStream, 0);
                }
            }
        }

        /// <summary>
        /// Jumps to 10 s before the end and starts playback if it was paused. If the stream is
        /// shorter than 10 s, the negative target is clamped to 0, so playback starts from the
        /// beginning.
        /// </summary>
        private void btnEndTS_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if ((this.activeStream != 0) && (!playingCustom) && (this.streamLength > 0) && (this.entryInfo != null) && (!this.entryInfo.IsEmbeddedType))
            {
                long seekTo = this.streamLength - Bass.BASS_ChannelSeconds2Bytes(this.activeStream, 10);
                if (seekTo < 0)
                    seekTo = 0;
                BassMix.BASS_Mixer_ChannelSetPosition(this.activeStream, seekTo);
                if (this.btnPlayPause.Text == env.L("START"))
                {
                    BassMix.BASS_Mixer_ChannelPlay(this.activeStream);
                    this.btnPlayPause.Text = env.L("PAUSE");
                }
            }
        }

        /// <summary>
        /// Copies the current play position, in seconds, into the cue-in field and marks the page
        /// changed so DoApply will save it. At position 0 the field is emptied instead, which
        /// DoApply stores as the unset marker.
        /// </summary>
        private void btnC2LTS_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if ((this.activeStream != 0) && (!playingCustom))
            {
                double pos = Bass.BASS_ChannelBytes2Seconds(this.activeStream, BassMix.BASS_Mixer_ChannelGetPosition(this.activeStream));
                if (pos > 0)
                {
                    this.txtCueIn.Text = Utils.FixTimespan(pos, "N3");
                }
                else
                {
                    this.txtCueIn.Text = string.Empty;
                }
                ddChanged = true;
            }
            
        }

        /// <summary>
        /// Clears the field as soon as the button is pressed. If the mouse-up copy then doesn't
        /// run, the field stays empty.
        /// </summary>
        private void btnC2LTS_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.txtCueIn.Text = string.Empty;
        }

        private void btnForwardTS_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            ForwardTo(this.txtCueIn.Text);
        }

        private void btnAssignCue_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.AssignCurrent(this.txtCueIn.Text);
        }

        private void btnPlayCueTS_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.PlayCustom(this.txtCueIn.Text);
        }

        /// <summary>
        /// Same capture as cue-in, for the full-level field: a position above 0 is written as time
        /// text, position 0 empties the field, and the page is marked changed either way.
        /// </summary>
        private void btnL2FTS_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if ((this.activeStream != 0) && (!playingCustom))
            {
                double pos = Bass.BASS_ChannelBytes2Seconds(this.activeStream, BassMix.BASS_Mixer_ChannelGetPosition(this.activeStream));
                if (pos > 0)
                {
                    this.txtLevel.Text = Utils.FixTimespan(pos, "N3");
                }
                else
                {
                    this.txtLevel.Text = string.Empty;
                }
                ddChanged = true;
            }
        }

        private void btnL2FTS_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.txtLevel.Text = string.Empty;
        }

        private void btnForwardFT_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            ForwardTo(this.txtLevel.Text);
        }

        private void btnAssignLevel_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.AssignCurrent(this.txtLevel.Text);
        }

        private void btnPlayFullTS_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.PlayCustom(this.txtLevel.Text);
        }

        /// <summary>
        /// Captures the current position into the first ramp field. If the new text sorts after the
        /// second ramp's text (invariant, case-insensitive string comparison), the two are swapped
        /// so the earlier time stays in txtRamp1. The press handler below has normally emptied
        /// txtRamp2 by now, so a plain click usually ends with txtRamp1 holding the position and
        /// txtRamp2 empty.
        /// </summary>
        private void btnF2OTS_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if ((this.activeStream != 0) && (!playingCustom))
            {
                double pos = Bass.BASS_ChannelBytes2Seconds(this.activeStream, BassMix.BASS_Mixer_ChannelGetPosition(this.activeStream));
                if (pos > 0)
                {
                    this.txtRamp1.Text = Utils.FixTimespan(pos, "N3");
                    if (string.Compare(this.txtRamp1.Text, this.txtRamp2.Text,true,System.Globalization.CultureInfo.InvariantCulture) > 0)
                    {
                        // An empty second ramp sorts before any text, so this check keeps the
                        // captured value from being swapped into txtRamp2 when no second ramp
                        // exists.
                        if (!string.IsNullOrEmpty(this.txtRamp2.Text))
                        {
                            this.txtRamp1.Text = this.txtRamp2.Text;
                            this.txtRamp2.Text = Utils.FixTimespan(pos, "N3");
                        }
                    }
                    
                }
                else if (!string.IsNullOrEmpty(this.txtRamp2.Text))
                {
                    // move R2 to R1, empty R2
                    this.txtRamp1.Text = this.txtRamp2.Text;
                    this.txtRamp2.Text = string.Empty;
                }
                else
                {
                    this.txtRamp1.Text = string.Empty;
                }
                ddChanged = true;
            }
        }

        /// <summary>
        /// On press, a set second ramp moves into the first ramp slot and txtRamp2 is emptied. If
        /// no second ramp is set, the first ramp is simply cleared.
        /// </summary>
        private void btnF2OTS_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            
            if (!string.IsNullOrEmpty(this.txtRamp2.Text))
            {
                this.txtRamp1.Text = this.txtRamp2.Text;
                this.txtRamp2.Text = string.Empty;
            }
            else
            {
               this.txtRamp1.Text = string.Empty;
            }
        }

        private void btnForwardRT_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            ForwardTo(this.txtRamp1.Text);
        }

        private void btnAssignRamp_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            AssignCurrent(this.txtRamp1.Text);
        }

        private void btnPlayRampTS_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.PlayCustom(this.txtRamp1.Text);
        }
        #endregion
    }
}
