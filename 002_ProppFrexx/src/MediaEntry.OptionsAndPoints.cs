/*
 * Exposes a media entry's tag-backed values, its timing markers, its option flags and its editable
 * curves. Tag values go to the attached tag object when there is one, and otherwise to local
 * fields. The default cue markers live in eight fields, while other named cue points sit in a
 * dictionary that is null when empty. Hot-start and loop lists are padded on write, trimmed on
 * clear, and set to null when empty. The volume curve has a normal list and a hook list, chosen
 * either by UseHookCuePoints or by an explicit flag. All curve access locks on the normal list
 * object.
 */
namespace ProppFrexx
{
	using System;
	using System.IO;
	using System.Globalization;
	using System.Collections.Generic;

	using Un4seen.Bass;
	using Un4seen.Bass.AddOn.Tags;


	#region MediaEntry and Types
	public partial class MediaEntry : IComparable, IEquatable<MediaEntry>
	{
		#region properties: General
		/// <summary>
		/// Reads and writes the tag object's value when tags exist, and the local field otherwise.
		/// A null value is stored as an empty string. A value equal to the current one is not
		/// written again.
		/// </summary>
		public string ISRC
		{
			get { return _tags == null ? _isrc : _tags.isrc; }
			set
			{
				if (value == null)
				{
					if (_tags == null)
						_isrc = string.Empty;
					else
						_tags.isrc = string.Empty;
				}
				else if (!value.Equals(this.ISRC))
				{
					if (_tags == null)
						_isrc = value;
					else
						_tags.isrc = value;
				}
			}
		}


		/// <summary>
		/// The setter copies the value into the tag object as text with one decimal in invariant
		/// culture, for example 128 becomes "128.0". Any value below 1, including the -1 "unknown"
		/// marker, clears the tag's bpm text instead.
		/// </summary>
		public float BPM
		{
			get { return _bpm; }
			set
			{
				_bpm = value;
				if (TAGs != null)
					TAGs.bpm = _bpm < 1.0f ? string.Empty : _bpm.ToString("0.0", CultureInfo.InvariantCulture);
			}
		}


		public float Tempo
		{
			get { return _tempo; }
			set { _tempo = value; }
		}


		public float Gain
		{
			get { return _gain; }
			set { _gain = value; }
		}


		/// <summary>
		/// Stored in the tags as decibels but exposed as a linear level, using 10^(dB/20). For
		/// example, -6.02 dB reads as about 0.5. A missing tag object or a gain below -60 dB reads
		/// as -1.
		/// </summary>
		public float ReplayGain
		{
			get 
			{ 
				return TAGs == null || TAGs.replaygain_track_gain < -60.0f ? -1.0f : (float)Un4seen.Bass.Utils.DBToLevel(TAGs.replaygain_track_gain, 1d);
			}
			set
			{
				if (TAGs != null)
				{
					// A level of zero or less, or one whose dB value falls outside ±60, is stored
					// as the -100 dB marker, and the getter then reports -1. For example, a level
					// of 2 gives about +6.02 dB and is kept.
					if (value > 0)
					{
						float db = (float)Un4seen.Bass.Utils.LevelToDB(value, 1d);
						if (db >= -60.0f && db <= 60.0f)
						{
							TAGs.replaygain_track_gain = db;
							// Raises the shared ReplayGainMaximum setting whenever a stored level
							// exceeds it. Any failure while reaching the settings is swallowed, so
							// the tag value still stays written.
							try
							{
								if (value > NativeManager.Instance.Settings.ReplayGainMaximum)
									NativeManager.Instance.Settings.ReplayGainMaximum = value;
							}
							catch { }
						}
						else
							TAGs.replaygain_track_gain = -100f;
					}
					else
						TAGs.replaygain_track_gain = -100f;
				}
			}
		}


		/// <summary>
		/// Only peaks strictly between 0 and 2 are kept. Anything else is stored and reported as
		/// -1.
		/// </summary>
		public float ReplayGainPeak
		{
			get { return TAGs == null || TAGs.replaygain_track_peak <= 0 || TAGs.replaygain_track_peak >= 2.0f ? -1.0f : TAGs.replaygain_track_peak; }
			set
			{
				if (TAGs != null)
				{
					if (value > 0 && value < 2.0f)
						TAGs.replaygain_track_peak = value;
					else
						TAGs.replaygain_track_peak = -1.0f;
				}
			}
		}


		public char TrackStartIndicator
		{
			get { return _trackStartIndicator; }
			set { _trackStartIndicator = value; }
		}


		public char TrackEndIndicator
		{
			get { return _trackEndIndicator; }
			set { _trackEndIndicator = value; }
		}


		public byte TempoStart
		{
			get { return _tempoStart; }
			set { _tempoStart = value; }
		}


		public byte TempoEnd
		{
			get { return _tempoEnd; }
			set { _tempoEnd = value; }
		}


		public string DurationAsString
		{
			get
			{ 
				// Checks the sign of Duration but formats EffectiveDuration. A negative Duration
				// yields the placeholder text.
				return Duration >= TimeSpan.Zero ? PlayerHelper.Duration2String(EffectiveDuration) : "--:--";
			}
		}


		public string PlaytimeAsString
		{
			get
			{
				return Duration >= TimeSpan.Zero ? PlayerHelper.Duration2String(EffectivePlaytime) : "--:--";
			}
		}
		#endregion


