using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

using Bentley.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Logging;
using Bentley.Exceptions;
using FilterExpressions = Bentley.FilterExpressions;
using Logging = Bentley.Logging;

namespace Bentley.EC.Persistence.Query
{
    /// <summary>
    /// A helper class for WhereCriteria evaluations inside an ECInstance
    /// </summary>
    public class EvaluationHelper
    {
        private static Logging.ILogger s_log = LoggerManager.CreateLogger(typeof(EvaluationHelper).FullName);

        private static readonly EvaluationHelper s_singleton = new EvaluationHelper();

        /// <summary>
        /// Evaluate whether an IECInstance satisfies a set of WhereCriteria
        /// </summary>
        /// <param name="model">The IECModel to which this instance belongs.</param>
        /// <param name="instance">The IECInstance to use.</param>
        /// <param name="whereCriteria">The WhereCriteria to use.</param>
        /// <returns><c>true</c> if the criteria evaluate to true for the given instance, <c>false</c> otherwise.</returns>
        /// <remarks>The given <paramref name="model"/> is required when some WhereCriteria require finding instances on the other side of a relationship.
        /// If all you have is the IECInstance, use <see cref="IECRelationshipInstanceList.GetRelationshipInstances"/>.</remarks>
        public static bool IsMatch(IECModel model, IECInstance instance, WhereCriteria whereCriteria)
        {
            return s_singleton.EvaluateWhereCriteria(model, instance, whereCriteria);
        }

        /// <summary>
        /// Evaluate whether an IECInstance satisfies a set of WhereCriteria
        /// </summary>
        /// <param name="model">The IECModel to which this instance belongs.</param>
        /// <param name="instance">The IECInstance to use.</param>
        /// <param name="whereCriteria">The WhereCriteria to use.</param>
        /// <returns>true if the criteria evaluate to true for the given instance, false otherwise</returns>
        /// <remarks>The given <paramref name="model"/> is required when some WhereCritera require finding instances on the other side of a relationship.
        /// if all you have is the IECInstance, use IECRelationshipInstanceList.GetRelationshipInstances</remarks>
        public bool EvaluateWhereCriteria(IECModel model, IECInstance instance, WhereCriteria whereCriteria)
        {
            if (null == instance)
                throw new ArgumentNullException("instance").Apply();
            if (null == whereCriteria)
                throw new ArgumentNullException("whereCriteria").Apply();

            if (s_log.isSeverityEnabled(Logging.SEVERITY.LOG_TRACE))
                s_log.trace(@"EvaluateWhereCriteria: Evaluating where criteria '{0}' against instance '{1}'", whereCriteria.ToString(), instance.InstanceId);

            // Null means no criterion has been evaluated yet. After the loop, null (an empty
            // WhereCriteria) counts as a match.
            bool? result = null;

            // Criteria are read strictly left to right with no And-over-Or precedence. Each
            // operator joins the next criterion to the result so far. For example, "false Or true
            // And false" gives true after the second criterion and false after the third.
            for (int i = 0; i < whereCriteria.Count; i++)
            {
                if (result.HasValue)
                {
                    // The And branch skips the criterion when the running result is already false.
                    // The result stays false, but a later Or can still replace it.
                    if (LogicalOperator.AND == whereCriteria.GetLogicalOperatorBefore(i))
                    {
                        if (!(result.GetValueOrDefault(false)) && (result != null))
                            continue;
                    }
                    else
                    {
                        // With an Or, a true result so far makes the whole WhereCriteria true, so
                        // the remaining criteria are never evaluated.
                        if (result.GetValueOrDefault(false) && (result != null))
                        {
                            s_log.trace("IsMatch: returning true");
                            return true;
                        }
                    }
                }

                WhereCriterion whereCrit = whereCriteria[i];
                // ECInstanceIdExpression, ECKeyExpression and MonikerExpression are also
                // Expressions, so they are tested before the general EvaluateExpression fallback.
                Expression expr = whereCrit as Expression;
                if (null != expr)
                {
                    ECInstanceIdExpression instanceIdExpression = expr as ECInstanceIdExpression;
                    if (null != instanceIdExpression)
                    {
                        result = EvaluateECInstanceIdExpression(instance, instanceIdExpression);
                    }
                    else
                    {
                        ECKeyExpression keyExpression = expr as ECKeyExpression;
                        if (null != keyExpression)
                        {
                            result = EvaluateECKeyExpression(instance, keyExpression);
                        }
                        else
                        {
                            MonikerExpression monikerexpression = expr as MonikerExpression;
                            if (null != monikerexpression)
                            {
                                result = EvaluateMonikerExpression(instance, monikerexpression);
                            }
                            else
                            {
                                result = EvaluateExpression(instance, expr);
                            }
                        }

                    }
                }
                else
                {
                    WhereCriteria subWhere = whereCrit as WhereCriteria;
                    // A nested WhereCriteria becomes one boolean. That is how grouping is
                    // expressed, since the loop itself has no precedence.
                    if (null != subWhere)
                        result = EvaluateWhereCriteria(model, instance, subWhere);
                    else
                    {
                        RelatedCriterion relatedCrit = whereCrit as RelatedCriterion;
                        if (null != relatedCrit)
                            result = EvaluateRelationalExpression(instance, model, relatedCrit);
                        else
                        {
                            // This shouldn't ever happen, but just to be safe
                            result = false;
                            s_log.warning(String.Format("EvaluationHelper encountered an unknown criterion type: {0}. Assuming evaluation result: false.", whereCrit.GetType().FullName));
                        }
                    }
                }
            }

            bool retval = result.GetValueOrDefault(true);
            s_log.trace("EvaluateWhereCriteria: returning {0}", retval);
            return retval;
        }

