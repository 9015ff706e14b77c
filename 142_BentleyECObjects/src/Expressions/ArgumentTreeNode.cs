using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.Expressions
    {
    /// <summary>
    /// A node used in the representation of function argument lists. An argument list is a sequence of nodes with ArgumentTreeNode
    /// on the left and a single Node on the right.
    /// </summary>
    public class ArgumentTreeNode : BinaryNode
        {
        /// <summary>
        /// Lists nest leftward: for (a, b, c) the tree is ((a, b), c), so the rightmost argument is
        /// always the Right of the top node.
        /// </summary>
        internal ArgumentTreeNode (Node left, Node right) : base(left, right)
            {
            }

        /// <inheritDoc/>
        public override ECEvaluationResult ApplyOperator (ECEvaluationResult leftValue, ECEvaluationResult rightValue, EvaluationOptions options)
            {
            // Argument lists are walked by CallNode and IIfNode; they are never evaluated as an
            // operator.
            return HandleException ("Cannot use ApplyOperator on ArgumentTree node", options);
            }
        }
    }