		#region derived properties
		/// <summary>
		/// Ramp position measured from cue-in, where -1 means unset. For example, ramp 20 and
		/// cue-in 5 give 15. An unset ramp gives 0, and an unset cue-in counts as 0.
		/// </summary>
		public double RampTime
		{
			get
			{
				return _ramp != -1 ? _ramp - (_cuein == -1 ? 0 : _cuein) : 0;
			}
		}


		public double Ramp2Time
		{
			get
			{
				// Falls back to RampTime when the second ramp is unset.
				return _ramp2 != -1 ? _ramp2 - (_cuein == -1 ? 0 : _cuein) : RampTime;
			}
		}


		public string RamptimeAsString
		{
			get
			{
				if (_ramp != -1)
				{
					string retVal = string.Empty;

					// With both ramps set, shows both offsets from cue-in joined by " > ", for
					// example "0:15 > 0:25" for ramps 20 and 30 with cue-in 5.
					if (_ramp2 != -1)
						retVal = PlayerHelper.Duration2String(_ramp - (_cuein == -1 ? 0 : _cuein)) + " > " + PlayerHelper.Duration2String(_ramp2 - (_cuein == -1 ? 0 : _cuein));
					else
						retVal = PlayerHelper.Duration2String(_ramp - (_cuein == -1 ? 0 : _cuein));

					return retVal;
				}

				return "--:--";
			}
		}


		public double OutroTime
		{
			get
			{ 
				// Double.MaxValue marks an unset outro or cue-out. An unset cue-out is replaced by
				// the full duration. For example, duration 200 s with outro 185 gives 15, and an
				// unset outro gives 0.
				return _outro == Double.MaxValue ? 0 : (_cueout == Double.MaxValue ? Duration.TotalSeconds : _cueout) - _outro;
			}
		}


		public string OutrotimeAsString
		{
			get
			{
				if (_outro != Double.MaxValue)
				{
					string retVal = string.Empty;

					// When a next marker is set, shows outro-to-next and outro-to-end joined by "
					// > ".
					if (_next != Double.MaxValue)
						retVal = PlayerHelper.Duration2String(_next - _outro) + " > " + PlayerHelper.Duration2String((_cueout == Double.MaxValue ? Duration.TotalSeconds : _cueout) - _outro);
					else
						retVal = PlayerHelper.Duration2String((_cueout == Double.MaxValue ? Duration.TotalSeconds : _cueout) - _outro);

					return retVal;
				}

				return "--:--";
			}
		}
		#endregion


		#region properties: Type handling
		public bool IsAudioFile
		{
			get
			{
				// Entry types are grouped by numeric range. Values below 100 count as audio, and
				// values from 100 to 199 count as embedded types.
				return (int)EntryType < 100;
			}
		}


		public bool IsURL
		{
			get
			{
				return _isURL == 1;
			}
		}


		public bool IsDownload
		{
			get
			{
				return _isDownload == 1;
			}
		}


		public bool IsEmbeddedType
		{
			get
			{
				return (int)EntryType >= 100 && (int)EntryType < 200;
			}
		}


		public bool IsEmbeddedPlaylist
		{
			get
			{
				return EntryType == MediaEntryType.EmbeddedPlaylist;
			}
		}


		public bool IsEmbeddedContainer
		{
			get
			{
				return EntryType == MediaEntryType.EmbeddedContainer;
			}
		}


		/// <summary>
		/// Any container with a non-empty file name counts as a script container. The overlay,
		/// advert, news and line-in checks below narrow this further by a fixed file-name prefix.
		/// </summary>
		public bool IsEmbeddedScriptContainer
		{
			get
			{
				return EntryType == MediaEntryType.EmbeddedContainer && !string.IsNullOrEmpty(Filename);
			}
		}


		public bool IsEmbeddedOverlayContainer
		{
			get
			{
				return EntryType == MediaEntryType.EmbeddedContainer && !string.IsNullOrEmpty(Filename) && Filename.StartsWith("Stationary:Overlay:");
			}
		}


		public bool IsEmbeddedAdvertContainer
		{
			get
			{
				return EntryType == MediaEntryType.EmbeddedContainer && !string.IsNullOrEmpty(Filename) && Filename.StartsWith("Commercial:Sponsored:0:");
			}
		}


		public bool IsEmbeddedNewsContainer
		{
			get
			{
				return EntryType == MediaEntryType.EmbeddedContainer && !string.IsNullOrEmpty(Filename) && Filename.StartsWith("Stationary:News:0");
			}
		}


		public bool IsEmbeddedLineInContainer
		{
			get
			{
				return EntryType == MediaEntryType.EmbeddedContainer && !string.IsNullOrEmpty(Filename) && Filename.StartsWith("Stationary:Line In:0");
			}
		}
		#endregion


		#region scriptable options
		public MediaEntryOptions Options
		{
			get { return _options; }
			set { _options = value; }
		}


		public bool IsSpecialElement
		{
			get { return _specialElement != null; }
		}


		public SpecialElementType SpecialElement
		{
			get { return _specialElement; }
			set { _specialElement = value; }
		}


