/*
 * Adds folder tools to the tagger form. A popup lists recently synced folders, and clicking one
 * opens a sync dialog against the current explorer path. A menu click loads a chosen playlist for
 * batch conversion. With modifier keys held, the same click either sorts audio files into
 * per-artist folders or repairs tags across a folder tree. Another handler searches the browser
 * panel for the focused track. Sorting and tag cleaning both list audio files flat through
 * gRemotecore, run each file through FixTID3Tags, and keep a Waiting dialog painted with DoEvents
 * while the UI thread does the work.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Data;
using System.Globalization;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;

using DevExpress.XtraBars;
using DevExpress.XtraBars.Helpers;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Ribbon.ViewInfo;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.Commands;

using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.Utils;
using DevExpress.XtraPrinting;

using ProppFrexx;

using WinFormsWebView2 = Microsoft.Web.WebView2.WinForms;

namespace ProppFrexx
	{
	public partial class ProppFrexx_Tagger : RibbonForm
		{
		/// <summary>
		/// Rebuilds the popup every time it opens. Items from the previous opening are unhooked and
		/// removed from the bar manager before the MRU list is added again, so handlers and bar
		/// items don't pile up across openings. The loop runs backwards because removing a link
		/// shifts the indexes of the ones after it.
		/// </summary>
		void OnBeforeSyncFoldersPopup(object sender, CancelEventArgs e)
			{
			// Löschen der alten Item Links
			for (int i = popupMenu1.ItemLinks.Count - 1; i >= 0; i--)
				{
				BarItemLink link = popupMenu1.ItemLinks[i];
				BarButtonItem bi = link.Item as BarButtonItem;
				if (bi != null)
				bi.ItemClick -= new ItemClickEventHandler(OnSyncFolderItemClick);

				// A link may hold a submenu, and its child items are removed from the manager as
				// well before the submenu is cleared.
				BarSubItem sub = link.Item as BarSubItem;
				if (sub != null)
					{
					for (int j = sub.ItemLinks.Count - 1; j >= 0; j--)
						{
						BarItemLink link2 = sub.ItemLinks[j];
						if (bi != null)
							bi.ItemClick -= new ItemClickEventHandler(OnSyncFolderItemClick);

						link.Manager.Items.Remove(link2.Item);
						}
					sub.ClearLinks();
					}

				link.Manager.Items.Remove(link.Item);
				}
			// clear all direct links
			popupMenu1.ClearLinks();

			// With an empty MRU list the popup is left with no links at all.
			if (gRemotecore.Settings.MRUSyncFolders.Count > 0)
			    {
			    popupMenu1.MenuDrawMode = MenuDrawMode.LargeImagesTextDescription;
			    foreach (String item in gRemotecore.Settings.MRUSyncFolders)
			        {
			        try
			            {
			            // DirectoryInfo supplies the last write time for the description. If the
			            // path makes it throw, the empty catch drops that entry and goes on with
			            // the next one.
			            DirectoryInfo di = new DirectoryInfo(item);
			            
			            BarButtonItem mruItem = new BarButtonItem();
			            mruItem.Caption = item;
			            mruItem.Description = string.Format("Letztes Update: {0}\r\nKlicken Sie um die Bibliothek über dieses Verzeichnis zu aktualisieren. (alt + Mausklick) / (ctrl+Mausklick) um die aktuelle Wiedergabeliste neu anzulegen.", di.LastWriteTime);
			            mruItem.ImageIndex = 98;
			            mruItem.LargeImageIndex = 71;
			            // The folder path is kept in Tag, and OnSyncFolderItemClick reads it back
			            // from there.
			            mruItem.Tag = item;
			            mruItem.ItemClick += new ItemClickEventHandler(OnSyncFolderItemClick);

			            // add to main menu
			            popupMenu1.AddItem(mruItem);
			            }
			        catch
			            {

			            }
			        }
			    }
			}

		void OnSyncFolderItemClick(object sender, ItemClickEventArgs e)

			{
			if (e.Item.Tag is String && CurrentExplorer != null)
				{
				// Both paths get exactly one trailing separator so that StartsWith compares whole
				// folder names. For example, "C:\Music\" is not a prefix of "C:\MusicOld\",
				// whereas "C:\Music" would be a prefix of "C:\MusicOld".
				String workingDir = CurrentExplorer.ExplorerPath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
				String selectedDir = (e.Item.Tag as String).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;

				if (Directory.Exists(workingDir) && Directory.Exists(selectedDir))
					{
					// check if the are working in the same dir
					if (workingDir.StartsWith(selectedDir) || selectedDir.StartsWith(workingDir))
						{
						XtraMessageBox.Show(this, "Quell- und Zielverzeichnis dürfen sich nicht überschneiden.", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						}
					else
						{
						// The dialog gets the raw paths rather than the normalized ones, and it is
						// disposed once it closes.
						using (SyncFolders sf = new SyncFolders(CurrentExplorer.ExplorerPath, e.Item.Tag as String))
							{
							sf.ShowDialog(this);
							}
						}
					}
				else
					{
					XtraMessageBox.Show(this, "Das ausgewählte Verzeichnis existiert nicht mehr an der vorgesehenen Stelle.", "Datenbank aktualisieren", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					}
				}
			}

		/// <summary>
		/// First asks for a playlist file, loads it as a MediaLibrary and opens BatchConversion
		/// only when the load succeeds and yields tracks. The modifier check below runs
		/// independently and reads the keys after that dialog has closed, so the keys must still be
		/// held then. The equality tests need the exact combination.
		/// </summary>
		void OnEmptyClickEvent(object sender, ItemClickEventArgs e)
			{
			if (openPlaylistDialog.ShowDialog() == DialogResult.OK)
				{
				using (MediaLibrary ml = MediaLibrary.Create(openPlaylistDialog.FileName, 0, false, true, false, false))
					{
					ml.NeverUseSyncedPFP = true;
					if (ml.Load(String.Empty))
						{
						if (ml.TrackCount > 0)
							{
							using (BatchConversion bc = new BatchConversion(ml))
								{
								bc.ShowDialog(this);
								}
							}
						}
					}
				}
			#region Menu BatchConvert
			// Sort all audio files of a directory into artist directories
			if (Control.ModifierKeys == (Keys.Shift | Keys.Control | Keys.Alt))
				{
				String _sourcePath = String.Empty;
				String _targetPath = String.Empty;
				// The same browser dialog is reused for both picks. Cancelling either pick leaves
				// its path empty, and the check below then stops the sort.
				using (VistaFolderBrowserDialog folderBrowserDialog = new VistaFolderBrowserDialog())
					{
					folderBrowserDialog.Description = "Bitte wählen Sie das Quell-Verzeichnis aus.";
					folderBrowserDialog.ShowNewFolderButton = false;
					if (DialogResult.OK == folderBrowserDialog.ShowDialog(this))
						_sourcePath = folderBrowserDialog.SelectedPath;

					folderBrowserDialog.Description = "Bitte wählen Sie das Ziel-Verzeichnis aus.";
					folderBrowserDialog.ShowNewFolderButton = true;
					if (DialogResult.OK == folderBrowserDialog.ShowDialog(this))
						_targetPath = folderBrowserDialog.SelectedPath;
					}
				if (!String.IsNullOrEmpty(_sourcePath) && !String.IsNullOrEmpty(_targetPath))
					{
					// Yes selects copy mode, No selects move mode, and Cancel stops before
					// anything is done.
					DialogResult dlg = XtraMessageBox.Show(this, "Möchten Sie alle vorhandenen Ordner im Zielverzeichnis löschen?", "Taggen.... 1 / 2", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
					if (dlg != DialogResult.Cancel)
						{
						Boolean doItByCopy = dlg == DialogResult.Yes;
						// The second answer becomes doItForce. It skips files with an unknown
						// artist and makes the cleanup delete source folders recursively.
						Boolean doItForce = XtraMessageBox.Show(this, "Abhängige Dateien auch löschen?", "Taggen.... 2 / 2", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;

						SortIntoDirectories(_sourcePath, _targetPath, doItByCopy, doItForce);
						return;
						}
					}
				}
			// Fix the tags of all audio files of a directory
			else if (Control.ModifierKeys == (Keys.Control | Keys.Alt))
				{
				String _sourcePath = String.Empty;
				using (VistaFolderBrowserDialog folderBrowserDialog = new VistaFolderBrowserDialog())
					{
					folderBrowserDialog.Description = "Bitte wählen das gesamte Verzeichnis aus, das flach gelegt werden soll.";
					folderBrowserDialog.ShowNewFolderButton = false;
					if (DialogResult.OK == folderBrowserDialog.ShowDialog(this))
						_sourcePath = folderBrowserDialog.SelectedPath;
					}
				if (!String.IsNullOrEmpty(_sourcePath))
					{
					CleaningDirectories(_sourcePath);
					}
				}
			#endregion
			}

		/// <summary>
		/// For each audio file under sourcePath this repairs the tags, reads them into a
		/// MediaEntry, builds a folder name from the artist and a file name from the title, then
		/// copies or moves the file to targetPath\artist\title.ext. Failures are appended to an
		/// .err file in targetPath and counted by message. In move mode, emptied source folders are
		/// removed afterwards.
		/// </summary>
		private void SortIntoDirectories(String sourcePath, String targetPath, Boolean doItByCopy, Boolean doItForce)
			{
			using (Waiting d = new Waiting(null, "Inhalt von Verzeichnissen wird gesucht...verarbeite Datei: 00001"))
				{
				d.Show(this);
				// The work runs on the UI thread, so DoEvents is what lets the Waiting dialog
				// paint.
				System.Windows.Forms.Application.DoEvents();

				Encoding f1251 = Encoding.GetEncoding("windows-1251");
				System.Globalization.TextInfo myti = System.Globalization.CultureInfo.InvariantCulture.TextInfo;
				List<FileInfo> allfiles = gRemotecore.EnumerateFilesByDirectoryFlat(sourcePath, "*", true, gRemotecore.Settings.ExcludeHiddenFiles, MediaEntry._audioExts.Keys);

				// countFiles counts down and is used as the number of files still left for the
				// progress text.
				Int32 countFiles = allfiles.Count;
				d.SetMessageText(String.Format("Erfüllt mit pauschaler Charakteristik...verarbeite Datei: {0}", countFiles));
				System.Windows.Forms.Application.DoEvents();

				Dictionary<String, Int32> errFileTypes = new Dictionary<String, Int32>();
				String errFileTypes_out;
				foreach (FileInfo fileInfo in allfiles)
					{
					countFiles--;

					// Remove broken tags
					try
						{
						// Tags are repaired before MediaEntry reads the file, so the sort uses the
						// cleaned title and performers. A file TagLib can't open is simply sorted
						// with its tags as they are.
						FixTID3Tags(fileInfo.FullName);
						}
					catch { }

					// Start Sorting
					try
						{
						MediaEntry me = new MediaEntry(fileInfo.FullName, PlayerHelper.GetFileNameWithoutExtension(fileInfo.Name), TimeSpan.Zero);
						if (me.IsAudioFile)
							{
							String artist = "!_Unknown-Artist";
							if (!String.IsNullOrWhiteSpace(me.Artist))
								artist = myti.ToTitleCase(me.Artist).Trim();

							// The artist is transliterated, sent through a windows-1251 round trip
							// so characters outside that code page are replaced, and stripped of
							// path-invalid characters. The listed sequences are replaced with '_'
							// and then transliterated again. Example: "björk" becomes "Björk"
							// after title-casing and "Bjoerk" after the replacements.
							artist = f1251.GetString(Encoding.Convert(Encoding.Unicode, f1251, Encoding.Unicode.GetBytes(artist
								.Replace("Ä", "Ae").Replace("Á", "Ae").Replace("ä", "ae").Replace("á", "ae")
								.Replace("Ü", "Ue").Replace("Ú", "Ue").Replace("ü", "ue").Replace("ú", "ue")
								.Replace("Ö", "Oe").Replace("Ù", "Oe").Replace("ö", "oe").Replace("ù", "oe")
								.Replace("ß", "ss"))))
								.Replace('/', '-').Replace('\\', '-').Replace('?', '_').Replace('*', '_').Replace('|', '_').Replace('/', '-').Replace(':', '-').Replace('"', '\'').Replace('<', '(').Replace('>', ')').Trim(new Char[] { '?', ' ', '_', '-' })
								.Replace("Â", "_").Replace("‚", "_").Replace("Ã", "_").Replace("ƒ", "_").Replace("„", "_").Replace("Å", "_").Replace("â€¦", "_").Replace("…", "_").Replace("Æ", "_").Replace("†", "_").Replace("Ç", "_").Replace("‡", "_").Replace("È", "_").Replace("ˆ", "_").Replace("É", "_").Replace("‰", "_").Replace("Ê", "_").Replace("Š", "_").Replace("Ë", "_").Replace("‹", "_").Replace("Ì", "_").Replace("Œ", "_").Replace("Í", "_").Replace("Î", "_").Replace("Ž", "_").Replace("Ï", "_").Replace("Ð", "_").Replace("‘", "_").Replace("Ñ", "_").Replace("’", "_").Replace("Ò", "_").Replace("“", "_").Replace("”", "_").Replace("Ó", "_").Replace("•", "_").Replace("Ô", "_").Replace("–", "_").Replace("Õ", "_").Replace("—", "_").Replace("Ö", "_").Replace("Ø", "_").Replace("˜", "_").Replace("â„¢", "_")
								.Replace("Ä", "Ae").Replace("Á", "Ae").Replace("ä", "ae").Replace("á", "ae")
								.Replace("Ü", "Ue").Replace("Ú", "Ue").Replace("ü", "ue").Replace("ú", "ue")
								.Replace("Ö", "Oe").Replace("Ù", "Oe").Replace("ö", "oe").Replace("ù", "oe")
								.Replace("ß", "ss")
								.Replace("º", "´")
								.Trim();
							// Cuts the name at its first underscore when that underscore is past
							// index 1. "Artist_Remixes" becomes "Artist", while "!_Unknown-Artist"
							// (underscore at 1) stays whole.
							Int32 ph = artist.IndexOf("_");
							if (ph > 1) { artist = artist.Substring(0, ph).Trim(); }

							if (artist.ToLower() == "unknown" || String.IsNullOrWhiteSpace(artist))
								{ artist = "!_Unknown-Artist"; }

							// In force mode, files with no usable artist are skipped and stay
							// where they are in the source.
							if (doItForce && artist == "!_Unknown-Artist")
								{
								continue;
								}
							// The upper-case comparison makes "The Testers" and "the testers" both
							// file under "Testers (The)".
							if (artist.ToUpper().StartsWith("THE "))
								{
								artist = artist.Substring(4).Trim() + " (The)";
								}
							// Kompatibilitätsmodus.
							if (me.TAGs != null && me.TAGs.channelinfo != null)
								{
								if (me.TAGs.bitrate < 127 || me.TAGs.channelinfo.freq < 31000)
									{
									artist = "!_old Compat Player +_" + artist;
									}
								else if (me.TAGs.bitrate < 159 || me.TAGs.channelinfo.freq < 44000)
									{
									artist = "!_old Compat Player _" + artist;
									}
								}

							String targetFullDir = String.Empty;
							// If Combine throws on the generated name, the file falls back to the
							// unknown-artist folder.
							try { targetFullDir = Path.Combine(targetPath, artist); }
							catch { targetFullDir = Path.Combine(targetPath, "!_Unknown-Artist"); }
							if (!Directory.Exists(targetFullDir))
								{
								// Folder creation is retried once after three seconds. A second
								// failure goes to the outer catch and is logged for that file.
								try { Directory.CreateDirectory(targetFullDir); }
								catch
									{
									Thread.Sleep(3000);
									Directory.CreateDirectory(targetFullDir);
									}
								}

							// The file name comes from the title and gets the same path cleanup
							// but no transliteration. If nothing is left, the original name is
							// used.
							String fileName = PlayerHelper.GetFileNameWithoutExtension(fileInfo.Name);
							if (!String.IsNullOrWhiteSpace(me.Title))
								fileName = myti.ToTitleCase(me.Title).Trim();

							fileName = f1251.GetString(Encoding.Convert(Encoding.Unicode, f1251, Encoding.Unicode.GetBytes(fileName)))
								.Replace('/', '-').Replace('\\', '-').Replace('?', '_').Replace('*', '_').Replace('|', '_').Replace('/', '-').Replace(':', '-').Replace('"', '\'').Replace('<', '(').Replace('>', ')').Trim(new Char[] { '?', ' ', '_', '-' });
							if (String.IsNullOrWhiteSpace(fileName))
								{ fileName = PlayerHelper.GetFileNameWithoutExtension(fileInfo.Name); }

							String targetFull = String.Empty;
							try { targetFull = Path.Combine(targetFullDir, (fileName + fileInfo.Extension)); }
							catch { targetFull = Path.Combine(targetFullDir, fileInfo.Name); }

							String sourceDir = fileInfo.DirectoryName;
							// On a name collision the existing target is replaced only when the
							// source file is larger. Otherwise nothing happens, and in move mode
							// the source file stays in place.
							if (File.Exists(targetFull))
								{
								// Kollisionsvermeidung
								FileInfo fileInfo_ = new FileInfo(targetFull);
								if (fileInfo.Length > fileInfo_.Length)
									{
									if (doItByCopy)
										{ fileInfo.CopyTo(targetFull, true); }
									else
										{
										fileInfo_.Delete();
										fileInfo_ = null;
										fileInfo.MoveTo(targetFull);
										}
									}
								}
							else
								{
								if (doItByCopy)
									{ fileInfo.CopyTo(targetFull); }
								else
									{ fileInfo.MoveTo(targetFull); }
								}

							#region ImageFile
							try
								{
								// Album art is copied once per artist folder. The first source
								// folder that has it wins, and copy errors are ignored.
								if (File.Exists(Path.Combine(sourceDir, "albumart_Front.jpg")) && !File.Exists(Path.Combine(targetFullDir, "albumart_Front.jpg")))
									{
									File.Copy(Path.Combine(sourceDir, "albumart_Front.jpg"), Path.Combine(targetFullDir, "albumart_Front.jpg"));
									}
								}
							catch
								{
								}
							#endregion
							}
						else
							{
							// Non-audio files are logged with a fixed reason and all counted under
							// one key.
							File.AppendAllLines(Path.Combine(targetPath, "!_Sorieren_Nicht-AudioFiles.err"), new String[] { fileInfo.FullName, "Grund: Keine Audio Datei.", "" });
							try
								{
								if (errFileTypes.ContainsKey("Keine Audio Datei"))
									{ errFileTypes["Keine Audio Datei"] += 1; }
								else
									{ errFileTypes.Add("Keine Audio Datei", 1); }
								}
							catch
								{ }
							}
						}
					catch(Exception ex)
						{
						// Any other failure is logged with its exception message, and each
						// distinct message gets its own counter.
						File.AppendAllLines(Path.Combine(targetPath, "!_Sorieren_Nicht-AudioFiles.err"), new String[] { fileInfo.FullName, ex.Message, "" });

						try
							{
							if (errFileTypes.ContainsKey(ex.Message))
								{ errFileTypes[ex.Message] += 1; }
							else
								{ errFileTypes.Add(ex.Message, 1); }
							}
						catch
							{ }
						}

					// on 10 update
					if ((countFiles % 10) == 0)
						{
						d.SetMessageText(String.Format("Erfüllt mit pauschaler Charakteristik...verarbeite Datei: {0}", countFiles));
						System.Windows.Forms.Application.DoEvents();
						}
					}

				errFileTypes_out = String.Empty;
				foreach (KeyValuePair<String, Int32> item in errFileTypes)
					{
					errFileTypes_out += String.Format("\r\n, im Format {0}", item.Value, item.Key);
					}

				// The first number shown is errFileTypes.Count, the number of distinct error keys.
				XtraMessageBox.Show(this, String.Format("Es wurden {0} von {1} Ordnern gefunden und je einer jedem Interpreten zugeordnet. Bei den restlichen der Dateien handelt es sich um keine bekannte Audio Datei.\r\n{2}", errFileTypes.Count, allfiles.Count, errFileTypes_out), "Dateien sortieren", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

				// In move mode, every subfolder of sourcePath that no longer yields audio files is
				// deleted. sourcePath itself stays. Without doItForce, deleting a non-empty folder
				// throws and is ignored.
				if (!doItByCopy)
					{
					try
						{
						// Cleanup Directories
						d.SetMessageText("Starting cleanup...");
						System.Windows.Forms.Application.DoEvents();

						foreach (String foundDirName in Directory.EnumerateDirectories(sourcePath, "*", SearchOption.AllDirectories))
							{
							try
								{
								if (gRemotecore.EnumerateFilesByDirectoryFlat(foundDirName, "*", true, gRemotecore.Settings.ExcludeHiddenFiles, MediaEntry._audioExts.Keys).Count > 0)
									continue;

								Directory.Delete(foundDirName, doItForce);
								}
							catch
								{
								}
							}
						return;
						}
					catch
						{
						return;
						}
					}
				}
			}

		/// <summary>
		/// Runs only the tag repair over every audio file under sourcePath, with the same progress
		/// handling as the sort.
		/// </summary>
		private void CleaningDirectories(String sourcePath)
			{
			using (Waiting d = new Waiting(null, "Inhalt von Verzeichnissen wird gesucht...verarbeite Datei: 00001"))
				{
				d.Show(this);
				System.Windows.Forms.Application.DoEvents();

				List<FileInfo> allfiles = gRemotecore.EnumerateFilesByDirectoryFlat(sourcePath, "*", true, gRemotecore.Settings.ExcludeHiddenFiles, MediaEntry._audioExts.Keys);

				Int32 countFiles = allfiles.Count;
				d.SetMessageText(String.Format("Erfüllt mit pauschaler Charakteristik...verarbeite Datei: {0}", countFiles));
				System.Windows.Forms.Application.DoEvents();

				// This static TagLib switch applies to every later TagLib call in the process,
				// including the sort's repairs.
				TagLib.ByteVector.UseBrokenLatin1Behavior = gRemotecore.Settings.UseBrokenLatin1;
				foreach (FileInfo fileInfo in allfiles)
					{
					countFiles--;

					// Remove broken tags
					try
						{
						FixTID3Tags(fileInfo.FullName);
						}
					catch { }

					// on 10 update
					if ((countFiles % 10) == 0)
						{
						d.SetMessageText(String.Format("Erfüllt mit pauschaler Charakteristik...verarbeite Datei: {0}", countFiles));
						System.Windows.Forms.Application.DoEvents();
						}
					}
				}
			}

		/// <summary>
		/// Applies the title and performer rules to one file's tags and writes the file only when
		/// doSaveFile was set. A file without a tag object is left untouched.
		/// </summary>
		private void FixTID3Tags(string fileName)
			{
			using (TagLib.File tagFile = TagLib.File.Create(fileName))
				{
				TagLib.Tag t = tagFile.Tag;
				if (t != null)
					{
					Boolean doSaveFile = false;
					// Drops an ID3v1 tag that exists only in memory, so a Save doesn't add one the
					// file didn't have on disk.
					if ((tagFile.TagTypesOnDisk & TagLib.TagTypes.Id3v1) == 0)
						{
						tagFile.RemoveTags(TagLib.TagTypes.Id3v1);
						}
					String titleValue = t.Title ?? String.Empty;

					// Looks for a trailing parenthesised part: the last '(' after position 0,
					// before the last ')', with that ')' after any ']'.
					Int32 iStart = titleValue.LastIndexOf('(');
					Int32 iStop = titleValue.LastIndexOf(')');
					Int32 iOtherStart = titleValue.LastIndexOf(']');
					if (iStart > 0 && iStart < iStop && iStop > 1 && (iStop > iOtherStart))
						{
						// Example: "Song (Radio Edit)" gives iStart 5 and iStop 16, so reqValue is
						// "Radio Edit". It contains "edit", and the title becomes "Song #Radio
						// Edit$".
						String reqValue = titleValue.Substring(iStart + 1, iStop - iStart - 1);
						
						if(
							!String.IsNullOrEmpty(reqValue) 
							&&
							new[] { "clean", "remix", "cover", "live", "dub", "texture", "bootleg", "bsp", "vip", "mix", "edit", "step mix", "scratch mix", "hardcore mix", "radio mix", "radio cut", "extended mix", "chill mix" }.Any(textValue => reqValue.ToLower().Contains(textValue))
							)
							{
							doSaveFile = true;
							// Remove followed by Insert keeps the length unchanged, so iStop still
							// points at the ')' for the second replacement.
							titleValue = titleValue.Remove(iStart, 1).Insert(iStart, "#");
							titleValue = titleValue.Remove(iStop, 1).Insert(iStop, "$");
							t.Title = titleValue.Replace(" ##", " #").Replace("## ", "# ").Replace("## ", "# ");
							}
						}
					else
						{
						if (String.IsNullOrEmpty(titleValue))
							{
							t.Title = Path.GetFileNameWithoutExtension(fileName).Trim();
							}
						else
							{
							// Drops a two-digit leading number. "07 - Intro" parses 07, and the
							// rest " - Intro" is trimmed to "Intro".
							if (titleValue.Length > 2 && Int32.TryParse(titleValue.Substring(0, 2), NumberStyles.Any, CultureInfo.InvariantCulture, out Int32 yearValue2))
								{
								doSaveFile = true;
								t.Title = titleValue.Substring(2).Trim(new Char[] { ' ', '-', '.', '_' });
								}
							}
						}

					// Check Performers
					if (t.Performers != null)
						{
						// Each performer goes through the same replacement chain as the artist
						// folder name. The array is written back only if at least one name
						// changed.
						String[] perfPBack = new String[t.Performers.Length];
						Boolean doFix = false;
						for (int i = 0; i < t.Performers.Length; i++)
							{
							String item = t.Performers[i];

							String fffff = item.Trim(new Char[] { '?', ' ', '_', '-' })
								.Replace("Â", "_").Replace("‚", "_").Replace("Ã", "_").Replace("ƒ", "_").Replace("„", "_").Replace("Å", "_").Replace("â€¦", "_").Replace("…", "_").Replace("Æ", "_").Replace("†", "_").Replace("Ç", "_").Replace("‡", "_").Replace("È", "_").Replace("ˆ", "_").Replace("É", "_").Replace("‰", "_").Replace("Ê", "_").Replace("Š", "_").Replace("Ë", "_").Replace("‹", "_").Replace("Ì", "_").Replace("Œ", "_").Replace("Í", "_").Replace("Î", "_").Replace("Ž", "_").Replace("Ï", "_").Replace("Ð", "_").Replace("‘", "_").Replace("Ñ", "_").Replace("’", "_").Replace("Ò", "_").Replace("“", "_").Replace("”", "_").Replace("Ó", "_").Replace("•", "_").Replace("Ô", "_").Replace("–", "_").Replace("Õ", "_").Replace("—", "_").Replace("Ö", "_").Replace("Ø", "_").Replace("˜", "_").Replace("â„¢", "_")
								.Replace("Ä", "Ae").Replace("Á", "Ae").Replace("ä", "ae").Replace("á", "ae")
								.Replace("Ü", "Ue").Replace("Ú", "Ue").Replace("ü", "ue").Replace("ú", "ue")
								.Replace("Ö", "Oe").Replace("Ù", "Oe").Replace("ö", "oe").Replace("ù", "oe")
								.Replace("ß", "ss")
								.Replace("º", "´")
								.Trim();

							if (fffff != item)
								{
								perfPBack[i] = fffff;
								doFix = true;
								}
							else
								{
								perfPBack[i] = fffff;
								}
							}
						if (doFix)
							{
							doSaveFile = true;
							t.Performers = perfPBack;
							}
						}

					// save file back to disk
					if (doSaveFile)
						{
						tagFile.Save();
						}
					}
				}
			}

		/// <summary>
		/// Brings the browser panel to the front and searches for the focused playlist node's
		/// MediaEntry. A node whose Tag isn't a MediaEntry passes null.
		/// </summary>
		private void OnExternSearchClick(object sender, ItemClickEventArgs e)
			{
			
			if (CurrentExplorer != null && CurrentExplorer._playList.FocusedNode != null)
				{
				dockManager1.ActivePanel = dBrowser;
				webBrowser.DoSearch(CurrentExplorer._playList.FocusedNode.Tag as MediaEntry);
				}
			}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
			{
			if (disposing && (components != null))
				{
				components.Dispose();
				}
			base.Dispose(disposing);
			}
		}
	}
