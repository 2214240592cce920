/*
 * Reads a media entry's tag metadata from BASS tag reading, an optional metadata database and an
 * optional metadata file, plus timer markers in broadcast-wave cart chunks, and merges the results
 * into the entry's own fields. ReadTagInfo does the core work: it fills a fresh TAG_INFO, then
 * reconciles each common field in both directions, where a non-empty tag value wins and otherwise
 * the entry's value is copied back into the tags. It then hands the result to ReadBWFCartData and
 * to several external readers, each switched on by its own setting; GetTagInfo wraps it and
 * supplies defaults when nothing could be read. Identity and ordering use the GUID when both
 * entries have one, and otherwise the file name or track name. The file also builds volume
 * envelope nodes for the BASS FX envelope from stored volume points or a cue point, and loads
 * cover art from embedded tags or the media folder.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Globalization;
using System.Xml;

using Un4seen.Bass;
using Un4seen.Bass.Misc;
using Un4seen.Bass.AddOn.Mix;
using Un4seen.Bass.AddOn.Tags;
using Un4seen.Bass.AddOn.Fx;
#endregion

namespace ProppFrexx
{
    public partial class MediaEntry : IComparable, IEquatable<MediaEntry>
    {

		#region Methods

		#region private ReadBWFCartData

		/// <summary>
		/// Eight trigger pairs are read the same way, as the German note says, using whichever
		/// timer tags are present. One tag holds the sample offset as unsigned decimal text, and
		/// its partner holds the usage code that ReadBWFCartDataTimer switches on. Each pair has
		/// its own try with an empty catch, so a missing or unparsable offset skips only that
		/// trigger and the rest still run. For example, uint.Parse rejects "-5", and that trigger
		/// is simply dropped. The channel frequency from the tags turns samples into seconds.
		/// </summary>
		private void ReadBWFCartData(TAG_INFO tags)
        {
            // Reassigned at the start of every block, so a value from one trigger never reaches
            // the check of the next.
            string usage = null;
			//
			// eine oder mehrere der folgenden TimerTags verwenden
			//
            try  // StartTrigger
            {
                usage = tags.NativeTag("ID_BWF_SSTM");
                if (!string.IsNullOrEmpty(usage))
                {
                    // The first argument is the usage code from the partner tag and the second is
                    // the parsed offset; with a start of "441000" and a frequency of 44100 the
                    // marker lands at 10 seconds.
                    ReadBWFCartDataTimer(tags.NativeTag("ID_BWF_STIM"), uint.Parse(usage, System.Globalization.CultureInfo.InvariantCulture), tags.channelinfo.freq);
                }
            }
            catch { }
            try  // IntroTrigger
            {
                usage = tags.NativeTag("ID_BWF_ISTM");
                if (!string.IsNullOrEmpty(usage))
                {
                    ReadBWFCartDataTimer(tags.NativeTag("ID_BWF_ITIM"), uint.Parse(usage, System.Globalization.CultureInfo.InvariantCulture), tags.channelinfo.freq);
                }
            }
            catch { }
            try  // Ramp0Trigger
            {
                usage = tags.NativeTag("ID_BWF_U0ST");
                if (!string.IsNullOrEmpty(usage))
                {
                    ReadBWFCartDataTimer(tags.NativeTag("ID_BWF_U0TM"), uint.Parse(usage, System.Globalization.CultureInfo.InvariantCulture), tags.channelinfo.freq);
                }
            }
            catch { }
            try  // RampTrigger
            {
                usage = tags.NativeTag("ID_BWF_USST");
                if (!string.IsNullOrEmpty(usage))
                {
                    ReadBWFCartDataTimer(tags.NativeTag("ID_BWF_USTM"), uint.Parse(usage, System.Globalization.CultureInfo.InvariantCulture), tags.channelinfo.freq);
                }
            }
            catch { }
            try  // Ramp2Trigger
            {
                usage = tags.NativeTag("ID_BWF_RTST");
                if (!string.IsNullOrEmpty(usage))
                {
                    ReadBWFCartDataTimer(tags.NativeTag("ID_BWF_TTIM"), uint.Parse(usage, System.Globalization.CultureInfo.InvariantCulture), tags.channelinfo.freq);
                }
            }
            catch { }
            try  // OutroTrigger
            {
                usage = tags.NativeTag("ID_BWF_OSTM");
                if (!string.IsNullOrEmpty(usage))
                {
                    ReadBWFCartDataTimer(tags.NativeTag("ID_BWF_OTIM"), uint.Parse(usage, System.Globalization.CultureInfo.InvariantCulture), tags.channelinfo.freq);
                }
            }
            catch { }
            try  // FadeOutTrigger
            {
                usage = tags.NativeTag("ID_BWF_FSTM");
                if (!string.IsNullOrEmpty(usage))
                {
                    ReadBWFCartDataTimer(tags.NativeTag("ID_BWF_FTIM"), uint.Parse(usage, System.Globalization.CultureInfo.InvariantCulture), tags.channelinfo.freq);
                }
            }
            catch { }
            try  // NextTrigger
            {
                usage = tags.NativeTag("ID_BWF_NSTM");
                if (!string.IsNullOrEmpty(usage))
                {
                    ReadBWFCartDataTimer(tags.NativeTag("ID_BWF_NTIM"), uint.Parse(usage, System.Globalization.CultureInfo.InvariantCulture), tags.channelinfo.freq);
                }
            }
            catch { }
        }

		/// <summary>
		/// Divides the sample offset by freq to get seconds and stores it in the entry field chosen
		/// by the usage code. Codes are matched exactly and case-sensitively, and unknown codes are
		/// ignored. The freq &gt; 0 guard prevents a division by zero, and a null or empty code
		/// does nothing.
		/// </summary>
		private void ReadBWFCartDataTimer(string usage, uint sample, double freq)
        {
            if (!String.IsNullOrEmpty(usage) && freq > 0)
            {
                switch (usage)
                {
                    case "SEG": // CueIn
                        {
                            // Because && binds tighter than ||, cue-in is written when
                            // ForceMetaDataReading is on, or when cue-in, cue-out and next all
                            // still hold their unset values (-1, MaxValue, MaxValue); if any of
                            // the three is already set, cart data does not replace it.
                            if (Globals.Instance.Settings.ForceMetaDataReading || this._cuein == -1 &&
                                                this._cueout == Double.MaxValue &&
                                                this._next == Double.MaxValue)
                                this.CueIn = ((double)sample) / freq;

                            break;
                        }
                    case "E SEG": // CueOut
                        {
                            if (Globals.Instance.Settings.ForceMetaDataReading || this._cuein == -1 &&
                                                this._cueout == Double.MaxValue &&
                                                this._next == Double.MaxValue)
                                this.CueOut = ((double)sample) / freq;

                            break;
                        }
                    case "INT":
                        {
                            // Ramp has its own unset value of -1 and does not depend on the cue
                            // fields, unlike the cue, next, fade and full-level cases.
                            if (Globals.Instance.Settings.ForceMetaDataReading || _ramp == -1)
                                this.Ramp = ((double)sample) / freq;

                            break;
                        }
                    case "E INT":
                        {
                            if (Globals.Instance.Settings.ForceMetaDataReading || _ramp2 == -1)
                                this.Ramp2 = ((double)sample) / freq;

                            break;
                        }
                    case "OUT":
                        {
                            // For the outro, Double.MaxValue means unset, while the ramp fields
                            // use -1.
                            if (Globals.Instance.Settings.ForceMetaDataReading || _outro == Double.MaxValue)
                                this.Outro = ((double)sample) / freq;
                            break;
                        }
                    case "xTr":
                        {
                            // NextSeg
                            if (Globals.Instance.Settings.ForceMetaDataReading || this._cuein == -1 &&
                                                this._cueout == Double.MaxValue &&
                                                this._next == Double.MaxValue)

                                this.Next = ((double)sample) / freq;
                            break;
                        }
                    case "FADE":
                        {
                            // Fade-out needs its own field unset in addition to the same three cue
                            // fields checked for cue-in.
                            if (Globals.Instance.Settings.ForceMetaDataReading || this._fadeout == Double.MaxValue &&
                                                this._cuein == -1 &&
                                                this._cueout == Double.MaxValue &&
                                                this._next == Double.MaxValue)
                                this.FadeOut = ((double)sample) / freq;
                            break;
                        }
                    case "UNDER":
                        {
                            // Full level uses -1 as unset and is also held back whenever any cue,
                            // cue-out or next value is already present.
                            if (Globals.Instance.Settings.ForceMetaDataReading || _fulllevel == -1 &&
                                                this._cuein == -1 &&
                                                this._cueout == Double.MaxValue &&
                                                this._next == Double.MaxValue)
                                this.FullLevel = ((double)sample) / freq;
                            break;
                        }
                    case "CP1":
                        {
                            // CP1 to CP9 fill hot start slots 0 to 8, and a slot is written only
                            // while GetHotStartPosition reports -1 for it, unless reading is
                            // forced.
                            if (Globals.Instance.Settings.ForceMetaDataReading || GetHotStartPosition(0) == -1)
                                SetHotStartPosition(0, ((double)sample) / freq);
                            break;
                        }
                    case "CP2":
                        {
                            if (Globals.Instance.Settings.ForceMetaDataReading || GetHotStartPosition(1) == -1)
                                SetHotStartPosition(1, ((double)sample) / freq);
                            break;
                        }
                    case "CP3":
                        {
                            if (Globals.Instance.Settings.ForceMetaDataReading || GetHotStartPosition(2) == -1)
                                SetHotStartPosition(2, ((double)sample) / freq);
                            break;
                        }
                    case "CP4":
                        {
                            if (Globals.Instance.Settings.ForceMetaDataReading || GetHotStartPosition(3) == -1)
                                SetHotStartPosition(3, ((double)sample) / freq);
                            break;
                        }
                    case "CP5":
                        {
                            if (Globals.Instance.Settings.ForceMetaDataReading || GetHotStartPosition(4) == -1)
                                SetHotStartPosition(4, ((double)sample) / freq);
                            break;
                        }
                    case "CP6":
                        {
                            if (Globals.Instance.Settings.ForceMetaDataReading || GetHotStartPosition(5) == -1)
                                SetHotStartPosition(5, ((double)sample) / freq);
                            break;
                        }
                    case "CP7":
                        {
                            if (Globals.Instance.Settings.ForceMetaDataReading || GetHotStartPosition(6) == -1)
                                SetHotStartPosition(6, ((double)sample) / freq);
                            break;
                        }
                    case "CP8":
                        {
                            if (Globals.Instance.Settings.ForceMetaDataReading || GetHotStartPosition(7) == -1)
                                SetHotStartPosition(7, ((double)sample) / freq);
                            break;
                        }
                    case "CP9":
                        {
                            if (Globals.Instance.Settings.ForceMetaDataReading || GetHotStartPosition(8) == -1)
                                SetHotStartPosition(8, ((double)sample) / freq);
                            break;
                        }
                    case "LST1":
                        {
                            // A loop start always replaces slot 0 and ignores
                            // ForceMetaDataReading, unlike every case above.
                            SetLoopPoint(0, new LoopPoint(2, ((double)sample) / freq, 0));
                            break;
                        }
                    case "LED1":
                        {
                            // Only the end of whatever loop point slot 0 holds is updated; when
                            // the slot is empty the end marker is discarded.
                            LoopPoint lp = GetLoopPoint(0);
                            if (lp != null)
                                lp.LoopEnd = ((double)sample) / freq;
                            break;
                        }
                    case "LST2":
                        {
                            // Same pattern as LST1 and LED1, but for slot 1 and with a different
                            // first LoopPoint argument.
                            SetLoopPoint(1, new LoopPoint(1, ((double)sample) / freq, 0));
                            break;
                        }
                    case "LED2":
                        {
                            LoopPoint lp = GetLoopPoint(1);
                            if (lp != null)
                                lp.LoopEnd = ((double)sample) / freq;
                            break;
                        }
                }
            }
        }

		#endregion

		#region Interfaces IComparable and IEquatable

		/// <summary>
		/// Orders by GUID when both entries have one. Otherwise it orders by the upper-cased file
		/// name, or by the upper-cased track name when this entry has no file name. The choice of
		/// key depends only on this entry, and the string comparison uses the current culture.
		/// </summary>
		public int CompareTo(object obj)
        {
            if (!(obj is MediaEntry other))
                throw new ArgumentException("Object is not a MediaEntry", obj.ToString());

			// Guid.Empty on either side means no identity, so the comparison falls back to names
			// and entries without a GUID can still be sorted.
			if (GUID != Guid.Empty && other.GUID != Guid.Empty)
			{
				return GUID.CompareTo(other.GUID);
			}

			if (string.IsNullOrEmpty(Filename))
				return Trackname.ToUpper().CompareTo(other.Trackname.ToUpper());
			else
				return Filename.ToUpper().CompareTo(other.Filename.ToUpper());
        }

        /// <summary>
        /// Applies the same rules as the typed Equals below, written out a second time, so any
        /// change to one must be repeated in the other.
        /// </summary>
        public override bool Equals(Object obj)
        {
            MediaEntry other = obj as MediaEntry;

			if (other == null)
				return false;

			if (GUID != Guid.Empty && other.GUID != Guid.Empty)
			{
				return GUID.Equals(other.GUID);
			}

			if (string.IsNullOrEmpty(Filename))
				return Trackname.ToUpper().Equals(other.Trackname.ToUpper());
			else
			{
				// Different bare file names settle inequality cheaply; equal bare names are not
				// enough, so the full paths are checked next.
				if (Path.GetFileName(Filename) != Path.GetFileName(other.Filename))
					return false;
				else
				{
					//Matching filenames can also just be because of autonumbering at Duplicates
					if (Filename.Equals(other.Filename))
						return true;

					// Only the other entry's path is made absolute, so a relative other path that
					// resolves to this entry's stored absolute path still counts as equal.
					if (Filename.Equals(Path.GetFullPath(other.Filename)))
						return true;

					// When this entry stores a file: location, the other path is converted into
					// that form by PlayerHelper.FilePathToLocation, and that single comparison
					// decides the result.
					if (Filename.StartsWith("file:/"))
						return Filename.Equals(PlayerHelper.FilePathToLocation(null, other.Filename, true, false));

					return false;
				}
			}
        }

        /// <summary>
        /// Hashes the upper-cased track name, or only the bare file name without its directory.
        /// Entries that Equals matches by path also share a bare name and so share a hash, and a
        /// null track name is hashed as the empty string.
        /// </summary>
        public override int GetHashCode()
        {
			if (string.IsNullOrEmpty(Filename))
                return (Trackname ?? string.Empty).ToUpper().GetHashCode();
            else
                return (Path.GetFileName(Filename) ?? string.Empty).ToUpper().GetHashCode();
        }

        /// <summary>
        /// IEquatable version used by generic collections; its body must stay in step with
        /// Equals(object) above.
        /// </summary>
        public bool Equals(MediaEntry other)
        {
			if (other == null)
				return false;

			if (GUID != Guid.Empty && other.GUID != Guid.Empty)
			{
				return GUID.Equals(other.GUID);
			}

			// Track names are compared after ToUpper, so "Intro" and "INTRO" count as the same
			// entry when neither has a file name or GUID.
			if (string.IsNullOrEmpty(Filename))
				return Trackname.ToUpper().Equals(other.Trackname.ToUpper());
			else
			{
				if (Path.GetFileName(Filename) != Path.GetFileName(other.Filename))
					return false;
				else
				{
					//Matching filenames can also just be because of autonumbering at Duplicates
					if (Filename.Equals(other.Filename))
						return true;

					if (Filename.Equals(Path.GetFullPath(other.Filename)))
						return true;

					if (Filename.StartsWith("file:/"))
						return Filename.Equals(PlayerHelper.FilePathToLocation(null, other.Filename, true, false));

					return false;
				}
			}
        }
		#endregion

		#region static constructor and constructors

		/// <summary>
		/// Builds the static extension tables once per type. Playlist extensions are keyed by
		/// dotted lower-case extension and mapped to a display description, while the audio table
		/// starts empty here. Dictionary.Add throws on a repeated key, so each extension may be
		/// listed only once, and the default comparer is case-sensitive, so lookups need lower-case
		/// keys.
		/// </summary>
		static MediaEntry()
        {
            _audioExts = new Dictionary<string, string>(64);
            _plsExts = new Dictionary<string, string>(10);
            _plsExts.Add(".m3u", "Media Player Classic Play List");
            _plsExts.Add(".m3u8", "Media Player Classic Play List");
            _plsExts.Add(".ppnxml","ProppFrexx B2 (XML) Play List");
            _plsExts.Add(".pls", "Winamp Play List");
            _plsExts.Add(".xspf", "XML Play List");
            _plsExts.Add(".wpl", "Windows Media Player Play List");
            _plsExts.Add(".asx", "Advanced Stream Redirector");
            _plsExts.Add(".wvx", "Windows Media Video Redirector");
            _plsExts.Add(".wax", "Windows Media Player Play List");
            _plsExts.Add(".wmv", "Windows Media Player Play List");
            _plsExts.Add(".wma", "Windows Media Player Play List");
		}

		#endregion

		#region public RemoveDuplicateTokens
		/// <summary>
		/// Splits on comma, semicolon, bar and slash, keeps the first occurrence of each token as
		/// judged by MyStringComparer, and joins the result with bars. Tokens are not trimmed, so
		/// "Rock, Pop" keeps " Pop" with its leading space. Separators are always normalized, so
		/// "A;B" becomes "A|B" even without duplicates. Null or empty input is returned unchanged.
		/// </summary>
		public static string RemoveDuplicateTokens(string tag)
        {
            if (string.IsNullOrEmpty(tag))
                return tag;

            string[] tagsplit = tag.Split(new char[] { ',', ';', '|', '/' });

            IEnumerable<string> dt = tagsplit.Distinct(new MyStringComparer());

            return string.Join("|", dt);
        }
		#endregion

		#region public GetTagInfo

		/// <summary>
		/// Does nothing when tags are already loaded and force is false; in that case TAGsLastRead
		/// is not touched either. On success ReadTagInfo has already stored TAGs itself. On failure
		/// this method makes sure TAGs is not null, sets a default rating and carries over a known
		/// BPM, then always stamps the read time and rebuilds the track name.
		/// </summary>
		public void GetTagInfo(bool force, int stream)
        {  
            if (!force && TAGs != null)
                return;

            TAG_INFO tags = ReadTagInfo(force, stream, true);

            if (tags == null)
            {
                if (TAGs == null)
                {
                    // The second argument asks TAG_INFO to derive a default title from the file
                    // name, and it is true only when the entry has no title of its own.
                    TAGs = new TAG_INFO(EffectiveFilename, string.IsNullOrEmpty(Title));
                }

                if (string.IsNullOrEmpty(Rating))
                    Rating = "not_rated";

                // A BPM of at least 1 counts as known; "G" with the invariant culture writes 128.5
                // as "128.5" whatever the local decimal separator.
                if (BPM >= 1)
                    TAGs.bpm = BPM.ToString("G", System.Globalization.CultureInfo.InvariantCulture);
            }

            TAGsLastRead = DateTime.Now;

            ParseTrackname();
        }

		#endregion

		#region public ReadTagInfo

		/// <summary>
		/// Returns the merged tags, or null when no source reported success. When not forced and
		/// tags are cached, the cached object itself is returned. With setTAGs false the entry's
		/// fields are still updated, but TAGs keeps its previous object.
		/// </summary>
		public TAG_INFO ReadTagInfo(bool force, int stream, bool setTAGs = true)
        {
            if (!force && TAGs != null)
                return TAGs;

            // A fresh object is filled, so a failed read never alters the TAGs already held by the
            // entry.
            TAG_INFO rTAGs = new TAG_INFO(EffectiveFilename, false);

            bool ret = false;

            if (IsURL)
            {
                try
                {
                    // A stream handle of 0 means no open stream. A temporary stream is then opened
                    // on BASS device 0, the no-sound device, read for tags and freed at once.
                    if (stream == 0)
                    {
                        Bass.BASS_SetDevice(0);
                        // Decode-only, so nothing is sent to an output while the tags are fetched.
                        int iStreamAux = Bass.BASS_StreamCreateURL(Filename, 0, BASSFlag.BASS_STREAM_DECODE | BASSFlag.BASS_STREAM_STATUS | BASSFlag.BASS_STREAM_BLOCK, null, IntPtr.Zero);
                        if (iStreamAux != 0)
                        {
                            ret = BassTags.BASS_TAG_GetFromURL(iStreamAux, rTAGs);

                            Bass.BASS_StreamFree(iStreamAux);
                        }
                    }
                    else
                        ret = BassTags.BASS_TAG_GetFromURL(stream, rTAGs);
                }
                catch (Exception ex)
                {

					// Failures are logged only when a debug logger exists; ret keeps its earlier
					// value, so a failed URL read ends with a null result.
					if (ProppFrexx_ONAIR.DebugLogger != null)
					{
						string errorLog = string.Format("An error occurred while reading Tag-Info from {0}\r\nExceptionMessage:\r\n{1}", this.Filename, ex.Message);
						ProppFrexx_ONAIR.DebugLogger.Enqueue(errorLog);
					}
					
                }
            }
            else
            {
                try
                {
                    // Sources are combined with |=, so success from any one of them marks the read
                    // as successful. The database is consulted first and the metadata file second.
                    if (Globals.Instance.DatabaseEnabled && !string.IsNullOrEmpty(Globals.Instance.Settings.UseMetaDataDatabase))
                    {
                        ret |= MetaDataDatabase.Instance.ReadMetaData(this, rTAGs);
                    }

                    if (Globals.Instance.Settings.UseMetaDataFile)
                    {
                        ret |= ReadMetaDataFromFile(rTAGs);
                    }

                    // Embedded tags are read when neither source succeeded or when
                    // ForceMetaDataReading is off; if forcing is on and the database or file
                    // succeeded, this read is skipped.
                    if (!ret || !Globals.Instance.Settings.ForceMetaDataReading)
                    {
                        if (stream == 0)
                        {
                            // The prescan flag is the inverse of the NoPrescan setting.
                            ret |= BassTags.BASS_TAG_GetFromFile(EffectiveFilename, !Globals.Instance.Settings.NoPrescan, rTAGs);
                        }
                        else
                            ret |= BassTags.BASS_TAG_GetFromFile(stream, rTAGs);  
                        
                    }
					
                }
                catch (Exception ex)
                {

					if (ProppFrexx_ONAIR.DebugLogger != null)
					{
						string errorLog = string.Format("An error occurred while reading Tag-Info from {0}\r\nExceptionMessage:\r\n{1}", this.Filename, ex.Message);
						ProppFrexx_ONAIR.DebugLogger.Enqueue(errorLog);
					}
					
                }
            }

            // Reconciliation runs only after a successful read; each field below is copied in
            // whichever direction has a value.
            if (ret && rTAGs != null)
            {
				if (rTAGs.duration > 0)
				{
					// The entry's duration is replaced when it is unset or differs from the tag's
					// seconds; tags with no duration take the entry's value instead.
					if (Duration <= TimeSpan.Zero || Duration.TotalSeconds != rTAGs.duration)
						Duration = PlayerHelper.Duration2TimeSpan(rTAGs.duration);
				}
				else
					rTAGs.duration = Duration.TotalSeconds;

				// the default tags title,artist,album,genre have priority
				if (!string.IsNullOrEmpty(rTAGs.title))
					Title = rTAGs.title;
				else
					rTAGs.title = Title;

				if (!string.IsNullOrEmpty(rTAGs.artist))
					Artist = rTAGs.artist;
				else
					rTAGs.artist = Artist;

				// The last folder name becomes the album default, so ...\Greatest Hits\01.mp3
				// yields "Greatest Hits". A non-empty album tag, applied just below, still
				// overrides it.
				if (string.IsNullOrEmpty(Album) && !IsURL && Globals.Instance.Settings.UseFolderAsAlbumDefault)
				{
					string dir = Path.GetDirectoryName(Filename);
					if (!string.IsNullOrEmpty(dir))
					{
						string[] parts = dir.Split(new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar });

						if (parts != null && parts.Length > 0)
							Album = parts[parts.Length - 1];
					}
				}

				if (!string.IsNullOrEmpty(rTAGs.album))
					Album = rTAGs.album;
				else
					rTAGs.album = Album;

				if (!string.IsNullOrEmpty(rTAGs.genre))
				{
					// Genre is normalized before it is stored, so the entry and the tags hold the
					// same bar-separated text.
					rTAGs.genre = MediaEntry.RemoveDuplicateTokens(rTAGs.genre); //test to remove duplicate values
					Genre = rTAGs.genre;
				}
				else
					rTAGs.genre = Genre;

				if (!string.IsNullOrEmpty(rTAGs.year))
					Year = rTAGs.year;
				else
					rTAGs.year = Year;

				// A tag grouping is not applied when the entry's grouping starts with
				// "PLCategory"; in that case the entry's grouping is written into the tags
				// instead.
				if (!string.IsNullOrEmpty(rTAGs.grouping) && !Grouping.StartsWith("PLCategory"))
				{
					rTAGs.grouping = MediaEntry.RemoveDuplicateTokens(rTAGs.grouping); //test to remove duplicate values
					Grouping = rTAGs.grouping;
				}
				else
					rTAGs.grouping = Grouping;

				if (!string.IsNullOrEmpty(rTAGs.mood))
				{
					rTAGs.mood = MediaEntry.RemoveDuplicateTokens(rTAGs.mood); //test to remove duplicate values
					Mood = rTAGs.mood;
				}
				else
					rTAGs.mood = Mood;

				if (!string.IsNullOrEmpty(rTAGs.rating))
					Rating = rTAGs.rating;
				else
					rTAGs.rating = Rating;

				if (!string.IsNullOrEmpty(rTAGs.isrc))
					ISRC = rTAGs.isrc;
				else
					rTAGs.isrc = ISRC;

				// These four fields are normalized in place and do not feed any entry property
				// here.
				rTAGs.style = MediaEntry.RemoveDuplicateTokens(rTAGs.style);
				rTAGs.energy = MediaEntry.RemoveDuplicateTokens(rTAGs.energy);
				rTAGs.gender = MediaEntry.RemoveDuplicateTokens(rTAGs.gender);
				rTAGs.country = MediaEntry.RemoveDuplicateTokens(rTAGs.country);

				// Built after all merges above, so the track name reflects the reconciled fields.
				this.Trackname = rTAGs.ToString();

				// The tag BPM is parsed only when the entry has no tempo. The invariant culture is
				// tried first and then the current culture, so under a culture that uses a comma
				// "120,5" still gives 120.5; if both attempts fail, TryParse leaves _bpm at 0.
				if (_bpm < 1 && !string.IsNullOrEmpty(rTAGs.bpm))
				{
					if (!Single.TryParse(rTAGs.bpm, System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out _bpm))
						Single.TryParse(rTAGs.bpm, out _bpm);
				}
				else if (_bpm >= 1 && string.IsNullOrEmpty(rTAGs.bpm))
					rTAGs.bpm = BPM.ToString("G", System.Globalization.CultureInfo.InvariantCulture);
				
				// The entry now shares the same object, so later changes made to rTAGs below are
				// also visible through TAGs.
				if (setTAGs)
					TAGs = rTAGs;

                // The embedded application block is parsed into the entry and then cleared, so the
                // raw text is not kept in the tags.
                ReadMetaDataFromString(rTAGs.proppfrexx, rTAGs);
                rTAGs.proppfrexx = null;

				// Cart timers are read only for RIFF tag types and when channel info is present,
				// because its frequency is needed to turn samples into seconds.
				if (rTAGs.tagType == TAGType.RIFF_INFO || rTAGs.tagType == TAGType.RIFF_BEXT || rTAGs.tagType == TAGType.RIFF_CART)
                {
                    if (Globals.Instance.Settings.BWFReadCARTInfo && rTAGs.channelinfo != null)
                    {
                        ReadBWFCartData(rTAGs);
                    }
                }

				// External metadata readers run in this fixed order after the cart data, each
				// switched on by its own setting.
				if (Globals.Instance.Settings.mAirListReadMetaDataFile)
				{
                    mAirListTryReadMetaDataFile();
				}

				if (Globals.Instance.Settings.mAirListReadMetaDataTAG)
				{
                    mAirListTryReadMetaDataTAG(rTAGs);
				}

				if (Globals.Instance.Settings.radioDJReadMetaDataTAG)
				{
					radioDJTryReadMetaDataTAG(rTAGs);
				}

				if (Globals.Instance.Settings.RadioBOSSReadMetaDataTAG)
				{
					RadioBOSSTryReadMetaDataTAG(rTAGs);
				}

				if (Globals.Instance.Settings.BSIReadMetaDataTAG)
				{
					BSITryReadMetaDataTAG(rTAGs);
				}

				if (!string.IsNullOrEmpty(Globals.Instance.Settings.JMDMetaDataFolder))
				{
					JMDTryReadMetaDataFile();
				}

				if (string.IsNullOrEmpty(Rating))
                    Rating = "not_rated";

                // The read time is stamped here as well, so callers that use ReadTagInfo directly
                // also record it.
                TAGsLastRead = DateTime.Now;
            }
            else
                rTAGs = null;

            return rTAGs;
        }

		#endregion

		#region public GetPicture

		/// <summary>
		/// Returns cover art for local audio files only, and null for URLs, non-audio or unnamed
		/// entries. The first embedded picture read through TagLib is used if there is one;
		/// otherwise the first image found in the media folder is used. Every exception is
		/// swallowed, so the result is either a picture or null.
		/// </summary>
		public TagPicture GetPicture()
		{
			if (string.IsNullOrEmpty(EffectiveFilename) || !IsAudioFile || IsURL)
				return null;

			TagPicture pic = null;

			try
			{
				using (var tagFile = TagLib.File.Create(EffectiveFilename))
				{
					TagLib.IPicture[] pics = tagFile.Tag.Pictures;

					if (pics != null && pics.Length > 0)
					{
						try
						{
							// Only the first embedded picture is used, and it is always labelled
							// front cover whatever type it was stored with.
							pic = new TagPicture(pics[0].Image, TagPicture.PICTURE_TYPE.FrontAlbumCover, pics[0].MimeType);
						}
						catch
						{
							pic = null;//damit im cach fall noch die folgenden if anweisungen ausgeführt werden
						}
					}
				}
			}
			catch { }

			if (pic == null)
			{
				try
				{
					// The folder search uses Filename and Album, and its first hit is taken.
					List<TagPicture> getPictures = TAG_INFO.ReadPicturesFromDirectory(Filename, Album, null, false);

					if (getPictures != null && getPictures.Count > 0)
						pic = getPictures[0];
				}
				catch { }
			}

			return pic;
		}

		#endregion

		#region public VolumePointsToBFXNodes

		/// <summary>
		/// Converts stored volume points into BASS FX envelope nodes whose positions are shifted by
		/// offset. The hook list is used when UseHookCuePoints or forceHook is set; if that list is
		/// empty, nodes are built from the default cue point instead. Otherwise the plain list is
		/// used, and an empty plain list gives null. Both lists are read under the lock on
		/// _volumePoints.
		/// </summary>
		public BASS_BFX_ENV_NODE[] VolumePointsToBFXNodes(double trackLength, double offset, bool forceHook = false)
        {
            lock (_volumePoints)
            {
				if (UseHookCuePoints | forceHook)
				{
					if (_volumePointsHook != null && _volumePointsHook.Count > 0)
                    {
                        // A negative offset is clamped to 0, so nodes never start before the
                        // track.
                        if (offset < 0) offset = 0;    

						List<BASS_BFX_ENV_NODE> VolumeNodes = new List<BASS_BFX_ENV_NODE>(_volumePointsHook.Count);

						for (int i = 0; i < _volumePointsHook.Count; i++)
						{
							if (_volumePointsHook[i] != null)
							{
								// A MaxValue position marks the end; it is placed one second past
								// trackLength plus offset so that its level holds to the end.
								if (_volumePointsHook[i].Position == Double.MaxValue)
								{
									VolumeNodes.Add(new BASS_BFX_ENV_NODE(trackLength + 1 + offset, _volumePointsHook[i].Level));

									continue;
								}
								else if (_volumePointsHook[i].Position < 0) continue;

								// Of consecutive points at the same position only the first is
								// kept, so positions 0, 5, 5, 10 give nodes at 0, 5 and 10.
								if (i == 0 || (i > 0 && !_volumePointsHook[i].Position.Equals(_volumePointsHook[i - 1].Position)))
									VolumeNodes.Add(new BASS_BFX_ENV_NODE(_volumePointsHook[i].Position + offset, _volumePointsHook[i].Level));
							}
						}

						// The envelope is anchored at 0 with the first level; a first node of (3,
						// 0.5) gets (0, 0.5) inserted before it.
						if (VolumeNodes.Count > 0 && VolumeNodes[0].pos != 0)
							VolumeNodes.Insert(0, new BASS_BFX_ENV_NODE(0, VolumeNodes[0].val));

						if (VolumeNodes.Count > 0)
							return VolumeNodes.ToArray();
						else
							return null;
					}
					else
						return VolumePointsToBFXNodes(GetCuePoint(AppId.Resources.StrDefaultCue), trackLength, offset);
				}
				else
				{
					if (_volumePoints.Count > 0)
                    {
                        // Same processing as the hook branch, applied to the plain list.
                        if (offset < 0) offset = 0;

						List<BASS_BFX_ENV_NODE> VolumeNodes = new List<BASS_BFX_ENV_NODE>(_volumePoints.Count);

						for (int i = 0; i < _volumePoints.Count; i++)
						{
							if (_volumePoints[i] != null)
							{
								if (_volumePoints[i].Position == Double.MaxValue)
								{
									VolumeNodes.Add(new BASS_BFX_ENV_NODE(trackLength + 1 + offset, _volumePoints[i].Level));

									continue;
								}
								else if (_volumePoints[i].Position < 0) continue;

								if (i == 0 || (i > 0 && !_volumePoints[i].Position.Equals(_volumePoints[i - 1].Position)))
									VolumeNodes.Add(new BASS_BFX_ENV_NODE(_volumePoints[i].Position + offset, _volumePoints[i].Level));
							}

						}

						if (VolumeNodes.Count > 0 && VolumeNodes[0].pos != 0)
							VolumeNodes.Insert(0, new BASS_BFX_ENV_NODE(0, VolumeNodes[0].val));

						if (VolumeNodes.Count > 0)
							return VolumeNodes.ToArray();
						else
							return null;
					} 
					else
						return null; 
				}
		   }
        }

        /// <summary>
        /// Shapes an envelope from a cue point: silence until CueIn, a rise to full level at
        /// FullLevel, full level held until FadeOut, a fall to 0 at CueOut, and silence one second
        /// past the end. With CueIn 2, FullLevel 5, FadeOut 180, CueOut 185, length 190 and offset
        /// 0, the nodes are (0,0), (2,0), (5,1), (180,1), (185,0) and (191,0). Offset is not
        /// clamped here, and an input that produces no nodes gives null.
        /// </summary>
        public BASS_BFX_ENV_NODE[] VolumePointsToBFXNodes(CuePoint cp, double trackLength, double offset)
        {
            if (cp != null)
            {
                List<BASS_BFX_ENV_NODE> VolumeNodes = new List<BASS_BFX_ENV_NODE>();

                if (cp.CueIn != -1)
                {
					if (cp.FullLevel != -1)
					{
						VolumeNodes.Add(new BASS_BFX_ENV_NODE(0, 0));
						VolumeNodes.Add(new BASS_BFX_ENV_NODE(cp.CueIn + offset, 0));
						VolumeNodes.Add(new BASS_BFX_ENV_NODE(cp.FullLevel + offset, 1F));
                    }
					else
					{
						// Without a full-level mark, a start node at level 1 is added only when a
						// fade-out follows; if CueIn is the only mark, no node is produced and the
						// result is null.
						if(cp.FadeOut != Double.MaxValue)
							VolumeNodes.Add(new BASS_BFX_ENV_NODE(0, 1));
					}

					if (cp.FadeOut != Double.MaxValue)
					{
						VolumeNodes.Add(new BASS_BFX_ENV_NODE(cp.FadeOut + offset, 1F));

						if (cp.CueOut != Double.MaxValue)
							VolumeNodes.Add(new BASS_BFX_ENV_NODE(cp.CueOut + offset, 0));

						VolumeNodes.Add(new BASS_BFX_ENV_NODE(trackLength + 1 + offset, 0));
					}
                }
				else
				{
					// Without a cue-in, only the fade-out part is built, starting at full level
					// from position 0.
					if (cp.FadeOut != Double.MaxValue)
					{
						VolumeNodes.Add(new BASS_BFX_ENV_NODE(0, 1));
						VolumeNodes.Add(new BASS_BFX_ENV_NODE(cp.FadeOut + offset, 1F));

						if (cp.CueOut != Double.MaxValue)
							VolumeNodes.Add(new BASS_BFX_ENV_NODE(cp.CueOut + offset, 0));

						VolumeNodes.Add(new BASS_BFX_ENV_NODE(trackLength + 1 + offset, 0));
					}
				}
				
                

                if (VolumeNodes.Count > 0)
                {
                    return VolumeNodes.ToArray();
                }
                else
                    return null;
            }
            else
                return null;
        }
		#endregion

		#region private ReadmAirListMetaData

		/// <summary>
		/// Reads a sidecar XML file named after the media file with ".mxl" appended and passes it
		/// to the class's metadata parser. It returns false for URLs, for entries without a file
		/// name, when the file is missing, or when reading or parsing throws.
		/// </summary>
		private bool mAirListTryReadMetaDataFile()
        {
            if (string.IsNullOrEmpty(Filename) || IsURL)
                return false;

            bool returnValue = false;
            var xmlNotesFile = Filename + ".mxl";
            if (File.Exists(xmlNotesFile))
            {
				try
                {
                    // Comments, processing instructions and whitespace are skipped, and
                    // CheckCharacters off lets characters that are invalid in XML pass instead of
                    // throwing.
                    var settings = new XmlReaderSettings();
                    settings.IgnoreComments = true;
                    settings.IgnoreProcessingInstructions = true;
                    settings.IgnoreWhitespace = true;
                    settings.CheckCharacters = false;

                    // The using block closes the file even when parsing throws into the empty
                    // catch.
                    using (XmlReader reader = XmlReader.Create(xmlNotesFile, settings))
                    {
                        returnValue =  ReadmAirListMetaData(reader);
                    }
                }
                catch
                {
                }
            }

			return returnValue;
		}

		#endregion

		#endregion

	}
}
