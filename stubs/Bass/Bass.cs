// Stand-in for BASS.NET (Un4seen.Bass, not served here): no sound device, one silent device; playback keeps state and moves with the clock; PCM WAV decodes for real. See README.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Un4seen.Bass.AddOn.Fx;
using Un4seen.Bass.AddOn.Nfx;

namespace Un4seen.Bass
{
	[Flags]
	public enum BASSFlag
	{
		BASS_DEFAULT = 0, BASS_SAMPLE_LOOP = 4, BASS_SAMPLE_FLOAT = 256, BASS_MUSIC_FLOAT = 256, BASS_MUSIC_RAMPS = 0x400,
		BASS_MIXER_RESUME = 0x1000, BASS_MIXER_END = 0x10000, BASS_FX_FREESOURCE = 0x10000, BASS_STREAM_PRESCAN = 0x20000, BASS_MUSIC_PRESCAN = 0x20000,
		BASS_MIXER_NONSTOP = 0x20000, BASS_MIXER_PAUSE = 0x20000, BASS_STREAM_AUTOFREE = 0x40000, BASS_STREAM_BLOCK = 0x100000,
		BASS_STREAM_DECODE = 0x200000, BASS_MUSIC_DECODE = 0x200000, BASS_MIXER_DOWNMIX = 0x400000, BASS_STREAM_STATUS = 0x800000,
		BASS_SPEAKER_FRONT = 0x1000000, BASS_SPEAKER_REAR = 0x2000000, BASS_SPEAKER_CENLFE = 0x3000000, BASS_SPEAKER_REAR2 = 0x4000000
	}

	public enum BASSAttribute { BASS_ATTRIB_FREQ = 1, BASS_ATTRIB_VOL = 2, BASS_ATTRIB_PAN = 3, BASS_ATTRIB_TEMPO = 0x10000, BASS_ATTRIB_REVERSE_DIR = 0x11000 }

	public enum BASSChannelType
	{
		BASS_CTYPE_UNKNOWN = 0, BASS_CTYPE_STREAM_OGG = 0x10002, BASS_CTYPE_STREAM_MP1 = 0x10003, BASS_CTYPE_STREAM_MP2 = 0x10004,
		BASS_CTYPE_STREAM_MP3 = 0x10005, BASS_CTYPE_STREAM_AIFF = 0x10006, BASS_CTYPE_STREAM_CD = 0x10200, BASS_CTYPE_STREAM_WMA = 0x10300,
		BASS_CTYPE_STREAM_WV = 0x10500, BASS_CTYPE_STREAM_APE = 0x10700, BASS_CTYPE_STREAM_FLAC = 0x10900, BASS_CTYPE_STREAM_FLAC_OGG = 0x10901,
		BASS_CTYPE_STREAM_MPC = 0x10a00, BASS_CTYPE_STREAM_AAC = 0x10b00, BASS_CTYPE_STREAM_MP4 = 0x10b01, BASS_CTYPE_STREAM_SPX = 0x10c00,
		BASS_CTYPE_STREAM_MIDI = 0x10d00, BASS_CTYPE_STREAM_TTA = 0x10f00, BASS_CTYPE_STREAM_AC3 = 0x11000, BASS_CTYPE_STREAM_VIDEO = 0x11100,
		BASS_CTYPE_STREAM_OPUS = 0x11200, BASS_CTYPE_STREAM_DSD = 0x11700, BASS_CTYPE_STREAM_MIXER = 0x10800,
		BASS_CTYPE_MUSIC_MOD = 0x20000, BASS_CTYPE_MUSIC_MTM = 0x20001, BASS_CTYPE_MUSIC_S3M = 0x20002, BASS_CTYPE_MUSIC_XM = 0x20003,
		BASS_CTYPE_MUSIC_IT = 0x20004, BASS_CTYPE_MUSIC_MO3 = 0x100, BASS_CTYPE_STREAM_WAV = 0x40000
	}

	public enum BASSConfig
	{
		BASS_CONFIG_BUFFER = 0, BASS_CONFIG_UPDATEPERIOD = 1, BASS_CONFIG_CURVE_VOL = 7, BASS_CONFIG_CURVE_PAN = 8, BASS_CONFIG_FLOATDSP = 9,
		BASS_CONFIG_NET_PLAYLIST = 21, BASS_CONFIG_VERIFY = 23, BASS_CONFIG_UPDATETHREADS = 24, BASS_CONFIG_DEV_BUFFER = 27,
		BASS_CONFIG_VISTA_TRUEPOS = 30, BASS_CONFIG_DEV_DEFAULT = 36, BASS_CONFIG_SRC = 43, BASS_CONFIG_SRC_SAMPLE = 44,
		BASS_CONFIG_WMA_ASYNC = 0x10113, BASS_CONFIG_CD_AUTOSPEED = 0x10304, BASS_CONFIG_SPLIT_BUFFER = 0x10610
	}

	[Flags]
	public enum BASSSync
	{
		BASS_SYNC_POS = 0, BASS_SYNC_END = 2, BASS_SYNC_META = 4, BASS_SYNC_SLIDE = 5, BASS_SYNC_OGG_CHANGE = 12, BASS_SYNC_DEV_FAIL = 14,
		BASS_SYNC_WMA_CHANGE = 0x10100, BASS_SYNC_WMA_META = 0x10101, BASS_SYNC_HLS_SEGMENT = 0x10300,
		BASS_SYNC_MIXTIME = 0x40000000, BASS_SYNC_ONETIME = unchecked((int)0x80000000)
	}

	public enum BASSTag
	{
		BASS_TAG_UNKNOWN = -1, BASS_TAG_ID3 = 0, BASS_TAG_ID3V2 = 1, BASS_TAG_OGG = 2, BASS_TAG_META = 5, BASS_TAG_APE = 6, BASS_TAG_MP4 = 7,
		BASS_TAG_WMA = 8, BASS_TAG_WMA_META = 11, BASS_TAG_RIFF_INFO = 0x100, BASS_TAG_RIFF_BEXT = 0x101, BASS_TAG_RIFF_CART = 0x102,
		BASS_TAG_HLS_EXTINF = 0x14000
	}

	public enum BASSFXType { BASS_FX_BFX_VOLUME = 0x10003, BASS_FX_BFX_PEAKEQ = 0x10004, BASS_FX_BFX_VOLUME_ENV = 0x10012 }

	public enum BASSActive { BASS_ACTIVE_STOPPED = 0, BASS_ACTIVE_PLAYING = 1, BASS_ACTIVE_STALLED = 2, BASS_ACTIVE_PAUSED = 3 }

	[Flags]
	public enum BASSInit { BASS_DEFAULT = 0, BASS_DEVICE_DEFAULT = 0, BASS_DEVICE_SPEAKERS = 0x800 }

