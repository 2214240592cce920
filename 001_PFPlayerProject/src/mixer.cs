/*
 * Owns one BASSmix mixer stream and sends it out either through BASS itself (DirectSound) or
 * through a BassWasapiHandler (WASAPI). MixerInit initialises BASS and builds the mixer,
 * MixerStart starts output, and MixerStop detaches every source, releases the WASAPI handler and
 * frees the mixer. The handles added through AddMixerSource are tracked in _sources. The move
 * helpers and config_Modified use that list to carry sources across while keeping each one's
 * paused state. When the OutputDeviceConfig raises Modified, the whole mixer is rebuilt and
 * restarted with the same sources.
 */
using System;
using System.Collections.Generic;
using Audio.Runtime;
using DevExpress.XtraEditors;
using Un4seen.Bass;
using Un4seen.Bass.AddOn.Mix;
using Un4seen.BassWasapi;

namespace ProppFrexx
{
    #region OutputMixer
    /// <summary>
    /// The OutputMixer
    /// </summary>
    public class OutputMixer
    {
        #region private variables
        /// <summary>
        /// Set by MixerInit and read by every other member, so MixerInit must run first.
        /// </summary>
        internal OutputDeviceConfig OutputConfig = null;
        /// <summary>
        /// BASS handle of the mixer. 0 means no mixer exists: before creation, after a failed
        /// creation or after MixerStop.
        /// </summary>
        private int mixerStream = 0;
        /// <summary>
        /// Created only in WASAPI mode; it pulls data from the decoding mixer and plays it on the
        /// WASAPI device.
        /// </summary>
        private BassWasapiHandler _wasapi = null;
        /// <summary>
        /// Handles currently in the mixer. An entry is added only after BASS accepted it and
        /// removed only after BASS removed it, and AddMixerSource rejects handles already listed,
        /// so the list holds no duplicates.
        /// </summary>
        private List<int> _sources = null;
        
        
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public OutputMixer()
        {
            this._sources = new List<int>();
        }
        #endregion

        #region Initializive/Start/Stop functions
        /// <summary>
        /// MixerInit
        /// </summary>
        public void MixerInit(OutputDeviceConfig config)
        {
            this.OutputConfig = config;
                // Initialises BASS device 0, the no-sound device, at the configured output
                // frequency. Speaker assignment is requested only when the global setting asks for
                // it.
                Bass.BASS_Init(0, 
                this.OutputConfig.OutputFrequency, 
                (AppRuntime.Config.AUDIO_ForceSpeakerAssignment ? BASSInit.BASS_DEVICE_SPEAKERS : 0),
                IntPtr.Zero);

          
            this.MixerCreate();
        }

