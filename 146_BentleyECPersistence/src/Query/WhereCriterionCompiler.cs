/*
 * Compiles where criteria into reusable predicate delegates that test one IECInstance, with an
 * optional IECModel, against a query. EvaluateWhereCriteria passes this compiler to each
 * criterion's AcceptEvaluator and folds the returned handlers left to right with AND or OR. The
 * Evaluate methods read the right-hand values once, when compiling, and capture them in closures.
 * Property values are read only when a handler runs. Related criteria compile their nested
 * criteria through the same compiler and run them on instances reached through relationships. The
 * only shared state is a lazily built singleton, and unsupported operators or criterion kinds
 * throw NotSupportedException.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;

using Bentley.Collections;
using Bentley.Exceptions;
using Bentley.GeometryNET;

using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.FilterExpressions;


namespace Bentley.EC.Persistence.Query
{
    //-------------------------------------------------------------------------------
    // Implements a WhereCriterionEvaluator that figures out how to evaluate a where
    // expression.
    // @bsiclass
    //-------------------------------------------------------------------------------
    public class WhereCriterionCompiler : IWhereCriterionEvaluator<WhereCriterionEvaluationHandler>
        {
        /// <summary>
        /// The true argument makes the Lazy thread safe, so several threads that read Instance at
        /// once still get one shared compiler, built with the default constructor.
        /// </summary>
        private static Lazy<WhereCriterionCompiler> s_singleton = new Lazy<WhereCriterionCompiler> (true);

        //-------------------------------------------------------------------------------
        // @bsimethod
        //-------------------------------------------------------------------------------
        public static WhereCriterionCompiler Instance
            {
            get { return s_singleton.Value; }
            }

        // -------------------------------------------------------------------------------
        // @bsimethod
        // -------------------------------------------------------------------------------
        public virtual WhereCriterionEvaluationHandler EvaluateWhereCriteria (WhereCriteria whereCriteria)
            {
            // An empty WhereCriteria compiles to a handler that accepts every instance, so a query
            // with no conditions matches everything.
            if (whereCriteria.Count <= 0)
                {
                return delegate (IECInstance i, IECModel m)
                    {
                    return true;
                    };
                }
            // Handlers are folded strictly left to right with no precedence between AND and OR.
            // For A OR B AND C, step 1 gives A||B and step 2 gives (A||B)&&C.
            WhereCriterionEvaluationHandler cumulativeFunc = null;
            for (int i = 0; i < whereCriteria.Count; i++)
                {
                WhereCriterionEvaluationHandler andFunc = null;
                WhereCriterionEvaluationHandler orFunc = null;
                // The criterion gets this compiler, and the handler it returns tests that single
                // criterion. A null result is treated as a criterion with no matching method.
                WhereCriterionEvaluationHandler currentFunc = whereCriteria[i].AcceptEvaluator (this);

                if (currentFunc == null)
                    throw new ProgrammerException ("Could not find a method to match " + whereCriteria[i].ToString ());

                if (cumulativeFunc == null)
                    {
                    cumulativeFunc = currentFunc;
                    }
                else
                    {
                    // The current chain is copied into a per-iteration local before cumulativeFunc
                    // is reassigned. The new delegate captures firstFunc and not the
                    // cumulativeFunc variable, which would otherwise make it call itself.
                    WhereCriterionEvaluationHandler firstFunc = cumulativeFunc;

                    // GetLogicalOperatorBefore(i) is the operator joining criterion i-1 and
                    // criterion i. Any operator other than AND is built as OR.
                    if (whereCriteria.GetLogicalOperatorBefore (i) == LogicalOperator.AND)
                        {
                        if (null == andFunc)
                            {
                            andFunc = delegate (IECInstance instance, IECModel model)
                                {
                                return firstFunc (instance, model) && currentFunc (instance, model);
                                };
                            }
                        cumulativeFunc = andFunc;
                        }
                    else
                        {
                        if (null == orFunc)
                            {
                            orFunc = delegate (IECInstance instance, IECModel model)
                                {
                                return firstFunc (instance, model) || currentFunc (instance, model);
                                };
                            }
                        cumulativeFunc = orFunc;
                        }
                    }
                }
            return cumulativeFunc;
            }

        // -------------------------------------------------------------------------------
        // @bsimethod
        // -------------------------------------------------------------------------------
        public virtual WhereCriterionEvaluationHandler EvaluateExpression(Expression expression)
            {
            // Only the form with the property accessor on the left is compiled. Expressions
            // flagged with the expected value on the left are rejected through ThrowingPolicy.
            if (expression.LeftSideIsExpectedValue)
                {
                throw ThrowingPolicy.Apply (new NotSupportedException ("LeftSideIsExpectedValue is not supported by this compiler, yet"));
                }

            object comparisonValue = expression.RightSide;
            string accessor = expression.LeftSideString;
            RelationalOperator op = expression.Operator;

            // A property-value right side is unwrapped into its native CLR value, or into null
            // when it is null. Every later branch therefore compares plain values.
            IECPropertyValue comparisonPropertyValue = comparisonValue as IECPropertyValue;
            if (null != comparisonPropertyValue)
                {
                if (comparisonPropertyValue.IsNull)
                    comparisonValue = null;
                else
                    comparisonValue = comparisonPropertyValue.NativeValue;
                }

            // -------------------------------------------------------------------------
            if (op == RelationalOperator.ISNULL)
                {
                // Evaluating whether a value is null doesn't need the right hand-side value, so do that first
                return delegate (IECInstance instance, IECModel model)
                    {
                    // ISNULL and ISNOTNULL are handled before the null-right-side check because
                    // they ignore the right side entirely.
                    return instance.IsNull (accessor);
                    };
                }

            // -------------------------------------------------------------------------
            if (op == RelationalOperator.ISNOTNULL)
                {
                // Evaluating whether a value is not null doesn't need the right hand-side value, so do that first
                return delegate (IECInstance instance, IECModel model)
                    {
                    return !instance.IsNull (accessor);
                    };
                }

            // -------------------------------------------------------------------------
            // Null comparison handling
            if (null == comparisonValue)
                {
                // With a null right side, EQ means "is null" and NE means "is not null". Any other
                // operator, such as GT or LIKE with null, compiles to a handler that rejects every
                // instance. This also keeps the switch below from calling ToString on null.
                if (op == RelationalOperator.EQ)
                    {
                    return delegate (IECInstance instance, IECModel model)
                        {
                        return instance.IsNull (accessor);
                        };
                    }
                else if (op == RelationalOperator.NE)
                    {
                    return delegate (IECInstance instance, IECModel model)
                        {
                        return !instance.IsNull (accessor);
                        };
                    }

                return delegate (IECInstance instance, IECModel model)
                    {
                    return false;
                    };
                }

            // -------------------------------------------------------------------------
            // Non-null comparison handling
            //
            switch (op)
                {
            // Remark: Because GT, GTEQ, LT, LTEQ, EQ, and NE only involve comparison and so they're grouped together,
            // but the ternary operator would be too complicated to handle the groupings.
            case RelationalOperator.GT:
            case RelationalOperator.GTEQ:
            case RelationalOperator.LT:
            case RelationalOperator.LTEQ:
            case RelationalOperator.EQ:
            case RelationalOperator.NE:
            {
                // The operator is resolved once into a function that turns the sign of Compare's
                // result into the answer. EQ needs 0, GT a positive value, LTEQ zero or a negative
                // value, and NE, the final else, any nonzero value. For GT, a result of 1 gives
                // true and 0 gives false.
                Func<int, bool> comparisonResultToReturnValue = null;
                if(op == RelationalOperator.EQ)
                    {
                    comparisonResultToReturnValue = delegate (int i) {return i == 0; };
                    }
                else if (op == RelationalOperator.GT)
                    {
                    comparisonResultToReturnValue = delegate (int i) {return i > 0; };
                    }
                else if (op == RelationalOperator.GTEQ)
                    {
                    comparisonResultToReturnValue = delegate (int i) {return i >= 0; };
                    }
                else if (op == RelationalOperator.LT)
                    {
                    comparisonResultToReturnValue = delegate (int i) {return i < 0; };
                    }
                else if (op == RelationalOperator.LTEQ)
                    {
                    comparisonResultToReturnValue = delegate (int i) {return i <= 0; };
                    }
                else
                    {
                    comparisonResultToReturnValue = delegate (int i) {return i != 0; };
                    }

                return delegate (IECInstance instance, IECModel model)
                    {
                    // The property is read on each call, and case sensitivity is taken from the
                    // captured expression, so one compiled handler can be reused across many
                    // instances.
                    object accessorValue = instance.GetValueOrDefault<object>(accessor);

                    int comparisonResult = Bentley.ECObjects.Internal.Comparer.Compare(accessorValue, comparisonValue, expression.IsCaseSensitive);

                    return comparisonResultToReturnValue (comparisonResult);
                    };
                }

            // -------------------------------------------------------------------------
            case RelationalOperator.LIKE:
            case RelationalOperator.NOTLIKE:
                // LIKE and NOTLIKE share one filter built at compile time from the right side's
                // string form. expectMatch flips the meaning of a pass.
                bool expectMatch = (op == RelationalOperator.LIKE);

                StringFilter sFilter = null;
                // Case-sensitive matching passes RegexOptions.None. Otherwise the one-argument
                // StringFilter constructor chooses the options.
                if (expression.IsCaseSensitive)
                    sFilter = new StringFilter (comparisonValue.ToString (), RegexOptions.None);
                else
                    sFilter = new StringFilter (comparisonValue.ToString ());

                return delegate (IECInstance instance, IECModel model)
                    {
                    string accessorString = instance.GetString (accessor);
                    // A property with no string value fails LIKE but satisfies NOTLIKE.
                    if (null == accessorString)
                        return !expectMatch;

                    // The filter result is compared with expectMatch. For NOTLIKE, a pass gives
                    // false and a failure gives true.
                    return (expectMatch == sFilter.Pass (accessorString));
                    };

            // -------------------------------------------------------------------------
            case RelationalOperator.IN:
            case RelationalOperator.NOTIN:
                {
                bool expectIn = (op == RelationalOperator.IN);
                // A non-array right side is treated as a one-element set and tested with Compare.
                // For IN 7 on a value of 7, Compare gives 0 and the handler returns true, while
                // NOTIN returns false.
                if (!comparisonValue.GetType().IsArray)
                    {
                    return delegate (IECInstance instance, IECModel model)
                        {
                        object accessorArray = instance.GetValueOrDefault<object>(accessor);
                        int result = Bentley.ECObjects.Internal.Comparer.Compare(accessorArray, comparisonValue, expression.IsCaseSensitive);
                        return (0 == result) == expectIn;
                        };
                    }
                else
                    {
                    // An array right side is searched with the expression's own RightSideContains,
                    // and the result is then inverted for NOTIN.
                    return delegate (IECInstance instance, IECModel model)
                        {
                        object accessorValue = instance.GetValueOrDefault<object>(accessor);
                        bool result = expression.RightSideContains(accessorValue);
                        return result == expectIn;
                        };
                    }
                }

            // -------------------------------------------------------------------------
            
            case RelationalOperator.STARTSWITH:
                {
                // STARTSWITH, ENDSWITH, CONTAINS, CONTAINSWHOLEWORD and MATCHESREGEX each build a
                // RegexFilter once from the right side's string form and case flag. They then
                // share EvaluateRegexFilter.
                return EvaluateRegexFilter (accessor, RegexFilter.CreateStartsWithFilter (comparisonValue.ToString (), expression.IsCaseSensitive));
                }
            case RelationalOperator.ENDSWITH:
                {
                return EvaluateRegexFilter (accessor, RegexFilter.CreateEndsWithFilter (comparisonValue.ToString (), expression.IsCaseSensitive));
                }
            case RelationalOperator.CONTAINS:
                {
                return EvaluateRegexFilter (accessor, RegexFilter.CreateSubstringFilter (comparisonValue.ToString (), expression.IsCaseSensitive));
                }
            case RelationalOperator.CONTAINSWHOLEWORD:
                {
                return EvaluateRegexFilter (accessor, RegexFilter.CreateWholeWordFilter (comparisonValue.ToString (), expression.IsCaseSensitive));
                }
            case RelationalOperator.MATCHESREGEX:
                {
                return EvaluateRegexFilter (accessor, new RegexFilter (comparisonValue.ToString (), expression.IsCaseSensitive));
                }
            // Any other operator throws directly with the operator's name. Unlike the other
            // rejections, this one does not go through ThrowingPolicy.
            default:
                throw new NotSupportedException (op.ToString ());
                }
            }

        // -------------------------------------------------------------------------------
        // private static
        // -------------------------------------------------------------------------------
        private static WhereCriterionEvaluationHandler EvaluateRegexFilter (string accessor, RegexFilter filter)
            {
            // Unlike NOTLIKE, these filters have no negated form, so an instance whose property
            // has no string value never matches.
            return delegate (IECInstance instance, IECModel model)
                {
                string accessorString = instance.GetString (accessor);
                if (null == accessorString)
                    return false;

                return filter.Pass (accessorString);
                };
            }

        // -------------------------------------------------------------------------------
        // @bsimethod
        // -------------------------------------------------------------------------------
        public virtual WhereCriterionEvaluationHandler EvaluateInstanceIdExpression (ECInstanceIdExpression ecInstanceIdExpression)
            {
            // The instance's InstanceId is looked up in the expression's right-side values each
            // time the handler runs.
            return delegate (IECInstance instance, IECModel model)
                {
                return ecInstanceIdExpression.RightSideContains (instance.InstanceId);
                };
            }

        // -------------------------------------------------------------------------------
        // @bsimethod
        // -------------------------------------------------------------------------------
        public virtual WhereCriterionEvaluationHandler EvaluateKeyExpression (ECKeyExpression ecKeyExpression)
            {
            return delegate (IECInstance instance, IECModel model)
                {
                // A key is built from the instance on every evaluation and checked against the
                // expression's right-side keys.
                return ecKeyExpression.RightSideContains (Utility.CreateECObjectsKey (instance));
                };
            }

        // -------------------------------------------------------------------------------
        // @bsimethod
        // -------------------------------------------------------------------------------
        public virtual WhereCriterionEvaluationHandler EvaluateMonikerExpression(MonikerExpression monikerExpression)
            {
            return delegate (IECInstance instance, IECModel model)
                {
                MonikerDescriptor monikerDescriptor = null;
                // A location moniker takes priority. When one is present, the result depends on it
                // alone, and the permanent moniker is not consulted even if the location moniker
                // does not match.
                if (LocationMonikerDescriptorAccessor.TryGetFrom (instance, out monikerDescriptor))
                    {
                    return monikerExpression.RightSideContains (monikerDescriptor.Moniker);
                    }

                // The permanent moniker is the fallback. An instance with neither kind of moniker
                // does not match.
                return PermanentMonikerDescriptorAccessor.TryGetFrom (instance, out monikerDescriptor)
                    && monikerExpression.RightSideContains(monikerDescriptor.Moniker);
                };
            }

        // -------------------------------------------------------------------------------
        // @bsimethod
        // -------------------------------------------------------------------------------
        public virtual WhereCriterionEvaluationHandler EvaluateRelatedCriterion(RelatedCriterion relatedCriterion)
            {
            // The nested criteria are compiled once, through this same compiler, before the outer
            // handler is built. If no handler comes back, the related criterion rejects every
            // instance.
            WhereCriterionEvaluationHandler evaluationFunc = relatedCriterion.RelatedWhereCriteria.AcceptEvaluator<WhereCriterionEvaluationHandler> (this);
            if (null == evaluationFunc)
                {
                return delegate (IECInstance instance, IECModel model)
                    {
                    return false;
                    };
                }

            return delegate (IECInstance instance, IECModel model)
                {
                // Relationships are fetched per evaluation. When a plain model is used they can
                // include every relationship of the class, which is why the loop filters each one.
                IEnumerable relationships = GetRelationships (instance, model, relatedCriterion.RelatedClassSpecifier);
                if (relationships == null)
                    {
                    return false;
                    }

                foreach (IECRelationshipInstance relInstance in relationships)
                    {
                    IECInstance relSource = relInstance.Source;
                    IECInstance relTarget = relInstance.Target;

                    // For Backward, source and target are swapped, so relSource is always the end
                    // that must be the tested instance and relTarget the related end.
                    if (relatedCriterion.RelatedClassSpecifier.RelatedDirection == RelatedInstanceDirection.Backward)
                        {
                        relSource = relInstance.Target;
                        relTarget = relInstance.Source;
                        }

                    // Relationships whose matching end belongs to another instance are skipped.
                    // Instances are compared by InstanceId only.
                    if (relSource.InstanceId != instance.InstanceId)
                        continue;

                    // Is accepts the related class and, by that method's rule, its derived
                    // classes. Non-polymorphic queries then narrow this further to an exact
                    // class-name match.
                    if (!relTarget.ClassDefinition.Is(relatedCriterion.RelatedClassSpecifier.RelatedClass))
                        continue;

                    if (!relatedCriterion.RelatedClassSpecifier.IsRelatedPolyMorphic &&
                        relTarget.ClassDefinition.Name != relatedCriterion.RelatedClassSpecifier.RelatedClass.Name)
                        {
                        continue;
                        }

                    // With a model, the related instance is reloaded by class and id so the nested
                    // criteria see the full instance. Without a model, the instance held by the
                    // relationship is used as it is.
                    if (null != model)
                        {
                        IECInstance fullInstance = model.GetInstance (relTarget.ClassDefinition, relTarget.InstanceId);
                        if (!evaluationFunc (fullInstance, model))
                            continue;
                        }
                    else
                        {
                        if (!evaluationFunc (relTarget, model))
                            continue;
                        }

                    // The first related instance that passes all checks ends the search with true.
                    // Returning false after the loop means none qualified.
                    return true;
                    }

                return false;
                };
            }

        //-------------------------------------------------------------------------------
        // private static
        // @bsimethod
        //-------------------------------------------------------------------------------
        private static IEnumerable GetRelationships (IECInstance instance, IECModel model, QueryRelatedClassSpecifier relatedClassSpecifier)
            {
            // A model that supports the extension interface returns relationships already narrowed
            // by instance, direction and related class. A plain model returns all instances of the
            // relationship class. With no model, the instance's own relationship collection is
            // filtered.
            IECModelExtension modelExtension = model as IECModelExtension;
            if (null != modelExtension)
                {
                return modelExtension.GetRelationshipInstances (relatedClassSpecifier.RelationshipClass, instance,
                    relatedClassSpecifier.RelatedDirection, relatedClassSpecifier.RelatedClass);
                }

            if (null != model)
                {
                return model.GetRelationshipInstances (relatedClassSpecifier.RelationshipClass);
                }

            return instance.GetRelationshipInstances ().GetRelationshipInstances (relatedClassSpecifier.RelationshipClass,
                relatedClassSpecifier.RelatedDirection, relatedClassSpecifier.RelatedClass);
            }

        // -------------------------------------------------------------------------------
        // @bsimethod
        // -------------------------------------------------------------------------------
        public virtual WhereCriterionEvaluationHandler EvaluateSpatialExpression (SpatialExpression spatialExpression)
            {
            // Spatial expressions cannot be compiled into handlers. ThrowingPolicy.Apply decides
            // how the NotSupportedException is raised.
            throw ThrowingPolicy.Apply (new NotSupportedException ("SpatialExpression"));
            }

        // -------------------------------------------------------------------------------
        // @bsimethod
        // -------------------------------------------------------------------------------
        public virtual WhereCriterionEvaluationHandler EvaluateSpatialPropertyAccessorExpression (SpatialPropertyAccessorExpression spatialPropertyAccessorExpression)
            {
            // Spatial property accessors are rejected in the same way as spatial expressions.
            throw ThrowingPolicy.Apply (new NotSupportedException ("SpatialPropertyAccessorExpression"));
            }

        // -------------------------------------------------------------------------------
        // @bsimethod
        // -------------------------------------------------------------------------------
        public WhereCriterionEvaluationHandler CatchUnknown (WhereCriterion criterion)
            {
            // Criteria with no dedicated method end here, and the exception names the criterion's
            // full runtime type.
            throw ThrowingPolicy.Apply (new NotSupportedException (criterion.GetType ().FullName));
            }
        }
    }
