// Stand-in for DevExpress WinForms bars, ribbon and docking (not served here): items are shown as plain tool-strip and menu items, see README.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
	public enum BarItemVisibility { Always, Never }
	public enum BarButtonStyle { Default, Check, DropDown }
	[Flags] public enum BarCanDockStyle { Left = 2, Top = 4, Right = 8, Bottom = 16, All = 63 }
	public enum BarDockStyle { None, Left, Top, Right, Bottom }
	public enum MenuDrawMode { Default, LargeImagesText, LargeImagesTextDescription }
	public enum BarItemLinkAlignment { Default, Left, Right }
	public enum BarItemCaptionAlignment { Bottom, Left, Right, Top }
	public enum BarItemPaintStyle { Standard, CaptionGlyph }
	public enum BarStaticItemSize { None, Content, Spring }

	public class BarShortcut
	{
		public BarShortcut(Keys key) { Key = key; }
		public Keys Key { get; }
	}

	public class ItemClickEventArgs : EventArgs
	{
		public ItemClickEventArgs(BarItem item, BarItemLink link) { Item = item; Link = link; }
		public BarItem Item { get; }
		public BarItemLink Link { get; }
	}
	public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

	public class BarItemImageOptions
	{
		internal BarItem Owner;
		Image image, largeImage; int imageIndex = -1, largeImageIndex = -1;
		public Image Image { get => image; set { image = value; Owner?.Sync(); } }
		/// <summary>
		/// Large images are held and refresh the views, but no view here shows them: every view
		/// takes Image or ImageIndex from the small images, BarLargeButtonItem included, whose
		/// CaptionAlignment and ShowCaptionOnBar are not read either, while DevExpress shows the
		/// large image on large buttons and in the ribbon.
		/// </summary>
		public Image LargeImage { get => largeImage; set { largeImage = value; Owner?.Sync(); } }
		public int ImageIndex { get => imageIndex; set { imageIndex = value; Owner?.Sync(); } }
		public int LargeImageIndex { get => largeImageIndex; set { largeImageIndex = value; Owner?.Sync(); } }
		public int DisabledLargeImageIndex { get; set; } = -1;
	}

	// A command. Each link that shows it makes its own tool-strip item; changes to the item show on all of them.
	public class BarItem : Component
	{
		string caption; bool enabled = true; BarItemVisibility visibility;
		public BarItem() { ImageOptions.Owner = this; }
		public string Caption { get => caption; set { caption = value; Sync(); } }
		public bool Enabled { get => enabled; set { enabled = value; Sync(); } }
		public BarItemVisibility Visibility { get => visibility; set { visibility = value; Sync(); } }
		public int Id { get; set; }
		public string Name { get; set; }
		public object Tag { get; set; }
		public string Description { get; set; }
		public string Hint { get; set; }
		public SuperToolTip SuperTip { get; set; }
		public BarItemImageOptions ImageOptions { get; } = new BarItemImageOptions();
		public int ImageIndex { get => ImageOptions.ImageIndex; set => ImageOptions.ImageIndex = value; }
		public int LargeImageIndex { get => ImageOptions.LargeImageIndex; set => ImageOptions.LargeImageIndex = value; }
		public Image Glyph { get => ImageOptions.Image; set => ImageOptions.Image = value; }
		public BarShortcut ItemShortcut { get; set; }
		public string ShortcutKeyDisplayString { get; set; }
		public BarItemLinkAlignment Alignment { get; set; }
		public Guid CategoryGuid { get; set; }
		public BarItemPaintStyle PaintStyle { get; set; }
		public RibbonItemStyles RibbonStyle { get; set; }
		public BarManager Manager { get; set; }
		public List<BarItemLink> Links { get; } = new List<BarItemLink>();
		public event ItemClickEventHandler ItemClick;
		public event ItemClickEventHandler ItemDoubleClick;
		public void PerformClick() { if (Enabled) OnClick(null); }
		public void Refresh() => Sync();
		internal virtual void OnClick(BarItemLink link)
		{
			var e = new ItemClickEventArgs(this, link);
			ItemClick?.Invoke(this, e);
			Manager?.RaiseItemClick(e);
		}
		internal void RaiseDoubleClick(BarItemLink link) => ItemDoubleClick?.Invoke(this, new ItemClickEventArgs(this, link));
		internal Image ImageFrom(object images) => ImageOptions.Image ?? ImageCollection.Get(images ?? Manager?.Images, ImageOptions.ImageIndex);
		internal void Sync() { foreach (var l in Links) foreach (var v in l.Views) Apply(v); }
		internal virtual ToolStripItem CreateView(bool inMenu) => inMenu ? new ToolStripMenuItem() : (ToolStripItem)new ToolStripButton();
		internal virtual void Apply(ToolStripItem v)
		{
			v.Text = Caption;
			v.Enabled = Enabled;
			v.Visible = Visibility != BarItemVisibility.Never;
			v.ToolTipText = Hint ?? Description;
			v.Image = ImageFrom(null);
			if (v is ToolStripMenuItem mi && ItemShortcut != null && ToolStripManager.IsValidShortcut(ItemShortcut.Key)) mi.ShortcutKeys = ItemShortcut.Key;
		}
	}

	public class BarButtonItem : BarItem
	{
		bool down;
		public BarButtonItem() { }
		public BarButtonItem(BarManager manager, string caption) { Caption = caption; Manager = manager; manager?.Items.Add(this); }
		public BarButtonStyle ButtonStyle { get; set; }
		public object DropDownControl { get; set; }
		public bool ActAsDropDown { get; set; }
		public int GroupIndex { get; set; }
		public MenuDrawMode MenuDrawMode { get; set; }
		public int LargeWidth { get; set; }
		public int SmallWithTextWidth { get; set; }
		public int SmallWithoutTextWidth { get; set; }
		public bool Down
		{
			get => down;
			set
			{
				if (down == value) return;
				down = value;
				Sync();
				if (value && GroupIndex != 0)
					foreach (var o in (Manager?.Items ?? (IEnumerable<BarItem>)Links.SelectMany(l => l.Siblings)).OfType<BarButtonItem>().Where(o => o != this && o.GroupIndex == GroupIndex).ToList()) o.Down = false;
				CheckedChanged?.Invoke(this, new ItemClickEventArgs(this, null));
			}
		}
		public bool Checked { get => Down; set => Down = value; }
		public bool BindableChecked { get => Down; set => Down = value; }
		public event ItemClickEventHandler CheckedChanged;
		internal override ToolStripItem CreateView(bool inMenu)
		{
			// Only a PopupMenu with ButtonStyle DropDown becomes a split button; ActAsDropDown is
			// not read, so the button part still raises ItemClick instead of opening the menu, and
			// a PopupControlContainer as DropDownControl gives a plain button with no drop-down,
			// where DevExpress opens the container.
			if (DropDownControl is PopupMenu pm && ButtonStyle == BarButtonStyle.DropDown)
			{
				var v = inMenu ? new ToolStripMenuItem() : (ToolStripDropDownItem)new ToolStripSplitButton();
				v.DropDown = pm.Strip;
				return v;
			}
			return base.CreateView(inMenu);
		}
		internal override void OnClick(BarItemLink link)
		{
			if (ButtonStyle == BarButtonStyle.Check) Down = !Down || GroupIndex != 0;
			base.OnClick(link);
		}
		internal override void Apply(ToolStripItem v)
		{
			base.Apply(v);
			if (v is ToolStripMenuItem m) m.Checked = Down; else if (v is ToolStripButton b) b.Checked = Down;
		}
	}

	public class BarLargeButtonItem : BarButtonItem
	{
		public BarItemCaptionAlignment CaptionAlignment { get; set; }
		public bool ShowCaptionOnBar { get; set; } = true;
	}

	public class BarCheckItem : BarButtonItem
	{
		public BarCheckItem() { ButtonStyle = BarButtonStyle.Check; }
	}

	public class BarStaticItem : BarItem
	{
		public BarStaticItemSize AutoSize { get; set; }
		public BorderStyles Border { get; set; }
		public Size Size { get; set; }
		public int Width { get; set; }
		/// <summary>
		/// Only Spring takes effect: Width and Size are held but the label sizes to its text
		/// otherwise, where DevExpress gives the item a fixed width when AutoSize is None.
		/// </summary>
		internal override ToolStripItem CreateView(bool inMenu) => new ToolStripStatusLabel { Spring = AutoSize == BarStaticItemSize.Spring, TextAlign = ContentAlignment.MiddleLeft };
	}

	// The drop-down is built again from the links each time it opens.
	public class BarSubItem : BarItem
	{
		public BarSubItem() { ItemLinks = new BarItemLinkCollection(null); LinksPersistInfo = new LinksInfo(ItemLinks); }
		public BarItemLinkCollection ItemLinks { get; }
		public LinksInfo LinksPersistInfo { get; }
		public string MenuCaption { get; set; }
		public bool ShowMenuCaption { get; set; }
		public MenuDrawMode MenuDrawMode { get; set; }
		public event EventHandler Popup;
		public event EventHandler CloseUp;
		public BarItemLink AddItem(BarItem item) => ItemLinks.Add(item);
		public void ClearLinks() => ItemLinks.Clear();
		internal override ToolStripItem CreateView(bool inMenu)
		{
			var v = inMenu ? new ToolStripMenuItem() : (ToolStripDropDownItem)new ToolStripDropDownButton();
			v.DropDownItems.Add(new ToolStripSeparator());
			v.DropDownOpening += (s, e) => { Popup?.Invoke(this, EventArgs.Empty); BarViews.Fill(v.DropDownItems, ItemLinks, true, Manager?.Images); };
			v.DropDownClosed += (s, e) => CloseUp?.Invoke(this, EventArgs.Empty);
			return v;
		}
	}

	// An editor in a bar: a Windows Forms editor hosted in the strip, its value kept on the item.
	public class BarEditItem : BarItem
	{
		object editValue; bool syncing;
		public RepositoryItem Edit { get; set; }
		public object EditValue { get => editValue; set { editValue = value; SyncEditors(); EditValueChanged?.Invoke(this, EventArgs.Empty); } }
		public int EditWidth { get; set; }
		public int EditHeight { get; set; }
		public bool CanOpenEdit { get; set; } = true;
		public bool AutoFillWidth { get; set; }
		public event EventHandler EditValueChanged;
		internal IEnumerable<Control> Editors => Links.SelectMany(l => l.Views).OfType<ToolStripControlHost>().Select(h => h.Control);
		void SyncEditors()
		{
			if (syncing) return;
			syncing = true;
			foreach (var c in Editors)
				if (c is BaseEdit be) be.EditValue = editValue;
				else if (c is ProgressBar pb && editValue != null) pb.Value = Math.Max(pb.Minimum, Math.Min(pb.Maximum, Convert.ToInt32(editValue)));
			syncing = false;
		}
		internal override ToolStripItem CreateView(bool inMenu)
		{
			Control c;
			// The repository item is read once, when the view is made: combo items, limits or
			// styles changed on it later do not reach this editor, and EditHeight, AutoFillWidth
			// and CanOpenEdit are not read at all, while a DevExpress bar editor keeps using the
			// repository item itself.
			switch (Edit)
			{
				case RepositoryItemComboBox cb: { var e = new ComboBoxEdit(); e.Properties.Items.AddRange(cb.Items.ToArray()); e.Properties.TextEditStyle = cb.TextEditStyle; c = e; break; }
				case RepositoryItemDateEdit _: c = new DateEdit(); break;
				case RepositoryItemSpinEdit sp: { var e = new SpinEdit(); e.Properties.MinValue = sp.MinValue; e.Properties.MaxValue = sp.MaxValue; e.Properties.Increment = sp.Increment; c = e; break; }
				case RepositoryItemTrackBar tb: { var e = new TrackBarControl { AutoSize = false, Height = 22 }; e.Properties.Minimum = tb.Minimum; e.Properties.Maximum = tb.Maximum; c = e; break; }
				case RepositoryItemProgressBar pb: c = new ProgressBar { Minimum = pb.Minimum, Maximum = pb.Maximum }; break;
				case RepositoryItemCheckEdit _: c = new CheckEdit(); break;
				default: c = new TextEdit(); break;
			}
			if (EditWidth > 0) c.Width = EditWidth;
			if (c is BaseEdit be)
			{
				be.EditValue = editValue;
				be.EditValueChanged += (s, e) => { if (syncing) return; syncing = true; EditValue = be.EditValue; syncing = false; };
			}
			c.GotFocus += (s, e) => { if (Manager != null) Manager.ActiveEditItemLink = Links.FirstOrDefault(l => l.Views.OfType<ToolStripControlHost>().Any(h => h.Control == c)) as BarEditItemLink; };
			return new ToolStripControlHost(c) { AutoSize = false, Width = c.Width, Height = Math.Max(22, c.Height) };
		}
		internal override void Apply(ToolStripItem v) { v.Enabled = Enabled; v.Visible = Visibility != BarItemVisibility.Never; v.ToolTipText = Hint ?? Caption; }
	}

	public class BarItemLink
	{
		internal readonly List<ToolStripItem> Views = new List<ToolStripItem>();
		internal BarItemLinkCollection Owner;
		internal BarItemLink(BarItem item, bool beginGroup) { Item = item; BeginGroup = beginGroup; }
		public BarItem Item { get; }
		public bool BeginGroup { get; set; }
		public Bar Bar => Owner?.Bar;
		public BarManager Manager => Item.Manager;
		public string Caption => Item.Caption;
		public bool Visible => Views.Any(v => v.Visible);
		internal IEnumerable<BarItem> Siblings => Owner?.Select(l => l.Item) ?? Enumerable.Empty<BarItem>();
		public Rectangle ScreenBounds
		{
			get
			{
				var v = Views.FirstOrDefault(x => x.Owner != null && x.Owner.IsHandleCreated);
				return v == null ? Rectangle.Empty : v.Owner.RectangleToScreen(v.Bounds);
			}
		}
	}

	public class BarEditItemLink : BarItemLink
	{
		internal BarEditItemLink(BarItem item, bool beginGroup) : base(item, beginGroup) { }
		internal Control Editor => Views.OfType<ToolStripControlHost>().Select(h => h.Control).FirstOrDefault();
		public void ShowEditor() => Editor?.Focus();
		public void CloseEditor() => Editor?.FindForm()?.ActiveControl?.Parent?.SelectNextControl(Editor, true, true, true, true);
		public void PostEditor() { if (Editor is BaseEdit be) ((BarEditItem)Item).EditValue = be.EditValue; }
	}

	public class BarItemLinkCollection : IEnumerable<BarItemLink>
	{
		readonly List<BarItemLink> list = new List<BarItemLink>();
		internal BarItemLinkCollection(Bar bar) { Bar = bar; }
		internal Bar Bar;
		internal event EventHandler Changed;
		public int Count => list.Count;
		public BarItemLink this[int index] => list[index];
		public BarItemLink Add(BarItem item) => Add(item, false);
		public BarItemLink Add(BarItem item, bool beginGroup)
		{
			var link = item is BarEditItem ? new BarEditItemLink(item, beginGroup) : new BarItemLink(item, beginGroup);
			link.Owner = this;
			list.Add(link);
			item.Links.Add(link);
			Changed?.Invoke(this, EventArgs.Empty);
			return link;
		}
		public void Remove(BarItemLink link) { if (list.Remove(link)) { link.Item.Links.Remove(link); Changed?.Invoke(this, EventArgs.Empty); } }
		public void Clear() { foreach (var l in list) l.Item.Links.Remove(l); list.Clear(); Changed?.Invoke(this, EventArgs.Empty); }
		public IEnumerator<BarItemLink> GetEnumerator() => list.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public class LinkPersistInfo
	{
		public LinkPersistInfo(BarItem item) : this(item, false) { }
		public LinkPersistInfo(BarItem item, bool beginGroup) { Item = item; BeginGroup = beginGroup; }
		public BarItem Item { get; }
		public bool BeginGroup { get; }
	}

	public class LinksInfo
	{
		readonly BarItemLinkCollection links;
		internal LinksInfo(BarItemLinkCollection links) { this.links = links; }
		public void AddRange(LinkPersistInfo[] infos) { foreach (var i in infos) links.Add(i.Item, i.BeginGroup); }
	}

	// Makes the tool-strip items for links.
	internal static class BarViews
	{
		public static void Fill(ToolStripItemCollection target, IEnumerable<BarItemLink> links, bool inMenu, object images)
		{
			foreach (ToolStripItem old in target.Cast<ToolStripItem>().ToList()) { foreach (var l in links) l.Views.Remove(old); }
			target.Clear();
			foreach (var link in links)
			{
				if (link.BeginGroup && target.Count > 0) target.Add(new ToolStripSeparator());
				var item = link.Item;
				var v = item.CreateView(inMenu);
				item.Apply(v);
				if (v.Image == null && images != null) v.Image = item.ImageFrom(images);
				if (v is ToolStripStatusLabel && item is BarStaticItem) v.DoubleClick += (s, e) => item.RaiseDoubleClick(link);
				if (!(v is ToolStripControlHost) && !(item is BarSubItem) && !(item is BarStaticItem))
				{
					if (v is ToolStripSplitButton sb) sb.ButtonClick += (s, e) => item.OnClick(link);
					else v.Click += (s, e) => item.OnClick(link);
				}
				link.Views.Add(v);
				target.Add(v);
			}
		}
	}

	public class BarOptions
	{
		public bool AllowQuickCustomization { get; set; } = true;
		public bool DisableClose { get; set; }
		public bool DisableCustomization { get; set; }
		public bool DrawDragBorder { get; set; } = true;
		public bool RotateWhenVertical { get; set; } = true;
		public bool UseWholeRow { get; set; }
	}

	public class Bar
	{
		public Bar() { ItemLinks = new BarItemLinkCollection(this); LinksPersistInfo = new LinksInfo(ItemLinks); }
		public Bar(BarManager manager, string name) : this() { BarName = name; manager?.Bars.Add(this); }
		public string BarName { get; set; }
		public string Text { get; set; }
		public BarCanDockStyle CanDockStyle { get; set; } = BarCanDockStyle.All;
		public int DockCol { get; set; }
		public int DockRow { get; set; }
		public BarDockStyle DockStyle { get; set; } = BarDockStyle.Top;
		public int BarItemHorzIndent { get; set; }
		public int BarItemVertIndent { get; set; }
		public bool Visible { get; set; } = true;
		public BarOptions OptionsBar { get; } = new BarOptions();
		public BarItemLinkCollection ItemLinks { get; }
		public LinksInfo LinksPersistInfo { get; }
		public BarManager Manager { get; internal set; }
		public BarItemLink AddItem(BarItem item) => ItemLinks.Add(item);
		internal ToolStrip Strip;
	}

	public class BarDockControl : Panel
	{
		public BarManager Manager { get; set; }
	}

	public interface IBarManagerControl { void Activate(); }

	public class BarAndDockingControllerProperties
	{
		public Size DefaultGlyphSize { get; set; }
		public Size DefaultLargeGlyphSize { get; set; }
	}

	public class BarAndDockingController : Component, ISupportInitialize
	{
		public BarAndDockingControllerProperties PropertiesBar { get; } = new BarAndDockingControllerProperties();
		public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel(null);
		public void BeginInit() { }
		public void EndInit() { }
	}

	public class DefaultBarAndDockingController : Component
	{
		public DefaultBarAndDockingController() { }
		public DefaultBarAndDockingController(IContainer container) { container?.Add(this); }
		public BarAndDockingController Controller { get; } = new BarAndDockingController();
	}

	// Puts each bar on its form as a plain tool strip (the status bar as a status strip) when the form is created. A key pressed in
	// the form clicks the enabled item whose shortcut it is, and goes no further.
	public class BarManager : Component, ISupportInitialize, IBarManagerControl, IMessageFilter
	{
		Control form;
		public BarManager() { }
		public BarManager(IContainer container) { container?.Add(this); }
		public Control Form { get => form; set { form = value; if (value != null) { if (value.IsHandleCreated) Build(); else value.HandleCreated += (s, e) => Build(); Application.AddMessageFilter(this); value.Disposed += (s, e) => Application.RemoveMessageFilter(this); } } }
		public BarsCollection Bars { get; } = new BarsCollection();
		public BarItemsCollection Items { get; } = new BarItemsCollection();
		public Collection<BarDockControl> DockControls { get; } = new Collection<BarDockControl>();
		public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
		public object Images { get; set; }
		public object LargeImages { get; set; }
		public int MaxItemId { get; set; }
		public Bar StatusBar { get; set; }
		/// <summary>
		/// These customization flags are held only: the user cannot move, customize or hide bars
		/// here whatever they say, while DevExpress allows this when they are set.
		/// </summary>
		public bool AllowCustomization { get; set; } = true;
		public bool AllowMoveBarOnToolbar { get; set; } = true;
		public bool AllowQuickCustomization { get; set; } = true;
		public bool AllowShowToolbarsPopup { get; set; } = true;
		public bool ShowFullMenus { get; set; }
		public bool ShowFullMenusAfterDelay { get; set; } = true;
		public bool UseAltKeyForMenu { get; set; } = true;
		public bool UseF10KeyForMenu { get; set; } = true;
		public ToolTipController ToolTipController { get; set; }
		public BarAndDockingController Controller { get; set; }
		public Docking.DockManager DockManager { get; set; }
		public BaseEdit ActiveEditor => ActiveEditItemLink?.Editor as BaseEdit;
		public BarEditItemLink ActiveEditItemLink { get; internal set; }
		public event ItemClickEventHandler ItemClick;
		internal void RaiseItemClick(ItemClickEventArgs e) => ItemClick?.Invoke(this, e);
		public void BeginInit() { }
		public void EndInit() { }
		public void BeginUpdate() { }
		public void EndUpdate() { }
		public void ForceInitialize() { }
		void IBarManagerControl.Activate() => form?.Focus();
		public void SetPopupContextMenu(Control control, PopupMenu menu) => control.ContextMenuStrip = menu?.Strip;
		bool IMessageFilter.PreFilterMessage(ref Message m)
		{
			const int WM_KEYDOWN = 0x100, WM_SYSKEYDOWN = 0x104;
			if ((m.Msg != WM_KEYDOWN && m.Msg != WM_SYSKEYDOWN) || form == null || !form.ContainsFocus) return false;
			Keys key = (Keys)(int)m.WParam | Control.ModifierKeys;
			BarItem item = Items.FirstOrDefault(i => i.Enabled && i.ItemShortcut != null && i.ItemShortcut.Key == key);
			// clicked once the filter has returned: Mono holds its filter list locked while a filter runs, and the click may open a dialog
			if (item != null) form.BeginInvoke(new Action(item.PerformClick));
			return item != null;
		}
		void Build()
		{
			foreach (var bar in Bars)
			{
				// Bars are built only when the form's handle is first available: a bar hidden at
				// that moment is never built, later changes to Visible or DockStyle have no
				// effect, and bars added afterwards are not built, where DevExpress shows, hides
				// and moves bars as these change.
				if (bar.Strip != null || !bar.Visible) continue;
				bar.Manager = bar.Manager ?? this;
				ToolStrip strip = bar == StatusBar ? new StatusStrip() : new ToolStrip();
				strip.Text = bar.Text;
				strip.Dock = bar.DockStyle == BarDockStyle.Bottom ? DockStyle.Bottom : bar.DockStyle == BarDockStyle.Left ? DockStyle.Left : bar.DockStyle == BarDockStyle.Right ? DockStyle.Right : DockStyle.Top;
				foreach (var l in bar.ItemLinks) l.Item.Manager = l.Item.Manager ?? this;
				BarViews.Fill(strip.Items, bar.ItemLinks, false, Images);
				bar.ItemLinks.Changed += (s, e) => BarViews.Fill(strip.Items, bar.ItemLinks, false, Images);
				bar.Strip = strip;
				var host = DockControls.FirstOrDefault(d => d.Dock == strip.Dock);
				(host ?? form).Controls.Add(strip);
				if (host != null && (host.Dock == DockStyle.Top || host.Dock == DockStyle.Bottom)) host.Height = host.Controls.Cast<Control>().Sum(c => c.Height);
			}
		}
	}

	public class BarsCollection : Collection<Bar>
	{
		public void AddRange(Bar[] bars) { foreach (var b in bars) Add(b); }
	}

	public class BarItemsCollection : Collection<BarItem>
	{
		public void AddRange(BarItem[] items) { foreach (var i in items) Add(i); }
	}

	// A context menu built from its links each time it is shown.
	public class PopupMenu : Component, ISupportInitialize
	{
		ContextMenuStrip strip;
		public PopupMenu() { ItemLinks = new BarItemLinkCollection(null); LinksPersistInfo = new LinksInfo(ItemLinks); }
		public PopupMenu(IContainer container) : this() { container?.Add(this); }
		public PopupMenu(BarManager manager) : this() { Manager = manager; }
		public BarManager Manager { get; set; }
		public RibbonControl Ribbon { get; set; }
		public BarItemLinkCollection ItemLinks { get; }
		public LinksInfo LinksPersistInfo { get; }
		public string Name { get; set; }
		public string MenuCaption { get; set; }
		public bool ShowCaption { get; set; }
		public MenuDrawMode MenuDrawMode { get; set; }
		public bool Enabled { get; set; } = true;
		public bool Opened => strip != null && strip.Visible;
		public event CancelEventHandler BeforePopup;
		public event EventHandler Popup;
		public event EventHandler CloseUp;
		public BarItemLink AddItem(BarItem item) => ItemLinks.Add(item);
		public void ClearLinks() => ItemLinks.Clear();
		public void BeginInit() { }
		public void EndInit() { }
		internal ContextMenuStrip Strip
		{
			get
			{
				if (strip != null) return strip;
				strip = new ContextMenuStrip();
				strip.Items.Add(new ToolStripSeparator());
				strip.Opening += (s, e) =>
				{
					var a = new CancelEventArgs();
					BeforePopup?.Invoke(this, a);
					if (a.Cancel || !Enabled) { e.Cancel = true; return; }
					foreach (var l in ItemLinks) l.Item.Manager = l.Item.Manager ?? Manager ?? Ribbon?.Manager;
					BarViews.Fill(strip.Items, ItemLinks, true, Manager?.Images ?? Ribbon?.Images);
					if (ShowCaption && !string.IsNullOrEmpty(MenuCaption)) strip.Items.Insert(0, new ToolStripLabel(MenuCaption) { Font = new Font(strip.Font, FontStyle.Bold) });
					e.Cancel = strip.Items.Count == 0;
				};
				strip.Opened += (s, e) => Popup?.Invoke(this, EventArgs.Empty);
				// Windows Forms closes the menu before the clicked item's Click: the close is raised after the item's ItemClick has landed
				strip.Closed += (s, e) => { if (e.CloseReason == ToolStripDropDownCloseReason.ItemClicked) strip.BeginInvoke(new Action(() => CloseUp?.Invoke(this, EventArgs.Empty))); else CloseUp?.Invoke(this, EventArgs.Empty); };
				return strip;
			}
		}
		public void ShowPopup(Point screenPoint) => Strip.Show(screenPoint);
		public void ShowPopup(BarManager manager, Point screenPoint) { Manager = Manager ?? manager; ShowPopup(screenPoint); }
	}

	// Holds controls shown in a drop-down; plain: a panel that shows itself where it stands.
	public class PopupControlContainer : PanelControl
	{
		public PopupControlContainer() { Visible = false; }
		public RibbonControl Ribbon { get; set; }
		public BarManager Manager { get; set; }
		public bool ShowCloseButton { get; set; }
		public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel(null);
		public event EventHandler Popup;
		public event EventHandler CloseUp;
		/// <summary>
		/// The point is ignored and CloseUp is never raised; the panel stays shown until code hides
		/// it, while DevExpress opens it as a drop-down window at the point and raises CloseUp when
		/// that closes.
		/// </summary>
		public void ShowPopup(Point p) { Visible = true; BringToFront(); Popup?.Invoke(this, EventArgs.Empty); }
	}
}

