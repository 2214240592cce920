/*
 * Holds a dialog that shows five auto-edit flags from AppRuntime.Config as check boxes and writes
 * them back only when OK is clicked. Cancel closes without writing, so the config keeps its
 * earlier values. Each of the five hyperlink handlers follows one sequence: it saves one runtime
 * store to disk, opens a LineEdit dialog on a file under the user root directory, and reloads that
 * store only if the editor returns OK.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraBars.Ribbon;
using DevExpress.Utils;
using ProppFrexx.UI;
using Audio.Runtime;

namespace ProppFrexx
{
    public partial class OptionDialogDefaultValues : XtraForm
    {
        public OptionDialogDefaultValues()
        {
            // The check boxes are created here, so this call must come before they are read or
            // set.
            InitializeComponent();

            // The check boxes start from the current config, so opening and cancelling the dialog
            // changes nothing.
            checkEditGenre.Checked = AppRuntime.Config.ListGenreAutoEdit;
            checkEditContentGroup.Checked = AppRuntime.Config.ListGroupingAutoEdit;
            checkEditMood.Checked = AppRuntime.Config.ListMoodAutoEdit;
            checkEditEnergy.Checked = AppRuntime.Config.ListEnergyAutoEdit;
            checkEditStyle.Checked = AppRuntime.Config.ListStyleAutoEdit;
        }

        /// <summary>
        /// This runs on the OK click, before the dialog closes with its OK result.
        /// </summary>
        private void simpleButtonOK_Click(object sender, EventArgs e)
        {
            AppRuntime.Config.ListGenreAutoEdit = checkEditGenre.Checked;
            AppRuntime.Config.ListGroupingAutoEdit = checkEditContentGroup.Checked;
            AppRuntime.Config.ListMoodAutoEdit = checkEditMood.Checked;
            AppRuntime.Config.ListEnergyAutoEdit = checkEditEnergy.Checked;
            AppRuntime.Config.ListStyleAutoEdit = checkEditStyle.Checked;
        }

        private void OptionForm_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            HelpHelper.ShowHelp(this, this.Text);
            // Cancelling the event stops the form from entering its built-in help mode after the
            // custom help has been shown.
            e.Cancel = true;
        }

        private void hyperlinkLabelControl1_Click(object sender, EventArgs e)
        {
            // Saving first writes the in-memory settings to disk, so the editor opens the current
            // content. A failed save is ignored, and the editor still opens.
            try
            {
                AppRuntime.SaveSettings();
            }
            catch { }

            // The file name comes from the string table and is combined with the per-user root
            // directory.
            string filePath = Path.Combine(PFLPlayer.AppUserRootDirectory, Localization.StringTable.GetString(21422));
            using (LineEdit importForm = new LineEdit(
                filePath,
                Localization.StringTable.GetString(57664),
                null))
            {
                // Settings are reloaded only when the editor reports OK, so a cancelled edit
                // leaves the in-memory state as it was. Load errors are swallowed.
                if (importForm.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        AppRuntime.LoadSettings();
                    }
                    catch
                    { }
                }
            }
        }

        private void hyperlinkLabelControl2_Click(object sender, EventArgs e)
        {
            // Follows the same save, edit, reload sequence as the first link, applied to the
            // history store.
            try
            {
                AppRuntime.SaveHistory();
            }
            catch { }

            string filePath = Path.Combine(PFLPlayer.AppUserRootDirectory, Localization.StringTable.GetString(24444));
            using (LineEdit importForm = new LineEdit(
                filePath,
                Localization.StringTable.GetString(57708),
                null))
            {
                if (importForm.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        AppRuntime.LoadHistory();
                    }
                    catch
                    { }
                }
            }
        }

        private void hyperlinkLabelControl3_Click(object sender, EventArgs e)
        {
            // Follows the same save, edit, reload sequence, applied to the favorites store.
            try
            {
                AppRuntime.SaveFavorites();
            }
            catch { }

            string filePath = Path.Combine(PFLPlayer.AppUserRootDirectory, Localization.StringTable.GetString(24480));
            using (LineEdit importForm = new LineEdit(
                filePath,
                Localization.StringTable.GetString(57758),
                null))
            {
                if (importForm.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        AppRuntime.LoadFavorites();
                    }
                    catch
                    { }
                }
            }
        }

        private void hyperlinkLabelControl4_Click(object sender, EventArgs e)
        {
            // Follows the same save, edit, reload sequence, applied to the blocked store.
            try
            {
                AppRuntime.SaveBlocked();
            }
            catch { }

            string filePath = Path.Combine(PFLPlayer.AppUserRootDirectory, Localization.StringTable.GetString(24508));
            using (LineEdit importForm = new LineEdit(
                filePath,
                Localization.StringTable.GetString(57800),
                null))
            {
                if (importForm.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        AppRuntime.LoadBlocked();
                    }
                    catch
                    { }
                }
            }
        }

        private void hyperlinkLabelControl5_Click(object sender, EventArgs e)
        {
            // Follows the same save, edit, reload sequence, applied to the recent store.
            try
            {
                AppRuntime.SaveRecent();
            }
            catch { }

            string filePath = Path.Combine(PFLPlayer.AppUserRootDirectory, Localization.StringTable.GetString(24538));
            using (LineEdit importForm = new LineEdit(
                filePath,
                Localization.StringTable.GetString(57844),
                null))
            {
                if (importForm.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        AppRuntime.LoadRecent();
                    }
                    catch
                    { }
                }
            }
        }
    }
}
