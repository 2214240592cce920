/*
 * Handlers for the file explorer's toolbar and menu commands, and for the tree list's per-node
 * events. The tree qVO holds one node per folder or file, and column KVN carries the DirectoryInfo
 * or FileInfo behind it. Commands act on qVO.Selection or qVO.FocusedNode, change the disk, then
 * update the nodes and re-read the focused folder through InitDirectory. A MediaEntry is created
 * lazily and cached in each node's Tag, and only for audio files and embedded playlists. Its TAGs
 * are then read now or queued on TagReader, and the display-value and compare handlers compute
 * their column text and sort order from that entry.
 */
using DevExpress.Drawing;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using ProppFrexx;
using ProppFrexx.Properties;
using Un4seen.Bass;
using Un4seen.Bass.AddOn.Tags;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Control = System.Windows.Forms.Control;
using DataObject = System.Windows.Forms.DataObject;
using Keys = System.Windows.Forms.Keys;

namespace ProppFrexx
{
    public partial class Explorer : XtraForm, INodeTagMediaEntry
    {
        #region Methods to initialize toolbar and menu button items

        /// <summary>
        /// Moves every selected folder and file into a folder picked in a dialog. Nothing happens
        /// if the selection is empty or the dialog is not confirmed with OK.
        /// </summary>
        private void OnItemCut(object sender, ItemClickEventArgs e)
        {
            if (qVO.Selection == null || qVO.Selection.Count == 0)
                return;

            Program.Form1.folderBrowserDialog.Description = Strings.SelectDestinationFolder;
            if (DialogResult.OK != Program.Form1.folderBrowserDialog.ShowDialog(this))
                return;

            // The busy state is cleared after the try/catch, so an exception during the move still
            // resets it.
            Program.Form1.SetBusy(true);
            String dest_dir = Program.Form1.folderBrowserDialog.SelectedPath;
            try
            {
                // Walks the selection from its last index down to 0 and deletes each moved node
                // from the tree.
                for (int i= qVO.Selection.Count-1; i>=0; i--) 
                {
                    TreeListNode node = qVO.Selection[i];

                    if (node[KVN] is DirectoryInfo)
                    {
                        DirectoryInfo dir = (DirectoryInfo)node[KVN];
                        // A folder is moved together with its whole contents under its own name,
                        // so moving C:\A\B to D:\X gives D:\X\B. An existing target makes the move
                        // throw, and the catch below shows that error.
                        dir.MoveTo(System.IO.Path.Combine(dest_dir, dir.Name));
                        qVO.DeleteNode(node);
                    }
                    else if (node[KVN] is FileInfo)
                    {
                        FileInfo file = (FileInfo)node[KVN];
                        String source = file.FullName;
                        String dest = System.IO.Path.Combine(dest_dir, file.Name);
                        file.MoveTo(dest);

                        // Side files named like the audio file plus ext_peak or ext_cue are copied
                        // to the target, not moved, so the source copies stay in place. If a copy
                        // already exists at the target, File.Copy throws, and the remaining
                        // selected items are not processed.
                        if (File.Exists(source + ext_peak))
                            File.Copy(source + ext_peak, dest + ext_peak);
                        if (File.Exists(source + ext_cue))
                            File.Copy(source + ext_cue, dest + ext_cue);

                        qVO.DeleteNode(node);
                    }
                }

                // Refreshes the target folder only if it is already present in the tree.
                // FindNodeByPath gives null otherwise, and nothing is done.
                TreeListNode dest_node = FindNodeByPath(null, dest_dir);
                if (dest_node != null)
                    RefreshFolder(dest_node);
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(this, ex.Message, Strings.Move);
            }

            Program.Form1.SetBusy(false);
            // Re-reads the focused folder so that its child list shows the moved entries as gone.
            if (qVO.FocusedNode != null)
            {
                DirectoryInfo directoryInfo = qVO.FocusedNode[KVN] as DirectoryInfo;
                if (directoryInfo != null)
                    this.InitDirectory(this.qVO.FocusedNode, directoryInfo);
            }
        }
        /// <summary>
        /// Passes the selected audio files to the FilenameFromTAGs dialog. Folders and playlist
        /// files are left out, and the dialog does not open when nothing remains.
        /// </summary>
        private void OnItemFilenameFromTags(object sender, ItemClickEventArgs e)
        {
            if (qVO.Selection == null || qVO.Selection.Count == 0)
                return;

            List<TreeListNode> file_nodes = new List<TreeListNode>();
            foreach (TreeListNode node in qVO.Selection)
            {
                if (node[KVN] is DirectoryInfo)
                    continue;    // ignore directories
                else if (node[KVN] is FileInfo)
                {
                    FileInfo file = (FileInfo)node[KVN];
                    // Playlists are recognised by their extension, lower-cased before the lookup,
                    // so ".M3U" and ".m3u" match the same key in MediaEntry._plsExts.
                    if (MediaEntry._plsExts.ContainsKey(file.Extension.ToLower()))
                        continue;    // ignore playlists
                    file_nodes.Add(node);
                }
            }
            if (file_nodes.Count > 0)
            {
                // After OK, and only when showFileInfo is set and a node has focus,
                // SearchSubDirectory runs on the focused node so the renamed files show up.
                using (FilenameFromTAGs dialog = new FilenameFromTAGs(file_nodes, this))
                    if (DialogResult.OK == dialog.ShowDialog(this) && showFileInfo && this.qVO.FocusedNode != null)
                        SearchSubDirectory(this.qVO.FocusedNode);
            }
        }
        /// <summary>
        /// Same filtering as the filename-from-tags command, but the TAGsFromFilename dialog writes
        /// tags taken from the file names.
        /// </summary>
        private void OnItemTagsFromFilename(object sender, ItemClickEventArgs e)
        {
            if (qVO.Selection == null || qVO.Selection.Count == 0)
                return;

            List<TreeListNode> file_nodes = new List<TreeListNode>();
            foreach (TreeListNode node in qVO.Selection)
            {
                if (node[KVN] is DirectoryInfo)
                    continue;    // ignore directories
                else if (node[KVN] is FileInfo)
                {
                    FileInfo file = (FileInfo)node[KVN];
                    if (MediaEntry._plsExts.ContainsKey(file.Extension.ToLower()))
                        continue;    // ignore playlists
                    file_nodes.Add(node);
                }
            }
            if (file_nodes.Count > 0)
            {
                using (TAGsFromFilename dialog = new TAGsFromFilename(file_nodes, this))
                {
                    if (DialogResult.OK == dialog.ShowDialog(this))
                    {
                        // Unlike the filename-from-tags command, this runs SearchSubDirectory
                        // without checking that a node has focus.
                        if (showFileInfo)
                            SearchSubDirectory(this.qVO.FocusedNode);
                        Program.Form1.aboutItem.Enabled = true;
                    }
                }
            }
        }
        private void OnItemDelete(object sender, ItemClickEventArgs e)
        {
            DoDelete();
        }
        /// <summary>
        /// Deletes the selected folders and files from disk after a confirmation that defaults to
        /// Cancel. The wording differs by case: several items show the count, one folder shows its
        /// full path, and one file shows its name.
        /// </summary>
        private void DoDelete()
        {
            if (qVO.Selection == null || qVO.Selection.Count == 0)
                return;

            bool DoIt = false;      // force a Deliberate Choice ro do this kind of dangerous
                                    // action.  We WERE defaulting to "OK" to improve useability
                                    // but this is surely is safer
            if (qVO.Selection.Count > 1)
            {
                // For example, three selected items format the count 3 into
                // Strings.Msg_Delete_Confirm.
                if (DialogResult.OK == XtraMessageBox.Show(this,
                       string.Format(Strings.Msg_Delete_Confirm, qVO.Selection.Count),
                       Strings.Delete, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2))
                    DoIt = true;
            }
            else if (qVO.Selection.Count == 1)
            {
                if (qVO.Selection[0][KVN] is DirectoryInfo)
                {
                    DirectoryInfo entry = (DirectoryInfo)qVO.Selection[0][KVN];
                    if (DialogResult.OK == XtraMessageBox.Show(this,
                        String.Format( Strings.MsgDeleteAll, entry.FullName),
                        Strings.Delete, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2 ))
                        DoIt = true;
                }
                else if (qVO.Selection[0][KVN] is FileInfo)
                {
                    FileInfo entry = (FileInfo)qVO.Selection[0][KVN];
                    if (DialogResult.OK == XtraMessageBox.Show(this,
                        String.Format( Strings.MsgDeleteAll, entry.Name ),
                        Strings.Delete, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2 ))
                        DoIt = true;
                }
            }
            if (DoIt)
            {
                // A wait cursor and the busy state are set before deleting and reset after the
                // catch, whether or not a delete failed.
                Cursor = Cursors.WaitCursor;
                Program.Form1.SetBusy(true);
                // The quick monitor on the main form is stopped before any file is deleted.
                Program.Form1.DoQuickMonitorStop(true);
                try
                {
                    // The loop runs once per selected item and always takes Selection[0], so each
                    // pass works on the first node that is still selected after the previous
                    // DeleteNode.
                    for( int i = qVO.Selection.Count-1; i >= 0; i-- )
                    {
                        TreeListNode node = qVO.Selection[0];

                        // Folders are deleted recursively with all of their contents. The first
                        // exception stops the loop, and the remaining items stay in place.
                        if (node[KVN] is DirectoryInfo)
                        {
                            ((DirectoryInfo)node[KVN]).Delete(true);
                            qVO.DeleteNode(node);
                        }
                        else if (node[KVN] is FileInfo)
                        {
                            ((FileInfo)node[KVN]).Delete();
                            qVO.DeleteNode(node);
                        }
                    }
                }
                catch (Exception x)
                {
                    XtraMessageBox.Show(this, x.Message, Strings.Delete);
                }
                Program.Form1.SetBusy(false);
                Cursor = Cursors.Default;
                // Re-reads the focused folder, if any, so that its child list matches the disk
                // after the delete.
                if (qVO.FocusedNode != null)
                {
                    DirectoryInfo directoryInfo = qVO.FocusedNode[this.KVN] as DirectoryInfo;
                    if (directoryInfo != null)
                        this.InitDirectory(this.qVO.FocusedNode, directoryInfo);
                }
            }
        }
        private void OnShowExplorer(object sender, EventArgs e)
        {
            ShowInExplorer();
        }
        /// <summary>
        /// Opens a focused folder through Process.Start, and any error from that is ignored. A
        /// focused file is handed to Program.OnPlayFile instead. With no focused node nothing
        /// happens.
        /// </summary>
        private void OnItemExec(object sender, ItemClickEventArgs e)
        {
            if (qVO.FocusedNode != null)
            {
                if (qVO.FocusedNode[KVN] is DirectoryInfo)
                {
                    DirectoryInfo dir = (DirectoryInfo)qVO.FocusedNode[KVN];
                    try
                    {
                        Process.Start(dir.FullName);
                    }
                    catch { }
                }
                else if (qVO.FocusedNode[KVN] is FileInfo)
                    Program.OnPlayFile(((FileInfo)qVO.FocusedNode[KVN]).FullName);
            }
        }
        private void OnItemCopy(object sender, ItemClickEventArgs e)
        {
            CopyToClipboard(false);
        }
        private void OnItemCopyOverride(object sender, ItemClickEventArgs e)
        {
            CopyToClipboard(true);
        }
        /// <summary>
        /// Copies the focused node to the clipboard. The data object is built by
        /// GetDraggingDataObject, the same call used for dragging. overrideData is true for the
        /// override-copy command and false for a plain copy.
        /// </summary>
        private void CopyToClipboard(bool overrideData)
        {
            DataObject data = GetDraggingDataObject(qVO.FocusedNode, overrideData);
            try
            {
                // Passing false means the data is not kept on the clipboard after the application
                // exits. The call tries up to 10 times with 100 ms between attempts, and a final
                // failure is ignored.
                Clipboard.SetDataObject(data, false, 10, 100);
            }
            catch { }
        }
        private void OnItemClearSorting(object sender, ItemClickEventArgs e)
        {
            // Clears the focused node before removing every column sort.
            qVO.FocusedNode = null;
            qVO.ClearSorting();
        }
        private void OnItemBestFit(object sender, ItemClickEventArgs e)
        {
            if (qVO.FocusedColumn != null)
                qVO.FocusedColumn.BestFit();
        }
        private void OnItemBestFitAll(object sender, ItemClickEventArgs e)
        {
            // Sizes all columns to their content and passes the current AutoWidth setting along.
            qVO.BestFitColumns(qVO.OptionsView.AutoWidth);
        }
        private void OnItemCustomization(object sender, ItemClickEventArgs e)
        {
            qVO.ColumnsCustomization();
        }
        private void OnItemAutoWidth(object sender, ItemClickEventArgs e)
        {
            // Toggles between columns that fill the view width and columns that keep their own
            // widths.
            qVO.OptionsView.AutoWidth = !qVO.OptionsView.AutoWidth;
        }
        private void OnItemFont(object sender, ItemClickEventArgs e)
        {
            using (FontSelector dialog = new FontSelector(qVO.Appearance.Row.Font))
            {
                if (DialogResult.OK == dialog.ShowDialog(this))
                {
                    qVO.Appearance.Row.Font = dialog.NewFont;
                    // LayoutChanged makes the tree redraw with the new row font.
                    qVO.LayoutChanged();

                }
            }
        }

