/*
 * Wraps a server leaf inside a transformed tree. Link, handler, valid-flag, sequence and sibling
 * queries go straight to the server leaf, while the base class supplies the transformed parent and
 * tree.
 */
using System.Windows.Forms;
using Bentley.UI.Controls.WinForms;
using System.Runtime.InteropServices;
 
namespace Bentley.DesignLinks.Adapter
{
    public class LinkTreeLeafAdapter : LinkTreeNodeAdapter, ILinkTreeLeaf
    {
        /// <summary>
        /// Uses a direct cast, so it throws InvalidCastException if the server node is not a leaf.
        /// </summary>
        protected ILinkTreeLeaf Leaf
        {
            get 
            {
                return (ILinkTreeLeaf)m_serverNode;
            }
        }

        public LinkTreeLeafAdapter(ILinkTreeLeaf leafServer, LinkTreeTransformer transformer, ILinkTreeBranch parent, ILinkTree transformedTree)
            : base(leafServer, transformer, parent, transformedTree)
        { }

        public virtual ILinkHandler GetHandler()
        {
             return ((ILinkTreeLeaf)m_serverNode).GetHandler();
        }

        public virtual ILink GetLink()
        {
            return ((ILinkTreeLeaf)m_serverNode).GetLink();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool GetValidFlag()
        {
            return ((ILinkTreeLeaf)m_serverNode).GetValidFlag();
        }

        public virtual void SetValidFlag([MarshalAs(UnmanagedType.U1)] bool val)
        {
           ((ILinkTreeLeaf)m_serverNode).SetValidFlag(val);
        }

        public virtual int GetSequenceNumber()
        {
            return ((ILinkTreeLeaf)m_serverNode).GetSequenceNumber();
        }

        /// <summary>
        /// Counts siblings in the server tree, which can differ from the transformed parent's child
        /// count.
        /// </summary>
        public virtual int GetSiblingCount()
        {
            return ((ILinkTreeLeaf)m_serverNode).GetSiblingCount();
        }
    }
}
