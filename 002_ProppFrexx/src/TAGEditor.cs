/*
 * Edits the tags of one media entry, or of several entries stepped through with a data navigator,
 * on a tabbed DevExpress form. Both constructors do the same setup: they build the designer
 * controls, bind three flag enums to checked combo boxes, and call InitData and InitPlaylist. They
 * then set the navigator's data source and pass the current entry to AssignData. Tab changes drive
 * the other work: the marker tab builds a marker editor that every other tab removes, the comments
 * tab re-reads metadata on a background task, and the inspector tab inspects on selection. Closing
 * the form removes the marker editor, updates the plugin extractor and drops the current track.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading.Tasks;
using System.Collections.Generic;
using Un4seen.Bass;
using Un4seen.BassAsio;
using Un4seen.BassWasapi;
using Un4seen.Bass.AddOn.Fx;
using Un4seen.Bass.AddOn.Mix;
using TagLib;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraBars;

#region TAGEditor
namespace ProppFrexx
{
	public partial class TAGEditor : XtraForm, IPFLEnabled
	{
		#region UI Variables
		private IContainer components = null;
        private MemoEdit memo_Comment;
        private SimpleButton btn_TAGEditor_Fetch;
        private LabelControl label8;
        private SimpleButton simpleButton3;
        private TextEdit text_Title;
        private LabelControl label1;
        private LabelControl label2;
        private LabelControl label3;
        private LabelControl label4;
        private TextEdit text_Album;
        private TextEdit text_Track;
        private TextEdit text_Disc;
        private LabelControl label5;
        private LabelControl label9;
        private TextEdit text_Copyright;
        private TextEdit text_BPM;
        private LabelControl label10;
        private LabelControl label11;
        private TextEdit text_Year;
        private LabelControl label12;
        private TextEdit text_Performers;
        private LabelControl label13;
        private TextEdit text_Publisher;
        private LabelControl label14;
        private TextEdit text_Conductor;
        private LabelControl label15;
        private LabelControl label16;
        private TextEdit text_Composers;
        private TreeList tree_Structure;
        private TextEdit text_Path2File;
        private DataNavigator dataNavigator1;
        private PictureEdit pic_Cover;
        private DevExpress.Utils.ImageCollection imageCollection1;
        private PopupMenu popupMenu1;
        private BarManager barManager1;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private BarButtonItem barButtonItem1;
        private BarButtonItem barButtonItem2;
        private BarCheckItem barCheckItem1;
        private BarCheckItem barCheckItem2;
        private BarCheckItem barCheckItem3;
        private BarButtonItem barButtonItem3;
        private TokenEdit cb_ISRC;
        private TextEdit text_Country;
        private TextEdit text_ItemCode;
        private TextEdit text_Producer;
        private TimeEdit text_Time;
        private DateEdit text_Date;
        private LabelControl label19;
        private LabelControl label20;
        private LabelControl label21;
        private TimeEdit text_Pickup;
        private TextEdit text_ReleaseCode;
        private MemoEdit memo_Publisher;
        private SpinEdit text_RecordNr;
        private MemoEdit memo_Content;
        private BarButtonItem barButtonItem4;
        private BarButtonItem barButtonItem5;
        private PopupMenu popupMenu2;
        private BarButtonItem barButtonItem6;
        private SimpleButton simpleButton2;
        private SimpleButton simpleButton4;
        private BarButtonItem barButtonItemCopyMetaDataOnSearchServer;
        private BarButtonItem barButtonItem8;
        private BarSubItem barSubItem1;
        private BarButtonItem barButtonItem9;
        private BarButtonItem barButtonItem10;
        private BarButtonItem barButtonItem11;
        private BarButtonItem barButtonItem12;
        private BarButtonItem barButtonItem13;
        private BarButtonItem barButtonItem14;
        private BarButtonItem barButtonItem15;
        private BarButtonItem barButtonItem16;
        private BarButtonItem barButtonItem22;
        private XtraTabControl xtraTabControl1;
        private XtraTabPage tp_TAGEditor;
        private XtraTabPage tp_Nowplaying;
        private XtraTabPage tp_TAG_TBA;
        private XtraTabPage tp_TAGStructure;
        private LabelControl label36;
        private LabelControl label37;
        private LabelControl label38;
        private LabelControl label39;
        private LabelControl label40;
        private LabelControl label41;
        private LabelControl label42;
        private LabelControl label43;
        private ImageComboBoxEdit cb_A_Action;
        private LabelControl label44;
        private TimeEdit text_A_Time;
        private SpinEdit text_A_Duration;
        private SpinEdit text_A_Repeat;
        private LabelControl label45;
        private LabelControl label46;
        private LabelControl label47;
        private LabelControl label48;
        private TimeEdit text_CS_Time;
        private LabelControl label49;
        private SpinEdit text_CS_Secs;
        private LabelControl label50;
        private LabelControl label51;
        private SpinEdit text_CS_Time2;
        private LabelControl label52;
        private SimpleButton btn_Cue_Del;
        private SimpleButton btn_Cue_Add;
        private TextEdit text_CT_Info;
        private LabelControl label53;
        private LabelControl label54;
        private LabelControl label55;
        private LabelControl label56;
        private LabelControl label57;
        private TextEdit text_CT_Duration;
        private TextEdit text_CT_Level2;
        private TextEdit text_CT_Level;
        private TextEdit text_CT_BPM;
        private LabelControl label58;
        private LabelControl label59;
        private TextEdit text_CT_Origin;
        private TextEdit text_CT_Title;
        private SimpleButton simpleButton12;
        private SimpleButton simpleButton13;
        private SimpleButton simpleButton14;
        private TreeList tree_Markers;
        private TreeListColumn nTime;
        private TreeListColumn nName;
        private RepositoryItemTimeEdit repositoryTime;
        private TreeListColumn nType;
        private RepositoryItemComboBox repositoryAction;
        private RepositoryItemSpinEdit repositoryRepeat;
        private RepositoryItemButtonEdit repositoryBClear;
        private RepositoryItemButtonEdit repositoryBCFG;
        private PopupMenu popupMenu3;
        private BarButtonItem barItemCFGRestoreOriginal;
        private BarButtonItem barItemCFGDefaultState;
        private BarButtonItem barItemCFGCurrentState;
        private BarButtonItem barItemCFGLoadStateFromFile;
        private BarButtonItem barItemCFGSaveStateToFile;
        private BarButtonItem barItemCFGRemoveState;
        private SimpleButton btn_RE_Deselect;
        private SimpleButton btn_RE_SelectAll;
        private SimpleButton btn_RE_Search;
        private SimpleButton btn_RE_Unescape;
        private SimpleButton btn_RE_Escape;
        private SimpleButton btn_RE_ShrinkLines;
        private SimpleButton btn_RE_URL;
        private SimpleButton btn_RE_Pause;
        private SimpleButton btn_RE_RemoveColors;
        private SimpleButton btn_RE_Clear;
        private SimpleButton btn_RE_Wrap;
        private SimpleButton btn_RE_ClearURL;
        private SimpleButton btn_RE_Compare;
        private SimpleButton btn_RE_Tokenize;
        private SimpleButton btn_RE_Cut;
        private SimpleButton btn_RE_Trim;
        private SimpleButton btn_RE_RunAutoInspector;
        private SimpleButton btn_RE_RemoveSpaces;
        private SimpleButton btn_RE_InsertLine;
        private SimpleButton btn_RE_DelLine;
        private SimpleButton btn_RE_Dup;
        private SimpleButton btn_RE_Head;
        private SimpleButton btn_RE_Hex;
        private SimpleButton simpleButton15;
        private SimpleButton simpleButton16;
        private LabelControl label60;
        private LabelControl label61;
        private SimpleButton btnTimer;
        private SimpleButton button1;
        private SimpleButton simpleButton8;
        private SimpleButton simpleButton5;
        private SimpleButton simpleButton9;
        private TreeListColumn nAction;
        private TreeListColumn nRepeat;
        private LabelControl label68;
        private BarCheckItem barCheckItemSMIndex;
        private Timer TimerMDfile;
        private BarCheckItem barCheckItemSaveCover2MM;
        private XtraTabPage tp_TAGComments;
        private LabelControl label69;
        private TextEdit text_NP;
        private LabelControl label70;
        private LabelControl label71;
        private LabelControl label72;
        private TextEdit text_MarkF_Name;
        private TokenEdit tokenEdit1;
        private TokenEdit tokenEdit2;
        private LabelControl label73;
        private ComboBoxEdit comboBoxEdit1;
        private BarButtonItem barButtonItem17;
        private TextEdit text_AutoTAGValue;
        private SimpleButton simpleButton1;
        private SimpleButton simpleButton6;
        private BarButtonItem barButtonItem18;
        private BarButtonItem barButtonItem7;
        private BarButtonItem barButtonItem19;
        private BarButtonItem barButtonItem20;
        private RepositoryItemMemoExEdit repositoryMemo;
        private TimeEdit text_CT_Endtime;
        private XtraTabPage tp_RIFF;
        private TextEdit text_Riff1;
        private LabelControl label74;
        private TextEdit text_Riff2;
        private TextEdit text_Riff3;
        private LabelControl label75;
        private LabelControl label76;
        private TextEdit text_Riff4;
        private LabelControl label77;
        private TextEdit text_Riff5;
        private LabelControl label78;
        private TextEdit text_Riff6;
        private LabelControl label79;
        private TextEdit text_Riff7;
        private LabelControl label80;
        private TextEdit text_Riff8;
        private LabelControl label81;
        private TextEdit text_Riff9;
        private LabelControl label82;
        private TextEdit text_Riff10;
        private TextEdit text_Riff11;
        private TextEdit text_Riff12;
        private LabelControl label83;
        private TextEdit text_Riff13;
        private LabelControl label84;
        private TextEdit text_Riff14;
        private LabelControl label85;
        private TextEdit text_Riff15;
        private LabelControl label86;
        private TextEdit text_Riff16;
        private LabelControl label87;
        private MemoEdit memo_Riff;
        private LabelControl label88;
        private BarButtonItem barButtonItem21;
        private LabelControl label89;
        private BarCheckItem barCheckItemSaveRIFF;
        private BarCheckItem barCheckItemSaveCART;
        private CheckedComboBoxEdit cb_MarkF_Values;
        private LabelControl label90;
        private BarButtonItem barButtonItem23;
        private SimpleButton simpleButton7;
        private SimpleButton simpleButton10;
        private SimpleButton simpleButton11;
        private SimpleButton btn_Cue_Play;
        private LabelControl label91;
        private TextEdit textEdit1;
        private CheckButton btn_CS_Startplay;
        private CheckButton checkButton1;
        private SimpleButton simpleButton17;
        private TrackBarControl text_CoverSize;
        private BarButtonItem barButtonItem24;
        private BarButtonItem barButtonItem25;
        private SimpleButton simpleButton18;
        private SimpleButton simpleButton19;
        private LabelControl label92;
        private LabelControl label93;
        private TextEdit textEdit2;
        private TextEdit textEdit3;
        private LabelControl label94;
        private TextEdit textEdit4;
        private SimpleButton simpleButton20;
        private SimpleButton simpleButton21;
        private SimpleButton simpleButton22;
        private SimpleButton simpleButton23;
        private XtraTabPage tp_TAGInspector;
        private GroupControl groupControl1;
        private LabelControl label95;
        private LabelControl label96;
        private TimeEdit timeEdit1;
        private TimeEdit timeEdit2;
        private LabelControl label97;
        private LabelControl label98;
        private CheckedComboBoxEdit checkedComboBoxEdit1;
        private LabelControl label99;
        private DateEdit dateEdit1;
        private DateEdit dateEdit2;
        private LabelControl label100;
        private CheckedComboBoxEdit checkedComboBoxEdit2;
        private LabelControl label101;
        private LabelControl label102;
        private LabelControl label103;
        private SimpleButton simpleButton24;
        private TokenEdit tokenEdit3;
        private TokenEdit tokenEdit4;
        private LabelControl label104;
        private LabelControl label105;
        private CheckEdit checkEdit1;
        private GroupControl groupControl2;
        private TokenEdit tokenEdit5;
        private SimpleButton simpleButton25;
        private LabelControl label106;
        private SpinEdit spinEdit1;
        private LabelControl label107;
        private LabelControl label108;
        private LabelControl label109;
        private SimpleButton simpleButton26;
        private SimpleButton simpleButton27;
        private BarButtonItem barButtonItem26;
        private SpinEdit spinEdit2;
        private SpinEdit spinEdit3;
        private LabelControl label110;
        private LabelControl label111;
        private ComboBoxEdit comboBoxEdit2;
        private ComboBoxEdit comboBoxEdit3;
        private SpinEdit spinEdit4;
        private LabelControl label112;
        private LabelControl label113;
        private ComboBoxEdit comboBoxEdit4;
        private LabelControl label114;
        private TokenEdit tokenEdit6;
        private LabelControl label115;
        private LabelControl label116;
        private TokenEdit tokenEdit7;
        private SimpleButton simpleButton28;
        #endregion

        #region Private Variables
        private MediaEntry CurrentTrack;
        private bool Is_Loaded;
        /// <summary>
        /// Field initializers run before the constructor body, so App.GetInstance().Player must
        /// already exist when this form is constructed. Otherwise construction fails before
        /// InitializeComponent is reached.
        /// </summary>
        private OutputMixer OutputMix = App.GetInstance().Player.Output;
        private int StartPlayHandle;
        private long StartPlayLen;
        private int UpdateMixer;
        /// <summary>
        /// A per-form BASS FX volume parameter object, created once with the form rather than on
        /// each use.
        /// </summary>
        private BASS_BFX_VOLUME CoverFX_Volume = new BASS_BFX_VOLUME();
        private CuePoint APos;
        private bool IssaveCoverToMM;
        private bool SetupDone;
        private bool UpdateBWFFields;
        /// <summary>
        /// Starts true while every other flag here starts false, so code that checks it can tell
        /// the first pass apart from later ones.
        /// </summary>
        private bool Firstrun = true;
        private bool IsRIFF;
        /// <summary>
        /// The only public field among the private state, so code outside the form can read or set
        /// it directly.
        /// </summary>
        public SaveMetaDataType _what;
        private int imgcount;
        #endregion

        #region Constructor
        public TAGEditor(MediaEntry Track)
        {
            // This must come first, because the following lines dereference designer-created
            // controls that are null until it runs.
            InitializeComponent();

            // SetFlags fills each checked combo with the values of a flags enum, so the checked
            // items combine into one enum value. Here that is colour flags for markers, and
            // weekday and month flags for the two inspector combos.
            cb_MarkF_Values.Properties.SetFlags(typeof(ImageColorFlags));
            checkedComboBoxEdit1.Properties.SetFlags(typeof(WeekDayFlags));
            checkedComboBoxEdit2.Properties.SetFlags(typeof(MonthFlags));

            // A single entry needs no stepping, so the navigator stays hidden.
            dataNavigator1.Visible = false;

            // InitData and InitPlaylist run before any data source is set, so neither can depend
            // on a current track having been assigned yet.
            InitData();
            InitPlaylist();

            // Exactly one of the two cover-saving check items is set from the stored setting. When
            // CoverSaveAsTAG is true the save-to-MM item is checked; otherwise barCheckItem3 is
            // checked. The list constructor does not read this setting.
            if (App.GetInstance().Settings.CoverSaveAsTAG)
                barCheckItemSaveCover2MM.Checked = true;
            else
                barCheckItem3.Checked = true;

            // The RIFF bext and cart save toggles start from the stored settings in this
            // constructor only.
            barCheckItemSaveRIFF.Checked = App.GetInstance().Settings.SaveRiffBext;
            barCheckItemSaveCART.Checked = App.GetInstance().Settings.SaveRiffCart;

            // The single track is wrapped in a one-element list so the navigator's data source has
            // the same list shape in both constructors. This lets the same index-based lookup work
            // whichever constructor built the form.
            dataNavigator1.DataSource = new List<MediaEntry> { Track };
            // The second argument is false in both constructors.
            AssignData(Track, false);
        }
        public TAGEditor(List<MediaEntry> Tracks)
        {
            InitializeComponent();

            cb_MarkF_Values.Properties.SetFlags(typeof(ImageColorFlags));
            checkedComboBoxEdit1.Properties.SetFlags(typeof(WeekDayFlags));
            checkedComboBoxEdit2.Properties.SetFlags(typeof(MonthFlags));

            InitData();
            InitPlaylist();

            // The navigator is shown only for two or more tracks. A null list, an empty list or a
            // single track all leave it hidden.
            if (Tracks != null && Tracks.Count > 1)
                dataNavigator1.Visible = true;
            else
                dataNavigator1.Visible = false;

            // This only enables the save-to-MM item; which cover option is checked is not taken
            // from settings here.
            barCheckItemSaveCover2MM.Enabled = true;

            // Tracks must hold at least one entry. The first track shown is read back from the
            // data source by index at the navigator's current Position.
            dataNavigator1.DataSource = Tracks;
            AssignData(((List<MediaEntry>)dataNavigator1.DataSource)[dataNavigator1.Position], false);
        }
        #endregion

        #region EVENTS
        /// <summary>
        /// The marker editor exists only while tp_TAG_TBA is selected. For example, moving from
        /// tp_TAG_TBA to tp_RIFF calls RemoveMarkerEditor, and moving back calls InitMarkerEditor
        /// again. So every page change either builds or removes it.
        /// </summary>
        private void TabMain_PageChanged(object sender, TabPageChangedEventArgs e)
        {
            if (e.Page == tp_TAG_TBA)
                InitMarkerEditor();
            else
                RemoveMarkerEditor();

            if (e.Page == tp_TAGComments)
            {
                // Metadata is re-read only for an audio file that has a tag object. A null track,
                // null TAGs or a non-audio entry instead clears the structure tree.
                if (this.CurrentTrack != null && this.CurrentTrack.TAGs != null && this.CurrentTrack.IsAudioFile)
                {
                    // Task.Run runs RehashMetaData on a thread-pool thread so the form stays
                    // responsive while it reads. The surrounding catch only covers exceptions
                    // thrown while starting the task. Exceptions raised inside RehashMetaData are
                    // stored in the returned Task, which is not awaited here.
                    try { Task.Run(new Action(RehashMetaData)); } catch { }
                }
                else
                {
                    // Clearing the tree keeps a previous track's tag structure from staying on
                    // screen for an entry that has none.
                    this.tree_Structure.ClearNodes();
                    return;
                }
            }
            else if (e.Page == tp_TAGInspector)
            {
                // Unlike the comments tab, the inspection runs synchronously on the UI thread,
                // each time the inspector page is selected.
                InspectTASfromFile();
            }
        }

        /// <summary>
        /// Teardown order matters here. The marker editor is removed and the plugin extractor
        /// updated while CurrentTrack is still set, and only then is the reference dropped.
        /// </summary>
        private void TAGEditor_FormClosing(object sender, FormClosingEventArgs e)
        {
            RemoveMarkerEditor();
            UpdatePluginExtractor();
            // After this line, any handler that still fires during closing sees a null current
            // track.
            CurrentTrack = null;
            // Turning off drop on the cover picture stops drag-and-drop onto a form that is
            // closing.
            this.pic_Cover.AllowDrop = false;
        }

        /// <summary>
        /// Maps a numeric index to a tab page: 0 editor, 1 structure, 2 marker tab, 3 now playing,
        /// 4 RIFF, 5 comments. The indices do not follow the declaration order of the page fields.
        /// Any other value, negative or above 5, falls back to the editor tab, the same as 0, so
        /// the inspector page cannot be chosen through this method.
        /// </summary>
        public void SetTabPage(int idx)
        {
            switch (idx)
            {
                case 0:
                    xtraTabControl1.SelectedTabPage = tp_TAGEditor; break;
                case 1:
                    xtraTabControl1.SelectedTabPage = tp_TAGStructure; break;
                case 2:
                    xtraTabControl1.SelectedTabPage = tp_TAG_TBA; break;
                case 3:
                    xtraTabControl1.SelectedTabPage = tp_Nowplaying; break;
                case 4:
                    xtraTabControl1.SelectedTabPage = tp_RIFF; break;
                case 5:
                    xtraTabControl1.SelectedTabPage = tp_TAGComments; break;
                default:
                    xtraTabControl1.SelectedTabPage = tp_TAGEditor; break;
            }
        }
        #endregion
    }
}
#endregion