	public enum BASSError
	{
		BASS_OK = 0, BASS_ERROR_FILEOPEN = 2, BASS_ERROR_HANDLE = 5, BASS_ERROR_FORMAT = 6, BASS_ERROR_POSITION = 7, BASS_ERROR_INIT = 8, BASS_ERROR_ALREADY = 14,
		BASS_ERROR_ILLTYPE = 19, BASS_ERROR_ILLPARAM = 20, BASS_ERROR_DEVICE = 23, BASS_ERROR_NOTAVAIL = 37, BASS_ERROR_DECODE = 38, BASS_ERROR_FILEFORM = 41, BASS_ERROR_ENDED = 45
	}

	public enum BASSData { BASS_DATA_AVAILABLE = 0, BASS_DATA_FFT2048 = unchecked((int)0x80000003), BASS_DATA_FFT4096 = unchecked((int)0x80000004), BASS_DATA_FLOAT = 0x40000000 }

	[Flags]
	public enum BASSMode { BASS_POS_BYTES = 0, BASS_POS_DECODETO = 0x2000000 }

	public enum BASSStreamFilePosition { BASS_FILEPOS_CURRENT = 0, BASS_FILEPOS_HLS_SEGMENT = 0x10000 }

	public delegate void SYNCPROC(int handle, int channel, int data, IntPtr user);
	public delegate void DOWNLOADPROC(IntPtr buffer, int length, IntPtr user);

	[Serializable]
	public sealed class BASS_CHANNELINFO
	{
		public int freq, chans, origres;
		public BASSFlag flags;
		public BASSChannelType ctype;
		public string filename = string.Empty;
		public override string ToString() { return string.Format("{0}, {1}Hz, {2}, {3}bit", Utils.BASSChannelTypeToString(ctype), freq, Utils.ChannelNumberToString(chans), origres == 0 ? 16 : origres); }
	}

	public sealed class BASS_DEVICEINFO
	{
		public string name = string.Empty;
		public bool IsEnabled = true;
	}

	public sealed class BASS_INFO
	{
		public int dsver = 9, minrate, maxrate;
	}

	public sealed class BASS_PLUGINFORM
	{
		public string exts = string.Empty;
	}

	public sealed class BASS_PLUGININFO
	{
		public BASS_PLUGINFORM[] formats = new BASS_PLUGINFORM[0];
	}

	public static class BassNet
	{
		public static bool UseBrokenLatin1Behavior, UseRiffInfoUTF8;
		internal static string RegisteredTo;
		/// <summary>
		/// The key is never checked and only the e-mail is kept, whereas BASS.NET checks the pair
		/// to register the library.
		/// </summary>
		public static void Registration(string eMail, string registrationKey) { RegisteredTo = eMail; }
	}

	public sealed class BASSTimer : IDisposable
	{
		private readonly System.Windows.Forms.Timer _t = new System.Windows.Forms.Timer();
		private int _interval;
		public event EventHandler Tick;
		public BASSTimer() : this(50) { }
		public BASSTimer(int interval) { Interval = interval; _t.Tick += (s, e) => Tick?.Invoke(this, e); }
		public int Interval { get { return _interval; } set { _interval = value; _t.Interval = Math.Max(1, value); } }
		public void Start() { _t.Start(); }
		public void Stop() { _t.Stop(); }
		public void Dispose() { _t.Dispose(); }
	}

	// One channel (stream, mixer or music): format, play state, clock-driven position, attributes, slides, syncs, effects.
	internal sealed class Chan
	{
		public int Handle, Freq, Chans, OrigRes, Device;
		public BASSFlag Flags;
		public BASSChannelType CType;
		public string File = string.Empty;
		public Stream Src;
		public long DataOff, DataLen, Length = -1;
		public int SrcBits;
		public bool SrcFloat, IsMixer, Ended, MixPaused;
		public List<Chan> Sources = new List<Chan>();
		public Chan Mixer;
		public BASSActive State;
		public long Pos, LastPos, MixStart, MixLen;
		public AddOn.Mix.BASS_MIXER_NODE[] Envelope;
		public double T0;
		public Dictionary<BASSAttribute, float> Attr = new Dictionary<BASSAttribute, float>();
		public Dictionary<BASSAttribute, double[]> Slides = new Dictionary<BASSAttribute, double[]>();
		public List<Sync> Syncs = new List<Sync>();
		public List<Fx> Fx = new List<Fx>();
		public bool Decode { get { return (Flags & BASSFlag.BASS_STREAM_DECODE) != 0; } }
		public int Bps { get { return (Flags & BASSFlag.BASS_SAMPLE_FLOAT) != 0 ? 4 : 2; } }
		public int Block { get { return Bps * Chans; } }
		public int SrcBlock { get { return SrcBits / 8 * Chans; } }
	}

	internal sealed class Sync
	{
		public int Handle, Data;
		public BASSSync Type;
		public long Param;
		public SYNCPROC Proc;
		public IntPtr User;
		public bool Mixer;
	}

	internal sealed class Fx
	{
		public int Handle, Type, Chans;
		public Chan C;
		public object Par;
		public float[] Peak, Rms;
		public List<double> Blocks = new List<double>();
		public double Acc;
		public int AccN;
		public float RgPeak;
	}

	public static class Bass
	{
		public const int BASSVERSION = 0x204;
		internal static readonly object Lock = new object();
		internal static readonly Dictionary<int, Chan> Chans = new Dictionary<int, Chan>();
		internal static readonly Dictionary<int, Fx> Fxs = new Dictionary<int, Fx>();
		private static readonly Stopwatch Clock = Stopwatch.StartNew();
		private static readonly Dictionary<BASSConfig, int> Config = new Dictionary<BASSConfig, int>();
		private static readonly bool[] Inited = new bool[2];
		private static int _device = -1, _next = 0x10000;
		private static float _volume = 1f;
		private static Timer _ticker;
		[ThreadStatic] private static BASSError _error;

		internal static int CurrentDevice { get { return _device >= 0 && Inited[_device] ? _device : -1; } }
		internal static double Now { get { return Clock.Elapsed.TotalSeconds; } }
		internal static bool Fail(BASSError e) { _error = e; return false; }
		internal static bool Ok() { _error = BASSError.BASS_OK; return true; }
		internal static int NewHandle() { lock (Lock) { return ++_next; } }
		internal static Chan Get(int handle)
		{
			Chan c;
			lock (Lock) { if (Chans.TryGetValue(handle, out c)) { _error = BASSError.BASS_OK; return c; } }
			_error = BASSError.BASS_ERROR_HANDLE;
			return null;
		}

