/*
 * Finds a screen point for a popup menu on a tree list, trying in turn the focused cell, the
 * focused row, the top-left of the rows area and finally the control's origin, and using a cell or
 * row only while it overlaps the rows area.
 */
using System;
using System.Drawing;
using DevExpress.Utils.Menu;
using DevExpress.Utils.Controls;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.ViewInfo;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Drawing;

namespace ProppFrexx
{
	public class TreeListHelper
	{
		public static Point CalcPopupMenuPosition(TreeList tree)
		{
			if (tree == null)
			{
				throw new ArgumentNullException(AO.ON.bbQ(65828));
			}
			TreeListViewInfo treeListViewInfo = tree.ViewInfo;
			if (treeListViewInfo != null)
			{
				TreeListNode treeListNode = tree.FocusedNode;
				if (treeListNode != null)
				{
					RowInfo rowInfo = treeListViewInfo.RowsInfo[treeListNode];
					if (rowInfo != null)
					{
						// A focused row scrolled fully out of the rows area is skipped, dropping
						// to the rows-area corner.
						if (rowInfo.Bounds.IntersectsWith(treeListViewInfo.ViewRects.Rows))
						{
							TreeListColumn treeListColumn = tree.FocusedColumn;
							if (treeListColumn != null)
							{
								CellInfo cellInfo = rowInfo[treeListColumn];
								if (cellInfo != null)
								{
									// A cell wholly outside the rows area falls back to the row's
									// bottom-left corner.
									if (cellInfo.Bounds.IntersectsWith(treeListViewInfo.ViewRects.Rows))
									{
										// The bottom-left corner places the menu just below the
										// cell; client coordinates are converted to screen.
										return tree.PointToScreen(new Point(cellInfo.Bounds.Left, cellInfo.Bounds.Bottom));
									}
								}
							}
							return tree.PointToScreen(new Point(rowInfo.Bounds.Left, rowInfo.Bounds.Bottom));
						}
					}
				}
				return tree.PointToScreen(new Point(treeListViewInfo.ViewRects.Rows.Left, treeListViewInfo.ViewRects.Rows.Top));
			}
			// Without view info only the control's own client origin is available.
			return tree.PointToScreen(Point.Empty);
		}
	}
}
