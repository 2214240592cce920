/*
 * Lists the named rule sets held in PFRestriction.G7c and lets the user create, copy, edit and
 * delete them. On load it reads the list from the configured rule-set file and fills the tree with
 * one node per entry: the key goes in the single column and the PFRRuleSet goes in the node's Tag.
 * On closing it writes the list back to the same file. New, Copy and Delete change PFRestriction
 * first and add or remove a tree node only when that call returns true. Double-click and the
 * keyboard shortcuts go through the buttons' PerformClick, so each action has a single code path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using static Ek.YJ;

namespace ProppFrexx
{
    public class RuleSetEditor : XtraForm
    {
        private System.ComponentModel.IContainer components;

        private DevExpress.XtraTreeList.TreeList treeListRuleSets;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnName;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit repositoryItemMemoExEdit1;
        private SimpleButton simpleButtonNew;
        private SimpleButton simpleButtonDelete;
        private SimpleButton simpleButtonEdit;
        private SimpleButton simpleButtonCancel;
        private SimpleButton simpleButtonCopy;

        public RuleSetEditor()
        {
            TnqDxz();

            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            ProppFrexx.xP.Ga.LoadFormSettings(this, null);

            // The list must be loaded before LoadRuleSets, which reads PFRestriction.G7c to build
            // the nodes.
            PFRestriction.LoadRuleSetList(ProppFrexx.xP.Ga.Config.ConfigFilePFRRuleSets);

            LoadRuleSets();
        }

        private void LoadRuleSets()
        {
            // Batching the rebuild between BeginUnboundLoad and EndUnboundLoad refreshes the tree
            // once instead of once per appended node.
            treeListRuleSets.BeginUnboundLoad();
            treeListRuleSets.ClearNodes();

            foreach (KeyValuePair<string, PFRRuleSet> ruleSet in PFRestriction.G7c)
            {
                // The Edit, Copy and Delete handlers depend on each node's Tag holding the
                // PFRRuleSet; a node whose Tag is anything else is ignored by them.
                treeListRuleSets.AppendNode(new object[] { ruleSet.Key }, null, ruleSet.Value);
            }

            treeListRuleSets.EndUnboundLoad();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            // The list is saved on every close, including closes made with the Cancel button or
            // Escape.
            PFRestriction.SaveRuleSetList(ProppFrexx.xP.Ga.Config.ConfigFilePFRRuleSets);

            ProppFrexx.xP.Ga.SaveFormSettings(this, null);
        }

        private void simpleButtonNew_Click(object sender, System.EventArgs e)
        {
            // The suggested name uses the count plus one, so with 3 stored rule sets the format
            // receives 4.
            using (RuleSetPFRListEditor editor = new RuleSetPFRListEditor(null, string.Format(AO.ON.bbQ(5732), PFRestriction.G7c.Count + 1), true))
            {
                if (editor.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    PFRRuleSet ruleSet = editor.PIO;
                    string ruleSetName = editor.mIN;

                    // A node is appended only when the store accepts the name and rule set; if the
                    // call returns false, the tree is left unchanged.
                    if (PFRestriction.AddorReplaceRuleSet(ruleSetName, ruleSet))
                    {
                        treeListRuleSets.FocusedNode = treeListRuleSets.AppendNode(new object[] { ruleSetName }, null, ruleSet);
                    }
                }
            }
        }

        private void simpleButtonDelete_Click(object sender, System.EventArgs e)
        {
            if (treeListRuleSets.FocusedNode != null && treeListRuleSets.FocusedNode.Tag is PFRRuleSet ruleSet)
            {
                // The name is taken from the column cell rather than the Tag, because
                // PFRestriction removes entries by key.
                if (PFRestriction.RemoveRuleSet(treeListRuleSets.FocusedNode[treeListColumnName] as string))
                {
                    treeListRuleSets.DeleteNode(treeListRuleSets.FocusedNode);
                }
            }
        }

        private void simpleButtonEdit_Click(object sender, System.EventArgs e)
        {
            if (treeListRuleSets.FocusedNode != null && treeListRuleSets.FocusedNode.Tag is PFRRuleSet ruleSet)
            {
                string ruleSetName = treeListRuleSets.FocusedNode[treeListColumnName] as string;
                // The stored instance itself is passed with false, and the dialog result is
                // ignored; the tree row is not rebuilt afterwards.
                using (RuleSetPFRListEditor editor = new RuleSetPFRListEditor(ruleSet, ruleSetName, false))
                {
                    editor.ShowDialog(this);
                }
            }
        }

        private void simpleButtonCopy_Click(object sender, System.EventArgs e)
        {
            if (treeListRuleSets.FocusedNode != null && treeListRuleSets.FocusedNode.Tag is PFRRuleSet ruleSet)
            {
                string ruleSetName = treeListRuleSets.FocusedNode[treeListColumnName] as string;

                using (NameEdit editor = new NameEdit())
                {
                    editor.NameEditValue = string.Format(AO.ON.bbQ(5732), PFRestriction.G7c.Count + 1);
                    // Limits the entered name to 100 characters.
                    editor.NameMaxLength = 100;
                    editor.Title = AO.ON.bbQ(5756);
                    if (editor.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                    {
                        ruleSetName = editor.NameEditValue;

                        // An existing name makes the copy silently do nothing, so the name entered
                        // here is used only when it is not already taken.
                        if (PFRestriction.GetRuleSet(ruleSetName) == null)
                        {
                            // Cloning lets the following edit change the new rule set without
                            // touching the one it was copied from.
                            ruleSet = ruleSet.Clone();

                            if (PFRestriction.AddorReplaceRuleSet(ruleSetName, ruleSet))
                            {
                                treeListRuleSets.FocusedNode = treeListRuleSets.AppendNode(new object[] { ruleSetName }, null, ruleSet);

                                // The new node has just been focused, so this opens the editor on
                                // the copy, not on the source.
                                simpleButtonEdit.PerformClick();
                            }
                        }
                    }
                }
            }
        }

        private void treeListRuleSets_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
        {
        }

        private void treeListRuleSets_DoubleClick(object sender, System.EventArgs e)
        {
            simpleButtonEdit.PerformClick();
        }

        private void treeListRuleSets_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Insert alone adds, Ctrl+C copies and Shift+Delete deletes; setting Handled keeps the
            // tree from also processing the key.
            if (e.KeyCode == System.Windows.Forms.Keys.Insert && !e.Shift && !e.Control && !e.Alt)
            {
                simpleButtonNew.PerformClick();
                e.Handled = true;
            }
            else if (e.KeyCode == System.Windows.Forms.Keys.C && !e.Shift && e.Control && !e.Alt)
            {
                simpleButtonCopy.PerformClick();
                e.Handled = true;
            }
            else if (e.KeyCode == System.Windows.Forms.Keys.Delete && e.Shift && !e.Control && !e.Alt)
            {
                simpleButtonDelete.PerformClick();
                e.Handled = true;
            }
        }

        private void RuleSetEditor_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ProppFrexx.HelpHelper.ShowHelp(this, Text);

            // Cancelling the event stops the form's default help-cursor mode after the help has
            // been shown.
            e.Cancel = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The name column sorts ascending, so appended nodes appear in sorted position. The Cancel
        /// button is also the form's CancelButton, so Escape closes the form and triggers the save
        /// in OnClosing.
        /// </summary>
        private void InitializeComponent()
        {
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject = new DevExpress.Utils.SerializableAppearanceObject();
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
            System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(RuleSetEditor));
            treeListRuleSets = new DevExpress.XtraTreeList.TreeList();
            treeListColumnName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            repositoryItemMemoExEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit();
            simpleButtonNew = new DevExpress.XtraEditors.SimpleButton();
            simpleButtonDelete = new DevExpress.XtraEditors.SimpleButton();
            simpleButtonEdit = new DevExpress.XtraEditors.SimpleButton();
            simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
            simpleButtonCopy = new DevExpress.XtraEditors.SimpleButton();

            ((System.ComponentModel.ISupportInitialize)treeListRuleSets).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemMemoExEdit1).BeginInit();
            SuspendLayout();

            treeListRuleSets.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            treeListRuleSets.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] { treeListColumnName });
            treeListRuleSets.Location = new Point(12, 12);
            treeListRuleSets.Name = AO.ON.bbQ(5792);
            treeListRuleSets.OptionsBehavior.Editable = false;
            treeListRuleSets.OptionsBehavior.ImmediateEditor = false;
            treeListRuleSets.OptionsBehavior.ResizeNodes = false;
            treeListRuleSets.OptionsMenu.EnableColumnMenu = false;
            treeListRuleSets.OptionsMenu.EnableFooterMenu = false;
            treeListRuleSets.OptionsMenu.ShowAutoFilterRowItem = false;
            treeListRuleSets.OptionsSelection.EnableAppearanceFocusedCell = false;
            treeListRuleSets.OptionsView.ShowIndicator = false;
            treeListRuleSets.OptionsView.ShowRoot = false;
            treeListRuleSets.OptionsView.ShowVertLines = false;
            treeListRuleSets.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { repositoryItemMemoExEdit1 });
            treeListRuleSets.Size = new Size(498, 301);
            treeListRuleSets.TabIndex = 0;
            treeListRuleSets.FocusedNodeChanged += treeListRuleSets_FocusedNodeChanged;
            treeListRuleSets.DoubleClick += treeListRuleSets_DoubleClick;
            treeListRuleSets.KeyDown += treeListRuleSets_KeyDown;

            treeListColumnName.Caption = AO.ON.bbQ(5828);
            treeListColumnName.FieldName = AO.ON.bbQ(5828);
            treeListColumnName.MinWidth = 38;
            treeListColumnName.Name = AO.ON.bbQ(5840);
            treeListColumnName.OptionsColumn.AllowEdit = false;
            treeListColumnName.OptionsColumn.AllowMove = false;
            treeListColumnName.OptionsColumn.AllowMoveToCustomizationForm = false;
            treeListColumnName.OptionsColumn.AllowSize = false;
            treeListColumnName.OptionsColumn.ReadOnly = true;
            treeListColumnName.OptionsColumn.ShowInCustomizationForm = false;
            treeListColumnName.SortOrder = SortOrder.Ascending;
            treeListColumnName.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            treeListColumnName.Visible = true;
            treeListColumnName.VisibleIndex = 0;
            treeListColumnName.Width = 220;

            repositoryItemMemoExEdit1.AcceptsTab = false;
            toolTipTitleItem1.Text = AO.ON.bbQ(5880);
            toolTipItem1.LeftIndent = 6;
            toolTipItem1.Text = AO.ON.bbQ(5892);
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            repositoryItemMemoExEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.DropDown), new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, AO.ON.bbQ(5880), -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject, "", AO.ON.bbQ(5966), superToolTip1, false) });
            repositoryItemMemoExEdit1.Name = AO.ON.bbQ(5978);
            repositoryItemMemoExEdit1.PopupFormSize = new Size(450, 240);
            repositoryItemMemoExEdit1.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            repositoryItemMemoExEdit1.ShowIcon = false;
            repositoryItemMemoExEdit1.WordWrap = false;

            simpleButtonNew.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            simpleButtonNew.Location = new Point(12, 319);
            simpleButtonNew.Name = AO.ON.bbQ(6044);
            simpleButtonNew.Size = new Size(75, 23);
            toolTipTitleItem2.Text = AO.ON.bbQ(6078);
            toolTipItem2.LeftIndent = 6;
            toolTipItem2.Text = AO.ON.bbQ(6088);
            superToolTip2.Items.Add(toolTipTitleItem2);
            superToolTip2.Items.Add(toolTipItem2);
            simpleButtonNew.SuperTip = superToolTip2;
            simpleButtonNew.TabIndex = 1;
            simpleButtonNew.Text = AO.ON.bbQ(6140);
            simpleButtonNew.Click += simpleButtonNew_Click;

            simpleButtonDelete.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            simpleButtonDelete.Location = new Point(93, 319);
            simpleButtonDelete.Name = AO.ON.bbQ(6158);
            simpleButtonDelete.Size = new Size(75, 23);
            toolTipTitleItem3.Text = AO.ON.bbQ(6198);
            toolTipItem3.LeftIndent = 6;
            toolTipItem3.Text = AO.ON.bbQ(6214);
            superToolTip3.Items.Add(toolTipTitleItem3);
            superToolTip3.Items.Add(toolTipItem3);
            simpleButtonDelete.SuperTip = superToolTip3;
            simpleButtonDelete.TabIndex = 2;
            simpleButtonDelete.Text = AO.ON.bbQ(6296);
            simpleButtonDelete.Click += simpleButtonDelete_Click;

            simpleButtonEdit.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            simpleButtonEdit.Location = new Point(255, 319);
            simpleButtonEdit.Name = AO.ON.bbQ(6314);
            simpleButtonEdit.Size = new Size(75, 23);
            toolTipTitleItem4.Text = AO.ON.bbQ(5880);
            toolTipItem4.LeftIndent = 6;
            toolTipItem4.Text = AO.ON.bbQ(6350);
            superToolTip4.Items.Add(toolTipTitleItem4);
            superToolTip4.Items.Add(toolTipItem4);
            simpleButtonEdit.SuperTip = superToolTip4;
            simpleButtonEdit.TabIndex = 4;
            simpleButtonEdit.Text = AO.ON.bbQ(6444);
            simpleButtonEdit.Click += simpleButtonEdit_Click;

            simpleButtonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            simpleButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            simpleButtonCancel.Location = new Point(435, 319);
            simpleButtonCancel.Name = AO.ON.bbQ(6464);
            simpleButtonCancel.Size = new Size(75, 23);
            simpleButtonCancel.TabIndex = 5;
            simpleButtonCancel.Text = AO.ON.bbQ(6502);

            simpleButtonCopy.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            simpleButtonCopy.Location = new Point(174, 319);
            simpleButtonCopy.Name = AO.ON.bbQ(6518);
            simpleButtonCopy.Size = new Size(75, 23);
            toolTipTitleItem5.Text = AO.ON.bbQ(6554);
            toolTipItem5.LeftIndent = 6;
            toolTipItem5.Text = AO.ON.bbQ(6566);
            superToolTip5.Items.Add(toolTipTitleItem5);
            superToolTip5.Items.Add(toolTipItem5);
            simpleButtonCopy.SuperTip = superToolTip5;
            simpleButtonCopy.TabIndex = 3;
            simpleButtonCopy.Text = AO.ON.bbQ(6688);
            simpleButtonCopy.Click += simpleButtonCopy_Click;

            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = simpleButtonCancel;
            ClientSize = new Size(522, 354);
            Controls.Add(simpleButtonCancel);
            Controls.Add(simpleButtonCopy);
            Controls.Add(simpleButtonEdit);
            Controls.Add(simpleButtonDelete);
            Controls.Add(simpleButtonNew);
            Controls.Add(treeListRuleSets);
            HelpButton = true;
            Icon = (System.Drawing.Icon)componentResourceManager.GetObject(AO.ON.bbQ(1750));
            MaximizeBox = false;
            MinimizeBox = false;
            Name = AO.ON.bbQ(6706);
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = AO.ON.bbQ(6736);
            HelpButtonClicked += RuleSetEditor_HelpButtonClicked;

            ((System.ComponentModel.ISupportInitialize)treeListRuleSets).EndInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemMemoExEdit1).EndInit();
            ResumeLayout(false);
        }
    }
}
