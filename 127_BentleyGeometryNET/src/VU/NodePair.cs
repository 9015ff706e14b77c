using System.Runtime.InteropServices;

namespace Bentley.GeometryNET.VU
    {
    /// <summary>A pair of graph nodes.</summary>
    public struct NodePair
        {
        private Node mNodeA;
        private Node mNodeB;

        public NodePair (Node nodeA, Node nodeB)
            {
            mNodeA = nodeA;
            mNodeB = nodeB;
            }

        public Node NodeA
            {
            get { return mNodeA; }
            }

        public Node NodeB
            {
            get { return mNodeB; }
            }

        /// <summary>Test if both pairs hold the same nodes in the same order.</summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public static bool operator == (NodePair pairA, NodePair pairB)
            {
            // Order matters: (a, b) and (b, a) compare unequal.
            return pairA.mNodeA == pairB.mNodeA && pairA.mNodeB == pairB.mNodeB;
            }

        /// <summary>Test if the pairs differ in either node.</summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public static bool operator != (NodePair pairA, NodePair pairB)
            {
            return pairA.mNodeA != pairB.mNodeA || pairA.mNodeB != pairB.mNodeB;
            }

        public override unsafe int GetHashCode ()
            {
            // A bitwise AND of the two addresses is symmetric, so (a, b) and (b, a) hash alike.
            // That is allowed, since the hash only has to match for pairs that are equal.
            return (int) ((long) mNodeB.m_pNode & (long) mNodeA.m_pNode);
            }
        }
    }
