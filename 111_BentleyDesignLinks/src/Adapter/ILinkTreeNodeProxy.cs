using System.Collections.Generic;
using Bentley.ECObjects.Instance;

namespace Bentley.DesignLinks.Adapter
{
	#region ========== Proxy match delegate ==========
	/// <summary>
	/// Interface declaring a match test function for ILinkTreeNodeProxy implementations
	/// </summary>
	public interface ILinkTreeNodeMatch
	{
		/// <summary>
		/// Returns true for the nodes a proxy is to include.
		/// </summary>
		bool	Match(ILinkTreeNode node);
	}
	#endregion

	#region ========== Proxy linktree node wrapper ==========
	/// <summary>
	/// Interface declaring basic interface for acting as a node proxy
	/// </summary>
	public interface ILinkTreeNodeProxy
	{
		ILinkTreeNode Server
		{
			get;
		}

	};
	#endregion

	#region ========== Proxy copy ==========
	/// <summary>
	/// Interface for applying template to node and duplicating to client collection
	/// </summary>
	public interface ILinkTreeTemplate
	{
		/// <summary>
		/// The transformer is applied to node, and the copies are placed under the given parent and
		/// tree proxies.
		/// </summary>
		IEnumerator<ILinkTreeNode> Apply(ILinkTreeNode node, LinkTreeTransformer transformer, ILinkTreeBranch parentProxy, ILinkTree treeProxy);
	}
	#endregion

	public partial class LinkTreeLinkTreeBranchAdapter : LinkTreeBranchAdapter
	{
		#region ========== Fields ==========
		/// <summary>
		/// The tree whose root this branch adapter wraps.
		/// </summary>
		private ILinkTree m_tree;
		#endregion
	};
}
