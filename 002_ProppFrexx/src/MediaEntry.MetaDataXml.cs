using System;
using System.Collections.Generic;
using Un4seen.Bass.Misc;
using Un4seen.Bass.AddOn.Tags;
using System.Xml;
using System.IO;

namespace ProppFrexx
{
	public partial class MediaEntry : IComparable, IEquatable<MediaEntry>
	{
		/// <summary>
		/// Writes this entry's metadata as one XML document and then closes the writer, so the
		/// caller cannot reuse it. Null writers, non-audio entries and URL entries return false
		/// without writing anything. The result is true only when the document was completed,
		/// flushed and closed; any exception outside the inner catch yields false. forceAll
		/// overrides the AutoSaveEventDataWhat filter for most sections, but not all. Duration, the
		/// Options element, the technical TAG fields and ReplayGain follow their own rules, as
		/// noted below.
		/// </summary>
		public bool SaveMetaData(XmlWriter writer, bool full, bool saveTrackTAG, bool forceAll = false)
		{
			if ((writer == null) || !this.IsAudioFile || this.IsURL)
				return false;

			bool result = false;
			try
			{
				writer.WriteStartDocument();
				writer.WriteStartElement("PFI"); // "ProppFrexx Information"
				// Failures inside the PFI body are swallowed so that the root element and the
				// document are still closed below. A partial body can therefore still return true.
				try
				{
					// In a custom format string, '/' and ':' are replaced by the current culture's
					// date and time separators. The stored text therefore follows the thread
					// culture, and the time is local.
					writer.WriteAttributeString("CreatedAt", DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss"));

                    if (forceAll || (Settings.Default.AutoSaveEventDataWhat & AutoSaveMetaDataWhat.General) != 0)
                    {
                        writer.WriteElementString("TrackType", this.EntryType.ToString());
                    }
                    // Always written, whatever the settings. The value is rounded to whole
                    // milliseconds, e.g. 183456.6 ms is stored as "183457".
                    writer.WriteElementString("Duration", XmlConvert.ToString((long)Math.Round(this.Duration.TotalMilliseconds)));
                    // None is the default and is never stored.
                    if (Options != MediaEntryOptions.None)
                    {
                        // forceAll is not consulted here. With saveTrackTAG the TrackTAGOptions
                        // flag decides; otherwise the General flag decides.
                        if ((saveTrackTAG && ((Settings.Default.AutoSaveEventDataWhat & AutoSaveMetaDataWhat.TrackTAGOptions) != 0)) || (!saveTrackTAG && ((Settings.Default.AutoSaveEventDataWhat & AutoSaveMetaDataWhat.General) != 0)))
                        {
                            writer.WriteElementString("Options", XmlConvert.ToString((int)Options));
                        }
                    }
                    // A space marks an unset indicator, so only real indicator characters are
                    // stored.
                    if (TrackStartIndicator != ' ')
                    {
                        if (forceAll || (Settings.Default.AutoSaveEventDataWhat & AutoSaveMetaDataWhat.General) != 0)
                        {
                            writer.WriteElementString("StartIndicator", XmlConvert.ToString(TrackStartIndicator));
                        }
                    }
                    if (TrackEndIndicator != ' ')
                    {
                        if (forceAll || (Settings.Default.AutoSaveEventDataWhat & AutoSaveMetaDataWhat.General) != 0)
                        {
                            writer.WriteElementString("EndIndicator", XmlConvert.ToString(TrackEndIndicator));
                        }
                    }
                    // Zero or negative tempos count as unset and are omitted.
                    if (TempoStart > 0)
                    {
                        if (forceAll || (Settings.Default.AutoSaveEventDataWhat & AutoSaveMetaDataWhat.General) != 0)
                        {
                            writer.WriteElementString("StartTempo", XmlConvert.ToString(TempoStart));
                        }
                    }
                    if (TempoEnd > 0)
                    {
                        if (forceAll || (Settings.Default.AutoSaveEventDataWhat & AutoSaveMetaDataWhat.General) != 0)
                        {
                            writer.WriteElementString("EndTempo", XmlConvert.ToString(TempoEnd));
                        }
                    }

                    // Writing the GUID has a side effect: an entry without one gets a new GUID
                    // here. The entry keeps it after saving, so repeated saves store the same
                    // value.
                    if (forceAll || (Settings.Default.AutoSaveEventDataWhat & AutoSaveMetaDataWhat.General) != 0)
                    {
                        if (GUID == Guid.Empty) // still without GUID?
                        {
                            GUID = Guid.NewGuid();
                        }
                        // "d" yields 32 hex digits in groups 8-4-4-4-12 with hyphens and no
                        // braces.
                        writer.WriteElementString("GUID", GUID.ToString("d")); // must be stored in DSD format (32 alpha-numeric characters, divided by four hyphens into five digit groups: 8-4-4-4-12)
                    }
                    // Only a full save writes tag text, technical stream data, BPM and ReplayGain.
                    if (full)
				    {
                        // When TAGs exists, all tag text comes from it. Otherwise a smaller set
                        // comes from the entry's own properties. Empty or null fields are never
                        // written in either case.
                        if (TAGs != null)
                        {
                            if (forceAll || (Settings.Default.AutoSaveEventDataWhat & AutoSaveMetaDataWhat.Tags) != 0)
                            {
                                if (!String.IsNullOrEmpty(TAGs.title))
                                {
                                    writer.WriteElementString("Title", TAGs.title);
                                }
                                if (!String.IsNullOrEmpty(TAGs.artist))
                                {
                                    writer.WriteElementString("Artist", TAGs.artist);
                                }
                                if (!String.IsNullOrEmpty(TAGs.album))
                                {
                                    writer.WriteElementString("Album", TAGs.album);
                                }
                                if (!String.IsNullOrEmpty(TAGs.albumartist))
                                {
                                    writer.WriteElementString("AlbumArtist", TAGs.albumartist);
                                }
                                if (!String.IsNullOrEmpty(TAGs.genre))
                                {
                                    writer.WriteElementString("Genre", TAGs.genre);
                                }
                                if (!String.IsNullOrEmpty(TAGs.year))
                                {
                                    writer.WriteElementString("Year", TAGs.year);
                                }
                                if (!String.IsNullOrEmpty(TAGs.comment))
                                {
                                    // U+2028 (line separator) is stored as a plain LF, so line
                                    // breaks in comments reach the file as ordinary newlines.
                                    writer.WriteElementString("Comment", TAGs.comment.Replace((char)0x2028, (char)0x0A));
                                }
                                if (!String.IsNullOrEmpty(TAGs.track))
                                {
                                    writer.WriteElementString("TrackNumber", TAGs.track);
                                }
                                if (!String.IsNullOrEmpty(TAGs.disc))
                                {
                                    writer.WriteElementString("DiscNumber", TAGs.disc);
                                }
                                if (!String.IsNullOrEmpty(TAGs.copyright))
                                {
                                    writer.WriteElementString("Copyright", TAGs.copyright);
                                }
                                if (!String.IsNullOrEmpty(TAGs.encodedby))
                                {
                                    writer.WriteElementString("EncodingAppliedBy", TAGs.encodedby);
                                }
                                if (!String.IsNullOrEmpty(TAGs.composer))
                                {
                                    writer.WriteElementString("Composer", TAGs.composer);
                                }
                                if (!String.IsNullOrEmpty(TAGs.publisher))
                                {
                                    writer.WriteElementString("Publisher", TAGs.publisher);
                                }
                                if (!String.IsNullOrEmpty(TAGs.conductor))
                                {
                                    writer.WriteElementString("Conductor", TAGs.conductor);
                                }
                                if (!String.IsNullOrEmpty(TAGs.lyricist))
                                {
                                    writer.WriteElementString("Lyricist", TAGs.lyricist);
                                }
                                if (!String.IsNullOrEmpty(TAGs.remixer))
                                {
                                    writer.WriteElementString("Remixer", TAGs.remixer);
                                }
                                if (!String.IsNullOrEmpty(TAGs.producer))
                                {
                                    writer.WriteElementString("Producer", TAGs.producer);
                                }
                                if (!String.IsNullOrEmpty(TAGs.grouping))
                                {
                                    writer.WriteElementString("Grouping", TAGs.grouping);
                                }
                                if (!String.IsNullOrEmpty(TAGs.mood))
                                {
                                    writer.WriteElementString("Mood", TAGs.mood);
                                }
                                if (!String.IsNullOrEmpty(TAGs.style))
                                {
                                    writer.WriteElementString("Style", TAGs.style);
                                }
                                if (!String.IsNullOrEmpty(TAGs.energy))
                                {
                                    writer.WriteElementString("Energy", TAGs.energy);
                                }
                                if (!String.IsNullOrEmpty(TAGs.gender))
                                {
                                    writer.WriteElementString("Gender", TAGs.gender);
                                }
                                if (!String.IsNullOrEmpty(TAGs.country))
                                {
                                    writer.WriteElementString("Country", TAGs.country);
                                }
                                if (!String.IsNullOrEmpty(TAGs.isrc))
                                {
                                    writer.WriteElementString("ISRC", TAGs.isrc);
                                }
                                if (!String.IsNullOrEmpty(TAGs.rating))
                                {
                                    writer.WriteElementString("Rating", TAGs.rating);
                                }
                            }
                            // These technical fields ignore both the Tags flag and forceAll. They
                            // are written whenever TAGs exists on a full save.
                            writer.WriteElementString("Bitrate", XmlConvert.ToString(TAGs.bitrate));
                            writer.WriteElementString("TagType", XmlConvert.ToString((int)TAGs.tagType));
                            // Without channel info, only Bitrate and TagType are stored.
                            if (TAGs.channelinfo != null)
                            {
                                writer.WriteElementString("Frequency", XmlConvert.ToString(TAGs.channelinfo.freq));
                                writer.WriteElementString("Channels", XmlConvert.ToString(TAGs.channelinfo.chans));
                                writer.WriteElementString("Flags", XmlConvert.ToString((int)TAGs.channelinfo.flags));
                                writer.WriteElementString("CType", XmlConvert.ToString((int)TAGs.channelinfo.ctype));
                                writer.WriteElementString("Resolution", XmlConvert.ToString(TAGs.channelinfo.origres));
                            }
                        }
                        else if (forceAll || (Settings.Default.AutoSaveEventDataWhat & AutoSaveMetaDataWhat.Tags) != 0)
                        {
                            // In this branch a Title element is always written, falling back to
                            // Trackname when Title is empty.
                            if (!String.IsNullOrEmpty(Title))
                            {
                                writer.WriteElementString("Title", Title);
                            }
                            else
                            {
                                writer.WriteElementString("Title", Trackname);
                            }
                            if (!String.IsNullOrEmpty(Artist))
                            {
                                writer.WriteElementString("Artist", Artist);
                            }
                            if (!String.IsNullOrEmpty(Album))
                            {
                                writer.WriteElementString("Album", Album);
                            }
                            if (!String.IsNullOrEmpty(Genre))
                            {
                                writer.WriteElementString("Genre", Genre);
                            }
                            if (!String.IsNullOrEmpty(Year))
                            {
                                writer.WriteElementString("Year", Year);
                            }
                            if (!String.IsNullOrEmpty(Grouping))
                            {
                                writer.WriteElementString("Grouping", Grouping);
                            }
                            if (!String.IsNullOrEmpty(Mood))
                            {
                                writer.WriteElementString("Mood", Mood);
                            }
                            if (!String.IsNullOrEmpty(ISRC))
                            {
                                writer.WriteElementString("ISRC", ISRC);
                            }
                            if (!String.IsNullOrEmpty(Rating))
                            {
                                writer.WriteElementString("Rating", Rating);
                            }
                        }
                        // A BPM below 1 counts as unknown and is omitted.
                        if (BPM >= 1)
                        {
                            if (forceAll || (Settings.Default.AutoSaveEventDataWhat & AutoSaveMetaDataWhat.Tags) != 0)
                            {
                                writer.WriteElementString("BPM", XmlConvert.ToString(BPM));
                            }
                        }
					    // ReplayGain values are not filtered by any settings flag. A gain of zero
					    // or less is omitted, but a peak of exactly 0 is stored; only negative
					    // peaks are treated as unset.
					    if (ReplayGain > 0)
					    {
						    writer.WriteElementString("ReplayGain", XmlConvert.ToString(ReplayGain));
					    }
                        if (ReplayGainPeak >= 0)
                        {
                            writer.WriteElementString("ReplayGainPeak", XmlConvert.ToString(ReplayGainPeak));
                        }
                    }
                    
					if (forceAll || (Settings.Default.AutoSaveEventDataWhat & AutoSaveMetaDataWhat.General) != 0)
					{
						// Restrictions
						if ((TAGs != null) && !String.IsNullOrEmpty(TAGs.pfrestrictions))
						{
							writer.WriteElementString("Restrictions", TAGs.pfrestrictions);
						}

						// Moderator Text
						if (!String.IsNullOrEmpty(ModeratorText))
						{
							writer.WriteElementString("ModeratorText", ModeratorText.Replace((char)0x2028, (char)0x0A));
						}

						// Tempo and Gain
						writer.WriteStartElement("TempoGain");
						try
						{
							if (this.Tempo != 0)
							{
								writer.WriteElementString("Tempo", null, XmlConvert.ToString(this.Tempo));
							}
							if (this.Gain != 1)
							{
								writer.WriteElementString("Gain", null, XmlConvert.ToString(this.Gain));
							}
						}
						catch { }
						writer.WriteEndElement();
                    }

                    if (forceAll || (Settings.Default.AutoSaveEventDataWhat & AutoSaveMetaDataWhat.CuePoints) != 0)
                    {
                        // CuePoints
                        writer.WriteStartElement("FadePoints");
                        try
                        {
                            if (this.CueIn != -1)
                            {
                                writer.WriteElementString("FI", XmlConvert.ToString(this.CueIn));
                            }
                            if (this.FullLevel != -1)
                            {
                                writer.WriteElementString("FL", XmlConvert.ToString(this.FullLevel));
                            }
                            if (this.Ramp != -1)
                            {
                                writer.WriteElementString("FD", XmlConvert.ToString(this.Ramp));
                            }
                            if (this.Ramp2 != -1)
                            {
                                writer.WriteElementString("FD2", XmlConvert.ToString(this.Ramp2));
                            }
                            if (this.Outro != double.MaxValue)
                            {
                                writer.WriteElementString("FO", XmlConvert.ToString(this.Outro));
                            }
                            if (this.FadeOut != double.MaxValue)
                            {
                                writer.WriteElementString("FOut", XmlConvert.ToString(this.FadeOut));
                            }
                            if (this.Next != double.MaxValue)
                            {
                                writer.WriteElementString("FN", XmlConvert.ToString(this.Next));
                            }
                            if (this.CueOut != double.MaxValue)
                            {
                                writer.WriteElementString("FONext", XmlConvert.ToString(this.CueOut));
                            }
                            // Only a negative CueInOffset is stored; zero and positive offsets are
                            // omitted.
                            if (this.CueInOffset < 0)
                            {
                                writer.WriteElementString("CueInOffset", XmlConvert.ToString(this.CueInOffset));
                            }
                            // Optional is the default MixIn and is not stored; other values are
                            // stored as their integer value.
                            if (MixIn != MixInOption.Optional)
                            {
                                writer.WriteElementString("MixIn", XmlConvert.ToString((int)MixIn));
                            }
                        }
                        catch { }
                        writer.WriteEndElement();

                        if ((this.CuePoints != null) && (this.CuePoints.Count > 0))
                        {
                            foreach (KeyValuePair<String, CuePoint> de in this.CuePoints)
                            {
                                // The cue point whose label equals the FUNC.bbQ value is left out
                                // of the file. Every other label becomes its own CuePoint element.
                                if (!de.Key.Equals(FUNC.bbQ("(SELECT 1))“!")))
                                {
                                    writer.WriteStartElement("CuePoint");
                                    try
                                    {
                                        writer.WriteElementString("Label", de.Key);
                                        // Named cue points use the same sentinels as the main fade
                                        // points. CueInOffset and MixIn are not stored per cue
                                        // point.
                                        if (de.Value.CueIn != -1)
                                        {
                                            writer.WriteElementString("FI", XmlConvert.ToString(de.Value.CueIn));
                                        }
                                        if (de.Value.FullLevel != -1)
                                        {
                                            writer.WriteElementString("FL", XmlConvert.ToString(de.Value.FullLevel));
                                        }
                                        if (de.Value.Ramp != -1)
                                        {
                                            writer.WriteElementString("FD", XmlConvert.ToString(de.Value.Ramp));
                                        }
                                        if (de.Value.Ramp2 != -1)
                                        {
                                            writer.WriteElementString("FD2", XmlConvert.ToString(de.Value.Ramp2));
                                        }
                                        if (de.Value.Outro != double.MaxValue)
                                        {
                                            writer.WriteElementString("FO", XmlConvert.ToString(de.Value.Outro));
                                        }
                                        if (de.Value.FadeOut != double.MaxValue)
                                        {
                                            writer.WriteElementString("FOut", XmlConvert.ToString(de.Value.FadeOut));
                                        }
                                        if (de.Value.Next != double.MaxValue)
                                        {
                                            writer.WriteElementString("FN", XmlConvert.ToString(de.Value.Next));
                                        }
                                        if (de.Value.CueOut != double.MaxValue)
                                        {
                                            writer.WriteElementString("FONext", XmlConvert.ToString(de.Value.CueOut));
                                        }
                                    }
                                    catch { }
                                    writer.WriteEndElement();
                                }
                            }
                        }
                    }

                    if (forceAll || (Settings.Default.AutoSaveEventDataWhat & AutoSaveMetaDataWhat.VolumePoints) != 0)
                    {
                        // VolumePoints
                        int cnt = this.GetVolumePointCount(false);
                        if (cnt > 0)
                        {
                            writer.WriteStartElement("VolumePoints");
                            for (int i = 0; i < cnt; i++)
                            {
                                // Each point has its own try, so one failing point does not stop
                                // the remaining ones.
                                try
                                {
                                    VolumePoint vp = this.GetVolumePoint(i, false);
                                    if (vp == null) continue;
                                    // Only positions in the range [0, double.MaxValue) are stored.
                                    if ((vp.Position >= 0) && (vp.Position < double.MaxValue))
                                    {
                                        // Element names carry the source index, not a running
                                        // count. Skipped points leave gaps: if point 1 is null,
                                        // the output holds vp0 then vp2. Readers must not assume
                                        // the numbering is contiguous.
                                        writer.WriteStartElement("vp" + i.ToString());
                                        writer.WriteElementString("Position", XmlConvert.ToString(vp.Position));
                                        writer.WriteElementString("Level", XmlConvert.ToString(vp.Level));
                                        writer.WriteEndElement();
                                    }
                                }
                                catch { }
                            }
                            writer.WriteEndElement();
                        }

                        cnt = this.GetVolumePointCount(true);
                        if (cnt > 0)
                        {
                            writer.WriteStartElement("VOLVolumePoints");
                            for (int i = 0; i < cnt; i++)
                            {
                                try
                                {
                                    VolumePoint vp = this.GetVolumePoint(i, true);
                                    if (vp == null) continue;
                                    if ((vp.Position >= 0) && (vp.Position < double.MaxValue))
                                    {
                                        writer.WriteStartElement("vp" + i.ToString());
                                        writer.WriteElementString("Position", XmlConvert.ToString(vp.Position));
                                        writer.WriteElementString("Level", XmlConvert.ToString(vp.Level));
                                        writer.WriteEndElement();
                                    }
                                }
                                catch { }
                            }
                            writer.WriteEndElement();
                        }
                    }

                    if (forceAll || (Settings.Default.AutoSaveEventDataWhat & AutoSaveMetaDataWhat.EventEntries) != 0)
                    {
                        int cnt = this.GetEventEntryCount();
                        if (cnt > 0)
                        {
                            writer.WriteStartElement("EventPoints");
                            for (int i = 0; i < cnt; i++)
                            {
                                try
                                {
                                    EventEntry ee = this.GetEventEntry(i);
                                    if (ee == null) continue;

                                    // -1 and double.MaxValue both mean the event has no position;
                                    // such events are not stored.
                                    if ((ee.Position != -1) && (ee.Position != double.MaxValue))
                                    {
                                        writer.WriteStartElement("vp" + i.ToString());
                                        try
                                        {
                                            writer.WriteElementString("Position", XmlConvert.ToString(ee.Position));
                                            writer.WriteElementString("Type", ee.EventType.ToString());
                                            switch (ee.EventType)
                                            {
                                                // Data must be boxed as a float for TempoChange and
                                                // as an int for FXChange. Unboxing any other type
                                                // throws, and the catch then leaves the event with
                                                // Position and Type but no Data.
                                                case TrackEventType.TempoChange:
                                                    writer.WriteElementString("Data", XmlConvert.ToString((float)ee.Data));
                                                    break;
                                                case TrackEventType.FXChange:
                                                    writer.WriteElementString("Data", XmlConvert.ToString((int)ee.Data));
                                                    break;
                                                case TrackEventType.ExecuteCommand:
                                                    if ((ee.Data != null) && (ee.Data is String))
                                                    {
                                                        String str = (String)ee.Data;
                                                        // [CR][LF] are within the argument here!
                                                        str = str.Replace(Environment.NewLine, "[LF]");
                                                        writer.WriteElementString("Data", str);
                                                    }
                                                    else
                                                    {
                                                        // A missing or non-string command argument is stored
                                                        // as an empty Data element, so the event keeps its
                                                        // Data slot.
                                                        writer.WriteElementString("Data", String.Empty);
                                                    }
                                                    break;
                                                case TrackEventType.SoundBed:
                                                    // Without an EventEntrySoundbed or without a
                                                    // Filename on this entry, nothing is written for
                                                    // Data.
                                                    if ((ee.Data is EventEntrySoundbed) && !String.IsNullOrEmpty(Filename))
                                                    {
                                                        EventEntrySoundbed bd = (EventEntrySoundbed)ee.Data;
                                                        // Locations are computed against this entry's
                                                        // folder, with a trailing separator added. For
                                                        // example, "C:\Music\a.mp3" gives "C:\Music\".
                                                        String wdrPath = Path.GetDirectoryName(Filename);
                                                        if (!wdrPath.EndsWith(Path.DirectorySeparatorChar.ToString())) wdrPath += Path.DirectorySeparatorChar;
                                                        writer.WriteStartElement("Data");
                                                        try
                                                        {
                                                            writer.WriteAttributeString("Gain", XmlConvert.ToString(bd.Gain));
                                                            // Gain is an attribute and the location is the
                                                            // element text. Attributes must be written before
                                                            // WriteString, because an XmlWriter accepts no
                                                            // attributes once content has started.
                                                            writer.WriteString(PlayerHelper.FilePathToLocation(wdrPath, bd.Filename));
                                                        }
                                                        catch { }
                                                        writer.WriteEndElement();
                                                    }
                                                    break;
                                                case TrackEventType.TrackInsert:
                                                    // A TrackInsert event may hold either a MediaEntry
                                                    // or a plain string. Only a MediaEntry carries cue,
                                                    // gain and tempo attributes.
                                                    if ((ee.Data is MediaEntry) && !String.IsNullOrEmpty(Filename))
                                                    {
                                                        MediaEntry me = (MediaEntry)ee.Data;
                                                        String wdrPath = Path.GetDirectoryName(Filename);
                                                        if (!wdrPath.EndsWith(Path.DirectorySeparatorChar.ToString())) wdrPath += Path.DirectorySeparatorChar;
                                                        writer.WriteStartElement("Data");
                                                        try
                                                        {
                                	                        // The inserted entry uses the same sentinels as the
                                	                        // fade points above: -1 or double.MaxValue means
                                	                        // unset, and Gain 1 and Tempo 0 are neutral. All
                                	                        // attributes must come before the text written at
                                	                        // the end of this block.
                                	                        if (me.CueIn != -1)
                                	                        {
                                		                        writer.WriteAttributeString("FI", XmlConvert.ToString(me.CueIn));
                                	                        }
                                	                        if (me.FullLevel != -1)
                                	                        {
                                		                        writer.WriteAttributeString("FL", XmlConvert.ToString(me.FullLevel));
                                	                        }
                                	                        if (me.Ramp != -1)
                                	                        {
                                		                        writer.WriteAttributeString("FD", XmlConvert.ToString(me.Ramp));
                                	                        }
                                	                        if (me.Ramp2 != -1)
                                	                        {
                                		                        writer.WriteAttributeString("FD2", XmlConvert.ToString(me.Ramp2));
                                	                        }
                                	                        if (me.Outro != double.MaxValue)
                                	                        {
                                		                        writer.WriteAttributeString("FO", XmlConvert.ToString(me.Outro));
                                	                        }
                                	                        if (me.Next != double.MaxValue)
                                	                        {
                                		                        writer.WriteAttributeString("FN", XmlConvert.ToString(me.Next));
                                	                        }
                                	                        if (me.FadeOut != double.MaxValue)
                                	                        {
                                		                        writer.WriteAttributeString("FOut", XmlConvert.ToString(me.FadeOut));
                                	                        }
                                	                        if (me.CueOut != double.MaxValue)
                                	                        {
                                		                        writer.WriteAttributeString("FONext", XmlConvert.ToString(me.CueOut));
                                	                        }
                                	                        if (me.Gain != 1)
                                	                        {
                                		                        writer.WriteAttributeString("Gain", XmlConvert.ToString(me.Gain));
                                	                        }
                                	                        if (me.Tempo != 0)
                                	                        {
                                		                        writer.WriteAttributeString("Tempo", XmlConvert.ToString(me.Tempo));
                                	                        }
                                	                        writer.WriteString(PlayerHelper.FilePathToLocation(wdrPath, me.Filename));
                                                        }
                                                        catch { }
                                                        writer.WriteEndElement();
                                                    }
                                                    else if (!String.IsNullOrEmpty(Filename))
                                                    {
                                                        String wdrPath = Path.GetDirectoryName(Filename);
                                                        if (!wdrPath.EndsWith(Path.DirectorySeparatorChar.ToString())) wdrPath += Path.DirectorySeparatorChar;
                                                        writer.WriteElementString("Data", PlayerHelper.FilePathToLocation(wdrPath, ee.Data as String));
                                                    }
                                                    else
                                                    {
                                                        // Without a Filename on this entry there is no base
                                                        // folder, so the string is stored exactly as given.
                                                        writer.WriteElementString("Data", ee.Data as String);
                                                    }
                                                    break;
                                                default:
                                                    // Every other event type treats Data as a string
                                                    // path. Non-string Data becomes null through "as"
                                                    // and is written as an empty element.
                                                    if (String.IsNullOrEmpty(Filename)) // full path
                                                    {
                                                        writer.WriteElementString("Data", ee.Data as String);
                                                    }
                                                    else
                                                    {
                                                        String wdrPath = Path.GetDirectoryName(Filename);
                                                        if (!wdrPath.EndsWith(Path.DirectorySeparatorChar.ToString())) wdrPath += Path.DirectorySeparatorChar;
                                                        writer.WriteElementString("Data", PlayerHelper.FilePathToLocation(wdrPath, ee.Data as String));
                                                    }
                                                    break;
                                            }
                                        }
                                        catch { }
                                        writer.WriteEndElement();
                                    }
                                }
                                catch { }
                            }
                            writer.WriteEndElement();
                        }
                    }

                    if (forceAll || (Settings.Default.AutoSaveEventDataWhat & AutoSaveMetaDataWhat.HotStart) != 0)
                    {
                        // One try covers the whole loop, so a failure stops the remaining
                        // hot-start positions. Elements are named vp0 to vp(cnt-1).
                        int cnt = this.HotStartPositionCount;
                        if (cnt > 0)
                        {
                            writer.WriteStartElement("HotStart");
                            try
                            {
                                for (int i = 0; i < cnt; i++)
                                {
                                    writer.WriteElementString("vp" + i.ToString(), XmlConvert.ToString(this.GetHotStartPosition(i)));
                                }
                            }
                            catch { }
                            writer.WriteEndElement();
                        }
                    }
                    
                    // The count is checked before the setting; an entry without loop points writes
                    // no LoopPoints element even when forceAll is set.
                    if (this.LoopPointCount > 0)
                    {
                        if (forceAll || (Settings.Default.AutoSaveEventDataWhat & AutoSaveMetaDataWhat.LoopPoints) != 0)
                        {
                            int cnt = this.LoopPointCount;
                            writer.WriteStartElement("LoopPoints");
                            for (int i = 0; i < cnt; i++)
                            {
                                try
                                {
                                    LoopPoint lp = this.GetLoopPoint(i);
                                    if (lp != null)
                                    {
                                        writer.WriteStartElement("vp" + i.ToString());
                                        try
                                        {
                                            writer.WriteElementString("Type", XmlConvert.ToString(lp.LoopType));
                                            writer.WriteElementString("LoopStart", XmlConvert.ToString(lp.LoopStart));
                                            writer.WriteElementString("LoopEnd", XmlConvert.ToString(lp.LoopEnd));
                                        }
                                        catch { }
                                        writer.WriteEndElement();
                                    }
                                }
                                catch { }
                            }
                            writer.WriteEndElement();
                        }
                    }
				}
				catch { }
                // Closes PFI. WriteEndDocument then closes any element a swallowed exception left
                // open.
                writer.WriteEndElement();
				writer.WriteEndDocument();

				writer.Flush();
				// Closing happens only on this path. If an exception reaches the outer catch, the
				// writer is left open and false is returned.
				writer.Close();

				result = true;
			}
			catch { }

			return result;
		}

        /// <summary>
        /// Reads the sidecar file named after the media file plus ".mad", e.g. "song.mp3.mad".
        /// Returns false when there is no Filename, for URL entries, when no sidecar exists, when
        /// it is stale, or when reading fails.
        /// </summary>
        public bool ReadMetaDataFromFile(TAG_INFO tag)
        {
            if (String.IsNullOrEmpty(this.Filename) || this.IsURL)
            {
                return false;
            }
            bool result = false;
            String metaDataFilename = this.Filename + ".mad";
            try
            {
                if (File.Exists(metaDataFilename))
                {
                    // With IgnoreOlderMetaDataFile set, a sidecar last written before the media
                    // file is ignored. Edits made to the media file after the sidecar was saved
                    // therefore take precedence.
                    if (Settings.Default.IgnoreOlderMetaDataFile)
                    {
                        FileInfo fi1 = new FileInfo(this.Filename);
                        FileInfo fi2 = new FileInfo(metaDataFilename);
                        if (fi2.LastWriteTime < fi1.LastWriteTime)
                        {
                            return false;
                        }
                    }

                    XmlReaderSettings settings = new XmlReaderSettings();
                    settings.IgnoreComments = true;
                    settings.IgnoreProcessingInstructions = true;
                    settings.IgnoreWhitespace = true;
                    // CheckCharacters is off so that characters not allowed in XML, stored in tag
                    // text, do not abort the whole read.
                    settings.CheckCharacters = false;

                    // using closes the file even when ReadMetaData throws.
                    using (XmlReader reader = XmlReader.Create(metaDataFilename, settings))
                    {
                        result = this.ReadMetaData(reader, tag);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, and only when a debug logger exists. The result stays
                // false.
                if (ProppFrexx_ONAIR.DebugLogger != null)
                {
                    ProppFrexx_ONAIR.DebugLogger.Enqueue(String.Format(FUNC.bbQ("ťŅũŘŘśŢśŕŨř¸ťĎŗśũŞŦūşŪśŕŨŴĸŤůũśŕŨŵĸśŨ¸ťŨŕśŨŦŘŖěĺśŢŧŨšŖźŦśŕŨŵĹ"), EffectiveFilename, ex.Message));
                }
            }

            return result;
        }

        /// <summary>
        /// Parses metadata held in a string with the same reader settings as the file variant.
        /// Empty input and URL entries return false before any parsing.
        /// </summary>
        public bool ReadMetaDataFromString(String xmlData, TAG_INFO tag)
        {
            if (String.IsNullOrEmpty(xmlData) || this.IsURL)
            {
                return false;
            }
            bool result = false;
            try
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreComments = true;
                settings.IgnoreProcessingInstructions = true;
                settings.IgnoreWhitespace = true;
                settings.CheckCharacters = false;

                // Everything before the first '<' is dropped, e.g. "abc<PFI/>" becomes "<PFI/>".
                // When there is no '<' at all, an empty string is passed on to the reader.
                int i = 0;
                while ((i < xmlData.Length) && (xmlData[i] != '<')) i++;
                if (i > 0)
                {
                    xmlData = xmlData.Substring(i);
                }

                using (XmlReader reader = XmlReader.Create(new StringReader(xmlData), settings))
                {
                    result = this.ReadMetaData(reader, tag);
                }
            }
            catch (Exception ex)
            {
                // As in the file variant, failures are only logged and the method returns false.
                if (ProppFrexx_ONAIR.DebugLogger != null)
                {
                    ProppFrexx_ONAIR.DebugLogger.Enqueue(String.Format(FUNC.bbQ("ŤśŕřūĄŗŤĨśİŗŮźŤśŕřŠûĄŗŤĨśůśŨ°ŢŨŧŪěĺšŨŪűŤĺśŢŤūřŨşŪśŕřŠŘĺśŢŨŤśīķśŕďŅũŘǪĴśŢśşŪśŕřŠŘĸśŨ°ŰśŢſŅķśŕďŉśŢŧŨšŖźŦśŕŨ°ŜŘśŢśŲŨūŨĺśŢů±ŨŤŦśŢ˛±śŢķśŕŨ°ŜŘĴęŴęũŦśŨŦŗŤśŕŨŤťŨŖśŨŤŘŖěĺśŢŧŨšŖźŦśŕřŠŤśŕŨśŨŤŨſśŢŨŚŘŦŚśŤŘśŨŤŨŚŘŦśŨŤşśŨŲŘſśŨŲŴśŨĹśũŤśŢśŕřŠŤśŨŦėśŨŤŤśŨŤŲśŢūřŨşĺśŨŜŘśŢśŕŨřŠśųśŨŤŨſśŢŠŘśİšťŵśŢśûźĩśŢśŕŨřŠśųśŨŤŨĴśŢŪŲśŢśŨŤśĚŦŨĸśŕŨŨŵĭśŢśŢśŢśŢśŕŨů°ŨũŨťśþśŨśŮĸŚśþśŨŤśŨŦėśŨŤŨśŨŨśŧřŨśŨŘśŢśŢśŢśŢśŕŤťŨĺś¸ŢřŨśŨťśŨŦŘŖśŢśũŲŨŚŤŘŖśŢśŨŦśŨŤŨśťŨśŨŨśŧřŨśūŨśůśťŨſśŢŕŨŨŝďĺęśŢśŢśŢśŢśŕŤ¸ŨśśŦĴśŤŰŨśśŦźśŻśůśŢśŢśŢśŢśŕśũŨśŤŖřŦśŨśŮśŨśŦźśŨŤŨśŨŧśŨŤŘśŨŨśŨŚŨśŢśŢśŢśŢśŕŤ¸ŨśśŦĴśŤŰŨśśŦźśŮŘŧśŢśŢśŢśŢśŕśũŨśŤŖřŦśŨśŮśŨśŦźśŨŤŨśŨŧśŨŤŘśŨŨśŨŚŨśŢśŢśŢśŢśŢśŢśŢśŢśŢśŢśŢśŢśŢśŨŤśůśŢśŢśŢśŢŜśŻŤśŤśŕůűŘůśŢśŧŨšŖźŦĚŦŨśŕŤśŕŘŜśśŢśŧŨšŖźŦĚŦŨśŕśśŢśśŕŨśŤśŨśŢśŤśŤśĹŴŦśŢŧŨšŖźŦĚŦŨśŕśŤśŕśŤŰŨśřśůśŨśťŨśśŴŦśśśŤśśŤśŨŨŝďśůśśŤśśśũľśśŨśśŨśśŨśśŨŦśśŨŦśśŨśśŨĹśśũŘśśľśŨśśŲśśűśśśśŤśśśŤśśŤśŕůűŘśśŨŘśśŤůśśŲśśŨŤśśśśŤśśśŤśśŤśŕśśŲťŲŦśśśŘśśśŨśśŨśśŨśśŨśśŨśśŨŦśśŨŦśśŨśśŨĹśśŤśśŨŤśśśŨśśśśŤśśśŤśśŤśļśť"), EffectiveFilename, ex.Message));
                }
            }

            return result;
        }
	}
}