namespace DevExpress.XtraBars.Helpers
{
	public static class SkinHelper
	{
		/// <summary>
		/// Does nothing here, so the gallery stays empty; DevExpress fills it with the available
		/// skins.
		/// </summary>
		public static void InitSkinGallery(RibbonGalleryBarItem galleryItem, bool useDefaultCustomization) { }
	}
}

// Namespaces the kept files import; nothing else of them is used.
namespace DevExpress.XtraBars.Customization { public class CustomizationForm : Form { } }
namespace DevExpress.XtraBars.ToolbarForm { public class ToolbarForm : Form { } }

namespace DevExpress.XtraBars.Alerter
{
	public enum AlertFormDisplaySpeed { Slow, Fast }

	public class AlertInfo
	{
		public AlertInfo(string caption, string text) { Caption = caption; Text = text; }
		public AlertInfo(string caption, string text, Image image) : this(caption, text) { Image = image; }
		public string Caption { get; set; }
		public string Text { get; set; }
		public Image Image { get; set; }
		public object Tag { get; set; }
	}

	// Alert windows: nothing is shown.
	public class AlertControl : Component
	{
		public AlertControl() { }
		public AlertControl(IContainer container) { container?.Add(this); }
		public bool AllowHtmlText { get; set; }
		public AlertFormDisplaySpeed FormDisplaySpeed { get; set; }
		public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel(null);
		public bool ShowPinButton { get; set; }
		public void Show(Form owner, string caption, string text) { }
		public void Show(Form owner, AlertInfo info) { }
	}
}

