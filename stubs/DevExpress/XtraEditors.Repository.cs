// Stand-in for DevExpress WinForms (not served here): plain Windows Forms replacement, see README.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors.Mask
{
	public enum MaskType { None, DateTime, DateTimeAdvancingCaret }

	public class MaskProperties
	{
		public MaskType MaskType { get; set; }
		public string EditMask { get; set; }
		public bool UseMaskAsDisplayFormat { get; set; }
	}
}

namespace DevExpress.XtraEditors.Controls
{
	public enum ButtonPredefines { Glyph = 0, Ellipsis = 1, Close = 2, Right = 3, Left = 4, Delete = 5, Combo = -1, DropDown = -4 }
	public enum TextEditStyles { Standard, HideTextEditor, DisableTextEditor }
	public enum BorderStyles { Default, NoBorder, Simple }
	public enum CheckStyles { Standard, Radio }
	public enum PictureSizeMode { Clip, Stretch }

	public class EditorButton
	{
		public EditorButton() { }
		public EditorButton(ButtonPredefines kind) { Kind = kind; }
		/// <summary>
		/// In this stub the appearance, image location and image transparency arguments are
		/// dropped, so the button keeps default looks, where DevExpress applies them.
		/// </summary>
		public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, ImageLocation imageLocation, Image image, KeyShortcut shortcut, AppearanceObject appearance, string toolTip, object tag, SuperToolTip superTip, bool enableImageTransparency)
			: this(kind) { Caption = caption; Width = width; Enabled = enabled; Visible = visible; IsLeft = isLeft; Image = image; Shortcut = shortcut; ToolTip = toolTip; Tag = tag; SuperTip = superTip; }
		/// <summary>
		/// In this stub only the image is taken from the image options, and the appearance
		/// arguments and tooltip anchor are dropped, where DevExpress applies them.
		/// </summary>
		public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, EditorButtonImageOptions imageOptions, KeyShortcut shortcut, AppearanceObject appearance, AppearanceObject appearanceHovered, AppearanceObject appearancePressed, AppearanceObject appearanceDisabled, string toolTip, object tag, SuperToolTip superTip, ToolTipAnchor toolTipAnchor)
			: this(kind) { Caption = caption; Width = width; Enabled = enabled; Visible = visible; IsLeft = isLeft; Image = imageOptions?.Image; Shortcut = shortcut; ToolTip = toolTip; Tag = tag; SuperTip = superTip; }
		public ButtonPredefines Kind { get; set; }
		public string Caption { get; set; }
		public int Width { get; set; } = -1;
		public bool Enabled { get; set; } = true;
		public bool Visible { get; set; } = true;
		public bool IsLeft { get; set; }
		public Image Image { get; set; }
		public KeyShortcut Shortcut { get; set; }
		public string ToolTip { get; set; }
		public object Tag { get; set; }
		public SuperToolTip SuperTip { get; set; }
		// The text a plain button shows for this kind.
		internal string Face => !string.IsNullOrEmpty(Caption) ? Caption : Kind == ButtonPredefines.Combo || Kind == ButtonPredefines.DropDown ? "v"
			: Kind == ButtonPredefines.Right ? ">" : Kind == ButtonPredefines.Left ? "<" : Kind == ButtonPredefines.Delete || Kind == ButtonPredefines.Close ? "x" : "...";
	}

	public class EditorButtonImageOptions
	{
		public Image Image { get; set; }
		public ImageLocation Location { get; set; }
	}

	public class EditorButtonCollection : Collection<EditorButton>
	{
		internal event EventHandler Changed;
		public void AddRange(EditorButton[] buttons) { foreach (var b in buttons) Add(b); }
		protected override void InsertItem(int index, EditorButton item) { base.InsertItem(index, item); Changed?.Invoke(this, EventArgs.Empty); }
		protected override void RemoveItem(int index) { base.RemoveItem(index); Changed?.Invoke(this, EventArgs.Empty); }
		protected override void ClearItems() { base.ClearItems(); Changed?.Invoke(this, EventArgs.Empty); }
	}

	public class ButtonPressedEventArgs : EventArgs
	{
		public ButtonPressedEventArgs(EditorButton button) { Button = button; }
		public EditorButton Button { get; }
	}
	public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

	public class CloseUpEventArgs : EventArgs
	{
		public CloseUpEventArgs(object value) { Value = value; }
		public object Value { get; set; }
	}
	public delegate void CloseUpEventHandler(object sender, CloseUpEventArgs e);

	public class BaseContainerValidateEditorEventArgs : EventArgs
	{
		public BaseContainerValidateEditorEventArgs(object value) { Value = value; }
		public object Value { get; set; }
		public bool Valid { get; set; } = true;
	}

	// Items of a list editor; when owned by a Windows Forms list, the list shows the same items.
	public class ListItemCollection<T> : Collection<T>
	{
		internal System.Collections.IList View;
		internal event EventHandler Changed;
		public void AddRange(T[] items) { foreach (var i in items) Add(i); }
		public void AddRange(System.Collections.ICollection items) { foreach (var i in items.Cast<T>().ToArray()) Add(i); }
		/// <summary>
		/// BeginUpdate and EndUpdate do nothing in this stub, so each Add between them still
		/// updates the attached list and raises Changed at once, where DevExpress holds change
		/// notifications until EndUpdate.
		/// </summary>
		public void BeginUpdate() { }
		public void EndUpdate() { }
		internal void Attach(System.Collections.IList view) { View = view; view.Clear(); foreach (var i in this) view.Add(i); }
		protected override void InsertItem(int index, T item) { base.InsertItem(index, item); View?.Insert(index, item); Changed?.Invoke(this, EventArgs.Empty); }
		protected override void RemoveItem(int index) { base.RemoveItem(index); View?.RemoveAt(index); Changed?.Invoke(this, EventArgs.Empty); }
		protected override void SetItem(int index, T item) { base.SetItem(index, item); if (View != null) View[index] = item; Changed?.Invoke(this, EventArgs.Empty); }
		protected override void ClearItems() { base.ClearItems(); View?.Clear(); Changed?.Invoke(this, EventArgs.Empty); }
	}

	public class ComboBoxItemCollection : ListItemCollection<object> { }

	public class ImageComboBoxItem
	{
		public ImageComboBoxItem() { }
		public ImageComboBoxItem(object value) : this(value?.ToString(), value, -1) { }
		public ImageComboBoxItem(string description, object value) : this(description, value, -1) { }
		public ImageComboBoxItem(string description, int imageIndex) : this(description, null, imageIndex) { }
		public ImageComboBoxItem(string description, object value, int imageIndex) { Description = description; Value = value; ImageIndex = imageIndex; }
		public string Description { get; set; }
		public object Value { get; set; }
		public int ImageIndex { get; set; } = -1;
		public override string ToString() => Description ?? Value?.ToString() ?? "";
	}
	public class ImageComboBoxItemCollection : ListItemCollection<ImageComboBoxItem> { }

	public class CheckedListBoxItem
	{
		public CheckedListBoxItem() { }
		public CheckedListBoxItem(object value) { Value = value; }
		public CheckedListBoxItem(object value, string description) { Value = value; Description = description; }
		public CheckedListBoxItem(object value, bool isChecked) { Value = value; CheckState = isChecked ? CheckState.Checked : CheckState.Unchecked; }
		public CheckedListBoxItem(object value, string description, CheckState checkState) { Value = value; Description = description; CheckState = checkState; }
		public object Value { get; set; }
		public string Description { get; set; }
		public CheckState CheckState { get; set; }
		public override string ToString() => Description ?? Value?.ToString() ?? "";
	}
	public class CheckedListBoxItemCollection : ListItemCollection<CheckedListBoxItem> { }

	public class RadioGroupItem
	{
		public RadioGroupItem() { }
		public RadioGroupItem(object value, string description) { Value = value; Description = description; }
		public object Value { get; set; }
		public string Description { get; set; }
	}
	public class RadioGroupItemCollection : ListItemCollection<RadioGroupItem> { }
}

