/*
 * Holds one audio output device setting (driver model, device index, channel, sample rate and
 * WASAPI options) and converts it to and from a single pipe-separated text line. The constructor
 * and the OutputFrequency setter check the device index and rate against device lists in xP.Ga and
 * fall back to defaults instead of throwing. Description and ToString build display text from the
 * same lists. CheckWasapiFormat probes a WASAPI device for a format it accepts and rewrites the
 * requested rate and channel count. ToStringConfig and FromStringConfig must keep the same field
 * order, because the reader maps fields by position.
 */
using Un4seen.Bass;
using Un4seen.BassWasapi;

using System;
using System.Globalization;
using System.Xml.Serialization;

namespace ProppFrexx
{
    public class OutputDeviceConfig
    {
        public string Name;
        public DriverModelType DriverModel;
        /// <summary>
        /// Starts at 48000, but the constructor writes the freq argument straight into this field,
        /// so the clamping done by the OutputFrequency setter does not apply at construction.
        /// </summary>
        private int f_OutputFrequency = 48000;
        public bool Use32Bit = true;
        public bool UseSoftwareMixing;
        public bool UseNonstop;
        /// <summary>
        /// Its meaning depends on DriverModel: a WASAPI device number in WASAPI mode, otherwise an
        /// index into BassInfos and BassDevices.
        /// </summary>
        public int Device = 1;
        /// <summary>
        /// Values 1 to 4 choose a suffix in Description, and any other value gets no suffix in
        /// WASAPI mode or " - Default" otherwise.
        /// </summary>
        public int Channel;
        public bool Exclusive;
        public int BufferSize;
        public int UpdatePeriod;
        public OutputDeviceConfig(string name, DriverModelType driverModel, int freq, bool use32Bit, bool useSoftwareMixing, bool useNonstop, int device, int channel)
        {
            Name = "ProppFrexx Output Device";
            Name = name;
            DriverModel = driverModel;
            f_OutputFrequency = freq;
            Use32Bit = use32Bit;
            UseSoftwareMixing = useSoftwareMixing;
            UseNonstop = useNonstop;

            if (DriverModel == DriverModelType.WASAPI)
            {
                try
                {
                    // An index at or past the end of the list falls back to the Device number of
                    // the first entry. For example, device 5 with three listed devices takes
                    // WasapiDevices[0].Device. An empty list throws here and lands in the catch,
                    // which gives 0. Negative values pass through unchanged.
                    if (device >= xP.Ga.WasapiDevices.Count)
                    {
                        Device = xP.Ga.WasapiDevices[0].Device;
                    }
                    else
                    {
                        Device = device;
                    }
                }
                catch
                {
                    Device = 0;
                }
            }
            else
            {
                try
                {
                    // Both a null entry and an index out of range, which is caught below, fall
                    // back to device 1.
                    if (xP.Ga.BassInfos[device] == null)
                    {
                        Device = 1;
                    }
                    else
                    {
                        Device = device;
                    }
                }
                catch
                {
                    Device = 1;
                }
            }
            Channel = channel;
        }
        public string Description
        {
            get
            {
                // Stays "None" when the device lookup throws, because ret is only replaced after
                // the indexing succeeds.
                string ret = "None";
                try
                {
                    if (DriverModel == DriverModelType.WASAPI)
                    {
                        ret = xP.Ga.WasapiDevices[Device].WasapiDeviceInfo.name;

                        switch (Channel)
                        {
                            case 1:
                                ret += " - Front";
                                break;
                            case 2:
                                ret += " - Headphone";
                                break;
                            case 3:
                                ret += " - Left";
                                break;
                            case 4:
                                ret += " - Right";
                                break;
                            // Unlike the other branch, other channel values add no suffix here.
                            default:
                                break;
                        }
                    }
                    else
                    {
                        ret = xP.Ga.BassDevices[Device].name;
                        switch (Channel)
                        {
                            case 1:
                                ret += " - Front";
                                break;
                            case 2:
                                ret += " - Headphone";
                                break;
                            case 3:
                                ret += " - Left";
                                break;
                            case 4:
                                ret += " - Right";
                                break;
                            default:
                                ret += " - Default";
                                break;
                        }

                    }
                }
                catch
                {
                }

                return ret;
            }
        }
        public int OutputFrequency
        {
            get
            {
                return f_OutputFrequency;
            }
            set
            {
                // Only WDM clamps to the device's range. For example, 96000 with a maxrate of
                // 48000 stores 48000. A maxrate or minrate of 0 disables that bound. If the lookup
                // throws, the earlier value is kept without notice.
                if (DriverModel == DriverModelType.WDM)
                {
                    try
                    {
                        if (value > xP.Ga.BassInfos[Device].maxrate && xP.Ga.BassInfos[Device].maxrate > 0)
                        {
                            f_OutputFrequency = xP.Ga.BassInfos[Device].maxrate;
                        }
                        else if (value < xP.Ga.BassInfos[Device].minrate && xP.Ga.BassInfos[Device].minrate > 0)
                        {
                            f_OutputFrequency = xP.Ga.BassInfos[Device].minrate;
                        }
                        else
                        {
                            f_OutputFrequency = value;
                        }
                    }
                    catch { }
                }
                else
                {
                    f_OutputFrequency = value;
                }

            }
        }

