/*
 * Reads one wdxc XML block, version "0.1" only, that describes a media item, and copies its
 * metadata and cue times into this entry, filling only values that are still unset. A single
 * forward pass over the block stores every value in local variables. The options, customdata, gain
 * and descdata elements each get their own nested subtree reader, which is closed and stepped past
 * before the outer walk goes on. A conversion step then applies the locals, turns milliseconds
 * into seconds, may add a cue point, and finally resets cue positions that contradict one another
 * or the Duration.
 */
using System;
using System.Xml;
using static ProppFrexx.xP.Ga;

namespace ProppFrexx
{
	public partial class MediaEntry : IComparable, IEquatable<MediaEntry>
	{
        /// <summary>
        /// Returns true once the walk and the conversions finish, including when no wdxc element is
        /// found or its version differs. Returns false for a null reader or a URL entry, or when an
        /// exception escapes the per-element catch. The caller's reader is left in one of three
        /// places: on the wdxc end tag after a full read, on the wdxc start tag when the version
        /// does not match, or at end of file when no wdxc element follows.
        /// </summary>
        private bool ReadmAirListMetaData(XmlReader reader)
        {
            // URL entries return here before the reader is touched, so its position stays
            // unchanged.
            if (reader == null || this.IsURL)
            {
                return false;
            }

            // Stays false only on the early return above or when the outer catch swallows an
            // exception; every path that completes the try sets it to true.
            bool result = false;

            try
            {

                // Parsed values are kept in locals and nothing on the entry changes until the
                // conversion step after the walk. The order in which elements appear therefore
                // does not matter, except that a later duplicate overwrites an earlier one.
                string title = string.Empty;
                string artist = string.Empty;
                string intouch = string.Empty;
                string subcategory = string.Empty;
                // Flags from the children of the options element are ORed in here, so a repeated
                // child sets the same bit again without harm.
                MediaEntryOptions cueentryOptions = MediaEntryOptions.None;
                string trackend = string.Empty;

                // These locals hold milliseconds. 0 means "not given", because every later use
                // first checks that the value is greater than 0.
                long cueout = 0;
                long endtime = 0;
                long cuein = 0;
                long fulllevel = 0;
                long intro = 0;
                long outro = 0;
                long segue = 0;
                long start = 0;
                long stop = 0;
                long instop = 0;
                long outstop = 0;
                long fadeout = 0;
                long overlap = 0;

                // Decibel value read from the element named by AO.ON.bbQ(22262). 0 means no gain
                // was given, and the gain step below then leaves the entry's gain alone.
                double gain = 0;

                // -1 marks "no bpm parsed", the same marker the BPM property is compared with at
                // the end.
                float bpm = -1;

                string genre = string.Empty;
                string mood = string.Empty;
                string grouping = string.Empty;
                string year = string.Empty;

                // Accepts a reader already sitting on the wdxc start tag; otherwise it scans
                // forward in document order to the next wdxc element anywhere after the current
                // position.
                if ((reader.IsStartElement("wdxc") ||
                     reader.ReadToFollowing("wdxc")))
                {
                    // Only an exact "0.1" version attribute is parsed. A missing attribute (null)
                    // or any other version skips all parsing, yet the method still returns true.
                    if (reader.GetAttribute("version") == "0.1")
                    {
                        // The subtree reader covers only the wdxc element and its descendants, so
                        // the walk below cannot run into sibling elements that follow the block.
                        XmlReader subReader = reader.ReadSubtree();

                        if (subReader != null)
                        {
                            // A new subtree reader starts before its first node, so this Read
                            // places it on the wdxc start tag. The loop's node-by-node reads then
                            // walk down into its children.
                            subReader.Read();

                            // Every branch in this loop must move the reader forward by at least
                            // one node, whether by ReadElementContentAsString, an explicit Read,
                            // or closing a nested subtree and reading past its end tag; a branch
                            // that leaves the position unchanged would spin forever.
                            while (!subReader.EOF)
                            {
                                // IsStartElement first skips whitespace, comments and processing
                                // instructions, so after it the current node's Name is the element
                                // name that the switch tests.
                                if (subReader.IsStartElement())
                                {
                                    // An exception while reading one element, such as a
                                    // non-numeric endtime, is swallowed here. The loop goes on
                                    // from wherever the reader stopped, so one bad value does not
                                    // end the whole parse.
                                    try
                                    {
                                        switch (subReader.Name)
                                        {
                                            case "title":
                                                // ReadElementContentAsString reads the text and
                                                // moves past the end tag, so these simple cases need
                                                // no separate Read.
                                                title = subReader.ReadElementContentAsString();
                                                break;
                                            case "artist":
                                                artist = subReader.ReadElementContentAsString();
                                                break;
                                            case "intouch":
                                                // Double quotes in the moderator text become single
                                                // quotes, so the input say "hi" is stored as say
                                                // 'hi'.
                                                intouch = subReader.ReadElementContentAsString().Replace("\"", "'");
                                                break;
                                            #region <cuetimes>
                                            case "endtime":
                                                // The text is read as a number of seconds and stored
                                                // as whole milliseconds; the cast truncates, so
                                                // 215.4567 becomes 215456. It later feeds Duration
                                                // only when the entry has no positive duration yet.
                                                endtime = (long)(subReader.ReadElementContentAsDouble() * 1000.0);
                                                break;
                                            case "stop":
                                                // Read like endtime. It is used only at the end,
                                                // where it is subtracted backwards from the duration
                                                // or cue-out to derive a fade-out position.
                                                stop = (long)(subReader.ReadElementContentAsDouble() * 1000.0);
                                                break;
                                            #endregion
                                            case "key":
                                                // The text of the key element becomes the
                                                // subcategory code that is later mapped to an
                                                // EntryType.
                                                subcategory = subReader.ReadElementContentAsString();
                                                break;
                                            case "options":
                                                // An empty options element has no children to read.
                                                // ReadSubtree is skipped for it, and a single Read
                                                // steps past the self-closing tag.
                                                if (subReader.IsEmptyElement)
                                                {
                                                    subReader.Read();
                                                }
                                                else
                                                {
                                                    // Bounded reader over the options element, used so
                                                    // the flag scan cannot run past the element's end
                                                    // tag.
                                                    XmlReader subReader2 = subReader.ReadSubtree();

                                                    try
                                                    {
                                                        if (subReader2 != null)
                                                        {
                                                            if (!subReader2.IsEmptyElement)
                                                            {
                                                                subReader2.Read();

                                                                while (!subReader2.EOF)
                                                                {
                                                                    // Only the presence of a child named skipplay,
                                                                    // backtime or log matters; its content and
                                                                    // attributes are ignored. Because the scan visits
                                                                    // every node in the subtree, these names also match
                                                                    // at deeper nesting levels.
                                                                    if (subReader2.IsStartElement("skipplay"))
                                                                    {
                                                                        cueentryOptions |= MediaEntryOptions.SkipDuringAutoPlay;
                                                                    }
                                                                    else if (subReader2.IsStartElement("backtime"))
                                                                    {
                                                                        cueentryOptions |= MediaEntryOptions.SuppressBacktiming;
                                                                    }
                                                                    else if (subReader2.IsStartElement("log"))
                                                                    {
                                                                        cueentryOptions |= MediaEntryOptions.SuppressPlaylistLogging;
                                                                    }
                                                                    // Advances exactly one node per pass, matched or
                                                                    // not, which is what lets the EOF check end the loop
                                                                    // at the end of the subtree.
                                                                    subReader2.Read();
                                                                }
                                                            }

                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }
                                                    finally
                                                    {
                                                        // Runs even after a swallowed exception. Closing the
                                                        // nested reader puts subReader on the options end
                                                        // tag, and the Read that follows steps past it, so
                                                        // the outer loop resumes at the next sibling.
                                                        if (subReader2 != null)
                                                        {
                                                            subReader2.Close();
                                                        }

                                                        subReader.Read();
                                                    }
                                                }
                                                break;
                                            case "trackend":
                                                trackend = subReader.ReadElementContentAsString();
                                                break;
                                            case "customdata":
                                                // Same empty-element shortcut as for options: a
                                                // self-closing customdata tag is stepped over with
                                                // one Read.
                                                if (subReader.IsEmptyElement)
                                                {
                                                    subReader.Read();
                                                }
                                                else
                                                {
                                                    // Bounded reader over the customdata element; its
                                                    // wdxc_property children carry cue times as plain
                                                    // integers.
                                                    XmlReader subReader6 = subReader.ReadSubtree();

                                                    try
                                                    {
                                                        if (subReader6 != null)
                                                        {
                                                            if (!subReader6.IsEmptyElement)
                                                            {
                                                                subReader6.Read();

                                                                while (!subReader6.EOF)
                                                                {
                                                                    // Only wdxc_property elements whose version
                                                                    // attribute equals the value of AO.ON.bbQ(22428) are
                                                                    // used; all other nodes fall to the Read in the else
                                                                    // branch.
                                                                    if (subReader6.IsStartElement("wdxc_property") &&
                                                                        subReader6.GetAttribute("version") == AO.ON.bbQ(22428))
                                                                    {
                                                                        // The key attribute picks the target local: bpm to
                                                                        // cuein, backtime to fadeout, talkover to cueout,
                                                                        // intime to intro, introofs to segue, fadeoutstart
                                                                        // to outro, fadeoutofs to start, fadeinstart to
                                                                        // instop, fadeinofs to outstop and overlaptime to
                                                                        // overlap. An unknown key changes nothing.
                                                                        if (subReader6.GetAttribute("key") == "bpm")
                                                                        {
                                                                            // The value is taken as an integer count of
                                                                            // milliseconds, so "1500" stores 1500, which later
                                                                            // becomes 1.5 seconds. long.TryParse writes 0 to its
                                                                            // out variable when parsing fails, so "1.5" or a
                                                                            // missing value attribute resets the local to 0,
                                                                            // which the later checks treat as "not given".
                                                                            if (long.TryParse(subReader6.GetAttribute("value"), out cuein))
                                                                            {
                                                                            }
                                                                        }
                                                                        else if (subReader6.GetAttribute("key") == "backtime")
                                                                        {
                                                                            if (long.TryParse(subReader6.GetAttribute("value"), out fadeout))
                                                                            {
                                                                            }
                                                                        }
                                                                        else if (subReader6.GetAttribute("key") == "talkover")
                                                                        {
                                                                            if (long.TryParse(subReader6.GetAttribute("value"), out cueout))
                                                                            {
                                                                            }
                                                                        }
                                                                        else if (subReader6.GetAttribute("key") == "intime")
                                                                        {
                                                                            if (long.TryParse(subReader6.GetAttribute("value"), out intro))
                                                                            {
                                                                            }
                                                                        }
                                                                        else if (subReader6.GetAttribute("key") == "introofs")
                                                                        {
                                                                            if (long.TryParse(subReader6.GetAttribute("value"), out segue))
                                                                            {
                                                                            }
                                                                        }
                                                                        else if (subReader6.GetAttribute("key") == "fadeoutstart")
                                                                        {
                                                                            if (long.TryParse(subReader6.GetAttribute("value"), out outro))
                                                                            {
                                                                            }
                                                                        }
                                                                        else if (subReader6.GetAttribute("key") == "fadeoutofs")
                                                                        {
                                                                            if (long.TryParse(subReader6.GetAttribute("value"), out start))
                                                                            {
                                                                            }
                                                                        }
                                                                        else if (subReader6.GetAttribute("key") == "fadeinstart")
                                                                        {
                                                                            if (long.TryParse(subReader6.GetAttribute("value"), out instop))
                                                                            {
                                                                            }
                                                                        }
                                                                        else if (subReader6.GetAttribute("key") == "fadeinofs")
                                                                        {
                                                                            if (long.TryParse(subReader6.GetAttribute("value"), out outstop))
                                                                            {
                                                                            }
                                                                        }
                                                                        else if (subReader6.GetAttribute("key") == "overlaptime")
                                                                        {
                                                                            if (long.TryParse(subReader6.GetAttribute("value"), out overlap))
                                                                            {
                                                                            }
                                                                        }
                                                                        // Steps off the matched property so the next one can
                                                                        // be examined.
                                                                        subReader6.Read();
                                                                    }
                                                                    else
                                                                    {
                                                                        subReader6.Read();
                                                                    }
                                                                }
                                                            }

                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }
                                                    finally
                                                    {
                                                        // Closing the nested reader leaves subReader on the
                                                        // customdata end tag; the Read after it moves on to
                                                        // the next sibling.
                                                        if (subReader6 != null)
                                                        {
                                                            subReader6.Close();
                                                        }

                                                        subReader.Read();
                                                    }
                                                }
                                                break;
                                            case "gain":
                                                // A self-closing gain element carries nothing and is
                                                // stepped over.
                                                if (subReader.IsEmptyElement)
                                                {
                                                    subReader.Read();
                                                }
                                                else
                                                {
                                                    // Bounded reader over the gain element. It uses the
                                                    // same key-to-local mapping as customdata, but the
                                                    // values are decimal seconds instead of integer
                                                    // milliseconds.
                                                    XmlReader subReader3 = subReader.ReadSubtree();

                                                    try
                                                    {
                                                        if (subReader3 != null)
                                                        {
                                                            if (!subReader3.IsEmptyElement)
                                                            {
                                                                subReader3.Read();

                                                                while (!subReader3.EOF)
                                                                {
                                                                    // Matches child elements whose name equals the value
                                                                    // of AO.ON.bbQ(22428). The customdata branch, by
                                                                    // contrast, compares that same value with a version
                                                                    // attribute.
                                                                    if (subReader3.IsStartElement(AO.ON.bbQ(22428)))
                                                                    {
                                                                        if (subReader3.GetAttribute("key") == "bpm")
                                                                        {
                                                                            double tempgain;

                                                                            // Parsing into the separate tempgain keeps the
                                                                            // target untouched on failure, unlike the
                                                                            // long.TryParse calls in customdata.
                                                                            // InvariantCulture fixes '.' as the decimal point
                                                                            // whatever the machine locale, and the value is
                                                                            // scaled from seconds to milliseconds: "2.75"
                                                                            // becomes 2750.
                                                                            if (double.TryParse(subReader3.GetAttribute("value"),
                                                                                                System.Globalization.NumberStyles.Number,
                                                                                                System.Globalization.CultureInfo.InvariantCulture,
                                                                                                out tempgain))
                                                                            {
                                                                                cuein = (long)(tempgain * 1000.0);
                                                                            }
                                                                        }
                                                                        else if (subReader3.GetAttribute("key") == "backtime")
                                                                        {
                                                                            double tempgain;

                                                                            // Same seconds-to-milliseconds conversion. When
                                                                            // customdata and gain both give backtime, whichever
                                                                            // element comes later in the block wins.
                                                                            if (double.TryParse(subReader3.GetAttribute("value"),
                                                                                                System.Globalization.NumberStyles.Number,
                                                                                                System.Globalization.CultureInfo.InvariantCulture,
                                                                                                out tempgain))
                                                                            {
                                                                                fadeout = (long)(tempgain * 1000.0);
                                                                            }
                                                                        }
                                                                        else if (subReader3.GetAttribute("key") == "talkover")
                                                                        {
                                                                            double tempgain;

                                                                            // Sets cueout, which feeds CueOut and also the
                                                                            // midpoint used for Next further down.
                                                                            if (double.TryParse(subReader3.GetAttribute("value"),
                                                                                                System.Globalization.NumberStyles.Number,
                                                                                                System.Globalization.CultureInfo.InvariantCulture,
                                                                                                out tempgain))
                                                                            {
                                                                                cueout = (long)(tempgain * 1000.0);
                                                                            }
                                                                        }
                                                                        else if (subReader3.GetAttribute("key") == "intime")
                                                                        {
                                                                            double tempgain;

                                                                            // Sets intro, which later becomes Ramp when that
                                                                            // field is still unset.
                                                                            if (double.TryParse(subReader3.GetAttribute("value"),
                                                                                                System.Globalization.NumberStyles.Number,
                                                                                                System.Globalization.CultureInfo.InvariantCulture,
                                                                                                out tempgain))
                                                                            {
                                                                                intro = (long)(tempgain * 1000.0);
                                                                            }
                                                                        }
                                                                        else if (subReader3.GetAttribute("key") == "introofs")
                                                                        {
                                                                            double tempgain;

                                                                            // Sets segue, which later becomes Ramp2.
                                                                            if (double.TryParse(subReader3.GetAttribute("value"),
                                                                                                System.Globalization.NumberStyles.Number,
                                                                                                System.Globalization.CultureInfo.InvariantCulture,
                                                                                                out tempgain))
                                                                            {
                                                                                segue = (long)(tempgain * 1000.0);
                                                                            }
                                                                        }
                                                                        else if (subReader3.GetAttribute("key") == "fadeoutstart")
                                                                        {
                                                                            double tempgain;

                                                                            // Sets outro, which later becomes Outro.
                                                                            if (double.TryParse(subReader3.GetAttribute("value"),
                                                                                                System.Globalization.NumberStyles.Number,
                                                                                                System.Globalization.CultureInfo.InvariantCulture,
                                                                                                out tempgain))
                                                                            {
                                                                                outro = (long)(tempgain * 1000.0);
                                                                            }
                                                                        }
                                                                        else if (subReader3.GetAttribute("key") == "fadeoutofs")
                                                                        {
                                                                            double tempgain;

                                                                            // Sets start, one of the three values that can
                                                                            // trigger building a new cue point.
                                                                            if (double.TryParse(subReader3.GetAttribute("value"),
                                                                                                System.Globalization.NumberStyles.Number,
                                                                                                System.Globalization.CultureInfo.InvariantCulture,
                                                                                                out tempgain))
                                                                            {
                                                                                start = (long)(tempgain * 1000.0);
                                                                            }
                                                                        }
                                                                        else if (subReader3.GetAttribute("key") == "fadeinstart")
                                                                        {
                                                                            double tempgain;

                                                                            // Sets instop, also used when building the cue
                                                                            // point.
                                                                            if (double.TryParse(subReader3.GetAttribute("value"),
                                                                                                System.Globalization.NumberStyles.Number,
                                                                                                System.Globalization.CultureInfo.InvariantCulture,
                                                                                                out tempgain))
                                                                            {
                                                                                instop = (long)(tempgain * 1000.0);
                                                                            }
                                                                        }
                                                                        else if (subReader3.GetAttribute("key") == "fadeinofs")
                                                                        {
                                                                            double tempgain;

                                                                            // Sets outstop, the third value used when building
                                                                            // the cue point.
                                                                            if (double.TryParse(subReader3.GetAttribute("value"),
                                                                                                System.Globalization.NumberStyles.Number,
                                                                                                System.Globalization.CultureInfo.InvariantCulture,
                                                                                                out tempgain))
                                                                            {
                                                                                outstop = (long)(tempgain * 1000.0);
                                                                            }
                                                                        }
                                                                        else if (subReader3.GetAttribute("key") == "overlaptime")
                                                                        {
                                                                            double tempgain;

                                                                            // Sets overlap, which later becomes Next when that
                                                                            // field is still unset.
                                                                            if (double.TryParse(subReader3.GetAttribute("value"),
                                                                                                System.Globalization.NumberStyles.Number,
                                                                                                System.Globalization.CultureInfo.InvariantCulture,
                                                                                                out tempgain))
                                                                            {
                                                                                overlap = (long)(tempgain * 1000.0);
                                                                            }
                                                                        }

                                                                        // Moves past the handled element; other nodes are
                                                                        // stepped over by the else branch.
                                                                        subReader3.Read();
                                                                    }
                                                                    else
                                                                    {
                                                                        subReader3.Read();
                                                                    }
                                                                }
                                                            }

                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }
                                                    finally
                                                    {
                                                        // Closing the nested reader puts subReader on the
                                                        // gain end tag, and the Read that follows steps past
                                                        // it.
                                                        if (subReader3 != null)
                                                        {
                                                            subReader3.Close();
                                                        }

                                                        subReader.Read();
                                                    }
                                                }
                                                break;
                                            case "descdata":
                                                // A self-closing descdata element is stepped over
                                                // with one Read.
                                                if (subReader.IsEmptyElement)
                                                {
                                                    subReader.Read();
                                                }
                                                else
                                                {
                                                    // Bounded reader over descdata; each descdata_item
                                                    // in it holds one name/value pair of extra tags.
                                                    XmlReader subReader02 = subReader.ReadSubtree();

                                                    try
                                                    {
                                                        if (subReader02 != null)
                                                        {
                                                            if (!subReader02.IsEmptyElement)
                                                            {
                                                                subReader02.Read();

                                                                while (!subReader02.EOF)
                                                                {
                                                                    // Every descdata_item is handled on its own, so
                                                                    // several items with the same name are seen one
                                                                    // after another; the genre and mood cases keep the
                                                                    // last, the grouping cases join them.
                                                                    if (subReader02.IsStartElement("descdata_item"))
                                                                    {
                                                                        string itemName = string.Empty;
                                                                        string itemValue = string.Empty;

                                                                        // ReadToFollowing searches forward in document
                                                                        // order, limited to the descdata subtree. An item
                                                                        // with no name child therefore finds no name, and
                                                                        // itemName stays empty. The value is looked for only
                                                                        // after a name was found.
                                                                        if (subReader02.ReadToFollowing("name"))
                                                                        {
                                                                            itemName = subReader02.ReadElementContentAsString();

                                                                            if (subReader02.ReadToFollowing("value"))
                                                                            {
                                                                                itemValue = subReader02.ReadElementContentAsString();
                                                                            }
                                                                        }

                                                                        // Item names are matched exactly and
                                                                        // case-sensitively. An empty or unknown name reaches
                                                                        // the default branch and changes nothing unless it
                                                                        // equals the year key.
                                                                        switch (itemName)
                                                                        {
                                                                            case "ZPB":
                                                                                // float.TryParse sets bpm to 0 when parsing fails,
                                                                                // so the else branch restores the -1 marker. Without
                                                                                // it, a bad value would look like a real bpm of 0.
                                                                                if (float.TryParse(itemValue,
                                                                                                   System.Globalization.NumberStyles.Number,
                                                                                                   System.Globalization.CultureInfo.InvariantCulture,
                                                                                                   out bpm))
                                                                                {
                                                                                }
                                                                                else
                                                                                {
                                                                                    bpm = -1;
                                                                                }
                                                                                break;
                                                                            // Values are joined with "; ", so items "A" and then
                                                                            // "B" give "A; B". Both ZBA and ZBBA items feed the
                                                                            // same list.
                                                                            case "ZBA":
                                                                                if (string.IsNullOrEmpty(grouping))
                                                                                {
                                                                                    grouping = itemValue;
                                                                                }
                                                                                else
                                                                                {
                                                                                    grouping = grouping + "; " + itemValue;
                                                                                }
                                                                                break;
                                                                            // Shares the grouping list with ZBA, so the items
                                                                            // from both names are joined in document order.
                                                                            case "ZBBA":
                                                                                if (string.IsNullOrEmpty(grouping))
                                                                                {
                                                                                    grouping = itemValue;
                                                                                }
                                                                                else
                                                                                {
                                                                                    grouping = grouping + "; " + itemValue;
                                                                                }
                                                                                break;
                                                                            // A later ZC8 item replaces an earlier one.
                                                                            case "ZC8":
                                                                                genre = itemValue;
                                                                                break;
                                                                            // A later ZC9 item replaces an earlier one.
                                                                            case "ZC9":
                                                                                mood = itemValue;
                                                                                break;
                                                                            default:
                                                                                // The year key is compared with the value of
                                                                                // AO.ON.bbQ(22702) instead of a literal case label,
                                                                                // so the test sits in the default branch.
                                                                                if (itemName == AO.ON.bbQ(22702))
                                                                                {
                                                                                    year = itemValue;
                                                                                }
                                                                                break;
                                                                        }

                                                                        // After the value element is read, the reader is
                                                                        // already past its end tag, and this Read moves on
                                                                        // toward the next item.
                                                                        subReader02.Read();
                                                                    }
                                                                    else
                                                                    {
                                                                        subReader02.Read();
                                                                    }
                                                                }
                                                            }

                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }
                                                    finally
                                                    {
                                                        // Closing the nested reader leaves subReader on the
                                                        // descdata end tag; the Read after it steps past it.
                                                        if (subReader02 != null)
                                                        {
                                                            subReader02.Close();
                                                        }

                                                        subReader.Read();
                                                    }
                                                }
                                                break;
                                            default:
                                                {
                                                    // An element whose name equals the value of
                                                    // AO.ON.bbQ(22262) gives the gain in decibels. The
                                                    // parse result is ignored, and a failed parse writes
                                                    // 0, which the gain step treats as "no gain".
                                                    if (subReader.Name == AO.ON.bbQ(22262))
                                                    {
                                                        double.TryParse(subReader.ReadElementContentAsString(),
                                                                        System.Globalization.NumberStyles.Number,
                                                                        System.Globalization.CultureInfo.InvariantCulture,
                                                                        out gain);
                                                    }
                                                    else
                                                    {
                                                        // Any other node, the wdxc start tag included, moves
                                                        // one step. Because this walks into child elements,
                                                        // a known name nested inside an unknown element is
                                                        // still matched by the cases above.
                                                        subReader.Read();
                                                    }
                                                    break;
                                                }
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                                else
                                {
                                    // Text and end-tag nodes between elements are stepped over one
                                    // at a time.
                                    subReader.Read();
                                }
                            }

                            // Closing the subtree reader positions the caller's reader on the wdxc
                            // end tag.
                            subReader.Close();

                            #region <converstions>

                            // The title is replaced when the entry has none, or when the parsed
                            // title is non-empty and the current one is just the file name without
                            // extension. For example, a Title of "track01" for track01.mp3 gives
                            // way to the parsed title; a Title the user set is kept.
                            if (string.IsNullOrEmpty(Title) ||
                                (!string.IsNullOrEmpty(title) && Title.Equals(PlayerHelper.GetFileNameWithoutExtension(this.EffectiveFilename))))
                            {
                                Title = title;
                            }

                            // The artist is filled only when the entry has none and the block gave
                            // a non-empty value.
                            if (string.IsNullOrEmpty(Artist))
                            {
                                if (!string.IsNullOrEmpty(artist))
                                {
                                    Artist = artist;
                                }
                            }

                            // Unlike the other text fields, this is assigned whenever
                            // ModeratorText is empty, even when intouch is also empty.
                            if (string.IsNullOrEmpty(ModeratorText))
                            {
                                ModeratorText = intouch;
                            }

                            // A duration that is already positive is kept. Otherwise endtime
                            // 215300 ms gives 215.3 seconds; an endtime of 0 leaves the duration
                            // unchanged.
                            if (Duration <= TimeSpan.Zero)
                            {
                                if (endtime > 0)
                                {
                                    Duration = TimeSpan.FromMilliseconds(endtime);
                                }
                            }

                            // Grouping, Mood, Year and Genre follow the same rule: fill only an
                            // empty property, and only with a non-empty parsed value.
                            if (string.IsNullOrEmpty(Grouping))
                            {
                                if (!string.IsNullOrEmpty(grouping))
                                {
                                    Grouping = grouping;
                                }
                            }

                            if (string.IsNullOrEmpty(Mood))
                            {
                                if (!string.IsNullOrEmpty(mood))
                                {
                                    Mood = mood;
                                }
                            }

                            if (string.IsNullOrEmpty(Year))
                            {
                                if (!string.IsNullOrEmpty(year))
                                {
                                    Year = year;
                                }
                            }

                            if (string.IsNullOrEmpty(Genre))
                            {
                                if (!string.IsNullOrEmpty(genre))
                                {
                                    Genre = genre;
                                }
                            }

                            // -1 marks an unset BPM. A parsed value is copied only when it is not
                            // the -1 failure marker.
                            if (BPM == -1)
                            {
                                if (bpm != -1)
                                {
                                    BPM = bpm;
                                }
                            }

                            // A space means no indicator is set yet. The comparison ignores case,
                            // so "Hard" and "IMMEDIATE" give '|', and any other non-empty word
                            // gives '\\'.
                            if (TrackEndIndicator == ' ')
                            {
                                if (!string.IsNullOrEmpty(trackend))
                                {
                                    // Lowercased once so the comparisons below match whatever case
                                    // the block uses.
                                    string s = trackend.ToLower();

                                    if (s == "hard" ||
                                        s == "immediate")
                                    {
                                        TrackEndIndicator = '|';
                                    }
                                    else
                                    {
                                        TrackEndIndicator = '\\';
                                    }
                                }
                            }

                            // Only an Unknown type is replaced. The lowercased subcategory code
                            // picks the type, two of the codes being the values of
                            // AO.ON.bbQ(15834) and AO.ON.bbQ(16656); a code that matches none
                            // leaves the type Unknown.
                            if (EntryType == MediaEntryType.Unknown)
                            {
                                if (!string.IsNullOrEmpty(subcategory))
                                {
                                    string s = subcategory.ToLower();

                                    if (s == "zvo") EntryType = MediaEntryType.Announcement;
                                    else if (s == "znw") EntryType = MediaEntryType.News;
                                    else if (s == "zzb") EntryType = MediaEntryType.Advertising;
                                    else if (s == "zwt1") EntryType = MediaEntryType.Report;
                                    else if (s == "zms") EntryType = MediaEntryType.Jingle;
                                    else if (s == AO.ON.bbQ(15834)) EntryType = MediaEntryType.SoundBit;
                                    else if (s == "ztj") EntryType = MediaEntryType.SoundEffect;
                                    else if (s == "zmb1") EntryType = MediaEntryType.Liner;
                                    else if (s == "zmp") EntryType = MediaEntryType.Promo;
                                    else if (s == "ztw") EntryType = MediaEntryType.Commercial;
                                    else if (s == "zmbestbumper") EntryType = MediaEntryType.Sweeper;
                                    else if (s == "zmzin") EntryType = MediaEntryType.DropIn;
                                    else if (s == AO.ON.bbQ(16656)) EntryType = MediaEntryType.StationID;
                                    else if (s == "zmbestender11") EntryType = MediaEntryType.Bed;
                                    else if (s == "zar") EntryType = MediaEntryType.Music2;
                                    else if (s == "ztba") EntryType = MediaEntryType.Show;
                                    else if (s == "zzo") EntryType = MediaEntryType.Miscellaneous;
                                    else if (s == "zwt2") EntryType = MediaEntryType.User1;
                                    else if (s == "zzzb1") EntryType = MediaEntryType.User2;
                                    else if (s == "zzzh1") EntryType = MediaEntryType.User3;
                                    else if (s == "zzzs1") EntryType = MediaEntryType.User4;
                                }
                            }

                            // Options parsed from the block are used only when the entry has no
                            // options yet; they are not ORed into existing ones.
                            if (Options == MediaEntryOptions.None)
                            {
                                Options = cueentryOptions;
                            }

                            // _gain equal to 1 is taken as unset, and a gain of 0 dB is ignored.
                            // Un4seen BASS DBToLevel turns decibels into a linear factor relative
                            // to 1, so -6 dB gives about 0.501.
                            if (_gain == 1 && gain != 0)
                            {
                                Gain = (float)Un4seen.Bass.Utils.DBToLevel(gain, 1);
                            }

                            // The cue point named by AO.ON.bbQ(12144) is built from the block only
                            // when the entry does not already have one.
                            CuePoint fadeToNext = GetCuePoint(AO.ON.bbQ(12144));

                            if (fadeToNext == null)
                            {
                                // At least one of start, instop or outstop must be positive;
                                // otherwise no cue point is created.
                                if (start > 0 ||
                                    instop > 0 ||
                                    outstop > 0)
                                {
                                    // The three millisecond values are passed as seconds in the
                                    // first, sixth and eighth arguments, with -1 and
                                    // double.MaxValue in the other positions.
                                    fadeToNext = new CuePoint(TimeSpan.FromMilliseconds(start).TotalSeconds,
                                                              -1,
                                                              -1,
                                                              -1,
                                                              double.MaxValue,
                                                              TimeSpan.FromMilliseconds(instop).TotalSeconds,
                                                              double.MaxValue,
                                                              TimeSpan.FromMilliseconds(outstop).TotalSeconds);
                                    
                                    // Validation uses the mixing config keyed by this entry's
                                    // EntryType. The EntryType step above must run first, or a
                                    // type taken from the block would not be used here.
                                    PlayerHelper.ValidateHookCuePoint(this,
                                                                      fadeToNext,
                                                                      xP.Ga.MixingConfig.MixingConfigs[this.EntryType],
                                                                      false);

                                    SetCuePoint(AO.ON.bbQ(12144), fadeToNext);
                                }
                            }

                            #endregion

                            // The cue fields use -1 or double.MaxValue to mean unset. Each is
                            // filled only from a positive parsed value; for example, cuein 1500
                            // gives CueIn 1.5 seconds.
                            if (_cuein == -1)
                            {
                                if (cuein > 0)
                                {
                                    this.CueIn = TimeSpan.FromMilliseconds(cuein).TotalSeconds;
                                }
                            }

                            if (_fulllevel == -1)
                            {
                                if (fulllevel > 0)
                                {
                                    this.FullLevel = TimeSpan.FromMilliseconds(fulllevel).TotalSeconds;
                                }
                            }

                            // Ramp comes from the intime value; Ramp2 below comes from introofs.
                            if (_ramp == -1)
                            {
                                if (intro > 0)
                                {
                                    this.Ramp = TimeSpan.FromMilliseconds(intro).TotalSeconds;
                                }
                            }

                            if (_ramp2 == -1)
                            {
                                if (segue > 0)
                                {
                                    this.Ramp2 = TimeSpan.FromMilliseconds(segue).TotalSeconds;
                                }
                            }

                            // Outro comes from the fadeoutstart value, in seconds.
                            if (_outro == double.MaxValue)
                            {
                                if (outro > 0)
                                {
                                    this.Outro = TimeSpan.FromMilliseconds(outro).TotalSeconds;
                                }
                            }

                            // FadeOut comes from the backtime value when that was given.
                            if (_fadeout == double.MaxValue)
                            {
                                if (fadeout > 0)
                                {
                                    this.FadeOut = TimeSpan.FromMilliseconds(fadeout).TotalSeconds;
                                }
                            }

                            // Next comes from the overlaptime value.
                            if (_next == double.MaxValue)
                            {
                                if (overlap > 0)
                                {
                                    this.Next = TimeSpan.FromMilliseconds(overlap).TotalSeconds;
                                }
                            }

                            // CueOut comes from the talkover value.
                            if (_cueout == double.MaxValue)
                            {
                                if (cueout > 0)
                                {
                                    this.CueOut = TimeSpan.FromMilliseconds(cueout).TotalSeconds;
                                }
                            }

                            // _fadeout is read again here, so the stop-based value below is used
                            // only when the field is still double.MaxValue at this point.
                            if (_fadeout == double.MaxValue)
                            {
                                if (stop > 0)
                                {
                                    if (_cueout == double.MaxValue &&
                                        Duration > TimeSpan.Zero)
                                    {
                                        // With no cue-out and a known duration, the fade-out is
                                        // measured back from the end: a Duration of 200 s and a
                                        // stop of 4000 ms give a FadeOut of 196 s.
                                        FadeOut = Duration.TotalSeconds - TimeSpan.FromMilliseconds(stop).TotalSeconds;
                                    }
                                    else if (_cueout != double.MaxValue)
                                    {
                                        // With a cue-out set, the fade-out is measured back from
                                        // it instead: _cueout 180 and stop 4000 give 176.
                                        FadeOut = _cueout - TimeSpan.FromMilliseconds(stop).TotalSeconds;
                                    }
                                }
                            }

                            // Needs both fadeout and cueout to have been parsed from the block,
                            // then places Next halfway between the two fields: _cueout 180 and
                            // _fadeout 170 give 180 - 5 = 175.
                            if (_next == double.MaxValue &&
                                fadeout > 0 &&
                                cueout > 0)
                            {
                                Next = _cueout - (_cueout - _fadeout) / 2;
                            }

                            // A full-level point before the cue-in is dropped by writing the field
                            // directly. The checks below then read the -1 and leave it alone.
                            if (_cuein > _fulllevel)
                            {
                                _fulllevel = -1;
                            }

                            // A full-level point at or after the Duration, or after the cue-out,
                            // is reset to -1. When the Duration is zero, any full level of 0 or
                            // more is reset.
                            if (_fulllevel >= Duration.TotalSeconds ||
                                _fulllevel > _cueout)
                            {
                                FullLevel = -1;
                            }

                            // The same bounds apply to CueIn: at or past the Duration, or after
                            // the cue-out, it becomes -1 again.
                            if (_cuein >= Duration.TotalSeconds ||
                                _cuein > _cueout)
                            {
                                CueIn = -1;
                            }

                            // A fade-out that comes before the full-level point or the cue-in is
                            // cleared back to double.MaxValue.
                            if (_fadeout < _fulllevel ||
                                _fadeout < _cuein)
                            {
                                FadeOut = double.MaxValue;
                            }

                            // Next and CueOut are likewise cleared when they fall before the
                            // cue-in.
                            if (_next < _cuein)
                            {
                                Next = double.MaxValue;
                            }

                            if (_cueout < _cuein)
                            {
                                CueOut = double.MaxValue;
                            }
                        }
                    }
                }

                // Reached after a full read and also when no usable wdxc block was found, so true
                // does not mean that any value changed.
                result = true;
            }
            catch
            {
            }

            // False only for a null reader, a URL entry, or an exception caught by the outer
            // handler. In the last case, conversions that already ran stay applied.
            return (result);
        }
	}
}