		/// <summary>
		/// Needs IsSpecialElement to be true, because _specialElement is dereferenced without a
		/// check.
		/// </summary>
		public DateTime SpecialElementEffectiveStartDateTime
		{
			get
			{
				// For an element that must end at StartDateTime, the start is moved back by the
				// effective playtime when tags exist. Otherwise it is moved back by the element's
				// approximate duration in seconds.
				if (_specialElement.StartType == ProgramStartType.EndsAt)
				{
					if (TAGs != null)
						return _specialElement.StartDateTime.Subtract(this.EffectivePlaytime);
					return _specialElement.StartDateTime.Subtract(TimeSpan.FromSeconds(_specialElement.ApproxDuration));
				}
				return _specialElement.StartDateTime;
			}
		}


		public bool ShouldSuppressGlobalLogging
		{
			get { return (_options & MediaEntryOptions.SuppressGlobalLogging) != 0; }
		}


		public bool ShouldSuppressPlaylistLogging
		{
			get { return (_options & MediaEntryOptions.SuppressPlaylistLogging) != 0; }
		}


		public bool ShouldSuppressBacktiming
		{
			get { return (_options & MediaEntryOptions.SuppressBacktiming) != 0; }
		}


		public bool ShouldSkipDuringAutoPlay
		{
			get { return (_options & MediaEntryOptions.SkipDuringAutoPlay) != 0; }
		}


		public bool ShouldSuppressACPD
		{
			get { return (_options & MediaEntryOptions.SuppressACPD) != 0; }
		}


		public bool ShouldClearAllCuePoints
		{
			get { return (_options & MediaEntryOptions.ClearAllCuePoints) != 0; }
		}


		public bool ShouldClearAllEventEntries
		{
			get { return (_options & MediaEntryOptions.ClearAllEventEntries) != 0; }
		}


		public bool ShouldClearAllVolumePoints
		{
			get { return (_options & MediaEntryOptions.ClearAllVolumePoints) != 0; }
		}


		/// <summary>
		/// True when the entry's own flag is set, or when the mixing config for this entry type has
		/// ForceRecalc set. Without a player or a config for the type, only the entry flag counts.
		/// </summary>
		public bool ShouldRecalcACDP
		{
			get 
			{ 
				if ((_options & MediaEntryOptions.RecalcACDP) != 0)
					return true;

				MixingConfig m;
				if (NativeManager.Instance.Player != null)
				{
					m = NativeManager.Instance.Player.MixingConfigs[EntryType];
					if (m != null)
					{
						if ((m.MIXING_ACPDOptions & ACPDMixingOption.ForceRecalc) == ACPDMixingOption.ForceRecalc)
							return true;
					}
				}

				return false; 
			}
		}


		/// <summary>
		/// One of the few flags here with a setter. It sets or clears just its own bit and leaves
		/// the other option bits untouched.
		/// </summary>
		public bool ShouldKeepStreamLoading
		{
			get { return (_options & MediaEntryOptions.KeepStreamLoading) != 0; }
			set
			{
				if (value)
					_options |= MediaEntryOptions.KeepStreamLoading;
				else
					_options &= ~MediaEntryOptions.KeepStreamLoading;
			}
		}


		public bool ShouldKeepStreamAlive
		{
			get { return (_options & MediaEntryOptions.KeepStreamAlive) != 0; }
		}


		public bool ShouldLoopEntry
		{
			get { return (_options & MediaEntryOptions.LoopEntry) != 0; }
		}


		public bool ShouldStopAtEnd
		{
			get { return (_options & MediaEntryOptions.StopAtEnd) != 0; }
		}


		public bool ShouldSuppressFading
		{
			get { return (_options & MediaEntryOptions.SuppressFading) != 0; }
		}


		public bool ShouldSuppressOverlay
		{
			get { return (_options & MediaEntryOptions.SuppressOverlay) != 0; }
		}


		public bool ShouldSuppressFTE
		{
			get { return (_options & MediaEntryOptions.SuppressFTE) != 0; }
		}


		public bool UseHookCuePoints
		{
			get { return (_options & MediaEntryOptions.UseHookCuePoints) != 0; }
			set
			{
				if (value)
					_options |= MediaEntryOptions.UseHookCuePoints;
				else
					_options &= ~MediaEntryOptions.UseHookCuePoints;
			}
		}


		public bool ShouldSuppressTrackInsertTransition
		{
			get { return (_options & MediaEntryOptions.SuppressTrackInsertTransition) != 0; }
		}


		public bool ShouldAutoPlayNext
		{
			get { return (_options & MediaEntryOptions.AutoPlayNext) != 0; }
		}


		public bool ShouldStopAutoPlay
		{
			get { return (_options & MediaEntryOptions.StopAutoPlay) != 0; }
		}


		public bool ShouldStartAutoPlay
		{
			get { return (_options & MediaEntryOptions.StartAutoPlay) != 0; }
		}


		public bool ShouldSuppressSongTitleUpdate
		{
			get { return (_options & MediaEntryOptions.SuppressSongTitleUpdate) != 0; }
		}


		public bool ShouldForceTAGReReading
		{
			get { return (_options & MediaEntryOptions.ForceTAGReReading) != 0; }
		}


		/// <summary>
		/// Uses an empty Rating as the sign that no tags were read, even when a tag object exists.
		/// </summary>
		public bool IsEmptyTAGs
		{
			get 
			{
				return TAGs == null || string.IsNullOrEmpty(Rating);
			}
		}
		#endregion


		#region custom fields
		public Dictionary<string, string> OtherFields
		{
			get { return _otherFields; }
		}