		public static BASSError BASS_ErrorGetCode() { return _error; }
		/// <summary>
		/// This stub returns a fixed number whatever is installed, whereas BASS reports the version
		/// of the loaded library.
		/// </summary>
		public static int BASS_GetVersion() { return 0x02041000; }

		#region Devices and config
		public static bool BASS_Init(int device, int freq, BASSInit flags, IntPtr win)
		{
			// freq, flags and win are ignored and no output is opened. Only devices 0 and 1 exist,
			// and -1 is taken as 1, whereas BASS opens one of the system's real devices.
			if (device < 0) device = 1;
			if (device >= Inited.Length) return Fail(BASSError.BASS_ERROR_DEVICE);
			if (Inited[device]) return Fail(BASSError.BASS_ERROR_ALREADY);
			Inited[device] = true;
			_device = device;
			return Ok();
		}
		public static bool BASS_Free()
		{
			if (_device < 0 || !Inited[_device]) return Fail(BASSError.BASS_ERROR_INIT);
			lock (Lock) foreach (Chan c in new List<Chan>(Chans.Values)) if (c.Device == _device) FreeChan(c);
			Inited[_device] = false;
			return Ok();
		}
		public static bool BASS_SetDevice(int device)
		{
			if (device < 0 || device >= Inited.Length) return Fail(BASSError.BASS_ERROR_DEVICE);
			if (!Inited[device]) return Fail(BASSError.BASS_ERROR_INIT);
			_device = device;
			return Ok();
		}
		/// <summary>
		/// There are always two devices, "No sound" and "Default", whereas BASS lists the system's
		/// output devices.
		/// </summary>
		public static int BASS_GetDeviceCount() { return Inited.Length; }
		public static BASS_DEVICEINFO[] BASS_GetDeviceInfos()
		{
			return new[] { new BASS_DEVICEINFO { name = "No sound" }, new BASS_DEVICEINFO { name = "Default" } };
		}
		/// <summary>
		/// The values are fixed (dsver 9, minrate and maxrate 0), whereas BASS describes the opened
		/// device.
		/// </summary>
		public static BASS_INFO BASS_GetInfo() { return _device >= 0 && Inited[_device] ? new BASS_INFO() : null; }
		public static bool BASS_SetConfig(BASSConfig option, int value) { lock (Lock) Config[option] = value; return Ok(); }
		public static bool BASS_SetConfig(BASSConfig option, bool value) { return BASS_SetConfig(option, value ? 1 : 0); }
		/// <summary>
		/// Options are only stored, with no range check. An option never set reads 0, except
		/// BASS_CONFIG_BUFFER at 500. BASS acts on the values and has its own defaults, such as 100
		/// for BASS_CONFIG_UPDATEPERIOD.
		/// </summary>
		public static int BASS_GetConfig(BASSConfig option) { int v; lock (Lock) return Config.TryGetValue(option, out v) ? v : option == BASSConfig.BASS_CONFIG_BUFFER ? 500 : 0; }
		public static float BASS_GetVolume() { return _volume; }
		/// <summary>
		/// The value is only stored, with no range check, and no output volume changes, whereas
		/// BASS sets the device's volume.
		/// </summary>
		public static bool BASS_SetVolume(float volume) { _volume = volume; return Ok(); }
		#endregion

		#region Plug-ins: none here
		/// <summary>
		/// Plug-ins never load here: loading a file fails with BASS_ERROR_FILEOPEN and loading a
		/// directory gives an empty set, whereas BASS loads add-on formats.
		/// </summary>
		public static int BASS_PluginLoad(string file) { _error = BASSError.BASS_ERROR_FILEOPEN; return 0; }
		public static Dictionary<int, string> BASS_PluginLoadDirectory(string dir, List<string> exclude) { return new Dictionary<int, string>(); }
		public static BASS_PLUGININFO BASS_PluginGetInfo(int handle) { _error = BASSError.BASS_ERROR_HANDLE; return null; }
		public static bool BASS_PluginFree(int handle) { return Fail(BASSError.BASS_ERROR_HANDLE); }
		#endregion

		#region Stream creation
		public static int BASS_StreamCreateFile(string file, long offset, long length, BASSFlag flags)
		{
			Stream s;
			try { s = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite); }
			catch { _error = BASSError.BASS_ERROR_FILEOPEN; return 0; }
			// length is ignored, and only RIFF WAVE PCM or float data opens. MP3, MP2, MP1, OGG
			// and AIFF, which BASS reads without plug-ins, fail here with BASS_ERROR_FILEFORM.
			return Open(s, offset, flags, file);
		}
		public static int BASS_StreamCreateFile(IntPtr memory, long offset, long length, BASSFlag flags)
		{
			// The bytes are copied, so the caller's memory is not needed afterwards, whereas BASS
			// reads that memory in place and needs it kept valid.
			byte[] data = new byte[length];
			Marshal.Copy(new IntPtr(memory.ToInt64() + offset), data, 0, (int)length);
			return Open(new MemoryStream(data, false), 0, flags, string.Empty);
		}
		/// <summary>
		/// URL streams and tracker music always fail here, whereas BASS streams from the internet
		/// and loads MOD-type files.
		/// </summary>
		public static int BASS_StreamCreateURL(string url, int offset, BASSFlag flags, DOWNLOADPROC proc, IntPtr user) { _error = BASSError.BASS_ERROR_FILEOPEN; return 0; }
		public static int BASS_MusicLoad(string file, long offset, int length, BASSFlag flags, int freq) { _error = File.Exists(file) ? BASSError.BASS_ERROR_FILEFORM : BASSError.BASS_ERROR_FILEOPEN; return 0; }
		public static int BASS_MusicLoad(IntPtr memory, long offset, int length, BASSFlag flags, int freq) { _error = BASSError.BASS_ERROR_FILEFORM; return 0; }
		public static bool BASS_MusicFree(int handle) { return BASS_StreamFree(handle); }

