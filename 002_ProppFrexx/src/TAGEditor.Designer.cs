using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;

namespace ProppFrexx
{
    // The tag editor's controls. The pieces name some controls in two ways (plain and another version's name): each
    // control is made once and both names are given the same instance.
    public partial class TAGEditor
    {
        private TextEdit txtFilename, txtTitle, txtArtistTag, txtAlbumArtist, txtTrackNr, txtDiscNr, txtMetadataBPM, txtISRC,
            txtComposer, txtConductor, txtLyricist, txtRemixer, txtProducer, txtPublisher, txtCopyrightMessage, txtEncodedBy,
            txtTrackStart, txtTrackEnd,
            txtTitleID3, txtArtistID3, txtAlbumID3, txtGenreID3, txtISRCID3, txtCue, txtIntroTag, txtMixPoint, txtQuiet, txtVoice, txtCueStartFrame, txtMixOutFrame,
            txtIntroFrame, txtMixPointFrame, txtQuietFrame, txtVoiceFrame, txtNextFrame, txtFadeOutFrame, txtFullLevelFrame, txtCustom1Frame, txtCustom2Frame,
            txtCueIn, txtLevel, txtRamp1, txtRamp2, txtOutro, txtFadeOut, txtNext, txtCueOut,
            q5r, K5c, J50, q5R, Tcz, L0T, B0I, w0d, D0D, S0u, p0x, u0W, B0t, M0S, k08, M0y, X0l, P06, r0U, z00, Y0J;
        private MemoEdit txtComment, txtIntro, p5a, i05;
        private ComboBoxEdit cboAlbum, cboYear, ddRating, cbMixIn;
        private TokenEdit txtGenre, txtGrouping, txtMood, txtStyle, txtEnergy, txtGender, txtCountry, u3f;
        private ImageComboBoxEdit cboType;
        private CheckedComboBoxEdit cboAudioTrackOptions;
        private TimeEdit dEditDuration, arl, oc9, F53, I5p, o3d, h37, tEditLength;
        private DateEdit n5F, a3x, R3G, dEditReleased;
        private SpinEdit spinGainTAG, spinTrackTempo, spinReplayGain, yri, txtTrackTempoStart, txtTrackTempoEnd, R54, l3J, spinBPM, nudCIO;
        private CheckEdit J3H, chkOverwriteNative, chkLogicalCuts, cbLegacy, cbLHk;
        private PictureEdit pboxCover;
        private LabelControl Ps1, L5u, lblPosition, lblHookInfo;
        private DropDownButton E5E;
        private TrackBarControl pbPosition;
        private SimpleButton T5O, B0h, z01, j3c, qrs, i0X, g09, J30, Jr5, X0q, XcY, btnAutoCue, kcP, btnLoop, Bch, btnPlayPause, tcs, btnBack, btnBack10, btnForward10, btnEnd,
            btnC2L, btnForwardCue, btnPushCueIn, btnPlayCue, btnL2F, btnForwardLevel, btnPushLevel, btnPlayFull, btnF2O, btnForwardRamp, btnPushRamp, btnPlayRamp,
            btnSetRamp2, btnForwardRamp2, btnPushRamp2, btnPlayRamp2, btnO2C, btnForwardOutro, btnPushOutro, btnPlayOutro, btnSetFadeOut, btnForwardFadeOut, btnPushFadeOut, btnPlayFO,
            btnSetNext, btnForwardNext, btnPushNext, btnPlayNext, btnSetCueOut, btnForwardCueOut, btnPushCueOut, btnPlayCueOut;
        private TreeList ArE, vgOutputInfo;
        private TreeListColumn qrO, krN, Hrq;
        private RepositoryItemButtonEdit Arv, YrM;
        private RepositoryItemSpinEdit yrP;
        private RepositoryItemComboBox nrY;
        private RepositoryItemMemoExEdit fc1;
        private XtraTabPage tabTAGs, tabTAGsNative;
        private DataNavigator navigatorTracks;
        private PopupMenu yrZ;
        private BarButtonItem D5Y, I5P, T5v, G5M, q5Z, W5w, H51, t59, e5b, acX, m0c, R5Q, w5q, T5k, C5e, Q0O, P0N, G5X, W5N, Ncv, rcM, McZ, r33, J56, yrw, Qr1, Yr9, qrb, lcw;
        private BarCheckItem IcV, chkSaveAsCurrentTAG, Icp, chkOverwriteTags, l5J, chkSaveAsCurrentDB, P5i, D5U;