        #endregion

        #region Root/Directory/File nodes picture initialization

        /// <summary>
        /// Supplies the image index for each node from GetNodeIcon. Calls without a node are
        /// ignored.
        /// </summary>
        private void OnTreeList1GetSelectImage(object sender, GetSelectImageEventArgs e)
        {
            if (e.Node == null)
                return;
            e.NodeImageIndex = GetNodeIcon(e.Node);
        }

        #endregion

        #region Expanding node initialization

        /// <summary>
        /// Runs before a node expands. When autoCollaps is set, every expanded sibling at the same
        /// level is collapsed first. Siblings are taken from qVO.Nodes for a root node and from the
        /// parent's nodes otherwise. The expanding node is then focused, and for a folder its
        /// children are loaded through InitDirectory.
        /// </summary>
        private void OnTreeList1BeforeExpand(object sender, BeforeExpandEventArgs e)
        {
            if (e.Node == null)
                return;
            if (autoCollaps)
            {
                TreeListNodes nodes;
                if (e.Node.ParentNode == null)
                    nodes = qVO.Nodes;
                else
                    nodes = e.Node.ParentNode.Nodes;

                TreeListNode node = null;
                // The node that is about to expand is skipped, so only its siblings close.
                for (int i = nodes.Count - 1; i >= 0; i--)
                {
                    node = nodes[i];
                    if (node == e.Node)
                        continue;
                    if (node.Expanded)
                        node.Expanded = false;
                }
            }
            qVO.FocusedNode = e.Node;
            if (e.Node[KVN] is DirectoryInfo)
                InitDirectory(e.Node, (DirectoryInfo)e.Node[KVN]);

            // Scrolls the tree so the focused, now expanding node stays in view.
            qVO.MakeNodeVisible(qVO.FocusedNode);
        }
        #endregion