namespace DevExpress.XtraBars.Docking
{
	public enum DockingStyle { Float, Top, Bottom, Left, Right, Fill }
	public enum DockVisibility { Visible, Hidden, AutoHide }

	public class DockPanelEventArgs : EventArgs
	{
		public DockPanelEventArgs(DockPanel panel) { Panel = panel; }
		public DockPanel Panel { get; }
	}
	public class DockPanelCancelEventArgs : DockPanelEventArgs
	{
		public DockPanelCancelEventArgs(DockPanel panel) : base(panel) { }
		public bool Cancel { get; set; }
	}
	public class EndDockingEventArgs : DockPanelEventArgs
	{
		public EndDockingEventArgs(DockPanel panel) : base(panel) { }
	}
	public class ActivePanelChangedEventArgs : DockPanelEventArgs
	{
		public ActivePanelChangedEventArgs(DockPanel panel) : base(panel) { }
	}
	public delegate void DockPanelEventHandler(object sender, DockPanelEventArgs e);
	public delegate void DockPanelCancelEventHandler(object sender, DockPanelCancelEventArgs e);
	public delegate void EndDockingEventHandler(object sender, EndDockingEventArgs e);
	public delegate void ActivePanelChangedEventHandler(object sender, ActivePanelChangedEventArgs e);

