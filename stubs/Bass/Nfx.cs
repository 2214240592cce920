// Stand-in for BASS_NFX (Un4seen.Bass.AddOn.Nfx and BASS_NFX, not served here): peak level meter and ReplayGain effects computed from the data, a BPM counter. See README.
using System;
using Un4seen.Bass;
using Un4seen.Bass.AddOn.Fx;

namespace Un4seen.Bass.AddOn.Nfx
{
	public static class BassNfx
	{
		internal const int PLM = 0x20420, ReplayGain = 0x20425;
		public static int BASS_NFX_GetVersion() { return 0x02040000; }
	}

	// Per channel: peak levels, then RMS levels.
	[Serializable]
	public sealed class BASS_NFX_PLM
	{
		public float[] fPeak;
		public BASS_NFX_PLM(int chans) { fPeak = new float[chans * 2]; }
	}

	[Serializable]
	public sealed class BASS_NFX_ReplayGain
	{
		public float fReplayGain = -100f, fPeak = -1f;
	}
}

namespace BASS_NFX
{
	// BPM of the last 'period' seconds that the channel played.
	public sealed class EasyBPMProc : IDisposable
	{
		private int _handle, _minMax;
		private double _period;
		public bool CallbackSet(int handle, double period, int minMaxBPM, int flags)
		{
			_handle = handle; _period = period > 0 ? period : 10; _minMax = minMaxBPM;
			return Bass.Get(handle) != null;
		}
		public float BPM
		{
			get
			{
				Chan c = Bass.Get(_handle);
				if (c == null) return 0f;
				int frames = (int)(_period * c.Freq);
				float[] buf = new float[frames * c.Chans];
				int n;
				lock (Bass.Lock) n = Bass.Read(c, buf, frames, -_period, false, null);
				return BassFx.Estimate(buf, n, c.Chans, Math.Max(1, c.Freq / 100), c.Freq / (double)Math.Max(1, c.Freq / 100), _minMax);
			}
		}
		public void Dispose() { _handle = 0; }
	}

	// No resampling device here: the pushed stream is the source channel itself.
	public sealed class DSP_Resampler : IDisposable
	{
		private readonly int _channel;
		public bool MixerBuffered;
		public int PushStream { get; private set; }
		public DSP_Resampler(int channel, int freqOffset) { _channel = channel; }
		public bool Start(int freq, int chans, bool decode) { PushStream = _channel; return true; }
		public void Stop() { PushStream = 0; }
		public void Dispose() { Stop(); }
	}
}
