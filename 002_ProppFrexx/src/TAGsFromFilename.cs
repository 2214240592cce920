/*
 * Sets tag fields for a set of explorer tree nodes by matching each file's name against a macro
 * pattern. The constructor loads the saved pattern and shows the first selected file. The arrow
 * buttons on the file name box move through the selection, and CheckShowInfo previews the fields
 * the pattern pulls from the shown name. On OK the pattern is saved back to the configuration.
 * Each selected file then gets a MediaEntry (reused from the node's Tag or newly made), has its
 * tags loaded if they are absent, has the pattern applied, and is checked and passed back to the
 * explorer. _currentIndex is the cursor into _selection that the constructor and the navigation
 * handler share.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace ProppFrexx
{
    public class TAGsFromFilename : XtraForm
    {
        #region Fields
        private Explorer                             _explorer;
        /// <summary>
        /// Nodes the pattern is applied to on OK; each is expected to hold a FileInfo in the column
        /// read throughout this class.
        /// </summary>
        private List<TreeListNode>                   _selection;
        /// <summary>
        /// Position of the file shown in buttonEditFilename, kept between 0 and _selection.Count -
        /// 1 by the navigation handler.
        /// </summary>
        private int                                  _currentIndex;
        private IContainer components;
        private SimpleButton                                buttonCancel;
        private SimpleButton                                buttonOK;
        private LabelControl                                labelFileCount;
        private LabelControl                                labelPattern;
        private ComboBoxEdit                                comboBoxEditPattern;
        private LabelControl                                labelFilename;
        private ListBoxControl                              listBoxControlPreview;
        private LabelControl                                labelPreview;
        private ButtonEdit                                  buttonEditFilename;
        #endregion

        #region Constructors
        public TAGsFromFilename(List<TreeListNode> selection,
            Explorer explorer)
        {
            Ek.YJ.TnqDxz();
            InitializeComponent();
            _explorer   = explorer;
            _selection  = selection;
            // Restores the pattern last saved by buttonOK_Click, so the dialog opens with the
            // previous choice.
            comboBoxEditPattern.Text = xP.Ga.Config.FilenameToTAGPattern;
            // With an empty selection the file name stays blank and the counter reads 1 of 0,
            // because _currentIndex keeps its default of 0.
            if( _selection.Count > 0 )
            {
                _currentIndex = 0;
                FileInfo fi   =
                    _selection[_currentIndex][AO.ON.bbQ(100404)] as FileInfo;
                buttonEditFilename.Text = fi.FullName;
                CheckShowInfo();
            }
            // The label's Tag holds the format string; for the first of 3 files it receives 1 and
            // 3.
            labelFileCount.Text  = string.Format(labelFileCount.Tag as string,
                _currentIndex + 1, _selection.Count );
        }
        #endregion

        #region Private methods
        private void TAGsFromFilename_FormClosed( object sender,
            FormClosedEventArgs e )
        {
            // Drops the references on close; buttonOK_Click tests _explorer for null before using
            // the selection.
            _explorer   = null;
            _selection  = null;
        }

        private void buttonOK_Click( object sender, EventArgs e )
        {
            // The pattern is stored even when no node ends up being processed.
            xP.Ga.Config.FilenameToTAGPattern = comboBoxEditPattern.Text;
            if( _explorer != null && _selection.Count > 0 )
            {
                TreeList tl = _selection[0].TreeList;
                // Brackets the loop so the tree list takes all node changes as one batch; every
                // node is assumed to belong to the first node's tree list.
                tl.BeginUnboundLoad();
                foreach( TreeListNode tln in _selection )
                {
                    // An exception on one node is swallowed, so the remaining nodes are still
                    // processed.
                    try
                    {
                        FileInfo        fi =
                            tln[AO.ON.bbQ(100404)] as FileInfo;
                        if( fi == null ) continue;

                        MediaEntry      me = null;
                        // A new entry is cached in the node's Tag only for audio files or embedded
                        // playlists; any other file gets an entry used for this pass alone.
                        if( tln.Tag == null )
                        {
                            me = new MediaEntry( fi.FullName,
                                Path.GetFileNameWithoutExtension(
                                    fi.FullName ),
                                    TimeSpan.Zero );
                            if( me.IsAudioFile ||
                                me.IsEmbeddedPlaylist )
                            {
                                tln.Tag = me;
                            }
                        }
                        else me = tln.Tag as MediaEntry;

                        // Tags are read only when missing, so entries that already hold tag data
                        // keep it until the pattern overwrites fields.
                        if( me.TAGs == null )
                        {
                            if( me.IsAudioFile ||
                                me.IsEmbeddedPlaylist )
                            {
                                if( me.IsAudioFile )
                                     me.GetTagInfo( true, 0 );
                                else if( me.IsEmbeddedPlaylist )
                                {
                                    TimeSpan duration =
                                        TimeSpan.Zero;
                                    int      count = 0;
                                    string   winampPlsVer =
                                        string.Empty;
                                    // For a playlist, a TAG_INFO is created and filled from the
                                    // playlist: its duration, its version string as title, a
                                    // formatted entry count as artist and a fixed album text. If
                                    // reading fails, TAGs stays null.
                                    if( PlayerHelper.GetPlaylistInfo(
                                        me.Filename,
                                        ref duration,
                                        ref count,
                                        ref winampPlsVer ) )
                                    {
                                        me.TAGs =
                                            new Un4seen
                                            .Bass
                                            .AddOn
                                            .Tags
                                            .TAG_INFO(
                                                me.Filename,
                                                    false );
                                        me.Duration = duration;
                                        me.Title    = winampPlsVer;
                                        me.Artist   =
                                            string.Format(
                                                AO.ON.bbQ(100424),
                                                    count );
                                        me.Album    =
                                            AO.ON.bbQ(100448);
                                    }
                                }
                            }
                        }

                        // Applies the pattern to the entry's fields, then marks the node checked
                        // and has the explorer refresh that node's tags.
                        FileComparer.ResolveFilenameToTAGs(
                            me, comboBoxEditPattern.Text );
                        tln.Checked    = true;
                        _explorer.UpdatePlaylistTAGs( tln );
                    }
                    catch { }
                }
                tl.EndUnboundLoad();
            }
        }

        private void comboBoxEditPattern_EditValueChanged( object sender, EventArgs e )
        {
            CheckShowInfo();
        }

        /// <summary>
        /// Rebuilds the preview from scratch on every call. A null parse result leaves the list
        /// empty. Otherwise each macro key has two substrings removed and is title-cased in the
        /// current culture before being formatted with its value.
        /// </summary>
        private void CheckShowInfo()
        {
            listBoxControlPreview.Items.Clear();
            Dictionary<string, string> macros =
                FileComparer.ParseFilenameByMacros(
                    buttonEditFilename.Text, comboBoxEditPattern.Text );
            if( macros != null )
            {
                foreach( KeyValuePair<string, string> kvp in
                    macros )
                {
                    listBoxControlPreview.Items.Add(string.Format(
                        AO.ON.bbQ(109444),
                        System.Threading.Thread
                            .CurrentThread.CurrentCulture
                            .TextInfo.ToTitleCase(kvp.Key
                                .Replace(AO.ON.bbQ(59268), string.Empty)
                                .Replace(AO.ON.bbQ(109470), string.Empty)),
                        kvp.Value ) );
                }
            }
        }

        private void buttonEditFilename_ButtonClick( object sender,
            ButtonPressedEventArgs e )
        {
            if( e.Button != null )
            {
                // Buttons are told apart by their Tag string, which matches the values given in
                // the designer code. The index is clamped: with 3 files at index 2, the right
                // button leaves it at 2.
                if( e.Button.Tag as string ==
                    AO.ON.bbQ(100468) &&
                        _currentIndex > 0 )
                {
                    _currentIndex--;
                }
                else if( e.Button.Tag as string ==
                            AO.ON.bbQ(100476) &&
                            _currentIndex < _selection.Count - 1 )
                {
                    _currentIndex++;
                }
            }
            // The display and counter are refreshed even when the index did not move.
            FileInfo fi = _selection[_currentIndex][AO.ON.bbQ(100404)] as FileInfo;
            buttonEditFilename.Text    = fi.FullName;
            CheckShowInfo();
            labelFileCount.Text    = string.Format(
                labelFileCount.Tag as string, _currentIndex + 1, _selection.Count);
        }

        private void TAGsFromFilename_HelpButtonClicked( object sender,
            CancelEventArgs e )
        {
            HelpHelper.ShowHelp( this, this.Text );
            // Cancelling keeps the form from entering the standard context-help cursor mode after
            // help has been shown.
            e.Cancel = true;
        }

        #region Designer code
        /// <summary>
        /// Disposes the designer components container along with the form.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
                 components.Dispose();
            base.Dispose( disposing );
        }

        /// <summary>
        /// Builds the layout and wires the handlers. labelFileCount.Tag carries the counter format,
        /// the combo box lists preset patterns, and the file box is read-only, so only its two
        /// arrow buttons change it.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources =
                new ComponentResourceManager( typeof(
                    TAGsFromFilename ) );
            buttonCancel             =
                new SimpleButton();
            buttonOK                 =
                new SimpleButton();
            labelFileCount           =
                new LabelControl();
            labelPattern             =
                new LabelControl();
            comboBoxEditPattern      =
                new ComboBoxEdit();
            labelFilename            =
                new LabelControl();
            listBoxControlPreview    =
                new ListBoxControl();
            labelPreview             =
                new LabelControl();
            buttonEditFilename       =
                new ButtonEdit();
            ((ISupportInitialize)( comboBoxEditPattern.Properties )).BeginInit();
            ((ISupportInitialize)( listBoxControlPreview ) ).BeginInit();
            ((ISupportInitialize)( buttonEditFilename.Properties ) ).BeginInit();
            SuspendLayout();
            // 
            // buttonCancel
            //
            buttonCancel.Anchor                    =
                ( ( AnchorStyles )( ( AnchorStyles.Bottom | AnchorStyles.Right ) ) );
            buttonCancel.DialogResult              =
                DialogResult.Cancel;
            buttonCancel.Location                  =
                new System.Drawing.Point( 487, 177 );
            buttonCancel.Name                      =
                AO.ON.bbQ(1804);
            buttonCancel.Size                      =
                new System.Drawing.Size( 75, 23 );
            buttonCancel.TabIndex                  = 8;
            buttonCancel.Text                      =
                AO.ON.bbQ(1844);
            // 
            // buttonOK
            //
            buttonOK.Anchor                    =
                ( ( AnchorStyles )( ( AnchorStyles.Bottom | AnchorStyles.Right ) ) );
            buttonOK.DialogResult              =
                DialogResult.OK;
            buttonOK.Location                  =
                new System.Drawing.Point( 406, 177 );
            buttonOK.Name                      =
                AO.ON.bbQ(1860);
            buttonOK.Size                      =
                new System.Drawing.Size( 75, 23 );
            buttonOK.TabIndex                  = 7;
            buttonOK.Text                      =
                AO.ON.bbQ(1892);
            buttonOK.Click                     +=
                new EventHandler( buttonOK_Click );
            // 
            // labelFileCount
            //
            labelFileCount.Location                  =
                new System.Drawing.Point( 12, 12 );
            labelFileCount.Name                      =
                AO.ON.bbQ(100488);
            labelFileCount.Size                      =
                new System.Drawing.Size( 121, 13 );
            labelFileCount.TabIndex                  = 0;
            labelFileCount.Tag                       =
                AO.ON.bbQ(100534);
            labelFileCount.Text                      =
                AO.ON.bbQ(100604);
            // 
            // labelPattern
            //
            labelPattern.Location                  =
                new System.Drawing.Point( 12, 34 );
            labelPattern.Name                      =
                AO.ON.bbQ(100658);
            labelPattern.Size                      =
                new System.Drawing.Size( 108, 13 );
            ToolTipTitleItem tti1         =
                new ToolTipTitleItem();
            tti1.Text                     =
                AO.ON.bbQ(100706);
            ToolTipItem ti1               =
                new ToolTipItem();
            ti1.LeftIndent                = 6;
            ti1.Text                      =
                resources.GetString(AO.ON.bbQ(100732));
            SuperToolTip sti1             =
                new SuperToolTip();
            sti1.Items.Add( tti1 );
            sti1.Items.Add( ti1 );
            labelPattern.SuperTip                  =
                sti1;
            labelPattern.TabIndex                  = 1;
            labelPattern.Text                      =
                AO.ON.bbQ(100770);
            // 
            // comboBoxEditPattern
            //
            comboBoxEditPattern.Location                  =
                new System.Drawing.Point( 126, 31 );
            comboBoxEditPattern.Name                      =
                AO.ON.bbQ(100816);
            comboBoxEditPattern.Properties.Buttons.AddRange(
                new EditorButton[]
                {
                    new EditorButton(
                        ButtonPredefines.Combo)
                } );
            comboBoxEditPattern.Properties.Items.AddRange(
                new object[]
                {
                    AO.ON.bbQ(49064),
                    AO.ON.bbQ(100864),
                    AO.ON.bbQ(100908),
                    AO.ON.bbQ(100984),
                    AO.ON.bbQ(109476)
                } );
            comboBoxEditPattern.Size                      =
                new System.Drawing.Size( 436, 20 );
            comboBoxEditPattern.TabIndex                  = 2;
            comboBoxEditPattern.EditValueChanged          +=
                new EventHandler( comboBoxEditPattern_EditValueChanged );
            // 
            // labelFilename
            //
            labelFilename.Location                  =
                new System.Drawing.Point( 12, 57 );
            labelFilename.Name                      =
                AO.ON.bbQ(4936);
            labelFilename.Size                      =
                new System.Drawing.Size( 89, 13 );
            ToolTipTitleItem tti2         =
                new ToolTipTitleItem();
            tti2.Text                     =
                AO.ON.bbQ(109568);
            ToolTipItem ti2               =
                new ToolTipItem();
            ti2.LeftIndent                = 6;
            ti2.Text                      =
                AO.ON.bbQ(101146);
            SuperToolTip sti2             =
                new SuperToolTip();
            sti2.Items.Add( tti2 );
            sti2.Items.Add( ti2 );
            labelFilename.SuperTip                  =
                sti2;
            labelFilename.TabIndex                  = 3;
            labelFilename.Text                      =
                AO.ON.bbQ(109604);
            // 
            // listBoxControlPreview
            //
            listBoxControlPreview.HotTrackSelectMode        =
                ( ( DevExpress.XtraEditors.HotTrackSelectMode )( DevExpress.XtraEditors.HotTrackSelectMode.SelectItemOnHotTrackEx ) );
            listBoxControlPreview.Location                  =
                new System.Drawing.Point( 126, 83 );
            listBoxControlPreview.Name                      =
                AO.ON.bbQ(109642);
            listBoxControlPreview.SelectionMode             =
                System.Windows.Forms.SelectionMode.None;
            listBoxControlPreview.Size                      =
                new System.Drawing.Size( 436, 88 );
            listBoxControlPreview.TabIndex                  = 6;
            // 
            // labelPreview
            //
            labelPreview.Location                  =
                new System.Drawing.Point( 12, 76 );
            labelPreview.Name                      =
                AO.ON.bbQ(72754);
            labelPreview.Size                      =
                new System.Drawing.Size( 34, 13 );
            labelPreview.TabIndex                  = 5;
            labelPreview.Text                      =
                AO.ON.bbQ(109686);
            // 
            // buttonEditFilename
            //
            buttonEditFilename.EditValue                 =
                string.Empty;
            buttonEditFilename.Location                  =
                new System.Drawing.Point( 126, 57 );
            buttonEditFilename.Name                      =
                AO.ON.bbQ(101376);
            buttonEditFilename.Properties.AllowFocused   = false;
            buttonEditFilename.Properties.Appearance.Options.UseTextOptions =
                true;
            buttonEditFilename.Properties.Appearance.TextOptions.Trimming =
                ( ( DevExpress.Utils.Trimming )( DevExpress.Utils.Trimming.EllipsisPath ) );
            buttonEditFilename.Properties.AppearanceReadOnly.Options.UseTextOptions =
                true;
            buttonEditFilename.Properties.AppearanceReadOnly.TextOptions.Trimming =
                ( ( DevExpress.Utils.Trimming )( DevExpress.Utils.Trimming.EllipsisPath ) );
            buttonEditFilename.Properties.Buttons.AddRange(
                new EditorButton[]
                {
                    new EditorButton(
                        ButtonPredefines.Right,
                        AO.ON.bbQ(100476),
                        -1,
                        true,
                        true,
                        false,
                        ImageLocation.MiddleCenter,
                        null,
                        new KeyShortcut(Keys.None),
                        new SerializableAppearanceObject(),
                        string.Empty,
                        AO.ON.bbQ(100476),
                        null,
                        true),
                    new EditorButton(
                        ButtonPredefines.Left,
                        AO.ON.bbQ(100468),
                        -1,
                        true,
                        true,
                        false,
                        ImageLocation.MiddleCenter,
                        null,
                        new KeyShortcut(Keys.None),
                        new SerializableAppearanceObject(),
                        string.Empty,
                        AO.ON.bbQ(100468),
                        null,
                        true)
                } );
            buttonEditFilename.Properties.ReadOnly       = true;
            buttonEditFilename.Properties.TextEditStyle  =
                DevExpress
                    .XtraEditors
                    .Controls
                    .TextEditStyles
                    .DisableTextEditor;
            buttonEditFilename.Size                      =
                new System.Drawing.Size( 436, 20 );
            buttonEditFilename.TabIndex                  = 9;
            buttonEditFilename.ButtonClick               +=
                new ButtonPressedEventHandler( buttonEditFilename_ButtonClick );
            // 
            // TAGsFromFilename
            //
            AcceptButton                  = buttonOK;
            AutoScaleDimensions           =
                new System.Drawing.SizeF( 6F, 13F );
            AutoScaleMode                 =
                AutoScaleMode.Font;
            CancelButton                  = buttonCancel;
            ClientSize                    =
                new System.Drawing.Size( 574, 212 );
            Controls.Add( buttonEditFilename );
            Controls.Add( listBoxControlPreview );
            Controls.Add( labelPreview );
            Controls.Add( labelFilename );
            Controls.Add( comboBoxEditPattern );
            Controls.Add( labelPattern );
            Controls.Add( labelFileCount );
            Controls.Add( buttonOK );
            Controls.Add( buttonCancel );
            FormBorderStyle               =
                FormBorderStyle.FixedDialog;
            HelpButton                    = true;
            Icon                          =
                (( System. Drawing . Icon )(resources.GetObject( AO.ON.bbQ(1750) ) ) );
            MaximizeBox                   = false;
            MinimizeBox                   = false;
            MinimumSize                   =
                new System.Drawing.Size( 223, 178 );
            Name                          =
                AO.ON.bbQ(109704);
            ShowInTaskbar                 = false;
            StartPosition                 =
                FormStartPosition.CenterParent;
            Text                          =
                AO.ON.bbQ(109740);
            HelpButtonClicked             +=
                new CancelEventHandler( TAGsFromFilename_HelpButtonClicked );
            FormClosed                    +=
                new FormClosedEventHandler( TAGsFromFilename_FormClosed );
            ((ISupportInitialize)( comboBoxEditPattern.Properties ) ).EndInit();
            ((ISupportInitialize)( listBoxControlPreview ) ).EndInit();
            ((ISupportInitialize)( buttonEditFilename.Properties ) ).EndInit();
            ResumeLayout( false );
            PerformLayout();

        }
        #endregion
        #endregion
    }
}