		// RIFF/WAVE: PCM 8/16/24/32-bit and 32-bit float; anything else is not a format BASS reads without a plug-in.
		private static int Open(Stream s, long offset, BASSFlag flags, string file)
		{
			try
			{
				var r = new BinaryReader(s);
				s.Position = offset;
				if (s.Length - offset < 12 || Encoding.ASCII.GetString(r.ReadBytes(4)) != "RIFF") throw new InvalidDataException();
				r.ReadInt32();
				if (Encoding.ASCII.GetString(r.ReadBytes(4)) != "WAVE") throw new InvalidDataException();
				int fmt = 0, chans = 0, freq = 0, bits = 0;
				while (s.Position + 8 <= s.Length)
				{
					string id = Encoding.ASCII.GetString(r.ReadBytes(4));
					long size = r.ReadUInt32(), next = s.Position + size + (size & 1);
					if (id == "fmt ")
					{
						fmt = r.ReadUInt16(); chans = r.ReadUInt16(); freq = r.ReadInt32(); r.ReadInt32(); r.ReadUInt16(); bits = r.ReadUInt16();
						if (fmt == 0xFFFE && size >= 40) { r.ReadBytes(8); fmt = r.ReadUInt16(); }
					}
					else if (id == "data" && fmt != 0)
					{
						bool fl = fmt == 3 && bits == 32;
						if (!(fmt == 1 && (bits == 8 || bits == 16 || bits == 24 || bits == 32)) && !fl || chans < 1 || freq < 1) break;
						var c = new Chan { Handle = NewHandle(), Flags = flags, Freq = freq, Chans = chans, OrigRes = bits, SrcBits = bits, SrcFloat = fl, Src = s, DataOff = s.Position, File = file, CType = BASSChannelType.BASS_CTYPE_STREAM_WAV, Device = CurrentDevice };
						c.DataLen = Math.Min(size, s.Length - s.Position) / c.SrcBlock * c.SrcBlock;
						c.Length = c.DataLen / c.SrcBlock * c.Block;
						return Add(c);
					}
					s.Position = next;
				}
			}
			catch (Exception) { }
			s.Dispose();
			_error = BASSError.BASS_ERROR_FILEFORM;
			return 0;
		}

		internal static int Add(Chan c)
		{
			lock (Lock)
			{
				Chans[c.Handle] = c;
				c.T0 = Now;
				if (!c.Decode && c.Device < 0) { Chans.Remove(c.Handle); _error = BASSError.BASS_ERROR_INIT; return 0; }
				// Nothing is ever heard: this 15 ms timer only moves positions by the clock, ends
				// channels and raises syncs, whereas BASS renders sound to the device.
				if (_ticker == null) _ticker = new Timer(o => Tick(), null, 15, 15);
			}
			Ok();
			return c.Handle;
		}

		public static bool BASS_StreamFree(int handle)
		{
			Chan c = Get(handle);
			if (c == null) return false;
			lock (Lock) { Freeze(); FreeChan(c); }
			return Ok();
		}

		internal static void FreeChan(Chan c)
		{
			Chans.Remove(c.Handle);
			foreach (Fx f in c.Fx) Fxs.Remove(f.Handle);
			if (c.Mixer != null) c.Mixer.Sources.Remove(c);
			foreach (Chan s in c.Sources) s.Mixer = null;
			if (c.Src != null) c.Src.Dispose();
		}
		#endregion

		#region Clock: positions move while a channel (or its mixer chain) plays
		internal static bool Running(Chan c)
		{
			if (c.Mixer != null) return !c.MixPaused && !c.Ended && Running(c.Mixer);
			return !c.Decode && c.State == BASSActive.BASS_ACTIVE_PLAYING;
		}
		internal static double Speed(Chan c)
		{
			float f, t;
			double sp = c.Attr.TryGetValue(BASSAttribute.BASS_ATTRIB_FREQ, out f) && f > 0 ? f / c.Freq : 1.0;
			// BASS_ATTRIB_TEMPO scales the speed of any channel here, although in BASS it exists
			// only on BASS_FX tempo streams.
			return c.Attr.TryGetValue(BASSAttribute.BASS_ATTRIB_TEMPO, out t) ? sp * (1 + t / 100.0) : sp;
		}
		internal static long CurPos(Chan c)
		{
			if (!Running(c)) return c.Pos;
			long p = c.Pos + (long)((Now - c.T0) * c.Freq * Speed(c)) * c.Block;
			return c.Length >= 0 && p > c.Length && (c.Flags & BASSFlag.BASS_SAMPLE_LOOP) == 0 ? c.Length : p;
		}
		internal static void Freeze()
		{
			double now = Now;
			foreach (Chan c in Chans.Values) { c.Pos = CurPos(c); c.T0 = now; }
		}

		private static void Tick()
		{
			var fire = new List<KeyValuePair<Sync, Chan>>();
			lock (Lock)
			{
				foreach (Chan c in new List<Chan>(Chans.Values))
				{
					foreach (var kv in new List<KeyValuePair<BASSAttribute, double[]>>(c.Slides))
					{
						if (Now < kv.Value[2] + kv.Value[3]) continue;
						c.Slides.Remove(kv.Key);
						c.Attr[kv.Key] = (float)Math.Max(0, kv.Value[1]);
						if (kv.Key == BASSAttribute.BASS_ATTRIB_VOL && kv.Value[1] < 0) { Freeze(); if (c.Mixer != null) c.MixPaused = true; else c.State = BASSActive.BASS_ACTIVE_STOPPED; }
						Due(c, BASSSync.BASS_SYNC_SLIDE, fire);
					}
					if (!Running(c)) { c.LastPos = c.Pos; continue; }
					long p = CurPos(c);
					PosSyncs(c, p, fire);
					if (c.Length >= 0 && p >= c.Length) { Freeze(); Reached(c, fire); }
				}
			}
			FireNow(fire);
		}

		internal static void PosSyncs(Chan c, long p, List<KeyValuePair<Sync, Chan>> fire)
		{
			foreach (Sync s in c.Syncs) if ((s.Type & ~(BASSSync.BASS_SYNC_MIXTIME | BASSSync.BASS_SYNC_ONETIME)) == BASSSync.BASS_SYNC_POS && s.Param > c.LastPos && s.Param <= p) fire.Add(new KeyValuePair<Sync, Chan>(s, c));
			c.LastPos = p;
		}

		private static void Due(Chan c, BASSSync type, List<KeyValuePair<Sync, Chan>> fire)
		{
			foreach (Sync s in c.Syncs) if ((s.Type & ~(BASSSync.BASS_SYNC_MIXTIME | BASSSync.BASS_SYNC_ONETIME)) == type) fire.Add(new KeyValuePair<Sync, Chan>(s, c));
		}

		internal static void Reached(Chan c, List<KeyValuePair<Sync, Chan>> fire)
		{
			Due(c, BASSSync.BASS_SYNC_END, fire);
			if ((c.Flags & BASSFlag.BASS_SAMPLE_LOOP) != 0) { c.Pos = c.LastPos = c.Length > 0 ? c.Pos % c.Length : 0; return; }
			if (c.Length >= 0) c.Pos = c.Length;
			c.Ended = true;
			if (c.Mixer == null && !c.Decode) c.State = BASSActive.BASS_ACTIVE_STOPPED;
			if ((c.Flags & BASSFlag.BASS_STREAM_AUTOFREE) != 0) FreeChan(c);
		}