	public class ControlContainer : Panel { }

	public class DockingOptions
	{
		public bool ShowCloseButton { get; set; } = true;
	}

	public class DockPanelOptions
	{
		public bool ShowCloseButton { get; set; } = true;
	}

	// A plain panel docked to its form edge.
	public class DockPanel : Panel
	{
		DockingStyle dock;
		DockVisibility visibility;
		/// <summary>
		/// Float gives DockStyle.None, so the panel keeps its own bounds inside its parent instead
		/// of moving to a floating window as in DevExpress.
		/// </summary>
		public new DockingStyle Dock { get => dock; set { dock = value; base.Dock = value == DockingStyle.Top ? DockStyle.Top : value == DockingStyle.Bottom ? DockStyle.Bottom : value == DockingStyle.Left ? DockStyle.Left : value == DockingStyle.Right ? DockStyle.Right : value == DockingStyle.Fill ? DockStyle.Fill : DockStyle.None; } }
		public Guid ID { get; set; }
		public int ImageIndex { get; set; } = -1;
		public Size FloatSize { get; set; }
		public Size OriginalSize { get; set; }
		public string TabText { get; set; }
		public DockManager DockManager { get; internal set; }
		public Form FloatForm => null;
		public Form ParentForm => FloatForm;
		public DockPanelOptions Options { get; } = new DockPanelOptions();
		public int XtraActiveChildID { get; set; } = -1;
		public int ActiveChildIndex { get; set; }
		/// <summary>
		/// AutoHide leaves the panel fully shown here; DevExpress collapses such a panel to a tab
		/// on the form edge.
		/// </summary>
		public DockVisibility Visibility { get => visibility; set { visibility = value; Visible = value != DockVisibility.Hidden; } }
		public void DockTo(DockingStyle style) => Dock = style;
		public void Register(DockManager manager) { DockManager = manager; if (manager.Panels.Contains(this)) return; manager.Panels.Add(this); manager.RaiseRegister(this); }
	}

