// Stand-in for BASS.NET's Misc helpers (Un4seen.Bass.Misc, not served here): WaveForm renders peak frames from the decoded file; Visuals and GDICache are plain. See README.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Un4seen.Bass.AddOn.Fx;

namespace Un4seen.Bass.Misc
{
	/// <summary>
	/// Imitates BASS.NET's waveform and spectrum helpers: WaveForm reads per-frame peaks from a
	/// decoding channel, on a background thread when asked, and draws them as plain vertical lines,
	/// while Visuals paints only the background.
	/// </summary>
	public delegate void WAVEFORMPROC(int framesDone, int framesTotal, TimeSpan elapsedTime, bool finished);

	public sealed class GDICache
	{
		public static readonly object SyncRoot = new object();
		public static readonly GDICache Instance = new GDICache();
		private readonly Dictionary<Color, Pen> _pens = new Dictionary<Color, Pen>();
		private readonly Dictionary<Color, SolidBrush> _brushes = new Dictionary<Color, SolidBrush>();
		public Pen GetColorPen(Color color) { Pen p; if (!_pens.TryGetValue(color, out p)) _pens[color] = p = new Pen(color); return p; }
		public SolidBrush GetSolidBrush(Color color) { SolidBrush b; if (!_brushes.TryGetValue(color, out b)) _brushes[color] = b = new SolidBrush(color); return b; }
	}

	// Plain: the spectrum views only paint their background.
	public sealed class Visuals
	{
		private Rectangle _last = new Rectangle(0, 0, 1, 1);
		public BASSData MaxFFT = BASSData.BASS_DATA_FFT2048;
		public int MaxFrequencySpectrum = 1023, ScaleFactorLinear = 9, ScaleFactorSqr = 4;
		public bool ChannelIsMixerSource;
		public int MaxFFTData { get { return MaxFFT == BASSData.BASS_DATA_FFT4096 ? 4096 : 2048; } }
		private bool Plain(int channel, Graphics g, Rectangle r, Color background)
		{
			_last = r;
			if (g == null) return false;
			g.FillRectangle(GDICache.Instance.GetSolidBrush(background), r);
			return Bass.Get(channel) != null;
		}
		/// <summary>
		/// Unlike BASS.NET, which draws the channel's spectrum or waveform, these three only fill
		/// the rectangle with the background colour and report whether the handle exists; the other
		/// colours and options are ignored.
		/// </summary>
		public bool CreateSpectrum(int channel, Graphics g, Rectangle clipRectangle, Color color1, Color color2, Color background, bool linear, bool fullSpectrum, bool highQuality) { return Plain(channel, g, clipRectangle, background); }
		public bool CreateSpectrumLinePeak(int channel, Graphics g, Rectangle clipRectangle, Color color1, Color color2, Color color3, Color background, int linewidth, int peakwidth, int distance, int peakdelay, bool linear, bool fullSpectrum, bool highQuality) { return Plain(channel, g, clipRectangle, background); }
		public bool CreateWaveForm(int channel, Graphics g, Rectangle clipRectangle, Color color1, Color color2, Color color3, Color background, int linewidth, bool fullSpectrum, bool mono, bool highQuality) { return Plain(channel, g, clipRectangle, background); }
		/// <summary>
		/// Draws nothing, where BASS.NET paints a voice-print column at the given position.
		/// </summary>
		public bool CreateSpectrum3DVoicePrint(int channel, Graphics g, Rectangle clipRectangle, Color color1, Color color2, int pos, bool linear, bool fullSpectrum) { _last = clipRectangle; return Bass.Get(channel) != null; }
		public int GetFrequencyFromPosX(int x, int samplerate) { return (int)Math.Round((double)x * samplerate / 2 / Math.Max(1, _last.Width)); }
		public float GetAmplitudeFromPosY(int y, int height) { return height <= 0 ? 0f : Math.Max(0f, Math.Min(1f, (float)(height - y) / height)); }
	}

