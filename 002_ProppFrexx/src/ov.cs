using System.Collections.Generic;
using DevExpress.XtraTreeList.Nodes;

namespace ProppFrexx
{
	// CheckedNodesOperation under the obfuscated names ExplorerTools calls it by (ov.gB, pR7).
	internal static class ov
	{
		internal class gB : CheckedNodesOperation
		{
			/// <summary>
			/// The same list object as CheckedNodes, not a copy.
			/// </summary>
			internal List<TreeListNode> pR7 { get { return CheckedNodes; } }
		}
	}
}
