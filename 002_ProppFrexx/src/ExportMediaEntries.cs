/*
 * A dialog that exports the tracks of a media library to a CSV/XML file, an M3U/M3U8 playlist, a
 * PFP file or a database table. The constructor restores the last target and layout from the
 * application settings and checks the format option that matches the target's "DB:" prefix or
 * extension. The option, browse and layout handlers keep the target text consistent with the
 * chosen format, and cmdExport_SetState enables Export only when a format and a target are both
 * set. Clicking Export saves the settings, packs the UI choices into an ExportMediaEntriesMisc and
 * runs it on a BackgroundWorker, which copies the included tracks into a new library, saves it
 * under temporarily switched path settings and waits for a database save. ProgressChanged and
 * RunWorkerCompleted update the UI on progress codes 1, 2, 3 and 10, and the same button cancels
 * the run while the worker is busy.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;

namespace ProppFrexx
{
    public class ExportMediaEntries : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Holds the export layouts read from the formats file; its format names fill cbxCSVType,
        /// and optChangeCSVFormat_Click looks up the extension of the chosen layout here.
        /// </summary>
        private ProppFrexx.ImportExport.ImportExport ie;
        /// <summary>
        /// The library being exported. It is passed into each ExportMediaEntriesMisc and dropped
        /// when the form closes.
        /// </summary>
        private MediaLibrary medialib;

        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.LabelControl lblTarget;
        private DevExpress.XtraEditors.SimpleButton cmdCancel;
        private DevExpress.XtraEditors.ButtonEdit txtTargetFile;
        private System.Windows.Forms.SaveFileDialog sfdFilelist;
        private DevExpress.XtraEditors.CheckedComboBoxEdit lcTrackTypeFilter;
        private DevExpress.XtraEditors.LabelControl lblCSVType;
        private DevExpress.XtraEditors.LabelControl lblTrackTypeFilter;
        private DevExpress.XtraEditors.ComboBoxEdit cbxCSVType;
        private DevExpress.XtraEditors.LabelControl lblFormat;
        private DevExpress.XtraEditors.CheckEdit optFormatCSV;
        private DevExpress.XtraEditors.CheckEdit optFormatDB;
        private DevExpress.XtraEditors.GroupControl tlayParamCSV;
        private DevExpress.XtraEditors.SimpleButton cmdExport;
        private DevExpress.XtraEditors.LabelControl lblExportStatus;
        private DevExpress.XtraEditors.CheckEdit optFormatMedia3;
        private DevExpress.XtraEditors.CheckEdit optFormatPFP;
        private DevExpress.XtraEditors.ComboBoxEdit cbxLocationStyle;
        private DevExpress.XtraEditors.CheckEdit chbxCreateProperties;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private DevExpress.XtraEditors.MarqueeProgressBarControl progStatus;
        private DevExpress.XtraEditors.LabelControl lblMediaStats;


        /// <summary>
        /// 
        /// </summary>
        /// <param name="saveLib"></param>
        public ExportMediaEntries(MediaLibrary saveLib)
        {
            InitializeComponent();
            
            // reference to current database
            medialib = saveLib;

            // initialize info output
            lblMediaStats.Text = string.Format("Number of Tracks: {0} (Total: {1})", medialib.TrackCount, medialib.SumDuration);

            // The last target decides which format option starts checked. Checking an option fires
            // optExportType_Click from inside the constructor, which adjusts the target and shows
            // the CSV options group when CSV is checked.
            txtTargetFile.Text = Program.AppSettings.EXPORT_LastFileName;

            if (!String.IsNullOrEmpty(txtTargetFile.Text))
            {
                // "DB:" is the prefix selectTarget writes for database targets, so it is tested
                // before any extension.
                if (txtTargetFile.Text.StartsWith("DB:"))
                {
                    optFormatDB.Checked = true;
                }
                else if (txtTargetFile.Text.EndsWith(".M3U") || txtTargetFile.Text.EndsWith(".M3U8"))
                {
                    optFormatMedia3.Checked = true;
                }
                else if (txtTargetFile.Text.EndsWith(".PFP"))
                {
                    optFormatPFP.Checked = true;
                }
                else if (txtTargetFile.Text.EndsWith(".CSV") || txtTargetFile.Text.EndsWith(".XML"))
                {
                    optFormatCSV.Checked = true;
                }
                else
                {
                    // A target that matches no known format is dropped, so no option is checked
                    // and Export stays disabled.
                    txtTargetFile.Text = String.Empty;
                }
            }

            if (Program.AppSettings.Export_TracktypeFilter != null)
            {
                // The saved exclusion list is joined with ";" to restore the checked items;
                // cmdExport_Click splits the text back into an array.
                lcTrackTypeFilter.SetEditValue(string.Join(";", Program.AppSettings.Export_TracktypeFilter));
            }

            // Initialize Import/Export Format
            ie = new ProppFrexx.ImportExport.ImportExport(ProppFrexx_Tagger.ExportFormatsFile);
            if (ie != null)
            {
                // Each layout is listed by name, and cbxCSVType.Text is later passed to
                // ie.GetFormat to find the layout again.
                foreach (ProppFrexx.ImportExport.ImportExportFormat format in ie.Formats)
                {
                    cbxCSVType.Properties.Items.Add(format.Name);
                }
            }
            cbxCSVType.Text = Program.AppSettings.EXPORT_LastFileFormat;
        }


        private void frmMediaExport_Shown(object sender, EventArgs e)
        {
            // Runs once the dialog is visible, so a restored target already enables Export.
            cmdExport_SetState();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmMediaExport_FormClosing(object sender, FormClosingEventArgs e)
        {
            // reset references
            medialib = null;
            // Only the references are cleared here; the worker is not touched.
            ie = null;
        }

        /// <summary>
        /// Handle Click on Export Format selection
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void optExportType_Click(object sender, EventArgs e)
        {
            // Wired to CheckedChanged of all four format options, so it runs whenever any of them
            // changes state. The first matching branch wins. For example, switching "C:\x\lib.CSV"
            // to M3U yields "C:\x\lib.M3U", while a "DB:" target under a file format, or any file
            // target under DB, is cleared and the target chooser opens at once.
            this.txtTargetFile.Enabled = true;

            // The layout group only applies to CSV/XML exports, so it is hidden for the other
            // formats.
            this.tlayParamCSV.Visible = optFormatCSV.Checked;

            bool resetTarget = false;

            if (String.IsNullOrEmpty(txtTargetFile.Text))
            {
                resetTarget = true;
            }
            else if (optFormatDB.Checked == true && !txtTargetFile.Text.StartsWith("DB:"))
            {
                resetTarget = true;
            }
            else if (optFormatMedia3.Checked == true && txtTargetFile.Text.StartsWith("DB:"))
            {
                resetTarget = true;
            }
            else if (optFormatMedia3.Checked == true && (!txtTargetFile.Text.EndsWith(".M3U") && (!txtTargetFile.Text.EndsWith(".M3U8"))))
            {
                // ".M3U8" is accepted as is; any other extension is replaced with ".M3U".
                txtTargetFile.Text = System.IO.Path.ChangeExtension(txtTargetFile.Text, ".M3U");
            }
            else if (optFormatPFP.Checked == true && txtTargetFile.Text.StartsWith("DB:"))
            {
                resetTarget = true;
            }
            else if (optFormatPFP.Checked == true && (!txtTargetFile.Text.EndsWith(".PFP")))
            {
                txtTargetFile.Text = System.IO.Path.ChangeExtension(txtTargetFile.Text, ".PFP");
            }
            else if (optFormatCSV.Checked == true && txtTargetFile.Text.StartsWith("DB:"))
            {
                resetTarget = true;
            }
            else if (optFormatCSV.Checked == true && (!txtTargetFile.Text.EndsWith(".CSV") && (!txtTargetFile.Text.EndsWith(".XML"))))
            {
                txtTargetFile.Text = System.IO.Path.ChangeExtension(txtTargetFile.Text, ".CSV");
            }

            // An empty or mismatched target forces a new choice. If the user cancels that dialog
            // the target stays empty and Export stays disabled.
            if (resetTarget)
            {
                txtTargetFile.Text = string.Empty;
                selectTarget();
            }

            // Called after every change of the format or the target, so the button never allows an
            // export without both.
            cmdExport_SetState();
        }

        /// <summary>
        /// Enables the export button when a format and a target are set
        /// </summary>
        private void cmdExport_SetState()
        {
            cmdExport.Enabled = (optFormatCSV.Checked || optFormatMedia3.Checked || optFormatPFP.Checked || optFormatDB.Checked) && (!String.IsNullOrEmpty(txtTargetFile.Text));
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmdBrowseTarget_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // The button state is recomputed after browsing because the chosen target may now be
            // set.
            selectTarget();
            cmdExport_SetState();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void optChangeCSVFormat_Click(object sender, EventArgs e)
        {
            // Wired to SelectedIndexChanged of the layout combo. It only rewrites the target's
            // extension and never opens a dialog.
            if (ie != null && optFormatCSV.Checked)
            {
                ProppFrexx.ImportExport.ImportExportFormat result = ie.GetFormat(cbxCSVType.Text);
                if (result != null && !String.IsNullOrEmpty(txtTargetFile.Text))
                {
                    string fn = txtTargetFile.Text;
                    // For example, "out.CSV" with a layout whose extension is ".XML" becomes
                    // "out.XML", and "out" without an extension becomes "out.XML". An empty target
                    // is left alone.
                    if (!fn.EndsWith(result.Extension))
                    {
                        if (System.IO.Path.HasExtension(fn))
                        {
                            fn = System.IO.Path.ChangeExtension(fn, result.Extension);
                        }
                        else
                        {
                            fn = fn + result.Extension;
                        }
                    }
                    txtTargetFile.Text = fn;
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        private void selectTarget()
        {
            // One SaveFileDialog is shared by all file formats, so DefaultExt, Filter and
            // FilterIndex are set again on every call. Cancelling any dialog leaves the current
            // target unchanged.
            if (this.optFormatCSV.Checked)
            {
                this.sfdFilelist.DefaultExt = "CSV";
                this.sfdFilelist.Filter = "Comma seperated values (*.CSV)|*.CSV|PFP Fileformat Exchange (*.XML)|*.XML|All CSV / XML Files (*.csv, *.xml)|*.csv;*.xml";
                this.sfdFilelist.FilterIndex = 1;
                if (System.Windows.Forms.DialogResult.OK == this.sfdFilelist.ShowDialog(this))
                {
                    txtTargetFile.Text = sfdFilelist.FileName;
                }
            }
            else if (this.optFormatMedia3.Checked)
            {
                // Define Settings
                this.sfdFilelist.DefaultExt = "M3U";
                this.sfdFilelist.Filter = "Extended M3U Playlist (*.M3U)|*.M3U|Extended M3U8 (UTF8) Playlist (*.M3U8)|*.M3U8|All files (*.*)|*.*";
                // FilterIndex is 1-based, so 2 preselects the M3U8 filter.
                this.sfdFilelist.FilterIndex = 2;

                // Select File
                if (System.Windows.Forms.DialogResult.OK == this.sfdFilelist.ShowDialog(this))
                {
                    txtTargetFile.Text = sfdFilelist.FileName;                    
                }
            }
            else if (this.optFormatPFP.Checked)
            {
                // Define Settings
                this.sfdFilelist.DefaultExt = "PFP";
                this.sfdFilelist.Filter = "PFP Fileformat Exchange (*.XML)|*.PFP|All files (*.*)|*.*";
                this.sfdFilelist.FilterIndex = 1;

                // Select File
                if (System.Windows.Forms.DialogResult.OK == this.sfdFilelist.ShowDialog(this))
                {
                    txtTargetFile.Text = sfdFilelist.FileName;
                }
            }
            // Database
            else if (this.optFormatDB.Checked)
            {
                using (DatabaseConnection connectionDialog = new DatabaseConnection())
                {
                    connectionDialog.Title = "Export to Database";
                    if (connectionDialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                    {
                        // The "DB:" prefix marks the target as a database for the constructor and
                        // optExportType_Click. The connection string, table name and base
                        // directory follow it, separated by "/".
                        txtTargetFile.Text = string.Format("DB:{0}/{1}/{2}", connectionDialog.ConnectString, connectionDialog.TableName, connectionDialog.BaseDirectory);
                    }
                }
            }
        }


        /// <summary>
        /// Starts or cancels the export
        /// </summary>
        private void cmdExport_Click(object sender, EventArgs e)
        {
            /* *****************************************************
             * Practicly it is a Export Operation as:
             *  1. Read Medialib
             *  2. Export To File (now interruptable)
             * ***************************************************** */

            // Cancel Export 
            if (backgroundWorker1.IsBusy)
            {
                // While a run is active this button acts as Cancel. It is disabled so cancellation
                // is requested only once, and AsNewML stops at the next track when it sees
                // CancellationPending.
                cmdExport.Enabled = false;
                backgroundWorker1.CancelAsync();
            }
            // Start Export Process
            else
            {
                // Save Ui State
                {
                    // Disable Buttons
                    optFormatCSV.Enabled = false;
                    // The inputs are locked for the whole run because their values have already
                    // been copied into settings and into the ExportMediaEntriesMisc.
                    // RunWorkerCompleted unlocks them.
                    optFormatMedia3.Enabled = false;
                    optFormatPFP.Enabled = false;
                    optFormatDB.Enabled = false;
                    txtTargetFile.Enabled = false;
                    lcTrackTypeFilter.Enabled = false;
                    cbxLocationStyle.Enabled = false;
                    chbxCreateProperties.Enabled = false;
                    tlayParamCSV.Enabled = false;

                    // Show Progress
                    progStatus.Visible = true; progStatus.Properties.Stopped = false;
                    lblExportStatus.Visible = true;
                    cmdExport.Text = "&Cancel";
                }

                // Save Settings
                Program.AppSettings.EXPORT_LastFileName = txtTargetFile.Text;
                if (string.IsNullOrEmpty(lcTrackTypeFilter.Text))
                {
                    Program.AppSettings.Export_TracktypeFilter = null;
                }
                else
                {
                    // For example, "Music; Jingle" becomes "Music;Jingle" and then the array
                    // ["Music", "Jingle"]. Empty parts are dropped.
                    Program.AppSettings.Export_TracktypeFilter = lcTrackTypeFilter.Text.Replace("; ", ";").Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                }
                if(optFormatCSV.Checked)
                 { Program.AppSettings.EXPORT_LastFileFormat = cbxCSVType.Text; }

                // Collect Settings From UI
                ExportMediaEntriesMisc.ExportToType wantedtype = ExportMediaEntriesMisc.ExportToType.CSV;

                // CSV is the default value, so if no option were checked the run would be treated
                // as CSV.
                if (optFormatCSV.Checked)
                    wantedtype = ExportMediaEntriesMisc.ExportToType.CSV;
                else if (optFormatMedia3.Checked)
                    wantedtype = ExportMediaEntriesMisc.ExportToType.M3U;
                else if (optFormatPFP.Checked)
                    wantedtype = ExportMediaEntriesMisc.ExportToType.PFP;
                else if (optFormatDB.Checked)
                    wantedtype = ExportMediaEntriesMisc.ExportToType.DB;

                // The combo index is cast straight to ExportLocationType, which relies on the
                // items being in the order Relative, Absolute, UNC, matching the enum values 0, 1
                // and 2.
                ExportMediaEntriesMisc op = new ExportMediaEntriesMisc(medialib, txtTargetFile.Text, wantedtype, (ExportMediaEntriesMisc.ExportLocationType)cbxLocationStyle.SelectedIndex, chbxCreateProperties.Checked);

                // The settings object is the worker argument; DoWork reads it back from
                // e.Argument.
                backgroundWorker1.RunWorkerAsync(op);
            }
        }

        /// <summary>
        /// Perform The Export Operation, includes recreating neccessary Tags.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            // Reference Object
            var worker = sender as System.ComponentModel.BackgroundWorker;

            // get local settings
            ExportMediaEntriesMisc op = e.Argument as ExportMediaEntriesMisc;

            // still in task
            if (op != null)
            {
                // INIT:
                worker.ReportProgress(1);

                // Build List of Export Entries
                var woTags = op.AsNewML(worker);

                // We are still active
                if (!worker.CancellationPending)
                {
                    // Report Progess
                    worker.ReportProgress(2);

                    // SETUP OLD OPTIONS
                    // Machine save old mode
                    var was_UNC = Program.AppSettings.PLS_SaveUNCPaths;
                    // These are global settings that the save calls read, so their previous values
                    // are kept here and restored after the save, on both the success and the
                    // failure path.
                    var was_ABS = Program.AppSettings.PLS_SaveAbsolutePaths;

                    // Set to desired Output Mode
                    if (op.TracksPathType == ExportMediaEntriesMisc.ExportLocationType.Absolute)
                    {
                        // Path style mapping: Absolute sets UNC off and absolute on, UNC sets both
                        // on, and Relative sets both off.
                        Program.AppSettings.PLS_SaveUNCPaths = false;
                        Program.AppSettings.PLS_SaveAbsolutePaths = true;
                    }
                    else if (op.TracksPathType == ExportMediaEntriesMisc.ExportLocationType.UNC)
                    {
                        Program.AppSettings.PLS_SaveUNCPaths = true;
                        Program.AppSettings.PLS_SaveAbsolutePaths = true;
                    }
                    else
                    {
                        Program.AppSettings.PLS_SaveUNCPaths = false;
                        Program.AppSettings.PLS_SaveAbsolutePaths = false;
                    }


                    // SAVE NEW LIB
                    try
                    {
                        // Only CSV/XML targets are saved through the file object with an optional
                        // backup; every other type uses its own Save.
                        if (op.Type == ExportMediaEntriesMisc.ExportToType.CSV)
                        {
                            // File save, with a backup of an existing file if wanted
                            var fi = new FileInfo(woTags.Filename);

                            // The previous file is copied to "<name>_bak", overwriting an older
                            // backup. Copy failures are swallowed so a failed backup never stops
                            // the export.
                            if (Program.AppSettings.PLS_CreateBackup && fi.Exists)
                            {
                                try
                                {
                                    fi.CopyTo(fi.FullName + "_bak", true);
                                }
                                catch { }
                            }

                            ((MediaLibraryFile)woTags).SaveToFile(fi);

                        }
                        else
                        {
                            // Any exception from the save, including an InvalidCastException from
                            // the cast above, restores the path settings and is rethrown. It then
                            // reaches RunWorkerCompleted as e.Error.
                            woTags.Save();
                        }
                    }
                    catch
                    {
                        // Restore previous settings and report the error
                        Program.AppSettings.PLS_SaveUNCPaths = was_UNC;
                        Program.AppSettings.PLS_SaveAbsolutePaths = was_ABS;
                        throw;
                    }

                    // Restore previous settings
                    Program.AppSettings.PLS_SaveUNCPaths = was_UNC;
                    Program.AppSettings.PLS_SaveAbsolutePaths = was_ABS;

                    // If saved to database, wait till ready
                    if (woTags is MediaLibraryDB)
                    {
                        int time_available = 0;
                        // The wait polls every 5 seconds for at most TrackCount / 5 + 1 rounds.
                        // For example, 1000 tracks allow 201 rounds, about 1005 seconds. Fewer
                        // than 5 tracks give a slice of 0, so the loop ends after one sleep.
                        int time_slice = woTags.TrackCount / 5;

                        var mediaDB = (MediaLibraryDB)woTags;
                        while (mediaDB.IsSaving)
                        {
                            time_available++;
                            System.Threading.Thread.Sleep(5 * 1000);

                            if (time_available > time_slice)
                                break;
                        }

                        // After the wait, a write error text starting with "Error" is raised as an
                        // exception so the dialog shows it; any other text is ignored.
                        if (mediaDB.DB_WriteTimeoutError != null &&  mediaDB.DB_WriteTimeoutError.StartsWith("Error"))
                        {
                            throw new Exception(mediaDB.DB_WriteTimeoutError);
                        }
                    }
                }
                else
                {
                    // Marks the run as cancelled so RunWorkerCompleted shows the cancel message.
                    // Cancelling after this point is no longer possible, because progress code 2
                    // disables the button.
                    e.Cancel = true;
                }

                // Reported on both the saved and the cancelled path, but not when an exception
                // escapes. A null argument skips the whole block and reports nothing.
                worker.ReportProgress(3);
            }
        }

        /// <summary>
        /// Runs on the UI thread. The percentage is used as a step code (1 load, 2 write, 3 done,
        /// 10 text in UserState), not as a real percentage.
        /// </summary>
        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // 1. Starting Operation
            if (e.ProgressPercentage == 1)
            {
                lblExportStatus.Text = "Loading Tracks...";
            }
            // 2. Saving
            else if (e.ProgressPercentage == 2)
            {
                lblExportStatus.Text = @"Writing Result...";
                // Once writing starts the button is disabled, so the run can no longer be
                // cancelled.
                cmdExport.Enabled = false;
            }
            // 3. End of Operation
            else if (e.ProgressPercentage == 3)
            {
                lblExportStatus.Text = @"Finished.";
                progStatus.Properties.Stopped = true; progStatus.Visible = false;
            }
            // custom Progess
            else if (e.ProgressPercentage == 10)
            {
                lblExportStatus.Text = e.UserState as string;
            }
        }

        /// <summary>
        /// e.Error is checked first, so a failed run shows its message even if a cancel was
        /// requested.
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // error/cancel operation
            if (e.Error != null)
            {
                // Error occured.
                DevExpress.XtraEditors.XtraMessageBox.Show(this, e.Error.Message,
                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (e.Cancelled)
            {
                // Operation was cancelled.
                DevExpress.XtraEditors.XtraMessageBox.Show(this, "Export Cancelled by User! No Files will be created.",
                    "Cancelled", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                // Operation Yields result.
                DevExpress.XtraEditors.XtraMessageBox.Show(this, "Export completed successfully.",
                    "Completed", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            // Restore UI state.
            lblExportStatus.Visible = false;
            // Restores every control that cmdExport_Click locked, so the next run can start with
            // new settings.
            lblExportStatus.Text = "";
            cmdExport.Enabled = true;
            cmdExport.Text = "&Start";
            optFormatCSV.Enabled = true;
            optFormatMedia3.Enabled = true;
            optFormatPFP.Enabled = true;
            optFormatDB.Enabled = true;
            txtTargetFile.Enabled = true;
            lcTrackTypeFilter.Enabled = true;
            cbxLocationStyle.Enabled = true;
            chbxCreateProperties.Enabled = true;
            tlayParamCSV.Enabled = true;
        }

        private void frmMediaExport_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            HelpHelper.ShowHelp(this, this.Text);
            // Setting Cancel stops the default help cursor mode after the help has been shown.
            e.Cancel = true;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The designer components are disposed only on an explicit Dispose, not from a
            // finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout. It also wires the events: all four format options use
        /// optExportType_Click, the layout combo uses optChangeCSVFormat_Click, and the worker
        /// reports progress and supports cancellation.
        /// </summary>
        private void InitializeComponent()
        {
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem2 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip3 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem3 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem3 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip4 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem4 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem4 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip5 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem5 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem5 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip6 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem6 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem6 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip7 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem7 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem7 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip8 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem8 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem8 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip9 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem9 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem9 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip10 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem10 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem10 = new DevExpress.Utils.ToolTipItem();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportMediaEntries));
            this.lblTarget = new DevExpress.XtraEditors.LabelControl();
            this.cmdCancel = new DevExpress.XtraEditors.SimpleButton();
            this.txtTargetFile = new DevExpress.XtraEditors.ButtonEdit();
            this.sfdFilelist = new System.Windows.Forms.SaveFileDialog();
            this.lcTrackTypeFilter = new DevExpress.XtraEditors.CheckedComboBoxEdit();
            this.lblCSVType = new DevExpress.XtraEditors.LabelControl();
            this.lblTrackTypeFilter = new DevExpress.XtraEditors.LabelControl();
            this.cbxCSVType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.lblFormat = new DevExpress.XtraEditors.LabelControl();
            this.optFormatCSV = new DevExpress.XtraEditors.CheckEdit();
            this.optFormatDB = new DevExpress.XtraEditors.CheckEdit();
            this.tlayParamCSV = new DevExpress.XtraEditors.GroupControl();
            this.cmdExport = new DevExpress.XtraEditors.SimpleButton();
            this.lblExportStatus = new DevExpress.XtraEditors.LabelControl();
            this.optFormatMedia3 = new DevExpress.XtraEditors.CheckEdit();
            this.optFormatPFP = new DevExpress.XtraEditors.CheckEdit();
            this.cbxLocationStyle = new DevExpress.XtraEditors.ComboBoxEdit();
            this.chbxCreateProperties = new DevExpress.XtraEditors.CheckEdit();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.progStatus = new DevExpress.XtraEditors.MarqueeProgressBarControl();
            this.lblMediaStats = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.txtTargetFile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcTrackTypeFilter.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxCSVType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.optFormatCSV.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.optFormatDB.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tlayParamCSV)).BeginInit();
            this.tlayParamCSV.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.optFormatMedia3.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.optFormatPFP.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxLocationStyle.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chbxCreateProperties.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.progStatus.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // lblTarget
            // 
            this.lblTarget.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.lblTarget.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.lblTarget.Location = new System.Drawing.Point(12, 70);
            this.lblTarget.Name = "lblTarget";
            this.lblTarget.Size = new System.Drawing.Size(57, 13);
            toolTipTitleItem1.Text = "Target";
            toolTipItem1.LeftIndent = 6;
            toolTipItem1.Text = "The file or database the tracks are exported to.";
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            this.lblTarget.SuperTip = superToolTip1;
            this.lblTarget.TabIndex = 7;
            this.lblTarget.Text = "Target:";
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(507, 183);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 23);
            this.cmdCancel.TabIndex = 17;
            this.cmdCancel.Text = "&Close";
            // 
            // txtTargetFile
            // 
            this.txtTargetFile.Enabled = false;
            this.txtTargetFile.Location = new System.Drawing.Point(75, 67);
            this.txtTargetFile.Name = "txtTargetFile";
            this.txtTargetFile.Properties.Appearance.Options.UseTextOptions = true;
            this.txtTargetFile.Properties.Appearance.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisPath;
            toolTipTitleItem2.Text = "Browse";
            toolTipItem2.LeftIndent = 6;
            toolTipItem2.Text = "Select the export target.";
            superToolTip2.Items.Add(toolTipTitleItem2);
            superToolTip2.Items.Add(toolTipItem2);
            this.txtTargetFile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, "", "Browse", superToolTip2, true)});
            this.txtTargetFile.Properties.ReadOnly = true;
            this.txtTargetFile.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.txtTargetFile.Size = new System.Drawing.Size(507, 20);
            this.txtTargetFile.TabIndex = 8;
            this.txtTargetFile.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.cmdBrowseTarget_ButtonClick);
            // 
            // sfdFilelist
            // 
            this.sfdFilelist.DefaultExt = "CSV";
            this.sfdFilelist.Filter = "Comma seperated values (*.CSV)|*.CSV|All files (*.*)|*.*";
            this.sfdFilelist.RestoreDirectory = true;
            this.sfdFilelist.SupportMultiDottedExtensions = true;
            this.sfdFilelist.Title = "Select Export Target";
            // 
            // lcTrackTypeFilter
            // 
            this.lcTrackTypeFilter.EditValue = "";
            this.lcTrackTypeFilter.Location = new System.Drawing.Point(75, 93);
            this.lcTrackTypeFilter.Name = "lcTrackTypeFilter";
            this.lcTrackTypeFilter.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.lcTrackTypeFilter.Size = new System.Drawing.Size(185, 20);
            this.lcTrackTypeFilter.TabIndex = 10;
            // 
            // lblCSVType
            // 
            this.lblCSVType.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.lblCSVType.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.lblCSVType.Location = new System.Drawing.Point(5, 28);
            this.lblCSVType.Name = "lblCSVType";
            this.lblCSVType.Size = new System.Drawing.Size(52, 13);
            toolTipTitleItem3.Text = "Layout";
            toolTipItem3.LeftIndent = 6;
            toolTipItem3.Text = "The column layout used for the CSV or XML export.";
            superToolTip3.Items.Add(toolTipTitleItem3);
            superToolTip3.Items.Add(toolTipItem3);
            this.lblCSVType.SuperTip = superToolTip3;
            this.lblCSVType.TabIndex = 0;
            this.lblCSVType.Text = "Layout:";
            // 
            // lblTrackTypeFilter
            // 
            this.lblTrackTypeFilter.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.lblTrackTypeFilter.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.lblTrackTypeFilter.Location = new System.Drawing.Point(12, 96);
            this.lblTrackTypeFilter.Name = "lblTrackTypeFilter";
            this.lblTrackTypeFilter.Size = new System.Drawing.Size(57, 13);
            toolTipTitleItem4.Text = "Exclude";
            toolTipItem4.LeftIndent = 6;
            toolTipItem4.Text = "Tracks of the checked types are not exported.";
            superToolTip4.Items.Add(toolTipTitleItem4);
            superToolTip4.Items.Add(toolTipItem4);
            this.lblTrackTypeFilter.SuperTip = superToolTip4;
            this.lblTrackTypeFilter.TabIndex = 9;
            this.lblTrackTypeFilter.Text = "Exclude:";
            // 
            // cbxCSVType
            // 
            this.cbxCSVType.Location = new System.Drawing.Point(63, 25);
            this.cbxCSVType.Name = "cbxCSVType";
            this.cbxCSVType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbxCSVType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cbxCSVType.Size = new System.Drawing.Size(439, 20);
            this.cbxCSVType.TabIndex = 1;
            this.cbxCSVType.SelectedIndexChanged += new System.EventHandler(this.optChangeCSVFormat_Click);
            // 
            // lblFormat
            // 
            this.lblFormat.Location = new System.Drawing.Point(75, 15);
            this.lblFormat.Name = "lblFormat";
            this.lblFormat.Size = new System.Drawing.Size(51, 13);
            this.lblFormat.TabIndex = 0;
            this.lblFormat.Text = "Export to:";
            // 
            // optFormatCSV
            // 
            this.optFormatCSV.Location = new System.Drawing.Point(136, 12);
            this.optFormatCSV.Name = "optFormatCSV";
            this.optFormatCSV.Properties.AutoWidth = true;
            this.optFormatCSV.Properties.Caption = "CSV";
            this.optFormatCSV.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.optFormatCSV.Properties.RadioGroupIndex = 1;
            this.optFormatCSV.Size = new System.Drawing.Size(42, 19);
            toolTipTitleItem5.Text = "CSV / XML";
            toolTipItem5.LeftIndent = 6;
            toolTipItem5.Text = "Exports the tracks to a CSV or XML file.";
            superToolTip5.Items.Add(toolTipTitleItem5);
            superToolTip5.Items.Add(toolTipItem5);
            this.optFormatCSV.SuperTip = superToolTip5;
            this.optFormatCSV.TabIndex = 1;
            this.optFormatCSV.TabStop = false;
            this.optFormatCSV.CheckedChanged += new System.EventHandler(this.optExportType_Click);
            // 
            // optFormatDB
            // 
            this.optFormatDB.Location = new System.Drawing.Point(293, 12);
            this.optFormatDB.Name = "optFormatDB";
            this.optFormatDB.Properties.AutoWidth = true;
            this.optFormatDB.Properties.Caption = "DB";
            this.optFormatDB.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.optFormatDB.Properties.RadioGroupIndex = 1;
            this.optFormatDB.Size = new System.Drawing.Size(36, 19);
            toolTipTitleItem6.Text = "Database";
            toolTipItem6.LeftIndent = 6;
            toolTipItem6.Text = "Exports the tracks to a database table.";
            superToolTip6.Items.Add(toolTipTitleItem6);
            superToolTip6.Items.Add(toolTipItem6);
            this.optFormatDB.SuperTip = superToolTip6;
            this.optFormatDB.TabIndex = 4;
            this.optFormatDB.TabStop = false;
            this.optFormatDB.CheckedChanged += new System.EventHandler(this.optExportType_Click);
            // 
            // tlayParamCSV
            // 
            this.tlayParamCSV.Controls.Add(this.cbxCSVType);
            this.tlayParamCSV.Controls.Add(this.lblCSVType);
            this.tlayParamCSV.Location = new System.Drawing.Point(75, 119);
            this.tlayParamCSV.Name = "tlayParamCSV";
            this.tlayParamCSV.Size = new System.Drawing.Size(507, 53);
            this.tlayParamCSV.TabIndex = 13;
            this.tlayParamCSV.Text = "CSV / XML Options";
            this.tlayParamCSV.Visible = false;
            // 
            // cmdExport
            // 
            this.cmdExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdExport.Enabled = false;
            this.cmdExport.Location = new System.Drawing.Point(75, 183);
            this.cmdExport.Name = "cmdExport";
            this.cmdExport.Size = new System.Drawing.Size(75, 23);
            this.cmdExport.TabIndex = 14;
            this.cmdExport.Text = "&Export";
            this.cmdExport.Click += new System.EventHandler(this.cmdExport_Click);
            // 
            // lblExportStatus
            // 
            this.lblExportStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblExportStatus.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.lblExportStatus.Location = new System.Drawing.Point(266, 188);
            this.lblExportStatus.Name = "lblExportStatus";
            this.lblExportStatus.Size = new System.Drawing.Size(235, 13);
            this.lblExportStatus.TabIndex = 16;
            this.lblExportStatus.Text = "";
            this.lblExportStatus.Visible = false;
            // 
            // optFormatMedia3
            // 
            this.optFormatMedia3.Location = new System.Drawing.Point(188, 12);
            this.optFormatMedia3.Name = "optFormatMedia3";
            this.optFormatMedia3.Properties.AutoWidth = true;
            this.optFormatMedia3.Properties.Caption = "M3U";
            this.optFormatMedia3.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.optFormatMedia3.Properties.RadioGroupIndex = 1;
            this.optFormatMedia3.Size = new System.Drawing.Size(44, 19);
            toolTipTitleItem7.Text = "M3U Playlist";
            toolTipItem7.LeftIndent = 6;
            toolTipItem7.Text = "Exports the tracks to an extended M3U playlist.";
            superToolTip7.Items.Add(toolTipTitleItem7);
            superToolTip7.Items.Add(toolTipItem7);
            this.optFormatMedia3.SuperTip = superToolTip7;
            this.optFormatMedia3.TabIndex = 2;
            this.optFormatMedia3.TabStop = false;
            this.optFormatMedia3.CheckedChanged += new System.EventHandler(this.optExportType_Click);
            // 
            // optFormatPFP
            // 
            this.optFormatPFP.Location = new System.Drawing.Point(242, 12);
            this.optFormatPFP.Name = "optFormatPFP";
            this.optFormatPFP.Properties.AutoWidth = true;
            this.optFormatPFP.Properties.Caption = "PFP";
            this.optFormatPFP.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.optFormatPFP.Properties.RadioGroupIndex = 1;
            this.optFormatPFP.Size = new System.Drawing.Size(41, 19);
            toolTipTitleItem8.Text = "PFP Playlist";
            toolTipItem8.LeftIndent = 6;
            toolTipItem8.Text = "Exports the tracks to a PFP exchange file.";
            superToolTip8.Items.Add(toolTipTitleItem8);
            superToolTip8.Items.Add(toolTipItem8);
            this.optFormatPFP.SuperTip = superToolTip8;
            this.optFormatPFP.TabIndex = 3;
            this.optFormatPFP.TabStop = false;
            this.optFormatPFP.CheckedChanged += new System.EventHandler(this.optExportType_Click);
            // 
            // cbxLocationStyle
            // 
            this.cbxLocationStyle.EditValue = "Absolute Paths";
            this.cbxLocationStyle.Location = new System.Drawing.Point(266, 93);
            this.cbxLocationStyle.Name = "cbxLocationStyle";
            this.cbxLocationStyle.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbxLocationStyle.Properties.DropDownRows = 3;
            this.cbxLocationStyle.Properties.Items.AddRange(new object[] {
            "Relative Paths",
            "Absolute Paths",
            "UNC Paths"});
            this.cbxLocationStyle.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cbxLocationStyle.Size = new System.Drawing.Size(123, 20);
            this.cbxLocationStyle.TabIndex = 11;
            // 
            // chbxCreateProperties
            // 
            this.chbxCreateProperties.EditValue = true;
            this.chbxCreateProperties.Location = new System.Drawing.Point(395, 93);
            this.chbxCreateProperties.Name = "chbxCreateProperties";
            this.chbxCreateProperties.Properties.AutoWidth = true;
            this.chbxCreateProperties.Properties.Caption = "Read missing Tags";
            this.chbxCreateProperties.Size = new System.Drawing.Size(115, 19);
            toolTipTitleItem9.Text = "Read missing Tags";
            toolTipItem9.LeftIndent = 6;
            toolTipItem9.Text = "Reads the tags of tracks which have no tag info yet before exporting them.";
            superToolTip9.Items.Add(toolTipTitleItem9);
            superToolTip9.Items.Add(toolTipItem9);
            this.chbxCreateProperties.SuperTip = superToolTip9;
            this.chbxCreateProperties.TabIndex = 12;
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerReportsProgress = true;
            this.backgroundWorker1.WorkerSupportsCancellation = true;
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // progStatus
            // 
            this.progStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.progStatus.EditValue = 0;
            this.progStatus.Location = new System.Drawing.Point(156, 186);
            this.progStatus.Name = "progStatus";
            this.progStatus.Properties.Stopped = true;
            this.progStatus.Size = new System.Drawing.Size(104, 17);
            this.progStatus.TabIndex = 15;
            this.progStatus.Visible = false;
            // 
            // lblMediaStats
            // 
            this.lblMediaStats.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.lblMediaStats.Location = new System.Drawing.Point(75, 44);
            this.lblMediaStats.Name = "lblMediaStats";
            this.lblMediaStats.Size = new System.Drawing.Size(507, 13);
            toolTipTitleItem10.Text = "Media Library";
            toolTipItem10.LeftIndent = 6;
            toolTipItem10.Text = "Number and total duration of the tracks in the media library.";
            superToolTip10.Items.Add(toolTipTitleItem10);
            superToolTip10.Items.Add(toolTipItem10);
            this.lblMediaStats.SuperTip = superToolTip10;
            this.lblMediaStats.TabIndex = 5;
            this.lblMediaStats.Text = "Number of Tracks:";
            // 
            // ExportMediaEntries
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(594, 218);
            this.Controls.Add(this.progStatus);
            this.Controls.Add(this.chbxCreateProperties);
            this.Controls.Add(this.cbxLocationStyle);
            this.Controls.Add(this.lblExportStatus);
            this.Controls.Add(this.tlayParamCSV);
            this.Controls.Add(this.optFormatMedia3);
            this.Controls.Add(this.optFormatPFP);
            this.Controls.Add(this.optFormatDB);
            this.Controls.Add(this.optFormatCSV);
            this.Controls.Add(this.lblFormat);
            this.Controls.Add(this.lcTrackTypeFilter);
            this.Controls.Add(this.lblTrackTypeFilter);
            this.Controls.Add(this.txtTargetFile);
            this.Controls.Add(this.cmdExport);
            this.Controls.Add(this.lblMediaStats);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.lblTarget);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExportMediaEntries";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Export Media Library";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmMediaExport_HelpButtonClicked);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMediaExport_FormClosing);
            this.Shown += new System.EventHandler(this.frmMediaExport_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.txtTargetFile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcTrackTypeFilter.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxCSVType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.optFormatCSV.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.optFormatDB.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tlayParamCSV)).EndInit();
            this.tlayParamCSV.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.optFormatMedia3.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.optFormatPFP.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxLocationStyle.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chbxCreateProperties.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.progStatus.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// Settings of one export run and collecting of the tracks to export
        /// </summary>
        private class ExportMediaEntriesMisc
        {
            /// <summary>
            /// The library the tracks are read from; AsNewML walks it by index.
            /// </summary>
            internal MediaLibrary MediaLib;
            /// <summary>
            /// The export target, either a file name or a "DB:" string. It is passed to
            /// MediaLibrary.Create when the new library is built.
            /// </summary>
            private string fileName = string.Empty;
            /// <summary>
            /// Read by DoWork to choose between the CSV file save and the generic Save.
            /// </summary>
            internal ExportToType Type;
            /// <summary>
            /// Read by DoWork to set the global path settings before saving.
            /// </summary>
            internal ExportLocationType TracksPathType = ExportLocationType.Absolute;
            /// <summary>
            /// When true, AsNewML reads tags for entries that have none before adding them.
            /// </summary>
            private bool createProperties = true;

            /// <summary>
            /// Captures all UI choices on the UI thread, so the worker never reads a control.
            /// </summary>
            public ExportMediaEntriesMisc(MediaLibrary mediaLib, string fileName, ExportToType type, ExportLocationType tracksPathType, bool createProperties)
            {
                this.MediaLib = mediaLib;
                this.fileName = fileName;
                this.Type = type;
                this.TracksPathType = tracksPathType;
                this.createProperties = createProperties;
            }

            /// <summary>
            /// True, if the track type of the entry is not excluded by the filter
            /// </summary>
            private static bool IsIncluded(MediaEntry entry)
            {
                // An entry is excluded only when the filter holds exactly its EntryType name,
                // compared case-sensitively with string.Equals. A null filter or a null entry
                // counts as included.
                if (Program.AppSettings.Export_TracktypeFilter == null || entry == null || !Array.Exists<string>(Program.AppSettings.Export_TracktypeFilter, new Predicate<string>(entry.EntryType.ToString().Equals)))
                {
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Builds a new media library with all tracks to export
            /// </summary>
            public MediaLibrary AsNewML(BackgroundWorker worker)
            {
                // DoWork saves the CSV result as a MediaLibraryFile and waits when it is a
                // MediaLibraryDB, so the type Create returns for this target decides how the
                // result is saved.
                MediaLibrary result = MediaLibrary.Create(fileName, 0, true, true, false, false);
                int processed = 0;
                int total = MediaLib.TrackCount;
                MediaEntry entry = null;
                for (int i = 0; i < total; i++)
                {
                    // A cancel stops the copy and returns the partial library, which DoWork then
                    // leaves unsaved.
                    if (worker.CancellationPending)
                    {
                        break;
                    }
                    entry = MediaLib.GetTrack(i, false);
                    // Null and excluded entries are skipped but still counted, so the progress
                    // text runs up to the full track count.
                    if (entry != null && IsIncluded(entry))
                    {
                        if (createProperties && entry.TAGs == null)
                        {
                            entry.GetTagInfo(true, 0);
                        }
                        // An empty GUID is replaced with a new one on the entry before it is
                        // added.
                        if (entry.GUID == Guid.Empty)
                        {
                            entry.GUID = Guid.NewGuid();
                        }
                        result.AddEntry(entry);
                    }
                    processed++;
                    // Progress text is sent every 10 tracks. For example, 25 tracks report "10 of
                    // 25" and "20 of 25" only.
                    if (processed % 10 == 0)
                    {
                        worker.ReportProgress(10, string.Format("Loading Tracks... ({0} of {1})", processed, total));
                    }
                }
                return result;
            }

            /// <summary>
            /// The values match the index order of the location combo, so the cast in
            /// cmdExport_Click depends on that order.
            /// </summary>
            internal enum ExportLocationType
            {
                Relative = 0,
                Absolute = 1,
                UNC = 2
            }

            /// <summary>
            /// Set from the checked format option in cmdExport_Click. Only CSV changes the save
            /// path in DoWork.
            /// </summary>
            internal enum ExportToType
            {
                CSV = 0,
                M3U = 1,
                PFP = 2,
                DB = 3
            }
        }
    }
}
