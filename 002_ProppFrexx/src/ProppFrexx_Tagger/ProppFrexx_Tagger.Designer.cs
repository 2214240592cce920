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
		private RibbonControl Vvd { get => ribbonControl1; set => ribbonControl1 = value; }
		private ApplicationMenu kvK { get => applicationMenu1; set => applicationMenu1 = value; }
		private BarButtonItem tvt { get => barButtonItem1; set => barButtonItem1 = value; }
		private BarButtonItem BvB { get => armIconButton; set => armIconButton = value; }
		private BarStaticItem Svy { get => barSR; set => barSR = value; }
		private BarEditItem YvS { get => barProgress; set => barProgress = value; }
		private RepositoryItemProgressBar sv8 { get => repositoryItemProgressBar1; set => repositoryItemProgressBar1 = value; }
		private BarSubItem svg { get => barSubItem1; set => barSubItem1 = value; }
		private BarStaticItem nvl { get => barStaticItem1; set => barStaticItem1 = value; }
		private BarButtonItem VvH { get => barButtonItem2; set => barButtonItem2 = value; }
		private BarStaticItem Fv6 { get => barStaticItem2; set => barStaticItem2 = value; }
		private BarEditItem Ovf { get => barEditItem1; set => barEditItem1 = value; }
		private RepositoryItemProgressBar svU { get => repositoryItemProgressBar2; set => repositoryItemProgressBar2 = value; }
		private BarButtonItem bvJ { get => barButtonItem3; set => barButtonItem3 = value; }
		private BarButtonItem mvs { get => barButtonItem4; set => barButtonItem4 = value; }
		private BarButtonItem gvc { get => barButtonItem5; set => barButtonItem5 = value; }
		private PopupMenu Tv0 { get => MRUMenu; set => MRUMenu = value; }
		private BarButtonItem Lv3 { get => barButtonItem6; set => barButtonItem6 = value; }
		private BarButtonItem TvF { get => barButtonItem7; set => barButtonItem7 = value; }
		private BarButtonItem Dvn { get => barButtonItem8; set => barButtonItem8 = value; }
		private BarButtonItem wvV { get => barButtonItem9; set => barButtonItem9 = value; }
		private BarButtonItem Ivh { get => barButtonItem10; set => barButtonItem10 = value; }
		private BarButtonItem nvp { get => barButtonItem11; set => barButtonItem11 = value; }
		private PopupControlContainer Fva { get => popupControlContainer1; set => popupControlContainer1 = value; }
		private AVFader bv4 { get => avFader1; set => avFader1 = value; }
		private BarButtonItem gvN { get => barButtonItem12; set => barButtonItem12 = value; }
		internal BarButtonItem lvX { get => barButtonItem13; set => barButtonItem13 = value; }
		private BarButtonItem rvq { get => barButtonItem14; set => barButtonItem14 = value; }
		private PopupMenu hvY { get => popupMenu1; set => popupMenu1 = value; }
		private RepositoryItemDateEdit uvP { get => repositoryItemDateEdit1; set => repositoryItemDateEdit1 = value; }
		private BarCheckItem yvv { get => barCheckItem1; set => barCheckItem1 = value; }
		private BarEditItem cvM { get => pFilterDate; set => pFilterDate = value; }
		private BarButtonItem SvZ { get => barButtonItem15; set => barButtonItem15 = value; }
		internal BarButtonItem aboutItem => barButtonItem15;
		internal BarButtonItem MenuLibSave => barButtonItem13;
		private AlertControl wvw { get => alertControl1; set => alertControl1 = value; }
		private BarSubItem tv1 { get => barSubItem2; set => barSubItem2 = value; }
		private BarCheckItem av9 { get => barCheckItem2; set => barCheckItem2 = value; }
		private BarCheckItem Qvb { get => barCheckItem3; set => barCheckItem3 = value; }
		private BarCheckItem cvz { get => barCheckItem4; set => barCheckItem4 = value; }
		private BarCheckItem oMA { get => barCheckItem5; set => barCheckItem5 = value; }
		private BarCheckItem TMI { get => barCheckItem6; set => barCheckItem6 = value; }
		private BarCheckItem nMT { get => barCheckItem7; set => barCheckItem7 = value; }
		private BarButtonItem yMC { get => barButtonItem16; set => barButtonItem16 = value; }
		private BarButtonItem FMD { get => barButtonItem17; set => barButtonItem17 = value; }
		private RibbonGalleryBarItem mMK { get => rgbiSkins; set => rgbiSkins = value; }
		private ImageCollection AvW { get => imageCollectionSmall; set => imageCollectionSmall = value; }
		private ImageCollection Mv2 { get => imageCollectionLarge; set => imageCollectionLarge = value; }
		private RibbonPage dvC { get => ribbonPage1; set => ribbonPage1 = value; }
		private RibbonPageGroup WvD { get => ribbonPageGroup1; set => ribbonPageGroup1 = value; }
		private RibbonPageGroup tvi { get => ribbonPageGroup2; set => ribbonPageGroup2 = value; }
		private RibbonPageGroup TvR { get => ribbonPageGroup3; set => ribbonPageGroup3 = value; }
		private RibbonPageGroup CMo { get => ribbonPageGroup4; set => ribbonPageGroup4 = value; }
		private RibbonStatusBar Rvo { get => ribbonStatusBar1; set => ribbonStatusBar1 = value; }
		private DefaultToolTipController Wvu { get => defaultToolTipController1; set => defaultToolTipController1 = value; }
		private DefaultLookAndFeel VvG { get => defaultLookAndFeel; set => defaultLookAndFeel = value; }
		private DefaultBarAndDockingController Nvx { get => defaultBarAndDockingController1; set => defaultBarAndDockingController1 = value; }
		private DockManager Kv5 { get => dockManager1; set => dockManager1 = value; }
		private DockPanel mMm { get => dSideToolBox; set => dSideToolBox = value; }
		private ControlContainer UM7 { get => controlContainer1; set => controlContainer1 = value; }
		private Trackboard HMd { get => trackboard; set => trackboard = value; }
		private DockPanel aMu { get => dBrowser; set => dBrowser = value; }
		private ControlContainer oMG { get => controlContainer2; set => controlContainer2 = value; }
		private WebBrowser yMx { get => webBrowser; set => webBrowser = value; }
		private XtraTabbedMdiManager Svr { get => xtraTabbedMdiManager1; set => xtraTabbedMdiManager1 = value; }
		private System.Windows.Forms.Timer ovO { get => timer1; set => timer1 = value; }
		private IContainer fv7 => components;
		private OutputMixer fPw => mixer;
		private DirectPlayer WP1 => dPlayer;
		internal PFLPlayer nPv { get => nowPlaying; set => nowPlaying = value; }
		private CancellationTokenSource rPP { get => TagAnalyzerCancellationTokenSource; set => TagAnalyzerCancellationTokenSource = value; }
		private int FPZ => _busyCounter;
		private BASS_NFX_PLM KvA => PLM;
		private float[] MvI => plmStereoLevel;
		private int[] OvT => plmChannelMap;
		private float Pvm { get => plmMono; set => plmMono = value; }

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
		private void PYz(object sender, ItemClickEventArgs e) => OpenFolderMenuItem_ItemClick(sender, e);
		private void PPA(object sender, CancelEventArgs e) => MRUMenu_BeforePopup(sender, e);
		private void cPT(object sender, ItemClickEventArgs e) => CloseExplorer_ItemClick(sender, e);
		private void rPR(object sender, ItemClickEventArgs e) => OnEmptyClickEvent(sender, e);
		private void fP7(object sender, ItemClickEventArgs e) => Options_ItemClick(sender, e);
		private void jPC(object sender, EventArgs e) => IgnoredEvent(sender, e);
		private void LPD(object sender, EventArgs e) => UpdateRibbonStyleChecks(sender, e);
		private void IPo(object sender, ItemClickEventArgs e) => RibbonStyle_ItemClick(sender, e);
		private void hPx(object sender, ItemClickEventArgs e) => About_ItemClick(sender, e);
		private void uPd(object sender, ItemClickEventArgs e) => Exit_ItemClick(sender, e);
		private void uYb(object sender, ItemClickEventArgs e) => ClearAllBackgroundTasksMenu_ItemClick(sender, e);
		private void kPf(object sender, ItemClickEventArgs e) => MonitorEject_ItemClick(sender, e);
		private void cPU(object sender, ItemClickEventArgs e) => MonitorPosition_ItemClick(sender, e);
		private void EP8(object sender, ItemClickEventArgs e) => AutoCollaps_ItemClick(sender, e);
		private void fPg(object sender, ItemClickEventArgs e) => ShowAllFiles_ItemClick(sender, e);
		private void dPl(object sender, ItemClickEventArgs e) => ShowInfoPanel_ItemClick(sender, e);
		private void VPH(object sender, ItemClickEventArgs e) => InitExplorer_ItemClick(sender, e);
		private void KP6(object sender, ItemClickEventArgs e) => RefreshFolder_ItemClick(sender, e);
		private void vPJ(object sender, EventArgs e) => LevelMeter_Stop(sender, e);
		private void bPi(object sender, EventArgs e) => LevelMeter_Start(sender, e);
		private void NPs(object sender, AVFader.AVFaderValueEventArgs e) => MasterFader_ValueChanged(sender, e);
		private void vPn(object sender, ItemClickEventArgs e) => PFL_ItemClick(sender, e);
		private void IPm(object sender, ItemClickEventArgs e) => SaveAll_ItemClick(sender, e);
		private void jPV(object sender, ItemClickEventArgs e) => SyncFolders_ItemClick(sender, e);
		private void pPh(object sender, CancelEventArgs e) => OnBeforeSyncFoldersPopup(sender, e);
		private void DPu(object sender, ItemClickEventArgs e) => FilterEnabled_ItemClick(sender, e);
		private void CPG(object sender, EventArgs e) => FilterDate_EditValueChanged(sender, e);
		private void xPQ(object sender, ItemClickEventArgs e) => OnExternSearchClick(sender, e);
		private void nP5(object sender, EventArgs e) => LevelTimer_Tick(sender, e);
		private void gYv(object sender, FormClosingEventArgs e) => MainForm_FormClosing(sender, e);
		private void HYN(object sender, EventArgs e) => MainForm_Load(sender, e);
		private void IP3(object sender, EventArgs e) => MdiChild_Changed(sender, e);
		private void vYX(object sender, EventArgs e) => MainForm_Shown(sender, e);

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
