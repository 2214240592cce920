using System;
using System.Text;
using DevExpress.XtraEditors;
using DevExpress.Utils;

namespace ProppFrexx
{
    partial class OptionDialogDefaultValues
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private DevExpress.XtraEditors.SimpleButton simpleButtonOK;
        private DevExpress.XtraEditors.SimpleButton simpleButtonCancel;
        private DevExpress.XtraEditors.HyperlinkLabelControl hyperlinkLabelControl1;
                private DevExpress.XtraEditors.LabelControl labelControl1;
            private DevExpress.XtraEditors.HyperlinkLabelControl hyperlinkLabelControl2;
        private DevExpress.XtraEditors.HyperlinkLabelControl hyperlinkLabelControl3;
        private DevExpress.XtraEditors.HyperlinkLabelControl hyperlinkLabelControl4;
        private DevExpress.XtraEditors.HyperlinkLabelControl hyperlinkLabelControl5;
        private CheckEdit checkEditGenre;
        private CheckEdit checkEditContentGroup;
        private CheckEdit checkEditMood;
        private CheckEdit checkEditStyle;
        private CheckEdit checkEditEnergy;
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
            SuperToolTip superToolTip1 = new SuperToolTip();
            ToolTipTitleItem toolTipTitleItem1 = new ToolTipTitleItem();
            ToolTipItem toolTipItem1 = new ToolTipItem();
            SuperToolTip superToolTip2 = new SuperToolTip();
            ToolTipTitleItem toolTipTitleItem2 = new ToolTipTitleItem();
            ToolTipItem toolTipItem2 = new ToolTipItem();
            SuperToolTip superToolTip3 = new SuperToolTip();
            ToolTipTitleItem toolTipTitleItem3 = new ToolTipTitleItem();
            ToolTipItem toolTipItem3 = new ToolTipItem();
            SuperToolTip superToolTip4 = new SuperToolTip();
            ToolTipTitleItem toolTipTitleItem4 = new ToolTipTitleItem();
            ToolTipItem toolTipItem4 = new ToolTipItem();
            SuperToolTip superToolTip5 = new SuperToolTip();
            ToolTipTitleItem toolTipTitleItem5 = new ToolTipTitleItem();
            ToolTipItem toolTipItem5 = new ToolTipItem();
            System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(OptionDialogDefaultValues));
            this.simpleButtonOK = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.hyperlinkLabelControl1 = new DevExpress.XtraEditors.HyperlinkLabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.hyperlinkLabelControl2 = new DevExpress.XtraEditors.HyperlinkLabelControl();
            this.hyperlinkLabelControl3 = new DevExpress.XtraEditors.HyperlinkLabelControl();
            this.hyperlinkLabelControl4 = new DevExpress.XtraEditors.HyperlinkLabelControl();
            this.hyperlinkLabelControl5 = new DevExpress.XtraEditors.HyperlinkLabelControl();
            this.checkEditGenre = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditContentGroup = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditMood = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditStyle = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditEnergy = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditGenre.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditContentGroup.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditMood.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditStyle.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditEnergy.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // simpleButtonOK
            // 
            this.simpleButtonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.simpleButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.simpleButtonOK.Location = new System.Drawing.Point(126, 194);
            this.simpleButtonOK.Name = "simpleButtonOK";
            this.simpleButtonOK.Size = new System.Drawing.Size(75, 23);
            this.simpleButtonOK.TabIndex = 11;
            this.simpleButtonOK.Text = Localization.StringTable.GetString(4418);
            this.simpleButtonOK.Click += new EventHandler(this.simpleButtonOK_Click);
            // 
            // simpleButtonCancel
            // 
            this.simpleButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.simpleButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.simpleButtonCancel.Location = new System.Drawing.Point(207, 194);
            this.simpleButtonCancel.Name = "simpleButtonCancel";
            this.simpleButtonCancel.Size = new System.Drawing.Size(75, 23);
            this.simpleButtonCancel.TabIndex = 12;
            this.simpleButtonCancel.Text = Localization.StringTable.GetString(4370);
            // 
            // hyperlinkLabelControl1
            // 
            this.hyperlinkLabelControl1.Location = new System.Drawing.Point(28, 60);
            this.hyperlinkLabelControl1.Name = "hyperlinkLabelControl1";
            this.hyperlinkLabelControl1.Size = new System.Drawing.Size(86, 13);
            this.hyperlinkLabelControl1.TabIndex = 1;
            this.hyperlinkLabelControl1.Text = Localization.StringTable.GetString(57946);
            this.hyperlinkLabelControl1.Click += new System.EventHandler(this.hyperlinkLabelControl1_Click);
            // 
            // labelControl1
            // 
            this.labelControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelControl1.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelControl1.Location = new System.Drawing.Point(12, 12);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(270, 26);
            this.labelControl1.TabIndex = 0;
            this.labelControl1.Text = "Display the following metadata fields in the online file editor and auto correct " +
                "given values by decoding letters with accent marks, spell correction and verifica" +
                "tion against imported list entries.";
            // 
            // hyperlinkLabelControl2
            // 
            this.hyperlinkLabelControl2.Location = new System.Drawing.Point(28, 85);
            this.hyperlinkLabelControl2.Name = "hyperlinkLabelControl2";
            this.hyperlinkLabelControl2.Size = new System.Drawing.Size(103, 13);
            this.hyperlinkLabelControl2.TabIndex = 3;
            this.hyperlinkLabelControl2.Text = "<href=#>" + "Content Group · Sammlung" + "</href>";
            this.hyperlinkLabelControl2.Click += new System.EventHandler(this.hyperlinkLabelControl2_Click);
            // 
            // hyperlinkLabelControl3
            // 
            this.hyperlinkLabelControl3.Location = new System.Drawing.Point(28, 110);
            this.hyperlinkLabelControl3.Name = "hyperlinkLabelControl3";
            this.hyperlinkLabelControl3.Size = new System.Drawing.Size(83, 13);
            this.hyperlinkLabelControl3.TabIndex = 5;
            this.hyperlinkLabelControl3.Text = Localization.StringTable.GetString(58370);
            this.hyperlinkLabelControl3.Click += new System.EventHandler(this.hyperlinkLabelControl3_Click);
            // 
            // hyperlinkLabelControl4
            // 
            this.hyperlinkLabelControl4.Location = new System.Drawing.Point(28, 135);
            this.hyperlinkLabelControl4.Name = "hyperlinkLabelControl4";
            this.hyperlinkLabelControl4.Size = new System.Drawing.Size(81, 13);
            this.hyperlinkLabelControl4.TabIndex = 7;
            this.hyperlinkLabelControl4.Text = "<href=#>" + "Musical Style" + "</href>";
            this.hyperlinkLabelControl4.Click += new System.EventHandler(this.hyperlinkLabelControl4_Click);
            // 
            // hyperlinkLabelControl5
            // 
            this.hyperlinkLabelControl5.Location = new System.Drawing.Point(28, 160);
            this.hyperlinkLabelControl5.Name = "hyperlinkLabelControl5";
            this.hyperlinkLabelControl5.Size = new System.Drawing.Size(91, 13);
            this.hyperlinkLabelControl5.TabIndex = 9;
            this.hyperlinkLabelControl5.Text = "<href=#>" + "Musical Energie" + "</href>";
            this.hyperlinkLabelControl5.Click += new System.EventHandler(this.hyperlinkLabelControl5_Click);
            // 
            // checkEditGenre
            // 
            this.checkEditGenre.Location = new System.Drawing.Point(167, 59);
            this.checkEditGenre.Name = "checkEditGenre";
            this.checkEditGenre.Properties.AutoWidth = true;
            this.checkEditGenre.Properties.Caption = "Auto-Edit";
            this.checkEditGenre.Size = new System.Drawing.Size(66, 19);
            toolTipTitleItem1.Text = "Default Toolbar Auto-Edit";
            toolTipItem1.LeftIndent = 6;
            toolTipItem1.Text = "The option to auto-edit this field in the online file editor when online editing" +
                " a previously unedited file.";
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            this.checkEditGenre.SuperTip = superToolTip1;
            this.checkEditGenre.TabIndex = 2;
            // 
            // checkEditContentGroup
            // 
            this.checkEditContentGroup.Location = new System.Drawing.Point(167, 84);
            this.checkEditContentGroup.Name = "checkEditContentGroup";
            this.checkEditContentGroup.Properties.AutoWidth = true;
            this.checkEditContentGroup.Properties.Caption = "Auto-Edit";
            this.checkEditContentGroup.Size = new System.Drawing.Size(66, 19);
            toolTipTitleItem2.Text = "Default Toolbar Auto-Edit";
            toolTipItem2.LeftIndent = 6;
            toolTipItem2.Text = "The option to auto-edit this field in the online file editor when online editing" +
                " a previously unedited file.";
            superToolTip2.Items.Add(toolTipTitleItem2);
            superToolTip2.Items.Add(toolTipItem2);
            this.checkEditContentGroup.SuperTip = superToolTip2;
            this.checkEditContentGroup.TabIndex = 4;
            // 
            // checkEditMood
            // 
            this.checkEditMood.Location = new System.Drawing.Point(167, 109);
            this.checkEditMood.Name = "checkEditMood";
            this.checkEditMood.Properties.AutoWidth = true;
            this.checkEditMood.Properties.Caption = "Auto-Edit";
            this.checkEditMood.Size = new System.Drawing.Size(66, 19);
            toolTipTitleItem3.Text = "Default Toolbar Auto-Edit";
            toolTipItem3.LeftIndent = 6;
            toolTipItem3.Text = "The option to auto-edit this field in the online file editor when online editing" +
                " a previously unedited file.";
            superToolTip3.Items.Add(toolTipTitleItem3);
            superToolTip3.Items.Add(toolTipItem3);
            this.checkEditMood.SuperTip = superToolTip3;
            this.checkEditMood.TabIndex = 6;
            // 
            // checkEditStyle
            // 
            this.checkEditStyle.Location = new System.Drawing.Point(167, 134);
            this.checkEditStyle.Name = "checkEditStyle";
            this.checkEditStyle.Properties.AutoWidth = true;
            this.checkEditStyle.Properties.Caption = "Auto-Edit";
            this.checkEditStyle.Size = new System.Drawing.Size(66, 19);
            toolTipTitleItem4.Text = "Default Toolbar Auto-Edit";
            toolTipItem4.LeftIndent = 6;
            toolTipItem4.Text = "The option to auto-edit this field in the online file editor when online editing" +
                " a previously unedited file.";
            superToolTip4.Items.Add(toolTipTitleItem4);
            superToolTip4.Items.Add(toolTipItem4);
            this.checkEditStyle.SuperTip = superToolTip4;
            this.checkEditStyle.TabIndex = 8;
            // 
            // checkEditEnergy
            // 
            this.checkEditEnergy.Location = new System.Drawing.Point(167, 159);
            this.checkEditEnergy.Name = "checkEditEnergy";
            this.checkEditEnergy.Properties.AutoWidth = true;
            this.checkEditEnergy.Properties.Caption = "Auto-Edit";
            this.checkEditEnergy.Size = new System.Drawing.Size(66, 19);
            toolTipTitleItem5.Text = "Default Toolbar Auto-Edit";
            toolTipItem5.LeftIndent = 6;
            toolTipItem5.Text = "The option to auto-edit this field in the online file editor when online editing" +
                " a previously unedited file.";
            superToolTip5.Items.Add(toolTipTitleItem5);
            superToolTip5.Items.Add(toolTipItem5);
            this.checkEditEnergy.SuperTip = superToolTip5;
            this.checkEditEnergy.TabIndex = 10;
            // 
            // OptionDialogDefaultValues
            // 
            this.AcceptButton = this.simpleButtonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.simpleButtonCancel;
            this.ClientSize = new System.Drawing.Size(294, 229);
            this.Controls.Add(this.checkEditEnergy);
            this.Controls.Add(this.checkEditStyle);
            this.Controls.Add(this.checkEditMood);
            this.Controls.Add(this.checkEditContentGroup);
            this.Controls.Add(this.checkEditGenre);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.hyperlinkLabelControl5);
            this.Controls.Add(this.hyperlinkLabelControl4);
            this.Controls.Add(this.hyperlinkLabelControl3);
            this.Controls.Add(this.hyperlinkLabelControl2);
            this.Controls.Add(this.hyperlinkLabelControl1);
            this.Controls.Add(this.simpleButtonCancel);
            this.Controls.Add(this.simpleButtonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject(Localization.StringTable.GetString(4562))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(300, 208);
            this.Name = "OptionDialogDefaultValues";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Field Settings";
            this.HelpButtonClicked += new global::System.ComponentModel.CancelEventHandler(this.OptionForm_HelpButtonClicked);
            ((System.ComponentModel.ISupportInitialize)(this.checkEditGenre.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditContentGroup.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditMood.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditStyle.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditEnergy.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
