/*
 * Implements the interior nodes of a link tree: each branch owns an ordered list of child nodes,
 * an optional link set and a handler. Children are looked up by backslash-separated paths matched
 * without regard to case, and a search can continue through a leaf whose link provides a bookmark
 * tree. Adding or removing a child marks the branch dirty, and AddChild refuses duplicate names.
 * Recursive helpers copy a subtree, zero attribute IDs and rebase file monikers, and the static
 * methods build the EC class whose two properties the moniker instance fills.
 */
using System;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.Internal.MicroStation;
using Bentley.Internal.MicroStation.Elements;
using System.Runtime.InteropServices;


namespace Bentley.DesignLinks
	{
    enum  StatusInt
        {
        /// <summary>
        /// Error is returned for a rejected node or a bad index; the duplicate code is returned by
        /// AddChild when a sibling already has the same name.
        /// </summary>
        Error = 0x8000,
        Satus_DuplicateLinkTreeChildName = -2202
        };
	// LinkTreeBranch ///////////////////////////////////////////////////////////////////////////
	internal partial class LinkTreeBranch : LinkTreeNode, ILinkTreeBranch
		{
		// Private data
		ILinkSet m_linkSet;
		ILinkSetHandler m_handler;
		/// <summary>
		/// Ordered children; each one is a LinkTreeNode because AddChild rejects anything else,
		/// which SetTree and StripAttrIDs rely on when they cast.
		/// </summary>
		LinkNodeArray m_childList;

		private void AddDataToMonikerECInstance (IECInstance dataInstance)
			{
			// Writes the tree name and the hybrid path, the two string properties that
			// AddPropertiesToMonikerECClass defines.
			dataInstance.SetAsString (DesignLinks.XMLTAG_LinkTreeName, GetTree().GetName());
			dataInstance.SetAsString (DesignLinks.XMLTAG_LinkTreeFullPath, GetHybridPathName());
			}

		// Constructors
		public LinkTreeBranch (LinkTreeBranch source) : base(source)
			{
			m_handler = source.m_handler;
			// The copy starts with no children; DeepCopy adds copies of them afterwards.
			m_childList = new LinkNodeArray ();
			// this is patch for TR# 79623 Interop Lock exception
			m_linkSet = (null == source.m_linkSet) ? null : source.m_linkSet.Copy (this);
			}

		public LinkTreeBranch (ILinkSetHandler handler)
			{
			m_linkSet = null;
			m_handler = handler;
			m_childList = new LinkNodeArray ();
			}

		// ILinkTreeNode methods
		// Added per TR# 82856... need to distinguish specific handlers.
		public override string GetHandlerKey()
			{
			return this.GetHandler().GetKey(this);
			}
		public override ILinkTreeNode Copy (ILinkTreeSpec destSpec)
			{
			// destSpec is not used: the result is a childless copy of this branch, as built by the
			// copy constructor.
			return new LinkTreeBranch (this);
			}
		public override IECInstance ToMonikerECInstance ()
			{
			IECInstance treeMonikerInstance = DesignLinks.GetLinkTreeMonikerSchema ().GetClass (DesignLinks.ECCLASS_LinkTreeBranch).CreateInstance ();
			AddDataToMonikerECInstance (treeMonikerInstance);
			return treeMonikerInstance;
			}
		public override void SetTree (ILinkTree tree)
			{
			m_tree = tree;
			// Propagates the tree to every descendant, so a subtree attached under a new tree
			// reports that tree at every level.
			int count = this.GetChildCount ();
			for (int i = 0; i < count; i++)
				(GetChild (i) as LinkTreeNode).SetTree (tree);
			}

		// ILinkTreeBranch methods

		// ...Accessors
		public virtual ILinkSet GetLinkSet ()
			{
			return (ILinkSet) m_linkSet;
			}
		public void SetLinkSet(ILinkSet ls)
			{
			m_linkSet = ls;
			}
		public virtual ILinkSetHandler GetHandler ()
			{
			return m_handler;
			}
		public virtual int GetChildCount ()
			{
			return m_childList.Count;
			}
		public virtual ILinkTreeNode GetChild (int iChild)
			{
			return m_childList.GetEntry (iChild);
			}

		// ...Search methods
		public virtual ILinkTreeNode FindChildNode (String path, [MarshalAs (UnmanagedType.U1)] bool searchProxyTrees)
			{
			int i;
			int count;
			ILinkTreeNode child = null;
			bool found = false;
			int sepIndex;
			string nextPart;
			string partner;
			count = GetChildCount ();

			// Separate the path into (1) the first element, and (2) the rest of the path.
			sepIndex = path.IndexOf ("\\");
			// Splits at the first backslash: "A\B\C" gives nextPart "A" and path "B\C". A
			// separator at index 0 does not count, so the whole string is then matched as a single
			// name.
			if (0 < sepIndex)
				{
				nextPart = path.Substring (0, sepIndex);
				path = path.Substring (1 + sepIndex);
				}
			else
				{
				nextPart = path;
				path = string.Empty;
				}

			// See if the initial element of the path matches any of my children.
			for (i = 0; i < count; i++)
				{
				child = GetChild (i);
				partner = child.GetName ();
				// Names match case-insensitively, and the first matching child wins.
				if (0 == String.Compare (nextPart, partner, true))
					{
					found = true;
					break;
					}
				}
			if (!found)
				return null;

			// If there's anything left in the path, we should be dealing with a branch,
			// or with a leaf that is a proxy for a tree.
			if (0 < path.Length)
				{
				// A branch consumes the rest of the path recursively. A leaf can only continue
				// when searchProxyTrees is set and its link is an IBookmarkProvider; the tree that
				// provider loads is then searched with the remaining path.
				ILinkTreeBranch branch = child as ILinkTreeBranch;
				if (null != branch)
					{
					child = branch.FindChildNode (path, searchProxyTrees);
					}
				else
					{
					// If the leaf IS a proxy for a tree, we may want to search that tree as well.
					ILinkTreeLeaf leaf = searchProxyTrees ? child as ILinkTreeLeaf : null;
					if (null == leaf)
						return null;
					ILink link = leaf.GetLink ();
					IBookmarkProvider bmprov = link as IBookmarkProvider;
					if (null == bmprov)
						return null;
					ILinkTree subtree = bmprov.LoadBookmarkTree ();
					if (null == subtree)
						{
						// It's okay to ask a project that doesn't understand ECBookmaks to load them; we just get back a NULL.
						return null;
						}
					child = subtree.FindNode (path, searchProxyTrees);
					}
				}

			// A null child here means the search of the subtree failed.
			return child;
			}
		public virtual int FindChildIndex (ILinkTreeNode childP)
			{
			int iChild = m_childList.IndexOf (childP);
			// Any negative IndexOf result is reported as -1.
			return 0 <= iChild ? iChild : -1;
			}
		public virtual int FindChildIndex (String name)
			{
			int i;
			int count = GetChildCount ();
			for (i = 0; i < count; i++)
				{
				ILinkTreeNode child = GetChild (i);
				// Uses an ordinal case-insensitive comparison, which is the same test AddChild
				// uses for duplicates.
				if (name.Equals (child.GetName (), StringComparison.OrdinalIgnoreCase))
					return i;
				}
			return -1;
			}

		// ...Non-const methods
		public virtual int AddChild (ILinkTreeNode newNode, int index)
			{
			LinkTreeNode linkTreeNode = newNode as LinkTreeNode;
			if (null == linkTreeNode)
				{
				return (int)StatusInt.Error;
				}
			// Rejects a name already used by a sibling, ignoring case; only names are compared,
			// not node data.
			if (0 <= this.FindChildIndex (newNode.GetName ()))
				{
				return (int)StatusInt.Satus_DuplicateLinkTreeChildName; // The "name" but not the data.
				}
			// A negative index appends the node at the end.
			if (0 > index)
				index = this.GetChildCount ();
			m_childList.Insert (index, newNode);
			// Marks this branch dirty and makes it the new child's parent; the child node itself
			// is not marked dirty here.
			this.SetDirty ();
			linkTreeNode.SetParent (this);
			return (int)StatusHexInt.Success;
			}
		public virtual int DropChild (int iChild)
			{
			// Valid indices run from 0 to Count-1; any other value returns Error and leaves the
			// list unchanged.
			if ((0 <= iChild) && (m_childList.Count > iChild))
				{
				m_childList.RemoveAt (iChild);
				this.SetDirty ();
				return (int)StatusHexInt.Success;
				}
			return (int)StatusInt.Error;
			}
        /// <summary>
        /// A null or empty root becomes "Link", and backslashes become / because FindChildNode
        /// would split a name at them.
        /// </summary>
        public virtual String GetUniqueChildName(string nameRoot)
            {
            // Manufacture a unique name for a new child.
            if (string.IsNullOrEmpty (nameRoot))
                nameRoot = "Link";
            else
                nameRoot = nameRoot.Replace ('\\', '/');
            // If no child uses the adjusted root, it is returned as it is.
            if (0 > this.FindChildIndex (nameRoot))
                return nameRoot;
            String size = DesignLinks.IncrementNameSuffix (nameRoot);
            // When IncrementNameSuffix yields nothing, "-1" is appended, so Link becomes Link-1.
            if (string.IsNullOrEmpty (size))
                {
                size = nameRoot + "-1";
                }
            // Keeps incrementing the suffix until FindChildIndex finds no child with that name;
            // the loop has no other exit.
            if (0 <= this.FindChildIndex (size))
                for (; ; )
                    {
                    size = DesignLinks.IncrementNameSuffix (size);
                    if (0 > this.FindChildIndex (size))
                        break;
                    }
            return size;
            }

        // ...New methods
		public virtual ILinkTreeBranch DeepCopy (ILinkTreeSpec destSpec)
			{
			// A null destSpec returns null without copying anything.
			if (null == destSpec)
				return null;
			ILinkTreeBranch newTree = new LinkTreeBranch (this);
			int childCount = this.GetChildCount ();
			for (int index = 0; index < childCount; index++)
				{
				ILinkTreeNode childNode = this.GetChild (index);
				ILinkTreeBranch childBranch = childNode as ILinkTreeBranch;
				ILinkTreeNode copyOfChild = null;
				// Leaves are copied with destSpec and branches recurse. Each copy keeps the source
				// child's name and index, and goes in through AddChild, so the new branch becomes
				// its parent.
				if (null != childNode as ILinkTreeLeaf)
					{
                    copyOfChild = childNode.Copy (destSpec);
					}
				else if (null != childBranch)
					{
					copyOfChild = childBranch.DeepCopy (destSpec);
					}
				copyOfChild.SetName (childNode.GetName ());
				newTree.AddChild (copyOfChild, index);
				}
			return newTree;
			}
		public void StripAttrIDs ()
			{
			// Marks the branch dirty and sets its attribute ID to 0. It then recurses into child
			// branches and zeroes each leaf the same way, so the whole subtree is covered.
			SetDirty ();
			SetAttrID (0);
			int childCount = this.GetChildCount ();
			for (int index = 0; index < childCount; index++)
				{
				LinkTreeNode child = this.GetChild (index) as LinkTreeNode;
				LinkTreeBranch branch = child as LinkTreeBranch;
				if (null != branch)
					{
					branch.StripAttrIDs ();
					}
				else
					{
					child.SetDirty ();
					child.SetAttrID (0);
					}
				}
			}
		public void TransformToNewBasePath (string sourcePath, string destPath)
			{
			int childCount = GetChildCount ();
			for (int index = 0; index < childCount; index++)
				{
				// Only leaves whose link is an IFileDescriptor change: MSDocumentManager rebases
				// the link's moniker from sourcePath to destPath, and the result replaces the old
				// moniker. Branches recurse.
				LinkTreeNode child = GetChild (index) as LinkTreeNode;
				if (null != child)
					{
					LinkTreeBranch branch = child as LinkTreeBranch;
					if (null != branch)
						{
						branch.TransformToNewBasePath (sourcePath, destPath);
						}
					else
						{
						ILinkTreeLeaf leaf = child as ILinkTreeLeaf;
						if (null != leaf)
							{
							IFileDescriptor filePieceOfLink = leaf.GetLink () as IFileDescriptor;
							if (null != filePieceOfLink)
								{
								string oldMoniker = filePieceOfLink.GetMonikerString ();
								MSDocumentManager docMan = MSDocumentManager.GetInstance ();
								string newMoniker = docMan.MonikerToNewBasePath (oldMoniker, sourcePath, destPath);
								filePieceOfLink.SetMonikerString (newMoniker);
								}
							}
						}
					}
				}
			}

		// Static methods
		public static IECClass CreateMonikerECClass ()
			{
			// Defines the same two string properties as the leaf moniker class; only the class
			// name differs.
			IECClass linkTreeMonikerClass = new ECClass (DesignLinks.ECCLASS_LinkTreeBranch);
			AddPropertiesToMonikerECClass (linkTreeMonikerClass);
			linkTreeMonikerClass.IsDomainClass = true;
			return linkTreeMonikerClass;
			}
		public static void AddPropertiesToMonikerECClass (IECClass linkTreeMonikerClass)
			{
			linkTreeMonikerClass.Add (new ECProperty (DesignLinks.XMLTAG_LinkTreeName, ECObjects.ECObjects.StringType));
			linkTreeMonikerClass.Add (new ECProperty (DesignLinks.XMLTAG_LinkTreeFullPath, ECObjects.ECObjects.StringType));
			}
		}
	} // End namespace