		/// <summary>
		/// Returns null for an absent key, so callers cannot tell an absent key from a key stored
		/// with a null value.
		/// </summary>
		public string OtherFieldGet(string key)
		{
			string val;
			if (_otherFields.TryGetValue(key, out val))
				return val;
			return null;
		}


		public void OtherFieldSet(string key, string val)
		{
			_otherFields[key] = val;
		}
		#endregion


		#region methods
		/// <summary>
		/// Builds an upper-case identifier from the track name, or from the file name when the
		/// track name is empty.
		/// </summary>
		public string GetEntryID()
		{
			try
			{
				if (string.IsNullOrEmpty(this.Trackname))
					return Path.GetFileName(Filename).ToUpper();
				else
					return Trackname.ToUpper();
			}
			catch
			{
				// Reached when the lookup above throws, for example when ToUpper is called on a
				// null file name. The identifier then becomes "ARTIST - TITLE".
				return string.Format("{0}" + " - " + "{1}", Artist, Title).ToUpper();
			}
		}


		/// <summary>
		/// With tagsOnly set, only the tag-derived values and custom fields are cleared. Cue,
		/// volume, loop, hot-start, option, tempo and indicator state are then kept.
		/// </summary>
		internal void ResetAll(bool tagsOnly)
		{
			if (!tagsOnly)
			{
				// Passing a null point resets the eight default cue fields to their unset markers,
				// and "HOOK" removes the hook cue. Setting _cuePoints to null afterwards drops
				// every remaining named cue point.
				this.SetCuePoint(string.Empty, null);
				this.SetCuePoint("HOOK", null);

				this.ClearAllVolumePoints(false);
				this.ClearAllVolumePoints(true);
				this.ClearAllEventEntries(false);

				this.ClearAllLoopPoints();
				this.ClearAllHotStartPositions();

				this._cuePoints = null;

				this.ModeratorText = string.Empty;
				this._options = MediaEntryOptions.None;

				this._bpm = -1f;
				this._tempo = 0;
				this._gain = 1;

				this._trackEndIndicator = ' ';
				this._trackStartIndicator = ' ';
				this.TempoStart = 0;
				this.TempoEnd = 0;
			}

			// TAGs is set to null before the property resets. Because of this, setters such as
			// ISRC and BPM write only their local fields and not a tag object.
			this.TAGs = null;

			this.Album = null;
			this.Artist = null;
			this.Title = null;
			this.BPM = -1;
			this.Genre = null;
			this.Grouping = null;
			this.ISRC = null;
			this.Mood = null;
			this.Rating = null;
			this.Year = null;

			// Any exception from clearing the custom fields is swallowed so the reset completes.
			try
			{
				this.OtherFields.Clear();
			}
			catch
			{
			}
		}
		#endregion


		#region Static Members
		/// <summary>
		/// Matches the lower-cased extension against the static playlist extension table. Names
		/// without an extension, and any exception from path parsing, give false.
		/// </summary>
		public static bool IsSupportedPlaylistFile(string fileName)
		{
			try
			{
				string ext = Path.GetExtension(fileName);
				if (string.IsNullOrEmpty(ext))
					return false;
				else
				{
					return MediaEntry._plsExts.ContainsKey(ext.ToLower());
				}
			}
			catch {}

			return false;
		}


		public static bool IsSupportedAudioFile(string fileName)
		{
			try
			{
				string ext = Path.GetExtension(fileName);
				if (string.IsNullOrEmpty(ext))
					return false;
				else
				{
					return MediaEntry._audioExts.ContainsKey(ext.ToLower());
				}
			}
			catch {}

			return false;
		}
		#endregion


		#region virtual members
		/// <summary>
		/// Passes the flat flag to the copy constructor, which decides how deep the copy goes.
		/// </summary>
		public virtual MediaEntry Clone(bool flat)
		{
			return new MediaEntry(this, flat);
		}
		#endregion


		#region hotstart
		/// <summary>
		/// Returns -1 for slots that were never set or lie beyond the list. The same value marks a
		/// cleared slot.
		/// </summary>
		public double GetHotStartPosition(int idx)
		{
			if (_hotstartPositions == null || _hotstartPositions.Count <= idx)
				return -1;
			return _hotstartPositions[idx];
		}


		/// <summary>
		/// Pads missing slots with -1 before writing. For example, setting slot 3 to 12.5 on an
		/// empty entry gives [-1, -1, -1, 12.5].
		/// </summary>
		public void SetHotStartPosition(int idx, double position)
		{
			if (_hotstartPositions == null)
				_hotstartPositions = new List<double>();

			if (_hotstartPositions.Count <= idx)
				for (int i = _hotstartPositions.Count; i <= idx; i++)
					_hotstartPositions.Add(-1);

			_hotstartPositions[idx] = position;

			// Writing -1 trims trailing -1 slots. In the example above, clearing slot 3 empties
			// the list, and it becomes null, so HotStartPositionCount reports 0.
			if (position == -1)
			{
				while (_hotstartPositions.Count > 0 && _hotstartPositions[_hotstartPositions.Count - 1] == -1)
					_hotstartPositions.RemoveAt(_hotstartPositions.Count - 1);

				if (_hotstartPositions.Count == 0)
					_hotstartPositions = null;
			}
		}


		public int HotStartPositionCount
		{
			get
			{
				if (_hotstartPositions == null)
					return 0;
				return _hotstartPositions.Count;
			}
		}


		internal void ClearAllHotStartPositions()
		{
			_hotstartPositions = null;
		}
		#endregion


