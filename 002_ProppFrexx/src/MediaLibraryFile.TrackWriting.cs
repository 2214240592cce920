#nullable disable

using System;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.Schema;
using System.Collections.Generic;

namespace ProppFrexx
{
	public sealed partial class MediaLibraryFile : MediaLibrary
	{
		/// <summary>
		/// Writes one entry as a "track" element and, for embedded track containers, calls itself
		/// for each child. Every start element is closed after its own try/catch, so an error
		/// inside an element drops only the rest of that element's content. A null entry writes
		/// nothing. The entry can change here: it may be given a new GUID.
		/// </summary>
		private void WriteMediaEntry(XmlWriter writer, bool addPlaytime, MediaEntry entry, string mediaDirectory, bool writeTagLastRead = false)
		{
			if(entry == null) { return; }
			writer.WriteStartElement("track");
			try {
				string location = PlayerHelper.FilePathToLocation(mediaDirectory, entry.Filename, false, false);
				writer.WriteElementString("location", location);
				// The cast truncates to whole milliseconds, e.g. 183.4567 s is written as 183456.
				writer.WriteElementString("duration", XmlConvert.ToString((Int64)entry.Duration.TotalMilliseconds));
				// An empty GUID is replaced on the entry itself, which keeps the same GUID on
				// later saves. While CollectingOldFormat is set, an empty GUID is written as it
				// is.
				if(entry.GUID == Guid.Empty && !CollectingOldFormat) { entry.GUID = Guid.NewGuid(); }
				writer.WriteElementString("guid", entry.GUID.ToString("B"));
				if(!string.IsNullOrEmpty(entry.Title)) { writer.WriteElementString("title", entry.Title); }
				else { writer.WriteElementString("title", entry.Trackname); }
				if(!String.IsNullOrEmpty(entry.Artist)) {writer.WriteElementString("artist", entry.Artist);}
				if(!String.IsNullOrEmpty(entry.Album)) {writer.WriteElementString("album", entry.Album);}
				// Without playtime data, only location, duration, guid, title, artist and album
				// are written.
				if(addPlaytime) {
					writer.WriteStartElement("Playtimes");
					try {
						// Declares the "ns" prefix on Playtimes. The later calls that pass prefix
						// "ns" with a null namespace resolve it through this declaration, so it
						// must be written before them.
						writer.WriteAttributeString("xmlns", "ns", null, "http://www.VelriFen.de/MediaLibrary/v4.3/elements");
						writer.WriteStartElement("ns", "PlayTimes", null);
						try {
							writer.WriteStartElement("ns", "PlaytimeData", null);
							try {
								if(writeTagLastRead) {
									// RoundtripKind keeps the DateTimeKind, so UTC values end in
									// "Z" and local values carry their offset.
									writer.WriteElementString("tagslastread", XmlConvert.ToString(entry.TAGsLastRead, XmlDateTimeSerializationMode.RoundtripKind));
								}
								writer.WriteElementString("entrytype", XmlConvert.ToString((int)entry.EntryType));
								if(entry.Options != MediaEntryFlags.None) {
									writer.WriteElementString("options", XmlConvert.ToString((int)entry.Options));
								}
								// A space means no indicator is set.
								if(entry.TrackStartIndicator != ' ') {
									writer.WriteElementString("startindicator", XmlConvert.ToString(entry.TrackStartIndicator));
								}
								if(entry.TrackEndIndicator != ' ') {
									writer.WriteElementString("endindicator", XmlConvert.ToString(entry.TrackEndIndicator));
								}
								// Tempo controls, BPM below 1, a zero tempo and a gain of 1 are
								// defaults and are left out.
								if(entry.TempoStart > 0) {
									writer.WriteElementString("startcontrol", XmlConvert.ToString(entry.TempoStart));
								}
								if(entry.TempoEnd > 0) {
									writer.WriteElementString("endcontrol", XmlConvert.ToString(entry.TempoEnd));
								}
								if(entry.BPM >= 1) {
									writer.WriteElementString("bpm", XmlConvert.ToString(entry.BPM));
								}								
								if(entry.Tempo != 0) {
									writer.WriteElementString("tempo", XmlConvert.ToString(entry.Tempo));
								}								
								if(entry.Gain != 1f) {
									writer.WriteElementString("gain", XmlConvert.ToString(entry.Gain));
								}
								if(!string.IsNullOrEmpty(entry.Genre)) {writer.WriteElementString("genre", entry.Genre);}
								if(!string.IsNullOrEmpty(entry.Year)) {writer.WriteElementString("year", entry.Year);}
								if(!string.IsNullOrEmpty(entry.Grouping)) {writer.WriteElementString("grouping", entry.Grouping);}
								if(!string.IsNullOrEmpty(entry.Mood)) {writer.WriteElementString("mood", entry.Mood);}
								if(!string.IsNullOrEmpty(entry.Rating)) {
									uint ratingVal;
									if(uint.TryParse(entry.Rating, out ratingVal)) {
										writer.WriteElementString("rating", XmlConvert.ToString(ratingVal));
									}
									else if(entry.Rating[0] > ' ') {
										writer.WriteElementString("rating", entry.Rating);
									}
									else {
										writer.WriteElementString("rating", XmlConvert.ToString((byte)entry.Rating[0]));
									}
								}
								if(!string.IsNullOrEmpty(entry.ISRC)) {writer.WriteElementString("isrc", entry.ISRC);}
								if(entry.TAGs != null && !string.IsNullOrEmpty(entry.TAGs.pfrestrictions)) { writer.WriteElementString("pfpermissions", entry.TAGs.pfrestrictions); }
								if(!string.IsNullOrEmpty(entry.ModeratorText)) { 
									// CRLF is stored as LF, the form XML readers normalise line
									// endings to, so the text reads back the same.
									writer.WriteElementString("parentalstatementtext", entry.ModeratorText.Replace("\r\n", "\n"));
								}
								// TAG details are stored only when the setting is on and the entry
								// is a local audio file, not a URL.
								if((entry != null) && (entry.TAGs != null)) {
									if(TagHelper.Settings.PLS_PFPSaveTAGData)
									{
										if(entry.IsAudioFile != false)
										{
											if(entry.IsURL != true)
											{
												writer.WriteElementString("tagslastread", XmlConvert.ToString(entry.TAGsLastRead, XmlDateTimeSerializationMode.RoundtripKind));
												writer.WriteElementString("tagtype", XmlConvert.ToString((int)entry.TAGs.tagType));
												// The element is named "contentrating" but holds
												// TAGs.bitrate, so readers must map it back to
												// bitrate.
												writer.WriteElementString("contentrating", XmlConvert.ToString(entry.TAGs.bitrate));
												if(!string.IsNullOrEmpty(entry.TAGs.albumartist)) {writer.WriteElementString("albumartist", entry.TAGs.albumartist);}
												if(!string.IsNullOrEmpty(entry.TAGs.comment)) {writer.WriteElementString("comment", entry.TAGs.comment.Replace("\r\n", "\n"));}
												if(!string.IsNullOrEmpty(entry.TAGs.track)) {writer.WriteElementString("tracknumber", entry.TAGs.track);}
												if(!string.IsNullOrEmpty(entry.TAGs.disc)) {writer.WriteElementString("disc", entry.TAGs.disc);}
												if(!string.IsNullOrEmpty(entry.TAGs.copyright)) {writer.WriteElementString("copyright", entry.TAGs.copyright);}
												if(!string.IsNullOrEmpty(entry.TAGs.encodedby)) {writer.WriteElementString("encodedby", entry.TAGs.encodedby);}
												if(!string.IsNullOrEmpty(entry.TAGs.composer)) {writer.WriteElementString("composer", entry.TAGs.composer);}
												if(!string.IsNullOrEmpty(entry.TAGs.publisher)) {writer.WriteElementString("publisher", entry.TAGs.publisher);}
												if(!string.IsNullOrEmpty(entry.TAGs.conductor)) {writer.WriteElementString("conductor", entry.TAGs.conductor);}
												if(!string.IsNullOrEmpty(entry.TAGs.lyricist)) {writer.WriteElementString("lyricist", entry.TAGs.lyricist);}
												if(!string.IsNullOrEmpty(entry.TAGs.remixer)) {writer.WriteElementString("remixer", entry.TAGs.remixer);}
												if(!string.IsNullOrEmpty(entry.TAGs.producer)) {writer.WriteElementString("producer", entry.TAGs.producer);}
												if(!string.IsNullOrEmpty(entry.TAGs.style)) {writer.WriteElementString("style", entry.TAGs.style);}
												if(!string.IsNullOrEmpty(entry.TAGs.energy)) {writer.WriteElementString("energy", entry.TAGs.energy);}
												if(!string.IsNullOrEmpty(entry.TAGs.gender)) {writer.WriteElementString("gender", entry.TAGs.gender);}
												if(!string.IsNullOrEmpty(entry.TAGs.country)) {writer.WriteElementString("country", entry.TAGs.country);}
												if((entry.TAGs.channelinfo != null)) {
													writer.WriteElementString("freq", XmlConvert.ToString(entry.TAGs.channelinfo.freq));
													writer.WriteElementString("chans", XmlConvert.ToString(entry.TAGs.channelinfo.chans));
													writer.WriteElementString("flags", XmlConvert.ToString((int)entry.TAGs.channelinfo.flags));
													writer.WriteElementString("ctype", XmlConvert.ToString((int)entry.TAGs.channelinfo.ctype));
													writer.WriteElementString("origres", XmlConvert.ToString(entry.TAGs.channelinfo.origres));
												}											
											}
										}
									}
								}
							}
							catch {}
							// Closes PlaytimeData even after a swallowed error, which keeps the
							// output well-formed. The fields already written stay.
							writer.WriteEndElement();
							writer.WriteStartElement("ns", "HotStart", null);
							try {
								// -1 marks an unset cue-in, full-level or ramp value.
								// double.MaxValue marks an unset outro, fade, next or cue-out.
								// Only set values are written.
								if(entry.CueIn != -1) {writer.WriteElementString("cuein", XmlConvert.ToString(entry.CueIn));}
								if(entry.FullLevel != -1) {writer.WriteElementString("fulllevel", XmlConvert.ToString(entry.FullLevel));}
								if(entry.Ramp != -1) {writer.WriteElementString("ramp", XmlConvert.ToString(entry.Ramp));}
								if(entry.Ramp2 != -1) {writer.WriteElementString("ramp2", XmlConvert.ToString(entry.Ramp2));}
								if(entry.Outro != double.MaxValue) {writer.WriteElementString("outro", XmlConvert.ToString(entry.Outro));}
								if(entry.FadeOut != double.MaxValue) {writer.WriteElementString("fade", XmlConvert.ToString(entry.FadeOut));}
								if(entry.Next != double.MaxValue) {writer.WriteElementString("next", XmlConvert.ToString(entry.Next));}
								if(entry.CueOut != double.MaxValue) {writer.WriteElementString("cueout", XmlConvert.ToString(entry.CueOut));}
								// The cue-in offset is written only when it is negative.
								if(entry.CueInOffset < 0) {writer.WriteElementString("cueinoffset", XmlConvert.ToString(entry.CueInOffset));}
								if(entry.MixIn != MediaEntryMixInSpec.None) { writer.WriteElementString("mixin", XmlConvert.ToString((int)entry.MixIn)); }
							}
							catch {}
							writer.WriteEndElement();
							if(entry.CuePoints != null) {
								if(entry.CuePoints.Count > 0) {
									foreach(KeyValuePair<string, CuePoint> item in entry.CuePoints) {
										if(item.Value != null) {
											if(item.Key != null) {
												// The cue point keyed "M" is never written as an fx
												// element. Keys must be non-null and values
												// non-null.
												if(item.Key.Equals("M") != true) {
													writer.WriteStartElement("fx");
													try {
														writer.WriteElementString("cname", item.Key);
														if(item.Value.CueIn != -1) {writer.WriteElementString("cuein", XmlConvert.ToString(item.Value.CueIn));}
														if(item.Value.FullLevel != -1) {writer.WriteElementString("fulllevel", XmlConvert.ToString(item.Value.FullLevel));}
														if(item.Value.Ramp != -1) {writer.WriteElementString("ramp", XmlConvert.ToString(item.Value.Ramp));}
														if(item.Value.Ramp2 != -1) {writer.WriteElementString("ramp2", XmlConvert.ToString(item.Value.Ramp2));}
														if(item.Value.Outro != double.MaxValue) {writer.WriteElementString("outro", XmlConvert.ToString(item.Value.Outro));}
														if(item.Value.FadeOut != double.MaxValue) {writer.WriteElementString("fade", XmlConvert.ToString(item.Value.FadeOut));}
														if(item.Value.Next != double.MaxValue) {writer.WriteElementString("next", XmlConvert.ToString(item.Value.Next));}
														if(item.Value.CueOut != double.MaxValue) {writer.WriteElementString("cueout", XmlConvert.ToString(item.Value.CueOut));}
													}
													catch {}
													writer.WriteEndElement();
												}
											}
										}
									}
								}
							}
							// Hot-start points are named by raw index, so a point that fails
							// leaves a gap in the point0, point1... sequence.
							int HotStartPointCount = entry.HotStartPositionCount;
							if(HotStartPointCount > 0) {
								writer.WriteStartElement("hotstart");
								for(int i = 0; i < HotStartPointCount; i++) {
									try {
										writer.WriteElementString("point" + i.ToString(), XmlConvert.ToString(entry.GetHotStartPosition(i)));
									}
									catch {}
								}
								writer.WriteEndElement();
							}
							int LoopPointCount = entry.LoopPointCount;
							if(LoopPointCount > 0) {
								writer.WriteStartElement("loop");
								// Loop, mix-point and event elements are numbered by countValid
								// instead of the index, so skipped points leave no gap.
								int countValid = 0;
								for(int i = 0; i < LoopPointCount; i++)
								{
									try {
										LoopPoint pt = entry.GetLoopPoint(i);
										if(pt != null)
										{
											writer.WriteStartElement("point" + countValid.ToString());
											writer.WriteElementString("type", XmlConvert.ToString(pt.LoopType));
											writer.WriteElementString("begin", XmlConvert.ToString(pt.LoopStart));
											writer.WriteElementString("end", XmlConvert.ToString(pt.LoopEnd));
											writer.WriteEndElement();
											countValid++;
										}
									}
									catch {
									}
								}
								writer.WriteEndElement();
							}
							// false selects the stream mix points and true selects the airplay mix
							// points. Points at a negative position or at double.MaxValue (unset)
							// are skipped.
							int VolumePointCount = entry.GetVolumePointCount(false);
							if(VolumePointCount > 0) {
								int countValid = 0;
								writer.WriteStartElement("mixpointstream");
								for(int i = 0; i < VolumePointCount; i++) {
									try {
										VolumePoint pt = entry.GetVolumePoint(i, false);
										if((pt != null) && (pt.Position >= 0.0) && (pt.Position < double.MaxValue))
										{
											writer.WriteStartElement("point" + countValid.ToString());
											writer.WriteElementString("position", XmlConvert.ToString(pt.Position));
											writer.WriteElementString("volume", XmlConvert.ToString(pt.Level));
											writer.WriteEndElement();
											countValid++;
										}
									}
									catch {}
								}
								writer.WriteEndElement();
							}
							VolumePointCount = entry.GetVolumePointCount(true);
							if(VolumePointCount > 0) {
								int countValid = 0;
								writer.WriteStartElement("mixpointairplay");
								for(int i = 0; i < VolumePointCount; i++) {
									try {
										VolumePoint pt = entry.GetVolumePoint(i, true);
										if((pt != null) && (pt.Position >= 0.0) && (pt.Position < double.MaxValue))
										{
											writer.WriteStartElement("point" + countValid.ToString());
											writer.WriteElementString("position", XmlConvert.ToString(pt.Position));
											writer.WriteElementString("volume", XmlConvert.ToString(pt.Level));
											writer.WriteEndElement();
											countValid++;
										}
									}
									catch {}
								}
								writer.WriteEndElement();
							}							
							int EventCount = entry.GetEventEntryCount();
							if(EventCount > 0) {
								int countValid = 0;
								writer.WriteStartElement("events");
								for(int i = 0; i < EventCount; i++) {
									try {
										EventEntry evtEntry = entry.GetEventEntry(i);
										if(evtEntry != null) {
											if(evtEntry.Data != null) {
												// A position of -1 or double.MaxValue means unset,
												// and the event is not written.
												if(evtEntry.Position != -1 && evtEntry.Position != double.MaxValue)
												{
													writer.WriteStartElement("point" + countValid.ToString());
													try {
														writer.WriteElementString("position", XmlConvert.ToString(evtEntry.Position));
														writer.WriteElementString("type", XmlConvert.ToString((byte)evtEntry.EventType));
														switch(evtEntry.EventType) {
															// Data is cast to match the event type. A mismatch
															// throws, which is caught below. The point is still
															// closed and counted, but it has no eventdata.
															case TrackEventType.TempoChange: {
																writer.WriteElementString("eventdata", XmlConvert.ToString((float)evtEntry.Data));
																break;
															}
															case TrackEventType.FXChange: {
																writer.WriteElementString("eventdata", XmlConvert.ToString((Int32)evtEntry.Data));
																break;
															}
															case TrackEventType.ExecuteCommand: {
																if(evtEntry.Data is string) {
																	string strCmds = (string)evtEntry.Data;
																	// Stored with LF line breaks, the same as other
																	// multi-line text.
																	strCmds = strCmds.Replace(Environment.NewLine, "\n");
																	writer.WriteElementString("eventdata", strCmds);
																}
																else {
																	writer.WriteElementString("eventdata", string.Empty);
																}
																break;
															}
															case TrackEventType.SoundBed: {
																if(evtEntry.Data is EventEntrySoundbed) {
																	EventEntrySoundbed soundbedData = (EventEntrySoundbed)evtEntry.Data;
																	writer.WriteStartElement("eventdata");
																	try {
																		// Attributes must be written before WriteString,
																		// because XmlWriter does not accept attributes after
																		// element content.
																		writer.WriteAttributeString("Level", XmlConvert.ToString(soundbedData.Gain));
																		writer.WriteString(PlayerHelper.FilePathToLocation(mediaDirectory, soundbedData.Filename, false, false));
																	}
																	catch {}
																	writer.WriteEndElement();
																}
																break;
															}
															case TrackEventType.TrackInsert: {
																if(evtEntry.Data is MediaEntry) {
																	MediaEntry insertedTrack = (MediaEntry)evtEntry.Data;
																	writer.WriteStartElement("eventdata");
																	try {
																		// These attribute names differ from the element
																		// names used for the same values: FullLevel is
																		// "Cue", FadeOut is "Discover" and CueOut is
																		// "FrexxNext". Readers must use the same mapping.
																		if(insertedTrack.CueIn != -1) { writer.WriteAttributeString("CueIn", XmlConvert.ToString(insertedTrack.CueIn)); }
																		if(insertedTrack.FullLevel != -1) { writer.WriteAttributeString("Cue", XmlConvert.ToString(insertedTrack.FullLevel)); }
																		if(insertedTrack.Ramp != -1) { writer.WriteAttributeString("ramp", XmlConvert.ToString(insertedTrack.Ramp)); }
																		if(insertedTrack.Ramp2 != -1) { writer.WriteAttributeString("ramp2", XmlConvert.ToString(insertedTrack.Ramp2)); }
																		if(insertedTrack.Outro != double.MaxValue) { writer.WriteAttributeString("outro", XmlConvert.ToString(insertedTrack.Outro)); }
																		if(insertedTrack.Next != double.MaxValue) { writer.WriteAttributeString("next", XmlConvert.ToString(insertedTrack.Next)); }
																		if(insertedTrack.FadeOut != double.MaxValue) { writer.WriteAttributeString("Discover", XmlConvert.ToString(insertedTrack.FadeOut)); }
																		if(insertedTrack.CueOut != double.MaxValue) { writer.WriteAttributeString("FrexxNext", XmlConvert.ToString(insertedTrack.CueOut)); }
																		if(insertedTrack.Gain != 1f) { writer.WriteAttributeString("gain", XmlConvert.ToString(insertedTrack.Gain)); }
																		if(insertedTrack.Tempo != 0) { writer.WriteAttributeString("tempo", XmlConvert.ToString(insertedTrack.Tempo)); }
																		writer.WriteString(PlayerHelper.FilePathToLocation(mediaDirectory, insertedTrack.Filename, false, false));
																	}
																	catch {}
																	writer.WriteEndElement();
																}
																else {
																	// Data that is not a MediaEntry is treated as a
																	// path. If it is not a string, the "as" cast passes
																	// null.
																	writer.WriteElementString("eventdata", PlayerHelper.FilePathToLocation(mediaDirectory, evtEntry.Data as string, false, false));
																}
																break;
															}
															default: {
																writer.WriteElementString("eventdata", PlayerHelper.FilePathToLocation(mediaDirectory, evtEntry.Data as string, false, false));
																break;
															}
														}
													}
													catch {}
													writer.WriteEndElement();
													countValid++;
												}
											}
										}
									}
									catch {}
								}
								writer.WriteEndElement();
							}
							if(entry.OtherFields != null) {
								if(entry.OtherFields.Count > 0) {
									writer.WriteStartElement("ns", "OtherFields", null);
									foreach(KeyValuePair<string, string> item in entry.OtherFields) {
										if(item.Value != null) {
											if(item.Key != null) {
												try {
													writer.WriteStartElement("parameters");
													try {
														writer.WriteElementString("key", item.Key);
														writer.WriteElementString("value", item.Value);
													}
													catch {}
													writer.WriteEndElement();
												}
												catch {}
											}
										}
									}
									writer.WriteEndElement();
								}
							}
						}
						catch {}
						writer.WriteEndElement();
						// The container kind is decided in this order: overlay, ad, news, line-in,
						// then plain script. If more than one flag is set, the first match wins.
						if(entry.IsEmbeddedContainer) {
							writer.WriteStartElement("ns", "EmbeddedContainer", null);
							try {
								if(entry.IsEmbeddedScriptContainer) {
									if(entry.IsEmbeddedOverlayContainer) {
										writer.WriteElementString("ns", "EventData", null, "Overlay");
									}
									else if(entry.IsEmbeddedAdvertContainer) {
										writer.WriteElementString("ns", "EventData", null, "Ad");
									}
									else if(entry.IsEmbeddedNewsContainer) {
										writer.WriteElementString("ns", "EventData", null, "News");
										writer.WriteElementString("ns", "ScriptDurationMS", null, XmlConvert.ToString((Int64)entry.ScriptDuration.TotalMilliseconds));
										if(entry.MediaCollection != null) {
											writer.WriteElementString("ns", "MediaCollectionCapacity", null, XmlConvert.ToString(entry.MediaCollection.Capacity));
										}
									}
									else if(entry.IsEmbeddedLineInContainer) {
										writer.WriteElementString("ns", "EventData", null, "CueLineIn");
										writer.WriteElementString("ns", "ScriptDurationMS", null, XmlConvert.ToString((Int64)entry.ScriptDuration.TotalMilliseconds));
									}
									else {
										writer.WriteElementString("ns", "EventData", null, "Script");
										writer.WriteElementString("ns", "ScriptDurationMS", null, XmlConvert.ToString((Int64)entry.ScriptDuration.TotalMilliseconds));
										if(entry.MediaCollection != null) {
											writer.WriteElementString("ns", "MediaCollectionCapacity", null, XmlConvert.ToString(entry.MediaCollection.Capacity));
										}
									}
								}
								else {
									// track container
									if(entry.MediaCollection != null) {
										writer.WriteElementString("ns", "EventData", null, "Track");
										// For track containers this element holds the number of
										// children (Count). For script containers it holds
										// Capacity.
										writer.WriteElementString("ns", "MediaCollectionCapacity", null, XmlConvert.ToString(entry.MediaCollection.Count));
										writer.WriteStartElement("ns", "EmbeddedTrackEntries", null);
										for(int i = 0; i < entry.MediaCollection.Count; i++) {
											try {
												MediaEntry subEntry = entry.MediaCollection[i];
												// Children never write tagslastread themselves. A
												// child that fails is skipped without stopping its
												// siblings. Nesting depth follows container depth.
												WriteMediaEntry(writer, addPlaytime, subEntry, mediaDirectory, false);
											}
											catch {}
										}
										writer.WriteEndElement();
									}
								}
							}
							catch {}
							writer.WriteEndElement();
						}
						// Special-element data is written only after PFP data has been read.
						if(entry.IsSpecialElement && Globals.PFPDataRead == true) {
							if(entry.SpecialElement.IsFixTimeElement) {
								writer.WriteStartElement("ns", "EventData", null);
								try {
									// Only the time of day is kept, and the date is dropped.
									// XmlConvert writes a TimeSpan as an ISO 8601 duration, e.g.
									// 14:30 becomes "PT14H30M".
									writer.WriteElementString("ns", "StartTime", null, XmlConvert.ToString(entry.SpecialElement.StartDateTime.TimeOfDay));
									writer.WriteElementString("ns", "StartType", null, entry.SpecialElement.StartType.ToString());
									if(entry.SpecialElement.StartType == ProgramStartType.EndsAt) {
										// A duration is stored only for programs that end at a
										// fixed time.
										writer.WriteElementString("ns", "Duration", null, XmlConvert.ToString(entry.SpecialElement.ApproxDuration));
									}
									writer.WriteElementString("ns", "MaxDelay", null, XmlConvert.ToString(entry.SpecialElement.MaxDelay));
									writer.WriteElementString("ns", "MaxEarly", null, XmlConvert.ToString(entry.SpecialElement.MaxEarly));
									writer.WriteElementString("ns", "MaxLate", null, XmlConvert.ToString(entry.SpecialElement.MaxLate));
									writer.WriteElementString("ns", "MaxRemain", null, XmlConvert.ToString(entry.SpecialElement.MaxRemain));
									writer.WriteElementString("ns", "AsOverlay", null, XmlConvert.ToString(entry.SpecialElement.AsOverlay));
									writer.WriteElementString("ns", "Volume", null, XmlConvert.ToString(entry.SpecialElement.Attenuation));
								}
								catch {}
								writer.WriteEndElement();
							}
							else if(entry.SpecialElement.IsTimeUpdateSync) {
								writer.WriteStartElement("ns", "EventData", null);
								try {
									writer.WriteElementString("ns", "StartTime", null, XmlConvert.ToString(entry.SpecialElement.StartDateTime.TimeOfDay));
									writer.WriteElementString("ns", "StartType", null, entry.SpecialElement.StartType.ToString());
									writer.WriteElementString("ns", "MaxDelay", null, XmlConvert.ToString(entry.SpecialElement.MaxDelay));
									writer.WriteElementString("ns", "MaxEarly", null, XmlConvert.ToString(entry.SpecialElement.MaxEarly));
									writer.WriteElementString("ns", "MaxLate", null, XmlConvert.ToString(entry.SpecialElement.MaxLate));
									writer.WriteElementString("ns", "Fadeout", null, XmlConvert.ToString(entry.SpecialElement.FadeoutTime));
								}
								catch {}
								writer.WriteEndElement();
							}
							else if(entry.SpecialElement.IsTrackInsertTransition) {
								writer.WriteStartElement("ns", "EventData", null);
								try {
									writer.WriteElementString("ns", "TransitionType", null, entry.SpecialElement.TransitionType.ToString());
									writer.WriteElementString("ns", "TransitionAttenuation", null, XmlConvert.ToString(entry.SpecialElement.TransitionAttenuation));
								}
								catch {}
								writer.WriteEndElement();
							}							
						}
					}
					catch {}
					writer.WriteEndElement();
				}
			}
			catch {}
			// Closes the track element opened before the outer try.
			writer.WriteEndElement();
		}
	}
}
