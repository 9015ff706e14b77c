/*
 * Base event data that carries the TreeGridNode an event concerns; the node is set once in the
 * constructor and can only be read.
 */
using System;

namespace AdvancedDataGridView
{
    public class TreeGridNodeEventArgs : EventArgs
    {
        private TreeGridNode _node;

        public TreeGridNodeEventArgs(TreeGridNode node)
        {
            _node = node;
        }

        public TreeGridNode Node
        {
            get { return _node; }
        }
    }
}
