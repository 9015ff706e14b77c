using Bentley.EC.Persistence.Query;

namespace Bentley.EC.Persistence.Query
    {
    /// <summary>
    /// Represents a query expression on the special ECMoniker key.
    /// </summary>
    public class MonikerExpression : Expression
        {
        // Double dispatch to the evaluator's and visitor's own handler for this criterion.
        public override TResult AcceptEvaluator<TResult> (IWhereCriterionEvaluator<TResult> evaluator)
            {
            Bentley.Exceptions.ArgumentChecker.ThrowIfNull (evaluator, "evaluator");
            return evaluator.EvaluateMonikerExpression (this);
            }

        public override void AcceptVisitor (IWhereCriterionVisitor visitor)
            {
            Bentley.Exceptions.ArgumentChecker.ThrowIfNull (visitor, "visitor");
            visitor.VisitMonikerExpression (this);
            }

        public static readonly string LHS_Moniker = "ECMoniker";

        /// <summary>
        /// Constructor for non-deserialization constructors.
        /// </summary>
        protected MonikerExpression()
            {
            }

        /// <summary>
        /// Constructs a MonikerExpression.
        /// </summary>
        /// <param name="monikers">A series of ECMopnikers to locate persisted instances based on the ECMoniker key.</param>
        public MonikerExpression(params string[] monikers)
            : base(LHS_Moniker, monikers)
            {

            }

        public string[] MonikerSet
            {
            get { return RightSide as string[]; }
            }
        }
    }
