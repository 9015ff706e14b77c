/*
 * Evaluates an inline if whose left node is the condition and whose right node is an argument pair
 * holding the true branch on its left and the false branch on its right. A null or exception
 * condition is returned as the result; otherwise only the chosen branch is evaluated.
 */
namespace Bentley.ECObjects.Expressions
    {
    /// <summary>
    /// An expression node representing the inline-if operator.
    /// </summary>
    public class IIfNode : BinaryNode
        {
        internal IIfNode (Node left, Node right) : base (left, right)
            {
            }

        /// <inheritDoc/>
        public override ECEvaluationResult ApplyOperator (ECEvaluationResult leftValue, ECEvaluationResult rightValue, EvaluationOptions options)
            {
            return HandleException ("IIfNode.ApplyOperator not implemented", options);
            }

        /// <inheritDoc/>
        public override ECEvaluationResult GetValue (ECContext context, EvaluationOptions options)
            {
            ECEvaluationResult conditionValue = Left.GetValue (context, options);
            ArgumentTreeNode trueFalseParams = this.Right as ArgumentTreeNode;
            // Errors in the branch not taken never arise, since that branch is not evaluated.
            if (conditionValue.IsNull || conditionValue.IsException)
                return conditionValue;

            bool condition = conditionValue.BooleanValue;
            if (condition)
                return trueFalseParams.Left.GetValue (context, options);

            return trueFalseParams.Right.GetValue (context, options);
            }
        }
    }