namespace DevExpress.XtraEditors.Repository
{
	// The settings of an editor; the editor that owns them applies what Windows Forms can show.
	public class RepositoryItem : Component, ISupportInitialize
	{
		bool readOnly;
		internal Control OwnerEdit;
		internal void Sync() => (OwnerEdit as IEditSync)?.Sync();
		public string Name { get; set; }
		public bool AutoHeight { get; set; } = true;
		public bool ReadOnly { get => readOnly; set { readOnly = value; Sync(); } }
		public bool AllowFocused { get; set; } = true;
		public BorderStyles BorderStyle { get; set; }
		public DefaultBoolean AllowNullInput { get; set; }
		public object Tag { get; set; }
		public AppearanceObject Appearance { get; } = new AppearanceObject();
		public AppearanceObject AppearanceDisabled { get; } = new AppearanceObject();
		public AppearanceObject AppearanceReadOnly { get; } = new AppearanceObject();
		public AppearanceObject AppearanceDropDown { get; } = new AppearanceObject();
		public event EventHandler EditValueChanged;
		public event KeyEventHandler KeyDown;
		public event EventHandler Enter;
		public virtual void BeginInit() => (OwnerEdit as ISupportInitialize)?.BeginInit();
		public virtual void EndInit() => (OwnerEdit as ISupportInitialize)?.EndInit();
		/// <summary>
		/// Both do nothing in this stub, where DevExpress holds change notifications between them.
		/// </summary>
		public void BeginUpdate() { }
		public void EndUpdate() { }
		internal void RaiseEditValueChanged(object sender) => EditValueChanged?.Invoke(sender, EventArgs.Empty);
		internal void RaiseKeyDown(object sender, KeyEventArgs e) => KeyDown?.Invoke(sender, e);
		internal void RaiseEnter(object sender) => Enter?.Invoke(sender, EventArgs.Empty);
	}