		#region loop
		public LoopPoint GetLoopPoint(int idx)
		{
			if (_loopPoints == null || _loopPoints.Count <= idx)
				return null;
			return _loopPoints[idx];
		}


		/// <summary>
		/// A null point is ignored rather than clearing the slot. To clear a slot, pass a point
		/// whose LoopStart is 0.
		/// </summary>
		public void SetLoopPoint(int idx, LoopPoint point)
		{
			if (point == null)
				return;

			if (_loopPoints == null)
				_loopPoints = new List<LoopPoint>();

			// Pads the list with default LoopPoint objects up to the requested index.
			if (_loopPoints.Count <= idx)
				for (int i = _loopPoints.Count; i <= idx; i++)
					_loopPoints.Add(new LoopPoint());

			_loopPoints[idx] = point;

			// A LoopStart of 0 marks a slot as empty. Trailing empty slots are removed, and an
			// all-empty list becomes null.
			if (point.LoopStart == 0)
			{
				while (_loopPoints.Count > 0 && _loopPoints[_loopPoints.Count - 1].LoopStart == 0)
					_loopPoints.RemoveAt(_loopPoints.Count - 1);

				if (_loopPoints.Count == 0)
					_loopPoints = null;
			}
		}


		public int LoopPointCount
		{
			get
			{
				if (_loopPoints == null)
					return 0;
				return _loopPoints.Count;
			}
		}


		internal void ClearAllLoopPoints()
		{
			_loopPoints = null;
		}
		#endregion


		#region cuepoints
		/// <summary>
		/// The empty name builds a new CuePoint from the default cue fields, so changing it does
		/// not affect the entry. A named lookup returns the stored object itself, or null if
		/// absent.
		/// </summary>
		public CuePoint GetCuePoint(string name)
		{
			if (name == string.Empty)
				return new CuePoint(this._cuein, this._fulllevel, this._ramp, this._ramp2, this._outro, this._fadeout, this._next, this._cueout);

			if (_cuePoints == null || !_cuePoints.ContainsKey(name))
				return null;

			return _cuePoints[name];
		}


		/// <summary>
		/// sets a certain cue point
		/// </summary>
		/// <param name="name">name of the cue point</param>
		/// <param name="point">cue point object which defines the time positions for cue in, cue out, etc.; 
		///						if null is given, the cue point will be deleted</param>
		public void SetCuePoint(string name, CuePoint point)
		{
			// The empty name writes the default markers through their property setters instead of
			// storing the object.
			if (name == string.Empty)
			{
				if (point != null)
				{
					this.CueIn = point.CueIn;
					this.FullLevel = point.FullLevel;
					this.Ramp = point.Ramp;
					this.Ramp2 = point.Ramp2;
					this.Outro = point.Outro;
					this.FadeOut = point.FadeOut;
					this.Next = point.Next;
					this.CueOut = point.CueOut;
				}
				else
				{
					// Unset markers use -1 for the start-side positions and Double.MaxValue for
					// the end-side ones. The derived times above rely on these markers.
					this.CueIn = -1;
					this.FullLevel = -1;
					this.Ramp = -1;
					this.Ramp2 = -1;
					this.Outro = Double.MaxValue;
					this.FadeOut = Double.MaxValue;
					this.Next = Double.MaxValue;
					this.CueOut = Double.MaxValue;
				}
			}
			else if (name != null)
			{
				// A null name is ignored. A null point removes the named entry, and the dictionary
				// becomes null once empty, which is what CuePoints then returns.
				if (point == null)
				{
					if (_cuePoints != null)
					{
						_cuePoints.Remove(name);
						if (_cuePoints.Count == 0)
							_cuePoints = null;
					}
				}
				else
				{
					if (_cuePoints == null)
						_cuePoints = new Dictionary<string, CuePoint>();

					_cuePoints[name] = point;
				}
			}
		}


		public Dictionary<string, CuePoint> CuePoints
		{
			get { return _cuePoints; }
		}
		#endregion


		#region volume curve
		/// <summary>
		/// Returns copies of the points made under the lock, so callers can change the result
		/// freely. A missing hook list yields an empty list.
		/// </summary>
		public List<VolumePoint> GetCurrentVolumePoints(bool hook)
		{
			lock (_volumePoints)
			{
				if (hook)
				{
					List<VolumePoint> pts = new List<VolumePoint>(_volumePointsHook == null ? 0 : _volumePointsHook.Count);
					if (_volumePointsHook != null)
						foreach (VolumePoint p in _volumePointsHook)
							pts.Add(p.Clone());

					return pts;
				}
				else
				{
					List<VolumePoint> pts = new List<VolumePoint>(_volumePoints.Count);
					foreach (VolumePoint p in _volumePoints)
						pts.Add(p.Clone());

					return pts;
				}
			}
		}


		public void SetCurrentVolumePoints(List<VolumePoint> volumePoints, bool hook)
		{
			// The curve is cleared first, so rejected or empty input leaves the selected curve
			// empty.
			ClearAllVolumePoints(hook);

			if (volumePoints != null && volumePoints.Count > 0)
			{
				// Input that only reproduces the fade shape implied by the cue points is not
				// stored. Points are copied in the given order, and the binary searches below
				// assume that order is ascending by position.
				if (!CheckVolumePoints(volumePoints, hook))
					return;

				if (hook && _volumePointsHook == null)
					_volumePointsHook = new List<VolumePoint>();

				foreach (VolumePoint p in volumePoints)
				{
					if (hook)
						_volumePointsHook.Add(new VolumePoint(p.Position, p.Level));
					else
						_volumePoints.Add(new VolumePoint(p.Position, p.Level));
				}
			}
		}


