/*
 * Turns a server leaf into a folder whose children are the transformed top-level nodes of a
 * bookmark tree, loaded on the first child access.
 */
using System.Collections.Generic;
using System.Security.Permissions;

namespace Bentley.DesignLinks.Adapter
{
    public class LinkTreeVirtualBranchAdapter : LinkTreeBranchAdapter
    {
        protected IBookmarkProvider m_bookmarks;

        /// <summary>
        /// Returns m_parent, which the constructor replaces with a new folder link set, so Branch
        /// and GetParent both give that folder.
        /// </summary>
        protected override ILinkTreeBranch Branch
        {
            get
            {
                return m_parent;
            }
        }

        public LinkTreeVirtualBranchAdapter(ILinkTreeLeaf leafServer, LinkTreeTransformer transformer, IBookmarkProvider bookmarks, ILink ip, ILinkTreeBranch parent, ILinkTree transformedTree)
            : base(null, transformer, parent, transformedTree)
        {
            m_bookmarks = bookmarks;
            // Replaces the parent argument with a new folder link set named after the leaf and
            // given ip as its image supplier. The parent argument only reaches the base
            // constructor.
            m_parent = DesignLinks.GetManager().CreateLinkSet(DesignLinks.LINKSET_TYPEKEY_Folder);
            m_parent.SetName(leafServer.GetName());
            m_parent.GetLinkSet().SetImageSupplier(ip);
            // Assigned after the base call, which received null, so Server and GetName reflect the
            // leaf.
            m_serverNode = leafServer;
        }

        protected override void TransformChildren()
        {
            m_children = new List<ILinkTreeNode>();
            System.Collections.Generic.IEnumerator<ILinkTreeNode> transformed;

            int childCount;
            int childIdx;
            ILinkTreeBranch root;
            ILinkTree bookmarkTree;
            ILinkTreeNode child;

            ILink bookmarksLink = (m_bookmarks as ILink);
            
            // copy doc
            DesignLinks.GetManager().CopyOutDocument(bookmarksLink);

            bookmarkTree = m_bookmarks.LoadBookmarkTree();
            // When no tree loads, m_children stays empty and the folder shows no children.
            if (null != bookmarkTree)
            {
                root = bookmarkTree.GetRoot();
                childCount = root.GetChildCount();

                for (childIdx = 0; childIdx < childCount; ++childIdx)
                {
                    child = root.GetChild(childIdx);

                    // Call the transformer to transform this child:
                    transformed = this.m_transformer.Apply(child, (ILinkTreeBranch)this, this.cid);
                    // Unlike LinkTreeBranchWithoutLeaves, every node the transformer yields is
                    // added, leaves included, with this folder as the parent.
                    if (null != transformed && transformed.MoveNext())
                    {
                        do
                        {
                            m_children.Add(transformed.Current);
                        }
                        while (transformed.MoveNext());
                    }
                }
            }
        }
    }
}
