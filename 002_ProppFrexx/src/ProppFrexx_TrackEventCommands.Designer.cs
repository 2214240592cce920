using System;
using System.Windows.Forms;

namespace ProppFrexx
{
    partial class TrackEventCommands
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem2 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip3 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem3 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem3 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SuperToolTip superToolTip4 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem4 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem4 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip5 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem5 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem5 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SuperToolTip superToolTip6 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem6 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem6 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip7 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem7 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem7 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SuperToolTip superToolTip8 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem8 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem8 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject5 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SuperToolTip superToolTip9 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem9 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem9 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip10 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem10 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem10 = new DevExpress.Utils.ToolTipItem();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TrackEventCommands));
            this.textControlCommandLoading = new DevExpress.XtraEditors.MemoExEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.buttonOk = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.textControlCommandPlaying = new DevExpress.XtraEditors.MemoExEdit();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.textControlCommandStopping = new DevExpress.XtraEditors.MemoExEdit();
            this.groupControlSoundbed = new DevExpress.XtraEditors.GroupControl();
            this.spinAtt = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.buttonFilename = new DevExpress.XtraEditors.ButtonEdit();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.textControlCommandLoading.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textControlCommandPlaying.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textControlCommandStopping.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlSoundbed)).BeginInit();
            this.groupControlSoundbed.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinAtt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonFilename.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // textControlCommandLoading
            // 
            this.textControlCommandLoading.Location = new System.Drawing.Point(116, 12);
            this.textControlCommandLoading.Name = AO.ON.bbQ(224414);
            this.textControlCommandLoading.Properties.AcceptsTab = false;
            toolTipTitleItem1.Text = AO.ON.bbQ(5880);
            toolTipItem1.LeftIndent = 6;
            toolTipItem1.Text = AO.ON.bbQ(5892);
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            this.textControlCommandLoading.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)(-5)),
            new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)0, AO.ON.bbQ(5880), -1, true, true, false, (DevExpress.XtraEditors.ImageLocation)2, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, "", AO.ON.bbQ(5966), superToolTip1, false)});
            this.textControlCommandLoading.Properties.PopupFormSize = new System.Drawing.Size(450, 240);
            this.textControlCommandLoading.Properties.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textControlCommandLoading.Properties.ShowIcon = false;
            this.textControlCommandLoading.Properties.WordWrap = false;
            this.textControlCommandLoading.Size = new System.Drawing.Size(322, 20);
            this.textControlCommandLoading.TabIndex = 1;
            this.textControlCommandLoading.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.OnButtonCommandDialogClick);
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(12, 15);
            this.labelControl1.Name = AO.ON.bbQ(4936);
            this.labelControl1.Size = new System.Drawing.Size(85, 13);
            toolTipTitleItem2.Text = AO.ON.bbQ(82166);
            toolTipItem2.LeftIndent = 6;
            toolTipItem2.Text = AO.ON.bbQ(224466);
            superToolTip2.Items.Add(toolTipTitleItem2);
            superToolTip2.Items.Add(toolTipItem2);
            this.labelControl1.SuperTip = superToolTip2;
            this.labelControl1.TabIndex = 0;
            this.labelControl1.Text = AO.ON.bbQ(224602);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(363, 181);
            this.buttonCancel.Name = AO.ON.bbQ(1804);
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 8;
            this.buttonCancel.Text = AO.ON.bbQ(1844);
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Location = new System.Drawing.Point(282, 181);
            this.buttonOk.Name = AO.ON.bbQ(1860);
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 7;
            this.buttonOk.Text = AO.ON.bbQ(1892);
            this.buttonOk.Click += new System.EventHandler(this.okay_Click);
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(12, 41);
            this.labelControl2.Name = AO.ON.bbQ(72754);
            this.labelControl2.Size = new System.Drawing.Size(82, 13);
            toolTipTitleItem3.Text = AO.ON.bbQ(82166);
            toolTipItem3.LeftIndent = 6;
            toolTipItem3.Text = AO.ON.bbQ(224638);
            superToolTip3.Items.Add(toolTipTitleItem3);
            superToolTip3.Items.Add(toolTipItem3);
            this.labelControl2.SuperTip = superToolTip3;
            this.labelControl2.TabIndex = 2;
            this.labelControl2.Text = AO.ON.bbQ(224760);
            // 
            // textControlCommandPlaying
            // 
            this.textControlCommandPlaying.Location = new System.Drawing.Point(116, 38);
            this.textControlCommandPlaying.Name = AO.ON.bbQ(224796);
            this.textControlCommandPlaying.Properties.AcceptsTab = false;
            toolTipTitleItem4.Text = AO.ON.bbQ(5880);
            toolTipItem4.LeftIndent = 6;
            toolTipItem4.Text = AO.ON.bbQ(5892);
            superToolTip4.Items.Add(toolTipTitleItem4);
            superToolTip4.Items.Add(toolTipItem4);
            this.textControlCommandPlaying.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)(-5)),
            new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)0, AO.ON.bbQ(5880), -1, true, true, false, (DevExpress.XtraEditors.ImageLocation)2, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject2, "", AO.ON.bbQ(5966), superToolTip4, false)});
            this.textControlCommandPlaying.Properties.PopupFormSize = new System.Drawing.Size(450, 240);
            this.textControlCommandPlaying.Properties.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textControlCommandPlaying.Properties.ShowIcon = false;
            this.textControlCommandPlaying.Properties.WordWrap = false;
            this.textControlCommandPlaying.Size = new System.Drawing.Size(322, 20);
            this.textControlCommandPlaying.TabIndex = 3;
            this.textControlCommandPlaying.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.OnButtonCommandDialogClick);
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(12, 67);
            this.labelControl3.Name = AO.ON.bbQ(78428);
            this.labelControl3.Size = new System.Drawing.Size(90, 13);
            toolTipTitleItem5.Text = AO.ON.bbQ(82166);
            toolTipItem5.LeftIndent = 6;
            toolTipItem5.Text = AO.ON.bbQ(224848);
            superToolTip5.Items.Add(toolTipTitleItem5);
            superToolTip5.Items.Add(toolTipItem5);
            this.labelControl3.SuperTip = superToolTip5;
            this.labelControl3.TabIndex = 4;
            this.labelControl3.Text = AO.ON.bbQ(224968);
            // 
            // textControlCommandStopping
            // 
            this.textControlCommandStopping.Location = new System.Drawing.Point(116, 64);
            this.textControlCommandStopping.Name = AO.ON.bbQ(225006);
            this.textControlCommandStopping.Properties.AcceptsTab = false;
            toolTipTitleItem6.Text = AO.ON.bbQ(5880);
            toolTipItem6.LeftIndent = 6;
            toolTipItem6.Text = AO.ON.bbQ(5892);
            superToolTip6.Items.Add(toolTipTitleItem6);
            superToolTip6.Items.Add(toolTipItem6);
            this.textControlCommandStopping.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)(-5)),
            new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)0, AO.ON.bbQ(5880), -1, true, true, false, (DevExpress.XtraEditors.ImageLocation)2, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject3, "", AO.ON.bbQ(5966), superToolTip6, false)});
            this.textControlCommandStopping.Properties.PopupFormSize = new System.Drawing.Size(450, 240);
            this.textControlCommandStopping.Properties.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textControlCommandStopping.Properties.ShowIcon = false;
            this.textControlCommandStopping.Properties.WordWrap = false;
            this.textControlCommandStopping.Size = new System.Drawing.Size(322, 20);
            this.textControlCommandStopping.TabIndex = 5;
            this.textControlCommandStopping.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.OnButtonCommandDialogClick);
            // 
            // groupControlSoundbed
            // 
            this.groupControlSoundbed.Controls.Add(this.spinAtt);
            this.groupControlSoundbed.Controls.Add(this.labelControl4);
            this.groupControlSoundbed.Controls.Add(this.labelControl6);
            this.groupControlSoundbed.Controls.Add(this.buttonFilename);
            this.groupControlSoundbed.Controls.Add(this.labelControl5);
            this.groupControlSoundbed.Location = new System.Drawing.Point(12, 95);
            this.groupControlSoundbed.Name = AO.ON.bbQ(225060);
            this.groupControlSoundbed.Size = new System.Drawing.Size(426, 80);
            this.groupControlSoundbed.TabIndex = 6;
            this.groupControlSoundbed.Text = AO.ON.bbQ(225104);
            // 
            // spinAtt
            // 
            this.spinAtt.EditValue = new decimal(new int[] {
            18,
            0,
            0,
            -2147483648});
            this.spinAtt.Location = new System.Drawing.Point(104, 51);
            this.spinAtt.Name = AO.ON.bbQ(225158);
            this.spinAtt.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinAtt.Properties.Increment = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.spinAtt.Properties.Mask.EditMask = AO.ON.bbQ(43482);
            this.spinAtt.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.spinAtt.Properties.MinValue = new decimal(new int[] {
            99,
            0,
            0,
            -2147483648});
            this.spinAtt.Size = new System.Drawing.Size(57, 20);
            this.spinAtt.TabIndex = 3;
            // 
            // labelControl4
            // 
            this.labelControl4.Location = new System.Drawing.Point(37, 54);
            this.labelControl4.Name = AO.ON.bbQ(225216);
            this.labelControl4.Size = new System.Drawing.Size(61, 13);
            toolTipTitleItem7.Text = AO.ON.bbQ(225266);
            toolTipItem7.LeftIndent = 6;
            toolTipItem7.Text = AO.ON.bbQ(225292);
            superToolTip7.Items.Add(toolTipTitleItem7);
            superToolTip7.Items.Add(toolTipItem7);
            this.labelControl4.SuperTip = superToolTip7;
            this.labelControl4.TabIndex = 2;
            this.labelControl4.Text = AO.ON.bbQ(225420);
            // 
            // labelControl6
            // 
            this.labelControl6.Location = new System.Drawing.Point(167, 54);
            this.labelControl6.Name = AO.ON.bbQ(205818);
            this.labelControl6.Size = new System.Drawing.Size(12, 13);
            this.labelControl6.TabIndex = 4;
            this.labelControl6.Text = AO.ON.bbQ(74792);
            // 
            // buttonFilename
            // 
            this.buttonFilename.Location = new System.Drawing.Point(104, 25);
            this.buttonFilename.Name = AO.ON.bbQ(225448);
            toolTipTitleItem8.Text = AO.ON.bbQ(79086);
            toolTipItem8.LeftIndent = 6;
            toolTipItem8.Text = AO.ON.bbQ(225498);
            superToolTip8.Items.Add(toolTipTitleItem8);
            superToolTip8.Items.Add(toolTipItem8);
            toolTipTitleItem9.Text = AO.ON.bbQ(225572);
            toolTipItem9.LeftIndent = 6;
            toolTipItem9.Text = AO.ON.bbQ(225594);
            superToolTip9.Items.Add(toolTipTitleItem9);
            superToolTip9.Items.Add(toolTipItem9);
            this.buttonFilename.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)1, "", -1, true, true, false, (DevExpress.XtraEditors.ImageLocation)2, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject4, "", AO.ON.bbQ(79626), superToolTip8, true),
            new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)(-4), "", -1, true, true, false, (DevExpress.XtraEditors.ImageLocation)2, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject5, "", AO.ON.bbQ(77762), superToolTip9, true)});
            this.buttonFilename.Properties.TextEditStyle = (DevExpress.XtraEditors.Controls.TextEditStyles)2;
            this.buttonFilename.Size = new System.Drawing.Size(317, 20);
            this.buttonFilename.TabIndex = 1;
            this.buttonFilename.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.OnButtonFilenameClick);
            // 
            // labelControl5
            // 
            this.labelControl5.Location = new System.Drawing.Point(17, 28);
            this.labelControl5.Name = AO.ON.bbQ(78508);
            this.labelControl5.Size = new System.Drawing.Size(81, 13);
            toolTipTitleItem10.Text = AO.ON.bbQ(224382);
            toolTipItem10.LeftIndent = 6;
            toolTipItem10.Text = AO.ON.bbQ(225684);
            superToolTip10.Items.Add(toolTipTitleItem10);
            superToolTip10.Items.Add(toolTipItem10);
            this.labelControl5.SuperTip = superToolTip10;
            this.labelControl5.TabIndex = 0;
            this.labelControl5.Text = AO.ON.bbQ(226034);
            // 
            // TrackEventCommands
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(450, 216);
            this.Controls.Add(this.groupControlSoundbed);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.textControlCommandStopping);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.textControlCommandPlaying);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.textControlCommandLoading);
            this.Controls.Add(this.labelControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject(AO.ON.bbQ(1750))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(456, 159);
            this.Name = AO.ON.bbQ(226068);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = AO.ON.bbQ(226108);
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.TrackEventCommands_HelpButtonClicked);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TrackEventCommands_FormClosing);
            this.Shown += new System.EventHandler(this.TrackEventCommands_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.textControlCommandLoading.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textControlCommandPlaying.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textControlCommandStopping.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlSoundbed)).EndInit();
            this.groupControlSoundbed.ResumeLayout(false);
            this.groupControlSoundbed.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinAtt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonFilename.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DevExpress.XtraEditors.MemoExEdit textControlCommandLoading;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.SimpleButton buttonCancel;
        private DevExpress.XtraEditors.SimpleButton buttonOk;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.MemoExEdit textControlCommandPlaying;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.MemoExEdit textControlCommandStopping;
        private DevExpress.XtraEditors.GroupControl groupControlSoundbed;
        private DevExpress.XtraEditors.ButtonEdit buttonFilename;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.SpinEdit spinAtt;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.LabelControl labelControl6;
    }
}
