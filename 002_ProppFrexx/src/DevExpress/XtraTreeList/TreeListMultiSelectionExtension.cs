/*
 * Copies a tree list's multi-selection into a set ordered by each node's index in its tree, using
 * TreeListNodeIndexComparer; a null selection gives an empty set.
 */
using System.Collections.Generic;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public static class TreeListMultiSelectionExtension
    {
        public static SortedSet<TreeListNode> Sort(this TreeListMultiSelection selection)
        {
            SortedSet<TreeListNode> sorted = new SortedSet<TreeListNode>(new ProppFrexx.TreeListNodeIndexComparer());
            if (selection != null)
            {
                foreach (TreeListNode node in selection)
                {
                    sorted.Add(node);
                }
            }
            return sorted;
        }
    }
}
