/*
 * Tree-list operation that collects every visited node whose check state is not Unchecked, so
 * indeterminate nodes are included; the list keeps growing if one instance is run more than once.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes.Operations;
using DevExpress.XtraTreeList.Nodes;

namespace ProppFrexx
{
    internal class CheckedNodesOperation : TreeListOperation
    {
        public List<TreeListNode> CheckedNodes;

        public CheckedNodesOperation()
        {
            Ek.YJ.TnqDxz();
            CheckedNodes = new List<TreeListNode>();
        }

        public override void Execute(TreeListNode node)
        {
            if (node.CheckState != CheckState.Unchecked)
            {
                CheckedNodes.Add(node);
            }
        }
    }
}
