using System;


namespace ProppFrexx
{
    #region FixTimeElement
    /// <summary>
    /// class used for programmable script execution
    /// the Recurrence properties refer to a minute in full hour
    /// </summary>
    public class FixTimeElement : IComparable<FixTimeElement>
    {
        #region private vars
        /// <summary>
        /// Minute and second are only clamped from below, so values above 59 are stored as given.
        /// </summary>
        private int _recurrenceMinute;
        private int _recurrenceSecond;
        private bool _recurrence = true;
        private ProgramStartType _startType;
        /// <summary>
        /// The constructor does not set this, so every new instance starts at 180 until
        /// ApproxDuration is assigned.
        /// </summary>
        private int _duration = 180;
        private int _maxDelay = 60;
        private int _maxRemain = 0;
        /// <summary>
        /// MaxEarly and MaxLate also start at zero, because the constructor does not take them.
        /// </summary>
        private int _maxEarly = 0;
        private int _maxLate = 0;
        private bool _asOverlay = false;
        private bool _skipInitial = false;
        private bool _skipLast = false;
        private bool _asTimeUpdateSync = false;
        /// <summary>
        /// The constructor always replaces this default with a value clamped to -90..0.
        /// </summary>
        private double _attenuation = -20;
        private ScriptLineMode _mode = ScriptLineMode.Random;
        private string _entry = null;
        private MediaEntryType _defaultEntryType = MediaEntryType.Auto;
        private int _count = 1;
        private ScriptLineOptions _options;
        private string _filter;

        private string _onTrackLoaded;
        private string _onTrackPlayed;
        private string _onTrackStopped;
        private EventEntrySoundbed _soundbed = null;
        private ScriptEntryTransition _transition = null;
        private string _title;

        private string _autoSweeperLib;
        private DateTime _lastExecutionDate = DateTime.MinValue;
        #endregion
        #region constructor
        /// <summary>
        /// Negative minute, second, maxDelay and maxRemain become 0, attenuation is clamped to
        /// -90..0 and a count of zero or less becomes 1. ApproxDuration, MaxEarly, MaxLate, the
        /// skip flags and the track hooks keep their field defaults.
        /// </summary>
        public FixTimeElement(int recurrenceMinute, int recurrenceSecond, bool recurrence, ProgramStartType startType, int maxDelay, int maxRemain, bool asOverlay, double attenuation, ScriptLineMode mode, string entry, int count, ScriptLineOptions options, string filter)
        {
            if (recurrenceMinute < 0)
            {
                _recurrenceMinute = 0;
            }
            else
            {
                _recurrenceMinute = recurrenceMinute;
            }

            if (recurrenceSecond < 0)
            {
                _recurrenceSecond = 0;
            }
            else
            {
                _recurrenceSecond = recurrenceSecond;
            }

            _recurrence = recurrence;
            _startType = startType;
            if (maxDelay < 0)
            {
                _maxDelay = 0;
            }
            else
            {
                _maxDelay = maxDelay;
            }

            if (maxRemain < 0)
            {
                _maxRemain = 0;
            }
            else
            {
                _maxRemain = maxRemain;
            }

            if (asOverlay)
            {
                _asOverlay = true;
            }
            else
            {
                _asOverlay = false;
            }
            // For example, 3 is stored as 0, -120 as -90, and -20 is kept.
            if (attenuation > 0)
            {
                _attenuation = 0;
            }
            else if (attenuation < -90)
            {
                _attenuation = -90;
            }
            else
            {
                _attenuation = attenuation;
            }
            _mode = mode;
            _entry = entry;
            // The Count setter applies no minimum, so only values given to the constructor are
            // sure to be at least 1.
            if (count <= 0)
            {
                count = 1;
            }
            _count = count;
            _options = options;
            _filter = filter;
        }
        #endregion
        #region public methods
        public override string ToString()
        {
            // Minute 15, second 0, repeating, Soft start, maxDelay 60, overlay at -20 gives "M:15
            // S:0 Repeat - Soft60 (OV--20.0dB)". Without overlay the tail reads "(MBdB)". Other
            // start types leave out the delay, and the decimal separator follows the current
            // culture.
            return string.Format("M:{0} S:{1} {2} - {3}{4} ({5}dB)", _recurrenceMinute, _recurrenceSecond, _recurrence ? "Repeat" : string.Empty, _startType, _startType == ProgramStartType.Soft ? _maxDelay.ToString() : string.Empty, this._asOverlay ? "OV-" + this._attenuation.ToString("0.0") : "MB");
        }
        #endregion
        #region public properties
        public int RecurrenceMinute
        {
            get
            {
                return _recurrenceMinute;
            }
            set
            {
                if (value < 0)
                {
                    _recurrenceMinute = 0;
                }
                else
                {
                    _recurrenceMinute = value;
                }
            }
        }
        public int RecurrenceSecond
        {
            get
            {
                return _recurrenceSecond;
            }
            set
            {
                if (value < 0)
                {
                    _recurrenceSecond = 0;
                }
                else
                {
                    _recurrenceSecond = value;
                }
            }
        }
        public bool Recurrence
        {
            get
            {
                return _recurrence;
            }
            set
            {
                _recurrence = value;
            }
        }
        public ProgramStartType StartType
        {
            get
            {
                return _startType;
            }
            set
            {
                _startType = value;
            }
        }
        /// <summary>
        /// Negative values become 0. The default is 180.
        /// </summary>
        public int ApproxDuration
        {
            get
            {
                return _duration;
            }
            set
            {
                if (value >= 0)
                {
                    _duration = value;
                }
                else
                {
                    _duration = 0;
                }
            }
        }
        public int MaxDelay
        {
            get
            {
                return _maxDelay;
            }
            set
            {
                if (value < 0)
                {
                    _maxDelay = 0;
                }
                else
                {
                    _maxDelay = value;
                }
            }
        }
        public int MaxRemain
        {
            get
            {
                return _maxRemain;
            }
            set
            {
                if (value < 0)
                {
                    _maxRemain = 0;
                }
                else
                {
                    _maxRemain = value;
                }
            }
        }
        public int MaxEarly
        {
            get
            {
                return _maxEarly;
            }
            set
            {
                if (value < 0)
                {
                    _maxEarly = 0;
                }
                else
                {
                    _maxEarly = value;
                }
            }
        }

