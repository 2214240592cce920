/*
 * Runs four batch jobs over selected tree-list nodes on background workers: BPM detection,
 * loudness (replay gain) analysis, automatic cue-point detection and clearing of cue points. It
 * also copies edited token lists into shared tag keyword arrays and handles disposal. Each job
 * follows one path: a public Calc method cancels and waits out any running pass of the same
 * worker, marks the main form busy and starts the worker. The DoWork handler raises a busy flag
 * and loops over the nodes, turning each file node into a MediaEntry cached in node.Tag, while
 * progress handlers update the main form's bar and status text. The completed handler clears the
 * flag, resets the bar and refreshes qVO. The BPM, auto-cue and clear jobs return true when some
 * value was kept only in memory, which enables barButtonItem13.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.InteropServices;
using DevExpress.XtraTreeList.Nodes;
using Un4seen.Bass.AddOn.Tags;

namespace ProppFrexx
{
    public partial class Explorer : DevExpress.XtraEditors.XtraForm, INodeTagMediaEntry
    {
        /// <summary>
        /// Blocks the caller until QV4 is cleared by the BPM worker's completed handler.
        /// BackgroundWorker raises that handler through the starting thread's message loop, so
        /// Application.DoEvents must pump messages here, or a UI-thread caller would spin forever.
        /// </summary>
        private void WaitWhileCalcBPM()
        {
            while (QV4)
            {
                System.Threading.Thread.Sleep(1);
                Application.DoEvents();
            }
        }

        #region Automatisches Ermitteln der BPM

        /// <summary>
        /// Starts BPM detection for the given nodes; a null or empty selection does nothing.
        /// RunWorkerAsync throws while the worker is busy, so a running pass is cancelled and
        /// awaited first, and a new request replaces the old one.
        /// </summary>
        public void CalcBPM(List<TreeListNode> selection)
        {
            if ((selection == null) || (selection.Count == 0)) return;
            if (lhw.IsBusy)
            {
                CancelBPM();
                WaitWhileCalcBPM();
            }
            // Cleared again in worker_RunWorkerCompleted_BPMCalc, which also runs after a cancel
            // or an error.
            xP.Ga.MainForm.SetBusy(true);
            lhw.RunWorkerAsync(selection);
        }

        /// <summary>
        /// Only requests cancellation; CalcTrackBPM checks CancellationPending before each node, so
        /// the file being analysed is finished first.
        /// </summary>
        public void CancelBPM()
        {
            if (lhw.IsBusy)
            {
                lhw.CancelAsync();
            }
        }

        private void worker_DoWork_BPMCalc(object sender, DoWorkEventArgs e)
        {
            // Set on the worker thread and cleared in the completed handler; WaitWhileCalcBPM
            // polls it.
            QV4 = true;
            var worker = sender as BackgroundWorker;
            CalcTrackBPM((List<TreeListNode>)e.Argument, worker, e);// do my work
        }

        private void worker_ProgressChanged_BPMCalc(object sender, ProgressChangedEventArgs e)
        {
            // ProgressPercentage runs 0 to 100 and is scaled to a fraction, e.g. 50 becomes 0.5f.
            xP.Ga.MainForm.SetProgressBar((float)((int)e.ProgressPercentage / 100f));
            // UserState is the formatted count text built by CalcTrackBPM.
            xP.Ga.MainForm.SetStatusText(e.UserState as string);
        }


        private void worker_RunWorkerCompleted_BPMCalc(object sender, RunWorkerCompletedEventArgs e)
        {
            // e.Result == false -> Es wird gespeichert
            QV4 = false;
            xP.Ga.MainForm.SetBusy(false);
            xP.Ga.MainForm.SetProgressBar(-1f);
            // Chooses one of two texts by whether the pass was cancelled and formats it into the
            // status line.
            xP.Ga.MainForm.SetStatusText(String.Format(UniDic.bbQ(232326), e.Cancelled ? UniDic.bbQ(228636) : UniDic.bbQ(228614)));
            qVO.Refresh();
            // The checks must run in this order: reading e.Result throws when the work raised an
            // exception or was cancelled. Only a finished pass that left values unsaved enables
            // barButtonItem13.
            if ((e.Error == null) && !e.Cancelled && (bool)e.Result)
                xP.Ga.MainForm.barButtonItem13.Enabled = true;
        }

        /// <summary>
        /// Walks the nodes in order, reads each audio file's BPM through PlayerHelper.GetFileBPM
        /// and writes it either into the file or only into the entry and its grid cell. e.Result is
        /// true when at least one BPM was kept only in memory.
        /// </summary>
        private void CalcTrackBPM(List<TreeListNode> allMedia, BackgroundWorker bw, DoWorkEventArgs e)
        {
            MediaEntry me = null;
            float bpm = -1;
            int mcProg = 0;
            // Never zero here, since CalcBPM returns on an empty selection, so the percentage
            // division below is defined.
            int mcProgCount = allMedia.Count;
            bool need_save_playlist = false;
            foreach (TreeListNode node in allMedia)
            {
                // Checked before each node, so cancellation takes effect between files.
                if (bw.CancellationPending)
                {
                    e.Cancel = true;
                    break;
                }
                // Counted before the file check, so a node without a FileInfo still advances the
                // count; its continue skips ReportProgress, and the bar jumps at the next reported
                // node.
                mcProg++;
                try
                {
                    var fi = node[KVN] as FileInfo;
                    if (fi == null) continue;
                    me = null;
                    // A node without a Tag gets a new MediaEntry built from the file path and
                    // name. The third argument is TimeSpan.Zero when ForceTAGReading is on and
                    // minus one second otherwise. The entry is cached on the node only for audio
                    // files and embedded playlists, so other files are rebuilt on every pass.
                    if (node.Tag == null)
                    {
                        me = new MediaEntry(fi.FullName, Path.GetFileNameWithoutExtension(fi.FullName), xP.Ga.Config.ForceTAGReading ? TimeSpan.Zero : TimeSpan.FromSeconds(-1));
                        if (me.IsAudioFile || me.IsEmbeddedPlaylist)
                            node.Tag = me;
                    }
                    else
                    {
                        // A Tag that is not a MediaEntry gives null, and the node is skipped.
                        me = node.Tag as MediaEntry;
                    }
                    // Embedded playlists are cached above, but only audio files are analysed.
                    if ((me != null) && me.IsAudioFile)
                    {
                        bpm = PlayerHelper.GetFileBPM(me.Filename);
                        // A negative result counts as no BPM found and leaves the entry unchanged.
                        if (bpm >= 0f)
                        {
                            me.BPM = bpm;
                            // With auto-save on, the BPM goes to the file and the grid cell is not
                            // set here; the view is redrawn by qVO.Refresh when the pass
                            // completes.
                            if (xP.Ga.Config.PLAYER_AutoSaveBPM)
                            {
                                SaveMetaDataType smdt = SaveMetaDataType.SAVE_BPM;
                                // When event data is also saved to tags, the entry's metadata is
                                // serialised as UTF-8 into the proppfrexx field and SAVE_METADATA
                                // is added to the flags. With TAGs null only the flag is added.
                                if (xP.Ga.Config.AutoSaveEventDataTAG)
                                {
                                    smdt |= SaveMetaDataType.SAVE_METADATA;
                                    if (me.TAGs != null) me.TAGs.proppfrexx = me.SaveMetaDataToString(Encoding.UTF8, true, false);
                                }
                                PlayerHelper.SaveTrackData(me, smdt);
                            }
                            else
                            {
                                // The grid cell belongs to the UI thread, so it is set through
                                // Invoke, which blocks the worker until the cell is written.
                                Invoke((MethodInvoker)delegate { node[clBPM] = me.BPM; });
                                // Records that a BPM exists only in memory; it becomes e.Result.
                                need_save_playlist = true;
                            }
                        }
                    }
                }
                catch { }
                // Also reached after an exception, which the empty catch drops before moving on.
                // Example: the third of four nodes reports (int)(100 * 3 / 4) = 75, with the count
                // and total formatted into the status text.
                bw.ReportProgress((int)((float)100 * ((float)mcProg / (float)mcProgCount)), String.Format(UniDic.bbQ(232370), mcProg, mcProgCount));
            }
            // Assigned even after a cancel break, but the completed handler reads it only for a
            // pass that was neither cancelled nor failed.
            e.Result = need_save_playlist;
        }
        #endregion


        /// <summary>
        /// Same message-pumping wait as WaitWhileCalcBPM, on NVj, which the replay-gain completed
        /// handler clears.
        /// </summary>
        private void WaitWhileCalcReplayGain()
        {
            while (NVj)
            {
                System.Threading.Thread.Sleep(1);
                Application.DoEvents();
            }
        }

        #region Automatisches Ermitteln der Loudness

        /// <summary>
        /// Starts loudness analysis with the same cancel-and-wait as CalcBPM. calcReplayGain
        /// chooses whether results become ReplayGain and ReplayGainPeak and are saved, or only set
        /// the entry's Gain.
        /// </summary>
        public void CalcReplayGain(List<TreeListNode> selection, bool calcReplayGain)
        {
            if ((selection == null) || (selection.Count == 0)) return;
            if (hhZ.IsBusy)
            {
                CancelReplayGain();
                WaitWhileCalcReplayGain();
            }
            xP.Ga.MainForm.SetBusy(true);
            // Kept in PVQ before the start, since the worker argument carries only the selection
            // and DoWork reads the flag from here.
            this.PVQ = calcReplayGain;
            hhZ.RunWorkerAsync(selection);
        }

        public void CancelReplayGain()
        {
            if (hhZ.IsBusy)
            {
                hhZ.CancelAsync();
            }
        }

        private void worker_DoWork_CalcReplayGain(object sender, DoWorkEventArgs e)
        {
            NVj = true;
            var worker = sender as BackgroundWorker;

            CalcTrackReplayGain((List<TreeListNode>)e.Argument, worker, e, PVQ);// do my work
        }

        private void worker_ProgressChanged_CalcReplayGain(object sender, ProgressChangedEventArgs e)
        {
            xP.Ga.MainForm.SetProgressBar((float)((int)e.ProgressPercentage / 100f));
            // UserState is the node itself here, not a text, and nothing is shown if its Tag is
            // not a MediaEntry. A ReplayGain of -1 shows as NaN; other values go through LevelToDB
            // against a maximum of 1, e.g. 0.5 gives about -6.02 dB.
            MediaEntry me = ((TreeListNode)e.UserState).Tag as MediaEntry;
            if (me != null)
                xP.Ga.MainForm.SetStatusText(string.Format(UniDic.bbQ(232428), me.Trackname, me.ReplayGain == -1 ? float.NaN : (float)Un4seen.Bass.Utils.LevelToDB(me.ReplayGain, 1d)));
        }

        /// <summary>
        /// Reads no result: the replay-gain pass never sets e.Result, so barButtonItem13 is not
        /// enabled by it.
        /// </summary>
        private void worker_RunWorkerCompleted_CalcReplayGain(object sender, RunWorkerCompletedEventArgs e)
        {
            NVj = false;
            xP.Ga.MainForm.SetBusy(false);
            xP.Ga.MainForm.SetProgressBar(-1f);
            xP.Ga.MainForm.SetStatusText(String.Format(UniDic.bbQ(232494), e.Cancelled ? UniDic.bbQ(228636) : UniDic.bbQ(228614)));
            qVO.Refresh();
        }

        /// <summary>
        /// For each audio node whose tags lack usable replay-gain values, opens a source stream,
        /// measures gain and peak with PlayerHelper.GetReplayGain, frees the stream and stores the
        /// values as chosen by calcReplayGain.
        /// </summary>
        private void CalcTrackReplayGain(List<TreeListNode> allMedia, BackgroundWorker bw, DoWorkEventArgs e, bool calcReplayGain)
        {
            MediaEntry me = null;
            int mcProg = 0;
            int mcProgCount = allMedia.Count;
            foreach (TreeListNode node in allMedia)
            {
                // return leaves e.Result unset; the completed handler never reads it.
                if (bw.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
                mcProg++;
                try
                {
                    var fi = node[KVN] as FileInfo;
                    if (fi == null) continue;
                    me = null;
                    if (node.Tag == null)
                    {
                        me = new MediaEntry(fi.FullName, Path.GetFileNameWithoutExtension(fi.FullName), xP.Ga.Config.ForceTAGReading ? TimeSpan.Zero : TimeSpan.FromSeconds(-1));
                        if (me.IsAudioFile || me.IsEmbeddedPlaylist)
                            node.Tag = me;
                    }
                    else
                    {
                        me = node.Tag as MediaEntry;
                    }
                    if ((me != null) && me.IsAudioFile)
                    {
                        // The file is opened only when tags are missing, the stored track gain is
                        // below -60 or the stored peak is negative. Entries with stored values in
                        // range are skipped without analysis.
                        if ((me.TAGs == null) || (me.TAGs.replaygain_track_gain < -60f) || (me.TAGs.replaygain_track_peak < 0))
                        {
                            // A default GCHandle is unallocated; CreateSourceStreamTryMemory
                            // receives it by ref, and the IsAllocated check below frees it only
                            // when that call allocated it, since Free on an unallocated handle
                            // throws.
                            GCHandle myStreamMemHandle = new GCHandle(); // for stream in memory mode
                            int handle = PlayerHelper.CreateSourceStreamTryMemory(me.Filename, ref myStreamMemHandle, xP.Ga.Config.AUDIO_LoadToMemoryLimitPlayer);
                            // A zero handle means no stream was created: nothing is measured, but
                            // the memory handle check still runs.
                            if (handle != 0)
                            {
                                // Tags are read from the open stream only when missing, and the
                                // node's playlist tags are updated from them.
                                if (me.TAGs == null)
                                {
                                    me.GetTagInfo(true, handle);
                                    UpdatePlaylistTAGs(node);
                                }

                                float peak = 0f, gain;
                                // peak is filled through ref; a gain of float.MinValue means
                                // nothing was measured.
                                gain = PlayerHelper.GetReplayGain(handle, ref peak);

                                // The stream is freed before any value is stored and before the
                                // memory handle is released.
                                PlayerHelper.FreeStream(handle);

                                // With calcReplayGain false, only Gain is set and nothing is
                                // written to the file.
                                if (calcReplayGain)
                                {
                                    if (gain != float.MinValue)
                                        me.ReplayGain = gain;
                                    // Only peaks strictly between 0 and 2 are kept: 1.2 is stored,
                                    // while 0 or 2.5 leave the old peak.
                                    if ((peak > 0f) && (peak < 2f))
                                        me.ReplayGainPeak = peak;
                                    // Saving needs tags to write into; without TAGs the measured
                                    // values stay only in the entry.
                                    if ((gain != float.MinValue) && (me.TAGs != null))
                                    {
                                        SaveMetaDataType smdt = SaveMetaDataType.SAVE_REPLAYGAIN;
                                        if (xP.Ga.Config.AutoSaveEventDataTAG)
                                        {
                                            smdt |= SaveMetaDataType.SAVE_METADATA;
                                            me.TAGs.proppfrexx = me.SaveMetaDataToString(Encoding.UTF8, true, false);
                                        }
                                        PlayerHelper.SaveTrackData(me, smdt);
                                    }
                                }
                                else if (gain != float.MinValue)
                                    me.Gain = gain;
                            }
                            // Runs whether or not a stream handle was returned.
                            if (myStreamMemHandle.IsAllocated) myStreamMemHandle.Free();
                        }
                    }
                }
                catch { }
                // UserState is the node, which the progress handler reads for its status text.
                bw.ReportProgress((int)((float)100 * ((float)mcProg / (float)mcProgCount)), node);
                // Yields the rest of the time slice to other ready threads between files.
                System.Threading.Thread.Sleep(0);
            }
        }
        #endregion


        /// <summary>
        /// Same wait pattern, on vVk, cleared by the auto-cue completed handler.
        /// </summary>
        private void WaitWhileCalcAutoCuePoints()
        {
            while (vVk)
            {
                System.Threading.Thread.Sleep(1);
                Application.DoEvents();
            }
        }

        #region Automatisches Ermitteln der AutoCuePoints

        /// <summary>
        /// Starts automatic cue-point detection with the same cancel-and-wait as CalcBPM.
        /// </summary>
        public void CalcAutoCuePoints(List<TreeListNode> selection)
        {
            if ((selection == null) || (selection.Count == 0)) return;
            if (yhv.IsBusy)
            {
                CancelAutoCuePoints();
                WaitWhileCalcAutoCuePoints();
            }
            xP.Ga.MainForm.SetBusy(true);
            yhv.RunWorkerAsync(selection);
        }

        public void CancelAutoCuePoints()
        {
            if (yhv.IsBusy)
            {
                yhv.CancelAsync();
            }
        }

        private void worker_DoWork_CalcAutoCuePoints(object sender, DoWorkEventArgs e)
        {
            vVk = true;
            var worker = sender as BackgroundWorker;
            CalcTrackGetAutomaticCuePoints((List<TreeListNode>)e.Argument, worker, e);// do my work
        }

        private void worker_ProgressChanged_GetAutomaticCuePoints(object sender, ProgressChangedEventArgs e)
        {
            xP.Ga.MainForm.SetProgressBar((float)((int)e.ProgressPercentage / 100f));
            xP.Ga.MainForm.SetStatusText(e.UserState as string);
        }


        private void worker_RunWorkerCompleted_GetAutomaticCuePoints(object sender, RunWorkerCompletedEventArgs e)
        {
            vVk = false;
            xP.Ga.MainForm.SetBusy(false);
            xP.Ga.MainForm.SetProgressBar(-1f);
            xP.Ga.MainForm.SetStatusText(String.Format(UniDic.bbQ(232552), e.Cancelled ? UniDic.bbQ(228636) : UniDic.bbQ(228614)));
            qVO.Refresh();
            if ((e.Error == null) && !e.Cancelled && (bool)e.Result)
                xP.Ga.MainForm.barButtonItem13.Enabled = true;
        }

        /// <summary>
        /// Runs PlayerHelper.AutomaticCuePointDetection on each audio node with the fixed arguments
        /// 0, false, false. It then saves the entry's metadata when configured, or otherwise shows
        /// the length in the grid and marks the result as unsaved.
        /// </summary>
        private void CalcTrackGetAutomaticCuePoints(List<TreeListNode> allMedia, BackgroundWorker bw, DoWorkEventArgs e)
        {
            int mcProg = 0;
            int mcProgCount = allMedia.Count;
            MediaEntry me = null;
            bool need_save_playlist = false;
            foreach (TreeListNode node in allMedia)
            {
                if (bw.CancellationPending)
                {
                    e.Cancel = true;
                    break;
                }
                mcProg++;
                try
                {
                    var fi = node[KVN] as FileInfo;
                    if (fi == null) continue;
                    me = null;
                    if (node.Tag == null)
                    {
                        me = new MediaEntry(fi.FullName, Path.GetFileNameWithoutExtension(fi.FullName), xP.Ga.Config.ForceTAGReading ? TimeSpan.Zero : TimeSpan.FromSeconds(-1));
                        if (me.IsAudioFile || me.IsEmbeddedPlaylist)
                            node.Tag = me;
                    }
                    else
                    {
                        me = node.Tag as MediaEntry;
                    }
                    if ((me != null) && me.IsAudioFile)
                    {
                        PlayerHelper.AutomaticCuePointDetection(me, node, 0, false, false);
                        // Saving happens when a metadata file is used with auto-save, or when
                        // event data is auto-saved to tags; in the tag case the metadata string is
                        // first stored in the proppfrexx field.
                        if ((xP.Ga.Config.UseMetaDataFile && xP.Ga.Config.AutoSaveMetaDataFile) || xP.Ga.Config.AutoSaveEventDataTAG)
                        {
                            if (xP.Ga.Config.AutoSaveEventDataTAG)
                            {
                                if (me.TAGs != null) me.TAGs.proppfrexx = me.SaveMetaDataToString(Encoding.UTF8, true, false);
                            }
                            PlayerHelper.SaveTrackData(me, SaveMetaDataType.SAVE_METADATA);
                        }
                        else
                        {
                            Invoke((MethodInvoker)delegate
                            {
                                // The length is truncated to whole seconds: 185.7 shows as
                                // 00:03:05.
                                node[clLenght] = new TimeSpan(0, 0, (int)me.Length);
                            });
                            // Becomes e.Result, which enables barButtonItem13 after an uncancelled
                            // pass.
                            need_save_playlist = true;
                        }
                    }
                }
                catch { }
                bw.ReportProgress((int)((float)100 * ((float)mcProg / (float)mcProgCount)), String.Format(UniDic.bbQ(232598), mcProg, mcProgCount));
                System.Threading.Thread.Sleep(0);
            }
            e.Result = need_save_playlist;
        }
        #endregion


        /// <summary>
        /// Same wait pattern, on zVL, cleared by the clear-cue completed handler.
        /// </summary>
        private void WaitWhileClearCuePoints()
        {
            while (zVL)
            {
                System.Threading.Thread.Sleep(1);
                Application.DoEvents();
            }
        }

        #region Clear CuePoints

        /// <summary>
        /// Starts clearing cue points; clearAll is stored in TVe before the start, and when true it
        /// also resets Ramp, Ramp2 and Outro.
        /// </summary>
        public void CalcClearCuePoints(List<TreeListNode> selection, bool clearAll)
        {
            if ((selection == null) || (selection.Count == 0)) return;
            if (IhM.IsBusy)
            {
                CancelClearCuePoints();
                WaitWhileClearCuePoints();
            }
            xP.Ga.MainForm.SetBusy(true);
            TVe = clearAll;
            IhM.RunWorkerAsync(selection);
        }

        public void CancelClearCuePoints()
        {
            if (IhM.IsBusy)
            {
                IhM.CancelAsync();
            }
        }

        private void worker_DoWork_ClearCuePoints(object sender, DoWorkEventArgs e)
        {
            zVL = true;
            var worker = sender as BackgroundWorker;

            ClearTracksCuePoints((List<TreeListNode>)e.Argument, worker, e);// do my work
        }

        private void worker_ProgressChanged_ClearCuePoints(object sender, ProgressChangedEventArgs e)
        {
            // Only the bar moves here; neither this handler nor the completed handler writes
            // status text.
            xP.Ga.MainForm.SetProgressBar((float)((int)e.ProgressPercentage / 100f));
        }


        private void worker_RunWorkerCompleted_ClearCuePoints(object sender, RunWorkerCompletedEventArgs e)
        {
            zVL = false;
            xP.Ga.MainForm.SetBusy(false);
            xP.Ga.MainForm.SetProgressBar(-1f);
            qVO.Refresh();
            if ((e.Error == null) && !e.Cancelled && (bool)e.Result)
                xP.Ga.MainForm.barButtonItem13.Enabled = true;
        }

        /// <summary>
        /// Resets the cue values of each audio entry, then saves or marks it unsaved with the same
        /// rule as the auto-cue pass.
        /// </summary>
        private void ClearTracksCuePoints(List<TreeListNode> allMedia, BackgroundWorker bw, DoWorkEventArgs e)
        {
            MediaEntry me = null;
            int mcProg = 0;
            int mcProgCount = allMedia.Count;
            bool need_save_playlist = false;
            foreach (TreeListNode node in allMedia)
            {
                if (bw.CancellationPending)
                {
                    e.Cancel = true;
                    break;
                }
                mcProg++;
                try
                {
                    var fi = node[KVN] as FileInfo;
                    if (fi == null) continue;
                    me = null;
                    if (node.Tag == null)
                    {
                        me = new MediaEntry(fi.FullName, Path.GetFileNameWithoutExtension(fi.FullName), xP.Ga.Config.ForceTAGReading ? TimeSpan.Zero : TimeSpan.FromSeconds(-1));
                        if (me.IsAudioFile || me.IsEmbeddedPlaylist)
                            node.Tag = me;
                    }
                    else
                    {
                        me = node.Tag as MediaEntry;
                    }
                    if ((me != null) && me.IsAudioFile)
                    {
                        // CueIn and FullLevel get -1, while Next, FadeOut and CueOut get
                        // double.MaxValue.
                        me.CueIn = -1;
                        me.FullLevel = -1;
                        me.Next = double.MaxValue;
                        me.FadeOut = double.MaxValue;
                        me.CueOut = double.MaxValue;
                        if (TVe)
                        {
                            me.Ramp = -1;
                            me.Ramp2 = -1;
                            me.Outro = double.MaxValue;
                        }
                        if ((xP.Ga.Config.UseMetaDataFile && xP.Ga.Config.AutoSaveMetaDataFile) || xP.Ga.Config.AutoSaveEventDataTAG)
                        {
                            if (xP.Ga.Config.AutoSaveEventDataTAG)
                            {
                                if (me.TAGs != null) me.TAGs.proppfrexx = me.SaveMetaDataToString(Encoding.UTF8, true, false);
                            }
                            PlayerHelper.SaveTrackData(me, SaveMetaDataType.SAVE_METADATA);
                        }
                        else
                        {
                            Invoke((MethodInvoker)delegate
                            {
                                // The length column is rewritten even though only cue values
                                // changed.
                                node[clLenght] = new TimeSpan(0, 0, (int)me.Length);
                            });
                            need_save_playlist = true;
                        }
                    }
                }
                catch { }
                // UserState is the node, but this job's progress handler ignores it.
                bw.ReportProgress((int)((float)100 * ((float)mcProg / (float)mcProgCount)), node);
                System.Threading.Thread.Sleep(0);
            }
            e.Result = need_save_playlist;
        }
        #endregion

        #region Save Lists

        /// <summary>
        /// For each list whose AutoEdit option is on, copies the current Tokens of its editor into
        /// the matching TAGsAutoEditKeys array, in token order, then calls the matching
        /// ValidCatalogToggleNew method. Token values that are not strings become null entries.
        /// Lists with the option off keep their previous arrays.
        /// </summary>
        private void UpdateLists()
        {
            if (xP.Ga.Config.ListGenreAutoEdit)
            {
                xP.Ga.TAGsAutoEditKeysGenre = OpX.Tokens.Select(o => o.Value as string).ToArray();
                xP.Ga.ValidCatalogToggleNewGenres();
            }

            if (xP.Ga.Config.ListGroupingAutoEdit)
            {
                xP.Ga.TAGsAutoEditKeysGrouping = Wpq.Tokens.Select(o => o.Value as string).ToArray();
                xP.Ga.ValidCatalogToggleNewGrouping();
            }

            if (xP.Ga.Config.ListMoodAutoEdit)
            {
                xP.Ga.TAGsAutoEditKeysMood = fpY.Tokens.Select(o => o.Value as string).ToArray();
                xP.Ga.ValidCatalogToggleNewMood();
            }

            if (xP.Ga.Config.ListStyleAutoEdit)
            {
                xP.Ga.TAGsAutoEditKeysStyle = npP.Tokens.Select(o => o.Value as string).ToArray();
                xP.Ga.ValidCatalogToggleNewStyle();
            }

            if (xP.Ga.Config.ListEnergyAutoEdit)
            {
                xP.Ga.TAGsAutoEditKeysOSLOEnergie = vpv.Tokens.Select(o => o.Value as string).ToArray();
                xP.Ga.ValidCatalogToggleNewOSLOEnergie();
            }

            if (xP.Ga.Config.ListGenderAutoEdit)
            {
                xP.Ga.TAGsAutoEditKeysOSLOGender = XpM.Tokens.Select(o => o.Value as string).ToArray();
                xP.Ga.ValidCatalogToggleNewOSLOGender();
            }

            if (xP.Ga.Config.ListCountryAutoEdit)
            {
                xP.Ga.TAGsAutoEditKeysOSLOCountryOfOrigin = DpZ.Tokens.Select(o => o.Value as string).ToArray();
                xP.Ga.ValidCatalogToggleNewOSLOCountryOfOrigin();
            }
        }
        #endregion

        /// <summary>
        /// Turns off AllowDrop on hpK before the components container is disposed; both steps run
        /// only when disposing with components present, while base.Dispose always runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                hpK.AllowDrop = false;
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
