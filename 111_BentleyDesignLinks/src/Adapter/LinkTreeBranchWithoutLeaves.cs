/*
 * Builds a transformed branch's children by running the transformer on each server child and
 * keeping only the results that are branches, so leaves drop out of this view.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using Bentley.ECObjects.Instance;

namespace Bentley.DesignLinks.Adapter
{
    /**
     * Removes LinkTreeLeaves from the given branch.
     */
    class LinkTreeBranchWithoutLeaves : LinkTreeBranchAdapter
    {
        bool m_bookmarksOk;

        public LinkTreeBranchWithoutLeaves(ILinkTreeBranch branchServer, LinkTreeTransformer transformer, ILinkTreeBranch parent, ILinkTree transformedTree, [MarshalAs(UnmanagedType.U1)] bool b)
            : base(branchServer, transformer, parent, transformedTree)
        {
            m_bookmarksOk = b;
        }

        protected override void TransformChildren()
        {
            m_children = new List<ILinkTreeNode>();
            IEnumerator<ILinkTreeNode> transformed;
            int childCount;
            int childIdx;

            // Children are read from Branch, the server branch, and the transformed tree cid is
            // passed to the transformer so the new adapters belong to the same transformed tree.
            childCount = this.Branch.GetChildCount();
            for (childIdx = 0; childIdx < childCount; ++childIdx)
            {
                // Call the transformer to transform this child:
                transformed = m_transformer.Apply(this.Branch.GetChild(childIdx), (ILinkTreeBranch)this, cid);
                // The transformer may yield zero, one or several nodes per child. The do-while
                // adds each one that casts to ILinkTreeBranch and skips the rest.
                if (null != transformed && transformed.MoveNext())
                {
                    do
                    {
                        ILinkTreeBranch child = transformed.Current as ILinkTreeBranch;
                        if (null != child)
                            m_children.Add(child);
                    }
                    while (transformed.MoveNext());
                }
            }
        }
    }
}