		internal static void FireNow(List<KeyValuePair<Sync, Chan>> fire)
		{
			lock (Lock) foreach (var kv in fire) if ((kv.Key.Type & BASSSync.BASS_SYNC_ONETIME) != 0) kv.Value.Syncs.Remove(kv.Key);
			// Every sync is called here, after the tick or a data read and outside the lock, even
			// one flagged BASS_SYNC_MIXTIME, which BASS calls at once from its mixing thread.
			foreach (var kv in fire) kv.Key.Proc?.Invoke(kv.Key.Handle, kv.Value.Handle, kv.Key.Data, kv.Key.User);
		}
		#endregion

		#region Sample data
		// Frames from a file stream at a byte position of the channel, as float samples (interleaved).
		internal static int ReadAt(Chan c, long pos, float[] buf, int frames)
		{
			if (c.Src == null) return 0;
			long first = Math.Max(0, pos / c.Block), total = c.DataLen / c.SrcBlock;
			int n = (int)Math.Max(0, Math.Min(frames, total - first));
			if (n == 0) return 0;
			byte[] raw = new byte[n * c.SrcBlock];
			lock (c.Src) { c.Src.Position = c.DataOff + first * c.SrcBlock; n = c.Src.Read(raw, 0, raw.Length) / c.SrcBlock; }
			for (int i = 0, k = 0; i < n * c.Chans; i++)
				switch (c.SrcBits)
				{
					case 8: buf[i] = (raw[k++] - 128) / 128f; break;
					case 16: buf[i] = BitConverter.ToInt16(raw, k) / 32768f; k += 2; break;
					case 24: buf[i] = ((raw[k] << 8 | raw[k + 1] << 16 | raw[k + 2] << 24) >> 8) / 8388608f; k += 3; break;
					default: buf[i] = c.SrcFloat ? BitConverter.ToSingle(raw, k) : BitConverter.ToInt32(raw, k) / 2147483648f; k += 4; break;
				}
			return n;
		}

		// Frames of a channel starting 'offset' seconds from its current position; mixers sum their running sources. Advancing moves positions on.
		internal static int Read(Chan c, float[] buf, int frames, double offset, bool advance, List<KeyValuePair<Sync, Chan>> fire)
		{
			Array.Clear(buf, 0, Math.Min(buf.Length, frames * c.Chans));
			int n;
			long pos = CurPos(c) + (long)(offset * c.Freq) * c.Block;
			if (c.IsMixer)
			{
				int extent = 0;
				bool alive = false;
				long mf = pos / c.Block;
				foreach (Chan s in new List<Chan>(c.Sources))
				{
					if (s.MixPaused || s.Ended) continue;
					long st = s.MixStart / c.Block, en = s.MixLen > 0 ? st + s.MixLen / c.Block : long.MaxValue;
					int d = (int)Math.Max(0, Math.Min(frames, st - mf)), e = (int)Math.Max(0, Math.Min(frames, en - mf));
					if (e <= d) { if (mf >= en && advance) s.Ended = true; alive |= d > 0; continue; }
					int sf = (int)((long)(e - d) * s.Freq / c.Freq);
					float[] sb = new float[Math.Max(1, sf) * s.Chans];
					int got = Read(s, sb, sf, offset, advance, fire);
					int outN = (int)((long)got * c.Freq / s.Freq);
					for (int i = 0; i < outN; i++)
					{
						// Rates are matched by taking the nearest earlier source sample, without
						// the interpolation BASSmix applies when resampling.
						int j = (int)((long)i * s.Freq / c.Freq);
						for (int ch = 0; ch < c.Chans; ch++) buf[(d + i) * c.Chans + ch] += sb[j * s.Chans + ch % s.Chans];
					}
					extent = Math.Max(extent, d + outN);
					alive |= !s.Ended;
				}
				n = (c.Flags & BASSFlag.BASS_MIXER_END) != 0 && !alive ? extent : frames;
			}
			else n = ReadAt(c, pos, buf, frames);
			if (!advance) return n;
			foreach (Fx f in c.Fx) Process(f, c, buf, n, pos);
			c.Pos = pos + (long)n * c.Block;
			c.T0 = Now;
			if (fire != null) PosSyncs(c, c.Pos, fire);
			if ((c.Length >= 0 || c.IsMixer) && n < frames && !c.Ended) Reached(c, fire);
			return n;
		}

		private static void Process(Fx f, Chan c, float[] buf, int n, long pos)
		{
			int ch = c.Chans;
			if (f.Par is BASS_BFX_VOLUME v) for (int i = 0; i < n * ch; i++) buf[i] *= v.fVolume;
			else if (f.Par is BASS_BFX_VOLUME_ENV env && env.pNodes != null && env.lNodeCount > 0)
			{
				double t0 = (double)pos / c.Block / c.Freq;
				for (int i = 0; i < n; i++)
				{
					float g = env.Level(t0 + (double)i / c.Freq);
					for (int k = 0; k < ch; k++) buf[i * ch + k] *= g;
				}
			}
			else if (f.Type == BassNfx.PLM)
			{
				f.Peak = new float[ch]; f.Rms = new float[ch];
				Levels(buf, n, ch, f.Peak, f.Rms);
			}
			else if (f.Type == BassNfx.ReplayGain)
			{
				int block = Math.Max(1, c.Freq / 20);
				for (int i = 0; i < n; i++)
				{
					double sq = 0;
					for (int k = 0; k < ch; k++) { float x = buf[i * ch + k]; sq += x * x; f.RgPeak = Math.Max(f.RgPeak, Math.Abs(x)); }
					f.Acc += sq / ch;
					if (++f.AccN == block) { f.Blocks.Add(Math.Sqrt(f.Acc / block)); f.Acc = 0; f.AccN = 0; }
				}
			}
		}

		internal static void Levels(float[] buf, int n, int ch, float[] peak, float[] rms)
		{
			for (int i = 0; i < n; i++)
				for (int k = 0; k < ch && k < peak.Length; k++)
				{
					float x = Math.Abs(buf[i * ch + k]);
					if (x > peak[k]) peak[k] = x;
					rms[k] += x * x;
				}
			for (int k = 0; k < rms.Length; k++) rms[k] = n > 0 ? (float)Math.Sqrt(rms[k] / n) : 0f;
		}

