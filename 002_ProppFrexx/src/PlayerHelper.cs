/*
 * Static BASS helpers that open audio as decode-only channels and derive playback data from them.
 * CreateSourceStream is the common opener, trying a file, then a URL, then MOD music, then an
 * embedded playlist, and several members build on it. CreateEmbeddedPlaylistStream turns a track
 * list into one mixer stream, recursing for nested playlists. For each track it uses stored or
 * freshly detected cue points from AutomaticCuePointDetection, the volume factor from
 * GetReplayGainFactor, and SlideProc syncs for tempo changes. The ValidateCuePoint family keeps
 * cue points in order, the ReplayGain and BPM methods measure decoded channels, and the rest
 * convert paths, durations, file-name templates and joined strings. Settings are read from
 * Global.Context.Settings on each call, and returned handles belong to the caller, who releases
 * them with FreeStream.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Drawing;
using System.Threading.Tasks;
using System.Runtime.InteropServices;
using DevExpress.XtraTreeList.Nodes;
using Un4seen.Bass;
using Un4seen.Bass.Misc;
using Un4seen.Bass.AddOn.Fx;
using Un4seen.Bass.AddOn.Nfx;
using Un4seen.Bass.AddOn.Mix;

namespace ProppFrexx
{
    #region PlayerHelper

    /// <summary>
    /// Every member is static, and most of them read Global.Context.Settings at call time, so a
    /// changed setting takes effect on the next call without any reset.
    /// </summary>
    public class PlayerHelper
    {
        /// <summary>
        /// Effect type passed to BASS_ChannelSetFX when replay gain is measured. The effect's
        /// parameters are read back as BASS_NFX_ReplayGain only after the whole channel has been
        /// decoded through it.
        /// </summary>
        private const BASSFXType ReplayGainFXType = (BASSFXType)132133;

        /// <summary>
        /// The delegate is kept in a static field so it stays reachable for the garbage collector
        /// while BASS holds its native pointer. All tempo-change syncs registered in
        /// CreateEmbeddedPlaylistStream share this one instance.
        /// </summary>
        private static SYNCPROC slideProc = new SYNCPROC(SlideProc);
        /// <summary>
        /// An explicit static constructor, even an empty one, stops the C# compiler from marking
        /// the type beforefieldinit. As a result, slideProc is initialized right before the class
        /// is first used.
        /// </summary>
        static PlayerHelper()
        {
        }

        #region Filename methods

        /// <summary>
        /// Returns the file name without extension when System.IO can parse the path. If that call
        /// throws, for example on characters System.IO rejects, the fallback cuts off everything up
        /// to and including the first colon and keeps the extension. For example, 'x:a|b.mp3' comes
        /// back as 'a|b.mp3'.
        /// </summary>
        public static string GetFileNameWithoutExtension(string path)
        {
            try
            {
                return System.IO.Path.GetFileNameWithoutExtension(path);
            }
            catch
            {
                try
                {
                    int r_i = path.IndexOf(':');
                    // The colon must be neither the first nor the last character. Otherwise the
                    // path is returned unchanged, and any failure in the fallback is swallowed the
                    // same way.
                    if (r_i > 0 && r_i + 1 < path.Length)
                    {
                        path = path.Substring(r_i + 1);
                    }
                }
                catch
                {
                }
            }
            return path;
        }

        #endregion

        #region Un4seen static methods

        /// <summary>
        /// Opens filename as a decoding-only channel and returns 0 when every attempt fails. The
        /// caller owns a non-zero handle and releases it with FreeStream, because the handle may be
        /// either a stream or a MOD music handle. sampleRate only reaches the mixer built for an
        /// embedded playlist; ordinary files keep their native rate.
        /// </summary>
        public static int CreateSourceStream(string filename, bool prescan, int sampleRate = 44100)
        {
            int r_source = 0;
            // Device 0 is the BASS no-sound device. Decoding channels need no real output, so
            // channels created afterwards on this thread are tied to it.
            Bass.BASS_SetDevice(0);
            BASSFlag r_flags = BASSFlag.BASS_STREAM_DECODE;
            // Pre-scan gives exact lengths and seeking for files such as VBR MP3s. It is requested
            // only when the caller asks for it and the global NoPrescan setting is off.
            if (prescan && !Global.Context.Settings.NoPrescan)
            {
                r_flags |= BASSFlag.BASS_STREAM_PRESCAN;
            }
            // The float flag is set or cleared from DecodeUse32Bit, so every decoder built in this
            // class produces the same sample format as the mixer created in
            // CreateEmbeddedPlaylistStream.
            if (Global.Context.Settings.DecodeUse32Bit)
            {
                r_flags |= BASSFlag.BASS_MUSIC_FLOAT;
            }
            else
            {
                r_flags &= ~BASSFlag.BASS_MUSIC_FLOAT;
            }
            // stream the file
            r_source = Bass.BASS_StreamCreateFile(filename, 0, 0, r_flags);
            // A zero handle means the file could not be opened, so the name is retried as an
            // internet stream. Pre-scan is dropped and BLOCK mode is requested, so the download is
            // streamed in small blocks instead of being kept whole.
            if (r_source == 0)
            {
                r_flags &= ~BASSFlag.BASS_STREAM_PRESCAN;
                r_flags |= BASSFlag.BASS_STREAM_BLOCK;
                r_source = Bass.BASS_StreamCreateURL(filename, 0, r_flags, null, IntPtr.Zero);
            }
            // Still zero: the input is tried as MOD music, decoded with pre-scan and volume
            // ramping at a fixed 44100 Hz rendering rate, whatever sampleRate says.
            if (r_source == 0)
            {
                // Play (decode) it with the MOD music player!
                BASSFlag r_flagsMusic = BASSFlag.BASS_STREAM_DECODE | BASSFlag.BASS_MUSIC_PRESCAN | BASSFlag.BASS_MUSIC_RAMPS;
                if (Global.Context.Settings.DecodeUse32Bit)
                {
                    r_flagsMusic |= BASSFlag.BASS_MUSIC_FLOAT;
                }
                else
                {
                    r_flagsMusic &= ~BASSFlag.BASS_MUSIC_FLOAT;
                }
                r_source = Bass.BASS_MusicLoad(filename, 0, 0, r_flagsMusic, 44100);
            }

            // Last resort when BASS cannot open the name at all. A MediaEntry is built only so its
            // IsEmbeddedPlaylist test can be asked; if that test is true, the whole playlist is
            // rendered as one mixer stream.
            if (r_source == 0 && !string.IsNullOrEmpty(filename))
            {
                MediaEntry r_mediaEntry = new MediaEntry(filename, GetFileNameWithoutExtension(filename), TimeSpan.Zero);
                if (r_mediaEntry.IsEmbeddedPlaylist)
                {
                    int r_trackCount = 0;
                    string r_plsName = string.Empty;
                    long r_totalLength = 0;
                    long r_nextTrackPos = 0;
                    // The ref outputs receive the mixer byte length, the track count and the
                    // playlist name. These then fill the Title, Duration, Artist and Album of the
                    // local entry.
                    r_source = PlayerHelper.CreateEmbeddedPlaylistStream(r_mediaEntry.Filename,
                        sampleRate, r_mediaEntry.UseHookCuePoints, true, true, r_mediaEntry.ShouldRecalcACDP,
                        ref r_totalLength, ref r_trackCount, ref r_plsName, ref r_nextTrackPos);
                    r_mediaEntry.Title = r_plsName;
                    // Duration is derived from the mixer's byte length. It therefore reflects
                    // cue-trimmed, tempo-adjusted and overlapping track slots rather than the sum
                    // of the file lengths.
                    r_mediaEntry.Duration = TimeSpan.FromSeconds(Bass.BASS_ChannelBytes2Seconds(r_source, r_totalLength));
                    r_mediaEntry.Artist = string.Format(DecryptableString.Get(100424), r_trackCount);
                    r_mediaEntry.Album = DecryptableString.Get(13254);
                }
            }

            return r_source;
        }

        /// <summary>
        /// Decodes a file from an in-memory copy when it fits within memoryLimit bytes. If it does
        /// not fit, or if building the memory stream throws, it falls back to CreateSourceStream
        /// with pre-scan. On memory success, bufferHandle keeps the byte array pinned because BASS
        /// decodes straight from that address; the caller must keep it allocated while the stream
        /// lives and free it after FreeStream. A handle that is still allocated on entry is freed
        /// first, so one GCHandle can be reused across calls.
        /// </summary>
        public static int CreateSourceStreamTryMemory(string filename, ref GCHandle bufferHandle, int memoryLimit)
        {
            int r_source = 0;
            if (bufferHandle.IsAllocated)
            {
                bufferHandle.Free();
            }

            Bass.BASS_SetDevice(0);
            // A limit of zero or less skips the memory path entirely and opens the file from disk.
            if (memoryLimit > 0)
            {
                // ReadAllBytes returns null for an empty name, for a file larger than the limit,
                // or on any read error. Each of these cases sends control to the disk-based
                // fallback in the else branch.
                byte[] r_buffer = ReadAllBytes(filename, memoryLimit);
                if (r_buffer != null)
                {
                    try
                    {
                        // Pinning stops the garbage collector from moving the array while BASS
                        // reads through the raw address taken from AddrOfPinnedObject.
                        bufferHandle = GCHandle.Alloc(r_buffer, GCHandleType.Pinned);
                        // stream the file
                        BASSFlag r_flags = BASSFlag.BASS_STREAM_DECODE;
                        if (!Global.Context.Settings.NoPrescan)
                        {
                            r_flags |= BASSFlag.BASS_STREAM_PRESCAN;
                        }
                        if (Global.Context.Settings.DecodeUse32Bit)
                        {
                            r_flags |= BASSFlag.BASS_MUSIC_FLOAT;
                        }
                        else
                        {
                            r_flags &= ~BASSFlag.BASS_MUSIC_FLOAT;
                        }
                        r_source = Bass.BASS_StreamCreateFile(bufferHandle.AddrOfPinnedObject(), 0, r_buffer.Length, r_flags);
                        // As in CreateSourceStream, a failed stream open is retried as MOD music
                        // from the same memory. There is no URL step, since the data is already
                        // local.
                        if (r_source == 0)
                        {
                            BASSFlag r_flagsMusic = BASSFlag.BASS_STREAM_DECODE | BASSFlag.BASS_MUSIC_PRESCAN | BASSFlag.BASS_MUSIC_RAMPS;
                            if (Global.Context.Settings.DecodeUse32Bit)
                            {
                                r_flagsMusic |= BASSFlag.BASS_MUSIC_FLOAT;
                            }
                            else
                            {
                                r_flagsMusic &= ~BASSFlag.BASS_MUSIC_FLOAT;
                            }
                            r_source = Bass.BASS_MusicLoad(bufferHandle.AddrOfPinnedObject(), 0, r_buffer.Length, r_flagsMusic, 44100);
                        }
                    }
                    catch
                    {
                        // If an exception follows the creation of a handle, that handle and the
                        // pin are released before the file is reopened from disk. This way no
                        // half-built memory stream survives.
                        if (r_source != 0)
                        {
                            FreeStream(r_source);
                            r_source = 0;
                        }
                        if (bufferHandle.IsAllocated)
                        {
                            bufferHandle.Free();
                        }
                        r_source = CreateSourceStream(filename, true);
                    }
                    finally
                    {
                        // Runs after both the normal path and the catch. When no stream exists,
                        // the pin has no user and is released. After a disk fallback the handle is
                        // already free, so on return IsAllocated tells the caller whether the
                        // returned stream depends on pinned memory.
                        if (r_source == 0)
                        {
                            if (bufferHandle.IsAllocated)
                            {
                                bufferHandle.Free();
                            }
                        }
                    }
                }
                else
                {
                    r_source = CreateSourceStream(filename, true);
                }
            }
            else
            {
                r_source = CreateSourceStream(filename, true);
            }
            return r_source;
        }

        /// <summary>
        /// Opens a decoding channel for a local audio entry and reports its length in bytes through
        /// trackLength. URLs and non-audio entries return 0 with trackLength 0. The caller frees a
        /// non-zero result with FreeStream.
        /// </summary>
        public static int CreateWaveSourceStream(MediaEntry track, DateTime targetDate, ref long trackLength, bool useHook = false, int outputFrequency = 44100)
        {
            int result = 0;
            trackLength = 0L;
            if (track.IsAudioFile && !track.IsURL)
            {
                result = CreateSourceStream(track.Filename, true, 44100);
                // If the open failed, this length query runs on handle 0, and trackLength then
                // holds the BASS error result (-1) while the method returns 0.
                trackLength = Bass.BASS_ChannelGetLength(result);
            }
            return result;
        }

        /// <summary>
        /// Treats a bitmap as unusable when it is null or when reading Height throws, which is how
        /// a disposed GDI+ image behaves. The value that is read is thrown away.
        /// </summary>
        public static bool IsBitmapNullOrDisposed(Bitmap image)
        {
            if (image == null)
            {
                return true;
            }
            try
            {
                int height = image.Height;
            }
            catch
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Loads a playlist file through a temporary MediaLibrary and builds the mixed stream from
        /// its tracks with the list overload. If loading fails, it returns 0 and leaves every ref
        /// output untouched; plsName is set only on success. The library is disposed when the using
        /// block ends.
        /// </summary>
        public static int CreateEmbeddedPlaylistStream(string plsFilename, int outputFrequency, bool useHook,
            bool useFading, bool applyReplayGain, bool recalcACPD, ref long totalLength, ref int trackCount, 
            ref string plsName, ref long nextTrackPos)
        {
            int r_mixerStream = 0;
            using (MediaLibrary r_mediaLibrary = MediaLibrary.Create(plsFilename, 0, false, true, false, false))
            {
                r_mediaLibrary.NeverUseSyncedPFP = true;
                if (r_mediaLibrary.Load(string.Empty, null))
                {
                    plsName = r_mediaLibrary.Name;
                    r_mixerStream = PlayerHelper.CreateEmbeddedPlaylistStream(r_mediaLibrary.Tracks,
                        outputFrequency, useHook, useFading, applyReplayGain, recalcACPD, ref totalLength, ref trackCount,
                        ref nextTrackPos);
                }
            }
            return r_mixerStream;
        }

        /// <summary>
        /// Builds one decoding mixer that plays the entries back to back, each one starting at the
        /// previous entry's Next point so that tracks overlap. Each entry gets gain, replay gain,
        /// tempo changes, an optional sound bed and fade envelopes. totalLength ends up as the
        /// mixer byte length through the last entry's end, and trackCount as the number of usable
        /// entries. nextTrackPos is the mixer position of the last entry's Next point, or
        /// long.MaxValue. Returns 0 when no entry is usable or no mixer can be created.
        /// </summary>
        public static int CreateEmbeddedPlaylistStream(List<MediaEntry> mediaEntries, int outputFrequency, bool useHook,
            bool useFading, bool applyReplayGain, bool recalcACPD, ref long totalLength, 
            ref int trackCount, ref long nextTrackPos)
        {
            // Outputs are reset first, so a null list or a list with no usable entry reports zero
            // tracks, zero length and no next position.
            nextTrackPos = long.MaxValue;
            trackCount = 0;
            totalLength = 0;
            if (mediaEntries == null)
            {
                return 0;
            }
            // Walks backwards so that RemoveAt does not shift entries still to be visited. This
            // edits the caller's list: nulls, entries that are neither audio files nor embedded
            // types, and URLs that are not downloads are removed permanently.
            for (int r_i = mediaEntries.Count - 1; r_i >= 0; r_i--)
            {
                MediaEntry r_mediaEntry = mediaEntries[r_i];
                if (r_mediaEntry == null ||
                    (!r_mediaEntry.IsAudioFile && !r_mediaEntry.IsEmbeddedType)
                    || (r_mediaEntry.IsURL && !r_mediaEntry.IsDownload))
                {
                    mediaEntries.RemoveAt(r_i);
                }
            }
            if (mediaEntries.Count == 0)
            {
                return 0;
            }

            int r_mixerStream;
            // The mixer lives on the no-sound device as a decoding stereo stream at
            // outputFrequency. MIXER_END makes it end once its sources have ended instead of
            // producing silence forever, and the float flag follows DecodeUse32Bit.
            Bass.BASS_SetDevice(0);
            // create mixer output stream
            r_mixerStream = BassMix.BASS_Mixer_StreamCreate(outputFrequency, 2,
                BASSFlag.BASS_STREAM_DECODE | BASSFlag.BASS_MIXER_END |
                (Global.Context.Settings.DecodeUse32Bit ? BASSFlag.BASS_MUSIC_FLOAT : BASSFlag.BASS_DEFAULT));
            if (r_mixerStream != 0)
            {
                trackCount = mediaEntries.Count;
                // r_k counts the processed entries, starting at 1, so the last one can be
                // recognized. r_position is the mixer byte offset at which the next source will be
                // placed.
                int r_k = 0;
                long r_position = 0;
                foreach (MediaEntry r_mediaEntry in mediaEntries)
                {
                    r_k++;
                    // Pending clear requests are applied before the stream is built. Cue points
                    // drop to their unset values, -1 for start-side points and double.MaxValue for
                    // end-side points, so the cue point fetched below already reflects the reset.
                    if (r_mediaEntry.ShouldClearAllCuePoints)
                    {
                        r_mediaEntry.CueIn = -1;
                        r_mediaEntry.FullLevel = -1;
                        r_mediaEntry.Ramp = -1;
                        r_mediaEntry.Ramp2 = -1;
                        r_mediaEntry.Outro = double.MaxValue;
                        r_mediaEntry.FadeOut = double.MaxValue;
                        r_mediaEntry.Next = double.MaxValue;
                        r_mediaEntry.CueOut = double.MaxValue;
                    }
                    if (r_mediaEntry.ShouldClearAllEventEntries)
                    {
                        r_mediaEntry.ClearAllEventEntries(false);
                    }
                    if (r_mediaEntry.ShouldClearAllVolumePoints)
                    {
                        r_mediaEntry.ClearAllVolumePoints(r_mediaEntry.UseHookCuePoints);
                    }

                    int r_stream = 0;
                    // r_trackCount receives a nested playlist's total length in mixer bytes, not a
                    // count, and serves below as that entry's end position. r_plsNextTrackPos
                    // receives the nested next position.
                    long r_trackCount = 0;
                    int r_plsTrackCount = 0;
                    long r_plsNextTrackPos = long.MaxValue;

                    if (r_mediaEntry.IsAudioFile)
                    {
                        // Audio files are opened with CreateSourceStream at their native rate.
                        // BASSmix resamples each source to the mixer's outputFrequency.
                        r_stream = CreateSourceStream(r_mediaEntry.Filename, true, 44100);
                    }
                    else if (r_mediaEntry.IsEmbeddedPlaylist)
                    {
                        string r_plsName = string.Empty;
                        // For a nested playlist, the recursion builds a child mixer that becomes
                        // one source of this mixer. The child uses the same hook, fading,
                        // replay-gain and recalculation options.
                        r_stream = PlayerHelper.CreateEmbeddedPlaylistStream(r_mediaEntry.Filename, 
                            outputFrequency, useHook, useFading, applyReplayGain, recalcACPD,
                            ref r_trackCount, ref r_plsTrackCount, ref r_plsName, ref r_plsNextTrackPos);
                    }
                    
                    if (r_stream != 0)
                    {
                        // get the source stream's frequency (its "native" frequency)
                        BASS_CHANNELINFO r_channelInfo = Bass.BASS_ChannelGetInfo(r_stream);
                        // Automatic cue-point detection runs only outside hook mode. It runs when
                        // the entry asks for recalculation, or when the caller asks and the entry
                        // does not suppress it. Detection decodes the freshly opened stream, which
                        // is why the start position is set only afterwards.
                        if (!r_mediaEntry.UseHookCuePoints && !useHook)
                        {
                            if (r_mediaEntry.ShouldRecalcACDP || (recalcACPD && !r_mediaEntry.ShouldSuppressACPD))
                            {
                                PlayerHelper.AutomaticCuePointDetection(r_mediaEntry, null, r_stream, true, false);
                            }
                        }
                        bool isLastTrack = false;
                        CuePoint r_cuePoint;
                        // Hook mode uses the cue point named by DecryptableString.Get(12144), or
                        // an all-default CuePoint when the entry has none. Normal mode uses the
                        // entry's unnamed default cue point.
                        if (r_mediaEntry.UseHookCuePoints | useHook)
                        {
                            r_cuePoint = r_mediaEntry.GetCuePoint(DecryptableString.Get(12144));
                            if (r_cuePoint == null)
                            {
                                r_cuePoint = new CuePoint();
                            }
                        }
                        else
                        {
                            r_cuePoint = r_mediaEntry.GetCuePoint(string.Empty);
                        }
                        long r_startPos = 0;
                        // Playback starts at CueIn converted to source bytes. Embedded types start
                        // at 0, because their child mixer has already applied the cue points of
                        // its own entries.
                        if (r_cuePoint.CueIn != -1 && !r_mediaEntry.IsEmbeddedType)
                        {
                            r_startPos = Bass.BASS_ChannelSeconds2Bytes(r_stream, r_cuePoint.CueIn);
                        }
                        Bass.BASS_ChannelSetPosition(r_stream, r_startPos);

                        // End position is the nested total length for playlists. For audio files
                        // it is the full source length, or CueOut in bytes when CueOut is set.
                        long r_endPos = r_trackCount;
                        if (r_mediaEntry.IsAudioFile)
                        {
                            r_endPos = Bass.BASS_ChannelGetLength(r_stream);
                            if (r_cuePoint.CueOut != double.MaxValue)
                            {
                                r_endPos = Bass.BASS_ChannelSeconds2Bytes(r_stream, r_cuePoint.CueOut);
                            }
                        }

                        // Next position is the nested playlist's own next position when it
                        // reported one, and otherwise its end. Audio files use the Next cue point
                        // if it is set, and otherwise their end.
                        long r_nextPos = r_plsNextTrackPos == long.MaxValue ? r_endPos : r_plsNextTrackPos;
                        if (r_mediaEntry.IsAudioFile)
                        {
                            r_nextPos = r_endPos;
                            if (r_cuePoint.Next != double.MaxValue)
                            {
                                r_nextPos = Bass.BASS_ChannelSeconds2Bytes(r_stream, r_cuePoint.Next);
                            }
                        }

                        long r_length = r_endPos - r_startPos;
                        long r_nextTrackOffset = r_nextPos - r_startPos;

                        int r_fx = r_stream;
                        if (r_fx != 0)
                        {
                            // A BFX volume effect at priority 500 applies the entry's Gain times
                            // the replay-gain factor to the whole channel (BASS_BFX_CHANNONE). For
                            // example, Gain 0.9 with a factor of 1.25 gives 1.125.
                            int r_fxTempo = Bass.BASS_ChannelSetFX(r_fx, BASSFXType.BASS_FX_BFX_VOLUME, 500);
                            BASS_BFX_VOLUME r_BFX_VOLUME = new BASS_BFX_VOLUME(r_mediaEntry.Gain * (applyReplayGain ? GetReplayGainFactor(r_mediaEntry) : 1.0f),
                                BASSFXChan.BASS_BFX_CHANNONE);
                            Bass.BASS_FXSetParameters(r_fxTempo, r_BFX_VOLUME);

                            // The tempo at the cue-in point, in percent, becomes a speed factor:
                            // +5 gives 1.05 and -10 gives 0.9. Faster playback shortens the
                            // audible length in proportion.
                            float r_percentTempo = r_mediaEntry.GetTempo(r_cuePoint.CueIn);
                            float r_speedFactor = (1.0f + r_percentTempo / 100.0f);

                            // Tempo walk: the byte span between consecutive TempoChange events is
                            // divided by the speed factor in force for that span, and the results
                            // are summed. This gives the played length up to CueOut and up to
                            // Next. Example: start at 0 with factor 1, an event at 60 s changing
                            // to +20%, and an end at 180 s give 60 + 120 / 1.2 = 160 s worth of
                            // bytes.
                            long r_posStart = r_startPos;
                            float r_speedFactorTmp = r_speedFactor;
                            r_length = 0;
                            r_nextTrackOffset = 0;
                            List<EventEntry> r_fxList = new List<EventEntry>();
                            int r_eventEntryCount = r_mediaEntry.GetEventEntryCount();
                            for (int r_j = 0; r_j < r_eventEntryCount; r_j++)
                            {
                                EventEntry r_eventEntry = r_mediaEntry.GetEventEntry(r_j);
                                // Only TempoChange events take part. Other event types, such as
                                // the sound bed, are handled separately or not at all here.
                                if (r_eventEntry.EventType == TrackEventType.TempoChange)
                                {
                                    // Events at or before CueIn are skipped, since the starting
                                    // factor already came from GetTempo(CueIn).
                                    if (r_eventEntry.Position > r_cuePoint.CueIn)
                                    {
                                        long r_position2 = Bass.BASS_ChannelSeconds2Bytes(r_fx, r_eventEntry.Position);
                                        // Only events before CueOut are kept for syncs and counted
                                        // toward the length, and events before Next also count
                                        // toward the next-track offset. r_posStart and the factor
                                        // move forward at every later event either way, so an
                                        // event past CueOut still changes the factor used for the
                                        // final span.
                                        if (r_eventEntry.Position < r_cuePoint.CueOut)
                                        {
                                            r_length += (long)Math.Round((r_position2 - r_posStart) / r_speedFactorTmp);
                                            r_fxList.Add(r_eventEntry);
                                        }
                                        if (r_eventEntry.Position < r_cuePoint.Next)
                                        {
                                            r_nextTrackOffset += (long)Math.Round((r_position2 - r_posStart) / r_speedFactorTmp);
                                        }
                                        r_posStart = r_position2;
                                        // Data holds the new tempo in percent as a boxed float.
                                        // The cast unboxes it, so any other boxed type throws
                                        // here.
                                        r_speedFactorTmp = (1.0f + (float)r_eventEntry.Data / 100.0f);
                                    }
                                }
                            }
                            // The final span runs from the last counted event, or from the start,
                            // to the end and to the next point, at the last factor in force.
                            r_length += (long)Math.Round((r_endPos - r_posStart) / r_speedFactorTmp);
                            r_nextTrackOffset += (long)Math.Round((r_nextPos - r_posStart) / r_speedFactorTmp);

                            // AUTOFREE lets the mixer free the source once the source has ended.
                            // DOWNMIX, when the setting is on, downmixes a source that has more
                            // channels than the stereo mixer.
                            var r_flags = BASSFlag.BASS_STREAM_AUTOFREE;
                            if (Global.Context.Settings.AUDIO_Downmix)
                            {
                                r_flags |= BASSFlag.BASS_MIXER_DOWNMIX;
                            }
                            // Source bytes are converted to seconds and then to mixer bytes,
                            // because the two channels can differ in rate and sample format. The
                            // result limits how long the source plays inside the mixer.
                            var r_mixerLength = Bass.BASS_ChannelSeconds2Bytes(r_mixerStream, Bass.BASS_ChannelBytes2Seconds(r_fx, r_length));
                            // The source is delayed by r_position mixer bytes and cut off after
                            // r_mixerLength, which places it in its slot on the mixer timeline.
                            BassMix.BASS_Mixer_StreamAddChannelEx(r_mixerStream, r_fx, r_flags, r_position, r_mixerLength);

                            // The event at position -5.0 is looked up as the sound bed. It is used
                            // only if it is of type SoundBed, carries EventEntrySoundbed data and
                            // names a file.
                            EventEntry r_eventEntrySB = r_mediaEntry.GetEventEntry(-5.0);
                            if (r_eventEntrySB != null && r_eventEntrySB.EventType == TrackEventType.SoundBed &&
                                r_eventEntrySB.Data is EventEntrySoundbed)
                            {
                                EventEntrySoundbed r_EventEntrySB = (EventEntrySoundbed)r_eventEntrySB.Data;
                                if (!string.IsNullOrEmpty(r_EventEntrySB.Filename))
                                {
                                    // The sound bed is opened without pre-scan and looped. It is
                                    // placed at the same offset and for the same length as the
                                    // track, so it stops where the track's slot ends.
                                    int r_sb = PlayerHelper.CreateSourceStream(r_EventEntrySB.Filename, false, 44100);
                                    if (r_sb != 0)
                                    {
                                        Bass.BASS_ChannelFlags(r_sb, BASSFlag.BASS_SAMPLE_LOOP, BASSFlag.BASS_SAMPLE_LOOP);
                                        // Volume is lowered only for a gain below 1. A gain of 1
                                        // or more leaves the sound bed at its normal level.
                                        if (r_EventEntrySB.Gain < 1f)
                                        {
                                            Bass.BASS_ChannelSetAttribute(r_sb, BASSAttribute.BASS_ATTRIB_VOL, r_EventEntrySB.Gain);
                                        }
                                        BassMix.BASS_Mixer_StreamAddChannelEx(r_mixerStream, r_sb, r_flags, r_position, r_mixerLength);
                                    }
                                }
                            }

                            // The starting tempo is applied by changing the source's playback rate
                            // to its native rate times the speed factor, so 44100 Hz at +5%
                            // becomes 46305 Hz. This shifts pitch as well as speed. A factor of
                            // exactly 1 sets 0, which BASS treats as the channel's default rate.
                            if (r_speedFactor != 1.0f)
                            {
                                Bass.BASS_ChannelSetAttribute(r_fx, BASSAttribute.BASS_ATTRIB_FREQ,
                                    r_channelInfo.freq * r_speedFactor);
                            }
                            else
                            {
                                Bass.BASS_ChannelSetAttribute(r_fx, BASSAttribute.BASS_ATTRIB_FREQ, 0);
                            }

                            // Each kept tempo change gets a one-time mix-time sync at its source
                            // position. The new percentage travels as the sync's user value scaled
                            // by 1,000,000, so 2.5% becomes 2,500,000, and SlideProc decodes it.
                            foreach (EventEntry r_eventEntry in r_fxList)
                            {
                                long r_position2 = Bass.BASS_ChannelSeconds2Bytes(r_fx, r_eventEntry.Position);
                                int r_item = (int)((float)r_eventEntry.Data * 1000000f);
                                BassMix.BASS_Mixer_ChannelSetSync(r_fx, BASSSync.BASS_SYNC_POS | BASSSync.BASS_SYNC_MIXTIME | BASSSync.BASS_SYNC_ONETIME,
                                    r_position2, slideProc, new IntPtr(r_item));
                            }

                            // Fade-In/Fade-Out 
                            if (useFading)
                            {
                                // Fade-In
                                BASS_BFX_VOLUME_ENV r_eData = new BASS_BFX_VOLUME_ENV(r_mediaEntry.VolumePointsToBFXNodes(
                                    r_cuePoint, Bass.BASS_ChannelBytes2Seconds(r_stream, Bass.BASS_ChannelGetLength(r_stream)), 0));
                                // The fade-in envelope is built from the entry's volume points,
                                // relative to the cue point and the track length in seconds. It is
                                // attached as a priority-0 BFX envelope only when it has nodes.
                                if (r_eData != null && r_eData.lNodeCount > 0)
                                {
                                    Bass.BASS_FXSetParameters(Bass.BASS_ChannelSetFX(r_stream, BASSFXType.BASS_FX_BFX_VOLUME_ENV, 0), r_eData);
                                }

                                // Fade-Out
                                r_eData = new BASS_BFX_VOLUME_ENV(r_mediaEntry.VolumePointsToBFXNodes(
                                    Bass.BASS_ChannelBytes2Seconds(r_stream, Bass.BASS_ChannelGetLength(r_stream)), 0, isLastTrack));
                                // The fade-out envelope is a second priority-0 BFX envelope built
                                // from the volume points. Both envelopes stack with the gain
                                // effect added earlier.
                                if (r_eData != null && r_eData.lNodeCount > 0)
                                {
                                    Bass.BASS_FXSetParameters(Bass.BASS_ChannelSetFX(r_stream, BASSFXType.BASS_FX_BFX_VOLUME_ENV, 0), r_eData);
                                }
                            }

                            // The start position is applied again through BASSmix now that the
                            // source is in the mixer, so mixing begins at CueIn.
                            BassMix.BASS_Mixer_ChannelSetPosition(r_fx, r_startPos);

                            // The last entry adds its full played length to totalLength and, if it
                            // has a Next cue point, sets nextTrackPos to r_position plus its next
                            // offset. Earlier entries add only the span up to their Next point,
                            // because the following entry starts there. Example: two 180 s tracks
                            // whose first has Next at 170 s give 170 + 180 = 350 s.
                            if (r_k == trackCount)
                            {
                                totalLength += Bass.BASS_ChannelSeconds2Bytes(r_mixerStream, Bass.BASS_ChannelBytes2Seconds(r_stream, r_length));
                                if (r_cuePoint.Next != double.MaxValue)
                                {
                                    nextTrackPos = (r_position + 
                                        Bass.BASS_ChannelSeconds2Bytes(r_mixerStream, Bass.BASS_ChannelBytes2Seconds(r_stream, r_nextTrackOffset)));
                                }
                            }
                            else
                            {
                                totalLength += Bass.BASS_ChannelSeconds2Bytes(r_mixerStream, Bass.BASS_ChannelBytes2Seconds(r_stream, r_nextTrackOffset));
                            }
                            // Moves the placement offset forward by this entry's next offset. The
                            // following source then begins at this one's Next point, and this
                            // entry's tail overlaps it.
                            r_position += Bass.BASS_ChannelSeconds2Bytes(r_mixerStream, Bass.BASS_ChannelBytes2Seconds(r_fx, r_nextTrackOffset));
                        }
                        else
                        {
                            Bass.BASS_StreamFree(r_stream);
                        }
                    }
                }
            }
            return r_mixerStream;
        }

        /// <summary>
        /// Reads the name, summed duration and track count of a playlist file without building any
        /// stream. Returns false and leaves the ref values untouched when loading fails.
        /// </summary>
        public static bool GetPlaylistInfo(string plsFilename, ref TimeSpan totalDuration, ref int trackCount, ref string plsName)
        {
            bool r_retval = false;
            using (MediaLibrary r_mediaLibrary = MediaLibrary.Create(plsFilename, 0, false, true, false, false))
            {
                r_mediaLibrary.NeverUseSyncedPFP = true;
                if (r_mediaLibrary.Load(string.Empty, null))
                {
                    plsName = r_mediaLibrary.Name;
                    totalDuration = r_mediaLibrary.SumDuration;
                    trackCount = r_mediaLibrary.TrackCount;
                    r_retval = true;
                }
            }
            return r_retval;
        }

        /// <summary>
        /// Handles from CreateSourceStream may be streams or MOD music. BASS_StreamFree fails on a
        /// music handle, so BASS_MusicFree is tried next; a 0 handle makes both calls fail
        /// harmlessly.
        /// </summary>
        public static void FreeStream(int stream)
        {
            if (!Bass.BASS_StreamFree(stream))
            {
                Bass.BASS_MusicFree(stream);
            }
        }

        #endregion

        #region Position methods

        /// <summary>
        /// Snaps a byte position to the value BASS gives back for the same time, a whole
        /// sample-frame boundary, by converting bytes to seconds and back. Negative values,
        /// long.MaxValue (the 'no position' value used above) and channel 0 pass through unchanged.
        /// Example: for 16-bit stereo at 4 bytes per frame, 1003 comes back as 1000.
        /// </summary>
        public static long AdjustPosition(int channel, long position)
        {
            if (position < 0 || position == long.MaxValue || channel == 0)
            {
                return position;
            }
            return Bass.BASS_ChannelSeconds2Bytes(channel, Bass.BASS_ChannelBytes2Seconds(channel, position));
        }

        #endregion

        #region Memory Buffer methods

        /// <summary>
        /// Reads a whole file into a new array when its length is at most bufferSize, or at any
        /// size when bufferSize is negative. Returns null for an empty name, a larger file or any
        /// exception. A limit of 0 admits only empty files.
        /// </summary>
        internal static byte[] ReadAllBytes(string filename, int bufferSize)
        {
            byte[] r_buffer = null;
            try
            {
                if (!string.IsNullOrEmpty(filename))
                {
                    using (FileStream r_f = File.OpenRead(filename))
                    {
                        // The limit is checked against the file length before allocating, so an
                        // oversized file costs no memory and simply yields null.
                        if (bufferSize < 0 || r_f.Length <= bufferSize)
                        {
                            int r_offset = 0;
                            int r_length2 = 0;
                            int r_bufferLength = (int)r_f.Length;
                            r_buffer = new byte[r_bufferLength];
                            while (r_bufferLength > 0)
                            {
                                // r_offset holds the byte count returned by Read and r_length2 the
                                // fill position. A single Read may return fewer bytes than
                                // requested, so the loop repeats until everything is read or Read
                                // returns 0.
                                r_offset = r_f.Read(r_buffer, r_length2, r_bufferLength);
                                if (r_offset <= 0)
                                {
                                    break;
                                }
                                r_bufferLength -= r_offset;
                                r_length2 += r_offset;
                            }
                        }
                        r_f.Close();
                    }
                }
            }
            catch
            {
                r_buffer = null;
            }
            return r_buffer;
        }

        #endregion

        #region ReplayGain methods

        /// <summary>
        /// Measures the replay gain of an open decoding channel by attaching the measuring effect
        /// and decoding the channel to its end, then restores the earlier position. Returns a
        /// linear factor, with -6 dB coming back as about 0.501. It returns float.MinValue when the
        /// effect cannot be set, its parameters cannot be read, or the gain is below -60 dB. peak
        /// stays float.MinValue unless a non-negative peak was measured.
        /// </summary>
        public static float GetReplayGain(int channel, ref float peak)
        {
            // float.MinValue marks 'not measured' for both outputs, so callers can tell a failure
            // from a real gain.
            float r_replayGain = float.MinValue;
            peak = float.MinValue;

            long r_currentPos = Bass.BASS_ChannelGetPosition(channel);
            // The effect measures while data passes through it, so it has to be attached before
            // DecodeAllData runs.
            int r_fx = Bass.BASS_ChannelSetFX(channel, ReplayGainFXType, 0);
            if (r_fx != 0)
            {
                Utils.DecodeAllData(channel, false);
                BASS_NFX_ReplayGain r_rg = new BASS_NFX_ReplayGain();
                if (Bass.BASS_FXGetParameters(r_fx, r_rg))
                {
                    if (r_rg.fReplayGain >= -60f)
                    {
                        r_replayGain = (float)Utils.DBToLevel(r_rg.fReplayGain, 1.0);
                    }
                    if (r_rg.fPeak >= 0.0f)
                    {
                        peak = r_rg.fPeak;
                    }
                }
            }
            // The position is restored even when the measurement failed, so the caller can go on
            // using the channel.
            Bass.BASS_ChannelSetPosition(channel, r_currentPos);
            return r_replayGain;
        }

        /// <summary>
        /// Performs the same measurement on a private stream opened from the file without pre-scan,
        /// and frees that stream before returning. A file that will not open returns float.MinValue
        /// with peak float.MinValue.
        /// </summary>
        public static float GetReplayGain(string filename, ref float peak)
        {
            float r_replayGain = float.MinValue;
            peak = float.MinValue;
            int channel = CreateSourceStream(filename, false);
            if (channel == 0)
            {
                return r_replayGain;
            }
            int r_fx = Bass.BASS_ChannelSetFX(channel, ReplayGainFXType, 0);
            if (r_fx != 0)
            {
                Utils.DecodeAllData(channel, false);
                BASS_NFX_ReplayGain r_rg = new BASS_NFX_ReplayGain();
                if (Bass.BASS_FXGetParameters(r_fx, r_rg))
                {
                    if (r_rg.fReplayGain >= -60f)
                    {
                        r_replayGain = (float)Utils.DBToLevel(r_rg.fReplayGain, 1.0);
                    }
                    if (r_rg.fPeak >= 0.0f)
                    {
                        peak = r_rg.fPeak;
                    }
                }
            }
            FreeStream(channel);
            return r_replayGain;
        }

        /// <summary>
        /// Opens the memory block with the same flags and MOD fallback as the file path, hands the
        /// channel to the channel overload, then frees the stream. The memory only has to stay
        /// valid for this call. A null pointer returns float.MinValue.
        /// </summary>
        public static float GetReplayGain(IntPtr memory, long length, ref float peak)
        {
            float r_replayGain = float.MinValue;
            peak = float.MinValue;
            if (memory != IntPtr.Zero)
            {
                BASSFlag r_flags = BASSFlag.BASS_STREAM_DECODE;
                if (!Global.Context.Settings.NoPrescan)
                {
                    r_flags |= BASSFlag.BASS_STREAM_PRESCAN;
                }
                if (Global.Context.Settings.DecodeUse32Bit)
                {
                    r_flags |= BASSFlag.BASS_MUSIC_FLOAT;
                }
                else
                {
                    r_flags &= ~BASSFlag.BASS_MUSIC_FLOAT;
                }
                int r_source = Bass.BASS_StreamCreateFile(memory, 0L, length, r_flags);
                if (r_source == 0)
                {
                    BASSFlag r_flagsMusic = BASSFlag.BASS_STREAM_DECODE | BASSFlag.BASS_MUSIC_PRESCAN | BASSFlag.BASS_MUSIC_RAMPS;
                    if (Global.Context.Settings.DecodeUse32Bit)
                    {
                        r_flagsMusic |= BASSFlag.BASS_MUSIC_FLOAT;
                    }
                    else
                    {
                        r_flagsMusic &= ~BASSFlag.BASS_MUSIC_FLOAT;
                    }
                    // The music loader takes an int length, so length is narrowed here.
                    r_source = Bass.BASS_MusicLoad(memory, 0L, (int)length, r_flagsMusic, 44100);
                }
                if (r_source == 0)
                {
                    return r_replayGain;
                }
                r_replayGain = GetReplayGain(r_source, ref peak);
                FreeStream(r_source);
            }
            return r_replayGain;
        }

        /// <summary>
        /// Combines the global ReplayGainMode with the track's stored values into one linear volume
        /// factor. Null tracks and embedded types get 1, since their member tracks receive their
        /// own factor when the playlist is mixed. Tags count as valid when the peak lies strictly
        /// between 0 and 2 and the gain is at least -60 dB, but the factors themselves come from
        /// track.ReplayGain and track.ReplayGainPeak. A mode not listed returns 1.
        /// </summary>
        public static float GetReplayGainFactor(MediaEntry track)
        {
            if (track == null || track.IsEmbeddedType)
            {
                return 1.0f;
            }

            float r_retval = 1.0f;
            switch (Global.Context.Settings.ReplayGainMode)
            {
                case ReplayGainMode.Off:
                    r_retval = 1.0f;
                    break;
                // Normalization scales the peak up to full scale: a peak of 0.8 gives 1 / 0.8 =
                // 1.25.
                case ReplayGainMode.Normalization:
                    if (track.TAGs != null && track.TAGs.replaygain_track_peak > 0.0f && 
                        track.TAGs.replaygain_track_peak < 2.0f)
                    {
                        r_retval = 1.0f / track.ReplayGainPeak;
                    }
                    else
                    {
                        r_retval = 1.0f;
                    }
                    break;
                // ReplayGain mode applies the stored gain, but a boost above 1 is capped where it
                // would push the peak past 1: gain 1.5 with peak 0.8 yields 1.25. Tracks without a
                // valid gain tag use ReplayGainDefault converted from dB, so -6 dB gives about
                // 0.5.
                case ReplayGainMode.ReplayGain:
                    if (track.TAGs != null && track.TAGs.replaygain_track_gain >= -60f)
                    {
                        if (track.ReplayGain > 1.0f)
                        {
                            if (track.TAGs != null && track.TAGs.replaygain_track_peak > 0.0f && 
                                track.TAGs.replaygain_track_peak < 2.0f && track.ReplayGain > 1.0f / track.ReplayGainPeak)
                            {
                                r_retval = 1.0f / track.ReplayGainPeak;
                            }
                            else
                            {
                                r_retval = track.ReplayGain;
                            }
                        }
                        else
                        {
                            r_retval = track.ReplayGain;
                        }
                    }
                    else
                    {
                        r_retval = (float)Utils.DBToLevel(Global.Context.Settings.ReplayGainDefault, 1.0);
                    }
                    break;
                // Combined mode multiplies normalization by the replay gain with boosts removed.
                // Peak 0.5 and gain 0.7 give 2.0 * 0.7 = 1.4, while peak 0.5 and gain 1.3 give 2.0
                // * 1.0 = 2.0.
                case ReplayGainMode.NormalizationReplayGain:
                    float r_normalize = 1.0f;
                    if (track.TAGs != null && track.TAGs.replaygain_track_peak > 0.0f && 
                        track.TAGs.replaygain_track_peak < 2.0f)
                    {
                        r_normalize = 1.0f / track.ReplayGainPeak;
                    }
                    else
                    {
                        r_normalize = 1.0f;
                    }
                    float r_replaygain = 1.0f;
                    if (track.TAGs != null && track.TAGs.replaygain_track_gain >= -60f)
                    {
                        if (track.ReplayGain > 1.0f)
                        {
                            r_replaygain = 1.0f;
                        }
                        else
                        {
                            r_replaygain = track.ReplayGain;
                        }
                    }
                    else
                    {
                        r_replaygain =  (float)Utils.DBToLevel(Global.Context.Settings.ReplayGainDefault, 1.0);
                    }
                    r_retval = r_normalize * r_replaygain;
                    break;
                // Dynamic mode treats boosts as ReplayGain mode does, but lifts each attenuation
                // by 1 - ReplayGainMaximum. Gain 0.6 with ReplayGainMaximum 0.8 gives 0.8, and
                // 0.95 gives 1.15. The default gain is lifted the same way.
                case ReplayGainMode.DynamicReplayGain:
                    if (track.TAGs != null && track.TAGs.replaygain_track_gain >= -60f)
                    {
                        if (track.ReplayGain > 1.0f)
                        {
                            if (track.TAGs != null && track.TAGs.replaygain_track_peak > 0.0f && 
                                track.TAGs.replaygain_track_peak < 2.0f && track.ReplayGain > 1.0f / track.ReplayGainPeak)
                            {
                                r_retval = 1.0f / track.ReplayGainPeak;
                            }
                            else
                            {
                                r_retval = track.ReplayGain;
                            }
                        }
                        else
                        {
                            r_retval = track.ReplayGain + (1.0f - Global.Context.Settings.ReplayGainMaximum);
                        }
                    }
                    else
                    {
                        r_retval = (float)Utils.DBToLevel(Global.Context.Settings.ReplayGainDefault, 1.0) + 
                            (1.0f - Global.Context.Settings.ReplayGainMaximum);
                    }
                    break;
            }
            return r_retval;
        }

        #endregion

        #region Cuepoint methods

        /// <summary>
        /// Normalizes a hook cue point in place against the hooker's duration and the hook fade
        /// lengths in the mixing config, given in milliseconds. Unset values are -1 for CueIn and
        /// FullLevel and double.MaxValue for FadeOut, Next and CueOut. Each step clears or swaps
        /// values that break the order CueIn, FullLevel, FadeOut, CueOut, with Next between CueIn
        /// and CueOut. When validateOnly is false, missing fade-in, fade-out and next points are
        /// also filled in. Later checks rely on earlier clears, so the step order matters.
        /// </summary>
        public static void ValidateHookCuePoint(MediaEntry hooker, CuePoint cp, MixingConfig mixing,
            bool validateOnly)
        {
            // A CueOut at or past the end, or one that is not positive, means play to the end.
            if (cp.CueOut >= hooker.Duration.TotalSeconds || cp.CueOut <= 0.0)
            {
                cp.CueOut = double.MaxValue;
            }
            // Equal CueIn and FullLevel mean there is no fade-in ramp, so FullLevel is cleared.
            // Reversed values, both non-negative, are swapped: CueIn 5 with FullLevel 2 becomes
            // CueIn 2 with FullLevel 5.
            if (cp.FullLevel == cp.CueIn)
            {
                cp.FullLevel = -1.0;
            }
            if (cp.CueIn > cp.FullLevel && cp.CueIn >= 0.0 && cp.FullLevel >= 0.0)
            {
                double r_a = cp.FullLevel;
                cp.FullLevel = cp.CueIn;
                cp.CueIn = r_a;
            }
            // When both start points are unset and defaults are wanted, the hook starts at 0 with
            // a fade-in of MIXING_HookFadeInLength ms, so 500 ms gives FullLevel 0.5. That value
            // is dropped again if the hook is no longer than the ramp.
            if (!validateOnly && cp.CueIn == -1.0 && cp.FullLevel == -1.0)
            {
                cp.CueIn = 0.0;
                cp.FullLevel = mixing.MIXING_HookFadeInLength / 1000.0;
                if (cp.FullLevel >= hooker.Duration.TotalSeconds)
                {
                    cp.FullLevel = -1.0;
                }
            }
            // A CueIn still later than FullLevel, typically because FullLevel is unset at -1, gets
            // a default ramp after CueIn. In validate-only mode it gets no ramp at all.
            if (cp.CueIn > cp.FullLevel)
            {
                if (!validateOnly)
                {
                    cp.FullLevel = cp.CueIn + (mixing.MIXING_HookFadeInLength / 1000.0);
                }
                else
                {
                    cp.FullLevel = -1.0;
                }
            }
            // Points past the end or past CueOut are cleared. With CueOut unset at
            // double.MaxValue, only the duration bound applies.
            if (cp.FullLevel >= hooker.Duration.TotalSeconds || cp.FullLevel > cp.CueOut)
            {
                cp.FullLevel = -1.0;
            }
            if (cp.CueIn >= hooker.Duration.TotalSeconds || cp.CueIn > cp.CueOut)
            {
                cp.CueIn = -1.0;
            }
            // A fade-out that begins before the fade-in has finished, or before CueIn, is cleared.
            if (cp.FadeOut < cp.FullLevel || cp.FadeOut < cp.CueIn)
            {
                cp.FadeOut = double.MaxValue;
            }
            if (cp.CueOut < cp.CueIn)
            {
                cp.CueOut = double.MaxValue;
            }
            // Next must lie at or after CueIn, above 0 and no later than CueOut; otherwise it is
            // cleared.
            if (cp.Next < cp.CueIn || cp.Next <= 0.0 || cp.Next > cp.CueOut)
            {
                cp.Next = double.MaxValue;
            }
            if (cp.FadeOut >= cp.CueOut)
            {
                cp.FadeOut = double.MaxValue;
            }
            // A FadeOut with no CueOut becomes the CueOut, and FadeOut is cleared.
            if (cp.FadeOut >= 0.0 && cp.FadeOut != double.MaxValue && cp.CueOut == double.MaxValue)
            {
                cp.CueOut = cp.FadeOut;
                cp.FadeOut = double.MaxValue;
            }
            // When both are set and CueOut lies before FadeOut, the two are swapped so that the
            // fade comes first.
            if (cp.CueOut < cp.FadeOut && cp.CueOut >= 0.0 && cp.FadeOut >= 0.0
               && cp.CueOut != double.MaxValue && cp.FadeOut != double.MaxValue)
            {
                double r_b = cp.FadeOut;
                cp.FadeOut = cp.CueOut;
                cp.CueOut = r_b;
            }
            // Default fade-out is MIXING_HookFadeOutLength ms before CueOut, or before the end
            // when CueOut is unset. A 180 s hook with 3000 ms gives FadeOut 177.
            if (!validateOnly)
            {
                if ((cp.CueOut == double.MaxValue && cp.FadeOut == double.MaxValue && hooker.Duration > TimeSpan.Zero) ||
                    (cp.FadeOut != double.MaxValue && cp.CueOut < cp.FadeOut))
                {
                    cp.FadeOut = (cp.CueOut == double.MaxValue ? hooker.Duration.TotalSeconds : cp.CueOut) - (mixing.MIXING_HookFadeOutLength / 1000.0);
                }
            }
            // Checked again after the default, which can land before the ramp, or at or below 0,
            // on short hooks.
            if (cp.FadeOut < cp.FullLevel || cp.FadeOut < cp.CueIn || cp.FadeOut <= 0.0)
            {
                cp.FadeOut = double.MaxValue;
            }
            // Default Next lies halfway through the fade-out when both ends are known: CueOut 170
            // and FadeOut 166 give 168. Otherwise it is half a fade-out length before CueOut or
            // the end, for example 180 - 3000/2000 = 178.5.
            if (!validateOnly && cp.Next == double.MaxValue && cp.CueOut != double.MaxValue && cp.FadeOut != double.MaxValue)
            {
                cp.Next = cp.CueOut - ((cp.CueOut - cp.FadeOut) / 2.0);
            }
            else if (!validateOnly)
            {
                if ((cp.CueOut == double.MaxValue && cp.Next == double.MaxValue && hooker.Duration > TimeSpan.Zero) ||
                    (cp.Next != double.MaxValue && cp.CueOut < cp.Next))
                {
                    cp.Next = (cp.CueOut == double.MaxValue ? hooker.Duration.TotalSeconds : cp.CueOut) - (mixing.MIXING_HookFadeOutLength / 2000.0);
                }
            }
            // Final range check, so a derived Next never lies before CueIn or after CueOut.
            if (cp.Next < cp.CueIn || cp.Next <= 0.0 || cp.Next > cp.CueOut)
            {
                cp.Next = double.MaxValue;
            }
        }

        /// <summary>
        /// Applies the same rules in the same order as ValidateHookCuePoint, but takes its defaults
        /// from MIXING_ManualFadeInLength and MIXING_ManualFadeOutLength and its bounds from the
        /// entry's duration. The two methods have to stay in step, or hook and normal cue points
        /// end up ordered differently.
        /// </summary>
        public static void ValidateCuePoint(MediaEntry entry, CuePoint cp, MixingConfig mixing, bool validateOnly)
        {
            if (cp.CueOut >= entry.Duration.TotalSeconds || cp.CueOut <= 0.0)
            {
                cp.CueOut = double.MaxValue;
            }
            if (cp.FullLevel == cp.CueIn)
            {
                cp.FullLevel = -1.0;
            }
            if (cp.CueIn > cp.FullLevel && cp.CueIn >= 0.0 && cp.FullLevel >= 0.0)
            {
                double r_a = cp.FullLevel;
                cp.FullLevel = cp.CueIn;
                cp.CueIn = r_a;
            }
            // Default fade-in uses the manual length, so 1000 ms gives CueIn 0 and FullLevel 1.0.
            // It is cleared if the track is not longer than that.
            if (!validateOnly && cp.CueIn == -1.0 && cp.FullLevel == -1.0)
            {
                cp.CueIn = 0.0;
                cp.FullLevel = mixing.MIXING_ManualFadeInLength / 1000.0;
                if (cp.FullLevel >= entry.Duration.TotalSeconds)
                {
                    cp.FullLevel = -1.0;
                }
            }
            if (cp.CueIn > cp.FullLevel)
            {
                if (!validateOnly)
                {
                    cp.FullLevel = cp.CueIn + (mixing.MIXING_ManualFadeInLength / 1000.0);
                }
                else
                {
                    cp.FullLevel = -1.0;
                }
            }
            if (cp.FullLevel >= entry.Duration.TotalSeconds || cp.FullLevel > cp.CueOut)
            {
                cp.FullLevel = -1.0;
            }
            if (cp.CueIn >= entry.Duration.TotalSeconds || cp.CueIn > cp.CueOut)
            {
                cp.CueIn = -1.0;
            }
            if (cp.FadeOut < cp.FullLevel || cp.FadeOut < cp.CueIn)
            {
                cp.FadeOut = double.MaxValue;
            }
            if (cp.CueOut < cp.CueIn)
            {
                cp.CueOut = double.MaxValue;
            }
            if (cp.Next < cp.CueIn || cp.Next <= 0.0 || cp.Next > cp.CueOut)
            {
                cp.Next = double.MaxValue;
            }
            if (cp.FadeOut >= cp.CueOut)
            {
                cp.FadeOut = double.MaxValue;
            }
            if (cp.FadeOut >= 0.0 && cp.FadeOut != double.MaxValue && cp.CueOut == double.MaxValue)
            {
                cp.CueOut = cp.FadeOut;
                cp.FadeOut = double.MaxValue;
            }
            if (cp.CueOut < cp.FadeOut && cp.CueOut >= 0.0 && cp.FadeOut >= 0.0
                && cp.CueOut != double.MaxValue && cp.FadeOut != double.MaxValue)
            {
                double r_b = cp.FadeOut;
                cp.FadeOut = cp.CueOut;
                cp.CueOut = r_b;
            }
            // Default fade-out uses MIXING_ManualFadeOutLength ms before CueOut or the end. A 200
            // s track with 4000 ms gives FadeOut 196.
            if (!validateOnly)
            {
                if ((cp.CueOut == double.MaxValue && cp.FadeOut == double.MaxValue && entry.Duration > TimeSpan.Zero) ||
                    (cp.FadeOut != double.MaxValue && cp.CueOut < cp.FadeOut))
                {
                    cp.FadeOut = (cp.CueOut == double.MaxValue ? entry.Duration.TotalSeconds : cp.CueOut) - (mixing.MIXING_ManualFadeOutLength / 1000.0);
                }
            }
            if (cp.FadeOut < cp.FullLevel || cp.FadeOut < cp.CueIn || cp.FadeOut <= 0.0)
            {
                cp.FadeOut = double.MaxValue;
            }
            // Default Next is the fade-out midpoint when CueOut and FadeOut are both known.
            // Otherwise it is half the manual fade-out length before CueOut or the end.
            if (!validateOnly && cp.Next == double.MaxValue && cp.CueOut != double.MaxValue && cp.FadeOut != double.MaxValue)
            {
                cp.Next = cp.CueOut - ((cp.CueOut - cp.FadeOut) / 2.0);
            }
            else if (!validateOnly)
            {
                if ((cp.CueOut == double.MaxValue && cp.Next == double.MaxValue && entry.Duration > TimeSpan.Zero) ||
                    (cp.Next != double.MaxValue && cp.CueOut < cp.Next))
                {
                    cp.Next = (cp.CueOut == double.MaxValue ? entry.Duration.TotalSeconds : cp.CueOut) - (mixing.MIXING_ManualFadeOutLength / 2000.0);
                }
            }
            if (cp.Next < cp.CueIn || cp.Next <= 0.0 || cp.Next > cp.CueOut)
            {
                cp.Next = double.MaxValue;
            }
        }

        /// <summary>
        /// Validation only, with no mixing config. It applies the same ordering checks as the
        /// validateOnly path of the other overloads, clearing or swapping inconsistent points but
        /// never inventing defaults.
        /// </summary>
        public static void ValidateCuePoint(MediaEntry entry, CuePoint cp)
        {
            if (cp.CueOut >= entry.Duration.TotalSeconds || cp.CueOut <= 0.0)
            {
                cp.CueOut = double.MaxValue;
            }
            if (cp.FullLevel == cp.CueIn)
            {
                cp.FullLevel = -1.0;
            }
            if (cp.CueIn > cp.FullLevel && cp.CueIn >= 0.0 && cp.FullLevel >= 0.0)
            {
                double r_a = cp.FullLevel;
                cp.FullLevel = cp.CueIn;
                cp.CueIn = r_a;
            }
            // With no default ramp available here, a CueIn that is still later than FullLevel
            // simply leaves FullLevel unset.
            if (cp.CueIn > cp.FullLevel)
            {
                cp.FullLevel = -1.0;
            }
            if (cp.FullLevel >= entry.Duration.TotalSeconds || cp.FullLevel > cp.CueOut)
            {
                cp.FullLevel = -1.0;
            }
            if (cp.CueIn >= entry.Duration.TotalSeconds || cp.CueIn > cp.CueOut)
            {
                cp.CueIn = -1.0;
            }
            if (cp.FadeOut < cp.FullLevel || cp.FadeOut < cp.CueIn)
            {
                cp.FadeOut = double.MaxValue;
            }
            if (cp.CueOut < cp.CueIn)
            {
                cp.CueOut = double.MaxValue;
            }
            if (cp.Next < cp.CueIn || cp.Next <= 0.0 || cp.Next > cp.CueOut)
            {
                cp.Next = double.MaxValue;
            }
            if (cp.FadeOut >= cp.CueOut)
            {
                cp.FadeOut = double.MaxValue;
            }
            if (cp.FadeOut >= 0.0 && cp.FadeOut != double.MaxValue && cp.CueOut == double.MaxValue)
            {
                cp.CueOut = cp.FadeOut;
                cp.FadeOut = double.MaxValue;
            }
            if (cp.CueOut < cp.FadeOut && cp.CueOut >= 0.0 && cp.FadeOut >= 0.0
                && cp.CueOut != double.MaxValue && cp.FadeOut != double.MaxValue)
            {
                double r_b = cp.FadeOut;
                cp.FadeOut = cp.CueOut;
                cp.CueOut = r_b;
            }
            if (cp.FadeOut < cp.FullLevel || cp.FadeOut < cp.CueIn || cp.FadeOut <= 0.0)
            {
                cp.FadeOut = double.MaxValue;
            }
            if (cp.Next < cp.CueIn || cp.Next <= 0.0 || cp.Next > cp.CueOut)
            {
                cp.Next = double.MaxValue;
            }
        }

        #endregion

        /// <summary>
        /// Mix-time sync callback fired when a tempo-change position is reached. The user value
        /// carries the new tempo in percent times 1,000,000. The rate becomes the native rate times
        /// 1 + percent/100, so 5,000,000 means 5% and 44100 Hz becomes 46305 Hz. For 0% it becomes
        /// 0, which is BASS's default rate.
        /// </summary>
        private static void SlideProc(int a_handle, int a_channel, int a_data, IntPtr a_user)
        {
            // Tempo im FX-Stream aendern ... a_user = Tempo im Misch-Stream
            float r_fun = a_user.ToInt32() / 1000000.0f;

            // BASS_ChannelGetInfo reports the channel's native rate, which the earlier rate
            // changes do not affect, so each tempo change is absolute rather than compounded.
            var r_inf = Bass.BASS_ChannelGetInfo(a_channel);
            if (r_fun != 0.0f)
            {
                Bass.BASS_ChannelSetAttribute(a_channel, BASSAttribute.BASS_ATTRIB_FREQ,
                    r_inf.freq * (1.0f + (r_fun / 100.0f)));
            }
            else
            {
                Bass.BASS_ChannelSetAttribute(a_channel, BASSAttribute.BASS_ATTRIB_FREQ, 0);
            }
        }

        #region Static track methods

        /// <summary>
        /// Saves on a thread-pool task from a clone taken now, so the caller is not blocked and
        /// later edits to the caller's entry do not leak into the save. A null entry is ignored.
        /// </summary>
        public static void SaveTrackData(MediaEntry entry, SaveMetaDataType what)
        {
            if (entry == null)
            {
                return;
            }
            MediaEntry r_entry = entry.Clone(false);
            Task.Run(() =>
            {
                PlayerHelper.SaveTrackDataAsync(r_entry, what);
            });
        }

        /// <summary>
        /// Does the actual writing on the calling thread. The metadata side file is written when
        /// both metadata-file settings are on and what is not Nothing. Local audio files then have
        /// their tags written through TagWriterWorker with the same SaveMetaDataType, and
        /// TAGsLastRead is stamped with the local time.
        /// </summary>
        public static void SaveTrackDataAsync(MediaEntry entry, SaveMetaDataType what)
        {
            if (Global.Context.Settings.UseMetaDataFile && Global.Context.Settings.AutoSaveMetaDataFile && 
                what != SaveMetaDataType.Nothing)
            {
                entry.SaveMetaDataToFile(true);
            }
            // The tag write is gated only by the entry being a local audio file, not by what.
            if (entry.IsAudioFile && !entry.IsURL)
            {
                TagWriterWorker.Save(entry.TAGs, what);
                entry.TAGsLastRead = DateTime.Now;
            }
        }

        #endregion

        #region FilePath methods

        /// <summary>
        /// Resolves a playlist location to a usable path or URL. Absolute local paths are
        /// normalized, URIs are parsed, and relative paths are anchored to baseDir, or to baseDrive
        /// when they start with a directory separator. Null gives an empty string, and names with
        /// invalid path characters are returned as given. An exception inside a branch is swallowed
        /// and leaves the value as it was before that step.
        /// </summary>
        public static string LocationToFilePath(string baseDrive, string baseDir, string location)
        {
            if (location == null)
            {
                return string.Empty;
            }
            if (FilePathHasInvalidChars(location))
            {
                return location;
            }
            // Trailing separators are trimmed first, so 'C:\Music\' and 'C:\Music' resolve the
            // same way.
            string r_fileName = location.TrimEnd(new char[]
            {
                System.IO.Path.DirectorySeparatorChar,
                System.IO.Path.AltDirectorySeparatorChar
            });
            // Paths that ShareCollection accepts are only made canonical with GetFullPath, which
            // resolves '.' and '..' segments.
            if (ShareCollection.IsValidFilePath(r_fileName))
            {
                r_fileName = Path.GetFullPath(r_fileName);
            }
            else
            {
                // A colon past index 1 cannot belong to a drive letter, which marks a URI-like
                // location such as one with a scheme prefix.
                if (r_fileName.IndexOf(':') > 1)
                {
                    if (Uri.IsWellFormedUriString(r_fileName, UriKind.RelativeOrAbsolute))
                    {
                        try
                        {
                            var r_uri = new Uri(r_fileName);
                            // For the scheme given by DecryptableString.Get(59032), the URI's
                            // local path is used. If the volume separator appears after index 1,
                            // the text is cut to start one character before it, dropping whatever
                            // precedes the drive letter. Other schemes keep the full absolute URI
                            // text.
                            if (r_uri.Scheme.Equals(DecryptableString.Get(59032)))
                            {
                                r_fileName = r_uri.LocalPath;
                                int r_i = r_fileName.IndexOf(System.IO.Path.VolumeSeparatorChar);
                                if (r_i > 1)
                                {
                                    r_fileName = r_fileName.Substring(r_i - 1);
                                }
                            }
                            else
                            {
                                r_fileName = r_uri.AbsoluteUri;
                            }
                        }
                        catch
                        {
                            // If the URI cannot be built, the original location is resolved as a
                            // URI relative to baseDir. If that also fails, the trimmed text is
                            // returned.
                            try
                            {
                                var r_uri = new Uri(new Uri(baseDir), location);
                                r_fileName = r_uri.LocalPath;
                            }
                            catch
                            {
                            }
                        }
                    }
                    else
                    {
                        try
                        {
                            // For a name that is not a well-formed URI, a leading separator is
                            // rooted at baseDrive. A location starting with the
                            // DecryptableString.Get(59044) text is parsed as a URI, and 12
                            // characters are cut from its local path when that path starts with
                            // the DecryptableString.Get(59058) text.
                            if (r_fileName[0] == System.IO.Path.DirectorySeparatorChar)
                            {
                                r_fileName = Path.GetFullPath(baseDrive + r_fileName);
                            }
                            else if (r_fileName.IndexOf(':') < 0)
                            {
                                r_fileName = Path.GetFullPath(Path.Combine(baseDir, r_fileName));
                            }
                            else if (r_fileName.StartsWith(DecryptableString.Get(59044)))
                            {
                                var r_uri = new Uri(r_fileName);
                                r_fileName = r_uri.LocalPath;
                                if (r_fileName.StartsWith(DecryptableString.Get(59058)))
                                {
                                    r_fileName = r_fileName.Substring(12);
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                else
                {
                    // Here the name has no colon beyond a possible drive letter. Locations
                    // starting with the DecryptableString.Get(20522) text are left alone. Others
                    // are rooted at baseDrive when they begin with a separator and joined with
                    // baseDir otherwise, so 'D:\Lists' and 'music\a.mp3' give
                    // 'D:\Lists\music\a.mp3'.
                    if (!r_fileName.StartsWith(DecryptableString.Get(20522)))
                    {
                        if (r_fileName.Length > 0)
                        {
                            try
                            {
                                if (r_fileName[0] == System.IO.Path.DirectorySeparatorChar)
                                {
                                    r_fileName = Path.GetFullPath(baseDrive + r_fileName);
                                }
                                else
                                {
                                    r_fileName = Path.GetFullPath(Path.Combine(baseDir, r_fileName));
                                }
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            // A location made only of separators trims to empty and stays empty.
                            r_fileName = string.Empty;
                        }
                    }
                }
            }
            return r_fileName;
        }

        /// <summary>
        /// Turns a stored path into the form written to a playlist. The path becomes UNC when UNC
        /// saving is on, globally or through useUNC, and the path lies on no share or on a global
        /// file-system share. Otherwise it is made relative to baseDir unless absolute paths are
        /// requested. Only local-looking names are changed: those with no colon or a colon at index
        /// 0 or 1, and not starting with the DecryptableString.Get(20522) text. Null gives empty,
        /// and invalid names come back as given.
        /// </summary>
        public static string FilePathToLocation(string baseDir, string fileName, bool useUNC = false, bool useAbsolute = false)
        {
            if (fileName == null)
            {
                return string.Empty;
            }
            if (PlayerHelper.FilePathHasInvalidChars(fileName))
            {
                return fileName;
            }
            string r_retval = fileName;
            if (r_retval.IndexOf(':') <= 1 &&
                !r_retval.StartsWith(DecryptableString.Get(20522)))
            {
                if (Global.Context.Settings.PLS_SaveUNCPaths || useUNC)
                {
                    Share r_share = ShareCollection.PathToShare(r_retval);
                    // A path on an ordinary share is not converted to UNC and goes through the
                    // same relative logic as the non-UNC branch.
                    if (r_share == null || r_share.IsGlobalFileSystem)
                    {
                        r_retval = ShareCollection.PathToUnc(r_retval);
                    }
                    else
                    {
                        if (!Global.Context.Settings.PLS_SaveAbsolutePaths && !useAbsolute &&
                            !string.IsNullOrEmpty(baseDir))
                        {
                            // Relative form: a baseDir prefix is stripped. On the same drive, only
                            // the drive letter and colon are removed, leaving a path rooted at
                            // that drive. With baseDir 'D:\Lists\', 'D:\Lists\a.mp3' becomes
                            // 'a.mp3' and 'D:\Music\b.mp3' becomes '\Music\b.mp3', which
                            // LocationToFilePath later roots at baseDrive. StartsWith is
                            // case-sensitive, so 'd:\lists\' does not match.
                            if (r_retval.StartsWith(baseDir))
                            {
                                r_retval = r_retval.Substring(baseDir.Length);
                            }
                            else if (baseDir[1] == ':' && r_retval.StartsWith(baseDir.Substring(0, 2)))
                            {
                                r_retval = r_retval.Substring(2);
                            }
                        }
                    }
                }
                else
                {
                    // Same relative logic as the share branch above, without any UNC conversion.
                    if (!Global.Context.Settings.PLS_SaveAbsolutePaths && !useAbsolute &&
                        !string.IsNullOrEmpty(baseDir))
                    {
                        if (r_retval.StartsWith(baseDir))
                        {
                            r_retval = r_retval.Substring(baseDir.Length);
                        }
                        else if (baseDir[1] == ':' && r_retval.StartsWith(baseDir.Substring(0, 2)))
                        {
                            r_retval = r_retval.Substring(2);
                        }
                    }
                }
            }
            return r_retval;
        }

        /// <summary>
        /// Uses the FileInfo constructor as the validity test. An ArgumentException, for example
        /// for invalid path characters, means true, and null or empty counts as valid. Other
        /// exception types thrown by the constructor are not caught and reach the caller.
        /// </summary>
        public static bool FilePathHasInvalidChars(string path)
        {
            bool r_retval = false;
            if (!string.IsNullOrEmpty(path))
            {
                try
                {
                    // Check the path, if it fails, want to return no filename
                    new System.IO.FileInfo(path);
                }
                catch (ArgumentException)
                {
                    r_retval = true;
                }
            }
            return r_retval;
        }

        #endregion

        #region Cuepoint detection

        /// <summary>
        /// Entry point for automatic cue-point detection. It skips null entries, non-audio entries
        /// and URLs that are not downloads. Unless force is set, it also leaves alone entries that
        /// already have CueIn, CueOut or Next. It prefers a WaveForm cached on the tree node under
        /// the DecryptableString.Get(52116) column; otherwise it uses the given source or opens
        /// one. A stream it opened itself is freed at the end, while a caller's source is left
        /// open.
        /// </summary>
        public static void AutomaticCuePointDetection(MediaEntry entry, TreeListNode node, int source, bool force, bool calcReplayGain)
        {
            if (entry == null)
            {
                return;
            }
            if (!entry.IsAudioFile)
            {
                return;
            }
            if (entry.IsURL && !entry.IsDownload)
            {
                return;
            }
            if (!force && (entry.CueIn != -1.0 || entry.CueOut != double.MaxValue || entry.Next != double.MaxValue))
            {
                return;
            }

            WaveForm waveForm = null;
            if (node == null || node[DecryptableString.Get(52116)] == null)
            {
                bool r_sourceCreated = false;
                if (source == 0)
                {
                    source = PlayerHelper.CreateSourceStream(entry.Filename, true);
                    r_sourceCreated = true;
                }
                if (source != 0)
                {
                    // With calcReplayGain, a WaveForm is rendered first so replay gain and peak
                    // can be stored on the entry. Cue points are then taken from that waveform
                    // instead of decoding the source a second time.
                    if (calcReplayGain)
                    {
                        // The waveform uses 3 ms frames and follows the pre-scan, simple-scan and
                        // beat-detection settings, with replay gain measured in the same rendering
                        // pass.
                        waveForm = new WaveForm();
                        waveForm.PreScan = !Global.Context.Settings.NoPrescan;
                        waveForm.FrameResolution = 0.003f;
                        waveForm.UseSimpleScan = Global.Context.Settings.PLAYER_SimpleWaveForm;
                        waveForm.CallbackFrequency = 0;
                        waveForm.DetectBeats = Global.Context.Settings.AUDIO_DetectBeats;
                        waveForm.CalcReplayGain = calcReplayGain;
                        waveForm.RenderStart(source, false, false, 0L);
                        // Values are stored only when valid: a gain of at least -60 dB, converted
                        // to a linear factor, and a peak strictly between 0 and 2.
                        if (waveForm.ReplayGain >= -60f)
                        {
                            entry.ReplayGain = (float)Utils.DBToLevel(waveForm.ReplayGain, 1.0);
                        }
                        if (waveForm.ReplayGainPeak > 0f && waveForm.ReplayGainPeak < 2f)
                        {
                            entry.ReplayGainPeak = waveForm.ReplayGainPeak;
                        }
                        // Passing source 0 makes the detailed overload take its waveform path.
                        AutomaticCuePointDetection(entry, waveForm, 0, null);
                    }
                    else
                    {
                        AutomaticCuePointDetection(entry, waveForm, source, null);
                    }

                    if (r_sourceCreated)
                    {
                        PlayerHelper.FreeStream(source);
                    }
                }
            }
            else
            {
                // A cached waveform makes the rendering and the source unnecessary, so neither is
                // used in this branch.
                waveForm = node[DecryptableString.Get(52116)] as WaveForm;
                AutomaticCuePointDetection(entry, waveForm, 0, null);
            }
        }

        /// <summary>
        /// Computes CueIn, FullLevel, FadeOut, Next and CueOut from level thresholds in the mixing
        /// config for the entry's type, or the config given. A non-zero source is decoded with
        /// Utils level detection. Source 0 without a waveform is treated as a stream and gets
        /// points from configured lengths only. A waveform runs the same level logic as the source
        /// path on the rendered data. Entries shorter than MIXING_NoFadingTrackLength seconds are
        /// left untouched.
        /// </summary>
        public static void AutomaticCuePointDetection(MediaEntry entry, WaveForm waveForm, int source, MixingConfig mixing)
        {
            if (entry == null)
            {
                return;
            }
            if (mixing == null)
            {
                mixing = Global.Context.Config.MixingConfigs[entry.EntryType];
            }
            if (mixing == null)
            {
                return;
            }
            if (entry.Duration.TotalSeconds < mixing.MIXING_NoFadingTrackLength)
            {
                return;
            }
            // ClearAllSeguePoints resets the stored points first, so detection starts from unset
            // values rather than from earlier results.
            if ((mixing.MIXING_ACPDOptions & ACPDMixingOption.ClearAllSeguePoints) == ACPDMixingOption.ClearAllSeguePoints)
            {
                entry.CueIn = -1.0;
                entry.FullLevel = -1.0;
                entry.FadeOut = double.MaxValue;
                entry.Next = double.MaxValue;
                entry.CueOut = double.MaxValue;
            }

            double r_cueInDb = mixing.MIXING_AutoCueInDB;
            double r_cueOutDb = mixing.MIXING_AutoCueOutDB;
            double r_nextDb = mixing.MIXING_AutoNextDB;
            // Thresholds are shifted by the playback gain so they refer to the level heard after
            // that gain. With a replay-gain factor of 0.5 (about -6 dB), a -40 dB threshold
            // becomes about -34 dB on the raw audio, and entry.Gain shifts them the same way.
            if (Global.Context.Settings.ReplayGainWithACPD)
            {
                double r_rgDb = Utils.LevelToDB(GetReplayGainFactor(entry), 1.0);
                r_cueInDb -= r_rgDb;
                r_cueOutDb -= r_rgDb;
                r_nextDb -= r_rgDb;
            }
            if (entry.Gain != 1f)
            {
                double r_gainDb = Utils.LevelToDB(entry.Gain, 1.0);
                r_cueInDb -= r_gainDb;
                r_cueOutDb -= r_gainDb;
                r_nextDb -= r_gainDb;
            }

            if (source != 0)
            {
                double r_cueIn = entry.CueIn;
                double r_cueOut = entry.CueOut;
                double r_next = entry.Next;
                double r_fullLevel = -1;
                double r_fadeOut = double.MaxValue;

                // In next-priority mode, CueIn and Next are detected first and CueOut is derived
                // from Next later; otherwise CueIn and CueOut come first and Next is derived. A
                // negative CueIn is raised to 0. A detected end point past the duration, or not
                // after CueIn, falls back to the duration.
                if (mixing.MIXING_AutoNextPriority)
                {
                    Utils.DetectCuePoints(source, 1.0f, ref r_cueIn, ref r_next, r_cueInDb, r_nextDb, 1);
                    if (r_cueIn < 0.0)
                    {
                        r_cueIn = 0.0;
                    }
                    if (r_next > entry.Duration.TotalSeconds || r_next <= r_cueIn)
                    {
                        r_next = entry.Duration.TotalSeconds;
                    }
                }
                else
                {
                    Utils.DetectCuePoints(source, 1.0f, ref r_cueIn, ref r_cueOut, r_cueInDb, r_cueOutDb, 1);
                    if (r_cueIn < 0.0)
                    {
                        r_cueIn = 0.0;
                    }
                    if (r_cueOut > entry.Duration.TotalSeconds || r_cueOut <= r_cueIn)
                    {
                        r_cueOut = entry.Duration.TotalSeconds;
                    }
                }
                // calculate fade-in
                double r_nextLevel = Utils.DetectNextLevel(source, 1.0f, r_cueIn, r_cueInDb / 2.0, false, false);
                // Fade-in length is the time in ms from CueIn until the level reaches half the
                // cue-in threshold in dB. At or above Max, or at or below Min, a fixed Min- or
                // Max-length ramp is set only when CueIn is within 0.15 s of the start. In
                // between, FullLevel is the detected point: CueIn 0.05 with the level reached at
                // 1.25 s gives 1200 ms, and with Min 500 and Max 3000, FullLevel is 1.25.
                int r_nextLevelDiff = (int)((r_nextLevel - r_cueIn) * 1000.0);
                if (r_nextLevelDiff >= mixing.MIXING_AutoFadeInLengthMax)
                {
                    if (mixing.MIXING_AutoFadeInLengthMin > 0 && r_cueIn < 0.15)
                    {
                        r_fullLevel = r_cueIn + (mixing.MIXING_AutoFadeInLengthMin / 1000.0);
                        if (r_fullLevel >= r_cueOut)
                        {
                            r_fullLevel = -1.0;
                        }
                    }
                    else
                    {
                        r_fullLevel = -1.0;
                    }
                }
                else if (r_nextLevelDiff <= mixing.MIXING_AutoFadeInLengthMin)
                {
                    if (mixing.MIXING_AutoFadeInLengthMax > 0 && r_cueIn < 0.15)
                    {
                        r_fullLevel = r_cueIn + (mixing.MIXING_AutoFadeInLengthMax / 1000.0);
                        if (r_fullLevel >= r_cueOut)
                        {
                            r_fullLevel = -1.0;
                        }
                    }
                    else
                    {
                        r_fullLevel = -1.0;
                    }
                }
                else
                {
                    r_fullLevel = r_nextLevel;
                    if (r_fullLevel >= r_cueOut || r_fullLevel <= r_cueIn)
                    {
                        r_fullLevel = -1.0;
                    }
                }
                // FullLevel and CueIn are stored now. The end-side calculation below keeps using
                // the locally detected CueIn even when NoCalcCueIn keeps the stored one.
                if ((mixing.MIXING_ACPDOptions & ACPDMixingOption.NoCalcFullLevel) == 0)
                {
                    entry.FullLevel = r_fullLevel;
                }
                if ((mixing.MIXING_ACPDOptions & ACPDMixingOption.NoCalcCueIn) == 0)
                {
                    entry.CueIn = r_cueIn;
                }

                // Next-priority end: detection starting from the end finds the last point above
                // the cue-out threshold, which must lie after both CueIn and Next or else the
                // duration is used. MaxPlayLength, in seconds, caps play time. With CueIn 0, 240
                // s, a 3000 ms fade and a 1000 ms delay, the end becomes 240 and Next becomes 238.
                if (mixing.MIXING_AutoNextPriority)
                {
                    r_nextLevel = Utils.DetectNextLevel(source, 1.0f, entry.Duration.TotalSeconds, r_cueOutDb, true, false);
                    if (r_nextLevel <= r_cueIn || r_nextLevel <= r_next || r_nextLevel > entry.Duration.TotalSeconds)
                    {
                        r_nextLevel = entry.Duration.TotalSeconds;
                    }
                    r_nextLevelDiff = (int)((r_nextLevel - r_next) * 1000);

                    if (mixing.MIXING_MaxPlayLength > 0 && r_nextLevel - r_cueIn > mixing.MIXING_MaxPlayLength)
                    {
                        r_nextLevel = r_cueIn + mixing.MIXING_MaxPlayLength;
                        r_next = r_nextLevel -
                            (mixing.MIXING_AutoFadeOutLengthMax / 1000.0) +
                            (mixing.MIXING_AutoMixDelayTime / 1000.0);
                        r_nextLevelDiff = 0;
                    }
	                else if (r_nextLevelDiff > (2 * mixing.MIXING_AutoFadeOutLengthMax))
	                {
                        // A gap between Next and the end of more than twice the maximum fade pulls
                        // the end in to Next plus that fade plus the mix delay. Next 170, end 180,
                        // 3000 ms and 1000 ms give 174.
                        r_nextLevel = r_next +
                            (mixing.MIXING_AutoFadeOutLengthMax / 1000.0) +
                            (mixing.MIXING_AutoMixDelayTime / 1000.0);
                        r_nextLevelDiff = (int)((r_nextLevel - r_next) * 1000.0);
	                }

                    // raise cueout
                    r_cueOut = r_nextLevel;
                    // Next must fall strictly between CueIn and the new CueOut; otherwise it is
                    // dropped and its gap set to zero.
                    if (r_next >= r_cueOut || r_next <= r_cueIn)
                    {
                        r_next = double.MaxValue;
                        r_nextLevelDiff = 0;
                    }

                    if (r_cueOut <= r_cueIn || r_cueOut > entry.Duration.TotalSeconds)
                    {
                        r_cueOut = entry.Duration.TotalSeconds;
                    }

                    // A gap shorter than half the mix delay is widened by moving CueOut to Next
                    // plus half the delay, capped at the duration.
                    if (r_nextLevelDiff > 0 && r_nextLevelDiff < mixing.MIXING_AutoMixDelayTime / 2)
                    {
                        r_cueOut = r_next + (mixing.MIXING_AutoMixDelayTime / 2000.0);
                        if (r_cueOut > entry.Duration.TotalSeconds)
                        {
                            r_cueOut = entry.Duration.TotalSeconds;
                        }
                        r_nextLevelDiff = (int)((r_cueOut - r_next) * 1000.0);
                    }
                }
                else
                {
                    // Cue-out-first: the search for the next threshold starts at CueOut, and the
                    // gap is CueOut minus that point in ms. MaxPlayLength cuts CueOut and puts
                    // Next the maximum fade length before it, plus the mix delay.
                    r_nextLevel = Utils.DetectNextLevel(source, 1.0f, r_cueOut, r_nextDb, true, false);
                    if (r_nextLevel <= r_cueIn || r_nextLevel > entry.Duration.TotalSeconds)
                    {
                        r_nextLevel = entry.Duration.TotalSeconds;
                    }
                    r_nextLevelDiff = (int)((r_cueOut - r_nextLevel) * 1000.0);

                    if (mixing.MIXING_MaxPlayLength > 0 && r_cueOut - r_cueIn > mixing.MIXING_MaxPlayLength)
                    {
                        r_cueOut = r_cueIn + mixing.MIXING_MaxPlayLength;
                        r_nextLevel = r_cueOut -
                            (mixing.MIXING_AutoFadeOutLengthMax / 1000.0) +
                            (mixing.MIXING_AutoMixDelayTime / 1000.0);
                        r_nextLevelDiff = 0;
                    }
	                else if (r_nextLevelDiff > (2 * mixing.MIXING_AutoFadeOutLengthMax))
	                {
                        // A gap above twice the maximum fade moves Next to CueOut minus that fade
                        // minus the mix delay: CueOut 180 with 3000 ms and 1000 ms gives 176.
                        r_nextLevel = r_cueOut -
                            (mixing.MIXING_AutoFadeOutLengthMax / 1000.0) -
                            (mixing.MIXING_AutoMixDelayTime / 1000.0);
                        r_nextLevelDiff = (int)((r_cueOut - r_nextLevel) * 1000.0);
	                }

                    // raise cuein
                    r_next = r_nextLevel;
                    if (r_next >= r_cueOut || r_next <= r_cueIn)
                    {
                        r_next = double.MaxValue;
                        r_nextLevelDiff = 0;
                    }

                    // Too small a gap moves Next to half the mix delay before CueOut, and drops
                    // Next if that would not be after CueIn.
                    if (r_nextLevelDiff > 0 && r_nextLevelDiff < mixing.MIXING_AutoMixDelayTime / 2)
                    {
                        r_next = r_cueOut - (mixing.MIXING_AutoMixDelayTime / 2000.0);
                        if (r_next <= r_cueIn)
                        {
                            r_next = double.MaxValue;
                            r_nextLevelDiff = 0;
                        }
                        else
                        {
                            r_nextLevelDiff = (int)((r_cueOut - r_next) * 1000.0);
                        }
                    }
                }

                // Fade-out is chosen from the Next-to-CueOut gap in ms. With no Next, a Min-length
                // fade is set only when CueOut lies within 0.15 s of the end, so CueOut 180 at the
                // end with 2000 ms gives 178.
                if (r_next == double.MaxValue)
                {
                    if (mixing.MIXING_AutoFadeOutLengthMin > 0 &&
                        (r_cueOut == double.MaxValue || entry.Duration.TotalSeconds - r_cueOut < 0.15))
                    {
                        r_fadeOut = r_cueOut - ((double)mixing.MIXING_AutoFadeOutLengthMin / 1000.0);
                        if (r_fadeOut <= r_cueIn)
                        {
                            r_fadeOut = double.MaxValue;
                        }
                    }
                    else
                    {
                        r_fadeOut = double.MaxValue;
                    }
                }
                else if (r_nextLevelDiff > (mixing.MIXING_AutoFadeOutLengthMax + mixing.MIXING_AutoMixDelayTime))
                {
                    r_cueOut = r_next + ((double)mixing.MIXING_AutoFadeOutLengthMax / 1000.0) + ((double)mixing.MIXING_AutoMixDelayTime / 1000.0);
                    if (r_cueOut > entry.Duration.TotalSeconds)
                    {
                        r_cueOut = entry.Duration.TotalSeconds;
                    }
                    if (mixing.MIXING_AutoFadeOutLengthMin > 0 &&
                        (r_cueOut == double.MaxValue || entry.Duration.TotalSeconds - r_cueOut < 0.15))
                    {
                        r_fadeOut = r_cueOut - ((double)mixing.MIXING_AutoFadeOutLengthMin / 1000.0);
                        if (r_fadeOut <= r_cueIn)
                        {
                            r_fadeOut = double.MaxValue;
                        }
                    }
                    else
                    {
                        r_fadeOut = double.MaxValue;
                    }
                }
                else if (r_nextLevelDiff < mixing.MIXING_AutoFadeOutLengthMin)
                {
                    if (mixing.MIXING_AutoFadeOutLengthMax > 0 &&
                        (r_cueOut == double.MaxValue || entry.Duration.TotalSeconds - r_cueOut < 0.15))
                    {
                        r_fadeOut = r_cueOut - ((double)mixing.MIXING_AutoFadeOutLengthMax / 1000.0);
                        if (r_fadeOut <= r_cueIn)
                        {
                            r_fadeOut = double.MaxValue;
                        }
                    }
                    else
                    {
                        r_fadeOut = double.MaxValue;
                    }
                }
                else
                {
                    // Otherwise the fade covers the gap minus the delay. CueOut 180 and Next 176
                    // give a 4000 ms gap, and with a 1000 ms delay that is a 3000 ms fade starting
                    // at 177.
                    int r_fade = r_nextLevelDiff - mixing.MIXING_AutoMixDelayTime;
                    r_fadeOut = r_cueOut - ((double)r_fade / 1000.0);
                    if (r_fadeOut <= r_cueIn || r_fadeOut >= r_cueOut)
                    {
                        r_fadeOut = double.MaxValue;
                    }
                }

                // Reconciles FadeOut with Next. If Next comes more than one mix delay before the
                // fade (or before CueOut), FadeOut moves to Next plus the delay, or halfway to
                // CueOut if that would reach it. Next 170 with FadeOut 175 and a 1000 ms delay
                // gives 171.
                if (r_next != double.MaxValue)
                {
                    if (r_fadeOut != double.MaxValue)
                    {
                        r_nextLevelDiff = (int)((r_fadeOut - r_next) * 1000);
                    }
                    else
                    {
                        r_nextLevelDiff = (int)((r_cueOut - r_next) * 1000);
                    }

                    if (r_nextLevelDiff > 0)
                    {
                        if (r_nextLevelDiff > mixing.MIXING_AutoMixDelayTime)
                        {
                            r_fadeOut = r_next + ((double)mixing.MIXING_AutoMixDelayTime / 1000.0);
                            if (r_fadeOut >= r_cueOut)
                            {
                                r_fadeOut = r_next + ((r_cueOut - r_next) / 2.0);
                            }
                        }
                    }
                    else if (r_nextLevelDiff < 0) 
                    {
                        if (r_fadeOut != double.MaxValue)
                        {
                            r_nextLevelDiff *= -1;

                            if (r_nextLevelDiff > mixing.MIXING_AutoMixDelayTime)
                            {
                                r_next = r_fadeOut + ((double)mixing.MIXING_AutoMixDelayTime / 1000.0);
                                if (r_next >= r_cueOut)
                                {
                                    r_next = r_fadeOut + ((r_cueOut - r_fadeOut) / 2.0);
                                }
                            }
                        }
                    }
                }

                // Results are written last, each only when its NoCalc flag is clear. The other
                // points are still computed from the freshly detected values, not from a stored
                // value that was kept.
                if ((mixing.MIXING_ACPDOptions & ACPDMixingOption.NoCalcFadeOut) == 0)
                {
                    entry.FadeOut = r_fadeOut;
                }
                if ((mixing.MIXING_ACPDOptions & ACPDMixingOption.NoCalcNext) == 0)
                {
                    entry.Next = r_next;
                }

                if ((mixing.MIXING_ACPDOptions & ACPDMixingOption.NoCalcCueOut) == 0)
                {
                    entry.CueOut = r_cueOut;
                }
            }
            else
            {
                if (waveForm == null)
                {
                    // This is a stream
                    double r_cueIn = entry.CueIn;
                    // Stream path: points come from configured lengths only. CueIn defaults to 0
                    // and CueOut to the duration, and live URLs get a Max-length fade-in. Other
                    // entries get a Min-length fade-in only when CueIn lies within 0.15 s of the
                    // start.
                    if (r_cueIn < 0.0)
                    {
                        r_cueIn = 0.0;
                    }
                    double r_cueOut = entry.CueOut;
                    if (r_cueOut > entry.Duration.TotalSeconds || r_cueOut <= r_cueIn)
                    {
                        r_cueOut = entry.Duration.TotalSeconds;
                    }
                    double r_fullLevel = -1;
                    if (entry.IsURL && !entry.IsDownload)
                    {
                        if (mixing.MIXING_AutoFadeInLengthMax > 0)
                        {
                            r_fullLevel = r_cueIn + ((double)mixing.MIXING_AutoFadeInLengthMax / 1000.0);
                            if (r_fullLevel >= r_cueOut)
                            {
                                r_fullLevel = -1;
                            }
                        }
                        else
                        {
                            r_fullLevel = -1;
                        }
                    }
                    else
                    {
                        if (mixing.MIXING_AutoFadeInLengthMin > 0 && (r_cueIn < 0.15))
                        {
                            r_fullLevel = r_cueIn + ((double)mixing.MIXING_AutoFadeInLengthMin / 1000.0);
                            if (r_fullLevel >= r_cueOut)
                            {
                                r_fullLevel = -1;
                            }
                        }
                        else
                        {
                            r_fullLevel = -1;
                        }
                    }
                    if ((mixing.MIXING_ACPDOptions & ACPDMixingOption.NoCalcFullLevel) == 0)
                    {
                        entry.FullLevel = r_fullLevel;
                    }
                    if ((mixing.MIXING_ACPDOptions & ACPDMixingOption.NoCalcCueIn) == 0)
                    {
                        entry.CueIn = r_cueIn;
                    }

                    // End-side points need a known duration, so with zero duration only FullLevel
                    // and CueIn are written. MaxPlayLength caps CueOut, which is never allowed
                    // past the duration.
                    if (entry.Duration.TotalSeconds > 0.0)
                    {
                        if (mixing.MIXING_MaxPlayLength > 0 && r_cueOut - r_cueIn > mixing.MIXING_MaxPlayLength)
                        {
                            r_cueOut = r_cueIn + mixing.MIXING_MaxPlayLength;
                            if (r_cueOut > entry.Duration.TotalSeconds)
                            {
                                r_cueOut = entry.Duration.TotalSeconds;
                            }
                        }

                        // Next sits one mix delay before CueOut, so CueOut 200 with 2000 ms gives
                        // 198. It is dropped if it would not lie after CueIn.
                        double r_next = r_cueOut - ((double)mixing.MIXING_AutoMixDelayTime / 1000.0);
                        if (r_next <= r_cueIn)
                        {
                            r_next = double.MaxValue;
                        }
                        double r_fadeOut = double.MaxValue;
                        // Live URLs get a Max-length fade-out before CueOut. Other entries get a
                        // Min-length fade-out only when CueOut lies within 0.15 s of the end.
                        if (entry.IsURL && !entry.IsDownload)
                        {
                            if (mixing.MIXING_AutoFadeOutLengthMax > 0)
                            {
                                r_fadeOut = r_cueOut - ((double)mixing.MIXING_AutoFadeOutLengthMax / 1000.0);
                                if (r_fadeOut <= r_cueIn)
                                {
                                    r_fadeOut = double.MaxValue;
                                }
                            }
                            else
                            {
                                r_fadeOut = double.MaxValue;
                            }
                        }
                        else
                        {
                            if (mixing.MIXING_AutoFadeOutLengthMin > 0 && (r_cueOut == double.MaxValue || entry.Duration.TotalSeconds - r_cueOut < 0.15))
                            {
                                r_fadeOut = r_cueOut - ((double)mixing.MIXING_AutoFadeOutLengthMin / 1000.0);
                                if (r_fadeOut <= r_cueIn)
                                {
                                    r_fadeOut = double.MaxValue;
                                }
                            }
                            else
                            {
                                r_fadeOut = double.MaxValue;
                            }
                        }

                        if ((mixing.MIXING_ACPDOptions & ACPDMixingOption.NoCalcFadeOut) == 0)
                        {
                            entry.FadeOut = r_fadeOut;
                        }
                        if ((mixing.MIXING_ACPDOptions & ACPDMixingOption.NoCalcNext) == 0)
                        {
                            entry.Next = r_next;
                        }

                        if ((mixing.MIXING_ACPDOptions & ACPDMixingOption.NoCalcCueOut) == 0)
                        {
                            entry.CueOut = r_cueOut;
                        }
                    }
                }
                else
                {
                    // Waveform path: the same rules as the source path, applied through
                    // WaveForm.GetCuePoints and WaveForm.DetectNextLevel on the rendered data. The
                    // two paths must be changed together to keep their results alike.
                    double r_cueIn = entry.CueIn;
                    double r_cueOut = entry.CueOut;
                    double r_next = entry.Next;
                    double r_fullLevel = -1;
                    double r_fadeOut = double.MaxValue;

                    if (mixing.MIXING_AutoNextPriority)
                    {
                        waveForm.GetCuePoints(ref r_cueIn, ref r_next, r_cueInDb, r_nextDb, -1, -1, false);
                        if (r_cueIn < 0.0)
                        {
                            r_cueIn = 0.0;
                        }
                        if (r_next > entry.Duration.TotalSeconds || r_next <= r_cueIn)
                        {
                            r_next = entry.Duration.TotalSeconds;
                        }
                    }
                    else
                    {
                        waveForm.GetCuePoints(ref r_cueIn, ref r_cueOut, r_cueInDb, r_cueOutDb, -1, -1, false);
                        if (r_cueIn < 0.0)
                        {
                            r_cueIn = 0.0;
                        }
                        if (r_cueOut > entry.Duration.TotalSeconds || r_cueOut <= r_cueIn)
                        {
                            r_cueOut = entry.Duration.TotalSeconds;
                        }
                    }
                    // calculate fade-in
                    double r_nextLevel = waveForm.DetectNextLevel(r_cueIn, r_cueInDb / 2.0, false, false);
                    int r_nextLevelDiff = (int)((r_nextLevel - r_cueIn) * 1000.0);
                    // Fade-in selection with the same Min/Max bands and the same 0.15 s start
                    // window as in the source path.
                    if (r_nextLevelDiff >= mixing.MIXING_AutoFadeInLengthMax)
                    {
                        if (mixing.MIXING_AutoFadeInLengthMin > 0 && r_cueIn < 0.15)
                        {
                            r_fullLevel = r_cueIn + (mixing.MIXING_AutoFadeInLengthMin / 1000.0);
                            if (r_fullLevel >= r_cueOut)
                            {
                                r_fullLevel = -1.0;
                            }
                        }
                        else
                        {
                            r_fullLevel = -1.0;
                        }
                    }
                    else if (r_nextLevelDiff <= mixing.MIXING_AutoFadeInLengthMin)
                    {
                        if (mixing.MIXING_AutoFadeInLengthMax > 0 && r_cueIn < 0.15)
                        {
                            r_fullLevel = r_cueIn + (mixing.MIXING_AutoFadeInLengthMax / 1000.0);
                            if (r_fullLevel >= r_cueOut)
                            {
                                r_fullLevel = -1.0;
                            }
                        }
                        else
                        {
                            r_fullLevel = -1.0;
                        }
                    }
                    else
                    {
                        r_fullLevel = r_nextLevel;
                        if (r_fullLevel >= r_cueOut || r_fullLevel <= r_cueIn)
                        {
                            r_fullLevel = -1.0;
                        }
                    }
                    if ((mixing.MIXING_ACPDOptions & ACPDMixingOption.NoCalcFullLevel) == 0)
                    {
                        entry.FullLevel = r_fullLevel;
                    }
                    if ((mixing.MIXING_ACPDOptions & ACPDMixingOption.NoCalcCueIn) == 0)
                    {
                        entry.CueIn = r_cueIn;
                    }

                    if (mixing.MIXING_AutoNextPriority)
                    {
                        // Next-priority end detection on the waveform, starting from the track's
                        // end, with the same MaxPlayLength and twice-the-fade rules.
                        r_nextLevel = waveForm.DetectNextLevel(entry.Duration.TotalSeconds, r_cueOutDb, true, false);
                        if (r_nextLevel <= r_cueIn || r_nextLevel <= r_next || r_nextLevel > entry.Duration.TotalSeconds)
                        {
                            r_nextLevel = entry.Duration.TotalSeconds;
                        }
                        r_nextLevelDiff = (int)((r_nextLevel - r_next) * 1000);

                        if (mixing.MIXING_MaxPlayLength > 0 && r_nextLevel - r_cueIn > mixing.MIXING_MaxPlayLength)
                        {
                            r_nextLevel = r_cueIn + mixing.MIXING_MaxPlayLength;
                            r_next = r_nextLevel -
                                (mixing.MIXING_AutoFadeOutLengthMax / 1000.0) +
                                (mixing.MIXING_AutoMixDelayTime / 1000.0);
                            r_nextLevelDiff = 0;
                        }
                        else if (r_nextLevelDiff > (2 * mixing.MIXING_AutoFadeOutLengthMax))
                        {
                            r_nextLevel = r_next +
                                (mixing.MIXING_AutoFadeOutLengthMax / 1000.0) +
                                (mixing.MIXING_AutoMixDelayTime / 1000.0);
                            r_nextLevelDiff = (int)((r_nextLevel - r_next) * 1000.0);
                        }

                        // raise cueout
                        r_cueOut = r_nextLevel;
                        if (r_next >= r_cueOut || r_next <= r_cueIn)
                        {
                            r_next = double.MaxValue;
                            r_nextLevelDiff = 0;
                        }

                        if (r_cueOut <= r_cueIn || r_cueOut > entry.Duration.TotalSeconds)
                        {
                            r_cueOut = entry.Duration.TotalSeconds;
                        }

                        if (r_nextLevelDiff > 0 && r_nextLevelDiff < mixing.MIXING_AutoMixDelayTime / 2)
                        {
                            r_cueOut = r_next + (mixing.MIXING_AutoMixDelayTime / 2000.0);
                            if (r_cueOut > entry.Duration.TotalSeconds)
                            {
                                r_cueOut = entry.Duration.TotalSeconds;
                            }
                            r_nextLevelDiff = (int)((r_cueOut - r_next) * 1000.0);
                        }
                    }
                    else
                    {
                        // Cue-out-first on the waveform: the search for the next threshold starts
                        // at CueOut, and the gap is measured back from CueOut.
                        r_nextLevel = waveForm.DetectNextLevel(r_cueOut, r_nextDb, true, false);
                        if (r_nextLevel <= r_cueIn || r_nextLevel > entry.Duration.TotalSeconds)
                        {
                            r_nextLevel = entry.Duration.TotalSeconds;
                        }
                        r_nextLevelDiff = (int)((r_cueOut - r_nextLevel) * 1000);

                        if (mixing.MIXING_MaxPlayLength > 0 && r_cueOut - r_cueIn > mixing.MIXING_MaxPlayLength)
                        {
                            r_cueOut = r_cueIn + mixing.MIXING_MaxPlayLength;
                            r_nextLevel = r_cueOut -
                                (mixing.MIXING_AutoFadeOutLengthMax / 1000.0) +
                                (mixing.MIXING_AutoMixDelayTime / 1000.0);
                            r_nextLevelDiff = 0;
                        }
                        else if (r_nextLevelDiff > (2 * mixing.MIXING_AutoFadeOutLengthMax))
                        {
                            r_nextLevel = r_cueOut -
                                (mixing.MIXING_AutoFadeOutLengthMax / 1000.0) -
                                (mixing.MIXING_AutoMixDelayTime / 1000.0);
                            r_nextLevelDiff = (int)((r_cueOut - r_nextLevel) * 1000.0);
                        }

                        // raise cuein
                        r_next = r_nextLevel;
                        if (r_next >= r_cueOut || r_next <= r_cueIn)
                        {
                            r_next = double.MaxValue;
                            r_nextLevelDiff = 0;
                        }

                        // Unlike the source path, a gap of 0 also qualifies here. A Next that was
                        // just dropped above is therefore placed again half a mix delay before
                        // CueOut whenever that point lies after CueIn.
                        if (r_nextLevelDiff < mixing.MIXING_AutoMixDelayTime / 2)
                        {
                            r_next = r_cueOut - (mixing.MIXING_AutoMixDelayTime / 2000.0);
                            if (r_next <= r_cueIn)
                            {
                                r_next = double.MaxValue;
                                r_nextLevelDiff = 0;
                            }
                            else
                            {
                                r_nextLevelDiff = (int)((r_cueOut - r_next) * 1000.0);
                            }
                        }
                    }

                    // Without a Next, this path sets a Min-length fade-out however far CueOut lies
                    // from the end, unlike the source path's 0.15 s rule.
                    if (r_next == double.MaxValue)
                    {
                        if (mixing.MIXING_AutoFadeOutLengthMin > 0)
                        {
                            r_fadeOut = r_cueOut - ((double)mixing.MIXING_AutoFadeOutLengthMin / 1000.0);
                            if (r_fadeOut <= r_cueIn)
                            {
                                r_fadeOut = double.MaxValue;
                            }
                        }
                        else
                        {
                            r_fadeOut = double.MaxValue;
                        }
                    }
                    else if (r_nextLevelDiff > (mixing.MIXING_AutoFadeOutLengthMax + mixing.MIXING_AutoMixDelayTime))
                    {
                        // A large gap pulls CueOut in to Next plus the maximum fade plus the
                        // delay, capped at the duration, exactly as in the source path.
                        r_cueOut = r_next + ((double)mixing.MIXING_AutoFadeOutLengthMax / 1000.0) + ((double)mixing.MIXING_AutoMixDelayTime / 1000.0);
                        if (r_cueOut > entry.Duration.TotalSeconds)
                        {
                            r_cueOut = entry.Duration.TotalSeconds;
                        }
                        if (mixing.MIXING_AutoFadeOutLengthMin > 0 &&
                            (r_cueOut == double.MaxValue || entry.Duration.TotalSeconds - r_cueOut < 0.15))
                        {
                            r_fadeOut = r_cueOut - ((double)mixing.MIXING_AutoFadeOutLengthMin / 1000.0);
                            if (r_fadeOut <= r_cueIn)
                            {
                                r_fadeOut = double.MaxValue;
                            }
                        }
                        else
                        {
                            r_fadeOut = double.MaxValue;
                        }
                    }
                    else if (r_nextLevelDiff < mixing.MIXING_AutoFadeOutLengthMin)
                    {
                        if (mixing.MIXING_AutoFadeOutLengthMax > 0 &&
                            (r_cueOut == double.MaxValue || entry.Duration.TotalSeconds - r_cueOut < 0.15))
                        {
                            r_fadeOut = r_cueOut - ((double)mixing.MIXING_AutoFadeOutLengthMax / 1000.0);
                            if (r_fadeOut <= r_cueIn)
                            {
                                r_fadeOut = double.MaxValue;
                            }
                        }
                        else
                        {
                            r_fadeOut = double.MaxValue;
                        }
                    }
                    else
                    {
                        // Middle band: the fade covers the gap minus the mix delay and is dropped
                        // if it falls outside CueIn to CueOut.
                        int r_fade = r_nextLevelDiff - mixing.MIXING_AutoMixDelayTime;
                        r_fadeOut = r_cueOut - ((double)r_fade / 1000.0);
                        if (r_fadeOut <= r_cueIn || r_fadeOut >= r_cueOut)
                        {
                            r_fadeOut = double.MaxValue;
                        }
                    }

                    // Same FadeOut/Next reconciliation as the source path, moving whichever point
                    // lies more than one mix delay away.
                    if (r_next != double.MaxValue)
                    {
                        if (r_fadeOut != double.MaxValue)
                        {
                            r_nextLevelDiff = (int)((r_fadeOut - r_next) * 1000);
                        }
                        else
                        {
                            r_nextLevelDiff = (int)((r_cueOut - r_next) * 1000);
                        }

                        if (r_nextLevelDiff > 0)
                        {
                            if (r_nextLevelDiff > mixing.MIXING_AutoMixDelayTime)
                            {
                                r_fadeOut = r_next + ((double)mixing.MIXING_AutoMixDelayTime / 1000.0);
                                if (r_fadeOut >= r_cueOut)
                                {
                                    r_fadeOut = r_next + ((r_cueOut - r_next) / 2.0);
                                }
                            }
                        }
                        else if (r_nextLevelDiff < 0)
                        {
                            if (r_fadeOut != double.MaxValue)
                            {
                                r_nextLevelDiff *= -1;

                                if (r_nextLevelDiff > mixing.MIXING_AutoMixDelayTime)
                                {
                                    r_next = r_fadeOut + ((double)mixing.MIXING_AutoMixDelayTime / 1000.0);
                                    if (r_next >= r_cueOut)
                                    {
                                        r_next = r_fadeOut + ((r_cueOut - r_fadeOut) / 2.0);
                                    }
                                }
                            }
                        }
                    }

                    if ((mixing.MIXING_ACPDOptions & ACPDMixingOption.NoCalcFadeOut) == 0)
                    {
                        entry.FadeOut = r_fadeOut;
                    }
                    if ((mixing.MIXING_ACPDOptions & ACPDMixingOption.NoCalcNext) == 0)
                    {
                        entry.Next = r_next;
                    }

                    if ((mixing.MIXING_ACPDOptions & ACPDMixingOption.NoCalcCueOut) == 0)
                    {
                        entry.CueOut = r_cueOut;
                    }
                }
            }
        }
        #endregion

        #region BPM methods

        /// <summary>
        /// Opens the memory block as a decoding stream, with the same MOD fallback as elsewhere,
        /// and measures BPM through the channel overload, which frees that stream. Null memory, or
        /// a block that no decoder accepts, returns -1.
        /// </summary>
        public static float GetFileBPM(IntPtr memory, long length)
        {
            if (memory != IntPtr.Zero)
            {
                BASSFlag r_flags = BASSFlag.BASS_STREAM_DECODE;
                if (!Global.Context.Settings.NoPrescan)
                {
                    r_flags |= BASSFlag.BASS_STREAM_PRESCAN;
                }
                if (Global.Context.Settings.DecodeUse32Bit)
                {
                    r_flags |= BASSFlag.BASS_MUSIC_FLOAT;
                }
                else
                {
                    r_flags &= ~BASSFlag.BASS_MUSIC_FLOAT;
                }
                int r_source = Bass.BASS_StreamCreateFile(memory, 0L, length, r_flags);
                if (r_source == 0)
                {
                    BASSFlag r_flagsMusic = BASSFlag.BASS_STREAM_DECODE | BASSFlag.BASS_MUSIC_PRESCAN | BASSFlag.BASS_MUSIC_RAMPS;
                    if (Global.Context.Settings.DecodeUse32Bit)
                    {
                        r_flagsMusic |= BASSFlag.BASS_MUSIC_FLOAT;
                    }
                    else
                    {
                        r_flagsMusic &= ~BASSFlag.BASS_MUSIC_FLOAT;
                    }
                    r_source = Bass.BASS_MusicLoad(memory, 0L, (int)length, r_flagsMusic, 44100);
                }
                return GetFileBPM(r_source, true);
            }
            return -1.0f;
        }

        /// <summary>
        /// Opens the file without pre-scan and measures it, freeing the stream afterwards. An empty
        /// name, or a file that will not open, returns -1.
        /// </summary>
        public static float GetFileBPM(string filename)
        {
            if (!string.IsNullOrEmpty(filename))
            {
                return GetFileBPM(PlayerHelper.CreateSourceStream(filename, false), true);
            }
            return -1.0f;
        }

        /// <summary>
        /// Runs BPM detection over up to three windows until one yields at least 1 BPM, searching
        /// only between AUDIO_BPMmin and AUDIO_BPMmax, packed into one value by MakeLong. The
        /// windows are 31 to 61 s, then 30 s starting 60 s before the end, then 60 s on either side
        /// of the middle, each kept at least 1 s inside the track. Returns 0 when all fail and -1
        /// for source 0 or an exception. For 200 s the windows are 31-61, 140-170 and 40-160.
        /// </summary>
        public static float GetFileBPM(int source, bool freeStream)
        {
            float r_retval = -1.0f;
            if (source != 0)
            {
                try
                {
                    double r_trackLength = Bass.BASS_ChannelBytes2Seconds(source, Bass.BASS_ChannelGetLength(source));
                    double r_end = 61;
                    // Short tracks pull the first window back from the end: a 40 s track gives 9
                    // to 39 s.
                    if (r_end >= r_trackLength)
                    {
                        r_end = r_trackLength - 1;
                    }
                    double r_start = r_end - 30;
                    if (r_start < 1)
                    {
                        r_start = 1.0;
                    }
                    r_retval = BassFx.BASS_FX_BPM_DecodeGet(source, r_start, r_end,
                        Utils.MakeLong(Global.Context.Settings.AUDIO_BPMmin, Global.Context.Settings.AUDIO_BPMmax), 0, null, IntPtr.Zero);

                    if (r_retval < 1.0f)
                    {
                        r_start = r_trackLength - 60;
                        if (r_start < 1)
                        {
                            r_start = 1.0;
                        }
                        r_end = r_start + 30;
                        if (r_end >= r_trackLength)
                        {
                            r_end = r_trackLength - 1;
                        }
                        r_retval = BassFx.BASS_FX_BPM_DecodeGet(source, r_start, r_end,
                            Utils.MakeLong(Global.Context.Settings.AUDIO_BPMmin, Global.Context.Settings.AUDIO_BPMmax), 0, null, IntPtr.Zero);

                        // The middle window is the widest, 120 s, and is tried only after both
                        // shorter windows found no tempo.
                        if (r_retval < 1.0f)
                        {
                            r_start = r_trackLength / 2.0 - 60;
                            if (r_start < 1)
                            {
                                r_start = 1.0;
                            }

                            r_end = r_trackLength / 2.0 + 60;
                            if (r_end >= r_trackLength)
                            {
                                r_end = r_trackLength - 1;
                            }
                            r_retval = BassFx.BASS_FX_BPM_DecodeGet(source, r_start, r_end,
                                Utils.MakeLong(Global.Context.Settings.AUDIO_BPMmin, Global.Context.Settings.AUDIO_BPMmax), 0, null, IntPtr.Zero);

                            if (r_retval < 1.0f)
                            {
                                r_retval = 0.0f;
                            }
                        }
                    }
                }
                catch
                {
                    r_retval = -1.0f;
                }
                finally
                {
                    // The stream is freed in finally, so it is released on success, failure and
                    // exception alike when freeStream is set.
                    if (freeStream)
                    {
                        PlayerHelper.FreeStream(source);
                    }
                }
            }
            return r_retval;
        }
        #endregion

        #region Duration methods

        /// <summary>
        /// Negative seconds yield a TimeSpan of -1 s; other values convert directly.
        /// </summary>
        public static TimeSpan Duration2TimeSpan(int sec)
        {
            TimeSpan r_retval = TimeSpan.FromSeconds(-1);
            if (sec >= 0)
            {
                try
                {
                    r_retval = TimeSpan.FromSeconds(sec);
                }
                catch
                {
                }
            }
            return r_retval;
        }

        /// <summary>
        /// Any value converts, including negatives. Values that TimeSpan cannot hold, such as NaN
        /// or ones out of range, give zero instead of throwing.
        /// </summary>
        public static TimeSpan Duration2TimeSpan(double sec)
        {
            TimeSpan r_retval = TimeSpan.Zero;
            try
            {
                r_retval = TimeSpan.FromSeconds(sec);
            }
            catch
            {
            }
            return r_retval;
        }

        /// <summary>
        /// Milliseconds are converted through seconds as a double. A negative value gives -1 s, and
        /// a value TimeSpan cannot hold also stays at -1 s.
        /// </summary>
        public static TimeSpan Duration2TimeSpan(long ms)
        {
            TimeSpan r_retval = TimeSpan.FromSeconds(-1);
            if (ms >= 0)
            {
                try
                {
                    r_retval = TimeSpan.FromSeconds(ms / 1000.0);
                }
                catch
                {
                }
            }
            return r_retval;
        }

        /// <summary>
        /// Formats milliseconds through Duration2String(TimeSpan). Values too large for TimeSpan
        /// give an empty string.
        /// </summary>
        public static string Duration2String(long millisec)
        {
            string r_retval = string.Empty;
            try
            {
                r_retval = Duration2String(TimeSpan.FromMilliseconds(millisec));
            }
            catch
            {
            }
            return r_retval;
        }

        /// <summary>
        /// Formats seconds through Duration2String(TimeSpan). NaN or out-of-range values give an
        /// empty string.
        /// </summary>
        public static string Duration2String(double sec)
        {
            string r_retval = string.Empty;
            try
            {
                r_retval = Duration2String(TimeSpan.FromSeconds(sec));
            }
            catch
            {
            }
            return r_retval;
        }

        /// <summary>
        /// Formats a duration as whole seconds using one of three format strings, chosen by whether
        /// days or hours are present. Negative durations get the prefix from
        /// DecryptableString.Get(74658) and are formatted by absolute value. Any exception leaves
        /// whatever text has been built so far.
        /// </summary>
        public static string Duration2String(TimeSpan dur)
        {
            string r_retval = string.Empty;
            try
            {
                if (dur < TimeSpan.Zero)
                {
                    r_retval = DecryptableString.Get(74658);
                    dur = dur.Duration();
                }
                // Half a second is added so seconds round to the nearest value: 59.6 s becomes
                // 60.1 s and prints as 1 minute 0 seconds.
                dur = dur.Add(TimeSpan.FromSeconds(0.5));
                // Days, Hours, Minutes and Seconds are components, not totals, so each format
                // receives only its own parts. 3725 s gives 1, 2 and 5 to the hours format.
                if (dur.Days > 0)
                {
                    r_retval += string.Format(DecryptableString.Get(270324),
                        dur.Days, dur.Hours, dur.Minutes, dur.Seconds);
                }
                else if (dur.Hours > 0)
                {
                    r_retval += string.Format(DecryptableString.Get(270382),
                        dur.Hours, dur.Minutes, dur.Seconds);
                }
                else
                {
                    r_retval += string.Format(DecryptableString.Get(270426),
                        dur.Minutes, dur.Seconds);
                }
            }
            catch
            {
            }
            return r_retval;
        }

        /// <summary>
        /// Millisecond input for the tenths format; values too large for TimeSpan give an empty
        /// string.
        /// </summary>
        public static string Duration2StringMS(long millisec)
        {
            string r_retval = string.Empty;
            try
            {
                r_retval = Duration2StringMS(TimeSpan.FromMilliseconds(millisec));
            }
            catch
            {
            }
            return r_retval;
        }

        public static string Duration2StringMS(double sec)
        {
            string r_retval = string.Empty;
            try
            {
                r_retval = Duration2StringMS(TimeSpan.FromSeconds(sec));
            }
            catch
            {
            }
            return r_retval;
        }

        /// <summary>
        /// Like Duration2String, but without rounding and with tenths of a second as an extra
        /// format argument. Milliseconds / 100 truncates, so 1.99 s passes 1 second and 9 tenths.
        /// </summary>
        public static string Duration2StringMS(TimeSpan dur)
        {
            string r_retval = string.Empty;
            try
            {
                if (dur < TimeSpan.Zero)
                {
                    r_retval = DecryptableString.Get(74658);
                    dur = dur.Duration();
                }
                if (dur.Days > 0)
                {
                    r_retval += string.Format(DecryptableString.Get(270456),
                        dur.Days, dur.Hours, dur.Minutes, dur.Seconds, dur.Milliseconds / 100);
                }
                else if (dur.Hours > 0)
                {
                    r_retval += string.Format(DecryptableString.Get(270526),
                        dur.Hours, dur.Minutes, dur.Seconds, dur.Milliseconds / 100);
                }
                else
                {
                    r_retval += string.Format(DecryptableString.Get(270582),
                        dur.Minutes, dur.Seconds, dur.Milliseconds / 100);
                }
            }
            catch
            {
            }
            return r_retval;
        }

        #endregion

        #region SyncEventEntry

        /// <summary>
        /// Maps the five event types that have a sync counterpart of the same name. Any other
        /// TrackEventType, SoundBed for example, falls back to SyncEventType.TrackInsert.
        /// </summary>
        public static SyncEventType TrackEventType2SyncEventType(TrackEventType eventType)
        {
            SyncEventType r_syncEventType = SyncEventType.TrackInsert;
            switch (eventType)
            {
                case TrackEventType.TrackInsert:
                    r_syncEventType = SyncEventType.TrackInsert;
                    break;
                case TrackEventType.PlaylistInsert:
                    r_syncEventType = SyncEventType.PlaylistInsert;
                    break;
                case TrackEventType.TempoChange:
                    r_syncEventType = SyncEventType.TempoChange;
                    break;
                case TrackEventType.FXChange:
                    r_syncEventType = SyncEventType.FXChange;
                    break;
                case TrackEventType.ExecuteCommand:
                    r_syncEventType = SyncEventType.ExecuteCommand;
                    break;
            }
            return r_syncEventType;
        }

        #endregion

        #region Filename methods

        /// <summary>
        /// Expands the template in conversion by replacing placeholder tokens with date and time
        /// parts, the given tag fields, the original file name and the machine, user and domain
        /// names. It then replaces characters that Windows does not allow in names. Fields that are
        /// null, empty or whitespace are replaced by the text from DecryptableString.Get(48676),
        /// and the track number by the text from DecryptableString.Get(21096).
        /// </summary>
        public static string BuildFilename(
            bool isFolder,
            string conversion,
            string originalFilename,
            string trackNr,
            string artist,
            string title,
            string albumartist,
            string albumtitle,
            string genre,
            string year,
            string composer,
            string publisher,
            string copyright,
            string conductor,
            string lyricist,
            string remixer,
            string producer,
            string grouping,
            string mood,
            string rating,
            string isrc,
            string style,
            string energy)
        {

            string r_tmpFilename = conversion;
            // originalFilename is tested after trimming but inserted untrimmed below, unlike the
            // other fields, which are trimmed on insertion.
            if (originalFilename == null || string.IsNullOrEmpty(originalFilename.Trim()))
            {
                originalFilename = DecryptableString.Get(48676);
            }
            if (trackNr == null || string.IsNullOrEmpty(trackNr.Trim()))
            {
                trackNr = DecryptableString.Get(21096);
            }
            if (artist == null || string.IsNullOrEmpty(artist.Trim()))
            {
                artist = DecryptableString.Get(48676);
            }
            if (title == null || string.IsNullOrEmpty(title.Trim()))
            {
                title = DecryptableString.Get(48676);
            }
            if (albumartist == null || string.IsNullOrEmpty(albumartist.Trim()))
            {
                albumartist = DecryptableString.Get(48676);
            }
            if (albumtitle == null || string.IsNullOrEmpty(albumtitle.Trim()))
            {
                albumtitle = DecryptableString.Get(48676);
            }
            if (genre == null || string.IsNullOrEmpty(genre.Trim()))
            {
                genre = DecryptableString.Get(48676);
            }
            if (year == null || string.IsNullOrEmpty(year.Trim()))
            {
                year = DecryptableString.Get(48676);
            }
            if (composer == null || string.IsNullOrEmpty(composer.Trim()))
            {
                composer = DecryptableString.Get(48676);
            }
            if (publisher == null || string.IsNullOrEmpty(publisher.Trim()))
            {
                publisher = DecryptableString.Get(48676);
            }
            if (copyright == null || string.IsNullOrEmpty(copyright.Trim()))
            {
                copyright = DecryptableString.Get(48676);
            }
            if (conductor == null || string.IsNullOrEmpty(conductor.Trim()))
            {
                conductor = DecryptableString.Get(48676);
            }
            if (lyricist == null || string.IsNullOrEmpty(lyricist.Trim()))
            {
                lyricist = DecryptableString.Get(48676);
            }
            if (remixer == null || string.IsNullOrEmpty(remixer.Trim()))
            {
                remixer = DecryptableString.Get(48676);
            }
            if (producer == null || string.IsNullOrEmpty(producer.Trim()))
            {
                producer = DecryptableString.Get(48676);
            }
            if (grouping == null || string.IsNullOrEmpty(grouping.Trim()))
            {
                grouping = DecryptableString.Get(48676);
            }
            if (mood == null || string.IsNullOrEmpty(mood.Trim()))
            {
                mood = DecryptableString.Get(48676);
            }
            if (rating == null || string.IsNullOrEmpty(rating.Trim()))
            {
                rating = DecryptableString.Get(48676);
            }
            if (isrc == null || string.IsNullOrEmpty(isrc.Trim()))
            {
                isrc = DecryptableString.Get(48676);
            }
            if (style == null || string.IsNullOrEmpty(style.Trim()))
            {
                style = DecryptableString.Get(48676);
            }
            if (energy == null || string.IsNullOrEmpty(energy.Trim()))
            {
                energy = DecryptableString.Get(48676);
            }

            // DateTime.Now is read once, so all date and time tokens describe the same instant.
            DateTime r_now = DateTime.Now;
            // Tokens are replaced one after another with String.Replace, which is ordinal and
            // case-sensitive, so a token must match the template exactly. Inserted values have '/'
            // and '\' turned into '-', so a title such as 'A/B' cannot add folder levels even in
            // folder mode.
            r_tmpFilename = r_tmpFilename.
                Replace(DecryptableString.Get(59314), r_now.ToString(DecryptableString.Get(11906))).
                Replace(DecryptableString.Get(59332), r_now.ToString(DecryptableString.Get(11918))).
                Replace(DecryptableString.Get(59346), r_now.ToString(DecryptableString.Get(63084))).
                Replace(DecryptableString.Get(59360), r_now.ToString(DecryptableString.Get(63092))).
                Replace(DecryptableString.Get(59376), r_now.ToString(DecryptableString.Get(63102))).
                Replace(DecryptableString.Get(59390), r_now.ToString(DecryptableString.Get(63110))).
                Replace(DecryptableString.Get(59404), r_now.ToString(DecryptableString.Get(63118))).
                Replace(DecryptableString.Get(59418), r_now.ToString(DecryptableString.Get(63126))).
                Replace(DecryptableString.Get(96186), originalFilename.Replace('/', '-').Replace('\\', '-')).
                Replace(DecryptableString.Get(62614), trackNr.Trim().Replace('/', '-').Replace('\\', '-')).
                Replace(DecryptableString.Get(60166), title.Trim().Replace('/', '-').Replace('\\', '-')).
                Replace(DecryptableString.Get(60186), artist.Trim().Replace('/', '-').Replace('\\', '-')).
                Replace(DecryptableString.Get(60208), albumtitle.Trim().Replace('/', '-').Replace('\\', '-')).
                Replace(DecryptableString.Get(62500), albumartist.Trim().Replace('/', '-').Replace('\\', '-')).
                Replace(DecryptableString.Get(60246), genre.Trim().Replace('/', '-').Replace('\\', '-')).
                Replace(DecryptableString.Get(60228), year.Trim().Replace('/', '-').Replace('\\', '-')).
                Replace(DecryptableString.Get(62532), composer.Trim().Replace('/', '-').Replace('\\', '-')).
                Replace(DecryptableString.Get(62676), publisher.Trim().Replace('/', '-').Replace('\\', '-')).
                Replace(DecryptableString.Get(62558), copyright.Trim().Replace('/', '-').Replace('\\', '-')).
                Replace(DecryptableString.Get(62704), conductor.Trim().Replace('/', '-').Replace('\\', '-')).
                Replace(DecryptableString.Get(62732), lyricist.Trim().Replace('/', '-').Replace('\\', '-')).
                Replace(DecryptableString.Get(62758), remixer.Trim().Replace('/', '-').Replace('\\', '-')).
                Replace(DecryptableString.Get(62782), producer.Trim().Replace('/', '-').Replace('\\', '-')).
                Replace(DecryptableString.Get(60266), grouping.Trim().Replace('/', '-').Replace('\\', '-')).
                Replace(DecryptableString.Get(60292), mood.Trim().Replace('/', '-').Replace('\\', '-')).
                Replace(DecryptableString.Get(60328), rating.Trim().Replace('/', '-').Replace('\\', '-')).
                Replace(DecryptableString.Get(60310), isrc.Trim().Replace('/', '-').Replace('\\', '-')).
                Replace(DecryptableString.Get(62808), style.Trim().Replace('/', '-').Replace('\\', '-')).
                Replace(DecryptableString.Get(62828), energy.Trim().Replace('/', '-').Replace('\\', '-')).
                Replace(DecryptableString.Get(59720), Environment.MachineName.Trim().Replace('/', '-').Replace('\\', '-')).
                Replace(DecryptableString.Get(59752), Environment.UserName.Trim().Replace('/', '-').Replace('\\', '-')).
                Replace(DecryptableString.Get(59778), Environment.UserDomainName.Trim().Replace('/', '-').Replace('\\', '-'));

            // \/:?*|"<> as wrong characters
            if (isFolder)
            {
                // Folder mode turns '/' into '\' so the template can describe subfolders. ':'
                // still becomes '-', so a drive letter in the template does not survive. '?', '*'
                // and '|' become '_', a double quote becomes a single quote, and '<' and '>'
                // become parentheses.
                return r_tmpFilename.
                    Replace('?', '_').Replace('*', '_').Replace('|', '_').
                    Replace('/', '\\').Replace(':', '-').Replace('"', '\'').
                    Replace('<', '(').Replace('>', ')');
            }
            // File mode turns both slashes into '-' as well, so the result is always a single path
            // segment.
            return r_tmpFilename.
                Replace('?', '_').Replace('*', '_').Replace('|', '_').
                Replace('\\', '-').Replace('/', '-').Replace(':', '-').
                Replace('"', '\'').Replace('<', '(').Replace('>', ')');
        }

        #endregion

        #region String methods

        /// <summary>
        /// Joins the non-empty strings with seperator, skipping null and empty items without
        /// leaving doubled separators. Null or empty input gives an empty string. With an odd
        /// count, prefixed is ignored and every item is joined as plain text.
        /// </summary>
        public static string StringJoin(string seperator, bool prefixed, params string[] text)
        {
            if (text == null || text.Length == 0)
            {
                return string.Empty;
            }
            StringBuilder r_sb = new StringBuilder();
            // Prefixed mode reads the items as (prefix, text) pairs. Each non-empty text is
            // written as prefix, then the DecryptableString.Get(43764) text, then the text. A pair
            // with empty text is dropped together with its prefix, so ('A','x','B','','C','y')
            // keeps only the A and C pairs.
            if (prefixed && text.Length % 2 == 0)
            {
                int r_validCount = 0;
                for (int r_index = 0; r_index < text.Length; r_index += 2)
                {
                    string r_prefix = text[r_index];
                    string r_text = text[r_index + 1];
                    if (!string.IsNullOrEmpty(r_text))
                    {
                        // r_validCount, not the loop index, decides whether a separator is needed,
                        // so skipped items never leave a leading or doubled separator.
                        if (r_validCount > 0)
                        {
                            r_sb.Append(seperator);
                        }
                        r_sb.Append(r_prefix + DecryptableString.Get(43764) + r_text);
                        r_validCount++;
                    }
                }
            }
            else
            {
                int r_validCount = 0;
                foreach (string r_text in text)
                {
                    if (!string.IsNullOrEmpty(r_text))
                    {
                        if (r_validCount > 0)
                        {
                            r_sb.Append(seperator);
                        }
                        r_sb.Append(r_text);
                        r_validCount++;
                    }
                }
            }
            return r_sb.ToString();
        }
        #endregion
    }
    #endregion
}
