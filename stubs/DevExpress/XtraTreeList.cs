// Stand-in for DevExpress WinForms TreeList (not served here): nodes and their column values are held for real and shown in a TreeView as cells under column headers, edited in place, see README.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Data;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using DevExpress.XtraTreeList.ViewInfo;

namespace DevExpress.XtraGrid
{
	public enum ColumnSortMode { Default, Value, DisplayText, Custom }
}

namespace DevExpress.XtraTreeList.Data
{
	public enum UnboundColumnType { Bound, Integer, Decimal, DateTime, String, Boolean, Object }
}

namespace DevExpress.XtraTreeList.Columns
{
	public enum FixedStyle { None, Left, Right }

	public class OptionsColumn
	{
		public bool AllowEdit { get; set; } = true;
		public bool AllowFocus { get; set; } = true;
		public bool AllowMove { get; set; } = true;
		public bool AllowMoveToCustomizationForm { get; set; } = true;
		public bool AllowSize { get; set; } = true;
		public bool AllowSort { get; set; } = true;
		public bool ReadOnly { get; set; }
		public bool ShowInCustomizationForm { get; set; } = true;
		public bool ShowInExpressionEditor { get; set; } = true;
	}

	public class TreeListColumn : Component
	{
		int visibleIndex = -1;
		SortOrder sortOrder;
		internal TreeList Owner;
		public string Caption { get; set; }
		public string FieldName { get; set; }
		public string Name { get; set; }
		public int Width { get; set; } = 75;
		public int MinWidth { get; set; }
		public RepositoryItem ColumnEdit { get; set; }
		public XtraGrid.ColumnSortMode SortMode { get; set; }
		public SortOrder SortOrder { get => sortOrder; set { sortOrder = value; Owner?.ApplySort(); } }
		public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
		public UnboundColumnType UnboundType { get; set; }
		public XtraEditors.Repository.FormatInfo Format { get; } = new XtraEditors.Repository.FormatInfo();
		public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
		public bool AllowIncrementalSearch { get; set; } = true;
		/// <summary>
		/// This is stored only. No column is pinned in this stub, unlike DevExpress, which keeps
		/// fixed columns at the left or right edge.
		/// </summary>
		public FixedStyle Fixed { get; set; }
		public int VisibleIndex { get => visibleIndex; set { visibleIndex = value; Owner?.RefreshTexts(); } }
		public bool Visible { get => visibleIndex >= 0; set { if (value != Visible) VisibleIndex = value ? (Owner?.Columns.Max(c => c.VisibleIndex) ?? -1) + 1 : -1; } }
		public TreeList TreeList => Owner;
		public void BestFit() => Owner?.BestFit(this);
		public override string ToString() => Caption ?? FieldName ?? Name;
	}

	public class TreeListColumnCollection : Collection<TreeListColumn>
	{
		readonly TreeList owner;
		internal TreeListColumnCollection(TreeList owner) { this.owner = owner; }
		public void AddRange(TreeListColumn[] columns) { foreach (var c in columns) Add(c); }
		internal TreeListColumn ByFieldName(string fieldName) => this.FirstOrDefault(c => string.Equals(c.FieldName, fieldName, StringComparison.OrdinalIgnoreCase)) ?? this.FirstOrDefault(c => c.Name == fieldName);
		protected override void InsertItem(int index, TreeListColumn item) { item.Owner = owner; base.InsertItem(index, item); owner.RefreshTexts(); }
	}
}

namespace DevExpress.XtraTreeList.Nodes
{
	public class TreeListNode
	{
		internal readonly TreeNode Node;
		internal readonly Dictionary<TreeListColumn, object> Values = new Dictionary<TreeListColumn, object>();
		internal bool Fits = true;
		internal string[] Cells = new string[0];
		internal string RowText => string.Join(" | ", Cells.Where(t => t.Length > 0));
		bool hasChildren;
		internal TreeListNode(TreeList tree, TreeListNode parent)
		{
			TreeList = tree; ParentNode = parent;
			Node = new TreeNode { Tag = this };
			Nodes = new TreeListNodes(tree, this);
		}
		static int lastId;
		public int Id { get; } = ++lastId;
		public TreeList TreeList { get; }
		public TreeListNode ParentNode { get; internal set; }
		public TreeListNodes Nodes { get; }
		public object Tag { get; set; }
		public bool Checked { get => Node.Checked; set => Node.Checked = value; }
		/// <summary>
		/// Setting Indeterminate checks the node, and reading never gives Indeterminate. DevExpress
		/// nodes keep all three states.
		/// </summary>
		public CheckState CheckState { get => Checked ? CheckState.Checked : CheckState.Unchecked; set => Checked = value != CheckState.Unchecked; }
		public bool Expanded { get => Node.IsExpanded; set { if (value) Node.Expand(); else Node.Collapse(); } }
		internal int Index => ParentNode?.Nodes.IndexOf(this) ?? TreeList.Nodes.IndexOf(this);
		// A node may show an expand button before its children are loaded: a placeholder child stands for them.
		public bool HasChildren
		{
			get => Nodes.Count > 0 || hasChildren;
			set { hasChildren = value; if (value && Nodes.Count == 0 && Node.Nodes.Count == 0) Node.Nodes.Add(new TreeNode()); else if (!value) RemovePlaceholder(); }
		}
		internal void RemovePlaceholder() { foreach (var n in Node.Nodes.Cast<TreeNode>().Where(n => n.Tag == null).ToList()) n.Remove(); }
		public object this[object columnID] { get => GetValue(columnID); set => SetValue(columnID, value); }
		public object GetValue(object columnID) { var c = TreeList.ColumnOf(columnID); return c != null && Values.TryGetValue(c, out var v) ? v : null; }
		public void SetValue(object columnID, object value)
		{
			var c = TreeList.ColumnOf(columnID);
			if (c == null) return;
			Values[c] = value;
			TreeList.UpdateText(this);
		}
		public void ExpandAll() { Node.ExpandAll(); }
		public void CollapseAll() => Node.Collapse(false);
		public void Remove() => (ParentNode?.Nodes ?? TreeList.Nodes).Remove(this);
	}

