using Bentley.EC.Persistence.Query;

namespace Bentley.EC.Persistence.Query
    {
    /// <summary>
    /// Represents a query expression on the special ECDb ECInstanceId key.
    /// </summary>
    public class ECInstanceIdExpression : Expression
        {
        // Double dispatch to the evaluator's and visitor's own handler for this criterion.
        public override TResult AcceptEvaluator<TResult> (IWhereCriterionEvaluator<TResult> evaluator)
            {
            Bentley.Exceptions.ArgumentChecker.ThrowIfNull (evaluator, "evaluator");
            return evaluator.EvaluateInstanceIdExpression (this);
            }

        public override void AcceptVisitor (IWhereCriterionVisitor visitor)
            {
            Bentley.Exceptions.ArgumentChecker.ThrowIfNull (visitor, "visitor");
            visitor.VisitInstanceIdExpression (this);
            }

        public static readonly string LHS_ECInstanceID = "ECInstanceID";

        /// <summary>
        /// Constructor for non-serialization constructors.
        /// </summary>
        protected ECInstanceIdExpression()
            {
            }

        /// <summary>
        /// Constructs a ECInstanceIdExpression using an EC instance id.
        /// </summary>
        /// <param name="instanceIds">A series of instance Id's to locate persisted instances based on the ECInstanceId key.</param>
        public ECInstanceIdExpression(params string[] instanceIds)
            : base(LHS_ECInstanceID, instanceIds)
            {
            }

        /// <summary>
        /// Gets the contained set of serialization instance ids.
        /// </summary>
        public string[] InstanceIdSet
            {
            get { return RightSide as string[]; }
            }
        }
    }