        #region Expanding node initialization

        /// <summary>
        /// Runs when a node collapses. It sets the refresh flag, focuses the node and drops its
        /// child nodes. Clearing inside BeginUnboundLoad/EndUnboundLoad makes the tree apply the
        /// removal as one update.
        /// </summary>
        private void OnInitCollapsedNode(object sender, NodeEventArgs e)
        {
            if (e.Node == null)
                return;
            SetRefreshNeeded(true);
            qVO.FocusedNode = e.Node;
            qVO.BeginUnboundLoad();
            e.Node.Nodes.Clear();
            qVO.EndUnboundLoad();
            // Marking the emptied node as having children keeps its expand button. The next expand
            // goes through the before-expand handler again, which re-reads the folder.
            e.Node.HasChildren = true;
            qVO.MakeNodeVisible(qVO.FocusedNode);
        }

        /// <summary>
        /// Stops dhy first, so this tick runs once per start. Only when the focused node is a file
        /// does it call SearchSubDirectory on that node.
        /// </summary>
        private void dirSearchTimer_Tick(object sender, EventArgs e)
        {
            dhy.Stop();
            if (qVO.FocusedNode != null)
            {
                if (qVO.FocusedNode[KVN] is FileInfo)
                    SearchSubDirectory(qVO.FocusedNode);
            }
        }

