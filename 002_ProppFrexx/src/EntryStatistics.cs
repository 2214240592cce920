/*
 * Keeps a play count and last-played time for one media entry, plus a static string-keyed table of
 * such records that the static constructor creates and ClearEntryStatistics empties. Every
 * constructor starts from a count of 1 stamped with the current time, then overwrites whichever
 * values are passed in.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Un4seen.Bass.AddOn.Tags;

namespace ProppFrexx
{  
    /// <summary>
    /// Stores play statistics for media entries.
    /// </summary>
    [Serializable]
    public class EntryStatistics
    {
        private int _playCounter;

        private int _plannedCounter;

        private DateTime _lastPlayed;

        /// <summary>
        /// Shared by all instances; EntryStatisticsCount reports its size.
        /// </summary>
        private static Dictionary<string, EntryStatistics> _entryStatistics;

        public EntryStatistics()
        {
            Ek.YJ.TnqDxz();
            _playCounter = 1;
            _lastPlayed = DateTime.Now;
        }

        public EntryStatistics(DateTime playTime)
        {
            Ek.YJ.TnqDxz();
            _playCounter = 1;
            _lastPlayed = DateTime.Now;
            _lastPlayed = playTime;
        }

        /// <summary>
        /// No range check is made, so a zero or negative count is stored as given.
        /// </summary>
        public EntryStatistics(int playCounter, DateTime playTime)
        {
            Ek.YJ.TnqDxz();
            _playCounter = 1;
            _lastPlayed = DateTime.Now;
            _playCounter = playCounter;
            _lastPlayed = playTime;
        }

        public override string ToString()
        {
            // The format string comes from AO.ON.bbQ and receives the play count as argument 0 and
            // the last-played time as argument 1.
            return string.Format(AO.ON.bbQ(242202), _playCounter, _lastPlayed);
        }
        
        public int PlayCounter => _playCounter;

        public long PlayAndPlannedCounter => _playCounter + _plannedCounter;

        public DateTime LastPlayed => _lastPlayed;

        /// <summary>
        /// Stamps the current time and adds one play; at int.MaxValue the count is reset to 0
        /// before the increment, so 2147483647 becomes 1 instead of overflowing to a negative
        /// number.
        /// </summary>
        public void Played()
        {
            _lastPlayed = DateTime.Now;
            if (_playCounter == int.MaxValue)
            {
                _playCounter = 0;
            }
            _playCounter++;
        }

        /// <summary>
        /// Same wrap rule as Played(), but records the given time, which may lie in the past.
        /// </summary>
        public void Played(DateTime playTime)
        {
            _lastPlayed = playTime;
            if (_playCounter == int.MaxValue)
            {
                _playCounter = 0;
            }
            _playCounter++;
        }

        public static int EntryStatisticsCount => _entryStatistics.Count;

        static EntryStatistics()
        {
            Ek.YJ.TnqDxz();
            _entryStatistics = new Dictionary<string, EntryStatistics>();
        }

        public static void ClearEntryStatistics()
        {
            _entryStatistics.Clear();
        }

        public static EntryStatistics GetStatistics(MediaEntry entry, bool withRemote = true)
        {
            return null;
        }

        public static EntryStatistics GetStatistics(string fileName, bool withRemote = true)
        {
            return null;
        }

        public static void UpdateEntryStatistics(MediaEntry entry)
        {
        }

        public static void UpdateEntryStatistics(MediaEntry entry, DateTime playTime)
        {
        }

        public static void UpdateEntryStatistics(string fileName)
        {
        }

        public static void UpdateEntryStatistics(string fileName, DateTime playTime)
        {
        }
        public static void SaveEntryStatistics()
        {
        }
        public static void LoadEntryStatistics()
        {
        }
    }
}
