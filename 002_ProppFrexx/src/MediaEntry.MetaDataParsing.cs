/*
 * Restores one media entry's stored metadata from an XML element. ReadMetaData walks that
 * element's children with a forward-only XmlReader and first collects every recognised value into
 * a local variable. Simple children are read with one call each. The nested groups (cue points,
 * hot starts, loop points, two volume-point lists and event entries) are each read through their
 * own subtree reader, so a failing item is logged and the rest are kept. Only after the walk does
 * a write phase copy the values into the entry's properties and its TAG_INFO: a value is copied
 * when the ForceMetaDataReading setting read through xP.Ga.Config is on or the property still
 * holds its unset sentinel, and only if the parsed value is itself meaningful. Volume points and
 * event entries are replaced while holding locks on the entry's collections.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using Un4seen.Bass;
using Un4seen.Bass.AddOn.Tags;

namespace ProppFrexx
{
  /// <summary>
  /// MediaEntry
  /// Represents one entry in a Playlist, if the player associates a playlist with these entries or just a container of media entries for analysis / batch processing...
  /// </summary>
  public partial class MediaEntry : IComparable, IEquatable<MediaEntry>
  {
    /// <summary>
    /// ReadMetaData
    /// Reads meta data from a file
    /// </summary>
    /// <param name="reader">file reader</param>
    /// <param name="tag">tag info</param>
    /// <returns>true if successful</returns>
    private bool ReadMetaData(XmlReader reader, TAG_INFO tag)
    {
      // With no reader, or when the entry is a URL, the method returns false straight away and
      // does not move the reader at all. The caller cannot tell this case apart from a read that
      // failed with an exception.
      if (reader == null || IsURL) return false;

      // This stays false unless the whole outer try block runs to its end. Any exception that
      // escapes the inner per-element catches lands in the outer catch, is logged, and the method
      // returns false.
      bool result = false;

      // When no tag is passed, the entry's own TAGs object is filled in. If TAGs is null as well,
      // tag stays null through the parse, and a fresh TAG_INFO is created from the parsed values
      // after the walk.
      if (tag == null)
        tag = TAGs;

      try
      {
        // Every local value starts at a sentinel meaning "not present in the XML": Guid.Empty,
        // empty strings and zero duration. The write phase tests against these same sentinels, so
        // changing a default here changes which values reach the entry.
        Guid guid = Guid.Empty;
        string title = string.Empty;
        string artist = string.Empty;
        string album = string.Empty;
        string genre = string.Empty;
        string year = string.Empty;
        string grouping = string.Empty;
        string mood = string.Empty;
        string isrc = string.Empty;
        string rating = string.Empty;

        // These string fields go only into the TAG_INFO in the write phase, not into MediaEntry
        // properties. Style, energy, gender and country pass through RemoveDuplicateTokens on the
        // way.
        string albumArtist = string.Empty;
        string comment = string.Empty;
        string track = string.Empty;
        string disc = string.Empty;
        string copyright = string.Empty;
        string encodedBy = string.Empty;
        string composer = string.Empty;
        string publisher = string.Empty;
        string conductor = string.Empty;
        string lyricist = string.Empty;
        string remixer = string.Empty;
        string producer = string.Empty;
        string style = string.Empty;
        string energy = string.Empty;
        string gender = string.Empty;
        string country = string.Empty;
        string restrictions = string.Empty;
        // Duration is kept in milliseconds. The write phase passes it to TimeSpan.FromMilliseconds
        // and divides it by 1000 for tag.duration.
        long duration = 0;

        // -1 marks these three as absent. The write phase needs bpm >= 1, ormgain > 0 and
        // ormgainpeak >= 0 before it copies them, so a stored zero gain is never applied.
        float bpm = -1;
        float ormgain = -1;
        float ormgainpeak = -1;

        // A space means that no indicator character was read. Only the first character of the
        // element's text is ever stored here.
        char startind = ' ';
        char endind = ' ';

        // Zero means unset. Values are converted with Convert.ToByte, so anything outside 0 to 255
        // throws and is dropped by the catch around the switch.
        byte tempostart = 0;
        byte tempoend = 0;

        // Music and None act as defaults. The write phase copies met and meo only when they differ
        // from these, so a stored Music type can never overwrite a different current type.
        MediaEntryType met = MediaEntryType.Music;
        MediaEntryOptions meo = MediaEntryOptions.None;

        string moderatorText = string.Empty;

        // These technical values are used only when a new TAG_INFO has to be built, and then only
        // for fields that are still zero or unknown in it.
        int ormbitrate = 0;
        int ormtagtype = 0;
        int ormsamplerate = 0;
        int ormchannels = 0;
        int ormflags = 0;
        int ormctype = 0;
        int ormorigres = 0;

        // Tempo 0 and gain 1 are the neutral defaults. The write phase applies tempo only when it
        // is non-zero and gain only when it differs from 1.
        var tempo = 0f;
        var gain = 1f;

        // Will be used to store volume points
        var volumepoints = new List<VolumePoint>();
        // The main and hook volume points are collected separately. The first list is later passed
        // to SetCurrentVolumePoints with false, the second with true.
        var hookvolumepoints = new List<VolumePoint>();

        // Will be used to store Events
        var eventEntries = new List<EventEntry>();

        // Will be used to store Hot Start positions
        List<double> hotstarts = null;

        // Will be used to store loop points
        List<LoopPoint> loops = null;

        // Will be used to store cue points.
        Dictionary<string, CuePoint> cuepoints = null;
        // The `new double()` initialisers give zero and are replaced just below by the real
        // sentinels. The `new int()` initialiser for mixin also gives zero.
        var cuein = new double();
        var fulllevel = new double();
        var ramp = new double();
        var ramp2 = new double();
        var outro = new double();
        var fadeout = new double();
        var next = new double();
        var cueout = new double();
        var cueinoffset = new double();
        var mixin = new int();

        // cuein, fulllevel, ramp and ramp2 start at -1, and outro, fadeout, next and cueout start
        // at double.MaxValue. The write phase checks both the backing fields and these parsed
        // values against the same two sentinels.
        cuein = -1;
        fulllevel = -1;
        ramp = -1;
        ramp2 = -1;
        outro = double.MaxValue;
        fadeout = double.MaxValue;
        next = double.MaxValue;
        cueout = double.MaxValue;
        // cueinoffset starts at 0 and mixin at 0. The write phase applies cueinoffset only when it
        // is negative and mixin only when it is positive.
        cueinoffset = 0;
        mixin = 0;

        // D A T A
        if (reader.IsStartElement(AO.ON.bbQ(16738)) || reader.ReadToFollowing(AO.ON.bbQ(16738)))
        {
          // The walk runs only when the reader already sits on the data element, or
          // ReadToFollowing finds one later in the document. If neither is true, nothing is parsed
          // and yet result still becomes true. ReadSubtree limits the walk to that element, so the
          // loop cannot run into sibling content after its end tag.
          XmlReader subtreeReader = reader.ReadSubtree();
          if (subtreeReader != null)
          {
            // The first Read puts the subtree reader on the data element itself. That element's
            // name matches no case below, so the default branch reads into its children, and they
            // are then dispatched one by one.
            subtreeReader.Read();
            // Start elements go to the name switch. Text, whitespace and end tags are stepped over
            // by the Read in the else branch. A Read that returns false ends the loop even before
            // EOF is reported.
            while (!subtreeReader.EOF)
            {
              if (subtreeReader.IsStartElement())
              {
                try
                {
                  // Each simple case uses ReadElementContentAs*, which consumes the whole element
                  // and leaves the reader on the following node, so no extra Read follows it. A
                  // value that will not convert throws into the catch below, and the local keeps
                  // its default.
                  switch (subtreeReader.Name)
                  {
                    case string n when n == AO.ON.bbQ(17000):
                      {
                        title = subtreeReader.ReadElementContentAsString();
                        break;
                      }
                    case string n when n == AO.ON.bbQ(17014):
                      {
                        artist = subtreeReader.ReadElementContentAsString();
                        break;
                      }
                    case string n when n == AO.ON.bbQ(17030):
                      {
                        album = subtreeReader.ReadElementContentAsString();
                        break;
                      }
                    case string n when n == AO.ON.bbQ(17070):
                      {
                        genre = subtreeReader.ReadElementContentAsString();
                        break;
                      }
                    case string n when n == AO.ON.bbQ(17084):
                      {
                        year = subtreeReader.ReadElementContentAsString();
                        break;
                      }
                    case string n when n == AO.ON.bbQ(17314):
                      {
                        grouping = subtreeReader.ReadElementContentAsString();
                        break;
                      }
                    case string n when n == AO.ON.bbQ(17334):
                      {
                        mood = subtreeReader.ReadElementContentAsString();
                        break;
                      }
                    case string n when n == AO.ON.bbQ(17410):
                      {
                        isrc = subtreeReader.ReadElementContentAsString();
                        break;
                      }
                    case string n when n == AO.ON.bbQ(17422):
                      {
                        rating = subtreeReader.ReadElementContentAsString();
                        break;
                      }
                    case string n when n == AO.ON.bbQ(17044):
                      {
                        albumArtist = subtreeReader.ReadElementContentAsString();
                        break;
                      }
                    case string n when n == AO.ON.bbQ(17096):
                      {
                        // The comment text has every occurrence of the AO.ON.bbQ(202) string
                        // replaced with the AO.ON.bbQ(194) string. moderatorText gets the same
                        // replacement.
                        comment = subtreeReader.ReadElementContentAsString().Replace(AO.ON.bbQ(202), AO.ON.bbQ(194));
                        break;
                      }
                    case string n when n == AO.ON.bbQ(17114):
                      {
                        track = subtreeReader.ReadElementContentAsString();
                        break;
                      }
                    case string n when n == AO.ON.bbQ(17132):
                      {
                        disc = subtreeReader.ReadElementContentAsString();
                        break;
                      }
                    case string n when n == AO.ON.bbQ(17148):
                      {
                        copyright = subtreeReader.ReadElementContentAsString();
                        break;
                      }
                    case string n when n == AO.ON.bbQ(17170):
                      {
                        encodedBy = subtreeReader.ReadElementContentAsString();
                        break;
                      }
                    case string n when n == AO.ON.bbQ(17192):
                      {
                        composer = subtreeReader.ReadElementContentAsString();
                        break;
                      }
                    case string n when n == AO.ON.bbQ(17212):
                      {
                        publisher = subtreeReader.ReadElementContentAsString();
                        break;
                      }
                    case string n when n == AO.ON.bbQ(17234):
                      {
                        conductor = subtreeReader.ReadElementContentAsString();
                        break;
                      }
                    case string n when n == AO.ON.bbQ(17256):
                      {
                        lyricist = subtreeReader.ReadElementContentAsString();
                        break;
                      }
                    case string n when n == AO.ON.bbQ(17276):
                      {
                        remixer = subtreeReader.ReadElementContentAsString();
                        break;
                      }
                    case string n when n == AO.ON.bbQ(17294):
                      {
                        producer = subtreeReader.ReadElementContentAsString();
                        break;
                      }
                    case string n when n == AO.ON.bbQ(17346):
                      {
                        style = subtreeReader.ReadElementContentAsString();
                        break;
                      }
                    case string n when n == AO.ON.bbQ(17360):
                      {
                        energy = subtreeReader.ReadElementContentAsString();
                        break;
                      }
                    case string n when n == AO.ON.bbQ(17376):
                      {
                        gender = subtreeReader.ReadElementContentAsString();
                        break;
                      }
                    case string n when n == AO.ON.bbQ(17392):
                      {
                        country = subtreeReader.ReadElementContentAsString();
                        break;
                      }
                    case string n when n == AO.ON.bbQ(16808):
                      {
                        // The value is read as a long of milliseconds. For example, 215500 later
                        // becomes a Duration of 3:35.5 and a tag.duration of 215.5.
                        duration = subtreeReader.ReadElementContentAsLong();
                        break;
                      }
                    case string n when n == AO.ON.bbQ(17576):
                      {
                        bpm = subtreeReader.ReadElementContentAsFloat();
                        break;
                      }
                    case string n when n == AO.ON.bbQ(17586):
                      {
                        ormgain = subtreeReader.ReadElementContentAsFloat();
                        break;
                      }
                    case string n when n == AO.ON.bbQ(17610):
                      {
                        ormgainpeak = subtreeReader.ReadElementContentAsFloat();
                        break;
                      }
                    case string n when n == AO.ON.bbQ(16786):
                      {
                        // The type is stored as text and mapped back with ToMediaEntryType.
                        met = ToMediaEntryType(subtreeReader.ReadElementContentAsString());
                        break;
                      }
                    case string n when n == AO.ON.bbQ(16828):
                      {
                        // The stored integer is cast directly to the MediaEntryOptions flags, so
                        // every bit it carries is kept as it is.
                        meo = (MediaEntryOptions)subtreeReader.ReadElementContentAsInt();
                        break;
                      }
                    case string n when n == AO.ON.bbQ(16846):
                      {
                        // An empty or missing text leaves startind as a space, which the write
                        // phase treats as "not read". Only the first character is used, so "AB"
                        // yields 'A'.
                        string sTmp = subtreeReader.ReadElementContentAsString();
                        if (!string.IsNullOrEmpty(sTmp))
                          startind = sTmp[0];
                        break;
                      }
                    case string n when n == AO.ON.bbQ(16888):
                      {
                        string sTmp = subtreeReader.ReadElementContentAsString();
                        if (!string.IsNullOrEmpty(sTmp))
                          endind = sTmp[0];
                        break;
                      }
                    case string n when n == AO.ON.bbQ(16926):
                      {
                        // A value such as 300 makes Convert.ToByte throw an OverflowException, the
                        // outer case catch skips it, and tempostart stays 0.
                        tempostart = Convert.ToByte(subtreeReader.ReadElementContentAsInt());
                        break;
                      }
                    case string n when n == AO.ON.bbQ(16950):
                      {
                        tempoend = Convert.ToByte(subtreeReader.ReadElementContentAsInt());
                        break;
                      }
                    case string n when n == AO.ON.bbQ(16970):
                      {
                        // An empty GUID element is skipped, and guid stays Guid.Empty.
                        string sTmp = subtreeReader.ReadElementContentAsString();
                        if (string.IsNullOrEmpty(sTmp))
                          break;
                        try
                        {
                          // A text shorter than 32 characters is padded with the tail of
                          // Guid.Empty in one of two formats. The format is chosen by whether a
                          // '-' appears after the first character (a dash at index 0 counts as
                          // none). The padding is Substring(sTmp.Length) of the formatted empty
                          // GUID: with a formatted length of L and an input of 20 characters, the
                          // last L-20 characters are appended, bringing the text to length L
                          // before it is parsed.
                          if (sTmp.Length < 32)
                          {
                            // try fix, maybe some minor formatting issues preventing parsing as a valid guid...
                            if (sTmp.IndexOf('-') > 0)
                              sTmp += Guid.Empty.ToString(AO.ON.bbQ(16994)).Substring(sTmp.Length);
                            else
                              sTmp += Guid.Empty.ToString(AO.ON.bbQ(18470)).Substring(sTmp.Length);
                          }
                          // If the text still cannot be parsed, the Guid constructor throws. The
                          // local catch logs this with EffectiveFilename, and guid stays
                          // Guid.Empty, so no GUID is applied.
                          guid = new Guid(sTmp);
                        }
                        catch (Exception ex)
                        {
                          // Every logging call in this method checks DebugLogger for null first
                          // and enqueues a formatted message holding EffectiveFilename and the
                          // exception message. The message format differs for each section.
                          if (ProppFrexx_ONAIR.DebugLogger != null)
                            ProppFrexx_ONAIR.DebugLogger.Enqueue(string.Format(AO.ON.bbQ(18476), EffectiveFilename, ex.Message));
                        }
                        break;
                      }
                    case string n when n == AO.ON.bbQ(17666):
                      {
                        // The same token replacement as for the comment field is applied to the
                        // moderator text.
                        moderatorText = subtreeReader.ReadElementContentAsString().Replace(AO.ON.bbQ(202), AO.ON.bbQ(194));
                        break;
                      }
                    case string n when n == AO.ON.bbQ(17634):
                      {
                        restrictions = subtreeReader.ReadElementContentAsString();
                        break;
                      }
                    case string n when n == AO.ON.bbQ(17438):
                      {
                        // The orm values are read as plain integers. They are only used to fill a
                        // TAG_INFO that has to be created because none existed.
                        ormbitrate = subtreeReader.ReadElementContentAsInt();
                        break;
                      }
                    case string n when n == AO.ON.bbQ(17456):
                      {
                        ormtagtype = subtreeReader.ReadElementContentAsInt();
                        break;
                      }
                    case string n when n == AO.ON.bbQ(17474):
                      {
                        ormsamplerate = subtreeReader.ReadElementContentAsInt();
                        break;
                      }
                    case string n when n == AO.ON.bbQ(17492):
                      {
                        ormchannels = subtreeReader.ReadElementContentAsInt();
                        break;
                      }
                    case string n when n == AO.ON.bbQ(17512):
                      {
                        ormflags = subtreeReader.ReadElementContentAsInt();
                        break;
                      }
                    case string n when n == AO.ON.bbQ(17532):
                      {
                        ormctype = subtreeReader.ReadElementContentAsInt();
                        break;
                      }
                    case string n when n == AO.ON.bbQ(17552):
                      {
                        ormorigres = subtreeReader.ReadElementContentAsInt();
                        break;
                      }
                    case string n when n == AO.ON.bbQ(17714):
                      {
                        // A tempo of 0 counts as unset in the write phase, so a stored zero tempo
                        // is never applied.
                        tempo = subtreeReader.ReadElementContentAsFloat();
                        break;
                      }
                    case string n when n == AO.ON.bbQ(17728):
                      {
                        gain = subtreeReader.ReadElementContentAsFloat();
                        break;
                      }
                    case string n when n == AO.ON.bbQ(17762):
                      {
                        // These cue values are seconds-like doubles, and a missing element keeps
                        // its -1 or MaxValue sentinel. Note that a stored cue-in of exactly 0 is
                        // not applied, because the write phase needs cuein > 0.
                        cuein = subtreeReader.ReadElementContentAsDouble();
                        break;
                      }
                    case string n when n == AO.ON.bbQ(17884):
                      {
                        cueinoffset = subtreeReader.ReadElementContentAsDouble();
                        break;
                      }
                    case string n when n == AO.ON.bbQ(17910):
                      {
                        // mixin is read as an int and later cast to MixInOption, but only if it is
                        // greater than zero.
                        mixin = subtreeReader.ReadElementContentAsInt();
                        break;
                      }
                    case string n when n == AO.ON.bbQ(17776):
                      {
                        fulllevel = subtreeReader.ReadElementContentAsDouble();
                        break;
                      }
                    case string n when n == AO.ON.bbQ(17798):
                      {
                        ramp = subtreeReader.ReadElementContentAsDouble();
                        break;
                      }
                    case string n when n == AO.ON.bbQ(17810):
                      {
                        ramp2 = subtreeReader.ReadElementContentAsDouble();
                        break;
                      }
                    case string n when n == AO.ON.bbQ(17824):
                      {
                        outro = subtreeReader.ReadElementContentAsDouble();
                        break;
                      }
                    case string n when n == AO.ON.bbQ(17838):
                      {
                        fadeout = subtreeReader.ReadElementContentAsDouble();
                        break;
                      }
                    case string n when n == AO.ON.bbQ(17856):
                      {
                        next = subtreeReader.ReadElementContentAsDouble();
                        break;
                      }
                    case string n when n == AO.ON.bbQ(17868):
                      {
                        cueout = subtreeReader.ReadElementContentAsDouble();
                        break;
                      }
                    case string n when n == AO.ON.bbQ(17924):
                      {
                        // Cue-point group. An empty element has no content to walk, so the else
                        // branch just Reads past it.
                        if (!subtreeReader.IsEmptyElement)
                        {
                          // ReadSubtree returns a reader limited to this element. After it is
                          // closed in the finally block, the outer reader sits on this element's
                          // end tag, and the Read there steps past it to the next sibling.
                          XmlReader subSubtreeReader = subtreeReader.ReadSubtree();
                          try
                          {
                            if (subSubtreeReader != null)
                            {
                              // The sub-reader starts before its root, so IsEmptyElement is
                              // checked before the first Read. The Read then moves it onto the
                              // group element.
                              if (!subSubtreeReader.IsEmptyElement)
                              {
                                subSubtreeReader.Read();
                                string name = string.Empty;
                                // One set of locals serves the whole group, so each occurrence of
                                // this element produces at most one CuePoint. A repeated child
                                // inside it overwrites the earlier value. The defaults match the
                                // top-level sentinels.
                                double cpCueIn = -1;
                                double cpFullLevel = -1;
                                double cpRamp = -1;
                                double cpRamp2 = -1;
                                double cpOutro = double.MaxValue;
                                double cpFadeOut = double.MaxValue;
                                double cpNext = double.MaxValue;
                                double cpCueOut = double.MaxValue;
                                // Recognised children are consumed with ReadElementContent calls.
                                // Every other node, including the group's own start tag and any
                                // wrapper elements, is stepped over, so the values are found at
                                // any depth inside the group.
                                while (!subSubtreeReader.EOF)
                                {
                                  if (subSubtreeReader.IsStartElement(AO.ON.bbQ(17956)))
                                  {
                                    name = subSubtreeReader.ReadElementContentAsString();
                                  }
                                  else if (subSubtreeReader.IsStartElement(AO.ON.bbQ(17762)))
                                  {
                                    cpCueIn = subSubtreeReader.ReadElementContentAsDouble();
                                  }
                                  else if (subSubtreeReader.IsStartElement(AO.ON.bbQ(17776)))
                                  {
                                    cpFullLevel = subSubtreeReader.ReadElementContentAsDouble();
                                  }
                                  else if (subSubtreeReader.IsStartElement(AO.ON.bbQ(17798)))
                                  {
                                    cpRamp = subSubtreeReader.ReadElementContentAsDouble();
                                  }
                                  else if (subSubtreeReader.IsStartElement(AO.ON.bbQ(17810)))
                                  {
                                    cpRamp2 = subSubtreeReader.ReadElementContentAsDouble();
                                  }
                                  else if (subSubtreeReader.IsStartElement(AO.ON.bbQ(17824)))
                                  {
                                    cpOutro = subSubtreeReader.ReadElementContentAsDouble();
                                  }
                                  else if (subSubtreeReader.IsStartElement(AO.ON.bbQ(17838)))
                                  {
                                    cpFadeOut = subSubtreeReader.ReadElementContentAsDouble();
                                  }
                                  else if (subSubtreeReader.IsStartElement(AO.ON.bbQ(17856)))
                                  {
                                    cpNext = subSubtreeReader.ReadElementContentAsDouble();
                                  }
                                  else if (subSubtreeReader.IsStartElement(AO.ON.bbQ(17868)))
                                  {
                                    cpCueOut = subSubtreeReader.ReadElementContentAsDouble();
                                  }
                                  else
                                  {
                                    if (!subSubtreeReader.Read())
                                      break;
                                  }
                                }
                                // A CuePoint is stored only under a non-empty name that differs
                                // from the AO.ON.bbQ(13002) string. The indexer replaces an entry
                                // with the same name, so if two groups share a name, the later one
                                // wins.
                                if (!string.IsNullOrEmpty(name) && !name.Equals(AO.ON.bbQ(13002)))
                                {
                                  if (cuepoints == null)
                                    cuepoints = new Dictionary<string, CuePoint>();
                                  // The dictionary is created lazily. If no group qualifies,
                                  // cuepoints stays null, and the write phase leaves _cuePoints
                                  // alone.
                                  cuepoints[name] = new CuePoint(cpCueIn, cpFullLevel, cpRamp, cpRamp2, cpOutro, cpFadeOut, cpNext, cpCueOut);
                                }
                              }
                            }
                          }
                          catch (Exception ex)
                          {
                            // A failure inside one group is logged here. The other groups, and cue
                            // points already collected, are kept.
                            if (ProppFrexx_ONAIR.DebugLogger != null)
                              ProppFrexx_ONAIR.DebugLogger.Enqueue(string.Format(AO.ON.bbQ(18560), EffectiveFilename, ex.Message));
                          }
                          finally
                          {
                            if (subSubtreeReader != null)
                              subSubtreeReader.Close();
                            // The Read sits in the finally block, so the outer reader moves past
                            // this element even after an exception. That keeps the main loop
                            // moving forward.
                            subtreeReader.Read();
                          }
                        }
                        else
                        {
                          subtreeReader.Read();
                        }
                        break;
                      }
                    case string n when n == AO.ON.bbQ(18230):
                      {
                        // Hot-start group, walked the same way. Its children are matched by name
                        // prefix instead of by exact name.
                        if (!subtreeReader.IsEmptyElement)
                        {
                          XmlReader subSubtreeReader = subtreeReader.ReadSubtree();
                          try
                          {
                            if (subSubtreeReader != null)
                            {
                              if (!subSubtreeReader.IsEmptyElement)
                              {
                                subSubtreeReader.Read();
                                while (!subSubtreeReader.EOF)
                                {
                                  // Children whose names start with the AO.ON.bbQ(15758) string
                                  // are items. Everything else in the group is stepped over.
                                  if (subSubtreeReader.IsStartElement() && subSubtreeReader.Name.StartsWith(AO.ON.bbQ(15758)))
                                  {
                                    // Only the last character of the item name is parsed as the
                                    // index, so indexes 0 to 9 can be addressed. A name ending in
                                    // a non-digit makes int.Parse throw. The group's catch then
                                    // ends the group, and positions read so far are kept.
                                    var ix = int.Parse(subSubtreeReader.Name.Substring(subSubtreeReader.Name.Length - 1, 1));
                                    if (hotstarts == null)
                                    {
                                      hotstarts = new List<double>();
                                    }
                                    // The list grows with -1 placeholders up to the index. For
                                    // example, with an empty list, an item ending in 3 adds four
                                    // -1 entries and then sets hotstarts[3]. Indexes that never
                                    // appear stay at -1.
                                    if (hotstarts.Count <= ix)
                                    {
                                      for (int i = hotstarts.Count; i <= ix; i++)
                                        hotstarts.Add(-1);
                                    }
                                    // Reading the content consumes the item. A second item with
                                    // the same index overwrites the first.
                                    hotstarts[ix] = subSubtreeReader.ReadElementContentAsDouble();
                                  }
                                  else
                                  {
                                    if (!subSubtreeReader.Read())
                                      break;
                                  }
                                }
                              }
                            }
                          }
                          catch (Exception ex)
                          {
                            if (ProppFrexx_ONAIR.DebugLogger != null)
                              ProppFrexx_ONAIR.DebugLogger.Enqueue(string.Format(AO.ON.bbQ(18652), EffectiveFilename, ex.Message));
                          }
                          finally
                          {
                            if (subSubtreeReader != null)
                              subSubtreeReader.Close();
                            subtreeReader.Read();
                          }
                        }
                        else
                        {
                          subtreeReader.Read();
                        }
                        break;
                      }
                    case string n when n == AO.ON.bbQ(18250):
                      {
                        if (!subtreeReader.IsEmptyElement)
                        {
                          // Loop-point group. Each item has three child values and is read through
                          // its own subtree reader, which the using block disposes.
                          XmlReader subSubtreeReader = subtreeReader.ReadSubtree();
                          try
                          {
                            if (subSubtreeReader != null)
                            {
                              if (!subSubtreeReader.IsEmptyElement)
                              {
                                subSubtreeReader.Read();
                                while (!subSubtreeReader.EOF)
                                {
                                  if (subSubtreeReader.IsStartElement() && subSubtreeReader.Name.StartsWith(AO.ON.bbQ(15758)))
                                  {
                                    // The index comes from the last character, as for hot starts.
                                    // A bad index throws into the group catch, not into the
                                    // per-item catch.
                                    var ix = int.Parse(subSubtreeReader.Name.Substring(subSubtreeReader.Name.Length - 1, 1));
                                    // Create a subtree reader for this element
                                    using (var subReader = subSubtreeReader.ReadSubtree())
                                    {
                                      try
                                      {
                                        if (subReader != null)
                                        {
                                          if (!subReader.IsEmptyElement)
                                          {
                                            subReader.Read();
                                            // c = -1 marks a missing first value, and the item is
                                            // then discarded. The other two doubles default to 0
                                            // when they are absent.
                                            int c = -1;
                                            double l = 0;
                                            double s = 0;
                                            while (!subReader.EOF)
                                            {
                                              if (subReader.IsStartElement(AO.ON.bbQ(18094)))
                                              {
                                                c = subReader.ReadElementContentAsInt();
                                              }
                                              else if (subReader.IsStartElement(AO.ON.bbQ(18274)))
                                              {
                                                l = subReader.ReadElementContentAsDouble();
                                              }
                                              else if (subReader.IsStartElement(AO.ON.bbQ(18288)))
                                              {
                                                s = subReader.ReadElementContentAsDouble();
                                              }
                                              else
                                              {
                                                if (!subReader.Read())
                                                  break;
                                              }
                                            }
                                            // A LoopPoint is stored only when c was read. Gaps are
                                            // filled with default LoopPoint instances. For
                                            // example, items at indexes 0 and 2 give a
                                            // three-element list whose slot 1 is a default
                                            // LoopPoint.
                                            if (c != -1)
                                            {
                                              if (loops == null)
                                              {
                                                loops = new List<LoopPoint>();
                                              }
                                              if (loops.Count <= ix)
                                              {
                                                for (int i = loops.Count; i <= ix; i++)
                                                  loops.Add(new LoopPoint());
                                              }

                                              loops[ix] = new LoopPoint(c, l, s);
                                            }
                                          }
                                        }
                                      }
                                      catch (Exception ex)
                                      {
                                        // A failure in one loop item is logged here. The group
                                        // walk carries on with the next item.
                                        if (ProppFrexx_ONAIR.DebugLogger != null)
                                          ProppFrexx_ONAIR.DebugLogger.Enqueue(string.Format(AO.ON.bbQ(18732), EffectiveFilename, ex.Message));
                                      }
                                    }
                                    // Disposing subReader leaves subSubtreeReader at the end of
                                    // the item, and this Read steps to the next node. Without it,
                                    // the loop would see the same item's end again.
                                    subSubtreeReader.Read();
                                  }
                                  else
                                  {
                                    if (!subSubtreeReader.Read())
                                      break;
                                  }
                                }
                              }
                            }
                          }
                          catch (Exception ex)
                          {
                            if (ProppFrexx_ONAIR.DebugLogger != null)
                              ProppFrexx_ONAIR.DebugLogger.Enqueue(string.Format(AO.ON.bbQ(18818), EffectiveFilename, ex.Message));
                          }
                          finally
                          {
                            if (subSubtreeReader != null)
                              subSubtreeReader.Close();
                            subtreeReader.Read();
                          }
                        }
                        else
                        {
                          subtreeReader.Read();
                        }
                        break;
                      }
                    case string n when n == AO.ON.bbQ(17968):
                      {
                        if (!subtreeReader.IsEmptyElement)
                        {
                          // Main volume points. Each prefixed item carries a position child and a
                          // gain child.
                          XmlReader subSubtreeReader = subtreeReader.ReadSubtree();
                          try
                          {
                            if (subSubtreeReader != null)
                            {
                              if (!subSubtreeReader.IsEmptyElement)
                              {
                                subSubtreeReader.Read();
                                while (!subSubtreeReader.EOF)
                                {
                                  if (subSubtreeReader.IsStartElement() && subSubtreeReader.Name.StartsWith(AO.ON.bbQ(15758)))
                                  {
                                    // Create a subtree reader for this element
                                    using (var subReader = subSubtreeReader.ReadSubtree())
                                    {
                                      try
                                      {
                                        if (subReader != null)
                                        {
                                          if (!subReader.IsEmptyElement)
                                          {
                                            subReader.Read();
                                            // p = -1 means no position was read. Gain defaults to
                                            // 1.0 when its child is absent.
                                            double p = -1;
                                            var g = (float)1.0;
                                            while (!subReader.EOF)
                                            {
                                              if (subReader.IsStartElement(AO.ON.bbQ(17996)))
                                              {
                                                p = subReader.ReadElementContentAsDouble();
                                              }
                                              else if (subReader.IsStartElement(AO.ON.bbQ(18016)))
                                              {
                                                g = subReader.ReadElementContentAsFloat();
                                              }
                                              else
                                              {
                                                if (!subReader.Read())
                                                  break;
                                              }
                                            }
                                            // Items with a negative position, a missing position
                                            // or double.MaxValue are dropped. Points are appended
                                            // in document order, and this method does not sort
                                            // them.
                                            if (p >= 0 && p < double.MaxValue)
                                              volumepoints.Add(new VolumePoint(p, g));
                                          }
                                        }
                                      }
                                      catch (Exception ex)
                                      {
                                        // A failure in one volume item is logged, and the group
                                        // walk goes on with the next item.
                                        if (ProppFrexx_ONAIR.DebugLogger != null)
                                          ProppFrexx_ONAIR.DebugLogger.Enqueue(string.Format(AO.ON.bbQ(18904), EffectiveFilename, ex.Message));
                                      }
                                    }
                                    subSubtreeReader.Read();
                                  }
                                  else
                                  {
                                    if (!subSubtreeReader.Read())
                                      break;
                                  }
                                }
                              }
                            }
                          }
                          catch (Exception ex)
                          {
                            if (ProppFrexx_ONAIR.DebugLogger != null)
                              ProppFrexx_ONAIR.DebugLogger.Enqueue(string.Format(AO.ON.bbQ(18994), EffectiveFilename, ex.Message));
                          }
                          finally
                          {
                            if (subSubtreeReader != null)
                              subSubtreeReader.Close();
                            subtreeReader.Read();
                          }
                        }
                        else
                        {
                          subtreeReader.Read();
                        }
                        break;
                      }
                    case string n when n == AO.ON.bbQ(18030):
                      {
                        if (!subtreeReader.IsEmptyElement)
                        {
                          // Hook volume points. This block mirrors the main volume-point block
                          // exactly but fills hookvolumepoints, so a change to the item format has
                          // to be made in both.
                          XmlReader subSubtreeReader = subtreeReader.ReadSubtree();
                          try
                          {
                            if (subSubtreeReader != null)
                            {
                              if (!subSubtreeReader.IsEmptyElement)
                              {
                                subSubtreeReader.Read();
                                while (!subSubtreeReader.EOF)
                                {
                                  if (subSubtreeReader.IsStartElement() && subSubtreeReader.Name.StartsWith(AO.ON.bbQ(15758)))
                                  {
                                    // Create a subtree reader for this element
                                    using (var subReader = subSubtreeReader.ReadSubtree())
                                    {
                                      try
                                      {
                                        if (subReader != null)
                                        {
                                          if (!subReader.IsEmptyElement)
                                          {
                                            subReader.Read();
                                            double p = -1;
                                            var g = (float)1.0;
                                            while (!subReader.EOF)
                                            {
                                              if (subReader.IsStartElement(AO.ON.bbQ(17996)))
                                              {
                                                p = subReader.ReadElementContentAsDouble();
                                              }
                                              else if (subReader.IsStartElement(AO.ON.bbQ(18016)))
                                              {
                                                g = subReader.ReadElementContentAsFloat();
                                              }
                                              else
                                              {
                                                if (!subReader.Read())
                                                  break;
                                              }
                                            }
                                            // The same position rule applies: only 0 <= p <
                                            // double.MaxValue is kept.
                                            if (p >= 0 && p < double.MaxValue)
                                              hookvolumepoints.Add(new VolumePoint(p, g));
                                          }
                                        }
                                      }
                                      catch (Exception ex)
                                      {
                                        if (ProppFrexx_ONAIR.DebugLogger != null)
                                          ProppFrexx_ONAIR.DebugLogger.Enqueue(string.Format(AO.ON.bbQ(19084), EffectiveFilename, ex.Message));
                                      }
                                    }
                                    subSubtreeReader.Read();
                                  }
                                  else
                                  {
                                    if (!subSubtreeReader.Read())
                                      break;
                                  }
                                }
                              }
                            }
                          }
                          catch (Exception ex)
                          {
                            if (ProppFrexx_ONAIR.DebugLogger != null)
                              ProppFrexx_ONAIR.DebugLogger.Enqueue(string.Format(AO.ON.bbQ(19182), EffectiveFilename, ex.Message));
                          }
                          finally
                          {
                            if (subSubtreeReader != null)
                              subSubtreeReader.Close();
                            subtreeReader.Read();
                          }
                        }
                        else
                        {
                          subtreeReader.Read();
                        }
                        break;
                      }
                    case string n when n == AO.ON.bbQ(18066):
                      {
                        if (!subtreeReader.IsEmptyElement)
                        {
                          // Event group. Each prefixed item carries a position, a type and a data
                          // child, and the data is converted according to the type.
                          XmlReader subSubtreeReader = subtreeReader.ReadSubtree();
                          try
                          {
                            if (subSubtreeReader != null)
                            {
                              if (!subSubtreeReader.IsEmptyElement)
                              {
                                subSubtreeReader.Read();
                                while (!subSubtreeReader.EOF)
                                {
                                  if (subSubtreeReader.IsStartElement() && subSubtreeReader.Name.StartsWith(AO.ON.bbQ(15758)))
                                  {
                                    // Create a subtree reader for this element
                                    using (var subReader = subSubtreeReader.ReadSubtree())
                                    {
                                      try
                                      {
                                        if (subReader != null)
                                        {
                                          if (!subReader.IsEmptyElement)
                                          {
                                            subReader.Read();
                                            // The type defaults to TrackInsert and the data to an
                                            // empty string. An item without a type child is
                                            // therefore handled as a TrackInsert.
                                            double p = -1;
                                            var t = TrackEventType.TrackInsert;
                                            object d = string.Empty;
                                            while (!subReader.EOF)
                                            {
                                              if (subReader.IsStartElement(AO.ON.bbQ(17996)))
                                              {
                                                p = subReader.ReadElementContentAsDouble();
                                              }
                                              else if (subReader.IsStartElement(AO.ON.bbQ(18094)))
                                              {
                                                // The data child is converted using whatever type
                                                // has been read so far. The type child must come
                                                // before the data child in the XML, or the data is
                                                // treated as TrackInsert data.
                                                t = ToTrackEventType(subReader.ReadElementContentAsString());
                                              }
                                              else if (subReader.IsStartElement(AO.ON.bbQ(18106)))
                                              {
                                                // Data becomes a float for TempoChange, an int for
                                                // FXChange, text for ExecuteCommand, an
                                                // EventEntrySoundbed for SoundBed, and a MediaEntry
                                                // or a path string for TrackInsert and the remaining
                                                // types.
                                                switch (t)
                                                {
                                                  case TrackEventType.TempoChange:
                                                    d = subReader.ReadElementContentAsFloat();
                                                    break;
                                                  case TrackEventType.FXChange:
                                                    d = subReader.ReadElementContentAsInt();
                                                    break;
                                                  case TrackEventType.ExecuteCommand:
                                                    // In command text, every occurrence of the
                                                    // AO.ON.bbQ(18118) string is replaced with
                                                    // Environment.NewLine. An empty command stays an
                                                    // empty string.
                                                    string data = subReader.ReadElementContentAsString();
                                                    if (!string.IsNullOrEmpty(data))
                                                      d = data.Replace(AO.ON.bbQ(18118), Environment.NewLine);
                                                    else
                                                      d = string.Empty;
                                                    break;
                                                  case TrackEventType.SoundBed:
                                                    // Without a Filename, the sound-bed data cannot be
                                                    // turned into a path. Skip steps over the data
                                                    // element, and continue resumes the item loop, so d
                                                    // keeps its empty-string default.
                                                    if (string.IsNullOrEmpty(Filename))
                                                    {
                                                      subReader.Skip();
                                                      continue;
                                                    }
                                                    // The entry's folder and drive root, with trailing
                                                    // slashes trimmed, are handed to
                                                    // PlayerHelper.LocationToFilePath together with the
                                                    // stored text. Its result becomes the sound-bed
                                                    // path.
                                                    String path = Path.GetDirectoryName(Filename).TrimEnd(new[] { '\\', '/' });
                                                    String drive = Path.GetPathRoot(Filename).TrimEnd(new[] { '\\', '/' });
                                                    float v = 1f;
                                                    // GetAttribute returns null when the attribute is
                                                    // missing, and TryParse then fails. Both a missing
                                                    // and an unparsable volume give 1. The invariant
                                                    // culture is used, so '.' is always the decimal
                                                    // point.
                                                    if (!float.TryParse(subReader.GetAttribute(AO.ON.bbQ(18134)), NumberStyles.Number, CultureInfo.InvariantCulture, out v))
                                                      v = 1f;
                                                    string effective = PlayerHelper.LocationToFilePath(drive, path, subReader.ReadElementContentAsString());
                                                    d = new EventEntrySoundbed(v, effective);
                                                    break;
                                                  case TrackEventType.TrackInsert:
                                                    // Without a Filename, the raw stored text is kept as
                                                    // data. Continue skips the break, but the content
                                                    // read has already moved the reader on.
                                                    if (string.IsNullOrEmpty(Filename))
                                                    {
                                                      d = subReader.ReadElementContentAsString();
                                                      continue;
                                                    }
                                                    String path2 = Path.GetDirectoryName(Filename).TrimEnd(new[] { '\\', '/' });
                                                    String drive2 = Path.GetPathRoot(Filename).TrimEnd(new[] { '\\', '/' });
                                                    // Each insert setting comes from an attribute on the
                                                    // data element and accepts exponent notation. A
                                                    // missing or bad attribute falls back to the same
                                                    // sentinels the entry itself uses: -1 or
                                                    // double.MaxValue, gain 1 and tempo 0.
                                                    double ci = -1;
                                                    if (!double.TryParse(subReader.GetAttribute(AO.ON.bbQ(18160)), NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out ci))
                                                      ci = -1;
                                                    double co = -1;
                                                    if (!double.TryParse(subReader.GetAttribute(AO.ON.bbQ(18174)), NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out co))
                                                      co = -1;
                                                    double rp = -1;
                                                    if (!double.TryParse(subReader.GetAttribute(AO.ON.bbQ(17798)), NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out rp))
                                                      rp = -1;
                                                    double r2 = -1;
                                                    if (!double.TryParse(subReader.GetAttribute(AO.ON.bbQ(17810)), NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out r2))
                                                      r2 = -1;
                                                    double ot = double.MaxValue;
                                                    if (!double.TryParse(subReader.GetAttribute(AO.ON.bbQ(17824)), NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out ot))
                                                      ot = double.MaxValue;
                                                    double fo = double.MaxValue;
                                                    if (!double.TryParse(subReader.GetAttribute(AO.ON.bbQ(18196)), NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out fo))
                                                      fo = double.MaxValue;
                                                    double nx = double.MaxValue;
                                                    if (!double.TryParse(subReader.GetAttribute(AO.ON.bbQ(17856)), NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out nx))
                                                      nx = double.MaxValue;
                                                    double c2 = double.MaxValue;
                                                    if (!double.TryParse(subReader.GetAttribute(AO.ON.bbQ(18214)), NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out c2))
                                                      c2 = double.MaxValue;
                                                    float g = 1f;
                                                    if (!float.TryParse(subReader.GetAttribute(AO.ON.bbQ(17728)), NumberStyles.Number, CultureInfo.InvariantCulture, out g))
                                                      g = 1f;
                                                    float tempoValue = 0f;
                                                    if (!float.TryParse(subReader.GetAttribute(AO.ON.bbQ(17714)), NumberStyles.Number, CultureInfo.InvariantCulture, out tempoValue))
                                                        tempoValue = 0f;
                                                    // The attributes are read before
                                                    // ReadElementContentAsString, because that call
                                                    // moves the reader off the element and GetAttribute
                                                    // would no longer see them.
                                                    string cs = PlayerHelper.LocationToFilePath(drive2, path2, subReader.ReadElementContentAsString());
                                                    // The insert becomes its own MediaEntry with a zero
                                                    // duration. Its name comes from the resolved path
                                                    // without extension.
                                                    MediaEntry ins = new MediaEntry(cs, PlayerHelper.GetFileNameWithoutExtension(cs), TimeSpan.Zero);
                                                    // Only a local audio file gets the parsed settings
                                                    // and is stored as a MediaEntry. Anything else is
                                                    // stored as the resolved path string.
                                                    if (ins.IsAudioFile && !ins.IsURL)
                                                    {
                                                      ins.Tempo = tempoValue;
                                                      ins.Gain = g;
                                                      ins.CueIn = ci;
                                                      ins.FullLevel = co;
                                                      ins.Ramp = rp;
                                                      ins.Ramp2 = r2;
                                                      ins.Outro = ot;
                                                      ins.FadeOut = fo;
                                                      ins.Next = nx;
                                                      ins.CueOut = c2;
                                                      d = ins;
                                                    }
                                                    else // effect, DLL or something else, just pass it as-is
                                                      d = cs;
                                                    break;
                                                  default:
                                                    // Other event types store a path resolved in the
                                                    // same way as a sound bed. Without a Filename, they
                                                    // store the raw text instead.
                                                    if (string.IsNullOrEmpty(Filename))
                                                    {
                                                      d = subReader.ReadElementContentAsString();
                                                      continue;
                                                    }
                                                    String path3 = Path.GetDirectoryName(Filename).TrimEnd(new[] { '\\', '/' });
                                                    d = PlayerHelper.LocationToFilePath(Path.GetPathRoot(Filename).TrimEnd(new[] { '\\', '/' }), path3, subReader.ReadElementContentAsString());
                                                    break;
                                                }
                                              }
                                              else
                                              {
                                                if (!subReader.Read())
                                                  break;
                                              }
                                            }
                                            // Only the exact sentinels -1 and double.MaxValue are
                                            // rejected here. Unlike volume points, other negative
                                            // positions are kept.
                                            if (p != -1 && p != double.MaxValue)
                                              eventEntries.Add(new EventEntry(p, t, d));
                                          }
                                        }
                                      }
                                      catch (Exception ex)
                                      {
                                        // A failure in one event item is logged, and the item is
                                        // lost. Events already collected are kept.
                                        if (ProppFrexx_ONAIR.DebugLogger != null)
                                          ProppFrexx_ONAIR.DebugLogger.Enqueue(string.Format(AO.ON.bbQ(19280), EffectiveFilename, ex.Message));
                                      }
                                    }
                                    // This steps past the item the disposed sub-reader has
                                    // finished with, so the next prefixed item can be matched.
                                    subSubtreeReader.Read();
                                  }
                                  else
                                  {
                                    if (!subSubtreeReader.Read())
                                      break;
                                  }
                                }
                              }
                            }
                          }
                          catch (Exception ex)
                          {
                            if (ProppFrexx_ONAIR.DebugLogger != null)
                              ProppFrexx_ONAIR.DebugLogger.Enqueue(string.Format(AO.ON.bbQ(19370), EffectiveFilename, ex.Message));
                          }
                          finally
                          {
                            if (subSubtreeReader != null)
                              subSubtreeReader.Close();
                            subtreeReader.Read();
                          }
                        }
                        else
                        {
                          subtreeReader.Read();
                        }
                        break;
                      }
                    default:
                      {
                        // Read moves into an unknown element's content rather than skipping it.
                        // Its descendants are then visited by this same loop, so a known name
                        // nested inside an unknown element is still picked up.
                        subtreeReader.Read();
                        break;
                      }
                  }
                }
                catch
                {
                  // ignore errors while parsing properties from the XML document, we will just use whatever we have parsed so far as default...
                  continue;
                }
              }
              else
              {
                // Non-start nodes are stepped over one at a time. A false from Read means the
                // subtree is exhausted.
                if (!subtreeReader.Read())
                  break;
              }
            }

            // Closing the subtree reader leaves the caller's reader on the data element's end tag.
            subtreeReader.Close();

            // A negative stored duration is clamped to 0, which also stops it from being applied
            // to Duration below.
            if (duration < 0)
              duration = 0;

            // Building a new TAG_INFO only happens when no tag was passed and TAGs was null. The
            // new object is stored in TAGs, so the entry keeps it after this call.
            if (tag == null)
            {
              // ups, something went wrong when loading the audio file with the underlying BASS framework
              // => assign at least some fallback values which we were able to parse from the XML document...
              TAGs = new TAG_INFO(Filename, false);
              tag = TAGs;
              // Parsed text fills the new tag only when it is non-empty. Genre, grouping and mood
              // are run through RemoveDuplicateTokens first.
              if (!string.IsNullOrEmpty(title))
                tag.title = title;
              if (!string.IsNullOrEmpty(artist))
                tag.artist = artist;
              if (!string.IsNullOrEmpty(album))
                tag.album = album;
              if (!string.IsNullOrEmpty(genre))
                tag.genre = RemoveDuplicateTokens(genre);
              if (!string.IsNullOrEmpty(year))
                tag.year = year;
              if (!string.IsNullOrEmpty(grouping))
                tag.grouping = RemoveDuplicateTokens(grouping);
              if (!string.IsNullOrEmpty(mood))
                tag.mood = RemoveDuplicateTokens(mood);
              if (!string.IsNullOrEmpty(isrc))
                tag.isrc = isrc;
              if (!string.IsNullOrEmpty(rating))
                tag.rating = rating;
              // The tag holds duration in seconds and the XML holds milliseconds. For example,
              // 215500 gives 215.5.
              if (tag.duration == 0)
                tag.duration = duration / 1000.0D;
              // Bitrate, tag type and channel info are taken from the stored values only where the
              // new tag still holds zero or BASS_TAG_UNKNOWN.
              if (tag.bitrate == 0)
                tag.bitrate = ormbitrate;
              if (tag.tagType == BASSTag.BASS_TAG_UNKNOWN)
                tag.tagType = (BASSTag)ormtagtype;
              if (tag.channelinfo.freq == 0)
                tag.channelinfo.freq = ormsamplerate;
              if (tag.channelinfo.chans == 0)
                tag.channelinfo.chans = ormchannels;
              if (tag.channelinfo.flags == 0)
                tag.channelinfo.flags = (BASSFlag)ormflags;
              if (tag.channelinfo.ctype == 0)
                tag.channelinfo.ctype = (BASSChannelType)ormctype;
              if (tag.channelinfo.origres == 0)
                tag.channelinfo.origres = ormorigres;
            }

            // a C T U A L L Y   reading the properties...
            if (xP.Ga.Config.ForceMetaDataReading || 
              string.IsNullOrEmpty(Title) ||
              Title.Equals(PlayerHelper.GetFileNameWithoutExtension(EffectiveFilename)))
            {
              // A title is also replaced when the current Title equals the file name without
              // extension. For example, for a file named Song.mp3, a Title of "Song" counts as a
              // placeholder and gives way to the stored title.
              if (!string.IsNullOrEmpty(title))
                Title = title;
            }
            // Each following block uses the same two-part rule. The property is overwritten when
            // forced or still empty, and only by a non-empty parsed value, so an empty XML field
            // never clears existing data.
            if (xP.Ga.Config.ForceMetaDataReading || string.IsNullOrEmpty(Album))
            {
              if (!string.IsNullOrEmpty(album))
                Album = album;
            }
            if (xP.Ga.Config.ForceMetaDataReading || string.IsNullOrEmpty(Artist))
            {
              if (!string.IsNullOrEmpty(artist))
                Artist = artist;
            }
            if (xP.Ga.Config.ForceMetaDataReading || string.IsNullOrEmpty(Genre))
            {
              if (!string.IsNullOrEmpty(genre))
                Genre = genre;
            }
            if (xP.Ga.Config.ForceMetaDataReading || string.IsNullOrEmpty(Year))
            {
              if (!string.IsNullOrEmpty(year))
                Year = year;
            }
            if (xP.Ga.Config.ForceMetaDataReading || string.IsNullOrEmpty(Grouping))
            {
              // Even when forced, grouping is not replaced while the current Grouping starts with
              // the AO.ON.bbQ(13356) string.
              if (!string.IsNullOrEmpty(grouping) &&
                  !Grouping.StartsWith(AO.ON.bbQ(13356)))
                Grouping = grouping;
            }
            if (xP.Ga.Config.ForceMetaDataReading || string.IsNullOrEmpty(Mood))
            {
              if (!string.IsNullOrEmpty(mood))
                Mood = mood;
            }
            if (xP.Ga.Config.ForceMetaDataReading || string.IsNullOrEmpty(ISRC))
            {
              if (!string.IsNullOrEmpty(isrc))
                ISRC = isrc;
            }
            if (xP.Ga.Config.ForceMetaDataReading || string.IsNullOrEmpty(Rating))
            {
              if (!string.IsNullOrEmpty(rating))
                Rating = rating;
            }
            if (tag != null)
            {
              // These fields exist only on TAG_INFO, so they are written straight into tag rather
              // than through entry properties. The same force-or-empty rule applies.
              if (xP.Ga.Config.ForceMetaDataReading || string.IsNullOrEmpty(tag.albumartist))
              {
                if (!string.IsNullOrEmpty(albumArtist))
                  tag.albumartist = albumArtist;
              }
              if (xP.Ga.Config.ForceMetaDataReading || string.IsNullOrEmpty(tag.comment))
              {
                if (!string.IsNullOrEmpty(comment))
                  tag.comment = comment;
              }
              if (xP.Ga.Config.ForceMetaDataReading || string.IsNullOrEmpty(tag.track))
              {
                if (!string.IsNullOrEmpty(track))
                  tag.track = track;
              }
              if (xP.Ga.Config.ForceMetaDataReading || string.IsNullOrEmpty(tag.disc))
              {
                if (!string.IsNullOrEmpty(disc))
                  tag.disc = disc;
              }
              if (xP.Ga.Config.ForceMetaDataReading || string.IsNullOrEmpty(tag.copyright))
              {
                if (!string.IsNullOrEmpty(copyright))
                  tag.copyright = copyright;
              }
              if (xP.Ga.Config.ForceMetaDataReading || string.IsNullOrEmpty(tag.encodedby))
              {
                if (!string.IsNullOrEmpty(encodedBy))
                  tag.encodedby = encodedBy;
              }
              if (xP.Ga.Config.ForceMetaDataReading || string.IsNullOrEmpty(tag.composer))
              {
                if (!string.IsNullOrEmpty(composer))
                  tag.composer = composer;
              }
              if (xP.Ga.Config.ForceMetaDataReading || string.IsNullOrEmpty(tag.publisher))
              {
                if (!string.IsNullOrEmpty(publisher))
                  tag.publisher = publisher;
              }
              if (xP.Ga.Config.ForceMetaDataReading || string.IsNullOrEmpty(tag.conductor))
              {
                if (!string.IsNullOrEmpty(conductor))
                  tag.conductor = conductor;
              }
              if (xP.Ga.Config.ForceMetaDataReading || string.IsNullOrEmpty(tag.lyricist))
              {
                if (!string.IsNullOrEmpty(lyricist))
                  tag.lyricist = lyricist;
              }
              if (xP.Ga.Config.ForceMetaDataReading || string.IsNullOrEmpty(tag.remixer))
              {
                if (!string.IsNullOrEmpty(remixer))
                  tag.remixer = remixer;
              }
              if (xP.Ga.Config.ForceMetaDataReading || string.IsNullOrEmpty(tag.producer))
              {
                if (!string.IsNullOrEmpty(producer))
                  tag.producer = producer;
              }
              if (xP.Ga.Config.ForceMetaDataReading || string.IsNullOrEmpty(tag.style))
              {
                // Style, energy, gender and country are run through RemoveDuplicateTokens before
                // they are stored.
                if (!string.IsNullOrEmpty(style))
                  tag.style = RemoveDuplicateTokens(style);
              }
              if (xP.Ga.Config.ForceMetaDataReading || string.IsNullOrEmpty(tag.energy))
              {
                if (!string.IsNullOrEmpty(energy))
                  tag.energy = RemoveDuplicateTokens(energy);
              }
              if (xP.Ga.Config.ForceMetaDataReading || string.IsNullOrEmpty(tag.gender))
              {
                if (!string.IsNullOrEmpty(gender))
                  tag.gender = RemoveDuplicateTokens(gender);
              }
              if (xP.Ga.Config.ForceMetaDataReading || string.IsNullOrEmpty(tag.country))
              {
                if (!string.IsNullOrEmpty(country))
                  tag.country = RemoveDuplicateTokens(country);
              }
              if (xP.Ga.Config.ForceMetaDataReading || string.IsNullOrEmpty(tag.pfrestrictions))
              {
                if (!string.IsNullOrEmpty(restrictions))
                  tag.pfrestrictions = restrictions;
              }
            }
            // Duration is treated as unset at zero or below. Only a positive millisecond count is
            // applied.
            if (xP.Ga.Config.ForceMetaDataReading || Duration <= TimeSpan.Zero)
            {
              if (duration > 0)
                Duration = TimeSpan.FromMilliseconds(duration);
            }
            // BPM checks the backing field _bpm for its -1 sentinel. A parsed bpm below 1 is
            // ignored, even when forced.
            if (xP.Ga.Config.ForceMetaDataReading || _bpm == -1 )
            {
              if (bpm >= 1)
                BPM = bpm;
            }
            // ReplayGain needs a strictly positive value, while ReplayGainPeak accepts zero.
            if (xP.Ga.Config.ForceMetaDataReading || ReplayGain == -1)
            {
              if (ormgain > 0)
                ReplayGain = ormgain;
            }
            if (xP.Ga.Config.ForceMetaDataReading || ReplayGainPeak == -1)
            {
              if (ormgainpeak >= 0)
                ReplayGainPeak = ormgainpeak;
            }
            // A stored Music type is never written, so forced reading cannot switch an entry back
            // to Music.
            if (xP.Ga.Config.ForceMetaDataReading || EntryType == MediaEntryType.Music)
            {
              if (met != MediaEntryType.Music)
                EntryType = met;
            }
            if (xP.Ga.Config.ForceMetaDataReading || Options == MediaEntryOptions.None)
            {
              if (meo != MediaEntryOptions.None)
                Options = meo;
            }
            // The space sentinel is used on both sides. A stored space indicator is never applied.
            if (xP.Ga.Config.ForceMetaDataReading || TrackStartIndicator == ' ')
            {
              if (startind != ' ')
                TrackStartIndicator = startind;
            }
            if (xP.Ga.Config.ForceMetaDataReading || TrackEndIndicator == ' ')
            {
              if (endind != ' ')
                TrackEndIndicator = endind;
            }
            // Tempo start and end are treated as unset at 0, and only positive stored values are
            // applied.
            if (xP.Ga.Config.ForceMetaDataReading || TempoStart == 0)
            {
              if (tempostart > 0)
                TempoStart = tempostart;
            }
            if (xP.Ga.Config.ForceMetaDataReading || TempoEnd == 0)
            {
              if (tempoend > 0)
                TempoEnd = tempoend;
            }
            // && binds tighter than ||, so the second clause alone is enough: any non-empty parsed
            // GUID that differs from the current one is applied, whatever the force setting. The
            // first clause adds the forced case and the case where GUID is empty.
            if ((xP.Ga.Config.ForceMetaDataReading || GUID == Guid.Empty) && guid != Guid.Empty || 
                guid != Guid.Empty && GUID != guid)
            {
              GUID = guid;
            }
            if (xP.Ga.Config.ForceMetaDataReading || string.IsNullOrEmpty(ModeratorText))
            {
              if (!string.IsNullOrEmpty(moderatorText))
                ModeratorText = moderatorText;
            }
            // The backing fields _tempo and _gain are tested directly against their neutral values
            // 0 and 1. The parsed values go through the properties.
            if (xP.Ga.Config.ForceMetaDataReading || _tempo == 0)
            {
              if (tempo != 0)
                Tempo = tempo;
            }
            if (xP.Ga.Config.ForceMetaDataReading || _gain == 1)
            {
              if (gain != 1)
                Gain = gain;
            }
            // Existing cue points count as unset when they are null, empty, or hold only the entry
            // keyed by the AO.ON.bbQ(13002) string. The parsed dictionary itself then becomes
            // _cuePoints.
            if (xP.Ga.Config.ForceMetaDataReading || _cuePoints == null || _cuePoints.Count == 0 || 
                _cuePoints.Count == 1 && _cuePoints.ContainsKey(AO.ON.bbQ(13002)))
            {
              if (cuepoints != null && cuepoints.Count > 0)
                _cuePoints = cuepoints;
            }
            // The _volumePoints lock is held for both lists. The main list is handed over with
            // false, the hook list with true, and only when the parsed list is non-empty.
            lock (_volumePoints)
            {
              if (xP.Ga.Config.ForceMetaDataReading || _volumePoints.Count == 0)
              {
                if (volumepoints.Count > 0)
                  SetCurrentVolumePoints(volumepoints, false);
              }
              if (xP.Ga.Config.ForceMetaDataReading || 
                  _volumePointsHook == null || _volumePointsHook.Count == 0)
              {
                if (hookvolumepoints.Count > 0)
                  SetCurrentVolumePoints(hookvolumepoints, true);
              }
            }
            // Under the event lock, the existing events are cleared before the parsed ones are
            // added. Forced reading therefore replaces the events instead of appending duplicates.
            // An empty parsed list leaves the current events untouched.
            lock (_eventEntries)
            {
              if (xP.Ga.Config.ForceMetaDataReading || _eventEntries.Count == 0)
              {
                if (eventEntries.Count > 0)
                {
                  ClearAllEventEntries(true);
                  foreach (var e in eventEntries)
                  {
                    AddEventEntry(e.Position, e.EventType, e.Data);
                  }
                }
              }
            }
            // The parsed list, including any -1 placeholders, becomes _hotstartPositions as it is,
            // but only if at least one hot-start item was read.
            if (xP.Ga.Config.ForceMetaDataReading || HotStartPositionCount == 0)
            {
              if (hotstarts != null)
                _hotstartPositions = hotstarts;
            }
            // The loop list replaces _loopPoints in the same way, together with any default
            // LoopPoint gap fillers.
            if (xP.Ga.Config.ForceMetaDataReading || LoopPointCount == 0)
            {
              if (loops != null)
                _loopPoints = loops;
            }
            // The cue properties below are tested through their backing fields' sentinels.
            // Start-side values need a positive parsed value, and end-side values need anything
            // other than double.MaxValue.
            if (xP.Ga.Config.ForceMetaDataReading || _cuein == -1)
            {
              if (cuein > 0)
                CueIn = cuein;
            }
            if (xP.Ga.Config.ForceMetaDataReading || _fulllevel == -1)
            {
              if (fulllevel > 0)
                FullLevel = fulllevel;
            }
            if (xP.Ga.Config.ForceMetaDataReading || _ramp == -1)
            {
              if (ramp > 0)
                Ramp = ramp;
            }
            if (xP.Ga.Config.ForceMetaDataReading || _ramp2 == -1)
            {
              if (ramp2 > 0)
                Ramp2 = ramp2;
            }
            if (xP.Ga.Config.ForceMetaDataReading || _outro == double.MaxValue)
            {
              if (outro != double.MaxValue)
                Outro = outro;
            }
            if (xP.Ga.Config.ForceMetaDataReading || _fadeout == double.MaxValue)
            {
              if (fadeout != double.MaxValue)
                FadeOut = fadeout;
            }
            if (xP.Ga.Config.ForceMetaDataReading || _next == double.MaxValue)
            {
              if (next != double.MaxValue)
                Next = next;
            }
            if (xP.Ga.Config.ForceMetaDataReading || _cueout == double.MaxValue)
            {
              if (cueout != double.MaxValue)
                CueOut = cueout;
            }
            // Only a negative offset is applied. A positive stored offset is ignored even when
            // forced.
            if (xP.Ga.Config.ForceMetaDataReading || _cueinOffset == 0)
            {
              if (cueinoffset < 0)
                CueInOffset = cueinoffset;
            }
            // MixIn counts as unset at NoConvertMix. A positive stored int is cast to MixInOption.
            if (xP.Ga.Config.ForceMetaDataReading || _mixIn == MixInOption.NoConvertMix)
            {
              if (mixin > 0)
                MixIn = (MixInOption)mixin;
            }
          }
        }
        // This is reached even when no data element was found and nothing was applied. True means
        // only that no exception escaped.
        result = true;
      }
      catch (Exception ex)
      {
        // The logging call is wrapped in its own try so that a logging failure cannot escape. The
        // method then still returns false.
        try
        {
          if (ProppFrexx_ONAIR.DebugLogger != null)
            ProppFrexx_ONAIR.DebugLogger.Enqueue(string.Format(AO.ON.bbQ(19460), EffectiveFilename, ex.Message));
        }
        catch
        {
        }
      }
      // The result is false for a null reader, a URL entry or an escaped exception, and true
      // otherwise.
      return result;
    }
  }
}
