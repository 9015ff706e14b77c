using System.Diagnostics;
using System.Threading;

namespace Bentley.Structural.Ism.ApiImp
    {
    /// <summary>
    /// A lock-free queue for a single producer and single consumer
    /// </summary>
    /// <typeparam name="T">Type of values to queue</typeparam>
    class IsmLockFreeQueue<T>
        {
        /// <summary>
        /// Instantiate a queue
        /// </summary>
        public IsmLockFreeQueue()
            {
            // The list always holds at least one node. It starts as an empty sentinel that the
            // first, divider and last references all share. The queue is empty exactly when the
            // divider equals the last node.
            m_firstNode = new Node();
            m_dividerNode = m_firstNode;
            m_lastNode = m_firstNode;
            }

        #region Public Methods
        /// <summary>
        /// Called by producer to add a value
        /// </summary>
        /// <param name="value"></param>
        public void Add(T value)
            {
            CheckAddThread();

            Node node = null;
            // At most one consumed node is cached. Any other trimmed nodes are left for the
            // garbage collector.
            if (null != m_availableNode)
                {
                // Reuse existing fully consumed node
                node = m_availableNode;
                node.Value = value;
                m_availableNode = null;
                }
            else
                {
                // No fully consumed node available to reuse; allocate a new node
                // to store the value
                node = new Node(value);
                }

            // Add unconsumed value to the linked list; this is
            // the only place that m_lastNode value is changed
            m_lastNode.Next = node;
            // The link is written before the volatile write of m_lastNode. The consumer only
            // follows nodes up to m_lastNode, so it never reaches a node whose Next has not yet
            // been set.
            m_lastNode = m_lastNode.Next;

            // Trim fully consumed nodes off the front of the list; this is
            // the only place that m_firstNode value is changed
            while (m_firstNode != m_dividerNode)
                {
                // Nodes before the divider have been read by the consumer and will not be touched
                // again. The divider itself is kept because the consumer still reads its Next.
                Node node1 = m_firstNode;
                m_firstNode = m_firstNode.Next;
                m_availableNode = node1;
                }
            }

        /// <summary>
        /// Called by consumer to attempt to remove a value
        /// </summary>
        /// <param name="value">Set to dequeued value on success</param>
        /// <returns>True on success; false otherwise</returns>
        public bool Remove(ref T value)
            {
            // The divider is the last consumed node, so the next value to hand out is in the node
            // after it.
            CheckRemoveThread();

            // If unconsumed values are available...
            if (m_dividerNode != m_lastNode)
                {
                // Retrieve value
                value = m_dividerNode.Next.Value;

                // Mark as consumed
                m_dividerNode = m_dividerNode.Next;

                // Advancing the divider with a volatile write publishes the consumed node to the
                // producer, which may then trim or reuse it.
                return true;
                }
            else
                {
                return false;
                }
            }
        #endregion

        #region Private members
        /// <summary>
        /// Calls to this method are removed from non-debug builds. It records the first thread to
        /// add a value.
        /// </summary>
        [Conditional("DEBUG")]
        private void CheckAddThread()
            {
            if (null == m_addThread)
                {
                m_addThread = Thread.CurrentThread;
                }
            }

        /// <summary>
        /// Records the first thread to remove a value, in debug builds only.
        /// </summary>
        [Conditional("DEBUG")]
        private void CheckRemoveThread()
            {
            if (null == m_removeThread)
                {
                m_removeThread = Thread.CurrentThread;
                }
            }

        /// <summary>
        /// Node for a linked list
        /// </summary>
        private class Node
            {
            public Node()
                { }

            public Node(T value)
                {
                Value = value;
                }

            public T Value;
            public Node Next;
            }

        /// <summary>
        /// Beginning of linked list; producer thread only
        /// </summary>
        Node m_firstNode;

        /// <summary>
        /// Fully consumed node cached for re-use
        /// </summary>
        Node m_availableNode;

        // These may be read by both threads, but each is modified by only one thread,
        // so no mutex is required

        /// <summary>
        /// Division between enqueued values and dequeued values
        /// </summary>
        volatile Node m_dividerNode;

        /// <summary>
        /// End of linked list
        /// </summary>
        volatile Node m_lastNode;

        volatile Thread m_addThread;

        volatile Thread m_removeThread;
        #endregion
        }
    }
