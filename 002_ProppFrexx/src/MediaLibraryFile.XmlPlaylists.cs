/*
 * Reads a keyed XML playlist file into this file-based library, and writes the library back out
 * with a writer chosen by file extension. Wmx streams the file with XmlReader: it first gathers
 * every track entry into a map keyed by its name value, then gathers each named playlist as a list
 * of those keys, then picks one playlist and adds its tracks while summing durations. The pick is
 * the only playlist, the one passed in, or one chosen in a dialog; an empty pick merges all
 * playlists. LoadCueSheetList is a standalone static parser that turns cue-sheet lines into
 * MediaEntry items. Save blocks re-entry with nT0 and dispatches through Save(filename), and Mm2
 * writes XML to a side file before swapping it over the target.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Text;
using System.Linq;
using System.Windows.Forms;

using AO;

using ProppFrexx.UI;

namespace ProppFrexx
{
	/// <summary>
	/// Represents a media library that is file based.
	/// </summary>
	public sealed partial class MediaLibraryFile : MediaLibrary
	{
		/// <summary>
		/// Reads the XML playlist file, which holds key/value dictionaries of tracks and playlists.
		/// </summary>
		/// <param name="playlistName">The name of the embedded playlist to load, or null to ask the user if there are several</param>
		/// <returns>true if the file was read successfully, else false</returns>
		private Boolean Wmx(String playlistName)
		{
			// b starts true and is cleared by every failure path: a missing file, a required
			// element not found, any exception, or a discarded dialog.
			Boolean b = true;

			FileInfo fi = new FileInfo(this.Filename);
			// When the file is missing, nothing is cleared and the method returns false.
			if (fi.Exists)
			{
				// History is cleared only if the flag asks for it, but tracks and all three
				// duration totals are always reset, so a read never appends to what was loaded
				// before.
				if (ClearSongHistoryAtReload)
				{
					ClearSongHistory();
				}

				ClearTracks();
				this._avgtrackduration = TimeSpan.Zero;
				this._sumduration = TimeSpan.Zero;
				this._effduration = TimeSpan.Zero;

				// dir and root lose their trailing backslash and are passed with each location to
				// PlayerHelper.LocationToFilePath. For a file at C:\Music\list.xml, dir is
				// "C:\Music" and root is "C:".
				String dir = fi.DirectoryName.TrimEnd('\\');
				String root = fi.Directory.Root.ToString().TrimEnd('\\');
				String fnm = String.Empty;
				String lctn = String.Empty;
				String name = String.Empty;
				String guid = String.Empty;
				String title = String.Empty;
				String art = String.Empty;
				String alb = String.Empty;
				String yr = String.Empty;
				String gnr = String.Empty;
				String rtng = String.Empty;
				// A time of -1 means no time was read, and it still goes to
				// TimeSpan.FromMilliseconds when the entry is built.
				Int32 time = -1;

				try
				{
					// DTDs are parsed but, with XmlResolver set to null, nothing external is
					// resolved; CheckCharacters false lets characters outside XML's allowed range
					// through.
					XmlReaderSettings ss = new XmlReaderSettings();
					ss.IgnoreComments = true;
					ss.IgnoreProcessingInstructions = true;
					ss.IgnoreWhitespace = true;
					ss.DtdProcessing = DtdProcessing.Parse;
					ss.XmlResolver = null;
					ss.CheckCharacters = false;

					using (XmlReader xr = XmlReader.Create(Filename, ss))
					{
						try
						{
							// Three lookups must succeed in turn, and any miss sets b to false.
							// The same element name is used for the container found second, the
							// track container found third and each track entry inside it.
							if (xr.ReadToFollowing(ON.bbQ(41200)))
							{
								if (xr.ReadToFollowing(ON.bbQ(41214)))
								{
									Dictionary<String, ProppFrexx.MediaEntry> tracks = new Dictionary<String, ProppFrexx.MediaEntry>();
									Dictionary<String, List<String>> playlists = new Dictionary<String, List<String>>();

									String name1 = String.Empty;
									String trtrack = String.Empty;

									if (xr.ReadToFollowing(ON.bbQ(41214)))
									{
										// xrB is limited to the track container. Each pass
										// advances to the next entry element, and once none is
										// left ReadToFollowing leaves xrB at EOF, which ends the
										// loop.
										XmlReader xrB = xr.ReadSubtree();
										xrB.Read();
										while (!xrB.EOF)
										{
											if (xrB.ReadToFollowing(ON.bbQ(41214)))
											{
												// Every field is reset per entry so a key missing
												// from one entry doesn't inherit the previous
												// entry's value.
												fnm = String.Empty;
												lctn = String.Empty;
												name = String.Empty;
												guid = String.Empty;
												title = String.Empty;
												art = String.Empty;
												alb = String.Empty;
												yr = String.Empty;
												gnr = String.Empty;
												rtng = String.Empty;
												time = -1;

												name1 = String.Empty;
												trtrack = String.Empty;

												// xrE is created from xr, the reader underneath xrB,
												// so both move one shared position. Closing xrE
												// leaves that position at the end of the current
												// entry, ready for the next ReadToFollowing.
												XmlReader xrE = xr.ReadSubtree();
												xrE.Read();
												while (!xrE.EOF)
												{
													// Entries are key/value pairs. A key element sets
													// name1, and the next start element supplies the
													// value only if it is one of the three accepted
													// element names. Any other element is stepped over
													// with Read, which leaves trtrack as it was.
													if (xrE.IsStartElement(ON.bbQ(41226)))
													{
														name1 = xrE.ReadElementContentAsString();
													}
													else if (!String.IsNullOrEmpty(name1) && xrE.IsStartElement())
													{
														if (xrE.Name == ON.bbQ(36978) || xrE.Name == ON.bbQ(41236) || xrE.Name == ON.bbQ(41254))
														{
															trtrack = xrE.ReadElementContentAsString();
														}
														else
														{
															xrE.Read();
														}

														// Only non-empty values are stored, and name1 is
														// then cleared so each value needs its own key.
														if (!String.IsNullOrEmpty(trtrack))
														{
															if (name1 == ON.bbQ(41266))
															{
																name = trtrack;
															}
															else if (name1 == ON.bbQ(41286))
															{
																guid = trtrack;
															}
															else if (name1 == ON.bbQ(41316))
															{
																lctn = trtrack;
															}
															else if (name1 == ON.bbQ(5828))
															{
																title = trtrack;
															}
															else if (name1 == ON.bbQ(22096))
															{
																art = trtrack;
															}
															else if (name1 == ON.bbQ(22844))
															{
																alb = trtrack;
															}
															else if (name1 == ON.bbQ(22702))
															{
																yr = trtrack;
															}
															else if (name1 == ON.bbQ(22688))
															{
																gnr = trtrack;
															}
															else if (name1 == ON.bbQ(22782))
															{
																rtng = trtrack;
															}
															else if (name1 == ON.bbQ(41336))
															{
																try
																{
																	// A time that doesn't parse as Int32 is ignored and
																	// leaves time at -1. The parsed number is later used
																	// as milliseconds.
																	time = Int32.Parse(trtrack);
																}
																catch
																{
																}
															}
														}
														name1 = String.Empty;
													}
													else
													{
														xrE.Read();
													}
												}
												xrE.Close();

												// When the location resolves to an empty path, the
												// entry is dropped and never reaches the tracks map.
												fnm = PlayerHelper.LocationToFilePath(root, dir, lctn);

												if (fnm != String.Empty)
												{
													// A missing title falls back to the file name
													// without extension, so C:\Music\song.mp3 gives
													// "song".
													if (String.IsNullOrEmpty(title))
													{
														title = PlayerHelper.GetFileNameWithoutExtension(fnm);
													}

													MediaEntry tag = new MediaEntry(fnm, title, TimeSpan.FromMilliseconds(time));

													if (!String.IsNullOrEmpty(art))
													{
														tag.Artist = art;
													}

													if (!String.IsNullOrEmpty(alb))
													{
														tag.Album = alb;
													}

													if (!String.IsNullOrEmpty(yr))
													{
														tag.Year = yr;
													}

													if (!String.IsNullOrEmpty(gnr))
													{
														tag.Genre = gnr;
													}

													if (!String.IsNullOrEmpty(rtng))
													{
														tag.Rating = rtng;
													}

													if (!String.IsNullOrEmpty(guid))
													{
														// A GUID string shorter than 32 characters is padded
														// with the tail of Guid.Empty in one of two formats,
														// chosen by whether a dash appears after position 0.
														// A string that still won't parse leaves GUID unset.
														if (guid.Length < 32)
														{
															if (guid.IndexOf('-') > 0)
															{
																guid = guid + Guid.Empty.ToString(ON.bbQ(16994)).Substring(guid.Length);
															}
															else
															{
																guid = guid + Guid.Empty.ToString(ON.bbQ(18470)).Substring(guid.Length);
															}
														}

														try
														{
															tag.GUID = new Guid(guid);
														}
														catch
														{
														}
													}

													// The library's default type replaces only entries
													// still typed as Music, and only when the default is
													// 0 or more.
													if (this.DefaultMediaEntryType >= 0 && tag.EntryType == MediaEntryType.Music)
													{
														tag.EntryType = this.DefaultMediaEntryType;
													}

													// Add throws on a duplicate name. The catch around
													// the whole read takes that exception, so the load
													// returns false.
													tracks.Add(name, tag);
												}
											}
											else
											{
												xrB.Read();
											}
										}
										xrB.Close();

										// When the playlist container is absent, playlists stays
										// empty. The merge-all path then adds nothing, and the
										// method still returns true with zero tracks.
										if (xr.ReadToFollowing(ON.bbQ(41360)))
										{
											xrB = xr.ReadSubtree();
											xrB.Read();
											while (!xrB.EOF)
											{
												if (xrB.ReadToFollowing(ON.bbQ(41214)))
												{
													// Within a playlist, one key gives its name and each
													// occurrence of the other key adds a track
													// reference. Only playlists with a name and at least
													// one track are kept, and a repeated name overwrites
													// the earlier list.
													String tmpName = String.Empty;
													List<String> tracks2 = new List<String>();
													name1 = String.Empty;
													trtrack = String.Empty;

													XmlReader xrE = xr.ReadSubtree();
													xrE.Read();
													while (!xrE.EOF)
													{
														if (xrE.IsStartElement(ON.bbQ(41226)))
														{
															name1 = xrE.ReadElementContentAsString();
														}
														else if (!String.IsNullOrEmpty(name1) && xrE.IsStartElement())
														{
															if (xrE.Name == ON.bbQ(36978) || xrE.Name == ON.bbQ(41236) || xrE.Name == ON.bbQ(41254))
															{
																trtrack = xrE.ReadElementContentAsString();
															}
															else
															{
																xrE.Read();
															}
															if (!String.IsNullOrEmpty(trtrack))
															{
																if (name1 == ON.bbQ(5828))
																{
																	tmpName = trtrack;
																}
																else if (name1 == ON.bbQ(41266))
																{
																	tracks2.Add(trtrack);
																}
															}

															name1 = String.Empty;
														}
														else
														{
															xrE.Read();
														}
													}
													xrE.Close();

													if (!String.IsNullOrEmpty(tmpName) && tracks2.Count > 0)
													{
														playlists[tmpName] = tracks2;
													}
												}
												else
												{
													xrB.Read();
												}
											}
											xrB.Close();
										}

										// An empty string at the end of this selection means merge
										// all playlists, and null means the load was discarded.
										_innerPlaylistName = String.Empty;
										if (playlists.Count == 1)
										{
											//one playlist only
											foreach (String k in playlists.Keys)
											{
												_innerPlaylistName = k;
												break;
											}
										}
										else if (playlists.Count > 1)
										{
											//more playlists
											if (!String.IsNullOrEmpty(playlistName))
											{
												//Playlist name was set through the parameter.
												//Check if playlist name exists. If not, ask what else to do.
												Boolean found = false;
												// The match uses case-sensitive Equals; a name not
												// found is nulled so the dialog is shown instead.
												foreach (String k in playlists.Keys)
												{
													if (k.Equals(playlistName)) { found = true; break; }
												}
												if (!found)
												{
													playlistName = null;
												}
											}
											// The dialog returns OK to pick its selected playlist,
											// Yes for an empty string to merge all, and any other
											// result for null to discard. It always runs on the
											// main form's thread: through Invoke from another
											// thread, or directly only once the handle exists.
											// Otherwise, or if Invoke throws, the name stays empty
											// and all playlists are merged.
											if (String.IsNullOrEmpty(playlistName))
											{
												//User could not submit playlist name.
												if (xP.Ga.MainForm.InvokeRequired)
												{
													try
													{
														xP.Ga.MainForm.Invoke(new MethodInvoker(delegate
														{
															using (SelectPlaylist dlgs = new SelectPlaylist(playlists, tracks))
															{
																DialogResult res = dlgs.ShowDialog();
																if (res == DialogResult.OK)
																{
																	_innerPlaylistName = dlgs.SelectedPlaylistName;
																}
																else if (res == DialogResult.Yes)
																{
																	_innerPlaylistName = String.Empty;
																}
																else
																{
																	_innerPlaylistName = null;
																}
															}
														}));
													}
													catch
													{
													}
												}
												else
												{
													if (xP.Ga.MainForm.IsHandleCreated)
													{
														using (SelectPlaylist dlgs = new SelectPlaylist(playlists, tracks))
														{
															DialogResult res = dlgs.ShowDialog();
															if (res == DialogResult.OK)
															{
																_innerPlaylistName = dlgs.SelectedPlaylistName;
															}
															else if (res == DialogResult.Yes)
															{
																_innerPlaylistName = String.Empty;
															}
															else
															{
																_innerPlaylistName = null;
															}
														}
													}
												}
											}
											else
											{
												// Reached only when the passed name matched an
												// existing playlist.
												_innerPlaylistName = playlistName;
											}
										}

										if (!String.IsNullOrEmpty(_innerPlaylistName))
										{
											// Keys with no matching track are skipped. An embedded
											// playlist is expanded by loading a nested library
											// when the recursive-load setting is on, with the same
											// playlist name and this library's NeverReadTAGs;
											// otherwise the entry itself is added.
											foreach (String ee in playlists[_innerPlaylistName])
											{
												MediaEntry me;
												tracks.TryGetValue(ee, out me);
												if (me != null)
												{
													if (me.IsEmbeddedPlaylist && xP.Ga.Config.PLS_XMLLoadRecursive)
													{
														using (MediaLibrary mlib = MediaLibrary.Create(me.Filename, 0, false, true, false))
														{
															mlib.NeverUseSyncedPFP = true;
															mlib.NeverReadTAGs = this.NeverReadTAGs;
															if (mlib.Load(_innerPlaylistName))
															{
																for (Int32 ess = 0; ess < mlib.TrackCount; ess++)
																{
																	me = mlib.GetTrack(ess);
																	if (me != null)
																	{
																		this.AddEntry(me);
																		this._sumduration = this._sumduration + me.EffectiveDuration;
																		this._effduration = this._effduration + me.EffectivePlaytime;
																	}
																}
															}
														}
													}
													else
													{
														this.AddEntry(me);
														this._sumduration = this._sumduration + me.EffectiveDuration;
														this._effduration = this._effduration + me.EffectivePlaytime;
													}
												}
											}
											// The library takes the chosen playlist's name.
											this._name = _innerPlaylistName;
										}
										else
										{
											// Merging walks every playlist in dictionary order, so
											// a track listed in two playlists is added twice.
											if (_innerPlaylistName == String.Empty)
											{
												//We use all custom playlists as one playlist:
												foreach (List<String> tt in playlists.Values)
												{
													foreach (String ee in tt)
													{
														MediaEntry me;
														tracks.TryGetValue(ee, out me);
														if (me != null)
														{
															if (me.IsEmbeddedPlaylist && xP.Ga.Config.PLS_XMLLoadRecursive)
															{
																using (MediaLibrary mlib = MediaLibrary.Create(me.Filename, 0, false, true, false))
																{
																	mlib.NeverUseSyncedPFP = true;
																	mlib.NeverReadTAGs = this.NeverReadTAGs;
																	if (mlib.Load(_innerPlaylistName))
																	{
																		for (Int32 ess = 0; ess < mlib.TrackCount; ess++)
																		{
																			me = mlib.GetTrack(ess);
																			if (me != null)
																			{
																				this.AddEntry(me);
																				this._sumduration = this._sumduration + me.EffectiveDuration;
																				this._effduration = this._effduration + me.EffectivePlaytime;
																			}
																		}
																	}
																}
															}
															else
															{
																this.AddEntry(me);
																this._sumduration = this._sumduration + me.EffectiveDuration;
																this._effduration = this._effduration + me.EffectivePlaytime;
															}
														}
													}
												}
											}
											else //skip playlist OR user has discarded
											{
												// A discarded dialog returns false after tracks were
												// already cleared, leaving the library empty.
												b = false;
											}
										}
										//Set Refresh time (last read operation)
										this._dtLastAccess = DateTime.Now;
										this._dtLastRefresh = this._dtLastAccess;

										if (this.TrackCount > 0)
										{
											// The average is the summed duration divided by the
											// track count, so three tracks totalling 9 minutes
											// average 3 minutes. With no tracks it stays zero,
											// which avoids dividing by zero.
											this._avgtrackduration = TimeSpan.FromMilliseconds(this._sumduration.TotalMilliseconds / this.TrackCount);
										}
									}
									else
									{
										b = false;
									}
								}
								else
								{
									b = false;
								}
							}
							else
							{
								b = false;
							}
						}
						catch
						{
							b = false;
						}
						finally
						{
							xr.Close();
						}
					}
				}
				catch
				{
					b = false;
				}
			}
			else
			{
				b = false;
			}

			return b;
		}

		/// <summary>
		/// Loads the *.cue file.
		/// </summary>
		/// <param name="fileName">File name of the *.cue file.</param>
		/// <returns>The list of tracks read from the *.cue file.</returns>
		public static List<MediaEntry> LoadCueSheetList(String fileName)
		{
			//Init the output.
			List<MediaEntry> Lnk = new List<MediaEntry>(0);
			// An exception from opening the file is not caught here and reaches the caller. The
			// reader uses a byte-order mark if one is present, else UTF-8.
			using (FileStream fs = File.OpenRead(fileName))
			using (StreamReader sr = new StreamReader(fs, Encoding.UTF8, true, 256))
			{
				MediaEntry matemp = null;
				DateTime ti0000 = DateTime.Today;
				String ln;
				// Each line is trimmed. At end of file ReadLine returns null, and ?. keeps it null
				// so the loop stops.
				while ((ln = sr.ReadLine()?.Trim()) != null)
				{
					try
					{
						// A track line starts a new entry whose filename and title are the whole
						// line until a title line follows. Later lines apply to the latest entry,
						// and lines before the first track line are ignored.
						if (ln.StartsWith(ON.bbQ(41374))) //new track ...
						{
							matemp = new MediaEntry(ln, ln, TimeSpan.Zero);
							matemp.EntryType = MediaEntryType.Music;
							Lnk.Add(matemp);
						}
						else if (matemp != null && ln.StartsWith(ON.bbQ(41390))) //MMSSFF
						{
							// After a fixed 9-character prefix, the value splits on ':' into
							// minutes, seconds and frames at 75 frames per second. For example,
							// 03:25:30 gives 3 min 25 s plus 30 × 13.33 = 400 ms, and TAGsLastRead
							// becomes today's midnight plus that span.
							String[] hhmmssh = ln.Substring(9).Trim().Split(':');
							Int32 mm = Convert.ToInt32(hhmmssh[0]), ss = Convert.ToInt32(hhmmssh[1]), ff = Convert.ToInt32(hhmmssh[2]);
							matemp.Duration = new TimeSpan(0, 0, mm, ss, (Int32)(ff * (1000.0d / 75.0d)));
							matemp.TAGsLastRead = ti0000.Add(matemp.Duration);
						}
						else if (matemp != null && ln.StartsWith(ON.bbQ(41412))) //title
						{
							// When the character right after the prefix matches the marker,
							// surrounding double quotes are trimmed; otherwise the rest is taken
							// as it stands. A line too short for Substring throws, and the catch
							// below skips that line.
							if (ln.Substring(6, 1) == ON.bbQ(41428))
							{
								matemp.Title = ln.Substring(6).Trim('"');
							}
							else
							{
								matemp.Title = ln.Substring(6);
							}
						}
						else if (matemp != null && ln.StartsWith(ON.bbQ(41434))) //artist
						{
							if (ln.Substring(10, 1) == ON.bbQ(41428))
							{
								matemp.Artist = ln.Substring(10).Trim('"');
							}
							else
							{
								matemp.Artist = ln.Substring(10);
							}
						}
						else if (matemp != null && ln.StartsWith(ON.bbQ(41458))) //ISRC
						{
							// ISRC takes everything after the first five characters, untrimmed.
							matemp.ISRC = ln.Substring(5);
						}
					}
					catch
					{
					}
				}
			}
			return Lnk;
		}

		/// <summary>
		/// Saves the library to its file.
		/// </summary>
		/// <returns>true if the library was saved (or a save is already running), false if the library could not be saved.</returns>
		public override Boolean Save()
		{
			// nT0 blocks re-entry: a call made while a save is running returns true at once
			// without writing. Every path below clears it again.
			if (!nT0)
			{
				nT0 = true;
				this._lastSaveException = String.Empty;
				// A folder library is never written to its own Filename. When the setting allows
				// it and NeverUseSyncedPFP is false, a copy goes to a fixed file name inside the
				// folder; its result is ignored and true is returned.
				if (_isFolderLib)
				{
					if (xP.Ga.Config.PLS_KeepPFPwithFolderLibs && !NeverUseSyncedPFP)
					{
						//For playlists from an folder, it can save also in the folder file format ..
						try
						{
							String FilenamePFP = Path.Combine(this.Filename, ON.bbQ(37668));
							Save(FilenamePFP);
						}
						catch { }

						nT0 = false;
						return true;
					}
					else
					{
						nT0 = false;
						return true;
					}
				}
				else
				{
					Boolean res = false;
					try
					{
						// Any exception is swallowed, so a file library reports false rather than
						// throwing.
						res = Save(this.Filename);
					}
					catch
					{
					}
					nT0 = false;
					return res;
				}
			}

			return true;
		}

		/// <summary>
		/// Saves the library to the given file, in the format given by the file extension.
		/// </summary>
		/// <returns>true if the file was saved (or there is nothing to save), false if the file could not be saved.</returns>
		private Boolean Save(String filename)
		{
			//Who does not want to save, reports as it would be saved ...
			if (String.IsNullOrEmpty(filename))
			{
				//Cannot save? What should we do instead? Silent return ...
				return true;
			}

			// A null track list counts as success, and nothing is written.
			if (_tracks == null)
			{
				return true;
			}

			FileInfo fi = new FileInfo(filename);
			Boolean res = true;
			try
			{
				//Because user could change some stuff in the past, we must give both information:
				//the path can be different, but the duration could change ...
				this.RecalculateLibraryDuration();

				// The extension is lowercased, so matching ignores case. Success clears
				// _isModified and failure leaves it set. Two groups of extensions are refused with
				// a message in _lastSaveException, and any unknown extension is written as the
				// extended XML format.
				String ext = fi.Extension.ToLower();
				if (ext == ON.bbQ(20530))
				{
					if (Mm2(fi, true))
					{
						this._isModified = false;
					}
					else
					{
						res = false;
					}
				}
				else if (ext == ON.bbQ(13332))
				{
					// Same XML writer, with writeExtras passed on to each entry.
					if (Mm2(fi, true, true))
					{
						this._isModified = false;
					}
					else
					{
						res = false;
					}
				}
				else if (ext == ON.bbQ(20904))
				{
					// Plain XML format without the extended attribute.
					if (Mm2(fi, false))
					{
						this._isModified = false;
					}
					else
					{
						res = false;
					}
				}
				else if (ext == ON.bbQ(20628))
				{
					// The second argument comes from a setting for this extension and is forced
					// true for the next one.
					if (UmK(fi, xP.Ga.Config.PLS_M3UForceUTF8))
					{
						this._isModified = false;
					}
					else
					{
						res = false;
					}
				}
				else if (ext == ON.bbQ(20668))
				{
					if (UmK(fi, true))
					{
						this._isModified = false;
					}
					else
					{
						res = false;
					}
				}
				else if (ext == ON.bbQ(20726))
				{
					if (OmB(fi, xP.Ga.Config.PLS_PLSForceUTF8))
					{
						this._isModified = false;
					}
					else
					{
						res = false;
					}
				}
				else if (ext == ON.bbQ(20776))
				{
					if (TmS(fi, true))
					{
						this._isModified = false;
					}
					else
					{
						res = false;
					}
				}
				else if (ext == ON.bbQ(21002))
				{
					if (umg(fi))
					{
						this._isModified = false;
					}
					else
					{
						res = false;
					}
				}
				else if (ext == ON.bbQ(20958))
				{
					if (TmS(fi, false))
					{
						this._isModified = false;
					}
					else
					{
						res = false;
					}
				}
				else if (ext == ON.bbQ(41472) || ext == ON.bbQ(41484))
				{
					if (dm6(fi))
					{
						this._isModified = false;
					}
					else
					{
						res = false;
					}
				}
				else if (ext == ON.bbQ(13344))
				{
					if (umU(fi, true, true))
					{
						this._isModified = false;
					}
					else
					{
						res = false;
					}
				}
				else if (ext == ON.bbQ(21046))
				{
					// This extension is never written; the message is recorded and false is
					// returned.
					this._lastSaveException = ON.bbQ(41498);
					res = false;
				}
				else if (ext == ON.bbQ(27556) || ext == ON.bbQ(27532) || ext == ON.bbQ(27544))
				{
					this._lastSaveException = ON.bbQ(41666);
					res = false;
				}
				else
				{
					if (Mm2(fi, true))
					{
						this._isModified = false;
					}
					else
					{
						res = false;
					}
				}
			}
			catch
			{
				res = false;
			}
			return res;
		}

		/// <summary>
		/// Will save the library as XML styled playlist file.
		/// </summary>
		/// <param name="fileInfo">The file to write.</param>
		/// <param name="pfpFormat">Defines if the extended format (true) or the plain XML format (false) is written.</param>
		/// <param name="writeExtras">Passed on to the writing of each entry.</param>
		/// <returns>True if the library was saved, else false.</returns>
		private Boolean Mm2(FileInfo fileInfo, Boolean pfpFormat, Boolean writeExtras = false)
		{
			// SetBusy(true) is always matched by SetBusy(false) at the end, because every
			// exception is caught before it.
			xP.Ga.MainForm.SetBusy(true);

			Boolean res = true;

			try
			{
				// dir always ends with a separator and is handed to KmW for each entry.
				String dir = fileInfo.DirectoryName;
				if (!dir.EndsWith(Path.DirectorySeparatorChar.ToString()))
				{
					dir = dir + Path.DirectorySeparatorChar.ToString();
				}
				// Output goes to a side file first and replaces the target only after the writer
				// is closed, so an exception before that leaves the existing file untouched.
				String textfile = fileInfo.FullName.ToString() + ON.bbQ(41816);

				XmlWriterSettings ss = new XmlWriterSettings();
				ss.Indent = true;
				ss.IndentChars = ON.bbQ(16726);
				ss.NewLineChars = Environment.NewLine;
				ss.CheckCharacters = false;

				using (XmlWriter xw = XmlWriter.Create(textfile, ss))
				{
					xw.WriteStartDocument();
					// The extended format adds one extra prefixed attribute to the root element.
					xw.WriteStartElement(ON.bbQ(41830), ON.bbQ(41850));
					xw.WriteAttributeString(ON.bbQ(16762), ON.bbQ(16780));
					if (pfpFormat)
					{
						xw.WriteAttributeString(ON.bbQ(41896), ON.bbQ(41910), null, ON.bbQ(41918));
					}
					// Header elements are the library name, a fixed value, the current time in
					// round-trip form, and the history limit only when _maxhistory is 0 or more.
					xw.WriteElementString(ON.bbQ(17000), this.Name);
					xw.WriteElementString(ON.bbQ(38768), ON.bbQ(9364));
					xw.WriteElementString(ON.bbQ(41254), System.Xml.XmlConvert.ToString(DateTime.Now, System.Xml.XmlDateTimeSerializationMode.RoundtripKind));
					if (_maxhistory >= 0)
					{
						xw.WriteElementString(ON.bbQ(38234), XmlConvert.ToString(_maxhistory));
					}
					xw.WriteStartElement(ON.bbQ(38284));
					try
					{
						for (Int32 i = 0; i < _tracks.Count; i++)
						{
							try
							{
								// A failing entry records its message and sets res to false, but
								// the loop continues. The file is still finished and swapped in
								// with the remaining entries.
								MediaEntry iitem = _tracks[i];
								KmW(xw, pfpFormat, iitem, dir, writeExtras);
							}
							catch (Exception ei)
							{
								this._lastSaveException = ei.Message;
								res = false;
							}
						}
					}
					catch (Exception ei)
					{
						this._lastSaveException = ei.Message;
						res = false;
					}
					xw.WriteEndElement();
					xw.WriteEndElement();
					xw.WriteEndDocument();
					xw.Flush();
					xw.Close();
				}

				try
				{
					// File.Replace swaps in the new file, keeping the old one under a suffixed
					// name when backups are on. It throws FileNotFoundException when the target
					// doesn't exist yet, which the fallback below handles.
					File.Replace(textfile, fileInfo.FullName, xP.Ga.Config.PLS_CreateBackup ? (fileInfo.FullName + ON.bbQ(41980)) : null);
				}
				catch (FileNotFoundException)
				{
					//In the beginning the file is only present temporarily ...
					if (File.Exists(fileInfo.FullName))
					{
						if (xP.Ga.Config.PLS_CreateBackup)
						{
							File.Copy(fileInfo.FullName, fileInfo.FullName + ON.bbQ(41980), true);
						}
						File.Delete(fileInfo.FullName);
					}
					// The fallback backs up and deletes any existing target before Move, since
					// File.Move fails when the destination exists.
					File.Move(textfile, fileInfo.FullName);
				}
			}
			catch (Exception e)
			{
				// Any other failure records its message, returns false and, when a debug logger
				// exists, queues the path and exception text.
				this._lastSaveException = e.Message;
				res = false;

				try
				{
					if (ProppFrexx_ONAIR.DebugLogger != null)
					{
						ProppFrexx_ONAIR.DebugLogger.Enqueue(string.Format(ON.bbQ(41992), fileInfo.FullName, e.ToString()));
					}
				}
				catch
				{
				}
			}

			xP.Ga.MainForm.SetBusy(false);

			return res;
		}
	}
}