        #endregion

        /// <summary>
        /// Updates the status bar and the detail fields for the newly focused node. With no node it
        /// shows drive information for explorerPath and blanks the detail fields. For a folder or
        /// file it shows the full path. For a file it also starts dhy and makes sure the node's
        /// tags are read.
        /// </summary>
        private void OnTreeList1FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            dhy.Stop();
            if (e.Node == null)
            {
                try
                {
                    // The drive info is kept in dInfo because the file branch below reads it to
                    // decide whether to start dhy.
                    dInfo = new DriveInfo(explorerPath);
                    // Free space is shown in MiB by integer division. For example, 5,368,709,120
                    // free bytes divided by 1,048,576 gives 5120. A drive that is not ready shows
                    // only the path, and an exception shows the bare explorerPath.
                    if (dInfo.IsReady)
                        GVv.Caption = String.Format(Strings.Frmt_StatusBar1, dInfo.VolumeLabel, dInfo.Name, dInfo.TotalFreeSpace / (1024 * 1024));
                    else
                        GVv.Caption = String.Format(Strings.Frmt_StatusBar2, explorerPath);
                }
                catch
                {
                    GVv.Caption = explorerPath;
                }

                wpl.Text = String.Empty;
                wpl.ToolTip = wpl.Text;
                upg.Text = String.Empty;
                upg.ToolTip = upg.Text;
                FpW.Text = String.Empty;
                FpW.ToolTip = FpW.Text;
                Lp8.Text = String.Empty;
                Lp8.ToolTip = String.Empty;
                Apt.Text = String.Empty;
                Apt.ToolTip = String.Empty;
                lpB.Text = String.Empty;
                lpB.ToolTip = String.Empty;
                hpy.Text = String.Empty;
                JpS.Text = String.Empty;
                hpK.Image = null;
            }
            else if (e.Node[KVN] is DirectoryInfo)
            {
                DirectoryInfo directoryInfo = (DirectoryInfo)e.Node[KVN];
                // Each occurrence of rootSep in the path becomes " > ". With a rootSep of "\", for
                // instance, C:\Music\Rock would read "C: > Music > Rock".
                GVv.Caption = directoryInfo.FullName.Replace(rootSep, " > ");
            }
            else if (e.Node[KVN] is FileInfo)
            {
                FileInfo fileInfo = (FileInfo)e.Node[KVN];
                GVv.Caption = fileInfo.FullName.Replace(rootSep, " > ");

                // dhy is not started when the last drive checked is a ready CD-ROM drive.
                if (showFileInfo)
                    if (dInfo == null || !dInfo.IsReady || dInfo.DriveType != DriveType.CDRom)
                        dhy.Start();

                MediaEntry me = null;
                // A new MediaEntry is cached in the Tag only for audio files and embedded
                // playlists. Other files get a fresh entry on each call. Its duration is passed as
                // TimeSpan.Zero when ForceTAGReading is set and as -1 seconds otherwise.
                if (e.Node.Tag == null)
                {
                    me = new MediaEntry(fileInfo.FullName,
                        System.IO.Path.GetFileNameWithoutExtension(fileInfo.FullName),
                        Program.Settings.ForceTAGReading ? System.TimeSpan.Zero : System.TimeSpan.FromSeconds(-1));
                    if (me.IsAudioFile || me.IsEmbeddedPlaylist)
                        e.Node.Tag = me;
                }
                else
                    me = e.Node.Tag as MediaEntry;

                // Tags are read only once per entry. In background mode a TAG_INFO for the file is
                // assigned before the node is queued, so TAGs is no longer null and later calls do
                // not queue it again. Otherwise MediaNodeTAGsetter runs right away with false.
                if (me.TAGs == null)
                {
                    if (me.IsAudioFile || me.IsEmbeddedPlaylist)
                    {
                        if (Program.Settings.TAGReadingInBackground)
                        {
                            me.TAGs = new TAG_INFO(me.Filename, false);
                            TagReader.Enqueue(e.Node);
                        }
                        else
                            this.MediaNodeTAGsetter(e.Node, false);
                    }
                }
            }
        }

