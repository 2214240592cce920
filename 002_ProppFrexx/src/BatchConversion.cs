/*
 * Runs a cancellable background pass over every track of a media library, rewriting each local
 * audio file's tags from the library entry, optionally embedding extended metadata and renaming
 * the file. The Convert button starts the worker and doubles as Stop. The worker reports progress
 * codes that the UI thread turns into status text, and the completion handler shows a summary and
 * unlocks the controls. The library reference is set by the constructor, read on the worker thread
 * and cleared on close only once the worker is idle.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraEditors;

using ProppFrexx;

namespace ProppFrexx
{
	public class BatchConversion: DevExpress.XtraEditors.XtraForm
	{
		/// <summary>
		/// Library whose Tracks are walked by the worker thread. Renames also write back into its
		/// entries' Filename.
		/// </summary>
		private MediaLibrary sourceLib;

		private System.ComponentModel.IContainer components;
		private DevExpress.XtraEditors.SimpleButton buttonCancel;
		private DevExpress.XtraEditors.SimpleButton buttonConvert;
		private DevExpress.XtraEditors.LabelControl labelStatus;
		private System.ComponentModel.BackgroundWorker backgroundWorker;
		private DevExpress.XtraEditors.MarqueeProgressBarControl progressBar;
		private DevExpress.XtraEditors.LabelControl labelLibrary;
		private DevExpress.XtraEditors.GroupControl groupSettings;
		private DevExpress.XtraEditors.ComboBoxEdit comboRename;
		private DevExpress.XtraEditors.LabelControl labelRename;
		private DevExpress.XtraEditors.CheckEdit checkSaveMetaData;

		public BatchConversion(MediaLibrary convertLib)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			sourceLib = convertLib;
			// The header label shows the library's ToString(), so a null convertLib throws here.
			this.labelLibrary.Text = convertLib.ToString();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			DevExpress.Utils.SuperToolTip superToolTip4 = new DevExpress.Utils.SuperToolTip();
			DevExpress.Utils.ToolTipTitleItem toolTipTitleItem3 = new DevExpress.Utils.ToolTipTitleItem();
			DevExpress.Utils.ToolTipItem toolTipItem3 = new DevExpress.Utils.ToolTipItem();
			DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
			DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
			DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
			DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
			DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
			DevExpress.Utils.ToolTipItem toolTipItem2 = new DevExpress.Utils.ToolTipItem();
			DevExpress.Utils.SuperToolTip superToolTip3 = new DevExpress.Utils.SuperToolTip();
			DevExpress.Utils.ToolTipTitleItem toolTipTitleItem4 = new DevExpress.Utils.ToolTipTitleItem();
			DevExpress.Utils.ToolTipItem toolTipItem4 = new DevExpress.Utils.ToolTipItem();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BatchConversion));
			this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
			this.buttonConvert = new DevExpress.XtraEditors.SimpleButton();
			this.labelStatus = new DevExpress.XtraEditors.LabelControl();
			this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
			this.progressBar = new DevExpress.XtraEditors.MarqueeProgressBarControl();
			this.labelLibrary = new DevExpress.XtraEditors.LabelControl();
			this.groupSettings = new DevExpress.XtraEditors.GroupControl();
			this.checkSaveMetaData = new DevExpress.XtraEditors.CheckEdit();
			this.comboRename = new DevExpress.XtraEditors.ComboBoxEdit();
			this.labelRename = new DevExpress.XtraEditors.LabelControl();
			((System.ComponentModel.ISupportInitialize)(this.progressBar.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupSettings)).BeginInit();
			this.groupSettings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.checkSaveMetaData.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboRename.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(507, 183);
			this.buttonCancel.Name = "t2M";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 17;
			this.buttonCancel.Text = "&Cancel";
			// 
			// buttonConvert
			// 
			this.buttonConvert.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.buttonConvert.Location = new System.Drawing.Point(12, 183);
			this.buttonConvert.Name = "B2Z";
			this.buttonConvert.Size = new System.Drawing.Size(75, 23);
			toolTipTitleItem3.Text = "Convert";
			toolTipItem3.LeftIndent = 6;
			toolTipItem3.Text = "Convert selected music files.";
			superToolTip4.Items.Add(toolTipTitleItem3);
			superToolTip4.Items.Add(toolTipItem3);
			this.buttonConvert.SuperTip = superToolTip4;
			this.buttonConvert.TabIndex = 14;
			this.buttonConvert.Text = "Convert";
			this.buttonConvert.Click += new System.EventHandler(this.buttonConvert_Click);
			// 
			// labelStatus
			// 
			this.labelStatus.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
			this.labelStatus.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.labelStatus.Location = new System.Drawing.Point(203, 188);
			this.labelStatus.Name = "S2w";
			this.labelStatus.Size = new System.Drawing.Size(298, 13);
			this.labelStatus.TabIndex = 16;
			this.labelStatus.Text = "Idle...";
			this.labelStatus.Visible = false;
			// 
			// backgroundWorker
			// 
			this.backgroundWorker.WorkerReportsProgress = true;
			this.backgroundWorker.WorkerSupportsCancellation = true;
			this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_DoWork);
			this.backgroundWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker_ProgressChanged);
			this.backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker_RunWorkerCompleted);
			// 
			// progressBar
			// 
			this.progressBar.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
			this.progressBar.EditValue = 0;
			this.progressBar.Location = new System.Drawing.Point(93, 186);
			this.progressBar.Name = "l29";
			this.progressBar.Properties.Stopped = true;
			this.progressBar.Size = new System.Drawing.Size(104, 17);
			this.progressBar.TabIndex = 15;
			this.progressBar.Visible = false;
			// 
			// labelLibrary
			// 
			this.labelLibrary.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.labelLibrary.Location = new System.Drawing.Point(12, 12);
			this.labelLibrary.Name = "G2b";
			this.labelLibrary.Size = new System.Drawing.Size(570, 13);
			toolTipTitleItem1.Text = "Library:";
			toolTipItem1.LeftIndent = 6;
			toolTipItem1.Text = "Library Name and Time";
			superToolTip1.Items.Add(toolTipTitleItem1);
			superToolTip1.Items.Add(toolTipItem1);
			this.labelLibrary.SuperTip = superToolTip1;
			this.labelLibrary.TabIndex = 5;
			this.labelLibrary.Text = "Library...";
			// 
			// groupSettings
			// 
			this.groupSettings.Controls.Add(this.checkSaveMetaData);
			this.groupSettings.Controls.Add(this.comboRename);
			this.groupSettings.Controls.Add(this.labelRename);
			this.groupSettings.Location = new System.Drawing.Point(12, 35);
			this.groupSettings.Name = "A2z";
			this.groupSettings.Size = new System.Drawing.Size(570, 138);
			this.groupSettings.TabIndex = 18;
			this.groupSettings.Text = "DSP Settings";
			// 
			// checkSaveMetaData
			// 
			this.checkSaveMetaData.Location = new System.Drawing.Point(106, 52);
			this.checkSaveMetaData.Name = "IWT";
			this.checkSaveMetaData.Properties.AutoWidth = true;
			this.checkSaveMetaData.Properties.Caption = "Embed metadata";
			this.checkSaveMetaData.Size = new System.Drawing.Size(138, 19);
			toolTipTitleItem2.Text = "Embed metadata";
			toolTipItem2.LeftIndent = 6;
			toolTipItem2.Text = "Also writes the extended track metadata into the file's tags.";
			superToolTip2.Items.Add(toolTipTitleItem2);
			superToolTip2.Items.Add(toolTipItem2);
			this.checkSaveMetaData.SuperTip = superToolTip2;
			this.checkSaveMetaData.TabIndex = 7;
			// 
			// comboRename
			// 
			this.comboRename.EditValue = "Unchanged";
			this.comboRename.Location = new System.Drawing.Point(108, 24);
			this.comboRename.Name = "lWA";
			this.comboRename.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboRename.Properties.DropDownRows = 9;
			this.comboRename.Properties.Items.AddRange(new object[] {
            "Unchanged",
            "No Standard Format",
            "Artist - Title (year)",
            "Artist - Album - Title",
            "Artist - Album - Title (year)",
            "Artist - Album - Number - Title",
            "Artist - Album - Number - Title (year)",
            "Artist - Title",
            "Artist - Number - Title",
            "Album - Title",
            "Number - Title",
            "Artist - Album - Genre - Title",
            "Artist - Album - Genre - Title (year)",
            "Artist - Album - Grouping - Genre - Title",
            "Artist - Album - Grouping - Genre - Title (year)",
            "Artist - Album - Number - Title (genre) (grouping)",
            "Artist - Album - Number - Title (genre) (grouping) (year)",
            "Album - Number - Artist - Title",
            "Album - Number - Artist - Title (year)",
            "Artist - Title (Album)",
            "Artist - Title (Album (Number))",
            "Artist - Title (year) (genre)",
            "Title - Genre - Year",
            "Number - Title - Artist"});
			this.comboRename.Size = new System.Drawing.Size(381, 20);
			this.comboRename.TabIndex = 6;
			// 
			// labelRename
			// 
			this.labelRename.Location = new System.Drawing.Point(5, 27);
			this.labelRename.Name = "BWI";
			this.labelRename.Size = new System.Drawing.Size(88, 13);
			toolTipTitleItem4.Text = "Rename to:";
			toolTipItem4.LeftIndent = 6;
			toolTipItem4.Text = resources.GetString("toolTipItem4.Text");
			superToolTip3.Items.Add(toolTipTitleItem4);
			superToolTip3.Items.Add(toolTipItem4);
			this.labelRename.SuperTip = superToolTip3;
			this.labelRename.TabIndex = 5;
			this.labelRename.Text = "Rename files:";
			// 
			// BatchConversion
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(594, 218);
			this.Controls.Add(this.groupSettings);
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.labelStatus);
			this.Controls.Add(this.buttonConvert);
			this.Controls.Add(this.labelLibrary);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BatchConversion";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Batch Convert";
			this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.HelpEvent);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Conversion_FormClosing);
			this.Shown += new System.EventHandler(this.BatchConversion_Shown);
			((System.ComponentModel.ISupportInitialize)(this.progressBar.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupSettings)).EndInit();
			this.groupSettings.ResumeLayout(false);
			this.groupSettings.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.checkSaveMetaData.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboRename.Properties)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Conversion related
		private void BatchConversion_Shown(object sender, System.EventArgs e)
		{
		}

		private void Conversion_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// While the worker runs, closing only requests cancellation and is refused. The user
			// must close again after RunWorkerCompleted has run.
			if(this.backgroundWorker.IsBusy)
			{
				this.buttonConvert.Enabled = false;
				this.backgroundWorker.CancelAsync();
				e.Cancel = true;
				return;
			}
			// The library reference is dropped only when no worker can still be enumerating it.
			sourceLib = null;
		}

		private void buttonConvert_Click(object sender, System.EventArgs e)
		{
			// A second click while busy acts as Stop. Disabling the button prevents repeated
			// cancel requests until RunWorkerCompleted re-enables it.
			if(this.backgroundWorker.IsBusy)
			{
				this.buttonConvert.Enabled = false;
				this.backgroundWorker.CancelAsync();
				return;
			}

			// The worker reads comboRename and checkSaveMetaData from its own thread, so the
			// settings are locked for the whole run.
			this.groupSettings.Enabled = false;

			this.progressBar.Visible = true;
			this.progressBar.Properties.Stopped = false;
			this.labelStatus.Visible = true;
			this.buttonConvert.Text = "Stop";

			this.backgroundWorker.RunWorkerAsync();
		}

		private void backgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			int nConverted = 0;
			BackgroundWorker worker = sender as BackgroundWorker;
			// ReportProgress values here are status codes, not percentages: 1 means preparing, 10
			// is sent per file with its filename, and 3 means finished.
			worker.ReportProgress(1);

			if(worker.CancellationPending == false)
			{
				foreach(MediaEntry entry in sourceLib.Tracks)
				{
					if(worker.CancellationPending == true)
						break;

					// Only existing local audio files are processed. URLs, special elements and
					// missing files are skipped silently and not counted.
					if(entry.IsAudioFile == true && entry.IsURL == false && entry.IsSpecialElement == false && File.Exists(entry.Filename) == true)
					{
						try
						{
							// The clone's tags are re-read from the file, and then only the
							// library values that are set overwrite them. Any exception in this
							// block skips the track without counting it.
							MediaEntry newTrack	= entry.Clone(false) as MediaEntry;

							newTrack.GetTagInfo(true, 0);

							worker.ReportProgress(10, entry.Filename);

							// set save orders:
							SaveMetaDataType saveType = SaveMetaDataType.SAVE_NONE;

							// Each non-empty text field adds SAVE_TAGs. Empty library fields leave
							// whatever the file already had.
							if(!String.IsNullOrEmpty(entry.Title))
							{
								saveType |= SaveMetaDataType.SAVE_TAGs;
								newTrack.Title = entry.Title;
							}
							if(!String.IsNullOrEmpty(entry.Artist))
							{
								saveType |= SaveMetaDataType.SAVE_TAGs;
								newTrack.Artist = entry.Artist;
							}
							if(!String.IsNullOrEmpty(entry.Album))
							{
								saveType |= SaveMetaDataType.SAVE_TAGs;
								newTrack.Album = entry.Album;
							}
							if(!String.IsNullOrEmpty(entry.Genre))
							{
								saveType |= SaveMetaDataType.SAVE_TAGs;
								newTrack.Genre = entry.Genre;
							}
							if(!String.IsNullOrEmpty(entry.Year))
							{
								saveType |= SaveMetaDataType.SAVE_TAGs;
								newTrack.Year = entry.Year;
							}
							if(!String.IsNullOrEmpty(entry.Grouping))
							{
								saveType |= SaveMetaDataType.SAVE_TAGs;
								newTrack.Grouping = entry.Grouping;
							}
							if(!String.IsNullOrEmpty(entry.Mood))
							{
								saveType |= SaveMetaDataType.SAVE_TAGs;
								newTrack.Mood = entry.Mood;
							}
							if(!String.IsNullOrEmpty(entry.Rating))
							{
								saveType |= SaveMetaDataType.SAVE_TAGs;
								newTrack.Rating = entry.Rating;
							}
							if(!String.IsNullOrEmpty(entry.ISRC))
							{
								saveType |= SaveMetaDataType.SAVE_TAGs;
								newTrack.ISRC = entry.ISRC;
							}
							if(!String.IsNullOrEmpty(entry.ModeratorText))
							{
								saveType |= SaveMetaDataType.SAVE_TAGs;
								newTrack.ModeratorText = entry.ModeratorText;
							}
							// A BPM below 1 is treated as unset, so the file's own BPM is kept.
							if(entry.BPM >= 1.0f)
							{
								saveType |= SaveMetaDataType.SAVE_BPM;
								newTrack.BPM = entry.BPM;
							}
							if(entry.EntryType != MediaEntry.EntryTypes.None)
							{
								saveType |= SaveMetaDataType.SAVE_METADATA;
								newTrack.EntryType = entry.EntryType;
							}
							// A space character, zero tempo values, a gain of 1.0 and ReplayGain
							// values of -1 all count as unset and add no SAVE_METADATA flag.
							if(entry.TrackEndIndicator != ' ')
							{
								saveType |= SaveMetaDataType.SAVE_METADATA;
								newTrack.TrackEndIndicator = entry.TrackEndIndicator;
							}
							if(entry.TrackStartIndicator != ' ')
							{
								saveType |= SaveMetaDataType.SAVE_METADATA;
								newTrack.TrackStartIndicator = entry.TrackStartIndicator;
							}
							if(entry.TempoStart != 0)
							{
								saveType |= SaveMetaDataType.SAVE_METADATA;
								newTrack.TempoStart = entry.TempoStart;
							}
							if(entry.TempoEnd != 0)
							{
								saveType |= SaveMetaDataType.SAVE_METADATA;
								newTrack.TempoEnd = entry.TempoEnd;
							}
							if(entry.Options != MediaEntry.ChannelOptions.None)
							{
								saveType |= SaveMetaDataType.SAVE_METADATA;
								newTrack.Options = entry.Options;
							}
							if(entry.Gain != 1.0f)
							{
								saveType |= SaveMetaDataType.SAVE_METADATA;
								newTrack.Gain = entry.Gain;
							}
							if(entry.Tempo != 0)
							{
								saveType |= SaveMetaDataType.SAVE_METADATA;
								newTrack.Tempo = entry.Tempo;
							}
							if(entry.ReplayGain != -1.0f)
							{
								saveType |= SaveMetaDataType.SAVE_METADATA;
								newTrack.ReplayGain = entry.ReplayGain;
							}
							if(entry.ReplayGainPeak != -1.0f)
							{
								saveType |= SaveMetaDataType.SAVE_METADATA;
								newTrack.ReplayGainPeak = entry.ReplayGainPeak;
							}
							// The track's metadata is serialized as UTF-8 into the proppfrexx tag
							// field. This happens only when the file has a tag object and the box
							// is ticked.
							if(newTrack.TAGs != null && this.checkSaveMetaData.Checked == true)
							{
								saveType |= SaveMetaDataType.SAVE_METADATA;
								newTrack.TAGs.proppfrexx = newTrack.SaveMetaDataToString(System.Text.Encoding.UTF8, true, false);
							}

							// rename?
							if(this.comboRename.Text != "Unchanged")
							{
								try
								{
									// the program's own pattern, else the chosen format's words as the TAG macros (%AB2035 title ... %AB2040 grouping, %AB2122 track number)
									string pattern = this.comboRename.Text == "No Standard Format" ? xP.Ga.Config.TAGToFilenamePattern : System.Text.RegularExpressions.Regex.Replace(this.comboRename.Text, "(?i)title|artist|album|year|genre|grouping|number", m => "%AB" + (m.Value.ToLower() == "number" ? 2122 : 2035 + Array.IndexOf(new[] { "title", "artist", "album", "year", "genre", "grouping" }, m.Value.ToLower())));
									// Example: "Artist - Title (year)" becomes "%AB2036 - %AB2035
									// (%AB2038)" before it is resolved against the clone's tags.
									string nFilename = FileComparer.ResolveTAGsToFilename(newTrack, pattern);
									// The move happens before either Filename is updated, so a
									// failed move leaves both the clone and the library entry
									// pointing at the old path.
									File.Move(entry.Filename, nFilename);
									newTrack.Filename = nFilename;
									entry.Filename = nFilename;
								}
								catch
								{
									// do not rename but save tags anyway
								}
							}

							// save our changes
							PlayerHelper.SaveTrackDataAsync(newTrack, saveType);

							// increment!
							nConverted++;
						}
						catch
						{
							// some error... no backup, no nothing anymore! That's why we work on a backuped copy!
						}
					}
				}
			}
			// Code 3 is also sent after a cancel, so the progress bar is always hidden.
			worker.ReportProgress(3);

			// Setting Cancel makes RunWorkerCompleted report Cancelled. In that case it does not
			// read Result.
			e.Cancel = worker.CancellationPending;
			e.Result = nConverted;
		}

		private void backgroundWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
			// The button is re-enabled here so that it can act as Stop, after buttonConvert_Click
			// relabelled it.
			if(e.ProgressPercentage == 1) {
				this.labelStatus.Text = "Preparing...";
				this.buttonConvert.Enabled = true;
			}
			else if(e.ProgressPercentage == 3) {
				this.labelStatus.Text = "Done.";
				this.progressBar.Properties.Stopped = true;
				this.progressBar.Visible = false;
			}
			else if(e.ProgressPercentage == 10) {
				// UserState carries the path of the file currently being processed.
				this.labelStatus.Text = e.UserState as string;
			}
		}

		private void backgroundWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			// Error is set only for exceptions outside the per-track try, for example while
			// enumerating the library.
			if(e.Error != null) {
				DevExpress.XtraEditors.XtraMessageBox.Show(this, e.Error.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
			else if(e.Cancelled == true) {
				DevExpress.XtraEditors.XtraMessageBox.Show(this, "Tag conversion was cancelled by the user; the operation was aborted.", "Cancelled!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			else {
				DevExpress.XtraEditors.XtraMessageBox.Show(this, String.Format("Conversion successfully done. {0} songs converted.", e.Result), "Done!", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}

			// These steps restore the idle state so another run can be started from the same
			// dialog.
			this.labelStatus.Visible = false;
			this.labelStatus.Text = "Idle...";
			this.buttonConvert.Enabled = true;
			this.buttonConvert.Text = "Convert";
			this.groupSettings.Enabled = true;
		}
		#endregion // Conversion related

		private void HelpEvent(object sender, System.ComponentModel.CancelEventArgs e)
		{
			HelpHelper.ShowHelp(this, this.Text);
			// Cancelling the event suppresses the form's default help-cursor behaviour. The help
			// topic is the window title.
			e.Cancel = true;
		}
	}
}
