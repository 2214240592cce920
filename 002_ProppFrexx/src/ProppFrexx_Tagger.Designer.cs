using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Alerter;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTabbedMdi;
using ProppFrexx.UI;
using Un4seen.Bass.AddOn.Nfx;

namespace ProppFrexx
{
    public partial class ProppFrexx_Tagger
    {
        // The designer (Initializecomponents, once fPk) and the handler pieces use the obfuscated names;
        // Source/PropFrexx_Tagger declares the same objects under readable names (bar item Ids in the same order,
        // same types): each such name is that field.
        private RibbonControl Vvd { get { return ribbonControl1; } set { ribbonControl1 = value; } }
        private ApplicationMenu kvK { get { return applicationMenu1; } set { applicationMenu1 = value; } }
        private BarButtonItem tvt { get { return barButtonItem1; } set { barButtonItem1 = value; } }
        private BarButtonItem BvB { get { return armIconButton; } set { armIconButton = value; } }
        private BarStaticItem Svy { get { return barSR; } set { barSR = value; } }
        private BarEditItem YvS { get { return barProgress; } set { barProgress = value; } }
        private RepositoryItemProgressBar sv8 { get { return repositoryItemProgressBar1; } set { repositoryItemProgressBar1 = value; } }
        private BarSubItem svg { get { return barSubItem1; } set { barSubItem1 = value; } }
        private BarStaticItem nvl { get { return barStaticItem1; } set { barStaticItem1 = value; } }
        private BarButtonItem VvH { get { return barButtonItem2; } set { barButtonItem2 = value; } }
        private BarStaticItem Fv6 { get { return barStaticItem2; } set { barStaticItem2 = value; } }
        private BarEditItem Ovf { get { return barEditItem1; } set { barEditItem1 = value; } }
        private RepositoryItemProgressBar svU { get { return repositoryItemProgressBar2; } set { repositoryItemProgressBar2 = value; } }
        private BarButtonItem bvJ { get { return barButtonItem3; } set { barButtonItem3 = value; } }
        private BarButtonItem mvs { get { return barButtonItem4; } set { barButtonItem4 = value; } }
        private BarButtonItem gvc { get { return barButtonItem5; } set { barButtonItem5 = value; } }
        private PopupMenu Tv0 { get { return MRUMenu; } set { MRUMenu = value; } }
        private BarButtonItem Lv3 { get { return barButtonItem6; } set { barButtonItem6 = value; } }
        private BarButtonItem TvF { get { return barButtonItem7; } set { barButtonItem7 = value; } }
        private BarButtonItem Dvn { get { return barButtonItem8; } set { barButtonItem8 = value; } }
        private BarButtonItem wvV { get { return barButtonItem9; } set { barButtonItem9 = value; } }
        private BarButtonItem Ivh { get { return barButtonItem10; } set { barButtonItem10 = value; } }
        private BarButtonItem nvp { get { return barButtonItem11; } set { barButtonItem11 = value; } }
        private PopupControlContainer Fva { get { return popupControlContainer1; } set { popupControlContainer1 = value; } }
        private AVFader bv4 { get { return avFader1; } set { avFader1 = value; } }
        private BarButtonItem gvN { get { return barButtonItem12; } set { barButtonItem12 = value; } }
        internal BarButtonItem lvX { get { return barButtonItem13; } set { barButtonItem13 = value; } }
        private BarButtonItem rvq { get { return barButtonItem14; } set { barButtonItem14 = value; } }
        private PopupMenu hvY { get { return popupMenu1; } set { popupMenu1 = value; } }
        private RepositoryItemDateEdit uvP { get { return repositoryItemDateEdit1; } set { repositoryItemDateEdit1 = value; } }
        private BarCheckItem yvv { get { return barCheckItem1; } set { barCheckItem1 = value; } }
        private BarEditItem cvM { get { return pFilterDate; } set { pFilterDate = value; } }
        private BarButtonItem SvZ { get { return barButtonItem15; } set { barButtonItem15 = value; } }
        internal BarButtonItem aboutItem { get { return barButtonItem15; } }
        internal BarButtonItem MenuLibSave { get { return barButtonItem13; } }
        private AlertControl wvw { get { return alertControl1; } set { alertControl1 = value; } }
        private BarSubItem tv1 { get { return barSubItem2; } set { barSubItem2 = value; } }
        private BarCheckItem av9 { get { return barCheckItem2; } set { barCheckItem2 = value; } }
        private BarCheckItem Qvb { get { return barCheckItem3; } set { barCheckItem3 = value; } }
        private BarCheckItem cvz { get { return barCheckItem4; } set { barCheckItem4 = value; } }
        private BarCheckItem oMA { get { return barCheckItem5; } set { barCheckItem5 = value; } }
        private BarCheckItem TMI { get { return barCheckItem6; } set { barCheckItem6 = value; } }
        private BarCheckItem nMT { get { return barCheckItem7; } set { barCheckItem7 = value; } }
        private BarButtonItem yMC { get { return barButtonItem16; } set { barButtonItem16 = value; } }
        private BarButtonItem FMD { get { return barButtonItem17; } set { barButtonItem17 = value; } }
        private RibbonGalleryBarItem mMK { get { return rgbiSkins; } set { rgbiSkins = value; } }
        private ImageCollection AvW { get { return imageCollectionSmall; } set { imageCollectionSmall = value; } }
        private ImageCollection Mv2 { get { return imageCollectionLarge; } set { imageCollectionLarge = value; } }
        private RibbonPage dvC { get { return ribbonPage1; } set { ribbonPage1 = value; } }
        private RibbonPageGroup WvD { get { return ribbonPageGroup1; } set { ribbonPageGroup1 = value; } }
        private RibbonPageGroup tvi { get { return ribbonPageGroup2; } set { ribbonPageGroup2 = value; } }
        private RibbonPageGroup TvR { get { return ribbonPageGroup3; } set { ribbonPageGroup3 = value; } }
        private RibbonPageGroup CMo { get { return ribbonPageGroup4; } set { ribbonPageGroup4 = value; } }
        private RibbonStatusBar Rvo { get { return ribbonStatusBar1; } set { ribbonStatusBar1 = value; } }
        private DefaultToolTipController Wvu { get { return defaultToolTipController1; } set { defaultToolTipController1 = value; } }
        private DefaultLookAndFeel VvG { get { return defaultLookAndFeel; } set { defaultLookAndFeel = value; } }
        private DefaultBarAndDockingController Nvx { get { return defaultBarAndDockingController1; } set { defaultBarAndDockingController1 = value; } }
        private DockManager Kv5 { get { return dockManager1; } set { dockManager1 = value; } }
        private DockPanel mMm { get { return dSideToolBox; } set { dSideToolBox = value; } }
        private ControlContainer UM7 { get { return controlContainer1; } set { controlContainer1 = value; } }
        private Trackboard HMd { get { return trackboard; } set { trackboard = value; } }
        private DockPanel aMu { get { return dBrowser; } set { dBrowser = value; } }
        private ControlContainer oMG { get { return controlContainer2; } set { controlContainer2 = value; } }
        private WebBrowser yMx { get { return webBrowser; } set { webBrowser = value; } }
        private XtraTabbedMdiManager Svr { get { return xtraTabbedMdiManager1; } set { xtraTabbedMdiManager1 = value; } }
        private System.Windows.Forms.Timer ovO { get { return timer1; } set { timer1 = value; } }
        private IContainer fv7 { get { return components; } }
        private OutputMixer fPw { get { return mixer; } }
        private DirectPlayer WP1 { get { return dPlayer; } }
        internal PFLPlayer nPv { get { return nowPlaying; } set { nowPlaying = value; } }
        private CancellationTokenSource rPP { get { return TagAnalyzerCancellationTokenSource; } set { TagAnalyzerCancellationTokenSource = value; } }
        private int FPZ { get { return _busyCounter; } }
        private BASS_NFX_PLM KvA { get { return PLM; } }
        private float[] MvI { get { return plmStereoLevel; } }
        private int[] OvT { get { return plmChannelMap; } }
        private float Pvm { get { return plmMono; } set { plmMono = value; } }

