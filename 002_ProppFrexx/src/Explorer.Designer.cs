using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace ProppFrexx
{
	// The rest of the designer: Explorer.4.cs creates the controls; the other pieces reach the same controls and
	// state under other names (the folder tree is xtraTreeList1, treeList_browser, treeListFolders, treeListExplorer,
	// _playList and qVO), so each name is declared here and set to the one control it stands for.
	public partial class Explorer
	{
		private TreeList xtraTreeList1, qVO, treeListExplorer;
		internal TreeList _playList;
		private TreeListColumn treeListColumn1, treeListColumn2, treeListColumn3, treeListColumn4, treeListColumn5, treeListColumn6, treeListColumn7,
			treeListColumn8, treeListColumn9, treeListColumn10, treeListColumn11, treeListColumn12, treeListColumn13, treeListColumn14, treeListColumn15,
			treeListColumn16, treeListColumn17, treeListColumn18, treeListColumn19, treeListColumn20, treeListColumn21, treeListColumn22, treeListColumn23,
			treeListColumn24, treeListColumn25, treeListColumn26, treeListColumn27, treeListColumn28, treeListColumn29, treeListColumn30, treeListColumn31,
			treeListColumn32, treeListColumn33, treeListColumn34, treeListColumn35, treeListColumn36, treeListColumn37, treeListColumn38, treeListColumn39,
			treeListColumn40, treeListColumn41, treeListColumn42;
		private TreeListColumn KVN, vVq, HVX, rhg, Whl, hhH, Nh5, Sh6, bhU, ghs, Ohi, ghJ, uhf, ipm, QpD, vpo, ops, fp5, Ypr, Lpu, OpG, npx, qph, Cpp,
			np4, dpc, mp0, tp3, FpF, qh0, Ch3, NhF, ihn, Np7, JpQ, ohr, Ehc, QhV, mhh, nhp, GpO, clBPM, clLenght;
		private TreeListColumn columnFilename, columnTitle, columnArtist, columnAlbum, columnGenre, columnGrouping, columnMood, columnRating, columnYear,
			columnISRC, columnTrackStart, columnTrackEnd, columnTempoStart, columnTempoEnd, columnTAGalbumartist, columnTAGcomposer, columnTAGconductor,
			columnTAGlyricist, columnTAGremixer, columnTAGproducer, columnTAGcopyright, columnTAGpublisher, columnTAGstyle, columnTAGenergy,
			columnTAGgender, columnTAGcountry, columnTAGencodedby, columnTAGtrack, columnTAGdisc, columnTAGcomment, columnDuration, columnModeratorText;
		private RepositoryItemSpinEdit repositoryItemSpinEdit2;
		private RepositoryItemTokenEdit MLTPPP, MLTPPP_Grouping, MLTPPP_Mood, MLTPPP_style, MLTPPP_energy, MLTPPP_gender, MLTPPP_country,
			OpX, Wpq, fpY, npP, vpv, XpM, DpZ;
		private BarManager bVY;
		private Bar bar3;
		private BarStaticItem barStatusLabel, GVv;
		private BarButtonItem barButtonItemS1, barButtonItemS6, barButtonItemk, barButtonItemk1, barButtonItemk2, barButtonItemk3, barButtonItemk4,
			barButtonItemk5, barButtonItemk6, barButtonItemk7, barButtonItemFX1, barButtonItemFX2, barButtonItemFX3, barButtonItemFX4, barButtonItemFX5,
			barButtonItemFX6, barButtonItemFX7, barButtonItemFX8, barButtonItemFX9;
		private BarButtonItem Eh1, Ah9, Phb, Ohz, UpA, EhL, wpe, OhK, jhm, Sh2, bhW, xh7, UhA, mhI, Qp1, Cp9, Rhx, jVb, pVz, xpR, Rpa;
		private BarCheckItem barCheckItem4, VhO;
		private BarSubItem barSubItemReports, barSubItemn17, GhT, MpT;
		private PopupMenu popupMenu_Cover, popupMenu_Col, popupMenu_Cell, Lh8, yhS;
		private BackgroundWorker backgroundWorker9, _backgroundWorker, lhw, hhZ, yhv, IhM, GpE, rhP;
		private System.Windows.Forms.Timer timer1, dhy;
		private PanelControl panelControl1;
		private PictureEdit repositoryItemPictureEdit1, hpK;
		private LabelControl label1, label5, label7, label11, label12, label13, label38, label40, label42, label44, label70, label72, label74, label77,
			wpl, upg, FpW, Lp8, Apt, lpB, hpy, JpS;

		private volatile bool NVj, QV4, vVk, zVL, rVn, _b_runWorkerBatchUpdate;
		private bool PVQ, TVe;
		private int yVV, fV5;
		private readonly string rootSep = Path.DirectorySeparatorChar.ToString();
		private readonly string ext_peak = AO.ON.bbQ(145134), ext_cue = AO.ON.bbQ(13318);
		private static TagReaderWorker TagReader { get { return ProppFrexx_Tagger.TagReader; } }

		private void InitializeMissingComponents()
		{
			qVO = treeList_browser = treeListFolders = treeListExplorer = _playList = xtraTreeList1;
			KVN = tlc_Folder = treeListColumnFolders = columnFilename = treeListColumn2;
			vVq = tlc_ChangedHeader = treeListColumn6;
			HVX = tlc_CreatedHeader = treeListColumn5;
			tlc_FolderFileSizeHeader = treeListColumn7;
			rhg = columnTitle = treeListColumn15;
			Whl = columnArtist = treeListColumn16;
			hhH = columnAlbum = treeListColumn23;
			Nh5 = clBPM = treeListColumn4;
			Sh6 = columnGenre = treeListColumn25;
			bhU = columnGrouping = treeListColumn26;
			ghs = columnISRC = treeListColumn10;
			Ohi = columnMood = treeListColumn18;
			ghJ = columnRating = treeListColumn20;
			uhf = columnYear = treeListColumn3;
			ipm = columnTAGalbumartist = treeListColumn33;
			QpD = columnTAGcomposer = treeListColumn31;
			vpo = columnTAGconductor = treeListColumn34;
			ops = columnTAGlyricist = treeListColumn35;
			fp5 = columnTAGremixer = treeListColumn36;
			Ypr = columnTAGproducer = treeListColumn12;
			Lpu = columnTAGcopyright = treeListColumn13;
			OpG = columnTAGpublisher = treeListColumn14;
			npx = columnTAGencodedby = treeListColumn17;
			qph = columnTAGtrack = treeListColumn37;
			Cpp = columnTAGdisc = treeListColumn38;
			np4 = columnTAGcomment = treeListColumn42;
			dpc = columnTAGstyle = treeListColumn32;
			mp0 = columnTAGenergy = treeListColumn24;
			tp3 = columnTAGgender = treeListColumn19;
			FpF = columnTAGcountry = treeListColumn21;
			qh0 = columnTrackStart = treeListColumn40;
			Ch3 = columnTrackEnd = treeListColumn8;
			NhF = columnTempoStart = treeListColumn22;
			ihn = columnTempoEnd = treeListColumn29;
			Np7 = columnDuration = treeListColumn41;
			JpQ = columnModeratorText = treeListColumn11;
			ohr = clLenght = treeListColumn9;
			Ehc = treeListColumn1;
			QhV = treeListColumn27;
			mhh = treeListColumn28;
			nhp = treeListColumn30;
			GpO = treeListColumn39;
			MLTPPP = OpX = repositoryItemTokenEdit1;
			MLTPPP_Grouping = Wpq = repositoryItemTokenEdit2;
			MLTPPP_Mood = fpY = repositoryItemTokenEdit6;
			MLTPPP_gender = XpM = repositoryItemTokenEdit3;
			MLTPPP_country = DpZ = repositoryItemTokenEdit4;
			MLTPPP_energy = vpv = repositoryItemTokenEdit5;
			MLTPPP_style = npP = repositoryItemTokenEdit7;
			bVY = barManager1;
			GVv = barStaticItem1 = barStatusLabel;
			Lh8 = popupMenu_Cell;
			Eh1 = barButtonItem29;
			Ah9 = barButtonItem20;
			Phb = barButtonItem30;
			Ohz = barButtonItem31;
			UpA = barButtonItem32;
			EhL = barButtonItemk3;
			wpe = barButtonItemFX5;
			GhT = barSubItemReports;
			MpT = barSubItem3;
			OhK = miSelectPlaylist = barButtonItemk1;
			jhm = barButtonItem12;
			Sh2 = barButtonItemk6;
			xh7 = barButtonItemk7;
			UhA = barButtonItemS1;
			mhI = barButtonItem10;
			Qp1 = barButtonItem21;
			Cp9 = barButtonItemk2;
			Rhx = barButtonItemk;
			jVb = barButtonItemS6;
			pVz = miQuickMonitor = barButtonItem1;
			xpR = barButtonItem35;
			Rpa = barButtonItem11;
			miCopyToClipboard = barButtonItem36;
			miPasteFromClipboard = barButtonItem13;
			miMP3 = bbi_CSaveAsTAG = barCheckItem4;
			bbi_CSaveAsMP3 = barCheckItem1;
			miWritePicTag = barCheckItem2;
			miDirImage = barCheckItem3;
			infoPanel = panelControl1;
			hpK = pictureCD = AlbumArt = repositoryItemPictureEdit1;
			wpl = lbl_selected = Artist = label40;
			upg = lbl_selectedtag = Album = label38;
			FpW = lbl_frequence = FLLabel = label77;
			Lp8 = lbl_bitrate = Year = label11;
			Apt = lbl_volume = Genre = label5;
			lpB = lbl_length = ChannelBitrate = label1;
			hpy = lbl_console = Time = label7;
			JpS = lbl_status = BPM = label13;
			lbl_head3 = label74;
			lbl_head5 = label72;
			lbl_head6 = label70;
			lbl_head7 = label44;
			lbl_head8 = label12;
			lbl_head9 = label42;
			_backgroundWorker = backgroundWorker1;
			lhw = backgroundWorker2;
			hhZ = backgroundWorker3;
			yhv = backgroundWorker4;
			IhM = backgroundWorker5;
			GpE = rhP = backgroundWorker9;
			dhy = UpdateTimer = timer1;
			// the file name row (label77) lies below the panel's designed height
			panelControl1.Height = 94;
			// the library menu that the add/insert commands and keys open; filled from the libraries each time it opens
			yhS = new PopupMenu(components);
			yhS.Manager = barManager1;
			yhS.ShowCaption = true;
			yhS.BeforePopup += new CancelEventHandler(popupMenu_CloseUp);
			// commands that the pieces handle and Explorer.4.cs has no item for: view reset and the column options
			bhW = new BarButtonItem(barManager1, "Reset View");
			bhW.ShortcutKeyDisplayString = "Ctrl+Shift+R";
			bhW.ItemClick += new ItemClickEventHandler(miReset_ItemClick);
			BarButtonItem bestFit = new BarButtonItem(barManager1, "Best Fit");
			bestFit.ItemClick += new ItemClickEventHandler(OnItemBestFit);
			BarButtonItem bestFitAll = new BarButtonItem(barManager1, "Best Fit (all columns)");
			bestFitAll.ItemClick += new ItemClickEventHandler(OnItemBestFitAll);
			VhO = new BarCheckItem();
			VhO.Caption = "Auto Width";
			barManager1.Items.AddRange(new BarItem[] { VhO });
			VhO.ItemClick += new ItemClickEventHandler(OnItemAutoWidth);
			BarButtonItem customization = new BarButtonItem(barManager1, "Column Chooser");
			customization.ItemClick += new ItemClickEventHandler(OnItemCustomization);
			BarButtonItem font = new BarButtonItem(barManager1, "Font...");
			font.ItemClick += new ItemClickEventHandler(OnItemFont);
			BarButtonItem clearSorting = new BarButtonItem(barManager1, "Clear Sorting");
			clearSorting.ItemClick += new ItemClickEventHandler(OnItemClearSorting);
			popupMenu_Col.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
				new LinkPersistInfo(bestFit), new LinkPersistInfo(bestFitAll), new LinkPersistInfo(VhO),
				new LinkPersistInfo(customization, true), new LinkPersistInfo(font), new LinkPersistInfo(clearSorting, true) });
			// nothing shows the column menu: its items are also in the tree menu's Miscellaneous
			barSubItemn17.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
				new LinkPersistInfo(bhW, true), new LinkPersistInfo(bestFit, true), new LinkPersistInfo(bestFitAll), new LinkPersistInfo(VhO),
				new LinkPersistInfo(customization), new LinkPersistInfo(font), new LinkPersistInfo(clearSorting) });
		}

		// The handler names that Explorer.4.cs and ExplorerTools.cs wire; each hands on to the piece that holds the handler for that event.
		private void Explorer_Load(object sender, EventArgs e) { FileBrowser_Load(sender, e); }
		private void Explorer_FormClosing(object sender, FormClosingEventArgs e) { FileBrowser_FormClosing(sender, e); }
		private void xtraTreeList1_CompareNodeValues(object sender, CompareNodeValuesEventArgs e) { OnTreeList1CompareNodeValues(sender, e); }
		private void xtraTreeList1_GetNodeDisplayValue(object sender, GetNodeDisplayValueEventArgs e) { OnTreeList1GetNodeDisplayValue(sender, e); }
		private void xtraTreeList1_GetSelectImage(object sender, GetSelectImageEventArgs e) { OnTreeList1GetSelectImage(sender, e); }
		private void xtraTreeList1_BeforeExpand(object sender, BeforeExpandEventArgs e) { OnTreeList1BeforeExpand(sender, e); }
		private void xtraTreeList1_AfterCollapse(object sender, NodeEventArgs e) { OnInitCollapsedNode(sender, e); }
		private void xtraTreeList1_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e) { OnTreeList1FocusedNodeChanged(sender, e); }
		private void xtraTreeList1_SelectionChanged(object sender, EventArgs e) { TreeList_SelectionChanged(sender, e); }
		private void xtraTreeList1_CellValueChanged(object sender, CellValueChangedEventArgs e) { treeListExplorer_CellValueChanged(sender, e); }
		private void xtraTreeList1_ShowingEditor(object sender, CancelEventArgs e) { RepositoryItemAutomate_EditValueChanging(sender, e); }
		private void xtraTreeList1_BeforeLoadLayout(object sender, LayoutAllowEventArgs e) { treeList_browser_RestoringLayout(sender, e); }
		private void xtraTreeList1_DoubleClick(object sender, EventArgs e) { treeListFolders_DoubleClick(sender, e); }
		private void xtraTreeList1_KeyDown(object sender, KeyEventArgs e) { TreeList_KeyDown(sender, e); }
		private void xtraTreeList1_MouseClick(object sender, MouseEventArgs e) { TreeList_HeaderMouseClick(sender, e); }
		private void xtraTreeList1_MouseDown(object sender, MouseEventArgs e) { TreeList_MouseDown(sender, e); }
		private void xtraTreeList1_MouseMove(object sender, MouseEventArgs e) { TreeList_MouseMove(sender, e); }
		private void xtraTreeList1_MouseUp(object sender, MouseEventArgs e) { TreeList_MouseUp(sender, e); }
		private void tlc_Folder_ColumnFilterChanged(object sender, EventArgs e) { OnSubstituteFilterReset(sender, e); }
		private void tlc_Folder_SubstituteFilter(object sender, SubstituteFilterEventArgs e) { OnSubstituteFilter(sender, e); }
		private void repositoryItemTokenEdit_ValidateToken(object sender, TokenEditValidateTokenEventArgs e) { TokenEdit_ValidateToken(sender, e); }
		private void repositoryItemComboBox2_Enter(object sender, EventArgs e) { cmbRating_TextChanged(sender, e); }
		private void timer1_Tick(object sender, EventArgs e) { dirSearchTimer_Tick(sender, e); }
		private void panelControl1_DoubleClick(object sender, EventArgs e) { OnShowExplorer(sender, e); }
		private void barStatusLabel_ItemDoubleClick(object sender, ItemClickEventArgs e) { OnShowExplorer(sender, e); }
		private void repositoryItemPictureEdit1_Click(object sender, EventArgs e) { ArtistImage_Click(sender, e); }
		private void repositoryItemPictureEdit1_DragEnter(object sender, DragEventArgs e) { AlbumArt_DragEnter(sender, e); }
		private void repositoryItemPictureEdit1_DragDrop(object sender, DragEventArgs e) { AlbumArt_DragDrop(sender, e); }
		private void popupMenu_Cover_BeforePopup(object sender, CancelEventArgs e) { popupMenuAlbumArt_Popup(sender, e); }
		private void popupMenu_Cell_BeforePopup(object sender, CancelEventArgs e) { popupMenu_Popup(sender, e); }
		private void barSubItemReports_Popup(object sender, EventArgs e) { popupMenu_CaptionClick(sender, e); }
		private void barSubItemReports_ItemClick(object sender, ItemClickEventArgs e) { barFilesPlaylistAdd_ItemClick(sender, e); }
		private void barSubItem3_Popup(object sender, EventArgs e) { popupMenu_CaptionLinkClick(sender, e); }
		private void barSubItem3_ItemClick(object sender, ItemClickEventArgs e) { barFilesPlaylistInsert_ItemClick(sender, e); }
		private void barButtonItemTrackLibraryLink_ItemClick(object sender, ItemClickEventArgs e) { MenuAdd_Click(sender, e); }
		private void barButtonItem1_ItemClick(object sender, ItemClickEventArgs e) { miQuickMonitor_ItemClick(sender, e); }
		private void barButtonItem2_ItemClick(object sender, ItemClickEventArgs e) { miRescan_ItemClick(sender, e); }
		private void barButtonItemS1_ItemClick(object sender, ItemClickEventArgs e) { CopyAll(sender, e); }
		private void barButtonItem10_ItemClick(object sender, ItemClickEventArgs e) { OnItemCut(sender, e); }
		private void barButtonItem12_ItemClick(object sender, ItemClickEventArgs e) { OnItemDelete(sender, e); }
		private void barButtonItem13_ItemClick(object sender, ItemClickEventArgs e) { miPasteFromClipboard_ItemClick(sender, e); }
		private void barButtonItem14_ItemClick(object sender, ItemClickEventArgs e) { miSelectAlbumArt_ItemClick(sender, e); }
		private void barButtonItem15_ItemClick(object sender, ItemClickEventArgs e) { miDeleteAlbumArt_ItemClick(sender, e); }
		private void barButtonItem16_ItemClick(object sender, ItemClickEventArgs e) { OnItemCopy(sender, e); }
		private void barButtonItem20_ItemClick(object sender, ItemClickEventArgs e) { barCalculateBPM_ItemClick(sender, e); }
		private void barButtonItem21_ItemClick(object sender, ItemClickEventArgs e) { OnItemCut(sender, e); }
		private void barButtonItem29_ItemClick(object sender, ItemClickEventArgs e) { barCalculateAll_ItemClick(sender, e); }
		private void barButtonItem30_ItemClick(object sender, ItemClickEventArgs e) { barCalculateReplayGain_ItemClick(sender, e); }
		private void barButtonItem31_ItemClick(object sender, ItemClickEventArgs e) { barCalculateAutoCuePoints_ItemClick(sender, e); }
		private void barButtonItem32_ItemClick(object sender, ItemClickEventArgs e) { barCalculateClearCuePoints_ItemClick(sender, e); }
		private void barButtonItem35_ItemClick(object sender, ItemClickEventArgs e) { OnItemCopyOverride(sender, e); }
		private void barButtonItem36_ItemClick(object sender, ItemClickEventArgs e) { miCopyToClipboard_ItemClick(sender, e); }
		private void barButtonItem37_ItemClick(object sender, ItemClickEventArgs e) { OnShowExplorer(sender, e); }
		private void barButtonItemS6_ItemClick(object sender, ItemClickEventArgs e) { miPlayPause_ItemClick(sender, e); }
		private void barButtonItemk_ItemClick(object sender, ItemClickEventArgs e) { RescanInfo_ItemClick(sender, e); }
		private void barButtonItemk1_ItemClick(object sender, ItemClickEventArgs e) { miSelectPlaylist_ItemClick(sender, e); }
		private void barButtonItemk2_ItemClick(object sender, ItemClickEventArgs e) { OnItemCut(sender, e); }
		private void barButtonItemk3_ItemClick(object sender, ItemClickEventArgs e) { barAll_ItemClick(sender, e); }
		private void barButtonItemk4_ItemClick(object sender, ItemClickEventArgs e) { barSaveTagsTags_ItemClick(sender, e); }
		private void barButtonItemk5_ItemClick(object sender, ItemClickEventArgs e) { barSaveTagsFiles_ItemClick(sender, e); }
		private void barButtonItemk6_ItemClick(object sender, ItemClickEventArgs e) { OnItemFilenameFromTags(sender, e); }
		private void barButtonItemk7_ItemClick(object sender, ItemClickEventArgs e) { OnItemExec(sender, e); }
		private void barButtonItemFX1_ItemClick(object sender, ItemClickEventArgs e) { CollapseAll_ItemClick(sender, e); }
		private void barButtonItemFX2_ItemClick(object sender, ItemClickEventArgs e) { barRemoveFilesTags_ItemClick(sender, e); }
		private void barButtonItemFX3_ItemClick(object sender, ItemClickEventArgs e) { OnItemFilenameFromTags(sender, e); }
		private void barButtonItemFX4_ItemClick(object sender, ItemClickEventArgs e) { barCalculateClearCuePointsAndResolveCuePoints_ItemClick(sender, e); }
		private void barButtonItemFX5_ItemClick(object sender, ItemClickEventArgs e) { barRemoveAll_ItemClick(sender, e); }
		private void barButtonItemFX6_ItemClick(object sender, ItemClickEventArgs e) { OnItemTagsFromFilename(sender, e); }
		private void barButtonItemFX7_ItemClick(object sender, ItemClickEventArgs e) { ExpandSelected_ItemClick(sender, e); }
		private void barButtonItemFX8_ItemClick(object sender, ItemClickEventArgs e) { ExpandAll_ItemClick(sender, e); }
		private void barButtonItemFX9_ItemClick(object sender, ItemClickEventArgs e) { CollapseSelected_ItemClick(sender, e); }
		private void barCheckItem1_ItemClick(object sender, ItemClickEventArgs e) { miSaveAlbumArt_ItemClick(sender, e); }
		private void barCheckItem2_ItemClick(object sender, ItemClickEventArgs e) { miWriteAlbumArt_ItemClick(sender, e); }
		private void barCheckItem3_ItemClick(object sender, ItemClickEventArgs e) { toggleClick(sender, e); }
		private void barCheckItem4_ItemClick(object sender, ItemClickEventArgs e) { miUpdateTAG_ItemClick(sender, e); }
		private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e) { bWorker_DoWork(sender, e); }
		private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e) { bWorker_ProgressChanged(sender, e); }
		private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) { bWorker_RunWorkerCompleted(sender, e); }
		private void backgroundWorker2_DoWork(object sender, DoWorkEventArgs e) { worker_DoWork_BPMCalc(sender, e); }
		private void backgroundWorker2_ProgressChanged(object sender, ProgressChangedEventArgs e) { worker_ProgressChanged_BPMCalc(sender, e); }
		private void backgroundWorker2_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) { worker_RunWorkerCompleted_BPMCalc(sender, e); }
		private void backgroundWorker3_DoWork(object sender, DoWorkEventArgs e) { worker_DoWork_CalcReplayGain(sender, e); }
		private void backgroundWorker3_ProgressChanged(object sender, ProgressChangedEventArgs e) { worker_ProgressChanged_CalcReplayGain(sender, e); }
		private void backgroundWorker3_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) { worker_RunWorkerCompleted_CalcReplayGain(sender, e); }
		private void backgroundWorker4_DoWork(object sender, DoWorkEventArgs e) { worker_DoWork_CalcAutoCuePoints(sender, e); }
		private void backgroundWorker4_ProgressChanged(object sender, ProgressChangedEventArgs e) { worker_ProgressChanged_GetAutomaticCuePoints(sender, e); }
		private void backgroundWorker4_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) { worker_RunWorkerCompleted_GetAutomaticCuePoints(sender, e); }
		private void backgroundWorker5_DoWork(object sender, DoWorkEventArgs e) { worker_DoWork_ClearCuePoints(sender, e); }
		private void backgroundWorker5_ProgressChanged(object sender, ProgressChangedEventArgs e) { worker_ProgressChanged_ClearCuePoints(sender, e); }
		private void backgroundWorker5_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) { worker_RunWorkerCompleted_ClearCuePoints(sender, e); }
		private void backgroundWorker9_DoWork(object sender, DoWorkEventArgs e) { backgroundWorkerRemove_DoWork(sender, e); }
		private void backgroundWorker9_ProgressChanged(object sender, ProgressChangedEventArgs e) { backgroundWorkerRemove_ProgressChanged(sender, e); }
		private void backgroundWorker9_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) { backgroundWorkerRemove_RunWorkerCompleted(sender, e); }
		// the tree menu's closing puts back the items its opening disabled and clears the library items
		private void popupMenu_Cell_CloseUp(object sender, EventArgs e) { popupMenu_BeforePopup(sender, e); }
		// Explorer.4.cs wires these too; no piece holds a handler for them ("Save as Playlist", "Show Info Panel", the column menu's opening
		// and closing). Save as Playlist: the selected files, collected as MenuAdd_Click collects them (as new entries: a disposed
		// library frees its entries' TAGs), through the main window's dialog; Show Info Panel: the panel shows as the item is checked.
		private void barButtonItem11_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (xP.Ga.MainForm.savePlaylistDialog.ShowDialog(this) != DialogResult.OK)
				return;
			using (MediaLibrary playlist = MediaLibrary.Create(xP.Ga.MainForm.savePlaylistDialog.FileName))
			{
				foreach (TreeListNode tln in TreeListMultiSelectionExtension.Sort(qVO.Selection))
				{
					FileInfo trackInfo = tln[KVN] as FileInfo;
					MediaEntry track = trackInfo == null ? null : new MediaEntry(trackInfo.FullName, Path.GetFileNameWithoutExtension(trackInfo.FullName), TimeSpan.Zero);
					if (track != null && track.IsAudioFile)
						playlist.AddEntry(track);
				}
				playlist.SaveAs(xP.Ga.MainForm.savePlaylistDialog.FileName);
			}
		}
		private void barButtonItem28_ItemClick(object sender, ItemClickEventArgs e) { ShowFileInfo = ((BarCheckItem)e.Item).Checked; }
		private void popupMenu_Col_BeforePopup(object sender, CancelEventArgs e) { }
		private void popupMenu_Col_CloseUp(object sender, EventArgs e) { }
	}
}
