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
        internal BarButtonItem aboutItem { get { return barButtonItem15; } }
        internal BarButtonItem MenuLibSave { get { return barButtonItem13; } }
        private BASS_NFX_PLM KvA { get { return PLM; } }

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
            barSubItem2.Caption = "Ribbon style";
            barCheckItem2.Caption = "Default";
            barCheckItem3.Caption = (string)(barCheckItem3.Tag = AO.ON.bbQ(278588));
            barCheckItem4.Caption = (string)(barCheckItem4.Tag = AO.ON.bbQ(278612));
            barCheckItem5.Caption = (string)(barCheckItem5.Tag = AO.ON.bbQ(278636));
            barCheckItem6.Caption = (string)(barCheckItem6.Tag = AO.ON.bbQ(278660));
            barCheckItem7.Caption = (string)(barCheckItem7.Tag = AO.ON.bbQ(278682));
            dockManager1.ActivePanelChanged += new ActivePanelChangedEventHandler(DockManager_ActivePanelChanged);
            dockManager1.ClosingPanel += new DockPanelCancelEventHandler(DockPanel_ClosingPanel);
            dockManager1.RegisterDockPanel += new DockPanelEventHandler(DockPanel_Initialize);
            dockManager1.StartDocking += new DockPanelCancelEventHandler(DockPanel_StartDocking);
            dockManager1.EndDocking += new EndDockingEventHandler(DockPanel_EndDocking);
            dockManager1.LayoutUpgrade += new LayoutUpgradeEventHandler(MainForm_DockPanelLayoutUpgrade);
        }
    }
}
