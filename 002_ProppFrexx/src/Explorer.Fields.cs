/*
 * Shows the contents of a directory as nodes in a DevExpress tree list. The constructor reads its
 * options from Setting.FormParent, and Load calls InitExplorer, which writes drive details into
 * the status bar item and starts loading the root. Directory reads run off the UI thread:
 * InitDirectory starts AccessDirectory through an async delegate, CallTreeList picks up the
 * result, and SetTreeList appends the nodes on the UI thread. Files are listed only when their
 * extension is in MediaEntry._audioExts or MediaEntry._plsExts, unless ShowAllFiles is set. The
 * tree layout is restored on load and saved on close, and closing can run DoReadMP3 first or be
 * cancelled.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraGrid;
using DevExpress.XtraTreeList.Nodes;
using System.IO;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraPrinting;
using ProppFrexx;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Threading;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using DevExpress.XtraTreeList.Rows;
namespace ProppFrexx
{
    /// <summary>
    /// Tag editor form of Tagger
    /// </summary>
    public partial class Explorer : DevExpress.XtraEditors.XtraForm, INodeTagMediaEntry
    {
        /// <summary>
        /// Marked volatile, like the pending, running and stop flags below, so a write from one
        /// thread is seen by reads on another without caching or reordering.
        /// </summary>
        private volatile int operationCount;
        /// <summary>
        /// Drive of explorerPath, set by InitExplorer; the dInfo parameter of InitDirectory hides
        /// this field inside that method.
        /// </summary>
        private DriveInfo dInfo;
        private string explorerPath;
        private bool autoCollaps;
        private bool showAllFiles;
        private bool showFileInfo;
        private volatile bool operationRunning;
        private int currentIndex;
        private StringBuilder stringBuilder;
        private Rectangle dragRectangle;
        private TreeListNode currentNode;
        private volatile bool updatePending;
        private volatile bool stopRequested;
        private volatile bool readPending;
        private bool finded;
        private volatile bool refreshPending;
        private volatile bool loadPending;
        private bool creating;
        private System.ComponentModel.IContainer components;
        internal DevExpress.XtraTreeList.TreeList treeList_browser;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlc_Folder;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlc_Column1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlc_Column2;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarStaticItem barStaticItem1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.Utils.ImageCollection imageCollection1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;
        private DevExpress.XtraBars.BarButtonItem barButtonItem3;
        private DevExpress.XtraBars.BarButtonItem barButtonItem4;
        private DevExpress.XtraBars.BarSubItem barSubItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem5;
        private DevExpress.XtraBars.BarButtonItem barButtonItem6;
        private DevExpress.XtraBars.BarButtonItem barButtonItem7;
        private DevExpress.XtraBars.BarButtonItem barButtonItem8;
        private DevExpress.XtraBars.BarCheckItem bbi_CSaveAsMP3;
        private DevExpress.XtraBars.BarCheckItem barCheckItem1;
        private DevExpress.XtraBars.BarCheckItem barCheckItem2;
        private DevExpress.XtraBars.BarButtonItem barButtonItem9;
        private DevExpress.XtraBars.BarButtonItem barButtonItem10;
        private DevExpress.XtraBars.BarButtonItem barButtonItem11;
        private DevExpress.XtraBars.BarButtonItem barButtonItem12;
        private DevExpress.XtraBars.BarButtonItem barButtonItem13;
        private DevExpress.Utils.ImageCollection imageCollection2;
        private DevExpress.XtraBars.PopupMenu popupMenu1;
        private System.Windows.Forms.Timer UpdateTimer;
        private DevExpress.XtraBars.PopupMenu popupMenu2;
        private DevExpress.XtraBars.PopupMenu popupMenu3;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlc_Column3;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlc_Column4;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlc_Column5;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlc_Column6;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlc_Column7;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlc_Column8;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlc_Column9;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlc_FolderFileSizeHeader;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlc_Column10;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlc_Column11;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlc_ChangedHeader;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlc_CreatedHeader;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlc_Column12;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlc_Column13;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlc_Column14;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlc_Column15;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlc_Column16;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlc_Column17;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlc_Column18;
        private DevExpress.XtraBars.BarCheckItem bbi_CSaveAsTAG;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox2;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox3;
        private DevExpress.XtraBars.BarSubItem barSubItem2;
        private DevExpress.XtraBars.BarSubItem barSubItem3;
        private DevExpress.XtraBars.BarButtonItem barButtonItem14;
        private DevExpress.XtraBars.BarButtonItem barButtonItem15;
        private DevExpress.XtraBars.BarButtonItem barButtonItem16;
        private DevExpress.XtraBars.BarCheckItem barCheckItem3;
        private DevExpress.XtraBars.BarButtonItem barButtonItem17;
        private DevExpress.XtraBars.BarButtonItem barButtonItem18;
        private DevExpress.XtraBars.BarButtonItem barButtonItem19;
        private DevExpress.XtraBars.BarButtonItem barButtonItem20;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.ComponentModel.BackgroundWorker backgroundWorker2;
        private System.ComponentModel.BackgroundWorker backgroundWorker3;
        private System.ComponentModel.BackgroundWorker backgroundWorker4;
        private System.ComponentModel.BackgroundWorker backgroundWorker5;
        private DevExpress.XtraBars.BarButtonItem barButtonItem21;
        private DevExpress.XtraBars.BarButtonItem barButtonItem22;
        private DevExpress.XtraBars.BarButtonItem barButtonItem23;
        private DevExpress.XtraBars.BarButtonItem barButtonItem24;
        private DevExpress.XtraBars.BarButtonItem barButtonItem25;
        private DevExpress.XtraBars.BarButtonItem barButtonItem26;
        private DevExpress.XtraBars.BarSubItem barSubItem4;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlc_Column19;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlc_Column20;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repositoryItemImageComboBox1;
        private DevExpress.Utils.ImageCollection imageCollection3;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlc_Column21;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlc_Column22;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlc_Column23;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlc_Column24;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlc_Column25;
        private DevExpress.XtraEditors.PanelControl infoPanel;
        private DevExpress.XtraEditors.LabelControl lbl_frequence;
        private DevExpress.XtraEditors.PictureEdit pictureCD;
        private DevExpress.XtraEditors.LabelControl lbl_volume;
        private DevExpress.XtraEditors.LabelControl lbl_length;
        private DevExpress.XtraEditors.LabelControl lbl_console;
        private DevExpress.XtraEditors.LabelControl lbl_status;
        private DevExpress.XtraEditors.LabelControl lbl_bitrate;
        private DevExpress.XtraEditors.LabelControl lbl_selectedtag;
        private DevExpress.XtraEditors.LabelControl lbl_selected;
        private DevExpress.XtraEditors.LabelControl lbl_head5;
        private DevExpress.XtraEditors.LabelControl lbl_head3;
        private DevExpress.XtraEditors.LabelControl lbl_head6;
        private DevExpress.XtraEditors.LabelControl lbl_head7;
        private DevExpress.XtraEditors.LabelControl lbl_head8;
        private DevExpress.XtraEditors.LabelControl lbl_head9;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlc_Column26;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlc_Column27;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlc_Column28;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlc_Column29;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlc_Column30;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlc_Column31;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlc_Column32;
        private DevExpress.XtraBars.BarButtonItem barButtonItem27;
        private DevExpress.XtraBars.BarButtonItem barButtonItem28;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlc_Column33;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlc_Column34;
        private DevExpress.XtraBars.BarButtonItem barButtonItem29;
        private DevExpress.XtraBars.BarButtonItem barButtonItem30;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlc_Column35;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit repositoryItemMemoExEdit1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlc_Column36;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlc_Column37;
        private DevExpress.XtraBars.BarButtonItem barButtonItem31;
        private DevExpress.XtraBars.BarButtonItem barButtonItem32;
        private System.ComponentModel.BackgroundWorker backgroundWorker6;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlc_Column38;
        private DevExpress.XtraBars.BarButtonItem barButtonItem33;
        private DevExpress.XtraEditors.Repository.RepositoryItemTokenEdit repositoryItemTokenEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemTokenEdit repositoryItemTokenEdit2;
        private DevExpress.XtraEditors.Repository.RepositoryItemTokenEdit repositoryItemTokenEdit3;
        private DevExpress.XtraEditors.Repository.RepositoryItemTokenEdit repositoryItemTokenEdit4;
        private DevExpress.XtraEditors.Repository.RepositoryItemTokenEdit repositoryItemTokenEdit5;
        private DevExpress.XtraEditors.Repository.RepositoryItemTokenEdit repositoryItemTokenEdit6;
        private DevExpress.XtraEditors.Repository.RepositoryItemTokenEdit repositoryItemTokenEdit7;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem34;
        private DevExpress.XtraBars.BarButtonItem barButtonItem35;
        private DevExpress.XtraBars.BarButtonItem barButtonItem36;
        private DevExpress.XtraBars.BarButtonItem barButtonItem37;

        /// <summary>
        /// Defaults are set before InitializeComponent, then overwritten by Setting.FormParent once
        /// the controls exist. So the hard-coded values only matter in that short window.
        /// </summary>
        public Explorer(string explorerPath)
        {
            autoCollaps = true;
            showFileInfo = true;
            stringBuilder = new StringBuilder();
            finded = true;
            creating = true;
            InitializeComponent();
            this.Text = explorerPath;
            InitColors();
            this.explorerPath = explorerPath;
            // These three options override the defaults above. ShowAllFiles is read again for each
            // file that SetTreeList appends.
            autoCollaps = Setting.FormParent.AutoCollaps;
            showAllFiles = Setting.FormParent.ShowAllFiles;
            showFileInfo = Setting.FormParent.ShowInfoPanel;
            // The filter handlers are attached before UpdateFilter runs, so any filter change that
            // call makes already reaches them.
            treeList_browser.ColumnFilterChanged += tlc_Folder_ColumnFilterChanged;
            treeList_browser.SubstituteFilter += tlc_Folder_SubstituteFilter;
            UpdateFilter(Setting.FormParent.FilterEnabled, Setting.FormParent.FilterLessDate);
        }

        private void FileBrowser_Load(object sender, EventArgs e)
        {
            // Clears the tree and starts the asynchronous root read before the saved layout is
            // restored. The root nodes may therefore arrive after this handler has finished.
            InitExplorer();

            try
            {
                // A saved layout is applied only when its file exists;
                // treeList_browser_RestoringLayout can still reject it.
                if (System.IO.File.Exists(Setting.TaggerConfig.LayoutFileBrowser))
                    treeList_browser.RestoreLayoutFromXml(Setting.TaggerConfig.LayoutFileBrowser);
                //Set a special columns
                treeList_browser.OptionsFilter.FilterMode = DevExpress.XtraTreeList.FilterMode.Standard;
                // The settings below run after the layout restore, so they win over anything the
                // saved XML holds for these columns.
                this.treeList_browser.Columns[0].FieldName = AO.ON.bbQ(100404);
                this.treeList_browser.Columns[0].UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.Bound;
                // Custom sort mode on the size, changed and created columns means their order
                // comes from a custom comparison, not from the tree list's default value
                // comparison.
                this.tlc_FolderFileSizeHeader.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
                this.tlc_FolderFileSizeHeader.OptionsColumn.AllowSort = true;
                this.tlc_ChangedHeader.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
                this.tlc_ChangedHeader.OptionsColumn.AllowSort = true;
                this.tlc_CreatedHeader.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
                this.tlc_CreatedHeader.OptionsColumn.AllowSort = true;

                this.tlc_Folder.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.Bound;
            }
            catch { }
            // Any failure above is swallowed, so UpdateConfig always runs and the font and cover
            // options are still applied.
            UpdateConfig();
        }

        private void treeList_browser_RestoringLayout(object sender,
            DevExpress.Utils.LayoutAllowEventArgs e)
        {
            // Rejects a saved layout whose version differs from the current LayoutVersion, so an
            // outdated XML file is ignored and the designer layout stays.
            if (!treeList_browser.OptionsLayout.LayoutVersion.Equals(e.PreviousVersion))
                e.Allow = false;
        }

        /// <summary>
        /// Close Form
        /// </summary>
        private void FileBrowser_FormClosing(object sender, FormClosingEventArgs e)
        {
            ReadSongsToAdd();
            TagReader.ClearTreeList(treeList_browser);

            // Runs an ov.gB operation over every node through NodesIterator. Only its pR7
            // collection is used afterwards.
            ov.gB operation = new ov.gB();
            treeList_browser.NodesIterator.DoOperation(operation);

            // The Yes/No question is asked only when pR7 holds at least one entry. Answering No
            // goes straight on to saving the layout and closing.
            if (operation.pR7.Count > 0)
                if (XtraMessageBox.Show(this, AO.ON.bbQ(226190), AO.ON.bbQ(81578), MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==
                    System.Windows.Forms.DialogResult.Yes)
                {
                    try
                    {
                        // If DoReadMP3 throws, the message is shown and e.Cancel keeps the form
                        // open. The return also skips saving the layout and clearing the nodes, so
                        // the tree stays as it was.
                        DoReadMP3(true);
                    }
                    catch (Exception ex)
                    {
                        XtraMessageBox.Show(this, ex.Message, AO.ON.bbQ(81578), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        e.Cancel = true;
                        return;
                    }
                }

            try
            {
                // A failed save is ignored, so the form still closes and the last good layout file
                // stays in place.
                this.treeList_browser.SaveLayoutToXml(Setting.TaggerConfig.LayoutFileBrowser);
            }
            catch { }

            // ClearNodes is wrapped in BeginUnboundLoad/EndUnboundLoad so the tree list updates
            // once, not once per removed node.
            treeList_browser.BeginUnboundLoad();
            treeList_browser.ClearNodes();
            treeList_browser.EndUnboundLoad();

            pictureCD.AllowDrop = false;
        }
  
        /// <summary>
        /// Update Form
        /// </summary>
        public void UpdateConfig()
        {
            // Called on load and from outside the form to reapply the shared TaggerConfig options.
            treeList_browser.OptionsView.AutoWidth = Setting.TaggerConfig.EXPLORER_AutoWidth;
            // Only one of the two cover check items is set to true, based on CoverSaveAsTAG.
            if (Setting.TaggerConfig.CoverSaveAsTAG)
                bbi_CSaveAsTAG.Checked = true;
            else
                bbi_CSaveAsMP3.Checked = true;

            treeList_browser.Appearance.Row.Font = Setting.TaggerConfig.UseFont;
            // Forces the tree list to recalculate its layout so that the new row font takes effect
            // right away.
            treeList_browser.LayoutChanged();
        }

        public string ExplorerPath
        {
            get { return explorerPath; }
        }

        /// <summary>
        /// The setter only stores the value; it does not change any node already shown.
        /// </summary>
        public bool AutoCollaps
        {
            get { return autoCollaps; }
            set
            {
                autoCollaps = value;
            }
        }

        /// <summary>
        /// Refresh Folder if Filter is Set
        /// </summary>
        public bool ShowAllFiles
        {
            // Each set calls RefreshFolder, even when the value is unchanged, because the
            // extension filter in SetTreeList depends on this flag.
            get { return showAllFiles; }
            set
            {
                showAllFiles = value;
                RefreshFolder();
            }
        }

        /// <summary>
        /// Read FileInformation and show it
        /// </summary>
        public bool ShowFileInfo
        {
            get { return showFileInfo; }
            set
            {
                // Showing the panel starts UpdateTimer to fill it. Hiding it blanks every info
                // label and tooltip, and the cover image, so no stale data shows when the panel
                // returns.
                showFileInfo = value;
                infoPanel.Visible = showFileInfo;
                if (showFileInfo)
                {
                    this.UpdateTimer.Start();
                }
                else
                {
                    lbl_selected.Text = String.Empty;
                    lbl_selected.ToolTip = lbl_selected.Text;
                    lbl_selectedtag.Text = String.Empty;
                    lbl_selectedtag.ToolTip = lbl_selectedtag.Text;
                    lbl_frequence.Text = String.Empty;
                    lbl_frequence.ToolTip = lbl_frequence.Text;
                    lbl_bitrate.Text = String.Empty;
                    lbl_bitrate.ToolTip = String.Empty;
                    lbl_volume.Text = String.Empty;
                    lbl_volume.ToolTip = String.Empty;
                    lbl_length.Text = String.Empty;
                    lbl_length.ToolTip = String.Empty;
                    lbl_console.Text = String.Empty;
                    lbl_status.Text = String.Empty;
                    pictureCD.Image = null;
                }
            }
        }

        /// <summary>
        /// Change Colors of corner
        /// </summary>
        internal void InitColors()
        {
            // GrayText is translated through the form's current skin, so the header labels take
            // the skin's muted text colour instead of the fixed system colour.
            System.Drawing.Color labelColor = DevExpress.Skins.CommonSkins.GetSkin(this.LookAndFeel).TranslateColor(System.Drawing.SystemColors.GrayText);
            this.lbl_head9.ForeColor = labelColor;
            this.lbl_head8.ForeColor = labelColor;
            this.lbl_head7.ForeColor = labelColor;
            this.lbl_head6.ForeColor = labelColor;
            this.lbl_head5.ForeColor = labelColor;
            this.lbl_head3.ForeColor = labelColor;
        }

        /// <summary>
        /// Init Drives
        /// </summary>
        public void InitExplorer()
        {
            // The caption shows the volume label, the drive name and the free space in MB. The
            // division is on a long, so 5,368,709,120 free bytes show as 5120.
            try
            {
                dInfo = new DriveInfo(explorerPath);
                if (dInfo.IsReady)
                {
                    barStaticItem1.Caption = String.Format(AO.ON.bbQ(226406), dInfo.VolumeLabel, dInfo.Name, dInfo.TotalFreeSpace / (1024 * 1024));
                }
                else
                {
                    // A drive that exists but is not ready, such as an empty removable drive, gets
                    // a caption built from explorerPath alone.
                    barStaticItem1.Caption = String.Format(AO.ON.bbQ(226458), explorerPath);
                }
            }
            catch
            {
                // If DriveInfo cannot be built for this path, the caption falls back to the raw
                // path.
                barStaticItem1.Caption = explorerPath;
            }
            // The tree is cleared inside an unbound load, but InitDirectory only starts an
            // asynchronous read. The root nodes are appended later by SetTreeList in a separate
            // load.
            treeList_browser.BeginUnboundLoad();
            treeList_browser.ClearNodes();

            // A missing directory or a failed DirectoryInfo leaves the tree empty and adds no
            // error text.
            try
            {
                DirectoryInfo dir = new DirectoryInfo(explorerPath);
                if (dir.Exists)
                    InitDirectory(null, dir);
            }
            catch { }


            treeList_browser.EndUnboundLoad();
        }

        /// <summary>
        /// Fill Nodes
        /// </summary>
        /// <param name="parent">Current Node</param>
        /// <param name="dInfo">DirectoryInfo of the Node</param>
        public void InitDirectory(DevExpress.XtraTreeList.Nodes.TreeListNode parent, System.IO.DirectoryInfo dInfo)
        {
            // A null DirectoryInfo is ignored. A null parent means the entries become root nodes.
            if (dInfo == null)
                return;

            // BeginInvoke on the delegate runs AccessDirectory on a thread-pool thread. The parent
            // node travels as the async state, so CallTreeList knows where to attach the results.
            Explorer.AsyncCaller ac = new AsyncCaller(AccessDirectory);
            ac.BeginInvoke(dInfo, new AsyncCallback(CallTreeList), parent);
        }


        /// <summary>
        /// Runs on the worker thread. An exception here, for example access denied, is not thrown
        /// at this point but is rethrown by EndInvoke in CallTreeList.
        /// </summary>
        private FileSystemInfo[] AccessDirectory(DirectoryInfo parentDir)
        {
            return parentDir.GetFileSystemInfos();
        }

        /// <summary>
        /// Callback of the async directory read, running on the worker thread.
        /// </summary>
        private void CallTreeList(IAsyncResult ar)
        {
            DevExpress.XtraTreeList.Nodes.TreeListNode parent = ar.AsyncState as DevExpress.XtraTreeList.Nodes.TreeListNode;
            try
            {
                // EndInvoke must be called on the same delegate that started the call. It either
                // returns the entries or rethrows the worker's exception into the catch below.
                FileSystemInfo[] items = ((AsyncCaller)((AsyncResult)ar).AsyncDelegate).EndInvoke(ar);

                ar.AsyncWaitHandle.Close();
                // The form may have closed while the read was running. In that case the result is
                // dropped, because touching a disposed form would throw.
                if (this.IsDisposed)
                    return;

                // If the form has no window handle yet, a synchronous empty Invoke on the parent
                // form waits for that form's UI thread to process messages once. Any failure of
                // that call is ignored.
                if (!this.IsHandleCreated)
                {
                    try
                    {
                        Setting.FormParent.Invoke(new MethodInvoker(delegate { }));
                    }
                    catch
                    {
                    }
                }

                if (InvokeRequired || !this.IsHandleCreated)
                {
                    // Waits up to 100 × 20 ms, so about two seconds, for the handle. BeginInvoke
                    // needs one to post the update to the UI thread.
                    for (int i = 0; !this.IsHandleCreated && i < 100; i++)
                    {
                        System.Threading.Thread.Sleep(20);
                    }

                    try
                    {
                        // The tree list must be changed on its own thread, so SetTreeList is
                        // queued there. A failed post, for example when the handle never appears,
                        // is swallowed and the entries are lost.
                        this.BeginInvoke(new MethodInvoker(delegate
                    {
                        SetTreeList(parent, items);

                    }));
                    }
                    catch
                    {

                    }
                }
                else
                {
                    SetTreeList(parent, items);
                }
            }
            catch
            {
                // When the read fails, the parent's expand button is removed so the node no longer
                // looks expandable. A failed read of the root, with a null parent, leaves the tree
                // unchanged.
                if (parent != null && parent.TreeList != null)
                    parent.HasChildren = false;
            }
        }

        /// <summary>
        /// Runs on the UI thread. An empty array adds nothing and clears the expand button of a
        /// non-null parent.
        /// </summary>
        private void SetTreeList(TreeListNode parent, FileSystemInfo[] items)
        {
            if (items.Length > 0)
            {
                this.Cursor = Cursors.WaitCursor;
                treeList_browser.BeginUnboundLoad();
                // Old child nodes are removed first, so reading the same directory again replaces
                // its children rather than adding duplicates.
                if (parent != null) parent.Nodes.Clear();

                foreach (FileSystemInfo i in items)
                {
                    if (i is System.IO.DirectoryInfo)
                    {
                        System.IO.DirectoryInfo result = (System.IO.DirectoryInfo)i;
                        // Node values are, in order: the FileSystemInfo, last write time, creation
                        // time, and size. Directories have no size, so the last value is null.
                        DevExpress.XtraTreeList.Nodes.TreeListNode node = treeList_browser.AppendNode(new object[] { result,
                                                                                                                  result.LastWriteTime,
                                                                                                                  result.CreationTime,
                                                                                                                  null }, parent);
                        // Each subdirectory is marked expandable without reading it. Its real
                        // contents are only known once it is read, and an empty or unreadable one
                        // then loses the button.
                        node.HasChildren = true;
                    }
                    else if (i is System.IO.FileInfo)
                    {
                        System.IO.FileInfo result = (System.IO.FileInfo)i;
                        // Extension includes the leading dot and is lowercased before the lookup.
                        // Keys in both tables must therefore be lowercase with a dot, or files are
                        // hidden when ShowAllFiles is off.
                        if (ShowAllFiles || MediaEntry._audioExts.ContainsKey(result.Extension.ToLower()) || MediaEntry._plsExts.ContainsKey(result.Extension.ToLower()))
                        {
                            // Size is stored in whole KB by integer division: 5000 bytes gives 4,
                            // and a file under 1024 bytes gives 0.
                            DevExpress.XtraTreeList.Nodes.TreeListNode node = treeList_browser.AppendNode(new object[] { result,
                                                                                                                        result.LastWriteTime,
                                                                                                                        result.CreationTime,
                                                                                                                        result.Length / (1024) }, parent);
                            // Files are leaves, so they never show an expand button.
                            node.HasChildren = false;
                        }
                    }
                }
                treeList_browser.EndUnboundLoad();
                this.Cursor = Cursors.Default;
            }
            else
                if (parent != null)
                    parent.HasChildren = false;
        }

        /// <summary>
        /// Get the Image to a Node
        /// </summary>
        /// <param name="tlnFolder">Current Node</param>
        private int GetImageOfTreeList(TreeListNode tlnFolder)
        {
            // Returns 6 for a null node and for any file that matches no group below.
            int groupIndex = 6;
            if (tlnFolder == null)
                return groupIndex;

            // The node's value in tlc_Folder is the FileSystemInfo stored by SetTreeList, so its
            // type tells directories from files.
            if (tlnFolder[tlc_Folder] is System.IO.DirectoryInfo)
            {
                // Directories return 5 when expanded and 4 when collapsed, so the result changes
                // with the node's expanded state.
                if (tlnFolder.Expanded == true)
                    groupIndex = 5;
                else
                    groupIndex = 4;
            }
            else if (tlnFolder[tlc_Folder] is System.IO.FileInfo)
            {
                if (ShowAllFiles)
                {
                    System.IO.FileInfo fInfo = (System.IO.FileInfo)tlnFolder[tlc_Folder];
                    // Extensions in MediaEntry._audioExts return 7. The remaining extensions are
                    // tested against the groups in order, and the first matching group sets the
                    // index from 8 to 15.
                    if (MediaEntry._audioExts.ContainsKey(fInfo.Extension.ToLower()))
                        groupIndex = 7;
                    else
                    {
                        string extension = fInfo.Extension.ToLower();
                        // Group order matters only if a key string appears in more than one list;
                        // the earlier group wins.
                        if (IsOneOf(extension, 20530, 13332, 20628, 20668, 20726, 21002, 20776, 20836, 20904, 20958))
                            groupIndex = 8;
                        else if (IsOneOf(extension, 35988, 226502, 35878, 35890, 226514, 36302, 226526, 226536, 226548, 226558, 226570, 226582, 226594, 226612))
                            groupIndex = 9;
                        else if (IsOneOf(extension, 47768, 226624, 226638, 226650, 226662, 226674, 226688, 226700, 226712))
                            groupIndex = 10;
                        else if (IsOneOf(extension, 116606))
                            groupIndex = 11;
                        else if (IsOneOf(extension, 226724, 116618, 226736, 226748, 226758, 226770))
                            groupIndex = 12;
                        else if (IsOneOf(extension, 226780))
                            groupIndex = 13;
                        else if (IsOneOf(extension, 226792, 116632))
                            groupIndex = 14;
                        else if (IsOneOf(extension, 108128, 226804, 226816, 226828))
                            groupIndex = 15;
                        else
                            groupIndex = 6;
                    }
                }
                else
                {
                    // Without ShowAllFiles, SetTreeList only appends files from the two extension
                    // tables. So anything not in MediaEntry._plsExts returns 7 here.
                    System.IO.FileInfo fInfo = (System.IO.FileInfo)tlnFolder[tlc_Folder];
                    if (MediaEntry._plsExts.ContainsKey(fInfo.Extension.ToLower()))
                        groupIndex = 8;
                    else
                        groupIndex = 7;
                }
            }
            return groupIndex;
        }

        /// <summary>
        /// Returns true at the first key whose AO.ON.bbQ string equals the extension exactly. The
        /// comparison is ordinal and case-sensitive, so callers pass a lowercased extension. An
        /// empty key list returns false.
        /// </summary>
        private static bool IsOneOf(string extension, params int[] keys)
        {
            foreach (int key in keys)
            {
                // AO.ON.bbQ is called again for each key on every check, with no caching here.
                if (extension == AO.ON.bbQ(key))
                    return true;
            }
            return false;
        }
    }
}