	internal interface IEditSync { void Sync(); }

	public class RepositoryItemTextEdit : RepositoryItem
	{
		int maxLength;
		public int MaxLength { get => maxLength; set { maxLength = value; Sync(); } }
		/// <summary>
		/// In this stub only DateEdit reads this mask, so a text editor accepts any typed text,
		/// where DevExpress limits input to the mask.
		/// </summary>
		public MaskProperties Mask { get; } = new MaskProperties();
	}

	public class FormatInfo
	{
		public FormatType FormatType { get; set; }
		public string FormatString { get; set; }
	}

	public class RepositoryItemButtonEdit : RepositoryItemTextEdit
	{
		TextEditStyles style;
		public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
		public TextEditStyles TextEditStyle { get => style; set { style = value; Sync(); } }
		public event ButtonPressedEventHandler ButtonClick;
		internal void RaiseButtonClick(object sender, EditorButton b) => ButtonClick?.Invoke(sender, new ButtonPressedEventArgs(b));
	}

	public class RepositoryItemPopupBase : RepositoryItemButtonEdit
	{
		public bool ImmediatePopup { get; set; }
		public bool PopupSizeable { get; set; } = true;
		public Size PopupFormMinSize { get; set; }
		public Size PopupFormSize { get; set; }
		public event CloseUpEventHandler CloseUp;
		public event EventHandler Popup;
		internal void RaiseCloseUp(object sender, object value) => CloseUp?.Invoke(sender, new CloseUpEventArgs(value));
		internal void RaisePopup(object sender) => Popup?.Invoke(sender, EventArgs.Empty);
	}

	public class RepositoryItemComboBox : RepositoryItemPopupBase
	{
		public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();
		public int DropDownRows { get; set; } = 7;
		/// <summary>
		/// Sorted is only stored in this stub, so items stay in the order they were added, where
		/// DevExpress sorts them.
		/// </summary>
		public bool Sorted { get; set; }
		public bool CycleOnDblClick { get; set; } = true;
		public event EventHandler SelectedIndexChanged;
		internal void RaiseSelectedIndexChanged(object sender) => SelectedIndexChanged?.Invoke(sender, EventArgs.Empty);
	}

	public class RepositoryItemImageComboBox : RepositoryItemPopupBase
	{
		public ImageComboBoxItemCollection Items { get; } = new ImageComboBoxItemCollection();
		/// <summary>
		/// These are only stored in this stub, so the list shows no images, where DevExpress draws
		/// each item's image by its ImageIndex.
		/// </summary>
		public object SmallImages { get; set; }
		public object LargeImages { get; set; }
		public int DropDownRows { get; set; } = 7;
		public bool Sorted { get; set; }
		public event EventHandler SelectedIndexChanged;
		internal void RaiseSelectedIndexChanged(object sender) => SelectedIndexChanged?.Invoke(sender, EventArgs.Empty);
	}

	public class RepositoryItemCheckedComboBoxEdit : RepositoryItemPopupBase
	{
		public CheckedListBoxItemCollection Items { get; } = new CheckedListBoxItemCollection();
		public int DropDownRows { get; set; } = 7;
		internal Type FlagsType;
		// Lists the named flags of the enum type, the value becomes that enum.
		public void SetFlags(Type enumType)
		{
			FlagsType = enumType;
			Items.Clear();
			foreach (var v in Enum.GetValues(enumType))
				if (Convert.ToInt64(v) != 0) Items.Add(new CheckedListBoxItem(v, v.ToString()));
		}
	}

	public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
	{
		decimal min, max, increment = 1; bool isFloat;
		public decimal MinValue { get => min; set { min = value; Sync(); } }
		public decimal MaxValue { get => max; set { max = value; Sync(); } }
		public decimal Increment { get => increment; set { increment = value; Sync(); } }
		public bool IsFloatValue { get => isFloat; set { isFloat = value; Sync(); } }
	}

	public class RepositoryItemDateEdit : RepositoryItemPopupBase
	{
		/// <summary>
		/// Both give back this same settings object in this stub, where DevExpress gives a separate
		/// settings object for the time part.
		/// </summary>
		public RepositoryItemDateEdit CalendarTimeProperties => this;
		public RepositoryItemDateEdit VistaTimeProperties => this;
		public bool ShowWeekNumbers { get; set; }
		public bool HighlightHolidays { get; set; } = true;
	}

