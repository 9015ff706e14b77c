using System;
using System.Collections.Generic;

namespace Bentley.ECObjects.Expressions
    {
    /// <summary>
    /// Node representing a DateTime literal value - used by FxNodeBuilder
    /// </summary>
    public class DateTimeLiteralNode : Node
        {
        DateTime m_value;

        /// <summary>
        /// Gets the value of the literal
        /// </summary>
        public DateTime Value { get { return m_value; } }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="literalValue">Literal value of the DateTime literal.</param>
        internal DateTimeLiteralNode(DateTime literalValue)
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
        public override string NodeValue { get { return m_value.ToString(); } }

        
        /// <summary>
        /// Gets the value of the literal including any operators that have been applied to it.
        /// </summary>
        /// <returns>The DateTime literal.</returns>
        public override ECEvaluationResult GetValue(ECContext context, EvaluationOptions options)
            {
            // The stored DateTime is returned unchanged, with its Kind kept.
            return new ECEvaluationResult(ECObjects.DateTimeType, m_value);
            }

        /// <summary>
        /// Gets the literal value in string format prefixed by spaces corresponding to the level in the tree of the node.
        /// </summary>
        /// <param name="indentation">Level at which node is located in the tree.</param>
        public override string ToString(int indentation)
            {
            return Node.Indent(indentation) + "DateTimeLiteralNode (" + m_value + ")\n";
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
        /// DO NOT USE - deprecated - don't have enough information if this is a root tree or not.
        /// </summary>
        [Obsolete("DO NOT use ResetValue. It is left as a stub to maintain the interface and will be removed.")]
        public override void ResetValue()
            {
            // We cannot change the value of the literal
            }
        }
    }
