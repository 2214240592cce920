/*
 * Runs a dialog that copies tracks from one or more chosen media libraries into a new library and
 * writes it out as a playlist file in a chosen format, an M3U file, a PFP file or a database
 * target. The constructor restores the last target, track-type filter, date and format from
 * AppConfig.Settings. The radio handler and SelectTargetFile keep the target text consistent with
 * the chosen export type, and UpdateExportButton decides when export may start. Clicking export
 * stores the choices back into settings, packs them into an ExportJob and runs it on a
 * BackgroundWorker, whose DoWork builds the library through ExportJob.CreateMediaLibrary and saves
 * it. Progress codes 1, 2, 3 and 10 drive the status label, and RunWorkerCompleted reports the
 * outcome and re-enables the inputs.
 */
using ProppFrexx.ImportExport;
using VelriFen_Tagger = ProppFrexx.ProppFrexx_Tagger;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace ProppFrexx
{
    public class ExportMediaLibs : global::DevExpress.XtraEditors.XtraForm
    {
        // Fields
        private List<MediaLibraryLink> selectedMediaLibraries;
        /// <summary>
        /// Loaded from the export formats file in the constructor; it supplies the format names for
        /// the combo box and, through GetFormat, the extension used to rename a playlist target.
        /// </summary>
        private ImportExport.ImportExport importExport;
        private IContainer components;
        private global::DevExpress.XtraEditors.LabelControl labelControlTarget;
        private global::DevExpress.XtraEditors.SimpleButton simpleButtonClose;
        private global::DevExpress.XtraEditors.ButtonEdit buttonEditTargetFile;
        private SaveFileDialog saveFileDialog;
        private global::DevExpress.XtraEditors.CheckedComboBoxEdit checkedComboBoxEditTrackTypes;
        private global::DevExpress.XtraEditors.LabelControl labelControlFileFormat;
        private global::DevExpress.XtraEditors.LabelControl labelControlTrackTypes;
        private global::DevExpress.XtraEditors.ComboBoxEdit comboBoxEditFileFormat;
        private global::DevExpress.XtraEditors.LabelControl labelControlExport;
        private global::DevExpress.XtraEditors.CheckEdit checkEditPlaylist;
        private global::DevExpress.XtraEditors.CheckEdit checkEditDatabase;
        private global::DevExpress.XtraEditors.GroupControl groupControlFileFormat;
        private global::DevExpress.XtraEditors.SimpleButton simpleButtonExport;
        private global::DevExpress.XtraEditors.LabelControl labelControlStatus;
        private global::DevExpress.XtraEditors.CheckEdit checkEditM3U;
        private global::DevExpress.XtraEditors.CheckEdit checkEditPFP;
        private global::DevExpress.XtraEditors.ComboBoxEdit comboBoxEditPathType;
        private global::DevExpress.XtraEditors.CheckEdit checkEditReadTags;
        /// <summary>
        /// Runs DoWork off the UI thread; InitializeComponent enables both progress reporting and
        /// cancellation, which simpleButtonExport_Click and DoWork rely on.
        /// </summary>
        private BackgroundWorker backgroundWorkerExport;
        private global::DevExpress.XtraEditors.MarqueeProgressBarControl marqueeProgressBar;
        private global::DevExpress.XtraEditors.LabelControl labelControlSource;
        private global::DevExpress.XtraEditors.ButtonEdit buttonEditMediaLibraries;
        private global::DevExpress.XtraEditors.DateEdit dateEditModifiedAfter;
        private global::DevExpress.XtraEditors.CheckEdit checkEditModifiedAfter;

        // Methods
        public ExportMediaLibs()
        {
            this.InitializeComponent();
            // Restores the last target and infers the export type from its text. Setting a radio's
            // Checked fires checkEditExportType_CheckedChanged, which enables the target field; a
            // text matching no known prefix or extension is cleared, so no radio is selected and
            // the field stays disabled as designed.
            this.buttonEditTargetFile.Text = AppConfig.Settings.EXPORT_LastFileName;
            if (!string.IsNullOrEmpty(this.buttonEditTargetFile.Text))
            {
                // A target starting with this string-table prefix is treated as a database target;
                // the same test is used again in checkEditExportType_CheckedChanged.
                if (this.buttonEditTargetFile.Text.StartsWith(StringTable.Get(23368)))
                {
                    this.checkEditDatabase.Checked = true;
                }
                else if (this.buttonEditTargetFile.Text.EndsWith(StringTable.Get(20628)) || this.buttonEditTargetFile.Text.EndsWith(StringTable.Get(20668)))
                {
                    this.checkEditM3U.Checked = true;
                }
                else if (this.buttonEditTargetFile.Text.EndsWith(StringTable.Get(20530)))
                {
                    this.checkEditPFP.Checked = true;
                }
                else if (this.buttonEditTargetFile.Text.EndsWith(StringTable.Get(41472)) || this.buttonEditTargetFile.Text.EndsWith(StringTable.Get(41484)))
                {
                    this.checkEditPlaylist.Checked = true;
                }
                else
                {
                    this.buttonEditTargetFile.Text = string.Empty;
                }
            }
            if (AppConfig.Settings.Export_TracktypeFilter != null)
            {
                // Joins the saved filter with the same separator that simpleButtonExport_Click
                // splits on, so a saved list round-trips into the checked combo.
                this.checkedComboBoxEditTrackTypes.SetEditValue(string.Join(StringTable.Get(25008), AppConfig.Settings.Export_TracktypeFilter));
            }
            this.dateEditModifiedAfter.DateTime = AppConfig.Settings.EXPORT_LastDate;
            this.importExport = new ImportExport.ImportExport(VelriFen_Tagger.ExportFormatsFile);
            if (this.importExport != null)
            {
                foreach (ImportExportFormat format in this.importExport.Formats)
                {
                    this.comboBoxEditFileFormat.Properties.Items.Add(format.Name);
                }
            }
            // Assigning the text can raise SelectedIndexChanged, but that handler only acts when
            // the playlist type is checked.
            this.comboBoxEditFileFormat.Text = AppConfig.Settings.EXPORT_LastFileFormat;
        }

        /// <summary>
        /// Opens the library picker as soon as the dialog appears, so the user chooses sources
        /// first.
        /// </summary>
        private void ExportMediaLibs_Shown(object sender, EventArgs e)
        {
            this.SelectMediaLibraries();
        }

        private void buttonEditMediaLibraries_ButtonClick(object sender, global::DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            this.SelectMediaLibraries();
        }

        /// <summary>
        /// Takes the list only when the picker returns OK; on cancel the previous selection is
        /// kept. The names are joined with a string-table separator, for example three libraries A,
        /// B, C give "A", separator, "B", separator, "C"; an empty or missing selection shows a
        /// placeholder text instead. The export button is then re-evaluated because it depends on
        /// the selection.
        /// </summary>
        private void SelectMediaLibraries()
        {
            using (MediaLibsSelector selector = new MediaLibsSelector())
            {
                if (selector.ShowDialog(this) == DialogResult.OK)
                {
                    this.selectedMediaLibraries = selector.CheckedMediaLibraries;
                    selector.CheckedMediaLibraries = null;
                }
            }
            if ((this.selectedMediaLibraries != null) && (this.selectedMediaLibraries.Count > 0))
            {
                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                int count = 0;
                foreach (MediaLibraryLink link in this.selectedMediaLibraries)
                {
                    if (count > 0)
                    {
                        builder.Append(StringTable.Get(36784));
                    }
                    builder.Append(link.Name);
                    count++;
                }
                this.buttonEditMediaLibraries.Text = builder.ToString();
            }
            else
            {
                this.buttonEditMediaLibraries.Text = StringTable.Get(76840);
            }
            this.UpdateExportButton();
        }

        /// <summary>
        /// Drops the selection and format list so nothing from a finished session is held after the
        /// form closes.
        /// </summary>
        private void ExportMediaLibs_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.selectedMediaLibraries = null;
            this.importExport = null;
        }

        /// <summary>
        /// Wired to all four radios, so it runs for each change in the group. It makes the format
        /// group visible only for playlists and either repairs or discards the target text. A blank
        /// target, or a database target shown for a file type (or the reverse), is cleared and the
        /// matching picker opens at once. A file target of the wrong kind keeps its path and only
        /// has its extension swapped through Path.ChangeExtension, for example switching from M3U
        /// to PFP turns the M3U extension of the same path into the PFP one.
        /// </summary>
        private void checkEditExportType_CheckedChanged(object sender, EventArgs e)
        {
            this.buttonEditTargetFile.Enabled = true;
            this.groupControlFileFormat.Visible = this.checkEditPlaylist.Checked;
            bool flag = false;
            if (string.IsNullOrEmpty(this.buttonEditTargetFile.Text))
            {
                flag = true;
            }
            else if (this.checkEditDatabase.Checked && !this.buttonEditTargetFile.Text.StartsWith(StringTable.Get(23368)))
            {
                flag = true;
            }
            else if (this.checkEditM3U.Checked && this.buttonEditTargetFile.Text.StartsWith(StringTable.Get(23368)))
            {
                flag = true;
            }
            else if (this.checkEditM3U.Checked && (!this.buttonEditTargetFile.Text.EndsWith(StringTable.Get(20628)) && !this.buttonEditTargetFile.Text.EndsWith(StringTable.Get(20668))))
            {
                this.buttonEditTargetFile.Text = Path.ChangeExtension(this.buttonEditTargetFile.Text, StringTable.Get(20628));
            }
            else if (this.checkEditPFP.Checked && this.buttonEditTargetFile.Text.StartsWith(StringTable.Get(23368)))
            {
                flag = true;
            }
            else if (this.checkEditPFP.Checked && !this.buttonEditTargetFile.Text.EndsWith(StringTable.Get(20530)))
            {
                this.buttonEditTargetFile.Text = Path.ChangeExtension(this.buttonEditTargetFile.Text, StringTable.Get(20530));
            }
            else if (this.checkEditPlaylist.Checked && this.buttonEditTargetFile.Text.StartsWith(StringTable.Get(23368)))
            {
                flag = true;
            }
            else if (this.checkEditPlaylist.Checked && (!this.buttonEditTargetFile.Text.EndsWith(StringTable.Get(41472)) && !this.buttonEditTargetFile.Text.EndsWith(StringTable.Get(41484))))
            {
                this.buttonEditTargetFile.Text = Path.ChangeExtension(this.buttonEditTargetFile.Text, StringTable.Get(41472));
            }
            // Clearing before SelectTargetFile matters: if the user cancels the picker the field
            // stays empty and UpdateExportButton keeps export disabled.
            if (flag)
            {
                this.buttonEditTargetFile.Text = string.Empty;
                this.SelectTargetFile();
            }
            this.UpdateExportButton();
        }

        /// <summary>
        /// Export needs an export type, a non-empty target and at least one selected library; a
        /// null list and an empty list both disable the button.
        /// </summary>
        private void UpdateExportButton()
        {
            this.simpleButtonExport.Enabled = ((((this.checkEditPlaylist.Checked || this.checkEditM3U.Checked) || this.checkEditPFP.Checked) || this.checkEditDatabase.Checked) && !string.IsNullOrEmpty(this.buttonEditTargetFile.Text)) && ((this.selectedMediaLibraries != null) && (this.selectedMediaLibraries.Count > 0));
        }

        private void buttonEditTargetFile_ButtonClick(object sender, global::DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            this.SelectTargetFile();
            this.UpdateExportButton();
        }

        /// <summary>
        /// Only for playlists: gives the target the extension of the chosen format. With a format
        /// extension of ".csv", "list.txt" becomes "list.csv" and "list" becomes "list.csv"; a
        /// target already ending in it is left as is. An unknown format name or an empty target
        /// changes nothing.
        /// </summary>
        private void comboBoxEditFileFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            if ((this.importExport != null) && this.checkEditPlaylist.Checked)
            {
                ImportExportFormat format = this.importExport.GetFormat(this.comboBoxEditFileFormat.Text);
                if ((format != null) && !string.IsNullOrEmpty(this.buttonEditTargetFile.Text))
                {
                    string path = this.buttonEditTargetFile.Text;
                    if (!path.EndsWith(format.Extension))
                    {
                        if (Path.HasExtension(path))
                        {
                            path = Path.ChangeExtension(path, format.Extension);
                        }
                        else
                        {
                            path = path + format.Extension;
                        }
                    }
                    this.buttonEditTargetFile.Text = path;
                }
            }
        }

        /// <summary>
        /// Shows the picker that fits the checked type. The three file types reuse the one
        /// SaveFileDialog with their own default extension, filter and 1-based filter index; the
        /// database type opens a DatabaseConnection dialog and formats its connect string, table
        /// name and base directory into one target text. Cancelling any picker leaves the target
        /// text unchanged.
        /// </summary>
        private void SelectTargetFile()
        {
            if (this.checkEditPlaylist.Checked)
            {
                this.saveFileDialog.DefaultExt = StringTable.Get(109872);
                this.saveFileDialog.Filter = StringTable.Get(109882);
                this.saveFileDialog.FilterIndex = 1;
                if (DialogResult.OK == this.saveFileDialog.ShowDialog(this))
                {
                    this.buttonEditTargetFile.Text = this.saveFileDialog.FileName;
                }
            }
            else if (this.checkEditM3U.Checked)
            {
                this.saveFileDialog.DefaultExt = StringTable.Get(109946);
                this.saveFileDialog.Filter = StringTable.Get(109958);
                this.saveFileDialog.FilterIndex = 2;
                if (DialogResult.OK == this.saveFileDialog.ShowDialog(this))
                {
                    this.buttonEditTargetFile.Text = this.saveFileDialog.FileName;
                }
            }
            else if (this.checkEditPFP.Checked)
            {
                this.saveFileDialog.DefaultExt = StringTable.Get(110024);
                this.saveFileDialog.Filter = StringTable.Get(110034);
                this.saveFileDialog.FilterIndex = 1;
                if (DialogResult.OK == this.saveFileDialog.ShowDialog(this))
                {
                    this.buttonEditTargetFile.Text = this.saveFileDialog.FileName;
                }
            }
            else if (this.checkEditDatabase.Checked)
            {
                using (DatabaseConnection connection = new DatabaseConnection())
                {
                    connection.Title = StringTable.Get(110088);
                    if (connection.ShowDialog(this) == DialogResult.OK)
                    {
                        this.buttonEditTargetFile.Text = string.Format(StringTable.Get(110144), connection.ConnectString, connection.TableName, connection.BaseDirectory);
                    }
                }
            }
        }

        private void simpleButtonExport_Click(object sender, EventArgs e)
        {
            // While a job runs the same button acts as cancel; it is disabled so the request is
            // sent once, and DoWork notices it through CancellationPending.
            if (this.backgroundWorkerExport.IsBusy)
            {
                this.simpleButtonExport.Enabled = false;
                this.backgroundWorkerExport.CancelAsync();
            }
            else
            {
                // Locks the inputs that define the job until RunWorkerCompleted unlocks them.
                this.checkEditPlaylist.Enabled = false;
                this.checkEditM3U.Enabled = false;
                this.checkEditPFP.Enabled = false;
                this.checkEditDatabase.Enabled = false;
                this.buttonEditTargetFile.Enabled = false;
                this.checkedComboBoxEditTrackTypes.Enabled = false;
                this.comboBoxEditPathType.Enabled = false;
                this.checkEditReadTags.Enabled = false;
                this.groupControlFileFormat.Enabled = false;
                this.marqueeProgressBar.Visible = true;
                this.marqueeProgressBar.Properties.Stopped = false;
                this.labelControlStatus.Visible = true;
                this.simpleButtonExport.Text = StringTable.Get(1844);
                // Settings are written before the job starts, so they are kept even if the export
                // fails or is cancelled.
                AppConfig.Settings.EXPORT_LastFileName = this.buttonEditTargetFile.Text;
                if (string.IsNullOrEmpty(this.checkedComboBoxEditTrackTypes.Text))
                {
                    AppConfig.Settings.Export_TracktypeFilter = null;
                }
                else
                {
                    // The checked combo shows its items with the library-name separator; it is
                    // mapped to the stored separator and split with empty entries removed, and an
                    // empty text stores null, which means no filter.
                    AppConfig.Settings.Export_TracktypeFilter = this.checkedComboBoxEditTrackTypes.Text.Replace(StringTable.Get(36784), StringTable.Get(25008)).Split(new string[] { StringTable.Get(25008) }, StringSplitOptions.RemoveEmptyEntries);
                }
                if (this.checkEditPlaylist.Checked)
                {
                    AppConfig.Settings.EXPORT_LastFileFormat = this.comboBoxEditFileFormat.Text;
                }
                // DateTime.MinValue means no date filter; CreateMediaLibrary only tests file dates
                // when minDate is later than it. Only the date part is kept, so a pick of 10:30
                // filters from midnight of that day.
                DateTime minDate = DateTime.MinValue;
                if (this.checkEditModifiedAfter.Checked)
                {
                    minDate = this.dateEditModifiedAfter.DateTime.Date;
                    AppConfig.Settings.EXPORT_LastDate = minDate;
                }
                // The playlist choice maps to CSV, which DoWork saves through SaveToFile with an
                // optional backup; the other types use the library's own Save.
                ExportJob.ExportToType exportTo = ExportJob.ExportToType.CSV;
                if (this.checkEditPlaylist.Checked)
                {
                    exportTo = ExportJob.ExportToType.CSV;
                }
                else if (this.checkEditM3U.Checked)
                {
                    exportTo = ExportJob.ExportToType.M3U;
                }
                else if (this.checkEditPFP.Checked)
                {
                    exportTo = ExportJob.ExportToType.PFP;
                }
                else if (this.checkEditDatabase.Checked)
                {
                    exportTo = ExportJob.ExportToType.DB;
                }
                // The path-type combo index is cast directly to ExportLocationType, so the combo
                // items Relativ, absolut, UNC must stay in the enum order 0, 1, 2.
                ExportJob argument = new ExportJob(this.selectedMediaLibraries, this.buttonEditTargetFile.Text, exportTo, (ExportJob.ExportLocationType)this.comboBoxEditPathType.SelectedIndex, this.checkEditReadTags.Checked, minDate);
                this.backgroundWorkerExport.RunWorkerAsync(argument);
            }
        }

        /// <summary>
        /// Runs on the worker thread, so it touches no controls and reports through ReportProgress.
        /// A null or non-ExportJob argument does nothing and ends as a normal completion.
        /// </summary>
        private void backgroundWorkerExport_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            ExportJob argument = e.Argument as ExportJob;
            if (argument != null)
            {
                worker.ReportProgress(1);
                // Cancellation is honoured only up to here; once code 2 is reported the UI
                // disables the cancel button and the save runs to the end.
                MediaLibrary mediaLib = argument.CreateMediaLibrary(worker);
                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                }
                else
                {
                    worker.ReportProgress(2);
                    // The path settings are shared application settings; they are overridden only
                    // for this save and restored afterwards on both the success and the exception
                    // path. Absolute sets UNC off and absolute on, UNC sets both on, Relative sets
                    // both off.
                    bool pLS_SaveUNCPaths = AppConfig.Settings.PLS_SaveUNCPaths;
                    bool pLS_SaveAbsolutePaths = AppConfig.Settings.PLS_SaveAbsolutePaths;
                    if (argument.exportLocation == ExportJob.ExportLocationType.Absolute)
                    {
                        AppConfig.Settings.PLS_SaveUNCPaths = false;
                        AppConfig.Settings.PLS_SaveAbsolutePaths = true;
                    }
                    else if (argument.exportLocation == ExportJob.ExportLocationType.UNC)
                    {
                        AppConfig.Settings.PLS_SaveUNCPaths = true;
                        AppConfig.Settings.PLS_SaveAbsolutePaths = true;
                    }
                    else
                    {
                        AppConfig.Settings.PLS_SaveUNCPaths = false;
                        AppConfig.Settings.PLS_SaveAbsolutePaths = false;
                    }
                    try
                    {
                        if (argument.exportTo == ExportJob.ExportToType.CSV)
                        {
                            FileInfo fileInfo = new FileInfo(mediaLib.Filename);
                            // Before overwriting an existing file a backup copy is made when the
                            // backup setting is on; a failed copy is ignored so the export itself
                            // still runs.
                            if (AppConfig.Settings.PLS_CreateBackup && fileInfo.Exists)
                            {
                                try
                                {
                                    fileInfo.CopyTo(fileInfo.FullName + StringTable.Get(41980), true);
                                }
                                catch
                                {
                                }
                            }
                            ((MediaLibraryFile)(object)mediaLib).SaveToFile(fileInfo);
                        }
                        else
                        {
                            mediaLib.Save();
                        }
                    }
                    catch
                    {
                        AppConfig.Settings.PLS_SaveUNCPaths = pLS_SaveUNCPaths;
                        AppConfig.Settings.PLS_SaveAbsolutePaths = pLS_SaveAbsolutePaths;
                        throw;
                    }
                    AppConfig.Settings.PLS_SaveUNCPaths = pLS_SaveUNCPaths;
                    AppConfig.Settings.PLS_SaveAbsolutePaths = pLS_SaveAbsolutePaths;
                    // A database library may still be writing after Save returns, so the worker
                    // polls IsSaving every 5 seconds for at most TrackCount / 5 + 1 rounds. For
                    // 100 tracks maxWait is 20 and the loop gives up after 21 sleeps, about 105
                    // seconds; with fewer than 5 tracks it waits one round at most.
                    if ((mediaLib is MediaLibraryDB))
                    {
                        int waitCount = 0;
                        int maxWait = mediaLib.TrackCount / 5;
                        while (((MediaLibraryDB)mediaLib).IsSaving)
                        {
                            waitCount++;
                            System.Threading.Thread.Sleep(5000);
                            if (waitCount > maxWait)
                            {
                                break;
                            }
                        }
                        // An error text with this string-table prefix is rethrown so
                        // RunWorkerCompleted shows it as a failure.
                        if (((MediaLibraryDB)mediaLib).LastError != null && ((MediaLibraryDB)mediaLib).LastError.StartsWith(StringTable.Get(47394)))
                        {
                            throw new Exception(((MediaLibraryDB)mediaLib).LastError);
                        }
                    }
                }
                // Reached after both the cancelled and the saved paths, so the marquee is stopped
                // either way.
                worker.ReportProgress(3);
            }
        }

        /// <summary>
        /// Stage codes raised by DoWork: 1 while tracks are collected, 2 while saving (cancel is no
        /// longer offered), 3 when finished, and 10 for the count text that CreateMediaLibrary
        /// passes as UserState.
        /// </summary>
        private void backgroundWorkerExport_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage == 1)
            {
                this.labelControlStatus.Text = StringTable.Get(110176);
            }
            else if (e.ProgressPercentage == 2)
            {
                this.labelControlStatus.Text = StringTable.Get(110244);
                this.simpleButtonExport.Enabled = false;
            }
            else if (e.ProgressPercentage == 3)
            {
                this.labelControlStatus.Text = StringTable.Get(110306);
                this.marqueeProgressBar.Properties.Stopped = true;
                this.marqueeProgressBar.Visible = false;
            }
            else if (e.ProgressPercentage == 10)
            {
                this.labelControlStatus.Text = e.UserState as string;
            }
        }

        /// <summary>
        /// An error takes precedence over cancellation, then success; every outcome restores the
        /// status label, the button caption and the locked inputs.
        /// </summary>
        private void backgroundWorkerExport_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                global::DevExpress.XtraEditors.XtraMessageBox.Show(this, e.Error.Message, StringTable.Get(110342), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            else if (e.Cancelled)
            {
                global::DevExpress.XtraEditors.XtraMessageBox.Show(this, StringTable.Get(110396), StringTable.Get(110556), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                global::DevExpress.XtraEditors.XtraMessageBox.Show(this, StringTable.Get(110594), StringTable.Get(110672), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            this.labelControlStatus.Visible = false;
            this.labelControlStatus.Text = StringTable.Get(110708);
            this.simpleButtonExport.Enabled = true;
            this.simpleButtonExport.Text = StringTable.Get(110736);
            this.checkEditPlaylist.Enabled = true;
            this.checkEditM3U.Enabled = true;
            this.checkEditPFP.Enabled = true;
            this.checkEditDatabase.Enabled = true;
            this.buttonEditTargetFile.Enabled = true;
            this.checkedComboBoxEditTrackTypes.Enabled = true;
            this.comboBoxEditPathType.Enabled = true;
            this.checkEditReadTags.Enabled = true;
            this.groupControlFileFormat.Enabled = true;
        }

        /// <summary>
        /// Opens help for the dialog title; setting Cancel keeps the form from entering its
        /// built-in help-cursor mode.
        /// </summary>
        private void ExportMediaLibs_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            HelpHelper.ShowHelp(this, this.Text);
            e.Cancel = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The four export radios share RadioGroupIndex 1, so only one is checked;
        /// the target field and the export button start disabled, the format group starts hidden,
        /// and the handlers above are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            DevExpress.Utils.SuperToolTip toolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SuperToolTip toolTip2 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem2 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip toolTip3 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem3 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem3 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip toolTip4 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem4 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem4 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip toolTip5 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem5 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem5 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip toolTip6 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem6 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem6 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip toolTip7 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem7 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem7 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip toolTip8 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem8 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem8 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip toolTip9 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem9 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem9 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip toolTip10 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem10 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem10 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SuperToolTip toolTip11 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem11 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem11 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip toolTip12 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem12 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem12 = new DevExpress.Utils.ToolTipItem();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportMediaLibs));
            this.labelControlTarget = new DevExpress.XtraEditors.LabelControl();
            this.simpleButtonClose = new DevExpress.XtraEditors.SimpleButton();
            this.buttonEditTargetFile = new DevExpress.XtraEditors.ButtonEdit();
            this.saveFileDialog = new SaveFileDialog();
            this.checkedComboBoxEditTrackTypes = new DevExpress.XtraEditors.CheckedComboBoxEdit();
            this.labelControlFileFormat = new DevExpress.XtraEditors.LabelControl();
            this.labelControlTrackTypes = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEditFileFormat = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControlExport = new DevExpress.XtraEditors.LabelControl();
            this.checkEditPlaylist = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditDatabase = new DevExpress.XtraEditors.CheckEdit();
            this.groupControlFileFormat = new DevExpress.XtraEditors.GroupControl();
            this.simpleButtonExport = new DevExpress.XtraEditors.SimpleButton();
            this.labelControlStatus = new DevExpress.XtraEditors.LabelControl();
            this.checkEditM3U = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditPFP = new DevExpress.XtraEditors.CheckEdit();
            this.comboBoxEditPathType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.checkEditReadTags = new DevExpress.XtraEditors.CheckEdit();
            this.backgroundWorkerExport = new System.ComponentModel.BackgroundWorker();
            this.marqueeProgressBar = new DevExpress.XtraEditors.MarqueeProgressBarControl();
            this.labelControlSource = new DevExpress.XtraEditors.LabelControl();
            this.buttonEditMediaLibraries = new DevExpress.XtraEditors.ButtonEdit();
            this.dateEditModifiedAfter = new DevExpress.XtraEditors.DateEdit();
            this.checkEditModifiedAfter = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditTargetFile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkedComboBoxEditTrackTypes.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditFileFormat.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditPlaylist.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditDatabase.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlFileFormat)).BeginInit();
            this.groupControlFileFormat.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditM3U.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditPFP.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditPathType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditReadTags.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.marqueeProgressBar.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditMediaLibraries.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEditModifiedAfter.Properties.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEditModifiedAfter.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditModifiedAfter.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelControlTarget
            // 
            this.labelControlTarget.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelControlTarget.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelControlTarget.Location = new System.Drawing.Point(12, 70);
            this.labelControlTarget.Name = "labelControlTarget";
            this.labelControlTarget.Size = new System.Drawing.Size(57, 13);
            toolTipTitleItem1.Text = "Datei";
            toolTipItem1.LeftIndent = 6;
            toolTipItem1.Text = "Legt die Datei fest, wohin Programm exportieren soll. ";
            toolTip1.Items.Add(toolTipTitleItem1);
            toolTip1.Items.Add(toolTipItem1);
            this.labelControlTarget.SuperTip = toolTip1;
            this.labelControlTarget.TabIndex = 7;
            this.labelControlTarget.Text = "Wohin:";
            // 
            // simpleButtonClose
            // 
            this.simpleButtonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.simpleButtonClose.DialogResult = DialogResult.Cancel;
            this.simpleButtonClose.Location = new System.Drawing.Point(507, 209);
            this.simpleButtonClose.Name = "simpleButtonClose";
            this.simpleButtonClose.Size = new System.Drawing.Size(75, 23);
            this.simpleButtonClose.TabIndex = 19;
            this.simpleButtonClose.Text = "&Schließen";
            // 
            // buttonEditTargetFile
            // 
            this.buttonEditTargetFile.Enabled = false;
            this.buttonEditTargetFile.Location = new System.Drawing.Point(75, 67);
            this.buttonEditTargetFile.Name = "buttonEditTargetFile";
            this.buttonEditTargetFile.Properties.Appearance.Options.UseTextOptions = true;
            this.buttonEditTargetFile.Properties.Appearance.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisPath;
            toolTipTitleItem2.Text = "Datei Menü";
            toolTipItem2.LeftIndent = 6;
            toolTipItem2.Text = "Legt fest, wohin Programm exportieren soll. ";
            toolTip2.Items.Add(toolTipTitleItem2);
            toolTip2.Items.Add(toolTipItem2);
            this.buttonEditTargetFile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Right, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleLeft, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, "", StringTable.Get(111048), toolTip2, true)});
            this.buttonEditTargetFile.Properties.ReadOnly = true;
            this.buttonEditTargetFile.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.buttonEditTargetFile.Size = new System.Drawing.Size(507, 20);
            this.buttonEditTargetFile.TabIndex = 8;
            this.buttonEditTargetFile.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditTargetFile_ButtonClick);
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.DefaultExt = "mdb";
            this.saveFileDialog.Filter = StringTable.Get(111064);
            this.saveFileDialog.RestoreDirectory = true;
            this.saveFileDialog.SupportMultiDottedExtensions = true;
            this.saveFileDialog.Title = "Datei auswählen um die Playlisten zu exportieren";
            // 
            // checkedComboBoxEditTrackTypes
            // 
            this.checkedComboBoxEditTrackTypes.EditValue = "";
            this.checkedComboBoxEditTrackTypes.Location = new System.Drawing.Point(75, 93);
            this.checkedComboBoxEditTrackTypes.Name = "checkedComboBoxEditTrackTypes";
            this.checkedComboBoxEditTrackTypes.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.checkedComboBoxEditTrackTypes.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.CheckedListBoxItem[] {
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("A Cappella"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Air"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Alternative"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Ballade"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Becken"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Behind the beat"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Bekanntmachungen"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Best of"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Big hits"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Blues"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Boogie"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Charts"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Chilled"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Classix"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Classy sounds"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Country"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Dance"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Easy listening"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Electronica"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Eurohits"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Fantasy"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Folk"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Folklore"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Funk"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Gospel"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Groups"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Heavy metal"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Highlights"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Honkys"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Hot shots"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("House"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Jam band"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Jazz"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Joker"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Lifestyle"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Lounge"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Love"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("M3u template"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Mainstream"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Marsh1"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Marsh2"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Megasound"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Megasoundonly"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Megasoundstv"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Metal"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Relax"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("R"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Rock"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Rockabilly"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Shimmy"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Single shots"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Ska"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Skats"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Soul"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Swing / jazz"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Tau"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Techno"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Time"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Top of"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Virtuell to go"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Welle"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Western"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Wickedmix"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("World"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Xrist"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Experimental")});
            this.checkedComboBoxEditTrackTypes.Size = new System.Drawing.Size(185, 20);
            this.checkedComboBoxEditTrackTypes.TabIndex = 10;
            // 
            // labelControlFileFormat
            // 
            this.labelControlFileFormat.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelControlFileFormat.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelControlFileFormat.Location = new System.Drawing.Point(5, 28);
            this.labelControlFileFormat.Name = "labelControlFileFormat";
            this.labelControlFileFormat.Size = new System.Drawing.Size(52, 13);
            toolTipTitleItem3.Text = "Dateityp";
            toolTipItem3.LeftIndent = 6;
            toolTipItem3.Text = "Legt den Typ der Datei fest, die erstellt wird.";
            toolTip3.Items.Add(toolTipTitleItem3);
            toolTip3.Items.Add(toolTipItem3);
            this.labelControlFileFormat.SuperTip = toolTip3;
            this.labelControlFileFormat.TabIndex = 0;
            this.labelControlFileFormat.Text = "Dateityp";
            // 
            // labelControlTrackTypes
            // 
            this.labelControlTrackTypes.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelControlTrackTypes.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelControlTrackTypes.Location = new System.Drawing.Point(12, 96);
            this.labelControlTrackTypes.Name = "labelControlTrackTypes";
            this.labelControlTrackTypes.Size = new System.Drawing.Size(57, 13);
            toolTipTitleItem4.Text = "Effects Menü";
            toolTipItem4.LeftIndent = 6;
            toolTipItem4.Text = "Schränkt die exportierten Lieder auf bestimmte Klangerebnisse ein. Es sind mehrer" +
                "e Einträge möglich. Die Trennung erfolgt durch FIS.";
            toolTip4.Items.Add(toolTipTitleItem4);
            toolTip4.Items.Add(toolTipItem4);
            this.labelControlTrackTypes.SuperTip = toolTip4;
            this.labelControlTrackTypes.TabIndex = 9;
            this.labelControlTrackTypes.Text = "Nur Klang:";
            // 
            // comboBoxEditFileFormat
            // 
            this.comboBoxEditFileFormat.Location = new System.Drawing.Point(63, 25);
            this.comboBoxEditFileFormat.Name = "comboBoxEditFileFormat";
            this.comboBoxEditFileFormat.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEditFileFormat.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxEditFileFormat.Size = new System.Drawing.Size(439, 20);
            this.comboBoxEditFileFormat.TabIndex = 1;
            this.comboBoxEditFileFormat.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditFileFormat_SelectedIndexChanged);
            // 
            // labelControlExport
            // 
            this.labelControlExport.Location = new System.Drawing.Point(75, 15);
            this.labelControlExport.Name = "labelControlExport";
            this.labelControlExport.Size = new System.Drawing.Size(51, 13);
            this.labelControlExport.TabIndex = 0;
            this.labelControlExport.Text = "Exportieren:";
            // 
            // checkEditPlaylist
            // 
            this.checkEditPlaylist.Location = new System.Drawing.Point(136, 12);
            this.checkEditPlaylist.Name = "checkEditPlaylist";
            this.checkEditPlaylist.Properties.AutoWidth = true;
            this.checkEditPlaylist.Properties.Caption = "Playlisten";
            this.checkEditPlaylist.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.checkEditPlaylist.Properties.RadioGroupIndex = 1;
            this.checkEditPlaylist.Size = new System.Drawing.Size(42, 19);
            toolTipTitleItem5.Text = "Playlisten";
            toolTipItem5.LeftIndent = 6;
            toolTipItem5.Text = "Exportiert die Mediendatenbank in einer anderen Darstellungsart, wie zum Beispiel" +
                " .csv";
            toolTip5.Items.Add(toolTipTitleItem5);
            toolTip5.Items.Add(toolTipItem5);
            this.checkEditPlaylist.SuperTip = toolTip5;
            this.checkEditPlaylist.TabIndex = 1;
            this.checkEditPlaylist.TabStop = false;
            this.checkEditPlaylist.CheckedChanged += new System.EventHandler(this.checkEditExportType_CheckedChanged);
            // 
            // checkEditDatabase
            // 
            this.checkEditDatabase.Location = new System.Drawing.Point(293, 12);
            this.checkEditDatabase.Name = "checkEditDatabase";
            this.checkEditDatabase.Properties.AutoWidth = true;
            this.checkEditDatabase.Properties.Caption = "Datenbank";
            this.checkEditDatabase.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.checkEditDatabase.Properties.RadioGroupIndex = 1;
            this.checkEditDatabase.Size = new System.Drawing.Size(36, 19);
            toolTipTitleItem6.Text = "Datenbank";
            toolTipItem6.LeftIndent = 6;
            toolTipItem6.Text = "Exportiert die Mediendatenbank in eine Datenbank, die mit Microsoft Access kompat" +
                "ibel ist.";
            toolTip6.Items.Add(toolTipTitleItem6);
            toolTip6.Items.Add(toolTipItem6);
            this.checkEditDatabase.SuperTip = toolTip6;
            this.checkEditDatabase.TabIndex = 4;
            this.checkEditDatabase.TabStop = false;
            this.checkEditDatabase.CheckedChanged += new System.EventHandler(this.checkEditExportType_CheckedChanged);
            // 
            // groupControlFileFormat
            // 
            this.groupControlFileFormat.Controls.Add(this.comboBoxEditFileFormat);
            this.groupControlFileFormat.Controls.Add(this.labelControlFileFormat);
            this.groupControlFileFormat.Location = new System.Drawing.Point(75, 145);
            this.groupControlFileFormat.Name = "groupControlFileFormat";
            this.groupControlFileFormat.Size = new System.Drawing.Size(507, 53);
            this.groupControlFileFormat.TabIndex = 15;
            this.groupControlFileFormat.Text = "Dateityp";
            this.groupControlFileFormat.Visible = false;
            // 
            // simpleButtonExport
            // 
            this.simpleButtonExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.simpleButtonExport.Enabled = false;
            this.simpleButtonExport.Location = new System.Drawing.Point(75, 209);
            this.simpleButtonExport.Name = "simpleButtonExport";
            this.simpleButtonExport.Size = new System.Drawing.Size(75, 23);
            this.simpleButtonExport.TabIndex = 16;
            this.simpleButtonExport.Text = "OK";
            this.simpleButtonExport.Click += new System.EventHandler(this.simpleButtonExport_Click);
            // 
            // labelControlStatus
            // 
            this.labelControlStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelControlStatus.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelControlStatus.Location = new System.Drawing.Point(266, 214);
            this.labelControlStatus.Name = "labelControlStatus";
            this.labelControlStatus.Size = new System.Drawing.Size(235, 13);
            this.labelControlStatus.TabIndex = 18;
            this.labelControlStatus.Text = "Erforderliche Informationen werden zusammengetragen.";
            this.labelControlStatus.Visible = false;
            // 
            // checkEditM3U
            // 
            this.checkEditM3U.Location = new System.Drawing.Point(188, 12);
            this.checkEditM3U.Name = "checkEditM3U";
            this.checkEditM3U.Properties.AutoWidth = true;
            this.checkEditM3U.Properties.Caption = "M3U";
            this.checkEditM3U.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.checkEditM3U.Properties.RadioGroupIndex = 1;
            this.checkEditM3U.Size = new System.Drawing.Size(44, 19);
            toolTipTitleItem7.Text = "M3U";
            toolTipItem7.LeftIndent = 6;
            toolTipItem7.Text = "Exportiert die Mediendatenbank in das M3U-Dateiformat.";
            toolTip7.Items.Add(toolTipTitleItem7);
            toolTip7.Items.Add(toolTipItem7);
            this.checkEditM3U.SuperTip = toolTip7;
            this.checkEditM3U.TabIndex = 2;
            this.checkEditM3U.TabStop = false;
            this.checkEditM3U.CheckedChanged += new System.EventHandler(this.checkEditExportType_CheckedChanged);
            // 
            // checkEditPFP
            // 
            this.checkEditPFP.Location = new System.Drawing.Point(242, 12);
            this.checkEditPFP.Name = "checkEditPFP";
            this.checkEditPFP.Properties.AutoWidth = true;
            this.checkEditPFP.Properties.Caption = "Pfp";
            this.checkEditPFP.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.checkEditPFP.Properties.RadioGroupIndex = 1;
            this.checkEditPFP.Size = new System.Drawing.Size(41, 19);
            toolTipTitleItem8.Text = "PFP";
            toolTipItem8.LeftIndent = 6;
            toolTipItem8.Text = "Exportiert die Mediendatenbank eine Datenbank, die mit PropFrexx Player kompatibe" +
                "l ist.";
            toolTip8.Items.Add(toolTipTitleItem8);
            toolTip8.Items.Add(toolTipItem8);
            this.checkEditPFP.SuperTip = toolTip8;
            this.checkEditPFP.TabIndex = 3;
            this.checkEditPFP.TabStop = false;
            this.checkEditPFP.CheckedChanged += new System.EventHandler(this.checkEditExportType_CheckedChanged);
            // 
            // comboBoxEditPathType
            // 
            this.comboBoxEditPathType.EditValue = "absolut";
            this.comboBoxEditPathType.Location = new System.Drawing.Point(266, 93);
            this.comboBoxEditPathType.Name = "comboBoxEditPathType";
            this.comboBoxEditPathType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEditPathType.Properties.DropDownRows = 3;
            this.comboBoxEditPathType.Properties.Items.AddRange(new object[] {
            "Relativ",
            "absolut",
            "UNC"});
            this.comboBoxEditPathType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxEditPathType.Size = new System.Drawing.Size(123, 20);
            this.comboBoxEditPathType.TabIndex = 11;
            // 
            // checkEditReadTags
            // 
            this.checkEditReadTags.EditValue = true;
            this.checkEditReadTags.Location = new System.Drawing.Point(395, 93);
            this.checkEditReadTags.Name = "checkEditReadTags";
            this.checkEditReadTags.Properties.AutoWidth = true;
            this.checkEditReadTags.Properties.Caption = "Fehlende tracks ersetzen";
            this.checkEditReadTags.Size = new System.Drawing.Size(115, 19);
            toolTipTitleItem9.Text = "Fehlende tracks ersetzen";
            toolTipItem9.LeftIndent = 6;
            toolTipItem9.Text = "Die Liste wird automatisch mit einem zufällig Song aufgefüllt, wenn der zuvor ausg" +
                "ewählte nicht gefunden wurde.";
            toolTip9.Items.Add(toolTipTitleItem9);
            toolTip9.Items.Add(toolTipItem9);
            this.checkEditReadTags.SuperTip = toolTip9;
            this.checkEditReadTags.TabIndex = 12;
            // 
            // backgroundWorkerExport
            // 
            this.backgroundWorkerExport.WorkerReportsProgress = true;
            this.backgroundWorkerExport.WorkerSupportsCancellation = true;
            this.backgroundWorkerExport.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerExport_DoWork);
            this.backgroundWorkerExport.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorkerExport_ProgressChanged);
            this.backgroundWorkerExport.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerExport_RunWorkerCompleted);
            // 
            // marqueeProgressBar
            // 
            this.marqueeProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.marqueeProgressBar.EditValue = 0;
            this.marqueeProgressBar.Location = new System.Drawing.Point(156, 212);
            this.marqueeProgressBar.Name = "marqueeProgressBar";
            this.marqueeProgressBar.Properties.Stopped = true;
            this.marqueeProgressBar.Size = new System.Drawing.Size(104, 17);
            this.marqueeProgressBar.TabIndex = 17;
            this.marqueeProgressBar.Visible = false;
            // 
            // labelControlSource
            // 
            this.labelControlSource.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelControlSource.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelControlSource.Location = new System.Drawing.Point(12, 44);
            this.labelControlSource.Name = "labelControlSource";
            this.labelControlSource.Size = new System.Drawing.Size(57, 13);
            toolTipTitleItem10.Text = "Playlisten";
            toolTipItem10.LeftIndent = 6;
            toolTipItem10.Text = "Legt fest, woher die Playlisten stammen sollen.";
            toolTip10.Items.Add(toolTipTitleItem10);
            toolTip10.Items.Add(toolTipItem10);
            this.labelControlSource.SuperTip = toolTip10;
            this.labelControlSource.TabIndex = 5;
            this.labelControlSource.Text = "Woher:";
            // 
            // buttonEditMediaLibraries
            // 
            this.buttonEditMediaLibraries.Location = new System.Drawing.Point(75, 41);
            this.buttonEditMediaLibraries.Name = "buttonEditMediaLibraries";
            toolTipTitleItem11.Text = "Plattenspieler Menü";
            toolTipItem11.LeftIndent = 6;
            toolTipItem11.Text = StringTable.Get(116048);
            toolTip11.Items.Add(toolTipTitleItem11);
            toolTip11.Items.Add(toolTipItem11);
            this.buttonEditMediaLibraries.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Right, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleLeft, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject2, "", StringTable.Get(111048), toolTip11, true)});
            this.buttonEditMediaLibraries.Properties.ReadOnly = true;
            this.buttonEditMediaLibraries.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.buttonEditMediaLibraries.Size = new System.Drawing.Size(507, 20);
            this.buttonEditMediaLibraries.TabIndex = 6;
            this.buttonEditMediaLibraries.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditMediaLibraries_ButtonClick);
            // 
            // dateEditModifiedAfter
            // 
            this.dateEditModifiedAfter.EditValue = new System.DateTime(2011, 1, 25, 8, 58, 57, 0);
            this.dateEditModifiedAfter.Location = new System.Drawing.Point(266, 119);
            this.dateEditModifiedAfter.Name = "dateEditModifiedAfter";
            this.dateEditModifiedAfter.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dateEditModifiedAfter.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.DateTimeAdvancingCaret;
            this.dateEditModifiedAfter.Properties.ShowWeekNumbers = true;
            this.dateEditModifiedAfter.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.dateEditModifiedAfter.Size = new System.Drawing.Size(123, 20);
            this.dateEditModifiedAfter.TabIndex = 14;
            // 
            // checkEditModifiedAfter
            // 
            this.checkEditModifiedAfter.Location = new System.Drawing.Point(151, 119);
            this.checkEditModifiedAfter.Name = "checkEditModifiedAfter";
            this.checkEditModifiedAfter.Properties.AutoWidth = true;
            this.checkEditModifiedAfter.Properties.Caption = "Geändert nach";
            this.checkEditModifiedAfter.Size = new System.Drawing.Size(108, 19);
            toolTipTitleItem12.Text = "Geändert nach";
            toolTipItem12.LeftIndent = 6;
            toolTipItem12.Text = "Exportiert nur die Titel des Mediums, die nach dem ausgewählten Datum geändert wu" +
                "rden.";
            toolTip12.Items.Add(toolTipTitleItem12);
            toolTip12.Items.Add(toolTipItem12);
            this.checkEditModifiedAfter.SuperTip = toolTip12;
            this.checkEditModifiedAfter.TabIndex = 13;
            // 
            // ExportMediaLibs
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.simpleButtonClose;
            this.ClientSize = new System.Drawing.Size(594, 244);
            this.Controls.Add(this.dateEditModifiedAfter);
            this.Controls.Add(this.checkEditModifiedAfter);
            this.Controls.Add(this.marqueeProgressBar);
            this.Controls.Add(this.checkEditReadTags);
            this.Controls.Add(this.comboBoxEditPathType);
            this.Controls.Add(this.labelControlStatus);
            this.Controls.Add(this.groupControlFileFormat);
            this.Controls.Add(this.checkEditM3U);
            this.Controls.Add(this.checkEditPFP);
            this.Controls.Add(this.checkEditDatabase);
            this.Controls.Add(this.checkEditPlaylist);
            this.Controls.Add(this.labelControlExport);
            this.Controls.Add(this.checkedComboBoxEditTrackTypes);
            this.Controls.Add(this.labelControlTrackTypes);
            this.Controls.Add(this.buttonEditMediaLibraries);
            this.Controls.Add(this.buttonEditTargetFile);
            this.Controls.Add(this.simpleButtonExport);
            this.Controls.Add(this.labelControlSource);
            this.Controls.Add(this.simpleButtonClose);
            this.Controls.Add(this.labelControlTarget);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExportMediaLibs";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Mediendatenbank exportieren";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.ExportMediaLibs_HelpButtonClicked);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ExportMediaLibs_FormClosing);
            this.Shown += new System.EventHandler(this.ExportMediaLibs_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditTargetFile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkedComboBoxEditTrackTypes.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditFileFormat.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditPlaylist.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditDatabase.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlFileFormat)).EndInit();
            this.groupControlFileFormat.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkEditM3U.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditPFP.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditPathType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditReadTags.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.marqueeProgressBar.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditMediaLibraries.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEditModifiedAfter.Properties.VistaTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEditModifiedAfter.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditModifiedAfter.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        // Nested Types
        private class ExportJob
        {
            // Fields
            private List<MediaLibraryLink> mediaLibLinks;
            private string targetFile;
            /// <summary>
            /// Internal so DoWork can pick the save path.
            /// </summary>
            internal ExportToType exportTo;
            /// <summary>
            /// Internal so DoWork can set the shared path settings before saving.
            /// </summary>
            internal ExportLocationType exportLocation;
            /// <summary>
            /// When set, entries that have no tags get their tag info read before they are added.
            /// </summary>
            private bool readMissingTags;
            /// <summary>
            /// DateTime.MinValue disables the modification-date test.
            /// </summary>
            private DateTime minDate;

            // Methods
            public ExportJob(List<MediaLibraryLink> mediaLibLinks, string targetFile, ExportToType exportToType, ExportLocationType exportLocation, bool readMissingTags, DateTime minDate)
            {
                this.targetFile = string.Empty;
                this.exportLocation = ExportLocationType.Absolute;
                this.readMissingTags = true;
                this.minDate = DateTime.MinValue;
                this.mediaLibLinks = mediaLibLinks;
                this.targetFile = targetFile;
                this.exportTo = exportToType;
                this.exportLocation = exportLocation;
                this.readMissingTags = readMissingTags;
                this.minDate = minDate;
            }

            private static bool IsTrackTypeAccepted(MediaEntry entry)
            {
                return (((AppConfig.Settings.Export_TracktypeFilter == null) || (entry == null)) || !Array.Exists<string>(AppConfig.Settings.Export_TracktypeFilter, new Predicate<string>(entry.EntryType.ToString().Equals)));
            }

            /// <summary>
            /// Makes two passes over the links: the first sums TrackCount of every resolvable
            /// library to get the total shown in progress texts, the second copies the accepted
            /// entries into a new library created for the target file. Links that resolve to null
            /// are skipped in both passes. A cancellation request ends either loop early and the
            /// partly filled library is returned; DoWork then discards it.
            /// </summary>
            public MediaLibrary CreateMediaLibrary(BackgroundWorker wrk)
            {
                MediaLibrary library = MediaLibrary.Create(this.targetFile, 0, true, true, false, false);
                int totalTracks = 0;
                foreach (MediaLibraryLink link in this.mediaLibLinks)
                {
                    if (wrk.CancellationPending)
                    {
                        break;
                    }
                    MediaLibrary library2 = link.ResolvedMediaLibrary(false);
                    if (library2 != null)
                    {
                        totalTracks += library2.TrackCount;
                    }
                }

                int processed = 0;
                foreach (MediaLibraryLink link in this.mediaLibLinks)
                {
                    if (wrk.CancellationPending)
                    {
                        break;
                    }
                    MediaLibrary library3 = link.ResolvedMediaLibrary(false);

                    if (library3 != null)
                    {
                        int trackCount = library3.TrackCount;
                        MediaEntry entry = null;

                        bool flag = false;
                        for (int i = 0; i < trackCount; i++)
                        {
                            if (wrk.CancellationPending)
                            {
                                break;
                            }
                            entry = library3.GetTrack(i, false);
                            // An entry is copied only if it is non-null, passes the track-type
                            // test and, when a date is set, its file was last written after
                            // minDate; any exception while reading the file date rejects the
                            // entry.
                            flag = (entry != null) && IsTrackTypeAccepted(entry);
                            if (flag && (this.minDate > DateTime.MinValue))
                            {
                                try
                                {
                                    flag = new FileInfo(entry.Filename).LastWriteTime > this.minDate;
                                }
                                catch
                                {
                                    flag = false;
                                }
                            }
                            if (flag)
                            {
                                if (this.readMissingTags && (entry.TAGs == null))
                                {
                                    entry.GetTagInfo(true, 0);
                                }
                                // A copied entry without a GUID gets a new one and its source
                                // library is marked modified, so the source is saved at the end of
                                // its pass and keeps the same GUID on later exports.
                                if (entry.GUID == Guid.Empty)
                                {
                                    library3.IsModified = true;
                                    entry.GUID = Guid.NewGuid();
                                }
                                library.AddEntry(entry);
                            }
                            // Counts every examined track, accepted or not, so the text reaches
                            // the total; it is sent every 10 tracks, for example "10 of 250", "20
                            // of 250".
                            processed++;
                            if ((processed % 10) == 0)
                            {
                                wrk.ReportProgress(10, string.Format(StringTable.Get(297446), processed, totalTracks));
                            }
                        }
                        if (library3.IsModified)
                        {
                            library3.Save();
                        }
                    }

                }
                return library;
            }



            // Nested Types
            internal enum ExportLocationType
            {
                /// <summary>
                /// Values must match the order of the path-type combo items, since the selected
                /// index is cast to this enum.
                /// </summary>
                Relative = 0,
                Absolute = 1,
                UNC = 2
            }

            internal enum ExportToType
            {
                CSV,
                M3U,
                PFP,
                DB
            }
        }
    }
}
