namespace ProppFrexx
{
    public partial class OptionDialog
    {
        private DevExpress.XtraEditors.SimpleButton buttonTags;
        /// <summary>
        /// btnEditorConfig_Click shows MediaLibsDialog modally, owned by this dialog.
        /// </summary>
        private DevExpress.XtraEditors.SimpleButton btnEditorConfig;
    }
}