	public class DockPanelCollection : Collection<DockPanel>
	{
		public void AddRange(DockPanel[] panels) { foreach (var p in panels) Add(p); }
	}

	// Docking layout: panels stay where the form puts them; saving and restoring the layout does nothing.
	public class DockManager : Component, ISupportInitialize
	{
		public DockManager() { }
		public DockManager(IContainer container) { container?.Add(this); }
		public ContainerControl Form { get; set; }
		public DockPanelCollection Panels { get; } = new DockPanelCollection();
		public DockPanelCollection RootPanels { get; } = new DockPanelCollection();
		public List<string> TopZIndexControls { get; } = new List<string>();
		public DockingOptions DockingOptions { get; } = new DockingOptions();
		public object Images { get; set; }
		public string LayoutVersion { get; set; }
		DockPanel activePanel;
		public DockPanel ActivePanel { get => activePanel; set { activePanel = value; ActivePanelChanged?.Invoke(this, new ActivePanelChangedEventArgs(value)); } }
		// Panels never float, close or move here, and no layout is restored: only these two are raised.
		public event ActivePanelChangedEventHandler ActivePanelChanged;
		public event DockPanelEventHandler RegisterDockPanel;
		public event DockPanelCancelEventHandler ClosingPanel;
		public event DockPanelCancelEventHandler StartDocking;
		public event EndDockingEventHandler EndDocking;
		public event LayoutUpgradeEventHandler LayoutUpgrade;
		internal void RaiseRegister(DockPanel p) => RegisterDockPanel?.Invoke(this, new DockPanelEventArgs(p));
		public void BeginInit() { }
		public void EndInit() { foreach (var p in RootPanels) p.Register(this); }
		public void BeginUpdate() { }
		public void EndUpdate() { }
		public void ForceInitialize() { }
		public void SaveLayoutToXml(string path) { }
		public void RestoreLayoutFromXml(string path) { }
	}
}