	// Peaks of a file in frames of FrameResolution seconds, with markers and volume points; drawn as a plain bitmap.
	public sealed class WaveForm
	{
		public enum WAVEFORMDRAWTYPE { Stereo = 0, Mono = 1, DualMono = 2, HalfMono = 3, HalfMonoFlipped = 4 }
		[Flags]
		public enum MARKERDRAWTYPE { None = 0, Line = 1, Name = 2, NameBoxFilled = 4, NameBoxOutlined = 8, NameBoxFillInverted = 16 }
		public enum BEATDRAWTYPE { None = 0, Top = 1, Bottom = 2, TopBottom = 3 }
		public enum VOLUMEDRAWTYPE { None = 0, Solid = 1, Dotted = 2 }

		[Serializable]
		public struct WaveInfo { public short left, right; }

		[Serializable]
		public sealed class WaveBuffer
		{
			public WaveInfo[] data;
			public Dictionary<string, long> marker = new Dictionary<string, long>();
			public int chans = 2, bpf;
			public double bps;
			public float resolution;
			public string fileName = string.Empty;
		}

		[Serializable]
		public sealed class VolumePoint
		{
			public long Position;
			public float Level;
			public VolumePoint(long position, float level) { Position = position; Level = level; }
		}

		private readonly WAVEFORMPROC _proc;
		private readonly Control _win;
		private readonly List<VolumePoint> _volume = new List<VolumePoint>();
		private Thread _thread;
		private volatile bool _stop;
		private double _playBps;
		public string FileName = string.Empty;
		public float FrameResolution = 0.02f, ReplayGain = -100f, ReplayGainPeak = -1f, MarkerLength = 0.1f, BeatLength = 0.1f;
		public int CallbackFrequency = 250, BeatWidth = 1;
		/// <summary>
		/// UseSimpleScan, PreScan, DetectBeats, DrawEnvelope and DrawGradient are never read in
		/// this stub, so no beats are detected and no envelope or gradient is drawn, unlike
		/// BASS.NET.
		/// </summary>
		public bool UseSimpleScan, PreScan = true, DetectBeats, CalcReplayGain, DrawEnvelope, DrawGradient, DrawCenterLine = true;
		public Color ColorBackground = Color.White, ColorLeft = Color.Green, ColorLeft2 = Color.Green, ColorLeftEnvelope = Color.DarkGreen,
			ColorRight = Color.Red, ColorRight2 = Color.Red, ColorRightEnvelope = Color.DarkRed, ColorMarker = Color.Black, ColorBeat = Color.Gray, ColorVolume = Color.Blue;
		public WAVEFORMDRAWTYPE DrawWaveForm = WAVEFORMDRAWTYPE.Stereo;
		public MARKERDRAWTYPE DrawMarker = MARKERDRAWTYPE.Line | MARKERDRAWTYPE.Name;
		public BEATDRAWTYPE DrawBeat = BEATDRAWTYPE.None;
		public VOLUMEDRAWTYPE DrawVolume = VOLUMEDRAWTYPE.None;
		public Font MarkerFont = new Font(FontFamily.GenericSansSerif, 7.5f);
		public WaveBuffer Wave { get; private set; }
		public int FramesRendered { get; private set; }
		public bool IsRendered { get; private set; }
		public bool IsRenderingInProgress { get { return _thread != null && _thread.IsAlive; } }

		public WaveForm() { }
		public WaveForm(string fileName, WAVEFORMPROC proc, Control win) { FileName = fileName; _proc = proc; _win = win; }