		private static int GetData(int handle, int length, Func<float[], int, Chan, int> store)
		{
			Chan c = Get(handle);
			if (c == null) return -1;
			var fire = new List<KeyValuePair<Sync, Chan>>();
			int n;
			lock (Lock)
			{
				// A playing channel always reports a fixed tenth of a second as available, whereas
				// BASS reports what is actually buffered.
				if (length == (int)BASSData.BASS_DATA_AVAILABLE) return c.Decode ? 0 : c.Freq / 10 * c.Block;
				bool asFloat = (length & (int)BASSData.BASS_DATA_FLOAT) != 0;
				// FFT requests are not computed: their flag bits are masked off and the small
				// remainder is read as a byte count, usually 0 frames. No spectrum is returned,
				// unlike from BASS.
				int frames = (length & 0x0FFFFFFF) / (asFloat ? 4 * c.Chans : c.Block);
				if (frames <= 0) return 0;
				if (c.Decode && c.Mixer == null && c.Ended) { _error = BASSError.BASS_ERROR_ENDED; return -1; }
				float[] buf = new float[frames * c.Chans];
				bool adv = c.Decode || c.Mixer != null && !Running(c);
				n = Read(c, buf, frames, 0, adv, fire);
				n = store(buf, n * c.Chans, c);
			}
			FireNow(fire);
			Ok();
			return n;
		}
		public static int BASS_ChannelGetData(int handle, byte[] buffer, int length)
		{
			return GetData(handle, length, (b, n, c) =>
			{
				bool fl = (length & (int)BASSData.BASS_DATA_FLOAT) != 0 || c.Bps == 4;
				n = Math.Min(n, buffer.Length / (fl ? 4 : 2));
				for (int i = 0; i < n; i++)
					if (fl) Buffer.BlockCopy(BitConverter.GetBytes(b[i]), 0, buffer, i * 4, 4);
					else { short v = ToShort(b[i]); buffer[i * 2] = (byte)v; buffer[i * 2 + 1] = (byte)(v >> 8); }
				return n * (fl ? 4 : 2);
			});
		}
		internal static short ToShort(float x) { return (short)Math.Max(-32768, Math.Min(32767, Math.Round(x * 32768))); }
		#endregion

		#region Channel state
		public static BASS_CHANNELINFO BASS_ChannelGetInfo(int handle)
		{
			Chan c = Get(handle);
			if (c == null) return null;
			return new BASS_CHANNELINFO { freq = c.Freq, chans = c.Chans, flags = c.Flags, ctype = c.CType, origres = c.OrigRes, filename = c.File };
		}
		public static bool BASS_ChannelPlay(int handle, bool restart)
		{
			Chan c = Get(handle);
			if (c == null) return false;
			if (c.Decode) return Fail(BASSError.BASS_ERROR_DECODE);
			lock (Lock)
			{
				Freeze();
				if (restart || c.Ended) { c.Pos = c.LastPos = 0; c.Ended = false; }
				c.State = BASSActive.BASS_ACTIVE_PLAYING;
			}
			return Ok();
		}
		public static BASSActive BASS_ChannelIsActive(int handle)
		{
			Chan c = Get(handle);
			if (c == null) return BASSActive.BASS_ACTIVE_STOPPED;
			lock (Lock)
			{
				if (c.Decode || c.Mixer != null) return c.Ended || CurPos(c) >= c.Length && c.Length >= 0 ? BASSActive.BASS_ACTIVE_STOPPED : BASSActive.BASS_ACTIVE_PLAYING;
				return c.State;
			}
		}
		public static bool BASS_ChannelLock(int handle, bool state)
		{
			if (Get(handle) == null) return false;
			// This takes the one global lock, so locking any channel holds back every channel and
			// the tick, whereas BASS locks only the given channel.
			if (state) Monitor.Enter(Lock); else if (Monitor.IsEntered(Lock)) Monitor.Exit(Lock);
			return Ok();
		}
		public static BASSFlag BASS_ChannelFlags(int handle, BASSFlag flags, BASSFlag mask)
		{
			Chan c = Get(handle);
			if (c == null) return (BASSFlag)(-1);
			lock (Lock) c.Flags = c.Flags & ~mask | flags & mask;
			return c.Flags;
		}
		public static long BASS_ChannelGetLength(int handle)
		{
			Chan c = Get(handle);
			if (c == null) return -1;
			if (c.Length < 0) { _error = BASSError.BASS_ERROR_NOTAVAIL; return -1; }
			return c.Length;
		}
		public static long BASS_ChannelGetPosition(int handle)
		{
			Chan c = Get(handle);
			if (c == null) return -1;
			lock (Lock) return CurPos(c);
		}
		public static bool BASS_ChannelSetPosition(int handle, long pos)
		{
			Chan c = Get(handle);
			if (c == null) return false;
			if (pos < 0 || c.Length >= 0 && pos > c.Length) return Fail(BASSError.BASS_ERROR_POSITION);
			lock (Lock)
			{
				Freeze();
				c.Pos = c.LastPos = pos / c.Block * c.Block;
				c.Ended = false;
				foreach (Chan s in c.Sources) s.Ended = false;
			}
			return Ok();
		}
		public static double BASS_ChannelBytes2Seconds(int handle, long pos)
		{
			Chan c = Get(handle);
			if (c == null || pos < 0) return -1;
			return (double)pos / c.Block / c.Freq;
		}
		public static long BASS_ChannelSeconds2Bytes(int handle, double pos)
		{
			Chan c = Get(handle);
			if (c == null) return -1;
			return (long)(pos * c.Freq) * c.Block;
		}
		public static IntPtr BASS_ChannelGetTags(int handle, BASSTag tags)
		{
			// Tags are never available: a valid handle gives IntPtr.Zero and BASS_ERROR_NOTAVAIL,
			// whereas BASS returns the file's tags.
			if (Get(handle) != null) _error = BASSError.BASS_ERROR_NOTAVAIL;
			return IntPtr.Zero;
		}
		public static long BASS_StreamGetFilePosition(int handle, BASSStreamFilePosition mode)
		{
			Chan c = Get(handle);
			if (c == null || c.Src == null || mode != BASSStreamFilePosition.BASS_FILEPOS_CURRENT) { _error = c == null ? BASSError.BASS_ERROR_HANDLE : BASSError.BASS_ERROR_NOTAVAIL; return -1; }
			lock (Lock) return c.DataOff + CurPos(c) / c.Block * c.SrcBlock;
		}
		#endregion

