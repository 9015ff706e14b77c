/*
 * Abstract base for link-tree nodes that keeps each node's tree, parent branch and name, and
 * answers path and sibling queries by asking the parent branch. Subclasses such as LinkTreeLeaf
 * supply Copy and GetHandlerKey, and add themselves to the parent. User-data calls and the hybrid
 * path throw LinkTreeAdapterNoPermissionException, while the other user-data and export hooks are
 * empty or return null.
 */
using System;
using System.Runtime.InteropServices;
using Bentley.ECObjects.Instance;
namespace Bentley.DesignLinks
{
    internal abstract class LinkTreeNode : ILinkTreeNode
    {
        protected ILinkTree m_tree;
        protected ILinkTreeBranch m_parent;
        protected string m_name;

        /// <summary>
        /// FindIndexInParent
        /// </summary>
        private int FindIndexInParent(ILinkTreeNode node)
        {
            // Modified to support having a null parent.
            if (GetParent() == null)
            {
                // With no parent, the node counts as index 0 of itself; any other node gets ~0,
                // which is -1, the same not-found value that GetNextSibling tests for.
                int ret = 0;
                if (node != this)
                    ret = ~ret;

                return ret;
            }
            else
            {
                return GetParent().FindChildIndex(node);
            }
        }

        /// <summary>
        /// Clone constructor.
        /// </summary>
        public LinkTreeNode(LinkTreeNode nodeIn)
        {
            // The clone shares the same tree and parent references; joining the parent's child
            // list is left to the subclass constructor.
            m_tree = nodeIn.m_tree;
            m_parent = nodeIn.m_parent;
            m_name = nodeIn.m_name;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public LinkTreeNode(ILinkTreeBranch parent, ILinkTree tree)
        {
            // The name stays null until SetName is called.
            m_tree = tree;
            m_parent = parent;
        }

        /// <summary>
        /// Copy
        /// </summary>
        public abstract ILinkTreeNode Copy(ILinkTreeSpec inLinkTreeSpecs);

        //-----------------------------------------------------------------------------------
        // SetName
        //-----------------------------------------------------------------------------------
        public virtual int SetName(string name)
        {
            // A null name is rejected with -1 and the old name is kept; success returns 0.
            if (null == name)
            {
                return (-1);
            }
            m_name = name;
            return (0);
        }

        //-----------------------------------------------------------------------------------
        // GetName
        //-----------------------------------------------------------------------------------
        public virtual string GetName()
        {
            return (m_name);
        }

        //-----------------------------------------------------------------------------------
        // GetPathName
        //-----------------------------------------------------------------------------------
        public virtual string GetPathName()
        {
            ILinkTreeNode pNode;

            // Ancestor names are prepended with a backslash, and unnamed ancestors are skipped.
            // For example, leaf "B" under "A" under an unnamed root gives "A\B". If this node's
            // own name is null, concatenation treats it as empty, giving "A\".
            string pathName = GetName();
            pNode = this.GetParent();

            while (null != pNode)
            {
                string nodeName = pNode.GetName();
                if (null != nodeName)
                    pathName = nodeName + "\\" + pathName;

                pNode = pNode.GetParent();
            }

            return (pathName);
        }

        public virtual string GetHybridPathName()
        {
            throw new LinkTreeAdapterNoPermissionException();
        }

        public abstract string GetHandlerKey();
        

        /// <summary>
        /// GetTree
        /// </summary>
        public virtual ILinkTree GetTree()
        {
            return m_tree;
        }

        /// <summary>
        /// GetParent
        /// </summary>
        public virtual ILinkTreeBranch GetParent()
        {
            return m_parent;
        }

        /// <summary>
        /// GetNextSibling
        /// </summary>
        public virtual ILinkTreeNode GetNextSibling()
        {
            int Index = FindIndexInParent(this);

            // The null-parent check is needed because a parentless node gets index 0 rather than
            // -1.
            if (Index == -1 || m_parent == null)
            {
                return null;
            }
            else
            {
                return m_parent.GetChild(Index + 1);
            }
        }

        /// <summary>
        /// GetPreviousSibling
        /// </summary>
        public virtual ILinkTreeNode GetPreviousSibling()
        {
            int Index = FindIndexInParent(this);

            // Index <= 0 covers both the first child, which has no predecessor, and a node the
            // parent does not list, which gives a negative index.
            if (Index <= 0 || m_parent == null)
            {
                return null;
            }
            else
            {
                return m_parent.GetChild(Index - 1);
            }
        }

        public virtual void SetDirty()
        {
        }

        /// <summary>
        /// Counting user data throws, whereas GetUserData below returns null instead.
        /// </summary>
        public virtual unsafe int GetUserDataCount(uint* pAppID, uint* pSubID)
        {
            throw new LinkTreeAdapterNoPermissionException();
        }

        public virtual unsafe IUserData GetUserData(uint* pAppID, uint* pSubID, uint index)
        {
            return null;
        }

        public virtual int AddUserData(IUserData pUserData)
        {

            throw new LinkTreeAdapterNoPermissionException();
        }

        public virtual int RemoveUserData(IUserData pUserData)
        {
            throw new LinkTreeAdapterNoPermissionException();
        }

        /// <summary>
        /// Does nothing here; subclasses may override it to report diagnostics.
        /// </summary>
        public virtual void DumpDiagnostics(ILinkTreeNodeArray selected, string indent, [MarshalAs(UnmanagedType.U1)] bool verbose, [MarshalAs(UnmanagedType.U1)] bool recurse)
        {
        }

        public virtual IECInstance ToMonikerECInstance()
        {
            return null;
        }
    };
}
