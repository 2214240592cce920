/*
 * Pulls cue positions, fade lengths and descriptive fields that other tools store inside
 * audio-file tags, and merges them into this media entry without overwriting values it already
 * holds. Three readers walk the native ID3 tag strings exposed by BASS tag reading: one takes XML
 * out of the first COMM frame and hands it to ReadmAirListMetaData, one splits the first PRIV
 * frame into '&'-separated commands in seconds, and one maps four-letter frame IDs to millisecond
 * positions plus gender and rating text. The fourth opens the file with TagLib and reads user data
 * from RIFF INFO or, failing that, ID3v2 tags. Cue properties count as empty while they still hold
 * -1 or double.MaxValue. A fade pair found by the second or third reader is stored as a "Fade Out"
 * cue point only when none exists yet.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using Un4seen.Bass;
using Un4seen.Bass.AddOn.Fx;
using Un4seen.Bass.AddOn.Tags;

namespace ProppFrexx
{
    public partial class MediaEntry : IComparable, IEquatable<MediaEntry>
    {
        #region Private Methods

        /// <summary>
        /// Returns the result of ReadmAirListMetaData on the XML found in the first ID3 COMM frame.
        /// It returns false when the entry is a URL, no tag data can be obtained, no COMM frame has
        /// text, or reading throws.
        /// </summary>
        private bool mAirListTryReadMetaDataTAG(TAG_INFO tags)
        {
            // URL entries are rejected because the fallback below reads tags from tags.filename.
            if (tags == null || IsURL)
            {
                return false;
            }

            TAG_INFO fromfile = null;
            // A TAG_INFO with zero or one native tag string is treated as lacking the raw frame
            // list, so the file is read again with native tag evaluation switched on. With two or
            // more strings, the passed tags are used as they are.
            if (tags.NativeTagsCount <= 1)
            {
                // EvalNativeTAGs is a static switch on BassTags, so it is turned on only around
                // this single read.
                BassTags.EvalNativeTAGs = true;
                try
                {
                    fromfile = BassTags.BASS_TAG_GetFromFile(tags.filename, false, false);
                }
                catch
                {
                }
                // This reset runs after the empty catch as well, so a throwing read still leaves
                // native evaluation off for later callers and leaves fromfile null.
                BassTags.EvalNativeTAGs = false;
            }
            else
            {
                fromfile = tags;
            }

            if (fromfile == null)
                return false;

            bool ret = false;
            string field = string.Empty;
            // Worked example: the string "ID3:COMM:<x/>" splits into ["ID3", "COMM:<x/>"]. The
            // second part starts with COMM, so it splits again into ["COMM", "<x/>"], and field
            // becomes "<x/>".
            foreach (string strID3 in fromfile.NativeTags)
            {
                if (strID3.StartsWith("ID3"))
                {
                    string[] split1 = strID3.Split(new char[] { '=', ':' }, 2);
                    if (split1 != null && split1.Length == 2 && split1[1].Trim().StartsWith("COMM"))
                    {
                        string[] split3 = split1[1].Split(new char[] { '=', ':' }, 2);
                        if (split3 != null && split3.Length == 2)
                        {
                            field = split3[1];
                            // Only the first COMM frame with a value part is used; later comment
                            // frames are ignored.
                            break;
                        }
                    }
                }
            }

            if (!string.IsNullOrEmpty(field))
            {
                try
                {
                    XmlReaderSettings mAirListSettings = new XmlReaderSettings();
                    mAirListSettings.IgnoreComments = true;
                    mAirListSettings.IgnoreProcessingInstructions = true;
                    mAirListSettings.IgnoreWhitespace = true;
                    // Turning CheckCharacters off lets the reader accept characters that XML would
                    // otherwise reject, which tag text may contain.
                    mAirListSettings.CheckCharacters = false;

                    // Scan the data until we find the XML data.

                    int pos = 0;
                    while (pos < field.Length && field[pos] != '<')
                        pos++;

                    // When no '<' exists, pos equals field.Length and the substring is empty, so
                    // the reader gets an empty document. When the text already starts with '<', it
                    // is passed unchanged.
                    if (pos > 0)
                        field = field.Substring(pos);

                    using (XmlReader reader = XmlReader.Create(new StringReader(field), mAirListSettings))
                    {
                        // The reader is disposed by the using block. Any exception from XML
                        // parsing or from ReadmAirListMetaData is swallowed, leaving ret false.
                        ret = ReadmAirListMetaData(reader);
                    }
                }
                catch { }
            }

            return ret;
        }

        /// <summary>
        /// Applies cue values from the first ID3 PRIV frame, whose text is a list of
        /// '&amp;'-separated commands made of a two-letter key, '=' and a number of seconds. Only
        /// properties still at their empty values are written.
        /// </summary>
        private bool radioDJTryReadMetaDataTAG(TAG_INFO tags)
        {
            if (tags == null || IsURL)
            {
                return false;
            }

            // The same re-read rule applies as in the COMM reader: with one native tag string or
            // fewer, the file is read again with EvalNativeTAGs briefly switched on.
            TAG_INFO fromfile = null;
            if (tags.NativeTagsCount <= 1)
            {
                BassTags.EvalNativeTAGs = true;
                try
                {
                    fromfile = BassTags.BASS_TAG_GetFromFile(tags.filename, false, false);
                }
                catch
                {
                }
                // The switch is reset even when the read throws, because the catch is empty and
                // execution continues here.
                BassTags.EvalNativeTAGs = false;
            }
            else
            {
                fromfile = tags;
            }

            if (fromfile == null)
                return false;
            
            // RadioDJ support
            bool ret = false;
            string field = string.Empty;
            foreach (string strID3 in fromfile.NativeTags)
            {
                if (strID3.StartsWith("ID3"))
                {
                    string[] split1 = strID3.Split(new char[] { '=', ':'}, 2);
                    // Example: "ID3:PRIV:ss=1.5&se=200" gives field "ss=1.5&se=200", since each
                    // split keeps at most two parts and the '=' signs stay inside the value.
                    if (split1 != null && split1.Length == 2 && split1[1].Trim().StartsWith("PRIV"))
                    {
                        string[] split3 = split1[1].Split(new char[] { '=', ':'}, 2);
                        if (split3 != null && split3.Length == 2)
                        {
                            field = split3[1];
                            break;
                        }
                    }
                }
            }

            if (!string.IsNullOrEmpty(field))
            {
                try
                {
                    // Example: "ss=1.5&se=200" yields the commands "ss=1.5" and "se=200". An empty
                    // or unknown command matches no branch and is skipped.
                    string[] commands = field.Split(new char[] { '&' });
                    if (commands != null)
                    {
                        // Fade-in and fade-out lengths are only collected inside the loop. After
                        // the loop they are combined into one "Fade Out" cue point.
                        double fadeoutIn = 0;
                        double fadeoutOut = 0;
                        foreach (string command in commands)
                    {
                        // Each cue key is written only while its property is still empty: -1 for
                        // CueIn, FullLevel and Ramp, and double.MaxValue for Next and CueOut. This
                        // means existing values win, and the first valid occurrence of a key wins
                        // over later repeats.
                        if (command.StartsWith("ss=") && CueIn == -1)
                        {
                            double cueIn = 0;
                            // Parsing uses the invariant culture, so "1.5" reads as 1.5 under any
                            // locale. A value greater than the file duration in seconds is
                            // dropped.
                            if (double.TryParse(command.Substring(3), NumberStyles.Float, CultureInfo.InvariantCulture, out cueIn) && cueIn <= Duration.TotalSeconds)
                                CueIn = cueIn;
                        }
                        else
                        if (command.StartsWith("fb=") && FullLevel == -1)
                        {
                            double fullLevel = 0;
                            if (double.TryParse(command.Substring(3), NumberStyles.Float, CultureInfo.InvariantCulture, out fullLevel) && fullLevel <= Duration.TotalSeconds)
                                FullLevel = fullLevel;
                        }
                        else
                        if (command.StartsWith("hd=") && Ramp == -1)
                        {
                            double ramp = 0;
                            if (double.TryParse(command.Substring(3), NumberStyles.Float, CultureInfo.InvariantCulture, out ramp) && ramp <= Duration.TotalSeconds)
                                Ramp = ramp;
                        }
                        else
                        if (command.StartsWith("fe=") && Next == double.MaxValue)
                        {
                            double next = 0;
                            if (double.TryParse(command.Substring(3), NumberStyles.Float, CultureInfo.InvariantCulture, out next) && next <= Duration.TotalSeconds)
                                Next = next;
                        }
                        else
                        if (command.StartsWith("se=") && CueOut == double.MaxValue)
                        {
                            double cueOut = 0;
                            if (double.TryParse(command.Substring(3), NumberStyles.Float, CultureInfo.InvariantCulture, out cueOut) && cueOut <= Duration.TotalSeconds)
                                CueOut = cueOut;
                        }
                        else
                        if (command.StartsWith("xi="))
                        {
                            double xi = 0;
                            if (double.TryParse(command.Substring(3), NumberStyles.Float, CultureInfo.InvariantCulture, out xi) && xi <= Duration.TotalSeconds)
                                fadeoutIn = xi;
                        }
                        else
                        if (command.StartsWith("xo="))
                        {
                            double xo = 0;
                            if (double.TryParse(command.Substring(3), NumberStyles.Float, CultureInfo.InvariantCulture, out xo) && xo <= Duration.TotalSeconds)
                                fadeoutOut = xo;
                        }

                    }

                    // An existing "Fade Out" cue point is left untouched. Otherwise one is created
                    // only when at least one of the two lengths is positive.
                    CuePoint cuePoint = GetCuePoint("Fade Out");
                    if (cuePoint == null)
                    {
                        if (fadeoutIn > 0 || fadeoutOut > 0)
                        {
                            // The fade-in length goes into the first argument and the fade-out
                            // length into the last; the six slots between are passed as -1 or
                            // double.MaxValue.
                            cuePoint = new CuePoint(fadeoutIn, -1, -1, -1, double.MaxValue, double.MaxValue, double.MaxValue, fadeoutOut);
                            // The new point is passed through ValidateHookCuePoint with the mixing
                            // configuration for this entry's type before it is stored under the
                            // name "Fade Out".
                            PlayerHelper.ValidateHookCuePoint(this, cuePoint, PlayerConfig.MixingConfigs[EntryType], false);
                            SetCuePoint("Fade Out", cuePoint);
                        }
                    }
                    }
                }
                catch { }
            }

            return ret;
        }

        /// <summary>
        /// Reads four-letter ID3 frame IDs from the native tag list. Gender and rating codes become
        /// text on the passed TAG_INFO, not on the re-read copy. Millisecond positions become cue
        /// properties in seconds, and fade lengths may become a "Fade Out" cue point.
        /// </summary>
        private bool RadioBOSSTryReadMetaDataTAG(TAG_INFO tags)
        {
            if (tags == null || IsURL)
            {
                return false;
            }

            // The same re-read rule applies as in the other native readers, including resetting
            // EvalNativeTAGs after a failed read.
            TAG_INFO fromfile = null;
            if (tags.NativeTagsCount <= 1)
            {
                BassTags.EvalNativeTAGs = true;
                try
                {
                    fromfile = BassTags.BASS_TAG_GetFromFile(tags.filename, false, false);
                }
                catch
                {
                }
                BassTags.EvalNativeTAGs = false;
            }
            else
            {
                fromfile = tags;
            }

            if (fromfile == null)
                return false;

            // RadioBOSS support
            bool ret = false;
            long val = 0;
            // These three hold positions measured from the start of the file, with double.MaxValue
            // meaning the frame was absent. They are turned into distances before the end only
            // after the loop, once CueOut is final.
            double overlapStart = double.MaxValue;
            double fadeStart = double.MaxValue;
            double nextStart = double.MaxValue;
            double xi = 0;
            double xo = 0;

            foreach (string strID3 in fromfile.NativeTags)
            {
                if (strID3.StartsWith("ID3"))
                {
                    // TrimEnd drops trailing whitespace, and the split keeps at most three parts.
                    // For example, "ID3:strt:1500" gives ["ID3", "strt", "1500"], and any further
                    // ':' or '=' stays inside the third part.
                    string[] split1 = strID3.TrimEnd().Split(new char[] { '=', ':'}, 3);
                    if (split1 != null && split1.Length == 3)
                    {
                        // Frame IDs are matched after TrimEnd and lowercasing, so "STRT" and "strt
                        // " both select the strt case.
                        switch (split1[1].TrimEnd().ToLower())
                        {
                            case "gndr":
                                // Codes 1 to 7 become fixed gender text. Any other value is copied
                                // through as it stands after TrimEnd.
                                switch (split1[2].TrimEnd())
                                {
                                    case "1":
                                        tags.gender = "Male";
                                        break;
                                    case "2":
                                        tags.gender = "Female";
                                        break;
                                    case "3":
                                        tags.gender = "Mixed";
                                        break;
                                    case "4":
                                        tags.gender = "Male dominant";
                                        break;
                                    case "5":
                                        tags.gender = "Female dominant";
                                        break;
                                    case "6":
                                        tags.gender = "Instrumental";
                                        break;
                                    case "7":
                                        tags.gender = "Instrumental dominant";
                                        break;
                                    default:
                                        tags.gender = split1[2].TrimEnd();
                                        break;
                                }

                                break;
                            case "rtng":
                                switch (split1[2].TrimEnd())
                                {
                                    case "0":
                                        tags.rating = "No rating";
                                        break;
                                    case "1":
                                        tags.rating = "1 star";
                                        break;
                                    case "2":
                                        tags.rating = "2 stars";
                                        break;
                                    case "3":
                                        tags.rating = "3 stars";
                                        break;
                                    case "4":
                                        tags.rating = "4 stars";
                                        break;
                                    case "5":
                                        tags.rating = "5 stars";
                                        break;
                                    default:
                                        // Codes 0 to 5 become fixed rating text. Anything else is
                                        // wrapped, so "9" becomes "Custom [9]".
                                        tags.rating = "Custom [" + split1[2].TrimEnd() + "]";
                                        break;
                                }

                                break;
                            // Positions are whole milliseconds from 0 up to the duration in
                            // milliseconds, divided by 1000. For example, "1500" becomes CueIn
                            // 1.5, while a negative value, a decimal value or a value past the end
                            // is ignored.
                            case "strt":
                                if (CueIn != -1)
                                    break;

                                val = 0;
                                if (long.TryParse(split1[2].TrimEnd(), NumberStyles.Integer, CultureInfo.InvariantCulture, out val) && val >= 0 && val <= Duration.TotalMilliseconds)
                                    CueIn = val / 1000d;
                                break;
                            case "levl":
                                if (FullLevel != -1) 
                                    break;

                                val = 0;
                                if (long.TryParse(split1[2].TrimEnd(), NumberStyles.Integer, CultureInfo.InvariantCulture, out val) && val >= 0 && val <= Duration.TotalMilliseconds)
                                    FullLevel = val / 1000d;
                                break;
                            case "tmsg":
                                if (Ramp != -1)
                                    break;

                                val = 0;
                                if (long.TryParse(split1[2].TrimEnd(), NumberStyles.Integer, CultureInfo.InvariantCulture, out val) && val >= 0 && val <= Duration.TotalMilliseconds)
                                    Ramp = val / 1000d;
                                break;
                            // The guard checks Outro, but the value goes into fadeStart, which is
                            // converted after the loop.
                            case "outq":
                                if (Outro != double.MaxValue)
                                    break;

                                val = 0;
                                if (long.TryParse(split1[2].TrimEnd(), NumberStyles.Integer, CultureInfo.InvariantCulture, out val) && val >= 0 && val <= Duration.TotalMilliseconds)
                                    fadeStart = val / 1000d;
                                break;
                            // The guard checks FadeOut, while the position is kept in overlapStart
                            // until after the loop.
                            case "endq":
                                if (FadeOut != double.MaxValue)
                                    break;

                                val = 0;
                                if (long.TryParse(split1[2].TrimEnd(), NumberStyles.Integer, CultureInfo.InvariantCulture, out val) && val >= 0 && val <= Duration.TotalMilliseconds)
                                    overlapStart = val / 1000d;
                                break;
                            // The guard checks Next, while the position is kept in nextStart until
                            // after the loop.
                            case "strc":
                                if (Next != double.MaxValue)
                                    break;

                                val = 0;
                                if (long.TryParse(split1[2].TrimEnd(), NumberStyles.Integer, CultureInfo.InvariantCulture, out val) && val >= 0 && val <= Duration.TotalMilliseconds)
                                    nextStart = val / 1000d;
                                break;
                            // CueOut is written directly because the distance calculation after
                            // the loop measures from it.
                            case "endc":
                                if (CueOut != double.MaxValue)
                                    break;

                                val = 0;
                                if (long.TryParse(split1[2].TrimEnd(), NumberStyles.Integer, CultureInfo.InvariantCulture, out val) && val >= 0 && val <= Duration.TotalMilliseconds)
                                    CueOut = val / 1000d;
                                break;
                            // sglq and inol have no emptiness guard, so the last valid occurrence
                            // of each sets the fade-in and fade-out length.
                            case "sglq":
                                val = 0;
                                if (long.TryParse(split1[2].TrimEnd(), NumberStyles.Integer, CultureInfo.InvariantCulture, out val) && val >= 0 && val <= Duration.TotalMilliseconds)
                                    xi = val / 1000d;
                                break;
                            case "inol":
                                val = 0;
                                if (long.TryParse(split1[2].TrimEnd(), NumberStyles.Integer, CultureInfo.InvariantCulture, out val) && val >= 0 && val <= Duration.TotalMilliseconds)
                                    xo = val / 1000d;
                                break;
                        }
                    }
                }
            }

            // end is the cue-out position if one is set, whether from this file or earlier, and
            // the full duration otherwise. Example: a 200 s file with no CueOut and outq 185000
            // gives fadeStart 185 and Outro 15.
            double end = CueOut == double.MaxValue ? Duration.TotalSeconds : CueOut;
            // A sentinel still at double.MaxValue means the frame was absent or rejected, so the
            // property keeps its current value.
            if (fadeStart != double.MaxValue)
                Outro = end - fadeStart;
            if (overlapStart != double.MaxValue)
                FadeOut = end - overlapStart;
            if (nextStart != double.MaxValue)
                Next = end - nextStart;

            // The "Fade Out" rule is the same as in radioDJTryReadMetaDataTAG: nothing is
            // replaced, and a new point needs a positive xi or xo.
            CuePoint cuePoint = GetCuePoint("Fade Out");
            if (cuePoint == null)
            {
                if (xi > 0 || xo > 0)
                {
                    cuePoint = new CuePoint(xi, -1, -1, -1, double.MaxValue, double.MaxValue, double.MaxValue, xo);
                    PlayerHelper.ValidateHookCuePoint(this, cuePoint, PlayerConfig.MixingConfigs[EntryType], false);
                    SetCuePoint("Fade Out", cuePoint);
                }
            }

            return ret;
        }

        /// <summary>
        /// Opens the file with TagLib. If it carries RIFF INFO tags, values keyed by FrameType are
        /// read; otherwise, if it carries ID3v2 tags, values keyed by Apev2Frame are read. It
        /// returns true once past the null and URL check, and exceptions from TagLib.File.Create
        /// are not caught here.
        /// </summary>
        private bool BSITryReadMetaDataTAG(TAG_INFO tags)
        {
            if (tags == null || IsURL)
                return false;

            // The using block disposes the TagLib file when reading is done, including when a
            // later step throws.
            using (TagLib.File file = TagLib.File.Create(tags.filename))
            {
                // RIFF INFO takes priority, so the ID3v2 branch is used only when no RIFF INFO tag
                // exists on disk.
                if ((file.TagTypesOnDisk & TagLib.TagTypes.RiffInfo) == TagLib.TagTypes.RiffInfo)
                {
                    TagLib.Tag tag;
                    // Passing false for create means no tag is added when it is missing; a null
                    // result skips the branch.
                    tag = file.GetTag(TagLib.TagTypes.RiffInfo, false);
                    if (tag != null)
                    {
                        // grouping collects pieces joined with "; ". It is copied to Grouping at
                        // the end only if Grouping is then empty.
                        string grouping = string.Empty;
                        string val = null;

                        // Ramp
                        val = tag.GetUserData(FrameType.Ramp);
                        if (!string.IsNullOrEmpty(val))
                        {
                            // If Grouping currently holds the same text as the ramp value, it is
                            // cleared, so the combined grouping built below can replace it.
                            if (Grouping == val)
                                Grouping = string.Empty;

                            if (Ramp == -1)
                            {
                                int ramp = 0;
                                // The ramp is integer milliseconds parsed with the current
                                // culture; for example, "2500" gives Ramp 2.5.
                                if (int.TryParse(val, out ramp))
                                    Ramp = ramp / 1000d;
                            }
                        }

                        // Outro
                        val = tag.GetUserData(FrameType.Outro);
                        if (!string.IsNullOrEmpty(val) && Next == double.MaxValue)
                        {
                            int outro = 0;
                            if (int.TryParse(val, out outro))
                            {
                                // The value is milliseconds before the end, so 200 s and "15000"
                                // give Next 185. A result at or below zero resets Next to
                                // double.MaxValue.
                                Next = Duration.TotalSeconds - outro / 1000d;
                                if (Next <= 0)
                                    Next = double.MaxValue;
                            }
                        }

                        // ISRC
                        val = tag.GetUserData(FrameType.ISRC);
                        if (!string.IsNullOrEmpty(val))
                        {
                            // A matching ISRC is cleared, and the value is moved into grouping
                            // instead.
                            if (ISRC == val)
                                ISRC = string.Empty;
                            
                            // Example: ISRC "A" and Custom 1 "B" produce grouping "A; B".
                            if (string.IsNullOrEmpty(grouping))
                                grouping = val;
                            else
                                grouping = grouping + "; " + val;
                        }

                        // Artist
                        val = tag.GetUserData(FrameType.Artist);
                        // Artist, Album, Year and Genre are filled only when they are currently
                        // empty.
                        if (!string.IsNullOrEmpty(val) && string.IsNullOrEmpty(Artist))
                            Artist = val;

                        // Album
                        val = tag.GetUserData(FrameType.Album);
                        if (!string.IsNullOrEmpty(val) && string.IsNullOrEmpty(Album))
                            Album = val;

                        // Year
                        val = tag.GetUserData(FrameType.Year);
                        if (!string.IsNullOrEmpty(val) && string.IsNullOrEmpty(Year))
                            Year = val;

                        // Genre
                        val = tag.GetUserData(FrameType.Genre);
                        if (!string.IsNullOrEmpty(val) && string.IsNullOrEmpty(Genre))
                            Genre = val;

                        // BPM
                        val = tag.GetUserData(FrameType.Bpm);
                        if (!string.IsNullOrEmpty(val) && BPM < 0)
                        {
                            float bpm = 0;
                            // BPM is parsed with the invariant culture first and with the current
                            // culture as a fallback, so "120.5" or a locale form like "120,5" can
                            // succeed. Results below 1 are ignored.
                            if (!float.TryParse(val, System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out bpm))
                                float.TryParse(val, out bpm);
                            if (bpm >= 1)
                                BPM = bpm;
                        }

                        // Comment
                        val = tag.GetUserData(FrameType.Comment);
                        if (!string.IsNullOrEmpty(val) && string.IsNullOrEmpty(tags.comment))
                            tags.comment = val;

                        // Composer
                        val = tag.GetUserData(FrameType.Composer);
                        if (!string.IsNullOrEmpty(val))
                        {
                            // Clearing a composer equal to this value lets the Lyricist step below
                            // fill composer; the value itself goes to producer if that is empty.
                            if (tags.composer == val)
                                tags.composer = string.Empty;

                            if (string.IsNullOrEmpty(tags.producer))
                                tags.producer = val;
                        }

                        // Conductor
                        val = tag.GetUserData(FrameType.Conductor);
                        if (!string.IsNullOrEmpty(val)  && string.IsNullOrEmpty(tags.conductor))
                            tags.conductor = val;

                        // Lyricist
                        val = tag.GetUserData(FrameType.Lyricist);
                        if (!string.IsNullOrEmpty(val) && string.IsNullOrEmpty(tags.composer))
                            tags.composer = val;

                        // Publisher
                        val = tag.GetUserData(FrameType.Publisher);
                        if (!string.IsNullOrEmpty(val) && string.IsNullOrEmpty(tags.publisher))
                            tags.publisher = val;

                        // Orchestra
                        val = tag.GetUserData(FrameType.Orchestra);
                        if (!string.IsNullOrEmpty(val))
                        {
                            if (tags.albumartist == val)
                                tags.albumartist = string.Empty;

                            if (string.IsNullOrEmpty(tags.copyright))
                                tags.copyright = val;
                        }

                        // Encoding Agency
                        val = tag.GetUserData(FrameType.EncodingAgency);
                        if (!string.IsNullOrEmpty(val))
                        {
                            if (tags.copyright == val)
                                tags.copyright = string.Empty;

                            if (string.IsNullOrEmpty(tags.encodedby))
                                tags.encodedby = val;
                        }

                        // Track End Indicator
                        val = tag.GetUserData(FrameType.TrackEndIndicator);
                        // A space counts as no indicator. The first character is taken, but the
                        // trimmed value is also checked, so " |" still yields '|' rather than the
                        // leading space.
                        if (!string.IsNullOrEmpty(val) && TrackEndIndicator == ' ')
                        {
                            TrackEndIndicator = val[0];
                            switch (val.Trim())
                            {
                                case "|":
                                    TrackEndIndicator = '|';
                                    break;
                                case @"\":
                                    TrackEndIndicator = '\\';
                                    break;
                            }
                        }

                        // Energy Level
                        val = tag.GetUserData(FrameType.EnergyLevel);
                        if (!string.IsNullOrEmpty(val) && string.IsNullOrEmpty(tags.energy))
                            tags.energy = val;

                        // Mood
                        val = tag.GetUserData(FrameType.Mood);
                        if (!string.IsNullOrEmpty(val) && string.IsNullOrEmpty(tags.mood))
                            tags.mood = val;

                        // Custom 1
                        val = tag.GetUserData(FrameType.Custom1);
                        // Custom 1 only feeds grouping and never sets a property by itself.
                        if (!string.IsNullOrEmpty(val) )
                        {
                            if (string.IsNullOrEmpty(grouping))
                                grouping = val;
                            else
                                grouping = grouping + "; " + val;
                        }

                        // Grouping is only filled when empty; if it was cleared by the Ramp step,
                        // it receives the collected grouping here.
                        if (string.IsNullOrEmpty(Grouping))
                            Grouping = grouping;
                    }
                }

                else
                    if ((file.TagTypesOnDisk & TagLib.TagTypes.Id3v2) == TagLib.TagTypes.Id3v2)
                    {
                    TagLib.Tag tag;
                    tag = file.GetTag(TagLib.TagTypes.Id3v2, false);
                    if (tag != null)
                    {
                        string grouping = string.Empty;
                        string val = null;
                        
                        // Ramp
                        val = tag.GetUserData(Apev2Frame.Ramp);
                        // The ramp is integer milliseconds written only while Ramp is still -1;
                        // for example, "2500" gives 2.5.
                        if (!string.IsNullOrEmpty(val)  && Ramp == -1)
                        {
                            int ramp = 0;
                            if (int.TryParse(val, out ramp))
                                Ramp = ramp / 1000d;
                        }

                        // Outro
                        val = tag.GetUserData(Apev2Frame.Outro);
                        // This uses the same outro arithmetic as the RIFF branch: Next is the
                        // duration minus the milliseconds in seconds, and a result at or below
                        // zero resets it to double.MaxValue.
                        if (!string.IsNullOrEmpty(val) && Next == double.MaxValue)
                        {
                            int outro = 0;
                            if (int.TryParse(val, out outro))
                            {
                                Next = Duration.TotalSeconds - outro / 1000d;
                                if (Next <= 0)
                                    Next = double.MaxValue;
                            }
                        }

                        // Genre
                        val = tag.GetUserData(Apev2Frame.Genre);
                        // In this branch the Genre key feeds grouping instead of the Genre
                        // property.
                        if (!string.IsNullOrEmpty(val) )
                        {
                            if (string.IsNullOrEmpty(grouping))
                                grouping = val;
                            else
                                grouping = grouping + "; " + val;
                        }

                        // Encoding Agency
                        val = tag.GetUserData(Apev2Frame.EncodingAgency);
                        if (!string.IsNullOrEmpty(val) && string.IsNullOrEmpty(tags.encodedby))
                            tags.encodedby = val;

                        // BPM
                        val = tag.GetUserData(Apev2Frame.Bpm);
                        // This uses the same two-culture BPM parse and the same rule that values
                        // below 1 are ignored.
                        if (!string.IsNullOrEmpty(val) && BPM < 0)
                        {
                            float bpm = 0;
                            if (!float.TryParse(val, System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out bpm))
                                float.TryParse(val, out bpm);
                            if (bpm >= 1)
                                BPM = bpm;
                        }

                        // Overlap
                        val = tag.GetUserData(Apev2Frame.Overlap);
                        // Only an exact match with Apev2Frame.Yes adds SuppressFading; the flag is
                        // never removed here.
                        if (val == Apev2Frame.Yes)
                            Options |= MediaEntryOptions.SuppressFading;
                        
                        // Orchestra
                        val = tag.GetUserData(Apev2Frame.Orchestra);
                        if (!string.IsNullOrEmpty(val) && string.IsNullOrEmpty(tags.conductor))
                            tags.conductor = val;

                        // Custom 7
                        val = tag.GetUserData(Apev2Frame.Custom7);
                        // Custom 7 sets the track-end indicator with the same rule as the RIFF
                        // branch: a space means not set, and a trimmed "|" or "\" wins.
                        if (!string.IsNullOrEmpty(val) && TrackEndIndicator == ' ')
                        {
                            TrackEndIndicator = val[0];
                            switch (val.Trim())
                            {
                                case "|":
                                    TrackEndIndicator = '|';
                                    break;
                                case @"\":
                                    TrackEndIndicator = '\\';
                                    break;
                            }
                        }
                        
                        // Custom 6
                        val = tag.GetUserData(Apev2Frame.Custom6);
                        // Custom 6 is appended after any genre text, for example "Rock; X".
                        if (!string.IsNullOrEmpty(val))
                        {
                            if (string.IsNullOrEmpty(grouping))
                                grouping = val;
                            else
                                grouping = grouping + "; " + val;
                        }

                        // Mood
                        val = tag.GetUserData(Apev2Frame.Mood);
                        if (!string.IsNullOrEmpty(val) && string.IsNullOrEmpty(tags.mood))
                            tags.mood = val;

                        // The collected grouping replaces Grouping only when Grouping is empty; an
                        // empty grouping then leaves it empty.
                        if (string.IsNullOrEmpty(Grouping))
                            Grouping = grouping;
                    }
                }
            }        
            // true is returned whether or not either tag type was found or any value was applied.
            return true;
        }

        #endregion Private Methods
    }
}
