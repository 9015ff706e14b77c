using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using System.Runtime.InteropServices;

namespace Bentley.DesignLinks.Adapter
{
    /// <summary>
    /// Fallback template that yields the node unchanged as its single result.
    /// </summary>
    public class IdentityLinkTreeNodeTemplate : ILinkTreeTemplate
    {
        public virtual IEnumerator<ILinkTreeNode> Apply( 
            ILinkTreeNode node, LinkTreeTransformer transformer, ILinkTreeBranch parentProxy, ILinkTree treeProxy)
        {
            // just generate the original :)
            List<ILinkTreeNode> result = new List<ILinkTreeNode>();
            result.Add(node); // AND only the one

            return result.GetEnumerator();
        }
    }

    /// <summary>
    /// Matches every node, including null, so the fallback pair at the bottom of the transformer
    /// list always applies.
    /// </summary>
    public class DefaultLinkTreeNodeMatch : ILinkTreeNodeMatch
    {
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool    Match( ILinkTreeNode node)
        {
            return true;    // Yes. By Golly.
        }
    }

    // Some FolderLink Stuff.

    // Selector
    public class FolderLinkMatch : ILinkTreeNodeMatch
    {
        private bool m_bookmarksOk;

        public FolderLinkMatch([MarshalAs(UnmanagedType.U1)] bool bookmarksOk )
        {
            m_bookmarksOk = bookmarksOk;
        }