        /// <summary>
        /// MixerCreate
        /// </summary>
        private void MixerCreate()
        {
            // Each MixerCreate adds one Modified subscription and each MixerStop removes one.
            // config_Modified runs stop and then create, so a single subscription remains.
            this.OutputConfig.Modified += new EventHandler(this.config_Modified);

            // C# locks are re-entrant, so taking this lock while config_Modified already holds it
            // on the same thread does not block.
            lock (AppRuntime.SyncRoot)
            {
                // Frees a previous mixer so that recreating it leaves no orphaned stream behind.
                if (this.mixerStream != 0)
                {
                    Bass.BASS_StreamFree(this.mixerStream);
                    this.mixerStream = 0;
                }

                // BASS_MIXER_RESUME is always set; float samples and non-stop output are switched
                // on by Use32Bit and UseNonstop.
                BASSFlag flags = BASSFlag.BASS_MIXER_RESUME |
                    (this.OutputConfig.Use32Bit ? BASSFlag.BASS_SAMPLE_FLOAT : 0) |
                    (this.OutputConfig.UseNonstop ? BASSFlag.BASS_MIXER_NONSTOP : 0);

                // In WASAPI mode the mixer is a decoding stream because the WASAPI handler, not
                // BASS, pulls its data.
                if (this.OutputConfig.DriverModel == DriverModelType.WASAPI) flags |= BASSFlag.BASS_STREAM_DECODE;

                Bass.BASS_SetDevice(0);
                // The mixer always has two channels at the configured frequency.
                this.mixerStream = BassMix.BASS_Mixer_StreamCreate(this.OutputConfig.OutputFrequency, 2, flags);

                // On failure the error is shown and mixerStream stays 0, which makes MixerStart do
                // nothing.
                if (this.mixerStream == 0)
                {
                    
                    XtraMessageBox.Show(

                        string.Format(Translation.Get(TKey.MessageBoxCreateMixerStreamFailed_TEXT_DT__DZD_Flags__DX_),
                        this.OutputConfig.ToString(),
                        AppRuntime.LastBassErrorText()),
                        Translation.Get(TKey.MessageBoxCreateMixerStreamFailed_TEXT_xText_));
                    return;
                }


                if (this.OutputConfig.DriverModel == DriverModelType.WASAPI)
                {
                    try
                    {
                        BASSFlag flag = 0;
                        switch (this.OutputConfig.Channel)
                        {
                            case 1: flag |= BASSFlag.BASS_SPEAKER_FRONT; break;
                            case 2: flag |= BASSFlag.BASS_SPEAKER_CENLFE; break;
                            case 3: flag |= BASSFlag.BASS_SPEAKER_REAR; break;
                            case 4: flag |= BASSFlag.BASS_SPEAKER_REAR2; break;
                        }

                        /// mixer channels OUTPUT
                        int chan = 2;
                        // Any speaker channel above 0 opens the device with 8 channels; otherwise
                        // it opens in stereo.
                        if (this.OutputConfig.Channel > 0)
                            chan = 8;

                        // An index outside AppRuntime.WasapiDevices throws and ends up in the
                        // catch below. BufferSize and UpdatePeriod are in milliseconds and are
                        // divided by 1000 into seconds, so 100 becomes 0.1.
                        this._wasapi = new BassWasapiHandler(
                        /// Device
                        AppRuntime.WasapiDevices[this.OutputConfig.Device].Device,
                        this.OutputConfig.Exclusive,
                        /// EventDriven (not allowed for exclusive)
                        !this.OutputConfig.Exclusive,
                        /// Samplerate
                        this.OutputConfig.OutputFrequency,
                        /// Channels
                        chan,
                        /// Buffer
                        this.OutputConfig.BufferSize / 1000f,
                        /// Update
                        this.OutputConfig.UpdatePeriod / 1000f);

                        // Each early return leaves _wasapi assigned. MixerStop still disposes it
                        // because it checks _wasapi as well as the driver model.
                        if (!this._wasapi.AddOutputSource(this.mixerStream, BASSFlag.BASS_DEFAULT))
                        {
                            XtraMessageBox.Show(
                            string.Format(Translation.Get(TKey.MessageBox_BassWasapiInit1_TEXT_DT__DZD_AddOutputSource_DX_),
                                this.OutputConfig.ToString(), Bass.BASS_ErrorGetCode()),
                                Translation.Get(TKey.MessageBoxCreateMixerStreamFailed_TEXT_xText_));


                            return;
                        }

                        if (!this._wasapi.Init(false))
                        {
                            XtraMessageBox.Show(
                            string.Format(Translation.Get(TKey.MessageBoxCreateMixerStreamFailed_TEXT_DT__DZD_Init_DX_),
                                        this.OutputConfig.ToString(), Bass.BASS_ErrorGetCode()),
                                        Translation.Get(TKey.MessageBoxCreateMixerStreamFailed_TEXT_xText_));
                            return;
                        }

                        // A muted device or one at zero volume would play silence, so it is
                        // unmuted and set to full volume.
                        if (this._wasapi.DeviceMute)
                            this._wasapi.DeviceMute = false;

                        if (this._wasapi.DeviceVolume == 0.0f)
                            this._wasapi.DeviceVolume = 1.0f;



                    }
                    catch (Exception ex)
                    {
                        XtraMessageBox.Show(
                            string.Format(Translation.Get(TKey.MessageBoxCreateMixerStreamFailed_TEXT_DT__DZD_Init1_DX_),
                                        this.OutputConfig.ToString(), Bass.BASS_ErrorGetCode(), ex.Message),
                                        Translation.Get(TKey.MessageBoxCreateMixerStreamFailed_TEXT_xText_));
                        return;
                    }

                }
                else if (this.OutputConfig.DriverModel == DriverModelType.DirectSound)
                {
                    // Same rule for DirectSound: a global BASS volume of 0 is raised to 1.
                    if (Bass.BASS_GetVolume() == 0.0f)
                        Bass.BASS_SetVolume(1.0f);

                }
            }
        }//MixerCreate


