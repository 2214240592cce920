/*
 * Static helpers for a player built on the BASS audio library. They open decoding channels from
 * files, URLs, memory buffers or tracker music, measure ReplayGain and BPM, and work out or check
 * the segue points (CueIn, FullLevel, FadeOut, Next, CueOut) stored on media entries. Channel
 * builders try a sample stream first and fall back to tracker music; file names also try a URL
 * stream in between, and methods that open a channel only for their own analysis free it with
 * FreeStream. Cue-point detection reads a decoding channel, a rendered WaveForm or neither, then
 * writes results back to the entry unless mixing options forbid it. The validators clamp those
 * points, using -1 and double.MaxValue to mean "unset". The rest converts between stored locations
 * and file paths, formats durations, maps event types and builds file names from tag templates.
 */
namespace VelriFen
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Text;
    using Audio.Runtime;
    using DevExpress.XtraTreeList.Nodes;
    using Localization;
    using Un4seen.Bass;
    using Un4seen.Bass.AddOn.Fx;
    using Un4seen.Bass.AddOn.Nfx;
    using Un4seen.Bass.Misc;

    /// <summary>
    /// Every member is static. The only state is the cached slide callback, which the static
    /// constructor creates once.
    /// </summary>
    public class PlayerHelper
    {
        // Fields
        private const BASSFXType ReplayGainFX = (BASSFXType)132133;

        /// <summary>
        /// A static reference to the SYNCPROC delegate, so the delegate stays reachable while
        /// native code may still call it. A delegate created inline at the call site could be
        /// collected while BASS still holds its pointer.
        /// </summary>
        private static SYNCPROC slideProc;

        // Methods
        static PlayerHelper()
        {
            // Built once per type load, so every use shares a single delegate instance that wraps
            // onSlide.
            slideProc = new SYNCPROC(PlayerHelper.onSlide);
        }

        /// <summary>
        /// Returns the bare name for ordinary paths. For strings that Path rejects, it falls back
        /// to a cruder cleanup instead of throwing. A null path goes straight through
        /// Path.GetFileNameWithoutExtension, which returns null.
        /// </summary>
        public static string GetFileNameWithoutExtension(string path)
        {
            try
            {
                return Path.GetFileNameWithoutExtension(path);
            }
            catch
            {
                try
                {
                    // The fallback only drops everything up to and including the first colon, and
                    // only when that colon is neither first nor last. For example, "x:abc" becomes
                    // "abc". Otherwise the input comes back unchanged.
                    int index = path.IndexOf(':');
                    if ((index > 0) && ((index + 1) < path.Length))
                    {
                        path = path.Substring(index + 1);
                    }
                }
                catch
                {
                }
            }
            return path;
        }

        /// <summary>
        /// Opens a decoding-only channel in up to three attempts: a local file stream, a URL
        /// stream, then a tracker music module. It returns 0 only when all three fail. The caller
        /// owns the handle and must release it with FreeStream. The sampleRate argument is not
        /// read; the music attempt always passes 44100.
        /// </summary>
        public static int CreateSourceStream(string filename, bool prescan, int sampleRate = 44100)
        {
            int result = 0;
            // BASS tracks the device per thread, so this selects device 0 before any channel is
            // created on the calling thread.
            Bass.BASS_SetDevice(0);
            BASSFlag bASSFlag = BASSFlag.BASS_STREAM_DECODE;
            // Prescanning gives accurate length and seeking but reads the whole file first. It
            // runs only when the caller asks for it and the configuration does not disable it
            // globally.
            if (prescan && !AppRuntime.Config.NoPrescan)
            {
                bASSFlag |= BASSFlag.BASS_STREAM_PRESCAN;
            }
            // The float flag is set or cleared explicitly, so the sample format always follows the
            // configuration whatever the starting flags hold.
            if (AppRuntime.Config.DecodeUse32Bit)
            {
                bASSFlag |= BASSFlag.BASS_SAMPLE_FLOAT;
            }
            else
            {
                bASSFlag &= ~BASSFlag.BASS_SAMPLE_FLOAT;
            }
            result = Bass.BASS_StreamCreateFile(filename, 0L, 0L, bASSFlag);
            if (result == 0)
            {
                // Prescan is dropped for the URL attempt, and BASS_STREAM_BLOCK streams the
                // download in blocks instead of keeping the whole download.
                bASSFlag &= ~BASSFlag.BASS_STREAM_PRESCAN;
                bASSFlag |= BASSFlag.BASS_STREAM_BLOCK;
                result = Bass.BASS_StreamCreateURL(filename, 0, bASSFlag, null, IntPtr.Zero);
            }
            if (result == 0)
            {
                // Music modules get their own flag set: decode-only, prescan for length, and
                // ramping. The float choice mirrors the stream flags.
                BASSFlag extraflags = BASSFlag.BASS_MUSIC_DECODE | BASSFlag.BASS_MUSIC_PRESCAN | BASSFlag.BASS_MUSIC_RAMPS;
                if (AppRuntime.Config.DecodeUse32Bit)
                {
                    extraflags |= BASSFlag.BASS_SAMPLE_FLOAT;
                }
                else
                {
                    extraflags &= ~BASSFlag.BASS_SAMPLE_FLOAT;
                }
                result = Bass.BASS_MusicLoad(filename, 0L, 0, extraflags, 44100);
            }
            return result;
        }

        /// <summary>
        /// Reads the file into a pinned managed buffer and decodes from memory when it fits under
        /// memoryLimit; otherwise it opens from disk. BASS reads the pinned bytes directly. The
        /// caller therefore owns bufferHandle and must keep it allocated until the returned channel
        /// is freed, then call Free. On return, the handle is allocated only if a memory-backed
        /// channel was created.
        /// </summary>
        public static int CreateSourceStreamTryMemory(string filename, ref GCHandle bufferHandle, int memoryLimit)
        {
            int result = 0;
            // The handle is passed by ref and may still pin a previous track's buffer, so it is
            // freed before it is reused. Otherwise that buffer would stay pinned for good.
            if (bufferHandle.IsAllocated)
            {
                bufferHandle.Free();
            }
            Bass.BASS_SetDevice(0);
            // A limit of zero or less skips the memory path entirely. ReadFileBytes returns null
            // when the file is over the limit or cannot be read, and both cases fall through to
            // opening from disk.
            if (memoryLimit > 0)
            {
                byte[] sourceBytes = ReadFileBytes(filename, memoryLimit);
                if (sourceBytes != null)
                {
                    try
                    {
                        // Pinning fixes the array's address, so the pointer given to BASS stays
                        // valid even when the garbage collector compacts the heap.
                        bufferHandle = GCHandle.Alloc(sourceBytes, GCHandleType.Pinned);
                        BASSFlag flags = BASSFlag.BASS_STREAM_DECODE;
                        if (!AppRuntime.Config.NoPrescan)
                        {
                            flags |= BASSFlag.BASS_STREAM_PRESCAN;
                        }
                        if (AppRuntime.Config.DecodeUse32Bit)
                        {
                            flags |= BASSFlag.BASS_SAMPLE_FLOAT;
                        }
                        else
                        {
                            flags &= ~BASSFlag.BASS_SAMPLE_FLOAT;
                        }
                        // Memory streams get the same flag rules as CreateSourceStream, except
                        // that prescan depends only on the configuration.
                        result = Bass.BASS_StreamCreateFile(bufferHandle.AddrOfPinnedObject(), 0L, (long)sourceBytes.Length, flags);
                        if (result == 0)
                        {
                            BASSFlag extraflags = BASSFlag.BASS_MUSIC_DECODE | BASSFlag.BASS_MUSIC_PRESCAN | BASSFlag.BASS_MUSIC_RAMPS;
                            if (AppRuntime.Config.DecodeUse32Bit)
                            {
                                extraflags |= BASSFlag.BASS_SAMPLE_FLOAT;
                            }
                            else
                            {
                                extraflags &= ~BASSFlag.BASS_SAMPLE_FLOAT;
                            }
                            result = Bass.BASS_MusicLoad(bufferHandle.AddrOfPinnedObject(), 0L, sourceBytes.Length, extraflags, 44100);
                        }
                    }
                    catch
                    {
                        // On any exception, a half-created channel is freed and the pin released
                        // before falling back to a disk stream. The fallback result then replaces
                        // the memory-backed one.
                        if (result != 0)
                        {
                            FreeStream(result);
                            result = 0;
                        }
                        if (bufferHandle.IsAllocated)
                        {
                            bufferHandle.Free();
                        }
                        result = CreateSourceStream(filename, true, 44100);
                    }
                    finally
                    {
                        // If every attempt produced 0, the buffer is useless, so the pin is
                        // dropped here instead of being left for the caller.
                        if ((result == 0) && bufferHandle.IsAllocated)
                        {
                            bufferHandle.Free();
                        }
                    }
                    return result;
                }
                // The file could not be loaded into memory, so the track is decoded from disk with
                // prescan requested.
                return CreateSourceStream(filename, true, 44100);
            }
            return CreateSourceStream(filename, true, 44100);
        }

        /// <summary>
        /// Opens a decoding channel only for local audio files. trackLength receives the channel
        /// length in bytes and stays 0 for URLs and non-audio entries. The only arguments read are
        /// track and trackLength; targetDate, useHook and outputFrequency are unused.
        /// </summary>
        public static int CreateWaveSourceStream(MediaEntry track, DateTime targetDate, ref long trackLength, bool useHook = false, int outputFrequency = 44100)
        {
            int result = 0;
            trackLength = 0L;
            if (track.IsAudioFile && !track.IsURL)
            {
                result = CreateSourceStream(track.Filename, true, 44100);
                trackLength = Bass.BASS_ChannelGetLength(result);
            }
            return result;
        }

        /// <summary>
        /// A handle may come from either BASS_StreamCreate* or BASS_MusicLoad. BASS_StreamFree
        /// returns false when the handle is not a stream, and then the music free is tried.
        /// </summary>
        public static void FreeStream(int stream)
        {
            if (!Bass.BASS_StreamFree(stream))
            {
                Bass.BASS_MusicFree(stream);
            }
        }

        /// <summary>
        /// Round-trips a byte position through seconds so BASS snaps it down to a whole sample
        /// frame on that channel. For example, with 16-bit stereo (4 bytes per frame), 1003 becomes
        /// 1000. Negative positions, long.MaxValue and channel 0 are returned untouched, which
        /// keeps those values intact as markers.
        /// </summary>
        public static long AdjustPosition(int channel, long position)
        {
            if (((position >= 0L) && (position != 0x7fffffffffffffffL)) && (channel != 0))
            {
                double num = Bass.BASS_ChannelBytes2Seconds(channel, position);
                position = Bass.BASS_ChannelSeconds2Bytes(channel, num);
            }
            return position;
        }

        /// <summary>
        /// Reads a whole file into one array. It returns null for an empty or null name, a file
        /// larger than a non-negative memoryLimit, or any I/O failure. A negative memoryLimit means
        /// no limit.
        /// </summary>
        internal static byte[] ReadFileBytes(string filename, int memoryLimit)
        {
            byte[] buffer = null;
            try
            {
                if (!string.IsNullOrEmpty(filename))
                {
                    using (FileStream stream = File.OpenRead(filename))
                    {
                        // The int cast of the length is only reached when the file is within a
                        // non-negative int limit, or when the limit is negative.
                        if ((memoryLimit < 0) || (stream.Length <= memoryLimit))
                        {
                            int bytesRead = 0;
                            int offset = 0;
                            int length = (int)stream.Length;
                            buffer = new byte[length];
                            // Stream.Read may return fewer bytes than asked, so the loop advances
                            // offset and shrinks the remaining count until the buffer is full. It
                            // stops early on a zero-byte read.
                            while (length > 0)
                            {
                                bytesRead = stream.Read(buffer, offset, length);
                                if (bytesRead <= 0)
                                {
                                    break;
                                }
                                length -= bytesRead;
                                offset += bytesRead;
                            }
                        }
                        stream.Close();
                    }
                }
            }
            catch
            {
                // Any exception, including from open or read, yields null so that callers take
                // their disk fallback.
                buffer = null;
            }
            return buffer;
        }

        /// <summary>
        /// Measures ReplayGain on an existing decoding channel. It attaches the ReplayGain effect,
        /// decodes the whole channel through it, and reads back gain and peak. Both results stay
        /// float.MinValue when the effect cannot be added or reports nothing usable. The channel is
        /// not freed here.
        /// </summary>
        public static float GetReplayGain(int channel, ref float peak)
        {
            float num = float.MinValue;
            peak = float.MinValue;
            // The position is saved because DecodeAllData runs the channel to its end. Restoring
            // it lets the caller keep decoding from where it was.
            long pos = Bass.BASS_ChannelGetPosition(channel);
            int fx = Bass.BASS_ChannelSetFX(channel, ReplayGainFX, 0);
            if (fx != 0)
            {
                // The effect only sees audio that passes through the channel, so every sample must
                // be decoded before its parameters mean anything.
                Utils.DecodeAllData(channel, false);
                BASS_NFX_ReplayGain items = new BASS_NFX_ReplayGain();
                if (Bass.BASS_FXGetParameters(fx, items))
                {
                    // Gains below -60 dB count as "no measurement". Valid dB values become a
                    // linear factor: for example, -6 dB gives about 0.501 and +3 dB about 1.413.
                    if (items.fReplayGain >= -60f)
                    {
                        num = (float)Utils.DBToLevel((double)items.fReplayGain, 1.0);
                    }
                    // Only peaks strictly between 0 and 2 are accepted. Zero or negative means
                    // nothing was measured, and 2 or more is treated as out of range.
                    if ((items.fPeak > 0f) && (items.fPeak < 2f))
                    {
                        peak = items.fPeak;
                    }
                }
            }
            // Runs whether or not the effect was added, so the channel always ends where it
            // started.
            Bass.BASS_ChannelSetPosition(channel, pos);
            return num;
        }

        /// <summary>
        /// Opens the file without prescan, since the full decode that follows covers the whole file
        /// anyway. It measures gain and peak inline and frees the channel before returning.
        /// </summary>
        public static float GetReplayGain(string filename, ref float peak)
        {
            float num = float.MinValue;
            peak = float.MinValue;
            // A file that cannot be opened returns float.MinValue with peak also set to
            // float.MinValue.
            int channel = CreateSourceStream(filename, false, 44100);
            if (channel == 0)
            {
                return num;
            }
            int fx = Bass.BASS_ChannelSetFX(channel, ReplayGainFX, 0);
            if (fx != 0)
            {
                Utils.DecodeAllData(channel, false);
                BASS_NFX_ReplayGain items = new BASS_NFX_ReplayGain();
                if (Bass.BASS_FXGetParameters(fx, items))
                {
                    if (items.fReplayGain >= -60f)
                    {
                        num = (float)Utils.DBToLevel((double)items.fReplayGain, 1.0);
                    }
                    if ((items.fPeak > 0f) && (items.fPeak < 2f))
                    {
                        peak = items.fPeak;
                    }
                }
            }
            FreeStream(channel);
            return num;
        }

        /// <summary>
        /// Same measurement on an in-memory file image. The memory must stay valid for the whole
        /// call because BASS decodes from it directly. A zero pointer returns float.MinValue at
        /// once.
        /// </summary>
        public static float GetReplayGain(IntPtr memory, long length, ref float peak)
        {
            float num = float.MinValue;
            peak = float.MinValue;
            if (memory != IntPtr.Zero)
            {
                BASSFlag bASSFlag = BASSFlag.BASS_STREAM_DECODE;
                if (!AppRuntime.Config.NoPrescan)
                {
                    bASSFlag |= BASSFlag.BASS_STREAM_PRESCAN;
                }
                if (AppRuntime.Config.DecodeUse32Bit)
                {
                    bASSFlag |= BASSFlag.BASS_SAMPLE_FLOAT;
                }
                else
                {
                    bASSFlag &= ~BASSFlag.BASS_SAMPLE_FLOAT;
                }
                int channel = Bass.BASS_StreamCreateFile(memory, 0L, length, bASSFlag);
                if (channel == 0)
                {
                    BASSFlag extraflags = BASSFlag.BASS_MUSIC_DECODE | BASSFlag.BASS_MUSIC_PRESCAN | BASSFlag.BASS_MUSIC_RAMPS;
                    if (AppRuntime.Config.DecodeUse32Bit)
                    {
                        extraflags |= BASSFlag.BASS_SAMPLE_FLOAT;
                    }
                    else
                    {
                        extraflags &= ~BASSFlag.BASS_SAMPLE_FLOAT;
                    }
                    // The music loader takes an int length, so images longer than int.MaxValue
                    // bytes are cast down here.
                    channel = Bass.BASS_MusicLoad(memory, 0L, (int)length, extraflags, 44100);
                }
                if (channel == 0)
                {
                    return num;
                }
                // Delegates the decode-and-read to the channel overload, then frees the temporary
                // channel it created.
                num = GetReplayGain(channel, ref peak);
                FreeStream(channel);
            }
            return num;
        }

        /// <summary>
        /// Returns the linear volume factor to apply to a track under the configured ReplayGain
        /// mode. Null or embedded entries, the Off mode and any unlisted mode give 1. In each mode,
        /// the tag values (gain &gt;= -60 dB, peak in (0, 2)) decide whether the entry's ReplayGain
        /// and ReplayGainPeak may be used.
        /// </summary>
        public static float GetReplayGainFactor(MediaEntry track)
        {
            if ((track == null) || track.IsEmbeddedType)
            {
                return 1f;
            }
            float num = 1f;
            switch (AppRuntime.Config.ReplayGainMode)
            {
                case ReplayGainMode.Off:
                    num = 1f;
                    break;

                // Normalisation scales the peak to full scale. For example, a tagged peak of 0.8
                // gives 1 / 0.8 = 1.25.
                case ReplayGainMode.Normalization:
                    if ((track.TAGs != null) && ((track.TAGs.replaygain_track_peak > 0f) && (track.TAGs.replaygain_track_peak < 2f)))
                    {
                        num = 1f / track.ReplayGainPeak;
                    }
                    else
                    {
                        num = 1f;
                    }
                    break;

                // Attenuating gains (<= 1) are used as they are. Boosts are capped at 1 / peak so
                // that gain × peak never exceeds 1: ReplayGain 1.5 with peak 0.9 gives 1 / 0.9 ≈
                // 1.111. Untagged tracks get the configured default dB as a linear level.
                case ReplayGainMode.ReplayGain:
                    if ((track.TAGs != null) && (track.TAGs.replaygain_track_gain >= -60f))
                    {
                        if (track.ReplayGain <= 1f)
                        {
                            num = track.ReplayGain;
                            break;
                        }
                        // A boost without a valid peak tag, or one already below 1 / peak, passes
                        // through uncapped.
                        if (((track.TAGs != null) && ((track.TAGs.replaygain_track_peak > 0f) && (track.TAGs.replaygain_track_peak < 2f))) && (track.ReplayGain > (1f / track.ReplayGainPeak)))
                        {
                            num = 1f / track.ReplayGainPeak;
                            break;
                        }
                        num = track.ReplayGain;
                        break;
                    }
                    // Reached only when the gain tag is missing or below -60 dB.
                    num = (float)Utils.DBToLevel(AppRuntime.Config.ReplayGainDefault, 1.0);
                    break;

                // Multiplies the peak-normalising factor by the ReplayGain factor, but discards
                // any boost. For example, peak 0.5 (factor 2) with gain 0.7 gives 1.4, while peak
                // 0.5 with gain 1.3 gives 2 × 1 = 2.
                case ReplayGainMode.NormalizationReplayGain:
                {
                    float num2 = 1f;
                    if ((track.TAGs != null) && ((track.TAGs.replaygain_track_peak > 0f) && (track.TAGs.replaygain_track_peak < 2f)))
                    {
                        num2 = 1f / track.ReplayGainPeak;
                    }
                    else
                    {
                        num2 = 1f;
                    }
                    float num3 = 1f;
                    if ((track.TAGs != null) && (track.TAGs.replaygain_track_gain >= -60f))
                    {
                        // Only attenuation is kept here, because the normalisation factor already
                        // raises the level.
                        if (track.ReplayGain <= 1f)
                        {
                            num3 = track.ReplayGain;
                        }
                        else
                        {
                            num3 = 1f;
                        }
                    }
                    else
                    {
                        num3 = (float)Utils.DBToLevel(AppRuntime.Config.ReplayGainDefault, 1.0);
                    }
                    num = num2 * num3;
                    break;
                }
                // Boosts are handled as in the ReplayGain mode. Attenuations are shifted up by (1
                // - ReplayGainMaximum): gain 0.6 with a maximum of 0.9 gives 0.7. The factor is
                // not clamped, so the shift can push it above 1.
                case ReplayGainMode.DynamicReplayGain:
                    if ((track.TAGs != null) && (track.TAGs.replaygain_track_gain >= -60f))
                    {
                        if (track.ReplayGain > 1f)
                        {
                            if (((track.TAGs != null) && ((track.TAGs.replaygain_track_peak > 0f) && (track.TAGs.replaygain_track_peak < 2f))) && (track.ReplayGain > (1f / track.ReplayGainPeak)))
                            {
                                num = 1f / track.ReplayGainPeak;
                            }
                            else
                            {
                                num = track.ReplayGain;
                            }
                        }
                        else
                        {
                            num = track.ReplayGain + (1f - AppRuntime.Config.ReplayGainMaximum);
                        }
                        break;
                    }
                    // Untagged tracks get the same shift applied to the configured default level.
                    num = ((float)Utils.DBToLevel(AppRuntime.Config.ReplayGainDefault, 1.0)) + (1f - AppRuntime.Config.ReplayGainMaximum);
                    break;
            }
            return num;
        }

        /// <summary>
        /// Normalises hook cue points in place against the track's Duration, in seconds. CueIn and
        /// FullLevel use -1 for unset; CueOut, FadeOut and Next use double.MaxValue. When
        /// validateOnly is false, missing points are also filled from the hook fade lengths. The
        /// steps run in a fixed order, so a later check sees the corrections made by earlier ones.
        /// </summary>
        public static void ValidateHookCuePoint(MediaEntry hooker, CuePoint cp, MixingConfig mixing, bool validateOnly)
        {
            // A CueOut at or beyond the end, or not positive, is cleared to double.MaxValue, so
            // the track plays to its natural end.
            if ((cp.CueOut >= hooker.Duration.TotalSeconds) || (cp.CueOut <= 0.0))
            {
                cp.CueOut = 1.7976931348623157E+308;
            }
            // A fade that starts and ends at the same moment has no length, so FullLevel is
            // dropped.
            if (cp.FullLevel == cp.CueIn)
            {
                cp.FullLevel = -1.0;
            }
            // When both are set but reversed, they are swapped. CueIn 8 with FullLevel 3 becomes
            // CueIn 3 with FullLevel 8.
            if (((cp.CueIn > cp.FullLevel) && (cp.CueIn >= 0.0)) && (cp.FullLevel >= 0.0))
            {
                double num = cp.FullLevel;
                cp.FullLevel = cp.CueIn;
                cp.CueIn = num;
            }
            // With neither point set, the hook starts at 0 and reaches full level after the hook
            // fade-in length. For example, 2000 ms gives FullLevel 2. That is dropped again if it
            // would reach the track end.
            if ((!validateOnly && (cp.CueIn == -1.0)) && (cp.FullLevel == -1.0))
            {
                cp.CueIn = 0.0;
                cp.FullLevel = mixing.MIXING_HookFadeInLength / 1000.0;
                if (cp.FullLevel >= hooker.Duration.TotalSeconds)
                {
                    cp.FullLevel = -1.0;
                }
            }
            // Still reversed at this point means FullLevel is unset (-1) while CueIn is set.
            // Filling mode places FullLevel one fade-in length after CueIn, and validate-only mode
            // keeps it unset.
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
            // Points lying beyond the track end or after CueOut are cleared. FullLevel is checked
            // first, so an invalid CueIn cannot rescue it.
            if ((cp.FullLevel >= hooker.Duration.TotalSeconds) || (cp.FullLevel > cp.CueOut))
            {
                cp.FullLevel = -1.0;
            }
            if ((cp.CueIn >= hooker.Duration.TotalSeconds) || (cp.CueIn > cp.CueOut))
            {
                cp.CueIn = -1.0;
            }
            // A FadeOut before the fade-in finishes, or before CueIn, is cleared.
            if ((cp.FadeOut < cp.FullLevel) || (cp.FadeOut < cp.CueIn))
            {
                cp.FadeOut = 1.7976931348623157E+308;
            }
            if (cp.CueOut < cp.CueIn)
            {
                cp.CueOut = 1.7976931348623157E+308;
            }
            // Next must lie within (0, CueOut] and not before CueIn; otherwise it is cleared.
            if (((cp.Next < cp.CueIn) || (cp.Next <= 0.0)) || (cp.Next > cp.CueOut))
            {
                cp.Next = 1.7976931348623157E+308;
            }
            // A FadeOut at or after CueOut leaves no fade, so it is cleared. This also clears it
            // when both are double.MaxValue.
            if (cp.FadeOut >= cp.CueOut)
            {
                cp.FadeOut = 1.7976931348623157E+308;
            }
            // A FadeOut with no CueOut is treated as the end point. FadeOut 180 with CueOut unset
            // becomes CueOut 180 with FadeOut unset, and the filling step below then derives a new
            // FadeOut.
            if (((cp.FadeOut >= 0.0) && (cp.FadeOut != 1.7976931348623157E+308)) && (cp.CueOut == 1.7976931348623157E+308))
            {
                cp.CueOut = cp.FadeOut;
                cp.FadeOut = 1.7976931348623157E+308;
            }
            if ((((cp.CueOut < cp.FadeOut) && (cp.CueOut >= 0.0)) && ((cp.FadeOut >= 0.0) && (cp.CueOut != 1.7976931348623157E+308))) && (cp.FadeOut != 1.7976931348623157E+308))
            {
                double num2 = cp.FadeOut;
                cp.FadeOut = cp.CueOut;
                cp.CueOut = num2;
            }
            // When no end point exists and the duration is known, filling mode starts the fade one
            // hook fade-out length before the end. For example, 200 s with 3000 ms gives FadeOut
            // 197.
            if (!validateOnly)
            {
                if (((cp.CueOut == 1.7976931348623157E+308) && ((cp.FadeOut == 1.7976931348623157E+308) && (hooker.Duration > TimeSpan.Zero))) || ((cp.FadeOut != 1.7976931348623157E+308) && (cp.CueOut < cp.FadeOut)))
                {
                    cp.FadeOut = ((cp.CueOut == 1.7976931348623157E+308) ? hooker.Duration.TotalSeconds : cp.CueOut) - (mixing.MIXING_HookFadeOutLength / 1000.0);
                }
            }
            // The derived FadeOut is rechecked, since subtracting the fade length can land before
            // the fade-in, before CueIn or at zero or below.
            if (((cp.FadeOut < cp.FullLevel) || (cp.FadeOut < cp.CueIn)) || (cp.FadeOut <= 0.0))
            {
                cp.FadeOut = 1.7976931348623157E+308;
            }
            // With both ends known, Next defaults to the midpoint between FadeOut and CueOut. For
            // example, FadeOut 190 and CueOut 196 give Next 193.
            if (!validateOnly && (((cp.Next == 1.7976931348623157E+308) && (cp.CueOut != 1.7976931348623157E+308)) && (cp.FadeOut != 1.7976931348623157E+308)))
            {
                cp.Next = cp.CueOut - ((cp.CueOut - cp.FadeOut) / 2.0);
            }
            else if (!validateOnly)
            {
                // Without a CueOut, Next defaults to half a fade-out length before the end. With
                // all points unset, 200 s and 3000 ms give 200 - 1.5 = 198.5, alongside FadeOut
                // 197 and FullLevel 2.
                if (((cp.CueOut == 1.7976931348623157E+308) && ((cp.Next == 1.7976931348623157E+308) && (hooker.Duration > TimeSpan.Zero))) || ((cp.Next != 1.7976931348623157E+308) && (cp.CueOut < cp.Next)))
                {
                    cp.Next = ((cp.CueOut == 1.7976931348623157E+308) ? hooker.Duration.TotalSeconds : cp.CueOut) - (mixing.MIXING_HookFadeOutLength / 2000.0);
                }
            }
            // Final range check, because the derived Next may fall before CueIn or at zero or
            // below on very short tracks.
            if (((cp.Next < cp.CueIn) || (cp.Next <= 0.0)) || (cp.Next > cp.CueOut))
            {
                cp.Next = 1.7976931348623157E+308;
            }
        }

        /// <summary>
        /// Same normalisation as the hook variant, with the fill values taken from the manual
        /// fade-in and fade-out lengths. For example, a 200 s track with all points unset, 1000 ms
        /// in and 4000 ms out ends with CueIn 0, FullLevel 1, FadeOut 196 and Next 198.
        /// </summary>
        public static void ValidateCuePoint(MediaEntry entry, CuePoint cp, MixingConfig mixing, bool validateOnly)
        {
            if ((cp.CueOut >= entry.Duration.TotalSeconds) || (cp.CueOut <= 0.0))
            {
                cp.CueOut = 1.7976931348623157E+308;
            }
            if (cp.FullLevel == cp.CueIn)
            {
                cp.FullLevel = -1.0;
            }
            if (((cp.CueIn > cp.FullLevel) && (cp.CueIn >= 0.0)) && (cp.FullLevel >= 0.0))
            {
                double num = cp.FullLevel;
                cp.FullLevel = cp.CueIn;
                cp.CueIn = num;
            }
            // Filling mode gives an unset start a manual fade-in from 0, dropped if that reaches
            // the track end.
            if ((!validateOnly && (cp.CueIn == -1.0)) && (cp.FullLevel == -1.0))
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
            if ((cp.FullLevel >= entry.Duration.TotalSeconds) || (cp.FullLevel > cp.CueOut))
            {
                cp.FullLevel = -1.0;
            }
            if ((cp.CueIn >= entry.Duration.TotalSeconds) || (cp.CueIn > cp.CueOut))
            {
                cp.CueIn = -1.0;
            }
            if ((cp.FadeOut < cp.FullLevel) || (cp.FadeOut < cp.CueIn))
            {
                cp.FadeOut = 1.7976931348623157E+308;
            }
            if (cp.CueOut < cp.CueIn)
            {
                cp.CueOut = 1.7976931348623157E+308;
            }
            if (((cp.Next < cp.CueIn) || (cp.Next <= 0.0)) || (cp.Next > cp.CueOut))
            {
                cp.Next = 1.7976931348623157E+308;
            }
            if (cp.FadeOut >= cp.CueOut)
            {
                cp.FadeOut = 1.7976931348623157E+308;
            }
            if (((cp.FadeOut >= 0.0) && (cp.FadeOut != 1.7976931348623157E+308)) && (cp.CueOut == 1.7976931348623157E+308))
            {
                cp.CueOut = cp.FadeOut;
                cp.FadeOut = 1.7976931348623157E+308;
            }
            if ((((cp.CueOut < cp.FadeOut) && (cp.CueOut >= 0.0)) && ((cp.FadeOut >= 0.0) && (cp.CueOut != 1.7976931348623157E+308))) && (cp.FadeOut != 1.7976931348623157E+308))
            {
                double num2 = cp.FadeOut;
                cp.FadeOut = cp.CueOut;
                cp.CueOut = num2;
            }
            // When the end point is unset, the fade-out is placed one manual fade-out length
            // before the end of the track.
            if (!validateOnly)
            {
                if (((cp.CueOut == 1.7976931348623157E+308) && ((cp.FadeOut == 1.7976931348623157E+308) && (entry.Duration > TimeSpan.Zero))) || ((cp.FadeOut != 1.7976931348623157E+308) && (cp.CueOut < cp.FadeOut)))
                {
                    cp.FadeOut = ((cp.CueOut == 1.7976931348623157E+308) ? entry.Duration.TotalSeconds : cp.CueOut) - (mixing.MIXING_ManualFadeOutLength / 1000.0);
                }
            }
            if (((cp.FadeOut < cp.FullLevel) || (cp.FadeOut < cp.CueIn)) || (cp.FadeOut <= 0.0))
            {
                cp.FadeOut = 1.7976931348623157E+308;
            }
            // Next is put halfway between FadeOut and CueOut when both exist. Otherwise it goes
            // half a manual fade-out length before the end.
            if (!validateOnly && (((cp.Next == 1.7976931348623157E+308) && (cp.CueOut != 1.7976931348623157E+308)) && (cp.FadeOut != 1.7976931348623157E+308)))
            {
                cp.Next = cp.CueOut - ((cp.CueOut - cp.FadeOut) / 2.0);
            }
            else if (!validateOnly)
            {
                if (((cp.CueOut == 1.7976931348623157E+308) && ((cp.Next == 1.7976931348623157E+308) && (entry.Duration > TimeSpan.Zero))) || ((cp.Next != 1.7976931348623157E+308) && (cp.CueOut < cp.Next)))
                {
                    cp.Next = ((cp.CueOut == 1.7976931348623157E+308) ? entry.Duration.TotalSeconds : cp.CueOut) - (mixing.MIXING_ManualFadeOutLength / 2000.0);
                }
            }
            if (((cp.Next < cp.CueIn) || (cp.Next <= 0.0)) || (cp.Next > cp.CueOut))
            {
                cp.Next = 1.7976931348623157E+308;
            }
        }

        /// <summary>
        /// Validate-only normalisation with no mixing data. It clears, swaps and moves points just
        /// like the other overloads but never invents a value: nothing is filled in, so unset
        /// points stay unset.
        /// </summary>
        public static void ValidateCuePoint(MediaEntry entry, CuePoint cp)
        {
            if ((cp.CueOut >= entry.Duration.TotalSeconds) || (cp.CueOut <= 0.0))
            {
                cp.CueOut = 1.7976931348623157E+308;
            }
            if (cp.FullLevel == cp.CueIn)
            {
                cp.FullLevel = -1.0;
            }
            if (((cp.CueIn > cp.FullLevel) && (cp.CueIn >= 0.0)) && (cp.FullLevel >= 0.0))
            {
                double num = cp.FullLevel;
                cp.FullLevel = cp.CueIn;
                cp.CueIn = num;
            }
            // With no fill lengths available, a FullLevel still behind CueIn (or unset) is simply
            // cleared.
            if (cp.CueIn > cp.FullLevel)
            {
                cp.FullLevel = -1.0;
            }
            if ((cp.FullLevel >= entry.Duration.TotalSeconds) || (cp.FullLevel > cp.CueOut))
            {
                cp.FullLevel = -1.0;
            }
            if ((cp.CueIn >= entry.Duration.TotalSeconds) || (cp.CueIn > cp.CueOut))
            {
                cp.CueIn = -1.0;
            }
            if ((cp.FadeOut < cp.FullLevel) || (cp.FadeOut < cp.CueIn))
            {
                cp.FadeOut = 1.7976931348623157E+308;
            }
            if (cp.CueOut < cp.CueIn)
            {
                cp.CueOut = 1.7976931348623157E+308;
            }
            if (((cp.Next < cp.CueIn) || (cp.Next <= 0.0)) || (cp.Next > cp.CueOut))
            {
                cp.Next = 1.7976931348623157E+308;
            }
            if (cp.FadeOut >= cp.CueOut)
            {
                cp.FadeOut = 1.7976931348623157E+308;
            }
            // A FadeOut without a CueOut becomes the CueOut here as well, leaving FadeOut unset.
            if (((cp.FadeOut >= 0.0) && (cp.FadeOut != 1.7976931348623157E+308)) && (cp.CueOut == 1.7976931348623157E+308))
            {
                cp.CueOut = cp.FadeOut;
                cp.FadeOut = 1.7976931348623157E+308;
            }
            if ((((cp.CueOut < cp.FadeOut) && (cp.CueOut >= 0.0)) && ((cp.FadeOut >= 0.0) && (cp.CueOut != 1.7976931348623157E+308))) && (cp.FadeOut != 1.7976931348623157E+308))
            {
                double num2 = cp.FadeOut;
                cp.FadeOut = cp.CueOut;
                cp.CueOut = num2;
            }
            if (((cp.FadeOut < cp.FullLevel) || (cp.FadeOut < cp.CueIn)) || (cp.FadeOut <= 0.0))
            {
                cp.FadeOut = 1.7976931348623157E+308;
            }
            if (((cp.Next < cp.CueIn) || (cp.Next <= 0.0)) || (cp.Next > cp.CueOut))
            {
                cp.Next = 1.7976931348623157E+308;
            }
        }

        /// <summary>
        /// A SYNCPROC sync callback that changes a channel's sample-rate attribute. The user value
        /// carries a percentage scaled by 1,000,000 as an integer. A non-zero percentage scales the
        /// channel's default frequency; zero sets the attribute to 0, which BASS treats as the
        /// default rate.
        /// </summary>
        private static void onSlide(int handle, int channel, int data, IntPtr user)
        {
            // Example: user 5,000,000 gives 5 percent, so a 44100 Hz channel is set to 44100 ×
            // 1.05 = 46305 Hz. A negative value lowers the rate the same way.
            float num = ((float)user.ToInt32()) / 1000000f;
            BASS_CHANNELINFO info = Bass.BASS_ChannelGetInfo(channel);
            if (num != 0f)
            {
                Bass.BASS_ChannelSetAttribute(channel, BASSAttribute.BASS_ATTRIB_FREQ, (info.freq * (1f + (num / 100f))));
            }
            else
            {
                Bass.BASS_ChannelSetAttribute(channel, BASSAttribute.BASS_ATTRIB_FREQ, 0f);
            }
        }

        /// <summary>
        /// Writes the entry's tags to its effective file name. The what argument selects which
        /// metadata goes out, and a null entry is ignored.
        /// </summary>
        public static void SaveTrackData(MediaEntry entry, SaveMetaDataType what)
        {
            if (entry != null)
            {
                TAGHelper.SaveTagInfo(entry.TAGs, entry.EffectiveFilename, what);
            }
        }

        /// <summary>
        /// Turns a stored location, which may be relative, rooted or URI-like, into a full local
        /// path or URI string. baseDir resolves relative paths and baseDrive prefixes paths that
        /// start with a separator. null gives an empty string; anything FileInfo rejects is
        /// returned untouched. Resolution failures are swallowed, leaving the trimmed input.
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
            // Trailing slashes and backslashes are removed first, so "C:\Music\" and "C:\Music"
            // resolve alike.
            string path = location.TrimEnd(new char[] { '\\', '/' });
            if (ShareCollection.IsValidFilePath(path))
            {
                path = Path.GetFullPath(path);
            }
            else if (path.IndexOf(Path.VolumeSeparatorChar) > 1)
            {
                // A colon past index 1 cannot be a drive letter, so such strings are first tried
                // as URIs.
                if (Uri.IsWellFormedUriString(path, UriKind.RelativeOrAbsolute))
                {
                    try
                    {
                        Uri uri = new Uri(path);
                        // For one scheme, taken from the string table, the local path is kept and
                        // cut to start one character before its first colon after index 1. The
                        // arithmetic keeps the drive letter: a local path "xC:\a" has its colon at
                        // 2 and becomes "C:\a".
                        if (uri.Scheme.Equals(StringTable.Get(150)))
                        {
                            path = uri.LocalPath;
                            int index = path.IndexOf(Path.VolumeSeparatorChar);
                            if (index > 1)
                            {
                                path = path.Substring(index - 1);
                            }
                        }
                        else
                        {
                            // Other schemes are kept as the absolute URI string instead of a file
                            // path.
                            path = uri.AbsoluteUri;
                        }
                    }
                    catch
                    {
                        try
                        {
                            // If the URI cannot be built, the untrimmed location is resolved
                            // relative to baseDir as a URI and its local path is used.
                            Uri uri2 = new Uri(new Uri(baseDir), location);
                            path = uri2.LocalPath;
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
                        if (path[0] == Path.DirectorySeparatorChar)
                        {
                            // A string that starts with a separator is rooted on baseDrive. With
                            // baseDrive "D:", "\Music\a.mp3" becomes "D:\Music\a.mp3".
                            path = Path.GetFullPath(baseDrive + path);
                        }
                        else if (path.IndexOf(Path.VolumeSeparatorChar) < 0)
                        {
                            path = Path.GetFullPath(Path.Combine(baseDir, path));
                        }
                        else if (path.StartsWith(StringTable.Get(162)))
                        {
                            Uri uri3 = new Uri(path);
                            path = uri3.LocalPath;
                            if (path.StartsWith(StringTable.Get(176)))
                            {
                                path = path.Substring(12);
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            else if (!path.StartsWith(StringTable.Get(86)))
            {
                // The remaining case: no colon past index 1, not a valid path for ShareCollection,
                // and not starting with the string-table prefix. Rooted strings get baseDrive,
                // others are combined with baseDir, and an empty string stays empty.
                if (path.Length > 0)
                {
                    try
                    {
                        if (path[0] == Path.DirectorySeparatorChar)
                        {
                            path = Path.GetFullPath(baseDrive + path);
                        }
                        else
                        {
                            path = Path.GetFullPath(Path.Combine(baseDir, path));
                        }
                    }
                    catch
                    {
                    }
                }
                else
                {
                    path = string.Empty;
                }
            }
            return path;
        }

        /// <summary>
        /// Inverse of LocationToFilePath for drive-style paths. It optionally converts to a UNC
        /// form and otherwise strips baseDir or the drive so the stored location is relative. Paths
        /// with a colon past index 1, or starting with the string-table prefix, are returned as
        /// given. useAbsolute keeps the full path.
        /// </summary>
        public static string FilePathToLocation(string baseDir, string fileName, bool useUNC = false, bool useAbsolute = false)
        {
            if (fileName == null)
            {
                return string.Empty;
            }
            if (FilePathHasInvalidChars(fileName))
            {
                return fileName;
            }
            string path = fileName;
            // A colon at index 0 or 1, or none at all, marks a plain local path. Only such paths
            // are rewritten.
            if ((path.IndexOf(Path.VolumeSeparatorChar) <= 1) && !path.StartsWith(StringTable.Get(86)))
            {
                if (useUNC)
                {
                    // With useUNC, paths without a known share, or on a share flagged as a global
                    // file system, are turned into UNC form. Paths on other shares are relativised
                    // like the non-UNC case.
                    Share share = ShareCollection.PathToShare(path);
                    if ((share == null) || share.IsGlobalFileSystem)
                    {
                        path = ShareCollection.PathToUnc(path);
                    }
                    else if (!useAbsolute && !string.IsNullOrEmpty(baseDir))
                    {
                        // With baseDir "C:\Music\", "C:\Music\Rock\a.mp3" becomes "Rock\a.mp3".
                        // "C:\Other\b.mp3" shares only the drive and becomes "\Other\b.mp3". That
                        // is the leading-separator form LocationToFilePath roots on baseDrive.
                        if (path.StartsWith(baseDir))
                        {
                            path = path.Substring(baseDir.Length);
                        }
                        else if (path.StartsWith(baseDir.Substring(0, 2)))
                        {
                            path = path.Substring(2);
                        }
                    }
                }
                else if (!useAbsolute && !string.IsNullOrEmpty(baseDir))
                {
                    if (path.StartsWith(baseDir))
                    {
                        path = path.Substring(baseDir.Length);
                    }
                    else if (path.StartsWith(baseDir.Substring(0, 2)))
                    {
                        path = path.Substring(2);
                    }
                }
            }
            return path;
        }

        /// <summary>
        /// Reports true only when FileInfo's constructor throws ArgumentException. Null or empty
        /// input reports false without trying.
        /// </summary>
        public static bool FilePathHasInvalidChars(string path)
        {
            bool flag = false;
            if (!string.IsNullOrEmpty(path))
            {
                try
                {
                    // The object is discarded; constructing it is only a probe that runs the
                    // framework's path-validation rules.
                    FileInfo fileInfo = new FileInfo(path);
                }
                catch (ArgumentException)
                {
                    flag = true;
                }
            }
            return flag;
        }

        /// <summary>
        /// A disposed GDI+ Bitmap throws when its properties are read. Any exception while reading
        /// Height therefore counts as disposed, the same as null.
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
        /// Entry point for automatic cue-point detection on a playlist node. It works only on audio
        /// files that are local or already downloaded. Unless force is set, it only runs when
        /// CueIn, CueOut and Next are all unset, so existing points are not overwritten. It
        /// analyses a waveform already cached on the node, or decodes the file itself.
        /// </summary>
        public static void AutomaticCuePointDetection(MediaEntry entry, DevExpress.XtraTreeList.Nodes.TreeListNode node, int source, bool force, bool calcReplayGain)
        {
            if (((entry != null) && entry.IsAudioFile) && (!entry.IsURL || entry.IsDownload))
            {
                if (!(force || (((entry.CueIn == -1.0) && (entry.CueOut == 1.7976931348623157E+308)) && (entry.Next == 1.7976931348623157E+308))))
                {
                    return;
                }
                WaveForm waveForm = null;
                // The node may cache a WaveForm under a column key from the string table. Without
                // one, a channel is decoded here.
                if ((node == null) || (node[StringTable.Get(19690)] == null))
                {
                    bool ownsSource = false;
                    // When no channel is passed, one is opened here and freed at the end. A
                    // caller-supplied channel is left open for the caller.
                    if (source == 0)
                    {
                        source = CreateSourceStream(entry.Filename, true, 44100);
                        ownsSource = true;
                    }
                    if (source != 0)
                    {
                        if (calcReplayGain)
                        {
                            // With calcReplayGain, a WaveForm is rendered from the channel so one
                            // pass yields both the level data and the ReplayGain values. Detection
                            // then reads the waveform and not the channel, which is why source 0
                            // is passed below.
                            waveForm = new WaveForm();
                            waveForm.PreScan = !AppRuntime.Config.NoPrescan;
                            waveForm.FrameResolution = 0.003000000026077032;
                            waveForm.UseSimpleScan = AppRuntime.Config.PLAYER_SimpleWaveForm;
                            waveForm.CallbackFrequency = 0;
                            waveForm.DetectBeats = AppRuntime.Config.AUDIO_DetectBeats;
                            waveForm.CalcReplayGain = calcReplayGain;
                            waveForm.RenderStart(source, false, false, 0L);
                            // Measured values are stored on the entry under the usual acceptance
                            // rules: gain at least -60 dB, converted to linear, and peak strictly
                            // between 0 and 2. This happens before detection so that
                            // ReplayGain-adjusted thresholds can use them.
                            if (waveForm.ReplayGain >= -60f)
                            {
                                entry.ReplayGain = (float)Utils.DBToLevel((double)waveForm.ReplayGain, 1.0);
                            }
                            if ((waveForm.ReplayGainPeak > 0f) && (waveForm.ReplayGainPeak < 2f))
                            {
                                entry.ReplayGainPeak = waveForm.ReplayGainPeak;
                            }
                            AutomaticCuePointDetection(entry, waveForm, 0, null);
                        }
                        else
                        {
                            // Without ReplayGain, the channel is analysed directly and waveForm is
                            // still null.
                            AutomaticCuePointDetection(entry, waveForm, source, null);
                        }
                        if (ownsSource)
                        {
                            FreeStream(source);
                        }
                    }
                }
                else
                {
                    // If the cached value is not a WaveForm, the as cast yields null. The inner
                    // method then takes its no-analysis branch, which uses fixed fade lengths.
                    waveForm = node[StringTable.Get(19690)] as WaveForm;
                    AutomaticCuePointDetection(entry, waveForm, 0, null);
                }
            }
        }

        /// <summary>
        /// Computes CueIn, FullLevel, FadeOut, Next and CueOut from level analysis and the mixing
        /// configuration, then writes each one to the entry unless its NoCalc option is set. A
        /// non-zero source wins over waveForm. With neither, fixed lengths from the configuration
        /// are used. Tracks shorter than MIXING_NoFadingTrackLength seconds are left unchanged.
        /// </summary>
        public static void AutomaticCuePointDetection(MediaEntry entry, WaveForm waveForm, int source, MixingConfig mixing)
        {
            if (entry != null)
            {
                // A null mixing argument means the configuration for the entry's type.
                if (mixing == null)
                {
                    mixing = AppRuntime.MixingConfig.MixingConfigs[entry.EntryType];
                }
                if (mixing != null)
                {
                    if (entry.Duration.TotalSeconds >= mixing.MIXING_NoFadingTrackLength)
                    {
                        // ClearAllSeguePoints resets every point to its unset marker before
                        // detection, so none of the old values carry over. Points excluded by
                        // NoCalc options then stay unset.
                        if ((mixing.MIXING_ACPDOptions & ACPDMixingOption.ClearAllSeguePoints) == ACPDMixingOption.ClearAllSeguePoints)
                        {
                            entry.CueIn = -1.0;
                            entry.FullLevel = -1.0;
                            entry.FadeOut = 1.7976931348623157E+308;
                            entry.Next = 1.7976931348623157E+308;
                            entry.CueOut = 1.7976931348623157E+308;
                        }
                        double cueInDB = mixing.MIXING_AutoCueInDB;
                        double cueOutDB = mixing.MIXING_AutoCueOutDB;
                        double nextDB = mixing.MIXING_AutoNextDB;
                        // Detection thresholds are moved by the playback gain in dB, so they refer
                        // to the level as heard. For example, a factor of 2 (about +6.02 dB) turns
                        // a -30 dB threshold into about -36.02 dB on the raw audio.
                        if (AppRuntime.Config.ReplayGainWithACPD)
                        {
                            double replayGainDB = Utils.LevelToDB((double)GetReplayGainFactor(entry), 1.0);
                            cueInDB -= replayGainDB;
                            cueOutDB -= replayGainDB;
                            nextDB -= replayGainDB;
                        }
                        // The entry's own gain shifts the thresholds the same way. A gain of
                        // exactly 1 is 0 dB and is skipped.
                        if (entry.Gain != 1f)
                        {
                            double gainDB = Utils.LevelToDB((double)entry.Gain, 1.0);
                            cueInDB -= gainDB;
                            cueOutDB -= gainDB;
                            nextDB -= gainDB;
                        }
                        // Channel branch: the levels come from decoding source itself.
                        if (source != 0)
                        {
                            double cueIn = entry.CueIn;
                            double cueOut = entry.CueOut;
                            double next = entry.Next;
                            double fullLevel = -1.0;
                            double fadeOut = 1.7976931348623157E+308;
                            // With Next priority, the end threshold locates Next and not CueOut,
                            // and CueOut is searched separately afterwards. A negative CueIn
                            // becomes 0. A Next beyond the end, or not after CueIn, becomes the
                            // duration.
                            if (mixing.MIXING_AutoNextPriority)
                            {
                                Utils.DetectCuePoints(source, 1f, ref cueIn, ref next, cueInDB, nextDB, 1);
                                if (cueIn < 0.0)
                                {
                                    cueIn = 0.0;
                                }
                                if ((next > entry.Duration.TotalSeconds) || (next <= cueIn))
                                {
                                    next = entry.Duration.TotalSeconds;
                                }
                            }
                            else
                            {
                                // Otherwise the end threshold locates CueOut directly, clamped the
                                // same way.
                                Utils.DetectCuePoints(source, 1f, ref cueIn, ref cueOut, cueInDB, cueOutDB, 1);
                                if (cueIn < 0.0)
                                {
                                    cueIn = 0.0;
                                }
                                if ((cueOut > entry.Duration.TotalSeconds) || (cueOut <= cueIn))
                                {
                                    cueOut = entry.Duration.TotalSeconds;
                                }
                            }
                            // Searches forward from CueIn to where the level reaches half the
                            // CueIn threshold. Because the threshold is negative, that is a louder
                            // level: -40 dB gives -20 dB. lengthMs is the rise time in
                            // milliseconds.
                            double level = Utils.DetectNextLevel(source, 1f, cueIn, cueInDB / 2.0, false, false);
                            int lengthMs = (int)((level - cueIn) * 1000.0);
                            // A rise at or above the maximum fade-in is not used as FullLevel. A
                            // fixed minimum fade-in applies only when the track starts within 0.15
                            // s of time zero; otherwise FullLevel stays unset.
                            if (lengthMs >= mixing.MIXING_AutoFadeInLengthMax)
                            {
                                if ((mixing.MIXING_AutoFadeInLengthMin > 0) && (cueIn < 0.15))
                                {
                                    fullLevel = cueIn + (((double)mixing.MIXING_AutoFadeInLengthMin) / 1000.0);
                                    if (fullLevel >= cueOut)
                                    {
                                        fullLevel = -1.0;
                                    }
                                }
                                else
                                {
                                    fullLevel = -1.0;
                                }
                            }
                            else if (lengthMs <= mixing.MIXING_AutoFadeInLengthMin)
                            {
                                // A rise at or below the minimum gets the maximum fade-in, again
                                // only for tracks starting within 0.15 s of zero.
                                if ((mixing.MIXING_AutoFadeInLengthMax > 0) && (cueIn < 0.15))
                                {
                                    fullLevel = cueIn + (((double)mixing.MIXING_AutoFadeInLengthMax) / 1000.0);
                                    if (fullLevel >= cueOut)
                                    {
                                        fullLevel = -1.0;
                                    }
                                }
                                else
                                {
                                    fullLevel = -1.0;
                                }
                            }
                            else
                            {
                                // A rise between the limits is used as is. For example, CueIn 0.05
                                // with the level reached at 1.2 s (1150 ms, inside 500–3000) gives
                                // FullLevel 1.2.
                                fullLevel = level;
                                if ((fullLevel >= cueOut) || (fullLevel <= cueIn))
                                {
                                    fullLevel = -1.0;
                                }
                            }
                            // Each NoCalc flag protects one stored point. The local value is still
                            // used below, so the other points are worked out consistently.
                            if ((mixing.MIXING_ACPDOptions & ACPDMixingOption.NoCalcFullLevel) == 0)
                            {
                                entry.FullLevel = fullLevel;
                            }
                            if ((mixing.MIXING_ACPDOptions & ACPDMixingOption.NoCalcCueIn) == 0)
                            {
                                entry.CueIn = cueIn;
                            }
                            if (mixing.MIXING_AutoNextPriority)
                            {
                                // Next-priority end: searches backward from the track end for the
                                // CueOut threshold. A result not after both CueIn and Next, or
                                // beyond the end, becomes the duration. lengthMs is the span from
                                // Next to that end.
                                level = Utils.DetectNextLevel(source, 1f, entry.Duration.TotalSeconds, cueOutDB, true, false);
                                if (((level <= cueIn) || (level <= next)) || (level > entry.Duration.TotalSeconds))
                                {
                                    level = entry.Duration.TotalSeconds;
                                }
                                lengthMs = (int)((level - next) * 1000.0);
                                // MaxPlayLength, in seconds, caps the play span. With CueIn 0, a
                                // cap of 240, a 5000 ms fade maximum and a 1000 ms mix delay, the
                                // end becomes 240 and Next becomes 240 - 5 + 1 = 236. lengthMs is
                                // reset so the later fade rules see no span.
                                if ((mixing.MIXING_MaxPlayLength > 0) && ((level - cueIn) > mixing.MIXING_MaxPlayLength))
                                {
                                    level = cueIn + mixing.MIXING_MaxPlayLength;
                                    next = (level - (((double)mixing.MIXING_AutoFadeOutLengthMax) / 1000.0)) + (((double)mixing.MIXING_AutoMixDelayTime) / 1000.0);
                                    lengthMs = 0;
                                }
                                else if (lengthMs > (2 * mixing.MIXING_AutoFadeOutLengthMax))
                                {
                                    // A tail more than twice the maximum fade length is cut to
                                    // Next plus the maximum fade plus the mix delay.
                                    level = (next + (((double)mixing.MIXING_AutoFadeOutLengthMax) / 1000.0)) + (mixing.MIXING_AutoMixDelayTime / 1000.0);
                                    lengthMs = (int)((level - next) * 1000.0);
                                }
                                cueOut = level;
                                // A Next that is no longer strictly inside (CueIn, CueOut) is
                                // dropped to the unset marker.
                                if ((next >= cueOut) || (next <= cueIn))
                                {
                                    next = double.MaxValue;
                                    lengthMs = 0;
                                }
                                if ((cueOut <= cueIn) || (cueOut > entry.Duration.TotalSeconds))
                                {
                                    cueOut = entry.Duration.TotalSeconds;
                                }
                                // A very short tail, under half the mix delay, is stretched to
                                // half the mix delay after Next. For example, a 2000 ms delay with
                                // Next 200 and end 200.5 gives CueOut 201.
                                if ((lengthMs > 0) && (lengthMs < (mixing.MIXING_AutoMixDelayTime / 2)))
                                {
                                    cueOut = next + (((double)mixing.MIXING_AutoMixDelayTime) / 2000.0);
                                    if (cueOut > entry.Duration.TotalSeconds)
                                    {
                                        cueOut = entry.Duration.TotalSeconds;
                                    }
                                    lengthMs = (int)((cueOut - next) * 1000.0);
                                }
                            }
                            else
                            {
                                // Without Next priority, searches backward from CueOut for the
                                // Next threshold, and lengthMs is the span from that point to
                                // CueOut.
                                level = Utils.DetectNextLevel(source, 1f, cueOut, nextDB, true, false);
                                if ((level <= cueIn) || (level > entry.Duration.TotalSeconds))
                                {
                                    level = entry.Duration.TotalSeconds;
                                }
                                lengthMs = (int)((cueOut - level) * 1000.0);
                                // The play-length cap moves CueOut to CueIn plus MaxPlayLength and
                                // places the level point one maximum fade length, less the mix
                                // delay, before it.
                                if ((mixing.MIXING_MaxPlayLength > 0) && ((cueOut - cueIn) > mixing.MIXING_MaxPlayLength))
                                {
                                    cueOut = cueIn + mixing.MIXING_MaxPlayLength;
                                    level = (cueOut - (((double)mixing.MIXING_AutoFadeOutLengthMax) / 1000.0)) + (((double)mixing.MIXING_AutoMixDelayTime) / 1000.0);
                                    lengthMs = 0;
                                }
                                else if (lengthMs > (2 * mixing.MIXING_AutoFadeOutLengthMax))
                                {
                                    // An over-long tail moves Next in to one maximum fade length
                                    // plus the mix delay before CueOut. For example, CueOut 200
                                    // with 5000 ms and 1000 ms gives 194.
                                    level = (cueOut - (((double)mixing.MIXING_AutoFadeOutLengthMax) / 1000.0)) - (mixing.MIXING_AutoMixDelayTime / 1000.0);
                                    lengthMs = (int)((cueOut - level) * 1000.0);
                                }
                                next = level;
                                if ((next >= cueOut) || (next <= cueIn))
                                {
                                    next = double.MaxValue;
                                    lengthMs = 0;
                                }
                                // A very short positive tail moves Next to half the mix delay
                                // before CueOut, or drops it if that reaches CueIn.
                                if ((lengthMs > 0) && (lengthMs < (mixing.MIXING_AutoMixDelayTime / 2)))
                                {
                                    next = cueOut - (((double)mixing.MIXING_AutoMixDelayTime) / 2000.0);
                                    if (next <= cueIn)
                                    {
                                        next = double.MaxValue;
                                        lengthMs = 0;
                                    }
                                    else
                                    {
                                        lengthMs = (int)((cueOut - next) * 1000.0);
                                    }
                                }
                            }
                            // FadeOut selection. Without a Next point, a fade of the minimum
                            // length is set only when the end lies within 0.15 s of the real track
                            // end; an earlier, trimmed end gets no fade.
                            if (next == double.MaxValue)
                            {
                                if (mixing.MIXING_AutoFadeOutLengthMin > 0)
                                {
                                    if ((cueOut == 1.7976931348623157E+308) || ((entry.Duration.TotalSeconds - cueOut) < 0.15))
                                    {
                                        fadeOut = cueOut - ((double)mixing.MIXING_AutoFadeOutLengthMin) / 1000.0;
                                        if (fadeOut <= cueIn)
                                        {
                                            fadeOut = double.MaxValue;
                                        }
                                    }
                                    else
                                    {
                                        fadeOut = double.MaxValue;
                                    }
                                }
                                else
                                {
                                    fadeOut = double.MaxValue;
                                }
                            }
                            else if (lengthMs > (mixing.MIXING_AutoFadeOutLengthMax + mixing.MIXING_AutoMixDelayTime))
                            {
                                // A tail longer than the maximum fade plus the mix delay pulls
                                // CueOut in to Next plus both lengths, capped at the duration. The
                                // same minimum-fade rule then applies.
                                cueOut = next + (((double)mixing.MIXING_AutoFadeOutLengthMax) / 1000.0) + (((double)mixing.MIXING_AutoMixDelayTime) / 1000.0);
                                if (cueOut > entry.Duration.TotalSeconds)
                                {
                                    cueOut = entry.Duration.TotalSeconds;
                                }
                                if (mixing.MIXING_AutoFadeOutLengthMin > 0)
                                {
                                    if ((cueOut == 1.7976931348623157E+308) || ((entry.Duration.TotalSeconds - cueOut) < 0.15))
                                    {
                                        fadeOut = cueOut - (((double)mixing.MIXING_AutoFadeOutLengthMin) / 1000.0);
                                        if (fadeOut <= cueIn)
                                        {
                                            fadeOut = double.MaxValue;
                                        }
                                    }
                                    else
                                    {
                                        fadeOut = double.MaxValue;
                                    }
                                }
                                else
                                {
                                    fadeOut = double.MaxValue;
                                }
                            }
                            else if (lengthMs < mixing.MIXING_AutoFadeOutLengthMin)
                            {
                                // A tail shorter than the minimum fade gets a fade of the maximum
                                // length, if the end is near the real track end.
                                if (mixing.MIXING_AutoFadeOutLengthMax > 0)
                                {
                                    if ((cueOut == 1.7976931348623157E+308) || ((entry.Duration.TotalSeconds - cueOut) < 0.15))
                                    {
                                        fadeOut = cueOut - (((double)mixing.MIXING_AutoFadeOutLengthMax) / 1000.0);
                                        if (fadeOut <= cueIn)
                                        {
                                            fadeOut = double.MaxValue;
                                        }
                                    }
                                    else
                                    {
                                        fadeOut = double.MaxValue;
                                    }
                                }
                                else
                                {
                                    fadeOut = double.MaxValue;
                                }
                            }
                            else
                            {
                                // Otherwise the fade covers the tail minus the mix delay. CueOut
                                // 200, Next 196 and a 1000 ms delay give a 3000 ms fade starting
                                // at 197.
                                int fadeLength = lengthMs - mixing.MIXING_AutoMixDelayTime;
                                fadeOut = cueOut - (((double)fadeLength) / 1000.0);
                                if ((fadeOut <= cueIn) || (fadeOut >= cueOut))
                                {
                                    fadeOut = double.MaxValue;
                                }
                            }
                            // Next and FadeOut are then reconciled using the gap between them, or
                            // between Next and CueOut when there is no fade.
                            if (next != double.MaxValue)
                            {
                                if (fadeOut != double.MaxValue)
                                {
                                    lengthMs = (int)((fadeOut - next) * 1000.0);
                                }
                                else
                                {
                                    lengthMs = (int)((cueOut - next) * 1000.0);
                                }
                                if (lengthMs > 0)
                                {
                                    // When the fade starts more than one mix delay after Next, it
                                    // is pulled back to Next plus the mix delay. If that reaches
                                    // CueOut, it goes to the midpoint instead. For example, Next
                                    // 196, FadeOut 199 and a 1000 ms delay give FadeOut 197.
                                    if (lengthMs > mixing.MIXING_AutoMixDelayTime)
                                    {
                                        fadeOut = next + (((double)mixing.MIXING_AutoMixDelayTime) / 1000.0);
                                        if (fadeOut >= cueOut)
                                        {
                                            fadeOut = next + ((cueOut - next) / 2.0);
                                        }
                                    }
                                }
                                else if ((lengthMs < 0) && (fadeOut != double.MaxValue))
                                {
                                    // When the fade starts more than one mix delay before Next,
                                    // Next is moved to FadeOut plus the mix delay, or to the
                                    // FadeOut–CueOut midpoint if that reaches CueOut.
                                    lengthMs *= -1;
                                    if (lengthMs > mixing.MIXING_AutoMixDelayTime)
                                    {
                                        next = fadeOut + (((double)mixing.MIXING_AutoMixDelayTime) / 1000.0);
                                        if (next >= cueOut)
                                        {
                                            next = fadeOut + ((cueOut - fadeOut) / 2.0);
                                        }
                                    }
                                }
                            }
                            if ((mixing.MIXING_ACPDOptions & ACPDMixingOption.NoCalcFadeOut) == 0)
                            {
                                entry.FadeOut = fadeOut;
                            }
                            if ((mixing.MIXING_ACPDOptions & ACPDMixingOption.NoCalcNext) == 0)
                            {
                                entry.Next = next;
                            }
                            if ((mixing.MIXING_ACPDOptions & ACPDMixingOption.NoCalcCueOut) == 0)
                            {
                                entry.CueOut = cueOut;
                            }
                        }
                        else if (waveForm == null)
                        {
                            // No-analysis branch: no channel or waveform is available, so the
                            // points come from the stored values and fixed lengths. CueIn is
                            // clamped to 0 and CueOut to the duration.
                            double cueIn = entry.CueIn;
                            if (cueIn < 0.0)
                            {
                                cueIn = 0.0;
                            }
                            double cueOut = entry.CueOut;
                            if ((cueOut > entry.Duration.TotalSeconds) || (cueOut <= cueIn))
                            {
                                cueOut = entry.Duration.TotalSeconds;
                            }
                            double fullLevel = -1.0;
                            // A streamed URL that has not been downloaded gets the maximum
                            // fade-in. A file gets the minimum fade-in only when it starts within
                            // 0.15 s of zero.
                            if (entry.IsURL && !entry.IsDownload)
                            {
                                if (mixing.MIXING_AutoFadeInLengthMax > 0)
                                {
                                    fullLevel = cueIn + (((double)mixing.MIXING_AutoFadeInLengthMax) / 1000.0);
                                    if (fullLevel >= cueOut)
                                    {
                                        fullLevel = -1.0;
                                    }
                                }
                                else
                                {
                                    fullLevel = -1.0;
                                }
                            }
                            else if ((mixing.MIXING_AutoFadeInLengthMin > 0) && (cueIn < 0.15))
                            {
                                fullLevel = cueIn + (((double)mixing.MIXING_AutoFadeInLengthMin) / 1000.0);
                                if (fullLevel >= cueOut)
                                {
                                    fullLevel = -1.0;
                                }
                            }
                            else
                            {
                                fullLevel = -1.0;
                            }
                            if ((mixing.MIXING_ACPDOptions & ACPDMixingOption.NoCalcFullLevel) == 0)
                            {
                                entry.FullLevel = fullLevel;
                            }
                            if ((mixing.MIXING_ACPDOptions & ACPDMixingOption.NoCalcCueIn) == 0)
                            {
                                entry.CueIn = cueIn;
                            }
                            // End points need a known duration. Without one, only CueIn and
                            // FullLevel are written.
                            if (entry.Duration.TotalSeconds > 0.0)
                            {
                                if ((mixing.MIXING_MaxPlayLength > 0) && ((cueOut - cueIn) > mixing.MIXING_MaxPlayLength))
                                {
                                    cueOut = cueIn + mixing.MIXING_MaxPlayLength;
                                    if (cueOut > entry.Duration.TotalSeconds)
                                    {
                                        cueOut = entry.Duration.TotalSeconds;
                                    }
                                }
                                // Next sits one mix delay before CueOut. For example, a 180 s end
                                // with a 2000 ms delay gives 178; it is unset if that reaches
                                // CueIn.
                                double next = cueOut - (mixing.MIXING_AutoMixDelayTime / 1000.0);
                                if (next <= cueIn)
                                {
                                    next = double.MaxValue;
                                }
                                double fadeOut = double.MaxValue;
                                // Undownloaded URL streams always fade for the maximum length.
                                // Files fade for the minimum length only when CueOut is within
                                // 0.15 s of the track end. For example, CueOut 180 on a 180 s file
                                // with a 1000 ms minimum gives 179.
                                if (entry.IsURL && !entry.IsDownload)
                                {
                                    if (mixing.MIXING_AutoFadeOutLengthMax > 0)
                                    {
                                        fadeOut = cueOut - (((double)mixing.MIXING_AutoFadeOutLengthMax) / 1000.0);
                                        if (fadeOut <= cueIn)
                                        {
                                            fadeOut = double.MaxValue;
                                        }
                                    }
                                    else
                                    {
                                        fadeOut = double.MaxValue;
                                    }
                                }
                                else
                                {
                                    if (mixing.MIXING_AutoFadeOutLengthMin > 0)
                                    {
                                        if ((cueOut == 1.7976931348623157E+308) || ((entry.Duration.TotalSeconds - cueOut) < 0.15))
                                        {
                                            fadeOut = cueOut - (((double)mixing.MIXING_AutoFadeOutLengthMin) / 1000.0);
                                            if (fadeOut <= cueIn)
                                            {
                                                fadeOut = double.MaxValue;
                                            }
                                        }
                                        else
                                        {
                                            fadeOut = double.MaxValue;
                                        }
                                    }
                                    else
                                    {
                                        fadeOut = double.MaxValue;
                                    }
                                }
                                if ((mixing.MIXING_ACPDOptions & ACPDMixingOption.NoCalcFadeOut) == 0)
                                {
                                    entry.FadeOut = fadeOut;
                                }
                                if ((mixing.MIXING_ACPDOptions & ACPDMixingOption.NoCalcNext) == 0)
                                {
                                    entry.Next = next;
                                }
                                if ((mixing.MIXING_ACPDOptions & ACPDMixingOption.NoCalcCueOut) == 0)
                                {
                                    entry.CueOut = cueOut;
                                }
                            }
                        }
                        else
                        {
                            // WaveForm branch: the points come from the rendered waveForm through
                            // waveForm.GetCuePoints and waveForm.DetectNextLevel, in place of the
                            // channel-based Utils calls. The rise-time, end, FadeOut and Next
                            // rules are then applied to those levels.
                            double cueIn = entry.CueIn;
                            double cueOut = entry.CueOut;
                            double next = entry.Next;
                            double fullLevel = -1.0;
                            double fadeOut = 1.7976931348623157E+308;
                            if (mixing.MIXING_AutoNextPriority)
                            {
                                waveForm.GetCuePoints(ref cueIn, ref next, cueInDB, nextDB, -1, -1, false);
                                if (cueIn < 0.0)
                                {
                                    cueIn = 0.0;
                                }
                                if ((next > entry.Duration.TotalSeconds) || (next <= cueIn))
                                {
                                    next = entry.Duration.TotalSeconds;
                                }
                            }
                            else
                            {
                                waveForm.GetCuePoints(ref cueIn, ref cueOut, cueInDB, cueOutDB, -1, -1, false);
                                if (cueIn < 0.0)
                                {
                                    cueIn = 0.0;
                                }
                                if ((cueOut > entry.Duration.TotalSeconds) || (cueOut <= cueIn))
                                {
                                    cueOut = entry.Duration.TotalSeconds;
                                }
                            }
                            // Same rise-time measurement as the channel branch: half the CueIn
                            // threshold, searched forward from CueIn.
                            double level = waveForm.DetectNextLevel(cueIn, cueInDB / 2.0, false, false);
                            int lengthMs = (int)((level - cueIn) * 1000.0);
                            if (lengthMs >= mixing.MIXING_AutoFadeInLengthMax)
                            {
                                if ((mixing.MIXING_AutoFadeInLengthMin > 0) && (cueIn < 0.15))
                                {
                                    fullLevel = cueIn + (((double)mixing.MIXING_AutoFadeInLengthMin) / 1000.0);
                                    if (fullLevel >= cueOut)
                                    {
                                        fullLevel = -1.0;
                                    }
                                }
                                else
                                {
                                    fullLevel = -1.0;
                                }
                            }
                            else if (lengthMs <= mixing.MIXING_AutoFadeInLengthMin)
                            {
                                if ((mixing.MIXING_AutoFadeInLengthMax > 0) && (cueIn < 0.15))
                                {
                                    fullLevel = cueIn + (((double)mixing.MIXING_AutoFadeInLengthMax) / 1000.0);
                                    if (fullLevel >= cueOut)
                                    {
                                        fullLevel = -1.0;
                                    }
                                }
                                else
                                {
                                    fullLevel = -1.0;
                                }
                            }
                            else
                            {
                                fullLevel = level;
                                if ((fullLevel >= cueOut) || (fullLevel <= cueIn))
                                {
                                    fullLevel = -1.0;
                                }
                            }
                            if ((mixing.MIXING_ACPDOptions & ACPDMixingOption.NoCalcFullLevel) == 0)
                            {
                                entry.FullLevel = fullLevel;
                            }
                            if ((mixing.MIXING_ACPDOptions & ACPDMixingOption.NoCalcCueIn) == 0)
                            {
                                entry.CueIn = cueIn;
                            }
                            // With Next priority, the waveform is searched backward from the track
                            // end for the CueOut threshold.
                            if (mixing.MIXING_AutoNextPriority)
                            {
                                level = waveForm.DetectNextLevel(entry.Duration.TotalSeconds, cueOutDB, true, false);
                                if (((level <= cueIn) || (level <= next)) || (level > entry.Duration.TotalSeconds))
                                {
                                    level = entry.Duration.TotalSeconds;
                                }
                                lengthMs = (int)((level - next) * 1000.0);
                                if ((mixing.MIXING_MaxPlayLength > 0) && ((level - cueIn) > mixing.MIXING_MaxPlayLength))
                                {
                                    level = cueIn + mixing.MIXING_MaxPlayLength;
                                    next = (level - (((double)mixing.MIXING_AutoFadeOutLengthMax) / 1000.0)) + (((double)mixing.MIXING_AutoMixDelayTime) / 1000.0);
                                    lengthMs = 0;
                                }
                                else if (lengthMs > (2 * mixing.MIXING_AutoFadeOutLengthMax))
                                {
                                    level = (next + (((double)mixing.MIXING_AutoFadeOutLengthMax) / 1000.0)) + (mixing.MIXING_AutoMixDelayTime / 1000.0);
                                    lengthMs = (int)((level - next) * 1000.0);
                                }
                                cueOut = level;
                                if ((next >= cueOut) || (next <= cueIn))
                                {
                                    next = double.MaxValue;
                                    lengthMs = 0;
                                }
                                if ((cueOut <= cueIn) || (cueOut > entry.Duration.TotalSeconds))
                                {
                                    cueOut = entry.Duration.TotalSeconds;
                                }
                                if ((lengthMs > 0) && (lengthMs < (mixing.MIXING_AutoMixDelayTime / 2)))
                                {
                                    cueOut = next + (((double)mixing.MIXING_AutoMixDelayTime) / 2000.0);
                                    if (cueOut > entry.Duration.TotalSeconds)
                                    {
                                        cueOut = entry.Duration.TotalSeconds;
                                    }
                                    lengthMs = (int)((cueOut - next) * 1000.0);
                                }
                            }
                            else
                            {
                                // Without Next priority, the waveform is searched backward from
                                // CueOut for the Next threshold.
                                level = waveForm.DetectNextLevel(cueOut, nextDB, true, false);
                                if ((level <= cueIn) || (level > entry.Duration.TotalSeconds))
                                {
                                    level = entry.Duration.TotalSeconds;
                                }
                                lengthMs = (int)((cueOut - level) * 1000.0);
                                if ((mixing.MIXING_MaxPlayLength > 0) && ((cueOut - cueIn) > mixing.MIXING_MaxPlayLength))
                                {
                                    cueOut = cueIn + mixing.MIXING_MaxPlayLength;
                                    level = (cueOut - (((double)mixing.MIXING_AutoFadeOutLengthMax) / 1000.0)) + (((double)mixing.MIXING_AutoMixDelayTime) / 1000.0);
                                    lengthMs = 0;
                                }
                                else if (lengthMs > (2 * mixing.MIXING_AutoFadeOutLengthMax))
                                {
                                    level = (cueOut - (((double)mixing.MIXING_AutoFadeOutLengthMax) / 1000.0)) - (mixing.MIXING_AutoMixDelayTime / 1000.0);
                                    lengthMs = (int)((cueOut - level) * 1000.0);
                                }
                                next = level;
                                if ((next >= cueOut) || (next <= cueIn))
                                {
                                    next = double.MaxValue;
                                    lengthMs = 0;
                                }
                                if (lengthMs < (mixing.MIXING_AutoMixDelayTime / 2))
                                {
                                    next = cueOut - (((double)mixing.MIXING_AutoMixDelayTime) / 2000.0);
                                    if (next <= cueIn)
                                    {
                                        next = double.MaxValue;
                                        lengthMs = 0;
                                    }
                                    else
                                    {
                                        lengthMs = (int)((cueOut - next) * 1000.0);
                                    }
                                }
                            }
                            // With no Next, any fade of the minimum length is placed before
                            // CueOut, with no check on distance from the track end.
                            if (next == double.MaxValue)
                            {
                                if (mixing.MIXING_AutoFadeOutLengthMin > 0)
                                {
                                    fadeOut = cueOut - ((double)mixing.MIXING_AutoFadeOutLengthMin) / 1000.0;
                                    if (fadeOut <= cueIn)
                                    {
                                        fadeOut = double.MaxValue;
                                    }
                                }
                                else
                                {
                                    fadeOut = double.MaxValue;
                                }
                            }
                            else if (lengthMs > (mixing.MIXING_AutoFadeOutLengthMax + mixing.MIXING_AutoMixDelayTime))
                            {
                                cueOut = next + (((double)mixing.MIXING_AutoFadeOutLengthMax) / 1000.0) + (((double)mixing.MIXING_AutoMixDelayTime) / 1000.0);
                                if (cueOut > entry.Duration.TotalSeconds)
                                {
                                    cueOut = entry.Duration.TotalSeconds;
                                }
                                if (mixing.MIXING_AutoFadeOutLengthMin > 0)
                                {
                                    if ((cueOut == 1.7976931348623157E+308) || ((entry.Duration.TotalSeconds - cueOut) < 0.15))
                                    {
                                        fadeOut = cueOut - (((double)mixing.MIXING_AutoFadeOutLengthMin) / 1000.0);
                                        if (fadeOut <= cueIn)
                                        {
                                            fadeOut = double.MaxValue;
                                        }
                                    }
                                    else
                                    {
                                        fadeOut = double.MaxValue;
                                    }
                                }
                                else
                                {
                                    fadeOut = double.MaxValue;
                                }
                            }
                            else if (lengthMs < mixing.MIXING_AutoFadeOutLengthMin)
                            {
                                if (mixing.MIXING_AutoFadeOutLengthMax > 0)
                                {
                                    if ((cueOut == 1.7976931348623157E+308) || ((entry.Duration.TotalSeconds - cueOut) < 0.15))
                                    {
                                        fadeOut = cueOut - (((double)mixing.MIXING_AutoFadeOutLengthMax) / 1000.0);
                                        if (fadeOut <= cueIn)
                                        {
                                            fadeOut = double.MaxValue;
                                        }
                                    }
                                    else
                                    {
                                        fadeOut = double.MaxValue;
                                    }
                                }
                                else
                                {
                                    fadeOut = double.MaxValue;
                                }
                            }
                            else
                            {
                                int fadeLength = lengthMs - mixing.MIXING_AutoMixDelayTime;
                                fadeOut = cueOut - (((double)fadeLength) / 1000.0);
                                if ((fadeOut <= cueIn) || (fadeOut >= cueOut))
                                {
                                    fadeOut = double.MaxValue;
                                }
                            }
                            // Next and FadeOut are kept within about one mix delay of each other,
                            // moving whichever one lies later.
                            if (next != double.MaxValue)
                            {
                                if (fadeOut != double.MaxValue)
                                {
                                    lengthMs = (int)((fadeOut - next) * 1000.0);
                                }
                                else
                                {
                                    lengthMs = (int)((cueOut - next) * 1000.0);
                                }
                                if (lengthMs > 0)
                                {
                                    if (lengthMs > mixing.MIXING_AutoMixDelayTime)
                                    {
                                        fadeOut = next + (((double)mixing.MIXING_AutoMixDelayTime) / 1000.0);
                                        if (fadeOut >= cueOut)
                                        {
                                            fadeOut = next + ((cueOut - next) / 2.0);
                                        }
                                    }
                                }
                                else if ((lengthMs < 0) && (fadeOut != double.MaxValue))
                                {
                                    lengthMs *= -1;
                                    if (lengthMs > mixing.MIXING_AutoMixDelayTime)
                                    {
                                        next = fadeOut + (((double)mixing.MIXING_AutoMixDelayTime) / 1000.0);
                                        if (next >= cueOut)
                                        {
                                            next = fadeOut + ((cueOut - fadeOut) / 2.0);
                                        }
                                    }
                                }
                            }
                            // Results are written back under the same NoCalc rules as the other
                            // branches.
                            if ((mixing.MIXING_ACPDOptions & ACPDMixingOption.NoCalcFadeOut) == 0)
                            {
                                entry.FadeOut = fadeOut;
                            }
                            if ((mixing.MIXING_ACPDOptions & ACPDMixingOption.NoCalcNext) == 0)
                            {
                                entry.Next = next;
                            }
                            if ((mixing.MIXING_ACPDOptions & ACPDMixingOption.NoCalcCueOut) == 0)
                            {
                                entry.CueOut = cueOut;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Detects BPM from an in-memory file image, trying a sample stream and then a music
        /// module. The created channel is always freed by the int overload. A zero pointer gives
        /// -1, and a failed load reaches the int overload as handle 0, which also gives -1.
        /// </summary>
        public static float GetFileBPM(IntPtr memory, long length)
        {
            if (memory != IntPtr.Zero)
            {
                BASSFlag flags = BASSFlag.BASS_STREAM_DECODE;
                if (!AppRuntime.Config.NoPrescan)
                {
                    flags |= BASSFlag.BASS_STREAM_PRESCAN;
                }
                if (AppRuntime.Config.DecodeUse32Bit)
                {
                    flags |= BASSFlag.BASS_SAMPLE_FLOAT;
                }
                else
                {
                    flags &= ~BASSFlag.BASS_SAMPLE_FLOAT;
                }
                int source = Bass.BASS_StreamCreateFile(memory, 0L, length, flags);
                if (source == 0)
                {
                    BASSFlag extraflags = BASSFlag.BASS_MUSIC_DECODE | BASSFlag.BASS_MUSIC_PRESCAN | BASSFlag.BASS_MUSIC_RAMPS;
                    if (AppRuntime.Config.DecodeUse32Bit)
                    {
                        extraflags |= BASSFlag.BASS_SAMPLE_FLOAT;
                    }
                    else
                    {
                        extraflags &= ~BASSFlag.BASS_SAMPLE_FLOAT;
                    }
                    source = Bass.BASS_MusicLoad(memory, 0L, (int)length, extraflags, 44100);
                }
                // freeStream true hands ownership to the analysing overload, so the temporary
                // channel is freed there.
                return GetFileBPM(source, true);
            }
            return -1f;
        }

        /// <summary>
        /// Opens the file without prescan and returns the result of the int overload, which also
        /// frees the channel. A null or empty name gives -1.
        /// </summary>
        public static float GetFileBPM(string filename)
        {
            if (!string.IsNullOrEmpty(filename))
            {
                int source = CreateSourceStream(filename, false, 44100);
                return GetFileBPM(source, true);
            }
            return -1f;
        }

        /// <summary>
        /// Returns the BPM of a decoding channel, 0 when no tempo is found in any window, or -1 for
        /// handle 0 or an exception. It tries up to three windows, and the search range is the
        /// configured minimum and maximum BPM packed into one value.
        /// </summary>
        public static float GetFileBPM(int source, bool freeStream)
        {
            float result = -1f;
            if (source != 0)
            {
                try
                {
                    double seconds = Bass.BASS_ChannelBytes2Seconds(source, Bass.BASS_ChannelGetLength(source));
                    // First window: the 30 s ending at 61 s. On a 240 s track that is 31–61. On a
                    // 20 s track the end becomes 19 and the start is raised from -11 to 1.
                    double endSec = 61.0;
                    if (endSec >= seconds)
                    {
                        endSec = seconds - 1.0;
                    }
                    double startSec = endSec - 30.0;
                    if (startSec < 1.0)
                    {
                        startSec = 1.0;
                    }
                    // Results below 1 count as "no tempo found" and trigger the next window.
                    result = BassFx.BASS_FX_BPM_DecodeGet(source, startSec, endSec, Utils.MakeLong(AppRuntime.Config.AUDIO_BPMmin, AppRuntime.Config.AUDIO_BPMmax), BASSFXBpm.BASS_FX_BPM_DEFAULT, null, IntPtr.Zero);
                    if (result < 1f)
                    {
                        // Second window: 30 s starting 60 s before the end. On a 240 s track that
                        // is 180–210.
                        startSec = seconds - 60.0;
                        if (startSec < 1.0)
                        {
                            startSec = 1.0;
                        }
                        endSec = startSec + 30.0;
                        if (endSec >= seconds)
                        {
                            endSec = seconds - 1.0;
                        }
                        result = BassFx.BASS_FX_BPM_DecodeGet(source, startSec, endSec, Utils.MakeLong(AppRuntime.Config.AUDIO_BPMmin, AppRuntime.Config.AUDIO_BPMmax), BASSFXBpm.BASS_FX_BPM_DEFAULT, null, IntPtr.Zero);
                        if (result < 1f)
                        {
                            // Third window: 120 s centred on the middle. On a 240 s track that is
                            // 60–180, clamped to [1, length - 1].
                            startSec = (seconds / 2.0) - 60.0;
                            if (startSec < 1.0)
                            {
                                startSec = 1.0;
                            }
                            endSec = (seconds / 2.0) + 60.0;
                            if (endSec >= seconds)
                            {
                                endSec = seconds - 1.0;
                            }
                            result = BassFx.BASS_FX_BPM_DecodeGet(source, startSec, endSec, Utils.MakeLong(AppRuntime.Config.AUDIO_BPMmin, AppRuntime.Config.AUDIO_BPMmax), BASSFXBpm.BASS_FX_BPM_DEFAULT, null, IntPtr.Zero);
                            if (result < 1f)
                            {
                                // A failed search gives 0, keeping "analysed but no tempo" apart
                                // from -1 for "could not analyse".
                                result = 0f;
                            }
                        }
                    }
                }
                catch
                {
                    result = -1f;
                }
                finally
                {
                    // Freeing happens in finally, so an analysis error still releases a channel
                    // the caller handed over.
                    if (freeStream)
                    {
                        FreeStream(source);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Whole seconds to TimeSpan. Negative input returns -1 s as an "unknown" marker instead of
        /// a negative duration.
        /// </summary>
        public static TimeSpan Duration2TimeSpan(int sec)
        {
            TimeSpan zero = TimeSpan.FromSeconds(-1.0);
            if (sec >= 0)
            {
                try
                {
                    zero = TimeSpan.FromSeconds((double)sec);
                }
                catch
                {
                }
            }
            return zero;
        }

        /// <summary>
        /// No marker here: negative seconds give a negative TimeSpan. NaN or out-of-range input
        /// makes FromSeconds throw and yields TimeSpan.Zero.
        /// </summary>
        public static TimeSpan Duration2TimeSpan(double sec)
        {
            TimeSpan zero = TimeSpan.Zero;
            try
            {
                zero = TimeSpan.FromSeconds(sec);
            }
            catch
            {
            }
            return zero;
        }

        /// <summary>
        /// Milliseconds to TimeSpan through seconds, with the same -1 s marker for negative input.
        /// For example, 1500 gives 1.5 s.
        /// </summary>
        public static TimeSpan Duration2TimeSpan(long ms)
        {
            TimeSpan zero = TimeSpan.FromSeconds(-1.0);
            if (ms >= 0L)
            {
                try
                {
                    zero = TimeSpan.FromSeconds(((double)ms) / 1000.0);
                }
                catch
                {
                }
            }
            return zero;
        }

        /// <summary>
        /// Wrappers convert to TimeSpan and format. Values TimeSpan cannot hold give an empty
        /// string instead of throwing.
        /// </summary>
        public static string Duration2String(long millisec)
        {
            string str = string.Empty;
            try
            {
                str = Duration2String(TimeSpan.FromMilliseconds((double)millisec));
            }
            catch
            {
            }
            return str;
        }

        public static string Duration2String(double sec)
        {
            string str = string.Empty;
            try
            {
                str = Duration2String(TimeSpan.FromSeconds(sec));
            }
            catch
            {
            }
            return str;
        }

        /// <summary>
        /// Formats a duration rounded to whole seconds. It uses a days, hours or minutes pattern
        /// from the string table, depending on the largest non-zero unit. Negative durations get a
        /// prefix from the same table and are formatted by magnitude.
        /// </summary>
        public static string Duration2String(TimeSpan dur)
        {
            string str = string.Empty;
            try
            {
                // Duration() takes the absolute value, so -75 s is formatted as 75 s after the
                // prefix.
                if (dur < TimeSpan.Zero)
                {
                    str = StringTable.Get(36688);
                    dur = dur.Duration();
                }
                // The patterns show whole seconds and TimeSpan components truncate, so adding half
                // a second rounds to nearest. For example, 59.6 s becomes 60.1 s and shows as 1
                // minute 0 seconds.
                dur += TimeSpan.FromSeconds(0.5);
                // Only the top unit decides the pattern; lower components are passed as they are.
                // For example, 3725 s (after rounding) uses the hours pattern with 1, 2 and 5.
                if (dur.Days > 0)
                {
                    str = str + string.Format(StringTable.Get(108186), dur.Days, dur.Hours, dur.Minutes, dur.Seconds);
                }
                else if (dur.Hours > 0)
                {
                    str = str + string.Format(StringTable.Get(108244), dur.Hours, dur.Minutes, dur.Seconds);
                }
                else
                {
                    str = str + string.Format(StringTable.Get(108288), dur.Minutes, dur.Seconds);
                }
            }
            catch
            {
            }
            return str;
        }

        public static string Duration2StringMS(long millisec)
        {
            string str = string.Empty;
            try
            {
                str = Duration2StringMS(TimeSpan.FromMilliseconds((double)millisec));
            }
            catch
            {
            }
            return str;
        }

        public static string Duration2StringMS(double sec)
        {
            string str = string.Empty;
            try
            {
                str = Duration2StringMS(TimeSpan.FromSeconds(sec));
            }
            catch
            {
            }
            return str;
        }

        /// <summary>
        /// Like Duration2String, but also passes tenths of a second and does not round. For 75.789
        /// s it passes 1 minute, 15 seconds and 7 tenths, since 789 / 100 is truncated to 7.
        /// </summary>
        public static string Duration2StringMS(TimeSpan dur)
        {
            string str = string.Empty;
            try
            {
                if (dur < TimeSpan.Zero)
                {
                    str = StringTable.Get(36688);
                    dur = dur.Duration();
                }
                if (dur.Days > 0)
                {
                    str = str + string.Format(StringTable.Get(108318), dur.Days, dur.Hours, dur.Minutes, dur.Seconds, dur.Milliseconds / 100);
                }
                else if (dur.Hours > 0)
                {
                    str = str + string.Format(StringTable.Get(108388), dur.Hours, dur.Minutes, dur.Seconds, dur.Milliseconds / 100);
                }
                else
                {
                    str = str + string.Format(StringTable.Get(108444), dur.Minutes, dur.Seconds, dur.Milliseconds / 100);
                }
            }
            catch
            {
            }
            return str;
        }

        /// <summary>
        /// Maps the five shared event kinds one to one. Any other TrackEventType falls back to
        /// SyncEventType.TrackInsert.
        /// </summary>
        public static SyncEventType TrackEventType2SyncEventType(TrackEventType eventType)
        {
            SyncEventType trackInsert = SyncEventType.TrackInsert;
            switch (eventType)
            {
                case TrackEventType.TrackInsert:
                    return SyncEventType.TrackInsert;

                case TrackEventType.PlaylistInsert:
                    return SyncEventType.PlaylistInsert;

                case TrackEventType.TempoChange:
                    return SyncEventType.TempoChange;

                case TrackEventType.FXChange:
                    return SyncEventType.FXChange;

                case TrackEventType.ExecuteCommand:
                    return SyncEventType.ExecuteCommand;
            }
            return trackInsert;
        }

        /// <summary>
        /// Expands a naming pattern from the string table's placeholder tokens into a folder path
        /// or file name. Blank tag fields get placeholder text, values are substituted, and
        /// characters that Windows forbids in names are replaced.
        /// </summary>
        public static string BuildFilename(bool isFolder, string conversion, string originalFilename, string trackNr, string artist, string title, string albumartist, string albumtitle, string genre, string year, string composer, string publisher, string copyright, string conductor, string lyricist, string remixer, string producer, string grouping, string mood, string rating, string isrc, string style, string energy)
        {
            string pattern = conversion;
            // A value that is null or only whitespace is replaced by default text, so no
            // placeholder ever expands to nothing. The track number has its own default.
            if ((originalFilename == null) || string.IsNullOrEmpty(originalFilename.Trim()))
            {
                originalFilename = StringTable.Get(18258);
            }
            if ((trackNr == null) || string.IsNullOrEmpty(trackNr.Trim()))
            {
                trackNr = StringTable.Get(15902);
            }
            if ((artist == null) || string.IsNullOrEmpty(artist.Trim()))
            {
                artist = StringTable.Get(18258);
            }
            if ((title == null) || string.IsNullOrEmpty(title.Trim()))
            {
                title = StringTable.Get(18258);
            }
            if ((albumartist == null) || string.IsNullOrEmpty(albumartist.Trim()))
            {
                albumartist = StringTable.Get(18258);
            }
            if ((albumtitle == null) || string.IsNullOrEmpty(albumtitle.Trim()))
            {
                albumtitle = StringTable.Get(18258);
            }
            if ((genre == null) || string.IsNullOrEmpty(genre.Trim()))
            {
                genre = StringTable.Get(18258);
            }
            if ((year == null) || string.IsNullOrEmpty(year.Trim()))
            {
                year = StringTable.Get(18258);
            }
            if ((composer == null) || string.IsNullOrEmpty(composer.Trim()))
            {
                composer = StringTable.Get(18258);
            }
            if ((publisher == null) || string.IsNullOrEmpty(publisher.Trim()))
            {
                publisher = StringTable.Get(18258);
            }
            if ((copyright == null) || string.IsNullOrEmpty(copyright.Trim()))
            {
                copyright = StringTable.Get(18258);
            }
            if ((conductor == null) || string.IsNullOrEmpty(conductor.Trim()))
            {
                conductor = StringTable.Get(18258);
            }
            if ((lyricist == null) || string.IsNullOrEmpty(lyricist.Trim()))
            {
                lyricist = StringTable.Get(18258);
            }
            if ((remixer == null) || string.IsNullOrEmpty(remixer.Trim()))
            {
                remixer = StringTable.Get(18258);
            }
            if ((producer == null) || string.IsNullOrEmpty(producer.Trim()))
            {
                producer = StringTable.Get(18258);
            }
            if ((grouping == null) || string.IsNullOrEmpty(grouping.Trim()))
            {
                grouping = StringTable.Get(18258);
            }
            if ((mood == null) || string.IsNullOrEmpty(mood.Trim()))
            {
                mood = StringTable.Get(18258);
            }
            if ((rating == null) || string.IsNullOrEmpty(rating.Trim()))
            {
                rating = StringTable.Get(18258);
            }
            if ((isrc == null) || string.IsNullOrEmpty(isrc.Trim()))
            {
                isrc = StringTable.Get(18258);
            }
            if ((style == null) || string.IsNullOrEmpty(style.Trim()))
            {
                style = StringTable.Get(18258);
            }
            if ((energy == null) || string.IsNullOrEmpty(energy.Trim()))
            {
                energy = StringTable.Get(18258);
            }
            // The clock is read once so that every date and time placeholder in one name refers to
            // the same instant.
            DateTime now = DateTime.Now;
            // Date and time tokens are substituted first, then tag values. Tag values are trimmed
            // (all except originalFilename) and have '/' and '\' turned into '-', so a value such
            // as "AC/DC" cannot add a directory level.
            string text1 = pattern.Replace(StringTable.Get(25174), now.ToString(StringTable.Get(28944))).Replace(StringTable.Get(25192), now.ToString(StringTable.Get(28956))).Replace(StringTable.Get(25206), now.ToString(StringTable.Get(28964))).Replace(StringTable.Get(25220), now.ToString(StringTable.Get(28972))).Replace(StringTable.Get(25236), now.ToString(StringTable.Get(28982))).Replace(StringTable.Get(25250), now.ToString(StringTable.Get(28990))).Replace(StringTable.Get(25264), now.ToString(StringTable.Get(28998))).Replace(StringTable.Get(25278), now.ToString(StringTable.Get(29006)))
                .Replace(StringTable.Get(108486), originalFilename.Replace('/', '-').Replace('\\', '-')).Replace(StringTable.Get(28474), trackNr.Trim().Replace('/', '-').Replace('\\', '-')).Replace(StringTable.Get(26026), title.Trim().Replace('/', '-').Replace('\\', '-')).Replace(StringTable.Get(26046), artist.Trim().Replace('/', '-').Replace('\\', '-')).Replace(StringTable.Get(26068), albumtitle.Trim().Replace('/', '-').Replace('\\', '-')).Replace(StringTable.Get(28360), albumartist.Trim().Replace('/', '-').Replace('\\', '-')).Replace(StringTable.Get(26106), genre.Trim().Replace('/', '-').Replace('\\', '-')).Replace(StringTable.Get(26088), year.Trim().Replace('/', '-').Replace('\\', '-')).Replace(StringTable.Get(28392), composer.Trim().Replace('/', '-').Replace('\\', '-'));
            // The second half of the chain substitutes the remaining tags and the machine, user
            // and domain names, with the same slash replacement.
            string text2 = text1.Replace(StringTable.Get(28536), publisher.Trim().Replace('/', '-').Replace('\\', '-')).Replace(StringTable.Get(28418), copyright.Trim().Replace('/', '-').Replace('\\', '-')).Replace(StringTable.Get(28564), conductor.Trim().Replace('/', '-').Replace('\\', '-')).Replace(StringTable.Get(28592), lyricist.Trim().Replace('/', '-').Replace('\\', '-')).Replace(StringTable.Get(28618), remixer.Trim().Replace('/', '-').Replace('\\', '-')).Replace(StringTable.Get(28642), producer.Trim().Replace('/', '-').Replace('\\', '-')).Replace(StringTable.Get(26126), grouping.Trim().Replace('/', '-').Replace('\\', '-')).Replace(StringTable.Get(26152), mood.Trim().Replace('/', '-').Replace('\\', '-'))
                .Replace(StringTable.Get(26188), rating.Trim().Replace('/', '-').Replace('\\', '-')).Replace(StringTable.Get(26170), isrc.Trim().Replace('/', '-').Replace('\\', '-')).Replace(StringTable.Get(28668), style.Trim().Replace('/', '-').Replace('\\', '-')).Replace(StringTable.Get(28688), energy.Trim().Replace('/', '-').Replace('\\', '-')).Replace(StringTable.Get(25580), Environment.MachineName.Trim().Replace('/', '-').Replace('\\', '-')).Replace(StringTable.Get(25612), Environment.UserName.Trim().Replace('/', '-').Replace('\\', '-')).Replace(StringTable.Get(25638), Environment.UserDomainName.Trim().Replace('/', '-').Replace('\\', '-'));
            // In folder mode, slashes left in the pattern become backslashes, so the pattern can
            // nest directories. For example, "Artist/Album" stays two levels.
            if (isFolder)
            {
                return text2.Replace('?', '_').Replace('*', '_').Replace('|', '_').Replace('/', '\\').Replace(':', '-').Replace('"', '\'').Replace('<', '(').Replace('>', ')');
            }
            // In file mode, every separator becomes '-'. Colons become '-', '?', '*' and '|'
            // become '_', and quotes and angle brackets get lookalikes, so "a:b?" becomes "a-b_".
            return text2.Replace('?', '_').Replace('*', '_').Replace('|', '_').Replace('\\', '-').Replace('/', '-').Replace(':', '-').Replace('"', '\'').Replace('<', '(').Replace('>', ')');
        }

        /// <summary>
        /// Joins non-empty strings with a separator. In prefixed mode, the array holds (prefix,
        /// value) pairs, and each non-empty value is written as prefix, a linking string from the
        /// table, and the value. A null or empty array gives an empty string.
        /// </summary>
        public static string StringJoin(string seperator, bool prefixed, params string[] text)
        {
            int count;
            if ((text == null) || (text.Length == 0))
            {
                return string.Empty;
            }
            StringBuilder builder = new StringBuilder();
            // Plain mode, also used when prefixed is set but the array has an odd length, so pairs
            // cannot be formed. ("a", "", "b") joined with ", " gives "a, b".
            if (!prefixed || ((text.Length % 2) != 0))
            {
                count = 0;
                foreach (string item in text)
                {
                    if (!string.IsNullOrEmpty(item))
                    {
                        if (count > 0)
                        {
                            builder.Append(seperator);
                        }
                        builder.Append(item);
                        count++;
                    }
                }
            }
            else
            {
                count = 0;
                int index = 0;
                while (index < text.Length)
                {
                    string prefix = text[index];
                    // The even length checked above guarantees that index + 1 is in range.
                    string value = text[index + 1];
                    if (!string.IsNullOrEmpty(value))
                    {
                        if (count > 0)
                        {
                            builder.Append(seperator);
                        }
                        // Pairs with an empty value are skipped entirely, prefix included, so
                        // ("Artist", "X", "Year", "") emits only the Artist pair.
                        builder.Append(prefix + StringTable.Get(90792) + value);
                        count++;
                    }
                    index += 2;
                }
            }
            return builder.ToString();
        }
    }
}