		#region Attributes and slides
		internal static float Attr(Chan c, BASSAttribute a)
		{
			double[] s;
			if (c.Slides.TryGetValue(a, out s))
			{
				double k = s[3] <= 0 ? 1 : Math.Min(1, (Now - s[2]) / s[3]);
				return (float)(s[0] + (Math.Max(0, s[1]) - s[0]) * k);
			}
			float v;
			return c.Attr.TryGetValue(a, out v) ? v : a == BASSAttribute.BASS_ATTRIB_VOL ? 1f : a == BASSAttribute.BASS_ATTRIB_FREQ ? c.Freq : a == BASSAttribute.BASS_ATTRIB_REVERSE_DIR ? 1f : 0f;
		}
		public static bool BASS_ChannelSetAttribute(int handle, BASSAttribute attrib, float value)
		{
			Chan c = Get(handle);
			if (c == null) return false;
			// Any attribute and value is accepted on any channel, whereas BASS rejects an
			// attribute the channel lacks, such as BASS_ATTRIB_TEMPO outside a BASS_FX tempo
			// stream.
			lock (Lock) { Freeze(); c.Slides.Remove(attrib); c.Attr[attrib] = value; }
			return Ok();
		}
		public static bool BASS_ChannelGetAttribute(int handle, BASSAttribute attrib, ref float value)
		{
			Chan c = Get(handle);
			if (c == null) return false;
			lock (Lock) value = Attr(c, attrib);
			return Ok();
		}
		public static bool BASS_ChannelSlideAttribute(int handle, BASSAttribute attrib, float value, int time)
		{
			Chan c = Get(handle);
			if (c == null) return false;
			lock (Lock) { Freeze(); c.Slides[attrib] = new double[] { Attr(c, attrib), value, Now, time / 1000.0 }; }
			return Ok();
		}
		public static bool BASS_ChannelIsSliding(int handle, BASSAttribute attrib)
		{
			Chan c = Get(handle);
			if (c == null) return false;
			lock (Lock) return c.Slides.ContainsKey(attrib);
		}
		#endregion

		#region Syncs and effects
		internal static int SetSync(int handle, BASSSync type, long param, SYNCPROC proc, IntPtr user, bool mixer)
		{
			Chan c = Get(handle);
			if (c == null) return 0;
			// Any type is stored, but only POS, END and SLIDE syncs are ever raised here. Meta,
			// stream-change, device-failure and HLS syncs never fire, unlike in BASS, and data is
			// always 0.
			var s = new Sync { Handle = NewHandle(), Type = type, Param = param, Proc = proc, User = user, Mixer = mixer };
			lock (Lock) c.Syncs.Add(s);
			return s.Handle;
		}
		internal static bool RemoveSync(int handle, int sync, bool mixer)
		{
			Chan c = Get(handle);
			if (c == null) return false;
			lock (Lock) return c.Syncs.RemoveAll(s => s.Handle == sync && s.Mixer == mixer) > 0 || Fail(BASSError.BASS_ERROR_HANDLE);
		}
		public static int BASS_ChannelSetSync(int handle, BASSSync type, long param, SYNCPROC proc, IntPtr user) { return SetSync(handle, type, param, proc, user, false); }
		public static bool BASS_ChannelRemoveSync(int handle, int sync) { return RemoveSync(handle, sync, false); }

