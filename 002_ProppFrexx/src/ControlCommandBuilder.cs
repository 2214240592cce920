/*
 * Shows a modal dialog for editing a remote-control command list that is held as one
 * newline-separated string. The constructor parses the incoming string into ControlCommand items
 * in a list box. Selecting an item loads it into the action combo and parameter box, where Add,
 * Update, Delete and Shift+Alt+Up/Down edit or reorder the list. The chosen action decides the
 * format caption and the default parameter through CommandFormatAttribute. A popup of macro tokens
 * can insert a token into the parameter box at the caret. Clicking OK serializes the list back
 * into ControlCommandString; Cancel leaves the string the dialog was given.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using ProppFrexx.RemoteControl;
using ProppFrexx.Properties;

namespace ProppFrexx
{
    /// <summary>
    /// This window allows users to build the list of commands for the remote control
    /// </summary>
    public class ControlCommandBuilder : XtraForm
    {
        #region fields

        /// <summary>
        /// Comma-separated macro tokens, set by the static constructor and split in the instance
        /// constructor to fill the popup list.
        /// </summary>
        public static readonly string CommandMacros;
        /// <summary>
        /// Holds the caller's string until OK is clicked, then the rebuilt list; after Cancel it
        /// still holds the input unchanged.
        /// </summary>
        private string _controlCommandString;

        private System.ComponentModel.IContainer components = null;
        private SimpleButton okButton;
        private SimpleButton cancelButton;
        private ListBoxControl commandListBox;
        private ComboBoxEdit actionBox;
        private LabelControl actionLabel;
        private GroupControl commandGroup;
        private LabelControl parameterLabel;
        private SimpleButton replaceButton;
        private SimpleButton removeButton;
        private SimpleButton addButton;
        private LabelControl formatCaption;
        private LabelControl formatText;
        private ButtonEdit parameterBox;
        private PopupContainerControl popupControl;
        private ListBoxControl popupMacroList;
        #endregion

        #region constructors

        /// <summary>
        /// InitializeComponent must run first so the controls exist; the action combo is filled
        /// before parse loads the list.
        /// </summary>
        public ControlCommandBuilder(string controlCommandString)
        {
            // Required for Windows Form Designer support
            InitializeComponent();

            // set default values
            _controlCommandString = controlCommandString;

            // init widgets
            initActions();

            // parse command string and add commands to list
            parse();

            // fill macro auto complete fill
            popupMacroList.Items.AddRange(CommandMacros.Split(','));
        }

        /// <summary>
        /// Refuses any close request while the macro popup is showing, so the dialog stays open
        /// until the popup is dismissed.
        /// </summary>
        private void onCommandBuilderFormClosing(object sender, FormClosingEventArgs e)
        {
            if (popupControl.Visible)
                e.Cancel = true;
        }

        /// <summary>
        /// Wired to okButton.Click rather than a closed event, so it runs before the OK result
        /// closes the dialog. If the Update button is still enabled and an action is entered, the
        /// user may apply those pending edits first. Nothing is rebuilt while the popup is visible.
        /// </summary>
        private void onCommandBuilderFormClosed(object sender, EventArgs e)
        {
            if (popupControl.Visible == false)
            {
                // make sure changes are write back to control commands
                if (replaceButton.Enabled && !String.IsNullOrEmpty(actionBox.Text) && XtraMessageBox.Show(this, Resources.CommandList_not_empty_add_last, Resources.ControlCommandBuilder_onCommandBuilderFormClosed_Control_Command_Builder, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    replaceButton.PerformClick();

                // update control command output string
                string temp = string.Empty;
                // Each command's ToString is followed by a newline, and TrimEnd drops the trailing
                // one: commands A and B give "A\r\nB\r\n", which becomes "A\r\nB". An empty list
                // gives an empty string.
                foreach (ControlCommand cmd in commandListBox.Items)
                {
                    temp += cmd.ToString() + Environment.NewLine;
                }
                _controlCommandString = temp.TrimEnd();
            }
        }

        /// <summary>
        /// Read by the caller after the dialog closes.
        /// </summary>
        public string ControlCommandString { get { return _controlCommandString; } }

        private void initActions()
        {
            // fill combobox with supported commands
            actionBox.Properties.Items.Clear();
            // The enum values are added as boxed CommandAction objects, so onActionChanged can
            // cast SelectedItem back to the enum. The combo is sorted, so the order shown is not
            // the enum order.
            actionBox.Properties.Items.AddRange(Enum.GetValues(typeof(CommandAction)));
        }

        private void parse()
        {
            // A null result is treated like an empty command list.
            List<ControlCommand> commands = ControlCommand.FromMessages(_controlCommandString);

            // clear list
            commandListBox.Items.Clear();

            // nothing to do if there are no commands
            if (commands == null)
                return;

            foreach (ControlCommand cmd in commands)
            {
                commandListBox.Items.Add(cmd);
            }
        }

        private void onListIndexChanged(object sender, EventArgs e)
        {
            // The cast yields null when nothing is selected, which takes the clearing branch
            // below.
            var cmd = commandListBox.SelectedValue as ControlCommand;

            // set currently selected command to widgets
            if (cmd != null)
            {
                actionBox.Text = cmd.ActionString;
                parameterBox.Text = cmd.Parameter;
                setupCommandFormat(cmd.Action);
                removeButton.Enabled = true;
            }
            else
            {
                // nothing selected
                actionBox.Text = String.Empty;
                parameterBox.Text = String.Empty;
                formatCaption.Text = Resources.CommandFormatCaption_zero_parameters;
                formatText.Text = String.Empty;
                removeButton.Enabled = false;
            }
            // Filling the boxes above raises their change events, which enable Update; it is
            // disabled afterwards because the freshly loaded values are not edits yet.
            replaceButton.Enabled = false;
        }

        private void setupCommandFormat(CommandAction action)
        {
            // A negative action value is shown as taking no parameters and skips the format
            // lookup.
            if ((int)action < 0)
            {
                formatCaption.Text = Resources.CommandFormatCaption_zero_parameters;
                formatText.Text = String.Empty;
                return;
            }

            CommandFormatAttribute format = CommandFormatAttribute.GetCommandFormat(action);
            // A null format means the action takes no parameters. If the selected command already
            // uses this action, its own parameter is restored. Otherwise, when a command is
            // selected its action must differ, so the format's default always replaces the box.
            // With nothing selected, the default replaces the box only when it is empty or
            // unmodified, so typed text survives an action change.
            if (format != null)
            {
                // update parameter syntax and format
                formatCaption.Text = Resources.ControlCommand_Format_Title + format.Name;
                formatText.Text = format.ToString();

                // update parameter if command is selected and it is unmodified
                if (commandListBox.SelectedValue != null && ((ControlCommand)commandListBox.SelectedValue).Action == action)
                {
                    // restore parameter from selected control command
                    parameterBox.Text = ((ControlCommand)commandListBox.SelectedValue).Parameter;
                }
                else if (String.IsNullOrEmpty(parameterBox.Text) || parameterBox.IsModified == false ||
                         commandListBox.SelectedValue != null && ((ControlCommand)commandListBox.SelectedValue).Action != action)
                {
                    // select default value for parameter from command format
                    parameterBox.Text = format.Parameter;
                }
            }
            else
            {
                // no arguments allowed
                formatCaption.Text = Resources.CommandFormatCaption_zero_parameters;
                formatText.Text = String.Empty;
            }
        }

        /// <summary>
        /// SelectedItem is null, so the as-cast gives null, when nothing in the list is selected.
        /// </summary>
        private void onActionChanged(object sender, EventArgs e)
        {
            // set action and syntax description
            var cmd = actionBox.SelectedItem as CommandAction?;
            if (cmd != null)
            {
                setupCommandFormat((CommandAction)cmd);
            }
            else
            {
                // no arguments allowed
                formatCaption.Text = Resources.CommandFormatCaption_zero_parameters;
                formatText.Text = String.Empty;
            }
        }

        /// <summary>
        /// Handles the action box's value changes; Update is enabled only while an action is
        /// entered.
        /// </summary>
        private void onTextChanged(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(actionBox.Text))
            {
                replaceButton.Enabled = false;
            }
            else
            {
                replaceButton.Enabled = true;
            }
        }

        /// <summary>
        /// Edits the selected command in place, or adds a new one when nothing is selected.
        /// </summary>
        private void replaceButton_Click(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(actionBox.Text))
            {
                XtraMessageBox.Show(this, Resources.ControlCommandBuilder_replaceButton_Click_Please_enter_action_, Resources.Error_caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            var cmd = commandListBox.SelectedValue as ControlCommand;
            if (cmd != null)
            {
                // replace values of existing control command
                cmd.ActionString = actionBox.Text;
                cmd.Parameter = parameterBox.Text;
            }
            else
            {
                // add command instead of replacing it
                addButton.PerformClick();
            }

            // force listbox's redraw
            commandListBox.Refresh();
        }

        /// <summary>
        /// Builds the command by parsing action, separator and parameter through the ControlCommand
        /// constructor. Selecting the new index fires onListIndexChanged, which reloads the boxes
        /// and disables Update.
        /// </summary>
        private void addButton_Click(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(actionBox.Text))
            {
                XtraMessageBox.Show(this, Resources.ControlCommandBuilder_replaceButton_Click_Please_enter_action_, Resources.Error_caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // append new command to list
            var cmd = new ControlCommand(actionBox.Text + ControlCommand.COMMAND_SEPERATOR + parameterBox.Text);
            // select new element
            commandListBox.SelectedIndex = commandListBox.Items.Add(cmd);
        }

        /// <summary>
        /// Removes only the selected item; with no selection the index is -1 and nothing happens.
        /// </summary>
        private void removeButton_Click(object sender, EventArgs e)
        {
            int index = commandListBox.SelectedIndex;

            // do nothing if no element selected
            if (index < 0)
                return;

            // remove selected element
            commandListBox.Items.RemoveAt(index);
        }

        /// <summary>
        /// Shift+Alt with Up or Down, and without Ctrl, moves the selected command one place.
        /// Example: moving the item at index 2 up removes it and inserts it at 1, then selects 1.
        /// BeginUpdate/EndUpdate keep the list from repainting between the remove and the insert.
        /// </summary>
        private void commandListBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Up && e.Shift && !e.Control && e.Alt)
            {
                int index = commandListBox.SelectedIndex;

                // do nothing if no element selected or first element selected
                if (index > 0)
                {
                    // make changes to list without updates
                    commandListBox.Items.BeginUpdate();
                    // get selected control command
                    var cmd = commandListBox.GetItem(index) as ControlCommand;
                    // remove element
                    commandListBox.Items.RemoveAt(index);
                    // add element and decrement index
                    commandListBox.Items.Insert(index - 1, cmd);
                    // update list
                    commandListBox.Items.EndUpdate();
                    // select element which is now at previous item (index - 1 as old index is removed)
                    commandListBox.SelectedIndex = index - 1;
                    e.Handled = true;
                }
            }
            else if (e.KeyCode == Keys.Down && e.Shift && !e.Control && e.Alt)
            {
                // Moving down needs the item not to be last: with 3 items, index 2 is last and
                // does not move.
                int index = commandListBox.SelectedIndex;

                // do nothing if no element selected or last element selected
                if (index >= 0 && index < commandListBox.ItemCount - 1)
                {
                    // make changes to list without updates
                    commandListBox.Items.BeginUpdate();
                    // get selected control command
                    var cmd = commandListBox.GetItem(index) as ControlCommand;
                    // remove element
                    commandListBox.Items.RemoveAt(index);
                    // add element and increment index
                    commandListBox.Items.Insert(index + 1, cmd);
                    // update list
                    commandListBox.Items.EndUpdate();
                    // select element which is now at next item (index + 1 as old index is removed)
                    commandListBox.SelectedIndex = index + 1;
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Only the parameter box's button tagged "M", also reachable by Alt+Insert, toggles the
        /// popup. Focus moves into the macro list when it is shown and back to the parameter box
        /// when it is hidden.
        /// </summary>
        private void onButtonClick_ShowCommandMacros(object sender, ButtonPressedEventArgs e)
        {
            if (e.Button.Tag as string != "M")
                return;

            if (!popupControl.Visible)
            {
                popupControl.Show();
                popupMacroList.Select();
            }
            else
            {
                popupControl.Hide();
                parameterBox.Select();
            }
        }

        /// <summary>
        /// Fires when focus leaves the popup container; the popup stays only if focus went to the
        /// parameter box.
        /// </summary>
        private void onLeave_HidePopupContainer(object sender, EventArgs e)
        {
            // the popup window lost input focus so hide it
            if (!parameterBox.Focused)
            {
                popupControl.Hide();
                parameterBox.Select();
            }
        }

        /// <summary>
        /// Escape closes the popup without inserting; Insert inserts the highlighted macro and
        /// closes it. Handled stops further key processing.
        /// </summary>
        private void onKeyPressed_PopupInputEscaped(object sender, KeyEventArgs e)
        {
            // escape key pressed, hide the popup window
            if (e.KeyCode == Keys.Escape)
            {
                popupControl.Hide();
                parameterBox.Select();
                e.Handled = true;
            }
            // insert key pressed, select macro
            else if (e.KeyCode == Keys.Insert)
            {
                addMacroFromList(popupMacroList.SelectedValue as string);
                popupControl.Hide();
                e.Handled = true;
            }
        }

        /// <summary>
        /// A double-click inserts the highlighted macro and closes the popup.
        /// </summary>
        private void onDoubleClickOnMacroList(object sender, EventArgs e)
        {
            addMacroFromList(popupMacroList.SelectedValue as string);
            popupControl.Hide();
        }

        /// <summary>
        /// Setting SelectedText replaces any selected text in the parameter box, or inserts at the
        /// caret if nothing is selected.
        /// </summary>
        private void addMacroFromList(string macro)
        {
            parameterBox.SelectedText = macro;
            parameterBox.Select();
        }

        /// <summary>
        /// Any parameter edit enables Update, even with no action entered; the click handler checks
        /// for the missing action.
        /// </summary>
        private void ControlCommandBuilder_TextValueChanged(object sender, EventArgs e)
        {
            this.replaceButton.Enabled = true;
        }

        /// <summary>
        /// Opens help for this window by its title; cancelling the event prevents the standard
        /// context-help cursor mode.
        /// </summary>
        private void onLinkArchorClicked(object sender, CancelEventArgs e)
        {
            HelpHelper.ShowHelp(this, this.Text);
            e.Cancel = true;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			// Disposes the designer-created components container before the base form disposal.
			if( disposing )
			{
                if (components != null) 
				{
					components.Dispose();
				}
			}
			// The popup is disposed separately only if base disposal did not already do so,
			// avoiding a second Dispose.
			base.Dispose( disposing );

            // Hide would throw an exception if popup window is disposed
            if (!popupControl.IsDisposed)
                popupControl.Dispose();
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
            SerializableAppearanceObject serializableAppearanceObject1 = new SerializableAppearanceObject();
            SuperToolTip superToolTip2 = new SuperToolTip();
            ToolTipTitleItem toolTipTitleItem2 = new ToolTipTitleItem();
            ToolTipItem toolTipItem2 = new ToolTipItem();
            ToolTipTitleItem toolTipTitleItem3 = new ToolTipTitleItem();
            SuperToolTip superToolTip3 = new SuperToolTip();
            ToolTipTitleItem toolTipTitleItem4 = new ToolTipTitleItem();
            ToolTipItem toolTipItem3 = new ToolTipItem();
            SuperToolTip superToolTip4 = new SuperToolTip();
            ToolTipTitleItem toolTipTitleItem5 = new ToolTipTitleItem();
            ToolTipItem toolTipItem4 = new ToolTipItem();
            SuperToolTip superToolTip5 = new SuperToolTip();
            ToolTipTitleItem toolTipTitleItem6 = new ToolTipTitleItem();
            ToolTipItem toolTipItem5 = new ToolTipItem();
            SuperToolTip superToolTip6 = new SuperToolTip();
            ToolTipTitleItem toolTipTitleItem7 = new ToolTipTitleItem();
            ToolTipItem toolTipItem6 = new ToolTipItem();
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlCommandBuilder));
            this.okButton = new SimpleButton();
            this.cancelButton = new SimpleButton();
            this.commandListBox = new ListBoxControl();
            this.actionBox = new ComboBoxEdit();
            this.actionLabel = new LabelControl();
            this.commandGroup = new GroupControl();
            this.parameterBox = new ButtonEdit();
            this.formatText = new LabelControl();
            this.formatCaption = new LabelControl();
            this.replaceButton = new SimpleButton();
            this.addButton = new SimpleButton();
            this.removeButton = new SimpleButton();
            this.parameterLabel = new LabelControl();
            this.popupControl = new PopupContainerControl();
            this.popupMacroList = new ListBoxControl();
            ((System.ComponentModel.ISupportInitialize)(this.commandListBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.actionBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.commandGroup)).BeginInit();
            this.commandGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.parameterBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupControl)).BeginInit();
            this.popupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.popupMacroList)).BeginInit();
            this.SuspendLayout();
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(487, 308);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "&Cancel";
            // 
            // okButton
            // 
            this.okButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(404, 308);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "&OK";
            this.okButton.Click += new System.EventHandler(this.onCommandBuilderFormClosed);
            // 
            // commandListBox
            // 
            this.commandListBox.Location = new System.Drawing.Point(12, 12);
            this.commandListBox.Name = "commandListBox";
            this.commandListBox.Size = new System.Drawing.Size(550, 98);
            this.commandListBox.TabIndex = 4;
            this.commandListBox.SelectedIndexChanged += new System.EventHandler(this.onListIndexChanged);
            this.commandListBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.commandListBox_KeyDown);
            // 
            // actionBox
            // 
            this.actionBox.Location = new System.Drawing.Point(65, 26);
            this.actionBox.Name = "actionBox";
            this.actionBox.Properties.AllowNullInput = DefaultBoolean.False;
            this.actionBox.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.actionBox.Properties.DropDownRows = 15;
            this.actionBox.Properties.ImmediatePopup = true;
            this.actionBox.Properties.Sorted = true;
            this.actionBox.Size = new System.Drawing.Size(278, 20);
            this.actionBox.TabIndex = 5;
            this.actionBox.SelectedIndexChanged += new System.EventHandler(this.onActionChanged);
            this.actionBox.EditValueChanged += new System.EventHandler(this.onTextChanged);
            // 
            // actionLabel
            // 
            this.actionLabel.Location = new System.Drawing.Point(5, 30);
            this.actionLabel.Name = "actionLabel";
            this.actionLabel.Size = new System.Drawing.Size(34, 13);
            toolTipTitleItem1.Text = "Command";
            toolTipItem1.LeftIndent = 6;
            toolTipItem1.Text = "Action which is executed by the remote control";
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            this.actionLabel.SuperTip = superToolTip1;
            this.actionLabel.TabIndex = 6;
            this.actionLabel.Text = "Command:";
            // 
            // commandGroup
            // 
            this.commandGroup.Controls.Add(this.parameterBox);
            this.commandGroup.Controls.Add(this.formatText);
            this.commandGroup.Controls.Add(this.formatCaption);
            this.commandGroup.Controls.Add(this.replaceButton);
            this.commandGroup.Controls.Add(this.addButton);
            this.commandGroup.Controls.Add(this.removeButton);
            this.commandGroup.Controls.Add(this.parameterLabel);
            this.commandGroup.Controls.Add(this.actionBox);
            this.commandGroup.Controls.Add(this.actionLabel);
            this.commandGroup.Location = new System.Drawing.Point(12, 116);
            this.commandGroup.Name = "commandGroup";
            this.commandGroup.Size = new System.Drawing.Size(550, 186);
            this.commandGroup.TabIndex = 7;
            this.commandGroup.Text = "Add command to list";
            // 
            // parameterBox
            // 
            this.parameterBox.Location = new System.Drawing.Point(65, 52);
            this.parameterBox.Name = "parameterBox";
            toolTipTitleItem2.Text = "Command Parameter";
            toolTipItem2.LeftIndent = 6;
            toolTipItem2.Text = "Parameter for command";
            toolTipTitleItem3.LeftIndent = 6;
            toolTipTitleItem3.Text = "You can use Macros to specify the parameter, for syntax see the supported macros " +
    "with the button on the right side of the parameter box";
            superToolTip2.Items.Add(toolTipTitleItem2);
            superToolTip2.Items.Add(toolTipItem2);
            superToolTip2.Items.Add(toolTipTitleItem3);
            this.parameterBox.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(ButtonPredefines.Glyph, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, ((System.Drawing.Image)(null)), new KeyShortcut(System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.Insert), serializableAppearanceObject1, "", "M", superToolTip2, false)});
            this.parameterBox.Size = new System.Drawing.Size(480, 20);
            this.parameterBox.TabIndex = 12;
            this.parameterBox.ButtonClick += new ButtonPressedEventHandler(this.onButtonClick_ShowCommandMacros);
            this.parameterBox.EditValueChanged += new System.EventHandler(this.ControlCommandBuilder_TextValueChanged);
            // 
            // formatText
            // 
            this.formatText.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.formatText.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.formatText.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.formatText.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.formatText.Location = new System.Drawing.Point(5, 97);
            this.formatText.Name = "formatText";
            this.formatText.Size = new System.Drawing.Size(540, 84);
            this.formatText.TabIndex = 11;
            // 
            // formatCaption
            // 
            this.formatCaption.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.formatCaption.LineVisible = true;
            this.formatCaption.Location = new System.Drawing.Point(5, 78);
            this.formatCaption.Name = "formatCaption";
            this.formatCaption.Size = new System.Drawing.Size(540, 13);
            this.formatCaption.TabIndex = 10;
            this.formatCaption.Text = "one parameter";
            // 
            // replaceButton
            // 
            this.replaceButton.Enabled = false;
            this.replaceButton.Location = new System.Drawing.Point(445, 25);
            this.replaceButton.Name = "replaceButton";
            this.replaceButton.Size = new System.Drawing.Size(47, 22);
            toolTipTitleItem4.Text = "Replace";
            toolTipItem3.LeftIndent = 6;
            toolTipItem3.Text = "Update the selected command with the new values";
            superToolTip3.Items.Add(toolTipTitleItem4);
            superToolTip3.Items.Add(toolTipItem3);
            this.replaceButton.SuperTip = superToolTip3;
            this.replaceButton.TabIndex = 9;
            this.replaceButton.Text = "Update";
            this.replaceButton.Click += new System.EventHandler(this.replaceButton_Click);
            // 
            // addButton
            // 
            this.addButton.Location = new System.Drawing.Point(392, 25);
            this.addButton.Name = "addButton";
            this.addButton.Size = new System.Drawing.Size(47, 22);
            toolTipTitleItem5.Text = "Add";
            toolTipItem4.LeftIndent = 6;
            toolTipItem4.Text = "Append the new command to the list";
            superToolTip4.Items.Add(toolTipTitleItem5);
            superToolTip4.Items.Add(toolTipItem4);
            this.addButton.SuperTip = superToolTip4;
            this.addButton.TabIndex = 9;
            this.addButton.Text = "Add";
            this.addButton.Click += new System.EventHandler(this.addButton_Click);
            // 
            // removeButton
            // 
            this.removeButton.Enabled = false;
            this.removeButton.Location = new System.Drawing.Point(498, 25);
            this.removeButton.Name = "removeButton";
            this.removeButton.Size = new System.Drawing.Size(47, 22);
            toolTipTitleItem6.Text = "Remove";
            toolTipItem5.LeftIndent = 6;
            toolTipItem5.Text = "Remove the selected command from the list";
            superToolTip5.Items.Add(toolTipTitleItem6);
            superToolTip5.Items.Add(toolTipItem5);
            this.removeButton.SuperTip = superToolTip5;
            this.removeButton.TabIndex = 9;
            this.removeButton.Text = "Delete";
            this.removeButton.Click += new System.EventHandler(this.removeButton_Click);
            // 
            // parameterLabel
            // 
            this.parameterLabel.Location = new System.Drawing.Point(5, 54);
            this.parameterLabel.Name = "parameterLabel";
            this.parameterLabel.Size = new System.Drawing.Size(54, 13);
            toolTipTitleItem7.Text = "Parameter";
            toolTipItem6.LeftIndent = 6;
            toolTipItem6.Text = "Parameter for the command\r\nOptional parameter are enclosed in [brackets]";
            superToolTip6.Items.Add(toolTipTitleItem7);
            superToolTip6.Items.Add(toolTipItem6);
            this.parameterLabel.SuperTip = superToolTip6;
            this.parameterLabel.TabIndex = 7;
            this.parameterLabel.Text = "Parameter:";
            // 
            // popupControl
            // 
            this.popupControl.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.popupControl.Controls.Add(this.popupMacroList);
            this.popupControl.Location = new System.Drawing.Point(405, 189);
            this.popupControl.Name = "popupControl";
            this.popupControl.Size = new System.Drawing.Size(152, 114);
            this.popupControl.TabIndex = 8;
            this.popupControl.Leave += new System.EventHandler(this.onLeave_HidePopupContainer);
            // 
            // popupMacroList
            // 
            this.popupMacroList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.popupMacroList.HotTrackItems = true;
            this.popupMacroList.Location = new System.Drawing.Point(0, 0);
            this.popupMacroList.Name = "popupMacroList";
            this.popupMacroList.Size = new System.Drawing.Size(152, 114);
            this.popupMacroList.TabIndex = 0;
            this.popupMacroList.DoubleClick += new System.EventHandler(this.onDoubleClickOnMacroList);
            this.popupMacroList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.onKeyPressed_PopupInputEscaped);
            // 
            // ControlCommandBuilder
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(574, 343);
            this.Controls.Add(this.popupControl);
            this.Controls.Add(this.commandGroup);
            this.Controls.Add(this.commandListBox);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(580, 371);
            this.Name = "ControlCommandBuilder";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Remote Control Command Builder";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.onLinkArchorClicked);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.onCommandBuilderFormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.commandListBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.actionBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.commandGroup)).EndInit();
            this.commandGroup.ResumeLayout(false);
            this.commandGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.parameterBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupControl)).EndInit();
            this.popupControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.popupMacroList)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        #endregion

        /// <summary>
        /// Runs before the type is first used, so CommandMacros is set before any instance
        /// constructor splits it.
        /// </summary>
        static ControlCommandBuilder()
        {
            // supported macros
            CommandMacros =
                "{n},{pn},{fn},{dn},{pt},{ft},{dt},{t},{a},{y},{c},{g},{v},{id},{pid},{fid},{aid},{gid},{rn},{ri},{p},{rs},{s}";
        }
    }
}
