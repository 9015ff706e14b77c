namespace Bentley.EC.Persistence.Query
{
    /// <summary>
    /// Specifies methods to implement for a vistor pattern implementation for <see cref="WhereCriterion"/> (and its subclasses) evaluation.
    /// </summary>
    public interface IWhereCriterionVisitor
    {
        /// <summary>
        /// Visit unknown criterion found during traversal
        /// </summary>
        /// <param name="criterion">unknown criterion being visited.</param>
        void CatchUnknown(WhereCriterion criterion);

        /// <summary>
        /// Visit criterion.
        /// </summary>
        /// <param name="whereCriteria">criterion being visited.</param>
        void VisitWhereCriteria(WhereCriteria whereCriteria);

        /// <summary>
        /// Visit criterion.
        /// </summary>
        /// <param name="relatedCriterion">criterion being visited.</param>
        void VisitRelatedCriterion(RelatedCriterion relatedCriterion);

        /// <summary>
        /// Visit criterion.
        /// </summary>
        /// <param name="ecInstanceIdExpression">criterion being visited.</param>
        void VisitInstanceIdExpression(ECInstanceIdExpression ecInstanceIdExpression);

        /// <summary>
        /// Visit criterion.
        /// </summary>
        /// <param name="ecKeyExpression">criterion being visited.</param>
        void VisitKeyExpression(ECKeyExpression ecKeyExpression);

        /// <summary>
        /// Visit criterion.
        /// </summary>
        /// <param name="monikerExpression">criterion being visited.</param>
        void VisitMonikerExpression(MonikerExpression monikerExpression);

        /// <summary>
        /// Visit criterion.
        /// </summary>
        /// <param name="expression">criterion being visited.</param>
        void VisitExpression(Expression expression);

        /// <summary>
        /// Visit criterion.
        /// </summary>
        /// <param name="spatialPropertyAccessorExpression">criterion being visited.</param>
        void VisitSpatialPropertyAccessorExpression(SpatialPropertyAccessorExpression spatialPropertyAccessorExpression);

        /// <summary>
        /// Visit criterion.
        /// </summary>
        /// <param name="spatialExpression">criterion being visited.</param>
        void VisitSpatialExpression(SpatialExpression spatialExpression);
    }

    /// <summary>
    /// Specifies methods to implement for method delegation based on <see cref="WhereCriterion"/> (and its subclasses) type probing.
    /// </summary>
    public interface IWhereCriterionEvaluator<TResult>
    {
        /// <summary>
        /// Evaluates unknown criterion found during traversal
        /// </summary>
        /// <param name="criterion">unknown criterion being probed.</param>
        TResult CatchUnknown(WhereCriterion criterion);

        /// <summary>
        /// Evaluates criterion.
        /// </summary>
        /// <param name="whereCriteria">criterion being probed.</param>
        TResult EvaluateWhereCriteria(WhereCriteria whereCriteria);

        /// <summary>
        /// Evaluates criterion.
        /// </summary>
        /// <param name="relatedCriterion">criterion being probed.</param>
        TResult EvaluateRelatedCriterion(RelatedCriterion relatedCriterion);

        /// <summary>
        /// Evaluates criterion.
        /// </summary>
        /// <param name="ecInstanceIdExpression">criterion being probed.</param>
        TResult EvaluateInstanceIdExpression(ECInstanceIdExpression ecInstanceIdExpression);

        /// <summary>
        /// Evaluates criterion.
        /// </summary>
        /// <param name="ecKeyExpression">criterion being probed.</param>
        TResult EvaluateKeyExpression(ECKeyExpression ecKeyExpression);

        /// <summary>
        /// Evaluates criterion.
        /// </summary>
        /// <param name="monikerExpression">criterion being probed.</param>
        TResult EvaluateMonikerExpression(MonikerExpression monikerExpression);

        /// <summary>
        /// Evaluates criterion.
        /// </summary>
        /// <param name="expression">criterion being probed.</param>
        TResult EvaluateExpression(Expression expression);

        /// <summary>
        /// Evaluates criterion.
        /// </summary>
        /// <param name="spatialPropertyAccessorExpression">criterion being probed.</param>
        TResult EvaluateSpatialPropertyAccessorExpression(SpatialPropertyAccessorExpression spatialPropertyAccessorExpression);

        /// <summary>
        /// Evaluates criterion.
        /// </summary>
        /// <param name="spatialExpression">criterion being probed.</param>
        TResult EvaluateSpatialExpression(SpatialExpression spatialExpression);
    }
}
