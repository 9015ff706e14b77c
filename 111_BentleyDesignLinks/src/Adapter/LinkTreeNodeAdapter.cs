/*
 * Base adapter that places a server node inside a transformed tree. Name, path, handler key,
 * user-data reads and diagnostics come from the server node, while GetTree, GetParent and the
 * sibling walk use the transformed tree and parent given at construction. The four protected
 * fields are shared with the branch and leaf adapters, which read the server through m_serverNode
 * and build children through m_transformer. Calls that would rename, copy, dirty or add or remove
 * user data throw LinkTreeAdapterNoPermissionException.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Bentley.ECObjects.Instance;
namespace Bentley.DesignLinks.Adapter
{
    /// <summary>
    /// Most of the read-only behavior of the LinkTree tree nodes is forwarded to corresponding
    /// calls on the server.
    /// </summary>
    public class LinkTreeNodeAdapter : ILinkTreeNode, ILinkTreeNodeProxy
    {
        protected LinkTreeTransformer m_transformer;
        protected ILinkTreeNode m_serverNode;
        /// <summary>
        /// The transformed tree this adapter belongs to. GetTree returns it, and subclasses pass it
        /// to the transformer when building child adapters.
        /// </summary>
        protected ILinkTree cid;
        /// <summary>
        /// The transformed parent, not the server node's parent, so sibling lookups walk the
        /// transformed view.
        /// </summary>
        protected ILinkTreeBranch m_parent;

        /// <summary>
        /// Returns the ordinal of the given node, if it is a child of this Branch. Otherwise, returns -1.
        /// </summary>
        private int FindIndexInParent(ILinkTreeNode node)
        {
            int count, index;
            

            // Scans the transformed parent's children in order and compares each with this adapter
            // by reference (callers pass this). No parent, or no match, yields -1.
            ILinkTreeBranch parent = m_parent;
            if (null == parent)
            {
                return -1;
            }

            count = parent.GetChildCount();
            for (index = 0; index < count; ++index)
            {
                if (m_parent.GetChild(index) == this)
                {
                    return index;
                }
            }

            return (-1);
        }

        /// <summary>
        /// This constructor is for internal use.
        /// </summary>
        public LinkTreeNodeAdapter(ILinkTreeNode serverNode, LinkTreeTransformer transformer, ILinkTreeBranch parent, ILinkTree transformedTree)
        {
            m_transformer = transformer;
            m_serverNode = serverNode;
            cid = transformedTree;
            m_parent = parent;
        }

        /// <summary>
        /// Returns the ILinkTreeNode instance that Server represents.
        /// </summary>
        public virtual ILinkTreeNode Server
        {
            get 
            {
                return m_serverNode;
            }
        }

        public virtual ILinkTreeNode Copy(ILinkTreeSpec inLinkTreeSpecs)
        {
            throw new LinkTreeAdapterNoPermissionException();
        }

        public virtual int SetName(string name)
        {
            throw new LinkTreeAdapterNoPermissionException();
        }

        public virtual string GetName()
        {
            return m_serverNode.GetName();
        }

        public virtual string GetPathName()
        {
            // Returns the server node's path, so it need not match the names along the transformed
            // parent chain.
            return m_serverNode.GetPathName();
        }

        public virtual string GetHybridPathName()
        {
            throw new LinkTreeAdapterNoPermissionException();
        }

        public virtual string GetHandlerKey()
        {
            return m_serverNode.GetHandlerKey();
        }

        public virtual ILinkTree GetTree()
        {
            // Returns the transformed tree, not the server node's tree.
            return this.cid;
        }

        public virtual ILinkTreeBranch GetParent()
        {
            return this.m_parent; 
        }

        public virtual ILinkTreeNode GetNextSibling()
        {
            // The index is the position in the transformed parent, so siblings are those of the
            // transformed view. A result of -1 means no parent or not found, and null is returned.
            int index = this.FindIndexInParent(this);
            if (index == -1)
            {
                return null;
            }
            else
            {
                return this.GetParent().GetChild(index + 1);
            }
        }

        public virtual ILinkTreeNode GetPreviousSibling()
        {
            int index = this.FindIndexInParent(this);
            if (index == -1)
            {
                return null;
            }
            else
            {
                return this.GetParent().GetChild(index - 1);
            }
        }

        public virtual void SetDirty()
        {
            throw new LinkTreeAdapterNoPermissionException();
        }

        public virtual unsafe int GetUserDataCount(uint* pAppID, uint* pSubID)
        {
            return m_serverNode.GetUserDataCount(pAppID, pSubID);
        }

        public virtual unsafe IUserData GetUserData(uint* pAppID, uint* pSubID, uint index)
        {
            return m_serverNode.GetUserData(pAppID, pSubID, index);
        }

        public virtual int AddUserData(IUserData pUserData)
        {

            throw new LinkTreeAdapterNoPermissionException();
        }

        public virtual int RemoveUserData(IUserData pUserData)
        {
            throw new LinkTreeAdapterNoPermissionException();
        }

        public virtual void DumpDiagnostics(ILinkTreeNodeArray selected, string indent, [MarshalAs(UnmanagedType.U1)] bool verbose, [MarshalAs(UnmanagedType.U1)] bool recurse)
        {
            m_serverNode.DumpDiagnostics(selected, indent, verbose, recurse);
        }

        public virtual IECInstance ToMonikerECInstance()
        {
            // Adapted nodes produce no moniker instance, so callers get null.
            return null;
        }
    }
}
