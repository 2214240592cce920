// Stand-in for DevExpress WinForms tabs, navigation bar, rich edit, splash screens and tabbed MDI (not served here): plain Windows Forms replacement, see README.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraNavBar.ViewInfo;

namespace DevExpress.XtraTab
{
	public enum ClosePageButtonShowMode { Default, InTabControlHeader }

	public class TabPageChangedEventArgs : EventArgs
	{
		public TabPageChangedEventArgs(XtraTabPage page) { Page = page; }
		public XtraTabPage Page { get; }
	}
	public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);

	// A hidden page leaves its tab control and comes back at the place it had.
	public class XtraTabPage : TabPage
	{
		TabControl owner; int index;
		public bool PageVisible
		{
			get => owner == null || Parent == owner;
			set
			{
				if (value == PageVisible) return;
				if (!value) { owner = (TabControl)Parent; if (owner == null) return; index = owner.TabPages.IndexOf(this); owner.TabPages.Remove(this); }
				else owner.TabPages.Insert(Math.Min(index, owner.TabPages.Count), this);
			}
		}
	}

	public class XtraTabControl : TabControl, ISupportInitialize
	{
		public XtraTabPage SelectedTabPage { get => SelectedTab as XtraTabPage; set => SelectedTab = value; }
		/// <summary>
		/// ShowTabHeader is only stored in this stub, so tab headers stay visible even when it is
		/// set to False, unlike DevExpress, which hides them.
		/// </summary>
		public DefaultBoolean ShowTabHeader { get; set; }
		public ClosePageButtonShowMode ClosePageButtonShowMode { get; set; }
		public event TabPageChangedEventHandler SelectedPageChanged;
		protected override void OnSelectedIndexChanged(EventArgs e) { base.OnSelectedIndexChanged(e); SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs(SelectedTabPage)); }
		public void BeginInit() { }
		public void EndInit() { }
	}
}

namespace DevExpress.XtraTabbedMdi
{
	// MDI children stay plain MDI windows.
	public class XtraTabbedMdiManager : Component, ISupportInitialize
	{
		public XtraTabbedMdiManager() { }
		public XtraTabbedMdiManager(IContainer container) { container?.Add(this); }
		/// <summary>
		/// MdiParent is only stored here, so MDI children stay separate windows, unlike DevExpress,
		/// which shows them as tab pages of the parent form.
		/// </summary>
		public Form MdiParent { get; set; }
		public XtraTab.ClosePageButtonShowMode ClosePageButtonShowMode { get; set; }
		public ToolTipController ToolTipController { get; set; }
		public void BeginInit() { }
		public void EndInit() { }
	}
}

namespace DevExpress.XtraNavBar
{
	public enum LinkSelectionModeType { None, OneInGroup }
	[Flags] public enum NavBarDragDrop { None = 0, Default = 8 }
	public enum NavBarViewKind { Default, NavigationPane }

	public class NavElementImageOptions
	{
		public int LargeImageIndex { get; set; } = -1;
		public int SmallImageIndex { get; set; } = -1;
	}

	public class NavElement : Component
	{
		public string Caption { get; set; }
		public string Name { get; set; }
		public string Hint { get; set; }
		public object Tag { get; set; }
		public NavElementImageOptions ImageOptions { get; } = new NavElementImageOptions();
	}

	public class NavBarItem : NavElement
	{
		public bool CanDrag { get; set; } = true;
		public List<NavBarItemLink> Links { get; } = new List<NavBarItemLink>();
	}

	public class NavBarItemLink
	{
		public NavBarItemLink(NavBarItem item) { Item = item; item.Links.Add(this); }
		public NavBarItem Item { get; }
		public NavBarGroup Group { get; internal set; }
	}

	public class NavLinkCollection : Collection<NavBarItemLink>
	{
		readonly NavBarGroup group;
		internal NavLinkCollection(NavBarGroup group) { this.group = group; }
		public void AddRange(NavBarItemLink[] links) { foreach (var l in links) Add(l); }
		public NavBarItemLink Add(NavBarItem item) { var l = new NavBarItemLink(item); Add(l); return l; }
		protected override void InsertItem(int index, NavBarItemLink item) { item.Group = group; base.InsertItem(index, item); }
	}

	public class NavBarGroup : NavElement
	{
		public NavBarGroup() { ItemLinks = new NavLinkCollection(this); }
		public bool Expanded { get; set; }
		public int SelectedLinkIndex { get; set; } = -1;
		public NavLinkCollection ItemLinks { get; }
	}

	public class NavBarGroupEventArgs : EventArgs
	{
		public NavBarGroupEventArgs(NavBarGroup group) { Group = group; }
		public NavBarGroup Group { get; }
	}
	public delegate void NavBarGroupEventHandler(object sender, NavBarGroupEventArgs e);

	public class OptionsNavPane
	{
		public int ExpandedWidth { get; set; }
		public bool ShowExpandButton { get; set; } = true;
		public bool ShowOverflowPanel { get; set; } = true;
		public bool ShowSplitter { get; set; } = true;
	}

	public class NavBarGroupCollection : Collection<NavBarGroup>
	{
		public void AddRange(NavBarGroup[] groups) { foreach (var g in groups) Add(g); }
	}

	public class NavItemCollection : Collection<NavBarItem>
	{
		public void AddRange(NavBarItem[] items) { foreach (var i in items) Add(i); }
	}

