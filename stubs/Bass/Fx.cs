// Stand-in for BASS_FX (Un4seen.Bass.AddOn.Fx, not served here): volume effects and a BPM estimate from the decoded data. See README.
using System;
using System.Collections.Generic;

namespace Un4seen.Bass.AddOn.Fx
{
	/// <summary>
	/// Imitates BASS_FX's volume structures and its BPM calls; the BPM estimate is computed here
	/// from the decoded samples, and the flags, progress callback and user value passed to it are
	/// never used, whereas BASS_FX reports progress through that callback.
	/// </summary>
	[Flags]
	public enum BASSFXChan { BASS_BFX_CHANALL = -1, BASS_BFX_CHANNONE = 0, BASS_BFX_CHAN1 = 1, BASS_BFX_CHAN2 = 2 }

	public enum BASSFXReverse { BASS_FX_RVS_REVERSE = -1, BASS_FX_RVS_FORWARD = 1 }

	public enum BASSFXBpm { BASS_FX_BPM_DEFAULT = 0 }

	public delegate void BPMPROGRESSPROC(int channel, float percent, IntPtr user);

	[Serializable]
	public sealed class BASS_BFX_VOLUME
	{
		public BASSFXChan lChannel;
		public float fVolume = 1f;
		public BASS_BFX_VOLUME() { }
		public BASS_BFX_VOLUME(float Volume, BASSFXChan Channel) { fVolume = Volume; lChannel = Channel; }
	}

	[Serializable]
	public struct BASS_BFX_ENV_NODE
	{
		public double pos;
		public float val;
		public BASS_BFX_ENV_NODE(double Pos, float Val) { pos = Pos; val = Val; }
	}

	[Serializable]
	public sealed class BASS_BFX_VOLUME_ENV
	{
		public BASSFXChan lChannel = BASSFXChan.BASS_BFX_CHANALL;
		public int lNodeCount;
		public BASS_BFX_ENV_NODE[] pNodes;
		public BASS_BFX_VOLUME_ENV() { }
		public BASS_BFX_VOLUME_ENV(BASS_BFX_ENV_NODE[] nodes) { pNodes = nodes; lNodeCount = nodes == null ? 0 : nodes.Length; }

		// Level at a position (seconds): linear between nodes, held before the first and after the last.
		internal float Level(double t)
		{
			int n = Math.Min(lNodeCount, pNodes.Length);
			if (t <= pNodes[0].pos) return pNodes[0].val;
			for (int i = 1; i < n; i++)
				if (t < pNodes[i].pos) return (float)(pNodes[i - 1].val + (pNodes[i].val - pNodes[i - 1].val) * (t - pNodes[i - 1].pos) / (pNodes[i].pos - pNodes[i - 1].pos));
			return pNodes[n - 1].val;
		}
	}

	public static class BassFx
	{
		public const int BASSFXVERSION = 0x204;
		/// <summary>
		/// Gives a fixed number rather than the version of a loaded BASS_FX library.
		/// </summary>
		public static int BASS_FX_GetVersion() { return 0x02041000; }
		/// <summary>
		/// Unlike BASS_FX, these only report whether the handle exists and release or reset
		/// nothing.
		/// </summary>
		public static bool BASS_FX_BPM_CallbackReset(int handle) { return Bass.Get(handle) != null; }
		public static bool BASS_FX_BPM_Free(int handle) { return Bass.Get(handle) != null; }

		// Beat period from the energy envelope (10 ms hops): autocorrelation of its rises within the BPM range (low word min, high word max).
		public static float BASS_FX_BPM_DecodeGet(int channel, double startSec, double endSec, int minMaxBPM, BASSFXBpm flags, BPMPROGRESSPROC proc, IntPtr user)
		{
			Chan c = Bass.Get(channel);
			if (c == null) return -1f;
			if (endSec <= startSec) { Bass.Fail(BASSError.BASS_ERROR_ILLPARAM); return -1f; }
			int hop = Math.Max(1, c.Freq / 100);
			int frames = (int)((endSec - startSec) * c.Freq);
			float[] buf = new float[frames * c.Chans];
			int n = Bass.ReadAt(c, (long)(startSec * c.Freq) * c.Block, buf, frames);
			Bass.Ok();
			return Estimate(buf, n, c.Chans, hop, c.Freq / (double)hop, minMaxBPM);
		}

		internal static float Estimate(float[] buf, int n, int chans, int hop, double rate, int minMaxBPM)
		{
			int lo = Utils.LowWord(minMaxBPM), hi = Utils.HighWord(minMaxBPM);
			if (lo <= 0) lo = 60;
			if (hi <= lo) hi = Math.Max(lo + 1, 180);
			int m = n / hop;
			if (m < 4) return 0f;
			var env = new double[m];
			for (int i = 0; i < m; i++)
			{
				double e = 0;
				for (int k = i * hop * chans; k < (i + 1) * hop * chans; k++) e += buf[k] * buf[k];
				env[i] = e;
			}
			var rise = new double[m];
			for (int i = 1; i < m; i++) rise[i] = Math.Max(0, env[i] - env[i - 1]);
			int lagMin = Math.Max(1, (int)(60.0 * rate / hi)), lagMax = Math.Min(m - 1, (int)Math.Ceiling(60.0 * rate / lo));
			double best = 0;
			int bestLag = 0;
			var ac = new double[lagMax + 2];
			for (int lag = lagMin; lag <= lagMax + 1 && lag < m; lag++)
			{
				double s = 0;
				for (int i = lag; i < m; i++) s += rise[i] * rise[i - lag];
				ac[lag] = s / (m - lag);
				if (lag <= lagMax && ac[lag] > best) { best = ac[lag]; bestLag = lag; }
			}
			if (bestLag == 0) return 0f;
			double l = bestLag;
			if (bestLag > lagMin && bestLag + 1 < ac.Length)
			{
				double a = ac[bestLag - 1], b = ac[bestLag], d = ac[bestLag + 1], den = a - 2 * b + d;
				if (den < 0) l += 0.5 * (a - d) / den;
			}
			return (float)Math.Round(60.0 * rate / l, 1);
		}
	}
}
