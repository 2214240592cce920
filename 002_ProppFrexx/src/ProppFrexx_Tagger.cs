using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Alerter;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraNavBar;
using DevExpress.XtraPrinting;
using DevExpress.XtraRichEdit;
using DevExpress.XtraTab;
using DevExpress.XtraTabbedMdi;
using DevExpress.XtraTreeList;
using ProppFrexx.Properties;
using ProppFrexx.UI;

namespace ProppFrexx
{
    public partial class ProppFrexx_Tagger : RibbonForm
    {
        private void Initializecomponents()
        {
            SuperToolTip applicationButtonSuperTip = new SuperToolTip();
            ToolTipTitleItem applicationButtonTitle = new ToolTipTitleItem();
            ToolTipItem applicationButtonHint = new ToolTipItem();
            SuperToolTip openSuperTip = new SuperToolTip();
            ToolTipTitleItem openTitle = new ToolTipTitleItem();
            ToolTipItem openDescription = new ToolTipItem();
            ToolTipTitleItem openNote = new ToolTipTitleItem();
            SuperToolTip streamSuperTip = new SuperToolTip();
            ToolTipTitleItem streamTitle = new ToolTipTitleItem();
            ToolTipItem streamDescription = new ToolTipItem();
            ToolTipTitleItem streamNote = new ToolTipTitleItem();
            SuperToolTip diskSuperTip = new SuperToolTip();
            ToolTipTitleItem diskTitle = new ToolTipTitleItem();
            ToolTipItem diskDescription = new ToolTipItem();
            ToolTipTitleItem diskNote = new ToolTipTitleItem();
            SuperToolTip playlistSuperTip = new SuperToolTip();
            ToolTipTitleItem playlistTitle = new ToolTipTitleItem();
            ToolTipItem playlistDescription = new ToolTipItem();
            SuperToolTip helpSuperTip = new SuperToolTip();
            ToolTipTitleItem helpTitle = new ToolTipTitleItem();
            ToolTipItem helpDescription = new ToolTipItem();
            ToolTipTitleItem helpNote = new ToolTipTitleItem();
            SuperToolTip exitSuperTip = new SuperToolTip();
            ToolTipTitleItem exitTitle = new ToolTipTitleItem();
            ToolTipItem exitDescription = new ToolTipItem();
            ToolTipTitleItem exitNote = new ToolTipTitleItem();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProppFrexx_Tagger));
            SuperToolTip playSuperTip = new SuperToolTip();
            ToolTipTitleItem playTitle = new ToolTipTitleItem();
            ToolTipItem playDescription = new ToolTipItem();
            SuperToolTip volumeSuperTip = new SuperToolTip();
            ToolTipTitleItem volumeTitle = new ToolTipTitleItem();
            ToolTipItem volumeDescription = new ToolTipItem();
            SuperToolTip infoSuperTip = new SuperToolTip();
            ToolTipTitleItem infoTitle = new ToolTipTitleItem();
            ToolTipItem infoDescription = new ToolTipItem();
            SuperToolTip playerPanelSuperTip = new SuperToolTip();
            ToolTipTitleItem playerPanelTitle = new ToolTipTitleItem();
            ToolTipItem playerPanelDescription = new ToolTipItem();
            SuperToolTip playlistPanelSuperTip = new SuperToolTip();
            ToolTipTitleItem playlistPanelTitle = new ToolTipTitleItem();
            ToolTipItem playlistPanelDescription = new ToolTipItem();
            SuperToolTip explorerSuperTip = new SuperToolTip();
            ToolTipTitleItem explorerTitle = new ToolTipTitleItem();
            ToolTipItem explorerDescription = new ToolTipItem();
            ToolTipTitleItem explorerNote = new ToolTipTitleItem();
            SuperToolTip playerSuperTip = new SuperToolTip();
            ToolTipTitleItem playerTitle = new ToolTipTitleItem();
            ToolTipItem playerDescription = new ToolTipItem();
            ToolTipTitleItem playerNote = new ToolTipTitleItem();
            SuperToolTip meterSuperTip = new SuperToolTip();
            ToolTipTitleItem meterTitle = new ToolTipTitleItem();
            ToolTipItem meterDescription = new ToolTipItem();
            LevelTextEntry leftLevel1 = new LevelTextEntry();
            LevelTextEntry leftLevel2 = new LevelTextEntry();
            LevelTextEntry leftLevel3 = new LevelTextEntry();
            LevelTextEntry leftLevel4 = new LevelTextEntry();
            LevelTextEntry leftLevel5 = new LevelTextEntry();
            LevelTextEntry leftLevel6 = new LevelTextEntry();
            LevelTextEntry leftLevel7 = new LevelTextEntry();
            LevelTextEntry leftLevel8 = new LevelTextEntry();
            LevelTextEntry leftLevel9 = new LevelTextEntry();
            LevelTextEntry leftLevel10 = new LevelTextEntry();
            LevelTextEntry leftLevel11 = new LevelTextEntry();
            LevelTextEntry leftLevel12 = new LevelTextEntry();
            LevelTextEntry leftLevel13 = new LevelTextEntry();
            LevelTextEntry rightLevel1 = new LevelTextEntry();
            LevelTextEntry rightLevel2 = new LevelTextEntry();
            LevelTextEntry rightLevel3 = new LevelTextEntry();
            LevelTextEntry rightLevel4 = new LevelTextEntry();
            LevelTextEntry rightLevel5 = new LevelTextEntry();
            LevelTextEntry rightLevel6 = new LevelTextEntry();
            LevelTextEntry rightLevel7 = new LevelTextEntry();
            LevelTextEntry rightLevel8 = new LevelTextEntry();
            LevelTextEntry rightLevel9 = new LevelTextEntry();
            LevelTextEntry rightLevel10 = new LevelTextEntry();
            LevelTextEntry rightLevel11 = new LevelTextEntry();
            LevelTextEntry rightLevel12 = new LevelTextEntry();
            LevelTextEntry rightLevel13 = new LevelTextEntry();
            LevelTextEntry faderLevel1 = new LevelTextEntry();
            LevelTextEntry faderLevel2 = new LevelTextEntry();
            LevelTextEntry faderLevel3 = new LevelTextEntry();
            LevelTextEntry faderLevel4 = new LevelTextEntry();
            LevelTextEntry faderLevel5 = new LevelTextEntry();
            LevelTextEntry faderLevel6 = new LevelTextEntry();
            LevelTextEntry faderLevel7 = new LevelTextEntry();
            LevelTextEntry faderLevel8 = new LevelTextEntry();
            LevelTextEntry faderLevel9 = new LevelTextEntry();
            LevelTextEntry faderLevel10 = new LevelTextEntry();
            LevelTextEntry faderLevel11 = new LevelTextEntry();
            LevelTextEntry faderLevel12 = new LevelTextEntry();
            LevelTextEntry faderLevel13 = new LevelTextEntry();
            LevelTextEntry faderLevel14 = new LevelTextEntry();
            LevelTextEntry faderLevel15 = new LevelTextEntry();
            LevelTextEntry faderLevel16 = new LevelTextEntry();
            LevelTextEntry faderLevel17 = new LevelTextEntry();
            LevelTextEntry scaleLevel1 = new LevelTextEntry();
            LevelTextEntry scaleLevel2 = new LevelTextEntry();
            LevelTextEntry scaleLevel3 = new LevelTextEntry();
            LevelTextEntry scaleLevel4 = new LevelTextEntry();
            LevelTextEntry scaleLevel5 = new LevelTextEntry();
            LevelTextEntry scaleLevel6 = new LevelTextEntry();
            LevelTextEntry scaleLevel7 = new LevelTextEntry();
            LevelTextEntry scaleLevel8 = new LevelTextEntry();
            LevelTextEntry scaleLevel9 = new LevelTextEntry();
            LevelTextEntry scaleLevel10 = new LevelTextEntry();
            LevelTextEntry scaleLevel11 = new LevelTextEntry();
            LevelTextEntry scaleLevel12 = new LevelTextEntry();
            LevelTextEntry scaleLevel13 = new LevelTextEntry();
            SuperToolTip scratchingSuperTip = new SuperToolTip();
            ToolTipTitleItem scratchingTitle = new ToolTipTitleItem();
            ToolTipItem scratchingDescription = new ToolTipItem();
            ToolTipTitleItem scratchingNote = new ToolTipTitleItem();
            SuperToolTip saveSuperTip = new SuperToolTip();
            ToolTipTitleItem saveTitle = new ToolTipTitleItem();
            ToolTipItem saveDescription = new ToolTipItem();
            ToolTipTitleItem saveNote = new ToolTipTitleItem();
            SuperToolTip levelSuperTip = new SuperToolTip();
            ToolTipTitleItem levelTitle = new ToolTipTitleItem();
            ToolTipItem levelDescription = new ToolTipItem();
            ToolTipTitleItem levelNote = new ToolTipTitleItem();
            SuperToolTip scratchModeSuperTip = new SuperToolTip();
            ToolTipTitleItem scratchModeTitle = new ToolTipTitleItem();
            ToolTipItem scratchModeDescription = new ToolTipItem();

