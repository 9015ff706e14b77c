/*
 * Describes one link tree by its owner and name and reports that data back, and provides a link
 * that passes its work on to another link. LinkTree keeps a LinkTreeSpec that records the type
 * key, owning file, model, element ID and tree name, plus a root branch that stays null until
 * SetRoot is called. It also creates leaves and branches that carry this tree as their owner.
 * LinkProxyAdapter gives a server link a second leaf of its own and forwards most ILink calls to a
 * copy of that server link.
 */
using System.Collections;
using System.Runtime.InteropServices;
using Bentley.ECObjects.Instance;
using Bentley.UI.Controls.WinForms;

namespace Bentley.DesignLinks.Adapter {
	public class LinkTree : ILinkTree
	{
		private LinkTreeSpec m_treeSpec;
		private ILinkTreeBranch m_root;

		/// <summary>
		/// The spec records file, model and element; the tree name is set on the spec right after
		/// it is built, and the root waits for SetRoot.
		/// </summary>
		public LinkTree(LinkTreeKey typeKey, string treeName, string filePath, string modelName, ulong elementID)
		{
			m_treeSpec = new LinkTreeSpec(typeKey, filePath, modelName, elementID);
			m_root = null;
			m_treeSpec.SetTreeName(treeName);
		}

		public LinkTree(LinkTreeKey typeKey, string treeName, string filePath)
		{
			// For a tree tied only to a file, the spec gets a null model name and ulong.MaxValue
			// as the element ID, the same pair SetProjectTreeSpec uses.
			m_treeSpec = new LinkTreeSpec(typeKey, filePath, null, ulong.MaxValue);
			m_root = null;
			m_treeSpec.SetTreeName(treeName);
		}

		public virtual string GetName()
		{
			return m_treeSpec.TreeName;
		}

		public virtual LinkTreeKey GetTypeKey()
		{
			return m_treeSpec.GetTypeKey();
		}

		public virtual string GetOwningFile()
		{
			return m_treeSpec.GetFilePath();
		}

		public virtual string GetOwningModel()
		{
			return m_treeSpec.GetModelName();
		}

		public virtual ulong GetOwningElement()
		{
			return m_treeSpec.GetElementID();
		}

		public virtual void SetProjectTreeSpec(string name, string fileName)
		{
			// Builds a new spec in place of the old one and keeps only the type key, so any model
			// and element ID from the first constructor are dropped. A spec handed out earlier by
			// GetTreeSpec still refers to the old object.
			LinkTreeSpec treeSpec = new LinkTreeSpec(m_treeSpec.GetTypeKey(), fileName, null, ulong.MaxValue);
			m_treeSpec = treeSpec;
			treeSpec.SetTreeName(name);
		}

		public virtual void TransformToNewBasePath(string destPath)
		{
			throw new LinkTreeAdapterChangedPathException();
		}

		public virtual ILinkTreeSpec GetTreeSpec()
		{
			return m_treeSpec;
		}

		public virtual ILinkTreeBranch GetRoot()
		{
			// Stays null until SetRoot has been called.
			return m_root;
		}

		public virtual ILinkTreeNode FindNode(string path, [MarshalAs(UnmanagedType.U1)] bool searchProxyTrees)
		{
			throw new LinkTreeAdapterChangedPathException();
		}

		public virtual void DumpDiagnostics(ILinkTreeNodeArray selectedNodes, [MarshalAs(UnmanagedType.U1)] bool verbose)
		{
		}

		public virtual ILinkTreeLeaf GetBookmarkProviderNode()
		{
			return null;
		}

		public virtual unsafe int FindLinkTreeLeaf(ref ILinkTreeBranch branch, ref ILinkTreeLeaf leaf, int* index, LinkTreeLeafTestDelegate testDelegate)
		{
			return 0;
		}

		public virtual void SetRoot(ILinkTreeBranch rootNode)
		{
			m_root = rootNode;
		}

		public virtual ILinkTreeLeaf CreateLeaf(ILink link, ILinkHandler handler, ILinkTreeBranch parent)
		{
			// The new leaf is given this tree as its owner; the parent and handler are passed
			// through to the leaf's constructor.
			return new LinkTreeLeaf(link, parent, handler, this);
		}

		public virtual ILinkTreeBranch CreateBranch(ILinkSet linkSet, ILinkSetHandler handler, ILinkTreeBranch parent)
		{
			return new LinkTreeBranch(linkSet, parent, handler, this);
		}

