/*
 * Shows a modal dialog that lists the playlist names passed in by the caller, along with a lookup
 * of tracks keyed by path. Selecting a name shows its entry count, and double-clicking one opens a
 * numbered list of its track names in an Info dialog. OK stores the selected name and closes with
 * DialogResult.OK. New closes with DialogResult.Yes and leaves the name empty, and Cancel closes
 * with DialogResult.Cancel.
 */
using DevExpress.Data.Access;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using Ek;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace ProppFrexx
{
    /// <summary>
    /// Trägt die Wiedergabelisten im Dialogfenster zur Auswahl ein.
    /// </summary>
    public class SelectPlaylist : XtraForm
    {
        /// <summary>
        /// Stays empty unless OK is pressed, and becomes null if OK is pressed with nothing
        /// selected.
        /// </summary>
        string selectedPlaylistName = String.Empty;

        private IContainer components = null;
        private LabelControl lblMessage;
        private ListBoxControl lstPlaylist;
        private SimpleButton btnOK;
        private SimpleButton btnCancel;
		private LabelControl lblCount;
        private SimpleButton btnInfo;

        Dictionary<string, MediaEntry> trackDict;
        /// <summary>
        /// Maps each playlist name to its track paths, and each path is looked up in trackDict.
        /// </summary>
        Dictionary<string, List<string>> playlists;

        public string SelectedPlaylistName
        {
            get { return selectedPlaylistName; }
        }

        public SelectPlaylist(Dictionary<string, List<string>> playlists, Dictionary<string, MediaEntry> trackDict)
		{
            InitializeComponent();

            this.playlists = playlists;
            this.trackDict = trackDict;

            lstPlaylist.BeginUpdate();
            foreach (string name in playlists.Keys)
            {
                lstPlaylist.Items.Add(name);
            }
            lstPlaylist.EndUpdate();

            // The list sorts ascending, so this selects the alphabetically first name rather than
            // the first key, and the change also fills lblCount.
            lstPlaylist.SelectedIndex = 0;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
            // btnOK's DialogResult is OK, so the form closes after this handler runs.
            selectedPlaylistName = lstPlaylist.SelectedItem as string;
        }

        private void barButtonCancel_ItemClick(object sender, EventArgs e)
        {
            // Yes differs from the OK and Cancel results, so the caller can tell that New was
            // pressed.
            DialogResult = System.Windows.Forms.DialogResult.Yes;
            Close();
        }

        private void lstPlaylist_DoubleClick(object sender, EventArgs e)
        {
            string playlist = (lstPlaylist.SelectedItem as string);

            if ( playlist != null )
            {
                List<string> entries = playlists[playlist];

                using (Info info = new Info())
                {
                    info.Text = "Playlist: " + playlist;

                    StringBuilder sb = new StringBuilder();

                    int i = 1;
                    // Each path must be a key in trackDict or the indexer throws, and two paths
                    // produce the lines "1: name" and "2: name".
                    foreach (string path in entries)
                    {
                        MediaEntry me = trackDict[path];

                        sb.AppendFormat("{0}: {1}", i, me.Trackname);
                        sb.Append(Environment.NewLine);

                        i++;
                    }

                    info.memoEditMessage.Text = sb.ToString();

                    info.ShowDialog(this);
                }
            }
        }

        private void lstPlaylist_SelectedIndexChanged(object sender, EventArgs e)
        {
            string playlist = (lstPlaylist.SelectedItem as string);

            if (playlist != null)
            {
                List<string> entries = playlists[playlist];
                lblCount.Text = String.Format("entries : {0}", entries.Count);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Also makes Enter trigger OK and Escape trigger Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            SuperToolTip superToolTip1 = new SuperToolTip();
            ToolTipTitleItem toolTipTitleItem1 = new ToolTipTitleItem();
            ToolTipItem toolTipItem1 = new ToolTipItem();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SelectPlaylist));
            this.lblMessage = new LabelControl();
            this.lstPlaylist = new ListBoxControl();
            this.btnOK = new SimpleButton();
            this.btnCancel = new SimpleButton();
            this.lblCount = new LabelControl();
            this.btnInfo = new SimpleButton();
            ((ISupportInitialize)(this.lstPlaylist)).BeginInit();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.lblMessage.Appearance.Options.UseTextOptions = true;
            this.lblMessage.Appearance.TextOptions.HAlignment = HorzAlignment.Center;
            this.lblMessage.Appearance.TextOptions.WordWrap = WordWrap.NoWrap;
            this.lblMessage.AutoSizeMode = LabelAutoSizeMode.None;
            this.lblMessage.Location = new Point(12, 12);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new Size(290, 32);
            this.lblMessage.TabIndex = 0;
            this.lblMessage.Text = "Please select a playlist:";
            // 
            // lstPlaylist
            // 
            this.lstPlaylist.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.lstPlaylist.Location = new Point(12, 50);
            this.lstPlaylist.Name = "lstPlaylist";
            this.lstPlaylist.Size = new Size(290, 129);
            this.lstPlaylist.SortOrder = SortOrder.Ascending;
            toolTipTitleItem1.Text = "Playlists";
            toolTipItem1.LeftIndent = 6;
            toolTipItem1.Text = "Double-click a playlist to show its entries.";
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            this.lstPlaylist.SuperTip = superToolTip1;
            this.lstPlaylist.TabIndex = 1;
            this.lstPlaylist.DoubleClick += new EventHandler(this.lstPlaylist_DoubleClick);
            this.lstPlaylist.SelectedIndexChanged += new EventHandler(this.lstPlaylist_SelectedIndexChanged);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(172, 185);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(62, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.ToolTip = "Use the selected playlist";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(240, 185);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(62, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.ToolTip = "Close without selecting a playlist";
            // 
            // lblCount
            // 
            this.lblCount.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.lblCount.Location = new Point(12, 190);
            this.lblCount.Name = "lblCount";
            this.lblCount.Size = new Size(35, 13);
            this.lblCount.TabIndex = 4;
            this.lblCount.Text = "entries";
            // 
            // btnInfo
            // 
            this.btnInfo.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnInfo.Location = new Point(104, 185);
            this.btnInfo.Name = "btnInfo";
            this.btnInfo.Size = new Size(62, 23);
            this.btnInfo.TabIndex = 2;
            this.btnInfo.Text = "New";
            this.btnInfo.ToolTip = "Close and continue without an existing playlist";
            this.btnInfo.Click += new EventHandler(this.barButtonCancel_ItemClick);
            // 
            // SelectPlaylist
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(314, 220);
            this.Controls.Add(this.lblCount);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnInfo);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lstPlaylist);
            this.Controls.Add(this.lblMessage);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(300, 200);
            this.Name = "SelectPlaylist";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Select Playlist";
            ((ISupportInitialize)(this.lstPlaylist)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
