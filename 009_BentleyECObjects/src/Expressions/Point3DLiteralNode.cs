using System;
using System.Collections.Generic;
using Bentley.GeometryNET;

namespace Bentley.ECObjects.Expressions
    {
    /// <summary>
    /// Node representing a Point3d literal value - used by FxNodeBuilder
    /// </summary>
    public class Point3DLiteralNode : Node
        {
        DPoint3d m_value;

        /// <summary>
        /// Gets the value of the literal
        /// </summary>
        public DPoint3d Value
            {
            get { return m_value; }
            }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="literalValue">Value of the Point3d literal</param>
        internal Point3DLiteralNode(DPoint3d literalValue)
            {
            m_value = literalValue;
            }

        /// <summary>
        /// Indicates whether the node is valid or not.
        /// </summary>
        public override bool HasError { get { return false; } }


        /// <summary>
        /// Gets the value of the node in string format.
        /// </summary>
        public override string NodeValue { get { return "{" + m_value.X + "," + m_value.Y + "," + m_value.Z; } }


        /// <summary>
        /// Gets the value of the literal including any operators that have been applied to it.
        /// </summary>
        /// <returns>Returns the computed value of the literal.</returns>
        public override ECEvaluationResult GetValue(ECContext context, EvaluationOptions options)
            {
            // Uses the general point type, which GetCodeForKnownType maps to the 3D code.
            return new ECEvaluationResult(ECObjects.PointType, m_value);
            }

        /// <summary>
        /// Gets the literal value in string format prefixed by spaces corresponding to the level in the tree of the node.
        /// </summary>
        /// <param name="indentation">Level at which node is located in the tree.</param>
        /// <returns>Literal in string format prefixed by spaces indicating its depth in the tree</returns>
        public override string ToString(int indentation)
            {
            return Node.Indent(indentation) + "Point3DLiteralNode (" + m_value + ")\n";
            }

        /// <summary>
        /// Traverses the tree comprising of this node on all of its children nodes in-order and returns a list of the nodes.
        /// </summary>
        /// <returns>List of nodes in-order.</returns>
        public override System.Collections.Generic.IList<Bentley.ECObjects.Expressions.Node> InOrder()
            {
            // A literal is a leaf, so its in-order list holds only itself.
            return new List<Node>() { this };
            }

        /// <summary>
        /// DO NOT USE - deprecated - don't have enough information whether node is from root of the tree or just a child node
        /// </summary>
        [Obsolete("DO NOT use ResetValue. It is left as a stub to maintain the interface and will be removed.")]
        public override void ResetValue()
            {
            // We cannot change the value of the literal
            }

        }

    }
