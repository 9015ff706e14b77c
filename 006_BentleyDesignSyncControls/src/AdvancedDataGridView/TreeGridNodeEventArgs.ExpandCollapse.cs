/*
 * Event argument types for a tree grid node's collapse and expand. The collapsing and expanding
 * types derive from CancelEventArgs, so a handler can set Cancel, and they hold the node
 * themselves; the collapsed and expanded types pass the node to their base.
 */
namespace AdvancedDataGridView
{
    public class CollapsingEventArgs : System.ComponentModel.CancelEventArgs
    {
        private TreeGridNode _node;

        /// <summary>
        /// Being private, this constructor leaves the node-taking one as the only way to build the
        /// type.
        /// </summary>
        private CollapsingEventArgs()
        { }

        public CollapsingEventArgs(TreeGridNode node)
        {
            _node = node;
        }

        public TreeGridNode Node
        {
            get { return _node; }
        }
    }

    public class CollapsedEventArgs : TreeGridNodeEventArgs
    {
        public CollapsedEventArgs(TreeGridNode node) : base(node)
        {
        }
    }

    public class ExpandingEventArgs : System.ComponentModel.CancelEventArgs
    {
        private TreeGridNode _node;

        /// <summary>
        /// Being private, this constructor means every instance is given a node.
        /// </summary>
        private ExpandingEventArgs()
        { }

        public ExpandingEventArgs(TreeGridNode node)
        {
            _node = node;
        }

        public TreeGridNode Node
        {
            get { return _node; }
        }
    }

    public class ExpandedEventArgs : TreeGridNodeEventArgs
    {
        public ExpandedEventArgs(TreeGridNode node) : base(node)
        {
        }
    }
}
