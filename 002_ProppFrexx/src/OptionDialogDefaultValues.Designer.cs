using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ProppFrexx
{
    public class OptionDialogDefaultValues : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private void OptionDialogDefaultValues_FormClosed(object sender, EventArgs e)
        {
            UserSettings.Instance.ListGenreAutoEdit = ListGenreAutoEdit.Checked;
            UserSettings.Instance.ListGroupingAutoEdit = ListGroupingAutoEdit.Checked;
            UserSettings.Instance.ListMoodAutoEdit = ListMoodAutoEdit.Checked;
            UserSettings.Instance.ListEnergyAutoEdit = ListEnergyAutoEdit.Checked;
            UserSettings.Instance.ListStyleAutoEdit = ListStyleAutoEdit.Checked;
            UserSettings.Instance.ListGenderAutoEdit = ListGenderAutoEdit.Checked;
            UserSettings.Instance.ListCountryAutoEdit = ListCountryAutoEdit.Checked;
        }

        public OptionDialogDefaultValues()
        {
            this.InitializeComponent();
            ListGenreAutoEdit.Checked = UserSettings.Instance.ListGenreAutoEdit;
            ListGroupingAutoEdit.Checked = UserSettings.Instance.ListGroupingAutoEdit;
            ListMoodAutoEdit.Checked = UserSettings.Instance.ListMoodAutoEdit;
            ListEnergyAutoEdit.Checked = UserSettings.Instance.ListEnergyAutoEdit;
            ListStyleAutoEdit.Checked = UserSettings.Instance.ListStyleAutoEdit;
            ListGenderAutoEdit.Checked = UserSettings.Instance.ListGenderAutoEdit;
            ListCountryAutoEdit.Checked = UserSettings.Instance.ListCountryAutoEdit;
        }

        private void OptionDialogDefaultValues_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            HelpHelper.ShowHelp(this, this.Text);
            e.Cancel = true;
        }

        private void hyperlinkLabelControl1_Click(object sender, EventArgs e)
        {
            try
            {
                Database.BackupJunctionStyle();
            }
            catch
            {
                ;
            }

            using (LineEdit le = new LineEdit(System.IO.Path.Combine(ProppFrexx_Tagger.AppUserRootDirectory, "200.jxs.xml"), "Edit Default Values Table Styles", null))
            {
                if (le.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        Database.ReloadJunctionStyle();
                    }
                    catch
                    {
                        ;
                    }                    
                }
            }
        }

        private void hyperlinkLabelControl2_Click(object sender, EventArgs e)
        {
            try
            {
                Database.BackupJunctionGroup();
            }
            catch
            {
                ;
            }

            using (LineEdit le = new LineEdit(System.IO.Path.Combine(ProppFrexx_Tagger.AppUserRootDirectory, "300.jxs.xml"), "Edit Default Values Table Groups", null))
            {
                if (le.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        Database.ReloadJunctionGroup();
                    }
                    catch
                    {
                        ;
                    }                   
                }
            }
        }

        private void hyperlinkLabelControl3_Click(object sender, EventArgs e)
        {
            try
            {
                Database.BackupJunctionMood();
            }
            catch
            {
                ;
            }

            using (LineEdit le = new LineEdit(System.IO.Path.Combine(ProppFrexx_Tagger.AppUserRootDirectory, "400.jxs.xml"), "Edit Default Values Table Moods", null))
            {
                if (le.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        Database.ReloadJunctionMood();
                    }
                    catch
                    {
                        ;
                    }                    
                }
            }
        }

        private void hyperlinkLabelControl4_Click(object sender, EventArgs e)
        {
            try
            {
                Database.BackupJunctionEnergy();
            }
            catch
            {
                ;
            }

            using (LineEdit le = new LineEdit(System.IO.Path.Combine(ProppFrexx_Tagger.AppUserRootDirectory, "410.jxs.xml"), "Edit Default Values Table Energy", null))
            {
                if (le.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        Database.ReloadJunctionEnergy();
                    }
                    catch
                    {
                        ;
                    }                    
                }
            }
        }

        private void hyperlinkLabelControl5_Click(object sender, EventArgs e)
        {
            try
            {
                Database.BackupJunctionBeat();
            }
            catch
            {
                ;
            }

            using (LineEdit le = new LineEdit(System.IO.Path.Combine(ProppFrexx_Tagger.AppUserRootDirectory, "500.jxs.xml"), "Edit Default Values Table Beats", null))
            {
                if (le.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        Database.ReloadJunctionBeat();
                    }
                    catch
                    {
                        ;
                    }                    
                }
            }
        }

        private void hyperlinkLabelControl6_Click(object sender, EventArgs e)
        {
            try
            {
                Database.BackupJunctionGender();
            }
            catch
            {
                ;
            }

            using (LineEdit le = new LineEdit(System.IO.Path.Combine(ProppFrexx_Tagger.AppUserRootDirectory, "502.jxs.xml"), "Edit Default Values Table Gender", null))
            {
                if (le.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        Database.ReloadJunctionGender();
                    }
                    catch
                    {
                        ;
                    }
                }
            }
        }

        private void hyperlinkLabelControl7_Click(object sender, EventArgs e)
        {
            try
            {
                Database.BackupJunctionCountry();
            }
            catch
            {
                ;
            }

            using (LineEdit le = new LineEdit(System.IO.Path.Combine(ProppFrexx_Tagger.AppUserRootDirectory, "503.jxs.xml"), "Edit Default Values Table Country", null))
            {
                if (le.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        Database.ReloadJunctionCountry();
                    }
                    catch
                    {
                        ;
                    }
                }
            }
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionDialogDefaultValues));
            this.OKButton = new DevExpress.XtraEditors.SimpleButton();
            this.cancelButton = new DevExpress.XtraEditors.SimpleButton();
            this.hyperlinkLabelControl1 = new DevExpress.XtraEditors.HyperlinkLabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.hyperlinkLabelControl2 = new DevExpress.XtraEditors.HyperlinkLabelControl();
            this.hyperlinkLabelControl3 = new DevExpress.XtraEditors.HyperlinkLabelControl();
            this.hyperlinkLabelControl4 = new DevExpress.XtraEditors.HyperlinkLabelControl();
            this.hyperlinkLabelControl5 = new DevExpress.XtraEditors.HyperlinkLabelControl();
            this.hyperlinkLabelControl6 = new DevExpress.XtraEditors.HyperlinkLabelControl();
            this.hyperlinkLabelControl7 = new DevExpress.XtraEditors.HyperlinkLabelControl();
            this.ListGenreAutoEdit = new DevExpress.XtraEditors.CheckEdit();
            this.ListGroupingAutoEdit = new DevExpress.XtraEditors.CheckEdit();
            this.ListMoodAutoEdit = new DevExpress.XtraEditors.CheckEdit();
            this.ListStyleAutoEdit = new DevExpress.XtraEditors.CheckEdit();
            this.ListEnergyAutoEdit = new DevExpress.XtraEditors.CheckEdit();
            this.ListGenderAutoEdit = new DevExpress.XtraEditors.CheckEdit();
            this.ListCountryAutoEdit = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.ListGenreAutoEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ListGroupingAutoEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ListMoodAutoEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ListStyleAutoEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ListEnergyAutoEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ListCountryAutoEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ListGenderAutoEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // OKButton
            // 
            this.OKButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OKButton.Location = new System.Drawing.Point(126, 254);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(75, 23);
            this.OKButton.TabIndex = 15;
            this.OKButton.Text = "&OK";
            this.OKButton.Click += new System.EventHandler(this.OptionDialogDefaultValues_FormClosed);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(207, 254);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 16;
            this.cancelButton.Text = "&Cancel";
            // 
            // hyperlinkLabelControl1
            // 
            this.hyperlinkLabelControl1.Location = new System.Drawing.Point(28, 60);
            this.hyperlinkLabelControl1.Name = "hyperlinkLabelControl1";
            this.hyperlinkLabelControl1.Size = new System.Drawing.Size(86, 13);
            this.hyperlinkLabelControl1.TabIndex = 1;
            this.hyperlinkLabelControl1.Text = "Table \"Styles\"...";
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
            this.labelControl1.Text = "Default values entered when editing a Track or a Row.";
            // 
            // hyperlinkLabelControl2
            // 
            this.hyperlinkLabelControl2.Location = new System.Drawing.Point(28, 85);
            this.hyperlinkLabelControl2.Name = "hyperlinkLabelControl2";
            this.hyperlinkLabelControl2.Size = new System.Drawing.Size(103, 13);
            this.hyperlinkLabelControl2.TabIndex = 3;
            this.hyperlinkLabelControl2.Text = "Table \"Groupings...\"";
            this.hyperlinkLabelControl2.Click += new System.EventHandler(this.hyperlinkLabelControl2_Click);
            // 
            // hyperlinkLabelControl3
            // 
            this.hyperlinkLabelControl3.Location = new System.Drawing.Point(28, 110);
            this.hyperlinkLabelControl3.Name = "hyperlinkLabelControl3";
            this.hyperlinkLabelControl3.Size = new System.Drawing.Size(83, 13);
            this.hyperlinkLabelControl3.TabIndex = 5;
            this.hyperlinkLabelControl3.Text = "Table \"Moods\"...";
            this.hyperlinkLabelControl3.Click += new System.EventHandler(this.hyperlinkLabelControl3_Click);
            // 
            // hyperlinkLabelControl4
            // 
            this.hyperlinkLabelControl4.Location = new System.Drawing.Point(28, 135);
            this.hyperlinkLabelControl4.Name = "hyperlinkLabelControl4";
            this.hyperlinkLabelControl4.Size = new System.Drawing.Size(81, 13);
            this.hyperlinkLabelControl4.TabIndex = 7;
            this.hyperlinkLabelControl4.Text = "Table \"Energy\"...";
            this.hyperlinkLabelControl4.Click += new System.EventHandler(this.hyperlinkLabelControl4_Click);
            // 
            // hyperlinkLabelControl5
            // 
            this.hyperlinkLabelControl5.Location = new System.Drawing.Point(28, 160);
            this.hyperlinkLabelControl5.Name = "hyperlinkLabelControl5";
            this.hyperlinkLabelControl5.Size = new System.Drawing.Size(91, 13);
            this.hyperlinkLabelControl5.TabIndex = 9;
            this.hyperlinkLabelControl5.Text = "Table \"Beat Table\"...";
            this.hyperlinkLabelControl5.Click += new System.EventHandler(this.hyperlinkLabelControl5_Click);
            // 
            // hyperlinkLabelControl6
            // 
            this.hyperlinkLabelControl6.Location = new System.Drawing.Point(28, 185);
            this.hyperlinkLabelControl6.Name = "hyperlinkLabelControl6";
            this.hyperlinkLabelControl6.Size = new System.Drawing.Size(91, 13);
            this.hyperlinkLabelControl6.TabIndex = 11;
            this.hyperlinkLabelControl6.Text = "Table \"Gender\"...";
            this.hyperlinkLabelControl6.Click += new System.EventHandler(this.hyperlinkLabelControl6_Click);
            // 
            // hyperlinkLabelControl7
            // 
            this.hyperlinkLabelControl7.Location = new System.Drawing.Point(28, 210);
            this.hyperlinkLabelControl7.Name = "hyperlinkLabelControl7";
            this.hyperlinkLabelControl7.Size = new System.Drawing.Size(91, 13);
            this.hyperlinkLabelControl7.TabIndex = 13;
            this.hyperlinkLabelControl7.Text = "Table \"Country\"...";
            this.hyperlinkLabelControl7.Click += new System.EventHandler(this.hyperlinkLabelControl7_Click);
            // 
            // ListGenreAutoEdit
            // 
            this.ListGenreAutoEdit.Location = new System.Drawing.Point(167, 59);
            this.ListGenreAutoEdit.Name = "ListGenreAutoEdit";
            this.ListGenreAutoEdit.Properties.AutoWidth = true;
            this.ListGenreAutoEdit.Properties.Caption = "(List)";
            this.ListGenreAutoEdit.Size = new System.Drawing.Size(66, 19);
            toolTipTitleItem1.Text = "Edit method selection (List Controls)";
            toolTipItem1.LeftIndent = 6;
            toolTipItem1.Text = "List Controls, which you can set either to manual entry\nor automatic selection fr" +
                "om the SQL database table by clicking on a checkbox.";
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            this.ListGenreAutoEdit.SuperTip = superToolTip1;
            this.ListGenreAutoEdit.TabIndex = 2;
            // 
            // ListGroupingAutoEdit
            // 
            this.ListGroupingAutoEdit.Location = new System.Drawing.Point(167, 84);
            this.ListGroupingAutoEdit.Name = "ListGroupingAutoEdit";
            this.ListGroupingAutoEdit.Properties.AutoWidth = true;
            this.ListGroupingAutoEdit.Properties.Caption = "(List)";
            this.ListGroupingAutoEdit.Size = new System.Drawing.Size(66, 19);
            toolTipTitleItem2.Text = "Edit method selection (List Controls)";
            toolTipItem2.LeftIndent = 6;
            toolTipItem2.Text = "List Controls, which you can set either to manual entry\nor automatic selection fr" +
                "om the SQL database table by clicking on a checkbox.";
            superToolTip2.Items.Add(toolTipTitleItem2);
            superToolTip2.Items.Add(toolTipItem2);
            this.ListGroupingAutoEdit.SuperTip = superToolTip2;
            this.ListGroupingAutoEdit.TabIndex = 4;
            // 
            // ListMoodAutoEdit
            // 
            this.ListMoodAutoEdit.Location = new System.Drawing.Point(167, 109);
            this.ListMoodAutoEdit.Name = "ListMoodAutoEdit";
            this.ListMoodAutoEdit.Properties.AutoWidth = true;
            this.ListMoodAutoEdit.Properties.Caption = "(List)";
            this.ListMoodAutoEdit.Size = new System.Drawing.Size(66, 19);
            toolTipTitleItem3.Text = "Edit method selection (List Controls)";
            toolTipItem3.LeftIndent = 6;
            toolTipItem3.Text = "List Controls, which you can set either to manual entry\nor automatic selection fr" +
                "om the SQL database table by clicking on a checkbox.";
            superToolTip3.Items.Add(toolTipTitleItem3);
            superToolTip3.Items.Add(toolTipItem3);
            this.ListMoodAutoEdit.SuperTip = superToolTip3;
            this.ListMoodAutoEdit.TabIndex = 6;
            // 
            // ListStyleAutoEdit
            // 
            this.ListStyleAutoEdit.Location = new System.Drawing.Point(167, 134);
            this.ListStyleAutoEdit.Name = "ListStyleAutoEdit";
            this.ListStyleAutoEdit.Properties.AutoWidth = true;
            this.ListStyleAutoEdit.Properties.Caption = "(List)";
            this.ListStyleAutoEdit.Size = new System.Drawing.Size(66, 19);
            toolTipTitleItem4.Text = "Edit method selection (List Controls)";
            toolTipItem4.LeftIndent = 6;
            toolTipItem4.Text = "List Controls, which you can set either to manual entry\nor automatic selection fr" +
                "om the SQL database table by clicking on a checkbox.";
            superToolTip4.Items.Add(toolTipTitleItem4);
            superToolTip4.Items.Add(toolTipItem4);
            this.ListStyleAutoEdit.SuperTip = superToolTip4;
            this.ListStyleAutoEdit.TabIndex = 8;
            // 
            // ListEnergyAutoEdit
            // 
            this.ListEnergyAutoEdit.Location = new System.Drawing.Point(167, 159);
            this.ListEnergyAutoEdit.Name = "ListEnergyAutoEdit";
            this.ListEnergyAutoEdit.Properties.AutoWidth = true;
            this.ListEnergyAutoEdit.Properties.Caption = "(List)";
            this.ListEnergyAutoEdit.Size = new System.Drawing.Size(66, 19);
            toolTipTitleItem5.Text = "Edit method selection (List Controls)";
            toolTipItem5.LeftIndent = 6;
            toolTipItem5.Text = "List Controls, which you can set either to manual entry\nor automatic selection fr" +
                "om the SQL database table by clicking on a checkbox.";
            superToolTip5.Items.Add(toolTipTitleItem5);
            superToolTip5.Items.Add(toolTipItem5);
            this.ListEnergyAutoEdit.SuperTip = superToolTip5;
            this.ListEnergyAutoEdit.TabIndex = 10;
            // 
            // ListGenderAutoEdit
            // 
            this.ListGenderAutoEdit.Location = new System.Drawing.Point(167, 184);
            this.ListGenderAutoEdit.Name = "ListGenderAutoEdit";
            this.ListGenderAutoEdit.Properties.AutoWidth = true;
            this.ListGenderAutoEdit.Properties.Caption = "(List)";
            this.ListGenderAutoEdit.Size = new System.Drawing.Size(66, 19);
            toolTipTitleItem6.Text = "Edit method selection (List Controls)";
            toolTipItem6.LeftIndent = 6;
            toolTipItem6.Text = "List Controls, which you can set either to manual entry\nor automatic selection fr" +
                "om the SQL database table by clicking on a checkbox.";
            superToolTip6.Items.Add(toolTipTitleItem6);
            superToolTip6.Items.Add(toolTipItem6);
            this.ListGenderAutoEdit.SuperTip = superToolTip6;
            this.ListGenderAutoEdit.TabIndex = 12;
            // 
            // ListCountryAutoEdit
            // 
            this.ListCountryAutoEdit.Location = new System.Drawing.Point(167, 209);
            this.ListCountryAutoEdit.Name = "ListCountryAutoEdit";
            this.ListCountryAutoEdit.Properties.AutoWidth = true;
            this.ListCountryAutoEdit.Properties.Caption = "(List)";
            this.ListCountryAutoEdit.Size = new System.Drawing.Size(66, 19);
            toolTipTitleItem7.Text = "Edit method selection (List Controls)";
            toolTipItem7.LeftIndent = 6;
            toolTipItem7.Text = "List Controls, which you can set either to manual entry\nor automatic selection fr" +
                "om the SQL database table by clicking on a checkbox.";
            superToolTip7.Items.Add(toolTipTitleItem7);
            superToolTip7.Items.Add(toolTipItem7);
            this.ListCountryAutoEdit.SuperTip = superToolTip7;
            this.ListCountryAutoEdit.TabIndex = 14;
            // 
            // OptionDialogDefaultValues
            // 
            this.AcceptButton = this.OKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(294, 279);
            this.Controls.Add(this.ListGenderAutoEdit);
            this.Controls.Add(this.ListCountryAutoEdit);
            this.Controls.Add(this.ListEnergyAutoEdit);
            this.Controls.Add(this.ListStyleAutoEdit);
            this.Controls.Add(this.ListMoodAutoEdit);
            this.Controls.Add(this.ListGroupingAutoEdit);
            this.Controls.Add(this.ListGenreAutoEdit);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.hyperlinkLabelControl6);
            this.Controls.Add(this.hyperlinkLabelControl7);
            this.Controls.Add(this.hyperlinkLabelControl5);
            this.Controls.Add(this.hyperlinkLabelControl4);
            this.Controls.Add(this.hyperlinkLabelControl3);
            this.Controls.Add(this.hyperlinkLabelControl2);
            this.Controls.Add(this.hyperlinkLabelControl1);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.OKButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(300, 258);
            this.Name = "OptionDialogDefaultValues";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Table Default Controls";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.OptionDialogDefaultValues_HelpButtonClicked);
            ((System.ComponentModel.ISupportInitialize)(this.ListGenreAutoEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ListGroupingAutoEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ListMoodAutoEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ListStyleAutoEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ListEnergyAutoEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ListCountryAutoEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ListGenderAutoEdit.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.SimpleButton OKButton;
        private DevExpress.XtraEditors.SimpleButton cancelButton;
        private DevExpress.XtraEditors.HyperlinkLabelControl hyperlinkLabelControl1;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.HyperlinkLabelControl hyperlinkLabelControl2;
        private DevExpress.XtraEditors.HyperlinkLabelControl hyperlinkLabelControl3;
        private DevExpress.XtraEditors.HyperlinkLabelControl hyperlinkLabelControl4;
        private DevExpress.XtraEditors.HyperlinkLabelControl hyperlinkLabelControl5;
        private DevExpress.XtraEditors.HyperlinkLabelControl hyperlinkLabelControl6;
        private DevExpress.XtraEditors.HyperlinkLabelControl hyperlinkLabelControl7;
        private DevExpress.XtraEditors.CheckEdit ListGenreAutoEdit;
        private DevExpress.XtraEditors.CheckEdit ListGroupingAutoEdit;
        private DevExpress.XtraEditors.CheckEdit ListMoodAutoEdit;
        private DevExpress.XtraEditors.CheckEdit ListStyleAutoEdit;
        private DevExpress.XtraEditors.CheckEdit ListEnergyAutoEdit;
        private DevExpress.XtraEditors.CheckEdit ListGenderAutoEdit;
        private DevExpress.XtraEditors.CheckEdit ListCountryAutoEdit;

    }
}