        // The meter popup's children: the readable names (peakMeter1-3, labelControl1-5) cannot be told apart.
        private PeakMeter dvQ;
        private PeakMeter Nvk;
        private PeakMeter PvL;
        private LabelControl FM2;
        private LabelControl xMW;
        private LabelControl Bvj;
        private LabelControl Vve;
        private LabelControl cvE;
        private int PPz;
        private bool FP9;
        private DateTime OPb;

        // The handlers that the designer wires by their obfuscated names are the pieces' named handlers.
        private void PYz(object sender, ItemClickEventArgs e) { OpenFolderMenuItem_ItemClick(sender, e); }
        private void PPA(object sender, CancelEventArgs e) { MRUMenu_BeforePopup(sender, e); }
        private void cPT(object sender, ItemClickEventArgs e) { CloseExplorer_ItemClick(sender, e); }
        private void rPR(object sender, ItemClickEventArgs e) { OnEmptyClickEvent(sender, e); }
        private void fP7(object sender, ItemClickEventArgs e) { Options_ItemClick(sender, e); }
        private void jPC(object sender, EventArgs e) { IgnoredEvent(sender, e); }
        private void LPD(object sender, EventArgs e) { UpdateRibbonStyleChecks(sender, e); }
        private void IPo(object sender, ItemClickEventArgs e) { RibbonStyle_ItemClick(sender, e); }
        private void hPx(object sender, ItemClickEventArgs e) { About_ItemClick(sender, e); }
        private void uPd(object sender, ItemClickEventArgs e) { Exit_ItemClick(sender, e); }
        private void uYb(object sender, ItemClickEventArgs e) { ClearAllBackgroundTasksMenu_ItemClick(sender, e); }
        private void kPf(object sender, ItemClickEventArgs e) { MonitorEject_ItemClick(sender, e); }
        private void cPU(object sender, ItemClickEventArgs e) { MonitorPosition_ItemClick(sender, e); }
        private void EP8(object sender, ItemClickEventArgs e) { AutoCollaps_ItemClick(sender, e); }
        private void fPg(object sender, ItemClickEventArgs e) { ShowAllFiles_ItemClick(sender, e); }
        private void dPl(object sender, ItemClickEventArgs e) { ShowInfoPanel_ItemClick(sender, e); }
        private void VPH(object sender, ItemClickEventArgs e) { InitExplorer_ItemClick(sender, e); }
        private void KP6(object sender, ItemClickEventArgs e) { RefreshFolder_ItemClick(sender, e); }
        private void vPJ(object sender, EventArgs e) { LevelMeter_Stop(sender, e); }
        private void bPi(object sender, EventArgs e) { LevelMeter_Start(sender, e); }
        private void NPs(object sender, AVFader.AVFaderValueEventArgs e) { MasterFader_ValueChanged(sender, e); }
        private void vPn(object sender, ItemClickEventArgs e) { PFL_ItemClick(sender, e); }
        private void IPm(object sender, ItemClickEventArgs e) { SaveAll_ItemClick(sender, e); }
        private void jPV(object sender, ItemClickEventArgs e) { SyncFolders_ItemClick(sender, e); }
        private void pPh(object sender, CancelEventArgs e) { OnBeforeSyncFoldersPopup(sender, e); }
        private void DPu(object sender, ItemClickEventArgs e) { FilterEnabled_ItemClick(sender, e); }
        private void CPG(object sender, EventArgs e) { FilterDate_EditValueChanged(sender, e); }
        private void xPQ(object sender, ItemClickEventArgs e) { OnExternSearchClick(sender, e); }
        private void nP5(object sender, EventArgs e) { LevelTimer_Tick(sender, e); }
        private void gYv(object sender, FormClosingEventArgs e) { MainForm_FormClosing(sender, e); }
        private void HYN(object sender, EventArgs e) { MainForm_Load(sender, e); }
        private void IP3(object sender, EventArgs e) { MdiChild_Changed(sender, e); }
        private void vYX(object sender, EventArgs e) { MainForm_Shown(sender, e); }