	// The nodes of a level. The model list is the truth; the TreeView shows the nodes that fit the filter.
	public class TreeListNodes : IEnumerable<TreeListNode>
	{
		readonly TreeList tree;
		readonly List<TreeListNode> list = new List<TreeListNode>();
		internal TreeListNodes(TreeList tree, TreeListNode parent) { this.tree = tree; ParentNode = parent; }
		public TreeListNode ParentNode { get; }
		public int Count => list.Count;
		public TreeListNode this[int index] => list[index];
		public int IndexOf(TreeListNode node) => list.IndexOf(node);
		internal TreeNodeCollection View => ParentNode == null ? tree.ViewNodes : ParentNode.Node.Nodes;
		internal void Add(TreeListNode node)
		{
			list.Add(node);
			ParentNode?.RemovePlaceholder();
			node.Fits = tree.Fits(node);
			if (node.Fits) View.Add(node.Node);
			// its cells once it is in the view: Mono's TreeView takes a node without children for collapsed, so the first child
			// of an expanded node had none (and no display values were asked for it)
			tree.UpdateText(node);
			tree.Added();
		}
		internal void Show(TreeListNode node)
		{
			if (node.Node.TreeView != null) return;
			int at = list.TakeWhile(n => n != node).Count(n => n.Node.TreeView != null);
			View.Insert(at, node.Node);
		}
		public void Remove(TreeListNode node)
		{
			if (!list.Remove(node)) return;
			tree.Selection.Remove(node);
			// the focus moves on to a neighbour; the selection stays as it is
			tree.syncing = true;
			node.Node.Remove();
			tree.syncing = false;
		}
		public void Clear()
		{
			foreach (var n in list) tree.Selection.Remove(n);
			list.Clear();
			View.Clear();
		}
		public IEnumerator<TreeListNode> GetEnumerator() => list.ToList().GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}
}

namespace DevExpress.XtraTreeList.Nodes.Operations
{
	public abstract class TreeListOperation
	{
		public abstract void Execute(TreeListNode node);
	}

	public class TreeListNodesIterator
	{
		readonly TreeList tree;
		internal TreeListNodesIterator(TreeList tree) { this.tree = tree; }
		public void DoOperation(TreeListOperation operation) { foreach (var n in TreeList.All(tree.Nodes)) operation.Execute(n); }
	}
}

namespace DevExpress.XtraTreeList.ViewInfo
{
	public class CellInfo
	{
		internal CellInfo(Rectangle bounds) { Bounds = bounds; }
		public Rectangle Bounds { get; }
	}

	public class RowInfo
	{
		internal RowInfo(Rectangle bounds) { Bounds = bounds; }
		public Rectangle Bounds { get; }
		/// <summary>
		/// Every cell of a row gets the whole row's bounds in this stub, not the column's part of
		/// the row as in DevExpress.
		/// </summary>
		public CellInfo this[TreeListColumn column] => new CellInfo(Bounds);
	}

	public class RowsInfo
	{
		public RowInfo this[TreeListNode node] => node?.Node.TreeView == null ? null : new RowInfo(node.Node.Bounds);
	}

	public class ViewRects
	{
		readonly TreeList tree;
		internal ViewRects(TreeList tree) { this.tree = tree; }
		public Rectangle Rows => tree.ClientRectangle;
	}

	public class TreeListViewInfo
	{
		readonly TreeList tree;
		internal TreeListViewInfo(TreeList tree) { this.tree = tree; ViewRects = new ViewRects(tree); }
		public RowsInfo RowsInfo { get; } = new RowsInfo();
		public ViewRects ViewRects { get; }
		public int RowHeight => tree.ItemHeight;
	}
}

// Namespaces the kept files import; nothing else of them is used.
namespace DevExpress.XtraTreeList.Rows { public class TreeListRow { } }
namespace DevExpress.XtraTreeList.Drawing { public class TreeListPainter { } }
namespace DevExpress.XtraTreeList.Menu { public class TreeListMenu { } }
namespace DevExpress.XtraTreeList.StyleFormatConditions { public class StyleFormatCondition { } }

namespace DevExpress.XtraTreeList
{
	public enum FilterMode { Default, Standard }
	public enum HitInfoType { None, Cell, Column, RowIndent, Button, Empty, BehindColumn }
	public enum ShowButtonModeEnum { Default, ShowOnlyInEditor }
	public enum TreeListBestFitNodes { All, Display }

	public class NodeEventArgs : EventArgs
	{
		public NodeEventArgs(TreeListNode node) { Node = node; }
		public TreeListNode Node { get; }
	}
	public delegate void NodeEventHandler(object sender, NodeEventArgs e);