		#region Rendering
		public bool RenderStart(bool background, BASSFlag flags) { return Begin(Bass.BASS_StreamCreateFile(FileName, 0, 0, flags | BASSFlag.BASS_STREAM_DECODE), background, true, 0); }
		public bool RenderStart(bool background, BASSFlag flags, IntPtr memory, long length) { return Begin(Bass.BASS_StreamCreateFile(memory, 0, length, flags | BASSFlag.BASS_STREAM_DECODE), background, true, 0); }
		public bool RenderStart(int decodingStream, bool background, bool freeStream, long length) { return Begin(decodingStream, background, freeStream, length); }

		private bool Begin(int stream, bool background, bool freeStream, long length)
		{
			Chan c = Bass.Get(stream);
			if (c == null || c.Length < 0) return false;
			RenderStop();
			long len = length > 0 ? Math.Min(length, c.Length) : c.Length;
			int fpf = Math.Max(1, (int)Math.Round(FrameResolution * c.Freq));
			Wave = new WaveBuffer { chans = c.Chans, bpf = fpf * c.Block, bps = (double)c.Freq * c.Block, resolution = FrameResolution, fileName = c.File, data = new WaveInfo[(int)((len / c.Block + fpf - 1) / fpf)] };
			if (_playBps <= 0) { _playBps = Wave.bps; _playBlock = c.Block; }
			FramesRendered = 0;
			IsRendered = false;
			_stop = false;
			ThreadStart work = () => Render(c, stream, fpf, freeStream);
			if (!background) { work(); return IsRendered; }
			_thread = new Thread(work) { IsBackground = true, Name = "WaveForm" };
			_thread.Start();
			return true;
		}

		private void Render(Chan c, int stream, int fpf, bool freeStream)
		{
			var sw = Stopwatch.StartNew();
			var blocks = new List<double>();
			float peak = 0;
			float[] buf = new float[fpf * c.Chans];
			int rgBlock = Math.Max(1, c.Freq / 20), rgN = 0;
			double rgAcc = 0;
			WaveInfo[] data = Wave.data;
			for (int f = 0; f < data.Length && !_stop; f++)
			{
				int n = Bass.ReadAt(c, (long)f * fpf * c.Block, buf, fpf);
				float l = 0, r = 0;
				for (int i = 0; i < n; i++)
				{
					float a = buf[i * c.Chans], b = buf[i * c.Chans + (c.Chans > 1 ? 1 : 0)];
					l = Math.Max(l, Math.Abs(a)); r = Math.Max(r, Math.Abs(b));
					if (!CalcReplayGain) continue;
					rgAcc += (a * a + b * b) / 2;
					if (++rgN == rgBlock) { blocks.Add(Math.Sqrt(rgAcc / rgBlock)); rgAcc = 0; rgN = 0; }
				}
				peak = Math.Max(peak, Math.Max(l, r));
				data[f].left = Bass.ToShort(l); data[f].right = Bass.ToShort(r);
				FramesRendered = f + 1;
				if (CallbackFrequency > 0 && FramesRendered % CallbackFrequency == 0) Notify(false, sw.Elapsed);
			}
			if (CalcReplayGain && blocks.Count > 0)
			{
				blocks.Sort();
				double loud = blocks[Math.Min(blocks.Count - 1, (int)(blocks.Count * 0.95))];
				ReplayGain = loud > 0 ? (float)(-14.0 - 20 * Math.Log10(loud)) : -100f;
				ReplayGainPeak = peak;
			}
			if (freeStream) Bass.BASS_StreamFree(stream);
			IsRendered = !_stop;
			Notify(true, sw.Elapsed);
		}

		private void Notify(bool finished, TimeSpan elapsed)
		{
			if (_proc == null) return;
			int done = FramesRendered, total = Wave == null ? 0 : Wave.data.Length;
			if (_win != null && _win.IsHandleCreated && _win.InvokeRequired) { try { _win.BeginInvoke(_proc, done, total, elapsed, finished); } catch (InvalidOperationException) { } }
			else _proc(done, total, elapsed, finished);
		}