namespace DevExpress.XtraBars.Ribbon.ViewInfo { public class RibbonViewInfo { } }

namespace DevExpress.XtraBars.Ribbon
{
	public enum RibbonControlStyle { Default, Office2007, Office2010, Office2013, MacOffice, TabletOffice }
	[Flags] public enum RibbonItemStyles { Default = 0, SmallWithText = 2, SmallWithoutText = 4 }

	public class RibbonPageGroup : Component
	{
		public RibbonPageGroup() { ItemLinks = new BarItemLinkCollection(null); }
		public RibbonPageGroup(string text) : this() { Text = text; }
		public string Text { get; set; }
		public string Name { get; set; }
		public bool ShowCaptionButton { get; set; } = true;
		public BarItemLinkCollection ItemLinks { get; }
	}

	public class RibbonPageGroupCollection : Collection<RibbonPageGroup>
	{
		public void AddRange(RibbonPageGroup[] groups) { foreach (var g in groups) Add(g); }
	}

	public class RibbonPage : Component
	{
		public RibbonPage() { }
		public RibbonPage(string text) { Text = text; }
		public string Text { get; set; }
		public string Name { get; set; }
		public RibbonPageGroupCollection Groups { get; } = new RibbonPageGroupCollection();
	}

	public class RibbonPageCollection : Collection<RibbonPage>
	{
		public void AddRange(RibbonPage[] pages) { foreach (var p in pages) Add(p); }
	}