        public bool IsBuffered
        {
            get
            {
                // True only for the WDM driver model.
                return DriverModel == DriverModelType.WDM;
            }
        }

        public event EventHandler Modified;
        public void OnModified()
        {
            // The null check avoids a NullReferenceException when no handler is subscribed.
            if (Modified != null)
                Modified(this, EventArgs.Empty);
        }
        /// <summary>
        /// Returns true when the device accepts some format and leaves that format in freq and
        /// chans. Returns false when the device is unknown or every candidate is rejected.
        /// </summary>
        public static bool CheckWasapiFormat(int device, bool exclusive, ref int freq, ref int chans)
        {
            BASS_WASAPI_DEVICEINFO info = BassWasapi.BASS_WASAPI_GetDeviceInfo(device);
            // An unknown device returns false with freq and chans untouched.
            if (info == null)
                return false;

            // In shared mode the caller's values are replaced by the device mix format before any
            // check, so shared callers get the mix format back even when false is returned.
            if (!exclusive)
            {
                chans = info.mixchans;
                freq = info.mixfreq;
            }

            // A result of -1 is treated as a rejection. If the requested pair is accepted on this
            // first check, true is returned with freq and chans as they were.
            if ((int)BassWasapi.BASS_WASAPI_CheckFormat(device, freq, chans, exclusive ? BASSWASAPIInit.BASS_WASAPI_EXCLUSIVE : BASSWASAPIInit.BASS_WASAPI_SHARED) == -1)
            {
                // First keep the rate and drop to stereo. For example, exclusive 48000 Hz with 6
                // channels rejected but 48000 Hz with 2 channels accepted gives chans 2 with freq
                // still 48000.
                if (chans > 2 && (int)BassWasapi.BASS_WASAPI_CheckFormat(device, freq, 2, exclusive ? BASSWASAPIInit.BASS_WASAPI_EXCLUSIVE : BASSWASAPIInit.BASS_WASAPI_SHARED) != -1)
                {
                    chans = 2;
                }
                else if ((int)BassWasapi.BASS_WASAPI_CheckFormat(device, 192000, 8, exclusive ? BASSWASAPIInit.BASS_WASAPI_EXCLUSIVE : BASSWASAPIInit.BASS_WASAPI_SHARED) != -1)
                {
                    chans = 8;
                    freq = 192000;
                }
                else if ((int)BassWasapi.BASS_WASAPI_CheckFormat(device, 96000, 8, exclusive ? BASSWASAPIInit.BASS_WASAPI_EXCLUSIVE : BASSWASAPIInit.BASS_WASAPI_SHARED) != -1)
                {
                    chans = 8;
                    freq = 96000;
                }
                else if ((int)BassWasapi.BASS_WASAPI_CheckFormat(device, 48000, 8, exclusive ? BASSWASAPIInit.BASS_WASAPI_EXCLUSIVE : BASSWASAPIInit.BASS_WASAPI_SHARED) != -1)
                {
                    chans = 8;
                    freq = 48000;
                }
                else if ((int)BassWasapi.BASS_WASAPI_CheckFormat(device, 44100, 8, exclusive ? BASSWASAPIInit.BASS_WASAPI_EXCLUSIVE : BASSWASAPIInit.BASS_WASAPI_SHARED) != -1)
                {
                    chans = 8;
                    freq = 44100;
                }
                else if ((int)BassWasapi.BASS_WASAPI_CheckFormat(device, 192000, 6, exclusive ? BASSWASAPIInit.BASS_WASAPI_EXCLUSIVE : BASSWASAPIInit.BASS_WASAPI_SHARED) != -1)
                {
                    chans = 6;
                    freq = 192000;
                }
                else if ((int)BassWasapi.BASS_WASAPI_CheckFormat(device, 96000, 6, exclusive ? BASSWASAPIInit.BASS_WASAPI_EXCLUSIVE : BASSWASAPIInit.BASS_WASAPI_SHARED) != -1)
                {
                    chans = 6;
                    freq = 96000;
                }
                else if ((int)BassWasapi.BASS_WASAPI_CheckFormat(device, 48000, 6, exclusive ? BASSWASAPIInit.BASS_WASAPI_EXCLUSIVE : BASSWASAPIInit.BASS_WASAPI_SHARED) != -1)
                {
                    chans = 6;
                    freq = 48000;
                }
                else if ((int)BassWasapi.BASS_WASAPI_CheckFormat(device, 44100, 6, exclusive ? BASSWASAPIInit.BASS_WASAPI_EXCLUSIVE : BASSWASAPIInit.BASS_WASAPI_SHARED) != -1)
                {
                    chans = 6;
                    freq = 44100;
                }
                else if ((int)BassWasapi.BASS_WASAPI_CheckFormat(device, 192000, 2, exclusive ? BASSWASAPIInit.BASS_WASAPI_EXCLUSIVE : BASSWASAPIInit.BASS_WASAPI_SHARED) != -1)
                {
                    chans = 2;
                    freq = 192000;
                }
                else if ((int)BassWasapi.BASS_WASAPI_CheckFormat(device, 96000, 2, exclusive ? BASSWASAPIInit.BASS_WASAPI_EXCLUSIVE : BASSWASAPIInit.BASS_WASAPI_SHARED) != -1)
                {
                    chans = 2;
                    freq = 96000;
                }
                else if ((int)BassWasapi.BASS_WASAPI_CheckFormat(device, 48000, 2, exclusive ? BASSWASAPIInit.BASS_WASAPI_EXCLUSIVE : BASSWASAPIInit.BASS_WASAPI_SHARED) != -1)
                {
                    chans = 2;
                    freq = 48000;
                }
                else if ((int)BassWasapi.BASS_WASAPI_CheckFormat(device, 44100, 2, exclusive ? BASSWASAPIInit.BASS_WASAPI_EXCLUSIVE : BASSWASAPIInit.BASS_WASAPI_SHARED) != -1)
                {
                    chans = 2;
                    freq = 44100;
                }
                else if ((int)BassWasapi.BASS_WASAPI_CheckFormat(device, info.mixfreq, info.mixchans, exclusive ? BASSWASAPIInit.BASS_WASAPI_EXCLUSIVE : BASSWASAPIInit.BASS_WASAPI_SHARED) != -1)
                {
                    chans = info.mixchans;
                    freq = info.mixfreq;
                }
                else
                {
                    // On this path in exclusive mode, freq and chans still hold the caller's
                    // values.
                    return false;
                }
            }

            return true;
        }