        /// <summary>
        /// Computes the text of the media columns for file nodes from the node's MediaEntry,
        /// creating the entry on first use as in the focus handler. The KVN, vVq and HVX columns,
        /// folder nodes and nodes whose Tag is not a MediaEntry keep their own values.
        /// </summary>
        private void OnTreeList1GetNodeDisplayValue(object sender, GetNodeDisplayValueEventArgs e)
        {
            if (e.Node == null || e.Column == null)
                return;

            if (e.Column == KVN || e.Column == vVq || e.Column == HVX)
                return;

            FileInfo file = e.Node[KVN] as FileInfo;
            if (file == null)
                return;

            MediaEntry me = null;
            if (e.Node.Tag == null)
            {
                me = new MediaEntry(file.FullName,
                    System.IO.Path.GetFileNameWithoutExtension(file.FullName),
                    Program.Settings.ForceTAGReading ? System.TimeSpan.Zero : System.TimeSpan.FromSeconds(-1));
                if (me.IsAudioFile || me.IsEmbeddedPlaylist)
                    e.Node.Tag = me;
            }
            else
                me = e.Node.Tag as MediaEntry;

            if (me == null)
                return;

            // Reading tags from here needs TAGReadingWhenVisible, fV5 equal to 0 and no tags read
            // yet. The same background-or-now choice as in the focus handler applies, but
            // MediaNodeTAGsetter gets true here.
            if (me.TAGs == null && fV5 == 0 && Program.Settings.TAGReadingWhenVisible)
                if (me.IsAudioFile || me.IsEmbeddedPlaylist)
                {
                    if (Program.Settings.TAGReadingInBackground)
                    {
                        me.TAGs = new TAG_INFO(me.Filename, false);
                        TagReader.Enqueue(e.Node);
                    }
                    else
                        this.MediaNodeTAGsetter(e.Node, true);
                }

            if (e.Column == Nh5)
            {
                e.Value = me.BPM;
                return;
            }
            if (e.Column == ohr)
            {
                e.Value = me.DurationAsString;
                return;
            }
            if (e.Column == Ehc)
            {
                e.Value = me.PlaytimeAsString;
                return;
            }
            // Builds a flag string with one letter per option that is set, always in this fixed
            // order. An entry with hook cue points and looping gives "HL", and one with only
            // stop-at-end and auto-play-next gives "EN". The shared stringBuilder is reset by
            // setting Length to 0.
            if (e.Column == QhV)
            {
                stringBuilder.Length = 0;
                if (me.UseHookCuePoints)
                    stringBuilder.Append('H');
                if (me.ShouldLoopEntry)
                    stringBuilder.Append('L');
                if (me.ShouldStopAtEnd)
                    stringBuilder.Append('E');
                if (me.ShouldRecalcACDP)
                    stringBuilder.Append('r');
                if (me.ShouldSuppressACPD)
                    stringBuilder.Append('d');
                if (me.ShouldSuppressFading)
                    stringBuilder.Append('f');
                if (me.ShouldSuppressOverlay)
                    stringBuilder.Append('o');
                if (me.ShouldSuppressGlobalLogging)
                    stringBuilder.Append('g');
                if (me.ShouldSuppressPlaylistLogging)
                    stringBuilder.Append('p');
                if (me.ShouldSuppressBacktiming)
                    stringBuilder.Append('b');
                if (me.ShouldSkipDuringAutoPlay)
                    stringBuilder.Append('S');
                if (me.ShouldClearAllCuePoints)
                    stringBuilder.Append('c');
                if (me.ShouldClearAllEventEntries)
                    stringBuilder.Append('e');
                if (me.ShouldClearAllVolumePoints)
                    stringBuilder.Append('v');
                if (me.ShouldKeepStreamAlive)
                    stringBuilder.Append('k');
                if (me.ShouldKeepStreamLoading)
                    stringBuilder.Append('l');
                if (me.ShouldSuppressTrackInsertTransition)
                    stringBuilder.Append('i');
                if (me.ShouldAutoPlayNext)
                    stringBuilder.Append('N');
                if (me.ShouldStartAutoPlay)
                    stringBuilder.Append('A');
                if (me.ShouldStopAutoPlay)
                    stringBuilder.Append('a');
                e.Value = stringBuilder.ToString();
                return;
            }
            // Shows the ramp time measured from the cue-in. A cue-in of -1 counts as 0, and a ramp
            // of -1 shows Strings.DashStrong. For example, ramp 12.5 s and cue-in 2.0 s give 10.5
            // s. A second ramp, if set, is appended after AudioFile.CommtAssignR, measured the
            // same way and formatted with milliseconds.
            if (e.Column == mhh)
            {
                // With hook cue points on, the values come from the entry's cue point for
                // AudioFile.cf. If there is none, a new CuePoint is used instead.
                if (me.UseHookCuePoints)
                {
                    CuePoint q = me.GetCuePoint(AudioFile.cf);
                    if (q == null) q = new CuePoint();
                    e.Value = (q.Ramp == -1) ? Strings.DashStrong :
                        PlayerHelper.Duration2String(q.Ramp - (q.CueIn == -1 ? 0 : q.CueIn)) +
                        ((q.Ramp2 == -1) ? string.Empty :
                        AudioFile.CommtAssignR + PlayerHelper.Duration2StringMS(q.Ramp2 - (q.CueIn == -1 ? 0 : q.CueIn)));
                }
                else
                {
                    e.Value = (me.Ramp == -1) ? Strings.DashStrong :
                        PlayerHelper.Duration2String(me.Ramp - (me.CueIn == -1 ? 0 : me.CueIn)) +
                        ((me.Ramp2 == -1) ? string.Empty :
                        AudioFile.CommtAssignR + PlayerHelper.Duration2StringMS(me.Ramp2 - (me.CueIn == -1 ? 0 : me.CueIn)));
                }
                return;
            }
            // Shows the outro length as cue-out minus outro. A cue-out of double.MaxValue is
            // replaced by the total duration, so a 200 s track with an outro at 185 s shows 15 s.
            // An unset outro or a duration of zero or less shows Strings.DashStrong.
            if (e.Column == nhp)
            {
                if (me.UseHookCuePoints)
                {
                    CuePoint q = me.GetCuePoint(AudioFile.cf);
                    if (q == null) q = new CuePoint();
                    e.Value = (q.Outro == double.MaxValue || me.Duration <= new TimeSpan()) ? Strings.DashStrong :
                        PlayerHelper.Duration2String((q.CueOut == double.MaxValue ? me.Duration.TotalSeconds : q.CueOut) - q.Outro);
                }
                else
                {
                    e.Value = (me.Outro == double.MaxValue || me.Duration <= new TimeSpan()) ? Strings.DashStrong :
                        PlayerHelper.Duration2String((me.CueOut == double.MaxValue ? me.Duration.TotalSeconds : me.CueOut) - me.Outro);
                }
                return;
            }
            if (e.Column == GpO)
            {
                // Restrictions come from the tags and stay empty until tags exist.
                e.Value = me.TAGs == null ? string.Empty : me.TAGs.pfrestrictions;
                return;
            }
        }