		/// <summary>
		/// Returns false when the points match one of the fixed default shapes for the relevant cue
		/// point. Positions are compared after rounding to 4 decimals, and an unset cue-out stands
		/// for the full duration.
		/// </summary>
		private bool CheckVolumePoints(List<VolumePoint> volumePoints, bool hook)
		{
			bool check = true;

			try
			{
				// When the hook curve is checked and no "HOOK" cue exists, cue is null and the
				// input is accepted. Any exception during the comparison also leaves the result
				// true.
				CuePoint cue = GetCuePoint(hook ? "HOOK" : string.Empty);
				if (cue != null)
				{
					switch (volumePoints.Count)
					{
						case 6:
							// Two six-point shapes are recognised. Both start at 0 and end at
							// cue-out. One places points at cue-in, full level and a doubled
							// fade-out, and the other places points at a doubled cue-in, full
							// level and fade-out.
							if (((volumePoints[0].Position == 0 && Math.Round(volumePoints[3].Position, 4) == Math.Round(cue.FadeOut, 4) && Math.Round(volumePoints[4].Position, 4) == Math.Round(cue.FadeOut, 4) && Math.Round(volumePoints[1].Position, 4) == Math.Round(cue.CueIn, 4) && Math.Round(volumePoints[2].Position, 4) == Math.Round(cue.FullLevel, 4) && Math.Round(volumePoints[5].Position, 4) == Math.Round(cue.CueOut == Double.MaxValue ? Duration.TotalSeconds : cue.CueOut, 4))) ||
								((volumePoints[0].Position == 0 && Math.Round(volumePoints[1].Position, 4) == Math.Round(cue.CueIn, 4) && Math.Round(volumePoints[2].Position, 4) == Math.Round(cue.CueIn, 4) && Math.Round(volumePoints[3].Position, 4) == Math.Round(cue.FullLevel, 4) && Math.Round(volumePoints[4].Position, 4) == Math.Round(cue.FadeOut, 4) && Math.Round(volumePoints[5].Position, 4) == Math.Round(cue.CueOut == Double.MaxValue ? Duration.TotalSeconds : cue.CueOut, 4)))
								)
								check = false;
							break;

						case 5:
							if ((volumePoints[0].Position == 0 && Math.Round(volumePoints[1].Position, 4) == Math.Round(cue.CueIn, 4) && Math.Round(volumePoints[2].Position, 4) == Math.Round(cue.FullLevel, 4) && Math.Round(volumePoints[3].Position, 4) == Math.Round(cue.FadeOut, 4) && Math.Round(volumePoints[4].Position, 4) == Math.Round(cue.CueOut == Double.MaxValue ? Duration.TotalSeconds : cue.CueOut, 4)))
								check = false;
							break;

						case 4:
							if (((Math.Round(volumePoints[0].Position, 4) == Math.Round(cue.CueIn, 4) && Math.Round(volumePoints[1].Position, 4) == Math.Round(cue.FullLevel, 4) && Math.Round(volumePoints[2].Position, 4) == Math.Round(cue.FadeOut, 4) && Math.Round(volumePoints[3].Position, 4) == Math.Round(cue.CueOut == Double.MaxValue ? Duration.TotalSeconds : cue.CueOut, 4))) ||
								((Math.Round(volumePoints[1].Position, 4) == Math.Round(cue.FadeOut, 4) && Math.Round(volumePoints[2].Position, 4) == Math.Round(cue.FadeOut, 4) && Math.Round(volumePoints[0].Position, 4) == Math.Round(cue.CueIn, 4) && Math.Round(volumePoints[3].Position, 4) == Math.Round(cue.CueOut == Double.MaxValue ? Duration.TotalSeconds : cue.CueOut, 4)))
								)
								check = false;
							break;

						case 3:
							if (((volumePoints[0].Position == 0 && Math.Round(volumePoints[1].Position, 4) == Math.Round(cue.CueIn, 4) && Math.Round(volumePoints[2].Position, 4) == Math.Round(cue.FullLevel, 4)) ||
								(Math.Round(volumePoints[0].Position, 4) == Math.Round(cue.CueIn, 4) && Math.Round(volumePoints[1].Position, 4) == Math.Round(cue.FadeOut, 4) && Math.Round(volumePoints[2].Position, 4) == Math.Round(cue.CueOut == Double.MaxValue ? Duration.TotalSeconds : cue.CueOut, 4)))
								)
								check = false;
							break;

						case 2:
							// Two points are rejected when they run from fade-out to cue-out, or
							// when both sit at full level 1, whatever their positions.
							if (((Math.Round(volumePoints[0].Position, 4) == Math.Round(cue.FadeOut, 4) && Math.Round(volumePoints[1].Position, 4) == Math.Round(cue.CueOut == Double.MaxValue ? Duration.TotalSeconds : cue.CueOut, 4)) ||
								(volumePoints[0].Level == 1 && volumePoints[1].Level == 1))
								)
								check = false;
							break;

						case 1:
							// A single point is rejected if it sits at cue-in or at cue-out, or if
							// its level is 1.
							if (Math.Round(volumePoints[0].Position, 4) == Math.Round(cue.CueIn, 4))
								check = false;
							else if (Math.Round(volumePoints[0].Position, 4) == Math.Round(cue.CueOut == Double.MaxValue ? Duration.TotalSeconds : cue.CueOut, 4))
								check = false;
							else if (volumePoints[0].Level == 1)
								check = false;
							break;
					}
				}
			}
			catch
			{
			}

			// True means the curve differs from every recognised default and should be stored.
			return check;
		}