        public override string ToString()
        {
            if (DriverModel == DriverModelType.WASAPI)
            {
                // For example, "Main (Speakers - Front) (Wasapi input, 48000Hz)". The rate is read
                // through OutputFrequency.
                return String.Format("{0} ({1}) ({2}, {3}Hz)", Name, Description, "Wasapi input", OutputFrequency);
            }
            else
            {
                return String.Format("{0} ({1}) ({2}, {3}Hz)", Name, Description, "Bass dsound input", OutputFrequency);
            }
        }

        public string ToStringConfig()
        {
            // Writes eleven fields in the order FromStringConfig reads them. Name must not contain
            // '|', or the fields shift on reading. Booleans are written as "True" or "False",
            // which Convert.ToBoolean parses back.
            return String.Format("{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}|{8}|{9}|{10}",
                Name,
                System.Convert.ToString((int)DriverModel, CultureInfo.InvariantCulture),
                System.Convert.ToString(OutputFrequency, CultureInfo.InvariantCulture),
                System.Convert.ToString(Use32Bit, CultureInfo.InvariantCulture),
                System.Convert.ToString(UseSoftwareMixing, CultureInfo.InvariantCulture),
                System.Convert.ToString(UseNonstop, CultureInfo.InvariantCulture),
                System.Convert.ToString(Device, CultureInfo.InvariantCulture),
                System.Convert.ToString(Channel, CultureInfo.InvariantCulture),
                System.Convert.ToString(Exclusive, CultureInfo.InvariantCulture),
                System.Convert.ToString(BufferSize, CultureInfo.InvariantCulture),
                System.Convert.ToString(UpdatePeriod, CultureInfo.InvariantCulture));
        }
        public static OutputDeviceConfig FromStringConfig(string input)
        {
            OutputDeviceConfig output = null;
            // Fewer than eleven fields returns null. A field that fails to convert throws a
            // FormatException to the caller.
            string[] par = input.Split('|');
            if (par.Length >= 11)
            {
                // Going through the constructor applies its device fallback, while freq is stored
                // without the OutputFrequency clamp.
                output = new OutputDeviceConfig(
                    par[0],
                    (DriverModelType)System.Convert.ToInt32(par[1], CultureInfo.InvariantCulture),
                    System.Convert.ToInt32(par[2], CultureInfo.InvariantCulture),
                    System.Convert.ToBoolean(par[3], CultureInfo.InvariantCulture),
                    System.Convert.ToBoolean(par[4], CultureInfo.InvariantCulture),
                    System.Convert.ToBoolean(par[5], CultureInfo.InvariantCulture),
                    System.Convert.ToInt32(par[6], CultureInfo.InvariantCulture),
                    System.Convert.ToInt32(par[7], CultureInfo.InvariantCulture));
                // The last three fields are assigned after construction because the constructor
                // takes no parameters for them.
                if (par.Length >= 9)
                {
                    output.Exclusive = System.Convert.ToBoolean(par[8], CultureInfo.InvariantCulture);
                }
                if (par.Length >= 10)
                {
                    output.BufferSize = System.Convert.ToInt32(par[9], CultureInfo.InvariantCulture);
                }
                if (par.Length >= 11)
                {
                    output.UpdatePeriod = System.Convert.ToInt32(par[10], CultureInfo.InvariantCulture);
                }
            }
            return output;
        }
    }

}
