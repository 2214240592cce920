/*
 * Orders tree list nodes by their index in their own tree list and breaks ties by node Id.
 */
using System.Collections.Generic;
using DevExpress.XtraTreeList.Nodes;

namespace ProppFrexx
{
    internal class TreeListNodeIndexComparer : IComparer<TreeListNode>
    {
        /// <summary>
        /// Hold the indexes from the most recent Compare call only.
        /// </summary>
        private int _indexA;
        private int _indexB;

        public int Compare(TreeListNode a, TreeListNode b)
        {
            _indexA = a.TreeList.GetNodeIndex(a);
            _indexB = b.TreeList.GetNodeIndex(b);
            return _indexA != _indexB ? _indexA.CompareTo(_indexB) : a.Id.CompareTo(b.Id);
        }
    }
}
