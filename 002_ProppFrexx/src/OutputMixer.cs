/*
 * Manages one BASS mixer stream as the output for a configured device. In DirectSound mode BASS
 * plays the mixer itself; in WASAPI mode the mixer is a decoding stream that a BASSWASAPI handler
 * pulls from. MixerInit stores the config, builds the mixer and applies the saved MixerSetting;
 * MixerStart then starts output, and MixerStop tears down the sources, plug-ins, WASAPI handler
 * and stream, in that order. Added sources are tracked in a list that mirrors the mixer, and can
 * be moved between instances with their paused state. When the config raises Modified, the whole
 * chain is rebuilt and the sources are restored.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Un4seen.Bass;
using Un4seen.Bass.AddOn.Mix;
using Un4seen.Bass.AddOn.Vst;
using Un4seen.BassWasapi;
using DevExpress.XtraEditors;

namespace ProppFrexx
{
    public class OutputMixer
    {
        /// <summary>
        /// Set by MixerInit and read by nearly every member, so MixerInit must run first.
        /// _initMixer subscribes to its Modified event on each call.
        /// </summary>
        internal OutputDeviceConfig _config = null;
        /// <summary>
        /// OutputConfig and the four properties after it all return the same _config reference.
        /// </summary>
        internal OutputDeviceConfig OutputConfig { get { return _config; } }
        internal OutputDeviceConfig WasapiState { get { return _config; } }
        internal OutputDeviceConfig AudioEngine { get { return _config; } }
        internal OutputDeviceConfig yau { get { return _config; } }
        internal OutputDeviceConfig pIi { get { return _config; } }
        /// <summary>
        /// BASS handle of the mixer stream; 0 means no mixer exists, which MixerStart checks before
        /// doing anything.
        /// </summary>
        private int _mixer;
        /// <summary>
        /// Created only in WASAPI mode; null otherwise, and set back to null by MixerStop.
        /// </summary>
        private BassWasapiHandler _wasapi;
        /// <summary>
        /// Holds the source handles currently attached to the mixer. Entries are added or removed
        /// only after the matching BASSmix call succeeds, so the list follows what the mixer really
        /// holds.
        /// </summary>
        private List<int> _mixerSource;

        /// <summary>
        /// Priorities passed to BASS_VST_ChannelSetDSP. BASS runs higher-priority DSPs first, so
        /// with 400 and 300 plug-in 1 processes the audio before plug-in 2.
        /// </summary>
        public int _fxDSP1Prio;
        public int _fxDSP2Prio;
        /// <summary>
        /// VST DSP handles on the mixer; 0 means no plug-in is loaded in that slot.
        /// </summary>
        public int _dsp1;
        public int _dsp2;
        /// <summary>
        /// Paths of the loaded plug-ins. Empty means none; MixerSettingSet compares these with the
        /// setting to decide whether to reload.
        /// </summary>
        public string _dsp1File;
        public string _dsp2File;
        /// <summary>
        /// Editors for the two plug-ins; DSP1Remove and DSP2Remove close and dispose them when
        /// their plug-in goes away.
        /// </summary>
        public VSTEditor _vst1Editor;
        public VSTEditor _vst2Editor;

        /// <summary>
        /// Touches no BASS state. _config stays null until MixerInit, so no other member may be
        /// called before it.
        /// </summary>
        public OutputMixer()
        {
            _mixerSource = new List<int>();
            _fxDSP1Prio = 400;
            _fxDSP2Prio = 300;
            _dsp1File = string.Empty;
            _dsp2File = string.Empty;
        }

        /// <summary>
        /// For DirectSound, BASS is initialized on the configured device and frequency, with
        /// speaker assignment if forced in settings and the main form handle or zero. WASAPI skips
        /// BASS_Init here. The saved setting is applied after _initMixer because the plug-ins
        /// attach to _mixer, which must exist first.
        /// </summary>
        public void MixerInit(OutputDeviceConfig config)
        {
            _config = config;
            if (_config.DriverModel == DriverModelType.DirectSound)
            {
                // init BASS (only once for DirectSound)
                Bass.BASS_Init(_config.Device, _config.OutputFrequency, MixerFunction.MF.Settings.AUDIO_ForceSpeakerAssignment ? BASSInit.BASS_DEVICE_SPEAKERS : BASSInit.BASS_DEFAULT, MixerFunction.MF.MainForm?.Handle ?? IntPtr.Zero);
            }
            _initMixer();
            MixerSettingSet(MixerSettings.MyMixerSetting);
        }

        /// <summary>
        /// Rebuilds the mixer stream for the current config. The Modified subscription here is
        /// balanced by the unsubscription in MixerStop; calling this twice without MixerStop would
        /// run ChangedParameters twice per change.
        /// </summary>
        private void _initMixer()
        {
            _config.Modified += new EventHandler(ChangedParameters);
            // ChangedParameters already holds this lock when it calls here; C# locks are
            // reentrant, so the nested lock does not block.
            lock (MixerFunction.MF.SyncRoot)
            {
                // Any earlier stream is freed first so a rebuild does not leave an orphan handle.
                if (_mixer != 0)
                {
                    Bass.BASS_StreamFree(_mixer);
                    _mixer = 0;
                }
                // RESUME lets a stalled mixer restart as soon as a source has data again, FLOAT
                // gives 32-bit samples when Use32Bit is set, and NONSTOP keeps the mixer producing
                // output even with no active source.
                BASSFlag flags = BASSFlag.BASS_MIXER_RESUME | (_config.Use32Bit ? BASSFlag.BASS_SAMPLE_FLOAT : BASSFlag.BASS_DEFAULT) | (_config.UseNonstop ? BASSFlag.BASS_MIXER_NONSTOP : BASSFlag.BASS_DEFAULT);

                // In DirectSound mode BASS plays the mixer on the chosen device. Otherwise the
                // mixer is made a decoding stream on BASS device 0 (no sound), and the WASAPI
                // handler fetches its data.
                if (_config.DriverModel == DriverModelType.DirectSound)
                {
                    // set output device (only in DirectSound mode)
                    if (!Bass.BASS_SetDevice(_config.Device))
                    {
                        // BASS_SetDevice reports BASS_ERROR_INIT when the device exists but is not
                        // yet initialized, so it is initialized here; any other failure falls back
                        // to device 1, BASS's first real output device.
                        if (Bass.BASS_ErrorGetCode() == BASSError.BASS_ERROR_INIT)
                        {
                            // init BASS (only once for DirectSound)
                            Bass.BASS_Init(_config.Device, _config.OutputFrequency, MixerFunction.MF.Settings.AUDIO_ForceSpeakerAssignment ? BASSInit.BASS_DEVICE_SPEAKERS : BASSInit.BASS_DEFAULT, MixerFunction.MF.MainForm?.Handle ?? IntPtr.Zero);

                        }
                        else
                        {
                            Bass.BASS_SetDevice(1);
                        }
                    }
                }
                else
                {
                    // WASAPI mode
                    flags |= BASSFlag.BASS_STREAM_DECODE;

                    // pass no device for WASAPI initialization
                    Bass.BASS_SetDevice(0);
                }

                if (_config.DriverModel == DriverModelType.DirectSound)
                {
                    // Only DirectSound uses these BASS buffer settings. The config's BufferSize
                    // wins, and the global AUDIO_BufferLength is used only when BufferSize is not
                    // positive. If both are 0 or less, BASS keeps its current values. The split
                    // buffer is four times the buffer length, capped at 2000: 300 gives 1200, 600
                    // gives 2400 and is capped to 2000.
                    if (_config.BufferSize > 0)
                    {
                        Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_BUFFER, _config.BufferSize);
                        if (_config.BufferSize * 4 < 2000)
                        {
                            Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_SPLIT_BUFFER, _config.BufferSize * 4);
                        }
                        else
                        {
                            Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_SPLIT_BUFFER, 2000);
                        }
                    }
                    else if (MixerFunction.MF.Settings.AUDIO_BufferLength > 0)
                    {
                        Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_BUFFER, MixerFunction.MF.Settings.AUDIO_BufferLength);
                        if (MixerFunction.MF.Settings.AUDIO_BufferLength * 4 < 2000)
                        {
                            Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_SPLIT_BUFFER, MixerFunction.MF.Settings.AUDIO_BufferLength * 4);
                        }
                        else
                        {
                            Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_SPLIT_BUFFER, 2000);
                        }
                    }
                }

                // create mixer
                _mixer = BassMix.BASS_Mixer_StreamCreate(_config.OutputFrequency, 2, flags);
                // If stream creation fails, a message with the config and last BASS error is shown
                // and the method returns. _mixer stays 0, so MixerStart does nothing and no WASAPI
                // handler is built.
                if (_mixer == 0)
                {
                    //ERROR
                    XtraMessageBox.Show(string.Format(EncodedStrings.Get(243078), _config.ToString(), MixerFunction.MF.GetLastBassError()), EncodedStrings.Get(243230));
                    return;
                }

                if (_config.DriverModel == DriverModelType.WASAPI)
                {
                    // WASAPI initialization
                    try
                    {
                        flags = BASSFlag.BASS_DEFAULT;
                        switch (_config.Channel)
                        {
                            case 1:
                                flags |= BASSFlag.BASS_SPEAKER_FRONT;
                                break;
                            case 2:
                                flags |= BASSFlag.BASS_SPEAKER_CENLFE;
                                break;
                            case 3:
                                flags |= BASSFlag.BASS_SPEAKER_REAR;
                                break;
                            case 4:
                                flags |= BASSFlag.BASS_SPEAKER_REAR2;
                                break;
                        }

                        // Channel 0 opens a stereo WASAPI stream; any positive Channel value opens
                        // 8 channels instead.
                        int chan = 2;
                        if (_config.Channel > 0)
                            chan = 8;

                        // The device is looked up by the config's Device index in WasapiDevices.
                        // BufferSize and UpdatePeriod are divided by 1000 to pass seconds, so 100
                        // becomes 0.1f. In this mode BufferSize feeds the handler rather than the
                        // BASS buffer config above.
                        _wasapi = new BassWasapiHandler(MixerFunction.MF.WasapiDevices[_config.Device].Device, _config.Exclusive, !_config.Exclusive, _config.OutputFrequency, chan, (float)(_config.BufferSize / 1000f), (float)(_config.UpdatePeriod / 1000f));

                        // The mixer must be the handler's source before Init, and Init is
                        // attempted only if adding it worked. After either failure a message is
                        // shown, but _wasapi stays assigned, so MixerStart will still try to start
                        // it.
                        if (!_wasapi.AddOutputSource(_mixer, BASSFlag.BASS_DEFAULT))
                        {
                            //ERROR
                            XtraMessageBox.Show(string.Format(EncodedStrings.Get(243272), _config.ToString(), Bass.BASS_ErrorGetCode()), EncodedStrings.Get(243230));
                        }
                        else if (!_wasapi.Init(false))
                        {
                            //ERROR
                            XtraMessageBox.Show(string.Format(EncodedStrings.Get(243396), _config.ToString(), Bass.BASS_ErrorGetCode()), EncodedStrings.Get(243230));
                        }
                        else
                        {
                            // ensure device unmuted and max volume
                            if (_wasapi.DeviceMute) //allways control mute state, since mute may be reset by initialization
                                _wasapi.DeviceMute = false;

                            // Volume is raised only when it is exactly 0, so a lowered but
                            // non-zero device volume is left as the user set it.
                            if (_wasapi.DeviceVolume == 0f) //only reset if it seems inadequatly low
                                _wasapi.DeviceVolume = 1f;
                        }
                    }
                    catch (Exception ex)
                    {
                        //ERROR
                        XtraMessageBox.Show(string.Format(EncodedStrings.Get(243514), _config.ToString(), Bass.BASS_ErrorGetCode(), ex.Message), EncodedStrings.Get(243230));
                    }
                }
                else if (_config.DriverModel == DriverModelType.DirectSound)
                {
                    // ensure volume not muted and max
                    if (Bass.BASS_GetVolume() == 0f)
                        Bass.BASS_SetVolume(1f);
                }
            }
        }

        /// <summary>
        /// Returns early when no mixer was created. The channel lock is held only around the start
        /// call, and the error text is captured inside it but shown after unlocking, so the message
        /// box never runs under the lock. In WASAPI mode with no handler, started stays true and
        /// nothing is reported.
        /// </summary>
        public void MixerStart()
        {
            if (_mixer == 0)
                return;

            bool started = true;
            string error = string.Empty;
            Bass.BASS_ChannelLock(_mixer, true);
            if (_config.DriverModel == DriverModelType.WASAPI)
            {
                // start WASAPI output
                if (_wasapi != null)
                {
                    started = _wasapi.Start();
                    if (!started)
                        error = Bass.BASS_ErrorGetCode().ToString();
                }
            }
            else if (_config.DriverModel == DriverModelType.DirectSound)
            {
                // The second argument restarts playback from the beginning, clearing whatever was
                // already buffered.
                started = Bass.BASS_ChannelPlay(_mixer, true);
                if (!started)
                    error = Bass.BASS_ErrorGetCode().ToString();
            }
            Bass.BASS_ChannelLock(_mixer, false);

            if (!started)
            {
                //ERROR
                XtraMessageBox.Show(string.Format(EncodedStrings.Get(243632), _config.ToString(), error), EncodedStrings.Get(243764));
            }
        }

        /// <summary>
        /// Order matters: sources come off first (backwards, since RemoveMixerSource shrinks the
        /// list), then the Modified handler is detached, the plug-ins are removed while _mixer is
        /// still valid, the handler is disposed and the stream freed. A source whose removal fails
        /// stays in the list.
        /// </summary>
        public void MixerStop()
        {
            for (int i = _mixerSource.Count - 1; i >= 0; i--)
            {
                RemoveMixerSource(_mixerSource[i]);
            }

            // A fresh delegate still detaches the earlier one, because delegates compare equal by
            // target and method.
            _config.Modified -= new EventHandler(ChangedParameters);
            _resetDSPs();

            // The handler is disposed whenever it exists, whatever the current driver model says.
            if (_config.DriverModel == DriverModelType.WASAPI || _wasapi != null)
            {
                if (_wasapi != null)
                    _wasapi.Dispose();
                _wasapi = null;
            }
            Bass.BASS_StreamFree((int)_mixer);
            _mixer = 0;
        }

        /// <summary>
        /// Runs when the config changes and rebuilds the whole output under the shared lock. For
        /// each source, the running dictionary stores true when it is paused, and positions stores
        /// its mixer position. After MixerStop has emptied _mixerSource, the sources are re-added
        /// without hitting the duplicate check. Each one gets its position and paused state back
        /// before MixerStart resumes output.
        /// </summary>
        private void ChangedParameters(object sender, EventArgs e)
        {
            lock (MixerFunction.MF.SyncRoot)
            {
                Dictionary<int, bool> running = new Dictionary<int, bool>(_mixerSource.Count);
                Dictionary<int, long> positions = new Dictionary<int, long>(_mixerSource.Count);
                foreach (int mxSource in _mixerSource)
                {
                    running.Add(mxSource, (BassMix.BASS_Mixer_ChannelIsActive(mxSource) == BASSActive.BASS_ACTIVE_PAUSED));
                    positions.Add(mxSource, BassMix.BASS_Mixer_ChannelGetPosition(mxSource));
                }

                MixerStop();
                _initMixer();
                MixerSettingSet(MixerSettings.MyMixerSetting);

                foreach (KeyValuePair<int, bool> item in running)
                {
                    // BASS_Mixer_ChannelGetPosition returns -1 on error, so only non-negative
                    // positions are written back.
                    if (positions[item.Key] >= 0)
                        Bass.BASS_ChannelSetPosition((int)item.Key, positions[item.Key]);
                    AddMixerSource(item.Key, item.Value);
                }
                MixerStart();
            }
        }

        /// <summary>
        /// 0 when no mixer exists, for example after MixerStop or a failed creation.
        /// </summary>
        public int MixerStream
        {
            get { return _mixer; }
        }

        /// <summary>
        /// Reports the BASS state of the mixer handle; with _mixer 0 BASS answers not playing, so
        /// this is false.
        /// </summary>
        public bool IsMixerPlaying
        {
            get { return Bass.BASS_ChannelIsActive(_mixer) == BASSActive.BASS_ACTIVE_PLAYING; }
        }

        /// <summary>
        /// Returns the live list itself, not a copy; editing it directly breaks its match with the
        /// mixer's real sources.
        /// </summary>
        public List<int> MixerSources
        {
            get { return _mixerSource; }
        }

        /// <summary>
        /// With a WASAPI handler, volume is the handler's own level; otherwise it is the mixer's
        /// BASS_ATTRIB_VOL. The getter keeps 1 if the attribute read fails, since vol is left
        /// unchanged. The setter clamps first: -0.2 becomes 0 and 1.5 becomes 1.
        /// </summary>
        public float Volume
        {
            get 
            {
                if (_config.DriverModel == DriverModelType.WASAPI && _wasapi != null) //WASAPI device volume is independent and handled by handler
                    return _wasapi.Volume;

                float vol = 1f;
                Bass.BASS_ChannelGetAttribute(_mixer, BASSAttribute.BASS_ATTRIB_VOL, ref vol);
                return vol;
            }
            set 
            {
                // validate range
                if (value < 0)
                    value = 0;
                else if (value > 1)
                    value = 1;

                if (_config.DriverModel == DriverModelType.WASAPI && _wasapi != null) //WASAPI device volume is independent and handled by handler
                {
                    _wasapi.Volume = value;
                    return;
                }

                Bass.BASS_ChannelSetAttribute(_mixer, BASSAttribute.BASS_ATTRIB_VOL, value);
            }
        }

        public bool AddMixerSource(int mixerSource, bool paused)
        {
            return AddMixerSource(mixerSource, paused, BASSFlag.BASS_DEFAULT);
        }

        /// <summary>
        /// Returns false for a handle already tracked or when BASSmix rejects the channel. The
        /// caller's flags are kept and combined with DOWNMIX when the global setting asks for it,
        /// and with PAUSE so the source joins without playing.
        /// </summary>
        public bool AddMixerSource(int mixerSource, bool paused, BASSFlag flags)
        {
            bool result = false;
            if (!_mixerSource.Contains(mixerSource))
            {
                if (MixerFunction.MF.Settings.AUDIO_Downmix)
                    flags |= BASSFlag.BASS_MIXER_DOWNMIX;

                if (paused)
                    flags |= BASSFlag.BASS_MIXER_PAUSE;

                if (BassMix.BASS_Mixer_StreamAddChannel(_mixer, mixerSource, flags))
                {
                    _mixerSource.Add(mixerSource);
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns false when the handle is not tracked, even if the mixer holds it, or when
        /// BASSmix fails; the list changes only on success.
        /// </summary>
        public bool RemoveMixerSource(int mixerSource)
        {
            bool result = false;
            if (_mixerSource.Contains(mixerSource))
            {
                if (BassMix.BASS_Mixer_ChannelRemove(mixerSource))
                {
                    _mixerSource.Remove(mixerSource);
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// The paused state is read before removal, since it cannot be read from the mixer
        /// afterwards. A source not in 'from' is added to 'to' unpaused. If 'to' already tracks it,
        /// nothing is added there.
        /// </summary>
        public static void MoveMixerSource(int mixerSource, OutputMixer from, OutputMixer to)
        {
            if (from == null || to == null)
                return;

            bool paused = false;
            if (from.MixerSources.Contains(mixerSource))
            {
                paused = (BassMix.BASS_Mixer_ChannelIsActive(mixerSource) == BASSActive.BASS_ACTIVE_PAUSED);
                from.RemoveMixerSource(mixerSource);
            }

            // for the case the source is not (!) in MixerSource of 'from'
            to.AddMixerSource(mixerSource, paused);
        }

        /// <summary>
        /// Walks backwards because each removal shrinks from.MixerSources. Every source keeps its
        /// paused state across the move.
        /// </summary>
        public static void MoveMixerSources(OutputMixer from, OutputMixer to)
        {
            if (from == null || to == null)
                return;

            for (int i = from.MixerSources.Count - 1; i >= 0; i--)
            {
                int mixerSource = from.MixerSources[i];
                bool paused = (BassMix.BASS_Mixer_ChannelIsActive(mixerSource) == BASSActive.BASS_ACTIVE_PAUSED);
                from.RemoveMixerSource(mixerSource);
                to.AddMixerSource(mixerSource, paused);
            }
        }
        public bool IsMixerSource(int mixerSource)
        {
            return _mixerSource.Contains(mixerSource);
        }

        /// <summary>
        /// Clears both plug-in slots; MixerStop calls this before freeing the stream the DSPs sit
        /// on.
        /// </summary>
        private void _resetDSPs()
        {
            DSP1Remove();
            DSP2Remove();
        }

        /// <summary>
        /// A null setting is ignored. A loaded plug-in is always removed and reloaded. With none
        /// loaded, loading happens only when the stored file differs from the setting's. Values are
        /// written while the plug-in is bypassed, so audio passes unprocessed until all are set.
        /// Order: chunk, then names and params for each program, then the selected program, and
        /// last the current params.
        /// </summary>
        public void MixerSettingSet(MixerSetting setting)
        {
            if (setting == null)
                return;

            // ----- DSP 1 -----
            if (_dsp1 != 0 || !_dsp1File.Equals(setting._dsp1File))
            {
                DSP1Remove();
                // Must be set before DSP1Set, which loads the plug-in from _dsp1File; DSP1Remove
                // has just cleared it.
                _dsp1File = setting._dsp1File;
                DSP1Set(setting._dsp1Program);
            }

            // set DSP1 parameters
            if (_dsp1 != 0)
            {
                BassVst.BASS_VST_SetBypass(this._dsp1, true);

                try
                {
                    // chunk values
                    if (setting._dsp1ParamChunk != null && setting._dsp1ParamChunk.Length > 0)
                        BassVst.BASS_VST_SetChunk(this._dsp1, false, setting._dsp1ParamChunk);

                    // program names/chunks
                    int progCount = setting._dsp1ProgramNames.Count;
                    // The loop count comes from the stored names, and the program params are read
                    // with the same index n. A failure for one program is caught inside the loop,
                    // so the rest are still written.
                    if (progCount > 0)
                    {
                        // set program names first
                        for (int n = 0; n < progCount; n++)
                        {
                            try
                            {
                                if (!string.IsNullOrEmpty(setting._dsp1ProgramNames[n]))
                                    BassVst.BASS_VST_SetProgramName(this._dsp1, n, setting._dsp1ProgramNames[n]);

                                // program chunks
                                float[] chunk = setting._dsp1ProgramParams[n];
                                if (chunk != null && chunk.Length > 0)
                                    BassVst.BASS_VST_SetProgramParam(this._dsp1, n, chunk);
                            }
                            catch { } // seem possible for some plug-ins?
                        }
                    }
                }
                catch
                {
                } // some plug-ins are not too tolerant about const-arrays (i.e. just assigning an empty array), so try to catch these cases...

                // ...order is important, first set program (if any)...
                if (setting._dsp1Program >= 0 && BassVst.BASS_VST_SetProgram(this._dsp1, setting._dsp1Program))
                {
                    // ...then program parameters, if any and program is set (!)
                    for (int p = 0; p < setting._dsp1Params.Count; p++)
                    {
                        // Index p is the plug-in's parameter index, matching the order
                        // MixerSettingGet read them in.
                        BassVst.BASS_VST_SetParam(this._dsp1, p, setting._dsp1Params[p]);
                    }
                }
                // Bypass is lifted even after a caught exception above, so the plug-in never stays
                // bypassed.
                BassVst.BASS_VST_SetBypass(this._dsp1, false);
            }

            // ----- DSP 2 -----
            if (_dsp2 != 0 || !_dsp2File.Equals(setting._dsp2File))
            {
                // Same steps as the DSP 1 block on the second handle and fields; it runs
                // regardless of how DSP 1 fared.
                DSP2Remove();
                _dsp2File = setting._dsp2File;
                DSP2Set(setting._dsp2Program);
            }

            // set DSP2 parameters
            if (_dsp2 != 0)
            {
                BassVst.BASS_VST_SetBypass(this._dsp2, true);
                try
                {
                    // chunks
                    if (setting._dsp2ParamChunk != null && setting._dsp2ParamChunk.Length > 0)
                        BassVst.BASS_VST_SetChunk(this._dsp2, false, setting._dsp2ParamChunk);

                    // program names/chunks
                    int progCount = setting._dsp2ProgramNames.Count;
                    if (progCount > 0)
                    {
                        // set program names first
                        for (int n = 0; n < progCount; n++)
                        {
                            try
                            {
                                if (!string.IsNullOrEmpty(setting._dsp2ProgramNames[n]))
                                    BassVst.BASS_VST_SetProgramName(this._dsp2, n, setting._dsp2ProgramNames[n]);

                                // program chunks
                                float[] chunk = setting._dsp2ProgramParams[n];
                                if (chunk != null && chunk.Length > 0)
                                    BassVst.BASS_VST_SetProgramParam(this._dsp2, n, chunk);
                            }
                            catch { } // seem possible for some plug-ins?
                        }
                    }
                }
                catch
                {
                } // some plug-ins are not too tolerant about const-arrays (i.e. just assigning an empty array), so try to catch these cases...

                // ...order is important, first set program (if any)...
                if (setting._dsp2Program >= 0 && BassVst.BASS_VST_SetProgram(this._dsp2, setting._dsp2Program))
                {
                    // ...then program parameters, if any and program is set (!)
                    for (int p = 0; p < setting._dsp2Params.Count; p++)
                    {
                        BassVst.BASS_VST_SetParam(this._dsp2, p, setting._dsp2Params[p]);
                    }
                }
                // As for DSP 1, bypass is cleared whatever happened above.
                BassVst.BASS_VST_SetBypass(this._dsp2, false);
            }
        }

        /// <summary>
        /// Snapshots both plug-ins into the setting so MixerSettingSet can restore them later.
        /// Lists and chunks are cleared first so nothing stale stays. Each slot stores its file,
        /// current program, every parameter value, the state chunk, the params of each program
        /// keyed by index, and the program names. An empty slot stores an empty file and program
        /// -1, which MixerSettingSet's checks then skip.
        /// </summary>
        public void MixerSettingGet(MixerSetting setting)
        {
            // store DSP1 configuration
            setting._dsp1Params.Clear();
            setting._dsp1ParamChunk = null;
            setting._dsp1ProgramParams.Clear();
            setting._dsp1ProgramNames.Clear();
            if (this._dsp1 != 0)
            {
                setting._dsp1File = this._dsp1File;
                setting._dsp1Program = BassVst.BASS_VST_GetProgram(this._dsp1);
                int paramCount = BassVst.BASS_VST_GetParamCount(this._dsp1);
                for (int n = 0; n < paramCount; n++)
                    setting._dsp1Params.Add(BassVst.BASS_VST_GetParam(this._dsp1, n));
                // Read with the same false flag that MixerSettingSet passes to BASS_VST_SetChunk,
                // so the restore matches.
                setting._dsp1ParamChunk = BassVst.BASS_VST_GetChunk(this._dsp1, false);

                // program names/chunks
                int progCount = BassVst.BASS_VST_GetProgramCount(this._dsp1);
                if (progCount > 0)
                {
                    for (int n = 0; n < progCount; n++)
                    {
                        // program chunks
                        setting._dsp1ProgramParams.Add(n, BassVst.BASS_VST_GetProgramParam(this._dsp1, n));
                    }

                    string[] names = BassVst.BASS_VST_GetProgramNames(this._dsp1);
                    // Names are stored only when returned; with none, MixerSettingSet's name count
                    // is 0 and these program params are not written back.
                    if (names != null && names.Length > 0)
                        setting._dsp1ProgramNames.AddRange(names);
                }
            }
            else // DSP id NOT configured
            {
                setting._dsp1File = string.Empty;
                setting._dsp1Program = -1;
            }

            // store DSP2 configuration
            setting._dsp2Params.Clear();
            setting._dsp2ParamChunk = null;
            setting._dsp2ProgramParams.Clear();
            setting._dsp2ProgramNames.Clear();
            if (this._dsp2 != 0)
            {
                setting._dsp2File = this._dsp2File;
                setting._dsp2Program = BassVst.BASS_VST_GetProgram(this._dsp2);
                int paramCount = BassVst.BASS_VST_GetParamCount(this._dsp2);
                for (int n = 0; n < paramCount; n++)
                    setting._dsp2Params.Add(BassVst.BASS_VST_GetParam(this._dsp2, n));
                setting._dsp2ParamChunk = BassVst.BASS_VST_GetChunk(this._dsp2, false);

                // program names/chunks
                int progCount = BassVst.BASS_VST_GetProgramCount(this._dsp2);
                if (progCount > 0)
                {
                    for (int n = 0; n < progCount; n++)
                    {
                        // program chunks
                        setting._dsp2ProgramParams.Add(n, BassVst.BASS_VST_GetProgramParam(this._dsp2, n));
                    }

                    string[] names = BassVst.BASS_VST_GetProgramNames(this._dsp2);
                    if (names != null && names.Length > 0)
                        setting._dsp2ProgramNames.AddRange(names);
                }
            }
            else // DSP id NOT configured
            {
                setting._dsp2File = string.Empty;
                setting._dsp2Program = -1;
            }
        }

        /// <summary>
        /// Returns false for an empty file or when no VST info is found. Otherwise the plug-in is
        /// attached to the mixer at _fxDSP1Prio. It returns true only when the handle is non-zero
        /// and its info was read into info. A non-zero handle is kept in _dsp1 even when reading
        /// the info fails.
        /// </summary>
        public bool DSP1Set(int prog)
        {
            // load VST plug-in
            if (string.IsNullOrEmpty(_dsp1File))
                return false;

            BASS_VST_INFO info = MixerFunction.MF.GetVstInfo(_dsp1File);
            if (info == null)
                return false;

            _dsp1 = BassVst.BASS_VST_ChannelSetDSP(this._mixer, this._dsp1File, BASSVSTDsp.BASS_VST_DEFAULT, (_fxDSP1Prio));
            return (_dsp1 != 0 && BassVst.BASS_VST_GetInfo(this._dsp1, info));
        }

        /// <summary>
        /// Handle and file are cleared only when BASS removes the DSP; on failure both remain. An
        /// open editor is closed and disposed because it belongs to the removed plug-in.
        /// </summary>
        public void DSP1Remove()
        {
            if (_dsp1 == 0)
                return;

            if (BassVst.BASS_VST_ChannelRemoveDSP(_mixer, _dsp1))
            {
                _dsp1 = 0;
                _dsp1File = string.Empty;

                if (_vst1Editor != null && !_vst1Editor.IsDisposed)
                {
                    _vst1Editor.Close();
                    _vst1Editor.Dispose();
                    _vst1Editor = null;
                }
            }
        }

        /// <summary>
        /// Mirrors DSP1Set for the second slot, using _dsp2File and _fxDSP2Prio.
        /// </summary>
        public bool DSP2Set(int prog)
        {
            // load VST plug-in
            if (string.IsNullOrEmpty(_dsp2File))
                return false;

            BASS_VST_INFO info = MixerFunction.MF.GetVstInfo(_dsp2File);
            if (info == null)
                return false;

            _dsp2 = BassVst.BASS_VST_ChannelSetDSP(this._mixer, this._dsp2File, BASSVSTDsp.BASS_VST_DEFAULT, (_fxDSP2Prio));
            return (_dsp2 != 0 && BassVst.BASS_VST_GetInfo(this._dsp2, info));
        }

        /// <summary>
        /// Mirrors DSP1Remove for the second slot and its editor.
        /// </summary>
        public void DSP2Remove()
        {
            if (_dsp2 == 0)
                return;

            if (BassVst.BASS_VST_ChannelRemoveDSP(this._mixer, this._dsp2))
            {
                _dsp2 = 0;
                _dsp2File = string.Empty;

                if (_vst2Editor != null && !_vst2Editor.IsDisposed)
                {
                    _vst2Editor.Close();
                    _vst2Editor.Dispose();
                    _vst2Editor = null;
                }
            }
        }
    }
}
