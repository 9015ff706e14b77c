using System;
using System.Collections.Generic;

namespace Bentley.ECObjects.Expressions
    {
    /// <summary>
    /// Represents a null literal
    /// </summary>
    public class NullLiteralNode : Node
        {

        /// <summary>
        /// Returns a null value
        /// </summary>
        public object Value { get { return null; } }

        /// <summary>
        /// Constructor
        /// </summary>
        internal NullLiteralNode()
            {
            }

        /// <summary>
        /// This is an valid node so returns false
        /// </summary>
        public override bool HasError { get { return false; } }

        /// <summary>
        /// Returns the value of the node in string format.
        /// </summary>
        public override string NodeValue { get { return "null"; } }

        /// <summary>
        /// Gets the value of a null literal.
        /// </summary>
        /// <returns>Returns null</returns>
        public override ECEvaluationResult GetValue(ECContext context, EvaluationOptions options)
            {
            // The null result is built through the options, so how a null is reported follows the
            // evaluation settings.
            return Bentley.ECObjects.Expressions.ECEvaluationResult.CreateNullResult(this, options);
            }

        /// <summary>
        /// Returns the literal in string format
        /// </summary>
        /// <returns>Null literal in string format prefixed by spaces denoting its depth in the tree</returns>
        public override string ToString(int indentation)
            {
            return Node.Indent(indentation) + "NullLiteralNode\n";
            }

        /// <summary>
        /// Traverses the tree corresponding to this node, in-order on all children nodes, returning a list of all node.
        /// </summary>
        /// <returns>List of nodes in-order.</returns>
        public override System.Collections.Generic.IList<Bentley.ECObjects.Expressions.Node> InOrder()
            {
            // A literal is a leaf, so its in-order list holds only itself.
            return new List<Node>() { this };
            }

        /// <summary>
        /// DO NOT USE - deprecated
        /// </summary>
        [Obsolete("DO NOT use ResetValue. It is left as a stub to maintain the interface and will be removed.")]
        public override void ResetValue()
            {
            // We cannot change the value of the literal
            }

        }

    }
