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
            checkedComboBoxEditAutoSaveWhat.Properties.SetFlags(typeof(AutoSaveMetaDataWhat));
        }

        private void OptionsTAGsDialog_Load(object sender, EventArgs e)
        {
            checkEditSaveRiffBext.Checked = xP.Ga.wuu.SaveRiffBext;
            checkEditSaveRiffCart.Checked = xP.Ga.wuu.SaveRiffCart;
            checkEditUseBrokenLatin1.Checked = xP.Ga.wuu.UseBrokenLatin1;
            checkEditUseRiffInfoUTF8.Checked = xP.Ga.wuu.UseRiffInfoUTF8;
            checkEditUseFolderAsAlbum.Checked = xP.Ga.wuu.UseFolderAsAlbumDefault;
            checkEditForceMetaDataReading.Checked = xP.Ga.wuu.ForceMetaDataReading;
            checkEditIgnoreOlderMetaDataFile.Checked = xP.Ga.wuu.IgnoreOlderMetaDataFile;
            checkedComboBoxEditAutoSaveWhat.SetEditValue(xP.Ga.wuu.AutoSaveEventDataWhat);
            checkEditReadMetaDataFile.Checked = xP.Ga.wuu.mAirListReadMetaDataFile;
            checkEditReadMetaDataTAG.Checked = xP.Ga.wuu.mAirListReadMetaDataTAG;
            buttonEditJMDMetaDataFolder.Text = xP.Ga.wuu.JMDMetaDataFolder;
            checkEditBSIReadMetaDataTAG.Checked = xP.Ga.wuu.BSIReadMetaDataTAG;
            checkEditBWFReadCARTInfo.Checked = xP.Ga.wuu.BWFReadCARTInfo;
            checkEditRadioDJReadMetaDataTAG.Checked = xP.Ga.wuu.radioDJReadMetaDataTAG;
            checkEditRadioBOSSReadMetaDataTAG.Checked = xP.Ga.wuu.RadioBOSSReadMetaDataTAG;
        }

        private void simpleButtonOK_Click(object sender, EventArgs e)
        {
            xP.Ga.wuu.SaveRiffBext = checkEditSaveRiffBext.Checked;
            xP.Ga.wuu.SaveRiffCart = checkEditSaveRiffCart.Checked;
            xP.Ga.wuu.UseBrokenLatin1 = checkEditUseBrokenLatin1.Checked;
            xP.Ga.wuu.UseRiffInfoUTF8 = checkEditUseRiffInfoUTF8.Checked;
            xP.Ga.wuu.UseFolderAsAlbumDefault = checkEditUseFolderAsAlbum.Checked;
            xP.Ga.wuu.ForceMetaDataReading = checkEditForceMetaDataReading.Checked;
            xP.Ga.wuu.IgnoreOlderMetaDataFile = checkEditIgnoreOlderMetaDataFile.Checked;
            xP.Ga.wuu.AutoSaveEventDataWhat = (AutoSaveMetaDataWhat)checkedComboBoxEditAutoSaveWhat.EditValue;
            xP.Ga.wuu.mAirListReadMetaDataFile = checkEditReadMetaDataFile.Checked;
            xP.Ga.wuu.mAirListReadMetaDataTAG = checkEditReadMetaDataTAG.Checked;
            xP.Ga.wuu.JMDMetaDataFolder = buttonEditJMDMetaDataFolder.Text;
            xP.Ga.wuu.BSIReadMetaDataTAG = checkEditBSIReadMetaDataTAG.Checked;
            xP.Ga.wuu.BWFReadCARTInfo = checkEditBWFReadCARTInfo.Checked;
            xP.Ga.wuu.radioDJReadMetaDataTAG = checkEditRadioDJReadMetaDataTAG.Checked;
            xP.Ga.wuu.RadioBOSSReadMetaDataTAG = checkEditRadioBOSSReadMetaDataTAG.Checked;
        }

        private void buttonEditJMDMetaDataFolder_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.Description = AO.ON.bbQ(178030);
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    buttonEditJMDMetaDataFolder.Text = dialog.SelectedPath;
                }
            }
        }

        private void OptionsTAGsDialog_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            HelpHelper.ShowHelp(this, Text);
            e.Cancel = true;
        }
    }
}