	public class BeforeExpandEventArgs : NodeEventArgs
	{
		public BeforeExpandEventArgs(TreeListNode node) : base(node) { }
	}
	public delegate void BeforeExpandEventHandler(object sender, BeforeExpandEventArgs e);

	public class FocusedNodeChangedEventArgs : NodeEventArgs
	{
		public FocusedNodeChangedEventArgs(TreeListNode node) : base(node) { }
	}
	public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);

	public class CellValueChangedEventArgs : NodeEventArgs
	{
		public CellValueChangedEventArgs(TreeListColumn column, TreeListNode node, object value) : base(node) { Column = column; Value = value; }
		public TreeListColumn Column { get; }
		public object Value { get; }
	}
	public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

	public class GetNodeDisplayValueEventArgs : NodeEventArgs
	{
		public GetNodeDisplayValueEventArgs(TreeListColumn column, TreeListNode node, object value) : base(node) { Column = column; Value = value; }
		public TreeListColumn Column { get; }
		public object Value { get; set; }
	}
	public delegate void GetNodeDisplayValueEventHandler(object sender, GetNodeDisplayValueEventArgs e);

	public class GetSelectImageEventArgs : NodeEventArgs
	{
		public GetSelectImageEventArgs(TreeListNode node, bool focused) : base(node) { FocusedNode = focused; }
		public bool FocusedNode { get; }
		public int NodeImageIndex { get; set; } = -1;
	}
	public delegate void GetSelectImageEventHandler(object sender, GetSelectImageEventArgs e);

	public class CompareNodeValuesEventArgs : EventArgs
	{
		public CompareNodeValuesEventArgs(TreeListNode node1, TreeListNode node2, object value1, object value2, TreeListColumn column, ColumnSortOrder sortOrder) { Node1 = node1; Node2 = node2; NodeValue1 = value1; NodeValue2 = value2; Column = column; SortOrder = sortOrder; }
		public TreeListNode Node1 { get; }
		public TreeListNode Node2 { get; }
		public object NodeValue1 { get; }
		public object NodeValue2 { get; }
		public TreeListColumn Column { get; }
		public ColumnSortOrder SortOrder { get; }
		public int Result { get; set; }
	}
	public delegate void CompareNodeValuesEventHandler(object sender, CompareNodeValuesEventArgs e);

	public class GetCustomNodeCellEditEventArgs : NodeEventArgs
	{
		public GetCustomNodeCellEditEventArgs(TreeListColumn column, TreeListNode node) : base(node) { Column = column; }
		public TreeListColumn Column { get; }
		public RepositoryItem RepositoryItem { get; set; }
	}
	public delegate void GetCustomNodeCellEditEventHandler(object sender, GetCustomNodeCellEditEventArgs e);

	public class TreeListHitInfo
	{
		public TreeListNode Node { get; internal set; }
		public TreeListColumn Column { get; internal set; }
		public HitInfoType HitInfoType { get; internal set; }
	}

	public class TreeListMultiSelection : Collection<TreeListNode>
	{
		internal event EventHandler Changed;
		public void Add(IEnumerable<TreeListNode> nodes) { foreach (var n in nodes) Add(n); }
		public void Set(TreeListNode node) { Items.Clear(); if (node != null) Add(node); else Changed?.Invoke(this, EventArgs.Empty); }
		protected override void InsertItem(int index, TreeListNode item) { if (Contains(item)) return; base.InsertItem(index, item); Changed?.Invoke(this, EventArgs.Empty); }
		protected override void RemoveItem(int index) { base.RemoveItem(index); Changed?.Invoke(this, EventArgs.Empty); }
		protected override void ClearItems() { base.ClearItems(); Changed?.Invoke(this, EventArgs.Empty); }
	}

	public class TreeListAppearanceCollection
	{
		public AppearanceObject Row { get; } = new AppearanceObject();
		public AppearanceObject BandPanel { get; } = new AppearanceObject();
		public AppearanceObject Caption { get; } = new AppearanceObject();
		public AppearanceObject CustomizationFormHint { get; } = new AppearanceObject();
		public AppearanceObject Empty { get; } = new AppearanceObject();
		public AppearanceObject FilterPanel { get; } = new AppearanceObject();
		public AppearanceObject FooterPanel { get; } = new AppearanceObject();
		public AppearanceObject GroupFooter { get; } = new AppearanceObject();
		public AppearanceObject HeaderPanel { get; } = new AppearanceObject();
		public AppearanceObject HeaderPanelBackground { get; } = new AppearanceObject();
		public AppearanceObject Preview { get; } = new AppearanceObject();
	}

	public class TreeListOptionsView
	{
		readonly TreeList tree;
		internal TreeListOptionsView(TreeList tree) { this.tree = tree; }
		public bool ShowRoot { get => tree.ShowRootLines; set => tree.ShowRootLines = value; }
		/// <summary>
		/// Only ShowRoot and AutoWidth act in this stub. The other view options are stored and have
		/// no effect, whereas DevExpress draws by them.
		/// </summary>
		public bool ShowIndicator { get; set; } = true;
		public bool ShowVertLines { get; set; } = true;
		public bool ShowHorzLines { get; set; } = true;
		public bool AutoWidth { get; set; } = true;
		public bool ShowIndentAsRowStyle { get; set; }
		public TreeListBestFitNodes BestFitNodes { get; set; }
	}

	public class TreeListOptionsBehavior
	{
		/// <summary>
		/// Only Editable is read in this stub. The other behaviour options are stored and have no
		/// effect, unlike DevExpress.
		/// </summary>
		public bool Editable { get; set; } = true;
		public bool ImmediateEditor { get; set; } = true;
		public bool ResizeNodes { get; set; } = true;
		public bool AutoScrollOnSorting { get; set; } = true;
	}

	public class TreeListOptionsSelection
	{
		public bool MultiSelect { get; set; }
		public bool EnableAppearanceFocusedCell { get; set; } = true;
		public bool KeepSelectedOnClick { get; set; }
	}

	public class TreeListOptionsMenu
	{
		public bool EnableColumnMenu { get; set; } = true;
		public bool EnableFooterMenu { get; set; } = true;
		public bool ShowAutoFilterRowItem { get; set; } = true;
	}

	public class TreeListOptionsCustomization { public bool AllowFilter { get; set; } = true; }
	public class TreeListOptionsFilter { public FilterMode FilterMode { get; set; } }
	public class TreeListOptionsNavigation { public bool AutoFocusNewNode { get; set; } public bool EnterMovesNextColumn { get; set; } }
	public class TreeListOptionsFind { public bool AllowIncrementalSearch { get; set; } public bool ExpandNodesOnIncrementalSearch { get; set; } }
	public class TreeListOptionsDragAndDrop { public bool ExpandNodeOnDrag { get; set; } }
	public class TreeListOptionsLayout { public string LayoutVersion { get; set; } = ""; }

	// The column captions, in a strip the tree keeps just above itself in its parent.
	sealed class ColumnHeaders : Control
	{
		readonly TreeList tree;
		internal ColumnHeaders(TreeList tree) { this.tree = tree; Height = tree.Font.Height + 6; DoubleBuffered = true; }
		protected override void OnPaint(PaintEventArgs e)
		{
			foreach (var c in tree.ColumnBounds())
			{
				var r = new Rectangle(c.Left, 0, c.Right - c.Left, Height);
				ControlPaint.DrawBorder3D(e.Graphics, r, Border3DStyle.RaisedInner);
				TextRenderer.DrawText(e.Graphics, c.Column.ToString(), tree.Font, r, ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
			}
		}
		protected override void OnMouseClick(MouseEventArgs e) { base.OnMouseClick(e); tree.HeaderClick(e); }
	}

	// A TreeView that holds the DevExpress tree: each node's row shows its visible column values as cells at the columns' widths;
	// a click on the focused cell (or F2) shows an editor over it, Enter or leaving posts, Escape cancels.
	public class TreeList : TreeView, ISupportInitialize, XtraPrinting.IPrintable
	{
		readonly ColumnHeaders header;
		readonly System.Windows.Forms.Timer clickEdit = new System.Windows.Forms.Timer { Interval = SystemInformation.DoubleClickTime };
		XtraEditors.BaseEdit editor;
		TreeListNode editNode;
		TreeListColumn editColumn;
		bool editModified;
		int loading;
		string filterString = "";
		CriteriaOperator filter;
		internal bool syncing;
		object selectImageList;
		public TreeList()
		{
			Columns = new TreeListColumnCollection(this);
			Nodes = new TreeListNodes(this, null);
			NodesIterator = new TreeListNodesIterator(this);
			ViewInfo = new TreeListViewInfo(this);
			OptionsView = new TreeListOptionsView(this);
			HideSelection = false;
			FullRowSelect = true;
			DrawMode = TreeViewDrawMode.OwnerDrawText;
			header = new ColumnHeaders(this);
			clickEdit.Tick += (s, e) => { clickEdit.Stop(); ShowEditor(); };
			Appearance.Row.Bind(this);
			Selection.Changed += (s, e) => ShowSelection();
		}
		protected TreeList(object ignore) : this() { }
		internal TreeNodeCollection ViewNodes => base.Nodes;
		public new TreeListNodes Nodes { get; }
		public TreeListColumnCollection Columns { get; }
		public TreeListNodesIterator NodesIterator { get; }
		public TreeListViewInfo ViewInfo { get; }
		public TreeListMultiSelection Selection { get; } = new TreeListMultiSelection();
		public TreeListAppearanceCollection Appearance { get; } = new TreeListAppearanceCollection();
		public TreeListOptionsView OptionsView { get; }
		public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
		public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();
		public TreeListOptionsMenu OptionsMenu { get; } = new TreeListOptionsMenu();
		public TreeListOptionsCustomization OptionsCustomization { get; } = new TreeListOptionsCustomization();
		public TreeListOptionsFilter OptionsFilter { get; } = new TreeListOptionsFilter();
		public TreeListOptionsNavigation OptionsNavigation { get; } = new TreeListOptionsNavigation();
		public TreeListOptionsFind OptionsFind { get; } = new TreeListOptionsFind();
		public TreeListOptionsDragAndDrop OptionsDragAndDrop { get; } = new TreeListOptionsDragAndDrop();
		public TreeListOptionsLayout OptionsLayout { get; } = new TreeListOptionsLayout();
		public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
		public object SelectImageList { get => selectImageList; set { selectImageList = value; ImageList = ImageCollection.ListOf(value); } }
		public object MenuManager { get; set; }
		public ShowButtonModeEnum ShowButtonMode { get; set; }
		public TreeListColumn FocusedColumn { get; set; }
		public int SortedColumnCount => Columns.Count(c => c.SortOrder != SortOrder.None);

		public TreeListNode FocusedNode
		{
			get => SelectedNode?.Tag as TreeListNode;
			set { if (value == null) SelectedNode = null; else if (value.Node.TreeView == this) { ShowPath(value); SelectedNode = value.Node; } }
		}

		public event FocusedNodeChangedEventHandler FocusedNodeChanged;
		public event EventHandler SelectionChanged;
		public new event BeforeExpandEventHandler BeforeExpand;
		public new event NodeEventHandler AfterCollapse;
		public event CellValueChangedEventHandler CellValueChanged;
		public event GetNodeDisplayValueEventHandler GetNodeDisplayValue;
		public event GetSelectImageEventHandler GetSelectImage;
		public event CompareNodeValuesEventHandler CompareNodeValues;
		public event GetCustomNodeCellEditEventHandler CustomNodeCellEdit;
		public event CancelEventHandler ShowingEditor;
		public event LayoutAllowEventHandler BeforeLoadLayout;
		public event EventHandler ColumnFilterChanged;
		public event EventHandler<SubstituteFilterEventArgs> SubstituteFilter;

		/// <summary>
		/// Empty in this stub. DevExpress defers initializing the control until EndInit.
		/// </summary>
		public void BeginInit() { }
		public void EndInit() { }
		public void ForceInitialize() { }
		public void BeginUnboundLoad() { if (loading++ == 0) BeginUpdate(); }
		public void EndUnboundLoad() { if (loading > 0 && --loading == 0) { EndUpdate(); Added(); } }
		internal void Added() { if (loading == 0 && TreeViewNodeSorter != null) Sort(); }
		public void LayoutChanged() => RefreshTexts();
		public override void Refresh() { RefreshTexts(); base.Refresh(); }
		public void CloseEditor() { PostEditor(); HideEditor(); }

		// The focused cell's editor: ShowingEditor may cancel it; the repository item is the column's or CustomNodeCellEdit's.
		void ShowEditor()
		{
			TreeListNode node = FocusedNode;
			TreeListColumn col = FocusedColumn;
			if (editor != null || node == null || col == null || !col.Visible || !OptionsBehavior.Editable || !col.OptionsColumn.AllowEdit || col.OptionsColumn.ReadOnly) return;
			var a = new CancelEventArgs();
			ShowingEditor?.Invoke(this, a);
			var e = new GetCustomNodeCellEditEventArgs(col, node) { RepositoryItem = col.ColumnEdit };
			if (!a.Cancel) CustomNodeCellEdit?.Invoke(this, e);
			if (a.Cancel || e.RepositoryItem?.ReadOnly == true) return;
			// Repository items of any other type get a plain TextEdit here, whereas DevExpress
			// uses the editor that the item describes.
			XtraEditors.BaseEdit ed = new XtraEditors.TextEdit();
			if (e.RepositoryItem is RepositoryItemImageComboBox ic) { var b = new XtraEditors.ImageComboBoxEdit(); b.Properties.Items.AddRange(ic.Items); ed = b; }
			else if (e.RepositoryItem is RepositoryItemComboBox cb) { var b = new XtraEditors.ComboBoxEdit(); b.Properties.Items.AddRange(cb.Items); b.Properties.TextEditStyle = cb.TextEditStyle; ed = b; }
			else if (e.RepositoryItem is RepositoryItemCheckedComboBoxEdit cc) { var b = new XtraEditors.CheckedComboBoxEdit(); b.Properties.FlagsType = cc.FlagsType; b.Properties.Items.AddRange(cc.Items); ed = b; }
			else if (e.RepositoryItem is RepositoryItemTimeEdit) ed = new XtraEditors.TimeEdit();
			else if (e.RepositoryItem is RepositoryItemDateEdit) ed = new XtraEditors.DateEdit();
			else if (e.RepositoryItem is RepositoryItemCheckEdit) ed = new XtraEditors.CheckEdit();
			MakeNodeVisible(node);
			var c = (Control)ed;
			c.Bounds = Cell(node.Node.Bounds, ColumnBounds().First(x => x.Column == col));
			ed.EditValue = node.GetValue(col);
			editModified = false;
			ed.EditValueChanged += (s, k) => editModified = true;
			c.PreviewKeyDown += (s, k) => k.IsInputKey |= k.KeyCode == Keys.Enter || k.KeyCode == Keys.Escape;
			c.KeyDown += (s, k) => { if (k.KeyCode == Keys.Enter) CloseEditor(); else if (k.KeyCode == Keys.Escape) HideEditor(); };
			c.Leave += (s, k) => CloseEditor();
			editor = ed; editNode = node; editColumn = col;
			Controls.Add(c);
			c.Focus();
		}

		// The editor's value goes into the node, and CellValueChanged is raised, when it was changed and differs.
		void PostEditor()
		{
			if (editor == null || !editModified) return;
			object v = editor.EditValue;
			if (Convert.ToString(v) == Convert.ToString(editNode.GetValue(editColumn))) return;
			editNode.SetValue(editColumn, v);
			CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(editColumn, editNode, v));
		}

		void HideEditor()
		{
			var c = editor as Control;
			editor = null;
			if (c == null) return;
			if (c.ContainsFocus) Focus();
			if (IsHandleCreated) BeginInvoke(new Action(c.Dispose)); else c.Dispose();
		}
		public void BestFitColumns() { foreach (var c in Columns.Where(c => c.Visible)) BestFit(c); }
		// The column chooser: a small window listing the columns, a check shows or hides each.
		public void ColumnsCustomization()
		{
			var list = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
			foreach (var c in Columns.Where(c => c.OptionsColumn.ShowInCustomizationForm)) list.Items.Add(c, c.Visible);
			list.ItemCheck += (s, e) => ((TreeListColumn)list.Items[e.Index]).Visible = e.NewValue == CheckState.Checked;
			var form = new Form { Text = "Customization", FormBorderStyle = FormBorderStyle.SizableToolWindow, ShowInTaskbar = false, StartPosition = FormStartPosition.CenterParent, Size = new Size(200, 300) };
			form.Controls.Add(list);
			form.Show(FindForm());
		}
		internal void BestFit(TreeListColumn column)
		{
			column.Width = Math.Max(column.MinWidth, All(Nodes).Select(n => DisplayText(n, column)).Append(column.ToString()).Max(t => TextRenderer.MeasureText(t, Font).Width) + 8);
			RefreshTexts();
		}
		public void BestFitColumns(bool autoWidth) => BestFitColumns();
		public void ClearSorting() { foreach (var c in Columns) c.SortOrder = SortOrder.None; }
		/// <summary>
		/// Empty in this stub. No layout file is written or read, unlike DevExpress.
		/// </summary>
		public void SaveLayoutToXml(string path) { }
		public void RestoreLayoutFromXml(string path) { }

		public TreeListNode AppendNode(object nodeData, TreeListNode parentNode) => AppendNode(nodeData, parentNode, null);
		public TreeListNode AppendNode(object nodeData, TreeListNode parentNode, object tag)
		{
			var node = new TreeListNode(this, parentNode) { Tag = tag };
			if (nodeData is object[] values)
				for (int i = 0; i < values.Length && i < Columns.Count; i++) node.Values[Columns[i]] = values[i];
			(parentNode?.Nodes ?? Nodes).Add(node);
			if (OptionsNavigation.AutoFocusNewNode) FocusedNode = node;
			return node;
		}
		public void DeleteNode(TreeListNode node) => node?.Remove();
		public void ClearNodes() { Nodes.Clear(); Selection.Clear(); }
		public void MakeNodeVisible(TreeListNode node) { if (node?.Node.TreeView != null) node.Node.EnsureVisible(); }
		public int GetNodeIndex(TreeListNode node) => node == null ? -1 : node.Index;
		public int GetVisibleIndexByNode(TreeListNode node)
		{
			int i = 0;
			for (var n = base.Nodes.Count > 0 ? base.Nodes[0] : null; n != null; n = n.NextVisibleNode, i++) if (n == node?.Node) return i;
			return -1;
		}
		public int TopVisibleNodeIndex
		{
			get => TopNode?.Tag is TreeListNode n ? GetVisibleIndexByNode(n) : 0;
			set { int i = 0; for (var n = base.Nodes.Count > 0 ? base.Nodes[0] : null; n != null; n = n.NextVisibleNode, i++) if (i == value) { TopNode = n; return; } }
		}
		public void Select(TreeListNode node) { Selection.Add(node); }
		public TreeListHitInfo CalcHitInfo(Point pt)
		{
			// the header strip, outside the tree: its columns lie as the cells' columns from its left edge
			Point hp = header.Parent != null && header.IsHandleCreated ? header.PointToClient(PointToScreen(pt)) : new Point(-1, -1);
			if (header.ClientRectangle.Contains(hp))
			{
				TreeListColumn column = ColumnBounds().FirstOrDefault(c => hp.X >= c.Left && hp.X < c.Right).Column;
				return new TreeListHitInfo { Column = column, HitInfoType = column != null ? HitInfoType.Column : HitInfoType.BehindColumn };
			}
			var h = HitTest(pt);
			var info = new TreeListHitInfo { Node = h.Node?.Tag as TreeListNode };
			if (info.Node != null)
			{
				info.Column = ColumnBounds().FirstOrDefault(c => pt.X >= c.Left && pt.X < c.Right).Column;
				info.HitInfoType = h.Location == TreeViewHitTestLocations.Indent ? HitInfoType.RowIndent : h.Location == TreeViewHitTestLocations.PlusMinus ? HitInfoType.Button : HitInfoType.Cell;
			}
			else info.HitInfoType = HitInfoType.Empty;
			return info;
		}

		internal static IEnumerable<TreeListNode> All(TreeListNodes nodes) { foreach (var n in nodes) { yield return n; foreach (var c in All(n.Nodes)) yield return c; } }

		internal TreeListColumn ColumnOf(object id)
		{
			if (id is TreeListColumn c) return c;
			if (id is string s) return Columns.ByFieldName(s);
			if (id is int i && i >= 0 && i < Columns.Count) return Columns[i];
			return null;
		}

		internal string DisplayText(TreeListNode node, TreeListColumn column)
		{
			if (column == null) return "";
			node.Values.TryGetValue(column, out var v);
			if (GetNodeDisplayValue != null) { var e = new GetNodeDisplayValueEventArgs(column, node, v); GetNodeDisplayValue(this, e); v = e.Value; }
			if (v == null) return "";
			if (!string.IsNullOrEmpty(column.Format.FormatString) && v is IFormattable f) return f.ToString(column.Format.FormatString, null);
			return v.ToString();
		}

		static bool Shown(TreeListNode n) => n.ParentNode == null || n.ParentNode.Node.IsExpanded;

		// The cells of a node are made when it can be seen, as display values are asked for visible rows only.
		internal void UpdateText(TreeListNode node)
		{
			if (!Shown(node)) return;
			node.Cells = ColumnBounds().Select(c => DisplayText(node, c.Column)).ToArray();
			node.Node.Text = node.Cells.FirstOrDefault() ?? "";
			if (node.Node.TreeView == this) Invalidate(new Rectangle(0, node.Node.Bounds.Y, Width, node.Node.Bounds.Height));
			if (GetSelectImage != null)
			{
				var e = new GetSelectImageEventArgs(node, node == FocusedNode);
				GetSelectImage(this, e);
				node.Node.ImageIndex = node.Node.SelectedImageIndex = e.NodeImageIndex;
			}
		}

		// The left and right edge of each visible column; with AutoWidth the columns share the rows' width.
		internal List<(TreeListColumn Column, int Left, int Right)> ColumnBounds()
		{
			var cols = Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToList();
			double sum = cols.Sum(c => Math.Max(c.Width, c.MinWidth)), k = OptionsView.AutoWidth && sum > 0 ? (ClientSize.Width - SystemInformation.VerticalScrollBarWidth) / sum : 1;
			var r = new List<(TreeListColumn, int, int)>();
			int x = 0;
			foreach (var c in cols) { int w = (int)(Math.Max(c.Width, c.MinWidth) * k); r.Add((c, x, x + w)); x += w; }
			return r;
		}

		static Rectangle Cell(Rectangle row, (TreeListColumn Column, int Left, int Right) c) => Rectangle.FromLTRB(c.Left == 0 ? row.X : c.Left, row.Y, c.Right, row.Bottom);

		protected override void OnDrawNode(DrawTreeNodeEventArgs e)
		{
			base.OnDrawNode(e);
			var node = e.Node.Tag as TreeListNode;
			if (node == null) { e.DrawDefault = true; return; }
			bool sel = (e.State & TreeNodeStates.Selected) != 0;
			Color back = sel ? SystemColors.Highlight : e.Node.BackColor.IsEmpty ? BackColor : e.Node.BackColor, fore = sel ? SystemColors.HighlightText : e.Node.ForeColor.IsEmpty ? ForeColor : e.Node.ForeColor;
			var cols = ColumnBounds();
			for (int i = 0; i < cols.Count && i < node.Cells.Length; i++)
			{
				Rectangle r = Cell(e.Node.Bounds, cols[i]);
				using (var b = new SolidBrush(back)) e.Graphics.FillRectangle(b, r);
				// Only a far horizontal alignment of the cell appearance is drawn here. DevExpress
				// also applies its colours and font.
				TextRenderer.DrawText(e.Graphics, node.Cells[i], Font, r, fore, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix
					| (cols[i].Column.AppearanceCell.TextOptions.HAlignment == HorzAlignment.Far ? TextFormatFlags.Right : 0));
			}
		}

		// The header strip sits above the tree: docked next to it in the same place, or put above it and the tree moved down
		// (none for a tree docked at a side).
		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			header.Parent = Dock == DockStyle.Left || Dock == DockStyle.Right ? null : Parent;
			if (header.Parent == null) return;
			if (Dock == DockStyle.None) { header.SetBounds(Left, Top, Width, header.Height); header.Anchor = Anchor & ~AnchorStyles.Bottom; SetBounds(Left, Top + header.Height, Width, Height - header.Height); }
			else { header.Dock = Dock == DockStyle.Bottom ? DockStyle.Bottom : DockStyle.Top; int i = Parent.Controls.GetChildIndex(this); Parent.Controls.SetChildIndex(header, Dock == DockStyle.Bottom ? i : i + 1); }
		}

		protected override void Dispose(bool disposing) { if (disposing) clickEdit.Dispose(); base.Dispose(disposing); }
		protected override void SetVisibleCore(bool value) { base.SetVisibleCore(value); if (header != null) header.Visible = value; }
		protected override void OnSizeChanged(EventArgs e) { base.OnSizeChanged(e); Invalidate(); header.Invalidate(); }
		protected override void OnBeforeSelect(TreeViewCancelEventArgs e) { CloseEditor(); base.OnBeforeSelect(e); }
		protected override void OnKeyDown(KeyEventArgs e) { base.OnKeyDown(e); if (e.KeyCode == Keys.F2 && !e.Handled) { ShowEditor(); e.Handled = true; } }

		// A click sets the focused column; a second click on the focused cell, not part of a double click, shows its editor.
		protected override void OnMouseDown(MouseEventArgs e)
		{
			CloseEditor();
			clickEdit.Stop();
			TreeListHitInfo hit = CalcHitInfo(e.Location);
			bool again = e.Button == MouseButtons.Left && e.Clicks == 1 && hit.HitInfoType == HitInfoType.Cell && hit.Node == FocusedNode && hit.Column == FocusedColumn;
			if (hit.HitInfoType == HitInfoType.Cell && hit.Column != null && hit.Column.OptionsColumn.AllowFocus) FocusedColumn = hit.Column;
			base.OnMouseDown(e);
			if (again) clickEdit.Start();
		}

		internal void RefreshTexts()
		{
			if (Nodes == null) return;
			header?.Invalidate();
			BeginUpdate();
			foreach (var n in All(Nodes)) UpdateText(n);
			EndUpdate();
		}

		public string ActiveFilterString
		{
			get => filterString;
			set
			{
				filterString = value ?? "";
				filter = string.IsNullOrEmpty(filterString) ? null : CriteriaOperator.Parse(filterString);
				if (filter != null && SubstituteFilter != null) { var e = new SubstituteFilterEventArgs(filter); SubstituteFilter(this, e); filter = e.Filter; }
				ApplyFilter();
				ColumnFilterChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		internal bool Fits(TreeListNode node)
		{
			if (filter == null) return true;
			try { return CriteriaOperator.IsTrue(filter.Eval(new EvalContext { Property = name => node.GetValue(name), CaseSensitive = false })); }
			catch (Exception) { return true; }
		}

		void ApplyFilter()
		{
			BeginUpdate();
			foreach (var n in All(Nodes))
			{
				n.Fits = Fits(n);
				if (!n.Fits) n.Node.Remove();
				else (n.ParentNode?.Nodes ?? Nodes).Show(n);
			}
			EndUpdate();
		}

		void ShowPath(TreeListNode node)
		{
			for (var p = node.ParentNode; p != null; p = p.ParentNode) if (!p.Node.IsExpanded) p.Node.Expand();
		}

		// A left click on a column's header sorts by that column (clicked again: the other way); any click there is a click on the tree, as in DevExpress.
		internal void HeaderClick(MouseEventArgs e)
		{
			Point pt = PointToClient(header.PointToScreen(e.Location));
			TreeListColumn column = CalcHitInfo(pt).Column;
			if (e.Button == MouseButtons.Left && column != null && column.OptionsColumn.AllowSort)
			{
				SortOrder order = column.SortOrder == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
				foreach (var c in Columns.Where(c => c != column && c.SortOrder != SortOrder.None)) c.SortOrder = SortOrder.None;
				column.SortOrder = order;
			}
			OnMouseClick(new MouseEventArgs(e.Button, e.Clicks, pt.X, pt.Y, e.Delta));
		}

		internal void ApplySort()
		{
			// Only the first column with a sort order orders the nodes in this stub. DevExpress
			// sorts by every sorted column in turn.
			var col = Columns.FirstOrDefault(c => c.SortOrder != SortOrder.None);
			TreeViewNodeSorter = col == null ? null : new NodeComparer(this, col);
		}

		sealed class NodeComparer : IComparer
		{
			readonly TreeList tree; readonly TreeListColumn column;
			public NodeComparer(TreeList tree, TreeListColumn column) { this.tree = tree; this.column = column; }
			public int Compare(object x, object y)
			{
				var a = (x as TreeNode)?.Tag as TreeListNode; var b = (y as TreeNode)?.Tag as TreeListNode;
				if (a == null || b == null) return 0;
				object va = a.GetValue(column), vb = b.GetValue(column);
				var order = column.SortOrder == SortOrder.Descending ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending;
				int r;
				if (tree.CompareNodeValues != null) { var e = new CompareNodeValuesEventArgs(a, b, va, vb, column, order); tree.CompareNodeValues(tree, e); r = e.Result; }
				else try { r = Comparer.Default.Compare(va, vb); } catch (ArgumentException) { r = string.Compare(va?.ToString(), vb?.ToString(), StringComparison.CurrentCulture); }
				return order == ColumnSortOrder.Descending ? -r : r;
			}
		}

		protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
		{
			base.OnBeforeExpand(e);
			if (!(e.Node.Tag is TreeListNode node)) return;
			BeforeExpand?.Invoke(this, new BeforeExpandEventArgs(node));
			node.RemovePlaceholder();
			foreach (var c in node.Nodes) UpdateText(c);
		}

		protected override void OnAfterExpand(TreeViewEventArgs e) { base.OnAfterExpand(e); if (e.Node.Tag is TreeListNode n) foreach (var c in n.Nodes) UpdateText(c); }
		protected override void OnAfterCollapse(TreeViewEventArgs e) { base.OnAfterCollapse(e); if (e.Node.Tag is TreeListNode n) AfterCollapse?.Invoke(this, new NodeEventArgs(n)); }

		TreeListNode lastFocused;
		// A click sets the selection; with Ctrl held and multi-select on, it adds or removes the node.
		protected override void OnAfterSelect(TreeViewEventArgs e)
		{
			base.OnAfterSelect(e);
			var node = e.Node?.Tag as TreeListNode;
			if (!syncing)
			{
				if (node != null && OptionsSelection.MultiSelect && (ModifierKeys & Keys.Control) != 0) { if (Selection.Contains(node)) Selection.Remove(node); else Selection.Add(node); }
				else Selection.Set(node);
			}
			var old = lastFocused;
			lastFocused = node;
			if (old != node) FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(node));
		}

		void ShowSelection()
		{
			foreach (var n in All(Nodes))
			{
				bool sel = Selection.Contains(n) && n.Node != SelectedNode;
				n.Node.BackColor = sel ? SystemColors.Highlight : Color.Empty;
				n.Node.ForeColor = sel ? SystemColors.HighlightText : Color.Empty;
			}
			SelectionChanged?.Invoke(this, EventArgs.Empty);
		}
	}
}
