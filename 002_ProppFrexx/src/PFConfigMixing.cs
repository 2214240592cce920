/*
 * Keeps one MixingConfig per MediaEntryType, read from the profile file given to the constructor.
 * Reload empties and refills the map while holding a lock on it, and MixingConfigs returns that
 * same map object.
 */
using System;
using System.Collections.Generic;

namespace ProppFrexx
{
    public class PFConfigMixing
    {
        private Dictionary<MediaEntryType, MixingConfig> _mixingConfigs;
        public Profile _config;

        public PFConfigMixing(String configFile)
        {
            _mixingConfigs = new Dictionary<MediaEntryType, MixingConfig>();
            // Load configuration information
             _config = new ProfileConfig(configFile);
            Reload();
                    
        }
        public void Reload()
        {

            lock (_mixingConfigs)
            {
                _mixingConfigs.Clear();
                // Enum values are read as ints and cast back, so every defined value is tried.
                foreach (int mediaType in Enum.GetValues(typeof(MediaEntryType)))
                {
                    // A type whose MixingConfig constructor throws is left out of the map.
                    try
                    {
                        MediaEntryType mediaid = (MediaEntryType)mediaType;
                        MixingConfig config = new MixingConfig(_config, mediaid);
                        // Enum members that share a numeric value map to one key, so only the
                        // first of them is added.
                        if (!_mixingConfigs.ContainsKey(mediaid))
                            _mixingConfigs.Add(mediaid, config);
                    }
                    catch (Exception)
                    {
                        // ignore configfiles that do not contain a value for every MediaEntryType.
                    }
                }
            }


        }

        public Dictionary<MediaEntryType, MixingConfig> MixingConfigs
        {
            get
            {
                lock (_mixingConfigs)
                {
                    return _mixingConfigs;
                }
            }
        }
    }
}