	public class RibbonGalleryBarItem : BarItem { }

	public class ApplicationMenu : PopupMenu
	{
		public ApplicationMenu() { }
		public ApplicationMenu(IContainer container) : base(container) { }
	}

	public class RibbonQuickAccessToolbar
	{
		/// <summary>
		/// Both do nothing: no file is written or read, where DevExpress saves and restores the
		/// quick access toolbar's items as XML.
		/// </summary>
		public void SaveLayoutToXml(string path) { }
		public void RestoreLayoutFromXml(string path) { }
	}

	public class RibbonBarManager : BarManager { }

	// The ribbon as a plain menu strip: the application menu first, then one menu per page, its groups set apart.
	public class RibbonControl : MenuStrip, ISupportInitialize
	{
		public RibbonBarManager Manager { get; } = new RibbonBarManager();
		public new BarItemsCollection Items => Manager.Items;
		public RibbonPageCollection Pages { get; } = new RibbonPageCollection();
		/// <summary>
		/// Links added here are never shown, since the menu strip has no quick access toolbar,
		/// unlike DevExpress.
		/// </summary>
		public BarItemLinkCollection QuickToolbarItemLinks { get; } = new BarItemLinkCollection(null);
		public RepositoryItemCollection RepositoryItems => Manager.RepositoryItems;
		public BarButtonItem ExpandCollapseItem { get; } = new BarButtonItem();
		public RibbonQuickAccessToolbar Toolbar { get; } = new RibbonQuickAccessToolbar();
		public object Images { get => Manager.Images; set => Manager.Images = value; }
		public object LargeImages { get => Manager.LargeImages; set => Manager.LargeImages = value; }
		public int MaxItemId { get; set; }
		public RibbonControlStyle RibbonStyle { get; set; }
		public RibbonStatusBar StatusBar { get; set; }
		public ToolTipController ToolTipController { get; set; }
		public DefaultBoolean TransparentEditorsMode { get; set; }
		public Image ApplicationIcon { get; set; }
		public SuperToolTip ApplicationButtonSuperTip { get; set; }
		public string ApplicationButtonText { get; set; }
		public string ApplicationCaption { get; set; }
		public string ApplicationDocumentCaption { get; set; }
		public object ApplicationButtonDropDownControl { get; set; }
		public bool AutoSizeItems { get; set; }
		public void BeginInit() { }
		public void EndInit() { }
		public void ForceInitialize() { }
		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			foreach (var i in Items) i.Manager = i.Manager ?? Manager;
			base.Items.Clear();
			if (ApplicationButtonDropDownControl is PopupMenu app)
				base.Items.Add(new ToolStripMenuItem(ApplicationButtonText ?? ApplicationCaption ?? "Menu") { DropDown = app.Strip });
			// One menu is made per page when the control is created; pages added later get no
			// menu, and opening a menu sets BeginGroup to true on the first link of each group
			// after the first, changing the links themselves, which DevExpress does not do.
			foreach (var page in Pages)
			{
				var menu = new ToolStripMenuItem(page.Text);
				menu.DropDownItems.Add(new ToolStripSeparator());
				menu.DropDownOpening += (s, e) =>
				{
					var all = new List<BarItemLink>();
					foreach (var g in page.Groups) { bool first = true; foreach (var l in g.ItemLinks) { if (first && all.Count > 0) l.BeginGroup = true; first = false; all.Add(l); } }
					BarViews.Fill(menu.DropDownItems, all, true, Images);
				};
				base.Items.Add(menu);
			}
		}
	}

	public class RibbonStatusBar : StatusStrip
	{
		public RibbonStatusBar() { ItemLinks = new BarItemLinkCollection(null); }
		public BarItemLinkCollection ItemLinks { get; }
		public RibbonControl Ribbon { get; set; }
		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			foreach (var l in ItemLinks) l.Item.Manager = l.Item.Manager ?? Ribbon?.Manager;
			// Filled once when the control is created: links added or removed later do not show,
			// unlike a DevExpress ribbon status bar.
			BarViews.Fill(Items, ItemLinks, false, Ribbon?.Images);
		}
	}

	public class RibbonForm : XtraForm
	{
		public RibbonControl Ribbon { get; set; }
		public RibbonStatusBar StatusBar { get; set; }
		public DefaultBoolean AllowFormGlass { get; set; }
	}
}
