/*
 * Shows a folder tree and, for the focused file, its tag details and cover art. It also lets the
 * user replace or remove that cover art and send tracks to the monitor or the tag editor. Each
 * tree node keeps a FileInfo or DirectoryInfo in the folder column, and a MediaEntry is built on
 * first use and cached in the node's Tag. New cover art is first put into AlbumArt, and then
 * WritePicture stores it in the file's tag or as JPEG files beside the file. The target path is
 * read back from FLLabel's text, so UpdateNodeInfo must have filled the panel before any write or
 * delete.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

using System.Threading.Tasks;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

using TagLib;
using Un4seen.Bass.AddOn.Tags;
using Un4seen.Bass;

namespace ProppFrexx
{
	public partial class Explorer : DevExpress.XtraEditors.XtraForm, INodeTagMediaEntry
	{
		/// <summary>
		/// Read only in DoSelectPlaylist: when true, the info panel for the focused node is rebuilt
		/// after the tag editor closes with OK.
		/// </summary>
		private bool updateFiles = false;
		internal TreeList treeListFolders;
		/// <summary>
		/// The cell value in this column is a FileInfo for files or a DirectoryInfo for folders;
		/// every lookup below checks the type before using it.
		/// </summary>
		private TreeListColumn treeListColumnFolders;
		private BarButtonItem miSelectPlaylist;
		private BarButtonItem miPasteFromClipboard;
		/// <summary>
		/// Chosen in WritePicture and the delete handler when neither miMP3 nor miDirImage is
		/// checked: the image file is named after the album label's text.
		/// </summary>
		private BarCheckItem miWritePicTag;
		/// <summary>
		/// Takes priority over miWritePicTag: the image file takes the audio file's name with a
		/// .jpg extension, and folder.jpg is left alone.
		/// </summary>
		private BarCheckItem miDirImage;
		private BarButtonItem miQuickMonitor;
		/// <summary>
		/// When checked, cover art is written into or removed from the file's own tag through
		/// TagLib instead of JPEG files.
		/// </summary>
		private BarCheckItem miMP3;
		/// <summary>
		/// Its text is the full path of the displayed entry and is used as the file to write to or
		/// delete beside; empty text makes both operations do nothing.
		/// </summary>
		private DevExpress.XtraEditors.LabelControl FLLabel;
		private PictureEdit AlbumArt;
		private DevExpress.XtraEditors.LabelControl Genre;
		private DevExpress.XtraEditors.LabelControl ChannelBitrate;
		private DevExpress.XtraEditors.LabelControl Time;
		private DevExpress.XtraEditors.LabelControl BPM;
		private DevExpress.XtraEditors.LabelControl Year;
		private DevExpress.XtraEditors.LabelControl Album;
		private DevExpress.XtraEditors.LabelControl Artist;
		private BarButtonItem miCopyToClipboard;

		/// <summary>
		/// Fills the info labels for a node; folder nodes return early and leave the previous
		/// file's details on screen.
		/// </summary>
		private void UpdateNodeInfo(TreeListNode node)
		{
			FileInfo file = node[this.treeListColumnFolders] as FileInfo;
			if (file == null)
				return;

			MediaEntry entry = null;
			// A new entry is cached in Tag only if it is audio or an embedded playlist, so other
			// files get a fresh MediaEntry on each call; the duration argument is zero when
			// ForceTAGReading is set and minus one second otherwise.
			if (node.Tag == null)
			{
				entry = new MediaEntry(file.FullName, Path.GetFileNameWithoutExtension(file.FullName), AppContext.Current.Settings.ForceTAGReading ? TimeSpan.Zero : TimeSpan.FromSeconds(-1));
				if ((entry.IsAudioFile)||(entry.IsEmbeddedPlaylist))
					node.Tag = entry;
			}
			else
				entry = node.Tag as MediaEntry;

			if (entry != null)
			{
				if ((entry.IsAudioFile) || (entry.IsEmbeddedPlaylist))
				{
					// Cached tags are used when present, otherwise ReadTagInfo(true) reads them; a
					// null result selects the fallback branch for tooltips and bitrate below.
					TAG_INFO tag_info = entry.TAGs;
					if (tag_info == null)
						tag_info = entry.ReadTagInfo(true);

					this.Artist.Text = entry.Trackname;
					this.Artist.ToolTip = this.Artist.Text;

					this.Album.Text = entry.Album;
					if (!String.IsNullOrEmpty(entry.Album))
					{
						// The album artist is appended after " - " only when tags were read and it
						// is non-empty; WritePicture later uses this whole text as a file name.
						this.Album.Text += (tag_info != null ? (String.IsNullOrEmpty(tag_info.albumartist) ? String.Empty : " - " + tag_info.albumartist + ")") : String.Empty);
					}
					this.Album.ToolTip = Album.Text;

					// release year
					this.Year.Text = entry.Year;

					// genre including mood
					this.Genre.Text = entry.Genre;
					// Mood, Grouping (prefixed "^"), Rating ("#") and ISRC ("{") are gathered only
					// when a genre exists. For example, Mood "calm" and Rating "4" give " ( calm;
					// #4", which is wrapped again in " ( " and ")" and appended to the genre.
					if (!String.IsNullOrEmpty(entry.Genre))
					{
						String moods = String.Empty;
						if (!String.IsNullOrEmpty(entry.Mood))
						{
							moods += String.IsNullOrEmpty(moods) ? " ( " + entry.Mood : "; " + entry.Mood;
						}
						if (!String.IsNullOrEmpty(entry.Grouping))
						{
							moods += String.IsNullOrEmpty(moods) ? " ^" + entry.Grouping : "; ^" + entry.Grouping;
						}
						if (!String.IsNullOrEmpty(entry.Rating))
						{
							moods += String.IsNullOrEmpty(moods) ? " #" + entry.Rating : "; #" + entry.Rating;
						}
						if (!String.IsNullOrEmpty(entry.ISRC))
						{
							moods += String.IsNullOrEmpty(moods) ? " {" + entry.ISRC : "}{" + entry.ISRC;
						}

						if (!String.IsNullOrEmpty(moods))
						{
							this.Genre.Text += " ( " + moods + ")";
						}
					}

					this.FLLabel.Text = entry.Filename;
					this.FLLabel.ToolTip = this.FLLabel.Text;

					// time
					this.Time.Text = entry.DurationAsString;

					// BPM
					if (entry.BPM >= 1)
					{
						// BPM values below 1 show "-/-" in the else branch instead of a number.
						this.BPM.Text = entry.BPM.ToString("### ##0.0");
					}
					else
					{
						this.BPM.Text = "-/-";
					}

					// ID3 info etc.
					if (tag_info != null)
					{
						StringBuilder sb = new StringBuilder();
						if (!String.IsNullOrEmpty(tag_info.composer))
						{
							sb.Append("composer: " + tag_info.composer);
							sb.Append(Environment.NewLine);
						}

						if (!String.IsNullOrEmpty(tag_info.publisher))
						{
							sb.Append("publisher: " + tag_info.publisher);
							sb.Append(Environment.NewLine);
						}

						if (!String.IsNullOrEmpty(tag_info.copyright))
						{
							sb.Append("copyright: " + tag_info.copyright);
							sb.Append(Environment.NewLine);
						}

						if (!String.IsNullOrEmpty(tag_info.encodedby))
						{
							sb.Append("enc. by: " + tag_info.encodedby);
							sb.Append(Environment.NewLine);
						}

						this.Year.ToolTip = sb.ToString();

						this.Genre.ToolTip = tag_info.comment;

						// channel and bitrate
						if (tag_info.bitrate > 0)
                            this.ChannelBitrate.Text = String.Format("{0} kbps", tag_info.bitrate);
						else
							this.ChannelBitrate.Text = tag_info.channelinfo.ToString();

						this.ChannelBitrate.ToolTip = tag_info.channelinfo.ToString();
					}
					else
					{
						// Without tag info, the tooltips repeat the label text and the bitrate
						// field is cleared.
						this.Genre.ToolTip = this.Genre.Text;
						this.Year.ToolTip = this.Year.Text;
						this.ChannelBitrate.Text = String.Empty;
						this.ChannelBitrate.ToolTip = String.Empty;
						this.AlbumArt.Image = null;
					}

					// The try only covers starting the task; an exception thrown inside
					// ReadPicture on the thread pool is not caught here.
					try
					{
						// always clear the image if the displayed file has been changed
						this.AlbumArt.Image = null;
						// The picture is read on a background thread so the UI stays responsive;
						// clearing the image first keeps the previous file's art from showing
						// while it loads.
						Task.Run(() => this.ReadPicture());
					}
					catch
					{ 

					}
					// Returning here skips the generic branch below, which is only for entries
					// that are neither audio nor embedded playlists.
					return;
				}
			}

			// Reached for non-audio entries; when Filename is empty, the entry type name is shown
			// instead, and time, BPM and art are cleared.
			if (entry != null)
			{
				this.Artist.Text = entry.Trackname;
				this.Artist.ToolTip = this.Artist.Text;

				this.Album.Text = entry.Album;
				this.Album.ToolTip = this.Album.Text;

				this.FLLabel.Text = String.IsNullOrEmpty(entry.Filename) ? entry.EntryType.ToString() : entry.Filename;
				this.FLLabel.ToolTip = this.FLLabel.Text;

				this.Year.Text = entry.Year;
				this.Year.ToolTip = this.Year.Text;

				this.Genre.Text = entry.Genre;
				this.Genre.ToolTip = this.Genre.Text;

				this.ChannelBitrate.Text = String.Empty;
				this.ChannelBitrate.ToolTip = String.Empty;

				this.Time.Text = String.Empty;
				this.BPM.Text = String.Empty;
				this.AlbumArt.Image = null;
			}
			else
			{
				// entry can only be null when Tag held an object that is not a MediaEntry, because
				// a freshly built entry is never null; every field is cleared.
				this.Artist.Text = String.Empty;
				this.Artist.ToolTip = this.Artist.Text;

				this.Album.Text = String.Empty;
				this.Album.ToolTip = this.Album.Text;

				this.FLLabel.Text = String.Empty;
				this.FLLabel.ToolTip = this.FLLabel.Text;

				this.Year.Text = String.Empty;
				this.Year.ToolTip = String.Empty;

				this.Genre.Text = String.Empty;
				this.Genre.ToolTip = String.Empty;

				this.ChannelBitrate.Text = String.Empty;
				this.ChannelBitrate.ToolTip = String.Empty;

				this.Time.Text = String.Empty;
				this.BPM.Text = String.Empty;
				this.AlbumArt.Image = null;
			}
		}

		private void popupMenuAlbumArt_Popup(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// copy image to clipboard is only possible, if there's an image loaded in the picture box
			this.miCopyToClipboard.Enabled = this.AlbumArt.Image != null;

			// paste image from clipboard is only possible, if there's an image or text there
			if (Clipboard.ContainsImage() || Clipboard.ContainsText())
				this.miPasteFromClipboard.Enabled = true;
			else
				this.miPasteFromClipboard.Enabled = false;
		}

		private void miCopyToClipboard_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (this.AlbumArt.Image != null)
			{
				Clipboard.SetImage(this.AlbumArt.Image);
			}
		}

		/// <summary>
		/// A clipboard image wins over text; text is taken as an image file path. On failure the
		/// exception is swallowed, so the image may already have been set without being written.
		/// </summary>
		private void miPasteFromClipboard_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (Clipboard.ContainsImage())
			{
				try
				{
					this.AlbumArt.Image = Clipboard.GetImage() as Image;
					this.WritePicture();
				}
				catch
				{

				}
			}
			else if (Clipboard.ContainsText())
			{
				try
				{
					this.AlbumArt.Image = TagPicture.LoadImageFromFile(Clipboard.GetText());
					this.WritePicture();
				}
				catch
				{

				}
			}
		}

		/// <summary>
		/// Only one image can be picked; after it is loaded into the picture box, WritePicture asks
		/// where and how to store it.
		/// </summary>
		private void miSelectAlbumArt_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.DefaultExt = ".jpg";
				dlg.Filter = "Images (*.bmp;*.gif;*.jpg;*.png)|*.bmp;*.gif;*.jpg;*.png";
				dlg.AddExtension = true;
				dlg.DereferenceLinks = true;
				dlg.Multiselect = false;
				dlg.SupportMultiDottedExtensions = true;
				dlg.Title = "Select an Image";
				if (DialogResult.OK == dlg.ShowDialog(this))
				{
					try
					{
						this.AlbumArt.Image = TagPicture.LoadImageFromFile(dlg.FileName);
						this.WritePicture();
					}
					catch
					{

					}
				}
			}
		}

		/// <summary>
		/// Removes cover art from the displayed file; with miMP3 every tag picture is cleared
		/// without asking, otherwise the user confirms first and the sidecar JPEG files are
		/// deleted.
		/// </summary>
		private void miDeleteAlbumArt_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (String.IsNullOrEmpty(this.FLLabel.Text))
				return;

			this.AlbumArt.Image = null;

			try
			{
				if (this.miMP3.Checked)
				{
					// Called with the file path before TagLib opens and saves the same file.
					AppContext.Current.Monitor.DoQuickMonitorCheckAndEject(this.FLLabel.Text);

					using (TagLib.File file = TagLib.File.Create(this.FLLabel.Text))
					{
						file.Tag.Pictures = null;
						// if the tag can't be set, TagLib throws an exception
						file.Save();
					}
				}
				else
				{
					string filename = "FrontAlbumJpeg";
					if (this.miDirImage.Checked)
						filename = "DirImageJpeg";
					else if (this.miWritePicTag.Checked)
						filename = "PicTagJpeg";

					if (DialogResult.OK == XtraMessageBox.Show(this, String.Format("Do you want to delete the FrontAlbum \"{0}\"?", filename), "Delete Album Art", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1))
					{
						// The path is chosen the same way as in WritePicture, except that the
						// album-named path is built here even when the album label is empty.
						string pathname = Path.Combine(Path.GetDirectoryName(this.FLLabel.Text), "FrontAlbumJpeg.jpg");

						if (this.miDirImage.Checked)
							pathname = Path.ChangeExtension(this.FLLabel.Text, ".jpg");
						else  if (this.miWritePicTag.Checked)
							pathname = Path.Combine(Path.GetDirectoryName(this.FLLabel.Text), this.Album.Text.Replace('?', '_').Replace('*', '_').Replace('|', '_').Replace('\\', '-').Replace('/', '-').Replace(':', '-').Replace('"', '\'').Replace('<', '(').Replace('>', ')') + ".jpg");

						if (System.IO.File.Exists(pathname))
							System.IO.File.Delete(pathname);

						// Except in the file-named mode, folder.jpg in the same folder is also
						// deleted, matching WritePicture, which also writes it in those modes.
						if (!this.miDirImage.Checked)
						{
							// delete a folder image in any case...
							pathname = Path.Combine(Path.GetDirectoryName(this.FLLabel.Text), "folder.jpg");

							if (System.IO.File.Exists(pathname))
								System.IO.File.Delete(pathname);
						}
					}
				}
			}
			catch
			{ }
		}

		/// <summary>
		/// Stores the current AlbumArt image for the displayed file: into the tag as the first
		/// picture when miMP3 is checked, otherwise as JPEG files after a confirmation. All
		/// failures are swallowed, so a failed write shows no message.
		/// </summary>
		private void WritePicture()
		{
			if (this.AlbumArt.Image == null)
				return;

			if (String.IsNullOrEmpty(this.FLLabel.Text))
				return;

			if (this.miMP3.Checked)
			{
				AppContext.Current.Monitor.DoQuickMonitorCheckAndEject(this.FLLabel.Text);

				try
				{
					using (TagLib.File file = TagLib.File.Create(this.FLLabel.Text))
					{
						TagLib.IPicture[] pictures = file.Tag.Pictures;

						// When the file has no pictures, a one-slot array is made; otherwise only
						// the first picture is replaced and any others are kept.
						if ((pictures == null) || (pictures.Length == 0))
							pictures = new TagLib.Picture[1];

						TagLib.Picture pic = TagLib.Picture.FromImage(this.AlbumArt.Image);
						pic.Type = TagLib.PictureType.FrontCover;
						pic.Description = "Album Art";
						pictures[0] = pic;

						file.Tag.Pictures = pictures;

						// if the tag can't be set, TagLib throws an exception
						file.Save();
					}
				}
				catch
				{
				}
			}
			else
			{
				try 
				{
					string pathname = Path.Combine(Path.GetDirectoryName(this.FLLabel.Text), "FrontAlbumJpeg.jpg");
					if (this.miDirImage.Checked)
						pathname = Path.ChangeExtension(this.FLLabel.Text, ".jpg");
					else if (this.miWritePicTag.Checked && !String.IsNullOrEmpty(this.Album.Text))
						pathname = Path.Combine(Path.GetDirectoryName(this.FLLabel.Text), this.Album.Text.Replace('?', '_').Replace('*', '_').Replace('|', '_').Replace('\\', '-').Replace('/', '-').Replace(':', '-').Replace('"', '\'').Replace('<', '(').Replace('>', ')') + ".jpg");

					string filename = "FrontAlbumJpeg";
					if (this.miDirImage.Checked)
						filename = "DirImageJpeg";
					else if (this.miWritePicTag.Checked)
						filename = "PicTagJpeg";

					// The prompt shows both the mode label and the actual file name that will be
					// written.
					if (DialogResult.OK == XtraMessageBox.Show(this, String.Format("Do you want to save the AlbumArt as {0}.jpg\r\n{1}", filename, Path.GetFileName(pathname)), "Write Album Art", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1))
					{
						TagPicture.SaveImageToFile(this.AlbumArt.Image, pathname, ImageFormat.Jpeg);

						// In every mode except the file-named one, a folder.jpg copy is also
						// written beside the file.
						if (!this.miDirImage.Checked)
						{
							// always save a folder.jpg so other programs can read the cover too
							pathname = Path.Combine(Path.GetDirectoryName(this.FLLabel.Text), "folder.jpg");

							TagPicture.SaveImageToFile(this.AlbumArt.Image, pathname, ImageFormat.Jpeg);
						}
					}
				}
				catch
				{ }
			}
		}

		private void miUpdateTAG_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			this.WritePicture();
		}

		/// <summary>
		/// Toggling a storage option writes the current image again right away, using the newly
		/// chosen mode.
		/// </summary>
		private void toggleClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			this.WritePicture();
		}

		private void miWriteAlbumArt_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			this.WritePicture();
		}

		private void miSaveAlbumArt_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			this.WritePicture();
		}

		/// <summary>
		/// Copy is offered for dropped files, text, bitmaps and the application's own drag format;
		/// other data leaves the effect at its default, so the drop is refused.
		/// </summary>
		private void AlbumArt_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop) ||
				e.Data.GetDataPresent(DataFormats.UnicodeText) ||
				e.Data.GetDataPresent(DataFormats.Dib) ||
				e.Data.GetDataPresent(DataDragSource.FormatId))
			{
				e.Effect = DragDropEffects.Copy;
			}
		}

		/// <summary>
		/// Formats are checked in a fixed order: bitmap, then files, then the application's drag
		/// format, then text. A drop that carries several formats is handled by the first one that
		/// matches.
		/// </summary>
		private void AlbumArt_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.Dib))
			{
				try
				{
					// The bitmap is asked for with auto-conversion on, so DIB data can come back
					// as a Bitmap.
					Bitmap image  = (Bitmap)e.Data.GetData(DataFormats.Bitmap, true);
					if (image != null)
					{
						this.AlbumArt.Image = image;
						this.WritePicture();
					}
				}
				catch
				{ }
			}
			else if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				// Only the first dropped file is loaded; any others are ignored.
				string[] filenames = e.Data.GetData(DataFormats.FileDrop, true) as string[];
				if ((filenames != null) && (filenames.Length > 0))
				{ 
					try
					{
						this.AlbumArt.Image = TagPicture.LoadImageFromFile(filenames[0]);
						this.WritePicture();
					}
					catch
					{ }
				}
			}
			else if (e.Data.GetDataPresent(DataDragSource.FormatId))
			{
				try
				{
					// Track-image loading and text-based loading run on the thread pool and get
					// the drag event args passed to them.
					System.Threading.Tasks.Task.Run(() => this.LoadTrackImage(e));
				}
				catch
				{ }
			}
			else if (e.Data.GetDataPresent(DataFormats.UnicodeText))
			{
				try
				{
					System.Threading.Tasks.Task.Run(() => this.LoadImageInto(e));
				}
				catch
				{ }
			}
		}

		/// <summary>
		/// Opens the image in a viewer whose position depends on the image height, capped at 450.
		/// For example, with a 100-pixel-high box and a 600-pixel image, the y offset is 100 - 450
		/// - 2 = -352, so the viewer opens above the box.
		/// </summary>
		private void ArtistImage_Click(object sender, EventArgs e)
		{
			if (this.AlbumArt.Image != null)
			{
				Point pt = this.AlbumArt.PointToScreen(this.AlbumArt.Location);

				pt.Offset(-2, this.AlbumArt.Height - (this.AlbumArt.Image.Height > 450 ? 450 : this.AlbumArt.Image.Height) - 2);

				using (ImageView dlg = new ImageView(pt, this.AlbumArt.Image))
				{
					dlg.ShowDialog(this);
				}
			}
		}

		public void SaveAll()
		{
			this.RescanFolder(false);
		}

		/// <summary>
		/// When enabling, filtering is allowed before the filter string is set; when disabling, the
		/// string is cleared before filtering is switched off. The date is formatted with the
		/// invariant culture so the filter literal does not depend on the user's locale.
		/// </summary>
		public void UpdateFilter(bool enabled, DateTime lessDate)
		{
			if (enabled)
			{
				this.treeListFolders.OptionsCustomization.AllowFilter = enabled;
				this.treeListFolders.ActiveFilterString = String.Format(CultureInfo.InvariantCulture, "IsNull([Modified],0)>#{0:yyyy-MM-dd HH:mm:ss}#", lessDate);
			}
			else
			{
				this.treeListFolders.ActiveFilterString = String.Empty;
				this.treeListFolders.OptionsCustomization.AllowFilter = enabled;
			}
		}

		/// <summary>
		/// Reloads the focused node's parent, or the focused node itself when it is expanded. A
		/// root-level node has no parent, so the whole tree is rebuilt.
		/// </summary>
		public void RefreshFolder()
		{
			if (this.treeListFolders.FocusedNode != null)
			{
			    TreeListNode parentNode = this.treeListFolders.FocusedNode.ParentNode;
                if(this.treeListFolders.FocusedNode.Expanded)
                    parentNode = this.treeListFolders.FocusedNode;
				if (parentNode == null)
				{
					// when refreshing the root, we can simply reload the root
					this.InitExplorer();
				}
				else
				{
                    // Focus moves to the reloaded folder before its children are rebuilt, so it
                    // stays on a node that still exists.
                    this.treeListFolders.FocusedNode = parentNode;
                    if (parentNode[this.treeListColumnFolders] is DirectoryInfo)
						this.InitDirectory(parentNode, (DirectoryInfo)parentNode[this.treeListColumnFolders]);
					
					this.treeListFolders.MakeNodeVisible(parentNode);						
				}
			}
			else
				this.InitExplorer();
		}

		/// <summary>
		/// With a null parent the whole tree is rebuilt; a non-folder parent is only scrolled into
		/// view.
		/// </summary>
		public void RefreshFolder(TreeListNode parent)
		{
			if (parent != null)
			{
				if (parent[this.treeListColumnFolders] is DirectoryInfo)
					this.InitDirectory(parent, (DirectoryInfo)parent[this.treeListColumnFolders]);

				this.treeListFolders.MakeNodeVisible(parent);
			}
			else
				this.InitExplorer();
		}

		/// <summary>
		/// Looks for a path without regard to case, starting from startNode's children when it is a
		/// folder, otherwise from the root nodes. It goes down through folders whose path plus a
		/// separator is a prefix of the target, and only into folders that already have child
		/// nodes. If the target itself is not loaded, the deepest loaded ancestor is returned; null
		/// means no match at this level.
		/// </summary>
		public TreeListNode FindNodeByPath(TreeListNode startNode, string path)
		{
			TreeListNode searchNode = null;

			TreeListNodes nodes = this.treeListFolders.Nodes;
			if ((startNode != null) && (startNode[this.treeListColumnFolders] is DirectoryInfo))
				nodes = startNode.Nodes;

			foreach (TreeListNode node in nodes)
			{
				if (node[this.treeListColumnFolders] is DirectoryInfo)
				{
					DirectoryInfo subfolder = (DirectoryInfo)node[this.treeListColumnFolders];
					if (subfolder.FullName.ToLower() == path.ToLower())
					{
						searchNode = node;
						break;
					}
					else if (path.ToLower().StartsWith(subfolder.FullName.ToLower().TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar))
					{
						searchNode = node;
						if ((searchNode[this.treeListColumnFolders] is DirectoryInfo) && (searchNode.HasChildren))
						{
							TreeListNode found = FindNodeByPath(searchNode, path);

							if (found != null)
								searchNode = found;
						}

						break;
					}
				}
				else if ((node[this.treeListColumnFolders] is FileInfo) && (((FileInfo)node[this.treeListColumnFolders]).FullName.ToLower() == path.ToLower()))
				{
					searchNode = node;
					break;
				}
			}

			return searchNode;
		}

		private void miRescan_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			this.RefreshFolder();
		}

		private void miReset_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			this.InitExplorer();
		}

		/// <summary>
		/// Ctrl opens the quick monitor and Shift opens the tag editor for the selection. The key
		/// check is exact, so Ctrl+Shift or no modifier falls through to DoPFL from the start. Only
		/// nodes that already hold a MediaEntry respond.
		/// </summary>
		private void treeListFolders_DoubleClick(object sender, EventArgs e)
		{
			if (this.treeListFolders.FocusedNode == null)
				return;

			if (!(this.treeListFolders.FocusedNode.Tag is MediaEntry))
				return;

			if (Control.ModifierKeys == Keys.Control)
			{
				this.miQuickMonitor.PerformClick();
				return;
			}

			if (Control.ModifierKeys == Keys.Shift)
			{
				this.miSelectPlaylist.PerformClick();
				return;
			}

			this.DoPFL(true);
		}

		private void miPlayPause_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			this.DoPFL(true);
		}

		/// <summary>
		/// DismissPFL runs first in every case. Unlike DoQuickMonitor, this does not build a
		/// missing MediaEntry, so a node never shown in the info panel returns false.
		/// </summary>
		public bool DoPFL(bool fromStart)
		{
			DismissPFL();

			if ((this.treeListFolders.FocusedNode != null) && (this.treeListFolders.FocusedNode.Tag is MediaEntry))
			{
                MediaEntry entry = this.treeListFolders.FocusedNode.Tag as MediaEntry;
				if (entry.IsAudioFile)
				{
                    return AppContext.Current.Monitor.DoPFL(fromStart, entry, null, this.treeListFolders.FocusedNode);
				}
			}
			return false;
		}

		public bool DoPFL(bool fromStart, MediaEntry entry, TreeListNode node)
		{
			// The && means the monitor is only called for audio entries; entry must not be null.
			return ((entry.IsAudioFile) && (AppContext.Current.Monitor.DoPFL(fromStart, entry, null, node)));
		}

		private void miQuickMonitor_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			this.DoQuickMonitor();
		}

		/// <summary>
		/// Builds and caches the entry the same way as UpdateNodeInfo, and hands over audio files
		/// only.
		/// </summary>
		private void DoQuickMonitor()
		{
			if ((this.treeListFolders.FocusedNode != null) && (this.treeListFolders.FocusedNode[this.treeListColumnFolders] is FileInfo))
			{
				FileInfo file = (FileInfo)this.treeListFolders.FocusedNode[this.treeListColumnFolders];
				MediaEntry entry = null;
				if (this.treeListFolders.FocusedNode.Tag == null)
				{
					entry = new MediaEntry(file.FullName, Path.GetFileNameWithoutExtension(file.FullName), AppContext.Current.Settings.ForceTAGReading ? TimeSpan.Zero : TimeSpan.FromSeconds(-1));
					if ((entry.IsAudioFile) || (entry.IsEmbeddedPlaylist))
						this.treeListFolders.FocusedNode.Tag = entry;
				}
				else
					entry = this.treeListFolders.FocusedNode.Tag as MediaEntry;

				if ((entry != null) && (entry.IsAudioFile))
				{
					AppContext.Current.Monitor.DoQuickMonitor(entry, true);
				}
			}
		}

		private void miSelectPlaylist_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			this.DoSelectPlaylist();
		}

		/// <summary>
		/// Asks first when more than 20 nodes are selected. Sort() puts the nodes in tree order,
		/// folders are skipped, and only audio entries reach the editor.
		/// </summary>
		private void DoSelectPlaylist()
		{
			DismissPFL();

			if ((this.treeListFolders.Selection != null) && (this.treeListFolders.Selection.Count > 0))
			{
				DialogResult result = DialogResult.OK;
				if (this.treeListFolders.Selection.Count > 20)
				{
					result = XtraMessageBox.Show(this, "Do you really want to add more than 20 items\r\nto the current playlist?", "Confirm", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				}
				if (result == DialogResult.OK)
				{
					List<MediaEntry> list = new List<MediaEntry>();
					foreach (TreeListNode node in this.treeListFolders.Selection.Sort())
					{
						FileInfo file = node[this.treeListColumnFolders] as FileInfo;
						if (file != null)
						{
							MediaEntry entry = null;
							if (node.Tag == null)
							{
								entry = new MediaEntry(file.FullName, Path.GetFileNameWithoutExtension(file.FullName), AppContext.Current.Settings.ForceTAGReading ? TimeSpan.Zero : TimeSpan.FromSeconds(-1));
								if ((entry.IsAudioFile) || (entry.IsEmbeddedPlaylist))
									node.Tag = entry;
							}
							else
								entry = node.Tag as MediaEntry;

							if ((entry != null) && (entry.IsAudioFile))
							{
								list.Add(entry);
							}
						}
					}
					if (list.Count > 0)
					{
						DoSelectPlaylist(list);
					}
				}
			}
		}

		/// <summary>
		/// One entry opens the single-entry editor and several open the multi-entry editor. After
		/// OK, every selected file node is refreshed through UpdatePlaylistTAGs inside one
		/// unbound-load batch, so the tree redraws once.
		/// </summary>
		private void DoSelectPlaylist(List<MediaEntry> entries)
		{
			if (entries != null)
			{
				if (entries.Count > 1)
				{
					using (TAGEditor tage = new TAGEditor(entries))
					{
						if (DialogResult.OK == tage.ShowDialog(this))
						{
							this.treeListFolders.BeginUnboundLoad();

							foreach (TreeListNode node in this.treeListFolders.Selection)
							{
								if (node[this.treeListColumnFolders] is FileInfo)
									UpdatePlaylistTAGs(node);
							}

							this.treeListFolders.EndUnboundLoad();

							if (this.updateFiles)
							{
								this.UpdateNodeInfo(this.treeListFolders.FocusedNode);
							}
						}
					}
				}
				else if (entries.Count > 0)
				{
					using (TAGEditor tage = new TAGEditor(entries[0]))
					{
						if (DialogResult.OK == tage.ShowDialog(this))
						{
							this.treeListFolders.BeginUnboundLoad();
							foreach (TreeListNode node in this.treeListFolders.Selection)
							{
								if (node[this.treeListColumnFolders] is FileInfo)
									UpdatePlaylistTAGs(node);
							}
							this.treeListFolders.EndUnboundLoad();

							if (this.updateFiles)
							{
								this.UpdateNodeInfo(this.treeListFolders.FocusedNode);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Shows a text report for the focused audio file or embedded playlist; other nodes do
		/// nothing.
		/// </summary>
		private void RescanInfo_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (this.treeListFolders.FocusedNode == null)
				return;

			FileInfo file = this.treeListFolders.FocusedNode[this.treeListColumnFolders] as FileInfo;
			if (file == null)
				return;

			MediaEntry entry = null;
			if (this.treeListFolders.FocusedNode.Tag == null)
			{
				entry = new MediaEntry(file.FullName, Path.GetFileNameWithoutExtension(file.FullName), AppContext.Current.Settings.ForceTAGReading ? TimeSpan.Zero : TimeSpan.FromSeconds(-1));
				if ((entry.IsAudioFile) || (entry.IsEmbeddedPlaylist))
					this.treeListFolders.FocusedNode.Tag = entry;
			}
			else
				entry = this.treeListFolders.FocusedNode.Tag as MediaEntry;

			if (entry != null)
			{
				if ((entry.IsAudioFile) || (entry.IsEmbeddedPlaylist))
				{
					StringBuilder sbMessage = new StringBuilder();
					sbMessage.AppendLine(entry.ToStringInfo());

					// additionally retrieve the playlist information for embedded playlists
					if (entry.IsEmbeddedPlaylist)
					{
						// For embedded playlists, the tracks are loaded from the file and listed
						// one per line as number, duration, track name and file name, separated by
						// tabs and numbered from 1.
						this.Cursor = Cursors.WaitCursor;
						using (MediaLibrary lib = MediaLibrary.Create(entry.Filename))
						{
							lib.NeverUseSyncedPFP = true;
							if (lib.Load(String.Empty))
							{
								int i = 1;
								foreach (MediaEntry track in lib.Tracks)
								{
									sbMessage.AppendFormat("{0}\t{1}\t{2}\t{3}\r\n", i, PlayerHelper.Duration2String(track.EffectiveDuration), track.Trackname, track.Filename);
									i++;
								}
							}
						}
						this.Cursor = Cursors.Default;
					}

					using (Info dlg = new Info())
					{
						dlg.Size = new System.Drawing.Size(520, 320);
						dlg.Text = "Playlist information";
						dlg.memoEditMessage.Text = sbMessage.ToString();
						dlg.ShowDialog(this);
					}
				}
			}
		}
	}
}
