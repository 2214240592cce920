/*
 * Shows a dialog for editing a named set of time, day, month and date restrictions as rows in an
 * unbound tree list. The constructor takes the rule set, or an empty one if it is null, and OnLoad
 * turns each rule into a row. On OK, ApplyRules clears the set and rebuilds it from the rows. The
 * preview button runs the same conversion into a temporary set and tests it against the chosen
 * date. OnClosing blocks an OK close while the name is empty, so callers can read RuleSet and
 * RuleSetName after a successful OK.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Data;
using DevExpress.XtraEditors.Repository;
using System.Collections.Generic;
using System.Linq;

#endregion

namespace ProppFrexx
{
    public class RuleSetPFRListEditor : XtraForm
    {
        #region Fields

        internal PFRRuleSet RuleSet;
        internal string RuleSetName;
        /// <summary>
        /// PIO and mIN return the same values as RuleSet and RuleSetName.
        /// </summary>
        internal PFRRuleSet PIO { get { return RuleSet; } }
        internal string mIN { get { return RuleSetName; } }

        private IContainer components;
        private TreeList treeListRules;
        private SimpleButton buttonAdd;
        private SimpleButton buttonRemove;
        private SimpleButton buttonCancel;
        private TextEdit textEditName;
        private LabelControl labelName;
        private TreeListColumn columnTimeStart;
        private RepositoryItemTimeEdit repositoryItemTimeEdit;
        private RepositoryItemDateEdit repositoryItemDateEdit;
        private TreeListColumn columnTimeEnd;
        private TreeListColumn columnDays;
        private TreeListColumn columnMonths;
        private TreeListColumn columnDateStart;
        private TreeListColumn columnDateEnd;
        private RepositoryItemCheckedComboBoxEdit repositoryItemDays;
        private RepositoryItemCheckedComboBoxEdit repositoryItemMonths;
        private TreeListColumn columnDateRepeated;
        private RepositoryItemCheckEdit repositoryItemCheckEdit;
        private SimpleButton buttonOK;
        private DateEdit dateEditPreview;

        #endregion

        #region Constructor

        /// <summary>
        /// The name box can be edited only when isNew is true. For an existing set, the name passed
        /// in is kept unless OK changes it.
        /// </summary>
        public RuleSetPFRListEditor(PFRRuleSet ruleSet, string name, bool isNew)
        {
            InitializeComponent();
            RuleSetName = string.Empty;

            // Forces the tree list to initialize before SetFlags fills the checked combos with the
            // flag enums. Rows are appended later, in OnLoad.
            treeListRules.ForceInitialize();
            repositoryItemDays.SetFlags(typeof(PFRDayOfWeek));
            repositoryItemMonths.SetFlags(typeof(PFRMonthOfYear));

            // A null set becomes an empty one, so FillRules and ApplyRules can read Rules without
            // a null check.
            if (ruleSet == null)
            {
                ruleSet = new PFRRuleSet();
            }

            RuleSet = ruleSet;

            RuleSetName = name;
            textEditName.Text = RuleSetName;
            textEditName.Enabled = isNew;
            dateEditPreview.DateTime = DateTime.Now;
        }

        #endregion

        #region Event Handlers

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            xP.Ga.LoadFormSettings(this, null);

            // populate formatted rule list
            FillRules();

            if (textEditName.Enabled)
            {
                textEditName.Focus();
                textEditName.Select(0, textEditName.Properties.MaxLength);
            }
        }

        /// <summary>
        /// The time columns are DateTime columns, so each TimeSpan is added to today's date for the
        /// time editor. For example, 09:30 shows as today at 09:30. Each node's tag holds the
        /// source restriction.
        /// </summary>
        private void FillRules()
        {
            treeListRules.BeginUnboundLoad();
            treeListRules.ClearNodes();

            foreach (var restriction in RuleSet.Rules)
            {
                treeListRules.AppendNode(new object[] { DateTime.Today.Add(restriction.TimeStart), DateTime.Today.Add(restriction.TimeEnd), restriction.Days, restriction.Months, restriction.DateStart, restriction.DateEnd, restriction.DateRepeated }, null, restriction);
            }

            treeListRules.EndUnboundLoad();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(textEditName.Text))
            {
                // The separator characters are replaced with spaces. For example, "a,b|c" becomes
                // "a b c". With an empty name nothing is applied, and OnClosing then keeps the
                // form open.
                RuleSetName = textEditName.Text.Replace(',', ' ').Replace(';', ' ').Replace('|', ' ');
                ApplyRules(RuleSet);
            }
        }

        /// <summary>
        /// Rows are read in tree order. A time cell may hold a TimeSpan (from a row added by the
        /// Add button) or a DateTime (from a loaded or edited row). Only the DateTime's time of day
        /// is kept, and a null time becomes zero.
        /// </summary>
        private void ApplyRules(PFRRuleSet target)
        {
            // Clearing first means the target ends up holding exactly the rows that convert. With
            // no rows it is left empty.
            target.Rules.Clear();

            foreach (TreeListNode node in treeListRules.Nodes)
            {
                try
                {
                    // If any cast fails, for example on a null day, month or date cell, that row
                    // is left out of the target.
                    var newRule = new PFRestriction(node[columnTimeStart] == null ? TimeSpan.Zero : node[columnTimeStart] is TimeSpan ? (TimeSpan)node[columnTimeStart] : ((DateTime)node[columnTimeStart]).TimeOfDay, node[columnTimeEnd] == null ? TimeSpan.Zero : node[columnTimeEnd] is TimeSpan ? (TimeSpan)node[columnTimeEnd] : ((DateTime)node[columnTimeEnd]).TimeOfDay, (PFRDayOfWeek)node[columnDays], (PFRMonthOfYear)node[columnMonths], (DateTime)node[columnDateStart], (DateTime)node[columnDateEnd], (bool)node[columnDateRepeated]);
                    target.Rules.Add(newRule);
                }
                catch
                {
                }
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // An OK close with an empty name is cancelled. In that case the base handler and the
            // settings save are skipped.
            if (DialogResult == DialogResult.OK && string.IsNullOrEmpty(textEditName.Text))
            {
                XtraMessageBox.Show(this, "Please specify a name for the rule set.", "Missing Name", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                textEditName.Focus();
                e.Cancel = true;
                return;
            }

            base.OnClosing(e);
            xP.Ga.SaveFormSettings(this, null);
        }

        private void textEditName_Validating(object sender, CancelEventArgs e)
        {
            // Rejects the same three characters that buttonOK_Click strips. Setting e.Cancel keeps
            // focus in the name box until they are removed.
            if (textEditName.Text.Contains(',') || textEditName.Text.Contains(';') || textEditName.Text.Contains('|'))
            {
                textEditName.ErrorText = "Invalid characters used in title.";
                e.Cancel = true;
            }
            else
            {
                textEditName.ErrorText = string.Empty;
            }
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            // A new row starts with zero times, NONE day and month flags, DateTime.MinValue dates
            // and Repeated on. It has no tag.
            var node = treeListRules.AppendNode(new object[] { default(TimeSpan), default(TimeSpan), PFRDayOfWeek.NONE, PFRMonthOfYear.NONE, DateTime.MinValue, DateTime.MinValue, true }, null);
            treeListRules.Select();
            treeListRules.FocusedNode = node;
            treeListRules.MakeNodeVisible(node);
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            if (treeListRules.FocusedNode != null)
            {
                treeListRules.DeleteNode(treeListRules.FocusedNode);
            }
        }

        private void treeListRules_KeyDown(object sender, KeyEventArgs e)
        {
            // Insert with no modifier adds a row.
            if (e.KeyCode == Keys.Insert && !e.Shift && !e.Control && !e.Alt)
            {
                buttonAdd.PerformClick();
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.C && !e.Shift && e.Control && !e.Alt)
            {
                if (treeListRules.FocusedNode != null)
                {
                    var node = treeListRules.AppendNode(new object[] { treeListRules.FocusedNode[columnTimeStart], treeListRules.FocusedNode[columnTimeEnd], treeListRules.FocusedNode[columnDays], treeListRules.FocusedNode[columnMonths], treeListRules.FocusedNode[columnDateStart], treeListRules.FocusedNode[columnDateEnd], treeListRules.FocusedNode[columnDateRepeated] }, null);
                    treeListRules.Select();
                    treeListRules.FocusedNode = node;
                    treeListRules.MakeNodeVisible(node);
                    e.Handled = true;
                }
            }
            else if (e.KeyCode == Keys.Delete && e.Shift && !e.Control && !e.Alt)
            {
                buttonRemove.PerformClick();
                e.Handled = true;
            }
        }

        private void RuleSetPFRListEditor_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            HelpHelper.ShowHelp(this, Text);
            // Cancelling stops the form's built-in help handling after the custom help is shown.
            e.Cancel = true;
        }

        private void dateEditPreview_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // Only the glyph button is tagged "Preview". The combo button has no tag, so it falls
            // through.
            if ((e.Button?.Tag as string) == "Preview")
            {
                // A throwaway set lets the current rows be tested without changing RuleSet before
                // OK.
                var previewRuleSet = new PFRRuleSet();
                ApplyRules(previewRuleSet);

                if (previewRuleSet.Matches(dateEditPreview.DateTime, null))
                {
                    XtraMessageBox.Show(this, "The selected set of restrictions match the given date.", "Match Found");
                }
                else
                {
                    XtraMessageBox.Show(this, "The selected set of restrictions do not match the given date.", "No Match");
                }
            }
        }

        #endregion

        #region Designer

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer components container before the base form.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both time columns share repositoryItemTimeEdit and both date columns share
        /// repositoryItemDateEdit. ApplyRules reads cells by these column objects.
        /// </summary>
        private void InitializeComponent()
        {
            SuperToolTip superToolTipAdd = new SuperToolTip();
            ToolTipTitleItem toolTipTitleItemAdd = new ToolTipTitleItem();
            ToolTipItem toolTipItemAdd = new ToolTipItem();
            SuperToolTip superToolTipRemove = new SuperToolTip();
            ToolTipTitleItem toolTipTitleItemRemove = new ToolTipTitleItem();
            ToolTipItem toolTipItemRemove = new ToolTipItem();
            ToolTipTitleItem toolTipTitleItemRemoveFooter = new ToolTipTitleItem();
            SuperToolTip superToolTipName = new SuperToolTip();
            ToolTipTitleItem toolTipTitleItemName = new ToolTipTitleItem();
            ToolTipItem toolTipItemName = new ToolTipItem();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RuleSetPFRListEditor));
            EditorButtonImageOptions editorButtonImageOptionsPreview = new EditorButtonImageOptions();
            SerializableAppearanceObject appearancePreview = new SerializableAppearanceObject();
            SerializableAppearanceObject appearancePreviewHovered = new SerializableAppearanceObject();
            SerializableAppearanceObject appearancePreviewPressed = new SerializableAppearanceObject();
            SerializableAppearanceObject appearancePreviewDisabled = new SerializableAppearanceObject();
            SuperToolTip superToolTipPreviewButton = new SuperToolTip();
            ToolTipTitleItem toolTipTitleItemPreviewButton = new ToolTipTitleItem();
            ToolTipItem toolTipItemPreviewButton = new ToolTipItem();
            SuperToolTip superToolTipPreview = new SuperToolTip();
            ToolTipTitleItem toolTipTitleItemPreview = new ToolTipTitleItem();
            ToolTipItem toolTipItemPreview = new ToolTipItem();
            treeListRules = new TreeList();
            columnTimeStart = new TreeListColumn();
            repositoryItemTimeEdit = new RepositoryItemTimeEdit();
            columnTimeEnd = new TreeListColumn();
            columnDays = new TreeListColumn();
            repositoryItemDays = new RepositoryItemCheckedComboBoxEdit();
            columnMonths = new TreeListColumn();
            repositoryItemMonths = new RepositoryItemCheckedComboBoxEdit();
            columnDateStart = new TreeListColumn();
            repositoryItemDateEdit = new RepositoryItemDateEdit();
            columnDateEnd = new TreeListColumn();
            columnDateRepeated = new TreeListColumn();
            repositoryItemCheckEdit = new RepositoryItemCheckEdit();
            buttonAdd = new SimpleButton();
            buttonRemove = new SimpleButton();
            buttonCancel = new SimpleButton();
            textEditName = new TextEdit();
            labelName = new LabelControl();
            buttonOK = new SimpleButton();
            dateEditPreview = new DateEdit();
            ((ISupportInitialize)treeListRules).BeginInit();
            ((ISupportInitialize)repositoryItemTimeEdit).BeginInit();
            ((ISupportInitialize)repositoryItemDays).BeginInit();
            ((ISupportInitialize)repositoryItemMonths).BeginInit();
            ((ISupportInitialize)repositoryItemDateEdit).BeginInit();
            ((ISupportInitialize)repositoryItemDateEdit.CalendarTimeProperties).BeginInit();
            ((ISupportInitialize)repositoryItemCheckEdit).BeginInit();
            ((ISupportInitialize)textEditName.Properties).BeginInit();
            ((ISupportInitialize)dateEditPreview.Properties.CalendarTimeProperties).BeginInit();
            ((ISupportInitialize)dateEditPreview.Properties).BeginInit();
            SuspendLayout();
            // 
            // treeListRules
            // 
            treeListRules.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            treeListRules.Columns.AddRange(new TreeListColumn[] { columnTimeStart, columnTimeEnd, columnDays, columnMonths, columnDateStart, columnDateEnd, columnDateRepeated });
            treeListRules.Cursor = Cursors.Default;
            treeListRules.Location = new Point(12, 38);
            treeListRules.Name = "treeListRules";
            treeListRules.OptionsBehavior.ResizeNodes = false;
            treeListRules.OptionsMenu.EnableColumnMenu = false;
            treeListRules.OptionsMenu.EnableFooterMenu = false;
            treeListRules.OptionsMenu.ShowAutoFilterRowItem = false;
            treeListRules.OptionsNavigation.AutoFocusNewNode = true;
            treeListRules.OptionsView.ShowRoot = false;
            treeListRules.OptionsView.ShowVertLines = false;
            treeListRules.RepositoryItems.AddRange(new RepositoryItem[] { repositoryItemTimeEdit, repositoryItemDateEdit, repositoryItemDays, repositoryItemMonths, repositoryItemCheckEdit });
            treeListRules.Size = new Size(742, 175);
            treeListRules.TabIndex = 2;
            treeListRules.KeyDown += new KeyEventHandler(treeListRules_KeyDown);
            // 
            // columnTimeStart
            // 
            columnTimeStart.Caption = "Time Start";
            columnTimeStart.ColumnEdit = repositoryItemTimeEdit;
            columnTimeStart.FieldName = "TimeStart";
            columnTimeStart.Name = "columnTimeStart";
            columnTimeStart.OptionsColumn.AllowMove = false;
            columnTimeStart.OptionsColumn.AllowMoveToCustomizationForm = false;
            columnTimeStart.OptionsColumn.ShowInCustomizationForm = false;
            columnTimeStart.UnboundType = UnboundColumnType.DateTime;
            columnTimeStart.Visible = true;
            columnTimeStart.VisibleIndex = 0;
            columnTimeStart.Width = 100;
            // 
            // repositoryItemTimeEdit
            // 
            repositoryItemTimeEdit.AutoHeight = false;
            repositoryItemTimeEdit.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            repositoryItemTimeEdit.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.DateTime;
            repositoryItemTimeEdit.Mask.UseMaskAsDisplayFormat = true;
            repositoryItemTimeEdit.Name = "repositoryItemTimeEdit";
            // 
            // columnTimeEnd
            // 
            columnTimeEnd.Caption = "Time End";
            columnTimeEnd.ColumnEdit = repositoryItemTimeEdit;
            columnTimeEnd.FieldName = "TimeEnd";
            columnTimeEnd.Name = "columnTimeEnd";
            columnTimeEnd.OptionsColumn.AllowMove = false;
            columnTimeEnd.OptionsColumn.AllowMoveToCustomizationForm = false;
            columnTimeEnd.OptionsColumn.ShowInCustomizationForm = false;
            columnTimeEnd.UnboundType = UnboundColumnType.DateTime;
            columnTimeEnd.Visible = true;
            columnTimeEnd.VisibleIndex = 1;
            columnTimeEnd.Width = 100;
            // 
            // columnDays
            // 
            columnDays.Caption = "Days";
            columnDays.ColumnEdit = repositoryItemDays;
            columnDays.FieldName = "Days";
            columnDays.Name = "columnDays";
            columnDays.OptionsColumn.AllowMove = false;
            columnDays.OptionsColumn.AllowMoveToCustomizationForm = false;
            columnDays.OptionsColumn.ShowInCustomizationForm = false;
            columnDays.UnboundType = UnboundColumnType.Integer;
            columnDays.Visible = true;
            columnDays.VisibleIndex = 2;
            columnDays.Width = 130;
            // 
            // repositoryItemDays
            // 
            repositoryItemDays.AutoHeight = false;
            repositoryItemDays.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            repositoryItemDays.DropDownRows = 10;
            repositoryItemDays.Name = "repositoryItemDays";
            // 
            // columnMonths
            // 
            columnMonths.Caption = "Months";
            columnMonths.ColumnEdit = repositoryItemMonths;
            columnMonths.FieldName = "Months";
            columnMonths.Name = "columnMonths";
            columnMonths.OptionsColumn.AllowMove = false;
            columnMonths.OptionsColumn.AllowMoveToCustomizationForm = false;
            columnMonths.OptionsColumn.ShowInCustomizationForm = false;
            columnMonths.UnboundType = UnboundColumnType.Integer;
            columnMonths.Visible = true;
            columnMonths.VisibleIndex = 3;
            columnMonths.Width = 130;
            // 
            // repositoryItemMonths
            // 
            repositoryItemMonths.AutoHeight = false;
            repositoryItemMonths.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            repositoryItemMonths.DropDownRows = 15;
            repositoryItemMonths.Name = "repositoryItemMonths";
            // 
            // columnDateStart
            // 
            columnDateStart.Caption = "Date Start";
            columnDateStart.ColumnEdit = repositoryItemDateEdit;
            columnDateStart.FieldName = "DateStart";
            columnDateStart.Name = "columnDateStart";
            columnDateStart.OptionsColumn.AllowMove = false;
            columnDateStart.OptionsColumn.AllowMoveToCustomizationForm = false;
            columnDateStart.OptionsColumn.ShowInCustomizationForm = false;
            columnDateStart.UnboundType = UnboundColumnType.DateTime;
            columnDateStart.Visible = true;
            columnDateStart.VisibleIndex = 4;
            columnDateStart.Width = 100;
            // 
            // repositoryItemDateEdit
            // 
            repositoryItemDateEdit.AutoHeight = false;
            repositoryItemDateEdit.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            repositoryItemDateEdit.CalendarTimeProperties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            repositoryItemDateEdit.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.DateTime;
            repositoryItemDateEdit.Mask.UseMaskAsDisplayFormat = true;
            repositoryItemDateEdit.Name = "repositoryItemDateEdit";
            repositoryItemDateEdit.ShowWeekNumbers = true;
            // 
            // columnDateEnd
            // 
            columnDateEnd.Caption = "Date End";
            columnDateEnd.ColumnEdit = repositoryItemDateEdit;
            columnDateEnd.FieldName = "Date End";
            columnDateEnd.Name = "columnDateEnd";
            columnDateEnd.OptionsColumn.AllowMove = false;
            columnDateEnd.OptionsColumn.AllowMoveToCustomizationForm = false;
            columnDateEnd.OptionsColumn.ShowInCustomizationForm = false;
            columnDateEnd.UnboundType = UnboundColumnType.DateTime;
            columnDateEnd.Visible = true;
            columnDateEnd.VisibleIndex = 5;
            columnDateEnd.Width = 100;
            // 
            // columnDateRepeated
            // 
            columnDateRepeated.Caption = "Repeated";
            columnDateRepeated.ColumnEdit = repositoryItemCheckEdit;
            columnDateRepeated.FieldName = "DateRepeated";
            columnDateRepeated.Name = "columnDateRepeated";
            columnDateRepeated.UnboundType = UnboundColumnType.Boolean;
            columnDateRepeated.Visible = true;
            columnDateRepeated.VisibleIndex = 6;
            columnDateRepeated.Width = 70;
            // 
            // repositoryItemCheckEdit
            // 
            repositoryItemCheckEdit.AutoHeight = false;
            repositoryItemCheckEdit.Name = "repositoryItemCheckEdit";
            // 
            // buttonAdd
            // 
            buttonAdd.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            buttonAdd.Location = new Point(12, 219);
            buttonAdd.Name = "buttonAdd";
            buttonAdd.Size = new Size(75, 23);
            toolTipTitleItemAdd.Text = "Add";
            toolTipItemAdd.LeftIndent = 6;
            toolTipItemAdd.Text = "Adds a new restriction row (Ins).";
            superToolTipAdd.Items.Add(toolTipTitleItemAdd);
            superToolTipAdd.Items.Add(toolTipItemAdd);
            buttonAdd.SuperTip = superToolTipAdd;
            buttonAdd.TabIndex = 3;
            buttonAdd.Text = "Add";
            buttonAdd.Click += new EventHandler(buttonAdd_Click);
            // 
            // buttonRemove
            // 
            buttonRemove.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            buttonRemove.Location = new Point(93, 219);
            buttonRemove.Name = "buttonRemove";
            buttonRemove.Size = new Size(75, 23);
            toolTipTitleItemRemove.Text = "Remove";
            toolTipItemRemove.LeftIndent = 6;
            toolTipItemRemove.Text = "Removes the selected restriction row (Shift+Del).";
            toolTipTitleItemRemoveFooter.LeftIndent = 6;
            toolTipTitleItemRemoveFooter.Text = "Ctrl+C duplicates the row.";
            superToolTipRemove.Items.Add(toolTipTitleItemRemove);
            superToolTipRemove.Items.Add(toolTipItemRemove);
            superToolTipRemove.Items.Add(toolTipTitleItemRemoveFooter);
            buttonRemove.SuperTip = superToolTipRemove;
            buttonRemove.TabIndex = 4;
            buttonRemove.Text = "Remove";
            buttonRemove.Click += new EventHandler(buttonRemove_Click);
            // 
            // buttonCancel
            // 
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(679, 219);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(75, 23);
            buttonCancel.TabIndex = 6;
            buttonCancel.Text = "Cancel";
            // 
            // textEditName
            // 
            textEditName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textEditName.Location = new Point(93, 12);
            textEditName.Name = "textEditName";
            textEditName.Properties.MaxLength = 100;
            textEditName.Size = new Size(661, 20);
            textEditName.TabIndex = 1;
            textEditName.Validating += new CancelEventHandler(textEditName_Validating);
            // 
            // labelName
            // 
            labelName.Location = new Point(12, 15);
            labelName.Name = "labelName";
            labelName.Size = new Size(71, 13);
            toolTipTitleItemName.Text = "Rule Set Name";
            toolTipItemName.LeftIndent = 6;
            toolTipItemName.Text = resources.GetString("toolTipItemName.Text");
            superToolTipName.Items.Add(toolTipTitleItemName);
            superToolTipName.Items.Add(toolTipItemName);
            labelName.SuperTip = superToolTipName;
            labelName.TabIndex = 0;
            labelName.Text = "Rule Set Name:";
            // 
            // buttonOK
            // 
            buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonOK.DialogResult = DialogResult.OK;
            buttonOK.Location = new Point(598, 219);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new Size(75, 23);
            buttonOK.TabIndex = 5;
            buttonOK.Text = "OK";
            buttonOK.Click += new EventHandler(buttonOK_Click);
            // 
            // dateEditPreview
            // 
            dateEditPreview.EditValue = new DateTime(2018, 11, 30, 9, 3, 57, 0);
            dateEditPreview.Location = new Point(274, 222);
            dateEditPreview.Name = "dateEditPreview";
            toolTipTitleItemPreviewButton.Text = "Preview Date";
            toolTipItemPreviewButton.LeftIndent = 6;
            toolTipItemPreviewButton.Text = "Checks whether the restrictions match this date and time.";
            superToolTipPreviewButton.Items.Add(toolTipTitleItemPreviewButton);
            superToolTipPreviewButton.Items.Add(toolTipItemPreviewButton);
            dateEditPreview.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo), new EditorButton(ButtonPredefines.Glyph, "Check", -1, true, true, false, editorButtonImageOptionsPreview, new KeyShortcut(Keys.None), appearancePreview, appearancePreviewHovered, appearancePreviewPressed, appearancePreviewDisabled, "", "Preview", superToolTipPreviewButton, ToolTipAnchor.Default) });
            dateEditPreview.Properties.CalendarTimeProperties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            dateEditPreview.Properties.Mask.EditMask = "G";
            dateEditPreview.Properties.Mask.UseMaskAsDisplayFormat = true;
            dateEditPreview.Properties.ButtonClick += new ButtonPressedEventHandler(dateEditPreview_ButtonClick);
            dateEditPreview.Size = new Size(169, 20);
            toolTipTitleItemPreview.Text = "Preview Date";
            toolTipItemPreview.LeftIndent = 6;
            toolTipItemPreview.Text = "Checks whether the restrictions match this date and time.";
            superToolTipPreview.Items.Add(toolTipTitleItemPreview);
            superToolTipPreview.Items.Add(toolTipItemPreview);
            dateEditPreview.SuperTip = superToolTipPreview;
            dateEditPreview.TabIndex = 7;
            // 
            // RuleSetPFRListEditor
            // 
            AcceptButton = buttonOK;
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonCancel;
            ClientSize = new Size(766, 254);
            Controls.Add(dateEditPreview);
            Controls.Add(labelName);
            Controls.Add(textEditName);
            Controls.Add(buttonOK);
            Controls.Add(buttonCancel);
            Controls.Add(buttonRemove);
            Controls.Add(buttonAdd);
            Controls.Add(treeListRules);
            HelpButton = true;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "RuleSetPFRListEditor";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Rule Set Editor";
            HelpButtonClicked += new CancelEventHandler(RuleSetPFRListEditor_HelpButtonClicked);
            ((ISupportInitialize)treeListRules).EndInit();
            ((ISupportInitialize)repositoryItemTimeEdit).EndInit();
            ((ISupportInitialize)repositoryItemDays).EndInit();
            ((ISupportInitialize)repositoryItemMonths).EndInit();
            ((ISupportInitialize)repositoryItemDateEdit.CalendarTimeProperties).EndInit();
            ((ISupportInitialize)repositoryItemDateEdit).EndInit();
            ((ISupportInitialize)repositoryItemCheckEdit).EndInit();
            ((ISupportInitialize)textEditName.Properties).EndInit();
            ((ISupportInitialize)dateEditPreview.Properties.CalendarTimeProperties).EndInit();
            ((ISupportInitialize)dateEditPreview.Properties).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
