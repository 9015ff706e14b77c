using System.Windows.Forms;
using System.Runtime.InteropServices;
using Bentley.UI.Controls.WinForms;
namespace Bentley.DesignLinks
{
    /// <summary>
    /// In-memory leaf that holds its own copy of the link and adds itself to the end of its
    /// parent's children.
    /// </summary>
    internal class LinkTreeLeaf : LinkTreeNode, ILinkTreeLeaf
    {
        protected ILink m_link;
        protected ILinkHandler m_handler;

        /// <summary>
        /// Clone constructor
        /// </summary>
        public LinkTreeLeaf(LinkTreeLeaf leafIn) : base(leafIn)
        {
            m_link = leafIn.m_link;
            m_handler = leafIn.m_handler;

            // Add ourselves to parent.
            if (null != m_parent)
                m_parent.AddChild(this, m_parent.GetChildCount());
        }

  
        /// <summary>
        /// Constructor
        /// </summary>
        public LinkTreeLeaf(ILink link, ILinkTreeBranch parent, ILinkHandler handler, ILinkTree tree): base(parent, tree)
        {
            m_link = null;
            m_handler = handler;

            // The link is copied for this leaf and for the tree's spec; a null link or a null tree
            // throws here.
            m_link = link.Copy(this, tree.GetTreeSpec());

            // Add ourselves to parent.
            if (null != m_parent)
                m_parent.AddChild(this, m_parent.GetChildCount());
        }

        /// <summary>
        /// The clone gets its own copy of m_link for the given spec and is also appended to the same parent.
        /// </summary>
        public override ILinkTreeNode Copy(ILinkTreeSpec inLinkTreeSpecs)
        {
            LinkTreeLeaf leaf = new LinkTreeLeaf(this);
            leaf.m_link = m_link.Copy(leaf, inLinkTreeSpecs);
            return leaf;
        }

        public virtual ILinkHandler GetHandler()
        {
            return m_handler;
        }

        public override string GetHandlerKey()
        {
            return this.GetHandler().GetKey(this);
        }

        public virtual ILink GetLink()
        {
            return m_link;
        }

        /// <summary>
        /// Every in-memory leaf reports itself as valid, and SetValidFlag ignores what it is given.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool GetValidFlag()
        {
            return true;
        }

        public virtual void SetValidFlag([MarshalAs(UnmanagedType.U1)] bool a)
        {
           // no-op
        }

        public virtual int GetSequenceNumber()
        {
            if (null == GetParent())
            {
                return 0; // no parent, we are a single leaf. must return 0 index to be valid
            }
            else
            {
                // FindChildIndex on LinkTreeBranch always throws, so a leaf under one of those
                // cannot report its sequence number.
                return GetParent().FindChildIndex(this);
            }
        }

        public virtual int GetSiblingCount()
        {
            if (null == GetParent())
            {
                return 1; // no parent, we are a single leaf.
            }
            else
            {
                return GetParent().GetChildCount();
            }

        }
   };
}
