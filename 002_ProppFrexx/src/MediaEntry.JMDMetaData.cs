/*
 * Fills gaps in a media entry from a per-track INI metadata file, found in a configured folder
 * under the track's file name with the configured metadata extension. Values from the file fill
 * only fields that are still empty or unset. Rating is the exception: a digit from 0 to 5 in the
 * file replaces it. Millisecond positions from the CueEdit section become seconds for a hook cue
 * point and for the entry's CueIn, Ramp and Next. The entry's cue fields are then checked against
 * each other and against the duration, and any that conflict are reset to their unset markers.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using Un4seen.Bass.AddOn.Tags;
using Un4seen.Bass;
using System.IO;
using System.Globalization;

#endregion

namespace ProppFrexx
{
	#region Class MediaEntry

	/// <summary>
	/// Represents one element of the playlist
	/// </summary>
	public partial class MediaEntry : IComparable, IEquatable<MediaEntry>
	{
		#region CaseInsensitiveTypeEqualityComparer : IEqualityComparer<string>

		/// <summary>
		/// Compares strings after trimming them and ignoring case under the invariant culture; two
		/// nulls match, while a null and a non-null never do.
		/// </summary>
		private class CaseInsensitiveTypeEqualityComparer : IEqualityComparer<string>
		{
			#region IEqualityComparer<string> Members

			public bool Equals(string x, string y)
			{
				if (x == null)
				{
					if (y == null)
						return true;
					else
						return false;
				}
				else
				{
					if (y == null)
						return false;
					else
						return x.Trim().Equals(y.Trim(), StringComparison.InvariantCultureIgnoreCase);
				}

			}


			/// <summary>
			/// Hashing the trimmed lower-invariant form keeps strings such as " Music" and "music"
			/// in the same bucket, as Equals requires.
			/// </summary>
			public int GetHashCode(string obj)
			{
				return obj == null ? 0 : obj.Trim().ToLowerInvariant().GetHashCode();
			}

			#endregion
		}

		#endregion

		bool JMDTryReadMetaDataFile()
		{
			try
			{
				// URLs and entries without a file name have no local metadata file to look up.
				if (string.IsNullOrEmpty(this.Filename) || this.IsURL)
				{
					return false;
				}
				else
				{
					bool retVal = false;
					// Only the track's file name is kept, so for music\song.mp3 the lookup is song
					// plus the metadata extension inside the metadata folder, whatever folder the
					// track sits in.
					string fileMDF = Path.ChangeExtension(Path.Combine(xP.Ga.Config.JMDMetaDataFolder, Path.GetFileName(this.Filename)), xP.Data.MetaDataFileExt);
					if (File.Exists(fileMDF))
					{
						IniFileHandler iniMDF = new IniFileHandler(fileMDF);
						string metaData = iniMDF.IniReadValue("General", "Artist");
						string metaTitle = iniMDF.IniReadValue("General", "Title");
						string metaCueCF = iniMDF.IniReadValue("General", "MetaDataEncoded");
						string metaYear = iniMDF.IniReadValue("General", "Year");
						string metaGrouping = iniMDF.IniReadValue("General", "Grouping");
						string metaGenre = iniMDF.IniReadValue("General", "Genre");
						if ((string.IsNullOrEmpty(this.Genre)) && (!string.IsNullOrEmpty(metaGenre)))
						{
							this.Genre = metaGenre;
						}
						string metaComment = iniMDF.IniReadValue("General", "Comment");
						// A Comment value is joined onto Grouping with a pipe, so Grouping A with
						// Comment B gives A|B; with no Grouping the comment stands alone.
						if (!string.IsNullOrEmpty(metaComment))
						{
							if (string.IsNullOrEmpty(metaGrouping))
							{
								metaGrouping = metaComment;
							}
							else
							{
								metaGrouping += $@"|{metaComment}";
							}
						}
						string metaRating = iniMDF.IniReadValue("General", "Rating");
						// An empty or unlisted file rating matches no case and leaves Rating
						// unchanged. A digit from 1 to 5 becomes that many asterisks, and 0 stays
						// "0", replacing any earlier rating.
						if (string.IsNullOrEmpty(this.Rating) || (!string.IsNullOrEmpty(metaRating)))
						{
							//0, 1, 2, 3, 4 or 5.
							switch (metaRating)
							{
								case "0":
									this.Rating = "0";
									break;
								case "1":
									this.Rating = "*";
									break;
								case "2":
									this.Rating = "**";
									break;
								case "3":
									this.Rating = "***";
									break;
								case "4":
									this.Rating = "****";
									break;
								case "5":
									this.Rating = "*****";
									break;
							}
						}
						string metaEnergy = iniMDF.IniReadValue("General", "Energy");
						float metaCuePower = -1F;
						// A missing or unparsable CuePower falls back to -1, which the later BPM
						// check skips; the value is parsed with the invariant culture, so the
						// decimal separator is '.'.
						if (!float.TryParse(iniMDF.IniReadValue("General", "CuePower"), NumberStyles.Number, CultureInfo.InvariantCulture, out metaCuePower)) { metaCuePower = -1F; }
						string metaCueCT = iniMDF.IniReadValue("General", "BPM");

						string metaIsrc = iniMDF.IniReadValue("Cart", "Isrc");
						string metaCueAlbum = iniMDF.IniReadValue("Cart", "ALBUM");
						string metaCuePublisher = iniMDF.IniReadValue("Cart", "PUBLISHER");
						long metaEventCueOutPosition = 0L;
						// These positions are whole milliseconds. A missing or unparsable value
						// becomes 0, and every use below requires a value above 0.
						if (!long.TryParse(iniMDF.IniReadValue("CueEdit", "EventCueOutPosition"), NumberStyles.Integer, CultureInfo.InvariantCulture, out metaEventCueOutPosition)) { metaEventCueOutPosition = 0L; }
						long metaEventCueInPosition = 0L;
						if (!long.TryParse(iniMDF.IniReadValue("CueEdit", "EventCueInPosition"), NumberStyles.Integer, CultureInfo.InvariantCulture, out metaEventCueInPosition)) { metaEventCueInPosition = 0L; }
						long metaCueInPos = 0L;
						if (!long.TryParse(iniMDF.IniReadValue("CueEdit", "CueInPos"), NumberStyles.Integer, CultureInfo.InvariantCulture, out metaCueInPos)) { metaCueInPos = 0L; }
						long metaCueRampPosition = 0L;
						if (!long.TryParse(iniMDF.IniReadValue("CueEdit", "CueRampPosistion"), NumberStyles.Integer, CultureInfo.InvariantCulture, out metaCueRampPosition)) { metaCueRampPosition = 0L; }
						long metaCueNextPosition = 0L;
						if (!long.TryParse(iniMDF.IniReadValue("CueEdit", "CueNextPosition"), NumberStyles.Integer, CultureInfo.InvariantCulture, out metaCueNextPosition)) { metaCueNextPosition = 0L; }


						// The title is replaced when the entry has none, or when it still equals
						// the file name without extension and the file has a title. In the first
						// case an empty file title is written too.
						if ((string.IsNullOrEmpty(this.Title)) ||
							((!string.IsNullOrEmpty(metaTitle)) && (this.Title.Equals(PlayerHelper.GetFileNameWithoutExtension(this.EffectiveFilename)))))
						{
							this.Title = metaTitle;
						}
						if ((string.IsNullOrEmpty(this.Artist)) && (!string.IsNullOrEmpty(metaData)))
						{
							this.Artist = metaData;
						}
						// TrackEndIndicator is filled only while it is still a space. The listed
						// lower-cased tokens pick '\' or '|', and any other text leaves it as a
						// space.
						if ((this.TrackEndIndicator == ' ') && (!string.IsNullOrEmpty(metaCueCF)))
						{
							string trackEndIndicator = metaCueCF.ToLower();
							switch (trackEndIndicator)
							{
								case @"false":
								case "f":
								case @"falsch":
								case "s":
									this.TrackEndIndicator = '\\';
									break;
								case "true":
								case "t":
								case "wahr":
								case "n":
									this.TrackEndIndicator = '|';
									break;
							}
						}
						if ((string.IsNullOrEmpty(this.Grouping)) && (!string.IsNullOrEmpty(metaGrouping)))
						{
							this.Grouping = metaGrouping;
						}
						if (this.TAGs != null)
						{
							if ((string.IsNullOrEmpty(this.TAGs.energy)) && (!string.IsNullOrEmpty(metaEnergy)))
							{
								this.TAGs.energy = metaEnergy;
							}
						}
						if ((string.IsNullOrEmpty(this.Album)) && (!string.IsNullOrEmpty(metaCueAlbum)))
						{
							this.Album = metaCueAlbum;
						}
						if (this.TAGs != null)
						{
							if ((string.IsNullOrEmpty(this.TAGs.publisher)) && (!string.IsNullOrEmpty(metaCuePublisher)))
							{
								this.TAGs.publisher = metaCuePublisher;
							}
						}
						if ((string.IsNullOrEmpty(this.Year)) && (!string.IsNullOrEmpty(metaYear)))
						{
							this.Year = metaYear;
						}
						// CuePower from the file fills BPM only when BPM is below 0 and the file
						// value is positive.
						if ((this.BPM < 0F) && (metaCuePower > 0F))
						{
							this.BPM = metaCuePower;
						}
						// The BPM key's text is lower-cased and mapped to an entry type only while
						// the type is Unknown; text outside the listed cases leaves it Unknown.
						if ((this.EntryType == MediaEntryType.Unknown) && (!string.IsNullOrEmpty(metaCueCT)))
						{
							string entryType = metaCueCT.ToLower();
							switch (entryType)
							{
								case @"music":
								case @"musik":
								case @"musi":
									this.EntryType = MediaEntryType.Music;
									break;
								case @"announcement":
								case "ansage":
									this.EntryType = MediaEntryType.Announcement;
									break;
								case @"news":
									this.EntryType = MediaEntryType.News;
									break;
								case "advertising":
								case "werbung":
									this.EntryType = MediaEntryType.Advertising;
									break;
								case "automation":
									this.EntryType = MediaEntryType.Automation;
									break;
								case "report":
									this.EntryType = MediaEntryType.Report;
									break;
								case @"jingle":
									this.EntryType = MediaEntryType.Jingle;
									break;
								case @"soundbit":
									this.EntryType = MediaEntryType.SoundBit;
									break;
								case @"sound-effect":
									this.EntryType = MediaEntryType.SoundEffect;
									break;
								case @"liner":
									this.EntryType = MediaEntryType.Liner;
									break;
								case @"promo":
									this.EntryType = MediaEntryType.Promo;
									break;
								case @"commercial":
									this.EntryType = MediaEntryType.Commercial;
									break;
								case @"sweeper":
									this.EntryType = MediaEntryType.Sweeper;
									break;
								case @"dropin":
									this.EntryType = MediaEntryType.DropIn;
									break;
								case "stationid":
									this.EntryType = MediaEntryType.StationID;
									break;
								case @"bed":
									this.EntryType = MediaEntryType.Bed;
									break;
								case @"musictrack2":
									this.EntryType = MediaEntryType.Music2;
									break;
								case "show":
									this.EntryType = MediaEntryType.Show;
									break;
								case "other":
									this.EntryType = MediaEntryType.Other;
									break;
								case @"traffic":
									this.EntryType = MediaEntryType.Traffic;
									break;
								case "misc":
									this.EntryType = MediaEntryType.Miscellaneous;
									break;
								case "user1":
									this.EntryType = MediaEntryType.User1;
									break;
								case "user2":
									this.EntryType = MediaEntryType.User2;
									break;
								case "user3":
									this.EntryType = MediaEntryType.User3;
									break;
								case "user4":
									this.EntryType = MediaEntryType.User4;
									break;
							}
						}
						if ((string.IsNullOrEmpty(this.ISRC)) && (!string.IsNullOrEmpty(metaIsrc)))
						{
							this.ISRC = metaIsrc;
						}
						// A hook cue point is built only when the entry has none yet and the file
						// has a positive event cue-in or cue-out position. For example, 2500 and
						// 180000 ms become CueIn 2.5 s and CueOut 180 s, and the other six fields
						// stay at their unset markers.
						CuePoint cpHook = GetCuePoint("HOOK");
						if (cpHook == null)
						{
							if ((metaEventCueInPosition > 0) ||
								(metaEventCueOutPosition > 0))
							{
								cpHook = new CuePoint(
									TimeSpan.FromMilliseconds(metaEventCueInPosition).TotalSeconds,
									-1.0, -1.0, -1.0, double.MaxValue, double.MaxValue, double.MaxValue,
									TimeSpan.FromMilliseconds(metaEventCueOutPosition).TotalSeconds);
								// The new hook is passed, together with the mixing configuration
								// for the entry's type, to the validation call before it is stored
								// under HOOK.
								PlayerHelper.ValidateHookCuePoint(this, cpHook,
									xP.Ga.MixingConfig.MixingConfigs[this.EntryType], false);
								SetCuePoint("HOOK", cpHook);
							}
						}
						// Each of CueIn, Ramp and Next is filled only while it still holds its
						// unset marker, and only from a positive millisecond value.
						if ((this._cuein == -1.0) && (metaCueInPos > 0))
						{
							this.CueIn = TimeSpan.FromMilliseconds(metaCueInPos).TotalSeconds;
						}
						if ((this._ramp == -1.0) && (metaCueRampPosition > 0))
						{
							this.Ramp = TimeSpan.FromMilliseconds(metaCueRampPosition).TotalSeconds;
						}
						if ((this._next == double.MaxValue) && (metaCueNextPosition > 0))
						{
							this.Next = TimeSpan.FromMilliseconds(metaCueNextPosition).TotalSeconds;
						}

						// A CueIn later than FullLevel clears FullLevel; for example, CueIn 5 with
						// FullLevel 3 sets FullLevel to -1.
						if (this._cuein > this._fulllevel)
						{
							this._fulllevel = -1;
						}

						// FullLevel, and then CueIn, is cleared when it reaches the duration or
						// lies after CueOut.
						if (this._fulllevel >= this.Duration.TotalSeconds ||
							this._fulllevel > this._cueout)
						{
							this.FullLevel = -1;
						}

						if (this._cuein >= this.Duration.TotalSeconds ||
							this._cuein > this._cueout)
						{
							this.CueIn = -1;
						}

						// FadeOut is reset when it falls before FullLevel or CueIn, and Next and
						// CueOut when they fall before CueIn. An end-side field still at
						// double.MaxValue is never reset by these checks.
						if (this._fadeout < this._fulllevel || this._fadeout < this._cuein)
						{
							this.FadeOut = double.MaxValue;
						}

						if (this._next < this._cuein)
						{
							this.Next = double.MaxValue;
						}

						if (this._cueout < this._cuein)
						{
							this.CueOut = double.MaxValue;
						}
						retVal = true;
					}
					return retVal;
				}
			}
			catch
			{
			}
			// Reached only after an exception is swallowed above; any fields already updated
			// before the exception keep their new values.
			return false;
		}

	}
	#endregion
}