		public void RenderStop()
		{
			_stop = true;
			if (_thread != null && _thread != Thread.CurrentThread) _thread.Join();
			_thread = null;
		}
		public void Reset()
		{
			RenderStop();
			Wave = null;
			FramesRendered = 0;
			IsRendered = false;
			_volume.Clear();
		}
		#endregion

		#region Positions
		public bool SyncPlayback(int channel)
		{
			Chan c = Bass.Get(channel);
			if (c == null) return false;
			_playBps = (double)c.Freq * c.Block;
			_playBlock = c.Block;
			return true;
		}
		private int _playBlock = 4;
		private double Bps { get { return Wave == null ? 176400 : Wave.bps; } }
		public long Position2Playback(long position) { return (long)(position / Bps * _playBps) / _playBlock * _playBlock; }
		private long Position2Rendering(long position) { return (long)(position / _playBps * Bps); }
		public long Frame2Bytes(int frame) { return Wave == null ? 0 : Position2Playback((long)frame * Wave.bpf); }
		public int Position2Frames(double seconds) { return (int)Math.Round(seconds / FrameResolution); }
		public long GetBytePositionFromX(int x, int graphicsWidth, int frameStart, int frameEnd)
		{
			if (Wave == null || graphicsWidth <= 0) return 0;
			if (frameEnd < 0 || frameEnd >= Wave.data.Length) frameEnd = Wave.data.Length - 1;
			if (frameStart < 0) frameStart = 0;
			long a = Frame2Bytes(frameStart), b = Frame2Bytes(frameEnd + 1);
			return (a + (long)((double)(b - a) * x / graphicsWidth)) / _playBlock * _playBlock;
		}
		#endregion

		#region Markers and volume points
		public bool AddMarker(string name, long position)
		{
			if (Wave == null || string.IsNullOrEmpty(name)) return false;
			Wave.marker[name] = Position2Rendering(position);
			return true;
		}
		public bool AddMarker(string name, double seconds) { return AddMarker(name, (long)(seconds * (_playBps > 0 ? _playBps : Bps))); }
		public bool RemoveMarker(string name) { return Wave != null && Wave.marker.Remove(name); }
		public void ClearAllMarker() { if (Wave != null) Wave.marker.Clear(); }
		public string[] GetMarkers() { return Wave == null ? new string[0] : Wave.marker.Keys.ToArray(); }

		public int GetVolumePointCount() { return _volume.Count; }
		public VolumePoint GetVolumePoint(int index) { return index >= 0 && index < _volume.Count ? _volume[index] : null; }
		public int SearchVolumePoint(long position)
		{
			int i = _volume.FindIndex(v => v.Position >= position);
			if (i < 0) return ~_volume.Count;
			return _volume[i].Position == position ? i : ~i;
		}
		public void AddVolumePoint(long position, float level)
		{
			int i = SearchVolumePoint(position);
			if (i >= 0) _volume[i].Level = level; else _volume.Insert(~i, new VolumePoint(position, level));
		}
		public bool RemoveVolumePoint(long position)
		{
			int i = SearchVolumePoint(position);
			if (i < 0) return false;
			_volume.RemoveAt(i);
			return true;
		}
		public void RemoveVolumePointsBetween(long from, long to) { _volume.RemoveAll(v => v.Position >= from && v.Position <= to); }
		public void ClearAllVolumePoints() { _volume.Clear(); }
		#endregion

		#region Levels
		private double Level(int f) { WaveInfo w = Wave.data[f]; int p = Math.Max(Math.Abs((int)w.left), Math.Abs((int)w.right)); return p > 0 ? 20 * Math.Log10(p / 32768.0) : -200; }

