/*
 * Context-menu handlers for the explorer tree qVO. Each action copies the current selection into
 * its own list, asks for confirmation on large selections, then passes the list to a processing
 * method. The tag-data removal path runs on the GpE background worker: RemoveAllInternal collects
 * options from a dialog, DoWork clears data per track, ProgressChanged feeds the main form's
 * progress bar, and RunWorkerCompleted restores the UI and reselects modified nodes. Running-state
 * flags such as rVn, QV4, NVj, vVk, zVL and _b_runWorkerBatchUpdate turn a second click on the
 * same item into a cancel, and popupMenu_Popup changes the captions to match. The library submenus
 * are rebuilt from the library list on popup and close-up, and torn down when the menu is hidden
 * or about to open.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraBars;
using System.ComponentModel;
using System.Drawing;
using System.IO;

namespace ProppFrexx
{
  public partial class Explorer : XtraForm, INodeTagMediaEntry
  {
    #region remove

    // remove tag data

    private class RemoveAllParams
    {
      public List<TreeListNode> Nodes;
      public bool TrackOptions;
      public bool SpecialElement;
      public bool Hooks;
      public bool VolumePoints;
      public bool EventEntries;
      public bool LoopPoints;
      public bool HotCues;
    }

    /// <summary>
    /// While TagReader holds entries, the click calls ClearTreeList and reads nothing; otherwise it
    /// reads tags for the selection, asking for confirmation only above 50 nodes.
    /// </summary>
    private void barAll_ItemClick(object a, ItemClickEventArgs b)
    {
      if (TagReader.Count > 0) { TagReader.ClearTreeList(qVO); return; }
      if (qVO.Selection == null) return;
      DialogResult q = DialogResult.OK;
      if (qVO.Selection.Count > 50) q = XtraMessageBox.Show(this, AO.ON.bbQ(227562), AO.ON.bbQ(227812), MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
      if (q != DialogResult.OK) return;
      // The selection is copied into a fresh list so later reading works on this snapshot, not on
      // the tree's live selection collection.
      List<TreeListNode> ns = new List<TreeListNode>(qVO.Selection.Count);
      foreach (TreeListNode n in qVO.Selection) ns.Add(n);
      ReadTAGs(ns);
      return;
    }

    /// <summary>
    /// Any earlier save is cancelled first; more than 50 selected nodes needs an OK from the user
    /// before SaveTagDataTags runs.
    /// </summary>
    private void barSaveTagsTags_ItemClick(object a, ItemClickEventArgs b)
    {
      CancelSaveTags();
      if (qVO.Selection == null) return;
      DialogResult q = DialogResult.OK;
      if (qVO.Selection.Count > 50) q = XtraMessageBox.Show(this, AO.ON.bbQ(227834), AO.ON.bbQ(187092), MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
      if (q != DialogResult.OK) return;
      List<TreeListNode> ns = new List<TreeListNode>(qVO.Selection.Count);
      foreach (TreeListNode n in qVO.Selection) ns.Add(n);
      SaveTagDataTags(ns);
    }

    private void barSaveTagsFiles_ItemClick(object a, ItemClickEventArgs b)
    {
      CancelSaveTags();
      if (qVO.Selection == null) return;
      DialogResult q = DialogResult.OK;
      if (qVO.Selection.Count > 50) q = XtraMessageBox.Show(this, AO.ON.bbQ(228096), AO.ON.bbQ(187592), MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
      if (q != DialogResult.OK) return;
      List<TreeListNode> ns = new List<TreeListNode>(qVO.Selection.Count);
      foreach (TreeListNode n in qVO.Selection) ns.Add(n);
      SaveTagDataFiles(ns);
    }

    /// <summary>
    /// Unlike the other handlers, this one always confirms, and Cancel is the default button,
    /// whatever the selection size.
    /// </summary>
    private void barRemoveFilesTags_ItemClick(object a, ItemClickEventArgs b)
    {
      if (qVO.Selection == null) return;
      if (DialogResult.OK != XtraMessageBox.Show(this, AO.ON.bbQ(228374), AO.ON.bbQ(187832), MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2)) return;
      List<TreeListNode> ns = new List<TreeListNode>(qVO.Selection.Count);
      foreach (TreeListNode n in qVO.Selection) ns.Add(n);
      RemoveTagDataFiles(ns);
    }

    /// <summary>
    /// rVn is true while a removal run is active, so the same menu item works as a stop button.
    /// </summary>
    private void barRemoveAll_ItemClick(object a, ItemClickEventArgs b)
    {
      if (rVn) { CancelRemove(); return; } // stop
      if (qVO.Selection == null) return;
      List<TreeListNode> ns = new List<TreeListNode>(qVO.Selection.Count);
      foreach (TreeListNode n in qVO.Selection) ns.Add(n);
      RemoveAll(ns);
    }

    private void UnlockRemove()
    {
      while (rVn) System.Threading.Thread.Sleep(5); // wait until unlocked                
    }

    /// <summary>
    /// Empty or null selections return at once.
    /// </summary>
    public void RemoveAll(List<TreeListNode> selection)
    {
      if (selection == null || selection.Count == 0) return;
      if (rhP.IsBusy) { CancelRemove(); System.Threading.Tasks.Task.Run(() => UnlockRemove()); return; }
      RemoveAllInternal(selection);
    }

    /// <summary>
    /// If the dialog is not closed with OK, args.Nodes stays null and nothing below runs.
    /// </summary>
    private void RemoveAllInternal(List<TreeListNode> a)
    {
      RemoveAllParams args = new RemoveAllParams();
      using (RemoveAllSelect ra = new RemoveAllSelect())
      {

        if (ra.ShowDialog(this) == DialogResult.OK)
        {
          args.Nodes = a;
          args.TrackOptions = ra.TrackOptions;
          args.SpecialElement = ra.SpecialElement;
          args.Hooks = ra.Hooks;
          args.VolumePoints = ra.VolumePoints;
          args.EventEntries = ra.EventEntries;
          args.LoopPoints = ra.LoopPoints;
          args.HotCues = ra.HotCues;
        }
      }

      // save data  
      if (args.Nodes != null)
      {
        // The main form is marked busy before the worker starts; RunWorkerCompleted clears it
        // again.
        xP.Ga.MainForm.SetBusy(true);
        GpE.RunWorkerAsync(args);
        wpe.Caption = AO.ON.bbQ(228538);
      }
    }

    /// <summary>
    /// Does nothing when no removal run is active; otherwise it only requests cancellation, which
    /// RemoveTrackData checks once per node.
    /// </summary>
    public void CancelRemove()
    {
      if (!GpE.IsBusy) return;
      GpE.CancelAsync();
    }

    private void backgroundWorkerRemove_DoWork(object a, DoWorkEventArgs b)
    {
      // Set on the worker thread and cleared in RunWorkerCompleted, so rVn covers the whole run.
      rVn = true;
      BackgroundWorker worker = a as BackgroundWorker;
      RemoveAllParams args = (RemoveAllParams)b.Argument;
      RemoveTrackData(args.Nodes, worker, b, args.TrackOptions, args.SpecialElement, args.Hooks, args.VolumePoints, args.EventEntries, args.LoopPoints, args.HotCues);
    }

    private void backgroundWorkerRemove_ProgressChanged(object a, ProgressChangedEventArgs b)
    {
      // ProgressPercentage runs 0 to 100 and is scaled to 0.0 to 1.0, so 25 becomes 0.25.
      xP.Ga.MainForm.SetProgressBar(((float)b.ProgressPercentage) / 100f);
      xP.Ga.MainForm.SetStatusText(b.UserState as string);
    }

    private void backgroundWorkerRemove_RunWorkerCompleted(object a, RunWorkerCompletedEventArgs b)
    {
      // Resets the shared state first, so a later click starts a new run instead of cancelling.
      rVn = false;
      xP.Ga.MainForm.SetBusy(false);
      // -1 is passed once the run is done, in place of a 0.0 to 1.0 fraction.
      xP.Ga.MainForm.SetProgressBar(-1f);
      xP.Ga.MainForm.SetStatusText(string.Format(AO.ON.bbQ(228576), (b.Cancelled ? AO.ON.bbQ(228636) : AO.ON.bbQ(228614))));
      qVO.Refresh();
      wpe.Caption = AO.ON.bbQ(228660);
      // Cancelled is tested first because reading Result on a cancelled BackgroundWorker run
      // throws; the nodes that were changed are then selected in place of the old selection.
      if (!b.Cancelled && b.Result != null)
      {
        List<TreeListNode> modified = b.Result as List<TreeListNode>;
        if (modified != null && modified.Count > 0)
        {
          qVO.Selection.Clear();
          qVO.Selection.Add(modified);
        }
      }

    }

    /// <summary>
    /// Runs on the worker thread. It visits each node in order and skips URLs and anything that is
    /// not an audio file. For each chosen category it clears data only when some is present, writes
    /// the track once if anything changed, and returns the changed nodes through e.Result.
    /// </summary>
    private void RemoveTrackData(List<TreeListNode> ns, System.ComponentModel.BackgroundWorker worker, DoWorkEventArgs e, bool tm, bool se, bool hooks, bool vol, bool eve, bool loop, bool hotc)
    {
      List<TreeListNode> modifiedn = new List<TreeListNode>();
      MediaEntry m = null;
      int i = 0, ci = ns.Count;
      foreach (TreeListNode n in ns)
      {
        // check stop
        if (worker.CancellationPending) { e.Cancel = true; break; }
        i++;
        try
        {
          m = n.Tag as MediaEntry;
          if (m != null && m.IsAudioFile && !m.IsURL)
          {
            SaveMetaDataType myFlags = SaveMetaDataType.SAVE_NONE;

            // Tags are read again when none are loaded, no native tags exist, the duration is zero
            // or less, or a re-read is forced, so the clear and save act on fully loaded data.
            if ((m.TAGs == null || m.TAGs.NativeTagsCount == 0 || m.Duration <= TimeSpan.Zero || m.ShouldForceTAGReReading)) ReadTAG(n, true);

            bool modif = false;
            if (tm)
            {
              // Track options count as set when Options is not None, Gain is not 1 or Tempo is not
              // 0; all three are reset to those neutral values together.
              if (m.Options != MediaEntryOptions.None || m.Gain != 1f || m.Tempo != 0f)
              {
                myFlags |= SaveMetaDataType.SAVE_METADATA;
                m.Options = MediaEntryOptions.None;
                m.Gain = 1f;
                m.Tempo = 0f;
                modif = true;
              }
            }
            if (se && m.IsSpecialElement) { myFlags |= SaveMetaDataType.SAVE_METADATA; m.SpecialElement = null; modif = true; }
            if (hooks)
            {
              // Hooks mean volume points of the kind selected by true plus the cue point under the
              // same lookup key that SetCuePoint clears on the next line.
              if (m.GetVolumePointCount(true) > 0 || m.GetCuePoint(AO.ON.bbQ(12144)) != null)
              {
                myFlags |= SaveMetaDataType.SAVE_METADATA;
                m.SetCuePoint(AO.ON.bbQ(12144), null);
                m.ClearAllVolumePoints(true);
                modif = true;
              }
            }
            if (vol) { if (m.GetVolumePointCount(false) > 0) { myFlags |= SaveMetaDataType.SAVE_METADATA; m.ClearAllVolumePoints(false); modif = true; } }
            if (eve) { if (m.GetEventEntryCount() > 0) { myFlags |= SaveMetaDataType.SAVE_METADATA; m.ClearAllEventEntries(true); modif = true; } }
            if (loop) { if (m.LoopPointCount > 0) { myFlags |= SaveMetaDataType.SAVE_METADATA; m.ClearAllLoopPoints(); modif = true; } }
            if (hotc) { if (m.HotStartPositionCount > 0) { myFlags |= SaveMetaDataType.SAVE_METADATA; m.ClearAllHotStartPositions(); modif = true; } }
            // Every branch that sets modif also adds SAVE_METADATA, so a changed track always
            // reaches SaveTrackData.
            if (modif)
            {
              modifiedn.Add(n);
              if (myFlags != SaveMetaDataType.SAVE_NONE)
              {
                // With AutoSaveEventDataTAG on, the metadata is also serialized as UTF-8 into the
                // proppfrexx tag before the save.
                if(xP.Ga.Config.AutoSaveEventDataTAG) 
                  {
                  myFlags |= SaveMetaDataType.SAVE_METADATA;
                  m.TAGs.proppfrexx = m.SaveMetaDataToString(System.Text.Encoding.UTF8, true, false);
                  }
                PlayerHelper.SaveTrackData(m, myFlags);
              }

            }
            // Runs for every eligible audio file, whether or not anything was cleared.
            UpdatePlaylistTAGs(n);
          }
        }
        catch { }
        // Progress counts visited nodes, including skipped ones: i = 3 of ci = 12 gives (int)(100
        // * 0.25) = 25.
        worker.ReportProgress((int)(100f * ((float)i / (float)ci)), string.Format(AO.ON.bbQ(228708), i, ci));


      }
      // Only nodes that were actually changed are returned; RunWorkerCompleted reselects them
      // unless the run was cancelled.
      e.Result = modifiedn;
    }

    #endregion remove

    #region calculate
    // calculate tracks

    private void barCalculateAll_ItemClick(object a, ItemClickEventArgs b)
    {
      // _b_runWorkerBatchUpdate turns this item into a stop button while a batch run is active;
      // more than 20 nodes needs confirmation.
      if (_b_runWorkerBatchUpdate) { CancelAll(); return; } // stop
      if (qVO.Selection == null) return;
      DialogResult q = DialogResult.OK;
      if (qVO.Selection.Count > 20) q = XtraMessageBox.Show(this, AO.ON.bbQ(228760), AO.ON.bbQ(229054), MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
      if (q != DialogResult.OK) return;
      List<TreeListNode> ns = new List<TreeListNode>(qVO.Selection.Count);
      foreach (TreeListNode n in qVO.Selection) ns.Add(n);
      CalcAll(ns);
    }

    private void barCalculateBPM_ItemClick(object a, ItemClickEventArgs b)
    {
      // QV4 marks a running BPM job; a click then cancels it instead of starting a new one.
      if (QV4) { CancelBPM(); return; } // stop
      if (qVO.Selection == null) return;
      DialogResult q = DialogResult.OK;
      if (qVO.Selection.Count > 20) q = XtraMessageBox.Show(this, AO.ON.bbQ(229088), AO.ON.bbQ(229344), MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
      if (q != DialogResult.OK) return;
      List<TreeListNode> ns = new List<TreeListNode>(qVO.Selection.Count);
      foreach (TreeListNode n in qVO.Selection) ns.Add(n);
      CalcBPM(ns);
    }

    private void barCalculateReplayGain_ItemClick(object a, ItemClickEventArgs b)
    {
      // No confirmation here, at any selection size; the run goes straight to CalcReplayGain with
      // true.
      if (NVj) { CancelReplayGain(); return; } // stop
      if (qVO.Selection == null) return;
      List<TreeListNode> ns = new List<TreeListNode>(qVO.Selection.Count);
      foreach (TreeListNode n in qVO.Selection) ns.Add(n);
      CalcReplayGain(ns, true);
    }

    private void barCalculateAutoCuePoints_ItemClick(object a, ItemClickEventArgs b)
    {
      // vVk marks a running auto-cue-point job; above 20 nodes the user must confirm.
      if (vVk) { CancelAutoCuePoints(); return; } // stop
      if (qVO.Selection == null) return;
      DialogResult q = DialogResult.OK;
      if (qVO.Selection.Count > 20) q = XtraMessageBox.Show(this, AO.ON.bbQ(229378), AO.ON.bbQ(229644), MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
      if (q != DialogResult.OK) return;
      List<TreeListNode> ns = new List<TreeListNode>(qVO.Selection.Count);
      foreach (TreeListNode n in qVO.Selection) ns.Add(n);
      CalcAutoCuePoints(ns);
    }

    /// <summary>
    /// Shares zVL and the cancel path with the next handler; the two differ only in the bool passed
    /// to CalcClearCuePoints, true here and false there.
    /// </summary>
    private void barCalculateClearCuePoints_ItemClick(object a, ItemClickEventArgs b)
    {
      if (zVL) { CancelClearCuePoints(); return; } // stop
      if (qVO.Selection == null) return;
      List<TreeListNode> ns = new List<TreeListNode>(qVO.Selection.Count);
      foreach (TreeListNode n in qVO.Selection) ns.Add(n);
      CalcClearCuePoints(ns, true);
    }

    private void barCalculateClearCuePointsAndResolveCuePoints_ItemClick(object a, ItemClickEventArgs b)
    {
      if (zVL) { CancelClearCuePoints(); return; } // stop
      if (qVO.Selection == null) return;
      List<TreeListNode> ns = new List<TreeListNode>(qVO.Selection.Count);
      foreach (TreeListNode n in qVO.Selection) ns.Add(n);
      CalcClearCuePoints(ns, false);
    }

    #endregion calculate


    /// <summary>
    /// Cancels the menu when no node is focused. Each running flag picks the stop or start caption
    /// of its item. Items are then enabled by the type of the focused node's KVN cell: a folder, a
    /// playlist file or any other file.
    /// </summary>
    private void popupMenu_Popup(object a, System.ComponentModel.CancelEventArgs b)
    {
      if (qVO.FocusedNode == null) { b.Cancel = true; return; }
      if (_b_runWorkerBatchUpdate) Eh1.Caption = AO.ON.bbQ(229696); else Eh1.Caption = AO.ON.bbQ(229744);
      if (NVj) Phb.Caption = AO.ON.bbQ(229782); else Phb.Caption = AO.ON.bbQ(197642);
      if (vVk) Ohz.Caption = AO.ON.bbQ(229844); else Ohz.Caption = AO.ON.bbQ(197848);
      if (zVL) UpA.Caption = AO.ON.bbQ(229912); else UpA.Caption = AO.ON.bbQ(197930);
      if (QV4) Ah9.Caption = AO.ON.bbQ(229968); else Ah9.Caption = AO.ON.bbQ(197788);
      if (TagReader.Count > 0) EhL.Caption = AO.ON.bbQ(230016); else EhL.Caption = AO.ON.bbQ(196788);
      VhO.Checked = qVO.OptionsView.AutoWidth;

      // A cell holding neither DirectoryInfo nor FileInfo falls through both branches and keeps
      // the states set in popupMenu_BeforePopup.
      if (qVO.FocusedNode[KVN] is DirectoryInfo)
      {           
        jVb.Enabled = false;
        OhK.Enabled = false;
        pVz.Enabled = false;
        GhT.Enabled = true;
        UhA.Enabled = true;
        mhI.Enabled = true;
        jhm.Enabled = true;
        Sh2.Enabled = true;
        Rhx.Enabled = false;
        xpR.Enabled = false;
        Rpa.Enabled = false;
      }
      else
      if (qVO.FocusedNode[KVN] is FileInfo)
      {
        FileInfo fi = qVO.FocusedNode[KVN] as FileInfo;
        // The extension is lower-cased before the lookup, so ".M3U" and ".m3u" match the same key.
        if (MediaEntry._plsExts.ContainsKey(fi.Extension.ToLower()))
        {
          jVb.Enabled = false;
          pVz.Enabled = false;
          GhT.Enabled = false;
          UhA.Enabled = true;
          mhI.Enabled = true;
          jhm.Enabled = true;
          xpR.Enabled = false;
          Rpa.Enabled = false;
        }
        else
        {
          jVb.Enabled = true;
          pVz.Enabled = true;
          GhT.Enabled = true;
          UhA.Enabled = true;
          mhI.Enabled = true;
          jhm.Enabled = true;
          xpR.Enabled = true;
          Rpa.Enabled = true;
        }
        // These three states are the same for playlists and other files, so they are set after the
        // inner branch.
        OhK.Enabled = false;
        Rhx.Enabled = true;
        Sh2.Enabled = true;     
      }
      ReloadLibrariesAsMenu();
    }

    /// <summary>
    /// Clears the library links and sets the default enabled states before popupMenu_Popup refines
    /// them for the focused node.
    /// </summary>
    private void popupMenu_BeforePopup(object a, EventArgs b)
    {
      ClearLibraryMenu();
      jVb.Enabled = true;
      OhK.Enabled = true;
      pVz.Enabled = false;
      GhT.Enabled = true;
      UhA.Enabled = true;
      mhI.Enabled = true;
      jhm.Enabled = true;
      Sh2.Enabled = true;
      Rhx.Enabled = true;
    }

    /// <summary>
    /// The menu is cleared before each rebuild, so repeated calls do not pile up duplicate library
    /// entries.
    /// </summary>
    private void ReloadLibrariesAsMenu()
    {      
      ClearLibraryMenu();

      try
      { 
      foreach (MediaLibrary lib in xP.Ga.Libraries.Values)
        {
          // Only libraries that support auto-save or are folder libraries are listed.
          if (!lib.IsAutoSaveSupported && !lib.IsFolderLib) continue;
          BarButtonItem barButtonItem2 = new DevExpress.XtraBars.BarButtonItem(bVY, string.Format(AO.ON.bbQ(23696), lib.Name, lib.TrackCount));
          barButtonItem2.Description = lib.Filename;
          barButtonItem2.ImageIndex = 27;
          // The click handler reads the target library from this MediaLibraryLink tag.
          barButtonItem2.Tag = new MediaLibraryLink(lib);
          barButtonItem2.ItemClick += new ItemClickEventHandler(barButtonItemTrackLibraryLink_ItemClick);
          // The same item is linked into three menus, so ClearLibraryMenu unlinks it from all
          // three.
          yhS.AddItem(barButtonItem2);         
          GhT.AddItem(barButtonItem2);
          MpT.AddItem(barButtonItem2);
        }
      }
      catch { }
    }

    /// <summary>
    /// Walks yhS's links from last to first, up to three levels of submenus deep. It unhooks the
    /// library click handler and removes each item from its bar manager, then clears the links of
    /// all three menus.
    /// </summary>
    private void ClearLibraryMenu()
    {
      for (int i = yhS.ItemLinks.Count - 1; i >= 0; i--)
      {
        BarItemLink il = yhS.ItemLinks[i];
        BarButtonItem b1 = il.Item as BarButtonItem;
        if (b1 != null) b1.ItemClick -= new ItemClickEventHandler(barButtonItemTrackLibraryLink_ItemClick);
        BarSubItem b2 = il.Item as BarSubItem;
        if (b2 != null)
        {          
          for (int ii = b2.ItemLinks.Count - 1; ii >= 0; ii--)
          {
            BarItemLink ils = b2.ItemLinks[ii];
            BarButtonItem b3 = ils.Item as BarButtonItem;
            if (b3 != null) b3.ItemClick -= new ItemClickEventHandler(barButtonItemTrackLibraryLink_ItemClick);
            BarSubItem b4 = ils.Item as BarSubItem;
            if (b4 != null) 
            {
              for (int iii = b4.ItemLinks.Count - 1; iii >= 0; iii--)
              {
                BarItemLink ilss = b4.ItemLinks[iii];
                BarButtonItem b5 = il.Item as BarButtonItem;
                if (b5 != null) b5.ItemClick -= new ItemClickEventHandler(barButtonItemTrackLibraryLink_ItemClick);                         
                il.Manager.Items.Remove(ilss.Item);
              }              
              b4.ClearLinks();
            }
            il.Manager.Items.Remove(ils.Item);
          }
          b2.ClearLinks();
        }
        il.Manager.Items.Remove(il.Item);
      }      
      yhS.ClearLinks();
      GhT.ClearLinks();
      MpT.ClearLinks();
    }

    /// <summary>
    /// The library entries are rebuilt when the menu closes.
    /// </summary>
    private void popupMenu_CloseUp(object a, System.ComponentModel.CancelEventArgs b)
    {
      ReloadLibrariesAsMenu();
    }

    /// <summary>
    /// Hiding the menu removes the library items again.
    /// </summary>
    private void popupMenu_Hidden(object a, EventArgs b)
    {
      ClearLibraryMenu();
    }

    /// <summary>
    /// yVV is set to 0 here and to -1 by the insert handler; the same library popup serves both
    /// actions.
    /// </summary>
    private void barFilesPlaylistAdd_ItemClick(object a, ItemClickEventArgs b)
    {
      yVV = 0;
      // Show popup
      if (!Lh8.Opened && qVO.FocusedNode != null)
      {
        Point p = qVO.Location;
        // Places the popup a fifth of the tree's width in and one row below the focused row: with
        // a row height of 20, visible index 7 and top index 5, the offset is 20 * (2 + 1) = 60
        // pixels.
        p.Offset((int)((double)qVO.Width / 5), qVO.ViewInfo.RowHeight * ((qVO.GetVisibleIndexByNode(qVO.FocusedNode) - qVO.TopVisibleNodeIndex) + 1));
        yhS.MenuCaption = AO.ON.bbQ(230056);
        yhS.ShowPopup(qVO.PointToScreen(p));
      }
    }

    private void barFilesPlaylistInsert_ItemClick(object a, ItemClickEventArgs b)
    {       
      yVV = -1;
      // Show popup
      if (!Lh8.Opened && qVO.FocusedNode != null)
      {
        Point p = qVO.Location;
        p.Offset((int)((double)qVO.Width / 5), qVO.ViewInfo.RowHeight * ((qVO.GetVisibleIndexByNode(qVO.FocusedNode) - qVO.TopVisibleNodeIndex) + 1));
        yhS.MenuCaption = AO.ON.bbQ(230102);
       yhS.ShowPopup(qVO.PointToScreen(p));
      }
    }

    /// <summary>
    /// Clicking the caption sets yVV and the caption back to the add-mode values.
    /// </summary>
    private void popupMenu_CaptionClick(object sender, EventArgs e)
    {
      yVV = 0;
      yhS.MenuCaption = AO.ON.bbQ(230056);
    }

    /// <summary>
    /// Sets the insert-mode yVV and caption, the same values barFilesPlaylistInsert_ItemClick uses.
    /// </summary>
    private void popupMenu_CaptionLinkClick(object sender, EventArgs e)
    {
      yVV = -1;
      yhS.MenuCaption = AO.ON.bbQ(230102);
    }
  }
}