        private void InitializeComponent()
        {
            components = new Container();
            barManager1 = new BarManager(components);
            BarButtonItem Item(string caption, ItemClickEventHandler click)
            {
                BarButtonItem item = new BarButtonItem { Caption = caption, Manager = barManager1 };
                barManager1.Items.Add(item);
                if (click != null) item.ItemClick += click;
                return item;
            }
            BarCheckItem Check(string caption, int group)
            {
                BarCheckItem item = new BarCheckItem { Caption = caption, GroupIndex = group, Manager = barManager1 };
                barManager1.Items.Add(item);
                return item;
            }
            PopupMenu Menu(params BarItem[] items)
            {
                PopupMenu menu = new PopupMenu(components) { Manager = barManager1 };
                foreach (BarItem item in items) menu.ItemLinks.Add(item, item is BarCheckItem && !(menu.ItemLinks.LastOrDefault()?.Item is BarCheckItem));
                return menu;
            }
            SimpleButton Btn(string text) { return new SimpleButton { Text = text, AutoSize = true }; }

            // bar: save, undo, propose, the actions and the file menu (file information, TAG files, removing TAG types, RIFF chunks)
            Bar tools = new Bar(barManager1, "Tools") { Text = "Tools" };
            R5Q = Item("Reload TAGs", OnReloadTagsItemClick);
            w5q = Item("File Information...", OnQuickActionClick);
            T5k = Item("Calculate ReplayGain", OnCalculateReplayGainItemClick);
            C5e = Item("Reset ReplayGain", OnResetReplayGainItemClick);
            Q0O = Item("Write Event Data TAG", OnWriteEventDataTagItemClick);
            P0N = Item("Remove Event Data TAG", OnRemoveEventDataTagItemClick);
            G5X = Item("Save MetaData File", OnSaveMetaDataFileItemClick);
            W5N = Item("Remove MetaData File", OnRemoveMetaDataFileItemClick);
            Ncv = Item("Detect BPM", OnDetectBpmItemClick);
            rcM = Item("Detect Cue Points", OnDetectCuePointsItemClick);
            McZ = Item("Reset Cue Points", OnResetCuePointsItemClick);
            PopupMenu actions = Menu(R5Q, w5q, T5k, C5e, Q0O, P0N, G5X, W5N, Ncv, rcM, McZ);
            actions.BeforePopup += OnActionsMenuOpening;
            actions.CloseUp += OnActionsMenuClosed;
            BarSubItem file = barSubItem1 = new BarSubItem { Caption = "File", Manager = barManager1 };
            file.Popup += barButtonItemFileInfo_BeforePopup;
            file.AddItem(D5Y = Item("File Information...", barButtonItemFileInfo_ItemClick));
            file.AddItem(Item("TAG Files...", barButtonItemFileTags_ItemClick));
            file.ItemLinks.Add(I5P = Item("Remove ID3v1 TAGs", barButtonItemRemoveAll_ItemClick), true);
            file.AddItem(T5v = Item("Remove ID3v2 TAGs", barButtonItemRemoveApev2_ItemClick));
            file.AddItem(G5M = Item("Remove ASF TAGs", barButtonItemRemoveMed_ItemClick));
            file.AddItem(q5Z = Item("Remove OGG TAGs", barButtonItemRemoveV1_ItemClick));
            file.AddItem(W5w = Item("Remove APE TAGs", barButtonItemRemoveFlac_ItemClick));
            file.AddItem(H51 = Item("Remove FLAC TAGs", barButtonItemRemoveXiph_ItemClick));
            file.AddItem(t59 = Item("Remove MP4 TAGs", barButtonItemRemoveJpg_ItemClick));
            file.AddItem(e5b = Item("Remove RIFF INFO TAGs", barButtonItemRemovePng_ItemClick));
            file.AddItem(acX = Item("Remove BEXT TAGs", barButtonItemRemoveId3v1_ItemClick));
            file.AddItem(m0c = Item("Remove CART TAGs", barButtonItemRemoveId3v2_ItemClick));
            file.ItemLinks.Add(barCheckItemSaveRIFF = Check("Save RIFF BEXT", 0), true);
            file.AddItem(barCheckItemSaveCART = Check("Save RIFF CART", 0));
            tools.AddItem(Item("Save", BtnSave_Click));
            tools.AddItem(Item("Undo", BtnUndo_Click));
            tools.AddItem(Item("Propose TAGs", BtnProposeTags_Click));
            BarButtonItem actionsItem = Item("Actions", null);
            actionsItem.ButtonStyle = BarButtonStyle.DropDown;
            actionsItem.DropDownControl = actions;
            tools.AddItem(actionsItem);
            tools.AddItem(file);

            // cover menu: load, remove, clipboard, and where a changed cover goes
            J56 = Item("Paste from Clipboard", MenuPasteFromClipboard_Click);
            r33 = Item("Copy to Clipboard", MenuCopyToClipboard_Click);
            IcV = chkSaveAsCurrentTAG = Check("Cover unchanged", 1);
            Icp = chkOverwriteTags = barCheckItemSaveCover2MM = Check("Save Cover to TAG", 1);
            l5J = chkSaveAsCurrentDB = barCheckItem3 = Check("Save Cover as folder.jpg", 1);
            P5i = Check("Save Cover as <filename>.jpg", 1);
            D5U = Check("Save Cover as <album>.jpg", 1);
            PopupMenu cover = Menu(Item("Load Cover...", OnLoadCoverItemClick), Item("Remove Cover", OnRemoveCoverItemClick), r33, J56, IcV, Icp, l5J, P5i, D5U);
            cover.BeforePopup += OnCoverMenuOpening;

            // track events menu (the list on the cue points page)
            yrw = Item("Insert Sound at Position...", whileplbtnPFL_ItemClick);
            Qr1 = Item("Insert Playlist at Position...", whileplbtnInsert_ItemClick);
            Yr9 = Item("Tempo Change at Position", whileplltnAdjust_ItemClick);
            qrb = Item("FX Change at Position", whileplbtnFx_ItemClick);
            lcw = Item("Execute Command at Position...", whileplbtnExecuteCommand_ItemClick);
            yrZ = Menu(yrw, Qr1, Yr9, qrb, lcw, Item("Remove Event", whileplbtnPFL_Click), Item("Clear Events", whileplbtnPause_Click), Item("Track Event Commands...", whileplbtnPause1_Click));
            yrZ.BeforePopup += TAGEditor_CloseUp;

            xtraTabControl1 = new XtraTabControl { Dock = DockStyle.Fill };
            tp_TAGEditor = tabTAGs = new XtraTabPage { Text = "TAGs" };
            tp_Nowplaying = new XtraTabPage { Text = "Metadata" };
            tp_TAGStructure = tabTAGsNative = new XtraTabPage { Text = "Native TAGs" };
            tp_TAG_TBA = new XtraTabPage { Text = "Cue Points" };
            tp_RIFF = new XtraTabPage { Text = "RIFF BEXT/CART" };
            tp_TAGComments = new XtraTabPage { Text = "TAG List" };
            tp_TAGInspector = new XtraTabPage { Text = "Restrictions" };
            xtraTabControl1.TabPages.AddRange(new TabPage[] { tabTAGs, tp_Nowplaying, tp_TAGStructure, tp_TAG_TBA, tp_RIFF, tp_TAGComments, tp_TAGInspector });

            // TAGs page
            txtFilename = new TextEdit();
            txtTitle = new TextEdit();
            txtArtistTag = new TextEdit();
            cboAlbum = new ComboBoxEdit();
            txtAlbumArtist = new TextEdit();
            cboYear = new ComboBoxEdit();
            txtGenre = new TokenEdit();
            txtGrouping = new TokenEdit();
            txtMood = new TokenEdit();
            txtStyle = new TokenEdit();
            txtEnergy = new TokenEdit();
            txtGender = new TokenEdit();
            txtCountry = new TokenEdit();
            ddRating = new ComboBoxEdit();
            ddRating.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            ddRating.Properties.Items.AddRange(new object[] { "-", "*", "**", "***", "****", "*****" });
            txtTrackNr = new TextEdit();
            txtDiscNr = new TextEdit();
            txtMetadataBPM = new TextEdit();
            txtISRC = new TextEdit();
            txtComposer = new TextEdit();
            txtConductor = new TextEdit();
            txtLyricist = new TextEdit();
            txtRemixer = new TextEdit();
            txtProducer = new TextEdit();
            txtPublisher = new TextEdit();
            txtCopyrightMessage = new TextEdit();
            txtEncodedBy = new TextEdit();
            txtComment = new MemoEdit { Height = 60 };
            Cells(Grid(tabTAGs, "LELE"), "File", txtFilename, "Title", txtTitle, "Artist", txtArtistTag, "Album", cboAlbum, "Album Artist", txtAlbumArtist, "Year", cboYear, "Genre", txtGenre, "Grouping", txtGrouping,
                "Mood", txtMood, "Style", txtStyle, "Energy", txtEnergy, "Gender", txtGender, "Country", txtCountry, "Rating", ddRating, "Track", txtTrackNr, "Disc", txtDiscNr, "BPM", txtMetadataBPM, "ISRC", txtISRC,
                "Composer", txtComposer, "Conductor", txtConductor, "Lyricist", txtLyricist, "Remixer", txtRemixer, "Producer", txtProducer, "Publisher", txtPublisher, "Copyright", txtCopyrightMessage, "Encoded By", txtEncodedBy, "Comment", txtComment);
            foreach (TokenEdit token in new[] { txtGenre, txtGrouping, txtMood, txtStyle, txtEnergy, txtGender, txtCountry }) token.Properties.ValidateToken += TokenEdit_ValidateToken;
            pic_Cover = pboxCover = new PictureEdit { Size = new Size(220, 220), AllowDrop = true, BorderStyle = BorderStyle.FixedSingle };
            pic_Cover.Properties.SizeMode = PictureSizeMode.Stretch;
            pic_Cover.DragEnter += OnCoverDragEnter;
            pic_Cover.DragDrop += OnCoverDragDrop;
            pic_Cover.DoubleClick += OnCoverDoubleClick;
            barManager1.SetPopupContextMenu(pic_Cover, cover);
            E5E = new DropDownButton { Text = "Cover", AutoSize = true, DropDownControl = cover };
            Ps1 = new LabelControl();
            L5u = new LabelControl { MaximumSize = new Size(225, 0) };
            T5O = Btn("Reload TAGs");
            T5O.MouseUp += OnReloadTagsButtonMouseUp;
            z01 = Btn("ReplayGain");
            z01.MouseUp += OnReplayGainButtonMouseUp;
            i0X = Btn("Event Data TAG");
            i0X.MouseUp += OnEventDataTagButtonMouseUp;
            X0q = Btn("MetaData File");
            X0q.MouseUp += OnMetaDataFileButtonMouseUp;
            XcY = Btn("Detect BPM");
            XcY.MouseUp += OnDetectBpmButtonMouseUp;
            // the pieces enable these with the file's buttons, but no piece gives them an action: made, not shown
            j3c = new SimpleButton();
            qrs = new SimpleButton();
            g09 = new SimpleButton();
            J30 = new SimpleButton();
            Jr5 = new SimpleButton();
            FlowLayoutPanel side = new FlowLayoutPanel { Dock = DockStyle.Right, Width = 240, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };
            side.Controls.AddRange(new Control[] { pic_Cover, E5E, Ps1, L5u, T5O, z01, i0X, X0q, XcY });
            tabTAGs.Controls.Add(side);

            // Metadata page
            cboType = new ImageComboBoxEdit();
            foreach (string name in Enum.GetNames(typeof(MediaEntryType)))
            {
                int value = (int)Enum.Parse(typeof(MediaEntryType), name);
                if (!cboType.Properties.Items.Any(i => (int)i.Value == value)) cboType.Properties.Items.Add(new ImageComboBoxItem(name, (object)value));
            }
            cb_MarkF_Values = cboAudioTrackOptions = new CheckedComboBoxEdit();
            dEditDuration = new TimeEdit();
            arl = new TimeEdit();
            oc9 = new TimeEdit();
            spinGainTAG = new SpinEdit();
            spinTrackTempo = new SpinEdit();
            spinReplayGain = new SpinEdit();
            yri = new SpinEdit();
            foreach (SpinEdit spin in new[] { spinGainTAG, spinTrackTempo, spinReplayGain, yri }) spin.Properties.IsFloatValue = true;
            txtTrackStart = new TextEdit();
            txtTrackEnd = new TextEdit();
            txtTrackTempoStart = new SpinEdit();
            txtTrackTempoEnd = new SpinEdit();
            txtTrackTempoStart.Properties.MaxValue = txtTrackTempoEnd.Properties.MaxValue = 255;
            txtIntro = new MemoEdit { Height = 80 };
            Cells(Grid(tp_Nowplaying, "LELE"), "Type", cboType, "Options", cb_MarkF_Values, "Duration", dEditDuration, "Effective Duration", arl, "Gain (dB)", spinGainTAG, "Effective Playtime", oc9,
                "Tempo (%)", spinTrackTempo, "ReplayGain (dB)", spinReplayGain, "Start Indicator", txtTrackStart, "ReplayGain Peak (dB)", yri, "End Indicator", txtTrackEnd, "Tempo Start", txtTrackTempoStart,
                "Moderator Text", txtIntro, "Tempo End", txtTrackTempoEnd);
            foreach (BaseEdit edit in new BaseEdit[] { cboType, cb_MarkF_Values, dEditDuration, spinGainTAG, spinTrackTempo, spinReplayGain, txtTrackStart, txtTrackEnd, txtTrackTempoStart, txtTrackTempoEnd }) edit.EditValueChanged += TxtMetadataChanged;

            // Native TAGs page (ID3v2 frames, logical cut points)
            txtTitleID3 = new TextEdit();
            txtArtistID3 = new TextEdit();
            txtAlbumID3 = new TextEdit();
            txtGenreID3 = new TextEdit();
            dEditReleased = new DateEdit();
            tEditLength = new TimeEdit();
            spinBPM = new SpinEdit();
            spinBPM.Properties.MaxValue = 999;
            txtISRCID3 = new TextEdit();
            chkOverwriteNative = new CheckEdit { Text = "Overwrite native TAGs", AutoSize = true };
            chkLogicalCuts = new CheckEdit { Text = "Save logical cut points", AutoSize = true };
            txtCue = new TextEdit();
            txtIntroTag = new TextEdit();
            txtMixPoint = new TextEdit();
            txtQuiet = new TextEdit();
            txtVoice = new TextEdit();
            txtCueStartFrame = new TextEdit();
            txtMixOutFrame = new TextEdit();
            txtIntroFrame = new TextEdit();
            txtMixPointFrame = new TextEdit();
            txtQuietFrame = new TextEdit();
            txtVoiceFrame = new TextEdit();
            txtNextFrame = new TextEdit();
            txtFadeOutFrame = new TextEdit();
            txtFullLevelFrame = new TextEdit();
            txtCustom1Frame = new TextEdit();
            txtCustom2Frame = new TextEdit();
            Cells(Grid(tp_TAGStructure, "LELE"), "Title (TIT2)", txtTitleID3, "Artist (TPE1)", txtArtistID3, "Album (TALB)", txtAlbumID3, "Genre (TCON)", txtGenreID3,
                "Released (TDEN)", dEditReleased, "Length (TLEN)", tEditLength, "BPM (TBPM)", spinBPM, "ISRC (TSRC)", txtISRCID3, "", chkOverwriteNative, "", chkLogicalCuts,
                "Cue (TSOT)", txtCue, "Intro", txtIntroTag, "Mix Point (TOPE)", txtMixPoint, "Quiet (TIPL)", txtQuiet, "Voice (TPUB)", txtVoice,
                "Cue-In Frame", txtCueStartFrame, "Cue-Out Frame", txtMixOutFrame, "Intro Frame", txtIntroFrame, "Ramp Frame", txtMixPointFrame,
                "Ramp2 Frame", txtQuietFrame, "Outro Frame", txtVoiceFrame, "Next Frame", txtNextFrame, "Fade-Out Frame", txtFadeOutFrame,
                "Full Level Frame", txtFullLevelFrame, "Custom1 Frame", txtCustom1Frame, "Custom2 Frame", txtCustom2Frame);

            // Cue Points page: prelisten with the cue points, the track events
            TableLayoutPanel cues = Grid(tp_TAG_TBA, "LELLLL");
            txtCueIn = new TextEdit();
            txtLevel = new TextEdit();
            txtRamp1 = new TextEdit();
            txtRamp2 = new TextEdit();
            txtOutro = new TextEdit();
            txtFadeOut = new TextEdit();
            txtNext = new TextEdit();
            txtCueOut = new TextEdit();
            nudCIO = new SpinEdit();
            nudCIO.Properties.IsFloatValue = true;
            cbMixIn = new ComboBoxEdit();
            cbMixIn.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            cbMixIn.Properties.Items.AddRange(Enum.GetNames(typeof(MixInOption)));
            foreach (Control c in new Control[] { txtCueIn, txtLevel, txtRamp1, txtRamp2, txtOutro, txtFadeOut, txtNext, txtCueOut, nudCIO }) c.GotFocus += Position_GotFocus;
            Cells(cues, "Cue-In", txtCueIn, btnC2L = Btn("Set"), btnForwardCue = Btn("Go to"), btnPushCueIn = Btn("Cue"), btnPlayCue = Btn("Pre-roll"),
                "Full Level", txtLevel, btnL2F = Btn("Set"), btnForwardLevel = Btn("Go to"), btnPushLevel = Btn("Cue"), btnPlayFull = Btn("Pre-roll"),
                "Ramp", txtRamp1, btnF2O = Btn("Set"), btnForwardRamp = Btn("Go to"), btnPushRamp = Btn("Cue"), btnPlayRamp = Btn("Pre-roll"),
                "Ramp 2", txtRamp2, btnSetRamp2 = Btn("Set"), btnForwardRamp2 = Btn("Go to"), btnPushRamp2 = Btn("Cue"), btnPlayRamp2 = Btn("Pre-roll"),
                "Outro", txtOutro, btnO2C = Btn("Set"), btnForwardOutro = Btn("Go to"), btnPushOutro = Btn("Cue"), btnPlayOutro = Btn("Pre-roll"),
                "Fade-Out", txtFadeOut, btnSetFadeOut = Btn("Set"), btnForwardFadeOut = Btn("Go to"), btnPushFadeOut = Btn("Cue"), btnPlayFO = Btn("Pre-roll"),
                "Next", txtNext, btnSetNext = Btn("Set"), btnForwardNext = Btn("Go to"), btnPushNext = Btn("Cue"), btnPlayNext = Btn("Pre-roll"),
                "Cue-Out", txtCueOut, btnSetCueOut = Btn("Set"), btnForwardCueOut = Btn("Go to"), btnPushCueOut = Btn("Cue"), btnPlayCueOut = Btn("Pre-roll"),
                "Cue-In Offset", nudCIO, "Mix-In", cbMixIn);
            btnC2L.MouseDown += btnC2LTS_MouseDown;
            btnC2L.MouseUp += btnC2LTS_MouseUp;
            btnForwardCue.MouseUp += btnForwardTS_MouseUp;
            btnPushCueIn.MouseUp += btnAssignCue_MouseUp;
            btnPlayCue.MouseUp += btnPlayCueTS_MouseUp;
            btnL2F.MouseDown += btnL2FTS_MouseDown;
            btnL2F.MouseUp += btnL2FTS_MouseUp;
            btnForwardLevel.MouseUp += btnForwardFT_MouseUp;
            btnPushLevel.MouseUp += btnAssignLevel_MouseUp;
            btnPlayFull.MouseUp += btnPlayFullTS_MouseUp;
            btnF2O.MouseDown += btnF2OTS_MouseDown;
            btnF2O.MouseUp += btnF2OTS_MouseUp;
            btnForwardRamp.MouseUp += btnForwardRT_MouseUp;
            btnPushRamp.MouseUp += btnAssignRamp_MouseUp;
            btnPlayRamp.MouseUp += btnPlayRampTS_MouseUp;
            btnSetRamp2.MouseDown += TagsMarker2_MouseClick;
            btnSetRamp2.MouseUp += TagsMarker1_MouseClick;
            btnForwardRamp2.MouseClick += TagsMarker3_MouseClick;
            btnPlayRamp2.MouseClick += TagsMarker4_MouseClick;
            btnPushRamp2.MouseClick += TagsMarker5_MouseClick;
            btnO2C.MouseDown += tagsMarker__MouseClick;
            btnO2C.MouseUp += tagsMarker_MouseClick;
            btnForwardOutro.MouseClick += txt_MouseClick;
            btnPlayOutro.MouseClick += txt__MouseClick;
            btnPushOutro.MouseClick += txt___MouseClick;
            btnSetFadeOut.MouseDown += tag_MouseClick;
            btnSetFadeOut.MouseUp += tagsMark_MouseClick;
            btnForwardFadeOut.MouseClick += text_MouseClick;
            btnPlayFO.MouseClick += text_MouseClick2;
            btnPushFadeOut.MouseClick += text_MouseClick3;
            btnSetNext.MouseDown += NewMth;
            btnSetNext.MouseUp += TagsMark;
            btnForwardNext.MouseClick += Text_MouseClick;
            btnPlayNext.MouseClick += Text_MouseClick2;
            btnPushNext.MouseClick += Text_MouseClick3;
            btnSetCueOut.MouseDown += Metho;
            btnSetCueOut.MouseUp += NewMt;
            btnForwardCueOut.MouseClick += Method;
            btnPlayCueOut.MouseClick += Meth;
            btnPushCueOut.MouseClick += Meth3;
            vgOutputInfo = new TreeList { Dock = DockStyle.Right, Width = 220 };
            tp_TAG_TBA.Controls.Add(vgOutputInfo);
            ArE = new TreeList { Dock = DockStyle.Bottom, Height = 150 };
            qrO = new TreeListColumn { Caption = "Event", VisibleIndex = 0, Width = 120 };
            krN = new TreeListColumn { Caption = "Position", VisibleIndex = 1, Width = 100 };
            Hrq = new TreeListColumn { Caption = "Data", VisibleIndex = 2, Width = 300 };
            ArE.Columns.AddRange(new[] { qrO, krN, Hrq });
            Arv = new RepositoryItemButtonEdit();
            Arv.ButtonClick += ArmmR_OpenLink;
            YrM = new RepositoryItemButtonEdit();
            YrM.ButtonClick += ArmmR_OpenLink2;
            yrP = new RepositoryItemSpinEdit { IsFloatValue = true };
            nrY = new RepositoryItemComboBox();
            nrY.Items.AddRange(new object[] { "None", "Echo", "Reverb", "Flanger", "EQ", "AGC", "Stereo", "Gate", "Bass", "Pitch" });
            fc1 = new RepositoryItemMemoExEdit();
            fc1.Buttons.Add(new EditorButton { Tag = "cmd" });
            fc1.ButtonClick += ArmmR_ButtonClick;
            ArE.RepositoryItems.AddRange(new RepositoryItem[] { Arv, YrM, yrP, nrY, fc1 });
            ArE.CustomNodeCellEdit += ArL_GetCustomNodeCellEdit;
            ArE.MouseDown += ArL_MouseDown;
            ArE.MouseDown += Ar_M_use_Down;
            tp_TAG_TBA.Controls.Add(ArE);
            cbLegacy = new CheckEdit { Text = "Cue Points", AutoSize = true };
            cbLHk = new CheckEdit { Text = "Hook", AutoSize = true };
            cbLegacy.Properties.RadioGroupIndex = cbLHk.Properties.RadioGroupIndex = 1;
            cbLHk.CheckedChanged += DisplayChanged;
            lblHookInfo = new LabelControl { Text = "The hook is the part of the track played as its teaser.", Visible = false };
            btnBack = Btn("|<");
            btnBack.MouseUp += btnBackTS_MouseUp;
            btnBack10 = Btn("<<");
            btnBack10.MouseDown += btnJog_MouseDown;
            btnBack10.MouseUp += btnJog_MouseUp;
            btnPlayPause = tcs = Btn("Play");
            btnPlayPause.MouseClick += btnPlayPause_MouseClick;
            btnForward10 = Btn(">>");
            btnForward10.MouseDown += btnCTS_MouseDown;
            btnForward10.MouseUp += btnCTS_MouseUp;
            btnEnd = Btn(">|");
            btnEnd.MouseUp += btnEndTS_MouseUp;
            btnLoop = Bch = Btn("Play Mix");
            btnLoop.Click += Play_Click;
            B0h = Btn("PFL");
            B0h.Click += btnDoPFL_Click;
            btnAutoCue = kcP = Btn("Auto Cue");
            btnAutoCue.MouseUp += OnCuePointsButtonMouseUp;
            lblPosition = new LabelControl { Text = "00:00:00.000" };
            pbPosition = new TrackBarControl { Width = 300, AutoSize = false, Height = 30 };
            pbPosition.Properties.Maximum = 1000;
            pbPosition.ValueChanged += SeekBarControl1_ValueChanged;
            FlowLayoutPanel transport = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            transport.Controls.AddRange(new Control[] { cbLegacy, cbLHk, btnBack, btnBack10, btnPlayPause, btnForward10, btnEnd, btnLoop, B0h, btnAutoCue, lblPosition, pbPosition, lblHookInfo });
            tp_TAG_TBA.Controls.Add(transport);
            Timer tStreamPos = new Timer(components) { Interval = 100, Enabled = true };
            tStreamPos.Tick += tStreamPos_Tick;

            // RIFF page: broadcast wave (BEXT) and CART chunk
            foreach (TextEdit t in new[] { q5r = new TextEdit(), K5c = new TextEdit(), J50 = new TextEdit(), q5R = new TextEdit(), Tcz = new TextEdit(), L0T = new TextEdit(),
                B0I = new TextEdit(), w0d = new TextEdit(), D0D = new TextEdit(), S0u = new TextEdit(), p0x = new TextEdit(), u0W = new TextEdit(), B0t = new TextEdit(),
                M0S = new TextEdit(), k08 = new TextEdit(), M0y = new TextEdit(), X0l = new TextEdit(), P06 = new TextEdit(), r0U = new TextEdit(), z00 = new TextEdit(), Y0J = new TextEdit() })
                t.Width = 150;
            n5F = new DateEdit();
            F53 = new TimeEdit();
            I5p = new TimeEdit();
            I5p.EditValueChanged += OnCueTimeChanged;
            R54 = new SpinEdit();
            R54.EditValueChanged += OnCueSamplesChanged;
            p5a = new MemoEdit { Height = 60 };
            i05 = new MemoEdit { Height = 60 };
            Cells(Grid(tp_RIFF, "LELE"), "BWF Description", q5r, "CART Version", Tcz, "BWF Originator", K5c, "CART Title", L0T, "BWF Originator Ref.", J50, "CART Artist", B0I,
                "BWF UMID", q5R, "CART Cut ID", w0d, "BWF Origination Date", n5F, "CART Client ID", D0D, "BWF Origination Time", F53, "CART Category", S0u,
                "BWF Time Reference", I5p, "CART Classification", p0x, "BWF Time Ref. (Samples)", R54, "CART Out Cue", u0W, "BWF Coding History", p5a, "CART Start Date", B0t,
                "CART Start Time", M0S, "CART End Date", k08, "CART End Time", M0y, "CART Producer App ID", X0l, "CART Producer App Version", P06, "CART User Def.", r0U,
                "CART Level Reference", z00, "CART URL", Y0J, "CART TAG Text", i05);

            // TAG List page: the native TAGs of the file
            tree_Structure = new TreeList { Dock = DockStyle.Fill };
            tree_Structure.Columns.AddRange(new[] { new TreeListColumn { Caption = "TAG", VisibleIndex = 0, Width = 200 }, new TreeListColumn { Caption = "Value", VisibleIndex = 1, Width = 500 } });
            tp_TAGComments.Controls.Add(tree_Structure);

            // Restrictions page (PFRestriction)
            o3d = new TimeEdit();
            h37 = new TimeEdit();
            checkedComboBoxEdit1 = new CheckedComboBoxEdit();
            checkedComboBoxEdit2 = new CheckedComboBoxEdit();
            a3x = new DateEdit();
            R3G = new DateEdit();
            J3H = new CheckEdit { Text = "Dates repeat every year", AutoSize = true };
            l3J = new SpinEdit();
            l3J.Properties.MaxValue = 3650;
            u3f = new TokenEdit();
            u3f.Properties.ValidateToken += TokenEdit_ValidateToken;
            SimpleButton clear = Btn("Clear Restrictions"), ruleSets = Btn("Edit Rule Sets...");
            clear.Click += ClearRestriction_Click;
            ruleSets.Click += EditRuleSets_Click;
            Cells(Grid(tp_TAGInspector, "LELE"), "Time Start", o3d, "Time End", h37, "Days", checkedComboBoxEdit1, "Months", checkedComboBoxEdit2, "Date Start", a3x, "Date End", R3G, "", J3H,
                "No Repeat (Days)", l3J, "Rule Sets", u3f, "", ruleSets, "", clear);

            // below: the entries to step through, OK and Cancel
            dataNavigator1 = navigatorTracks = new DataNavigator { Dock = DockStyle.Bottom, Height = 34 };
            navigatorTracks.ButtonClick += NavigatorButtonClick_Event;
            navigatorTracks.PositionChanged += BtnUndo_Click;
            SimpleButton ok = new SimpleButton { Text = "OK", DialogResult = DialogResult.OK }, cancel = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel };
            ok.Click += BtnSave_Click;
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.AddRange(new Control[] { cancel, ok });