		// Cue-in/out (seconds): first frame reaching dBIn, end of the last frame reaching dBOut.
		public bool GetCuePoints(ref double cueIn, ref double cueOut, double dBIn, double dBOut, int startFrame, int endFrame, bool findZeroCrossing)
		{
			// findZeroCrossing is ignored here, so both cue points always land on frame boundaries
			// instead of being moved to a zero crossing as BASS.NET can do.
			if (Wave == null || Wave.data.Length == 0) return false;
			if (startFrame < 0) startFrame = 0;
			if (endFrame < 0 || endFrame >= Wave.data.Length) endFrame = Wave.data.Length - 1;
			int i = startFrame, o = endFrame;
			while (i <= endFrame && Level(i) < dBIn) i++;
			while (o >= startFrame && Level(o) < dBOut) o--;
			cueIn = (i > endFrame ? startFrame : i) * (double)FrameResolution;
			cueOut = (o < startFrame ? endFrame + 1 : o + 1) * (double)FrameResolution;
			return true;
		}
		public double DetectNextLevel(double startpos, double dB, bool reverse, bool findZeroCrossing)
		{
			if (Wave == null) return -1;
			// findZeroCrossing is ignored here as well; the result comes only from the per-frame
			// peak levels.
			return Utils.NextLevel(Enumerable.Range(0, Wave.data.Length).Select(Level).ToArray(), FrameResolution, startpos, dB, reverse);
		}
		#endregion

		#region Drawing
		public Bitmap CreateBitmap(int width, int height, int frameStart, int frameEnd, bool highQuality)
		{
			if (width <= 0 || height <= 0) return null;
			var bmp = new Bitmap(width, height);
			using (Graphics g = Graphics.FromImage(bmp)) Draw(g, new Rectangle(0, 0, width, height), frameStart, frameEnd);
			return bmp;
		}
		public bool CreateBitmap(Graphics g, Rectangle clipRectangle, int frameStart, int frameEnd, bool highQuality)
		{
			if (g == null || Wave == null) return false;
			Draw(g, clipRectangle, frameStart, frameEnd);
			return true;
		}

		/// <summary>
		/// highQuality is ignored, and beats, marker name boxes, envelopes and gradients are never
		/// drawn, where BASS.NET draws them according to these settings.
		/// </summary>
		private void Draw(Graphics g, Rectangle r, int frameStart, int frameEnd)
		{
			g.FillRectangle(GDICache.Instance.GetSolidBrush(ColorBackground), r);
			if (Wave == null || Wave.data.Length == 0 || r.Width <= 0) return;
			if (frameStart < 0) frameStart = 0;
			if (frameEnd < 0 || frameEnd >= Wave.data.Length) frameEnd = Wave.data.Length - 1;
			int count = Math.Max(1, frameEnd - frameStart + 1), mid = r.Top + r.Height / 2;
			Pen pl = GDICache.Instance.GetColorPen(ColorLeft), pr = GDICache.Instance.GetColorPen(ColorRight);
			for (int x = 0; x < r.Width; x++)
			{
				int a = frameStart + (int)((long)x * count / r.Width), b = Math.Max(a + 1, frameStart + (int)((long)(x + 1) * count / r.Width));
				float l = 0, rr = 0;
				for (int f = a; f < b && f <= frameEnd; f++) { l = Math.Max(l, Math.Abs(Wave.data[f].left / 32768f)); rr = Math.Max(rr, Math.Abs(Wave.data[f].right / 32768f)); }
				int px = r.Left + x;
				switch (DrawWaveForm)
				{
					case WAVEFORMDRAWTYPE.Stereo:
						g.DrawLine(pl, px, mid, px, mid - l * r.Height / 2);
						g.DrawLine(pr, px, mid, px, mid + rr * r.Height / 2);
						break;
					case WAVEFORMDRAWTYPE.HalfMono:
						g.DrawLine(pl, px, r.Bottom, px, r.Bottom - (l + rr) / 2 * r.Height);
						break;
					case WAVEFORMDRAWTYPE.HalfMonoFlipped:
						g.DrawLine(pl, px, r.Top, px, r.Top + (l + rr) / 2 * r.Height);
						break;
					default:
						float m = (l + rr) / 2 * r.Height / 2;
						g.DrawLine(pl, px, mid - m, px, mid + m);
						break;
				}
			}
			if (DrawCenterLine) g.DrawLine(GDICache.Instance.GetColorPen(ColorLeftEnvelope), r.Left, mid, r.Right, mid);
			long bStart = Frame2Bytes(frameStart), bEnd = Frame2Bytes(frameEnd + 1);
			Func<long, float> X = p => r.Left + (float)((double)(p - bStart) * r.Width / Math.Max(1, bEnd - bStart));
			if (DrawMarker != MARKERDRAWTYPE.None)
				foreach (var kv in Wave.marker)
				{
					long p = Position2Playback(kv.Value);
					if (p < bStart || p > bEnd) continue;
					float x = X(p);
					if ((DrawMarker & MARKERDRAWTYPE.Line) != 0) g.DrawLine(GDICache.Instance.GetColorPen(ColorMarker), x, r.Top, x, r.Top + r.Height * Math.Max(0.05f, MarkerLength));
					if ((DrawMarker & MARKERDRAWTYPE.Name) != 0) g.DrawString(kv.Key, MarkerFont, GDICache.Instance.GetSolidBrush(ColorMarker), x + 1, r.Top);
				}
			if (DrawVolume != VOLUMEDRAWTYPE.None && _volume.Count > 0)
			{
				var pts = _volume.Select(v => new PointF(X(v.Position), r.Bottom - 1 - v.Level * (r.Height - 1))).ToList();
				pts.Insert(0, new PointF(r.Left, pts[0].Y));
				pts.Add(new PointF(r.Right, pts[pts.Count - 1].Y));
				g.DrawLines(GDICache.Instance.GetColorPen(ColorVolume), pts.ToArray());
			}
		}
		#endregion

