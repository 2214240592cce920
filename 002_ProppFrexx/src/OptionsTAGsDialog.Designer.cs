namespace ProppFrexx
{
    partial class OptionsTAGsDialog
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Forms Designer generated code

        private void InitializeComponent()
        {
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsTAGsDialog));
            DevExpress.Utils.SuperToolTip superToolTip8 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem8 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem8 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip9 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem9 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem9 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip10 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem10 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem10 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip11 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem11 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem11 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip12 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem12 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem12 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip13 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem13 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem13 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip14 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem14 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem14 = new DevExpress.Utils.ToolTipItem();
            this.simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonOK = new DevExpress.XtraEditors.SimpleButton();
            this.groupControlReadMetaData = new DevExpress.XtraEditors.GroupControl();
            this.checkEditBWFReadCARTInfo = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditBSIReadMetaDataTAG = new DevExpress.XtraEditors.CheckEdit();
            this.buttonEditJMDMetaDataFolder = new DevExpress.XtraEditors.ButtonEdit();
            this.labelControlJMDMetaDataFolder = new DevExpress.XtraEditors.LabelControl();
            this.labelControlReadMetaDataInfo = new DevExpress.XtraEditors.LabelControl();
            this.checkEditReadMetaDataTAG = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditReadMetaDataFile = new DevExpress.XtraEditors.CheckEdit();
            this.groupControlRiff = new DevExpress.XtraEditors.GroupControl();
            this.checkEditUseFolderAsAlbum = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditUseRiffInfoUTF8 = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditUseBrokenLatin1 = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditSaveRiffCart = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditSaveRiffBext = new DevExpress.XtraEditors.CheckEdit();
            this.groupControlSoundFileMetaData = new DevExpress.XtraEditors.GroupControl();
            this.checkedComboBoxEditAutoSaveWhat = new DevExpress.XtraEditors.CheckedComboBoxEdit();
            this.labelControlAutoSaveWhat = new DevExpress.XtraEditors.LabelControl();
            this.checkEditIgnoreOlderMetaDataFile = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditForceMetaDataReading = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditRadioDJReadMetaDataTAG = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditRadioBOSSReadMetaDataTAG = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlReadMetaData)).BeginInit();
            this.groupControlReadMetaData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditBWFReadCARTInfo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditBSIReadMetaDataTAG.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditJMDMetaDataFolder.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditReadMetaDataTAG.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditReadMetaDataFile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlRiff)).BeginInit();
            this.groupControlRiff.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUseFolderAsAlbum.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUseRiffInfoUTF8.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUseBrokenLatin1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditSaveRiffCart.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditSaveRiffBext.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlSoundFileMetaData)).BeginInit();
            this.groupControlSoundFileMetaData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkedComboBoxEditAutoSaveWhat.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditIgnoreOlderMetaDataFile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditForceMetaDataReading.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditRadioDJReadMetaDataTAG.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditRadioBOSSReadMetaDataTAG.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // simpleButtonCancel
            // 
            this.simpleButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.simpleButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.simpleButtonCancel.Location = new System.Drawing.Point(377, 345);
            this.simpleButtonCancel.Name = "simpleButtonCancel";
            this.simpleButtonCancel.Size = new System.Drawing.Size(75, 23);
            this.simpleButtonCancel.TabIndex = 4;
            this.simpleButtonCancel.Text = "Ca&ncel";
            // 
            // simpleButtonOK
            // 
            this.simpleButtonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.simpleButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.simpleButtonOK.Location = new System.Drawing.Point(296, 345);
            this.simpleButtonOK.Name = "simpleButtonOK";
            this.simpleButtonOK.Size = new System.Drawing.Size(75, 23);
            this.simpleButtonOK.TabIndex = 3;
            this.simpleButtonOK.Text = "&OK";
            this.simpleButtonOK.Click += new System.EventHandler(this.simpleButtonOK_Click);
            // 
            // groupControlReadMetaData
            // 
            this.groupControlReadMetaData.Controls.Add(this.checkEditRadioBOSSReadMetaDataTAG);
            this.groupControlReadMetaData.Controls.Add(this.checkEditRadioDJReadMetaDataTAG);
            this.groupControlReadMetaData.Controls.Add(this.checkEditBWFReadCARTInfo);
            this.groupControlReadMetaData.Controls.Add(this.checkEditBSIReadMetaDataTAG);
            this.groupControlReadMetaData.Controls.Add(this.buttonEditJMDMetaDataFolder);
            this.groupControlReadMetaData.Controls.Add(this.labelControlJMDMetaDataFolder);
            this.groupControlReadMetaData.Controls.Add(this.labelControlReadMetaDataInfo);
            this.groupControlReadMetaData.Controls.Add(this.checkEditReadMetaDataTAG);
            this.groupControlReadMetaData.Controls.Add(this.checkEditReadMetaDataFile);
            this.groupControlReadMetaData.Location = new System.Drawing.Point(12, 179);
            this.groupControlReadMetaData.Name = "groupControlReadMetaData";
            this.groupControlReadMetaData.Size = new System.Drawing.Size(440, 160);
            this.groupControlReadMetaData.TabIndex = 2;
            this.groupControlReadMetaData.Text = "Read MetaData from Files";
            // 
            // checkEditBWFReadCARTInfo
            // 
            this.checkEditBWFReadCARTInfo.Location = new System.Drawing.Point(5, 130);
            this.checkEditBWFReadCARTInfo.Name = "checkEditBWFReadCARTInfo";
            this.checkEditBWFReadCARTInfo.Properties.AutoWidth = true;
            this.checkEditBWFReadCARTInfo.Properties.Caption = "Read MetaData from Wave CART chunks";
            this.checkEditBWFReadCARTInfo.Size = new System.Drawing.Size(125, 19);
            toolTipTitleItem1.Text = "Read MetaData from Wave CART chunks";
            toolTipItem1.LeftIndent = 6;
            toolTipItem1.Text = AO.ON.bbQ(178324);
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            this.checkEditBWFReadCARTInfo.SuperTip = superToolTip1;
            this.checkEditBWFReadCARTInfo.TabIndex = 6;
            // 
            // checkEditBSIReadMetaDataTAG
            // 
            this.checkEditBSIReadMetaDataTAG.Location = new System.Drawing.Point(5, 105);
            this.checkEditBSIReadMetaDataTAG.Name = "checkEditBSIReadMetaDataTAG";
            this.checkEditBSIReadMetaDataTAG.Properties.AutoWidth = true;
            this.checkEditBSIReadMetaDataTAG.Properties.Caption = "Read MetaData from Wave BroadcastSound Info";
            this.checkEditBSIReadMetaDataTAG.Size = new System.Drawing.Size(183, 19);
            toolTipTitleItem2.Text = AO.ON.bbQ(178704);
            toolTipItem2.LeftIndent = 6;
            toolTipItem2.Text = AO.ON.bbQ(178750);
            superToolTip2.Items.Add(toolTipTitleItem2);
            superToolTip2.Items.Add(toolTipItem2);
            this.checkEditBSIReadMetaDataTAG.SuperTip = superToolTip2;
            this.checkEditBSIReadMetaDataTAG.TabIndex = 5;
            // 
            // buttonEditJMDMetaDataFolder
            // 
            this.buttonEditJMDMetaDataFolder.Location = new System.Drawing.Point(68, 74);
            this.buttonEditJMDMetaDataFolder.Name = "buttonEditJMDMetaDataFolder";
            this.buttonEditJMDMetaDataFolder.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.buttonEditJMDMetaDataFolder.Size = new System.Drawing.Size(245, 20);
            this.buttonEditJMDMetaDataFolder.TabIndex = 3;
            this.buttonEditJMDMetaDataFolder.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditJMDMetaDataFolder_ButtonClick);
            // 
            // labelControlJMDMetaDataFolder
            // 
            this.labelControlJMDMetaDataFolder.Location = new System.Drawing.Point(5, 77);
            this.labelControlJMDMetaDataFolder.Name = "labelControlJMDMetaDataFolder";
            this.labelControlJMDMetaDataFolder.Size = new System.Drawing.Size(57, 13);
            toolTipTitleItem3.Text = AO.ON.bbQ(179042);
            toolTipItem3.LeftIndent = 6;
            toolTipItem3.Text = AO.ON.bbQ(179066);
            superToolTip3.Items.Add(toolTipTitleItem3);
            superToolTip3.Items.Add(toolTipItem3);
            this.labelControlJMDMetaDataFolder.SuperTip = superToolTip3;
            this.labelControlJMDMetaDataFolder.TabIndex = 2;
            this.labelControlJMDMetaDataFolder.Text = "Folder path";
            // 
            // labelControlReadMetaDataInfo
            // 
            this.labelControlReadMetaDataInfo.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.labelControlReadMetaDataInfo.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this.labelControlReadMetaDataInfo.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelControlReadMetaDataInfo.Enabled = false;
            this.labelControlReadMetaDataInfo.Location = new System.Drawing.Point(319, 24);
            this.labelControlReadMetaDataInfo.Name = "labelControlReadMetaDataInfo";
            this.labelControlReadMetaDataInfo.Size = new System.Drawing.Size(116, 73);
            this.labelControlReadMetaDataInfo.TabIndex = 2;
            this.labelControlReadMetaDataInfo.Text = "Reads the title, artist, album, date and comment for the files to assist in creat" +
    "ing playlists.";
            // 
            // checkEditReadMetaDataTAG
            // 
            this.checkEditReadMetaDataTAG.EditValue = true;
            this.checkEditReadMetaDataTAG.Location = new System.Drawing.Point(5, 49);
            this.checkEditReadMetaDataTAG.Name = "checkEditReadMetaDataTAG";
            this.checkEditReadMetaDataTAG.Properties.AutoWidth = true;
            this.checkEditReadMetaDataTAG.Properties.Caption = "Read TAG metadata from \"<Filename>_TAG.txt\" files (jMetaDecode)";
            this.checkEditReadMetaDataTAG.Size = new System.Drawing.Size(199, 19);
            toolTipTitleItem4.Text = AO.ON.bbQ(179662);
            toolTipItem4.LeftIndent = 6;
            toolTipItem4.Text = AO.ON.bbQ(179718);
            superToolTip4.Items.Add(toolTipTitleItem4);
            superToolTip4.Items.Add(toolTipItem4);
            this.checkEditReadMetaDataTAG.SuperTip = superToolTip4;
            this.checkEditReadMetaDataTAG.TabIndex = 1;
            // 
            // checkEditReadMetaDataFile
            // 
            this.checkEditReadMetaDataFile.EditValue = true;
            this.checkEditReadMetaDataFile.Location = new System.Drawing.Point(5, 25);
            this.checkEditReadMetaDataFile.Name = "checkEditReadMetaDataFile";
            this.checkEditReadMetaDataFile.Properties.AutoWidth = true;
            this.checkEditReadMetaDataFile.Properties.Caption = "Read TAG metadata from \"<Filename>.aircheck_event.E\" files (AirList)";
            this.checkEditReadMetaDataFile.Size = new System.Drawing.Size(201, 19);
            toolTipTitleItem5.Text = "Read TAG metadata from \"<Filename>.aircheck_event.E\" files (AirList)";
            toolTipItem5.LeftIndent = 6;
            toolTipItem5.Text = AO.ON.bbQ(180132);
            superToolTip5.Items.Add(toolTipTitleItem5);
            superToolTip5.Items.Add(toolTipItem5);
            this.checkEditReadMetaDataFile.SuperTip = superToolTip5;
            this.checkEditReadMetaDataFile.TabIndex = 0;
            // 
            // groupControlRiff
            // 
            this.groupControlRiff.Controls.Add(this.checkEditUseFolderAsAlbum);
            this.groupControlRiff.Controls.Add(this.checkEditUseRiffInfoUTF8);
            this.groupControlRiff.Controls.Add(this.checkEditUseBrokenLatin1);
            this.groupControlRiff.Controls.Add(this.checkEditSaveRiffCart);
            this.groupControlRiff.Controls.Add(this.checkEditSaveRiffBext);
            this.groupControlRiff.Location = new System.Drawing.Point(12, 12);
            this.groupControlRiff.Name = "groupControlRiff";
            this.groupControlRiff.Size = new System.Drawing.Size(440, 76);
            this.groupControlRiff.TabIndex = 0;
            this.groupControlRiff.Text = "RIFF INFO, BEXT and CART options";
            // 
            // checkEditUseFolderAsAlbum
            // 
            this.checkEditUseFolderAsAlbum.Location = new System.Drawing.Point(277, 49);
            this.checkEditUseFolderAsAlbum.Name = "checkEditUseFolderAsAlbum";
            this.checkEditUseFolderAsAlbum.Properties.AutoWidth = true;
            this.checkEditUseFolderAsAlbum.Properties.Caption = "Only use the directory path as album";
            this.checkEditUseFolderAsAlbum.Size = new System.Drawing.Size(157, 19);
            toolTipTitleItem6.Text = "Only use the directory path as album";
            toolTipItem6.LeftIndent = 6;
            toolTipItem6.Text = AO.ON.bbQ(180594);
            superToolTip6.Items.Add(toolTipTitleItem6);
            superToolTip6.Items.Add(toolTipItem6);
            this.checkEditUseFolderAsAlbum.SuperTip = superToolTip6;
            this.checkEditUseFolderAsAlbum.TabIndex = 4;
            // 
            // checkEditUseRiffInfoUTF8
            // 
            this.checkEditUseRiffInfoUTF8.Location = new System.Drawing.Point(164, 49);
            this.checkEditUseRiffInfoUTF8.Name = "checkEditUseRiffInfoUTF8";
            this.checkEditUseRiffInfoUTF8.Properties.AutoWidth = true;
            this.checkEditUseRiffInfoUTF8.Properties.Caption = "Force UTF-8 encoding";
            this.checkEditUseRiffInfoUTF8.Size = new System.Drawing.Size(90, 19);
            toolTipTitleItem7.Text = AO.ON.bbQ(180924);
            toolTipItem7.LeftIndent = 6;
            toolTipItem7.Text = resources.GetString(AO.ON.bbQ(74200));
            superToolTip7.Items.Add(toolTipTitleItem7);
            superToolTip7.Items.Add(toolTipItem7);
            this.checkEditUseRiffInfoUTF8.SuperTip = superToolTip7;
            this.checkEditUseRiffInfoUTF8.TabIndex = 3;
            // 
            // checkEditUseBrokenLatin1
            // 
            this.checkEditUseBrokenLatin1.Location = new System.Drawing.Point(164, 25);
            this.checkEditUseBrokenLatin1.Name = "checkEditUseBrokenLatin1";
            this.checkEditUseBrokenLatin1.Properties.AutoWidth = true;
            this.checkEditUseBrokenLatin1.Properties.Caption = "Use broken Latin-1 encoding";
            this.checkEditUseBrokenLatin1.Size = new System.Drawing.Size(108, 19);
            toolTipTitleItem8.Text = "Use broken Latin-1 encoding";
            toolTipItem8.LeftIndent = 6;
            toolTipItem8.Text = resources.GetString(AO.ON.bbQ(75020));
            superToolTip8.Items.Add(toolTipTitleItem8);
            superToolTip8.Items.Add(toolTipItem8);
            this.checkEditUseBrokenLatin1.SuperTip = superToolTip8;
            this.checkEditUseBrokenLatin1.TabIndex = 2;
            // 
            // checkEditSaveRiffCart
            // 
            this.checkEditSaveRiffCart.EditValue = true;
            this.checkEditSaveRiffCart.Location = new System.Drawing.Point(5, 49);
            this.checkEditSaveRiffCart.Name = "checkEditSaveRiffCart";
            this.checkEditSaveRiffCart.Properties.AutoWidth = true;
            this.checkEditSaveRiffCart.Properties.Caption = "Save RIFF CART information";
            this.checkEditSaveRiffCart.Size = new System.Drawing.Size(133, 19);
            toolTipTitleItem9.Text = "Save RIFF CART information";
            toolTipItem9.LeftIndent = 6;
            toolTipItem9.Text = AO.ON.bbQ(181182);
            superToolTip9.Items.Add(toolTipTitleItem9);
            superToolTip9.Items.Add(toolTipItem9);
            this.checkEditSaveRiffCart.SuperTip = superToolTip9;
            this.checkEditSaveRiffCart.TabIndex = 1;
            // 
            // checkEditSaveRiffBext
            // 
            this.checkEditSaveRiffBext.EditValue = true;
            this.checkEditSaveRiffBext.Location = new System.Drawing.Point(5, 25);
            this.checkEditSaveRiffBext.Name = "checkEditSaveRiffBext";
            this.checkEditSaveRiffBext.Properties.AutoWidth = true;
            this.checkEditSaveRiffBext.Properties.Caption = "Save RIFF BEXT information";
            this.checkEditSaveRiffBext.Size = new System.Drawing.Size(130, 19);
            toolTipTitleItem10.Text = "Save RIFF BEXT information";
            toolTipItem10.LeftIndent = 6;
            toolTipItem10.Text = AO.ON.bbQ(181408);
            superToolTip10.Items.Add(toolTipTitleItem10);
            superToolTip10.Items.Add(toolTipItem10);
            this.checkEditSaveRiffBext.SuperTip = superToolTip10;
            this.checkEditSaveRiffBext.TabIndex = 0;
            // 
            // groupControlSoundFileMetaData
            // 
            this.groupControlSoundFileMetaData.Controls.Add(this.checkedComboBoxEditAutoSaveWhat);
            this.groupControlSoundFileMetaData.Controls.Add(this.labelControlAutoSaveWhat);
            this.groupControlSoundFileMetaData.Controls.Add(this.checkEditIgnoreOlderMetaDataFile);
            this.groupControlSoundFileMetaData.Controls.Add(this.checkEditForceMetaDataReading);
            this.groupControlSoundFileMetaData.Location = new System.Drawing.Point(12, 94);
            this.groupControlSoundFileMetaData.Name = "groupControlSoundFileMetaData";
            this.groupControlSoundFileMetaData.Size = new System.Drawing.Size(440, 79);
            this.groupControlSoundFileMetaData.TabIndex = 1;
            this.groupControlSoundFileMetaData.Text = "Cloud Audio Pro (or Single Editor) Reading and Saving Options";
            // 
            // checkedComboBoxEditAutoSaveWhat
            // 
            this.checkedComboBoxEditAutoSaveWhat.Location = new System.Drawing.Point(166, 50);
            this.checkedComboBoxEditAutoSaveWhat.Name = "checkedComboBoxEditAutoSaveWhat";
            this.checkedComboBoxEditAutoSaveWhat.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.checkedComboBoxEditAutoSaveWhat.Size = new System.Drawing.Size(269, 20);
            this.checkedComboBoxEditAutoSaveWhat.TabIndex = 3;
            // 
            // labelControlAutoSaveWhat
            // 
            this.labelControlAutoSaveWhat.Location = new System.Drawing.Point(7, 53);
            this.labelControlAutoSaveWhat.Name = "labelControlAutoSaveWhat";
            this.labelControlAutoSaveWhat.Size = new System.Drawing.Size(146, 13);
            toolTipTitleItem11.Text = AO.ON.bbQ(181700);
            toolTipItem11.LeftIndent = 6;
            toolTipItem11.Text = AO.ON.bbQ(181732);
            superToolTip11.Items.Add(toolTipTitleItem11);
            superToolTip11.Items.Add(toolTipItem11);
            this.labelControlAutoSaveWhat.SuperTip = superToolTip11;
            this.labelControlAutoSaveWhat.TabIndex = 2;
            this.labelControlAutoSaveWhat.Text = "Save Sound File MetaData to";
            // 
            // checkEditIgnoreOlderMetaDataFile
            // 
            this.checkEditIgnoreOlderMetaDataFile.Location = new System.Drawing.Point(164, 25);
            this.checkEditIgnoreOlderMetaDataFile.Name = "checkEditIgnoreOlderMetaDataFile";
            this.checkEditIgnoreOlderMetaDataFile.Properties.AutoWidth = true;
            this.checkEditIgnoreOlderMetaDataFile.Properties.Caption = "Ignore older MetaData files";
            this.checkEditIgnoreOlderMetaDataFile.Size = new System.Drawing.Size(155, 19);
            toolTipTitleItem12.Text = "Ignore older MetaData files";
            toolTipItem12.LeftIndent = 6;
            toolTipItem12.Text = AO.ON.bbQ(182186);
            superToolTip12.Items.Add(toolTipTitleItem12);
            superToolTip12.Items.Add(toolTipItem12);
            this.checkEditIgnoreOlderMetaDataFile.SuperTip = superToolTip12;
            this.checkEditIgnoreOlderMetaDataFile.TabIndex = 1;
            // 
            // checkEditForceMetaDataReading
            // 
            this.checkEditForceMetaDataReading.Location = new System.Drawing.Point(5, 25);
            this.checkEditForceMetaDataReading.Name = "checkEditForceMetaDataReading";
            this.checkEditForceMetaDataReading.Properties.AutoWidth = true;
            this.checkEditForceMetaDataReading.Properties.Caption = "Force reading SoundFile MetaData (slower)";
            this.checkEditForceMetaDataReading.Size = new System.Drawing.Size(141, 19);
            toolTipTitleItem13.Text = "Force reading SoundFile MetaData (slower)";
            toolTipItem13.LeftIndent = 6;
            toolTipItem13.Text = resources.GetString(AO.ON.bbQ(76600));
            superToolTip13.Items.Add(toolTipTitleItem13);
            superToolTip13.Items.Add(toolTipItem13);
            this.checkEditForceMetaDataReading.SuperTip = superToolTip13;
            this.checkEditForceMetaDataReading.TabIndex = 0;
            // 
            // checkEditRadioDJReadMetaDataTAG
            // 
            this.checkEditRadioDJReadMetaDataTAG.Location = new System.Drawing.Point(194, 105);
            this.checkEditRadioDJReadMetaDataTAG.Name = "checkEditRadioDJReadMetaDataTAG";
            this.checkEditRadioDJReadMetaDataTAG.Properties.AutoWidth = true;
            this.checkEditRadioDJReadMetaDataTAG.Properties.Caption = "Read TAG data from \"DJContent.xml\" metadata files (RadioDj)";
            this.checkEditRadioDJReadMetaDataTAG.Size = new System.Drawing.Size(211, 19);
            toolTipTitleItem14.Text = AO.ON.bbQ(182674);
            toolTipItem14.LeftIndent = 6;
            toolTipItem14.Text = AO.ON.bbQ(182728);
            superToolTip14.Items.Add(toolTipTitleItem14);
            superToolTip14.Items.Add(toolTipItem14);
            this.checkEditRadioDJReadMetaDataTAG.SuperTip = superToolTip14;
            this.checkEditRadioDJReadMetaDataTAG.TabIndex = 7;
            // 
            // checkEditRadioBOSSReadMetaDataTAG
            // 
            this.checkEditRadioBOSSReadMetaDataTAG.Location = new System.Drawing.Point(194, 130);
            this.checkEditRadioBOSSReadMetaDataTAG.Name = "checkEditRadioBOSSReadMetaDataTAG";
            this.checkEditRadioBOSSReadMetaDataTAG.Properties.AutoWidth = true;
            this.checkEditRadioBOSSReadMetaDataTAG.Properties.Caption = "Read TAG metadata from \"<file>.xml\" files in CONTENT\\BIN directory  (RadioBOSS)";
            this.checkEditRadioBOSSReadMetaDataTAG.Size = new System.Drawing.Size(211, 19);
            this.checkEditRadioBOSSReadMetaDataTAG.TabIndex = 8;
            // 
            // OptionsTAGsDialog
            // 
            this.AcceptButton = this.simpleButtonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.simpleButtonCancel;
            this.ClientSize = new System.Drawing.Size(464, 380);
            this.Controls.Add(this.groupControlSoundFileMetaData);
            this.Controls.Add(this.groupControlRiff);
            this.Controls.Add(this.groupControlReadMetaData);
            this.Controls.Add(this.simpleButtonOK);
            this.Controls.Add(this.simpleButtonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OptionsTAGsDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Track Metadata Options";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.OptionsTAGsDialog_HelpButtonClicked);
            this.Load += new System.EventHandler(this.OptionsTAGsDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.groupControlReadMetaData)).EndInit();
            this.groupControlReadMetaData.ResumeLayout(false);
            this.groupControlReadMetaData.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditBWFReadCARTInfo.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditBSIReadMetaDataTAG.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditJMDMetaDataFolder.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditReadMetaDataTAG.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditReadMetaDataFile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlRiff)).EndInit();
            this.groupControlRiff.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUseFolderAsAlbum.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUseRiffInfoUTF8.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUseBrokenLatin1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditSaveRiffCart.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditSaveRiffBext.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlSoundFileMetaData)).EndInit();
            this.groupControlSoundFileMetaData.ResumeLayout(false);
            this.groupControlSoundFileMetaData.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkedComboBoxEditAutoSaveWhat.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditIgnoreOlderMetaDataFile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditForceMetaDataReading.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditRadioDJReadMetaDataTAG.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditRadioBOSSReadMetaDataTAG.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.SimpleButton simpleButtonCancel;
        private DevExpress.XtraEditors.SimpleButton simpleButtonOK;
        private DevExpress.XtraEditors.GroupControl groupControlReadMetaData;
        private DevExpress.XtraEditors.CheckEdit checkEditReadMetaDataFile;
        private DevExpress.XtraEditors.CheckEdit checkEditReadMetaDataTAG;
        private DevExpress.XtraEditors.LabelControl labelControlReadMetaDataInfo;
        private DevExpress.XtraEditors.GroupControl groupControlRiff;
        private DevExpress.XtraEditors.CheckEdit checkEditSaveRiffCart;
        private DevExpress.XtraEditors.CheckEdit checkEditSaveRiffBext;
        private DevExpress.XtraEditors.GroupControl groupControlSoundFileMetaData;
        private DevExpress.XtraEditors.CheckEdit checkEditIgnoreOlderMetaDataFile;
        private DevExpress.XtraEditors.CheckEdit checkEditForceMetaDataReading;
        private DevExpress.XtraEditors.CheckedComboBoxEdit checkedComboBoxEditAutoSaveWhat;
        private DevExpress.XtraEditors.LabelControl labelControlAutoSaveWhat;
        private DevExpress.XtraEditors.CheckEdit checkEditUseBrokenLatin1;
        private DevExpress.XtraEditors.CheckEdit checkEditUseRiffInfoUTF8;
        private DevExpress.XtraEditors.CheckEdit checkEditUseFolderAsAlbum;
        private DevExpress.XtraEditors.ButtonEdit buttonEditJMDMetaDataFolder;
        private DevExpress.XtraEditors.LabelControl labelControlJMDMetaDataFolder;
        private DevExpress.XtraEditors.CheckEdit checkEditBSIReadMetaDataTAG;
        private DevExpress.XtraEditors.CheckEdit checkEditBWFReadCARTInfo;
        private DevExpress.XtraEditors.CheckEdit checkEditRadioDJReadMetaDataTAG;
        private DevExpress.XtraEditors.CheckEdit checkEditRadioBOSSReadMetaDataTAG;
    }
}