        public int MaxLate
        {
            get
            {
                return _maxLate;
            }
            set
            {
                if (value < 0)
                {
                    _maxLate = 0;
                }
                else
                {
                    _maxLate = value;
                }
            }
        }

        public bool AsOverlay
        {
            get
            {
                return _asOverlay;
            }
            set
            {
                _asOverlay = value;
            }
        }
        public bool SkipInitial
        {
            get
            {
                return _skipInitial;
            }
            set
            {
                _skipInitial = value;
            }
        }

        public bool SkipLast
        {
            get
            {
                return _skipLast;
            }
            set
            {
                _skipLast = value;
            }
        }
        public bool AsTimeUpdateSync
        {
            get
            {
                return _asTimeUpdateSync;
            }
            set
            {
                // The StartType in effect when this is assigned decides the result, so set
                // StartType first. Changing StartType to EndsAt later does not clear a flag that
                // is already true.
                if (this._startType != ProgramStartType.EndsAt)
                {
                    _asTimeUpdateSync = value;
                }
                else
                {
                    _asTimeUpdateSync = false;
                }
            }
        }

        public double Attenuation
        {
            get
            {
                return _attenuation;
            }
            set
            {
                // Uses the same -90..0 clamp as the constructor.
                if (value > 0)
                {
                    _attenuation = 0;
                }
                else if (value < -90)
                {
                    _attenuation = -90;
                }
                else
                {
                    _attenuation = value;
                }
            }
        }
        public ScriptLineMode Mode
        {
            get
            {
                return _mode;
            }
            set
            {
                _mode = value;
            }
        }
        public string Entry
        {
            get
            {
                return _entry;
            }
            set
            {
                _entry = value;
            }
        }
        public MediaEntryType DefaultEntryType
        {
            get
            {
                return _defaultEntryType;
            }
            set
            {
                _defaultEntryType = value;
            }
        }
        public int Count
        {
            get
            {
                return _count;
            }
            set
            {
                // Stored as given, including zero or negative values.
                _count = value;
            }
        }
        public ScriptLineOptions Options
        {
            get
            {
                return _options;
            }
            set
            {
                _options = value;
            }
        }
        public string Filter
        {
            get
            {
                return this._filter;
            }
            set
            {
                _filter = value;
            }
        }

        public string OnTrackLoaded
        {
            get
            {
                return _onTrackLoaded;
            }
            set
            {
                _onTrackLoaded = value;
            }
        }
        public string OnTrackPlayed
        {
            get
            {
                return _onTrackPlayed;
            }
            set
            {
                _onTrackPlayed = value;
            }
        }
        public string OnTrackStopped
        {
            get
            {
                return _onTrackStopped;
            }
            set
            {
                _onTrackStopped = value;
            }
        }
        public EventEntrySoundbed Soundbed
        {
            get
            {
                return _soundbed;
            }
            set
            {
                _soundbed = value;
            }
        }

        public ScriptEntryTransition Transition
        {
            get
            {
                return _transition;
            }
            set
            {
                _transition = value;
            }
        }

        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
            }
        }

        public string AutoSweeperLib
        {
            get
            {
                return _autoSweeperLib;
            }
            set
            {
                _autoSweeperLib = value;
            }
        }
        public DateTime LastExecutionDate
        {
            get
            {
                return _lastExecutionDate;
            }
            set
            {
                _lastExecutionDate = value;
            }
        }
        #endregion

        /// <summary>
        /// Orders by minute, then by second. All other fields are ignored, so different elements at
        /// the same time compare as equal, and List.Sort may then place them in any order. A null
        /// other throws NullReferenceException.
        /// </summary>
        public int CompareTo(FixTimeElement other)
        {
            if (this._recurrenceMinute < other._recurrenceMinute)
            {
                return -1;
            }
            else if (this._recurrenceMinute > other._recurrenceMinute)
            {
                return 1;
            }
            else
            {
                if (this._recurrenceSecond < other._recurrenceSecond)
                {
                    return -1;
                }
                else if (this._recurrenceSecond > other._recurrenceSecond)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
        }
    }

    #endregion

    /// <summary>
    /// Attenuation here is stored without the -90..0 clamp that FixTimeElement applies.
    /// </summary>
    [Serializable()]
    public class ScriptEntryTransition
    {
        public TrackInsertTransition TransitionMode;
        public double Attenuation;
        public ScriptEntryTransition(TrackInsertTransition transitionMode, double attenuation)
        {
            TransitionMode = transitionMode;
            Attenuation = attenuation;
        }
    }
}
