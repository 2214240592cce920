/*
 * Lets the user edit three command strings and one soundbed (a file plus an attenuation) attached
 * to a MediaEntry under event keys -2, -3, -4 and -5. The constructor reads any existing event
 * entries into the public fields. Shown copies those fields into the controls. The OK click copies
 * the control values back into the fields and rewrites the entry's events. If the dialog is
 * cancelled, the fields and the entry keep their values. The two button handlers fill the edits
 * from a command builder or a shared file dialog.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace ProppFrexx
{
    public partial class TrackEventCommands : XtraForm
    {
        // Entry being edited
        MediaEntry mediaEntry;

        // Variables
        public string CommandLoading;
        public string CommandStopping;
        public string CommandPlaying;
        public string SoundbedTrack;
        /// <summary>
        /// This value is in decibels, while the stored soundbed keeps a linear gain, so it is
        /// converted on every read and write.
        /// </summary>
        public double SoundbedAttenuation;

        #region Constructors

        /// <summary>
        /// When entry is null, the fields keep their defaults and the OK click only updates the
        /// fields.
        /// </summary>
        public TrackEventCommands(MediaEntry entry)
        {
            // setup variables
            CommandLoading = string.Empty;
            CommandStopping = string.Empty;
            CommandPlaying = string.Empty;
            SoundbedTrack = string.Empty;
            SoundbedAttenuation = -18d;

            // init the form goodies
            InitializeComponent();

            // store the entry provided
            mediaEntry = entry;

            // grab the commands that we know of, so we can fill things in
            if (mediaEntry != null)
            {
                // get an entry for loading, and output it if it exists
                var evtEntry = mediaEntry.GetEventEntry(-2d);
                if (evtEntry != null)
                {
                    // If Data is not a string, "as" gives null, and Shown then puts null into the
                    // memo text.
                    CommandLoading = evtEntry.Data as string;
                }

                // get an entry for stopping, and output it if it exists
                evtEntry = mediaEntry.GetEventEntry(-3d);
                if (evtEntry != null)
                {
                    CommandStopping = evtEntry.Data as string;
                }

                // get an entry for playing, and output it if it exists
                evtEntry = mediaEntry.GetEventEntry(-4d);
                if (evtEntry != null)
                {
                    CommandPlaying = evtEntry.Data as string;
                }

                // get an entry for the soundbed, and output it if it exists
                evtEntry = mediaEntry.GetEventEntry(-5d);
                // The type check guards the cast below; a key -5 entry holding other data is
                // ignored and the defaults stay.
                if (evtEntry != null && evtEntry.Data is EventEntrySoundbed)
                {
                    EventEntrySoundbed sbEntry = (EventEntrySoundbed)evtEntry.Data;
                    SoundbedTrack = sbEntry.Filename;
                    // With a max level of 1 this is 20·log10(gain); for example, a gain of 0.5
                    // gives about -6.02 dB.
                    SoundbedAttenuation = Un4seen.Bass.Utils.LevelToDB(sbEntry.Gain, 1);
                }
            }

            // a playing command is only available for entries with a type below 200
            textControlCommandPlaying.Enabled = entry == null || (int)entry.EntryType < 200;
        }

        #endregion

        #region Events

        /// <summary>
        /// The controls are filled here rather than in the constructor, so a caller can change the
        /// public fields between construction and ShowDialog.
        /// </summary>
        private void TrackEventCommands_Shown(object sender, EventArgs e)
        {
            this.textControlCommandLoading.Text = CommandLoading;
            this.textControlCommandPlaying.Text = CommandPlaying;
            this.textControlCommandStopping.Text = CommandStopping;
            this.buttonFilename.Text = SoundbedTrack;
            this.spinAtt.Value = (decimal)SoundbedAttenuation;
        }

        /// <summary>
        /// This runs whether the dialog closes by OK, Cancel or the close box, with the current
        /// filename text, so a preview started from the soundbed field is ended.
        /// </summary>
        private void TrackEventCommands_FormClosing(object sender, FormClosingEventArgs e)
        {
            // tell the main form to stop quick monitoring the file from the dialog
            xP.Ga.MainForm.DoQuickMonitorCheckAndEject(this.buttonFilename.Text);
        }

        /// <summary>
        /// Each key is removed and then added again only when its text is non-empty, so clearing a
        /// field deletes that event; the keys must match the ones the constructor reads.
        /// </summary>
        private void okay_Click(object sender, EventArgs e)
        {
            CommandLoading = textControlCommandLoading.Text;
            CommandPlaying = textControlCommandPlaying.Text;
            CommandStopping = textControlCommandStopping.Text;
            SoundbedTrack = buttonFilename.Text;
            SoundbedAttenuation = (double)spinAtt.Value;

            if (mediaEntry != null)
            {
                mediaEntry.RemoveEventEntry(-2d);
                if (!string.IsNullOrEmpty(CommandLoading))
                {
                    mediaEntry.AddEventEntry(-2d, TrackEventType.ExecuteCommand, CommandLoading);
                }

                mediaEntry.RemoveEventEntry(-3d);
                if (!string.IsNullOrEmpty(CommandStopping))
                {
                    mediaEntry.AddEventEntry(-3d, TrackEventType.ExecuteCommand, CommandStopping);
                }

                mediaEntry.RemoveEventEntry(-4d);
                if (!string.IsNullOrEmpty(CommandPlaying))
                {
                    mediaEntry.AddEventEntry(-4d, TrackEventType.ExecuteCommand, CommandPlaying);
                }

                mediaEntry.RemoveEventEntry(-5d);
                if (!string.IsNullOrEmpty(SoundbedTrack))
                {
                    // This is the reverse of the constructor's conversion: -18 dB gives a linear
                    // gain of about 0.126, which is stored as a float.
                    mediaEntry.AddEventEntry(-5d, TrackEventType.SoundBed,
                        new EventEntrySoundbed((float)Un4seen.Bass.Utils.DBToLevel(SoundbedAttenuation, 1), SoundbedTrack));
                }
            }
        }

        private void OnButtonCommandDialogClick(object sender, ButtonPressedEventArgs e)
        {
            // Only the button with this tag opens the builder; other buttons on the memo are not
            // handled here.
            if ((e.Button.Tag as string) == AO.ON.bbQ(5966))
            {
                // find out which of our command edits was clicked
                MemoExEdit commandEdit = null;
                // All three memos share this handler, and the sender tells which one to update;
                // for any other sender the builder starts empty and its result is thrown away.
                if (sender == textControlCommandLoading || sender == textControlCommandPlaying || sender == textControlCommandStopping)
                {
                    commandEdit = (MemoExEdit)sender;
                }

                // let the user build the command, starting from the current text
                using (ControlCommandBuilder builder = new ControlCommandBuilder(commandEdit != null ? commandEdit.Text : string.Empty))
                {
                    if (builder.ShowDialog(this) == DialogResult.OK && commandEdit != null)
                    {
                        commandEdit.Text = builder.ControlCommandString;
                    }
                }
            }
        }

        private void OnButtonFilenameClick(object sender, ButtonPressedEventArgs e)
        {
            // The button with this tag previews the file; every other button on the edit opens the
            // file dialog.
            if ((e.Button.Tag as string) == AO.ON.bbQ(77762))
            {
                // preview the chosen file
                if (!string.IsNullOrEmpty(buttonFilename.Text))
                {
                    xP.Ga.MainForm.DoQuickMonitor(buttonFilename.Text, true);
                }
            }
            else
            {
                // set up the dialog from the stored props
                xP.Ga.MainForm.openFileDialog.Title = AO.ON.bbQ(224382);
                xP.Ga.MainForm.openFileDialog.Filter = xP.Ga.SupportedFileFilter;
                xP.Ga.MainForm.openFileDialog.Multiselect = false;
                xP.Ga.MainForm.openFileDialog.FileName = buttonFilename.Text;

                if (!string.IsNullOrEmpty(buttonFilename.Text))
                {
                    xP.Ga.MainForm.openFileDialog.InitialDirectory = Path.GetDirectoryName(buttonFilename.Text);
                }

                // show the dialog
                if (DialogResult.OK == xP.Ga.MainForm.openFileDialog.ShowDialog(this))
                {
                    buttonFilename.Text = xP.Ga.MainForm.openFileDialog.FileName;
                }
                else
                {
                    // Cancelling the file dialog clears the filename, so pressing OK afterwards
                    // removes the soundbed event.
                    buttonFilename.Text = string.Empty;
                }
            }
        }

        private void TrackEventCommands_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            HelpHelper.ShowHelp(this, this.Text);
            // Setting Cancel after opening help, keyed by the form title, stops the form's default
            // help-cursor mode.
            e.Cancel = true;
        }

        #endregion
    }
}
