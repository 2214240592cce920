/*
 * Mirrors files from a source folder into a target folder on a BackgroundWorker thread, and can
 * also copy newer target files back and delete target files whose source counterpart is gone. The
 * synchronize button starts the worker, or offers to cancel it while it runs. DoWork lists the
 * folders, walks the source files and then the target files, and reports each step through
 * ReportProgress, whose UI-thread handler appends text to the memo and moves the progress bar. The
 * worker reads the checkboxes and the date directly while running, so those controls are disabled
 * before RunWorkerAsync and re-enabled in RunWorkerCompleted. The workPending flag, set while a
 * message box is open, makes the worker wait before its next file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using ProppFrexx.UI;

namespace ProppFrexx
{
    /// <summary>The sync folders.
    /// </summary>
    public class SyncFolders : XtraForm
    {
        #region private variables
        /// <summary>
        /// Set once in the constructor and read by the worker thread; both are roots that
        /// FileInfoToTargetFilename strips and joins to map paths between the two trees.
        /// </summary>
        private string sourceFolder;
        private string targetFolder;
        /// <summary>
        /// Result counters: reset at the start of DoWork, incremented only on the worker thread,
        /// and read by RunWorkerCompleted once the worker has finished.
        /// </summary>
        private int cntSource;
        private int cntUpdatesToTarget;
        private int cntNewToTarget;
        private int cntUpdatesToSource;
        /// <summary>
        /// Written on the UI thread around message boxes and polled by the worker loops, which
        /// sleep in 50 ms steps while it is true.
        /// </summary>
        private bool workPending;
        #endregion private variables
        #region designer variables
        //---------------------------------------------------------------------
        private System.ComponentModel.IContainer components;
        private SimpleButton button_cancel;
        private SimpleButton button_synchronize;
        private LabelControl label1;
        private LabelControl label2;
        private LabelControl lblSourceFolder;
        private LabelControl lblTargetFolder;
        private StripedProgressPainter stripedProgressPainter1;
        private PlainBorderPainter plainBorderPainter1;
        private ProgressBarEx progressBar1;
        private PlainBackgroundPainter plainBackgroundPainter1;
        private GradientGlossPainter gradientGlossPainter1;
        private RoundGlossPainter roundGlossPainter1;
        private MemoEdit memoWork;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private ProgressBarEx progressBar2;
        private PlainProgressPainter plainProgressPainter1;
        private CheckEdit chkSyncDeleted;
        private CheckEdit chkUpdateSource;
        private LabelControl label3;
        private CheckEdit chkModifiedSync;
        private DateEdit dateModifiedSync;
        //---------------------------------------------------------------------
        #endregion designer variables

        /// <summary>Initializes a new instance of the <see cref="SyncFolders"/> class.
        /// </summary>
        public SyncFolders(string sourceFolder, string targetFolder)
        {
            // Must run first, because the following lines write to labels and editors that it
            // creates.
            InitializeComponent();

            this.sourceFolder = sourceFolder;
            lblSourceFolder.Text = this.sourceFolder;
            this.targetFolder = targetFolder;
            lblTargetFolder.Text = this.targetFolder;
            // .Date drops the time of day, so the "since" filter compares file times against
            // midnight at the start of the stored day.
            this.dateModifiedSync.DateTime = xP.Ga.BaseSettings.GetSyncFolderLastSyncDate(targetFolder).Date;
            progressBar2.ForeColor = Color.Black;
        }

        #region OnXXX handlers
        private void SyncFolders_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (backgroundWorker1.IsBusy)
            {
                e.Cancel = true;
            }
        }

        private void button_synchronize_Click(object sender, EventArgs e)
        {
            if (backgroundWorker1.IsBusy)
            {
                // Pauses the worker at the start of its next file while the question is open, so
                // the log does not keep growing behind the prompt.
                this.workPending = true;
                if (XtraMessageBox.Show(this, "222 Cancel",
                                        "223 Cancel synchronize",
                                        MessageBoxButtons.YesNo,
                                        MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // CancelAsync only sets CancellationPending; the worker checks it between
                    // listings and at the top of each file, so a copy already under way still
                    // finishes.
                    backgroundWorker1.CancelAsync();
                }
                // Cleared whatever the answer was, so the worker resumes either to continue or to
                // notice the cancellation.
                this.workPending = false;
            }
            else
            {
                // The options are locked because DoWork reads them from the worker thread during
                // the whole run.
                chkUpdateSource.Enabled = false;
                chkSyncDeleted.Enabled = false;
                chkModifiedSync.Enabled = false;
                dateModifiedSync.Enabled = false;
                // Closing is also refused in FormClosing while the worker is busy; disabling the
                // button makes that visible.
                button_cancel.Enabled = false;

                this.memoWork.Text = "222 Starting";
                progressBar1.Visible = true;
                progressBar1.StartAnimation(); // animate


                // Resets the bar left over from a previous run; it stays hidden until the worker
                // reports a negative progress value.
                progressBar2.Value = 0;
                button_synchronize.Text = "219 Cancel";
                // Records the target folder with the start time before any work, so it is stored
                // even if the run is later cancelled or fails.
                xP.Ga.BaseSettings.AddMRUSyncFolders(targetFolder, DateTime.Now);

                memoWork.Cursor = Cursors.WaitCursor;
                this.workPending = false;
                // From here IsBusy is true until RunWorkerCompleted has run, which is what the
                // click, close and FormClosing handlers test.
                backgroundWorker1.RunWorkerAsync();
            }
        }
        private void button_Close_Click(object sender, EventArgs e)
        {
            if (backgroundWorker1.IsBusy)
            {
                // Same pause as for the cancel prompt: the worker waits while this box is shown.
                this.workPending = true;
                XtraMessageBox.Show(this, "227 Cannot close",
                                          "228 Operation pending",
                                          MessageBoxButtons.OK,
                                          MessageBoxIcon.Information);
                this.workPending = false;
            }
            else
            {
                progressBar1.Visible = false;
                progressBar2.Visible = false;
                progressBar1.StopAnimation(); // animate
                this.Close();
            }
        }
        /// <summary>
        /// Runs on a thread-pool thread. The first pass pushes source files to the target; the
        /// second pass, only when the target was listed, deletes or pulls target files back to the
        /// source.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            var worker = (BackgroundWorker)sender;

            // Reset here so a second run from the same dialog does not add to the previous totals.
            cntSource = 0;
            cntUpdatesToTarget = 0;
            cntNewToTarget = 0;
            cntUpdatesToSource = 0;

            try
            {
                List<FileInfo> fis = xP.Ga.FilesFromDirectory(sourceFolder, String.Empty, true, xP.Ga.BaseSettings.ExcludeHiddenFiles, null);
                worker.ReportProgress(0, String.Format("224 Count Source", fis.Count));
                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
                List<FileInfo> fitarget = null;
                // The target tree is only listed when one of the two options needs the reverse
                // pass; otherwise fitarget stays null and that pass is skipped.
                if (chkUpdateSource.Checked || chkSyncDeleted.Checked)
                {
                    fitarget = xP.Ga.FilesFromDirectory(targetFolder, String.Empty, true, xP.Ga.BaseSettings.ExcludeHiddenFiles, null);
                    worker.ReportProgress(0, String.Format("227 Count target", fitarget.Count));
                }

                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }


                // Both passes share one total so the bar runs once from 0 to 100: with 30 source
                // and 10 target files it reads 75 after the first pass.
                int cntTotal = fis.Count;
                if (fitarget != null)
                {
                    cntTotal += fitarget.Count;
                }

                int cntDone = 0;
                int progress = 0;
                // A negative percentage tells the progress handler to show the second bar without
                // changing its value.
                worker.ReportProgress(-1, "225 Sync to target");
                foreach (FileInfo fi in fis)
                {
                    if (worker.CancellationPending)
                    {
                        e.Cancel = true;
                        break;
                    }
                    while (workPending)
                    {
                        System.Threading.Thread.Sleep(50);
                    }
                    // Counted before the date filter, so skipped files still advance the bar;
                    // since cntDone is at least 1 here, cntTotal is never zero in the division
                    // below.
                    cntDone++;
                    progress = (int)((double)cntDone / cntTotal * 100);
                    // A file is skipped only when both its write time and its creation time are
                    // older than the chosen date; a file written earlier but created later is
                    // still processed.
                    if (chkModifiedSync.Checked && fi.LastWriteTime < dateModifiedSync.DateTime &&
                                                   fi.CreationTime < dateModifiedSync.DateTime)
                    {
                        continue;
                    }
                    string sourceFile = fi.FullName;
                    // The entry is used only to decide whether the sidecar-aware copy applies; the
                    // duration of minus one second is passed as is.
                    var me = new MediaEntry(sourceFile, fi.Name, TimeSpan.FromSeconds(-1));
                    string targetFile = FileInfoToTargetFilename(fi, sourceFolder, targetFolder);
                    if (File.Exists(targetFile))
                    {
                        FileInfo fiTarget;
                        // If building the FileInfo throws, the file is skipped without a log line.
                        try
                        {
                            fiTarget = new FileInfo(targetFile);
                        }
                        catch
                        {
                            // The file name might be too long
                            continue;
                        }
                        // A newer source always overwrites the target; equal times lead to no copy
                        // in either direction.
                        if (fi.LastWriteTime > fiTarget.LastWriteTime)
                        {
                            if (me.IsAudioFile || me.IsEmbeddedPlaylist)
                            {
                                if (CopyAudioFile(sourceFile, targetFile))
                                {
                                    cntUpdatesToTarget++;
                                    worker.ReportProgress(progress, String.Format("231 Updated to target", sourceFile, targetFile));
                                }
                                else
                                {
                                    worker.ReportProgress(progress, String.Format("232 Copy error", sourceFile, targetFile));
                                }
                            }
                            else
                            {
                                if (CopyFileToTargetFile(sourceFile, targetFile))
                                {
                                    cntUpdatesToTarget++;
                                    worker.ReportProgress(progress, String.Format("231 Updated to target", sourceFile, targetFile));
                                }
                                else
                                {
                                    worker.ReportProgress(progress, String.Format("232 Copy error", sourceFile, targetFile));
                                }
                            }
                        }
                        else if (chkUpdateSource.Checked && (fi.LastWriteTime < fiTarget.LastWriteTime))
                        {
                            if (me.IsAudioFile || me.IsEmbeddedPlaylist)
                            {
                                if (CopyAudioFile(targetFile, sourceFile))
                                {
                                    cntUpdatesToSource++;
                                    worker.ReportProgress(progress, String.Format("236 New to target", targetFile, sourceFile));
                                }
                                else
                                {
                                    worker.ReportProgress(progress, String.Format("237 Copy error", targetFile, sourceFile));
                                }
                            }
                            else
                            {
                                if (CopyFileToTargetFile(targetFile, sourceFile))
                                {
                                    cntUpdatesToSource++;
                                    worker.ReportProgress(progress, String.Format("236 New to target", targetFile, sourceFile));
                                }
                                else
                                {
                                    worker.ReportProgress(progress, String.Format("237 Copy error", targetFile, sourceFile));
                                }
                            }
                        }
                    }
                    else
                    {
                        // New file
                        if (me.IsAudioFile || me.IsEmbeddedPlaylist)
                        {
                            if (CopyAudioFile(sourceFile, targetFile))
                            {
                                // Counts source files that had no counterpart in the target and
                                // were copied there.
                                cntSource++;
                                worker.ReportProgress(progress, String.Format("231 Updated to target", sourceFile, targetFile));
                            }
                            else
                            {
                                worker.ReportProgress(progress, String.Format("232 Copy error", sourceFile, targetFile));
                            }
                        }
                        else
                        {
                            if (CopyFileToTargetFile(sourceFile, targetFile))
                            {
                                cntSource++;
                                worker.ReportProgress(progress, String.Format("231 Updated to target", sourceFile, targetFile));
                            }
                            else
                            {
                                worker.ReportProgress(progress, String.Format("232 Copy error", sourceFile, targetFile));
                            }
                        }
                    }
                }
                // The reverse pass starts only if the target was listed and no cancellation
                // arrived during the first pass.
                if (fitarget != null && !worker.CancellationPending)
                {
                    worker.ReportProgress(-1, "233 Sync to source");
                    foreach (FileInfo fi in fitarget)
                    {
                        if (worker.CancellationPending)
                        {
                            e.Cancel = true;
                            break;
                        }
                        while (workPending)
                        {
                            System.Threading.Thread.Sleep(50);
                        }
                        cntDone++;
                        // Continues from the first pass's cntDone, so this pass fills the
                        // remaining part of the bar.
                        progress = (int)((double)cntDone / cntTotal * 100);
                        if (chkModifiedSync.Checked && fi.LastWriteTime < dateModifiedSync.DateTime &&
                                                       fi.CreationTime < dateModifiedSync.DateTime)
                        {
                            continue;
                        }
                        string targetFile = fi.FullName;
                        var me = new MediaEntry(fi.FullName, fi.Name, TimeSpan.FromSeconds(-1));
                        // The same mapping with the roots swapped gives the source path that
                        // corresponds to this target file.
                        string sourceFile = FileInfoToTargetFilename(fi, targetFolder, sourceFolder);
                        // Deletion is checked before update-source, so with both options checked a
                        // target-only file is deleted rather than copied back; only with
                        // sync-deleted unchecked can the new-file branch below run.
                        if (chkSyncDeleted.Checked && !File.Exists(sourceFile))
                        {
                            // An exception here is not caught locally, so it ends the whole run
                            // through the outer catch.
                            File.Delete(targetFile);
                            continue;
                        }
                        // Without update-source this pass only performs deletions.
                        if (!chkUpdateSource.Checked)
                        {
                            continue;
                        }

                        if (File.Exists(sourceFile))
                        {
                            FileInfo fiSource;
                            try
                            {
                                fiSource = new FileInfo(sourceFile);
                            }
                            catch
                            {
                                // The file name might be too long
                                continue;
                            }
                            // Only a strictly newer target file is copied back over the source.
                            if (fi.LastWriteTime > fiSource.LastWriteTime)
                            {
                                if (me.IsAudioFile || me.IsEmbeddedPlaylist)
                                {
                                    if (CopyAudioFile(targetFile, sourceFile))
                                    {
                                        cntUpdatesToSource++;
                                        worker.ReportProgress(progress, String.Format("236 New to target", targetFile, sourceFile));
                                    }
                                    else
                                    {
                                        worker.ReportProgress(progress, String.Format("237 Copy error", targetFile, sourceFile));
                                    }
                                }
                                else
                                {
                                    if (CopyFileToTargetFile(targetFile, sourceFile))
                                    {
                                        cntUpdatesToSource++;
                                        worker.ReportProgress(progress, String.Format("236 New to target", targetFile, sourceFile));
                                    }
                                    else
                                    {
                                        worker.ReportProgress(progress, String.Format("237 Copy error", targetFile, sourceFile));
                                    }
                                }
                            }
                        }
                        else
                        {
                            // New file
                            if (me.IsAudioFile || me.IsEmbeddedPlaylist)
                            {
                                if (CopyAudioFile(targetFile, sourceFile))
                                {
                                    // Counts target-only files copied into the source folder.
                                    cntNewToTarget++;
                                    worker.ReportProgress(progress, String.Format("236 New to target", targetFile, sourceFile));
                                }
                                else
                                {
                                    worker.ReportProgress(progress, String.Format("237 Copy error", targetFile, sourceFile));
                                }
                            }
                            else
                            {
                                if (CopyFileToTargetFile(targetFile, sourceFile))
                                {
                                    cntNewToTarget++;
                                    worker.ReportProgress(progress, String.Format("236 New to target", targetFile, sourceFile));
                                }
                                else
                                {
                                    worker.ReportProgress(progress, String.Format("237 Copy error", targetFile, sourceFile));
                                }
                            }
                            
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any uncaught exception ends both passes; the worker then completes normally, so
                // RunWorkerCompleted reports the run as completed, not cancelled.
                worker.ReportProgress(100, "239 Exception" + ex.Message);
            }
        }
        /// <summary>
        /// Strips the root plus one separator and joins the rest to the other root: file
        /// C:\A\Music\x.mp3 with root C:\A\ trims to C:\A, length 4, skips 5 characters to
        /// Music\x.mp3, and with D:\B gives D:\B\Music\x.mp3. The file must lie under
        /// sourceFolderX, with or without a trailing separator.
        /// </summary>
        private string FileInfoToTargetFilename(FileInfo fi, string sourceFolderX, string targetFolderY)
        {
            return Path.Combine(targetFolderY, fi.FullName.Substring(sourceFolderX.TrimEnd(Path.DirectorySeparatorChar).Length + 1));
        }

        /// <summary>Copy the audio file including all additional sidecar files (e.g. jpg, csv)
        /// </summary>
        /// <param name="sourceFile">fully qualified name</param>
        /// <param name="targetFile">fully qualified name</param>
        /// <returns>successful or not</returns>
        private bool CopyAudioFile(string sourceFile, string targetFile)
        {
            // Set to true right after the main copy, so failures among the sidecar files never
            // change the result.
            bool ok = false;
            try
            {
                // Creates the whole missing directory chain of the destination, since
                // CreateDirectory also makes parent folders.
                string sourceFolderX = Path.GetDirectoryName(targetFile);
                if (!Directory.Exists(sourceFolderX))
                {
                    Directory.CreateDirectory(sourceFolderX);
                }
                // Overwrites an existing destination, which the update branches depend on.
                File.Copy(sourceFile, targetFile, true);
                ok = true;
                // Now copy all sidecar files too
                try
                {
                    // Legacy jpg e.g. in case of chapter-mp3 or embedded audio playlists or in case of folderpictures (settings)
                    string filename = sourceFile + ".jpg";
                    // Sidecars are named by appending to the full file name, e.g. x.mp3.jpg; they
                    // share one try, so the first failing copy skips the ones after it.
                    if (File.Exists(filename))
                    {
                        File.Copy(filename, targetFile + ".jpg", true);
                    }
                    filename = sourceFile + ".PNG";
                    if (File.Exists(filename))
                    {
                        File.Copy(filename, targetFile + ".PNG", true);
                    }
                    filename = sourceFile + ".comments.csv";
                    if (File.Exists(filename))
                    {
                        File.Copy(filename, targetFile + ".comments.csv", true);
                    }
                    filename = sourceFile + ".comments.recording.ogg";
                    if (File.Exists(filename))
                    {
                        File.Copy(filename, targetFile + ".comments.recording.ogg", true);
                    }
                    filename = sourceFile + ".comments.simple.csv";
                    if (File.Exists(filename))
                    {
                        File.Copy(filename, targetFile + ".comments.simple.csv", true);
                    }
                    filename = sourceFile + ".comments.voicecomment.ogg";
                    if (File.Exists(filename))
                    {
                        File.Copy(filename, targetFile + ".comments.voicecomment.ogg", true);
                    }
                    filename = sourceFile + ".comments.simple.voice.ogg";
                    if (File.Exists(filename))
                    {
                        File.Copy(filename, targetFile + ".comments.simple.voice.ogg", true);
                    }
                    // Unlike the others this sidecar replaces the extension: x.mp3 maps to
                    // x.chapters.corner.
                    filename = Path.ChangeExtension(sourceFile, ".chapters.corner");
                    if (File.Exists(filename))
                    {
                        File.Copy(filename, Path.ChangeExtension(targetFile, ".chapters.corner"), true);
                    }
                }
                catch
                {
                    // Ignore these exceptions
                }
            }
            catch
            {
            }
            return ok;

        }
        /// <summary>
        /// Same as CopyAudioFile without the sidecars: creates the destination folder, overwrites,
        /// and returns false on any exception.
        /// </summary>
        private bool CopyFileToTargetFile(string sourceFile, string targetFile)
        {
            bool ok = false;
            try
            {
                string sourceFolderX = Path.GetDirectoryName(targetFile);
                if (!Directory.Exists(sourceFolderX))
                {
                    Directory.CreateDirectory(sourceFolderX);
                }
                File.Copy(sourceFile, targetFile, true);
                ok = true;
            }
            catch
            {
                // Ignore these exceptions
            }
            return ok;

        }
        /// <summary>
        /// Runs on the UI thread. A negative value only makes the bar visible; values from DoWork
        /// are 0 to 100, and the exception report uses 100.
        /// </summary>
        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage < 0)
            {
                progressBar2.Visible = true;
            }
            else
            {
                progressBar2.Value = e.ProgressPercentage;
            }
            // If there is a message passed also update it
            if (e.UserState != null)
            {
                // Appends the message; moving the caret to the end and scrolling keeps the newest
                // line in view.
                memoWork.Text += ((string)e.UserState) + Environment.NewLine;
                memoWork.SelectionStart = int.MaxValue;
                memoWork.ScrollToCaret();
            }
        }
        /// <summary>
        /// Runs on the UI thread once DoWork has returned, after cancellation, normal completion or
        /// a caught exception alike.
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                memoWork.Text += Environment.NewLine + "240 Work cancelled" + Environment.NewLine;
            }
            else
            {
                memoWork.Text += Environment.NewLine + "241 Work completed" + Environment.NewLine;
            }
            // Writes the counters gathered by DoWork; the two reverse-pass counters are shown only
            // when update-source was checked.
            memoWork.Text += Environment.NewLine + String.Format("242 Count source", cntUpdatesToTarget);
            memoWork.Text += Environment.NewLine + String.Format("243 Count target updated", cntSource);
            if (chkUpdateSource.Checked)
            {
                memoWork.Text += Environment.NewLine + String.Format("244 Count source updated", cntUpdatesToSource);
                memoWork.Text += Environment.NewLine + String.Format("244 Count source updated", cntNewToTarget);
            }
            memoWork.SelectionStart = int.MaxValue;
            memoWork.ScrollToCaret();

            // Stop animation
            this.progressBar1.Visible = false;
            this.progressBar2.Visible = false;
            this.progressBar1.StopAnimation();

            // The options are unlocked only now, because DoWork no longer reads them.
            chkUpdateSource.Enabled = true;
            chkSyncDeleted.Enabled = true;
            chkModifiedSync.Enabled = true;
            dateModifiedSync.Enabled = true;

            button_cancel.Enabled = true;
            // Restores the caption that the click handler changed to cancel.
            button_synchronize.Text = "245 Synchronize";
            memoWork.Cursor = Cursors.Default;
        }
        //---------------------------------------------------------------------
        //---------------------------------------------------------------------
        private void SyncFolders_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Opens help for this dialog using the form caption as its key; setting e.Cancel stops
            // the default WinForms help-cursor mode.
            HelpHelper.ShowHelp(this, this.Text);
            e.Cancel = true;
        }
        #endregion OnXXX handlers

        /// <summary> Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Standard pattern: designer components are disposed only on an explicit Dispose, not
            // from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Vom Windows Form-Designer generierter Code

        /// <summary>Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(SyncFolders));
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem2 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip3 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem3 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem3 = new DevExpress.Utils.ToolTipItem();
            this.button_cancel = new DevExpress.XtraEditors.SimpleButton();
            this.button_synchronize = new DevExpress.XtraEditors.SimpleButton();
            this.label1 = new DevExpress.XtraEditors.LabelControl();
            this.label2 = new DevExpress.XtraEditors.LabelControl();
            this.lblSourceFolder = new DevExpress.XtraEditors.LabelControl();
            this.lblTargetFolder = new DevExpress.XtraEditors.LabelControl();
            this.stripedProgressPainter1 = new ProppFrexx.UI.StripedProgressPainter();
            this.roundGlossPainter1 = new ProppFrexx.UI.RoundGlossPainter();
            this.gradientGlossPainter1 = new ProppFrexx.UI.GradientGlossPainter();
            this.plainBorderPainter1 = new ProppFrexx.UI.PlainBorderPainter();
            this.progressBar1 = new ProppFrexx.UI.ProgressBarEx();
            this.plainBackgroundPainter1 = new ProppFrexx.UI.PlainBackgroundPainter();
            this.memoWork = new DevExpress.XtraEditors.MemoEdit();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.progressBar2 = new ProppFrexx.UI.ProgressBarEx();
            this.plainProgressPainter1 = new ProppFrexx.UI.PlainProgressPainter();
            this.chkUpdateSource = new DevExpress.XtraEditors.CheckEdit();
            this.chkSyncDeleted = new DevExpress.XtraEditors.CheckEdit();
            this.label3 = new DevExpress.XtraEditors.LabelControl();
            this.chkModifiedSync = new DevExpress.XtraEditors.CheckEdit();
            this.dateModifiedSync = new DevExpress.XtraEditors.DateEdit();
            ((System.ComponentModel.ISupportInitialize)(this.memoWork.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUpdateSource.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSyncDeleted.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkModifiedSync.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateModifiedSync.Properties.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateModifiedSync.Properties)).BeginInit();
            this.SuspendLayout();
            this.button_cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_cancel.Location = new System.Drawing.Point(547, 280);
            this.button_cancel.Name = "button_cancel";
            this.button_cancel.Size = new System.Drawing.Size(75, 42);
            this.button_cancel.TabIndex = 1;
            this.button_cancel.Text = "222 Cancel";
            this.button_cancel.Click += new System.EventHandler(this.button_Close_Click);
            this.button_synchronize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_synchronize.Image = ((System.Drawing.Image)(resources.GetObject("button_synchronize.Image")));
            this.button_synchronize.Location = new System.Drawing.Point(363, 280);
            this.button_synchronize.Name = "button_synchronize";
            this.button_synchronize.Size = new System.Drawing.Size(164, 42);
            this.button_synchronize.TabIndex = 0;
            this.button_synchronize.Text = "245 Synchronize";
            this.button_synchronize.Click += new System.EventHandler(this.button_synchronize_Click);
            this.label1.Location = new System.Drawing.Point(12, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(70, 13);
            this.label1.TabIndex = 6;
            this.label1.Text = "230 Source";
            this.label2.Location = new System.Drawing.Point(12, 31);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(69, 13);
            this.label2.TabIndex = 8;
            this.label2.Text = "237 Target";
            this.lblSourceFolder.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblSourceFolder.Appearance.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisPath;
            this.lblSourceFolder.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.lblSourceFolder.Location = new System.Drawing.Point(88, 12);
            this.lblSourceFolder.Name = "lblSourceFolder";
            this.lblSourceFolder.Size = new System.Drawing.Size(534, 13);
            this.lblSourceFolder.TabIndex = 7;
            this.lblSourceFolder.Text = "C:\\Test\\Source";

            this.lblTargetFolder.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblTargetFolder.Appearance.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisPath;
            this.lblTargetFolder.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.lblTargetFolder.Location = new System.Drawing.Point(88, 31);
            this.lblTargetFolder.Name = "lblTargetFolder";
            this.lblTargetFolder.Size = new System.Drawing.Size(534, 13);
            this.lblTargetFolder.TabIndex = 9;
            this.lblTargetFolder.Text = "C:\\Test\\Source";
            this.stripedProgressPainter1.Animating = false;
            this.stripedProgressPainter1.AnimationSpeed = 16;
            this.stripedProgressPainter1.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.stripedProgressPainter1.GlossPainter = this.roundGlossPainter1;
            this.stripedProgressPainter1.ProgressBorderPainter = null;
            this.stripedProgressPainter1.StripeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.stripedProgressPainter1.StripeSpacing = 0;
            this.roundGlossPainter1.AlphaHigh = 150;
            this.roundGlossPainter1.AlphaLow = 0;
            this.roundGlossPainter1.Color = System.Drawing.Color.Maroon;
            this.roundGlossPainter1.Style = ProppFrexx.UI.GlossStyle.TaperedEnds;
            this.roundGlossPainter1.Successor = this.gradientGlossPainter1;
            this.roundGlossPainter1.TaperHeight = 6;
            this.gradientGlossPainter1.AlphaHigh = 240;
            this.gradientGlossPainter1.AlphaLow = 0;
            this.gradientGlossPainter1.Angle = 90F;
            this.gradientGlossPainter1.Color = System.Drawing.Color.White;
            this.gradientGlossPainter1.PercentageCovered = 50;
            this.gradientGlossPainter1.Style = ProppFrexx.UI.GlossStyle.Entire;
            this.gradientGlossPainter1.Successor = null;
            this.plainBorderPainter1.Color = System.Drawing.Color.Black;
            this.plainBorderPainter1.RoundedCorners = true;
            this.plainBorderPainter1.Style = ProppFrexx.UI.PlainBorderPainter.PlainBorderStyle.Default;
            this.progressBar1.BackgroundPainter = this.plainBackgroundPainter1;
            this.progressBar1.BorderPainter = this.plainBorderPainter1;
            this.progressBar1.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
            this.progressBar1.ForeColor = System.Drawing.Color.Black;
            this.progressBar1.Location = new System.Drawing.Point(12, 232);
            this.progressBar1.MarqueePercentage = 25;
            this.progressBar1.MarqueeSpeed = 30;
            this.progressBar1.MarqueeStep = 1;
            this.progressBar1.Maximum = 100;
            this.progressBar1.Minimum = 0;
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.ProgressPadding = 0;
            this.progressBar1.ProgressPainter = this.stripedProgressPainter1;
            this.progressBar1.ProgressType = ProppFrexx.UI.ProgressType.Standard;
            this.progressBar1.ShowPercentage = false;
            this.progressBar1.Size = new System.Drawing.Size(610, 15);
            this.progressBar1.TabIndex = 12;
            this.progressBar1.Text = "233 Please wait...";
            this.progressBar1.Value = 100;
            this.progressBar1.Visible = false;
            this.plainBackgroundPainter1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.plainBackgroundPainter1.GlossPainter = this.gradientGlossPainter1;
            this.memoWork.Location = new System.Drawing.Point(12, 75);
            this.memoWork.Name = "memoWork";
            this.memoWork.Properties.ReadOnly = true;
            this.memoWork.Properties.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.memoWork.Properties.WordWrap = false;
            this.memoWork.Size = new System.Drawing.Size(610, 151);
            this.memoWork.TabIndex = 11;
            this.backgroundWorker1.WorkerReportsProgress = true;
            this.backgroundWorker1.WorkerSupportsCancellation = true;
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            this.progressBar2.BackgroundPainter = this.plainBackgroundPainter1;
            this.progressBar2.BorderPainter = this.plainBorderPainter1;
            this.progressBar2.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
            this.progressBar2.Location = new System.Drawing.Point(12, 253);
            this.progressBar2.MarqueePercentage = 25;
            this.progressBar2.MarqueeSpeed = 30;
            this.progressBar2.MarqueeStep = 1;
            this.progressBar2.Maximum = 100;
            this.progressBar2.Minimum = 0;
            this.progressBar2.Name = "progressBar2";
            this.progressBar2.ProgressPadding = 0;
            this.progressBar2.ProgressPainter = this.plainProgressPainter1;
            this.progressBar2.ProgressType = ProppFrexx.UI.ProgressType.Standard;
            this.progressBar2.ShowPercentage = true;
            this.progressBar2.Size = new System.Drawing.Size(610, 15);
            this.progressBar2.TabIndex = 13;
            this.progressBar2.Text = "225 Synchronizing files";
            this.progressBar2.Value = 90;
            this.progressBar2.Visible = false;
            this.plainProgressPainter1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(199)))), ((int)(((byte)(66)))));
            this.plainProgressPainter1.GlossPainter = this.gradientGlossPainter1;
            this.plainProgressPainter1.LeadingEdge = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(156)))), ((int)(((byte)(37)))));
            this.plainProgressPainter1.ProgressBorderPainter = null;
            this.chkUpdateSource.Location = new System.Drawing.Point(12, 303);
            this.chkUpdateSource.Name = "chkUpdateSource";
            this.chkUpdateSource.Properties.AutoWidth = true;
            this.chkUpdateSource.Properties.Caption = "233 Update source";
            this.chkUpdateSource.Size = new System.Drawing.Size(153, 19);
            toolTipTitleItem1.Text = "233 Update source";
            toolTipItem1.LeftIndent = 6;
            toolTipItem1.Text = "235 If source and target differ, update the source folder too. ";
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            this.chkUpdateSource.SuperTip = superToolTip1;
            this.chkUpdateSource.TabIndex = 3;
            //
            // chkSyncDeleted
            //
            this.chkSyncDeleted.EditValue = true;
            this.chkSyncDeleted.Location = new System.Drawing.Point(12, 278);
            this.chkSyncDeleted.Name = "chkSyncDeleted";
            this.chkSyncDeleted.Properties.AutoWidth = true;
            this.chkSyncDeleted.Properties.Caption = "245 Sync deleted";
            this.chkSyncDeleted.Size = new System.Drawing.Size(123, 19);
            toolTipTitleItem2.Text = "245 Sync deleted";
            toolTipItem2.LeftIndent = 6;
            toolTipItem2.Text = "246 If checked, a file deleted in the source folder will also be removed in the target folder. If unchecked, no file is deleted for any of the folders.";
            superToolTip2.Items.Add(toolTipTitleItem2);
            superToolTip2.Items.Add(toolTipItem2);
            this.chkSyncDeleted.SuperTip = superToolTip2;
            this.chkSyncDeleted.TabIndex = 2;
            //
            // label3
            //
            this.label3.Location = new System.Drawing.Point(12, 56);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(35, 13);
            this.label3.TabIndex = 10;
            this.label3.Text = "248 Work";
            this.chkModifiedSync.EditValue = true;
            this.chkModifiedSync.Location = new System.Drawing.Point(187, 278);
            this.chkModifiedSync.Name = "chkModifiedSync";
            this.chkModifiedSync.Properties.AutoWidth = true;
            this.chkModifiedSync.Properties.Caption = "249 Work since";
            this.chkModifiedSync.Size = new System.Drawing.Size(132, 19);
            toolTipTitleItem3.Text = "250 Work since";
            toolTipItem3.LeftIndent = 6;
            toolTipItem3.Text = "251 If checked, work will be limited to files since the date given.";
            superToolTip3.Items.Add(toolTipTitleItem3);
            superToolTip3.Items.Add(toolTipItem3);
            this.chkModifiedSync.SuperTip = superToolTip3;
            this.chkModifiedSync.TabIndex = 4;
            this.dateModifiedSync.EditValue = new System.DateTime(2001, 1, 1, 19, 1, 7, 0);
            this.dateModifiedSync.Location = new System.Drawing.Point(207, 303);
            this.dateModifiedSync.Name = "dateModifiedSync";
            this.dateModifiedSync.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dateModifiedSync.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.DateTimeAdvancingCaret;
            this.dateModifiedSync.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.dateModifiedSync.Size = new System.Drawing.Size(92, 20);
            this.dateModifiedSync.TabIndex = 5;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button_cancel;
            this.ClientSize = new System.Drawing.Size(634, 334);
            this.Controls.Add(this.dateModifiedSync);
            this.Controls.Add(this.chkModifiedSync);
            this.Controls.Add(this.chkUpdateSource);
            this.Controls.Add(this.chkSyncDeleted);
            this.Controls.Add(this.progressBar2);
            this.Controls.Add(this.memoWork);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblTargetFolder);
            this.Controls.Add(this.lblSourceFolder);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.button_synchronize);
            this.Controls.Add(this.button_cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(223, 178);
            this.Name = "SyncFolders";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "251 Synchronize folders";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SyncFolders_FormClosing);
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.SyncFolders_HelpButtonClicked);
            ((System.ComponentModel.ISupportInitialize)(this.memoWork.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUpdateSource.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSyncDeleted.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkModifiedSync.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateModifiedSync.Properties.VistaTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateModifiedSync.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();


        }
        //---------------------------------------------------------------------

        #endregion Vom Windows Form-Designer generierter Code
    }
}