            xtraTabControl1.SelectedPageChanged += TabMain_PageChanged;
            Controls.Add(xtraTabControl1);
            Controls.Add(navigatorTracks);
            Controls.Add(buttons);
            barManager1.Form = this;
            CancelButton = cancel;
            ClientSize = new Size(1000, 680);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            HelpButton = true;
            ShowInTaskbar = false;
            Text = "TAG Editor";
            FormClosing += TAGEditor_FormClosing;
            HelpButtonClicked += IPFLPlayer_CloseUp;
        }

        // A page's plain layout: a grid whose columns follow the pattern (L: caption or button, sized to it; E: editor, sharing the width).
        private static TableLayoutPanel Grid(XtraTabPage page, string pattern)
        {
            TableLayoutPanel grid = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = pattern.Length, Padding = new Padding(4) };
            foreach (char c in pattern) grid.ColumnStyles.Add(c == 'E' ? new ColumnStyle(SizeType.Percent, 100f / pattern.Count(x => x == 'E')) : new ColumnStyle(SizeType.AutoSize));
            page.Controls.Add(grid);
            page.AutoScroll = true;
            return grid;
        }

        // Fills a grid in reading order: a text becomes a caption, an editor stretches over its cell.
        private static void Cells(TableLayoutPanel grid, params object[] cells)
        {
            foreach (object cell in cells)
            {
                Control c = cell as Control ?? new LabelControl { Text = (string)cell };
                c.Anchor = c is SimpleButton || c is LabelControl || c is CheckEdit ? AnchorStyles.Left : AnchorStyles.Left | AnchorStyles.Right;
                grid.Controls.Add(c);
            }
        }
    }
}
