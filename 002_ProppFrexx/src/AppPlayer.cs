using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Un4seen.Bass;
using Un4seen.Bass.AddOn.Fx;
using Un4seen.Bass.AddOn.Mix;
using Un4seen.Bass.Misc;

namespace ProppFrexx
{
    /// <summary>
    /// Represents the direct player for the MONITOR channel.
    /// </summary>
    public class DirectPlayer: IDisposable
    {
        /// <summary>
        /// Sample rate used for source streams.
        /// </summary>
        private const int PLAYOUT_SAMPLE_RATE = 44100;
        /// <summary>
        /// Input stream handle.
        /// </summary>
        private int input_stream;
        /// <summary>
        /// Mixer source handle.
        /// </summary>
        private int chan;
        /// <summary>
        /// Soundbed stream handle.
        /// </summary>
        private int chan_soundbed = 0;
        /// <summary>
        /// Track end callback handler.
        /// </summary>
        private SYNCPROC efxEndProc;
        /// <summary>
        /// FX handle for fade-in envelope.
        /// </summary>
        private int ufxFadeIn;
        /// <summary>
        /// FX handle for fade-out envelope.
        /// </summary>
        private int ufxFadeOut;
        /// <summary>
        /// FX handle for volume control & RG.
        /// </summary>
        private int ufxVolume;
        /// <summary>
        /// Parameters for the volume control & RG FX.
        /// </summary>
        private BASS_BFX_VOLUME bfxVolume;
        /// <summary>
        /// The player is disposed?
        /// </summary>
        private bool disposed = false;
        /// <summary>
        /// Should the volume curve be applied?
        /// </summary>
        private bool ExecuteFX = false;
        private OutputMixer outputMixer = null;
        /// <summary>
        /// Can stay set while input_stream is zero: Stop(false) frees the stream but keeps the
        /// track for a later Start.
        /// </summary>
        private MediaEntry track = null;
        private bool looping = false;
        /// <summary>
        /// The player volume, independent from replaygain.
        /// </summary>
        private float player_volume = 1.0f;
        /// <summary>
        /// Represents the panning setting.
        /// </summary>
        private float player_pan = 0;
        /// <summary>
        /// Track length in bytes.
        /// </summary>
        private long trackLength = 1;
        /// <summary>
        /// Track length in seconds.
        /// </summary>
        private double trackLengthSecs = 0;
        /// <summary>
        /// Cue-In Position
        /// </summary>
        private long cueInPos = -1;
        /// <summary>
        /// Cue-Out Position
        /// </summary>
        private long cueOutPos = long.MaxValue;
        /// <summary>
        /// The start time for effective playtime calculation
        /// </summary>
        private DateTime effectiveStartTimestamp = DateTime.MinValue;
        /// <summary>
        /// The end time for effective playtime calculation
        /// </summary>
        private DateTime effectiveEndTimestamp = DateTime.MaxValue;
        /// <summary>
        /// The replay gain factor for the current track;
        /// </summary>
        private float replaygain_factor = 1;
        /// <summary>
        /// The current Cue event ID;
        /// </summary>
        private int CurrentCueEventID = 0;
        /// <summary>
        /// Dictionary of active sync events.
        /// </summary>
        private Dictionary<int, SyncEvent> dSyncEvents = new Dictionary<int, SyncEvent>();

        /// <summary>
        /// Initializes a new instance of the new music mixer.
        /// </summary>
        /// <exception cref="System.ObjectDisposedException">Gets thrown when the player is accessed although it has been disposed.</exception>
        public DirectPlayer(OutputMixer output)
        {
            // The sentinels match ResetTrackData: cue-in -1 and cue-out long.MaxValue mean unset,
            // and length 1 keeps EffectiveTrackLength from being zero.
            bfxVolume = new BASS_BFX_VOLUME();

            player_volume = 1.0f;
            trackLength = 1;
            cueInPos = -1;
            cueOutPos = long.MaxValue;
            effectiveStartTimestamp = DateTime.MinValue;
            effectiveEndTimestamp = DateTime.MaxValue;
            replaygain_factor = 1;
            CurrentCueEventID = 0;

            outputMixer = output;
            player_volume = 1.0f;
            // Kept in a field so the delegate stays reachable while BASS holds it as a callback; a
            // collected delegate would fail on the next sync.
            efxEndProc = new SYNCPROC(HandleBassEvent);
        }

        ~DirectPlayer()
        {
            // The finalizer takes the same path: it stops the player and frees its streams.
            Dispose(false);
        }

        /// <summary>
        /// Disposes the player.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the player.
        /// </summary>
        /// <param name="manual_call">Was Dispose() called manually?</param>
        private void Dispose(bool manual_call)
        {
            // A repeated Dispose call does nothing.
            if (!disposed)
            {
                Stop(true);
                disposed = true;
            }
        }

        /// <summary>
        /// Gets or sets a boolen indicating whether the volume curve should be applied.
        /// </summary>
        public bool UseVolumeCurve
        {
            get
            {
                return ExecuteFX;
            }
            set
            {
                ExecuteFX = value;
                // On applies both envelopes at once and off removes them; on is still skipped for
                // embedded or fade-suppressed tracks.
                if(ExecuteFX)
                {
                    ApplyVolumeCurve(true, true);
                }
                else
                {
                    RemoveVolumeCurve();
                }
            }
        }

        /// <summary>
        /// Gets or sets the used OutputMixer.
        /// </summary>
        public OutputMixer Output
        {
            get { return outputMixer; }
            set
            {
                // Null and the current mixer are ignored, so the player cannot be detached from a
                // mixer this way.
                if (value == outputMixer || value == null)
                    return;
                // A loaded channel is moved to the new mixer before the field changes, so Stop
                // later removes it from the right one.
                if (chan != 0)
                    OutputMixer.MoveMixerSource(chan, outputMixer, value);
                outputMixer = value;
            }
        }