		/// <summary>
		/// Returns the exact matching array index in the volume curve
		/// </summary>
		/// <param name="position">position to retrieve</param>
		/// <returns>index or the "bitwise complement" of the next larger element</returns>
		public int SearchVolumePoint(double position)
		{
			// Locks on the normal list even in hook mode, so _volumePoints must never be null. The
			// result is the binary search index. For example, with points at 0, 5 and 10,
			// searching 7 returns ~2, which is -3.
			lock (_volumePoints)
			{
				if (this.UseHookCuePoints)
				{
					if (_volumePointsHook != null)
						return _volumePointsHook.BinarySearch(new VolumePoint(position, 1.0f));
				}
				else
					return _volumePoints.BinarySearch(new VolumePoint(position, 1.0f));
			}

			// Reached only in hook mode without a hook list. The value -1 equals ~0, meaning "not
			// found, insert at 0".
			return -1;
		}


		/// <summary>
		/// Returns the exact matching array index in the volume curve and the prev and next points
		/// </summary>
		/// <param name="position">position to retrieve</param>
		/// <param name="prev">the previous volume point (is null if there is at least one point in the curve and the given position is less than the first point)</param>
		/// <param name="next">the next volume point (is null if there is at least one point in the curve and the given position is greater than the last point)</param>
		/// <returns>index or the "bitwise complement" of the next larger element (negative values)</returns>
		public int SearchVolumePoint(double position, ref VolumePoint prev, ref VolumePoint next)
		{
			// The lock is re-entrant, so callers that already hold it can call this method.
			lock (_volumePoints)
			{
				int index = -1;
				int nindex = -1;

				if (this.UseHookCuePoints)
				{
					if (_volumePointsHook != null)
					{
						index = _volumePointsHook.BinarySearch(new VolumePoint(position, 1.0f));
						if (index >= 0)
						{
							// On an exact match, prev is the matched point itself and next is the
							// point after it, or null at the end.
							prev = _volumePointsHook[index];
							if (index < _volumePointsHook.Count - 1)
								next = _volumePointsHook[index + 1];
							else
								next = null;
						}
						else
						{
							// On a miss, the complement gives the insertion index. The points on
							// either side become prev and next, and either one is null beyond the
							// ends. In hook mode without a hook list, both refs are left
							// unchanged.
							nindex = ~index;

							if (nindex > 0)
								prev = _volumePointsHook[nindex - 1];
							else
								prev = null;

							if (nindex < _volumePointsHook.Count)
								next = _volumePointsHook[nindex];
							else
								next = null;
						}

						return index;
					}
				}
				else
				{
					index = _volumePoints.BinarySearch(new VolumePoint(position, 1.0f));
					if (index >= 0)
					{
						prev = _volumePoints[index];
						if (index < _volumePoints.Count - 1)
							next = _volumePoints[index + 1];
						else
							next = null;
					}
					else
					{
						nindex = ~index;

						if (nindex > 0)
							prev = _volumePoints[nindex - 1];
						else
							prev = null;

						if (nindex < _volumePoints.Count)
							next = _volumePoints[nindex];
						else
							next = null;
					}

					return index;
				}
			}

			return -1;
		}


		/// <summary>
		/// Adds a new value to the curve or overwrites an existing value.
		/// </summary>
		/// <param name="position">position to add/set</param>
		/// <param name="level">new level</param>
		public void AddVolumePoint(double position, float level)
		{
			// Creates the hook list before searching, so the search never hits the "no hook list"
			// case here.
			lock (_volumePoints)
			{
				if (this.UseHookCuePoints && _volumePointsHook == null)
					_volumePointsHook = new List<VolumePoint>();

				// An exact match overwrites only the level. Otherwise the point is inserted at the
				// complement index, which keeps the list sorted. For example, adding 7 to points
				// at 0, 5 and 10 inserts at index 2.
				int at = SearchVolumePoint(position);
				if (this.UseHookCuePoints)
				{
					if (at >= 0)
						_volumePointsHook[at].Level = level;
					else
						_volumePointsHook.Insert(~at, new VolumePoint(position, level));
				}
				else
				{
					if (at >= 0)
						_volumePoints[at].Level = level;
					else
						_volumePoints.Insert(~at, new VolumePoint(position, level));
				}
			}
		}


		/// <summary>
		/// Returns the transition level at given position
		/// For calculation see GetVolumeLevel method.
		/// </summary>
		/// <param name="position">position to retrieve</param>
		/// <returns>transition level (between 0 and 1.0f) or -1.0f if no point exists at given position</returns>
		public float GetVolumePoint(double position)
		{
			// Returns a level only for an exact position match. Any other position returns -1.
			float vol = -1;
			lock (_volumePoints)
			{
				int at = SearchVolumePoint(position);
				if (this.UseHookCuePoints)
				{
					if (at >= 0)
						return _volumePointsHook[at].Level;
				}
				else
				{
					if (at >= 0)
						return _volumePoints[at].Level;
				}
			}
			return vol;
		}