        #region Comparer

        /// <summary>
        /// Custom sort order for the rating, duration and playtime columns. The rating column
        /// compares the star strings from MediaEntry.RatingToStars as ordinary strings. Duration
        /// and playtime compare the entries' effective TimeSpans, but only when both nodes carry a
        /// MediaEntry. All other cases use the default comparer on the raw node values.
        /// </summary>
        private void OnTreeList1CompareNodeValues(object sender, CompareNodeValuesEventArgs e)
        {
            // Comparisons on an unsorted column are skipped, and any exception during a comparison
            // is swallowed.
            if (e.SortOrder == DevExpress.Data.ColumnSortOrder.None)
                return;

            try
            {
                if (e.Column == ghJ)
                {
                    String s1 = MediaEntry.RatingToStars(e.NodeValue1 as string);
                    String s2 = MediaEntry.RatingToStars(e.NodeValue2 as string);
                    e.Result = s1.CompareTo(s2);
                }
                else if (e.Column == ohr)
                {
                    // If either node lacks a MediaEntry, for example a folder next to a file, the
                    // displayed values are compared instead.
                    MediaEntry t1 = e.Node1.Tag as MediaEntry;
                    MediaEntry t2 = e.Node2.Tag as MediaEntry;
                    if (t1 != null && t2 != null)
                        e.Result = System.TimeSpan.Compare(t1.EffectiveDuration, t2.EffectiveDuration);
                    else
                        e.Result = System.Collections.Comparer.Default.Compare(e.NodeValue1, e.NodeValue2);
                }
                else if (e.Column == Ehc)
                {
                    MediaEntry t1 = e.Node1.Tag as MediaEntry;
                    MediaEntry t2 = e.Node2.Tag as MediaEntry;
                    if (t1 != null && t2 != null)
                        e.Result = System.TimeSpan.Compare(t1.EffectivePlaytime, t2.EffectivePlaytime);
                    else
                        e.Result = System.Collections.Comparer.Default.Compare(e.NodeValue1, e.NodeValue2);
                }
                else
                    e.Result = System.Collections.Comparer.Default.Compare(e.NodeValue1, e.NodeValue2);
            }
            catch { }
        }

        #endregion
    }
}
