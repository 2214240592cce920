// Stand-in for DevExpress WinForms (not served here): plain Windows Forms replacement, see README.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
	public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }
	public enum ImageLocation { Default = 0, MiddleLeft = 1, MiddleCenter = 2 }
	public enum HotTrackSelectMode { SelectItemOnHotTrack, SelectItemOnHotTrackEx }
	public enum ProgressViewStyle { Solid, Broken }
	public enum TokenEditMode { Default, Manual }
	public enum TokenEditPopupFilterMode { Default, StartsWith, Contains }
	public enum TokenEditTokenPopupateMode { Default, Automatic, Manual, AddToTokenCollection }
	public enum NavigatorButtonType { First, Prev, Next, Last, EndEdit, CancelEdit }

	// DevExpress editors share these; here each editor derives from its nearest Windows Forms control instead.
	public interface BaseControl
	{
		SuperToolTip SuperTip { get; set; }
		string ToolTip { get; set; }
		string ToolTipTitle { get; set; }
		ToolTipController ToolTipController { get; set; }
	}

	public interface BaseEdit : BaseControl
	{
		object EditValue { get; set; }
		bool IsEditorActive { get; }
		event EventHandler EditValueChanged;
		void SelectAll();
	}

	public interface BaseButton : BaseControl
	{
		void PerformClick();
	}

	public class FormIconOptions
	{
		readonly Form form;
		internal FormIconOptions(Form form) { this.form = form; }
		public Icon Icon { get => form.Icon; set => form.Icon = value; }
		public bool ShowIcon { get => form.ShowIcon; set => form.ShowIcon = value; }
	}

	public class XtraForm : Form
	{
		public XtraForm() { Appearance.Bind(this); IconOptions = new FormIconOptions(this); }
		public AppearanceObject Appearance { get; } = new AppearanceObject();
		public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel(null);
		public FormIconOptions IconOptions { get; }
	}

	public class XtraUserControl : UserControl
	{
		public XtraUserControl() { Appearance.Bind(this); }
		public AppearanceObject Appearance { get; } = new AppearanceObject();
		public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel(null);
	}

	public static class XtraMessageBox
	{
		public static DialogResult Show(string text) => MessageBox.Show(text);
		public static DialogResult Show(string text, string caption) => MessageBox.Show(text, caption);
		public static DialogResult Show(string text, string caption, MessageBoxButtons buttons) => MessageBox.Show(text, caption, buttons);
		public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) => MessageBox.Show(text, caption, buttons, icon);
		public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton) => MessageBox.Show(text, caption, buttons, icon, defaultButton);
		public static DialogResult Show(IWin32Window owner, string text) => MessageBox.Show(owner, text);
		public static DialogResult Show(IWin32Window owner, string text, string caption) => MessageBox.Show(owner, text, caption);
		public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons) => MessageBox.Show(owner, text, caption, buttons);
		public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) => MessageBox.Show(owner, text, caption, buttons, icon);
		public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton) => MessageBox.Show(owner, text, caption, buttons, icon, defaultButton);
	}

	public static class WindowsFormsSettings
	{
		/// <summary>
		/// These do nothing in this stub, where DevExpress turns on DirectX drawing and DPI
		/// awareness for the application.
		/// </summary>
		public static void ForceDirectXPaint() { }
		public static void SetDPIAware() { }
		public static void SetPerMonitorDpiAware() { }
	}

	public class LabelControl : Label, BaseControl
	{
		LabelAutoSizeMode autoSizeMode;
		public LabelControl() { AutoSize = true; Appearance.Bind(this); }
		public SuperToolTip SuperTip { get; set; }
		public string ToolTip { get; set; }
		public string ToolTipTitle { get; set; }
		public ToolTipController ToolTipController { get; set; }
		public AppearanceObject Appearance { get; } = new AppearanceObject();
		public LabelAutoSizeMode AutoSizeMode { get => autoSizeMode; set { autoSizeMode = value; AutoSize = value == LabelAutoSizeMode.Default || value == LabelAutoSizeMode.Horizontal; } }
		/// <summary>
		/// LineVisible is only stored in this stub, so no line is drawn beside the text as
		/// DevExpress draws it.
		/// </summary>
		public bool LineVisible { get; set; }
		public new BorderStyles BorderStyle { get => base.BorderStyle == System.Windows.Forms.BorderStyle.None ? BorderStyles.NoBorder : BorderStyles.Simple; set => base.BorderStyle = value == BorderStyles.NoBorder || value == BorderStyles.Default ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
	}

	public class HyperlinkLabelControl : LinkLabel, BaseControl
	{
		public HyperlinkLabelControl() { AutoSize = true; }
		public SuperToolTip SuperTip { get; set; }
		public string ToolTip { get; set; }
		public string ToolTipTitle { get; set; }
		public ToolTipController ToolTipController { get; set; }
		public AppearanceObject Appearance { get; } = new AppearanceObject();
		// DevExpress shows the text inside <href…>…</href> as the link, without the tags
		public override string Text
		{
			set
			{
				int a = value == null ? -1 : value.IndexOf("<href", StringComparison.Ordinal), b = a < 0 ? 0 : value.IndexOf('>', a) + 1, e = b == 0 ? -1 : value.IndexOf("</href>", b, StringComparison.Ordinal);
				base.Text = e < 0 ? value : value.Substring(0, a) + value.Substring(b, e - b) + value.Substring(e + 7);
				if (e >= 0) LinkArea = new LinkArea(a, e - b);
			}
		}
	}

	public class SimpleButtonImageOptions
	{
		readonly Button button;
		object imageList;
		internal SimpleButtonImageOptions(Button button) { this.button = button; }
		public Image Image { get => button.Image; set => button.Image = value; }
		public object ImageList { get => imageList; set { imageList = value; button.ImageList = ImageCollection.ListOf(value); } }
		public int ImageIndex { get => button.ImageIndex; set => button.ImageIndex = value; }
		public ImageLocation Location { get; set; }
	}

	public class SimpleButton : Button, BaseButton
	{
		public SimpleButton() { ImageOptions = new SimpleButtonImageOptions(this); Appearance.Bind(this); }
		public SuperToolTip SuperTip { get; set; }
		public string ToolTip { get; set; }
		public string ToolTipTitle { get; set; }
		public ToolTipController ToolTipController { get; set; }
		public AppearanceObject Appearance { get; } = new AppearanceObject();
		public SimpleButtonImageOptions ImageOptions { get; }
		public new object ImageList { get => ImageOptions.ImageList; set => ImageOptions.ImageList = value; }
		public ImageLocation ImageLocation { get; set; }
		public bool AllowFocus { get; set; } = true;
		// Windows Forms closes a modal form after the Click handlers ran; Mono raises its closing events as soon as the
		// form's DialogResult is set: the handlers run first, as the dialogs expect
		protected override void OnClick(EventArgs e)
		{
			DialogResult r = DialogResult;
			Form f = FindForm();
			if (r == DialogResult.None || f == null || !f.Modal) { base.OnClick(e); return; }
			DialogResult = DialogResult.None;
			base.OnClick(e);
			DialogResult = r;
			f.DialogResult = r;
		}
	}

	public class DropDownButton : SimpleButton
	{
		public object DropDownControl { get; set; }
		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			(DropDownControl as XtraBars.PopupMenu)?.ShowPopup(PointToScreen(new Point(0, Height)));
		}
	}

	public class CheckButton : CheckBox, BaseButton
	{
		public CheckButton() { Appearance = System.Windows.Forms.Appearance.Button; }
		public SuperToolTip SuperTip { get; set; }
		public string ToolTip { get; set; }
		public string ToolTipTitle { get; set; }
		public ToolTipController ToolTipController { get; set; }
		public void PerformClick() => OnClick(EventArgs.Empty);
	}

	public class CheckEdit : CheckBox, BaseEdit, IEditSync
	{
		public CheckEdit() { Properties.OwnerEdit = this; }
		public SuperToolTip SuperTip { get; set; }
		public string ToolTip { get; set; }
		public string ToolTipTitle { get; set; }
		public ToolTipController ToolTipController { get; set; }
		public RepositoryItemCheckEdit Properties { get; } = new RepositoryItemCheckEdit();
		public object EditValue { get => Checked; set => Checked = value is bool b && b; }
		public bool IsEditorActive => Focused;
		void BaseEdit.SelectAll() { }
		public event EventHandler EditValueChanged;
		void IEditSync.Sync() { if (Properties.Caption != null) Text = Properties.Caption; }
		bool IsRadio => Properties.CheckStyle == CheckStyles.Radio || Properties.RadioGroupIndex >= 0;
		protected override void OnClick(EventArgs e) { if (!(IsRadio && Checked)) base.OnClick(e); }
		protected override void OnCheckedChanged(EventArgs e)
		{
			if (Checked && Properties.RadioGroupIndex >= 0 && Parent != null)
				foreach (var other in Parent.Controls.OfType<CheckEdit>())
					if (other != this && other.Properties.RadioGroupIndex == Properties.RadioGroupIndex) other.Checked = false;
			base.OnCheckedChanged(e);
			EditValueChanged?.Invoke(this, e);
			Properties.RaiseEditValueChanged(this);
		}
	}

	public class TextEdit : TextBox, BaseEdit, IEditSync
	{
		internal readonly RepositoryItemTextEdit props;
		public TextEdit() { props = CreateProperties(); props.OwnerEdit = this; }
		internal virtual RepositoryItemTextEdit CreateProperties() => new RepositoryItemTextEdit();
		public RepositoryItemTextEdit Properties => props;
		public SuperToolTip SuperTip { get; set; }
		public string ToolTip { get; set; }
		public string ToolTipTitle { get; set; }
		public ToolTipController ToolTipController { get; set; }
		/// <summary>
		/// A value set here is stored as its text, so EditValue always gives back a string and
		/// gives "" for a fresh editor, where DevExpress keeps the object that was set and starts
		/// from null.
		/// </summary>
		public virtual object EditValue { get => Text; set => Text = value?.ToString() ?? ""; }
		public bool IsEditorActive => Focused;
		public bool IsModified { get => Modified; set => Modified = value; }
		public string ErrorText { get; set; }
		public event EventHandler EditValueChanged;
		void IEditSync.Sync() => Sync();
		internal virtual void Sync()
		{
			// In this stub HideTextEditor and DisableTextEditor both just make the box read-only
			// and the text stays visible, where DevExpress's HideTextEditor hides the text area
			// and shows only the buttons.
			ReadOnly = props.ReadOnly || props is RepositoryItemButtonEdit be && be.TextEditStyle != TextEditStyles.Standard;
			// A MaxLength of 0 turns into a 32767-character cap in this stub, where DevExpress
			// treats 0 as no limit.
			MaxLength = props.MaxLength > 0 ? props.MaxLength : 32767;
		}
		protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); EditValueChanged?.Invoke(this, e); props.RaiseEditValueChanged(this); }
		protected override void OnKeyDown(KeyEventArgs e) { base.OnKeyDown(e); props.RaiseKeyDown(this, e); }
		protected override void OnEnter(EventArgs e) { base.OnEnter(e); props.RaiseEnter(this); }
	}

	// The editor's buttons are shown as small buttons inside the text box.
	public class ButtonEdit : TextEdit
	{
		public ButtonEdit() { Properties.Buttons.Changed += (s, e) => BuildButtons(); BuildButtons(); }
		internal override RepositoryItemTextEdit CreateProperties() => new RepositoryItemButtonEdit();
		public new RepositoryItemButtonEdit Properties => (RepositoryItemButtonEdit)props;
		public event ButtonPressedEventHandler ButtonClick { add => Properties.ButtonClick += value; remove => Properties.ButtonClick -= value; }
		internal virtual void OnEditorButton(EditorButton b) => Properties.RaiseButtonClick(this, b);
		void BuildButtons()
		{
			foreach (var old in Controls.OfType<Label>().ToList()) { Controls.Remove(old); old.Dispose(); }
			foreach (var b in Properties.Buttons.Where(x => x.Visible).Reverse())
			{
				// A label, as a button's padding hides its text at a text box's height.
				var btn = new Label { Text = b.Face, Image = b.Image, Tag = b, Enabled = b.Enabled, Width = b.Width > 0 ? b.Width : TextRenderer.MeasureText(b.Face, Font).Width + 8, Dock = b.IsLeft ? DockStyle.Left : DockStyle.Right, TextAlign = ContentAlignment.MiddleCenter, BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle, BackColor = SystemColors.Control, Cursor = Cursors.Default };
				btn.Click += (s, e) => OnEditorButton((EditorButton)((Label)s).Tag);
				Controls.Add(btn);
			}
		}
	}

	public class MemoEdit : TextEdit
	{
		public MemoEdit() { Multiline = true; AcceptsReturn = true; Sync(); }
		internal override RepositoryItemTextEdit CreateProperties() => new RepositoryItemMemoEdit();
		public new RepositoryItemMemoEdit Properties => (RepositoryItemMemoEdit)props;
		internal override void Sync() { base.Sync(); ScrollBars = Properties.ScrollBars; WordWrap = Properties.WordWrap; AcceptsTab = Properties.AcceptsTab; }
	}

	public class MemoExEdit : ButtonEdit
	{
		internal override RepositoryItemTextEdit CreateProperties() => new RepositoryItemMemoExEdit();
		public new RepositoryItemMemoExEdit Properties => (RepositoryItemMemoExEdit)props;
	}

	public class PopupContainerControl : Panel, ISupportInitialize
	{
		public void BeginInit() { }
		public void EndInit() { }
		public PopupContainerControl() { Visible = false; }
	}

	// The popup control is shown in a drop-down under the editor.
	public class PopupContainerEdit : ButtonEdit
	{
		ToolStripDropDown dropDown;
		internal override RepositoryItemTextEdit CreateProperties() => new RepositoryItemPopupContainerEdit();
		public new RepositoryItemPopupContainerEdit Properties => (RepositoryItemPopupContainerEdit)props;
		public bool IsPopupOpen => dropDown != null && dropDown.Visible;
		public void ShowPopup()
		{
			var pc = Properties.PopupControl;
			if (pc == null) return;
			if (dropDown == null)
			{
				dropDown = new ToolStripDropDown();
				dropDown.Items.Add(new ToolStripControlHost(pc) { AutoSize = false, Size = pc.Size });
				dropDown.Closed += (s, e) => Properties.RaiseCloseUp(this, EditValue);
			}
			pc.Visible = true;
			Properties.RaisePopup(this);
			dropDown.Show(this, new Point(0, Height));
		}
		public void ClosePopup() => dropDown?.Close();
		internal override void OnEditorButton(EditorButton b)
		{
			if (b.Kind == ButtonPredefines.Combo || b.Kind == ButtonPredefines.DropDown) { if (IsPopupOpen) ClosePopup(); else ShowPopup(); }
			else base.OnEditorButton(b);
		}
	}

	public class TokenEditToken
	{
		public TokenEditToken() { }
		public TokenEditToken(string description, object value) { Description = description; Value = value; }
		public object Value { get; set; }
		public string Description { get; set; }
	}

	public class TokenEditValidateTokenEventArgs : EventArgs
	{
		public TokenEditValidateTokenEventArgs(string description) { Description = description; Value = description; }
		public string Description { get; }
		public object Value { get; set; }
		public bool IsValid { get; set; } = true;
	}
	public delegate void TokenEditValidateTokenEventHandler(object sender, TokenEditValidateTokenEventArgs e);

	// Tokens are typed as text separated by the separator character.
	public class TokenEdit : TextEdit
	{
		internal override RepositoryItemTextEdit CreateProperties() => new RepositoryItemTokenEdit();
		public new RepositoryItemTokenEdit Properties => (RepositoryItemTokenEdit)props;
		string[] Parts() => Text.Split(new[] { Properties.EditValueSeparatorChar.ToString() }.Concat(Properties.Separators).ToArray(), StringSplitOptions.RemoveEmptyEntries).Select(p => p.Trim()).Where(p => p.Length > 0).ToArray();
		public List<TokenEditToken> GetTokenList() => Parts().Select(p => Properties.Tokens.FirstOrDefault(t => string.Equals(t.Value?.ToString(), p, StringComparison.OrdinalIgnoreCase)) ?? new TokenEditToken(p, p)).ToList();
		bool valueSet;
		// No value set and no text typed: null, as a fresh editor's EditValue.
		public override object EditValue { get => valueSet || Text.Length > 0 ? Text : null; set { valueSet = value != null; Text = value?.ToString() ?? ""; } }
		protected override void OnValidating(CancelEventArgs e)
		{
			var kept = new List<string>();
			foreach (var p in Parts())
			{
				if (Properties.Tokens.Any(t => string.Equals(t.Value?.ToString(), p, StringComparison.OrdinalIgnoreCase))) { kept.Add(p); continue; }
				if (!Properties.Validate(this, new TokenEditValidateTokenEventArgs(p))) continue;
				if (Properties.TokenPopulateMode != TokenEditTokenPopupateMode.Manual) Properties.Tokens.Add(new TokenEditToken(p, p));
				kept.Add(p);
			}
			string text = string.Join(Properties.EditValueSeparatorChar + " ", kept);
			if (text != Text) Text = text;
			base.OnValidating(e);
		}
	}

	public class ComboBoxEdit : ComboBox, BaseEdit, IEditSync
	{
		readonly RepositoryItemComboBox props = new RepositoryItemComboBox();
		object editValue;
		// A value set before its item is listed is selected once the item comes.
		public ComboBoxEdit() { props.OwnerEdit = this; props.Items.Attach(base.Items); props.Items.Changed += (s, e) => Reselect(); }
		public RepositoryItemComboBox Properties => props;
		int IndexOf(object value)
		{
			int i = value == null ? -1 : Items.IndexOf(value);
			if (i < 0 && value != null) for (int k = 0; k < Items.Count; k++) if (Items[k]?.ToString() == value.ToString()) return k;
			return i;
		}
		void Reselect() { if (SelectedIndex < 0 && editValue != null && IndexOf(editValue) >= 0) SelectedIndex = IndexOf(editValue); }
		// An index past the items selects none (DevExpress sets no item; the ComboBox would throw).
		public new int SelectedIndex { get => base.SelectedIndex; set => base.SelectedIndex = value < Items.Count ? value : -1; }
		// A value not among the items is shown as it is, as in DevExpress (a ComboBox list shows none).
		public new string Text { get => SelectedIndex < 0 && DropDownStyle == ComboBoxStyle.DropDownList ? editValue?.ToString() ?? "" : base.Text; set => base.Text = value; }
		public SuperToolTip SuperTip { get; set; }
		public string ToolTip { get; set; }
		public string ToolTipTitle { get; set; }
		public ToolTipController ToolTipController { get; set; }
		public object EditValue
		{
			get => SelectedIndex >= 0 ? SelectedItem : DropDownStyle == ComboBoxStyle.DropDownList ? editValue : Text;
			set
			{
				editValue = value;
				int i = IndexOf(value);
				SelectedIndex = i;
				if (i < 0 && DropDownStyle != ComboBoxStyle.DropDownList) Text = value?.ToString() ?? "";
			}
		}
		public bool IsEditorActive => Focused;
		public bool IsPopupOpen => DroppedDown;
		public void ShowPopup() => DroppedDown = true;
		public void ClosePopup() => DroppedDown = false;
		public event EventHandler EditValueChanged;
		public new event EventHandler SelectedIndexChanged { add => props.SelectedIndexChanged += value; remove => props.SelectedIndexChanged -= value; }
		void IEditSync.Sync()
		{
			DropDownStyle = props.TextEditStyle == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
			Reselect();
		}
		protected override void OnSelectedIndexChanged(EventArgs e) { base.OnSelectedIndexChanged(e); props.RaiseSelectedIndexChanged(this); RaiseChanged(); }
		protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); if (SelectedIndex < 0) RaiseChanged(); }
		void RaiseChanged() { EditValueChanged?.Invoke(this, EventArgs.Empty); props.RaiseEditValueChanged(this); }
		protected override void OnDropDown(EventArgs e) { base.OnDropDown(e); props.RaisePopup(this); }
		protected override void OnDropDownClosed(EventArgs e) { base.OnDropDownClosed(e); props.RaiseCloseUp(this, EditValue); }
		protected override void OnKeyDown(KeyEventArgs e) { base.OnKeyDown(e); props.RaiseKeyDown(this, e); }
		protected override void OnEnter(EventArgs e) { base.OnEnter(e); props.RaiseEnter(this); }
	}

	public class ImageComboBoxEdit : ComboBox, BaseEdit
	{
		object editValue;
		public ImageComboBoxEdit() { DropDownStyle = ComboBoxStyle.DropDownList; Properties.OwnerEdit = this; Properties.Items.Attach(Items); Properties.Items.Changed += (s, e) => { if (SelectedIndex < 0) EditValue = editValue; }; }
		public RepositoryItemImageComboBox Properties { get; } = new RepositoryItemImageComboBox();
		public SuperToolTip SuperTip { get; set; }
		public string ToolTip { get; set; }
		public string ToolTipTitle { get; set; }
		public ToolTipController ToolTipController { get; set; }
		public object EditValue
		{
			get => (SelectedItem as ImageComboBoxItem)?.Value;
			set { editValue = value; var item = Properties.Items.FirstOrDefault(i => Equals(i.Value, value) || (i.Value != null && value != null && i.Value.ToString() == value.ToString())); SelectedIndex = item == null ? -1 : Properties.Items.IndexOf(item); }
		}
		public bool IsEditorActive => Focused;
		public event EventHandler EditValueChanged;
		public new event EventHandler SelectedIndexChanged { add => Properties.SelectedIndexChanged += value; remove => Properties.SelectedIndexChanged -= value; }
		protected override void OnSelectedIndexChanged(EventArgs e) { base.OnSelectedIndexChanged(e); Properties.RaiseSelectedIndexChanged(this); EditValueChanged?.Invoke(this, e); Properties.RaiseEditValueChanged(this); }
	}

	// The checked items are picked from a menu under the box; the box shows them joined.
	public class CheckedComboBoxEdit : TextBox, BaseEdit
	{
		const char SeparatorChar = ',';
		object value;
		public CheckedComboBoxEdit() { ReadOnly = true; Properties.OwnerEdit = this; Properties.Items.Changed += (s, e) => Check(value); }
		public RepositoryItemCheckedComboBoxEdit Properties { get; } = new RepositoryItemCheckedComboBoxEdit();
		public SuperToolTip SuperTip { get; set; }
		public string ToolTip { get; set; }
		public string ToolTipTitle { get; set; }
		public ToolTipController ToolTipController { get; set; }
		public bool IsEditorActive => Focused;
		public event EventHandler EditValueChanged;
		public object EditValue { get => value; set => SetEditValue(value); }
		public void SetEditValue(object v)
		{
			value = Properties.FlagsType != null && v != null && !(v is string) ? Enum.ToObject(Properties.FlagsType, Convert.ToInt64(v)) : v;
			Check(value);
			EditValueChanged?.Invoke(this, EventArgs.Empty);
			Properties.RaiseEditValueChanged(this);
		}
		public void RefreshEditValue() => Check(value);
		void Check(object v)
		{
			long flags = v != null && !(v is string) ? Convert.ToInt64(v) : 0;
			var names = (v as string)?.Split(SeparatorChar).Select(x => x.Trim()).ToArray() ?? new string[0];
			foreach (var i in Properties.Items)
			{
				bool on = v is string ? names.Contains(i.Value?.ToString()) : v != null && i.Value != null && !(i.Value is string) && (flags & Convert.ToInt64(i.Value)) == Convert.ToInt64(i.Value);
				i.CheckState = on ? CheckState.Checked : CheckState.Unchecked;
			}
			Text = string.Join(SeparatorChar + " ", Properties.Items.Where(i => i.CheckState == CheckState.Checked).Select(i => i.ToString()));
		}
		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			var menu = new ContextMenuStrip();
			foreach (var i in Properties.Items)
				menu.Items.Add(new ToolStripMenuItem(i.ToString()) { Checked = i.CheckState == CheckState.Checked, Tag = i });
			menu.ItemClicked += (s, a) =>
			{
				var item = (CheckedListBoxItem)a.ClickedItem.Tag;
				item.CheckState = item.CheckState == CheckState.Checked ? CheckState.Unchecked : CheckState.Checked;
				var on = Properties.Items.Where(i => i.CheckState == CheckState.Checked).ToList();
				SetEditValue(Properties.FlagsType != null ? Enum.ToObject(Properties.FlagsType, on.Sum(i => Convert.ToInt64(i.Value))) : on.Count == 0 ? null : string.Join(SeparatorChar + " ", on.Select(i => i.Value)));
			};
			menu.Show(this, new Point(0, Height));
		}
	}

	public class SpinEdit : NumericUpDown, BaseEdit, IEditSync
	{
		public SpinEdit() { Properties.OwnerEdit = this; Sync(); }
		public RepositoryItemSpinEdit Properties { get; } = new RepositoryItemSpinEdit();
		public SuperToolTip SuperTip { get; set; }
		public string ToolTip { get; set; }
		public string ToolTipTitle { get; set; }
		public ToolTipController ToolTipController { get; set; }
		public new decimal Value { get => base.Value; set => base.Value = Math.Min(Maximum, Math.Max(Minimum, value)); }
		public object EditValue { get => Value; set => Value = value == null ? 0 : Convert.ToDecimal(value); }
		public bool IsEditorActive => Focused;
		void BaseEdit.SelectAll() { }
		public event EventHandler EditValueChanged;
		void IEditSync.Sync() => Sync();
		// MinValue and MaxValue both 0 mean no limits.
		void Sync()
		{
			decimal min = Properties.MinValue, max = Properties.MaxValue;
			if (min == 0 && max == 0) { min = decimal.MinValue; max = decimal.MaxValue; }
			Minimum = min; Maximum = Math.Max(min, max);
			Increment = Properties.Increment;
			DecimalPlaces = Properties.IsFloatValue ? 2 : 0;
			ReadOnly = Properties.ReadOnly;
		}
		protected override void OnValueChanged(EventArgs e) { base.OnValueChanged(e); EditValueChanged?.Invoke(this, e); Properties.RaiseEditValueChanged(this); }
	}

	public class DateEdit : DateTimePicker, BaseEdit, ISupportInitialize
	{
		bool isNull;
		public DateEdit() { Properties.OwnerEdit = this; Properties.Buttons.Changed += (s, e) => BuildButtons(); }
		// Buttons other than the drop-down show left of the calendar arrow and raise ButtonClick.
		void BuildButtons()
		{
			foreach (var old in Controls.OfType<Label>().ToList()) { Controls.Remove(old); old.Dispose(); }
			foreach (var b in Properties.Buttons.Where(x => x.Visible && x.Kind != ButtonPredefines.Combo))
			{
				var btn = new Label { Text = b.Face, Tag = b, Size = new Size(44, Height), Location = new Point(Width - 62, 0), Anchor = AnchorStyles.Top | AnchorStyles.Right, TextAlign = ContentAlignment.MiddleCenter, BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle, BackColor = SystemColors.Control };
				btn.Click += (s, e) => Properties.RaiseButtonClick(this, (EditorButton)((Label)s).Tag);
				Controls.Add(btn);
			}
		}
		public RepositoryItemDateEdit Properties { get; } = new RepositoryItemDateEdit();
		public SuperToolTip SuperTip { get; set; }
		public string ToolTip { get; set; }
		public string ToolTipTitle { get; set; }
		public ToolTipController ToolTipController { get; set; }
		public DateTime DateTime { get => isNull ? DateTime.MinValue : Value; set => EditValue = value; }
		// A standard format as edit mask ("G": date and time) shows its pattern, so each of its parts can be typed.
		public void BeginInit() { }
		public void EndInit() { string m = Properties.Mask.EditMask; if (m?.Length == 1) { Format = DateTimePickerFormat.Custom; CustomFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetAllDateTimePatterns(m[0])[0]; } }
		public object EditValue
		{
			get => isNull ? null : (object)Value;
			set
			{
				var d = value is TimeSpan t ? DateTime.Today.Add(t) : value as DateTime?;
				if (d == null || d < MinDate || d > MaxDate) { isNull = true; EditValueChanged?.Invoke(this, EventArgs.Empty); }
				else { isNull = false; Value = d.Value; }
			}
		}
		public bool IsEditorActive => Focused;
		void BaseEdit.SelectAll() { }
		public event EventHandler EditValueChanged;
		protected override void OnValueChanged(EventArgs e) { isNull = false; base.OnValueChanged(e); EditValueChanged?.Invoke(this, e); Properties.RaiseEditValueChanged(this); }
	}

	public class TimeEdit : DateEdit
	{
		public TimeEdit() { Format = DateTimePickerFormat.Time; ShowUpDown = true; }
		public new RepositoryItemTimeEdit Properties { get; } = new RepositoryItemTimeEdit();
		public DateTime Time { get => DateTime; set => DateTime = value; }
	}

	public class PictureEdit : PictureBox, BaseEdit, IEditSync
	{
		public PictureEdit() { Properties.OwnerEdit = this; }
		public RepositoryItemPictureEdit Properties { get; } = new RepositoryItemPictureEdit();
		public SuperToolTip SuperTip { get; set; }
		public string ToolTip { get; set; }
		public string ToolTipTitle { get; set; }
		public ToolTipController ToolTipController { get; set; }
		public object EditValue
		{
			get => Image;
			set { Image = value as Image ?? (value is byte[] b && b.Length > 0 ? Image.FromStream(new MemoryStream(b)) : null); EditValueChanged?.Invoke(this, EventArgs.Empty); }
		}
		public bool IsEditorActive => Focused;
		void BaseEdit.SelectAll() { }
		public event EventHandler EditValueChanged;
		void IEditSync.Sync()
		{
			var m = Properties.SizeMode;
			SizeMode = m == PictureSizeMode.Stretch ? PictureBoxSizeMode.StretchImage : m == PictureSizeMode.Clip ? PictureBoxSizeMode.Normal : PictureBoxSizeMode.Zoom;
		}
	}

	public class GroupControl : GroupBox, BaseControl, ISupportInitialize
	{
		public void BeginInit() { }
		public void EndInit() { }
		public GroupControl() { Appearance.Bind(this); }
		public SuperToolTip SuperTip { get; set; }
		public string ToolTip { get; set; }
		public string ToolTipTitle { get; set; }
		public ToolTipController ToolTipController { get; set; }
		public AppearanceObject Appearance { get; } = new AppearanceObject();
		/// <summary>
		/// ShowCaption is only stored in this stub, so the caption is still drawn when it is false,
		/// unlike DevExpress, which hides it.
		/// </summary>
		public bool ShowCaption { get; set; } = true;
	}

	public class PanelControl : Utils.Controls.PanelBase, BaseControl, ISupportInitialize
	{
		public void BeginInit() { }
		public void EndInit() { }
		public PanelControl() { Appearance.Bind(this); }
		public SuperToolTip SuperTip { get; set; }
		public string ToolTip { get; set; }
		public string ToolTipTitle { get; set; }
		public ToolTipController ToolTipController { get; set; }
		public AppearanceObject Appearance { get; } = new AppearanceObject();
		public new BorderStyles BorderStyle { get => base.BorderStyle == System.Windows.Forms.BorderStyle.None ? BorderStyles.NoBorder : BorderStyles.Default; set => base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
	}

	public class XtraPanel : Panel { }

	public class ListBoxItemCollection : ListItemCollection<object>
	{
		public new int Add(object item) { base.Add(item); return Count - 1; }
	}

	public class ListBoxControl : ListBox, BaseControl, ISupportInitialize
	{
		public void BeginInit() { }
		public void EndInit() { }
		public ListBoxControl() { Items.Attach(base.Items); }
		public new object SelectedValue => SelectedItem;
		public SuperToolTip SuperTip { get; set; }
		public string ToolTip { get; set; }
		public string ToolTipTitle { get; set; }
		public ToolTipController ToolTipController { get; set; }
		public new ListBoxItemCollection Items { get; } = new ListBoxItemCollection();
		public object GetItem(int index) => Items[index];
		public int ItemCount => Items.Count;
		/// <summary>
		/// SortOrder and the hot-track settings are only stored in this stub, so items are neither
		/// sorted nor highlighted under the mouse as DevExpress does.
		/// </summary>
		public SortOrder SortOrder { get; set; }
		public bool HotTrackItems { get; set; }
		public HotTrackSelectMode HotTrackSelectMode { get; set; }
		public AppearanceObject Appearance { get; } = new AppearanceObject();
	}

	public class MarqueeProgressBarControl : ProgressBar, BaseEdit, IEditSync
	{
		public MarqueeProgressBarControl() { Style = ProgressBarStyle.Marquee; Properties.OwnerEdit = this; }
		public RepositoryItemMarqueeProgressBar Properties { get; } = new RepositoryItemMarqueeProgressBar();
		public SuperToolTip SuperTip { get; set; }
		public string ToolTip { get; set; }
		public string ToolTipTitle { get; set; }
		public ToolTipController ToolTipController { get; set; }
		public object EditValue { get => Text; set => Text = value?.ToString(); }
		public bool IsEditorActive => false;
		void BaseEdit.SelectAll() { }
		public event EventHandler EditValueChanged;
		void IEditSync.Sync() => Style = Properties.Stopped ? ProgressBarStyle.Blocks : ProgressBarStyle.Marquee;
	}

	public class TrackBarControl : TrackBar, BaseEdit, IEditSync
	{
		public TrackBarControl() { Properties.OwnerEdit = this; }
		public RepositoryItemTrackBar Properties { get; } = new RepositoryItemTrackBar();
		public SuperToolTip SuperTip { get; set; }
		public string ToolTip { get; set; }
		public string ToolTipTitle { get; set; }
		public ToolTipController ToolTipController { get; set; }
		public object EditValue { get => Value; set => Value = Math.Min(Maximum, Math.Max(Minimum, Convert.ToInt32(value ?? 0))); }
		public bool IsEditorActive => Focused;
		void BaseEdit.SelectAll() { }
		public event EventHandler EditValueChanged;
		void IEditSync.Sync() { Minimum = Properties.Minimum; Maximum = Properties.Maximum; LargeChange = Properties.LargeChange; TickFrequency = Properties.TickFrequency; }
		protected override void OnValueChanged(EventArgs e) { base.OnValueChanged(e); EditValueChanged?.Invoke(this, e); Properties.RaiseEditValueChanged(this); }
	}

	// Two plain track bars side by side: the lower and the upper end of the range.
	public class RangeTrackBarControl : Panel, BaseEdit, IEditSync, ISupportInitialize
	{
		public void BeginInit() { }
		public void EndInit() { }
		readonly TrackBar low = new TrackBar { Dock = DockStyle.Left }, high = new TrackBar { Dock = DockStyle.Fill };
		public RangeTrackBarControl()
		{
			Properties.OwnerEdit = this;
			Controls.Add(high); Controls.Add(low);
			low.ValueChanged += (s, e) => RaiseChanged(); high.ValueChanged += (s, e) => RaiseChanged();
			Sync();
		}
		public RepositoryItemRangeTrackBar Properties { get; } = new RepositoryItemRangeTrackBar();
		public SuperToolTip SuperTip { get; set; }
		public string ToolTip { get; set; }
		public string ToolTipTitle { get; set; }
		public ToolTipController ToolTipController { get; set; }
		public TrackBarRange Value
		{
			get => new TrackBarRange(low.Value, high.Value);
			set { low.Value = Math.Min(low.Maximum, Math.Max(low.Minimum, value.Minimum)); high.Value = Math.Min(high.Maximum, Math.Max(high.Minimum, value.Maximum)); }
		}
		public object EditValue { get => Value; set => Value = value as TrackBarRange ?? new TrackBarRange(); }
		public bool IsEditorActive => ContainsFocus;
		void BaseEdit.SelectAll() { }
		public event EventHandler EditValueChanged;
		void RaiseChanged() { EditValueChanged?.Invoke(this, EventArgs.Empty); Properties.RaiseEditValueChanged(this); }
		protected override void OnResize(EventArgs e) { base.OnResize(e); low.Width = Width / 2; }
		void IEditSync.Sync() => Sync();
		void Sync()
		{
			foreach (var t in new[] { low, high }) { t.Minimum = Properties.Minimum; t.Maximum = Properties.Maximum; t.LargeChange = Properties.LargeChange; t.TickFrequency = Properties.TickFrequency; }
		}
		protected override void OnKeyDown(KeyEventArgs e) => base.OnKeyDown(e);
	}

	public class RadioGroup : Panel, BaseEdit
	{
		int selected = -1;
		public RadioGroup() { Properties.OwnerEdit = this; Properties.Items.Changed += (s, e) => Build(); }
		public RepositoryItemRadioGroup Properties { get; } = new RepositoryItemRadioGroup();
		public SuperToolTip SuperTip { get; set; }
		public string ToolTip { get; set; }
		public string ToolTipTitle { get; set; }
		public ToolTipController ToolTipController { get; set; }
		public int SelectedIndex { get => selected; set { selected = value; var r = Controls.OfType<RadioButton>().ToList(); for (int i = 0; i < r.Count; i++) r[i].Checked = i == value; } }
		public object EditValue { get => selected >= 0 && selected < Properties.Items.Count ? Properties.Items[selected].Value : null; set => SelectedIndex = Properties.Items.ToList().FindIndex(i => Equals(i.Value, value)); }
		public bool IsEditorActive => ContainsFocus;
		void BaseEdit.SelectAll() { }
		public event EventHandler SelectedIndexChanged;
		public event EventHandler EditValueChanged;
		void Build()
		{
			Controls.Clear();
			// Items are stacked one per row, 22 pixels apart, whatever Properties.Columns says,
			// where DevExpress lays them out over that many columns.
			int y = 2;
			foreach (var item in Properties.Items)
			{
				var rb = new RadioButton { Text = item.Description, Tag = item, Location = new Point(4, y), AutoSize = true };
				rb.CheckedChanged += (s, e) =>
				{
					if (!((RadioButton)s).Checked) return;
					selected = Properties.Items.IndexOf((RadioGroupItem)((RadioButton)s).Tag);
					SelectedIndexChanged?.Invoke(this, EventArgs.Empty); EditValueChanged?.Invoke(this, EventArgs.Empty);
				};
				Controls.Add(rb);
				y += 22;
			}
		}
	}

	public class NavigatorButton
	{
		internal NavigatorButton(NavigatorButtonType type) { ButtonType = type; }
		public NavigatorButtonType ButtonType { get; }
	}

	public class NavigatorButtonClickEventArgs : EventArgs
	{
		public NavigatorButtonClickEventArgs(NavigatorButton button) { Button = button; }
		public NavigatorButton Button { get; }
		public bool Handled { get; set; }
	}

	// Moves through the records of its data source with plain buttons.
	public class DataNavigator : FlowLayoutPanel
	{
		int position;
		object dataSource;
		public DataNavigator()
		{
			// This stub shows only these six buttons. EndEdit and CancelEdit do nothing unless a
			// ButtonClick handler acts on them, where DevExpress ends or cancels the edit of the
			// current record.
			var kinds = new[] { (NavigatorButtonType.First, "|<"), (NavigatorButtonType.Prev, "<"), (NavigatorButtonType.Next, ">"), (NavigatorButtonType.Last, ">|"), (NavigatorButtonType.EndEdit, "OK"), (NavigatorButtonType.CancelEdit, "Undo") };
			foreach (var (type, text) in kinds)
			{
				var b = new Button { Text = text, Width = 40, Tag = new NavigatorButton(type) };
				b.Click += (s, e) => Press((NavigatorButton)((Button)s).Tag);
				Controls.Add(b);
			}
		}
		int Count => (dataSource as IList)?.Count ?? 0;
		public object DataSource { get => dataSource; set { dataSource = value; position = 0; PositionChanged?.Invoke(this, EventArgs.Empty); } }
		public int Position { get => position; set { int p = Math.Max(0, Math.Min(Count - 1, value)); if (p != position) { position = p; PositionChanged?.Invoke(this, EventArgs.Empty); } } }
		public event EventHandler PositionChanged;
		public event EventHandler<NavigatorButtonClickEventArgs> ButtonClick;
		void Press(NavigatorButton b)
		{
			var e = new NavigatorButtonClickEventArgs(b);
			ButtonClick?.Invoke(this, e);
			if (e.Handled) return;
			switch (b.ButtonType)
			{
				case NavigatorButtonType.First: Position = 0; break;
				case NavigatorButtonType.Prev: Position--; break;
				case NavigatorButtonType.Next: Position++; break;
				case NavigatorButtonType.Last: Position = Count - 1; break;
			}
		}
	}

	public class ScrollBarBase : System.Windows.Forms.HScrollBar { }

	public class HScrollBar : ScrollBarBase { }
}

// Namespaces the kept files import; nothing else of them is used.
namespace DevExpress.XtraEditors.DXErrorProvider { public class DXErrorProvider : ErrorProvider { } }
namespace DevExpress.XtraEditors.Drawing { public class BaseControlPainter { } }
namespace DevExpress.XtraEditors.Filtering { public class FilterControl : Control { } }
namespace DevExpress.XtraEditors.Persistent { public class RepositoryItemPersistent { } }
namespace DevExpress.XtraEditors.ViewInfo { public class BaseEditViewInfo { } }