		/// <summary>
		/// Selects the list by the flag instead of UseHookCuePoints. It returns the stored point
		/// itself, not a copy, and returns null for an index out of range.
		/// </summary>
		public VolumePoint GetVolumePoint(int index, bool hook)
		{
			lock (_volumePoints)
			{
				if (hook)
				{
					if (_volumePointsHook != null && index >= 0 && index < _volumePointsHook.Count)
						return _volumePointsHook[index];
				}
				else
				{
					if (index >= 0 && index < _volumePoints.Count)
						return _volumePoints[index];
				}
			}
			return null;
		}


		/// <summary>
		/// With no points, the result is level 1, nextLevel 1 and duration 0. Otherwise it returns
		/// the level at the position and also reports the level at the next point and the time
		/// until it. When reverse is set, the next point is the one before.
		/// </summary>
		public float GetVolumeLevel(double position, double totalLength, bool volumeCurveZeroLevel, bool reverse, ref double duration, ref float nextLevel)
		{
			float level = 1.0f;
			nextLevel = level;
			duration = 0;

			VolumePoint prevPoint = null;
			VolumePoint nextPoint = null;
			int idx = SearchVolumePoint(position, ref prevPoint, ref nextPoint);
			// On an exact match, the forward direction returns the matched level. Its partner is
			// the following point, or a virtual end at totalLength whose level is 0 or 1 depending
			// on volumeCurveZeroLevel.
			if (idx >= 0)
			{
				if (reverse)
				{
					// In reverse, a second search just below the position makes the matched point
					// become next and the point before it become prev.
					SearchVolumePoint(position - 0.0001, ref prevPoint, ref nextPoint);

					if (prevPoint != null)
					{
						nextLevel = prevPoint.Level;
						duration = nextPoint.Position - prevPoint.Position;
					}
					else
					{
						nextLevel = volumeCurveZeroLevel ? 0 : 1.0f;
						duration = nextPoint.Position;
					}

					return nextPoint.Level;
				}
				else
				{
					if (nextPoint != null)
					{
						nextLevel = nextPoint.Level;
						duration = nextPoint.Position - prevPoint.Position;
					}
					else
					{
						nextLevel = volumeCurveZeroLevel ? 0 : 1.0f;
						duration = totalLength - prevPoint.Position;
					}

					return prevPoint.Level;
				}
			}
			else
			{
				// Between points, virtual endpoints stand in for the missing neighbours: position
				// 0 on the left and totalLength on the right, each with the zero-or-one level.
				if (this.UseHookCuePoints && _volumePointsHook != null && _volumePointsHook.Count > 0 || !this.UseHookCuePoints && _volumePoints.Count > 0)
				{
					double pos1 = 0;
					float level1 = volumeCurveZeroLevel ? 0 : 1.0f;
					double pos2 = totalLength;
					float level2 = volumeCurveZeroLevel ? 0 : 1.0f;

					if (prevPoint != null)
					{
						pos1 = prevPoint.Position;
						level1 = prevPoint.Level;
					}

					if (nextPoint != null)
					{
						pos2 = nextPoint.Position;
						level2 = nextPoint.Level;
					}

					if (reverse)
					{
						duration = position - pos1;
						nextLevel = level1;
					}
					else
					{
						duration = pos2 - position;
						nextLevel = level2;
					}

					// Both branches are the same linear interpolation. For example, prev (10 s,
					// 0.2) and next (20 s, 1.0) at position 15 give 0.2 + 0.8 × 0.5 = 0.6. Going
					// forward, duration is 5 and nextLevel is 1.0.
					if (level2 > level1)
						level = level1 + (level2 - level1) * (float)((position - pos1) / (pos2 - pos1));
					else if (level2 < level1)
						level = level2 + (level1 - level2) * (float)((pos2 - position) / (pos2 - pos1));
					else
						level = level1;
				}
			}

			return level;
		}


		/// <summary>
		/// Works forward over the full Duration and discards the duration and next-level outputs.
		/// </summary>
		public float GetVolumeLevel(double position, bool volumeCurveZeroLevel)
		{
			double dummy1 = 0;
			float dummy2 = 0;
			return GetVolumeLevel(position, Duration.TotalSeconds, volumeCurveZeroLevel, false, ref dummy1, ref dummy2);
		}


		/// <summary>
		/// Selects the list by the flag instead of UseHookCuePoints. A missing hook list counts as
		/// 0.
		/// </summary>
		public int GetVolumePointCount(bool hook)
		{
			lock (_volumePoints)
			{
				if (hook)
					return _volumePointsHook == null ? 0 : _volumePointsHook.Count;
				else
					return _volumePoints == null ? 0 : _volumePoints.Count;
			}
		}


		/// <summary>
		/// Removes a point only on an exact position match in the list that UseHookCuePoints
		/// selects. It returns whether a point was removed.
		/// </summary>
		public bool RemoveVolumePoint(double position)
		{
			bool retVal = false;

			lock (_volumePoints)
			{
				int at = SearchVolumePoint(position);

				if (this.UseHookCuePoints)
				{
					if (at >= 0)
					{
						_volumePointsHook.RemoveAt(at);
						retVal = true;
					}
				}
				else
				{
					if (at >= 0)
					{
						_volumePoints.RemoveAt(at);
						retVal = true;
					}
				}
			}

			return retVal;
		}
		#endregion
	}
	#endregion
}