		public static int BASS_ChannelSetFX(int handle, BASSFXType type, int priority)
		{
			Chan c = Get(handle);
			if (c == null) return 0;
			int t = (int)type;
			if (t != (int)BASSFXType.BASS_FX_BFX_VOLUME && t != (int)BASSFXType.BASS_FX_BFX_VOLUME_ENV && t != (int)BASSFXType.BASS_FX_BFX_PEAKEQ && t != BassNfx.PLM && t != BassNfx.ReplayGain)
			{ _error = BASSError.BASS_ERROR_ILLTYPE; return 0; }
			// priority is ignored. BASS_FX_BFX_PEAKEQ is accepted but changes no samples, whereas
			// BASS_FX applies an equaliser. The other effects act only on samples read through
			// data calls.
			var f = new Fx { Handle = NewHandle(), Type = t, C = c, Chans = c.Chans };
			lock (Lock) { c.Fx.Add(f); Fxs[f.Handle] = f; }
			Ok();
			return f.Handle;
		}
		public static bool BASS_ChannelRemoveFX(int handle, int fx)
		{
			Chan c = Get(handle);
			if (c == null) return false;
			lock (Lock) { Fxs.Remove(fx); return c.Fx.RemoveAll(f => f.Handle == fx) > 0 || Fail(BASSError.BASS_ERROR_HANDLE); }
		}
		public static bool BASS_FXSetParameters(int handle, object par)
		{
			Fx f;
			lock (Lock) { if (!Fxs.TryGetValue(handle, out f)) return Fail(BASSError.BASS_ERROR_HANDLE); f.Par = par; }
			return Ok();
		}
		public static bool BASS_FXGetParameters(int handle, object par)
		{
			Fx f;
			lock (Lock)
			{
				if (!Fxs.TryGetValue(handle, out f)) return Fail(BASSError.BASS_ERROR_HANDLE);
				if (par is BASS_NFX_PLM plm)
				{
					if (Running(f.C))
					{
						int n = f.C.Freq / 20;
						float[] buf = new float[n * f.C.Chans];
						n = Read(f.C, buf, n, -0.05, false, null);
						f.Peak = new float[f.C.Chans]; f.Rms = new float[f.C.Chans];
						Levels(buf, n, f.C.Chans, f.Peak, f.Rms);
					}
					int ch = plm.fPeak.Length / 2;
					for (int k = 0; k < ch; k++)
					{
						plm.fPeak[k] = f.Peak != null && k < f.Peak.Length ? f.Peak[k] : 0f;
						plm.fPeak[ch + k] = f.Rms != null && k < f.Rms.Length ? f.Rms[k] : 0f;
					}
				}
				else if (par is BASS_NFX_ReplayGain rg)
				{
					var b = new List<double>(f.Blocks);
					b.Sort();
					double loud = b.Count == 0 ? 0 : b[Math.Min(b.Count - 1, (int)(b.Count * 0.95))];
					rg.fReplayGain = loud > 0 ? (float)(-14.0 - 20 * Math.Log10(loud)) : -100f;
					rg.fPeak = f.RgPeak;
				}
				else if (f.Par != null && par.GetType() == f.Par.GetType())
					foreach (var fi in par.GetType().GetFields()) fi.SetValue(par, fi.GetValue(f.Par));
			}
			return Ok();
		}
		#endregion
	}

	public static class Utils
	{
		public static int HighWord(int dWord) { return (dWord >> 16) & 0xFFFF; }
		internal static int LowWord(int dWord) { return dWord & 0xFFFF; }
		public static int MakeLong(int lowWord, int highWord) { return (highWord << 16) | (lowWord & 0xFFFF); }
		public static double LevelToDB(double level, double maxLevel) { return 20.0 * Math.Log10(level / maxLevel); }
		public static double LevelToDB(int level, int maxLevel) { return LevelToDB((double)level, maxLevel); }
		public static double DBToLevel(double dB, double maxLevel) { return maxLevel * Math.Pow(10.0, dB / 20.0); }
		public static double DBToLevel(double dB, int maxLevel) { return DBToLevel(dB, (double)maxLevel); }
		public static double BPM2Seconds(float bpm) { return bpm > 0 ? 60.0 / bpm : 0.0; }
		public static int FFTFrequency2Index(int frequency, int length, int samplerate) { return Math.Min(length / 2 - 1, (int)Math.Round((double)length * frequency / samplerate)); }

		// "HHMMSS", "MMSS" (hours folded into minutes) with up to three "F" for fractions; any other format is a numeric format of the seconds.
		public static string FixTimespan(double seconds, string format)
		{
			if (string.IsNullOrEmpty(format) || !format.StartsWith("HH") && !format.StartsWith("MM")) return seconds.ToString(format);
			if (seconds < 0) seconds = 0;
			TimeSpan t = TimeSpan.FromSeconds(seconds);
			int f = format.Length - format.TrimEnd('F').Length;
			string s = format.StartsWith("HH") ? string.Format("{0:00}:{1:00}:{2:00}", (int)t.TotalHours, t.Minutes, t.Seconds) : string.Format("{0:00}:{1:00}", (int)t.TotalMinutes, t.Seconds);
			return f == 0 ? s : s + "." + ((int)(t.Milliseconds / Math.Pow(10, 3 - Math.Min(3, f)))).ToString(new string('0', Math.Min(3, f)));
		}

		public static string ChannelNumberToString(int chans)
		{
			switch (chans) { case 1: return "Mono"; case 2: return "Stereo"; case 3: return "2.1"; case 4: return "Quad"; case 5: return "4.1"; case 6: return "5.1"; case 8: return "7.1"; default: return chans + " channels"; }
		}
		public static string BASSChannelTypeToString(BASSChannelType ctype)
		{
			string s = ctype.ToString();
			return s.StartsWith("BASS_CTYPE_") ? s.Substring(s.LastIndexOf('_') + 1) : "?";
		}
		public static string BASSTagTypeToString(BASSTag tagType)
		{
			switch (tagType) { case BASSTag.BASS_TAG_ID3: return "ID3v1"; case BASSTag.BASS_TAG_ID3V2: return "ID3v2"; case BASSTag.BASS_TAG_OGG: return "OGG"; case BASSTag.BASS_TAG_APE: return "APE"; case BASSTag.BASS_TAG_MP4: return "MP4"; case BASSTag.BASS_TAG_WMA: return "WMA"; case BASSTag.BASS_TAG_RIFF_INFO: return "RIFF"; case BASSTag.BASS_TAG_META: return "META"; default: return "Unknown"; }
		}

		// BASS's built-in formats (no plug-ins here); of them only WAV decodes in this stand-in.
		public static string BASSAddOnGetSupportedFileExtensions(string file) { return file == null ? "*.mp3;*.mp2;*.mp1;*.ogg;*.wav;*.aif" : string.Empty; }
		public static string BASSAddOnGetSupportedFileFilter(Dictionary<int, string> plugins, string allFormatName, bool includeBASS) { return BASSAddOnGetSupportedFileFilter(plugins, allFormatName, includeBASS, null); }
		/// <summary>
		/// plugins and includeBASS are ignored: the filter lists only WAV and the extra entries,
		/// whereas BASS.NET adds the formats of BASS and of the loaded plug-ins.
		/// </summary>
		public static string BASSAddOnGetSupportedFileFilter(Dictionary<int, string> plugins, string allFormatName, bool includeBASS, Dictionary<string, string> extra)
		{
			var exts = new List<string> { "*.wav" };
			var sb = new StringBuilder("|WAVE Audio (*.wav)|*.wav");
			if (extra != null) foreach (var kv in extra) { string e = "*." + kv.Key.ToLowerInvariant(); exts.Add(e); sb.AppendFormat("|{0} ({1})|{1}", kv.Value, e); }
			string all = string.Join(";", exts);
			return allFormatName + all + ")|" + all + sb + "|All files (*.*)|*.*";
		}

		public static void DecodeAllData(int channel, bool autoFree)
		{
			byte[] buf = new byte[65536];
			while (Bass.BASS_ChannelGetData(channel, buf, buf.Length) > 0) { }
			if (autoFree) Bass.BASS_StreamFree(channel);
		}

		// Peak level (dB) per block of 'blockSize' seconds over the whole stream.
		internal static double[] BlockLevels(int channel, float blockSize, out double block)
		{
			block = blockSize;
			Chan c = Bass.Get(channel);
			if (c == null || c.Length <= 0 || blockSize <= 0) return new double[0];
			int frames = Math.Max(1, (int)(blockSize * c.Freq));
			var list = new List<double>();
			float[] buf = new float[frames * c.Chans];
			for (long pos = 0; pos < c.Length; pos += (long)frames * c.Block)
			{
				int n = Bass.ReadAt(c, pos, buf, frames);
				float peak = 0;
				for (int i = 0; i < n * c.Chans; i++) peak = Math.Max(peak, Math.Abs(buf[i]));
				list.Add(peak > 0 ? 20 * Math.Log10(peak) : -200);
				if (n < frames) break;
			}
			return list.ToArray();
		}
		/// <summary>
		/// findZeroCrossing is ignored, so cue positions fall on block boundaries, at multiples of
		/// blockSize seconds.
		/// </summary>
		public static bool DetectCuePoints(int stream, float blockSize, ref double cueInPos, ref double cueOutPos, double dBIn, double dBOut, int findZeroCrossing)
		{
			double b;
			double[] lv = BlockLevels(stream, blockSize, out b);
			if (lv.Length == 0) return false;
			int i = Array.FindIndex(lv, x => x >= dBIn), o = Array.FindLastIndex(lv, x => x >= dBOut);
			cueInPos = i < 0 ? 0 : i * b;
			cueOutPos = o < 0 ? lv.Length * b : (o + 1) * b;
			return true;
		}
		/// <summary>
		/// findZeroCrossing is ignored here too, so results fall on block boundaries.
		/// </summary>
		public static double DetectNextLevel(int stream, float blockSize, double startpos, double dB, bool reverse, bool findZeroCrossing)
		{
			double b;
			double[] lv = BlockLevels(stream, blockSize, out b);
			return NextLevel(lv, b, startpos, dB, reverse);
		}
		internal static double NextLevel(double[] lv, double b, double startpos, double dB, bool reverse)
		{
			if (lv.Length == 0) return -1;
			int s = (int)Math.Max(0, Math.Min(lv.Length - 1, startpos / b));
			if (reverse) { for (int i = s; i >= 0; i--) if (lv[i] >= dB) return Math.Min(startpos, (i + 1) * b); return 0; }
			for (int i = s; i < lv.Length; i++) if (lv[i] >= dB) return Math.Max(startpos, i * b);
			return lv.Length * b;
		}
	}
}
