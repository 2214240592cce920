using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;

namespace ProppFrexx
{
    public partial class Explorer
    {
        // Lists a directory's entries off the UI thread (InitDirectory).
        public delegate FileSystemInfo[] AsyncCaller(DirectoryInfo directory);

        // Members the pieces call under other names.
        private void ReadTAG(TreeListNode node, bool async) { ReadNodeTAGs(node, async); }
        /// <summary>
        /// These forward to the members that do the work; the calling name and the target name
        /// differ, but the arguments pass through unchanged.
        /// </summary>
        private void MediaNodeTAGsetter(TreeListNode node, bool async) { ReadNodeTAGs(node, async); }
        private void CancelSaveTags() { CancelAll(); }
        private void SearchSubDirectory(TreeListNode node) { UpdateNodeInfo(node); }
        private void ShowInExplorer() { global::xP.Glob.ShowInExplorer(explorerPath); }
        private DataObject GetDraggingDataObject(TreeListNode node, bool overrideData) { return CreateDragDataObject(node, overrideData); }
        private void DismissPFL() { xP.Ga.MainForm.DoPFLStop(); }
        private void RescanFolder(bool saveUrls) { SaveCheckedNodesMetaData(saveUrls); }
        private void ReadSongsToAdd() { WaitForBatchUpdate(); }
        private void DoReadMP3(bool saveUrls) { SaveCheckedNodesMetaData(saveUrls); }
        private void yFQ() { DoQuickMonitor(); }
        private void Pnc(bool overrideData) { CopyToClipboard(overrideData); }
        private void fFL() { DoPFL(true); }
        private void IconBox_Click() { RefreshFolder(); }
        private void CopyPatternComplete() { RefreshFolder(); }
        private void HFH(TreeListNode parent, FileSystemInfo[] items) { SetTreeList(parent, items); }
        private void cFr() { WritePicture(); }
        private void sFP() { UnlockRemove(); }
        private void OFv(List<TreeListNode> nodes) { RemoveAllInternal(nodes); }
        private void jn8(string source, string target) { MakeCopy(source, target); }

        // The album art of the focused entry, read in the background.
        private void ReadPicture()
        {
            // No focused node, or a focused node whose Tag is not a MediaEntry (a folder, for
            // instance), loads nothing.
            MediaEntry entry = treeListFolders.FocusedNode == null ? null : treeListFolders.FocusedNode.Tag as MediaEntry;
            if (entry != null)
                new PictureLoadState { Entry = entry, Owner = this }.LoadPicture();
        }

        // A media entry dropped on the album art: its picture, shown and written.
        private void LoadTrackImage(DragEventArgs e)
        {
            // Only data dragged under DataDragSource.FormatId gives an entry; any other drop gives
            // null and leaves the picture as it was.
            MediaEntry entry = e.Data.GetData(DataDragSource.FormatId) as MediaEntry;
            var picture = entry == null ? null : entry.GetPicture();
            // The image is assigned before cFr runs, both inside one call queued on the form's
            // thread, so cFr always sees the new picture.
            if (picture != null)
                BeginInvoke(new MethodInvoker(() => { hpK.Image = picture.PictureImage; cFr(); }));
        }

        // An address dropped on the album art: the picture it names.
        private void LoadImageInto(DragEventArgs e)
        {
            new ImageDropState { DragArgs = e, Owner = this }.LoadUrlImage();
        }

        // A library folder copied into a library's folder (shift-drop), then added to it.
        private void CopyLongDirectory(MediaLibrary library, string outPath, DirectoryInfo folder)
        {
            // The target is outPath plus the folder's own name, so the folder lands as a
            // subfolder: outPath "D:\Lib" and folder "Rock" give "D:\Lib\Rock".
            new CopyFolderWorker { Source = folder, State = new CopyFolderState { TargetPath = Path.Combine(outPath, folder.Name), Library = library } }.CopyFolder();
        }

        // A BPM calculated but not saved on its own: the entry is marked (checked) to be saved with the others.
        private void AskSaveBPM(MediaEntry entry, TreeListNode node)
        {
            // Checked is what SaveCheckedNodesMetaData looks for, so this entry is saved with the
            // next batch.
            node.Checked = true;
            UpdatePlaylistTAGs(node);
        }

        // A collapsed folder is read again when it opens.
        private bool refreshNeeded;
        private void SetRefreshNeeded(bool value) { refreshNeeded = value; }

        // The tree's image for a node: 0 folder, 1 open folder, 2 audio file, 3 playlist, 4 other file.
        private int GetNodeIcon(TreeListNode node)
        {
            // Folders are tested first; their icon follows the expanded state.
            if (node[KVN] is DirectoryInfo)
                return node.Expanded ? 1 : 0;
            FileInfo file = node[KVN] as FileInfo;
            if (file == null)
                return 4;
            // Lowercased so ".MP3" is looked up as ".mp3".
            string ext = file.Extension.ToLower();
            if (MediaEntry._audioExts.ContainsKey(ext))
                return 2;
            return MediaEntry._plsExts.ContainsKey(ext) ? 3 : 4;
        }
    }
}
