/*
 * In-memory branch of a link tree that keeps its children in a list and adds itself to its parent
 * when constructed, so a tree is built by constructing nodes from the top down. Within this class,
 * children change through AddChild and DropChild, while name-based searches, unique names and deep
 * copies throw LinkTreeAdapterNoPermissionException.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Permissions;
namespace Bentley.DesignLinks
{
    internal class LinkTreeBranch : LinkTreeNode, ILinkTreeBranch
    {
        protected List<ILinkTreeNode> m_children;

        /// <summary>
        /// Clone constructor
        /// </summary>
        public LinkTreeBranch(LinkTreeBranch branchIn) : base(branchIn)
        {
            // Copies the list but not the nodes, so both branches hold the same child objects, and
            // those children's parent references still point at the original.
            m_children = new List<ILinkTreeNode>(branchIn.m_children);
            m_linkset = branchIn.m_linkset;
            m_handler = branchIn.m_handler;

            // Add ourselves to parent.
            ILinkTreeBranch parent = m_parent;
            // The clone is appended to the same parent as its last child, so Copy adds a sibling
            // of the original.
            if (null != parent)
            {
                m_parent.AddChild(this, parent.GetChildCount());
            }
        }

        protected ILinkSet m_linkset;
        protected ILinkSetHandler m_handler;

        /// <summary>
        /// Constructor
        /// </summary>
        public LinkTreeBranch(ILinkSet linkset, ILinkTreeBranch parent, ILinkSetHandler handler, ILinkTree tree) : base(parent, tree)
        {
            m_children = null;

            m_linkset = linkset;
            m_handler = handler;
            m_children = new List<ILinkTreeNode>();

            // Appending at GetChildCount keeps children in construction order.
            if (null != parent)  // parent could be null for attached LinkTrees. 
            {
                parent.AddChild(this, parent.GetChildCount());
            }
        }

        public override ILinkTreeNode Copy(ILinkTreeSpec inLinkTreeSpecs)
        {
            return new LinkTreeBranch(this);
        }


        public virtual ILinkSetHandler GetHandler()
        {
            return m_handler;
        }

 
        public override string GetHandlerKey()
        {
            // GetHandler returns m_handler unchecked, so a branch built without a handler throws
            // NullReferenceException here.
            return GetHandler().GetKey(this);
        }

        public virtual ILinkSet GetLinkSet()
        {
            return m_linkset;
        }

        public virtual int GetChildCount()
        {
           return m_children.Count;
        }

        public virtual ILinkTreeNode GetChild(int iChild)
        {
            return m_children[iChild];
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
            // A negative index appends: for example, -1 with three children inserts at 3. An index
            // above Count throws ArgumentOutOfRangeException from Insert, and success always
            // returns 0.
            if (0 > index)
            {
                index = m_children.Count;
            }
            m_children.Insert(index, newNode);

            return 0;
        }

        public virtual int DropChild(int iChild)
        {
            // An out-of-range index throws ArgumentOutOfRangeException. The dropped node keeps its
            // own parent reference.
            m_children.RemoveAt(iChild);
            return 0;
        }

        public virtual string GetUniqueChildName(string nameRoot)
        {
            throw new LinkTreeAdapterNoPermissionException();
        }

        public virtual ILinkTreeBranch DeepCopy(ILinkTreeSpec inLinkTreeSpecs)
        {
            throw new LinkTreeAdapterNoPermissionException();
        }
    };  
}
