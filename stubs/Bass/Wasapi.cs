// Stand-in for BASSWASAPI, BASSASIO and BASSenc (not served here): there are no WASAPI or ASIO devices and no encoders here. See README.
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
		public static int BASS_WASAPI_GetVersion() { return 0x02040000; }
		public static int BASS_WASAPI_GetDeviceCount() { return 0; }
		public static BASS_WASAPI_DEVICEINFO[] BASS_WASAPI_GetDeviceInfos() { return new BASS_WASAPI_DEVICEINFO[0]; }
		public static BASS_WASAPI_DEVICEINFO BASS_WASAPI_GetDeviceInfo(int device) { Bass.Fail(BASSError.BASS_ERROR_DEVICE); return null; }
		public static bool BASS_WASAPI_SetDevice(int device) { return Bass.Fail(BASSError.BASS_ERROR_DEVICE); }
		public static int BASS_WASAPI_CheckFormat(int device, int freq, int chans, BASSWASAPIInit flags) { Bass.Fail(BASSError.BASS_ERROR_DEVICE); return -1; }
		public static bool BASS_WASAPI_Stop(bool reset) { return Bass.Fail(BASSError.BASS_ERROR_INIT); }
		public static bool BASS_WASAPI_Free() { return Bass.Fail(BASSError.BASS_ERROR_INIT); }
	}

	// Output through a WASAPI device: none here, so init fails.
	public sealed class BassWasapiHandler : IDisposable
	{
		public bool DeviceMute;
		public float DeviceVolume = 1f, Volume = 1f;
		public BassWasapiHandler(int device, bool exclusive, bool eventSystem, int freq, int chans, float buffer, float period) { }
		public bool AddOutputSource(int channel, BASSFlag flags) { return Bass.Get(channel) != null; }
		public bool Init(bool buffered) { return Bass.Fail(BASSError.BASS_ERROR_DEVICE); }
		public bool Start() { return Bass.Fail(BASSError.BASS_ERROR_INIT); }
		public void Dispose() { }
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