        /// <summary>
        /// Gets or sets the currently playing track.
        /// </summary>
        public MediaEntry Track
        {
            get { return track; }
            set
            {
                // Set even for null; Stop then resets both timestamps.
                effectiveStartTimestamp = DateTime.Now;
                effectiveEndTimestamp = DateTime.MaxValue;

                // Null ejects: stops and clears track, length and cue data.
                if(value == null)
                {
                    Stop(true);
                    return;
                }


                // The previous source is freed before loading; Stop(true) also clears the track.
                if (HasSource)
                    Stop(true);


                // An entry that is neither audio nor embedded is never assigned.
                if (value.IsAudioFile || value.IsEmbeddedType)
                {
                    track = value;
                    Start(false);
                }
            }
        }

        /// <summary>
        /// Gets the source stream for the main channel.
        /// </summary>
        public int SourceStream
        {
            get
            {
                return input_stream;
            }
        }

        /// <summary>
        /// Gets the source stream for the MONITOR channel.
        /// </summary>
        public int MixerSourceStream
        {
            get
            {
                return chan;
            }
        }

        /// <summary>
        /// Gets or sets a boolean indicating whether the music player should loop the current track.
        /// </summary>
        public bool Loop
        {
            get
            {
                return looping;
            }
            set
            {
                looping = value;
            }
        }

        /// <summary>
        /// Gets or sets the volume 
        /// </summary>
        /// <exception cref="System.ObjectDisposedException">Gets thrown when the player is accessed although it has been disposed.</exception>
        public float Volume
        {
            get
            {
                return player_volume;
            }
            set
            {
                // Out-of-range values are ignored, not clamped.
                if (value < 0.0f || value > 1.0f)
                    return;

                player_volume = value;
                // Catches -0f, which passes the range check: 1/-0 is negative infinity, so it is
                // stored as +0.
                if (player_volume < 0f || player_volume == 0f && 1f / (double)player_volume < 0f)
                    player_volume = 0f;

                if(chan != 0)
                    Bass.BASS_ChannelSlideAttribute(chan, BASSAttribute.BASS_ATTRIB_VOL, player_volume, 0);
                
            }
        }

        /// <summary>
        /// Gets or sets the pan setting.
        /// </summary>
        /// <exception cref="System.ObjectDisposedException">Gets thrown when the player is accessed although it has been disposed.</exception>
        public float Pan
        {
            get
            {
                return player_pan;
            }
            set
            {
                // Range is -1 (left) to 1 (right); values outside are ignored.
                if (value < -1 || value > 1)
                    return;

                player_pan = value;

                if(chan != 0)
                    Bass.BASS_ChannelSetAttribute(chan, BASSAttribute.BASS_ATTRIB_PAN, player_pan);
            }
        }

        /// <summary>
        /// Gets the calculated gain of the currently playing track.
        /// </summary>
        public float Gain
        {
            get
            {
                if(track != null)
                    return track.Gain;
                return 1.0f;
            }
        }

        /// <summary>
        /// Gets a boolean indicating wheter the track has embedded replaygain.
        /// </summary>
        public bool TrackHasReplayGain
        {
            // A track gain below -60 counts as no replay gain; a negative peak counts as no peak.
            get { return track != null && track.TAGs != null && track.TAGs.replaygain_track_gain >= -60; }   
        }

        /// <summary>
        /// Gets a boolean indicating whether the track has embedded replaygain peak values.
        /// </summary>
        public bool TrackHasReplayGainPeak
        {
            get { return track != null && track.TAGs != null && track.TAGs.replaygain_track_peak >= 0; }
        }

        /// <summary>
        /// Gets the track length.
        /// </summary>
        public long TrackLength
        {
            get
            {
                return trackLength;
            }
        }

        /// <summary>
        /// Gets the track length in seconds.
        /// </summary>
        /// <exception cref="System.ObjectDisposedException">Gets thrown when the player is accessed although it has been disposed.</exception>
        public double TrackLengthSeconds
        {
            get
            {
                return trackLengthSecs;
            }
        }

        /// <summary>
        /// Gets the track length in TimeSpan format.
        /// </summary>
        public TimeSpan TrackLengthTimeSpan
        {
            get
            {
                return TimeSpan.FromSeconds(trackLengthSecs);    
            }
        }

