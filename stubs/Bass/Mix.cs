// Stand-in for BASSmix (Un4seen.Bass.AddOn.Mix, not served here): a mixer hands on the sum of its running sources. See README.
using System;
using System.Collections.Generic;

namespace Un4seen.Bass.AddOn.Mix
{
	public enum BASSMIXEnvelope { BASS_MIXER_ENV_VOL = 2 }

	[Serializable]
	public struct BASS_MIXER_NODE
	{
		public long pos;
		public float val;
		public BASS_MIXER_NODE(long Pos, float Val) { pos = Pos; val = Val; }
	}

	public static class BassMix
	{
		public const int BASSMIXVERSION = 0x204;
		public static int BASS_Mixer_GetVersion() { return 0x02041000; }

		public static int BASS_Mixer_StreamCreate(int freq, int chans, BASSFlag flags)
		{
			return Bass.Add(new Chan { Handle = Bass.NewHandle(), Freq = freq, Chans = chans, Flags = flags, IsMixer = true, CType = BASSChannelType.BASS_CTYPE_STREAM_MIXER, OrigRes = (flags & BASSFlag.BASS_SAMPLE_FLOAT) != 0 ? 32 : 16, Device = Bass.CurrentDevice });
		}
		public static bool BASS_Mixer_StreamAddChannel(int handle, int channel, BASSFlag flags) { return BASS_Mixer_StreamAddChannelEx(handle, channel, flags, 0, 0); }
		/// <summary>
		/// Only the pause and autofree flags take effect here; BASSmix also acts on others, such as
		/// buffering and matrix flags.
		/// </summary>
		public static bool BASS_Mixer_StreamAddChannelEx(int handle, int channel, BASSFlag flags, long start, long length)
		{
			Chan m = Bass.Get(handle), s = Bass.Get(channel);
			if (m == null || s == null || !m.IsMixer) return Bass.Fail(BASSError.BASS_ERROR_HANDLE);
			if (!s.Decode) return Bass.Fail(BASSError.BASS_ERROR_DECODE);
			if (s.Mixer != null) return Bass.Fail(BASSError.BASS_ERROR_ALREADY);
			lock (Bass.Lock)
			{
				Bass.Freeze();
				s.Mixer = m;
				s.MixPaused = (flags & BASSFlag.BASS_MIXER_PAUSE) != 0;
				s.MixStart = start; s.MixLen = length;
				if ((flags & BASSFlag.BASS_STREAM_AUTOFREE) != 0) s.Flags |= BASSFlag.BASS_STREAM_AUTOFREE;
				m.Sources.Add(s);
			}
			return Bass.Ok();
		}
		public static bool BASS_Mixer_ChannelRemove(int handle)
		{
			Chan s = Bass.Get(handle);
			if (s == null) return false;
			if (s.Mixer == null) return Bass.Fail(BASSError.BASS_ERROR_HANDLE);
			lock (Bass.Lock) { Bass.Freeze(); s.Mixer.Sources.Remove(s); s.Mixer = null; }
			return Bass.Ok();
		}
		public static int BASS_Mixer_ChannelGetMixer(int handle)
		{
			Chan s = Bass.Get(handle);
			return s != null && s.Mixer != null ? s.Mixer.Handle : 0;
		}
		private static Chan Source(int handle)
		{
			Chan s = Bass.Get(handle);
			if (s != null && s.Mixer == null) { Bass.Fail(BASSError.BASS_ERROR_HANDLE); return null; }
			return s;
		}
		public static bool BASS_Mixer_ChannelPlay(int handle) { return Pause(handle, false); }
		public static bool BASS_Mixer_ChannelPause(int handle) { return Pause(handle, true); }
		private static bool Pause(int handle, bool paused)
		{
			Chan s = Source(handle);
			if (s == null) return false;
			lock (Bass.Lock) { Bass.Freeze(); s.MixPaused = paused; }
			return Bass.Ok();
		}
		public static BASSActive BASS_Mixer_ChannelIsActive(int handle)
		{
			Chan s = Source(handle);
			if (s == null) return BASSActive.BASS_ACTIVE_STOPPED;
			lock (Bass.Lock) return s.Ended ? BASSActive.BASS_ACTIVE_STOPPED : s.MixPaused ? BASSActive.BASS_ACTIVE_PAUSED : BASSActive.BASS_ACTIVE_PLAYING;
		}
		public static long BASS_Mixer_ChannelGetPosition(int handle)
		{
			Chan s = Source(handle);
			if (s == null) return -1;
			lock (Bass.Lock) return Bass.CurPos(s);
		}
		public static bool BASS_Mixer_ChannelSetPosition(int handle, long pos) { return BASS_Mixer_ChannelSetPosition(handle, pos, BASSMode.BASS_POS_BYTES); }
		/// <summary>
		/// The mode argument is ignored and pos always goes on as a byte position, unlike BASSmix,
		/// which honours the mode given.
		/// </summary>
		public static bool BASS_Mixer_ChannelSetPosition(int handle, long pos, BASSMode mode) { return Source(handle) != null && Bass.BASS_ChannelSetPosition(handle, pos); }
		public static int BASS_Mixer_ChannelSetSync(int handle, BASSSync type, long param, SYNCPROC proc, IntPtr user) { return Source(handle) == null ? 0 : Bass.SetSync(handle, type, param, proc, user, true); }
		public static bool BASS_Mixer_ChannelRemoveSync(int handle, int sync) { return Bass.RemoveSync(handle, sync, true); }
		/// <summary>
		/// The type argument is ignored, so any type sets the one stored envelope, unlike BASSmix,
		/// which applies nodes to the envelope that type names.
		/// </summary>
		public static bool BASS_Mixer_ChannelSetEnvelope(int handle, BASSMIXEnvelope type, BASS_MIXER_NODE[] nodes)
		{
			Chan s = Source(handle);
			if (s == null) return false;
			lock (Bass.Lock) s.Envelope = nodes;
			return Bass.Ok();
		}
	}
}
