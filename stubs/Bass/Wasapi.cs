// Stand-in for BASSWASAPI, BASSASIO and BASSenc (not served here): one WASAPI output device (the default, 44100 Hz stereo), whose output plays as a channel on the default device; no ASIO devices and no encoders. See README.
using System;

namespace Un4seen.BassWasapi
{
	using Un4seen.Bass;

	[Flags]
	public enum BASSWASAPIInit { BASS_WASAPI_SHARED = 0, BASS_WASAPI_EXCLUSIVE = 1 }

	[Serializable]
	public sealed class BASS_WASAPI_DEVICEINFO
	{
		public string name = string.Empty;
		public int mixfreq, mixchans;
		public bool IsEnabled, IsDefault, SupportsRecording;
	}

	public static class BassWasapi
	{
		public const int BASSWASAPIVERSION = 0x204;
		internal static Chan Output; // the source of the inited device, played while the device runs
		public static int BASS_WASAPI_GetVersion() { return 0x02040000; }
		public static int BASS_WASAPI_GetDeviceCount() { return 1; }
		public static BASS_WASAPI_DEVICEINFO[] BASS_WASAPI_GetDeviceInfos() { return new[] { BASS_WASAPI_GetDeviceInfo(0) }; }
		public static BASS_WASAPI_DEVICEINFO BASS_WASAPI_GetDeviceInfo(int device)
		{
			if (device != 0) { Bass.Fail(BASSError.BASS_ERROR_DEVICE); return null; }
			Bass.Ok();
			return new BASS_WASAPI_DEVICEINFO { name = "Default", mixfreq = 44100, mixchans = 2, IsEnabled = true, IsDefault = true };
		}
		public static bool BASS_WASAPI_SetDevice(int device) { return device != 0 ? Bass.Fail(BASSError.BASS_ERROR_DEVICE) : Output == null ? Bass.Fail(BASSError.BASS_ERROR_INIT) : Bass.Ok(); }
		// The device's one format: its mix format (the returned format: float).
		public static int BASS_WASAPI_CheckFormat(int device, int freq, int chans, BASSWASAPIInit flags)
		{
			if (device != 0 || freq != 44100 || chans != 2) { Bass.Fail(device != 0 ? BASSError.BASS_ERROR_DEVICE : BASSError.BASS_ERROR_FORMAT); return -1; }
			Bass.Ok();
			return 0;
		}
		// Stopping hands the source back to its decoding (no clock moves it).
		public static bool BASS_WASAPI_Stop(bool reset)
		{
			if (Output == null) return Bass.Fail(BASSError.BASS_ERROR_INIT);
			lock (Bass.Lock) { Bass.Freeze(); Output.Flags |= BASSFlag.BASS_STREAM_DECODE; Output.State = BASSActive.BASS_ACTIVE_STOPPED; }
			return Bass.Ok();
		}
		public static bool BASS_WASAPI_Free()
		{
			if (!BASS_WASAPI_Stop(true)) return false;
			Output = null;
			return true;
		}
	}

	// Output through the WASAPI device: its source plays as a channel on the default device, on the same clock.
	public sealed class BassWasapiHandler : IDisposable
	{
		public bool DeviceMute;
		public float DeviceVolume = 1f, Volume = 1f;
		private readonly int _device;
		private Chan _source;
		public BassWasapiHandler(int device, bool exclusive, bool eventSystem, int freq, int chans, float buffer, float period) { _device = device; }
		public bool AddOutputSource(int channel, BASSFlag flags) { return (_source = Bass.Get(channel)) != null; }
		public bool Init(bool buffered)
		{
			if (_device != 0) return Bass.Fail(BASSError.BASS_ERROR_DEVICE);
			if (BassWasapi.Output != null) return Bass.Fail(BASSError.BASS_ERROR_ALREADY);
			BassWasapi.Output = _source;
			return Bass.Ok();
		}
		public bool Start()
		{
			if (_source == null || BassWasapi.Output != _source) return Bass.Fail(BASSError.BASS_ERROR_INIT);
			lock (Bass.Lock) _source.Flags &= ~BASSFlag.BASS_STREAM_DECODE;
			return Bass.BASS_ChannelPlay(_source.Handle, false);
		}
		public void Dispose() { if (_source != null && BassWasapi.Output == _source) BassWasapi.BASS_WASAPI_Free(); }
	}
}

namespace Un4seen.BassAsio
{
	public static class BassAsio
	{
		public static int BASS_ASIO_GetVersion() { return 0x01040000; }
	}
}

namespace Un4seen.Bass.AddOn.Enc
{
	public static class BassEnc
	{
		public static int BASS_Encode_GetVersion() { return 0x02040000; }
	}
}

// Imported by kept files, nothing of them is used.
namespace Un4seen.Bass.AddOn.Loud { internal static class Empty { } }
namespace Un4seen.Bass.AddOn.Sfx { internal static class Empty { } }