        /// <summary>
        /// Gets or sets the current track position.
        /// </summary>
        /// <exception cref="System.ObjectDisposedException">Gets thrown when the player is accessed although it has been disposed.</exception>
        public long TrackPosition
        {
            get
            {
                long lPos = BassMix.BASS_Mixer_ChannelGetPosition(chan);
                return lPos;
            }
            set
            {
                // When the mixer cannot seek and the target lies ahead, the bytes in between are
                // read and discarded: at 100,000 aiming for 276,400, 176,400 bytes are pulled. A
                // failed backward seek is left as it is.
                if(!BassMix.BASS_Mixer_ChannelSetPosition(chan, value))
                {
                    int nMixer = BassMix.BASS_Mixer_ChannelGetMixer(chan);
                    long lCurrentPos = TrackPosition;
                    if(nMixer != 0 && value > lCurrentPos)
                    {
                        int nSize = (int)(value - lCurrentPos);
                        if(nSize > 0)
                        {
                            byte[] buffer = new byte[nSize];
                            Bass.BASS_ChannelGetData(chan, buffer, nSize);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the track position in seconds.
        /// </summary>
        /// <exception cref="System.ObjectDisposedException">Gets thrown when the player is accessed although it has been disposed.</exception>
        public double TrackPositionSeconds
        {
            get
            {
                double lPos = Bass.BASS_ChannelBytes2Seconds(chan, TrackPosition);
                return lPos;
            }
        }

        /// <summary>
        /// Gets the effective track length (Cue-Out position minus Cue-In posision)
        /// </summary>
        public long EffectiveTrackLength
        {
            get { return CueOutPosition - CueInPosition; }   
        }

        /// <summary>
        /// Gets the position inside track in a relative way (0.0 to 1.0, based on total track length)
        /// </summary>
        public double RelativeTrackPosition
        {
            // Cue-in 100,000, cue-out 1,100,000 and position 350,000 give 0.25. Before cue-in the
            // value is negative.
            get { return (double)(TrackPosition - CueInPosition)/(double)EffectiveTrackLength; }
        }

        /// <summary>
        /// Gets the remaining time in seconds till the Cue-Out hits.
        /// </summary>
        public double RemainingTime
        {
            // Converts with input_stream, which is the same handle as chan once started.
            get { return Bass.BASS_ChannelBytes2Seconds(input_stream, CueOutPosition - TrackPosition); }
        }

        /// <summary>
        /// Gets a boolean indicating whether a source is available.
        /// </summary>
        public bool HasSource
        {
            get
            {
                // A URL track counts as a source without a stream: URL streams are opened only by
                // a direct start and freed on pause.
                return input_stream != 0 || (track != null && track.IsURL);
            }
        }

        /// <summary>
        /// Gets a boolean indicating whether the track is playing or paused.
        /// </summary>
        public bool IsPlayingPaused
        {
            get
            {
                // No channel counts as paused, so Stop skips the fade-out.
                if (chan == 0)
                    return true;
                return BassMix.BASS_Mixer_ChannelIsActive(chan) == BASSActive.BASS_ACTIVE_PAUSED;
            }
        }

        /// <summary>
        /// Cue-In Position (in Bytes), the position where playback has to be started/continued after reaching the Cue-Out Position (or the end of track).
        /// </summary>
        public long CueInPosition
        {
            get
            {
                // -1 is the unset marker; callers see 0.
                if (cueInPos == -1)
                    return 0;
                return cueInPos;
            }
        }

        /// <summary>
        /// Gets a boolean indicating whether the CueInPosition is set.
        /// </summary>
        public bool IsCueInPositionSet
        {
            get
            {
                return cueInPos != -1;
            }
        }

        /// <summary>
        /// Cue-Out Position (in Bytes), the position where the player should stop playback.
        /// </summary>
        public long CueOutPosition
        {
            get
            {
                // long.MaxValue is the unset marker; callers see the track length.
                if (cueOutPos == long.MaxValue)
                    return TrackLength;
                return cueOutPos;
            }
        }

        /// <summary>
        /// Gets a boolean indicating whether the CueOutPosition is set.
        /// </summary>
        public bool IsCueOutPositionSet
        {
            get
            {
                return cueOutPos != long.MaxValue;
            }
        }

        /// <summary>
        /// Gets or sets the effective playtime (from TrackStartREALTIME to now) 
        /// [!] NOTE: The property ShouldSerialize*() is required so the PropertyGrid will NOT seralize a read-only property.
        /// [!] WARNING: Do not change the property name!
        /// </summary>
        /// <exception cref="System.ObjectDisposedException">Gets thrown when the player is accessed although it has been disposed.</exception>
        [System.ComponentModel.Browsable(false)]
        public TimeSpan EffectivePlaytime
        {
            get
            {
                // Measured from the moment Play last started; before that the end timestamp is
                // MaxValue and the negative span is clamped to zero.
                TimeSpan ts = DateTime.Now - effectiveEndTimestamp;

                if (ts < TimeSpan.Zero)
                    return TimeSpan.Zero;

                return ts;
            }
        }

        /// <summary>
        /// Only Usded for internal debug purposes [!]
        /// </summary>
        /// <returns>false</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private bool ShouldSerializeEffectivePlaytime()
        {
            return false;
        }

        /// <summary>
        /// Use this method if any settings have changed (e.g. from DPLAYER to SEQ), required to reload changed plugins
        /// </summary>
        public void UpdateConfig()
        {
            // Re-reads the replay gain factor and reapplies the gain.
            ResetFX(true);
        }



        /// <summary>
        /// Starts the current track.
        /// </summary>
        public void MONStart(bool directStart)
        {
            if (track == null)
                return;

            Start(directStart);
        }

        /// <summary>
        /// Stops the current track.
        /// </summary>
        public void MONStop(bool eject)
        {
            if (!HasSource && !eject)
                return;

            Stop(eject);
        }

        /// <summary>
        /// Starts/resumes playback.
        /// </summary>
        public void MONPlay()
        {
            if (!HasSource)
                return;

            Play();
        }

        /// <summary>
        /// Pauses the playback.
        /// </summary>
        /// <param name="rewind">Should we reset the playback position to 0?</param>
        public void MONPause(bool rewind)
        {
            if (!HasSource)
                return;

            Pause(rewind);
        }

        /// <summary>
        /// Fades out the current playback position.
        /// </summary>
        /// <param name="rewind">Should we reset the playback position to 0?</param>
        /// <param name="fadeOutLength">The fade out length in ms.</param>
        public void MONFadeOut(bool rewind, int fadeOutLength)
        {
            if (!HasSource)
                return;

            FadeOut(rewind, fadeOutLength);
        }

        /// <summary>
        /// Fast forwards 10 secs.
        /// </summary>
        public void MONFastFwd()
        {
            if (!HasSource)
                return;

            // 10 s in bytes depends on the format: at 44100 Hz 16-bit stereo it is 1,764,000
            // bytes.
            long pBytePos = Bass.BASS_ChannelGetPosition(chan) + Bass.BASS_ChannelSeconds2Bytes(chan, 10);

            // A jump at or past the end is dropped, not clamped; rewinding below the start clamps
            // to 0.
            if (pBytePos < trackLength)
                TrackPosition = pBytePos;
        }

        /// <summary>
        /// Fast rewinds 10 secs.
        /// </summary>
        public void MONFastRwd()
        {
            if (!HasSource)
                return;

            long pBytePos = Bass.BASS_ChannelGetPosition(chan) - Bass.BASS_ChannelSeconds2Bytes(chan, 10);

            if (pBytePos < 0)
                pBytePos = 0;

            TrackPosition = pBytePos;
        }



        private void Start(bool directStart)
        {
            bool bStarted = false;
            if(track != null && Output != null)
            {

                // A local file is opened only when no stream is loaded; a URL is reopened on every
                // direct start. Otherwise the loaded stream is just played or paused below.
                if ((input_stream == 0 && !track.IsURL) || (directStart && track.IsURL))
                {
                    //Load track
                    if (input_stream != 0)
                        Stop(false);

                    if (track.IsAudioFile)
                    {
                        input_stream = PlayerHelper.CreateSourceStream(track.Filename, true, PLAYOUT_SAMPLE_RATE);

                        // Get track length
                        if (track.IsURL)
                        {
                            // An unknown duration gives length -1, which also keeps the volume
                            // curve and the URL cue-out off.
                            if(track.Duration > TimeSpan.Zero)
                                trackLength = Bass.BASS_ChannelSeconds2Bytes(input_stream, track.Duration.TotalSeconds);
                            else
                                trackLength = -1;
                        }
                        else
                        {
                            trackLength = Bass.BASS_ChannelGetLength(input_stream);
                        }
                    }
                    else if (track.IsEmbeddedPlaylist)
                    {
                        int nItemCount = 0;
                        string firstTitle = string.Empty;
                        long cueIn = 0;
                        // Embedded playlists use the output mixer's frequency and return length,
                        // item count, first title and cue-in through the ref arguments; the
                        // track's metadata is then overwritten from them.
                        input_stream = PlayerHelper.CreateEmbeddedPlaylistStream(track.Filename, outputMixer.yau.OutputFrequency, track.UseHookCuePoints, true, true, track.ShouldRecalcACDP, ref trackLength, ref nItemCount, ref firstTitle, ref cueIn);
                        track.Duration = TimeSpan.FromSeconds(Bass.BASS_ChannelBytes2Seconds(input_stream, trackLength));
                        track.Title = firstTitle;
                        track.Artist = string.Format(AO.ON.bbQ(100424), nItemCount);
                        track.Album = AO.ON.bbQ(100448);
                    }

                    trackLengthSecs = Bass.BASS_ChannelBytes2Seconds(input_stream, trackLength);

                    // Creation failed: the player is cleaned up but the track stays assigned.
                    if (input_stream == 0)
                    {
                        Stop(false);
                        return;
                    }


                    // Configure and add track to output mixer
                    chan = input_stream;
                    bStarted = true;
                    // If the mixer rejects the stream it is freed and nothing plays.
                    if (!Output.AddMixerSource(chan, true))
                    {
                        Stop(false);
                        return;
                    }

                    // Priority 500 puts this volume/replay-gain FX ahead of the fade-in (1) and
                    // fade-out (0) envelopes, since BASS applies higher priorities first.
                    ufxVolume = Bass.BASS_ChannelSetFX(chan, BASSFXType.BASS_FX_BFX_VOLUME, 500);
                    // Must follow the FX creation: UpdateGain does nothing while ufxVolume is
                    // zero.
                    AssignTrackData();
                    

                    // Soundbed handling
                    EventEntry ev = track.GetEventEntry(-5.0);
                    if(ev != null && ev.EventType == TrackEventType.SoundBed && ev.Data is EventEntrySoundbed)
                    {
                        EventEntrySoundbed soundbedEvent = (EventEntrySoundbed) ev.Data;


                        if (!string.IsNullOrEmpty(soundbedEvent.Filename))
                        {
                            chan_soundbed = PlayerHelper.CreateSourceStream(soundbedEvent.Filename, false, PLAYOUT_SAMPLE_RATE);
                            if (chan_soundbed != 0)
                            {
                                // The soundbed loops so it lasts as long as the track; a gain of 1
                                // or more leaves its volume untouched.
                                Bass.BASS_ChannelFlags(chan_soundbed, BASSFlag.BASS_SAMPLE_LOOP, BASSFlag.BASS_SAMPLE_LOOP);
                                if (soundbedEvent.Gain < 1.0f)
                                    Bass.BASS_ChannelSetAttribute(chan_soundbed, BASSAttribute.BASS_ATTRIB_VOL, soundbedEvent.Gain);
                                Output.AddMixerSource(chan_soundbed, true);
                            }
                        }
                    }
                }
            }

            // A direct start plays; a newly loaded embedded track is paused in place; everything
            // else is paused and rewound to cue-in.
            if (directStart)
                Play();
            else if ((track != null && track.IsEmbeddedType) && bStarted)
                Pause(false);
            else
                Pause(true);
        }

        private void ResetFX(bool refreshGain)
        {
            replaygain_factor = PlayerHelper.GetReplayGainFactor(track);
            if(refreshGain)
                UpdateGain(Gain);
        }

        public void UpdateGain(float gain)
        {
            if (ufxVolume == 0)
                return;
            bfxVolume.lChannel = BASSFXChan.BASS_BFX_CHANNONE;
            // The applied level is gain times replay-gain factor: 0.8 and 0.5 give 0.4.
            bfxVolume.fVolume = gain * replaygain_factor;
            Bass.BASS_FXSetParameters(ufxVolume, bfxVolume);
        }

        public void AssignTrackData()
        {
            // Needs both a track and a live channel.
            if (track == null || chan == 0)
                return;

            ResetFX(false);
            UpdateGain(Gain);

            // Remove all existing sync events
            try
            {
                foreach (SyncEvent se in dSyncEvents.Values.ToArray())
                {
                    RemoveBassSync(se);
                }
            }
            catch { }
            dSyncEvents.Clear();
            // Position event IDs restart at 1 for each track.
            CurrentCueEventID = 0;

            CuePoint cp;

            // With hook cue points, a missing named cue point falls back to a default CuePoint.
            if (track.UseHookCuePoints)
            {
                cp = track.GetCuePoint(AO.ON.bbQ(12144));
                if (cp == null)
                    cp = new CuePoint();
            }
            else
            {
                cp = track.GetCuePoint(string.Empty);
            }

            // Set Cue-Out position
            if (cp.CueOut != double.MaxValue)
            {
                cueOutPos = Bass.BASS_ChannelSeconds2Bytes(chan, cp.CueOut);
                SyncEvent se = new SyncEvent(cueOutPos, SyncEventType.CueOut, null);
                SetSyncEvent(se);
            }
            else if (track.IsURL && trackLength > 0)
            {
                // A URL with a known length gets its cue-out at that length.
                cueOutPos = trackLength;
                SyncEvent se = new SyncEvent(cueOutPos, SyncEventType.CueOut, null);
                SetSyncEvent(se);
            }
            else
            {
                // Unset: CueOutPosition then reports the track length.
                cueOutPos = long.MaxValue;
            }

            // Set track end event
            SetSyncEvent(new SyncEvent(-1, SyncEventType.TrackEnd, null));

            // Set other events
            int nEntryCount = track.GetEventEntryCount();
            for (int i = 0; i < nEntryCount; i++)
            {
                EventEntry entry = track.GetEventEntry(i);
                // Entries with a negative position are not placed.
                if (entry == null || entry.Position < 0)
                    continue;
                SyncEvent se = new SyncEvent(Bass.BASS_ChannelSeconds2Bytes(chan, entry.Position), PlayerHelper.TrackEventType2SyncEventType(entry.EventType), entry.Data);
                int nID = SetSyncEvent(se);
            }

            // Set Cue-In position
            if (cp.CueIn != -1)
                cueInPos = Bass.BASS_ChannelSeconds2Bytes(chan, cp.CueIn);
            else
                cueInPos = -1;

            // Enable volume curve if needed
            ApplyVolumeCurve(true, true);

            // Just in case the position got reset in the meantime
            if (IsPlayingPaused)
                TrackPosition = CueInPosition;
        }

        
        private void Stop(bool resetAll)
        {
            //Cleanup
            if(!IsPlayingPaused)
            {
                // A 30 ms fade to silence, then a 32 ms wait so it has ended before the pause,
                // avoiding an abrupt cut. Play restores the volume.
                Bass.BASS_ChannelSlideAttribute(chan, BASSAttribute.BASS_ATTRIB_VOL, 0, 30);
                Thread.Sleep(32);
                BassMix.BASS_Mixer_ChannelPause(chan);
            }

            // Remove sync events
            try
            {
                foreach (SyncEvent se in dSyncEvents.Values.ToArray())
                {
                    RemoveBassSync(se);
                }
            }
            catch { }
            dSyncEvents.Clear();
            CurrentCueEventID = 0;

            // Remove soundbed stream
            if (chan_soundbed != 0)
            {
                // The soundbed is removed from the mixer before it is freed.
                if (Output != null)
                    Output.RemoveMixerSource(chan_soundbed);
                PlayerHelper.FreeStream(chan_soundbed);
                chan_soundbed = 0;
            }

            // Remove track from output mixer
            if (Output != null)
                Output.RemoveMixerSource(chan);


            // Remove volume curve if needed
            RemoveVolumeCurve();

            // Remove BFX
            try { Bass.BASS_ChannelRemoveFX(chan, ufxVolume); }
            catch { }
            ufxVolume = 0;

            // Remove track
            PlayerHelper.FreeStream(input_stream);
            // Cleared only after the FX removals above, which still need the handle.
            input_stream = 0;
            chan = 0;

            // Reset effective playtime to 0
            effectiveStartTimestamp = DateTime.MinValue;
            effectiveEndTimestamp = DateTime.MaxValue;

            // Reset track info data
            if (resetAll)
                ResetTrackData();
        }

        private void ResetTrackData()
        {
            track = null;
            trackLength = 1;
            trackLengthSecs = 0;
            cueInPos = -1;
            cueOutPos = long.MaxValue;
        }

        private void Play()
        {
            if (input_stream == 0)
                return;

            // Reassigning restores the level that Stop or a fade slid away.
            Volume = player_volume;
            Pan = player_pan;

            // Non-download URLs start silent and fade in over 100 ms.
            if (track != null && track.IsURL && !track.IsDownload)
                Bass.BASS_ChannelSlideAttribute(chan, BASSAttribute.BASS_ATTRIB_VOL, 0, 0);
            BassMix.BASS_Mixer_ChannelPlay(chan);
            if (chan_soundbed != 0)
                BassMix.BASS_Mixer_ChannelPlay(chan_soundbed);
            // Marks the start for EffectivePlaytime.
            effectiveEndTimestamp = DateTime.Now;
            if (track != null && track.IsURL && !track.IsDownload)
                Bass.BASS_ChannelSlideAttribute(chan, BASSAttribute.BASS_ATTRIB_VOL, player_volume, 100);
        }

        private void Pause(bool rewind)
        {
            if (input_stream == 0)
                return;

            // A pause during any volume slide is ignored, including a fade-out in progress.
            if (Bass.BASS_ChannelIsSliding(chan, BASSAttribute.BASS_ATTRIB_VOL))
                return;

            // A URL cannot be paused: its stream is freed and a direct start reopens it.
            if (track != null && track.IsURL)
            {
                Stop(false);
                return;
            }

            BassMix.BASS_Mixer_ChannelPause(chan);
            if (chan_soundbed != 0)
                BassMix.BASS_Mixer_ChannelPause(chan_soundbed);
            Volume = player_volume;

            if (rewind)
            {
                // Embedded streams are rebuilt instead of seeked.
                if (track != null && track.IsEmbeddedType)
                {
                    Stop(false);
                    Start(false);
                }
                else
                {
                    TrackPosition = CueInPosition;
                    if (chan_soundbed != 0)
                        BassMix.BASS_Mixer_ChannelSetPosition(chan_soundbed, 0);
                }
            }
        }

        private void FadeOut(bool rewind, int fadeOutLength)
        {
            if (input_stream == 0)
                return;

            // Ignored when already paused or sliding.
            if (IsPlayingPaused || Bass.BASS_ChannelIsSliding(chan, BASSAttribute.BASS_ATTRIB_VOL))
                return;

            if (fadeOutLength < 0)
                fadeOutLength = 0;

            // The one-time slide sync (ID -3) reports the end of this fade.
            SyncEvent se = new SyncEvent(-3, SyncEventType.SlideCompleted, null);
            SetSyncEvent(se);

            // A target of -1 fades to silence and then stops the channel.
            Bass.BASS_ChannelSlideAttribute(chan, BASSAttribute.BASS_ATTRIB_VOL, -1, fadeOutLength);
        }

        private void ApplyVolumeCurve(bool bApplyFadeIn, bool bApplyFadeOut)
        {
            // No curve for embedded or fade-suppressed tracks, or while the curve is switched off.
            if (track == null || !ExecuteFX || track.IsEmbeddedType || track.ShouldSuppressFading)
                return;

            // Length 1 (nothing loaded) or -1 (unknown URL length) removes the curve.
            if (trackLength > 1)
            {
                // Setup fade-in envelope
                if (bApplyFadeIn)
                {
                    // For a non-download URL the current position is passed as the offset; for
                    // others 0.
                    BASS_BFX_VOLUME_ENV envFadeIn = new BASS_BFX_VOLUME_ENV(track.VolumePointsToBFXNodes(track.UseHookCuePoints ? track.GetCuePoint(AO.ON.bbQ(12144)) : track.GetCuePoint(string.Empty), TrackLengthSeconds, (track.IsURL && !track.IsDownload ? TrackPositionSeconds : 0)));
                    if (envFadeIn != null && envFadeIn.lNodeCount > 0)
                    {
                        // Created once and then updated in place; an empty envelope removes it.
                        if (ufxFadeIn == 0)
                            ufxFadeIn = Bass.BASS_ChannelSetFX(input_stream, BASSFXType.BASS_FX_BFX_VOLUME_ENV, 1);
                        Bass.BASS_FXSetParameters(ufxFadeIn, envFadeIn);
                    }
                    else if(ufxFadeIn != 0)
                    {
                        try
                        {
                            Bass.BASS_ChannelRemoveFX(input_stream, ufxFadeIn);
                        }
                        catch { }
                        ufxFadeIn = 0;
                    }
                }

                // Setup fade-out envelope
                if (bApplyFadeOut)
                {
                    BASS_BFX_VOLUME_ENV envFadeOut = new BASS_BFX_VOLUME_ENV(track.VolumePointsToBFXNodes(TrackLengthSeconds, (track.IsURL && !track.IsDownload ? TrackPositionSeconds : 0), false));
                    if (envFadeOut != null && envFadeOut.lNodeCount > 0)
                    {
                        if (ufxFadeOut == 0)
                            ufxFadeOut = Bass.BASS_ChannelSetFX(input_stream, BASSFXType.BASS_FX_BFX_VOLUME_ENV, 0);
                        Bass.BASS_FXSetParameters(ufxFadeOut, envFadeOut);
                    }
                    else if (ufxFadeOut != 0)
                    {
                        try
                        {
                            Bass.BASS_ChannelRemoveFX(input_stream, ufxFadeOut);
                        }
                        catch { }
                        ufxFadeOut = 0;
                    }
                }
            }
            else
            {
                RemoveVolumeCurve();
            }
        }

        private void RemoveVolumeCurve()
        {
            if (ufxFadeIn != 0)
            {
                try
                {
                    Bass.BASS_ChannelRemoveFX(input_stream, ufxFadeIn);
                }
                catch { }
                ufxFadeIn = 0;
            }

            if (ufxFadeOut != 0)
            {
                try
                {
                    Bass.BASS_ChannelRemoveFX(input_stream, ufxFadeOut);
                }
                catch { }
                ufxFadeOut = 0;
            }
        }

        #region SyncEventHandling
        private int SetSyncEvent(SyncEvent se)
        {

            // Without a source nothing is registered and 0 is returned.
            if (!HasSource)
                return 0;

            // An event already holding an ID or handle is re-registered at its stored position; a
            // new one is moved off occupied positions.
            if ((se.ID != 0 || se.SyncHandle != 0))
            {
                RemoveSyncEvent(se);
            }
            else
            {
                // Check whether another sync event exists at that position
                while (GetSyncEventAtPosition(se.Position, se.SyncType) != null)
                    se.Position = PlayerHelper.AdjustPosition(chan, se.Position + Bass.BASS_ChannelSeconds2Bytes(chan, 0.001f));
            }

            // Set sync event
            SetBassSync(se);

            // Only events BASS accepted are kept, though the ID is returned either way. Add throws
            // if the ID is still held, so fixed IDs -1 and -3 depend on earlier ones having been
            // removed.
            if (se.SyncHandle != 0)
                dSyncEvents.Add(se.ID, se);

            return se.ID;
        }

        /// <summary>
        /// Sets the sync for a sync event.
        /// </summary>
        private void SetBassSync(SyncEvent se)
        {
            se.SyncHandle = 0;
            switch(se.SyncType)
            {
                case SyncEventType.TrackEnd:
                    // Track end and slide completion use fixed IDs -1 and -3; position events
                    // count up from 1. The ID travels as the user pointer so the callback can find
                    // the event.
                    se.ID = -1;
                    se.SyncHandle = BassMix.BASS_Mixer_ChannelSetSync(chan, (BASSSync.BASS_SYNC_END | BASSSync.BASS_SYNC_MIXTIME), 0, efxEndProc, new IntPtr(se.ID));
                    break;

                case SyncEventType.SlideCompleted:
                    se.ID = -3;
                    se.SyncHandle = BassMix.BASS_Mixer_ChannelSetSync(chan, (BASSSync.BASS_SYNC_SLIDE | BASSSync.BASS_SYNC_ONETIME), 0, efxEndProc, new IntPtr(se.ID));
                    break;

                default:
                    if (se.ID == 0)
                        se.ID = ++CurrentCueEventID;
                    // The configured delay in ms is added to the sync position only, not stored:
                    // 50 ms at 44100 Hz 16-bit stereo adds 8,820 bytes.
                    long AdjustmentDelay = Bass.BASS_ChannelSeconds2Bytes(chan, ((xP.Ga.Config.MIXING_AdjustmentDelay / 1000.0)));
                    se.SyncHandle = BassMix.BASS_Mixer_ChannelSetSync(chan, (BASSSync.BASS_SYNC_POS | BASSSync.BASS_SYNC_MIXTIME), se.Position + AdjustmentDelay, efxEndProc, new IntPtr(se.ID));
                    break;
            }           
        }

        private void UpdateSyncEventPositions()
        {
            var temp = dSyncEvents.Values.ToArray();
            foreach (SyncEvent se in temp)
            {
                // MetaUpdate syncs sit on the source stream and are left where they are.
                if (se.SyncType == SyncEventType.MetaUpdate)
                    continue;

                // Remove existing event
                RemoveBassSync(se);

                // ... and set in a new place
                SetBassSync(se);
            }
        }

        private void RemoveSyncEvent(SyncEvent se)
        {
            if (se == null)
                return;

            // Remove sync event
            RemoveBassSync(se);

            // Delete from dictionary
            dSyncEvents.Remove(se.ID);
        }

        /// <summary>
        /// Removes a sync event from sync.
        /// </summary>
        private void RemoveBassSync(SyncEvent se)
        {
            if (se == null)
                return;

            if (se.SyncType == SyncEventType.MetaUpdate)
            {
                // The handle is cleared only when removal succeeds.
                if (Bass.BASS_ChannelRemoveSync(input_stream, se.SyncHandle))
                    se.SyncHandle = 0;
            }
            else
            {
                if (BassMix.BASS_Mixer_ChannelRemoveSync(chan, se.SyncHandle))
                    se.SyncHandle = 0;
            }
        }

        /// <summary>
        /// Returns a boolean indicating whether the type of event is set.
        /// </summary>
        private bool IsEventTypeSet(SyncEventType type)
        {
            bool isSet = false;
            foreach (SyncEvent se in dSyncEvents.Values)
            {
                if (type == se.SyncType)
                {
                    isSet = true;
                    break;
                }
            }
            return isSet;
        }

        /// <summary>
        /// Gets the sync event from the dictionary.
        /// </summary>
        private SyncEvent GetSyncEvent(int nID)
        {
            try
            {
                // A missing ID yields null.
                return dSyncEvents[nID];
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the sync event at the given positon.
        /// </summary>
        private SyncEvent GetSyncEventAtPosition(long lPosition, SyncEventType type)
        {
            SyncEvent se = null;
            foreach (SyncEvent sevent in dSyncEvents.Values)
            {
                if (lPosition == sevent.Position && type == sevent.SyncType)
                {
                    se = sevent;
                    break;
                }
            }
            return se;
        }

        private delegate void CallOnNextTrack(int syncHandle, int channel, int data, SyncEvent sync);

        /// <summary>
        /// Handles BASS position events.
        /// </summary>
        private void HandleBassEvent(int syncHandle, int channel, int data, IntPtr user)
        {
            // The handling sleeps, frees streams and changes syncs, so it runs on a pool thread
            // rather than in the BASS callback; events may then be handled concurrently and out of
            // order.
            SyncEvent se = GetSyncEvent(user.ToInt32());
            // Events removed since the sync fired are ignored.
            if (se == null)
                return;

            // Worker thread to forward processing
            Task.Run(() => HandleBassEventInternal(syncHandle, channel, data, se));
        }

        private void HandleBassEventInternal(int syncHandle, int channel, int data, SyncEvent se)
        {
            switch (se.SyncType)
            {
                case SyncEventType.CueOut:
                case SyncEventType.TrackEnd:
                    // Ignores syncs from a channel replaced since.
                    if (channel == this.chan && track != null)
                    {
                        // Looping restarts embedded streams and seeks others back to cue-in.
                        if (Loop)
                        {
                            if (track.IsEmbeddedType)
                            {
                                Stop(false);
                                Start(true);
                            }
                            else
                                BassMix.BASS_Mixer_ChannelSetPosition(this.chan, CueInPosition);
                        }
                        else
                        {
                            if (track.IsURL)
                            {
                                // The 150 ms wait outlasts the 100 ms slide, because Pause returns
                                // early while a slide is running.
                                Bass.BASS_ChannelSlideAttribute(chan, BASSAttribute.BASS_ATTRIB_VOL, 0, 100);
                                Thread.Sleep(150);
                            }
                            Pause(true);
                        }
                        // Raised for looping and stopping alike, on a pool thread rather than the
                        // UI thread.
                        RaiseTrackEndEvent();
                    }
                    break;

                case SyncEventType.SlideCompleted:
                    // The slide sync was one-time, so its entry is dropped first.
                    RemoveSyncEvent(se);
                    if (channel == this.chan && track != null)
                    {
                        if (track.IsURL)
                        {
                            Bass.BASS_ChannelSlideAttribute(chan, BASSAttribute.BASS_ATTRIB_VOL, 0, 100);
                            Thread.Sleep(150);
                        }
                        Pause(true);
                    }
                    break;

                case SyncEventType.TrackInsert:
                    if (HasSource)
                    {
                        try
                        {
                            long lTrackLength = 0;
                            int nItemCount = 0;
                            // A plain string value is wrapped as an entry with a duration of -1 s.
                            long lCueInPos = long.MaxValue;
                            List<MediaEntry> emp = new List<MediaEntry>(1);

                            if (se.EventValue is MediaEntry)
                                emp.Add((MediaEntry)se.EventValue);
                            else
                                emp.Add(new MediaEntry((se.EventValue as string), string.Empty, TimeSpan.FromSeconds(-1)));

                            int nStream = PlayerHelper.CreateEmbeddedPlaylistStream(emp, Output.yau.OutputFrequency, false, true, true, false, ref lTrackLength, ref nItemCount, ref lCueInPos);
                            if (nStream != 0)
                            {
                                // AUTOFREE lets BASS free the stream when it ends, so the player
                                // keeps no handle; a stream the mixer refuses is freed here.
                                BASSFlag addflags = BASSFlag.BASS_STREAM_AUTOFREE;
                                if (xP.Ga.Config.AUDIO_Downmix)
                                    addflags |= BASSFlag.BASS_MIXER_DOWNMIX;
                                if (!BassMix.BASS_Mixer_StreamAddChannel(Output.MixerStream, nStream, addflags))
                                    PlayerHelper.FreeStream(nStream);
                            }
                        }
                        catch { }
                    }
                    break;

                case SyncEventType.PlaylistInsert:
                    if (HasSource)
                    {
                        try
                        {
                            long lTrackLength = 0;
                            int nItemCount = 0;
                            string firstTitle = string.Empty;
                            long lCueInPos = long.MaxValue;
                            int nStream = PlayerHelper.CreateEmbeddedPlaylistStream(se.EventValue as string, Output.yau.OutputFrequency, false, true, true, false, ref lTrackLength, ref nItemCount, ref firstTitle, ref lCueInPos);
                            if (nStream != 0)
                            {
                                BASSFlag addflags = BASSFlag.BASS_STREAM_AUTOFREE;
                                if (xP.Ga.Config.AUDIO_Downmix)
                                    addflags |= BASSFlag.BASS_MIXER_DOWNMIX;
                                if(!BassMix.BASS_Mixer_StreamAddChannel(Output.MixerStream, nStream, addflags))
                                    Bass.BASS_StreamFree(nStream);
                            }
                        }
                        catch { }
                    }
                    break;
            }
        }

        #endregion

        #region Track End Event handling
        /// <summary>
        /// Description for TrackEndEventHandler.
        /// </summary>
        public delegate void TrackEndEventHandler(object sender, TrackEndEventArgs e);

        /// <summary>
        /// Occurs when the track reaches the sync event position.
        /// </summary>
        public event TrackEndEventHandler OnTrackEnd;

        /// <summary>
        /// Triggers the OnTrackEnd event.
        /// </summary>
        protected void RaiseTrackEndEvent()
        {
            if (OnTrackEnd != null)
                OnTrackEnd(this, new TrackEndEventArgs(track));
        }
        #endregion
    }

    #region TrackEndEventArgs

    /// <summary>
    /// Represents a track end event EventArg.
    /// </summary>
    public class TrackEndEventArgs : EventArgs
    {
        private MediaEntry track;

        /// <summary>
        /// Initializes a new instance of TrackEndEventArgs.
        /// </summary>
        /// <param name="track"></param>
        public TrackEndEventArgs(MediaEntry track)
        {
            this.track = track;
        }

        /// <summary>
        /// Gets the track which ended.
        /// </summary>
        public MediaEntry Track
        {
            get
            {
                return track;
            }
        }
    }

    #endregion

    #region CustomToolTipController

    /// <summary>
    /// Customized tool tip controller for preventing theme issues.
    /// </summary>
    public class MyToolTipController : DevExpress.Utils.ToolTipController
    {
        /// <summary>
        /// Initializes a new instance of MyToolTipController.
        /// </summary>
        public MyToolTipController() : base()
		{
		}

        /// <summary>
        /// Initializes a new instance of MyToolTipController.
        /// </summary>
        /// <param name="container">The container.</param>
        public MyToolTipController(System.ComponentModel.IContainer container) : base(container)
		{
		}

        /// <summary>
        /// Updates the super tip.
        /// </summary>
        /// <param name="eShow"></param>
        protected override void UpdateSuperTip(DevExpress.Utils.ToolTipControllerShowEventArgs eShow)
        {
            base.UpdateSuperTip(eShow);
            // Replaces whatever look and feel the base set with the application default.
            base.SuperTooltip.LookAndFeel = DevExpress.LookAndFeel.UserLookAndFeel.Default;
        }
    }
    #endregion
}