	// Groups and their links as a column of plain buttons; a click selects the link.
	public class NavBarControl : FlowLayoutPanel, ISupportInitialize
	{
		NavBarItemLink selected; NavBarGroup active;
		public NavBarControl() { FlowDirection = FlowDirection.TopDown; WrapContents = false; AutoScroll = true; }
		public NavBarGroupCollection Groups { get; } = new NavBarGroupCollection();
		public NavItemCollection Items { get; } = new NavItemCollection();
		public OptionsNavPane OptionsNavPane { get; } = new OptionsNavPane();
		public string ContentButtonHint { get; set; }
		public NavBarDragDrop DragDropFlags { get; set; }
		public bool HideGroupCaptions { get; set; }
		public object LargeImages { get; set; }
		public object SmallImages { get; set; }
		public LinkSelectionModeType LinkSelectionMode { get; set; }
		public int NavigationPaneMaxVisibleGroups { get; set; }
		public NavBarViewKind PaintStyleKind { get; set; }
		public bool StoreDefaultPaintStyleName { get; set; }
		public event NavBarSelectedLinkChangedEventHandler SelectedLinkChanged;
		public event NavBarGroupEventHandler ActiveGroupChanged;
		public NavBarGroup ActiveGroup { get => active; set { if (active == value) return; active = value; ActiveGroupChanged?.Invoke(this, new NavBarGroupEventArgs(value)); } }
		public NavBarItemLink SelectedLink
		{
			get => selected;
			set
			{
				selected = value;
				foreach (var b in Controls.OfType<Button>()) b.FlatStyle = b.Tag == value ? FlatStyle.Flat : FlatStyle.Standard;
				SelectedLinkChanged?.Invoke(this, new NavBarSelectedLinkChangedEventArgs(value?.Group, value));
			}
		}
		public void BeginInit() { }
		public void EndInit() { }
		/// <summary>
		/// Buttons are built once, when the control is created, so groups or links added later do
		/// not appear in this stub, unlike DevExpress, which redraws them; group Expanded is
		/// ignored as well.
		/// </summary>
		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			foreach (var g in Groups)
			{
				if (!HideGroupCaptions) Controls.Add(new Label { Text = g.Caption, AutoSize = true, Font = new Font(Font, FontStyle.Bold) });
				foreach (var l in g.ItemLinks)
				{
					var b = new Button { Text = l.Item.Caption, Tag = l, Width = Width - 8, Image = ImageCollection.Get(SmallImages, l.Item.ImageOptions.SmallImageIndex), ImageAlign = ContentAlignment.MiddleLeft, TextImageRelation = TextImageRelation.ImageBeforeText };
					b.Click += (s, e) => { ActiveGroup = ((NavBarItemLink)((Button)s).Tag).Group; SelectedLink = (NavBarItemLink)((Button)s).Tag; };
					Controls.Add(b);
				}
			}
		}
	}
}

namespace DevExpress.XtraNavBar.ViewInfo
{
	public class NavBarSelectedLinkChangedEventArgs : EventArgs
	{
		public NavBarSelectedLinkChangedEventArgs(XtraNavBar.NavBarGroup group, XtraNavBar.NavBarItemLink link) { Group = group; Link = link; }
		public XtraNavBar.NavBarGroup Group { get; }
		public XtraNavBar.NavBarItemLink Link { get; }
	}
	public delegate void NavBarSelectedLinkChangedEventHandler(object sender, NavBarSelectedLinkChangedEventArgs e);
}

namespace DevExpress.XtraRichEdit
{
	public enum RichEditViewType { Simple }

	public class MailMergeOptions { public bool KeepLastParagraph { get; set; } }
	public class RichEditControlOptions { public MailMergeOptions MailMerge { get; } = new MailMergeOptions(); }

	// A rich text box; text that is RTF shows formatted, other text as it is.
	public class RichEditControl : RichTextBox
	{
		public RichEditViewType ActiveViewType { get; set; }
		public RichEditControlOptions Options { get; } = new RichEditControlOptions();
		/// <summary>
		/// The getter returns plain Text rather than HTML markup as in DevExpress, and the setter
		/// loads RTF, falling back to plain text, instead of parsing HTML.
		/// </summary>
		public string HtmlText { get => Text; set { try { Rtf = value; } catch (ArgumentException) { Text = value; } } }
		public void ShowPrintPreview() { using (var f = new Form { Text = FindForm()?.Text, StartPosition = FormStartPosition.CenterParent }) XtraPrinting.Pages.Show(f, Lines, false, FindForm()); }
	}
}

namespace DevExpress.XtraRichEdit.API.Native { public interface Document { } }
namespace DevExpress.XtraRichEdit.Model { public class DocumentModel { } }
namespace DevExpress.XtraRichEdit.Commands { public class RichEditCommand { } }

namespace DevExpress.XtraSplashScreen
{
	// Splash and wait forms: nothing is shown.
	public class SplashScreenManager : Component
	{
		public SplashScreenManager(Form parentForm, Type formType, bool useFadeIn, bool useFadeOut) { }
		/// <summary>
		/// Nothing is shown in this stub, while DevExpress displays the given splash form until
		/// CloseForm is called.
		/// </summary>
		public static void ShowForm(Type formType, bool useFadeIn, bool useFadeOut) { }
		public static void CloseForm(bool throwException) { }
		public void ShowWaitForm() { }
		public void SetWaitFormDescription(string description) { }
		public void CloseWaitForm() { }
	}
}
