/*
 * Presents a server branch read-only inside a transformed tree. Reads such as GetHandler and
 * GetLinkSet go to the wrapped branch, while child access goes through an m_children list built
 * lazily by TransformChildren, which subclasses override to fill it. AssertTransformedChildren
 * builds that list on first use, so GetChildCount and GetChild read the same list from then on.
 * Calls that would search, add, drop, name or deep-copy children throw
 * LinkTreeAdapterNoPermissionException.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace Bentley.DesignLinks.Adapter
{
    public class LinkTreeBranchAdapter : LinkTreeNodeAdapter, ILinkTreeBranch
    {
        /// <summary>
        /// Null until the first child access. AssertTransformedChildren treats null as not yet
        /// built, and TransformChildren replaces it with a fresh list.
        /// </summary>
        protected List<ILinkTreeNode> m_children;

        /// <summary>
        /// Subclasses override this to choose which branch children are read from. Here it is the
        /// server node, or null when that node is not a branch.
        /// </summary>
        protected virtual ILinkTreeBranch Branch
        {
            get
            {
                return m_serverNode as ILinkTreeBranch;
            }
        }

        /// <summary>
        /// Adds to the tree transformed instances of the children of this branch.
        /// Virtual private member. 
        /// </summary>
        protected virtual void TransformChildren()
        {
            ILinkTreeBranch branch;
            m_children = new List<ILinkTreeNode>();

            branch = this.Branch;
            if (null != branch)
            {
                int childCount = branch.GetChildCount();
            }
        }

        /// <summary>
        /// Asserts that this branch's children are transformed.
        /// </summary>
        protected void AssertTransformedChildren()
        {
            // Runs once per adapter, because each TransformChildren shown assigns a new list to
            // m_children before filling it, so the null check fails on later calls.
            if (null == this.m_children)
            {
                this.TransformChildren();
            }
        }

        public LinkTreeBranchAdapter(ILinkTreeBranch branchServer, LinkTreeTransformer transformer, ILinkTreeBranch parent, ILinkTree transformedTree)
            : base(branchServer, transformer, parent, transformedTree)
        {
            // Left null so that the first child query triggers TransformChildren, rather than
            // building children at construction.
            m_children = null;
        }

        public virtual ILinkSetHandler GetHandler()
        {
            // No null check is made, so a null Branch raises NullReferenceException here.
            return this.Branch.GetHandler();
        }

        public virtual ILinkSet GetLinkSet()
        {
            return this.Branch.GetLinkSet();
        }

        public virtual int GetChildCount()
        {
            int result;
            List<ILinkTreeNode> children;
            AssertTransformedChildren();
            children = m_children;
            if (null != children)
            {
                result = children.Count;
            }
            else 
            {
                result = 0;
            }
            return result;
        }

        public virtual ILinkTreeNode GetChild(int iChild)
        {
            ILinkTreeNode node;
            List<ILinkTreeNode> children;
            AssertTransformedChildren();
            children = m_children;

            if (null != children)
            {
                // An index outside 0 to Count-1 throws ArgumentOutOfRangeException from the list
                // indexer.
                node = children[iChild];
            }
            else
            {
                node = null;
            }

            return node;
        }

        public virtual ILinkTreeNode FindChildNode(string path, [MarshalAs(UnmanagedType.U1)] bool searchProxyTrees)
        {
            throw new LinkTreeAdapterNoPermissionException();
        }

        public virtual int FindChildIndex(ILinkTreeNode childP)
        {
            throw new LinkTreeAdapterNoPermissionException();
        }

        public virtual int FindChildIndex(string name)
        {
            throw new LinkTreeAdapterNoPermissionException();
        }

        public virtual int AddChild(ILinkTreeNode newNode, int index)
        {
            throw new LinkTreeAdapterNoPermissionException();
        }

        public virtual int DropChild(int iChild)
        {
            throw new LinkTreeAdapterNoPermissionException();
        }

        public virtual string GetUniqueChildName(string nameRoot)
        {
            throw new LinkTreeAdapterNoPermissionException();
        }

        public virtual ILinkTreeBranch DeepCopy(ILinkTreeSpec a)
        {
            throw new LinkTreeAdapterNoPermissionException();
        }

    }
}
