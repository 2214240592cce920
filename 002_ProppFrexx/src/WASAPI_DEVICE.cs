using Un4seen.BassWasapi;

namespace ProppFrexx
{
	// A WASAPI device and its BASSWASAPI device number.
	public class WASAPI_DEVICE
	{
		public BASS_WASAPI_DEVICEINFO WasapiDeviceInfo;
		public int Device;

		public WASAPI_DEVICE(BASS_WASAPI_DEVICEINFO info, int device)
		{
			WasapiDeviceInfo = info;
			Device = device;
		}

		/// <summary>
		/// Combo boxes show this name when a device object is added as an item, as in OptionDialog.
		/// </summary>
		public override string ToString()
		{
			return WasapiDeviceInfo.name;
		}
	}
}
