using System.Runtime.InteropServices;

namespace Bentley.GeometryNET.VU
    {
    /// <summary>Handle to a node of a topology graph.</summary>
    public struct Node
        {
        /// <summary>
        /// Identity is the native address alone; the handle does not keep the node or its graph
        /// alive.
        /// </summary>
        internal unsafe Bentley.VuNode* m_pNode;

        internal unsafe Node (Bentley.VuNode* nativeNode)
            {
            m_pNode = nativeNode;
            }

        /// <summary>Test if both handles refer to the same node.</summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public static unsafe bool operator == (Node nodeA, Node nodeB)
            {
            return nodeA.m_pNode == nodeB.m_pNode;
            }

        /// <summary>Test if the handles refer to different nodes.</summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public static unsafe bool operator != (Node nodeA, Node nodeB)
            {
            return nodeA.m_pNode != nodeB.m_pNode;
            }

        public override unsafe int GetHashCode ()
            {
            // Truncates the address to 32 bits, so distinct nodes can share a hash but equal
            // handles always match.
            return (int) m_pNode;
            }

        /// <summary>Test if this handle refers to no node.</summary>
        public unsafe bool IsNullNode
            {
            [return: MarshalAs (UnmanagedType.U1)] get { return m_pNode == null; }
            }

        /// <summary>Handle that refers to no node.</summary>
        public static readonly Node NullNode = default (Node);
        }
    }