	public class RepositoryItemTimeEdit : RepositoryItemButtonEdit { }

	public class RepositoryItemMemoEdit : RepositoryItemTextEdit
	{
		ScrollBars scrollBars = ScrollBars.Vertical; bool wordWrap = true;
		public ScrollBars ScrollBars { get => scrollBars; set { scrollBars = value; Sync(); } }
		public bool WordWrap { get => wordWrap; set { wordWrap = value; Sync(); } }
		public bool AcceptsTab { get; set; }
	}

	public class RepositoryItemMemoExEdit : RepositoryItemPopupBase
	{
		public ScrollBars ScrollBars { get; set; } = ScrollBars.Vertical;
		public bool WordWrap { get; set; } = true;
		public bool AcceptsTab { get; set; }
		public bool ShowIcon { get; set; } = true;
	}

	public class RepositoryItemCheckEdit : RepositoryItem
	{
		string caption;
		public string Caption { get => caption; set { caption = value; Sync(); } }
		public bool AutoWidth { get; set; }
		public CheckStyles CheckStyle { get; set; }
		public int RadioGroupIndex { get; set; } = -1;
	}

	public class RepositoryItemPictureEdit : RepositoryItem
	{
		PictureSizeMode sizeMode;
		public PictureSizeMode SizeMode { get => sizeMode; set { sizeMode = value; Sync(); } }
		public bool ShowMenu { get; set; } = true;
		public DefaultBoolean AllowZoom { get; set; }
		public DefaultBoolean AllowScrollOnMouseWheel { get; set; }
	}

	public class RepositoryItemTrackBar : RepositoryItem
	{
		int minimum, maximum = 10, largeChange = 5, tickFrequency = 1;
		public int Minimum { get => minimum; set { minimum = value; Sync(); } }
		public int Maximum { get => maximum; set { maximum = value; Sync(); } }
		public int LargeChange { get => largeChange; set { largeChange = value; Sync(); } }
		public int SmallChange { get; set; } = 1;
		public int TickFrequency { get => tickFrequency; set { tickFrequency = value; Sync(); } }
		public bool AutoSize { get; set; }
	}

	public class RepositoryItemRangeTrackBar : RepositoryItemTrackBar { }

	public class RepositoryItemProgressBar : RepositoryItem
	{
		public int Minimum { get; set; }
		public int Maximum { get; set; } = 100;
		public bool PercentView { get; set; } = true;
		public int Step { get; set; } = 10;
		public ProgressViewStyle ProgressViewStyle { get; set; }
	}

	public class RepositoryItemMarqueeProgressBar : RepositoryItem
	{
		bool stopped;
		public bool Stopped { get => stopped; set { stopped = value; Sync(); } }
		public ProgressViewStyle ProgressViewStyle { get; set; }
	}

	public class TokenEditTokenCollection : Collection<TokenEditToken>
	{
		public void AddToken(object value) => Add(new TokenEditToken { Value = value, Description = value?.ToString() });
		public void AddRange(TokenEditToken[] tokens) { foreach (var t in tokens) Add(t); }
	}

	public class RepositoryItemTokenEdit : RepositoryItemTextEdit
	{
		public TokenEditTokenCollection Tokens { get; } = new TokenEditTokenCollection();
		public List<string> Separators { get; } = new List<string>();
		public TokenEditMode EditMode { get; set; }
		public char EditValueSeparatorChar { get; set; } = ',';
		public TokenEditPopupFilterMode PopupFilterMode { get; set; }
		public bool ShowTokenGlyph { get; set; }
		public TokenEditTokenPopupateMode TokenPopulateMode { get; set; }
		public bool ShowRemoveTokenButtons { get; set; }
		public event TokenEditValidateTokenEventHandler ValidateToken;
		internal bool Validate(object sender, TokenEditValidateTokenEventArgs e) { ValidateToken?.Invoke(sender, e); return e.IsValid; }
	}

	public class RepositoryItemRadioGroup : RepositoryItem
	{
		public RadioGroupItemCollection Items { get; } = new RadioGroupItemCollection();
		public int Columns { get; set; }
	}

	public class RepositoryItemPopupContainerEdit : RepositoryItemPopupBase
	{
		public PopupContainerControl PopupControl { get; set; }
	}

	public class RepositoryItemHyperLinkEdit : RepositoryItemButtonEdit { }

	public class TrackBarRange
	{
		public TrackBarRange() { }
		public TrackBarRange(int minimum, int maximum) { Minimum = minimum; Maximum = maximum; }
		public int Minimum { get; set; }
		public int Maximum { get; set; }
	}

	public class RepositoryItemCollection : Collection<RepositoryItem>
	{
		public void AddRange(RepositoryItem[] items) { foreach (var i in items) Add(i); }
	}
}