        /// <summary>
        /// MixerStart
        /// </summary>
        public void MixerStart()
        {
            // Without a mixer, for instance after a failed MixerCreate, starting is skipped
            // silently.
            if (this.mixerStream == 0)
                return;

            var retval = true;
            var errortext = string.Empty;

            // The mixer is locked so it is not processed while output starts. It is unlocked
            // before any message box is shown.
            Bass.BASS_ChannelLock(this.mixerStream, true);

            if (this.OutputConfig.DriverModel == DriverModelType.WASAPI)
            {
                // A missing handler leaves retval true, so nothing starts and no error is shown.
                // Driver models other than these two behave the same way.
                if (this._wasapi != null)
                {
                    retval = this._wasapi.Start();
                    if (!retval)
                        errortext = Bass.BASS_ErrorGetCode().ToString();
                }
            }
            else if (this.OutputConfig.DriverModel == DriverModelType.DirectSound)
            {
                retval = Bass.BASS_ChannelPlay(this.mixerStream, true);
                if (!retval)
                    errortext = Bass.BASS_ErrorGetCode().ToString();
            }

            Bass.BASS_ChannelLock(this.mixerStream, false);

            if (!retval)
            {
                XtraMessageBox.Show(string.Format(Translation.Get(TKey.MessageBoxOroModelStartFailed_TEXT_DT__DZD_DETail_DX_),
                    this.OutputConfig.ToString(), errortext),
                    Translation.Get(TKey.MessageBoxOroModelStartFailed_TEXT_xText_));

            }
        }

        /// <summary>
        /// MixerStop
        /// </summary>
        public void MixerStop()
        {
            // Runs backwards because RemoveMixerSource deletes from _sources, so the lower indexes
            // stay valid. A source that BASS refuses to remove stays in the list.
            for (var i = this._sources.Count - 1; i >= 0; i--)
                this.RemoveMixerSource(this._sources[i]);

            this.OutputConfig.Modified -= this.config_Modified;

            // The handler is disposed whenever it exists, even if the driver model has since
            // changed away from WASAPI.
            if (this.OutputConfig.DriverModel == DriverModelType.WASAPI || this._wasapi != null)
            {
                if (this._wasapi != null)
                    this._wasapi.Dispose();

                this._wasapi = null;
            }

            // After freeing, the handle is reset so that MixerStart and later calls see no mixer.
            Bass.BASS_StreamFree(this.mixerStream);

            mixerStream = 0;
        }
        #endregion Initironize/Start/Stop functions

        #region EventHandler
        /// <summary>
        /// MixerConfigModified
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void config_Modified(object sender, EventArgs e)
        {
            // Rebuilds the whole output when the config changes, keeping the same sources and
            // their paused state.
            lock (AppRuntime.SyncRoot)
            {
                // Handles and paused flags are copied first because MixerStop empties _sources.
                // The list holds no duplicates, so Add cannot throw here.
                var ch = new Dictionary<int, bool>(_sources.Count);

                foreach (var h in this._sources)
                    ch.Add(h, BassMix.BASS_Mixer_ChannelIsActive(h) == BASSActive.BASS_ACTIVE_PAUSED);

                this.MixerStop();
                this.MixerCreate();

                foreach (var h in ch)
                {
                    // Each source's current position is written back to it before it joins the new
                    // mixer, paused again if it was paused before.
                    Bass.BASS_ChannelSetPosition(h.Key, Bass.BASS_ChannelGetPosition(h.Key));
                    this.AddMixerSource(h.Key, h.Value);
                }

                this.MixerStart();
            }

        }
        #endregion EventHandler

        #region Properties
        /// <summary>
        /// Hilfs-defines
        /// </summary>
        public int MixerStream { get { return this.mixerStream; } }
        /// <summary>
        /// Hilfs-defines
        /// </summary>
        public bool IsMixerPlaying
        {
            get
            {
                // Reports the mixer's BASS state; with mixerStream at 0 there is no channel to be
                // playing.
                return Bass.BASS_ChannelIsActive(this.mixerStream) == BASSActive.BASS_ACTIVE_PLAYING;
            }
        }

        /// <summary>
        /// Hilfs-defines
        /// </summary>
        public List<int> MixerSources { get { return this._sources; } }

