/*
 * Parses one track element of a media library XML document into a MediaEntry. It makes a single
 * forward pass over the child elements into local variables, and only builds and fills the entry
 * once the input is used up. Compound children (cue points, hot starts, loops, volume envelopes,
 * events, embedded scripts, program timing, transitions and parameters) are each read through a
 * nested subtree reader. Each of those readers ends by closing the subtree and stepping the outer
 * reader past it. The ref timeslot is shared state: program and fixed elements can move it
 * forward, and recursive reads of embedded tracks see and change the same value, so tracks must be
 * read in document order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

using ProppFrexx.UI;

using DevExpress.Utils;
using DevExpress.XtraEditors;

using Un4seen.Bass;
using Un4seen.Bass.AddOn.Tags;
using Un4seen.Bass.Misc;

namespace ProppFrexx
{
    public sealed partial class MediaLibraryFile : MediaLibrary
    {
        #region MediaEntry methods for media library i/o

        /// <summary>
        /// Reads the child elements of one track from xrdr and returns the MediaEntry they
        /// describe. It returns null if xrdr is null or if the collected values fit none of the
        /// entry shapes built after the loop. directory and pmll are only handed to
        /// PlayerHelper.LocationToFilePath to resolve stored locations. fTimeslot may be moved
        /// forward by program or fixed elements. lite only decides whether TAGsLastRead is copied
        /// even when no date was read. Errors from malformed top-level values are not caught here
        /// and leave the method.
        /// </summary>
        private MediaEntry ReadTrack(XmlReader xrdr, string directory, string pmll, ref DateTime fTimeslot, bool lite = false)
        {
            #region Pre-Check

            // A null reader gives a null result rather than an exception, so callers must handle
            // null.
            if (xrdr == null)
                return null;

            // Moves onto the first node. For a reader from ReadSubtree, which starts before any
            // node, this lands on the track element itself, which the loop then passes through its
            // default branch.
            xrdr.Read();

            #endregion

            #region Variable declaration

            // Stays Guid.Empty unless a guid element parses; the GUID is only written to the entry
            // later when it differs from Guid.Empty.
            Guid gGUID = Guid.Empty;

            // Text fields default to empty strings so that absent elements are copied onto the
            // entry as empty text rather than null.
            string fLocation = string.Empty;
            string fTrackTitle = string.Empty;
            string fTrackArtist = string.Empty;
            string fTrackAlbum = string.Empty;
            string fTrackGenre = string.Empty;
            string fTrackYear = string.Empty;
            string fTrackGrouping = string.Empty;
            string fTrackMood = string.Empty;
            string fTrackRating = string.Empty;
            string fTrackAlbumArtist = string.Empty;
            string fTrackCopyright = string.Empty;
            string fTrackEncodedBy = string.Empty;
            string fTrackComposer = string.Empty;
            string fTrackPublisher = string.Empty;
            string fTrackConductor = string.Empty;
            string fTrackLyricist = string.Empty;
            string fTrackRemixer = string.Empty;
            string fTrackProducer = string.Empty;
            string fTrackStyle = string.Empty;
            string fTrackEnergy = string.Empty;
            string fTrackGender = string.Empty;
            string fTrackCountry = string.Empty;
            string fTrackISRC = string.Empty;
            string fTrackTrackNumber = string.Empty;
            string fTrackDiscNumber = string.Empty;
            string fTrackComment = string.Empty;

            // These defaults are what the entry receives when an element is missing: -1 for
            // duration, cue-in, full level and both ramps; Double.MaxValue for outro, fade, next
            // and cue-out; 0 for cue-in offset and mix-in.
            long duration = -1L;
            double fCueIn = -1.0;
            double fCueInOffset = 0.0;
            int fMixIn = 0;
            double fFullLevel = -1.0;
            double fRamp = -1.0;
            double fRamp2 = -1.0;
            double fTrackFrexxOutro = Double.MaxValue;
            double fTrackFrexxFade = Double.MaxValue;
            double fTrackFrexxNext = Double.MaxValue;
            double fCueOut = Double.MaxValue;

            // BPM is applied later only when it is at least 1, so the -1 default leaves the
            // entry's own BPM untouched; gain 1.0 and tempo 0 are written as they stand.
            float fBPM = -1.0f;
            float fTrackTempo = 0.0f;
            float fTrackGain = 1.0f;

            // Indicators default to a space and control bytes to 0; an indicator element only ever
            // contributes its first character.
            char fTrackTSI = ' ';
            char fTrackTEI = ' ';
            byte fTrackTSTC = 0;
            byte fTrackTETC = 0;

            // Only a value other than Music is written onto the entry directly; the script
            // branches after the loop overwrite it with EmbeddedContainer.
            MediaEntryType fEntryType = MediaEntryType.Music;
            MediaEntryOptions fOptions = MediaEntryOptions.None;
            string fTrackTAGsModeratorText = string.Empty;
            string pfPermissions = string.Empty;

            // These technical values only reach TAG_INFO if a tagtype element raised fTagType from
            // its -2 default to -1 or more.
            int fTagBitrate = 0;
            DateTime fTrackTAGsLastRead = DateTime.MinValue;
            int fTagType = -2;

            int fTagFreq = 0, fTagChans = 0, fTagFlags = 0, fTagCType = 0, fTagOriginalResolution = 0;

            // Volume envelopes and events start as empty lists and are tested by Count, while the
            // collections below stay null until their first item arrives and are tested for null.
            List<VolumePoint> mlVolumesStream = new List<VolumePoint>();
            List<VolumePoint> mlVolumesAirPlay = new List<VolumePoint>();
            List<EventEntry> mlEvents = new List<EventEntry>();

            List<double> mlHotStartPositions = null;
            List<LoopPoint> mlLoopPoints = null;
            Dictionary<string, CuePoint> mlCuePoints = null;
            Dictionary<string, string> mlOtherFields = null;
            // Filled only from an embeddedmedia element. An empty metaScriptType selects the
            // ordinary file or placeholder branch after the loop, and -1 for paused and script
            // duration means the element was absent.
            string metaScriptType = string.Empty;
            int metaScriptPaused = -1;
            long metaScriptDuration = -1L;
            // Collects tracks read recursively from an embeddedplaylist element; only the app
            // script branch uses it, and only when it holds at least one track.
            MediaEntryCollection _embeddedPlaylist = null;

            // Scheduling data from program, fixed or transitioner elements. Whichever of program
            // or fixed comes last wins, and a transitioner only applies if neither has set it
            // earlier in the document.
            SpecialElementType mleSpecialElementType = null;

            #endregion

            // Every branch either consumes a whole element or calls Read once, so the reader
            // always advances and the loop ends at the end of the input. Element order mostly does
            // not matter, because values go into locals and are applied after the loop.
            while (!xrdr.EOF)
            {
                // Text, whitespace and end tags fall to the else branch and are stepped over one
                // node at a time.
                if (xrdr.IsStartElement())
                {
                    switch (xrdr.Name)
                    {
                        // Only the first non-empty location is kept. A later location element gets
                        // a single Read, which steps onto its content, and the loop then passes
                        // over that content node by node.
                        case "location":
                            {
                                if (String.IsNullOrEmpty(fLocation))
                                    fLocation = xrdr.ReadElementContentAsString();
                                else
                                    xrdr.Read();
                                break;
                            }
                        case "title":
                            fTrackTitle = xrdr.ReadElementContentAsString();
                            break;
                        // A GUID string shorter than 32 characters is padded to full length with
                        // the tail of Guid.Empty's formatted text. The 36-character D form is used
                        // when a dash appears after the first character, and the 32-character N
                        // form otherwise. For an 11-character input such as abcd1234-12, the last
                        // 25 characters of the D form are appended, which works because the
                        // input's dash sits where the D form has one.
                        case "guid":
                            {
                                string sGUID = xrdr.ReadElementContentAsString();

                                if (!String.IsNullOrEmpty(sGUID))
                                {
                                    try
                                    {
                                        if (sGUID.Length < 32)
                                        {
                                            if (sGUID.IndexOf('-') > 0)
                                                sGUID = sGUID + Guid.Empty.ToString("D").Substring(sGUID.Length);
                                            else
                                                sGUID = sGUID + Guid.Empty.ToString("N").Substring(sGUID.Length);
                                        }

                                        // Any format error is swallowed and gGUID keeps
                                        // Guid.Empty, so a bad GUID never stops the track from
                                        // loading; strings of 32 characters or more are passed
                                        // without padding.
                                        gGUID = new Guid(sGUID);
                                    }
                                    catch { }
                                }
                                break;
                            }
                        case "artist":
                            fTrackArtist = xrdr.ReadElementContentAsString();
                            break;
                        case "album":
                            fTrackAlbum = xrdr.ReadElementContentAsString();
                            break;
                        case "duration":
                            // ReadElementContentAsLong throws on non-numeric text, and nothing in
                            // the main loop catches it, so a malformed duration ends the read of
                            // this track with an exception. The same holds for every other numeric
                            // element read outside a subtree.
                            duration = xrdr.ReadElementContentAsLong();
                            break;
                        case "genre":
                            fTrackGenre = xrdr.ReadElementContentAsString();
                            break;
                        case "year":
                            fTrackYear = xrdr.ReadElementContentAsString();
                            break;
                        case "grouping":
                            fTrackGrouping = xrdr.ReadElementContentAsString();
                            break;
                        case "mood":
                            fTrackMood = xrdr.ReadElementContentAsString();
                            break;
                        case "rating":
                            fTrackRating = xrdr.ReadElementContentAsString();
                            break;
                        case "gain":
                            fTrackGain = xrdr.ReadElementContentAsFloat();
                            break;
                        case "tempo":
                            fTrackTempo = xrdr.ReadElementContentAsFloat();
                            break;
                        case "bpm":
                            fBPM = xrdr.ReadElementContentAsFloat();
                            break;
                        case "timeslot":
                            // A date that fails to parse is ignored here instead of ending the
                            // read.
                            try
                            {
                                fTrackTAGsLastRead = xrdr.ReadElementContentAsDateTime();
                            }
                            catch { }
                            break;
                        case "entrytype":
                            // The integer is cast straight to the enum without a range check, so
                            // an unknown number passes through as an undefined enum value.
                            fEntryType = (MediaEntryType)xrdr.ReadElementContentAsInt();
                            break;
                        case "options":
                            fOptions = (MediaEntryOptions)xrdr.ReadElementContentAsInt();
                            break;
                        case "startindicator":
                            // Only the first character of the stored text is kept; an empty
                            // element leaves the space default.
                            string sIndicator = xrdr.ReadElementContentAsString();

                            if (!String.IsNullOrEmpty(sIndicator))
                                fTrackTSI = sIndicator[0];
                            break;
                        case "endindicator":
                            string eIndicator = xrdr.ReadElementContentAsString();

                            if (!String.IsNullOrEmpty(eIndicator))
                                fTrackTEI = eIndicator[0];
                            break;
                        case "startcontrol":
                            // Convert.ToByte throws OverflowException for values outside 0 to 255,
                            // which, like other top-level parse errors, leaves this method.
                            fTrackTSTC = Convert.ToByte(xrdr.ReadElementContentAsInt());
                            break;
                        case "endcontrol":
                            fTrackTETC = Convert.ToByte(xrdr.ReadElementContentAsInt());
                            break;
                        case "isrc":
                            fTrackISRC = xrdr.ReadElementContentAsString();
                            break;
                        case "albumartist":
                            fTrackAlbumArtist = xrdr.ReadElementContentAsString();
                            break;
                        case "copyright":
                            fTrackCopyright = xrdr.ReadElementContentAsString();
                            break;
                        case "encodedby":
                            fTrackEncodedBy = xrdr.ReadElementContentAsString();
                            break;
                        case "composer":
                            fTrackComposer = xrdr.ReadElementContentAsString();
                            break;
                        case "publisher":
                            fTrackPublisher = xrdr.ReadElementContentAsString();
                            break;
                        case "conductor":
                            fTrackConductor = xrdr.ReadElementContentAsString();
                            break;
                        case "lyricist":
                            fTrackLyricist = xrdr.ReadElementContentAsString();
                            break;
                        case "remixer":
                            fTrackRemixer = xrdr.ReadElementContentAsString();
                            break;
                        case "producer":
                            fTrackProducer = xrdr.ReadElementContentAsString();
                            break;
                        case "style":
                            fTrackStyle = xrdr.ReadElementContentAsString();
                            break;
                        case "energy":
                            fTrackEnergy = xrdr.ReadElementContentAsString();
                            break;
                        case "gender":
                            fTrackGender = xrdr.ReadElementContentAsString();
                            break;
                        case "country":
                            fTrackCountry = xrdr.ReadElementContentAsString();
                            break;
                        case "tracknumber":
                            fTrackTrackNumber = xrdr.ReadElementContentAsString();
                            break;
                        case "disc":
                            fTrackDiscNumber = xrdr.ReadElementContentAsString();
                            break;
                        case "comment":
                            // Every Constants.pipe in the stored text becomes Environment.NewLine,
                            // so the entry gets the comment back with line breaks.
                            fTrackComment = xrdr.ReadElementContentAsString().Replace(Constants.pipe, Environment.NewLine);
                            break;
                        case "contentrating":
                            fTagBitrate = xrdr.ReadElementContentAsInt();
                            break;
                        case "tagslastread":
                            try
                            {
                                fTrackTAGsLastRead = xrdr.ReadElementContentAsDateTime();
                            }
                            catch { }
                            break;
                        case "tagtype":
                            // Any value of -1 or more enables the TAG_INFO handling after the
                            // loop. Without this element fTagType stays -2, and no tag data is
                            // built or copied.
                            fTagType = xrdr.ReadElementContentAsInt();
                            break;
                        case "freq":
                            fTagFreq = xrdr.ReadElementContentAsInt();
                            break;
                        case "chans":
                            fTagChans = xrdr.ReadElementContentAsInt();
                            break;
                        case "flags":
                            fTagFlags = xrdr.ReadElementContentAsInt();
                            break;
                        case "ctype":
                            fTagCType = xrdr.ReadElementContentAsInt();
                            break;
                        case "origres":
                            fTagOriginalResolution = xrdr.ReadElementContentAsInt();
                            break;
                        // These top-level cue values become the entry's main cue settings; the
                        // same element names inside fx are read separately into a named cue point
                        // and do not reach these variables.
                        case "cuein":
                            fCueIn = xrdr.ReadElementContentAsDouble();
                            break;
                        case "cueinoffset":
                            fCueInOffset = xrdr.ReadElementContentAsDouble();
                            break;
                        case "mixin":
                            fMixIn = xrdr.ReadElementContentAsInt();
                            break;
                        case "fulllevel":
                            fFullLevel = xrdr.ReadElementContentAsDouble();
                            break;
                        case "ramp":
                            fRamp = xrdr.ReadElementContentAsDouble();
                            break;
                        case "ramp2":
                            fRamp2 = xrdr.ReadElementContentAsDouble();
                            break;
                        case "outro":
                            fTrackFrexxOutro = xrdr.ReadElementContentAsDouble();
                            break;
                        case "fade":
                            fTrackFrexxFade = xrdr.ReadElementContentAsDouble();
                            break;
                        case "next":
                            fTrackFrexxNext = xrdr.ReadElementContentAsDouble();
                            break;
                        case "cueout":
                            fCueOut = xrdr.ReadElementContentAsDouble();
                            break;
                        // Each fx element describes one named cue point. ReadSubtree gives a
                        // reader scoped to this element, and its first Read moves onto fx itself.
                        // The inner loop then collects the child values, using the same defaults
                        // as the top-level cue fields.
                        case "fx":
                            {
                                // An empty fx carries no values, so a single Read steps past it
                                // without creating a subtree.
                                if (xrdr.IsEmptyElement == false)
                                {
                                    XmlReader xfx = xrdr.ReadSubtree();

                                    try
                                    {
                                        if ((xfx != null) && (xfx.IsEmptyElement == false))
                                        {
                                            xfx.Read();

                                            string hotcue = string.Empty;
                                            double cpCueIn = -1.0, cpFullLevel = -1.0, cpRamp = -1.0, cpRamp2 = -1.0;
                                            double cpOutro = Double.MaxValue, cpFade = Double.MaxValue, cpNext = Double.MaxValue, cpCueOut = Double.MaxValue;

                                            // Each branch consumes one child or reads one node, so
                                            // the loop ends when the subtree reader has passed the
                                            // close of fx.
                                            while (!xfx.EOF)
                                            {
                                                if (xfx.IsStartElement("cname"))
                                                {
                                                    hotcue = xfx.ReadElementContentAsString();
                                                }
                                                else if (xfx.IsStartElement("cuein"))
                                                {
                                                    cpCueIn = xfx.ReadElementContentAsDouble();
                                                }
                                                else if (xfx.IsStartElement("fulllevel"))
                                                {
                                                    cpFullLevel = xfx.ReadElementContentAsDouble();
                                                }
                                                else if (xfx.IsStartElement("ramp"))
                                                {
                                                    cpRamp = xfx.ReadElementContentAsDouble();
                                                }
                                                else if (xfx.IsStartElement("ramp2"))
                                                {
                                                    cpRamp2 = xfx.ReadElementContentAsDouble();
                                                }
                                                else if (xfx.IsStartElement("outro"))
                                                {
                                                    cpOutro = xfx.ReadElementContentAsDouble();
                                                }
                                                else if (xfx.IsStartElement("fade"))
                                                {
                                                    cpFade = xfx.ReadElementContentAsDouble();
                                                }
                                                else if (xfx.IsStartElement("next"))
                                                {
                                                    cpNext = xfx.ReadElementContentAsDouble();
                                                }
                                                else if (xfx.IsStartElement("cueout"))
                                                {
                                                    cpCueOut = xfx.ReadElementContentAsDouble();
                                                }
                                                else
                                                {
                                                    xfx.Read();
                                                }
                                            }

                                            // A cue point is kept only when it has a name other
                                            // than empty or a single space; a second fx with the
                                            // same name replaces the first in the dictionary.
                                            if (!String.IsNullOrEmpty(hotcue) && !hotcue.Equals(" "))
                                            {
                                                if (mlCuePoints == null)
                                                    mlCuePoints = new Dictionary<string, CuePoint>();

                                                mlCuePoints[hotcue] = new CuePoint(cpCueIn, cpFullLevel, cpRamp, cpRamp2, cpOutro, cpFade, cpNext, cpCueOut);
                                            }
                                        }
                                    }
                                    catch { }
                                    finally
                                    {
                                        // Closing the subtree leaves xrdr on the fx end tag, and
                                        // the Read moves past it. Because this sits in finally, it
                                        // also runs after a parse error, so a bad fx loses only
                                        // its own cue point and the main loop continues in step.
                                        if (xfx != null) xfx.Close();

                                        xrdr.Read();
                                    }
                                }
                                else
                                    xrdr.Read();
                                break;
                            }
                        case "parentalstatementtext":
                            // Pipe markers are turned back into line breaks, as for the comment
                            // field.
                            fTrackTAGsModeratorText = xrdr.ReadElementContentAsString().Replace(Constants.pipe, Environment.NewLine);
                            break;
                        case "pfpermissions":
                            pfPermissions = xrdr.ReadElementContentAsString();
                            break;
                        // Hot start positions arrive as children whose names start with point and
                        // end in an index digit; they are stored in a list at that index.
                        case "hotstart":
                            {
                                if (xrdr.IsEmptyElement == false)
                                {
                                    XmlReader xhs = xrdr.ReadSubtree();

                                    try
                                    {
                                        if (xhs != null && xhs.IsEmptyElement == false)
                                        {
                                            xhs.Read();

                                            while (!xhs.EOF)
                                            {
                                                if (xhs.IsStartElement() && xhs.Name.StartsWith("point"))
                                                {
                                                    // Only the last character of the name is parsed, so
                                                    // indexes run from 0 to 9; for point3 the index is
                                                    // 3. A name whose last character is not a digit,
                                                    // such as point alone, throws, and the catch below
                                                    // abandons the remaining points of this hotstart
                                                    // element.
                                                    int cHs = Int32.Parse(xhs.Name.Substring(xhs.Name.Length - 1, 1));

                                                    if (mlHotStartPositions == null)
                                                        mlHotStartPositions = new List<double>();

                                                    // Pads the list with -1.0 up to the index so it can
                                                    // be assigned directly. Starting from an empty list,
                                                    // point3 gives four entries: indexes 0 to 2 stay
                                                    // -1.0 and index 3 gets the value, so points may
                                                    // arrive in any order.
                                                    if (mlHotStartPositions.Count <= cHs)
                                                    {
                                                        for (int k = mlHotStartPositions.Count; k <= cHs; k++)
                                                            mlHotStartPositions.Add(-1.0);
                                                    }
                                                    mlHotStartPositions[cHs] = xhs.ReadElementContentAsDouble();
                                                }
                                                else
                                                {
                                                    xhs.Read();
                                                }
                                            }
                                        }
                                    }
                                    catch { }
                                    finally
                                    {
                                        // As with fx, closing the subtree and reading once more
                                        // puts the main reader past the hotstart element whether
                                        // or not parsing succeeded.
                                        if (xhs != null) xhs.Close();

                                        xrdr.Read();
                                    }
                                }
                                else
                                    xrdr.Read();
                                break;
                            }
                        // Loop points use the same point-and-digit naming as hot starts, but each
                        // point has its own children, which are read through a second, nested
                        // subtree reader.
                        case "loop":
                            {
                                if (xrdr.IsEmptyElement == false)
                                {
                                    XmlReader xlp = xrdr.ReadSubtree();

                                    try
                                    {
                                        if (xlp != null && xlp.IsEmptyElement == false)
                                        {
                                            xlp.Read();

                                            while (!xlp.EOF)
                                            {
                                                if (xlp.IsStartElement() && xlp.Name.StartsWith("point"))
                                                {
                                                    // Same single-digit index rule as for hot starts; a
                                                    // last character that is not a digit throws and ends
                                                    // processing of this loop element.
                                                    int cLp = Int32.Parse(xlp.Name.Substring(xlp.Name.Length - 1, 1));

                                                    XmlReader xlpt = xlp.ReadSubtree();

                                                    try
                                                    {
                                                        if (xlpt != null && xlpt.IsEmptyElement == false)
                                                        {
                                                            xlpt.Read();

                                                            // iCount stays -1 unless a type child is present,
                                                            // and a point without a type is discarded; begin and
                                                            // end default to 0.0.
                                                            int iCount = -1;
                                                            double a = 0.0, b = 0.0;

                                                            while (!xlpt.EOF)
                                                            {
                                                                if (xlpt.IsStartElement("type"))
                                                                {
                                                                    iCount = xlpt.ReadElementContentAsInt();
                                                                }
                                                                else if (xlpt.IsStartElement("begin"))
                                                                {
                                                                    a = xlpt.ReadElementContentAsDouble();
                                                                }
                                                                else if (xlpt.IsStartElement("end"))
                                                                {
                                                                    b = xlpt.ReadElementContentAsDouble();
                                                                }
                                                                else
                                                                {
                                                                    xlpt.Read();
                                                                }
                                                            }

                                                            if (iCount != -1)
                                                            {
                                                                if (mlLoopPoints == null)
                                                                    mlLoopPoints = new List<LoopPoint>();

                                                                // Gaps below the index are filled with default
                                                                // LoopPoint instances: if only point2 is given,
                                                                // indexes 0 and 1 get default loop points before
                                                                // index 2 is set.
                                                                if (mlLoopPoints.Count <= cLp)
                                                                {
                                                                    for (int k = mlLoopPoints.Count; k <= cLp; k++)
                                                                        mlLoopPoints.Add(new LoopPoint());
                                                                }
                                                                mlLoopPoints[cLp] = new LoopPoint(iCount, a, b);
                                                            }
                                                        }
                                                    }
                                                    catch { }
                                                    finally
                                                    {
                                                        // Closing the inner subtree leaves xlp on the
                                                        // point's end tag, and the Read moves on, keeping
                                                        // the outer loop in step even after a failed point.
                                                        if (xlpt != null) xlpt.Close();

                                                        xlp.Read();
                                                    }
                                                }
                                                else
                                                {
                                                    xlp.Read();
                                                }
                                            }
                                        }
                                    }
                                    catch { }
                                    finally
                                    {
                                        if (xlp != null) xlp.Close();

                                        xrdr.Read();
                                    }
                                }
                                else
                                    xrdr.Read();
                                break;
                            }
                        // Every point child adds one volume point to the stream envelope; the
                        // digit in the point name is ignored here, so points keep document order.
                        case "mixpointstream":
                            {
                                if (xrdr.IsEmptyElement == false)
                                {
                                    XmlReader xvp = xrdr.ReadSubtree();

                                    try
                                    {
                                        if (xvp != null && xvp.IsEmptyElement == false)
                                        {
                                            xvp.Read();

                                            while (!xvp.EOF)
                                            {
                                                if (xvp.IsStartElement() && xvp.Name.StartsWith("point"))
                                                {
                                                    XmlReader xvpt = xvp.ReadSubtree();

                                                    try
                                                    {
                                                        if (xvpt != null && xvpt.IsEmptyElement == false)
                                                        {
                                                            xvpt.Read();

                                                            // A point without a position keeps -1.0 and is
                                                            // dropped; a missing volume defaults to 1.0.
                                                            double position = -1.0;
                                                            float volume = 1.0f;

                                                            while (!xvpt.EOF)
                                                            {
                                                                if (xvpt.IsStartElement("position"))
                                                                {
                                                                    position = xvpt.ReadElementContentAsDouble();
                                                                }
                                                                else if (xvpt.IsStartElement("volume"))
                                                                {
                                                                    volume = xvpt.ReadElementContentAsFloat();
                                                                }
                                                                else
                                                                {
                                                                    xvpt.Read();
                                                                }
                                                            }

                                                            // Only positions from 0 up to, but excluding,
                                                            // Double.MaxValue are accepted: position 12.5 with
                                                            // volume 0.3 is kept, while a point with no position
                                                            // (-1) is not.
                                                            if (position >= 0.0 && position < Double.MaxValue)
                                                                mlVolumesStream.Add(new VolumePoint(position, volume));
                                                        }
                                                    }
                                                    catch { }
                                                    finally
                                                    {
                                                        // Closing the point subtree and reading once more
                                                        // keeps xvp in step, even when a value in this point
                                                        // failed to parse.
                                                        if (xvpt != null) xvpt.Close();

                                                        xvp.Read();
                                                    }
                                                }
                                                else
                                                {
                                                    xvp.Read();
                                                }
                                            }
                                        }
                                    }
                                    catch { }
                                    finally
                                    {
                                        if (xvp != null) xvp.Close();

                                        xrdr.Read();
                                    }
                                }
                                else
                                    xrdr.Read();
                                break;
                            }
                        // Same structure as mixpointstream, but the points go to the airplay list,
                        // which is later applied with the airplay flag set.
                        case "mixpointairplay":
                            {
                                if (xrdr.IsEmptyElement == false)
                                {
                                    XmlReader xvp = xrdr.ReadSubtree();

                                    try
                                    {
                                        if (xvp != null && xvp.IsEmptyElement == false)
                                        {
                                            xvp.Read();

                                            while (!xvp.EOF)
                                            {
                                                if (xvp.IsStartElement() && xvp.Name.StartsWith("point"))
                                                {
                                                    XmlReader xvpt = xvp.ReadSubtree();

                                                    try
                                                    {
                                                        if (xvpt != null && xvpt.IsEmptyElement == false)
                                                        {
                                                            xvpt.Read();

                                                            double position = -1.0;
                                                            float volume = 1.0f;

                                                            while (!xvpt.EOF)
                                                            {
                                                                if (xvpt.IsStartElement("position"))
                                                                {
                                                                    position = xvpt.ReadElementContentAsDouble();
                                                                }
                                                                else if (xvpt.IsStartElement("volume"))
                                                                {
                                                                    volume = xvpt.ReadElementContentAsFloat();
                                                                }
                                                                else
                                                                {
                                                                    xvpt.Read();
                                                                }
                                                            }

                                                            if (position >= 0.0 && position < Double.MaxValue)
                                                                mlVolumesAirPlay.Add(new VolumePoint(position, volume));
                                                        }
                                                    }
                                                    catch { }
                                                    finally
                                                    {
                                                        if (xvpt != null) xvpt.Close();

                                                        xvp.Read();
                                                    }
                                                }
                                                else
                                                {
                                                    xvp.Read();
                                                }
                                            }
                                        }
                                    }
                                    catch { }
                                    finally
                                    {
                                        if (xvp != null) xvp.Close();

                                        xrdr.Read();
                                    }
                                }
                                else
                                    xrdr.Read();
                                break;
                            }
                        // Each point child becomes one event with a position, a type and
                        // type-specific data. The type child must come before eventdata, because
                        // eventdata is decoded according to the type seen so far; with no type
                        // yet, it is decoded as a TrackInsert.
                        case "events":
                            {
                                if (xrdr.IsEmptyElement == false)
                                {
                                    XmlReader xvp = xrdr.ReadSubtree();

                                    try
                                    {
                                        if (xvp != null && xvp.IsEmptyElement == false)
                                        {
                                            xvp.Read();

                                            while (!xvp.EOF)
                                            {
                                                if (xvp.IsStartElement() && xvp.Name.StartsWith("point"))
                                                {
                                                    XmlReader xvpt = xvp.ReadSubtree();

                                                    try
                                                    {
                                                        if (xvpt != null && xvpt.IsEmptyElement == false)
                                                        {
                                                            xvpt.Read();

                                                            double fEventPosition = -1.0;
                                                            TrackEventType fEventType = TrackEventType.TrackInsert;
                                                            // Events without an eventdata child keep an empty
                                                            // string as their data.
                                                            object fEventData = string.Empty;

                                                            while (!xvpt.EOF)
                                                            {
                                                                if (xvpt.IsStartElement("position"))
                                                                {
                                                                    fEventPosition = xvpt.ReadElementContentAsDouble();
                                                                }
                                                                else if (xvpt.IsStartElement("type"))
                                                                {
                                                                    fEventType = (TrackEventType)xvpt.ReadElementContentAsInt();
                                                                }
                                                                else if (xvpt.IsStartElement("eventdata"))
                                                                {
                                                                    switch (fEventType)
                                                                    {
                                                                        case TrackEventType.TempoChange:
                                                                            {
                                                                                // Tempo change data is read as a float and FX change
                                                                                // data as an int; a parse error is caught by the
                                                                                // point's catch and drops only that event.
                                                                                fEventData = xvpt.ReadElementContentAsFloat();

                                                                                break;
                                                                            }
                                                                        case TrackEventType.FXChange:
                                                                            {
                                                                                fEventData = xvpt.ReadElementContentAsInt();

                                                                                break;
                                                                            }
                                                                        case TrackEventType.ExecuteCommand:
                                                                            {
                                                                                // Command text has its pipe markers turned into line
                                                                                // breaks; empty text is stored as an empty string.
                                                                                string sExecute = xvpt.ReadElementContentAsString();

                                                                                if (!String.IsNullOrEmpty(sExecute))
                                                                                    fEventData = sExecute.Replace(Constants.pipe, Environment.NewLine);
                                                                                else
                                                                                    fEventData = string.Empty;

                                                                                break;
                                                                            }
                                                                        case TrackEventType.SoundBed:
                                                                            {
                                                                                float fLevel = 1.0f;

                                                                                // The sound bed level comes from the Level
                                                                                // attribute, parsed with the invariant culture so
                                                                                // the dot is the decimal separator; a missing or
                                                                                // unparsable attribute gives 1.0.
                                                                                if (!Single.TryParse(xvpt.GetAttribute("Level"), NumberStyles.Number, CultureInfo.InvariantCulture, out fLevel))
                                                                                    fLevel = 1.0f;

                                                                                // The attribute must be read before
                                                                                // ReadElementContentAsString, because that call
                                                                                // moves the reader past the element and its
                                                                                // attributes. The element text is the sound bed
                                                                                // file, resolved like the track location.
                                                                                string fileLoc = PlayerHelper.LocationToFilePath(pmll, directory, xvpt.ReadElementContentAsString());

                                                                                fEventData = new EventEntrySoundbed(fLevel, fileLoc);

                                                                                break;
                                                                            }
                                                                        case TrackEventType.TrackInsert:
                                                                            {
                                                                                // A track insert stores the inserted track's cue
                                                                                // settings as attributes of eventdata, with the same
                                                                                // defaults as the top-level fields. Each attribute
                                                                                // that is missing or unparsable falls back to its
                                                                                // default; doubles accept exponent notation, while
                                                                                // floats accept plain numbers only.
                                                                                double CueIn = -1, FullLevel = -1, Ramp = -1, Ramp2 = -1, Outro = Double.MaxValue, FadeOut = Double.MaxValue, Next = Double.MaxValue, CueOut = Double.MaxValue;
                                                                                float Gain = 1.0f, Tempo = 0;

                                                                                if (!Double.TryParse(xvpt.GetAttribute("CueIn"), NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out CueIn))
                                                                                    CueIn = -1;

                                                                                if (!Double.TryParse(xvpt.GetAttribute("Cue"), NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out FullLevel))
                                                                                    FullLevel = -1;

                                                                                if (!Double.TryParse(xvpt.GetAttribute("ramp"), NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out Ramp))
                                                                                    Ramp = -1;

                                                                                if (!Double.TryParse(xvpt.GetAttribute("ramp2"), NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out Ramp2))
                                                                                    Ramp2 = -1;

                                                                                if (!Double.TryParse(xvpt.GetAttribute("outro"), NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out Outro))
                                                                                    Outro = Double.MaxValue;

                                                                                if (!Double.TryParse(xvpt.GetAttribute("Discover"), NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out FadeOut))
                                                                                    FadeOut = Double.MaxValue;

                                                                                if (!Double.TryParse(xvpt.GetAttribute("next"), NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out Next))
                                                                                    Next = Double.MaxValue;

                                                                                if (!Double.TryParse(xvpt.GetAttribute("FrexxNext"), NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out CueOut))
                                                                                    CueOut = Double.MaxValue;

                                                                                if (!Single.TryParse(xvpt.GetAttribute("gain"), NumberStyles.Number, CultureInfo.InvariantCulture, out Gain))
                                                                                    Gain = 1.0f;

                                                                                if (!Single.TryParse(xvpt.GetAttribute("tempo"), NumberStyles.Number, CultureInfo.InvariantCulture, out Tempo))
                                                                                    Tempo = 0.0f;

                                                                                // All attributes are read above this call, since
                                                                                // reading the content moves the reader off the
                                                                                // element.
                                                                                string location = PlayerHelper.LocationToFilePath(pmll, directory, xvpt.ReadElementContentAsString());

                                                                                // The inserted entry is created with zero duration
                                                                                // and takes its title from
                                                                                // PlayerHelper.GetFileNameWithoutExtension of the
                                                                                // resolved location.
                                                                                MediaEntry trackXML = new MediaEntry(location, PlayerHelper.GetFileNameWithoutExtension(location), TimeSpan.Zero);

                                                                                // Only a local audio file gets a full MediaEntry
                                                                                // with the cue settings as its data. Anything else,
                                                                                // such as a URL, is stored as the resolved location
                                                                                // string, so users of the event data must handle
                                                                                // both types.
                                                                                if (trackXML.IsAudioFile == true && trackXML.IsURL == false)
                                                                                {
                                                                                    trackXML.Tempo = Tempo;
                                                                                    trackXML.Gain = Gain;
                                                                                    trackXML.CueIn = CueIn;
                                                                                    trackXML.FullLevel = FullLevel;
                                                                                    trackXML.Ramp = Ramp;
                                                                                    trackXML.Ramp2 = Ramp2;
                                                                                    trackXML.Outro = Outro;
                                                                                    trackXML.FadeOut = FadeOut;
                                                                                    trackXML.Next = Next;
                                                                                    trackXML.CueOut = CueOut;

                                                                                    fEventData = trackXML;
                                                                                }
                                                                                else
                                                                                    fEventData = location;
                                                                                break;
                                                                            }
                                                                        default:
                                                                            {
                                                                                // Every other event type stores its text as a
                                                                                // resolved file location.
                                                                                fEventData = PlayerHelper.LocationToFilePath(pmll, directory, xvpt.ReadElementContentAsString());
                                                                                break;
                                                                            }
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    xvpt.Read();
                                                                }
                                                            }

                                                            // Events with position -1 (no position child) or
                                                            // Double.MaxValue are dropped; a position of 0 is
                                                            // kept.
                                                            if (fEventPosition != -1.0 && fEventPosition != Double.MaxValue)
                                                                mlEvents.Add(new EventEntry(fEventPosition, fEventType, fEventData));
                                                        }
                                                    }
                                                    catch { }
                                                    finally
                                                    {
                                                        if (xvpt != null) xvpt.Close();

                                                        xvp.Read();
                                                    }
                                                }
                                                else
                                                {
                                                    xvp.Read();
                                                }
                                            }
                                        }
                                    }
                                    catch { }
                                    finally
                                    {
                                        if (xvp != null) xvp.Close();

                                        xrdr.Read();
                                    }
                                }
                                else
                                    xrdr.Read();
                                break;
                            }
                        // Holds script metadata and possibly an embedded playlist. Unlike the
                        // other subtree readers, no Read is done first; the first IsStartElement
                        // call moves the reader to content on its own.
                        case "embeddedmedia":
                            {
                                if (xrdr.IsEmptyElement == false)
                                {
                                    XmlReader xvp = xrdr.ReadSubtree();

                                    try
                                    {
                                        while (!xvp.EOF)
                                        {
                                            if (xvp.IsStartElement("type"))
                                            {
                                                metaScriptType = xvp.ReadElementContentAsString();
                                            }
                                            else if (xvp.IsStartElement("paused"))
                                            {
                                                metaScriptPaused = xvp.ReadElementContentAsInt();
                                            }
                                            else if (xvp.IsStartElement("durationscript"))
                                            {
                                                metaScriptDuration = xvp.ReadElementContentAsLong();
                                            }
                                            else if (xvp.IsStartElement("embeddedplaylist"))
                                            {
                                                // Each embeddedplaylist replaces any earlier list.
                                                // ReadToFollowing then finds every later track
                                                // element in the rest of the embeddedmedia subtree,
                                                // in document order, and each one is parsed on its
                                                // own subtree.
                                                _embeddedPlaylist = new MediaEntryCollection();
                                                while (xvp.ReadToFollowing("track"))
                                                {
                                                    XmlReader x = xvp.ReadSubtree();
                                                    try
                                                    {
                                                        if (x != null)
                                                        {
                                                            // The recursive call shares fTimeslot, so program or
                                                            // fixed elements inside embedded tracks move the
                                                            // same timeslot that later tracks use. lite is
                                                            // always false here, and a track that throws is
                                                            // skipped by the catch while the rest are still
                                                            // read.
                                                            MediaEntry me = ReadTrack(x, directory, pmll, ref fTimeslot, false);
                                                            if (me != null)
                                                            {
                                                                _embeddedPlaylist.Add(me);
                                                            }
                                                        }
                                                    }
                                                    catch { }
                                                    finally
                                                    {
                                                        // Closing the track subtree positions xvp at that
                                                        // track's end, so the next ReadToFollowing searches
                                                        // from there.
                                                        if (x != null) x.Close();
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                xvp.Read();
                                            }
                                        }
                                    }
                                    catch { }
                                    finally
                                    {
                                        if (xvp != null) xvp.Close();

                                        xrdr.Read();
                                    }
                                }
                                else
                                    xrdr.Read();
                                break;
                            }
                        // Reads a scheduled program start: a time of day, skip, early and late
                        // values, and the LOP settings. When children are missing, the defaults
                        // are start type Fixed, skip limit 60 and LOP level -20.
                        case "program":
                            {
                                if (xrdr.IsEmptyElement == false)
                                {
                                    XmlReader xsp = xrdr.ReadSubtree();

                                    try
                                    {
                                        TimeSpan fPrgXSPStart = TimeSpan.Zero;
                                        ProgramStartType fPrgStartType = ProgramStartType.Fixed;

                                        int fPrgXSPImmediateSkipCount = 0, fPrgXSPSkipLimit = 60, fPrgXSPMaxEarly = 0,
                                            fPrgXSPMaxLate = 0, fPrgXSPLOPType = 0;

                                        bool fPrgXSPLOPEnabled = false;

                                        double fPrgXSPLOPLevel = -20;

                                        while (!xsp.EOF)
                                        {
                                            if (xsp.IsStartElement("start"))
                                            {
                                                try
                                                {
                                                    // The start is parsed as an XML Schema duration by
                                                    // XmlConvert.ToTimeSpan, such as PT6H30M for 06:30;
                                                    // a bad string falls back to zero, which is
                                                    // midnight.
                                                    fPrgXSPStart = XmlConvert.ToTimeSpan(xsp.ReadElementContentAsString());
                                                }
                                                catch
                                                {
                                                    fPrgXSPStart = TimeSpan.Zero;
                                                }
                                            }
                                            else if (xsp.IsStartElement("starttype"))
                                            {
                                                fPrgStartType = ProgramStartTypeConverter.Default.FromString(xsp.ReadElementContentAsString());
                                            }
                                            else if (xsp.IsStartElement("immediateskipcount"))
                                            {
                                                fPrgXSPImmediateSkipCount = xsp.ReadElementContentAsInt();
                                            }
                                            else if (xsp.IsStartElement("skiplimit"))
                                            {
                                                fPrgXSPSkipLimit = xsp.ReadElementContentAsInt();
                                            }
                                            else if (xsp.IsStartElement("onairwindow"))
                                            {
                                                fPrgXSPMaxEarly = xsp.ReadElementContentAsInt();
                                            }
                                            else if (xsp.IsStartElement("nextcount"))
                                            {
                                                fPrgXSPMaxLate = xsp.ReadElementContentAsInt();
                                            }
                                            else if (xsp.IsStartElement("loptype"))
                                            {
                                                fPrgXSPLOPType = xsp.ReadElementContentAsInt();
                                            }
                                            else if (xsp.IsStartElement("loponly"))
                                            {
                                                fPrgXSPLOPEnabled = xsp.ReadElementContentAsBoolean();
                                            }
                                            else if (xsp.IsStartElement("Level"))
                                            {
                                                fPrgXSPLOPLevel = xsp.ReadElementContentAsDouble();
                                            }
                                            else
                                            {
                                                xsp.Read();
                                            }
                                        }

                                        // Scheduling is applied only when pro features are enabled
                                        // and the start is not negative; otherwise nothing is
                                        // recorded and the timeslot is left alone.
                                        if (fPrgXSPStart >= TimeSpan.Zero && RPM.Instance.ProFeaturesEnabled == true)
                                        {
                                            // Only the hours, minutes and seconds of the start are
                                            // combined with fTimeslot's date, so whole days and
                                            // fractions of a second in the duration are dropped.
                                            DateTime cXSPStart = new DateTime(fTimeslot.Year, fTimeslot.Month, fTimeslot.Day, fPrgXSPStart.Hours, fPrgXSPStart.Minutes, fPrgXSPStart.Seconds);

                                            // A start more than 12 hours before the current
                                            // timeslot is taken to mean the next day. With
                                            // fTimeslot at 23:00, a start of 06:00 lies 17 hours
                                            // earlier and moves to 06:00 tomorrow, while 14:00
                                            // lies 9 hours earlier and stays today.
                                            if (cXSPStart < fTimeslot.Subtract(TimeSpan.FromHours(12)))
                                                cXSPStart = cXSPStart.AddDays(1);

                                            // With LOP enabled, the program gets its start time
                                            // without moving the shared timeslot; otherwise the
                                            // tracks read after it are anchored to this start.
                                            if (fPrgXSPLOPEnabled == false)
                                                fTimeslot = cXSPStart;

                                            mleSpecialElementType = new SpecialElementType(cXSPStart, fPrgStartType, fPrgXSPImmediateSkipCount, fPrgXSPSkipLimit, fPrgXSPLOPType, fPrgXSPLOPEnabled, fPrgXSPLOPLevel);

                                            // MaxEarly and MaxLate are only overridden by positive
                                            // values, so 0 or a missing child keeps whatever the
                                            // constructor set.
                                            if (fPrgXSPMaxEarly > 0)
                                                mleSpecialElementType.MaxEarly = fPrgXSPMaxEarly;

                                            if (fPrgXSPMaxLate > 0)
                                                mleSpecialElementType.MaxLate = fPrgXSPMaxLate;
                                        }
                                    }
                                    catch { }
                                    finally
                                    {
                                        if (xsp != null) xsp.Close();

                                        xrdr.Read();
                                    }
                                }
                                else
                                    xrdr.Read();
                                break;
                            }
                        // Same as program, but without an immediate skip count or LOP settings.
                        // The mode child is read into fPrgXSPLOPType and passed to the shorter
                        // SpecialElementType constructor.
                        case "fixed":
                            {
                                if (xrdr.IsEmptyElement == false)
                                {
                                    XmlReader xsp = xrdr.ReadSubtree();

                                    try
                                    {
                                        TimeSpan fPrgXSPStart = TimeSpan.Zero;
                                        ProgramStartType fPrgStartType = ProgramStartType.Fixed;

                                        int fPrgXSPSkipLimit = 60, fPrgXSPMaxEarly = 0, fPrgXSPMaxLate = 0, fPrgXSPLOPType = 0;

                                        while (!xsp.EOF)
                                        {
                                            if (xsp.IsStartElement("start"))
                                            {
                                                try
                                                {
                                                    fPrgXSPStart = XmlConvert.ToTimeSpan(xsp.ReadElementContentAsString());
                                                }
                                                catch
                                                {
                                                    fPrgXSPStart = TimeSpan.Zero;
                                                }
                                            }
                                            else if (xsp.IsStartElement("starttype"))
                                            {
                                                fPrgStartType = ProgramStartTypeConverter.Default.FromString(xsp.ReadElementContentAsString());
                                            }
                                            else if (xsp.IsStartElement("skiplimit"))
                                            {
                                                fPrgXSPSkipLimit = xsp.ReadElementContentAsInt();
                                            }
                                            else if (xsp.IsStartElement("onairwindow"))
                                            {
                                                fPrgXSPMaxEarly = xsp.ReadElementContentAsInt();
                                            }
                                            else if (xsp.IsStartElement("nextcount"))
                                            {
                                                fPrgXSPMaxLate = xsp.ReadElementContentAsInt();
                                            }
                                            else if (xsp.IsStartElement("mode"))
                                            {
                                                fPrgXSPLOPType = xsp.ReadElementContentAsInt();
                                            }
                                            else
                                            {
                                                xsp.Read();
                                            }
                                        }

                                        // Same date roll-over rule as for program, but here the
                                        // shared timeslot always moves to the computed start.
                                        if (fPrgXSPStart >= TimeSpan.Zero && RPM.Instance.ProFeaturesEnabled == true)
                                        {
                                            DateTime cXSPStart = new DateTime(fTimeslot.Year, fTimeslot.Month, fTimeslot.Day, fPrgXSPStart.Hours, fPrgXSPStart.Minutes, fPrgXSPStart.Seconds);

                                            if (cXSPStart < fTimeslot.Subtract(TimeSpan.FromHours(12)))
                                                cXSPStart = cXSPStart.AddDays(1);

                                            fTimeslot = cXSPStart;

                                            // Replaces any special element set by an earlier
                                            // program, fixed or transitioner element.
                                            mleSpecialElementType = new SpecialElementType(cXSPStart, fPrgStartType, fPrgXSPSkipLimit, fPrgXSPLOPType);

                                            if (fPrgXSPMaxEarly > 0)
                                                mleSpecialElementType.MaxEarly = fPrgXSPMaxEarly;

                                            if (fPrgXSPMaxLate > 0)
                                                mleSpecialElementType.MaxLate = fPrgXSPMaxLate;
                                        }
                                    }
                                    catch { }
                                    finally
                                    {
                                        if (xsp != null) xsp.Close();

                                        xrdr.Read();
                                    }
                                }
                                else
                                    xrdr.Read();
                                break;
                            }
                        // Reads a track insert transition and its duration, defaulting to
                        // TrackInsertTransition.Default and 0.0.
                        case "transitioner":
                            {
                                if (xrdr.IsEmptyElement == false)
                                {
                                    XmlReader xsp = xrdr.ReadSubtree();

                                    try
                                    {
                                        TrackInsertTransition mleTransTrackInsert = TrackInsertTransition.Default;
                                        double mleTransTrackInsertDuration = 0.0;

                                        while (!xsp.EOF)
                                        {
                                            if (xsp.IsStartElement("tran"))
                                            {
                                                mleTransTrackInsert = MediaEntry.ToTrackInsertTransitionType(xsp.ReadElementContentAsString());
                                            }
                                            else if (xsp.IsStartElement("durat"))
                                            {
                                                mleTransTrackInsertDuration = xsp.ReadElementContentAsDouble();
                                            }
                                            else
                                            {
                                                xsp.Read();
                                            }
                                        }

                                        // The transition becomes the special element only when its
                                        // value cast to Int16 is not negative, pro features are
                                        // on, and no program or fixed element has set one earlier.
                                        // A later program or fixed element still replaces it.
                                        if ((Int16)mleTransTrackInsert > -1 && mleSpecialElementType == null && RPM.Instance.ProFeaturesEnabled == true)
                                            mleSpecialElementType = new SpecialElementType(mleTransTrackInsert, mleTransTrackInsertDuration);
                                    }
                                    catch { }
                                    finally
                                    {
                                        if (xsp != null) xsp.Close();

                                        xrdr.Read();
                                    }
                                }
                                else
                                    xrdr.Read();
                                break;
                            }
                        // Each parameters element yields one key/value pair; if key or value
                        // children repeat inside it, the last ones win.
                        case "parameters":
                            {
                                if (xrdr.IsEmptyElement == false)
                                {
                                    XmlReader xscp = xrdr.ReadSubtree();

                                    try
                                    {
                                        if ((xscp != null) && (xscp.IsEmptyElement == false))
                                        {
                                            xscp.Read();

                                            string key = string.Empty, value = string.Empty;

                                            while (!xscp.EOF)
                                            {
                                                if (xscp.IsStartElement("key"))
                                                {
                                                    key = xscp.ReadElementContentAsString();
                                                }
                                                else if (xscp.IsStartElement("value"))
                                                {
                                                    value = xscp.ReadElementContentAsString();
                                                }
                                                else
                                                {
                                                    xscp.Read();
                                                }
                                            }

                                            // Both key and value must be non-empty to be stored,
                                            // and a later pair with the same key overwrites the
                                            // earlier one.
                                            if (!String.IsNullOrEmpty(key) && !String.IsNullOrEmpty(value))
                                            {
                                                if (mlOtherFields == null)
                                                    mlOtherFields = new Dictionary<string, string>();

                                                mlOtherFields[key] = value;
                                            }
                                        }
                                    }
                                    catch { }
                                    finally
                                    {
                                        if (xscp != null) xscp.Close();

                                        xrdr.Read();
                                    }
                                }
                                else
                                    xrdr.Read();
                                break;
                            }
                        default:
                            {
                                // Unknown elements are stepped over one node at a time, so their
                                // children are also seen by this loop, and a nested child with a
                                // known name is read as if it were top-level.
                                xrdr.Read();
                                break;
                            }
                    }
                }
                else
                {
                    xrdr.Read();
                }
            }

            // The entry stays null unless one of the branches below builds it, and null is then
            // returned.
            MediaEntry rValue = null;

            // Without script metadata, a location makes an ordinary file entry. With no location,
            // only the placeholder entry type or the placeholder title produces an entry, and its
            // location is empty.
            if (String.IsNullOrEmpty(metaScriptType))
            {
                if (!String.IsNullOrEmpty(fLocation))
                {
                    // The stored location is resolved against directory and pmll first, so both
                    // the title fallback and the entry use the resolved path.
                    fLocation = PlayerHelper.LocationToFilePath(pmll, directory, fLocation);

                    if (String.IsNullOrEmpty(fTrackTitle))
                        fTrackTitle = PlayerHelper.GetFileNameWithoutExtension(fLocation);

                    // Duration2TimeSpan receives the raw stored duration, which is -1 when no
                    // duration element was present.
                    rValue = new MediaEntry(fLocation, fTrackTitle, PlayerHelper.Duration2TimeSpan(duration));
                }
                else if (fEntryType == MediaEntryType.Placeholder || fTrackTitle == Constants.xmlPlaceholder)
                {
                    rValue = new MediaEntry(fLocation, fTrackTitle, PlayerHelper.Duration2TimeSpan(duration));
                }
            }
            else
            {
                // Script entries are selected by comparing metaScriptType with constants. Each
                // matching branch marks the type as EmbeddedContainer and uses
                // Constants.xmlScriptFile when the title is missing.
                if (metaScriptType.Equals(Constants.xmlScriptFileType))
                {
                    // This script type needs a positive paused count, a positive duration or a
                    // non-negative script duration; otherwise no entry is built and null is
                    // returned.
                    if (metaScriptPaused > 0 || duration > 0 || metaScriptDuration >= 0)
                    {
                        if (String.IsNullOrEmpty(fTrackTitle))
                            fTrackTitle = Constants.xmlScriptFile;

                        // The Constants.xmlPlaylist prefix is always added here, unlike the
                        // following branches, which add their prefix only when it is missing.
                        rValue = new MediaEntry(Constants.xmlPlaylist + fLocation, fTrackTitle, PlayerHelper.Duration2TimeSpan(duration));

                        // A paused value of 0 creates no collection in this branch, while the
                        // next-type branch below also accepts 0.
                        if (metaScriptPaused > 0)
                            rValue.MediaCollection = new MediaEntryCollection(metaScriptPaused);

                        if (metaScriptDuration >= 0)
                            rValue.ScriptDuration = PlayerHelper.Duration2TimeSpan(metaScriptDuration);

                        fEntryType = MediaEntryType.EmbeddedContainer;
                    }
                }
                else if (metaScriptType.Equals(Constants.xmlScriptFileDirType))
                {
                    // The prefix is added only when it is missing, so an already prefixed location
                    // is not doubled, and an empty location becomes just the prefix.
                    if (String.IsNullOrEmpty(fLocation) || !fLocation.StartsWith(Constants.cDev))
                        fLocation = Constants.cDev + fLocation;

                    if (String.IsNullOrEmpty(fTrackTitle))
                        fTrackTitle = Constants.xmlScriptFile;

                    rValue = new MediaEntry(fLocation, fTrackTitle, PlayerHelper.Duration2TimeSpan(duration));
                    fEntryType = MediaEntryType.EmbeddedContainer;
                }
                else if (metaScriptType.Equals(Constants.xmlScriptFileProg))
                {
                    if (String.IsNullOrEmpty(fLocation) || !fLocation.StartsWith(Constants.cPrg))
                        fLocation = Constants.cPrg + fLocation;

                    if (String.IsNullOrEmpty(fTrackTitle))
                        fTrackTitle = Constants.xmlScriptFile;

                    rValue = new MediaEntry(fLocation, fTrackTitle, PlayerHelper.Duration2TimeSpan(duration));
                    fEntryType = MediaEntryType.EmbeddedContainer;
                }
                else if (metaScriptType.Equals(Constants.xmlScriptFileNext))
                {
                    if (String.IsNullOrEmpty(fLocation) || !fLocation.StartsWith(Constants.cNxt))
                        fLocation = Constants.cNxt + fLocation;

                    if (String.IsNullOrEmpty(fTrackTitle))
                        fTrackTitle = Constants.xmlScriptFile;

                    rValue = new MediaEntry(fLocation, fTrackTitle, PlayerHelper.Duration2TimeSpan(duration));
                    fEntryType = MediaEntryType.EmbeddedContainer;

                    // A paused value of 0 still creates a collection here because the test is >=
                    // 0; -1 (no paused element) creates none.
                    if (metaScriptPaused >= 0)
                        rValue.MediaCollection = new MediaEntryCollection(metaScriptPaused);

                    if (metaScriptDuration >= 0)
                        rValue.ScriptDuration = PlayerHelper.Duration2TimeSpan(metaScriptDuration);
                }
                else if (metaScriptType.Equals(Constants.xmlScriptFileArt))
                {
                    if (String.IsNullOrEmpty(fLocation) || !fLocation.StartsWith(Constants.cArt))
                        fLocation = Constants.cArt + fLocation;

                    if (String.IsNullOrEmpty(fTrackTitle))
                        fTrackTitle = Constants.xmlScriptFile;

                    rValue = new MediaEntry(fLocation, fTrackTitle, PlayerHelper.Duration2TimeSpan(duration));
                    fEntryType = MediaEntryType.EmbeddedContainer;

                    if (metaScriptDuration >= 0)
                        rValue.ScriptDuration = PlayerHelper.Duration2TimeSpan(metaScriptDuration);
                }
                else if (metaScriptType.Equals(Constants.xmlScriptTypeApp) && _embeddedPlaylist != null && _embeddedPlaylist.Count > 0)
                {
                    if (String.IsNullOrEmpty(fTrackTitle))
                        fTrackTitle = Constants.xmlScriptFile;

                    rValue = new MediaEntry(_embeddedPlaylist, fTrackTitle);
                    fEntryType = MediaEntryType.EmbeddedContainer;
                }
            }

            if (rValue != null)
            {
                // TAG_INFO is created only when the entry has none yet and a tagtype element was
                // read. Its duration comes from the entry's Duration in seconds and its bitrate
                // from fTagBitrate.
                if (rValue.TAGs == null && fTagType >= -1)
                {
                    rValue.TAGs = new TAG_INFO(rValue.Filename, false);
                    rValue.TAGs.duration = rValue.Duration.TotalSeconds;
                    rValue.TAGs.bitrate = fTagBitrate;

                    // Channel details are only written when the new TAG_INFO has a channelinfo
                    // object; otherwise the tag type is not set either.
                    if (rValue.TAGs.channelinfo != null)
                    {
                        rValue.TAGs.tagType = (BASSTag)fTagType;
                        rValue.TAGs.channelinfo.freq = fTagFreq;
                        rValue.TAGs.channelinfo.chans = fTagChans;
                        rValue.TAGs.channelinfo.flags = (BASSFlag)fTagFlags;
                        rValue.TAGs.channelinfo.ctype = (BASSChannelType)fTagCType;
                        rValue.TAGs.channelinfo.origres = fTagOriginalResolution;

                        // A stored channel type of 0 is replaced by one inferred from the file
                        // extension, compared in lower case, so .MP3 maps like .mp3. Extensions
                        // not listed leave it at 0.
                        if (rValue.TAGs.channelinfo.ctype == 0)
                        {
                            string ex = Path.GetExtension(rValue.Filename).ToLower();

                            switch (ex)
                            {
                                case ".wav":
                                case ".wave":
                                case ".bwf":
                                case ".w64":
                                    rValue.TAGs.channelinfo.ctype = BASSChannelType.BASS_CTYPE_STREAM_WAV;
                                    break;
                                case ".mp3":
                                case ".mpga":
                                    rValue.TAGs.channelinfo.ctype = BASSChannelType.BASS_CTYPE_STREAM_MP3;
                                    break;
                                case ".mp2":
                                case ".mpa":
                                case ".m2a":
                                    rValue.TAGs.channelinfo.ctype = BASSChannelType.BASS_CTYPE_STREAM_MP2;
                                    break;
                                case ".mp1":
                                    rValue.TAGs.channelinfo.ctype = BASSChannelType.BASS_CTYPE_STREAM_MP1;
                                    break;
                                case ".mp4":
                                case ".m4a":
                                case ".m4b":
                                case ".m4p":
                                case ".3gp":
                                case ".3g2":
                                    rValue.TAGs.channelinfo.ctype = BASSChannelType.BASS_CTYPE_STREAM_MP4;
                                    break;
                                case ".ogg":
                                    rValue.TAGs.channelinfo.ctype = BASSChannelType.BASS_CTYPE_STREAM_OGG;
                                    break;
                                case ".aac":
                                    rValue.TAGs.channelinfo.ctype = BASSChannelType.BASS_CTYPE_STREAM_AAC;
                                    break;
                                case ".wma":
                                case ".asf":
                                    rValue.TAGs.channelinfo.ctype = BASSChannelType.BASS_CTYPE_STREAM_WMA;
                                    break;
                                case ".flac":
                                    rValue.TAGs.channelinfo.ctype = BASSChannelType.BASS_CTYPE_STREAM_FLAC;
                                    break;
                                case ".mpc":
                                case ".mpp":
                                case ".mp+":
                                    rValue.TAGs.channelinfo.ctype = BASSChannelType.BASS_CTYPE_STREAM_MPC;
                                    break;
                                case ".aif":
                                case ".aiff":
                                    rValue.TAGs.channelinfo.ctype = BASSChannelType.BASS_CTYPE_STREAM_AIFF;
                                    break;
                                case ".opus":
                                    rValue.TAGs.channelinfo.ctype = BASSChannelType.BASS_CTYPE_STREAM_OPUS;
                                    break;
                                case ".mod":
                                case ".mdz":
                                case ".nst":
                                case ".stk":
                                case ".umx":
                                    rValue.TAGs.channelinfo.ctype = BASSChannelType.BASS_CTYPE_MUSIC_MOD;
                                    break;
                                case ".mo3":
                                    rValue.TAGs.channelinfo.ctype = BASSChannelType.BASS_CTYPE_MUSIC_MO3;
                                    break;
                                case ".s3m":
                                case ".s3z":
                                    rValue.TAGs.channelinfo.ctype = BASSChannelType.BASS_CTYPE_MUSIC_S3M;
                                    break;
                                case ".xm":
                                    rValue.TAGs.channelinfo.ctype = BASSChannelType.BASS_CTYPE_MUSIC_XM;
                                    break;
                                case ".it":
                                    rValue.TAGs.channelinfo.ctype = BASSChannelType.BASS_CTYPE_MUSIC_IT;
                                    break;
                                case ".mtm":
                                    rValue.TAGs.channelinfo.ctype = BASSChannelType.BASS_CTYPE_MUSIC_MTM;
                                    break;
                                case ".cda":
                                    rValue.TAGs.channelinfo.ctype = BASSChannelType.BASS_CTYPE_STREAM_CD;
                                    break;
                                case ".mid":
                                case ".midi":
                                    rValue.TAGs.channelinfo.ctype = BASSChannelType.BASS_CTYPE_STREAM_MIDI;
                                    break;
                                case ".wv":
                                    rValue.TAGs.channelinfo.ctype = BASSChannelType.BASS_CTYPE_STREAM_WV;
                                    break;
                                case ".ac3":
                                    rValue.TAGs.channelinfo.ctype = BASSChannelType.BASS_CTYPE_STREAM_AC3;
                                    break;
                                case ".avi":
                                    rValue.TAGs.channelinfo.ctype = BASSChannelType.BASS_CTYPE_STREAM_VIDEO;
                                    break;
                                case ".ape":
                                    rValue.TAGs.channelinfo.ctype = BASSChannelType.BASS_CTYPE_STREAM_APE;
                                    break;
                                case ".tta":
                                case ".ttz":
                                    rValue.TAGs.channelinfo.ctype = BASSChannelType.BASS_CTYPE_STREAM_TTA;
                                    break;
                                case ".spx":
                                    rValue.TAGs.channelinfo.ctype = BASSChannelType.BASS_CTYPE_STREAM_SPX;
                                    break;
                                case ".dsf":
                                case ".dff":
                                case ".dsd":
                                    rValue.TAGs.channelinfo.ctype = BASSChannelType.BASS_CTYPE_STREAM_DSD;
                                    break;
                            }
                        }
                    }
                }

                // Text tags are copied whenever TAG_INFO exists and a tagtype was read, whether
                // the TAG_INFO was just created or already existed. The title here may be the
                // fallback title set above.
                if (rValue.TAGs != null && fTagType >= -1)
                {
                    rValue.TAGs.title = fTrackTitle;
                    rValue.TAGs.album = fTrackAlbum;
                    rValue.TAGs.artist = fTrackArtist;
                    rValue.TAGs.albumartist = fTrackAlbumArtist;
                    rValue.TAGs.copyright = fTrackCopyright;
                    rValue.TAGs.encodedby = fTrackEncodedBy;
                    rValue.TAGs.composer = fTrackComposer;
                    rValue.TAGs.publisher = fTrackPublisher;
                    rValue.TAGs.conductor = fTrackConductor;
                    rValue.TAGs.lyricist = fTrackLyricist;
                    rValue.TAGs.remixer = fTrackRemixer;
                    rValue.TAGs.producer = fTrackProducer;
                    rValue.TAGs.style = fTrackStyle;
                    rValue.TAGs.energy = fTrackEnergy;
                    rValue.TAGs.gender = fTrackGender;
                    rValue.TAGs.country = fTrackCountry;
                    rValue.TAGs.track = fTrackTrackNumber;
                    rValue.TAGs.disc = fTrackDiscNumber;
                    rValue.TAGs.comment = fTrackComment;
                    rValue.TAGs.pfrestrictions = pfPermissions;

                    // The last-read date is only copied when one was parsed, so DateTime.MinValue
                    // never overwrites the entry's value in this step.
                    if (fTrackTAGsLastRead > DateTime.MinValue)
                        rValue.TAGsLastRead = fTrackTAGsLastRead;
                }

                // In lite mode the date is set in every case, including DateTime.MinValue when
                // none was read, and whatever the tag type.
                if (lite)
                    rValue.TAGsLastRead = fTrackTAGsLastRead;

                // Music is left to the entry's own type; by this point the script branches have
                // set fEntryType to EmbeddedContainer.
                if (fEntryType != MediaEntryType.Music)
                    rValue.EntryType = fEntryType;

                // With the recursive loading setting on, an embedded playlist is expanded in
                // place. The referenced file is loaded as a separate MediaLibrary, and each of its
                // tracks is added to this library instead of the container entry.
                if (rValue.IsEmbeddedPlaylist && RPM.Instance.Settings.PLS_PFPLoadRecursive)
                {
                    using (MediaLibrary ml = MediaLibrary.Create(rValue.Filename, 0, false, true, false, false))
                    {
                        ml.NeverUseSyncedPFP = true;
                        ml.NeverReadTAGs = NeverReadTAGs;

                        // fTimeslot is passed by value here, so the nested load cannot move this
                        // method's timeslot.
                        if (ml.Load(null, fTimeslot))
                        {
                            // rValue is reused for each nested track, so after the loop it holds
                            // the last value GetTrack returned, and that is what this method
                            // returns. The tracks themselves reach this library through AddEntry.
                            for (int i = 0; i < ml.TrackCount; i++)
                            {
                                rValue = ml.GetTrack(i, false);

                                if (rValue != null)
                                {
                                    // Each outer value only fills a field that is empty on the
                                    // nested track: an outer album goes onto a nested track
                                    // without an album but does not replace one the track already
                                    // has.
                                    if (!String.IsNullOrEmpty(fTrackAlbum) && String.IsNullOrEmpty(rValue.Album))
                                        rValue.Album = fTrackAlbum;

                                    if (!String.IsNullOrEmpty(fTrackArtist) && String.IsNullOrEmpty(rValue.Artist))
                                        rValue.Artist = fTrackArtist;

                                    if (!String.IsNullOrEmpty(fTrackGenre) && String.IsNullOrEmpty(rValue.Genre))
                                        rValue.Genre = fTrackGenre;

                                    if (!String.IsNullOrEmpty(fTrackYear) && String.IsNullOrEmpty(rValue.Year))
                                        rValue.Year = fTrackYear;

                                    if (!String.IsNullOrEmpty(fTrackGrouping) && String.IsNullOrEmpty(rValue.Grouping))
                                        rValue.Grouping = fTrackGrouping;

                                    if (!String.IsNullOrEmpty(fTrackMood) && String.IsNullOrEmpty(rValue.Mood))
                                        rValue.Mood = fTrackMood;

                                    if (!String.IsNullOrEmpty(fTrackRating) && String.IsNullOrEmpty(rValue.Rating))
                                        rValue.Rating = fTrackRating;

                                    if (!String.IsNullOrEmpty(fTrackISRC) && String.IsNullOrEmpty(rValue.ISRC))
                                        rValue.ISRC = fTrackISRC;

                                    // The outer type is used when it lies in 0 to 99, is not
                                    // InternetStream, and the nested track is still Music. Failing
                                    // that, a non-negative DefaultMediaEntryType replaces Music.
                                    if ((int)fEntryType >= 0 && (int)fEntryType < 100 && fEntryType != MediaEntryType.InternetStream && rValue.EntryType == MediaEntryType.Music)
                                        rValue.EntryType = fEntryType;
                                    else if ((int)DefaultMediaEntryType >= 0 && rValue.EntryType == MediaEntryType.Music)
                                        rValue.EntryType = DefaultMediaEntryType;

                                    // Outer options apply only if the nested track has none.
                                    if ((int)fOptions != 0 && (int)rValue.Options == 0)
                                        rValue.Options = fOptions;
                                    
                                    // Each expanded track is added, and its effective duration and
                                    // playtime are added to this library's running totals.
                                    AddEntry(rValue);
                                    _sumduration += rValue.EffectiveDuration;
                                    _effduration += rValue.EffectivePlaytime;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // A non-embedded entry gets every parsed value written directly, overwriting
                    // what the constructor set; the GUID is only replaced when one was parsed.
                    if (gGUID != Guid.Empty)
                        rValue.GUID = gGUID;

                    rValue.Album = fTrackAlbum;
                    rValue.Artist = fTrackArtist;
                    rValue.Genre = fTrackGenre;
                    rValue.Year = fTrackYear;
                    rValue.Grouping = fTrackGrouping;
                    rValue.Mood = fTrackMood;
                    rValue.Rating = fTrackRating;
                    rValue.ISRC = fTrackISRC;

                    // BPM values below 1, including the -1 default, leave the entry's BPM alone.
                    if (fBPM >= 1f)
                        rValue.BPM = fBPM;

                    rValue.Tempo = fTrackTempo;
                    rValue.Gain = fTrackGain;

                    // A non-negative DefaultMediaEntryType replaces only the Music type, so a type
                    // read from the file or a script container type survives.
                    if ((int)DefaultMediaEntryType >= 0 && rValue.EntryType == MediaEntryType.Music)
                        rValue.EntryType = DefaultMediaEntryType;

                    rValue.Options = fOptions;
                    rValue.TrackStartIndicator = fTrackTSI;
                    rValue.TrackEndIndicator = fTrackTEI;
                    rValue.TempoStart = fTrackTSTC;
                    rValue.TempoEnd = fTrackTETC;
                    rValue.ModeratorText = fTrackTAGsModeratorText;
                    rValue.CueIn = fCueIn;
                    rValue.CueInOffset = fCueInOffset;
                    // The stored integer is cast to MixInOption without a range check.
                    rValue.MixIn = (MixInOption)fMixIn;
                    rValue.FullLevel = fFullLevel;
                    rValue.Ramp = fRamp;
                    rValue.Ramp2 = fRamp2;
                    rValue.Outro = fTrackFrexxOutro;
                    rValue.FadeOut = fTrackFrexxFade;
                    rValue.Next = fTrackFrexxNext;
                    rValue.CueOut = fCueOut;

                    // Existing cue points are cleared before the parsed ones are set, but only
                    // when at least one named fx cue point was read; otherwise the entry's cue
                    // points stay as they are.
                    if (mlCuePoints != null && mlCuePoints.Count > 0)
                    {
                        if (rValue.CuePoints != null)
                            rValue.CuePoints.Clear();

                        foreach (KeyValuePair<string, CuePoint> kvp in mlCuePoints)
                            rValue.SetCuePoint(kvp.Key, kvp.Value);
                    }

                    // The false and true flags select the stream and airplay envelopes; an empty
                    // list leaves the current points untouched.
                    if (mlVolumesStream.Count > 0)
                        rValue.SetCurrentVolumePoints(mlVolumesStream, false);

                    if (mlVolumesAirPlay.Count > 0)
                        rValue.SetCurrentVolumePoints(mlVolumesAirPlay, true);

                    // Existing events are cleared only if new ones were read; each is then added
                    // again from its position, type and data.
                    if (mlEvents.Count > 0)
                    {
                        rValue.ClearAllEventEntries(true);

                        foreach (EventEntry ee in mlEvents)
                            rValue.AddEventEntry(ee.Position, ee.EventType, ee.Data);
                    }

                    // Hot starts are set by list index, including the -1.0 padding entries for
                    // indexes that had no point.
                    if (mlHotStartPositions != null)
                    {
                        for (int i = 0; i < mlHotStartPositions.Count; i++)
                            rValue.SetHotStartPosition(i, mlHotStartPositions[i]);
                    }

                    // Loop points are set by index, including the default LoopPoint padding for
                    // gaps.
                    if (mlLoopPoints != null)
                    {
                        for (int i = 0; i < mlLoopPoints.Count; i++)
                            rValue.SetLoopPoint(i, mlLoopPoints[i]);
                    }

                    if (mleSpecialElementType != null)
                        rValue.SpecialElement = mleSpecialElementType;

                    // Other fields are replaced as a whole, and only when the entry exposes a
                    // non-null OtherFields collection and at least one pair was read.
                    if (mlOtherFields != null && mlOtherFields.Count > 0 && rValue.OtherFields != null)
                    {
                        rValue.OtherFields.Clear();

                        foreach (KeyValuePair<string, string> kvp in mlOtherFields)
                            rValue.OtherFieldSet(kvp.Key, kvp.Value);
                    }
                }
            }

            // Returns null, the built entry, or, after recursive expansion, the last value
            // GetTrack returned for the nested library.
            return rValue;
        }
        #endregion
    }
}