            Vvd = new RibbonControl();
            kvK = new ApplicationMenu();
            gvc = new BarButtonItem();
            Tv0 = new PopupMenu();
            mvs = new BarButtonItem();
            yMC = new BarButtonItem();
            bvJ = new BarButtonItem();
            svg = new BarSubItem();
            tv1 = new BarSubItem();
            av9 = new BarCheckItem();
            Qvb = new BarCheckItem();
            cvz = new BarCheckItem();
            oMA = new BarCheckItem();
            TMI = new BarCheckItem();
            nMT = new BarCheckItem();
            mMK = new RibbonGalleryBarItem();
            SvZ = new BarButtonItem();
            tvt = new BarButtonItem();
            AvW = new ImageCollection();
            BvB = new BarButtonItem();
            Svy = new BarStaticItem();
            YvS = new BarEditItem();
            sv8 = new RepositoryItemProgressBar();
            nvl = new BarStaticItem();
            VvH = new BarButtonItem();
            Fv6 = new BarStaticItem();
            Ovf = new BarEditItem();
            svU = new RepositoryItemProgressBar();
            Lv3 = new BarButtonItem();
            TvF = new BarButtonItem();
            Dvn = new BarButtonItem();
            wvV = new BarButtonItem();
            Ivh = new BarButtonItem();
            nvp = new BarButtonItem();
            Fva = new PopupControlContainer();
            dvQ = new PeakMeter();
            Nvk = new PeakMeter();
            FM2 = new LabelControl();
            xMW = new LabelControl();
            bv4 = new AVFader();
            Bvj = new LabelControl();
            PvL = new PeakMeter();
            Vve = new LabelControl();
            cvE = new LabelControl();
            gvN = new BarButtonItem();
            lvX = new BarButtonItem();
            rvq = new BarButtonItem();
            hvY = new PopupMenu();
            yvv = new BarCheckItem();
            cvM = new BarEditItem();
            uvP = new RepositoryItemDateEdit();
            FMD = new BarButtonItem();
            Mv2 = new ImageCollection();
            dvC = new RibbonPage();
            WvD = new RibbonPageGroup();
            tvi = new RibbonPageGroup();
            TvR = new RibbonPageGroup();
            CMo = new RibbonPageGroup();
            Rvo = new RibbonStatusBar();
            Wvu = new DefaultToolTipController();
            UM7 = new ControlContainer();
            HMd = new Trackboard();
            oMG = new ControlContainer();
            yMx = new WebBrowser();
            VvG = new DefaultLookAndFeel();
            Nvx = new DefaultBarAndDockingController();
            openFileDialog = new OpenFileDialog();
            openPlaylistDialog = new OpenFileDialog();
            savePlaylistDialog = new SaveFileDialog();
            folderBrowserDialog = new FolderBrowserDialog();
            Kv5 = new DockManager();
            mMm = new DockPanel();
            aMu = new DockPanel();
            Svr = new XtraTabbedMdiManager();
            saveFileDialog = new SaveFileDialog();
            ovO = new Timer();
            wvw = new AlertControl();
            ((System.ComponentModel.ISupportInitialize)(Vvd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(kvK)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(Tv0)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(AvW)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(sv8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(svU)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(Fva)).BeginInit();
            Fva.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(hvY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(uvP)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(uvP.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(Mv2)).BeginInit();
            UM7.SuspendLayout();
            oMG.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(Nvx.Controller)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(Kv5)).BeginInit();
            mMm.SuspendLayout();
            aMu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(Svr)).BeginInit();
            SuspendLayout();
            // 
            // Vvd
            // 
            Vvd.ApplicationButtonDropDownControl = kvK;
            applicationButtonTitle.Text = "ProppFrexx Tagger";
            applicationButtonHint.LeftIndent = 6;
            applicationButtonHint.Text = "Press F1 for help";
            applicationButtonSuperTip.Items.Add(applicationButtonTitle);
            applicationButtonSuperTip.Items.Add(applicationButtonHint);
            Vvd.ApplicationButtonSuperTip = applicationButtonSuperTip;
            Vvd.ApplicationButtonText = null;
            Vvd.ApplicationIcon = global::ProppFrexx.Properties.Resources.PFTAG;
            Vvd.AutoSizeItems = true;
            Vvd.ExpandCollapseItem.Id = 0;
            Vvd.Images = AvW;
            Vvd.Items.AddRange(new BarItem[] { Vvd.ExpandCollapseItem, tvt, BvB, Svy, YvS, svg, nvl, VvH, Fv6, Ovf, bvJ, mvs, gvc, Lv3, TvF, Dvn, wvV, Ivh, nvp, gvN, lvX, rvq, yvv, cvM, SvZ, tv1, av9, Qvb, cvz, oMA, TMI, nMT, mMK, yMC, FMD });
            Vvd.LargeImages = Mv2;
            Vvd.Location = new System.Drawing.Point(0, 0);
            Vvd.MaxItemId = 39;
            Vvd.Name = "Vvd";
            Vvd.Pages.AddRange(new RibbonPage[] { dvC });
            Vvd.QuickToolbarItemLinks.Add(bvJ);
            Vvd.QuickToolbarItemLinks.Add(svg);
            Vvd.QuickToolbarItemLinks.Add(gvc);
            Vvd.RepositoryItems.AddRange(new RepositoryItem[] { sv8, svU, uvP });
            Vvd.RibbonStyle = RibbonControlStyle.Office2007;
            Vvd.Size = new System.Drawing.Size(990, 166);
            Vvd.StatusBar = Rvo;
            Vvd.ToolTipController = Wvu.DefaultController;
            Vvd.TransparentEditorsMode = DevExpress.Utils.DefaultBoolean.True;
            // 
            // kvK
            // 
            kvK.ItemLinks.Add(gvc);
            kvK.ItemLinks.Add(mvs);
            kvK.ItemLinks.Add(yMC);
            kvK.ItemLinks.Add(bvJ, true);
            kvK.ItemLinks.Add(svg);
            kvK.ItemLinks.Add(SvZ, true);
            kvK.ItemLinks.Add(tvt);
            kvK.Name = "kvK";
            kvK.Ribbon = Vvd;
            // 
            // gvc
            // 
            gvc.ButtonStyle = BarButtonStyle.DropDown;
            gvc.Caption = "Open";
            gvc.Description = "Open file or stream to edit tags";
            gvc.DropDownControl = Tv0;
            gvc.Hint = "Open file or stream to edit tags";
            gvc.Id = 14;
            gvc.ImageOptions.ImageIndex = 4;
            gvc.ImageOptions.LargeImageIndex = 9;
            gvc.ItemShortcut = new BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O));
            gvc.Name = "gvc";
            openTitle.Text = "Open Media";
            openDescription.LeftIndent = 6;
            openDescription.Text = "Open file or stream to edit tags";
            openNote.LeftIndent = 6;
            openNote.Text = "Open a file dialog";
            openSuperTip.Items.Add(openTitle);
            openSuperTip.Items.Add(openDescription);
            openSuperTip.Items.Add(openNote);
            gvc.SuperTip = openSuperTip;
            gvc.ItemClick += new ItemClickEventHandler(PYz);
            // 
            // Tv0
            // 
            Tv0.MenuCaption = "Recently used";
            Tv0.Name = "Tv0";
            Tv0.Ribbon = Vvd;
            Tv0.ShowCaption = true;
            Tv0.BeforePopup += new System.ComponentModel.CancelEventHandler(PPA);
            // 
            // mvs
            // 
            mvs.Caption = "Stream";
            mvs.Description = "Open URL";
            mvs.Hint = "Open URL";
            mvs.Id = 12;
            mvs.ImageOptions.ImageIndex = 9;
            mvs.ImageOptions.LargeImageIndex = 8;
            mvs.ItemShortcut = new BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F4));
            mvs.Name = "mvs";
            streamTitle.Text = "Stream";
            streamDescription.LeftIndent = 6;
            streamDescription.Text = "Open URL";
            streamNote.LeftIndent = 6;
            streamNote.Text = "Internet Radio";
            streamSuperTip.Items.Add(streamTitle);
            streamSuperTip.Items.Add(streamDescription);
            streamSuperTip.Items.Add(streamNote);
            mvs.SuperTip = streamSuperTip;
            mvs.ItemClick += new ItemClickEventHandler(cPT);
            // 
            // yMC
            // 
            yMC.Caption = "Disc / DVD";
            yMC.Description = "Load audio files from DVD or audio CD";
            yMC.Hint = "Load audio files from DVD or audio CD";
            yMC.Id = 32;
            yMC.ImageOptions.ImageIndex = 11;
            yMC.ImageOptions.LargeImageIndex = 73;
            yMC.Name = "yMC";
            yMC.ItemClick += new ItemClickEventHandler(rPR);
            // 
            // bvJ
            // 
            bvJ.Caption = "Disk";
            bvJ.Description = "Add file to playlist";
            bvJ.Hint = "Add file to playlist";
            bvJ.Id = 10;
            bvJ.ImageOptions.ImageIndex = 49;
            bvJ.ImageOptions.LargeImageIndex = 38;
            bvJ.ItemShortcut = new BarShortcut((Keys)(Keys.F3));
            bvJ.Name = "bvJ";
            diskTitle.Text = "Open Disk File";
            diskDescription.LeftIndent = 6;
            diskDescription.Text = "Add file to playlist";
            diskNote.LeftIndent = 6;
            diskNote.Text = "";
            diskSuperTip.Items.Add(diskTitle);
            diskSuperTip.Items.Add(diskDescription);
            diskSuperTip.Items.Add(diskNote);
            bvJ.SuperTip = diskSuperTip;
            bvJ.ItemClick += new ItemClickEventHandler(fP7);
            // 
            // svg
            // 
            svg.Caption = "Playlist";
            svg.Description = "Manage current playlist";
            svg.Hint = "Manage current playlist";
            svg.Id = 5;
            svg.ImageOptions.ImageIndex = 17;
            svg.ImageOptions.LargeImageIndex = 24;
            svg.LinksPersistInfo.AddRange(new LinkPersistInfo[] { new LinkPersistInfo(tv1), new LinkPersistInfo(mMK) });
            svg.MenuDrawMode = MenuDrawMode.LargeImagesText;
            svg.Name = "svg";
            playlistTitle.Text = "Playlist";
            playlistDescription.LeftIndent = 6;
            playlistDescription.Text = "Manage current playlist";
            playlistSuperTip.Items.Add(playlistTitle);
            playlistSuperTip.Items.Add(playlistDescription);
            svg.SuperTip = playlistSuperTip;
            svg.Popup += new EventHandler(jPC);
            // 
            // tv1
            // 
            tv1.Caption = "Repeat";
            tv1.Id = 28;
            tv1.LinksPersistInfo.AddRange(new LinkPersistInfo[] { new LinkPersistInfo(av9), new LinkPersistInfo(Qvb), new LinkPersistInfo(cvz), new LinkPersistInfo(oMA), new LinkPersistInfo(TMI), new LinkPersistInfo(nMT) });
            tv1.Name = "tv1";
            tv1.Popup += new EventHandler(LPD);
            // 
            // av9
            // 
            av9.Caption = "No repeat";
            av9.Id = 29;
            av9.Name = "av9";
            av9.Tag = "No repeat";
            av9.ItemClick += new ItemClickEventHandler(IPo);
            // 
            // Qvb
            // 
            Qvb.Caption = "Repeat playlist";
            Qvb.Id = 30;
            Qvb.Name = "Qvb";
            Qvb.Tag = "RepeatPlaylist";
            Qvb.ItemClick += new ItemClickEventHandler(IPo);
            // 
            // cvz
            // 
            cvz.Caption = "Repeat song";
            cvz.Id = 31;
            cvz.Name = "cvz";
            cvz.Tag = "RepeatSong";
            cvz.ItemClick += new ItemClickEventHandler(IPo);
            // 
            // oMA
            // 
            oMA.Caption = "Normal";
            oMA.GroupIndex = 7;
            oMA.Id = 11;
            oMA.Name = "oMA";
            oMA.Tag = "Normal";
            oMA.ItemClick += new ItemClickEventHandler(IPo);
            // 
            // TMI
            // 
            TMI.Caption = "Shuffle";
            TMI.GroupIndex = 7;
            TMI.Id = 12;
            TMI.Name = "TMI";
            TMI.Tag = "Shuffle";
            TMI.ItemClick += new ItemClickEventHandler(IPo);
            // 
            // nMT
            // 
            nMT.Caption = "Random";
            nMT.GroupIndex = 7;
            nMT.Id = 13;
            nMT.Name = "nMT";
            nMT.Tag = "Random";
            nMT.ItemClick += new ItemClickEventHandler(IPo);
            // 
            // mMK
            // 
            mMK.Caption = "Format";
            mMK.Id = 38;
            mMK.Name = "mMK";
            // 
            // SvZ
            // 
            SvZ.Caption = "Info";
            SvZ.Description = "Show info dialog";
            SvZ.Hint = "Show info dialog";
            SvZ.Id = 27;
            SvZ.ImageOptions.ImageIndex = 99;
            SvZ.ImageOptions.LargeImageIndex = 72;
            SvZ.ItemShortcut = new BarShortcut((System.Windows.Forms.Keys.F1));
            SvZ.Name = "SvZ";
            helpTitle.Text = "Show Help";
            helpDescription.LeftIndent = 6;
            helpDescription.Text = "Show info dialog";
            helpNote.LeftIndent = 6;
            helpNote.Text = "Open PrF info dialog";
            helpSuperTip.Items.Add(helpTitle);
            helpSuperTip.Items.Add(helpDescription);
            helpSuperTip.Items.Add(helpNote);
            SvZ.SuperTip = helpSuperTip;
            SvZ.ItemClick += new ItemClickEventHandler(hPx);
            // 
            // tvt
            // 
            tvt.Caption = "Exit";
            tvt.Description = "Exit to Windows";
            tvt.Hint = "Exit to Windows";
            tvt.Id = 0;
            tvt.ImageOptions.ImageIndex = 13;
            tvt.ImageOptions.LargeImageIndex = 1;
            tvt.ItemShortcut = new BarShortcut((Keys)(Keys.Alt | Keys.F4));
            tvt.Name = "tvt";
            exitTitle.Text = "Exit";
            exitDescription.LeftIndent = 6;
            exitDescription.Text = "Exit to Windows";
            exitNote.LeftIndent = 6;
            exitNote.Text = "Stop play back and quit";
            exitSuperTip.Items.Add(exitTitle);
            exitSuperTip.Items.Add(exitDescription);
            exitSuperTip.Items.Add(exitNote);
            tvt.SuperTip = exitSuperTip;
            tvt.ItemClick += new ItemClickEventHandler(uPd);
            // 
            // AvW
            // 
            AvW.ImageStream = (DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("AvW.ImageStream"));
            AvW.Images.SetKeyName(13, "Exit to Windows");
            AvW.Images.SetKeyName(55, "pe_information-circle-fill.png");
            AvW.Images.SetKeyName(56, "pe_add.png");
            AvW.Images.SetKeyName(64, "Warning.png");
            AvW.Images.SetKeyName(78, "pe_edit.png");
            AvW.Images.SetKeyName(80, "pe_plus.png");
            AvW.Images.SetKeyName(81, "pe_save.png");
            AvW.Images.SetKeyName(82, "pe_leather.png");
            AvW.Images.SetKeyName(83, "pe_delete.png");
            AvW.Images.SetKeyName(84, "pe_wand.png");
            AvW.Images.SetKeyName(85, "pe_save-all.png");
            AvW.Images.SetKeyName(86, "pe_en.png");
            AvW.Images.SetKeyName(87, "pe_settings.png");
            AvW.Images.SetKeyName(88, "pe_focus.png");
            AvW.Images.SetKeyName(89, "pe_arrow-left.png");
            AvW.Images.SetKeyName(90, "iPod_48x48.png");
            AvW.Images.SetKeyName(91, "pe_remove.png");
            AvW.Images.SetKeyName(92, "pe_play.png");
            AvW.Images.SetKeyName(93, "pe_stop.png");
            AvW.Images.SetKeyName(94, "pe_arrow-right.png");
            AvW.Images.SetKeyName(95, "pe_refresh.png");
            AvW.Images.SetKeyName(96, "pe_search.png");
            AvW.Images.SetKeyName(97, "pe_arrow-down.png");
            AvW.Images.SetKeyName(98, "pe_heart-blue.png");
            AvW.Images.SetKeyName(99, "pe_information.png");
            AvW.Images.SetKeyName(100, "pe_icons.png");
            // 
            // BvB
            // 
            BvB.Id = 1;
            BvB.ImageOptions.ImageIndex = 26;
            BvB.Name = "BvB";
            playTitle.Text = "Play";
            playDescription.LeftIndent = 6;
            playDescription.Text = "Play / pause current track";
            playSuperTip.Items.Add(playTitle);
            playSuperTip.Items.Add(playDescription);
            BvB.SuperTip = playSuperTip;
            BvB.ItemClick += new ItemClickEventHandler(uYb);
            // 
            // Svy
            // 
            Svy.Caption = "Slider";
            Svy.Id = 2;
            Svy.Name = "Svy";
            // 
            // YvS
            // 
            YvS.Alignment = BarItemLinkAlignment.Right;
            YvS.Caption = "barEditItem1";
            YvS.Edit = sv8;
            YvS.EditHeight = 10;
            YvS.EditValue = 0;
            YvS.EditWidth = 95;
            YvS.Id = 3;
            YvS.Name = "YvS";
            YvS.Visibility = BarItemVisibility.Never;
            // 
            // sv8
            // 
            sv8.AllowFocused = false;
            sv8.Name = "sv8";
            sv8.ReadOnly = true;
            sv8.Step = 1;
            // 
            // nvl
            // 
            nvl.Alignment = BarItemLinkAlignment.Right;
            nvl.Caption = "barStaticItem1";
            nvl.Id = 6;
            nvl.Name = "nvl";
            // 
            // VvH
            // 
            VvH.Id = 7;
            VvH.LargeWidth = 180;
            VvH.Name = "VvH";
            VvH.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            VvH.SmallWithoutTextWidth = 240;
            VvH.SmallWithTextWidth = 240;
            VvH.ItemClick += new ItemClickEventHandler(kPf);
            // 
            // Fv6
            // 
            Fv6.Id = 8;
            Fv6.Name = "Fv6";
            Fv6.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            // 
            // Ovf
            // 
            Ovf.CanOpenEdit = false;
            Ovf.Edit = svU;
            Ovf.EditHeight = 14;
            Ovf.EditValue = 0;
            Ovf.EditWidth = 232;
            Ovf.Id = 9;
            Ovf.Name = "Ovf";
            Ovf.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText;
            volumeTitle.Text = "Volume";
            volumeDescription.LeftIndent = 6;
            volumeDescription.Text = "Adjust volume";
            volumeSuperTip.Items.Add(volumeTitle);
            volumeSuperTip.Items.Add(volumeDescription);
            Ovf.SuperTip = volumeSuperTip;
            Ovf.ItemClick += new ItemClickEventHandler(cPU);
            // 
            // svU
            // 
            svU.AllowFocused = false;
            svU.Maximum = 10000;
            svU.Name = "svU";
            svU.PercentView = false;
            svU.ProgressViewStyle = ProgressViewStyle.Broken;
            svU.ReadOnly = true;
            svU.Step = 1;
            // 
            // Lv3
            // 
            Lv3.ButtonStyle = BarButtonStyle.Check;
            Lv3.Caption = "Info";
            Lv3.Down = true;
            Lv3.Id = 16;
            Lv3.ImageOptions.ImageIndex = 92;
            Lv3.ImageOptions.LargeImageIndex = 67;
            Lv3.Name = "Lv3";
            Lv3.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            infoTitle.Text = "Info";
            infoDescription.LeftIndent = 6;
            infoDescription.Text = "Show / hide the track info panel";
            infoSuperTip.Items.Add(infoTitle);
            infoSuperTip.Items.Add(infoDescription);
            Lv3.SuperTip = infoSuperTip;
            Lv3.ItemClick += new ItemClickEventHandler(EP8);
            // 
            // TvF
            // 
            TvF.ButtonStyle = BarButtonStyle.Check;
            TvF.Caption = "Player";
            TvF.Id = 17;
            TvF.ImageOptions.DisabledLargeImageIndex = 65;
            TvF.ImageOptions.ImageIndex = 91;
            TvF.Name = "TvF";
            TvF.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            playerPanelTitle.Text = "Player";
            playerPanelDescription.LeftIndent = 6;
            playerPanelDescription.Text = "Show / hide the player panel";
            playerPanelSuperTip.Items.Add(playerPanelTitle);
            playerPanelSuperTip.Items.Add(playerPanelDescription);
            TvF.SuperTip = playerPanelSuperTip;
            TvF.ItemClick += new ItemClickEventHandler(fPg);
            // 
            // Dvn
            // 
            Dvn.ButtonStyle = BarButtonStyle.Check;
            Dvn.Caption = "Playlist";
            Dvn.Down = true;
            Dvn.Id = 18;
            Dvn.ImageOptions.DisabledLargeImageIndex = 66;
            Dvn.ImageOptions.ImageIndex = 93;
            Dvn.Name = "Dvn";
            Dvn.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            playlistPanelTitle.Text = "Playlist";
            playlistPanelDescription.LeftIndent = 6;
            playlistPanelDescription.Text = "Show / hide the playlist panel";
            playlistPanelSuperTip.Items.Add(playlistPanelTitle);
            playlistPanelSuperTip.Items.Add(playlistPanelDescription);
            Dvn.SuperTip = playlistPanelSuperTip;
            Dvn.ItemClick += new ItemClickEventHandler(dPl);
            // 
            // wvV
            // 
            wvV.Caption = "File Explorer";
            wvV.Id = 19;
            wvV.ImageOptions.ImageIndex = 95;
            wvV.ImageOptions.LargeImageIndex = 68;
            wvV.ItemShortcut = new BarShortcut((System.Windows.Forms.Keys.F5 | System.Windows.Forms.Keys.Shift));
            wvV.Name = "wvV";
            explorerTitle.Text = "File Explorer";
            explorerDescription.LeftIndent = 6;
            explorerDescription.Text = "Show/ hide file explorer window";
            explorerNote.LeftIndent = 6;
            explorerNote.Text = "Open file explorer";
            explorerSuperTip.Items.Add(explorerTitle);
            explorerSuperTip.Items.Add(explorerDescription);
            explorerSuperTip.Items.Add(explorerNote);
            wvV.SuperTip = explorerSuperTip;
            wvV.ItemClick += new ItemClickEventHandler(VPH);
            // 
            // Ivh
            // 
            Ivh.Caption = "Player";
            Ivh.Id = 20;
            Ivh.ImageOptions.ImageIndex = 96;
            Ivh.ImageOptions.LargeImageIndex = 69;
            Ivh.ItemShortcut = new BarShortcut((Keys)(Keys.F5));
            Ivh.Name = "Ivh";
            playerTitle.Text = "Player";
            playerDescription.LeftIndent = 6;
            playerDescription.Text = "Show / hide player window";
            playerNote.LeftIndent = 6;
            playerNote.Text = "Performance indicator: control primary soundcard operating frequency of this computer";
            playerSuperTip.Items.Add(playerTitle);
            playerSuperTip.Items.Add(playerDescription);
            playerSuperTip.Items.Add(playerNote);
            Ivh.SuperTip = playerSuperTip;
            Ivh.ItemClick += new ItemClickEventHandler(KP6);
            // 
            // nvp
            // 
            nvp.ActAsDropDown = true;
            nvp.ButtonStyle = BarButtonStyle.DropDown;
            nvp.Caption = "Meter";
            nvp.Description = "Openm VU-Meter and Fader";
            nvp.DropDownControl = Fva;
            nvp.Hint = "Openm VU-Meter and Fader";
            nvp.Id = 21;
            nvp.ImageOptions.ImageIndex = 25;
            nvp.ImageOptions.LargeImageIndex = 47;
            nvp.Name = "nvp";
            meterTitle.Text = "Peak meters";
            meterDescription.LeftIndent = 6;
            meterDescription.Text = "Openm VU-Meter and Fader";
            meterSuperTip.Items.Add(meterTitle);
            meterSuperTip.Items.Add(meterDescription);
            nvp.SuperTip = meterSuperTip;
            // 
            // Fva
            // 
            Wvu.SetAllowHtmlText(Fva, DevExpress.Utils.DefaultBoolean.Default);
            Fva.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            Fva.Appearance.Options.UseBackColor = true;
            Fva.BorderStyle = BorderStyles.NoBorder;
            Fva.Controls.Add(dvQ);
            Fva.Controls.Add(Nvk);
            Fva.Controls.Add(FM2);
            Fva.Controls.Add(xMW);
            Fva.Controls.Add(bv4);
            Fva.Controls.Add(Bvj);
            Fva.Controls.Add(PvL);
            Fva.Controls.Add(Vve);
            Fva.Controls.Add(cvE);
            Fva.Location = new System.Drawing.Point(628, 156);
            Fva.LookAndFeel.SkinName = "Caramel";
            Fva.LookAndFeel.UseDefaultLookAndFeel = false;
            Fva.Name = "Fva";
            Fva.Ribbon = Vvd;
            Fva.ShowCloseButton = true;
            Fva.Size = new System.Drawing.Size(75, 301);
            Fva.TabIndex = 3;
            Fva.Visible = false;
            Fva.CloseUp += new System.EventHandler(vPJ);
            Fva.Popup += new System.EventHandler(bPi);
            // 
            // dvQ
            // 
            Wvu.SetAllowHtmlText(dvQ, DevExpress.Utils.DefaultBoolean.Default);
            dvQ.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            dvQ.Band1_Color = System.Drawing.Color.FromArgb(((int)(((byte)(179)))), ((int)(((byte)(201)))), ((int)(((byte)(252)))));
            dvQ.Band1_DimColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(143)))), ((int)(((byte)(179)))));
            dvQ.Band2_Color = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(203)))), ((int)(((byte)(146)))));
            dvQ.Band2_DimColor = System.Drawing.Color.FromArgb(((int)(((byte)(177)))), ((int)(((byte)(144)))), ((int)(((byte)(104)))));
            dvQ.Band2_UpperValue = 23198;
            dvQ.Band3_Color = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(230)))), ((int)(((byte)(105)))));
            dvQ.Band3_DimColor = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(183)))), ((int)(((byte)(116)))));
            dvQ.Band3_UpperValue = 32022;
            dvQ.Band4_Color = System.Drawing.Color.Orange;
            dvQ.Band4_DimColor = System.Drawing.Color.DarkOrange;
            dvQ.ColorRMS = System.Drawing.Color.Azure;
            dvQ.Font = new System.Drawing.Font("Tahoma", 5.75F);
            dvQ.ForeColor = System.Drawing.Color.DimGray;
            leftLevel1.Level = 1036D;
            leftLevel1.Text = "-30 dB";
            leftLevel2.Level = 1843D;
            leftLevel2.Text = "-30";
            leftLevel3.Level = 3277D;
            leftLevel3.Text = "-25";
            leftLevel4.Level = 4125D;
            leftLevel4.Text = "-18 dB";
            leftLevel5.Level = 5827D;
            leftLevel5.Text = "-20";
            leftLevel6.Level = 8231D;
            leftLevel6.Text = "-17";
            leftLevel7.Level = 11627D;
            leftLevel7.Text = "-15";
            leftLevel8.Level = 10362D;
            leftLevel8.Text = "-16";
            leftLevel9.Level = 16423D;
            leftLevel9.Text = "-12";
            leftLevel10.Level = 18427D;
            leftLevel10.Text = "-11";
            leftLevel11.Level = 23198D;
            leftLevel11.Text = "-9";
            leftLevel12.Level = 29204D;
            leftLevel12.Text = "-7";
            leftLevel13.Level = 32768D;
            leftLevel13.Text = "0";
            dvQ.LevelText = new LevelTextEntry[] {
            leftLevel1,
            leftLevel2,
            leftLevel3,
            leftLevel4,
            leftLevel5,
            leftLevel6,
            leftLevel7,
            leftLevel8,
            leftLevel9,
            leftLevel10,
            leftLevel11,
            leftLevel12,
            leftLevel13};
            dvQ.Location = new System.Drawing.Point(50, 15);
            dvQ.Maximum = 32768;
            dvQ.Name = "dvQ";
            dvQ.ShowMarkers = PeakMeter.ShowMarkerStyle.BothSides;
            dvQ.Size = new System.Drawing.Size(10, 245);
            dvQ.TabIndex = 26;
            dvQ.ThresholdLevel = 32768;
            dvQ.UseDimBackColor = false;
            // 
            // Nvk
            // 
            Wvu.SetAllowHtmlText(Nvk, DevExpress.Utils.DefaultBoolean.Default);
            Nvk.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            Nvk.Band1_Color = System.Drawing.Color.FromArgb(((int)(((byte)(179)))), ((int)(((byte)(201)))), ((int)(((byte)(252)))));
            Nvk.Band1_DimColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(143)))), ((int)(((byte)(179)))));
            Nvk.Band2_Color = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(203)))), ((int)(((byte)(146)))));
            Nvk.Band2_DimColor = System.Drawing.Color.FromArgb(((int)(((byte)(177)))), ((int)(((byte)(144)))), ((int)(((byte)(104)))));
            Nvk.Band2_UpperValue = 23198;
            Nvk.Band3_Color = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(230)))), ((int)(((byte)(105)))));
            Nvk.Band3_DimColor = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(183)))), ((int)(((byte)(116)))));
            Nvk.Band3_UpperValue = 32022;
            Nvk.Band4_Color = System.Drawing.Color.Orange;
            Nvk.Band4_DimColor = System.Drawing.Color.DarkOrange;
            Nvk.ColorRMS = System.Drawing.Color.Azure;
            Nvk.Font = new System.Drawing.Font("Tahoma", 6F);
            Nvk.ForeColor = System.Drawing.Color.DimGray;
            rightLevel1.Level = 1036D;
            rightLevel1.Text = "-30 dB";
            rightLevel2.Level = 1843D;
            rightLevel2.Text = "-30";
            rightLevel3.Level = 3277D;
            rightLevel3.Text = "-25";
            rightLevel4.Level = 4125D;
            rightLevel4.Text = "-18 dB";
            rightLevel5.Level = 5827D;
            rightLevel5.Text = "-20";
            rightLevel6.Level = 8231D;
            rightLevel6.Text = "-17";
            rightLevel7.Level = 10362D;
            rightLevel7.Text = "-16";
            rightLevel8.Level = 11627D;
            rightLevel8.Text = "-15";
            rightLevel9.Level = 16423D;
            rightLevel9.Text = "-12";
            rightLevel10.Level = 18427D;
            rightLevel10.Text = "-11";
            rightLevel11.Level = 23198D;
            rightLevel11.Text = "-9";
            rightLevel12.Level = 29204D;
            rightLevel12.Text = "-7";
            rightLevel13.Level = 32768D;
            rightLevel13.Text = "0";
            Nvk.LevelText = new LevelTextEntry[] {
            rightLevel1,
            rightLevel2,
            rightLevel3,
            rightLevel4,
            rightLevel5,
            rightLevel6,
            rightLevel7,
            rightLevel8,
            rightLevel9,
            rightLevel10,
            rightLevel11,
            rightLevel12,
            rightLevel13};
            Nvk.Location = new System.Drawing.Point(60, 15);
            Nvk.Maximum = 32768;
            Nvk.Name = "Nvk";
            Nvk.ShowMarkers = PeakMeter.ShowMarkerStyle.BothSides;
            Nvk.Size = new System.Drawing.Size(10, 245);
            Nvk.TabIndex = 27;
            Nvk.ThresholdLevel = 32768;
            Nvk.UseDimBackColor = false;
            // 
            // FM2
            // 
            FM2.Appearance.BackColor = System.Drawing.Color.Transparent;
            FM2.Appearance.ForeColor = System.Drawing.Color.Gray;
            FM2.Appearance.Options.UseBackColor = true;
            FM2.Appearance.Options.UseForeColor = true;
            FM2.AutoSizeMode = LabelAutoSizeMode.Horizontal;
            FM2.BorderStyle = BorderStyles.NoBorder;
            FM2.Location = new System.Drawing.Point(62, 7);
            FM2.Name = "FM2";
            FM2.Size = new System.Drawing.Size(6, 5);
            FM2.TabIndex = 35;
            // 
            // xMW
            // 
            xMW.Appearance.BackColor = System.Drawing.Color.Transparent;
            xMW.Appearance.ForeColor = System.Drawing.Color.Gray;
            xMW.Appearance.Options.UseBackColor = true;
            xMW.Appearance.Options.UseForeColor = true;
            xMW.AutoSizeMode = LabelAutoSizeMode.Horizontal;
            xMW.BorderStyle = BorderStyles.NoBorder;
            xMW.Location = new System.Drawing.Point(52, 7);
            xMW.Name = "xMW";
            xMW.Size = new System.Drawing.Size(6, 5);
            xMW.TabIndex = 34;
            // 
            // bv4
            // 
            Wvu.SetAllowHtmlText(bv4, DevExpress.Utils.DefaultBoolean.Default);
            bv4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            bv4.DefaultValue = 10000D;
            bv4.FaderImageNegative = global::ProppFrexx.Properties.Resources.Fader_LightLightGray_Negative;
            bv4.FaderImagePositive = global::ProppFrexx.Properties.Resources.Fader_LightLightGray_Positive;
            bv4.FaderImageZero = global::ProppFrexx.Properties.Resources.Fader_LightLightGray_Zero;
            bv4.Font = new System.Drawing.Font("Tahoma", 6.75F);
            bv4.ForeColor = System.Drawing.Color.DarkGray;
            bv4.LargeChange = 500D;
            faderLevel1.Level = 10000D;
            faderLevel1.Text = "0 dB";
            faderLevel2.Level = 7079D;
            faderLevel2.Text = "-3 dB";
            faderLevel3.Level = 5012D;
            faderLevel3.Text = "-6 dB";
            faderLevel4.Level = 3548D;
            faderLevel4.Text = "-9 dB";
            faderLevel5.Level = 2512D;
            faderLevel5.Text = "-12 dB";
            faderLevel6.Level = 1778D;
            faderLevel6.Text = "-15 dB";
            faderLevel7.Level = 1259D;
            faderLevel7.Text = "-18 dB";
            faderLevel8.Level = 891D;
            faderLevel8.Text = "-21 dB";
            faderLevel9.Level = 631D;
            faderLevel9.Text = "-24 dB";
            faderLevel10.Level = 447D;
            faderLevel10.Text = "-27 dB";
            faderLevel11.Level = 316D;
            faderLevel11.Text = "-30 dB";
            faderLevel12.Level = 224D;
            faderLevel12.Text = "-33 dB";
            faderLevel13.Level = 158D;
            faderLevel13.Text = "-36 dB";
            faderLevel14.Level = 112D;
            faderLevel14.Text = "-39 dB";
            faderLevel15.Level = 79D;
            faderLevel15.Text = "-42 dB";
            faderLevel16.Level = 56D;
            faderLevel16.Text = "-45 dB";
            faderLevel17.Level = 0D;
            faderLevel17.Text = "-INF dB";
            bv4.LevelText = new LevelTextEntry[] {
            faderLevel1,
            faderLevel2,
            faderLevel3,
            faderLevel4,
            faderLevel5,
            faderLevel6,
            faderLevel7,
            faderLevel8,
            faderLevel9,
            faderLevel10,
            faderLevel11,
            faderLevel12,
            faderLevel13,
            faderLevel14,
            faderLevel15,
            faderLevel16,
            faderLevel17};
            bv4.Location = new System.Drawing.Point(3, 3);
            bv4.Maximum = 10000D;
            bv4.Name = "bv4";
            bv4.ScaleLogarithmic = true;
            bv4.ShowToolTip = AVFader.ShowToolTipStyle.ShowValueDB;
            bv4.Size = new System.Drawing.Size(25, 268);
            bv4.SmallChange = 10D;
            bv4.TabIndex = 28;
            bv4.Value = 10000D;
            bv4.ZeroDBValue = 10000D;
            bv4.PositionChanged += new AVFader.AVFaderPositionEventHandler(NPs);
            // 
            // Bvj
            // 
            Bvj.Appearance.ForeColor = System.Drawing.Color.Silver;
            Bvj.Appearance.Options.UseForeColor = true;
            Bvj.Appearance.Options.UseTextOptions = true;
            Bvj.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            Bvj.AutoSizeMode = LabelAutoSizeMode.Horizontal;
            Bvj.Location = new System.Drawing.Point(3, 281);
            Bvj.Name = "Bvj";
            Bvj.Size = new System.Drawing.Size(27, 13);
            Bvj.TabIndex = 31;
            Bvj.Text = "0 dB";
            // 
            // PvL
            // 
            Wvu.SetAllowHtmlText(PvL, DevExpress.Utils.DefaultBoolean.Default);
            PvL.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            PvL.Band1_Color = System.Drawing.Color.Transparent;
            PvL.Band1_DimColor = System.Drawing.Color.Transparent;
            PvL.Band1_UpperValue = 0;
            PvL.Band2_Color = System.Drawing.Color.Transparent;
            PvL.Band2_DimColor = System.Drawing.Color.Transparent;
            PvL.Band2_UpperValue = 25000;
            PvL.Band3_Color = System.Drawing.Color.Orange;
            PvL.Band3_DimColor = System.Drawing.Color.Orange;
            PvL.Band3_UpperValue = 27000;
            PvL.Band4_DimColor = System.Drawing.Color.Red;
            PvL.ColorDim = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            PvL.ColorRMS = System.Drawing.Color.Gainsboro;
            PvL.Font = new System.Drawing.Font("Tahoma", 6F);
            PvL.ForeColor = System.Drawing.Color.Silver;
            scaleLevel1.Level = 328D;
            scaleLevel1.Text = "-40";
            scaleLevel2.Level = 1036D;
            scaleLevel2.Text = "-30 dB";
            scaleLevel3.Level = 1843D;
            scaleLevel3.Text = "-30";
            scaleLevel4.Level = 3277D;
            scaleLevel4.Text = "-25";
            scaleLevel5.Level = 4125D;
            scaleLevel5.Text = "-18 dB";
            scaleLevel6.Level = 5827D;
            scaleLevel6.Text = "-20";
            scaleLevel7.Level = 8231D;
            scaleLevel7.Text = "-17";
            scaleLevel8.Level = 10362D;
            scaleLevel8.Text = "-16";
            scaleLevel9.Level = 11627D;
            scaleLevel9.Text = "-15";
            scaleLevel10.Level = 16423D;
            scaleLevel10.Text = "-12";
            scaleLevel11.Level = 18427D;
            scaleLevel11.Text = "-11";
            scaleLevel12.Level = 23198D;
            scaleLevel12.Text = "-9";
            scaleLevel13.Level = 28000D;
            scaleLevel13.Text = "-7";
            PvL.LevelText = new LevelTextEntry[] {
            scaleLevel1,
            scaleLevel2,
            scaleLevel3,
            scaleLevel4,
            scaleLevel5,
            scaleLevel6,
            scaleLevel7,
            scaleLevel8,
            scaleLevel9,
            scaleLevel10,
            scaleLevel11,
            scaleLevel12,
            scaleLevel13};
            PvL.LevelTextAlign = System.Drawing.ContentAlignment.MiddleRight;
            PvL.Location = new System.Drawing.Point(34, 14);
            PvL.MarkerSize = new System.Drawing.Size(2, 1);
            PvL.Maximum = 32768;
            PvL.Name = "PvL";
            PvL.ShowLevelText = true;
            PvL.ShowPeak = PeakMeter.PeakDisplayStyle.PeakHold;
            PvL.Size = new System.Drawing.Size(14, 245);
            PvL.SmoothMove = false;
            PvL.TabIndex = 25;
            PvL.ThresholdLevel = 32768;
            PvL.UseAlternatingColors = false;
            PvL.UseDimBackColor = false;
            // 
            // Vve
            // 
            Vve.Appearance.ForeColor = System.Drawing.Color.Gray;
            Vve.Appearance.Options.UseForeColor = true;
            Vve.AutoSizeMode = LabelAutoSizeMode.Horizontal;
            Vve.Location = new System.Drawing.Point(62, 262);
            Vve.Name = "Vve";
            Vve.Size = new System.Drawing.Size(6, 11);
            Vve.TabIndex = 30;
            Vve.Text = "";
            // 
            // cvE
            // 
            cvE.Appearance.ForeColor = System.Drawing.Color.Gray;
            cvE.Appearance.Options.UseForeColor = true;
            cvE.AutoSizeMode = LabelAutoSizeMode.Horizontal;
            cvE.Location = new System.Drawing.Point(52, 262);
            cvE.Name = "cvE";
            cvE.Size = new System.Drawing.Size(6, 11);
            cvE.TabIndex = 29;
            cvE.Text = "";
            // 
            // gvN
            // 
            gvN.ButtonStyle = BarButtonStyle.Check;
            gvN.Caption = "Scratching";
            gvN.Id = 22;
            gvN.ImageOptions.ImageIndex = 31;
            gvN.ImageOptions.LargeImageIndex = 20;
            gvN.ItemShortcut = new BarShortcut((Keys)(Keys.F11));
            gvN.Name = "gvN";
            scratchingTitle.Text = "Scratching";
            scratchingDescription.LeftIndent = 6;
            scratchingDescription.Text = "Enable/disable scratching";
            scratchingNote.LeftIndent = 6;
            scratchingNote.Text = "Shortcut: F11";
            scratchingSuperTip.Items.Add(scratchingTitle);
            scratchingSuperTip.Items.Add(scratchingDescription);
            scratchingSuperTip.Items.Add(scratchingNote);
            gvN.SuperTip = scratchingSuperTip;
            gvN.ItemClick += new ItemClickEventHandler(vPn);
            // 
            // lvX
            // 
            lvX.Caption = "Save";
            lvX.Enabled = false;
            lvX.Id = 23;
            lvX.ImageOptions.ImageIndex = 7;
            lvX.ImageOptions.LargeImageIndex = 7;
            lvX.ItemShortcut = new BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S));
            lvX.Name = "lvX";
            saveTitle.Text = "Save";
            saveDescription.LeftIndent = 6;
            saveDescription.Text = "Save changes in active editor";
            saveNote.LeftIndent = 6;
            saveNote.Text = "The active editor is in a different window";
            saveSuperTip.Items.Add(saveTitle);
            saveSuperTip.Items.Add(saveDescription);
            saveSuperTip.Items.Add(saveNote);
            lvX.SuperTip = saveSuperTip;
            lvX.ItemClick += new ItemClickEventHandler(IPm);
            // 
            // rvq
            // 
            rvq.ButtonStyle = BarButtonStyle.DropDown;
            rvq.Caption = "Level";
            rvq.Description = "Volume Level";
            rvq.DropDownControl = hvY;
            rvq.Hint = "Volume Level";
            rvq.Id = 24;
            rvq.ImageOptions.ImageIndex = 97;
            rvq.ImageOptions.LargeImageIndex = 70;
            rvq.ItemShortcut = new BarShortcut((Keys)(Keys.F7));
            rvq.Name = "rvq";
            levelTitle.Text = "Level";
            levelDescription.LeftIndent = 6;
            levelNote.LeftIndent = 6;
            levelNote.Text = "Set desired volume level";
            levelSuperTip.Items.Add(levelTitle);
            levelSuperTip.Items.Add(levelDescription);
            levelSuperTip.Items.Add(levelNote);
            rvq.SuperTip = levelSuperTip;
            rvq.ItemClick += new ItemClickEventHandler(jPV);
            // 
            // hvY
            // 
            hvY.MenuCaption = "Ribbon Quick Actions";
            hvY.Name = "hvY";
            hvY.Ribbon = Vvd;
            hvY.ShowCaption = true;
            hvY.BeforePopup += new System.ComponentModel.CancelEventHandler(pPh);
            // 
            // yvv
            // 
            yvv.Caption = "Scratching";
            yvv.Id = 25;
            yvv.Name = "yvv";
            yvv.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            scratchModeTitle.Text = "Scratching";
            scratchModeDescription.LeftIndent = 6;
            scratchModeDescription.Text = "Enable scratching";
            scratchModeSuperTip.Items.Add(scratchModeTitle);
            scratchModeSuperTip.Items.Add(scratchModeDescription);
            yvv.SuperTip = scratchModeSuperTip;
            yvv.CheckedChanged += new ItemClickEventHandler(DPu);
            // 
            // cvM
            // 
            cvM.Edit = uvP;
            cvM.EditValue = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            cvM.EditWidth = 84;
            cvM.Enabled = false;
            cvM.Id = 26;
            cvM.Name = "cvM";
            cvM.EditValueChanged += new EventHandler(CPG);
            // 
            // uvP
            // 
            uvP.AllowFocused = false;
            uvP.AppearanceDisabled.BackColor = System.Drawing.Color.Transparent;
            uvP.AppearanceDisabled.Options.UseBackColor = true;
            uvP.BorderStyle = BorderStyles.NoBorder;
            uvP.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)});
            uvP.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            uvP.HighlightHolidays = false;
            uvP.Name = "uvP";
            // 
            // FMD
            // 
            FMD.Caption = "barButtonItem1";
            FMD.CategoryGuid = new System.Guid("bc3b4346-4844-46b8-a6af-df02fa2e5c03");
            FMD.Id = 33;
            FMD.ImageOptions.LargeImageIndex = 74;
            FMD.Name = "FMD";
            FMD.ItemClick += new ItemClickEventHandler(xPQ);
            // 
            // Mv2
            // 
            Mv2.ImageSize = new System.Drawing.Size(32, 32);
            Mv2.ImageStream = (DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("Mv2.ImageStream"));
            Mv2.Images.SetKeyName(40, "pe_information-circle-fill.png");
            Mv2.Images.SetKeyName(41, "pe_add.png");
            Mv2.Images.SetKeyName(53, "pe_edit.png");
            Mv2.Images.SetKeyName(54, "pe_plus.png");
            Mv2.Images.SetKeyName(55, "pe_edit.png");
            Mv2.Images.SetKeyName(56, "wand.png");
            Mv2.Images.SetKeyName(57, "pe_plus.png");
            Mv2.Images.SetKeyName(58, "pe_save.png");
            Mv2.Images.SetKeyName(59, "pe_leather.png");
            Mv2.Images.SetKeyName(60, "pe_delete.png");
            Mv2.Images.SetKeyName(61, "pe_focus.png");
            Mv2.Images.SetKeyName(62, "pe_leather.png");
            Mv2.Images.SetKeyName(63, "pe_settings.png");
            Mv2.Images.SetKeyName(64, "pe_arrow-left.png");
            Mv2.Images.SetKeyName(65, "pe_remove.png");
            Mv2.Images.SetKeyName(66, "pe_stop.png");
            Mv2.Images.SetKeyName(67, "pe_play.png");
            Mv2.Images.SetKeyName(68, "pe_refresh.png");
            Mv2.Images.SetKeyName(69, "pe_search.png");
            Mv2.Images.SetKeyName(70, "pe_arrow-down.png");
            Mv2.Images.SetKeyName(71, "pe_heart-blue.png");
            Mv2.Images.SetKeyName(72, "pe_information.png");
            Mv2.Images.SetKeyName(73, "pe_icons.png");
            Mv2.Images.SetKeyName(74, "pe_heart-blue.png");
            // 
            // dvC
            // 
            dvC.Groups.AddRange(new RibbonPageGroup[] { WvD, tvi, TvR, CMo });
            dvC.Name = "dvC";
            dvC.Text = "Main";
            // 
            // WvD
            // 
            WvD.ItemLinks.Add(gvc);
            WvD.ItemLinks.Add(mvs);
            WvD.ItemLinks.Add(lvX);
            WvD.ItemLinks.Add(Lv3, true);
            WvD.ItemLinks.Add(TvF);
            WvD.ItemLinks.Add(Dvn);
            WvD.ItemLinks.Add(wvV, true);
            WvD.ItemLinks.Add(Ivh);
            WvD.ItemLinks.Add(yvv, true);
            WvD.ItemLinks.Add(cvM);
            WvD.ItemLinks.Add(gvN, true);
            WvD.ItemLinks.Add(rvq, true);
            WvD.Name = "WvD";
            WvD.ShowCaptionButton = false;
            WvD.Text = "Tools";
            // 
            // tvi
            // 
            tvi.ItemLinks.Add(VvH);
            tvi.ItemLinks.Add(Fv6);
            tvi.ItemLinks.Add(Ovf);
            tvi.Name = "tvi";
            tvi.ShowCaptionButton = false;
            tvi.Text = "Progress";
            // 
            // TvR
            // 
            TvR.ItemLinks.Add(nvp);
            TvR.Name = "TvR";
            TvR.ShowCaptionButton = false;
            TvR.Text = "Setup";
            // 
            // CMo
            // 
            CMo.ItemLinks.Add(FMD);
            CMo.Name = "CMo";
            CMo.ShowCaptionButton = false;
            CMo.Text = "Update";
            // 
            // Rvo
            // 
            Rvo.ItemLinks.Add(BvB);
            Rvo.ItemLinks.Add(Svy);
            Rvo.ItemLinks.Add(YvS);
            Rvo.ItemLinks.Add(nvl);
            Rvo.Location = new System.Drawing.Point(0, 600);
            Rvo.Name = "Rvo";
            Rvo.Ribbon = Vvd;
            Rvo.Size = new System.Drawing.Size(990, 39);
            // 
            // Wvu
            // 
            Wvu.DefaultController.ToolTipType = DevExpress.Utils.ToolTipType.SuperTip;
            // 
            // UM7
            // 
            Wvu.SetAllowHtmlText(UM7, DevExpress.Utils.DefaultBoolean.Default);
            UM7.Controls.Add(HMd);
            UM7.Location = new System.Drawing.Point(5, 24);
            UM7.Name = "UM7";
            UM7.Size = new System.Drawing.Size(407, 406);
            UM7.TabIndex = 0;
            // 
            // HMd
            // 
            Wvu.SetAllowHtmlText(HMd, DevExpress.Utils.DefaultBoolean.Default);
            HMd.Dock = System.Windows.Forms.DockStyle.Fill;
            HMd.Location = new System.Drawing.Point(0, 0);
            HMd.Name = "HMd";
            HMd.Size = new System.Drawing.Size(407, 406);
            HMd.TabIndex = 0;
            // 
            // oMG
            // 
            Wvu.SetAllowHtmlText(oMG, DevExpress.Utils.DefaultBoolean.Default);
            oMG.Controls.Add(yMx);
            oMG.Location = new System.Drawing.Point(4, 25);
            oMG.Name = "oMG";
            oMG.Size = new System.Drawing.Size(566, 171);
            oMG.TabIndex = 0;
            // 
            // yMx
            // 
            Wvu.SetAllowHtmlText(yMx, DevExpress.Utils.DefaultBoolean.Default);
            yMx.Dock = System.Windows.Forms.DockStyle.Fill;
            yMx.Location = new System.Drawing.Point(0, 0);
            yMx.Name = "yMx";
            yMx.Size = new System.Drawing.Size(566, 171);
            yMx.TabIndex = 0;
            // 
            // VvG
            // 
            VvG.LookAndFeel.SkinName = "Dark Side";
            // 
            // Nvx
            // 
            Nvx.Controller.PropertiesBar.DefaultGlyphSize = new System.Drawing.Size(16, 16);
            Nvx.Controller.PropertiesBar.DefaultLargeGlyphSize = new System.Drawing.Size(32, 32);
            // 
            // openFileDialog
            // 
            openFileDialog.SupportMultiDottedExtensions = true;
            // 
            // openPlaylistDialog
            // 
            openPlaylistDialog.DefaultExt = "m3u";
            openPlaylistDialog.Filter = "M3U (*.m3u), PLS (*.pls), KAR (*.kar), XSPF (*.xspf), Resx (*.resx), WMX (*.wmx), ASX (*.asx), WPL (*.wpl), DIOCP (*.diocp), WFA (*.wfa)" +
    "|*.m3u;*.pls;*.kar;*.xspf;*.resx;*.wmx;*.asx;*.wpl;*.diocp;*wfa";
            openPlaylistDialog.SupportMultiDottedExtensions = true;
            openPlaylistDialog.Title = "Open Playlist";
            // 
            // savePlaylistDialog
            // 
            savePlaylistDialog.Filter = "Resx playlist (*.resx)|*.resx|PLS (Millenium Edition)(*.pls)|*.pls|M3U playlist (*" +
    ".m3u)|*.m3u|Extended M3U playlist (*.m3u)|*.m3u|WindowsMediaPlayer (*wmx| *.wmx|" +
    "AsX (*.asx)|*.asx|XML-SPF (*.xspf)|*.xspf";
            savePlaylistDialog.SupportMultiDottedExtensions = true;
            savePlaylistDialog.Title = "Save Playlist as";
            // 
            // folderBrowserDialog
            // 
            folderBrowserDialog.Description = "Select directory";
            // 
            // Kv5
            // 
            Kv5.DockingOptions.ShowCloseButton = false;
            Kv5.Form = this;
            Kv5.Images = AvW;
            Kv5.RootPanels.AddRange(new DockPanel[] { mMm, aMu });
            Kv5.TopZIndexControls.AddRange(new string[] {
            "DevExpress.XtraBars.BarDockControl",
            "System.Windows.Forms.StatusBar",
            "System.Windows.Forms.MenuStrip",
            "DevExpress.XtraBars.Docking.DockPanel"});
            // 
            // mMm
            // 
            mMm.Controls.Add(UM7);
            mMm.Dock = DockingStyle.Right;
            mMm.FloatSize = new System.Drawing.Size(200, 93);
            mMm.ID = new System.Guid("ecd017b9-6d41-4a09-8844-1a9223f10c0d");
            mMm.ImageIndex = 90;
            mMm.Location = new System.Drawing.Point(574, 166);
            mMm.Name = "mMm";
            mMm.OriginalSize = new System.Drawing.Size(416, 200);
            mMm.Size = new System.Drawing.Size(416, 434);
            mMm.TabText = "Info";
            mMm.Text = "Info";
            // 
            // aMu
            // 
            aMu.Controls.Add(oMG);
            aMu.Dock = DockingStyle.Bottom;
            aMu.ID = new System.Guid("105c4112-541c-4aef-8380-2eac545d5b94");
            aMu.ImageIndex = 100;
            aMu.Location = new System.Drawing.Point(0, 400);
            aMu.Name = "aMu";
            aMu.OriginalSize = new System.Drawing.Size(200, 200);
            aMu.Size = new System.Drawing.Size(574, 200);
            aMu.TabText = "Player";
            aMu.Text = "Player";
            // 
            // Svr
            // 
            Svr.ClosePageButtonShowMode = ClosePageButtonShowMode.InTabControlHeader;
            Svr.MdiParent = this;
            Svr.ToolTipController = Wvu.DefaultController;
            // 
            // saveFileDialog
            // 
            saveFileDialog.Filter = "Resx playlist  (*.resx)|*.resx";
            saveFileDialog.SupportMultiDottedExtensions = true;
            saveFileDialog.Title = "Save Player Settings";
            // 
            // ovO
            // 
            ovO.Interval = 60;
            ovO.Tick += new EventHandler(nP5);
            // 
            // wvw
            // 
            wvw.AllowHtmlText = true;
            wvw.FormDisplaySpeed = DevExpress.XtraBars.Alerter.AlertFormDisplaySpeed.Fast;
            wvw.LookAndFeel.SkinName = "Office 2007 Black";
            wvw.ShowPinButton = false;
            // 
            // ProppFrexx_Tagger
            // 
            AllowFormGlass = DevExpress.Utils.DefaultBoolean.False;
            Wvu.SetAllowHtmlText(this, DevExpress.Utils.DefaultBoolean.Default);
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(990, 639);
            Controls.Add(Fva);
            Controls.Add(aMu);
            Controls.Add(mMm);
            Controls.Add(Rvo);
            Controls.Add(Vvd);
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            IsMdiContainer = true;
            KeyPreview = true;
            MinimumSize = new System.Drawing.Size(1022, 400);
            Name = "ProppFrexx_Tagger";
            Ribbon = Vvd;
            StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            StatusBar = Rvo;
            Text = "ProppFrexx Tagger 3.8.4";
            FormClosing += new System.Windows.Forms.FormClosingEventHandler(gYv);
            Load += new System.EventHandler(HYN);
            MdiChildActivate += new EventHandler(IP3);
            Shown += new System.EventHandler(vYX);
            ((System.ComponentModel.ISupportInitialize)(Vvd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(kvK)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(Tv0)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(AvW)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(sv8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(svU)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(Fva)).EndInit();
            Fva.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(hvY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(uvP.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(uvP)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(Mv2)).EndInit();
            UM7.ResumeLayout(false);
            oMG.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(Nvx.Controller)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(Kv5)).EndInit();
            mMm.ResumeLayout(false);
            aMu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(Svr)).EndInit();
            InitializecomponentsRest();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
