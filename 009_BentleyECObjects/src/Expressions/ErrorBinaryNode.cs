using System.Collections.Generic;

namespace Bentley.ECObjects.Expressions
    {
    /// <summary>
    /// Represents a binary node that denotes an error occurred during parsing.
    /// </summary>
    public class ErrorBinaryNode : BinaryNode
        {
        internal ErrorBinaryNode(Node left, Node right) : base(left, right) 
            { 
            }

        /// <summary>
        /// Returns an empty string.
        /// </summary>
        public override string NodeValue { get { return ""; } }

        /// <summary>
        /// Returns the node and all its children, denoting the depth by a number of spaces to the left.
        /// </summary>
        /// <param name="indentation">Level at which the node is located in the parse tree</param>
        /// <returns>ErrorBinaryNode and all its children in string format.</returns>
        public override string ToString(int indentation)
            {
            // Shifts the children one level deeper than a plain binary node would print them.
            return base.ToString(Node.Increment(indentation));
            }

        /// <summary>
        /// Produces a list of nodes that are in-order representation of the tree structure having ErrorBinaryNode as the root.
        /// </summary>
        /// <returns>An IList of nodes</returns>
        public override IList<Node> InOrder()
            {
            // Lists the left subtree, then the right; the node itself is not included.
            IList<Node> retVal = Left.InOrder();
            IList<Node> right = Right.InOrder();

            Node.ConcatILists(ref retVal, right);

            return retVal;
            }

        /// <summary>
        /// Internal Error: ApplyOperator documents error during evalaution of assginment operator behavior.
        /// </summary>
        /// <param name="leftValue">ECEvaluationResult value of the left child of this node</param>
        /// <param name="rightValue">ECEvaluationResult value of the right child of this node</param>
        /// <param name="options">Options used for the evaluation.</param>
        /// <returns>ECEvaluationResult denoting the computed value of the operator applied to left and right child values.</returns>
        public override ECEvaluationResult ApplyOperator(ECEvaluationResult leftValue, ECEvaluationResult rightValue, EvaluationOptions options)
            {
            // Evaluation never combines the two sides; it always goes through the error handler.
            return HandleException("Internal error: ApplyOperator not allowed for assignment", options, null);
            }

        }
    }