        public FolderLinkMatch()
        {
            m_bookmarksOk = false;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool Match(ILinkTreeNode node)
        {
            if (null == node)
                return false;
            if (null == node as ILinkTreeBranch) {
                if( m_bookmarksOk)
                {
                    ILinkTreeLeaf leaf = node as ILinkTreeLeaf;
                    if( null != leaf)
                    {
                        IBookmarkProvider bookmarkProvider = leaf.GetLink() as IBookmarkProvider;
                        if( null != bookmarkProvider && bookmarkProvider.IsBookmarkTreeVisibleFolder())
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Turns a branch into a leafless branch view and a bookmark-folder leaf into a virtual branch.
    /// Any other node gives null, which drops it.
    /// </summary>
    public class FolderLinkFilterTemplate : ILinkTreeTemplate
    {
        private bool m_bookmarksOk;

        public FolderLinkFilterTemplate([MarshalAs(UnmanagedType.U1)] bool b )
        {
            m_bookmarksOk = b;
        }


        public virtual IEnumerator<ILinkTreeNode> Apply( 
            ILinkTreeNode node, LinkTreeTransformer transformer, ILinkTreeBranch parentProxy, ILinkTree treeProxy)
        {
            if( null == node)
                return null;
            ILinkTreeBranch branch = node as ILinkTreeBranch;
            if( null != branch)
            {
                List<ILinkTreeNode> result = new List<ILinkTreeNode>();
                ILinkTreeBranch filteredBranch = new LinkTreeBranchWithoutLeaves(branch, transformer, parentProxy, treeProxy, m_bookmarksOk);
                result.Add(filteredBranch as ILinkTreeNode);
                return result.GetEnumerator();
            }
            ILinkTreeLeaf leaf = node as ILinkTreeLeaf;
            if( null == leaf)
                return null;
            // does this leaf have bookmarks we want? i.e., does it have a PDF bookmark section with a folder?
            IBookmarkProvider bookmarkProvider = leaf.GetLink() as IBookmarkProvider;
            if( null != bookmarkProvider && bookmarkProvider.IsBookmarkTreeVisibleFolder())
            {
                List<ILinkTreeNode> result = new List<ILinkTreeNode>();
                // The leaf's link is passed twice: once as the bookmark provider and once as the
                // plain link.
                ILinkTreeBranch vBranch = new LinkTreeVirtualBranchAdapter(leaf, transformer, bookmarkProvider, leaf.GetLink(), parentProxy, treeProxy);
                result.Add(vBranch as ILinkTreeNode);
                return result.GetEnumerator();
            }

            return null;
        }
    }

    // Another Template Pair, needed for Link Manager.


    /// <summary>
    /// Selector: LinkTypeSelector, for a specific (exact) type,
    /// </summary>
    public class LinkTypeSelector : ILinkTreeNodeMatch
    {
        private Type m_matchType;

        public LinkTypeSelector(Type selectionType)
        {
            m_matchType = selectionType;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool Match(ILinkTreeNode node)
        {
            ILinkTreeLeaf leaf = node as ILinkTreeLeaf;
            if (null == leaf)
                return false;

            ILink link = leaf.GetLink();
            if (null == link)
                return false;

            // only the one type
            return m_matchType.IsInstanceOfType(link);
        }
    }

    /// <summary>
    /// choose leaves
    /// </summary>
    public class LinkTypeTemplate : ILinkTreeTemplate
    {
        public virtual IEnumerator<ILinkTreeNode> Apply( 
            ILinkTreeNode node, LinkTreeTransformer transformer, ILinkTreeBranch parentProxy, ILinkTree treeProxy)
        {
            ILinkTreeLeaf leaf = node as ILinkTreeLeaf;
            if (null != leaf)
                return new List<ILinkTreeNode>(new ILinkTreeNode[] { leaf }).GetEnumerator();

            return null;
        }
    }

    /// <summary>
    /// Generates a list of leaves based on some property of the given link.
    /// </summary>
    public abstract class LinkCollectorTemplate : ILinkTreeTemplate
    {
        /// <summary>
        /// Not set or used here; subclasses must fill it themselves if they rely on it.
        /// </summary>
        protected List<ILink> m_links;

        /// <summary>
        /// Override this to examine the link and create the list
        /// </summary>
        public abstract IEnumerator<ILinkTreeNode> Collect(ILink link, LinkTreeTransformer transformer, ILinkTreeBranch proxyParent, ILinkTree treeProxy);

        public virtual IEnumerator<ILinkTreeNode> Apply( 
            ILinkTreeNode node, LinkTreeTransformer transformer, ILinkTreeBranch parentProxy, ILinkTree treeProxy)
        {
            ILinkTreeLeaf leaf = node as ILinkTreeLeaf;
            if (null == leaf)
                return null;

            ILink link = leaf.GetLink();
            if (null == link)
                return null;

            // examine the passed links to create the actual results
            return Collect(link, transformer, parentProxy, treeProxy);
        }
    }


    // One More: The TreeGenerator itself: =====================================
    /// <summary>
    /// Transforms tree nodes using the most recently added template whose selector matches.
    /// </summary>
    public class LinkTreeTransformer
    {
        private struct Pair
        {
            public ILinkTreeNodeMatch Selector;
            public ILinkTreeTemplate Template;

            public Pair(ILinkTreeNodeMatch selector, ILinkTreeTemplate treeTemplate)
            {
                Selector = selector;
                Template = treeTemplate;
            }
        }

        /// <summary>
        /// Index 0 always holds the default pair. Later additions take priority because Apply
        /// searches from the end of the list.
        /// </summary>
        private List<Pair> m_templateList = new List<Pair>();

        public LinkTreeTransformer()
        {
            // When no other template can be found, this one is select.
            AddTemplate(new DefaultLinkTreeNodeMatch(), new IdentityLinkTreeNodeTemplate());
        }

        /// <summary>
        /// Doesn't make a local copy of the selector or the template. The caller's responsibility
        /// to make sure it sticks around.
        /// </summary>
        public void AddTemplate(ILinkTreeNodeMatch selector, ILinkTreeTemplate treeTemplate)
        {
            if (null != selector && null != treeTemplate)
            {
                Pair pair = new Pair(selector, treeTemplate);
                m_templateList.Add(pair);
            }
        }

        /// <summary>
        /// Transforms one node into n nodes, based on the template matched.
        /// </summary>
        public virtual IEnumerator<ILinkTreeNode> Apply( ILinkTreeNode treeNode, ILinkTreeBranch proxyBranch, ILinkTree proxyTree )
        {
            // Searching backwards lets the newest matching template win. For example, with
            // [default, folder] a branch is handled by the folder template.
            for (int i = m_templateList.Count -1; i >= 0; i--)
            {
                Pair pair = m_templateList[i];
                if (pair.Selector.Match(treeNode))
                {
                    return pair.Template.Apply(treeNode, this, proxyBranch, proxyTree);
                }
            }
            // Reached only if the default pair has been removed, since DefaultLinkTreeNodeMatch
            // matches everything.
            return null; // no match found.
        }

        /// <summary>
        /// Lazy: the adapter transforms nodes only when they are accessed.
        /// </summary>
        public virtual ILinkTree Apply( ILinkTree tree )
        {
            if (null == tree)
                return null;

            return (new LinkTreeAdapter(tree, this));
        }

        /// <summary>
        /// This transforms the whole tree (instead of just using an adaptor for selective access laziness)
        /// </summary>
        public virtual void ApplyAll(ILinkTreeNode treeNode, ILinkTreeBranch proxyBranch, ILinkTree proxyTree)
        {
            List<ILinkTreeNode> links = new List<ILinkTreeNode>();
            links.Add(treeNode);
            IEnumerator<ILinkTreeNode> i = links.GetEnumerator();

            while (null != i) // 'i' conventionally refers to 'iterator'
            {
                // Reset is legal on a List enumerator. The templates' results are also List
                // enumerators, which is why Reset on them at 470 succeeds.
                i.Reset();
                List<ILinkTreeNode> tempList = new List<ILinkTreeNode>();
                while (i.MoveNext()) 
                {
                    // this leaf may go through several transforms, and so return several nodes
                    // those nodes that are branches need to be add to the tempList...
                    
                    IEnumerator<ILinkTreeNode> branchTransforms = Apply(i.Current, proxyBranch, proxyTree );

                    // Only branches need further iteration.
                    if (null != branchTransforms)
                    {
                        branchTransforms.Reset();
                        while( branchTransforms.MoveNext())
                        {
                            ILinkTreeBranch resultBranch = branchTransforms.Current as ILinkTreeBranch;
                            if( null != resultBranch)
                            {
                                int childCount = resultBranch.GetChildCount();
                                for (int j = 0; j < childCount; j++)
                                {
                                    tempList.Add(resultBranch.GetChild(j));
                                }
                            }
                        }
                    }
                }
                if (tempList.Count > 0)
                    // no nodes -> no more iterations
                    i = tempList.GetEnumerator();
                else
                    i = null;
            }

        }

        /// <summary>
        /// This is the 'tree' version of ApplyAll.
        /// </summary>
        public virtual void ApplyAll(ILinkTree tree )
        {
            if (null != tree)
            {
                ILinkTreeBranch branch = tree.GetRoot();
                if (null != branch)
                {
                    ApplyAll(branch, null, null);
                }
            }
        }
    }
}
