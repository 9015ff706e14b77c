/*
 * A basic folder link set bound to one tree branch. It reports link validity for the branch's
 * leaves and can descend into sub-branches through their own link sets. It supplies a folder icon
 * unless another link has been set to supply it. It stores nothing to or from EC instances:
 * FromECInstance reports no error and ToECInstance returns null.
 */
using System.Runtime.InteropServices;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.UI.Controls.WinForms;
using Bentley.MicroStation;

namespace Bentley.DesignLinks
	{
	class LinkFolder : ILinkFolder
		{

		// members
		protected ILinkTreeBranch m_treeNode;
		protected ILink m_imageSupplier;
		protected void AddDataToECInstance(IECInstance dataInstance)
			{
			} // end AddDataToECInstance

		// ctors
		public LinkFolder(ILinkTreeBranch treeBranch, LinkFolder source)
			{
			// Only the branch is kept and nothing is read from source, so a copy starts without an
			// image supplier.
			m_treeNode = treeBranch;
			} // end Ctor

		public LinkFolder(ILinkTreeBranch treeBranch)
			{
			m_treeNode = treeBranch;
			} // end Ctor

		// interface methods
		public virtual ILinkSet Copy(ILinkTreeBranch branch)
			{
			return new LinkFolder(branch, this);
			} // end Copy()

		public virtual ILinkTreeBranch GetTreeNode()
			{
			return m_treeNode;
			} // end GetTreeNode()

		public virtual int GetImageIndex(NamedImageList list, IImageHandler handler)
			{
			ILink supplierTest = m_imageSupplier;
			// Once a link has been set through SetImageSupplier, its image replaces the stock
			// closed-folder image.
			if (supplierTest != null)
				return supplierTest.GetImageIndex(list, handler);
			return DesignLinks.GetStockImageIndex(list, handler, "FolderClosed");
			} // end GetImageIndex()

		public virtual void SetImageSupplier(ILink l)
			{
			m_imageSupplier = l;
			} // end SetImageSupplier

		// returns count of invalid children, plus optionally updates them
		public virtual unsafe int GetInvalidChildCount(int* pNumTested, [MarshalAs(UnmanagedType.U1)] bool doValidate, [MarshalAs(UnmanagedType.U1)] bool updateInvalidFlag, [MarshalAs(UnmanagedType.U1)] bool recurse, ILogLinkValidation log)
			{
			int numberInvalid = 0;
			int childIndex;
			int childCount;
			ILinkSet subFolder;
			ILinkTreeBranch treeBranch;
			ILink link;
			ILinkTreeLeaf treeLeaf;
			ILinkTreeNode treeNode;
			ILinkManager linkMgr;
			ILinkTreeBranch treeNode2;

			treeNode2 = GetTreeNode();

			childCount = treeNode2.GetChildCount();

			linkMgr = DesignLinks.GetManager();
			// A leaf is validated through the link manager and counted when ValidateLinkTarget
			// returns false. pNumTested, when given, is raised for every leaf that has a link,
			// valid or not, and is added to rather than reset. Example: two leaves with one
			// invalid, plus a sub-folder holding one invalid leaf, give 2 and raise *pNumTested by
			// 3 with recurse set, or 1 and 2 without it.
			for (childIndex = 0; childIndex < childCount; ++childIndex)
				{
					treeNode = treeNode2.GetChild(childIndex);
					treeLeaf = treeNode as ILinkTreeLeaf;
					if (null != treeLeaf)
						{
						link = treeLeaf.GetLink();
						if (null != link)
							{
							if (!linkMgr.ValidateLinkTarget(link, doValidate, updateInvalidFlag, log))
								numberInvalid += 1;
							if (pNumTested != null)
								pNumTested[0] += 1;
							}
						}
					else
						if (recurse)
							{
							// see if it's a linkfolder
							treeBranch = treeNode as ILinkTreeBranch;
							// Reached only when recurse is set. A branch without a link set adds
							// nothing, and true is passed down so every deeper level is searched
							// too.
							if (null != treeBranch)
								{
								subFolder = treeBranch.GetLinkSet();
								if (null != subFolder)
									numberInvalid += subFolder.GetInvalidChildCount(pNumTested, doValidate, updateInvalidFlag, true, log);
								}
							}
				} // end for all children
			return numberInvalid;
			} // end GetInvalidChildCount()

		public virtual int FromECInstance(IECInstance src, ILinkTreeSpec treeSpec)
			{
			return (int) LinkError.LINK_NONE;
			} // end FromECInstance()

		public virtual IECInstance ToECInstance()
			{
			return null;
			} // end ToECInstance()

		// Overrides
		public override string ToString()
			{
			return "LinkFolder";
			} // end ToString

		} // end class LinkFolder

	} // end namespace
