/*
 * Converts loosely typed values (strings, boxed ints or enum values) into MediaEntry's enum types
 * and turns rating text into star strings. It also writes an entry's metadata either to a ".mad"
 * sidecar file beside the media file or to a string. The converters catch every exception and
 * return a fixed fallback, so callers never see a parse failure. Both writers set up
 * XmlWriterSettings and hand the XML content to SaveMetaData, whose bool result decides whether
 * the output is kept or discarded.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.XPath;

namespace ProppFrexx
{
    public partial class MediaEntry:IComparable, IEquatable<MediaEntry>
    {
        // converters
        // -----------------------------------------
        public static MediaEntryType ToMediaEntryType(object o)
        {
            // Any exception raised during conversion is swallowed, and the method falls through to
            // return Undefined.
            try
            {
                if (o is string)
                {
                    int intVal = 0;
                    // A numeric string is cast straight to the enum with no check that the value
                    // names a member, so "7" yields (MediaEntryType)7 whether or not that member
                    // exists.
                    var isInt = int.TryParse(o as string, out intVal);
                    if (isInt)
                    {
                        return (MediaEntryType)intVal;
                    }

                    MediaEntryType v;
                    // This matches member names without regard to case, so "jingle" and "JINGLE"
                    // both succeed here before the alias switch is reached.
                    var isParsed = Enum.TryParse(o as string, true, out v);
                    if (isParsed)
                    {
                        return v;
                    }
                    // Music is the fallback for strings: an unrecognised word such as "xyz"
                    // returns Music, not Undefined, unlike unrecognised non-string inputs.
                    var val=MediaEntryType.Music;

                    // ToLower uses the current culture; the cases below map aliases and
                    // single-letter codes that Enum.TryParse did not accept.
                    switch (((string)o).ToLower())
                    {
                        case "promo":val = MediaEntryType.Promo; break;
                        case "logo":val = MediaEntryType.Logo; break;
                        case "liner":val = MediaEntryType.Liner; break;
                        case "intro":val = MediaEntryType.Intro; break;

                        case "news":val = MediaEntryType.News; break;
                        case "local":val = MediaEntryType.Local; break;
                        case "advertising":val = MediaEntryType.Advertising; break;
                        case "jingle":val = MediaEntryType.Jingle; break;
                        case "sweeper":val = MediaEntryType.Sweeper; break;
                        case "spot":val = MediaEntryType.Spot; break;
                        case "stationid":val = MediaEntryType.StationID; break;
                        case "sports":val = MediaEntryType.Sports; break;
                        case "bed":val = MediaEntryType.Bed; break;
                        case "hot":val = MediaEntryType.Hot; break;

                        case "1":val = MediaEntryType.User1; break;
                        case "2":val = MediaEntryType.Music2; break;
                        case "3":val = MediaEntryType.User3; break;
                        case "4":val = MediaEntryType.User4; break;
                        case "weather":val = MediaEntryType.Weather; break;

                        case "music2":val = MediaEntryType.Music2; break;

                        case "traffic":val = MediaEntryType.Traffic; break;
                        case "show":val = MediaEntryType.Show; break;
                        case "other":val = MediaEntryType.Other; break;
                        case "misc":val = MediaEntryType.Miscellaneous; break;

                        // Each single letter selects one type, and several of them duplicate a
                        // longer alias, so "b" and "bed" both give Bed.
                        case "a":val = MediaEntryType.Report; break;
                        case "b":val = MediaEntryType.Bed; break;
                        case "c":val = MediaEntryType.Commercial; break;
                        case "d":val = MediaEntryType.DropIn; break;
                        case "e":val = MediaEntryType.Sweeper; break;
                        case "g":val = MediaEntryType.Logo; break;
                        case "h":val = MediaEntryType.Other; break;
                        case "i":val = MediaEntryType.StationID; break;
                        case "j":val = MediaEntryType.Jingle; break;
                        case "l":val = MediaEntryType.Liner; break;
                        case "m":val = MediaEntryType.Music; break;
                        case "n":val = MediaEntryType.News; break;
                        case "o":val = MediaEntryType.Miscellaneous; break;
                        case "p":val = MediaEntryType.Advertising; break;
                        case "r":val = MediaEntryType.Local; break;
                        case "s":val = MediaEntryType.Sports; break;
                        case "t":val = MediaEntryType.Traffic; break;
                        case "v":val = MediaEntryType.Announcement; break;
                        case "w":val = MediaEntryType.Weather; break;
                        case "x":val = MediaEntryType.Intro; break;
                    }

                    return val;
                }
                // Only a boxed int takes this path; a boxed long, short or null is none of the
                // accepted types and returns Undefined.
                if (o is int)
                {
                    return (MediaEntryType)Convert.ToInt32(o);
                }
                if (!(o is MediaEntryType))
                {
                    return MediaEntryType.Undefined;
                }
                return (MediaEntryType)o;
            }
            catch
            {

            }
            return MediaEntryType.Undefined;
        }

        /// <summary>
        /// Converts to TrackEventType; unknown names, null and unsupported types all yield
        /// TrackInsert.
        /// </summary>
        public static TrackEventType ToTrackEventType(object o)
        {
            try
            {
                if (o is string)
                {
                    int num = 0;
                    if (int.TryParse(o as string, out num))
                    {
                        // The byte cast wraps in unchecked context, so "300" becomes 44 (300 -
                        // 256) before the enum cast.
                        return (TrackEventType)(byte)num;
                    }
                    // Enum.Parse throws on an unknown name, and the catch below turns that into
                    // TrackInsert.
                    return (TrackEventType)Enum.Parse(typeof(TrackEventType), o as string, true);
                }
                if (o is int)
                {
                    return (TrackEventType)(byte)Convert.ToInt32(o);
                }
                if (!(o is TrackEventType))
                {
                    return TrackEventType.TrackInsert;
                }
                return (TrackEventType)o;
            }
            catch
            {
            }
            return TrackEventType.TrackInsert;
        }

        /// <summary>
        /// Converts to TrackInsertTransition, with None as the fallback for unknown names, null and
        /// unsupported types.
        /// </summary>
        public static TrackInsertTransition ToTrackInsertTransitionType(object o)
        {
            try
            {
                if (o is string)
                {
                    int num = 0;
                    if (int.TryParse(o as string, out num))
                    {
                        // The short cast wraps out-of-range numbers, so "70000" becomes 4464
                        // (70000 - 65536).
                        return (TrackInsertTransition)(short)num;
                    }
                    return (TrackInsertTransition)Enum.Parse(typeof(TrackInsertTransition), o as string, true);
                }
                if (o is int)
                {
                    return (TrackInsertTransition)(short)Convert.ToInt32(o);
                }
                if (!(o is TrackInsertTransition))
                {
                    return TrackInsertTransition.None;
                }
                return (TrackInsertTransition)o;
            }
            catch
            {
            }
            return TrackInsertTransition.None;
        }

        /// <summary>
        /// Converts to MediaEntryOptions, with None as the fallback for unparseable or unsupported
        /// input.
        /// </summary>
        public static MediaEntryOptions ToMediaEntryOptions(object o)
        {
            try
            {
                if (o is string)
                {
                    int num = 0;
                    var s = o as string;
                    if (int.TryParse(s, out num))
                    {
                        // Unlike the two converters above, the full int is cast with no narrowing.
                        return (MediaEntryOptions)num;
                    }
                    // A comma-separated list of names parses to the bitwise OR of the named
                    // members, so several options can be combined in one string.
                    return (MediaEntryOptions)Enum.Parse(typeof(MediaEntryOptions), o as string, true);
                }
                if (o is int)
                {
                    return (MediaEntryOptions)Convert.ToInt32(o);
                }
                if (!(o is MediaEntryOptions))
                {
                    return MediaEntryOptions.None;
                }
                return (MediaEntryOptions)o;
            }
            catch
            {
            }
            return MediaEntryOptions.None;
        }
        /// <summary>
        /// Maps a rating to a string of one to five asterisks, or to an empty string when the
        /// rating is empty or unrecognised.
        /// </summary>
        public static string RatingToStars(string rating)
        {
            if (string.IsNullOrEmpty(rating))
            {
                return string.Empty;
            }
            int length = 0;
            try
            {
                uint ratingNum;
                if (uint.TryParse(rating, out ratingNum))
                {
                    // A numeric rating is split into 20-point bands: "65" gives 4 stars, "20"
                    // gives 1 and "0" gives none, and anything above 100 still gives 5.
                    if (ratingNum > 80) { length = 5; }
                    else if (ratingNum > 60) { length = 4; }
                    else if (ratingNum > 40) { length = 3; }
                    else if (ratingNum > 20) { length = 2; }
                    else if (ratingNum > 0) { length = 1; }
                    else length = 0;
                }
                else
                {
                    // maybe it's stars...
                    switch (rating.ToLower())
                    {
                        // Text that fails the unsigned parse, such as "-5", is matched against
                        // these labels; no match leaves length at 0.
                        case "*****":
                        case "excellent":
                        case "very good":
                            length = 5;
                            break;
                        case "****":
                        case "good":
                            length = 4;
                            break;
                        case "***":
                        case "okay":
                            length = 3;
                            break;
                        case "**":
                        case "bad":
                            length = 2;
                            break;
                        case "*":
                        case "poor":
                            length = 1;
                            break;
                    }
                }
            }
            catch 
            { 
            }
            // A length of 0 yields an empty string rather than null.
            return new string('*', length);
        }

        /// <summary>
        /// Returns true when the sidecar is missing or was deleted, and false only when there is no
        /// Filename or File.Delete throws.
        /// </summary>
        public bool RemoveMetaDataFile()
        {
            if (string.IsNullOrEmpty(Filename))
            {
                return false;
            }
            try
            {
                // The sidecar path is the full media filename with ".mad" appended, so "song.mp3"
                // becomes "song.mp3.mad".
                string srcFile = Filename + ".mad";
                if (File.Exists(srcFile))
                {
                    File.Delete(srcFile);
                }
                return true;
            }
            catch
            {

            }
            return false;
        }

        /// <summary>
        /// Only audio entries that are not URLs get a sidecar file; all other entries return false
        /// at once.
        /// </summary>
        public bool SaveMetaDataToFile(bool overwrite)
        {
            if (string.IsNullOrEmpty(Filename) || (!IsAudioFile) || IsURL)
            {
                return false;
            }
            bool res = false;

            string srcFile = Filename + ".mad";

            try
            {
                // Returning here skips the cleanup block below, so an existing sidecar is left
                // intact when overwrite is false.
                if ((!overwrite) && File.Exists(srcFile))
                {
                    return false;
                }
                var ws = new XmlWriterSettings();
                ws.Indent = true;
                ws.IndentChars = "  ";
                ws.NewLineChars = Environment.NewLine;
                // With character checking off, characters that are invalid in XML are written out
                // as they are instead of throwing.
                ws.CheckCharacters=false;
                using (var streamWriter = XmlWriter.Create(srcFile, ws))
                {
                    // By the parameter order of the overload below, this writes with full=true,
                    // saveTrackTAG=false and forceAll=false.
                    res = SaveMetaData(streamWriter, true, false,false);
                }
            }
            catch
            {
            }

            try
            {
                // A failed save removes whatever file exists at the path, whether it is partial
                // output or an older sidecar that overwrite=true had already replaced.
                if (!res && File.Exists(srcFile))
                {
                    File.Delete(srcFile);
                }
            }
            catch { }
            return res;
        }
        /// <summary>
        /// Shorthand for the full overload with full set to true.
        /// </summary>
        public string SaveMetaDataToString(Encoding encoding, bool saveTrackTAG, bool forceAll=false)
        {
            return SaveMetaDataToString(encoding, true, saveTrackTAG, forceAll);
        }

        /// <summary>
        /// Returns null for non-audio or URL entries, on any exception, or when SaveMetaData
        /// reports failure.
        /// </summary>
        public string SaveMetaDataToString(Encoding encoding, bool full, bool saveTrackTAG, bool forceAll=false)
        {
            if (!IsAudioFile || IsURL)
            {
                return null;
            }
            string res = null;
            try
            {
                var ws = new XmlWriterSettings();
                ws.Indent = false;
                ws.NewLineChars = Environment.NewLine;
                // XmlWriter ignores this setting when it writes to a TextWriter, so the string
                // writer's own encoding governs any XML declaration.
                ws.Encoding = encoding;
                ws.CheckCharacters = false;
                using (var stringWriter = new Utf8StringWriter(encoding))
                {
                    using (var streamWriter = XmlWriter.Create(stringWriter, ws))
                    {
                        if (SaveMetaData(streamWriter, full, saveTrackTAG,forceAll))
                        {
                            // The text is captured only when SaveMetaData returns true; otherwise
                            // res stays null.
                            res = stringWriter.ToString();

                        }
                    }
                }
            }
            catch
            {
            }
            return res;
        }
    }

}