        // What the designer leaves out: the ribbon-style items' tags (RibbonStyle_ItemClick and UpdateRibbonStyleChecks
        // read them; the designer gave them repeat-mode texts) and the dock manager's events.
        private void InitializecomponentsRest()
        {
            tv1.Caption = "Ribbon style";
            av9.Caption = "Default";
            Qvb.Caption = (string)(Qvb.Tag = AO.ON.bbQ(278588));
            cvz.Caption = (string)(cvz.Tag = AO.ON.bbQ(278612));
            oMA.Caption = (string)(oMA.Tag = AO.ON.bbQ(278636));
            TMI.Caption = (string)(TMI.Tag = AO.ON.bbQ(278660));
            nMT.Caption = (string)(nMT.Tag = AO.ON.bbQ(278682));
            Kv5.ActivePanelChanged += new ActivePanelChangedEventHandler(DockManager_ActivePanelChanged);
            Kv5.ClosingPanel += new DockPanelCancelEventHandler(DockPanel_ClosingPanel);
            Kv5.RegisterDockPanel += new DockPanelEventHandler(DockPanel_Initialize);
            Kv5.StartDocking += new DockPanelCancelEventHandler(DockPanel_StartDocking);
            Kv5.EndDocking += new EndDockingEventHandler(DockPanel_EndDocking);
            Kv5.LayoutUpgrade += new LayoutUpgradeEventHandler(MainForm_DockPanelLayoutUpgrade);
        }
    }
}
