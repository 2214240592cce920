/*
 * Handles the keyboard, mouse and selection events of the qVO tree, and reads, shows, saves and
 * removes tag data for its file nodes. Shortcuts and clicks go to the Lh8 popup, to quick-monitor
 * calls on MainForm, or to PerformClick on bar items. The mouse down, move and up handlers share
 * dragRectangle and currentNode to start a file drag once the pointer leaves a small box around
 * the press point. The tag routines follow one pattern: they take the FileInfo from column KVN,
 * create a MediaEntry in node.Tag when none exists, read missing TAGs, and copy the values into
 * the node's cells through UpdatePlaylistTAGs, which moves that work to the UI thread. Save and
 * remove runs on the thread pool, and MainForm's busy state and progress bar bracket the loop.
 */
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Un4seen.Bass.AddOn.Tags;

namespace ProppFrexx
{
	public partial class Explorer : DevExpress.XtraEditors.XtraForm, INodeTagMediaEntry
	{
		/// <summary>
		/// Each branch tests all three modifiers, so Ctrl+R and Ctrl+Shift+R reach different items
		/// and Alt+C differs from Ctrl+Alt+C. The else-if chain means the first match wins. Setting
		/// Handled stops the tree from also acting on a key this method has used.
		/// </summary>
		private void TreeList_KeyDown(object sender, KeyEventArgs e)
		{
			// check if the Menu key was pressed without another key being pressed before it:
			if(e.KeyCode == Keys.Apps)
			{
				if(e.Shift == false && e.Control == false && e.Alt == false)
				{
					// The Menu key has no mouse position, so the popup position is worked out from
					// qVO instead.
					this.Lh8.ShowPopup(TreeListHelper.CalcPopupMenuPosition(this.qVO));
					e.Handled = true;
				}
			}
			else if(e.KeyCode == Keys.Left && e.Shift == false && e.Control == false && e.Alt == false)
			{
				// Left and Right are only consumed when the monitor can seek; otherwise Handled
				// stays false and the tree keeps its own arrow-key behaviour.
				if(xP.Ga.MainForm.QuickMonitorCanSeek() == true)
				{
					xP.Ga.MainForm.DoQuickMonitorFastRwd();
					e.Handled = true;
				}
			}
			else if(e.KeyCode == Keys.Right && e.Shift == false && e.Control == false && e.Alt == false)
			{
				if(xP.Ga.MainForm.QuickMonitorCanSeek() == true)
				{
					xP.Ga.MainForm.DoQuickMonitorFastFwd();
					e.Handled = true;
				}
			}
			else if(e.KeyCode == Keys.Space && e.Shift == false && e.Control == false && e.Alt == false)
			{
				this.yFQ();
				e.Handled = true;
			}
			else if((e.KeyCode == Keys.Insert && e.Shift == false && e.Control == true && e.Alt == false) ||
					(e.KeyCode == Keys.C && e.Shift == false && e.Control == true && e.Alt == false))
			{
				// Ctrl+Insert and Ctrl+C share this branch; the argument is true only for
				// Ctrl+Insert, so Pnc gets the two shortcuts apart.
				this.Pnc((e.KeyCode == Keys.Insert && e.Shift == false && e.Control == true && e.Alt == false));
				e.Handled = true;
			}
			else if(e.KeyCode == Keys.D3 && e.Shift == false && e.Control == false && e.Alt == true)
			{
				this.fFL();
				e.Handled = true;
			}
			else if(e.KeyCode == Keys.D2 && e.Shift == false && e.Control == false && e.Alt == true)
			{
				// PerformClick runs the same handler as clicking the bar item, so shortcut and
				// menu cannot drift apart.
				this.OhK.PerformClick();
				e.Handled = true;
			}
			else if(e.KeyCode == Keys.Delete && e.Shift == true && e.Control == true && e.Alt == false)
			{
				this.jhm.PerformClick();
				e.Handled = true;
			}
			else if(e.KeyCode == Keys.R && e.Shift == false && e.Control == true && e.Alt == false)
			{
				this.Sh2.PerformClick();
				e.Handled = true;
			}
			else if(e.KeyCode == Keys.R && e.Shift == true && e.Control == true && e.Alt == false)
			{
				this.bhW.PerformClick();
				e.Handled = true;
			}
			else if(e.KeyCode == Keys.Return && e.Shift == true && e.Control == false && e.Alt == false)
			{
				this.xh7.PerformClick();
				e.Handled = true;
			}
			else if(e.KeyCode == Keys.C && e.Shift == false && e.Control == false && e.Alt == true)
			{
				this.UhA.PerformClick();
				e.Handled = true;
			}
			else if(e.KeyCode == Keys.C && e.Shift == false && e.Control == true && e.Alt == true)
			{
				this.mhI.PerformClick();
				e.Handled = true;
			}
			else if(e.KeyCode == Keys.Add && e.Shift == false && e.Control == false && e.Alt == false)
			{
				this.GhT.PerformClick();
				e.Handled = true;
			}
			else if(e.KeyCode == Keys.Insert && e.Shift == false && e.Control == false && e.Alt == false)
			{
				this.MpT.PerformClick();
				e.Handled = true;
			}
			else if(e.KeyCode == Keys.X && e.Shift == false && e.Control == false && e.Alt == true)
			{
				this.Qp1.PerformClick();
				e.Handled = true;
			}
			else if(e.KeyCode == Keys.X && e.Shift == false && e.Control == true && e.Alt == false)
			{
				this.Cp9.PerformClick();
				e.Handled = true;
			}
		}

