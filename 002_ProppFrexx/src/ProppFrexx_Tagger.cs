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
        /// <summary>
        /// Every field that the form's handlers use stays null until this method assigns it.
        /// Running it a second time would put a second ribbon, status bar, popup and pair of dock
        /// panels into Controls, because nothing here removes the first set.
        /// </summary>
        private void Initializecomponents()
        {
            // These tooltip objects are locals, not fields. Each is kept alive only as an item of
            // the SuperTip it is added to, and each SuperTip is kept alive by the bar item it is
            // assigned to.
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
            // Resources are looked up for the ProppFrexx_Tagger type. The two image streams and
            // the window icon below are fetched by string key ("AvW.ImageStream",
            // "Mv2.ImageStream", "$this.Icon"), so those keys must exist in the resources under
            // exactly these names.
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
            // The LevelTextEntry blocks hold 13 entries each for dvQ and Nvk, 17 for avFader1 and
            // 13 for PvL. Each entry pairs a raw level with the label drawn for it. They are
            // filled in further down and handed over as arrays through LevelText.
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

            // All components are constructed before any property is set, because the settings
            // below point at one another. For example,
            // ribbonControl1.ApplicationButtonDropDownControl needs applicationMenu1, and
            // barButtonItem5.DropDownControl needs MRUMenu, to exist already.
            ribbonControl1 = new RibbonControl();
            applicationMenu1 = new ApplicationMenu();
            barButtonItem5 = new BarButtonItem();
            MRUMenu = new PopupMenu();
            barButtonItem4 = new BarButtonItem();
            barButtonItem16 = new BarButtonItem();
            barButtonItem3 = new BarButtonItem();
            barSubItem1 = new BarSubItem();
            barSubItem2 = new BarSubItem();
            barCheckItem2 = new BarCheckItem();
            barCheckItem3 = new BarCheckItem();
            barCheckItem4 = new BarCheckItem();
            barCheckItem5 = new BarCheckItem();
            barCheckItem6 = new BarCheckItem();
            barCheckItem7 = new BarCheckItem();
            rgbiSkins = new RibbonGalleryBarItem();
            barButtonItem15 = new BarButtonItem();
            barButtonItem1 = new BarButtonItem();
            imageCollectionSmall = new ImageCollection();
            armIconButton = new BarButtonItem();
            barSR = new BarStaticItem();
            barProgress = new BarEditItem();
            repositoryItemProgressBar1 = new RepositoryItemProgressBar();
            barStaticItem1 = new BarStaticItem();
            barButtonItem2 = new BarButtonItem();
            barStaticItem2 = new BarStaticItem();
            barEditItem1 = new BarEditItem();
            repositoryItemProgressBar2 = new RepositoryItemProgressBar();
            barButtonItem6 = new BarButtonItem();
            barButtonItem7 = new BarButtonItem();
            barButtonItem8 = new BarButtonItem();
            barButtonItem9 = new BarButtonItem();
            barButtonItem10 = new BarButtonItem();
            barButtonItem11 = new BarButtonItem();
            popupControlContainer1 = new PopupControlContainer();
            // dvQ, Nvk and PvL are PeakMeter controls and avFader1 is an AVFader. Together with
            // the labels FM2, xMW, Bvj, Vve and cvE, they become children of
            // popupControlContainer1, not of the form.
            dvQ = new PeakMeter();
            Nvk = new PeakMeter();
            FM2 = new LabelControl();
            xMW = new LabelControl();
            avFader1 = new AVFader();
            Bvj = new LabelControl();
            PvL = new PeakMeter();
            Vve = new LabelControl();
            cvE = new LabelControl();
            barButtonItem12 = new BarButtonItem();
            barButtonItem13 = new BarButtonItem();
            barButtonItem14 = new BarButtonItem();
            popupMenu1 = new PopupMenu();
            barCheckItem1 = new BarCheckItem();
            pFilterDate = new BarEditItem();
            repositoryItemDateEdit1 = new RepositoryItemDateEdit();
            barButtonItem17 = new BarButtonItem();
            imageCollectionLarge = new ImageCollection();
            ribbonPage1 = new RibbonPage();
            ribbonPageGroup1 = new RibbonPageGroup();
            ribbonPageGroup2 = new RibbonPageGroup();
            ribbonPageGroup3 = new RibbonPageGroup();
            ribbonPageGroup4 = new RibbonPageGroup();
            ribbonStatusBar1 = new RibbonStatusBar();
            defaultToolTipController1 = new DefaultToolTipController();
            // controlContainer1 and controlContainer2 are the client areas of the dock panels
            // dSideToolBox and dBrowser. Each holds a single control docked Fill.
            controlContainer1 = new ControlContainer();
            trackboard = new Trackboard();
            controlContainer2 = new ControlContainer();
            webBrowser = new WebBrowser();
            defaultLookAndFeel = new DefaultLookAndFeel();
            defaultBarAndDockingController1 = new DefaultBarAndDockingController();
            openFileDialog = new OpenFileDialog();
            openPlaylistDialog = new OpenFileDialog();
            savePlaylistDialog = new SaveFileDialog();
            folderBrowserDialog = new FolderBrowserDialog();
            dockManager1 = new DockManager();
            dSideToolBox = new DockPanel();
            dBrowser = new DockPanel();
            xtraTabbedMdiManager1 = new XtraTabbedMdiManager();
            saveFileDialog = new SaveFileDialog();
            // Timer here resolves to the Windows Forms timer, since no other Timer namespace is
            // imported. Its Tick handler nP5 therefore runs on the UI thread.
            timer1 = new Timer();
            alertControl1 = new AlertControl();
            ((System.ComponentModel.ISupportInitialize)(ribbonControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(applicationMenu1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(MRUMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(imageCollectionSmall)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemProgressBar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemProgressBar2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(popupControlContainer1)).BeginInit();
            // BeginInit on each ISupportInitialize component defers its internal updates until the
            // matching EndInit. SuspendLayout does the same for container controls. Together they
            // stop the hundreds of property assignments below from each causing a refresh or
            // relayout.
            popupControlContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(popupMenu1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemDateEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemDateEdit1.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(imageCollectionLarge)).BeginInit();
            // The dock panel client areas are suspended separately, because their child controls
            // are added further down.
            controlContainer1.SuspendLayout();
            controlContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(defaultBarAndDockingController1.Controller)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(dockManager1)).BeginInit();
            // The dock panels themselves are suspended too. They receive their containers and
            // docking styles later, and they are resumed only after dockManager1 has finished
            // EndInit.
            dSideToolBox.SuspendLayout();
            dBrowser.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(xtraTabbedMdiManager1)).BeginInit();
            // The form's own layout stays suspended until the end of this method. That is after
            // InitializecomponentsRest has run, so anything that method adds is laid out in the
            // same single pass.
            SuspendLayout();
            // 
            // ribbonControl1
            // 
            ribbonControl1.ApplicationButtonDropDownControl = applicationMenu1;
            // The application button SuperTip is a bold title followed by a hint indented 6
            // pixels. SuperTip items show top to bottom in the order they are added. The same
            // title, description and note pattern repeats for most buttons below.
            applicationButtonTitle.Text = "ProppFrexx Tagger";
            applicationButtonHint.LeftIndent = 6;
            applicationButtonHint.Text = "Press F1 for help";
            applicationButtonSuperTip.Items.Add(applicationButtonTitle);
            applicationButtonSuperTip.Items.Add(applicationButtonHint);
            ribbonControl1.ApplicationButtonSuperTip = applicationButtonSuperTip;
            // With no button text, the application button shows only ApplicationIcon, which is
            // loaded from the PFTAG resource.
            ribbonControl1.ApplicationButtonText = null;
            ribbonControl1.ApplicationIcon = global::ProppFrexx.Properties.Resources.PFTAG;
            ribbonControl1.AutoSizeItems = true;
            // ExpandCollapseItem is the ribbon's own minimize button. It gets Id 0 and is
            // registered first in Items, like any other bar item.
            ribbonControl1.ExpandCollapseItem.Id = 0;
            ribbonControl1.Images = imageCollectionSmall;
            // A bar item must be in ribbonControl1.Items before a page group, menu or status bar
            // can link to it. Here 34 items plus ExpandCollapseItem are registered. One item can
            // then appear in several places with one handler: barButtonItem5 sits in the
            // application menu, the quick toolbar and ribbonPageGroup1, and each link raises PYz.
            ribbonControl1.Items.AddRange(new BarItem[] { ribbonControl1.ExpandCollapseItem, barButtonItem1, armIconButton, barSR, barProgress, barSubItem1, barStaticItem1, barButtonItem2, barStaticItem2, barEditItem1, barButtonItem3, barButtonItem4, barButtonItem5, barButtonItem6, barButtonItem7, barButtonItem8, barButtonItem9, barButtonItem10, barButtonItem11, barButtonItem12, barButtonItem13, barButtonItem14, barCheckItem1, pFilterDate, barButtonItem15, barSubItem2, barCheckItem2, barCheckItem3, barCheckItem4, barCheckItem5, barCheckItem6, barCheckItem7, rgbiSkins, barButtonItem16, barButtonItem17 });
            // Images supplies the 16-pixel icons chosen by ImageIndex, and LargeImages supplies
            // the 32-pixel icons chosen by LargeImageIndex. Every index set below points into one
            // of these two collections.
            ribbonControl1.LargeImages = imageCollectionLarge;
            ribbonControl1.Location = new System.Drawing.Point(0, 0);
            // MaxItemId is the Id the ribbon gives to the next item created for it. It is one
            // above the largest Id set here, which is 38 on rgbiSkins.
            ribbonControl1.MaxItemId = 39;
            // The Name strings set throughout differ from the field names, so ribbonControl1 is
            // named "Vvd". Any lookup by name, for example Controls.Find, has to use these strings
            // and not the field names.
            ribbonControl1.Name = "Vvd";
            ribbonControl1.Pages.AddRange(new RibbonPage[] { ribbonPage1 });
            // The quick access toolbar gets links to Disk, Playlist and Open. These are the same
            // item objects shown in the application menu, so they share their handlers and their
            // enabled state.
            ribbonControl1.QuickToolbarItemLinks.Add(barButtonItem3);
            ribbonControl1.QuickToolbarItemLinks.Add(barSubItem1);
            ribbonControl1.QuickToolbarItemLinks.Add(barButtonItem5);
            ribbonControl1.RepositoryItems.AddRange(new RepositoryItem[] { repositoryItemProgressBar1, repositoryItemProgressBar2, repositoryItemDateEdit1 });
            // Office2007 style puts the application button at the left of the ribbon. That button
            // opens applicationMenu1.
            ribbonControl1.RibbonStyle = RibbonControlStyle.Office2007;
            ribbonControl1.Size = new System.Drawing.Size(990, 166);
            ribbonControl1.StatusBar = ribbonStatusBar1;
            // The ribbon and xtraTabbedMdiManager1 share defaultToolTipController1's controller.
            // That controller is set to show SuperTips further down, which is why the SuperTip
            // objects built here appear on hover.
            ribbonControl1.ToolTipController = defaultToolTipController1.DefaultController;
            ribbonControl1.TransparentEditorsMode = DevExpress.Utils.DefaultBoolean.True;
            // 
            // applicationMenu1
            // 
            applicationMenu1.ItemLinks.Add(barButtonItem5);
            applicationMenu1.ItemLinks.Add(barButtonItem4);
            applicationMenu1.ItemLinks.Add(barButtonItem16);
            // The second argument starts a new group in the menu. A separator is drawn before Disk
            // and another before Info, which splits the menu into open actions, playlist actions
            // and info/exit.
            applicationMenu1.ItemLinks.Add(barButtonItem3, true);
            applicationMenu1.ItemLinks.Add(barSubItem1);
            applicationMenu1.ItemLinks.Add(barButtonItem15, true);
            applicationMenu1.ItemLinks.Add(barButtonItem1);
            applicationMenu1.Name = "kvK";
            // Each popup menu and popup container is bound to ribbonControl1 through its Ribbon
            // property, so it draws with the ribbon's skin and shares its items and images.
            applicationMenu1.Ribbon = ribbonControl1;
            // 
            // barButtonItem5
            // 
            barButtonItem5.ButtonStyle = BarButtonStyle.DropDown;
            barButtonItem5.Caption = "Open";
            barButtonItem5.Description = "Open file or stream to edit tags";
            barButtonItem5.DropDownControl = MRUMenu;
            barButtonItem5.Hint = "Open file or stream to edit tags";
            barButtonItem5.Id = 14;
            barButtonItem5.ImageOptions.ImageIndex = 4;
            barButtonItem5.ImageOptions.LargeImageIndex = 9;
            // The Ctrl+O shortcut is handled by the bar manager. Because KeyPreview is on, key
            // presses reach the form even while a child control such as the web browser has focus.
            barButtonItem5.ItemShortcut = new BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O));
            barButtonItem5.Name = "gvc";
            openTitle.Text = "Open Media";
            openDescription.LeftIndent = 6;
            openDescription.Text = "Open file or stream to edit tags";
            openNote.LeftIndent = 6;
            openNote.Text = "Open a file dialog";
            openSuperTip.Items.Add(openTitle);
            openSuperTip.Items.Add(openDescription);
            openSuperTip.Items.Add(openNote);
            barButtonItem5.SuperTip = openSuperTip;
            barButtonItem5.ItemClick += new ItemClickEventHandler(PYz);
            // 
            // MRUMenu
            // 
            MRUMenu.MenuCaption = "Recently used";
            MRUMenu.Name = "Tv0";
            MRUMenu.Ribbon = ribbonControl1;
            MRUMenu.ShowCaption = true;
            // MRUMenu is given no item links here. PPA runs on BeforePopup each time just before
            // the menu opens, and it receives a CancelEventArgs that can stop the menu from
            // showing.
            MRUMenu.BeforePopup += new System.ComponentModel.CancelEventHandler(PPA);
            // 
            // barButtonItem4
            // 
            barButtonItem4.Caption = "Stream";
            barButtonItem4.Description = "Open URL";
            barButtonItem4.Hint = "Open URL";
            barButtonItem4.Id = 12;
            barButtonItem4.ImageOptions.ImageIndex = 9;
            barButtonItem4.ImageOptions.LargeImageIndex = 8;
            barButtonItem4.ItemShortcut = new BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F4));
            barButtonItem4.Name = "mvs";
            streamTitle.Text = "Stream";
            streamDescription.LeftIndent = 6;
            streamDescription.Text = "Open URL";
            streamNote.LeftIndent = 6;
            streamNote.Text = "Internet Radio";
            streamSuperTip.Items.Add(streamTitle);
            streamSuperTip.Items.Add(streamDescription);
            streamSuperTip.Items.Add(streamNote);
            barButtonItem4.SuperTip = streamSuperTip;
            barButtonItem4.ItemClick += new ItemClickEventHandler(cPT);
            // 
            // barButtonItem16
            // 
            barButtonItem16.Caption = "Disc / DVD";
            barButtonItem16.Description = "Load audio files from DVD or audio CD";
            barButtonItem16.Hint = "Load audio files from DVD or audio CD";
            barButtonItem16.Id = 32;
            barButtonItem16.ImageOptions.ImageIndex = 11;
            barButtonItem16.ImageOptions.LargeImageIndex = 73;
            barButtonItem16.Name = "yMC";
            // The Disc / DVD item has no SuperTip, only Description and Hint. rPR handles its
            // click.
            barButtonItem16.ItemClick += new ItemClickEventHandler(rPR);
            // 
            // barButtonItem3
            // 
            barButtonItem3.Caption = "Disk";
            barButtonItem3.Description = "Add file to playlist";
            barButtonItem3.Hint = "Add file to playlist";
            barButtonItem3.Id = 10;
            barButtonItem3.ImageOptions.ImageIndex = 49;
            barButtonItem3.ImageOptions.LargeImageIndex = 38;
            // F3 opens the Disk action directly. In the application menu and the quick toolbar,
            // this item is preceded by a separator.
            barButtonItem3.ItemShortcut = new BarShortcut((Keys)(Keys.F3));
            barButtonItem3.Name = "bvJ";
            diskTitle.Text = "Open Disk File";
            diskDescription.LeftIndent = 6;
            diskDescription.Text = "Add file to playlist";
            diskNote.LeftIndent = 6;
            diskNote.Text = "";
            diskSuperTip.Items.Add(diskTitle);
            diskSuperTip.Items.Add(diskDescription);
            diskSuperTip.Items.Add(diskNote);
            barButtonItem3.SuperTip = diskSuperTip;
            barButtonItem3.ItemClick += new ItemClickEventHandler(fP7);
            // 
            // barSubItem1
            // 
            barSubItem1.Caption = "Playlist";
            barSubItem1.Description = "Manage current playlist";
            barSubItem1.Hint = "Manage current playlist";
            barSubItem1.Id = 5;
            barSubItem1.ImageOptions.ImageIndex = 17;
            barSubItem1.ImageOptions.LargeImageIndex = 24;
            // LinksPersistInfo sets the children of the Playlist submenu: the Repeat submenu
            // (barSubItem2) and the gallery rgbiSkins, whose caption is "Format".
            barSubItem1.LinksPersistInfo.AddRange(new LinkPersistInfo[] { new LinkPersistInfo(barSubItem2), new LinkPersistInfo(rgbiSkins) });
            // Submenu entries are drawn with large images beside their text, using the 32-pixel
            // collection.
            barSubItem1.MenuDrawMode = MenuDrawMode.LargeImagesText;
            barSubItem1.Name = "svg";
            playlistTitle.Text = "Playlist";
            playlistDescription.LeftIndent = 6;
            playlistDescription.Text = "Manage current playlist";
            playlistSuperTip.Items.Add(playlistTitle);
            playlistSuperTip.Items.Add(playlistDescription);
            barSubItem1.SuperTip = playlistSuperTip;
            // jPC runs every time the Playlist submenu opens, before its children are shown.
            barSubItem1.Popup += new EventHandler(jPC);
            // 
            // barSubItem2
            // 
            barSubItem2.Caption = "Repeat";
            barSubItem2.Id = 28;
            // The Repeat submenu lists the six check items in a fixed order: three repeat modes
            // followed by three play-order modes.
            barSubItem2.LinksPersistInfo.AddRange(new LinkPersistInfo[] { new LinkPersistInfo(barCheckItem2), new LinkPersistInfo(barCheckItem3), new LinkPersistInfo(barCheckItem4), new LinkPersistInfo(barCheckItem5), new LinkPersistInfo(barCheckItem6), new LinkPersistInfo(barCheckItem7) });
            barSubItem2.Name = "tv1";
            // LPD runs every time the Repeat submenu opens, before the six check items are
            // displayed.
            barSubItem2.Popup += new EventHandler(LPD);
            // 
            // barCheckItem2
            // 
            barCheckItem2.Caption = "No repeat";
            barCheckItem2.Id = 29;
            barCheckItem2.Name = "av9";
            // All six check items under Repeat send their clicks to IPo. The clicked item's Tag is
            // the per-item value that comes with it, so changing a Tag string here changes what
            // IPo receives. Note that "No repeat" contains a space, while the other Tags are
            // joined words.
            barCheckItem2.Tag = "No repeat";
            barCheckItem2.ItemClick += new ItemClickEventHandler(IPo);
            // 
            // barCheckItem3
            // 
            barCheckItem3.Caption = "Repeat playlist";
            barCheckItem3.Id = 30;
            barCheckItem3.Name = "Qvb";
            barCheckItem3.Tag = "RepeatPlaylist";
            barCheckItem3.ItemClick += new ItemClickEventHandler(IPo);
            // 
            // barCheckItem4
            // 
            barCheckItem4.Caption = "Repeat song";
            barCheckItem4.Id = 31;
            barCheckItem4.Name = "cvz";
            barCheckItem4.Tag = "RepeatSong";
            barCheckItem4.ItemClick += new ItemClickEventHandler(IPo);
            // 
            // barCheckItem5
            // 
            barCheckItem5.Caption = "Normal";
            // Normal, Shuffle and Random share GroupIndex 7, so checking one of them unchecks the
            // other two. The three repeat items above have no GroupIndex set.
            barCheckItem5.GroupIndex = 7;
            barCheckItem5.Id = 11;
            barCheckItem5.Name = "oMA";
            barCheckItem5.Tag = "Normal";
            barCheckItem5.ItemClick += new ItemClickEventHandler(IPo);
            // 
            // barCheckItem6
            // 
            barCheckItem6.Caption = "Shuffle";
            barCheckItem6.GroupIndex = 7;
            barCheckItem6.Id = 12;
            barCheckItem6.Name = "TMI";
            barCheckItem6.Tag = "Shuffle";
            barCheckItem6.ItemClick += new ItemClickEventHandler(IPo);
            // 
            // barCheckItem7
            // 
            barCheckItem7.Caption = "Random";
            barCheckItem7.GroupIndex = 7;
            barCheckItem7.Id = 13;
            barCheckItem7.Name = "nMT";
            barCheckItem7.Tag = "Random";
            barCheckItem7.ItemClick += new ItemClickEventHandler(IPo);
            // 
            // rgbiSkins
            // 
            rgbiSkins.Caption = "Format";
            rgbiSkins.Id = 38;
            rgbiSkins.Name = "mMK";
            // 
            // barButtonItem15
            // 
            barButtonItem15.Caption = "Info";
            barButtonItem15.Description = "Show info dialog";
            barButtonItem15.Hint = "Show info dialog";
            barButtonItem15.Id = 27;
            barButtonItem15.ImageOptions.ImageIndex = 99;
            barButtonItem15.ImageOptions.LargeImageIndex = 72;
            // F1 is the key that the application button's hint ("Press F1 for help") refers to. It
            // runs hPx, the same handler as clicking Info.
            barButtonItem15.ItemShortcut = new BarShortcut((System.Windows.Forms.Keys.F1));
            barButtonItem15.Name = "SvZ";
            helpTitle.Text = "Show Help";
            helpDescription.LeftIndent = 6;
            helpDescription.Text = "Show info dialog";
            helpNote.LeftIndent = 6;
            helpNote.Text = "Open PrF info dialog";
            helpSuperTip.Items.Add(helpTitle);
            helpSuperTip.Items.Add(helpDescription);
            helpSuperTip.Items.Add(helpNote);
            barButtonItem15.SuperTip = helpSuperTip;
            barButtonItem15.ItemClick += new ItemClickEventHandler(hPx);
            // 
            // barButtonItem1
            // 
            barButtonItem1.Caption = "Exit";
            barButtonItem1.Description = "Exit to Windows";
            barButtonItem1.Hint = "Exit to Windows";
            barButtonItem1.Id = 0;
            barButtonItem1.ImageOptions.ImageIndex = 13;
            barButtonItem1.ImageOptions.LargeImageIndex = 1;
            // Alt+F4 is bound as the Exit item's shortcut, so that key combination runs uPd
            // through the bar manager.
            barButtonItem1.ItemShortcut = new BarShortcut((Keys)(Keys.Alt | Keys.F4));
            barButtonItem1.Name = "tvt";
            exitTitle.Text = "Exit";
            exitDescription.LeftIndent = 6;
            exitDescription.Text = "Exit to Windows";
            exitNote.LeftIndent = 6;
            exitNote.Text = "Stop play back and quit";
            exitSuperTip.Items.Add(exitTitle);
            exitSuperTip.Items.Add(exitDescription);
            exitSuperTip.Items.Add(exitNote);
            barButtonItem1.SuperTip = exitSuperTip;
            // uPd handles Exit. The form's own closing path is gYv, which is wired to FormClosing
            // at the end of this method.
            barButtonItem1.ItemClick += new ItemClickEventHandler(uPd);
            // 
            // imageCollectionSmall
            // 
            imageCollectionSmall.ImageStream = (DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("AvW.ImageStream"));
            // SetKeyName only names images that are already in the loaded stream, so each index
            // must exist in it. The names line up with the buttons that use those indexes.
            // Examples: 13 "Exit to Windows" for Exit, 99 "pe_information.png" for Info, 92
            // "pe_play.png" for the Info check button, and 96 "pe_search.png" for Player.
            imageCollectionSmall.Images.SetKeyName(13, "Exit to Windows");
            imageCollectionSmall.Images.SetKeyName(55, "pe_information-circle-fill.png");
            imageCollectionSmall.Images.SetKeyName(56, "pe_add.png");
            imageCollectionSmall.Images.SetKeyName(64, "Warning.png");
            imageCollectionSmall.Images.SetKeyName(78, "pe_edit.png");
            imageCollectionSmall.Images.SetKeyName(80, "pe_plus.png");
            imageCollectionSmall.Images.SetKeyName(81, "pe_save.png");
            imageCollectionSmall.Images.SetKeyName(82, "pe_leather.png");
            imageCollectionSmall.Images.SetKeyName(83, "pe_delete.png");
            imageCollectionSmall.Images.SetKeyName(84, "pe_wand.png");
            imageCollectionSmall.Images.SetKeyName(85, "pe_save-all.png");
            imageCollectionSmall.Images.SetKeyName(86, "pe_en.png");
            imageCollectionSmall.Images.SetKeyName(87, "pe_settings.png");
            imageCollectionSmall.Images.SetKeyName(88, "pe_focus.png");
            imageCollectionSmall.Images.SetKeyName(89, "pe_arrow-left.png");
            imageCollectionSmall.Images.SetKeyName(90, "iPod_48x48.png");
            imageCollectionSmall.Images.SetKeyName(91, "pe_remove.png");
            imageCollectionSmall.Images.SetKeyName(92, "pe_play.png");
            imageCollectionSmall.Images.SetKeyName(93, "pe_stop.png");
            imageCollectionSmall.Images.SetKeyName(94, "pe_arrow-right.png");
            imageCollectionSmall.Images.SetKeyName(95, "pe_refresh.png");
            imageCollectionSmall.Images.SetKeyName(96, "pe_search.png");
            imageCollectionSmall.Images.SetKeyName(97, "pe_arrow-down.png");
            imageCollectionSmall.Images.SetKeyName(98, "pe_heart-blue.png");
            imageCollectionSmall.Images.SetKeyName(99, "pe_information.png");
            imageCollectionSmall.Images.SetKeyName(100, "pe_icons.png");
            // 
            // armIconButton
            // 
            armIconButton.Id = 1;
            armIconButton.ImageOptions.ImageIndex = 26;
            armIconButton.Name = "BvB";
            playTitle.Text = "Play";
            playDescription.LeftIndent = 6;
            playDescription.Text = "Play / pause current track";
            playSuperTip.Items.Add(playTitle);
            playSuperTip.Items.Add(playDescription);
            armIconButton.SuperTip = playSuperTip;
            armIconButton.ItemClick += new ItemClickEventHandler(uYb);
            // 
            // barSR
            // 
            barSR.Caption = "Slider";
            barSR.Id = 2;
            barSR.Name = "Svy";
            // 
            // barProgress
            // 
            barProgress.Alignment = BarItemLinkAlignment.Right;
            barProgress.Caption = "barEditItem1";
            barProgress.Edit = repositoryItemProgressBar1;
            barProgress.EditHeight = 10;
            barProgress.EditValue = 0;
            barProgress.EditWidth = 95;
            barProgress.Id = 3;
            barProgress.Name = "YvS";
            barProgress.Visibility = BarItemVisibility.Never;
            // 
            // repositoryItemProgressBar1
            // 
            repositoryItemProgressBar1.AllowFocused = false;
            repositoryItemProgressBar1.Name = "sv8";
            repositoryItemProgressBar1.ReadOnly = true;
            repositoryItemProgressBar1.Step = 1;
            // 
            // barStaticItem1
            // 
            barStaticItem1.Alignment = BarItemLinkAlignment.Right;
            barStaticItem1.Caption = "barStaticItem1";
            barStaticItem1.Id = 6;
            barStaticItem1.Name = "nvl";
            // 
            // barButtonItem2
            // 
            barButtonItem2.Id = 7;
            // barButtonItem2 has no caption here. It has fixed widths (240 in both small styles,
            // 180 when large) so that text set later does not resize the Progress group. kPf
            // handles its click.
            barButtonItem2.LargeWidth = 180;
            barButtonItem2.Name = "VvH";
            barButtonItem2.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            barButtonItem2.SmallWithoutTextWidth = 240;
            barButtonItem2.SmallWithTextWidth = 240;
            barButtonItem2.ItemClick += new ItemClickEventHandler(kPf);
            // 
            // barStaticItem2
            // 
            barStaticItem2.Id = 8;
            barStaticItem2.Name = "Fv6";
            barStaticItem2.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            // 
            // barEditItem1
            // 
            barEditItem1.CanOpenEdit = false;
            barEditItem1.Edit = repositoryItemProgressBar2;
            barEditItem1.EditHeight = 14;
            barEditItem1.EditValue = 0;
            barEditItem1.EditWidth = 232;
            barEditItem1.Id = 9;
            barEditItem1.Name = "Ovf";
            barEditItem1.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText;
            volumeTitle.Text = "Volume";
            volumeDescription.LeftIndent = 6;
            volumeDescription.Text = "Adjust volume";
            volumeSuperTip.Items.Add(volumeTitle);
            volumeSuperTip.Items.Add(volumeDescription);
            barEditItem1.SuperTip = volumeSuperTip;
            barEditItem1.ItemClick += new ItemClickEventHandler(cPU);
            // 
            // repositoryItemProgressBar2
            // 
            repositoryItemProgressBar2.AllowFocused = false;
            // The range is 0 to 10000 in steps of 1, the same range as avFader1's Maximum.
            // PercentView is off, so no percentage text is drawn, and the Broken style draws the
            // value as separate blocks.
            repositoryItemProgressBar2.Maximum = 10000;
            repositoryItemProgressBar2.Name = "svU";
            repositoryItemProgressBar2.PercentView = false;
            repositoryItemProgressBar2.ProgressViewStyle = ProgressViewStyle.Broken;
            repositoryItemProgressBar2.ReadOnly = true;
            repositoryItemProgressBar2.Step = 1;
            // 
            // barButtonItem6
            // 
            barButtonItem6.ButtonStyle = BarButtonStyle.Check;
            barButtonItem6.Caption = "Info";
            barButtonItem6.Down = true;
            barButtonItem6.Id = 16;
            barButtonItem6.ImageOptions.ImageIndex = 92;
            barButtonItem6.ImageOptions.LargeImageIndex = 67;
            barButtonItem6.Name = "Lv3";
            barButtonItem6.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            infoTitle.Text = "Info";
            infoDescription.LeftIndent = 6;
            infoDescription.Text = "Show / hide the track info panel";
            infoSuperTip.Items.Add(infoTitle);
            infoSuperTip.Items.Add(infoDescription);
            barButtonItem6.SuperTip = infoSuperTip;
            // EP8, fPg and dPl are three separate handlers for the three toggle buttons in the
            // Tools group.
            barButtonItem6.ItemClick += new ItemClickEventHandler(EP8);
            // 
            // barButtonItem7
            // 
            barButtonItem7.ButtonStyle = BarButtonStyle.Check;
            barButtonItem7.Caption = "Player";
            barButtonItem7.Id = 17;
            // For Player, only the small image and a disabled large image are set. Its ribbon
            // style is SmallWithText, so the small image is the one normally shown.
            barButtonItem7.ImageOptions.DisabledLargeImageIndex = 65;
            barButtonItem7.ImageOptions.ImageIndex = 91;
            barButtonItem7.Name = "TvF";
            barButtonItem7.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            playerPanelTitle.Text = "Player";
            playerPanelDescription.LeftIndent = 6;
            playerPanelDescription.Text = "Show / hide the player panel";
            playerPanelSuperTip.Items.Add(playerPanelTitle);
            playerPanelSuperTip.Items.Add(playerPanelDescription);
            barButtonItem7.SuperTip = playerPanelSuperTip;
            barButtonItem7.ItemClick += new ItemClickEventHandler(fPg);
            // 
            // barButtonItem8
            // 
            barButtonItem8.ButtonStyle = BarButtonStyle.Check;
            barButtonItem8.Caption = "Playlist";
            barButtonItem8.Down = true;
            barButtonItem8.Id = 18;
            barButtonItem8.ImageOptions.DisabledLargeImageIndex = 66;
            barButtonItem8.ImageOptions.ImageIndex = 93;
            barButtonItem8.Name = "Dvn";
            barButtonItem8.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            playlistPanelTitle.Text = "Playlist";
            playlistPanelDescription.LeftIndent = 6;
            playlistPanelDescription.Text = "Show / hide the playlist panel";
            playlistPanelSuperTip.Items.Add(playlistPanelTitle);
            playlistPanelSuperTip.Items.Add(playlistPanelDescription);
            barButtonItem8.SuperTip = playlistPanelSuperTip;
            barButtonItem8.ItemClick += new ItemClickEventHandler(dPl);
            // 
            // barButtonItem9
            // 
            barButtonItem9.Caption = "File Explorer";
            barButtonItem9.Id = 19;
            barButtonItem9.ImageOptions.ImageIndex = 95;
            barButtonItem9.ImageOptions.LargeImageIndex = 68;
            // Shift+F5 opens File Explorer, while F5 alone (barButtonItem10) is Player. The two
            // shortcuts differ only by the Shift key.
            barButtonItem9.ItemShortcut = new BarShortcut((System.Windows.Forms.Keys.F5 | System.Windows.Forms.Keys.Shift));
            barButtonItem9.Name = "wvV";
            explorerTitle.Text = "File Explorer";
            explorerDescription.LeftIndent = 6;
            explorerDescription.Text = "Show/ hide file explorer window";
            explorerNote.LeftIndent = 6;
            explorerNote.Text = "Open file explorer";
            explorerSuperTip.Items.Add(explorerTitle);
            explorerSuperTip.Items.Add(explorerDescription);
            explorerSuperTip.Items.Add(explorerNote);
            barButtonItem9.SuperTip = explorerSuperTip;
            barButtonItem9.ItemClick += new ItemClickEventHandler(VPH);
            // 
            // barButtonItem10
            // 
            barButtonItem10.Caption = "Player";
            barButtonItem10.Id = 20;
            barButtonItem10.ImageOptions.ImageIndex = 96;
            barButtonItem10.ImageOptions.LargeImageIndex = 69;
            barButtonItem10.ItemShortcut = new BarShortcut((Keys)(Keys.F5));
            barButtonItem10.Name = "Ivh";
            playerTitle.Text = "Player";
            playerDescription.LeftIndent = 6;
            playerDescription.Text = "Show / hide player window";
            playerNote.LeftIndent = 6;
            playerNote.Text = "Performance indicator: control primary soundcard operating frequency of this computer";
            playerSuperTip.Items.Add(playerTitle);
            playerSuperTip.Items.Add(playerDescription);
            playerSuperTip.Items.Add(playerNote);
            barButtonItem10.SuperTip = playerSuperTip;
            barButtonItem10.ItemClick += new ItemClickEventHandler(KP6);
            // 
            // barButtonItem11
            // 
            barButtonItem11.ActAsDropDown = true;
            barButtonItem11.ButtonStyle = BarButtonStyle.DropDown;
            barButtonItem11.Caption = "Meter";
            barButtonItem11.Description = "Openm VU-Meter and Fader";
            barButtonItem11.DropDownControl = popupControlContainer1;
            barButtonItem11.Hint = "Openm VU-Meter and Fader";
            barButtonItem11.Id = 21;
            barButtonItem11.ImageOptions.ImageIndex = 25;
            barButtonItem11.ImageOptions.LargeImageIndex = 47;
            barButtonItem11.Name = "nvp";
            meterTitle.Text = "Peak meters";
            meterDescription.LeftIndent = 6;
            meterDescription.Text = "Openm VU-Meter and Fader";
            meterSuperTip.Items.Add(meterTitle);
            meterSuperTip.Items.Add(meterDescription);
            barButtonItem11.SuperTip = meterSuperTip;
            // 
            // popupControlContainer1
            // 
            defaultToolTipController1.SetAllowHtmlText(popupControlContainer1, DevExpress.Utils.DefaultBoolean.Default);
            // The popup's background is RGB 50,50,50. The meters and the fader use the same color,
            // so the controls blend into one dark panel.
            popupControlContainer1.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            popupControlContainer1.Appearance.Options.UseBackColor = true;
            popupControlContainer1.BorderStyle = BorderStyles.NoBorder;
            popupControlContainer1.Controls.Add(dvQ);
            popupControlContainer1.Controls.Add(Nvk);
            popupControlContainer1.Controls.Add(FM2);
            popupControlContainer1.Controls.Add(xMW);
            popupControlContainer1.Controls.Add(avFader1);
            popupControlContainer1.Controls.Add(Bvj);
            popupControlContainer1.Controls.Add(PvL);
            popupControlContainer1.Controls.Add(Vve);
            popupControlContainer1.Controls.Add(cvE);
            popupControlContainer1.Location = new System.Drawing.Point(628, 156);
            // This skin overrides the "Dark Side" skin set as the application default on
            // defaultLookAndFeel. UseDefaultLookAndFeel false is what lets the popup keep its own
            // skin.
            popupControlContainer1.LookAndFeel.SkinName = "Caramel";
            popupControlContainer1.LookAndFeel.UseDefaultLookAndFeel = false;
            popupControlContainer1.Name = "Fva";
            popupControlContainer1.Ribbon = ribbonControl1;
            popupControlContainer1.ShowCloseButton = true;
            // The popup is 75 by 301 pixels. Laid out left to right: avFader1 at x 3 to 28, PvL at
            // x 34 to 48, dvQ at x 50 to 60 and Nvk at x 60 to 70. Bvj sits at y 281, below the
            // fader's bottom edge at y 271.
            popupControlContainer1.Size = new System.Drawing.Size(75, 301);
            popupControlContainer1.TabIndex = 3;
            // The container is a hidden child of the form (added at the end of this method) until
            // barButtonItem11 shows it as a drop-down.
            popupControlContainer1.Visible = false;
            // vPJ runs when the popup closes and bPi when it opens. This pair brackets the time
            // the meters are visible.
            popupControlContainer1.CloseUp += new System.EventHandler(vPJ);
            popupControlContainer1.Popup += new System.EventHandler(bPi);
            // 
            // dvQ
            // 
            defaultToolTipController1.SetAllowHtmlText(dvQ, DevExpress.Utils.DefaultBoolean.Default);
            dvQ.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            // Each band has a bright color and a dim color. UseDimBackColor is turned off at the
            // end of this block.
            dvQ.Band1_Color = System.Drawing.Color.FromArgb(((int)(((byte)(179)))), ((int)(((byte)(201)))), ((int)(((byte)(252)))));
            dvQ.Band1_DimColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(143)))), ((int)(((byte)(179)))));
            dvQ.Band2_Color = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(203)))), ((int)(((byte)(146)))));
            dvQ.Band2_DimColor = System.Drawing.Color.FromArgb(((int)(((byte)(177)))), ((int)(((byte)(144)))), ((int)(((byte)(104)))));
            // Band 2 ends at 23198, the same level as the "-9" label in the left list. Band 3 runs
            // up to 32022, and band 4 covers the rest up to Maximum 32768.
            dvQ.Band2_UpperValue = 23198;
            dvQ.Band3_Color = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(230)))), ((int)(((byte)(105)))));
            dvQ.Band3_DimColor = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(183)))), ((int)(((byte)(116)))));
            dvQ.Band3_UpperValue = 32022;
            dvQ.Band4_Color = System.Drawing.Color.Orange;
            dvQ.Band4_DimColor = System.Drawing.Color.DarkOrange;
            dvQ.ColorRMS = System.Drawing.Color.Azure;
            dvQ.Font = new System.Drawing.Font("Tahoma", 5.75F);
            dvQ.ForeColor = System.Drawing.Color.DimGray;
            // Levels use the meter's range of 0 to 32768 set by Maximum. Each entry pairs a level
            // with the text drawn for it, and the last entry, 32768, is the top of the range,
            // labelled "0".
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
            // Maximum and ThresholdLevel are both 32768, so the threshold sits at the very top of
            // the range.
            dvQ.Maximum = 32768;
            dvQ.Name = "dvQ";
            // BothSides draws tick markers on both edges of this 10-pixel-wide meter.
            dvQ.ShowMarkers = PeakMeter.ShowMarkerStyle.BothSides;
            dvQ.Size = new System.Drawing.Size(10, 245);
            dvQ.TabIndex = 26;
            dvQ.ThresholdLevel = 32768;
            dvQ.UseDimBackColor = false;
            // 
            // Nvk
            // 
            defaultToolTipController1.SetAllowHtmlText(Nvk, DevExpress.Utils.DefaultBoolean.Default);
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
            // dvQ at x 50 and Nvk at x 60, each 10 pixels wide, form an adjacent pair. Both are
            // 245 pixels tall, starting at y 15.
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
            // avFader1
            // 
            defaultToolTipController1.SetAllowHtmlText(avFader1, DevExpress.Utils.DefaultBoolean.Default);
            avFader1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            // DefaultValue, Maximum, Value and ZeroDBValue are all 10000. The fader therefore
            // starts at the top of its travel, which the scale calls 0 dB, and Bvj's starting text
            // "0 dB" matches this.
            avFader1.DefaultValue = 10000D;
            avFader1.FaderImageNegative = global::ProppFrexx.Properties.Resources.Fader_LightLightGray_Negative;
            avFader1.FaderImagePositive = global::ProppFrexx.Properties.Resources.Fader_LightLightGray_Positive;
            avFader1.FaderImageZero = global::ProppFrexx.Properties.Resources.Fader_LightLightGray_Zero;
            avFader1.Font = new System.Drawing.Font("Tahoma", 6.75F);
            avFader1.ForeColor = System.Drawing.Color.DarkGray;
            // The steps are relative to the range of 10000: SmallChange 10 is 0.1% and LargeChange
            // 500 is 5%.
            avFader1.LargeChange = 500D;
            // The fader labels follow amplitude = 10000 × 10^(dB/20). For example, -3 dB gives
            // 10000 × 0.7079 ≈ 7079, -6 dB gives about 5012, -12 dB about 2512 and -30 dB about
            // 316. Each 3 dB step down multiplies the level by about 0.708.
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
            // Level 0 gets "-INF dB" because 20·log10(0/10000) has no finite value.
            faderLevel17.Level = 0D;
            faderLevel17.Text = "-INF dB";
            avFader1.LevelText = new LevelTextEntry[] {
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
            avFader1.Location = new System.Drawing.Point(3, 3);
            avFader1.Maximum = 10000D;
            avFader1.Name = "bv4";
            // With a logarithmic scale, equal distances along the fader correspond to equal dB
            // steps rather than equal raw values. This matches the evenly spaced 3 dB labels
            // above.
            avFader1.ScaleLogarithmic = true;
            // The fader's tooltip shows its position in dB, using ZeroDBValue 10000 as the 0 dB
            // reference.
            avFader1.ShowToolTip = AVFader.ShowToolTipStyle.ShowValueDB;
            avFader1.Size = new System.Drawing.Size(25, 268);
            avFader1.SmallChange = 10D;
            avFader1.TabIndex = 28;
            avFader1.Value = 10000D;
            avFader1.ZeroDBValue = 10000D;
            // NPs receives every position change of the fader.
            avFader1.PositionChanged += new AVFader.AVFaderPositionEventHandler(NPs);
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
            defaultToolTipController1.SetAllowHtmlText(PvL, DevExpress.Utils.DefaultBoolean.Default);
            PvL.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            // Bands 1 and 2 are transparent up to 25000, so nothing is colored below that level.
            // Band 3 is orange from there through 27000, and band 4's dim color is red.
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
            // This scale list starts lower than dvQ's, at 328 labelled "-40", and ends at 28000
            // instead of 32768. It uses the same range of 0 to 32768 set by Maximum below.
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
            // ShowLevelText is set only on PvL. Its labels are right-aligned, so they sit next to
            // dvQ at x 50, directly to its right. PvL works as the shared scale for both narrow
            // meters.
            PvL.LevelTextAlign = System.Drawing.ContentAlignment.MiddleRight;
            PvL.Location = new System.Drawing.Point(34, 14);
            // Markers are 2 by 1 pixels on this 14-pixel-wide scale meter.
            PvL.MarkerSize = new System.Drawing.Size(2, 1);
            PvL.Maximum = 32768;
            PvL.Name = "PvL";
            PvL.ShowLevelText = true;
            // PeakHold keeps the highest recent level marked. SmoothMove off makes the bar jump
            // straight to each new value.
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
            // barButtonItem12
            // 
            barButtonItem12.ButtonStyle = BarButtonStyle.Check;
            barButtonItem12.Caption = "Scratching";
            barButtonItem12.Id = 22;
            barButtonItem12.ImageOptions.ImageIndex = 31;
            barButtonItem12.ImageOptions.LargeImageIndex = 20;
            barButtonItem12.ItemShortcut = new BarShortcut((Keys)(Keys.F11));
            barButtonItem12.Name = "gvN";
            scratchingTitle.Text = "Scratching";
            scratchingDescription.LeftIndent = 6;
            scratchingDescription.Text = "Enable/disable scratching";
            scratchingNote.LeftIndent = 6;
            scratchingNote.Text = "Shortcut: F11";
            scratchingSuperTip.Items.Add(scratchingTitle);
            scratchingSuperTip.Items.Add(scratchingDescription);
            scratchingSuperTip.Items.Add(scratchingNote);
            barButtonItem12.SuperTip = scratchingSuperTip;
            barButtonItem12.ItemClick += new ItemClickEventHandler(vPn);
            // 
            // barButtonItem13
            // 
            barButtonItem13.Caption = "Save";
            // Save starts disabled and its Ctrl+S shortcut is bound to it. IPm runs only while the
            // item is enabled.
            barButtonItem13.Enabled = false;
            barButtonItem13.Id = 23;
            barButtonItem13.ImageOptions.ImageIndex = 7;
            barButtonItem13.ImageOptions.LargeImageIndex = 7;
            barButtonItem13.ItemShortcut = new BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S));
            barButtonItem13.Name = "lvX";
            saveTitle.Text = "Save";
            saveDescription.LeftIndent = 6;
            saveDescription.Text = "Save changes in active editor";
            saveNote.LeftIndent = 6;
            saveNote.Text = "The active editor is in a different window";
            saveSuperTip.Items.Add(saveTitle);
            saveSuperTip.Items.Add(saveDescription);
            saveSuperTip.Items.Add(saveNote);
            barButtonItem13.SuperTip = saveSuperTip;
            barButtonItem13.ItemClick += new ItemClickEventHandler(IPm);
            // 
            // barButtonItem14
            // 
            barButtonItem14.ButtonStyle = BarButtonStyle.DropDown;
            barButtonItem14.Caption = "Level";
            barButtonItem14.Description = "Volume Level";
            barButtonItem14.DropDownControl = popupMenu1;
            barButtonItem14.Hint = "Volume Level";
            barButtonItem14.Id = 24;
            barButtonItem14.ImageOptions.ImageIndex = 97;
            barButtonItem14.ImageOptions.LargeImageIndex = 70;
            barButtonItem14.ItemShortcut = new BarShortcut((Keys)(Keys.F7));
            barButtonItem14.Name = "rvq";
            levelTitle.Text = "Level";
            levelDescription.LeftIndent = 6;
            // levelDescription gets an indent but no text, so the Level SuperTip shows a title, an
            // empty line item and the note.
            levelNote.LeftIndent = 6;
            levelNote.Text = "Set desired volume level";
            levelSuperTip.Items.Add(levelTitle);
            levelSuperTip.Items.Add(levelDescription);
            levelSuperTip.Items.Add(levelNote);
            barButtonItem14.SuperTip = levelSuperTip;
            barButtonItem14.ItemClick += new ItemClickEventHandler(jPV);
            // 
            // popupMenu1
            // 
            popupMenu1.MenuCaption = "Ribbon Quick Actions";
            popupMenu1.Name = "hvY";
            popupMenu1.Ribbon = ribbonControl1;
            popupMenu1.ShowCaption = true;
            // popupMenu1 gets no item links here. pPh runs on BeforePopup each time just before
            // the menu opens, and can cancel it through its CancelEventArgs.
            popupMenu1.BeforePopup += new System.ComponentModel.CancelEventHandler(pPh);
            // 
            // barCheckItem1
            // 
            barCheckItem1.Caption = "Scratching";
            barCheckItem1.Id = 25;
            barCheckItem1.Name = "yvv";
            barCheckItem1.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            scratchModeTitle.Text = "Scratching";
            scratchModeDescription.LeftIndent = 6;
            scratchModeDescription.Text = "Enable scratching";
            scratchModeSuperTip.Items.Add(scratchModeTitle);
            scratchModeSuperTip.Items.Add(scratchModeDescription);
            barCheckItem1.SuperTip = scratchModeSuperTip;
            // CheckedChanged fires whenever Checked changes, including when code sets it, not only
            // on a click. DPu therefore also runs for changes made from code.
            barCheckItem1.CheckedChanged += new ItemClickEventHandler(DPu);
            // 
            // pFilterDate
            // 
            pFilterDate.Edit = repositoryItemDateEdit1;
            // pFilterDate starts disabled, holding midnight 1 January 1900. CPG is wired to
            // EditValueChanged, so it runs whenever the date held by the item changes.
            pFilterDate.EditValue = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            pFilterDate.EditWidth = 84;
            pFilterDate.Enabled = false;
            pFilterDate.Id = 26;
            pFilterDate.Name = "cvM";
            pFilterDate.EditValueChanged += new EventHandler(CPG);
            // 
            // repositoryItemDateEdit1
            // 
            repositoryItemDateEdit1.AllowFocused = false;
            // The transparent disabled background matters because pFilterDate starts disabled.
            // Without it, the disabled editor would draw its own box on the ribbon.
            repositoryItemDateEdit1.AppearanceDisabled.BackColor = System.Drawing.Color.Transparent;
            repositoryItemDateEdit1.AppearanceDisabled.Options.UseBackColor = true;
            repositoryItemDateEdit1.BorderStyle = BorderStyles.NoBorder;
            // A predefined Delete button is added to the editor's button list, next to its
            // drop-down button.
            repositoryItemDateEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)});
            repositoryItemDateEdit1.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            repositoryItemDateEdit1.HighlightHolidays = false;
            repositoryItemDateEdit1.Name = "uvP";
            // 
            // barButtonItem17
            // 
            barButtonItem17.Caption = "barButtonItem1";
            barButtonItem17.CategoryGuid = new System.Guid("bc3b4346-4844-46b8-a6af-df02fa2e5c03");
            barButtonItem17.Id = 33;
            barButtonItem17.ImageOptions.LargeImageIndex = 74;
            barButtonItem17.Name = "FMD";
            barButtonItem17.ItemClick += new ItemClickEventHandler(xPQ);
            // 
            // imageCollectionLarge
            // 
            imageCollectionLarge.ImageSize = new System.Drawing.Size(32, 32);
            // The large list comes from its own resource stream, and its key names follow the same
            // scheme as the small list. Examples: 72 "pe_information.png" for Info and 73
            // "pe_icons.png" for Disc / DVD.
            imageCollectionLarge.ImageStream = (DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("Mv2.ImageStream"));
            imageCollectionLarge.Images.SetKeyName(40, "pe_information-circle-fill.png");
            imageCollectionLarge.Images.SetKeyName(41, "pe_add.png");
            imageCollectionLarge.Images.SetKeyName(53, "pe_edit.png");
            imageCollectionLarge.Images.SetKeyName(54, "pe_plus.png");
            imageCollectionLarge.Images.SetKeyName(55, "pe_edit.png");
            imageCollectionLarge.Images.SetKeyName(56, "wand.png");
            imageCollectionLarge.Images.SetKeyName(57, "pe_plus.png");
            imageCollectionLarge.Images.SetKeyName(58, "pe_save.png");
            imageCollectionLarge.Images.SetKeyName(59, "pe_leather.png");
            imageCollectionLarge.Images.SetKeyName(60, "pe_delete.png");
            imageCollectionLarge.Images.SetKeyName(61, "pe_focus.png");
            imageCollectionLarge.Images.SetKeyName(62, "pe_leather.png");
            imageCollectionLarge.Images.SetKeyName(63, "pe_settings.png");
            imageCollectionLarge.Images.SetKeyName(64, "pe_arrow-left.png");
            imageCollectionLarge.Images.SetKeyName(65, "pe_remove.png");
            imageCollectionLarge.Images.SetKeyName(66, "pe_stop.png");
            imageCollectionLarge.Images.SetKeyName(67, "pe_play.png");
            imageCollectionLarge.Images.SetKeyName(68, "pe_refresh.png");
            imageCollectionLarge.Images.SetKeyName(69, "pe_search.png");
            imageCollectionLarge.Images.SetKeyName(70, "pe_arrow-down.png");
            imageCollectionLarge.Images.SetKeyName(71, "pe_heart-blue.png");
            imageCollectionLarge.Images.SetKeyName(72, "pe_information.png");
            imageCollectionLarge.Images.SetKeyName(73, "pe_icons.png");
            imageCollectionLarge.Images.SetKeyName(74, "pe_heart-blue.png");
            // 
            // ribbonPage1
            // 
            ribbonPage1.Groups.AddRange(new RibbonPageGroup[] { ribbonPageGroup1, ribbonPageGroup2, ribbonPageGroup3, ribbonPageGroup4 });
            ribbonPage1.Name = "dvC";
            ribbonPage1.Text = "Main";
            // 
            // ribbonPageGroup1
            // 
            ribbonPageGroup1.ItemLinks.Add(barButtonItem5);
            ribbonPageGroup1.ItemLinks.Add(barButtonItem4);
            ribbonPageGroup1.ItemLinks.Add(barButtonItem13);
            ribbonPageGroup1.ItemLinks.Add(barButtonItem6, true);
            ribbonPageGroup1.ItemLinks.Add(barButtonItem7);
            ribbonPageGroup1.ItemLinks.Add(barButtonItem8);
            ribbonPageGroup1.ItemLinks.Add(barButtonItem9, true);
            ribbonPageGroup1.ItemLinks.Add(barButtonItem10);
            ribbonPageGroup1.ItemLinks.Add(barCheckItem1, true);
            ribbonPageGroup1.ItemLinks.Add(pFilterDate);
            ribbonPageGroup1.ItemLinks.Add(barButtonItem12, true);
            ribbonPageGroup1.ItemLinks.Add(barButtonItem14, true);
            ribbonPageGroup1.Name = "WvD";
            ribbonPageGroup1.ShowCaptionButton = false;
            ribbonPageGroup1.Text = "Tools";
            // 
            // ribbonPageGroup2
            // 
            ribbonPageGroup2.ItemLinks.Add(barButtonItem2);
            ribbonPageGroup2.ItemLinks.Add(barStaticItem2);
            ribbonPageGroup2.ItemLinks.Add(barEditItem1);
            ribbonPageGroup2.Name = "tvi";
            ribbonPageGroup2.ShowCaptionButton = false;
            ribbonPageGroup2.Text = "Progress";
            // 
            // ribbonPageGroup3
            // 
            ribbonPageGroup3.ItemLinks.Add(barButtonItem11);
            ribbonPageGroup3.Name = "TvR";
            ribbonPageGroup3.ShowCaptionButton = false;
            ribbonPageGroup3.Text = "Setup";
            // 
            // ribbonPageGroup4
            // 
            ribbonPageGroup4.ItemLinks.Add(barButtonItem17);
            ribbonPageGroup4.Name = "CMo";
            ribbonPageGroup4.ShowCaptionButton = false;
            ribbonPageGroup4.Text = "Update";
            // 
            // ribbonStatusBar1
            // 
            ribbonStatusBar1.ItemLinks.Add(armIconButton);
            ribbonStatusBar1.ItemLinks.Add(barSR);
            ribbonStatusBar1.ItemLinks.Add(barProgress);
            ribbonStatusBar1.ItemLinks.Add(barStaticItem1);
            // The status bar starts at y 600 and is 39 pixels high. 600 + 39 = 639, the client
            // height set for the form.
            ribbonStatusBar1.Location = new System.Drawing.Point(0, 600);
            ribbonStatusBar1.Name = "Rvo";
            ribbonStatusBar1.Ribbon = ribbonControl1;
            ribbonStatusBar1.Size = new System.Drawing.Size(990, 39);
            // 
            // defaultToolTipController1
            // 
            defaultToolTipController1.DefaultController.ToolTipType = DevExpress.Utils.ToolTipType.SuperTip;
            // 
            // controlContainer1
            // 
            defaultToolTipController1.SetAllowHtmlText(controlContainer1, DevExpress.Utils.DefaultBoolean.Default);
            // trackboard fills controlContainer1, which is the client area of the right-hand
            // "Info" dock panel.
            controlContainer1.Controls.Add(trackboard);
            controlContainer1.Location = new System.Drawing.Point(5, 24);
            controlContainer1.Name = "UM7";
            controlContainer1.Size = new System.Drawing.Size(407, 406);
            controlContainer1.TabIndex = 0;
            // 
            // trackboard
            // 
            defaultToolTipController1.SetAllowHtmlText(trackboard, DevExpress.Utils.DefaultBoolean.Default);
            trackboard.Dock = System.Windows.Forms.DockStyle.Fill;
            trackboard.Location = new System.Drawing.Point(0, 0);
            trackboard.Name = "HMd";
            trackboard.Size = new System.Drawing.Size(407, 406);
            trackboard.TabIndex = 0;
            // 
            // controlContainer2
            // 
            defaultToolTipController1.SetAllowHtmlText(controlContainer2, DevExpress.Utils.DefaultBoolean.Default);
            // webBrowser fills controlContainer2, which is the client area of the bottom dock
            // panel titled "Player".
            controlContainer2.Controls.Add(webBrowser);
            controlContainer2.Location = new System.Drawing.Point(4, 25);
            controlContainer2.Name = "oMG";
            controlContainer2.Size = new System.Drawing.Size(566, 171);
            controlContainer2.TabIndex = 0;
            // 
            // webBrowser
            // 
            defaultToolTipController1.SetAllowHtmlText(webBrowser, DevExpress.Utils.DefaultBoolean.Default);
            webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            webBrowser.Location = new System.Drawing.Point(0, 0);
            webBrowser.Name = "yMx";
            webBrowser.Size = new System.Drawing.Size(566, 171);
            webBrowser.TabIndex = 0;
            // 
            // defaultLookAndFeel
            // 
            defaultLookAndFeel.LookAndFeel.SkinName = "Dark Side";
            // 
            // defaultBarAndDockingController1
            // 
            defaultBarAndDockingController1.Controller.PropertiesBar.DefaultGlyphSize = new System.Drawing.Size(16, 16);
            // These defaults of 16 and 32 pixels match the sizes of the small and large image
            // collections.
            defaultBarAndDockingController1.Controller.PropertiesBar.DefaultLargeGlyphSize = new System.Drawing.Size(32, 32);
            // 
            // openFileDialog
            // 
            openFileDialog.SupportMultiDottedExtensions = true;
            // 
            // openPlaylistDialog
            // 
            openPlaylistDialog.DefaultExt = "m3u";
            // The filter is a single entry. The part before "|" is the label and the part after it
            // is a semicolon-separated list of patterns, so every listed playlist type shows at
            // once. DefaultExt adds ".m3u" to a typed name that has no extension.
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
            // The save filter offers several label|pattern pairs, one choice per pair, and
            // FilterIndex reports the chosen pair counting from 1. SupportMultiDottedExtensions
            // lets names with several dots keep their full extension.
            savePlaylistDialog.SupportMultiDottedExtensions = true;
            savePlaylistDialog.Title = "Save Playlist as";
            // 
            // folderBrowserDialog
            // 
            folderBrowserDialog.Description = "Select directory";
            // 
            // dockManager1
            // 
            dockManager1.DockingOptions.ShowCloseButton = false;
            // The dock manager is attached to this form, and its panels use imageCollectionSmall.
            // This is how dSideToolBox's image 90 ("iPod_48x48.png") and dBrowser's image 100
            // ("pe_icons.png") are resolved.
            dockManager1.Form = this;
            dockManager1.Images = imageCollectionSmall;
            // The two panels are registered as root panels in this order: the right-hand Info
            // panel first, then the bottom Player panel.
            dockManager1.RootPanels.AddRange(new DockPanel[] { dSideToolBox, dBrowser });
            // Controls of these types stay above the dock panels in the z-order, so docked panels
            // do not cover the ribbon's bar dock area or a status bar.
            dockManager1.TopZIndexControls.AddRange(new string[] {
            "DevExpress.XtraBars.BarDockControl",
            "System.Windows.Forms.StatusBar",
            "System.Windows.Forms.MenuStrip",
            "DevExpress.XtraBars.Docking.DockPanel"});
            // 
            // dSideToolBox
            // 
            dSideToolBox.Controls.Add(controlContainer1);
            // dSideToolBox docks to the right edge. Its floating size is 200 by 93 and its
            // original docked size is 416 by 200.
            dSideToolBox.Dock = DockingStyle.Right;
            dSideToolBox.FloatSize = new System.Drawing.Size(200, 93);
            // The ID identifies this panel when a dock layout is saved and restored, so it needs
            // to stay the same.
            dSideToolBox.ID = new System.Guid("ecd017b9-6d41-4a09-8844-1a9223f10c0d");
            dSideToolBox.ImageIndex = 90;
            // The panel spans x 574 to 990 and y 166 to 600. This is the full width to the form's
            // edge and the full height between the ribbon's bottom (166) and the status bar's top
            // (600).
            dSideToolBox.Location = new System.Drawing.Point(574, 166);
            dSideToolBox.Name = "mMm";
            dSideToolBox.OriginalSize = new System.Drawing.Size(416, 200);
            dSideToolBox.Size = new System.Drawing.Size(416, 434);
            dSideToolBox.TabText = "Info";
            dSideToolBox.Text = "Info";
            // 
            // dBrowser
            // 
            dBrowser.Controls.Add(controlContainer2);
            // dBrowser docks to the bottom, covering x 0 to 574 and y 400 to 600. Its right edge
            // meets dSideToolBox's left edge at 574.
            dBrowser.Dock = DockingStyle.Bottom;
            dBrowser.ID = new System.Guid("105c4112-541c-4aef-8380-2eac545d5b94");
            dBrowser.ImageIndex = 100;
            dBrowser.Location = new System.Drawing.Point(0, 400);
            dBrowser.Name = "aMu";
            dBrowser.OriginalSize = new System.Drawing.Size(200, 200);
            dBrowser.Size = new System.Drawing.Size(574, 200);
            dBrowser.TabText = "Player";
            dBrowser.Text = "Player";
            // 
            // xtraTabbedMdiManager1
            // 
            xtraTabbedMdiManager1.ClosePageButtonShowMode = ClosePageButtonShowMode.InTabControlHeader;
            xtraTabbedMdiManager1.MdiParent = this;
            xtraTabbedMdiManager1.ToolTipController = defaultToolTipController1.DefaultController;
            // 
            // saveFileDialog
            // 
            saveFileDialog.Filter = "Resx playlist  (*.resx)|*.resx";
            saveFileDialog.SupportMultiDottedExtensions = true;
            saveFileDialog.Title = "Save Player Settings";
            // 
            // timer1
            // 
            timer1.Interval = 60;
            timer1.Tick += new EventHandler(nP5);
            // 
            // alertControl1
            // 
            alertControl1.AllowHtmlText = true;
            alertControl1.FormDisplaySpeed = DevExpress.XtraBars.Alerter.AlertFormDisplaySpeed.Fast;
            alertControl1.LookAndFeel.SkinName = "Office 2007 Black";
            alertControl1.ShowPinButton = false;
            // 
            // ProppFrexx_Tagger
            // 
            AllowFormGlass = DevExpress.Utils.DefaultBoolean.False;
            defaultToolTipController1.SetAllowHtmlText(this, DevExpress.Utils.DefaultBoolean.Default);
            // Font-based autoscaling uses 6 by 13 as the reference character size. On a system
            // whose font metrics differ, all sizes set above are scaled by that ratio.
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            // The client area is 990 by 639. The ribbon is 166 pixels high at the top and the
            // status bar 39 pixels high at the bottom, which leaves the 434 pixels between them
            // for the dock panels and the MDI area.
            ClientSize = new System.Drawing.Size(990, 639);
            // Each Add puts the control at the back of the z-order, and Windows Forms docks
            // controls from back to front. So the ribbon is placed first, then the status bar,
            // then dSideToolBox along the full remaining height, then dBrowser in the narrower
            // space left beside it. The coordinates above match this order.
            Controls.Add(popupControlContainer1);
            Controls.Add(dBrowser);
            Controls.Add(dSideToolBox);
            Controls.Add(ribbonStatusBar1);
            Controls.Add(ribbonControl1);
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            // IsMdiContainer makes the client area host MDI children, which xtraTabbedMdiManager1
            // shows as tabs. MdiChildActivate (IP3) fires when the active child changes.
            IsMdiContainer = true;
            // KeyPreview sends key events to the form before the focused control, so shortcuts
            // such as F5 and F11 keep working while a child control has focus.
            KeyPreview = true;
            // MinimumSize limits the outer window size, including its borders, to at least 1022 by
            // 400.
            MinimumSize = new System.Drawing.Size(1022, 400);
            Name = "ProppFrexx_Tagger";
            // Ribbon and StatusBar tie the form's caption and bottom edge to these two controls,
            // which is how the ribbon form draws them as part of its frame.
            Ribbon = ribbonControl1;
            // Manual placement makes the form open at its Location value instead of a centered or
            // system-chosen position.
            StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            StatusBar = ribbonStatusBar1;
            Text = "ProppFrexx Tagger 3.8.4";
            // For this form, Load (HYN) fires before the window is first shown and Shown (vYX)
            // fires after it becomes visible. FormClosing (gYv) receives FormClosingEventArgs and
            // can cancel the close.
            FormClosing += new System.Windows.Forms.FormClosingEventHandler(gYv);
            Load += new System.EventHandler(HYN);
            MdiChildActivate += new EventHandler(IP3);
            Shown += new System.EventHandler(vYX);
            ((System.ComponentModel.ISupportInitialize)(ribbonControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(applicationMenu1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(MRUMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(imageCollectionSmall)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemProgressBar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemProgressBar2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(popupControlContainer1)).EndInit();
            // ResumeLayout(false) re-enables layout without running it immediately, so containers
            // are laid out once in the form's final PerformLayout and not one by one.
            popupControlContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(popupMenu1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemDateEdit1.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemDateEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(imageCollectionLarge)).EndInit();
            controlContainer1.ResumeLayout(false);
            controlContainer2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(defaultBarAndDockingController1.Controller)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(dockManager1)).EndInit();
            dSideToolBox.ResumeLayout(false);
            dBrowser.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(xtraTabbedMdiManager1)).EndInit();
            // InitializecomponentsRest runs after every EndInit, so it sees fully initialized
            // components, and before the form's layout resumes, so whatever it adds is included in
            // the single layout pass.
            InitializecomponentsRest();
            ResumeLayout(false);
            // PerformLayout applies the docking and sizes set above in one pass now that all
            // controls and panels are in place.
            PerformLayout();
        }
    }
}