        /// <summary>
        /// Evaluates a related criteria
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="model"></param>
        /// <param name="relatedCriterion"></param>
        /// <returns></returns>
        public virtual bool EvaluateRelationalExpression(IECInstance instance, IECModel model, RelatedCriterion relatedCriterion)
        {
            // With a model, every relationship instance of the class is scanned, and the loop
            // below filters them by instance id. Without a model, only the relationships attached
            // to the instance are used, already narrowed by direction and related class.
            IEnumerable relInstances;

            if (null != model)
                relInstances = model.GetRelationshipInstances(relatedCriterion.RelatedClassSpecifier.RelationshipClass);
            else
                relInstances = instance.GetRelationshipInstances().GetRelationshipInstances(
                    relatedCriterion.RelatedClassSpecifier.RelationshipClass, relatedCriterion.RelatedClassSpecifier.RelatedDirection, relatedCriterion.RelatedClassSpecifier.RelatedClass);


            // No relationship instances means no related object can satisfy the criterion.
            if (null == relInstances)
                return false;


            foreach (IECRelationshipInstance relInstance in relInstances)
            {
                IECInstance sourceInstance;
                IECInstance targetInstance;

                // For a backward direction, source and target are swapped. "sourceInstance" is
                // then always the side expected to be the given instance.
                if (RelatedInstanceDirection.Forward == relatedCriterion.RelatedClassSpecifier.RelatedDirection)
                {
                    sourceInstance = relInstance.Source;
                    targetInstance = relInstance.Target;
                }
                else
                {
                    sourceInstance = relInstance.Target;
                    targetInstance = relInstance.Source;
                }

                // Instances are matched only by ordinal instance id, not by class. The related end
                // must be the related class or derive from it.
                if ((StringComparer.Ordinal.Compare(sourceInstance.InstanceId, instance.InstanceId) == 0) &&
                    (targetInstance.ClassDefinition.Is(relatedCriterion.RelatedClassSpecifier.RelatedClass)))
                {
                    // A non-polymorphic specifier also requires an exact class name, so subclasses
                    // of the related class are rejected.
                    if ((relatedCriterion.RelatedClassSpecifier.IsRelatedPolyMorphic) ||
                        (StringComparer.Ordinal.Compare(targetInstance.ClassDefinition.Name,
                        relatedCriterion.RelatedClassSpecifier.RelatedClass.Name) == 0))
                    {
                        if (null != model)
                        {
                            // When a model is given, the related instance is fetched again from
                            // the model by class and id. The criteria are then evaluated against
                            // that copy, not the end held by the relationship.
                            IECInstance relatedInstance = model.GetInstance(targetInstance.ClassDefinition, targetInstance.InstanceId);

                            // Any single related instance that satisfies the nested criteria is
                            // enough for a match.
                            if (EvaluateWhereCriteria(model, relatedInstance, relatedCriterion.RelatedWhereCriteria))
                                return true;
                        }
                        else
                        {
                            if (EvaluateWhereCriteria(model, targetInstance, relatedCriterion.RelatedWhereCriteria))
                                return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Evaluates given expression against an Instance
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="expression"></param>
        /// <returns></returns>
        public virtual bool EvaluateExpression(IECInstance instance, Expression expression)
        {
            // pv stays null when the left side is an expected value rather than a property name.
            IECPropertyValue pv = null;

            if (!expression.LeftSideIsExpectedValue)
            {
                pv = instance.GetPropertyValue(expression.LeftSideString);

                // A missing property and a null property are handled the same way. EQ matches only
                // a null right side, NE matches only a non-null one, ISNULL matches, and every
                // other operator fails.
                if ((null == pv) || (pv.IsNull))
                {
                    if (RelationalOperator.NE == expression.Operator)
                    {
                        return (!IsValueNull(expression.RightSide));
                    }
                    else if (RelationalOperator.EQ == expression.Operator)
                    {
                        return (IsValueNull(expression.RightSide));
                    }
                    else if (RelationalOperator.ISNULL == expression.Operator)
                    {
                        return true;
                    }

                    return false;
                }
            }

            bool isNumericType = false;
            // Numeric widening applies only to FilterExpression. For example, an int 5 and a
            // double 5.0 then compare as equal, because both sides are compared as doubles.
            if (expression is FilterExpression)
            {
                IECPrimitiveType primTypeLeftSide = pv.Type as IECPrimitiveType;
                if (null != primTypeLeftSide)
                {
                    if (primTypeLeftSide.IsInteger() || primTypeLeftSide.IsLong() || primTypeLeftSide.IsDouble())
                    {
                        isNumericType = true;
                    }
                }
            }

            object lhsVal = null;
            switch (expression.Operator)
            {
                case RelationalOperator.EQ:
                    // If the native value cannot be read, lhsVal stays null and is still compared.
                    // EQ, GTEQ, LTEQ and NE therefore compare null against the right side, while
                    // GT and LT simply fail.
                    if (pv.TryGetNativeValue(out lhsVal))
                        if (isNumericType)
                            lhsVal = Convert.ToDouble(lhsVal, CultureInfo.CurrentCulture);

                    return (Compare(lhsVal, expression.RightSide, expression.IsCaseSensitive) == 0);

                case RelationalOperator.GT:
                    // GT and LT treat an unreadable value as no match instead of comparing null.
                    if (!pv.TryGetNativeValue(out lhsVal))
                        return false;

                    if (isNumericType)
                        lhsVal = Convert.ToDouble(lhsVal, CultureInfo.CurrentCulture);
                    return Compare(lhsVal, expression.RightSide, expression.IsCaseSensitive) > 0;

                case RelationalOperator.LT:
                    if (!pv.TryGetNativeValue(out lhsVal))
                        return false;

                    if (isNumericType)
                        lhsVal = Convert.ToDouble(lhsVal, CultureInfo.CurrentCulture);
                    return Compare(lhsVal, expression.RightSide, expression.IsCaseSensitive) < 0;

                case RelationalOperator.GTEQ:
                    if (pv.TryGetNativeValue(out lhsVal))
                        if (isNumericType)
                            lhsVal = Convert.ToDouble(lhsVal, CultureInfo.CurrentCulture);
                    return (Compare(lhsVal, expression.RightSide, expression.IsCaseSensitive) >= 0);

                case RelationalOperator.LTEQ:
                    if (pv.TryGetNativeValue(out lhsVal))
                        if (isNumericType)
                            lhsVal = Convert.ToDouble(lhsVal, CultureInfo.CurrentCulture);
                    return (Compare(lhsVal, expression.RightSide, expression.IsCaseSensitive) <= 0);

                case RelationalOperator.LIKE:
                    FilterExpressions.StringFilter sfLike = null;
                    // The case-sensitive filter is built with RegexOptions.None. The
                    // single-argument constructor is used for case-insensitive matching.
                    if (expression.IsCaseSensitive)
                        sfLike = new FilterExpressions.StringFilter(expression.RightSideString, System.Text.RegularExpressions.RegexOptions.None);
                    else
                        sfLike = new FilterExpressions.StringFilter(expression.RightSideString);

                    string lhsValLike;
                    // LIKE and NOTLIKE both fail when the value has no string form. NOTLIKE does
                    // not turn this into a match.
                    if (!TryGetMatchString(expression, pv, out lhsValLike))
                        return false;

                    return sfLike.Pass(lhsValLike);

                case RelationalOperator.NOTLIKE:
                    FilterExpressions.StringFilter sfNotLike = null;
                    if (expression.IsCaseSensitive)
                        sfNotLike = new FilterExpressions.StringFilter(expression.RightSideString, System.Text.RegularExpressions.RegexOptions.None);
                    else
                        sfNotLike = new FilterExpressions.StringFilter(expression.RightSideString);

                    string lhsValNotLike;
                    if (!TryGetMatchString(expression, pv, out lhsValNotLike))
                        return false;

                    return !sfNotLike.Pass(lhsValNotLike);

                case RelationalOperator.IN:
                    // When the left side is a literal, containment is tested directly against the
                    // instance, without reading a property.
                    if (expression.LeftSideIsExpectedValue)
                        return expression.RightSideContains(instance, expression.LeftSide);

                    pv.TryGetNativeValue(out lhsVal);

                    // A scalar right side makes IN behave like EQ, and NOTIN like NE.
                    if (expression.RightSide.GetType().IsArray == false)
                        return (Compare(lhsVal, expression.RightSide, expression.IsCaseSensitive) == 0);

                    return expression.RightSideContains(lhsVal);

                case RelationalOperator.NOTIN:
                    pv.TryGetNativeValue(out lhsVal);

                    if (expression.RightSide.GetType().IsArray == false)
                        return !(Compare(lhsVal, expression.RightSide, expression.IsCaseSensitive) == 0);

                    return !expression.RightSideContains(lhsVal);

                case RelationalOperator.NE:
                    if (pv.TryGetNativeValue(out lhsVal))
                        if (isNumericType)
                            lhsVal = Convert.ToDouble(lhsVal, CultureInfo.CurrentCulture);
                    return !(Compare(lhsVal, expression.RightSide, expression.IsCaseSensitive) == 0);

                case RelationalOperator.X:
                    return EvaluateExtendedExpression(instance, expression);

                // A null or missing property already returned above, so ISNOTNULL can only match
                // here and ISNULL can never match.
                case RelationalOperator.ISNOTNULL:
                    return true;

                case RelationalOperator.ISNULL:
                    return false;

                default:
                    // An unknown operator counts as no match, so the enclosing criteria keep
                    // evaluating instead of throwing.
                    Logger.Instance.warning("EvaluationHelper.EvaluateExpression encountered an unrecognized operator \"" + expression.Operator.ToString() + "\".");
                    return false;
            }
        }

        // A property expression set to use display values is matched on the value's display string.
        private static bool TryGetMatchString(Expression expression, IECPropertyValue pv, out string value)
        {
            if ((expression as PropertyExpression)?.UseDisplayValue == true)
                return null != (value = Bentley.ECObjects.UI.ECPropertyValueDisplayStringGetter.Get(pv));
            return pv.TryGetStringValue(out value);
        }

        /// <summary>
        /// Given a value distinguish whether it represents a null value.Normally it would be simply value==null, but since there are special cases where value can be IECPropertyValue IsNull
        /// is a prefer method to check whether the value is actually IECMemberValue.
        /// </summary>
        /// <param name="value">Object to check</param>
        /// <returns>True if value is treated as null</returns>
        private static bool IsValueNull(object value)
        {
            // Besides a plain null, a property value whose IsNull is set also counts as null.
            if (null == value)
                return true;

            IECPropertyValue pv = value as IECPropertyValue;
            if (null != pv)
            {
                return pv.IsNull;
            }

            return false;
        }

        /// <summary>
        /// Evaluates Expression using extended operators
        /// </summary>
        /// <param name="instance">Instance to base evaluation on</param>
        /// <param name="expression">Expression to evaluate</param>
        /// <returns>True if expression satisfied for a given instance, false otherwise</returns>
        public virtual bool EvaluateExtendedExpression(IECInstance instance, Expression expression)
        {
            // Base implementation doesn't have any extended operators so it doesn't know how to evaluate the expression
            Logger.Instance.warning("Unable to process expression \"" + expression.ToString() + "\" because it uses the extended operator " + RelationalOperator.X.ToString());
            // Subclasses override this to support RelationalOperator.X. Here the expression never
            // matches.
            return false;
        }

        /// <summary>
        /// Evaluates a Moniker expression
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="monikerExpression"></param>
        /// <returns></returns>
        public virtual bool EvaluateMonikerExpression(IECInstance instance, MonikerExpression monikerExpression)
        {
            MonikerDescriptor md = null;

            // The location moniker takes precedence. If one exists, the permanent moniker is never
            // consulted, even when the location moniker is not in the expression.
            if (NamedValueAccessor<LocationMonikerDescriptorAccessor, MonikerDescriptor>.TryGetFrom(instance, out md))
            {
                return monikerExpression.RightSideContains(md.Moniker);
            }

            //No location moniker
            return NamedValueAccessor<PermanentMonikerDescriptorAccessor, MonikerDescriptor>.TryGetFrom(instance, out md)
                && monikerExpression.RightSideContains(md.Moniker);
        }

        /// <summary>
        /// Evaluates an ECKeyExpression
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="keyExpression"></param>
        /// <returns></returns>
        public virtual bool EvaluateECKeyExpression(IECInstance instance, ECKeyExpression keyExpression)
        {
            // The instance is checked here because this public method can be called directly, not
            // only through EvaluateWhereCriteria.
            if (null == instance)
                throw new ArgumentNullException("instance").Apply();

            // The key built from the instance must be found among the keys on the expression's
            // right side.
            return keyExpression.RightSideContains(Utility.CreateECObjectsKey(instance));
        }

        /// <summary>
        /// Evaluates an ECInstanceIdExpression
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="instanceIdExpression"></param>
        /// <returns></returns>
        public virtual bool EvaluateECInstanceIdExpression(IECInstance instance, ECInstanceIdExpression instanceIdExpression)
        {
            return EvaluateECInstanceIdExpression(instance.InstanceId, instanceIdExpression);
        }

        /// <summary>
        /// Evaluates an ECInstanceIdExpression
        /// </summary>
        /// <param name="instanceId">InstanceId to be evaluated</param>
        /// <param name="instanceIdExpression">Expression to be evaluated</param>
        /// <returns>True if instanceId satisfies expression, false otherwise</returns>
        public static bool EvaluateECInstanceIdExpression(string instanceId, ECInstanceIdExpression instanceIdExpression)
        {
            return instanceIdExpression.RightSideContains(instanceId);
        }

        /// <summary>
        /// Regular Comparer.Compare would try to compare enums or nullables which might fail. To work around this, the instance value has to be
        /// retreived and than the comparision is performed againt raw value.
        /// </summary>
        /// <param name="lhs">Left hand side - must be instance value</param>
        /// <param name="rhs">Right hand side - can be any type</param>
        /// <param name="caseSensitive">Should string comparision be case sensitive</param>
        /// <returns>-1 if lhs is less than rhs, 0 if lhs equals rhs, 1 if lhs is greater than rhs</returns>
        private static int Compare(object lhs, object rhs, bool caseSensitive)
        {
            // A property value on the right side is unwrapped to its native value, or to null when
            // IsNull. The comparison is then made between raw values.
            IECPropertyValue pv = rhs as IECPropertyValue;
            if( null != pv)
            {
                rhs = (pv.IsNull) ? null : pv.NativeValue;
            }

            return ECObjects.Internal.Comparer.Compare(lhs, rhs, caseSensitive);
        }

        /// <summary>
        /// Checks whether a given WhereCriteria constraints against only ECInstanceId or not
        /// </summary>
        /// <param name="where">The WhereCriteria to use.</param>
        /// <param name="instanceIdExpression">The ECInstanceId expression that the WhereCriteria constraints against.</param>
        /// <returns>True if the WhereCriteria constraints on ECInstanceId, false otherwise</returns>
        public static bool IsConstrainedByInstanceId(WhereCriteria where, out ECInstanceIdExpression instanceIdExpression)
        {
            if (null == where)
                throw new ArgumentNullException("where").Apply();

            instanceIdExpression = null;

            // An empty WhereCriteria has no instance id constraint.
            if (0 == where.Count)
                return false;

            // A single criterion qualifies only if it is itself an ECInstanceIdExpression. Nothing
            // joins it to other criteria.
            if (1 == where.Count)
            {
                if (where[0] is ECInstanceIdExpression)
                {
                    instanceIdExpression = where[0] as ECInstanceIdExpression;
                    return true;
                }

                return false;
            }

            // With several criteria, exactly one must be an ECInstanceIdExpression and every
            // joining operator must be And. Only then does the id constraint hold for the whole
            // set.
            for (int i = 0; i < where.Count; i++)
            {
                WhereCriterion whereCrit = where[i];
                ECInstanceIdExpression ecInstanceIdExpression = whereCrit as ECInstanceIdExpression;
                if (null != ecInstanceIdExpression)
                {
                    // A second id expression makes the constraint ambiguous, so false is returned
                    // and the out value is cleared.
                    if (null != instanceIdExpression)
                    {
                        instanceIdExpression = null;
                        return false;
                    }

                    instanceIdExpression = ecInstanceIdExpression;
                }

                // Any Or means rows could match without the id expression, so the set is not
                // constrained by instance id.
                if ((i > 0) && (LogicalOperator.AND != where.GetLogicalOperatorBefore(i)))
                {
                    return false;
                }
            }

            // All criteria may be joined by And and still contain no id expression, so the result
            // is false in that case.
            return null != instanceIdExpression;
        }
    }
}