		/// <summary>
		/// ExpandAll on a node opens that node and every descendant, so each selected subtree is
		/// opened completely.
		/// </summary>
		private void ExpandSelected_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			for(int i = 0; i < qVO.Selection.Count; i++)
			{
				qVO.Selection[i].ExpandAll();
			}
		}

		private void ExpandAll_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			qVO.ExpandAll();
		}

		private void CollapseSelected_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			for(int i = 0; i < qVO.Selection.Count; i++)
			{
				qVO.Selection[i].CollapseAll();
			}
		}

		private void CollapseAll_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			qVO.CollapseAll();
		}

		/// <summary>
		/// Sorting is cleared only when a column header is Ctrl+clicked while exactly one column is
		/// sorted; any other header click keeps the tree's normal handling.
		/// </summary>
		private void TreeList_HeaderMouseClick(object sender, MouseEventArgs e)
		{
			// get the hit info into this point
			TreeListHitInfo hi = qVO.CalcHitInfo(new Point(e.X, e.Y));
			// check what we've got
			if(hi.HitInfoType == HitInfoType.Column &&
				hi.Column != null &&
				qVO.SortedColumnCount == 1 &&
				Control.ModifierKeys == Keys.Control)
			{
				qVO.ClearSorting();

			}
		}

		/// <summary>
		/// Every selected node adds to the count, folders included, but only audio MediaEntry tags
		/// add playtime. Two tracks of 3:00 and 4:30 plus one folder give 3 items and 7:30. An
		/// empty selection reports 0 and a zero duration.
		/// </summary>
		private void TreeList_SelectionChanged(object sender, EventArgs e)
		{
			int noOfFiles = 0;
			TimeSpan totalDuration = TimeSpan.Zero;

			if(qVO.Selection != null)
			{
				MediaEntry me = null;
				qVO.BeginUnboundLoad();  // since the selection has changed programmatically, we need to manually run unbound events

				foreach(TreeListNode n in qVO.Selection)
				{
					noOfFiles++;
					me = (n.Tag as MediaEntry);
					if(me != null &&
						me.IsAudioFile)
						totalDuration += me.EffectivePlaytime;
				}
				// Closes the unbound-load block opened before the loop; the two calls must stay
				// paired.
				qVO.EndUnboundLoad();
			}
			xP.Ga.MainForm.SetStatusText(string.Format(AO.ON.bbQ(232168), noOfFiles, PlayerHelper.Duration2String(totalDuration)));
		}

		private void TreeList_MouseDown(object sender, MouseEventArgs e)
		{
			// get the hit info into this point
			TreeListHitInfo hi = qVO.CalcHitInfo(new Point(e.X, e.Y));
			// check what we've got
			if((hi.HitInfoType == HitInfoType.Cell ||
				hi.HitInfoType == HitInfoType.RowIndent) &&
				hi.Node != null)
			{
				// only files can be dragged, so set the drag rect for them
				if(hi.Node[KVN] is FileInfo)
				{
					// calc the drag size and set the drag rect
					Size dragSize = SystemInformation.DragSize;
					// The box is centred on the press point and sized by the system drag size. A
					// 4x4 drag size at (100,50) gives a box from (98,48) to (102,52), and the drag
					// starts only once the pointer leaves it.
					this.dragRectangle = new Rectangle(new Point(e.X - dragSize.Width / 2, e.Y - dragSize.Height / 2), dragSize);
					this.currentNode = hi.Node;
					return;
				}
				return;
			}

			// A press outside any cell or row indent clears the armed drag, so a later move cannot
			// start one.
			this.dragRectangle = Rectangle.Empty;
			this.currentNode = null;
		}

		/// <summary>
		/// A drag starts only while the left button is held, a file node is armed, and the pointer
		/// has left the box; any move without the left button clears the state.
		/// </summary>
		private void TreeList_MouseMove(object sender, MouseEventArgs e)
		{
			// check whether we have a node captured, the Drag-Rect
			if(this.currentNode != null &&
				e.Button == MouseButtons.Left)
			{
				if(this.dragRectangle != Rectangle.Empty && 
					!this.dragRectangle.Contains(e.X, e.Y))
				{
					// activatePaths is false here, so dragging only builds the path list and adds
					// nothing to the track board.
					DataObject dataObject = this.CreateDragDataObject(this.currentNode, false);
					if(dataObject != null)
					{
						// DoDragDrop does not return until the drop ends; the target decides
						// between copy, move and link.
						this.qVO.DoDragDrop(dataObject, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link);
					}
				}
			}
			else
			{
				this.dragRectangle = Rectangle.Empty;
				this.currentNode = null;
			}
		}

		private void TreeList_MouseUp(object sender, MouseEventArgs e)
		{
			// Clears the drag state first, so a release always ends any armed drag, whatever
			// button was used.
			this.dragRectangle = Rectangle.Empty;
			this.currentNode = null;

			if(xP.Ga.MainForm.QuickMonitorHasCDTrack() == true)
				xP.Ga.MainForm.DoQuickMonitorStop(true);

			// get the hit info into this point
			TreeListHitInfo hi = this.qVO.CalcHitInfo(new Point(e.X, e.Y));

			// check what button was pressed
			if(e.Button == MouseButtons.Right &&
				Control.ModifierKeys != Keys.Shift &&
				hi.HitInfoType != HitInfoType.Column)
			{
				// Only Shift pressed alone blocks the popup; Shift with other modifiers still
				// opens it, as does a right click anywhere except a column header.
				this.Lh8.ShowPopup(Control.MousePosition);
			}
		}

		/// <summary>
		/// Returns null for a null node or one no longer in a tree. With more than one node
		/// selected, every selected node is added in sorted order; otherwise only focusedNode is
		/// added. Nodes holding neither a DirectoryInfo nor a FileInfo add no path, so a single
		/// such node yields a DataObject without file-drop data. With activatePaths true, each node
		/// whose tag is a MediaEntry is also added to the track board.
		/// </summary>
		private DataObject CreateDragDataObject(TreeListNode focusedNode, bool activatePaths)
		{
			// before we do a DragDrop, we get all the selected nodes and add their full names to the dataobj
			if(focusedNode == null || focusedNode.TreeList == null) return null;
			DataObject data = null;
			if(focusedNode.TreeList.Selection != null &&
				focusedNode.TreeList.Selection.Count > 1)
			{
				data = new DataObject();
				List<string> nodeList = new List<string>(focusedNode.TreeList.Selection.Count);
				foreach(TreeListNode node in focusedNode.TreeList.Selection.Sort())
				{
					if(node[KVN] is DirectoryInfo)
					{
						DirectoryInfo dir = node[KVN] as DirectoryInfo;
						nodeList.Add(dir.FullName);

					}
					else if(node[KVN] is FileInfo)
					{
						FileInfo fi = node[KVN] as FileInfo;
						nodeList.Add(fi.FullName);
					}

					if(activatePaths == true &&
						node.Tag is MediaEntry)
					{
						xP.Ga.MainForm.TrackBoardAdd(node.Tag as MediaEntry);
					}
				}
				// Passing false for autoConvert stores the paths only under the FileDrop format,
				// with no converted copies.
				data.SetData(DataFormats.FileDrop, false, nodeList.ToArray());
			}
			else
			{
				data = new DataObject();
				if(focusedNode[KVN] is DirectoryInfo)
				{
					DirectoryInfo dir = focusedNode[KVN] as DirectoryInfo;
					data.SetData(DataFormats.FileDrop, false, new string[]
					{
						dir.FullName
					});

				}
				else if(focusedNode[KVN] is FileInfo)
				{
					FileInfo fi = focusedNode[KVN] as FileInfo;
					data.SetData(DataFormats.FileDrop, false, new string[]
					{
						fi.FullName
					});
				}

				if(activatePaths == true &&
					focusedNode.Tag is MediaEntry)
				{
					xP.Ga.MainForm.TrackBoardAdd(focusedNode.Tag as MediaEntry);
				}
			}
			return data;
		}

		/// <summary>
		/// Only MediaEntry objects with null TAGs are read, so calling this again for a node
		/// already read does nothing. An audio file reads its own tags. A playlist gets a new
		/// TAG_INFO plus duration, title, file count and album only when GetPlaylistInfo succeeds;
		/// on failure TAGs stays null, so a later call tries again, yet the cells are still
		/// refreshed.
		/// </summary>
		private void ReadNodeTAGs(TreeListNode node, bool async)
		{
			FileInfo filename = node[KVN] as FileInfo;
			if(filename == null) return;

			// get the MediaEntry for this track
			MediaEntry me = null;
			if(node.Tag == null)
			{
				// need new MediaEntry
				me = new MediaEntry(filename.FullName, Path.GetFileNameWithoutExtension(filename.FullName),
					(xP.Ga.Config.ForceTAGReading == true) ? TimeSpan.Zero : TimeSpan.FromSeconds(-1));  // set playtime to negtive if we don't want to read it at this point
				// An entry is stored in node.Tag only for audio files and embedded playlists; for
				// any other file it is dropped, and the type check below keeps it from being read.
				if(me.IsAudioFile ||
					me.IsEmbeddedPlaylist)
				{
					node.Tag = me;
				}
			}
			else
			{
				me = (node.Tag as MediaEntry);
			}

			// check if we need to read the embedded TAG file
			if(me != null && me.TAGs == null)
			{
				if(me.IsAudioFile ||
					me.IsEmbeddedPlaylist)
				{
					if(me.IsAudioFile == true)
					{
						me.GetTagInfo(true, 0);
					}
					else if(me.IsEmbeddedPlaylist == true)
					{
						TimeSpan playlistTime = TimeSpan.Zero;
						int noFiles = 0;
						string title = String.Empty;
						if(PlayerHelper.GetPlaylistInfo(me.Filename, ref playlistTime, ref noFiles, ref title))
						{
							me.TAGs = new TAG_INFO(me.Filename, false);
							me.Duration = playlistTime;
							me.Title = title;
							me.Artist = string.Format(AO.ON.bbQ(100424), noFiles);
							me.Album = AO.ON.bbQ(100448);
						}
					}

					// update the visual side
					if(async == true &&
						this.InvokeRequired == false)
					{
						// On the UI thread with async set, the call runs on a pool thread, where
						// InvokeRequired is true, so UpdatePlaylistTAGs posts itself back with
						// BeginInvoke and the cell update is queued instead of run inline. Off the
						// UI thread, the direct call below marshals in the same way.
						Task.Run(() => UpdatePlaylistTAGs(node));
					}
					else
					{
						UpdatePlaylistTAGs(node);
					}
				}
			}
		}

		/// <summary>
		/// A null or empty selection does nothing. Only file nodes whose entry is an audio file or
		/// embedded playlist and not a URL are read, either queued to the background tag reader or
		/// read right away on this thread, as set in the config. ReadNodeTAGs skips entries whose
		/// TAGs are already loaded.
		/// </summary>
		public void ReadTAGs(List<TreeListNode> selection)
		{
			if(selection != null &&
				selection.Count > 0)
			{
				foreach(TreeListNode node in selection)
				{
					FileInfo filename = node[KVN] as FileInfo;
					if(filename != null)
					{
						// get the MediaEntry for this track
						MediaEntry me = null;
						if(node.Tag == null)
						{
							// need new MediaEntry
							me = new MediaEntry(filename.FullName, Path.GetFileNameWithoutExtension(filename.FullName),
								(xP.Ga.Config.ForceTAGReading == true) ? TimeSpan.Zero : TimeSpan.FromSeconds(-1));  // set playtime to negtive if we don't want to read it at this point
							if(me.IsAudioFile ||
								me.IsEmbeddedPlaylist)
							{
								node.Tag = me;
							}
						}
						else
						{
							me = (node.Tag as MediaEntry);
						}

						// check if we need to read the embedded TAG file
						if(me != null)
						{
							if(me.IsAudioFile ||
								me.IsEmbeddedPlaylist)
							{
								if(me.IsURL == false)
								{
									if(xP.Ga.Config.TAGReadingInBackground == true)
									{
										// activate queued background threat for TAG reading
										ProppFrexx_Tagger.TagReader.Enqueue(node);
									}
									else
									{
										// directly read TAGs
										ReadNodeTAGs(node, false);
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns at once once the form is disposed. Off the UI thread it posts itself back with
		/// BeginInvoke and ignores any exception from posting, so that update is then lost. On the
		/// UI thread it writes only when the node still belongs to qVO, carries a MediaEntry and
		/// the handle exists. The extended columns are written only when TAGs is set, so they keep
		/// their old values otherwise. EndUnboundLoad sits in finally so the load block closes even
		/// when a cell write throws.
		/// </summary>
		public void UpdatePlaylistTAGs(TreeListNode node)
		{
			// this cannot be done if the UI thread does not exist
			if(this.IsDisposed == true)
				return;
			// check whether we got the right thread here
			if(this.InvokeRequired == true)
			{
				try
				{
					this.BeginInvoke(new Action<TreeListNode>(UpdatePlaylistTAGs), node);
				}
				catch { }
			}
			else
			{
				if(node != null &&
					node.TreeList != null &&
					this.qVO.Equals(node.TreeList) == true && 
					node.Tag is MediaEntry &&
					IsHandleCreated == true)  // needs to run in UI thread
				{
					MediaEntry me = node.Tag as MediaEntry;
					qVO.BeginUnboundLoad();
					try
					{
						node[this.rhg] = me.Title;  // Title
						node[this.Whl] = me.Artist;  // Artist
						node[this.hhH] = me.Album;  // Album
						node[this.Nh5] = me.BPM;  // BPM
						node[this.Sh6] = me.Genre;  // Genre
						node[this.bhU] = me.Grouping;  // Grouping
						node[this.ghs] = me.ISRC;  // ISRC
						node[this.Ohi] = me.Mood;  // Mood
						node[this.ghJ] = me.Rating;  // Rating
						node[this.uhf] = me.Year;  // Year
						if(me.TAGs != null)
						{
							node[this.ipm] = me.TAGs.albumartist;  // Album Artist
							node[this.QpD] = me.TAGs.composer;  // Composer
							node[this.vpo] = me.TAGs.conductor;  // Conductor
							node[this.ops] = me.TAGs.lyricist;  // Lyricist
							node[this.fp5] = me.TAGs.remixer;  // Remixer
							node[this.Ypr] = me.TAGs.producer;  // Producer
							node[this.Lpu] = me.TAGs.copyright;  // Copyright
							node[this.OpG] = me.TAGs.publisher;  // Publisher
							node[this.npx] = me.TAGs.encodedby;  // Encoded By
							node[this.qph] = me.TAGs.track;  // Track
							node[this.Cpp] = me.TAGs.disc;  // Disc
							node[this.np4] = me.TAGs.comment;  // Comment
							node[this.dpc] = me.TAGs.style;  // Style
							node[this.mp0] = me.TAGs.energy;  // Energy
							node[this.tp3] = me.TAGs.gender;  // Gender
							node[this.FpF] = me.TAGs.country;  // Country
						}

						node[this.qh0] = me.TrackStartIndicator;  // TSTRT
						node[this.Ch3] = me.TrackEndIndicator;  // TSTOP
						node[this.NhF] = me.TempoStart;  // TEMPO
						node[this.ihn] = me.TempoEnd;  // EXIT
						node[this.Np7] = (int)me.EntryType; // EntryType
						node[this.JpQ] = me.ModeratorText; // Mod Text
					}
					catch { }
					finally
					{
						try
						{
							qVO.EndUnboundLoad();
						}
						catch { }
					}
				}
			}
		}

		/// <summary>
		/// A null or empty array does nothing. Nodes from another tree or without a MediaEntry are
		/// skipped. All writes share one unbound-load block, and since the try covers the whole
		/// loop, an exception on one node ends the update for the nodes after it.
		/// </summary>
		public void UpdatePlaylistTAGs(TreeListNode[] nodeList)
		{
			if(nodeList != null &&
				nodeList.Length > 0)
			{
				// check whether we got the right thread here
				if(InvokeRequired == true)
				{
					BeginInvoke(new Action<TreeListNode[]>(UpdatePlaylistTAGs), nodeList);
				}
				else
				{
					qVO.BeginUnboundLoad();
					try
					{
						foreach(TreeListNode node in nodeList)
						{
							if(node.TreeList != null &&
								this.qVO.Equals(node.TreeList) == true &&
								node.Tag is MediaEntry)
							{
								MediaEntry me = node.Tag as MediaEntry;
								node[this.rhg] = me.Title;  // Title
								node[this.Whl] = me.Artist;  // Artist
								node[this.hhH] = me.Album;  // Album
								node[this.Nh5] = me.BPM;  // BPM
								node[this.Sh6] = me.Genre;  // Genre
								node[this.bhU] = me.Grouping;  // Grouping
								node[this.ghs] = me.ISRC;  // ISRC
								node[this.Ohi] = me.Mood;  // Mood
								node[this.ghJ] = me.Rating;  // Rating
								node[this.uhf] = me.Year;  // Year
								if(me.TAGs != null)
								{
									node[this.ipm] = me.TAGs.albumartist;  // Album Artist
									node[this.QpD] = me.TAGs.composer;  // Composer
									node[this.vpo] = me.TAGs.conductor;  // Conductor
									node[this.ops] = me.TAGs.lyricist;  // Lyricist
									node[this.fp5] = me.TAGs.remixer;  // Remixer
									node[this.Ypr] = me.TAGs.producer;  // Producer
									node[this.Lpu] = me.TAGs.copyright;  // Copyright
									node[this.OpG] = me.TAGs.publisher;  // Publisher
									node[this.npx] = me.TAGs.encodedby;  // Encoded By
									node[this.qph] = me.TAGs.track;  // Track
									node[this.Cpp] = me.TAGs.disc;  // Disc
									node[this.np4] = me.TAGs.comment;  // Comment
									node[this.dpc] = me.TAGs.style;  // Style
									node[this.mp0] = me.TAGs.energy;  // Energy
									node[this.tp3] = me.TAGs.gender;  // Gender
									node[this.FpF] = me.TAGs.country;  // Country
								}

								node[this.qh0] = me.TrackStartIndicator;  // TSTRT
								node[this.Ch3] = me.TrackEndIndicator;  // TSTOP
								node[this.NhF] = me.TempoStart;  // TEMPO
								node[this.ihn] = me.TempoEnd;  // EXIT
								node[this.Np7] = (int)me.EntryType; // EntryType
								node[this.JpQ] = me.ModeratorText; // Mod Text
							}
						}
					}
					catch { }
					finally
					{
						try
						{
							qVO.EndUnboundLoad();
						}
						catch { }
					}
				}
			}
		}

		public void SaveTagDataTags(List<TreeListNode> selection)
		{
			if(selection != null &&
				selection.Count > 0)
			{
				// The caller's list is handed over as is, not copied, so it must not change while
				// the worker runs; enumerating a List that changes throws.
				ThreadPool.QueueUserWorkItem(SaveTagDataTagsAsync, selection);
			}
		}

		/// <summary>
		/// The progress fraction is counter over total: four nodes report 0.25, 0.5, 0.75 and 1.0,
		/// then -1 resets the bar. Missing TAGs are read as in ReadNodeTAGs, and
		/// UpdatePlaylistTAGs, called from this pool thread, posts its cell update to the UI
		/// thread. Only audio files are written back; a playlist may get a TAG_INFO here but is
		/// never saved.
		/// </summary>
		public void SaveTagDataTagsAsync(object state)
		{
			// show progress
			xP.Ga.MainForm.SetBusy(true);

			List<DevExpress.XtraTreeList.Nodes.TreeListNode> list = state as List<DevExpress.XtraTreeList.Nodes.TreeListNode>;

			int counter = 0;
			int total = list.Count;

			foreach(TreeListNode node in list)
			{
				counter++;
				xP.Ga.MainForm.SetProgressBar((float)counter / (float)total);
				FileInfo filename = node[KVN] as FileInfo;
				if(filename != null)
				{
					// get the MediaEntry for this track
					MediaEntry me = null;
					if(node.Tag == null)
					{
						// need new MediaEntry
						me = new MediaEntry(filename.FullName, Path.GetFileNameWithoutExtension(filename.FullName),
							(xP.Ga.Config.ForceTAGReading == true) ? TimeSpan.Zero : TimeSpan.FromSeconds(-1));  // set playtime to negtive if we don't want to read it at this point
						if(me.IsAudioFile ||
							me.IsEmbeddedPlaylist)
						{
							node.Tag = me;
						}
					}
					else
					{
						me = (node.Tag as MediaEntry);
					}
					if(me != null)
					{
						if(me.IsAudioFile ||
							me.IsEmbeddedPlaylist)
						{
							// check if we need to read the embedded TAG file
							if(me.TAGs == null)
							{
								if(me.IsAudioFile == true)
								{
									me.GetTagInfo(true, 0);
								}
								else if(me.IsEmbeddedPlaylist == true)
								{
									TimeSpan playlistTime = TimeSpan.Zero;
									int noFiles = 0;
									string title = String.Empty;
									if(PlayerHelper.GetPlaylistInfo(me.Filename, ref playlistTime, ref noFiles, ref title))
									{
										me.TAGs = new TAG_INFO(me.Filename, false);
										me.Duration = playlistTime;
										me.Title = title;
										me.Artist = string.Format(AO.ON.bbQ(100424), noFiles);
										me.Album = AO.ON.bbQ(100448);
									}
								}
								UpdatePlaylistTAGs(node);
							}

							if(me.TAGs != null)  // a new TAG_INFO could have been created above
							{
								if(me.IsAudioFile)
								{
									// insert the ProppFrexx string
									me.TAGs.proppfrexx = me.SaveMetaDataToString(Encoding.UTF8, true, false);
									TagWriterWorker.Save(me.TAGs, SaveMetaDataType.SAVE_ALL);
									me.TAGsLastRead = System.DateTime.Now;  // this is now the same as the file's last change, so save this
								}
							}
						}
					}
				}
			}

			xP.Ga.MainForm.SetProgressBar(-1f);
			xP.Ga.MainForm.SetBusy(false);
		}

		public void SaveTagDataFiles(List<TreeListNode> selection)
		{
			if(selection != null &&
				selection.Count > 0)
			{
				// Queues the file-based save on the thread pool, passing the list without copying
				// it, as SaveTagDataTags does.
				ThreadPool.QueueUserWorkItem(SaveTagDataFilesAsync, selection);
			}
		}

		/// <summary>
		/// Works like SaveTagDataTagsAsync up to the read of missing TAGs, but then writes a
		/// separate metadata file through SaveMetaDataToFile for audio files and embedded playlists
		/// alike, and never touches the tags inside the media file.
		/// </summary>
		public void SaveTagDataFilesAsync(object state)
		{
			// show progress
			xP.Ga.MainForm.SetBusy(true);

			List<DevExpress.XtraTreeList.Nodes.TreeListNode> list = state as List<DevExpress.XtraTreeList.Nodes.TreeListNode>;

			int counter = 0;
			int total = list.Count;

			foreach(TreeListNode node in list)
			{
				counter++;
				xP.Ga.MainForm.SetProgressBar((float)counter / (float)total);
				FileInfo filename = node[KVN] as FileInfo;
				if(filename != null)
				{
					// get the MediaEntry for this track
					MediaEntry me = null;
					if(node.Tag == null)
					{
						// need new MediaEntry
						me = new MediaEntry(filename.FullName, Path.GetFileNameWithoutExtension(filename.FullName),
							(xP.Ga.Config.ForceTAGReading == true) ? TimeSpan.Zero : TimeSpan.FromSeconds(-1));  // set playtime to negtive if we don't want to read it at this point
						if(me.IsAudioFile ||
							me.IsEmbeddedPlaylist)
						{
							node.Tag = me;
						}
					}
					else
					{
						me = (node.Tag as MediaEntry);
					}
					if(me != null)
					{
						if(me.IsAudioFile ||
							me.IsEmbeddedPlaylist)
						{
							// check if we need to read the embedded TAG file
							if(me.TAGs == null)
							{
								if(me.IsAudioFile == true)
								{
									me.GetTagInfo(true, 0);
								}
								else if(me.IsEmbeddedPlaylist == true)
								{
									TimeSpan playlistTime = TimeSpan.Zero;
									int noFiles = 0;
									string title = String.Empty;
									if(PlayerHelper.GetPlaylistInfo(me.Filename, ref playlistTime, ref noFiles, ref title))
									{
										me.TAGs = new TAG_INFO(me.Filename, false);
										me.Duration = playlistTime;
										me.Title = title;
										me.Artist = string.Format(AO.ON.bbQ(100424), noFiles);
										me.Album = AO.ON.bbQ(100448);
									}
								}
								UpdatePlaylistTAGs(node);
							}

							me.SaveMetaDataToFile(true);
						}
					}
				}
			}

			xP.Ga.MainForm.SetProgressBar(-1f);
			xP.Ga.MainForm.SetBusy(false);
		}

		public void RemoveTagDataFiles(List<TreeListNode> selection)
		{
			if(selection != null &&
				selection.Count > 0)
			{
				// Queues the removal on the thread pool with the caller's list, not a copy.
				ThreadPool.QueueUserWorkItem(RemoveTagDataFilesAsync, selection);
			}
		}

		/// <summary>
		/// Reads no tags. Because the MediaEntry constructor always returns an object,
		/// RemoveMetaDataFile runs for every file node, even when its entry was not kept in
		/// node.Tag because it is neither audio nor a playlist.
		/// </summary>
		public void RemoveTagDataFilesAsync(object state)
		{
			// show progress
			xP.Ga.MainForm.SetBusy(true);

			List<DevExpress.XtraTreeList.Nodes.TreeListNode> list = state as List<DevExpress.XtraTreeList.Nodes.TreeListNode>;

			int counter = 0;
			int total = list.Count;

			foreach(TreeListNode node in list)
			{
				counter++;
				xP.Ga.MainForm.SetProgressBar((float)counter / (float)total);
				FileInfo filename = node[KVN] as FileInfo;
				if(filename != null)
				{
					// get the MediaEntry for this track
					MediaEntry me = null;
					if(node.Tag == null)
					{
						// need new MediaEntry
						me = new MediaEntry(filename.FullName, Path.GetFileNameWithoutExtension(filename.FullName),
							(xP.Ga.Config.ForceTAGReading == true) ? TimeSpan.Zero : TimeSpan.FromSeconds(-1));  // set playtime to negtive if we don't want to read it at this point
						if(me.IsAudioFile ||
							me.IsEmbeddedPlaylist)
						{
							node.Tag = me;
						}
					}
					else
					{
						me = (node.Tag as MediaEntry);
					}
					if(me != null)
					{
						me.RemoveMetaDataFile();
					}
				}
			}

			// stop progress
			xP.Ga.MainForm.SetProgressBar(-1f);
			xP.Ga.MainForm.SetBusy(false);
		}

		private void TokenEdit_ValidateToken(object sender, TokenEditValidateTokenEventArgs e)
		{
			// Every token typed into the token editor is accepted, so validation never rejects an
			// entry.
			e.IsValid = true;
		}
	}
}
