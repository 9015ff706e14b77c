using System.Runtime.InteropServices;

namespace Bentley.GeometryNET.VU
    {
    /// <summary>Search condition that compares the mask bits of a node's mate with a target value.</summary>
    public class MateMaskTester : INodeSearchCondition
        {
        private Mask m_mask;
        private bool m_targetValue;

        public MateMaskTester (Mask mask, [MarshalAs (UnmanagedType.U1)] bool targetValue)
            {
            m_mask = mask;
            m_targetValue = targetValue;
            }

        /// <summary>Test if the mask is set on the node's mate exactly when the target value is true.</summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public virtual unsafe bool TestNode (Graph graph, Node node)
            {
            // The mate is fetched and tested, not the node itself; the graph argument is not used.
            Node mate = new Node (global::Module1.xs (node.m_pNode));
            bool isSet = global::Module1.xr (mate.m_pNode, m_mask.mask) != 0u;
            return isSet == m_targetValue;
            }
        }
    }
