/*
 * Adds, copies and moves the files and folders selected in the explorer tree. MenuAdd_Click adds
 * the selection to a library picked from a menu. When the library has a folder that differs from
 * the source, it first copies tracks there, and when moving it deletes the originals afterwards.
 * CopyTrackFiles, CopyPlaylistFiles and CreateUniqueName form the copy pipeline: each file is
 * copied under a free name together with its companion files, and files referenced by its events
 * or its playlist are copied alongside, with the references rewritten to point at the copies.
 * CopyTreeListSelection copies the selection to a folder the user picks, doing the work in the
 * background, and each finished copy is reported back on the UI thread through
 * CopyPatternComplete.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Threading.Tasks;
using System.Runtime.Remoting.Messaging;

using System.Windows.Forms;
using ContextMenuStrip = System.Windows.Forms.ContextMenuStrip;
using HorizontalAlignment = System.Windows.Forms.HorizontalAlignment;
using ErrorEventArgs = System.IO.ErrorEventArgs;


using Un4seen.Bass.AddOn.Mix;
using Un4seen.Bass.AddOn.Fx;

using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList;

using ProppFrexx;


namespace ProppFrexx
{
	public partial class Explorer : DevExpress.XtraEditors.XtraForm, INodeTagMediaEntry
	{
		#region Events ...
		/// <summary>
		/// Adds each selected folder or file to the library named by the menu item's tag. With Ctrl
		/// held, or always for a folder library, files are first copied into the library's
		/// location. DB and remote libraries never copy. Ctrl also turns the operation into a move:
		/// an original is deleted once its copy has a new path. bLibModified collects whether
		/// anything was added, and at the end it enables the library save menu.
		/// </summary>
		private void MenuAdd_Click(object sender, ItemClickEventArgs e)
		{
			bool				bLibModified = false;
			// bShift starts as the Ctrl state. Below it is widened to mean that tracks are copied
			// into the library location.
			bool				bShift = Control.ModifierKeys == Keys.Control;
			MediaLibraryBase	theMediaLibrary = null;

			if(e.Item.Tag is MediaLibraryLink)
			{
				theMediaLibrary = Global.This.GetLibFromMenu((MediaLibraryLink)e.Item.Tag);

				if(theMediaLibrary == null)
					return;

				// bMove keeps the raw Ctrl state, while bShift becomes true for folder libraries
				// even without Ctrl, so folder libraries always receive copies.
				bool bMove = bShift;
				bShift = theMediaLibrary.IsFolderLib || bMove;
				// DB and remote libraries have no target folder, so neither copying nor moving
				// applies to them.
				if(theMediaLibrary is MediaLibraryDB || theMediaLibrary is MediaLibraryRemote)
				{
					bShift = false;
					bMove = false;
				}

				// outPath stays empty when copying is requested for a library that is neither a
				// folder library nor a MediaLibraryFile. CopyTrackFiles then returns at once,
				// track names stay unchanged and nothing is deleted.
				string outPath = string.Empty;
				if(bShift)
				{
					if(theMediaLibrary.IsFolderLib)
					{
						outPath = theMediaLibrary.Filename;
					}
					else
					{
						if(theMediaLibrary is MediaLibraryFile)
							outPath = Path.GetDirectoryName(theMediaLibrary.Filename);
					}
				}
				else
					bMove = false; // only Move with fitting output path ...
				
				foreach(TreeListNode tln in TreeListMultiSelectionExtension.Sort(this.qVO.Selection))
				{
					if(tln[KVN] is DirectoryInfo)
					{
						DirectoryInfo	subFolder = (DirectoryInfo)tln[KVN];
							
						// Each folder needs its own OK. Cancel skips only that folder, and the
						// loop continues with the next item.
						if(XtraMessageBox.Show(this, 
										String.Format(AO.ON.bbQ(230154), subFolder.Name), 
										AO.ON.bbQ(230546), 
										MessageBoxButtons.OKCancel, 
										MessageBoxIcon.Question, 
										MessageBoxDefaultButton.Button1
									)==DialogResult.OK)
						{
							// The test below is true whenever outPath differs from explorerPath,
							// because when the two are equal both StartsWith checks hold. In that
							// case the folder is handed to CopyLongDirectory, and only a folder
							// already at the library path reaches AddFiles here.
							if(bShift)
							{
								// is the Folder inside the Library Folder ?
								if((theMediaLibrary.IsFolderLib 
									&& !outPath.StartsWith(this.explorerPath) 
									&& !this.explorerPath.StartsWith(outPath))
									|| outPath != this.explorerPath)
								{
									// Task.Run keeps the long copy off the UI thread. The continue
									// means this loop does not add the folder to the library.
									Task.Run(delegate()
									{
										this.CopyLongDirectory(theMediaLibrary, outPath, subFolder);
									});
									continue;
								}
							}
							
							// IsModified is set on the library before AddFiles runs; bLibModified
							// later enables the save menu.
							theMediaLibrary.IsModified = true;
							theMediaLibrary.AddFiles(new string[] { subFolder.FullName }, false, true);
							bLibModified = true;
						}
					}
					else if(tln[KVN] is FileInfo)
					{
						FileInfo		trackInfo = (FileInfo)tln[KVN];
						MediaEntry		track = null;
						
						// The node tag caches the MediaEntry. A new entry is stored on the node
						// only for audio files or embedded playlists, so any other file is rebuilt
						// each time it is handled.
						if(tln.Tag == null)
						{
							// ForceTAGReading selects TimeSpan.Zero; otherwise -1 seconds is
							// passed as the length.
							track = new MediaEntry(
										trackInfo.FullName, 
										Path.GetFileNameWithoutExtension(trackInfo.FullName),
										Global.This.Options.ForceTAGReading 
											? TimeSpan.Zero 
											: TimeSpan.FromSeconds(-1)
									);
						
							if(track.IsAudioFile || track.IsEmbeddedPlaylist)
								tln.Tag = track;
						}
						else
							track = tln.Tag as MediaEntry;

						// Only audio files go on from here. An embedded playlist is cached on the
						// node but is not added.
						if(track != null && track.IsAudioFile)
						{
							if(track.TAGs == null)
								track.GetTagInfo(true, 0);
			
							// trackName keeps the original path. CopyTrackFiles rewrites
							// track.Filename, and comparing the two later decides whether the
							// original may be deleted.
							string	trackName = track.Filename;
							int		idxName;

							if(bShift)
							{
								string	srcFilename = Path.GetDirectoryName(trackName);
								string  rootFolder = srcFilename;
								string	outFilename = outPath;

								// Rebuilds the track's folder below the explorer root under
								// outPath. Example: explorerPath C:\Music\Rock gives rootFolder
								// C:\Music; a track in C:\Music\Rock\Album yields the relative
								// part Rock\Album, so outFilename becomes outPath\Rock\Album,
								// which is created. Errors here are swallowed.
								if(!string.IsNullOrEmpty(this.explorerPath))
								{
									// need to cut off lib path !
									rootFolder = Path.GetDirectoryName(this.explorerPath);
									if(srcFilename.StartsWith(rootFolder))
									{
										try
										{
											outFilename = Path.Combine(outPath, srcFilename.Substring(rootFolder.Length).Trim(new char[] { '\\', '/' }));
											Directory.CreateDirectory(outFilename);
										}
										catch
										{
										}
									}
								}

								// is the Files inside the Library Folder ?
								if(((theMediaLibrary.IsFolderLib 
										&& !rootFolder.StartsWith(outPath) 
										&& !outPath.StartsWith(rootFolder)) 
									|| outPath != rootFolder))
								{
									// The surrounding test reduces to outPath differing from
									// rootFolder. The copy runs recursively, which repoints
									// track.Filename at the copy; otherwise trackName is cleared
									// so that nothing is deleted.
									CopyTrackFiles(outFilename, new List<MediaEntry>() { track }, true);
								}
								else
									trackName = string.Empty;
							}

							// Contains returns the existing index or a negative value. Yes
							// replaces the entry in place, No adds a second entry, and Cancel
							// leaves the library untouched; only No sets bLibModified.
							if((idxName = theMediaLibrary.Contains(track)) >= 0)
							{
								DialogResult answer = XtraMessageBox.Show(this, 
															string.Format(AO.ON.bbQ(230612), 
																theMediaLibrary.Name,
																track.Filename
															),
															AO.ON.bbQ(230948), 
															MessageBoxButtons.YesNoCancel, 
															MessageBoxIcon.Question, 
															MessageBoxDefaultButton.Button1
														);
								if(answer == DialogResult.Yes)
								{
									theMediaLibrary.UpdateEntry(idxName, track);
								}
								else if(answer == DialogResult.No)
								{
									// A negative yVV selects the AddEntry call that passes 0 as
									// its second argument.
									if(this.yVV < 0)
										theMediaLibrary.AddEntry(track, 0);
									else
										theMediaLibrary.AddEntry(track);
									bLibModified = true;
								}
							}
							else
							{
								if(this.yVV < 0)
									theMediaLibrary.AddEntry(track, 0);
								else
									theMediaLibrary.AddEntry(track);
								bLibModified = true;
							}

							// Deletion happens only when moving and the track now has a path
							// different from the original. A cleared trackName means no copy was
							// made, and an unchanged Filename means the copy was skipped or
							// failed; either way the source is kept.
							if(bMove && !string.IsNullOrEmpty(trackName) && !trackName.Equals(track.Filename))
							{
								Global.This.FrexxTagger.DoQuickMonitorCheckAndEject(trackName);

								// The original and its suffixed companion files are deleted, then
								// the sibling file with a replaced extension. All deletes share
								// one try, so the first failure silently skips the rest.
								try
								{
									if(!string.IsNullOrEmpty(trackName))
										File.Delete(trackName);

									if(track.HasMetaDataFile)
										File.Delete(trackName + AO.ON.bbQ(13318));
									if(File.Exists(trackName + AO.ON.bbQ(145134)))
										File.Delete(trackName + AO.ON.bbQ(145134));
									if(File.Exists(trackName + AO.ON.bbQ(116606)))
										File.Delete(trackName + AO.ON.bbQ(116606));

									if(File.Exists(trackName + AO.ON.bbQ(230982)))
										File.Delete(trackName + AO.ON.bbQ(230982));

									if(File.Exists(trackName + AO.ON.bbQ(116618)))
										File.Delete(trackName + AO.ON.bbQ(116618));
									if(File.Exists(trackName + AO.ON.bbQ(116632)))
										File.Delete(trackName + AO.ON.bbQ(116632));
									if(File.Exists(trackName + AO.ON.bbQ(116646)))
										File.Delete(trackName + AO.ON.bbQ(116646));

									if(File.Exists(System.IO.Path.ChangeExtension(trackName, AO.ON.bbQ(47768))))
										File.Delete(System.IO.Path.ChangeExtension(trackName, AO.ON.bbQ(47768)));
								}
								catch  
								{
								}
							}
						}
					}
				}

				// IconBox_Click is called once after the whole selection has been processed, and
				// only when moving.
				if(bMove)
					this.IconBox_Click();
			}

			if(bLibModified)
				Global.This.FrexxTagger.MenuLibSave.Enabled = true;
		}

		/// <summary>
		/// Copies each local track into outPath under a free name, along with its companion files.
		/// With bRecursively set, it also copies files referenced by the track's events, rewrites
		/// those events to the copies and sets track.Filename to the new path. Embedded playlists
		/// are rebuilt either way. A failure on one track is swallowed and the loop moves on to the
		/// next.
		/// </summary>
		private void CopyTrackFiles(string outPath, List<MediaEntry> tracks, bool bRecursively)
		{
			if(string.IsNullOrEmpty(outPath) || tracks == null)
				return;

			Global.This.FrexxTagger.SetBusy(true);
			Global.This.FrexxTagger.SetProgressBar(0f);

			// Progress is workDone / workMax; 4 tracks report 0.25, 0.5, 0.75 and 1. URL tracks,
			// empty names and tracks already at the target (the continue) do not advance it.
			float						workMax = tracks.Count;
			float						workDone = 0f;

			foreach(MediaEntry track in tracks)
			{
				if(!track.IsURL && !string.IsNullOrEmpty(track.Filename))
				{
					try
					{
						string	newFilename = Path.Combine(outPath, Path.GetFileName(track.Filename));

						// The source already sits at the target path, so nothing is copied and
						// track.Filename stays as it is.
						if(track.Filename.Equals(newFilename))
							continue;

						// Copying with overwrite goes to a name CreateUniqueName found free, so an
						// existing file is replaced only when every candidate name was taken.
						newFilename = this.CreateUniqueName(newFilename);
						File.Copy(Path.GetFullPath(track.Filename), newFilename, true);

						// Companion files are copied in a nested try. A failure there stops the
						// remaining companions and the event copies, but the main copy stays, and
						// the embedded playlist and Filename steps below still run.
						try
						{
							if(track.HasMetaDataFile)
								File.Copy(Path.GetFullPath(track.Filename + AO.ON.bbQ(13318)), newFilename + AO.ON.bbQ(13318), true);

							if(File.Exists(track.Filename + AO.ON.bbQ(145134)))
								File.Copy(Path.GetFullPath(track.Filename + AO.ON.bbQ(145134)), newFilename + AO.ON.bbQ(145134), true);
							if(File.Exists(track.Filename + AO.ON.bbQ(116606)))
								File.Copy(Path.GetFullPath(track.Filename + AO.ON.bbQ(116606)), newFilename + AO.ON.bbQ(116606), true);

							if(File.Exists(track.Filename + AO.ON.bbQ(145148)))
								File.Copy(Path.GetFullPath(track.Filename + AO.ON.bbQ(145148)), newFilename + AO.ON.bbQ(145148), true);
							if(File.Exists(track.Filename + AO.ON.bbQ(116618)))
								File.Copy(Path.GetFullPath(track.Filename + AO.ON.bbQ(116618)), newFilename + AO.ON.bbQ(116618), true);
							if(File.Exists(track.Filename + AO.ON.bbQ(116632)))
								File.Copy(Path.GetFullPath(track.Filename + AO.ON.bbQ(116632)), newFilename + AO.ON.bbQ(116632), true);
							if(File.Exists(track.Filename + AO.ON.bbQ(116646)))
								File.Copy(Path.GetFullPath(track.Filename + AO.ON.bbQ(116646)), newFilename + AO.ON.bbQ(116646), true);
							// This companion shares the track's base name with a different
							// extension, so ChangeExtension is applied to both the source and the
							// target.
							if(File.Exists(System.IO.Path.ChangeExtension(track.Filename, AO.ON.bbQ(47768))))
								File.Copy(System.IO.Path.ChangeExtension(track.Filename, AO.ON.bbQ(47768)), System.IO.Path.ChangeExtension(newFilename, AO.ON.bbQ(47768)), true);

							// now go through all Events and sub-events ...
							if(bRecursively)
							{
								int		cntEvent = track.GetEventEntryCount();

								if(cntEvent > 0)
								{
									for(int count = 0; count < cntEvent; count++)
									{
										EventEntry	ee = track.GetEventEntry(count);

										// Events at position -1 or Double.MaxValue are passed over
										// and keep their old references.
										if(ee != null && ee.Position != -1 && ee.Position != Double.MaxValue)
										{
											if(ee.EventType == TrackEventType.TrackInsert && ee.Data != null)
											{
												try
												{
													// TrackInsert data is either a MediaEntry or a plain
													// path string; both are copied and rewritten the
													// same way. Any other type yields null and is
													// skipped.
													string	eventFile = string.Empty;
													if(ee.Data is MediaEntry)
														eventFile = ((MediaEntry)ee.Data).Filename;
													else
														eventFile = ee.Data as string;

													if(!string.IsNullOrEmpty(eventFile))
													{
														string	eventNewFile = this.CreateUniqueName(Path.Combine(outPath, Path.GetFileName(eventFile)));
														File.Copy(Path.GetFullPath(eventFile), eventNewFile, true);
														// The reference is rewritten before the companions
														// are copied, so a failure while copying companions
														// still leaves the event pointing at the copy.
														if(ee.Data is MediaEntry)
															((MediaEntry)ee.Data).Filename = eventNewFile;
														else
															ee.Data = eventNewFile;

														if(File.Exists(eventFile + AO.ON.bbQ(13318)))
															File.Copy(Path.GetFullPath(eventFile + AO.ON.bbQ(13318)), eventNewFile + AO.ON.bbQ(13318), true);

														if(File.Exists(eventFile + AO.ON.bbQ(145134)))
															File.Copy(Path.GetFullPath(eventFile + AO.ON.bbQ(145134)), eventNewFile + AO.ON.bbQ(145134), true);
														if(File.Exists(eventFile + AO.ON.bbQ(116606)))
															File.Copy(Path.GetFullPath(eventFile + AO.ON.bbQ(116606)), eventNewFile + AO.ON.bbQ(116606), true);

														if(File.Exists(eventFile + AO.ON.bbQ(145148)))
															File.Copy(Path.GetFullPath(eventFile + AO.ON.bbQ(145148)), eventNewFile + AO.ON.bbQ(145148), true);
														if(File.Exists(eventFile + AO.ON.bbQ(116618)))
															File.Copy(Path.GetFullPath(eventFile + AO.ON.bbQ(116618)), eventNewFile + AO.ON.bbQ(116618), true);
														if(File.Exists(eventFile + AO.ON.bbQ(116632)))
															File.Copy(Path.GetFullPath(eventFile + AO.ON.bbQ(116632)), eventNewFile + AO.ON.bbQ(116632), true);
														if(File.Exists(eventFile + AO.ON.bbQ(116646)))
															File.Copy(Path.GetFullPath(eventFile + AO.ON.bbQ(116646)), eventNewFile + AO.ON.bbQ(116646), true);
														if(File.Exists(System.IO.Path.ChangeExtension(eventFile, AO.ON.bbQ(47768))))
															File.Copy(System.IO.Path.ChangeExtension(eventFile, AO.ON.bbQ(47768)), System.IO.Path.ChangeExtension(eventNewFile, AO.ON.bbQ(47768)), true);
													}
												}
												catch  
												{
												}
											}
											else if(ee.EventType == TrackEventType.SoundBed && ee.Data != null && ee.Data is EventEntrySoundbed)
											{
												try
												{
													// A soundbed event keeps its path in
													// EventEntrySoundbed.Filename, which is rewritten in
													// place.
													EventEntrySoundbed	soundbed = (EventEntrySoundbed)ee.Data;
													string				eventFile = soundbed.Filename;
													string				eventNewFile = this.CreateUniqueName(Path.Combine(outPath, Path.GetFileName(eventFile)));

													File.Copy(Path.GetFullPath(eventFile), eventNewFile, true);
													soundbed.Filename = eventNewFile;

													if(File.Exists(eventFile + AO.ON.bbQ(13318)))
														File.Copy(Path.GetFullPath(eventFile + AO.ON.bbQ(13318)), eventNewFile + AO.ON.bbQ(13318), true);

													if(File.Exists(eventFile + AO.ON.bbQ(145134)))
														File.Copy(Path.GetFullPath(eventFile + AO.ON.bbQ(145134)), eventNewFile + AO.ON.bbQ(145134), true);
													if(File.Exists(eventFile + AO.ON.bbQ(116606)))
														File.Copy(Path.GetFullPath(eventFile + AO.ON.bbQ(116606)), eventNewFile + AO.ON.bbQ(116606), true);

													if(File.Exists(eventFile + AO.ON.bbQ(145148)))
														File.Copy(Path.GetFullPath(eventFile + AO.ON.bbQ(145148)), eventNewFile + AO.ON.bbQ(145148), true);
													if(File.Exists(eventFile + AO.ON.bbQ(116618)))
														File.Copy(Path.GetFullPath(eventFile + AO.ON.bbQ(116618)), eventNewFile + AO.ON.bbQ(116618), true);
													if(File.Exists(eventFile + AO.ON.bbQ(116632)))
														File.Copy(Path.GetFullPath(eventFile + AO.ON.bbQ(116632)), eventNewFile + AO.ON.bbQ(116632), true);
													if(File.Exists(eventFile + AO.ON.bbQ(116646)))
														File.Copy(Path.GetFullPath(eventFile + AO.ON.bbQ(116646)), eventNewFile + AO.ON.bbQ(116646), true);
													if(File.Exists(System.IO.Path.ChangeExtension(eventFile, AO.ON.bbQ(47768))))
														File.Copy(System.IO.Path.ChangeExtension(eventFile, AO.ON.bbQ(47768)), System.IO.Path.ChangeExtension(eventNewFile, AO.ON.bbQ(47768)), true);
												}
												catch  
												{
												}
											}
											else if(ee.EventType == TrackEventType.PlaylistInsert && ee.Data != null && ee.Data is string)
											{
												try
												{
													// The playlist file is first copied as it is.
													// CopyPlaylistFiles then reloads the original,
													// copies its tracks and saves over the copy with the
													// rewritten paths.
													string eventPlaylistFile = (string)ee.Data;
													string eventPlaylistNewFile = this.CreateUniqueName(Path.Combine(outPath, Path.GetFileName(eventPlaylistFile)));

													File.Copy(Path.GetFullPath(eventPlaylistFile), eventPlaylistNewFile, true);
													ee.Data = eventPlaylistNewFile;
													
													// the new Playlist needs to copy its own stuff ...
													this.CopyPlaylistFiles(eventPlaylistFile, eventPlaylistNewFile, outPath);
												}
												catch  
												{
												}
											}
										}
									}
								}
							}
						}
						catch  
						{
						}

						// Runs after the inner try, so it happens even when companions fail.
						// track.Filename is still the original at this point, which
						// CopyPlaylistFiles needs in order to read the source playlist.
						if(track.IsEmbeddedPlaylist)
							this.CopyPlaylistFiles(track.Filename, newFilename, outPath);

						// Only recursive copies repoint the track. MenuAdd_Click passes true, so
						// its later move test sees the new name.
						if(bRecursively)
						{
							track.Filename = newFilename;
						}
					}
					catch
					{
					}

					workDone++;
					Global.This.FrexxTagger.SetProgressBar(workDone / workMax);
				}
			}

			// -1 resets the progress bar once all tracks are done.
			Global.This.FrexxTagger.SetProgressBar(-1f);
			Global.This.FrexxTagger.SetBusy(false);
		}
		
		/// <summary>
		/// Returns path unchanged when no file exists there. Otherwise it builds candidates from
		/// the stem, a counter and the extension through the resource format string until a name is
		/// free. Each stem is taken from the previous candidate, so every attempt builds on the
		/// last one's name. The loop stops at counter 999, and the last candidate is then returned
		/// even if it exists.
		/// </summary>
		private string CreateUniqueName(string path)
		{
			for(int uniqueCheck = 1;(System.IO.File.Exists(path) && uniqueCheck < 999);uniqueCheck++)
			{
				path = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(path),
									string.Format(System.Globalization.CultureInfo.InvariantCulture, 
										AO.ON.bbQ(230994),
										System.IO.Path.GetFileNameWithoutExtension(path),
										uniqueCheck,
										System.IO.Path.GetExtension(path)
									)
								);
			}

			return path;
		}

		/// <summary>
		/// Loads origPlaylist as a media library and copies each local track into outPath under a
		/// free name, with its companions and event files; nested playlists are handled
		/// recursively. It then repoints the tracks and saves the result as newPlaylist. If Load
		/// fails nothing is saved, and newPlaylist keeps the unmodified copy made by the caller.
		/// All copies land directly in outPath.
		/// </summary>
		private void CopyPlaylistFiles(string origPlaylist, string newPlaylist, string outPath)
		{
			using(MediaLibrary Lib = MediaLibrary.Create(origPlaylist, 0, false, true, false, false))
			{
				Lib.NeverUseSyncedPFP = true;
				if(Lib.Load(string.Empty, null))
				{
					foreach(MediaEntry track in Lib.Tracks)
					{
						if(!track.IsURL && !string.IsNullOrEmpty(track.Filename))
						{
							try
							{
								// There is no same-path check here, unlike CopyTrackFiles, so a
								// track already in outPath is copied again under a new name.
								string	newFilename = this.CreateUniqueName(Path.Combine(outPath, Path.GetFileName(track.Filename)));
								File.Copy(Path.GetFullPath(track.Filename), newFilename, true);

								try
								{
									if(track.HasMetaDataFile)
										File.Copy(Path.GetFullPath(track.Filename + AO.ON.bbQ(13318)), newFilename + AO.ON.bbQ(13318), true);

									if(File.Exists(track.Filename + AO.ON.bbQ(145134)))
										File.Copy(Path.GetFullPath(track.Filename + AO.ON.bbQ(145134)), newFilename + AO.ON.bbQ(145134), true);
									if(File.Exists(track.Filename + AO.ON.bbQ(116606)))
										File.Copy(Path.GetFullPath(track.Filename + AO.ON.bbQ(116606)), newFilename + AO.ON.bbQ(116606), true);

									if(File.Exists(track.Filename + AO.ON.bbQ(145148)))
										File.Copy(Path.GetFullPath(track.Filename + AO.ON.bbQ(145148)), newFilename + AO.ON.bbQ(145148), true);
									if(File.Exists(track.Filename + AO.ON.bbQ(116618)))
										File.Copy(Path.GetFullPath(track.Filename + AO.ON.bbQ(116618)), newFilename + AO.ON.bbQ(116618), true);
									if(File.Exists(track.Filename + AO.ON.bbQ(116632)))
										File.Copy(Path.GetFullPath(track.Filename + AO.ON.bbQ(116632)), newFilename + AO.ON.bbQ(116632), true);
									if(File.Exists(track.Filename + AO.ON.bbQ(116646)))
										File.Copy(Path.GetFullPath(track.Filename + AO.ON.bbQ(116646)), newFilename + AO.ON.bbQ(116646), true);
									if(File.Exists(System.IO.Path.ChangeExtension(track.Filename, AO.ON.bbQ(47768))))
										File.Copy(System.IO.Path.ChangeExtension(track.Filename, AO.ON.bbQ(47768)), System.IO.Path.ChangeExtension(newFilename, AO.ON.bbQ(47768)), true);

									// now go through all Events and sub-events ...
									int		cntEvent = track.GetEventEntryCount();

									// Events are always processed here, as if bRecursively were
									// true.
									if(cntEvent > 0)
									{
										for(int count = 0; count < cntEvent; count++)
										{
											EventEntry	ee = track.GetEventEntry(count);

											if(ee != null && ee.Position != -1 && ee.Position != Double.MaxValue)
											{
												if(ee.EventType == TrackEventType.TrackInsert && ee.Data != null)
												{
													try
													{
														string	eventFile = string.Empty;
														if(ee.Data is MediaEntry)
															eventFile = ((MediaEntry)ee.Data).Filename;
														else
															eventFile = ee.Data as string;

														if(!string.IsNullOrEmpty(eventFile))
														{
															string	eventNewFile = this.CreateUniqueName(Path.Combine(outPath, Path.GetFileName(eventFile)));
															File.Copy(Path.GetFullPath(eventFile), eventNewFile, true);
															if(ee.Data is MediaEntry)
																((MediaEntry)ee.Data).Filename = eventNewFile;
															else
																ee.Data = eventNewFile;

															if(File.Exists(eventFile + AO.ON.bbQ(13318)))
																File.Copy(Path.GetFullPath(eventFile + AO.ON.bbQ(13318)), eventNewFile + AO.ON.bbQ(13318), true);

															if(File.Exists(eventFile + AO.ON.bbQ(145134)))
																File.Copy(Path.GetFullPath(eventFile + AO.ON.bbQ(145134)), eventNewFile + AO.ON.bbQ(145134), true);
															if(File.Exists(eventFile + AO.ON.bbQ(116606)))
																File.Copy(Path.GetFullPath(eventFile + AO.ON.bbQ(116606)), eventNewFile + AO.ON.bbQ(116606), true);

															if(File.Exists(eventFile + AO.ON.bbQ(145148)))
																File.Copy(Path.GetFullPath(eventFile + AO.ON.bbQ(145148)), eventNewFile + AO.ON.bbQ(145148), true);
															if(File.Exists(eventFile + AO.ON.bbQ(116618)))
																File.Copy(Path.GetFullPath(eventFile + AO.ON.bbQ(116618)), eventNewFile + AO.ON.bbQ(116618), true);
															if(File.Exists(eventFile + AO.ON.bbQ(116632)))
																File.Copy(Path.GetFullPath(eventFile + AO.ON.bbQ(116632)), eventNewFile + AO.ON.bbQ(116632), true);
															if(File.Exists(eventFile + AO.ON.bbQ(116646)))
																File.Copy(Path.GetFullPath(eventFile + AO.ON.bbQ(116646)), eventNewFile + AO.ON.bbQ(116646), true);
															if(File.Exists(System.IO.Path.ChangeExtension(eventFile, AO.ON.bbQ(47768))))
																File.Copy(System.IO.Path.ChangeExtension(eventFile, AO.ON.bbQ(47768)), System.IO.Path.ChangeExtension(eventNewFile, AO.ON.bbQ(47768)), true);
														}
													}
													catch  
													{
													}
												}
												else if(ee.EventType == TrackEventType.SoundBed && ee.Data != null && ee.Data is EventEntrySoundbed)
												{
													try
													{
														EventEntrySoundbed	soundbed = (EventEntrySoundbed)ee.Data;
														string				eventFile = soundbed.Filename;
														string				eventNewFile = this.CreateUniqueName(Path.Combine(outPath, Path.GetFileName(eventFile)));

														File.Copy(Path.GetFullPath(eventFile), eventNewFile, true);
														soundbed.Filename = eventNewFile;

														if(File.Exists(eventFile + AO.ON.bbQ(13318)))
															File.Copy(Path.GetFullPath(eventFile + AO.ON.bbQ(13318)), eventNewFile + AO.ON.bbQ(13318), true);

														if(File.Exists(eventFile + AO.ON.bbQ(145134)))
															File.Copy(Path.GetFullPath(eventFile + AO.ON.bbQ(145134)), eventNewFile + AO.ON.bbQ(145134), true);
														if(File.Exists(eventFile + AO.ON.bbQ(116606)))
															File.Copy(Path.GetFullPath(eventFile + AO.ON.bbQ(116606)), eventNewFile + AO.ON.bbQ(116606), true);

														if(File.Exists(eventFile + AO.ON.bbQ(145148)))
															File.Copy(Path.GetFullPath(eventFile + AO.ON.bbQ(145148)), eventNewFile + AO.ON.bbQ(145148), true);
														if(File.Exists(eventFile + AO.ON.bbQ(116618)))
															File.Copy(Path.GetFullPath(eventFile + AO.ON.bbQ(116618)), eventNewFile + AO.ON.bbQ(116618), true);
														if(File.Exists(eventFile + AO.ON.bbQ(116632)))
															File.Copy(Path.GetFullPath(eventFile + AO.ON.bbQ(116632)), eventNewFile + AO.ON.bbQ(116632), true);
														if(File.Exists(eventFile + AO.ON.bbQ(116646)))
															File.Copy(Path.GetFullPath(eventFile + AO.ON.bbQ(116646)), eventNewFile + AO.ON.bbQ(116646), true);
														if(File.Exists(System.IO.Path.ChangeExtension(eventFile, AO.ON.bbQ(47768))))
															File.Copy(System.IO.Path.ChangeExtension(eventFile, AO.ON.bbQ(47768)), System.IO.Path.ChangeExtension(eventNewFile, AO.ON.bbQ(47768)), true);
													}
													catch  
													{
													}
												}
												else if(ee.EventType == TrackEventType.PlaylistInsert && ee.Data != null && ee.Data is string)
												{
													try
													{
														string eventPlaylistFile = (string)ee.Data;
														string eventPlaylistNewFile = this.CreateUniqueName(Path.Combine(outPath, Path.GetFileName(eventPlaylistFile)));

														File.Copy(Path.GetFullPath(eventPlaylistFile), eventPlaylistNewFile, true);
														ee.Data = eventPlaylistNewFile;

														// the new Playlist needs to copy its own stuff ...
														this.CopyPlaylistFiles(eventPlaylistFile, eventPlaylistNewFile, outPath);
													}
													catch  
													{
													}
												}
											}
										}
									}
								}
								catch  
								{
								}

								// Nested embedded playlists recurse using the track's original
								// name, before Filename is repointed.
								if(track.IsEmbeddedPlaylist)
									this.CopyPlaylistFiles(track.Filename, newFilename, outPath);

								// Reached only when the main copy succeeded; an earlier throw
								// leaves the entry pointing at the source.
								track.Filename = newFilename;
							}
							catch
							{
							}
						}
					}

					// Saved even if some tracks failed; those tracks keep their original paths in
					// the new playlist.
					Lib.SaveAs(newPlaylist);
				}
			}
		}

		private void CopyAll(object sender, ItemClickEventArgs e)
		{
			this.CopyTreeListSelection();
		}
		
		/// <summary>
		/// Copies the selection into a folder chosen in the shared folder browser, folders through
		/// CopyDirectory and files on Task.Run. Both start background work, so SetBusy(false) runs
		/// once everything is dispatched, not when the copies finish. An exception, such as
		/// CopyDirectory refusing to copy onto itself, ends the loop and is shown in a message box.
		/// </summary>
		private void CopyTreeListSelection()
		{
			if(this.qVO.Selection == null || this.qVO.Selection.Count == 0)
				return;

			Global.This.FrexxTagger.folderBrowserDialog.Description = AO.ON.bbQ(231018);

			if(DialogResult.OK == Global.This.FrexxTagger.folderBrowserDialog.ShowDialog(this))
			{
				Global.This.FrexxTagger.SetBusy(true);
				string	outPath = Global.This.FrexxTagger.folderBrowserDialog.SelectedPath;

				try
				{
					foreach(TreeListNode tln in TreeListMultiSelectionExtension.Sort(this.qVO.Selection))
					{
						if(tln[KVN] is DirectoryInfo)
						{
							DirectoryInfo	selFolder = (DirectoryInfo)tln[KVN];
						
							this.CopyDirectory(selFolder, new DirectoryInfo(Path.Combine(outPath, selFolder.Name)), true);
						}
						else if(tln[KVN] is FileInfo)
						{
							FileInfo		selFile = (FileInfo)tln[KVN];
							// Files go directly into outPath under their own name, and File.Copy
							// in MakeCopy overwrites an existing file of that name.
							string			outFile = Path.Combine(outPath, selFile.Name);

							// selFile and outFile are declared inside the loop, so each task
							// captures its own pair.
							Task.Run(delegate()
							{
								this.MakeCopy(selFile.FullName, outFile);
							});
						}
					}
				}
				catch(Exception ex)
				{
					XtraMessageBox.Show(this, ex.Message, AO.ON.bbQ(231122));
				}

				Global.This.FrexxTagger.SetBusy(false);
			}
		}

		/// <summary>
		/// Copies the file with overwrite, then copies two companions without overwrite, so an
		/// existing companion at the target throws. Any exception is swallowed, and
		/// CopyPatternComplete is then not queued; on success it is queued to the UI thread through
		/// BeginInvoke.
		/// </summary>
		private void MakeCopy(string tempFile, string outFile)
		{
			try
			{
				File.Copy(tempFile, outFile, true);

				if(File.Exists(tempFile + AO.ON.bbQ(13318)))
					File.Copy(tempFile + AO.ON.bbQ(13318), outFile + AO.ON.bbQ(13318));
				if(File.Exists(tempFile + AO.ON.bbQ(145134)))
					File.Copy(tempFile + AO.ON.bbQ(145134), outFile + AO.ON.bbQ(145134));

				this.BeginInvoke(new MethodInvoker(CopyPatternComplete));
			}
			catch
			{
			}
		}

		/// <summary>
		/// Rejects a copy of a folder onto itself. It then runs CopyDirectoryHelper.Run on a
		/// thread-pool thread through the delegate's BeginInvoke and returns at once, and
		/// CopyDirectoryComplete later receives target as the async state.
		/// </summary>
		private void CopyDirectory(DirectoryInfo source, DirectoryInfo target, bool bRecursively)
		{
			if(source.FullName.Equals(target.FullName))
				throw new Exception(AO.ON.bbQ(231156));

			// start it async ...
			CopyDirectoryHelper		copyWorker = new CopyDirectoryHelper(source, target, bRecursively);
			MethodInvoker			runCopyWorker = new MethodInvoker(copyWorker.Run);
			
			runCopyWorker.BeginInvoke(new AsyncCallback(CopyDirectoryComplete), target);
			Global.This.FrexxTagger.SetStatusText(string.Format(AO.ON.bbQ(231256), target));
		}

		/// <summary>
		/// Runs on the worker thread when the copy ends. EndInvoke rethrows any exception from Run,
		/// so the status text and CopyPatternComplete are reached only on success. The cast through
		/// AsyncResult recovers the delegate that was started.
		/// </summary>
		private void CopyDirectoryComplete(IAsyncResult ar)
		{
			try
			{
				((MethodInvoker)((AsyncResult)ar).AsyncDelegate).EndInvoke(ar);
				Global.This.FrexxTagger.SetStatusText(string.Format(AO.ON.bbQ(231320), ar.AsyncState));
				// The wait handle is closed once EndInvoke has collected the result.
				ar.AsyncWaitHandle.Close();

				this.BeginInvoke(new MethodInvoker(CopyPatternComplete));
			}
			catch(Exception ex2)
			{
				XtraMessageBox.Show(this, ex2.Message, AO.ON.bbQ(231122));
			}
		}
		#endregion Events ...
	}
}
