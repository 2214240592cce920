/*
 * Lets the user edit tags in place in the explorer tree, and runs a background batch job that
 * reads tags and computes cue points, ReplayGain and BPM for selected files. A cell edit writes
 * the new value into the MediaEntry of each selected node and marks that node checked.
 * SaveCheckedNodesMetaData later walks the checked nodes, writes their data through
 * PlayerHelper.SaveTrackData and unchecks them. CalcAll gathers options from a dialog and starts
 * _backgroundWorker, whose DoWork runs CalcThreadMethod off the UI thread while the progress and
 * completion handlers update the main form. The _b_runWorkerBatchUpdate flag is set in DoWork and
 * cleared on completion, so WaitForBatchUpdate can block until a cancelled run has really ended.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using Un4seen.Bass;
using Un4seen.Bass.AddOn.Tags;
using Un4seen.BassAsio;
using Un4seen.BassWasapi;
using ProppFrexx.UI;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Reflection;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraTreeList.Menu;
using DevExpress.XtraRichEdit;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraPrinting;
using System.Linq.Expressions;
using System.Threading;
using DevExpress.XtraEditors;
using System.Text;

namespace ProppFrexx
{
    public partial class Explorer : XtraForm, INodeTagMediaEntry
    {
        #region RepositoryItem TAG Handler

        /// <summary>
        /// Runs before an editor value changes. Depending on the focused column, it either vetoes
        /// the edit through e.Cancel or refills the matching token editor's suggestion list, so the
        /// popup reflects the current lists each time editing starts.
        /// </summary>
        private void RepositoryItemAutomate_EditValueChanging(object sender, CancelEventArgs e)
        {
            // With no focused node there is no entry to write to, so every edit is refused.
            if (treeListExplorer.FocusedNode == null) { e.Cancel = true; return; }
            // The duration column can only be edited for audio files, and only when the result can
            // be persisted.
            if (treeListExplorer.FocusedColumn == columnDuration)
            {
                MediaEntry me_temp = treeListExplorer.FocusedNode.Tag as MediaEntry;
                if (me_temp != null && me_temp.IsAudioFile)
                {
                    // The edit is allowed when AutoSaveEventDataTAG is on, or when both
                    // UseMetaDataFile and AutoSaveMetaDataFile are on; every other combination
                    // cancels it.
                    if (!xP.Ga.Config.AutoSaveEventDataTAG && (!xP.Ga.Config.UseMetaDataFile || !xP.Ga.Config.AutoSaveMetaDataFile))
                        { e.Cancel = true; return; }
                }
                else { e.Cancel = true; return; }
            }
            else if (treeListExplorer.FocusedColumn == columnGenre)
            {
                // Tokens are cleared before refilling, so values removed from the source list
                // disappear and repeated edits never add duplicates. A null list leaves the editor
                // with no tokens.
                MLTPPP.Tokens.Clear();
                if (xP.Ga.IoO() != null)
                    foreach (string s in xP.Ga.IoO())
                        MLTPPP.Tokens.Add(new TokenEditToken() { Value = s, Description = s });
                // In auto-edit mode the editor populates tokens itself and shows remove buttons.
                // Otherwise tokens are populated manually and cannot be removed from the popup.
                if (xP.Ga.Config.ListGenreAutoEdit)
                {
                    MLTPPP.TokenPopulateMode = TokenEditTokenPopupateMode.Default;
                    MLTPPP.ShowRemoveTokenButtons = true;
                }
                else
                {
                    MLTPPP.TokenPopulateMode = TokenEditTokenPopupateMode.Manual;
                    MLTPPP.ShowRemoveTokenButtons = false;
                }
            }
            else if (treeListExplorer.FocusedColumn == columnGrouping)
            {
                // The grouping editor follows the same refill-then-configure pattern as the genre
                // editor, using its own list and auto-edit setting.
                MLTPPP_Grouping.Tokens.Clear();
                if (xP.Ga.joq() != null)
                    foreach (string s in xP.Ga.joq())
                        MLTPPP_Grouping.Tokens.Add(new TokenEditToken() { Value = s, Description = s });
                if (xP.Ga.Config.ListGroupingAutoEdit)
                {
                    MLTPPP_Grouping.TokenPopulateMode = TokenEditTokenPopupateMode.Default;
                    MLTPPP_Grouping.ShowRemoveTokenButtons = true;
                }
                else
                {
                    MLTPPP_Grouping.TokenPopulateMode = TokenEditTokenPopupateMode.Manual;
                    MLTPPP_Grouping.ShowRemoveTokenButtons = false;
                }
            }
            else if (treeListExplorer.FocusedColumn == columnMood)
            {
                // The mood editor follows the same pattern, driven by xP.Ga.tov() and
                // ListMoodAutoEdit.
                MLTPPP_Mood.Tokens.Clear();
                if (xP.Ga.tov() != null)
                    foreach (string s in xP.Ga.tov())
                        MLTPPP_Mood.Tokens.Add(new TokenEditToken() { Value = s, Description = s });
                if (xP.Ga.Config.ListMoodAutoEdit)
                {
                    MLTPPP_Mood.TokenPopulateMode = TokenEditTokenPopupateMode.Default;
                    MLTPPP_Mood.ShowRemoveTokenButtons = true;
                }
                else
                {
                    MLTPPP_Mood.TokenPopulateMode = TokenEditTokenPopupateMode.Manual;
                    MLTPPP_Mood.ShowRemoveTokenButtons = false;
                }
            }
            else if (treeListExplorer.FocusedColumn == columnTAGstyle)
            {
                // The style editor follows the same pattern, driven by xP.Ga.cow() and
                // ListStyleAutoEdit.
                MLTPPP_style.Tokens.Clear();
                if (xP.Ga.cow() != null)
                    foreach (string s in xP.Ga.cow())
                        MLTPPP_style.Tokens.Add(new TokenEditToken() { Value = s, Description = s });
                if (xP.Ga.Config.ListStyleAutoEdit)
                {
                    MLTPPP_style.TokenPopulateMode = TokenEditTokenPopupateMode.Default;
                    MLTPPP_style.ShowRemoveTokenButtons = true;
                }
                else
                {
                    MLTPPP_style.TokenPopulateMode = TokenEditTokenPopupateMode.Manual;
                    MLTPPP_style.ShowRemoveTokenButtons = false;
                }
            }
            else if (treeListExplorer.FocusedColumn == columnTAGenergy)
            {
                // The energy editor follows the same pattern, driven by xP.Ga.Job() and
                // ListEnergyAutoEdit.
                MLTPPP_energy.Tokens.Clear();
                if (xP.Ga.Job() != null)
                    foreach (string s in xP.Ga.Job())
                        MLTPPP_energy.Tokens.Add(new TokenEditToken() { Value = s, Description = s });
                if (xP.Ga.Config.ListEnergyAutoEdit)
                {
                    MLTPPP_energy.TokenPopulateMode = TokenEditTokenPopupateMode.Default;
                    MLTPPP_energy.ShowRemoveTokenButtons = true;
                }
                else
                {
                    MLTPPP_energy.TokenPopulateMode = TokenEditTokenPopupateMode.Manual;
                    MLTPPP_energy.ShowRemoveTokenButtons = false;
                }
            }
            else if (treeListExplorer.FocusedColumn == columnTAGgender)
            {
                // The gender editor follows the same pattern, driven by xP.Ga.pu7() and
                // ListGenderAutoEdit.
                MLTPPP_gender.Tokens.Clear();
                if (xP.Ga.pu7() != null)
                    foreach (string s in xP.Ga.pu7())
                        MLTPPP_gender.Tokens.Add(new TokenEditToken() { Value = s, Description = s });
                if (xP.Ga.Config.ListGenderAutoEdit)
                {
                    MLTPPP_gender.TokenPopulateMode = TokenEditTokenPopupateMode.Default;
                    MLTPPP_gender.ShowRemoveTokenButtons = true;
                }
                else
                {
                    MLTPPP_gender.TokenPopulateMode = TokenEditTokenPopupateMode.Manual;
                    MLTPPP_gender.ShowRemoveTokenButtons = false;
                }
            }
            else if (treeListExplorer.FocusedColumn == columnTAGcountry)
            {
                // The country editor follows the same pattern, driven by xP.Ga.PuI() and
                // ListCountryAutoEdit.
                MLTPPP_country.Tokens.Clear();
                if (xP.Ga.PuI() != null)
                    foreach (string s in xP.Ga.PuI())
                        MLTPPP_country.Tokens.Add(new TokenEditToken() { Value = s, Description = s });
                if (xP.Ga.Config.ListCountryAutoEdit)
                {
                    MLTPPP_country.TokenPopulateMode = TokenEditTokenPopupateMode.Default;
                    MLTPPP_country.ShowRemoveTokenButtons = true;
                }
                else
                {
                    MLTPPP_country.TokenPopulateMode = TokenEditTokenPopupateMode.Manual;
                    MLTPPP_country.ShowRemoveTokenButtons = false;
                }
            }
        }

        /// <summary>
        /// Copies a committed cell value into the MediaEntry behind the row and into the cell
        /// itself. Each changed node is marked checked so that SaveCheckedNodesMetaData will later
        /// persist it.
        /// </summary>
        private void treeListExplorer_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            // This flag records whether any audio entry actually changed; only then is the main
            // form's barButtonItem13 enabled at the end.
            bool b_enableSaveMetaDataButton = false;
            if (e.Node != null && e.Column != null)
            {
                // The title is applied only to the edited node and never to the whole selection,
                // because titles are specific to each track.
                if (e.Column == columnTitle)
                {
                    MediaEntry me_temp = e.Node.Tag as MediaEntry;
                    if (me_temp != null && me_temp.IsAudioFile)
                    {
                        // The chained assignment stores the same string in the entry and the cell,
                        // so the grid shows exactly what will be saved.
                        e.Node[e.Column] = me_temp.Title = e.Value as string;
                        e.Node.Checked = true;
                        b_enableSaveMetaDataButton = true;
                    }
                }
                else  // Batch Mode
                {
                    // Every other column is applied to all selected nodes. Wrapping the loop in
                    // Begin/EndUnboundLoad batches the cell writes into one tree update.
                    treeListExplorer.BeginUnboundLoad();
                    MediaEntry me_temp = null;
                    // Selected nodes that are not audio entries are skipped silently, so a mixed
                    // selection only changes its audio rows.
                    foreach (TreeListNode node in treeListExplorer.Selection)
                    {
                        me_temp = node.Tag as MediaEntry;
                        if (me_temp != null && me_temp.IsAudioFile)
                        {
                            if (e.Column == columnArtist)
                                node[e.Column] = me_temp.Artist = e.Value as string;
                            else if (e.Column == columnAlbum)
                                node[e.Column] = me_temp.Album = e.Value as string;
                            else if (e.Column == columnGenre)
                                node[e.Column] = me_temp.Genre = e.Value as string;
                            else if (e.Column == columnGrouping)
                                node[e.Column] = me_temp.Grouping = e.Value as string;
                            else if (e.Column == columnMood)
                                node[e.Column] = me_temp.Mood = e.Value as string;
                            else if (e.Column == columnRating)
                            {
                                try
                                {
                                    // The input is lowercased and matched by prefix against a
                                    // fixed set of keys, each mapped to one canonical rating
                                    // string; unmatched input falls back to a default value.
                                    string tmp = ((string)e.Value).ToLower();
                                    if (tmp.StartsWith(AO.ON.bbQ(11756))) tmp = AO.ON.bbQ(21604);
                                    else if (tmp.StartsWith(AO.ON.bbQ(232212))) tmp = AO.ON.bbQ(21596);
                                    else if (tmp.StartsWith(AO.ON.bbQ(11846))) tmp = AO.ON.bbQ(21588);
                                    else if (tmp.StartsWith(AO.ON.bbQ(11880))) tmp = AO.ON.bbQ(21580);
                                    else if (tmp.StartsWith(AO.ON.bbQ(11858))) tmp = AO.ON.bbQ(21572);
                                    else tmp = AO.ON.bbQ(21096);
                                    // Any exception in the block is swallowed. The rating then
                                    // keeps its old value, but the node is still marked checked
                                    // further down.
                                    node[e.Column] = me_temp.Rating = tmp;
                                }
                                catch
                                { }
                            }
                            else if (e.Column == columnYear)
                                node[e.Column] = me_temp.Year = e.Value as string;
                            else if (e.Column == columnISRC)
                                node[e.Column] = me_temp.ISRC = e.Value as string;
                            else if (e.Column == columnTrackStart)
                            {
                                string tmp = (string)e.Value;
                                // An empty or null indicator is stored as a space (char 32) in
                                // both cell and entry, so a cleared indicator remains a valid
                                // char.
                                if (string.IsNullOrEmpty(tmp)) node[e.Column] = me_temp.TrackStartIndicator = (char)32;
                                else
                                {
                                    // The cell keeps the whole typed string, while the entry keeps
                                    // only its first character. For example, "AB" shows as "AB"
                                    // but stores 'A'.
                                    node[e.Column] = tmp;
                                    me_temp.TrackStartIndicator = tmp[0];
                                }
                            }
                            else if (e.Column == columnTrackEnd)
                            {
                                string tmp = e.Value as string;
                                if (string.IsNullOrEmpty(tmp)) node[e.Column] = me_temp.TrackEndIndicator = (char)32;
                                else
                                {
                                    node[e.Column] = tmp;
                                    me_temp.TrackEndIndicator = tmp[0];
                                }
                            }
                            else if (e.Column == columnTempoStart)
                            {
                                try
                                {
                                    // Convert.ToByte accepts only 0 to 255. For example, 128 is
                                    // stored as 128, while 300 or non-numeric text throws and is
                                    // stored as 0.
                                    node[e.Column] = me_temp.TempoStart = Convert.ToByte(e.Value);
                                }
                                catch
                                {
                                    node[e.Column] = me_temp.TempoStart = 0;
                                }
                            }
                            else if (e.Column == columnTempoEnd)
                            {
                                try
                                {
                                    node[e.Column] = me_temp.TempoEnd = Convert.ToByte(e.Value);
                                }
                                catch
                                {
                                    node[e.Column] = me_temp.TempoEnd = 0;
                                }
                            }
                            else if (e.Column == columnTAGalbumartist && me_temp.TAGs != null)
                                node[e.Column] = me_temp.TAGs.albumartist = e.Value as string;
                            else if (e.Column == columnTAGcomposer && me_temp.TAGs != null)
                                node[e.Column] = me_temp.TAGs.composer = e.Value as string;
                            else if (e.Column == columnTAGconductor && me_temp.TAGs != null)
                                node[e.Column] = me_temp.TAGs.conductor = e.Value as string;
                            else if (e.Column == columnTAGlyricist && me_temp.TAGs != null)
                                node[e.Column] = me_temp.TAGs.lyricist = e.Value as string;
                            else if (e.Column == columnTAGremixer && me_temp.TAGs != null)
                                node[e.Column] = me_temp.TAGs.remixer = e.Value as string;
                            else if (e.Column == columnTAGproducer && me_temp.TAGs != null)
                                node[e.Column] = me_temp.TAGs.producer = e.Value as string;
                            else if (e.Column == columnTAGcopyright && me_temp.TAGs != null)
                                node[e.Column] = me_temp.TAGs.copyright = e.Value as string;
                            else if (e.Column == columnTAGpublisher && me_temp.TAGs != null)
                                node[e.Column] = me_temp.TAGs.publisher = e.Value as string;
                            else if (e.Column == columnTAGstyle && me_temp.TAGs != null)
                                node[e.Column] = me_temp.TAGs.style = e.Value as string;
                            else if (e.Column == columnTAGenergy && me_temp.TAGs != null)
                                node[e.Column] = me_temp.TAGs.energy = e.Value as string;
                            else if (e.Column == columnTAGgender && me_temp.TAGs != null)
                                node[e.Column] = me_temp.TAGs.gender = e.Value as string;
                            else if (e.Column == columnTAGcountry && me_temp.TAGs != null)
                                node[e.Column] = me_temp.TAGs.country = e.Value as string;
                            else if (e.Column == columnTAGencodedby && me_temp.TAGs != null)
                                node[e.Column] = me_temp.TAGs.encodedby = e.Value as string;
                            else if (e.Column == columnTAGtrack && me_temp.TAGs != null)
                                node[e.Column] = me_temp.TAGs.track = e.Value as string;
                            else if (e.Column == columnTAGdisc && me_temp.TAGs != null)
                                node[e.Column] = me_temp.TAGs.disc = e.Value as string;
                            else if (e.Column == columnDuration)
                            {
                                // The duration column carries the entry type: the edited value is
                                // stored as an int in the cell and cast to MediaEntryType on the
                                // entry.
                                node[e.Column] = (int)e.Value;
                                me_temp.EntryType = (MediaEntryType)e.Value;
                            }
                            else if (e.Column == columnTAGcomment && me_temp.TAGs != null)
                                node[e.Column] = me_temp.TAGs.comment = e.Value as string;
                            else if (e.Column == columnModeratorText)
                                node[e.Column] = me_temp.ModeratorText = e.Value as string;

                            // Marking the node checked is how an edit is queued for saving;
                            // SaveCheckedNodesMetaData picks up exactly the checked nodes.
                            node.Checked = true;
                            b_enableSaveMetaDataButton = true;
                        }
                    }
                    treeListExplorer.EndUnboundLoad();
                }
            }
            // The button is only ever enabled here, never disabled, so an edit that changes
            // nothing leaves its state as it was.
            if (b_enableSaveMetaDataButton) xP.Ga.MainForm.barButtonItem13.Enabled = true;
        }
        #endregion

        #region Save MetaData

        /// <summary>
        /// Writes tag data for every checked audio node and unchecks each one after its save
        /// attempt. It returns true when at least one checked node got through without an
        /// exception; non-audio nodes count too, because they are just unchecked. When the
        /// parameter is true, it also refreshes the enabled state of barButtonItem13 from the
        /// libraries.
        /// </summary>
        private bool SaveCheckedNodesMetaData(bool EnableSaveMetaDataDataURL)
        {
            bool bResult = false;
            NodesIteratorOperationHelper_GetCheckedNodes o = new NodesIteratorOperationHelper_GetCheckedNodes();
            // The iterator helper gathers checked nodes first, so unchecking inside the loop
            // cannot change which nodes are visited.
            treeListExplorer.NodesIterator.DoOperation(o);
            treeListExplorer.BeginUnboundLoad();
            MediaEntry me_temp = null;
            foreach (TreeListNode node in o.CheckedNodes)
            {
                try
                {
                    me_temp = node.Tag as MediaEntry;
                    if (me_temp != null && me_temp.IsAudioFile)
                    {
                        // Tags are always saved. Metadata is added when AutoSaveEventDataTAG is
                        // on, or when the entry already carries an embedded proppfrexx string.
                        SaveMetaDataType smdt = SaveMetaDataType.SAVE_TAGs;
                        if (xP.Ga.Config.AutoSaveEventDataTAG) 
                        {
                            smdt |= SaveMetaDataType.SAVE_METADATA;
                            // The entry's metadata is serialized as UTF-8 into TAGs.proppfrexx
                            // before the save, so the tag write includes the current values.
                            if (me_temp.TAGs != null) me_temp.TAGs.proppfrexx = me_temp.SaveMetaDataToString(Encoding.UTF8, true, false);
                        }
                        else if (me_temp.TAGs != null && !string.IsNullOrEmpty(me_temp.TAGs.proppfrexx)) // falls vorher im Tagbereich enthalten - einfach aktualisieren
                        {
                            smdt |= SaveMetaDataType.SAVE_METADATA;
                            // An existing embedded block is rewritten even with auto-save off, so
                            // stale data is not left in the file.
                            me_temp.TAGs.proppfrexx = me_temp.SaveMetaDataToString(Encoding.UTF8, true, false);
                        }
                        PlayerHelper.SaveTrackData(me_temp, (SaveMetaDataType)smdt);
                    }
                    // A node whose save throws skips this line and stays checked, so a later save
                    // run will try it again.
                    node.Checked = false;
                    bResult = true;
                }
                catch { }
            }
            treeListExplorer.EndUnboundLoad();
            // The non-short-circuit & still yields true only when both operands are true.
            if (bResult & EnableSaveMetaDataDataURL)
            {
                bool enableSaveMetaDataButton = false;
                try
                {
                    // The button stays enabled only while some library is both modified and
                    // supports auto-save; otherwise it is turned off.
                    foreach (MediaLibrary ml2 in xP.Ga.Libraries.Values)
                        if (ml2.IsModified && ml2.IsAutoSaveSupported)
                        {
                            enableSaveMetaDataButton = true;
                            break;
                        }
                }
                catch { }
                xP.Ga.MainForm.barButtonItem13.Enabled = enableSaveMetaDataButton;
            }
            return bResult;
        }
        #endregion

        #region Calc Threads
        /// <summary>
        /// Turns the typed rating into a selection index from 0 to 5. Numbers above 0 are bucketed
        /// in steps of 20, and any other text is matched against fixed keys.
        /// </summary>
        private void cmbRating_TextChanged(object sender, EventArgs e)
        {
            try
            {
                ComboBoxEdit cmb = (ComboBoxEdit)sender;
                int value = 0;
                string date = (cmb.EditValue as string);
                uint d = 0;
                // Each bucket includes its upper bound: 81 gives 5, 80 gives 4, 21 gives 2, 20
                // gives 1 and 0 gives 0. Negative or non-numeric input fails uint.TryParse and
                // goes to the text branch.
                if (uint.TryParse(date, out d))
                {
                    if (d > 80) value = 5;
                    else if (d > 60) value = 4;
                    else if (d > 40) value = 3;
                    else if (d > 20) value = 2;
                    else if (d > 0) value = 1;
                    else value = 0;
                }
                else
                {  
                    //Graphical Representation
                    string lower = date.ToLower();
                    // These are exact matches after lowercasing, unlike the prefix matching in
                    // treeListExplorer_CellValueChanged. Anything unmatched gives index 0.
                    if (lower == AO.ON.bbQ(11800) || lower == AO.ON.bbQ(11756))
                        value = 5;
                    else if (lower == AO.ON.bbQ(11834) || lower == AO.ON.bbQ(11778) || lower == AO.ON.bbQ(11814))
                        value = 4;
                    else if (lower == AO.ON.bbQ(11870) || lower == AO.ON.bbQ(11846))
                        value = 3;
                    else if (lower == AO.ON.bbQ(11898) || lower == AO.ON.bbQ(11880))
                        value = 2;
                    else if (lower == AO.ON.bbQ(11562) || lower == AO.ON.bbQ(11858))
                        value = 1;
                    else
                        //0 Stars
                        value = 0;
                }
                // Any exception here, such as a null edit value or an out-of-range index, is
                // swallowed and leaves the selection unchanged.
                cmb.SelectedIndex = value;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Blocks the UI thread until the worker's completion handler clears
        /// _b_runWorkerBatchUpdate. Application.DoEvents is required because that handler is
        /// delivered through the UI message loop; without it the loop would never end.
        /// </summary>
        private void WaitForBatchUpdate()
        {
            while (_b_runWorkerBatchUpdate)
            {
                System.Threading.Thread.Sleep(1);
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Starts a batch run over the given nodes with options chosen in CalcAllSelect. A null or
        /// empty selection does nothing.
        /// </summary>
        public void CalcAll(List<TreeListNode> selection)
        {
            if (selection != null && selection.Count > 0)
            {
                // A running batch is cancelled and awaited first, because RunWorkerAsync throws
                // while the worker is busy.
                if (_backgroundWorker.IsBusy)
                {
                    CancelAll();
                    WaitForBatchUpdate();
                }
                CalcAllArguments o = new CalcAllArguments();
                using (CalcAllSelect cas = new CalcAllSelect())
                {
                    if (cas.ShowDialog(this) == DialogResult.OK)
                    {
                        // o.Selection is set only on OK, so a cancelled dialog leaves it null and
                        // no worker is started.
                        o.Selection = selection;
                        o.ReadTAGs = cas.ReadTAGs;
                        o.CalcReplayGain = cas.CalcReplayGain;
                        o.CalcACPD = cas.CalcACPD;
                        o.CalcBPM = cas.CalcBPM;
                    }
                }
                
                if (o.Selection != null)
                {
                    // The busy state is set before the worker starts and cleared in
                    // bWorker_RunWorkerCompleted, whether the run finishes or is cancelled.
                    xP.Ga.MainForm.SetBusy(true);
                    _backgroundWorker.RunWorkerAsync(o);
                }
            }
        }

        public void CancelAll()
        {
            if (_backgroundWorker.IsBusy)
            {
                // This only requests cancellation. CalcThreadMethod sees it between nodes, so the
                // node currently being processed is finished first.
                _backgroundWorker.CancelAsync();
            }
        }

        private void bWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The flag is raised on the worker thread, at the moment the run actually starts.
            // WaitForBatchUpdate polls it until completion clears it.
            _b_runWorkerBatchUpdate = true;
            BackgroundWorker bw = sender as BackgroundWorker;
            CalcAllArguments tmp = (CalcAllArguments)e.Argument;
            CalcThreadMethod(tmp.Selection, bw, e, tmp.ReadTAGs, tmp.CalcACPD, tmp.CalcBPM, tmp.CalcReplayGain);
        }

        private void bWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // ProgressPercentage is scaled to 0 to 1 for the main form; for example, 75 becomes
            // 0.75.
            xP.Ga.MainForm.SetProgressBar(((float)e.ProgressPercentage / 100));
            xP.Ga.MainForm.SetStatusText(e.UserState as string);
        }

        private void bWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Clearing the flag here releases WaitForBatchUpdate. Passing -1 to SetProgressBar is
            // the value used when the run ends.
            _b_runWorkerBatchUpdate = false;
            xP.Ga.MainForm.SetBusy(false);
            xP.Ga.MainForm.SetProgressBar(-1);
            xP.Ga.MainForm.SetStatusText(string.Format(AO.ON.bbQ(232224), e.Cancelled ? AO.ON.bbQ(228636) : AO.ON.bbQ(228614)));
            treeListExplorer.Refresh();
            // e.Cancelled is tested first because reading e.Result after a cancelled run throws.
            // The button is enabled only when CalcThreadMethod reported that some BPM values still
            // wait to be saved.
            if (!e.Cancelled && (bool)e.Result) xP.Ga.MainForm.barButtonItem13.Enabled = true;
        }

        /// <summary>
        /// Runs on the worker thread. It processes nodes one by one, creating a MediaEntry when
        /// needed, opening a stream and applying the requested tag read, cue detection, ReplayGain
        /// and BPM before saving what changed. The result is true when any BPM value was left for
        /// the user to confirm.
        /// </summary>
        private void CalcThreadMethod(List<TreeListNode> selection, BackgroundWorker bw, DoWorkEventArgs e, bool readTAGs, bool calcACPD, bool calcBPM, bool calcRG)
        {
            MediaEntry me_temp = null;
            float bpms = -1f;
            int p = 0, p_max = selection.Count;
            bool b_needSaveMetaDataData = false;
            foreach (TreeListNode node in selection)
            {
                // Cancellation is checked before each node, so a stop takes effect between files,
                // never in the middle of one.
                if (bw.CancellationPending)
                {
                    e.Cancel = true;
                    break;
                }
                // p is counted before the work, so progress reflects nodes attempted even when a
                // node fails. For example, the third of four nodes reports 75.
                p++;
                try
                {
                    FileInfo FI = node[columnFilename] as FileInfo;
                    // A node without FileInfo continues straight to the next node, which also
                    // skips the progress report below.
                    if (FI == null) continue;
                    me_temp = null;
                    if (node.Tag == null)
                    {
                        // A new entry gets TimeSpan.Zero when ForceTAGReading is set and minus one
                        // second otherwise. It is attached to the node only if it is audio or an
                        // embedded playlist.
                        me_temp = new MediaEntry(FI.FullName, 
                            Path.GetFileNameWithoutExtension(FI.FullName), (xP.Ga.Config.ForceTAGReading ? TimeSpan.Zero : TimeSpan.FromSeconds(-1)));
                        if (me_temp.IsAudioFile || me_temp.IsEmbeddedPlaylist) node.Tag = me_temp;
                    }
                    else me_temp = node.Tag as MediaEntry;
                    if (me_temp != null)
                    {
                        if (me_temp.IsAudioFile || me_temp.IsEmbeddedPlaylist)
                        {
                            if (me_temp.IsAudioFile)
                            {
                                SaveMetaDataType smdt = SaveMetaDataType.SAVE_NONE;
                                GCHandle hGC = default(GCHandle);
                                int handle = 0;
                                // Without ReplayGain a plain source stream is opened. With
                                // ReplayGain the file may be loaded into memory up to the
                                // configured limit, and hGC receives the GCHandle that must be
                                // freed afterwards.
                                if (!calcRG) handle = PlayerHelper.CreateSourceStream(me_temp.Filename, true, 44100);
                                else handle = PlayerHelper.CreateSourceStreamTryMemory(me_temp.Filename, ref hGC, xP.Ga.Config.AUDIO_LoadToMemoryLimitPlayer);
                                // Tags are loaded for ReplayGain as well, because the ReplayGain
                                // save below needs TAGs to be present.
                                if (readTAGs || calcRG) me_temp.GetTagInfo(true, handle);
                                if (calcACPD)
                                {
                                    PlayerHelper.AutomaticCuePointDetection(me_temp, node, handle, false, calcRG);
                                    smdt |= SaveMetaDataType.SAVE_METADATA;
                                    // ReplayGain from cue detection is saved only when both gain
                                    // and peak differ from -1.
                                    if(calcRG && me_temp.ReplayGain != -1 && me_temp.ReplayGainPeak != -1) smdt |= SaveMetaDataType.SAVE_REPLAYGAIN;
                                }
                                else if(calcRG) // !calcACPD
                                {
                                    float rgp = 0;
                                    float rg = PlayerHelper.GetReplayGain(handle, ref rgp);
                                    // float.MinValue signals that no gain was measured. A peak is
                                    // accepted only strictly between 0 and 2, so 1.2 is kept while
                                    // 0 or 2.5 is ignored.
                                    if (rg != float.MinValue) me_temp.ReplayGain = rg;
                                    if (rgp > 0 && rgp < 2f) me_temp.ReplayGainPeak = rgp;
                                    if (rg != float.MinValue && me_temp.TAGs != null) smdt |= SaveMetaDataType.SAVE_REPLAYGAIN;
                                }
                                // -1 means BPM was not requested; any value of 0 or above is taken
                                // as a result.
                                bpms = calcBPM ? PlayerHelper.GetFileBPM(handle, false) : -1f;
                                if (bpms >= 0f)
                                {
                                    me_temp.BPM = bpms;
                                    if (xP.Ga.Config.PLAYER_AutoSaveBPM)
                                    {
                                        smdt |= SaveMetaDataType.SAVE_BPM;
                                    }
                                    else
                                    {
                                        // Invoke runs the prompt synchronously on the UI thread,
                                        // so the worker waits for the user's answer before moving
                                        // on.
                                        this.Invoke((MethodInvoker)(() => { AskSaveBPM(me_temp, node); }));
                                        b_needSaveMetaDataData = true;
                                    }
                                }
                                // The stream is freed before the GCHandle, so the memory behind a
                                // memory-loaded stream stays pinned while the stream still exists.
                                PlayerHelper.FreeStream(handle);
                                if (hGC.IsAllocated) hGC.Free();
                                // Nothing is written unless some save flag was set. Auto-save of
                                // event data then adds metadata and embeds the serialized string,
                                // as in SaveCheckedNodesMetaData.
                                if (smdt != SaveMetaDataType.SAVE_NONE)
                                {
                                    if (xP.Ga.Config.AutoSaveEventDataTAG)
                                    {
                                        smdt |= SaveMetaDataType.SAVE_METADATA;
                                        if (me_temp.TAGs != null) me_temp.TAGs.proppfrexx = me_temp.SaveMetaDataToString(Encoding.UTF8, true, false);
                                    }
                                    PlayerHelper.SaveTrackData(me_temp, (SaveMetaDataType)smdt);
                                }
                            }
                            else if (me_temp.IsEmbeddedPlaylist && readTAGs) // is Playlist
                            {
                                TimeSpan time = TimeSpan.Zero;
                                int count = 0;
                                string title = string.Empty;
                                // Playlist info replaces the entry's tags: a fresh TAG_INFO, the
                                // total duration and the title. The item count is formatted into
                                // Artist, and Album is set to a fixed text.
                                if (PlayerHelper.GetPlaylistInfo(me_temp.Filename, ref time, ref count, ref title))
                                {
                                    me_temp.TAGs = new TAG_INFO(me_temp.Filename, false);
                                    me_temp.Duration = time;
                                    me_temp.Title = title;
                                    me_temp.Artist = string.Format(AO.ON.bbQ(100424), count);
                                    me_temp.Album = AO.ON.bbQ(100448);
                                }
                            }
                            // This runs for audio files and embedded playlists alike, after their
                            // data has been updated.
                            UpdatePlaylistTAGs(node);
                        }
                    }
                }
                catch { }
                // Exceptions from a node are swallowed above, so a failing file still reports
                // progress and the batch continues.
                bw.ReportProgress((int)((float)p / (float)p_max * 100), string.Format(AO.ON.bbQ(232268), p, p_max));
            }
            // The value is read only in bWorker_RunWorkerCompleted, and only when the run was not
            // cancelled.
            e.Result = b_needSaveMetaDataData;
        }

        /// <summary>
        /// Carries the dialog choices from CalcAll to bWorker_DoWork through RunWorkerAsync. A null
        /// Selection means no run was requested.
        /// </summary>
        private class CalcAllArguments
        {
            public List<TreeListNode> Selection;
            public bool ReadTAGs;
            public bool CalcReplayGain;
            public bool CalcACPD;
            public bool CalcBPM;
        }
        #endregion
    }
}