        /// <summary>
        /// Hilfs-defines
        /// </summary>
        public float Volume
        {
            get
            {
                // WASAPI mode reads the handler's volume. Otherwise it reads the mixer's volume
                // attribute, and the preset 1.0 is returned if BASS cannot read it.
                if (this.OutputConfig.DriverModel == DriverModelType.WASAPI && this._wasapi != null)
                    return this._wasapi.Volume;

                var f = 1.0f;
                Bass.BASS_ChannelGetAttribute(this.mixerStream, BASSAttribute.BASS_ATTRIB_VOL, ref f);
                return f;
            }
            set
            {
                // Values are clamped to 0..1, so 1.3 becomes 1.0 and -0.2 becomes 0.0.
                if (value < 0.0f)
                    value = 0.0f;
                else if (value > 1.0f)
                    value = 1.0f;

                if (this.OutputConfig.DriverModel == DriverModelType.WASAPI && this._wasapi != null)
                    this._wasapi.Volume = value;
                else
                    Bass.BASS_ChannelSetAttribute(this.mixerStream, BASSAttribute.BASS_ATTRIB_VOL, value);
            }
        }
        #endregion Properties

        #region MixerSources Functions
        /// <summary>
        /// AddMixerStream
        /// </summary>
        public bool AddMixerSource(int mixerSource, bool paused)
        {
            // Adds the source with default flags; the overload below applies the downmix, pause
            // and duplicate rules.
            return AddMixerSource(mixerSource, paused, BASSFlag.BASS_DEFAULT);
        }

        /// <summary>
        /// AddMixerStream
        /// </summary>
        public bool AddMixerSource(int mixerSource, bool paused, BASSFlag flags)
        {
            var retval = false;

            // A handle already tracked is not added again, and the call returns false, as it does
            // on a BASS failure.
            if (!this._sources.Contains(mixerSource))
            {
                // Downmix follows the global setting. A paused source joins with BASS_MIXER_PAUSE
                // and stays silent until it is unpaused.
                if (AppRuntime.Config.AUDIO_Downmix)
                    flags |= BASSFlag.BASS_MIXER_DOWNMIX;

                if (paused)
                    flags |= BASSFlag.BASS_MIXER_PAUSE;

                if (BassMix.BASS_Mixer_StreamAddChannel(this.mixerStream, mixerSource, flags))
                {
                    this._sources.Add(mixerSource);
                    retval = true;
                }
            }

            return retval;
        }

        /// <summary>
        /// RemoveMixerStream
        /// </summary>
        public bool RemoveMixerSource(int mixerSource)
        {
            var retval = false;
            // Untracked handles are ignored and return false. The list entry goes only if BASS
            // actually removes the channel.
            if (this._sources.Contains(mixerSource))
            {
                if (BassMix.BASS_Mixer_ChannelRemove(mixerSource))
                {
                    this._sources.Remove(mixerSource);
                    retval = true;
                }
            }

            return retval;
        }

        /// <summary>
        /// MoveMixerStream
        /// </summary>
        public static void MoveMixerSource(int mixerSource, OutputMixer from, OutputMixer to)
        {
            // Does nothing if either mixer is null.
            if (from == null || to == null)
                return;

            var paused = false;

            // The paused state is read only if the source belongs to the old mixer; otherwise it
            // joins the new mixer unpaused. The source is added to the target even when it was not
            // in from.
            if (from.MixerSources.Contains(mixerSource))
            {
                paused = (BassMix.BASS_Mixer_ChannelIsActive(mixerSource) == BASSActive.BASS_ACTIVE_PAUSED);
                from.RemoveMixerSource(mixerSource);
            }

            to.AddMixerSource(mixerSource, paused);
        }

        /// <summary>
        /// MoveMixerStreams
        /// </summary>
        public static void MoveMixerSources(OutputMixer from, OutputMixer to)
        {
            if (from == null || to == null)
                return;

            // Walks backwards because each removal shrinks from's list. Every source keeps its
            // paused state in the target mixer.
            for (var i = from.MixerSources.Count - 1; i >= 0; i--)
            {
                var ms = from.MixerSources[i];
                var paused = (BassMix.BASS_Mixer_ChannelIsActive(ms) == BASSActive.BASS_ACTIVE_PAUSED);
                from.RemoveMixerSource(ms);
                to.AddMixerSource(ms, paused);
            }
        }

        /// <summary>
        /// IsMixerSource
        /// </summary>
        public bool IsMixerSource(int mixerSource)
        {
            return this._sources.Contains(mixerSource);
        }
        #endregion MixerSources Functions

    } //OutputMixer
    #endregion OutputMixer
}
