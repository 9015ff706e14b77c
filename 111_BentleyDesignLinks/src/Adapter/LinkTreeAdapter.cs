using System;
using System.Runtime.InteropServices;
using Bentley.ECObjects.Instance;
 
namespace Bentley.DesignLinks.Adapter
{
    /// <summary>
    /// Thrown by attempts to operate on a LinkTreeNode path/name when node names have been changed.
    /// </summary>
    public class LinkTreeAdapterChangedPathException : System.Exception
    {
        public override string Message
        {
            get { return "LinkTreeAdapter can possibly change the path of the node. Use server ILinkTree to Find the node."; }
        }
    }

    /// <summary>
    /// An ILinkTree implementation that simply is a wrapper for some other ILinkTree implementation.
    /// It passes all calls on to the wrapped implementation, thus providing the default behavior,
    /// /except/ that it wraps branches returned by GetRoot with LinkTreeAdapterBranches.
    /// <para>Override the return of a LinkTreeAdapterBranch when you wish to modify
    /// some aspect of the tree.</para>
    /// <para>Note that some LinkTreeNode methods defined on the transformed tree will later fail if used,
    /// because such will try to operate directly on the original server tree without the transform being applied.</para>
    /// </summary>
    public class LinkTreeAdapter : ILinkTree
    {
        /// <summary>
        /// Server tree that every read is forwarded to; the adapter never changes it.
        /// </summary>
        private ILinkTree m_server;
        private LinkTreeTransformer m_transformer;

        /// <summary>
        /// Neither argument is checked for null; a null server fails on the first forwarded call, a
        /// null transformer on the first GetRoot.
        /// </summary>
        public LinkTreeAdapter(ILinkTree server, LinkTreeTransformer transformer)
        {
            m_server = server;
            m_transformer = transformer;
        }

        public virtual string GetName()
        {
            return m_server.GetName();
        }

        public virtual LinkTreeKey GetTypeKey()
        {
            return m_server.GetTypeKey();
        }

        public virtual string GetOwningFile()
        {
            return m_server.GetOwningFile();
        }

        public virtual string GetOwningModel()
        {
            return m_server.GetOwningModel();
        }

        public virtual UInt64 GetOwningElement()
        {
            return m_server.GetOwningElement();
        }

        /// <summary>
        /// The adapted tree is read-only, so changing its project spec is refused rather than
        /// passed through to the server.
        /// </summary>
        public virtual void SetProjectTreeSpec(string name, string fileName)
        {
            throw new LinkTreeAdapterNoPermissionException();
        }

        /// <summary>
        /// Rebasing needs real paths, which the transformer may have reshaped, so it is refused.
        /// </summary>
        public virtual void TransformToNewBasePath(string destPath)
        {
           throw new LinkTreeAdapterChangedPathException();
        }

        public virtual ILinkTreeSpec GetTreeSpec()
        {
            return m_server.GetTreeSpec();
        }

        /// <summary>
        /// The server root is transformed again on every call, so two calls can return different
        /// branch objects for the same root.
        /// </summary>
        public virtual ILinkTreeBranch GetRoot()
        {
            System.Collections.Generic.IEnumerator<ILinkTreeNode> transformed;
            ILinkTreeBranch serverRoot = m_server.GetRoot();
            
            // call the transformer so we may /possibly/ return a different tree than would that of server.GetRoot():
            transformed = m_transformer.Apply(serverRoot, null, this /* this is the transformed tree */);

            // Reset is called before the first MoveNext, so the transformer must return an
            // enumerator that supports Reset; an iterator block throws NotSupportedException here.
            transformed.Reset();
            // If the transformer yields nothing, the tree has no root and null is returned.
            if (!transformed.MoveNext())
                return null;

            // Only the first yielded node is used; a leaf or any other non-branch in first place
            // gives null.
            return transformed.Current as ILinkTreeBranch;
        }

        /// <summary>
        /// Node paths in the transformed tree may not match server paths, so path lookup has to be
        /// done on the server tree.
        /// </summary>
        public virtual ILinkTreeNode FindNode(string path, [MarshalAs(UnmanagedType.U1)] bool searchProxyTrees)
        {
            throw new LinkTreeAdapterChangedPathException();
        }

        public virtual void DumpDiagnostics(ILinkTreeNodeArray selectedNodes, [MarshalAs(UnmanagedType.U1)] bool verbose)
        {
            m_server.DumpDiagnostics(selectedNodes, verbose);
        }

        public virtual ILinkTreeLeaf GetBookmarkProviderNode()
        {
            return m_server.GetBookmarkProviderNode();
        }
        
        public virtual unsafe int FindLinkTreeLeaf(ref ILinkTreeBranch b, ref ILinkTreeLeaf l, int* i, LinkTreeLeafTestDelegate d)
        {
            return m_server.FindLinkTreeLeaf(ref b, ref l, i, d);
        }

        /// <summary>
        /// Unique-name checking never applies to a read-only view, so the setting is ignored and
        /// the getter always reports false.
        /// </summary>
        public virtual void SetDeferUniqueNameChecking([MarshalAs(UnmanagedType.U1)] bool a)
        {
            // no-op
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool GetDeferUniqueNameChecking()
        {
            return false;
        }
    };
}
