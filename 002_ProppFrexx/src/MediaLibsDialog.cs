/*
 * Lists the extra media libraries held by LibraryManager.Current in a multi-select list box and
 * shows combined statistics for whatever is selected. The list is rebuilt from the manager by
 * FillMediaLibsListbox on load and after every add or refresh; selecting items triggers
 * UpdateStatistics, which sums the selected libraries into the labels below the list. Libraries
 * come in through two browse dialogs or by dropping Explorer paths on the list. Several buttons
 * are wired in InitializeComponent to handlers whose names describe a different button, so trace
 * each Click subscription before changing a handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace ProppFrexx
{
	/// <summary>
	/// Summary description for MediaLibsDialog.
	/// </summary>
	public class MediaLibsDialog : DevExpress.XtraEditors.XtraForm
	{
		#region Fields
      //##########################################################################
      private System.ComponentModel.IContainer components = null;
      private DevExpress.XtraEditors.SimpleButton CloseButton;
      private DevExpress.XtraEditors.SimpleButton OkButton;
      private DevExpress.XtraEditors.ListBoxControl MediaLibsListbox;
      private System.Windows.Forms.OpenFileDialog MediaLibsOpenDialog;
      private DevExpress.XtraEditors.SimpleButton AddMediaLibFolderButton;
      private DevExpress.XtraEditors.SimpleButton AddMediaLibFilesButton;
      private DevExpress.XtraEditors.SimpleButton DeleteMediaLibsButton;
      private System.Windows.Forms.PictureBox pictureBox1;
      private DevExpress.XtraEditors.PanelControl StatisticsPanel;
      /// <summary>
      /// Value labels do not match their names: UpdateStatistics writes totals into label26,
      /// label24, neverPlayedLabel, lastUpdateLabel, label25, lastAccessLabel and historyTldLabel,
      /// while the labels with text set in the designer are fixed captions.
      /// </summary>
      private DevExpress.XtraEditors.LabelControl totalDurationLabel;
      private DevExpress.XtraEditors.LabelControl xLabel;
      private DevExpress.XtraEditors.LabelControl label16;
      private DevExpress.XtraEditors.LabelControl label26;
      private DevExpress.XtraEditors.LabelControl label24;
      private DevExpress.XtraEditors.LabelControl label27;
      private DevExpress.XtraEditors.LabelControl historyHdtsLabel;
      private DevExpress.XtraEditors.LabelControl lastUpdateLabel;
      private DevExpress.XtraEditors.LabelControl neverPlayedLabel;
      private DevExpress.XtraEditors.LabelControl label25;
      private DevExpress.XtraEditors.LabelControl avgTrackDurationLabel;
      private DevExpress.XtraEditors.LabelControl lastAccessLabel;
      private DevExpress.XtraEditors.LabelControl countLibFilesLabel;
      private DevExpress.XtraEditors.LabelControl historyTldLabel;
      private DevExpress.XtraEditors.LabelControl label30;
      private System.Windows.Forms.FolderBrowserDialog FolderBrowserDlg;
      private DevExpress.XtraEditors.SimpleButton AddMediaLibEmptyFolderButton;
      private DevExpress.XtraEditors.SimpleButton RefreshMediaLibsButton;
      private DevExpress.XtraEditors.SimpleButton ExportMediaLibsButton;
		#endregion

		#region Destructor
      //##########################################################################
      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (disposing && components != null)
         {
            // Turning AllowDrop off before the components are disposed stops the list accepting
            // drops once the form is going away; FormClosing does the same earlier.
            MediaLibsListbox.AllowDrop = false;
            components.Dispose();
         }
         base.Dispose(disposing);
      }
		#endregion

		#region Constructor
      //##########################################################################
      public MediaLibsDialog()
		{
         // Skinning is applied before InitializeComponent builds the controls.
         GatewayHelper.DoDxSkinning();
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		#endregion

		#region Event Handlers
      //##########################################################################
      private void MediaLibsDialog_Load(object sender, EventArgs e)
      {
         // The rebuild selects the first item, which raises SelectedIndexChanged and fills the
         // statistics for it.
         FillMediaLibsListbox();
      }

      private void MediaLibsDialog_FormClosing(object sender, FormClosingEventArgs e)
      {
         MediaLibsListbox.AllowDrop = false;
      }

      private void FillMediaLibsListbox()
      {
         this.Cursor = Cursors.WaitCursor;
         // Items are cleared before layout is suspended, so the rebuild always starts from an
         // empty list.
         MediaLibsListbox.Items.Clear();
         MediaLibsListbox.SuspendLayout();
         try
         {
            foreach (MediaLibrary lib in LibraryManager.Current.Libraries.Values)
            {
               // Only libraries flagged as additional are listed; their durations are recalculated
               // first so the totals read later by UpdateStatistics are current.
               if (lib.IsAdditionalLibrary)
               {
                  lib.RecalculateLibraryDuration();
                  MediaLibsListbox.Items.Add(new MediaLibraryLink(lib));
               }
            }
         }
         catch
         {
         }
         // The empty catch means any exception ends the loop early and the items added so far stay
         // in the list.
         MediaLibsListbox.ResumeLayout(true);
         if (MediaLibsListbox.Items.Count > 0)
         {
            MediaLibsListbox.SelectedIndex = 0;
         }
         this.Cursor = Cursors.Default;
      }

      /// <summary>
      /// Has no body; the button's DialogResult of OK is what closes the dialog.
      /// </summary>
      private void OkButton_Click(object sender, EventArgs e)
      {
      }

      private void MediaLibsListbox_DragEnter(object sender, DragEventArgs e)
      {
         e.Effect = DragDropEffects.None;
         // Only file-drop data gets the Copy effect; anything else shows the no-drop cursor and
         // never reaches DragDrop.
         if (e.Data != null && e.Data.GetDataPresent(DataFormats.FileDrop, true))
         {
            e.Effect = DragDropEffects.Copy;
         }
      }

      private void MediaLibsListbox_DragDrop(object sender, DragEventArgs e)
      {
         if (e.Data != null && e.Data.GetDataPresent(DataFormats.FileDrop, true))
         {
            // Passing -1 as position is clamped to 0 inside AddMediaLibs.
            AddMediaLibs(e.Data.GetData(DataFormats.FileDrop, true) as string[], -1, false);
         }
      }

      /// <summary>
      /// Adds each path through the library manager, then rebuilds the list and selects the first
      /// library that was added; fromDialog is not read here.
      /// </summary>
      private void AddMediaLibs(string[] files, int position, bool fromDialog)
      {
         if (files != null && files.Length != 0)
         {
            this.Cursor = Cursors.WaitCursor;
            if (position < 0)
            {
               position = 0;
            }
            MediaLibraryLink firstLink = null;
            foreach (string file in files)
            {
               // A false return skips the path, so paths the manager rejects never get a list item
               // or become firstLink.
               if (LibraryManager.Current.AddLibrary(file, string.Empty, position, true, null, false, false, true, MediaEntryType.Music, false, true))
               {
                  MediaLibraryLink link = new MediaLibraryLink(LibraryManager.Current.Libraries[file]);
                  if (!MediaLibsListbox.Items.Contains(link))
                  {
                     MediaLibsListbox.Items.Add(link);
                  }
                  if (firstLink == null)
                  {
                     firstLink = link;
                  }
               }
            }
            this.Cursor = Cursors.Default;
            // The rebuild replaces every item with new link objects, so whether the next selection
            // finds firstLink depends on how MediaLibraryLink equality is defined.
            FillMediaLibsListbox();
            if (firstLink != null)
            {
               MediaLibsListbox.SelectedItem = firstLink;
            }
         }
      }

      private void AddFolderButton_Click(object sender, EventArgs e)
      {
         // Both the Add Folder and Empty Folder buttons call this handler; the new-folder button
         // is offered only when the sender is the Empty Folder button.
         FolderBrowserDlg.ShowNewFolderButton = sender == AddMediaLibEmptyFolderButton;
         if (DialogResult.OK == FolderBrowserDlg.ShowDialog(this))
         {
            AddMediaLibs(new string[] { FolderBrowserDlg.SelectedPath }, 0, true);
         }
      }

      /// <summary>
      /// Runs for the Add Lib File button; the open dialog allows several files, and all chosen
      /// names are added at position 0.
      /// </summary>
      private void AddMediaLibFolderButton_Click(object sender, EventArgs e)
      {
         if (DialogResult.OK == MediaLibsOpenDialog.ShowDialog(this))
         {
            AddMediaLibs(MediaLibsOpenDialog.FileNames, 0, true);
         }
      }

      /// <summary>
      /// Runs for the Remove button and unregisters each selected library from the manager.
      /// </summary>
      private void AddMediaLibFilesButton_Click(object sender, EventArgs e)
      {
         if (MediaLibsListbox.SelectedIndex >= 0)
         {
            // Walking the selected indices from highest to lowest keeps the lower indices valid
            // while items are removed by index.
            for (int i = MediaLibsListbox.SelectedIndices.Count - 1; i >= 0; i--)
            {
               MediaLibrary lib = LibraryManager.Current.FindLibrary(MediaLibsListbox.Items[MediaLibsListbox.SelectedIndices[i]] as MediaLibraryLink);
               if (lib != null)
               {
                  MediaLibsListbox.Items.RemoveAt(MediaLibsListbox.SelectedIndices[i]);
                  LibraryManager.Current.RemoveLibrary(lib.Filename);
               }
            }
         }
      }

      /// <summary>
      /// Runs for the Refresh button; list entries that are existing folders are gathered and
      /// refreshed together, every other library is refreshed one at a time.
      /// </summary>
      private void DeleteMediaLibsButton_Click(object sender, EventArgs e)
      {
         if (MediaLibsListbox.SelectedIndex >= 0)
         {
            this.Cursor = Cursors.WaitCursor;
            List<MediaLibrary> folderLibs = new List<MediaLibrary>();
            for (int i = 0; i < MediaLibsListbox.SelectedIndices.Count; i++)
            {
               MediaLibrary lib = LibraryManager.Current.FindLibrary(MediaLibsListbox.Items[MediaLibsListbox.SelectedIndices[i]] as MediaLibraryLink);
               if (lib != null)
               {
                  // A library counts as a folder library only if it is a MediaLibraryFile whose
                  // Filename is an existing directory.
                  if (lib is MediaLibraryFile && Directory.Exists(lib.Filename))
                  {
                     folderLibs.Add(lib);
                  }
                  else
                  {
                     LibraryManager.Current.RefreshLibrary(lib, false, true, false);
                  }
               }
            }
            // Called even when folderLibs is empty; the message box below appears only if at least
            // one folder library was queued.
            LibraryManager.Current.RefreshLibraries(folderLibs);
            this.Cursor = Cursors.Default;
            if (folderLibs.Count > 0)
            {
               DevExpress.XtraEditors.XtraMessageBox.Show(this, string.Format("{0} folder libraries are being refreshed in the background.", folderLibs.Count), "Refresh Libraries", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
         }
         // The list is rebuilt even when nothing was selected.
         FillMediaLibsListbox();
      }

      /// <summary>
      /// Runs for the Export button and opens ExportMediaLibs modally, disposing it when it closes.
      /// </summary>
      private void AddMediaLibEmptyFolderButton_Click(object sender, EventArgs e)
      {
         using (ExportMediaLibs dlg = new ExportMediaLibs())
         {
            dlg.ShowDialog(this);
         }
      }

      private void MediaLibsListbox_SelectedIndexChanged(object sender, EventArgs e)
      {
         UpdateStatistics();
      }

      private void UpdateStatistics()
      {
         // Minimum values act as "no data" markers; each label below is cleared instead of showing
         // a zero or DateTime.MinValue.
         TimeSpan totalDuration = TimeSpan.Zero;
         TimeSpan avgDuration = TimeSpan.Zero;
         DateTime lastAccess = DateTime.MinValue;
         DateTime lastRefresh = DateTime.MinValue;
         int maxHistory = 0;
         int historyCount = 0;
         int trackHits = 0;
         int historyHits = 0;
         int trackCount = 0;
         if (MediaLibsListbox.SelectedIndex >= 0)
         {
            // Durations and counters are summed across the selection, while access and refresh
            // times keep the latest value seen.
            for (int i = MediaLibsListbox.SelectedIndices.Count - 1; i >= 0; i--)
            {
               MediaLibrary lib = LibraryManager.Current.FindLibrary(MediaLibsListbox.Items[MediaLibsListbox.SelectedIndices[i]] as MediaLibraryLink);
               if (lib != null)
               {
                  totalDuration += lib.SumDuration;
                  if (lib.LastAccess > lastAccess)
                  {
                     lastAccess = lib.LastAccess;
                  }
                  if (lib.LastRefresh > lastRefresh)
                  {
                     lastRefresh = lib.LastRefresh;
                  }
                  maxHistory += lib.MaxHistory;
                  historyCount += lib.HistoryCount;
                  trackHits += lib.TrackHits;
                  historyHits += lib.HistoryHits;
                  trackCount += lib.TrackCount;
                  // The full path is shown only when exactly one library is selected; with several
                  // it is blanked.
                  if (MediaLibsListbox.SelectedIndices.Count == 1)
                  {
                     label30.Text = lib.Filename;
                     label30.ToolTip = label30.Text;
                  }
                  else
                  {
                     label30.Text = string.Empty;
                     label30.ToolTip = label30.Text;
                  }
               }
            }
            if (trackCount > 0)
            {
               // Average is total over summed track count, e.g. 90 minutes across 30 tracks gives
               // 3 minutes; the guard avoids dividing by zero.
               avgDuration = TimeSpan.FromMilliseconds(totalDuration.TotalMilliseconds / trackCount);
            }
         }
         if (totalDuration > TimeSpan.Zero)
            label26.Text = PlayerHelper.Duration2String(totalDuration);
         else
            label26.Text = string.Empty;
         if (avgDuration > TimeSpan.Zero)
            label24.Text = PlayerHelper.Duration2String(avgDuration);
         else
            label24.Text = string.Empty;
         if (lastAccess > DateTime.MinValue)
            neverPlayedLabel.Text = lastAccess.ToString();
         else
            neverPlayedLabel.Text = string.Empty;
         if (lastRefresh > DateTime.MinValue)
            lastUpdateLabel.Text = lastRefresh.ToString();
         else
            lastUpdateLabel.Text = string.Empty;
         // Shown as "max/count", e.g. libraries with MaxHistory 50 and 20 and HistoryCount 10 and
         // 5 give "70/15".
         if (maxHistory > 0 || historyCount > 0)
            label25.Text = string.Format("{0}/{1}", maxHistory, historyCount);
         else
            label25.Text = string.Empty;
         // Shown as "trackHits/historyHits" and blanked only when both sums are zero.
         if (trackHits > 0 || historyHits > 0)
            lastAccessLabel.Text = string.Format("{0}/{1}", trackHits, historyHits);
         else
            lastAccessLabel.Text = string.Empty;
         if (trackCount > 0)
            historyTldLabel.Text = trackCount.ToString();
         else
            historyTldLabel.Text = string.Empty;
      }

      private void MediaLibsDialog_HelpButtonClicked(object sender, CancelEventArgs e)
      {
         HelpHelper.ShowHelp(this, this.Text);
         // Cancelling stops the form's built-in help mode after the help topic named by the window
         // title is shown.
         e.Cancel = true;
      }
		#endregion

		#region Designer generated code
      //##########################################################################
      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProppFrexx.MediaLibsDialog));
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem2 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip3 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem3 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem3 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip4 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem4 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem4 = new DevExpress.Utils.ToolTipItem();
            this.CloseButton = new DevExpress.XtraEditors.SimpleButton();
            this.OkButton = new DevExpress.XtraEditors.SimpleButton();
            this.MediaLibsListbox = new DevExpress.XtraEditors.ListBoxControl();
            this.MediaLibsOpenDialog = new System.Windows.Forms.OpenFileDialog();
            this.AddMediaLibFolderButton = new DevExpress.XtraEditors.SimpleButton();
            this.AddMediaLibFilesButton = new DevExpress.XtraEditors.SimpleButton();
            this.DeleteMediaLibsButton = new DevExpress.XtraEditors.SimpleButton();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.StatisticsPanel = new DevExpress.XtraEditors.PanelControl();
            this.countLibFilesLabel = new DevExpress.XtraEditors.LabelControl();
            this.avgTrackDurationLabel = new DevExpress.XtraEditors.LabelControl();
            this.xLabel = new DevExpress.XtraEditors.LabelControl();
            this.historyHdtsLabel = new DevExpress.XtraEditors.LabelControl();
            this.label16 = new DevExpress.XtraEditors.LabelControl();
            this.lastUpdateLabel = new DevExpress.XtraEditors.LabelControl();
            this.lastAccessLabel = new DevExpress.XtraEditors.LabelControl();
            this.label24 = new DevExpress.XtraEditors.LabelControl();
            this.label25 = new DevExpress.XtraEditors.LabelControl();
            this.neverPlayedLabel = new DevExpress.XtraEditors.LabelControl();
            this.label26 = new DevExpress.XtraEditors.LabelControl();
            this.label27 = new DevExpress.XtraEditors.LabelControl();
            this.totalDurationLabel = new DevExpress.XtraEditors.LabelControl();
            this.label30 = new DevExpress.XtraEditors.LabelControl();
            this.historyTldLabel = new DevExpress.XtraEditors.LabelControl();
            this.FolderBrowserDlg = new System.Windows.Forms.FolderBrowserDialog();
            this.AddMediaLibEmptyFolderButton = new DevExpress.XtraEditors.SimpleButton();
            this.RefreshMediaLibsButton = new DevExpress.XtraEditors.SimpleButton();
            this.ExportMediaLibsButton = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.MediaLibsListbox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StatisticsPanel)).BeginInit();
            this.StatisticsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // CloseButton
            // 
            this.CloseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CloseButton.Location = new System.Drawing.Point(413, 298);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(75, 23);
            this.CloseButton.TabIndex = 17;
            this.CloseButton.Text = "&Close";
            // 
            // OkButton
            // 
            this.OkButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OkButton.Location = new System.Drawing.Point(413, 267);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(75, 23);
            this.OkButton.TabIndex = 16;
            this.OkButton.Text = "&Ok";
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // MediaLibsListbox
            // 
            this.MediaLibsListbox.AllowDrop = true;
            this.MediaLibsListbox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.MediaLibsListbox.Location = new System.Drawing.Point(12, 12);
            this.MediaLibsListbox.Name = "MediaLibsListbox";
            this.MediaLibsListbox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.MediaLibsListbox.Size = new System.Drawing.Size(387, 230);
            this.MediaLibsListbox.SortOrder = System.Windows.Forms.SortOrder.Ascending;
            this.MediaLibsListbox.TabIndex = 0;
            this.MediaLibsListbox.SelectedIndexChanged += new System.EventHandler(this.MediaLibsListbox_SelectedIndexChanged);
            this.MediaLibsListbox.DragDrop += new System.Windows.Forms.DragEventHandler(this.MediaLibsListbox_DragDrop);
            this.MediaLibsListbox.DragEnter += new System.Windows.Forms.DragEventHandler(this.MediaLibsListbox_DragEnter);
            // 
            // MediaLibsOpenDialog
            // 
            this.MediaLibsOpenDialog.DefaultExt = "plml";
            this.MediaLibsOpenDialog.Filter = resources.GetString("MediaLibsOpenDialog.Filter");
            this.MediaLibsOpenDialog.Multiselect = true;
            this.MediaLibsOpenDialog.SupportMultiDottedExtensions = true;
            this.MediaLibsOpenDialog.Title = "Select one or more library files";
            // 
            // AddMediaLibFolderButton
            // 
            this.AddMediaLibFolderButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.AddMediaLibFolderButton.Location = new System.Drawing.Point(413, 12);
            this.AddMediaLibFolderButton.Name = "AddMediaLibFolderButton";
            this.AddMediaLibFolderButton.Size = new System.Drawing.Size(75, 23);
            toolTipTitleItem1.Text = "Single-click to browse for your music folders.\n";
            toolTipItem1.LeftIndent = 6;
            toolTipItem1.Text = "Tip: You can also drag music folders from Windows Explorer onto the list.";
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            this.AddMediaLibFolderButton.SuperTip = superToolTip1;
            this.AddMediaLibFolderButton.TabIndex = 1;
            this.AddMediaLibFolderButton.Text = "Add Folder";
            this.AddMediaLibFolderButton.Click += new System.EventHandler(this.AddFolderButton_Click);
            // 
            // AddMediaLibFilesButton
            // 
            this.AddMediaLibFilesButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.AddMediaLibFilesButton.Location = new System.Drawing.Point(413, 44);
            this.AddMediaLibFilesButton.Name = "AddMediaLibFilesButton";
            this.AddMediaLibFilesButton.Size = new System.Drawing.Size(75, 23);
            toolTipTitleItem2.Text = "Single-click to browse for your favorite music libraries.\n";
            toolTipItem2.LeftIndent = 6;
            toolTipItem2.Text = "Tip: You can also drag library files from Windows Explorer onto the list.";
            superToolTip2.Items.Add(toolTipTitleItem2);
            superToolTip2.Items.Add(toolTipItem2);
            this.AddMediaLibFilesButton.SuperTip = superToolTip2;
            this.AddMediaLibFilesButton.TabIndex = 5;
            this.AddMediaLibFilesButton.Text = "Add Lib File";
            this.AddMediaLibFilesButton.Click += new System.EventHandler(this.AddMediaLibFolderButton_Click);
            // 
            // DeleteMediaLibsButton
            // 
            this.DeleteMediaLibsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.DeleteMediaLibsButton.Location = new System.Drawing.Point(413, 73);
            this.DeleteMediaLibsButton.Name = "DeleteMediaLibsButton";
            this.DeleteMediaLibsButton.Size = new System.Drawing.Size(75, 23);
            toolTipTitleItem3.Text = "Remove the selected library/libraries";
            toolTipItem3.LeftIndent = 6;
            toolTipItem3.Text = "Removing a library only removes the library file. It does not delete anything fr" +
                "om your hard drive.";
            superToolTip3.Items.Add(toolTipTitleItem3);
            superToolTip3.Items.Add(toolTipItem3);
            this.DeleteMediaLibsButton.SuperTip = superToolTip3;
            this.DeleteMediaLibsButton.TabIndex = 6;
            this.DeleteMediaLibsButton.Text = "Remove";
            this.DeleteMediaLibsButton.Click += new System.EventHandler(this.AddMediaLibFilesButton_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox1.BackgroundImage")));
            this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pictureBox1.ErrorImage = null;
            this.pictureBox1.InitialImage = null;
            this.pictureBox1.Location = new System.Drawing.Point(413, 131);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(75, 53);
            this.pictureBox1.TabIndex = 6;
            this.pictureBox1.TabStop = false;
            // 
            // StatisticsPanel
            // 
            this.StatisticsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.StatisticsPanel.Controls.Add(this.countLibFilesLabel);
            this.StatisticsPanel.Controls.Add(this.avgTrackDurationLabel);
            this.StatisticsPanel.Controls.Add(this.xLabel);
            this.StatisticsPanel.Controls.Add(this.historyHdtsLabel);
            this.StatisticsPanel.Controls.Add(this.label16);
            this.StatisticsPanel.Controls.Add(this.historyTldLabel);
            this.StatisticsPanel.Controls.Add(this.lastUpdateLabel);
            this.StatisticsPanel.Controls.Add(this.lastAccessLabel);
            this.StatisticsPanel.Controls.Add(this.label24);
            this.StatisticsPanel.Controls.Add(this.label25);
            this.StatisticsPanel.Controls.Add(this.neverPlayedLabel);
            this.StatisticsPanel.Controls.Add(this.label26);
            this.StatisticsPanel.Controls.Add(this.label27);
            this.StatisticsPanel.Controls.Add(this.totalDurationLabel);
            this.StatisticsPanel.Location = new System.Drawing.Point(12, 267);
            this.StatisticsPanel.Name = "StatisticsPanel";
            this.StatisticsPanel.Size = new System.Drawing.Size(387, 52);
            this.StatisticsPanel.TabIndex = 15;
            // 
            // countLibFilesLabel
            // 
            this.countLibFilesLabel.Appearance.ForeColor = System.Drawing.Color.DimGray;
            this.countLibFilesLabel.Location = new System.Drawing.Point(275, 36);
            this.countLibFilesLabel.Name = "countLibFilesLabel";
            this.countLibFilesLabel.Size = new System.Drawing.Size(33, 13);
            this.countLibFilesLabel.TabIndex = 12;
            this.countLibFilesLabel.Text = "tracks:";
            // 
            // avgTrackDurationLabel
            // 
            this.avgTrackDurationLabel.Appearance.ForeColor = System.Drawing.Color.DimGray;
            this.avgTrackDurationLabel.Location = new System.Drawing.Point(138, 36);
            this.avgTrackDurationLabel.Name = "avgTrackDurationLabel";
            this.avgTrackDurationLabel.Size = new System.Drawing.Size(22, 13);
            this.avgTrackDurationLabel.TabIndex = 10;
            this.avgTrackDurationLabel.Text = "avg.:";
            // 
            // xLabel
            // 
            this.xLabel.Appearance.ForeColor = System.Drawing.Color.DimGray;
            this.xLabel.Location = new System.Drawing.Point(5, 36);
            this.xLabel.Name = "xLabel";
            this.xLabel.Size = new System.Drawing.Size(38, 13);
            this.xLabel.TabIndex = 8;
            this.xLabel.Text = "length:";
            // 
            // historyHdtsLabel
            // 
            this.historyHdtsLabel.Appearance.ForeColor = System.Drawing.Color.DimGray;
            this.historyHdtsLabel.Location = new System.Drawing.Point(198, 20);
            this.historyHdtsLabel.Name = "historyHdtsLabel";
            this.historyHdtsLabel.Size = new System.Drawing.Size(65, 13);
            this.historyHdtsLabel.TabIndex = 6;
            this.historyHdtsLabel.Text = "History/hits:";
            // 
            // label16
            // 
            this.label16.Appearance.ForeColor = System.Drawing.Color.DimGray;
            this.label16.Location = new System.Drawing.Point(5, 20);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(60, 13);
            this.label16.TabIndex = 4;
            this.label16.Text = "Last access:";
            // 
            // lastUpdateLabel
            // 
            this.lastUpdateLabel.Location = new System.Drawing.Point(275, 20);
            this.lastUpdateLabel.Name = "lastUpdateLabel";
            this.lastUpdateLabel.Size = new System.Drawing.Size(0, 13);
            this.lastUpdateLabel.TabIndex = 7;
            // 
            // lastAccessLabel
            // 
            this.lastAccessLabel.Location = new System.Drawing.Point(166, 36);
            this.lastAccessLabel.Name = "lastAccessLabel";
            this.lastAccessLabel.Size = new System.Drawing.Size(0, 13);
            this.lastAccessLabel.TabIndex = 11;
            // 
            // label24
            // 
            this.label24.Location = new System.Drawing.Point(275, 4);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(0, 13);
            this.label24.TabIndex = 3;
            // 
            // label25
            // 
            this.label25.Location = new System.Drawing.Point(49, 36);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(0, 13);
            this.label25.TabIndex = 9;
            // 
            // neverPlayedLabel
            // 
            this.neverPlayedLabel.Location = new System.Drawing.Point(84, 20);
            this.neverPlayedLabel.Name = "neverPlayedLabel";
            this.neverPlayedLabel.Size = new System.Drawing.Size(0, 13);
            this.neverPlayedLabel.TabIndex = 5;
            // 
            // label26
            // 
            this.label26.Location = new System.Drawing.Point(84, 4);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(0, 13);
            this.label26.TabIndex = 1;
            // 
            // label27
            // 
            this.label27.Appearance.ForeColor = System.Drawing.Color.DimGray;
            this.label27.Location = new System.Drawing.Point(198, 4);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(71, 13);
            this.label27.TabIndex = 2;
            this.label27.Text = "Total duration:";
            // 
            // totalDurationLabel
            // 
            this.totalDurationLabel.Appearance.ForeColor = System.Drawing.Color.DimGray;
            this.totalDurationLabel.Location = new System.Drawing.Point(5, 4);
            this.totalDurationLabel.Name = "totalDurationLabel";
            this.totalDurationLabel.Size = new System.Drawing.Size(72, 13);
            this.totalDurationLabel.TabIndex = 0;
            this.totalDurationLabel.Text = "Statistics about:";
            // 
            // label30
            // 
            this.label30.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label30.Appearance.ForeColor = System.Drawing.Color.DimGray;
            this.label30.Appearance.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisPath;
            this.label30.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.label30.Location = new System.Drawing.Point(12, 248);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(387, 13);
            this.label30.TabIndex = 14;
            // 
            // historyTldLabel
            // 
            this.historyTldLabel.Location = new System.Drawing.Point(314, 36);
            this.historyTldLabel.Name = "historyTldLabel";
            this.historyTldLabel.Size = new System.Drawing.Size(0, 13);
            this.historyTldLabel.TabIndex = 13;
            // 
            // FolderBrowserDlg
            // 
            this.FolderBrowserDlg.Description = "Please select a music folder:";
            this.FolderBrowserDlg.ShowNewFolderButton = false;
            // 
            // AddMediaLibEmptyFolderButton
            // 
            this.AddMediaLibEmptyFolderButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.AddMediaLibEmptyFolderButton.Location = new System.Drawing.Point(413, 102);
            this.AddMediaLibEmptyFolderButton.Name = "AddMediaLibEmptyFolderButton";
            this.AddMediaLibEmptyFolderButton.Size = new System.Drawing.Size(75, 23);
            toolTipTitleItem4.Text = "Automatically create a library in an empty folder";
            toolTipItem4.LeftIndent = 6;
            toolTipItem4.Text = "You might want to use this with the Folder Monitor option.";
            superToolTip4.Items.Add(toolTipTitleItem4);
            superToolTip4.Items.Add(toolTipItem4);
            this.AddMediaLibEmptyFolderButton.SuperTip = superToolTip4;
            this.AddMediaLibEmptyFolderButton.TabIndex = 5;
            this.AddMediaLibEmptyFolderButton.Text = "Empty Folder";
            this.AddMediaLibEmptyFolderButton.Click += new System.EventHandler(this.AddFolderButton_Click);
            // 
            // RefreshMediaLibsButton
            // 
            this.RefreshMediaLibsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.RefreshMediaLibsButton.Location = new System.Drawing.Point(413, 190);
            this.RefreshMediaLibsButton.Name = "RefreshMediaLibsButton";
            this.RefreshMediaLibsButton.Size = new System.Drawing.Size(75, 23);
            this.RefreshMediaLibsButton.TabIndex = 7;
            this.RefreshMediaLibsButton.Text = "Refresh";
            this.RefreshMediaLibsButton.Click += new System.EventHandler(this.DeleteMediaLibsButton_Click);
            // 
            // ExportMediaLibsButton
            // 
            this.ExportMediaLibsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ExportMediaLibsButton.Location = new System.Drawing.Point(413, 219);
            this.ExportMediaLibsButton.Name = "ExportMediaLibsButton";
            this.ExportMediaLibsButton.Size = new System.Drawing.Size(75, 23);
            this.ExportMediaLibsButton.TabIndex = 8;
            this.ExportMediaLibsButton.Text = "Export...";
            this.ExportMediaLibsButton.Click += new System.EventHandler(this.AddMediaLibEmptyFolderButton_Click);
            // 
            // MediaLibsDialog
            // 
            this.AcceptButton = this.OkButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CloseButton;
            this.ClientSize = new System.Drawing.Size(500, 333);
            this.Controls.Add(this.label30);
            this.Controls.Add(this.StatisticsPanel);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.MediaLibsListbox);
            this.Controls.Add(this.OkButton);
            this.Controls.Add(this.DeleteMediaLibsButton);
            this.Controls.Add(this.AddMediaLibEmptyFolderButton);
            this.Controls.Add(this.AddMediaLibFilesButton);
            this.Controls.Add(this.AddMediaLibFolderButton);
            this.Controls.Add(this.CloseButton);
            this.Controls.Add(this.RefreshMediaLibsButton);
            this.Controls.Add(this.ExportMediaLibsButton);
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MediaLibsDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Library Manager";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.MediaLibsDialog_HelpButtonClicked);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MediaLibsDialog_FormClosing);
            this.Load += new System.EventHandler(this.MediaLibsDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.MediaLibsListbox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StatisticsPanel)).EndInit();
            this.StatisticsPanel.ResumeLayout(false);
            this.StatisticsPanel.PerformLayout();
            this.ResumeLayout(false);

      }

		#endregion	

	}
}
