/*
 * Shows and edits the track-metadata settings held in xP.Ga.Config. Load copies each setting into
 * its control, and the OK handler copies every control back. The designer gives OK a DialogResult,
 * so the form closes right after that handler runs. Cancel runs no handler, so the settings stay
 * unchanged.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace ProppFrexx
{
    public partial class OptionsTAGsDialog : XtraForm
    {
        public OptionsTAGsDialog()
        {
            InitializeComponent();
            // Fills the checked combo with the values of the AutoSaveMetaDataWhat enum. This has
            // to run after InitializeComponent, because the control exists only then, and before
            // Load, whose SetEditValue needs the items in place to check them.
            checkedComboBoxEditAutoSaveWhat.Properties.SetFlags(typeof(AutoSaveMetaDataWhat));
        }

        private void OptionsTAGsDialog_Load(object sender, EventArgs e)
        {
            checkEditSaveRiffBext.Checked = xP.Ga.Config.SaveRiffBext;
            checkEditSaveRiffCart.Checked = xP.Ga.Config.SaveRiffCart;
            checkEditUseBrokenLatin1.Checked = xP.Ga.Config.UseBrokenLatin1;
            checkEditUseRiffInfoUTF8.Checked = xP.Ga.Config.UseRiffInfoUTF8;
            checkEditUseFolderAsAlbum.Checked = xP.Ga.Config.UseFolderAsAlbumDefault;
            checkEditForceMetaDataReading.Checked = xP.Ga.Config.ForceMetaDataReading;
            checkEditIgnoreOlderMetaDataFile.Checked = xP.Ga.Config.IgnoreOlderMetaDataFile;
            // The stored value is a flags value, so each set bit checks its matching item in the
            // combo.
            checkedComboBoxEditAutoSaveWhat.SetEditValue(xP.Ga.Config.AutoSaveEventDataWhat);
            checkEditReadMetaDataFile.Checked = xP.Ga.Config.mAirListReadMetaDataFile;
            checkEditReadMetaDataTAG.Checked = xP.Ga.Config.mAirListReadMetaDataTAG;
            buttonEditJMDMetaDataFolder.Text = xP.Ga.Config.JMDMetaDataFolder;
            checkEditBSIReadMetaDataTAG.Checked = xP.Ga.Config.BSIReadMetaDataTAG;
            checkEditBWFReadCARTInfo.Checked = xP.Ga.Config.BWFReadCARTInfo;
            checkEditRadioDJReadMetaDataTAG.Checked = xP.Ga.Config.radioDJReadMetaDataTAG;
            checkEditRadioBOSSReadMetaDataTAG.Checked = xP.Ga.Config.RadioBOSSReadMetaDataTAG;
        }

        private void simpleButtonOK_Click(object sender, EventArgs e)
        {
            xP.Ga.Config.SaveRiffBext = checkEditSaveRiffBext.Checked;
            xP.Ga.Config.SaveRiffCart = checkEditSaveRiffCart.Checked;
            xP.Ga.Config.UseBrokenLatin1 = checkEditUseBrokenLatin1.Checked;
            xP.Ga.Config.UseRiffInfoUTF8 = checkEditUseRiffInfoUTF8.Checked;
            xP.Ga.Config.UseFolderAsAlbumDefault = checkEditUseFolderAsAlbum.Checked;
            xP.Ga.Config.ForceMetaDataReading = checkEditForceMetaDataReading.Checked;
            xP.Ga.Config.IgnoreOlderMetaDataFile = checkEditIgnoreOlderMetaDataFile.Checked;
            // EditValue holds the checked items combined back into one AutoSaveMetaDataWhat flags
            // value.
            xP.Ga.Config.AutoSaveEventDataWhat = (AutoSaveMetaDataWhat)checkedComboBoxEditAutoSaveWhat.EditValue;
            xP.Ga.Config.mAirListReadMetaDataFile = checkEditReadMetaDataFile.Checked;
            xP.Ga.Config.mAirListReadMetaDataTAG = checkEditReadMetaDataTAG.Checked;
            // The text is stored exactly as shown, with no check here that the folder exists, so
            // an empty string is also accepted.
            xP.Ga.Config.JMDMetaDataFolder = buttonEditJMDMetaDataFolder.Text;
            xP.Ga.Config.BSIReadMetaDataTAG = checkEditBSIReadMetaDataTAG.Checked;
            xP.Ga.Config.BWFReadCARTInfo = checkEditBWFReadCARTInfo.Checked;
            xP.Ga.Config.radioDJReadMetaDataTAG = checkEditRadioDJReadMetaDataTAG.Checked;
            xP.Ga.Config.RadioBOSSReadMetaDataTAG = checkEditRadioBOSSReadMetaDataTAG.Checked;
        }

        private void buttonEditJMDMetaDataFolder_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // The using block disposes the folder browser once it closes.
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.Description = AO.ON.bbQ(178030);
                // Passing this makes the options form the owner. The text changes only on OK, so a
                // cancelled browse keeps the old path.
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    buttonEditJMDMetaDataFolder.Text = dialog.SelectedPath;
                }
            }
        }

        private void OptionsTAGsDialog_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            HelpHelper.ShowHelp(this, Text);
            // Setting Cancel stops the default Windows Forms help-cursor mode after the help page
            // is shown.
            e.Cancel = true;
        }
    }
}