		public virtual void SetDeferUniqueNameChecking([MarshalAs(UnmanagedType.U1)] bool defer)
		{
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool GetDeferUniqueNameChecking()
		{
			return false;
		}
	}

	// ====================================================================================

	/// <summary>
	/// A link that forwards its behaviour to a server link, held by its own tree leaf.
	/// </summary>
	public class LinkProxyAdapter : ILink
	{
		private ILink m_serverLink;
		private ILinkTreeLeaf m_treeNode;

		/// <summary>
		/// The order matters: first a leaf is made from the server link's leaf and that tree's
		/// spec, then the leaf is pointed at this proxy, then the server link is copied. serverLink
		/// must already sit in a tree, or the GetTree call fails on a null leaf.
		/// </summary>
		public LinkProxyAdapter(ILink serverLink)
		{
			ILinkTreeLeaf serverLeaf = serverLink.GetTreeNode();
			Bentley.DesignLinks.LinkTreeLeaf proxyLeaf = new Bentley.DesignLinks.LinkTreeLeaf(serverLeaf, serverLeaf.GetTree().GetTreeSpec());
			m_treeNode = proxyLeaf;
			proxyLeaf.SetLink(this);
			// The proxy keeps what Copy returns for the server leaf and spec, not serverLink
			// itself, and every forwarded call below goes to that result.
			m_serverLink = serverLink.Copy(serverLeaf, serverLeaf.GetTree().GetTreeSpec());
		}

		/// <summary>
		/// Used by Copy: the proxy takes dest as its node as it is, with no new leaf and no SetLink
		/// call, and copies the source's server link into dest and spec.
		/// </summary>
		private LinkProxyAdapter(ILinkTreeLeaf dest, LinkProxyAdapter link, ILinkTreeSpec spec)
		{
			m_treeNode = dest;
			m_serverLink = link.m_serverLink.Copy(dest, spec);
		}

		public virtual ILink Copy(ILinkTreeLeaf destLeaf, ILinkTreeSpec dest)
		{
			return new LinkProxyAdapter(destLeaf, this, dest);
		}

		public virtual ILinkTreeLeaf GetTreeNode()
		{
			return m_treeNode;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool IsTargetValid()
		{
			// From here down to GetLinkTypeFilter, each member passes its arguments to the held
			// server link and returns that link's answer unchanged.
			return m_serverLink.IsTargetValid();
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool IsTargetFullyQualified(ref string pReasonMessage)
		{
			return m_serverLink.IsTargetFullyQualified(ref pReasonMessage);
		}

		public virtual int Follow(ILinkFollowLog logger)
		{
			return m_serverLink.Follow(logger);
		}

		public virtual int GetImageIndex(NamedImageList imageList, IImageHandler imageHandler)
		{
			return m_serverLink.GetImageIndex(imageList, imageHandler);
		}

		public virtual string GetShortDescription()
		{
			return m_serverLink.GetShortDescription();
		}

		public virtual ILinkTargetSpec GetTargetSpec()
		{
			return m_serverLink.GetTargetSpec();
		}

		public virtual object GetTargetObject(string ancestryKey)
		{
			return m_serverLink.GetTargetObject(ancestryKey);
		}

		public virtual object GetTargetObject()
		{
			return m_serverLink.GetTargetObject();
		}

		public virtual void ReleaseTargetObject(object target, string ancestryKey)
		{
			m_serverLink.ReleaseTargetObject(target, ancestryKey);
		}

		public virtual void ReleaseTargetObject(object target)
		{
			m_serverLink.ReleaseTargetObject(target);
		}

		public virtual ArrayList GetTargetAncestry()
		{
			return m_serverLink.GetTargetAncestry();
		}

		public virtual string BuildSuggestedName(ILinkTreeBranch contextParent, [MarshalAs(UnmanagedType.U1)] bool fullContext)
		{
			return m_serverLink.BuildSuggestedName(contextParent, fullContext);
		}

		public virtual LinkTypeFilter GetLinkTypeFilter()
		{
			return m_serverLink.GetLinkTypeFilter();
		}

		public virtual int FromECInstance(IECInstance instance, ILinkTreeSpec treeSpec)
		{
			// This call is not forwarded: the instance and spec are ignored and a fixed value is
			// returned, and ToECInstance below returns null.
			return 32768;
		}

		public virtual IECInstance ToECInstance()
		{
			return null;
		}
	}
}