		#region Cache file
		/// <summary>
		/// The binary argument is ignored here and in loading: the same binary layout is written
		/// and read either way, while BASS.NET lets the caller choose between a binary and a
		/// non-binary cache file.
		/// </summary>
		public bool WaveFormSaveToFile(string fileName, bool binary)
		{
			if (Wave == null || !IsRendered) return false;
			try
			{
				using (var w = new BinaryWriter(File.Create(fileName)))
				{
					w.Write("PFWAVE1"); w.Write(Wave.resolution); w.Write(Wave.bpf); w.Write(Wave.bps); w.Write(Wave.chans); w.Write(Wave.fileName ?? string.Empty);
					w.Write(Wave.data.Length);
					foreach (WaveInfo i in Wave.data) { w.Write(i.left); w.Write(i.right); }
					w.Write(Wave.marker.Count);
					foreach (var kv in Wave.marker) { w.Write(kv.Key); w.Write(kv.Value); }
				}
				return true;
			}
			catch (Exception) { return false; }
		}
		public bool WaveFormLoadFromFile(string fileName, bool binary)
		{
			try
			{
				using (var r = new BinaryReader(File.OpenRead(fileName)))
				{
					if (r.ReadString() != "PFWAVE1") return false;
					var wb = new WaveBuffer { resolution = r.ReadSingle(), bpf = r.ReadInt32(), bps = r.ReadDouble(), chans = r.ReadInt32(), fileName = r.ReadString() };
					wb.data = new WaveInfo[r.ReadInt32()];
					for (int i = 0; i < wb.data.Length; i++) { wb.data[i].left = r.ReadInt16(); wb.data[i].right = r.ReadInt16(); }
					for (int n = r.ReadInt32(); n > 0; n--) wb.marker[r.ReadString()] = r.ReadInt64();
					RenderStop();
					Wave = wb;
					FrameResolution = wb.resolution;
					if (_playBps <= 0) _playBps = wb.bps;
					FramesRendered = wb.data.Length;
					IsRendered = true;
				}
				return true;
			}
			catch (Exception) { return false; }
		}
		#endregion
	}
}
