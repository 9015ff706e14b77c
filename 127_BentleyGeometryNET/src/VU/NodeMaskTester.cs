using System.Runtime.InteropServices;

namespace Bentley.GeometryNET.VU
    {
    /// <summary>Search condition that compares a node's mask bits with a target value.</summary>
    public class NodeMaskTester : INodeSearchCondition
        {
        private Mask m_mask;
        private bool m_targetValue;

        public NodeMaskTester (Mask mask, [MarshalAs (UnmanagedType.U1)] bool targetValue)
            {
            m_mask = mask;
            m_targetValue = targetValue;
            }

        public NodeMaskTester (NodeMaskTester other)
            {
            m_mask = other.m_mask;
            m_targetValue = other.m_targetValue;
            }

        /// <summary>Test if the mask is set on the node exactly when the target value is true.</summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public virtual unsafe bool TestNode (Graph graph, Node node)
            {
            // The node counts as set if any bit of the mask is set on it, not only when all of the
            // mask's bits are set.
            bool isSet = global::Module1.xr (node.m_pNode, m_mask.mask) != 0u;
            // With targetValue false, this matches nodes that carry none of the mask bits.
            return isSet == m_targetValue;
            }
        }
    }
